/*
 * Applies one customer-brand record, received as a token string, to the tblCustomerBrand table.
 * The static constructor registers Process under command number 1900. Process calls Parse to load
 * the four static fields, then either deletes the row or upserts it. Update probes with SELECT
 * COUNT(*) and hands over to _Update or _Insert, which build positional-parameter SQL from the
 * fields that are not Int32.MinValue. All state is static, so Parse must run before Delete or
 * Update, and only one record is handled at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using bravaNia.SqlCommon;

using bravaNia.Utils;
using bravaNia;

namespace bravaNia.DB
{
	internal  class DBCustomerBrand
	{
		/// <summary>
		/// Optional hooks, each invoked only when non-null. BeforeParse runs before the fields are
		/// overwritten and AfterParse runs after, so AfterParse can still adjust the parsed values
		/// before they are written.
		/// </summary>
		public static DBEventHandler BeforeParse=null;
		public static DBEventHandler AfterParse=null;
  	public static DBEventHandler BeforeUpdate=null;
		public static DBEventHandler AfterUpdate=null;
		public static DBEventHandler BeforeInsert=null;
		public static DBEventHandler AfterInsert=null;
		/// <summary>
		/// When set, its result replaces the default clause in Delete, the count probe and _Update.
		/// It is appended directly after the table name, so it must begin with a space and the
		/// WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride=null;
	/// <summary>
	/// Sentinels shared by _Update and _Insert: Int32.MinValue leaves the column out of the
	/// statement, Int32.MaxValue writes database NULL, and any other value is written as given.
	/// </summary>
	public static Int32 ID;
	public static Int32 CustomerId;
	public static Int32 BrandId;
	public static Int32 Passive;
		private static string TableName="tblCustomerBrand";

		static DBCustomerBrand()
		{
			// A static constructor runs before the first access to the class, so the handler is
			// present in Commands.Table under 1900 only from that point on.
			Commands.Table.Add(1900, new DBProcessEventHandler(Process));
		}

		public static  void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// A command number ending in 2, such as 1902, deletes. Any other number, such as 1900,
			// takes the count-then-update-or-insert path.
			if(CommandNo%10==2)
				Delete();
			else
				Update();
		}
		public static  void Parse( string parseString)
		{
			if ( BeforeParse != null )
			{
				BeforeParse();
			}
			// Tokens are consumed in the fixed order ID, CustomerId, BrandId, Passive, so the
			// sender must emit them in that order.
			StringTokenizer st=new StringTokenizer(parseString);
			ID=st.NextInt();
			CustomerId=st.NextInt();
			BrandId=st.NextInt();
			Passive=st.NextInt();
			if ( AfterParse != null )
			{
				AfterParse();
			}

		}
		public static  void Delete()
		{
    			SqlCommonCommand command=null;
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType=CommandType.Text;
			 	System.Text.StringBuilder querystring=new System.Text.StringBuilder(500);
				querystring.Append("DELETE FROM ");
				querystring.Append(TableName);
				// The row is chosen by WhereClause, which by default matches on the ID just
				// parsed.
				querystring.Append(WhereClause());
				
				command.CommandText = querystring.ToString();
				command.ExecuteNonQuery();
			}
			finally
			{
				if (command!=null)
				{
					command.Dispose();
				}
			}				
		}
		public static  void Update()
		{
			SqlCommonCommand command=null;
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType=CommandType.Text;
				System.Text.StringBuilder querystring=new System.Text.StringBuilder(100);
				querystring.Append("SELECT COUNT(*) FROM ");
				querystring.Append(TableName);
				querystring.Append(WhereClause());
				command.CommandText = querystring.ToString();
	

				// The count decides between UPDATE and INSERT. The scalar is converted through its
				// string form, and a null result is treated as no row, so the record is inserted.
				object kount = command.ExecuteScalar();
				// Disposed and nulled here so that _Update or _Insert can open their own command,
				// and the finally block does not dispose this one a second time.
				command.Dispose();
				command=null;
	

                if (kount != null && (Int32.Parse(kount.ToString()) > 0))
                    _Update();
                else
                    _Insert();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

		private  static void _Update()
		{
			if ( BeforeUpdate != null )
			{
				BeforeUpdate();
			}

			System.Text.StringBuilder querystring=new System.Text.StringBuilder(1000);
			SqlCommonCommand command=null;
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType=CommandType.Text;
				 querystring.Append("UPDATE ");
				 querystring.Append(TableName);
				 querystring.Append(" SET ");

				int FieldCount=0;

				if (ID!=System.Int32.MinValue)
				{
					// Placeholders are positional, so each parameter must be added in the same
					// order as its column text.
					querystring.Append(" ID = ?,");
					if ( ID == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@ID", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					FieldCount++;
				}
	

				if (CustomerId!=System.Int32.MinValue)
				{
					querystring.Append(" CustomerId = ?,");
					if ( CustomerId == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@CustomerId", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = CustomerId;
					}
					FieldCount++;
				}
	

				if (BrandId!=System.Int32.MinValue)
				{
					querystring.Append(" BrandId = ?,");
					if ( BrandId == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@BrandId", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@BrandId", SqlDbType.Int)).Value = BrandId;
					}
					FieldCount++;
				}
	

				if (Passive!=System.Int32.MinValue)
				{
					querystring.Append(" Passive = ?,");
					if ( Passive == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@Passive", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					FieldCount++;
				}
	

				// Drops the comma after the last assignment. With no field included, it removes
				// the space after SET instead, but the statement is then not executed.
				querystring.Remove(querystring.Length-1,1);
				querystring.Append(WhereClause());
				// Example: ID=5, CustomerId=9, BrandId=Int32.MinValue and Passive=0 give "UPDATE
				// tblCustomerBrand SET  ID = ?, CustomerId = ?, Passive = ? WHERE  Id = 5" with
				// parameters 5, 9, 0.
				command.CommandText = querystring.ToString();
				
				if ( FieldCount > 0 )   command.ExecuteNonQuery();
				command.Dispose();
				command=null;

			}
			finally
			{
				if (command!=null)
				{
					command.Dispose();
				}
			}				

			 // Reached only when no exception was thrown, including the case where FieldCount was
			 // 0 and nothing ran.
			 if ( AfterUpdate != null )
			 {
				 AfterUpdate();
			 }
		}
		private  static void _Insert()
		{

			if ( BeforeInsert != null )
			{
				BeforeInsert();
			}
			
				System.Text.StringBuilder querystring=new System.Text.StringBuilder(1000);

			SqlCommonCommand command=null;
			try
			{
				command = clsDB.self.sqlConnection.CreateCommand();
				command.CommandType=CommandType.Text;
				querystring.Append("INSERT INTO ");
				querystring.Append(TableName);
				querystring.Append(" (");

				int FieldCount=0;
	

				if (ID!=System.Int32.MinValue)
				{
					querystring.Append(" ID,");
					if ( ID == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@ID", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					FieldCount++;
				}
	

				if (CustomerId!=System.Int32.MinValue)
				{
					querystring.Append(" CustomerId,");
					if ( CustomerId == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@CustomerId", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@CustomerId", SqlDbType.Int)).Value = CustomerId;
					}
					FieldCount++;
				}
	

				if (BrandId!=System.Int32.MinValue)
				{
					querystring.Append(" BrandId,");
					if ( BrandId == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@BrandId", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@BrandId", SqlDbType.Int)).Value = BrandId;
					}
					FieldCount++;
				}
	

				if (Passive!=System.Int32.MinValue)
				{
					querystring.Append(" Passive,");
					if ( Passive == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@Passive", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					FieldCount++;
				}
	

				querystring.Remove(querystring.Length-1,1);


				// Example: ID=5, CustomerId=Int32.MinValue, BrandId=7 and Passive=Int32.MaxValue
				// give "INSERT INTO tblCustomerBrand ( ID, BrandId, Passive) VALUES (?,?,?)" with
				// parameters 5, 7 and DBNull.
				querystring.Append(") VALUES (");
				for(int i=0;i<FieldCount;i++)
					querystring.Append("?,");

				querystring.Remove(querystring.Length-1,1);
				querystring.Append(")");
				command.CommandText = querystring.ToString();

				// One "?" was emitted per included column. The statement is skipped when
				// FieldCount is 0.
				if ( FieldCount > 0 )   command.ExecuteNonQuery();
				command.Dispose();
				command=null;

			}
			finally
			{
				if (command!=null)
				{
					command.Dispose();
				}
			}				

			 if ( AfterInsert != null )
			 {
				AfterInsert();
			 }
		}
		public static string WhereClause()
		{
			if (  WhereClauseOverride != null )
			{
				return WhereClauseOverride();
			}
			string whereClause =" WHERE ";
			// ID is concatenated into the text. For example, ID 42 gives " WHERE  Id = 42".
			whereClause += " Id = " + ID;
			return whereClause;        
		}
	}
}
