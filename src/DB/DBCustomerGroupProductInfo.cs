/*
 * Keeps one row of the tblCustomerGroupProductInfo table in static fields and writes it to the
 * database on command. The static constructor registers Process under command number 1820. Process
 * fills the fields from a delimited string with Parse. It then deletes the row, or upserts it by
 * counting rows that match WhereClause and calling _Update or _Insert. All methods share the
 * static fields and the one connection on clsDB.self, so Parse must run before any write, and
 * calls must not overlap. Optional hooks let other code run around parsing, updating and
 * inserting.
 */
using System;
using System.Text;
using System.Data;
namespace bravaNia.DB
{
	internal class DBCustomerGroupProductInfo
	{
		/// <summary>
		/// Optional callbacks, each invoked with no arguments when not null. Delete has no hooks.
		/// The after-hooks run only if the statement step finishes without throwing, because they
		/// sit after the finally block.
		/// </summary>
		public static DBEventHandler BeforeParse = null, AfterParse = null, BeforeUpdate = null, AfterUpdate = null, BeforeInsert = null, AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the default Id-based condition in every DELETE, COUNT and
		/// UPDATE. It must return text that starts with a space and the WHERE keyword, since it is
		/// appended straight after the table name.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		/// <summary>
		/// Column values for the current row, overwritten by each Parse. In _Update and _Insert,
		/// the MinValue of each type (or null for strings) leaves the column out. MaxValue (or the
		/// text "null" in any case) writes a database NULL. The initial 0 is not a sentinel, so an
		/// unparsed 0 would be written.
		/// </summary>
		public static int Id = 0;
		public static int CustomerGroupId = 0;
		public static int ProductId = 0;
		public static string FontColor = null;
		public static string RowColor = null;
		public static DateTime CalculationDate = DateTime.MinValue;
		public static int DisplayOrder = 0;
		public static DateTime InsertDate = DateTime.MinValue;
		public static int Passive = 0;
		public static float StockBaseLimit = 0;
		public static int DefaultPaytermId = 0;
		public static int ProductGroupId = 0;
		public static string CustomerProductExtCode = null;

		/// <summary>
		/// Every statement built here targets this table name.
		/// </summary>
		private static string TableName = "tblCustomerGroupProductInfo";
		static DBCustomerGroupProductInfo()
		{
			// Registers Process in the shared command table under key 1820. Registration happens
			// only when the type's static constructor runs.
			Commands.Table.Add(1820, new DBProcessEventHandler(Process));
		}
		/// <summary>
		/// Parses first, so Delete and Update act on the newly parsed values. The last decimal
		/// digit of the command number picks the action. For example, 1822 % 10 == 2 deletes, while
		/// 1820 or 1821 falls through to the upsert.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);

			if (CommandNo % 10 == 2)
				Delete();
			else
				Update();
		}
		/// <summary>
		/// Reads tokens strictly in column order: Id, CustomerGroupId, ProductId, FontColor,
		/// RowColor, CalculationDate, DisplayOrder, InsertDate, Passive, StockBaseLimit,
		/// DefaultPaytermId, ProductGroupId, CustomerProductExtCode. Senders must emit the fields
		/// in that same order. BeforeParse runs before any field changes, and AfterParse runs after
		/// all thirteen are set.
		/// </summary>
		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();
			Utils.StringTokenizer st = new Utils.StringTokenizer(parseString);
			Id = st.NextInt();
			CustomerGroupId = st.NextInt();
			ProductId = st.NextInt();
			FontColor = st.Next();
			RowColor = st.Next();
			CalculationDate = st.NextDateTime();
			DisplayOrder = st.NextInt();
			InsertDate = st.NextDateTime();
			Passive = st.NextInt();
			StockBaseLimit = st.NextFloat();
			DefaultPaytermId = st.NextInt();
			ProductGroupId = st.NextInt();
			CustomerProductExtCode = st.Next();
			if (AfterParse != null)
				AfterParse();
		}
		/// <summary>
		/// Removes every row matched by WhereClause. By default that is the row with the current
		/// Id, or whatever WhereClauseOverride returns.
		/// </summary>
		public static void Delete()
		{
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder sb = new StringBuilder(500);
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());
				cmd.CommandText = sb.ToString();
				// The finally block disposes the command even if execution throws.
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}
		/// <summary>
		/// Upsert: counts rows that match WhereClause, then updates when at least one exists and
		/// inserts otherwise.
		/// </summary>
		public static void Update()
		{
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder sb = new StringBuilder(100);
				sb.Append("SELECT COUNT(*) FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());
				cmd.CommandText = sb.ToString();
				object retval = cmd.ExecuteScalar();
				// The counting command is disposed and nulled before the update or insert runs.
				// Each of those creates its own command, and the null keeps the finally block from
				// disposing this one a second time.
				cmd.Dispose();
				cmd = null;
				// A null scalar, or a count of 0, leads to an insert. For example, a result of "3"
				// parses to 3 > 0 and leads to an update.
				if (retval != null && int.Parse(retval.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}
		/// <summary>
		/// Builds "UPDATE table SET col = ?, ..." from only the fields that are not at their
		/// MinValue sentinel. Parameters are added in the same order as the '?' placeholders. The
		/// placeholders are positional, so reordering one block without the other would bind values
		/// to the wrong columns.
		/// </summary>
		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();
			StringBuilder sb = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				sb.Append("UPDATE ");
				sb.Append(TableName);
				sb.Append(" SET ");
				int count = 0;
				// Id is also written into SET, so an override WHERE clause that matches a
				// different row would change that row's Id.
				if (Id != int.MinValue)
				{
					sb.Append(" Id = ?,");
					if (Id == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Id", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Id", SqlDbType.Int)).Value = Id;
					count++;
				}
				if (CustomerGroupId != int.MinValue)
				{
					sb.Append(" CustomerGroupId = ?,");
					if (CustomerGroupId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerGroupId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerGroupId", SqlDbType.Int)).Value = CustomerGroupId;
					count++;
				}
				if (ProductId != int.MinValue)
				{
					sb.Append(" ProductId = ?,");
					if (ProductId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductId", SqlDbType.Int)).Value = ProductId;
					count++;
				}
				// For strings, null skips the column, and the literal text "null" (compared after
				// ToLower) stores a database NULL.
				if (FontColor != null)
				{
					sb.Append(" FontColor = ?,");
					if (FontColor.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@FontColor", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@FontColor", SqlDbType.NVarChar)).Value = FontColor;
					count++;
				}
				if (RowColor != null)
				{
					sb.Append(" RowColor = ?,");
					if (RowColor.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RowColor", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RowColor", SqlDbType.NVarChar)).Value = RowColor;
					count++;
				}
				// Dates follow the same rule with DateTime.MinValue and MaxValue as the skip and
				// NULL markers.
				if (CalculationDate != DateTime.MinValue)
				{
					sb.Append(" CalculationDate = ?,");
					if (CalculationDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CalculationDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CalculationDate", SqlDbType.DateTime)).Value = CalculationDate;
					count++;
				}
				if (DisplayOrder != int.MinValue)
				{
					sb.Append(" DisplayOrder = ?,");
					if (DisplayOrder == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					count++;
				}
				if (InsertDate != DateTime.MinValue)
				{
					sb.Append(" InsertDate = ?,");
					if (InsertDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@InsertDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@InsertDate", SqlDbType.DateTime)).Value = InsertDate;
					count++;
				}
				if (Passive != int.MinValue)
				{
					sb.Append(" Passive = ?,");
					if (Passive == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					count++;
				}
				// The float sentinels use exact equality, so only float.MinValue skips the column
				// and only float.MaxValue writes NULL.
				if (StockBaseLimit != float.MinValue)
				{
					sb.Append(" StockBaseLimit = ?,");
					if (StockBaseLimit == float.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@StockBaseLimit", SqlDbType.Float)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@StockBaseLimit", SqlDbType.Float)).Value = StockBaseLimit;
					count++;
				}
				if (DefaultPaytermId != int.MinValue)
				{
					sb.Append(" DefaultPaytermId = ?,");
					if (DefaultPaytermId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DefaultPaytermId;
					count++;
				}
				if (ProductGroupId != int.MinValue)
				{
					sb.Append(" ProductGroupId = ?,");
					if (ProductGroupId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductGroupId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductGroupId", SqlDbType.Int)).Value = ProductGroupId;
					count++;
				}
				if (CustomerProductExtCode != null)
				{
					sb.Append(" CustomerProductExtCode = ?,");
					if (CustomerProductExtCode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerProductExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerProductExtCode", SqlDbType.NVarChar)).Value = CustomerProductExtCode;
					count++;
				}

				// Drops the trailing comma left by the last "col = ?," entry before the WHERE
				// clause is appended. With no columns it instead drops the space after SET, but
				// the count guard below keeps that text from being run.
				sb.Remove(sb.Length - 1, 1);
				sb.Append(WhereClause());

				cmd.CommandText = sb.ToString();
				// Nothing executes when every field was a skip sentinel. AfterUpdate still runs
				// afterwards in that case.
				if (count > 0)
					cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			if (AfterUpdate != null)
				AfterUpdate();
		}
		/// <summary>
		/// Builds "INSERT INTO table ( col, ... ) VALUES (?, ...)" from the same skip and NULL
		/// sentinel rules as _Update. Columns and parameters are added in the same order.
		/// </summary>
		private static void _Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert();
			StringBuilder sb = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{

				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				sb.Append("INSERT INTO ");
				sb.Append(TableName);
				sb.Append(" (");
				int count = 0;
				// Id is inserted explicitly when present, so the value comes from the parsed
				// string rather than being generated here.
				if (Id != int.MinValue)
				{
					sb.Append(" Id,");
					if (Id == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Id", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Id", SqlDbType.Int)).Value = Id;
					count++;
				}
				if (CustomerGroupId != int.MinValue)
				{
					sb.Append(" CustomerGroupId,");
					if (CustomerGroupId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerGroupId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerGroupId", SqlDbType.Int)).Value = CustomerGroupId;
					count++;
				}
				if (ProductId != int.MinValue)
				{
					sb.Append(" ProductId,");
					if (ProductId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductId", SqlDbType.Int)).Value = ProductId;
					count++;
				}
				if (FontColor != null)
				{
					sb.Append(" FontColor,");
					if (FontColor.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@FontColor", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@FontColor", SqlDbType.NVarChar)).Value = FontColor;
					count++;
				}
				if (RowColor != null)
				{
					sb.Append(" RowColor,");
					if (RowColor.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RowColor", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@RowColor", SqlDbType.NVarChar)).Value = RowColor;
					count++;
				}
				if (CalculationDate != DateTime.MinValue)
				{
					sb.Append(" CalculationDate,");
					if (CalculationDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CalculationDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CalculationDate", SqlDbType.DateTime)).Value = CalculationDate;
					count++;
				}
				if (DisplayOrder != int.MinValue)
				{
					sb.Append(" DisplayOrder,");
					if (DisplayOrder == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					count++;
				}
				if (InsertDate != DateTime.MinValue)
				{
					sb.Append(" InsertDate,");
					if (InsertDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@InsertDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@InsertDate", SqlDbType.DateTime)).Value = InsertDate;
					count++;
				}
				if (Passive != int.MinValue)
				{
					sb.Append(" Passive,");
					if (Passive == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					count++;
				}
				if (StockBaseLimit != float.MinValue)
				{
					sb.Append(" StockBaseLimit,");
					if (StockBaseLimit == float.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@StockBaseLimit", SqlDbType.Float)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@StockBaseLimit", SqlDbType.Float)).Value = StockBaseLimit;
					count++;
				}
				if (DefaultPaytermId != int.MinValue)
				{
					sb.Append(" DefaultPaytermId,");
					if (DefaultPaytermId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DefaultPaytermId;
					count++;
				}
				if (ProductGroupId != int.MinValue)
				{
					sb.Append(" ProductGroupId,");
					if (ProductGroupId == int.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductGroupId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ProductGroupId", SqlDbType.Int)).Value = ProductGroupId;
					count++;
				}
				if (CustomerProductExtCode != null)
				{
					sb.Append(" CustomerProductExtCode,");
					if (CustomerProductExtCode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerProductExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CustomerProductExtCode", SqlDbType.NVarChar)).Value = CustomerProductExtCode;
					count++;
				}

				// Removes the trailing comma after the last column name.
				sb.Remove(sb.Length - 1, 1);
				sb.Append(") VALUES (");

				// Writes one placeholder per included column. For example, count 3 gives "?,?,?,"
				// and the Remove below trims it to "?,?,?".
				for (int i = 0; i < count; i++)
					sb.Append("?,");
				sb.Remove(sb.Length - 1, 1);
				sb.Append(")");

				cmd.CommandText = sb.ToString();
				// With zero columns the statement text is incomplete, so it runs only when at
				// least one column was added.
				if (count > 0)
					cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			if (AfterInsert != null)
				AfterInsert();
		}
		/// <summary>
		/// Returns the override's text when one is set. Otherwise it returns " WHERE 1 = 1 AND Id =
		/// &lt;Id&gt;" with the Id written as a plain integer. For example, Id 42 yields " WHERE 1
		/// = 1 AND Id = 42". The leading space is required because callers append this directly
		/// after the table name or the SET list.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			string wc = " WHERE 1 = 1";
			wc += " AND Id = " + Id.ToString();
			return (wc);
		}
	}
}
