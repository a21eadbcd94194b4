/*
 * Keeps one tblInvoiceDetail row in step with a delimited text record. The static constructor
 * registers Process under command number 660; Process calls Parse to fill the static fields, then
 * either deletes the row or upserts it. The upsert path runs a COUNT query through WhereClause,
 * then builds a positional UPDATE or INSERT from whichever fields are not marked as skipped. All
 * methods share the static fields, so the values in use are always those from the last Parse, and
 * the optional hook delegates run around parsing, updating and inserting.
 */
using System;
using System.Data;
using System.Text;

using bravaNia;
using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	/// <summary>
	/// DB Table Updater for tblInvoiceDetail
	/// </summary>
	/// <remarks> 
	/// This table updater handles add/update/delete for table tblInvoiceDetail
	/// </remarks>
	class DBInvoiceDetail
	{
		/// <summary>
		/// Optional hooks, each checked for null before being invoked. The Before hooks run before
		/// their step and can read or change the static fields that step will use; the After hooks
		/// run once the step finishes without throwing.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the default key filter in every DELETE, COUNT and UPDATE
		/// built here. It must return text that starts with a leading space and WHERE, because it
		/// is appended straight after the table name or SET list.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Column values for the current record, filled by Parse. In _Update and _Insert, MinValue
		/// of a field's type leaves that column out of the statement, MaxValue writes SQL NULL, and
		/// any other value is sent as a parameter.
		/// </summary>
		public static int ID; // @Id@
		public static int InvoiceListId; // @InvoiceListId@
		public static int ProductId; // @ProductId@
		public static int SelectedUnit; // @SelectedUnit@
		public static float SelectedUnitX; // @SelectedUnitX@
		public static double VatPer; // @VatPer@
		public static double ProductPrice; // @ProductPrice@
		public static double TotalCost; // @TotalCost@
		public static double TotalVat; // @TotalVat@
		public static double Quantity; // @Quantity@
		public static int Passive; // @Passive@
		public static int InvoiceDetailTypeId; // @InvoiceDetailTypeId@
		public static float DiscountPer;
		public static int OrderDetailId;
		public static int VatAmountPart1;

		private static String TableName = "tblInvoiceDetail";

		/// <summary>
		/// A static constructor runs once, before the class is first used, so the command-660 entry
		/// exists only after something has touched DBInvoiceDetail.
		/// </summary>
		static DBInvoiceDetail() 
		{
			Commands.Table.Add(660, new DBProcessEventHandler(Process)); 
		}


		/// <summary>
		/// A command number whose last digit is 2 deletes, and any other number upserts. For
		/// example, 662 % 10 == 2 leads to Delete, while 660 % 10 == 0 leads to Update. Parse
		/// always runs first, so WhereClause sees the new ID.
		/// </summary>
		public static void Process(int CommandNo,String parseString) 
		{
			Parse(parseString);

			if (CommandNo%10 == 2)
				Delete();
			else
				Update();
		}

		/// <summary>
		/// Reads exactly fifteen values in a fixed order: ID, InvoiceListId, ProductId,
		/// SelectedUnit, SelectedUnitX, VatPer, ProductPrice, TotalCost, TotalVat, Quantity,
		/// Passive, InvoiceDetailTypeId, DiscountPer, OrderDetailId and VatAmountPart1. The sender
		/// must use the same order and types, because the tokenizer has no field names to match on.
		/// BeforeParse runs before any field is overwritten, and AfterParse runs once all fifteen
		/// are set.
		/// </summary>
		public static void Parse(String parseString) 
		{
			if (BeforeParse != null)
				BeforeParse();

			StringTokenizer dtokenizer = new StringTokenizer(parseString);
			ID = dtokenizer.NextInt(); // ID
			InvoiceListId = dtokenizer.NextInt(); // InvoiceListId
			ProductId = dtokenizer.NextInt(); // ProductId
			SelectedUnit = dtokenizer.NextInt(); // SelectedUnit
			SelectedUnitX = dtokenizer.NextFloat(); // SelectedUnitx
			VatPer = dtokenizer.NextDouble(); // VatPer
			ProductPrice = dtokenizer.NextDouble(); // ProductPrice
			TotalCost = dtokenizer.NextDouble(); // TotalCost
			TotalVat = dtokenizer.NextDouble(); // TotalVat
			Quantity = dtokenizer.NextDouble(); // Quantity
			Passive = dtokenizer.NextInt(); // Passive
			InvoiceDetailTypeId = dtokenizer.NextInt(); // InvoiceDetailTypeId
			DiscountPer = dtokenizer.NextFloat();
			OrderDetailId = dtokenizer.NextInt();
			VatAmountPart1 = dtokenizer.NextInt();
			if (AfterParse != null)
				AfterParse();
		}

		/// <summary>
		/// Removes every row matched by WhereClause, normally the row with the current ID. No hooks
		/// run on this path, and the command is disposed in finally even when execution throws.
		/// </summary>
		public static void Delete() 
		{
			SqlCommonCommand command = null;
			try 
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				StringBuilder sb = new StringBuilder(500);
				sb.Append("DELETE FROM ");
				sb.Append(TableName);
				sb.Append(DBInvoiceDetail.WhereClause());
				
				command.CommandText = sb.ToString();
				command.ExecuteNonQuery();
			} 
			finally 
			{
				if (command != null)
					command.Dispose();
			}
		}

		/// <summary>
		/// Performs an upsert. A row count above zero sends control to _Update, and zero or a null
		/// scalar sends it to _Insert. The count runs on its own command, which is disposed and set
		/// to null before branching. Setting it to null means the finally block does not dispose it
		/// a second time, and a failed COUNT still gets it disposed.
		/// </summary>
		public static void Update() 
		{
			SqlCommonCommand command = null;
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				
				// Check if our record
				StringBuilder sb = new StringBuilder(100);
				sb.Append("SELECT COUNT(*) FROM ");
				sb.Append(TableName);
				sb.Append(DBInvoiceDetail.WhereClause());
				
				command.CommandText = sb.ToString();
				Object o = command.ExecuteScalar();
				command.Dispose();
				command = null;

				// The scalar is converted through its string form, so any numeric type the
				// provider returns for COUNT(*) is accepted, for example an Int64 of 1 becomes "1"
				// and then 1.
				if ((o != null) && (Int32.Parse(o.ToString()) > 0)) 
					_Update();
				else 
					_Insert();
			}
			finally 
			{
				if (command != null)
					command.Dispose();
			}
		}


		/// <summary>
		/// Builds "UPDATE tblInvoiceDetail SET col = ?, ..." with one positional placeholder per
		/// included column. Each parameter is added in the same order as its placeholder. ID is
		/// also written into SET, so a row found by a custom WhereClauseOverride takes the parsed
		/// ID.
		/// </summary>
		private static void _Update()
		{
			if (BeforeUpdate != null)
				BeforeUpdate();

			StringBuilder query = new StringBuilder(1000);
			SqlCommonCommand command = null;
			
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				
				query.Append("UPDATE ");
				query.Append(TableName);
				query.Append(" SET ");

				// Columns 
				int count = 0;
				if (ID != Int32.MinValue) 
				{
					query.Append(" ID = ?,");
					if (ID == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = ID;
					count++;
				}
				if (InvoiceListId != Int32.MinValue) 
				{
					query.Append(" InvoiceListId = ?,");
					if (InvoiceListId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@InvoiceListId",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@InvoiceListId",SqlDbType.Int)).Value = InvoiceListId;
					count++;
				}
				if (ProductId != Int32.MinValue) 
				{
					query.Append(" ProductId = ?,");
					if (ProductId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = ProductId;
					count++;
				}
				if (SelectedUnit != Int32.MinValue) 
				{
					query.Append(" SelectedUnit = ?,");
					if (SelectedUnit == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = SelectedUnit;
					count++;
				}
				if (SelectedUnitX != float.MinValue) 
				{
					query.Append(" SelectedUnitX = ?,");
					if (SelectedUnitX == float.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = SelectedUnitX;
					count++;
				}
				if (VatPer != Double.MinValue) 
				{
					query.Append(" VatPer = ?,");
					if (VatPer == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = VatPer;
					count++;
				}
				if (ProductPrice != Double.MinValue) 
				{
					query.Append(" ProductPrice = ?,");
					if (ProductPrice == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = ProductPrice;
					count++;
				}
				if (TotalCost != Double.MinValue) 
				{
					query.Append(" TotalCost = ?,");
					if (TotalCost == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = TotalCost;
					count++;
				}
				if (TotalVat != Double.MinValue) 
				{
					query.Append(" TotalVat = ?,");
					if (TotalVat == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@TotalVat",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@TotalVat",SqlDbType.Float)).Value = TotalVat;
					count++;
				}
				if (Quantity != Double.MinValue) 
				{
					query.Append(" Quantity = ?,");
					if (Quantity == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Quantity",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@Quantity",SqlDbType.Float)).Value = Quantity;
					count++;
				}
				if (Passive != Int32.MinValue) 
				{
					query.Append(" Passive = ?,");
					if (Passive == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = Passive;
					count++;
				}
				if (InvoiceDetailTypeId != Int32.MinValue) 
				{
					query.Append(" InvoiceDetailTypeId = ?,");
					if (InvoiceDetailTypeId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@InvoiceDetailTypeId",SqlDbType.Int)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@InvoiceDetailTypeId",SqlDbType.Int)).Value = InvoiceDetailTypeId;
					count++;
				}
				if (DiscountPer != float.MinValue) 
				{
					query.Append(" DiscountPer = ?,");
					if (DiscountPer == float.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@DiscountPer",SqlDbType.Float)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@DiscountPer",SqlDbType.Float)).Value = DiscountPer;
					count++;
				}
				if (OrderDetailId != Int32.MinValue) 
				{
					query.Append(" OrderDetailId = ?,");
					if (OrderDetailId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@OrderDetailId",SqlDbType.Int)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@OrderDetailId",SqlDbType.Int)).Value = OrderDetailId;
					count++;
				}
				if (VatAmountPart1 != Int32.MinValue) 
				{
					query.Append(" VatAmountPart1 = ?,");
					if (VatAmountPart1 == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@VatAmountPart1",SqlDbType.Int)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@VatAmountPart1",SqlDbType.Int)).Value = VatAmountPart1;
					count++;
				}
				// Drops the trailing comma of the last " col = ?," entry. If no column was
				// included, the trailing space of " SET " is dropped instead, which is harmless
				// only because count is 0 and nothing executes.
				query.Remove(query.Length-1,1);
				query.Append(DBInvoiceDetail.WhereClause());
	
				// The command is disposed and set to null inside try, so the finally block only
				// disposes it when an exception skipped these lines.
				command.CommandText = query.ToString();
				if (count > 0) 
					command.ExecuteNonQuery();
				
				command.Dispose();
				command = null;
			}
			finally 
			{
				if (command != null)
					command.Dispose();
			}
			// Runs after the command is released and only if nothing threw, whether or not the
			// UPDATE actually executed.
			if (AfterUpdate != null)
				AfterUpdate();
		}



		/// <summary>
		/// Builds "INSERT INTO tblInvoiceDetail ( col, ...) VALUES (?, ...)" using the same
		/// MinValue and MaxValue rules and column order as _Update, so the parameter order matches
		/// the column list. BeforeInsert runs before any SQL text is built.
		/// </summary>
		private static void _Insert() 
		{
			if (BeforeInsert != null)
				BeforeInsert();
			
			StringBuilder query = new StringBuilder(1000);
			SqlCommonCommand command = null;
			
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType = CommandType.Text;
				
				query.Append("INSERT INTO ");
				query.Append(TableName);
				query.Append(" (");

				// Columns
				int count = 0;
				if (ID != Int32.MinValue) 
				{
					query.Append(" ID,");
					if (ID == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@ID",SqlDbType.Int)).Value = ID;
					count++;
				}
				if (InvoiceListId != Int32.MinValue) 
				{
					query.Append(" InvoiceListId,");
					if (InvoiceListId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@InvoiceListId",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@InvoiceListId",SqlDbType.Int)).Value = InvoiceListId;
					count++;
				}
				if (ProductId != Int32.MinValue) 
				{
					query.Append(" ProductId,");
					if (ProductId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@ProductId",SqlDbType.Int)).Value = ProductId;
					count++;
				}
				if (SelectedUnit != Int32.MinValue) 
				{
					query.Append(" SelectedUnit,");
					if (SelectedUnit == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnit",SqlDbType.Int)).Value = SelectedUnit;
					count++;
				}
				if (SelectedUnitX != float.MinValue) 
				{
					query.Append(" SelectedUnitX,");
					if (SelectedUnitX == float.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@SelectedUnitX",SqlDbType.Float)).Value = SelectedUnitX;
					count++;
				}
				if (VatPer != Double.MinValue) 
				{
					query.Append(" VatPer,");
					if (VatPer == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@VatPer",SqlDbType.Float)).Value = VatPer;
					count++;
				}
				if (ProductPrice != Double.MinValue) 
				{
					query.Append(" ProductPrice,");
					if (ProductPrice == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@ProductPrice",SqlDbType.Float)).Value = ProductPrice;
					count++;
				}
				if (TotalCost != Double.MinValue) 
				{
					query.Append(" TotalCost,");
					if (TotalCost == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@TotalCost",SqlDbType.Float)).Value = TotalCost;
					count++;
				}
				if (TotalVat != Double.MinValue) 
				{
					query.Append(" TotalVat,");
					if (TotalVat == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@TotalVat",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@TotalVat",SqlDbType.Float)).Value = TotalVat;
					count++;
				}
				if (Quantity != Double.MinValue) 
				{
					query.Append(" Quantity,");
					if (Quantity == Double.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Quantity",SqlDbType.Float)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@Quantity",SqlDbType.Float)).Value = Quantity;
					count++;
				}
				if (Passive != Int32.MinValue) 
				{
					query.Append(" Passive,");
					if (Passive == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = DBNull.Value;
					else 
						command.Parameters.Add(new SqlCommonParameter("@Passive",SqlDbType.Int)).Value = Passive;
					count++;
				}
				if (InvoiceDetailTypeId != Int32.MinValue) 
				{
					query.Append(" InvoiceDetailTypeId,");
					if (InvoiceDetailTypeId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@InvoiceDetailTypeId",SqlDbType.Int)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@InvoiceDetailTypeId",SqlDbType.Int)).Value = InvoiceDetailTypeId;
					count++;
				}
				if (DiscountPer != float.MinValue) 
				{
					query.Append(" DiscountPer,");
					if (DiscountPer == float.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@DiscountPer",SqlDbType.Float)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@DiscountPer",SqlDbType.Float)).Value = DiscountPer;
					count++;
				}
				if (OrderDetailId != Int32.MinValue) 
				{
					query.Append(" OrderDetailId,");
					if (OrderDetailId == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@OrderDetailId",SqlDbType.Int)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@OrderDetailId",SqlDbType.Int)).Value = OrderDetailId;
					count++;
				}
				if (VatAmountPart1 != Int32.MinValue) 
				{
					query.Append(" VatAmountPart1,");
					if (VatAmountPart1 == Int32.MaxValue)
						command.Parameters.Add(new SqlCommonParameter("@VatAmountPart1",SqlDbType.Int)).Value = DBNull.Value;
					else
						command.Parameters.Add(new SqlCommonParameter("@VatAmountPart1",SqlDbType.Int)).Value = VatAmountPart1;
					count++;
				}
				// Trims the comma after the last column name before the column list is closed and
				// the VALUES list opened.
				query.Remove(query.Length-1,1);
				query.Append(") VALUES (");
				for (int i=0;i<count;i++)
					query.Append("?,");
				// Trims the comma after the last placeholder. With count 0 it trims the opening
				// parenthesis instead, but that text is never executed.
				query.Remove(query.Length-1,1);
				query.Append(")");
	
				command.CommandText = query.ToString();
				if (count > 0) 
					command.ExecuteNonQuery();
				
				command.Dispose();
				command = null;
			}
			finally 
			{
				if (command != null)
					command.Dispose();
			}
			// Fires only when the insert path completes without an exception, including the case
			// where count was 0 and nothing was inserted.
			if (AfterInsert != null)
				AfterInsert();
		}

		/// <summary>
		/// Returns the override's text when one is set. Otherwise it builds the filter by
		/// concatenating the current static ID into the SQL text. For example, ID = 42 gives "
		/// WHERE  Id = 42", and the leading space lets it follow the table name directly. A
		/// sentinel ID is also rendered as its number, so Int32.MinValue filters on -2147483648.
		/// </summary>
		public static String WhereClause() 
		{
			if (WhereClauseOverride != null)
				return WhereClauseOverride();
			String retval = " WHERE  Id = " + ID;
			return retval;
		}

	}
}
