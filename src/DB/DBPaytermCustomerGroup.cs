/*
 * Turns a delimited command string into one row of tblPayTermCustomerGroup and then deletes,
 * updates or inserts that row. The static constructor registers Process under command 1400 in
 * Commands.Table. Process calls Parse, which fills the static column fields, and then calls either
 * Delete or Update. Update picks _Update or _Insert by counting the rows that match WhereClause.
 * Every step reads the same static fields, so a Parse and the write after it belong together, and
 * another Parse in between would change which row and which values get written.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using bravaNia;
using bravaNia.SqlCommon;
namespace bravaNia.DB
{
	internal class DBPaytermCustomerGroup
	{
		/// <summary>
		/// Optional hooks with no arguments; each one is called only when set, and a null hook is
		/// skipped.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse  = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate  = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert  = null;
		/// <summary>
		/// When set, its result replaces the whole default WHERE clause, including the leading
		/// WHERE, in Delete, Update and _Update.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// These fields hold the last parsed row. In _Update and _Insert, a value of int.MinValue
		/// leaves the column out and int.MaxValue writes NULL.
		/// </summary>
		public static int    ID;		// Key Value
		public static int    CustomerGroupID;		// Column Value
		public static int    PaytermID;		// Column Value
		public static int    Passive;		// Column Value

		
		private static string TableName = "tblPayTermCustomerGroup";


		/// <summary>
		/// A static constructor runs once, before the class is first used, so the handler for 1400
		/// is added only after something touches this type.
		/// </summary>
		static DBPaytermCustomerGroup()
		{
			Commands.Table.Add(1400, new DBProcessEventHandler(DBPaytermCustomerGroup.Process));
		}

		/// <summary>
		/// The last digit of CommandNo picks the action. For 1402, 1402 % 10 = 2, so the row is
		/// deleted; 1400 or 1401 gives 0 or 1, so the row is updated or inserted. Parse runs first
		/// in both cases, because Delete and Update read the fields it sets.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			DBPaytermCustomerGroup.Parse(parseString);

			if(CommandNo % 10 == 2)
			{
				DBPaytermCustomerGroup.Delete();
			}
			else
			{
				DBPaytermCustomerGroup.Update();
			}
		}

		/// <summary>
		/// Reads four integers in the fixed order ID, CustomerGroupID, PaytermID, Passive; the
		/// tokens in parseString must come in the same order.
		/// </summary>
		public static void Parse(string parseString)
		{
			if (BeforeParse != null) {BeforeParse();} // Event handler
            bravaNia.Utils.StringTokenizer parser = new bravaNia.Utils.StringTokenizer(parseString);
			ID = parser.NextInt();
			CustomerGroupID = parser.NextInt();
			PaytermID = parser.NextInt();
			Passive = parser.NextInt();

			if (AfterParse != null) {AfterParse();} // Event handler
		}


		/// <summary>
		/// Deletes the rows matched by WhereClause, which by default is the single row whose Id
		/// equals the parsed ID.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				StringBuilder commandText = new StringBuilder(500);
			
				commandText.Append("DELETE FROM ");
				commandText.Append(DBPaytermCustomerGroup.TableName);
				commandText.Append(WhereClause());
			

				command.CommandText = commandText.ToString();
				command.ExecuteNonQuery();
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}
		}

		/// <summary>
		/// Works as an upsert: COUNT(*) over the rows matched by WhereClause chooses _Update for a
		/// count above zero, and _Insert for zero or a null result.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				StringBuilder commandText = new StringBuilder(100);

				commandText.Append("SELECT COUNT(*) FROM ");
				commandText.Append(DBPaytermCustomerGroup.TableName);
				commandText.Append(WhereClause());

				command.CommandText = commandText.ToString();
				object count = command.ExecuteScalar();
				// The count command is disposed and cleared before branching, so the finally block
				// does not dispose it a second time and each branch creates its own command.
				command.Dispose();
				command = null;

				if(count != null && int.Parse(count.ToString()) > 0)
				{
					DBPaytermCustomerGroup._Update();
				}
				else
				{
					DBPaytermCustomerGroup._Insert();
				}
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}
		}

		private static void _Update()
		{
			if(BeforeUpdate != null)
			{
				BeforeUpdate();
			}

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
			
				commandText.Append("UPDATE ");
				commandText.Append(DBPaytermCustomerGroup.TableName);
				commandText.Append(" SET ");

				// fieldno counts the columns added. The ? placeholders bind by position, so
				// parameters must be added in the same order in which their columns appear in the
				// text.
				int fieldno = 0;

				if(DBPaytermCustomerGroup.ID != int.MinValue)
				{
					commandText.Append(" ID = ?,");
					if(DBPaytermCustomerGroup.ID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBPaytermCustomerGroup.ID;
					}
					fieldno++;
				}
				if(DBPaytermCustomerGroup.CustomerGroupID != int.MinValue)
				{
					commandText.Append(" CustomerGroupID = ?,");
					if(DBPaytermCustomerGroup.CustomerGroupID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = DBPaytermCustomerGroup.CustomerGroupID;
					}
					fieldno++;
				}
				if(DBPaytermCustomerGroup.PaytermID != int.MinValue)
				{
					commandText.Append(" PaytermID = ?,");
					if(DBPaytermCustomerGroup.PaytermID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = DBPaytermCustomerGroup.PaytermID;
					}
					fieldno++;
				}
				if(DBPaytermCustomerGroup.Passive != int.MinValue)
				{
					commandText.Append(" Passive = ?,");
					if(DBPaytermCustomerGroup.Passive == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBPaytermCustomerGroup.Passive;
					}
					fieldno++;
				}

				// Drops the trailing comma. With ID 5, CustomerGroupID int.MinValue, PaytermID 3
				// and Passive int.MaxValue, the text becomes UPDATE tblPayTermCustomerGroup SET
				// ID = ?, PaytermID = ?, Passive = ? WHERE  Id = 5, with parameters 5, 3 and NULL.
				commandText.Remove(commandText.Length - 1, 1);

				commandText.Append(WhereClause());
			
				command.CommandText = commandText.ToString();
				// When no column is set, the statement is built but never run, and AfterUpdate
				// below still fires.
				if(fieldno > 0)
				{
					command.ExecuteNonQuery();
				}
				command.Dispose();
				command = null;
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}

			if(AfterUpdate != null)
			{
				AfterUpdate();
			}
		}

		private static void _Insert()
		{
			if(BeforeInsert != null)
			{
				BeforeInsert();
			}

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
			
				commandText.Append("INSERT INTO ");
				commandText.Append(DBPaytermCustomerGroup.TableName);
				commandText.Append(" (");

				int fieldno = 0;

				if(DBPaytermCustomerGroup.ID != int.MinValue)
				{
					commandText.Append(" ID,");
					if(DBPaytermCustomerGroup.ID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBPaytermCustomerGroup.ID;
					}
					fieldno++;
				}
				if(DBPaytermCustomerGroup.CustomerGroupID != int.MinValue)
				{
					commandText.Append(" CustomerGroupID,");
					if(DBPaytermCustomerGroup.CustomerGroupID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = DBPaytermCustomerGroup.CustomerGroupID;
					}
					fieldno++;
				}
				if(DBPaytermCustomerGroup.PaytermID != int.MinValue)
				{
					commandText.Append(" PaytermID,");
					if(DBPaytermCustomerGroup.PaytermID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = DBPaytermCustomerGroup.PaytermID;
					}
					fieldno++;
				}
				if(DBPaytermCustomerGroup.Passive != int.MinValue)
				{
					commandText.Append(" Passive,");
					if(DBPaytermCustomerGroup.Passive == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBPaytermCustomerGroup.Passive;
					}
					fieldno++;
				}

				commandText.Remove(commandText.Length - 1, 1);

				commandText.Append(") VALUES (");

				// Adds one ? per column from above, so three columns give VALUES (?,?,?).
				for(int i = 0; i < fieldno; i++)
				{
					commandText.Append("?,");
				}

				commandText.Remove(commandText.Length - 1, 1);

				commandText.Append(")");
			
				command.CommandText = commandText.ToString();
				// As in _Update, nothing runs when every field was int.MinValue, and AfterInsert
				// is still called.
				if(fieldno > 0)
				{
					command.ExecuteNonQuery();
				}
				command.Dispose();
				command = null;
			}
			finally
			{
				if(command != null)
					command.Dispose();
			}

			if(AfterInsert != null)
			{
				AfterInsert();
			}
		}

		/// <summary>
		/// The default clause puts ID into the text as a number; for example, ID 5 gives " WHERE
		/// Id = 5".
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null) {return WhereClauseOverride();}
			string ret;

			ret = " WHERE " +
				" Id = " + DBPaytermCustomerGroup.ID;

			return ret;
		}
	}
}
