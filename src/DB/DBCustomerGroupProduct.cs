/*
 * Applies one incoming text record to the customer-group/product table, either deleting the
 * matching row or writing it with an update-or-insert. Process is the entry point. Parse splits
 * the string into the static fields, and then Delete or Update builds SQL from those same fields.
 * Update counts the matching rows to choose between _Update and _Insert. Only one record is held
 * at a time, in static fields, so Parse must run before either writer reads them. Optional static
 * delegates let other code run around parsing and writing, or replace the row filter.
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
	internal class DBCustomerGroupProduct
	{
		#region Events
		/// <summary>
		/// Each hook runs only when it is non-null and is called with no arguments, so handlers
		/// see, and may change, the record through the static fields below.
		/// </summary>
		public static DBEventHandler BeforeParse = null;
		public static DBEventHandler AfterParse = null;

		public static DBEventHandler BeforeUpdate = null;
		public static DBEventHandler AfterUpdate = null;

		public static DBEventHandler BeforeInsert = null;
		public static DBEventHandler AfterInsert = null;

		/// <summary>
		/// When set, its return value replaces the default filter in the DELETE, COUNT and UPDATE
		/// statements built here. It is appended right after the table name, so it must supply its
		/// own leading space and WHERE keyword.
		/// </summary>
		public static WhereClauseHandler WhereClauseOverride = null;
		#endregion  //Events

		#region Properties
		/// <summary>
		/// These fields hold the column values of the current record. In the writers, int.MinValue
		/// leaves the column out of the statement, int.MaxValue stores NULL, and any other value is
		/// sent as it is.
		/// </summary>
		public static int ID;
		public static int CustomerGroupID;
		public static int ProductID;
		public static int Passive;
		public static int IsInstore;
		public static int IsOrder;
		public static int IsHighlight;
		#endregion //Properties
	
		static string TableName = "tblCustomerGroupProduct";

		/// <summary>
		/// Runs once, before the class is first used, and adds Process to the shared command table
		/// under number 60.
		/// </summary>
		static DBCustomerGroupProduct()
		{
			Commands.Table.Add(60,new DBProcessEventHandler(Process));
		}

		/// <summary>
		/// Parsing comes first in every case, so Delete's filter uses the ID just read from the
		/// string.
		/// </summary>
		public static void Process(int CommandNo, string parseString)
		{
			Parse(parseString);
			// A command number ending in 2 deletes, and any other number runs the
			// update-or-insert. For example, 62 % 10 is 2, giving Delete, while 60 or 61 gives
			// Update.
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

			// Tokens are taken strictly in sequence: ID, customer group, product, then the four
			// flags. A string in another order fills the wrong fields.
			ID = st.NextInt();
			CustomerGroupID = st.NextInt();
			ProductID = st.NextInt();
			Passive = st.NextInt();
			IsInstore = st.NextInt();
			IsOrder = st.NextInt();
			IsHighlight = st.NextInt();


			if(AfterParse!=null)
				AfterParse();

		}

		/// <summary>
		/// Removes the rows matched by WhereClause. None of the Before/After hooks run on this
		/// path.
		/// </summary>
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
				// The counting command is disposed before the hand-off because _Update and _Insert
				// open their own commands. Setting it to null keeps the finally block from
				// disposing it twice.
				sqlCommand.Dispose();
				sqlCommand = null;

				// A null scalar or a count of zero both lead to an insert, and a count of 1 or
				// more leads to an update.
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

		private static void _Update()
		{
			// The hook runs before any field is read, so a handler can still change the values
			// written.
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

				// Each column's "?" marker and its parameter are appended in the same step, which
				// keeps the markers and the parameters in matching order. Under the default
				// filter, ID is set to the value it already has.
				if(ID != int.MinValue)
				{
					sb.Append(" ID = ?,");
					if(ID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ID", SqlDbType.Int)).Value = ID;

					paramCounter ++;
				}

				if(CustomerGroupID != int.MinValue)
				{
					sb.Append(" CustomerGroupID = ?,");
					if(CustomerGroupID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = CustomerGroupID;

					paramCounter ++;
				}

				if(ProductID != int.MinValue)
				{
					sb.Append(" ProductID = ?,");
					if(ProductID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductID", SqlDbType.Int)).Value = ProductID;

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

				if(IsInstore != int.MinValue)
				{
					sb.Append(" IsInstore = ?,");
					if(IsInstore == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsInstore", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsInstore", SqlDbType.Int)).Value = IsInstore;

					paramCounter ++;
				}

				if(IsOrder != int.MinValue)
				{
					sb.Append(" IsOrder = ?,");
					if(IsOrder == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsOrder", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsOrder", SqlDbType.Int)).Value = IsOrder;

					paramCounter ++;
				}

				if(IsHighlight != int.MinValue)
				{
					sb.Append(" IsHighlight = ?,");
					if(IsHighlight == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = IsHighlight;

					paramCounter ++;
				}

				// Drops the comma after the last column; for example, " SET  ID = ?, Passive = ?,"
				// becomes " SET  ID = ?, Passive = ?".
				sb.Remove(sb.Length-1,1);


				sb.Append(WhereClause());

				sqlCommand.CommandText = sb.ToString();
				// When every field is int.MinValue, no column is chosen, so the text is built but
				// never run. AfterUpdate still fires.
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
		/// Builds an INSERT that names only the columns not at int.MinValue, followed by one "?"
		/// per column in the same order.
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

				if(CustomerGroupID != int.MinValue)
				{
					sb.Append(" CustomerGroupID,");
					if(CustomerGroupID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@CustomerGroupID", SqlDbType.Int)).Value = CustomerGroupID;

					paramCounter ++;
				}

				if(ProductID != int.MinValue)
				{
					sb.Append(" ProductID,");
					if(ProductID == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductID", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@ProductID", SqlDbType.Int)).Value = ProductID;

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

				if(IsInstore != int.MinValue)
				{
					sb.Append(" IsInstore,");
					if(IsInstore == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsInstore", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsInstore", SqlDbType.Int)).Value = IsInstore;

					paramCounter ++;
				}

				if(IsOrder != int.MinValue)
				{
					sb.Append(" IsOrder,");
					if(IsOrder == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsOrder", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsOrder", SqlDbType.Int)).Value = IsOrder;

					paramCounter ++;
				}

				if(IsHighlight != int.MinValue)
				{
					sb.Append(" IsHighlight,");
					if(IsHighlight == int.MaxValue)
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = System.DBNull.Value;
					else
						sqlCommand.Parameters.Add(new SqlCommonParameter("@IsHighlight", SqlDbType.Int)).Value = IsHighlight;

					paramCounter ++;
				}

				sb.Remove(sb.Length-1,1);

				sb.Append(") VALUES (");

				// Writes one marker per counted column. Three columns give "?,?,?,", which becomes
				// "?,?,?" once the trailing comma is cut.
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
		/// The default filter matches on the ID field; for example, ID 5 gives " WHERE  Id = 5".
		/// The number is written into the SQL text rather than passed as a parameter.
		/// </summary>
		private static string WhereClause()
		{
			if(WhereClauseOverride!=null)
				return WhereClauseOverride();

			string wc=" WHERE ";
			wc+=(" Id = " + ID);

			return wc;
		}
	}
}
