/*
 * Stores one instore-form record, received as a tokenized command string, in tblInstoreForm.
 * Process first runs Parse, which fills the class's static fields from the string. It then either
 * deletes the row or upserts it: Update counts the matching rows and calls _Update or _Insert. All
 * methods share the static fields and WhereClause, so Parse must run before Delete or Update in
 * each cycle. Optional static delegate hooks run before and after parsing, updating and inserting.
 * WhereClauseOverride can replace the row filter.
 */
using System;
using System.Text;
using System.Data;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.DB
{
	internal class DBInstoreForm
	{
		/// <summary>
		/// Optional hooks, invoked without arguments only when non-null. Before* hooks run before
		/// their step's SQL is built. After* hooks run only after that step ends without an
		/// exception.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;
		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;
		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;
		/// <summary>
		/// When set, its result replaces the whole default filter used by Delete, the existence
		/// count and _Update, so it must supply its own leading " WHERE".
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;

		/// <summary>
		/// Static record state shared by every method and overwritten by each Parse. For int
		/// columns, int.MinValue leaves the column out of the SQL and int.MaxValue writes NULL. For
		/// string columns, null leaves the column out, and the text "null" in any letter case
		/// writes NULL.
		/// </summary>
		public static int ID = 0;
		public static string Name = null;
		public static int DisplayOrder = 0;
		public static int Type = 0;
		public static int Passive = 0;
		public static int IsVisibleInSelection = 0;
		public static int AllowAddNewProduct = 0;
		public static int AllowAddNewProductPacket = 0;
		public static int AllowAddNewProductBundle = 0;
		public static int AllowAddNewProductSpecial1 = 0;
		public static int AllowAddNewProductSpecial2 = 0;
		public static int AllowAddNewProductSpecial3 = 0;
		public static int AllowAddNewProductSpecial4 = 0;
		public static string Description = null;
		
		/// <summary>
		/// Target table for every statement built here.
		/// </summary>
		private static string TableName = "tblInstoreForm";

		static DBInstoreForm()
		{
			// Registers Process under command number 1470 in the shared command table when the
			// class is first used.
			Commands.Table.Add(
				1470, 
				new DBProcessEventHandler(Process)
				);
		}

		/// <summary>
		/// Command numbers ending in 2 delete and all others upsert. For example, 1472 % 10 == 2
		/// deletes the row, while 1470 or 1471 goes through Update.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			// Parsing comes first because Delete and Update read only the static fields and
			// WhereClause, not the string.
			Parse(parseString);

			if((CommandNo % 10) == 2) Delete();
			else Update();
		}

		/// <summary>
		/// Fills every field in a fixed order: ID, Name, DisplayOrder, Type, Passive,
		/// IsVisibleInSelection, the six AllowAddNewProduct* flags, then Description. The sender
		/// must emit the tokens in exactly this order, or values land in the wrong columns.
		/// </summary>
		public static void Parse(string parseString)
		{
			if(BeforeParse != null) BeforeParse();
			StringTokenizer tok = new StringTokenizer(parseString);
			ID = tok.NextInt();
			Name = tok.Next();
			DisplayOrder = tok.NextInt();
			Type = tok.NextInt();
			Passive = tok.NextInt();
			IsVisibleInSelection = tok.NextInt();
			AllowAddNewProduct = tok.NextInt();
			AllowAddNewProductPacket = tok.NextInt();
			AllowAddNewProductBundle = tok.NextInt();
			AllowAddNewProductSpecial1 = tok.NextInt();
			AllowAddNewProductSpecial2 = tok.NextInt();
			AllowAddNewProductSpecial3 = tok.NextInt();
			AllowAddNewProductSpecial4 = tok.NextInt();
			Description = tok.Next();
			if(AfterParse != null) AfterParse();
		}

		/// <summary>
		/// Removes the rows selected by WhereClause, which by default is the row whose Id equals
		/// the parsed ID. The command is disposed in finally even if execution throws.
		/// </summary>
		public static void Delete()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder sql = new StringBuilder(500);
        
				sql.Append("DELETE FROM ");
				sql.Append(TableName);
				sql.Append(WhereClause());
				cmd.CommandText = sql.ToString();
				cmd.ExecuteNonQuery();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}       
		}

		/// <summary>
		/// Upsert: counts the rows matching WhereClause, updates when there is at least one and
		/// inserts otherwise. For example, a count of 0 for ID 5 leads to _Insert.
		/// </summary>
		public static void Update()
		{
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				StringBuilder countSql = new StringBuilder(100);

				countSql.Append("SELECT COUNT(*) FROM ");
				countSql.Append(TableName);
				countSql.Append(WhereClause());
				cmd.CommandText = countSql.ToString();

				// ExecuteScalar may return null or a boxed number. It is read through ToString and
				// int.Parse, so any numeric return type is accepted.
				object obj = cmd.ExecuteScalar();
				// The count command is released and nulled before branching, so finally does not
				// dispose it a second time. _Update and _Insert each create their own command.
				cmd.Dispose();
				cmd = null;
        
				if((obj != null) && (int.Parse(obj.ToString()) > 0)) _Update();
				else _Insert();
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
		}

		/// <summary>
		/// Builds a SET list from only the fields that are not sentinel-skipped, binds their
		/// values, and appends WhereClause. ID is also written into the SET list, so the matched
		/// row keeps or takes the parsed ID.
		/// </summary>
		private static void _Update()
		{
			if(BeforeUpdate != null) BeforeUpdate();
			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				sql.Append("UPDATE ");
				sql.Append(TableName);
				sql.Append(" SET ");

				// Counts the appended columns so that no statement runs when nothing was added.
				int ParameterCount = 0;

				if(ID != int.MinValue)
				{
					// The SQL uses unnamed ? placeholders, so each parameter must be added in the
					// same order as its column text. Keep each Append and its Parameters.Add
					// together when reordering or adding columns.
					sql.Append(" ID = ?,");

					if(ID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					ParameterCount++;
				}

				if(Name != null)
				{
					sql.Append(" Name = ?,");

					// ToLower makes "NULL", "Null" and "null" all store a database NULL instead of
					// the literal text.
					if(Name.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					ParameterCount++;
				}

				if(DisplayOrder != int.MinValue)
				{
					sql.Append(" DisplayOrder = ?,");

					if(DisplayOrder == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					ParameterCount++;
				}

				if(Type != int.MinValue)
				{
					sql.Append(" Type = ?,");

					if(Type == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Type", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Type", SqlDbType.Int)).Value = Type;
					}
					ParameterCount++;
				}

				if(Passive != int.MinValue)
				{
					sql.Append(" Passive = ?,");

					if(Passive == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					ParameterCount++;
				}

				if(IsVisibleInSelection != int.MinValue)
				{
					sql.Append(" IsVisibleInSelection = ?,");

					if(IsVisibleInSelection == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@IsVisibleInSelection", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@IsVisibleInSelection", SqlDbType.Int)).Value = IsVisibleInSelection;
					}
					ParameterCount++;
				}

				if(AllowAddNewProduct != int.MinValue)
				{
					sql.Append(" AllowAddNewProduct = ?,");

					if(AllowAddNewProduct == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProduct", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProduct", SqlDbType.Int)).Value = AllowAddNewProduct;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductPacket != int.MinValue)
				{
					sql.Append(" AllowAddNewProductPacket = ?,");

					if(AllowAddNewProductPacket == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductPacket", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductPacket", SqlDbType.Int)).Value = AllowAddNewProductPacket;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductBundle != int.MinValue)
				{
					sql.Append(" AllowAddNewProductBundle = ?,");

					if(AllowAddNewProductBundle == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductBundle", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductBundle", SqlDbType.Int)).Value = AllowAddNewProductBundle;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial1 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial1 = ?,");

					if(AllowAddNewProductSpecial1 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial1", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial1", SqlDbType.Int)).Value = AllowAddNewProductSpecial1;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial2 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial2 = ?,");

					if(AllowAddNewProductSpecial2 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial2", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial2", SqlDbType.Int)).Value = AllowAddNewProductSpecial2;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial3 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial3 = ?,");

					if(AllowAddNewProductSpecial3 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial3", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial3", SqlDbType.Int)).Value = AllowAddNewProductSpecial3;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial4 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial4 = ?,");

					if(AllowAddNewProductSpecial4 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial4", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial4", SqlDbType.Int)).Value = AllowAddNewProductSpecial4;
					}
					ParameterCount++;
				}

				if(Description != null)
				{
					sql.Append(" Description = ?,");

					if(Description.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Description", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Description", SqlDbType.NVarChar)).Value = Description;
					}
					ParameterCount++;
				}

				//Remove last comma
				sql.Remove(sql.Length - 1, 1);
				sql.Append(WhereClause());
				cmd.CommandText = sql.ToString();

				// No ExecuteNonQuery call is made when every field was skipped, but AfterUpdate
				// still runs afterwards.
				if(ParameterCount > 0)
				{
					cmd.ExecuteNonQuery();
				}

				// Disposing and nulling here, rather than only in finally, leaves finally to
				// handle only the exception path.
				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
			// Placed after the try block, so it fires only when the update finished without
			// throwing.
			if(AfterUpdate != null) AfterUpdate();
		}

		/// <summary>
		/// Builds an INSERT whose column list and ? placeholder list have the same length,
		/// ParameterCount. Skipped fields are left to the table's defaults.
		/// </summary>
		private static void _Insert()
		{
			if(BeforeInsert != null) BeforeInsert();
			StringBuilder sql = new StringBuilder(1000);
			SqlCommonCommand cmd = null;
			try
			{
				cmd = clsDB.self.sqlConnection.CreateCommand();
				cmd.CommandType = CommandType.Text;
				sql.Append("INSERT INTO ");
				sql.Append(TableName);
				sql.Append(" (");

				int ParameterCount = 0;

				if(ID != int.MinValue)
				{
					// As in _Update, the column names and parameters are added in lockstep so that
					// positional ? binding matches.
					sql.Append(" ID,");

					if(ID == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;
					}
					ParameterCount++;
				}

				if(Name != null)
				{
					sql.Append(" Name,");

					if(Name.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Name", SqlDbType.NVarChar)).Value = Name;
					}
					ParameterCount++;
				}

				if(DisplayOrder != int.MinValue)
				{
					sql.Append(" DisplayOrder,");

					if(DisplayOrder == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@DisplayOrder", SqlDbType.Int)).Value = DisplayOrder;
					}
					ParameterCount++;
				}

				if(Type != int.MinValue)
				{
					sql.Append(" Type,");

					if(Type == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Type", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Type", SqlDbType.Int)).Value = Type;
					}
					ParameterCount++;
				}

				if(Passive != int.MinValue)
				{
					sql.Append(" Passive,");

					if(Passive == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Passive", SqlDbType.Int)).Value = Passive;
					}
					ParameterCount++;
				}

				if(IsVisibleInSelection != int.MinValue)
				{
					sql.Append(" IsVisibleInSelection,");

					if(IsVisibleInSelection == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@IsVisibleInSelection", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@IsVisibleInSelection", SqlDbType.Int)).Value = IsVisibleInSelection;
					}
					ParameterCount++;
				}

				if(AllowAddNewProduct != int.MinValue)
				{
					sql.Append(" AllowAddNewProduct,");

					if(AllowAddNewProduct == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProduct", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProduct", SqlDbType.Int)).Value = AllowAddNewProduct;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductPacket != int.MinValue)
				{
					sql.Append(" AllowAddNewProductPacket,");

					if(AllowAddNewProductPacket == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductPacket", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductPacket", SqlDbType.Int)).Value = AllowAddNewProductPacket;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductBundle != int.MinValue)
				{
					sql.Append(" AllowAddNewProductBundle,");

					if(AllowAddNewProductBundle == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductBundle", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductBundle", SqlDbType.Int)).Value = AllowAddNewProductBundle;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial1 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial1,");

					if(AllowAddNewProductSpecial1 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial1", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial1", SqlDbType.Int)).Value = AllowAddNewProductSpecial1;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial2 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial2,");

					if(AllowAddNewProductSpecial2 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial2", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial2", SqlDbType.Int)).Value = AllowAddNewProductSpecial2;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial3 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial3,");

					if(AllowAddNewProductSpecial3 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial3", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial3", SqlDbType.Int)).Value = AllowAddNewProductSpecial3;
					}
					ParameterCount++;
				}

				if(AllowAddNewProductSpecial4 != int.MinValue)
				{
					sql.Append(" AllowAddNewProductSpecial4,");

					if(AllowAddNewProductSpecial4 == int.MaxValue)
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial4", SqlDbType.Int)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@AllowAddNewProductSpecial4", SqlDbType.Int)).Value = AllowAddNewProductSpecial4;
					}
					ParameterCount++;
				}

				if(Description != null)
				{
					sql.Append(" Description,");

					if(Description.ToLower().Equals("null"))
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Description", SqlDbType.NVarChar)).Value = DBNull.Value;
					}
					else
					{
						cmd.Parameters.Add(new SqlCommonParameter("@Description", SqlDbType.NVarChar)).Value = Description;
					}
					ParameterCount++;
				}

				//Remove last comma
				sql.Remove(sql.Length - 1, 1);
				sql.Append(") VALUES (");

				// One placeholder per bound parameter. For example, ID 7 and Name "Shop" with all
				// other fields skipped give "INSERT INTO tblInstoreForm ( ID, Name) VALUES (?,?)".
				for(int i = 0; i < ParameterCount; i ++)
				{
					sql.Append("?,");
				}

				//Remove last comma
				sql.Remove(sql.Length - 1, 1);
				sql.Append(")");
				cmd.CommandText = sql.ToString();
        
				// The statement runs only if at least one column was included. AfterInsert fires
				// in either case.
				if(ParameterCount > 0)
				{
					cmd.ExecuteNonQuery();
				}

				cmd.Dispose();
				cmd = null;
			}
			finally
			{
				if(cmd != null) cmd.Dispose();
			}
			if(AfterInsert != null) AfterInsert();
		}

		/// <summary>
		/// Returns the row filter text, including its leading space and WHERE keyword, so callers
		/// can append it directly after the table name or SET list.
		/// </summary>
		public static string WhereClause()
		{
			if(WhereClauseOverride != null) return WhereClauseOverride();
			else
			{
				// The default filter matches on the parsed ID. For example, ID 12 gives " WHERE
				// Id = 12". The sentinel values are not special-cased here, so int.MinValue or
				// int.MaxValue are used as literal numbers.
				String Clause = " WHERE " + " Id = " + ID;

				return Clause;
				
			}
		}


	}
}
