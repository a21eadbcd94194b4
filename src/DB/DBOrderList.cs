/*
 * Holds one order-list record in static fields, fills them from a tokenized command string, and
 * writes them to the tblOrderList table. The static constructor registers Process in
 * Commands.Table, and Process calls Parse and then either Delete or Update. Update checks whether
 * a row already exists and then calls _Update or _Insert. Every step reads the same static fields,
 * so Parse must run before any write, and each later Parse overwrites every value. The optional
 * hooks and WhereClauseOverride are also static, so they apply to every call made through this
 * class.
 */
using System;
using System.Text;

using bravaNia.Utils;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
	class DBOrderList
	{
		#region Static Declaration

		/// <summary>
		/// Optional callbacks run around parsing, updating and inserting, and a null hook is
		/// skipped. AfterUpdate and AfterInsert sit after the try/finally, so they run only when
		/// the write block finished without throwing.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse  = null;
		public static DBEventHandler BeforeUpdate= null;
		public static DBEventHandler AfterUpdate  = null;
		public static DBEventHandler BeforeInsert= null;
		public static DBEventHandler AfterInsert = null;	
		/// <summary>
		/// When set, its result replaces the default WHERE clause for Delete, for the existence
		/// check in Update and for _Update. It is appended directly after the table name, so it
		/// needs its own leading space, as the default clause has.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		#endregion

		#region Declaration

		/// <summary>
		/// Record values are filled by Parse. In the write methods, the int, float and DateTime
		/// fields use MinValue to mean leave the column out and MaxValue to mean write NULL. The
		/// string fields use null to leave the column out, and the text "null" in any letter case
		/// to write NULL.
		/// </summary>
		public static int ID;
		public static int CustomerID;
		public static int PayTermID;
		public static float PayTermDiscountPer;
		public static float DiscountPer;
		public static float TotalCost;
		public static float TotalDiscount;
		public static float TotalVAT;
		public static float NetCost;
		public static int OrderDetailCount;
		public static DateTime OrderDate;
		public static string ShipDate;
		public static int OrderType;
		public static int Passive;
		public static string UniqueId;
		#endregion

		#region Static Constructors
		/// <summary>
		/// A static constructor runs once, before the first use of any static member. This
		/// registration under key 280 therefore does not happen until something touches
		/// DBOrderList.
		/// </summary>
		static DBOrderList ()
		{
			DBProcessEventHandler handler =new DBProcessEventHandler(DBOrderList.Process);
			Commands.Table.Add(280, handler);
		}
		#endregion Static Constructors

		#region Methods
		/// <summary>
		/// Target table for every statement built below.
		/// </summary>
		static string TableName="tblOrderList";

		/// <summary>
		/// Picks the action from the last decimal digit of CommandNo. For example, 282 % 10 = 2 and
		/// deletes, while 280 or 281 goes to Update, which inserts or updates. A negative number
		/// such as -2 gives -2 % 10 = -2 in C#, so it does not delete.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			// Parse must come first because Delete and Update read only the static fields it sets.
			Parse(parseString);
			if(CommandNo % 10 == 2)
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
			if(BeforeParse != null)
			{
				BeforeParse();
			}

			// Tokens are consumed strictly in this order, so the sender must emit the fifteen
			// values in exactly this sequence. A reordered token lands in the wrong field.
			StringTokenizer strTok = new StringTokenizer(parseString);			
			ID = strTok.NextInt();			
			CustomerID = strTok.NextInt();			
			PayTermID = strTok.NextInt();			
			PayTermDiscountPer = strTok.NextFloat();			
			DiscountPer = strTok.NextFloat();			
			TotalCost = strTok.NextFloat();			
			TotalDiscount = strTok.NextFloat();			
			TotalVAT = strTok.NextFloat();			
			NetCost = strTok.NextFloat();			
			OrderDetailCount = strTok.NextInt();			
			OrderDate = strTok.NextDateTime();			
			// ShipDate and UniqueId stay raw strings, so the text "null" passes through here and
			// becomes a database NULL only when written.
			ShipDate = strTok.Next();			
			OrderType = strTok.NextInt();            			
			Passive = strTok.NextInt();
            UniqueId = strTok.Next();

			if(AfterParse != null)
			{
				AfterParse();
			}
		}

		/// <summary>
		/// Removes the rows matched by WhereClause, which with no override means the row whose Id
		/// equals the parsed ID. No hooks run around a delete.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder strSql = new StringBuilder(500);
				strSql.Append("DELETE FROM ");
				strSql.Append(TableName);
				// WhereClause supplies its own leading space, so nothing is inserted between the
				// table name and the clause.
				strSql.Append(WhereClause());

				cmd.CommandText = strSql.ToString();

				cmd.ExecuteNonQuery();
			}
			finally
			{
				// cmd stays null if CreateCommand threw, so there is nothing to dispose in that
				// case.
				if(cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Works as an upsert: it counts the rows matching WhereClause, updates when at least one
		/// exists and inserts otherwise.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand cmd= null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				StringBuilder strSql = new StringBuilder(100);
				strSql.Append("SELECT COUNT(*) FROM ");
				strSql.Append(TableName);
				strSql.Append(WhereClause());
				cmd.CommandText = strSql.ToString();
				// ExecuteScalar returns the count as an object. Parsing its text form accepts
				// whichever integer type the provider returns for COUNT(*).
				object recordExists = cmd.ExecuteScalar();
				// The count command is disposed and cleared before _Update or _Insert creates its
				// own command, so the finally block does not dispose it a second time.
				cmd.Dispose();
				cmd = null;

				// A null result or a count of zero both lead to an insert. A count of 2 still
				// leads to a single UPDATE, which changes every matching row.
				if(recordExists != null && (int.Parse(recordExists.ToString()) > 0))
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
				if(cmd != null)
				{
					cmd.Dispose();
				}
			}
		}

		/// <summary>
		/// Builds an UPDATE with one "column = ?" pair for each field that is not at its skip
		/// value. The placeholders are unnamed "?" marks, so each parameter is added in the same
		/// order as its column. Moving a column block without its parameter would bind values to
		/// the wrong columns.
		/// </summary>
		private static void _Update()
		{
			if(BeforeUpdate != null)
			{
				BeforeUpdate();
			}

			StringBuilder strSql = new StringBuilder(1000);
			SqlCommonCommand cmd= null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				strSql.Append("UPDATE ");
				strSql.Append(TableName);
				strSql.Append(" SET ");
				// count tracks how many columns were added and decides whether the statement is
				// executed at all.
				int count=0;	
        
				//ID not a required field
				if(ID != int.MinValue)
				{
					// Every block below follows this pattern: MinValue skips the column, MaxValue
					// binds DBNull, and any other value is bound as is. The float fields compare
					// exactly against float.MinValue and float.MaxValue.
					strSql.Append(" ID = ?,");
					if(ID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value=ID;
					}
					count++;
				}
        
				//CustomerID not a required field
				if(CustomerID != int.MinValue)
				{
					strSql.Append(" CustomerID = ?,");
					if(CustomerID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value=CustomerID;
					}
					count++;
				}
        
				//PayTermID not a required field
				if(PayTermID != int.MinValue)
				{
					strSql.Append(" PayTermID = ?,");
					if(PayTermID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermID", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermID", System.Data.SqlDbType.Int)).Value=PayTermID;
					}
					count++;
				}
        
				//PayTermDiscountPer not a required field
				if(PayTermDiscountPer != float.MinValue)
				{
					strSql.Append(" PayTermDiscountPer = ?,");
					if(PayTermDiscountPer == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermDiscountPer", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermDiscountPer", System.Data.SqlDbType.Float)).Value=PayTermDiscountPer;
					}
					count++;
				}
        
				//DiscountPer not a required field
				if(DiscountPer != float.MinValue)
				{
					strSql.Append(" DiscountPer = ?,");
					if(DiscountPer == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", System.Data.SqlDbType.Float)).Value=DiscountPer;
					}
					count++;
				}
        
				//TotalCost not a required field
				if(TotalCost != float.MinValue)
				{
					strSql.Append(" TotalCost = ?,");
					if(TotalCost == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", System.Data.SqlDbType.Float)).Value=TotalCost;
					}
					count++;
				}
        
				//TotalDiscount not a required field
				if(TotalDiscount != float.MinValue)
				{
					strSql.Append(" TotalDiscount = ?,");
					if(TotalDiscount == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalDiscount", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalDiscount", System.Data.SqlDbType.Float)).Value=TotalDiscount;
					}
					count++;
				}
        
				//TotalVAT not a required field
				if(TotalVAT != float.MinValue)
				{
					strSql.Append(" TotalVAT = ?,");
					if(TotalVAT == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVAT", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVAT", System.Data.SqlDbType.Float)).Value=TotalVAT;
					}
					count++;
				}
        
				//NetCost not a required field
				if(NetCost != float.MinValue)
				{
					strSql.Append(" NetCost = ?,");
					if(NetCost == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@NetCost", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@NetCost", System.Data.SqlDbType.Float)).Value=NetCost;
					}
					count++;
				}
        
				//OrderDetailCount not a required field
				if(OrderDetailCount != int.MinValue)
				{
					strSql.Append(" OrderDetailCount = ?,");
					if(OrderDetailCount == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDetailCount", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDetailCount", System.Data.SqlDbType.Int)).Value=OrderDetailCount;
					}
					count++;
				}
        
				//OrderDate not a required field
				if(OrderDate != DateTime.MinValue)
				{
					strSql.Append(" OrderDate = ?,");
					// A DateTime.MaxValue OrderDate writes NULL through an NVarChar parameter,
					// while a real date goes through a DateTime parameter.
					if(OrderDate == DateTime.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", System.Data.SqlDbType.NVarChar)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", System.Data.SqlDbType.DateTime)).Value=OrderDate;
					}
					count++;
				}
        
				//ShipDate not a required field
				if(ShipDate != null)
				{
					strSql.Append(" ShipDate = ?,");
					// The text "null" is matched after ToLower, so "NULL" or "Null" also write a
					// database NULL. Any other text is written as given.
					if(ShipDate.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", System.Data.SqlDbType.NVarChar)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", System.Data.SqlDbType.NVarChar)).Value=ShipDate;
					}
					count++;
				}
        
				//OrderType not a required field
				if(OrderType != int.MinValue)
				{
					strSql.Append(" OrderType = ?,");
					if(OrderType == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderType", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderType", System.Data.SqlDbType.Int)).Value=OrderType;
					}
					count++;
				}
        
				//Passive not a required field
				if(Passive != int.MinValue)
				{
					strSql.Append(" Passive = ?,");
					if(Passive == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value=Passive;
					}
					count++;
				}
        
				//UniqueId not a required field
				if(UniqueId != null)
				{
					strSql.Append(" UniqueId = ?,");
					if(UniqueId.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", System.Data.SqlDbType.NVarChar)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", System.Data.SqlDbType.NVarChar)).Value=UniqueId;
					}
					count++;
				}
        
				// Drops the trailing comma of the last pair. For example, ID = 7 and NetCost =
				// 12.5, with every other field skipped, give "UPDATE tblOrderList SET  ID = ?,
				// NetCost = ?". The WHERE clause then adds " WHERE  Id = 7".
				strSql.Remove(strSql.Length -1, 1);
				strSql.Append(WhereClause());        
				cmd.CommandText = strSql.ToString();
				// When every field was skipped, count is 0 and the text, which then ends in "SET"
				// followed by the WHERE clause, is never executed. AfterUpdate still runs in that
				// case.
				if(count > 0)
				{
					cmd.ExecuteNonQuery();
				}
				// Disposing and clearing here leaves the finally block with nothing to do on
				// success. It disposes only when an exception skipped these lines.
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null)
				{
					cmd.Dispose();
				}
			}

			if(AfterUpdate != null)
			{
				AfterUpdate();
			}
		}

		/// <summary>
		/// Builds an INSERT that names only the columns whose fields are not at their skip value,
		/// adding one parameter per column in the same order. It uses the same sentinel rules as
		/// _Update and runs the BeforeInsert and AfterInsert hooks around the write.
		/// </summary>
		private static void _Insert()
		{
			if(BeforeInsert != null)
			{
				BeforeInsert();
			}

			StringBuilder strSql = new StringBuilder(1000);
			SqlCommonCommand cmd= null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = System.Data.CommandType.Text;
				strSql.Append("INSERT INTO ");
				strSql.Append(TableName);
				strSql.Append(" (");

				// Same column count as in _Update, and here it also sets the number of "?" marks
				// after VALUES.
				int count=0;	
        
				//ID not a required field
				if(ID != int.MinValue)
				{
					strSql.Append(" ID,");
					if(ID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", System.Data.SqlDbType.Int)).Value=ID;
					}
					count++;
				}
        
				//CustomerID not a required field
				if(CustomerID != int.MinValue)
				{
					strSql.Append(" CustomerID,");
					if(CustomerID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@CustomerID", System.Data.SqlDbType.Int)).Value=CustomerID;
					}
					count++;
				}
        
				//PayTermID not a required field
				if(PayTermID != int.MinValue)
				{
					strSql.Append(" PayTermID,");
					if(PayTermID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermID", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermID", System.Data.SqlDbType.Int)).Value=PayTermID;
					}
					count++;
				}
        
				//PayTermDiscountPer not a required field
				if(PayTermDiscountPer != float.MinValue)
				{
					strSql.Append(" PayTermDiscountPer,");
					if(PayTermDiscountPer == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermDiscountPer", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@PayTermDiscountPer", System.Data.SqlDbType.Float)).Value=PayTermDiscountPer;
					}
					count++;
				}
        
				//DiscountPer not a required field
				if(DiscountPer != float.MinValue)
				{
					strSql.Append(" DiscountPer,");
					if(DiscountPer == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DiscountPer", System.Data.SqlDbType.Float)).Value=DiscountPer;
					}
					count++;
				}
        
				//TotalCost not a required field
				if(TotalCost != float.MinValue)
				{
					strSql.Append(" TotalCost,");
					if(TotalCost == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalCost", System.Data.SqlDbType.Float)).Value=TotalCost;
					}
					count++;
				}
        
				//TotalDiscount not a required field
				if(TotalDiscount != float.MinValue)
				{
					strSql.Append(" TotalDiscount,");
					if(TotalDiscount == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalDiscount", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalDiscount", System.Data.SqlDbType.Float)).Value=TotalDiscount;
					}
					count++;
				}
        
				//TotalVAT not a required field
				if(TotalVAT != float.MinValue)
				{
					strSql.Append(" TotalVAT,");
					if(TotalVAT == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVAT", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@TotalVAT", System.Data.SqlDbType.Float)).Value=TotalVAT;
					}
					count++;
				}
        
				//NetCost not a required field
				if(NetCost != float.MinValue)
				{
					strSql.Append(" NetCost,");
					if(NetCost == float.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@NetCost", System.Data.SqlDbType.Float)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@NetCost", System.Data.SqlDbType.Float)).Value=NetCost;
					}
					count++;
				}
        
				//OrderDetailCount not a required field
				if(OrderDetailCount != int.MinValue)
				{
					strSql.Append(" OrderDetailCount,");
					if(OrderDetailCount == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDetailCount", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDetailCount", System.Data.SqlDbType.Int)).Value=OrderDetailCount;
					}
					count++;
				}
        
				//OrderDate not a required field
				if(OrderDate != DateTime.MinValue)
				{
					strSql.Append(" OrderDate,");
					if(OrderDate == DateTime.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", System.Data.SqlDbType.NVarChar)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderDate", System.Data.SqlDbType.DateTime)).Value=OrderDate;
					}
					count++;
				}
        
				//ShipDate not a required field
				if(ShipDate != null)
				{
					strSql.Append(" ShipDate,");
					if(ShipDate.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", System.Data.SqlDbType.NVarChar)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ShipDate", System.Data.SqlDbType.NVarChar)).Value=ShipDate;
					}
					count++;
				}
        
				//OrderType not a required field
				if(OrderType != int.MinValue)
				{
					strSql.Append(" OrderType,");
					if(OrderType == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderType", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@OrderType", System.Data.SqlDbType.Int)).Value=OrderType;
					}
					count++;
				}
        
				//Passive not a required field
				if(Passive != int.MinValue)
				{
					strSql.Append(" Passive,");
					if(Passive == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value=DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", System.Data.SqlDbType.Int)).Value=Passive;
					}
					count++;
				}

                //UniqueId not a required field
                if (UniqueId != null)
                {
                    strSql.Append(" UniqueId,");
                    if (UniqueId.ToLower().Equals("null"))
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", System.Data.SqlDbType.NVarChar)).Value = DBNull.Value;
                    }
                    else
                    {
                        cmd.Parameters.Add(new SqlCommonParameter("@UniqueId", System.Data.SqlDbType.NVarChar)).Value = UniqueId;
                    }
                    count++;
                }
        
				// Drops the trailing comma from the column list, appends one "?," per column and
				// drops the last comma again. With the three columns ID, CustomerID and NetCost
				// this gives "INSERT INTO tblOrderList ( ID, CustomerID, NetCost) VALUES (?,?,?)".
				strSql.Remove(strSql.Length -1, 1);
				strSql.Append(") VALUES (");
				for(int i=0; i< count; i++)
				{
					strSql.Append("?,");
				}
				strSql.Remove(strSql.Length-1, 1);
				strSql.Append(")");
        
				cmd.CommandText = strSql.ToString();
				// With no columns the built text has no column list or values, so it is executed
				// only when count is above zero. AfterInsert is still called.
				if(count > 0)
				{
					cmd.ExecuteNonQuery();
				}
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null)
				{
					cmd.Dispose();
				}
			}
			if(AfterInsert != null)
			{
				AfterInsert();
			}
		}

		/// <summary>
		/// Returns the override's text when one is set, and otherwise builds the clause from the
		/// current ID, so ID = 57 gives " WHERE  Id = 57". The number is concatenated into the text
		/// rather than bound as a parameter. Delete, the existence check and _Update use this
		/// clause, but _Insert does not.
		/// </summary>
		public static string WhereClause()
		{
			if(WhereClauseOverride != null)
			{
				return WhereClauseOverride();
			}
			string _whereClause = " WHERE  Id = " + ID ;
			return _whereClause;
		}

		#endregion Methods
	}
}
