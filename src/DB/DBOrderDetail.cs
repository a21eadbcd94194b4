/*
 * Holds one order-detail row in static fields and writes it to tblOrderDetails. The static
 * constructor registers Process as the handler for command 290. Process fills the fields from a
 * token string through Parse, then either deletes the row or calls Update. Update counts matching
 * rows to choose between _Update and _Insert. WhereClause supplies the row every statement but the
 * insert targets, and all calls share the fields, the override and the hooks, so each call
 * overwrites the previous row's values. A numeric field equal to its type's MinValue is left out
 * of the SQL, and MaxValue writes a database NULL.
 */
using System;
using System.Text;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using System.Data;

namespace bravaNia.DB {

	/// <summary>
	/// Every member is static, so there is one current row per process. Callers must Parse, or set
	/// the fields, before Delete or Update, since those read whatever the fields hold at that
	/// moment.
	/// </summary>
	internal class DBOrderDetail {

		/// <summary>
		/// Optional hooks that run before and after Parse, _Update and _Insert; none runs around
		/// Delete. A hook that throws stops the step it wraps.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the default WHERE text in Delete, in the row count of
		/// Update and in _Update. It must start with a space and the WHERE keyword, because callers
		/// append it directly after the table name or SET list. _Insert never uses it.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Each numeric field has two sentinels in _Update and _Insert: MinValue leaves the column
		/// out, and MaxValue writes NULL. Example: Amount = float.MaxValue adds " Amount = ?," with
		/// a DBNull parameter.
		/// </summary>
		public static int ID;
		public static int OrderListID;
		public static int ProductID;
		public static int UnitID;
		public static int SelectedUnit;
		/// <summary>
		/// A null name leaves the column out, and the text "null" in any letter case writes NULL.
		/// </summary>
		public static string SelectedUnitName;
		public static float SelectedUnitX;
		public static float VatPer;
		public static float ProductPrice;
		public static float TotalCost;
		public static float TotalDiscount;
		public static float TotalVAT;
		public static float NetCost;
		public static float Amount;
		public static int Passive;
		
		private static string TableName = "tblOrderDetails";

		static DBOrderDetail() {
			// A static constructor runs only when the class is first used, so command 290 is in
			// the table only after some member of DBOrderDetail has been touched.
			Commands.Table.Add(290,new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// Any command number whose last digit is 2 deletes, and every other number upserts.
		/// Example: 292 % 10 == 2 deletes, while 290 or 291 goes to Update. The string is parsed in
		/// both cases, so a delete targets the ID read from it.
		/// </summary>
		public static void Process(int CommandNo, string parseString) {
			Parse(parseString);
			if (CommandNo%10 == 2) {
				Delete();
			} else {
				Update();
			}
		}

		public static void Parse(string parseString) {
			if (BeforeParse != null) {
				BeforeParse();
			}
			// Tokens are read in a fixed order that matches the field list: five ints, the unit
			// name, eight floats, then Passive. Reordering any line here shifts every later value
			// into the wrong field.
			StringTokenizer strTok = new StringTokenizer(parseString);
			ID = strTok.NextInt();
			OrderListID = strTok.NextInt();
			ProductID = strTok.NextInt();
			UnitID = strTok.NextInt();
			SelectedUnit = strTok.NextInt();
			SelectedUnitName = strTok.Next();
			SelectedUnitX = strTok.NextFloat();
			VatPer = strTok.NextFloat();
			ProductPrice = strTok.NextFloat();
			TotalCost = strTok.NextFloat();
			TotalDiscount = strTok.NextFloat();
			TotalVAT = strTok.NextFloat();
			NetCost = strTok.NextFloat();
			Amount = strTok.NextFloat();
			Passive = strTok.NextInt();
			if (AfterParse != null) {
				AfterParse();
			}
		}

		/// <summary>
		/// Removes every row matched by WhereClause. With the default clause, that is the row whose
		/// Id equals the current ID.
		/// </summary>
		public static void Delete() {
			SqlCommonCommand myCommand = null;
			try {
				myCommand = clsDB.self.sqlConnection.CreateCommand();
				myCommand.CommandType = CommandType.Text;
				StringBuilder Query = new StringBuilder(500);
				Query.Append("DELETE FROM ");
				Query.Append(TableName);
				Query.Append(DBOrderDetail.WhereClause());
				myCommand.CommandText = Query.ToString();
				myCommand.ExecuteNonQuery();
			} finally {
				if (myCommand != null) {
					myCommand.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Counts the rows that match WhereClause, then updates if any exist and inserts otherwise.
		/// The insert does not use WhereClause, so with an override set the new row is not tied to
		/// the override's condition.
		/// </summary>
		public static void Update() {
			SqlCommonCommand myCommand = null;
			try {
				myCommand = clsDB.self.sqlConnection.CreateCommand();
				myCommand.CommandType = CommandType.Text;

				StringBuilder Query = new StringBuilder(100);
				Query.Append("SELECT COUNT(*) FROM ");
				Query.Append(TableName);
				Query.Append(DBOrderDetail.WhereClause());
				myCommand.CommandText = Query.ToString();
				Object retVal = myCommand.ExecuteScalar();
				// Disposed and nulled before the branch, so it is not still held while _Update or
				// _Insert creates its own command, and the finally block does not dispose it
				// twice.
				myCommand.Dispose();
				myCommand = null;
				// A null result or a count of zero goes to _Insert.
				if(retVal != null && int.Parse(retVal.ToString())>0) {
					_Update();
				} else {
					_Insert();
				}
			} finally {
				if (myCommand != null) {
					myCommand.Dispose();
				}
			}
		}
		
		/// <summary>
		/// Builds an UPDATE whose SET list holds only the columns not at their MinValue sentinel,
		/// with one ? per column. Parameters are added in the same order as the ? marks, so a new
		/// column must add its text and its parameter in the same block. ID is in the SET list too,
		/// written with the same value the default WHERE clause filters on.
		/// </summary>
		private static void _Update() {
			if (BeforeUpdate != null) {
				BeforeUpdate();
			}
			StringBuilder Query = new StringBuilder(1000);
			SqlCommonCommand myCommand = null;
			try {
				myCommand = clsDB.self.sqlConnection.CreateCommand();
				myCommand.CommandType = CommandType.Text;
				Query.Append("UPDATE ");
				Query.Append(TableName);
				Query.Append(" SET ");
				// Counts the columns added. When it is zero, the statement is built but never run.
				int count = 0;
				if (ID != int.MinValue) {
					Query.Append(" ID = ?,");
					if (ID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = ID;					
					}
					count++;
				}
				if (OrderListID != int.MinValue) {
					Query.Append(" OrderListID = ?,");
					if (OrderListID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@OrderListID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@OrderListID",SqlDbType.Int)).Value = OrderListID;					
					}
					count++;
				}
				if (ProductID != int.MinValue) {
					Query.Append(" ProductID = ?,");
					if (ProductID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductID",SqlDbType.Int)).Value = ProductID;					
					}
					count++;
				}
				if (UnitID != int.MinValue) {
					Query.Append(" UnitID = ?,");
					if (UnitID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@UnitID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@UnitID",SqlDbType.Int)).Value = UnitID;					
					}
					count++;
				}
				if (SelectedUnit != int.MinValue) {
					Query.Append(" SelectedUnit = ?,");
					if (SelectedUnit == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = SelectedUnit;					
					}
					count++;
				}
				if (SelectedUnitName != null) {
					Query.Append(" SelectedUnitName = ?,");
					if (SelectedUnitName.ToLower().Equals("null")) {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitName",SqlDbType.NVarChar)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitName",SqlDbType.NVarChar)).Value = SelectedUnitName;					
					}
					count++;
				}
				if (SelectedUnitX != float.MinValue) {
					Query.Append(" SelectedUnitX = ?,");
					if (SelectedUnitX == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = SelectedUnitX;					
					}
					count++;
				}
				if (VatPer != float.MinValue) {
					Query.Append(" VatPer = ?,");
					if (VatPer == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = VatPer;					
					}
					count++;
				}
				if (ProductPrice != float.MinValue) {
					Query.Append(" ProductPrice = ?,");
					if (ProductPrice == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = ProductPrice;					
					}
					count++;
				}
				if (TotalCost != float.MinValue) {
					Query.Append(" TotalCost = ?,");
					if (TotalCost == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = TotalCost;					
					}
					count++;
				}
				if (TotalDiscount != float.MinValue) {
					Query.Append(" TotalDiscount = ?,");
					if (TotalDiscount == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalDiscount",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalDiscount",SqlDbType.Float)).Value = TotalDiscount;					
					}
					count++;
				}
				if (TotalVAT != float.MinValue) {
					Query.Append(" TotalVAT = ?,");
					if (TotalVAT == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalVAT",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalVAT",SqlDbType.Float)).Value = TotalVAT;					
					}
					count++;
				}
				if (NetCost != float.MinValue) {
					Query.Append(" NetCost = ?,");
					if (NetCost == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@NetCost",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@NetCost",SqlDbType.Float)).Value = NetCost;					
					}
					count++;
				}
				if (Amount != float.MinValue) {
					Query.Append(" Amount = ?,");
					if (Amount == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@Amount",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@Amount",SqlDbType.Float)).Value = Amount;					
					}
					count++;
				}
				if (Passive != int.MinValue) {
					Query.Append(" Passive = ?,");
					if (Passive == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = Passive;					
					}
					count++;
				}
				// Drops the comma after the last column. Example: with only ID = 5 and Amount = 3
				// set, the text becomes "UPDATE tblOrderDetails SET  ID = ?, Amount = ?" followed
				// by " WHERE  Id = 5". With no columns, this cuts the last space of " SET "
				// instead, which does not matter because the command is not executed.
				Query.Remove(Query.Length-1,1);
				Query.Append(DBOrderDetail.WhereClause());
				myCommand.CommandText = Query.ToString();
				if (count > 0) {
					myCommand.ExecuteNonQuery();
				}
				// Disposed and nulled here so the finally block disposes it only when an exception
				// occurs.
				myCommand.Dispose();
				myCommand = null;
			} finally {
				if (myCommand != null) {
					myCommand.Dispose();
				}
			}
			// AfterUpdate runs even when no column was written. It does not run when the statement
			// threw, since the exception leaves the method before this point.
			if (AfterUpdate != null) {
				AfterUpdate();
			}
		}

		/// <summary>
		/// Builds an INSERT with the same column choice and NULL rules as _Update: the chosen
		/// column names, then count ? marks in VALUES. Parameters are added in column order, so the
		/// names and values stay aligned only if each block adds both.
		/// </summary>
		private static void _Insert() {
			if (BeforeInsert != null) {
				BeforeInsert();
			}
			StringBuilder Query = new StringBuilder(1000);
			SqlCommonCommand myCommand = null;
			try {
				myCommand = clsDB.self.sqlConnection.CreateCommand();
		        myCommand.CommandType = CommandType.Text;
				Query.Append("INSERT INTO ");
				Query.Append(TableName);
				Query.Append(" (");
				int count = 0;
				if (ID != int.MinValue) {
					Query.Append(" ID,");
					if (ID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = ID;					
					}
					count++;
				}
				if (OrderListID != int.MinValue) {
					Query.Append(" OrderListID,");
					if (OrderListID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@OrderListID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@OrderListID",SqlDbType.Int)).Value = OrderListID;					
					}
					count++;
				}
				if (ProductID != int.MinValue) {
					Query.Append(" ProductID,");
					if (ProductID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductID",SqlDbType.Int)).Value = ProductID;					
					}
					count++;
				}
				if (UnitID != int.MinValue) {
					Query.Append(" UnitID,");
					if (UnitID == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@UnitID",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@UnitID",SqlDbType.Int)).Value = UnitID;					
					}
					count++;
				}
				if (SelectedUnit != int.MinValue) {
					Query.Append(" SelectedUnit,");
					if (SelectedUnit == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = SelectedUnit;					
					}
					count++;
				}
				if (SelectedUnitName != null) {
					Query.Append(" SelectedUnitName,");
					if (SelectedUnitName.ToLower().Equals("null")) {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitName",SqlDbType.NVarChar)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitName",SqlDbType.NVarChar)).Value = SelectedUnitName;					
					}
					count++;
				}
				if (SelectedUnitX != float.MinValue) {
					Query.Append(" SelectedUnitX,");
					if (SelectedUnitX == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = SelectedUnitX;					
					}
					count++;
				}
				if (VatPer != float.MinValue) {
					Query.Append(" VatPer,");
					if (VatPer == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = VatPer;					
					}
					count++;
				}
				if (ProductPrice != float.MinValue) {
					Query.Append(" ProductPrice,");
					if (ProductPrice == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = ProductPrice;					
					}
					count++;
				}
				if (TotalCost != float.MinValue) {
					Query.Append(" TotalCost,");
					if (TotalCost == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = TotalCost;					
					}
					count++;
				}
				if (TotalDiscount != float.MinValue) {
					Query.Append(" TotalDiscount,");
					if (TotalDiscount == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalDiscount",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalDiscount",SqlDbType.Float)).Value = TotalDiscount;					
					}
					count++;
				}
				if (TotalVAT != float.MinValue) {
					Query.Append(" TotalVAT,");
					if (TotalVAT == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalVAT",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@TotalVAT",SqlDbType.Float)).Value = TotalVAT;					
					}
					count++;
				}
				if (NetCost != float.MinValue) {
					Query.Append(" NetCost,");
					if (NetCost == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@NetCost",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@NetCost",SqlDbType.Float)).Value = NetCost;					
					}
					count++;
				}
				if (Amount != float.MinValue) {
					Query.Append(" Amount,");
					if (Amount == float.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@Amount",SqlDbType.Float)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@Amount",SqlDbType.Float)).Value = Amount;					
					}
					count++;
				}
				if (Passive != int.MinValue) {
					Query.Append(" Passive,");
					if (Passive == int.MaxValue) {
						myCommand.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;					
					} else {
						myCommand.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = Passive;					
					}
					count++;
				}
				// Drops the comma after the last column name, writes one "?," per column, then
				// drops the last comma. Example: with ID and Amount set, the text is "INSERT INTO
				// tblOrderDetails ( ID, Amount) VALUES (?,?)".
				Query.Remove(Query.Length-1,1);
				Query.Append(") VALUES (");
				for (int i=0; i<count; i++) {
					Query.Append("?,");
				}
				Query.Remove(Query.Length-1,1);
				Query.Append(")");
				myCommand.CommandText = Query.ToString();
				// With no columns the text is not a valid statement, so it runs only when count is
				// above zero. AfterInsert still runs in that case.
				if (count > 0) {
					myCommand.ExecuteNonQuery();
				}
				myCommand.Dispose();
				myCommand = null;
			} finally {
				if (myCommand != null) {
					myCommand.Dispose();
				}
			}
			if (AfterInsert != null) {
				AfterInsert();
			}
		}
		
		/// <summary>
		/// Returns the override's text when one is set. Otherwise it returns " WHERE  Id = " plus
		/// the current ID as a number, so ID = 7 gives " WHERE  Id = 7".
		/// </summary>
		public static string WhereClause() {
			if (WhereClauseOverride != null) {
				return WhereClauseOverride();
			}
			string sParm = " WHERE " + " Id = " + ID;
			return sParm;
		}
	}

}
