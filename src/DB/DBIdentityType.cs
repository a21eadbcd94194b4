/*
 * Applies one text command to the identity-type table. Process parses a token string into the
 * static fields ID, Name and Passive, then either deletes the matching row or counts it and
 * updates or inserts. The fields are shared by every method, so Parse must run directly before the
 * write for the same command. Hooks may run around parse, update and insert, and
 * WhereClauseOverride can swap the row filter.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	///<summary>
	///This class represents tblIDCard Database Table
	///</summary>
	class DBIdentityType
	{
		public static DBEventHandler BeforeParse = null;
    public static DBEventHandler AfterParse = null;
    public static DBEventHandler BeforeUpdate = null;
    public static DBEventHandler AfterUpdate = null;
    public static DBEventHandler BeforeInsert = null;
    public static DBEventHandler AfterInsert = null;

    /// <summary>
    /// Its result is appended right after the table name in the delete, count and update
    /// statements, so it must begin with a space and contain the full WHERE clause.
    /// </summary>
    public static WhereClauseHandler WhereClauseOverride = null;


		///<summary>
		///ID int Auto Incremental PrimaryKey
		///</summary>
		public static int ID;
		///<summary>
		///Name nvarchar
		///</summary>
		public static string Name;
		///<summary>
		///Passive int
		///</summary>
		public static int Passive;
    private static string TableName = "tblIDCard";

		///<summary>
		///DBIdentityType Constructor
		///Also registers IdentityType Message P/Action at runtime.
		///</summary>
		static DBIdentityType()
		{
			// Registered when the class is first used; callCommandAction strips the last digit of
			// a command number, so 450 through 459 reach Process. Hashtable.Add throws if 450 is
			// already registered.
			Commands.Table.Add(450, 
        new DBProcessEventHandler(Process));
		}

		///<summary>
		///P/Action that calls DB method according to CommandNo.
		///</summary>
		///<param name="parseString">
		///Parsable Action String sent from SCM3000G
		///</param>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// Only a last digit of 2 deletes; every other number in the range, such as 450 or 451,
			// goes through the count-then-write path in Update.
			if (CommandNo%10 == 2)
			{
				Delete();
				return;
			}
			Update(); 
		}

		///<summary>
		///It parses the P/Action String and sets public fields of this class.
		///</summary>
		///<param name="parseString">
		///Parsable Action String sent from SCM3000G
		///</param>
		public static void Parse(string parseString)
    {
			if (BeforeParse != null)
				BeforeParse();
			StringTokenizer st = new StringTokenizer(parseString);
			// Token order is fixed: ID, then Name, then Passive.
			ID = st.NextInt();
			Name = st.Next();
			Passive = st.NextInt();

			if (AfterParse != null)
				AfterParse();
		}


    public static void Delete()
    {
			SqlCommonCommand Cmd = null;
      try
      {
        Cmd = clsDB.self.sqlConnection.CreateCommand();
        Cmd.CommandType = CommandType.Text;

        StringBuilder commandText = new StringBuilder(500);

        commandText.Append("DELETE FROM " );
        commandText.Append(TableName );
        // With ID 3 the default text is "DELETE FROM tblIDCard WHERE  Id = 3"; no Before or After
        // hook runs for a delete.
        commandText.Append(WhereClause() );

        Cmd.CommandText = commandText.ToString();

			
        Cmd.ExecuteNonQuery();
      }
      finally
      {
        if (Cmd != null)
          Cmd.Dispose();
      }
		}

		public static void Update()
    {
      SqlCommonCommand Cmd = null;
      try
      {
        Cmd = clsDB.self.sqlConnection.CreateCommand();
        Cmd.CommandType = CommandType.Text;

        StringBuilder commandText = new StringBuilder(100);
        commandText.Append("SELECT COUNT(*) FROM " );
        commandText.Append(TableName );
        commandText.Append(WhereClause() );
        Cmd.CommandText = commandText.ToString();

        object rowCount = Cmd.ExecuteScalar();
        // Disposing and nulling here keeps the finally block from disposing the count command
        // again after _Update or _Insert return.
        Cmd.Dispose(); Cmd = null;

        // A count above zero updates the existing row; zero or a null result inserts a new one.
        if (rowCount != null && int.Parse(rowCount.ToString()) > 0)
          _Update();
        else
          _Insert();
      }
      finally
      {
        if (Cmd != null)
          Cmd.Dispose();
      }
		}

		/// <summary>
		/// Only fields holding a value are written: int.MinValue or a null Name skips the column,
		/// while int.MaxValue or a Name of "null" in any case stores NULL. With ID 3, Name
		/// "Passport" and Passive int.MinValue the text is "UPDATE tblIDCard SET  ID = ?, Name = ?
		/// WHERE  Id = 3".
		/// </summary>
		private static void _Update()
    {
			if (BeforeUpdate != null)
				BeforeUpdate();

			StringBuilder commandText = new StringBuilder(1000);
      SqlCommonCommand Cmd = null;
			try
			{
        Cmd = clsDB.self.sqlConnection.CreateCommand();
        Cmd.CommandType = CommandType.Text;

				commandText.Append("UPDATE "); 
				commandText.Append(TableName); 
				commandText.Append(" SET ");
				int FieldsSet = 0;

				if(ID != int.MinValue)
				{
					// The placeholder and its parameter are appended in step; keep that pairing
					// when adding or moving a column so the values line up with the placeholders.
					commandText.Append(" ID = ?,");
					if(ID == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					FieldsSet++;
				}
				
				if(Name != null)
				{
					commandText.Append(" Name = ?,");
					if(Name.ToLower().Equals("null"))
            Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = Name;
					FieldsSet++;
				}
				
				if(Passive != int.MinValue)
				{
					commandText.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					FieldsSet++;
				}
				

				// Removes the trailing comma of the last assignment.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(WhereClause());

        Cmd.CommandText = commandText.ToString();

				// Nothing runs when no field was included, but AfterUpdate is still called.
				if(FieldsSet > 0)
          Cmd.ExecuteNonQuery();

        Cmd.Dispose();
        Cmd = null;
			}
			finally
			{
        if (Cmd != null)
          Cmd.Dispose();
			}

			if (AfterUpdate != null)
				AfterUpdate();
		}

		/// <summary>
		/// Follows the inclusion rules of _Update. With ID int.MinValue, Name "Passport" and
		/// Passive 0 the text is "INSERT INTO tblIDCard ( Name, Passive) VALUES (?,?)".
		/// </summary>
		private static void _Insert()
    {
			if (BeforeInsert != null)
				BeforeInsert();

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand Cmd = null;
      try
      {
        Cmd= clsDB.self.sqlConnection.CreateCommand();
        Cmd.CommandType = CommandType.Text;

        commandText.Append("INSERT INTO ");
        commandText.Append(TableName );
        commandText.Append(" (");
				int FieldsSet = 0;

				if(ID != int.MinValue)
				{
          commandText.Append(" ID,");
					if(ID == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					FieldsSet++;
				}
				
				if(Name != null)
				{
          commandText.Append(" Name,");
					if(Name.ToLower().Equals("null"))
            Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@Name",System.Data.SqlDbType.NVarChar)).Value = Name;
					FieldsSet++;
				}
				
				if(Passive != int.MinValue)
				{
          commandText.Append(" Passive,");
					if(Passive == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					FieldsSet++;
				}
				
				
				commandText.Remove(commandText.Length -1,1);
        commandText.Append(") VALUES (" );
				
				// One placeholder per included column, counted by FieldsSet.
				for (int i = 0; i < FieldsSet; i++)
          commandText.Append("?,");  
				
				commandText.Remove(commandText.Length -1,1);
        commandText.Append(")");

        Cmd.CommandText = commandText.ToString();

				if (FieldsSet > 0)
					Cmd.ExecuteNonQuery();

        Cmd.Dispose();
        Cmd = null;
			}
			finally
			{
        if (Cmd != null)
          Cmd.Dispose();
			}

			// Reached only if the insert did not throw.
			if (AfterInsert != null)
				AfterInsert();
		}

		/// <summary>
		/// Public, so other code can read the filter that Delete and Update use; without an
		/// override it matches on Id only.
		/// </summary>
		public static string WhereClause ()
    {
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			string stringRepresentation = " WHERE  Id = " + ID;
			return stringRepresentation;
		}
	}
}
