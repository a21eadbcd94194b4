/*
 * Saves the back order currently held in dtLoaded and handles closing the form, adding products to
 * the cart and unit and price formatting. saveOrder validates the cart and reads the back-order
 * type settings. It checks van stock, writes the order, stock movements, balance and visit through
 * one command and commits. It then reopens the connection and prints. frmBackOrder_Closing asks
 * the user to send, save or discard and calls saveOrder. ReturnSentWait is set by saveOrder and
 * read back by the closing handler. showAddCartPanel, radioButton_CheckedChanged and addProduct
 * move the selected product, unit and price into a dtLoaded row.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.GUI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using bravaNia.SqlCommon;

namespace bravaNia.src.GUI
{
    public partial class frmBackOrder : System.Windows.Forms.Form
    {
        #region SaveOrder

        /// <summary>
        /// Returns false when a check stops the save, and true once the empty-cart exit or the full
        /// save has run. isSent picks the full path: stock, balance and visit updates (hot sale) or
        /// document numbering (OrderState 1). Without it, the data is written and committed only.
        /// </summary>
        bool saveOrder(bool isSent)
        {
            // One command is shared by every DB write below so that they commit or roll back
            // together; it stays null if creating it throws, and later code checks for null before
            // touching its transaction.
            SqlCommonCommand command = null;
            try
            {
                command = DB.sqlConnection.CreateCommand(true);
            }
            catch { }


            // The document-number range for code 6 is checked before any prompt, so a send cannot
            // start once the current number has passed the end number.
            if (isSent && this.DB.GetDocumentCurrentNo(6) > this.DB.GetDocumentCurrentEndNo(6))
            {
                MessageBox.Show(Resource.Get("frmBackOrder.DocumentNoReachedLimit"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return false;
            }

            string strSaving = Resource.Get("frmOrderGrid.saving");
            string strBackOrder = Resource.Get("frmBackOrder.BackOrder");

            bool SkipSave99999 = false;
            if (isSent)
            {

                // Every type-1 row with a zero or negative cost gets its own message before the
                // method returns, so the user sees all offending products at once.
                for (int i = 0; i < dtLoaded.Rows.Count; i++)
                {
                    DataRow row = dtLoaded.Rows[i];
                    int ItemType = int.Parse(row["TYPE"].ToString());

                    if (ItemType == 1 && (double)row["COST"] <= 0)
                    {
                        MessageBox.Show(row["NAME"].ToString() + Resource.Get("frmOrderGrid.costmustbegreater"));
                        SkipSave99999 = true;
                    }
                }
                if (SkipSave99999)
                {
                    // ReturnSentWait of 1 tells frmBackOrder_Closing that the send did not
                    // complete.
                    ReturnSentWait = 1;

                    return false;
                }
            }

            // An empty cart saves nothing; Ignore as the dialog result lets the caller tell this
            // case apart from OK and Cancel.
            if (dtLoaded.Rows.Count == 0)
            {
                this.DialogResult = DialogResult.Ignore;
                return true;
            }

            // OrderState -1 is the branch that later saves as Hotsale. Only there must the user
            // confirm before the invoice is printed, and declining rolls back the command.
            if (Settings.OrderState == -1)
            {

                if (isSent)
                {
                    DialogResult result = DialogResult.Yes;

                    result = MessageBox.Show(string.Format(Resource.Get("frmBackOrder.invoicewillbeprinted"), lbDocNo.Text), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.No)
                    {
                        if (command != null)
                        {
                            command._base.Transaction.Rollback();
                            command.Dispose(false);
                        }
                        ReturnSentWait = 1;

                        return false;
                    }
                }
            }

            if (isSent)
            {
                // 0 is the only value that lets frmBackOrder_Closing close with OK straight away;
                // sends set it here before the remaining checks, which put it back to 1 on
                // failure.
                ReturnSentWait = 0;
                strSaving = " " + Resource.Get("frmOrderGrid.saving");

            }
            else
            {
                ReturnSentWait = 1;
                strSaving = " " + Resource.Get("frmOrderGrid.saving");
            }

            Common.ProgressForm.Show();
            this.Enabled = false;

            Common.ProgressForm.SetValues(strBackOrder + " " + strSaving, "...", 10);

            // The first row of the back-order type table supplies every setting used below:
            // warehouse type, damaged flag, order and invoice types, stock direction and balance
            // effect. With no rows the save is abandoned and the transaction rolled back.
            dtBackOrderType = getBackOrderTypeTable();

            if (dtBackOrderType.Rows.Count < 1)
            {
                // Shown when no back-order type rows exist; the form is re-enabled and the
                // progress form hidden before returning.
                MessageBox.Show("İade nedenleriniz tanımlı değildir, operatörünüze başvurunuz.");
                if (command != null)
                {
                    command._base.Transaction.Rollback();
                    command.Dispose(false);
                }
                this.Enabled = true;
                Common.ProgressForm.Hide();
                return false;
            }
            // The casts require these columns to hold int values; any other type throws here,
            // after the progress form is already shown.
            warehouseType = (int)dtBackOrderType.Rows[0]["WarehouseTypeId"];
            isDamaged = (int)dtBackOrderType.Rows[0]["IsDamaged"];
            orderTypeId = (int)dtBackOrderType.Rows[0]["OrderTypeId"];
            invoiceTypeId = (int)dtBackOrderType.Rows[0]["InvoiceTypeId"];
            vanStockMultiply = (int)dtBackOrderType.Rows[0]["vanStockMultiply"];
            effectBalance = (int)dtBackOrderType.Rows[0]["EffectBalance"];

            if (Settings.OrderState == -1)
            {
                // Stock is checked only when the back order takes goods out of the van
                // (vanStockMultiply -1). The same product may sit on several rows, so the
                // quantities per product ID are summed in products as strings. Example: stock 10
                // and two rows of 6 for one product; the first row passes (10 ≥ 0 + 6), the second
                // fails (10 < 6 + 6).
                if (isSent && vanStockMultiply == -1)
                {
                    stockControlFailed = false;

                    Dictionary<int, string> products = new Dictionary<int, string>();
                    for (int i = 0; i < dtLoaded.Rows.Count; i++)
                    {
                        int stock = 0;
                        DataRow row = dtLoaded.Rows[i];
                        stock = DB.getVanStock(int.Parse(row["ID"].ToString()));

                        if (!products.ContainsKey(int.Parse(row["ID"].ToString())))
                        {
                            products.Add(int.Parse(row["ID"].ToString()), "0");
                        }

                        if (double.Parse(stock.ToString()) < (double)row["MULTIPLIED_QUANTITY"] || double.Parse(stock.ToString()) < double.Parse(products[int.Parse(row["ID"].ToString())]) + (double)row["MULTIPLIED_QUANTITY"])
                        {
                            MessageBox.Show(row["NAME"].ToString() + Resource.Get("frmOrderGrid.stockinefficient"));
                            stockControlFailed = true;
                            ReturnSentWait = 1;
                            // The loop stops at the first product without enough stock, so only
                            // one message is shown.
                            break;
                        }
                        // Adds this row's quantity to the running total for the product so the
                        // next row of the same product is checked against the combined amount.
                        products[int.Parse(row["ID"].ToString())] = Convert.ToString(double.Parse(products[int.Parse(row["ID"].ToString())]) + (double)row["MULTIPLIED_QUANTITY"]);

                    }

                    if (stockControlFailed)
                    {
                        this.Enabled = true;
                        Common.ProgressForm.Hide();
                        return false;
                    }
                }

            }
            // DB.saveOrder receives the form itself and the shared command, so the order lines are
            // written inside the same transaction as the stock and balance changes below.
            if (Settings.OrderState == -1)
                DB.saveOrder(this, clsDB.OrderType.Hotsale, isDamaged, warehouseType, orderTypeId, invoiceTypeId,command);
            else
                DB.saveOrder(this, clsDB.OrderType.ColdSale, isDamaged, warehouseType, orderTypeId, invoiceTypeId,command);


            // Hot-sale send path; isSent != false is simply isSent being true.
            if (Settings.OrderState == -1 && isSent != false)
            {
                //stok islemleri
                for (int i = 0; i < dtLoaded.Rows.Count; i++)
                {
                    DataRow row = dtLoaded.Rows[i];
                    int ItemType = int.Parse(row["TYPE"].ToString());

                    // Only row types 1, 20 and 21 move stock; other types fall through the switch
                    // untouched.
                    switch (ItemType)
                    {
                        case 1:
                        case 20:
                        case 21:
                            {
                                // vanStockMultiply gives the direction: 1 adds with "+", any other
                                // non-zero value subtracts with "-". Zero leaves the van stock
                                // alone but still writes one +1 stock transaction.
                                if (vanStockMultiply != 0)
                                {
                                    DB.decrementStock(int.Parse(row["ID"].ToString()),
                                        (int)(double)row["MULTIPLIED_QUANTITY"],
                                        vanStockMultiply == 1 ? "+" : "-",command);

                                    // Warehouse types 21 and 22 each record a pair of movements:
                                    // -1 under code 1 and +1 under code 11 or 12. Any other
                                    // warehouse type records a single +1 under its own value.
                                    if (warehouseType == 21)
                                    {
                                        DB.insertStockTransactionTable(int.Parse(row["ID"].ToString()),
                                            (int)(double)row["MULTIPLIED_QUANTITY"],
                                            -1, OrderListId, 5, lbDocNo.Text.ToString(), orderdate, 1, visitbackorder == null ? 0 : visitbackorder.ID,command);

                                        DB.insertStockTransactionTable(int.Parse(row["ID"].ToString()),
                                            (int)(double)row["MULTIPLIED_QUANTITY"],
                                            +1, OrderListId, 5, lbDocNo.Text.ToString(), orderdate, 11, visitbackorder == null ? 0 : visitbackorder.ID,command);
                                    }
                                    else if (warehouseType == 22)
                                    {
                                        DB.insertStockTransactionTable(int.Parse(row["ID"].ToString()),
                                            (int)(double)row["MULTIPLIED_QUANTITY"],
                                            -1, OrderListId, 5, lbDocNo.Text.ToString(), orderdate, 1, visitbackorder == null ? 0 : visitbackorder.ID,command);

                                        DB.insertStockTransactionTable(int.Parse(row["ID"].ToString()),
                                            (int)(double)row["MULTIPLIED_QUANTITY"],
                                            +1, OrderListId, 5, lbDocNo.Text.ToString(), orderdate, 12, visitbackorder == null ? 0 : visitbackorder.ID,command);
                                    }
                                    else
                                    {
                                        DB.insertStockTransactionTable(int.Parse(row["ID"].ToString()),
                                            (int)(double)row["MULTIPLIED_QUANTITY"],
                                            +1, OrderListId, 5, lbDocNo.Text.ToString(), orderdate, warehouseType, visitbackorder == null ? 0 : visitbackorder.ID,command);
                                    }

                                }
                                else
                                {
                                    DB.insertStockTransactionTable(int.Parse(row["ID"].ToString()),
                                            (int)(double)row["MULTIPLIED_QUANTITY"],
                                            +1, OrderListId, 5, lbDocNo.Text.ToString(), orderdate, warehouseType, visitbackorder == null ? 0 : visitbackorder.ID,command);
                                }
                            }
                            break;
                    }
                }

                // Only when effectBalance is -1 does the customer's balance drop by the discounted
                // cost plus VAT. Example: balance 500, cost 100, VAT 18 gives after = 382. The
                // payment record reads the balance before UpdateBalance runs, so its before and
                // after values are 500 and 382. Calling UpdateBalance first would store the
                // already reduced balance as the starting value.
                if (effectBalance == -1)
                {
                    double after = DB.getBalance(customer.ID) - (roundedCostAfterOverallDiscounts + roundedVatAfterOverallDiscounts);
                    // isDamaged of 1 records the payment transaction under the scrap goods return
                    // document type; anything else uses the plain goods return type.
                    if (isDamaged == 1)
                    {
                        DB.insertPaymentTransactionTable(customer.ID, DB.getBalance(customer.ID),
                        roundedCostAfterOverallDiscounts + roundedVatAfterOverallDiscounts,
                        -1, after,
                        OrderListId, 3, lbDocNo.Text.ToString(), visitbackorder == null ? 0 : visitbackorder.ID,command
                        , clsDB.DocumentTypesForPaymentTransaction.InvoiceSellScrapGoodsReturn);
                    }
                    else
                    {
                        DB.insertPaymentTransactionTable(customer.ID, DB.getBalance(customer.ID),
                            roundedCostAfterOverallDiscounts + roundedVatAfterOverallDiscounts,
                            -1, after,
                            OrderListId, 3, lbDocNo.Text.ToString(), visitbackorder == null ? 0 : visitbackorder.ID,command
                        , clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoodsReturn);
                    }

                    DB.UpdateBalance(customer.ID, roundedCostAfterOverallDiscounts + roundedVatAfterOverallDiscounts, "-",command);

                }
                if (visitbackorder != null)
                {
                    // The visit this back order belongs to is marked as having a sent back order,
                    // linked to OrderListId and closed with the note and the current time, in the
                    // same transaction.
                    visitbackorder.boolHasBorder = true;
                    visitbackorder.BOrderListID = OrderListId;
                    visitbackorder.BoolSent = true;
                    visitbackorder.Reason = GetNote();
                    visitbackorder.FinishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    DB.saveVisit(null, false, visitbackorder,command);
                }
                Application.DoEvents();

                // The commit comes before printing, so a printing failure cannot undo the saved
                // order. The connection is then closed and reopened so later reads start on a
                // fresh connection.
                if (command != null && command._base.Transaction != null)
                {
                    command._base.Transaction.Commit();
                    command.Dispose(false);
                }
                if (command != null)
                    command.Dispose(false);

                if (DB.sqlConnection.State == ConnectionState.Open)
                    DB.sqlConnection.Close();

                if (DB.sqlConnection.State == ConnectionState.Closed)
                    DB.sqlConnection.Open();

                // The printed page count decides how many document numbers are used. If printing
                // throws anywhere, or printing is off, one number is counted.
                if (Settings.AllowBackOrderPrinting)
                {
                    Printer prtm = new Printer();
                    try
                    {
                        Common.ProgressForm.SetValues("Yazdırılıyor", "...", 97);

                        prtm.SetPrinterToInvoice(DB, Common.GetInvoiceDesignFile(), OrderListId);
                        prtm.Prepare_ForPocketPc(false);

                        // Hot sales print to the invoice port, all other states to the order port.
                        if (Settings.OrderState == -1)
                            prtm.Print_ForPocketPc(Settings.InvoicePort, true);
                        else
                            prtm.Print_ForPocketPc(Settings.OrderPort, true);

                        DB.UpdateDocumentNumbers(prtm.PageCount, OrderListId, clsDB.MainOrderType.BackOrder);
                    }
                    catch
                    {
                        DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.BackOrder);
                    }
                }
                else
                {
                    DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.BackOrder);
                }
            }
            else if (Settings.OrderState == 1 && isSent != false)
            {
                try
                {
                    DB.UpdateDocumentNumbers(1, OrderListId, clsDB.MainOrderType.BackOrder);
                }
                catch { }
                Application.DoEvents();

                if (command != null && command._base.Transaction != null)
                {
                    command._base.Transaction.Commit();
                    command.Dispose(false);
                }

                if (command != null)
                    command.Dispose(false);

                if (DB.sqlConnection.State == ConnectionState.Open)
                    DB.sqlConnection.Close();

                if (DB.sqlConnection.State == ConnectionState.Closed)
                    DB.sqlConnection.Open();


            }
            else
            {
                // Plain saves, and sends in any other order state, only commit and reconnect;
                // every exception here is swallowed and the method still returns true.
                try
                {
                    Application.DoEvents();

                    if (command != null && command._base.Transaction != null)
                    {
                        command._base.Transaction.Commit();
                        command.Dispose(false);
                    }

                    if (command != null)
                        command.Dispose(false);

                    if (DB.sqlConnection.State == ConnectionState.Open)
                        DB.sqlConnection.Close();

                    if (DB.sqlConnection.State == ConnectionState.Closed)
                        DB.sqlConnection.Open();
                }
                catch { }
            }

            this.Enabled = true;
            Common.ProgressForm.Hide();

            return true;
        }

        #endregion SaveOrder

        /// <summary>
        /// Clears initialized so the form's data will be treated as not loaded.
        /// </summary>
        public void UnloadData()
        {
            this.initialized = false;
        }

        #region Form Events

        /// <summary>
        /// continueQuit lets the form close once without prompting and is reset so the next close
        /// prompts again.
        /// </summary>
        private void frmBackOrder_Closing(object sender, CancelEventArgs e)
        {
            initialized = false;

            if (continueQuit)
            {
                continueQuit = false;
                return;
            }
            // A finished send (ReturnSentWait 0) closes with OK; otherwise an empty cart closes
            // with Cancel without asking anything.
            if (ReturnSentWait == 0)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            else
            {
                if (dtLoaded == null || dtLoaded.Rows == null || dtLoaded.Rows.Count == 0)
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }

            // For hot sales the document number must be unique before any choice is offered; if it
            // exists, closing is cancelled and the form stays open.
            if (Settings.OrderState == -1 && !DB.IsDocumentNumberUnique(DocumentTypes.BackOrder, lbDocNo.Text, lbDocNo.Text, clsDB.OrderType.Hotsale))
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.ThisDocumentNoExists"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                e.Cancel = true;
                return;
            }
            else
            {
                frmEndOrder endOrder = new frmEndOrder();

                endOrder.label1.Text = Resource.Get("frmBackOrder.this.text");

                endOrder.rdSend.Text = Resource.Get("frmBackOrder.BackOrderSend");
                endOrder.rdSave.Text = Resource.Get("frmBackOrder.BackOrderSave");
                endOrder.rdDiscard.Text = Resource.Get("frmBackOrder.BackOrderDelete");
                endOrder.lblDiscard.Text = Resource.Get("frmBackOrder.BackOrderDeleteDescription");

                try
                {
                    // Cancelling the end-order dialog keeps this form open. The three options are
                    // tested separately, and the result of a plain save is not checked. A failed
                    // send cancels the close so the user can correct the cart.
                    if (Common.ShowDialog(endOrder) == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }

                    if (endOrder.rdDiscard.Checked)
                    {
                        emptyCart();
                        this.DialogResult = DialogResult.Cancel;
                    }
                    if (endOrder.rdSave.Checked)
                    {
                        saveOrder(false);
                        this.DialogResult = DialogResult.OK;
                    }
                    if (endOrder.rdSend.Checked)
                    {
                        if (saveOrder(true))
                        {
                            this.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
                finally
                {
                    // The end-order dialog is disposed whichever option was chosen or if a handler
                    // throws.
                    endOrder.Dispose();
                }
            }



        }

        #endregion Form Events

        #region Helpers

        /// <summary>
        /// Amounts are kept as integers scaled by 1,000,000, so "2500000" becomes 2.5. Both '.' and
        /// ',' in the result are then replaced by the culture's decimal separator.
        /// </summary>
        private String convertToYTL(String tl)
        {
            return (double.Parse(tl) / 1000000).ToString().Replace(".", culture.NumberFormat.NumberDecimalSeparator).Replace(",", culture.NumberFormat.NumberDecimalSeparator);
        }

        private String convertToYTL(long tl)
        {
            // Negative amounts are shown as "0" instead of being converted.
            if (tl < 0)
                return "0";

            return convertToYTL(tl.ToString());
        }

        #endregion Helpers

        #region Add New Item

        private void menuItem3_Click(object sender, EventArgs e)
        {
            if (!miAddProduct.Enabled)
                return;

            // An OrderLimitCount of 0 means no limit; otherwise adding stops once the number of
            // item-type rows reaches the limit.
            if (Settings.OrderLimitCount != 0 && dtLoaded.Select("TYPE='" + Convert.ToInt32(DetailType.Item) + "'").Length != 0 && dtLoaded.Select("TYPE='" + Convert.ToInt32(DetailType.Item) + "'").Length >= Settings.OrderLimitCount)
            {
                MessageBox.Show(Resource.Get("OrderLimitExceed"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            showAddCartPanel();
        }

        #region Add Cart

        /// <summary>
        /// The panel is rebuilt from the current product each time. The FixUnit filtering sets
        /// product.Unit1 to Unit5 to null for units outside the allowed list, which changes the
        /// product object itself.
        /// </summary>
        private void showAddCartPanel()
        {
            AmountIsChangingOnTextBox = false;
            String unitSetString = Settings.UnitSet;

            String allowedSalesUnits = product.AllowedSalesUnits;

            radioButton1.Visible = true;
            radioButton2.Visible = true;
            radioButton3.Visible = true;
            radioButton4.Visible = true;
            radioButton5.Visible = true;
            lblAmount.Visible = true;
            lblPrice.Visible = true;
            lblTotal.Visible = true;
            nudQuantity.Visible = true;
            txtAddCartTotalCost.Visible = true;

            radioButton1.Text = product.Unit1;
            radioButton2.Text = product.Unit2 + " (" + (product.Unit2X * 0.01).ToString() + ")";
            radioButton3.Text = product.Unit3 + " (" + (product.Unit3X * 0.01).ToString() + ")";
            radioButton4.Text = product.Unit4 + " (" + (product.Unit4X * 0.01).ToString() + ")";
            radioButton5.Text = product.Unit5 + " (" + (product.Unit5X * 0.01).ToString() + ")";

            if (Settings.FixUnit)
            {
                ArrayList arrList = new ArrayList();
                // The product's own allowed units take precedence over the global
                // Settings.UnitSet; entries that are not integers are skipped.
                if (allowedSalesUnits != null && allowedSalesUnits != "")
                {
                    string[] unitSet = allowedSalesUnits.Split(',');

                    foreach (string str in unitSet)
                    {
                        try
                        {
                            arrList.Add(int.Parse(str));
                        }
                        catch { }
                    }
                }
                else
                {
                    string[] unitSet = unitSetString.Split(',');

                    foreach (string str in unitSet)
                    {
                        try
                        {
                            arrList.Add(int.Parse(str));
                        }
                        catch { }
                    }
                }


                if (arrList != null && !arrList.Contains(1))
                {
                    product.Unit1 = null;
                }

                if (arrList != null && !arrList.Contains(2))
                {
                    product.Unit2 = null;
                }


                if (arrList != null && !arrList.Contains(3))
                {
                    product.Unit3 = null;
                }
                if (arrList != null && !arrList.Contains(4))
                {
                    product.Unit4 = null;
                }

                if (arrList != null && !arrList.Contains(5))
                {
                    product.Unit5 = null;
                }


            }

            // A unit with no name has no radio button, so it can never be selected.
            if (product.Unit1 == null || product.Unit1.Length == 0)
            {
                radioButton1.Visible = false;
            }
            if (product.Unit2 == null || product.Unit2.Length == 0)
            {
                radioButton2.Visible = false;
            }
            if (product.Unit3 == null || product.Unit3.Length == 0)
            {
                radioButton3.Visible = false;
            }
            if (product.Unit4 == null || product.Unit4.Length == 0)
            {
                radioButton4.Visible = false;
            }
            if (product.Unit5 == null || product.Unit5.Length == 0)
            {
                radioButton5.Visible = false;
            }

            // The default unit is used only if it exists for this product; otherwise unit 1 is
            // checked.
            if (Settings.DefaultUnitIndex == 2 && product.Unit2 != null && product.Unit2.Length != 0)
            {
                radioButton2.Checked = true;
            }
            else if (Settings.DefaultUnitIndex == 3 && product.Unit3 != null && product.Unit3.Length != 0)
            {
                radioButton3.Checked = true;
            }
            else if (Settings.DefaultUnitIndex == 4 && product.Unit4 != null && product.Unit4.Length != 0)
            {
                radioButton4.Checked = true;
            }
            else if (Settings.DefaultUnitIndex == 5 && product.Unit5 != null && product.Unit5.Length != 0)
            {
                radioButton5.Checked = true;
            }
            else
            {
                radioButton1.Checked = true;
            }

            pnAddCart.Visible = true;

            // Walks forward from a checked but hidden unit to the next one, so checking unit 1
            // when only unit 3 exists ends on unit 3. If unit 5 is reached and hidden, unit 1 is
            // checked and forced visible.
            if (radioButton1.Checked && !radioButton1.Visible)
            {
                radioButton2.Checked = true;
            }

            if (radioButton2.Checked && !radioButton2.Visible)
            {
                radioButton3.Checked = true;
            }

            if (radioButton3.Checked && !radioButton3.Visible)
            {
                radioButton4.Checked = true;
            }

            if (radioButton4.Checked && !radioButton4.Visible)
            {
                radioButton5.Checked = true;
            }

            if (radioButton5.Checked && !radioButton5.Visible)
            {
                radioButton1.Checked = true;
                this.radioButton1.Visible = true;
            }

            // A negative quota means no quota, and the quantity is capped at 10000 instead.
            if (product.Quota >= 0)
                nudQuantity.Maximum = product.Quota;
            else
                nudQuantity.Maximum = 10000;

            nudQuantity.Value = 0;
            txtQuantity.Text = "0";
            this.txtAddCartTotalCost.Text = "0";
            // Called directly so the price box shows the price of the unit chosen above.
            radioButton_CheckedChanged(null, null);

            pnAddCart.Left = 7;
            pnAddCart.Top = (int)Common.Round(26 * Common.multH);
            btnAddCart.Enabled = false;
            nudQuantity.Focus();
            this.txtCustomPriceFocused = false;

            btnAddCart.Enabled = true;
        }

        /// <summary>
        /// Unit multipliers are stored in hundredths, with unit 1 counting as 100. Example: Unit2X
        /// 1200 and Price 5000000 give 1200 * 5000000 / 100 = 60000000, shown as 60 by
        /// convertToYTL.
        /// </summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            long multiplyer = 100;
            if (radioButton2.Checked)
            {
                multiplyer = product.Unit2X;
            }
            else if (radioButton3.Checked)
            {
                multiplyer = product.Unit3X;
            }
            else if (radioButton4.Checked)
            {
                multiplyer = product.Unit4X;
            }
            else if (radioButton5.Checked)
            {
                multiplyer = product.Unit5X;
            }

            txtCustomPrice.Text = convertToYTL(multiplyer * product.Price / 100);

        }

        private void txtAmount_GotFocus(Object sender, EventArgs e)
        {
            this.txtQuantity.SelectionStart = 0;
            this.txtQuantity.SelectionLength = this.txtQuantity.Text.Length;
            this.txtCustomPriceFocused = false;
        }

        /// <summary>
        /// Treats both '.' and ',' as the culture's decimal separator before parsing, so a price
        /// typed with either separator is accepted.
        /// </summary>
        private string convertToDoubleString(String text)
        {
            return double.Parse(text.Replace(".", culture.NumberFormat.NumberDecimalSeparator).Replace(",", culture.NumberFormat.NumberDecimalSeparator)).ToString();
        }

        /// <summary>
        /// Returns true when the price parsed and the total was written. Any parse failure,
        /// including an empty price box (indexing the last character throws), shows a total of 0
        /// and returns false.
        /// </summary>
        private bool refreshAddCartPanelTotal()
        {
            bool hasError = false;

            try
            {
                String customPriceValue = this.txtCustomPrice.Text;
                // A trailing decimal separator is removed along with every other one, so "12,"
                // with ',' as the separator becomes "12". Characters other than digits, ',' and
                // '.' are then stripped.
                if (customPriceValue[customPriceValue.Length - 1] == culture.NumberFormat.NumberDecimalSeparator[0])
                {
                    customPriceValue = customPriceValue.Replace(culture.NumberFormat.NumberDecimalSeparator, "");
                }
                Regex regex = new Regex("[^0-9,.]*");
                customPriceValue = regex.Replace(customPriceValue, "");
                double price = double.Parse(convertToDoubleString(customPriceValue));

                double totalPrice = price * decimal.ToDouble(nudQuantity.Value);
                this.txtAddCartTotalCost.Text = totalPrice.ToString();

                hasError = true;
            }
            catch
            {
                this.txtAddCartTotalCost.Text = "0";
            }

            return hasError;
        }


        /// <summary>
        /// When the quantity box is hidden nothing is added, yet true is still returned.
        /// </summary>
        private bool AddCart()
        {
            if (nudQuantity.Visible)
            {
                if (!refreshAddCartPanelTotal())
                {
                    MessageBox.Show(Resource.Get("frmOrderGrid.enternumeric"));
                    return false;
                }

                if (nudQuantity.Value == 0)
                {
                    MessageBox.Show(Resource.Get("frmOrderGrid.enteramount"));
                    return false;
                }

                addProduct();
            }

            return true;
        }


        /// <summary>
        /// Returns 0 when no unit radio button is checked.
        /// </summary>
        private int getSelectedUnitIndex()
        {
            int unitIndex = 0;
            if (radioButton1.Checked)
            {
                unitIndex = 1;
            }
            else if (radioButton2.Checked)
            {
                unitIndex = 2;
            }
            else if (radioButton3.Checked)
            {
                unitIndex = 3;
            }
            else if (radioButton4.Checked)
            {
                unitIndex = 4;
            }
            else if (radioButton5.Checked)
            {
                unitIndex = 5;
            }
            return unitIndex;
        }

        private void setUnitInfo(DataRow row)
        {
            setUnitInfo(row, this.product);
        }

        /// <summary>
        /// Unit 1 always has a factor of 1. The other units store their hundredths as a factor, so
        /// Unit2X 1200 becomes 12. With no radio button checked, only UNIT_ID is written.
        /// </summary>
        private void setUnitInfo(DataRow row, clsProduct product)
        {
            row["UNIT_ID"] = product.UnitID;

            if (radioButton1.Checked)
            {
                row["UNIT_INDEX"] = 1;
                row["UNIT_NAME"] = product.Unit1;
                row["UNITX"] = 1;
            }
            else if (radioButton2.Checked)
            {
                row["UNIT_INDEX"] = 2;
                row["UNIT_NAME"] = product.Unit2;
                row["UNITX"] = product.Unit2X * 0.01;
            }
            else if (radioButton3.Checked)
            {
                row["UNIT_INDEX"] = 3;
                row["UNIT_NAME"] = product.Unit3;
                row["UNITX"] = product.Unit3X * 0.01;
            }
            else if (radioButton4.Checked)
            {
                row["UNIT_INDEX"] = 4;
                row["UNIT_NAME"] = product.Unit4;
                row["UNITX"] = product.Unit4X * 0.01;
            }
            else if (radioButton5.Checked)
            {
                row["UNIT_INDEX"] = 5;
                row["UNIT_NAME"] = product.Unit5;
                row["UNITX"] = product.Unit5X * 0.01;
            }
        }

        /// <summary>
        /// Verilen ürün sipariş satırlarına ekleniyor.
        /// </summary>
        private void addProduct()
        {
            // An existing row for the same product and unit is updated in place, replacing its
            // quantity and price. Campaigns are then flagged to be applied again.
            bool addNewRow = false;
            DetailType itemType = DetailType.Item;

            DataRow row = findProductUnitRow(itemType, product.ID, getSelectedUnitIndex());

            if (row == null)
            {
                addNewRow = true;
                row = dtLoaded.NewRow();
            }
            else
            {
                CampaignMustBeReapplied = true;
            }

            //Ürün sipariş tablosunun satırı üzerinde değişiklik yapıyorum
            row.BeginEdit();
            row["TYPE"] = (int)itemType;
            row["TYPE_NAME"] = getDetailTypeName((DetailType)row["TYPE"]);
            row["ID"] = product.ID;
            row["GROUP_ID"] = product.GroupID;
            row["NAME"] = product.Name;
            row["CODE"] = product.ExtCode;
            row["PROMOTION_FROM_PRODUCT_ID"] = System.DBNull.Value;

            // Only row types below 20 take the entered price; higher types are added at zero
            // price.
            if ((int)itemType < 20)
            {
                row["PRICE"] = convertToDouble(this.txtCustomPrice.Text);
            }
            else
            {
                row["PRICE"] = 0.00;
            }
            row["QUANTITY"] = decimal.ToDouble(nudQuantity.Value);

            setUnitInfo(row);

            row["PAYTERM"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
            row["PAYTERM_NAME"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["NAME"];
            // Scales the payment term's stored integers into fractions: TERMEFFECTPER 150 becomes
            // 0.0015, and VatPer 1800 becomes a VAT_PER of 0.18.
            row["PAYTERM_EFFECT_PER"] = 0.00001 * ((int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["TERMEFFECTPER"]);

            // Display text joining the quantity and the unit name, for example a quantity of 3
            // followed directly by the unit's name.
            row["AMOUNT"] = ((double)row["QUANTITY"]).ToString() + row["UNIT_NAME"];

            row["VAT_PER"] = product.VatPer / 10000.0d;

            row.EndEdit();

            if (addNewRow)
            {
                // New rows go in before the first row of type 12 or 13, so those rows stay after
                // the product rows; if none exist, the row is appended.
                DataRow[] orderCampaignrows = dtLoaded.Select("TYPE IN (12, 13)");
                if (orderCampaignrows == null || orderCampaignrows.Length == 0)
                {
                    dtLoaded.Rows.Add(row);
                }
                else
                {
                    int insertedRowIndex = dtLoaded.Rows.IndexOf(orderCampaignrows[0]);
                    dtLoaded.Rows.InsertAt(row, insertedRowIndex);
                }
            }
            else
            {
                // Updated rows have their discounts recalculated here; new rows skip this step.
                updateDiscounts(row);
            }

            // Refreshes the totals for the product just added or changed.
            refreshProductAndTotals(product.ID);
        }

        #endregion

        #endregion

    }
}
