/*
 * Saves the cart shown by this order form and applies campaigns to that cart. saveOrder runs a
 * chain of checks, each of which can stop the save: document numbers, allocation, lower limit,
 * risk limits, product split, line costs, van stock and a print confirmation. It then saves
 * through DB on a command created from the shared connection. A sent invoice also updates stock,
 * payment records, customer balance and the visit, then commits, reconnects, prints and advances
 * document numbers. applyCampaign strips campaign rows, recomputes rule ratios, filters and
 * selects campaigns, then adds campaign items, overalls and promotions back to dtCart, sharing
 * updatedProducts, leftApplyQueries and CampaignRuleRatios across its steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns true when the cart was saved, or when the cart is empty (then only DialogResult
        /// is set to Cancel); returns false after showing a message or when the user declines
        /// printing. ReturnSentWait is set to 1 on every failure from the product split onward, and
        /// to 0 only when a sent save gets past all checks; the earlier refusals leave it
        /// unchanged.
        /// </summary>
        public bool saveOrder(bool isSent)
        {
            // Applies only when sending with HotSell on: if the current document number of type 1
            // is already past its end number, no number is left for this document and the save is
            // refused.
            if (isSent && Settings.HotSell &&
                DB.GetDocumentCurrentNo(1) > DB.GetDocumentCurrentEndNo(1))
            {
                MessageBox.Show(Resource.Get("frmBackOrder.DocumentNoReachedLimit"), "", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return false;
            }

            // If CreateCommand throws, the exception is swallowed and transaction stays null;
            // DB.saveOrder and the later calls then receive null, and the commit steps skip it
            // through their null checks.
            SqlCommonCommand transaction = null;
            try
            {
                transaction = DB.sqlConnection.CreateCommand(true);
            }
            catch
            {
            }

            string s = Resource.Get("frmOrderGrid.saving");

            // s1 names the document in the progress text: "your order" by default, switched to
            // "your invoice" when OrderState is -1, the value that marks invoice (hot sale) mode
            // throughout this method.
            string s1 = Resource.Get("frmOrderGrid.yourorder");
            if (Settings.OrderState == -1)
            {
                s1 = Resource.Get("frmOrderGrid.yourinvoice");
            }

            // setWarnings runs before AllocationExceeded is read; the save stops on exceeded
            // allocation unless CanExceedAllocation allows it.
            setWarnings(true);
            if (AllocationExceeded && !Settings.CanExceedAllocation)
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.allocationexceededpleasecheck"));
                return false;
            }

            if (isSent)
            {
                // The lower limit is active only when it is positive. Example: limit 100 and
                // roundedCostAfterOverallDiscounts 80 gives a refusal; with limit 0 no total is
                // refused.
                if (roundedCostAfterOverallDiscounts < Convert.ToDecimal(Settings.OrderLowerLimit) &&
                    Settings.OrderLowerLimit > 0)
                {
                    var localized =
                        Resource.Get(Settings.OrderState == -1
                            ? "frmOrderGrid.invoicelowerlimitsentence"
                            : "frmOrderGrid.orderlowerlimitsentence");
                    MessageBox.Show(string.Format(localized, Settings.OrderLowerLimit.ToString()));
                    return false;
                }
            }

            if (isSent)
            {
                // Both risk checks run only when sending with ControlRiskLimit on, and each has
                // its own setting that lets the order through anyway.
                if (Settings.ControlRiskLimit)
                {
                    if (HasRiskLimit && !Settings.takingOrderOverRiskLimit)
                    {
                        MessageBox.Show(Resource.Get("exceedrisklimit") + " Kalan risk limitiniz: " + leftRiskLimit);
                        return false;
                    }
                    if (Settings.ControlSalesManOpenAccountRisk && HasSalesManOpenAccountRisk() &&
                        !Settings.TakeOrderOverOpenAccountLimit)
                    {
                        // The "#" in the localized text is replaced by "your invoice" or "your
                        // order", chosen by OrderState.
                        MessageBox.Show(
                            Resource.Get("frmOrderGrid.ExceededOpenAccountRiskLimit")
                                .Replace("#",
                                    Settings.OrderState == -1
                                        ? Resource.Get("frmOrderGrid.yourinvoice")
                                        : Resource.Get("frmOrderGrid.yourorder")), "",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                }
            }

            // A false result from DivideOrderByProducts aborts the save before any due date, cost
            // or stock check runs.
            if (!DivideOrderByProducts())
            {
                ReturnSentWait = 1;
                return false;
            }

            // A negative DueDay means no due day is set yet; it is filled from the selected pay
            // term only while that combo is enabled.
            if (cbPayTerms.Enabled && DueDay < 0)
            {
                DueDay = getPaytermDueDay((int)cbPayTerms.SelectedValue);
            }

            // Only a positive DueDay sets DueDate, counted from today; a DueDay of 0 leaves
            // DueDate as it was.
            if (DueDay > 0)
            {
                DueDate = DateTime.Today.AddDays(DueDay);
            }

            bool hasNonPositiveCost = false;
            if (isSent)
            {
                // The loop does not stop at the first bad row, so every TYPE 1 row with a cost of
                // zero or less shows its own message before the save fails.
                for (int l = 0; l < dtCart.Rows.Count; l++)
                {
                    DataRow row = dtCart.Rows[l];
                    int rowType = int.Parse((row["TYPE"]).ToString());
                    if (rowType == 1 && (double)row["COST"] <= 0)
                    {
                        MessageBox.Show(((row["NAME"]).ToString()) + Resource.Get("frmOrderGrid.costmustbegreater"));
                        hasNonPositiveCost = true;
                    }
                }

                if (hasNonPositiveCost)
                {
                    ReturnSentWait = 1;
                    return false;
                }
            }

            // Stock is checked only for a sent invoice and only while IgnoreStockControl is off;
            // orders are never checked against van stock here.
            bool stockShort = false;
            if (Settings.OrderState == -1)
            {
                if (isSent && !Settings.IgnoreStockControl)
                {
                    // Maps product ID to the quantity already accepted from earlier rows, kept as
                    // a number in string form, so several rows of one product are summed against a
                    // single van stock.
                    Dictionary<int, string> claimedQuantities = new Dictionary<int, string>();
                    for (int j = 0; j < dtCart.Rows.Count; j++)
                    {
                        int vanStock = 0;
                        DataRow row = dtCart.Rows[j];
                        // Only rows of TYPE 1, 20 and 21 draw on stock; any other row type is
                        // skipped and claims nothing.
                        switch (int.Parse((row["TYPE"]).ToString()))
                        {
                            case 1:
                            case 20:
                            case 21:
                            {
                                vanStock =
                                    DB.getVanStock(int.Parse((row["ID"]).ToString()));
                                if (!claimedQuantities.ContainsKey(int.Parse((row["ID"]).ToString())))
                                {
                                    claimedQuantities.Add(int.Parse((row["ID"]).ToString()), "0");
                                }

                                // A row fails if the van stock is below its own quantity, or below
                                // the quantity already claimed for that product by earlier rows
                                // plus its own.
                                if (double.Parse(vanStock.ToString()) < (double)row["MULTIPLIED_QUANTITY"] ||
                                    double.Parse(vanStock.ToString()) <
                                    double.Parse(claimedQuantities[int.Parse((row["ID"]).ToString())]) + (double)row["MULTIPLIED_QUANTITY"])
                                {
                                    MessageBox.Show(((row["NAME"]).ToString()) + Resource.Get("frmOrderGrid.stockinefficient"));
                                    stockShort = true;
                                }
                                else
                                {
                                    // Example: van stock 10 and two rows of 6 and 5 for one
                                    // product. Row one passes (6 ≤ 10) and its claim becomes 6;
                                    // row two fails because 6 + 5 = 11 exceeds 10.
                                    claimedQuantities[int.Parse((row["ID"]).ToString())] =
                                        Convert.ToString(double.Parse(claimedQuantities[int.Parse((row["ID"]).ToString())]) +
                                                         (double)row["MULTIPLIED_QUANTITY"]);
                                }

                                break;
                            }
                        }

                        // The first short row ends the scan, so only one stock message is shown
                        // per attempt.
                        if (stockShort)
                        {
                            break;
                        }
                    }

                    if (stockShort)
                    {
                        ReturnSentWait = 1;
                        return false;
                    }
                }
            }

            // An empty cart is not saved: the form result becomes Cancel and the method still
            // returns true.
            if ((dtCart.Rows.Count == 0))
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            else
            {
                if (Settings.OrderState == -1)
                {
                    if (isSent)
                    {
                        // Last chance to cancel a sent invoice; the message names the document
                        // number from lbDocNo, and answering No aborts before anything is written.
                        var showMessageBox = DialogResult.Yes;
                        showMessageBox = MessageBox.Show(string.Format(Resource.Get("frmOrderGrid.invoicewillbeprinted"), lbDocNo.Text),
                            Resource.Get("attention"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (showMessageBox == DialogResult.No)
                        {
                            ReturnSentWait = 1;
                            return false;
                        }
                    }
                }

                // Both branches build the same progress text; they differ only in ReturnSentWait,
                // 0 for a sent save and 1 for a held one.
                if (isSent)
                {
                    ReturnSentWait = 0;
                    s = " " + Resource.Get("frmOrderGrid.saving");
                }
                else
                {
                    ReturnSentWait = 1;
                    s = " " + Resource.Get("frmOrderGrid.saving");
                }

                // The form stays disabled while saving; the end of the method and both
                // transactionfailed paths enable it again and hide the progress form.
                Common.ProgressForm.Show();
                Enabled = false;

                Common.ProgressForm.SetValues(s1 + " " + s, "...", 10);

                if (isSent)
                {
                    // leftApplyQueries, the queries gathered while campaigns were applied, run
                    // only for a sent save and before the order itself is written.
                    DB.runQueries(leftApplyQueries);
                }

                if (Settings.OrderState == -1)
                {
                    // OrderState -1 saves as a hot sale, any other state as a cold sale, with the
                    // same transaction command.
                    DB.saveOrder(this, clsDB.OrderType.Hotsale, transaction);
                }
                else
                {
                    DB.saveOrder(this, clsDB.OrderType.ColdSale, transaction);
                }

                if (Settings.OrderState == -1 &&
                    isSent)
                {
                    // Each stock row lowers stock and gets a stock transaction record, both on the
                    // save transaction. The double quantity is cast to int, which drops any
                    // fraction: 2.7 becomes 2.
                    for (int l = 0; l < dtCart.Rows.Count; l++)
                    {
                        DataRow row = dtCart.Rows[l];
                        switch (int.Parse((row["TYPE"]).ToString()))
                        {
                            case 1:
                            case 20:
                            case 21:
                            {
                                DB.decrementStock(int.Parse((row["ID"]).ToString()),
                                    (int)((double)row["MULTIPLIED_QUANTITY"]),
                                    "-", transaction);

                                DB.insertStockTransactionTable(
                                    int.Parse((row["ID"]).ToString()),
                                    (int)((double)row["MULTIPLIED_QUANTITY"]),
                                    -1,
                                    OrderListId, 3, (lbDocNo.Text).ToString(), orderDate,
                                    1, visit == null ? 0 : visit.ID,
                                    transaction);
                                break;
                            }
                        }
                    }

                    // The amount booked to the customer is roundedGrandTotal when positive,
                    // otherwise discounted cost plus VAT. Example: balance 100, amount 50, payment
                    // 20 records previous balance 120 and new balance 170; without a payment the
                    // record shows 100 and 150. UpdateBalance then adds the same amount.
                    if (roundedGrandTotal > 0) //Siparişin kdvli toplam tutarı
                    {
                        double toplam = customer.Balance + Convert.ToDouble(roundedGrandTotal);
                        if (hasPayment)
                            DB.insertPaymentTransactionTable(customer.ID, customer.Balance + paymentPaid,
                                Convert.ToDouble(roundedGrandTotal), 1, toplam + paymentPaid, OrderListId, 1,
                                (lbDocNo.Text).ToString(), visit == null ? 0 : visit.ID, transaction,
                                clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);
                        else
                            DB.insertPaymentTransactionTable(customer.ID, customer.Balance,
                                Convert.ToDouble(roundedGrandTotal), 1, toplam, OrderListId, 1,
                                (lbDocNo.Text).ToString(), visit == null ? 0 : visit.ID, transaction,
                                clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);

                        DB.UpdateBalance(customer.ID, Convert.ToDouble(roundedGrandTotal), "+", transaction);
                    }
                    else
                    {
                        double toplam =
                            customer.Balance + (double)roundedCostAfterOverallDiscounts +
                            (double)roundedVatAfterOverallDiscounts;
                        if (hasPayment)
                            DB.insertPaymentTransactionTable(customer.ID, customer.Balance + paymentPaid,
                                (double)roundedCostAfterOverallDiscounts + (double)roundedVatAfterOverallDiscounts, 1,
                                toplam + paymentPaid, OrderListId, 1, (lbDocNo.Text).ToString(),
                                visit == null ? 0 : visit.ID, transaction,
                                clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);
                        else
                            DB.insertPaymentTransactionTable(customer.ID, customer.Balance,
                                (double)roundedCostAfterOverallDiscounts + (double)roundedVatAfterOverallDiscounts, 1,
                                toplam, OrderListId, 1, (lbDocNo.Text).ToString(), visit == null ? 0 : visit.ID,
                                transaction,
                                clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);

                        DB.UpdateBalance(customer.ID,
                            (double)roundedCostAfterOverallDiscounts + (double)roundedVatAfterOverallDiscounts, "+",
                            transaction);
                    }

                    // The visit is closed as sent with this order: it keeps the order list ID, the
                    // note as its reason and the finish time, plus the instore list ID when
                    // instore data was entered, and is saved inside the same transaction.
                    if (visit != null)
                    {
                        visit.boolHasOrder = true;
                        visit.OrderListID = OrderListId;
                        visit.BoolSent = true;
                        visit.Reason = GetNote();
                        visit.FinishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        if (HasInstoreDataEntered)
                        {
                            visit.Boolhasorderinstore = true;
                            visit.Orderinstorelistid = OrderInstoreListId;
                        }

                        DB.saveVisit(visit, false, null,
                            transaction);
                    }

                    Application.DoEvents();

                    // Commit happens only when the command carries an underlying transaction;
                    // without one, everything written above is left to the connection's own
                    // behavior.
                    if (transaction != null && transaction._base.Transaction != null)
                    {
                        transaction._base.Transaction.Commit();
                        transaction.Dispose(false);
                    }

                    if (transaction != null)
                    {
                        transaction.Dispose(false);
                    }

                    Application.DoEvents();
                    //tüm sıkıntılardan sonra db' yi tekrar açıyoruz.
                    if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                    {
                        DB.sqlConnection.Close();
                    }

                    if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                    {
                        DB.sqlConnection.Open();
                    }

                    // Printing runs after the commit, so a print failure cannot undo the saved
                    // invoice.
                    Printer printer = new Printer();
                    try
                    {
                        Common.ProgressForm.SetValues("Yazdırılıyor", "...", 97);

                        printer.SetPrinterToInvoice(DB, Common.GetInvoiceDesignFile(), OrderListId);
                        printer.Prepare_ForPocketPc(false);
                        if (Settings.OrderState == -1)
                        {
                            printer.Print_ForPocketPc(Settings.InvoicePort, true);
                        }
                        else
                        {
                            printer.Print_ForPocketPc(Settings.OrderPort, true);
                        }

                        // Document numbers advance by the printed page count, or by 1 when nothing
                        // was printed. UnWriteDocument chooses the UnWriteInvoice series instead
                        // of Invoice.
                        if (printer.PageCount == 0)
                        {
                            if (UnWriteDocument)
                            {
                                DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.UnWriteInvoice);
                            }
                            else
                            {
                                DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.Invoice);
                            }
                        }
                        else
                        {
                            if (UnWriteDocument)
                            {
                                DB.UpdateDocumentNumbers(printer.PageCount, OrderListId,
                                    clsDB.MainOrderType.UnWriteInvoice);
                            }
                            else
                            {
                                DB.UpdateDocumentNumbers(printer.PageCount, OrderListId, clsDB.MainOrderType.Invoice);
                            }
                        }
                    }
                    catch
                    {
                        // When printing throws, the document number still advances by 1; an error
                        // in that update is ignored as well.
                        try
                        {
                            if (UnWriteDocument)
                            {
                                DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.UnWriteInvoice);
                            }
                            else
                            {
                                DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.Invoice);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (Settings.OrderState == 1 && isSent)
                {
                    // A sent order is committed the same way as an invoice, but nothing is
                    // printed. An error during commit or reconnect is reported and the save fails.
                    try
                    {
                        Application.DoEvents();

                        if (transaction != null && transaction._base.Transaction != null)
                        {
                            transaction._base.Transaction.Commit();
                            transaction.Dispose(false);
                        }

                        if (transaction != null)
                        {
                            transaction.Dispose(false);
                        }

                        Application.DoEvents();
                        //tüm sıkıntılardan sonra db' yi tekrar açıyoruz.
                        if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                        {
                            DB.sqlConnection.Close();
                        }

                        if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                        {
                            DB.sqlConnection.Open();
                        }
                    }
                    catch
                    {
                        // A failed commit or reconnect reports transactionfailed, re-enables the
                        // form and returns false, so the caller sees the save as failed.
                        MessageBox.Show(Resource.Get("transactionfailed"));
                        ReturnSentWait = 1;
                        Enabled = true;
                        Common.ProgressForm.Hide();
                        return false;
                    }

                    try
                    {
                        // A sent order advances the number by 1 in the Order series, or in
                        // UnWriteInvoice when UnWriteDocument is set; an error here is ignored and
                        // the save still succeeds.
                        if (UnWriteDocument)
                        {
                            DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.UnWriteInvoice);
                        }
                        else
                        {
                            DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.Order);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Covers every save not handled above, such as a held order or a held invoice:
                    // the order is committed but no stock, payment, printing or document number
                    // update is done.
                    try
                    {
                        Application.DoEvents();

                        if (transaction != null && transaction._base.Transaction != null)
                        {
                            transaction._base.Transaction.Commit();
                            transaction.Dispose(false);
                        }

                        if (transaction != null)
                        {
                            transaction.Dispose(false);
                        }

                        Application.DoEvents();
                        //tüm sıkıntılardan sonra db' yi tekrar açıyoruz.
                        if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                        {
                            DB.sqlConnection.Close();
                        }

                        if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                        {
                            DB.sqlConnection.Open();
                        }
                    }
                    catch
                    {
                        MessageBox.Show(Resource.Get("transactionfailed"));
                        ReturnSentWait = 1;
                        Enabled = true;
                        Common.ProgressForm.Hide();
                        return false;
                    }
                }

                Enabled = true;
                Common.ProgressForm.Hide();
            }

            return true;
        }

        /// <summary>
        /// Runs as a fixed pipeline over dtCart: old campaign rows out, touched products refreshed,
        /// rule ratios computed, campaigns filtered and chosen, then item, overall and promotion
        /// campaigns added back. Form Text is captured first and written back at the end.
        /// </summary>
        private void applyCampaign()
        {
            var FormText = Text;
            GC.Collect();
            resetUpdatedProducts();
            GC.Collect();
            removeCampaigns();
            // The row count is taken after old campaign rows are removed, so CampaignApplied below
            // reports whether this pass itself added any rows.
            int cartCount = dtCart.Rows.Count;
            GC.Collect();
            // Products touched by the removal are refreshed, then the list and leftApplyQueries
            // are cleared again so the adding steps record only their own changes.
            refrehUpdatedProducts();
            GC.Collect();
            resetUpdatedProducts();
            GC.Collect();
            string activeCampaignIds = DB.getActiveCampaignIDs(customer, GetPaytermId(), GetPaytermGroupId(),
                GetPaytermExtCode());
            GC.Collect();
            verifyCampaignRules(activeCampaignIds);
            GC.Collect();
            DataTable campaignTable =
                DB.getCampaignTable(customer, GetPaytermId(), GetPaytermGroupId(), GetPaytermExtCode());
            GC.Collect();
            // Campaigns whose apply count limit this customer has reached are dropped before the
            // user is asked to choose.
            checkApplyCount(campaignTable, customer.ID);
            selectCampaignIfNecessary(ref campaignTable);
            GC.Collect();
            // The filtered and selected table is handed to DB before the overall table is built
            // and campaigns are added.
            DB.setSelectedCampaignsTable(campaignTable);
            GC.Collect();
            createTmpSelectedCampaignOverallsTable();
            GC.Collect();
            addCampaignOveritems(customer);
            GC.Collect();
            // Totals are recalculated between the item-level and overall steps and again at the
            // end, after the touched products are refreshed.
            refreshTotals();
            GC.Collect();
            addCampaignOveralls();
            GC.Collect();
            addCampaignPromotions(customer);
            GC.Collect();
            refrehUpdatedProducts();
            GC.Collect();
            refreshTotals();
            Text = FormText;
            // Example: 5 rows after removal and 6 after adding gives CampaignApplied true; an
            // unchanged count leaves the false set by removeCampaigns.
            if (cartCount != dtCart.Rows.Count)
            {
                CampaignApplied = true;
            }

            CampaignMustBeReapplied = false;
        }

        private void resetUpdatedProducts()
        {
            // A new list sized to the cart row count replaces the old one, and the pending
            // campaign queries are cleared with it.
            updatedProducts = new List<int>(dtCart.Rows.Count);
            leftApplyQueries.Clear();
        }

        private void refrehUpdatedProducts()
        {
            foreach (int productId in updatedProducts)
            {
                refreshProduct(productId);
            }
        }

        /// <summary>
        /// Fills CampaignRuleRatios from the reserved details of one rule, then writes each ratio
        /// to the reserved table and sets CurrentRatio to 0 for every rule not found.
        /// </summary>
        private void verifyReservedCampaignRules(int campaignRuleID)
        {
            CampaignRuleRatios.Clear();
            DataTable campaignRuleDetailsTable = DB.getReservedCampaignRuleDetailsDataTable(dtProducts, campaignRuleID);
            if (campaignRuleDetailsTable == null)
            {
                return;
            }

            DataRowCollection rows = campaignRuleDetailsTable.Rows;
            if (rows == null)
            {
                return;
            }

            int oldCampaignRuleID = -1;
            int campaignRuleID2 = -1;
            foreach (DataRow row in rows)
            {
                // A null rule ID becomes -1 and a null ratio -1.0; both are skipped. Only the
                // first row of a run of consecutive rows with the same rule ID is added.
                campaignRuleID2 = -1;
                if (DB.NotNull(row["CampaignRuleId"]))
                {
                    campaignRuleID2 = (int)row["CampaignRuleId"];
                }

                double ratio = -1.0;
                if (DB.NotNull(row["Ratio"]))
                {
                    ratio = (double)row["Ratio"];
                }

                if (campaignRuleID2 != oldCampaignRuleID
                    && campaignRuleID2 != -1
                    && ratio > 0.0)
                {
                    CampaignRuleRatios.Add(campaignRuleID2, ratio);
                }

                oldCampaignRuleID = campaignRuleID2;
            }

            string updateQuery = "";
            // Rules are collected into a comma list. Example: rules 5 and 7 give "NOT IN (5,7)";
            // an empty list becomes "NOT IN (0)", so every reserved row is zeroed and the SQL
            // stays valid.
            foreach (DataRow row in rows)
            {
                if (CampaignRuleRatios.ContainsKey(row["CampaignRuleID"]))
                {
                    DB.updateReservedCampaignRatio((int)row["CampaignRuleID"],
                        (double)CampaignRuleRatios[row["CampaignRuleID"]]);
                    updateQuery += row["CampaignRuleID"].ToString() + ",";
                }
            }

            updateQuery = updateQuery.TrimEnd(',');
            DB.ExecuteNonQuery(
                "UPDATE tmpCampaignReservedQuantity SET CurrentRatio = 0 WHERE CampaignRuleID NOT IN (" +
                (updateQuery.Length > 0 ? updateQuery : "0") + ");");
        }

        /// <summary>
        /// Works like verifyReservedCampaignRules, but the rule details come from the products, the
        /// cart and the comma list of active campaign IDs.
        /// </summary>
        private void verifyCampaignRules(string activeCampaigns)
        {
            CampaignRuleRatios.Clear();
            DataTable campaignRuleDetailsTable =
                DB.getCampaignRuleDetailsDataTable(dtProducts, dtCart, activeCampaigns);
            if (campaignRuleDetailsTable == null)
            {
                return;
            }

            DataRowCollection rows = campaignRuleDetailsTable.Rows;
            if (rows == null)
            {
                return;
            }

            int oldCampaignRuleID = -1;
            int campaignRuleID;
            foreach (DataRow row in rows)
            {
                campaignRuleID = -1;
                if (DB.NotNull(row["CampaignRuleId"]))
                {
                    campaignRuleID = (int)row["CampaignRuleId"];
                }

                double ratio = -1.0;
                if (DB.NotNull(row["Ratio"]))
                {
                    ratio = (double)row["Ratio"];
                }

                // A rule is added only when its ID differs from the row before, is not -1 and has
                // a positive ratio.
                if (campaignRuleID != oldCampaignRuleID
                    && campaignRuleID != -1
                    && ratio > 0.0)
                {
                    CampaignRuleRatios.Add(campaignRuleID, ratio);
                }

                oldCampaignRuleID = campaignRuleID;
            }

            string updateQuery = "";
            foreach (DataRow row in rows)
            {
                if (CampaignRuleRatios.ContainsKey(row["CampaignRuleID"]))
                {
                    DB.updateReservedCampaignRatio((int)row["CampaignRuleID"],
                        (double)CampaignRuleRatios[row["CampaignRuleID"]]);
                    updateQuery += row["CampaignRuleID"].ToString() + ",";
                }
            }

            updateQuery = updateQuery.TrimEnd(',');
            // Any reserved rule not matched above has its CurrentRatio set to 0, with "0" standing
            // in for an empty ID list.
            DB.ExecuteNonQuery(
                "UPDATE tmpCampaignReservedQuantity SET CurrentRatio = 0 WHERE CampaignRuleID NOT IN (" +
                (updateQuery.Length > 0 ? updateQuery : "0") + ");");
        }

        /// <summary>
        /// Drops campaigns the customer has already used up to their ApplyCountLimit within the
        /// campaign's BeginDate to EndDate period. Each detail row of each order in that period
        /// counts once for every overitem, overall or promotion reference that resolves to this
        /// campaign. Campaigns without a limit, or with no orders in the period, are always kept.
        /// </summary>
        private void checkApplyCount(DataTable campaignTable, int customerID)
        {
            List<DataRow> list = new List<DataRow>();
            foreach (DataRow row2 in campaignTable.Rows)
            {
                int useCount = 0;
                int campID = (int)row2["ID"];
                if (DB.NotNull(row2["ApplyCountLimit"]))
                {
                    int applyCountLimit = (int)row2["ApplyCountLimit"];
                    string ordersInSelectedDates =
                        DB.getOrdersInSelectedDates(Convert.ToDateTime(row2["BeginDate"]),
                            Convert.ToDateTime(row2["EndDate"]), customer.ID);
                    if (!string.IsNullOrEmpty(ordersInSelectedDates))
                    {
                        string[] orderListIds = ordersInSelectedDates.Split(new char[1] { ',' });
                        foreach (string orderListId in orderListIds)
                        {
                            DataTable campaignDetailRows = DB.getCampaignDetailRows(Convert.ToInt32(orderListId));
                            if (campaignDetailRows.Rows.Count > 0)
                            {
                                foreach (DataRow row3 in campaignDetailRows.Rows)
                                {
                                    int overitemCampaignID;
                                    if ((row3["CampaignOveritemID"] != null) &&
                                        (row3["CampaignOveritemID"] != DBNull.Value))
                                    {
                                        overitemCampaignID =
                                            DB.getOveritemCampaignID(Convert.ToInt32(row3["CampaignOveritemID"]));
                                        if (Convert.ToInt32(row2["ID"]) == overitemCampaignID)
                                        {
                                            useCount++;
                                        }
                                    }

                                    int overallCampaignID;
                                    if ((row3["CampaignOverallID"] != null) &&
                                        (row3["CampaignOverallID"] != DBNull.Value))
                                    {
                                        overallCampaignID =
                                            DB.getOverallCampaignID(Convert.ToInt32(row3["CampaignOverallID"]));
                                        if (Convert.ToInt32(row2["ID"]) == overallCampaignID)
                                        {
                                            useCount++;
                                        }
                                    }

                                    int promotionCampaignID;
                                    if ((row3["CampaignPromotionID"] != null) &&
                                        (row3["CampaignPromotionID"] != DBNull.Value))
                                    {
                                        promotionCampaignID =
                                            DB.getPromotionCampaignID(Convert.ToInt32(row3["CampaignPromotionID"]));
                                        if (Convert.ToInt32(row2["ID"]) == promotionCampaignID)
                                        {
                                            useCount++;
                                        }
                                    }
                                }
                            }
                        }

                        // Example: limit 2, and two earlier orders each holding one overitem row
                        // of this campaign, gives useCount 2, so the campaign is removed.
                        if (useCount >= applyCountLimit)
                        {
                            list.Add(row2);
                        }
                    }
                }
            }

            // Rows are removed after the loop because removing from campaignTable.Rows while
            // enumerating it would throw.
            foreach (DataRow row4 in list)
            {
                campaignTable.Rows.Remove(row4);
            }
        }

        private void addToUpdatedProducts(int productId)
        {
            // Keeps each product ID at most once, so every product is refreshed only one time.
            if (!updatedProducts.Contains(productId))
            {
                updatedProducts.Add(productId);
            }
        }

        /// <summary>
        /// Removes every cart row of TYPE 11, 13 or 21, walking from the end so that removal
        /// doesn't shift rows still to be visited. Each removed row's product is marked for
        /// refresh, and the discounts of the nearest TYPE 1 row above it are recalculated.
        /// </summary>
        private void removeCampaigns()
        {
            for (int l = dtCart.Rows.Count - 1; l >= 0; l--)
            {
                DataRow row = dtCart.Rows[l];
                switch ((int)row["TYPE"])
                {
                    case 11:
                    case 13:
                    case 21:
                    {
                        {
                            addToUpdatedProducts((int)row["ID"]);
                            int j = l - 1;
                            // Scans upward from the row above for the first TYPE 1 row; j stays
                            // below l, so removing row l leaves index j pointing at the same row.
                            for (; (int)dtCart.DefaultView[j].Row["TYPE"] != 1; j--)
                            {
                            }

                            dtCart.Rows.RemoveAt(l);
                            updateDiscounts(dtCart.Rows[j]);
                        }

                        break;
                    }
                }
            }

            // Resets the campaign state: no campaign selected, none applied, and a reapply now
            // required.
            refreshTotals();
            SelectedCampaignId = -1;
            CampaignApplied = false;
            CampaignMustBeReapplied = true;
        }

        private void deleteFromCampaignDataTable(DataTable dataTable, string expression)
        {
            // Select returns an array, so rows can be removed from the table while looping over
            // it.
            DataRow[] rows = dataTable.Select(expression);
            if (rows == null || rows.Length == 0)
            {
                return;
            }

            foreach (DataRow row in rows)
            {
                dataTable.Rows.Remove(row);
            }
        }

        /// <summary>
        /// Offers only TYPE 4 campaigns for choice and trims campaignDataTable to match. If the
        /// user picks some, only they, their related campaigns, campaigns of TYPE 1 or 2 and
        /// relation-applied campaigns stay. Otherwise every offered campaign and its related
        /// campaigns are removed. An empty table returns at once.
        /// </summary>
        private void selectCampaignIfNecessary(ref DataTable campaignDataTable)
        {
            if (campaignDataTable.Rows.Count == 0)
            {
                return;
            }

            frmSelection frmSelection =
                new frmSelection(Resource.Get("frmOrderGrid.selectcampaign"), Settings.AutoApplyCampaign);
            bool hasOptionalCampaign = false;
            List<int> list = new List<int>();
            list.Add(3);
            foreach (DataRow row in campaignDataTable.Rows)
            {
                int campaignType = (int)row["TYPE"];
                if (campaignType != 4)
                {
                    continue;
                }

                hasOptionalCampaign = true;
                int id = (int)row["ID"];
                string name = "";
                if (!row.IsNull("Name"))
                {
                    name = ((row["Name"]).ToString());
                }
                else
                {
                    name = Resource.Get("frmOrderGrid.unknown");
                }

                string description = "";
                if (!row.IsNull("Description"))
                {
                    description = ((row["Description"]).ToString());
                }

                frmSelection.AddItem(name, description, id, list);
            }

            int campaignId = -1;
            object chosenIds = null;
            DialogResult dialogResult = DialogResult.None;
            Common.PushCursor(Cursors.Default);
            // Row headers are shown only when several campaigns may be chosen; the loop below
            // reads this flag to tell single from multiple selection.
            if (!Settings.SelectMultiCampaign)
            {
                frmSelection.dataGrid1.RowHeadersVisible = false;
            }
            else
            {
                frmSelection.dataGrid1.RowHeadersVisible = true;
            }

            // When no item was added the grid has no data source: the dialog is disposed and the
            // table is left unchanged.
            if (frmSelection.dataGrid1.DataSource == null)
            {
                frmSelection.Dispose();
                frmSelection = null;
                return;
            }

            ((DataTable)(frmSelection.dataGrid1.DataSource)).DefaultView.Sort =
                ((DataTable)(frmSelection.dataGrid1.DataSource)).Columns[0].ColumnName +
                " ASC";
            // The dialog opens only when a TYPE 4 campaign was offered; otherwise dialogResult
            // stays None and the removal branch runs.
            if (hasOptionalCampaign)
            {
                dialogResult = Common.ShowDialog(frmSelection);
            }

            int i;
            if (dialogResult == DialogResult.OK)
            {
                // Single selection takes the current grid row, multiple selection every selected
                // row; column 2 supplies the ID, and the values are gathered as a comma-separated
                // string.
                for (i = 0; i < ((DataTable)(frmSelection.dataGrid1.DataSource)).Rows.Count; i++)
                {
                    if (!frmSelection.dataGrid1.RowHeadersVisible)
                    {
                        if (frmSelection.dataGrid1.CurrentRowIndex == i)
                        {
                            chosenIds = chosenIds + ((frmSelection.dataGrid1[i, 2]).ToString()) + ",";
                        }
                    }
                    else if (frmSelection.dataGrid1.IsSelected(i))
                    {
                        chosenIds = chosenIds + ((frmSelection.dataGrid1[i, 2]).ToString()) + ",";
                    }
                }
            }

            Common.PopCursor();
            if (chosenIds != null)
            {
                string selectedIds = "(";
                string[] campaignIdTexts = chosenIds.ToString().TrimEnd(new char[1] { ',' }).Split(',');

                // Each chosen ID is listed after its related IDs, and SelectedCampaignId ends as
                // the last chosen one. Example: choosing 8 with related 9 gives "(9,8)".
                for (i = 0; i < campaignIdTexts.Length; i++)
                {
                    campaignId = Convert.ToInt32(campaignIdTexts.GetValue(i).ToString());
                    DataTable relatedCampaignIdsTable = DB.getRelatedCampaignIdsTable(campaignId);
                    foreach (DataRow row2 in relatedCampaignIdsTable.Rows)
                    {
                        selectedIds = selectedIds + (row2[0]).ToString() + ",";
                    }

                    selectedIds = selectedIds + campaignId + ",";
                    SelectedCampaignId = campaignId;
                }

                selectedIds = selectedIds.TrimEnd(new char[1] { ',' });
                selectedIds += ")";
                // Collects the campaigns applied through relations from TYPE 1 and 2 campaigns;
                // these are kept even when not chosen.
                DataTable dataTable = DB.getDataTable(
                    "SELECT ApplyCampaignID FROM tblCampaignRelation WHERE CampaignID IN (SELECT ID FROM tblCampaign WHERE TYPE IN (1, 2))");
                string relationAppliedIds = "(";
                foreach (DataRow row in dataTable.Rows)
                {
                    relationAppliedIds = relationAppliedIds + row[0].ToString() + ",";
                }

                relationAppliedIds = relationAppliedIds.TrimEnd(new char[1] { ',' });
                relationAppliedIds += ")";
                // The relation clause is added only when the list is not "()", which would not be
                // valid in the filter expression.
                deleteFromCampaignDataTable(campaignDataTable,
                    "TYPE NOT IN (1, 2) AND ID NOT IN " + selectedIds + (relationAppliedIds.Equals("()")
                        ? ""
                        : " AND ID NOT IN " + relationAppliedIds));
            }
            else
            {
                // Nothing was chosen: each offered row is removed from the table by the ID in grid
                // column 2, and those IDs are gathered.
                if (frmSelection.dataGrid1.DataSource != null)
                {
                    for (i = 0;
                        i < ((DataTable)(frmSelection.dataGrid1.DataSource)).Rows.Count;
                        i++)
                    {
                        DataRow[] rows = campaignDataTable.Select(
                            "ID = " + (frmSelection.dataGrid1[i, 2]).ToString());
                        foreach (DataRow row3 in rows)
                        {
                            campaignDataTable.Rows.Remove(row3);
                        }

                        chosenIds = chosenIds + frmSelection.dataGrid1[i, 2].ToString() + ",";
                    }

                    string removedIds = "(";
                    // Related campaigns of each unchosen ID are removed too; SelectedCampaignId is
                    // still set to the last ID listed.
                    string[] selectedIdTexts = chosenIds.ToString().TrimEnd(new char[1] { ',' }).Split(',');
                    foreach (string idText in selectedIdTexts)
                    {
                        campaignId = Convert.ToInt32(idText);
                        DataTable relatedCampaignIdsTable2 = DB.getRelatedCampaignIdsTable(campaignId);
                        foreach (DataRow row2 in relatedCampaignIdsTable2.Rows)
                        {
                            removedIds = removedIds + (row2[0]).ToString() + ",";
                        }

                        removedIds = removedIds + campaignId + ",";
                        SelectedCampaignId = campaignId;
                    }

                    removedIds = removedIds.TrimEnd(new char[1] { ',' });
                    removedIds += ")";
                    deleteFromCampaignDataTable(campaignDataTable, "ID IN " + removedIds);
                }
            }

            // The dialog is disposed on both the chosen and the unchosen path.
            frmSelection.Dispose();
            frmSelection = null;
        }
    }
}
