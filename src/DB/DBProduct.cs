/*
 * Takes one product record as a text command, loads it into static fields, then deletes, updates
 * or inserts the matching row of tblProduct. Process is the entry point, registered in
 * Commands.Table under key 120. It calls Parse, then calls Delete when the command number ends in
 * 2 and Update otherwise. Update counts the rows that match WhereClause and passes control to
 * _Update or _Insert. Those two build parameterized statements from whichever fields carry a
 * value. All record values, event hooks and the optional where-clause override are static, so
 * every call works on the record left by the most recent Parse.
 */
using System;
using System.Data;
using System.Text;



using bravaNia.SqlCommon;

using bravaNia.Utils;


namespace bravaNia.DB
{
	/// <summary>
	/// Has no instance members: every value, hook and method is static, so only one product record
	/// exists at a time and callers reach everything through the type name.
	/// </summary>
	internal class DBProduct
	{

		// Events
		public static DBEventHandler BeforeParse = null;
		/// <summary>
		/// These hooks are called with no arguments, before and after parsing and around each
		/// insert or update, and a null hook is skipped. The insert and update hooks run before and
		/// after the statement is built from the fields. A hook can therefore change the static
		/// values and alter what gets written or filtered.
		/// </summary>
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, the string it returns replaces the default Id filter in Delete, in the COUNT
		/// inside Update, and in _Update. _Insert never consults it.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		// Properties
		public static int ID;
		/// <summary>
		/// String fields follow one rule in both builders. Null leaves the column out of the
		/// statement. The text null, in any letter case, writes a database NULL. Any other text,
		/// including an empty string, is written as it is.
		/// </summary>
		public static string ExtCode;
		public static string SpeCode;
		public static string CyphCode;
		/// <summary>
		/// Integer fields follow one rule in both builders. Int32.MinValue leaves the column out,
		/// Int32.MaxValue writes a database NULL, and every other value is written unchanged. As a
		/// result, a real value equal to either limit can never reach the column.
		/// </summary>
		public static int GroupID;
		public static int AltProductID;
		public static int VatID;
		public static string Name;
		public static int DisplayOrder;
		public static int UnitID;
		/// <summary>
		/// Unit2X to Unit5X and ContentAmount use the same scheme with Single.MinValue meaning skip
		/// and Single.MaxValue meaning NULL. They are bound as SqlDbType.Float.
		/// </summary>
		public static float Unit2X;
		public static float Unit3X;
		public static float Unit4X;
		public static float Unit5X;
		public static int Quota;
		public static int StockAlert;
		public static int Passive;
		public static int BrandId;
		public static int IsForeign;
		public static int IsHighlight;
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
		public static float ContentAmount;
		public static string Desc1;
		public static string Desc2;
		public static string AllowedSalesUnits;
		public static int ProductTypeId;
		/// <summary>
		/// Date fields are skipped when equal to DateTime.MinValue and written as NULL when equal
		/// to DateTime.MaxValue. Any other date is bound as SqlDbType.DateTime.
		/// </summary>
		public static DateTime SalesBeginDate;
		public static DateTime SalesEndDate;
		public static DateTime SalesReturnBeginDate;
		public static DateTime SalesReturnEndDate;
		public static int MinimumOrderQuantity;
		public static int OrderQuantityFactor;
		public static string ManufacturerExtCode;
		public static int CompanyId;
		
		// Private
		private static string TableName = "tblProduct";

		/// <summary>
		/// A static constructor runs once, on first access to any static member of DBProduct, and
		/// adds Process to Commands.Table under key 120. Until something touches this type, that
		/// entry is not in the table.
		/// </summary>
		static DBProduct()
		{
			Commands.Table.Add(
				120, new DBProcessEventHandler(Process)
				);
		}

		/// <summary>
		/// Dispatches on the last decimal digit of CommandNo. For example, 122 % 10 is 2, so 122
		/// deletes, while 120 or 121 give 0 or 1 and go through Update. In C# a negative number
		/// such as -122 gives -2, so it also updates. Parse always runs first, even for a delete,
		/// because the default where clause reads ID from the parsed record.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			if(CommandNo % 10 == 2)
				Delete();
			else
				Update();
		}

		/// <summary>
		/// Reads tokens strictly in the order of the assignments below, so the sender's field order
		/// must match exactly. Adding or moving a column means changing this sequence, the
		/// producer, and both SQL builders together. Every field is overwritten on each call, so
		/// nothing from an earlier record survives a completed parse. Whatever StringTokenizer
		/// returns for an empty or missing token is the value the builders later compare with the
		/// MinValue and MaxValue markers.
		/// </summary>
		public static void Parse(string parseString)
		{
		    // BeforeParse fires before any field changes, so a hook here still sees the previous
		    // record.
		    if(BeforeParse != null) BeforeParse();
			// A fresh tokenizer per call means reading always starts at the first token of
			// parseString. Tokens after CompanyId are never read here.
			StringTokenizer tokens = new StringTokenizer(parseString);
			ID                       = tokens.NextInt();
			ExtCode                  = tokens.Next();
			SpeCode                  = tokens.Next();
			CyphCode                 = tokens.Next();
			GroupID                  = tokens.NextInt();
			AltProductID             = tokens.NextInt();
			VatID                    = tokens.NextInt();
			Name                     = tokens.Next();
			DisplayOrder             = tokens.NextInt();
			UnitID                   = tokens.NextInt();
			// The four unit factors and ContentAmount below are read as floats, so the sender must
			// format them in a way NextFloat accepts.
			Unit2X                   = tokens.NextFloat();
			Unit3X                   = tokens.NextFloat();
			Unit4X                   = tokens.NextFloat();
			Unit5X                   = tokens.NextFloat();
			Quota                    = tokens.NextInt();
			StockAlert               = tokens.NextInt();
			Passive                  = tokens.NextInt();
			BrandId                  = tokens.NextInt();
			IsForeign                = tokens.NextInt();
			IsHighlight              = tokens.NextInt();
			GroupCode1               = tokens.NextInt();
			GroupCode2               = tokens.NextInt();
			GroupCode3               = tokens.NextInt();
			GroupCode4               = tokens.NextInt();
			GroupCode5               = tokens.NextInt();
			GroupCode6               = tokens.NextInt();
			GroupCode7               = tokens.NextInt();
			GroupCode8               = tokens.NextInt();
			GroupCode9               = tokens.NextInt();
			GroupCode10              = tokens.NextInt();
			ContentAmount            = tokens.NextFloat();
			Desc1                    = tokens.Next();
			Desc2                    = tokens.Next();
			AllowedSalesUnits        = tokens.Next();
			ProductTypeId            = tokens.NextInt();
			// The four dates are read back to back: sales begin, sales end, return begin, return
			// end. A token order swap here would silently exchange columns rather than fail.
			SalesBeginDate           = tokens.NextDateTime();
			SalesEndDate             = tokens.NextDateTime();
			SalesReturnBeginDate     = tokens.NextDateTime();
			SalesReturnEndDate       = tokens.NextDateTime();
			MinimumOrderQuantity     = tokens.NextInt();
			OrderQuantityFactor      = tokens.NextInt();
			ManufacturerExtCode      = tokens.Next();
			// CompanyId is the last token read. If a record has fewer tokens, the outcome depends
			// on how StringTokenizer handles exhausted input.
			CompanyId                = tokens.NextInt();

		    // AfterParse sees the complete new record and can adjust fields before Process goes on
		    // to Delete or Update.
		    if(AfterParse != null) AfterParse();
		}		

		/// <summary>
		/// Removes every row matched by WhereClause in one statement, with no parameters bound
		/// because the filter is plain text. With ID 42 and no override, the text is DELETE FROM
		/// tblProduct WHERE  Id = 42. No event hook fires on this path.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand sqlCommand = null;
			try
			{
				// Every command in this class comes from the one shared connection on clsDB.self.
				// That connection must be ready before Process runs.
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				StringBuilder sql = new StringBuilder(500);
				sql.Append("DELETE FROM "); sql.Append(TableName);
				sql.Append(WhereClause());

				sqlCommand.CommandText = sql.ToString();
				// The affected-row count is not read, so a delete that matches no row passes
				// without notice.
				sqlCommand.ExecuteNonQuery();
			}
			finally
			{
				// The command is still null here only if CreateCommand itself threw. The check
				// stops the finally block from replacing that exception with a
				// NullReferenceException.
				if(sqlCommand != null)
				{
					sqlCommand.Dispose();
				}
			}
		}

		/// <summary>
		/// Performs an upsert in two separate round trips. A COUNT(*) with the same where clause
		/// decides between _Update and _Insert, and then the chosen write runs on its own command.
		/// No transaction spans the two steps in this method, so the choice reflects the table at
		/// the moment of the count.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand sqlCommand = null;
			try
			{
				// Is a row to update or insert?
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				// The count needs only a plain text statement, because the filter is inlined and
				// no parameters are added.
				sqlCommand.CommandType = CommandType.Text;

				// Run Count statament.
				StringBuilder sql = new StringBuilder(100);
				sql.Append("SELECT COUNT(*) FROM "); sql.Append(TableName);
				// The same WhereClause call also builds the filter of the later UPDATE. An
				// override therefore sees the same fields both times, unless a BeforeUpdate hook
				// changes them in between.
				sql.Append(WhereClause());

				sqlCommand.CommandText = sql.ToString();
				// The scalar result is turned into text and parsed as an int. A null result or a
				// count of 0 selects _Insert. Any positive count selects _Update, even 3 duplicate
				// rows, and the UPDATE then rewrites every matching row.
				object count = sqlCommand.ExecuteScalar();
				// The count command is disposed and nulled before branching, because _Update and
				// _Insert each create their own command. Nulling it keeps the finally block from
				// disposing it a second time.
				sqlCommand.Dispose();
				sqlCommand = null;

				// If count is valid and > 0 then UPDATE else INSERT
				if( count != null && int.Parse(count.ToString()) > 0 )
					_Update();
				else
					_Insert();
			}
			finally
			{
				// The command is non-null here only when an exception was thrown before the
				// explicit Dispose above.
				if(sqlCommand != null)
				{
					sqlCommand.Dispose();
				}
			}
		}

		
		// Private update procedure
		private static void _Update()
		{
		    // Builds an UPDATE whose SET list holds only fields that carry a value, then appends
		    // WhereClause. Each included field appends its column with a ? marker and adds one
		    // parameter in the same block. The markers carry no names, so they line up with the
		    // parameters only through the order of these blocks. BeforeUpdate runs before any
		    // field is read.
		    if(BeforeUpdate != null) BeforeUpdate();
			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand sqlCommand = null;
			try
			{
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				// Construct SQL statement
				sql.Append("UPDATE ");
				sql.Append(TableName);
				sql.Append(" SET ");

				// Counts the included columns. Zero means every field held its skip marker, and
				// the statement is then built but never executed. For example, if only ID 42 and
				// Name Tea are set, the text becomes UPDATE tblProduct SET  ID = ?, Name = ? WHERE
				// Id = 42, with two parameters in that order.
				int parameterCount = 0;
				// ID is written into the row as well as used in the default filter. Since that
				// filter already matches Id to this value, the assignment leaves the Id unchanged.
				if (ID != Int32.MinValue)
				{
					sql.Append(" ID = ?,");
					// Int32.MaxValue asks for an explicit NULL. Int32.MinValue, tested one line
					// up, leaves the column out entirely.
					if (ID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					parameterCount++;
				}
				// Only a null reference skips a string column. An empty string is included and
				// overwrites the column with empty text.
				if (ExtCode != null)
				{
					sql.Append(" ExtCode = ?,");
					// The value is lower-cased before comparing, so null, NULL and Null all become
					// DBNull. The literal word null can therefore never be stored as text in this
					// column.
					if (ExtCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					}
					parameterCount++;
				}
				if (SpeCode != null)
				{
					sql.Append(" SpeCode = ?,");
					if (SpeCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = SpeCode;
					}
					parameterCount++;
				}
				if (CyphCode != null)
				{
					sql.Append(" CyphCode = ?,");
					if (CyphCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = CyphCode;
					}
					parameterCount++;
				}
				if (GroupID != Int32.MinValue)
				{
					sql.Append(" GroupID = ?,");
					if (GroupID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupID", SqlDbType.Int)).Value = GroupID;
					}
					parameterCount++;
				}
				if (AltProductID != Int32.MinValue)
				{
					sql.Append(" AltProductID = ?,");
					if (AltProductID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@AltProductID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AltProductID", SqlDbType.Int)).Value = AltProductID;
					}
					parameterCount++;
				}
				if (VatID != Int32.MinValue)
				{
					sql.Append(" VatID = ?,");
					if (VatID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@VatID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@VatID", SqlDbType.Int)).Value = VatID;
					}
					parameterCount++;
				}
				if (Name != null)
				{
					sql.Append(" Name = ?,");
					if (Name.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					parameterCount++;
				}
				if (DisplayOrder != Int32.MinValue)
				{
					sql.Append(" DisplayOrder = ?,");
					if (DisplayOrder == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					parameterCount++;
				}
				if (UnitID != Int32.MinValue)
				{
					sql.Append(" UnitID = ?,");
					if (UnitID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@UnitID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@UnitID", SqlDbType.Int)).Value = UnitID;
					}
					parameterCount++;
				}
				// Float columns repeat the integer pattern with Single limits. Single.MinValue is
				// the most negative float, so that value itself cannot be written.
				if (Unit2X != Single.MinValue)
				{
					sql.Append(" Unit2X = ?,");
					if (Unit2X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit2X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit2X", SqlDbType.Float)).Value = Unit2X;
					}
					parameterCount++;
				}
				if (Unit3X != Single.MinValue)
				{
					sql.Append(" Unit3X = ?,");
					if (Unit3X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit3X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit3X", SqlDbType.Float)).Value = Unit3X;
					}
					parameterCount++;
				}
				if (Unit4X != Single.MinValue)
				{
					sql.Append(" Unit4X = ?,");
					if (Unit4X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit4X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit4X", SqlDbType.Float)).Value = Unit4X;
					}
					parameterCount++;
				}
				if (Unit5X != Single.MinValue)
				{
					sql.Append(" Unit5X = ?,");
					if (Unit5X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit5X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit5X", SqlDbType.Float)).Value = Unit5X;
					}
					parameterCount++;
				}
				if (Quota != Int32.MinValue)
				{
					sql.Append(" Quota = ?,");
					if (Quota == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Quota", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Quota", SqlDbType.Int)).Value = Quota;
					}
					parameterCount++;
				}
				if (StockAlert != Int32.MinValue)
				{
					sql.Append(" StockAlert = ?,");
					if (StockAlert == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@StockAlert", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@StockAlert", SqlDbType.Int)).Value = StockAlert;
					}
					parameterCount++;
				}
				if (Passive != Int32.MinValue)
				{
					sql.Append(" Passive = ?,");
					if (Passive == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					parameterCount++;
				}
				if (BrandId != Int32.MinValue)
				{
					sql.Append(" BrandId = ?,");
					if (BrandId == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@BrandId", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@BrandId", SqlDbType.Int)).Value = BrandId;
					}
					parameterCount++;
				}
				if (IsForeign != Int32.MinValue)
				{
					sql.Append(" IsForeign = ?,");
					if (IsForeign == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@IsForeign", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsForeign", SqlDbType.Int)).Value = IsForeign;
					}
					parameterCount++;
				}
				if (IsHighlight != Int32.MinValue)
				{
					sql.Append(" IsHighlight = ?,");
					if (IsHighlight == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = IsHighlight;
					}
					parameterCount++;
				}
				if (GroupCode1 != Int32.MinValue)
				{
					sql.Append(" GroupCode1 = ?,");
					if (GroupCode1 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = GroupCode1;
					}
					parameterCount++;
				}
				if (GroupCode2 != Int32.MinValue)
				{
					sql.Append(" GroupCode2 = ?,");
					if (GroupCode2 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = GroupCode2;
					}
					parameterCount++;
				}
				if (GroupCode3 != Int32.MinValue)
				{
					sql.Append(" GroupCode3 = ?,");
					if (GroupCode3 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = GroupCode3;
					}
					parameterCount++;
				}
				if (GroupCode4 != Int32.MinValue)
				{
					sql.Append(" GroupCode4 = ?,");
					if (GroupCode4 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = GroupCode4;
					}
					parameterCount++;
				}
				if (GroupCode5 != Int32.MinValue)
				{
					sql.Append(" GroupCode5 = ?,");
					if (GroupCode5 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = GroupCode5;
					}
					parameterCount++;
				}
				if (GroupCode6 != Int32.MinValue)
				{
					sql.Append(" GroupCode6 = ?,");
					if (GroupCode6 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = GroupCode6;
					}
					parameterCount++;
				}
				if (GroupCode7 != Int32.MinValue)
				{
					sql.Append(" GroupCode7 = ?,");
					if (GroupCode7 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = GroupCode7;
					}
					parameterCount++;
				}
				if (GroupCode8 != Int32.MinValue)
				{
					sql.Append(" GroupCode8 = ?,");
					if (GroupCode8 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = GroupCode8;
					}
					parameterCount++;
				}
				if (GroupCode9 != Int32.MinValue)
				{
					sql.Append(" GroupCode9 = ?,");
					if (GroupCode9 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = GroupCode9;
					}
					parameterCount++;
				}
				if (GroupCode10 != Int32.MinValue)
				{
					sql.Append(" GroupCode10 = ?,");
					if (GroupCode10 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = GroupCode10;
					}
					parameterCount++;
				}
				if (ContentAmount != Single.MinValue)
				{
					sql.Append(" ContentAmount = ?,");
					if (ContentAmount == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ContentAmount", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ContentAmount", SqlDbType.Float)).Value = ContentAmount;
					}
					parameterCount++;
				}
				if (Desc1 != null)
				{
					sql.Append(" Desc1 = ?,");
					if (Desc1.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc1", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc1", SqlDbType.NVarChar)).Value = Desc1;
					}
					parameterCount++;
				}
				if (Desc2 != null)
				{
					sql.Append(" Desc2 = ?,");
					if (Desc2.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc2", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc2", SqlDbType.NVarChar)).Value = Desc2;
					}
					parameterCount++;
				}
				if (AllowedSalesUnits != null)
				{
					sql.Append(" AllowedSalesUnits = ?,");
					if (AllowedSalesUnits.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@AllowedSalesUnits", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AllowedSalesUnits", SqlDbType.NVarChar)).Value = AllowedSalesUnits;
					}
					parameterCount++;
				}
				if (ProductTypeId != Int32.MinValue)
				{
					sql.Append(" ProductTypeId = ?,");
					if (ProductTypeId == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductTypeId", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductTypeId", SqlDbType.Int)).Value = ProductTypeId;
					}
					parameterCount++;
				}
				// The NULL case for a date declares its parameter as NVarChar, while a real date
				// is declared as DateTime. Both cases append the same column text and marker.
				if (SalesBeginDate != DateTime.MinValue)
				{
					sql.Append(" SalesBeginDate = ?,");
					if (SalesBeginDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesBeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesBeginDate", SqlDbType.DateTime)).Value = SalesBeginDate;
					}
					parameterCount++;
				}
				if (SalesEndDate != DateTime.MinValue)
				{
					sql.Append(" SalesEndDate = ?,");
					if (SalesEndDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesEndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesEndDate", SqlDbType.DateTime)).Value = SalesEndDate;
					}
					parameterCount++;
				}
				if (SalesReturnBeginDate != DateTime.MinValue)
				{
					sql.Append(" SalesReturnBeginDate = ?,");
					if (SalesReturnBeginDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnBeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnBeginDate", SqlDbType.DateTime)).Value = SalesReturnBeginDate;
					}
					parameterCount++;
				}
				if (SalesReturnEndDate != DateTime.MinValue)
				{
					sql.Append(" SalesReturnEndDate = ?,");
					if (SalesReturnEndDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnEndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnEndDate", SqlDbType.DateTime)).Value = SalesReturnEndDate;
					}
					parameterCount++;
				}
				if (MinimumOrderQuantity != Int32.MinValue)
				{
					sql.Append(" MinimumOrderQuantity = ?,");
					if (MinimumOrderQuantity == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@MinimumOrderQuantity", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@MinimumOrderQuantity", SqlDbType.Int)).Value = MinimumOrderQuantity;
					}
					parameterCount++;
				}
				if (OrderQuantityFactor != Int32.MinValue)
				{
					sql.Append(" OrderQuantityFactor = ?,");
					if (OrderQuantityFactor == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@OrderQuantityFactor", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@OrderQuantityFactor", SqlDbType.Int)).Value = OrderQuantityFactor;
					}
					parameterCount++;
				}
				if (ManufacturerExtCode != null)
				{
					sql.Append(" ManufacturerExtCode = ?,");
					if (ManufacturerExtCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ManufacturerExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ManufacturerExtCode", SqlDbType.NVarChar)).Value = ManufacturerExtCode;
					}
					parameterCount++;
				}
				// CompanyId is the last block, so its trailing comma is the one removed after this
				// block. A column added after it must keep the same comma-terminated pattern, or
				// that removal would cut the wrong character. With no column included, the removal
				// trims the space after SET instead, and the count check then skips execution.
				if (CompanyId != Int32.MinValue)
				{
					sql.Append(" CompanyId = ?,");
					if (CompanyId == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@CompanyId", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CompanyId", SqlDbType.Int)).Value = CompanyId;
					}
					parameterCount++;
				}

				// Remove last comma.
				sql.Remove(sql.Length - 1,	1);
				// Add where clause.
				sql.Append(WhereClause());
				
				// Set command
				sqlCommand.CommandText = sql.ToString();

				// Execute Command
				if (parameterCount > 0)
					sqlCommand.ExecuteNonQuery();
				// Disposing and nulling here means the finally block disposes only when an
				// exception skipped these lines. When parameterCount is 0, the command is disposed
				// without ever running.
				sqlCommand.Dispose();
				sqlCommand = null;
			}
			finally
			{
				if(sqlCommand != null)
				{
					sqlCommand.Dispose();
				}
			}
		    // AfterUpdate runs only when no exception escaped. It also runs when nothing was
		    // executed because parameterCount was 0.
		    if(AfterUpdate != null) AfterUpdate();
		}

		/// <summary>
		/// Builds an INSERT that lists only the fields that carry a value, with one ? per column in
		/// the VALUES list. Column names and parameters are appended block by block in the same
		/// order as in _Update, so markers and parameters match by position. Columns left out are
		/// absent from the statement and get whatever the table assigns them. BeforeInsert runs
		/// first and can still alter the fields.
		/// </summary>
		private static void _Insert()
		{
		    if(BeforeInsert != null) BeforeInsert();
			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand sqlCommand = null;
			try
			{
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				// Construct SQL statement
				sql.Append("INSERT INTO ");
				sql.Append(TableName);
				sql.Append(" (");

				// The same counter sizes the VALUES list below. It must rise exactly once for each
				// column name appended, or the column and marker counts would differ.
				int parameterCount = 0;
				// Unlike _Update, no where clause is involved here, so WhereClauseOverride has no
				// effect on inserts.
				if (ID != Int32.MinValue)
				{
					sql.Append(" ID,");
					if (ID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					parameterCount++;
				}
				if (ExtCode != null)
				{
					sql.Append(" ExtCode,");
					if (ExtCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					}
					parameterCount++;
				}
				if (SpeCode != null)
				{
					sql.Append(" SpeCode,");
					if (SpeCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SpeCode", SqlDbType.NVarChar)).Value = SpeCode;
					}
					parameterCount++;
				}
				if (CyphCode != null)
				{
					sql.Append(" CyphCode,");
					if (CyphCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CyphCode", SqlDbType.NVarChar)).Value = CyphCode;
					}
					parameterCount++;
				}
				if (GroupID != Int32.MinValue)
				{
					sql.Append(" GroupID,");
					if (GroupID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupID", SqlDbType.Int)).Value = GroupID;
					}
					parameterCount++;
				}
				if (AltProductID != Int32.MinValue)
				{
					sql.Append(" AltProductID,");
					if (AltProductID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@AltProductID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AltProductID", SqlDbType.Int)).Value = AltProductID;
					}
					parameterCount++;
				}
				if (VatID != Int32.MinValue)
				{
					sql.Append(" VatID,");
					if (VatID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@VatID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@VatID", SqlDbType.Int)).Value = VatID;
					}
					parameterCount++;
				}
				if (Name != null)
				{
					sql.Append(" Name,");
					if (Name.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					parameterCount++;
				}
				if (DisplayOrder != Int32.MinValue)
				{
					sql.Append(" DisplayOrder,");
					if (DisplayOrder == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					parameterCount++;
				}
				if (UnitID != Int32.MinValue)
				{
					sql.Append(" UnitID,");
					if (UnitID == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@UnitID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@UnitID", SqlDbType.Int)).Value = UnitID;
					}
					parameterCount++;
				}
				if (Unit2X != Single.MinValue)
				{
					sql.Append(" Unit2X,");
					if (Unit2X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit2X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit2X", SqlDbType.Float)).Value = Unit2X;
					}
					parameterCount++;
				}
				if (Unit3X != Single.MinValue)
				{
					sql.Append(" Unit3X,");
					if (Unit3X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit3X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit3X", SqlDbType.Float)).Value = Unit3X;
					}
					parameterCount++;
				}
				if (Unit4X != Single.MinValue)
				{
					sql.Append(" Unit4X,");
					if (Unit4X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit4X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit4X", SqlDbType.Float)).Value = Unit4X;
					}
					parameterCount++;
				}
				if (Unit5X != Single.MinValue)
				{
					sql.Append(" Unit5X,");
					if (Unit5X == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit5X", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Unit5X", SqlDbType.Float)).Value = Unit5X;
					}
					parameterCount++;
				}
				if (Quota != Int32.MinValue)
				{
					sql.Append(" Quota,");
					if (Quota == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Quota", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Quota", SqlDbType.Int)).Value = Quota;
					}
					parameterCount++;
				}
				if (StockAlert != Int32.MinValue)
				{
					sql.Append(" StockAlert,");
					if (StockAlert == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@StockAlert", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@StockAlert", SqlDbType.Int)).Value = StockAlert;
					}
					parameterCount++;
				}
				if (Passive != Int32.MinValue)
				{
					sql.Append(" Passive,");
					if (Passive == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					parameterCount++;
				}
				if (BrandId != Int32.MinValue)
				{
					sql.Append(" BrandId,");
					if (BrandId == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@BrandId", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@BrandId", SqlDbType.Int)).Value = BrandId;
					}
					parameterCount++;
				}
				if (IsForeign != Int32.MinValue)
				{
					sql.Append(" IsForeign,");
					if (IsForeign == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@IsForeign", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsForeign", SqlDbType.Int)).Value = IsForeign;
					}
					parameterCount++;
				}
				if (IsHighlight != Int32.MinValue)
				{
					sql.Append(" IsHighlight,");
					if (IsHighlight == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = IsHighlight;
					}
					parameterCount++;
				}
				if (GroupCode1 != Int32.MinValue)
				{
					sql.Append(" GroupCode1,");
					if (GroupCode1 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode1", SqlDbType.Int)).Value = GroupCode1;
					}
					parameterCount++;
				}
				if (GroupCode2 != Int32.MinValue)
				{
					sql.Append(" GroupCode2,");
					if (GroupCode2 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode2", SqlDbType.Int)).Value = GroupCode2;
					}
					parameterCount++;
				}
				if (GroupCode3 != Int32.MinValue)
				{
					sql.Append(" GroupCode3,");
					if (GroupCode3 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode3", SqlDbType.Int)).Value = GroupCode3;
					}
					parameterCount++;
				}
				if (GroupCode4 != Int32.MinValue)
				{
					sql.Append(" GroupCode4,");
					if (GroupCode4 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode4", SqlDbType.Int)).Value = GroupCode4;
					}
					parameterCount++;
				}
				if (GroupCode5 != Int32.MinValue)
				{
					sql.Append(" GroupCode5,");
					if (GroupCode5 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode5", SqlDbType.Int)).Value = GroupCode5;
					}
					parameterCount++;
				}
				if (GroupCode6 != Int32.MinValue)
				{
					sql.Append(" GroupCode6,");
					if (GroupCode6 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode6", SqlDbType.Int)).Value = GroupCode6;
					}
					parameterCount++;
				}
				if (GroupCode7 != Int32.MinValue)
				{
					sql.Append(" GroupCode7,");
					if (GroupCode7 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode7", SqlDbType.Int)).Value = GroupCode7;
					}
					parameterCount++;
				}
				if (GroupCode8 != Int32.MinValue)
				{
					sql.Append(" GroupCode8,");
					if (GroupCode8 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode8", SqlDbType.Int)).Value = GroupCode8;
					}
					parameterCount++;
				}
				if (GroupCode9 != Int32.MinValue)
				{
					sql.Append(" GroupCode9,");
					if (GroupCode9 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode9", SqlDbType.Int)).Value = GroupCode9;
					}
					parameterCount++;
				}
				if (GroupCode10 != Int32.MinValue)
				{
					sql.Append(" GroupCode10,");
					if (GroupCode10 == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@GroupCode10", SqlDbType.Int)).Value = GroupCode10;
					}
					parameterCount++;
				}
				if (ContentAmount != Single.MinValue)
				{
					sql.Append(" ContentAmount,");
					if (ContentAmount == Single.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ContentAmount", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ContentAmount", SqlDbType.Float)).Value = ContentAmount;
					}
					parameterCount++;
				}
				// The string rule is the same as in _Update. Empty text is inserted as empty text,
				// and the word null in any case becomes NULL.
				if (Desc1 != null)
				{
					sql.Append(" Desc1,");
					if (Desc1.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc1", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc1", SqlDbType.NVarChar)).Value = Desc1;
					}
					parameterCount++;
				}
				if (Desc2 != null)
				{
					sql.Append(" Desc2,");
					if (Desc2.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc2", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Desc2", SqlDbType.NVarChar)).Value = Desc2;
					}
					parameterCount++;
				}
				if (AllowedSalesUnits != null)
				{
					sql.Append(" AllowedSalesUnits,");
					if (AllowedSalesUnits.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@AllowedSalesUnits", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@AllowedSalesUnits", SqlDbType.NVarChar)).Value = AllowedSalesUnits;
					}
					parameterCount++;
				}
				if (ProductTypeId != Int32.MinValue)
				{
					sql.Append(" ProductTypeId,");
					if (ProductTypeId == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductTypeId", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductTypeId", SqlDbType.Int)).Value = ProductTypeId;
					}
					parameterCount++;
				}
				// Dates use the same DateTime.MinValue skip and DateTime.MaxValue NULL markers as
				// in _Update, with the same parameter types.
				if (SalesBeginDate != DateTime.MinValue)
				{
					sql.Append(" SalesBeginDate,");
					if (SalesBeginDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesBeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesBeginDate", SqlDbType.DateTime)).Value = SalesBeginDate;
					}
					parameterCount++;
				}
				if (SalesEndDate != DateTime.MinValue)
				{
					sql.Append(" SalesEndDate,");
					if (SalesEndDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesEndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesEndDate", SqlDbType.DateTime)).Value = SalesEndDate;
					}
					parameterCount++;
				}
				if (SalesReturnBeginDate != DateTime.MinValue)
				{
					sql.Append(" SalesReturnBeginDate,");
					if (SalesReturnBeginDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnBeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnBeginDate", SqlDbType.DateTime)).Value = SalesReturnBeginDate;
					}
					parameterCount++;
				}
				if (SalesReturnEndDate != DateTime.MinValue)
				{
					sql.Append(" SalesReturnEndDate,");
					if (SalesReturnEndDate == DateTime.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnEndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesReturnEndDate", SqlDbType.DateTime)).Value = SalesReturnEndDate;
					}
					parameterCount++;
				}
				if (MinimumOrderQuantity != Int32.MinValue)
				{
					sql.Append(" MinimumOrderQuantity,");
					if (MinimumOrderQuantity == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@MinimumOrderQuantity", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@MinimumOrderQuantity", SqlDbType.Int)).Value = MinimumOrderQuantity;
					}
					parameterCount++;
				}
				if (OrderQuantityFactor != Int32.MinValue)
				{
					sql.Append(" OrderQuantityFactor,");
					if (OrderQuantityFactor == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@OrderQuantityFactor", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@OrderQuantityFactor", SqlDbType.Int)).Value = OrderQuantityFactor;
					}
					parameterCount++;
				}
				if (ManufacturerExtCode != null)
				{
					sql.Append(" ManufacturerExtCode,");
					if (ManufacturerExtCode.ToLower().Equals("null"))
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@ManufacturerExtCode", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ManufacturerExtCode", SqlDbType.NVarChar)).Value = ManufacturerExtCode;
					}
					parameterCount++;
				}
				// As in _Update, the last block leaves the trailing comma that is stripped right
				// after it. New columns must be added here and in _Update in matching order.
				if (CompanyId != Int32.MinValue)
				{
					sql.Append(" CompanyId,");
					if (CompanyId == Int32.MaxValue)
					{
					    sqlCommand.Parameters.Add(new SqlCommonParameter("@CompanyId", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CompanyId", SqlDbType.Int)).Value = CompanyId;
					}
					parameterCount++;
				}

				// Remove last comma.
				sql.Remove(sql.Length - 1,	1);
				// Finish SQL Command.
				sql.Append(") VALUES (");
				// Emits one ? per included column. For example, with ID, ExtCode and Name
				// included, the column list reads ( ID, ExtCode, Name once its comma is removed.
				// This loop yields ?,?,? and the next two lines trim the comma and close the list.
				// The result is ( ID, ExtCode, Name) VALUES (?,?,?).
				for(int i = 0; i < parameterCount; i++)
				{
					sql.Append("?,");
				}
				// With zero columns there is no comma to trim, so this removes the opening
				// parenthesis instead. The parameterCount check below keeps that text from being
				// executed.
				sql.Remove(sql.Length - 1, 1);
				sql.Append(")");

				// Set Command
				sqlCommand.CommandText = sql.ToString();

				// Execute Command
				if (parameterCount > 0)
					sqlCommand.ExecuteNonQuery();
				// This uses the same disposal pattern as _Update: the finally block acts only when
				// an exception skipped these two lines.
				sqlCommand.Dispose();
				sqlCommand = null;
			}
			finally
			{
				if(sqlCommand != null)
				{
					sqlCommand.Dispose();
				}
			}
		    // Like AfterUpdate, AfterInsert fires only on the path without an exception, including
		    // the case where nothing was executed.
		    if(AfterInsert != null) AfterInsert();
		}
		
		/// <summary>
		/// Returns the filter shared by Delete, the COUNT in Update and _Update. The default
		/// inlines ID as text rather than binding a parameter. ID 42 yields a leading space, then
		/// WHERE  Id = 42, and an ID left at Int32.MinValue yields Id = -2147483648.
		/// </summary>
		public static string WhereClause()
		{
			// An override replaces the default entirely and is called again on every use. Its
			// result is appended straight after the table name or SET list, so it must supply its
			// own leading space and WHERE keyword.
			if(WhereClauseOverride != null)
			    return WhereClauseOverride();

			string where = " WHERE " + " Id = " + ID;
			return where;
		}
	}
}
