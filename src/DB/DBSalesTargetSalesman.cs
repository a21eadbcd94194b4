/*
 * Writes one tokenized record into tblSalesTargetSalesman. The static constructor puts Process
 * into Commands.Table under number 1750. Process runs Parse, which fills the static fields from
 * the tokenizer, then deletes when CommandNo % 10 is 2 and otherwise upserts. The upsert counts
 * rows that match WhereClause and builds either an UPDATE or an INSERT from the fields that differ
 * from their unset markers, binding values through '?' placeholders and parameters. Because the
 * fields are static, each record replaces the previous one, and the hooks and the where-clause
 * override are shared by every caller.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using bravaNia.Utils;
using System.Diagnostics;
using System.Windows.Forms;
using bravaNia.SqlCommon;




namespace bravaNia.DB
{
    /// <summary>
    /// No instance is needed: Process and the helpers read and write only static members, which
    /// stay set after a call until the next Parse replaces them.
    /// </summary>
    class DBSalesTargetSalesman
    {
        /// <summary>
        /// Hook delegates fire only when assigned: BeforeParse and AfterParse surround tokenizing,
        /// the update and insert pairs surround their writes, and nothing fires around Delete or
        /// the row count.
        /// </summary>
        public static DBEventHandler BeforeParse = null;

        public static DBEventHandler AfterParse = null;

        public static DBEventHandler BeforeUpdate = null;

        public static DBEventHandler AfterUpdate = null;

        public static DBEventHandler BeforeInsert = null;

        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// A non-null override supplies the whole where clause, including its WHERE keyword, for
        /// Delete, the count query and _Update.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        /*FIELDS*/

        public static int ID = Int32.MinValue;
        /// <summary>
        /// Integer fields use Int32.MinValue for unset, which drops the column, and Int32.MaxValue
        /// to write NULL; any other value is written as is.
        /// </summary>
        public static int SalesTargetId = Int32.MinValue;
        /// <summary>
        /// Target and Realized are kept as strings: null drops the column, the word null in any
        /// case writes NULL, and other text is sent as NVarChar.
        /// </summary>
        public static string Target = null;
        public static string Realized = null;
        public static int Passive = Int32.MinValue;
        /// <summary>
        /// DateTime.MinValue marks the date unset and DateTime.MaxValue requests NULL, mirroring
        /// the integer markers.
        /// </summary>
        public static DateTime CalculationDate = DateTime.MinValue;

        /*STATIC INIT*/
        private static string TableName = "tblSalesTargetSalesman";

        /// <summary>
        /// Runs once when the class is first touched; until then number 1750 is not in
        /// Commands.Table.
        /// </summary>
        static DBSalesTargetSalesman()
        {
            Commands.Table.Add(1750, new DBProcessEventHandler(Process));
        }

        /* FUNCTIONS */

        public static void Process(int CommandNo, String parseString)
        {
            Parse(parseString);

            // Example: 1752 % 10 is 2 and deletes; 1750 and 1751 give 0 and 1 and go to Update.
            if (CommandNo % 10 == 2)
                Delete();
            else
                Update();
        }

        public static void Parse(String parseString)
        {
            if (BeforeParse != null)
            {
                BeforeParse();
            }

            // Fields are read in the fixed order ID, SalesTargetId, Target, Realized, Passive,
            // CalculationDate, and the last token is read as a date.
            StringTokenizer tokenizer = new StringTokenizer(parseString);
            //--- FIELDS
            ID = tokenizer.NextInt();
            SalesTargetId = tokenizer.NextInt();
            Target = tokenizer.Next();
            Realized = tokenizer.Next();
            Passive = tokenizer.NextInt();
            CalculationDate = tokenizer.NextDateTime();
            //--- FIELDS END


            if (AfterParse != null)
            {
                AfterParse();
            }
        }

        public static void Delete()
        {
            SqlCommonCommand sqlCommand = null;
            try
            {
                sqlCommand = clsDB.self.sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;

                StringBuilder cmdText = new StringBuilder(500);
                cmdText.Append("DELETE FROM ");
                cmdText.Append(TableName);
                // Delete uses the same where clause as the upsert, so with an override set it
                // removes whatever rows the override matches.
                cmdText.Append(WhereClause());
                sqlCommand.CommandText = cmdText.ToString();
                sqlCommand.ExecuteNonQuery();

            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
        }



        public static void Update()
        {
            SqlCommonCommand sqlCommand = null;
            try
            {
                sqlCommand = clsDB.self.sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                StringBuilder cmdText = new StringBuilder(100);
                cmdText.Append("SELECT COUNT(*) FROM ");
                cmdText.Append(TableName);
                cmdText.Append(WhereClause());
                sqlCommand.CommandText = cmdText.ToString();
                // ExecuteScalar returns the first column of the first row, here the COUNT(*)
                // value.
                Object response = sqlCommand.ExecuteScalar();
                sqlCommand.Dispose();
                // Clearing the reference after disposing keeps the finally block from disposing
                // the same command a second time; the write step then creates a fresh command.
                sqlCommand = null;
                // The count is read back through its string form; null or 0 means no matching row
                // and leads to _Insert.
                if (response != null && int.Parse(response.ToString()) > 0)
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
                if (sqlCommand != null) sqlCommand.Dispose();
            }
        }

        private static void _Update()
        {
            if (BeforeUpdate != null)
            {
                BeforeUpdate();
            }
            StringBuilder strQry = new StringBuilder(1000);
            SqlCommonCommand sqlCommand = null;
            try
            {
                sqlCommand = clsDB.self.sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;

                strQry.Append("UPDATE ");
                strQry.Append(TableName);
                strQry.Append(" SET ");
                int i_recordCount = 0;
                // Each field that is not skipped appends 'Column = ?,' and a parameter in the same
                // order, so placeholders and parameters stay aligned; ID appears in SET as well as
                // in the where clause.
                if (ID != Int32.MinValue)
                {
                    strQry.Append(" ID = ?,");
                    // The MaxValue test runs only after the MinValue test, so the two markers
                    // never clash: MinValue skips the column, MaxValue binds DBNull.
                    if (ID == Int32.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    }
                    i_recordCount++;
                }
                if (SalesTargetId != Int32.MinValue)
                {
                    strQry.Append(" SalesTargetId = ?,");
                    if (SalesTargetId == Int32.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesTargetId", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesTargetId", SqlDbType.Int)).Value = SalesTargetId;
                    }
                    i_recordCount++;
                }
                if (Target != null)
                {
                    strQry.Append(" Target = ?,");
                    // Lowercasing first means 'NULL', 'Null' and 'null' all become DBNull; an
                    // empty string is still written as empty text.
                    if (Target.ToLower().Equals("null"))
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Target", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Target", SqlDbType.NVarChar)).Value = Target;
                    }
                    i_recordCount++;
                }
                if (Realized != null)
                {
                    strQry.Append(" Realized = ?,");
                    if (Realized.ToLower().Equals("null"))
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Realized", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Realized", SqlDbType.NVarChar)).Value = Realized;
                    }
                    i_recordCount++;
                }
                if (Passive != Int32.MinValue)
                {
                    strQry.Append(" Passive = ?,");
                    if (Passive == Int32.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    }
                    i_recordCount++;
                }
                if (CalculationDate != DateTime.MinValue)
                {
                    strQry.Append(" CalculationDate = ?,");
                    // The NULL case declares the parameter as NVarChar, while a real date is bound
                    // as DateTime.
                    if (CalculationDate == DateTime.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate", SqlDbType.DateTime)).Value = CalculationDate;
                    }
                    i_recordCount++;
                }
                // Removes the comma left by the last SET item before the where clause is appended,
                // e.g. UPDATE tblSalesTargetSalesman SET  ID = ?, Target = ? WHERE  Id = 3.
                strQry.Remove(strQry.Length - 1, 1);
                strQry.Append(WhereClause());
                sqlCommand.CommandText = strQry.ToString();

                // A record with every field unset builds text with nothing after SET but never
                // runs it; AfterUpdate still runs.
                if (i_recordCount > 0)
                    sqlCommand.ExecuteNonQuery();

                // Disposing inside try and nulling the variable leaves the finally block to handle
                // only the failure path.
                sqlCommand.Dispose();
                sqlCommand = null;
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            if (AfterUpdate != null)
            {
                AfterUpdate();
            }
        }

        private static void _Insert()
        {
            if (BeforeInsert != null)
            {
                BeforeInsert();
            }
            StringBuilder strQry = new StringBuilder(1000);
            SqlCommonCommand sqlCommand = null;
            try
            {
                sqlCommand = clsDB.self.sqlConnection.CreateCommand();
                sqlCommand.CommandType = CommandType.Text;
                strQry.Append("INSERT INTO ");
                strQry.Append(TableName);
                strQry.Append(" (");
                // Columns follow the same skip and NULL rules as _Update; the counter later sets
                // how many '?' marks the VALUES list gets.
                int i_recordCount = 0;
                if (ID != Int32.MinValue)
                {
                    strQry.Append(" ID,");
                    if (ID == Int32.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    }
                    i_recordCount++;
                }
                if (SalesTargetId != Int32.MinValue)
                {
                    strQry.Append(" SalesTargetId,");
                    if (SalesTargetId == Int32.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesTargetId", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@SalesTargetId", SqlDbType.Int)).Value = SalesTargetId;
                    }
                    i_recordCount++;
                }
                if (Target != null)
                {
                    strQry.Append(" Target,");
                    if (Target.ToLower().Equals("null"))
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Target", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Target", SqlDbType.NVarChar)).Value = Target;
                    }
                    i_recordCount++;
                }
                if (Realized != null)
                {
                    strQry.Append(" Realized,");
                    if (Realized.ToLower().Equals("null"))
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Realized", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Realized", SqlDbType.NVarChar)).Value = Realized;
                    }
                    i_recordCount++;
                }
                if (Passive != Int32.MinValue)
                {
                    strQry.Append(" Passive,");
                    if (Passive == Int32.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    }
                    i_recordCount++;
                }
                if (CalculationDate != DateTime.MinValue)
                {
                    strQry.Append(" CalculationDate,");
                    if (CalculationDate == DateTime.MaxValue)
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCommand.Parameters.Add(new SqlCommonParameter("@CalculationDate", SqlDbType.DateTime)).Value = CalculationDate;
                    }
                    i_recordCount++;
                }
                // Removes the comma after the last column name before the VALUES list opens.
                strQry.Remove(strQry.Length - 1, 1);
                strQry.Append(") VALUES (");
                // One '?' per counted column, e.g. three columns give VALUES (?,?,?) once the
                // trailing comma is removed.
                for (int i = 0; i < i_recordCount; i++)
                {
                    strQry.Append("?,");
                }
                strQry.Remove(strQry.Length - 1, 1);
                strQry.Append(")");
                sqlCommand.CommandText = strQry.ToString();

                // With zero columns nothing runs, though AfterInsert below still fires.
                if (i_recordCount > 0)
                    sqlCommand.ExecuteNonQuery();

                sqlCommand.Dispose();
                sqlCommand = null;
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
            if (AfterInsert != null)
            {
                AfterInsert();
            }
        }

        public static string WhereClause()
        {
            if (WhereClauseOverride != null)
            {
                return WhereClauseOverride();
            }
            // The default clause compares Id to the parsed ID by text concatenation; ID 42 yields
            // ' WHERE  Id = 42', and an unparsed ID yields Id = -2147483648.
            string strWhere = " WHERE " + " Id = " + ID + "";
            return strWhere;
        }
    }
}
