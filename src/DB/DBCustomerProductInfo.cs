/*
 * Maps one tokenized record onto the tblCustomerProductInfo table. A static constructor registers
 * Process in a shared command table under 1770. Process calls Parse to load all thirteen columns
 * into static fields, then either deletes the row or upserts it. The upsert counts rows matching
 * WhereClause and hands off to _Update or _Insert, each of which builds a positional-parameter
 * statement from the fields that are not in their "skip" state. All state lives in static fields,
 * so Parse must run before Delete or Update, and every caller shares the same values; optional
 * static hooks fire around parsing, updating and inserting.
 */
using System;
using System.Text;
using System.Data;

using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB {
	internal class DBCustomerProductInfo {

		/*****************************  EVENT HADLERS  ******************************/

		public static DBEventHandler	BeforeParse=null;
		public static DBEventHandler	AfterParse=null;
		public static DBEventHandler	BeforeUpdate=null;
		public static DBEventHandler	AfterUpdate=null;
		public static DBEventHandler	BeforeInsert=null;
		public static DBEventHandler	AfterInsert=null;
		/// <summary>
		/// When set, its return value replaces the whole WHERE text used by Delete, Update and
		/// _Update. That text is appended right after the table name or the SET list, so it must
		/// begin with a space and the WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride=null;


		/*****************************  COLUMNS  ***************************/
		public static int			Id;
		public static int			CustomerId;
		public static int			ProductId;
		public static string		FontColor;
		public static string		RowColor;
		public static DateTime		CalculationDate;
		public static int			DisplayOrder;
		public static DateTime		InsertDate;
		public static int			Passive;
		public static float			StockBaseLimit;
		public static int			DefaultPaytermId;
		public static int			ProductGroupId;
		public static string		CustomerProductExtCode;


		/// <summary>
		/// Target table for every statement; assigned only in the static constructor.
		/// </summary>
		private static string TableName;
		
		static DBCustomerProductInfo() {
			TableName = "tblCustomerProductInfo";
			// Registers Process as the handler for command 1770 when the class is first touched.
			// Process then picks delete or upsert from the last digit of whatever command number
			// it receives.
			Commands.Table.Add(1770, new DBProcessEventHandler(Process));
		}
		#region Process
		/// <summary>
		/// Processes the data from an input string (table data).
		/// </summary>
		public static void Process(int CommandNo, string parseString) {
			// Parse runs first on both branches because Delete and Update read nothing but the
			// static fields it fills.
			Parse(parseString);
			// Only a last digit of 2 deletes: 1772 removes the row, while 1770 or 1771 upserts it.
			// A negative number such as -1772 gives -2 here and therefore upserts.
			if(CommandNo % 10 == 2) {
				Delete();
			} else {
				Update();
			}
		}
		#endregion
		#region Parse
		public static void Parse(string parseString) {
			if(BeforeParse!=null) BeforeParse();
			// Tokens are consumed strictly in column order. A missing or reordered token shifts
			// every following field, so the sender's field order must match this sequence exactly.
			StringTokenizer tokenizer = new StringTokenizer(parseString);
			Id = tokenizer.NextInt();
			CustomerId = tokenizer.NextInt();
			ProductId = tokenizer.NextInt();
			FontColor = tokenizer.Next();
			RowColor = tokenizer.Next();
			CalculationDate = tokenizer.NextDateTime();
			DisplayOrder = tokenizer.NextInt();
			InsertDate = tokenizer.NextDateTime();
			Passive = tokenizer.NextInt();
			StockBaseLimit = tokenizer.NextFloat();
			DefaultPaytermId = tokenizer.NextInt();
			ProductGroupId = tokenizer.NextInt();
			CustomerProductExtCode = tokenizer.Next();

			// AfterParse sees every field already set, so it can still change any of them, for
			// example to a sentinel, before they are written.
			if(AfterParse!=null) AfterParse();
		}
		#endregion
		#region Delete
		public static void Delete() {
			SqlCommonCommand cmdDelete = null;
			try {
				cmdDelete = clsDB.self.sqlConnection.CreateCommand();
				cmdDelete.CommandType = CommandType.Text;
				StringBuilder SB = new StringBuilder(500);

				SB.Append("DELETE FROM ");
				SB.Append(TableName);
				// The WHERE text is appended directly after the table name; by default it matches
				// on Id alone.
				SB.Append(WhereClause());

				cmdDelete.CommandText = SB.ToString();
				cmdDelete.ExecuteNonQuery();
			}
			finally {
				if(cmdDelete!=null) cmdDelete.Dispose();
			}
		}
		#endregion
		
		#region Update
		/// <summary>
		/// Upsert: counts the rows matching WhereClause, then updates when at least one exists and
		/// inserts otherwise. The existence check, the update target and Delete all use the same
		/// WHERE text, so a WhereClauseOverride changes all three together.
		/// </summary>
		public static void Update() {
			SqlCommonCommand cmdSelect=null;
			try {
				cmdSelect = clsDB.self.sqlConnection.CreateCommand();
				cmdSelect.CommandType = CommandType.Text;
				StringBuilder SB = new StringBuilder(100);
				SB.Append("SELECT COUNT(*) FROM ");
				SB.Append(TableName);
				SB.Append(WhereClause());
				cmdSelect.CommandText = SB.ToString();
				object exists = cmdSelect.ExecuteScalar();
				// Disposed and nulled here so the finally block does not dispose it a second time;
				// _Update and _Insert each create their own command.
				cmdSelect.Dispose();
				cmdSelect=null;
				// The scalar is read through its text. A null result or a count of 0 both lead to
				// insert, while a result of "3" goes to _Update.
				if(exists!=null && int.Parse(exists.ToString())>0) {
					_Update();
				} else {
					_Insert();
				}
			}
			finally {
				if(cmdSelect!=null) cmdSelect.Dispose();
			}

		}
		private static void _Update() {
			if(BeforeUpdate!=null) BeforeUpdate();
			StringBuilder SB = new StringBuilder(1000);

			SqlCommonCommand cmdUpdate=null;
			try {
				cmdUpdate = clsDB.self.sqlConnection.CreateCommand();
				cmdUpdate.CommandType = CommandType.Text;
				SB.Append("UPDATE "); SB.Append(TableName); SB.Append(" SET ");
				// count tracks how many columns were appended. The placeholders are positional "?"
				// marks, so each parameter must be added in the same order as its column text.
				int count=0;

				// Each column block follows one pattern: MinValue skips the column, MaxValue binds
				// DBNull, and anything else binds the value. For example, Id = 42 appends " Id =
				// ?," and binds 42, while Id = int.MaxValue appends the same text but binds NULL.
				// Id is rewritten in SET as well as being matched in the WHERE clause.
				if(Id != int.MinValue) {
					SB.Append(" Id = ?,");
					if(Id == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@Id",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@Id",SqlDbType.Int)).Value = Id;
					}
					count++;
				}


				if(CustomerId != int.MinValue) {
					SB.Append(" CustomerId = ?,");
					if(CustomerId == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@CustomerId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@CustomerId",SqlDbType.Int)).Value = CustomerId;
					}
					count++;
				}


				if(ProductId != int.MinValue) {
					SB.Append(" ProductId = ?,");
					if(ProductId == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = ProductId;
					}
					count++;
				}


				if(FontColor != null) {
					SB.Append(" FontColor = ?,");
					// Strings use null as the skip value and the word "null", lowercased before
					// comparing, as SQL NULL. So "NULL" or "Null" clears the column, while an
					// empty string is written as is.
					if(FontColor.ToLower().Equals("null")) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@FontColor",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@FontColor",SqlDbType.NVarChar)).Value = FontColor;
					}
					count++;
				}


				if(RowColor != null) {
					SB.Append(" RowColor = ?,");
					if(RowColor.ToLower().Equals("null")) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@RowColor",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@RowColor",SqlDbType.NVarChar)).Value = RowColor;
					}
					count++;
				}


				// DateTime.MinValue leaves the column untouched and DateTime.MaxValue clears it to
				// NULL; any other date is bound as a DateTime.
				if(CalculationDate != DateTime.MinValue) {
					SB.Append(" CalculationDate = ?,");
					if(CalculationDate == DateTime.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@CalculationDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@CalculationDate",SqlDbType.DateTime)).Value = CalculationDate;
					}
					count++;
				}


				if(DisplayOrder != int.MinValue) {
					SB.Append(" DisplayOrder = ?,");
					if(DisplayOrder == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@DisplayOrder",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@DisplayOrder",SqlDbType.Int)).Value = DisplayOrder;
					}
					count++;
				}


				if(InsertDate != DateTime.MinValue) {
					SB.Append(" InsertDate = ?,");
					if(InsertDate == DateTime.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@InsertDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@InsertDate",SqlDbType.DateTime)).Value = InsertDate;
					}
					count++;
				}


				if(Passive != int.MinValue) {
					SB.Append(" Passive = ?,");
					if(Passive == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = Passive;
					}
					count++;
				}


				// The float checks use exact equality, so only the exact float.MinValue or
				// float.MaxValue values skip or clear the column.
				if(StockBaseLimit != float.MinValue) {
					SB.Append(" StockBaseLimit = ?,");
					if(StockBaseLimit == float.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@StockBaseLimit",SqlDbType.Float)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@StockBaseLimit",SqlDbType.Float)).Value = StockBaseLimit;
					}
					count++;
				}


				if(DefaultPaytermId != int.MinValue) {
					SB.Append(" DefaultPaytermId = ?,");
					if(DefaultPaytermId == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId",SqlDbType.Int)).Value = DefaultPaytermId;
					}
					count++;
				}


				if(ProductGroupId != int.MinValue) {
					SB.Append(" ProductGroupId = ?,");
					if(ProductGroupId == int.MaxValue) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@ProductGroupId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@ProductGroupId",SqlDbType.Int)).Value = ProductGroupId;
					}
					count++;
				}


				if(CustomerProductExtCode != null) {
					SB.Append(" CustomerProductExtCode = ?,");
					if(CustomerProductExtCode.ToLower().Equals("null")) {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@CustomerProductExtCode",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdUpdate.Parameters.Add(new SqlCommonParameter("@CustomerProductExtCode",SqlDbType.NVarChar)).Value = CustomerProductExtCode;
					}
					count++;
				}
				// Drops the trailing comma left by the last appended column, so "... Passive = ?,"
				// becomes "... Passive = ?".
				SB.Remove(SB.Length-1,1);
				SB.Append(WhereClause());
				cmdUpdate.CommandText = SB.ToString();
				// The statement runs only when at least one column was appended. Otherwise the
				// command is disposed without executing, and AfterUpdate still fires.
				if(count>0) cmdUpdate.ExecuteNonQuery();
				cmdUpdate.Dispose();
				cmdUpdate=null;
			}
			finally {
				if(cmdUpdate!=null) cmdUpdate.Dispose();
			}
			// Runs after the command is disposed, and only if nothing above threw.
			if(AfterUpdate!=null) AfterUpdate();
		}

		private static void _Insert() {
			if(BeforeInsert!=null) BeforeInsert();
			StringBuilder SB = new StringBuilder(1000);
			SqlCommonCommand cmdInsert=null;
			try {
				cmdInsert = clsDB.self.sqlConnection.CreateCommand();
				cmdInsert.CommandType = CommandType.Text;
			

				SB.Append("INSERT INTO ");
				SB.Append(TableName);
				SB.Append(" (");
				// Uses the same sentinel rules and ordering as _Update; count here also sets how
				// many placeholders the VALUES list gets.
				int count=0;
				if(Id != int.MinValue) {
					SB.Append(" Id,");
					if(Id == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@Id",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@Id",SqlDbType.Int)).Value = Id;
					}
					count++;
				}


				if(CustomerId != int.MinValue) {
					SB.Append(" CustomerId,");
					if(CustomerId == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@CustomerId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@CustomerId",SqlDbType.Int)).Value = CustomerId;
					}
					count++;
				}


				if(ProductId != int.MinValue) {
					SB.Append(" ProductId,");
					if(ProductId == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = ProductId;
					}
					count++;
				}


				if(FontColor != null) {
					SB.Append(" FontColor,");
					if(FontColor.ToLower().Equals("null")) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@FontColor",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@FontColor",SqlDbType.NVarChar)).Value = FontColor;
					}
					count++;
				}


				if(RowColor != null) {
					SB.Append(" RowColor,");
					if(RowColor.ToLower().Equals("null")) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@RowColor",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@RowColor",SqlDbType.NVarChar)).Value = RowColor;
					}
					count++;
				}


				if(CalculationDate != DateTime.MinValue) {
					SB.Append(" CalculationDate,");
					if(CalculationDate == DateTime.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@CalculationDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@CalculationDate",SqlDbType.DateTime)).Value = CalculationDate;
					}
					count++;
				}


				if(DisplayOrder != int.MinValue) {
					SB.Append(" DisplayOrder,");
					if(DisplayOrder == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@DisplayOrder",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@DisplayOrder",SqlDbType.Int)).Value = DisplayOrder;
					}
					count++;
				}


				if(InsertDate != DateTime.MinValue) {
					SB.Append(" InsertDate,");
					if(InsertDate == DateTime.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@InsertDate",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@InsertDate",SqlDbType.DateTime)).Value = InsertDate;
					}
					count++;
				}


				if(Passive != int.MinValue) {
					SB.Append(" Passive,");
					if(Passive == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = Passive;
					}
					count++;
				}


				if(StockBaseLimit != float.MinValue) {
					SB.Append(" StockBaseLimit,");
					if(StockBaseLimit == float.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@StockBaseLimit",SqlDbType.Float)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@StockBaseLimit",SqlDbType.Float)).Value = StockBaseLimit;
					}
					count++;
				}


				if(DefaultPaytermId != int.MinValue) {
					SB.Append(" DefaultPaytermId,");
					if(DefaultPaytermId == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId",SqlDbType.Int)).Value = DefaultPaytermId;
					}
					count++;
				}


				if(ProductGroupId != int.MinValue) {
					SB.Append(" ProductGroupId,");
					if(ProductGroupId == int.MaxValue) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@ProductGroupId",SqlDbType.Int)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@ProductGroupId",SqlDbType.Int)).Value = ProductGroupId;
					}
					count++;
				}


				if(CustomerProductExtCode != null) {
					SB.Append(" CustomerProductExtCode,");
					if(CustomerProductExtCode.ToLower().Equals("null")) {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@CustomerProductExtCode",SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						cmdInsert.Parameters.Add(new SqlCommonParameter("@CustomerProductExtCode",SqlDbType.NVarChar)).Value = CustomerProductExtCode;
					}
					count++;
				}
				// Drops the trailing comma from the column list.
				SB.Remove(SB.Length-1,1);
				SB.Append(") VALUES (");
				// Appends one "?" per column. With only Id and CustomerId set, the text becomes
				// "INSERT INTO tblCustomerProductInfo ( Id, CustomerId) VALUES (?,?)".
				for(int i=0;i<count;i++) {
					SB.Append("?,");
				}
				// Drops the comma after the last placeholder.
				SB.Remove(SB.Length-1,1);
				SB.Append(")");
				cmdInsert.CommandText = SB.ToString();

				// As in _Update, the statement executes only when at least one column was
				// appended. AfterInsert fires either way, unless an exception propagated.
				if(count>0) cmdInsert.ExecuteNonQuery();
				cmdInsert.Dispose();
				cmdInsert=null;
			}
			finally {
				if(cmdInsert!=null) cmdInsert.Dispose();
			}
			if(AfterInsert!=null) AfterInsert();
		}
		#endregion
		#region WhereClause
		public static string WhereClause() {
			// An override supplies the entire clause and bypasses the default built below.
			if(WhereClauseOverride != null) return WhereClauseOverride();
			// "1 = 1" is always true, so each condition can be added with a leading AND. The
			// leading space separates the clause from the table name or SET list.
			string clause=" WHERE 1 = 1";

			// Id is written as literal text, not as a parameter, so Id = 42 gives " WHERE 1 = 1
			// AND Id = 42". Sentinel Ids are written as their number too: int.MinValue gives "Id =
			// -2147483648".
			clause += " AND Id = "+Id.ToString();

			return clause;
		}
		#endregion

	}

	

}
