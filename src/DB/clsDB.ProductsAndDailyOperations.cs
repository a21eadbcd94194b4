/*
 * Reads and writes product, van-stock, daily-operation and document data for the clsDB partial
 * class over the shared sqlConnection, mostly by building SQL text and mapping readers or filled
 * DataTables. Product lists come back either as clsProduct objects in an ArrayList or as
 * DataTables. The active-product table is cached in ProductsDatatable; Destructor clears it and
 * LoadMobile refills it on a background thread. AllowDeletionOfDocuments and getNumberOfPayment
 * both limit themselves to the day that getLastOperationDate returns. getDocumentReader hands back
 * an open reader that the caller must close, and cancelDispatch can run on a caller-supplied
 * command so that it shares that command's transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using bravaNia.DTO;
using bravaNia.Utils;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using bravaNia.SqlCommon;

namespace bravaNia.DB
{
    public partial class clsDB
    {
		/// <summary>
		/// Builds one clsProduct per product row, with its VAT value and unit names attached. The
		/// joins are written as WHERE equalities, so a product whose VatID or UnitID has no
		/// matching row in tblVat or tblUnit is left out of the list. An empty table yields an
		/// empty ArrayList, not null.
		/// </summary>
		public ArrayList getProducts()
		{
			ArrayList products = new ArrayList();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
			// The reader below reads columns by ordinal, so the order of this select list must
			// match the indices 0 to 31 used in the loop. Adding or moving a column means shifting
			// every later index.
			cmd.CommandText ="Select  P.ExtCode, P.SpeCode, P.CyphCode, P.GroupID, P.AltProductID, P.Name,  P.Unit2X, P.Unit3X, P.Unit4X, P.Unit5X, P.Quota, P.StockAlert, P.VatID, V.Value, P.UnitID, U.Unit1, U.Unit2, U.Unit3, U.Unit4, U.Unit5,  P.GroupCode1, P.GroupCode2, P.GroupCode3, P.GroupCode4, P.GroupCode5, P.GroupCode6, P.GroupCode7, P.GroupCode8, P.GroupCode9, P.GroupCode10 ,P.ID,P.ContentAmount FROM tblProduct AS P, tblVat AS V, tblUnit AS U Where   P.VatID = V.ID AND P.UnitID = U.ID ";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			while(rd.Read()) 
			{
				clsProduct  theProduct= new clsProduct();
				
				// Each column is copied only when it is not NULL, so a NULL column leaves the
				// clsProduct property at its default value.
				if( ! rd.IsDBNull(0))
				{
					theProduct.ExtCode = rd.GetString(0);
				}
				if( ! rd.IsDBNull(1))
				{
					theProduct.SpeCode = rd.GetString(1);
				}
				if( ! rd.IsDBNull(2))
				{
					theProduct.CyphCode = rd.GetString(2);
				}
				if( ! rd.IsDBNull(3))
				{
					theProduct.GroupID = rd.GetInt32(3);
				}
				if( ! rd.IsDBNull(4))
				{
					theProduct.AlternativeID = rd.GetInt32(4);
				}
				if( ! rd.IsDBNull(5))
				{
					theProduct.Name = rd.GetString(5);
				}
				if( ! rd.IsDBNull(6))
				{
					theProduct.Unit2X = rd.GetInt32(6);
				}
				if( ! rd.IsDBNull(7))
				{
					theProduct.Unit3X = rd.GetInt32(7);
				}
				if( ! rd.IsDBNull(8))
				{
					theProduct.Unit4X = rd.GetInt32(8);
				}
				if( ! rd.IsDBNull(9))
				{
					theProduct.Unit5X = rd.GetInt32(9);
				}
				if( ! rd.IsDBNull(10))
				{
					theProduct.Quota = rd.GetInt32(10);
				}
				if( ! rd.IsDBNull(11))
				{
					theProduct.StockAlert = rd.GetInt32(11);
				}
				if( ! rd.IsDBNull(12))
				{
					theProduct.VatID = rd.GetInt32(12);
				}
				if( ! rd.IsDBNull(13))
				{
					// V.Value from tblVat is read as an Int32 into VatPer, so that column must
					// hold an integer type or GetInt32 throws.
					theProduct.VatPer = rd.GetInt32(13);
				}
				if( ! rd.IsDBNull(14))
				{
					theProduct.UnitID = rd.GetInt32(14);
				}
				if( ! rd.IsDBNull(15))
				{
					theProduct.Unit1 = rd.GetString(15);
				}
				if( ! rd.IsDBNull(16))
				{
					theProduct.Unit2 = rd.GetString(16);
				}
				if( ! rd.IsDBNull(17))
				{
					theProduct.Unit3 = rd.GetString(17);
				}
				if( ! rd.IsDBNull(18))
				{
					theProduct.Unit4 = rd.GetString(18);
				}
				if( ! rd.IsDBNull(19))
				{
					theProduct.Unit5 = rd.GetString(19);
				}
				if( ! rd.IsDBNull(20))
				{
					theProduct.GroupCode1 = rd.GetInt32(20);
				}
				if( ! rd.IsDBNull(21))
				{
					theProduct.GroupCode2 = rd.GetInt32(21);
				}
				if( ! rd.IsDBNull(22))
				{
					theProduct.GroupCode3 = rd.GetInt32(22);
				}
				if( ! rd.IsDBNull(23))
				{
					theProduct.GroupCode4 = rd.GetInt32(23);
				}
				if( ! rd.IsDBNull(24))
				{
					theProduct.GroupCode5 = rd.GetInt32(24);
				}
				if( ! rd.IsDBNull(25))
				{
					theProduct.GroupCode6 = rd.GetInt32(25);
				}
				if( ! rd.IsDBNull(26))
				{
					theProduct.GroupCode7 = rd.GetInt32(26);
				}
				if( ! rd.IsDBNull(27))
				{
					theProduct.GroupCode8 = rd.GetInt32(27);
				}
				if( ! rd.IsDBNull(28))
				{
					theProduct.GroupCode9 = rd.GetInt32(28);
				}
				if( ! rd.IsDBNull(29))
				{
					theProduct.GroupCode10 = rd.GetInt32(29);
				}
				if( ! rd.IsDBNull(30))
				{
					theProduct.ID = rd.GetInt32(30);
				}
				if( ! rd.IsDBNull(31))
				{
					// ContentAmount is the only column read as a double, so its database type must
					// match GetDouble.
					theProduct.ContentAmount = rd.GetDouble(31);
				}

				products.Add(theProduct);
			}
            rd.Close();
            cmd.Dispose();
			return products;
		}
		/// <summary>
		/// Fills the query result once into the ProductsDatatable field and serves every later call
		/// from that cache. Both branches return a Copy, so callers can edit their table without
		/// changing the cached one. The cache is rebuilt only after something sets the field back
		/// to null, as Destructor does.
		/// </summary>
		public DataTable getProductsDatatable()
		{
			if (ProductsDatatable==null)
			{

				string theGeneralInfoSql = "Select P.*, BG.ID AS BrandGroupId, CPI.IsFavorited from tblproduct P LEFT JOIN tblBrand B ON P.BrandId=B.ID LEFT JOIN tblBrandGroup BG ON B.BrandGroupId=BG.ID";
				theGeneralInfoSql = theGeneralInfoSql + " LEFT JOIN tblCompanyProductInfo CPI ON P.ID=CPI.ProductId ";
                // Keeps products with ProductTypeID 1 and Passive -1 whose sales-return window
                // contains the current server time, plus those with no window at all. A row with
                // only one of the two dates set is excluded.
                theGeneralInfoSql = theGeneralInfoSql + " WHERE P.ProductTypeID=1 AND P.Passive=-1 AND ((Getdate() BETWEEN P.SalesReturnBeginDate AND P.SalesReturnEndDate) OR (P.SalesReturnBeginDate IS NULL AND P.SalesReturnEndDate IS NULL))";
				theGeneralInfoSql = theGeneralInfoSql + " ORDER BY P.DisplayOrder ASC";

				SqlCommonDataAdapter theProductAdapter = new SqlCommonDataAdapter(theGeneralInfoSql,sqlConnection);
                DataSet theProductDataSet = new DataSet();
                theProductAdapter.Fill(theProductDataSet,"tblProduct");
				DataTable datatable = theProductDataSet.Tables["tblProduct"];
				ProductsDatatable = datatable;
				return ProductsDatatable.Copy();
			}
			return ProductsDatatable.Copy();
		}
		
		/// <summary>
		/// Uses the same filter and order as getProductsDatatable, but projects a fixed column set
		/// with placeholder values: PRICE 0.0, AMOUNT '0', UNIT '-' and TOTAL 0.0, presumably for
		/// the caller to fill in. The result is queried fresh on each call and is not cached.
		/// </summary>
		public DataTable getBackOrderProductsDatatable()
		{
			string theGeneralInfoSql = "Select P.ID, P.ExtCode AS CODE, P.NAME AS NAME, 0.0 AS PRICE, '0' AS AMOUNT, '-' AS UNIT, 0.0 AS TOTAL, P.DisplayOrder, P.BrandId AS BRANDID, P.GroupID AS GROUPID, BG.ID AS BRANDGROUPID, P.VanStock AS VAN_STOCK, CPI.IsFavorited AS IS_FAVORITED from tblproduct P LEFT JOIN tblBrand B ON P.BrandId=B.ID LEFT JOIN tblBrandGroup BG ON B.BrandGroupId=BG.ID";
			theGeneralInfoSql = theGeneralInfoSql + " LEFT JOIN tblCompanyProductInfo CPI ON P.ID=CPI.ProductId ";
            theGeneralInfoSql = theGeneralInfoSql + " WHERE P.ProductTypeID=1 AND P.Passive=-1 AND ((Getdate() BETWEEN P.SalesReturnBeginDate AND P.SalesReturnEndDate) OR (P.SalesReturnBeginDate IS NULL AND P.SalesReturnEndDate IS NULL))";
			theGeneralInfoSql = theGeneralInfoSql + " ORDER BY P.DisplayOrder ASC";

			SqlCommonDataAdapter theProductAdapter = new SqlCommonDataAdapter(theGeneralInfoSql,sqlConnection);
            DataSet theProductDataSet = new DataSet();
			theProductAdapter.Fill(theProductDataSet,"tblProduct");
			DataTable datatable = theProductDataSet.Tables["tblProduct"];
			return datatable;

		}

		/// <summary>
		/// Drops the three cached tables so their next getters query again, then calls LoadMobile
		/// to start refilling them in the background.
		/// </summary>
		public  void Destructor()
		{
			OrderProductGroupTable=null;
			OrderProductBrandTable=null;
			ProductsDatatable=null;
			GC.Collect();
			LoadMobile();
		}
		/// <summary>
		/// Runs LoadMobileJobs on a lowest-priority thread only when Settings.AllowMultiThread is
		/// set; otherwise it does nothing, and the caches fill lazily on first use.
		/// </summary>
		public void LoadMobile()
    {
        if (Settings.AllowMultiThread)
        {
            // The thread object is kept in MainThreadJob and created only when that field is null,
            // so a later call reuses the same Thread instance.
            if (MainThreadJob == null)
                MainThreadJob = new Thread(new ThreadStart(LoadMobileJobs));

            MainThreadJob.Priority = System.Threading.ThreadPriority.Lowest;

            // A .NET Thread can be started only once, so starting the reused instance again
            // throws. This catch swallows that exception, and any other one, and the reload is
            // skipped.
            try
            {
                MainThreadJob.Start();
            }
            catch
            {
                GC.Collect();
            }
        }
    }
		/// <summary>
		/// Warms the caches in this order: products first, then order product groups, brands and
		/// brand groups. Each getter fills its own field when that field is null.
		/// </summary>
		private void LoadMobileJobs()
		{
				getProductsDatatable();				
				getOrderProductGroupTable();
				getOrderProductBrandTable();
				getOrderProductBrandGroupTable();

		}
		/// <summary>
		/// Lists products that have a non-zero VanStock and Passive -1, filling only ExtCode, Name,
		/// ID, ContentAmount and Unit2X. All other clsProduct properties keep their defaults.
		/// </summary>
		public ArrayList getVanProducts()
		{
			ArrayList products = new ArrayList();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
			cmd.CommandText ="Select  P.ExtCode,P.Name,P.ID,P.ContentAmount,P.UNIT2X  FROM tblProduct AS P Where   P.VanStock <> 0 AND Passive=-1";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			while(rd.Read()) 
			{
				clsProduct  theProduct= new clsProduct();
				
				if( ! rd.IsDBNull(0))
				{
					theProduct.ExtCode = rd.GetString(0);
				}
				if( ! rd.IsDBNull(1))
				{
					theProduct.Name = rd.GetString(1);
				}
				if( ! rd.IsDBNull(2))
				{
					theProduct.ID = rd.GetInt32(2);
				}
				if( ! rd.IsDBNull(3))
				{
					theProduct.ContentAmount = rd.GetDouble(3);
				}
				if( ! rd.IsDBNull(4))
				{
					theProduct.Unit2X = rd.GetInt32(4);
				}

				products.Add(theProduct);
			}
            rd.Close();
            cmd.Dispose();
			return products;
		}
		/// <summary>
		/// Returns the VanStock of one product. It returns 0 when the ID has no row, when the
		/// product's Passive is not -1, or when VanStock is NULL.
		/// </summary>
		public int getVanStock(int Id)
		{
            int numberOfstock = 0;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
			cmd.CommandText ="select VanStock from tblProduct where ID = " + Id + " AND Passive=-1;";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			if(rd.Read() && ! rd.IsDBNull(0))
			{
				numberOfstock = rd.GetInt32(0);
			}
			else 
			{
				numberOfstock = 0;
			}
            rd.Close();
            cmd.Dispose();
			return numberOfstock;
		}
        /// <summary>
        /// param is used as a column name in tblDailyOperations. The method returns true when any
        /// row has that column on or after today's date at midnight. For example, passing
        /// DayOpenDate is true when a day was opened today or later.
        /// </summary>
        public bool CheckDailyOperations(string param)
        {
            bool result = false;

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select * from tblDailyOperations where  " + param + " >= '" + DateTime.Today.ToString("yyyy-MM-dd ") + "'; ";

            SqlCommonDataReader rd = cmd.ExecuteReader();
            if (rd.Read())
            {
                result = true;
            }
            rd.Close();
            cmd.Dispose();
            return result;
        }
		/// <summary>
		/// Inserts a row that sets only the column named by Dayparam, to today's date. All other
		/// columns take their database defaults. A failure is shown in a message box and is not
		/// thrown, so the caller cannot tell whether the insert happened.
		/// </summary>
		public void OpenDailyOperation(string Dayparam)
		{
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
			
			DateTime now1 = DateTime.Today;
			string now = now1.ToString("yyyy-MM-dd ");

			string strData = "INSERT INTO tblDailyOperations(" + Dayparam;
			string vals = " VALUES (?";


			try
			{
				// The placeholder is positional, so the name given to the parameter does not
				// affect binding. It is the column name, or an empty string when Dayparam is null.
				SqlCommonParameter paramDayOperation = cmd.Parameters.Add(new SqlCommonParameter( Dayparam ?? "",SqlDbType.DateTime ));
				paramDayOperation.Value = now;
				strData += ")";
				vals += ")";
				cmd.CommandText = strData + vals;
				cmd.ExecuteNonQuery();

			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.ToString());
			}
			finally
			{
                cmd.Dispose();
			}
		}
		/// <summary>
		/// Reads DayOpenDate from the row with the highest ID, formats it as yyyy-MM-dd, and stores
		/// the following day in theNextDay as a side effect. With no rows it returns an empty
		/// string and leaves theNextDay unchanged.
		/// </summary>
		public string getDailyOperationBeginDate()
		{
			string result = "";
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select DayOpenDate  from tblDailyOperations  ORDER BY ID DESC;";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			if(rd.Read())
			{
				DateTime theDate =  (DateTime) rd["DayOpenDate"];
				result = theDate.ToString("yyyy-MM-dd");
				theNextDay= theDate.AddDays(1);
			}
            rd.Close();
            cmd.Dispose();
			return result;
		}
		/// <summary>
		/// Like getDailyOperationBeginDate, but for DayEndDate on the highest-ID row, and it does
		/// not touch theNextDay.
		/// </summary>
		public string getDailyOperationEndDate()
		{
			string result = "";
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select DayEndDate  from tblDailyOperations  ORDER BY ID DESC;";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			// When the latest day has no end date yet, the DBNull value makes the DateTime cast
			// throw. The catch turns that into an empty string, so an empty string means either no
			// rows or a day that is not closed yet.
			try
			{
				if(rd.Read())
				{
					DateTime theDate =  (DateTime) rd["DayEndDate"];
					result = theDate.ToString("yyyy-MM-dd");
				}
			}
			catch
			{
				result ="";
			}
			rd.Close();
            cmd.Dispose();

			return result;
		}
		/// <summary>
		/// Returns true when any row in tblDailyOperations has IsDayOpened 1, whether or not it is
		/// the latest row.
		/// </summary>
		public bool CheckForAnyOpenedDay() 
		{
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "SELECT * FROM tblDailyOperations WHERE IsDayOpened=1;";
            SqlCommonDataReader rd = cmd.ExecuteReader();

			if( rd.Read() )
			{
				rd.Close();
                cmd.Dispose();
				return true; 
			}
			else 
			{
				rd.Close();
                cmd.Dispose();
			}

			return false;
		}
		/// <summary>
		/// Doubles each single quote and deletes every "--". For example, O'Neil--x becomes
		/// O''Neilx.
		/// </summary>
		public string ClearFromSqlInjection(string value)
		{
			string result = value.Replace("'","''");
			return result.Replace("--","");
		}
		/// <summary>
		/// Returns the open date only when the highest-ID row is itself marked as opened. If the
		/// latest day is closed, or the table is empty, it returns an empty string, even if older
		/// rows are still open.
		/// </summary>
		public string getLastOperationDate() 
		{
			string result="";
			DateTime date=new DateTime();
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = "select DayOpenDate from tblDailyOperations  where IsDayOpened=1 and ID IN (select Max(ID) from tblDailyOperations);";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			if (rd.Read())
			{
				date = (DateTime) rd["DayOpenDate"];
				result= date.ToString("yyyy-MM-dd");
			}
            rd.Close();
            cmd.Dispose();
			return result;
		}
        /// <summary>
        /// Decides from the last opened day whether the document with this Id may be deleted. Order
        /// and Dispatch/BackDispatch documents qualify only when their date falls within that day,
        /// from midnight to 23:59:59. For a Payment the Id is passed to getNumberOfPayment as a
        /// customer ID. Any other type string returns false.
        /// </summary>
        public bool AllowDeletionOfDocuments(int Id, string type)
		{
			string LastOperationDate = getLastOperationDate();
			bool result = false;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
			// With no opened latest day nothing may be deleted, so the method returns before
			// running any query.
			if (LastOperationDate.Equals(""))
			{
				result=false;
				return result;
			}
			if (type.Equals("Order"))
			{
				cmd.CommandText ="select OrderDate from tblOrderList where ID = " + Id +" and OrderDate between '" + LastOperationDate  + "' and '" + LastOperationDate + " 23:59:59' ;";
                SqlCommonDataReader rd;
                rd = cmd.ExecuteReader();
				if (rd.Read())
				{
					result=true;
				}
				else
				{
					result=false;
				}
                rd.Close();
                cmd.Dispose();
			}
			else if (type.Equals("Payment"))
			{
				// Allowed when the customer has at least one uncancelled payment visit on the last
				// opened day.
				if( getNumberOfPayment(Id) != 0 ) 
				{
					result=true;
				}
				else 
				{
					result=false;
				}

			}
			else if (type.Equals("Dispatch") ||  type.Equals("BackDispatch"))
			{

				// Dispatch and BackDispatch both live in tblDispatchList, so one query serves both
				// types.
				cmd.CommandText ="select DispatchDate from tblDispatchList where ID = " + Id +" and DispatchDate between '" + LastOperationDate  + "' and '" + LastOperationDate + " 23:59:59' ;";
                SqlCommonDataReader rd;
                rd = cmd.ExecuteReader();
				if (rd.Read())
				{
					result=true;
				}
				else
				{
					result=false;
				}
                rd.Close();
                cmd.Dispose();

			}			
			return result;
		}

		/// <summary>
		/// Counts the distinct visits on the last opened day, by StartTime from 00:00:00 to
		/// 23:59:59, that belong to this customer and have at least one payment detail with Cancel
		/// -1. For example, two payment lines on one visit count as 1.
		/// </summary>
		public int getNumberOfPayment(int CustomerId)
		{
			string LastOperationDate = getLastOperationDate();
			int result=0;
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;

			cmd.CommandText = "select DISTINCT VisitId from  tblPaymentDetail where Cancel=-1 and VisitId IN ( select ID from tblVisit where StartTime between '" + LastOperationDate + "' and '" + LastOperationDate + " 23:59:59' and CustomerId = " + CustomerId + ");";

            SqlCommonDataReader rd = cmd.ExecuteReader();
			while (rd.Read())
			{
				if( ! rd.IsDBNull(0))
				{
					result++;
				}
			}
            rd.Close();
            cmd.Dispose();
			return result;
		}	
		/// <summary>
		/// Returns whether the order was already marked as printed, and marks it printed when it
		/// was not. The first call for an order returns false and sets Printed to 1, and every
		/// later call returns true. An unknown OrderId reads no row, so it also returns false, and
		/// the UPDATE then matches nothing.
		/// </summary>
		public bool CheckInvoicePrinting(int OrderId)
		{
			bool result = false;
			DateTime now1 = DateTime.Today;
			string now = now1.ToString("yyyy-MM-dd ");

			SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;

			cmd.CommandText ="select Printed from tblOrderList where  ID = " + OrderId +" ;";
            SqlCommonDataReader rd = cmd.ExecuteReader();
			if(rd.Read() && rd.GetInt32(0) ==1 )
			{
				result=true;
			}
            rd.Close();
            cmd.Dispose();
			if (result ==false)
			{
                SqlCommonCommand cmd2 = sqlConnection.CreateCommand();
                cmd2.CommandType = CommandType.Text;
				string strData3 = "Update tblOrderList SET Printed = ? where ID = " + OrderId;
				try
				{
					SqlCommonParameter param6 = cmd2.Parameters.Add(new SqlCommonParameter("Printed",SqlDbType.Int));
					param6.Value = 1;
					cmd2.CommandText = strData3;
					cmd2.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
			
			return result;
		}
		/// <summary>
		/// Returns the ID and VanStock of every product whose Passive is -1, with no other
		/// filtering.
		/// </summary>
		public DataTable getProductStockDataTable()
		{
			string sqlStr = "";
			sqlStr = sqlStr + "SELECT ID, VanStock ";
			sqlStr = sqlStr + "FROM tblProduct ";
			sqlStr = sqlStr + "WHERE Passive = -1 ";
			
			SqlCommonDataAdapter dataAdapter = new SqlCommonDataAdapter(sqlStr,sqlConnection);
            DataSet dataSet = new DataSet();
			dataAdapter.Fill(dataSet,"tblProduct");

			DataTable dataTable = dataSet.Tables["tblProduct"];

			return dataTable;
		}
		
		/// <summary>
		/// Lists van-stock transactions of types 3 to 6 that are not transferred yet and have
		/// Passive -1, ordered by ID, with Ref2 exposed as DocumentCode. Rows that
		/// MarkTransferredMobileStockTransaction flags with IsTransferred 1 no longer appear here.
		/// </summary>
		public DataTable getUnTransferredVanStockTransactionDataTable()
		{
			string theQuery = "SELECT V.ID, V.TimeStamp, V.ProductId, V.Amount, V.Factor, V.Type, V.Ref2 AS DocumentCode, WarehouseTypeId FROM tblVanStockTransaction V WHERE V.IsTransferred = 0 AND V.Passive = -1 AND V.Type IN (3,4,5,6) ORDER BY ID";
			
			SqlCommonDataAdapter theTransactionAdapter = new SqlCommonDataAdapter(theQuery,sqlConnection);
			DataSet theTransactionDataSet = new DataSet();
			theTransactionAdapter.Fill(theTransactionDataSet,"tblVanStockTransaction");

			DataTable dataTable = theTransactionDataSet.Tables["tblVanStockTransaction"];

			return dataTable;

		}
		
		/// <summary>
		/// Sets IsTransferred to 1 and stores ConnectionId on every transaction whose ID appears in
		/// the comma-separated Ids.
		/// </summary>
		public void MarkTransferredMobileStockTransaction(int ConnectionId, string Ids)
		{
            System.Text.StringBuilder safeIds = new System.Text.StringBuilder();
            if (Ids != null)
            {
                // Keeps only digits, commas and hyphens from Ids. For example, "12, 15;7" becomes
                // "12,157" and "4, 9" becomes "4,9".
                foreach (char ch in Ids)
                {
                    if (char.IsDigit(ch) || ch == ',' || ch == '-')
                        safeIds.Append(ch);
                }
            }
            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;
			cmd.CommandText = "UPDATE tblVanStockTransaction SET IsTransferred = 1, ConnectionId = " + ConnectionId + " WHERE ID IN (" + safeIds.ToString() + ")";
			cmd.ExecuteNonQuery();

            cmd.Dispose();
		}

        /// <summary>
        /// Builds one listing query for the requested document type and returns its open reader.
        /// The caller owns the reader and must close it. The command is not disposed here. A type
        /// that matches no branch returns a reader made with the parameterless constructor, and no
        /// query is run.
        /// </summary>
        public SqlCommonDataReader getDocumentReader(string type, bool OrderState, bool unsentOnly, int Cancel, DateTime dateInterval, Type whichtype, List<int> VisitID)
        {
            DateTime now = DateTime.Now;
            DateTime todayDateTime = now.Date;
            todayDateTime.ToString("MM DD YYYY");
            string datefilter = " AND OrderDate > = '" + todayDateTime.ToString() + "'";
            string datefierldname = "OrderDate";

            // Chooses which date column the dateInterval filter applies to. Order and any
            // unmatched type use OrderDate, Payment uses StartTime, and Dispatch and BackDispatch
            // use DispatchDate.
            if (type.Equals("Order"))
            {
                datefierldname = "OrderDate";
            }
            else if (type.Equals("Payment"))
            {
                datefierldname = "StartTime";
            }
            else if (type.Equals("Dispatch") || type.Equals("BackDispatch"))
            {
                datefierldname = "DispatchDate";
            }

            // Only documents on or after dateInterval are listed. The date is written as
            // MM/dd/yyyy with the invariant culture, so the text does not depend on the device's
            // regional settings.
            datefilter = " AND " + datefierldname + " > = '" + dateInterval.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "'";

            SqlCommonCommand cmd = sqlConnection.CreateCommand();
            cmd.CommandType = CommandType.Text;

            SqlCommonDataReader rd = new SqlCommonDataReader();

            string ReadyToSent = "";
            string signatureFld = "";
            string State = "";
            int numState = 0;
            signatureFld = ",V.isSigned,C.SigningPhone";


            // Dispatch types filter on D.ReturnSentWait and order types on O.ReturnSentWait. A
            // value of 1 lists unsent documents labelled Saved, and 0 lists sent ones labelled
            // Sent. For example, BackDispatch with unsentOnly gives " AND D.ReturnSentWait = 1 ".
            if (unsentOnly)
            {
                ReadyToSent = " AND " + (((type.Equals("Dispatch") || type.Equals("BackDispatch")) ? "D" : "O")) + ".ReturnSentWait = 1 ";
                State = "Saved";
            }
            else
            {
                ReadyToSent = " AND " + (((type.Equals("Dispatch") || type.Equals("BackDispatch")) ? "D" : "O")) + ".ReturnSentWait = 0 ";
                State = "Sent";
            }




            // Cancel 1 overrides the label with Cancelled, and Cancel is also applied as a column
            // filter in each document query.
            if (Cancel == 1)
            {
                State = "Cancelled";

            }


            // OrderState true selects orders with OrderState -1, and false selects OrderState 1.
            // Only the Order and BackOrder queries use it.
            if (OrderState)
            {
                numState = -1;
            }
            else
            {
                numState = 1;
            }
            if (type.Equals("Order"))
            {
                cmd.CommandText = "Select O.ID AS ID,(RCostAfterOverallDiscounts + RVatAfterOverallDiscounts) as NetCost, C.Name AS Name, O.OrderDate AS OrderDate, V.ID AS VisitID, A.Address1 as Address, V.Reason as Reason,C.ID as CID,O.DocumentBeginNo as DocNo, V.isSigned as isSigned,C.SigningPhone as Permission,'" + State + "' as TYPE,GrandTotal as GrandTotal,O.TransferStateID,O.TransferStateDesc,O.UniqueId FROM tblOrderList AS O, tblCustomer AS C, tblVisit AS V, tblAddress AS A WHERE C.ShipAddressID = A.ID AND V.OrderListID = O.ID AND O.OrderState =" + numState + " AND V.OrderListId>0 AND V.OrderListId IS NOT NULL AND  O.CustomerID = C.ID " + ReadyToSent + " and Cancel = " + Cancel + datefilter;
                // Only the Order branch can be narrowed to specific visits. The IDs are joined
                // with commas and the trailing comma is trimmed, so a list of 4 and 9 adds " AND
                // V.ID IN (4,9)". A null or empty list adds nothing.
                if (VisitID != null && VisitID.Count != 0)
                {
                    cmd.CommandText += " AND V.ID IN (";
                    foreach (int item in VisitID)
                    {
                        cmd.CommandText += item + ",";
                    }
                    cmd.CommandText = cmd.CommandText.TrimEnd(new char[] { ',', ' ' }) + ")";
                }
                cmd.CommandText += " ORDER BY O.OrderDate DESC;";
                rd = cmd.ExecuteReader();

            }
            else if (type.Equals("Dispatch"))
            {
                // Dispatch and BackDispatch run the same query, but join the visit through
                // different columns: DispatchListID here and BDispatchListID in the next branch.
                cmd.CommandText = "Select D.ID AS ID, D.NetCost, C.Name AS Name, D.DispatchDate AS OrderDate, V.ID AS VisitID, A.Address1 as Address, V.Reason as Reason,C.ID as CID,D.DocumentBeginNo as DocNo, V.isSigned as isSigned,C.SigningPhone as Permission,'" + State + "' as TYPE,D.TransferStateID,D.TransferStateDesc,D.UniqueId FROM tblDispatchList AS D, tblCustomer AS C, tblVisit AS V, tblAddress AS A WHERE C.ShipAddressID = A.ID AND V.DispatchListID = D.ID AND V.DispatchListID>0 AND V.DispatchListID IS NOT NULL AND  D.CustomerID = C.ID " + ReadyToSent + " and D.Cancel = " + Cancel + datefilter + " ORDER BY D.DispatchDate DESC;";
                rd = cmd.ExecuteReader();
            }
            else if (type.Equals("BackDispatch"))
            {
                cmd.CommandText = "Select D.ID AS ID, D.NetCost, C.Name AS Name, D.DispatchDate AS OrderDate, V.ID AS VisitID, A.Address1 as Address, V.Reason as Reason,C.ID as CID,D.DocumentBeginNo as DocNo, V.isSigned as isSigned,C.SigningPhone as Permission,'" + State + "' as TYPE,D.TransferStateID,D.TransferStateDesc,D.UniqueId FROM tblDispatchList AS D, tblCustomer AS C, tblVisit AS V, tblAddress AS A WHERE C.ShipAddressID = A.ID AND V.BDispatchListID = D.ID AND V.BDispatchListID>0 AND V.BDispatchListID IS NOT NULL AND  D.CustomerID = C.ID " + ReadyToSent + " and D.Cancel = " + Cancel + datefilter + " ORDER BY D.DispatchDate DESC;";
                rd = cmd.ExecuteReader();
            }
            else if (type.Equals("BackOrder"))
            {

                cmd.CommandText = "Select O.ID AS ID,(RCostAfterOverallDiscounts + RVatAfterOverallDiscounts) as NetCost, C.Name AS Name, O.OrderDate AS OrderDate, V.ID AS VisitID, A.Address1 as Address, V.Reason as Reason,C.ID as CID,O.DocumentBeginNo as DocNo, V.isSigned as isSigned,C.SigningPhone as Permission,'" + State + "' as TYPE,O.TransferStateID,O.TransferStateDesc,O.UniqueId FROM tblOrderList AS O, tblCustomer AS C, tblVisit AS V, tblAddress AS A WHERE C.ShipAddressID = A.ID AND V.BOrderListID = O.ID AND O.OrderState =" + numState + " AND V.BOrderListId>0 AND V.BOrderListId IS NOT NULL AND  O.CustomerID = C.ID " + ReadyToSent + " and Cancel = " + Cancel + datefilter + " ORDER BY O.OrderDate DESC;";

                rd = cmd.ExecuteReader();

            }
            else if (type.Equals("Payment"))
            {
                // Payments ignore unsentOnly and OrderState apart from the label. Rows are grouped
                // per customer, visit start time, address and document number, so several payment
                // lines for one document appear as a single row with the smallest payment and
                // visit IDs. signatureFld adds the signature columns to the GROUP BY because they
                // are selected ungrouped.
                cmd.CommandText = "Select MIN(P.ID) AS ID,C.Name AS Name, V.StartTime AS OrderDate, MIN(V.ID) AS VisitID, A.Address1 as Address, C.ID as CID,P.DocumentBeginNo as DocNo, V.isSigned as IsSigned,C.SigningPhone as Permission,'" + State + "'  as TYPE,'' as Reason FROM tblPaymentDetail AS P, tblCustomer AS C, tblVisit AS V, tblAddress AS A  WHERE C.ShipAddressID = A.ID AND V.ID = P.VisitId AND V.CustomerID = C.ID AND P.ClosedPaymentDetailRefCode IS NULL AND P.Cancel=" + Cancel + datefilter + " GROUP BY C.Name,V.StartTime ,A.Address1,C.ID,P.DocumentBeginNo" + signatureFld + " ORDER BY V.StartTime DESC;";
                rd = cmd.ExecuteReader();
            }
            else if (type.Equals("StockLoadingDemand") && whichtype == Type.UnSent)
            {
                // The three stock loading demand branches take the Sent/Saved choice from
                // whichtype rather than unsentOnly, and they filter on DocumentDate and Passive
                // -1.
                cmd.CommandText = "SELECT ID,DocumentNo,DocumentDate,DemandDate,Note,'Saved' AS TYPE,UniqueCode FROM tblStockLoadingDemand WHERE Send=0 And DocumentDate>='" + dateInterval.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "' and Passive=-1";
                rd = cmd.ExecuteReader();
            }
            else if (type.Equals("StockLoadingDemand") && whichtype == Type.Sent)
            {
                cmd.CommandText = "SELECT ID,DocumentNo,DocumentDate,DemandDate,Note,'Sent' AS TYPE,UniqueCode FROM tblStockLoadingDemand WHERE Send=1 And DocumentDate>='" + dateInterval.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "' and Passive=-1";
                rd = cmd.ExecuteReader();
            }
            else if (type.Equals("StockLoadingDemand") && whichtype == Type.All)
            {
                cmd.CommandText = "SELECT ID,DocumentNo,DocumentDate,DemandDate,Note,CASE SEND WHEN 1 THEN 'Sent'  ELSE 'Saved' END AS TYPE,UniqueCode FROM tblStockLoadingDemand WHERE DocumentDate>='" + dateInterval.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "' and Passive=-1";
                rd = cmd.ExecuteReader();
            }

            return rd;

        }
       
		
		/// <summary>
		/// Finds the dispatch or back-dispatch linked to the given visit and document number, then
		/// passes its ID and the same command to the three-argument cancelDispatch. When
		/// sqlCommonCommand is given, its parameters are cleared and it is reused, so the work runs
		/// inside whatever transaction that command carries. Only a command created here is
		/// disposed.
		/// </summary>
		public void cancelDispatch(int VisitId, string DocumentBeginNo, ActionType whichtype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand cmd;
			if(sqlCommonCommand==null)
				cmd = sqlConnection.CreateCommand();
			else
			{
				cmd = sqlCommonCommand;
				cmd.Parameters.Clear();
			}
			cmd.CommandType = CommandType.Text;
			
			try
			{
				if(whichtype==ActionType.Dispatch)
                    cmd.CommandText = "SELECT D.ID AS ID FROM tblDispatchList D INNER JOIN tblVisit V ON V.DispatchListId=D.Id AND V.ID = ? AND D.DocumentBeginNo = ? AND D.Passive = -1 AND D.Cancel = -1";
				else if(whichtype==ActionType.BackDispatch)
                    cmd.CommandText = "SELECT D.ID AS ID FROM tblDispatchList D INNER JOIN tblVisit V ON V.BDispatchListId=D.Id AND V.ID = ? AND D.DocumentBeginNo = ? AND D.Passive = -1 AND D.Cancel = -1";
									
                // The two ? placeholders are bound by position, so the visit ID must be added
                // before DocumentBeginNo.
                SqlCommonParameter param5 = cmd.Parameters.Add(new SqlCommonParameter("ID", SqlDbType.Int));
				param5.Value = VisitId;
				
				SqlCommonParameter param6 = cmd.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar));
				param6.Value = DocumentBeginNo;
                

				object theID = cmd.ExecuteScalar();
				int IID = 0;
				// When no dispatch matches, IID stays 0 and 0 is still passed on to the cancelling
				// overload.
				if(NotNull(theID))
				{
					IID = Int32.Parse(theID.ToString());
				}
				
				if(whichtype==ActionType.Dispatch)
						cancelDispatch(IID, ActionType.Dispatch, cmd);
				else if(whichtype==ActionType.BackDispatch)
					cancelDispatch(IID, ActionType.BackDispatch, cmd);
				
			}
			
			catch
			{
				// On failure the command's transaction is rolled back, a message is shown, and the
				// exception is rethrown. Without a transaction on the command the exception is
				// swallowed and the method returns normally.
				if(cmd._base.Transaction != null)
				{
					cmd._base.Transaction.Rollback();
					System.Windows.Forms.MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
					throw;
				}
            }
            finally
            {
                if (sqlCommonCommand == null)
                        cmd.Dispose();
            }
        }
    }
}
