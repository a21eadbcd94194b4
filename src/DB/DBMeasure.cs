/*
 * Applies one incoming text record to the tblSurvey table, deleting the matching row or writing it
 * with an update-or-insert. Process parses the string into static fields and then calls Delete or
 * Update. Update counts the rows matching WhereClause and picks _Update or _Insert, and both build
 * their column lists from the same fields. Because the record lives in static fields, Parse has to
 * come before either writer. Two of the five columns are strings, and they follow their own rules
 * for skipping and for NULL.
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
	internal class DBMeasure
	{
		#region Events
		/// <summary>
		/// Hooks run only when they are set, and they run before or after reading the fields or
		/// writing them, so a Before handler can still change what is written.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		public static WhereClauseHandler WhereClauseOverride = null;
		#endregion  //Events

		#region Properties
		public static int ID;
		/// <summary>
		/// For the string columns, a null reference leaves the column out, the text "null" in any
		/// letter case stores NULL, and other text is sent as NVarChar.
		/// </summary>
		public static string Name;
		public static int Passive;
		/// <summary>
		/// Although the name suggests an ID, this column is held and sent as a string, so it
		/// follows the Name rules rather than the int.MinValue/int.MaxValue ones.
		/// </summary>
		public static string CustomerGroupId;
		public static int IsCheckList;
		#endregion //Properties
	
		static string TableName = "tblSurvey";

		/// <summary>
		/// Adds Process to the shared command table under 220. Since 220 % 10 is 0, that number
		/// itself takes the update path.
		/// </summary>
		static DBMeasure()
		{
			Commands.Table.Add(220,new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// A last digit of 2 means delete; for example, 222 deletes, while 220 or 221 updates
			// or inserts.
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

			// Tokens are read in a fixed order: ID, Name, Passive, CustomerGroupId, IsCheckList.
			ID = st.NextInt();
			Name = st.Next();
			Passive = st.NextInt();
			CustomerGroupId = st.Next();
			IsCheckList = st.NextInt();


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
				sqlCommand.Dispose();
				// The count command is released here because the chosen writer creates its own.
				// Nulling it stops the finally block from disposing it again.
				sqlCommand = null;

				// A missing result or a zero count inserts, and a positive count updates.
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
		/// Builds an UPDATE over the chosen columns and applies it with the same filter the
		/// existence check used.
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

				if(Name != null)
				{
					sb.Append(" Name = ?,");
					// ToLower lets "NULL", "Null" and "null" all map to DBNull. A null reference
					// never reaches here because the check above excludes it.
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

				if(CustomerGroupId != null)
				{
					sb.Append(" CustomerGroupId = ?,");
					if(CustomerGroupId.ToLower().Equals("null"))
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", SqlDbType.NVarChar)).Value = CustomerGroupId;

					paramCounter ++;
				}

				if(IsCheckList != int.MinValue)
				{
					sb.Append(" IsCheckList = ?,");
					if(IsCheckList == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsCheckList", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsCheckList", SqlDbType.Int)).Value = IsCheckList;

					paramCounter ++;
				}

				// Cuts the trailing comma left by the last chosen column.
				sb.Remove(sb.Length-1,1);


				sb.Append(WhereClause());

				sqlCommand.CommandText = sb.ToString();
				// Nothing runs when no column was chosen, but AfterUpdate is still called.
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

		/// <summary>
		/// Builds an INSERT that names only the chosen columns, in the same order their parameters
		/// were added.
		/// </summary>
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

				if(CustomerGroupId != null)
				{
					sb.Append(" CustomerGroupId,");
					if(CustomerGroupId.ToLower().Equals("null"))
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", SqlDbType.NVarChar)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupId", SqlDbType.NVarChar)).Value = CustomerGroupId;

					paramCounter ++;
				}

				if(IsCheckList != int.MinValue)
				{
					sb.Append(" IsCheckList,");
					if(IsCheckList == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsCheckList", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsCheckList", SqlDbType.Int)).Value = IsCheckList;

					paramCounter ++;
				}

				sb.Remove(sb.Length-1,1);

				sb.Append(") VALUES (");

				// Emits one marker per column, so five chosen columns end as "(?,?,?,?,?)" after
				// the last comma is removed.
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
		/// Public, so other code can read the filter that Delete, Update and _Update use. With no
		/// override, ID 12 gives " WHERE  Id = 12".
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
