/*
 * Applies one text command to tblCustomerGroups, whose rows are keyed by the pair CustomerID and
 * CustomerGroupID. Process passes the string to Parse, which fills three static int fields, then
 * calls Delete or Update. Update counts the rows matching both keys and calls _Update when one
 * exists and _Insert otherwise. All statements share the private WhereClause, which reads both
 * static keys, so Parse has to come first. The hook delegates run around parsing and writing, and
 * WhereClauseOverride can replace the key match.
 */
using bravaNia.Utils;
using bravaNia.SqlCommon;

using System;
using System.Text;


namespace bravaNia.DB
{
internal class DBCustomerCustomerGroup
{
	/// <summary>
	/// Optional hooks, each called only when non-null. An After hook is skipped if the step before
	/// it throws.
	/// </summary>
	public static DBEventHandler BeforeParse = null;
	public static DBEventHandler AfterParse = null;
	public static DBEventHandler BeforeUpdate = null;
	public static DBEventHandler AfterUpdate = null;	
	public static DBEventHandler BeforeInsert = null;
	public static DBEventHandler AfterInsert = null;
	/// <summary>
	/// Its result replaces the whole WHERE text, including the leading space and the WHERE keyword,
	/// so both key comparisons are dropped unless the handler writes them itself.
	/// </summary>
	public static WhereClauseHandler WhereClauseOverride = null;
	
	// Column CustomerID - Primary Key
	public static int					CustomerID;
	
	// Column CustomerGroupID - Primary Key
	public static int					CustomerGroupID;
	
	// Column Passive
	public static int					Passive;
	
	
	
	// Utility
	// -------
	/// Table Name
	private static String TableName = "tblCustomerGroups";
	
	/// Static constructor
	static DBCustomerCustomerGroup()
	{	
		// Registers Process under 70. The entry is added only once the type is first used, because
		// a static constructor runs then. Given 72, Process deletes because 72 % 10 == 2; given
		// 70, it upserts.
		Commands.Table.Add(70, new DBProcessEventHandler(Process));
	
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
		// Fires before tokenizing, so a handler sees the previous command's values.
		if (BeforeParse != null)
			BeforeParse();
		
		StringTokenizer tempTokenizer = new StringTokenizer(parseString);	   
		
		// All three tokens are read as ints in the fixed order CustomerID, CustomerGroupID,
		// Passive.
		CustomerID = tempTokenizer.NextInt();
		CustomerGroupID = tempTokenizer.NextInt();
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
			// Deletes only the rows matching both keys, unless an override supplies different
			// text.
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
			// A null result or a count of 0 sends the row to _Insert; any positive count sends it
			// to _Update.
			object scalar = SqlComm.ExecuteScalar();
			// Released before _Update or _Insert open their own command; nulling it keeps the
			// finally block from disposing it again.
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
			
			// Both key columns are also written into SET, with the same values WhereClause matches
			// on. int.MinValue leaves a column out and int.MaxValue writes DBNull.
			if (DBCustomerCustomerGroup.CustomerID != int.MinValue)
			{	
				// Placeholders are positional, so SET entries and parameters are added in step.
				builder.Append(" CustomerID = ?,");
				if (DBCustomerCustomerGroup.CustomerID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value = DBCustomerCustomerGroup.CustomerID;
				updCount++;
			}
			if (DBCustomerCustomerGroup.CustomerGroupID != int.MinValue)
			{	
				builder.Append(" CustomerGroupID = ?,");
				if (DBCustomerCustomerGroup.CustomerGroupID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", System.Data.SqlDbType.Int)).Value = DBCustomerCustomerGroup.CustomerGroupID;
				updCount++;
			}
			if (DBCustomerCustomerGroup.Passive != int.MinValue)
			{	
				builder.Append(" Passive = ?,");
				if (DBCustomerCustomerGroup.Passive == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBCustomerCustomerGroup.Passive;
				updCount++;
			}
			

			
			// Trims the comma after the final SET entry before the WHERE text is appended.
			builder.Remove(builder.Length -1 , 1); // removes last ","
			
			builder.Append(DBCustomerCustomerGroup.WhereClause());

			SqlComm.CommandText = builder.ToString();
			// When all three fields are int.MinValue, the statement is never executed, though
			// AfterUpdate still runs.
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
			
			// Uses the same int.MinValue skip and int.MaxValue DBNull rules as _Update; insCount
			// tracks the columns kept.
			if (DBCustomerCustomerGroup.CustomerID != int.MinValue)
			{
				builder.Append(" CustomerID,");
				if (DBCustomerCustomerGroup.CustomerID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value = DBCustomerCustomerGroup.CustomerID;
				insCount++;
			}
			if (DBCustomerCustomerGroup.CustomerGroupID != int.MinValue)
			{
				builder.Append(" CustomerGroupID,");
				if (DBCustomerCustomerGroup.CustomerGroupID == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", System.Data.SqlDbType.Int)).Value = DBCustomerCustomerGroup.CustomerGroupID;
				insCount++;
			}
			if (DBCustomerCustomerGroup.Passive != int.MinValue)
			{
				builder.Append(" Passive,");
				if (DBCustomerCustomerGroup.Passive == int.MaxValue)
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
				else
					SqlComm.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = DBCustomerCustomerGroup.Passive;
				insCount++;
			}
			

			
			builder.Remove(builder.Length -1 , 1); // removes last ","
			builder.Append(") VALUES (");
			// One placeholder per kept column: for all three columns the statement ends in VALUES
			// (?,?,?).
			for (int i = 0; i < insCount; i++)
				builder.Append("?,");
			
			builder.Remove(builder.Length -1 , 1); // removes last ","
			builder.Append(")");

			SqlComm.CommandText = builder.ToString();
			// With no column kept, nothing is inserted, but AfterInsert is still invoked.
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
	
	/// This private method is called to create the
	/// correct where clause for the SELECT, UPDATE and DELETE command
	private static String WhereClause()
	{
		// An override bypasses both key comparisons below.
		if (WhereClauseOverride != null)
			return WhereClauseOverride();
		
		String sWhereClause;
		// Starting with 1 = 1 lets each key be appended with a leading AND. With CustomerID 5 and
		// CustomerGroupID 9 the result is " WHERE 1 = 1 AND CustomerID = 5 AND CustomerGroupID =
		// 9".
		sWhereClause = " WHERE 1 = 1";
		
		// Primary Key
		sWhereClause += " AND CustomerID = " + CustomerID;
		
		// Primary Key
		sWhereClause += " AND CustomerGroupID = " + CustomerGroupID;
		
		
		// return it
		return sWhereClause; 
	}
	
}
}
