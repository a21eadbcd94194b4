/*
 * Applies one command to tblProductGroupTree rows. Process fills seven static fields from a
 * command string, then deletes the matching row or upserts it. Delete, Update and the private
 * writers read those statics instead of parameters, so every call depends on the latest Parse.
 * Update chooses between _Update and _Insert by counting the rows WhereClause matches. The writers
 * add one column and one parameter per field: int fields at Int32.MinValue and null strings are
 * left out, while Int32.MaxValue or the text "null" store DB NULL. Delegate hooks wrap parsing,
 * updating and inserting, and can replace the WHERE clause.
 */
using System;
using bravaNia;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using System.Text;

namespace bravaNia.DB
{
    class DBProductGroupTree
    {
        /// <summary>
        /// Each hook is optional and parameterless. It is called only when assigned and works
        /// through the static fields below.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;

        /// <summary>
        /// AfterUpdate and AfterInsert follow the finally blocks, so they do not run when the
        /// statement throws.
        /// </summary>
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;

        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// Replaces the default " WHERE  Id = ..." text used by Delete, by the count in Update and
        /// by _Update. The returned text is appended straight after the table name, so it needs its
        /// own leading space.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Int fields: Int32.MinValue leaves the column out, Int32.MaxValue stores DB NULL, and any
        /// other value is stored as given.
        /// </summary>
        public static int ID;
        /// <summary>
        /// String fields: null leaves the column out, and "null" in any casing stores DB NULL. An
        /// empty string is stored as an empty string.
        /// </summary>
        public static String ExtCode;
        public static String Name;
        public static int ParentId;
        public static String HierarchyCode;
        public static int Level;
        public static int Passive;

        private static String TableName = "tblProductGroupTree";


        /// <summary>
        /// The static constructor runs once, the first time the class is touched, and only then is
        /// Process registered under key 920 in Commands.Table.
        /// </summary>
        static DBProductGroupTree()
        {
            Commands.Table.Add(920, new DBProcessEventHandler(DBProductGroupTree.Process));
        }

        // Parse isle Insert/Update/Delete işlemi
        public static void Process(Int32 CommandNo, String parseString)
        {
            // Parsing comes first so that Delete or Update act on this command's values and not on
            // the previous command's.
            Parse(parseString);
            
            // The last digit picks the action: 922 % 10 is 2 and deletes, while 920, 921 or any
            // other ending upserts.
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
            // BeforeParse still sees the prior command's values; AfterParse runs once all seven
            // have been replaced.
            if (BeforeParse != null) BeforeParse();
            StringTokenizer parser = new StringTokenizer(parseString);

            // Seven tokens are read in this exact order, with ints and strings interleaved. A
            // sender must write ID, ExtCode, Name, ParentId, HierarchyCode, Level and Passive in
            // that sequence.
            ID = parser.NextInt();
            ExtCode = parser.Next();
            Name = parser.Next();
            ParentId = parser.NextInt();
            HierarchyCode = parser.Next();
            Level = parser.NextInt();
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
                // Uses a command from the shared clsDB.self connection without opening or closing
                // the connection itself.
                sqlcomm = clsDB.self.sqlConnection.CreateCommand();
                sqlcomm.CommandType = CommandType.Text;

                StringBuilder deleteCommandText = new StringBuilder(500);
                deleteCommandText.Append("DELETE FROM ");
                deleteCommandText.Append(TableName);
                // Every row the WHERE text matches is removed; with no override, those are the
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
                // The count is taken with the same WHERE text the later write uses, so the
                // decision and the affected rows refer to the same match.
                selectCountCommandText.Append(WhereClause());

                sqlcomm.CommandText = selectCountCommandText.ToString();

                object count = sqlcomm.ExecuteScalar();
                // Released before _Update or _Insert creates its own command. Nulling it keeps the
                // finally block from disposing it again.
                sqlcomm.Dispose();
                sqlcomm = null;

                // A count of 1 or more, read through its string text, routes to _Update. A null
                // scalar or 0 routes to _Insert, which adds a row with the parsed values, ID
                // included unless it is Int32.MinValue.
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

                // Each included column appends one "?" and adds exactly one parameter in the same
                // step, which keeps their positions matched.
                Int32 Counter = 0;
                if (ID != Int32.MinValue)
                {
                    // The ID column is assigned as well, so an update writes the parsed ID back
                    // into it unless ID is Int32.MinValue.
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
                // A null ExtCode is skipped entirely. "NULL", "Null" and "null" all lower-case to
                // "null" and store DB NULL. Any other text, including an empty string, is stored
                // as given.
                if (!(ExtCode == null))
                {
                    updateCommandText.Append(" ExtCode = ?,");
                    if(ExtCode.ToLower().Equals("null"))
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ExtCode",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value =  ExtCode;
                    }
                    Counter ++;
                }
                // Name follows the same string rule, so a Name of "Null" clears the column while a
                // null Name leaves it untouched.
                if (!(Name == null))
                {
                    updateCommandText.Append(" Name = ?,");
                    if(Name.ToLower().Equals("null"))
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value =  Name;
                    }
                    Counter ++;
                }
                if (ParentId != Int32.MinValue)
                {
                    updateCommandText.Append(" ParentId = ?,");
                    if (ParentId == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ParentId", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ParentId", System.Data.SqlDbType.Int)).Value = ParentId;
                    }
                    Counter ++;
                }
                // HierarchyCode uses the same rule: a value such as "AB.01" is stored as typed,
                // while "null" clears the column.
                if (!(HierarchyCode == null))
                {
                    updateCommandText.Append(" HierarchyCode = ?,");
                    if(HierarchyCode.ToLower().Equals("null"))
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@HierarchyCode",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@HierarchyCode", System.Data.SqlDbType.NVarChar)).Value =  HierarchyCode;
                    }
                    Counter ++;
                }
                // Level and Passive use the int sentinels. Level 3 is stored as 3, Int32.MaxValue
                // clears it and Int32.MinValue leaves it unchanged.
                if (Level != Int32.MinValue)
                {
                    updateCommandText.Append(" Level = ?,");
                    if (Level == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Level", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Level", System.Data.SqlDbType.Int)).Value = Level;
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

                // Trims the final comma: " Name = ?, Level = ?," becomes " Name = ?, Level = ?",
                // and then " WHERE  Id = 7" follows when ID is 7.
                updateCommandText.Remove(updateCommandText.Length - 1, 1);
                updateCommandText.Append(WhereClause());

                sqlcomm.CommandText = updateCommandText.ToString();
                // If all seven fields were left out, nothing executes, yet AfterUpdate is still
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

                // Uses the same inclusion rules as _Update. A field's column name and parameter
                // are added together, so the column list and the VALUES markers line up by
                // position.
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
                // A string set to "null" in any casing is inserted as DB NULL rather than as the
                // four-letter text.
                if (!(ExtCode == null))
                {
                    insertCommandText.Append(" ExtCode,");
                    if(ExtCode.ToLower().Equals("null"))
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ExtCode",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value =  ExtCode;
                    }
                    Counter ++;
                }
                if (!(Name == null))
                {
                    insertCommandText.Append(" Name,");
                    if(Name.ToLower().Equals("null"))
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value =  Name;
                    }
                    Counter ++;
                }
                if (ParentId != Int32.MinValue)
                {
                    insertCommandText.Append(" ParentId,");
                    if (ParentId == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ParentId", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@ParentId", System.Data.SqlDbType.Int)).Value = ParentId;
                    }
                    Counter ++;
                }
                if (!(HierarchyCode == null))
                {
                    insertCommandText.Append(" HierarchyCode,");
                    if(HierarchyCode.ToLower().Equals("null"))
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@HierarchyCode",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@HierarchyCode", System.Data.SqlDbType.NVarChar)).Value =  HierarchyCode;
                    }
                    Counter ++;
                }
                if (Level != Int32.MinValue)
                {
                    insertCommandText.Append(" Level,");
                    if (Level == Int32.MaxValue)
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Level", System.Data.SqlDbType.Int)).Value =System.DBNull.Value;
                    }
                    else
                    {
                        sqlcomm.Parameters.Add(new SqlCommonParameter("@Level", System.Data.SqlDbType.Int)).Value = Level;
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

                // Strips the comma after the last column name before the list is closed.
                insertCommandText.Remove(insertCommandText.Length - 1, 1);
                insertCommandText.Append(") VALUES (");

                // Writes Counter markers. With ExtCode, Name and Passive included the count is 3,
                // giving "?,?,?,", which the next Remove shortens to "?,?,?".
                for (int i = 0; i <Counter ; i++)
                {
                    insertCommandText.Append("?,");
                }

                insertCommandText.Remove(insertCommandText.Length - 1, 1);
                insertCommandText.Append(")");

                sqlcomm.CommandText = insertCommandText.ToString();
                // A row is inserted only when at least one column was included.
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
        /// Override text wins when set. Otherwise the current ID is concatenated as a decimal
        /// number, so ID 15 yields " WHERE  Id = 15".
        /// </summary>
        public static String WhereClause()
        {
            if (WhereClauseOverride != null) return WhereClauseOverride();
            return " WHERE  Id = " +  ID + "";
        }


    }
}
