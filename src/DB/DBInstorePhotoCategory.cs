/*
 * Holds one row of tblInstorePhotoCategory in static fields (ID, Name, Passive) and applies it to
 * the database. The static constructor registers Process under command 1940. Process fills the
 * fields through Parse, then deletes when the command number ends in 2 and otherwise calls Update,
 * which counts matching rows and picks _Update or _Insert. Both writers read the shared fields
 * just parsed and build positional parameter lists. Optional delegates run around each step or
 * replace the WHERE condition.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
namespace bravaNia.DB
{


	internal class DBInstorePhotoCategory
	{
		#region BEFORE&AFTER EVENTS
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		public static WhereClauseHandler WhereClauseOverride = null;
		#endregion

		#region DB FIELDS
		public static int ID = Int32.MinValue;
		public static String Name = null;
		public static int Passive = Int32.MinValue;
		#endregion

		private static string TableName = "tblInstorePhotoCategory";

		static DBInstorePhotoCategory() 
		{ 
			// Registration happens when the class is first used, not at program start, so commands
			// reach Process only after that.
			Commands.Table.Add(1940, new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, String parseString)
		{
			Parse(parseString);
			// For example, 1942 ends in 2 and deletes, while 1940 goes to Update.
			if(CommandNo % 10 == 2)
				Delete();
			else
				Update();
		}

		public static void Parse(String parseString)
		{
			if(BeforeParse != null) BeforeParse();

			StringTokenizer st = new StringTokenizer(parseString);
			// The read order ID, Name, Passive must match the incoming string. Int32.MinValue
			// later leaves a column out, and Int32.MaxValue or the text "null" writes SQL NULL.
			ID = st.NextInt();
			Name = st.Next();
			Passive = st.NextInt();

			if(AfterParse != null) AfterParse();
		}

		public static void Delete()
		{
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder query = new StringBuilder(500);
				query.Append("DELETE FROM ");
				query.Append(TableName);
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				StringBuilder query = new StringBuilder(100);
				query.Append("SELECT COUNT(*) FROM ");
				query.Append(TableName);
				query.Append(WhereClause());

				cmd.CommandText = query.ToString();
				// A positive count means the row exists and is updated; a null result or zero
				// inserts it.
				Object o = cmd.ExecuteScalar();

				cmd.Dispose();
				cmd = null;
				if(o != null && Int32.Parse(o.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}


		private static void _Update()
		{
			if(BeforeUpdate != null) BeforeUpdate();
			StringBuilder query = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				query.Append("UPDATE ");
				query.Append(TableName);
				query.Append(" SET ");

				int updatesCount = 0;
				// Each block appends its text and its parameter together so the positional '?'
				// markers line up with the parameters. Reordering one without the other would bind
				// values to the wrong columns.
				if(ID != Int32.MinValue) 
				{
					query.Append(" ID = ?,");
					if(ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					updatesCount++;
				}

				if(Name != null) 
				{
					query.Append(" Name = ?,");
					if(Name.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					updatesCount++;
				}

				if(Passive != Int32.MinValue) 
				{
					query.Append(" Passive = ?,");
					if(Passive == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					updatesCount++;
				}

				// Removes the final comma. For example, Name "Shelf" and Passive 0 with ID absent
				// give SET  Name = ?, Passive = ? followed by the WHERE text.
				query.Remove(query.Length - 1, 1);
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				if(updatesCount > 0) cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
			if(AfterUpdate != null) AfterUpdate();
		}

		private static void _Insert()
		{
			if(BeforeInsert != null) BeforeInsert();
			StringBuilder query = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				query.Append("INSERT INTO ");
				query.Append(TableName);
				query.Append(" (");

				int updatesCount = 0;
				if(ID != Int32.MinValue) 
				{
					query.Append(" ID,");
					if(ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					updatesCount++;
				}

				if(Name != null) 
				{
					query.Append(" Name,");
					if(Name.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					updatesCount++;
				}

				if(Passive != Int32.MinValue) 
				{
					query.Append(" Passive,");
					if(Passive == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					updatesCount++;
				}

				query.Remove(query.Length - 1, 1);
				query.Append(") VALUES (");
				// Writes as many markers as counted columns, so Name and Passive alone give VALUES
				// (?,?).
				for(int i=0;i<updatesCount;i++) query.Append("?,");

				query.Remove(query.Length - 1, 1);
				query.Append(")");
				cmd.CommandText = query.ToString();
				if(updatesCount > 0) cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
			if(AfterInsert != null) AfterInsert();
		}
		public static String WhereClause()
		{
			// An override replaces the whole condition and must begin with its own space and
			// WHERE, since its result is appended right after the table name.
			if(WhereClauseOverride != null) return WhereClauseOverride();
			String sepStr = " WHERE "
				+ " Id = "+ID;
			return sepStr;
		}
	}
}
