/*
 * Applies one customer-group-tree record, parsed from a token string, to tblCustomerGroupTree. The
 * static constructor registers Process under command number 910. Process parses seven static
 * fields and then either deletes the row or upserts it. For the upsert, a SELECT COUNT(*) probe
 * picks _Update or _Insert. Those methods include an integer column unless it holds
 * Int32.MinValue, and a string column unless it is null. Because the fields are static and shared,
 * Parse must precede Delete or Update, and records are handled one at a time.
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
	internal  class DBCustomerGroupTree
	{
		/// <summary>
		/// Optional callbacks, each invoked only when non-null. AfterParse runs after all seven
		/// fields are set, so it can rewrite them before any SQL is built.
		/// </summary>
		public static DBEventHandler BeforeParse=null;
		public static DBEventHandler AfterParse=null;
  	public static DBEventHandler BeforeUpdate=null;
		public static DBEventHandler AfterUpdate=null;
		public static DBEventHandler BeforeInsert=null;
		public static DBEventHandler AfterInsert=null;
		/// <summary>
		/// Replaces the default clause everywhere WhereClause is used: Delete, the count probe and
		/// _Update. The text is appended right after the table name, so it needs a leading space
		/// and WHERE.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride=null;
	/// <summary>
	/// Integer sentinels: Int32.MinValue omits the column and Int32.MaxValue writes database NULL.
	/// String sentinels: null omits the column, and the text "null" in any letter case writes
	/// database NULL.
	/// </summary>
	public static Int32 ID;
	public static string ExtCode;
	public static string Name;
	public static Int32 ParentId;
	public static string HierarchyCode;
	public static Int32 Level;
	public static Int32 Passive;
		private static string TableName="tblCustomerGroupTree";

		static DBCustomerGroupTree()
		{
			// Runs before the first access to the class, adding Process to Commands.Table under
			// key 910 from then on.
			Commands.Table.Add(910, new DBProcessEventHandler(Process));
		}

		public static  void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// A number ending in 2, such as 912, deletes. Others, such as 910, go through Update.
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
			// Tokens are read in the order ID, ExtCode, Name, ParentId, HierarchyCode, Level,
			// Passive. The three string fields come from Next and the rest from NextInt.
			StringTokenizer st=new StringTokenizer(parseString);
			ID=st.NextInt();
			ExtCode=st.Next();
			Name=st.Next();
			ParentId=st.NextInt();
			HierarchyCode=st.Next();
			Level=st.NextInt();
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
				// By default the row is matched on the parsed ID, so the other fields play no part
				// in the deletion.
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
	

				// A positive count leads to _Update. A zero count, or a null scalar, leads to
				// _Insert. The value is read through its string form with Int32.Parse.
				object kount = command.ExecuteScalar();
				// Nulled so that the finally block does not dispose it again while _Update or
				// _Insert run with their own commands.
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
					// Each included column adds one "?" and one parameter in the same sequence,
					// because the placeholders are positional.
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
	

				// The null test must come before ToLower, which could not be called on a null
				// string. For example, Name "NULL" lowercases to "null" and is stored as database
				// NULL, while Name "Null Group" is stored as text.
				if (ExtCode!=null)
				{
					querystring.Append(" ExtCode = ?,");
					if ( ExtCode.ToLower().Equals("null") )
					{
						command.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					}
					FieldCount++;
				}
	

				if (Name!=null)
				{
					querystring.Append(" Name = ?,");
					if ( Name.ToLower().Equals("null") )
					{
						command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					FieldCount++;
				}
	

				if (ParentId!=System.Int32.MinValue)
				{
					querystring.Append(" ParentId = ?,");
					if ( ParentId == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@ParentId", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@ParentId", SqlDbType.Int)).Value = ParentId;
					}
					FieldCount++;
				}
	

				if (HierarchyCode!=null)
				{
					querystring.Append(" HierarchyCode = ?,");
					if ( HierarchyCode.ToLower().Equals("null") )
					{
						command.Parameters.Add(new SqlCommonParameter("@HierarchyCode", SqlDbType.NVarChar)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@HierarchyCode", SqlDbType.NVarChar)).Value = HierarchyCode;
					}
					FieldCount++;
				}
	

				if (Level!=System.Int32.MinValue)
				{
					querystring.Append(" Level = ?,");
					if ( Level == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@Level", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@Level", SqlDbType.Int)).Value = Level;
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
	

				// Drops the trailing comma of the last assignment. With no column included, the
				// space after SET is removed instead, and execution is skipped below.
				querystring.Remove(querystring.Length-1,1);
				querystring.Append(WhereClause());
				// Example: ID=3, ExtCode=null, Name="A", ParentId=Int32.MaxValue,
				// HierarchyCode=null, Level=1 and Passive=Int32.MinValue give "UPDATE
				// tblCustomerGroupTree SET  ID = ?, Name = ?, ParentId = ?, Level = ? WHERE  Id =
				// 3" with parameters 3, "A", DBNull and 1.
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

			 // Runs only if no exception occurred, and also when FieldCount was 0 and nothing
			 // executed.
			 if ( AfterUpdate != null )
			 {
				 AfterUpdate();
			 }
		}
		private  static void _Insert()
		{

			// Runs before the command is built, so it can still change the fields that decide
			// which columns are inserted.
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
	

				if (ExtCode!=null)
				{
					querystring.Append(" ExtCode,");
					if ( ExtCode.ToLower().Equals("null") )
					{
						command.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@ExtCode", SqlDbType.NVarChar)).Value = ExtCode;
					}
					FieldCount++;
				}
	

				if (Name!=null)
				{
					querystring.Append(" Name,");
					if ( Name.ToLower().Equals("null") )
					{
						command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					FieldCount++;
				}
	

				if (ParentId!=System.Int32.MinValue)
				{
					querystring.Append(" ParentId,");
					if ( ParentId == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@ParentId", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@ParentId", SqlDbType.Int)).Value = ParentId;
					}
					FieldCount++;
				}
	

				if (HierarchyCode!=null)
				{
					querystring.Append(" HierarchyCode,");
					if ( HierarchyCode.ToLower().Equals("null") )
					{
						command.Parameters.Add(new SqlCommonParameter("@HierarchyCode", SqlDbType.NVarChar)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@HierarchyCode", SqlDbType.NVarChar)).Value = HierarchyCode;
					}
					FieldCount++;
				}
	

				if (Level!=System.Int32.MinValue)
				{
					querystring.Append(" Level,");
					if ( Level == System.Int32.MaxValue )
					{
						command.Parameters.Add(new SqlCommonParameter ("@Level", SqlDbType.Int)).Value =System.DBNull.Value;
					}
					else
					{
						 command.Parameters.Add(new SqlCommonParameter("@Level", SqlDbType.Int)).Value = Level;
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
	

				// Removes the trailing comma after the last column name.
				querystring.Remove(querystring.Length-1,1);


				// Example: only ID=4 and Name="B" included gives "INSERT INTO tblCustomerGroupTree
				// ( ID, Name) VALUES (?,?)" with parameters 4 and "B".
				querystring.Append(") VALUES (");
				for(int i=0;i<FieldCount;i++)
					querystring.Append("?,");

				querystring.Remove(querystring.Length-1,1);
				querystring.Append(")");
				command.CommandText = querystring.ToString();

				// The statement is not executed when no column was included.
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
			// ID is concatenated into the text. For example, ID 17 yields " WHERE  Id = 17".
			whereClause += " Id = " + ID;
			return whereClause;        
		}
	}
}
