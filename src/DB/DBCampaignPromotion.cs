/*
 * Maps one delimited command string onto a row of tblCampaignPromotion and writes it through the
 * shared connection in clsDB.self. The static constructor registers Process under command number
 * 1340. Process runs Parse, which fills the static fields in a fixed token order, and then either
 * deletes the row or upserts it. Update counts the rows that match WhereClause and then calls
 * _Update or _Insert. Both build a parameterized statement only from fields that are not at their
 * skip sentinel. All values live in static fields, so each call overwrites the previous record and
 * every method reads whatever Parse last stored.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using SqlCeCommand = bravaNia.SqlCommon.SqlCommonCommand;
using SqlCeParameter = bravaNia.SqlCommon.SqlCommonParameter;

namespace bravaNia.DB
{
  /// <summary>
  /// Holds no instance state: every member is static. The thirty value fields match the table
  /// columns one to one, in the same order that Parse reads the tokens and the write methods emit
  /// the columns.
  /// </summary>
  class DBCampaignPromotion
  {
    /// <summary>
    /// Optional hooks that take no arguments and run around parsing, updating and inserting. Each
    /// is checked for null before the call, so leaving one unset just skips it. Delete fires none
    /// of them.
    /// </summary>
    public static DBEventHandler BeforeParse = null;
    public static DBEventHandler AfterParse = null;
    public static DBEventHandler BeforeUpdate = null;
    public static DBEventHandler AfterUpdate = null;
    public static DBEventHandler BeforeInsert = null;
    public static DBEventHandler AfterInsert = null;
    /// <summary>
    /// When set, this replaces the default ID-based WHERE clause for Delete, for the existence
    /// count in Update and for the UPDATE statement. _Insert builds no WHERE clause, so the
    /// override has no effect there.
    /// </summary>
    public static WhereClauseHandler WhereClauseOverride = null;
    /// <summary>
    /// Integer columns use two sentinels in _Update and _Insert: int.MinValue leaves the column out
    /// of the statement entirely, and int.MaxValue writes NULL.
    /// </summary>
    public static int ID;
    public static int XorGroupID;
    public static int CampaignID;
    public static int CampaignRuleID;
    public static int CampaignRuleDetailID;
    /// <summary>
    /// String columns follow the same pattern: a null reference leaves the column out, and the text
    /// "null" in any letter case writes NULL.
    /// </summary>
    public static string Product;
    public static string ProductQuantity;
    public static string ProductGroup;
    public static string ProductGroupQuantity;
    public static int Passive;
    public static int MaxApply;
    public static int LeftApply;
    public static string SelectedUnit;
    public static string RegionIn;
    public static string RegionOut;
    public static string CityIn;
    public static string CityOut;
    public static string CustomerGroupIn;
    public static string CustomerGroupOut;
    public static string CustomerIn;
    public static string CustomerOut;
    public static string CustomerGroupCodeDetailIn;
    public static string CustomerExtCodePattern;
    public static string CustomerSpecodePattern;
    public static string CustomerCyphcodePattern;
    public static int CanMultiple;
    public static int ReserveUsed;
    public static int Priority;
    public static string ParentCustomerIn;
    public static string ParentCustomerOut;
    /// <summary>
    /// Spliced directly into every generated statement.
    /// </summary>
    static string TableName = "tblCampaignPromotion";
    
    /// <summary>
    /// Runs once before the class is first used and adds Process to the shared command table under
    /// 1340.
    /// </summary>
    static DBCampaignPromotion()
    {
      Commands.Table.Add(1340, new DBProcessEventHandler(Process));
    }
    
    /// <summary>
    /// The last decimal digit of CommandNo picks the operation. For example, 1342 gives 2 and
    /// deletes, while 1340, 1341 or 1343 fall to the default and upsert.
    /// </summary>
    public static void Process(int CommandNo, string parseString)
    {
      // Parsing comes first because Delete, Update and WhereClause all read the static fields it
      // sets.
      Parse(parseString);
      switch (CommandNo % 10)
      {
        case 2:
          Delete();
          break;
        // Every other remainder upserts, including the negative remainders that a negative
        // CommandNo produces.
        default:
          Update();
          break;
      }
    }
    
    /// <summary>
    /// Reads the tokens strictly in column order: five integers, four strings, three integers,
    /// thirteen strings, three integers and two strings, 30 values in all. Reordering any read
    /// shifts every later value into the wrong field.
    /// </summary>
    public static void Parse(string parseString)
    {
      // Runs before any field is assigned, so the hook still sees the previous record's values.
      if (BeforeParse != null) BeforeParse();
      // Parse applies no defaults or sentinels of its own; whatever NextInt and Next return is
      // stored unchanged.
      StringTokenizer stk = new StringTokenizer(parseString);
      ID = stk.NextInt();
      XorGroupID = stk.NextInt();
      CampaignID = stk.NextInt();
      CampaignRuleID = stk.NextInt();
      CampaignRuleDetailID = stk.NextInt();
      Product = stk.Next();
      ProductQuantity = stk.Next();
      ProductGroup = stk.Next();
      ProductGroupQuantity = stk.Next();
      Passive = stk.NextInt();
      MaxApply = stk.NextInt();
      LeftApply = stk.NextInt();
      SelectedUnit = stk.Next();
      RegionIn = stk.Next();
      RegionOut = stk.Next();
      CityIn = stk.Next();
      CityOut = stk.Next();
      CustomerGroupIn = stk.Next();
      CustomerGroupOut = stk.Next();
      CustomerIn = stk.Next();
      CustomerOut = stk.Next();
      CustomerGroupCodeDetailIn = stk.Next();
      CustomerExtCodePattern = stk.Next();
      CustomerSpecodePattern = stk.Next();
      CustomerCyphcodePattern = stk.Next();
      CanMultiple = stk.NextInt();
      ReserveUsed = stk.NextInt();
      Priority = stk.NextInt();
      ParentCustomerIn = stk.Next();
      ParentCustomerOut = stk.Next();
      // Runs after all 30 fields are populated and before Delete or Update, so changes made here
      // reach the statement that gets written.
      if (AfterParse != null) AfterParse();
    }
    
    /// <summary>
    /// Deletes the rows that match WhereClause, by default those whose Id equals the parsed ID. No
    /// parameters are bound, because the value is embedded in the clause text.
    /// </summary>
    public static void Delete()
    {
      SqlCeCommand cmd = null;
      try
      {
        // The command is created on the shared connection held by clsDB.self; this class never
        // opens or closes that connection.
        cmd = clsDB.self.sqlConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;
        StringBuilder strSql = new StringBuilder(500);
        strSql.Append("DELETE FROM ");
        strSql.Append(TableName);
        strSql.Append(WhereClause());
        cmd.CommandText = strSql.ToString();
        // The affected-row count is discarded, so deleting an ID that has no row raises nothing.
        cmd.ExecuteNonQuery();
      }
      finally
      {
        // Disposes the command even when ExecuteNonQuery throws; the exception still propagates to
        // the caller.
        if (cmd != null) cmd.Dispose();
      }
    }
    
    /// <summary>
    /// Upsert: one COUNT(*) query with the same WHERE clause decides between _Update and _Insert.
    /// For example, a count of 1 updates the existing row, while a count of 0 or a null scalar
    /// inserts a new one.
    /// </summary>
    public static void Update()
    {
      SqlCeCommand cmd = null;
      try
      {
        cmd = clsDB.self.sqlConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;
        StringBuilder strSql = new StringBuilder(100);
        // Because the count reuses WhereClause, an override also decides whether an existing row
        // is found.
        strSql.Append("SELECT COUNT(*) FROM ");
        strSql.Append(TableName);
        strSql.Append(WhereClause());
        cmd.CommandText = strSql.ToString();
        // The scalar is read through its string form, so int.Parse does not depend on which
        // numeric type the provider returns for COUNT(*).
        object rs = cmd.ExecuteScalar();
        // The count command is disposed and nulled before the branch. The finally block therefore
        // does not dispose it a second time, and only the command that _Update or _Insert creates
        // is alive while they run.
        cmd.Dispose();
        cmd = null;
        // If int.Parse throws on non-integer text, the exception propagates and the finally block
        // has nothing to dispose, because cmd is already null.
        if ((rs != null) && (int.Parse(rs.ToString()) > 0)) _Update(); else _Insert();
      }
      finally
      {
        if (cmd != null) cmd.Dispose();
      }
    }
    
    /// <summary>
    /// Builds UPDATE ... SET with one "column = ?" pair for each field not at its skip sentinel,
    /// then appends WhereClause. For example, with ID 5, Priority int.MaxValue and every other
    /// field skipped, the text becomes "UPDATE tblCampaignPromotion SET  ID = ?, Priority = ? WHERE
    /// Id = 5", bound to 5 and DBNull.
    /// </summary>
    private static void _Update()
    {
      // Fires before the statement is built, so field changes made by the hook are included.
      if (BeforeUpdate != null) BeforeUpdate();
      StringBuilder strSql = new StringBuilder(1000);
      SqlCeCommand cmd = null;
      try
      {
        cmd = clsDB.self.sqlConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;
        strSql.Append("UPDATE ");
        strSql.Append(TableName);
        strSql.Append(" SET ");
        // col counts the columns appended. Each block adds its placeholder text and its parameter
        // together, so parameter order matches placeholder order in the statement.
        int col = 0;
        // ID is also written back in SET; with the default WHERE clause it is assigned the same
        // value it is matched on.
        if (ID != int.MinValue)
        {
          // The leading space and trailing comma keep the pairs separated; the comma after the
          // final pair is trimmed once all blocks have run.
          strSql.Append(" ID = ?,");
          // int.MaxValue is never stored as a number: it is bound as DBNull and clears the column.
          if (ID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int))).Value = ID;
          col++;
        }
        if (XorGroupID != int.MinValue)
        {
          strSql.Append(" XorGroupID = ?,");
          if (XorGroupID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@XorGroupID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@XorGroupID", SqlDbType.Int))).Value = XorGroupID;
          col++;
        }
        if (CampaignID != int.MinValue)
        {
          strSql.Append(" CampaignID = ?,");
          if (CampaignID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignID", SqlDbType.Int))).Value = CampaignID;
          col++;
        }
        if (CampaignRuleID != int.MinValue)
        {
          strSql.Append(" CampaignRuleID = ?,");
          if (CampaignRuleID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleID", SqlDbType.Int))).Value = CampaignRuleID;
          col++;
        }
        if (CampaignRuleDetailID != int.MinValue)
        {
          strSql.Append(" CampaignRuleDetailID = ?,");
          if (CampaignRuleDetailID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleDetailID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleDetailID", SqlDbType.Int))).Value = CampaignRuleDetailID;
          col++;
        }
        // First string column. The text is lowercased before the comparison, so "NULL", "Null" and
        // "null" all clear the column, while an empty string is written as an empty value.
        if (Product != null)
        {
          strSql.Append(" Product = ?,");
          if (Product.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Product", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Product", SqlDbType.NVarChar))).Value = Product;
          col++;
        }
        if (ProductQuantity != null)
        {
          strSql.Append(" ProductQuantity = ?,");
          if (ProductQuantity.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductQuantity", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductQuantity", SqlDbType.NVarChar))).Value = ProductQuantity;
          col++;
        }
        if (ProductGroup != null)
        {
          strSql.Append(" ProductGroup = ?,");
          if (ProductGroup.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroup", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroup", SqlDbType.NVarChar))).Value = ProductGroup;
          col++;
        }
        if (ProductGroupQuantity != null)
        {
          strSql.Append(" ProductGroupQuantity = ?,");
          if (ProductGroupQuantity.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroupQuantity", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroupQuantity", SqlDbType.NVarChar))).Value = ProductGroupQuantity;
          col++;
        }
        // Integer blocks from here on follow the same two-sentinel rule as ID.
        if (Passive != int.MinValue)
        {
          strSql.Append(" Passive = ?,");
          if (Passive == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Passive", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Passive", SqlDbType.Int))).Value = Passive;
          col++;
        }
        if (MaxApply != int.MinValue)
        {
          strSql.Append(" MaxApply = ?,");
          if (MaxApply == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@MaxApply", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@MaxApply", SqlDbType.Int))).Value = MaxApply;
          col++;
        }
        if (LeftApply != int.MinValue)
        {
          strSql.Append(" LeftApply = ?,");
          if (LeftApply == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@LeftApply", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@LeftApply", SqlDbType.Int))).Value = LeftApply;
          col++;
        }
        if (SelectedUnit != null)
        {
          strSql.Append(" SelectedUnit = ?,");
          if (SelectedUnit.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@SelectedUnit", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@SelectedUnit", SqlDbType.NVarChar))).Value = SelectedUnit;
          col++;
        }
        if (RegionIn != null)
        {
          strSql.Append(" RegionIn = ?,");
          if (RegionIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionIn", SqlDbType.NVarChar))).Value = RegionIn;
          col++;
        }
        if (RegionOut != null)
        {
          strSql.Append(" RegionOut = ?,");
          if (RegionOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionOut", SqlDbType.NVarChar))).Value = RegionOut;
          col++;
        }
        if (CityIn != null)
        {
          strSql.Append(" CityIn = ?,");
          if (CityIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityIn", SqlDbType.NVarChar))).Value = CityIn;
          col++;
        }
        if (CityOut != null)
        {
          strSql.Append(" CityOut = ?,");
          if (CityOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityOut", SqlDbType.NVarChar))).Value = CityOut;
          col++;
        }
        if (CustomerGroupIn != null)
        {
          strSql.Append(" CustomerGroupIn = ?,");
          if (CustomerGroupIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupIn", SqlDbType.NVarChar))).Value = CustomerGroupIn;
          col++;
        }
        if (CustomerGroupOut != null)
        {
          strSql.Append(" CustomerGroupOut = ?,");
          if (CustomerGroupOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupOut", SqlDbType.NVarChar))).Value = CustomerGroupOut;
          col++;
        }
        if (CustomerIn != null)
        {
          strSql.Append(" CustomerIn = ?,");
          if (CustomerIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerIn", SqlDbType.NVarChar))).Value = CustomerIn;
          col++;
        }
        if (CustomerOut != null)
        {
          strSql.Append(" CustomerOut = ?,");
          if (CustomerOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerOut", SqlDbType.NVarChar))).Value = CustomerOut;
          col++;
        }
        if (CustomerGroupCodeDetailIn != null)
        {
          strSql.Append(" CustomerGroupCodeDetailIn = ?,");
          if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar))).Value = CustomerGroupCodeDetailIn;
          col++;
        }
        if (CustomerExtCodePattern != null)
        {
          strSql.Append(" CustomerExtCodePattern = ?,");
          if (CustomerExtCodePattern.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerExtCodePattern", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerExtCodePattern", SqlDbType.NVarChar))).Value = CustomerExtCodePattern;
          col++;
        }
        if (CustomerSpecodePattern != null)
        {
          strSql.Append(" CustomerSpecodePattern = ?,");
          if (CustomerSpecodePattern.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerSpecodePattern", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerSpecodePattern", SqlDbType.NVarChar))).Value = CustomerSpecodePattern;
          col++;
        }
        if (CustomerCyphcodePattern != null)
        {
          strSql.Append(" CustomerCyphcodePattern = ?,");
          if (CustomerCyphcodePattern.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar))).Value = CustomerCyphcodePattern;
          col++;
        }
        if (CanMultiple != int.MinValue)
        {
          strSql.Append(" CanMultiple = ?,");
          if (CanMultiple == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CanMultiple", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CanMultiple", SqlDbType.Int))).Value = CanMultiple;
          col++;
        }
        if (ReserveUsed != int.MinValue)
        {
          strSql.Append(" ReserveUsed = ?,");
          if (ReserveUsed == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ReserveUsed", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ReserveUsed", SqlDbType.Int))).Value = ReserveUsed;
          col++;
        }
        if (Priority != int.MinValue)
        {
          strSql.Append(" Priority = ?,");
          if (Priority == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Priority", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Priority", SqlDbType.Int))).Value = Priority;
          col++;
        }
        if (ParentCustomerIn != null)
        {
          strSql.Append(" ParentCustomerIn = ?,");
          if (ParentCustomerIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerIn", SqlDbType.NVarChar))).Value = ParentCustomerIn;
          col++;
        }
        // The last column block; its trailing comma is the one removed right after the blocks.
        if (ParentCustomerOut != null)
        {
          strSql.Append(" ParentCustomerOut = ?,");
          if (ParentCustomerOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerOut", SqlDbType.NVarChar))).Value = ParentCustomerOut;
          col++;
        }
        // Drops the trailing comma left by the last appended column. If no column was appended,
        // this removes the final space of " SET " instead, which is harmless because the statement
        // is then never executed.
        strSql.Remove(strSql.Length - 1, 1);
        strSql.Append(WhereClause());
        cmd.CommandText = strSql.ToString();
        // With no columns there is nothing to set, so execution is skipped; AfterUpdate below
        // still fires.
        if (col > 0) cmd.ExecuteNonQuery();
        // Disposed and nulled inside the try on success, so the finally block disposes only on the
        // exception path.
        cmd.Dispose();
        cmd = null;
      }
      finally
      {
        if (cmd != null) cmd.Dispose();
      }
      // Reached only when the statement finished without throwing; an exception passes through the
      // finally block and skips this hook.
      if (AfterUpdate != null) AfterUpdate();
    }
    
    /// <summary>
    /// Builds INSERT with a column list and a matching run of "?" placeholders, using the same
    /// sentinel rules as _Update. For example, with only ID 5 and CampaignID 7 present, the text is
    /// "INSERT INTO tblCampaignPromotion ( ID, CampaignID) VALUES (?,?)".
    /// </summary>
    private static void _Insert()
    {
      // Fires before the column list is built, so field changes made by the hook are inserted.
      if (BeforeInsert != null) BeforeInsert();
      StringBuilder strSql = new StringBuilder(1000);
      SqlCeCommand cmd = null;
      try
      {
        cmd = clsDB.self.sqlConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;
        strSql.Append("INSERT INTO ");
        strSql.Append(TableName);
        strSql.Append(" (");
        // col counts the appended columns and later sets how many placeholders the VALUES list
        // gets.
        int col = 0;
        // When ID is int.MinValue, the column is omitted and the table's default for omitted
        // columns applies.
        if (ID != int.MinValue)
        {
          // Column names get a leading space and a trailing comma; the final comma is trimmed
          // after all blocks.
          strSql.Append(" ID,");
          if (ID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ID", SqlDbType.Int))).Value = ID;
          col++;
        }
        if (XorGroupID != int.MinValue)
        {
          strSql.Append(" XorGroupID,");
          if (XorGroupID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@XorGroupID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@XorGroupID", SqlDbType.Int))).Value = XorGroupID;
          col++;
        }
        if (CampaignID != int.MinValue)
        {
          strSql.Append(" CampaignID,");
          if (CampaignID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignID", SqlDbType.Int))).Value = CampaignID;
          col++;
        }
        if (CampaignRuleID != int.MinValue)
        {
          strSql.Append(" CampaignRuleID,");
          if (CampaignRuleID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleID", SqlDbType.Int))).Value = CampaignRuleID;
          col++;
        }
        if (CampaignRuleDetailID != int.MinValue)
        {
          strSql.Append(" CampaignRuleDetailID,");
          if (CampaignRuleDetailID == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleDetailID", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CampaignRuleDetailID", SqlDbType.Int))).Value = CampaignRuleDetailID;
          col++;
        }
        if (Product != null)
        {
          strSql.Append(" Product,");
          if (Product.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Product", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Product", SqlDbType.NVarChar))).Value = Product;
          col++;
        }
        if (ProductQuantity != null)
        {
          strSql.Append(" ProductQuantity,");
          if (ProductQuantity.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductQuantity", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductQuantity", SqlDbType.NVarChar))).Value = ProductQuantity;
          col++;
        }
        if (ProductGroup != null)
        {
          strSql.Append(" ProductGroup,");
          if (ProductGroup.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroup", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroup", SqlDbType.NVarChar))).Value = ProductGroup;
          col++;
        }
        if (ProductGroupQuantity != null)
        {
          strSql.Append(" ProductGroupQuantity,");
          if (ProductGroupQuantity.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroupQuantity", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ProductGroupQuantity", SqlDbType.NVarChar))).Value = ProductGroupQuantity;
          col++;
        }
        if (Passive != int.MinValue)
        {
          strSql.Append(" Passive,");
          if (Passive == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Passive", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Passive", SqlDbType.Int))).Value = Passive;
          col++;
        }
        if (MaxApply != int.MinValue)
        {
          strSql.Append(" MaxApply,");
          if (MaxApply == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@MaxApply", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@MaxApply", SqlDbType.Int))).Value = MaxApply;
          col++;
        }
        if (LeftApply != int.MinValue)
        {
          strSql.Append(" LeftApply,");
          if (LeftApply == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@LeftApply", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@LeftApply", SqlDbType.Int))).Value = LeftApply;
          col++;
        }
        if (SelectedUnit != null)
        {
          strSql.Append(" SelectedUnit,");
          if (SelectedUnit.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@SelectedUnit", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@SelectedUnit", SqlDbType.NVarChar))).Value = SelectedUnit;
          col++;
        }
        if (RegionIn != null)
        {
          strSql.Append(" RegionIn,");
          if (RegionIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionIn", SqlDbType.NVarChar))).Value = RegionIn;
          col++;
        }
        if (RegionOut != null)
        {
          strSql.Append(" RegionOut,");
          if (RegionOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@RegionOut", SqlDbType.NVarChar))).Value = RegionOut;
          col++;
        }
        if (CityIn != null)
        {
          strSql.Append(" CityIn,");
          if (CityIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityIn", SqlDbType.NVarChar))).Value = CityIn;
          col++;
        }
        if (CityOut != null)
        {
          strSql.Append(" CityOut,");
          if (CityOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CityOut", SqlDbType.NVarChar))).Value = CityOut;
          col++;
        }
        if (CustomerGroupIn != null)
        {
          strSql.Append(" CustomerGroupIn,");
          if (CustomerGroupIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupIn", SqlDbType.NVarChar))).Value = CustomerGroupIn;
          col++;
        }
        if (CustomerGroupOut != null)
        {
          strSql.Append(" CustomerGroupOut,");
          if (CustomerGroupOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupOut", SqlDbType.NVarChar))).Value = CustomerGroupOut;
          col++;
        }
        if (CustomerIn != null)
        {
          strSql.Append(" CustomerIn,");
          if (CustomerIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerIn", SqlDbType.NVarChar))).Value = CustomerIn;
          col++;
        }
        if (CustomerOut != null)
        {
          strSql.Append(" CustomerOut,");
          if (CustomerOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerOut", SqlDbType.NVarChar))).Value = CustomerOut;
          col++;
        }
        if (CustomerGroupCodeDetailIn != null)
        {
          strSql.Append(" CustomerGroupCodeDetailIn,");
          if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerGroupCodeDetailIn", SqlDbType.NVarChar))).Value = CustomerGroupCodeDetailIn;
          col++;
        }
        if (CustomerExtCodePattern != null)
        {
          strSql.Append(" CustomerExtCodePattern,");
          if (CustomerExtCodePattern.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerExtCodePattern", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerExtCodePattern", SqlDbType.NVarChar))).Value = CustomerExtCodePattern;
          col++;
        }
        if (CustomerSpecodePattern != null)
        {
          strSql.Append(" CustomerSpecodePattern,");
          if (CustomerSpecodePattern.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerSpecodePattern", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerSpecodePattern", SqlDbType.NVarChar))).Value = CustomerSpecodePattern;
          col++;
        }
        if (CustomerCyphcodePattern != null)
        {
          strSql.Append(" CustomerCyphcodePattern,");
          if (CustomerCyphcodePattern.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CustomerCyphcodePattern", SqlDbType.NVarChar))).Value = CustomerCyphcodePattern;
          col++;
        }
        if (CanMultiple != int.MinValue)
        {
          strSql.Append(" CanMultiple,");
          if (CanMultiple == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CanMultiple", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@CanMultiple", SqlDbType.Int))).Value = CanMultiple;
          col++;
        }
        if (ReserveUsed != int.MinValue)
        {
          strSql.Append(" ReserveUsed,");
          if (ReserveUsed == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ReserveUsed", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ReserveUsed", SqlDbType.Int))).Value = ReserveUsed;
          col++;
        }
        if (Priority != int.MinValue)
        {
          strSql.Append(" Priority,");
          if (Priority == int.MaxValue)
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Priority", SqlDbType.Int))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@Priority", SqlDbType.Int))).Value = Priority;
          col++;
        }
        if (ParentCustomerIn != null)
        {
          strSql.Append(" ParentCustomerIn,");
          if (ParentCustomerIn.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerIn", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerIn", SqlDbType.NVarChar))).Value = ParentCustomerIn;
          col++;
        }
        // Last column block; its comma is removed just below.
        if (ParentCustomerOut != null)
        {
          strSql.Append(" ParentCustomerOut,");
          if (ParentCustomerOut.ToLower().Equals("null"))
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerOut", SqlDbType.NVarChar))).Value = System.DBNull.Value;
          else
            ((SqlCeParameter)cmd.Parameters.Add(new SqlCeParameter("@ParentCustomerOut", SqlDbType.NVarChar))).Value = ParentCustomerOut;
          col++;
        }
        // Removes the comma after the last column name. With col 0 it removes the opening
        // parenthesis after the table name instead.
        strSql.Remove(strSql.Length - 1, 1);
        strSql.Append(") VALUES (");
        // One placeholder per counted column. For example, col 3 appends "?,?,?," and the next
        // step trims it to "?,?,?".
        for (int i = 0; i < col; i++)
          strSql.Append("?,");
        // Trims the final placeholder comma. With col 0 nothing was appended, so this removes the
        // "(" after VALUES, leaving text that is never executed.
        strSql.Remove(strSql.Length - 1, 1);
        strSql.Append(")");
        cmd.CommandText = strSql.ToString();
        // An empty column list is never executed, so no row is inserted when every field was
        // skipped; AfterInsert still runs.
        if (col > 0) cmd.ExecuteNonQuery();
        cmd.Dispose();
        cmd = null;
      }
      finally
      {
        // Disposes the command only when an exception left the try block before it was nulled.
        if (cmd != null) cmd.Dispose();
      }
      // Skipped when the insert throws.
      if (AfterInsert != null) AfterInsert();
    }
    
    /// <summary>
    /// Returns the WHERE text shared by Delete, Update's count and _Update. It starts with a space
    /// so it can follow the table name or the SET list directly.
    /// </summary>
    public static string WhereClause()
    {
      // An override replaces the clause entirely, so it has to supply its own leading space and
      // WHERE keyword.
      if (WhereClauseOverride != null) return WhereClauseOverride();
      // The current static ID is concatenated as text, so ID 42 gives " WHERE  Id = 42". The value
      // is whatever Parse last stored, so the clause matches the intended row only after Parse has
      // run.
      string r = " WHERE  Id = " + ID + "";
      return r;
    }
  }
}
