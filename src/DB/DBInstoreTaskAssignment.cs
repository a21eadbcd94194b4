/*
 * Keeps tblInstoreTaskAssignment in step with one delimited record. Process is added to
 * Commands.Table under key 890 once the class is first touched; it parses the record into static
 * fields and then either deletes the matching row or inserts or updates it. Update chooses between
 * _Update and _Insert by counting the rows that match the WHERE clause. Both writers include only
 * the supplied fields: Int32.MinValue or a null string means leave the column out, while
 * Int32.MaxValue or the text null means write NULL. Because every field is static, Parse has to
 * run first, and each record replaces the last.
 */
using System.Data.SqlClient; using System;                                                                 using bravaNia.SqlCommon;         using bravaNia.Utils;

namespace bravaNia.DB
{
	internal class DBInstoreTaskAssignment
	{
		/// <summary>
		/// A hook is invoked only when it is assigned. An exception in the wrapped step prevents
		/// the matching After hook from running.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// The override replaces the entire default clause for Delete, Update and _Update, but not
		/// for _Insert. The returned text must begin with a space and WHERE.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// These are the parsed record values, read by all later calls. CustomerGroupId,
		/// CustomerId, Deadline and StartDate are kept as text and bound as NVarChar.
		/// </summary>
		public static System.Int32 ID;
		public static System.Int32 InstoreTaskId;
		public static System.String CustomerGroupId;
		public static System.String CustomerId;
		public static System.String Deadline;
		public static System.Int32 Passive;
		public static System.String StartDate;

		private static string TableName = "tblInstoreTaskAssignment";

		static DBInstoreTaskAssignment()
		{
			// The static constructor adds this entry once, before the first use of any static
			// member of the class.
			Commands.Table.Add(890, new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);

			// Only a command number ending in 2, such as 892, deletes. A number such as 890 goes
			// to Update.
			if ((CommandNo % 10) == 2)
				Delete();
			else
				Update();
		}

		public static void Parse(System.String parseString)
		{
			if (BeforeParse != null) BeforeParse();

			// Tokens must appear in the order ID, InstoreTaskId, CustomerGroupId, CustomerId,
			// Deadline, Passive, StartDate. A shifted record puts values into the wrong fields.
			StringTokenizer parser = new StringTokenizer(parseString);

			ID = parser.NextInt();
			InstoreTaskId = parser.NextInt();
			CustomerGroupId = parser.Next();
			CustomerId = parser.Next();
			Deadline = parser.Next();
			Passive = parser.NextInt();
			StartDate = parser.Next();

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
				// The default clause targets the row whose Id equals the parsed ID.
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

				// No result or a zero count leads to an insert. One or more matching rows lead to
				// an update.
				object obj = cmd.ExecuteScalar();
				// Disposing and clearing the command here means the finally block has nothing left
				// to dispose once _Update or _Insert is reached.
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

				// For int fields, MinValue skips the column, MaxValue binds DBNull, and anything
				// else binds the value. Each placeholder and its parameter are appended in the
				// same block, so their orders match.
				if (ID != Int32.MinValue)
				{
					cmdText.Append(" ID = ?,");
					if (ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =  ID;

					count++;
				}

				if (InstoreTaskId != Int32.MinValue)
				{
					cmdText.Append(" InstoreTaskId = ?,");
					if (InstoreTaskId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskId", System.Data.SqlDbType.Int)).Value =  InstoreTaskId;

					count++;
				}

				// For text fields, null skips the column, and the word null in any casing, such as
				// NULL or Null, binds DBNull.
				if (CustomerGroupId != null)
				{
					cmdText.Append(" CustomerGroupId = ?,");
					if (CustomerGroupId.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.NVarChar)).Value =  CustomerGroupId;

					count++;
				}

				if (CustomerId != null)
				{
					cmdText.Append(" CustomerId = ?,");
					if (CustomerId.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", System.Data.SqlDbType.NVarChar)).Value =  CustomerId;

					count++;
				}

				// Deadline and StartDate are passed through as the parsed text, with no date
				// conversion here.
				if (Deadline != null)
				{
					cmdText.Append(" Deadline = ?,");
					if (Deadline.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Deadline", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Deadline", System.Data.SqlDbType.NVarChar)).Value =  Deadline;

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

				if (StartDate != null)
				{
					cmdText.Append(" StartDate = ?,");
					if (StartDate.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@StartDate", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@StartDate", System.Data.SqlDbType.NVarChar)).Value =  StartDate;

					count++;
				}


				// Remove the last comma from the Update Statement
				cmdText.Remove(cmdText.Length - 1, 1);

				// Example: ID 3, with CustomerId NULL and Passive 1, gives UPDATE
				// tblInstoreTaskAssignment SET  ID = ?, CustomerId = ?, Passive = ? WHERE  Id = 3,
				// with CustomerId bound to DBNull.
				cmdText.Append(WhereClause());

				// If nothing was supplied, the statement is assembled but not run, and AfterUpdate
				// is still called.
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

				// This applies the same skip and NULL rules as _Update, building the column list
				// and counting its entries.
				if (ID != Int32.MinValue)
				{
					cmdText.Append(" ID,");
					if (ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =  ID;

					count++;
				}

				if (InstoreTaskId != Int32.MinValue)
				{
					cmdText.Append(" InstoreTaskId,");
					if (InstoreTaskId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InstoreTaskId", System.Data.SqlDbType.Int)).Value =  InstoreTaskId;

					count++;
				}

				if (CustomerGroupId != null)
				{
					cmdText.Append(" CustomerGroupId,");
					if (CustomerGroupId.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.NVarChar)).Value =  CustomerGroupId;

					count++;
				}

				if (CustomerId != null)
				{
					cmdText.Append(" CustomerId,");
					if (CustomerId.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", System.Data.SqlDbType.NVarChar)).Value =  CustomerId;

					count++;
				}

				if (Deadline != null)
				{
					cmdText.Append(" Deadline,");
					if (Deadline.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Deadline", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Deadline", System.Data.SqlDbType.NVarChar)).Value =  Deadline;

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

				if (StartDate != null)
				{
					cmdText.Append(" StartDate,");
					if (StartDate.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@StartDate", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@StartDate", System.Data.SqlDbType.NVarChar)).Value =  StartDate;

					count++;
				}


				// Remove the last comma from the Insert Statement
				cmdText.Remove(cmdText.Length - 1, 1);

				// count sets the number of ? markers: for example, three supplied columns give
				// VALUES (?,?,?).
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
		/// By default the clause matches on ID: for example, ID 8 gives " WHERE  Id = 8". The
		/// leading space is needed because the clause is appended straight after the table name.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null) return WhereClauseOverride();
			
			string whereClause = " WHERE  Id = " + ID + "";
			return whereClause;
		}
	}
}
