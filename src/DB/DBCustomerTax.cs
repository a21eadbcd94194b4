/*
 * Applies one parsed command to the tblCustomerTax table. Process takes a command number and a
 * token string, and Parse loads the tokens into static fields. The command number then decides
 * between deleting the matching row and writing it. A write first counts the rows that match
 * WhereClause, then runs either an UPDATE or an INSERT whose column list holds only the fields
 * that carry a value. All state is in static fields, so Parse must run before Delete or Update,
 * and each call sees whatever the last Parse or hook left there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using System.Windows.Forms;

namespace bravaNia.DB
{
	internal class DBCustomerTax
	{

		/// <summary>
		/// BeforeParse runs before the tokens overwrite the fields and AfterParse runs after, so
		/// only AfterParse can adjust freshly parsed values.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		/// <summary>
		/// BeforeUpdate and BeforeInsert run before any field is read into the statement, so they
		/// can still change values; the After hooks run only when no exception escaped, even if
		/// nothing was written.
		/// </summary>
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;


		/// <summary>
		/// When set, its string replaces the whole generated filter for Delete, the row count in
		/// Update and _Update, but not _Insert; it is appended right after the table name, so it
		/// needs its own leading space and WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Row values shared by every method. Int fields holding int.MinValue and string fields
        /// holding null are left out of the statement; int.MaxValue, and the text "null" in any
        /// letter case, are written as database NULL.
        /// </summary>
        public static int MainID;
        public static string OfficeName=null;
        public static string OfficeNo=null;
        public static string TaxNo=null;
        public static int Passive;
        public static string TcNo=null;
		

		/// <summary>
		/// Runs once, before the class is first used; it sets the table name that every statement
		/// reads and registers Process in Commands.Table under the key 100.
		/// </summary>
		static DBCustomerTax()
		{
            TableName = "tblCustomerTax";

			Commands.Table.Add(100, new DBProcessEventHandler(Process));
		}

		/// <summary>
		///	DBMObile komutlarını çalıştırır
		/// </summary>
		/// <param name="CommandNo">komut numarası (1,11,2,22...)</param>
		/// <param name="parseString">komut parametreleri</param>
		public static void Process(int CommandNo, string parseString)
		{
			// Parse must come first, because Delete and Update build their SQL from the static
			// fields it fills.
			Parse(parseString);

			
				// Only the last digit decides: 2 and 22 give 2 and delete, while 1 and 11 give 1
				// and go to Update, which inserts or updates.
				if ((CommandNo % 10) == 2)
					Delete();
				else
					Update();
		
		}
	
		/// <summary>
		/// DBMObile tarafından gelen parametreleri ayrıştırır ve statik alanlara set eder
		/// </summary>
		public static void Parse( string parseString )
		{
			if( BeforeParse != null )
			{
				BeforeParse();
			}

			// Tokens are read in a fixed order (MainID, OfficeName, OfficeNo, TaxNo, Passive,
			// TcNo), so the sender's string must list them in that order.
			StringTokenizer st = new StringTokenizer( parseString );			
			MainID=st.NextInt();
            OfficeName=st.Next();
            OfficeNo=st.Next();
            TaxNo=st.Next();
            Passive=st.NextInt();
            TcNo=st.Next();
			

			if( AfterParse != null )
			{
				AfterParse();
			}
		}
        		
		/// <summary>
		/// tblCustomerTax kaydını siler
		/// </summary>
		public static void Delete()
		{		
			// Starts as null so the finally block disposes it only if CreateCommand got that far.
			SqlCommonCommand myCommand = null;
			try
			{
				myCommand = clsDB.self.sqlConnection.CreateCommand() as SqlCommonCommand;
				myCommand.CommandType = CommandType.Text;
					
				StringBuilder sb = new StringBuilder(500);			
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				// With the default clause, every row with the current MainID is deleted.
				sb.Append(WhereClause());
				myCommand.CommandText = sb.ToString();
				myCommand.ExecuteNonQuery();

			}
			finally
			{
				if (myCommand != null)
					myCommand.Dispose();
			}
		}
        


        public static void Update()
        {
            SqlCommonCommand myCommand = null;
            try
            {
                myCommand=clsDB.self.sqlConnection.CreateCommand() as SqlCommonCommand;
                myCommand.CommandType=CommandType.Text;

                // Counts the rows that match the same filter, to choose between UPDATE and INSERT.
                StringBuilder sb=new StringBuilder(100);
                sb.Append("SELECT COUNT(*) FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                myCommand.CommandText=sb.ToString();
                Object o = myCommand.ExecuteScalar();
                // The count command is disposed and nulled before the write, so the finally block
                // does not dispose it twice and the write gets its own command.
                myCommand.Dispose();
                myCommand = null;

                // A null result or a count of 0 leads to _Insert; any count above 0, such as 3,
                // leads to _Update, which then changes every matching row.
                if (o != null && int.Parse(o.ToString()) > 0)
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
                if (myCommand!=null)
                    myCommand.Dispose();

            }
        }



    private static void _Update()
    {
        if( BeforeUpdate != null )
			{
				BeforeUpdate();
			}
			
		StringBuilder sb = new StringBuilder(1000);

		SqlCommonCommand myCommand = null;
			
		try
			{

				
			
				myCommand = clsDB.self.sqlConnection.CreateCommand() as SqlCommonCommand;
				myCommand.CommandType = CommandType.Text;
				sb.Append("UPDATE ");
				sb.Append(TableName);
			
				sb.Append(" SET ");

				// The placeholders are positional '?' marks, so each Parameters.Add must stay in
				// the same order as its column text.
				int paramCount = 0;
			
				// MainID also goes into SET with the same value WhereClause filters on: MainID 42
				// gives "MainID = ?" bound to 42.
				if (MainID != int.MinValue)
				{
					sb.Append(" MainID = ?,");

					if (MainID == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int))).Value = MainID;

					paramCount++;
				}

                if (OfficeName != null)
                {
                    sb.Append(" OfficeName = ?,");

                    // ToLower makes "NULL", "Null" and "null" all store DBNull rather than the
                    // text.
                    if (OfficeName.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeName", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeName", SqlDbType.NVarChar))).Value = OfficeName;

                    paramCount++;
                }

                if (OfficeNo != null)
                {
                    sb.Append(" OfficeNo = ?,");

                    if (OfficeNo.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeNo", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeNo", SqlDbType.NVarChar))).Value = OfficeNo;

                    paramCount++;
                }

                if (TaxNo != null)
                {
                    sb.Append(" TaxNo = ?,");

                    if (TaxNo.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TaxNo", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TaxNo", SqlDbType.NVarChar))).Value = TaxNo;

                    paramCount++;
                }

				if (Passive != int.MinValue)
				{
					sb.Append(" Passive = ?,");

					if (Passive == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int))).Value = Passive;

					paramCount++;
				}

                if (TcNo != null)
                {
                    sb.Append(" TcNo = ?,");

                    if (TcNo.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TcNo", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TcNo", SqlDbType.NVarChar))).Value = TcNo;

                    paramCount++;
                }
				
			 
				// Drops the trailing comma of the last column; if no column was added it drops the
				// space after SET instead, and the statement is then skipped below.
				sb.Remove(sb.Length-1,1);//remove ','

				sb.Append(WhereClause());
			
			

				myCommand.CommandText = sb.ToString();

				// With no columns there is nothing to set, so no statement runs, yet AfterUpdate
				// is still called.
				if( paramCount > 0 )
					myCommand.ExecuteNonQuery();

				myCommand.Dispose();
                myCommand = null;
			
			}
			finally
			{
				if (myCommand != null)
					myCommand.Dispose();
			}
			
			if( AfterUpdate != null )
			{
				AfterUpdate();
			}
		
		
		}


        private static void _Insert()
        {
            if( BeforeInsert != null )
			{
				BeforeInsert();
			}
			
		StringBuilder sb = new StringBuilder(1000);

		SqlCommonCommand myCommand = null;
			
		try
			{

				
			
				myCommand = clsDB.self.sqlConnection.CreateCommand() as SqlCommonCommand;
				myCommand.CommandType = CommandType.Text;
				sb.Append("INSERT INTO ");
				sb.Append(TableName);
			
				sb.Append(" (");

				// Each included field adds a column name and one parameter, and paramCount later
				// yields as many '?' marks; all six fields give six columns.
				int paramCount = 0;
			
				if (MainID != int.MinValue)
				{
					sb.Append(" MainID,");

					if (MainID == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@MainID", SqlDbType.Int))).Value = MainID;

					paramCount++;
				}

                if (OfficeName != null)
                {
                    sb.Append(" OfficeName,");

                    if (OfficeName.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeName", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeName", SqlDbType.NVarChar))).Value = OfficeName;

                    paramCount++;
                }

                if (OfficeNo != null)
                {
                    sb.Append(" OfficeNo,");

                    if (OfficeNo.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeNo", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@OfficeNo", SqlDbType.NVarChar))).Value = OfficeNo;

                    paramCount++;
                }

                if (TaxNo != null)
                {
                    sb.Append(" TaxNo,");

                    if (TaxNo.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TaxNo", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TaxNo", SqlDbType.NVarChar))).Value = TaxNo;

                    paramCount++;
                }

				if (Passive != int.MinValue)
				{
					sb.Append(" Passive,");

					if (Passive == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int))).Value = Passive;

					paramCount++;
				}

                if (TcNo != null)
                {
                    sb.Append(" TcNo,");

                    if (TcNo.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TcNo", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@TcNo", SqlDbType.NVarChar))).Value = TcNo;

                    paramCount++;
                }
				

				// Strips the comma after the last column name before the closing parenthesis.
				sb.Remove(sb.Length-1,1);//remove delimiter
			
				sb.Append(") VALUES (");
			
				// One '?' per bound parameter keeps the VALUES list the same length as the column
				// list.
				for (int i=0;i<paramCount;i++)
				{
					sb.Append("?,");
				}
			
				sb.Remove(sb.Length-1,1);//remove delimiter

				sb.Append(")");
			
				myCommand.CommandText = sb.ToString();

				// An empty field set skips execution, but AfterInsert still runs.
				if( paramCount > 0 )
					myCommand.ExecuteNonQuery();
				myCommand.Dispose();
                myCommand = null;
			
			
			}
			finally
			{
				if (myCommand != null)
					myCommand.Dispose();
			}
			
			if( AfterInsert != null )
			{
				AfterInsert();
			}
		}
        


		/// <summary>
		///			DB e özgü where clause döndürür
		/// </summary>
		public static string WhereClause()
		{

			// An override wins completely, and none of the default filter is added.
			if( WhereClauseOverride != null )
				return WhereClauseOverride();

			
			// "1 = 1" lets the MainID condition start with AND; MainID 42 yields " WHERE 1 = 1 AND
			// MainID = 42", with the number written into the text rather than bound as a
			// parameter.
			string s = " WHERE 1 = 1" +
						"" + " AND MainID = " + MainID.ToString() + "";
			


			return s;      
		}



        #region private

        /// <summary>
        /// Set once in the static constructor and read by every statement builder.
        /// </summary>
        private static string TableName;

        


        #endregion
	}
}
