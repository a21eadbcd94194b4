/*
 * Menu, grid and focus handlers for a return form that works on two tables: dtProducts, the
 * product list, and dtLoaded, the cart. miPrinting_Click cancels the invoice identified by
 * OrderListId and saves a new document in the same database command and transaction. In invoice
 * mode it then writes stock and payment entries, commits and prints. The other handlers remove or
 * locate cart rows, open the discount panel, switch product-grid columns and refilter the product
 * list. These handlers share the cart state: selectedCartRow, product, LoadedData and lbDocNo.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Linq;
using System.Collections.Generic;
using bravaNia.SqlCommon;
using bravaNia.DTO;
using bravaNia.Utils;
using bravaNia.DB;
using bravaNia;

namespace bravaNia.src.GUI
{
	public partial class frmBackOrder : System.Windows.Forms.Form
	{
        #region Functions
        /// <summary>
        /// Every exit after e1 is created either rolls back or commits the transaction, and then
        /// disposes e1 with false. The cancel, the save, the visit record, the stock and payment
        /// writes and the balance update all run on the one command e1, so they are committed
        /// together. The printout and the document-number update run only after the commit.
        /// </summary>
        public void miPrinting_Click(object sender, System.EventArgs e)
        {
            bravaNia.SqlCommon.SqlCommonCommand e1 = null;
            try //iade sinyali gittikten sonra beklemeye alındı bu yüzden iptal faturasını yazdıran kaydederken aynı saniyede başlayan transaction hatası aldım. bu yüzden iade bittikten sonra transaction'ı oluşturuyorum.
            {
                // The command and its transaction are created here, before the cancel and save
                // steps, because the same command e1 is passed to every database step below. A
                // failure to create it is swallowed and the method returns without changing data.
                e1 = this.DB.sqlConnection.CreateCommand(true);
            }
            catch
            {
            }
            // If creating the command threw, e1 is still null and the handler stops before any
            // prompt or database change.
            if (e1 == null)
            {
                return;
            }
            // Document type 6 is tested here. If its current number has passed its end number, no
            // new document can be numbered, so the transaction is rolled back and the handler
            // stops.
            if (DB.GetDocumentCurrentNo(6) > DB.GetDocumentCurrentEndNo(6))
            {
                MessageBox.Show(Resource.Get("frmBackOrder.DocumentNoReachedLimit"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                e1._base.Transaction.Rollback();
                e1.Dispose(false);
                return;
            }
            // Both dates are cut to their date part by a round trip through the short date string,
            // so only whole days count. An order dated yesterday gives -1 and is refused; an order
            // dated today gives 0 and goes on.
            DateTime d1 = Convert.ToDateTime(orderdate);
            DateTime d2 = Convert.ToDateTime(d1.ToShortDateString());
            int dateTimeControl = (d2.Subtract(Convert.ToDateTime(DateTime.Now.ToShortDateString())).Days);
            if(dateTimeControl <= -1)
            {
                MessageBox.Show(Resource.Get("frmBackOrder.CantCancelInvoiceBeforeToday"));
                e1._base.Transaction.Rollback();
                e1.Dispose(false);
            }
            else
            {
                // The # in the prompt is replaced by the current document number. Any answer other
                // than Yes takes the Rollback branch at the end.
                if (MessageBox.Show(Resource.Get("frmBackOrder.CancelInvoiceAndPrint").Replace("#", lbDocNo.Text), Resource.Get("frmBackOrder.CancelInvoiceAndPrintCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Only the first row of the type table is read. With no rows, nothing has been
                    // written yet, so the handler rolls back and stops.
                    dtBackOrderType = getBackOrderTypeTable();
                    if (dtBackOrderType.Rows.Count == 0)
                    {
                        e1._base.Transaction.Rollback();
                        e1.Dispose(false);
                        return;
                    }

                    // The (int) casts unbox the values directly, so these columns must hold Int32
                    // values. Another numeric type throws an InvalidCastException here.
                    this.warehouseType = (int)dtBackOrderType.Rows[0]["WarehouseTypeId"];
                    this.isDamaged = (int)dtBackOrderType.Rows[0]["IsDamaged"];
                    this.orderTypeId = (int)dtBackOrderType.Rows[0]["OrderTypeId"];
                    this.invoiceTypeId = (int)dtBackOrderType.Rows[0]["InvoiceTypeId"];
                    this.vanStockMultiply = (int)dtBackOrderType.Rows[0]["vanStockMultiply"];
                    this.effectBalance = (int)dtBackOrderType.Rows[0]["EffectBalance"];

                    // The third argument is true for any negative effectBalance. The payment block
                    // below runs only when effectBalance is exactly -1.
                    DB.cancelInvoice(int.Parse(OrderListId.ToString()), true, this.effectBalance < 0, bravaNia.DB.clsDB.ActionType.BackOrder, e1);

                    ReturnSentWait = 0;
                    // The label takes the next type-6 number as prefix + current number + postfix.
                    // For example, prefix "A", number 15 and an empty postfix give "A15". Later
                    // stock and payment rows and the printout use this text.
                    lbDocNo.Text = (DB.GetDocumentPrePostFix(6, "Prefix")).ToString() + (DB.GetDocumentCurrentNo(6)) + (DB.GetDocumentPrePostFix(6, "Postfix")).ToString();
                    // The cancelled order's id is kept so that InsertVisit can link it to the id
                    // that saveOrder returns. OrderListId is set to 0 before the save runs.
                    int tmpLastOrderListId = OrderListId;
                    OrderListId = 0;

                    int returnOrderListId = 0;
                    Common.PushCursor(Cursors.WaitCursor);

                    // OrderState -1 saves the document as a Hotsale order; any other value saves
                    // it as a ColdSale order.
                    if (bravaNia.Utils.Settings.OrderState == -1)
                    {
                        returnOrderListId = DB.saveOrder(this, bravaNia.DB.clsDB.OrderType.Hotsale, isDamaged, this.warehouseType, orderTypeId, invoiceTypeId, e1);
                    }

                    else
                    {
                        returnOrderListId = DB.saveOrder(this, bravaNia.DB.clsDB.OrderType.ColdSale, isDamaged, this.warehouseType, orderTypeId, invoiceTypeId, e1);
                    }

                    DB.InsertVisit(tmpLastOrderListId, returnOrderListId, true, e1);
                    Common.PopCursor();

                    if (bravaNia.Utils.Settings.OrderState == -1) // invoice
                    {
                        // Each cart row of type 1, 20 or 21 moves stock; rows of every other type
                        // are skipped.
                        for (int i = 0; i < dtLoaded.Rows.Count; i++)
                        {
                            DataRow dtRow = dtLoaded.Rows[i];

                            int rowType = int.Parse(dtRow["TYPE"].ToString());
                            if (!(rowType == 1 || rowType == 20 || rowType == 21)) continue;


                            if (vanStockMultiply != 0)
                            {
                                // vanStockMultiply 1 adds the quantity and any other nonzero value
                                // subtracts it. MULTIPLIED_QUANTITY must hold a boxed double, and
                                // the cast truncates it, so 2.7 becomes 2.
                                DB.decrementStock(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], vanStockMultiply == 1 ? "+" : "-", e1);

                                // Warehouse types 21 and 22 each write a pair of stock rows: one
                                // with direction -1 and code 1, and one with direction +1 and code
                                // 11 or 12. Any other warehouse type writes a single +1 row that
                                // carries the warehouse type itself.
                                if (warehouseType == 21)
                                {
                                    DB.insertStockTransactionTable(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], -1, this.OrderListId,
                     5, lbDocNo.Text.ToString(), orderdate, 1, visitbackorder == null ? 0 : visitbackorder.ID, e1);
                                    DB.insertStockTransactionTable(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], 1, this.OrderListId,
                      5, lbDocNo.Text.ToString(), orderdate, 11, visitbackorder == null ? 0 : visitbackorder.ID, e1);
                                }
                                else if (warehouseType == 22)
                                {
                                    DB.insertStockTransactionTable(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], -1, this.OrderListId,
                       5, lbDocNo.Text.ToString(), orderdate, 1, visitbackorder == null ? 0 : visitbackorder.ID, e1);
                                    DB.insertStockTransactionTable(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], 1, this.OrderListId,
                       5, lbDocNo.Text.ToString(), orderdate, 12, visitbackorder == null ? 0 : visitbackorder.ID, e1);
                                }
                                else
                                {
                                    DB.insertStockTransactionTable(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], 1, this.OrderListId,
                         5, lbDocNo.Text.ToString(), orderdate, warehouseType, visitbackorder == null ? 0 : visitbackorder.ID, e1);
                                }
                            }
                            else
                            {
                                // When vanStockMultiply is 0 the van stock is left unchanged, but
                                // a single +1 stock transaction row is still written.
                                DB.insertStockTransactionTable(int.Parse(dtRow["ID"].ToString()), (int)(double)dtRow["MULTIPLIED_QUANTITY"], 1, this.OrderListId,
                    5, lbDocNo.Text.ToString(), orderdate, warehouseType, visitbackorder == null ? 0 : visitbackorder.ID, e1);
                            }
                        }                        

                        if (effectBalance == -1)
                        {
                            double tmpBalance = 0.0;
                            // The balance stored with the payment row is the current balance minus
                            // the rounded total. For example, a balance of 500 with a cost of 100
                            // and VAT of 18 gives 382. UpdateBalance below subtracts the same 118.
                            tmpBalance = DB.getBalance(this.customer.ID) - (this.roundedCostAfterOverallDiscounts + this.roundedVatAfterOverallDiscounts);

                            // Both calls post the same amounts; only the document type differs,
                            // chosen by whether the return is marked damaged.
                            if (isDamaged == 1)
                            {
                                DB.insertPaymentTransactionTable(this.customer.ID, DB.getBalance(this.customer.ID), this.roundedCostAfterOverallDiscounts + this.roundedVatAfterOverallDiscounts,
                                     -1, tmpBalance, OrderListId, 3, lbDocNo.Text.ToString(), visitbackorder == null ? 0 : visitbackorder.ID, e1, bravaNia.DB.clsDB.DocumentTypesForPaymentTransaction.InvoiceSellScrapGoodsReturn);
                            }
                            else
                            {
                                DB.insertPaymentTransactionTable(this.customer.ID, DB.getBalance(this.customer.ID), this.roundedCostAfterOverallDiscounts + this.roundedVatAfterOverallDiscounts,
                                    -1, tmpBalance, OrderListId, 3, lbDocNo.Text.ToString(), visitbackorder == null ? 0 : visitbackorder.ID, e1, bravaNia.DB.clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoodsReturn);
                            }
                            
                            DB.UpdateBalance(this.customer.ID, this.roundedCostAfterOverallDiscounts + this.roundedVatAfterOverallDiscounts, "-", e1);
                        }
                        Application.DoEvents();
                        // Commit transaction delivered by motive for saveInvoice...
                        if (!object.ReferenceEquals(e1._base.Transaction, null))
                        {
                            e1._base.Transaction.Commit();
                            e1.Dispose(false);
                        }


                        if (e1 != null)
                            e1.Dispose(false);

                        Application.DoEvents();

                        // After the commit the connection is closed and then opened again, so the
                        // printer and UpdateDocumentNumbers run on a fresh open connection outside
                        // the transaction.
                        if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                        {
                            DB.sqlConnection.Close();
                        }
                        if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                        {
                            DB.sqlConnection.Open(); ;
                        }
                        //invoke printing
                        try
                        {
                                bravaNia.Utils.Printer printer = new bravaNia.Utils.Printer();

                                // The printout is built from the newly saved document,
                                // returnOrderListId, and not from the cancelled one.
                                printer.SetPrinterToInvoice(this.DB, Common.GetInvoiceDesignFile(), returnOrderListId);
                                printer.Prepare_ForPocketPc(false);

                                if (bravaNia.Utils.Settings.OrderState == -1)
                                {
                                    printer.Print_ForPocketPc(bravaNia.Utils.Settings.InvoicePort, true);
                                }
                                else
                                {
                                    printer.Print_ForPocketPc(bravaNia.Utils.Settings.OrderPort, true);
                                }

                            // The document counter advances by the number of printed pages. If
                            // printing throws, the catch advances it by 1 instead, and any error
                            // from that call is ignored.
                            DB.UpdateDocumentNumbers(printer.PageCount, returnOrderListId, bravaNia.DB.clsDB.MainOrderType.BackOrder);
                        }
                        catch
                        {
                            try
                            {
                                DB.UpdateDocumentNumbers(1, returnOrderListId, bravaNia.DB.clsDB.MainOrderType.BackOrder);
                            }
                            catch { }
                        }

                        // continueQuit is set to true, and setting DialogResult closes the form
                        // when it is shown modally, which returns Ignore to the caller.
                        continueQuit = true;
                        this.DialogResult = DialogResult.Ignore;
                    }
                    else
                    {
                        // Outside invoice mode the cancel and the save are committed with no
                        // stock, balance or print step.
                        if (!object.ReferenceEquals(e1._base.Transaction, null))
                        {
                            e1._base.Transaction.Commit();
                        }
                        e1.Dispose(false);
                    }
                }
                else
                {
                    e1._base.Transaction.Rollback();
                    e1.Dispose(false);
                }
            }
        }
        /// <summary>
        /// Prints the document for the current OrderListId again after a Yes. Nothing is written to
        /// the database, and any printing error is ignored.
        /// </summary>
        private void miPrintInvoice_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show(bravaNia.Utils.Resource.Get("frmBackOrder.PrintQuestion").Replace("#", lbDocNo.Text), bravaNia.Utils.Resource.Get("frmBackOrder.PrintCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    bravaNia.Utils.Printer printer = new bravaNia.Utils.Printer();

                    printer.SetPrinterToInvoice(this.DB, Common.GetInvoiceDesignFile(), OrderListId);
                    printer.Prepare_ForPocketPc(false);

                    if (bravaNia.Utils.Settings.OrderState == -1)
                    {
                        printer.Print_ForPocketPc(bravaNia.Utils.Settings.InvoicePort, true);
                    }
                    else
                    {
                        printer.Print_ForPocketPc(bravaNia.Utils.Settings.OrderPort, true);
                    }
                }
                catch
                {
                }
            }
        }
        private void miCalc_Click(object sender, System.EventArgs e)
        {
            bravaNia.Utils.Shell.Calc();
        }
        /// <summary>
        /// The gridhandler field first drives the automatic column sizing of dgProducts. It is then
        /// replaced, so it ends up holding the cart grid's handler.
        /// </summary>
        private void frmBackOrder_Load(object sender, System.EventArgs e)
        {
            continueQuit = false;

            this.gridhandler = new bravaNia.Utils.GridHandler(dgProducts, bravaNia.Utils.GridHandler.GridType.None);

            doautosize ds = new doautosize(this.gridhandler.AutoSizeCol);
            // The sizing delegate runs through Invoke on dgProducts, so it runs on the grid's UI
            // thread.
            dgProducts.Invoke(ds);

            this.gridhandler = new bravaNia.Utils.GridHandler(dgLoaded, bravaNia.Utils.GridHandler.GridType.Cart);



            // In invoice mode a stored CurrentDocumentNo of "1" for document type 6 keeps the form
            // disabled until the warning is acknowledged.
            if (!object.ReferenceEquals(DB, null) && bravaNia.Utils.Settings.OrderState == -1)
            {
                DataTable control = DB.getDataTable("select CurrentDocumentNo from tblDocumentSettings WHERE ID=6");


                if (DB.NotNull(control) && DB.NotNull(control.Rows) && control.Rows[0][0].ToString() == "1")
                {

                    this.Enabled = false;
                    if (MessageBox.Show(Resource.Get("WarningDocumentNo"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                    {
                        this.Enabled = true;
                    }




                }


            }

            dgProducts.Invalidate();
            dgLoaded.Invalidate();
        }
        /// <summary>
        /// Filter removes every cart row with the selected product's ID, which can be several rows.
        /// The product row, its promotions and the totals are then refreshed, and the campaign is
        /// flagged to be applied again.
        /// </summary>
        private void miRemoveFromCart_Click(object sender, System.EventArgs e)
        {
            DataRow[] dtRows = dtLoaded.Select("ID = " + product.ID);

            if (dtRows != null && dtRows.Length > 0)
            {
                for (int i = 0; i < dtRows.Length; ++i)
                {
                    this.dtLoaded.Rows.Remove(dtRows[i]);
                }

                refreshProduct(product.ID);
                removeRelatedPromotions(product.ID);
                refreshTotals();


                CampaignMustBeReapplied = true;
            }
        }
        /// <summary>
        /// Selects the first cart row for the current product and switches the tab control to index
        /// 2. Nothing happens when the product is not in the cart.
        /// </summary>
        private void miShowInCart_Click(object sender, System.EventArgs e)
        {
            DataRow[] dtRows = dtLoaded.Select("ID = " + product.ID);

            if (dtRows != null && dtRows.Length > 0)
            {

                int index = this.findCartGridColumnIndex("NAME");

                if (this.dgLoaded.TableStyles[0].GridColumnStyles[index].Width == 0)
                    index = this.findCartGridColumnIndex("CODE");

                int rInd = this.dtLoaded.Rows.IndexOf(dtRows[0]);

                selectCartRow(rInd);

                tabControl1.SelectedIndex = 2;
            }
        }
        /// <summary>
        /// Rows of TYPE 20 or above get no salesman discount. Otherwise the stored discount for the
        /// row's product, unit and payment term is looked up and truncated to an int, so 12.5
        /// becomes 12. The panel opens with 0 when no discount row exists. Errors, such as
        /// selectedCartRow being out of range, are ignored.
        /// </summary>
        private void miSalesmanDiscount_Click(object sender, System.EventArgs e)
        {
            try
            {
                int discount = 0;

                int type = (int)dtLoaded.Rows[selectedCartRow]["TYPE"];
                if (type >= 20)
                    return;

                int id = (int)dtLoaded.Rows[selectedCartRow]["ID"];
                int unitId = (int)dtLoaded.Rows[selectedCartRow]["UNIT_INDEX"];
                int paytermId = (int)dtLoaded.Rows[selectedCartRow]["PAYTERM"];

                DataRow dtRow = this.findProductUnitRow(bravaNia.DB.DetailType.SalesmanDiscountOveritem, id, unitId, paytermId);

                if (dtRow != null)
                {
                    discount = (int)(double)dtRow["DISCOUNT_PER"];
                }

                showDiscountPanel(id, unitId, paytermId, discount);
            }
            catch { }
        }
        /// <summary>
        /// A MouseUp that arrives without a MouseDown before it is first handled as a MouseDown.
        /// The flag is then cleared for the next click.
        /// </summary>
        private void dgLoaded_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!mouseDownBeforeMouseUp)
                dgLoaded_MouseDown(sender, e);
            mouseDownBeforeMouseUp = false;

            try
            {
                if (e == null)
                {
                    return;
                }

                DataGrid.HitTestInfo hitInfo = dgLoaded.HitTest(e.X, e.Y);

                // Only a hit on a cell whose row is inside the current view is handled. Row
                // numbers index DefaultView, so they follow any sort or filter.
                if ((hitInfo.Type == DataGrid.HitTestType.Cell) && hitInfo.Row >= 0 && hitInfo.Row < this.dtLoaded.DefaultView.Count)
                {
                    // For rows whose TYPE is not 1, no context menu is shown and the product view
                    // option is turned off.
                    if (this.dtLoaded.DefaultView[hitInfo.Row]["TYPE"] == null || Convert.ToInt32(this.dtLoaded.DefaultView[hitInfo.Row]["TYPE"]) != 1)
                    {
                        // disable options for special products
                        cbPayTerms.Enabled = cbPayTerms.Enabled && bravaNia.Utils.Settings.UpdatingDefaultPaymentPlan;
                        miSalesmanDiscount.Enabled = miSalesmanDiscount.Enabled && bravaNia.Utils.Settings.InvoiceSellGoodsReturnExtraDiscount;
                        miOverallDiscount.Enabled = miOverallDiscount.Enabled && bravaNia.Utils.Settings.InvoiceSellGoodsReturnExtraDiscount;
                        miShowProduct.Enabled = false;
                    }
                    else
                    {
                        // For TYPE 1 rows the same limits apply only when LoadedData is false. The
                        // context menu then opens at the click point.
                        if (!LoadedData)
                        {
                            cbPayTerms.Enabled = cbPayTerms.Enabled && bravaNia.Utils.Settings.UpdatingDefaultPaymentPlan;
                            miSalesmanDiscount.Enabled = miSalesmanDiscount.Enabled && bravaNia.Utils.Settings.InvoiceSellGoodsReturnExtraDiscount;
                            miOverallDiscount.Enabled = miOverallDiscount.Enabled && bravaNia.Utils.Settings.InvoiceSellGoodsReturnExtraDiscount;
                        }


                        miShowProduct.Enabled = true;
                        mnCart.Show(dgLoaded, new Point(e.X, e.Y));
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Clears the barcode box and gives it focus. It runs when the first tab page gets focus
        /// and when tab 0 is selected.
        /// </summary>
        private void SelectTxtBarcode()
        {
            this.txtBarcode.Focus();
            this.txtBarcode.Text = "";
        }
        private void tabPage1_GotFocus(object sender, System.EventArgs e)
        {
            SelectTxtBarcode();
        }
        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.tabControl1.SelectedIndex == 0)
            {
                SelectTxtBarcode();
            }
        }
        /// <summary>
        /// All product rows are unselected first, so that only the product of the selected cart row
        /// is shown as selected.
        /// </summary>
        private void miShowProduct_Click(object sender, System.EventArgs e)
        {
            try
            {
                for (int i = 0; i < dtProducts.Rows.Count; ++i)
                {
                    dgProducts.UnSelect(i);
                }

                showProductInList((int)dtLoaded.Rows[selectedCartRow]["ID"]);
            }
            catch { }
        }
        /// <summary>
        /// The search text is reset and the filter reapplied before the group combo is rebuilt.
        /// Brand index 0 loads groups without a brand filter; any other index limits them to the
        /// selected brand's value.
        /// </summary>
        private void cbProductBrand_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            txtSearch.Text = defaultSearchText;
            updateFilter();

            if (cbProductBrand.SelectedIndex == 0)
            {
                populateProductGroupCombo(0);
                return;
            }
            populateProductGroupCombo(0, Convert.ToInt32(cbProductBrand.SelectedValue));
        }
        /// <summary>
        /// The box is cleared on focus and the soft input panel is shown. Setting Text also fires
        /// TextChanged, which runs updateFilter.
        /// </summary>
        private void txtSearch_GotFocus(object sender, System.EventArgs e)
        {
            this.txtSearch.Text = "";
            bravaNia.Utils.Common.ShowInputPanel();
        }
        private void txtSearch_LostFocus(object sender, System.EventArgs e)
        {
            // An empty box gets its placeholder text back, which again runs updateFilter, and the
            // input panel is hidden.
            if (this.txtSearch.Text == "")
                this.txtSearch.Text = " Ara";
            bravaNia.Utils.Common.HideInputPanel();
        }
        private void txtSearch_TextChanged(object sender, System.EventArgs e)
        {
            updateFilter();
        }
        /// <summary>
        /// Shows both the code and the name column at their set widths, and checks only this menu
        /// item of the three.
        /// </summary>
        private void miProductNamesAndCodes_Click(object sender, System.EventArgs e)
        {
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = ExtCodeColumnWidth;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = NameColumnWidth;

            miCodes.Checked = false;
            miProductNames.Checked = false;
            miProductNamesAndCodes.Checked = true;
        }
        /// <summary>
        /// Sets the code column width to -1 and keeps the name column. If the current cell was in
        /// the code column, it moves to the name column in the same row.
        /// </summary>
        private void miProductNames_Click(object sender, System.EventArgs e)
        {
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = NameColumnWidth;

            miCodes.Checked = false;
            miProductNames.Checked = true;
            miProductNamesAndCodes.Checked = false;

            DataGridCell tmpCell = dgProducts.CurrentCell;
            if (tmpCell.ColumnNumber == findProductGridColumnIndex("CODE"))
                dgProducts.CurrentCell = new DataGridCell(dgProducts.CurrentCell.RowNumber, findProductGridColumnIndex("NAME"));
        }
        /// <summary>
        /// Sets the name column width to -1 and keeps the code column. If the current cell was in
        /// the name column, it moves to the code column in the same row.
        /// </summary>
        private void miCodes_Click(object sender, System.EventArgs e)
        {
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = ExtCodeColumnWidth;

            miCodes.Checked = true;
            miProductNames.Checked = false;
            miProductNamesAndCodes.Checked = false;

            DataGridCell tmpCell = dgProducts.CurrentCell;
            if (tmpCell.ColumnNumber == findProductGridColumnIndex("NAME"))
                dgProducts.CurrentCell = new DataGridCell(dgProducts.CurrentCell.RowNumber, findProductGridColumnIndex("CODE"));
        }
        /// <summary>
        /// Toggles the favourites check and refilters the product list at once.
        /// </summary>
        private void miFavoriteProducts_Click(object sender, System.EventArgs e)
        {
            miFavoriteProducts.Checked = !miFavoriteProducts.Checked;
            updateFilter();
        }
        private void menuItem2_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Tells RefreshTotalInColumn whether it runs during loading. The value is passed on to
        /// CalculateNumbers, and NotOnLoad also detaches the cart grid's data source first.
        /// </summary>
        private enum FormIsOnLoadOrNot
        {
            OnLoad,
            NotOnLoad
        }
        /// <summary>
        /// UNIT is matched against UNIT1XNAME to UNIT5XNAME in that order, and the first match
        /// gives the multiplier. For example, a match on UNIT2XNAME with UNIT2X 12, PRICE 2.5 and
        /// AMOUNT 3 sets TOTAL to 90. If no name matches, TOTAL is left unchanged. The method needs
        /// a valid CurrentRowIndex in the product grid.
        /// </summary>
        private void RefreshTotalInColumn(FormIsOnLoadOrNot formisonloadornot)
        {
            if (dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT"].ToString() ==
                    dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT1XNAME"].ToString())
            {
                dtProducts.DefaultView[dgProducts.CurrentRowIndex]["TOTAL"] =
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT1X"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["PRICE"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["AMOUNT"].ToString());
            }
            else if (dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT"].ToString() ==
                    dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT2XNAME"].ToString())
            {
                dtProducts.DefaultView[dgProducts.CurrentRowIndex]["TOTAL"] =
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT2X"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["PRICE"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["AMOUNT"].ToString());
            }
            else if (dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT"].ToString() ==
                    dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT3XNAME"].ToString())
            {
                dtProducts.DefaultView[dgProducts.CurrentRowIndex]["TOTAL"] =
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT3X"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["PRICE"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["AMOUNT"].ToString());
            }
            else if (dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT"].ToString() ==
                    dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT4XNAME"].ToString())
            {
                dtProducts.DefaultView[dgProducts.CurrentRowIndex]["TOTAL"] =
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT4X"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["PRICE"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["AMOUNT"].ToString());
            }
            else if (dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT"].ToString() ==
                    dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT5XNAME"].ToString())
            {
                // UNIT5X is parsed with Convert.ToInt32 rather than ParseDouble, so it must hold a
                // whole-number string or the method throws.
                dtProducts.DefaultView[dgProducts.CurrentRowIndex]["TOTAL"] =
                        Convert.ToInt32(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["UNIT5X"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["PRICE"].ToString()) *
                        bravaNia.Utils.Common.ParseDouble(dtProducts.DefaultView[dgProducts.CurrentRowIndex]["AMOUNT"].ToString());
            }

            if (formisonloadornot == frmBackOrder.FormIsOnLoadOrNot.NotOnLoad)
            {
                dgLoaded.DataSource = null;
            }

            CalculateNumbers(formisonloadornot);
            // The product grid is redrawn through Invoke, so invalidateProducts runs on the form's
            // UI thread.
            this.Invoke(new System.EventHandler(invalidateProducts));
        }
        #endregion Functions
    }
}
