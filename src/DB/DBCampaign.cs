/*
 * Applies one campaign record, received as a delimited string, to the tblCampaign table. Process
 * is registered under command number 1290. It calls Parse to load the record into the class's
 * static fields, then either deletes the matching row or calls Update, which counts matching rows
 * and picks _Update or _Insert. Those two builders emit SQL with positional ? markers: they leave
 * out any field at its "absent" value and send DBNull for any field at its "null" value.
 * WhereClause supplies the row filter for delete, count and update, and optional static hooks run
 * around parsing and each write.
 */
using System;
using System.Text;

using bravaNia;
using bravaNia.DB;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    /// <summary>
    /// Every member is static, so the class holds one record at a time. A Parse and the delete or
    /// write that follows must run as one sequence, because a second Parse in between would replace
    /// the values the write reads.
    /// </summary>
    class DBCampaign
    {
        // Geleceğe dönük kodlamalara direkt atlanmasını sağlamak için
        // Bu delegate lere parametre atamıyoruz.
        // Cihaz kodlarının sadece yeni alanları okuyabilmesi için bu deleagate
        // leri kullanarak yeni alana atama yapıyoruz.
        // Bu delegate ler hata döndürmüyorsa işler tak etmiyor demektir.

        public static DBEventHandler BeforeParse = null;
        /// <summary>
        /// Called after all thirty fields are assigned and before Process picks delete or update. A
        /// handler can change field values here, for example set a string field to null to keep its
        /// column out of the SQL.
        /// </summary>
        public static DBEventHandler AfterParse = null;
        /// <summary>
        /// Runs before the UPDATE text is built. Any field it changes is reflected both in the SET
        /// list and in the default WHERE clause, since both read the same static fields.
        /// </summary>
        public static DBEventHandler BeforeUpdate = null;
        /// <summary>
        /// Runs only when _Update finishes without an exception. It also runs when no column was
        /// present and no statement was executed.
        /// </summary>
        public static DBEventHandler AfterUpdate = null;
        /// <summary>
        /// Runs before the column list is built, so a handler can still decide which fields reach
        /// the INSERT by setting them to their absent values.
        /// </summary>
        public static DBEventHandler BeforeInsert = null;
        /// <summary>
        /// Runs only when _Insert finishes without an exception, whether or not a statement was
        /// actually executed.
        /// </summary>
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// When set, its return value replaces the default filter in Delete, in the row count
        /// inside Update, and in _Update; _Insert never uses it. The string is appended directly
        /// after the table name or the SET list, so it must begin with a space and the WHERE
        /// keyword.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;
        
        /// <summary>
        /// Row key. The default WHERE clause embeds it as literal text. In the SET and column
        /// lists, int.MinValue leaves it out and int.MaxValue writes NULL, like every other int
        /// field here.
        /// </summary>
        public static int ID;
        /// <summary>
        /// String fields follow one rule in _Update and _Insert. A null field leaves its column
        /// out. The text "null" in any letter case writes DBNull. Every other value, including an
        /// empty string, is sent as NVarChar.
        /// </summary>
        public static string Name;
        /// <summary>
        /// Each In and Out value is carried as an opaque string; nothing in this class splits or
        /// interprets its contents.
        /// </summary>
        public static string RegionIn;
        public static string RegionOut;
        public static string CityIn;
        public static string CityOut;
        public static string CustomerGroupIn;
        public static string CustomerGroupOut;
        public static string CustomerIn;
        public static string CustomerOut;
        public static string SalesmanGroupIn;
        public static string SalesmanGroupOut;
        public static string PaytermGroupIn;
        public static string PaytermGroupOut;
        public static string PaytermIn;
        public static string PaytermOut;
        /// <summary>
        /// Dates mirror the int rule with DateTime limits: DateTime.MinValue, which is also the
        /// default of an unassigned DateTime field, leaves the column out, and DateTime.MaxValue
        /// writes NULL.
        /// </summary>
        public static DateTime BeginDate;
        public static DateTime EndDate;
        /// <summary>
        /// Because int.MinValue means absent and int.MaxValue means NULL for this and every other
        /// int field, neither value can be stored as a real number through this class.
        /// </summary>
        public static int Passive;
        public static string CustomerGroupCodeDetailIn;
        public static int Type;
        /// <summary>
        /// The four pattern strings are stored exactly as received; no code here matches anything
        /// against them.
        /// </summary>
        public static string CustomerExtCodePattern;
        public static string CustomerSpecodePattern;
        public static string CustomerCyphcodePattern;
        public static string PaytermExtCodePattern;
        public static string Description;
        /// <summary>
        /// Stored as a plain Int column; nothing in this class counts applications or enforces the
        /// limit.
        /// </summary>
        public static int ApplyCountLimit;
        /// <summary>
        /// Written like the other int fields; nothing in this class sorts or compares records by
        /// it.
        /// </summary>
        public static int Priority;
        /// <summary>
        /// Read from the last two tokens of the input, after Priority, so new fields added to the
        /// wire format would follow these.
        /// </summary>
        public static string ParentCustomerIn;
        public static string ParentCustomerOut;

        /// <summary>
        /// Used in every statement built here. It is inserted into the SQL as raw text, not as a
        /// parameter, so changing it changes every query at once.
        /// </summary>
        private static string TableName = "tblCampaign";

        /// <summary>
        /// A static constructor runs once, before the first use of any DBCampaign member. Command
        /// 1290 is therefore registered in Commands.Table only after something has touched this
        /// class.
        /// </summary>
        static DBCampaign()
        {
            // Maps 1290 to Process. The dispatcher later calls Process with the full command
            // number and the raw record string.
            Commands.Table.Add(1290, new DBProcessEventHandler(Process));
        }

        /// <summary>
        /// Parses first so that the delete or the write sees the new field values, then chooses the
        /// operation from the last decimal digit of CommandNo.
        /// </summary>
        public static void Process(int CommandNo, string parseString)
        {
            // Must come before Delete or Update, because both read ID and the other fields from
            // the static state that Parse fills.
            Parse(parseString);
            
            // Only the remainder after dividing by 10 is compared. Any CommandNo whose last digit
            // differs from DELETE_CODE falls through to Update, which inserts or updates. In C# a
            // negative CommandNo yields a negative remainder, which cannot match a non-negative
            // code.
            if (CommandNo % 10 == (int)EAlfaCommands.DELETE_CODE)
                Delete();
            else
                // Update
                // Aslında update sırasında insert içinde there varmış :)
                Update();
        }

        /// <summary>
        /// Fills every field from parseString in a fixed order. That order is the wire format, so
        /// adding, removing or moving a read here must be matched by the sender, token for token.
        /// </summary>
        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
                BeforeParse();

            // Each Next, NextInt or NextDateTime call consumes one token, so the thirty calls
            // below read thirty consecutive tokens.
            StringTokenizer tokenizer = new StringTokenizer(parseString);

            // Token 1 is the key that the default WHERE clause and the ID column both use.
            ID = tokenizer.NextInt();
            Name = tokenizer.Next();
            RegionIn = tokenizer.Next();
            RegionOut = tokenizer.Next();
            CityIn = tokenizer.Next();
            CityOut = tokenizer.Next();
            CustomerGroupIn = tokenizer.Next();
            CustomerGroupOut = tokenizer.Next();
            CustomerIn = tokenizer.Next();
            CustomerOut = tokenizer.Next();
            SalesmanGroupIn = tokenizer.Next();
            SalesmanGroupOut = tokenizer.Next();
            PaytermGroupIn = tokenizer.Next();
            PaytermGroupOut = tokenizer.Next();
            PaytermIn = tokenizer.Next();
            PaytermOut = tokenizer.Next();
            // Tokens 17 and 18 are read as dates. Their absent and null values are the DateTime
            // limits checked in _Update and _Insert.
            BeginDate = tokenizer.NextDateTime();
            EndDate = tokenizer.NextDateTime();
            // Token 19, read as an int.
            Passive = tokenizer.NextInt();
            CustomerGroupCodeDetailIn = tokenizer.Next();
            // Token 21, read as an int; the string tokens 20 and 22 to 26 surround it.
            Type = tokenizer.NextInt();
            CustomerExtCodePattern = tokenizer.Next();
            CustomerSpecodePattern = tokenizer.Next();
            CustomerCyphcodePattern = tokenizer.Next();
            PaytermExtCodePattern = tokenizer.Next();
            Description = tokenizer.Next();
            // Tokens 27 and 28 are the last int fields before the two trailing strings.
            ApplyCountLimit = tokenizer.NextInt();
            Priority = tokenizer.NextInt();
            ParentCustomerIn = tokenizer.Next();
            ParentCustomerOut = tokenizer.Next();

            // Reached only if all thirty reads succeeded; an exception from the tokenizer skips
            // this hook and leaves the fields partly updated.
            if (AfterParse != null)
                AfterParse();
        } // end of Parse

        // DELETE Code
        public static void Delete()
        {
            // Delete takes no parameters and calls no hooks. Its filter comes entirely from
            // WhereClause, so with the default clause every row whose Id equals ID is removed. The
            // using block disposes the command even if execution throws.
            using (SqlCommonCommand cmd = clsDB.self.sqlConnection.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
            
                StringBuilder sqlText = new StringBuilder(500);
            
                sqlText.Append("DELETE FROM ");
                sqlText.Append(TableName);
            
                // Example: with ID = 42 and no override, the text is "DELETE FROM tblCampaign
                // WHERE  Id = 42".
                sqlText.Append(WhereClause());

                 cmd.CommandText = sqlText.ToString();

                // Runs without any check of the result, so deleting a row that does not exist
                // affects zero rows and returns normally.
                cmd.ExecuteNonQuery();
            }
       }

        // Update ya da Insert için Code
        public static void Update()
        {
            // Update counts the rows matching WhereClause, then calls _Update when at least one
            // exists and _Insert otherwise. cmd is declared outside the try so the finally block
            // can dispose it if an exception occurs before the explicit dispose below.
            SqlCommonCommand cmd = null;

            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;


            
                // Example: ID = 42 with no override gives "SELECT COUNT(*) FROM tblCampaign WHERE
                // Id = 42".
                StringBuilder sqlText = new StringBuilder(100);
            
                sqlText.Append("SELECT COUNT(*) FROM ");
                sqlText.Append(TableName);
                sqlText.Append(WhereClause());
                cmd.CommandText = sqlText.ToString();

                // ExecuteScalar returns the first column of the first row, which here is the
                // count.
                object obj = cmd.ExecuteScalar();
                // Disposed and set to null before branching. The count command is not kept while
                // _Update or _Insert create their own, and the finally block does not dispose it a
                // second time.
                cmd.Dispose();
                cmd = null;

                // A null result or a count of 0 leads to an insert. Any count above 0, including
                // several rows matched by an override filter, leads to one UPDATE that applies to
                // all of them. The count is parsed from its text, so both an int and a long result
                // are accepted.
                if (obj != null && int.Parse(obj.ToString()) > 0)
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                // cmd is still non-null here only when an exception was thrown before the explicit
                // dispose in the try block.
                if (cmd != null)
                    cmd.Dispose();
            }
       } // end of Update

        /// <summary>
        /// Builds an UPDATE that sets only the fields present after Parse and the hooks. Each value
        /// is bound to a positional parameter, and the rows are filtered with WhereClause.
        /// </summary>
        private static void _Update()
        {
            if (BeforeUpdate != null)
                BeforeUpdate();
            
            // The builder grows beyond its initial capacity when needed; the capacity only reduces
            // reallocations for the usual statement length.
            StringBuilder strCmd = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            
            try
            {
                // Every statement uses a new command from the shared connection held by
                // clsDB.self; this method neither opens nor closes that connection.
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                
                // Each present column appends " Col = ?," so the list always ends with a comma,
                // which is removed after the last field.
                strCmd.Append("UPDATE ");
                strCmd.Append(TableName);
                strCmd.Append(" SET ");
                
                // Counts the columns added. It decides whether the statement runs, since an UPDATE
                // with an empty SET list is never executed.
                Int32 parameterCount = 0;
                
                // ID is both set and filtered on. With ID = 42 the statement contains "ID = ?"
                // bound to 42 and ends with "WHERE  Id = 42". With int.MaxValue, the column is set
                // to NULL while the filter still compares against 2147483647.
                if (ID != int.MinValue)
                {
                    // The ? markers carry no names, so values pair with them in the order of
                    // Parameters.Add. Each Append must stay next to its Add, and the blocks must
                    // keep the same relative order.
                    strCmd.Append(" ID = ?,");
                  
                    if (ID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                
                    parameterCount++;
                }
                // Name = "NULL" or "Null" sends DBNull and Name = "" sends an empty string. Name =
                // null skips the block, so the stored value stays unchanged.
                if (Name != null)
                {
                    strCmd.Append(" Name = ?,");
                  
                    // ToLower makes the comparison ignore letter case. It runs only inside the
                    // null check, so a missing value never reaches it.
                    if (Name.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
                
                    parameterCount++;
                }
                // RegionIn and RegionOut are checked separately; supplying one leaves the other
                // column untouched if it is absent.
                if (RegionIn != null)
                {
                    strCmd.Append(" RegionIn = ?,");
                  
                    if (RegionIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", System.Data.SqlDbType.NVarChar)).Value = RegionIn;
                
                    parameterCount++;
                }
                if (RegionOut != null)
                {
                    strCmd.Append(" RegionOut = ?,");
                  
                    if (RegionOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", System.Data.SqlDbType.NVarChar)).Value = RegionOut;
                
                    parameterCount++;
                }
                // The city pair follows the same string rule as the region pair, with its own
                // independent null checks.
                if (CityIn != null)
                {
                    strCmd.Append(" CityIn = ?,");
                  
                    if (CityIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CityIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CityIn", System.Data.SqlDbType.NVarChar)).Value = CityIn;
                
                    parameterCount++;
                }
                if (CityOut != null)
                {
                    strCmd.Append(" CityOut = ?,");
                  
                    if (CityOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CityOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CityOut", System.Data.SqlDbType.NVarChar)).Value = CityOut;
                
                    parameterCount++;
                }
                // CustomerGroupIn and CustomerGroupOut each map to an NVarChar parameter named
                // after the column; the name is a label only, since binding is by position.
                if (CustomerGroupIn != null)
                {
                    strCmd.Append(" CustomerGroupIn = ?,");
                  
                    if (CustomerGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", System.Data.SqlDbType.NVarChar)).Value = CustomerGroupIn;
                
                    parameterCount++;
                }
                if (CustomerGroupOut != null)
                {
                    strCmd.Append(" CustomerGroupOut = ?,");
                  
                    if (CustomerGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", System.Data.SqlDbType.NVarChar)).Value = CustomerGroupOut;
                
                    parameterCount++;
                }
                // Same string rule as above. An input token of "null" clears the stored customer
                // value, while an absent token keeps it.
                if (CustomerIn != null)
                {
                    strCmd.Append(" CustomerIn = ?,");
                  
                    if (CustomerIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", System.Data.SqlDbType.NVarChar)).Value = CustomerIn;
                
                    parameterCount++;
                }
                if (CustomerOut != null)
                {
                    strCmd.Append(" CustomerOut = ?,");
                  
                    if (CustomerOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", System.Data.SqlDbType.NVarChar)).Value = CustomerOut;
                
                    parameterCount++;
                }
                // Salesman group values follow the identical pattern; each present field adds
                // exactly one marker and one parameter.
                if (SalesmanGroupIn != null)
                {
                    strCmd.Append(" SalesmanGroupIn = ?,");
                  
                    if (SalesmanGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupIn", System.Data.SqlDbType.NVarChar)).Value = SalesmanGroupIn;
                
                    parameterCount++;
                }
                if (SalesmanGroupOut != null)
                {
                    strCmd.Append(" SalesmanGroupOut = ?,");
                  
                    if (SalesmanGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupOut", System.Data.SqlDbType.NVarChar)).Value = SalesmanGroupOut;
                
                    parameterCount++;
                }
                // Payterm group and payterm fields (this block and the three after it) are handled
                // the same way as the customer fields.
                if (PaytermGroupIn != null)
                {
                    strCmd.Append(" PaytermGroupIn = ?,");
                  
                    if (PaytermGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupIn", System.Data.SqlDbType.NVarChar)).Value = PaytermGroupIn;
                
                    parameterCount++;
                }
                if (PaytermGroupOut != null)
                {
                    strCmd.Append(" PaytermGroupOut = ?,");
                  
                    if (PaytermGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupOut", System.Data.SqlDbType.NVarChar)).Value = PaytermGroupOut;
                
                    parameterCount++;
                }
                if (PaytermIn != null)
                {
                    strCmd.Append(" PaytermIn = ?,");
                  
                    if (PaytermIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermIn", System.Data.SqlDbType.NVarChar)).Value = PaytermIn;
                
                    parameterCount++;
                }
                if (PaytermOut != null)
                {
                    strCmd.Append(" PaytermOut = ?,");
                  
                    if (PaytermOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermOut", System.Data.SqlDbType.NVarChar)).Value = PaytermOut;
                
                    parameterCount++;
                }
                // BeginDate uses the date limits: DateTime.MinValue keeps the stored value
                // unchanged and DateTime.MaxValue writes NULL. Any other value is sent as
                // SqlDbType.DateTime.
                if (BeginDate != DateTime.MinValue)
                {
                    strCmd.Append(" BeginDate = ?,");
                  
                    if (BeginDate == DateTime.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = BeginDate;
                
                    parameterCount++;
                }
                // Checked independently of BeginDate; no code here compares the two dates or
                // requires one before the other.
                if (EndDate != DateTime.MinValue)
                {
                    strCmd.Append(" EndDate = ?,");
                  
                    if (EndDate == DateTime.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = EndDate;
                
                    parameterCount++;
                }
                // Any int other than the two limits is written as received, including 0 and
                // negative numbers.
                if (Passive != int.MinValue)
                {
                    strCmd.Append(" Passive = ?,");
                  
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                
                    parameterCount++;
                }
                // Same string rule; this field sits between the int fields Passive and Type in
                // both the SET list and the input.
                if (CustomerGroupCodeDetailIn != null)
                {
                    strCmd.Append(" CustomerGroupCodeDetailIn = ?,");
                  
                    if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", System.Data.SqlDbType.NVarChar)).Value = CustomerGroupCodeDetailIn;
                
                    parameterCount++;
                }
                // Type uses the int limits like Passive: int.MinValue omits it and int.MaxValue
                // writes NULL.
                if (Type != int.MinValue)
                {
                    strCmd.Append(" Type = ?,");
                  
                    if (Type == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
                
                    parameterCount++;
                }
                // The pattern strings in this block and the next three are written as text with no
                // validation.
                if (CustomerExtCodePattern != null)
                {
                    strCmd.Append(" CustomerExtCodePattern = ?,");
                  
                    if (CustomerExtCodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = CustomerExtCodePattern;
                
                    parameterCount++;
                }
                if (CustomerSpecodePattern != null)
                {
                    strCmd.Append(" CustomerSpecodePattern = ?,");
                  
                    if (CustomerSpecodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", System.Data.SqlDbType.NVarChar)).Value = CustomerSpecodePattern;
                
                    parameterCount++;
                }
                if (CustomerCyphcodePattern != null)
                {
                    strCmd.Append(" CustomerCyphcodePattern = ?,");
                  
                    if (CustomerCyphcodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", System.Data.SqlDbType.NVarChar)).Value = CustomerCyphcodePattern;
                
                    parameterCount++;
                }
                if (PaytermExtCodePattern != null)
                {
                    strCmd.Append(" PaytermExtCodePattern = ?,");
                  
                    if (PaytermExtCodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = PaytermExtCodePattern;
                
                    parameterCount++;
                }
                // Description may contain any text except a case-insensitive "null", which is
                // always stored as DBNull instead.
                if (Description != null)
                {
                    strCmd.Append(" Description = ?,");
                  
                    if (Description.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Description", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Description", System.Data.SqlDbType.NVarChar)).Value = Description;
                
                    parameterCount++;
                }
                // int.MaxValue here writes NULL rather than a very large limit.
                if (ApplyCountLimit != int.MinValue)
                {
                    strCmd.Append(" ApplyCountLimit = ?,");
                  
                    if (ApplyCountLimit == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ApplyCountLimit", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ApplyCountLimit", System.Data.SqlDbType.Int)).Value = ApplyCountLimit;
                
                    parameterCount++;
                }
                if (Priority != int.MinValue)
                {
                    strCmd.Append(" Priority = ?,");
                  
                    if (Priority == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = Priority;
                
                    parameterCount++;
                }
                // The last two string fields, like the others, keep the stored value when null and
                // clear it when they hold "null".
                if (ParentCustomerIn != null)
                {
                    strCmd.Append(" ParentCustomerIn = ?,");
                  
                    if (ParentCustomerIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", System.Data.SqlDbType.NVarChar)).Value = ParentCustomerIn;
                
                    parameterCount++;
                }
                if (ParentCustomerOut != null)
                {
                    strCmd.Append(" ParentCustomerOut = ?,");
                  
                    if (ParentCustomerOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", System.Data.SqlDbType.NVarChar)).Value = ParentCustomerOut;
                
                    parameterCount++;
                }
                
                // Drops the trailing comma of the last column. With parameterCount 0 it removes
                // the space after SET instead, and that text is never executed because of the
                // check below.
                strCmd.Remove(strCmd.Length-1, 1);
                
                // Example: ID = 42, Name and Priority present and all other fields at their absent
                // values give "UPDATE tblCampaign SET  ID = ?, Name = ?, Priority = ? WHERE  Id =
                // 42" with three parameters.
                strCmd.Append(WhereClause());

                cmd.CommandText = strCmd.ToString();

                // Skips the statement when no field is present; AfterUpdate still runs afterwards.
                if (parameterCount > 0)
                    cmd.ExecuteNonQuery();
                
                // Disposed and set to null so the finally block only acts when an exception
                // interrupted the try.
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            
            // Outside the try, so an exception from the statement propagates without calling
            // AfterUpdate.
            if (AfterUpdate != null)
                AfterUpdate();
        }

        /// <summary>
        /// Builds an INSERT that names only the present columns. Omitted columns get whatever the
        /// table defines for them. WhereClause and its override are not used, so the new row's key
        /// comes from the ID field when present.
        /// </summary>
        private static void _Insert()
        {
            if (BeforeInsert != null)
                BeforeInsert();
            
            StringBuilder strCmd = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = System.Data.CommandType.Text;
                
                // The text takes the form "INSERT INTO table ( columns) VALUES (markers)". Column
                // names and markers are built in two separate passes.
                strCmd.Append("INSERT INTO ");
                strCmd.Append(TableName);
                strCmd.Append(" (");
                
                // Counts the columns and also fixes how many ? markers the VALUES list receives.
                Int32 parameterCount = 0;
                
                // Same limit rules as _Update. If ID is int.MinValue, the ID column is left out
                // and the database supplies it or rejects the row, depending on the table.
                if (ID != int.MinValue)
                {
                    // Each name is appended with a leading space and a trailing comma. The order
                    // must match Parameters.Add because the VALUES markers are unnamed.
                    strCmd.Append(" ID,");
                    if (ID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                
                    parameterCount++;
                }
                if (Name != null)
                {
                    strCmd.Append(" Name,");
                    // A "null" Name inserts DBNull explicitly, whereas a null Name leaves the
                    // column out so the table's default applies.
                    if (Name.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
                
                    parameterCount++;
                }
                if (RegionIn != null)
                {
                    strCmd.Append(" RegionIn,");
                    if (RegionIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionIn", System.Data.SqlDbType.NVarChar)).Value = RegionIn;
                
                    parameterCount++;
                }
                if (RegionOut != null)
                {
                    strCmd.Append(" RegionOut,");
                    if (RegionOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@RegionOut", System.Data.SqlDbType.NVarChar)).Value = RegionOut;
                
                    parameterCount++;
                }
                if (CityIn != null)
                {
                    strCmd.Append(" CityIn,");
                    if (CityIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CityIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CityIn", System.Data.SqlDbType.NVarChar)).Value = CityIn;
                
                    parameterCount++;
                }
                if (CityOut != null)
                {
                    strCmd.Append(" CityOut,");
                    if (CityOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CityOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CityOut", System.Data.SqlDbType.NVarChar)).Value = CityOut;
                
                    parameterCount++;
                }
                if (CustomerGroupIn != null)
                {
                    strCmd.Append(" CustomerGroupIn,");
                    if (CustomerGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupIn", System.Data.SqlDbType.NVarChar)).Value = CustomerGroupIn;
                
                    parameterCount++;
                }
                if (CustomerGroupOut != null)
                {
                    strCmd.Append(" CustomerGroupOut,");
                    if (CustomerGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupOut", System.Data.SqlDbType.NVarChar)).Value = CustomerGroupOut;
                
                    parameterCount++;
                }
                if (CustomerIn != null)
                {
                    strCmd.Append(" CustomerIn,");
                    if (CustomerIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerIn", System.Data.SqlDbType.NVarChar)).Value = CustomerIn;
                
                    parameterCount++;
                }
                if (CustomerOut != null)
                {
                    strCmd.Append(" CustomerOut,");
                    if (CustomerOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerOut", System.Data.SqlDbType.NVarChar)).Value = CustomerOut;
                
                    parameterCount++;
                }
                if (SalesmanGroupIn != null)
                {
                    strCmd.Append(" SalesmanGroupIn,");
                    if (SalesmanGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupIn", System.Data.SqlDbType.NVarChar)).Value = SalesmanGroupIn;
                
                    parameterCount++;
                }
                if (SalesmanGroupOut != null)
                {
                    strCmd.Append(" SalesmanGroupOut,");
                    if (SalesmanGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@SalesmanGroupOut", System.Data.SqlDbType.NVarChar)).Value = SalesmanGroupOut;
                
                    parameterCount++;
                }
                if (PaytermGroupIn != null)
                {
                    strCmd.Append(" PaytermGroupIn,");
                    if (PaytermGroupIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupIn", System.Data.SqlDbType.NVarChar)).Value = PaytermGroupIn;
                
                    parameterCount++;
                }
                if (PaytermGroupOut != null)
                {
                    strCmd.Append(" PaytermGroupOut,");
                    if (PaytermGroupOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermGroupOut", System.Data.SqlDbType.NVarChar)).Value = PaytermGroupOut;
                
                    parameterCount++;
                }
                if (PaytermIn != null)
                {
                    strCmd.Append(" PaytermIn,");
                    if (PaytermIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermIn", System.Data.SqlDbType.NVarChar)).Value = PaytermIn;
                
                    parameterCount++;
                }
                if (PaytermOut != null)
                {
                    strCmd.Append(" PaytermOut,");
                    if (PaytermOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermOut", System.Data.SqlDbType.NVarChar)).Value = PaytermOut;
                
                    parameterCount++;
                }
                // BeginDate at DateTime.MinValue is omitted; DateTime.MaxValue inserts NULL.
                if (BeginDate != DateTime.MinValue)
                {
                    strCmd.Append(" BeginDate,");
                    if (BeginDate == DateTime.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = BeginDate;
                
                    parameterCount++;
                }
                if (EndDate != DateTime.MinValue)
                {
                    strCmd.Append(" EndDate,");
                    if (EndDate == DateTime.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = EndDate;
                
                    parameterCount++;
                }
                // Int columns in this and the later int blocks are omitted on int.MinValue and
                // inserted as NULL on int.MaxValue.
                if (Passive != int.MinValue)
                {
                    strCmd.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                
                    parameterCount++;
                }
                if (CustomerGroupCodeDetailIn != null)
                {
                    strCmd.Append(" CustomerGroupCodeDetailIn,");
                    if (CustomerGroupCodeDetailIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerGroupCodeDetailIn", System.Data.SqlDbType.NVarChar)).Value = CustomerGroupCodeDetailIn;
                
                    parameterCount++;
                }
                if (Type != int.MinValue)
                {
                    strCmd.Append(" Type,");
                    if (Type == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
                
                    parameterCount++;
                }
                if (CustomerExtCodePattern != null)
                {
                    strCmd.Append(" CustomerExtCodePattern,");
                    if (CustomerExtCodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = CustomerExtCodePattern;
                
                    parameterCount++;
                }
                if (CustomerSpecodePattern != null)
                {
                    strCmd.Append(" CustomerSpecodePattern,");
                    if (CustomerSpecodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerSpecodePattern", System.Data.SqlDbType.NVarChar)).Value = CustomerSpecodePattern;
                
                    parameterCount++;
                }
                if (CustomerCyphcodePattern != null)
                {
                    strCmd.Append(" CustomerCyphcodePattern,");
                    if (CustomerCyphcodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@CustomerCyphcodePattern", System.Data.SqlDbType.NVarChar)).Value = CustomerCyphcodePattern;
                
                    parameterCount++;
                }
                if (PaytermExtCodePattern != null)
                {
                    strCmd.Append(" PaytermExtCodePattern,");
                    if (PaytermExtCodePattern.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@PaytermExtCodePattern", System.Data.SqlDbType.NVarChar)).Value = PaytermExtCodePattern;
                
                    parameterCount++;
                }
                if (Description != null)
                {
                    strCmd.Append(" Description,");
                    if (Description.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Description", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Description", System.Data.SqlDbType.NVarChar)).Value = Description;
                
                    parameterCount++;
                }
                if (ApplyCountLimit != int.MinValue)
                {
                    strCmd.Append(" ApplyCountLimit,");
                    if (ApplyCountLimit == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ApplyCountLimit", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ApplyCountLimit", System.Data.SqlDbType.Int)).Value = ApplyCountLimit;
                
                    parameterCount++;
                }
                if (Priority != int.MinValue)
                {
                    strCmd.Append(" Priority,");
                    if (Priority == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = Priority;
                
                    parameterCount++;
                }
                if (ParentCustomerIn != null)
                {
                    strCmd.Append(" ParentCustomerIn,");
                    if (ParentCustomerIn.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerIn", System.Data.SqlDbType.NVarChar)).Value = ParentCustomerIn;
                
                    parameterCount++;
                }
                // The last present column leaves a trailing comma, which is removed next.
                if (ParentCustomerOut != null)
                {
                    strCmd.Append(" ParentCustomerOut,");
                    if (ParentCustomerOut.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ParentCustomerOut", System.Data.SqlDbType.NVarChar)).Value = ParentCustomerOut;
                
                    parameterCount++;
                }
                
                // Removes the comma after the last column name. With no columns it removes the
                // opening parenthesis instead, and that text is never executed.
                strCmd.Remove(strCmd.Length-1, 1);
                
                strCmd.Append(") VALUES (");

                // Emits one "?," per counted column, so the number of markers always equals the
                // number of parameters added above.
                for (int i = 0;  i < parameterCount; i++)
                {
                    strCmd.Append("?,");
                }

                // Example: ID = 42 and Name = "Spring" only give "INSERT INTO tblCampaign ( ID,
                // Name) VALUES (?,?)".
                strCmd.Remove(strCmd.Length-1, 1);
                strCmd.Append(")");

                cmd.CommandText = strCmd.ToString();

                // With no present field nothing is inserted, and AfterInsert still runs.
                if (parameterCount > 0)
                    cmd.ExecuteNonQuery();
                
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                // Reached with a non-null cmd only when an exception occurred before the explicit
                // dispose.
                if (cmd != null)
                    cmd.Dispose();
            }
            
            // Outside the try, so a failed insert propagates its exception without calling
            // AfterInsert.
            if (AfterInsert != null)
                AfterInsert();
        } // end of _Insert

        /// <summary>
        /// Returns the row filter, starting with a space, for Delete, the count in Update, and
        /// _Update. The default embeds ID as decimal text: ID = 42 gives " WHERE  Id = 42". A limit
        /// value such as int.MinValue is embedded the same way as any other number.
        /// </summary>
        public static string WhereClause()
        {
            // An override fully replaces the default; the two are never combined, and the override
            // gets no arguments, so it must read the static fields itself.
            if (WhereClauseOverride != null)
            {
                return WhereClauseOverride();
            }

            // ID is an int, so the concatenation yields its decimal text, with a sign when
            // negative.
            string s =  " WHERE  Id = " + ID;

            return s;
        }
    }
}
