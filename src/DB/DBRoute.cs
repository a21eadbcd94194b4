/*
 * Holds one tblRoute record in the static fields MainID, Name and Passive, and applies it as a
 * delete or an upsert. Process parses a token string into the fields. A CommandNo ending in 2 then
 * calls Delete, and any other number calls Update, which counts the rows matching WhereClause and
 * runs _Update or _Insert. Rows are picked by MainID unless WhereClauseOverride supplies the
 * condition, and optional hooks run around parsing, updating and inserting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;
namespace bravaNia.DB
{
    class DBRoute
    {
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;
        /// <summary>
        /// If set, its text follows the table name or SET list directly, so it must begin with a
        /// space and WHERE.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;
        private static string TableName = "tblRoute";
        /// <summary>
        /// int.MinValue leaves an int column out of UPDATE and INSERT, and int.MaxValue writes
        /// NULL. For Name, null leaves it out, and "null" in any casing writes NULL.
        /// </summary>
        public static int MainID;
        public static string Name;
        public static int Passive;
        static DBRoute()
        {
            // Runs once, before the class is first used, adding Process to Commands.Table under
            // 150.
            Commands.Table.Add(150, new DBProcessEventHandler(Process)); 
        }
        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);
            // For example, 152 % 10 = 2 deletes, while 151 upserts.
            if (CommandNo % 10 == 2)
                Delete();
            else
                Update();
        }
        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
                BeforeParse();
            // Three tokens are read in the order MainID, Name, Passive, and the sender must use
            // the same order.
            StringTokenizer tok = new StringTokenizer(parseString);
            MainID = tok.NextInt();
            Name = tok.Next();
            Passive = tok.NextInt();
            if (AfterParse != null)
                AfterParse();
        }
        /// <summary>
        /// Removes every row matching WhereClause; no hooks are called.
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
                if (cmd != null)
                    cmd.Dispose();
            }
        }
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
                // The count command is disposed and nulled before _Update or _Insert creates its
                // own, so the finally block skips it.
                cmd.Dispose();
                cmd = null;
                // A count above zero updates; zero or a null scalar inserts.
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
                int paraCount = 0;
                // MainID is both set and matched, so under the default clause a matched row keeps
                // its MainID.
                if (MainID != int.MinValue)
                {
                    sb.Append(" MainID = ?,");
                                        // Unnamed ? placeholders pair with parameters in the order
                                        // they are added, so each column text and its parameter
                                        // stay in one branch.
                                        if (MainID == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@MainID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@MainID", System.Data.SqlDbType.Int)).Value = MainID; }
                    paraCount++;
                }
                if (Name != null)
                {
                    sb.Append(" Name = ?,");
                                        if (Name.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name; }
                    paraCount++;
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive = ?,");
                                        if (Passive == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive; }
                    paraCount++;
                }
                // Removes the comma after the last SET item, e.g. "... Passive = ?," becomes "...
                // Passive = ?".
                sb.Remove(sb.Length - 1, 1);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                // Nothing is executed when every field was at its omit value, yet AfterUpdate is
                // still called.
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
            if (AfterUpdate != null)
                AfterUpdate();
        }
        /// <summary>
        /// With all three fields included this builds "INSERT INTO tblRoute ( MainID, Name,
        /// Passive) VALUES (?,?,?)".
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
                if (MainID != int.MinValue)
                {
                    sb.Append(" MainID,");
                                        if (MainID == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@MainID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@MainID", System.Data.SqlDbType.Int)).Value = MainID; }
                    paraCount++;
                }
                if (Name != null)
                {
                    sb.Append(" Name,");
                                        if (Name.ToLower().Equals("null")) { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name; }
                    paraCount++;
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");
                                        if (Passive == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive; }
                    paraCount++;
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
                sb.Append(" VALUES (");
                // Appends one placeholder per included column, as counted by paraCount, then
                // removes the final comma.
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
        /// The 1 = 1 term is always true, so the MainID term alone decides the match. With MainID =
        /// 7 the result is " WHERE 1 = 1 AND MainID = 7".
        /// </summary>
        public static string WhereClause()
        {
            if (WhereClauseOverride != null)
                return WhereClauseOverride();
            string __sql = " WHERE 1 = 1";
__sql += " AND MainID = " + MainID.ToString() + "";
            return __sql;
        }
    }
}
