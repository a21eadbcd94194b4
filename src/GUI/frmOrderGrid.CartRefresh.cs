using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    /// <summary>
    /// The members that the other pieces of frmOrderGrid call or wire but none of them holds:
    /// cart line lookup, discount and total recalculation, the add-to-cart and in-store panels.
    /// </summary>
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        private static CultureInfo culture = CultureInfo.CurrentCulture;

        private delegate bool refreshTotalsInvoker(bool productAdded);

        private void BarcodeReader_InitReader()
        {
            // Devices without an Intermec scanner have no reader; the keyboard-wedge barcode box
            // still works there.
            try
            {
                TextBox_InitScanner();
            }
            catch (Exception ex)
            {
                barcodeReader = null;
                ex.ToString();
            }
        }

        private void inputPanel_VisibleChanged(object sender, EventArgs e)
        {
            inputPanel_EnabledChanged(sender, e);
        }

        /// <summary>
        /// The first cart row of this type, product and unit, or null.
        /// </summary>
        private DataRow findProductUnitRow(DetailType type, int productId, int unitIndex)
        {
            DataRow[] rows = dtCart.Select("TYPE = " + (int)type + " AND ID = " + productId + " AND UNIT_INDEX = " + unitIndex);
            if (rows == null || rows.Length == 0)
            {
                return null;
            }
            return rows[0];
        }

        /// <summary>
        /// The first cart row of this type, product, unit and pay term, or null.
        /// </summary>
        private DataRow findProductUnitRow(DetailType type, int productId, int unitIndex, int paytermId)
        {
            DataRow[] rows = dtCart.Select("TYPE = " + (int)type + " AND ID = " + productId + " AND UNIT_INDEX = " + unitIndex + " AND PAYTERM = " + paytermId);
            if (rows == null || rows.Length == 0)
            {
                return null;
            }
            return rows[0];
        }

        /// <summary>
        /// Recalculates the item discount rows (types 10 and 11) that follow a product line. Each
        /// discount row is priced at the line cost left after the discounts before it, so its COST
        /// (price times the rate in QUANTITY) is its amount: 100 with 10% then 5% gives 10 and
        /// 4.5. The sum goes into the line's TOTAL_DISCOUNT.
        /// </summary>
        private void updateDiscounts(DataRow productRow)
        {
            int index = dtCart.Rows.IndexOf(productRow);
            if (index < 0)
            {
                return;
            }
            double cost = Convert.ToDouble(productRow["COST"]);
            double totalDiscount = 0;
            for (int i = index + 1; i < dtCart.Rows.Count; i++)
            {
                DataRow row = dtCart.Rows[i];
                int type = (int)row["TYPE"];
                if (type != (int)DetailType.SalesmanDiscountOveritem && type != (int)DetailType.CampaignDiscountOveritem)
                {
                    break;
                }
                row["PRICE"] = cost - totalDiscount;
                totalDiscount += Convert.ToDouble(row["COST"]);
            }
            productRow["TOTAL_DISCOUNT"] = totalDiscount;
        }

        /// <summary>
        /// Writes the product's paid cart lines back into its product row: COUNT in base units,
        /// COST, and AMOUNT as the lines' amounts ("2KOLI 3ADET").
        /// </summary>
        private void refreshProduct(int productId)
        {
            DataRow productRow = dtProducts.Rows.Find(productId);
            if (productRow == null)
            {
                return;
            }
            double count = 0;
            double cost = 0;
            string amount = "";
            foreach (DataRow row in dtCart.Select("TYPE = " + (int)DetailType.Item + " AND ID = " + productId))
            {
                count += Convert.ToDouble(row["MULTIPLIED_QUANTITY"]);
                cost += Convert.ToDouble(row["COST"]);
                amount += (amount.Length > 0 ? " " : "") + row["AMOUNT"];
            }
            productRow["COUNT"] = count;
            productRow["COST"] = cost;
            productRow["AMOUNT"] = amount.Length > 0 ? amount : "0";
            productRow.EndEdit(); // Mono's grid may hold the row in edit, where Select (Compute's kinds) does not see it
        }

        private void refreshProductAndTotals(int productId, bool productAdded)
        {
            refreshProduct(productId);
            refreshTotals(productAdded);
        }

        /// <summary>
        /// Recomputes the order totals from the cart. The invoice discounts (types 12 and 13) are
        /// priced at the order total left after the item discounts and the invoice discounts
        /// before them, so their COST is their amount. The totals line under the grid shows the
        /// net total and the total discount.
        /// </summary>
        private bool refreshTotals(bool productAdded)
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new refreshTotalsInvoker(this.refreshTotals), new object[] { productAdded });
            }

            double gross = 0;
            double overItems = 0;
            double vatBeforeOveralls = 0;
            foreach (DataRow row in dtCart.Select("TYPE = " + (int)DetailType.Item))
            {
                updateDiscounts(row);
                double cost = Convert.ToDouble(row["COST"]);
                double discount = Convert.ToDouble(row["TOTAL_DISCOUNT"]);
                gross += cost;
                overItems += discount;
                vatBeforeOveralls += (cost - discount) * Convert.ToDouble(row["VAT_PER"]);
            }

            double afterOverItems = gross - overItems;
            double overAlls = 0;
            foreach (DataRow row in dtCart.Select("TYPE = " + (int)DetailType.SalesmanDiscountOverall + " OR TYPE = " + (int)DetailType.CampaignDiscountOverall))
            {
                row["PRICE"] = afterOverItems - overAlls;
                overAlls += Convert.ToDouble(row["COST"]);
            }

            totalDiscountOverItems = overItems;
            totalDiscountOverAlls = overAlls;
            totalCost = afterOverItems - overAlls;
            totalVat = afterOverItems > 0 ? vatBeforeOveralls * (totalCost / afterOverItems) : 0;
            totalNet = totalCost + totalVat;
            Compute(); // the count and kinds that the invoice discounts' MinQuantity and MinType compare

            try
            {
                calculateRoundedValues();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            txtTotalNet.Text = totalNet.ToString("N");
            txtTotalDiscount.Text = (totalDiscountOverItems + totalDiscountOverAlls).ToString("N");
            return true;
        }

        private void resetProductAmounts()
        {
            foreach (DataRow row in dtProducts.Rows)
            {
                row["COUNT"] = 0d;
                row["AMOUNT"] = "0";
                row["COST"] = 0d;
            }
        }

        /// <summary>
        /// Products in the cart that carry a stock warning.
        /// </summary>
        private int getAlertedDetailCount()
        {
            int count = 0;
            foreach (DataRow row in dtProducts.Select("STOCK_ALERT > 0"))
            {
                if (dtCart.Select("TYPE = " + (int)DetailType.Item + " AND ID = " + row["ID"]).Length > 0)
                {
                    count++;
                }
            }
            return count;
        }

        private int getFreeDetailCount()
        {
            return dtCart.Select("TYPE = " + (int)DetailType.SalesmanPromotion + " OR TYPE = " + (int)DetailType.CampaignPromotion).Length;
        }

        private void showDiscountPanel(int id, int unitIndex, int paytermId, int discountPer, int unitx)
        {
            discountProductId = id;
            discountUnitIndex = unitIndex;
            discountPaytermId = paytermId;
            nudDiscount.Value = discountPer;
            nudDiscountPrecision.Value = 0;
            pnlDiscount.Visible = true;
            pnlDiscount.BringToFront();
            tabControl.Enabled = false;
        }

        /// <summary>
        /// Opens the add panel for the selected product: its units (FixUnit/UnitSet), the default
        /// unit, the quota, and the free-goods box when the rep may give free goods.
        /// </summary>
        private void showAddCartPanel()
        {
            AmountIsChangingOnTextBox = false;
            InstorePanelShowed = false;
            InstoreColumnName = "";
            String unitSetString = Settings.UnitSet;
            String allowedSalesUnits = product.AllowedSalesUnits;

            pnlUnit.Visible = true;
            pnlUnit.BringToFront();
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
            chkFree.Checked = false;
            chkFree.Visible = Convert.ToBoolean(chkFree.Tag);

            radioButton1.Text = product.Unit1;
            radioButton2.Text = product.Unit2 + " (" + (product.Unit2X * 0.01).ToString() + ")";
            radioButton3.Text = product.Unit3 + " (" + (product.Unit3X * 0.01).ToString() + ")";
            radioButton4.Text = product.Unit4 + " (" + (product.Unit4X * 0.01).ToString() + ")";
            radioButton5.Text = product.Unit5 + " (" + (product.Unit5X * 0.01).ToString() + ")";

            if (Settings.FixUnit)
            {
                ArrayList arrList = new ArrayList();
                string[] unitSet = (allowedSalesUnits != null && allowedSalesUnits != "" ? allowedSalesUnits : unitSetString).Split(',');
                foreach (string str in unitSet)
                {
                    try
                    {
                        arrList.Add(int.Parse(str));
                    }
                    catch { }
                }
                if (!arrList.Contains(1)) product.Unit1 = null;
                if (!arrList.Contains(2)) product.Unit2 = null;
                if (!arrList.Contains(3)) product.Unit3 = null;
                if (!arrList.Contains(4)) product.Unit4 = null;
                if (!arrList.Contains(5)) product.Unit5 = null;
            }

            if (product.Unit1 == null || product.Unit1.Length == 0) radioButton1.Visible = false;
            if (product.Unit2 == null || product.Unit2.Length == 0) radioButton2.Visible = false;
            if (product.Unit3 == null || product.Unit3.Length == 0) radioButton3.Visible = false;
            if (product.Unit4 == null || product.Unit4.Length == 0) radioButton4.Visible = false;
            if (product.Unit5 == null || product.Unit5.Length == 0) radioButton5.Visible = false;

            if (Settings.DefaultUnitIndex == 2 && radioButton2.Visible)
                radioButton2.Checked = true;
            else if (Settings.DefaultUnitIndex == 3 && radioButton3.Visible)
                radioButton3.Checked = true;
            else if (Settings.DefaultUnitIndex == 4 && radioButton4.Visible)
                radioButton4.Checked = true;
            else if (Settings.DefaultUnitIndex == 5 && radioButton5.Visible)
                radioButton5.Checked = true;
            else
                radioButton1.Checked = true;

            pnAddCart.Visible = true;

            // A hidden default unit moves the choice down to the next visible one.
            if (radioButton1.Checked && !radioButton1.Visible) radioButton2.Checked = true;
            if (radioButton2.Checked && !radioButton2.Visible) radioButton3.Checked = true;
            if (radioButton3.Checked && !radioButton3.Visible) radioButton4.Checked = true;
            if (radioButton4.Checked && !radioButton4.Visible) radioButton5.Checked = true;
            if (radioButton5.Checked && !radioButton5.Visible)
            {
                radioButton1.Checked = true;
                radioButton1.Visible = true;
            }

            if (product.Quota >= 0)
                nudQuantity.Maximum = product.Quota;
            else
                nudQuantity.Maximum = 10000;

            nudQuantity.Value = 0;
            nudQuantityValue = 0;
            txtQuantity.Text = "0";
            txtAddCartTotalCost.Text = "0";
            radioButton_CheckedChanged(null, null);

            pnAddCart.Left = 7;
            pnAddCart.Top = (int)Common.Round(26 * Common.multH);
            pnAddCart.BringToFront();
            pnAddCartHeader.Invalidate();
            txtQuantity.Focus();
            txtCustomPriceFocused = false;
            btnAddCart.Enabled = true;
        }

        /// <summary>
        /// Opens the add panel in value mode for a shelf stock (I_STOCK) or shelf price (I_PRICE)
        /// cell: no units and no quantity box, so AddCart hands the value to setInstoreValue.
        /// </summary>
        private void showInstorePanel(string column)
        {
            AmountIsChangingOnTextBox = false;
            InstorePanelShowed = true;
            InstoreColumnName = column;

            pnlUnit.Visible = false;
            nudQuantity.Visible = false;
            lblTotal.Visible = false;
            txtAddCartTotalCost.Visible = false;
            chkFree.Checked = false;
            chkFree.Visible = false;

            object value = dtProducts.DefaultView[dgProducts.CurrentRowIndex][column];
            string text = (value == null || value == DBNull.Value) ? "0" : value.ToString();
            txtCustomPrice.Text = text;
            txtQuantity.Text = text;

            pnAddCart.Visible = true;
            pnAddCart.Left = 7;
            pnAddCart.Top = (int)Common.Round(26 * Common.multH);
            pnAddCart.BringToFront();
            pnAddCartHeader.Invalidate();
            txtQuantity.Focus();
            txtCustomPriceFocused = false;
            btnAddCart.Enabled = true;
        }

        private void setInstoreValue()
        {
            double value = Common.ParseDouble(txtCustomPrice.Text);
            dtProducts.DefaultView[dgProducts.CurrentRowIndex][InstoreColumnName] = value;
            pnAddCart.Visible = false;
            InstorePanelShowed = false;
            pnlUnit.Visible = true;
        }
    }
}
