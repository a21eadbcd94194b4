/*
 * Keeps one address record in static fields, filled from a tokenized command string and written to
 * the address table as a delete or an upsert. Process is the entry point: it calls Parse, then
 * either Delete or Update, and Update counts matching rows to choose between _Update and _Insert.
 * Every statement finds its row through WhereClause, which matches on MainID unless
 * WhereClauseOverride is set. Int and float fields use MinValue to mean "leave this column out"
 * and MaxValue to mean "write NULL"; a null string is left out and the text "null" in any letter
 * case writes NULL. Optional static hooks run before and after parsing, updating and inserting.
 */
using System;
using System.Data;
using System.Text;

using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    /// <summary>
    /// All state lives in static fields, so each Parse followed by Update or Delete works on one
    /// shared record; a second Parse before those finish replaces the values they read.
    /// </summary>
    class DBAddress
    {
        #region custom code

        /// <summary>
        /// Each hook is called with no arguments and only when set, so a handler that needs the
        /// record has to read the static fields itself, for example to change them between Parse
        /// and the write.
        /// </summary>
        public static DBEventHandler BeforeParse = null;
        public static DBEventHandler AfterParse = null;
        public static DBEventHandler BeforeUpdate = null;
        public static DBEventHandler AfterUpdate = null;
        public static DBEventHandler BeforeInsert = null;
        public static DBEventHandler AfterInsert = null;
        /// <summary>
        /// When set, its return value replaces the whole generated filter, and it is appended
        /// straight after the table name or SET list, so it must bring its own leading space and
        /// WHERE keyword.
        /// </summary>
        public static WhereClauseHandler WhereClauseOverride = null;

        #endregion

        #region fields

        /// <summary>
        /// These values come from Parse in token order; _Update and _Insert skip int fields equal
        /// to Int32.MinValue and string fields that are null, and write NULL for int.MaxValue or
        /// the text "null".
        /// </summary>
        public static int MainID;
        public static string Address1;
        public static string Address2;
        public static string Contact;
        public static int LanguageID;
        public static string Street;
        public static string AppNo;
        public static string District;
        public static string Quarter;
        public static string Web;
        public static string EMail;
        public static string Phone1;
        public static string Phone2;
        public static string Fax;
        public static string SubCity;
        public static int CityID;
        public static int CountryID;
        public static int Passive;
        public static string EMail2;
        public static string ExtCode;
        public static string Barcode;
        public static string Gsm1;
        public static string Gsm2;
        /// <summary>
        /// The float fields follow the same rule with float.MinValue (leave out) and float.MaxValue
        /// (write NULL), and are sent as SqlDbType.Float.
        /// </summary>
        public static float Latitude;
        public static float Longitude;

        #endregion

        /// <summary>
        /// Used by every statement in this class; changing it redirects delete, count, update and
        /// insert together.
        /// </summary>
        private static String TableName = "tblAddress";


        /// <summary>
        /// The static constructor runs the first time the class is touched, so the handler is only
        /// in Commands.Table after some code has used DBAddress.
        /// </summary>
        static DBAddress()
        {
            // Registers Process under key 10, the number that callers of the shared command table
            // use to reach this record.
            Commands.Table.Add(10, new DBProcessEventHandler(Process));
        }
	
        /// <summary>
        /// Parses first so that Delete and Update see the new field values, including the MainID
        /// that WhereClause filters on.
        /// </summary>
        public static void Process(int CommandNo, string parseString)
        {
            Parse(parseString);

            // Only the last decimal digit of the command number counts: 12 or 22 deletes, while
            // 10, 11 or 13 all go to Update.
            if (CommandNo % 10 == 2)
                Delete();
            else
                Update();
        }

        /// <summary>
        /// Fires BeforeParse, overwrites every field from the string, then fires AfterParse; if the
        /// tokenizer throws partway, the fields before that point already hold new values and
        /// AfterParse does not run.
        /// </summary>
        public static void Parse(string parseString)
        {
            if (BeforeParse != null)
                BeforeParse();

            // Tokens are consumed strictly in the order below, so the sender must supply them in
            // exactly this order and count.
            StringTokenizer st = new StringTokenizer(parseString);

            // MainID comes first because WhereClause matches rows on it, so every later write or
            // delete targets whatever row this value names.
            MainID = st.NextInt();
            Address1 = st.Next();
            Address2 = st.Next();
            Contact = st.Next();
            LanguageID = st.NextInt();
            Street = st.Next();
            AppNo = st.Next();
            District = st.Next();
            Quarter = st.Next();
            Web = st.Next();
            EMail = st.Next();
            Phone1 = st.Next();
            Phone2 = st.Next();
            Fax = st.Next();
            SubCity = st.Next();
            CityID = st.NextInt();
            CountryID = st.NextInt();
            Passive = st.NextInt();
            EMail2 = st.Next();
            ExtCode = st.Next();
            Barcode = st.Next();
            Gsm1 = st.Next();
            Gsm2 = st.Next();
            // NextFloat feeds the float sentinel checks in _Update and _Insert, so a value equal
            // to float.MinValue or float.MaxValue is handled as "leave out" or "write NULL" rather
            // than as a coordinate.
            Latitude=st.NextFloat();
            Longitude=st.NextFloat();

            if (AfterParse != null)
                AfterParse();
        }

        /// <summary>
        /// Removes every row matched by WhereClause, with no hooks; with the default filter and
        /// MainID 42 the text is "DELETE FROM tblAddress WHERE 1 = 1 AND MainID = 42".
        /// </summary>
        public static void Delete()
        {
			SqlCommonCommand cmd=null;

			try
			{
				cmd=clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType=CommandType.Text;

				StringBuilder sql = new StringBuilder(500);
				sql.Append("DELETE FROM ");
				sql.Append(TableName);
				// If WhereClauseOverride returns text without a filter, this statement has no
				// condition and applies to the whole table.
				sql.Append(WhereClause());

				cmd.CommandText=sql.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if (cmd!=null)
					cmd.Dispose();
			}
        }
	
        /// <summary>
        /// Counts the rows that match WhereClause and updates when there is at least one, otherwise
        /// inserts, so Parse must have run first to set MainID.
        /// </summary>
        public static void Update()
        {
			SqlCommonCommand cmd=null;

			try
			{
				cmd=clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType=CommandType.Text;

				// The count uses the same WhereClause as the later UPDATE, so both agree on which
				// row is meant.
				StringBuilder sql=new StringBuilder(100);
				sql.Append("SELECT COUNT(*) FROM ");
				sql.Append(TableName);
				sql.Append(WhereClause());

				cmd.CommandText=sql.ToString();
				object result=cmd.ExecuteScalar();
				// The count command is disposed and cleared before branching so the finally block
				// does not dispose it again, and _Update and _Insert each create their own
				// command.
				cmd.Dispose();
				cmd=null;

				// The scalar is turned into text and parsed: a count of 3 takes the update path,
				// while 0 or a null result inserts; a value that is not an integer string makes
				// int.Parse throw.
				if ((result!=null) && (int.Parse(result.ToString())>0))
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (cmd!=null)
					cmd.Dispose();
			}
        }
	
        /// <summary>
        /// Builds "UPDATE tblAddress SET col = ?, ... WHERE ..." from only the fields that are not
        /// at their leave-out value, so a field sent as Int32.MinValue or null keeps its stored
        /// value.
        /// </summary>
        private static void _Update()
        {
            if (BeforeUpdate != null)
                BeforeUpdate();

            StringBuilder sql;
			SqlCommonCommand cmd=null;
			int paramCount;

            // The parameters are bound to the "?" marks by position, so each block below must
            // append its column text and add its parameter together, in the same order.
            sql = new StringBuilder(1000);

			try
			{
				cmd=clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType=CommandType.Text;

				sql.Append("UPDATE ");
				sql.Append(TableName);
				sql.Append(" SET ");
				// paramCount counts the SET entries so the statement is only run when at least one
				// column is set.
				paramCount=0;

				// MainID is also written back to itself in the SET list when present, so an update
				// never changes it unless WhereClauseOverride selects a row by other means.
				if (MainID!=Int32.MinValue)
				{
					sql.Append(" MainID = ?,");
					// int.MaxValue is the marker for writing NULL into the column, so the integer
					// 2147483647 itself can never be stored through this path.
					if (MainID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@MainID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@MainID",SqlDbType.Int)).Value=MainID;

					paramCount++;
				}
				// A null string leaves the column out entirely, while the text "null", "NULL" or
				// "Null" writes a database NULL; an empty string is written as an empty value.
				if (Address1!=null)
				{
					sql.Append(" Address1 = ?,");
					if (Address1.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Address1",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Address1",SqlDbType.NVarChar)).Value=Address1;

					paramCount++;
				}
				if (Address2!=null)
				{
					sql.Append(" Address2 = ?,");
					if (Address2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Address2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Address2",SqlDbType.NVarChar)).Value=Address2;

					paramCount++;
				}
				if (Contact!=null)
				{
					sql.Append(" Contact = ?,");
					if (Contact.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Contact",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Contact",SqlDbType.NVarChar)).Value=Contact;

					paramCount++;
				}
				if (LanguageID!=Int32.MinValue)
				{
					sql.Append(" LanguageID = ?,");
					if (LanguageID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@LanguageID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@LanguageID",SqlDbType.Int)).Value=LanguageID;

					paramCount++;
				}
				if (Street!=null)
				{
					sql.Append(" Street = ?,");
					if (Street.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Street",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Street",SqlDbType.NVarChar)).Value=Street;

					paramCount++;
				}
				if (AppNo!=null)
				{
					sql.Append(" AppNo = ?,");
					if (AppNo.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@AppNo",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@AppNo",SqlDbType.NVarChar)).Value=AppNo;

					paramCount++;
				}
				if (District!=null)
				{
					sql.Append(" District = ?,");
					if (District.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@District",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@District",SqlDbType.NVarChar)).Value=District;

					paramCount++;
				}
				if (Quarter!=null)
				{
					sql.Append(" Quarter = ?,");
					if (Quarter.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Quarter",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Quarter",SqlDbType.NVarChar)).Value=Quarter;

					paramCount++;
				}
				if (Web!=null)
				{
					sql.Append(" Web = ?,");
					if (Web.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Web",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Web",SqlDbType.NVarChar)).Value=Web;

					paramCount++;
				}
				if (EMail!=null)
				{
					sql.Append(" EMail = ?,");
					if (EMail.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@EMail",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@EMail",SqlDbType.NVarChar)).Value=EMail;

					paramCount++;
				}
				if (Phone1!=null)
				{
					sql.Append(" Phone1 = ?,");
					if (Phone1.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Phone1",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Phone1",SqlDbType.NVarChar)).Value=Phone1;

					paramCount++;
				}
				if (Phone2!=null)
				{
					sql.Append(" Phone2 = ?,");
					if (Phone2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Phone2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Phone2",SqlDbType.NVarChar)).Value=Phone2;

					paramCount++;
				}
				if (Fax!=null)
				{
					sql.Append(" Fax = ?,");
					if (Fax.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Fax",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Fax",SqlDbType.NVarChar)).Value=Fax;

					paramCount++;
				}
				if (SubCity!=null)
				{
					sql.Append(" SubCity = ?,");
					if (SubCity.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@SubCity",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@SubCity",SqlDbType.NVarChar)).Value=SubCity;

					paramCount++;
				}
				if (CityID!=Int32.MinValue)
				{
					sql.Append(" CityID = ?,");
					if (CityID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@CityID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CityID",SqlDbType.Int)).Value=CityID;

					paramCount++;
				}
				if (CountryID!=Int32.MinValue)
				{
					sql.Append(" CountryID = ?,");
					if (CountryID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@CountryID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CountryID",SqlDbType.Int)).Value=CountryID;

					paramCount++;
				}
				if (Passive!=Int32.MinValue)
				{
					sql.Append(" Passive = ?,");
					if (Passive==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value=Passive;

					paramCount++;
				}
				if (EMail2!=null)
				{
					sql.Append(" EMail2 = ?,");
					if (EMail2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@EMail2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@EMail2",SqlDbType.NVarChar)).Value=EMail2;

					paramCount++;
				}
				if (ExtCode!=null)
				{
					sql.Append(" ExtCode = ?,");
					if (ExtCode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode",SqlDbType.NVarChar)).Value=ExtCode;

					paramCount++;
				}
				if (Barcode!=null)
				{
					sql.Append(" Barcode = ?,");
					if (Barcode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Barcode",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Barcode",SqlDbType.NVarChar)).Value=Barcode;

					paramCount++;
				}
				if (Gsm1!=null)
				{
					sql.Append(" Gsm1 = ?,");
					if (Gsm1.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm1",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm1",SqlDbType.NVarChar)).Value=Gsm1;

					paramCount++;
				}
				if (Gsm2!=null)
				{
					sql.Append(" Gsm2 = ?,");
					if (Gsm2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm2",SqlDbType.NVarChar)).Value=Gsm2;

					paramCount++;
				}
				// Float values are compared exactly against the sentinels, so only the exact
				// float.MinValue leaves the column out.
				if (Latitude!=float.MinValue)
				{
					sql.Append(" Latitude = ?,");
					if (Latitude==float.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Latitude",SqlDbType.Float)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Latitude",SqlDbType.Float)).Value=Latitude;

					paramCount++;
				}
				if (Longitude!=float.MinValue)
				{
					sql.Append(" Longitude = ?,");
					if (Longitude==float.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Longitude",SqlDbType.Float)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Longitude",SqlDbType.Float)).Value=Longitude;

					paramCount++;
				}

				// Drops the trailing comma of the last SET entry; with no entries it trims the
				// space after SET instead, and the statement is then built but not run.
				sql.Remove(sql.Length - 1, 1);
				sql.Append(WhereClause());

				cmd.CommandText=sql.ToString();
				// With paramCount zero nothing is sent to the database, yet AfterUpdate below
				// still fires.
				if (paramCount>0)
					cmd.ExecuteNonQuery();

				// Disposing and clearing here keeps the finally block from disposing the command a
				// second time on the normal path.
				cmd.Dispose();
				cmd=null;
			}
			finally
			{
				if (cmd!=null)
					cmd.Dispose();
			}

            // Runs only when the statement was built and executed without throwing, because it
            // sits after the try block rather than inside finally.
            if (AfterUpdate != null)
                AfterUpdate();
        }
	
        /// <summary>
        /// Builds "INSERT INTO tblAddress ( cols ) VALUES ( ?, ... )" from the same field tests as
        /// _Update, so columns left out take whatever default the table gives them.
        /// </summary>
        private static void _Insert()
        {
            if (BeforeInsert != null)
                BeforeInsert();

            StringBuilder sql;
			SqlCommonCommand cmd=null;
			int paramCount;

            sql = new StringBuilder(1000);

			try
			{
				cmd=clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType=CommandType.Text;

				// Column names and parameters are appended pairwise in the same order, which keeps
				// the "?" list below aligned with the parameters.
				sql.Append("INSERT INTO ");
				sql.Append(TableName);
				sql.Append(" (");
				paramCount=0;

				if (MainID!=Int32.MinValue)
				{
					sql.Append(" MainID,");
					if (MainID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@MainID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@MainID",SqlDbType.Int)).Value=MainID;

					paramCount++;
				}
				if (Address1!=null)
				{
					sql.Append(" Address1,");
					if (Address1.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Address1",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Address1",SqlDbType.NVarChar)).Value=Address1;

					paramCount++;
				}
				if (Address2!=null)
				{
					sql.Append(" Address2,");
					if (Address2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Address2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Address2",SqlDbType.NVarChar)).Value=Address2;

					paramCount++;
				}
				if (Contact!=null)
				{
					sql.Append(" Contact,");
					if (Contact.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Contact",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Contact",SqlDbType.NVarChar)).Value=Contact;

					paramCount++;
				}
				if (LanguageID!=Int32.MinValue)
				{
					sql.Append(" LanguageID,");
					if (LanguageID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@LanguageID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@LanguageID",SqlDbType.Int)).Value=LanguageID;

					paramCount++;
				}
				if (Street!=null)
				{
					sql.Append(" Street,");
					if (Street.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Street",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Street",SqlDbType.NVarChar)).Value=Street;

					paramCount++;
				}
				if (AppNo!=null)
				{
					sql.Append(" AppNo,");
					if (AppNo.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@AppNo",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@AppNo",SqlDbType.NVarChar)).Value=AppNo;

					paramCount++;
				}
				if (District!=null)
				{
					sql.Append(" District,");
					if (District.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@District",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@District",SqlDbType.NVarChar)).Value=District;

					paramCount++;
				}
				if (Quarter!=null)
				{
					sql.Append(" Quarter,");
					if (Quarter.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Quarter",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Quarter",SqlDbType.NVarChar)).Value=Quarter;

					paramCount++;
				}
				if (Web!=null)
				{
					sql.Append(" Web,");
					if (Web.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Web",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Web",SqlDbType.NVarChar)).Value=Web;

					paramCount++;
				}
				if (EMail!=null)
				{
					sql.Append(" EMail,");
					if (EMail.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@EMail",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@EMail",SqlDbType.NVarChar)).Value=EMail;

					paramCount++;
				}
				if (Phone1!=null)
				{
					sql.Append(" Phone1,");
					if (Phone1.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Phone1",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Phone1",SqlDbType.NVarChar)).Value=Phone1;

					paramCount++;
				}
				if (Phone2!=null)
				{
					sql.Append(" Phone2,");
					if (Phone2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Phone2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Phone2",SqlDbType.NVarChar)).Value=Phone2;

					paramCount++;
				}
				if (Fax!=null)
				{
					sql.Append(" Fax,");
					if (Fax.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Fax",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Fax",SqlDbType.NVarChar)).Value=Fax;

					paramCount++;
				}
				if (SubCity!=null)
				{
					sql.Append(" SubCity,");
					if (SubCity.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@SubCity",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@SubCity",SqlDbType.NVarChar)).Value=SubCity;

					paramCount++;
				}
				if (CityID!=Int32.MinValue)
				{
					sql.Append(" CityID,");
					if (CityID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@CityID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CityID",SqlDbType.Int)).Value=CityID;

					paramCount++;
				}
				if (CountryID!=Int32.MinValue)
				{
					sql.Append(" CountryID,");
					if (CountryID==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@CountryID",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@CountryID",SqlDbType.Int)).Value=CountryID;

					paramCount++;
				}
				if (Passive!=Int32.MinValue)
				{
					sql.Append(" Passive,");
					if (Passive==int.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value=Passive;

					paramCount++;
				}
				if (EMail2!=null)
				{
					sql.Append(" EMail2,");
					if (EMail2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@EMail2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@EMail2",SqlDbType.NVarChar)).Value=EMail2;

					paramCount++;
				}
				if (ExtCode!=null)
				{
					sql.Append(" ExtCode,");
					if (ExtCode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@ExtCode",SqlDbType.NVarChar)).Value=ExtCode;

					paramCount++;
				}
				if (Barcode!=null)
				{
					sql.Append(" Barcode,");
					if (Barcode.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Barcode",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Barcode",SqlDbType.NVarChar)).Value=Barcode;

					paramCount++;
				}
				if (Gsm1!=null)
				{
					sql.Append(" Gsm1,");
					if (Gsm1.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm1",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm1",SqlDbType.NVarChar)).Value=Gsm1;

					paramCount++;
				}
				if (Gsm2!=null)
				{
					sql.Append(" Gsm2,");
					if (Gsm2.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm2",SqlDbType.NVarChar)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Gsm2",SqlDbType.NVarChar)).Value=Gsm2;

					paramCount++;
				}
				if (Latitude!=float.MinValue)
				{
					sql.Append(" Latitude,");
					if (Latitude==float.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Latitude",SqlDbType.Float)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Latitude",SqlDbType.Float)).Value=Latitude;

					paramCount++;
				}
				if (Longitude!=float.MinValue)
				{
					sql.Append(" Longitude,");
					if (Longitude==float.MaxValue)
						cmd.Parameters.Add(new SqlCommonParameter("@Longitude",SqlDbType.Float)).Value=DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommonParameter("@Longitude",SqlDbType.Float)).Value=Longitude;

					paramCount++;
				}

				// Removes the comma after the last column name before closing the column list.
				sql.Remove(sql.Length - 1, 1);
				sql.Append(") VALUES (");

				// One "?" per included column: with MainID, Address1 and CityID set, paramCount is
				// 3 and the text becomes "VALUES (?,?,?,".
				for (int i=0;i<paramCount;i++)
					sql.Append("?,");
		
				// Drops the final comma so the example above ends as "VALUES (?,?,?)".
				sql.Remove(sql.Length - 1, 1);
				sql.Append(")");

				cmd.CommandText=sql.ToString();
				// When no field qualified, the text is malformed but never executed, and
				// AfterInsert still fires.
				if (paramCount>0)
					cmd.ExecuteNonQuery();

				cmd.Dispose();
				cmd=null;
			}
			finally
			{
				if (cmd!=null)
					cmd.Dispose();
			}

            // Like AfterUpdate, this only runs if the insert completed without an exception.
            if (AfterInsert != null)
                AfterInsert();
        }

        /// <summary>
        /// Shared by Delete, Update and _Update; it is not used by _Insert, whose statement has no
        /// filter.
        /// </summary>
        public static string WhereClause()
        {
            // The override fully replaces the default, so it must itself keep count, update and
            // delete aimed at the same rows.
            if (WhereClauseOverride != null)
                return WhereClauseOverride();

            // The constant true term lets each condition start with AND; with MainID 42 the result
            // is " WHERE 1 = 1 AND MainID = 42", and an Int32.MinValue MainID is written into the
            // text as its negative number.
            string sql = " WHERE 1 = 1";
            sql += " AND MainID = " + MainID.ToString();
            return sql;
        }
    }
}
