/*
 * Stores one record of the tblManufacturer table, with the same flow as the other table classes:
 * Parse loads ID, Name and Passive into static fields, and Process deletes or upserts the record
 * according to the command number. Update checks with a COUNT query whether a row matches
 * WhereClause, then calls _Update or _Insert. These build parameterised statements that leave out
 * skipped fields and turn marked fields into NULL. Static hooks surround parsing, inserting and
 * updating.
 */
namespace bravaNia.DB
{
    using bravaNia;
    using bravaNia.SqlCommon;
    using bravaNia.Utils;
    using System;
    using System.Data;
    using System.Text;

    internal class DBManufacturer
    {
        public static DBEventHandler AfterInsert = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler BeforeUpdate = null;
        /// <summary>
        /// This is the current record. For ints, int.MinValue means skip and int.MaxValue means
        /// NULL. For Name, null means skip, and the text "null" in any letter case means NULL.
        /// </summary>
        public static int ID;
        public static string Name;
        public static int Passive;
        private static string TableName = "tblManufacturer";
        /// <summary>
        /// If this is set, it supplies the whole filter text, including the leading space and
        /// WHERE, for Delete, Update and _Update.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        static DBManufacturer()
        {
            // Registers Process in the shared command table under key 0x320 (800) the first time
            // the class is used.
            Commands.Table.Add(0x320, new DBProcessEventHandler(DBManufacturer.Process));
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
                builder.Append(WhereClause());
                command.CommandText = builder.ToString();
                // Every row that matches the filter is deleted; the finally block releases the
                // command even on failure.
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

        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
            {
                BeforeParse();
            }
            // Reads ID, then Name as a plain token, then Passive. The token order must match this
            // sequence.
            StringTokenizer tokenizer = new StringTokenizer(parseString);
            ID = tokenizer.NextInt();
            Name = tokenizer.Next();
            Passive = tokenizer.NextInt();
            if (AfterParse != null)
            {
                AfterParse();
            }
        }

        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);
            // Example: command number 802 gives a remainder of 2 and deletes; 800 or 801 runs the
            // count and then an update or insert.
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
                // Columns and parameters are appended in the same order, because the ?
                // placeholders are matched by position, not by the @ names.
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
                if (Name != null)
                {
                    builder.Append(" Name,");
                    // Any letter case is matched, so "NULL" or "Null" also stores DBNull. An empty
                    // string is not matched and is written as an empty name.
                    if (Name.ToLower().Equals("null"))
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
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
                // Removes the final comma. For example, with Name "Acme" and both ints skipped,
                // the result is "INSERT INTO tblManufacturer ( Name) VALUES (?)".
                builder.Remove(builder.Length - 1, 1);
                builder.Append(") VALUES (");
                for (int index = 0; index < count; index++)
                {
                    builder.Append("?,");
                }
                builder.Remove(builder.Length - 1, 1);
                builder.Append(")");
                command.CommandText = builder.ToString();
                // If all three fields are skipped, nothing is executed, but AfterInsert is still
                // called.
                if (count > 0)
                {
                    command.ExecuteNonQuery();
                }
                // Setting the command to null after disposing it stops the finally block from
                // disposing it a second time.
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
                // Follows the same inclusion rules as _Insert. Each included column becomes "col =
                // ?" in parameter order.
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
                if (Name != null)
                {
                    builder.Append(" Name = ?,");
                    if (Name.ToLower().Equals("null"))
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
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
                // Trims the last comma, then appends the filter; with ID 3 included, this gives
                // "UPDATE tblManufacturer SET  ID = ?, ... WHERE  Id = 3".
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
                // This command is freed before the next step, because _Update and _Insert each
                // open a new one.
                command.Dispose();
                command = null;
                // A positive count updates the existing rows. A null or zero count inserts a new
                // row, so any record that WhereClause does not find is created.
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
            // Without an override, the filter selects rows by the ID parsed last.
            return (" WHERE  Id = " + ID);
        }
    }
}
