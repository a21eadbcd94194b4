/*
 * Keeps rows of tblRoutePattern in step with '^'-separated strings sent by the client. add, delete
 * and update each split their input with StrTokenizer into a pattern id and a route, and add and
 * update also read a position and a passive value. The route token is a tblRoute MainID, and each
 * method first looks up the matching tblRoute.ID, which is the value stored and matched in
 * tblRoutePattern. Numeric tokens that are missing or fail to parse keep int.MinValue and are left
 * out of the generated column list. Every method uses the connection set up in the constructor and
 * rebuilds the query text in strQry before each statement.
 */
using System;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB
{
	public class DBRoutePattern
	{
		/// <summary>
		/// Connection that every command is created from; the constructor replaces it with a newly
		/// opened one when the connection passed in is closed.
		/// </summary>
		private SqlCommonConnection sqlConnection;      // declares an object of SqlCommonConnection
		/// <summary>
		/// Scratch text of the statement being built; each method assigns it fresh before use, so
		/// nothing carries over between calls.
		/// </summary>
		private string strQry = "";	
		/// <summary>
		/// Holds the VALUES half of the INSERT in add until it is appended to strQry.
		/// </summary>
		private string strQry2 = "";

		/// <summary>
		/// CONSTRUCTER: creates the necessary Database Connection object 
		/// </summary>
		/// <param name="sqlConnection">connection used by all operations</param>
		public DBRoutePattern(SqlCommonConnection sqlConnection)
		{
			this.sqlConnection = sqlConnection;                 // DB conection is initiated

			// A closed connection is not used as given: a new one is built from
			// Settings.ConnectionString and opened, and the field then refers to it.
			if (sqlConnection.State == ConnectionState.Closed)
			{
				try
				{
					this.sqlConnection = new SqlCommonConnection(Settings.ConnectionString);
					this.sqlConnection.Open();
				}
				catch (Exception e)
				{
					// Any failure while opening is rethrown as a plain Exception whose message is
					// the full text of the original, so the original exception type is lost to
					// callers.
					throw new Exception(e.ToString());
				}
				finally
				{
					// This name is the constructor parameter, not the field, so this closes the
					// connection that was passed in, not the one just opened; it runs whether or
					// not Open succeeded.
					if (sqlConnection != null)
					{
						try
						{
							sqlConnection.Close();
						}
						catch (Exception e)
						{
							throw new Exception(e.ToString());
						}
					}
				}
			}
		}


		/// <summary>
		/// inserts a route pattern row unless it already exists
		/// </summary>
		/// <param name="parseString">'^' separated pattern, route, position and passive values</param>
		/// <returns>0</returns>
		public int add( string parseString )
		{
			SqlCommonCommand command = null;
			// int.MinValue means "not supplied": a token that is missing or not an integer leaves
			// it unchanged, and the INSERT then omits that column.
			int			RoutePattern = int.MinValue;
			string		Route = "";
			// 0 means no tblRoute row was found, and add then returns without inserting.
			int			RouteId = 0;
			int			RoutePosition = int.MinValue;
			int			passive = int.MinValue;
			int			count = 0;

			// Token order is pattern^route^position^passive; e.g. "5^12^3^0" gives RoutePattern 5,
			// route MainID 12, RoutePosition 3 and passive 0.
			StrTokenizer st = new StrTokenizer( parseString, new char[] { '^' } );

			try
			{
				RoutePattern = int.Parse( 	st.getNext() );					
			}
			catch ( System.Exception )
			{
			}

			Route = st.getNext();
			// An empty or missing route skips the lookup and leaves RouteId at 0; a route token
			// that is not an integer makes int.Parse throw out of add.
			if ( Route != null && Route.Length > 0 )
			{
				try
				{
					command = sqlConnection.CreateCommand();
					command.CommandType = CommandType.Text;

					// Translates the client's MainID into the tblRoute key; ExecuteScalar returns
					// the first column of the first row, or null when no row matches.
					strQry = "SELECT (ID) FROM tblRoute WHERE MainID = ?";
					command.Parameters.Add( new SqlCommonParameter( "@MainID", SqlDbType.Int ) ).Value = int.Parse( Route );
					command.CommandText = strQry;

					Object cro = command.ExecuteScalar();
					if ( cro != null )
					{
						RouteId = int.Parse( cro.ToString() );
					}
					else
					{
						RouteId = 0;
					}
				}
				finally
				{
					command.Dispose();
				}

			}

			try
			{
				RoutePosition = int.Parse( 	st.getNext() );					
			}
			catch ( System.Exception )
			{
			}
			try
			{
				passive = int.Parse( 	st.getNext() );					
			}
			catch ( System.Exception )
			{
			}

			// A new command is created for each statement because the previous one was disposed in
			// its finally block.
			command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;

			// ---------------------------------------------------------

			try
			{
				// Checks whether a row with this pattern, route and position already exists, and
				// if so add returns 0 without inserting, so repeating the same input inserts at
				// most once. The values are concatenated as integers, so an unset field appears as
				// -2147483648.
				strQry = "SELECT RoutePatternID FROM tblRoutePattern " +
					" WHERE " +
					" RoutePatternID = " + RoutePattern + 
					" AND RouteID = " + RouteId +
					" AND RoutePosition = " + RoutePosition;

				command.CommandText = strQry;

        Object cro = command.ExecuteScalar();
        if ( cro != null )
				{
					return 0;
				}
			}
			finally
			{
				command.Dispose();
			}

			command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;

			// --------------------------------------------------------

			strQry = " INSERT INTO tblRoutePattern ( ";
			strQry2 = ") VALUES( ";

			// The column list and the VALUES list grow together, one "?" per parameter added; the
			// markers are positional, so Parameters.Add must follow the same order as the column
			// text.
			try
			{
				if ( RoutePattern != int.MinValue )
				{
					strQry += " RoutePatternID," ;
					strQry2 += " ? ," ;
					command.Parameters.Add( new SqlCommonParameter( "@RoutePatternId", SqlDbType.Int ) ).Value = RoutePattern;
					count++;
				}
				// An unresolved route stops the insert; the return is inside try, so the finally
				// still disposes the command.
				if ( RouteId != 0 )
				{
					strQry += " RouteID," ;
					strQry2 += " ? ," ;
					command.Parameters.Add( new SqlCommonParameter( "@Route", SqlDbType.Int ) ).Value = RouteId;
					count++;
				} else
				{
					return 0;
				}
				if ( RoutePosition != int.MinValue )
				{
					strQry += " RoutePosition," ;
					strQry2 += " ? ," ;
					command.Parameters.Add( new SqlCommonParameter( "@RoutePosition", SqlDbType.Int ) ).Value = RoutePosition;
					count++;
				}
				if ( passive != int.MinValue )
				{
					strQry += " Passive," ;
					strQry2 += " ? ," ;
					command.Parameters.Add( new SqlCommonParameter( "@CurrentStateId", SqlDbType.Int ) ).Value = passive;
					count++;
				}

				// Each piece ends in a comma, so one character is cut from both halves before ")"
				// closes the VALUES list; with all four fields set this gives four columns matched
				// by four "?" markers.
				strQry = strQry.Substring( 0, strQry.Length - 1 );
				strQry2 = strQry2.Substring( 0, strQry2.Length - 1 );
				strQry2 += ")";

				strQry += strQry2;

				if ( count == 0 )
				{
					return 0;
				}

				command.CommandText = strQry;
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}

			// add returns 0 whenever it completes, whether a row was inserted, already existed or
			// the route was unknown.
			return 0;
		}


		/// <summary>
		/// deletes the route pattern row of the given pattern and route
		/// </summary>
		/// <param name="parseString">'^' separated pattern and route values</param>
		/// <returns>0</returns>
		public int delete( string parseString )
		{
			SqlCommonCommand command = null;

			try
			{
				string		Route = "";
				int			RouteId = 0;
				int			RoutePattern;

				StrTokenizer st = new StrTokenizer( parseString, new char[] { '^' } );

				// Unlike in add, the pattern token is parsed without a catch, so a missing or
				// non-integer first token makes delete throw before any SQL runs.
				RoutePattern = int.Parse( 	st.getNext() );					

				// Uses the same MainID-to-ID lookup as add.
				Route = st.getNext();
				if ( Route != null && Route.Length > 0 )
				{
					try
					{
						command = sqlConnection.CreateCommand();
						command.CommandType = CommandType.Text;

						strQry = "SELECT (ID) FROM tblRoute WHERE MainID = ?";
						command.Parameters.Add( new SqlCommonParameter( "@MainID", SqlDbType.Int ) ).Value = int.Parse( Route );
						command.CommandText = strQry;

						Object cro = command.ExecuteScalar();
						if ( cro != null )
						{
							RouteId = int.Parse( cro.ToString() );
						}
						else
						{
							RouteId = 0;
						}
					}
					finally
					{
						command.Dispose();
					}
				}

				command = sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;

				// ---------------------------------------------------------

				strQry = " DELETE FROM tblRoutePattern " +
					" WHERE RoutePatternID = " + RoutePattern +
					" AND RouteID = " + RouteId;

				// An empty or unknown route leaves RouteId at 0, so the statement then matches
				// only rows whose RouteID is 0; rows at every position for this pattern and route
				// are removed.
				command.CommandText = strQry;
				command.ExecuteNonQuery();
			}
			finally
			{
				// command is still null here only if an exception came before the first
				// CreateCommand, e.g. from a bad pattern token.
				if ( command != null )
					command.Dispose();
			}

			return 0;
		}

		/// <summary>
		/// updates the route pattern row of the given pattern and route
		/// </summary>
		/// <param name="parseString">'^' separated pattern, route, position and passive values</param>
		/// <returns>1 if there was nothing to update, otherwise 0</returns>
		public int update( string parseString )
		{
			SqlCommonCommand command = null;
			int RoutePattern = int.MinValue;
			string		Route = "";
			int			RouteId = 0;
			int			RoutePosition = int.MinValue;
			int			passive = int.MinValue;
			int			count = 0;

			StrTokenizer st = new StrTokenizer( parseString, new char[] { '^' } );

			// Uses the same token layout and int.MinValue defaults as add.
			try
			{
				RoutePattern = int.Parse( 	st.getNext() );					
			}
			catch ( System.Exception )
			{
			}

			// An empty or unknown route leaves RouteId at 0, which drops RouteID from the SET
			// list.
			Route = st.getNext();
			if ( Route != null && Route.Length > 0 )
			{
				try
				{
					command = sqlConnection.CreateCommand();
					command.CommandType = CommandType.Text;

					strQry = "SELECT (ID) FROM tblRoute WHERE MainID = ?";
					command.Parameters.Add( new SqlCommonParameter( "@MainID", SqlDbType.Int ) ).Value = int.Parse( Route );
					command.CommandText = strQry;

					Object cro = command.ExecuteScalar();
					if ( cro != null )
					{
						RouteId = int.Parse( cro.ToString() );
					}
					else
					{
						RouteId = 0;
					}
				}
				finally
				{
					command.Dispose();
				}

			}

			try
			{
				RoutePosition = int.Parse( 	st.getNext() );					
			}
			catch ( System.Exception )
			{
			}
			try
			{
				passive = int.Parse( 	st.getNext() );					
			}
			catch ( System.Exception )
			{
			}

			command = sqlConnection.CreateCommand();
			command.CommandType = CommandType.Text;

			// ---------------------------------------------------------

			strQry = " UPDATE tblRoutePattern SET ";

			// SET items are added only for fields that parsed, and their "?" markers bind in the
			// order of the Parameters.Add calls.
			try
			{
				if ( RoutePattern != int.MinValue )
				{
					strQry += " RoutePatternID = ?," ;
					command.Parameters.Add( new SqlCommonParameter( "@RoutePatternId", SqlDbType.Int ) ).Value = RoutePattern;
					count++;
				}
				if ( RouteId != 0 )
				{
					strQry += " RouteID = ?," ;
					command.Parameters.Add( new SqlCommonParameter( "@Route", SqlDbType.Int ) ).Value = RouteId;
					count++;
				}
				if ( RoutePosition != int.MinValue )
				{
					strQry += " RoutePosition = ?," ;
					command.Parameters.Add( new SqlCommonParameter( "@CustomerPosition", SqlDbType.Int ) ).Value = RoutePosition;
					count++;
				}
				if ( passive != int.MinValue )
				{
					strQry += " Passive = ?," ;
					command.Parameters.Add( new SqlCommonParameter( "@CurrentStateId", SqlDbType.Int ) ).Value = passive;
					count++;
				}

				strQry = strQry.Substring( 0, strQry.Length - 1 );

				// The row is found by the parsed pattern and route, so the SET items for those two
				// columns write back the values already there; in effect only RoutePosition and
				// Passive change. With an unset pattern the clause holds -2147483648.
				strQry += " WHERE RoutePatternID = " + RoutePattern + 
					" AND RouteID = " + RouteId;
            
				// With no parsable field and no route nothing is executed and 1 is returned; the
				// finally still disposes the command.
				if ( count == 0 )
				{
					return 1;
				}

				command.CommandText = strQry;
				command.ExecuteNonQuery();
			}
			finally
			{
				command.Dispose();
			}

			return 0;
		}
	}
}
