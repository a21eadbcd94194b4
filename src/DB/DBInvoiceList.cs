/*
 * Applies one text-encoded command to rows of tblInvoiceList, keeping the parsed record only in
 * the class's static fields. Process first runs Parse, so Parse must fill those fields before
 * Delete, Update or WhereClause read them, and each call overwrites the previous record. Update
 * counts the rows that match WhereClause and calls _Update when any exist, otherwise _Insert. Both
 * build SQL with one ? marker per field, leaving out fields that hold the type's MinValue (or a
 * null string) and writing NULL for MaxValue (or the text "null"). Optional static hooks run
 * around parsing, updating and inserting.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;
namespace bravaNia.DB {
    //***************************************************************
    // Class: DBInvoiceList
    //***************************************************************
	internal class DBInvoiceList {
		
		//***************************************************************
		// Class static properties and methods. Common for all object instantiations
		//***************************************************************
		
		public static DBEventHandler BeforeParse = null;
		/// <summary>
		/// Called after every field has been assigned, so a handler can read or change the parsed
		/// values before Process acts on them.
		/// </summary>
		public static DBEventHandler AfterParse = null;
		/// <summary>
		/// Runs only when Update finds an existing row; the insert path calls BeforeInsert instead.
		/// </summary>
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		/// <summary>
		/// Runs only when Update's count query finds no matching row or returns null.
		/// </summary>
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, the string it returns replaces the default WHERE clause for Delete, Update's
		/// existence count and _Update. It is appended straight after the table name, so it needs
		/// its own leading space and WHERE keyword. _Insert never calls it.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		
		//***************************************************************
		// Static public definition of object's attributes 
		//***************************************************************
		public static int ID; // 1
		/// <summary>
		/// A null value leaves the column out of UPDATE and INSERT; the text null in any letter
		/// case writes a database NULL instead.
		/// </summary>
		public static string ExtCode; // 2
		/// <summary>
		/// For every int field, int.MinValue means leave the column out and int.MaxValue means
		/// store NULL; for example, CustomerId = 2147483647 sends DBNull rather than the number.
		/// </summary>
		public static int CustomerId; // 3
		public static int PaytermId; // 4
		/// <summary>
		/// float.MinValue leaves the column out and float.MaxValue stores NULL; the matching double
		/// limits play the same role for TotalCost and TotalVat.
		/// </summary>
		public static float DiscountPer; // 5
		public static double TotalCost; // 6
		public static double TotalVat; // 7
		/// <summary>
		/// DateTime.MinValue, which is also the default of an unassigned DateTime, leaves the
		/// column out, and DateTime.MaxValue stores NULL; ShipDate and OrderDate follow the same
		/// rule.
		/// </summary>
		public static System.DateTime InvoiceDate; // 8
		public static System.DateTime ShipDate; // 9
		public static int InvoiceTypeId; // 10
		public static int Passive; // 11
		public static int OrderListId; // 12
		public static System.DateTime OrderDate; // 13
		public static string UniqueId; // 14
		
		/// <summary>
		/// Spliced unquoted into every generated statement, so it must be a plain table identifier.
		/// </summary>
		private static string TableName = "tblInvoiceList";
		
		//***************************************************************
		// Static constructor
		//***************************************************************
		static DBInvoiceList() {
			// Runs once, before the first use of any static member, and adds Process to
			// Commands.Table under key 650 so that a lookup of that key reaches this class.
			Commands.Table.Add(650, new DBProcessEventHandler(Process));
		}
		
		//***************************************************************
		// Static public methods 
		//***************************************************************
		
		/* *******************************
		* Process
		********************************/
		public static void Process(int CommandNo, string parseString) {
			// Parsing comes first because both Delete's WHERE clause and Update's column values
			// are read from the static fields it fills.
			Parse(parseString);
			// The last decimal digit of CommandNo picks the action. For 652, 652 % 10 = 2, so the
			// row is deleted; 650 or 651 falls through to the upsert.
			if(CommandNo % 10 == 2) {
				Delete();
			} else {
				// Acts as an upsert: it inserts when no row matches WhereClause and otherwise
				// updates the matching row.
				Update();
			}
		}
		
		/* *******************************
		* Parse
		* Insert the data in parseString into static attributes
		********************************/
		public static void Parse(string parseString) {
			// Runs before the tokenizer touches parseString, so the hook still sees the previous
			// record's field values.
			if(BeforeParse != null) 
				BeforeParse();
			// Tokens are consumed strictly in the order of the numbered fields; the string must
			// list them in that same order, or values land in the wrong fields.
			StringTokenizer parser = new StringTokenizer(parseString);
			// ID feeds the default WHERE clause, so it decides which row Delete and Update target.
			ID = parser.NextInt();
			ExtCode = parser.Next();
			CustomerId = parser.NextInt();
			PaytermId = parser.NextInt();
			DiscountPer = parser.NextFloat();
			TotalCost = parser.NextDouble();
			TotalVat = parser.NextDouble();
			InvoiceDate = parser.NextDateTime();
			ShipDate = parser.NextDateTime();
			InvoiceTypeId = parser.NextInt();
			Passive = parser.NextInt();
			OrderListId = parser.NextInt();
			OrderDate = parser.NextDateTime();
			UniqueId = parser.Next();
			if(AfterParse != null)
				AfterParse();
		}
		
		/* *******************************
		* Delete
		********************************/
		public static void Delete() {
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder query = new StringBuilder(500);
				query.Append("DELETE FROM ");
				query.Append(TableName);
				// Without an override this is " WHERE  Id = " followed by ID, for example " WHERE
				// Id = 42", so only rows with that Id are removed.
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				// The affected row count is ignored, so a delete that matches nothing completes
				// without any signal.
				cmd.ExecuteNonQuery();
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
		}
		
		/* *******************************
		* Update
		********************************/
		public static void Update() {
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder query = new StringBuilder(100);
				// Counts matching rows only to choose between UPDATE and INSERT; the row's
				// contents are not read.
				query.Append("SELECT COUNT(*) FROM ");
				query.Append(TableName);
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				object obj = cmd.ExecuteScalar();
				// The count command is disposed and nulled before branching. It is then no longer
				// held while _Update or _Insert create their own command, and the finally block
				// does not dispose it a second time.
				cmd.Dispose();
				cmd = null;
				// The scalar is parsed from its string form. A null result or a count of 0 takes
				// the insert path, and any count of 1 or more takes the update path.
				if( obj != null && Int32.Parse(obj.ToString()) > 0 ) {
					_Update();
				} else {
					_Insert();
				}
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
		}
		
		/* *******************************
		* _Update
		********************************/
		private static void _Update() {
			// The hook runs before the SQL is built, so any changes it makes to the static fields
			// are reflected in the statement.
			if(BeforeUpdate != null) 
				BeforeUpdate();
			StringBuilder sqlString = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				sqlString.Append("UPDATE ");
				sqlString.Append(TableName);
				sqlString.Append(" SET ");
				// Counts the appended ? markers. Each marker is followed at once by its parameter,
				// which keeps the parameter list in the same order as the markers.
				int nParameters = 0;
				// ID is written into the SET list as well as being used by the default WHERE
				// clause.
				if(ID != int.MinValue) {
					sqlString.Append(" ID = ?,");
					// int.MaxValue maps to DBNull; every other value except int.MinValue is sent
					// as it is.
					if(ID == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					nParameters++;
				}
				if(ExtCode != null) {
					sqlString.Append(" ExtCode = ?,");
					// The text is lower-cased before comparing, so NULL, Null and null all become
					// a database NULL.
					if(ExtCode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					nParameters++;
				}
				if(CustomerId != int.MinValue) {
					sqlString.Append(" CustomerId = ?,");
					if(CustomerId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = CustomerId;
					nParameters++;
				}
				if(PaytermId != int.MinValue) {
					sqlString.Append(" PaytermId = ?,");
					if(PaytermId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = PaytermId;
					nParameters++;
				}
				if(DiscountPer != float.MinValue) {
					sqlString.Append(" DiscountPer = ?,");
					if(DiscountPer == float.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DiscountPer;
					nParameters++;
				}
				if(TotalCost != double.MinValue) {
					sqlString.Append(" TotalCost = ?,");
					if(TotalCost == double.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", SqlDbType.Float)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", SqlDbType.Float)).Value = TotalCost;
					nParameters++;
				}
				if(TotalVat != double.MinValue) {
					sqlString.Append(" TotalVat = ?,");
					if(TotalVat == double.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVat", SqlDbType.Float)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVat", SqlDbType.Float)).Value = TotalVat;
					nParameters++;
				}
				// An unassigned InvoiceDate equals DateTime.MinValue and is therefore left out of
				// the SET list.
				if(InvoiceDate != System.DateTime.MinValue) {
					sqlString.Append(" InvoiceDate = ?,");
					if(InvoiceDate == System.DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceDate", SqlDbType.DateTime)).Value = InvoiceDate;
					nParameters++;
				}
				if(ShipDate != System.DateTime.MinValue) {
					sqlString.Append(" ShipDate = ?,");
					if(ShipDate == System.DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", SqlDbType.DateTime)).Value = ShipDate;
					nParameters++;
				}
				if(InvoiceTypeId != int.MinValue) {
					sqlString.Append(" InvoiceTypeId = ?,");
					if(InvoiceTypeId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId", SqlDbType.Int)).Value = InvoiceTypeId;
					nParameters++;
				}
				if(Passive != int.MinValue) {
					sqlString.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					nParameters++;
				}
				if(OrderListId != int.MinValue) {
					sqlString.Append(" OrderListId = ?,");
					if(OrderListId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListId", SqlDbType.Int)).Value = OrderListId;
					nParameters++;
				}
				if(OrderDate != System.DateTime.MinValue) {
					sqlString.Append(" OrderDate = ?,");
					if(OrderDate == System.DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", SqlDbType.DateTime)).Value = OrderDate;
					nParameters++;
				}
				if(UniqueId != null) {
					sqlString.Append(" UniqueId = ?,");
					if(UniqueId.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", SqlDbType.NVarChar)).Value = UniqueId;
					nParameters++;
				}
				// Drops the trailing comma after the last assignment, so " SET  ID = ?, ExtCode =
				// ?," becomes " SET  ID = ?, ExtCode = ?". With no fields included it removes the
				// final space of " SET " instead, but that statement is never executed.
				sqlString.Remove(sqlString.Length - 1, 1);
				// WhereClause is called again here, so in its default form it targets the same Id
				// that Update counted.
				sqlString.Append(WhereClause());
				cmd.CommandText = sqlString.ToString();
				// When every field was left out, no UPDATE runs, but AfterUpdate is still called.
				if(nParameters > 0) {
					cmd.ExecuteNonQuery();
				}
				// Disposing and nulling here means the finally block only cleans up when building
				// or executing the command throws.
				cmd.Dispose();
				cmd = null;
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
			// Reached only if the command code completed without an exception.
			if(AfterUpdate != null)
				AfterUpdate();
		}
		
		/* *******************************
		* _Insert
		********************************/
		private static void _Insert() {
			// Runs before any column list is built, so field changes made by the hook decide which
			// columns are inserted.
			if(BeforeInsert != null) 
				BeforeInsert();
			StringBuilder sqlString = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try {
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				sqlString.Append("INSERT INTO ");
				sqlString.Append(TableName);
				// Column names and ? markers are built separately. Each included field adds its
				// name here and increments nParameters, and the VALUES list later gets exactly
				// nParameters markers.
				sqlString.Append(" (");
				int nParameters = 0;
				// The same sentinels as _Update apply, so an ID of int.MinValue leaves the ID
				// column out of the INSERT.
				if(ID != int.MinValue) {
					sqlString.Append(" ID,");
					if(ID == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					nParameters++;
				}
				if(ExtCode != null) {
					sqlString.Append(" ExtCode,");
					if(ExtCode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					nParameters++;
				}
				if(CustomerId != int.MinValue) {
					sqlString.Append(" CustomerId,");
					if(CustomerId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = CustomerId;
					nParameters++;
				}
				if(PaytermId != int.MinValue) {
					sqlString.Append(" PaytermId,");
					if(PaytermId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@PaytermId", SqlDbType.Int)).Value = PaytermId;
					nParameters++;
				}
				if(DiscountPer != float.MinValue) {
					sqlString.Append(" DiscountPer,");
					if(DiscountPer == float.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DiscountPer;
					nParameters++;
				}
				if(TotalCost != double.MinValue) {
					sqlString.Append(" TotalCost,");
					if(TotalCost == double.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", SqlDbType.Float)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", SqlDbType.Float)).Value = TotalCost;
					nParameters++;
				}
				if(TotalVat != double.MinValue) {
					sqlString.Append(" TotalVat,");
					if(TotalVat == double.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVat", SqlDbType.Float)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVat", SqlDbType.Float)).Value = TotalVat;
					nParameters++;
				}
				if(InvoiceDate != System.DateTime.MinValue) {
					sqlString.Append(" InvoiceDate,");
					if(InvoiceDate == System.DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceDate", SqlDbType.DateTime)).Value = InvoiceDate;
					nParameters++;
				}
				if(ShipDate != System.DateTime.MinValue) {
					sqlString.Append(" ShipDate,");
					if(ShipDate == System.DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", SqlDbType.DateTime)).Value = ShipDate;
					nParameters++;
				}
				if(InvoiceTypeId != int.MinValue) {
					sqlString.Append(" InvoiceTypeId,");
					if(InvoiceTypeId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId", SqlDbType.Int)).Value = InvoiceTypeId;
					nParameters++;
				}
				if(Passive != int.MinValue) {
					sqlString.Append(" Passive,");
					if(Passive == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					nParameters++;
				}
				if(OrderListId != int.MinValue) {
					sqlString.Append(" OrderListId,");
					if(OrderListId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListId", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@OrderListId", SqlDbType.Int)).Value = OrderListId;
					nParameters++;
				}
				if(OrderDate != System.DateTime.MinValue) {
					sqlString.Append(" OrderDate,");
					if(OrderDate == System.DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", SqlDbType.DateTime)).Value = OrderDate;
					nParameters++;
				}
				if(UniqueId != null) {
					sqlString.Append(" UniqueId,");
					if(UniqueId.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", SqlDbType.NVarChar)).Value = UniqueId;
					nParameters++;
				}
				// Removes the comma after the last column name.
				sqlString.Remove(sqlString.Length - 1, 1);
				sqlString.Append(") VALUES (");
				// For example, with ID, ExtCode and CustomerId included, this loop writes "?,?,?,"
				// and the next line trims it, giving INSERT INTO tblInvoiceList ( ID, ExtCode,
				// CustomerId) VALUES (?,?,?).
				for(int n = 0; n < nParameters; n++)
					sqlString.Append("?,");
				sqlString.Remove(sqlString.Length - 1, 1);
				sqlString.Append(")");
				cmd.CommandText = sqlString.ToString();
				// With zero included fields nothing is executed, but AfterInsert still runs.
				if(nParameters > 0) {
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
				cmd = null;
			} finally {
				if (cmd != null)
					cmd.Dispose();
			}
			if(AfterInsert != null)
				AfterInsert();
		}
		
		/* *******************************
		* WhereClause
		********************************/
		public static string WhereClause() {
			// The override wins outright; the default Id test is not combined with it.
			if(WhereClauseOverride != null) {
				return WhereClauseOverride();
			}
			
				// ID is concatenated as decimal text: ID = 7 yields " WHERE  Id = 7" with two
				// spaces, and an ID of int.MinValue yields " WHERE  Id = -2147483648".
				string w = " WHERE " +
				" Id = " + ID;
			return w;
		}
	}
}
