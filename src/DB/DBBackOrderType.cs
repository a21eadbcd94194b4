/*
 * Keeps tblBackOrderType in step with command lines that carry seven integer columns. Process
 * parses the line into the static fields and deletes the matching row when the command number ends
 * in 2. Otherwise it counts matching rows to choose between _Update and _Insert. Both writers
 * build their SQL one included column at a time, adding a parameter for each column in the same
 * order as its ? marker. The static fields and hooks are shared by every call, so Parse must come
 * first.
 */
using System;
using System.Data;
using System.Text;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	///<summary>
	///This class represents tblBackOrderType Database Table.
	///Action line: 1800;ID^WarehouseTypeId^IsDamaged^InvoiceTypeId^OrderTypeId^EffectBalance^vanStockMultiply
	///</summary>
	class DBBackOrderType
	{
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		/// <summary>
		/// A non-null handler replaces the key filter for Delete, the existence count and _Update.
		/// _Insert builds no WHERE clause, so it is unaffected. The returned text is appended
		/// directly after the table name or SET list, so it needs its own leading space and WHERE
		/// keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// MinValue (null for strings) leaves the column out; MaxValue (the text "null") writes NULL.
		/// </summary>
		public static int ID;
		public static int WarehouseTypeId;
		public static int IsDamaged;
		public static int InvoiceTypeId;
		public static int OrderTypeId;
		public static int EffectBalance;
		public static int vanStockMultiply;
		private static string TableName = "tblBackOrderType";

		///<summary>
		///Registers the 1800 family at runtime.
		///</summary>
		static DBBackOrderType()
		{
			// The runtime runs the static constructor once, before the first static member of
			// DBBackOrderType is used. Key 1800 is therefore added to Commands.Table only after
			// something touches this class.
			Commands.Table.Add(1800, 
				new DBProcessEventHandler(Process));
		}

		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// Only the units digit is tested. For example, 1802 gives 2, which deletes and
			// returns; 1800 gives 0, which reaches Update and then updates or inserts.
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
			// All seven values are read with NextInt in the fixed order ID through
			// vanStockMultiply. A token out of place lands in the wrong column, since nothing here
			// checks the values.
			ID = st.NextInt();
			WarehouseTypeId = st.NextInt();
			IsDamaged = st.NextInt();
			InvoiceTypeId = st.NextInt();
			OrderTypeId = st.NextInt();
			EffectBalance = st.NextInt();
			vanStockMultiply = st.NextInt();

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

				// Counts with the same filter that _Update will use, so the existence check and
				// the later UPDATE agree on which rows match.
				object rowCount = Cmd.ExecuteScalar();
				Cmd.Dispose(); Cmd = null;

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
			// Runs before the command text is built, so any change a handler makes to the static
			// fields shows up in the statement.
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

				if(ID != int.MinValue)
				{
					// The key column is also part of the SET list, so it is rewritten with the
					// parsed ID. Under the default WHERE this equals its current value.
					commandText.Append(" ID = ?,");
					if(ID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					FieldsSet++;
				}
				if(WarehouseTypeId != int.MinValue)
				{
					commandText.Append(" WarehouseTypeId = ?,");
					if(WarehouseTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@WarehouseTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@WarehouseTypeId",System.Data.SqlDbType.Int)).Value = WarehouseTypeId;
					FieldsSet++;
				}
				if(IsDamaged != int.MinValue)
				{
					commandText.Append(" IsDamaged = ?,");
					if(IsDamaged == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@IsDamaged",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@IsDamaged",System.Data.SqlDbType.Int)).Value = IsDamaged;
					FieldsSet++;
				}
				if(InvoiceTypeId != int.MinValue)
				{
					commandText.Append(" InvoiceTypeId = ?,");
					if(InvoiceTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId",System.Data.SqlDbType.Int)).Value = InvoiceTypeId;
					FieldsSet++;
				}
				if(OrderTypeId != int.MinValue)
				{
					commandText.Append(" OrderTypeId = ?,");
					if(OrderTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@OrderTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@OrderTypeId",System.Data.SqlDbType.Int)).Value = OrderTypeId;
					FieldsSet++;
				}
				if(EffectBalance != int.MinValue)
				{
					commandText.Append(" EffectBalance = ?,");
					if(EffectBalance == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@EffectBalance",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@EffectBalance",System.Data.SqlDbType.Int)).Value = EffectBalance;
					FieldsSet++;
				}
				if(vanStockMultiply != int.MinValue)
				{
					commandText.Append(" vanStockMultiply = ?,");
					if(vanStockMultiply == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@vanStockMultiply",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@vanStockMultiply",System.Data.SqlDbType.Int)).Value = vanStockMultiply;
					FieldsSet++;
				}

				// Removes the comma left by the last included column. With ID = 3, IsDamaged =
				// int.MaxValue and the other five at int.MinValue, the text becomes UPDATE
				// tblBackOrderType SET  ID = ?, IsDamaged = ? WHERE  Id = 3, with values 3 then
				// DBNull.
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(WhereClause());

				Cmd.CommandText = commandText.ToString();

				// Execution is skipped when every field was left out. In that case the removal
				// above took the space after SET, and the text is never sent.
				if(FieldsSet > 0)
					Cmd.ExecuteNonQuery();
			}
			finally
			{
				if (Cmd != null)
					Cmd.Dispose();
			}

			// Placed after the finally block, so it runs only when building and executing finished
			// without an exception.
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
				// Counts the included columns. The same count later decides how many ? markers the
				// VALUES list gets.
				int FieldsSet = 0;

				if(ID != int.MinValue)
				{
					commandText.Append(" ID,");
					if(ID == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@ID",System.Data.SqlDbType.Int)).Value = ID;
					FieldsSet++;
				}
				if(WarehouseTypeId != int.MinValue)
				{
					commandText.Append(" WarehouseTypeId,");
					if(WarehouseTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@WarehouseTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@WarehouseTypeId",System.Data.SqlDbType.Int)).Value = WarehouseTypeId;
					FieldsSet++;
				}
				if(IsDamaged != int.MinValue)
				{
					commandText.Append(" IsDamaged,");
					if(IsDamaged == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@IsDamaged",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@IsDamaged",System.Data.SqlDbType.Int)).Value = IsDamaged;
					FieldsSet++;
				}
				if(InvoiceTypeId != int.MinValue)
				{
					commandText.Append(" InvoiceTypeId,");
					if(InvoiceTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@InvoiceTypeId",System.Data.SqlDbType.Int)).Value = InvoiceTypeId;
					FieldsSet++;
				}
				if(OrderTypeId != int.MinValue)
				{
					commandText.Append(" OrderTypeId,");
					if(OrderTypeId == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@OrderTypeId",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@OrderTypeId",System.Data.SqlDbType.Int)).Value = OrderTypeId;
					FieldsSet++;
				}
				if(EffectBalance != int.MinValue)
				{
					commandText.Append(" EffectBalance,");
					if(EffectBalance == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@EffectBalance",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@EffectBalance",System.Data.SqlDbType.Int)).Value = EffectBalance;
					FieldsSet++;
				}
				if(vanStockMultiply != int.MinValue)
				{
					commandText.Append(" vanStockMultiply,");
					if(vanStockMultiply == int.MaxValue)
						Cmd.Parameters.Add(new SqlCommonParameter("@vanStockMultiply",System.Data.SqlDbType.Int)).Value = System.DBNull.Value;
					else
						Cmd.Parameters.Add(new SqlCommonParameter("@vanStockMultiply",System.Data.SqlDbType.Int)).Value = vanStockMultiply;
					FieldsSet++;
				}

				// The column list and the marker list are built separately but from the same
				// count. With only ID and WarehouseTypeId included, the text is INSERT INTO
				// tblBackOrderType ( ID, WarehouseTypeId) VALUES (?,?).
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(") VALUES (");
				for (int i = 0; i < FieldsSet; i++)
					commandText.Append("?,");
				commandText.Remove(commandText.Length -1,1);
				commandText.Append(")");

				Cmd.CommandText = commandText.ToString();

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
			// Default filter built from the last parsed ID; for example, ID = 7 gives ' WHERE  Id
			// = 7'.
			return " WHERE  Id = " + ID;
		}
	}
}
