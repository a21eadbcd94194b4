/*
 * Applies one incoming text record to the problem type table, deleting the matching row or writing
 * it with an update-or-insert. Process parses the string into three static fields, then calls
 * Delete or Update. Update counts matching rows to choose _Update or _Insert. All writers read the
 * same static fields and the same WhereClause, so Parse must run first.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Text;
using Microsoft.WindowsCE.Forms;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	internal class DBProblemType
	{
		#region Events
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		public static WhereClauseHandler WhereClauseOverride = null;
		#endregion  //Events

		#region Properties
		/// <summary>
		/// In the writers, an int at int.MinValue is left out and one at int.MaxValue becomes NULL.
		/// A null Name is left out, and the text "null" in any case becomes NULL.
		/// </summary>
		public static int ID;
		public static string Name;
		public static int Passive;
		#endregion //Properties
	
		static string TableName = "tblProblemType";

		/// <summary>
		/// Adds Process to the shared command table under 900, once, before first use of the class.
		/// </summary>
		static DBProblemType()
		{
			Commands.Table.Add(900,new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// For example, 902 deletes, while 900 or 901 updates or inserts.
			if(CommandNo%10==2)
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
			if(BeforeParse!=null)
				BeforeParse();

			StringTokenizer st = new StringTokenizer(parseString);

			// Reads ID, Name and Passive in that order.
			ID = st.NextInt();
			Name = st.Next();
			Passive = st.NextInt();


			if(AfterParse!=null)
				AfterParse();

		}

		public static void Delete()
		{
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				StringBuilder sb = new StringBuilder(500);

				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				sb.Append(WhereClause());

				sqlCommand.CommandText = sb.ToString();
				sqlCommand.ExecuteNonQuery();
			}
			finally
			{
				if(sqlCommand!=null)
					sqlCommand.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				//Check if the record exist
				StringBuilder msb = new StringBuilder(100);

				msb.Append("SELECT COUNT(*) FROM ");
				msb.Append(TableName);
				msb.Append(WhereClause());

				sqlCommand.CommandText = msb.ToString();
				object recordFound = sqlCommand.ExecuteScalar();
				// Closes the count command before the chosen writer opens its own, and nulls it so
				// the finally block skips it.
				sqlCommand.Dispose();
				sqlCommand = null;

				// A null or zero count inserts; otherwise the existing row is updated.
				if(recordFound!=null && int.Parse(recordFound.ToString())>0)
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
				if(sqlCommand!=null)
					sqlCommand.Dispose();
			}
		}

		/// <summary>
		/// Runs its hooks around an UPDATE of the chosen columns, filtered by WhereClause.
		/// </summary>
		private static void _Update()
		{
			if(BeforeUpdate!=null)
				BeforeUpdate();

			StringBuilder sb = new StringBuilder (1000);
			SqlCommonCommand sqlCommand = null;

			try
			{
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				sb.Append("UPDATE ");
				sb.Append(TableName);
				sb.Append(" SET ");


				int paramCounter = 0;

				if(ID != int.MinValue)
				{
					sb.Append(" ID = ?,");
					if(ID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

					paramCounter ++;
				}

				// The column text and its parameter are added together so the "?" markers stay in
				// parameter order.
				if(Name != null)
				{
					sb.Append(" Name = ?,");
					if(Name.ToLower().Equals("null"))
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;

					paramCounter ++;
				}

				if(Passive != int.MinValue)
				{
					sb.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

					paramCounter ++;
				}

				// Removes the trailing comma after the last chosen column.
				sb.Remove(sb.Length-1,1);


				sb.Append(WhereClause());

				sqlCommand.CommandText = sb.ToString();
				// Skips execution when no column was chosen. AfterUpdate runs regardless.
				if(paramCounter > 0)
					sqlCommand.ExecuteNonQuery();

				sqlCommand.Dispose();
				sqlCommand = null;

			}
			finally
			{
				if(sqlCommand!=null)
					sqlCommand.Dispose();
			}


			if(AfterUpdate!=null)
				AfterUpdate();
		}

		private static void _Insert()
		{

			if(BeforeInsert!=null)
				BeforeInsert();

			StringBuilder sb = new StringBuilder (1000);
			SqlCommonCommand sqlCommand = null;
			try
			{
				sqlCommand = clsDB.self.sqlConnection.CreateCommand();
				sqlCommand.CommandType = CommandType.Text;

				sb.Append("INSERT INTO ");
				sb.Append(TableName);
				sb.Append(" (");


				int paramCounter = 0;

				if(ID != int.MinValue)
				{
					sb.Append(" ID,");
					if(ID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

					paramCounter ++;
				}

				if(Name != null)
				{
					sb.Append(" Name,");
					if(Name.ToLower().Equals("null"))
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;

					paramCounter ++;
				}

				if(Passive != int.MinValue)
				{
					sb.Append(" Passive,");
					if(Passive == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;

					paramCounter ++;
				}

				sb.Remove(sb.Length-1,1);

				sb.Append(") VALUES (");

				// Writes one "?" for each chosen column; two columns end as "(?,?)".
				for(int i=0; i<paramCounter;i++)
				{
					sb.Append("?,");
				}
				
				sb.Remove(sb.Length-1,1);
				sb.Append(")");


				sqlCommand.CommandText = sb.ToString();
				if(paramCounter>0)
					sqlCommand.ExecuteNonQuery();

				sqlCommand.Dispose();
				sqlCommand = null;

			}
			finally
			{
				if(sqlCommand!=null)
					sqlCommand.Dispose();
			}


			if(AfterInsert!=null)
				AfterInsert();
		}

		/// <summary>
		/// With no override, ID 3 yields " WHERE  Id = 3", with the number placed directly in the
		/// SQL text.
		/// </summary>
		public static string WhereClause()
		{
			if(WhereClauseOverride!=null)
				return WhereClauseOverride();

			string wc=" WHERE ";
			wc+=(" Id = " + ID);

			return wc;
		}
	}
}
