/*
 * Applies one text-encoded record to the tblCampaignConflict table. Process parses a token string
 * into the static fields, then either deletes the matching row or upserts it. The static fields
 * act as one shared record buffer, so every step after Parse reads whatever the latest Parse
 * stored: the hooks, WhereClause, _Update and _Insert. Update counts the rows that match
 * WhereClause and calls _Update when at least one exists, otherwise _Insert. Each integer field
 * uses int.MinValue to mean leave the column out and int.MaxValue to mean write NULL; any other
 * value is sent as a parameter.
 */
using System;
using System.Data;
using bravaNia.SqlCommon;
namespace bravaNia.DB 
{
#pragma warning disable 108,114
	class DBCampaignConflict 
	{
		
		/// <summary>
		/// Optional callbacks that take no arguments and run around parsing, updating and
		/// inserting. They can read or change the static fields, so a Before hook that edits a
		/// field changes what gets written. Delete invokes none of them.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		
		
		/// <summary>
		/// When set, its return value replaces the whole default clause. It must therefore supply
		/// the WHERE keyword and a leading space, because it is appended directly after the table
		/// name.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		
		/// <summary>
		/// Row key used by the default WhereClause. It is also written as a column like the other
		/// integer fields: int.MinValue omits it from the SET and column lists, and int.MaxValue
		/// sends NULL.
		/// </summary>
		public static int ID;
		
		public static int CampaignOverallID;
		
		public static int CampaignOveritemID;
		
		public static int CampaignPrommotionID;
		
		public static int Passive;
		
		public static int Priority;
		
		public static int CampaignConflictGroupID;
		
		public static int CampaignID;
		
		/// <summary>
		/// Set once by the static constructor and concatenated into every statement.
		/// </summary>
		static string TableName;

		//
		// Constructor
		//
		static DBCampaignConflict()
		{
			// A static constructor runs once, before the first access to any static member, so
			// Process is added to Commands.Table under 1350 only after something first touches
			// this class.
			TableName = "tblCampaignConflict";
			
			//register command
			Commands.Table.Add(1350, new DBProcessEventHandler(Process));
		}
		
		/// <summary>
		/// Dispatches on the last decimal digit of CommandNo: 1352 % 10 is 2 and deletes, while
		/// 1350 or 1351 upserts. Parse always runs first, so Delete matches on the freshly parsed
		/// ID.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			
			if (CommandNo % 10 == 2)
			{
				Delete();
			}
			else
			{
				Update();
			}
		}
		
		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();
			
			// Tokens are read strictly in column order, so the sender must emit exactly these
			// eight integers in this sequence; a shifted token lands in the wrong field.
			Utils.StringTokenizer st = new Utils.StringTokenizer(parseString);
			
			// ID
			ID = st.NextInt();
			// CampaignOverallID
			CampaignOverallID = st.NextInt();
			// CampaignOveritemID
			CampaignOveritemID = st.NextInt();
			// CampaignPrommotionID
			CampaignPrommotionID = st.NextInt();
			// Passive
			Passive = st.NextInt();
			// Priority
			Priority = st.NextInt();
			// CampaignConflictGroupID
			CampaignConflictGroupID = st.NextInt();
			// CampaignID
			CampaignID = st.NextInt();
			
			if (AfterParse != null)
				AfterParse();
		}
		
		public static void Delete()
		{
			SqlCommonCommand command = null;
			try
			{
				
				// Deletes every row matching WhereClause, by default the row with the parsed ID.
				// The finally block disposes the command even when execution throws.
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = System.Data.CommandType.Text;
				System.Text.StringBuilder sb = new System.Text.StringBuilder(500);
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());
				
				command.CommandText = sb.ToString();
				
				command.ExecuteNonQuery();
			}
			finally
			{
				if (command != null)
					command.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommonCommand command = null;
			try
			{	
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = System.Data.CommandType.Text;
				
				//-- build where clause
				System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
				// Counts matching rows only to choose between UPDATE and INSERT; the count and the
				// later write run as separate statements.
				sb.Append("SELECT COUNT(*) FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());
				
				command.CommandText = sb.ToString();
				
				// detemine update or insert
				object objRetCount = command.ExecuteScalar();
				// Disposed and nulled here so the finally block does not dispose it a second time.
				// The _Update or _Insert call that follows creates its own command.
				command.Dispose();
				command = null;
				
				// The scalar is converted through its string form, so any numeric type returned
				// for COUNT(*) is accepted. A null result or a zero count falls through to
				// _Insert; a count of 1 for Id = 7 selects _Update.
				if (objRetCount != null && Int32.Parse(objRetCount.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (command != null)
					command.Dispose();
			}
		}

		private static void _Update()
		{
			// Runs before the command is built, so any change the hook makes to the fields shows
			// up in the SET list and the WHERE clause.
			if (BeforeUpdate != null)
				BeforeUpdate();
			
			System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
			SqlCommonCommand command = null;
			try
			{				
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = System.Data.CommandType.Text;
				
				sb.Append("UPDATE ");
				sb.Append(TableName);
				sb.Append(" SET ");
				
				// Counts the appended columns. Each column adds one ? placeholder and one
				// parameter in the same order, so the text and the parameter additions must stay
				// aligned block by block.
				int count = 0;
				// ID
				if (ID != int.MinValue)
				{
					// The key column is itself part of the SET list; with the default WHERE clause
					// it is written back with the same value it is matched on.
					sb.Append(" ID = ?,");
					if (ID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
					count++;
				}
				// CampaignOverallID
				if (CampaignOverallID != int.MinValue)
				{
					sb.Append(" CampaignOverallID = ?,");
					if (CampaignOverallID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignOverallID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignOverallID", System.Data.SqlDbType.Int)).Value = CampaignOverallID;
					count++;
				}
				// CampaignOveritemID
				if (CampaignOveritemID != int.MinValue)
				{
					sb.Append(" CampaignOveritemID = ?,");
					if (CampaignOveritemID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignOveritemID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignOveritemID", System.Data.SqlDbType.Int)).Value = CampaignOveritemID;
					count++;
				}
				// CampaignPrommotionID
				if (CampaignPrommotionID != int.MinValue)
				{
					sb.Append(" CampaignPrommotionID = ?,");
					if (CampaignPrommotionID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignPrommotionID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignPrommotionID", System.Data.SqlDbType.Int)).Value = CampaignPrommotionID;
					count++;
				}
				// Passive
				if (Passive != int.MinValue)
				{
					sb.Append(" Passive = ?,");
					if (Passive == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
					count++;
				}
				// Priority
				if (Priority != int.MinValue)
				{
					sb.Append(" Priority = ?,");
					if (Priority == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = Priority;
					count++;
				}
				// CampaignConflictGroupID
				if (CampaignConflictGroupID != int.MinValue)
				{
					sb.Append(" CampaignConflictGroupID = ?,");
					if (CampaignConflictGroupID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignConflictGroupID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignConflictGroupID", System.Data.SqlDbType.Int)).Value = CampaignConflictGroupID;
					count++;
				}
				// CampaignID
				if (CampaignID != int.MinValue)
				{
					sb.Append(" CampaignID = ?,");
					if (CampaignID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignID", System.Data.SqlDbType.Int)).Value = CampaignID;
					count++;
				}
				
				
				//remove last comma
				sb.Remove(sb.Length - 1, 1);
				
				// where
				sb.Append(WhereClause());
				
				// With ID = 7, Passive = 1 and every other field at int.MinValue, the text is
				// "UPDATE tblCampaignConflict SET  ID = ?, Passive = ? WHERE  Id = 7", with
				// parameters 7 and 1.
				command.CommandText = sb.ToString();

				// When every field is int.MinValue, nothing is executed even though the text was
				// still built.
				if (count > 0)
					command.ExecuteNonQuery();
				command.Dispose();
				command = null;
			}
			finally
			{
				if (command != null)
					command.Dispose();
			}
			// Sits after the finally block, so it runs only when the update did not throw. It also
			// runs when count was zero and nothing was sent.
			if (AfterUpdate != null)
				AfterUpdate();
		}
		
		private static void _Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert();
			System.Text.StringBuilder sb = new System.Text.StringBuilder(1000);
			SqlCommonCommand command = null;
			try
			{				
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = System.Data.CommandType.Text;
				sb.Append("INSERT INTO ");
				sb.Append(TableName);
				sb.Append(" (");
				
				int count = 0;
				// ID
				if (ID != int.MinValue)
				{
					sb.Append(" ID,");
					if (ID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;
					count++;
				}
				// CampaignOverallID
				if (CampaignOverallID != int.MinValue)
				{
					sb.Append(" CampaignOverallID,");
					if (CampaignOverallID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignOverallID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignOverallID", System.Data.SqlDbType.Int)).Value = CampaignOverallID;
					count++;
				}
				// CampaignOveritemID
				if (CampaignOveritemID != int.MinValue)
				{
					sb.Append(" CampaignOveritemID,");
					if (CampaignOveritemID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignOveritemID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignOveritemID", System.Data.SqlDbType.Int)).Value = CampaignOveritemID;
					count++;
				}
				// CampaignPrommotionID
				if (CampaignPrommotionID != int.MinValue)
				{
					sb.Append(" CampaignPrommotionID,");
					if (CampaignPrommotionID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignPrommotionID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignPrommotionID", System.Data.SqlDbType.Int)).Value = CampaignPrommotionID;
					count++;
				}
				// Passive
				if (Passive != int.MinValue)
				{
					sb.Append(" Passive,");
					if (Passive == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;
					count++;
				}
				// Priority
				if (Priority != int.MinValue)
				{
					sb.Append(" Priority,");
					if (Priority == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Priority", System.Data.SqlDbType.Int)).Value = Priority;
					count++;
				}
				// CampaignConflictGroupID
				if (CampaignConflictGroupID != int.MinValue)
				{
					sb.Append(" CampaignConflictGroupID,");
					if (CampaignConflictGroupID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignConflictGroupID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignConflictGroupID", System.Data.SqlDbType.Int)).Value = CampaignConflictGroupID;
					count++;
				}
				// CampaignID
				if (CampaignID != int.MinValue)
				{
					sb.Append(" CampaignID,");
					if (CampaignID == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CampaignID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CampaignID", System.Data.SqlDbType.Int)).Value = CampaignID;
					count++;
				}
				
				
				//remove last comma
				sb.Remove(sb.Length - 1, 1);
				
				// build values
				sb.Append(") VALUES (");
				// Adds one placeholder per column collected above: for count 2 this appends
				// "?,?,", which the next step trims to "?,?".
				for (int i = 0; i < count; i++)
					sb.Append("?,");
				
				// remove last comma
				sb.Remove(sb.Length - 1, 1);
				
				sb.Append(")");
				
				// With ID = 7, Priority = int.MaxValue and the rest at int.MinValue, the text is
				// "INSERT INTO tblCampaignConflict ( ID, Priority) VALUES (?,?)", with parameters
				// 7 and DBNull.
				command.CommandText = sb.ToString();
				
				if (count > 0)
					command.ExecuteNonQuery();
				
				command.Dispose();
				command = null;
			}
			finally
			{
				if (command != null)
					command.Dispose();
			}
			// Like AfterUpdate, this is reached only if no exception escaped the insert.
			if (AfterInsert != null)
				AfterInsert();
		}
		
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			
			// The key is written into the text as a number: ID = 7 gives " WHERE  Id = 7", and an
			// ID left at int.MinValue gives " WHERE  Id = -2147483648".
			string whereClause = 	" WHERE " +
				" Id = " + ID;
			return whereClause;
		}
		
	}//end class
#pragma warning restore 108,114
}
