/*
 * Writes one allocation record from a delimited command string into tblAllocation. A static
 * constructor registers Process under command number 1360. Process parses the string into the
 * static fields, then either deletes the matching row or upserts it: it counts matching rows and
 * chooses an UPDATE or an INSERT. The static fields are the only carrier of the record between
 * these steps, so Parse must run before Delete or Update, and each call overwrites what the
 * previous one left. Optional hook delegates run around parsing, updating and inserting, and
 * WhereClauseOverride can replace the row filter.
 */
using System;
using System.Text;
namespace bravaNia.DB {
	class DBAllocation {

		/// <summary>
		/// Optional hooks, each called with no arguments when not null; an After hook is reached
		/// only when its step finished without throwing.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the default filter used by Delete, by the row count in
		/// Update and by _Update.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Record fields filled by Parse. For the write methods, Int32.MinValue, DateTime.MinValue
		/// or a null Name means leave the column out. Int32.MaxValue, DateTime.MaxValue or a Name
		/// of "null" in any letter case means write a database NULL.
		/// </summary>
		public static int ID;
		public static string Name;
		public static DateTime BeginDate;
		public static DateTime EndDate;
		public static int Passive;
		private static string TableName = "tblAllocation";

		static DBAllocation() {
			// The key is the base command number; Process reads the final digit of whatever number
			// it is called with.
			Commands.Table.Add(1360, new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString) {
			Parse(parseString);

			// The last digit picks the action: 1362 gives 2 and deletes, while 1360 or 1361 falls
			// through to the update-or-insert path.
			if(CommandNo % 10 == 2) {
				Delete();
			} else {
				Update();
			}
		}

		#region SQL Functions
		#region Parse
		public static void Parse(string parseString) {
			if(BeforeParse != null) {
				BeforeParse();
			}

			Utils.StringTokenizer strtok = new Utils.StringTokenizer(parseString);

			// Tokens are consumed in a fixed order, so the input must list ID, name, begin date,
			// end date and passive flag in exactly that sequence.
			ID = strtok.NextInt();
			Name = strtok.Next();
			BeginDate = strtok.NextDateTime();
			EndDate = strtok.NextDateTime();
			Passive = strtok.NextInt();

			if(AfterParse != null) {
				AfterParse();
			}
		}

		#endregion
		#region Delete
		public static void Delete() {
			SqlCommon.SqlCommonCommand SQLCmd = null;

			try {
				SQLCmd = clsDB.self.sqlConnection.CreateCommand();
				SQLCmd.CommandType = System.Data.CommandType.Text;
				StringBuilder sb = new StringBuilder(500);
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				// Removes every row the filter matches, which by default is the row with the
				// current ID.
				sb.Append(WhereClause());
				SQLCmd.CommandText = sb.ToString();
				SQLCmd.ExecuteNonQuery();
			} finally {
				if(SQLCmd != null)
					SQLCmd.Dispose();
			}
		}
		#endregion
		#region Update
		public static void Update() {
			SqlCommon.SqlCommonCommand SQLCmd = null;

			try {
				SQLCmd = clsDB.self.sqlConnection.CreateCommand();
				SQLCmd.CommandType = System.Data.CommandType.Text;
				StringBuilder sb = new StringBuilder(100);
				sb.Append("SELECT COUNT(*) FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());

				SQLCmd.CommandText = sb.ToString();
				object objCount = SQLCmd.ExecuteScalar();
				// The count command is disposed and nulled here so the finally block does not
				// dispose it twice, and it is already released before _Update or _Insert creates
				// its own command.
				SQLCmd.Dispose();
				SQLCmd = null;

				// A missing or zero count means no row matches the filter yet, so the record is
				// inserted instead of updated.
				if(objCount != null && int.Parse(objCount.ToString()) > 0) {
					_Update();
				} else {
					_Insert();
				}
			} finally {
				if(SQLCmd != null)
					SQLCmd.Dispose();
			}
		}

		static void _Update() {
			if(BeforeUpdate != null) {
				BeforeUpdate();
			}

			StringBuilder sb = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand SQLCmd = null;

			try {
				SQLCmd = clsDB.self.sqlConnection.CreateCommand();
				SQLCmd.CommandType = System.Data.CommandType.Text;

				sb.Append("UPDATE ");
				sb.Append(TableName);
				sb.Append(" SET ");

				// The placeholders are positional question marks, so each parameter must be added
				// in the same order as its column appears in the text.
				int paramCount = 0;

				if(ID != Int32.MinValue) {
					sb.Append(" ID = ?,");

					if(ID == Int32.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;

					paramCount++;
				}

				if(Name != null) {
					sb.Append(" Name = ?,");

					if(Name.ToLower().Equals("null"))
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;

					paramCount++;
				}

				if(BeginDate != DateTime.MinValue) {
					sb.Append(" BeginDate = ?,");

					if(BeginDate == DateTime.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = BeginDate;

					paramCount++;
				}

				if(EndDate != DateTime.MinValue) {
					sb.Append(" EndDate = ?,");

					if(EndDate == DateTime.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = EndDate;

					paramCount++;
				}

				if(Passive != Int32.MinValue) {
					sb.Append(" Passive = ?,");

					if(Passive == Int32.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;

					paramCount++;
				}

				// Strips the trailing comma; with ID and Name set the text becomes "UPDATE
				// tblAllocation SET  ID = ?, Name = ?" before the filter is appended.
				sb.Remove(sb.Length - 1, 1);
				sb.Append(WhereClause());

				SQLCmd.CommandText = sb.ToString();
				// When every field is a skip marker there is nothing to set, so no statement runs,
				// though AfterUpdate still fires.
				if(paramCount > 0)
					SQLCmd.ExecuteNonQuery();
				SQLCmd.Dispose();
				SQLCmd = null;
			} finally {
				if(SQLCmd != null)
					SQLCmd.Dispose();
			}

			if(AfterUpdate != null) {
				AfterUpdate();
			}
		}
		#endregion

		#region Insert 

		static void _Insert() {
			if(BeforeInsert != null) {
				BeforeInsert();
			}

			StringBuilder sb = new StringBuilder(1000);
			SqlCommon.SqlCommonCommand SQLCmd = null;

			try {
				SQLCmd = clsDB.self.sqlConnection.CreateCommand();
				SQLCmd.CommandType = System.Data.CommandType.Text;

				sb.Append("INSERT INTO ");
				sb.Append(TableName);
				sb.Append(" (");
				// Counts included columns so the VALUES list below gets exactly one placeholder
				// for each.
				int paramCount = 0;

				if(ID != Int32.MinValue) {
					sb.Append(" ID,");

					if(ID == Int32.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value = ID;

					paramCount++;
				}

				if(Name != null) {
					sb.Append(" Name,");

					if(Name.ToLower().Equals("null"))
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Name", System.Data.SqlDbType.NVarChar)).Value = Name;

					paramCount++;
				}

				if(BeginDate != DateTime.MinValue) {
					sb.Append(" BeginDate,");

					if(BeginDate == DateTime.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@BeginDate", System.Data.SqlDbType.DateTime)).Value = BeginDate;

					paramCount++;
				}

				if(EndDate != DateTime.MinValue) {
					sb.Append(" EndDate,");

					if(EndDate == DateTime.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", System.Data.SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@EndDate", System.Data.SqlDbType.DateTime)).Value = EndDate;

					paramCount++;
				}

				if(Passive != Int32.MinValue) {
					sb.Append(" Passive,");

					if(Passive == Int32.MaxValue)
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						SQLCmd.Parameters.Add(new SqlCommon.SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value = Passive;

					paramCount++;
				}

				// Drops the trailing comma of the column list; with ID and Name set the final text
				// is "INSERT INTO tblAllocation ( ID, Name) VALUES (?,?)".
				sb.Remove(sb.Length - 1, 1);
				sb.Append(") VALUES (");

				for(int i = 0; i < paramCount; i++) {
					sb.Append("?,");
				}

				sb.Remove(sb.Length - 1, 1);
				sb.Append(")");
				SQLCmd.CommandText = sb.ToString();
				if(paramCount > 0)
					SQLCmd.ExecuteNonQuery();

				SQLCmd.Dispose();
				SQLCmd = null;
			} finally {
				if(SQLCmd != null)
					SQLCmd.Dispose();
			}

			if(AfterInsert != null) {
				AfterInsert();
			}
		}
		#endregion Insert
		#endregion SQL Functions

		#region WhereClause
		public static string WhereClause() {
			if(WhereClauseOverride != null) {
				return WhereClauseOverride();
			}
			// Default filter on the current ID, written into the text directly; ID 7 gives " WHERE
			// Id = 7".
			string WhereClause = " WHERE " +
				"" +
				" Id = " + ID
				;
			return WhereClause;
		}
		#endregion
	}
}
