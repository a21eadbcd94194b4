/*
 * Applies one delimited action line to tblCustomerRisk. Process has Parse fill four static fields,
 * two integers and two doubles, and then either deletes the row keyed by MainID or inserts or
 * updates it. Update counts the matching rows to choose between _Update and _Insert. Each of those
 * writes only the fields not at their type's MinValue, and binds a field at MaxValue as NULL. The
 * two doubles are sent as BigInt after truncation to long, so fractions never reach the table. All
 * methods share the static fields, and the hooks and WhereClauseOverride let other code step in
 * between stages.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	///<summary>
	///This class represents tblCustomerRisk Database Table.
	///Action line: 90;MainID^RiskLimit^Risk^CheckX
	///</summary>
	class DBCustomerRisk
	{
		/// <summary>
		/// Each hook is called with no arguments at its stage, and a null hook is skipped. A hook
		/// may adjust the static fields before the next step reads them.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		/// <summary>
		/// When set, its result replaces the MainID key for delete, count and update. The text is
		/// appended directly, so it must start with a space and WHERE.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// MinValue (null for strings) leaves the column out; MaxValue (the text "null") writes NULL.
		/// </summary>
		public static int MainID;
		/// <summary>
		/// For the two doubles, the leave-out and NULL markers are double.MinValue and
		/// double.MaxValue, compared exactly.
		/// </summary>
		public static double RiskLimit;
		public static double Risk;
		public static int CheckX;
		private static string TableName = "tblCustomerRisk";

		///<summary>
		///Registers the 90 family at runtime.
		///</summary>
		static DBCustomerRisk()
		{
			Commands.Table.Add(90, 
				new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// For example, command 92 leaves remainder 2 and deletes the row, whereas 90 or 91 go
			// to the insert-or-update path.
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
			MainID = st.NextInt();
			// RiskLimit and Risk are read as doubles here, even though they are written later as
			// whole numbers.
			RiskLimit = st.NextDouble();
			Risk = st.NextDouble();
			CheckX = st.NextInt();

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
				// With the default key, MainID 42 gives DELETE FROM tblCustomerRisk WHERE  MainID
				// = 42.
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
				// The count command is disposed and nulled so the finally block does not dispose
				// it a second time.
				Cmd.Dispose(); Cmd = null;

				// A null scalar or a zero count leads to an insert, and a positive count to an
				// update.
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
				int FieldsSet = 0;

				if(MainID != int.MinValue)
				{
					commandText.Append(" MainID = ?,");
					if(MainID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@MainID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@MainID",System.Data.SqlDbType.Int)).Value = MainID;
					FieldsSet++;
				}
				// The column is skipped only at exactly double.MinValue. Any other value,
				// negatives included, is written.
				if(RiskLimit != double.MinValue)
				{
					commandText.Append(" RiskLimit = ?,");
					// The (long) cast truncates toward zero, so 1250.75 is stored as 1250 and -3.9
					// as -3.
					if(RiskLimit == double.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@RiskLimit",System.Data.SqlDbType.BigInt)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@RiskLimit",System.Data.SqlDbType.BigInt)).Value = (long)RiskLimit;
					FieldsSet++;
				}
				if(Risk != double.MinValue)
				{
					commandText.Append(" Risk = ?,");
					if(Risk == double.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@Risk",System.Data.SqlDbType.BigInt)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Risk",System.Data.SqlDbType.BigInt)).Value = (long)Risk;
					FieldsSet++;
				}
				if(CheckX != int.MinValue)
				{
					commandText.Append(" CheckX = ?,");
					if(CheckX == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@CheckX",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@CheckX",System.Data.SqlDbType.Int)).Value = CheckX;
					FieldsSet++;
				}

				// Removes the comma after the last SET item before the WHERE text is appended.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(WhereClause());

				Cmd.CommandText = commandText.ToString();

				// When all four fields are at MinValue nothing is executed, though AfterUpdate
				// still runs.
				if(FieldsSet > 0)
					Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}

			// This is reached only when the command block did not throw.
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

				if(MainID != int.MinValue)
				{
					commandText.Append(" MainID,");
					if(MainID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@MainID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@MainID",System.Data.SqlDbType.Int)).Value = MainID;
					FieldsSet++;
				}
				if(RiskLimit != double.MinValue)
				{
					commandText.Append(" RiskLimit,");
					if(RiskLimit == double.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@RiskLimit",System.Data.SqlDbType.BigInt)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@RiskLimit",System.Data.SqlDbType.BigInt)).Value = (long)RiskLimit;
					FieldsSet++;
				}
				// Same truncation as in _Update: a Risk of 99.99 is inserted as 99.
				if(Risk != double.MinValue)
				{
					commandText.Append(" Risk,");
					if(Risk == double.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@Risk",System.Data.SqlDbType.BigInt)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@Risk",System.Data.SqlDbType.BigInt)).Value = (long)Risk;
					FieldsSet++;
				}
				if(CheckX != int.MinValue)
				{
					commandText.Append(" CheckX,");
					if(CheckX == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@CheckX",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@CheckX",System.Data.SqlDbType.Int)).Value = CheckX;
					FieldsSet++;
				}

				// Example: with MainID and Risk set, the text becomes INSERT INTO tblCustomerRisk
				// ( MainID, Risk) VALUES (?,?). The loop writes one ? for each counted field.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(") VALUES (");
				for (int i = 0; i < FieldsSet; i++)
					commandText.Append("?,");
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(")");

				Cmd.CommandText = commandText.ToString();

				// With zero fields the text has an empty column list, so execution is skipped;
				// AfterInsert is still called.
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
			// The row is keyed on MainID alone, and a MainID still at int.MinValue is concatenated
			// as its number.
			return " WHERE  MainID = " + MainID;
		}
	}
}
