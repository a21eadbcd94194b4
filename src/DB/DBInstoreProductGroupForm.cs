/*
 * Stores one record of the tblInstoreProductGroupForm table: Parse fills the static fields from a
 * token string, and Process then deletes or upserts that record. Every operation reads the same
 * static fields, so a call to Parse must come before Delete or Update, and each later Parse
 * replaces all five values. Update counts the rows that match WhereClause and then calls either
 * _Update or _Insert, which build parameterised SQL from only the fields that are not marked as
 * skipped. Optional hooks run before and after parsing, inserting and updating, and
 * WhereClauseOverride can replace the default Id filter.
 */
namespace bravaNia.DB
{
    using bravaNia;
    using bravaNia.SqlCommon;
    using bravaNia.Utils;
    using System;
    using System.Data;
    using System.Text;

    internal class DBInstoreProductGroupForm
    {
        /// <summary>
        /// The Before hooks run before any work in their step. The After hooks run only when that
        /// step finishes without an exception, because they sit after the try/finally block. Delete
        /// has no hooks.
        /// </summary>
        public static DBEventHandler AfterInsert = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler BeforeUpdate = null;
        /// <summary>
        /// These fields hold the current record. In _Insert and _Update, int.MinValue leaves the
        /// column out of the statement and int.MaxValue writes NULL; any other value is written as
        /// it is.
        /// </summary>
        public static int DisplayOrder;
        public static int ID;
        public static int InstoreFormId;
        public static int Passive;
        public static int ProductGroupID;
        private static string TableName = "tblInstoreProductGroupForm";
        /// <summary>
        /// When this is set, its string replaces the default Id filter in Delete, in the existence
        /// count in Update and in _Update. It is appended directly after the table name or the SET
        /// list, so it must begin with a space and WHERE.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        static DBInstoreProductGroupForm()
        {
            // Runs once, on first use of the class, and registers Process in Commands.Table under
            // key 0x5d2 (1490).
            Commands.Table.Add(0x5d2, new DBProcessEventHandler(DBInstoreProductGroupForm.Process));
        }

        public static void Delete()
        {
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                StringBuilder builder = new StringBuilder(500);
                builder.Append("DELETE FROM ");
                builder.Append(TableName);
                // Removes every row that matches WhereClause, which by default is the row whose Id
                // equals the parsed ID.
                builder.Append(WhereClause());
                command.CommandText = builder.ToString();
                command.ExecuteNonQuery();
            }
            finally
            {
                // Disposes the command even when ExecuteNonQuery throws; the exception still
                // propagates.
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
            {
                BeforeParse();
            }
            // Tokens are read in a fixed order: ID, InstoreFormId, ProductGroupID, DisplayOrder,
            // Passive. The input must list its values in that order.
            StringTokenizer tokenizer = new StringTokenizer(parseString);
            ID = tokenizer.NextInt();
            InstoreFormId = tokenizer.NextInt();
            ProductGroupID = tokenizer.NextInt();
            DisplayOrder = tokenizer.NextInt();
            Passive = tokenizer.NextInt();
            if (AfterParse != null)
            {
                AfterParse();
            }
        }

        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);
            // Only the last decimal digit of the command number decides the action. For example,
            // 1492 % 10 = 2 leads to Delete, while 1490 % 10 = 0 leads to the upsert.
            if ((CommandNo % 10) == 2)
            {
                Delete();
            }
            else
            {
                Update();
            }
        }

        private static void _Insert()
        {
            if (BeforeInsert != null)
            {
                BeforeInsert();
            }
            StringBuilder builder = new StringBuilder(1000);
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                builder.Append("INSERT INTO ");
                builder.Append(TableName);
                builder.Append(" (");
                int count = 0;
                // Each block appends its column name and adds its parameter in the same order, so
                // the positional ? placeholders built below line up with the parameters; count
                // records how many columns were included.
                if (ID != int.MinValue)
                {
                    builder.Append(" ID,");
                    if (ID == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    }
                    count++;
                }
                if (InstoreFormId != int.MinValue)
                {
                    builder.Append(" InstoreFormId,");
                    if (InstoreFormId == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int)).Value = InstoreFormId;
                    }
                    count++;
                }
                if (ProductGroupID != int.MinValue)
                {
                    builder.Append(" ProductGroupID,");
                    if (ProductGroupID == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ProductGroupID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ProductGroupID", SqlDbType.Int)).Value = ProductGroupID;
                    }
                    count++;
                }
                if (DisplayOrder != int.MinValue)
                {
                    builder.Append(" DisplayOrder,");
                    if (DisplayOrder == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
                    }
                    count++;
                }
                if (Passive != int.MinValue)
                {
                    builder.Append(" Passive,");
                    if (Passive == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    }
                    count++;
                }
                // Drops the trailing comma of the column list. With only ID and Passive included,
                // the text becomes "INSERT INTO tblInstoreProductGroupForm ( ID, Passive) VALUES
                // (?,?)".
                builder.Remove(builder.Length - 1, 1);
                builder.Append(") VALUES (");
                for (int index = 0; index < count; index++)
                {
                    builder.Append("?,");
                }
                builder.Remove(builder.Length - 1, 1);
                builder.Append(")");
                command.CommandText = builder.ToString();
                // When every field is int.MinValue, count is 0 and the statement text is never
                // executed. AfterInsert still runs in that case.
                if (count > 0)
                {
                    command.ExecuteNonQuery();
                }
                // The command is disposed here and set to null, so the finally block only disposes
                // it on the exception path.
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

        private static void _Update()
        {
            if (BeforeUpdate != null)
            {
                BeforeUpdate();
            }
            StringBuilder builder = new StringBuilder(1000);
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                builder.Append("UPDATE ");
                builder.Append(TableName);
                builder.Append(" SET ");
                int count = 0;
                // Uses the same skip and NULL rules as _Insert. ID is also written in SET, so the
                // row's Id is set to the parsed value.
                if (ID != int.MinValue)
                {
                    builder.Append(" ID = ?,");
                    if (ID == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    }
                    count++;
                }
                if (InstoreFormId != int.MinValue)
                {
                    builder.Append(" InstoreFormId = ?,");
                    if (InstoreFormId == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int)).Value = InstoreFormId;
                    }
                    count++;
                }
                if (ProductGroupID != int.MinValue)
                {
                    builder.Append(" ProductGroupID = ?,");
                    if (ProductGroupID == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ProductGroupID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@ProductGroupID", SqlDbType.Int)).Value = ProductGroupID;
                    }
                    count++;
                }
                if (DisplayOrder != int.MinValue)
                {
                    builder.Append(" DisplayOrder = ?,");
                    if (DisplayOrder == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
                    }
                    count++;
                }
                if (Passive != int.MinValue)
                {
                    builder.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    }
                    count++;
                }
                // Drops the trailing comma before the filter is added. For example, with ID 5 and
                // only Passive included, the text becomes "UPDATE tblInstoreProductGroupForm SET
                // Passive = ? WHERE  Id = 5".
                builder.Remove(builder.Length - 1, 1);
                builder.Append(WhereClause());
                command.CommandText = builder.ToString();
                if (count > 0)
                {
                    command.ExecuteNonQuery();
                }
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
            if (AfterUpdate != null)
            {
                AfterUpdate();
            }
        }

        public static void Update()
        {
            SqlCommonCommand command = null;
            try
            {
                command = clsDB.self.sqlConnection.CreateCommand();
                command.CommandType = CommandType.Text;
                StringBuilder builder = new StringBuilder(100);
                builder.Append("SELECT COUNT(*) FROM ");
                builder.Append(TableName);
                builder.Append(WhereClause());
                command.CommandText = builder.ToString();
                object obj = command.ExecuteScalar();
                // The count command is released before _Update or _Insert runs, because each of
                // them creates its own command on the same connection.
                command.Dispose();
                command = null;
                // A null result or a count of 0 leads to an insert. The scalar is converted
                // through its string form, so any numeric type that the provider returns is
                // accepted.
                if ((obj != null) && (int.Parse(obj.ToString()) > 0))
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
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        public static string WhereClause()
        {
            if (WhereClauseOverride != null)
            {
                return WhereClauseOverride();
            }
            // The default filter puts the current ID into the SQL text directly, with no
            // parameter.
            return (" WHERE  Id = " + ID);
        }
    }
}
