/*
 * Applies client commands to tblSalesMan through static state. The static constructor registers
 * Process in Commands.Table under 170. Process calls Parse to fill the static fields from a
 * tokenized string and then calls Delete or Update, which build SQL from those fields. Update
 * counts the rows matching WhereClause and then runs _Update or _Insert. All values live in static
 * fields, so each call overwrites the last one's values and Parse must run before the statement
 * methods. Optional static delegates let other code run before and after parsing, insert and
 * update, and replace the WHERE clause.
 */
using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.SqlCommon;
using System.Text;

namespace bravaNia.DB
{
	class DBSalesman
	{
		/// <summary>
		/// Table that every statement in this class targets.
		/// </summary>
		private static string TableName = "tblSalesMan";

		#region Delegates

		/// <summary>
		/// is called after obtaining data from the client and before 
		/// executing the process
		/// </summary>
		public static DBEventHandler BeforeParse = null;

		/// <summary>
		/// is called at the end of the Parse function
		/// </summary>
		public static DBEventHandler AfterParse = null;

		/// <summary>
		/// is called before the update process in the object
		/// </summary>
		public static DBEventHandler BeforeUpdate = null;

		/// <summary>
		/// is called after executing DB operation ( UPDATE )
		/// </summary>
		public static DBEventHandler AfterUpdate = null;

		/// <summary>
		/// is called before the insertion process in the object
		/// </summary>
		public static DBEventHandler BeforeInsert = null;

		/// <summary>
		/// is called after executing DB operation ( INSERT )
		/// </summary>
		public static DBEventHandler AfterInsert = null;

		/// <summary>
		/// builds the WHERE clause of the object
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		#endregion

		#region Fields

		/// <summary>
		/// Key used by the default WHERE clause and also written as a column by _Update and
		/// _Insert. The statement builders give the fields below fixed meanings: int.MinValue or
		/// double.MinValue leaves the column out, int.MaxValue or double.MaxValue writes NULL, a
		/// null string leaves the column out, and the text "null" in any letter case writes NULL.
		/// </summary>
		public static int ID; // key

		public static string UserName;

		public static string Password;

		public static string Name;

		public static string Surname;

		public static int Passive;

		public static double SalesManOpenAccountRisk;

		public static double VanStockRisk;

		public static string EligibleBackOrderType;

		public static int CompanyId;

		#endregion

		/// <summary>
		/// Registration happens only when this static constructor runs, which C# triggers on first
		/// access to the class, so entry 170 exists only from then on.
		/// </summary>
		static DBSalesman()
		{
			Commands.Table.Add( 170, new DBProcessEventHandler( Process ) );

		}

		/// <summary>		
		///	parses the data and deletes, updates or inserts the row
		/// </summary>
		///	<returns>no meaningful return value</returns>
		public static void Process( int CommandNo, string parseString )
		{
			Parse( parseString );	// gets all variables of object from the client

			// The last digit of CommandNo picks the action: e.g. 172 deletes, while 170, 171 or
			// any other last digit goes through Update, which either updates or inserts.
			if ( 2 == CommandNo % 10 )
			{
				Delete();			// executes delete operation
			}
			else
			{
				Update();			// updates the corresponding DB table's row or insert new row 
			}

		}

		/// <summary>		
		///	this function parses the variables of DBSalesman object. So that, 
		/// DBSalesman object is ready to write into or read from the DB server.		
		/// </summary>
		///	<returns>no meaningful return value</returns>
		public static void Parse( string parseString )
		{
	
			// The hooks run synchronously around parsing; AfterParse sees the fields just set and
			// can change them before any statement is built.
			if ( BeforeParse != null )
			{
				BeforeParse();
			}

			// Fields are read in a fixed order (ID, UserName, Password, Name, Surname, Passive,
			// the two risk values, EligibleBackOrderType, CompanyId), so the client string must
			// follow the same order.
			StringTokenizer stParser = new StringTokenizer( parseString );
			ID = stParser.NextInt();
			UserName = stParser.Next();
			Password = stParser.Next();
			Name = stParser.Next();
			Surname = stParser.Next();
			Passive = stParser.NextInt();
			SalesManOpenAccountRisk = stParser.NextDouble();
			VanStockRisk = stParser.NextDouble();
			EligibleBackOrderType = stParser.Next();
			CompanyId = stParser.NextInt();

			if ( AfterParse != null )
			{
				AfterParse();
			}
		}

		/// <summary>		
		///	this function executes DELETE operation.
		/// </summary>
		///	<returns>no meaningful return value</returns>
		public static void Delete()
		{
			SqlCommonCommand command = null;

			try
			{
				// All statements here use the shared connection on clsDB.self rather than one
				// passed in.
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;

				StringBuilder strQry = new StringBuilder( 500 );

				strQry.Append( "DELETE FROM " );
				strQry.Append( TableName );
				// With the default clause this removes rows whose Id equals ID; an override
				// changes which rows are removed.
				strQry.Append( WhereClause() );			// adding the WHERE clause

				command.CommandText = strQry.ToString();

				command.ExecuteNonQuery();

			}
			finally
			{
				if ( null != command )
					command.Dispose();
			}

		}

		/// <summary>		
		///	this function decides whether the INSERT or UPDATE operataion will be performed
		/// </summary>
		///	<returns>no meaningful return value</returns>
		public static void Update()
		{
			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;

				StringBuilder strQry = new StringBuilder( 100 );

				// build the query
				strQry.Append( "SELECT COUNT(*) FROM " );
				strQry.Append( TableName );
				strQry.Append( WhereClause() );
				
				command.CommandText = strQry.ToString();
	
				// Tests whether the row exists; the command is disposed and set to null before
				// branching, so the finally does not dispose it again, and _Update and _Insert
				// each create their own command.
				object Count = command.ExecuteScalar();
				command.Dispose(); command = null; 

				// A null scalar counts as zero rows, which leads to an insert.
				if ( (Count != null) && ( Int32.Parse( Count.ToString() ) > 0 ) )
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
				if ( null != command )
					command.Dispose();
			}

		}

		/// <summary>		
		///	this function executes UPDATE the corresponding DB table's row 
		/// </summary>
		///	<returns>no meaningful return value</returns>
		private static void _Update()
		{
			// BeforeUpdate runs before any command is created, so it can still change the static
			// fields used below.
			if ( BeforeUpdate != null )
			{
				BeforeUpdate();
			}

			StringBuilder strQryPart1 = new StringBuilder( 1000 );

			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;

				strQryPart1.Append( "UPDATE " );
				strQryPart1.Append( TableName);
				strQryPart1.Append( " SET "); 

				int count = 0;

				// Each field adds "Column = ?," only when it is not at its leave-out value.
				// Parameters are added in the same order as the text because the markers are
				// positional. Example: with only ID 7 and Name "Ann" set, the statement becomes
				// UPDATE tblSalesMan SET ID = ?, Name = ? WHERE Id = 7 after the last comma is
				// removed.
				if ( int.MinValue != ID )
				{
					strQryPart1.Append( " ID = ?," );
					if ( ID == int.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@ID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@ID", SqlDbType.Int ) ).Value = ID;
					}

					count++;
				}
				if ( null != UserName )
				{
					strQryPart1.Append( " UserName = ?," );
					// ToLower makes the test case-insensitive, so "NULL" and "Null" also store
					// DBNull, while an empty string is stored as empty text.
					if ( UserName.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@UserName", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@UserName", SqlDbType.NVarChar ) ).Value = UserName;
					}

					count++;
				}
				if ( null != Password )
				{
					strQryPart1.Append( " Password = ?," );
					if ( Password.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Password", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Password", SqlDbType.NVarChar ) ).Value = Password;
					}

					count++;
				}
				if ( null != Name )
				{
					strQryPart1.Append( " Name = ?," );
					if ( Name.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Name", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Name", SqlDbType.NVarChar ) ).Value = Name;
					}

					count++;
				}
				if ( null != Surname )
				{
					strQryPart1.Append( " Surname = ?," );
					if ( Surname.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Surname", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Surname", SqlDbType.NVarChar ) ).Value = Surname;
					}

					count++;
				}
				if ( int.MinValue != Passive )
				{
					strQryPart1.Append( " Passive = ?," );
					if ( Passive == int.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Passive", SqlDbType.Int ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Passive", SqlDbType.Int ) ).Value = Passive;
					}

					count++;
				}
				if ( double.MinValue != SalesManOpenAccountRisk )
				{
					strQryPart1.Append( " SalesManOpenAccountRisk = ?," );
					if ( SalesManOpenAccountRisk == double.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@SalesManOpenAccountRisk", SqlDbType.Float ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@SalesManOpenAccountRisk", SqlDbType.Float ) ).Value = SalesManOpenAccountRisk;
					}

					count++;
				}
				if ( double.MinValue != VanStockRisk )
				{
					strQryPart1.Append( " VanStockRisk = ?," );
					if ( VanStockRisk == double.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@VanStockRisk", SqlDbType.Float ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@VanStockRisk", SqlDbType.Float ) ).Value = VanStockRisk;
					}

					count++;
				}
				if ( null != EligibleBackOrderType )
				{
					strQryPart1.Append( " EligibleBackOrderType = ?," );
					if ( EligibleBackOrderType.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@EligibleBackOrderType", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@EligibleBackOrderType", SqlDbType.NVarChar ) ).Value = EligibleBackOrderType;
					}

					count++;
				}
				if ( int.MinValue != CompanyId )
				{
					strQryPart1.Append( " CompanyId = ?," );
					if ( CompanyId == int.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@CompanyId", SqlDbType.Int ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@CompanyId", SqlDbType.Int ) ).Value = CompanyId;
					}

					count++;
				}

				// remove last comma
				strQryPart1.Remove( strQryPart1.Length - 1, 1 );

				// The WHERE clause is added after the comma is trimmed, so the trim only affects
				// the SET list.
				strQryPart1.Append( WhereClause() );			// adding the WHERE clause

				command.CommandText = strQryPart1.ToString();
			
				// If no field was set, nothing is executed, but AfterUpdate below still runs.
				if ( count > 0 ) command.ExecuteNonQuery();

				// The command is disposed and set to null inside try, so the finally disposes it
				// only when an exception left it set.
				command.Dispose();
				command = null;
			}
			finally
			{
				if ( null != command )
					command.Dispose();
			}

			// Runs only if no exception escaped the statement above.
			if ( AfterUpdate != null )
			{
				AfterUpdate();
			}
		}

		/// <summary>		
		///	this function executes INSERT the corresponding DB table's row 
		/// </summary>
		///	<returns>no meaningful return value</returns>
		private static void _Insert()
		{
			if ( BeforeInsert != null )
			{
				BeforeInsert();
			}

			StringBuilder strQryPart1 = new StringBuilder( 1000 );

			SqlCommonCommand command = null;

			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;

				strQryPart1.Append( "INSERT INTO "); 
				strQryPart1.Append( TableName);
				strQryPart1.Append( " ("); 

				int count = 0;

				// Columns are chosen with the same leave-out and NULL rules as in _Update; count
				// then decides how many "?" markers follow.
				if ( int.MinValue != ID )
				{
					strQryPart1.Append( " ID," );
					if ( ID == int.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@ID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@ID", SqlDbType.Int ) ).Value = ID;
					}

					count++;
				}
				if ( null != UserName )
				{
					strQryPart1.Append( " UserName," );
					if ( UserName.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@UserName", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@UserName", SqlDbType.NVarChar ) ).Value = UserName;
					}

					count++;
				}
				if ( null != Password )
				{
					strQryPart1.Append( " Password," );
					if ( Password.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Password", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Password", SqlDbType.NVarChar ) ).Value = Password;
					}

					count++;
				}
				if ( null != Name )
				{
					strQryPart1.Append( " Name," );
					if ( Name.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Name", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Name", SqlDbType.NVarChar ) ).Value = Name;
					}

					count++;
				}
				if ( null != Surname )
				{
					strQryPart1.Append( " Surname," );
					if ( Surname.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Surname", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Surname", SqlDbType.NVarChar ) ).Value = Surname;
					}

					count++;
				}
				if ( int.MinValue != Passive )
				{
					strQryPart1.Append( " Passive," );
					if ( Passive == int.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@Passive", SqlDbType.Int ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@Passive", SqlDbType.Int ) ).Value = Passive;
					}

					count++;
				}
				if ( double.MinValue != SalesManOpenAccountRisk )
				{
					strQryPart1.Append( " SalesManOpenAccountRisk," );
					if ( SalesManOpenAccountRisk == double.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@SalesManOpenAccountRisk", SqlDbType.Float ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@SalesManOpenAccountRisk", SqlDbType.Float ) ).Value = SalesManOpenAccountRisk;
					}

					count++;
				}
				if ( double.MinValue != VanStockRisk )
				{
					strQryPart1.Append( " VanStockRisk," );
					if ( VanStockRisk == double.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@VanStockRisk", SqlDbType.Float ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@VanStockRisk", SqlDbType.Float ) ).Value = VanStockRisk;
					}

					count++;
				}
				if ( null != EligibleBackOrderType )
				{
					strQryPart1.Append( " EligibleBackOrderType," );
					if ( EligibleBackOrderType.ToLower().Equals( "null" ) )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@EligibleBackOrderType", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@EligibleBackOrderType", SqlDbType.NVarChar ) ).Value = EligibleBackOrderType;
					}

					count++;
				}
				if ( int.MinValue != CompanyId )
				{
					strQryPart1.Append( " CompanyId," );
					if ( CompanyId == int.MaxValue )
					{ 
						command.Parameters.Add( new SqlCommonParameter( "@CompanyId", SqlDbType.Int ) ).Value = System.DBNull.Value;
					}
					else
					{
						command.Parameters.Add( new SqlCommonParameter( "@CompanyId", SqlDbType.Int ) ).Value = CompanyId;
					}

					count++;
				}

				// remove last comma
				strQryPart1.Remove( strQryPart1.Length - 1, 1 );

				strQryPart1.Append( ") VALUES (" );
				// One marker per counted column; e.g. count 3 gives VALUES (?,?,?) once the
				// trailing comma is removed.
				for( int i = 0; i < count; i++ )
				{
					strQryPart1.Append( "?," );
				}

				// remove last comma
				strQryPart1.Remove( strQryPart1.Length - 1, 1 );

				strQryPart1.Append( ")" );

				command.CommandText = strQryPart1.ToString();
			
				// If count is 0 nothing is inserted, but AfterInsert is still called below.
				if ( count > 0 ) command.ExecuteNonQuery();

				command.Dispose();
				command = null;
			}
			finally
			{
				if ( null != command )
					command.Dispose();
			}

			if ( AfterInsert != null )
			{
				AfterInsert();
			}

		}

		/// <summary>		
		///	By default, "WHERE  Id = VALUE" clause is constructed from the ID.
		/// The clause can be replaced through WhereClauseOverride.
		///	<returns>A string that is to be appended to the query</returns>
		/// </summary>
		public static string WhereClause()
		{

			// An override replaces the whole clause, including the leading WHERE, and its text is
			// used exactly as returned.
			if ( WhereClauseOverride != null )
			{
				return WhereClauseOverride();
			}
			else
			{
				String strWhereClause;

				// ID is concatenated into the text rather than passed as a parameter; e.g. ID 42
				// gives " WHERE  Id = 42", and an ID left at int.MinValue appears as -2147483648.
				strWhereClause = " WHERE " +
					" Id = " + ID;
				
				return strWhereClause;
			}
			
		}

	}
}
