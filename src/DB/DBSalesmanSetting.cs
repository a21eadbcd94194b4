/*
 * Turns a delimited command string into one row of tblSalesManPermissions and then deletes,
 * updates or inserts that row. The static constructor registers Process under command 180. Process
 * runs Parse to fill the static ID, VALUE and Passive fields, then calls Delete or Update. Update
 * chooses _Update or _Insert by counting the rows that match WhereClause. The fields are shared
 * static state, so each write uses whatever the last Parse left behind.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using bravaNia;
using bravaNia.SqlCommon;
namespace bravaNia.DB
{
	internal class DBSalesmanSetting
	{
		/// <summary>
		/// Optional hooks with no arguments, called only when set; WhereClauseOverride can replace
		/// the row filter used by every write.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse  = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate  = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert  = null;
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// ID and Passive use int.MinValue to leave a column out and int.MaxValue to write NULL.
		/// VALUE is left out when null, and is written as NULL when it reads "null" in any letter
		/// case.
		/// </summary>
		public static int    ID;		// Key Value
		public static string VALUE;		// Column Value
		public static int    Passive;		// Column Value

		
		private static string TableName = "tblSalesManPermissions";


		/// <summary>
		/// Runs once, before the class is first used, so command 180 is registered only after
		/// something touches this type.
		/// </summary>
		static DBSalesmanSetting()
		{
			Commands.Table.Add(180, new DBProcessEventHandler(DBSalesmanSetting.Process));
		}

		/// <summary>
		/// A CommandNo ending in 2, such as 182, deletes the row; any other last digit, such as
		/// 180, updates or inserts it.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			DBSalesmanSetting.Parse(parseString);

			if(CommandNo % 10 == 2)
			{
				DBSalesmanSetting.Delete();
			}
			else
			{
				DBSalesmanSetting.Update();
			}
		}

		/// <summary>
		/// Reads ID as an integer, VALUE as a raw token and Passive as an integer, in that order.
		/// </summary>
		public static void Parse(string parseString)
		{
			if (BeforeParse != null) {BeforeParse();} // Event handler
            bravaNia.Utils.StringTokenizer parser = new bravaNia.Utils.StringTokenizer(parseString);
			ID = parser.NextInt();
			VALUE = parser.Next();
			Passive = parser.NextInt();

			if (AfterParse != null) {AfterParse();} // Event handler
		}


		/// <summary>
		/// Deletes the rows matched by WhereClause, which by default is the row whose Id equals the
		/// parsed ID.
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
				commandText.Append(DBSalesmanSetting.TableName);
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
		/// Works as an upsert: a COUNT(*) above zero over the rows matched by WhereClause leads to
		/// _Update, while zero or a null result leads to _Insert.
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
				commandText.Append(DBSalesmanSetting.TableName);
				commandText.Append(WhereClause());

				command.CommandText = commandText.ToString();
				object count = command.ExecuteScalar();
				// The count command is disposed and cleared here, so the finally block skips it
				// and each branch opens its own command.
				command.Dispose();
				command = null;

				if(count != null && int.Parse(count.ToString()) > 0)
				{
					DBSalesmanSetting._Update();
				}
				else
				{
					DBSalesmanSetting._Insert();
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
				commandText.Append(DBSalesmanSetting.TableName);
				commandText.Append(" SET ");

				// fieldno counts the columns added. The ? placeholders bind by position, so
				// parameters follow the same order as the columns in the text.
				int fieldno = 0;

				if(DBSalesmanSetting.ID != int.MinValue)
				{
					commandText.Append(" ID = ?,");
					if(DBSalesmanSetting.ID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBSalesmanSetting.ID;
					}
					fieldno++;
				}
				if(DBSalesmanSetting.VALUE != null)
				{
					commandText.Append(" VALUE = ?,");
					// The comparison goes through ToLower, so "NULL", "Null" and "null" all store
					// a database NULL rather than the text.
					if(DBSalesmanSetting.VALUE.ToLower().Equals("null"))
					{
						command.Parameters.Add(new SqlCommonParameter("@VALUE", SqlDbType.VarChar)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@VALUE", SqlDbType.VarChar)).Value = DBSalesmanSetting.VALUE;
					}
					fieldno++;
				}
				if(DBSalesmanSetting.Passive != int.MinValue)
				{
					commandText.Append(" Passive = ?,");
					if(DBSalesmanSetting.Passive == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBSalesmanSetting.Passive;
					}
					fieldno++;
				}

				// Drops the trailing comma. With ID 7, VALUE "abc" and Passive int.MinValue, the
				// text becomes UPDATE tblSalesManPermissions SET  ID = ?, VALUE = ? WHERE  Id = 7,
				// with parameters 7 and "abc".
				commandText.Remove(commandText.Length - 1, 1);

				commandText.Append(WhereClause());
			
				command.CommandText = commandText.ToString();
				// With no columns to set, nothing runs, and AfterUpdate still fires below.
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
				commandText.Append(DBSalesmanSetting.TableName);
				commandText.Append(" (");

				int fieldno = 0;

				if(DBSalesmanSetting.ID != int.MinValue)
				{
					commandText.Append(" ID,");
					if(DBSalesmanSetting.ID == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBSalesmanSetting.ID;
					}
					fieldno++;
				}
				if(DBSalesmanSetting.VALUE != null)
				{
					commandText.Append(" VALUE,");
					if(DBSalesmanSetting.VALUE.ToLower().Equals("null"))
					{
						command.Parameters.Add(new SqlCommonParameter("@VALUE", SqlDbType.VarChar)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@VALUE", SqlDbType.VarChar)).Value = DBSalesmanSetting.VALUE;
					}
					fieldno++;
				}
				if(DBSalesmanSetting.Passive != int.MinValue)
				{
					commandText.Append(" Passive,");
					if(DBSalesmanSetting.Passive == int.MaxValue)
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBSalesmanSetting.Passive;
					}
					fieldno++;
				}

				commandText.Remove(commandText.Length - 1, 1);

				commandText.Append(") VALUES (");

				// Adds one ? per column, so ID, VALUE and Passive together give VALUES (?,?,?).
				for(int i = 0; i < fieldno; i++)
				{
					commandText.Append("?,");
				}

				commandText.Remove(commandText.Length - 1, 1);

				commandText.Append(")");
			
				command.CommandText = commandText.ToString();
				// As in _Update, nothing runs when no field was included, and AfterInsert is still
				// called.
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
		/// Unless overridden, this matches on Id with ID written into the text as a number; for
		/// example, ID 7 gives " WHERE  Id = 7".
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null) {return WhereClauseOverride();}
			string ret;

			ret = " WHERE " +
				" Id = " + DBSalesmanSetting.ID;

			return ret;
		}
	}
}
