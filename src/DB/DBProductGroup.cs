/*
 * Maps one tblProductGroup row between a delimited command string and the database. A command
 * registered under number 130 reaches Process, which calls Parse to fill the static fields and
 * then calls Delete or Update. Update counts the matching rows and picks _Update or _Insert. All
 * row values live in static fields, so one record is handled at a time, and each step reads what
 * Parse or a hook left there. Optional delegate hooks run around parsing, updating and inserting,
 * and WhereClauseOverride can replace the row filter.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	class DBProductGroup
	{
		/// <summary>
		/// Optional hooks, called with no arguments around each stage; a null hook is skipped.
		/// Because the row values are static, a hook can read or change them between parsing and
		/// writing.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its return value replaces the default filter in the DELETE, COUNT and UPDATE
		/// statements. The text is appended straight after the table name, so it must start with a
		/// space and contain WHERE itself.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Integer fields use two sentinels when writing: int.MinValue leaves the column out of the
		/// statement, and int.MaxValue writes NULL. Any other value is sent as given.
		/// </summary>
		public static int ID;
		/// <summary>
		/// A null Name is left out of the statement. The text null in any letter case writes a
		/// database NULL instead of the word.
		/// </summary>
		public static string Name = null;
		public static int DefaultUnitID;
		public static int DefaultVatID;
		public static int Passive;
		public static int DisplayOrder;
        public static int ProductGroupTreeId;
        public static int DefaultPaytermId;

		static string TableName = "tblProductGroup";

		/// <summary>
		/// Runs once, the first time the class is used, and registers Process in the command table
		/// under number 130.
		/// </summary>
		static DBProductGroup()
		{
			Commands.Table.Add(130, new DBProcessEventHandler( Process ));
		}

		/// <summary>
		/// Parses first so that Delete and Update see the new field values. The last digit of
		/// CommandNo picks the action: 132 % 10 is 2, so 132 deletes, while 130 or 131 go to
		/// Update, which then updates or inserts.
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
			// Tokens are read positionally, so the sender must lay out the fields in exactly this
			// order; a token out of place lands in the wrong column.
			StringTokenizer st = new StringTokenizer(parseString);
			ID = st.NextInt();
			Name = st.Next();
			DefaultUnitID = st.NextInt();
			DefaultVatID = st.NextInt();
			Passive = st.NextInt();
			DisplayOrder = st.NextInt();
            ProductGroupTreeId = st.NextInt();
            DefaultPaytermId = st.NextInt();
            if (AfterParse != null)
			{
				AfterParse();
			}
		}

		/// <summary>
		/// Removes the rows selected by WhereClause; with the default filter, that is the row whose
		/// Id equals the parsed ID. The finally block disposes the command even if execution
		/// throws.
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
		/// Works as an upsert. It counts the rows that match WhereClause, then updates when the
		/// count is above 0 and inserts otherwise; for example, a count of 0 routes to _Insert.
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
				// The count command is disposed and cleared before _Update or _Insert creates its
				// own command, so the finally block does not dispose it a second time.
				cmd.Dispose();
				cmd = null;
				// A null scalar is treated like a zero count and leads to an insert.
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
		/// Builds an UPDATE whose SET list holds only the fields not marked as omitted, then runs
		/// it with the WhereClause filter. BeforeUpdate runs before building. AfterUpdate runs
		/// afterwards, but it is skipped if the statement throws, because it sits outside the try.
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
				// Counts the columns added. Each block appends its column text and its parameter
				// together, so the n-th ? and the n-th parameter belong to the same field.
				int count = 0;

				if (ID!= int.MinValue) 
				{
					// ID is also written in the SET list. With the default filter this stores the
					// value the row already matched; with an override filter it can change the
					// row's Id.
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

				if (Name != null) 
				{
					sql.Append(" Name = ?,");
					if (Name.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.VarChar)).Value = Name;
					}
					count++;
				}

				if (DefaultUnitID!= int.MinValue) 
				{
					sql.Append(" DefaultUnitID = ?,");
					if (DefaultUnitID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultUnitID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultUnitID", SqlDbType.Int)).Value = DefaultUnitID;
					}
					count++;
				}

				if (DefaultVatID!= int.MinValue) 
				{
					sql.Append(" DefaultVatID = ?,");
					if (DefaultVatID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultVatID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultVatID", SqlDbType.Int)).Value = DefaultVatID;
					}
					count++;
				}

				if (Passive!= int.MinValue) 
				{
					sql.Append(" Passive = ?,");
					if (Passive == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					count++;
				}

				if (DisplayOrder!= int.MinValue) 
				{
					sql.Append(" DisplayOrder = ?,");
					if (DisplayOrder == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					count++;
				}

                if (ProductGroupTreeId != int.MinValue)
                {
                    sql.Append(" ProductGroupTreeId = ?,");
                    if (ProductGroupTreeId == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", SqlDbType.Int)).Value = ProductGroupTreeId;
                    }
                    count++;
                }

                if (DefaultPaytermId != int.MinValue)
                {
                    sql.Append(" DefaultPaytermId = ?,");
                    if (DefaultPaytermId == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DefaultPaytermId;
                    }
                    count++;
                }


				// Drops the comma after the last column, so with only Name set, "SET  Name = ?,"
				// becomes "SET  Name = ?". If no column was added, this trims the space after SET
				// instead.
				sql.Remove(sql.Length-1, 1);

				sql.Append(WhereClause());
				cmd.CommandText = sql.ToString();

				// With no columns the SET list would be empty, so nothing is executed, but
				// AfterUpdate still runs.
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
		/// Builds an INSERT that lists only the fields not marked as omitted, with one ? per
		/// column. Example: ID 5 and Name Tools, with every other integer at int.MinValue, give
		/// INSERT INTO tblProductGroup ( ID, Name) VALUES (?,?). AfterInsert is skipped if
		/// execution throws.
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

				if (Name != null) 
				{
					sql.Append(" Name,");
					if (Name.ToLower().Equals("null")) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.VarChar)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.VarChar)).Value = Name;
					}
					count++;
				}

				if (DefaultUnitID!= int.MinValue) 
				{
					sql.Append(" DefaultUnitID,");
					if (DefaultUnitID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultUnitID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultUnitID", SqlDbType.Int)).Value = DefaultUnitID;
					}
					count++;
				}

				if (DefaultVatID!= int.MinValue) 
				{
					sql.Append(" DefaultVatID,");
					if (DefaultVatID == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultVatID", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DefaultVatID", SqlDbType.Int)).Value = DefaultVatID;
					}
					count++;
				}

				if (Passive!= int.MinValue) 
				{
					sql.Append(" Passive,");
					if (Passive == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					count++;
				}

				if (DisplayOrder!= int.MinValue) 
				{
					sql.Append(" DisplayOrder,");
					if (DisplayOrder == int.MaxValue) 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = System.DBNull.Value;
					} 
					else 
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					count++;
				}

                if (ProductGroupTreeId != int.MinValue)
                {
                    sql.Append(" ProductGroupTreeId,");
                    if (ProductGroupTreeId == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupTreeId", SqlDbType.Int)).Value = ProductGroupTreeId;
                    }
                    count++;
                }

                if (DefaultPaytermId != int.MinValue)
                {
                    sql.Append(" DefaultPaytermId,");
                    if (DefaultPaytermId == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DefaultPaytermId;
                    }
                    count++;
                }


				// Removes the comma after the last column name before the column list is closed.
				sql.Remove(sql.Length-1, 1);

				sql.Append(") VALUES (");
				// Emits exactly count placeholders, one per parameter added above; the Remove that
				// follows drops the trailing comma.
				for (int i = 0; i < count; i++) 
				{
					sql.Append("?,");
				}
				sql.Remove(sql.Length-1, 1);
				sql.Append(")");

				cmd.CommandText = sql.ToString();

				// When count is 0 the statement text is incomplete, so it is not run; AfterInsert
				// still fires.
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
		/// Returns the override's text when one is set. Otherwise it filters on the current static
		/// ID, so ID 42 gives " WHERE  Id = 42"; the leading space separates the clause from the
		/// table name.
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
