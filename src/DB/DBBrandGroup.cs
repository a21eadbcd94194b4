/*
 * Keeps one tblBrandGroup record in static fields and applies it to the database. A command string
 * registered under number 1720 is tokenized into those fields, and then the matching row is either
 * deleted or upserted. The upsert counts the matching rows first and then runs either an UPDATE or
 * an INSERT built from whichever fields are present. Every step reads the same static fields and
 * the same where clause, so Parse must run before Delete or Update. Optional hooks run around
 * parsing, updating and inserting, and WhereClauseOverride can replace the default row selection.
 */
using System;
using System.Data;
using System.Text;


using bravaNia.SqlCommon;

using bravaNia.Utils;

namespace  bravaNia.DB
 {
	class DBBrandGroup
    {
        //************ Constructor ***************

        static DBBrandGroup()
        {
                    // The static constructor runs once, before the class is first used, so every
                    // hook starts unset and must be attached by outside code afterwards.
                    BeforeParse = null;
            AfterParse = null;
            BeforeUpdate = null;
            AfterUpdate = null;
            BeforeInsert = null;
            AfterInsert = null;
            WhereClauseOverride = null;
	        // Process is only registered once something touches this class and triggers the static
	        // constructor.
	        Commands.Table.Add( 1720, new DBProcessEventHandler( Process ) );
	    }

        //************ Methods ***************

#region Protocol functions
        /// <summary>
        /// Protocol dispatcher for tblBrandGroup.
        /// </summary>
        public static void Process( int CommandNo, string parseString )
		{
			Parse( parseString );
			// Only the last digit of the command number picks the action: for example 1722
			// deletes, while 1720 or 1721 upserts.
			if( CommandNo % 10 == 2 ) {
				Delete();
			}
			else {
				Update();
			}
		}
#endregion

#region Parse function
        /// <summary>
        /// BeforeParse runs before any field is overwritten; AfterParse runs after all four fields
        /// are set, so it can adjust them before Delete or Update reads them.
        /// </summary>
        public static DBEventHandler BeforeParse;
		public static DBEventHandler AfterParse;

        /// <summary>
        /// Parser for tblBrandGroup   records.
        /// </summary>
        public static void Parse( string parseString )
		{
			if( BeforeParse != null ) {
				BeforeParse(); }
			
			StringTokenizer tok;

			// Tokens are read in the fixed order ID, ManufacturerId, Name, Passive, so the sender
			// must use the same order. Later, int.MinValue in an int field means "leave this
			// column out" and int.MaxValue means "write NULL".
			tok = new StringTokenizer( parseString );		
            ID = tok.NextInt();
            ManufacturerId = tok.NextInt();
            Name = tok.Next();
            Passive = tok.NextInt();

			if( AfterParse != null ) {
				AfterParse(); }

        }
#endregion

#region Delete functions
        /// <summary>
        /// Deletes every row the where clause selects, by default the rows whose Id equals the
        /// parsed ID. No hooks run around a delete.
        /// </summary>
        public static void Delete() 
		{
            SqlCommonCommand sqlCmd = null; 
            try
            {
                sqlCmd = clsDB.self.sqlConnection.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;

                StringBuilder sqlStr = new StringBuilder(500);
                sqlStr.Append("DELETE FROM ");
                sqlStr.Append( TableName );
                sqlStr.Append( WhereClause() );

                sqlCmd.CommandText = sqlStr.ToString();
                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
		}
        #endregion

#region Update functions
        /// <summary>
        /// BeforeUpdate and BeforeInsert run before the SQL is built, so changes they make to the
        /// fields are what gets written. The After hooks run only if the command finished without
        /// throwing.
        /// </summary>
        public static DBEventHandler BeforeUpdate;
		public static DBEventHandler AfterUpdate;
		public static DBEventHandler BeforeInsert;
		public static DBEventHandler AfterInsert;

        /// <summary>
        /// Update DB if record exist, otherwise creates a new record.
        /// </summary>
        public static void Update() 
		{

            // The row count uses the same where clause as the later UPDATE, so the
            // UPDATE-or-INSERT choice matches the rows that the UPDATE would touch.
            SqlCommonCommand sqlCmd = null; ;
            try
            {
                sqlCmd = clsDB.self.sqlConnection.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;

                StringBuilder sqlStr = new StringBuilder(100);
                sqlStr.Append("SELECT COUNT(*) FROM ");
                sqlStr.Append(TableName);
                sqlStr.Append(WhereClause());
                sqlCmd.CommandText = sqlStr.ToString();
                Object obj = sqlCmd.ExecuteScalar();
                // The count command is disposed and nulled here so that finally does not dispose
                // it a second time; _Update and _Insert each create their own command.
                sqlCmd.Dispose();
                sqlCmd = null;

                // A null or zero count leads to an insert. For example, ID 42 with no row where Id
                // = 42 gives a count of 0, so _Insert runs.
                if (obj != null && int.Parse(obj.ToString()) > 0)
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
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
		}



        /// <summary>
        /// Placeholders are positional question marks, so parameters must be added in the same
        /// order as their "?" marks appear in the SET list.
        /// </summary>
        static private void _Update() 
		{
            if( BeforeUpdate != null ) BeforeUpdate();

            StringBuilder sqlStr = new StringBuilder(1000);
            SqlCommonCommand sqlCmd = null;
            try
            {
                sqlCmd = clsDB.self.sqlConnection.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;

                //Build the SQL string
                sqlStr.Append("UPDATE ");
                sqlStr.Append(TableName);
                sqlStr.Append(" SET ");

                //Loop through the fields and add the ones to update
                int paramCount = 0;
                if (ID != int.MinValue)
                {
                    sqlStr.Append(" ID = ?,");
                    // For example, ID = int.MaxValue writes NULL into the ID column, while ID =
                    // int.MinValue leaves the column out of the SET list.
                    if (ID == int.MaxValue)
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

                    paramCount++;

                }

                
                if (ManufacturerId != int.MinValue)
                {
                    sqlStr.Append(" ManufacturerId = ?,");
                    if (ManufacturerId == int.MaxValue)
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = ManufacturerId;

                    paramCount++;

                }

                if (Name != null)
                {
                    sqlStr.Append(" Name = ?,");
                    // Any casing of the text "null" (for example "NULL" or "Null") stores a
                    // database NULL instead of the text. Only a null string leaves the column out.
                    if (Name.ToLower().Equals("null"))
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;

                    paramCount++;

                }

                
                if (Passive != int.MinValue)
                {
                    sqlStr.Append(" Passive = ?,");
                    if (Passive == int.MaxValue)
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

                    paramCount++;

                }


                //Remove the trailing comma and add the WHERE 
                sqlStr.Remove(sqlStr.Length - 1, 1);
                // With only Name present and ID 5, the text becomes "UPDATE tblBrandGroup SET
                // Name = ? WHERE  Id = 5".
                sqlStr.Append(WhereClause());

                sqlCmd.CommandText = sqlStr.ToString();
                // When no field is present, the command text is still built but never executed.
                if (paramCount > 0)
                    sqlCmd.ExecuteNonQuery();
                // Disposing and nulling here keeps finally from disposing the command twice.
                sqlCmd.Dispose();
                sqlCmd = null;
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }

            if (AfterUpdate != null) AfterUpdate();
        }
        #endregion

#region Insert functions

        /// <summary>
        /// The column list and the VALUES list are built separately but use the same count, so each
        /// "?" lines up with one added parameter.
        /// </summary>
        static private void _Insert() 
		{
            if( BeforeInsert != null ) BeforeInsert();

            StringBuilder sqlStr = new StringBuilder(1000);
            SqlCommonCommand sqlCmd = null;
            try
            {
                sqlCmd = clsDB.self.sqlConnection.CreateCommand();
                sqlCmd.CommandType = CommandType.Text;

                //Build the SQL string
                sqlStr.Append("INSERT INTO ");
                sqlStr.Append(TableName);
                sqlStr.Append(" (");


                int paramCount = 0;

                // Unlike the UPDATE, the INSERT takes ID as a column value and uses no where
                // clause. An ID of int.MinValue leaves it out, and int.MaxValue inserts NULL.
                if (ID != int.MinValue)
                { 
                    sqlStr.Append(" ID,");
                    if (ID == int.MaxValue)
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

                    paramCount++;
                }

                if (ManufacturerId != int.MinValue)
                { 
                    sqlStr.Append(" ManufacturerId,");
                    if (ManufacturerId == int.MaxValue)
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@ManufacturerId", SqlDbType.Int)).Value = ManufacturerId;

                    paramCount++;
                }

                if (Name != null)
                { 
                    sqlStr.Append(" Name,");
                    if (Name.ToLower().Equals("null"))
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;

                    paramCount++;
                }

                if (Passive != int.MinValue)
                { 
                    sqlStr.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
                    else
                        sqlCmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

                    paramCount++;
                }


                sqlStr.Remove(sqlStr.Length - 1, 1);
                sqlStr.Append(") VALUES (");
                // Example: ID 5, Name "A", Passive 0, ManufacturerId int.MinValue gives "INSERT
                // INTO tblBrandGroup ( ID, Name, Passive) VALUES (?,?,?)".
                for (int i = 0; i < paramCount; i++)
                    sqlStr.Append("?,");

                //Remove the trailing comma add and the closing ) 
                sqlStr.Remove(sqlStr.Length - 1, 1);
                sqlStr.Append(")");

                sqlCmd.CommandText = sqlStr.ToString();
                // If no field is present, nothing is executed and no row is created, but
                // AfterInsert still runs.
                if (paramCount > 0)
                    sqlCmd.ExecuteNonQuery();
                sqlCmd.Dispose();
                sqlCmd = null;
            }
            finally
            {
                if (sqlCmd != null)
                    sqlCmd.Dispose();
            }
      
			if( AfterInsert != null ) AfterInsert();
		}
        #endregion

#region WhereClause
		/// <summary>
		/// A replacement clause is used by Delete, the row count and _Update alike. It must begin
		/// with a space, because it is appended straight after the table name.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride;
		public static string WhereClause()
		{
			if( WhereClauseOverride != null )
				return WhereClauseOverride();
			else
            {
                // The ID is put into the SQL as text rather than as a parameter. For example, ID
                // 42 gives " WHERE  Id = 42".
                return " WHERE  Id = " + ID + "";
            }
        }
        #endregion

#region Table Fields
        /// <summary> ID. </summary>
        public static int ID;  
        /// <summary> ManufacturerId. </summary>
        public static int ManufacturerId;  
        /// <summary> Name. </summary>
        public static string Name;  
        /// <summary> Passive. </summary>
        public static int Passive;
        #endregion

		/// <summary>
		/// This table name goes into every statement this class builds.
		/// </summary>
		private static String TableName = "tblBrandGroup";
	}
}
