/*
 * Writes one route-calendar row, keyed by route and day, from a tokenized command string into the
 * local table. The static constructor registers Process under command 160, and Process parses the
 * string into the three shared static fields, then deletes or upserts. Every method reads those
 * statics, so Parse must run before Delete, Update or WhereClause, and overlapping calls would
 * overwrite each other's values. Update counts matching rows and then calls _Update or _Insert.
 * Optional static handlers can run around parsing and writing, or replace the row filter.
 */
using System;
using System.Data;
using bravaNia.SqlCommon;
using System.Text;
using bravaNia.Utils;

namespace bravaNia.DB
{
	class DBSalesmanRouteCalendar
	{
		//--Events
		public static DBEventHandler BeforeParse    = null;
		/// <summary>
		/// The Before and After handlers take no arguments, so a hook can only read or change the
		/// shared static fields.
		/// </summary>
		public static DBEventHandler AfterParse     = null;
		public static DBEventHandler BeforeUpdate   = null;
		public static DBEventHandler AfterUpdate    = null;
		public static DBEventHandler BeforeInsert   = null;
		public static DBEventHandler AfterInsert    = null;
		public static WhereClauseHandler WhereClauseOverride = null;
		//--

		//--Fields
		public static int     RouteID;
		/// <summary>
		/// RouteID, RouteDay and Passive hold the current row. int.MinValue or DateTime.MinValue
		/// leaves a column out of the UPDATE or INSERT, and int.MaxValue or DateTime.MaxValue
		/// writes NULL.
		/// </summary>
		public static DateTime RouteDay;
		public static int     Passive;
		//--

		static string TableName = "tblRouteCalendar";
		
		//--Constructor
		static DBSalesmanRouteCalendar()
		{
			// Registration runs once, from the static constructor, before the first use of any
			// static member of this class.
			Commands.Table.Add(160,new DBProcessEventHandler(Process));
		}
		//--

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// Only the last digit of CommandNo picks the action: 162 deletes, while 160, 161 or
			// 163 update or insert.
			if ((CommandNo % 10) == 2){Delete();}else{Update();}
		}

		public static void Parse(string parseString)
		{
			if (BeforeParse!=null){BeforeParse();}
			StringTokenizer st = new StringTokenizer(parseString);
			// Tokens are read in a fixed order (RouteID, then RouteDay, then Passive), so the
			// sender must emit them in that order.
			RouteID = st.NextInt();
			RouteDay = st.NextDateTime();
			Passive = st.NextInt();
			if (AfterParse!=null){AfterParse();}
		}

		public static void Delete()
		{
			SqlCommonCommand cmd = null;
			try
			{

				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sb = new StringBuilder(500);

				sb.Append("DELETE FROM "); sb.Append(TableName);
				// The default filter matches RouteID and RouteDay, so this removes that one day.
				sb.Append(WhereClause());

				cmd.CommandText = sb.ToString();
				cmd.ExecuteNonQuery();

			}
			finally
			{
				if (cmd != null){cmd.Dispose();}
			}
		}

		public static void Update()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sb = new StringBuilder(100);

				// Counting through the same WhereClause keeps the existence check and the later
				// UPDATE on the same rows.
				sb.Append("SELECT COUNT(*) "); sb.Append("FROM "); sb.Append(TableName); sb.Append(WhereClause());
				cmd.CommandText = sb.ToString();
				object scalar = cmd.ExecuteScalar();
				// The count command is disposed and nulled here so the finally block does not
				// dispose it again.
				cmd.Dispose();
				cmd = null;

				// The count goes through ToString and int.Parse, so any numeric type the provider
				// returns works. A null result or zero leads to an insert.
				if ((scalar != null) && (int.Parse(scalar.ToString()) > 0)){_Update();}
				else{_Insert();}
			}
			finally
			{
				if (cmd != null){cmd.Dispose();}
			}
		}

		private static void _Update()
		{
			if (BeforeUpdate!=null){BeforeUpdate();}

			StringBuilder strSQL = new StringBuilder(1000);

			SqlCommonCommand cmd = null;
			try
			{

				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				//--Database dependent SQL
				strSQL.Append("UPDATE "); strSQL.Append(TableName); strSQL.Append(" SET ");
				//--
				int fieldCount = 0;
				// Each included column appends its '?' placeholder and adds its parameter in the
				// same order, because the placeholders are positional and the parameter names do
				// not bind them.
				if (RouteID != int.MinValue)
				{
					strSQL.Append(" RouteID = ?,");
					if (RouteID == int.MaxValue){cmd.Parameters.Add(new SqlCommonParameter("@RouteID", SqlDbType.Int)).Value = DBNull.Value;}
					else{cmd.Parameters.Add(new SqlCommonParameter("@RouteID", SqlDbType.Int)).Value = RouteID;}
					fieldCount++;
				}
				if (RouteDay != DateTime.MinValue)
				{
					strSQL.Append(" RouteDay = ?,");
					if (RouteDay == DateTime.MaxValue){cmd.Parameters.Add(new SqlCommonParameter("@RouteDay", SqlDbType.DateTime)).Value = DBNull.Value;}
					else{cmd.Parameters.Add(new SqlCommonParameter("@RouteDay", SqlDbType.DateTime)).Value = RouteDay;}
					fieldCount++;
				}
				if (Passive != int.MinValue)
				{
					strSQL.Append(" Passive = ?,");
					if (Passive == int.MaxValue){cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;}
					else{cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;}
					fieldCount++;
				}
				//--

				strSQL.Remove(strSQL.Length - 1, 1);
				// The trailing comma of the last SET item is removed before the filter is
				// appended. With all three columns set, the text ends "Passive = ?" followed by "
				// WHERE 1 = 1 AND ...".
				strSQL.Append(WhereClause());

				cmd.CommandText = strSQL.ToString();
				// With every field at its MinValue sentinel nothing is executed, though
				// AfterUpdate still fires.
				if (fieldCount > 0){cmd.ExecuteNonQuery();}

				cmd.Dispose();
				cmd = null;

			}
			finally
			{
				if (cmd != null){cmd.Dispose();}
			}

			// If the command throws, the exception leaves before this line, so AfterUpdate is
			// skipped.
			if (AfterUpdate!=null){AfterUpdate();}
		}

		private static void _Insert()
		{
			if (BeforeInsert!=null){BeforeInsert();}

			StringBuilder strSQL = new StringBuilder(1000);

			SqlCommonCommand cmd = null;
			try
			{

				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				//--Database dependent SQL
				strSQL.Append("INSERT INTO "); strSQL.Append(TableName); strSQL.Append(" (");
				//--
				int fieldCount = 0;
				if (RouteID != int.MinValue)
				{
					strSQL.Append(" RouteID,");
					if (RouteID == int.MaxValue){cmd.Parameters.Add(new SqlCommonParameter("@RouteID", SqlDbType.Int)).Value = DBNull.Value;}
					else{cmd.Parameters.Add(new SqlCommonParameter("@RouteID", SqlDbType.Int)).Value = RouteID;}
					fieldCount++;
				}
				if (RouteDay != DateTime.MinValue)
				{
					strSQL.Append(" RouteDay,");
					if (RouteDay == DateTime.MaxValue){cmd.Parameters.Add(new SqlCommonParameter("@RouteDay", SqlDbType.DateTime)).Value = DBNull.Value;}
					else{cmd.Parameters.Add(new SqlCommonParameter("@RouteDay", SqlDbType.DateTime)).Value = RouteDay;}
					fieldCount++;
				}
				if (Passive != int.MinValue)
				{
					strSQL.Append(" Passive,");
					if (Passive == int.MaxValue){cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;}
					else{cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;}
					fieldCount++;
				}
				//--

				strSQL.Remove(strSQL.Length - 1, 1);
				strSQL.Append(") VALUES (");
				// There is one '?' per included column. With RouteID and RouteDay set and Passive
				// at int.MinValue, the statement becomes INSERT INTO tblRouteCalendar ( RouteID,
				// RouteDay) VALUES (?,?).
				for (int i = 0; i < fieldCount; i++){ strSQL.Append("?,");}
				strSQL.Remove(strSQL.Length - 1, 1);
				strSQL.Append(")");

				cmd.CommandText = strSQL.ToString();
				if (fieldCount > 0){cmd.ExecuteNonQuery();}

				cmd.Dispose();
				cmd = null;

			}
			finally
			{
				if (cmd != null){cmd.Dispose();}
			}

			if (AfterInsert!=null){AfterInsert();}
		}

		/// <summary>
		/// WhereClauseOverride, when set, replaces the filter entirely. The default matches the
		/// route's one day, RouteID and RouteDay.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride!=null){ return WhereClauseOverride();}

			// The always-true "1 = 1" term lets every following condition start with AND.
			string s = " WHERE 1 = 1";
			s = s + " AND RouteID = " + RouteID.ToString();
			// The invariant culture and fixed pattern keep the date literal independent of the
			// device's regional settings. RouteID and RouteDay are written into the text directly,
			// not passed as parameters as in the SET and VALUES lists.
			s = s + " AND RouteDay = '" + RouteDay.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";
			return s;
		}
	}
}
