/*
 * Applies a parsed command string to rows of tblCampaign, either deleting the row with the parsed
 * ID or upserting it. The static constructor registers Process under command number 1280 in
 * Commands.Table. Process has Parse fill the shared static ID and Active fields, then calls Delete
 * or Update, and Update counts matching rows to choose between _Update and _Insert. In both SQL
 * builders, Int32.MinValue leaves a column out and Int32.MaxValue writes NULL. Optional delegates
 * run around parsing, updating and inserting, and WhereClauseOverride replaces the default ID
 * filter.
 */
using System;
using System.Data;
using System.Data.SqlTypes;

using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	class DBCampaignSalesman			
	{
		static DBCampaignSalesman()
		{
			// A static constructor runs once per type initialisation, so Process is added under
			// 1280 a single time.
			Commands.Table.Add(1280,new DBProcessEventHandler(Process));
		}
		public static DBEventHandler	BeforeParse	= null;
		public static DBEventHandler	AfterParse	= null;
		public static DBEventHandler	BeforeUpdate	= null;
		public static DBEventHandler	AfterUpdate	= null;
		public static DBEventHandler	BeforeInsert	= null;
		public static DBEventHandler	AfterInsert	= null;
		public static WhereClauseHandler WhereClauseOverride	= null;

		public static int ID;
		public static int Active;
		
		private static string TableName	= "tblCampaign";

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);

			// Only a command number whose last digit is 2 deletes: 1282 % 10 is 2, so it goes to
			// Delete, while 1280 and 1281 go to Update.
			if(CommandNo % 10 == 2)
				Delete();
			else
				Update();
		}

		public static void Parse (string parseString)
		{
			if(BeforeParse != null) BeforeParse();

			StringTokenizer paramList = new StringTokenizer(parseString);
			
			// The first integer token becomes ID and the second becomes Active; both fields stay
			// set until the next Parse overwrites them.
			ID = paramList.NextInt();
			Active = paramList.NextInt();
			
			if(AfterParse != null) AfterParse();
		}

		public static void Delete()
		{
			SqlCommonCommand cmd=null;

			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand(false);
				cmd.CommandType = CommandType.Text;
			
				System.Text.StringBuilder sqlString = new System.Text.StringBuilder(500);

				sqlString.Append("DELETE FROM ");
				sqlString.Append(TableName);
				sqlString.Append(WhereClause());

				cmd.CommandText = sqlString.ToString();

				cmd.ExecuteNonQuery ();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommonCommand cmd=null;

			try
			{
                cmd = clsDB.self.sqlConnection.CreateCommand();                
				cmd.CommandType = CommandType.Text;
			
				System.Text.StringBuilder sqlString = new System.Text.StringBuilder(100);

				sqlString.Append("SELECT COUNT(*) FROM ");
				sqlString.Append(TableName);
				sqlString.Append(WhereClause());
			
				cmd.CommandText = sqlString.ToString();

				object retVal = cmd.ExecuteScalar();
				// The count command is disposed and nulled here so the finally block does not
				// dispose it again, and so it is released before _Update or _Insert builds its own
				// command.
				cmd.Dispose();
				cmd = null;

				// Both a null result and a count of zero lead to an insert, so an existing
				// matching row is required for an update.
				if(retVal != null && int.Parse(retVal.ToString()) > 0)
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

			System.Text.StringBuilder sqlString = new System.Text.StringBuilder(1000);
			SqlCommonCommand cmd=null;
			
			try
			{
                cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
			
				sqlString.Append("UPDATE ");
				sqlString.Append(TableName);
				sqlString.Append(" SET ");
	
				int columnCount=0;
				
				// Int32.MinValue means the column is not written at all, while Int32.MaxValue
				// below is sent as DBNull.
				if(ID != Int32.MinValue)
				{
					// The "?" placeholders are positional, so parameters must be added in the same
					// order as the SET items appear.
					sqlString.Append(" ID = ?,");
					if(ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =  ID;
					columnCount++;
				}
				
				if(Active != Int32.MinValue)
				{
					sqlString.Append(" Active = ?,");
					if(Active == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Active", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Active", System.Data.SqlDbType.Int)).Value =  Active;
					columnCount++;
				}
				
				// With no columns this strips the trailing space of " SET " instead of a comma,
				// but the text is then never executed.
				sqlString.Remove(sqlString.Length - 1,1);//remove last ","
				sqlString.Append(WhereClause());
			
				cmd.CommandText = sqlString.ToString();
			
				// When no column was included the statement is skipped, yet AfterUpdate below
				// still fires.
				if(columnCount > 0)
					cmd.ExecuteNonQuery ();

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

			System.Text.StringBuilder sqlString = new System.Text.StringBuilder(1000);
			SqlCommonCommand cmd=null;
			
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand ();
				cmd.CommandType = CommandType.Text;
			
				sqlString.Append("INSERT INTO ");
				sqlString.Append(TableName);
				sqlString.Append(" (");
	
				int columnCount=0;

				if(ID != Int32.MinValue)
				{
					sqlString.Append(" ID,");
					if(ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter(
							"@ID", System.Data.SqlDbType.Int)).Value
							 = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter(
							"@ID", System.Data.SqlDbType.Int)).Value
							 =  ID;
					columnCount++;
				}

				if(Active != Int32.MinValue)
				{
					sqlString.Append(" Active,");
					if(Active == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter(
							"@Active", System.Data.SqlDbType.Int)).Value
							 = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter(
							"@Active", System.Data.SqlDbType.Int)).Value
							 =  Active;
					columnCount++;
				}
				

			    sqlString.Remove(sqlString.Length - 1,1);//remove last ","
				sqlString.Append(") VALUES (");

				// One placeholder per included column; with both fields set the text becomes
				// "INSERT INTO tblCampaign ( ID, Active) VALUES (?,?)".
				for (int i=0 ; i < columnCount ; ++i)
					sqlString.Append("?,");
				
				sqlString.Remove(sqlString.Length - 1,1);//remove last ","
				sqlString.Append(")");
			
				cmd.CommandText = sqlString.ToString();
			
				if(columnCount > 0)
					cmd.ExecuteNonQuery ();

				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}

			// AfterInsert runs even when columnCount was zero and no row was inserted.
			if(AfterInsert != null) AfterInsert();
		}

		public static string WhereClause()
		{
			if(WhereClauseOverride != null) return(WhereClauseOverride());
			
			// ID is concatenated as a number, so ID 7 gives " WHERE  Id = 7"; a skipped ID of
			// Int32.MinValue still filters on -2147483648.
			string retStr = " WHERE " + " Id = " + ID;
			
			return retStr;
		}
	}
}
