/*
 * Applies one text command to the CampaignRuleDetailCalculationType table, either deleting a row
 * or inserting or updating it. Process hands the command string to Parse, which fills the static
 * ID, Name and Passive fields, then calls Delete or Update. Update counts the matching rows and
 * routes to _Update or _Insert. Every statement takes its WHERE text from WhereClause, which reads
 * the same static ID, so Parse must run before any of them. The static hook delegates let outside
 * code run around parsing and writing, or replace the WHERE clause.
 */
using bravaNia.Utils;
using bravaNia.SqlCommon;

using System;
using System.Text;


namespace bravaNia.DB
{
internal class DBCampaignRuleDetailCalculationType
{
	/// <summary>
	/// Optional hooks, each invoked with no arguments and only when non-null. An After hook is
	/// reached only if the work before it did not throw.
	/// </summary>
	public static DBEventHandler BeforeParse = null;
	public static DBEventHandler AfterParse = null;
	public static DBEventHandler BeforeUpdate = null;
	public static DBEventHandler AfterUpdate = null;	
	public static DBEventHandler BeforeInsert = null;
	public static DBEventHandler AfterInsert = null;
	/// <summary>
	/// When set, its return value replaces the whole WHERE text, so it must supply its own leading
	/// space and WHERE keyword.
	/// </summary>
	public static WhereClauseHandler WhereClauseOverride = null;
	
	// Column ID - Primary Key
	public static int					ID;
	
	// Column Name
	public static string					Name;
	
	// Column Passive
	public static int					Passive;
	
	
	
	// Utility
	// -------
	/// Table Name
	private static String TableName = "CampaignRuleDetailCalculationType";
	
	/// Static constructor
	static DBCampaignRuleDetailCalculationType()
	{	
		// Registers Process under 1980; this happens only when the runtime first touches the type,
		// because that is when a static constructor runs. Process deletes when the number it
		// receives ends in 2: a caller passing 1982 gets Delete, since 1982 % 10 == 2, while 1980
		// gets an upsert.
		Commands.Table.Add(1980, new DBProcessEventHandler(Process));
	
	}
	
	/// Process
	public static void Process(int CommandNo, string parseString)
	{
		// Parse
		Parse(parseString);

		// Delete ?
		if (CommandNo % 10 == 2)
			// Delete
			Delete();
		// Update it
		else
			// Update it if possible!
			Update();
	}	

	/// Parse the table
	public static void Parse(string parseString)
	{
		// Runs before tokenizing, so a handler still sees the field values left by the previous
		// command.
		if (BeforeParse != null)
			BeforeParse();
		
		StringTokenizer tempTokenizer = new StringTokenizer(parseString);	   
		
		// Tokens are consumed in the fixed order ID, Name, Passive, so the incoming string must
		// list them in that order.
		ID = tempTokenizer.NextInt();
		Name = tempTokenizer.Next();
		Passive = tempTokenizer.NextInt();
		
		if (AfterParse != null)
			AfterParse();		
	}
	
	/// Delete from table
	public static void Delete()
	{
		SqlCommonCommand   SqlComm = null;
		
		try
		{
		
			SqlComm = clsDB.self.sqlConnection.CreateCommand();
			SqlComm.CommandType = System.Data.CommandType.Text;

			StringBuilder builder = new StringBuilder(500);
			builder.Append("DELETE FROM ");
			builder.Append(TableName);
			// Removes every row matching WhereClause; without an override that is the row whose Id
			// equals the parsed ID.
			builder.Append(WhereClause());
			SqlComm.CommandText = builder.ToString();
			SqlComm.ExecuteNonQuery();
						
		}
		finally
		{
			if(SqlComm != null)
				SqlComm.Dispose();
		}
	}
	
	/// Update the table or insert the data if not in the table
	public static void Update()
	{
		SqlCommonCommand   SqlComm = null;
		
		try
		{
			bool toUpdate = false;
			
			SqlComm = clsDB.self.sqlConnection.CreateCommand();
			SqlComm.CommandType = System.Data.CommandType.Text;
			
			StringBuilder builder = new StringBuilder(100);
			
			builder.Append("SELECT COUNT(*) FROM ");
			builder.Append(TableName);
			builder.Append(WhereClause());	
			
			SqlComm.CommandText = builder.ToString();
			// The count decides the branch: a null result or a count of 0 leads to _Insert,
			// anything above 0 leads to _Update.
			object scalar = SqlComm.ExecuteScalar();
			// Disposed and nulled here, before _Update or _Insert create their own commands, so
			// the finally block does not dispose it a second time.
			SqlComm.Dispose(); SqlComm = null;

			if(scalar != null && int.Parse(scalar.ToString()) > 0)
				toUpdate = true;
			
		
			if(toUpdate == true)
				_Update();
			else
			    _Insert();
		}
		finally
		{
			if(SqlComm != null)
				SqlComm.Dispose();
		}
	}
	
	/// Update the table
	private static void _Update()
	{
		if (BeforeUpdate != null)
			BeforeUpdate();
		
		StringBuilder builder = new StringBuilder(1000);
		SqlCommonCommand   SqlComm = null;
		
		try
		{
			SqlComm = clsDB.self.sqlConnection.CreateCommand();
			SqlComm.CommandType = System.Data.CommandType.Text;
			
			builder.Append("UPDATE ");
			builder.Append(TableName);
			builder.Append(" SET ");
			
			int updCount = 0;
			
			// int.MinValue leaves the column out of the SET list, int.MaxValue is written as
			// DBNull, and any other value is bound unchanged. Name follows the same pattern: null
			// skips it, and the text null in any letter case writes DBNull.
			if (DBCampaignRuleDetailCalculationType.ID != int.MinValue)
			{	
				// The placeholders carry no names, so SET entries and parameters must be appended
				// in the same order.
				builder.Append(" ID = ?,");
				if (DBCampaignRuleDetailCalculationType.ID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBCampaignRuleDetailCalculationType.ID;
				updCount++;
			}
			if (DBCampaignRuleDetailCalculationType.Name != null)
			{	
				builder.Append(" Name = ?,");
				if (DBCampaignRuleDetailCalculationType.Name.ToLower().Equals("null"))
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBCampaignRuleDetailCalculationType.Name;
				updCount++;
			}
			if (DBCampaignRuleDetailCalculationType.Passive != int.MinValue)
			{	
				builder.Append(" Passive = ?,");
				if (DBCampaignRuleDetailCalculationType.Passive == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBCampaignRuleDetailCalculationType.Passive;
				updCount++;
			}
			

			
			// Drops the comma after the last SET entry, so " Name = ?, Passive = ?," ends as "
			// Name = ?, Passive = ?" before the WHERE text is added.
			builder.Remove(builder.Length -1 , 1); // removes last ","
			
			builder.Append(DBCampaignRuleDetailCalculationType.WhereClause());

			SqlComm.CommandText = builder.ToString();
			// With no column kept, the text is built but never executed, and AfterUpdate still
			// fires below.
			if(updCount > 0)
				SqlComm.ExecuteNonQuery();
			
			SqlComm.Dispose(); SqlComm = null;
		}
		finally
		{
			if(SqlComm != null)
				SqlComm.Dispose();
		}			

		if (AfterUpdate != null)
			AfterUpdate();
	}

	/// Insert new values into the table
	private static void _Insert()
	{
		if (BeforeInsert != null)
			BeforeInsert();
		
		StringBuilder builder = new StringBuilder(1000);
		builder.Append("INSERT INTO ");
		builder.Append(TableName);
		builder.Append(" (");
		
		SqlCommonCommand   SqlComm = null;
		
		try
		{			
			SqlComm = clsDB.self.sqlConnection.CreateCommand();
			SqlComm.CommandType = System.Data.CommandType.Text;
			
			int insCount = 0;
			
			// Same skip and DBNull rules as in _Update; insCount counts the columns kept.
			if (DBCampaignRuleDetailCalculationType.ID != int.MinValue)
			{
				builder.Append(" ID,");
				if (DBCampaignRuleDetailCalculationType.ID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBCampaignRuleDetailCalculationType.ID;
				insCount++;
			}
			if (DBCampaignRuleDetailCalculationType.Name != null)
			{
				builder.Append(" Name,");
				if (DBCampaignRuleDetailCalculationType.Name.ToLower().Equals("null"))
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBCampaignRuleDetailCalculationType.Name;
				insCount++;
			}
			if (DBCampaignRuleDetailCalculationType.Passive != int.MinValue)
			{
				builder.Append(" Passive,");
				if (DBCampaignRuleDetailCalculationType.Passive == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBCampaignRuleDetailCalculationType.Passive;
				insCount++;
			}
			

			
			builder.Remove(builder.Length -1 , 1); // removes last ","
			builder.Append(") VALUES (");
			// Writes one placeholder per kept column: with three columns the list ends as VALUES
			// (?,?,?) after the trailing comma is removed.
			for (int i = 0; i < insCount; i++)
				builder.Append("?,");
			
			builder.Remove(builder.Length -1 , 1); // removes last ","
			builder.Append(")");

			SqlComm.CommandText = builder.ToString();
			// Nothing is run when every field was skipped, yet AfterInsert is still called.
			if(insCount > 0)
				SqlComm.ExecuteNonQuery();
			
			SqlComm.Dispose(); SqlComm = null;
		}
		finally
		{
			if(SqlComm != null)
				SqlComm.Dispose();
		}

		if (AfterInsert != null)
			AfterInsert();
	}
	
	/// This method is called to create the
	/// correct where clause for the SELECT, UPDATE and DELETE command
	public static String WhereClause()
	{
		// The override wins outright. Otherwise the parsed ID is written straight into the text,
		// so ID 7 gives " WHERE  Id = 7".
		if (WhereClauseOverride != null)
			return WhereClauseOverride();
		
		String sWhereClause;
		// Primary Key
		sWhereClause =  " WHERE  Id = "+ ID;
		
		// return it
		return sWhereClause; 
	}
	
}
}
