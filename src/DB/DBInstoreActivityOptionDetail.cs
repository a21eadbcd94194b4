/*
 * Holds one row of tblInstoreActivityOptionDetail in static fields and writes it to the database.
 * The static constructor registers Process in Commands.Table under key 1580. A caller hands over a
 * command number and a delimited string, which Parse splits into ID, InstoreActivityOptionId,
 * Name, DisplayOrder and Passive. Process then deletes the row or calls Update, which uses a
 * COUNT(*) to choose between _Update and _Insert. WhereClause supplies the row condition for every
 * statement except the insert, and the static Before/After handlers can read or change the shared
 * fields between steps. Each Parse replaces whatever the previous call left in the fields.
 */
using System;
using System.Data.SqlClient;


namespace bravaNia.DB {

    class DBInstoreActivityOptionDetail {

		//Event handlers:
		public static DBEventHandler BeforeParse						= null;
		/// <summary>
		/// Handlers are static fields, called with no arguments only when set. AfterParse runs
		/// after all five fields are filled and before Delete or Update, so it can still adjust
		/// what gets written.
		/// </summary>
		public static DBEventHandler AfterParse							= null;
		/// <summary>
		/// These two fire only when the row already existed and _Update ran.
		/// </summary>
		public static DBEventHandler BeforeUpdate						= null;
		public static DBEventHandler AfterUpdate						= null;  
		/// <summary>
		/// These two fire only when Update found no row; Delete calls no handler at all.
		/// </summary>
		public static DBEventHandler BeforeInsert						= null;
		public static DBEventHandler AfterInsert						= null;
		//Custom(override) WhereClause handler:
		public static WhereClauseHandler WhereClauseOverride			= null;

        /// <summary>
        /// Sentinels read by _Update and _Insert: int.MinValue leaves the column out, int.MaxValue
        /// sends NULL, and any other int is sent as given. For Name, null means the column is left
        /// out, and "null" in any letter case sends NULL.
        /// </summary>
        public static int ID                                            = int.MinValue;
        /// <summary>
        /// The default WhereClause does not use this column, so it is written but never used to
        /// find the row.
        /// </summary>
        public static int InstoreActivityOptionId                       = int.MinValue;
        public static string Name                                       = null;
        public static int DisplayOrder                                  = int.MinValue;
        public static int Passive                                       = int.MinValue;

		/// <summary>
		/// Spliced as raw text into the DELETE, SELECT, UPDATE and INSERT statements.
		/// </summary>
		private static string TableName = "tblInstoreActivityOptionDetail";

		//Constructor for DBInstoreActivityOptionDetail class:
		static DBInstoreActivityOptionDetail() {
			// The static constructor runs once, before the first use of any static member, so this
			// registration happens only after the class is first touched.
			Commands.Table.Add(1580,new DBProcessEventHandler(Process)); //Adding event handler for this table for process method
		}

		/// <summary>
		/// Calls Parse(), Update() / Delete(). To create your own flow, do not call this method, but rather call the method that you need.
		/// </summary>
		/// <param name="CommandNo">Command number</param>
		/// <param name="parseString">Raw string values delimited by DELIMITER char</param>
		public static void Process(int CommandNo, string parseString) {
			// The fields must be refreshed before either branch, because WhereClause reads ID.
			Parse(parseString);

			// C# keeps the sign of the dividend in %, so CommandNo -32 gives -2 and goes to
			// Update. For example, 1581 % 10 = 1 also updates.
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
            // This builds a parameterless statement, for example "DELETE FROM
            // tblInstoreActivityOptionDetail WHERE  Id = 9" for ID 9. The command is disposed in
            // finally even when execution throws.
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
		/// BeforeParse sees the fields as the previous Parse left them.
		/// </summary>
		public static void Parse(string parseString) {
			if (BeforeParse != null) {
				BeforeParse();
			}

			Utils.StringTokenizer st = new Utils.StringTokenizer(parseString);
			
			// The five tokens are taken in this fixed order, so parseString must list ID,
			// InstoreActivityOptionId, Name, DisplayOrder, Passive.
			ID                             = st.NextInt();
			InstoreActivityOptionId        = st.NextInt();
			Name                           = st.Next();
			DisplayOrder                   = st.NextInt();
			Passive                        = st.NextInt();
			
			if (AfterParse != null) {
				AfterParse();
			}
		}

		/// <summary>
		/// Updates record if record for table-pk-columns combination doesn't exist, it will creates it.
		/// </summary>
		public static void Update() { 
			// Existence is checked with COUNT(*) under the same WHERE clause, and the result
			// decides whether _Update or _Insert runs.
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
				// The count command is disposed and set to null here, so the finally block skips
				// it. The branch methods each open a new command.
				SQLComand.Dispose();
				SQLComand = null;

				// A null scalar or a count of 0 means insert. Any positive count, including
				// several matching rows, means update.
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
			// Called before the SET list is built, so a handler can change the static fields and
			// alter the statement.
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

                // The "?" placeholders are matched to parameters by position, since they carry no
                // names. Column text and parameter are always added in the same block to keep both
                // in step.
                int ParamCount = 0;
                {

                    // ID appears in the SET list too. With the default WHERE clause it is set to
                    // the value it already holds.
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

                    // For example, InstoreActivityOptionId int.MaxValue with all other ints at
                    // int.MinValue and Name null gives "UPDATE tblInstoreActivityOptionDetail SET
                    // InstoreActivityOptionId = ? WHERE  Id = ..." with a DBNull parameter.
                    if (InstoreActivityOptionId != int.MinValue) {
                        SQLString.Append(" InstoreActivityOptionId = ?,");

                        if (InstoreActivityOptionId == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreActivityOptionId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreActivityOptionId", System.Data.SqlDbType.Int)).Value = InstoreActivityOptionId;
                        }
                        ParamCount++;
                    }
                }
                {

                    if (Name != null) {
                        SQLString.Append(" Name = ?,");

                        // Because any casing of "null" maps to DBNull here, the literal text null
                        // cannot be stored as a Name through this class.
                        if (Name.ToLower().Equals("null")) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
                        }
                        ParamCount++;
                    }
                }
                {

                    if (DisplayOrder != int.MinValue) {
                        SQLString.Append(" DisplayOrder = ?,");

                        if (DisplayOrder == int.MaxValue) {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@DisplayOrder", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                        } else {
                            SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@DisplayOrder", System.Data.SqlDbType.Int)).Value = DisplayOrder;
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

                // This removes the last comma. With zero columns it removes the trailing space of
                // " SET " instead, and that statement is not executed.
                SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(WhereClause());

                SQLComand.CommandText = SQLString.ToString();

                // When no column was added, nothing runs, but AfterUpdate still fires below.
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

			// This is skipped if the try block threw.
			if (AfterUpdate != null) {
				AfterUpdate();
			}
		}

		/// <summary>
		/// Inserts new record, identified with WhereClause()
		/// </summary>
		private static void _Insert() { 
			// Runs before the column list is read, so a handler can still set or clear fields.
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

				// Columns and parameters are appended together in the same order as in _Update,
				// and ParamCount later sizes the VALUES list.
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
				
					if (InstoreActivityOptionId != int.MinValue) {
						SQLString.Append(" InstoreActivityOptionId,");

						if (InstoreActivityOptionId == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreActivityOptionId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@InstoreActivityOptionId", System.Data.SqlDbType.Int)).Value = InstoreActivityOptionId;
						}
						ParamCount++;
					}
				}
				{ 
				
					if (Name != null) {
						SQLString.Append(" Name,");

						if (Name.ToLower().Equals("null")) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
						}
						ParamCount++;
					}
				}
				{ 
				
					if (DisplayOrder != int.MinValue) {
						SQLString.Append(" DisplayOrder,");

						if (DisplayOrder == int.MaxValue) {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@DisplayOrder", System.Data.SqlDbType.Int)).Value = DBNull.Value;
						} else {
							SQLComand.Parameters.Add(new bravaNia.SqlCommon.SqlCommonParameter("@DisplayOrder", System.Data.SqlDbType.Int)).Value = DisplayOrder;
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

				// For example, ID 3, InstoreActivityOptionId 1, Name "Red", DisplayOrder 2 and
				// Passive int.MinValue give "INSERT INTO tblInstoreActivityOptionDetail ( ID,
				// InstoreActivityOptionId, Name, DisplayOrder) VALUES (?,?,?,?)".
				SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(") VALUES (");

				// Adds exactly one "?" per column added above.
				for (int i=0;i<ParamCount;i++) { 
					SQLString.Append("?,");
				}
				SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(")");

				SQLComand.CommandText = SQLString.ToString();

                // Columns that were left out receive the table's own defaults. With none added, no
                // row is inserted, though AfterInsert still fires.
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

			if (AfterInsert != null) {
				AfterInsert();
			}
        }

		/// <summary>
		/// Returns WHERE condition to determine current row in db table
		/// </summary>
		/// <returns>WHERE condition - current row in db table</returns>
		public static string WhereClause() {
			// When set, the override's string is used as-is for Delete, Update and _Update. It is
			// appended straight after the table name, so it needs a leading space.
			if (WhereClauseOverride!= null) { 
				return WhereClauseOverride();
			}
			
			// The value is concatenated rather than bound. For example, ID 12 gives " WHERE  Id =
			// 12", and an unparsed ID gives " WHERE  Id = -2147483648".
			string where = " WHERE  Id = " + (int)ID;
			
			return where;
		}

	}
}
