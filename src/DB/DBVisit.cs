/*
 * Keeps one tblVisit row in step with delimited commands. Process, registered under command number
 * 360, loads the static fields through Parse and then calls Delete or Update. Update checks with
 * COUNT(*) whether the filtered row exists and routes to _Update or _Insert. Each of these builds
 * its statement only from the fields marked for writing. Static fields carry the single current
 * record between these calls, and the hook delegates can inspect or change it at each stage.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	class DBVisit
	{
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// Replaces the default Id filter for delete, count and update. Its text goes right after
		/// the table name, so it needs its own leading space and WHERE.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// For the integer fields, int.MinValue means leave the column out and int.MaxValue means
		/// write NULL.
		/// </summary>
		public static int ID;
		public static int OrderListID;
		public static int CustomerMainID;
		/// <summary>
		/// The time fields are held and sent as text through VarChar parameters, not as date types.
		/// A null value leaves the column out, and the word null in any case stores NULL.
		/// </summary>
		public static string StartTime = null;
		public static string FinishTime = null;
		public static string Reason = null;

		static string TableName = "tblVisit";

		static DBVisit()
		{
			// Registers Process for command 360 when the static constructor runs, which happens on
			// first use of the class.
			Commands.Table.Add(360, new DBProcessEventHandler( Process ));
		}

		/// <summary>
		/// Command 362 deletes because 362 % 10 is 2; 360, 361 and any other last digit go to
		/// Update. Parse runs first in both cases.
		/// </summary>
		public static void Process(int CommandNo, string parseString) 
		{
            Parse(parseString);
            if (CommandNo % 10 == 2) 
            {
                Delete();
            } 
            else 
            {
                Update();
            }
		}

		public static void Parse(string parseString) 
		{
            if (BeforeParse != null)
			{
				BeforeParse();
			}
			// Reads tokens positionally: first three integers (ID, OrderListID, CustomerMainID),
			// then three strings (StartTime, FinishTime, Reason).
			StringTokenizer st = new StringTokenizer(parseString);
			ID = st.NextInt();
			OrderListID = st.NextInt();
			CustomerMainID = st.NextInt();
			StartTime = st.Next();
			FinishTime = st.Next();
			Reason = st.Next();
            if (AfterParse != null)
			{
				AfterParse();
			}
		}

		/// <summary>
		/// Runs DELETE with WhereClause. No hooks are called here, unlike on the update and insert
		/// paths.
		/// </summary>
		public static void Delete() 
		{
			SqlCommonCommand cmd = null;
			try 
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sql = new StringBuilder( 500 );
				sql.Append( "DELETE FROM " );
				sql.Append( TableName );
				sql.Append( WhereClause() );

				cmd.CommandText = sql.ToString();
				cmd.ExecuteNonQuery();
			}
			finally 
			{
				if (cmd != null) 
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Chooses between update and insert by counting the rows that match the current filter;
		/// any count above 0 leads to an update.
		/// </summary>
		public static void Update() 
		{
			SqlCommonCommand cmd = null;
			try 
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sql = new StringBuilder(100);
				sql.Append("SELECT COUNT(*) FROM ");
				sql.Append(TableName);
				sql.Append(WhereClause());
				cmd.CommandText = sql.ToString();
				object o = cmd.ExecuteScalar();
				// The count command is released before the next command is created; setting it to
				// null keeps the finally block from disposing it again.
				cmd.Dispose();
				cmd = null;
				if (o != null && int.Parse(o.ToString()) > 0) 
				{
					_Update();
				} 
				else 
				{
					_Insert();
				}
			}
			finally 
			{
				if (cmd != null) 
				{
					cmd.Dispose();
				}
			}

		}

		/// <summary>
		/// The SET list follows the field order below. Example: with ID 7, Reason set, and all
		/// other fields at their omit values, the text is UPDATE tblVisit SET  ID = ?, Reason = ?
		/// WHERE  Id = 7.
		/// </summary>
		private static void _Update() 
		{
			if (BeforeUpdate != null)
			{
				BeforeUpdate();
			}

			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try 
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				sql.Append("UPDATE ");
				sql.Append(TableName);
				sql.Append(" SET ");
				int count = 0;

				if (ID!= int.MinValue) 
				{
					sql.Append(" ID = ?,");
					if (ID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					count++;
				}

				if (OrderListID!= int.MinValue) 
				{
					sql.Append(" OrderListID = ?,");
					if (OrderListID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListID", SqlDbType.Int)).Value = OrderListID;
					}
					count++;
				}

				if (CustomerMainID!= int.MinValue) 
				{
					sql.Append(" CustomerMainID = ?,");
					if (CustomerMainID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerMainID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerMainID", SqlDbType.Int)).Value = CustomerMainID;
					}
					count++;
				}

				if (StartTime != null) 
				{
					sql.Append(" StartTime = ?,");
					// The value is lower-cased before the comparison, so NULL, Null and null all
					// store a database NULL rather than the word.
					if (StartTime.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@StartTime", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@StartTime", SqlDbType.VarChar)).Value = StartTime;
					}
					count++;
				}

				if (FinishTime != null) 
				{
					sql.Append(" FinishTime = ?,");
					if (FinishTime.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@FinishTime", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@FinishTime", SqlDbType.VarChar)).Value = FinishTime;
					}
					count++;
				}

				if (Reason != null) 
				{
					sql.Append(" Reason = ?,");
					if (Reason.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Reason", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Reason", SqlDbType.VarChar)).Value = Reason;
					}
					count++;
				}


				// Strips the comma left by the last added column before the filter is appended.
				sql.Remove(sql.Length-1, 1);

				sql.Append(WhereClause());
				cmd.CommandText = sql.ToString();

				// Skips execution when no field was marked for writing; AfterUpdate is still
				// called.
				if (count > 0) 
				{
					cmd.ExecuteNonQuery();
				}

				cmd.Dispose();
				cmd = null;
			}
			finally 
			{
				if (cmd != null) 
				{
					cmd.Dispose();
				}
			}
			if (AfterUpdate != null)
			{
				AfterUpdate();
			}
		}

		/// <summary>
		/// The column list and the VALUES list are built in step: count columns produce count ?
		/// marks, in the order their parameters were added. AfterInsert runs only if execution did
		/// not throw.
		/// </summary>
		private static void _Insert() 
		{
			if (BeforeInsert != null)
			{
				BeforeInsert();
			}

			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try 
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				sql.Append("INSERT INTO ");
				sql.Append(TableName);
				sql.Append(" (");
				int count = 0;

				if (ID != int.MinValue) 
				{
					sql.Append(" ID,");
					if (ID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					count++;
				}

				if (OrderListID!= int.MinValue) 
				{
					sql.Append(" OrderListID,");
					if (OrderListID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListID", SqlDbType.Int)).Value = OrderListID;
					}
					count++;
				}

				if (CustomerMainID!= int.MinValue) 
				{
					sql.Append(" CustomerMainID,");
					if (CustomerMainID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerMainID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerMainID", SqlDbType.Int)).Value = CustomerMainID;
					}
					count++;
				}

				if (StartTime != null) 
				{
					sql.Append(" StartTime,");
					if (StartTime.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@StartTime", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@StartTime", SqlDbType.VarChar)).Value = StartTime;
					}
					count++;
				}

				if (FinishTime != null) 
				{
					sql.Append(" FinishTime,");
					if (FinishTime.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@FinishTime", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@FinishTime", SqlDbType.VarChar)).Value = FinishTime;
					}
					count++;
				}

				if (Reason != null) 
				{
					sql.Append(" Reason,");
					if (Reason.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Reason", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Reason", SqlDbType.VarChar)).Value = Reason;
					}
					count++;
				}


				sql.Remove(sql.Length-1, 1);

				sql.Append(") VALUES (");
				// Adds one placeholder per counted column. With ID and Reason set, count is 2, and
				// the tail reads VALUES (?,?) once the trailing comma is removed.
				for (int i = 0; i < count; i++) 
				{
					sql.Append("?,");
				}
				sql.Remove(sql.Length-1, 1);
				sql.Append(")");

				cmd.CommandText = sql.ToString();

				if (count > 0) 
				{
					cmd.ExecuteNonQuery();
				}

				cmd.Dispose();
				cmd = null;
			}
			finally 
			{
				if (cmd != null) 
				{
					cmd.Dispose();
				}
			}
			if (AfterInsert != null)
			{
				AfterInsert();
			}
		}

		/// <summary>
		/// Returns the override text if one is set; otherwise it returns " WHERE  Id = " followed
		/// by the current ID.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
			{
				return WhereClauseOverride();
			}
			return " WHERE  Id = " + ID;
		}

	}
}
