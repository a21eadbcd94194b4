/*
 * Applies one table-row command to tblInstoreFormCustomerGroup. Process parses a command string
 * into four static int fields, then either deletes the matching row or upserts it. All methods
 * share those static fields, so Parse must run before Delete or Update, and each call overwrites
 * what the previous command left. Update counts the rows matched by WhereClause and hands off to
 * _Update or _Insert. Those two build a parameterized statement column by column, leaving out
 * fields equal to Int32.MinValue and writing DB NULL for Int32.MaxValue. Static delegate hooks let
 * other code run around parsing, updating and inserting, and can replace the WHERE clause.
 */
using System;
using bravaNia;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using System.Text;

namespace bravaNia.DB
{
    class DBInstoreFormCustomerGroup
    {
        /// <summary>
        /// Optional hooks. Each one is invoked only when non-null and takes no arguments, so a
        /// handler reads and changes the static fields directly.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;

        /// <summary>
        /// These fire around _Update. AfterUpdate sits after the finally block, so it runs only
        /// when the statement path finished without an exception.
        /// </summary>
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;

        /// <summary>
        /// Same pattern around _Insert; Delete has no hooks at all.
        /// </summary>
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// When set, its return value replaces the default WHERE text in Delete, in Update's count
        /// query and in _Update. The text is appended directly after the table name, so it must
        /// start with its own space.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Column values for the current command, overwritten by every Parse. Int32.MinValue means
        /// the column is left out of the statement, Int32.MaxValue means DB NULL is stored, and any
        /// other value is written as is.
        /// </summary>
        public static int ID;
        public static int CustomerGroupId;
        public static int InstoreFormId;
        public static int Passive;

        private static String TableName = "tblInstoreFormCustomerGroup";


        /// <summary>
        /// Runs once, the first time the class is touched, and only then registers Process under
        /// key 1780 in Commands.Table.
        /// </summary>
        static DBInstoreFormCustomerGroup()
        {
            Commands.Table.Add(1780, new DBProcessEventHandler(DBInstoreFormCustomerGroup.Process));
        }

        // Parse isle Insert/Update/Delete işlemi
        public static void Process(Int32 CommandNo, String parseString)
        {
            // Fields are filled first because Delete and Update read the statics instead of taking
            // arguments.
            Parse(parseString);

            // Only the last decimal digit of CommandNo selects the action. For example, 1782 % 10
            // is 2 and deletes, while 1780 or 1781 fall to default and upsert.
            switch (CommandNo % 10)
            {
                case 2:
                    Delete();
                    break;
                default:
                    Update();
                    break;
            }
        }

        /// <summary>
        /// gelen komuttaki değerleri sınıf içindeki değerlere atar
        /// </summary>
        /// <param name="parseString"></param>
        public static void Parse(String parseString)
        {
            // BeforeParse still sees the values left by the previous command. AfterParse sees the
            // new ones and can adjust them before Process dispatches.
            if (BeforeParse != null) BeforeParse();
            StringTokenizer parser = new StringTokenizer(parseString);

            // Tokens are consumed in a fixed order: ID, CustomerGroupId, InstoreFormId, Passive.
            // The command string must list its values the same way.
            ID = parser.NextInt();
            CustomerGroupId = parser.NextInt();
            InstoreFormId = parser.NextInt();
            Passive = parser.NextInt();

            if (AfterParse != null) AfterParse();

        }

        /// <summary>
        /// ilgili nesnenin tablodaki kaydının silinmesi işlemi yapar.
        /// </summary>
        public static void Delete()
        {
            SqlCommonCommand sqlcomm = null;
            try
            {
                // The command comes from the shared clsDB.self connection; this method neither
                // opens nor closes that connection.
                sqlcomm = clsDB.self.sqlConnection.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;

                StringBuilder deleteCommandText = new StringBuilder(500);
                deleteCommandText.Append("DELETE FROM ");
                deleteCommandText.Append(TableName);
                // Every row the WHERE text matches is deleted; without an override, that means the
                // rows whose Id equals the parsed ID.
                deleteCommandText.Append(WhereClause());

                sqlcomm.CommandText = deleteCommandText.ToString();

                sqlcomm.ExecuteNonQuery();
            }
            finally
            {
                // sqlcomm stays null if CreateCommand throws, so the check avoids a second
                // exception while the first one propagates.
                if (sqlcomm != null)
                {
                    sqlcomm.Dispose();
                    sqlcomm = null;
                }
            }
        }

        /// <summary>
        /// güncellenmesi veya eklenmesine karar verip ilgili metoda yonlendirir.
        /// </summary>
        public static void Update()
        {
            SqlCommonCommand sqlcomm = null;
            try
            {
                sqlcomm = clsDB.self.sqlConnection.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;

                StringBuilder selectCountCommandText = new StringBuilder(100);
                selectCountCommandText.Append("SELECT COUNT(*) FROM ");
                selectCountCommandText.Append(TableName);
                // The count uses the same WHERE text as the later write, so the update-or-insert
                // choice and the rows written refer to the same match.
                selectCountCommandText.Append(WhereClause());

                sqlcomm.CommandText = selectCountCommandText.ToString();

                object count = sqlcomm.ExecuteScalar();
                // The command is released before _Update or _Insert creates its own. Setting it to
                // null keeps the finally block from disposing it a second time.
                sqlcomm.Dispose();
                sqlcomm = null;

                // Any positive count chooses _Update; for example, a scalar whose text is "3"
                // parses to 3 and all three matching rows get updated. A null scalar or 0 chooses
                // _Insert.
                if (count != null && Int32.Parse(count.ToString()) > 0)
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                if (sqlcomm != null)
                {
                    sqlcomm.Dispose();
                    sqlcomm = null;
                }
            }
        }

        /// <summary>
        /// ilgili nesnenin update işlemini yapar.
        /// </summary>
        private static void _Update()
        {

            if (BeforeUpdate != null) BeforeUpdate();

            StringBuilder updateCommandText = new StringBuilder(1000);

            SqlCommonCommand sqlcomm = null;
            try
            {
                sqlcomm = clsDB.self.sqlConnection.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;

                updateCommandText.Append("UPDATE ");
                updateCommandText.Append(TableName);
                updateCommandText.Append(" SET ");

                // Counter tracks how many columns were added. Each included column appends one "?"
                // and adds exactly one parameter in the same step, so marker order and parameter
                // order line up.
                Int32 Counter = 0;
                // ID is part of the SET list too, so an update writes the parsed ID into the ID
                // column unless ID is Int32.MinValue.
                if (ID != Int32.MinValue)
                {
                    updateCommandText.Append(" ID = ?,");
                    if (ID == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                    }
                    Counter ++;
                }
                if (CustomerGroupId != Int32.MinValue)
                {
                    updateCommandText.Append(" CustomerGroupId = ?,");
                    if (CustomerGroupId == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.Int)).Value = CustomerGroupId;
                    }
                    Counter ++;
                }
                if (InstoreFormId != Int32.MinValue)
                {
                    updateCommandText.Append(" InstoreFormId = ?,");
                    if (InstoreFormId == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@InstoreFormId", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@InstoreFormId", System.Data.SqlDbType.Int)).Value = InstoreFormId;
                    }
                    Counter ++;
                }
                if (Passive != Int32.MinValue)
                {
                    updateCommandText.Append(" Passive = ?,");
                    if (Passive == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                    }
                    Counter ++;
                }

                // Drops the trailing comma of the last assignment: " ID = ?, Passive = ?," becomes
                // " ID = ?, Passive = ?" before the WHERE text is added.
                updateCommandText.Remove(updateCommandText.Length - 1, 1);
                updateCommandText.Append(WhereClause());

                sqlcomm.CommandText = updateCommandText.ToString();
                // With every field at Int32.MinValue there is nothing to set, so no statement
                // runs, but AfterUpdate still fires.
                if (Counter > 0)
                {
                    sqlcomm.ExecuteNonQuery();
                }
                sqlcomm.Dispose();
                sqlcomm = null;
            }
            finally
            {
                if (sqlcomm != null)
                {
                    sqlcomm.Dispose();
                    sqlcomm = null;
                }
            }

            if (AfterUpdate != null) AfterUpdate();
        }


        /// <summary>
        /// ilgili nesnenin insert işlemini yapar.
        /// </summary>
        private static void _Insert()
        {
            if (BeforeInsert != null) BeforeInsert();

            StringBuilder insertCommandText = new StringBuilder(1000);

            SqlCommonCommand sqlcomm = null;
            try
            {
                sqlcomm = clsDB.self.sqlConnection.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;

                insertCommandText.Append("INSERT INTO ");
                insertCommandText.Append(TableName);
                insertCommandText.Append(" (");

                // As in _Update, only fields that are not Int32.MinValue become columns, and their
                // order here fixes the order of the VALUES markers.
                Int32 Counter = 0;
                if (ID != Int32.MinValue)
                {
                    insertCommandText.Append(" ID,");
                    if (ID == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                    }
                    Counter ++;
                }
                if (CustomerGroupId != Int32.MinValue)
                {
                    insertCommandText.Append(" CustomerGroupId,");
                    if (CustomerGroupId == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", System.Data.SqlDbType.Int)).Value = CustomerGroupId;
                    }
                    Counter ++;
                }
                if (InstoreFormId != Int32.MinValue)
                {
                    insertCommandText.Append(" InstoreFormId,");
                    if (InstoreFormId == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@InstoreFormId", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@InstoreFormId", System.Data.SqlDbType.Int)).Value = InstoreFormId;
                    }
                    Counter ++;
                }
                if (Passive != Int32.MinValue)
                {
                    insertCommandText.Append(" Passive,");
                    if (Passive == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
                    }
                    Counter ++;
                }

                // Removes the comma after the last column name before the list is closed.
                insertCommandText.Remove(insertCommandText.Length - 1, 1);
                insertCommandText.Append(") VALUES (");

                // Writes one marker per included column. With Counter 3 this yields "?,?,?,", and
                // the following Remove trims it to "?,?,?".
                for (int i = 0; i <Counter ; i++)
                {
                    insertCommandText.Append("?,");
                }

                insertCommandText.Remove(insertCommandText.Length - 1, 1);
                insertCommandText.Append(")");

                sqlcomm.CommandText = insertCommandText.ToString();
                // An insert with no included columns is skipped, though AfterInsert is still
                // raised.
                if (Counter > 0)
                {
                    sqlcomm.ExecuteNonQuery();
                }
                sqlcomm.Dispose();
                sqlcomm = null;
            }
            finally
            {
                if (sqlcomm != null)
                {
                    sqlcomm.Dispose();
                    sqlcomm = null;
                }
            }

            if (AfterInsert != null) AfterInsert();

        }

        /// <summary>
        /// Returns the override's text when WhereClauseOverride is set. Otherwise it matches on the
        /// current ID, concatenated as decimal text; for example, ID 42 gives " WHERE  Id = 42".
        /// </summary>
        public static String WhereClause()
        {
            if (WhereClauseOverride != null) return WhereClauseOverride();
            return " WHERE  Id = " +  ID + "";
        }


    }
}
