/*
 * Keeps tblProductUnitindexBarcode in step with incoming commands; each row carries an ID, a
 * product id, a unit index, a barcode string and a Passive flag. Process feeds the token string to
 * Parse, which fills the static fields. It then deletes the row with that Id or hands off to
 * Update, which counts matches and either updates or inserts. The write statements include only
 * fields that hold a value: ints other than int.MinValue and a non-null Barcode, with int.MaxValue
 * or the text "null" stored as NULL. All methods share the one set of static fields.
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
	internal class DBProductUnitindexBarcode
	{

		/// <summary>
		/// BeforeParse fires while the fields still hold the previous values, and AfterParse fires
		/// once all five tokens are read.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		/// <summary>
		/// BeforeUpdate and BeforeInsert come before the fields are read into SQL; AfterUpdate and
		/// AfterInsert are skipped if an exception escapes.
		/// </summary>
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;


		/// <summary>
		/// If set, its return value is the entire filter for Delete, the count and _Update, while
		/// _Insert never uses it; it is appended without a separator, so it needs a leading space.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

        /// <summary>
        /// Barcode is the only string field, and null leaves it out, while the int fields use
        /// int.MinValue for that.
        /// </summary>
        public static int ID;
        public static int ProductId;
        public static int Unitindex;
        public static string Barcode=null;
        public static int Passive;
		

		/// <summary>
		/// Runs once before first use, fixes the table name and adds Process to Commands.Table with
		/// the key 1030.
		/// </summary>
		static DBProductUnitindexBarcode()
		{
            TableName = "tblProductUnitindexBarcode";

			Commands.Table.Add(1030, new DBProcessEventHandler(Process));
		}

		/// <summary>
		///	DBMObile komutlarını çalıştırır
		/// </summary>
		/// <param name="CommandNo">komut numarası (1,11,2,22...)</param>
		/// <param name="parseString">komut parametreleri</param>
		public static void Process(int CommandNo, string parseString)
		{
			// Process gets no values other than this string, so every later step depends on the
			// fields set here.
			Parse(parseString);

			
				// A last digit of 2, as in 12 or 22, deletes; any other last digit writes.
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

			// Reads in the order ID, ProductId, Unitindex, Barcode, Passive; a sender using a
			// different order would fill the wrong fields.
			StringTokenizer st = new StringTokenizer( parseString );			
			ID=st.NextInt();
            ProductId=st.NextInt();
            Unitindex=st.NextInt();
            Barcode=st.Next();
            Passive=st.NextInt();

			

			if( AfterParse != null )
			{
				AfterParse();
			}
		}
        		
		/// <summary>
		/// tblProductUnitindexBarcode kaydını siler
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
				// The default filter removes the row whose Id equals ID.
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
                // The count under the same filter decides between insert and update.
                Object o = myCommand.ExecuteScalar();
                myCommand.Dispose();
                myCommand = null;

                // If o is null or 0, the row is inserted; above 0, all matching rows are updated.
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

				// Columns and parameters are added in step, and the '?' marks are positional, so
				// their order must stay aligned.
				int paramCount = 0;
			
				if (ID != int.MinValue)
				{
					sb.Append(" ID = ?,");

					if (ID == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int))).Value = ID;

					paramCount++;
				}
			
				if (ProductId != int.MinValue)
				{
					sb.Append(" ProductId = ?,");

					if (ProductId == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@ProductId", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@ProductId", SqlDbType.Int))).Value = ProductId;

					paramCount++;
				}

                if (Unitindex != int.MinValue)
                {
                    sb.Append(" Unitindex = ?,");

                    if (Unitindex == int.MaxValue)
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Unitindex", SqlDbType.Int))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Unitindex", SqlDbType.Int))).Value = Unitindex;

                    paramCount++;
                }

                if (Barcode != null)
                {
                    sb.Append(" Barcode = ?,");

                    // The comparison ignores case, so "NULL" or "Null" also store DBNull instead
                    // of the text.
                    if (Barcode.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Barcode", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Barcode", SqlDbType.NVarChar))).Value = Barcode;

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
				
			 
				// Removes the last comma; with no columns, the space after SET goes instead and
				// execution is skipped.
				sb.Remove(sb.Length-1,1);//remove ','

				sb.Append(WhereClause());
			
			

				myCommand.CommandText = sb.ToString();

				// Nothing to set means no statement runs, but AfterUpdate still does.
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

				// Each included field adds a name and a parameter, and paramCount then yields as
				// many '?' marks; with only ID, Barcode and Passive set, there are three.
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
			
				if (ProductId != int.MinValue)
				{
					sb.Append(" ProductId,");

					if (ProductId == int.MaxValue)
						(myCommand.Parameters.Add(new SqlCommonParameter("@ProductId", SqlDbType.Int))).Value = DBNull.Value;
					else
						(myCommand.Parameters.Add(new SqlCommonParameter("@ProductId", SqlDbType.Int))).Value = ProductId;

					paramCount++;
				}

                if (Unitindex != int.MinValue)
                {
                    sb.Append(" Unitindex,");

                    if (Unitindex == int.MaxValue)
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Unitindex", SqlDbType.Int))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Unitindex", SqlDbType.Int))).Value = Unitindex;

                    paramCount++;
                }

                if (Barcode != null)
                {
                    sb.Append(" Barcode,");

                    if (Barcode.ToLower().Equals("null"))
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Barcode", SqlDbType.NVarChar))).Value = DBNull.Value;
                    else
                        (myCommand.Parameters.Add(new SqlCommonParameter("@Barcode", SqlDbType.NVarChar))).Value = Barcode;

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
				
			

				sb.Remove(sb.Length-1,1);//remove delimiter
			
				sb.Append(") VALUES (");
			
				// Emits paramCount '?' marks, and the comma after the last one is removed next.
				for (int i=0;i<paramCount;i++)
				{
					sb.Append("?,");
				}
			
				sb.Remove(sb.Length-1,1);//remove delimiter

				sb.Append(")");
			
				myCommand.CommandText = sb.ToString();

				// No INSERT runs when no field was included.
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
			
			// Runs only after a normal exit from the try block.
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

			if( WhereClauseOverride != null )
				return WhereClauseOverride();

			
			// ID 15 produces " WHERE  Id = 15", with the number written into the text.
			string s = " WHERE " +
						" Id = " + ID + "" ;
			


			return s;      
		}



        #region private

        /// <summary>
        /// Assigned in the static constructor and shared by all statement builders.
        /// </summary>
        private static string TableName;

        


        #endregion
	}
}
