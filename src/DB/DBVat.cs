/*
 * Reads three values (an int, a float, an int) from a command string into static fields, then
 * deletes, updates or inserts the matching tblVat row through the shared connection on clsDB.self.
 * The static constructor registers Process in Commands.Table under 210. Process calls Parse first,
 * and the write methods then read the fields that Parse left behind. Update chooses between
 * _Update and _Insert by counting the rows that match WhereClause. Optional static delegates let
 * other code run around parsing, updating and inserting, and can replace the WHERE clause.
 */
using System;
using System.Collections.Generic;
using System.Text;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using System.Data;


namespace bravaNia.DB
{
    class DBVat
    {
        /// <summary>
        /// Hooks are invoked only when non-null. AfterParse runs after the three fields are set and
        /// before Process writes, so a handler that changes ID, Value or Passive changes what gets
        /// written.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;

        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;
        /// <summary>
        /// When set, its returned string replaces the default WHERE clause in every DELETE, COUNT
        /// and UPDATE this class builds; INSERT uses no WHERE clause.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Current row values shared by every method. Int32.MinValue or Single.MinValue leaves that
        /// column out of the UPDATE or INSERT, and Int32.MaxValue or Single.MaxValue writes NULL
        /// instead.
        /// </summary>
        public static int ID;
        public static float Value;
        public static int Passive;

        static string TableName= "tblVat";

        /// <summary>
        /// Runs once, before the first use of any static member of DBVat, so Process is registered
        /// under key 210 only after the class has been touched.
        /// </summary>
        static DBVat()
        {
            Commands.Table.Add(210, new DBProcessEventHandler(Process));
        }

        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);
            // Only the last digit decides: 212 leads to Delete, while 210 or 211 lead to Update,
            // which inserts when no row matches.
            if ((CommandNo % 10) != 2)
                Update();
            else
                Delete();
        }

        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
                BeforeParse();
            // Tokens are consumed in the order ID, Value, Passive, so the string must list them in
            // that order.
            StringTokenizer t = new StringTokenizer(parseString);
            ID = t.NextInt();
            Value = t.NextFloat();
            Passive = t.NextInt();

            if (AfterParse != null)
                AfterParse();
        }

        public static void Delete()
        {
            SqlCommonCommand cmd = null;
            try
            {
                //open command
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                System.Text.StringBuilder commandText = new System.Text.StringBuilder(500);
                commandText.Append("DELETE FROM ");
                commandText.Append(TableName);
                // There are no delete hooks. The rows removed are whatever WhereClause selects,
                // which by default is the row whose Id equals the parsed ID.
                commandText.Append(WhereClause());

                cmd.CommandText = commandText.ToString();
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
            SqlCommonCommand pRead = null;
            try
            {
                //open command
                pRead = clsDB.self.sqlConnection.CreateCommand();
                pRead.CommandType = CommandType.Text;
                System.Text.StringBuilder commandText = new System.Text.StringBuilder(100);
                commandText.Append("SELECT COUNT(*) FROM ");
                commandText.Append(TableName);
                commandText.Append(WhereClause());

                pRead.CommandText = commandText.ToString();
                object val = pRead.ExecuteScalar();
                // Disposed and nulled here so the finally block does not dispose it a second time
                // after _Update or _Insert has run.
                pRead.Dispose();
                pRead = null;

                // A null scalar or a count of zero leads to an insert. Any positive count, even
                // above one, leads to an update of every matching row.
                if (val != null && Int32.Parse(val.ToString()) > 0)
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                if (pRead != null)
                    pRead.Dispose();
            }
        }

        private static void _Update()
        {
            if (BeforeUpdate != null)
                BeforeUpdate();

            StringBuilder commandText = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                commandText.Append("UPDATE ");
                commandText.Append(TableName);
                commandText.Append(" SET ");

                int iparams = 0;
                // Processing Field ID
                if (ID!= Int32.MinValue)
                {
                    commandText.Append(" ID = ?,");

                    if (ID == Int32.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

                    iparams++;
                }
                // Processing Field Value
                if (Value!= Single.MinValue)
                {
                    commandText.Append(" Value = ?,");

                    if (Value == Single.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.Float)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.Float)).Value = Value;

                    iparams++;
                }
                // Processing Field Passive
                if (Passive!= Int32.MinValue)
                {
                    commandText.Append(" Passive = ?,");

                    if (Passive == Int32.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

                    iparams++;
                }
                // Drops the comma after the last assignment. For example, ID=5, Value=2.5 and
                // Passive=0 give "UPDATE tblVat SET  ID = ?, Value = ?, Passive = ? WHERE  Id =
                // 5".
                commandText.Remove(commandText.Length - 1, 1);
                commandText.Append(WhereClause());

                cmd.CommandText = commandText.ToString();
                // When every field holds its MinValue sentinel, nothing is executed, and
                // AfterUpdate still runs.
                if (iparams > 0)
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

        private static void _Insert()
        {
            if (BeforeInsert != null)
                BeforeInsert();

            StringBuilder commandText = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                commandText.Append("INSERT INTO ");
                commandText.Append(TableName);
                commandText.Append(" (");

                int iparams = 0;
                // Processing Field ID
                if (ID!= Int32.MinValue)
                {
                    commandText.Append(" ID,");

                    if (ID == Int32.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

                    iparams++;
                }
                // Processing Field Value
                if (Value!= Single.MinValue)
                {
                    commandText.Append(" Value,");

                    if (Value == Single.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.Float)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Value", SqlDbType.Float)).Value = Value;

                    iparams++;
                }
                // Processing Field Passive
                if (Passive!= Int32.MinValue)
                {
                    commandText.Append(" Passive,");

                    if (Passive == Int32.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

                    iparams++;
                }
                commandText.Remove(commandText.Length - 1, 1);
                commandText.Append(") VALUES (");

                // Adds one ? per column written, so the VALUES list matches the column list. With
                // ID=5, Value=Single.MinValue and Passive=0, the text becomes "INSERT INTO tblVat
                // ( ID, Passive) VALUES (?,?)".
                for (int i = 0; i < iparams; i++)
                    commandText.Append("?,");

                commandText.Remove(commandText.Length - 1, 1);
                commandText.Append(")");

                cmd.CommandText = commandText.ToString();
                if (iparams > 0)
                    cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

            // Reached only when no exception escaped the try block, as with AfterUpdate.
            if (AfterInsert != null)
                AfterInsert();
        }

        public static string WhereClause()
        {
            if (WhereClauseOverride != null)
                return WhereClauseOverride();

            // The default clause filters on the parsed ID: with ID=7 it yields " WHERE  Id = 7",
            // whose leading space lets callers append it straight after the table name or the SET
            // list.
            string sWhere = " WHERE " +
                " Id = " + ID;
            return sWhere;
        }
    }
}
