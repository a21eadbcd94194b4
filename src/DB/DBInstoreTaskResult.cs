/*
 * Holds one row of tblInstoreTaskResult in static fields and writes it to the database. The static
 * constructor registers Process in Commands.Table under key 1650. Each call passes a command
 * number and a delimited string, which Parse turns into the five integer fields: ID,
 * InstoreTaskAssignmentId, StateId, Passive and CustomerId. Process then deletes the row or calls
 * Update, whose COUNT(*) picks _Update or _Insert. WhereClause identifies the row for every
 * statement except the insert, and the static Before/After handlers can observe or change the
 * fields between steps. Every Parse overwrites the values left by the previous call.
 */
using System;
using System.Data.SqlClient;


namespace bravaNia.DB {

    class DBInstoreTaskResult {

		//Event handlers:
		public static DBEventHandler BeforeParse						= null;
		/// <summary>
		/// Each handler is a static field, invoked with no arguments only when non-null. AfterParse
		/// runs between filling the fields and the Delete or Update, so it can still change the
		/// values written.
		/// </summary>
		public static DBEventHandler AfterParse							= null;
		/// <summary>
		/// This pair fires only on the _Update path.
		/// </summary>
		public static DBEventHandler BeforeUpdate						= null;
		public static DBEventHandler AfterUpdate						= null;  
		/// <summary>
		/// This pair fires only when no row matched; Delete never calls a handler.
		/// </summary>
		public static DBEventHandler BeforeInsert						= null;
		public static DBEventHandler AfterInsert						= null;
		//Custom(override) WhereClause handler:
		public static WhereClauseHandler WhereClauseOverride			= null;

        /// <summary>
        /// All five columns are ints, so only two sentinels apply: int.MinValue leaves the column
        /// out of the statement, and int.MaxValue writes NULL. Any other value is written
        /// unchanged.
        /// </summary>
        public static int ID                                            = int.MinValue;
        public static int InstoreTaskAssignmentId                       = int.MinValue;
        public static int StateId                                       = int.MinValue;
        public static int Passive                                       = int.MinValue;
        public static int CustomerId                                    = int.MinValue;

		/// <summary>
		/// Inserted as raw text into every statement built below.
		/// </summary>
		private static string TableName = "tblInstoreTaskResult";

		//Constructor for DBInstoreTaskResult class:
		static DBInstoreTaskResult() {
			// Runs once, before the first access to any static member, so Process is registered
			// only once this class has been touched.
			Commands.Table.Add(1650,new DBProcessEventHandler(Process)); //Adding event handler for this table for process method
		}

		/// <summary>
		/// Calls Parse(), Update() / Delete(). To create your own flow, do not call this method, but rather call the method that you need.
		/// </summary>
		/// <param name="CommandNo">Command number</param>
		/// <param name="parseString">Raw string values delimited by DELIMITER char</param>
		public static void Process(int CommandNo, string parseString) {
			// Parse comes first because both branches depend on the freshly parsed ID.
			Parse(parseString);

			// C# % keeps the dividend's sign, so a negative CommandNo such as -2 gives -2 and
			// takes the Update branch. For example, 1654 % 10 = 4 also updates.
			if (CommandNo %10 == 2) { //Posting commands 32762, 32772, 32782, ... (where 2 is the last digit) delete the record 
				Delete();
			} else { //All other commands should do update or insert
				Update();
			}
		}

		/// <summary>
		/// Deletes record, identified with WhereClause()
		/// </summary>
		public static void Delete() {
            // For ID 20 this runs "DELETE FROM tblInstoreTaskResult WHERE  Id = 20". The finally
            // block disposes the command even if execution fails.
            bravaNia.SqlCommon.SqlCommonCommand SQLComand = null;

            try {
                SQLComand = bravaNia.DB.clsDB.self.sqlConnection.CreateCommand();
                SQLComand.CommandType = System.Data.CommandType.Text;

                System.Text.StringBuilder SQLString = new System.Text.StringBuilder(500);

                SQLString.Append("DELETE FROM ");
                SQLString.Append(TableName);
                SQLString.Append(WhereClause());

                SQLComand.CommandText = SQLString.ToString();

                SQLComand.ExecuteNonQuery();

            } finally {
                if (SQLComand != null) {
                    SQLComand.Dispose();
                }
            }
        }

		/// <summary>
		/// BeforeParse still sees the previous row's values.
		/// </summary>
		public static void Parse(string parseString) {
			if (BeforeParse != null) {
				BeforeParse();
			}

			Utils.StringTokenizer st = new Utils.StringTokenizer(parseString);
			
			// Tokens are read in a fixed order, so parseString must carry ID,
			// InstoreTaskAssignmentId, StateId, Passive, CustomerId in that order. Every token is
			// read as an int.
			ID                             = st.NextInt();
			InstoreTaskAssignmentId        = st.NextInt();
			StateId                        = st.NextInt();
			Passive                        = st.NextInt();
			CustomerId                     = st.NextInt();
			
			if (AfterParse != null) {
				AfterParse();
			}
		}

		/// <summary>
		/// Updates record if record for table-pk-columns combination doesn't exist, it will creates it.
		/// </summary>
		public static void Update() { 
			// This makes two round trips: a COUNT(*) under WhereClause, then the update or the
			// insert.
			bravaNia.SqlCommon.SqlCommonCommand SQLComand = null;

			try {				
				SQLComand = DB.clsDB.self.sqlConnection.CreateCommand();
				SQLComand.CommandType = System.Data.CommandType.Text;

				System.Text.StringBuilder SQLString = new System.Text.StringBuilder(100);

				SQLString.Append("SELECT COUNT(*) FROM ");
				SQLString.Append(TableName);
				SQLString.Append(WhereClause());

				SQLComand.CommandText = SQLString.ToString();

				Object scalarResult = SQLComand.ExecuteScalar();
				// Disposing and nulling here keeps the finally block from disposing the same
				// command again. The branch methods create their own.
				SQLComand.Dispose();
				SQLComand = null;

				// A null result or a count of 0 leads to _Insert. Any count above 0, even with
				// several matches, leads to _Update.
				if (scalarResult != null && int.Parse(scalarResult.ToString()) > 0) { 
					_Update();
				} else { 
					_Insert();
				}
			} finally {
				if (SQLComand != null) {
					SQLComand.Dispose();
				}
			}
		}

		/// <summary>
		/// Updates record, identified with WhereClause()
		/// </summary>
		private static void _Update() { 
			// Runs before the fields are read, so a handler's changes reach the SET list.
			if (BeforeUpdate != null) {
				BeforeUpdate();
			}

            System.Text.StringBuilder SQLString = new System.Text.StringBuilder(1000);

            bravaNia.SqlCommon.SqlCommonCommand SQLComand = null;

            try { 
                SQLComand = bravaNia.DB.clsDB.self.sqlConnection.CreateCommand();
                SQLComand.CommandType = System.Data.CommandType.Text;

				SQLString.Append("UPDATE ");
				SQLString.Append(TableName);
				SQLString.Append(" SET ");

                // The "?" placeholders are positional, so each block adds its column text and its
                // parameter together to keep their order identical.
                int ParamCount = 0;
                {

                    // ID is part of the SET list as well. Under the default WHERE clause it is set
                    // to its current value.
                    if (ID != int.MinValue) {
                        SQLString.Append(" ID = ?,");

                        if (ID == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                        }
                        ParamCount++;
                    }
                }
                {

                    if (InstoreTaskAssignmentId != int.MinValue) {
                        SQLString.Append(" InstoreTaskAssignmentId = ?,");

                        if (InstoreTaskAssignmentId == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreTaskAssignmentId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreTaskAssignmentId", System.Data.SqlDbType.Int)).Value = InstoreTaskAssignmentId;
                        }
                        ParamCount++;
                    }
                }
                {

                    // For example, StateId 4, Passive int.MaxValue and the other fields at
                    // int.MinValue give "UPDATE tblInstoreTaskResult SET  StateId = ?, Passive = ?
                    // WHERE  Id = ...", with the parameters 4 and DBNull.
                    if (StateId != int.MinValue) {
                        SQLString.Append(" StateId = ?,");

                        if (StateId == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@StateId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@StateId", System.Data.SqlDbType.Int)).Value = StateId;
                        }
                        ParamCount++;
                    }
                }
                {

                    if (Passive != int.MinValue) {
                        SQLString.Append(" Passive = ?,");

                        if (Passive == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                        }
                        ParamCount++;
                    }
                }
                {

                    // This is the last column block, so its trailing comma is the one removed
                    // below.
                    if (CustomerId != int.MinValue) {
                        SQLString.Append(" CustomerId = ?,");

                        if (CustomerId == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@CustomerId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@CustomerId", System.Data.SqlDbType.Int)).Value = CustomerId;
                        }
                        ParamCount++;
                    }
                }

                // This strips the final comma. If no column was added, it strips the space after
                // SET instead, and that statement is never executed.
                SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(WhereClause());

                SQLComand.CommandText = SQLString.ToString();

                // With all five fields at int.MinValue nothing executes, but AfterUpdate still
                // fires.
                if (ParamCount > 0) {
                    SQLComand.ExecuteNonQuery();
                }

                SQLComand.Dispose();
                SQLComand = null;

            } finally {
				if (SQLComand != null) {
					SQLComand.Dispose();
				}
			}

			// Not reached when the try block threw.
			if (AfterUpdate != null) {
				AfterUpdate();
			}
		}

		/// <summary>
		/// Inserts new record, identified with WhereClause()
		/// </summary>
		private static void _Insert() { 
			// Fires before the column list is built from the fields.
			if (BeforeInsert != null) {
				BeforeInsert();
			}

            System.Text.StringBuilder SQLString = new System.Text.StringBuilder(1000);

            bravaNia.SqlCommon.SqlCommonCommand SQLComand = null;

			try { 
				SQLComand = DB.clsDB.self.sqlConnection.CreateCommand();
				SQLComand.CommandType = System.Data.CommandType.Text;

				SQLString.Append("INSERT INTO ");
				SQLString.Append(TableName);
				SQLString.Append(" (");

				// Columns and parameters follow the same order rule as in _Update, and ParamCount
				// drives the number of VALUES placeholders.
				int ParamCount = 0;
				{ 
				
					if (ID != int.MinValue) {
						SQLString.Append(" ID,");

						if (ID == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
						}
						ParamCount++;
					}
				}
				{ 
				
					if (InstoreTaskAssignmentId != int.MinValue) {
						SQLString.Append(" InstoreTaskAssignmentId,");

						if (InstoreTaskAssignmentId == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreTaskAssignmentId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreTaskAssignmentId", System.Data.SqlDbType.Int)).Value = InstoreTaskAssignmentId;
						}
						ParamCount++;
					}
				}
				{ 
				
					if (StateId != int.MinValue) {
						SQLString.Append(" StateId,");

						if (StateId == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@StateId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@StateId", System.Data.SqlDbType.Int)).Value = StateId;
						}
						ParamCount++;
					}
				}
				{ 
				
					if (Passive != int.MinValue) {
						SQLString.Append(" Passive,");

						if (Passive == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
						}
						ParamCount++;
					}
				}
				{ 
				
					if (CustomerId != int.MinValue) {
						SQLString.Append(" CustomerId,");

						if (CustomerId == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@CustomerId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@CustomerId", System.Data.SqlDbType.Int)).Value = CustomerId;
						}
						ParamCount++;
					}
				}

				// For example, ID 8, InstoreTaskAssignmentId 2, StateId 1, Passive 0 and
				// CustomerId int.MinValue give "INSERT INTO tblInstoreTaskResult ( ID,
				// InstoreTaskAssignmentId, StateId, Passive) VALUES (?,?,?,?)".
				SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(") VALUES (");

				// Adds one "?" per column, so both lists always have equal length.
				for (int i=0;i<ParamCount;i++) { 
					SQLString.Append("?,");
				}
				SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(")");

				SQLComand.CommandText = SQLString.ToString();

                // Omitted columns take the table's defaults. With no columns, nothing is inserted,
                // yet AfterInsert still runs.
                if (ParamCount > 0) {
                    SQLComand.ExecuteNonQuery();
                }

                SQLComand.Dispose();
                SQLComand = null;
			
			} finally {
				if (SQLComand != null) {
					SQLComand.Dispose();
				}
			}

			// This runs only after the try block completed without an exception.
			if (AfterInsert != null) {
				AfterInsert();
			}
        }

		/// <summary>
		/// Returns WHERE condition to determine current row in db table
		/// </summary>
		/// <returns>WHERE condition - current row in db table</returns>
		public static string WhereClause() {
			// An override is used unchanged for Delete, Update and _Update. It is appended right
			// after the table name, so it must begin with a space.
			if (WhereClauseOverride!= null) { 
				return WhereClauseOverride();
			}
			
			// The ID is concatenated into the text rather than bound. For example, ID 31 gives "
			// WHERE  Id = 31", and an unparsed ID gives " WHERE  Id = -2147483648".
			string where = " WHERE  Id = " + (int)ID;
			
			return where;
		}

	}
}
