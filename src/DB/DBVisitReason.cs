/*
 * Holds one tblOrderReasons record in the static fields ID, Name and Passive, and applies it to
 * the database as a delete or an upsert. Process parses a token string into those fields. A
 * CommandNo ending in 2 then calls Delete, and any other number calls Update, which counts
 * matching rows to choose _Update or _Insert. WhereClause keys on ID unless WhereClauseOverride
 * replaces it, and optional hooks run around parsing, updating and inserting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;
namespace bravaNia.DB
{
    class DBVisitReason
    {
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;
        /// <summary>
        /// When set, its text is appended right after the table name or SET list, so it needs a
        /// leading space and WHERE.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;
        private static string TableName = "tblOrderReasons";
        /// <summary>
        /// int.MinValue leaves an int column out of UPDATE and INSERT, and int.MaxValue writes
        /// NULL. A null Name is left out, and "null" in any casing writes NULL.
        /// </summary>
        public static int ID;
        public static string Name;
        public static int Passive;
        static DBVisitReason()
        {
            // The static constructor runs once, before first use of the class, adding Process to
            // Commands.Table under 1500.
            Commands.Table.Add(1500, new DBProcessEventHandler(Process)); 
        }
        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);
            // For example, 1502 % 10 = 2 deletes, while 1501 upserts.
            if (CommandNo % 10 == 2)
                Delete();
            else
                Update();
        }
        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
                BeforeParse();
            // Tokens are read as ID, Name, Passive, so the parse string must list them in that
            // order.
            StringTokenizer tok = new StringTokenizer(parseString);
            ID = tok.NextInt();
            Name = tok.Next();
            Passive = tok.NextInt();
            if (AfterParse != null)
                AfterParse();
        }
        /// <summary>
        /// Deletes the rows matching WhereClause without calling any hook.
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
                // Releasing and nulling the count command here keeps the finally block from
                // disposing it twice once _Update or _Insert has run.
                cmd.Dispose();
                cmd = null;
                // A count above zero takes _Update; zero or a null scalar takes _Insert.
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
                // ID is set as well as matched, so under the default clause a matched row keeps
                // its Id value.
                if (ID != int.MinValue)
                {
                    sb.Append(" ID = ?,");
                                        // The ? placeholders carry no names, so parameters must be
                                        // added in the same order as their columns appear.
                                        if (ID == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID; }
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
                // Strips the comma after the last SET item, e.g. "... Passive = ?," becomes "...
                // Passive = ?".
                sb.Remove(sb.Length - 1, 1);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                // When every field was at its omit value nothing is executed, but both update
                // hooks still run.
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
        /// With all three fields included it builds "INSERT INTO tblOrderReasons ( ID, Name,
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
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");
                                        if (Passive == int.MaxValue) { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value; } else { cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive; }
                    paraCount++;
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
                sb.Append(" VALUES (");
                // paraCount gives one placeholder per parameter added above; the last comma is
                // removed next.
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
        /// The default condition concatenates the parsed ID into the text, e.g. ID = 3 gives "
        /// WHERE  Id = 3".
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
