/*
 * These three save methods each write one header row (a web order, an order or invoice from the
 * order form, or a return dispatch) and then pass the new row's ID to a matching detail-saving
 * method on the same command. Each INSERT uses positional "?" markers, so parameters must be added
 * in exactly the order of the column list. The new ID is read back as MAX(ID) of the header table.
 * When the form already carries an ID, saveOrder and saveBackDispatch first delete the old rows
 * and then insert fresh ones. A failure with a transaction on the command rolls it back, shows a
 * message and rethrows; otherwise details-save exceptions are rethrown and any other error returns
 * -1.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Cryptography;
using System.Security;
using System.Runtime.InteropServices;
using bravaNia.SqlCommon;
using bravaNia.GUI;
using bravaNia.Utils;

using Microsoft.WindowsCE.Forms;

using bravaNia; 

#endregion

namespace bravaNia.DB 
{
    public partial class clsDB 
    {

        #region Save functions
		/// <summary>
		/// Saves a web order whose header is the first row of dtOrderList and whose lines are in
		/// dtOrderDetails, and returns the new tblOrderList ID or -1.
		/// </summary>
		public int saveWebOrder(DataTable dtOrderList, DataTable dtOrderDetails, OrderType whichordertype)
        {
			// This method always creates its own command, so the finally block always disposes it;
			// it cannot join a caller's command as saveOrder can.
			SqlCommonCommand cmd = sqlConnection.CreateCommand();            
			try
            {
				// Save OrderList
				cmd.CommandType = CommandType.Text;
				// Only row 0 is read; an empty dtOrderList throws here, and with no transaction on
				// the command that ends in a return of -1.
				DataRow row = dtOrderList.Rows[0];
                // 30 columns matched by 20 + 10 markers below; adding a column means adding a
                // marker and a parameter at the same position.
                cmd.CommandText = "INSERT INTO tblOrderList(CustomerID, DiscountPer, TotalCost, TotalDiscount, TotalVAT, NetCost, OrderDetailCount, OrderDate, ShipDate, PayTermID, PayTermDiscountPer, OrderType, ReturnSentWait, SelectedCampaignId, OrderState, OrderTypeId,UniqueId,ShipCompanyId,ShipSubCompanyId,ShipType,GroupCode1,GroupCode2,GroupCode3,GroupCode4,GroupCode5,GroupCode6,GroupCode7,GroupCode8,GroupCode9,GroupCode10";               
                cmd.CommandText += ") ";
                cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";
                cmd.CommandText += ", ?, ?, ?, ?, ?, ?, ?, ?, ?, ?";
                cmd.CommandText += ");";

				// The stored CustomerID is the result of getCustomerIdFromMainId for the row's
				// CUSTOMER_ID, not the row value itself.
				cmd.Parameters.Add( new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = getCustomerIdFromMainId(((int)row["CUSTOMER_ID"]));
				cmd.Parameters.Add( new SqlCommonParameter("DiscountPer", SqlDbType.Int)).Value = row.IsNull("DISCOUNT_PER") ? 0 : ((int)row["DISCOUNT_PER"]);
				// Money is stored as a long scaled by 1,000,000, and the cast truncates rather
				// than rounds: 12.3456789 becomes 12345678, dropping the seventh decimal.
				cmd.Parameters.Add( new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["TOTAL_COST"]);
				cmd.Parameters.Add( new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["TOTAL_DISCOUNT"]);
				cmd.Parameters.Add( new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["TOTAL_VAT"]);
				cmd.Parameters.Add( new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)row["NET_COST"]);
				cmd.Parameters.Add( new SqlCommonParameter("OrderDetailCount", SqlDbType.Int)).Value = (int)row["ORDER_DETAIL_COUNT"];
				cmd.Parameters.Add( new SqlCommonParameter("OrderDate", SqlDbType.DateTime)).Value = (DateTime)row["ORDER_DATE"];
				cmd.Parameters.Add( new SqlCommonParameter("ShipDate", SqlDbType.DateTime)).Value = (DateTime)row["SHIP_DATE"];
				cmd.Parameters.Add( new SqlCommonParameter("PayTermID", SqlDbType.Int)).Value = (int)row["PAYTERM_ID"];
				// Unlike the direct casts around it, Convert.ToInt32 accepts any numeric column
				// type and rounds to the nearest even integer, so 12.5 becomes 12 and 13.5 becomes
				// 14.
				cmd.Parameters.Add( new SqlCommonParameter("PayTermDiscountPer", SqlDbType.Int)).Value = Convert.ToInt32(row["PAYTERM_EFFECT_PER"]);
				cmd.Parameters.Add( new SqlCommonParameter("OrderType", SqlDbType.Int)).Value = (int)row["ORDER_TYPE"];
				// Web orders are always saved with ReturnSentWait 1, so they never take the
				// DocumentBeginNo path that saveOrder adds for 0.
				cmd.Parameters.Add( new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = 1;
				// Nullable source columns are passed as DBNull so the database gets NULL rather
				// than a default value.
				cmd.Parameters.Add( new SqlCommonParameter("SelectedCampaignId", SqlDbType.Int)).Value = row.IsNull("SELECTED_CAMPAIGN_ID") ? DBNull.Value : row["SELECTED_CAMPAIGN_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("OrderState", SqlDbType.Int)).Value = bravaNia.Utils.Settings.OrderState;

				if(whichordertype==OrderType.ColdSale)
				{
					// The ID is found by a fixed type name; if no row matches, Rows[0] throws and
					// the save fails. The ID is passed as a string into an Int parameter.
					DataTable idtable=getDataTable("select ID from tblOrderType WHERE Name='Sipariş'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value= idtable.Rows[0][0].ToString();
				}
				else if(whichordertype==OrderType.Invoice)
				{
					// Invoices take their type ID from tblInvoiceType instead of tblOrderType, by
					// a fixed name in the same way.
					DataTable idtable=getDataTable("select ID from tblInvoiceType WHERE Name='Toptan satış faturası'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = idtable.Rows[0][0].ToString();
				}

				// The web order keeps its incoming UNIQUE_ID, whereas saveOrder generates a new
				// Guid on every save.
				cmd.Parameters.Add( new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = row["UNIQUE_ID"].ToString();
				cmd.Parameters.Add( new SqlCommonParameter("ShipCompanyId", SqlDbType.Int)).Value = row.IsNull("SHIP_COMPANY_ID") ? DBNull.Value : row["SHIP_COMPANY_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("ShipSubCompanyId", SqlDbType.Int)).Value = row.IsNull("SHIP_SUB_COMPANY_ID") ? DBNull.Value : row["SHIP_SUB_COMPANY_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("ShipType", SqlDbType.Int)).Value = row.IsNull("SHIP_TYPE_ID") ? DBNull.Value : row["SHIP_TYPE_ID"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode1", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE1") ? DBNull.Value : row["GROUP_CODE1"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode2", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE2") ? DBNull.Value : row["GROUP_CODE2"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode3", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE3") ? DBNull.Value : row["GROUP_CODE3"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode4", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE4") ? DBNull.Value : row["GROUP_CODE4"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode5", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE5") ? DBNull.Value : row["GROUP_CODE5"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode6", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE6") ? DBNull.Value : row["GROUP_CODE6"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode7", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE7") ? DBNull.Value : row["GROUP_CODE7"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode8", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE8") ? DBNull.Value : row["GROUP_CODE8"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode9", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE9") ? DBNull.Value : row["GROUP_CODE9"];
				cmd.Parameters.Add( new SqlCommonParameter("GroupCode10", SqlDbType.Int)).Value = row.IsNull("GROUP_CODE10") ? DBNull.Value : row["GROUP_CODE10"];

				cmd.ExecuteNonQuery();
                // The new header ID is taken as the largest ID in the table, which relies on IDs
                // growing with each insert and on no other insert coming between these two
                // commands.
                cmd.CommandText = "SELECT MAX(ID) FROM tblOrderList";
                object result = cmd.ExecuteScalar();
                if (result != null)
                {
                    // The same command, with its connection and any transaction, is passed on so
                    // the detail rows are written in the same unit of work as the header.
                    saveWebOrderDetails(Convert.ToInt32(result), cmd, dtOrderDetails);
                }
                // If result is null, Convert.ToInt32 returns 0, so the caller gets 0 rather than
                // -1 and no details are saved.
                return Convert.ToInt32(result);
            }
            catch(Exception ex)
            {
                // When the command has a transaction, it is rolled back here and the exception is
                // rethrown with its stack intact, so the caller sees the failure instead of -1.
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                    throw;
                }
                // Without a transaction, only detail-save failures propagate; every other error is
                // reported as -1.
                if (ex is SaveOrderDetailsException)
                    throw;
                else
                    return -1;
            }
            finally
            {
                cmd.Dispose();
            }
            
		}
		/// <summary>
		/// Saves the order or invoice shown on form and returns its new tblOrderList ID. If
		/// sqlCommonCommand is given, that command and its transaction are reused and left for the
		/// caller to dispose.
		/// </summary>
		public int saveOrder(frmOrderGrid form, OrderType whichordertype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand cmd;
            if (sqlCommonCommand == null)
                cmd = sqlConnection.CreateCommand();
            else
            {
                cmd = sqlCommonCommand;
                // Leftover parameters from the caller's earlier statements would shift every
                // positional marker, so they are cleared first.
                cmd.Parameters.Clear();
            }
            try
            {
                
                // Rounded values and totals are recomputed before any of them are read into
                // parameters below; calling these later would store stale totals.
                form.calculateRoundedValues();
                
                string progressMsgFirst = "Sipariş";
                string progressMsgSecond = "saklanıyor";
                form.Compute();
                // OrderState -1 only changes the first word of the progress text; the progress bar
                // moves through 15, 20, 25 and 95 as the save advances.
                if (Settings.OrderState == -1)
                {
                    progressMsgFirst = "Faturanız ";
                }
                if (form.IsSent())
                    progressMsgSecond = "kaydediliyor";
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 15);
                cmd.CommandType = CommandType.Text;
                int tmpid = form.OrderListId;

                #region Handle deleting order
                // An edit is saved as delete-then-insert, so the order gets a new ID. Child tables
                // are cleared before the header row.
                if (tmpid > 0) // Modify an existing order
                {
                    // The stored case is read before the header row is deleted, because after that
                    // step it can no longer be looked up; it is used to take this order back out
                    // of the salesman counters.
                    int storedCase = getStoredOrderCase(tmpid, cmd);

                    // Delete PaymentList entries concerning this order
                    cmd.CommandText = "DELETE FROM tblPaymentList WHERE OrderID = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();

                    // Delete OrderDetailDiscount
                    cmd.CommandText = "DELETE FROM tblOrderDetailDiscount WHERE OrderListID = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();
                    
                    // Delete OrderDetails
                    cmd.CommandText = "DELETE FROM tblOrderDetails WHERE OrderListID = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();
                    
                    // Delete OrderList row
                    cmd.CommandText = "DELETE FROM tblOrderList WHERE ID = " + tmpid.ToString();
                             cmd.ExecuteNonQuery();

                    // When form is not sent, or cancelled
                    if (form.ReturnSentWait != -1)
                        updateSalesmanDecrementOrder(storedCase, cmd);
                }

                #endregion
                
                // Update allocations if available
                if (form.hasAllocation && form.ReturnSentWait == 0)
                    decrementAllocations();

				// Allocations are decremented outside the command, before the new header is
				// written.
				Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 20);

                // Saves tblOrderList entry
                #region Save to tblOrderList

                cmd.CommandText = "INSERT INTO tblOrderList(CustomerID, DiscountPer, TotalCost, TotalDiscount, TotalVAT, NetCost, OrderDetailCount, OrderDate, ShipDate, PayTermID, PayTermDiscountPer, OrderType, ReturnSentWait, SelectedCampaignId, OrderState, OrderTypeId, RCostBeforeDiscounts, RVatBeforeDiscounts, RCostAfterOveritemDiscounts, RVatAfterOveritemDiscounts, RCostAfterOverallDiscounts, RVatAfterOverallDiscounts,OrderNote,UniqueId,BeginDocumentPrefix,BeginDocumentPostfix,EndDocumentPrefix,EndDocumentPostfix,GrandTotal,ShipCompanyId,ShipSubCompanyId,ShipType,GroupCode1,GroupCode2,GroupCode3,GroupCode4,GroupCode5,GroupCode6,GroupCode7,GroupCode8,GroupCode9,GroupCode10,DueDay,DueDate,CustomerDocumentBeginNo";

                // DocumentBeginNo is present only when ReturnSentWait is 0. The column, its marker
                // and its parameter are added in three separate places and must stay in step.
                if (form.ReturnSentWait == 0)
                    cmd.CommandText += ",DocumentBeginNo";

                cmd.CommandText += ") ";

                // The grand total goes into the SQL text as a literal, so it is formatted with the
                // invariant culture; on a locale with a decimal comma, 1234,5 would read as two
                // values, while 1234.5 reads as one.
                double _tmpGrandTotal = Common.ParseDouble(form.roundedGrandTotal.ToString());
                string _GrandTotal = _tmpGrandTotal.ToString(CultureInfo.InvariantCulture);

                // The first 28 markers cover CustomerID through EndDocumentPostfix. GrandTotal,
                // company, sub-company and ship type follow as literals, with "null" for unset
                // values.
                cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?,?,?,?,?," +
                    _GrandTotal + "," +
                    (form.SelectedCompanyId <= 0 ? "null" : form.SelectedCompanyId.ToString()) + "," +
                    (form.SelectedSubCompanyId <= 0 ? "null" : form.SelectedSubCompanyId.ToString()) + "," +
                    (form.ShipType < 0 ? "null" : form.ShipType.ToString());
                // Group codes below 1 become NULL (gc3 = 0 gives "null", gc3 = 5 gives "5").
                // DueDay 0 is stored as 0. DueDate is NULL only when it equals DateTime.MinValue.
                // The last marker is CustomerDocumentBeginNo.
                cmd.CommandText += "," +
                    (form.gc1 < 1 ? "null" : form.gc1.ToString()) + "," +
                    (form.gc2 < 1 ? "null" : form.gc2.ToString()) + "," +
                    (form.gc3 < 1 ? "null" : form.gc3.ToString()) + "," +
                    (form.gc4 < 1 ? "null" : form.gc4.ToString()) + "," +
                    (form.gc5 < 1 ? "null" : form.gc5.ToString()) + "," +
                    (form.gc6 < 1 ? "null" : form.gc6.ToString()) + "," +
                    (form.gc7 < 1 ? "null" : form.gc7.ToString()) + "," +
                    (form.gc8 < 1 ? "null" : form.gc8.ToString()) + "," +
                    (form.gc9 < 1 ? "null" : form.gc9.ToString()) + "," +
                    (form.gc10 < 1 ? "null" : form.gc10.ToString()) + "," +
                    (form.DueDay < 0 ? "null" : form.DueDay.ToString()) + "," +
                    (form.DueDate != DateTime.MinValue ? "'" + form.DueDate.ToString("yyyy-MM-dd HH:mm:ss") + "'" : "null") + ",?";
                if (form.ReturnSentWait == 0)                
                    cmd.CommandText += ",?";

                cmd.CommandText += ");";      

                cmd.Parameters.Add( new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = form.customer.ID;
				// Percentages are stored ×100 and truncated: a discountPer of 12.5 becomes 1250,
				// and 12.345 becomes 1234.
				cmd.Parameters.Add( new SqlCommonParameter("DiscountPer", SqlDbType.Int)).Value = (int)(100*form.discountPer);
				cmd.Parameters.Add( new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)form.totalCost);
				// The stored discount is the sum of the over-all and over-item discounts.
				cmd.Parameters.Add( new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)(1000000*(double)(form.totalDiscountOverAlls + form.totalDiscountOverItems));
				cmd.Parameters.Add( new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)(1000000*(double)form.totalVat);
				cmd.Parameters.Add( new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)form.totalNet);
				// The detail count is the number of cart rows, which is not the item quantity used
				// for the salesman counter below.
				cmd.Parameters.Add( new SqlCommonParameter("OrderDetailCount", SqlDbType.Int)).Value = form.dtCart.Rows.Count;
				cmd.Parameters.Add( new SqlCommonParameter("OrderDate", SqlDbType.DateTime)).Value = form.GetOrderDate();
				cmd.Parameters.Add( new SqlCommonParameter("ShipDate", SqlDbType.DateTime)).Value = form.GetShipDate();
				cmd.Parameters.Add( new SqlCommonParameter("PayTermID", SqlDbType.Int)).Value = form.GetPaytermId();
				cmd.Parameters.Add( new SqlCommonParameter("PayTermDiscountPer", SqlDbType.Int)).Value = (int)(100* form.GetPayTermPer());
				// The OrderType value is whatever setWarnings returns, so that call must run here,
				// in this position.
				cmd.Parameters.Add( new SqlCommonParameter("OrderType", SqlDbType.Int)).Value = form.setWarnings();
				cmd.Parameters.Add( new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
				// Unlike saveWebOrder, the campaign ID is passed as it stands, with no DBNull
				// mapping.
				cmd.Parameters.Add( new SqlCommonParameter("SelectedCampaignId", SqlDbType.Int)).Value = form.SelectedCampaignId;
				cmd.Parameters.Add( new SqlCommonParameter("OrderState", SqlDbType.Int)).Value = Settings.OrderState;

				if(whichordertype==OrderType.ColdSale)
				{
					DataTable idtable=getDataTable("select ID from tblOrderType WHERE Name='Sipariş'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value= idtable.Rows[0][0].ToString();
				}
				else if(whichordertype==OrderType.Invoice)
				{
					DataTable idtable=getDataTable("select ID from tblInvoiceType WHERE Name='Toptan satış faturası'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = idtable.Rows[0][0].ToString();
				}

				// The rounded amounts are stored as unscaled floats, unlike the ×1,000,000 BigInt
				// totals above.
				cmd.Parameters.Add( new SqlCommonParameter("RCostBeforeDiscounts", SqlDbType.Float)).Value = form.roundedCostBeforeDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RVatBeforeDiscounts", SqlDbType.Float)).Value = form.roundedVatBeforeDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RCostAfterOveritemDiscounts", SqlDbType.Float)).Value = form.roundedCostAfterOveritemDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RVatAfterOveritemDiscounts", SqlDbType.Float)).Value = form.roundedVatAfterOveritemDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RCostAfterOverallDiscounts", SqlDbType.Float)).Value = form.roundedCostAfterOverallDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RVatAfterOverallDiscounts", SqlDbType.Float)).Value = form.roundedVatAfterOverallDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("OrderNote", SqlDbType.NVarChar)).Value = form.GetNote();

                // A fresh Guid is created on every save, so editing an order changes both its ID
                // and its UniqueId.
                cmd.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                // Concatenating with "" turns a null prefix or postfix into an empty string rather
                // than NULL.
                cmd.Parameters.Add(new SqlCommonParameter("BeginDocumentPrefix", SqlDbType.NVarChar)).Value = "" + form.BeginDocumentPrefix;
                cmd.Parameters.Add(new SqlCommonParameter("BeginDocumentPostfix", SqlDbType.NVarChar)).Value = "" + form.BeginDocumentPostfix;
                cmd.Parameters.Add(new SqlCommonParameter("EndDocumentPrefix", SqlDbType.NVarChar)).Value = "" + form.EndDocumentPrefix;
                cmd.Parameters.Add(new SqlCommonParameter("EndDocumentPostfix", SqlDbType.NVarChar)).Value = "" + form.EndDocumentPostfix;
                cmd.Parameters.Add(new SqlCommonParameter("CustomerDocumentBeginNo", SqlDbType.NVarChar)).Value = "" + form.GetCustomerDocumentBeginNo();
                // The document number is taken from the label text currently shown on the form.
                if (form.ReturnSentWait == 0)
                    cmd.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = form.lbDocNo.Text.ToString();

                cmd.ExecuteNonQuery();
                #endregion
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 25);
                
                // Read back last orderlist as id for details.
				cmd.CommandText = "SELECT MAX(ID) FROM tblOrderList";
                // The result is parsed from its string form and written back to form.OrderListId.
                // This lets saveOrderDetails use it, and lets a later save of the same form delete
                // this order before inserting again.
                object result = cmd.ExecuteScalar();

                if (result != null)
                {
                    form.OrderListId = Int32.Parse(result.ToString());
                    // DoEvents lets the progress form repaint before the longer detail save.
                    Application.DoEvents();
                    saveOrderDetails(form, cmd);
                }
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 95);
                Application.DoEvents();

                // Salesman counters are increased by totalCount truncated to int, unless
                // ReturnSentWait is -1; this matches the decrement guard used for edits.
                if (form.ReturnSentWait != -1)
                    updateSalesmanIncrementOrder((int)form.totalCount);
                return form.OrderListId;
            }
            catch (Exception ex)
            {
                // This has the same rollback and rethrow rule as saveWebOrder: with a transaction,
                // the caller always gets the exception.
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                    throw;
                }
                if (ex is SaveOrderDetailsException)
                    throw;
                else
                    return -1;
            }
            finally
            {
                // A command passed in by the caller is not disposed, so the caller can keep using
                // it.
                if (sqlCommonCommand == null)
                    cmd.Dispose();
            }
		}
        /// <summary>
        /// Saves the return dispatch on form into tblDispatchList and tblDispatchDetail, using the
        /// same reuse, delete-then-insert and read-back pattern as saveOrder. It does not touch
        /// payments, discounts, allocations or salesman counters.
        /// </summary>
        public int saveBackDispatch(frmDispatch form, SqlCommonCommand sqlCommonCommand)
		{
            SqlCommonCommand cmd;
            if (sqlCommonCommand == null)
                cmd = sqlConnection.CreateCommand();
            else
            {
                cmd = sqlCommonCommand;
                cmd.Parameters.Clear();
            }

            try
            {
                string progressMsgFirst = "İade İrsaiiye";
                string progressMsgSecond = "saklanıyor";

                if (form.IsSent())
                    progressMsgSecond = "kaydediliyor";
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 15);
                cmd.CommandType = CommandType.Text;
                int tmpid = form.DispatchListId;

                // An edit deletes the detail rows and then the header row, so the dispatch is
                // reinserted under a new ID.
                if (tmpid > 0) // Modify an existing order
                {
                    // Delete OrderDetails
                    cmd.CommandText = "DELETE FROM tblDispatchDetail WHERE DispatchListId = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();

                    // Delete OrderList row
                    cmd.CommandText = "DELETE FROM tblDispatchList WHERE ID = " + tmpid.ToString();
                    cmd.ExecuteNonQuery();
                }

				Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 20);
                // 17 columns matched by 17 markers below; DocumentBeginNo is appended to both only
                // when ReturnSentWait is 0.
                cmd.CommandText = "INSERT INTO tblDispatchList(UniqueId,CustomerId,DispatchTypeId,DocumentPrefix,DocumentPostfix,WarehouseType,DispatchDetailCount,DispatchNote,ReturnSentWait,Cancel,DispatchDate,TotalCost,TotalVat,NetCost,CurrencyID,Printed,PrintCount";
                
                if (form.ReturnSentWait == 0) 
                    cmd.CommandText += ",DocumentBeginNo";
                
                cmd.CommandText += ") ";

                cmd.CommandText += "VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?";

                if (form.ReturnSentWait == 0) 
                    cmd.CommandText += ",?";

                cmd.CommandText += ");";
				// A new UniqueId is generated on every save, just as in saveOrder.
				cmd.Parameters.Add( new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                cmd.Parameters.Add(new SqlCommonParameter("CustomerID", SqlDbType.Int)).Value = form.customer.ID;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchTypeId", SqlDbType.Int)).Value = form.DispatchTypeId;
                cmd.Parameters.Add(new SqlCommonParameter("DocumentPrefix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPrefix;
                cmd.Parameters.Add(new SqlCommonParameter("DocumentPostfix", SqlDbType.NVarChar)).Value = form.dispatchBeginDocumentPostfix;
				cmd.Parameters.Add( new SqlCommonParameter("WarehouseType", SqlDbType.Int)).Value = form.warehouseType;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchDetailCount", SqlDbType.Int)).Value = form.dtCart.Rows.Count;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchNote", SqlDbType.NVarChar)).Value = form.GetNote();
				cmd.Parameters.Add( new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
                // Every inserted dispatch starts with Cancel set to -1.
                cmd.Parameters.Add(new SqlCommonParameter("Cancel", SqlDbType.Int)).Value = -1;
				cmd.Parameters.Add( new SqlCommonParameter("DispatchDate", SqlDbType.DateTime)).Value = form.GetDispatchDate();
				// Dispatch totals are stored as plain floats, not scaled to longs as order totals
				// are.
				cmd.Parameters.Add( new SqlCommonParameter("TotalCost", SqlDbType.Float)).Value = form.totalCost;
				cmd.Parameters.Add( new SqlCommonParameter("TotalVaT", SqlDbType.Float)).Value = form.totalVat;
				cmd.Parameters.Add( new SqlCommonParameter("NetCost", SqlDbType.Float)).Value = form.totalNet;
                cmd.Parameters.Add(new SqlCommonParameter("CurrencyID", SqlDbType.Int)).Value = form.currencyID;

                // The printed flag is stored as 1 or 0, and the print count is carried over from
                // the form.
                cmd.Parameters.Add(new SqlCommonParameter("Printed", SqlDbType.Int)).Value = form.printed ? 1 : 0;
                cmd.Parameters.Add(new SqlCommonParameter("PrintCount", SqlDbType.Int)).Value = form.printCount;

                if (form.ReturnSentWait == 0) 
                    cmd.Parameters.Add( new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = form.docNo.ToString();

                cmd.ExecuteNonQuery();
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 25);

                // As with orders, the new ID is the table's MAX(ID) and is stored on the form for
                // saveDispatchDetails and later saves.
                cmd.CommandText = "SELECT MAX(ID) FROM tblDispatchList";
                object result = cmd.ExecuteScalar();

                if (result != null)
                {
                    form.DispatchListId = Int32.Parse(result.ToString());
                    Application.DoEvents();
                    saveDispatchDetails(form, cmd);
                }
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 95);
                Application.DoEvents();

                return form.DispatchListId;
            }
            catch (Exception ex)
            {
                if (cmd._base.Transaction != null)
                {
                    cmd._base.Transaction.Rollback();
                    MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                    throw;
                }
                // Here the detail failure that propagates without a transaction is
                // SaveDispatchDetailsException; any other error returns -1.
                if (ex is SaveDispatchDetailsException)
                    throw;
                else
                    return -1;
            }
            finally
            {
                if (sqlCommonCommand == null)
                    cmd.Dispose();
            }
		}

        #endregion
    }

	
}
