/*
 * Applies one group code record, received as a tokenized string, to the tblGroupCode table.
 * Process is added to Commands.Table under key 1220 when the class is first used. It runs Parse
 * into the static fields, then deletes the row or hands off to Update, which counts rows matching
 * WhereClause and picks _Update or _Insert. The four static fields are the only record state and
 * are overwritten by each Parse. Int.MinValue or a null string omits a column, while int.MaxValue
 * or the text "null" stores NULL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using System.Data;
using bravaNia;

namespace bravaNia.DB
{
    /// <summary>
    /// All members are static, so parsing a second group code replaces the values a pending Delete
    /// or Update would read.
    /// </summary>
    class DBGroupCode
    {
        #region Events

        /// <summary>
        /// Each hook is optional and skipped while null. Parse, _Update and _Insert call their pair
        /// around their work; Delete calls none.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;

        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;

        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// When set, it replaces the default Id filter in Delete, Update and _Update but not in
        /// _Insert, and its text must start with a space.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        #endregion
        #region Fields

        /// <summary>
        /// ID and Passive use int.MinValue to omit a column and int.MaxValue to store NULL. Name
        /// and Code are omitted when null and store NULL for the text "null" in any case.
        /// </summary>
        public static int ID;
        public static string Name;
        public static string Code;
        public static int Passive;
        #endregion

        private static string TableName = "tblGroupCode";

        /// <summary>
        /// A static constructor runs once, before the first static member access, so key 1220 is
        /// registered only after the class is first used.
        /// </summary>
        static DBGroupCode()
        {
            Commands.Table.Add(1220, new DBProcessEventHandler(Process));
        }

        /// <summary>
        /// CommandNo 1222 gives 1222 % 10 = 2 and deletes; 1220 or 1221 go to Update. Parse runs
        /// first either way because WhereClause needs the new ID.
        /// </summary>
        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);

            if (CommandNo % 10 == 2)
                Delete();
            else
                Update();
        }

        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
            {
                BeforeParse();
            }

            // Fields are read in the fixed order ID, Name, Code, Passive, which the incoming
            // string has to follow.
            StringTokenizer st = new StringTokenizer(parseString);

            ID = st.NextInt();
            Name = st.Next();
            Code = st.Next();
            Passive = st.NextInt();
            if (AfterParse != null)
            {
                AfterParse();
            }
        }

        /// <summary>
        /// Deletes the rows matched by WhereClause, by default Id equal to ID. The command is
        /// disposed in finally even if execution throws.
        /// </summary>
        public static void Delete()
        {
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                StringBuilder sb = new StringBuilder(500);

                sb.Append("DELETE FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());

                command.CommandText = sb.ToString();

                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Counts matching rows first. A positive count updates the existing row; zero or a null
        /// result inserts a new one.
        /// </summary>
        public static void Update()
        {
            SqlCommonCommand _cmd = null;
            try
            {
                _cmd = clsDB.self.sqlConnection.CreateCommand();
                _cmd.CommandType = CommandType.Text;

                StringBuilder sb = new StringBuilder(100);

                sb.Append("SELECT COUNT(*) FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());

                _cmd.CommandText = sb.ToString();

                object obj = _cmd.ExecuteScalar();

                // Disposing and nulling here releases the count command before the next command is
                // created and keeps finally from disposing it twice.
                _cmd.Dispose();
                _cmd = null;

                if (obj != null && int.Parse(obj.ToString()) > 0)
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                if (_cmd != null)
                {
                    _cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Example: ID 4, Name "A", Code null and Passive int.MinValue give count 2 and "UPDATE
        /// tblGroupCode SET  ID = ?, Name = ? WHERE  Id = 4" with parameters 4 and "A". The
        /// parameters must be added in the same order as their ? markers.
        /// </summary>
        private static void _Update()
        {
            if (BeforeUpdate != null)
            {
                BeforeUpdate();
            }

            StringBuilder sb = new StringBuilder(1000);
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                sb.Append("UPDATE ");
                sb.Append(TableName);
                sb.Append(" SET ");

                int count = 0;
                if (ID != int.MinValue)
                {
                    sb.Append(" ID = ?,");
                    if (ID == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                    count++;
                }

                if (Name != null)
                {
                    sb.Append(" Name = ?,");
                    if (Name.ToLower().Equals("null"))
                        command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
                    count++;
                }

                // Code follows the Name rule: null omits it, while "null", "NULL" and the like
                // store NULL.
                if (Code != null)
                {
                    sb.Append(" Code = ?,");
                    if (Code.ToLower().Equals("null"))
                        command.Parameters.Add(new SqlCommonParameter("@Code", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Code", System.Data.SqlDbType.NVarChar)).Value = Code;
                    count++;
                }

                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                    count++;
                }

                // Trims the trailing comma. When count is 0 it trims the space after SET instead,
                // and the statement is not executed.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(WhereClause());

                command.CommandText = sb.ToString();

                if (count > 0)
                    command.ExecuteNonQuery();

                command.Dispose();
                command = null;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }

            // Outside the try/finally, so AfterUpdate fires only when no exception occurred,
            // including when nothing was sent.
            if (AfterUpdate != null)
            {
                AfterUpdate();
            }
        }

        /// <summary>
        /// Lists each included column with a matching parameter, then writes one ? per column. It
        /// never consults WhereClause.
        /// </summary>
        private static void _Insert()
        {
            if (BeforeInsert != null)
            {
                BeforeInsert();
            }

            StringBuilder sb = new StringBuilder(1000);
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                sb.Append("INSERT INTO ");
                sb.Append(TableName);
                sb.Append(" (");
                int count = 0;

                if (ID != int.MinValue)
                {
                    sb.Append(" ID,");
                    if (ID == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                    count++;
                }

                if (Name != null)
                {
                    sb.Append(" Name,");
                    if (Name.ToLower().Equals("null"))
                        command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
                    count++;
                }

                if (Code != null)
                {
                    sb.Append(" Code,");
                    if (Code.ToLower().Equals("null"))
                        command.Parameters.Add(new SqlCommonParameter("@Code", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Code", System.Data.SqlDbType.NVarChar)).Value = Code;
                    count++;
                }

                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                    count++;
                }

                // Example: all four fields included gives count 4 and "INSERT INTO tblGroupCode (
                // ID, Name, Code, Passive) VALUES (?,?,?,?)".
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") VALUES (");

                for (int t = 0; t < count; t++)
                    sb.Append("?,");

                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");

                command.CommandText = sb.ToString();

                // A count of 0 leaves a statement without columns, so execution is skipped;
                // AfterInsert still runs.
                if (count > 0)
                    command.ExecuteNonQuery();

                command.Dispose();
                command = null;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }

            if (AfterInsert != null)
            {
                AfterInsert();
            }
        }

        /// <summary>
        /// Without an override, ID 9 yields " WHERE  Id = 9". The leading space separates the
        /// clause from the table name or the last SET item.
        /// </summary>
        public static string WhereClause()
        {
            if (WhereClauseOverride != null)
            {
                return WhereClauseOverride();
            }

            return " WHERE  Id = " + ID;
        }
    }
}
