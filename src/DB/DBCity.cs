/*
 * Applies one text command to the city table. Process takes a command number and a token string,
 * Parse loads the tokens into static fields, and then either Delete removes the matching row or
 * Update counts matching rows and hands off to _Update or _Insert. Every method reads the same
 * static fields, so one command's parse and write must finish before the next command is parsed.
 * Optional hooks run around parsing, updating and inserting, and WhereClauseOverride can replace
 * the row filter.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	///<summary>
	///This class represents tblCity Database Table
	///</summary>
	class DBCity
	{
		/// <summary>
		/// Optional callbacks, each called with no arguments only when not null; no hook runs
		/// around Delete.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
    public static DBEventHandler AfterParse = null;
    public static DBEventHandler BeforeUpdate = null;
    public static DBEventHandler AfterUpdate = null;
    public static DBEventHandler BeforeInsert = null;
    public static DBEventHandler AfterInsert = null;

    /// <summary>
    /// When set, its string replaces the whole default filter and is appended directly after the
    /// table name, so it must start with a space and carry its own WHERE keyword.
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
		///CountryID int
		///</summary>
		public static int CountryID;
		///<summary>
		///Passive int
		///</summary>
		public static int Passive;
		///<summary>
		///RegionId int
		///</summary>
		public static int RegionId;
    private static string TableName = "tblCity";

		///<summary>
		///DBCity Constructor
		///Also registers City Message P/Action at runtime.
		///</summary>
		static DBCity()
		{
			// A static constructor runs on first use of the class, so this routing exists only
			// after something has touched DBCity. callCommandAction rounds a number down to its
			// tens, so 20, 21 and 22 all reach Process. Hashtable.Add throws if key 20 is already
			// registered.
			Commands.Table.Add(20, 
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
			// The last digit picks the action: 22 gives 2 and deletes, while 20, 21 or any other
			// last digit goes to the insert-or-update path.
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
			// Tokens are read in fixed column order, so the sender must supply ID, Name,
			// CountryID, Passive and RegionId in exactly this sequence.
			ID = st.NextInt();
			Name = st.Next();
			CountryID = st.NextInt();
			Passive = st.NextInt();
			RegionId = st.NextInt();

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
        // With the default filter and ID 7 the text becomes "DELETE FROM tblCity WHERE  Id = 7".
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

		/// <summary>
		/// Acts as an upsert: it counts rows matching WhereClause and updates when at least one
		/// exists; otherwise it inserts, and a null scalar result counts as no row.
		/// </summary>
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
        // The count command is disposed and nulled before the write methods run, so the finally
        // block does not dispose it a second time.
        Cmd.Dispose(); Cmd = null;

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
		/// Writes only fields that carry a value: int.MinValue or a null Name leaves a column out,
		/// while int.MaxValue or a Name of "null" in any letter case stores a database NULL.
		/// Example: ID 5, Name "Rome", CountryID int.MinValue, Passive 0 and RegionId int.MaxValue
		/// give "UPDATE tblCity SET  ID = ?, Name = ?, Passive = ?, RegionId = ? WHERE  Id = 5"
		/// with values 5, "Rome", 0 and NULL.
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
					// Each placeholder and its parameter are added in the same block, so their
					// order matches; moving one without the other would pair values with the wrong
					// columns.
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
				
				if(CountryID != int.MinValue)
				{
					commandText.Append(" CountryID = ?,");
					if(CountryID == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@CountryID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@CountryID",System.Data.SqlDbType.Int)).Value = CountryID;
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
				
				if(RegionId != int.MinValue)
				{
					commandText.Append(" RegionId = ?,");
					if(RegionId == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@RegionId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@RegionId",System.Data.SqlDbType.Int)).Value = RegionId;
					FieldsSet++;
				}
				

				// Drops the comma after the last assignment; with no fields set it trims the space
				// after SET instead, but that text is never executed.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(WhereClause());

        Cmd.CommandText = commandText.ToString();

				// When no field was included nothing is executed, yet AfterUpdate is still called.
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

			// Sits outside the try block, so it runs only when the statement completed without
			// throwing.
			if (AfterUpdate != null)
				AfterUpdate();
		}

		/// <summary>
		/// Uses the same inclusion and NULL rules as _Update, listing the included columns and then
		/// one placeholder per counted field. Example: ID int.MinValue, Name "Rome", CountryID 3
		/// and the other two int.MinValue give "INSERT INTO tblCity ( Name, CountryID) VALUES
		/// (?,?)".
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
				
				if(CountryID != int.MinValue)
				{
          commandText.Append(" CountryID,");
					if(CountryID == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@CountryID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@CountryID",System.Data.SqlDbType.Int)).Value = CountryID;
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
				
				if(RegionId != int.MinValue)
				{
          commandText.Append(" RegionId,");
					if(RegionId == int.MaxValue)
            Cmd.Parameters.Add(new SqlCommonParameter("@RegionId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
            Cmd.Parameters.Add(new SqlCommonParameter("@RegionId",System.Data.SqlDbType.Int)).Value = RegionId;
					FieldsSet++;
				}
				

				commandText.Remove(commandText.Length -1,1);
        commandText.Append(") VALUES (" );
				
				// FieldsSet equals the number of parameters added above, which keeps the
				// placeholder count equal to the column count.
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

			if (AfterInsert != null)
				AfterInsert();
		}

		private static string WhereClause ()
    {
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			// ID is written into the text as a number, so by default a row is matched on Id alone
			// whatever the other fields hold.
			string stringRepresentation = " WHERE  Id = " + ID;
			return stringRepresentation;
		}
	}
}
