/*
 * Applies one text command to tblInstoreActivityType, deleting a row or writing it as an insert or
 * update. Process calls Parse to fill the static ID, Name and Passive fields from the command
 * string, then chooses Delete or Update. Update counts rows with a matching ID and hands off to
 * _Update or _Insert. Each of these statements ends with WhereClause, which reads the static ID,
 * so a Parse has to precede them. Static hooks can run code before and after parsing, updating and
 * inserting, or replace the WHERE clause.
 */
using bravaNia.Utils;
using bravaNia.SqlCommon;

using System;
using System.Text;


namespace bravaNia.DB
{
internal class DBInstoreActivityType
{
	/// <summary>
	/// Each hook is optional and invoked only when non-null. After hooks run only if the preceding
	/// work completed without an exception.
	/// </summary>
	public static DBEventHandler BeforeParse = null;
	public static DBEventHandler AfterParse = null;
	public static DBEventHandler BeforeUpdate = null;
	public static DBEventHandler AfterUpdate = null;	
	public static DBEventHandler BeforeInsert = null;
	public static DBEventHandler AfterInsert = null;
	/// <summary>
	/// Replaces the generated WHERE text entirely, so the handler must begin its string with a
	/// space and WHERE.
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
	private static String TableName = "tblInstoreActivityType";
	
	/// Static constructor
	static DBInstoreActivityType()
	{	
		// Adds Process to the command table under 830, which happens only when the type is first
		// touched. Process deletes when the last digit of the number it receives is 2, so 832
		// deletes and 830 upserts.
		Commands.Table.Add(830, new DBProcessEventHandler(Process));
	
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
		// Called before the fields change, so the handler sees the prior values.
		if (BeforeParse != null)
			BeforeParse();
		
		StringTokenizer tempTokenizer = new StringTokenizer(parseString);	   
		
		// Token order is fixed: an int ID, a Name string, then an int Passive.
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
			// Deletes the row whose Id equals the parsed ID, unless WhereClauseOverride is set.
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
			// Null or 0 means no matching row, so _Insert runs; any positive count runs _Update.
			object scalar = SqlComm.ExecuteScalar();
			// Disposed and nulled before the next command is created, so the finally block has
			// nothing left to dispose.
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
			
			// int.MinValue omits the column and int.MaxValue stores DBNull. For Name, null omits
			// it and the text null, in any case, stores DBNull.
			if (DBInstoreActivityType.ID != int.MinValue)
			{	
				// Each SET entry is paired with a parameter added right after it, which keeps the
				// unnamed placeholders in order.
				builder.Append(" ID = ?,");
				if (DBInstoreActivityType.ID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBInstoreActivityType.ID;
				updCount++;
			}
			if (DBInstoreActivityType.Name != null)
			{	
				builder.Append(" Name = ?,");
				if (DBInstoreActivityType.Name.ToLower().Equals("null"))
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBInstoreActivityType.Name;
				updCount++;
			}
			if (DBInstoreActivityType.Passive != int.MinValue)
			{	
				builder.Append(" Passive = ?,");
				if (DBInstoreActivityType.Passive == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBInstoreActivityType.Passive;
				updCount++;
			}
			

			
			// Removes the comma after the last SET entry.
			builder.Remove(builder.Length -1 , 1); // removes last ","
			
			builder.Append(DBInstoreActivityType.WhereClause());

			SqlComm.CommandText = builder.ToString();
			// Skipped when no column was kept; AfterUpdate still runs afterwards.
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
			
			// Mirrors the skip and DBNull rules of _Update, with insCount counting the columns
			// kept.
			if (DBInstoreActivityType.ID != int.MinValue)
			{
				builder.Append(" ID,");
				if (DBInstoreActivityType.ID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = DBInstoreActivityType.ID;
				insCount++;
			}
			if (DBInstoreActivityType.Name != null)
			{
				builder.Append(" Name,");
				if (DBInstoreActivityType.Name.ToLower().Equals("null"))
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = DBInstoreActivityType.Name;
				insCount++;
			}
			if (DBInstoreActivityType.Passive != int.MinValue)
			{
				builder.Append(" Passive,");
				if (DBInstoreActivityType.Passive == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBInstoreActivityType.Passive;
				insCount++;
			}
			

			
			builder.Remove(builder.Length -1 , 1); // removes last ","
			builder.Append(") VALUES (");
			// Emits one placeholder per kept column; two kept columns give VALUES (?,?) after the
			// trim.
			for (int i = 0; i < insCount; i++)
				builder.Append("?,");
			
			builder.Remove(builder.Length -1 , 1); // removes last ","
			builder.Append(")");

			SqlComm.CommandText = builder.ToString();
			// No statement runs when every field was skipped, but AfterInsert is still called.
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
		// When there is no override, ID is concatenated into the text, so ID 12 yields " WHERE  Id
		// = 12".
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
