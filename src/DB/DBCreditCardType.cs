/*
 * Keeps rows of tblCreditCard in step with records that arrive as text. The static constructor
 * registers Process under command number 440. Process parses the text into the static ID, Name and
 * Passive fields, then either deletes the matching row or inserts or updates it. Parse must run
 * before Delete or Update, because those methods build their SQL from whatever the static fields
 * hold at that moment. Update counts matching rows and hands off to _Update or _Insert, which skip
 * a column holding its skip marker and write NULL for its null marker. Optional static hooks fire
 * around parsing, updating and inserting.
 */
namespace bravaNia.DB
{
    using bravaNia.SqlCommon;
    using bravaNia.Utils;
    using System;
    using System.Data;
    using System.Text;

    /// <summary>
    /// Every member is static, so the class holds one current record for the whole process, and
    /// every hook and method reads and writes the same fields.
    /// </summary>
    internal class DBCreditCardType
    {
        /// <summary>
        /// Bu event metot communication classı tarafından 
        /// veriler tabloya kaydedilmeden hemen önce 
        /// cagrilir. 
        /// </summary>
        public static DBEventHandler BeforeParse = null;


        /// <summary>
        /// Bu event metot communication classı tarafından 
        /// veriler parse edildikten hemen sonra 
        /// cagrilir. 
        /// </summary>
        public static DBEventHandler AfterParse = null;

        /// <summary>
        /// Bu event metot yazılı tabla için update isleminden hemen 
        /// önce cagrilir. 
        /// </summary>
        public static DBEventHandler BeforeUpdate = null;

        /// <summary>
        /// Bu event metot yazılı tabla için update isleminden hemen 
        /// sonra cagrilir. 
        /// </summary>
        public static DBEventHandler AfterUpdate = null;

        /// <summary>
        /// Bu event metot yazılı tabla için insert isleminden hemen 
        /// önce cagrilir. 
        /// </summary>
        public static DBEventHandler BeforeInsert = null;


        /// <summary>
        /// Bu event metot yazılı tabla için insert isleminden hemen 
        /// sonra cagrilir. 
        /// </summary>
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// Bu metot update o anda yazilan tabla icin update sirasinda 
        /// kullanilacak whereClause i belirler.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Column ID
        /// </summary>
        public static int ID;

        

        /// <summary>
        /// Column Name
        /// </summary>
        public static String Name;

        /// <summary>
        /// Column Passive
        /// </summary>
        public static int Passive;

        /// <summary>
        /// Appended verbatim into every statement this class builds.
        /// </summary>
        private static String TableName = "tblCreditCard";

        /// <summary>
        /// A static constructor runs once, before the first use of any static member, so the entry
        /// below is added at that point.
        /// </summary>
        static DBCreditCardType()
        {
            // The key works out to 10 * 44 + 0 = 440, and Process later reads the last digit of
            // the number it is given to choose the action.
            Commands.Table.Add(10 * 44 + 0, new DBProcessEventHandler(Process));
        }



        /// <summary>
        /// The last digit of CommandNo selects the action: 442 % 10 = 2 deletes, while 440 or any
        /// number not ending in 2 goes to the insert-or-update path.
        /// </summary>
        public static void Process(int CommandNo, String parseString)
        {
            // Parsing comes first because Delete, Update and the default WhereClause all read the
            // static fields this call fills.
            DBCreditCardType.Parse(parseString);

            // Delete
            if (CommandNo % 10 == 2)
            {
                Delete();
            }
            else // Update
            {
                Update();
            }

        }
        #region Methods

        #region Parse(String)
        /// <summary>
        /// Gerekli labla parse edildikten sonra gosterilecek verileri
        /// static fieldlara doldurur, 
        /// </summary>
        public static void Parse(String parseString)
        {
            // Fires before any field is overwritten, so a hook here still sees the previous
            // record's values.
            if (BeforeParse != null)
            {
                BeforeParse();
            }

            // The fields are read one after another in the order ID, Name, Passive, so the
            // incoming text must carry its values in that order.
            StringTokenizer st = new StringTokenizer(parseString);

            ID = st.NextInt();

            Name = st.Next();

            Passive = st.NextInt();

            // Runs after all three fields are set, so a hook can adjust them before Delete or
            // Update uses them.
            if (AfterParse != null)
            {
                AfterParse();
            }
        }
        #endregion

        #region Delete()
        /// <summary>
        /// Removes the rows matched by WhereClause; with the default filter and ID 7 the text is
        /// DELETE FROM tblCreditCard WHERE  Id = 7.
        /// </summary>
        public static void Delete()
        {
            SqlCommonCommand cmd = null;

            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                StringBuilder sb = new StringBuilder(500);
                sb.Append("DELETE FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
            }
            finally
            {
                // The finally block disposes the command even when ExecuteNonQuery throws; the
                // exception still reaches the caller.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion

        #region Update()
        /// <summary>
        /// cihazdan gelen where clausede gore gelen kaydin 
        /// olup olmadiginin kontrolu yapilir.
        /// eger kayit varsa update yapilir, yoksa insert yapilir
        /// </summary>
        public static void Update()
        {
            SqlCommonCommand cmd = null;

            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                StringBuilder sb = new StringBuilder(100);
                sb.Append("SELECT COUNT(*) FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                cmd.CommandText = sb.ToString();
                Object oCount = cmd.ExecuteScalar();
                // The count command is disposed and nulled before branching, so the finally block
                // does not dispose it a second time, and _Update or _Insert each create their own
                // command.
                cmd.Dispose();
                cmd = null;

                // A null result or a count of 0 sends the record to _Insert; any count above 0
                // sends it to _Update, including 2 when the filter matches several rows.
                if (oCount != null && int.Parse(oCount.ToString()) > 0)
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
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion

        #region _Update()
        /// <summary>
        /// static fieldlardaki degerlere gore mevcut kayit update edilir
        /// </summary>
        private static void _Update()
        {
            // The hook runs before the statement is built, so any field it changes is reflected in
            // the SET list.
            if (BeforeUpdate != null)
            {
                BeforeUpdate();
            }

            StringBuilder sb = new StringBuilder(1000);
            SqlCommonCommand cmd = null;

            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();

                cmd.CommandType = CommandType.Text;


                sb.Append("UPDATE ");
                sb.Append(TableName);
                sb.Append(" SET ");

                // Counts the columns added to the SET list; if it stays 0, no statement is sent.
                int count = 0;
                // int.MinValue marks a column to leave out, int.MaxValue marks one to set to NULL,
                // and any other value is written as it is.
                if (ID != int.MinValue)
                {
                    // Each ? is appended in the same branch that adds its parameter, so the
                    // placeholders and the parameters stay in the same order.
                    sb.Append(" ID = ?,");

                    if (ID == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@ID", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@ID", SqlDbType.Int)).
                            Value = ID;
                    }

                    count++;

                }

                

                // Name uses text markers instead: a null reference leaves the column out, and the
                // word null in any letter case, such as NULL or Null, stores a database NULL.
                if (Name != null)
                {
                    sb.Append(" Name = ?,");

                    if (Name.ToLower().Equals("null"))
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Name", SqlDbType.NVarChar)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Name", SqlDbType.NVarChar)).
                            Value = Name;
                    }

                    count++;

                }

                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive = ?,");

                    if (Passive == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Passive", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Passive", SqlDbType.Int)).
                            Value = Passive;
                    }

                    count++;

                }

                // With ID 7, Name abc and Passive int.MinValue, the text becomes UPDATE
                // tblCreditCard SET  ID = ?, Name = ? WHERE  Id = 7, with two parameters.
                sb.Remove(sb.Length - 1, 1);     //virgulu kaldirdik
                // With the default filter, the row is found by the same ID that is written into
                // the SET list, so the row keeps its own ID.
                sb.Append(WhereClause());

                cmd.CommandText = sb.ToString();

                // When every field holds its skip marker, count is 0 and nothing is executed, yet
                // AfterUpdate below still runs.
                if (count > 0)
                {
                    cmd.ExecuteNonQuery();
                }

                // Disposed and nulled here, so the finally block only disposes a command that an
                // exception left open.
                cmd.Dispose();
                cmd = null;

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            // Sits after the try block, so it is skipped when the statement throws.
            if (AfterUpdate != null)
            {
                AfterUpdate();
            }

        }
        #endregion

        #region _Insert()
        /// <summary>
        /// gelen structa gore yeni bir kayit eklenir
        /// </summary>
        private static void _Insert()
        {
            // As with BeforeUpdate, field changes made by this hook are reflected in the column
            // list.
            if (BeforeInsert != null)
            {
                BeforeInsert();
            }

            StringBuilder sb = new StringBuilder(1000);
            SqlCommonCommand cmd = null;

            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();

                cmd.CommandType = CommandType.Text;


                sb.Append("INSERT INTO ");
                sb.Append(TableName);
                sb.Append(" (");

                // Counts both the columns listed and the ? marks the loop below writes.
                int count = 0;

                if (ID != int.MinValue)
                {
                    sb.Append(" ID,");

                    if (ID == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@ID", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@ID", SqlDbType.Int)).
                            Value = ID;
                    }

                    count++;

                }

                

                if (Name != null)
                {
                    sb.Append(" Name,");

                    if (Name.ToLower().Equals("null"))
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Name", SqlDbType.NVarChar)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Name", SqlDbType.NVarChar)).
                            Value = Name;
                    }

                    count++;

                }

                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");

                    if (Passive == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Passive", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Passive", SqlDbType.Int)).
                            Value = Passive;
                    }

                    count++;

                }

                // With ID 7, Name null and Passive 0, the columns are ( ID, Passive), and the
                // final text is INSERT INTO tblCreditCard ( ID, Passive) VALUES (?,?).
                sb.Remove(sb.Length - 1, 1);     //virgulu kaldirdik
                sb.Append(") VALUES (");

                // Writes one ? per included column, so the value list matches the column list and
                // the parameter count.
                for (int i = 0; i < count; i++)
                {
                    sb.Append("?,");
                }

                sb.Remove(sb.Length - 1, 1);     //virgulu kaldirdik
                sb.Append(")");

                cmd.CommandText = sb.ToString();

                // With count 0 the text is never sent, but AfterInsert still fires.
                if (count > 0)
                {
                    cmd.ExecuteNonQuery();
                }

                cmd.Dispose();
                cmd = null;

            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

            // Skipped when the insert throws, because it sits after the try block.
            if (AfterInsert != null)
            {
                AfterInsert();
            }

        }
        #endregion

        #region WhereClause()
        /// <returns> where clause</returns>
        public static String WhereClause()
        {
            // An override replaces the whole filter, and its result is appended straight after the
            // table name or SET list, so it needs its own leading space and WHERE keyword.
            if (WhereClauseOverride != null)
            {
                return WhereClauseOverride();
            }

            // With no override, the current ID is written into the text itself, so ID 7 gives the
            // filter " WHERE  Id = 7".
            String res =
             " WHERE  Id = " + ID +
             "";


            return res;

        }
        #endregion
        #endregion

    }

}
