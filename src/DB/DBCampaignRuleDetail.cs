/*
 * Writes one row of tblCampaignRuleDetail from a delimited command string. Process is registered
 * under command 1310. It first has Parse load the string into static fields, then either deletes
 * the row or hands it to Update, which counts matching rows and calls _Update or _Insert. Delete,
 * Update and _Update filter by WhereClause, which uses the parsed ID unless WhereClauseOverride is
 * set. The static fields are the only state passed between these steps, so each Parse must be
 * followed by its write before the next Parse starts. Optional static hooks let outside code run
 * before and after parsing, updating and inserting.
 */
using bravaNia.SqlCommon;
using System.Text;
using System.Data;
using bravaNia.Utils;
using System;

namespace bravaNia.DB
{
    /// <summary>
    /// All members are static, so there is one current record per process, not one per instance.
    /// </summary>
    class DBCampaignRuleDetail
    {
        /// <summary>
        /// Parameterless hooks, each called only when non-null. Parse, _Update and _Insert fire
        /// them around their work; Delete fires none of them.
        /// </summary>
        public static DBEventHandler BeforeParse=null;
        public static DBEventHandler AfterParse=null;
        public static DBEventHandler BeforeUpdate=null;
        public static DBEventHandler AfterUpdate=null;
        public static DBEventHandler BeforeInsert=null;
        public static DBEventHandler AfterInsert=null;
        /// <summary>
        /// When set, its return value replaces the default filter in Delete, in the COUNT check in
        /// Update and in _Update. It is appended directly after the table name or SET list, so it
        /// needs a leading space and the WHERE keyword, as the default has.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride=null;
        
        
        /// <summary>
        /// Field values also act as instructions for the writers. int.MinValue, float.MinValue or a
        /// null string leave the column out of the statement. int.MaxValue, float.MaxValue or the
        /// text "null" in any letter case write SQL NULL. Any other value is written as is.
        /// </summary>
        public static int          ID;
        public static int          CampaignRuleID;
        public static int          OrGroupID;
        public static string       ProductIn;
        public static string       ProductOut;
        public static string       ProductGroupIn;
        public static string       ProductGroupOut;
        public static float        Quantity;
        public static float        QuantityRealized;
        public static int          Passive;
        public static string       ExtCodePattern;
        public static string       SpecodePattern;
        public static string       CyphcodePattern;
        public static string       Query;
        public static float        QuantityLimit;
        public static int          CheckFactor;
        public static string       BrandIn;
        public static string       BrandOut;
        public static string       BrandGroupIn;
        public static string       BrandGroupOut;
        public static int          CampaignRuleDetailCalculationTypeID;
        
        /// <summary>
        /// Used verbatim in every statement built below.
        /// </summary>
        private static string TableName = "tblCampaignRuleDetail";
        
        /// <summary>
        /// C# runs this before the first access to any static member, so key 1310 is not in
        /// Commands.Table until something touches this class.
        /// </summary>
        static DBCampaignRuleDetail()
        {
            // Process itself reads only the last digit of whatever command number it receives.
            Commands.Table.Add(1310, new DBProcessEventHandler(Process));
        }
        
          /// <summary>
          /// Parse must run first, because Delete and Update read only the static fields it fills.
          /// For example, 1312 % 10 = 2 deletes the row, while 1310 or 1311 goes to Update, which
          /// inserts or updates.
          /// </summary>
          public static void Process(int CommandNo, string parseString)
          {
              Parse(parseString);
              // The C# remainder keeps the sign, so -1312 % 10 is -2 and that command goes to
              // Update, not Delete.
              if (CommandNo % 10 == 2)
                  Delete();
              else
                  Update();
          }
        
        /// <summary>
        /// Reads the 21 fields in a fixed order, so the sender's field order and this sequence must
        /// match exactly. A new column needs a read added at its matching position. What NextInt,
        /// NextFloat and Next return for a missing token is up to StringTokenizer.
        /// </summary>
        public static void Parse(string parseString)
        {
            // Runs while the fields still hold the previous record's values.
            if (BeforeParse!=null)
                BeforeParse();
            
            // A fresh tokenizer per call, so no read position carries over between commands.
            StringTokenizer tok = new StringTokenizer(parseString);
            
                                
            ID                                 = tok.NextInt();
            CampaignRuleID                     = tok.NextInt();
            OrGroupID                          = tok.NextInt();
            ProductIn                          = tok.Next();
            ProductOut                         = tok.Next();
            ProductGroupIn                     = tok.Next();
            ProductGroupOut                    = tok.Next();
            Quantity                           = tok.NextFloat();
            QuantityRealized                   = tok.NextFloat();
            Passive                            = tok.NextInt();
            ExtCodePattern                     = tok.Next();
            SpecodePattern                     = tok.Next();
            CyphcodePattern                    = tok.Next();
            Query                              = tok.Next();
            QuantityLimit                      = tok.NextFloat();
            CheckFactor                        = tok.NextInt();
            BrandIn                            = tok.Next();
            BrandOut                           = tok.Next();
            BrandGroupIn                       = tok.Next();
            BrandGroupOut                      = tok.Next();
            CampaignRuleDetailCalculationTypeID = tok.NextInt();
            
            // Sees the freshly parsed values and can change them before Process writes them, since
            // they are shared static fields.
            if (AfterParse!=null)
                AfterParse();
        }
        
        /// <summary>
        /// Removes every row the filter matches. With the default clause and ID 42, the text is
        /// "DELETE FROM tblCampaignRuleDetail WHERE  Id = 42". The affected-row count is ignored,
        /// so deleting an absent row passes silently.
        /// </summary>
        public static void Delete()
        {
            SqlCommonCommand cmd = null;
            try
            {
                // Uses the shared connection in clsDB.self; this method neither opens nor closes
                // it.
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
        
                StringBuilder sb = new StringBuilder(500);
                sb.Append("DELETE FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());

                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // Disposes the command even when building or running it throws; the exception
                // still reaches the caller.
                if (cmd!=null)
                    cmd.Dispose();
            }
        }
        
        /// <summary>
        /// Upsert. Counts the rows matching WhereClause, then calls _Update when at least one
        /// exists and _Insert otherwise. The count and the write are separate statements.
        /// </summary>
        public static void Update()
        {
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;

                StringBuilder sb = new StringBuilder(100);
                sb.Append("SELECT COUNT(*) FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                
                cmd.CommandText = sb.ToString();

                // ExecuteScalar yields the first column of the first row, here the COUNT(*) value.
                object o = cmd.ExecuteScalar();
                
                // Released and nulled before branching, so the finally block does not dispose it a
                // second time. _Update or _Insert then creates its own command.
                cmd.Dispose();
                cmd = null;
                
                // Parsing via ToString accepts the count whatever numeric type comes back; a null
                // result counts as no row and leads to an insert. For example, a count of 1 goes
                // to _Update and 0 goes to _Insert.
                if ((o!=null) && (int.Parse(o.ToString()) > 0))
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                if (cmd!=null)
                    cmd.Dispose();
            }
        }
        
        /// <summary>
        /// Builds "UPDATE ... SET col = ?, ..." from every field not holding its skip value and
        /// runs it with the filter. Each block appends its placeholder and adds its parameter
        /// together, so placeholders and parameters stay in the same order. ID is itself in the SET
        /// list, so the matched row's ID is rewritten with the parsed value.
        /// </summary>
        private static void _Update()
        {
            // Fires before the command is created, so the hook can still adjust the fields that
            // decide which columns are written.
            if (BeforeUpdate!=null)
                BeforeUpdate();
            
            StringBuilder sb = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
        
                sb.Append("UPDATE ");
                sb.Append(TableName);
                sb.Append(" SET ");
                
                // Counts the columns written; when it stays 0 the text is built but never
                // executed.
                int _count=0;
        
                // Example: ID = 7 adds " ID = ?," with parameter 7. ID = int.MaxValue adds the
                // same text bound to DBNull. ID = int.MinValue adds nothing.
                if (ID != int.MinValue)
                {
                    sb.Append(" ID = ?,");
                    if (ID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value        = ID;
                    _count++; 
                }
                if (CampaignRuleID != int.MinValue)
                {
                    sb.Append(" CampaignRuleID = ?,");
                    if (CampaignRuleID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value        = CampaignRuleID;
                    _count++; 
                }
                if (OrGroupID != int.MinValue)
                {
                    sb.Append(" OrGroupID = ?,");
                    if (OrGroupID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@OrGroupID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@OrGroupID", SqlDbType.Int)).Value        = OrGroupID;
                    _count++; 
                }
                // Strings use null to skip and the word "null", compared after ToLower, to clear:
                // "NULL" and "Null" both store SQL NULL. Text such as " null " with spaces does
                // not match and is stored literally.
                if (ProductIn != null)
                {
                    sb.Append(" ProductIn = ?,");
                    if (ProductIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value        = ProductIn;
                    _count++; 
                }
                if (ProductOut != null)
                {
                    sb.Append(" ProductOut = ?,");
                    if (ProductOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value        = ProductOut;
                    _count++; 
                }
                if (ProductGroupIn != null)
                {
                    sb.Append(" ProductGroupIn = ?,");
                    if (ProductGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value        = ProductGroupIn;
                    _count++; 
                }
                if (ProductGroupOut != null)
                {
                    sb.Append(" ProductGroupOut = ?,");
                    if (ProductGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value        = ProductGroupOut;
                    _count++; 
                }
                // Floats are compared exactly, so only the exact float.MinValue or float.MaxValue
                // skips or clears. Quantity = 0 is written as 0.
                if (Quantity != float.MinValue)
                {
                    sb.Append(" Quantity = ?,");
                    if (Quantity == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value        = Quantity;
                    _count++; 
                }
                if (QuantityRealized != float.MinValue)
                {
                    sb.Append(" QuantityRealized = ?,");
                    if (QuantityRealized == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityRealized", SqlDbType.Float)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityRealized", SqlDbType.Float)).Value        = QuantityRealized;
                    _count++; 
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value        = Passive;
                    _count++; 
                }
                if (ExtCodePattern != null)
                {
                    sb.Append(" ExtCodePattern = ?,");
                    if (ExtCodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value        = ExtCodePattern;
                    _count++; 
                }
                if (SpecodePattern != null)
                {
                    sb.Append(" SpecodePattern = ?,");
                    if (SpecodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value        = SpecodePattern;
                    _count++; 
                }
                if (CyphcodePattern != null)
                {
                    sb.Append(" CyphcodePattern = ?,");
                    if (CyphcodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value        = CyphcodePattern;
                    _count++; 
                }
                // Query is stored as text like the other string columns; it is bound as a
                // parameter value, not executed.
                if (Query != null)
                {
                    sb.Append(" Query = ?,");
                    if (Query.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Query", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Query", SqlDbType.NVarChar)).Value        = Query;
                    _count++; 
                }
                if (QuantityLimit != float.MinValue)
                {
                    sb.Append(" QuantityLimit = ?,");
                    if (QuantityLimit == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityLimit", SqlDbType.Float)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityLimit", SqlDbType.Float)).Value        = QuantityLimit;
                    _count++; 
                }
                if (CheckFactor != int.MinValue)
                {
                    sb.Append(" CheckFactor = ?,");
                    if (CheckFactor == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@CheckFactor", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CheckFactor", SqlDbType.Int)).Value        = CheckFactor;
                    _count++; 
                }
                if (BrandIn != null)
                {
                    sb.Append(" BrandIn = ?,");
                    if (BrandIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value        = BrandIn;
                    _count++; 
                }
                if (BrandOut != null)
                {
                    sb.Append(" BrandOut = ?,");
                    if (BrandOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value        = BrandOut;
                    _count++; 
                }
                if (BrandGroupIn != null)
                {
                    sb.Append(" BrandGroupIn = ?,");
                    if (BrandGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value        = BrandGroupIn;
                    _count++; 
                }
                if (BrandGroupOut != null)
                {
                    sb.Append(" BrandGroupOut = ?,");
                    if (BrandGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value        = BrandGroupOut;
                    _count++; 
                }
                if (CampaignRuleDetailCalculationTypeID != int.MinValue)
                {
                    sb.Append(" CampaignRuleDetailCalculationTypeID = ?,");
                    if (CampaignRuleDetailCalculationTypeID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleDetailCalculationTypeID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleDetailCalculationTypeID", SqlDbType.Int)).Value        = CampaignRuleDetailCalculationTypeID;
                    _count++; 
                }
                
                // Drops the comma after the last SET item. Example with only ID = 5 and Quantity =
                // 2.5 set: "UPDATE tblCampaignRuleDetail SET  ID = ?, Quantity = ?".
                sb.Remove(sb.Length - 1, 1);
                
                // The filter is plain text, not a parameter, so by default it embeds the same ID
                // value that was also bound in the SET list.
                sb.Append(WhereClause());

                cmd.CommandText = sb.ToString();
                // With no columns to set nothing runs, yet AfterUpdate below still fires.
                if (_count > 0)
                    cmd.ExecuteNonQuery();

                // Disposed and nulled here, so the finally block only acts when an exception cut
                // the try block short.
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd!=null)
                    cmd.Dispose();
            }
                        
            // Reached only when no exception left the try block.
            if (AfterUpdate!=null)
                AfterUpdate();
          }
        
        /// <summary>
        /// Builds "INSERT INTO ... (cols) VALUES (?,...)" with the same skip and NULL rules as
        /// _Update, binding one parameter per listed column. It never uses WhereClause, and ID is
        /// inserted like any other column, so the new row gets the parsed ID unless ID holds its
        /// skip value.
        /// </summary>
        private static void _Insert()
        {
            // Fires before any SQL is built, with the fields exactly as Parse and AfterParse left
            // them.
            if (BeforeInsert!=null)
                BeforeInsert();
            
            StringBuilder sb = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
          	    cmd = clsDB.self.sqlConnection.CreateCommand();
          	    cmd.CommandType = CommandType.Text;

                sb.Append("INSERT INTO ");
                sb.Append(TableName);
                sb.Append(" (");

                // Counts the listed columns and also sets how many placeholders the VALUES list
                // receives.
                int _count=0;

                // A skipped ID is left out of the column list, so this statement does not set that
                // column at all.
                if (ID != int.MinValue)
                {
                    sb.Append(" ID,");
                    if (ID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value        = ID;
                    _count++; 
                }
                if (CampaignRuleID != int.MinValue)
                {
                    sb.Append(" CampaignRuleID,");
                    if (CampaignRuleID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleID", SqlDbType.Int)).Value        = CampaignRuleID;
                    _count++; 
                }
                if (OrGroupID != int.MinValue)
                {
                    sb.Append(" OrGroupID,");
                    if (OrGroupID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@OrGroupID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@OrGroupID", SqlDbType.Int)).Value        = OrGroupID;
                    _count++; 
                }
                // ProductIn = "null" lists the column and binds DBNull, so the row stores SQL NULL
                // rather than the four-letter text.
                if (ProductIn != null)
                {
                    sb.Append(" ProductIn,");
                    if (ProductIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductIn", SqlDbType.NVarChar)).Value        = ProductIn;
                    _count++; 
                }
                if (ProductOut != null)
                {
                    sb.Append(" ProductOut,");
                    if (ProductOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductOut", SqlDbType.NVarChar)).Value        = ProductOut;
                    _count++; 
                }
                if (ProductGroupIn != null)
                {
                    sb.Append(" ProductGroupIn,");
                    if (ProductGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupIn", SqlDbType.NVarChar)).Value        = ProductGroupIn;
                    _count++; 
                }
                if (ProductGroupOut != null)
                {
                    sb.Append(" ProductGroupOut,");
                    if (ProductGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ProductGroupOut", SqlDbType.NVarChar)).Value        = ProductGroupOut;
                    _count++; 
                }
                // Quantity = float.MaxValue lists the column with DBNull; any value other than
                // float.MinValue is bound as a Float parameter.
                if (Quantity != float.MinValue)
                {
                    sb.Append(" Quantity,");
                    if (Quantity == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Quantity", SqlDbType.Float)).Value        = Quantity;
                    _count++; 
                }
                if (QuantityRealized != float.MinValue)
                {
                    sb.Append(" QuantityRealized,");
                    if (QuantityRealized == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityRealized", SqlDbType.Float)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityRealized", SqlDbType.Float)).Value        = QuantityRealized;
                    _count++; 
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value        = Passive;
                    _count++; 
                }
                if (ExtCodePattern != null)
                {
                    sb.Append(" ExtCodePattern,");
                    if (ExtCodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ExtCodePattern", SqlDbType.NVarChar)).Value        = ExtCodePattern;
                    _count++; 
                }
                if (SpecodePattern != null)
                {
                    sb.Append(" SpecodePattern,");
                    if (SpecodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@SpecodePattern", SqlDbType.NVarChar)).Value        = SpecodePattern;
                    _count++; 
                }
                if (CyphcodePattern != null)
                {
                    sb.Append(" CyphcodePattern,");
                    if (CyphcodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CyphcodePattern", SqlDbType.NVarChar)).Value        = CyphcodePattern;
                    _count++; 
                }
                if (Query != null)
                {
                    sb.Append(" Query,");
                    if (Query.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Query", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Query", SqlDbType.NVarChar)).Value        = Query;
                    _count++; 
                }
                if (QuantityLimit != float.MinValue)
                {
                    sb.Append(" QuantityLimit,");
                    if (QuantityLimit == float.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityLimit", SqlDbType.Float)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@QuantityLimit", SqlDbType.Float)).Value        = QuantityLimit;
                    _count++; 
                }
                if (CheckFactor != int.MinValue)
                {
                    sb.Append(" CheckFactor,");
                    if (CheckFactor == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@CheckFactor", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CheckFactor", SqlDbType.Int)).Value        = CheckFactor;
                    _count++; 
                }
                if (BrandIn != null)
                {
                    sb.Append(" BrandIn,");
                    if (BrandIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandIn", SqlDbType.NVarChar)).Value        = BrandIn;
                    _count++; 
                }
                if (BrandOut != null)
                {
                    sb.Append(" BrandOut,");
                    if (BrandOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandOut", SqlDbType.NVarChar)).Value        = BrandOut;
                    _count++; 
                }
                if (BrandGroupIn != null)
                {
                    sb.Append(" BrandGroupIn,");
                    if (BrandGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupIn", SqlDbType.NVarChar)).Value        = BrandGroupIn;
                    _count++; 
                }
                if (BrandGroupOut != null)
                {
                    sb.Append(" BrandGroupOut,");
                    if (BrandGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BrandGroupOut", SqlDbType.NVarChar)).Value        = BrandGroupOut;
                    _count++; 
                }
                if (CampaignRuleDetailCalculationTypeID != int.MinValue)
                {
                    sb.Append(" CampaignRuleDetailCalculationTypeID,");
                    if (CampaignRuleDetailCalculationTypeID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleDetailCalculationTypeID", SqlDbType.Int)).Value        = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CampaignRuleDetailCalculationTypeID", SqlDbType.Int)).Value        = CampaignRuleDetailCalculationTypeID;
                    _count++; 
                }

                // Drops the last column's comma before closing the column list.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") VALUES (");

                // One placeholder per column, in the same order as the parameters. Example with
                // ID, CampaignRuleID and Passive set: "INSERT INTO tblCampaignRuleDetail ( ID,
                // CampaignRuleID, Passive) VALUES (?,?,?)".
                for (int i = 0; i < _count; i++)
                    sb.Append("?,");

                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");

                cmd.CommandText = sb.ToString();
                // With no listed columns no statement runs, but AfterInsert below still fires.
                if (_count > 0)
                    cmd.ExecuteNonQuery();

                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd!=null)
                    cmd.Dispose();
            }
                        
            // Skipped when the insert throws, since the exception leaves the method through the
            // finally block.
            if (AfterInsert!=null)
                AfterInsert();
        }
        
            
        /// <summary>
        /// Returns the filter shared by Delete, Update and _Update. The default embeds the current
        /// ID as text: ID 42 yields " WHERE  Id = 42". The sentinels are not translated here, so
        /// int.MaxValue yields "Id = 2147483647", not a NULL test.
        /// </summary>
        public static string WhereClause()
        {
        	// An override replaces the default entirely; the ID-based text is then not built.
        	if (WhereClauseOverride!=null)
        	    return WhereClauseOverride();
        	
            string sqlWhereClause = " WHERE  Id = " + ID;
            
            return sqlWhereClause;
        }
    }
}
