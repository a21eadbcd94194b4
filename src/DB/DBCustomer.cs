/*
 * Writes one customer row to tblCustomer from a delimited command string. Process is registered
 * under command key 40; it passes the string to Parse, which fills the static fields in a fixed
 * order, and then either deletes the row or upserts it. The upsert counts the rows that match
 * WhereClause and then calls _Update or _Insert. Each of those builds a statement with one ?
 * marker and one parameter per field in use. All record data lives in static fields shared by
 * every call, so each Process run overwrites the last, and the optional hook delegates read or
 * change those same values.
 */
using bravaNia.Utils;
using bravaNia.SqlCommon;
using System;
using System.Data;
using System.Text;

namespace bravaNia.DB
{
	/// <summary>
	/// Every member is static, so only one set of customer values exists at a time across the whole
	/// process. Each Process call replaces what the previous one left behind.
	/// </summary>
	internal class DBCustomer
	{
		/// <summary>
		/// Optional hooks, each called with no arguments. Because the record lives in static
		/// fields, a hook reads or edits those fields directly. Parse, update and insert each fire
		/// their own pair, while Delete fires none.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its return value replaces the whole default WHERE text in Delete, Update and
		/// _Update. It is appended straight after the table name or the SET list, so it must begin
		/// with a space.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		/// <summary>
		/// Record fields, filled by Parse in declaration order. For every int field, MinValue keeps
		/// the column out of the statement, MaxValue writes NULL, and any other value is written as
		/// is. MainID also feeds the default WHERE clause, so it picks the row to update or delete.
		/// </summary>
		public static int MainID;
		public static string ExtCode;
		public static string SpeCode;
		public static string CyphCode;
		public static int BillAddressID;
		public static int ShipAddressID;
		public static int ParentCustomerID;
		/// <summary>
		/// String fields follow their own rule. A null field leaves the column out. A value equal
		/// to null in any letter case, such as NULL or Null, writes DB NULL. Any other text is
		/// written as is.
		/// </summary>
		public static string Name;
		public static int TaxID;
		public static int RiskID;
		public static string ShipDays;
		public static int Passive;
		/// <summary>
		/// The only floating-point field. It is sent as SqlDbType.Float and treats double.MinValue
		/// and double.MaxValue the way the int fields treat theirs.
		/// </summary>
		public static double Balance;
		public static int GroupCode1;
		public static int GroupCode2;
		public static int GroupCode3;
		public static int GroupCode4;
		public static int GroupCode5;
		public static int GroupCode6;
		public static int GroupCode7;
		public static int GroupCode8;
		public static int GroupCode9;
		public static int GroupCode10;
		public static int ShipmentDelay;
		public static int DefaultSalesmanId;
		public static int IsJoker;
		public static string tapdk;
		public static int DisplayOrder;
		public static int DefaultPaytermId;
		public static string EligibleOperation;
		public static string AddField1;
		public static string AddField2;
		public static string AddField3;
		public static string TradingGroup;
		public static int ExemptVat;
		public static string SpeCode2;
		public static string SpeCode3;
		public static string SpeCode4;
		public static string SpeCode5;
		public static int DueDay;
		
		/// <summary>
		/// Target table for every statement built here. It is concatenated into the SQL text, not
		/// passed as a parameter.
		/// </summary>
		private static string TableName = "tblCustomer";
		/// <summary>
		/// A static constructor runs once, before the first use of any DBCustomer member. Key 40 is
		/// therefore only present in Commands.Table after something has touched this class.
		/// </summary>
		static DBCustomer()
		{
			// Registers Process as the handler stored under key 40 so that Commands.Table can
			// route command strings to it.
			Commands.Table.Add(40, new DBProcessEventHandler(Process));
		}
		/// <summary>
		/// Entry point for the dispatch table. Parse always runs first, because Delete and Update
		/// both rely on the fields it sets, above all MainID.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// The ones digit of CommandNo picks the action. 42 gives 42 % 10 = 2 and deletes,
			// while 40 or 41 give 0 or 1 and upsert. A negative number such as -12 gives -2 in C#,
			// so it upserts too.
			if (CommandNo % 10 != 2) {
				Update();
			} else {
				Delete();
			}
		}
		/// <summary>
		/// Reads tokens strictly by position: each Next, NextInt or NextDouble call takes the next
		/// value. The sender must therefore list all fields in exactly this order, and a new field
		/// needs its read inserted at the matching place. If a read throws, the fields before it
		/// keep their new values and AfterParse is skipped.
		/// </summary>
		public static void Parse(string parseString)
		{
			// BeforeParse runs before any field is overwritten, so it still sees the values from
			// the previous call.
			if (BeforeParse != null)
				BeforeParse();
			// The tokenizer is local, so only the static fields carry anything from one parse to
			// the next.
			StringTokenizer st = new StringTokenizer(parseString);
               // MainID is read first. It later decides which row the default WHERE clause
               // matches.
               MainID = st.NextInt();
               ExtCode = st.Next();
               SpeCode = st.Next();
               CyphCode = st.Next();
               BillAddressID = st.NextInt();
               ShipAddressID = st.NextInt();
               ParentCustomerID = st.NextInt();
               Name = st.Next();
               TaxID = st.NextInt();
               RiskID = st.NextInt();
               ShipDays = st.Next();
               Passive = st.NextInt();
               // Balance is the one value read as a double. Every other numeric field goes through
               // NextInt.
               Balance = st.NextDouble();
               GroupCode1 = st.NextInt();
               GroupCode2 = st.NextInt();
               GroupCode3 = st.NextInt();
               GroupCode4 = st.NextInt();
               GroupCode5 = st.NextInt();
               GroupCode6 = st.NextInt();
               GroupCode7 = st.NextInt();
               GroupCode8 = st.NextInt();
               GroupCode9 = st.NextInt();
               GroupCode10 = st.NextInt();
               ShipmentDelay = st.NextInt();
               DefaultSalesmanId = st.NextInt();
               IsJoker = st.NextInt();
               tapdk = st.Next();
               DisplayOrder = st.NextInt();
               DefaultPaytermId = st.NextInt();
               EligibleOperation = st.Next();
               AddField1 = st.Next();
               AddField2 = st.Next();
               AddField3 = st.Next();
               TradingGroup = st.Next();
               ExemptVat = st.NextInt();
               SpeCode2 = st.Next();
               SpeCode3 = st.Next();
               SpeCode4 = st.Next();
               SpeCode5 = st.Next();
               // DueDay is read last, and any tokens after it are left unread by this method.
               DueDay = st.NextInt();
			// AfterParse runs once every field is set, so it can adjust parsed values before they
			// reach the SQL.
			if (AfterParse != null)
				AfterParse();
		}
		/// <summary>
		/// Removes the rows selected by WhereClause, by default those whose MainID equals the
		/// parsed value. For example, MainID 15 gives DELETE FROM tblCustomer WHERE 1 = 1 AND
		/// MainID = 15. No hooks fire and no row count is checked, so a MainID without a row
		/// deletes nothing.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand SqlCommand = null;
			try {
				SqlCommand = clsDB.self.sqlConnection.CreateCommand();
				SqlCommand.CommandType = CommandType.Text;
				StringBuilder sbQ = new StringBuilder(500);
				sbQ.Append("DELETE FROM ");
				sbQ.Append(TableName);
				sbQ.Append(WhereClause());
				SqlCommand.CommandText = sbQ.ToString();
				
				// The finally block disposes the command whether or not this throws, and any error
				// propagates to the caller of Process.
				SqlCommand.ExecuteNonQuery();
			} finally {
				if(SqlCommand!=null) 
					SqlCommand.Dispose() ;
			}
		}
		/// <summary>
		/// Chooses between update and insert by counting the matching rows first. The count and the
		/// write run as separate commands.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand SqlCommand = null;
			try {
				SqlCommand = clsDB.self.sqlConnection.CreateCommand();
				SqlCommand.CommandType = CommandType.Text;
				StringBuilder sbQ = new StringBuilder(100);
				sbQ.Append("SELECT COUNT(*) FROM ");
				sbQ.Append(TableName);
				sbQ.Append(WhereClause());
				SqlCommand.CommandText = sbQ.ToString();
				
				// ExecuteScalar returns the single COUNT value. It is parsed from its string form,
				// so the numeric type the provider hands back does not matter.
				object o = SqlCommand.ExecuteScalar();
				// The command is disposed and nulled at once so the finally block does not dispose
				// it twice. This also means no command from this method is still open while
				// _Update or _Insert creates its own.
				SqlCommand.Dispose() ;
				SqlCommand = null;
				// A count of 1 or more goes to _Update. A count of 0, or a null result, goes to
				// _Insert.
				if (o != null && Int32.Parse(o.ToString()) > 0) {
					_Update();
				} else {
					_Insert();
				}
			} finally {
				if(SqlCommand!=null) 
					SqlCommand.Dispose() ;
			}
		}
		/// <summary>
		/// Builds UPDATE tblCustomer SET with one col = ? entry per field in use. The matching
		/// parameter is added right after each entry, because the text carries only unnamed ?
		/// markers and the parameters must follow their order. BeforeUpdate runs before any field
		/// is read, so changes it makes are written. AfterUpdate runs only when no exception leaves
		/// the try block.
		/// </summary>
		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();
			StringBuilder sbQuery = new StringBuilder(1000);
			SqlCommonCommand SqlCommand = null;
			// Counts the entries added. It decides whether the statement runs at all, since with 0
			// there is nothing to set.
			int n = 0;
			try {
				SqlCommand = clsDB.self.sqlConnection.CreateCommand();
				SqlCommand.CommandType = CommandType.Text;
				sbQuery.Append("UPDATE ");
				sbQuery.Append(TableName);
				sbQuery.Append(" SET ");
				
				// Int rule traced: MainID 15 adds MainID = ? with value 15, and int.MaxValue adds
				// it with DBNull. int.MinValue adds nothing and leaves n unchanged. The SET value
				// is the same MainID that WHERE matches on.
				if (MainID != int.MinValue) {
					sbQuery.Append( " MainID = ?," );
					if (MainID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = MainID;
					}
					n++;
				}
				// String rule traced: ExtCode Null lowercases to null and sends DBNull, while a
				// null ExtCode skips the column entirely.
				if (ExtCode != null) {
					sbQuery.Append( " ExtCode = ?," );
					if (ExtCode.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					}
					n++;
				}
				if (SpeCode != null) {
					sbQuery.Append( " SpeCode = ?," );
					if (SpeCode.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = SpeCode;
					}
					n++;
				}
				if (CyphCode != null) {
					sbQuery.Append( " CyphCode = ?," );
					if (CyphCode.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = CyphCode;
					}
					n++;
				}
				if (BillAddressID != int.MinValue) {
					sbQuery.Append( " BillAddressID = ?," );
					if (BillAddressID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@BillAddressID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@BillAddressID", SqlDbType.Int)).Value = BillAddressID;
					}
					n++;
				}
				if (ShipAddressID != int.MinValue) {
					sbQuery.Append( " ShipAddressID = ?," );
					if (ShipAddressID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipAddressID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipAddressID", SqlDbType.Int)).Value = ShipAddressID;
					}
					n++;
				}
				if (ParentCustomerID != int.MinValue) {
					sbQuery.Append( " ParentCustomerID = ?," );
					if (ParentCustomerID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ParentCustomerID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ParentCustomerID", SqlDbType.Int)).Value = ParentCustomerID;
					}
					n++;
				}
				if (Name != null) {
					sbQuery.Append( " Name = ?," );
					if (Name.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					n++;
				}
				if (TaxID != int.MinValue) {
					sbQuery.Append( " TaxID = ?," );
					if (TaxID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TaxID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TaxID", SqlDbType.Int)).Value = TaxID;
					}
					n++;
				}
				if (RiskID != int.MinValue) {
					sbQuery.Append( " RiskID = ?," );
					if (RiskID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@RiskID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@RiskID", SqlDbType.Int)).Value = RiskID;
					}
					n++;
				}
				if (ShipDays != null) {
					sbQuery.Append( " ShipDays = ?," );
					if (ShipDays.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipDays", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipDays", SqlDbType.NVarChar)).Value = ShipDays;
					}
					n++;
				}
				if (Passive != int.MinValue) {
					sbQuery.Append( " Passive = ?," );
					if (Passive == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					n++;
				}
				// Balance 12.5 is sent as 12.5. double.MaxValue sends DBNull and double.MinValue
				// leaves Balance out.
				if (Balance != double.MinValue) {
					sbQuery.Append( " Balance = ?," );
					if (Balance == double.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Balance", SqlDbType.Float)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Balance", SqlDbType.Float)).Value = Balance;
					}
					n++;
				}
				// GroupCode1 through GroupCode10 each follow the int rule on their own, so one
				// call can skip, set or null any mix of them.
				if (GroupCode1 != int.MinValue) {
					sbQuery.Append( " GroupCode1 = ?," );
					if (GroupCode1 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = GroupCode1;
					}
					n++;
				}
				if (GroupCode2 != int.MinValue) {
					sbQuery.Append( " GroupCode2 = ?," );
					if (GroupCode2 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = GroupCode2;
					}
					n++;
				}
				if (GroupCode3 != int.MinValue) {
					sbQuery.Append( " GroupCode3 = ?," );
					if (GroupCode3 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = GroupCode3;
					}
					n++;
				}
				if (GroupCode4 != int.MinValue) {
					sbQuery.Append( " GroupCode4 = ?," );
					if (GroupCode4 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = GroupCode4;
					}
					n++;
				}
				if (GroupCode5 != int.MinValue) {
					sbQuery.Append( " GroupCode5 = ?," );
					if (GroupCode5 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = GroupCode5;
					}
					n++;
				}
				if (GroupCode6 != int.MinValue) {
					sbQuery.Append( " GroupCode6 = ?," );
					if (GroupCode6 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = GroupCode6;
					}
					n++;
				}
				if (GroupCode7 != int.MinValue) {
					sbQuery.Append( " GroupCode7 = ?," );
					if (GroupCode7 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = GroupCode7;
					}
					n++;
				}
				if (GroupCode8 != int.MinValue) {
					sbQuery.Append( " GroupCode8 = ?," );
					if (GroupCode8 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = GroupCode8;
					}
					n++;
				}
				if (GroupCode9 != int.MinValue) {
					sbQuery.Append( " GroupCode9 = ?," );
					if (GroupCode9 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = GroupCode9;
					}
					n++;
				}
				if (GroupCode10 != int.MinValue) {
					sbQuery.Append( " GroupCode10 = ?," );
					if (GroupCode10 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = GroupCode10;
					}
					n++;
				}
				if (ShipmentDelay != int.MinValue) {
					sbQuery.Append( " ShipmentDelay = ?," );
					if (ShipmentDelay == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipmentDelay", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipmentDelay", SqlDbType.Int)).Value = ShipmentDelay;
					}
					n++;
				}
				if (DefaultSalesmanId != int.MinValue) {
					sbQuery.Append( " DefaultSalesmanId = ?," );
					if (DefaultSalesmanId == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultSalesmanId", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultSalesmanId", SqlDbType.Int)).Value = DefaultSalesmanId;
					}
					n++;
				}
				if (IsJoker != int.MinValue) {
					sbQuery.Append( " IsJoker = ?," );
					if (IsJoker == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@IsJoker", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@IsJoker", SqlDbType.Int)).Value = IsJoker;
					}
					n++;
				}
				// tapdk follows the string rule like the other text fields.
				if (tapdk != null) {
					sbQuery.Append( " tapdk = ?," );
					if (tapdk.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@tapdk", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@tapdk", SqlDbType.NVarChar)).Value = tapdk;
					}
					n++;
				}
				if (DisplayOrder != int.MinValue) {
					sbQuery.Append( " DisplayOrder = ?," );
					if (DisplayOrder == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					n++;
				}
				if (DefaultPaytermId != int.MinValue) {
					sbQuery.Append( " DefaultPaytermId = ?," );
					if (DefaultPaytermId == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DefaultPaytermId;
					}
					n++;
				}
				if (EligibleOperation != null) {
					sbQuery.Append( " EligibleOperation = ?," );
					if (EligibleOperation.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@EligibleOperation", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@EligibleOperation", SqlDbType.NVarChar)).Value = EligibleOperation;
					}
					n++;
				}
				if (AddField1 != null) {
					sbQuery.Append( " AddField1 = ?," );
					if (AddField1.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField1", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField1", SqlDbType.NVarChar)).Value = AddField1;
					}
					n++;
				}
				if (AddField2 != null) {
					sbQuery.Append( " AddField2 = ?," );
					if (AddField2.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField2", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField2", SqlDbType.NVarChar)).Value = AddField2;
					}
					n++;
				}
				if (AddField3 != null) {
					sbQuery.Append( " AddField3 = ?," );
					if (AddField3.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField3", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField3", SqlDbType.NVarChar)).Value = AddField3;
					}
					n++;
				}
				if (TradingGroup != null) {
					sbQuery.Append( " TradingGroup = ?," );
					if (TradingGroup.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TradingGroup", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TradingGroup", SqlDbType.NVarChar)).Value = TradingGroup;
					}
					n++;
				}
				if (ExemptVat != int.MinValue) {
					sbQuery.Append( " ExemptVat = ?," );
					if (ExemptVat == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExemptVat", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExemptVat", SqlDbType.Int)).Value = ExemptVat;
					}
					n++;
				}
				if (SpeCode2 != null) {
					sbQuery.Append( " SpeCode2 = ?," );
					if (SpeCode2.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode2", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode2", SqlDbType.NVarChar)).Value = SpeCode2;
					}
					n++;
				}
				if (SpeCode3 != null) {
					sbQuery.Append( " SpeCode3 = ?," );
					if (SpeCode3.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode3", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode3", SqlDbType.NVarChar)).Value = SpeCode3;
					}
					n++;
				}
				if (SpeCode4 != null) {
					sbQuery.Append( " SpeCode4 = ?," );
					if (SpeCode4.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode4", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode4", SqlDbType.NVarChar)).Value = SpeCode4;
					}
					n++;
				}
				if (SpeCode5 != null) {
					sbQuery.Append( " SpeCode5 = ?," );
					if (SpeCode5.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode5", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode5", SqlDbType.NVarChar)).Value = SpeCode5;
					}
					n++;
				}
				// Last entry. A new column goes above the comma removal below, and it must be
				// added at the same place in _Insert so both statements cover the same fields in
				// the same order.
				if (DueDay != int.MinValue) {
					sbQuery.Append( " DueDay = ?," );
					if (DueDay == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DueDay", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DueDay", SqlDbType.Int)).Value = DueDay;
					}
					n++;
				}
				// Drops the comma after the last entry, so that ' DueDay = ?,' becomes ' DueDay =
				// ?'. When n is 0 there is no comma, and this trims the space after SET instead;
				// that text is never executed.
				sbQuery.Remove(sbQuery.Length - 1, 1);
				
				
				
				// The WHERE text comes after the SET list. Its MainID is spliced in as text rather
				// than as a parameter, so it adds no ? marker.
				sbQuery.Append(WhereClause());
				SqlCommand.CommandText = sbQuery.ToString();
				// With no field in use nothing is executed, yet AfterUpdate still fires below.
				if (n > 0)
					SqlCommand.ExecuteNonQuery();
				// Disposed on the normal path and nulled, so the finally block only disposes after
				// an exception.
				SqlCommand.Dispose() ;
				SqlCommand = null;
			} finally {
				// Covers the case where building or executing the statement threw before the
				// normal dispose.
				if(SqlCommand!=null) 
					SqlCommand.Dispose() ;
			}
			// Skipped when an exception left the try block.
			if (AfterUpdate != null)
				AfterUpdate();
		}
		/// <summary>
		/// Builds INSERT INTO tblCustomer (cols) VALUES (?,...) with the same skip and NULL rules
		/// and the same field order as _Update. Columns left out here get whatever the database
		/// supplies for omitted columns. BeforeInsert can change fields before they are read.
		/// </summary>
		private static void _Insert()
		{
			if (BeforeInsert!=null)
				BeforeInsert();
			StringBuilder sbQuery = new StringBuilder(1000);
			SqlCommonCommand SqlCommand = null;
			// Counts the columns added. It also sets how many ? markers VALUES receives and
			// whether the statement runs.
			int n = 0;
			try {
				SqlCommand = clsDB.self.sqlConnection.CreateCommand();
				SqlCommand.CommandType = CommandType.Text;
				sbQuery.Append("INSERT INTO ");
				sbQuery.Append(TableName);
				sbQuery.Append(" (");
				
				// MainID is inserted as a column when set, so the new row carries the MainID that
				// WhereClause counted on.
				if (MainID != int.MinValue) {
					sbQuery.Append( " MainID,") ;
					if (MainID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = MainID;
					}
					n++;
				}
				if (ExtCode != null) {
					sbQuery.Append( " ExtCode,") ;
					if (ExtCode.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					}
					n++;
				}
				if (SpeCode != null) {
					sbQuery.Append( " SpeCode,") ;
					if (SpeCode.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = SpeCode;
					}
					n++;
				}
				if (CyphCode != null) {
					sbQuery.Append( " CyphCode,") ;
					if (CyphCode.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = CyphCode;
					}
					n++;
				}
				if (BillAddressID != int.MinValue) {
					sbQuery.Append( " BillAddressID,") ;
					if (BillAddressID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@BillAddressID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@BillAddressID", SqlDbType.Int)).Value = BillAddressID;
					}
					n++;
				}
				if (ShipAddressID != int.MinValue) {
					sbQuery.Append( " ShipAddressID,") ;
					if (ShipAddressID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipAddressID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipAddressID", SqlDbType.Int)).Value = ShipAddressID;
					}
					n++;
				}
				if (ParentCustomerID != int.MinValue) {
					sbQuery.Append( " ParentCustomerID,") ;
					if (ParentCustomerID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ParentCustomerID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ParentCustomerID", SqlDbType.Int)).Value = ParentCustomerID;
					}
					n++;
				}
				if (Name != null) {
					sbQuery.Append( " Name,") ;
					if (Name.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					n++;
				}
				if (TaxID != int.MinValue) {
					sbQuery.Append( " TaxID,") ;
					if (TaxID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TaxID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TaxID", SqlDbType.Int)).Value = TaxID;
					}
					n++;
				}
				if (RiskID != int.MinValue) {
					sbQuery.Append( " RiskID,") ;
					if (RiskID == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@RiskID", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@RiskID", SqlDbType.Int)).Value = RiskID;
					}
					n++;
				}
				if (ShipDays != null) {
					sbQuery.Append( " ShipDays,") ;
					if (ShipDays.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipDays", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipDays", SqlDbType.NVarChar)).Value = ShipDays;
					}
					n++;
				}
				if (Passive != int.MinValue) {
					sbQuery.Append( " Passive,") ;
					if (Passive == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					n++;
				}
				// Balance 12.5 is inserted as a Float parameter. double.MaxValue inserts NULL and
				// double.MinValue omits the column.
				if (Balance != double.MinValue) {
					sbQuery.Append( " Balance,") ;
					if (Balance == double.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Balance", SqlDbType.Float)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@Balance", SqlDbType.Float)).Value = Balance;
					}
					n++;
				}
				if (GroupCode1 != int.MinValue) {
					sbQuery.Append( " GroupCode1,") ;
					if (GroupCode1 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = GroupCode1;
					}
					n++;
				}
				if (GroupCode2 != int.MinValue) {
					sbQuery.Append( " GroupCode2,") ;
					if (GroupCode2 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = GroupCode2;
					}
					n++;
				}
				if (GroupCode3 != int.MinValue) {
					sbQuery.Append( " GroupCode3,") ;
					if (GroupCode3 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = GroupCode3;
					}
					n++;
				}
				if (GroupCode4 != int.MinValue) {
					sbQuery.Append( " GroupCode4,") ;
					if (GroupCode4 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = GroupCode4;
					}
					n++;
				}
				if (GroupCode5 != int.MinValue) {
					sbQuery.Append( " GroupCode5,") ;
					if (GroupCode5 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = GroupCode5;
					}
					n++;
				}
				if (GroupCode6 != int.MinValue) {
					sbQuery.Append( " GroupCode6,") ;
					if (GroupCode6 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = GroupCode6;
					}
					n++;
				}
				if (GroupCode7 != int.MinValue) {
					sbQuery.Append( " GroupCode7,") ;
					if (GroupCode7 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = GroupCode7;
					}
					n++;
				}
				if (GroupCode8 != int.MinValue) {
					sbQuery.Append( " GroupCode8,") ;
					if (GroupCode8 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = GroupCode8;
					}
					n++;
				}
				if (GroupCode9 != int.MinValue) {
					sbQuery.Append( " GroupCode9,") ;
					if (GroupCode9 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = GroupCode9;
					}
					n++;
				}
				if (GroupCode10 != int.MinValue) {
					sbQuery.Append( " GroupCode10,") ;
					if (GroupCode10 == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = GroupCode10;
					}
					n++;
				}
				if (ShipmentDelay != int.MinValue) {
					sbQuery.Append( " ShipmentDelay,") ;
					if (ShipmentDelay == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipmentDelay", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ShipmentDelay", SqlDbType.Int)).Value = ShipmentDelay;
					}
					n++;
				}
				if (DefaultSalesmanId != int.MinValue) {
					sbQuery.Append( " DefaultSalesmanId,") ;
					if (DefaultSalesmanId == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultSalesmanId", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultSalesmanId", SqlDbType.Int)).Value = DefaultSalesmanId;
					}
					n++;
				}
				if (IsJoker != int.MinValue) {
					sbQuery.Append( " IsJoker,") ;
					if (IsJoker == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@IsJoker", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@IsJoker", SqlDbType.Int)).Value = IsJoker;
					}
					n++;
				}
				if (tapdk != null) {
					sbQuery.Append( " tapdk,") ;
					if (tapdk.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@tapdk", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@tapdk", SqlDbType.NVarChar)).Value = tapdk;
					}
					n++;
				}
				if (DisplayOrder != int.MinValue) {
					sbQuery.Append( " DisplayOrder,") ;
					if (DisplayOrder == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					n++;
				}
				if (DefaultPaytermId != int.MinValue) {
					sbQuery.Append( " DefaultPaytermId,") ;
					if (DefaultPaytermId == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DefaultPaytermId", SqlDbType.Int)).Value = DefaultPaytermId;
					}
					n++;
				}
				if (EligibleOperation != null) {
					sbQuery.Append( " EligibleOperation,") ;
					if (EligibleOperation.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@EligibleOperation", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@EligibleOperation", SqlDbType.NVarChar)).Value = EligibleOperation;
					}
					n++;
				}
				if (AddField1 != null) {
					sbQuery.Append( " AddField1,") ;
					if (AddField1.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField1", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField1", SqlDbType.NVarChar)).Value = AddField1;
					}
					n++;
				}
				if (AddField2 != null) {
					sbQuery.Append( " AddField2,") ;
					if (AddField2.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField2", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField2", SqlDbType.NVarChar)).Value = AddField2;
					}
					n++;
				}
				if (AddField3 != null) {
					sbQuery.Append( " AddField3,") ;
					if (AddField3.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField3", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@AddField3", SqlDbType.NVarChar)).Value = AddField3;
					}
					n++;
				}
				if (TradingGroup != null) {
					sbQuery.Append( " TradingGroup,") ;
					if (TradingGroup.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TradingGroup", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@TradingGroup", SqlDbType.NVarChar)).Value = TradingGroup;
					}
					n++;
				}
				if (ExemptVat != int.MinValue) {
					sbQuery.Append( " ExemptVat,") ;
					if (ExemptVat == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExemptVat", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@ExemptVat", SqlDbType.Int)).Value = ExemptVat;
					}
					n++;
				}
				if (SpeCode2 != null) {
					sbQuery.Append( " SpeCode2,") ;
					if (SpeCode2.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode2", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode2", SqlDbType.NVarChar)).Value = SpeCode2;
					}
					n++;
				}
				if (SpeCode3 != null) {
					sbQuery.Append( " SpeCode3,") ;
					if (SpeCode3.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode3", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode3", SqlDbType.NVarChar)).Value = SpeCode3;
					}
					n++;
				}
				if (SpeCode4 != null) {
					sbQuery.Append( " SpeCode4,") ;
					if (SpeCode4.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode4", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode4", SqlDbType.NVarChar)).Value = SpeCode4;
					}
					n++;
				}
				if (SpeCode5 != null) {
					sbQuery.Append( " SpeCode5,") ;
					if (SpeCode5.ToLower().Equals("null")) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode5", SqlDbType.NVarChar)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode5", SqlDbType.NVarChar)).Value = SpeCode5;
					}
					n++;
				}
				// Last column. Keep this list in step with _Update when fields are added.
				if (DueDay != int.MinValue) {
					sbQuery.Append( " DueDay,") ;
					if (DueDay == int.MaxValue) {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DueDay", SqlDbType.Int)).Value = DBNull.Value;
					} else {
						SqlCommand.Parameters.Add(new SqlCommonParameter("@DueDay", SqlDbType.Int)).Value = DueDay;
					}
					n++;
				}
				// Strips the comma after the last column name before the VALUES part starts.
				sbQuery.Remove(sbQuery.Length - 1, 1);	
				sbQuery.Append(") VALUES (");
				// Adds one ? per counted column. With n = 3 the text ends ) VALUES (?,?,?) once
				// the next Remove drops the final comma.
				for(int i = 0; i < n; i++){
					sbQuery.Append("?,");
				}
				// With n at 0 the loop adds nothing, and this removes the opening bracket of
				// VALUES instead. The command is skipped below in that case.
				sbQuery.Remove(sbQuery.Length - 1, 1);
				sbQuery.Append(")");
				SqlCommand.CommandText = sbQuery.ToString();
				// Nothing runs when no field is in use, but AfterInsert still fires.
				if (n > 0)
					SqlCommand.ExecuteNonQuery();
				SqlCommand.Dispose();
				SqlCommand = null;
			} finally {
				// Disposes only after an exception, since the normal path nulls the command first.
				if (SqlCommand != null)
					SqlCommand.Dispose();
			}
			// Skipped when an exception left the try block.
			if (AfterInsert != null)
				AfterInsert();
		}
		/// <summary>
		/// Shared by Delete, Update and _Update. A set override wins outright, and the default is
		/// not built at all.
		/// </summary>
		public static string WhereClause()
		{
            if (WhereClauseOverride != null)
                return WhereClauseOverride();

            // 1 = 1 lets every further condition start with AND.
            string query = " WHERE 1 = 1";
            // MainID is formatted with ToString. For example, 15 gives WHERE 1 = 1 AND MainID =
            // 15, and int.MinValue gives MainID = -2147483648. It is used as is, not checked
            // against the skip or NULL values.
            query += " AND MainID = " + MainID.ToString();

			return query;
		}
	}
}
