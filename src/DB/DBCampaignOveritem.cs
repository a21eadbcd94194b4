/*
 * Carries one row of tblCampaignOveritem through a text command. Process gets a command number and
 * a delimited string, Parse splits the string into the class's static fields, and then Delete
 * removes the row or Update writes it. Update counts the rows matching WhereClause and calls
 * _Update when at least one exists, otherwise _Insert, so the pair acts as an upsert. All record
 * data sits in static fields shared by every caller, so Parse must run just before Delete or
 * Update and only one record is handled at a time. Optional static delegates run around parsing,
 * updating and inserting.
 */
namespace bravaNia.DB {
	using System;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Text;
	using System.Windows.Forms;
	using bravaNia.SqlCommon;
	using bravaNia.Utils;

	/// <summary>
	/// Parse writes each field below and the SQL builders read it. Sentinel values decide, per
	/// column, whether it is left out or written as NULL. Int32.MinValue, float.MinValue,
	/// DateTime.MinValue and a null string mean leave the column out. Int32.MaxValue,
	/// float.MaxValue, DateTime.MaxValue and the text "null" in any letter case mean store a
	/// database NULL.
	/// </summary>
	internal class DBCampaignOveritem
	{
		/// <summary>
		/// These are optional hooks that take no arguments, and each is invoked only when it is not
		/// null. BeforeParse and AfterParse wrap Parse, BeforeUpdate and AfterUpdate wrap _Update,
		/// and BeforeInsert and AfterInsert wrap _Insert. The After hooks sit after the try/finally
		/// blocks, so they run only when the statement path finished without throwing. Delete calls
		/// none of them.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its returned text replaces the default " WHERE  Id = &lt;ID&gt;" wherever
		/// WhereClause is used: in Delete, in the existence count in Update and in _Update. It is
		/// appended straight after the table name or after the SET list, so it must begin with a
		/// space and the WHERE keyword. _Insert builds no WHERE text, so the override has no effect
		/// there.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		/// <summary>
		/// This is the row key. The default WhereClause matches on it, so it selects the row for
		/// delete, count and update unless an override is set.
		/// </summary>
		public static int ID;
		public static int CampaignID;
		public static int CampaignRuleID;
		/// <summary>
		/// For the text columns, null leaves the column out of the statement. The text "null" in
		/// any letter case stores NULL. Any other string, including an empty one, is bound as
		/// NVarChar.
		/// </summary>
		public static String ProductIn;
		public static String ProductOut;
		public static String ProductGroupIn;
		public static String ProductGroupOut;
		/// <summary>
		/// These hold numeric limits and discount amounts. float.MinValue leaves the column out and
		/// float.MaxValue stores NULL. Any other value, including 0 or a negative number, is
		/// written as given.
		/// </summary>
		public static float MinCost;
		public static float MaxCost;
		public static float MinQuantity;
		public static float MaxQuantity;
		public static float DiscountPer;
		public static float DiscountValue;
		/// <summary>
		/// This is an int with the same MinValue (skip) and MaxValue (NULL) markers. 0 is an
		/// ordinary value and is written.
		/// </summary>
		public static int Passive;
		/// <summary>
		/// These dates use DateTime.MinValue to skip the column and DateTime.MaxValue to store
		/// NULL.
		/// </summary>
		public static DateTime BeginDate;
		public static DateTime EndDate;
		public static String ProductGroupCodeDetailIn;
		/// <summary>
		/// MaxApply and LeftApply are plain ints with the MinValue and MaxValue markers, so neither
		/// can hold the real values -2147483648 or 2147483647.
		/// </summary>
		public static int MaxApply;
		public static int LeftApply;
		public static String ExtCodePattern;
		public static String SpecodePattern;
		public static String CyphcodePattern;
		public static String RegionIn;
		public static String RegionOut;
		public static String CityIn;
		public static String CityOut;
		public static String CustomerGroupIn;
		public static String CustomerGroupOut;
		public static String CustomerIn;
		public static String CustomerOut;
		public static String CustomerGroupCodeDetailIn;
		public static String CustomerExtCodePattern;
		public static String CustomerSpecodePattern;
		public static String CustomerCyphcodePattern;
		public static String BrandIn;
		public static String BrandOut;
		public static String BrandGroupIn;
		public static String BrandGroupOut;
		public static String ParentCustomerIn;
		public static String ParentCustomerOut;
		/// <summary>
		/// The table name is placed unquoted into every statement text. The default WhereClause
		/// does not repeat it.
		/// </summary>
		private static String TableName = "tblCampaignOveritem";

		/* End of Class Variables */
		 static DBCampaignOveritem()
		{
			 // This registers Process in the shared command table under key 1320. It runs in a
			 // static constructor, so the registration happens only once the type is first
			 // touched. Some code must reference the class before a dispatch on 1320 can find it.
			 Commands.Table.Add ( 1320, new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// This is the entry point for dispatched commands. Parse always runs first, so the static
		/// fields describe the incoming record. The last decimal digit of CommandNo then chooses
		/// the action. For the registered key, 1320 % 10 = 0, so it updates or inserts. A number
		/// such as 1322 gives 2 and deletes. Every other remainder also falls to Update.
		/// </summary>
		public static void Process(int CommandNo, String parseString)
		{
			Parse(parseString);

			if( CommandNo % 10 == 2 )
			{
				Delete();
			}
			else
			{
				// Update decides between UPDATE and INSERT itself, so the sender does not need to
				// know whether the row already exists.
				Update();
			}
		}

		/// <summary>
		/// Reads forty tokens in a fixed order, one per field, so the sender's field order must
		/// match these lines exactly. Inserting or reordering a read here changes the expected
		/// input format. Fields are overwritten in place, so if a read throws partway, earlier
		/// fields already hold new values while later ones keep the previous record's values, and
		/// AfterParse does not run.
		/// </summary>
		public static void Parse(String parseString)
		{
			// BeforeParse runs while the fields still hold the previous record's values.
			if (BeforeParse != null )
			{
				BeforeParse();
			}

			StringTokenizer tok = new StringTokenizer( parseString );
			ID = tok.NextInt();
			CampaignID = tok.NextInt();
			CampaignRuleID = tok.NextInt();
			ProductIn = tok.Next();
			ProductOut = tok.Next();
			ProductGroupIn = tok.Next();
			ProductGroupOut = tok.Next();
			MinCost = tok.NextFloat();
			MaxCost = tok.NextFloat();
			MinQuantity = tok.NextFloat();
			MaxQuantity = tok.NextFloat();
			DiscountPer = tok.NextFloat();
			DiscountValue = tok.NextFloat();
			Passive = tok.NextInt();
			BeginDate = tok.NextDateTime();
			EndDate = tok.NextDateTime();
			ProductGroupCodeDetailIn = tok.Next();
			MaxApply = tok.NextInt();
			LeftApply = tok.NextInt();
			ExtCodePattern = tok.Next();
			SpecodePattern = tok.Next();
			CyphcodePattern = tok.Next();
			RegionIn = tok.Next();
			RegionOut = tok.Next();
			CityIn = tok.Next();
			CityOut = tok.Next();
			CustomerGroupIn = tok.Next();
			CustomerGroupOut = tok.Next();
			CustomerIn = tok.Next();
			CustomerOut = tok.Next();
			CustomerGroupCodeDetailIn = tok.Next();
			CustomerExtCodePattern = tok.Next();
			CustomerSpecodePattern = tok.Next();
			CustomerCyphcodePattern = tok.Next();
			BrandIn = tok.Next();
			BrandOut = tok.Next();
			BrandGroupIn = tok.Next();
			BrandGroupOut = tok.Next();
			ParentCustomerIn = tok.Next();
			ParentCustomerOut = tok.Next();
			// AfterParse runs with every field filled. It can therefore adjust values before
			// Process passes control to Delete or Update, which read them.
			if (AfterParse != null )
			{
				AfterParse();
			}

		}

		/// <summary>
		/// Deletes the rows selected by WhereClause, by default those with the ID from the last
		/// Parse. For example, ID 42 gives "DELETE FROM tblCampaignOveritem WHERE  Id = 42". No
		/// parameters are bound, so only the ID or the override text decides which rows go. No
		/// hooks are called on this path.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand deleteCmd = null;
			try
			{
				// Each command is created from the shared connection on clsDB.self. That
				// connection must therefore be set up before any Process call reaches the
				// database.
				deleteCmd = clsDB.self.sqlConnection.CreateCommand();
				deleteCmd.CommandType = CommandType.Text;
				StringBuilder strb = new StringBuilder(500);
				strb.Append("DELETE FROM " );
				strb.Append(TableName);
				strb.Append( WhereClause() );
				deleteCmd.CommandText = strb.ToString();
				deleteCmd.ExecuteNonQuery();
			}
			finally
			{
				// The finally block disposes the command even when building or executing throws,
				// and the exception still reaches the caller.
				if (deleteCmd != null)
				{
					deleteCmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Works as an upsert. A SELECT COUNT(*) over the same WhereClause picks the path: a count
		/// above zero runs _Update on the matching rows, while zero or a null scalar runs _Insert.
		/// The count and the write are separate statements, so the choice rests on the row state at
		/// the moment of the count.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand queryCmd = null; 
			try
			{
				queryCmd = clsDB.self.sqlConnection.CreateCommand();
				queryCmd.CommandType = CommandType.Text;
				StringBuilder strb = new StringBuilder( 100 );
				strb.Append( "SELECT COUNT(*) FROM " );
				strb.Append( TableName );
				strb.Append(WhereClause());
				queryCmd.CommandText = strb.ToString();
				Object count = queryCmd.ExecuteScalar();
				// The count command is disposed and set to null before the write starts. This way
				// only one command from this method is open at a time, and the finally block does
				// not dispose it a second time.
				queryCmd.Dispose(); queryCmd = null;
				// ExecuteScalar returns an object, which is turned into text and parsed back. For
				// example, a count of 1 becomes "1", then 1, and 1 > 0 selects _Update. A null
				// result short-circuits to _Insert without parsing.
				if (count != null && Int32.Parse(count.ToString())>0 )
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
				if (queryCmd != null)
				{
					queryCmd.Dispose();
				}
			}
		}

			
		/// <summary>
		/// Builds "UPDATE tblCampaignOveritem SET col = ?, ..." from every field that does not hold
		/// its skip sentinel, binding one parameter per column. For example, with only ID = 5 and
		/// CampaignID = 7 set, the text is "UPDATE tblCampaignOveritem SET  ID = ?, CampaignID = ?
		/// WHERE  Id = 5", bound to 5 and 7.
		/// </summary>
		private static void _Update()
		{
			if( BeforeUpdate != null )
			{
				BeforeUpdate();
			}

			StringBuilder stb = new StringBuilder( 1000 );

			SqlCommonCommand insertCmd = null;
				
			try
			{
				insertCmd = clsDB.self.sqlConnection.CreateCommand();
				insertCmd.CommandType = CommandType.Text;
			
				stb.Append("UPDATE ");
				stb.Append(TableName );
				stb.Append(" SET ");

				// paramCount counts the columns added, and it alone decides whether the statement
				// is executed.
				int paramCount = 0;
				// The ? markers are unnamed, so values pair with columns by position. Each block
				// appends its column text and adds exactly one parameter, and the blocks must stay
				// in the same order for text and parameters. ID is written into the SET list too;
				// with the default WhereClause it is set to the value it is matched on.
				if( ID != Int32.MinValue )
				{
					stb.Append(" ID = ?,");
					// Int32.MaxValue is the marker for storing NULL, so the real value 2147483647
					// can never be written to an int column here.
					if (ID == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					paramCount++;
				}

				if( CampaignID != Int32.MinValue )
				{
					stb.Append(" CampaignID = ?,");
					if (CampaignID == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = CampaignID;
					}
					paramCount++;
				}

				if( CampaignRuleID != Int32.MinValue )
				{
					stb.Append(" CampaignRuleID = ?,");
					if (CampaignRuleID == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = CampaignRuleID;
					}
					paramCount++;
				}

				// A null string leaves the column out. The text "null" in any letter case, such as
				// "NULL" or "Null", stores a database NULL, so a literal string "null" cannot be
				// saved. An empty string matches neither check and is written as an empty value.
				if( ProductIn != null )
				{
					stb.Append(" ProductIn = ?,");
					if (ProductIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value = ProductIn;
					}
					paramCount++;
				}

				if( ProductOut != null )
				{
					stb.Append(" ProductOut = ?,");
					if (ProductOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value = ProductOut;
					}
					paramCount++;
				}

				if( ProductGroupIn != null )
				{
					stb.Append(" ProductGroupIn = ?,");
					if (ProductGroupIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value = ProductGroupIn;
					}
					paramCount++;
				}

				if( ProductGroupOut != null )
				{
					stb.Append(" ProductGroupOut = ?,");
					if (ProductGroupOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value = ProductGroupOut;
					}
					paramCount++;
				}

				// The float sentinels are the exact extremes. float.MinValue skips the column,
				// float.MaxValue stores NULL, and every other value is bound as Float.
				if( MinCost != float.MinValue )
				{
					stb.Append(" MinCost = ?,");
					if (MinCost == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = MinCost;
					}
					paramCount++;
				}

				if( MaxCost != float.MinValue )
				{
					stb.Append(" MaxCost = ?,");
					if (MaxCost == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = MaxCost;
					}
					paramCount++;
				}

				if( MinQuantity != float.MinValue )
				{
					stb.Append(" MinQuantity = ?,");
					if (MinQuantity == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = MinQuantity;
					}
					paramCount++;
				}

				if( MaxQuantity != float.MinValue )
				{
					stb.Append(" MaxQuantity = ?,");
					if (MaxQuantity == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = MaxQuantity;
					}
					paramCount++;
				}

				if( DiscountPer != float.MinValue )
				{
					stb.Append(" DiscountPer = ?,");
					if (DiscountPer == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DiscountPer;
					}
					paramCount++;
				}

				if( DiscountValue != float.MinValue )
				{
					stb.Append(" DiscountValue = ?,");
					if (DiscountValue == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = DiscountValue;
					}
					paramCount++;
				}

				if( Passive != Int32.MinValue )
				{
					stb.Append(" Passive = ?,");
					if (Passive == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					paramCount++;
				}

				// A BeginDate of DateTime.MinValue skips the column and DateTime.MaxValue stores
				// NULL. Any other date is bound with SqlDbType.DateTime.
				if( BeginDate != DateTime.MinValue )
				{
					stb.Append(" BeginDate = ?,");
					if (BeginDate == DateTime.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
					}
					paramCount++;
				}

				if( EndDate != DateTime.MinValue )
				{
					stb.Append(" EndDate = ?,");
					if (EndDate == DateTime.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
					}
					paramCount++;
				}

				if( ProductGroupCodeDetailIn != null )
				{
					stb.Append(" ProductGroupCodeDetailIn = ?,");
					if (ProductGroupCodeDetailIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupCodeDetailIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupCodeDetailIn", SqlDbType.NVarChar)).Value = ProductGroupCodeDetailIn;
					}
					paramCount++;
				}

				// MaxApply follows the int scheme: MinValue skips the column, MaxValue writes
				// NULL, and 0 is written as 0.
				if( MaxApply != Int32.MinValue )
				{
					stb.Append(" MaxApply = ?,");
					if (MaxApply == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = MaxApply;
					}
					paramCount++;
				}

				if( LeftApply != Int32.MinValue )
				{
					stb.Append(" LeftApply = ?,");
					if (LeftApply == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = LeftApply;
					}
					paramCount++;
				}

				if( ExtCodePattern != null )
				{
					stb.Append(" ExtCodePattern = ?,");
					if (ExtCodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value = ExtCodePattern;
					}
					paramCount++;
				}

				if( SpecodePattern != null )
				{
					stb.Append(" SpecodePattern = ?,");
					if (SpecodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value = SpecodePattern;
					}
					paramCount++;
				}

				if( CyphcodePattern != null )
				{
					stb.Append(" CyphcodePattern = ?,");
					if (CyphcodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value = CyphcodePattern;
					}
					paramCount++;
				}

				// The region, city, customer, brand and parent-customer columns below all repeat
				// the string rule. Each adds its column text and its parameter together, keeping
				// the positional order intact.
				if( RegionIn != null )
				{
					stb.Append(" RegionIn = ?,");
					if (RegionIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = RegionIn;
					}
					paramCount++;
				}

				if( RegionOut != null )
				{
					stb.Append(" RegionOut = ?,");
					if (RegionOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = RegionOut;
					}
					paramCount++;
				}

				if( CityIn != null )
				{
					stb.Append(" CityIn = ?,");
					if (CityIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = CityIn;
					}
					paramCount++;
				}

				if( CityOut != null )
				{
					stb.Append(" CityOut = ?,");
					if (CityOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = CityOut;
					}
					paramCount++;
				}

				if( CustomerGroupIn != null )
				{
					stb.Append(" CustomerGroupIn = ?,");
					if (CustomerGroupIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = CustomerGroupIn;
					}
					paramCount++;
				}

				if( CustomerGroupOut != null )
				{
					stb.Append(" CustomerGroupOut = ?,");
					if (CustomerGroupOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = CustomerGroupOut;
					}
					paramCount++;
				}

				if( CustomerIn != null )
				{
					stb.Append(" CustomerIn = ?,");
					if (CustomerIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = CustomerIn;
					}
					paramCount++;
				}

				if( CustomerOut != null )
				{
					stb.Append(" CustomerOut = ?,");
					if (CustomerOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = CustomerOut;
					}
					paramCount++;
				}

				if( CustomerGroupCodeDetailIn != null )
				{
					stb.Append(" CustomerGroupCodeDetailIn = ?,");
					if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = CustomerGroupCodeDetailIn;
					}
					paramCount++;
				}

				if( CustomerExtCodePattern != null )
				{
					stb.Append(" CustomerExtCodePattern = ?,");
					if (CustomerExtCodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = CustomerExtCodePattern;
					}
					paramCount++;
				}

				if( CustomerSpecodePattern != null )
				{
					stb.Append(" CustomerSpecodePattern = ?,");
					if (CustomerSpecodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = CustomerSpecodePattern;
					}
					paramCount++;
				}

				if( CustomerCyphcodePattern != null )
				{
					stb.Append(" CustomerCyphcodePattern = ?,");
					if (CustomerCyphcodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = CustomerCyphcodePattern;
					}
					paramCount++;
				}

				if( BrandIn != null )
				{
					stb.Append(" BrandIn = ?,");
					if (BrandIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value = BrandIn;
					}
					paramCount++;
				}

				if( BrandOut != null )
				{
					stb.Append(" BrandOut = ?,");
					if (BrandOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value = BrandOut;
					}
					paramCount++;
				}

				if( BrandGroupIn != null )
				{
					stb.Append(" BrandGroupIn = ?,");
					if (BrandGroupIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value = BrandGroupIn;
					}
					paramCount++;
				}

				if( BrandGroupOut != null )
				{
					stb.Append(" BrandGroupOut = ?,");
					if (BrandGroupOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value = BrandGroupOut;
					}
					paramCount++;
				}

				if( ParentCustomerIn != null )
				{
					stb.Append(" ParentCustomerIn = ?,");
					if (ParentCustomerIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = ParentCustomerIn;
					}
					paramCount++;
				}

				if( ParentCustomerOut != null )
				{
					stb.Append(" ParentCustomerOut = ?,");
					if (ParentCustomerOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = ParentCustomerOut;
					}
					paramCount++;
				}

				// Drops the final comma after the last assignment. When paramCount is zero it
				// drops the space after SET instead, but then the statement is not executed.
				stb.Remove(stb.Length - 1, 1);
				// The WHERE text is appended directly and starts with a space, giving for example
				// "... CampaignID = ? WHERE  Id = 5".
				stb.Append( WhereClause() );
				insertCmd.CommandText = stb.ToString();
				// When every field holds its skip marker, no statement is sent, yet AfterUpdate
				// below still runs.
				if( paramCount > 0 )
				{
					insertCmd.ExecuteNonQuery();
				}
				// Disposing and setting the command to null here releases it on success. The
				// finally block then acts only when an exception left insertCmd set.
				insertCmd.Dispose();
				insertCmd = null;
			}
			finally
			{
				if (insertCmd != null)
				{
					insertCmd.Dispose();
				}
			}
			// This is reached only if the try block did not throw. The fields still hold the
			// record that was written, unless BeforeUpdate changed them.
			if( AfterUpdate != null )
			{
				AfterUpdate();
			}
		}

		/// <summary>
		/// Builds "INSERT INTO tblCampaignOveritem ( col, ...) VALUES (?, ...)" using the same skip
		/// and NULL markers and the same column order as _Update. Columns left out receive whatever
		/// the table supplies for them. No WHERE text is used here, so WhereClauseOverride has no
		/// effect on inserts.
		/// </summary>
		private static void _Insert()
		{
			if( BeforeInsert != null )
			{
				BeforeInsert();
			}

			StringBuilder stb = new StringBuilder( 1000 );

			SqlCommonCommand insertCmd = null;
				
			try
			{
				insertCmd = clsDB.self.sqlConnection.CreateCommand();
				insertCmd.CommandType = CommandType.Text;
			
				stb.Append("INSERT INTO ");
				stb.Append(TableName );
				stb.Append(" (");

				int paramCount = 0;
				// ID is inserted like any other column when it is not Int32.MinValue, and
				// Int32.MaxValue asks for a NULL ID. Column names and parameters are added in
				// lockstep so the positional ? markers line up later.
				if( ID != Int32.MinValue )
				{
					stb.Append(" ID,");
					if (ID == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					paramCount++;
				}

				if( CampaignID != Int32.MinValue )
				{
					stb.Append(" CampaignID,");
					if (CampaignID == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = CampaignID;
					}
					paramCount++;
				}

				if( CampaignRuleID != Int32.MinValue )
				{
					stb.Append(" CampaignRuleID,");
					if (CampaignRuleID == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = CampaignRuleID;
					}
					paramCount++;
				}

				// Strings follow the same rule: null skips the column, "null" in any case inserts
				// NULL, and anything else is bound as NVarChar.
				if( ProductIn != null )
				{
					stb.Append(" ProductIn,");
					if (ProductIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value = ProductIn;
					}
					paramCount++;
				}

				if( ProductOut != null )
				{
					stb.Append(" ProductOut,");
					if (ProductOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value = ProductOut;
					}
					paramCount++;
				}

				if( ProductGroupIn != null )
				{
					stb.Append(" ProductGroupIn,");
					if (ProductGroupIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value = ProductGroupIn;
					}
					paramCount++;
				}

				if( ProductGroupOut != null )
				{
					stb.Append(" ProductGroupOut,");
					if (ProductGroupOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value = ProductGroupOut;
					}
					paramCount++;
				}

				// A float column is listed unless it holds float.MinValue, and float.MaxValue
				// inserts NULL.
				if( MinCost != float.MinValue )
				{
					stb.Append(" MinCost,");
					if (MinCost == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = MinCost;
					}
					paramCount++;
				}

				if( MaxCost != float.MinValue )
				{
					stb.Append(" MaxCost,");
					if (MaxCost == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = MaxCost;
					}
					paramCount++;
				}

				if( MinQuantity != float.MinValue )
				{
					stb.Append(" MinQuantity,");
					if (MinQuantity == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = MinQuantity;
					}
					paramCount++;
				}

				if( MaxQuantity != float.MinValue )
				{
					stb.Append(" MaxQuantity,");
					if (MaxQuantity == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = MaxQuantity;
					}
					paramCount++;
				}

				if( DiscountPer != float.MinValue )
				{
					stb.Append(" DiscountPer,");
					if (DiscountPer == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DiscountPer;
					}
					paramCount++;
				}

				if( DiscountValue != float.MinValue )
				{
					stb.Append(" DiscountValue,");
					if (DiscountValue == float.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = DiscountValue;
					}
					paramCount++;
				}

				if( Passive != Int32.MinValue )
				{
					stb.Append(" Passive,");
					if (Passive == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					paramCount++;
				}

				// A date column is listed unless it holds DateTime.MinValue, and DateTime.MaxValue
				// inserts NULL.
				if( BeginDate != DateTime.MinValue )
				{
					stb.Append(" BeginDate,");
					if (BeginDate == DateTime.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
					}
					paramCount++;
				}

				if( EndDate != DateTime.MinValue )
				{
					stb.Append(" EndDate,");
					if (EndDate == DateTime.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
					}
					paramCount++;
				}

				if( ProductGroupCodeDetailIn != null )
				{
					stb.Append(" ProductGroupCodeDetailIn,");
					if (ProductGroupCodeDetailIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupCodeDetailIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ProductGroupCodeDetailIn", SqlDbType.NVarChar)).Value = ProductGroupCodeDetailIn;
					}
					paramCount++;
				}

				if( MaxApply != Int32.MinValue )
				{
					stb.Append(" MaxApply,");
					if (MaxApply == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = MaxApply;
					}
					paramCount++;
				}

				if( LeftApply != Int32.MinValue )
				{
					stb.Append(" LeftApply,");
					if (LeftApply == Int32.MaxValue)
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = LeftApply;
					}
					paramCount++;
				}

				if( ExtCodePattern != null )
				{
					stb.Append(" ExtCodePattern,");
					if (ExtCodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value = ExtCodePattern;
					}
					paramCount++;
				}

				if( SpecodePattern != null )
				{
					stb.Append(" SpecodePattern,");
					if (SpecodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value = SpecodePattern;
					}
					paramCount++;
				}

				if( CyphcodePattern != null )
				{
					stb.Append(" CyphcodePattern,");
					if (CyphcodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value = CyphcodePattern;
					}
					paramCount++;
				}

				if( RegionIn != null )
				{
					stb.Append(" RegionIn,");
					if (RegionIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = RegionIn;
					}
					paramCount++;
				}

				if( RegionOut != null )
				{
					stb.Append(" RegionOut,");
					if (RegionOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = RegionOut;
					}
					paramCount++;
				}

				if( CityIn != null )
				{
					stb.Append(" CityIn,");
					if (CityIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = CityIn;
					}
					paramCount++;
				}

				if( CityOut != null )
				{
					stb.Append(" CityOut,");
					if (CityOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = CityOut;
					}
					paramCount++;
				}

				if( CustomerGroupIn != null )
				{
					stb.Append(" CustomerGroupIn,");
					if (CustomerGroupIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = CustomerGroupIn;
					}
					paramCount++;
				}

				if( CustomerGroupOut != null )
				{
					stb.Append(" CustomerGroupOut,");
					if (CustomerGroupOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = CustomerGroupOut;
					}
					paramCount++;
				}

				if( CustomerIn != null )
				{
					stb.Append(" CustomerIn,");
					if (CustomerIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = CustomerIn;
					}
					paramCount++;
				}

				if( CustomerOut != null )
				{
					stb.Append(" CustomerOut,");
					if (CustomerOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = CustomerOut;
					}
					paramCount++;
				}

				if( CustomerGroupCodeDetailIn != null )
				{
					stb.Append(" CustomerGroupCodeDetailIn,");
					if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = CustomerGroupCodeDetailIn;
					}
					paramCount++;
				}

				if( CustomerExtCodePattern != null )
				{
					stb.Append(" CustomerExtCodePattern,");
					if (CustomerExtCodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = CustomerExtCodePattern;
					}
					paramCount++;
				}

				if( CustomerSpecodePattern != null )
				{
					stb.Append(" CustomerSpecodePattern,");
					if (CustomerSpecodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = CustomerSpecodePattern;
					}
					paramCount++;
				}

				if( CustomerCyphcodePattern != null )
				{
					stb.Append(" CustomerCyphcodePattern,");
					if (CustomerCyphcodePattern.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = CustomerCyphcodePattern;
					}
					paramCount++;
				}

				if( BrandIn != null )
				{
					stb.Append(" BrandIn,");
					if (BrandIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value = BrandIn;
					}
					paramCount++;
				}

				if( BrandOut != null )
				{
					stb.Append(" BrandOut,");
					if (BrandOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value = BrandOut;
					}
					paramCount++;
				}

				if( BrandGroupIn != null )
				{
					stb.Append(" BrandGroupIn,");
					if (BrandGroupIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value = BrandGroupIn;
					}
					paramCount++;
				}

				if( BrandGroupOut != null )
				{
					stb.Append(" BrandGroupOut,");
					if (BrandGroupOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value = BrandGroupOut;
					}
					paramCount++;
				}

				if( ParentCustomerIn != null )
				{
					stb.Append(" ParentCustomerIn,");
					if (ParentCustomerIn.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = ParentCustomerIn;
					}
					paramCount++;
				}

				if( ParentCustomerOut != null )
				{
					stb.Append(" ParentCustomerOut,");
					if (ParentCustomerOut.ToLower().Equals("null"))
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						insertCmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = ParentCustomerOut;
					}
					paramCount++;
				}

				// Removes the trailing comma after the last column name.
				stb.Remove(stb.Length - 1, 1);
				stb.Append(") VALUES (");
				// Writes one ? per counted column, matching the parameters added above. For
				// example, with ID and CampaignID set, "( ID, CampaignID" becomes "( ID,
				// CampaignID) VALUES (?,?,", and after the trim and ")" the text is "INSERT INTO
				// tblCampaignOveritem ( ID, CampaignID) VALUES (?,?)".
				for (int i = 0; i < paramCount; i++ )
				{
					stb.Append("?,");
				}
				// Drops the last comma of the ? list. With no columns it drops the "(" instead,
				// but the statement is then not executed.
				stb.Remove(stb.Length - 1, 1);
				stb.Append(")");
				insertCmd.CommandText = stb.ToString();
				// Zero columns means there is nothing to insert, so no statement is executed, and
				// AfterInsert still runs.
				if( paramCount > 0 )
				{
					insertCmd.ExecuteNonQuery();
				}
				insertCmd.Dispose();
				insertCmd = null;
			}
			finally
			{
				if (insertCmd != null)
				{
					insertCmd.Dispose();
				}
			}
			// This runs only after the try block completed without an exception.
			if( AfterInsert != null )
			{
				AfterInsert();
			}
		}
		/// <summary>
		/// Returns the text appended after the table name in Delete and Update, and after the SET
		/// list in _Update. Without an override it matches on the current static ID; for example,
		/// ID 42 yields " WHERE  Id = 42". The leading space keeps it apart from the text before
		/// it.
		/// </summary>
		public static string WhereClause()
		{
			// The override's text is returned unchanged, with no check of its form.
			if ( WhereClauseOverride != null )
			{
				return WhereClauseOverride();
			}
			// The ID is placed into the text as its decimal string rather than bound as a
			// parameter, so this value comes straight from the last Parse or from whatever a hook
			// set.
			string whereclause = " WHERE "+" Id = "+ID;
			return whereclause;

		}
	}
}
