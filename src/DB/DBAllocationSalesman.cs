/*
 * Keeps one row of table tblAllocationSalesman in step with a text command: Process receives a
 * parse string, Parse splits it into the public static fields, and then Delete removes the row or
 * Update writes it. All state lives in those static fields, so Parse must run before Delete,
 * Update or WhereClause, and each call overwrites what the previous command left. Update first
 * counts the rows matched by WhereClause and then hands off to _Update or _Insert, which build a
 * statement from only the fields that hold a value. Optional delegate hooks run around parsing,
 * updating and inserting, and WhereClauseOverride can replace the row filter.
 */
using System;
using System.Data;
using bravaNia.Utils;
using System.Text;
using bravaNia.SqlCommon;


namespace bravaNia.DB
{
	/// <summary>
	/// Summary description for DBAllocationSalesman.
	/// </summary>
	internal class DBAllocationSalesman
	{
		/// <summary>
		/// Optional hooks; each is invoked with no arguments and only when it is non-null, so
		/// leaving one null simply skips it.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its return value replaces the whole default filter in WhereClause and so
		/// decides which rows Delete, the count in Update and _Update touch; the text needs its own
		/// leading space and WHERE keyword because it is appended directly after the table name.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		private static string TableName = "tblAllocationSalesman";
		/// <summary>
		/// The row fields below are filled by Parse and read by the SQL builders; in _Update and
		/// _Insert a MinValue number or date, or a null string, leaves the column out of the
		/// statement, while a MaxValue number or date, or the text "null" in any letter case,
		/// writes SQL NULL.
		/// </summary>
		public static int ID;
		public static int AllocationID;
		public static string Product;
		public static string ProductGroup;
		public static float Quantity;
		public static float QuantityRealized;
		public static float Cost;
		public static float CostRealized;
		public static int Passive;
		public static DateTime CalculationDate;
		public static DateTime LastOrderDate;
		public static string ProductPattern1;
		public static string ProductPattern2;
		public static string ProductPattern3;
		public static int CanExceed;
		
		static DBAllocationSalesman()
		{
			// Registers Process under command number 1370 when the type is first used, so nothing
			// reaches this class through that table until the static constructor has run.
			Commands.Table.Add(1370, new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// Dispatch looks only at the last digit of CommandNo: for example 1372 % 10 == 2 deletes
		/// the row, while 1370 or 1371 fall through to Update, which inserts or updates.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
            // Parse must come first because Delete and Update read only the static fields it sets.
            Parse(parseString);

            if ((CommandNo % 10) == 2)
            {
                Delete();
            }
            else
            {
                Update();
            }
		}

		/// <summary>
		/// Reads fifteen tokens in a fixed order, so the sender must emit them in exactly this
		/// sequence and with these types; fields are assigned one by one, so if a read throws, the
		/// fields before it already hold new values while the later ones keep the previous
		/// command's values.
		/// </summary>
		public static void Parse(string parseString)
		{
			// BeforeParse runs before any field is overwritten, so it still sees the values from
			// the previous command.
			if (BeforeParse!=null) BeforeParse();

			StringTokenizer stringTokenizer1;
			
			stringTokenizer1			 = new StringTokenizer(parseString);
			ID = stringTokenizer1.NextInt();
			AllocationID = stringTokenizer1.NextInt();
			Product = stringTokenizer1.Next();
			ProductGroup = stringTokenizer1.Next();
			Quantity = stringTokenizer1.NextFloat();
			QuantityRealized = stringTokenizer1.NextFloat();
			Cost = stringTokenizer1.NextFloat();
			CostRealized = stringTokenizer1.NextFloat();
			Passive = stringTokenizer1.NextInt();
			CalculationDate = stringTokenizer1.NextDateTime();
			LastOrderDate = stringTokenizer1.NextDateTime();
			ProductPattern1 = stringTokenizer1.Next();
			ProductPattern2 = stringTokenizer1.Next();
			ProductPattern3 = stringTokenizer1.Next();
			CanExceed = stringTokenizer1.NextInt();

			// AfterParse sees the freshly parsed values and may change them before Delete or
			// Update use them.
			if (AfterParse!=null) AfterParse();
		}

		/// <summary>
		/// Deletes every row matched by WhereClause, which by default is the row whose Id equals
		/// the parsed ID; no hooks fire on this path.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand                = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType    = System.Data.CommandType.Text;
				System.Text.StringBuilder cmdText = new System.Text.StringBuilder(500);
				cmdText.Append("DELETE FROM ");
				cmdText.Append(TableName);
				// WhereClause supplies its own leading space, so for ID 7 the text reads DELETE
				// FROM tblAllocationSalesman WHERE  Id = 7.
				cmdText.Append(DBAllocationSalesman.WhereClause());
				sqlCommand.CommandText = cmdText.ToString();
				sqlCommand.ExecuteNonQuery();
			}
			finally
			{
				// Disposes the command even when ExecuteNonQuery throws; the exception still
				// propagates to the caller.
				if (sqlCommand != null) sqlCommand.Dispose();
			}
		}

		/// <summary>
		/// Works as an upsert: a SELECT COUNT(*) with the same filter decides whether the row
		/// exists, then _Update or _Insert writes it.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand                = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType    = System.Data.CommandType.Text;

				System.Text.StringBuilder select = new System.Text.StringBuilder(100);
				select.Append("SELECT COUNT(*) FROM ");
				select.Append(TableName);
				select.Append(WhereClause());
				sqlCommand.CommandText = select.ToString();

				// Disposing and clearing the counting command here keeps it from staying alive
				// while _Update or _Insert create their own command, and stops the finally block
				// from disposing it a second time.
				object result = sqlCommand.ExecuteScalar(); 
				sqlCommand.Dispose();
				sqlCommand = null;

				// A null scalar or a count of 0 both lead to an insert; any count above 0, even if
				// the filter matched several rows, leads to an update of every matched row.
				if (result!=null && int.Parse(result.ToString())>0)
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
				if (sqlCommand != null) sqlCommand.Dispose();
			}
		}

		/// <summary>
		/// Builds UPDATE ... SET with one "column = ?" pair per field that holds a value, binds the
		/// values in the same order, then appends WhereClause.
		/// </summary>
		private static void _Update()
		{
			if (BeforeUpdate!=null) BeforeUpdate();

			System.Text.StringBuilder cmdText = new System.Text.StringBuilder(1000);
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand                = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType    = System.Data.CommandType.Text;
				
				//-----------------------------------------------
				
				// which fields gets updated?
				cmdText.Append("UPDATE ");
				cmdText.Append(TableName);
				cmdText.Append(" SET ");
			
				// j counts the columns added so far; when it stays 0 the statement is built but
				// never executed.
				int j = 0;

				//----
			
				if (ID!=int.MinValue)
				{
					// Each pair ends in a comma that the Remove after the last field strips, e.g.
					// " SET  Quantity = ?, Cost = ?," becomes " SET  Quantity = ?, Cost = ?".
					cmdText.Append(" ID = ?,");
					if (ID==int.MaxValue) 
					{
						// int.MaxValue is the marker for writing SQL NULL; the text uses ?
						// placeholders, which are matched by position, so every parameter must be
						// added in the same order as its column text.
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					j++;
				}
				if (AllocationID!=int.MinValue)
				{
					cmdText.Append(" AllocationID = ?,");
					if (AllocationID==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AllocationID",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AllocationID", SqlDbType.Int)).Value = AllocationID;
					}
					j++;
				}
				if (Product!=null)
				{
					cmdText.Append(" Product = ?,");
					// The check is case-insensitive, so a token of "NULL" or "Null" also stores
					// SQL NULL instead of that text.
					if (Product.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Product",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Product", SqlDbType.NVarChar)).Value = Product;
					}
					j++;
				}
				if (ProductGroup!=null)
				{
					cmdText.Append(" ProductGroup = ?,");
					if (ProductGroup.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductGroup",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductGroup", SqlDbType.NVarChar)).Value = ProductGroup;
					}
					j++;
				}
				// Floats use the same markers as ints: float.MinValue leaves the column unchanged,
				// float.MaxValue stores NULL.
				if (Quantity!=float.MinValue)
				{
					cmdText.Append(" Quantity = ?,");
					if (Quantity==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Quantity",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value = Quantity;
					}
					j++;
				}
				if (QuantityRealized!=float.MinValue)
				{
					cmdText.Append(" QuantityRealized = ?,");
					if (QuantityRealized==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@QuantityRealized",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@QuantityRealized", SqlDbType.Float)).Value = QuantityRealized;
					}
					j++;
				}
				if (Cost!=float.MinValue)
				{
					cmdText.Append(" Cost = ?,");
					if (Cost==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Cost",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Cost", SqlDbType.Float)).Value = Cost;
					}
					j++;
				}
				if (CostRealized!=float.MinValue)
				{
					cmdText.Append(" CostRealized = ?,");
					if (CostRealized==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CostRealized",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CostRealized", SqlDbType.Float)).Value = CostRealized;
					}
					j++;
				}
				if (Passive!=int.MinValue)
				{
					cmdText.Append(" Passive = ?,");
					if (Passive==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					j++;
				}
				// DateTime.MinValue leaves the date column out of the statement; DateTime.MaxValue
				// stores NULL.
				if (CalculationDate!=DateTime.MinValue)
				{
					cmdText.Append(" CalculationDate = ?,");
					if (CalculationDate==DateTime.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate", SqlDbType.DateTime)).Value = CalculationDate;
					}
					j++;
				}
				if (LastOrderDate!=DateTime.MinValue)
				{
					cmdText.Append(" LastOrderDate = ?,");
					if (LastOrderDate==DateTime.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@LastOrderDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@LastOrderDate", SqlDbType.DateTime)).Value = LastOrderDate;
					}
					j++;
				}
				if (ProductPattern1!=null)
				{
					cmdText.Append(" ProductPattern1 = ?,");
					if (ProductPattern1.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern1",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern1", SqlDbType.NVarChar)).Value = ProductPattern1;
					}
					j++;
				}
				if (ProductPattern2!=null)
				{
					cmdText.Append(" ProductPattern2 = ?,");
					if (ProductPattern2.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern2",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern2", SqlDbType.NVarChar)).Value = ProductPattern2;
					}
					j++;
				}
				if (ProductPattern3!=null)
				{
					cmdText.Append(" ProductPattern3 = ?,");
					if (ProductPattern3.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern3",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern3", SqlDbType.NVarChar)).Value = ProductPattern3;
					}
					j++;
				}
				if (CanExceed!=int.MinValue)
				{
					cmdText.Append(" CanExceed = ?,");
					if (CanExceed==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CanExceed",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CanExceed", SqlDbType.Int)).Value = CanExceed;
					}
					j++;
				}
			
				// removing last ","
				cmdText.Remove(cmdText.Length-1, 1);
				//-----------------------------------------------
				
				cmdText.Append(WhereClause());
				//----
				
				sqlCommand.CommandText = cmdText.ToString();
				// With j at 0 nothing is sent to the database, yet AfterUpdate below still fires.
				if (j>0) sqlCommand.ExecuteNonQuery();
				sqlCommand.Dispose();
				sqlCommand = null;
			}
			finally
			{
				if (sqlCommand != null) sqlCommand.Dispose();
			}

			// Runs only if the statement completed or was skipped; an exception from
			// ExecuteNonQuery leaves the method before this line.
			if (AfterUpdate!=null) AfterUpdate();
		}

		/// <summary>
		/// Builds INSERT INTO ... (columns) VALUES (placeholders) from the same field rules as
		/// _Update, so a column left out is not named in the statement at all.
		/// </summary>
		private static void _Insert()
		{
			if (BeforeInsert!=null) BeforeInsert();

			System.Text.StringBuilder cmdText = new System.Text.StringBuilder(1000);
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand                = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType    = System.Data.CommandType.Text;
				//-----------------------------------------------
				
				// which fields gets inserted?
				cmdText.Append("INSERT INTO ");
				cmdText.Append(TableName);
				cmdText.Append(" (");
			
				int j = 0;

				//----
			
				if (ID!=int.MinValue)
				{
					// Each column name ends in a comma, removed after the last field; parameters
					// are added in the same order so they line up with the ? placeholders by
					// position.
					cmdText.Append(" ID,");
					if (ID==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					j++;
				}
				if (AllocationID!=int.MinValue)
				{
					cmdText.Append(" AllocationID,");
					if (AllocationID==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AllocationID",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AllocationID", SqlDbType.Int)).Value = AllocationID;
					}
					j++;
				}
				if (Product!=null)
				{
					cmdText.Append(" Product,");
					if (Product.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Product",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Product", SqlDbType.NVarChar)).Value = Product;
					}
					j++;
				}
				if (ProductGroup!=null)
				{
					cmdText.Append(" ProductGroup,");
					if (ProductGroup.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductGroup",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductGroup", SqlDbType.NVarChar)).Value = ProductGroup;
					}
					j++;
				}
				if (Quantity!=float.MinValue)
				{
					cmdText.Append(" Quantity,");
					if (Quantity==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Quantity",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value = Quantity;
					}
					j++;
				}
				if (QuantityRealized!=float.MinValue)
				{
					cmdText.Append(" QuantityRealized,");
					if (QuantityRealized==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@QuantityRealized",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@QuantityRealized", SqlDbType.Float)).Value = QuantityRealized;
					}
					j++;
				}
				if (Cost!=float.MinValue)
				{
					cmdText.Append(" Cost,");
					if (Cost==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Cost",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Cost", SqlDbType.Float)).Value = Cost;
					}
					j++;
				}
				if (CostRealized!=float.MinValue)
				{
					cmdText.Append(" CostRealized,");
					if (CostRealized==float.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CostRealized",SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CostRealized", SqlDbType.Float)).Value = CostRealized;
					}
					j++;
				}
				if (Passive!=int.MinValue)
				{
					cmdText.Append(" Passive,");
					if (Passive==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					j++;
				}
				if (CalculationDate!=DateTime.MinValue)
				{
					cmdText.Append(" CalculationDate,");
					if (CalculationDate==DateTime.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate", SqlDbType.DateTime)).Value = CalculationDate;
					}
					j++;
				}
				if (LastOrderDate!=DateTime.MinValue)
				{
					cmdText.Append(" LastOrderDate,");
					if (LastOrderDate==DateTime.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@LastOrderDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@LastOrderDate", SqlDbType.DateTime)).Value = LastOrderDate;
					}
					j++;
				}
				if (ProductPattern1!=null)
				{
					cmdText.Append(" ProductPattern1,");
					if (ProductPattern1.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern1",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern1", SqlDbType.NVarChar)).Value = ProductPattern1;
					}
					j++;
				}
				if (ProductPattern2!=null)
				{
					cmdText.Append(" ProductPattern2,");
					if (ProductPattern2.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern2",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern2", SqlDbType.NVarChar)).Value = ProductPattern2;
					}
					j++;
				}
				if (ProductPattern3!=null)
				{
					cmdText.Append(" ProductPattern3,");
					if (ProductPattern3.ToLower().Equals("null")) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern3",SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductPattern3", SqlDbType.NVarChar)).Value = ProductPattern3;
					}
					j++;
				}
				if (CanExceed!=int.MinValue)
				{
					cmdText.Append(" CanExceed,");
					if (CanExceed==int.MaxValue) 
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CanExceed",SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CanExceed", SqlDbType.Int)).Value = CanExceed;
					}
					j++;
				}
			
				// removing last ","
				cmdText.Remove(cmdText.Length-1, 1);
				//-----------------------------------------------
			
				cmdText.Append(") VALUES (");
			
				// Emits one placeholder per included column; e.g. j = 3 yields "?,?,?," which the
				// Remove below trims to "?,?,?" before the closing parenthesis gives "(?,?,?)".
				for (int i=0; i<j; i++)
				{
					cmdText.Append("?,");
				}
				// removing last ","
				cmdText.Remove(cmdText.Length-1, 1);
			
				cmdText.Append(")");
				//----
				
				sqlCommand.CommandText = cmdText.ToString();
				// Without any included column nothing is sent, but AfterInsert still fires.
				if (j>0) sqlCommand.ExecuteNonQuery();
				sqlCommand.Dispose();
				sqlCommand = null;
			}
			finally
			{
				if (sqlCommand != null) sqlCommand.Dispose();
			}

			if (AfterInsert!=null) AfterInsert();
		}

		/// <summary>
		/// Returns the filter text with its leading space; without an override it is " WHERE  Id =
		/// " followed by ID, so ID 42 gives " WHERE  Id = 42", a filter on the parsed ID rather
		/// than on AllocationID.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null) return WhereClauseOverride();
			
			string str = " WHERE  Id = " + ID;

			return str;
		}

	}
}
