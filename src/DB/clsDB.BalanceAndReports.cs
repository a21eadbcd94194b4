using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using bravaNia.SqlCommon;
using System.Xml.Serialization;

using DTO = bravaNia.DTO;
using Util = bravaNia.Utils;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        #region InsertVisit

        /// <summary>
        /// Records a visit for a newly created order or back order by copying the customer fields
        /// from the visit that belongs to OldOrderList. It reads tblVisit columns by position: 3 is
        /// the main customer id, 8 the customer id and 7 the out-of-route value. The visit is
        /// stamped with the current time, marked as sent and given NewOrderList before it is handed
        /// to saveVisit on the same command.
        /// </summary>
        public void InsertVisit(int OldOrderList, int NewOrderList, bool IsBackOrder, SqlCommonCommand sqlCommonCommand)
        {
            // The command comes from the caller or is made here. The finally block disposes it
            // only in the second case, because the caller still owns a command it passed in.
            SqlCommonCommand mySqlQuery;
            if (sqlCommonCommand == null)
                mySqlQuery = sqlConnection.CreateCommand();
            else
            {
                mySqlQuery = sqlCommonCommand;
                // A borrowed command may still carry parameters from its last statement. They are
                // cleared so they do not bind to the statements run here.
                mySqlQuery.Parameters.Clear();
            }
            SqlCommonDataReader drV = null;
            try
            {
                DTO.clsVisit mySqlVisit = new DTO.clsVisit();

                mySqlQuery.CommandType = CommandType.Text;
                // IsBackOrder decides which column holds the old id, here in the lookup and later
                // when the new id is assigned.
                if(IsBackOrder)
                    mySqlQuery.CommandText = "SELECT * FROM tblVisit where BOrderListID = " + OldOrderList;
                else
                    mySqlQuery.CommandText = "SELECT * FROM tblVisit where OrderListID = " + OldOrderList;
                drV = mySqlQuery.ExecuteReader();

                // When no visit matches, or its first column is null, none of the customer fields
                // are copied. The visit is still saved, with only BoolSent and the new order id
                // set on top of the clsVisit defaults.
                if (drV.Read() && !drV.IsDBNull(0))
                {
                    if (IsBackOrder)
                        mySqlVisit.boolHasBorder = true;
                    else
                        mySqlVisit.boolHasOrder = true;

                    mySqlVisit.CustomerMainID = drV.GetInt32(3);
                    mySqlVisit.CustomerID = drV.GetInt32(8);
                    // Both times are text in the "yyyy-MM-dd HH:mm:ss" format. FinishTime is one
                    // second after StartTime, so the recorded visit always lasts exactly one
                    // second.
                    mySqlVisit.StartTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    mySqlVisit.FinishTime = System.DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss");
                    mySqlVisit.CustomerOutOfRoute = drV.GetInt32(7);
                }

                // BoolSent is set whether or not an old visit was found.
                mySqlVisit.BoolSent = true;
                if (IsBackOrder)
                {
                    mySqlVisit.BOrderListID = NewOrderList;
                    // A back-order visit goes to saveVisit in its third argument and an order
                    // visit in its first. The current command is passed along in both cases, so
                    // saveVisit works on the caller's connection and any attached transaction.
                    saveVisit(null, false, mySqlVisit, mySqlQuery);
                }
                else
                {
                    mySqlVisit.OrderListID = NewOrderList;
                    saveVisit(mySqlVisit, false, null, mySqlQuery);
                }
            }
            catch
            {
                // When the command carries a transaction, it is rolled back and the user is
                // warned. With or without one, the error is rethrown.
                if (mySqlQuery._base.Transaction != null)
                {
                    mySqlQuery._base.Transaction.Rollback();
                    MessageBox.Show(Util.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                throw;
            }
            finally
            {
                // Disposal depends on who created the command. The reader is closed whether the
                // method succeeded or threw.
                if (sqlCommonCommand == null)
                    mySqlQuery.Dispose();
                if (drV != null)
                    drV.Close();
            }
        }

        #endregion InsertVisit

        #region CustomerGroupProduct

        /// <summary>
        /// Sets the Status of every tblCustomerGroupProduct row for the product. It is 1 when
        /// tblProduct has a row with this ID whose Passive and SGPPassive are both -1, and 0
        /// otherwise, including when the product does not exist.
        /// </summary>
        public void UpdateCustomerGroupProductPassive(int ProductId)
        {
            SqlCommonCommand sqlQuery = sqlConnection.CreateCommand();

            sqlQuery.CommandType = System.Data.CommandType.Text;
            sqlQuery.CommandText = "SELECT ID FROM tblProduct WHERE Passive = -1 AND SGPPassive = -1 AND ID = " + ProductId;

            int _Passive = 0; //pasif olmayan ürünler için 0

            // ExecuteScalar gives null when no row matches and DBNull when the ID column is null.
            // Both leave _Passive at 0.
            Object obj = sqlQuery.ExecuteScalar();
            if (obj != null && (Object)DBNull.Value != obj)
                _Passive = 1; //pasif ürünler için 1

            // The same command is reused for the update, so the change hits all group rows of the
            // product in one statement.
            sqlQuery.CommandText = "UPDATE tblCustomerGroupProduct SET Status = " + _Passive + " WHERE ProductID = " + ProductId;
            sqlQuery.ExecuteNonQuery();
        }

        #endregion CustomerGroupProduct

        #region PaymentTransactionTable

        /// <summary>
        /// Writes one balance movement row stamped with the current time. DocumentType is stored as
        /// its integer value. Error handling matches the other transactional methods: rollback
        /// and warn only when a transaction is attached, rethrow with or without one.
        /// </summary>
        public void insertPaymentTransactionTable(int customerID, double CurrentBalance, double Amount, int factor, double NewBalance, int Ref1, int type, string Ref2, int VisitID, SqlCommonCommand sqlCommonCommand, clsDB.DocumentTypesForPaymentTransaction DocumentType)
        {
            SqlCommonCommand mySqlQuery;
            if (sqlCommonCommand == null)
                mySqlQuery = sqlConnection.CreateCommand(false);
            else
            {
                mySqlQuery = sqlCommonCommand;
                mySqlQuery.Parameters.Clear();
            }

            try
            {
                mySqlQuery.CommandType = System.Data.CommandType.Text;
                // The statement uses positional ? markers. The Add calls below must therefore stay
                // in the same order as the column list, whatever names the parameters carry.
                mySqlQuery.CommandText = "INSERT INTO tblPaymentTransaction (CustomerId, CurrentBalance,Amount, Factor,NewBalance, TimeStamp, Ref1, Type, Ref2,VisitId,DocumentType) VALUES (?,?,?,?,?,?,?,?,?,?,?);";
                mySqlQuery.Parameters.Add(new SqlCommonParameter("CustomerId", System.Data.SqlDbType.Int)).Value = customerID;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("CurrentBalance", System.Data.SqlDbType.Float)).Value = CurrentBalance;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("Amount", System.Data.SqlDbType.Float)).Value = Amount;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("Factor", System.Data.SqlDbType.Int)).Value = factor;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("NewBalance", System.Data.SqlDbType.Float)).Value = NewBalance;
                // The timestamp is sent as formatted local-time text even though the parameter is
                // declared DateTime.
                mySqlQuery.Parameters.Add(new SqlCommonParameter("TimeStamp", System.Data.SqlDbType.DateTime)).Value = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mySqlQuery.Parameters.Add(new SqlCommonParameter("Ref1", System.Data.SqlDbType.Int)).Value = Ref1;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("Type", System.Data.SqlDbType.Int)).Value = type;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("Ref2", System.Data.SqlDbType.NVarChar)).Value = Ref2;
                mySqlQuery.Parameters.Add(new SqlCommonParameter("VisitID", System.Data.SqlDbType.Int)).Value = VisitID;
                // The enum is stored through its underlying integer value.
                mySqlQuery.Parameters.Add(new SqlCommonParameter("DocumentType", System.Data.SqlDbType.Int)).Value = Convert.ToInt32(DocumentType);
                mySqlQuery.ExecuteNonQuery();
            }
            catch
            {
                if (mySqlQuery._base.Transaction != null)
                {
                    mySqlQuery._base.Transaction.Rollback();
                    MessageBox.Show(Util.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                throw;
            }
            finally
            {
                if (sqlCommonCommand == null)
                    mySqlQuery.Dispose();
            }
        }

        #endregion PaymentTransactionTable

        #region CustomerBalance

        /// <summary>
        /// Adds to or subtracts from a customer's stored balance in place, without reading it
        /// first. The factor text is spliced in as the SQL operator. For example, factor "-" with
        /// Balance 25 gives "Balance = Balance - ?", which lowers a stored 100 to 75. The only
        /// parameter is the amount.
        /// </summary>
        public void UpdateBalance(int CustomerId, double Balance, string factor, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand mySqlQuery;
            if (sqlCommonCommand == null)
                mySqlQuery = sqlConnection.CreateCommand(false);
            else
            {
                mySqlQuery = sqlCommonCommand;
                mySqlQuery.Parameters.Clear();
            }

            try
            {
                // CommandType is not set here, so a borrowed command runs with whatever type it
                // already had.
                mySqlQuery.CommandText = "UPDATE tblCustomer SET Balance = Balance " + factor + " ? WHERE ID = " + CustomerId + " ";

                mySqlQuery.Parameters.Add(new SqlCommonParameter("Balance", System.Data.SqlDbType.Float)).Value = Balance;

                mySqlQuery.ExecuteNonQuery();
            }
            catch
            {
                if (mySqlQuery._base.Transaction != null)
                {
                    mySqlQuery._base.Transaction.Rollback();
                    MessageBox.Show(Util.Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    throw;
                }
                throw;
            }

            finally
            {
                if (sqlCommonCommand == null)
                    mySqlQuery.Dispose();
            }
        }

        /// <summary>
        /// Returns the Amount of the first tblPaymentTransaction row that matches the customer, the
        /// document number (Ref2) and the order id (Ref1). It returns 0 when no row matches or the
        /// amount is null. A null DocumentBeginNo is matched as an empty string.
        /// </summary>
        public double getPaymentTransactionAmount(int CustomerId, string DocumentBeginNo, int OrderId)
        {
            double ptAmount = 0;

            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = CommandType.Text;
            mySqlQuery.CommandText = "SELECT Amount FROM tblPaymentTransaction WHERE CustomerId = " + CustomerId + " AND Ref2 = ? AND Ref1 = " + OrderId;
            mySqlQuery.Parameters.Add(new SqlCommonParameter("Ref2", System.Data.SqlDbType.NVarChar)).Value = DocumentBeginNo ?? "";
            object ptObj = mySqlQuery.ExecuteScalar();
            // The unboxing cast needs the provider to return Amount as a double. Any other numeric
            // type would throw here.
            if (ptObj != null && ptObj != DBNull.Value)
                ptAmount = (double)ptObj;

            return ptAmount;

        }



        /// <summary>
        /// Reads the stored customer balance and falls back to 0 when the customer is missing or
        /// the Balance is null. That makes a missing customer look the same as a zero balance.
        /// </summary>
        public double getBalance(int CustomerId)
        {
            double Balance = 0;

            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = CommandType.Text;
            mySqlQuery.CommandText = "SELECT Balance FROM tblCustomer WHERE ID = " + CustomerId + ";";
            object balanceObj = mySqlQuery.ExecuteScalar();
            if (balanceObj != null && balanceObj != DBNull.Value)
                Balance = (double)balanceObj;

            return Balance;
        }

        /// <summary>
        /// Same read as the one-argument overload, but it can run on the caller's command, for
        /// example one already inside a transaction. A passed command's existing parameters are
        /// left in place; the statement has no markers to bind them.
        /// </summary>
        public double getBalance(int CustomerId, SqlCommonCommand sqlCommonCommand)
        {
            SqlCommonCommand mySqlQuery;
            if (sqlCommonCommand == null)
                mySqlQuery = sqlConnection.CreateCommand();
            else
                mySqlQuery = sqlCommonCommand;

            double Balance = 0;

            mySqlQuery.CommandType = CommandType.Text;
            mySqlQuery.CommandText = "SELECT Balance FROM tblCustomer WHERE ID = " + CustomerId + ";";
            object balanceObj = mySqlQuery.ExecuteScalar();
            if (balanceObj != null && balanceObj != DBNull.Value)
                Balance = (double)balanceObj;

            return Balance;
        }


        #endregion

        #region SalesmanNameForReportChoose
        /// <summary>
        /// Loads ID and "NAME SURNAME" for salesmen whose Passive is -1 into a new DataSet table
        /// named tblSalesMan. It suits a selection list.
        /// </summary>
        public DataTable getSalesmanNameDataTable()
        {
            SqlCommonDataAdapter salesmanNameAdapter = new SqlCommonDataAdapter("SELECT ID, NAME + ' ' + SURNAME as Name FROM tblSalesMan WHERE Passive = -1", this.sqlConnection);
            DataSet salesmanNameSet = new DataSet();
            salesmanNameAdapter.Fill(salesmanNameSet, "tblSalesMan");
            DataTable salesmanNameTable = salesmanNameSet.Tables["tblSalesMan"];
            return salesmanNameTable;
        }
        #endregion SalesmanNameForReportChoose


        /// <summary>
        /// Builds the route plan for the next routeLength days from the route pattern with the
        /// highest RoutePatternID. Each row gives the main id, the route, the calendar day and the
        /// position in the pattern.
        /// </summary>
        public DataTable getRouteSampleTable2()
        {
            Int32 routePatternID = 0;

            SqlCommonCommand sqlQuery = sqlConnection.CreateCommand();
            sqlQuery.CommandType = CommandType.Text;
            sqlQuery.CommandText = "SELECT MAX(RoutePatternID) FROM tblRoutePattern";
            Object objRoutePattern = sqlQuery.ExecuteScalar();

            // An empty tblRoutePattern gives a null or DBNull MAX, so routePatternID stays 0.
            if (objRoutePattern != null && (Object)DBNull.Value != objRoutePattern)
            {
                routePatternID = Int32.Parse(objRoutePattern.ToString());
            }

            sqlQuery.Dispose();

            // The calendar window is half-open. With routeLength 7 it covers today and the six
            // days after it, since RouteDay must be at least today and before today plus 7.
            Int32 routeLength = getRouteLength();
            SqlCommonDataAdapter routeSampleAdapter = new SqlCommonDataAdapter(
                "SELECT R.MainID AS MAIN_ID, RP.RouteID AS ROUTE_ID, RC.RouteDay AS ROUTE_DAY, RP.RoutePosition AS POSITION "
                + "FROM tblRoutePattern RP INNER JOIN tblRouteCalendar RC "
                + "        ON (RP.RouteID = RC.RouteID "
                + "        AND RC.RouteDay >= '" + System.DateTime.Today.ToString("yyyy-MM-dd") + "' "
                + "        AND RC.RouteDay < '" + System.DateTime.Today.AddDays(routeLength).ToString("yyyy-MM-dd") + "') "
                + "        AND RP.RoutePatternID = " + routePatternID
                + "INNER JOIN tblRoute R "
                + "        ON (RP.RouteID = R.ID    AND R.MainID <> -1) "
                + "WHERE RP.Passive = -1 "
                + "ORDER BY RP.RoutePosition; ", sqlConnection);

            DataSet salesmanNameSet = new System.Data.DataSet();
            routeSampleAdapter.Fill(salesmanNameSet, "tblRouteSample");
            DataTable routeSampleTable = salesmanNameSet.Tables["tblRouteSample"];
            return routeSampleTable;
        }



        #region Product Pricing
        /// <summary>
        /// Returns the price for a product, rounded by PriceRoundDigits on a scale of one
        /// millionth. For example, Price 1234567 with 2 digits gives 1.234567, rounded to 1.23,
        /// times 1000000, which is 1230000. The cast to long then drops any fraction. It returns 0
        /// when neither query finds a row.
        /// </summary>
        public double getPrice(int ProductId)
        {
            double productPrice = 0;

            SqlCommonCommand sqlQuery = sqlConnection.CreateCommand();
            SqlCommonDataReader dr = null;
            sqlQuery.CommandType = CommandType.Text;

            // The smallest CompanyID across all of tblProduct is used as a company filter, not the
            // CompanyID of the requested product. Without a value it stays 0.
            sqlQuery.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
            Object objCompanyID = sqlQuery.ExecuteScalar();
            int _tblProductCompanyID = 0;

            if (objCompanyID != null && (Object)DBNull.Value != objCompanyID)
                _tblProductCompanyID = Convert.ToInt32(objCompanyID);

            sqlQuery.CommandText = "SELECT Round(Price*0.000001, "+Util.Settings.PriceRoundDigits+")*1000000 "
                + "from tblPriceList,tblUnit,tblProduct "
                + "WHERE tblProduct.ID=" + ProductId + " and tblProduct.UnitID=tblUnit.ID and tblPriceList.ProductID=tblProduct.ID and tblPriceList.Passive = -1 "
                + "AND tblUnit.Passive=-1 AND tblPriceList.Passive = -1 "
                + "AND GetDate() Between tblPriceList.BeginDate AND tblPriceList.EndDate ";

            // The first query keeps only price lists whose seven Pattern columns are all empty or
            // a wildcard. Such lists apply to any customer.
            sqlQuery.CommandText += " AND (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '' OR Pattern1 ='*')";
            sqlQuery.CommandText += " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = ''  OR Pattern2 ='*')";
            sqlQuery.CommandText += " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '' OR Pattern3 ='*')";
            sqlQuery.CommandText += " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '' OR Pattern4 ='*')";
            sqlQuery.CommandText += " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '' OR Pattern5 ='*')";
            sqlQuery.CommandText += " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '' OR Pattern6 ='*')";
            sqlQuery.CommandText += " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '' OR Pattern7 ='*')";

            // A logged-in salesman with a positive CompanyID also gets that company's price lists,
            // next to the product company id and lists with no company.
            if (clsDB.SalesmanLogged.CompanyID > 0)
            {
                sqlQuery.CommandText += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + _tblProductCompanyID + ", " + DB.clsDB.SalesmanLogged.CompanyID + "))";
            }
            else
            {
                sqlQuery.CommandText += " AND (tblPriceList.CompanyID IS NULL OR tblPriceList.CompanyID IN (" + _tblProductCompanyID + "))";
            }

            // Sorting by CompanyID and then by ID, both descending, means the first row read is
            // the highest company match and the newest list within it.
            sqlQuery.CommandText += " Order By tblProduct.ID, tblPriceList.CompanyID DESC, tblPriceList.ID DESC;"; 
            dr = sqlQuery.ExecuteReader();
            if (dr.Read() == true)
            {
                if (!dr.IsDBNull(0))
                    productPrice = (long)dr._base.GetDecimal(0);                
            }
            else
            {
                //Şartlara uyacak hiçbir fiyat yoksa son eklenen fiyat uygulanır
                dr.Close();
                // The first reader is closed and the command replaced before the fallback query
                // runs, because the fallback drops the pattern and company filters.
                sqlQuery.Dispose();
                sqlQuery = sqlConnection.CreateCommand();
                sqlQuery.CommandText = "SELECT Round(Price*0.000001, "+Util.Settings.PriceRoundDigits+")*1000000 "
                    + "from tblPriceList,tblUnit,tblProduct "
                    + "WHERE tblProduct.ID=" + ProductId + " and tblProduct.UnitID=tblUnit.ID and tblPriceList.ProductID=tblProduct.ID and tblPriceList.Passive = -1  " 
                    + "AND tblUnit.Passive=-1 AND tblPriceList.Passive = -1 "
					+ "AND GetDate() Between tblPriceList.BeginDate AND tblPriceList.EndDate ";

                // In the fallback, the newest price list (highest ID) that is valid today wins.
                sqlQuery.CommandText += " Order By tblPriceList.ID DESC";

                dr = null;
                dr = sqlQuery.ExecuteReader();
                if (dr.Read() == true)
                {
                    if (!dr.IsDBNull(0))
                        productPrice = (long)dr._base.GetDecimal(0);
                }
            }

            // This closes whichever reader ran last, the first one or the fallback one.
            dr.Close();
            sqlQuery.Dispose();

            return productPrice;
        }
        #endregion Product Pricing



        #region SellSpecialProducts

        /// <summary>
        /// Returns the Factor of the newest (highest ID) van stock transaction of type 3 or 4 for
        /// this product. The transaction must link through Ref1 to an order of this customer. It
        /// returns 0 when there is none or the value is null.
        /// </summary>
        public int SellSpecialProducts(int ProductId, int CustomerId)
        {
            int Factor = 0;

            SqlCommonCommand sqlQuery = sqlConnection.CreateCommand();
            sqlQuery.CommandType = CommandType.Text;
            sqlQuery.CommandText = "Select Factor from tblVanStockTransaction where ID IN(select MAX(VST.ID) from "
                + "tblVanStockTransaction VST INNER JOIN tblOrderList OL On VST.Ref1=OL.ID where VST.Type IN (3,4) "
                + "and OL.CustomerId = " + CustomerId + " and VST.ProductId = " + ProductId + ") ";

            SqlCommonDataReader dr = null;
            dr = sqlQuery.ExecuteReader();
            if (dr.Read() == true && !dr.IsDBNull(0))
            {
                Factor = dr.GetInt32(0);
            }

            dr.Close();
            sqlQuery.Dispose();
            return Factor;
        }

        #endregion SellSpecialProducts

        #region getLastInvoiceNetCost

        /// <summary>
        /// Builds a label with the amount and date of the type 1 payment transaction for the
        /// customer's latest order. That order is the highest ID with Cancel = -1, other than
        /// OrderListId. Without such a row the text shows amount 0 and no date. The amount is
        /// formatted with the current culture.
        /// </summary>
        public string getLastInvoiceNetCostDate(int CustomerId, int OrderListId)
        {
            double PTAmount = 0;
            string date = "";
            string returnString = "";

            SqlCommonCommand sqlQuery = sqlConnection.CreateCommand();
            sqlQuery.CommandType = CommandType.Text;

            sqlQuery.CommandText = "select Amount,TimeStamp from tblPaymentTransaction PT"
                + " where PT.REF1 IN (select MAX(OL.ID) from tblOrderList OL where OL.CustomerId= " + CustomerId + " and OL.Cancel=-1 and OL.ID<>" + OrderListId + ") and PT.Type=1;";

            SqlCommonDataReader dr = null;
            dr = sqlQuery.ExecuteReader();

            if (dr.Read() == true)
            {
                // Columns are checked by position but read by name. Amount must come back as a
                // double and TimeStamp as a DateTime, or the casts throw.
                if (!dr.IsDBNull(0))
                    PTAmount = (double)dr["Amount"];
                if (!dr.IsDBNull(1))
                    date = ((DateTime)dr["TimeStamp"]).ToString("yyyy-MM-dd");
            }
            dr.Close();
            sqlQuery.Dispose();

            returnString = "SON FATURA TUTARI : " + PTAmount.ToString() + " TL " + date;

            return returnString;
        }

        #endregion getLastInvoiceNetCost

        #region Instore Activity

        #region Instore Activity Option

        /// <summary>
        /// Returns the active instore activity options (Passive = -1), sorted by DisplayOrder, as a
        /// table named tblInstoreActivityOption.
        /// </summary>
        public DataTable getInstoreActivityOptionDataTable()
        {
            SqlCommonDataAdapter instoreActivityOptionAdapter = new SqlCommonDataAdapter("SELECT * FROM tblInstoreActivityOption WHERE Passive = -1 ORDER BY DisplayOrder", this.sqlConnection);
            DataSet instoreActivityOptionSet = new DataSet();
            instoreActivityOptionAdapter.Fill(instoreActivityOptionSet, "tblInstoreActivityOption");
            DataTable instoreActivityOptionTable = instoreActivityOptionSet.Tables["tblInstoreActivityOption"];
            return instoreActivityOptionTable;
        }

        #endregion Instore Activity Option

        #region Instore Activity Detail Option

        /// <summary>
        /// Returns the active option detail rows (Passive = -1) in the order the database gives
        /// them.
        /// </summary>
        public DataTable getInstoreActivityOptionDetailDataTable()
        {
            SqlCommonDataAdapter instoreActivityOptionDetailAdapter = new SqlCommonDataAdapter("SELECT * FROM tblInstoreActivityOptionDetail WHERE Passive = -1", this.sqlConnection);
            DataSet dataInstoreActiviyOptionDetail = new DataSet();
            instoreActivityOptionDetailAdapter.Fill(dataInstoreActiviyOptionDetail, "tblInstoreActivityOptionDetail");
            DataTable instoreActiviyOptionDetailTable = dataInstoreActiviyOptionDetail.Tables["tblInstoreActivityOptionDetail"];
            return instoreActiviyOptionDetailTable;
        }

        #endregion Instore Activity Detail Option

        #endregion Instore Activity

        /// <summary>
        /// Runs the given query text unchanged, fills the result into a table named "q" and passes
        /// the query and the table to clsXmlGenerator.SaveQueryResult.
        /// </summary>
        public void ProcessQueryCommand(string query)
        {
            SqlCommonDataAdapter testAdapter = new SqlCommonDataAdapter(query, this.sqlConnection);
            DataSet testSet = new DataSet();
            testAdapter.Fill(testSet, "q");
            DataTable testDataTable = testSet.Tables["q"];

            Utils.clsXmlGenerator.SaveQueryResult(query, testDataTable);
        }

        #region SelectedProductSet
        /// <summary>
        /// Loads the component rows of a set product as clsProductSet objects, reading
        /// tblProductSet columns 0 to 6 by position. A null column leaves that property at its
        /// default. An unknown product id gives an empty list.
        /// </summary>
        public ArrayList getProductSet(int productId)
        {
            ArrayList productsList = new ArrayList();
            SqlCommonCommand sqlQuery = sqlConnection.CreateCommand();
            sqlQuery.CommandType = CommandType.Text;
            sqlQuery.CommandText = "Select * from tblProductSet Where MainProductId = " + productId;
            SqlCommonDataReader dr = sqlQuery.ExecuteReader();
            while (dr.Read())
            {
                DTO.clsProductSet productSet = new DTO.clsProductSet();
                if (!dr.IsDBNull(0))
                    productSet.ID = dr.GetInt32(0);
                if (!dr.IsDBNull(1))
                    productSet.MainID = dr.GetInt32(1);
                if (!dr.IsDBNull(2))
                    productSet.ContentProductId = dr.GetInt32(2);
                if (!dr.IsDBNull(3))
                    productSet.UnitIndex = dr.GetInt32(3);
                if (!dr.IsDBNull(4))
                    productSet.Quantity = dr.GetDouble(4);
                if (!dr.IsDBNull(5))
                    productSet.Price = dr.GetDouble(5);
                if (!dr.IsDBNull(6))
                    productSet.IsPromotion = dr.GetInt32(6);

                productsList.Add(productSet);
            }
            dr.Close();
            sqlQuery.Dispose();
            return productsList;
        }
        #endregion SelectedProductSet

        #region SQLUpdate db


        /// <summary>
        /// Runs each statement in sequence on one reused command. An exception from any statement
        /// ends the loop, so the later statements are not run.
        /// </summary>
        public void runQueries(IEnumerable<string> list)
        {
            var cmd = sqlConnection.CreateCommand();
            foreach (var query in list)
            {
                cmd.CommandText = query;
                cmd.ExecuteNonQuery();
            }
            cmd.Dispose();
        }


        #endregion SQLUpdate db

        #region Reports
        /// <summary>
        /// Builds one row per visit that started in the range. Each row holds the customer code
        /// (NEWCUSTOMER when ExtCode is null), the visit times, the order totals and the sum of
        /// non-cancelled payments. Orders and payments are left-joined, so visits without them
        /// still appear with nulls.
        /// </summary>
        public DataTable populateVisitReportTable(DateTime from, DateTime to)
        {
            // One day is added so the whole last day counts. For a "to" of the 5th, the BETWEEN
            // upper bound becomes midnight at the start of the 6th, and BETWEEN includes that
            // exact instant.
            to = to.AddDays(1);

            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = CommandType.Text;
            // The date text is built from unpadded year, month and day numbers, so the 3rd of a
            // month appears as "-3". Order totals use MAX because joining several payments repeats
            // the order row, and a SUM would count the order once per payment.
            mySqlQuery.CommandText = "select coalesce(C.ExtCode,'NEWCUSTOMER'),C.ID,C.Name,V.StartTime,V.FinishTime,V.OrderListID," +
                                     "MAX(OL.RCostAfterOverAllDiscounts) as SumTotalOrder,MAX(OL.RVatAfterOverAllDiscounts) as SumVatOrder, " +
                                     "MAX(OL.RCostAfterOverAllDiscounts + OL.RVatAfterOverAllDiscounts) as TotalNetOrder, " +
                                     "SUM(P.Amount) as SumPayment " +
                                     "from tblCustomer C INNER JOIN tblVisit V ON C.ID=V.CustomerID " +
                                     "AND V.StartTime BETWEEN '" + from.Year + "-" + from.Month + "-" + from.Day + "' AND '" + to.Year + "-" + to.Month + "-" + to.Day + "' " +
				                     "LEFT JOIN tblOrderList OL ON OL.ID = V.OrderListID " +
				                     " AND OL.ReturnSentWait = 0 AND OL.Cancel = -1  " +
                                     "LEFT JOIN tblPaymentDetail P ON V.ID = P.VisitID " +
                                     "AND P.Cancel = -1 " +
                                     "GROUP BY C.ExtCode, C.ID, C.Name, V.StartTime,V.FinishTime,V.OrderListID ORDER BY C.ID"
                                     ;

            // mySqlQuery only holds the text. The adapter runs it again on the connection itself.
            SqlCommonDataAdapter visitReportAdapter = new SqlCommonDataAdapter(mySqlQuery.CommandText, sqlConnection);
            System.Data.DataSet visitReportSet = new System.Data.DataSet();
            visitReportAdapter.Fill(visitReportSet, "VisitReport");
            System.Data.DataTable visitReportTable = visitReportSet.Tables["VisitReport"];
            return visitReportTable;
        }

        /// <summary>
        /// Builds one row per order in the range, with cost, VAT, net total, ReturnSentWait, the
        /// visit's isSent and one pivot column per unit from getUnit. Each unit's name becomes the
        /// column alias as it is, so a unit named "Box" yields a column Box.
        /// </summary>
        public DataTable populateOrderReportTable(DateTime from, DateTime to)
        {
            to = to.AddDays(1);

            DataTable unitTable = new DataTable();
            int selectedUnit = 0;
            string unitName = "";
            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = CommandType.Text;
            unitTable = this.getUnit();
            mySqlQuery.CommandText = "select OL.OrderDate,C.ExtCode,C.ID,C.Name, OL.RCostAfterOverAllDiscounts as TotalCostOrder, OL.RVatAfterOverAllDiscounts as TotalVatOrder";
            mySqlQuery.CommandText += ",OL.RCostAfterOverAllDiscounts + OL.RVatAfterOverAllDiscounts as TotalNetOrder, OL.ReturnSentWait, ";
            // Every unit column ends with a comma. The V.isSent column added after the loop closes
            // the list, so it stays valid even when there are no units.
            foreach (DataRow unit in unitTable.Rows)
            {
                selectedUnit = System.Convert.ToInt32(unit[0]);
                unitName = System.Convert.ToString(unit[1]);
                // For each unit, this sums the amounts (stored times 100) of lines whose
                // SelectedUnit equals that unit.
                mySqlQuery.CommandText += "SUM(case when OD.SelectedUnit =" + selectedUnit + " then OD.Amount / 100 else 0 end ) as " + unitName + ",";
            }
            mySqlQuery.CommandText += " V.isSent";
            mySqlQuery.CommandText += " FROM tblCustomer C INNER JOIN tblOrderList OL ON C.ID = OL.CustomerID";
            mySqlQuery.CommandText += " INNER JOIN tblOrderDetails OD ON OD.OrderListID = OL.ID";
            mySqlQuery.CommandText += " INNER JOIN tblVisit V ON V.OrderListID = OL.ID";
            mySqlQuery.CommandText += " WHERE OL.OrderDate BETWEEN '" + from.Year + "-" + from.Month + "-" + from.Day + "' AND '" + to.Year + "-" + to.Month + "-" + to.Day + "'";
            // Grouping by OL.ID keeps one row per order even when two orders share date and
            // customer. The inner join to tblVisit drops orders that have no visit.
            mySqlQuery.CommandText += " AND OL.Passive=-1 AND OL.Cancel=-1 GROUP BY OL.OrderDate,C.ExtCode,C.ID,C.Name,OL.ReturnSentWait,OL.ID,V.isSent";
            mySqlQuery.CommandText += " ,OL.RCostAfterOverAllDiscounts,OL.RVatAfterOverAllDiscounts ORDER BY OL.OrderDate";

            SqlCommonDataAdapter orderReportAdapter = new SqlCommonDataAdapter(mySqlQuery.CommandText, sqlConnection);
            System.Data.DataSet orderReportSet = new System.Data.DataSet();
            orderReportAdapter.Fill(orderReportSet, "orderTable");
            System.Data.DataTable orderReportTable = orderReportSet.Tables["orderTable"];
            return orderReportTable;
        }

        /// <summary>
        /// Builds one payment row per visit and payment date, with the total (Toplam) and one pivot
        /// column per payment type. Spaces are stripped from type names to form the aliases, so
        /// "Credit Card" becomes CreditCard. Unlike the other reports, the range is compared with
        /// full timestamps and no day is added.
        /// </summary>
        public DataTable populatePaymentReportTable(DateTime from, DateTime to)
        {
            DataTable paymentType = getPaymentTypesTable();
            int paymentTypeID = 0;
            string paymentTypeName = "";
            int columnLength = 0;

            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = CommandType.Text;
            mySqlQuery.CommandText = "select PaymentDate,C.Extcode,C.NAME,SUM(Amount) as Toplam,";

            foreach (DataRow type in paymentType.Rows)
            {
                paymentTypeID = System.Convert.ToInt32(type[0]);
                paymentTypeName = System.Convert.ToString(type[1]);
                mySqlQuery.CommandText += "sum(case when PaymentTypeID=" + paymentTypeID + " then Amount else 0 end) as " + paymentTypeName.Replace(" ", "") + ",";
            }
            // Drops the final comma. When there are no payment types, that comma is the one after
            // Toplam.
            columnLength = mySqlQuery.CommandText.Length;
            mySqlQuery.CommandText = mySqlQuery.CommandText.Substring(0, columnLength - 1);
            mySqlQuery.CommandText += " from tblPaymentDetail P INNER JOIN tblVisit V ON V.ID=P.VisitID INNER JOIN tblCustomer C ON C.ID=V.CustomerID ";
            mySqlQuery.CommandText += "WHERE P.Paymentdate BETWEEN '" + from.ToString("yyyy-MM-dd HH:mm:ss") + "' AND '" + to.ToString("yyyy-MM-dd HH:mm:ss") + "' ";
            mySqlQuery.CommandText += "AND P.Passive = -1 and P.Cancel = -1 GROUP BY VisitID,PaymentDate,C.Extcode,C.Name ";
            mySqlQuery.CommandText += "ORDER BY P.VisitID";
            SqlCommonDataAdapter paymentReportAdapter = new SqlCommonDataAdapter(mySqlQuery.CommandText, sqlConnection);
            System.Data.DataSet paymentReportSet = new System.Data.DataSet();
            paymentReportAdapter.Fill(paymentReportSet, "reportTable");
            System.Data.DataTable paymentReportTable = paymentReportSet.Tables["reportTable"];

            return paymentReportTable;
        }

        /// <summary>
        /// Saves the server name, the alternate server name and the port into
        /// tblSalesManPermissions rows 15, 16 and 14. Null names are stored as empty strings, and
        /// the integer port is written as quoted text.
        /// </summary>
        public void updateConnectionParameters(string serverName, string altServerName, int port)
        {
            string queryServerName = "UPDATE tblSalesManPermissions SET  Value= ? WHERE ID = 15";
            string queryAltServerName = "UPDATE tblSalesManPermissions SET  Value= ? WHERE ID = 16";
            string queryPort = "UPDATE tblSalesManPermissions SET  Value= '" + port + "' WHERE ID = 14"; 

            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandText = queryServerName;
            mySqlQuery.Parameters.Add(new SqlCommonParameter("Value", System.Data.SqlDbType.NVarChar)).Value = serverName ?? "";
            mySqlQuery.ExecuteNonQuery();
            // Parameters are cleared between statements so that each update binds exactly one
            // value.
            mySqlQuery.Parameters.Clear();
            mySqlQuery.CommandText = queryAltServerName;
            mySqlQuery.Parameters.Add(new SqlCommonParameter("Value", System.Data.SqlDbType.NVarChar)).Value = altServerName ?? "";
            mySqlQuery.ExecuteNonQuery();
            mySqlQuery.Parameters.Clear();
            mySqlQuery.CommandText = queryPort;
            mySqlQuery.ExecuteNonQuery();
            mySqlQuery.Dispose();
        }

        /// <summary>
        /// Returns the sum of non-cancelled payments, grouped by payment type, date, visit and
        /// document number, as clsPaymentDetail objects ordered by visit. The lower bound is the
        /// date of "from" at midnight; the upper bound is the full timestamp of "to".
        /// </summary>
        public ArrayList getPaymentReportDetail(int cancel, DateTime from, DateTime to)
        {
            ArrayList paymentReportList = new ArrayList();
            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = CommandType.Text;
            mySqlQuery.CommandText = "select PD.PaymentDate,SUM(PD.Amount) AS Amount,PD.VisitID,PD.PaymentTypeID,PD.DocumentBeginNo,PD.Cancel ";
            mySqlQuery.CommandText += "from tblPaymentDetail PD INNER JOIN tblVisit V ON PD.VisitId = V.ID ";
            mySqlQuery.CommandText += "WHERE PD.Passive = -1 and PD.Cancel = -1 and ";
            mySqlQuery.CommandText += "PD.Paymentdate BETWEEN '" + from.Year + "-" + from.Month + "-" + from.Day + "' AND '" + to.ToString("yyyy-MM-dd HH:mm:ss") + "' ";
            mySqlQuery.CommandText += "GROUP BY PD.PaymentTypeId,PD.PaymentDate,PD.VisitID,PD.DocumentBeginNo,PD.Cancel Order BY PD.VisitID ";
            SqlCommonDataReader dr = mySqlQuery.ExecuteReader();
            while (dr.Read())
            {
                DTO.clsPaymentDetail paymentDetail = new DTO.clsPaymentDetail();
                if (!dr.IsDBNull(0))
                    paymentDetail.PaymentDate = dr.GetDateTime(0);
                // The summed Amount is read as a 64-bit integer, so the column must come back as
                // an integer type.
                if (!dr.IsDBNull(1))
                    paymentDetail.Amount = dr.GetInt64(1);
                if (!dr.IsDBNull(2))
                    paymentDetail.VisitID = dr.GetInt32(2);
                if (!dr.IsDBNull(3))
                    paymentDetail.PaymentType = dr.GetInt32(3);
                if (!dr.IsDBNull(4))
                    paymentDetail.DocumenBeginNo = dr.GetString(4);
                if (!dr.IsDBNull(5))
                    paymentDetail.cancel = dr.GetInt32(5);
                paymentReportList.Add(paymentDetail);
            }
            dr.Close();
            mySqlQuery.Dispose();
            return paymentReportList;
        }
        /// <summary>
        /// Returns each distinct pair of unit code and unit name from tblOrderDetails where the
        /// name is not empty. populateOrderReportTable reads column 0 as the code and column 1 as
        /// the name.
        /// </summary>
        public DataTable getUnit()
        {
            SqlCommonCommand mySqlQuery = sqlConnection.CreateCommand();
            mySqlQuery.CommandType = System.Data.CommandType.Text;
            mySqlQuery.CommandText = "select distinct SelectedUnit, SelectedUnitName from tblOrderDetails Where SelectedUnitName <> ''";

            SqlCommonDataAdapter unitAdapter = new SqlCommonDataAdapter(mySqlQuery.CommandText, sqlConnection);
            System.Data.DataSet unitListSet = new System.Data.DataSet();
            unitAdapter.Fill(unitListSet, "OrderDetail");
            System.Data.DataTable unitListTable = unitListSet.Tables["OrderDetail"];
            return unitListTable;
        }
        #endregion

    }
}
