/*
 * Applies one parsed command to tblInstoreFormHeading, a row of five integer fields keyed by ID.
 * Process parses the token string into static fields, then uses the last digit of the command
 * number to pick a path. It either deletes the row whose Id equals ID or calls Update, which
 * counts matching rows and runs _Update or _Insert. Those two build SQL with one positional
 * parameter per field that holds a value: int.MinValue is skipped and int.MaxValue is written as
 * NULL. Because the fields are shared statics, each Process call works on the values of the latest
 * Parse.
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
	internal class DBInstoreFormHeading
	{

		/// <summary>
		/// AfterParse is the first point where the fields hold the new tokens; BeforeParse still
		/// sees the previous command's values.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		/// <summary>
		/// Before hooks run ahead of statement building and may still change the fields; After
		/// hooks run only if no exception escaped, even when nothing was written.
		/// </summary>
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;


		/// <summary>
		/// Replaces the Id filter for Delete, the count and _Update, but not _Insert; its text is
		/// appended straight after the table name, so it must start with a space and include WHERE.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// An int field equal to int.MinValue is left out of SET and INSERT, int.MaxValue stores
        /// NULL, and any other value is written as is.
        /// </summary>
        public static int ID;
        public static int InstoreFormId;
        public static int InstoreHeadingId;
        public static int displayOrder;
        public static int Passive;
		

		/// <summary>
		/// Runs once before first use: sets the table name and registers Process under the key 1480
		/// in Commands.Table.
		/// </summary>
		static DBInstoreFormHeading()
		{
            TableName = "tblInstoreFormHeading";

			Commands.Table.Add(1480, new DBProcessEventHandler(Process));
		}

		/// <summary>
		///	DBMObile komutlarını çalıştırır
		/// </summary>
		/// <param name="CommandNo">komut numarası (1,11,2,22...)</param>
		/// <param name="parseString">komut parametreleri</param>
		public static void Process(int CommandNo, string parseString)
		{
			// The fields must be filled before Delete or Update reads them.
			Parse(parseString);

			
				// For example, 22 % 10 = 2 deletes, while 21 % 10 = 1 goes to Update.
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

			// Five integers are read in this fixed order, and the sender must keep it.
			StringTokenizer st = new StringTokenizer( parseString );			
			ID=st.NextInt();
            InstoreFormId=st.NextInt();
            InstoreHeadingId=st.NextInt();
            displayOrder=st.NextInt();
            Passive=st.NextInt();

			

			if( AfterParse != null )
			{
				AfterParse();
			}
		}
        		
		/// <summary>
		/// tblInstoreFormHeading kaydını siler
		/// </summary>
		public static void Delete()
		{		
			SqlCommonCommand myCommand = null;
			try
			{
				myCommand = clsDB.self.sqlConnection.CreateCommand() as SqlCommonCommand;
				myCommand.CommandType = CommandType.Text;
					
				StringBuilder sb = new StringBuilder(500);			
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				// With the default clause, this deletes the rows whose Id equals the parsed ID.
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

                StringBuilder sb=new StringBuilder(100);
                sb.Append("SELECT COUNT(*) FROM ");
                sb.Append(TableName);
                sb.Append(WhereClause());
                myCommand.CommandText=sb.ToString();
                // The COUNT(*) of rows matching the filter picks the branch.
                Object o = myCommand.ExecuteScalar();
                // Disposed here so the write below uses a new command, and nulled so the finally
                // block skips it.
                myCommand.Dispose();
                myCommand = null;

                // Null or 0 inserts a new row; a count such as 1 updates all matching rows.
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

				// Positional '?' markers mean the order of Parameters.Add must follow the order of
				// the column text.
				int paramCount = 0;
			
				// ID is also written in SET, bound to the same value the default filter compares
				// against; ID 7 gives "ID = ?" bound to 7.
				if (ID != int.MinValue)
				{
					sb.Append(" ID = ?,");

					if (ID == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int))).Value = ID;

					paramCount++;
				}
			
				if (InstoreFormId != int.MinValue)
				{
					sb.Append(" InstoreFormId = ?,");

					if (InstoreFormId == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int))).Value = InstoreFormId;

					paramCount++;
				}

                if (InstoreHeadingId != int.MinValue)
                {
                    sb.Append(" InstoreHeadingId = ?,");

                    if (InstoreHeadingId == int.MaxValue)
                        (myCommand.Parameters.Add(new SqlCommonParameter("@InstoreHeadingId", SqlDbType.Int))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@InstoreHeadingId", SqlDbType.Int))).Value = InstoreHeadingId;

                    paramCount++;
                }

                if (displayOrder != int.MinValue)
                {
                    sb.Append(" displayOrder = ?,");

                    if (displayOrder == int.MaxValue)
                        (myCommand.Parameters.Add(new SqlCommonParameter("@displayOrder", SqlDbType.Int))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@displayOrder", SqlDbType.Int))).Value = displayOrder;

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
				
			 
				// Removes the last comma; with no columns it removes the space after SET, and the
				// statement is then not run.
				sb.Remove(sb.Length-1,1);//remove ','

				sb.Append(WhereClause());
			
			

				myCommand.CommandText = sb.ToString();

				// A zero count skips execution, but AfterUpdate below still fires.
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
			
			// Skipped when an exception leaves the try block.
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

				// Counts the included columns so the VALUES list gets a matching number of '?'
				// marks.
				int paramCount = 0;
			
				if (ID != int.MinValue)
				{
					sb.Append(" ID,");

					if (ID == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int))).Value = ID;

					paramCount++;
				}
			
				if (InstoreFormId != int.MinValue)
				{
					sb.Append(" InstoreFormId,");

					if (InstoreFormId == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@InstoreFormId", SqlDbType.Int))).Value = InstoreFormId;

					paramCount++;
				}

                if (InstoreHeadingId != int.MinValue)
                {
                    sb.Append(" InstoreHeadingId,");

                    if (InstoreHeadingId == int.MaxValue)
                        (myCommand.Parameters.Add(new SqlCommonParameter("@InstoreHeadingId", SqlDbType.Int))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@InstoreHeadingId", SqlDbType.Int))).Value = InstoreHeadingId;

                    paramCount++;
                }

                if (displayOrder != int.MinValue)
                {
                    sb.Append(" displayOrder,");

                    if (displayOrder == int.MaxValue)
                        (myCommand.Parameters.Add(new SqlCommonParameter("@displayOrder", SqlDbType.Int))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@displayOrder", SqlDbType.Int))).Value = displayOrder;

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
				
			

				// Drops the comma after the last column name.
				sb.Remove(sb.Length-1,1);//remove delimiter
			
				sb.Append(") VALUES (");
			
				// With all five fields set, this gives "?,?,?,?,?" after the trailing comma is
				// removed.
				for (int i=0;i<paramCount;i++)
				{
					sb.Append("?,");
				}
			
				sb.Remove(sb.Length-1,1);//remove delimiter

				sb.Append(")");
			
				myCommand.CommandText = sb.ToString();

				// No columns means no INSERT runs; AfterInsert still does.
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

			// An override returns its text unchanged, with none of the default filter.
			if( WhereClauseOverride != null )
				return WhereClauseOverride();

			
			// ID goes into the text as its decimal value, not as a parameter; ID 7 yields " WHERE
			// Id = 7", with the double space coming from the two joined literals.
			string s = " WHERE " +
						" Id = " + ID + "" ;
			


			return s;      
		}



        #region private

        /// <summary>
        /// Set by the static constructor; every statement reads it.
        /// </summary>
        private static string TableName;

        


        #endregion
	}
}
