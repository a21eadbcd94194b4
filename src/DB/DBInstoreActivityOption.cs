/*
 * Holds one row of tblInstoreActivityOption in static fields and writes it to the database on
 * request. The static constructor registers Process in Commands.Table under key 1570. A caller
 * passes a command number and a delimited string, and Parse fills ID, Name, DisplayOrder and
 * Passive from the string. Process then either deletes the row or calls Update, which counts
 * matching rows and branches to _Update or _Insert. Each statement except the insert finds its row
 * through WhereClause, and the static Before/After handlers let other code inspect or change the
 * fields between the steps. The state is static, so each Parse overwrites the values the previous
 * call left behind.
 */
using System;
using System.Data.SqlClient;


namespace bravaNia.DB {

    class DBInstoreActivityOption {

		//Event handlers:
		public static DBEventHandler BeforeParse						= null;
		/// <summary>
		/// Each handler is a plain static field, called with no arguments and only when it is
		/// non-null. AfterParse runs after the fields are filled and before Delete or Update, so it
		/// can still change the values that get written.
		/// </summary>
		public static DBEventHandler AfterParse							= null;
		/// <summary>
		/// The update pair fires only on the _Update path, never for an insert or a delete.
		/// </summary>
		public static DBEventHandler BeforeUpdate						= null;
		public static DBEventHandler AfterUpdate						= null;  
		/// <summary>
		/// The insert pair fires only when Update found no matching row; Delete fires none of these
		/// handlers.
		/// </summary>
		public static DBEventHandler BeforeInsert						= null;
		public static DBEventHandler AfterInsert						= null;
		//Custom(override) WhereClause handler:
		public static WhereClauseHandler WhereClauseOverride			= null;

        /// <summary>
        /// These fields use sentinels that _Update and _Insert read. int.MinValue leaves the column
        /// out of the statement, int.MaxValue writes NULL, and any other value is written as given.
        /// A null Name is left out, and a Name equal to "null" in any letter case is written as
        /// NULL.
        /// </summary>
        public static int ID                                            = int.MinValue;
        public static string Name                                       = null;
        public static int DisplayOrder                                  = int.MinValue;
        public static int Passive                                       = int.MinValue;

		/// <summary>
		/// Inserted as raw text into every statement this class builds.
		/// </summary>
		private static string TableName = "tblInstoreActivityOption";

		//Constructor for DBInstoreActivityOption class:
		static DBInstoreActivityOption() {
			// A static constructor runs once, before the first access to any static member, so
			// Process is registered only after something in the program touches this class.
			Commands.Table.Add(1570,new DBProcessEventHandler(Process)); //Adding event handler for this table for process method
		}

		/// <summary>
		/// Calls Parse(), Update() / Delete(). To create your own flow, do not call this method, but rather call the method that you need.
		/// </summary>
		/// <param name="CommandNo">Command number</param>
		/// <param name="parseString">Raw string values delimited by DELIMITER char</param>
		public static void Process(int CommandNo, string parseString) {
			// Parse must come first so that Delete and Update see this string's values, including
			// the ID that the default WHERE clause uses.
			Parse(parseString);

			// The C# remainder keeps the sign of the dividend, so a negative CommandNo such as -12
			// gives -2 and goes to Update. For example, 1573 % 10 = 3 also leads to Update.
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
            // The statement has no parameters, and the finally block disposes the command whether
            // or not ExecuteNonQuery throws. For example, ID 7 gives "DELETE FROM
            // tblInstoreActivityOption WHERE  Id = 7".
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
		/// BeforeParse runs while the fields still hold the previous row's values.
		/// </summary>
		public static void Parse(string parseString) {
			if (BeforeParse != null) {
				BeforeParse();
			}

			Utils.StringTokenizer st = new Utils.StringTokenizer(parseString);
			
			// Tokens are consumed strictly in this order, so the sender must place the columns in
			// parseString as ID, Name, DisplayOrder, Passive.
			ID                             = st.NextInt();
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
			// The upsert takes two round trips: a COUNT(*) with the same WHERE clause decides
			// between _Update and _Insert.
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
				// The count command is disposed and nulled before branching, so the finally block
				// does not dispose it twice. _Update and _Insert each create their own command.
				SQLComand.Dispose();
				SQLComand = null;

				// A null scalar or a count of 0 leads to _Insert. Any count above 0, even when the
				// clause matches several rows, leads to _Update.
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
			// BeforeUpdate runs before any field is read, so a handler can still change the static
			// values that go into the SET list.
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

                // The "?" placeholders carry no names, so parameters line up with them by
                // position. Each block below must add its parameter in the same order as its
                // column text.
                int ParamCount = 0;
                {

                    // ID is written into the SET list as well. With the default WHERE clause, that
                    // sets Id to the value it already has.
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

                    if (Name != null) {
                        SQLString.Append(" Name = ?,");

                        // For example, ID 5, Name "NULL", and DisplayOrder and Passive at
                        // int.MinValue give "UPDATE tblInstoreActivityOption SET  ID = ?, Name = ?
                        // WHERE  Id = 5", with the parameters 5 and DBNull.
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

                // This drops the comma after the last column. When no column was added, it removes
                // the space after SET instead, and the statement is then not run.
                SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(WhereClause());

                SQLComand.CommandText = SQLString.ToString();

                // When every field is at its skip value, nothing is executed, yet AfterUpdate
                // below still fires.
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

			// This is reached only if no exception left the try block.
			if (AfterUpdate != null) {
				AfterUpdate();
			}
		}

		/// <summary>
		/// Inserts new record, identified with WhereClause()
		/// </summary>
		private static void _Insert() { 
			// BeforeInsert likewise runs before the column list is read from the fields.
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

				// The order rule from _Update applies here too: each column name and its parameter
				// are added together.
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

				SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(") VALUES (");

				// One "?" is added per added column, so the VALUES list always has as many entries
				// as the column list. For example, ID 5, Name "Bag", DisplayOrder int.MinValue and
				// Passive 0 give "INSERT INTO tblInstoreActivityOption ( ID, Name, Passive) VALUES
				// (?,?,?)".
				for (int i=0;i<ParamCount;i++) { 
					SQLString.Append("?,");
				}
				SQLString.Remove(SQLString.Length - 1, 1); //removing endig ","
				SQLString.Append(")");

				SQLComand.CommandText = SQLString.ToString();

                // Columns left out get whatever the table defines for them. With no columns at
                // all, nothing is inserted, and AfterInsert still fires.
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
			// An override replaces the default clause for Delete, Update and _Update. Its text is
			// appended directly after the table name, so it must start with a space.
			if (WhereClauseOverride!= null) { 
				return WhereClauseOverride();
			}
			
			// The ID is concatenated as a number, not bound as a parameter. For example, ID 42
			// gives " WHERE  Id = 42". If ID is still int.MinValue, the clause is " WHERE  Id =
			// -2147483648".
			string where = " WHERE  Id = " + (int)ID;
			
			return where;
		}

	}
}
