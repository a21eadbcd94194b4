/*
 * Keeps rows of tblCategoryGroupCode in step with messages that arrive as command 1230. Process
 * hands the text to Parse, which reads five integers into the static fields, and then either
 * deletes the matching row or inserts or updates it. Delete, Update, _Update, _Insert and
 * WhereClause all read those same static fields, so Parse must run before any of them, and each
 * new message overwrites the values of the one before it. Update counts the matching rows first
 * and picks _Update or _Insert from that count. The static hooks let other code run around
 * parsing, updating and inserting, and WhereClauseOverride can replace the row filter that every
 * statement uses.
 */
using System;
using System.Text;
using bravaNia;
using bravaNia.Utils;
using System.Collections.Generic;

namespace bravaNia.DB
{
	/// <summary>
	/// Catalog'daki tblCategoryGroupCode tablosundaki satýrlarý manipule etmemizi saðlayan nesne
	/// </summary>
	internal class DBCategoryGroupCode
	{
		
		/// <summary>
		/// Optional hooks, each raised only when it is not null. Parse raises the parse pair, and
		/// _Update and _Insert raise their own pairs; Delete raises none.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its return value replaces the whole default clause, so it must begin with a
		/// space and the WHERE keyword, because it is appended straight after the table name.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		
		/// <summary>
		/// Values of the message being handled, shared by every caller. In _Update and _Insert,
		/// int.MinValue leaves a column out of the statement, int.MaxValue writes NULL to it, and
		/// any other value is written as it is.
		/// </summary>
		public static int ID;
		public static int CategoryId;
		public static int GroupCodeId;
		public static int Ind;
		public static int Passive;
		
		
		/// <summary>
		/// Registers Process under command number 1230; as with any static constructor, this runs
		/// only once the type is first used.
		/// </summary>
		static DBCategoryGroupCode()
		{
			Commands.Table.Add(1230, new DBProcessEventHandler(DBCategoryGroupCode.Process)); 
		}
		
        
		private static string TableName = "tblCategoryGroupCode";
		
		/// <summary>
		/// Comm üzerinden gelen mesajý parse edip Update ya da Delete metodlarýná gönderen metod
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// The last decimal digit picks the action: 1232 % 10 is 2, so the row is deleted,
			// while 1230 gives 0 and the row is inserted or updated.
			if ((CommandNo % 10) == 2)
				Delete();
			else
				Update();
		}
		
		/// <summary>
		/// Bu nesne için gelen mesajý parse eden ve gerekli deðiþkenlere aktaran metod
		/// </summary>
		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();
			// Tokens are read in this fixed order, so a message must give ID, CategoryId,
			// GroupCodeId, Ind and Passive in that sequence. If a read throws, the fields already
			// read keep their new values and AfterParse is not raised.
			StringTokenizer stComm = new StringTokenizer(parseString);
			ID = stComm.NextInt();
			CategoryId = stComm.NextInt();
			GroupCodeId = stComm.NextInt();
			Ind = stComm.NextInt();
			Passive = stComm.NextInt();
			if (AfterParse != null)
				AfterParse();
		}
		
		/// <summary>
		/// Bu nesne için gerekli satýrýn silinmesini saðlayan metod
		/// </summary>
		public static void Delete()
		{
			SqlCommon.SqlCommonCommand cmdCommand = null;
			try
			{
				cmdCommand = clsDB.self.sqlConnection.CreateCommand();
				cmdCommand.CommandType = System.Data.CommandType.Text;
				System.Text.StringBuilder Sorgu = new System.Text.StringBuilder(500);
				Sorgu.Append("DELETE FROM ");
				Sorgu.Append(TableName);
				// The filter comes from WhereClause, so by default the rows whose Id equals the
				// parsed ID are removed.
				Sorgu.Append(WhereClause());
				cmdCommand.CommandText = Sorgu.ToString();
				cmdCommand.ExecuteNonQuery();
			}
			finally
			{
				// Disposing in finally releases the command even when building or running the
				// statement throws.
				if (cmdCommand != null)
					cmdCommand.Dispose();
			}
		}
		
		/// <summary>
		/// Bu nesne için gerekli satýrýn güncellenmesini saðlayan metod
		/// </summary>
		public static void Update()
		{
			SqlCommon.SqlCommonCommand cmdCommand = null;
			try
			{
				cmdCommand = clsDB.self.sqlConnection.CreateCommand();
				cmdCommand.CommandType = System.Data.CommandType.Text;
				System.Text.StringBuilder Sorgu = new System.Text.StringBuilder(100);
				Sorgu.Append("SELECT COUNT(*) FROM ");
				Sorgu.Append(TableName);
				Sorgu.Append(WhereClause());
				cmdCommand.CommandText = Sorgu.ToString();
				object recordCount = cmdCommand.ExecuteScalar();
				// The count command is released and set to null here, so the finally block does
				// not dispose it a second time, and _Update or _Insert each create their own
				// command.
				cmdCommand.Dispose();
				cmdCommand = null;
				// A null result or a count of zero leads to an insert; any positive count, such as
				// 1, updates the rows that the same filter matches.
				if ((recordCount != null) && (int.Parse(recordCount.ToString()) > 0))
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (cmdCommand != null)
					cmdCommand.Dispose();
			}
		}
		
		/// <summary>
		/// Bu nesne için gerekli satýrýn güncellenmesini saðlayan metod
		/// </summary>
		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();
			System.Text.StringBuilder updateQuery = new System.Text.StringBuilder("");
			SqlCommon.SqlCommonCommand cmdCommand = null;
			try
			{
				cmdCommand = clsDB.self.sqlConnection.CreateCommand();
				cmdCommand.CommandType = System.Data.CommandType.Text;
				updateQuery.Append("UPDATE ");
				updateQuery.Append(TableName);
				updateQuery.Append(" SET ");
				int valueCount = 0;
				// Each column block appends its fragment and adds its parameter together, so every
				// ? marker lines up with its parameter in order; keep that pairing when adding or
				// reordering columns. ID itself is also written in the SET list.
				if (ID != int.MinValue)
				{
					updateQuery.Append(" ID = ?,");
					if (ID == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					}
					valueCount = valueCount + 1;
				}
				if (CategoryId != int.MinValue)
				{
					updateQuery.Append(" CategoryId = ?,");
					if (CategoryId == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@CategoryId",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@CategoryId",System.Data.SqlDbType.Int)).Value = CategoryId;
					}
					valueCount = valueCount + 1;
				}
				if (GroupCodeId != int.MinValue)
				{
					updateQuery.Append(" GroupCodeId = ?,");
					if (GroupCodeId == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@GroupCodeId",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@GroupCodeId",System.Data.SqlDbType.Int)).Value = GroupCodeId;
					}
					valueCount = valueCount + 1;
				}
				if (Ind != int.MinValue)
				{
					updateQuery.Append(" Ind = ?,");
					if (Ind == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Ind",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Ind",System.Data.SqlDbType.Int)).Value = Ind;
					}
					valueCount = valueCount + 1;
				}
				if (Passive != int.MinValue)
				{
					updateQuery.Append(" Passive = ?,");
					if (Passive == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					}
					valueCount = valueCount + 1;
				}
				// Drops the trailing comma of the last fragment. With no columns included it
				// removes the space after SET instead, and the statement is built but not run.
				updateQuery.Remove(updateQuery.Length - 1,1);
				updateQuery.Append(WhereClause());
				cmdCommand.CommandText = updateQuery.ToString();
				if (valueCount > 0)
					cmdCommand.ExecuteNonQuery();
				cmdCommand.Dispose();
				cmdCommand = null;
			}
			finally
			{
				if (cmdCommand != null)
					cmdCommand.Dispose();
			}
			// Raised after the command is released, even when nothing ran because every field was
			// int.MinValue; it is not raised if the statement throws.
			if (AfterUpdate != null)
				AfterUpdate();
		}
		
		/// <summary>
		///  Bu nesne için gerekli deðerleri bir satýr halinde eklemek için gereken metod
		/// </summary>
		private static void _Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert();
			System.Text.StringBuilder insertQuery = new System.Text.StringBuilder("");
			SqlCommon.SqlCommonCommand cmdCommand = null;
			try
			{
				cmdCommand = clsDB.self.sqlConnection.CreateCommand();
				cmdCommand.CommandType = System.Data.CommandType.Text;
				insertQuery.Append("INSERT INTO ");
				insertQuery.Append(TableName);
				insertQuery.Append(" (");
				int valueCount = 0;
				if (ID != int.MinValue)
				{
					insertQuery.Append(" ID,");
					if (ID == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					}
					valueCount = valueCount + 1;
				}
				if (CategoryId != int.MinValue)
				{
					insertQuery.Append(" CategoryId,");
					if (CategoryId == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@CategoryId",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@CategoryId",System.Data.SqlDbType.Int)).Value = CategoryId;
					}
					valueCount = valueCount + 1;
				}
				if (GroupCodeId != int.MinValue)
				{
					insertQuery.Append(" GroupCodeId,");
					if (GroupCodeId == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@GroupCodeId",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@GroupCodeId",System.Data.SqlDbType.Int)).Value = GroupCodeId;
					}
					valueCount = valueCount + 1;
				}
				if (Ind != int.MinValue)
				{
					insertQuery.Append(" Ind,");
					if (Ind == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Ind",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Ind",System.Data.SqlDbType.Int)).Value = Ind;
					}
					valueCount = valueCount + 1;
				}
				if (Passive != int.MinValue)
				{
					insertQuery.Append(" Passive,");
					if (Passive == int.MaxValue)
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmdCommand.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					}
					valueCount = valueCount + 1;
				}
				insertQuery.Remove(insertQuery.Length - 1,1);
				insertQuery.Append(") VALUES (");
				// One marker per included column: three included columns give VALUES (?,?,?).
				for (int i = 0; i < valueCount; i++)
				{
					insertQuery.Append("?,");
				}
				insertQuery.Remove(insertQuery.Length - 1,1);
				insertQuery.Append(")");
				cmdCommand.CommandText = insertQuery.ToString();
				if (valueCount > 0)
					cmdCommand.ExecuteNonQuery();
				cmdCommand.Dispose();
				cmdCommand = null;
			}
			finally
			{
				if (cmdCommand != null)
					cmdCommand.Dispose();
			}
			// Raised under the same conditions as AfterUpdate: also after a skipped statement, and
			// not after one that threw.
			if (AfterInsert != null)
				AfterInsert();
		}
		
		/// <summary>
		/// Bu nesne için gerekli where cümleciðini oluþturan metod
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			// The default filter matches the Id column to the parsed ID, so an ID of 42 gives a
			// clause that selects Id = 42.
			string whereClause = " WHERE  Id = " + ID.ToString();
			return whereClause;
		}
	}
}
