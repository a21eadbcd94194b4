/*
 * Holds one row of tblCampaignOverall in static fields and writes it to the database when a
 * command arrives. The static constructor registers Process in Commands.Table under 1330. Process
 * calls Parse to fill every field from a token string, then uses the last decimal digit of the
 * command number to either delete the row or upsert it through Update. Update counts the rows
 * matching WhereClause and hands off to _Update or _Insert, each of which builds SQL with
 * positional ? placeholders from only the fields that are set. All state is static, so each Parse
 * replaces the previous values and must run before the write that uses them.
 */
using System;
using System.Data;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	/// <summary>
	/// Lookup by Id
	/// Select/Delete/Update on tblCampaignOverall
	///	</summary>
	class DBCampaignOverall
	{
			

	/// <summary>
	/// This event is raised before parsing
	/// </summary>
	public static DBEventHandler BeforeParse;
	/// <summary>
	/// This event is raised after parsing and before execute
	/// </summary>
	public static DBEventHandler AfterParse;
	/// <summary>
	/// This event is raised before update
	/// </summary>
	public static DBEventHandler BeforeUpdate;
	/// <summary>
	/// This event is raised after execute
	/// </summary>
	public static DBEventHandler AfterUpdate;
	/// <summary>
	/// This event is raised before insert
	/// </summary>
	public static DBEventHandler BeforeInsert;
	/// <summary>
	/// This event is raised after insert
	/// </summary>
	public static DBEventHandler AfterInsert;


	/// <summary>
	/// This event is raised before building a where clause to allow users to override
	/// </summary>
	public static WhereClauseHandler WhereClauseOverride;

	/// <summary>
	/// Parsed first from the token string. Besides being written as a column like any other int, it
	/// is the value WhereClause appends, so it selects the row for Delete, for the existence count
	/// in Update and for _Update unless WhereClauseOverride is set.
	/// </summary>
	public static int ID;

	/// <summary>
	/// For every int field, int.MinValue keeps the column out of the INSERT or UPDATE and
	/// int.MaxValue writes a database NULL; any other value is bound as it is.
	/// </summary>
	public static int CampaignID;

	public static int CampaignRuleID;

	/// <summary>
	/// The float fields follow the same rule, with float.MinValue meaning leave out and
	/// float.MaxValue meaning NULL. The tests use exact equality, so only those exact values act as
	/// markers and a value such as 0 is written normally.
	/// </summary>
	public static float MinCost;

	public static float MaxCost;

	public static float MinQuantity;

	public static float MaxQuantity;

	public static float DiscountPer;

	public static float DiscountValue;

	public static int Passive;

	/// <summary>
	/// The dates use DateTime.MinValue to leave the column out and DateTime.MaxValue to write NULL.
	/// </summary>
	public static DateTime BeginDate;

	public static DateTime EndDate;

	/// <summary>
	/// For every string field a null reference leaves the column out, while the text null in any
	/// letter case, such as NULL or Null, writes a database NULL; an empty string is written as an
	/// empty value.
	/// </summary>
	public static string CustomerGroupCodeDetailIn;

	public static int MinType;

	public static int MaxApply;

	public static int LeftApply;

	public static string RegionIn;

	public static string RegionOut;

	public static string CityIn;

	public static string CityOut;

	public static string CustomerGroupIn;

	public static string CustomerGroupOut;

	public static string CustomerIn;

	public static string CustomerOut;

	public static string CustomerExtCodePattern;

	public static string CustomerSpecodePattern;

	public static string CustomerCyphcodePattern;

	public static string ParentCustomerIn;

	public static string ParentCustomerOut;


	/// <summary>
	/// Assigned once by the static constructor and used by every statement built here.
	/// </summary>
	static string TableName;
	/// <summary>
	/// Runs once, before the first access to any static member, so Process is registered in the
	/// command table only after something first touches this class.
	/// </summary>
	static DBCampaignOverall()
	{
		TableName = "tblCampaignOverall";

		// Maps command number 1330 to Process so the shared command table can pass row data to
		// this class.
		Commands.Table.Add(1330, new DBProcessEventHandler(Process));
	}

	/// <summary>
	/// Always parses before acting, so the delete or upsert sees the fields just read from
	/// parseString rather than values left over from an earlier command.
	/// </summary>
	public static void Process(int CommandNo, string parseString)
	{
		Parse(parseString);
		// Only the last decimal digit counts: 1332 % 10 = 2 selects Delete, while 1330 and 1331
		// give 0 and 1 and fall to Update, as does every digit other than 2. For a negative number
		// C# returns a negative remainder such as -2, which also goes to Update.
		switch((CommandNo % 10))
		{
			case 2 :
				Delete();
				break;
			default:
				Update();
				break;
		}
	}

	/// <summary>
	/// Reads all 29 fields in a fixed positional order, so the token string must list its values in
	/// exactly this order. BeforeParse runs before any field changes and AfterParse after all of
	/// them are set.
	/// </summary>
	public static void Parse(string parseString)
	{
		if (BeforeParse != null)	BeforeParse();

		StringTokenizer tok = new StringTokenizer(parseString);
		// Each Next call consumes one token, so moving or removing a line here would shift every
		// later value into the wrong field.
		ID = tok.NextInt();
		CampaignID = tok.NextInt();
		CampaignRuleID = tok.NextInt();
		MinCost = tok.NextFloat();
		MaxCost = tok.NextFloat();
		MinQuantity = tok.NextFloat();
		MaxQuantity = tok.NextFloat();
		DiscountPer = tok.NextFloat();
		DiscountValue = tok.NextFloat();
		Passive = tok.NextInt();
		// If a date read here equals DateTime.MinValue or DateTime.MaxValue, the write methods
		// later skip the column or store NULL.
		BeginDate = tok.NextDateTime();
		EndDate = tok.NextDateTime();
		// Strings are kept as raw tokens. The text null is not turned into a null reference here;
		// _Update and _Insert recognise it when they bind parameters.
		CustomerGroupCodeDetailIn = tok.Next();
		MinType = tok.NextInt();
		MaxApply = tok.NextInt();
		LeftApply = tok.NextInt();
		RegionIn = tok.Next();
		RegionOut = tok.Next();
		CityIn = tok.Next();
		CityOut = tok.Next();
		CustomerGroupIn = tok.Next();
		CustomerGroupOut = tok.Next();
		CustomerIn = tok.Next();
		CustomerOut = tok.Next();
		CustomerExtCodePattern = tok.Next();
		CustomerSpecodePattern = tok.Next();
		CustomerCyphcodePattern = tok.Next();
		ParentCustomerIn = tok.Next();
		ParentCustomerOut = tok.Next();
		if (AfterParse != null)	AfterParse();
	}

	/// <summary>
	/// Deletes the rows matched by WhereClause, by default those whose Id equals the current ID. No
	/// events fire, and the parsed values other than ID are not used.
	/// </summary>
	public static void Delete()
	{
		
		SqlCommonCommand cmd = null;

		try
		{
			// The command comes from the shared connection in clsDB.self. The finally block
			// disposes it even when ExecuteNonQuery throws, and the exception still propagates to
			// the caller.
			cmd = clsDB.self.sqlConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;

			// Example: with ID = 7 and no override the text becomes DELETE FROM tblCampaignOverall
			// WHERE  Id = 7.
			System.Text.StringBuilder SQL = new System.Text.StringBuilder(500);
			SQL.Append("DELETE FROM ");
			SQL.Append(TableName);
			SQL.Append(WhereClause());
			cmd.CommandText = SQL.ToString();

			cmd.ExecuteNonQuery();
		}
		finally
		{
			if (cmd != null)	cmd.Dispose();
		}

	}

	/// <summary>
	/// This method replaces both Update and Insert
	/// </summary>
	public static void Update()
	{
		// Chooses between updating and inserting by counting matching rows, so the same parsed
		// data can be sent whether or not the row exists yet.
		SqlCommonCommand cmd = null;

		try
		{
			cmd = clsDB.self.sqlConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;

			System.Text.StringBuilder SQL = new System.Text.StringBuilder(100);
			// With ID = 7 this is SELECT COUNT(*) FROM tblCampaignOverall WHERE  Id = 7.
			SQL.Append("SELECT COUNT(*) FROM ");
			SQL.Append(TableName);
			SQL.Append(WhereClause());
			cmd.CommandText = SQL.ToString();

			// The COUNT(*) result is turned into text and parsed. A count of 0 or a null result
			// leads to _Insert, and any positive count leads to _Update.
			object count = cmd.ExecuteScalar();
			// The count command is disposed and nulled before the write so the finally block does
			// not dispose it a second time; _Update and _Insert each create their own command.
			cmd.Dispose();
			cmd = null;
			if (count != null && int.Parse(count.ToString()) > 0)
			{
				_Update();
			}else
			{
				_Insert();
			}
		}
		finally
		{
			if (cmd != null)	cmd.Dispose();
		}

	}

	/// <summary>
	/// Builds UPDATE tblCampaignOverall SET col = ?, ... WHERE ... with one clause for each field
	/// not holding its leave-out marker, adding one parameter per clause in the same order.
	/// BeforeUpdate runs before anything is built.
	/// </summary>
	private static void _Update()
	{
		if (BeforeUpdate != null)	BeforeUpdate();

		System.Text.StringBuilder SQL = new System.Text.StringBuilder(1000);
		SqlCommonCommand cmd = null;

		try 
		{
			// create Command
			cmd = clsDB.self.sqlConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;

			// Build the update statement
			SQL.Append("UPDATE ");
			SQL.Append(TableName);
			SQL.Append(" SET ");
			// Counts the appended SET clauses; the count later decides whether the statement runs
			// at all.
			int colCount = 0;

			if (ID != int.MinValue)
			{			
				// The placeholders are positional ?, so the parameter names are only labels. The
				// order of Parameters.Add must match the order of the clauses, which is why each
				// Append sits right beside its Add. ID itself is also in the SET list, so an
				// update writes Id back as well as matching on it.
				SQL.Append(" ID = ?,");
				// int.MaxValue binds DBNull, so ID = 2147483647 stores NULL rather than that
				// number.
				if (ID == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
				colCount++;
			}

			if (CampaignID != int.MinValue)
			{			
				SQL.Append(" CampaignID = ?,");
				if (CampaignID == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = CampaignID;
				colCount++;
			}

			if (CampaignRuleID != int.MinValue)
			{			
				SQL.Append(" CampaignRuleID = ?,");
				if (CampaignRuleID == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = CampaignRuleID;
				colCount++;
			}

			// Example: MinCost = 10.5 appends MinCost = ? with a Float parameter of 10.5, and
			// MinCost = float.MaxValue appends the same clause bound to DBNull.
			if (MinCost != float.MinValue)
			{			
				SQL.Append(" MinCost = ?,");
				if (MinCost == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = MinCost;
				colCount++;
			}

			if (MaxCost != float.MinValue)
			{			
				SQL.Append(" MaxCost = ?,");
				if (MaxCost == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = MaxCost;
				colCount++;
			}

			if (MinQuantity != float.MinValue)
			{			
				SQL.Append(" MinQuantity = ?,");
				if (MinQuantity == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = MinQuantity;
				colCount++;
			}

			if (MaxQuantity != float.MinValue)
			{			
				SQL.Append(" MaxQuantity = ?,");
				if (MaxQuantity == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = MaxQuantity;
				colCount++;
			}

			if (DiscountPer != float.MinValue)
			{			
				SQL.Append(" DiscountPer = ?,");
				if (DiscountPer == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DiscountPer;
				colCount++;
			}

			if (DiscountValue != float.MinValue)
			{			
				SQL.Append(" DiscountValue = ?,");
				if (DiscountValue == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = DiscountValue;
				colCount++;
			}

			if (Passive != int.MinValue)
			{			
				SQL.Append(" Passive = ?,");
				if (Passive == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
				colCount++;
			}

			if (BeginDate != DateTime.MinValue)
			{			
				SQL.Append(" BeginDate = ?,");
				// The NULL case binds DBNull with type NVarChar, while a real date is bound as
				// SqlDbType.DateTime.
				if (BeginDate == DateTime.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
				colCount++;
			}

			if (EndDate != DateTime.MinValue)
			{			
				SQL.Append(" EndDate = ?,");
				if (EndDate == DateTime.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
				colCount++;
			}

			// The null-reference check must come before ToLower, which would throw on a null
			// string.
			if (CustomerGroupCodeDetailIn != null)
			{			
				SQL.Append(" CustomerGroupCodeDetailIn = ?,");
				// ToLower folds the letter case, so NULL, Null and null all bind DBNull; any other
				// text, including an empty string, is stored as it is.
				if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = CustomerGroupCodeDetailIn;
				colCount++;
			}

			if (MinType != int.MinValue)
			{			
				SQL.Append(" MinType = ?,");
				if (MinType == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MinType", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MinType", SqlDbType.Int)).Value = MinType;
				colCount++;
			}

			if (MaxApply != int.MinValue)
			{			
				SQL.Append(" MaxApply = ?,");
				if (MaxApply == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = MaxApply;
				colCount++;
			}

			if (LeftApply != int.MinValue)
			{			
				SQL.Append(" LeftApply = ?,");
				if (LeftApply == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = LeftApply;
				colCount++;
			}

			if (RegionIn != null)
			{			
				SQL.Append(" RegionIn = ?,");
				if (RegionIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = RegionIn;
				colCount++;
			}

			if (RegionOut != null)
			{			
				SQL.Append(" RegionOut = ?,");
				if (RegionOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = RegionOut;
				colCount++;
			}

			if (CityIn != null)
			{			
				SQL.Append(" CityIn = ?,");
				if (CityIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = CityIn;
				colCount++;
			}

			if (CityOut != null)
			{			
				SQL.Append(" CityOut = ?,");
				if (CityOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = CityOut;
				colCount++;
			}

			if (CustomerGroupIn != null)
			{			
				SQL.Append(" CustomerGroupIn = ?,");
				if (CustomerGroupIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = CustomerGroupIn;
				colCount++;
			}

			if (CustomerGroupOut != null)
			{			
				SQL.Append(" CustomerGroupOut = ?,");
				if (CustomerGroupOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = CustomerGroupOut;
				colCount++;
			}

			if (CustomerIn != null)
			{			
				SQL.Append(" CustomerIn = ?,");
				if (CustomerIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = CustomerIn;
				colCount++;
			}

			if (CustomerOut != null)
			{			
				SQL.Append(" CustomerOut = ?,");
				if (CustomerOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = CustomerOut;
				colCount++;
			}

			if (CustomerExtCodePattern != null)
			{			
				SQL.Append(" CustomerExtCodePattern = ?,");
				if (CustomerExtCodePattern.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = CustomerExtCodePattern;
				colCount++;
			}

			if (CustomerSpecodePattern != null)
			{			
				SQL.Append(" CustomerSpecodePattern = ?,");
				if (CustomerSpecodePattern.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = CustomerSpecodePattern;
				colCount++;
			}

			if (CustomerCyphcodePattern != null)
			{			
				SQL.Append(" CustomerCyphcodePattern = ?,");
				if (CustomerCyphcodePattern.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = CustomerCyphcodePattern;
				colCount++;
			}

			if (ParentCustomerIn != null)
			{			
				SQL.Append(" ParentCustomerIn = ?,");
				if (ParentCustomerIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = ParentCustomerIn;
				colCount++;
			}

			if (ParentCustomerOut != null)
			{			
				SQL.Append(" ParentCustomerOut = ?,");
				if (ParentCustomerOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = ParentCustomerOut;
				colCount++;
			}

			// Every clause ends in a comma, so removing the last character drops the final one;
			// for example SET  ID = ?, CampaignID = ?, becomes SET  ID = ?, CampaignID = ?. With
			// no clauses it removes the trailing space of SET instead, and that statement is never
			// executed.
			SQL.Remove(SQL.Length - 1, 1);
			// The where text begins with a space, so it can follow the last clause directly.
			SQL.Append(WhereClause());
			cmd.CommandText = SQL.ToString();
			// With colCount 0 the statement is built but not run, yet AfterUpdate still fires
			// below.
			if (colCount > 0)
			{
				cmd.ExecuteNonQuery();
			}
			// Disposed and nulled here on success, so the finally block disposes only when an
			// exception left cmd set.
			cmd.Dispose();
			cmd = null;
		}
		finally
		{
			if (cmd != null)
			{
				cmd.Dispose();
			}
		}
		
		// Placed after the finally block, so AfterUpdate fires only when no exception escaped the
		// try.
		if (AfterUpdate != null)	AfterUpdate();

	}

	/// <summary>
	/// Builds INSERT INTO tblCampaignOverall ( cols ) VALUES ( ?, ... ) from the same fields and
	/// markers as _Update. A skipped column is simply absent from the statement, so the database
	/// decides its value.
	/// </summary>
	private static void _Insert()
	{
		if (BeforeInsert != null)	BeforeInsert();

		System.Text.StringBuilder SQL = new System.Text.StringBuilder(1000);
		SqlCommonCommand cmd = null;

		try 
		{
			// create Command
			cmd = clsDB.self.sqlConnection.CreateCommand();
			cmd.CommandType = CommandType.Text;

			// Build the insert statement
			SQL.Append("INSERT INTO ");
			SQL.Append(TableName);
			SQL.Append(" (");
			// Counts the listed columns and is used to emit exactly that many ? placeholders,
			// keeping the column list and the VALUES list the same length.
			int ColCount = 0;


			if (ID != int.MinValue)
			{			
				// When set, ID is inserted like any other column, so a row created here carries
				// the Id that the default WhereClause later matches.
				SQL.Append(" ID,");
				if (ID == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
				ColCount++;
			}

			if (CampaignID != int.MinValue)
			{			
				SQL.Append(" CampaignID,");
				if (CampaignID == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignID", SqlDbType.Int)).Value = CampaignID;
				ColCount++;
			}

			if (CampaignRuleID != int.MinValue)
			{			
				SQL.Append(" CampaignRuleID,");
				if (CampaignRuleID == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value = CampaignRuleID;
				ColCount++;
			}

			if (MinCost != float.MinValue)
			{			
				SQL.Append(" MinCost,");
				if (MinCost == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MinCost", SqlDbType.Float)).Value = MinCost;
				ColCount++;
			}

			if (MaxCost != float.MinValue)
			{			
				SQL.Append(" MaxCost,");
				if (MaxCost == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MaxCost", SqlDbType.Float)).Value = MaxCost;
				ColCount++;
			}

			if (MinQuantity != float.MinValue)
			{			
				SQL.Append(" MinQuantity,");
				if (MinQuantity == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MinQuantity", SqlDbType.Float)).Value = MinQuantity;
				ColCount++;
			}

			if (MaxQuantity != float.MinValue)
			{			
				SQL.Append(" MaxQuantity,");
				if (MaxQuantity == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MaxQuantity", SqlDbType.Float)).Value = MaxQuantity;
				ColCount++;
			}

			if (DiscountPer != float.MinValue)
			{			
				SQL.Append(" DiscountPer,");
				if (DiscountPer == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", SqlDbType.Float)).Value = DiscountPer;
				ColCount++;
			}

			if (DiscountValue != float.MinValue)
			{			
				SQL.Append(" DiscountValue,");
				if (DiscountValue == float.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@DiscountValue", SqlDbType.Float)).Value = DiscountValue;
				ColCount++;
			}

			if (Passive != int.MinValue)
			{			
				SQL.Append(" Passive,");
				if (Passive == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
				ColCount++;
			}

			if (BeginDate != DateTime.MinValue)
			{			
				SQL.Append(" BeginDate,");
				if (BeginDate == DateTime.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
				ColCount++;
			}

			if (EndDate != DateTime.MinValue)
			{			
				SQL.Append(" EndDate,");
				if (EndDate == DateTime.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
				ColCount++;
			}

			if (CustomerGroupCodeDetailIn != null)
			{			
				SQL.Append(" CustomerGroupCodeDetailIn,");
				if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar)).Value = CustomerGroupCodeDetailIn;
				ColCount++;
			}

			if (MinType != int.MinValue)
			{			
				SQL.Append(" MinType,");
				if (MinType == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MinType", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MinType", SqlDbType.Int)).Value = MinType;
				ColCount++;
			}

			if (MaxApply != int.MinValue)
			{			
				SQL.Append(" MaxApply,");
				if (MaxApply == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@MaxApply", SqlDbType.Int)).Value = MaxApply;
				ColCount++;
			}

			if (LeftApply != int.MinValue)
			{			
				SQL.Append(" LeftApply,");
				if (LeftApply == int.MaxValue)
					cmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@LeftApply", SqlDbType.Int)).Value = LeftApply;
				ColCount++;
			}

			if (RegionIn != null)
			{			
				SQL.Append(" RegionIn,");
				if (RegionIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", SqlDbType.NVarChar)).Value = RegionIn;
				ColCount++;
			}

			if (RegionOut != null)
			{			
				SQL.Append(" RegionOut,");
				if (RegionOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", SqlDbType.NVarChar)).Value = RegionOut;
				ColCount++;
			}

			if (CityIn != null)
			{			
				SQL.Append(" CityIn,");
				if (CityIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CityIn", SqlDbType.NVarChar)).Value = CityIn;
				ColCount++;
			}

			if (CityOut != null)
			{			
				SQL.Append(" CityOut,");
				if (CityOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CityOut", SqlDbType.NVarChar)).Value = CityOut;
				ColCount++;
			}

			if (CustomerGroupIn != null)
			{			
				SQL.Append(" CustomerGroupIn,");
				if (CustomerGroupIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", SqlDbType.NVarChar)).Value = CustomerGroupIn;
				ColCount++;
			}

			if (CustomerGroupOut != null)
			{			
				SQL.Append(" CustomerGroupOut,");
				if (CustomerGroupOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", SqlDbType.NVarChar)).Value = CustomerGroupOut;
				ColCount++;
			}

			if (CustomerIn != null)
			{			
				SQL.Append(" CustomerIn,");
				if (CustomerIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", SqlDbType.NVarChar)).Value = CustomerIn;
				ColCount++;
			}

			if (CustomerOut != null)
			{			
				SQL.Append(" CustomerOut,");
				if (CustomerOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", SqlDbType.NVarChar)).Value = CustomerOut;
				ColCount++;
			}

			if (CustomerExtCodePattern != null)
			{			
				SQL.Append(" CustomerExtCodePattern,");
				if (CustomerExtCodePattern.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", SqlDbType.NVarChar)).Value = CustomerExtCodePattern;
				ColCount++;
			}

			if (CustomerSpecodePattern != null)
			{			
				SQL.Append(" CustomerSpecodePattern,");
				if (CustomerSpecodePattern.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", SqlDbType.NVarChar)).Value = CustomerSpecodePattern;
				ColCount++;
			}

			if (CustomerCyphcodePattern != null)
			{			
				SQL.Append(" CustomerCyphcodePattern,");
				if (CustomerCyphcodePattern.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar)).Value = CustomerCyphcodePattern;
				ColCount++;
			}

			if (ParentCustomerIn != null)
			{			
				SQL.Append(" ParentCustomerIn,");
				if (ParentCustomerIn.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", SqlDbType.NVarChar)).Value = ParentCustomerIn;
				ColCount++;
			}

			if (ParentCustomerOut != null)
			{			
				SQL.Append(" ParentCustomerOut,");
				if (ParentCustomerOut.ToLower().Equals("null"))
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", SqlDbType.NVarChar)).Value = ParentCustomerOut;
				ColCount++;
			}

			// Drops the trailing comma of the column list; for example INSERT INTO
			// tblCampaignOverall ( ID, CampaignID, becomes INSERT INTO tblCampaignOverall ( ID,
			// CampaignID.
			SQL.Remove(SQL.Length - 1, 1);
			SQL.Append(") VALUES (");

			// Emits one ?, per column, and the last comma is then removed. With ID and CampaignID
			// set, the result is INSERT INTO tblCampaignOverall ( ID, CampaignID) VALUES (?,?),
			// bound in the order the parameters were added.
			for (int i = 0; i < ColCount; i++)
			{
				SQL.Append("?,");
			}
			// With ColCount 0 the earlier Remove takes off the opening parenthesis of the column
			// list and this one takes off the parenthesis after VALUES; that text is never
			// executed because of the check below.
			SQL.Remove(SQL.Length - 1, 1);
			SQL.Append(")");
			cmd.CommandText = SQL.ToString();
			// As in _Update, nothing runs with zero columns, but AfterInsert still fires.
			if (ColCount > 0)
			{
				cmd.ExecuteNonQuery();
			}
			cmd.Dispose();
			cmd = null;
		}
		finally
		{
			if (cmd != null)
			{
				cmd.Dispose();
			}
		}
		
		// Like AfterUpdate, this fires only if the insert did not throw.
		if (AfterInsert != null)	AfterInsert();
	}

	/// <summary>
	/// The result starts with a space so callers can append it straight after the table name or the
	/// SET list.
	/// </summary>
	public static string WhereClause()
	{
		// An override replaces the whole clause, so its text must supply its own leading space and
		// WHERE keyword. It applies to Delete, the existence count and _Update alike, but not to
		// _Insert.
		if (WhereClauseOverride != null)	return WhereClauseOverride();

		// ID is joined into the text as a number rather than bound as a parameter, unlike the
		// column values. For ID = 42 the result is WHERE  Id = 42, with two spaces from the joined
		// pieces.
		string SQL = " WHERE " + " Id = " + ID;
		return SQL;
	}
}
}
