using System;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using bravaNia.SqlCommon;
using bravaNia.GUI;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.DB
{
    /// <summary>
    /// The order saves of clsDB (moved here from clsDB.4 and clsDB.7): they take frmOrderGrid,
    /// so they stay out of the build until that form is in.
    /// </summary>
    public partial class clsDB
    {
		/// <summary>
		/// Saves the order held by the form. An edited order (OrderListId &gt; 0) is deleted and
		/// saved again as a new row, so its ID changes and form.OrderListId is updated. When a
		/// command is passed in, it is reused and not disposed, and its transaction, if any,
		/// governs rollback.
		/// </summary>
		public int saveOrder(frmOrderGrid form, OrderType whichordertype, SqlCommonCommand sqlCommonCommand)
		{
			SqlCommonCommand cmd;
            if (sqlCommonCommand == null)
                cmd = sqlConnection.CreateCommand();
            else
            {
                cmd = sqlCommonCommand;
                // A reused command still carries the caller's positional parameters. They must be
                // cleared, or they would bind ahead of the ones added here.
                cmd.Parameters.Clear();
            }
            try
            {
                
                // The rounded totals and Compute() must run before any value is read from the form
                // below.
                form.calculateRoundedValues();
                
                string progressMsgFirst = "Sipariş";
                string progressMsgSecond = "saklanıyor";
                form.Compute();
                // An OrderState of -1 changes the progress text from an order to an invoice.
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
                // Children are deleted before the header: payments, line discounts, details, then
                // the order row. The same order applies on re-insert, header first, then details.
                if (tmpid > 0) // Modify an existing order
                {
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
                             // The salesperson's counter is reduced by the old total here and
                             // raised again by the new total at the end, so an edit leaves only
                             // the difference.
                             cmd.ExecuteNonQuery();

                    // When form is not sent, or cancelled
                    if (form.ReturnSentWait != -1)
                        updateSalesmanDecrementOrder((int)form.totalCount, cmd);
                }

                #endregion
                
                // Update allocations if available
                if (form.hasAllocation && form.ReturnSentWait == 0)
                    decrementAllocations();

				Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 20);

                // Saves tblOrderList entry
                #region Save to tblOrderList

                cmd.CommandText = "INSERT INTO tblOrderList(CustomerID, DiscountPer, TotalCost, TotalDiscount, TotalVAT, NetCost, OrderDetailCount, OrderDate, ShipDate, PayTermID, PayTermDiscountPer, OrderType, ReturnSentWait, SelectedCampaignId, OrderState, OrderTypeId, RCostBeforeDiscounts, RVatBeforeDiscounts, RCostAfterOveritemDiscounts, RVatAfterOveritemDiscounts, RCostAfterOverallDiscounts, RVatAfterOverallDiscounts,OrderNote,UniqueId,BeginDocumentPrefix,BeginDocumentPostfix,EndDocumentPrefix,EndDocumentPostfix,GrandTotal,ShipCompanyId,ShipSubCompanyId,ShipType,GroupCode1,GroupCode2,GroupCode3,GroupCode4,GroupCode5,GroupCode6,GroupCode7,GroupCode8,GroupCode9,GroupCode10,DueDay,DueDate,CustomerDocumentBeginNo";

                // DocumentBeginNo is written only when ReturnSentWait is 0. Its column,
                // placeholder and parameter are all guarded by this same test and must stay in
                // step.
                if (form.ReturnSentWait == 0)
                    cmd.CommandText += ",DocumentBeginNo";

                cmd.CommandText += ") ";

                // The grand total is inlined into the SQL rather than bound. InvariantCulture
                // forces a '.' decimal separator, because a Turkish culture would write a comma
                // and split the value into two columns.
                double _tmpGrandTotal = Common.ParseDouble(form.roundedGrandTotal.ToString());
                string _GrandTotal = _tmpGrandTotal.ToString(CultureInfo.InvariantCulture);

                // There are 28 bound placeholders, up to EndDocumentPostfix. GrandTotal through
                // DueDate are literals, and the trailing "?" is CustomerDocumentBeginNo.
                cmd.CommandText += "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?,?,?,?,?,?," +
                    _GrandTotal + "," +
                    (form.SelectedCompanyId <= 0 ? "null" : form.SelectedCompanyId.ToString()) + "," +
                    (form.SelectedSubCompanyId <= 0 ? "null" : form.SelectedSubCompanyId.ToString()) + "," +
                    (form.ShipType < 0 ? "null" : form.ShipType.ToString());
                // Group codes below 1 mean "none" and become NULL. DateTime.MinValue means no due
                // date. The date is written as a quoted 'yyyy-MM-dd HH:mm:ss' literal.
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
				// Percentages are stored times 100 and truncated. For example, 12.5% is stored as
				// 1250.
				cmd.Parameters.Add( new SqlCommonParameter("DiscountPer", SqlDbType.Int)).Value = (int)(100*form.discountPer);
				cmd.Parameters.Add( new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)form.totalCost);
				// The stored discount is the sum of the overall and per-item discounts.
				cmd.Parameters.Add( new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)(1000000*(double)(form.totalDiscountOverAlls + form.totalDiscountOverItems));
				cmd.Parameters.Add( new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)(1000000*(double)form.totalVat);
				cmd.Parameters.Add( new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)(1000000*(double)form.totalNet);
				cmd.Parameters.Add( new SqlCommonParameter("OrderDetailCount", SqlDbType.Int)).Value = form.dtCart.Rows.Count;
				cmd.Parameters.Add( new SqlCommonParameter("OrderDate", SqlDbType.DateTime)).Value = form.GetOrderDate();
				cmd.Parameters.Add( new SqlCommonParameter("ShipDate", SqlDbType.DateTime)).Value = form.GetShipDate();
				cmd.Parameters.Add( new SqlCommonParameter("PayTermID", SqlDbType.Int)).Value = form.GetPaytermId();
				cmd.Parameters.Add( new SqlCommonParameter("PayTermDiscountPer", SqlDbType.Int)).Value = (int)(100* form.GetPayTermPer());
				// setWarnings() supplies the OrderType value.
				cmd.Parameters.Add( new SqlCommonParameter("OrderType", SqlDbType.Int)).Value = form.setWarnings();
				cmd.Parameters.Add( new SqlCommonParameter("ReturnSentWait", SqlDbType.Int)).Value = form.ReturnSentWait;
				cmd.Parameters.Add( new SqlCommonParameter("SelectedCampaignId", SqlDbType.Int)).Value = form.SelectedCampaignId;
				cmd.Parameters.Add( new SqlCommonParameter("OrderState", SqlDbType.Int)).Value = Settings.OrderState;

				if(whichordertype==OrderType.ColdSale)
				{
					DataTable idtable=getDataTable("select ID from tblOrderType WHERE Name='Sipariş'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value= ((object)idtable.Rows[0][0]).ToString();
				}
				else if(whichordertype==OrderType.Hotsale)
				{
					DataTable idtable=getDataTable("select ID from tblInvoiceType WHERE Name='Toptan satış faturası'");
					cmd.Parameters.Add( new SqlCommonParameter("OrderTypeId", SqlDbType.Int)).Value = ((object)idtable.Rows[0][0]).ToString();
				}

				cmd.Parameters.Add( new SqlCommonParameter("RCostBeforeDiscounts", SqlDbType.Float)).Value = form.roundedCostBeforeDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RVatBeforeDiscounts", SqlDbType.Float)).Value = form.roundedVatBeforeDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RCostAfterOveritemDiscounts", SqlDbType.Float)).Value = form.roundedCostAfterOveritemDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RVatAfterOveritemDiscounts", SqlDbType.Float)).Value = form.roundedVatAfterOveritemDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RCostAfterOverallDiscounts", SqlDbType.Float)).Value = form.roundedCostAfterOverallDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("RVatAfterOverallDiscounts", SqlDbType.Float)).Value = form.roundedVatAfterOverallDiscounts;
				cmd.Parameters.Add( new SqlCommonParameter("OrderNote", SqlDbType.NVarChar)).Value = form.GetNote();

                // A fresh GUID is generated on every save, so re-saving an edited order gives it a
                // new UniqueId.
                cmd.Parameters.Add(new SqlCommonParameter("UniqueId", SqlDbType.NVarChar)).Value = Guid.NewGuid().ToString();
                // Concatenating with "" turns a null prefix or postfix into an empty string
                // instead of NULL.
                cmd.Parameters.Add(new SqlCommonParameter("BeginDocumentPrefix", SqlDbType.NVarChar)).Value = "" + form.BeginDocumentPrefix;
                cmd.Parameters.Add(new SqlCommonParameter("BeginDocumentPostfix", SqlDbType.NVarChar)).Value = "" + form.BeginDocumentPostfix;
                cmd.Parameters.Add(new SqlCommonParameter("EndDocumentPrefix", SqlDbType.NVarChar)).Value = "" + form.EndDocumentPrefix;
                cmd.Parameters.Add(new SqlCommonParameter("EndDocumentPostfix", SqlDbType.NVarChar)).Value = "" + form.EndDocumentPostfix;
                cmd.Parameters.Add(new SqlCommonParameter("CustomerDocumentBeginNo", SqlDbType.NVarChar)).Value = "" + form.GetCustomerDocumentBeginNo();
                if (form.ReturnSentWait == 0)
                    cmd.Parameters.Add(new SqlCommonParameter("DocumentBeginNo", SqlDbType.NVarChar)).Value = ((object)form.lbDocNo.Text).ToString();

                cmd.ExecuteNonQuery();
                #endregion
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 25);
                
                // Read back last orderlist as id for details.
				cmd.CommandText = "SELECT MAX(ID) FROM tblOrderList";
                object result = cmd.ExecuteScalar();

                if (result != null)
                {
                    form.OrderListId = Int32.Parse(result.ToString());
                    // Keeps the UI and progress form responsive during the long detail save.
                    Application.DoEvents();
                    saveOrderDetails(form, cmd);
                }
                Common.ProgressForm.SetValues(progressMsgFirst + " " + progressMsgSecond, "...", 95);
                Application.DoEvents();

                // Orders with ReturnSentWait -1 do not count toward the salesperson's totals,
                // matching the decrement above.
                if (form.ReturnSentWait != -1)
                    updateSalesmanIncrementOrder((int)form.totalCount);
                return form.OrderListId;
            }
            catch (Exception ex)
            {
                // Same failure rule as saveWebOrder. A rollback rethrows after warning the user,
                // so the caller's transaction is left rolled back.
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
                // A command supplied by the caller belongs to the caller and is not disposed here.
                if (sqlCommonCommand == null)
                    cmd.Dispose();
            }
		}

        private void saveOrderDetails(frmOrderGrid form, SqlCommonCommand sqlCommonCommand)
        {
            DataTable usedTable = form.getCart();
            string orderOrInvoice = "Sipariş";
            string savingOrSending = "saklanıyor";
            if (Settings.OrderState == -1)
            {
                orderOrInvoice = "Faturanız ";
            }
            if (form.IsSent())
            {
                savingOrSending = "kaydediliyor";
            }

            SqlCommonCommand sqlCreateCommand;
            // A command passed in belongs to the caller and is reused after clearing its
            // parameters; only a command created here is disposed in the finally block.
            if (sqlCommonCommand == null)
            {
                sqlCreateCommand = sqlConnection.CreateCommand();
            }
            else
            {
                sqlCreateCommand = sqlCommonCommand;
                sqlCreateCommand.Parameters.Clear();
            }

            sqlCreateCommand.CommandType = CommandType.Text;
            try
            {
                for (int i = 0; i < usedTable.Rows.Count; i++)
                {
                    // Progress advances from 30 toward 90 across the rows, e.g. with 4 rows the
                    // values are 30, 45, 60 and 75.
                    Common.ProgressForm.SetValues(orderOrInvoice + " " + savingOrSending, "...", (int)(30d + i * 60d / usedTable.Rows.Count));
                    // The last three values are spliced into the SQL text rather than bound:
                    // VatIncluded, VatAmount and VatAmountPart1 come from the product row matching
                    // the cart row's ID, and an ID of "0" writes 0 for all three without looking
                    // the product up. Decimal commas are turned into points so the literal parses
                    // as a number whatever the current culture.
                    sqlCreateCommand.CommandText = "INSERT INTO tblOrderDetails( " +
                    "OrderListID, " +
                    "ProductID, " +
                    "UnitID, " +
                    "SelectedUnit, " +
                    "SelectedUnitName, " +
                    "SelectedUnitX, " +
                    "Amount, " +
                    "VatPer, " +
                    "TotalCost, " +
                    "TotalDiscount, " +
                    "TotalVAT, " +
                    "NetCost, " +
                    "ProductNdx, " +
                    "ProductMainNdx, " +
                    "ProductPrice, " +
                    "PaytermID, " +
                    "OrderDetailType, " +
                    "CampaignOverallId, " +
                    "CampaignOveritemId, " +
                    "CampaignPromotionId, " +
                    "PromotionFromProductId, " +
                    "RPrice, " +
                    "RQuantity, " +
                    "RVatPer, " +
                    "RCostBeforeDiscount, " +
                    "RVatBeforeDiscount, " +
                    "ROveritemDiscount, " +
                    "RCostAfterOveritem, " +
                    "RVatAfterOveritem, " +
                    "ROverallDiscount, " +
                    "RCostAfterOverall, " +
                    "RVatAfterOverall," +
                    "CampaignAllocationUsed," +
                    "VatIncluded," +
                    "VatAmount," +
                    "VatAmountPart1," +
                    "UniqueId) " +
                    "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                        ((usedTable.Rows[i]["ID"]).ToString() == "0" ? "0" : (form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATINCLUDED"])) + ", " +
                        ((usedTable.Rows[i]["ID"]).ToString() == "0" ? "0" : Common.ParseDouble(((form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATAMOUNT"] == DBNull.Value) ? "0" : form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATAMOUNT"]).ToString()).ToString().Replace(',', '.')) + ", " +
                        ((usedTable.Rows[i]["ID"]).ToString() == "0" || form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0].IsNull("VATAMOUNTPART1") ? "0 " : Common.ParseDouble(form.dtProducts.Select("ID=" + usedTable.Rows[i]["ID"].ToString())[0]["VATAMOUNTPART1"].ToString()).ToString().Replace(',', '.')) + ", " +
                        "'" + Guid.NewGuid().ToString() + "');";

                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("OrderListID", SqlDbType.Int)).Value = form.OrderListId;
                    // A null product ID stays null in the database; any other value is read back
                    // through its string form.
                    if (usedTable.Rows[i]["ID"] == DBNull.Value)
                    {
                        sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = DBNull.Value;
                    }
                    else
                    {
                        sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductID", SqlDbType.Int)).Value = Convert.ToInt32(usedTable.Rows[i]["ID"].ToString());
                    }
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("UnitID", SqlDbType.Int)).Value = Convert.ToInt32(usedTable.Rows[i]["UNIT_ID"].ToString());
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("SelectedUnit", SqlDbType.Int)).Value = Convert.ToInt32(usedTable.Rows[i]["UNIT_INDEX"].ToString());
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitName", SqlDbType.NVarChar)).Value = usedTable.Rows[i]["UNIT_NAME"].ToString();
                    // Unit multiplier and quantity are stored scaled by 100, e.g. a UNITX of 1.5
                    // becomes 150; the multiplier is converted to Int, the quantity stays a Float.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("SelectedUnitX", SqlDbType.Int)).Value = Convert.ToInt32(100 * Convert.ToDouble(usedTable.Rows[i]["UNITX"].ToString()));

                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("Amount", SqlDbType.Float)).Value = 100 * Convert.ToDouble(usedTable.Rows[i]["QUANTITY"].ToString());
                    // VAT percentage is stored scaled by 10,000, e.g. a VAT_PER of 0.18 becomes
                    // 1800.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("VatPer", SqlDbType.Int)).Value = Convert.ToInt32(10000 * Convert.ToDouble(usedTable.Rows[i]["VAT_PER"].ToString()));
                    // Money columns are stored as BigInt scaled by 1,000,000 and truncated toward
                    // zero, e.g. a cost of 12.345678 becomes 12345678 and 0.0000019 becomes 1.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("TotalCost", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["COST"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("TotalDiscount", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["TOTAL_DISCOUNT"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("TotalVAT", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["VAT"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("NetCost", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["NET_COST"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductNdx", SqlDbType.Int)).Value = 0;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductMainNdx", SqlDbType.Int)).Value = 0;
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ProductPrice", SqlDbType.BigInt)).Value = (long)((double)(usedTable.Rows[i]["PRICE"]) * 1000000);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PaytermID", SqlDbType.Int)).Value = (int)(usedTable.Rows[i]["PAYTERM"]);
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("OrderDetailType", SqlDbType.Int)).Value = (int)(usedTable.Rows[i]["TYPE"]);

                    // Campaign, promotion and R_ values are optional; a null in the cart is
                    // written as a database null.
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignOverallId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("OVERALL_ID") ? DBNull.Value : usedTable.Rows[i]["OVERALL_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignOveritemId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("OVERITEM_ID") ? DBNull.Value : usedTable.Rows[i]["OVERITEM_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignPromotionId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("PROMOTION_ID") ? DBNull.Value : usedTable.Rows[i]["PROMOTION_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("PromotionFromProductId", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("PROMOTION_FROM_PRODUCT_ID") ? DBNull.Value : usedTable.Rows[i]["PROMOTION_FROM_PRODUCT_ID"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RPrice", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_PRICE") ? DBNull.Value : usedTable.Rows[i]["R_PRICE"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RQuantity", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_QUANTITY") ? DBNull.Value : usedTable.Rows[i]["R_QUANTITY"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatPer", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VATPER") ? DBNull.Value : usedTable.Rows[i]["R_VATPER"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RCostBeforeDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_COST_BEFORE_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_COST_BEFORE_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatBeforeDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VAT_BEFORE_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_VAT_BEFORE_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ROveritemDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_OVERITEM_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_OVERITEM_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RCostAfterOveritem", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_COST_AFTER_OVERITEM") ? DBNull.Value : usedTable.Rows[i]["R_COST_AFTER_OVERITEM"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatAfterOveritem", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VAT_AFTER_OVERITEM") ? DBNull.Value : usedTable.Rows[i]["R_VAT_AFTER_OVERITEM"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("ROverallDiscount", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_OVERALL_DISCOUNT") ? DBNull.Value : usedTable.Rows[i]["R_OVERALL_DISCOUNT"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RCostAfterOverall", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_COST_AFTER_OVERALL") ? DBNull.Value : usedTable.Rows[i]["R_COST_AFTER_OVERALL"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("RVatAfterOverall", SqlDbType.Float)).Value = usedTable.Rows[i].IsNull("R_VAT_AFTER_OVERALL") ? DBNull.Value : usedTable.Rows[i]["R_VAT_AFTER_OVERALL"];
                    sqlCreateCommand.Parameters.Add(new SqlCommonParameter("CampaignAllocationUsed", SqlDbType.Int)).Value = usedTable.Rows[i].IsNull("CAMPAIGN_ALLOCATION_USED") ? DBNull.Value : usedTable.Rows[i]["CAMPAIGN_ALLOCATION_USED"];

                    sqlCreateCommand.ExecuteNonQuery();
                    // Parameters are positional, so they must be added in exactly the column order
                    // of the INSERT and cleared before the next row.
                    sqlCreateCommand.Parameters.Clear();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(Resource.Get("transactionfailed"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                // Any failure on a row rolls back the whole transaction of the command, so rows
                // already inserted in this loop are undone as well, and the caller is told through
                // SaveOrderDetailsException.
                sqlCreateCommand._base.Transaction.Rollback();
                throw new SaveOrderDetailsException();
            }
            finally
            {
                if (sqlCommonCommand == null)
                    sqlCreateCommand.Dispose();
            }
        }
    }
}
