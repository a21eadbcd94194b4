/*
 * Applies one text-encoded company record to tblCompany. Process parses a token string into the
 * static fields, then deletes the row matched by WhereClause or upserts it. The static fields form
 * one shared record that the hooks, WhereClause, _Update and _Insert all read after Parse fills
 * them. Update counts matching rows and picks _Update when any exist, otherwise _Insert. Integer
 * fields use int.MinValue to skip a column and int.MaxValue to write NULL. String fields are bound
 * as NVarChar: null skips the column, and the text "null" in any letter case writes NULL.
 */
using System;
using System.Data;
using bravaNia.SqlCommon;
namespace bravaNia.DB 
{
#pragma warning disable 108,114
	class DBCompany 
	{
		
		/// <summary>
		/// Optional no-argument callbacks around parsing, updating and inserting. A Before hook can
		/// adjust the static fields and thereby change the columns and values written. Delete calls
		/// none of them.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		
		
		/// <summary>
		/// When set, its result replaces the entire default clause, including " WHERE ". It is
		/// appended straight after the table name, so it needs its own leading space.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		
		/// <summary>
		/// Serves both as the key in the default WhereClause and as a written column, so
		/// int.MinValue leaves it out of SET and the insert column list, and int.MaxValue writes
		/// NULL.
		/// </summary>
		public static int Id;
		
		/// <summary>
		/// String fields follow a different convention from the integers: a null reference leaves
		/// the column out, the text "null" in any case writes NULL, and anything else, including an
		/// empty string, is stored as given.
		/// </summary>
		public static string No;
		
		public static string Name;
		
		public static string Title;
		
		public static int Passive;
		
		public static int ExtId;
		
		public static string ExtCode;
		
		public static int Type;
		
		public static int MappedCompanyId;
		
		public static int CityId;
		
		public static int ParentCompanyId;
		
		/// <summary>
		/// Assigned once in the static constructor and concatenated into every statement built
		/// here.
		/// </summary>
		static string TableName;

		//
		// Constructor
		//
		static DBCompany()
		{
			// Static constructors run once, before any static member is first used, so Process
			// joins Commands.Table under 400 only after something first touches this class.
			TableName = "tblCompany";
			
			//register command
			Commands.Table.Add(400, new DBProcessEventHandler(Process));
		}
		
		/// <summary>
		/// The last decimal digit of CommandNo selects the action: 402 % 10 is 2 and deletes, while
		/// 400 or 401 upserts. Parse runs first in both cases, so Delete matches on the new Id.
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
			
			// Eleven tokens are consumed in a fixed order, mixing NextInt for integer columns with
			// Next for text columns. A sender that skips or reorders one token shifts every later
			// field.
			Utils.StringTokenizer st = new Utils.StringTokenizer(parseString);
			
			// id
			Id = st.NextInt();
			// No
			No = st.Next();
			// Name
			Name = st.Next();
			// Title
			Title = st.Next();
			// Passive
			Passive = st.NextInt();
			// ExtId
			ExtId = st.NextInt();
			// ExtCode
			ExtCode = st.Next();
			// Type
			Type = st.NextInt();
			// MappedCompanyId
			MappedCompanyId = st.NextInt();
			// CityId
			CityId = st.NextInt();
			// ParentCompanyId
			ParentCompanyId = st.NextInt();
			
			if (AfterParse != null)
				AfterParse();
		}
		
		public static void Delete()
		{
			SqlCommonCommand command = null;
			try
			{
				
				// Removes all rows that WhereClause matches, by default the one with the parsed
				// Id. The command is released in finally even if execution throws.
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
				// This query only decides between UPDATE and INSERT; it runs as its own statement
				// before the write.
				sb.Append("SELECT COUNT(*) FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());
				
				command.CommandText = sb.ToString();
				
				// detemine update or insert
				object objRetCount = command.ExecuteScalar();
				// Released and nulled so the finally block skips it; _Update and _Insert each open
				// their own command.
				command.Dispose();
				command = null;
				
				// Going through ToString lets any numeric COUNT(*) result parse. A null or zero
				// result leads to _Insert, and a positive count to _Update.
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
			// Invoked before the SQL text is assembled, so field edits made by the hook are
			// reflected in both the SET list and the WHERE clause.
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
				
				// Each included column appends one "?" and adds one parameter in the same
				// sequence, which keeps placeholders and parameters paired by position.
				int count = 0;
				// Id
				if (Id != int.MinValue)
				{
					// Id appears in the SET list as well; under the default WHERE clause it is
					// rewritten with the value it is matched on.
					sb.Append(" Id = ?,");
					if (Id == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Id", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Id", System.Data.SqlDbType.Int)).Value = Id;
					count++;
				}
				// No
				if (No != null)
				{
					sb.Append(" No = ?,");
					// ToLower before Equals makes "NULL", "Null" and "null" all map to DBNull.
					// Only the whole value is compared, so "nullable" is still stored as text.
					if (No.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@No", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@No", System.Data.SqlDbType.NVarChar)).Value = No;
					count++;
				}
				// Name
				if (Name != null)
				{
					sb.Append(" Name = ?,");
					if (Name.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
					count++;
				}
				// Title
				if (Title != null)
				{
					sb.Append(" Title = ?,");
					if (Title.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@Title", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Title", System.Data.SqlDbType.NVarChar)).Value = Title;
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
				// ExtId
				if (ExtId != int.MinValue)
				{
					sb.Append(" ExtId = ?,");
					if (ExtId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ExtId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ExtId", System.Data.SqlDbType.Int)).Value = ExtId;
					count++;
				}
				// ExtCode
				if (ExtCode != null)
				{
					sb.Append(" ExtCode = ?,");
					if (ExtCode.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = ExtCode;
					count++;
				}
				// Type
				if (Type != int.MinValue)
				{
					sb.Append(" Type = ?,");
					if (Type == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
					count++;
				}
				// MappedCompanyId
				if (MappedCompanyId != int.MinValue)
				{
					sb.Append(" MappedCompanyId = ?,");
					if (MappedCompanyId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@MappedCompanyId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@MappedCompanyId", System.Data.SqlDbType.Int)).Value = MappedCompanyId;
					count++;
				}
				// CityId
				if (CityId != int.MinValue)
				{
					sb.Append(" CityId = ?,");
					if (CityId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CityId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CityId", System.Data.SqlDbType.Int)).Value = CityId;
					count++;
				}
				// ParentCompanyId
				if (ParentCompanyId != int.MinValue)
				{
					sb.Append(" ParentCompanyId = ?,");
					if (ParentCompanyId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ParentCompanyId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ParentCompanyId", System.Data.SqlDbType.Int)).Value = ParentCompanyId;
					count++;
				}
				
				
				//remove last comma
				sb.Remove(sb.Length - 1, 1);
				
				// where
				sb.Append(WhereClause());
				
				// With Id = 3, Name = "North", Title = "NULL", every other integer at int.MinValue
				// and every other string null, the text is "UPDATE tblCompany SET  Id = ?, Name =
				// ?, Title = ? WHERE  Id = 3", with parameters 3, "North" and DBNull.
				command.CommandText = sb.ToString();

				// Nothing is sent when every integer is int.MinValue and every string is null.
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
			// Placed after the finally block, so it fires only when no exception escaped. It still
			// fires when count was zero.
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
				
				// Counts the columns listed; the VALUES section later gets exactly this many
				// placeholders.
				int count = 0;
				// Id
				if (Id != int.MinValue)
				{
					sb.Append(" Id,");
					if (Id == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Id", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Id", System.Data.SqlDbType.Int)).Value = Id;
					count++;
				}
				// No
				if (No != null)
				{
					sb.Append(" No,");
					if (No.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@No", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@No", System.Data.SqlDbType.NVarChar)).Value = No;
					count++;
				}
				// Name
				if (Name != null)
				{
					sb.Append(" Name,");
					if (Name.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;
					count++;
				}
				// Title
				if (Title != null)
				{
					sb.Append(" Title,");
					if (Title.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@Title", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Title", System.Data.SqlDbType.NVarChar)).Value = Title;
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
				// ExtId
				if (ExtId != int.MinValue)
				{
					sb.Append(" ExtId,");
					if (ExtId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ExtId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ExtId", System.Data.SqlDbType.Int)).Value = ExtId;
					count++;
				}
				// ExtCode
				if (ExtCode != null)
				{
					sb.Append(" ExtCode,");
					if (ExtCode.ToLower().Equals("null"))
						command.Parameters.Add(new SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ExtCode", System.Data.SqlDbType.NVarChar)).Value = ExtCode;
					count++;
				}
				// Type
				if (Type != int.MinValue)
				{
					sb.Append(" Type,");
					if (Type == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@Type", System.Data.SqlDbType.Int)).Value = Type;
					count++;
				}
				// MappedCompanyId
				if (MappedCompanyId != int.MinValue)
				{
					sb.Append(" MappedCompanyId,");
					if (MappedCompanyId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@MappedCompanyId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@MappedCompanyId", System.Data.SqlDbType.Int)).Value = MappedCompanyId;
					count++;
				}
				// CityId
				if (CityId != int.MinValue)
				{
					sb.Append(" CityId,");
					if (CityId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@CityId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@CityId", System.Data.SqlDbType.Int)).Value = CityId;
					count++;
				}
				// ParentCompanyId
				if (ParentCompanyId != int.MinValue)
				{
					sb.Append(" ParentCompanyId,");
					if (ParentCompanyId == int.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ParentCompanyId", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@ParentCompanyId", System.Data.SqlDbType.Int)).Value = ParentCompanyId;
					count++;
				}
				
				
				//remove last comma
				sb.Remove(sb.Length - 1, 1);
				
				// build values
				sb.Append(") VALUES (");
				// Emits one "?," per listed column; for count 3 this is "?,?,?,", trimmed to
				// "?,?,?" by the following Remove.
				for (int i = 0; i < count; i++)
					sb.Append("?,");
				
				// remove last comma
				sb.Remove(sb.Length - 1, 1);
				
				sb.Append(")");
				
				// With Id = 3, No = "A1", CityId = int.MaxValue, the other integers at
				// int.MinValue and the other strings null, the text is "INSERT INTO tblCompany (
				// Id, No, CityId) VALUES (?,?,?)", with parameters 3, "A1" and DBNull.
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
			// Reached only if the insert completed without throwing, mirroring AfterUpdate.
			if (AfterInsert != null)
				AfterInsert();
		}
		
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			
			// Id is formatted into the text as a number, so Id = 3 yields " WHERE  Id = 3".
			string whereClause = 	" WHERE " +
				" Id = " + Id;
			return whereClause;
		}
		
	}//end class
#pragma warning restore 108,114
}
