/*
 * Maps one delimited text record onto the tblInstoreTask row with the same ID. Process is
 * registered under key 880 once the class is first used; it parses the record into the static
 * fields and then either deletes the row or inserts or updates it. Update counts the rows that
 * match and hands off to _Update or _Insert, and each of those builds its statement only from the
 * fields that were supplied. All state is static, so Parse must run before the other calls, and
 * each Parse replaces the previous record. Optional delegates let callers hook in before and after
 * each phase and replace the WHERE clause.
 */
using System.Data.SqlClient; using System;                                                                 using bravaNia.SqlCommon;         using bravaNia.Utils;

namespace bravaNia.DB
{
	internal class DBInstoreTask
	{
		/// <summary>
		/// Each hook is called only when it is non-null. An After hook sits after its step, so an
		/// exception in that step keeps the hook from running.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the whole default WHERE clause used by Delete, Update and
		/// _Update, but not by _Insert. Because the text is appended straight after the table name,
		/// it must start with a space and the WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// These hold the values of the record last parsed. Every method here reads them, and each
		/// Parse overwrites them.
		/// </summary>
		public static System.Int32 ID;
		public static System.Int32 ProductId;
		public static System.String Task;
		public static System.Int32 Passive;
		public static System.Int32 BrandId;
		public static System.Int32 ProductGroupTreeId;
		public static System.Int32 ProductGroupId;
		public static System.Int32 InstoreTaskTypeId;

		private static string TableName = "tblInstoreTask";

		static DBInstoreTask()
		{
			// A static constructor runs once, before any static member is first used, so the
			// handler is added to Commands.Table under key 880 only from that point on.
			Commands.Table.Add(880, new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);

			// The last digit of the command number picks the action: a number ending in 2, such as
			// 882, deletes, while 880 or 881 goes to the insert-or-update path.
			if ((CommandNo % 10) == 2)
				Delete();
			else
				Update();
		}

		public static void Parse(System.String parseString)
		{
			if (BeforeParse != null) BeforeParse();

			// Tokens are read in a fixed order, so the record must list ID, ProductId, Task,
			// Passive, BrandId, ProductGroupTreeId, ProductGroupId and InstoreTaskTypeId in that
			// sequence, or values land in the wrong fields.
			StringTokenizer parser = new StringTokenizer(parseString);

			ID = parser.NextInt();
			ProductId = parser.NextInt();
			Task = parser.Next();
			Passive = parser.NextInt();
			BrandId = parser.NextInt();
			ProductGroupTreeId = parser.NextInt();
			ProductGroupId = parser.NextInt();
			InstoreTaskTypeId = parser.NextInt();

			if (AfterParse != null) AfterParse();
		}

		public static void Delete()
		{
			SqlCommonCommand cmd = null;

			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
    			cmd.CommandType = System.Data.CommandType.Text;

				System.Text.StringBuilder cmdText = new System.Text.StringBuilder(500);

				cmdText.Append("DELETE FROM ");
				cmdText.Append(TableName);
				// Without an override, this deletes the row whose Id equals the parsed ID.
				cmdText.Append(WhereClause());

				cmd.CommandText = cmdText.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommonCommand cmd = null;

			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
    			cmd.CommandType = System.Data.CommandType.Text;

				System.Text.StringBuilder cmdText = new System.Text.StringBuilder(100);

				cmdText.Append("SELECT COUNT(*) FROM ");
				cmdText.Append(TableName);
				cmdText.Append(WhereClause());

				cmd.CommandText = cmdText.ToString();

				// A null result or a count of zero means no row matches, so the record is
				// inserted. Any match, including several rows, leads to an update instead.
				object obj = cmd.ExecuteScalar();
				// The count command is disposed and cleared before the write, so the finally block
				// has nothing left to dispose once _Update or _Insert runs.
				cmd.Dispose();
				cmd = null;

				if (obj != null && int.Parse(obj.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}

		private static void _Update()
		{
			if (BeforeUpdate != null) BeforeUpdate();

			System.Text.StringBuilder cmdText = new System.Text.StringBuilder(1000);
			SqlCommonCommand cmd = null;

			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
    			cmd.CommandType = System.Data.CommandType.Text;

				cmdText.Append("UPDATE ");
				cmdText.Append(TableName);
				cmdText.Append(" SET ");

				// Append SQL Statements
				int count = 0;

				// Every int field follows the same pattern. Int32.MinValue leaves the column out,
				// Int32.MaxValue binds DBNull, and any other value is bound as it is. The
				// placeholder and its parameter are added in the same block, so their orders stay
				// in step. ID itself is also written, with the same value the default WHERE clause
				// matches on.
				if (ID != Int32.MinValue)
				{
					cmdText.Append(" ID = ?,");
					if (ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =  ID;

					count++;
				}

				if (ProductId != Int32.MinValue)
				{
					cmdText.Append(" ProductId = ?,");
					if (ProductId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ProductId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ProductId", System.Data.SqlDbType.Int)).Value =  ProductId;

					count++;
				}

				// A string field is skipped when it is null. It stores NULL when the text equals
				// null in any letter case, so a Task of NULL or Null binds DBNull.
				if (Task != null)
				{
					cmdText.Append(" Task = ?,");
					if (Task.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Task", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Task", System.Data.SqlDbType.NVarChar)).Value =  Task;

					count++;
				}

				if (Passive != Int32.MinValue)
				{
					cmdText.Append(" Passive = ?,");
					if (Passive == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value =  Passive;

					count++;
				}

				if (BrandId != Int32.MinValue)
				{
					cmdText.Append(" BrandId = ?,");
					if (BrandId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@BrandId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@BrandId", System.Data.SqlDbType.Int)).Value =  BrandId;

					count++;
				}

				if (ProductGroupTreeId != Int32.MinValue)
				{
					cmdText.Append(" ProductGroupTreeId = ?,");
					if (ProductGroupTreeId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", System.Data.SqlDbType.Int)).Value =  ProductGroupTreeId;

					count++;
				}

				if (ProductGroupId != Int32.MinValue)
				{
					cmdText.Append(" ProductGroupId = ?,");
					if (ProductGroupId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupId", System.Data.SqlDbType.Int)).Value =  ProductGroupId;

					count++;
				}

				if (InstoreTaskTypeId != Int32.MinValue)
				{
					cmdText.Append(" InstoreTaskTypeId = ?,");
					if (InstoreTaskTypeId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskTypeId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskTypeId", System.Data.SqlDbType.Int)).Value =  InstoreTaskTypeId;

					count++;
				}


				// Remove the last comma from the Update Statement
				cmdText.Remove(cmdText.Length - 1, 1);

				cmdText.Append(WhereClause());

				// When no field was supplied, the trim removes the space after SET instead. That
				// statement is never executed, but AfterUpdate is still called.
				cmd.CommandText = cmdText.ToString();

				// Execute Update if more than 0 fields are updated
				if (count > 0)
					cmd.ExecuteNonQuery();


				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}

			if (AfterUpdate != null) AfterUpdate();
		}

		private static void _Insert()
		{
			if (BeforeInsert != null) BeforeInsert();

			System.Text.StringBuilder cmdText = new System.Text.StringBuilder(1000);
			SqlCommonCommand cmd = null;

			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
    			cmd.CommandType = System.Data.CommandType.Text;

				cmdText.Append("INSERT INTO ");
				cmdText.Append(TableName);
				cmdText.Append(" (");

				// Append SQL Statements
				int count = 0;

				// _Insert follows the same skip and NULL rules as _Update, listing only the
				// supplied columns and counting them.
				if (ID != Int32.MinValue)
				{
					cmdText.Append(" ID,");
					if (ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =  ID;

					count++;
				}

				if (ProductId != Int32.MinValue)
				{
					cmdText.Append(" ProductId,");
					if (ProductId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ProductId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ProductId", System.Data.SqlDbType.Int)).Value =  ProductId;

					count++;
				}

				if (Task != null)
				{
					cmdText.Append(" Task,");
					if (Task.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Task", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Task", System.Data.SqlDbType.NVarChar)).Value =  Task;

					count++;
				}

				if (Passive != Int32.MinValue)
				{
					cmdText.Append(" Passive,");
					if (Passive == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value =  Passive;

					count++;
				}

				if (BrandId != Int32.MinValue)
				{
					cmdText.Append(" BrandId,");
					if (BrandId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@BrandId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@BrandId", System.Data.SqlDbType.Int)).Value =  BrandId;

					count++;
				}

				if (ProductGroupTreeId != Int32.MinValue)
				{
					cmdText.Append(" ProductGroupTreeId,");
					if (ProductGroupTreeId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", System.Data.SqlDbType.Int)).Value =  ProductGroupTreeId;

					count++;
				}

				if (ProductGroupId != Int32.MinValue)
				{
					cmdText.Append(" ProductGroupId,");
					if (ProductGroupId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupId", System.Data.SqlDbType.Int)).Value =  ProductGroupId;

					count++;
				}

				if (InstoreTaskTypeId != Int32.MinValue)
				{
					cmdText.Append(" InstoreTaskTypeId,");
					if (InstoreTaskTypeId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskTypeId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskTypeId", System.Data.SqlDbType.Int)).Value =  InstoreTaskTypeId;

					count++;
				}


				// Remove the last comma from the Insert Statement
				cmdText.Remove(cmdText.Length - 1, 1);

				// One ? is written per counted column, so the values list matches the column list.
				// Example: ID 5 and Task abc only give INSERT INTO tblInstoreTask ( ID, Task)
				// VALUES (?,?).
				cmdText.Append(") VALUES (");

				for(int i=0; i<count; i++) 
					cmdText.Append("?,");

				// Remove the last comma from the Insert Statement
				cmdText.Remove(cmdText.Length - 1, 1);

				cmdText.Append(")");

				cmd.CommandText = cmdText.ToString();

				// Execute Insert if more than 0 fields are set
				if (count > 0)
					cmd.ExecuteNonQuery();

				cmd.Dispose();
				cmd = null;

			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}

			if (AfterInsert != null) AfterInsert();
		}

		/// <summary>
		/// Without an override, the row is matched on ID: for example, ID 17 gives " WHERE  Id =
		/// 17". The leading space lets the clause follow the table name directly.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null) return WhereClauseOverride();
			
			string whereClause = " WHERE  Id = " + ID + "";
			return whereClause;
		}
	}
}
