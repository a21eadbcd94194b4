/*
 * Maps one tblPriceList row onto a set of static fields and writes it to the database from a
 * single delimited command string. Process is registered under command number 110 when the class
 * is first used. It calls Parse to fill every field from the string, then either deletes the
 * matching row or upserts it. The upsert counts rows matching WhereClause and picks _Update or
 * _Insert, each of which builds parameterised SQL only from fields that are not at a skip
 * sentinel. All methods share the same static fields and connection, so Parse must run before any
 * write, and each new Parse replaces the previous row's values.
 */
using System;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	/// <summary>
	/// Every member shown is static, so there is one current row at a time, held in the fields
	/// below and shared by all callers.
	/// </summary>
	class DBPriceList
	{
		/// <summary>
		/// Optional parameterless hooks, each invoked only when non-null. Before/AfterParse wrap
		/// token reading, and Before/AfterUpdate and Before/AfterInsert wrap the chosen write;
		/// Delete calls none of them.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its return value replaces the whole WHERE text for Delete, for the existence
		/// count in Update and for _Update. It is appended directly after the table name or SET
		/// list, so it must supply its own leading space and WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Column values for the current row. In the write methods, an int or float equal to its
		/// MinValue, a DateTime equal to DateTime.MinValue, or a null string leaves the column out.
		/// MaxValue, DateTime.MaxValue, or a string equal to "null" in any letter case writes SQL
		/// NULL; anything else is written as is.
		/// </summary>
		public static int ID;
		public static int ProductID;
		public static string Pattern1;
		public static string Pattern2;
		/// <summary>
		/// Price is held and sent as text with NVarChar type, so no numeric conversion or rounding
		/// happens in this class.
		/// </summary>
		public static string Price;
		public static DateTime BeginDate;
		public static DateTime EndDate;
		public static int Passive;
		public static int CurrencyId;
		public static int PaytermId;
		public static int VatIncluded;
		public static float VatAmount;
		public static float VatAmountPart1;
		public static float VatAmountPart2;
		public static string Pattern3;
		public static int VatID;
		public static string Pattern4;
		public static string Pattern5;
		public static string Pattern6;
		public static string Pattern7;
		public static float PriceModifyDownLimit;
		public static float PriceModifyUpLimit;
		public static int CompanyID;
		/// <summary>
		/// Used by every statement built here, so all reads and writes target the same table.
		/// </summary>
		private static string TableName = "tblPriceList";

		/// <summary>
		/// A static constructor runs once, before the first access to any static member, so the
		/// handler is only registered after something first touches this class.
		/// </summary>
		static DBPriceList()
		{
			Commands.Table.Add(110, new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// Entry point stored in Commands.Table; it always parses before writing, because both
		/// write paths read the fields Parse sets, including ID for the default WHERE clause.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// Dispatches on the last decimal digit: 112 % 10 is 2, so it deletes, while 110 % 10
			// is 0, so it upserts.
			if(CommandNo % 10 == 2)
			{
				Delete();
			}
			else
			{
				Update();
			}
		}

		/// <summary>
		/// Reads 23 tokens in a fixed order, one per field, so the sending side must emit them in
		/// exactly this sequence; each field's type decides which tokenizer call reads it.
		/// </summary>
		public static void Parse(string parseString)
		{
			// Runs before any field changes, so a handler still sees the previous row's values.
			if(BeforeParse != null) BeforeParse();

			// Skip and NULL sentinels reach the write methods only through the values this
			// tokenizer returns, which is how a sender omits a column or requests NULL.
			StringTokenizer st = new StringTokenizer(parseString);
			ID = st.NextInt();
			ProductID = st.NextInt();
			Pattern1 = st.Next();
			Pattern2 = st.Next();
			Price = st.Next();
			BeginDate = st.NextDateTime();
			EndDate = st.NextDateTime();
			Passive = st.NextInt();
			CurrencyId = st.NextInt();
			PaytermId = st.NextInt();
			VatIncluded = st.NextInt();
			VatAmount = st.NextFloat();
			VatAmountPart1 = st.NextFloat();
			VatAmountPart2 = st.NextFloat();
			Pattern3 = st.Next();
			VatID = st.NextInt();
			Pattern4 = st.Next();
			Pattern5 = st.Next();
			Pattern6 = st.Next();
			Pattern7 = st.Next();
			PriceModifyDownLimit = st.NextFloat();
			PriceModifyUpLimit = st.NextFloat();
			CompanyID = st.NextInt();

			// Runs after every field is set, so a handler can adjust values before Process issues
			// the write.
			if(AfterParse != null) AfterParse();
		}

		/// <summary>
		/// Deletes every row matching WhereClause, by default the row whose Id equals the parsed
		/// ID. No parameters are added because the ID is formatted into the text.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand objCommand = null;
			try 
			{
				objCommand = clsDB.self.sqlConnection.CreateCommand();
				objCommand.CommandType = System.Data.CommandType.Text;
				StringBuilder sqlStr = new StringBuilder(500);
				sqlStr.Append("DELETE FROM ");
				sqlStr.Append(TableName);
				sqlStr.Append(WhereClause());
				objCommand.CommandText = sqlStr.ToString();
				objCommand.ExecuteNonQuery();
			}
			finally
			{
				// Disposes the command even when ExecuteNonQuery throws; the exception still
				// propagates to the caller.
				if(objCommand != null)
					objCommand.Dispose();
			}
		}

		/// <summary>
		/// Upserts. A COUNT(*) over the same WHERE clause used by _Update decides the path: a count
		/// of 1 or more updates, and 0 inserts.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand objCommand = null;
			try 
			{
				objCommand = clsDB.self.sqlConnection.CreateCommand();
				objCommand.CommandType = System.Data.CommandType.Text;
				StringBuilder sqlStr = new StringBuilder(100);
				sqlStr.Append("SELECT COUNT(*) FROM ");
				sqlStr.Append(TableName);
				sqlStr.Append(WhereClause());
				objCommand.CommandText = sqlStr.ToString();
				// The scalar is the number of matching rows, read back as an object.
				object obj = objCommand.ExecuteScalar();
				// The count command is disposed and nulled before the write, so only one command
				// from this method is open at a time and the finally block does not dispose it a
				// second time.
				objCommand.Dispose();
				objCommand = null;

				// A null scalar is treated like zero and leads to an insert. A non-null result is
				// parsed from its string form; for example, a count of 3 becomes "3", then 3,
				// which is > 0.
				if(obj != null && int.Parse(obj.ToString()) > 0)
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
				if(objCommand != null)
					objCommand.Dispose();
			}
		}

		/// <summary>
		/// Builds UPDATE tblPriceList SET col = ?, ... with one entry per field not at its skip
		/// sentinel. A parameter is added for each entry in the same order as its ? marker, and i
		/// counts the entries.
		/// </summary>
		private static void _Update()
		{
			// Called before the SQL is built, so a handler that changes the static fields changes
			// what is written.
			if(BeforeUpdate != null) BeforeUpdate();
			// The builder and parameter list grow together; reordering or adding a column block
			// must keep the SET text and the parameter order in step.
			StringBuilder sqlStr = new StringBuilder(1000);
			SqlCommonCommand objCommand = null;
			try
			{
				objCommand = clsDB.self.sqlConnection.CreateCommand();
				objCommand.CommandType = System.Data.CommandType.Text;

				sqlStr.Append("UPDATE ");
				sqlStr.Append(TableName);
				sqlStr.Append(" SET ");

				int i = 0;

				// ID is also placed in the SET list when present, so with the default WHERE it is
				// set to the same value it is matched by.
				if(ID != int.MinValue)
				{
					sqlStr.Append(" ID = ?,");
					if(ID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
					}
					i++;
				}
				if(ProductID != int.MinValue)
				{
					sqlStr.Append(" ProductID = ?,");
					if(ProductID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ProductID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ProductID", System.Data.SqlDbType.Int)).Value = ProductID;
					}
					i++;
				}
				if(Pattern1 != null)
				{
					sqlStr.Append(" Pattern1 = ?,");
					// ToLower makes "NULL", "Null" or "null" all write NULL instead of the literal
					// text.
					if(Pattern1.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = Pattern1;
					}
					i++;
				}
				if(Pattern2 != null)
				{
					sqlStr.Append(" Pattern2 = ?,");
					if(Pattern2.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = Pattern2;
					}
					i++;
				}
				if(Price != null)
				{
					sqlStr.Append(" Price = ?,");
					if(Price.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Price", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Price", System.Data.SqlDbType.NVarChar)).Value = Price;
					}
					i++;
				}
				// Dates follow the same pattern as ints: DateTime.MinValue skips the column and
				// DateTime.MaxValue writes NULL.
				if(BeginDate != DateTime.MinValue)
				{
					sqlStr.Append(" BeginDate = ?,");
					if(BeginDate == DateTime.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = BeginDate;
					}
					i++;
				}
				if(EndDate != DateTime.MinValue)
				{
					sqlStr.Append(" EndDate = ?,");
					if(EndDate == DateTime.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = EndDate;
					}
					i++;
				}
				if(Passive != int.MinValue)
				{
					sqlStr.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
					}
					i++;
				}
				if(CurrencyId != int.MinValue)
				{
					sqlStr.Append(" CurrencyId = ?,");
					if(CurrencyId == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CurrencyId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CurrencyId", System.Data.SqlDbType.Int)).Value = CurrencyId;
					}
					i++;
				}
				if(PaytermId != int.MinValue)
				{
					sqlStr.Append(" PaytermId = ?,");
					if(PaytermId == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PaytermId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PaytermId", System.Data.SqlDbType.Int)).Value = PaytermId;
					}
					i++;
				}
				if(VatIncluded != int.MinValue)
				{
					sqlStr.Append(" VatIncluded = ?,");
					if(VatIncluded == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatIncluded", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatIncluded", System.Data.SqlDbType.Int)).Value = VatIncluded;
					}
					i++;
				}
				// Float sentinels are compared exactly, so only a value equal to float.MinValue or
				// float.MaxValue triggers a skip or NULL.
				if(VatAmount != float.MinValue)
				{
					sqlStr.Append(" VatAmount = ?,");
					if(VatAmount == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmount", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmount", System.Data.SqlDbType.Float)).Value = VatAmount;
					}
					i++;
				}
				if(VatAmountPart1 != float.MinValue)
				{
					sqlStr.Append(" VatAmountPart1 = ?,");
					if(VatAmountPart1 == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart1", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart1", System.Data.SqlDbType.Float)).Value = VatAmountPart1;
					}
					i++;
				}
				if(VatAmountPart2 != float.MinValue)
				{
					sqlStr.Append(" VatAmountPart2 = ?,");
					if(VatAmountPart2 == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart2", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart2", System.Data.SqlDbType.Float)).Value = VatAmountPart2;
					}
					i++;
				}
				if(Pattern3 != null)
				{
					sqlStr.Append(" Pattern3 = ?,");
					if(Pattern3.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = Pattern3;
					}
					i++;
				}
				if(VatID != int.MinValue)
				{
					sqlStr.Append(" VatID = ?,");
					if(VatID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatID", System.Data.SqlDbType.Int)).Value = VatID;
					}
					i++;
				}
				if(Pattern4 != null)
				{
					sqlStr.Append(" Pattern4 = ?,");
					if(Pattern4.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern4", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern4", System.Data.SqlDbType.NVarChar)).Value = Pattern4;
					}
					i++;
				}
				if(Pattern5 != null)
				{
					sqlStr.Append(" Pattern5 = ?,");
					if(Pattern5.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern5", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern5", System.Data.SqlDbType.NVarChar)).Value = Pattern5;
					}
					i++;
				}
				if(Pattern6 != null)
				{
					sqlStr.Append(" Pattern6 = ?,");
					if(Pattern6.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern6", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern6", System.Data.SqlDbType.NVarChar)).Value = Pattern6;
					}
					i++;
				}
				if(Pattern7 != null)
				{
					sqlStr.Append(" Pattern7 = ?,");
					if(Pattern7.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern7", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern7", System.Data.SqlDbType.NVarChar)).Value = Pattern7;
					}
					i++;
				}
				if(PriceModifyDownLimit != float.MinValue)
				{
					sqlStr.Append(" PriceModifyDownLimit = ?,");
					if(PriceModifyDownLimit == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyDownLimit", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyDownLimit", System.Data.SqlDbType.Float)).Value = PriceModifyDownLimit;
					}
					i++;
				}
				if(PriceModifyUpLimit != float.MinValue)
				{
					sqlStr.Append(" PriceModifyUpLimit = ?,");
					if(PriceModifyUpLimit == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyUpLimit", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyUpLimit", System.Data.SqlDbType.Float)).Value = PriceModifyUpLimit;
					}
					i++;
				}
				if(CompanyID != int.MinValue)
				{
					sqlStr.Append(" CompanyID = ?,");
					if(CompanyID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CompanyID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CompanyID", System.Data.SqlDbType.Int)).Value = CompanyID;
					}
					i++;
				}
				// Drops the last character, normally the comma after the final entry: " Price =
				// ?," ends as " Price = ?". With no entries it removes the space after SET
				// instead, but the statement is then not run.
				sqlStr.Remove(sqlStr.Length - 1,1);
				// The WHERE clause is appended after the SET list, so the same ID that was written
				// into SET also picks the row by default.
				sqlStr.Append(WhereClause());

				objCommand.CommandText = sqlStr.ToString();
				// With no columns to set, nothing is executed, yet AfterUpdate still runs below.
				if(i > 0) objCommand.ExecuteNonQuery();

				// Disposing and nulling here keeps the finally block from disposing the command
				// twice on the normal path.
				objCommand.Dispose();
				objCommand = null;
			}
			finally
			{
				if(objCommand != null)
					objCommand.Dispose();
			}
			// Reached only when the write did not throw; it also runs when i was 0 and nothing was
			// sent.
			if(AfterUpdate != null) AfterUpdate();
		}

		/// <summary>
		/// Builds INSERT INTO tblPriceList (cols) VALUES (?, ...) with the same skip and NULL
		/// sentinels as _Update, so the column list, parameter list and marker count stay equal in
		/// length and order.
		/// </summary>
		private static void _Insert()
		{
			// Called before the SQL is built, so a handler can still change which columns are
			// included.
			if(BeforeInsert != null) BeforeInsert();
			StringBuilder sqlStr = new StringBuilder(1000);
			SqlCommonCommand objCommand = null;
			try
			{
				objCommand = clsDB.self.sqlConnection.CreateCommand();
				objCommand.CommandType = System.Data.CommandType.Text;

				sqlStr.Append("INSERT INTO ");
				sqlStr.Append(TableName);
				sqlStr.Append(" (");

				int i = 0;

				// ID goes into the column list like any other field and is left out only when it
				// is int.MinValue.
				if(ID != int.MinValue)
				{
					sqlStr.Append(" ID,");
					if(ID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
					}
					i++;
				}
				if(ProductID != int.MinValue)
				{
					sqlStr.Append(" ProductID,");
					if(ProductID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ProductID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@ProductID", System.Data.SqlDbType.Int)).Value = ProductID;
					}
					i++;
				}
				if(Pattern1 != null)
				{
					sqlStr.Append(" Pattern1,");
					if(Pattern1.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern1", System.Data.SqlDbType.NVarChar)).Value = Pattern1;
					}
					i++;
				}
				if(Pattern2 != null)
				{
					sqlStr.Append(" Pattern2,");
					if(Pattern2.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern2", System.Data.SqlDbType.NVarChar)).Value = Pattern2;
					}
					i++;
				}
				if(Price != null)
				{
					sqlStr.Append(" Price,");
					if(Price.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Price", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Price", System.Data.SqlDbType.NVarChar)).Value = Price;
					}
					i++;
				}
				if(BeginDate != DateTime.MinValue)
				{
					sqlStr.Append(" BeginDate,");
					if(BeginDate == DateTime.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = BeginDate;
					}
					i++;
				}
				if(EndDate != DateTime.MinValue)
				{
					sqlStr.Append(" EndDate,");
					if(EndDate == DateTime.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = EndDate;
					}
					i++;
				}
				if(Passive != int.MinValue)
				{
					sqlStr.Append(" Passive,");
					if(Passive == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
					}
					i++;
				}
				if(CurrencyId != int.MinValue)
				{
					sqlStr.Append(" CurrencyId,");
					if(CurrencyId == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CurrencyId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CurrencyId", System.Data.SqlDbType.Int)).Value = CurrencyId;
					}
					i++;
				}
				if(PaytermId != int.MinValue)
				{
					sqlStr.Append(" PaytermId,");
					if(PaytermId == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PaytermId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PaytermId", System.Data.SqlDbType.Int)).Value = PaytermId;
					}
					i++;
				}
				if(VatIncluded != int.MinValue)
				{
					sqlStr.Append(" VatIncluded,");
					if(VatIncluded == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatIncluded", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatIncluded", System.Data.SqlDbType.Int)).Value = VatIncluded;
					}
					i++;
				}
				if(VatAmount != float.MinValue)
				{
					sqlStr.Append(" VatAmount,");
					if(VatAmount == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmount", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmount", System.Data.SqlDbType.Float)).Value = VatAmount;
					}
					i++;
				}
				if(VatAmountPart1 != float.MinValue)
				{
					sqlStr.Append(" VatAmountPart1,");
					if(VatAmountPart1 == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart1", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart1", System.Data.SqlDbType.Float)).Value = VatAmountPart1;
					}
					i++;
				}
				if(VatAmountPart2 != float.MinValue)
				{
					sqlStr.Append(" VatAmountPart2,");
					if(VatAmountPart2 == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart2", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatAmountPart2", System.Data.SqlDbType.Float)).Value = VatAmountPart2;
					}
					i++;
				}
				if(Pattern3 != null)
				{
					sqlStr.Append(" Pattern3,");
					if(Pattern3.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern3", System.Data.SqlDbType.NVarChar)).Value = Pattern3;
					}
					i++;
				}
				if(VatID != int.MinValue)
				{
					sqlStr.Append(" VatID,");
					if(VatID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@VatID", System.Data.SqlDbType.Int)).Value = VatID;
					}
					i++;
				}
				if(Pattern4 != null)
				{
					sqlStr.Append(" Pattern4,");
					if(Pattern4.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern4", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern4", System.Data.SqlDbType.NVarChar)).Value = Pattern4;
					}
					i++;
				}
				if(Pattern5 != null)
				{
					sqlStr.Append(" Pattern5,");
					if(Pattern5.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern5", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern5", System.Data.SqlDbType.NVarChar)).Value = Pattern5;
					}
					i++;
				}
				if(Pattern6 != null)
				{
					sqlStr.Append(" Pattern6,");
					if(Pattern6.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern6", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern6", System.Data.SqlDbType.NVarChar)).Value = Pattern6;
					}
					i++;
				}
				if(Pattern7 != null)
				{
					sqlStr.Append(" Pattern7,");
					if(Pattern7.ToLower().Equals("null"))
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern7", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@Pattern7", System.Data.SqlDbType.NVarChar)).Value = Pattern7;
					}
					i++;
				}
				if(PriceModifyDownLimit != float.MinValue)
				{
					sqlStr.Append(" PriceModifyDownLimit,");
					if(PriceModifyDownLimit == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyDownLimit", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyDownLimit", System.Data.SqlDbType.Float)).Value = PriceModifyDownLimit;
					}
					i++;
				}
				if(PriceModifyUpLimit != float.MinValue)
				{
					sqlStr.Append(" PriceModifyUpLimit,");
					if(PriceModifyUpLimit == float.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyUpLimit", System.Data.SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@PriceModifyUpLimit", System.Data.SqlDbType.Float)).Value = PriceModifyUpLimit;
					}
					i++;
				}
				if(CompanyID != int.MinValue)
				{
					sqlStr.Append(" CompanyID,");
					if(CompanyID == int.MaxValue)
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CompanyID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						objCommand.Parameters.Add(new SqlCommonParameter("@CompanyID", System.Data.SqlDbType.Int)).Value = CompanyID;
					}
					i++;
				}
				// Removes the trailing comma after the last column name before the VALUES list
				// starts.
				sqlStr.Remove(sqlStr.Length - 1,1);
				sqlStr.Append(") VALUES (");
				// Writes one ? per counted column; with i = 3 this yields "?,?,?," before the next
				// step trims it to "?,?,?".
				for(int j = 0; j < i; j++)
				{
					sqlStr.Append("?,");
				}
				sqlStr.Remove(sqlStr.Length - 1,1);
				// Closes the VALUES list, giving for example INSERT INTO tblPriceList ( ID,
				// ProductID, Price) VALUES (?,?,?).
				sqlStr.Append(")");

				objCommand.CommandText = sqlStr.ToString();
				// With no columns counted, the malformed text is never executed, but AfterInsert
				// still runs.
				if(i > 0) objCommand.ExecuteNonQuery();

				objCommand.Dispose();
				objCommand = null;
			}
			finally
			{
				if(objCommand != null)
					objCommand.Dispose();
			}
			// Reached only when the insert did not throw.
			if(AfterInsert != null) AfterInsert();
		}

		/// <summary>
		/// Returns the override's text if one is set. Otherwise it builds " WHERE  Id = " plus ID,
		/// so ID 42 gives " WHERE  Id = 42". The ID is formatted into the SQL rather than bound as
		/// a parameter, and this clause is shared by Delete, Update and _Update.
		/// </summary>
		public static string WhereClause()
		{
			if(WhereClauseOverride != null) return WhereClauseOverride();
			string strWhere = " WHERE " + " Id = " + ID;
			return strWhere;
		}
	}
}
