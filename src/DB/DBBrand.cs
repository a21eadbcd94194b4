/*
 * Keeps one row of tblBrand in static fields and applies a delimited command string to that table.
 * The static constructor registers Process under command number 810 in Commands.Table. Process
 * calls Parse to fill the fields from the string, then either deletes the matching row or calls
 * Update. Update counts the rows that match WhereClause and hands off to _Update or _Insert, each
 * of which builds positional-parameter SQL from the fields whose values are set. Every method
 * reads the same static fields, so Parse must run before any write, and optional hook delegates
 * run around parsing, updating and inserting.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB
{
    /// <summary>
    /// Access Table :tblBrand
    /// </summary>
    class DBBrand
    {
        /// <summary>
        /// Optional parameterless hooks that are skipped while null. The row fields are public and
        /// static, so an AfterParse handler sees the values just parsed, before Process writes
        /// them.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;

        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;

        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// When set, its returned string replaces the default Id-based clause in Delete, in the
        /// existence count and in the UPDATE. It is appended directly after the table name or the
        /// SET list, so it must begin with a space and the WHERE keyword.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Current row values, shared by every method. For the int fields, int.MinValue leaves the
        /// column out of UPDATE and INSERT and int.MaxValue writes SQL NULL. For Name, null leaves
        /// it out and the text "null" in any letter case writes NULL.
        /// </summary>
        public static int       ID;
        public static int       ManufacturerId;
        public static string    Name;
        public static int       Passive;
        public static int       BrandGroupId;



        private static string TableName = "tblBrand";
        static DBBrand()
        {
            // The handler receives the command number it was called with. For 810 itself, 810 % 10
            // is 0, so Process goes to Update.
            Commands.Table.Add(810, new DBProcessEventHandler(Process));
        }

        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);
            // Only the last digit picks the action. For example, 812 % 10 = 2 deletes the row, and
            // any other ending parses and then updates or inserts.
            if (CommandNo % 10 == 2)
            {
                Delete();
            }
            else
            {
                Update();
            }
        }

        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
            {
                BeforeParse();
            }

            // Tokens are read in a fixed order (ID, ManufacturerId, Name, Passive, BrandGroupId),
            // so the sender must write them in that same order.
            StringTokenizer st = new StringTokenizer(parseString);

            ID = st.NextInt();
            ManufacturerId = st.NextInt();
            Name = st.Next();
            Passive = st.NextInt();
            BrandGroupId = st.NextInt();

            if (AfterParse != null)
            {
                AfterParse();
            }
        }

        public static void Delete()
        {
            SqlCommonCommand command = null;
            try
            {
                // Every command is created on the one shared connection held by clsDB.self.
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                StringBuilder sql = new StringBuilder(500);
                sql.Append("DELETE FROM ");
                sql.Append(TableName);
                // With the default clause, the statement removes the rows whose Id equals the
                // parsed ID. For example, ID 42 gives "DELETE FROM tblBrand WHERE  Id = 42".
                sql.Append(WhereClause());

                command.CommandText = sql.ToString();
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null) command.Dispose();
            }
        }

        public static void Update()
        {
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                StringBuilder sql = new StringBuilder(100);
                sql.Append("SELECT COUNT(*) FROM ");
                sql.Append(TableName);
                sql.Append(WhereClause());

                command.CommandText = sql.ToString();
                // The existence check uses the same WHERE clause that _Update will later use.
                object obj = command.ExecuteScalar();
                // Disposed here and set to null so that the finally block does not dispose it a
                // second time. _Update and _Insert each create their own command.
                command.Dispose(); command = null;

                // A count above zero means a matching row exists and is updated. A null result or
                // a zero count leads to an insert.
                if (obj != null && int.Parse(obj.ToString()) > 0)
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
                if (command != null) command.Dispose();
            }
        }

        private static void _Update()
        {
            if (BeforeUpdate != null)
            {
                BeforeUpdate();
            }

            StringBuilder sql = new StringBuilder(1000);
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                sql.Append("UPDATE ");
                sql.Append(TableName);
                sql.Append(" SET ");

                // Counts the columns placed in the statement; it decides whether anything is
                // executed.
                int count = 0;

                if (ID != int.MinValue)
                {
                    // The markers are positional "?". Parameters are added in the same order as
                    // the column text is appended, which keeps them aligned by position, so any
                    // new column must add both together.
                    sql.Append(" ID = ?,");
                    if (ID == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    }
                    count++;
                }
                if (ManufacturerId != int.MinValue)
                {
                    sql.Append(" ManufacturerId = ?,");
                    if (ManufacturerId == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = ManufacturerId;
                    }
                    count++;
                }
                if (Name != null)
                {
                    sql.Append(" Name = ?,");
                    // Name is sent as SqlDbType.Char. The text "null" (compared after ToLower) is
                    // stored as DBNull, not as a literal string.
                    if (Name.ToLower().Equals("null"))
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.Char)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.Char)).Value = Name;
                    }
                    count++;
                }
                if (Passive != int.MinValue)
                {
                    sql.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    }
                    count++;
                }
                if (BrandGroupId != int.MinValue)
                {
                    sql.Append(" BrandGroupId = ?,");
                    if (BrandGroupId == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@BrandGroupId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@BrandGroupId", SqlDbType.Int)).Value = BrandGroupId;
                    }
                    count++;
                }

                // Drops the trailing comma after the last "col = ?". When no column was included
                // it removes the trailing space of " SET " instead, and that statement is never
                // executed.
                sql.Remove(sql.Length - 1, 1);
                sql.Append(WhereClause());

                command.CommandText = sql.ToString();

                // With no columns to set, no SQL is run. AfterUpdate still fires below.
                if (count > 0)
                {
                    command.ExecuteNonQuery();
                }

                // Normal path disposal. The finally block covers only the case where an exception
                // left the command set.
                command.Dispose(); command = null;
            }
            finally
            {
                if (command != null) command.Dispose();
            }

            // Runs only when no exception escaped, after the command has been disposed.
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

            StringBuilder sql = new StringBuilder(1000);
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;

                sql.Append("INSERT INTO ");
                sql.Append(TableName);
                sql.Append(" (");

                // Same inclusion and null rules as _Update, so both statements write the same set
                // of columns for a given parse.
                int count = 0;

                if (ID != int.MinValue)
                {
                    sql.Append(" ID,");
                    if (ID == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    }
                    count++;
                }
                if (ManufacturerId != int.MinValue)
                {
                    sql.Append(" ManufacturerId,");
                    if (ManufacturerId == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = ManufacturerId;
                    }
                    count++;
                }
                if (Name != null)
                {
                    sql.Append(" Name,");
                    if (Name.ToLower().Equals("null"))
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.Char)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.Char)).Value = Name;
                    }
                    count++;
                }
                if (Passive != int.MinValue)
                {
                    sql.Append(" Passive,");
                    if (Passive == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    }
                    count++;
                }
                if (BrandGroupId != int.MinValue)
                {
                    sql.Append(" BrandGroupId,");
                    if (BrandGroupId == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@BrandGroupId", SqlDbType.Int)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@BrandGroupId", SqlDbType.Int)).Value = BrandGroupId;
                    }
                    count++;
                }

                // Removes the comma after the last column name. For example, "( ID, Name," becomes
                // "( ID, Name".
                sql.Remove(sql.Length - 1, 1);
                sql.Append(") VALUES (");
                // One marker per included column. With ID and Name included, the result is "INSERT
                // INTO tblBrand ( ID, Name) VALUES (?,?)".
                for (int i = 0; i < count; i++)
                {
                    sql.Append("?,");
                }

                sql.Remove(sql.Length - 1, 1);
                sql.Append(")");

                command.CommandText = sql.ToString();

                // When count is 0, the string built above is "INSERT INTO tblBrand ) VALUES )".
                // This check keeps that string from being executed.
                if (count > 0)
                {
                    command.ExecuteNonQuery();
                }

                command.Dispose(); command = null;
            }
            finally
            {
                if (command != null) command.Dispose();
            }

            // Fires even when no insert ran because count was 0.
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
            else
            {
                // The key comes from the static ID, so it reflects the most recent Parse. ID 42
                // yields " WHERE  Id = 42", and the leading space separates it from the table name
                // or the SET list.
                string pk = " WHERE " +
                  " Id = " + ID;
                return pk;
            }

        }
    }
}
