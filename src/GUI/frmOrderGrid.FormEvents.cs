/*
 * Runs the order grid form's lifecycle and menu events. Closing is a chain of gates: each can
 * cancel the close with e.Cancel. In order, the gates save in-store stock and price entries, check
 * campaigns, the document number and allocations, then route the order through the end-order
 * dialog to discard, save or send. Loading rebuilds the product and cart grid handlers and can
 * warn about the document number setting. The discount menus feed btnDiscount_Click, which writes
 * discount rows into dtCart, and they set CampaignMustBeReapplied, which the closing gate reads.
 * Tab switches recompute and show totals, risk and warnings.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

using bravaNia.DB;
using bravaNia.Utils;
using bravaNia.DTO;
using bravaNia.src.Utils;
using bravaNia.src.GUI;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : Form
    {
        #region Form events

        void frmOrderGrid_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The outer try has only a finally, so the cleanup below runs on every return path,
            // including the early returns and any exception.
            try
            {

            // A set continueQuit flag is consumed here and lets the close go ahead at once with no
            // checks and no DialogResult change; resetting it keeps the shortcut from applying
            // twice.
            if (continueQuit)
            {
                continueQuit = false;
                return;
            }

            // When ReturnSentWait is zero the form closes with OK and skips every check below,
            // including the in-store save.
            if (ReturnSentWait == 0)
            {
                this.DialogResult = DialogResult.OK;
                return;
            }

            // In-store data is saved at most once per form: after a successful save the flag stays
            // true, so a later close attempt after a cancelled one skips this block.
            if (!HasInstoreDataEntered)
            {
                DataTable dtInstore = null;
                DataTable dtInstoreDetail = null;
                // With OrderInstoreMandatory on, a single product row whose I_STOCK is blank or
                // not above zero blocks the close, so every row needs positive stock. DBNull
                // converts to an empty string, so the empty-text test also catches DBNull values.
                for (int i = 0; i < dtProducts.Rows.Count; i++)
                {
                    if (dtProducts.Rows[i]["I_STOCK"] == null || dtProducts.Rows[i]["I_STOCK"].ToString() == "" || Convert.ToDecimal(dtProducts.Rows[i]["I_STOCK"].ToString()) <= 0)
                    {
                        if (Settings.OrderInstoreMandatory)
                        {
                            MessageBox.Show(Resource.Get("frmOrderGrid.OrderInstoreMandatory"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            e.Cancel = true;
                            return;
                        }
                    }
                }

                // Collects each row that has positive stock or positive price. For example,
                // I_STOCK "0" with I_PRICE "2.5" is still saved. Both tables are created only on
                // the first match, so when no row qualifies they stay null and nothing is written.
                for (int i = 0; i < dtProducts.Rows.Count; i++)
                {
                    if (
                         (dtProducts.Rows[i]["I_STOCK"] != null && dtProducts.Rows[i]["I_STOCK"].ToString() != "" && Convert.ToDecimal(dtProducts.Rows[i]["I_STOCK"].ToString()) > 0) ||
                         (dtProducts.Rows[i]["I_PRICE"] != null && dtProducts.Rows[i]["I_PRICE"].ToString() != "" && Convert.ToDecimal(dtProducts.Rows[i]["I_PRICE"].ToString()) > 0)
                    )
                    {
                        if (dtInstore == null)
                            dtInstore = CreateInstoreDataTable();
                        if (dtInstoreDetail == null)
                            dtInstoreDetail = CreateInstoreDetailDataTable();
                        DataRow dr = dtInstoreDetail.NewRow();
                        // ID links the detail to the product; heading 1 carries the entered stock
                        // and heading 2 the entered price.
                        dr["id"] = dtProducts.Rows[i]["ID"];
                        dr["ORDER_INSTORE_HEADING1"] = dtProducts.Rows[i]["I_STOCK"];
                        dr["ORDER_INSTORE_HEADING2"] = dtProducts.Rows[i]["I_PRICE"];
                        dtInstoreDetail.Rows.Add(dr);
                    }
                }
                if (dtInstoreDetail != null && dtInstoreDetail.Rows.Count > 0)
                {
                    // A non-negative OrderInstoreListId means a record already exists and is
                    // updated. Here the flag is set before the call, and the returned id is not
                    // checked.
                    if (OrderInstoreListId > -1)
                    {
                        HasInstoreDataEntered = true;
                        OrderInstoreListId = DB.UpdateInstore(OrderInstoreListId, DateTime.Now, -1, 1, -1, dtInstore, dtInstoreDetail);
                    }
                    else
                    {
                        // A new record is saved under customer.MainID. A returned id of -1 only
                        // shows a warning: the close is not cancelled, and because the flag stays
                        // false a later close retries the save.
                        OrderInstoreListId = DB.SaveInstore(DateTime.Now, -1, 1, -1, dtInstore, dtInstoreDetail, customer.MainID);
                        if (OrderInstoreListId > -1)
                            HasInstoreDataEntered = true;
                        else
                        {
                            HasInstoreDataEntered = false;
                            MessageBox.Show(Resource.Get("InstoreDataCannotBeSaved"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        }
                    }
                }
            }

            // An empty cart ends the form with Cancel, after any in-store data above has already
            // been stored.
            if (dtCart == null || dtCart.Rows == null || dtCart.Rows.Count == 0)
            {
                this.DialogResult = DialogResult.Cancel;
                return;
            }
            // Each extra-info combo's value goes to its gc field, with -1 when nothing is
            // selected; the cast expects the selected value to be a boxed int.
            if (Settings.ShowExtraInfoInOrderGrid)
            {
                gc1 = cbgk1.SelectedValue == null ? -1 : (int)cbgk1.SelectedValue;
                gc2 = cbgk2.SelectedValue == null ? -1 : (int)cbgk2.SelectedValue;
                gc3 = cbgk3.SelectedValue == null ? -1 : (int)cbgk3.SelectedValue;
                gc4 = cbgk4.SelectedValue == null ? -1 : (int)cbgk4.SelectedValue;
                gc5 = cbgk5.SelectedValue == null ? -1 : (int)cbgk5.SelectedValue;
                gc6 = cbgk6.SelectedValue == null ? -1 : (int)cbgk6.SelectedValue;
                gc7 = cbgk7.SelectedValue == null ? -1 : (int)cbgk7.SelectedValue;
                gc8 = cbgk8.SelectedValue == null ? -1 : (int)cbgk8.SelectedValue;
                gc9 = cbgk9.SelectedValue == null ? -1 : (int)cbgk9.SelectedValue;
                gc10 = cbgk10.SelectedValue == null ? -1 : (int)cbgk10.SelectedValue;
            }
            // The end-order form is created before the inner try so its finally disposes it on
            // every exit, including the early returns.
            frmEndOrder frmEnd = new frmEndOrder();
            try
            {
                // Cart edits after a campaign was applied set CampaignMustBeReapplied; the close
                // then strips the campaigns, refreshes totals and stays open so the user reapplies
                // them first.
                if (CampaignApplied && CampaignMustBeReapplied)
                {
                    MessageBox.Show(Resource.Get("frmOrderGrid.reapplycampaigns"), Resource.Get("frmOrderGrid.campaigns"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                    removeCampaigns();
                    refreshTotals();
                    e.Cancel = true;
                    return;
                }
                // Without an applied campaign, and with warning on and auto-apply off, answering
                // No keeps the form open; Yes carries on closing.
                if (!CampaignApplied && Settings.WarnCampaignInOrder && !Settings.AutoApplyCampaign)
                {
                    if (MessageBox.Show(Resource.Get("frmOrderGrid.WarnCampaign"), Resource.Get("frmOrderGrid.campaigns"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // Under OrderState -1 the shown document number must be unique among hot-sale
                // invoices; lbDocNo.Text is passed as both number arguments.
                if (Settings.OrderState == -1)
                {
                    if (!DB.IsDocumentNumberUnique(DocumentTypes.Invoice, lbDocNo.Text, lbDocNo.Text, clsDB.OrderType.Hotsale))
                    {
                        MessageBox.Show(Resource.Get("frmOrderGrid.ThisDocumentNoExists"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        e.Cancel = true;
                        return;
                    }
                }

                // A failed allocation check keeps the form open; CheckAllocations is left to tell
                // the user why.
                if (!CheckAllocations())
                {
                    e.Cancel = true;
                    return;
                }

                // In multiple-order mode with OrderState 1, the order is saved without sending and
                // the end-order dialog is skipped. A failed save keeps the form open so the order
                // is not lost.
                if (Settings.MultipleOrder)
                {
                    if (Settings.OrderState == 1)
                    {
                        if (saveOrder(false))
                        {
                            this.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                        return;
                    }
                }
                // show the end order form
                if (Common.ShowDialog(frmEnd) == DialogResult.Cancel)
                {
                    // Cancelling the end-order dialog returns the user to the grid: threadkill is
                    // cleared before startColumnLoader is called again, and the close is
                    // cancelled.
                    threadkill = false;
                    startColumnLoader(false, false);
                    e.Cancel = true;
                    return;
                }

                // The three choices are tested in turn. Discard sets Cancel but does not return,
                // so the save and send tests below still run against their own radio state.
                if (frmEnd.rdDiscard.Checked)
                {
                    emptyCart();
                    // Penetration values are cleared only when the product grid carries the
                    // I_STOCK column.
                    if (HasColumn("I_STOCK"))
                        ClearAllPenetrations();
                    IsSendChecked = false;
                    this.DialogResult = DialogResult.Cancel;
                }
                if (frmEnd.rdSave.Checked)
                {
                    // A failed save keeps the form open so the order is not lost.
                    if (!saveOrder(false))
                    {
                        e.Cancel = true;
                        return;
                    }
                    IsSendChecked = false;
                    this.DialogResult = DialogResult.OK;
                }
                // Pending window messages are processed before the send path starts.
                Application.DoEvents();
                if (frmEnd.rdSend.Checked)
                {
                    // saveOrder(true) is the sending save; IsSendChecked records whether the order
                    // ended on the send path (true) or the save or discard path (false).
                    if (saveOrder(true))
                    {
                        IsSendChecked = true;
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
                frmEnd.Dispose();
            }
            }
            finally
            {
                // The scanner and panel are released only when the form really closes.
                if (!e.Cancel)
                {
                    pnAddCart.Visible = false;
                    IsLoaded = false;
                    if (barcodeReader != null) barcodeReader.Dispose();
                }
            }
        }

        void frmOrderGrid_Load(object sender, EventArgs e)
        {
            // A zero height keeps the input area collapsed when the form opens, and clearing
            // continueQuit stops a stale flag from skipping the closing checks.
            pnlInputArea.Height = 0;
            continueQuit = false;

            // The invoice date picker starts at today's date only when date changing is allowed,
            // that is, when the day count is non-zero.
            if (Settings.AllowInvoiceDateChangingDayCount != 0)
                m_picker.Value = DateTime.Now.Date;
           
            // Old grid handlers are disposed before new ones are built, so a reload does not leave
            // two handlers bound to the same grid.
            if (productGridHandler != null) 
                productGridHandler.Dispose();
            if (cartGridHandler != null) 
                cartGridHandler.Dispose();

            // Customer-specific product info is loaded by customer.MainID, but only when the
            // customer's own ID is positive; otherwise the product grid gets a plain handler.
            if (customer != null && customer.ID > 0)
                productGridHandler = new GridHandler(dgProducts, GridHandler.GridType.Product, DB.getCustomerProdcutInfo(customer.MainID));
            else
                productGridHandler = new GridHandler(dgProducts, GridHandler.GridType.Product);

            cartGridHandler = new GridHandler(dgCart, GridHandler.GridType.Cart);

            // Under OrderState -1 the CurrentDocumentNo setting of row ID 1 is read. A value of
            // "1" disables the form while the warning is shown, and an OK-only box returns OK when
            // dismissed, which re-enables it.
            if (DB != null && Settings.OrderState == -1)
            {
                DataTable dtCurrentDocNo = DB.getDataTable("select CurrentDocumentNo from tblDocumentSettings WHERE ID=1");
                if (DB.NotNull(dtCurrentDocNo) && DB.NotNull(dtCurrentDocNo.Rows))
                {
                    if (dtCurrentDocNo.Rows[0][0].ToString() == "1")
                    {
                        this.Enabled = false;
                        if (MessageBox.Show(Resource.Get("WarningDocumentNo"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                        {
                            this.Enabled = true;
                        }
                    }
                }
            }
        }

        #endregion


        void miSalesmanDiscount_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag is raised before any check, so even an early return on a non-item row
                // still forces campaigns to be reapplied.
                CampaignMustBeReapplied = true;
                int discountPer = 0, unitx = 0;
                int type = (int)dtCart.Rows[selectedCartRow]["TYPE"];
                // Only rows with TYPE below 20 can take a salesman discount; other detail rows are
                // ignored.
                if (type >= 20)
                    return;

                int id = (int)dtCart.Rows[selectedCartRow]["ID"], unitIndex = (int)dtCart.Rows[selectedCartRow]["UNIT_INDEX"], paytermId = (int)dtCart.Rows[selectedCartRow]["PAYTERM"];
                // An existing per-item discount for the same product, unit and pay term pre-fills
                // the panel. The stored double is truncated, so 12.5 shows as 12.
                DataRow row = findProductUnitRow(DetailType.SalesmanDiscountOveritem, id, unitIndex, paytermId);
                if (row != null)
                {
                    discountPer = (int)((double)row["DISCOUNT_PER"]);
                }
                showDiscountPanel(id, unitIndex, paytermId, discountPer, unitx);
            }
            catch { } // catch if there is no item selected
        }

        void miOverallDiscount_Click(object sender, EventArgs e)
        {
            // Product id 0 passed to showDiscountPanel marks an overall discount;
            // btnDiscount_Click branches on that zero id.
            CampaignMustBeReapplied = true;
            int discountPer = 0, unitx = 0;

            // At most the first overall-discount row is used to pre-fill the percentage.
            DataRow[] dr = dtCart.Select("TYPE = " + (int)DetailType.SalesmanDiscountOverall);
            if (dr != null && dr.Length > 0)
            {
                discountPer = (int)((double)dr[0]["DISCOUNT_PER"]);
            }
            showDiscountPanel(0, 0, 0, discountPer, unitx);
        }

        void btnDiscount_Click(object sender, EventArgs e)
        {
            pnlDiscount.Visible = false;
            pnlDiscount.SendToBack();
            tabControl.Enabled = true;

            decimal integer = nudDiscount.Value;
            decimal fraction = nudDiscountPrecision.Value;
            // The percentage is built as text from the two spinners. For example, 12 and 5 give
            // "12" + separator + "5", that is 12.5, and a fraction of 25 gives 12.25; the fraction
            // digits are taken literally.
            double discount = Convert.ToDouble(integer.ToString() + bravaNia.Utils.Common.decimalSeparator + fraction.ToString());
            if (discountProductId == 0) // Discount all
            {
                DataRow[] dr = dtCart.Select("TYPE = " + (int)DetailType.SalesmanDiscountOverall);
                // A zero discount deletes the existing overall row. With none to delete, the
                // method returns without refreshing totals.
                if (discount == 0) // 1. Discount 0 - Delete previous
                {
                    if (dr != null && dr.Length > 0)
                        dtCart.Rows.Remove(dr[0]);
                    else
                        return;
                }
                else
                {
                    // An existing overall row is edited in place; a missing one is created and
                    // appended only after all its fields are set.
                    bool NewDiscount = false;
                    DataRow row;
                    if (dr != null && dr.Length > 0)
                    {
                        row = dr[0];
                    }
                    else
                    {
                        NewDiscount = true;
                        row = dtCart.NewRow();
                    }
                    row.BeginEdit();
                    row["TYPE"] = (int)DetailType.SalesmanDiscountOverall;
                    row["ID"] = 0;
                    row["UNIT_INDEX"] = 0;
                    row["UNIT_ID"] = 0;
                    row["UNIT_NAME"] = "";
                    row["UNITX"] = 1;
                    row["PAYTERM"] = 0;
                    row["TYPE_NAME"] = getDetailTypeName(DetailType.SalesmanDiscountOverall);
                    row["NAME"] = getDetailTypeName(DetailType.SalesmanDiscountOverall);
                    row["VAT_PER"] = 0d;
                    row["PAYTERM_EFFECT_PER"] = 0d;
                    row["PRICE"] = 0;
                    // QUANTITY holds the fraction (12.5 gives 0.125), and AMOUNT holds the display
                    // text "%12.5".
                    row["QUANTITY"] = discount / 100;
                    row["DISCOUNT_PER"] = discount;
                    row["AMOUNT"] = "%" + discount;
                    row.EndEdit();
                    if (NewDiscount)
                    {
                        dtCart.Rows.Add(row);
                    }
                }
            }
            else
            {
                // The per-item discount row is matched on product, unit index and pay term, the
                // same key used when the panel was opened.
                DataRow row = findProductUnitRow(DetailType.SalesmanDiscountOveritem, discountProductId, discountUnitIndex, discountPaytermId);
                if (discount == 0) // 1. Discount 0 - Delete previous
                {
                    if (row != null)
                        dtCart.Rows.Remove(row);
                    else
                        return;
                }
                else
                {
                    // Unit, pay term, name and VAT are copied from the matching item row, and
                    // PRICE takes the item's COST, so the discount row mirrors the item it
                    // reduces.
                    DataRow productRow = findProductUnitRow(DetailType.Item, discountProductId, discountUnitIndex, discountPaytermId);
                    bool NewDiscount = false;
                    if (row == null) // If you are applying the discount for the first time, Create new row 
                    {
                        NewDiscount = true;
                        row = dtCart.NewRow();
                    }
                    row.BeginEdit();
                    row["TYPE"] = (int)DetailType.SalesmanDiscountOveritem;
                    row["ID"] = productRow["ID"];
                    row["UNIT_INDEX"] = productRow["UNIT_INDEX"];
                    row["UNIT_ID"] = productRow["UNIT_ID"];
                    row["UNIT_NAME"] = productRow["UNIT_NAME"];
                    row["UNITX"] = 1;
                    row["PAYTERM"] = productRow["PAYTERM"];
					row["PAYTERM_NAME"] = productRow["PAYTERM_NAME"];
                    row["TYPE_NAME"] = getDetailTypeName(DetailType.SalesmanDiscountOveritem);
                    row["NAME"] = productRow["NAME"];
                    row["VAT_PER"] = productRow["VAT_PER"];
                    row["PAYTERM_EFFECT_PER"] = 0;

                    row["PRICE"] = productRow["COST"];
                    // Same fraction rule as the overall row: 12.5 percent gives a QUANTITY of
                    // 0.125.
                    row["QUANTITY"] = ((double)discount) * 0.01;
                    row["DISCOUNT_PER"] = discount;
                    row["AMOUNT"] = "%" + discount;
                    row.EndEdit();
                    // A new discount row goes directly below the currently selected cart row, so
                    // it sits under the item chosen when the panel opened.
                    if (NewDiscount)
                        dtCart.Rows.InsertAt(row, selectedCartRow + 1);

                    // Dependent discounts are recalculated from the item row, then the product's
                    // display is refreshed after both a removal and a change.
                    updateDiscounts(productRow);
                }
                refreshProduct(discountProductId);
            }
            // Totals are refreshed and the campaign flag is raised again, so any applied campaign
            // must be reapplied at close.
            refreshTotals();
            CampaignMustBeReapplied = true;
        }

        void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Errors from any tab are swallowed here, which can leave a tab partly filled without
            // a message.
            try
            {
                if (tabControl.SelectedIndex == 0)
                {
                    txtBarcode.Focus();
                    string deviceName = GetDeviceName();
                    // The scanner is initialised only on devices whose name starts with "CS40";
                    // the barcode box is focused and cleared on every return to the tab.
                    if (deviceName.StartsWith("CS40"))
                        TextBox_InitScanner();
                    txtBarcode.Text = "";
                }
                if (tabControl.SelectedIndex == 1)
                {
                    calculateRoundedValues();
                }
                if (tabControl.SelectedIndex == 2)
                {
                    // Compute and calculateRoundedValues run first so the rounded totals shown
                    // below are current.
                    Compute();
                    calculateRoundedValues();
                    lblCustomer.Text = customer.getCodeAndName();
                    if (dtCart.Rows.Count == 0)
                    {
                        // With an empty cart every summary field shows zero instead of the
                        // customer's risk figures.
                        int zero = 0;
                        txtRisk.Text = ((double)zero).ToString("N");
                        txtRemainingRisk.Text = ((double)zero).ToString("N");
                        txtBalance.Text = ((double)zero).ToString("N");
                        txtRiskLimit.Text = ((double)zero).ToString("N");
                        txtTotalCost.Text = ((double)zero).ToString("N");
                        txtTotalVat.Text = ((double)zero).ToString("N");
                        txtTotalNet2.Text = ((double)zero).ToString("N");
                        txtTotalDiscountOverItems.Text = ((double)zero).ToString("N");
                        txtTotalDiscountOverAlls.Text = ((double)zero).ToString("N");
                        txtTotalDiscount2.Text = ((double)zero).ToString("N");
                        txtWithoutDiscount.Text = ((double)zero).ToString("N");
                        txtDiscountPer.Text = ((double)zero).ToString("N");
                        txtTotalCount.Text = zero.ToString();
                        txtFreeCount.Text = zero.ToString();
                        txtTotalKind.Text = zero.ToString();
                        txtFreeCost.Text = ((double)zero).ToString("N");
                    }
                    else
                    {
                        // With open balance counted, remaining risk is RiskLimit minus (Balance
                        // plus Risk). For example, a limit of 1000, a balance of 300 and a risk of
                        // 200 leave 500; without it the same figures leave 1000 minus 200, or 800.
                        if (Settings.UseOpenBalanceForCalculatingRisk)
                        {
                            txtRisk.Text = Convert.ToDouble(customer.Balance).ToString("N");
                            txtRemainingRisk.Text = Convert.ToDouble(customer.RiskLimit - (customer.Balance + customer.Risk)).ToString("N");
                            txtRiskLimit.Text = Convert.ToDouble(customer.RiskLimit).ToString("N");
                        }
                        else
                        {
                            txtRisk.Text = Convert.ToDouble(customer.Risk).ToString("N");
                            txtRemainingRisk.Text = Convert.ToDouble(customer.RiskLimit - customer.Risk).ToString("N");
                            txtRiskLimit.Text = Convert.ToDouble(customer.RiskLimit).ToString("N");
                        }
                        txtBalance.Text = customer.Balance.ToString("N");
                        txtTotalCost.Text = roundedCostAfterOverallDiscounts.ToString("N");
                        txtTotalVat.Text = roundedVatAfterOverallDiscounts.ToString("N");
                        // A grand total that is not positive falls back to cost plus VAT after
                        // overall discounts.
                        if (roundedGrandTotal > 0)
                        {
                            txtTotalNet2.Text = roundedGrandTotal.ToString("N");
                        }
                        else
                        {
                            txtTotalNet2.Text = (roundedCostAfterOverallDiscounts + roundedVatAfterOverallDiscounts).ToString("N");
                        }
                        // Discount totals are differences between the rounded stages. For example,
                        // 100 before discounts, 90 after item discounts and 81 after overall
                        // discounts show 10 item, 9 overall and 19 total.
                        txtTotalDiscountOverItems.Text = (-roundedCostAfterOveritemDiscounts + roundedCostBeforeDiscounts).ToString("N");
                        txtTotalDiscountOverAlls.Text = (-roundedCostAfterOverallDiscounts + roundedCostAfterOveritemDiscounts).ToString("N");
                        txtTotalDiscount2.Text = (-roundedCostAfterOverallDiscounts + roundedCostBeforeDiscounts).ToString("N");
                        txtWithoutDiscount.Text = roundedCostBeforeDiscounts.ToString("N");
                        txtDiscountPer.Text = discountPer.ToString("N");
                        txtTotalCount.Text = totalCount.ToString();
                        txtFreeCount.Text = totalFreeCount.ToString(); ;
                        txtTotalKind.Text = totalKind.ToString();
                        txtFreeCost.Text = totalFreeCost.ToString("N");
                    }

                    // setWarnings sets the flags first. Each raised flag appends ", text", the
                    // leading separator is cut off, and an empty result shows the no-warning text.
                    setWarnings();
                    txtWarnings.Text = "";
                    if (HasNewCustomer)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.newcustomer");
                    if (HasRiskLimit)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.risklimitexceeded");
                    if (HasStokWarning)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.productwithstockwarning");
                    if (HasFree)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.freeproduct");
                    if (HasDiscount)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.discountapplied");
                    if (OutOfRouteCustomer)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.outofroutecustomer");
                    if (AllocationExceeded)
                        txtWarnings.Text += ", " + Resource.Get("frmOrderGrid.allocationexceed");

                    if (txtWarnings.Text.StartsWith(", "))
                        txtWarnings.Text = txtWarnings.Text.Substring(2, txtWarnings.Text.Length - 2);

                    if (txtWarnings.Text.Length == 0)
                        txtWarnings.Text = Resource.Get("frmOrderGrid.nowarning");

                    // The due day is written only when positive; otherwise the box keeps whatever
                    // it held before.
                    if(DueDay > 0)
                        txtDueDay.Text = DueDay.ToString();
                }
                // The input panel is shown only on tab 3 and hidden on every other tab; under
                // OrderState 1 focus goes to the customer document number.
                if (tabControl.SelectedIndex == 3)
                {
                    Common.ShowInputPanel();
                    if (Settings.OrderState == 1)
                        txtCustomerDocNo.Focus();
                }
                else
                {
                    Common.HideInputPanel();
                }
                if (tabControl.SelectedIndex == 4)
                {
                    webBrowser.Visible = false;
                }

            }
            catch (Exception)
            {
            }
        }

        void miAlternativeProduct_Click(object sender, EventArgs e)
        {
            // Only a positive AlternativeID is shown; zero or below means nothing happens.
            if (product.AlternativeID > 0)
                showProductInList(product.AlternativeID);
        }

        private void miCartInfo_Click(object sender, EventArgs e)
        {
            // The cart view gives widths to PRICE, AMOUNT and COST and sets the in-store stock and
            // price columns to -1. The three menu items act as one choice through their Checked
            // states.
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("PRICE")].Width = 32;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("AMOUNT")].Width = 30;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("COST")].Width = 40;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("I_STOCK")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("I_PRICE")].Width = -1;
            miCartInfo.Checked = true;
            miInstoreInfo.Checked = false;
            miAllInfo.Checked = false;
        }

        private void miInstoreInfo_Click(object sender, EventArgs e)
        {
            // The in-store view reverses the cart view, setting the cart columns to -1 and
            // widening I_STOCK and I_PRICE to 51.
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("PRICE")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("AMOUNT")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("COST")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("I_STOCK")].Width = 51;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("I_PRICE")].Width = 51;
            miCartInfo.Checked = false;
            miInstoreInfo.Checked = true;
            miAllInfo.Checked = false;
        }

        private void miAllInfo_Click(object sender, EventArgs e)
        {
            // The all-info view uses the cart widths and the in-store widths together, so all five
            // columns get a positive width.
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("PRICE")].Width = 32;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("AMOUNT")].Width = 30;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("COST")].Width = 40;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("I_STOCK")].Width = 51;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("I_PRICE")].Width = 51;
            miCartInfo.Checked = false;
            miInstoreInfo.Checked = false;
            miAllInfo.Checked = true;
        }
    }
}
