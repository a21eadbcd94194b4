/*
 * Maps one delimited text record onto the tblUsers table through shared static state. A command
 * registered under number 680 calls Process. Process fills the static fields with Parse, then
 * either deletes the matching row or upserts it. For the upsert, Update counts the rows matching
 * WhereClause and routes to _Update or _Insert. Every SQL method reads the same static fields, so
 * Parse must run before Delete or Update, and overlapping calls would overwrite each other's
 * values. Optional static delegates let other code hook in around parsing, updating and inserting,
 * or replace the row filter.
 */
using System;
using bravaNia.Utils;
using bravaNia.SqlCommon;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;

namespace bravaNia.DB
{
	/// <summary>
	/// All members are static, so the class holds one record at a time: the one last parsed.
	/// </summary>
	internal class DBUsers
	{
		/// <summary>
		/// Each hook is called only when set. The After hooks are reached only if the work before
		/// them finished without throwing.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the whole default filter. It is appended directly after
		/// the table name or SET list, so it must supply its own leading space and WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;


		/// <summary>
		/// Sentinel rules used by _Update and _Insert: int.MinValue leaves an int column out of the
		/// statement and int.MaxValue writes DB NULL. For strings, null leaves the column out, and
		/// the text null in any letter case writes DB NULL.
		/// </summary>
		public static int MainID;
		public static string Username;
		public static string Name;
		public static string Surname;
		public static string Email;
		public static string EmailType;
		public static string EmailBouncing;
		public static string Phone;
		public static string Fax;
		public static int Passive;
		/// <summary>
		/// Written into every statement as plain SQL text, not as a parameter.
		/// </summary>
		private static string TableName = "tblUsers";

		/// <summary>
		/// A static constructor runs on first access to the class, so the entry under key 680
		/// exists only after DBUsers has been touched at least once.
		/// </summary>
		static DBUsers()
		{
			Commands.Table.Add(680, new DBProcessEventHandler(Process));
		}


		/// <summary>
		/// Only the last digit of CommandNo chooses the action: 682 gives 682 % 10 = 2 and deletes,
		/// while 680 or 681 upserts. Parse runs first in both cases because Delete and Update read
		/// the freshly parsed fields.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			if (CommandNo%10 == 2)
				Delete();
			else
				Update();
		}

		/// <summary>
		/// Reads tokens strictly in the order MainID, Username, Name, Surname, Email, EmailType,
		/// EmailBouncing, Phone, Fax, Passive. Each value is taken by position, so the sender must
		/// emit them in that same order.
		/// </summary>
		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();
			StringTokenizer s = new StringTokenizer(parseString);
			MainID = s.NextInt();
			Username = s.Next();
			Name = s.Next();
			Surname = s.Next();
			Email = s.Next();
			EmailType = s.Next();
			EmailBouncing = s.Next();
			Phone = s.Next();
			Fax = s.Next();
			Passive = s.NextInt();
			if (AfterParse != null)
				AfterParse();
		}

		/// <summary>
		/// Removes the rows selected by WhereClause, by default those whose MainID equals the
		/// parsed MainID. No hooks run around a delete.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder cmdText = new StringBuilder(500);
				cmdText.Append("DELETE FROM ");
				cmdText.Append(TableName);
				cmdText.Append(WhereClause());
				cmd.CommandText = cmdText.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
        }

        /// <summary>
        /// Acts as an upsert: counts the rows matching WhereClause, updates when at least one
        /// exists, and inserts otherwise.
        /// </summary>
        public static void Update()
        {
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                StringBuilder cmdText = new StringBuilder(100);
                cmdText.Append("SELECT COUNT(*) FROM ");
                cmdText.Append(TableName);
                cmdText.Append(WhereClause());
                cmd.CommandText = cmdText.ToString();
                object result = cmd.ExecuteScalar();//result COUNT(*) döndürür
                // The count command is disposed and nulled here so the finally block does not
                // dispose it a second time. This also releases it before _Update or _Insert
                // creates its own command.
                cmd.Dispose();
                cmd = null;
                // A null scalar is treated like a zero count and leads to an insert.
                if (result != null && int.Parse(result.ToString()) > 0)
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Builds an UPDATE with one unnamed ? per included field, adding parameters in exactly the
        /// order of their markers so values line up by position. Example: MainID 7, Name "NULL",
        /// every other string null and Passive int.MinValue gives UPDATE tblUsers SET  MainID = ?,
        /// Name = ? WHERE 1 = 1 AND MainID = 7, with 7 and DB NULL as the values.
        /// </summary>
        private static void _Update()
        {
            if (BeforeUpdate != null)
                BeforeUpdate();
            StringBuilder cmdText = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmdText.Append("UPDATE ");
                cmdText.Append(TableName);
                cmdText.Append(" SET ");
                int paramCount = 0;
                // MainID is also written into SET, so a matched row keeps its key, or gets NULL
                // when MainID is int.MaxValue.
                if (MainID != int.MinValue)
                {
                    cmdText.Append(" MainID = ?,");
                    if (MainID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = MainID;
                    ++paramCount;
                }
                if (Username != null)
                {
                    cmdText.Append(" Username = ?,");
                    if (Username.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Username", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Username", SqlDbType.NVarChar)).Value = Username;
                    ++paramCount;
                }
                if (Name != null)
                {
                    cmdText.Append(" Name = ?,");
                    if (Name.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
                    ++paramCount;
                }
                if (Surname != null)
                {
                    cmdText.Append(" Surname = ?,");
                    if (Surname.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Surname", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Surname", SqlDbType.NVarChar)).Value = Surname;
                    ++paramCount;
                }
                if (Email != null)
                {
                    cmdText.Append(" Email = ?,");
                    if (Email.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Email", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Email", SqlDbType.NVarChar)).Value = Email;
                    ++paramCount;
                }
                if (EmailType != null)
                {
                    cmdText.Append(" EmailType = ?,");
                    if (EmailType.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailType", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailType", SqlDbType.NVarChar)).Value = EmailType;
                    ++paramCount;
                }
                if (EmailBouncing != null)
                {
                    cmdText.Append(" EmailBouncing = ?,");
                    if (EmailBouncing.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailBouncing", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailBouncing", SqlDbType.NVarChar)).Value = EmailBouncing;
                    ++paramCount;
                }
                if (Phone != null)
                {
                    cmdText.Append(" Phone = ?,");
                    if (Phone.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Phone", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Phone", SqlDbType.NVarChar)).Value = Phone;
                    ++paramCount;
                }
                if (Fax != null)
                {
                    cmdText.Append(" Fax = ?,");
                    if (Fax.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Fax", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Fax", SqlDbType.NVarChar)).Value = Fax;
                    ++paramCount;
                }
                if (Passive != int.MinValue)
                {
                    cmdText.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    ++paramCount;
                }
                // Drops the trailing comma of the last assignment. With no included fields it
                // removes the space after SET instead, but that text is then never executed.
                cmdText.Remove(cmdText.Length - 1, 1);
                cmdText.Append(WhereClause());
                cmd.CommandText = cmdText.ToString();
                // An update with nothing to set is skipped, yet AfterUpdate still runs.
                if (paramCount > 0)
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

        /// <summary>
        /// Builds an INSERT from the included column names and the same number of ? markers.
        /// Example: with only MainID 7 and Username "ann" included, it gives INSERT INTO tblUsers (
        /// MainID, Username) VALUES (?,?).
        /// </summary>
        private static void _Insert()
        {
            if (BeforeInsert != null)
                BeforeInsert();
            StringBuilder cmdText = new StringBuilder(1000);
            SqlCommonCommand cmd = null;
            try
            {
                cmd = clsDB.self.sqlConnection.CreateCommand();
                cmd.CommandType = CommandType.Text;
                cmdText.Append("INSERT INTO ");
                cmdText.Append(TableName);
                cmdText.Append(" (");
                int paramCount = 0;
                if (MainID != int.MinValue)
                {
                    cmdText.Append(" MainID,");
                    if (MainID == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int)).Value = MainID;
                    ++paramCount;
                }
                if (Username != null)
                {
                    cmdText.Append(" Username,");
                    if (Username.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Username", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Username", SqlDbType.NVarChar)).Value = Username;
                    ++paramCount;
                }
                if (Name != null)
                {
                    cmdText.Append(" Name,");
                    if (Name.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
                    ++paramCount;
                }
                if (Surname != null)
                {
                    cmdText.Append(" Surname,");
                    if (Surname.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Surname", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Surname", SqlDbType.NVarChar)).Value = Surname;
                    ++paramCount;
                }
                if (Email != null)
                {
                    cmdText.Append(" Email,");
                    if (Email.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Email", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Email", SqlDbType.NVarChar)).Value = Email;
                    ++paramCount;
                }
                if (EmailType != null)
                {
                    cmdText.Append(" EmailType,");
                    if (EmailType.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailType", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailType", SqlDbType.NVarChar)).Value = EmailType;
                    ++paramCount;
                }
                if (EmailBouncing != null)
                {
                    cmdText.Append(" EmailBouncing,");
                    if (EmailBouncing.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailBouncing", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@EmailBouncing", SqlDbType.NVarChar)).Value = EmailBouncing;
                    ++paramCount;
                }
                if (Phone != null)
                {
                    cmdText.Append(" Phone,");
                    if (Phone.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Phone", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Phone", SqlDbType.NVarChar)).Value = Phone;
                    ++paramCount;
                }
                if (Fax != null)
                {
                    cmdText.Append(" Fax,");
                    if (Fax.ToLower().Equals("null"))
                        cmd.Parameters.Add(new SqlCommonParameter("@Fax", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Fax", SqlDbType.NVarChar)).Value = Fax;
                    ++paramCount;
                }
                if (Passive != int.MinValue)
                {
                    cmdText.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    ++paramCount;
                }
                cmdText.Remove(cmdText.Length - 1, 1);
                cmdText.Append(") VALUES (");
                // One marker per added parameter keeps the VALUES list aligned with the column
                // list and with the parameter order.
                for (int i = 0; i < paramCount; i++)
                    cmdText.Append("?,");
                cmdText.Remove(cmdText.Length - 1, 1);
                cmdText.Append(")");
                cmd.CommandText = cmdText.ToString();
                // With no included fields nothing is inserted, though AfterInsert still runs.
                if (paramCount > 0)
                    cmd.ExecuteNonQuery();
                cmd.Dispose();
                cmd = null;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
            if (AfterInsert != null)
                AfterInsert();
        }


        /// <summary>
        /// For MainID 42 the default filter is " WHERE 1 = 1 AND MainID = 42". The always-true
        /// first term lets each condition start with AND. MainID is written into the text as a
        /// number rather than bound as a parameter, and sentinel values are not treated specially
        /// here.
        /// </summary>
        public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			string retVal = " WHERE 1 = 1";
			retVal += " AND MainID = " + MainID;
			return retVal;
		}
	}
}
