/*
 * Maps a command string onto rows of tblPayTermCustomer. Process, registered as handler 1410,
 * parses four integer tokens into static fields and then either deletes the matching row or
 * upserts it. For the upsert, Update counts the rows matched by WhereClause and hands off to
 * _Update or _Insert. Every method reads the same static fields, so Parse has to run before any
 * SQL method, and each Process call overwrites the values of the one before. Optional hook
 * delegates run around parsing, updating and inserting, and WhereClauseOverride can replace the
 * row filter used by delete, count and update.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	class DBPaytermCustomer
	{
		#region Auto

		/// <summary>
		/// Each hook is called only when it is set and takes no arguments, so a hook can reach the
		/// current row only through the static fields.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;				
		/// <summary>
		/// Its return value is appended straight after the table name or SET list, so it has to
		/// supply its own leading space and WHERE keyword, as the default clause does.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		#region Constructor

		/// <summary>
		/// The static constructor runs before the class is first used, and it adds Process to
		/// Commands.Table under key 1410.
		/// </summary>
		static DBPaytermCustomer()
		{
			Commands.Table.Add(1410, new DBProcessEventHandler(Process));
		}

		#endregion
		/// <summary>
		/// The last digit of CommandNo picks the action. For example, 1412 ends in 2 and deletes,
		/// while 1410 or 1411 run the upsert. Both paths act on the values Parse has just stored.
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
		/// The SQL builders read two sentinels in these integer fields: Int32.MinValue leaves the
		/// column out, and Int32.MaxValue writes NULL.
		/// </summary>
		public static int ID;

		public static int CustomerID;

		public static int PaytermID;

		public static int Passive;

		#endregion

		public static void Parse(string parseString)
		{
			if( BeforeParse != null )
				BeforeParse();

			// Tokens are taken in a fixed order, so the input must list ID, CustomerID, PaytermID
			// and Passive in that sequence.
			StringTokenizer Tokens = new StringTokenizer(parseString);

			ID = Tokens.NextInt();
			CustomerID = Tokens.NextInt();
			PaytermID = Tokens.NextInt();
			Passive = Tokens.NextInt();

			if( AfterParse != null )
				AfterParse();

		}

		#region DBFunctions

		private static string TableName = "tblPayTermCustomer";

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

				// A null result or a count of zero leads to an insert. Any positive count leads to
				// an update, even when several rows match.
				Object result = cmdSql.ExecuteScalar();
				// The count command is disposed and set to null before _Update or _Insert creates
				// its own command, so the finally block disposes it only if an exception came
				// first.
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

				// The ? placeholders carry no names, so values bind by position, and each
				// parameter is added right after its placeholder to keep both sequences aligned.
				// For example, ID 5, CustomerID Int32.MaxValue and the rest at Int32.MinValue give
				// "SET  ID = ?, CustomerID = ?" with values 5 and DBNull.
				if(ID != Int32.MinValue)
				{
					strSql.Append(" ID = ?,");

					if( ID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

					anz++;
				}

				if(CustomerID != Int32.MinValue)
				{
					strSql.Append(" CustomerID = ?,");

					if( CustomerID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@CustomerID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@CustomerID", SqlDbType.Int)).Value = CustomerID;

					anz++;
				}

				if(PaytermID != Int32.MinValue)
				{
					strSql.Append(" PaytermID = ?,");

					if( PaytermID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = PaytermID;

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

				// Drops the trailing comma of the last SET item. With no columns it drops the
				// space after SET instead, but anz is then 0 and the statement is not run.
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

			// The After hook sits outside the try block, so an exception skips it, yet it still
			// runs when no column was written.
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

				if(CustomerID != Int32.MinValue)
				{
					strSql.Append(" CustomerID,");

					if( CustomerID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@CustomerID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@CustomerID", SqlDbType.Int)).Value = CustomerID;

					anz++;
				}

				if(PaytermID != Int32.MinValue)
				{
					strSql.Append(" PaytermID,");

					if( PaytermID == Int32.MaxValue )
						cmdSql.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmdSql.Parameters.Add(new SqlCommonParameter("@PaytermID", SqlDbType.Int)).Value = PaytermID;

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

				// Trace with ID, CustomerID and PaytermID set: the column list ends "PaytermID,"
				// and loses that comma, then three "?," marks lose their last comma, which gives
				// "( ID, CustomerID, PaytermID) VALUES (?,?,?)".
				strSql.Remove(strSql.Length - 1, 1);
				strSql.Append(") VALUES (");
				for(int i = 0; i < anz; i++)
				{
					strSql.Append("?,"); 
				}
				strSql.Remove(strSql.Length - 1, 1);
				strSql.Append(")");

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

			if( AfterInsert != null )
				AfterInsert();
		}

		/// <summary>
		/// The default clause concatenates ID as a number rather than binding a parameter. ID 42
		/// gives " WHERE  Id = 42", and Int32.MinValue gives "Id = -2147483648".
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
