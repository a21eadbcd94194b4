/*
 * Saves sales-target rows and salesman report targets to the database from delimited strings.
 * DBSalesTarget keeps one record in static fields: its static constructor registers Process under
 * command 1740, Process runs Parse to fill the fields and then either Delete or Update, and Update
 * counts matching rows to choose between _Update and _Insert, all filtered by WhereClause.
 * Optional static hooks fire around parsing, updating and inserting. DBSalesmanTarget instead
 * works per instance on a connection it holds, parsing '^'-separated tokens in update and delete
 * and writing to tblReports.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.DTO;
using bravaNia.Utils;
using bravaNia.SqlCommon;

using System.Diagnostics;
namespace bravaNia.DB
{
	/// <summary>
	/// All state is static, so Delete, Update and WhereClause act on whatever the most recent Parse
	/// left in the fields, and Parse must run first. In _Update and _Insert, int.MinValue,
	/// DateTime.MinValue and a null string mean the column is left out. int.MaxValue,
	/// DateTime.MaxValue and the text null in any letter case mean the column is written as DBNull.
	/// </summary>
	class DBSalesTarget
	{
		/// <summary>
		/// Each hook is optional and is invoked with no arguments only when set. The Before hooks
		/// run outside any try block, so an exception from one stops the step it precedes.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse  = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate  = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert  = null;
		/// <summary>
		/// When set, its result replaces the default filter for Delete, for Update's row count and
		/// for _Update. It is appended straight after a table name or SET list, so it must begin
		/// with a space and the WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		public static int ID;
		public static string Name;
		public static DateTime BeginDate;
		public static DateTime EndDate;
		public static int Passive;
		public static int SalesTargetTypeId;
		public static string FormatString;
		/// <summary>
		/// Every statement this class builds targets this table; _Insert uses it without any WHERE
		/// clause.
		/// </summary>
		private static string TableName = "tblSalesTarget";
		/// <summary>
		/// An explicit static constructor runs before the first static member of the class is used,
		/// so command 1740 is routed to Process only after something has touched DBSalesTarget.
		/// </summary>
		static DBSalesTarget()
		{
			Commands.Table.Add(1740, new DBProcessEventHandler(Process));
		}
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// Only the last digit of CommandNo decides the action: 1742 % 10 is 2 and deletes,
			// while 1740 % 10 is 0 and upserts through Update.
			if (CommandNo % 10 == 2)
				Delete();
			else
				Update();
		}
		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();

			// Tokens are read in a fixed order, so the input must list ID, Name, BeginDate,
			// EndDate, Passive, SalesTargetTypeId and FormatString in that sequence.
			StringTokenizer parser = new StringTokenizer(parseString);
			// parse data
			ID = parser.NextInt();
			Name = parser.Next();
			BeginDate = parser.NextDateTime();
			EndDate = parser.NextDateTime();
			Passive = parser.NextInt();
			SalesTargetTypeId = parser.NextInt();
			FormatString = parser.Next();

			if (AfterParse != null)
				AfterParse();
		}
		/// <summary>
		/// Deletes every row that WhereClause matches, which with the default clause means the rows
		/// whose Id equals the parsed ID. No hooks run for deletion.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand sqlComm = null;
			
			try
			{
				sqlComm = clsDB.self.sqlConnection.CreateCommand();
				sqlComm.CommandType = CommandType.Text;
				StringBuilder sb = new StringBuilder(500);
				sb.Append("DELETE FROM " + TableName + WhereClause());				
				sqlComm.CommandText = sb.ToString();
				sqlComm.ExecuteNonQuery();
			}
			finally
			{
				// Disposal sits in finally so the command is released even when ExecuteNonQuery
				// throws.
				if (sqlComm != null)
				{
					sqlComm.Dispose();
				}
			}
		}
		/// <summary>
		/// Acts as an upsert. A COUNT(*) over the same WHERE text that _Update uses decides whether
		/// existing rows are modified or a new one is inserted.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand sqlComm = null;
            
            try
            {
                sqlComm = clsDB.self.sqlConnection.CreateCommand();
                sqlComm.CommandType = CommandType.Text;
                StringBuilder sb = new StringBuilder(100);
                sb.Append("SELECT COUNT(*) FROM " + TableName + WhereClause());
                sqlComm.CommandText = sb.ToString();
                object o = sqlComm.ExecuteScalar();
                // The count command is disposed and cleared before branching so the finally block
                // does not dispose it a second time. _Update and _Insert each create their own
                // command.
                sqlComm.Dispose();
                sqlComm = null;

                // A null scalar or a count of 0 falls through to _Insert. Any positive count, such
                // as 3 rows sharing the Id, sends all of them through a single _Update.
                if (o != null && int.Parse(o.ToString()) > 0)
                {
                    _Update(); //bu satır eğer where structure içinde belirtilen ID ler yoksa insert, varsa update yapacak şekilde düzenlemek için eklenir.
                }
                else
                {
                    _Insert();
                }
            }
            finally
            {
                if (sqlComm != null)
                {
                    sqlComm.Dispose();
                }
            }
		}
		/// <summary>
		/// Builds the SET list only from supplied fields, adding each ? in the same branch as its
		/// parameter so placeholder order and parameter order stay aligned. With ID 5, Name A and
		/// every other field at its skip value, the text becomes UPDATE tblSalesTarget SET  ID = ?,
		/// Name = ? WHERE  Id = 5.
		/// </summary>
		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();

			StringBuilder sb = new StringBuilder(1000);
			
			SqlCommonCommand sqlComm = null;
			
			try
			{
				sqlComm = clsDB.self.sqlConnection.CreateCommand();
				sqlComm.CommandType = CommandType.Text;
				sb.Append("UPDATE " + TableName + " SET ");
				// i counts the columns added. When it stays 0 the text is still built but never
				// executed, and AfterUpdate still fires.
				int i = 0;
				// ID is also written in the SET list, so the row is given the same value that the
				// default WHERE clause filters on.
				if (ID != int.MinValue)
				{
					sb.Append(" ID = ?,");
					if (ID == int.MaxValue)
						sqlComm.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
						sqlComm.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					i++;
				}
                if (Name != null)
				{
					sb.Append(" Name = ?,");
                    // The value is lowercased before the comparison, so Null, NULL and null all
                    // store DBNull rather than the text.
                    if (Name.ToLower().Equals("null"))
						sqlComm.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					i++;
				}
				// DateTime.MinValue leaves the column out and DateTime.MaxValue writes DBNull. Any
				// other date is sent as a DateTime parameter.
				if (BeginDate != DateTime.MinValue)
				{
					sb.Append(" BeginDate = ?,");
					if (BeginDate == DateTime.MaxValue)
						sqlComm.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
					i++;
				}
				if (EndDate != DateTime.MinValue)
				{
					sb.Append(" EndDate = ?,");
					if (EndDate == DateTime.MaxValue)
						sqlComm.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
					i++;
				}
				if (Passive != int.MinValue)
				{
					sb.Append(" Passive = ?,");
					if (Passive == int.MaxValue)
						sqlComm.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
						sqlComm.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					i++;
				}
				if (SalesTargetTypeId != int.MinValue)
				{
					sb.Append(" SalesTargetTypeId = ?,");
					if (SalesTargetTypeId == int.MaxValue)
						sqlComm.Parameters.Add(new SqlCommonParameter("@SalesTargetTypeId", SqlDbType.Int)).Value = DBNull.Value;
					else
						sqlComm.Parameters.Add(new SqlCommonParameter("@SalesTargetTypeId", SqlDbType.Int)).Value = SalesTargetTypeId;
					i++;
				}
                if (FormatString != null)
				{
					sb.Append(" FormatString = ?,");
                    if (FormatString.ToLower().Equals("null"))
						sqlComm.Parameters.Add(new SqlCommonParameter("@FormatString", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@FormatString", SqlDbType.NVarChar)).Value = FormatString;
					i++;
				}
				// remove last comma
				sb.Remove(sb.Length - 1, 1);
				// The WHERE text is appended only after the trailing comma is trimmed, because it
				// has to follow the last assignment.
				sb.Append(WhereClause());
				sqlComm.CommandText = sb.ToString();
				if (i > 0)
                    sqlComm.ExecuteNonQuery();
				
				// The command is disposed and cleared here so finally does not repeat it.
				// AfterUpdate below runs only when no exception escaped.
				sqlComm.Dispose();
				sqlComm = null;
			}
			finally
			{
				if (sqlComm != null )
				{
					sqlComm.Dispose();
				}			
			}
			if (AfterUpdate != null)
				AfterUpdate();
		}
		/// <summary>
		/// Builds a column list and a matching run of ? markers using the same skip rules as
		/// _Update, then runs the statement once. With ID 5, Name A and Passive 0 supplied, the
		/// text becomes INSERT INTO tblSalesTarget ( ID, Name, Passive) VALUES (?,?,?).
		/// </summary>
		private static void _Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert();

			StringBuilder sb = new StringBuilder(1000);
			
			SqlCommonCommand sqlComm = null;

            try
            {
                sqlComm = clsDB.self.sqlConnection.CreateCommand();
                sqlComm.CommandType = CommandType.Text;
                sb.Append("INSERT INTO " + TableName + " (");
                int i = 0;
                if (ID != int.MinValue)
                {
                    sb.Append(" ID,");
                    if (ID == int.MaxValue)
                        sqlComm.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
                    i++;
                }
                if (Name != null)
                {
                    sb.Append(" Name,");
                    if (Name.ToLower().Equals("null"))
                        sqlComm.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
                    i++;
                }
                if (BeginDate != DateTime.MinValue)
                {
                    sb.Append(" BeginDate,");
                    if (BeginDate == DateTime.MaxValue)
                        sqlComm.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@BeginDate", SqlDbType.DateTime)).Value = BeginDate;
                    i++;
                }
                if (EndDate != DateTime.MinValue)
                {
                    sb.Append(" EndDate,");
                    if (EndDate == DateTime.MaxValue)
                        sqlComm.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@EndDate", SqlDbType.DateTime)).Value = EndDate;
                    i++;
                }
                if (Passive != int.MinValue)
                {
                    sb.Append(" Passive,");
                    if (Passive == int.MaxValue)
                        sqlComm.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
                    i++;
                }
                if (SalesTargetTypeId != int.MinValue)
                {
                    sb.Append(" SalesTargetTypeId,");
                    if (SalesTargetTypeId == int.MaxValue)
                        sqlComm.Parameters.Add(new SqlCommonParameter("@SalesTargetTypeId", SqlDbType.Int)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@SalesTargetTypeId", SqlDbType.Int)).Value = SalesTargetTypeId;
                    i++;
                }
                if (FormatString != null)
                {
                    sb.Append(" FormatString,");
                    if (FormatString.ToLower().Equals("null"))
                        sqlComm.Parameters.Add(new SqlCommonParameter("@FormatString", SqlDbType.NVarChar)).Value = DBNull.Value;
                    else
                        sqlComm.Parameters.Add(new SqlCommonParameter("@FormatString", SqlDbType.NVarChar)).Value = FormatString;
                    i++;
                }
                // remove last comma
                sb.Remove(sb.Length - 1, 1);
                sb.Append(") VALUES (");
                // One marker per counted column keeps the VALUES list the same length as both the
                // column list and the parameter collection.
                for (int j = 0; j < i; j++)
                {
                    sb.Append("?,");
                }
                // remove last comma
                sb.Remove(sb.Length - 1, 1);
                sb.Append(")");
                sqlComm.CommandText = sb.ToString();
                // With i at 0 the text lists no columns, so it is not executed, but AfterInsert
                // still fires.
                if (i > 0)
                {
                    sqlComm.ExecuteNonQuery();
                }
                sqlComm.Dispose();
                sqlComm = null;
            }
            finally
            {
                if (sqlComm != null)
                {
                    sqlComm.Dispose();
                }
            }
			if (AfterInsert != null)
				AfterInsert();
		}
		/// <summary>
		/// The default filter matches the static ID, so callers that need a different key set
		/// WhereClauseOverride. The leading space lets the result be appended directly after a
		/// table name or SET list.
		/// </summary>
		public static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			
			string whereStr = " WHERE " + " Id = " + DBSalesTarget.ID;

			return whereStr;
		}
	}

    /// <summary>
    /// Unlike DBSalesTarget, this class keeps its connection per instance, raises no hooks and
    /// reports status through integer return values.
    /// </summary>
    public class DBSalesmanTarget
    {
        private SqlCommonConnection sqlConnection;
        /// <summary>
        /// Holds the last statement text built by delete or update; each call overwrites it.
        /// </summary>
        string strQry = "";

        /// <summary>
        /// An open connection is kept as given. A closed one is replaced in the field by a new
        /// connection opened from Settings.ConnectionString. Inside this block the unqualified
        /// sqlConnection refers to the parameter, so the finally closes the caller's connection,
        /// not the new one.
        /// </summary>
        public DBSalesmanTarget(SqlCommonConnection sqlConnection)
        {
            this.sqlConnection = sqlConnection;
            if (sqlConnection.State == ConnectionState.Closed)
            {
                try
                {
                    this.sqlConnection = new SqlCommonConnection(Settings.ConnectionString);
                    this.sqlConnection.Open();
                }
                catch (Exception e)
                {
                    // Any failure is rethrown as a plain Exception whose message is the original
                    // exception's full text, so callers cannot catch it by its original type.
                    throw new Exception(e.ToString());
                }
                finally
                {
                    if (sqlConnection != null)
                    {
                        try
                        {
                            sqlConnection.Close();
                        }
                        catch (Exception e)
                        {
                            throw new Exception(e.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Simply delegates to update, so it never inserts and returns update's status code.
        /// </summary>
        public int add(string parseString)
        {
            return update(parseString);
        }

        /// <summary>
        /// Reads only the first '^'-separated token as an integer ID, deletes the tblReports row
        /// with that ID and returns 0. A non-numeric token makes int.Parse throw out of the method
        /// after the command is disposed.
        /// </summary>
        public int delete(string parseString)
        {
            SqlCommonCommand sqlComm = null;
            try
            {
                sqlComm = sqlConnection.CreateCommand();
                sqlComm.CommandType = CommandType.Text;                
                StrTokenizer token = new StrTokenizer(parseString, '^');                
                int commit_id = int.Parse(token.getNext());
                strQry = " DELETE FROM tblReports WHERE ID = " + commit_id;
                sqlComm.CommandText = strQry;                
                sqlComm.ExecuteNonQuery();
                return 0;
            }
            finally
            {
                sqlComm.Dispose();               
            }
        }

        /// <summary>
        /// Reads up to four '^'-separated tokens in order: amount, case, visit and active visit.
        /// Each one is parsed in its own try block, so a token that fails to parse keeps its
        /// MinValue sentinel and only that column is skipped. Returns 1 when nothing parsed and no
        /// statement ran, otherwise 0 after the update.
        /// </summary>
        public int update(string parseString)
        {            
            SqlCommonCommand sqlComm = null;            
            float amount = float.MinValue;
            int cs=int.MinValue;
            int vis=int.MinValue;
            int vAtive=int.MinValue;
            int i = 0;
            StrTokenizer token = new StrTokenizer(parseString, '^');

            try  //Hedef "." decimal ayracı ile geliyor. Çünkü device'ın çalıştığı ortam dil ayarı İngilizce. Server'da da böyle kullanıyoruz.
            {
                string temp = null;
                temp = token.getNext();
                // Commas become dots first, so 12,5 and 12.5 are read the same way. The parsed
                // value is then scaled by 1,000,000, so 12.5 is stored as 12500000.
                temp = temp.Replace(",", ".");              
                amount = (StrTokenizer.ParseFloat(temp) * 1000000);
            }
            catch (Exception)
            {
            }

            try
            {
                cs = int.Parse(token.getNext());
            }
            catch (Exception)
            {
            }

            // For example, tokens 12,5 then 3 then x then 7 set TargetCost, TargetCase and
            // TargetVisitActive, and TargetVisit is skipped because x fails int.Parse.
            try
            {
                vis = int.Parse(token.getNext());
            }
            catch (Exception)
            {
            }

            try
            {
                vAtive = int.Parse(token.getNext());
            }
            catch (Exception)
            {
            }
            
            sqlComm = sqlConnection.CreateCommand();
            sqlComm.CommandType = CommandType.Text;

            strQry = " UPDATE tblReports SET ";

            try
            {
                // float.MinValue means the amount token was absent or unparsable, so TargetCost is
                // left out.
                if (amount != float.MinValue)
                {
                    strQry += " TargetCost = ?,";
                    sqlComm.Parameters.Add(new SqlCommonParameter("@TargetAmount", SqlDbType.BigInt)).Value = amount;
                    i++;
                }

                if (cs != int.MinValue)
                {
                    strQry += " TargetCase = ?,";
                    sqlComm.Parameters.Add(new SqlCommonParameter("@TargetCase", SqlDbType.Int)).Value = cs;
                    i++;
                }

                if (vis != int.MinValue)
                {
                    strQry += " TargetVisit = ?,";
                    sqlComm.Parameters.Add(new SqlCommonParameter("@TargetVisit", SqlDbType.Int)).Value = vis;
                    i++;
                }

                if (vAtive != int.MinValue)
                {
                    strQry += " TargetVisitActive = ?,";
                    sqlComm.Parameters.Add(new SqlCommonParameter("@TargetVisitActive", SqlDbType.Int)).Value = vAtive;
                    i++;
                }

                // Drops the trailing comma after the last assignment. When i is 0 this trims the
                // space after SET instead, but the method returns before executing anything.
                strQry = strQry.Substring(0, strQry.Length - 1);        
                
                if (i == 0)
                {
                    return 1;
                }

                sqlComm.CommandText = strQry;          
                sqlComm.ExecuteNonQuery();
                return 0;
                
            }
            finally
            {
               sqlComm.Dispose();
            }
        }
    }
}
