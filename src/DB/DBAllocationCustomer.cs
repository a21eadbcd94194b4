/*
 * Holds one row of tblAllocationCustomer in static fields and writes it to the database when a
 * numbered command arrives. The static constructor registers Process under command 1380. Process
 * calls Parse to fill every field from a token string, then calls either Delete or Update; Update
 * counts the matching rows to choose between _Update and _Insert. Every statement runs on the
 * connection behind clsDB.self and targets the row picked by WhereClause, which by default matches
 * on ID. In the generated UPDATE and INSERT, a field at its type's MinValue, or a null string, is
 * left out, while MaxValue, or the text null in any case, is written as NULL.
 */
namespace bravaNia.DB {
	using System;
	using System.Data;
	using bravaNia.Utils;
	using System.Text;
	using bravaNia.SqlCommon;

	/// <summary>
	/// Declares only static members, so the class holds a single current row at a time for the
	/// whole process.
	/// </summary>
	internal class DBAllocationCustomer {
		// -------------------------------------------
		// Define Event Handlers for DBAllocationCustomer
		// -------------------------------------------
		public static DBEventHandler BeforeParse = null;
		/// <summary>
		/// The hooks are plain static delegates, so a handler assigned here applies to every
		/// command this class handles. AfterParse runs after all fields are assigned, so it can
		/// still change the values that the following delete or write uses.
		/// </summary>
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		// -------------------------------------------
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Row values live in static fields that all methods share and that each Parse overwrites.
		/// They keep the last command's values until the next one, and the write methods read them
		/// directly instead of taking arguments.
		/// </summary>
		public static int ID;
		public static int AllocationID;
		public static int CustomerMainID;
		/// <summary>
		/// For string fields, a C# null leaves the column out of the statement, while the text null
		/// in any letter case, such as NULL or Null, stores a database NULL.
		/// </summary>
		public static string Product;
		public static string ProductGroup;
		/// <summary>
		/// For the float fields, float.MinValue means leave the column out and float.MaxValue means
		/// store NULL; any other value, zero included, is written as it is.
		/// </summary>
		public static float Quantity;
		public static float QuantityRealized;
		public static float Cost;
		public static float CostRealized;
		public static int Passive;
		/// <summary>
		/// DateTime.MinValue leaves the column out and DateTime.MaxValue stores NULL, mirroring the
		/// numeric fields.
		/// </summary>
		public static DateTime CalculationDate;
		public static DateTime LastOrderDate;
		public static string CustomerPattern1;
		public static string CustomerPattern2;
		public static string CustomerPattern3;
		public static string ProductPattern1;
		public static string ProductPattern2;
		public static string ProductPattern3;
		public static int CanExceed;

		/// <summary>
		/// Concatenated directly into every statement rather than passed as a parameter.
		/// </summary>
		static string TableName = "tblAllocationCustomer";

		/// <summary>
		/// A static constructor runs only when the class is first accessed, so Process is not in
		/// Commands.Table until something touches DBAllocationCustomer.
		/// </summary>
		static DBAllocationCustomer(){
			Commands.Table.Add(  1380, new DBProcessEventHandler(Process) );
		}

		/// <summary>
		/// Every call reparses the whole row first, so the delete or write acts on the values from
		/// this parseString.
		/// </summary>
		public static void Process(int CommandNo, string parseString){
			Parse(parseString);
			// Only the last digit of the command number decides. 1382 % 10 = 2, so 1382 deletes,
			// while 1380 and 1381 give 0 and 1 and go to the insert-or-update path.
			if (CommandNo % 10 == 2) {
				Delete();
			} else 
				Update();
		}

		/// <summary>
		/// Fills every row field in a fixed order, so the tokens in parseString must come in
		/// exactly this sequence: three integers, two strings, four floats, an integer, two dates,
		/// six strings and a final integer.
		/// </summary>
		public static void Parse(string parseString){
			if (BeforeParse != null) 
				BeforeParse();
			// If any read here throws, the exception leaves Parse before AfterParse runs and
			// before any SQL is sent.
			StringTokenizer st = new StringTokenizer(parseString);
			ID = st.NextInt();
			AllocationID = st.NextInt();
			CustomerMainID = st.NextInt();
			Product = st.Next();
			ProductGroup = st.Next();
			Quantity = st.NextFloat();
			QuantityRealized = st.NextFloat();
			Cost = st.NextFloat();
			CostRealized = st.NextFloat();
			Passive = st.NextInt();
			CalculationDate = st.NextDateTime();
			LastOrderDate = st.NextDateTime();
			CustomerPattern1 = st.Next();
			CustomerPattern2 = st.Next();
			CustomerPattern3 = st.Next();
			ProductPattern1 = st.Next();
			ProductPattern2 = st.Next();
			ProductPattern3 = st.Next();
			CanExceed = st.NextInt();
			if (AfterParse != null) 
				AfterParse();
		}

		/// <summary>
		/// Removes the rows matched by WhereClause, by default the one whose Id equals the parsed
		/// ID. Only the parse hooks from Process run on this path; no update or insert hooks fire.
		/// </summary>
		public static void Delete(){
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sql = new StringBuilder(500);
				sql.Append("DELETE FROM ");
				sql.Append(TableName);
				sql.Append( WhereClause() );
				cmd.CommandText = sql.ToString();
				cmd.ExecuteNonQuery();
			} finally {
				// Disposes the command even when ExecuteNonQuery throws.
				if (cmd != null) {
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Works as an upsert: it counts the rows matching WhereClause, then calls _Update when at
		/// least one exists and _Insert otherwise.
		/// </summary>
		public static void Update(){
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sql = new StringBuilder(100);
				sql.Append("SELECT COUNT(*) FROM ");
				sql.Append(TableName);
				sql.Append( WhereClause() );
				cmd.CommandText = sql.ToString();
				object result = cmd.ExecuteScalar();
				// The count command is disposed and set to null before the branch, so the finally
				// block does not dispose it again. _Update and _Insert each create their own
				// command.
				cmd.Dispose();
				cmd = null;
				// The scalar is converted through its text, so a count of 3 becomes "3" and then
				// 3. A null result also leads to _Insert.
				if (result != null && int.Parse(result.ToString()) > 0)
					_Update();
				else
					_Insert();						
			} finally {
				if (cmd != null) {
					cmd.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Builds UPDATE ... SET col = ?, ... with one parameter for each field that is not at its
		/// skip value. The ? marks carry no names, so each parameter must be added in the same
		/// order as its column text; moving one block without the other would misalign the values.
		/// ID is also written into SET, with the value it is matched on.
		/// </summary>
		private static void _Update(){
			if (BeforeUpdate != null) 
				BeforeUpdate();
			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				sql.Append("UPDATE ");
				sql.Append(TableName);
				sql.Append(" SET ");
				// Counts the columns that were added. With zero, the statement is still built but
				// never executed.
				int count = 0;
				if (ID != int.MinValue) {
					sql.Append(" ID = ?,");
					// For ID = int.MaxValue the column is written as NULL, for ID = 42 it gets 42,
					// and for int.MinValue this whole block is skipped.
					if (ID == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@ID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ID", SqlDbType.Int ) ).Value = ID;
					count++;
				}
				if (AllocationID != int.MinValue) {
					sql.Append(" AllocationID = ?,");
					if (AllocationID == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@AllocationID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@AllocationID", SqlDbType.Int ) ).Value = AllocationID;
					count++;
				}
				if (CustomerMainID != int.MinValue) {
					sql.Append(" CustomerMainID = ?,");
					if (CustomerMainID == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerMainID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerMainID", SqlDbType.Int ) ).Value = CustomerMainID;
					count++;
				}
				if (Product != null) {
					sql.Append(" Product = ?,");
					// ToLower makes the check case-insensitive, so "NULL" and "Null" both store
					// NULL, while any other text is stored as given.
					if (Product.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@Product", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Product", SqlDbType.NVarChar ) ).Value = Product;
					count++;
				}
				if (ProductGroup != null) {
					sql.Append(" ProductGroup = ?,");
					if (ProductGroup.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductGroup", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductGroup", SqlDbType.NVarChar ) ).Value = ProductGroup;
					count++;
				}
				// Exact comparison against float.MinValue and float.MaxValue: a field holding
				// exactly one of them is skipped or nulled, and any other float is sent as a Float
				// parameter.
				if (Quantity != float.MinValue) {
					sql.Append(" Quantity = ?,");
					if (Quantity == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@Quantity", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Quantity", SqlDbType.Float ) ).Value = Quantity;
					count++;
				}
				if (QuantityRealized != float.MinValue) {
					sql.Append(" QuantityRealized = ?,");
					if (QuantityRealized == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@QuantityRealized", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@QuantityRealized", SqlDbType.Float ) ).Value = QuantityRealized;
					count++;
				}
				if (Cost != float.MinValue) {
					sql.Append(" Cost = ?,");
					if (Cost == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@Cost", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Cost", SqlDbType.Float ) ).Value = Cost;
					count++;
				}
				if (CostRealized != float.MinValue) {
					sql.Append(" CostRealized = ?,");
					if (CostRealized == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CostRealized", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CostRealized", SqlDbType.Float ) ).Value = CostRealized;
					count++;
				}
				if (Passive != int.MinValue) {
					sql.Append(" Passive = ?,");
					if (Passive == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@Passive", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Passive", SqlDbType.Int ) ).Value = Passive;
					count++;
				}
				if (CalculationDate != DateTime.MinValue) {
					sql.Append(" CalculationDate = ?,");
					if (CalculationDate == DateTime.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CalculationDate", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CalculationDate", SqlDbType.DateTime ) ).Value = CalculationDate;
					count++;
				}
				if (LastOrderDate != DateTime.MinValue) {
					sql.Append(" LastOrderDate = ?,");
					if (LastOrderDate == DateTime.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@LastOrderDate", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@LastOrderDate", SqlDbType.DateTime ) ).Value = LastOrderDate;
					count++;
				}
				if (CustomerPattern1 != null) {
					sql.Append(" CustomerPattern1 = ?,");
					if (CustomerPattern1.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern1", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern1", SqlDbType.NVarChar ) ).Value = CustomerPattern1;
					count++;
				}
				if (CustomerPattern2 != null) {
					sql.Append(" CustomerPattern2 = ?,");
					if (CustomerPattern2.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern2", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern2", SqlDbType.NVarChar ) ).Value = CustomerPattern2;
					count++;
				}
				if (CustomerPattern3 != null) {
					sql.Append(" CustomerPattern3 = ?,");
					if (CustomerPattern3.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern3", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern3", SqlDbType.NVarChar ) ).Value = CustomerPattern3;
					count++;
				}
				if (ProductPattern1 != null) {
					sql.Append(" ProductPattern1 = ?,");
					if (ProductPattern1.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern1", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern1", SqlDbType.NVarChar ) ).Value = ProductPattern1;
					count++;
				}
				if (ProductPattern2 != null) {
					sql.Append(" ProductPattern2 = ?,");
					if (ProductPattern2.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern2", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern2", SqlDbType.NVarChar ) ).Value = ProductPattern2;
					count++;
				}
				if (ProductPattern3 != null) {
					sql.Append(" ProductPattern3 = ?,");
					if (ProductPattern3.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern3", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern3", SqlDbType.NVarChar ) ).Value = ProductPattern3;
					count++;
				}
				if (CanExceed != int.MinValue) {
					sql.Append(" CanExceed = ?,");
					if (CanExceed == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CanExceed", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CanExceed", SqlDbType.Int ) ).Value = CanExceed;
					count++;
				}
				// Drops the trailing comma after the last column, so "SET  Quantity = ?, Cost =
				// ?," becomes "SET  Quantity = ?, Cost = ?". With no columns it removes the space
				// after SET instead.
				sql.Remove(sql.Length - 1, 1);
				// The WHERE text adds no ? marks, so the parameter list stays aligned with the SET
				// list.
				sql.Append( WhereClause() );
				cmd.CommandText = sql.ToString();
				// An empty SET list cannot be executed, so the command runs only when at least one
				// column was added; AfterUpdate still fires either way.
				if (count > 0)
					cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			} finally {
				if (cmd != null) {
					cmd.Dispose();
				}
			}
			// AfterUpdate follows the try/finally, so it runs only when building and executing the
			// statement did not throw.
			if (AfterUpdate != null) 
				AfterUpdate();
		}

		/// <summary>
		/// Builds INSERT INTO table ( cols ) VALUES ( ?, ... ) using the same skip and NULL rules
		/// as _Update, adding parameters in column order so they line up with the placeholders.
		/// WhereClause is not used here, and the ID column is included only when ID is not
		/// int.MinValue.
		/// </summary>
		private static void _Insert(){
			if (BeforeInsert != null) 
				BeforeInsert();
			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				sql.Append("INSERT INTO ");
				sql.Append(TableName);
				sql.Append(" (");
				int count = 0;
				if (ID != int.MinValue) {
					sql.Append(" ID,");
					if (ID == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@ID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ID", SqlDbType.Int ) ).Value = ID;
					count++;
				}
				if (AllocationID != int.MinValue) {
					sql.Append(" AllocationID,");
					if (AllocationID == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@AllocationID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@AllocationID", SqlDbType.Int ) ).Value = AllocationID;
					count++;
				}
				if (CustomerMainID != int.MinValue) {
					sql.Append(" CustomerMainID,");
					if (CustomerMainID == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerMainID", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerMainID", SqlDbType.Int ) ).Value = CustomerMainID;
					count++;
				}
				if (Product != null) {
					sql.Append(" Product,");
					if (Product.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@Product", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Product", SqlDbType.NVarChar ) ).Value = Product;
					count++;
				}
				if (ProductGroup != null) {
					sql.Append(" ProductGroup,");
					if (ProductGroup.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductGroup", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductGroup", SqlDbType.NVarChar ) ).Value = ProductGroup;
					count++;
				}
				if (Quantity != float.MinValue) {
					sql.Append(" Quantity,");
					if (Quantity == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@Quantity", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Quantity", SqlDbType.Float ) ).Value = Quantity;
					count++;
				}
				if (QuantityRealized != float.MinValue) {
					sql.Append(" QuantityRealized,");
					if (QuantityRealized == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@QuantityRealized", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@QuantityRealized", SqlDbType.Float ) ).Value = QuantityRealized;
					count++;
				}
				if (Cost != float.MinValue) {
					sql.Append(" Cost,");
					if (Cost == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@Cost", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Cost", SqlDbType.Float ) ).Value = Cost;
					count++;
				}
				if (CostRealized != float.MinValue) {
					sql.Append(" CostRealized,");
					if (CostRealized == float.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CostRealized", SqlDbType.Float ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CostRealized", SqlDbType.Float ) ).Value = CostRealized;
					count++;
				}
				if (Passive != int.MinValue) {
					sql.Append(" Passive,");
					if (Passive == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@Passive", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@Passive", SqlDbType.Int ) ).Value = Passive;
					count++;
				}
				if (CalculationDate != DateTime.MinValue) {
					sql.Append(" CalculationDate,");
					if (CalculationDate == DateTime.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CalculationDate", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CalculationDate", SqlDbType.DateTime ) ).Value = CalculationDate;
					count++;
				}
				if (LastOrderDate != DateTime.MinValue) {
					sql.Append(" LastOrderDate,");
					if (LastOrderDate == DateTime.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@LastOrderDate", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@LastOrderDate", SqlDbType.DateTime ) ).Value = LastOrderDate;
					count++;
				}
				if (CustomerPattern1 != null) {
					sql.Append(" CustomerPattern1,");
					if (CustomerPattern1.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern1", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern1", SqlDbType.NVarChar ) ).Value = CustomerPattern1;
					count++;
				}
				if (CustomerPattern2 != null) {
					sql.Append(" CustomerPattern2,");
					if (CustomerPattern2.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern2", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern2", SqlDbType.NVarChar ) ).Value = CustomerPattern2;
					count++;
				}
				if (CustomerPattern3 != null) {
					sql.Append(" CustomerPattern3,");
					if (CustomerPattern3.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern3", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CustomerPattern3", SqlDbType.NVarChar ) ).Value = CustomerPattern3;
					count++;
				}
				if (ProductPattern1 != null) {
					sql.Append(" ProductPattern1,");
					if (ProductPattern1.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern1", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern1", SqlDbType.NVarChar ) ).Value = ProductPattern1;
					count++;
				}
				if (ProductPattern2 != null) {
					sql.Append(" ProductPattern2,");
					if (ProductPattern2.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern2", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern2", SqlDbType.NVarChar ) ).Value = ProductPattern2;
					count++;
				}
				if (ProductPattern3 != null) {
					sql.Append(" ProductPattern3,");
					if (ProductPattern3.ToLower().Equals("null"))
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern3", SqlDbType.NVarChar ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@ProductPattern3", SqlDbType.NVarChar ) ).Value = ProductPattern3;
					count++;
				}
				if (CanExceed != int.MinValue) {
					sql.Append(" CanExceed,");
					if (CanExceed == int.MaxValue)
						cmd.Parameters.Add( new SqlCommonParameter("@CanExceed", SqlDbType.Int ) ).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add( new SqlCommonParameter("@CanExceed", SqlDbType.Int ) ).Value = CanExceed;
					count++;
				}
				// Strips the comma after the last column name before the list is closed.
				sql.Remove(sql.Length - 1, 1);
				sql.Append(") VALUES (");
				// Writes one ? per added column: count = 3 gives "?,?,?,", and the next Remove
				// turns it into "?,?,?".
				for (int i = 0; i < count; i++) 
					sql.Append("?,");
				sql.Remove(sql.Length - 1, 1);
				sql.Append(")");
				cmd.CommandText = sql.ToString();
				// Runs only when a column was chosen. With count 0 the built text is never sent,
				// and AfterInsert still fires.
				if (count > 0)
					cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			} finally {
				if (cmd != null) {
					cmd.Dispose();
				}
			}
			// Like AfterUpdate, this is reached only when the insert path did not throw.
			if (AfterInsert != null) 
				AfterInsert();
		}
		// ------------------------------------------
		public static string WhereClause(){
			// An override replaces the whole clause, including the WHERE keyword and its leading
			// space, because the result is appended directly after the table name.
			if ( WhereClauseOverride != null)
				return WhereClauseOverride();
			// The default matches on the parsed ID as literal text, so ID = 57 gives " WHERE  Id =
			// 57". ID is an int, so only digits and a minus sign can appear here.
			string where = 	" WHERE  Id = " + ID;
			return where;
		}
		// ------------------------------------------
	}
}
