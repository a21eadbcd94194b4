/*
 * Mirrors one row of tblCampaignRelation in static fields and writes it to the database on
 * request. Process is registered by the static constructor under command 1450. It fills the fields
 * through Parse, then either deletes the row or passes it to Update. Update counts the rows that
 * match WhereClause and hands off to _Update or _Insert. Both read the same shared static fields,
 * so one parse-and-write sequence must finish before the next begins. Optional delegates let other
 * code run before and after parsing, updating and inserting, or replace the row-matching
 * condition.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
namespace bravaNia.DB
{


	/// <summary>
	/// All members are static, so the class holds at most one row's values at any time.
	/// </summary>
	internal class DBCampaignRelation
	{
		#region BEFORE&AFTER EVENTS
		/// <summary>
		/// These hooks take no arguments and are each checked for null before use, so leaving one
		/// unset just skips it. The before and after pairs bracket Parse, _Update and _Insert. An
		/// after hook is not reached if the database call throws.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the default WHERE text entirely. The result is appended
		/// straight after the table name, so it must carry its own leading space and WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		#endregion

		#region DB FIELDS
		/// <summary>
		/// Int32.MinValue and DateTime.MinValue mark a field as absent, so _Update and _Insert
		/// leave its column out. Int32.MaxValue and DateTime.MaxValue write SQL NULL instead. Name
		/// uses null for absent and the text "null", in any letter case, for SQL NULL.
		/// </summary>
		public static int ID = Int32.MinValue;
		public static String Name = null;
		public static int CampaignId = Int32.MinValue;
		public static int ApplyCampaignId = Int32.MinValue;
		public static int Priority = Int32.MinValue;
		public static DateTime BeginDate = DateTime.MinValue;
		public static DateTime EndDate = DateTime.MinValue;
		public static int Passive = Int32.MinValue;
		#endregion

		private static string TableName = "tblCampaignRelation";

		static DBCampaignRelation() 
		{ 
			// This runs once, the first time the class is touched, and adds Process to the shared
			// command table under key 1450; until then no command is routed here.
			Commands.Table.Add(1450, new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, String parseString)
		{
			Parse(parseString);
			// The last decimal digit picks the action: 1452 ends in 2 and deletes, while 1450 or
			// 1451 fall through to the insert-or-update path.
			if(CommandNo % 10 == 2)
				Delete();
			else
				Update();
		}

		public static void Parse(String parseString)
		{
			if(BeforeParse != null) BeforeParse();

			// Tokens are read in a fixed order that must match the sender's field order, so adding
			// a column means adding a read here in the same position.
			StringTokenizer st = new StringTokenizer(parseString);
			ID = st.NextInt();
			Name = st.Next();
			CampaignId = st.NextInt();
			ApplyCampaignId = st.NextInt();
			Priority = st.NextInt();
			BeginDate = st.NextDateTime();
			EndDate = st.NextDateTime();
			Passive = st.NextInt();

			if(AfterParse != null) AfterParse();
		}

		public static void Delete()
		{
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder query = new StringBuilder(500);
				query.Append("DELETE FROM ");
				query.Append(TableName);
				// The row to delete is chosen only by WhereClause, so with the default clause ID
				// must have been parsed first.
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				StringBuilder query = new StringBuilder(100);
				query.Append("SELECT COUNT(*) FROM ");
				query.Append(TableName);
				query.Append(WhereClause());

				cmd.CommandText = query.ToString();
				// The count decides between changing an existing row and adding a new one. A null
				// result or a count of zero leads to an insert.
				Object o = cmd.ExecuteScalar();

				// The counting command is disposed and cleared before the write starts, so only
				// one command is live at a time and the finally block has nothing left to release
				// on the normal path.
				cmd.Dispose();
				cmd = null;
				if(o != null && Int32.Parse(o.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}


		private static void _Update()
		{
			if(BeforeUpdate != null) BeforeUpdate();
			StringBuilder query = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				query.Append("UPDATE ");
				query.Append(TableName);
				query.Append(" SET ");

				int updatesCount = 0;
				// Each present field appends a '?' placeholder and adds its parameter in the same
				// step. The placeholders are positional, so parameters must be added in exactly
				// the order their columns appear in the text.
				if(ID != Int32.MinValue) 
				{
					// ID is written back as well, normally with the same value that WhereClause
					// matches on.
					query.Append(" ID = ?,");
					if(ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					updatesCount++;
				}

				if(Name != null) 
				{
					query.Append(" Name = ?,");
					if(Name.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					updatesCount++;
				}

				if(CampaignId != Int32.MinValue) 
				{
					query.Append(" CampaignId = ?,");
					if(CampaignId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CampaignId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CampaignId", SqlDbType.Int)).Value = CampaignId;
					updatesCount++;
				}

				if(ApplyCampaignId != Int32.MinValue) 
				{
					query.Append(" ApplyCampaignId = ?,");
					if(ApplyCampaignId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ApplyCampaignId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ApplyCampaignId", SqlDbType.Int)).Value = ApplyCampaignId;
					updatesCount++;
				}

				if(Priority != Int32.MinValue) 
				{
					query.Append(" Priority = ?,");
					if(Priority == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Priority", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Priority", SqlDbType.Int)).Value = Priority;
					updatesCount++;
				}

				if(BeginDate != DateTime.MinValue) 
				{
					query.Append(" BeginDate = ?,");
					if(BeginDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
					updatesCount++;
				}

				if(EndDate != DateTime.MinValue) 
				{
					query.Append(" EndDate = ?,");
					if(EndDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
					updatesCount++;
				}

				if(Passive != Int32.MinValue) 
				{
					query.Append(" Passive = ?,");
					if(Passive == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					updatesCount++;
				}

				// Strips the trailing comma left by the last field. Trace with only ID 5 and Name
				// "A" present: the text becomes UPDATE tblCampaignRelation SET  ID = ?, Name = ?
				// WHERE  Id = 5, with two parameters.
				query.Remove(query.Length - 1, 1);
				query.Append(WhereClause());
				cmd.CommandText = query.ToString();
				// When no field is present nothing is executed, yet AfterUpdate still fires below.
				if(updatesCount > 0) cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
			if(AfterUpdate != null) AfterUpdate();
		}

		private static void _Insert()
		{
			if(BeforeInsert != null) BeforeInsert();
			StringBuilder query = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				query.Append("INSERT INTO ");
				query.Append(TableName);
				query.Append(" (");

				int updatesCount = 0;
				// Uses the same field checks as _Update, but here each field adds a column name
				// and its parameter, and updatesCount later sets how many placeholders are
				// written.
				if(ID != Int32.MinValue) 
				{
					query.Append(" ID,");
					if(ID == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					updatesCount++;
				}

				if(Name != null) 
				{
					query.Append(" Name,");
					if(Name.ToLower().Equals("null"))
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					updatesCount++;
				}

				if(CampaignId != Int32.MinValue) 
				{
					query.Append(" CampaignId,");
					if(CampaignId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CampaignId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@CampaignId", SqlDbType.Int)).Value = CampaignId;
					updatesCount++;
				}

				if(ApplyCampaignId != Int32.MinValue) 
				{
					query.Append(" ApplyCampaignId,");
					if(ApplyCampaignId == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ApplyCampaignId", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ApplyCampaignId", SqlDbType.Int)).Value = ApplyCampaignId;
					updatesCount++;
				}

				if(Priority != Int32.MinValue) 
				{
					query.Append(" Priority,");
					if(Priority == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Priority", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Priority", SqlDbType.Int)).Value = Priority;
					updatesCount++;
				}

				if(BeginDate != DateTime.MinValue) 
				{
					query.Append(" BeginDate,");
					if(BeginDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
					updatesCount++;
				}

				if(EndDate != DateTime.MinValue) 
				{
					query.Append(" EndDate,");
					if(EndDate == DateTime.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
					updatesCount++;
				}

				if(Passive != Int32.MinValue) 
				{
					query.Append(" Passive,");
					if(Passive == Int32.MaxValue)
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						cmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					updatesCount++;
				}

				query.Remove(query.Length - 1, 1);
				query.Append(") VALUES (");
				// Writes one placeholder per counted column, so three present fields give (?,?,?)
				// and the column, placeholder and parameter counts stay equal.
				for(int i=0;i<updatesCount;i++) query.Append("?,");

				query.Remove(query.Length - 1, 1);
				query.Append(")");
				cmd.CommandText = query.ToString();
				// When no field is present the statement is not run, while AfterInsert is still
				// called.
				if(updatesCount > 0) cmd.ExecuteNonQuery();
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
			if(AfterInsert != null) AfterInsert();
		}
		public static String WhereClause()
		{
			// The default compares the Id column with ID, which is an int and is concatenated
			// directly. An ID left at its sentinel yields Id = -2147483648.
			if(WhereClauseOverride != null) return WhereClauseOverride();
			String sepStr = " WHERE "
				+ " Id = "+ID;
			return sepStr;
		}
	}
}
