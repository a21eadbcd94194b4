/*
 * Keeps rows of tblCurrencyParity in step with records that arrive as text. The static constructor
 * registers Process under command number 610. Process parses the text into the static ID, Date,
 * Currency1, Currency2 and Parity fields, then either deletes the matching row or inserts or
 * updates it. Parse must run before Delete or Update, because those build their SQL from whatever
 * the static fields currently hold. Update counts matching rows and hands off to _Update or
 * _Insert, which skip a column holding its skip marker and write NULL for its null marker.
 * Optional static hooks fire around parsing, updating and inserting, and WhereClauseOverride can
 * replace the default ID filter.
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
    internal class DBCurrencyParity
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
        /// Column Date
        /// </summary>
        public static DateTime Date;

        /// <summary>
        /// Column Currency1
        /// </summary>
        public static int Currency1;

        /// <summary>
        /// Column Currency2
        /// </summary>
        public static int Currency2;

        /// <summary>
        /// Column Parity
        /// </summary>
        public static float Parity;

        /// <summary>
        /// Appended verbatim into every DELETE, SELECT, UPDATE and INSERT this class builds.
        /// </summary>
        private static String TableName = "tblCurrencyParity";

        /// <summary>
        /// A static constructor runs once, before the first use of any static member, so the entry
        /// below is added at that point.
        /// </summary>
        static DBCurrencyParity()
        {
            // The key works out to 10 * 61 + 0 = 610, and Process later reads the last digit of
            // the number it is given to choose the action.
            Commands.Table.Add(10 * 61 + 0, new DBProcessEventHandler(Process));
        }



        /// <summary>
        /// The last digit of CommandNo selects the action: 612 % 10 = 2 deletes the row, while 610
        /// or any number not ending in 2 goes to the insert-or-update path.
        /// </summary>
        public static void Process(int CommandNo, String parseString)
        {
            // Parsing comes first because Delete, Update and the default WhereClause all read the
            // static fields this call fills.
            DBCurrencyParity.Parse(parseString);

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

            // Five values are read one after another in the order ID, Date, Currency1, Currency2,
            // Parity, so the incoming text must carry them in that order.
            StringTokenizer st = new StringTokenizer(parseString);

            ID = st.NextInt();

            Date = st.NextDateTime();

            Currency1 = st.NextInt();

            Currency2 = st.NextInt();

            Parity = st.NextFloat();

            // Runs after all five fields are set, so a hook can adjust them before Delete or
            // Update uses them.
            if (AfterParse != null)
            {
                AfterParse();
            }
        }
        #endregion

        #region Delete()
        /// <summary>
        /// Removes the rows matched by WhereClause; with the default filter and ID 3 the text is
        /// DELETE FROM tblCurrencyParity WHERE  Id = 3.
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
                // For the int columns, int.MinValue leaves the column out, int.MaxValue sets it to
                // NULL, and any other value is written as it is.
                if (ID != int.MinValue)
                {
                    // Each ? is appended in the same branch that adds its parameter, so the
                    // placeholders and the parameters stay in the same order across all five
                    // columns.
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

                

                // Date follows the same pattern with DateTime markers: DateTime.MinValue leaves
                // the column out and DateTime.MaxValue stores NULL.
                if (Date != DateTime.MinValue)
                {
                    sb.Append(" Date = ?,");

                    if (Date == DateTime.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Date", SqlDbType.NVarChar)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Date", SqlDbType.NVarChar)).
                            Value = Date;
                    }

                    count++;

                }

                // Currency1 and Currency2 use the same int.MinValue and int.MaxValue markers as
                // ID.
                if (Currency1 != int.MinValue)
                {
                    sb.Append(" Currency1 = ?,");

                    if (Currency1 == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency1", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency1", SqlDbType.Int)).
                            Value = Currency1;
                    }

                    count++;

                }

                if (Currency2 != int.MinValue)
                {
                    sb.Append(" Currency2 = ?,");

                    if (Currency2 == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency2", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency2", SqlDbType.Int)).
                            Value = Currency2;
                    }

                    count++;

                }

                // float.MinValue is the most negative float, about -3.4e38, not zero, so a parity
                // of 0 is still written; float.MaxValue stores NULL, and both are exact-equality
                // checks.
                if (Parity != float.MinValue)
                {
                    sb.Append(" Parity = ?,");

                    if (Parity == float.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Parity", SqlDbType.Float)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Parity", SqlDbType.Float)).
                            Value = Parity;
                    }

                    count++;

                }

                // With ID 3, Date at DateTime.MinValue and the other three set, the text becomes
                // UPDATE tblCurrencyParity SET  ID = ?, Currency1 = ?, Currency2 = ?, Parity = ?
                // WHERE  Id = 3, with four parameters.
                sb.Remove(sb.Length - 1, 1);     //virgulu kaldirdik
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

                // The markers match _Update: MinValue of a field's type leaves the column out, and
                // MaxValue stores NULL.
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

                

                // A Date equal to DateTime.MinValue is left out of the column list entirely, so
                // the inserted row gets no value from this statement for that column.
                if (Date != DateTime.MinValue)
                {
                    sb.Append(" Date,");

                    if (Date == DateTime.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Date", SqlDbType.NVarChar)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Date", SqlDbType.NVarChar)).
                            Value = Date;
                    }

                    count++;

                }

                if (Currency1 != int.MinValue)
                {
                    sb.Append(" Currency1,");

                    if (Currency1 == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency1", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency1", SqlDbType.Int)).
                            Value = Currency1;
                    }

                    count++;

                }

                if (Currency2 != int.MinValue)
                {
                    sb.Append(" Currency2,");

                    if (Currency2 == int.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency2", SqlDbType.Int)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Currency2", SqlDbType.Int)).
                            Value = Currency2;
                    }

                    count++;

                }

                // Parity uses float.MinValue to skip and float.MaxValue for NULL, so zero and
                // negative parities other than float.MinValue are inserted as given.
                if (Parity != float.MinValue)
                {
                    sb.Append(" Parity,");

                    if (Parity == float.MaxValue)
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Parity", SqlDbType.Float)).
                            Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter(
                            "@Parity", SqlDbType.Float)).
                            Value = Parity;
                    }

                    count++;

                }

                // With all five fields set to ordinary values, the text becomes INSERT INTO
                // tblCurrencyParity ( ID, Date, Currency1, Currency2, Parity) VALUES (?,?,?,?,?).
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

            // With no override, only the current ID is used and it is written into the text
            // itself, so ID 3 gives " WHERE  Id = 3", and Date and the currency columns play no
            // part in matching.
            String res =
             " WHERE  Id = " + ID +
             "";


            return res;

        }
        #endregion
        #endregion

    }

}
