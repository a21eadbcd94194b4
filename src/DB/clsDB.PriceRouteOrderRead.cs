/*
 * Reads prices, routes, dispatch lists and orders from the database into DTOs, using commands
 * built on the shared sqlConnection. getPrice ranks the price-list rows whose stored patterns
 * match a set of customer codes and takes the top one. It then finds a VAT percentage through a
 * second ranked query. Route methods return a single route, an instore flag, or DataTables filled
 * through SqlCommonDataAdapter. getDispatchList and getOrderList read a heading row by a
 * parameterised ID, close that reader, load the detail lines, and getOrderList can then recompute
 * totals. Every method creates its own command from the connection, and getOrderInstoreData alone
 * returns a reader still open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using bravaNia.SqlCommon;
using System.Xml;
using bravaNia.Utils;

using bravaNia.DTO;

namespace bravaNia.DB
{
    public partial class clsDB
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal without
        /// ending it, e.g. O'Neil becomes O''Neil; null passes through as null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills product.Price, CurrencyID, VatAmount, VatIncluded and the two modify limits from
        /// the top-ranked matching price-list row, then VatPer from a second query. The codes map
        /// to pattern columns in argument order: extCode to Pattern1, speCode to Pattern2,
        /// tradingGroup to Pattern3, and speCode2 to speCode5 to Pattern4 to Pattern7.
        /// </summary>
        public void getPrice(clsProduct product, string extCode, string speCode, int paytermId, string tradingGroup, string speCode2, string speCode3, string speCode4, string speCode5)
        {
            // Only extCode and speCode get an explicit empty default; the other codes may stay
            // null, which string concatenation writes into the query the same as "".
            if (extCode == null)
                extCode = "";
            if (speCode == null)
                speCode = "";

            extCode = EscapeSqlText(extCode);
            speCode = EscapeSqlText(speCode);
            tradingGroup = EscapeSqlText(tradingGroup);
            speCode2 = EscapeSqlText(speCode2);
            speCode3 = EscapeSqlText(speCode3);
            speCode4 = EscapeSqlText(speCode4);
            speCode5 = EscapeSqlText(speCode5);

            // One command is reused for every query in this method and disposed at the end.
            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;

            // clientCompany is the smallest CompanyID in tblProduct, or 0 when the table is empty
            // or the minimum is NULL; it is always one of the companies the filters below accept.
            sqlCommand.CommandText = "SELECT MIN(CompanyID) FROM tblProduct;";
            object clientCompanyObj = sqlCommand.ExecuteScalar();
            int clientCompany = 0;
            if (null != clientCompanyObj && DBNull.Value != clientCompanyObj)
                clientCompany = Convert.ToInt32(clientCompanyObj);


            // Rounding example: Price 12345678 with PriceRoundDigits 2 becomes 12.345678, rounds
            // to 12.35 and scales back to 12350000, so the stored scale is kept and only the
            // digits are cut.
            string query = "SELECT Round(Price*0.000001, " + Settings.PriceRoundDigits +
                ")*1000000, CurrencyId, PaytermID,VatAmount,VatIncluded,PriceModifyDownLimit,PriceModifyUpLimit FROM tblPriceList WHERE ProductID = " + product.ID;
            // A pattern column that is NULL, '%' or empty accepts any code; otherwise patindex
            // must find a match of the pattern in the code, e.g. Pattern1 'AB%' accepts extCode
            // 'ABC'.
            query += " AND (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '' OR patindex(Pattern1, '" + extCode + "') > 0)";
            query += " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = '' OR patindex(Pattern2, '" + speCode + "') > 0)";
            query += " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '' OR patindex(Pattern3, '" + tradingGroup + "') > 0)";
            query += " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '' OR patindex(Pattern4, '" + speCode2 + "') > 0)";
            query += " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '' OR patindex(Pattern5, '" + speCode3 + "') > 0)";
            query += " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '' OR patindex(Pattern6, '" + speCode4 + "') > 0)";
            query += " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '' OR patindex(Pattern7, '" + speCode5 + "') > 0)";
            // The payterm filter applies only to a positive id; zero or a negative id leaves rows
            // of every payterm eligible.
            if (paytermId > 0)
                query += " AND (PaytermID IS NULL OR PaytermID = " + paytermId + ")";
            // With a logged salesman company, rows for that company or for clientCompany qualify;
            // otherwise only clientCompany rows do, and in both cases rows with no company are
            // also accepted.
            if (SalesmanLogged.CompanyID > 0)
                query += " AND (CompanyID IS NULL OR CompanyID IN (" + clientCompany + ", " + SalesmanLogged.CompanyID + "))";
            else
                query += " AND (CompanyID IS NULL OR CompanyID IN (" + clientCompany + "))";
            // Only rows with Passive = -1 whose BeginDate to EndDate range includes the current
            // server time take part.
            query += " AND Passive = -1 AND GetDate() Between BeginDate AND EndDate ";
            // The descending sort on the patterns, then company, payterm and ID, decides which
            // matching row wins, because only the first row read below is used; ties end at the
            // largest ID.
            query += " Order By Pattern1 DESC, Pattern2 DESC, Pattern3 DESC, Pattern4 DESC, Pattern5 DESC, Pattern6 DESC, Pattern7 DESC, CompanyID DESC, PaytermID DESC, ID DESC;";
            sqlCommand.CommandText = query;
            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();
            // Only the first row is read, so any further matches are ignored.
            if (sqlreader.Read())
            {
                // Column 0 is the rounded price; PaytermID at ordinal 2 is selected but never
                // read.
                product.Price = (long)sqlreader._base.GetDecimal(0);
                // Defaults for NULL columns are CurrencyID 1, VatAmount 0, VatIncluded false, and
                // -1 for each modify limit.
                if (sqlreader.IsDBNull(1))
                    product.CurrencyID = 1;
                else
                    product.CurrencyID = sqlreader.GetInt32(1);
                if (sqlreader.IsDBNull(3))
                    product.VatAmount = 0;
                else
                    product.VatAmount = Convert.ToDecimal(sqlreader.GetDouble(3));
                if (sqlreader.IsDBNull(4))
                    product.VatIncluded = false;
                else
                    product.VatIncluded = Convert.ToBoolean(sqlreader.GetValue(4));

                if (sqlreader.IsDBNull(5))
                    product.PriceModifyDownLimit = -1;
                else
                    product.PriceModifyDownLimit = Convert.ToDecimal(sqlreader.GetDouble(5));
                if (sqlreader.IsDBNull(6))
                    product.PriceModifyUpLimit = -1;
                else
                    product.PriceModifyUpLimit = Convert.ToDecimal(sqlreader.GetDouble(6));
            }
            else
            {
                // With no matching row, Price becomes -1 and CurrencyID falls back to 1, while the
                // VAT and limit fields keep whatever the product already held.
                product.Price = -1;
                product.CurrencyID = 1;
            }
            // The reader is closed before the command is reused for the VAT query.
            sqlreader.Close();

            // This second pass repeats the same filters and ranking, adding VatID IS NOT NULL.
            // VatID therefore comes from the best-ranked row that has one, which can differ from
            // the row that gave the price.
            string query3 = "SELECT VatID FROM tblPriceList WHERE ProductID = " + product.ID;
            query3 += " AND (Pattern1 IS NULL OR Pattern1 = '%' OR Pattern1 = '' OR patindex(Pattern1, '" + extCode + "') > 0)";
            query3 += " AND (Pattern2 IS NULL OR Pattern2 = '%' OR Pattern2 = '' OR patindex(Pattern2, '" + speCode + "') > 0)";
            query3 += " AND (Pattern3 IS NULL OR Pattern3 = '%' OR Pattern3 = '' OR patindex(Pattern3, '" + tradingGroup + "') > 0)";
            query3 += " AND (Pattern4 IS NULL OR Pattern4 = '%' OR Pattern4 = '' OR patindex(Pattern4, '" + speCode2 + "') > 0)";
            query3 += " AND (Pattern5 IS NULL OR Pattern5 = '%' OR Pattern5 = '' OR patindex(Pattern5, '" + speCode3 + "') > 0)";
            query3 += " AND (Pattern6 IS NULL OR Pattern6 = '%' OR Pattern6 = '' OR patindex(Pattern6, '" + speCode4 + "') > 0)";
            query3 += " AND (Pattern7 IS NULL OR Pattern7 = '%' OR Pattern7 = '' OR patindex(Pattern7, '" + speCode5 + "') > 0)";
            query3 += " AND VatID IS NOT NULL";
            if (paytermId > 0)
                query3 += " AND (PaytermID IS NULL OR PaytermID = " + paytermId + ")";
            if (SalesmanLogged.CompanyID > 0)
                query3 += " AND (CompanyID IS NULL OR CompanyID IN (" + clientCompany + ", " + SalesmanLogged.CompanyID + "))";
            else
                query3 += " AND (CompanyID IS NULL OR CompanyID IN (" + clientCompany + "))";

            query3 += " AND Passive = -1 AND GetDate() Between BeginDate AND EndDate Order By Pattern1 DESC, Pattern2 DESC, Pattern3 DESC, Pattern4 DESC, Pattern5 DESC, Pattern6 DESC, Pattern7 DESC, CompanyID DESC, PaytermID DESC, ID DESC;";
            sqlCommand.CommandText = query3;
            // ExecuteScalar yields the first column of the first row, or null when nothing
            // matched, in which case VatPer is left unchanged.
            object vatObj = sqlCommand.ExecuteScalar();
            string queryVatPer = "";
            object vatPerObj = "";

            if (vatObj != null)
            {
                // The percentage is read from tblVat by that ID; when no tblVat row exists, VatPer
                // also stays unchanged.
                queryVatPer = "SELECT Value FROM tblVat WHERE ID = " + (int)vatObj + ";";
                sqlCommand.CommandText = queryVatPer;
                vatPerObj = sqlCommand.ExecuteScalar();
                if (null != vatPerObj)
                    product.VatPer = (int)vatPerObj;
            }
            sqlCommand.Dispose();
        }

        /// <summary>
        /// Builds a route in three steps: find the route scheduled on the given day, load its name
        /// and MainID, then read the customer's position and route type on that route.
        /// </summary>
        public clsRoute getRoutes(int customerid, string day)
        {
            clsRoute route = new clsRoute();

            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;
            // day is compared as text with routeDay, so its format must match the stored one; only
            // the first RouteID returned is used.
            sqlCommand.CommandText = "Select RouteID FROM tblRouteCalendar WHERE routeDay = '" + EscapeSqlText(day) + "';";
            object idObj = sqlCommand.ExecuteScalar();
            // When no route is scheduled on that day, route.ID keeps the value clsRoute starts
            // with, and the following queries use it as it is.
            if (idObj != null)
                route.ID = int.Parse(idObj.ToString());

            // Name and MainID are copied only when the route row exists and the columns are not
            // NULL.
            sqlCommand.CommandText = "Select Name, MainID FROM tblRoute WHERE ID = " + route.ID + ";";
            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();
            if (sqlreader.Read())
            {
                if (!sqlreader.IsDBNull(0))
                    route.Name = sqlreader[0].ToString();
                if (!sqlreader.IsDBNull(1))
                    route.MainID = int.Parse(sqlreader[1].ToString());
            }
            sqlreader.Close();

            // Position and type come from the customer's link to this route; with no link row,
            // CustPos and RouteType keep their initial values.
            sqlCommand.CommandText = "Select CustomerPosition, RouteType FROM tblCustomerOnRoute WHERE RouteID = " + route.ID + " AND CustomerID = " + customerid.ToString() + ";";
            sqlreader = sqlCommand.ExecuteReader();
            if (sqlreader.Read())
            {
                if (!sqlreader.IsDBNull(0))
                    route.CustPos = int.Parse(sqlreader[0].ToString());
                if (!sqlreader.IsDBNull(1))
                    route.RouteType = int.Parse(sqlreader[1].ToString());
            }
            sqlreader.Close();

            sqlCommand.Dispose();
            return route;
        }

        /// <summary>
        /// Returns true when any of the customer's route links has bit value 8 set in RouteType,
        /// e.g. RouteType 12 (8+4) qualifies but 4 does not.
        /// </summary>
        public bool HasInstoreRoute(int customerid)
        {
            bool hasInstore = false;

            clsRoute route = new clsRoute();

            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;


            // The bitwise AND is evaluated in SQL, so only the existence of a row matters and the
            // value itself is never read.
            sqlCommand.CommandText = "Select RouteType FROM tblCustomerOnRoute WHERE ((RouteType & 8) > 0) AND CustomerID = " + customerid.ToString() + ";";
            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();
            if (sqlreader.Read())
            {
                hasInstore = true;
            }
            sqlreader.Close();

            sqlCommand.Dispose();
            return hasInstore;
        }

        /// <summary>
        /// Lists the route id and route type of each active link of the customer whose route
        /// pattern row is active, ordered by position in the pattern.
        /// </summary>
        public DataTable getRouteTableForCustomer(int customerId)
        {
            string query = "SELECT R.RouteID AS ROUTE_ID, " +
                                  "COR.RouteType AS ROUTE_TYPE " +

                            "FROM tblRoutePattern R " +
                                 "INNER JOIN tblCustomerOnRoute COR " +
                                  "ON R.RouteID = COR.RouteID " +
                                    "AND COR.Passive = -1 " +
                            "WHERE R.Passive = -1 " +
                                 "AND COR.CustomerID = " + customerId + " " +
                            "ORDER BY R.RoutePosition; ";

            // The adapter fills a DataSet table under this name, and that table is returned
            // directly.
            SqlCommonDataAdapter da = new SqlCommonDataAdapter(query, this.sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblRouteForCustomer");
            DataTable dt = ds.Tables["tblRouteForCustomer"];

            return dt;
        }

        public DataTable getCustomerOnRoutes()
        {
            // Returns every active customer-on-route link whose route and customer are also
            // active, keyed by the MainID of route and customer rather than their local IDs, and
            // ordered by route then position. A NULL RouteType is reported as type 4.
            string query = "SELECT R.MainID AS ROUTE_ID, " +
                                  "C.MainID AS CUSTOMER_ID, " +
                                  "COR.CustomerPosition AS POSITION, " +
                                  "COALESCE(COR.RouteType, 4) AS TYPE " +

                            "FROM tblRoute R " +
                                 "INNER JOIN tblCustomerOnRoute COR " +
                                  "ON (R.ID = COR.RouteID AND R.Passive = -1 AND COR.Passive = -1) " +
                                 "INNER JOIN tblCustomer C " +
                                  "ON (C.ID = COR.CustomerID AND C.Passive = -1) " +

                            "ORDER BY ROUTE_ID, CustomerPosition ";

            SqlCommonDataAdapter da = new SqlCommonDataAdapter(query, this.sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblCustomerOnRoutes");
            DataTable dt = ds.Tables["tblCustomerOnRoutes"];

            return dt;
        }

        public DataTable getRouteSampleTable()
        {
            // routeLength is the number of days in the calendar window used by the query.
            int routeLength = getRouteLength();
            // Keeps pattern rows of the highest RoutePatternId, which is taken over all rows
            // including passive ones, whose route is scheduled in the window and whose MainID is
            // not -1. Dates are compared as yyyy-MM-dd text, and with routeLength 7 the window
            // holds today and the next six days because the upper bound is exclusive.
            string query = "SELECT R.MainID AS MAIN_ID, " +
                            "RP.RouteID AS ROUTE_ID, " +
                            "RC.RouteDay AS ROUTE_DAY, " +
                            "RP.RoutePosition AS POSITION " +

                            "FROM tblRoutePattern RP " +
                                "INNER JOIN tblRouteCalendar RC " +
                                    "ON (RP.RouteID = RC.RouteID " +
                                    "AND RC.RouteDay >= '" + DateTime.Today.ToString("yyyy-MM-dd") + "' " +
                                    "AND RC.RouteDay < '" + DateTime.Today.AddDays(routeLength).ToString("yyyy-MM-dd") + "') " +
                                "INNER JOIN tblRoute R " +
                                    "ON (RP.RouteID = R.ID" +
                                    "    AND R.MainID <> -1) " +

                            "WHERE RP.Passive = -1 " +
                             "AND RP.RoutePatternId IN (SELECT MAX(RoutePatternId) FROM tblRoutePattern) " +

                            "ORDER BY RP.RoutePosition; ";
            SqlCommonDataAdapter da = new SqlCommonDataAdapter(query, sqlConnection);
            DataSet ds = new DataSet();
            da.Fill(ds, "tblRouteSample");
            DataTable dt = ds.Tables["tblRouteSample"];


            return dt;
        }


        public clsOrderList getOrderList(int id)
        {
            // Shorthand that always recalculates totals after loading.
            return getOrderList(id, true);
        }
        /// <summary>
        /// Returns an open reader over the detail rows of the instore list with heading id 10001 or
        /// 10002. The caller must read and close it, and the command is not disposed here.
        /// </summary>
        public SqlCommonDataReader getOrderInstoreData(int InstoreListId)
        {
            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;
            
            sqlCommand.CommandText = "Select * FROM tblInstoreDetails "
                                + "WHERE (InstoreHeadingId=10001 OR InstoreHeadingId=10002) "
                                + "AND InstoreListId="+InstoreListId;
            
            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();
            return sqlreader;
        }
        public int OrderInstoreList(int OrderListId)
        {
            // The first visit row linked to the order gives the instore list id; -1 means no visit
            // row references the order.
            DataTable table = getDataTable("Select InstoreListId FROM tblVisit WHERE OrderListId="+OrderListId);
            if (table.Rows.Count > 0)
                return Convert.ToInt32(table.Rows[0][0]);
            return -1;
        }
        /// <summary>
        /// Loads the dispatch heading row by ID, then its detail lines; when no row exists, only ID
        /// is set and dispatch is left unfilled.
        /// </summary>
        public clsDispatchList getDispatchList(int id)
        {
            clsDispatchList dispatchList = new clsDispatchList();

            dispatchList.ID = id;

            SqlCommonParameter parameter = new SqlCommonParameter("@ID", id);
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            parameter.Size = 4;

            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;
            // The query has one positional ? placeholder, filled by the single parameter added
            // next.
            sqlCommand.CommandText = "Select * FROM tblDispatchList WHERE ID = ? ;";
            sqlCommand.Parameters.Add(parameter);

            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();

            if (sqlreader.Read())
            {
                // Each column is copied only when NotNull accepts it, so missing values leave the
                // DTO's initial values in place.
                if (NotNull(sqlreader["UniqueId"]))
                    dispatchList.Uniqueid = sqlreader["UniqueId"].ToString();
                if (NotNull(sqlreader["CustomerId"]))
                    dispatchList.customerID = (int)sqlreader["CustomerId"];
                if (NotNull(sqlreader["DispatchTypeId"]))
                    dispatchList.DispatchTypeId = (int)sqlreader["DispatchTypeId"];
                if (NotNull(sqlreader["DocumentBeginNo"]))
                    dispatchList.DocumentBeginNo = sqlreader["DocumentBeginNo"].ToString();
                if (NotNull(sqlreader["DocumentEndNo"]))
                    dispatchList.DocumentEndNo = sqlreader["DocumentEndNo"].ToString();
                if (NotNull(sqlreader["DocumentPrefix"]))
                    dispatchList.BeginDocumentPrefix = sqlreader["DocumentPrefix"].ToString();
                if (NotNull(sqlreader["DocumentPostfix"]))
                    dispatchList.BeginDocumentPostfix = sqlreader["DocumentPostfix"].ToString();
                if (NotNull(sqlreader["WarehouseType"]))
                    dispatchList.Warehousetype = (int)sqlreader["WarehouseType"];
                // DispatchDate is kept as text in yyyy-MM-dd HH:mm:ss form.
                if (NotNull(sqlreader["DispatchDate"]))
                    dispatchList.dispatchDate = Convert.ToDateTime(sqlreader["DispatchDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                if (NotNull(sqlreader["TotalCost"]))
                    dispatchList.totalPrice = (double)sqlreader["TotalCost"];
                if (NotNull(sqlreader["TotalVat"]))
                    dispatchList.totalVat = (double)sqlreader["TotalVat"];
                if (NotNull(sqlreader["NetCost"]))
                    dispatchList.netPrice = (double)sqlreader["NetCost"];
                if (NotNull(sqlreader["CurrencyID"]))
                    dispatchList.CurrencyID = (int)sqlreader["CurrencyID"];
                if (NotNull(sqlreader["ReturnSentWait"]))
                    dispatchList.ReturnSentWait = (int)sqlreader["ReturnSentWait"];
                if (NotNull(sqlreader["Cancel"]))
                    dispatchList.Cancel = (int)sqlreader["Cancel"];
                if (NotNull(sqlreader["WarehouseType"]))
                    dispatchList.Warehousetype = (int)sqlreader["WarehouseType"];
                // The heading reader is closed before getDispatchDetails opens its own reader on
                // the same connection.
                sqlreader.Close();

                dispatchList.dispatch = getDispatchDetails(id);
            }
            else
            {
                sqlreader.Close();
            }

            sqlCommand.Dispose();

            return dispatchList;
        }
        /// <summary>
        /// Reads the detail lines of one dispatch list in ID order. A line with a zero unit
        /// multiplier is reported and dropped, and so is an order-detail line with a zero quantity.
        /// </summary>
        private ArrayList getDispatchDetails(int dispatchListID)
        {
            ArrayList details = new ArrayList();

            SqlCommonParameter parameter = new SqlCommonParameter("@ID", dispatchListID);
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            parameter.Size = 4;

            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;
            sqlCommand.CommandText = "Select * FROM tblDispatchDetail WHERE DispatchListID = ? " +
                                    "ORDER BY ID;";
            sqlCommand.Parameters.Add(parameter);

            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();

            int count = 0;
            while (sqlreader.Read())
            {
                clsDispatchDetail detail = new clsDispatchDetail();

                if (NotNull(sqlreader["UniqueId"]))
                    detail.Uniqueid = sqlreader["UniqueId"].ToString();
                if (NotNull(sqlreader["DispatchDetailType"]))
                    detail.DispatchDetailType = (int)sqlreader["DispatchDetailType"];
                if (NotNull(sqlreader["ProductId"]))
                    detail.ProductID = (int)sqlreader["ProductId"];
                if (NotNull(sqlreader["UnitId"]))
                    detail.UnitID = (int)sqlreader["UnitId"];
                if (NotNull(sqlreader["SelectedUnit"]))
                    detail.SelectedUnit = (int)sqlreader["SelectedUnit"];
                if (NotNull(sqlreader["SelectedUnitName"]))
                    detail.SelectedUnitName = sqlreader["SelectedUnitName"].ToString();
                if (NotNull(sqlreader["SelectedUnitX"]))
                    detail.SelectedUnitX = (int)sqlreader["SelectedUnitX"];
                if (NotNull(sqlreader["Quantity"]))
                    detail.Quantity = (double)sqlreader["Quantity"];
                if (NotNull(sqlreader["CurrencyId"]))
                    detail.CurrencyID = (int)sqlreader["CurrencyId"];
                if (NotNull(sqlreader["VatPer"]))
                    detail.VatPer = (double)sqlreader["VatPer"];
                if (NotNull(sqlreader["ProductPrice"]))
                    detail.ProductPrice = (double)sqlreader["ProductPrice"];
                if (NotNull(sqlreader["TotalCost"]))
                    detail.TotalPrice = (double)sqlreader["Totalcost"];
                if (NotNull(sqlreader["TotalVat"]))
                    detail.TotalVat = (double)sqlreader["TotalVat"];
                if (NotNull(sqlreader["NetCost"]))
                    detail.NetPrice = (double)sqlreader["NetCost"];

                // The multiplier check runs first, so a line failing both checks reports only the
                // multiplier error; each message box blocks the loop until the user dismisses it.
                if (detail.SelectedUnitX == 0)
                    MessageBox.Show("Birim çarpanı sıfır ürün: " + detail.ProductID, "Dikkat",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error,
                                     MessageBoxDefaultButton.Button1);
                else if (detail.Quantity == 0 && detail.DispatchDetailType == (int)DispatchDetailTypeEnum.OrderDetail)
                    MessageBox.Show("Ürün miktarı sıfır seçilemez: " + detail.ProductID, "Dikkat",
                                     MessageBoxButtons.OK,
                                     MessageBoxIcon.Error,
                                     MessageBoxDefaultButton.Button1);

                else
                {
                    // Only lines that pass both checks reach the returned list.
                    details.Add(detail);

                    // On PocketPC a full collection runs before counting the 1st, 11th, 21st and
                    // later accepted lines: count cycles from 0 to 9 and the collection happens
                    // whenever it is 0. Any exception there is swallowed.
                    if (Settings.PocketPC)
                    {
                        try
                        {
                            if (count == 0)
                            {
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                            }

                            count++;
                            count %= 10;
                        }
                        catch { }
                    }
                }
            }
            sqlreader.Close();
            sqlCommand.Dispose();

            return details;
        }

        /// <summary>
        /// Loads the order heading row by ID, then its lines through getOrderDetails, and
        /// optionally recomputes totals.
        /// </summary>
        public clsOrderList getOrderList(int id, bool calculateTotal)
        {
            clsOrderList ordList = new clsOrderList();

            ordList.ID = id;

            SqlCommonParameter parameter = new SqlCommonParameter("@ID", id);
            parameter.SqlDbType = System.Data.SqlDbType.Int;
            parameter.Size = 4;

            SqlCommonCommand sqlCommand = this.sqlConnection.CreateCommand();
            sqlCommand.CommandType = System.Data.CommandType.Text;
            sqlCommand.CommandText = "Select * FROM tblOrderList WHERE ID = ? ;";
            sqlCommand.Parameters.Add(parameter);

            SqlCommonDataReader sqlreader = sqlCommand.ExecuteReader();

            if (sqlreader.Read())
            {
                // Most fields are read by column ordinal, which ties this mapping to the column
                // order tblOrderList returns for SELECT *; ordinals 0, 7, 14, 15, 18, 25 to 27 and
                // 32 are not read.
                if (!sqlreader.IsDBNull(1))
                    ordList.customerID = sqlreader.GetInt32(1);
                if (!sqlreader.IsDBNull(2))
                    ordList.discountPer = sqlreader.GetInt32(2);
                // The money totals are read as 64-bit integers, while the rCost and rVat values at
                // ordinals 24, 28 and 29 are doubles.
                if (!sqlreader.IsDBNull(3))
                    ordList.totalPrice = sqlreader.GetInt64(3);
                if (!sqlreader.IsDBNull(4))
                    ordList.totalDiscount = sqlreader.GetInt64(4);
                if (!sqlreader.IsDBNull(5))
                    ordList.totalVat = sqlreader.GetInt64(5);
                if (!sqlreader.IsDBNull(6))
                    ordList.netPrice = sqlreader.GetInt64(6);
                // Dates are turned into yyyy-MM-dd HH:mm:ss strings before being stored on the
                // DTO.
                if (!sqlreader.IsDBNull(8))
                    ordList.orderDate = sqlreader.GetDateTime(8).ToString("yyyy-MM-dd HH:mm:ss");
                if (!sqlreader.IsDBNull(9))
                    ordList.ShipDate = sqlreader.GetDateTime(9).ToString("yyyy-MM-dd HH:mm:ss");
                if (!sqlreader.IsDBNull(10))
                    ordList.PayTermID = sqlreader.GetInt32(10);
                if (!sqlreader.IsDBNull(11))
                    ordList.payTermPer = sqlreader.GetInt32(11);
                if (!sqlreader.IsDBNull(12))
                    ordList.OrderType = sqlreader.GetInt32(12);
                if (!sqlreader.IsDBNull(13))
                    ordList.ReturnSentWait = sqlreader.GetInt32(13);
                if (!sqlreader.IsDBNull(16))
                    ordList.SelectedCampaignId = sqlreader.GetInt32(16);
                if (!sqlreader.IsDBNull(20))
                    ordList.DocumentBeginNo = sqlreader.GetString(20);
                if (!sqlreader.IsDBNull(21))
                    ordList.DocumentEndNo = sqlreader.GetString(21);
                if (!sqlreader.IsDBNull(19))
                    ordList.Cancel = sqlreader.GetInt32(19);
                if (!sqlreader.IsDBNull(17))
                    ordList.orderState = sqlreader.GetInt32(17);
                if (!sqlreader.IsDBNull(22))
                    ordList.OrderTypeId = sqlreader.GetInt32(22);
                if (!sqlreader.IsDBNull(23))
                    ordList.wareHouseId = sqlreader.GetInt32(23);
                if (!sqlreader.IsDBNull(24))
                    ordList.rCostBeforeDiscounts = sqlreader.GetDouble(24);
                if (!sqlreader.IsDBNull(28))
                    ordList.rCostAfterOverAll = sqlreader.GetDouble(28);
                if (!sqlreader.IsDBNull(29))
                    ordList.rVatAfterOverAll = sqlreader.GetDouble(29);
                if (!sqlreader.IsDBNull(30))
                    ordList.ExtDocumentNo = sqlreader.GetString(30);
                if (!sqlreader.IsDBNull(31))
                    ordList.PartyNo = sqlreader.GetString(31);
                if (!sqlreader.IsDBNull(33))
                    ordList.Uniqueid = sqlreader.GetString(33);
                if (!sqlreader.IsDBNull(34))
                    ordList.BeginDocumentPrefix = sqlreader.GetString(34);
                if (!sqlreader.IsDBNull(35))
                    ordList.BeginDocumentPostfix = sqlreader.GetString(35);
                if (!sqlreader.IsDBNull(36))
                    ordList.Enddocumentprefix = sqlreader.GetString(36);
                if (!sqlreader.IsDBNull(37))
                    ordList.Enddocumentpostfix = sqlreader.GetString(37);
                // From here on fields are read by column name, so they do not depend on column
                // order.
                if (NotNull(sqlreader["WarehouseType"]))
                    ordList.Warehousetype = Convert.ToInt32(sqlreader["WarehouseType"]);
                if (NotNull(sqlreader["GrandTotal"]))
                    ordList.Grandtotal = Convert.ToDouble(sqlreader["GrandTotal"]);
                if (NotNull(sqlreader["BackOrderReasonTypeID"]))
                    ordList.BackOrderReasonTypeID = (int)sqlreader["BackOrderReasonTypeID"];
                if (NotNull(sqlreader["ShipCompanyID"]))
                    ordList.SelectedCompanyID = (int)sqlreader["ShipCompanyID"];
                if (NotNull(sqlreader["ShipSubCompanyID"]))
                    ordList.SelectedSubCompanyID = (int)sqlreader["ShipSubCompanyID"];
                if (NotNull(sqlreader["ShipType"]))
                    ordList.ShipType = (int)sqlreader["ShipType"];
                if (NotNull(sqlreader["GroupCode1"]))
                    ordList.GroupCode1 = (int)sqlreader["GroupCode1"];
                if (NotNull(sqlreader["GroupCode2"]))
                    ordList.GroupCode2 = (int)sqlreader["GroupCode2"];
                if (NotNull(sqlreader["GroupCode3"]))
                    ordList.GroupCode3 = (int)sqlreader["GroupCode3"];
                if (NotNull(sqlreader["GroupCode4"]))
                    ordList.GroupCode4 = (int)sqlreader["GroupCode4"];
                if (NotNull(sqlreader["GroupCode5"]))
                    ordList.GroupCode5 = (int)sqlreader["GroupCode5"];
                if (NotNull(sqlreader["GroupCode6"]))
                    ordList.GroupCode6 = (int)sqlreader["GroupCode6"];
                if (NotNull(sqlreader["GroupCode7"]))
                    ordList.GroupCode7 = (int)sqlreader["GroupCode7"];
                if (NotNull(sqlreader["GroupCode8"]))
                    ordList.GroupCode8 = (int)sqlreader["GroupCode8"];
                if (NotNull(sqlreader["GroupCode9"]))
                    ordList.GroupCode9 = (int)sqlreader["GroupCode9"];
                if (NotNull(sqlreader["GroupCode10"]))
                    ordList.GroupCode10 = (int)sqlreader["GroupCode10"];
                if (NotNull(sqlreader["DueDay"]))
                    ordList.dueDay = (int)sqlreader["DueDay"];
                if (NotNull(sqlreader["DueDate"]))
                    ordList.dueDate = Convert.ToDateTime(sqlreader["DueDate"]).ToString("yyyy-MM-dd HH:mm:ss");
                if (NotNull(sqlreader["CustomerDocumentBeginNo"]))
                    ordList.CustomerDocumentBeginNo = sqlreader["CustomerDocumentBeginNo"].ToString();

                // The reader is closed before getOrderDetails runs its own query on the
                // connection.
                sqlreader.Close();

                ordList.order = getOrderDetails(id);
            }
            else
            {
                sqlreader.Close();
            }

            sqlCommand.Dispose();

            // calculateTotal also runs when no row matched, on an object whose only field set here
            // is ID.
            if (calculateTotal)
            {
                ordList.calculateTotal();
            }

            return ordList;
        }

    }
}
