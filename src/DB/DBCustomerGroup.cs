/*
 * Applies one customer group record, received as a tokenized string, to the tblCustomerGroupDef
 * table. The static constructor adds Process to Commands.Table under key 50. Process calls Parse
 * to fill the static fields, then either deletes the row or calls Update. Update counts the
 * matching rows and chooses _Update or _Insert. All methods share the static fields, so each Parse
 * overwrites the previous record, and Delete, Update and WhereClause read whatever the last Parse
 * left. Sentinel values in those fields decide which columns are written: MinValue or a null
 * string leaves a column out, while MaxValue or the text "null" writes a database NULL.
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
    /// Everything here is static and there are no instances, so only one customer group record can
    /// be in progress at a time.
    /// </summary>
    class DBCustomerGroup
    {
        #region Events

        /// <summary>
        /// Optional hooks taking no arguments, skipped while null. Parse, _Update and _Insert each
        /// call their Before hook before doing any work and their After hook afterwards; Delete
        /// calls none of them.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;

        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;

        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;

        /// <summary>
        /// When set, the string it returns replaces the default Id filter in Delete, in Update's
        /// count query and in _Update, but not in _Insert. The string must begin with a space
        /// because it is appended straight after the table name or the last SET item.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        #endregion
        #region Fields

        /// <summary>
        /// The record last read by Parse. For the int and DateTime fields, MinValue means "leave
        /// this column out" and MaxValue means "store NULL"; for Name, null means leave out.
        /// </summary>
        public static int ID;
        public static string Name;
        public static int PaytermID;
        public static int Passive;
        public static int CustomerGroupTreeId;
        public static int Type;
        public static int DueDay;
        public static DateTime EmphasizeDateBegin;
        public static DateTime EmphasizeDateEnd;
        #endregion

        private static string TableName = "tblCustomerGroupDef";

        /// <summary>
        /// As a static constructor it runs once, on the first access to any static member, so the
        /// entry under 50 exists only after something has touched this class.
        /// </summary>
        static DBCustomerGroup()
        {
            Commands.Table.Add(50, new DBProcessEventHandler(Process));
        }

        /// <summary>
        /// Parse always runs first, because both branches build their WHERE clause from the ID it
        /// sets.
        /// </summary>
        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);

            // CommandNo 52 gives 52 % 10 = 2 and deletes; 50, 51 or 53 give 0, 1 or 3 and go to
            // Update, which inserts or updates.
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

            // Tokens are consumed strictly in this order, so the incoming string must list the
            // fields in the same order. A new column has to be read here at its position and also
            // given matching blocks in _Update and _Insert.
            StringTokenizer st = new StringTokenizer(parseString);

            ID = st.NextInt();
            Name = st.Next();
            PaytermID = st.NextInt();
            Passive = st.NextInt();
            CustomerGroupTreeId = st.NextInt();
            Type = st.NextInt();
            DueDay = st.NextInt();
            EmphasizeDateBegin = st.NextDateTime();
            EmphasizeDateEnd = st.NextDateTime();
            if (AfterParse != null)
            {
                AfterParse();
            }
        }

        /// <summary>
        /// Removes every row matched by WhereClause, by default the single row whose Id equals ID.
        /// The finally block disposes the command even if ExecuteNonQuery throws.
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
        /// Works as an upsert: a COUNT(*) over WhereClause decides between _Update and _Insert.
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

                // The count command is disposed and nulled before branching, so the finally block
                // does not dispose it a second time and it is released before _Update or _Insert
                // create their own command.
                _cmd.Dispose();
                _cmd = null;

                // The scalar is converted through ToString and int.Parse. A count of 3, for
                // example, leads to _Update, while 0 or a null result leads to _Insert.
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
        /// Builds "UPDATE table SET col = ?, ..." with one ? per included field and adds the
        /// parameters in the same order, so the markers and parameters must stay paired. Example:
        /// ID 7, Name "NULL" and every other field at MinValue give "UPDATE tblCustomerGroupDef SET
        /// ID = ?, Name = ? WHERE  Id = 7" with parameters 7 and DBNull.Value, and count 2.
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

                // Counts the columns appended, so the statement is sent only when at least one
                // was.
                int count = 0;
                // int.MinValue omits the column, int.MaxValue stores NULL, and any other value is
                // written as is. Each int field below follows the same pattern.
                if (ID != int.MinValue)
                {
                    sb.Append(" ID = ?,");
                    if (ID == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
                    count++;
                }

                // A null Name omits the column. The text "null" in any letter case, such as
                // "Null", stores a database NULL instead of the word.
                if (Name != null)
                {
                    sb.Append(" Name = ?,");
                    if (Name.ToLower().Equals("null"))
                        command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
                    count++;
                }

                if (PaytermID != int.MinValue)
                {
                    sb.Append(" PaytermID = ?,");
                    if (PaytermID == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = PaytermID;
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

                if (CustomerGroupTreeId != int.MinValue)
                {
                    sb.Append(" CustomerGroupTreeId = ?,");
                    if (CustomerGroupTreeId == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@CustomerGroupTreeId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@CustomerGroupTreeId", System.Data.SqlDbType.Int)).Value = CustomerGroupTreeId;
                    count++;
                }

                if (Type != int.MinValue)
                {
                    sb.Append(" Type = ?,");
                    if (Type == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
                    count++;
                }

                if (DueDay != int.MinValue)
                {
                    sb.Append(" DueDay = ?,");
                    if (DueDay == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = DueDay;
                    count++;
                }

                // Dates use DateTime.MinValue to omit the column and DateTime.MaxValue to store
                // NULL, matching the int scheme.
                if (EmphasizeDateBegin != DateTime.MinValue)
                {
                    sb.Append(" EmphasizeDateBegin = ?,");
                    if (EmphasizeDateBegin == DateTime.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateBegin", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateBegin", System.Data.SqlDbType.DateTime)).Value = EmphasizeDateBegin;
                    count++;
                }

                if (EmphasizeDateEnd != DateTime.MinValue)
                {
                    sb.Append(" EmphasizeDateEnd = ?,");
                    if (EmphasizeDateEnd == DateTime.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateEnd", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateEnd", System.Data.SqlDbType.DateTime)).Value = EmphasizeDateEnd;
                    count++;
                }

                // Drops the comma after the last SET item. With count 0 there is no item, so this
                // trims the space after SET instead, and that text is never run because of the
                // check below.
                sb.Remove(sb.Length - 1, 1);
                sb.Append(WhereClause());

                command.CommandText = sb.ToString();

                // With nothing to set, no statement is sent, yet AfterUpdate still fires.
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

            // AfterUpdate sits outside the try/finally, so it runs only if building and executing
            // the statement did not throw.
            if (AfterUpdate != null)
            {
                AfterUpdate();
            }
        }

        /// <summary>
        /// Builds "INSERT INTO table ( cols ) VALUES (?, ...)" with one ? per included column.
        /// WhereClause is not used here, and ID is written as a column only when it is not
        /// int.MinValue.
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

                // Columns and parameters are appended together in the same order, which is what
                // lines up each ? with its value.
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

                if (PaytermID != int.MinValue)
                {
                    sb.Append(" PaytermID,");
                    if (PaytermID == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@PaytermID", System.Data.SqlDbType.Int)).Value = PaytermID;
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

                if (CustomerGroupTreeId != int.MinValue)
                {
                    sb.Append(" CustomerGroupTreeId,");
                    if (CustomerGroupTreeId == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@CustomerGroupTreeId", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@CustomerGroupTreeId", System.Data.SqlDbType.Int)).Value = CustomerGroupTreeId;
                    count++;
                }

                if (Type != int.MinValue)
                {
                    sb.Append(" Type,");
                    if (Type == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
                    count++;
                }

                if (DueDay != int.MinValue)
                {
                    sb.Append(" DueDay,");
                    if (DueDay == int.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@DueDay", System.Data.SqlDbType.Int)).Value = DueDay;
                    count++;
                }

                if (EmphasizeDateBegin != DateTime.MinValue)
                {
                    sb.Append(" EmphasizeDateBegin,");
                    if (EmphasizeDateBegin == DateTime.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateBegin", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateBegin", System.Data.SqlDbType.DateTime)).Value = EmphasizeDateBegin;
                    count++;
                }

                if (EmphasizeDateEnd != DateTime.MinValue)
                {
                    sb.Append(" EmphasizeDateEnd,");
                    if (EmphasizeDateEnd == DateTime.MaxValue)
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateEnd", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        command.Parameters.Add(new SqlCommonParameter("@EmphasizeDateEnd", System.Data.SqlDbType.DateTime)).Value = EmphasizeDateEnd;
                    count++;
                }

                // Replaces the last column's comma with ") VALUES (", appends one ? per counted
                // column and trims the final comma. Example: with ID, Name and Type included,
                // count is 3 and the text becomes "INSERT INTO tblCustomerGroupDef ( ID, Name,
                // Type) VALUES (?,?,?)".
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") VALUES (");

                for (int t = 0; t < count; t++)
                    sb.Append("?,");

                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");

                command.CommandText = sb.ToString();

                // With count 0 the built text has no columns and is not run; AfterInsert still
                // fires.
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
        /// Supplies the filter text appended after the table name. Without an override, ID 15
        /// yields " WHERE  Id = 15". The sentinels get no special handling here, so ID is written
        /// into the text as whatever number it holds.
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
