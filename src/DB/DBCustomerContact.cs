using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using bravaNia.SqlCommon;
using bravaNia.Utils;
namespace bravaNia.DB
{
	/// <summary>
	/// The DBCustomerContact will supply easy access to database functions for the DBCustomerContact table.
	/// The update function uses the clsDB.sqlConnection - update this connection after logon is completed.
	/// Parameter input: parseString - ID=1,CustomerId=2,Name=Jane Doe,SigningPhone=5550100,Passive=0,
	/// </summary>
	internal class DBCustomerContact
	{
		#region Events

		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		public static WhereClauseHandler WhereClauseOverride = null;

		#endregion

		#region Properties

		/// <summary>
		/// One record is held at a time in static fields. Each Parse overwrites them, so a Process
		/// call must finish before the next one starts.
		/// </summary>
		public static int ID;
		public static int CustomerId;
		public static string Name;
		public static string SigningPhone;
		public static int Passive;
		private static string TableName = "tblCustomerContact";

		#endregion

		#region C'tor

		/// <summary>
		/// This runs when the class is first used, and registers command 1620 with the shared
		/// command table.
		/// </summary>
		static DBCustomerContact()
		{
			Commands.Table.Add(1620,new DBProcessEventHandler(Process)); // Command für tblCustomerContact (1620)
		}

		#endregion

		#region Process handler

		public static void Process(int CommandNo, string parseString)
		{
			// Parse runs first for deletes as well, because the WHERE clause reads ID.
			Parse(parseString);
			// A command number ending in 2 (e.g. 1622 % 10 == 2) deletes the row. Any other ending
			// (e.g. 1620) updates or inserts it.
			if (CommandNo % 10 == 2)
			{
				Delete();
				return;
			}
			Update();
		}

		#endregion

		#region Database manipulation

		/// <summary>
		/// Parse the string received and exstract the values. This is accessible from all classes and can thus be used to
		/// simulate the parse of a string.
		/// </summary>
		public static void Parse(string parseString)
		{
			// BeforeParse runs before the fields are overwritten, so it still sees the previous
			// record.
			if (BeforeParse != null) { BeforeParse(); }
			StringTokenizer parse = new StringTokenizer(parseString);
			// Readout from parseString //
			ID = parse.NextInt(); // 1
			CustomerId = parse.NextInt(); // 2
			Name = parse.Next(); // 3
			SigningPhone = parse.Next(); // 4
			Passive = parse.NextInt(); // 5
			// ------------------------ //
			if (AfterParse != null) { AfterParse(); }
		}

		/// <summary>
		/// Called internally. Build a SQL delete-command from the objects properties and perform it.
		/// </summary>
		public static void Delete()
		{
			// Delete runs no Before or After hooks.
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				// Build query //
				StringBuilder query = new StringBuilder(500);
				query.Append("DELETE FROM ");
				query.Append(TableName);
				query.Append(WhereClause());
				// ------------------------ //
				cmd.CommandText = query.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				// The command is disposed even if building or running the query throws.
				if (cmd != null)
					cmd.Dispose();
			}
		}

		/// <summary>
		/// Called internally. If the table already exists the record will be updated. Otherwise an insert is performed.
		/// Base the descision whether to perform an update or an insert on wheter the database already has a table
		///  with the id given in the constructor.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;

				// Build query //
				StringBuilder query = new StringBuilder(100);
				query.Append("SELECT COUNT(*) FROM ");
				query.Append(TableName);
				query.Append(WhereClause());
				// ------------------------ //
				cmd.CommandText = query.ToString();
			
				object r = cmd.ExecuteScalar();
			
				// The count command is disposed before _Update or _Insert, which each create their
				// own command on the same connection.
				cmd.Dispose();
				cmd = null;
				// A count above zero means the row already exists. A null result or 0 leads to an
				// insert.
				if (r != null && int.Parse(r.ToString()) > 0)
				{
					_Update();
				}
				else
				{
					_Insert();
				}
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
		}

		/// <summary>
		/// Called internally. Build a SQL update-command from the objects properties and perform it.
		/// </summary>
		private static void _Update()
		{
			// If the statement throws, AfterUpdate is skipped because the exception leaves before
			// it.
			if (BeforeUpdate != null) { BeforeUpdate(); }
			StringBuilder sb = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Build query //
				sb.Append("UPDATE ");
				sb.Append(TableName);
				sb.Append(" SET ");
				int Fieldcount = 0; // The actual number of updated columns
				// int.MinValue means the field was not sent, so the column is left out.
				// int.MaxValue writes NULL instead of a number.
				if (ID != int.MinValue) // 1
				{
					// Placeholders are positional "?", so parameters must be added in the same
					// order as the columns are appended.
					sb.Append(" ID = ?,");
					if(ID==int.MaxValue)
				        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					Fieldcount++;
				}
				if (CustomerId != int.MinValue) // 2
				{
					sb.Append(" CustomerId = ?,");
					if(CustomerId==int.MaxValue)
				        cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = CustomerId;
					Fieldcount++;
				}
				if (Name != null) // nvarchar
				{
					sb.Append(" Name = ?,");
					// The text "null", in any letter case, writes NULL to the column. A null
					// reference leaves the column out.
					if(Name.ToLower().Equals("null"))
				        cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					Fieldcount++;
				}
				if (SigningPhone != null) // nvarchar
				{
					sb.Append(" SigningPhone = ?,");
					if(SigningPhone.ToLower().Equals("null"))
				        cmd.Parameters.Add(new SqlCommonParameter("@SigningPhone", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@SigningPhone", SqlDbType.NVarChar)).Value = SigningPhone;
					Fieldcount++;
				}
				if (Passive != int.MinValue) // 5
				{
					sb.Append(" Passive = ?,");
					if(Passive==int.MaxValue)
				        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					Fieldcount++;
				}
				// This removes the trailing comma, e.g. " SET  ID = ?, Name = ?," becomes " SET
				// ID = ?, Name = ?".
				sb.Remove(sb.Length-1, 1);
				// ------------------------ //
				// Append condition //
				sb.Append(WhereClause());
				// ---------------- //
				cmd.CommandText = sb.ToString();
				// With no columns the statement is incomplete, so it is built but never executed.
				// AfterUpdate still runs.
				if (Fieldcount > 0)
				{
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			if (AfterUpdate != null) { AfterUpdate(); }
		}

		/// <summary>
		/// Called internally. Build a SQL insert-command from the objects properties and perform it.
		/// </summary>
		private static void _Insert()
		{
			// If the statement throws, AfterInsert is skipped.
			if (BeforeInsert != null) { BeforeInsert(); }
			StringBuilder sb = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Build query //
				sb.Append("INSERT INTO ");
				sb.Append(TableName);
				sb.Append(" (");
				int Fieldcount = 0; // The actual number of updated columns
				if (ID != int.MinValue) // 1
				{
					sb.Append(" ID,");
					if(ID==int.MaxValue)
				        cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					Fieldcount++;
				}
				if (CustomerId != int.MinValue) // 2
				{
					sb.Append(" CustomerId,");
					if(CustomerId==int.MaxValue)
				        cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = CustomerId;
					Fieldcount++;
				}
				if (Name != null) // nvarchar
				{
					sb.Append(" Name,");
					if(Name.ToLower().Equals("null"))
				        cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					Fieldcount++;
				}
				if (SigningPhone != null) // nvarchar
				{
					sb.Append(" SigningPhone,");
					if(SigningPhone.ToLower().Equals("null"))
				        cmd.Parameters.Add(new SqlCommonParameter("@SigningPhone", SqlDbType.NVarChar)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@SigningPhone", SqlDbType.NVarChar)).Value = SigningPhone;
					Fieldcount++;
				}
				if (Passive != int.MinValue) // 5
				{
					sb.Append(" Passive,");
					if(Passive==int.MaxValue)
				        cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					else
					    cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					Fieldcount++;
				}
				sb.Remove(sb.Length-1, 1);
				sb.Append(") VALUES (");
				// Each included column gets one placeholder, e.g. three columns give "VALUES
				// (?,?,?)".
				for (int i=0;i < Fieldcount;i++)
				{
					sb.Append("?,");
				}
				sb.Remove(sb.Length-1, 1);
				sb.Append(")");
				// ------------------------ //
				cmd.CommandText = sb.ToString();
				// With no columns nothing is executed, and AfterInsert still runs.
				if (Fieldcount > 0)
				{
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if (cmd != null)
					cmd.Dispose();
			}
			if (AfterInsert != null) { AfterInsert(); }
		}

		/// <summary>
		/// Will generate a WHERE-clause to be appended to selects, updates and deletes.
		/// </summary>
		/// <returns></returns>
		public static string WhereClause()
		{
			// An override replaces the condition for the count, update and delete. It must return
			// its own leading " WHERE ".
			if(WhereClauseOverride != null)
				return WhereClauseOverride();
			// The default condition matches only on the parsed ID.
			string clause = " WHERE " +
				" Id = " + ID;
			return clause;
		}

		#endregion
	}
}
