/*
 * Applies one delimited action line to tblInstoreActivityTypeDetail. Process has Parse fill three
 * integer fields and one string field, and then either deletes the row matching ID or inserts or
 * updates it. Update counts the matching rows and calls _Update or _Insert. Those write only the
 * integers not at int.MinValue and a Name only when it is not null. A Name equal to null in any
 * letter case is bound as a database NULL. All methods share the static fields, so Parse must run
 * first, and hooks or WhereClauseOverride may change what follows.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	///<summary>
	///This class represents tblInstoreActivityTypeDetail Database Table.
	///Action line: 840;ID^Name^InstoreActivityTypeId^Passive
	///</summary>
	class DBInstoreActivityTypeDetail
	{
		/// <summary>
		/// Hooks are argument-less static delegates, and a null hook is skipped. Each runs at its
		/// stage and can alter the static fields before they are used.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		/// <summary>
		/// When set, its result replaces the ID key in delete, count and update. It is appended
		/// straight after the table name, so it must include a leading space and WHERE.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// MinValue (null for strings) leaves the column out; MaxValue (the text "null") writes NULL.
		/// </summary>
		public static int ID;
		/// <summary>
		/// Name follows the string rule: null leaves the column out. Because the comparison
		/// lowercases first, NULL and Null also count as the text null.
		/// </summary>
		public static string Name;
		public static int InstoreActivityTypeId;
		public static int Passive;
		private static string TableName = "tblInstoreActivityTypeDetail";

		///<summary>
		///Registers the 840 family at runtime.
		///</summary>
		static DBInstoreActivityTypeDetail()
		{
			Commands.Table.Add(840, 
				new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// Only a last digit of 2 deletes, so command 842 removes the row while 840 or 841
			// insert or update it.
			if (CommandNo%10 == 2)
			{
				Delete();
				return;
			}
			Update(); 
		}

		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();
			StringTokenizer st = new StringTokenizer(parseString);
			ID = st.NextInt();
			Name = st.Next();
			InstoreActivityTypeId = st.NextInt();
			Passive = st.NextInt();

			if (AfterParse != null)
				AfterParse();
		}

		public static void Delete()
		{
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;
				// With the default key, ID 15 gives DELETE FROM tblInstoreActivityTypeDetail WHERE
				// Id = 15.
				Cmd.CommandText = "DELETE FROM " + TableName + WhereClause();
				Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;
				Cmd.CommandText = "SELECT COUNT(*) FROM " + TableName + WhereClause();

				object rowCount = Cmd.ExecuteScalar();
				// The count command is released here, and the variable is nulled so the finally
				// block skips it.
				Cmd.Dispose(); Cmd = null;

				// A null result or a count of 0 means no row matched, so a new row is inserted;
				// otherwise the matched rows are updated.
				if (rowCount != null && int.Parse(rowCount.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}
		}

		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;

				commandText.Append("UPDATE "); 
				commandText.Append(TableName); 
				commandText.Append(" SET ");
				int FieldsSet = 0;

				// ID is also in the SET list, so under the default WHERE it is rewritten to the
				// value it is matched by.
				if(ID != int.MinValue)
				{
					commandText.Append(" ID = ?,");
					if(ID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					FieldsSet++;
				}
				if(Name != null)
				{
					commandText.Append(" Name = ?,");
					// For example, Name "NULL" lowercases to "null" and binds DBNull, while any
					// other non-null text is sent as NVarChar unchanged.
					if(Name.ToLower().Equals("null"))
						Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = Name;
					FieldsSet++;
				}
				if(InstoreActivityTypeId != int.MinValue)
				{
					commandText.Append(" InstoreActivityTypeId = ?,");
					if(InstoreActivityTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@InstoreActivityTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@InstoreActivityTypeId",System.Data.SqlDbType.Int)).Value = InstoreActivityTypeId;
					FieldsSet++;
				}
				if(Passive != int.MinValue)
				{
					commandText.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					FieldsSet++;
				}

				// Removes the comma after the last SET item so the WHERE text follows a valid
				// list.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(WhereClause());

				Cmd.CommandText = commandText.ToString();

				// With no columns counted the statement is not executed, yet AfterUpdate still
				// runs.
				if(FieldsSet > 0)
					Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}

			// This is reached only if nothing in the command block threw.
			if (AfterUpdate != null)
				AfterUpdate();
		}

		private static void _Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert();

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;

				commandText.Append("INSERT INTO ");
				commandText.Append(TableName);
				commandText.Append(" (");
				int FieldsSet = 0;

				if(ID != int.MinValue)
				{
					commandText.Append(" ID,");
					if(ID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					FieldsSet++;
				}
				if(Name != null)
				{
					commandText.Append(" Name,");
					// The same case-insensitive check as in _Update decides whether Name is
					// inserted as NULL.
					if(Name.ToLower().Equals("null"))
						Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = Name;
					FieldsSet++;
				}
				if(InstoreActivityTypeId != int.MinValue)
				{
					commandText.Append(" InstoreActivityTypeId,");
					if(InstoreActivityTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@InstoreActivityTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@InstoreActivityTypeId",System.Data.SqlDbType.Int)).Value = InstoreActivityTypeId;
					FieldsSet++;
				}
				if(Passive != int.MinValue)
				{
					commandText.Append(" Passive,");
					if(Passive == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					FieldsSet++;
				}

				// Example: with ID 3, Name Demo and Passive 0 set but InstoreActivityTypeId at
				// int.MinValue, the text becomes INSERT INTO tblInstoreActivityTypeDetail ( ID,
				// Name, Passive) VALUES (?,?,?).
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(") VALUES (");
				for (int i = 0; i < FieldsSet; i++)
					commandText.Append("?,");
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(")");

				Cmd.CommandText = commandText.ToString();

				// Zero counted columns would leave malformed text, so execution is skipped;
				// AfterInsert still runs.
				if (FieldsSet > 0)
					Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}

			if (AfterInsert != null)
				AfterInsert();
		}

		private static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			// Integer concatenation means ID 15 gives WHERE  Id = 15, and an ID still at
			// int.MinValue appears as its number.
			return " WHERE  Id = " + ID;
		}
	}
}
