/*
 * Keeps one tblInstoreHeading record at a time in static fields and writes it to the database as a
 * delete or an upsert. Process is the entry point: Parse fills every field from a token string,
 * then the command number picks Delete or Update. Update counts the matching rows to choose
 * between _Update and _Insert. Every statement that targets existing rows takes its condition from
 * WhereClause, which keys on ID unless WhereClauseOverride is set. Optional static hooks run
 * around parsing, updating and inserting, so handlers can read or change the fields between steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;
namespace bravaNia.DB
{
    /// <summary>
    /// Every member is static, so all callers share one current record, and a second Parse before
    /// the write replaces the first record's values.
    /// </summary>
    class DBInstoreHeading
    {
        /// <summary>
        /// Optional hooks, each called with no arguments only when not null; since they receive
        /// nothing, a handler works on the static fields directly.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;
        /// <summary>
        /// When set, its result replaces the default key condition in Delete, in the existence
        /// count in Update and in _Update. The result is appended straight after the table name or
        /// SET list, so it must start with a space and WHERE.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;
        private static string TableName = "tblInstoreHeading";
        /// <summary>
        /// Int fields use two sentinels in _Update and _Insert: int.MinValue leaves the column out
        /// of the statement, and int.MaxValue writes NULL.
        /// </summary>
        public static int ID;
        /// <summary>
        /// String fields: null leaves the column out, and "null" in any casing writes NULL.
        /// </summary>
        public static string Name;
        public static int DataType;
        public static int Passive;
        public static int ActivityTypeId;
        public static int ActivityTypeDetailId;
        public static int ProblemId;
        public static string Condition;
        public static string DefaultValue;
        public static string PossibleSelections;
        static DBInstoreHeading()
        {
            // A static constructor runs once, before any member of the class is first used, so
            // Process is added to Commands.Table under 820 at that point.
            Commands.Table.Add(820, new DBProcessEventHandler(Process)); 
        }
        /// <summary>
        /// The last digit of CommandNo selects the action: a number ending in 2, such as 822 (822 %
        /// 10 = 2), deletes, and any other last digit, such as 821, upserts.
        /// </summary>
        public static void Process(int CommandNo, string parseString)
        {
            // Parse must come first, because Delete and Update read only the static fields it
            // fills, including the ID used by the default WHERE clause.
            Parse(parseString);
            if (CommandNo % 10 == 2)
                Delete();
            else
                Update();
        }
        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
                BeforeParse();
            // Tokens are consumed in this fixed order, so the sender's field order must match
            // these ten reads exactly.
            StringTokenizer tok = new StringTokenizer(parseString);
            ID = tok.NextInt();
            Name = tok.Next();
            DataType = tok.NextInt();
            Passive = tok.NextInt();
            ActivityTypeId = tok.NextInt();
            ActivityTypeDetailId = tok.NextInt();
            ProblemId = tok.NextInt();
            Condition = tok.Next();
            DefaultValue = tok.Next();
            PossibleSelections = tok.Next();
            // AfterParse sees every field already set and can change them before Delete or Update
            // reads them.
            if (AfterParse != null)
                AfterParse();
        }
        /// <summary>
        /// Deletes every row matched by WhereClause; with the default clause, these are the rows
        /// whose Id equals the parsed ID. No hooks run here.
        /// </summary>
        public static void Delete()
        {
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                System.Text.StringBuilder sb = new System.Text.StringBuilder(500);
                sb.Append("DELETE FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // cmd is still null if CreateCommand throws, hence the check.
                if (cmd != null)
                    cmd.Dispose();
            }
        }
        /// <summary>
        /// Upsert: counts the rows matching WhereClause and calls _Update when the count is above
        /// zero, otherwise _Insert.
        /// </summary>
        public static void Update()
        {
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
                sb.Append("SELECT COUNT(*) FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                Object scalar = cmd.ExecuteScalar();
                // The count command is released and nulled before _Update or _Insert opens its own
                // command, so the finally block does not dispose it a second time.
                cmd.Dispose();
                cmd = null;
                // The scalar is read through its string form, so a count of 1 becomes "1" and then
                // 1. A null scalar leads to _Insert, and a value int.Parse cannot read throws
                // before either branch runs.
                if (scalar != null && int.Parse(scalar.ToString()) > 0)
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
        /// Builds "UPDATE tblInstoreHeading SET" with one "column = ?" item for each field not at
        /// its omit sentinel, then appends the key condition.
        /// </summary>
        private static void _Update()
        {
            if (BeforeUpdate != null)
                BeforeUpdate();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                sb.Append("UPDATE ");
                sb.Append(TableName);
                sb.Append(" SET ");
                // paraCount counts the included columns; it only decides whether the statement is
                // executed.
                int paraCount = 0;
                // ID is written in the SET list as well as matched in the default WHERE clause.
                if (ID != int.MinValue)
                {
                    sb.Append(" ID = ?,");
                                        // The ? placeholders are unnamed, so parameters pair with
                                        // them by the order they are added. Each column text and
                                        // its parameter are appended in the same branch to keep
                                        // that order.
                                        if (ID == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID; }
                    paraCount++;
                }
                if (Name != null)
                {
                    sb.Append(" Name = ?,");
                                        // ToLower makes "NULL", "Null" and "null" all write
                                        // DBNull; ToLower uses the current culture.
                                        if (Name.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name; }
                    paraCount++;
                }
                if (DataType != int.MinValue)
                {
                    sb.Append(" DataType = ?,");
                                        if (DataType == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@DataType", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@DataType", System.Data.SqlDbType.Int)).Value = DataType; }
                    paraCount++;
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive = ?,");
                                        if (Passive == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive; }
                    paraCount++;
                }
                if (ActivityTypeId != int.MinValue)
                {
                    sb.Append(" ActivityTypeId = ?,");
                                        if (ActivityTypeId == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeId", System.Data.SqlDbType.Int)).Value = ActivityTypeId; }
                    paraCount++;
                }
                if (ActivityTypeDetailId != int.MinValue)
                {
                    sb.Append(" ActivityTypeDetailId = ?,");
                                        if (ActivityTypeDetailId == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeDetailId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeDetailId", System.Data.SqlDbType.Int)).Value = ActivityTypeDetailId; }
                    paraCount++;
                }
                if (ProblemId != int.MinValue)
                {
                    sb.Append(" ProblemId = ?,");
                                        if (ProblemId == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ProblemId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ProblemId", System.Data.SqlDbType.Int)).Value = ProblemId; }
                    paraCount++;
                }
                if (Condition != null)
                {
                    sb.Append(" Condition = ?,");
                                        if (Condition.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@Condition", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Condition", System.Data.SqlDbType.NVarChar)).Value = Condition; }
                    paraCount++;
                }
                if (DefaultValue != null)
                {
                    sb.Append(" DefaultValue = ?,");
                                        if (DefaultValue.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@DefaultValue", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@DefaultValue", System.Data.SqlDbType.NVarChar)).Value = DefaultValue; }
                    paraCount++;
                }
                if (PossibleSelections != null)
                {
                    sb.Append(" PossibleSelections = ?,");
                                        if (PossibleSelections.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@PossibleSelections", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@PossibleSelections", System.Data.SqlDbType.NVarChar)).Value = PossibleSelections; }
                    paraCount++;
                }
                // Drops the trailing comma of the last SET item before the WHERE clause is added,
                // e.g. "... PossibleSelections = ?," becomes "... PossibleSelections = ?".
                sb.Remove(sb.Length - 1, 1);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                // When no column was included nothing is executed, but BeforeUpdate has already
                // run and AfterUpdate still runs.
                if (paraCount > 0)
                    cmd.ExecuteNonQuery();
                // Disposing and nulling here leaves the finally block to clean up only when an
                // exception was thrown.
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            // AfterUpdate is reached only if building and executing the statement did not throw.
            if (AfterUpdate != null)
                AfterUpdate();
        }
        /// <summary>
        /// Builds INSERT INTO with the included column names and one ? per column. With only ID,
        /// Name and Passive included it yields "INSERT INTO tblInstoreHeading ( ID, Name, Passive)
        /// VALUES (?,?,?)".
        /// </summary>
        private static void _Insert()
        {
            if (BeforeInsert != null)
                BeforeInsert();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                sb.Append("INSERT INTO ");
                sb.Append(TableName);
                sb.Append(" (");
                int paraCount = 0;
                // The same sentinels as in _Update decide inclusion and NULL, and each column name
                // is appended in the same branch as its parameter.
                if (ID != int.MinValue)
                {
                    sb.Append(" ID,");
                                        if (ID == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID; }
                    paraCount++;
                }
                if (Name != null)
                {
                    sb.Append(" Name,");
                                        if (Name.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name; }
                    paraCount++;
                }
                if (DataType != int.MinValue)
                {
                    sb.Append(" DataType,");
                                        if (DataType == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@DataType", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@DataType", System.Data.SqlDbType.Int)).Value = DataType; }
                    paraCount++;
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");
                                        if (Passive == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive; }
                    paraCount++;
                }
                if (ActivityTypeId != int.MinValue)
                {
                    sb.Append(" ActivityTypeId,");
                                        if (ActivityTypeId == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeId", System.Data.SqlDbType.Int)).Value = ActivityTypeId; }
                    paraCount++;
                }
                if (ActivityTypeDetailId != int.MinValue)
                {
                    sb.Append(" ActivityTypeDetailId,");
                                        if (ActivityTypeDetailId == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeDetailId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ActivityTypeDetailId", System.Data.SqlDbType.Int)).Value = ActivityTypeDetailId; }
                    paraCount++;
                }
                if (ProblemId != int.MinValue)
                {
                    sb.Append(" ProblemId,");
                                        if (ProblemId == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ProblemId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ProblemId", System.Data.SqlDbType.Int)).Value = ProblemId; }
                    paraCount++;
                }
                if (Condition != null)
                {
                    sb.Append(" Condition,");
                                        if (Condition.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@Condition", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Condition", System.Data.SqlDbType.NVarChar)).Value = Condition; }
                    paraCount++;
                }
                if (DefaultValue != null)
                {
                    sb.Append(" DefaultValue,");
                                        if (DefaultValue.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@DefaultValue", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@DefaultValue", System.Data.SqlDbType.NVarChar)).Value = DefaultValue; }
                    paraCount++;
                }
                if (PossibleSelections != null)
                {
                    sb.Append(" PossibleSelections,");
                                        if (PossibleSelections.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@PossibleSelections", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@PossibleSelections", System.Data.SqlDbType.NVarChar)).Value = PossibleSelections; }
                    paraCount++;
                }
                // Removes the comma after the last column name before the list is closed.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
                sb.Append(" VALUES (");
                // The placeholder count comes from paraCount, so it equals the number of
                // parameters added above.
                for (int i = 0; i < paraCount; i++)
                    sb.Append("?,");
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
                cmd.CommandText = sb.ToString();
                if (paraCount > 0)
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
        /// Returns the condition used by Delete, Update and _Update; _Insert does not use it. The
        /// default keys on the parsed ID by concatenating the number into the text, e.g. ID = 42
        /// gives " WHERE  Id = 42".
        /// </summary>
        public static string WhereClause()
        {
            if (WhereClauseOverride != null)
                return WhereClauseOverride();
            string __sql = " WHERE " + 
                 " Id = " + ID; 
            return __sql;
        }
    }
}
