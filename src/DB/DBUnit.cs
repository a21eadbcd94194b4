/*
 * Maps a command string onto rows of tblUnit, which hold an integer ID, five unit strings, a name
 * and an integer Passive flag. Process, registered as handler 200, fills the static fields through
 * Parse and then either deletes the matching row or upserts it. Update runs a COUNT(*) over
 * WhereClause and calls _Update when a row exists, otherwise _Insert. Both builders add only the
 * columns whose fields hold a value, turn sentinel values into NULL and bind the values to
 * positional ? placeholders. Because all state is static, each call works on whatever the most
 * recent Parse left behind.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	class DBUnit
	{
		#region Auto

		/// <summary>
		/// Each hook is called only when it is set. Because hooks take no arguments, a hook can
		/// adjust the static fields, for example after parsing and before the SQL is built.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;				
		/// <summary>
		/// Its return value replaces the default " WHERE  Id = ..." text in the delete, count and
		/// update statements, and it is appended with no separator.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		#region Constructor

		static DBUnit()
		{
			// Adds Process under key 200 when the type is first used.
			Commands.Table.Add(200, new DBProcessEventHandler(Process));
		}

		#endregion
		/// <summary>
		/// Command numbers ending in 2, such as 202, delete. Any other last digit, such as 200 or
		/// 201, runs the count-then-update-or-insert path.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			if( CommandNo % 10 == 2 )
				Delete();			
			else
				Update();			
		}

		#region Variables

		/// <summary>
		/// Int32.MinValue leaves this column out of the SQL, and Int32.MaxValue writes NULL.
		/// </summary>
		public static int ID;

		/// <summary>
		/// For the string fields, null leaves the column out, and the text "null" in any letter
		/// case writes a database NULL.
		/// </summary>
		public static string Unit1;

		public static string Unit2;

		public static string Unit3;

		public static string Unit4;

		public static string Unit5;

		public static string Name;

		public static int Passive;

		#endregion

		public static void Parse(string parseString)
		{
			if( BeforeParse != null )
				BeforeParse();

			// Eight tokens are read in order: an integer, six strings and a final integer. The
			// input has to follow that layout, because each field is filled from whichever token
			// comes next.
			StringTokenizer Tokens = new StringTokenizer(parseString);

			ID = Tokens.NextInt();
			Unit1 = Tokens.Next();
			Unit2 = Tokens.Next();
			Unit3 = Tokens.Next();
			Unit4 = Tokens.Next();
			Unit5 = Tokens.Next();
			Name = Tokens.Next();
			Passive = Tokens.NextInt();

			if( AfterParse != null )
				AfterParse();

		}

		#region DBFunctions

		private static string TableName = "tblUnit";

		/// <summary>
		/// Runs no hooks, and removes every row that WhereClause matches.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand cmdSql = null;

			try
			{
				cmdSql = clsDB.self.sqlConnection.CreateCommand();
				cmdSql.CommandType = CommandType.Text;

				System.Text.StringBuilder strSql = new System.Text.StringBuilder(500);

				strSql.Append("DELETE FROM ");
				strSql.Append(TableName);
				strSql.Append(WhereClause());

				cmdSql.CommandText = strSql.ToString();
				cmdSql.ExecuteNonQuery();
			}
			finally
			{
				if (cmdSql != null)
				{
					cmdSql.Dispose();
				}
			}
		}

		public static void Update()
		{
			SqlCommonCommand cmdSql = null;

			try
			{
				cmdSql = clsDB.self.sqlConnection.CreateCommand();
				cmdSql.CommandType = CommandType.Text;

				System.Text.StringBuilder strSql = new System.Text.StringBuilder(100);

				strSql.Append("SELECT COUNT(*) FROM ");
				strSql.Append(TableName);
				strSql.Append(WhereClause());
												 
				cmdSql.CommandText = strSql.ToString();

				// A null result or a count of zero leads to _Insert. Any positive count leads to
				// _Update.
				Object result = cmdSql.ExecuteScalar();
				// The count command is released before the next step creates a new command, and
				// setting it to null keeps the finally block from disposing it a second time.
				cmdSql.Dispose();
				cmdSql = null;


				if( result != null && Int32.Parse(result.ToString()) > 0 )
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
				if (cmdSql != null)
				{
					cmdSql.Dispose();
				}
			}
		}

		private static void _Update()
		{
			if( BeforeUpdate != null )
				BeforeUpdate();

			System.Text.StringBuilder strSql = new System.Text.StringBuilder(1000);
			SqlCommonCommand cmdSql = null;

			try
			{
				cmdSql = clsDB.self.sqlConnection.CreateCommand();
				cmdSql.CommandType = CommandType.Text;
    
				strSql.Append("UPDATE ");
				strSql.Append(TableName);
				strSql.Append(" SET ");

				int anz = 0;

				// Placeholders are bare ? marks, so the parameter names do not bind anything, and
				// the order of Parameters.Add calls must match the order of columns in the SET
				// list.
				if(ID != Int32.MinValue)
				{
					strSql.Append(" ID = ?,");

					if( ID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

					anz++;
				}

				// The null check comes before ToLower is called, so an unset field is skipped
				// rather than lowercased.
				if(Unit1 != null)
				{
					strSql.Append(" Unit1 = ?,");

					// Lowercasing makes "NULL", "Null" and "null" all become DBNull, and any other
					// text, including an empty string, is stored as given.
					if(Unit1.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit1", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit1", SqlDbType.NVarChar)).Value = Unit1;

					anz++;
				}

				if(Unit2 != null)
				{
					strSql.Append(" Unit2 = ?,");

					if(Unit2.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit2", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit2", SqlDbType.NVarChar)).Value = Unit2;

					anz++;
				}

				if(Unit3 != null)
				{
					strSql.Append(" Unit3 = ?,");

					if(Unit3.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit3", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit3", SqlDbType.NVarChar)).Value = Unit3;

					anz++;
				}

				if(Unit4 != null)
				{
					strSql.Append(" Unit4 = ?,");

					if(Unit4.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit4", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit4", SqlDbType.NVarChar)).Value = Unit4;

					anz++;
				}

				if(Unit5 != null)
				{
					strSql.Append(" Unit5 = ?,");

					if(Unit5.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit5", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit5", SqlDbType.NVarChar)).Value = Unit5;

					anz++;
				}

				if(Name != null)
				{
					strSql.Append(" Name = ?,");

					if(Name.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;

					anz++;
				}

				if(Passive != Int32.MinValue)
				{
					strSql.Append(" Passive = ?,");

					if( Passive == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

					anz++;
				}

				// Removes the comma after the last SET item before the WHERE clause is appended.
				// When no column was added it removes the space after SET, but then anz is 0 and
				// the statement is not executed.
				strSql.Remove(strSql.Length - 1, 1);
				strSql.Append(WhereClause());

				cmdSql.CommandText = strSql.ToString();
				if( anz > 0 )
					cmdSql.ExecuteNonQuery();

				cmdSql.Dispose();
				cmdSql = null;
			}
			finally
			{
				if (cmdSql != null)
				{
					cmdSql.Dispose();
				}
			}

			// The After hook runs only when the try block finishes without an exception, and it
			// also runs when no UPDATE was sent.
			if( AfterUpdate != null )
				AfterUpdate();
		}

		private static void _Insert()
		{
			if( BeforeInsert != null )
				BeforeInsert();

			System.Text.StringBuilder strSql = new System.Text.StringBuilder(1000);
			SqlCommonCommand cmdSql = null;

			try
			{
				cmdSql = clsDB.self.sqlConnection.CreateCommand();
				cmdSql.CommandType = CommandType.Text;
    
				strSql.Append("INSERT INTO ");
				strSql.Append(TableName);
				strSql.Append(" (");

				// anz counts the columns added, and it later sets how many ? marks the VALUES list
				// gets.
				int anz = 0;

				if(ID != Int32.MinValue)
				{
					strSql.Append(" ID,");

					if( ID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

					anz++;
				}

				if(Unit1 != null)
				{
					strSql.Append(" Unit1,");

					if(Unit1.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit1", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit1", SqlDbType.NVarChar)).Value = Unit1;

					anz++;
				}

				if(Unit2 != null)
				{
					strSql.Append(" Unit2,");

					if(Unit2.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit2", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit2", SqlDbType.NVarChar)).Value = Unit2;

					anz++;
				}

				if(Unit3 != null)
				{
					strSql.Append(" Unit3,");

					if(Unit3.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit3", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit3", SqlDbType.NVarChar)).Value = Unit3;

					anz++;
				}

				if(Unit4 != null)
				{
					strSql.Append(" Unit4,");

					if(Unit4.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit4", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit4", SqlDbType.NVarChar)).Value = Unit4;

					anz++;
				}

				if(Unit5 != null)
				{
					strSql.Append(" Unit5,");

					if(Unit5.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit5", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Unit5", SqlDbType.NVarChar)).Value = Unit5;

					anz++;
				}

				if(Name != null)
				{
					strSql.Append(" Name,");

					if(Name.ToLower().Equals("null"))
						cmdSql.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;

					anz++;
				}

				if(Passive != Int32.MinValue)
				{
					strSql.Append(" Passive,");

					if( Passive == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

					anz++;
				}

				// Trace with only ID and Name set: the column list becomes " ID, Name" after the
				// trailing comma goes, then "?,?," loses its last comma, which gives "( ID, Name)
				// VALUES (?,?)" with two parameters in the same order.
				strSql.Remove(strSql.Length - 1, 1);
				strSql.Append(") VALUES (");
				for(int i = 0; i < anz; i++)
				{
					strSql.Append("?,"); 
				}
				strSql.Remove(strSql.Length - 1, 1);
				strSql.Append(")");

				cmdSql.CommandText = strSql.ToString();
				// With no columns the text ends in "VALUES )" and is not run, but the After hook
				// below still fires.
				if( anz > 0 )
					cmdSql.ExecuteNonQuery();

				cmdSql.Dispose();
				cmdSql = null;
			}
			finally
			{
				if (cmdSql != null)
				{
					cmdSql.Dispose();
				}
			}

			if( AfterInsert != null )
				AfterInsert();
		}

		/// <summary>
		/// Without an override, the clause matches on Id with the ID value concatenated as a
		/// number. ID 7 gives " WHERE  Id = 7".
		/// </summary>
		public static string WhereClause()
		{
			if( WhereClauseOverride != null)
				return WhereClauseOverride();

			string Clause = " WHERE " + 
				" Id = " + ID;
			return Clause;
		}

		#endregion
		#endregion
	}
}
