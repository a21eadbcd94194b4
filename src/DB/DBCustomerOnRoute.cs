/*
 * Applies one delimited action line to tblCustomerOnRoute. Process hands the text to Parse, which
 * fills the five static column fields, and then either deletes the matching row or inserts or
 * updates it. Update counts the rows that match WhereClause and picks _Update or _Insert. Those
 * two build parameterised SQL from only the fields that are not int.MinValue. Every method reads
 * the same static fields, so Parse must run first, and each write uses whatever the last Parse or
 * a hook left there. Optional static hooks run around parsing, updating and inserting, and
 * WhereClauseOverride replaces the default row key.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	///<summary>
	///This class represents tblCustomerOnRoute Database Table.
	///Action line: 80;RouteID^CustomerID^CustomerPosition^Passive^RouteType
	///</summary>
	class DBCustomerOnRoute
	{
		/// <summary>
		/// Hooks are static delegates called with no arguments, and a null hook is skipped. Because
		/// they run between steps, a hook can read or change the static fields before the next step
		/// uses them.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		/// <summary>
		/// When set, its result replaces the whole WHERE text for delete, count and update alike.
		/// The text is appended directly after the table name, so it must supply its own leading
		/// space and the WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// MinValue (null for strings) leaves the column out; MaxValue (the text "null") writes NULL.
		/// </summary>
		public static int RouteID;
		/// <summary>
		/// Together with RouteID, this value forms the default row key in WhereClause.
		/// </summary>
		public static int CustomerID;
		public static int CustomerPosition;
		public static int Passive;
		public static int RouteType;
		private static string TableName = "tblCustomerOnRoute";

		///<summary>
		///Registers the 80 family at runtime.
		///</summary>
		static DBCustomerOnRoute()
		{
			// A static constructor runs before the first use of any static member, so this entry
			// is added only once the class has been touched.
			Commands.Table.Add(80, 
				new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// The last digit picks the action. A command number such as 82 (82 % 10 = 2) deletes
			// the row, while 80, 81 or 83 fall through to the insert-or-update path.
			if (CommandNo%10 == 2)
			{
				Delete();
				return;
			}
			Update(); 
		}

		public static void Parse(string parseString)
		{
			if (BeforeParse != null)
				BeforeParse();
			StringTokenizer st = new StringTokenizer(parseString);
			// Tokens are read in the fixed order of the action line. Changing the column order
			// means changing both this sequence and the line format in the class summary.
			RouteID = st.NextInt();
			CustomerID = st.NextInt();
			CustomerPosition = st.NextInt();
			Passive = st.NextInt();
			RouteType = st.NextInt();

			if (AfterParse != null)
				AfterParse();
		}

		public static void Delete()
		{
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;
				// The key comes from the freshly parsed fields unless WhereClauseOverride is set.
				// With the default, RouteID 5 and CustomerID 7 give DELETE FROM tblCustomerOnRoute
				// WHERE  RouteID = 5 AND CustomerID = 7.
				Cmd.CommandText = "DELETE FROM " + TableName + WhereClause();
				Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}
		}

		public static void Update()
		{
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;
				Cmd.CommandText = "SELECT COUNT(*) FROM " + TableName + WhereClause();

				object rowCount = Cmd.ExecuteScalar();
				// The count command is disposed and nulled here so the finally block does not
				// dispose it again. _Update or _Insert then opens its own command.
				Cmd.Dispose(); Cmd = null;

				// A null scalar or a count of 0 leads to an insert. Any positive count leads to an
				// update, which touches every row the WHERE text matches.
				if (rowCount != null && int.Parse(rowCount.ToString()) > 0)
					_Update();
				else
					_Insert();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}
		}

		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;

				commandText.Append("UPDATE "); 
				commandText.Append(TableName); 
				commandText.Append(" SET ");
				// Counts the columns written. Each column's SET text and its parameter are
				// appended together, so the ? marks and the parameters stay in the same order.
				int FieldsSet = 0;

				// A column is skipped when it holds int.MinValue. The key columns are set too, so
				// under the default WHERE they are written back to the same values they are
				// matched on.
				if(RouteID != int.MinValue)
				{
					commandText.Append(" RouteID = ?,");
					if(RouteID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteID",System.Data.SqlDbType.Int)).Value = RouteID;
					FieldsSet++;
				}
				if(CustomerID != int.MinValue)
				{
					commandText.Append(" CustomerID = ?,");
					if(CustomerID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerID",System.Data.SqlDbType.Int)).Value = CustomerID;
					FieldsSet++;
				}
				if(CustomerPosition != int.MinValue)
				{
					commandText.Append(" CustomerPosition = ?,");
					if(CustomerPosition == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerPosition",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerPosition",System.Data.SqlDbType.Int)).Value = CustomerPosition;
					FieldsSet++;
				}
				if(Passive != int.MinValue)
				{
					commandText.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					FieldsSet++;
				}
				if(RouteType != int.MinValue)
				{
					commandText.Append(" RouteType = ?,");
					if(RouteType == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteType",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteType",System.Data.SqlDbType.Int)).Value = RouteType;
					FieldsSet++;
				}

				// Drops the trailing comma, so SET  RouteID = ?, Passive = ?, becomes SET  RouteID
				// = ?, Passive = ? before the WHERE text is appended.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(WhereClause());

				Cmd.CommandText = commandText.ToString();

				// With no columns counted the text is not a runnable statement, so nothing is
				// executed, yet AfterUpdate below still runs.
				if(FieldsSet > 0)
					Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}

			// This is reached only if the command block did not throw, because it sits after the
			// finally.
			if (AfterUpdate != null)
				AfterUpdate();
		}

		private static void _Insert()
		{
			if (BeforeInsert != null)
				BeforeInsert();

			StringBuilder commandText = new StringBuilder(1000);
			SqlCommonCommand Cmd = null;
			try
			{
				Cmd = clsDB.self.sqlConnection.CreateCommand();
				Cmd.CommandType = CommandType.Text;

				commandText.Append("INSERT INTO ");
				commandText.Append(TableName);
				commandText.Append(" (");
				int FieldsSet = 0;

				if(RouteID != int.MinValue)
				{
					commandText.Append(" RouteID,");
					if(RouteID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteID",System.Data.SqlDbType.Int)).Value = RouteID;
					FieldsSet++;
				}
				if(CustomerID != int.MinValue)
				{
					commandText.Append(" CustomerID,");
					if(CustomerID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerID",System.Data.SqlDbType.Int)).Value = CustomerID;
					FieldsSet++;
				}
				if(CustomerPosition != int.MinValue)
				{
					commandText.Append(" CustomerPosition,");
					if(CustomerPosition == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerPosition",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@CustomerPosition",System.Data.SqlDbType.Int)).Value = CustomerPosition;
					FieldsSet++;
				}
				if(Passive != int.MinValue)
				{
					commandText.Append(" Passive,");
					if(Passive == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Passive",System.Data.SqlDbType.Int)).Value = Passive;
					FieldsSet++;
				}
				if(RouteType != int.MinValue)
				{
					commandText.Append(" RouteType,");
					if(RouteType == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteType",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@RouteType",System.Data.SqlDbType.Int)).Value = RouteType;
					FieldsSet++;
				}

				// Example: with RouteID, CustomerID and Passive set, the text becomes INSERT INTO
				// tblCustomerOnRoute ( RouteID, CustomerID, Passive) VALUES (?,?,?). One ? is
				// written for each counted column.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(") VALUES (");
				for (int i = 0; i < FieldsSet; i++)
					commandText.Append("?,");
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(")");

				Cmd.CommandText = commandText.ToString();

				// With zero columns the built text has no valid column list, so execution is
				// skipped, but AfterInsert is still called.
				if (FieldsSet > 0)
					Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}

			if (AfterInsert != null)
				AfterInsert();
		}

		private static string WhereClause()
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			// Values are concatenated as integers, so a key still at int.MinValue appears as
			// RouteID = -2147483648 rather than being left out.
			return " WHERE  RouteID = " + RouteID + " AND CustomerID = " + CustomerID;
		}
	}
}
