/*
 * Cart side of the return form. The return lines live in dtLoaded: each product line (TYPE 1) is
 * followed by its item discount rows, invoice discount rows sit apart, and free-goods rows point
 * to their source product through PROMOTION_FROM_PRODUCT_ID. Cart changes are followed by
 * refreshTotals, which reprices the discount rows and recomputes the totals shown, and usually by
 * refreshProduct, which writes the lines back into the product list dtProducts.
 * calculateRoundedValues produces the rounded figures kept with the return. The handlers drive the
 * product list filters, the quantity and price keypad, barcode entry and the discount panel, and
 * most cart changes set CampaignMustBeReapplied.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DTO;
using bravaNia.DB;
using bravaNia.GUI;
using bravaNia.Utils;

namespace bravaNia.src.GUI
{
    /// <summary>
    /// The members that the other pieces of frmBackOrder, clsDB and frmVisit call or wire but none
    /// of the pieces holds. They work as the order screen's same-named ones do, on the return cart
    /// dtLoaded.
    /// </summary>
    public partial class frmBackOrder : System.Windows.Forms.Form
    {
        #region Getters

        public bool IsSent()
        {
            return (ReturnSentWait == clsOrderList.Sent);
        }

        public DateTime GetOrderDate()
        {
            return orderDate;
        }

        /// <summary>
        /// Gives -1 when no valid entry is selected or the read fails. Otherwise it takes the
        /// dtPayterms row at the combo's index, which requires the combo to list that table's rows
        /// in the same order.
        /// </summary>
        public int GetPaytermId()
        {
            int ptid = -1;
            try
            {
                if (cbPayTerms.SelectedIndex > -1 && cbPayTerms.SelectedIndex < dtPayterms.Rows.Count)
                    ptid = (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
            }
            catch { }
            return ptid;
        }

        /// <summary>
        /// The integer TERMEFFECTPER is scaled by 0.0001, so 250 gives 0.025. The row at the
        /// combo's selected index is read, so a payment term must be selected.
        /// </summary>
        public double GetPayTermPer()
        {
            return 0.0001 * (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["TERMEFFECTPER"];
        }

        public string GetNote()
        {
            // A note longer than 4000 characters is cut to its first 4000; shorter notes are
            // returned as typed.
            string note = txtNote.Text;
            if (note.Length > 4000)
                note = note.Substring(0, 4000);
            return note;
        }

        public DataTable getCart()
        {
            // Returns the cart table itself, so callers read and change the live return lines.
            return this.dtLoaded;
        }

        /// <summary>
        /// A return carries no allocations, risk or campaign warnings of its own: only the
        /// discount and free-goods flags are worked out here.
        /// </summary>
        public int setWarnings()
        {
            // Built from the discount totals of the last refreshTotals run, so the totals must be
            // current before this is called.
            HasDiscount = (totalDiscountOverAlls + totalDiscountOverItems) > 0;
            HasFree = dtLoaded.Select("TYPE = " + (int)DetailType.SalesmanPromotion + " OR TYPE = " + (int)DetailType.CampaignPromotion).Length > 0;

            // The bits are rebuilt from zero. Flags this method does not set, such as
            // HasNewCustomer or OutOfRouteCustomer, contribute whatever other code left in them.
            WarningBits = 0;
            if (HasNewCustomer)
                WarningBits |= clsVisit.NEWCUSTOMER_WARNING;
            if (OutOfRouteCustomer)
                WarningBits |= clsVisit.OUTOFROUTE_WARNING;
            if (HasRiskLimit)
                WarningBits |= clsVisit.RISKLIMIT_WARNING;
            if (HasStokWarning)
                WarningBits |= clsVisit.STOKWARNING_WARNING;
            if (HasFree)
                WarningBits |= clsVisit.FREE_WARNING;
            if (HasDiscount)
                WarningBits |= clsVisit.DISCOUNT_WARNING;
            if (CampaignApplied)
                WarningBits |= clsVisit.CAMPAIGN_WARNING;
            if (AllocationExceeded)
                WarningBits |= clsVisit.ALLOCATION_WARNING;
            return WarningBits;
        }

        #endregion

        #region Totals

        public void Compute()
        {
            // Adds the discounts back onto totalCost, and discountPer is their share in percent: a
            // cost of 90 with 10 of discounts gives 100 and 10.
            withoutDiscount = totalCost + totalDiscountOverItems + totalDiscountOverAlls;
            discountPer = (100 * (totalDiscountOverItems + totalDiscountOverAlls)) / withoutDiscount;

            double count = 0;
            // A SUM over no rows yields DBNull, hence the check. The count is in
            // MULTIPLIED_QUANTITY, not in the line's own unit quantity.
            object o = dtLoaded.Compute("SUM(MULTIPLIED_QUANTITY)", "TYPE = 1");
            if ((o != null) && (o != DBNull.Value))
            {
                count = (double)o;
            }
            totalCount = count;

            count = 0;
            // Rows of types 20 and 21 are summed apart from the product lines.
            o = dtLoaded.Compute("SUM(MULTIPLIED_QUANTITY)", "TYPE = 20 OR TYPE = 21");
            if ((o != null) && (o != DBNull.Value))
            {
                count = (double)o;
            }
            totalFreeCount = count;

            // Counts product list rows whose COUNT, kept by refreshProduct, is above zero.
            DataRow[] productsHavingMoreThanZeroCount = dtProducts.Select("COUNT > 0");
            totalKind = productsHavingMoreThanZeroCount == null ? 0 : productsHavingMoreThanZeroCount.Length;

            // These rows are valued at the product list PRICE, not at their own row price. A row
            // that cannot be valued, for example because its product is not in the list, adds
            // nothing.
            totalFreeCost = 0;
            foreach (DataRow dr in dtLoaded.Select("TYPE = 20 OR TYPE = 21"))
            {
                try
                {
                    DataRow rowLocal = dtProducts.Rows.Find(dr["ID"]);
                    totalFreeCost += (double)rowLocal["PRICE"] * (double)dr["MULTIPLIED_QUANTITY"];
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// The rounded totals that are saved with the return. The return products carry no
        /// VAT-included prices, so every line is worked out VAT-exclusive: item discounts apply to
        /// the line's cost one after the other, then the invoice discounts.
        /// </summary>
        public void calculateRoundedValues()
        {
            // With an empty cart, the rounded totals keep their previous values.
            if (dtLoaded.Rows.Count == 0)
            {
                return;
            }
            // A cart holding discount or free rows but no product line is emptied, and the rounded
            // totals again keep their previous values.
            DataRow[] rows = dtLoaded.Select("TYPE=1");
            if (rows == null || rows.Length == 0)
            {
                dtLoaded.Clear();
                return;
            }

            // The cart is walked from the bottom up. Item discount rows are stacked until their
            // product line is reached above them, so each product line pops exactly the run of
            // discounts that follows it, in cart order.
            System.Collections.Generic.Stack<DataRow> discountItem = new System.Collections.Generic.Stack<DataRow>();
            System.Collections.Generic.List<DataRow> discountDocument = new System.Collections.Generic.List<DataRow>();

            // The invoice discounts applied to a line are those met so far, that is, rows below
            // it. The salesman invoice discount is added at the end of the cart by
            // btnDiscount_Click, so it is met before every product line.
            for (int i = dtLoaded.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dtLoaded.Rows[i];
                int type = (int)dr["TYPE"];
                if (type == (int)DetailType.SalesmanDiscountOverall || type == (int)DetailType.CampaignDiscountOverall)
                {
                    // Inserting at the front keeps the invoice discounts in top-to-bottom cart
                    // order despite the backward walk.
                    discountDocument.Insert(0, dr);
                }
                else if (type == (int)DetailType.SalesmanDiscountOveritem || type == (int)DetailType.CampaignDiscountOveritem)
                {
                    discountItem.Push(dr);
                }
                else if (type == (int)DetailType.Item)
                {
                    // Price is rounded to 5 places and quantity to 2. VAT_PER is a fraction, so
                    // 0.18 becomes a rate of 18.
                    dr["R_PRICE"] = Common.Round((double)dr["PRICE"], 5);
                    dr["R_QUANTITY"] = Common.Round((double)dr["QUANTITY"], 2);
                    dr["R_VATPER"] = Common.Round((double)dr["VAT_PER"] * 100, 2);

                    // A price of 2.5 and a quantity of 4 give a cost of 10.00, and at rate 18 a
                    // VAT of 1.80.
                    dr["R_COST_BEFORE_DISCOUNT"] = Common.Round(((double)dr["R_PRICE"]) * ((double)dr["R_QUANTITY"]), 2);
                    dr["R_VAT_BEFORE_DISCOUNT"] = Common.Round(((double)dr["R_COST_BEFORE_DISCOUNT"]) * ((double)dr["R_VATPER"]) * 0.01, 2);

                    dr["R_COST_AFTER_OVERITEM"] = dr["R_COST_BEFORE_DISCOUNT"];
                    dr["R_OVERITEM_DISCOUNT"] = 0.0;

                    // Each item discount takes its percent, rounded to 4 places as a fraction, of
                    // what is left after the discounts before it. For example, 10% then 5% on
                    // 100.00 give 10.00 and 4.50, leaving 85.50. Each discount row keeps its own
                    // amount and the line keeps their sum.
                    while (discountItem.Count > 0)
                    {
                        DataRow ditem = discountItem.Pop();
                        ditem["R_OVERITEM_DISCOUNT"] = Common.Round(((double)dr["R_COST_AFTER_OVERITEM"]) * Common.Round(((double)ditem["DISCOUNT_PER"]) * 0.01, 4), 2);
                        dr["R_OVERITEM_DISCOUNT"] = Common.Round(((double)dr["R_OVERITEM_DISCOUNT"]) + ((double)ditem["R_OVERITEM_DISCOUNT"]), 2);
                        dr["R_COST_AFTER_OVERITEM"] = Common.Round(((double)dr["R_COST_AFTER_OVERITEM"]) - ((double)ditem["R_OVERITEM_DISCOUNT"]), 2);
                    }

                    // VAT is taken again on the discounted cost: 85.50 at rate 18 gives 15.39.
                    dr["R_VAT_AFTER_OVERITEM"] = Common.Round(((double)dr["R_COST_AFTER_OVERITEM"]) * ((double)dr["R_VATPER"]) * 0.01, 2);

                    dr["R_COST_AFTER_OVERALL"] = dr["R_COST_AFTER_OVERITEM"];
                    dr["R_OVERALL_DISCOUNT"] = 0.0;

                    // Invoice discounts chain the same way on what is left after the item
                    // discounts. A discount row's R_OVERALL_DISCOUNT is overwritten for each
                    // product line, so after the walk it holds the share of the topmost product
                    // line only.
                    foreach (DataRow ditem in discountDocument)
                    {
                        ditem["R_OVERALL_DISCOUNT"] = Common.Round(((double)dr["R_COST_AFTER_OVERALL"]) * Common.Round(((double)ditem["DISCOUNT_PER"]) * 0.01, 4), 2);
                        dr["R_OVERALL_DISCOUNT"] = Common.Round(((double)dr["R_OVERALL_DISCOUNT"]) + ((double)ditem["R_OVERALL_DISCOUNT"]), 2);
                        dr["R_COST_AFTER_OVERALL"] = Common.Round(((double)dr["R_COST_AFTER_OVERALL"]) - ((double)ditem["R_OVERALL_DISCOUNT"]), 2);
                    }

                    dr["R_VAT_AFTER_OVERALL"] = Common.Round(((double)dr["R_COST_AFTER_OVERALL"]) * ((double)dr["R_VATPER"]) * 0.01, 2);
                }
            }

            // At least one product line exists here, so each SUM yields a number. The sums of the
            // lines' rounded values are rounded again to Settings.CalculatingRoundDigits.
            roundedCostBeforeDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_COST_BEFORE_DISCOUNT)", "TYPE = 1"), Settings.CalculatingRoundDigits);
            roundedVatBeforeDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_VAT_BEFORE_DISCOUNT)", "TYPE = 1"), Settings.CalculatingRoundDigits);
            roundedCostAfterOveritemDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_COST_AFTER_OVERITEM)", "TYPE = 1"), Settings.CalculatingRoundDigits);
            roundedVatAfterOveritemDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_VAT_AFTER_OVERITEM)", "TYPE = 1"), Settings.CalculatingRoundDigits);
            roundedCostAfterOverallDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_COST_AFTER_OVERALL)", "TYPE = 1"), Settings.CalculatingRoundDigits);
            // With this setting, the saved VAT ignores every discount and equals the VAT before
            // discounts.
            if (Settings.DoNotIncludeDiscountsInVatCalculation)
                roundedVatAfterOverallDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_VAT_BEFORE_DISCOUNT)", "TYPE = 1"), Settings.CalculatingRoundDigits);
            else
                roundedVatAfterOverallDiscounts = Common.Round((double)dtLoaded.Compute("SUM(R_VAT_AFTER_OVERALL)", "TYPE = 1"), Settings.CalculatingRoundDigits);
        }

        /// <summary>
        /// Recalculates the item discount rows (types 10 and 11) that follow a product line. Each
        /// is priced at the line cost left after the discounts before it, so its COST is its
        /// amount. The sum goes into the line's TOTAL_DISCOUNT.
        /// </summary>
        private void updateDiscounts(DataRow productRow)
        {
            // A row that is not in the cart gets nothing recalculated.
            int index = dtLoaded.Rows.IndexOf(productRow);
            if (index < 0)
            {
                return;
            }
            // The product line's COST is the base, so it must be current before this runs.
            double cost = Convert.ToDouble(productRow["COST"]);
            double totalDiscount = 0;
            // Only the unbroken run of item discount rows directly below the line belongs to it;
            // the first row of another type ends the run. With a COST of 100 and a first discount
            // whose COST is 10, the second discount is priced at 90.
            for (int i = index + 1; i < dtLoaded.Rows.Count; i++)
            {
                DataRow row = dtLoaded.Rows[i];
                int type = (int)row["TYPE"];
                if (type != (int)DetailType.SalesmanDiscountOveritem && type != (int)DetailType.CampaignDiscountOveritem)
                {
                    break;
                }
                row["PRICE"] = cost - totalDiscount;
                totalDiscount += Convert.ToDouble(row["COST"]);
            }
            // refreshTotals subtracts this sum from the line's cost.
            productRow["TOTAL_DISCOUNT"] = totalDiscount;
        }

        /// <summary>
        /// Recomputes the return totals from the cart, prices the invoice discount rows at the
        /// total they apply to, and shows the net total and the discount under the grid.
        /// </summary>
        private bool refreshTotals()
        {
            // When called off the UI thread, the whole method is run again on it through Invoke,
            // because it writes to grid-bound rows and text boxes. The result of that run is
            // returned.
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new refreshTotalsInvoker(this.refreshTotals));
            }

            double gross = 0;
            double overItems = 0;
            double vatBeforeOveralls = 0;
            // Each line's discounts are repriced first, so TOTAL_DISCOUNT is current before it is
            // added up.
            foreach (DataRow row in dtLoaded.Select("TYPE = " + (int)DetailType.Item))
            {
                updateDiscounts(row);
                double cost = Convert.ToDouble(row["COST"]);
                double discount = Convert.ToDouble(row["TOTAL_DISCOUNT"]);
                gross += cost;
                overItems += discount;
                // VAT is collected per line on the cost after its item discounts, with VAT_PER
                // used as a fraction.
                vatBeforeOveralls += (cost - discount) * Convert.ToDouble(row["VAT_PER"]);
            }

            double afterOverItems = gross - overItems;
            double overAlls = 0;
            // Invoice discount rows are priced one after another on what remains: with 200 after
            // item discounts and a first invoice discount whose COST is 20, the next is priced at
            // 180.
            foreach (DataRow row in dtLoaded.Select("TYPE = " + (int)DetailType.SalesmanDiscountOverall + " OR TYPE = " + (int)DetailType.CampaignDiscountOverall))
            {
                row["PRICE"] = afterOverItems - overAlls;
                overAlls += Convert.ToDouble(row["COST"]);
            }

            totalDiscountOverItems = overItems;
            totalDiscountOverAlls = overAlls;
            totalCost = afterOverItems - overAlls;
            // Invoice discounts scale the collected VAT in proportion instead of being applied per
            // line. VAT of 36 on 200, with 180 left after invoice discounts, becomes 32.4. With
            // nothing left after item discounts, the VAT is 0 and no division takes place.
            totalVat = afterOverItems > 0 ? vatBeforeOveralls * (totalCost / afterOverItems) : 0;
            totalNet = totalCost + totalVat;

            txtTotalNet.Text = totalNet.ToString("N");
            txtTotalDiscount.Text = (totalDiscountOverItems + totalDiscountOverAlls).ToString("N");
            return true;
        }

        /// <summary>
        /// Lets Invoke call refreshTotals and hand back its bool.
        /// </summary>
        private delegate bool refreshTotalsInvoker();

        /// <summary>
        /// Writes the product's return lines back into its product row: AMOUNT and UNIT of the
        /// lines, COUNT in base units and TOTAL as their cost.
        /// </summary>
        private void refreshProduct(int productId)
        {
            // Products that are not in the list are skipped.
            DataRow productRow = dtProducts.Rows.Find(productId);
            if (productRow == null)
            {
                return;
            }
            double amount = 0;
            double count = 0;
            double cost = 0;
            string unit = null;
            // Adds up every product line of the product, whatever its unit or payment term. AMOUNT
            // sums QUANTITY, COUNT sums MULTIPLIED_QUANTITY, and UNIT takes the first line's unit
            // name.
            foreach (DataRow row in dtLoaded.Select("TYPE = " + (int)DetailType.Item + " AND ID = " + productId))
            {
                amount += Convert.ToDouble(row["QUANTITY"]);
                count += Convert.ToDouble(row["MULTIPLIED_QUANTITY"]);
                cost += Convert.ToDouble(row["COST"]);
                if (unit == null)
                    unit = row["UNIT_NAME"].ToString();
            }
            // AMOUNT is a text column. With no lines left, it becomes "0" and COUNT and TOTAL
            // become 0, while UNIT keeps its previous text.
            productRow["AMOUNT"] = amount.ToString();
            if (unit != null)
                productRow["UNIT"] = unit;
            productRow["COUNT"] = count;
            productRow["TOTAL"] = cost;
        }

        private void refreshProductAndTotals(int productId)
        {
            refreshProduct(productId);
            refreshTotals();
        }

        /// <summary>
        /// Zeroes every product row after the cart is cleared; UNIT is left untouched.
        /// </summary>
        private void resetProductAmounts()
        {
            foreach (DataRow row in dtProducts.Rows)
            {
                row["AMOUNT"] = "0";
                row["COUNT"] = 0d;
                row["TOTAL"] = 0d;
            }
        }

        /// <summary>
        /// Removes the free goods that were given for this product, unless the product still has
        /// a paid line in the return.
        /// </summary>
        private bool removeRelatedPromotions(int productId)
        {
            // Every path returns false. A failure part-way through stops the removals at that
            // point.
            try
            {
                DataRow product = dtProducts.Rows.Find(productId);
                if (product == null)
                    return false;
                // A TOTAL above 0 means paid lines remain. refreshProduct must have run first so
                // that TOTAL reflects the latest removal.
                if ((product["TOTAL"] != null) && (product["TOTAL"] != DBNull.Value) && ((double)product["TOTAL"] > 0))
                {
                    return false;
                }
                // The removed rows carry the free product's own ID, so each one's product row is
                // refreshed, and the totals are recomputed after every removal.
                DataRow[] rows = dtLoaded.Select("PROMOTION_FROM_PRODUCT_ID = " + productId);
                for (int j = 0; j < rows.Length; j++)
                {
                    int i = (int)rows[j]["ID"];
                    dtLoaded.Rows.Remove(rows[j]);
                    refreshProductAndTotals(i);
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Lines are cleared first, then totals and the product list are zeroed, and the campaign
        /// must be applied again.
        /// </summary>
        private void emptyCart()
        {
            this.dtLoaded.Rows.Clear();
            refreshTotals();
            resetProductAmounts();
            CampaignMustBeReapplied = true;
        }

        /// <summary>
        /// The summary tab: kinds, quantity in base units and total of the return. Outside form
        /// load the cart grid, unbound by RefreshTotalInColumn, is bound again.
        /// </summary>
        private void CalculateNumbers(FormIsOnLoadOrNot formisonloadornot)
        {
            // Unit count and total come from product lines only, so discount and free rows are
            // left out, and an empty cart gives 0 for both.
            typecount = dtProducts.Select("COUNT > 0").Length;
            object o = dtLoaded.Compute("SUM(MULTIPLIED_QUANTITY)", "TYPE = 1");
            unitcount = (o == null || o == DBNull.Value) ? 0 : (double)o;
            o = dtLoaded.Compute("SUM(COST)", "TYPE = 1");
            Total = (o == null || o == DBNull.Value) ? 0 : (double)o;
            lblTotal.Text = string.Format(Resource.Get("frmBackOrder.Summary"), typecount, unitcount, Total.ToString("N"));

            if (formisonloadornot == FormIsOnLoadOrNot.NotOnLoad)
            {
                dgLoaded.DataSource = dtLoaded;
            }
        }

        #endregion

        #region Lookups

        private DataRow findProductUnitRow(DetailType type, int productId, int unitIndex)
        {
            // Returns the first match only. The filter is built from integers alone, so no quoting
            // is needed.
            DataRow[] rows = dtLoaded.Select("TYPE = " + (int)type + " AND ID = " + productId + " AND UNIT_INDEX = " + unitIndex);
            if (rows == null || rows.Length == 0)
                return null;
            return rows[0];
        }

        private DataRow findProductUnitRow(DetailType type, int productId, int unitIndex, int paytermId)
        {
            // The same product and unit can appear once per payment term, so this overload also
            // matches PAYTERM.
            DataRow[] rows = dtLoaded.Select("TYPE = " + (int)type + " AND ID = " + productId + " AND UNIT_INDEX = " + unitIndex + " AND PAYTERM = " + paytermId);
            if (rows == null || rows.Length == 0)
                return null;
            return rows[0];
        }

        /// <summary>
        /// Index of the product grid column bound to mappingName, or -1 if there is none; the
        /// grid's first table style is searched.
        /// </summary>
        private int findProductGridColumnIndex(string mappingName)
        {
            for (int i = 0; i < dgProducts.TableStyles[0].GridColumnStyles.Count; i++)
            {
                if (mappingName.Equals(dgProducts.TableStyles[0].GridColumnStyles[i].MappingName))
                {
                    return i;
                }
            }
            return -1;
        }

        public int findCartGridColumnIndex(string mappingName)
        {
            for (int i = 0; i < dgLoaded.TableStyles[0].GridColumnStyles.Count; i++)
            {
                if (mappingName.Equals(dgLoaded.TableStyles[0].GridColumnStyles[i].MappingName))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Any type not listed here is shown as "-".
        /// </summary>
        private string getDetailTypeName(DetailType type)
        {
            if (type == DetailType.Item)
                return Resource.Get("frmOrderGrid.DetailType.Item");
            if (type == DetailType.CampaignDiscountOverall)
                return Resource.Get("frmOrderGrid.DetailType.CampaignDiscountOverall");
            if (type == DetailType.CampaignDiscountOveritem)
                return Resource.Get("frmOrderGrid.DetailType.CampaignDiscountOveritem");
            if (type == DetailType.SalesmanPromotion)
                return Resource.Get("frmOrderGrid.DetailType.SalesmanPromotion");
            if (type == DetailType.CampaignPromotion)
                return Resource.Get("frmOrderGrid.DetailType.CampaignPromotion");
            if (type == DetailType.SalesmanDiscountOverall)
                return Resource.Get("frmOrderGrid.DetailType.SalesmanDiscountOverall");
            if (type == DetailType.SalesmanDiscountOveritem)
                return Resource.Get("frmOrderGrid.DetailType.SalesmanDiscountOveritem");
            return "-";
        }

        /// <summary>
        /// Both '.' and ',' are turned into culture's decimal separator, so "1.5" and "1,5" give
        /// the same number.
        /// </summary>
        private double convertToDouble(string text)
        {
            string newText = text.Replace(".", culture.NumberFormat.NumberDecimalSeparator)
                .Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            return double.Parse(newText);
        }

        #endregion

        #region Product list

        /// <summary>
        /// The return list is not customer specific, so the group and brand lists are the
        /// customer-independent ones (these run before the customer is set).
        /// </summary>
        private void populateProductGroupCombo(int finalComboNdx)
        {
            bindAllCombo(cbProductGroup, DB.getOrderProductGroupTable(), finalComboNdx);
        }

        private void populateProductGroupCombo(int finalComboNdx, int BrandId)
        {
            DataTable table;
            // The value "2" makes the brand combo filter on BRANDGROUPID in updateFilter, so the
            // group list matching that choice is loaded here.
            if (Settings.ShowBrandFilter == "2")
                table = DB.getOrderProductBrandGroupAndProductGroupComboBoxDataTable(BrandId);
            else
                table = DB.getOrderProductBrandAndProductGroupComboBoxDataTable(BrandId);
            bindAllCombo(cbProductGroup, table, finalComboNdx);
        }

        private void populateProductBrandCombo(int finalComboNdx)
        {
            bindAllCombo(cbProductBrand, DB.getOrderProductBrandTable(), finalComboNdx);
        }

        private void populateProductBrandGroupCombo(int finalComboNdx)
        {
            bindAllCombo(cbProductBrand, DB.getOrderProductBrandGroupTable(), finalComboNdx);
        }

        /// <summary>
        /// Binds the combo to a copy of the list with an "all" row (ID -1) on top.
        /// </summary>
        private void bindAllCombo(ComboBox combo, DataTable table, int finalComboNdx)
        {
            // A copy is bound, so the table handed in does not gain the extra row. Column 0 must
            // take the ID and column 1 the display text.
            DataTable tmpdt = table.Copy();
            DataRow dRow = tmpdt.NewRow();
            dRow[0] = System.Convert.ToInt32(-1);
            dRow[1] = System.Convert.ToString(Resource.Get("frmOrderGrid.allcombo"));
            tmpdt.Rows.InsertAt(dRow, 0);
            combo.DataSource = tmpdt;
            combo.DisplayMember = "Name";
            combo.ValueMember = "ID";
            // An index the list does not have is ignored, and the combo keeps the selection it got
            // from binding.
            try
            {
                combo.SelectedIndex = finalComboNdx;
            }
            catch
            {
            }
        }

        private void updateFilter()
        {
            // Marshalled to the UI thread in the same way as refreshTotals.
            if (this.InvokeRequired)
            {
                this.Invoke(new frmMain.MethodInvoker(this.updateFilter));
                return;
            }
            // The flag stops a nested call from rebuilding the filter while one is being built. It
            // is cleared again at the end, even when building fails.
            if (updatingFiler)
            {
                return;
            }
            updatingFiler = true;

            string filter = "";
            try
            {
                // Index 0 is the "all" row added by bindAllCombo, so it adds no condition.
                if (cbProductGroup.SelectedIndex > 0)
                {
                    filter = "GROUPID = " + cbProductGroup.SelectedValue;
                }
                if (cbProductBrand.Visible && cbProductBrand.SelectedIndex > 0)
                {
                    if (filter.Length > 0)
                        filter += " AND ";
                    if (Settings.ShowBrandFilter == "2")
                        filter += "BRANDGROUPID = " + cbProductBrand.SelectedValue;
                    else
                        filter += "BRANDID = " + cbProductBrand.SelectedValue;
                }

                // The search text is used only while the box has focus and its text does not start
                // with a space. Quotes are doubled for the filter syntax, so a'b becomes a''b.
                if (txtSearch.Focused && txtSearch.Text != null && txtSearch.Text.Length > 0 && txtSearch.Text[0].CompareTo(' ') != 0)
                {
                    if (filter.Length > 0)
                        filter += " AND ";
                    string search = this.txtSearch.Text.Replace("'", "''");
                    filter += "(NAME LIKE '%" + search + "%' OR CODE LIKE '%" + search + "%')";
                }

                if (miFavoriteProducts.Checked)
                {
                    if (filter.Length > 0)
                        filter += " AND ";
                    filter += "(IS_FAVORITED = 1)";
                }

                // If building or applying the filter throws, the previous filter stays in place.
                dtProducts.DefaultView.RowFilter = filter;
            }
            catch
            {
            }

            dgProducts.Invalidate();
            updatingFiler = false;
        }

        private void selectCartRow(int row)
        {
            // Indices are rows of the cart's DefaultView. selectedCartRow remembers the
            // highlighted row, so only that row is unselected.
            if (selectedCartRow == row)
            {
                return;
            }
            if (selectedCartRow >= 0 && selectedCartRow < dtLoaded.DefaultView.Count)
            {
                dgLoaded.UnSelect(selectedCartRow);
            }
            if (row >= 0 && row < dtLoaded.DefaultView.Count)
            {
                dgLoaded.Select(row);
            }
            selectedCartRow = row;
        }

        private void selectProductRow(int row)
        {
            if (selectedProductRow >= 0 && selectedProductRow < dtProducts.DefaultView.Count)
            {
                dgProducts.UnSelect(selectedProductRow);
            }
            if (row >= 0 && row < dtProducts.DefaultView.Count)
            {
                dgProducts.Select(row);
            }
            selectedProductRow = row;
        }

        private bool showProductInList(int productId)
        {
            // The filter is dropped first so that the product is in the view however the list had
            // been filtered.
            dtProducts.DefaultView.RowFilter = null;
            DataRow row = dtProducts.Rows.Find(productId);
            if (row == null)
            {
                return false;
            }
            // Focus goes to the NAME column, or to CODE when NAME has a width of 0 or less.
            int colNameOfIndex = findProductGridColumnIndex("NAME");
            if (dgProducts.TableStyles[0].GridColumnStyles[colNameOfIndex].Width <= 0)
            {
                colNameOfIndex = findProductGridColumnIndex("CODE");
            }
            // If the view search gives no row, the row's position in the table is used instead.
            int selectedRow = dtProducts.DefaultView.Find(productId);
            if (selectedRow < 0)
            {
                selectedRow = dtProducts.Rows.IndexOf(row);
            }
            selectProductRow(selectedRow);
            tabControl1.SelectedIndex = 0;
            dgProducts.Focus();
            dgProducts.CurrentCell = new DataGridCell(selectedRow, colNameOfIndex);
            SelectTxtBarcode();
            return true;
        }

        /// <summary>
        /// The product of a grid row, priced at the price the list shows for it.
        /// </summary>
        private void selectProduct(int viewRow)
        {
            // viewRow is a row of the filtered and sorted view, not of the table.
            int selectedProductId = (int)dtProducts.DefaultView[viewRow]["ID"];
            product = DB.getProduct(selectedProductId);
            if (dtProducts.DefaultView[viewRow]["PRICE"] != DBNull.Value)
            {
                // The price is kept in millionths as a long, so 12.5 becomes 12500000. CurrencyID
                // is set to 1 for every product selected here.
                product.Price = (long)(1e6 * Convert.ToDouble(dtProducts.DefaultView[viewRow]["PRICE"]));
            }
            product.CurrencyID = 1;
        }

        #endregion

        #region Handlers

        private void cbProductGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a group puts the default search text back before the list is filtered.
            this.txtSearch.Text = this.defaultSearchText;
            updateFilter();
        }

        private void miFavoritedProducts_Click(object sender, EventArgs e)
        {
            // Both menu items run one handler, and their check marks are kept equal.
            miFavoriteProducts_Click(sender, e);
            miFavoritedProducts.Checked = miFavoriteProducts.Checked;
        }

        /// <summary>
        /// The chosen reason decides the return's type: warehouse, damaged or not, order and
        /// invoice types, van stock direction and balance effect.
        /// </summary>
        private void cmbBackOrderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only the first row of the type table is read. With no rows, the earlier values
                // stay; a read error keeps the values assigned before it.
                dtBackOrderType = getBackOrderTypeTable();
                if (dtBackOrderType.Rows.Count < 1)
                    return;
                warehouseType = (int)dtBackOrderType.Rows[0]["WarehouseTypeId"];
                isDamaged = (int)dtBackOrderType.Rows[0]["IsDamaged"];
                orderTypeId = (int)dtBackOrderType.Rows[0]["OrderTypeId"];
                invoiceTypeId = (int)dtBackOrderType.Rows[0]["InvoiceTypeId"];
                vanStockMultiply = (int)dtBackOrderType.Rows[0]["vanStockMultiply"];
                effectBalance = (int)dtBackOrderType.Rows[0]["EffectBalance"];
            }
            catch { }
        }

        private void miDocNo_Click(object sender, EventArgs e)
        {
            frmDocumentNo frmDocNo = new frmDocumentNo(Resource.Get("frmBackOrder.DocumentNo"), DB, (int)DocumentPrePostFixType.BackOrderType);
            if (Common.ShowDialog(frmDocNo) == DialogResult.OK)
            {
                // getDocNo also fills the prefix and postfix fields through ref.
                lbDocNo.Text = frmDocNo.getDocNo(ref BeginDocumentPrefix, ref BeginDocumentPostfix);
            }
            // The dialog is disposed whether or not OK was pressed.
            frmDocNo.Dispose();
        }

        private void pnAddCartHeader_Paint(object sender, PaintEventArgs e)
        {
            if (this.product == null)
                return;
            SolidBrush textBrush = new SolidBrush(Color.White);
            e.Graphics.DrawString(this.product.Name, this.dgProducts.Font, textBrush, 4f, 1f);
        }

        private void pnAddCartHeader_MouseDown(object sender, MouseEventArgs e)
        {
            this.pnAddCartHeaderMouseX = e.X;
            this.pnAddCartHeaderMouseY = e.Y;
            this.pnAddCartHeaderMouseDown = true;
        }

        private void pnAddCartHeader_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.pnAddCartHeaderMouseDown)
            {
                // The mouse position is relative to the header, which moves with the panel, so the
                // offset from the press point is added to the panel's position on every move.
                // Pressing at x 10 and moving to x 15 shifts the panel 5 to the right.
                this.pnAddCart.Bounds = new Rectangle(
                        this.pnAddCart.Left + (e.X - this.pnAddCartHeaderMouseX),
                        this.pnAddCart.Top + (e.Y - this.pnAddCartHeaderMouseY),
                        this.pnAddCart.Width, this.pnAddCart.Height);
            }
        }

        private void pnAddCartHeader_MouseUp(object sender, MouseEventArgs e)
        {
            this.pnAddCartHeaderMouseDown = false;
        }

        private void txtAmount_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The flag keeps nudQuantity_ValueChanged from writing back into the text box while
            // this handler is editing it.
            AmountIsChangingOnTextBox = true;
            try
            {
                int tselectionLength = txtQuantity.SelectionLength;
                int tselectionStart = txtQuantity.SelectionStart;
                string ttext = txtQuantity.Text;

                // A digit replaces the selection. The check keeps the text at most
                // Settings.OrderQuantityDigitLimit characters long after the edit: with a limit of
                // 3, "12" with no selection takes one more digit.
                if (Char.IsNumber(e.KeyChar) && ttext.Length + 1 - tselectionLength < Settings.OrderQuantityDigitLimit + 1)
                {
                    txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength).Insert(tselectionStart, e.KeyChar.ToString());
                }
                else if (e.KeyChar == 8 || e.KeyChar == '.')
                {
                    // Backspace (8) and '.' both delete the selection, or the character before the
                    // caret, so quantities take no decimal point.
                    if (tselectionLength == 0)
                    {
                        txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart - 1, 1);
                    }
                    else if (tselectionLength > 0)
                    {
                        txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength);
                    }
                }
                else if (e.KeyChar == 13)
                {
                    // Enter (13) adds the product, just as the add button does.
                    btnAddCart_Click(sender, e);
                }

                if (txtQuantity.Text == "")
                {
                    txtQuantity.Text = "0";
                }

                if (ttext != txtQuantity.Text)
                {
                    // The spin box follows the text, and its handler is called directly to refresh
                    // the panel total. A 0 is then selected so the next digit replaces it;
                    // otherwise the caret goes to the end.
                    nudQuantity.Value = int.Parse(txtQuantity.Text);
                    nudQuantity_ValueChanged(null, null);

                    if (int.Parse(txtQuantity.Text) == 0)
                    {
                        txtQuantity.SelectionLength = txtQuantity.Text.Length;
                        txtQuantity.SelectionStart = 0;
                    }
                    else
                    {
                        txtQuantity.SelectionLength = 0;
                        txtQuantity.SelectionStart = txtQuantity.Text.Length;
                    }
                }
            }
            catch { }
            AmountIsChangingOnTextBox = false;
            // Handled keeps the box from inserting the key again, since the text was already
            // edited above.
            e.Handled = true;
        }

        private void num_Click(object sender, EventArgs e)
        {
            if (!(sender is Button)) return;
            try
            {
                Button btn = (Button)sender;
                // The keypad edits the quantity unless the custom price box was the last one
                // focused.
                if (!txtCustomPriceFocused)
                {
                    int tselectionLength = txtQuantity.SelectionLength;
                    int tselectionStart = txtQuantity.SelectionStart;
                    txtQuantity.Focus();
                    AmountIsChangingOnTextBox = true;
                    try
                    {
                        // Focusing can move the caret, so the selection saved before focusing is
                        // put back.
                        txtQuantity.SelectionLength = tselectionLength;
                        txtQuantity.SelectionStart = tselectionStart;

                        string ttext = txtQuantity.Text;
                        // The button's text is the digit. "." does nothing to a quantity, and "C"
                        // deletes like backspace.
                        if (btn.Text != "." && btn.Text != "C" && ttext.Length + 1 - tselectionLength < Settings.OrderQuantityDigitLimit + 1)
                        {
                            txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength).Insert(tselectionStart, btn.Text);
                        }
                        else if (btn.Text == "C")
                        {
                            if (tselectionLength == 0)
                            {
                                txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart - 1, 1);
                            }
                            else if (tselectionLength > 0)
                            {
                                txtQuantity.Text = txtQuantity.Text.Remove(tselectionStart, tselectionLength);
                            }
                        }

                        if (txtQuantity.Text == "")
                        {
                            txtQuantity.Text = "0";
                        }

                        if (ttext != txtQuantity.Text)
                        {
                            nudQuantity.Value = Convert.ToInt32(txtQuantity.Text);

                            if (int.Parse(txtQuantity.Text) == 0)
                            {
                                txtQuantity.SelectionLength = 1;
                                txtQuantity.SelectionStart = 0;
                            }
                            else
                            {
                                txtQuantity.SelectionLength = 0;
                                txtQuantity.SelectionStart = txtQuantity.Text.Length;
                            }
                        }
                    }
                    catch { }
                    AmountIsChangingOnTextBox = false;
                }
                else
                {
                    // Price keys always append at the end. C drops the last character and a second
                    // dot is refused. Leading zeros are trimmed except before the point, so "007"
                    // becomes "7" and "0.5" stays, and an empty text becomes "0".
                    string txt = txtCustomPrice.Text;
                    if (btn == numC)
                    {
                        txt = txt.Remove(txt.Length - 1, 1);
                    }
                    else if (btn == numDot && txt.IndexOf(".") >= 0)
                    {
                        return;
                    }
                    else
                    {
                        txt += btn.Text;
                    }
                    while (txt.Length > 0 && txt.StartsWith("0") && !txt.StartsWith("0."))
                    {
                        txt = txt.Remove(0, 1);
                    }
                    if (txt.Length == 0)
                    {
                        txt = "0";
                    }
                    txtCustomPrice.Text = txt;
                }
            }
            catch { }
        }

        private void txtCustomPrice_TextChanged(object sender, EventArgs e)
        {
            refreshAddCartPanelTotal();
        }

        private void txtCustomPrice_GotFocus(object sender, EventArgs e)
        {
            txtCustomPriceFocused = true;
        }

        private void nudQuantity_ValueChanged(object sender, EventArgs e)
        {
            refreshAddCartPanelTotal();
            // When the change comes from the text box, the text is not rewritten, so the caret is
            // not moved while the user types.
            if (!AmountIsChangingOnTextBox)
            {
                txtQuantity.Text = nudQuantity.Value.ToString();
                if (nudQuantity.Value == 0)
                {
                    txtQuantity.SelectionLength = 1;
                    txtQuantity.SelectionStart = 0;
                }
                else
                {
                    txtQuantity.SelectionLength = 0;
                    txtQuantity.SelectionStart = txtQuantity.Text.Length;
                }
            }
        }

        private void nudQuantity_GotFocus(object sender, EventArgs e)
        {
            // Focus passes to the text box, and the keypad goes back to editing the quantity.
            txtQuantity.Focus();
            txtCustomPriceFocused = false;
        }

        private void btnAddCart_Click(object sender, EventArgs e)
        {
            // An empty price stops the add with a message. After a successful AddCart, the
            // quantity is reset, the panel closed and the barcode box focused.
            if (txtCustomPrice.Text.Length == 0)
            {
                MessageBox.Show("Fiyat bilgisi girilmemiş.");
                return;
            }
            if (AddCart())
            {
                txtQuantity.Text = "0";
                pnAddCart.Visible = false;
                SelectTxtBarcode();
            }
        }

        private void btnCancelAdd_Click(object sender, EventArgs e)
        {
            pnAddCart.Visible = false;
            txtQuantity.Text = "0";
            SelectTxtBarcode();
        }

        private void txtBarcode_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A gap of more than a second since the last key clears the box, so a code is read
            // only from keys that arrive in quick succession. The key after the gap goes into the
            // emptied box, and even an Enter is not acted on then.
            if (txtBarcodeLastWriteTime.AddSeconds(1) < System.DateTime.Now)
            {
                txtBarcode.Text = "";
            }
            else if (e.KeyChar == 13)
            {
                // Codes of five characters or fewer are cleared without a lookup.
                if (txtBarcode.Text.Length > 5)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    int[] pids;
                    if (DB.getProductWithBarcode(txtBarcode.Text, out pids, Settings.FixUnit, Settings.UnitSet))
                    {
                        // Several matches are listed together through an IN filter, so IDs 4 and 9
                        // give "ID IN (4,9)". A single match is shown, loaded and passed to
                        // menuItem3_Click.
                        if (pids.Length > 1)
                        {
                            WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.Notify, true);
                            string filter = "ID IN (";
                            for (int i = 0; i < pids.Length; i++)
                            {
                                filter += pids[i] + ",";
                            }
                            filter = filter.Substring(0, filter.Length - 1) + ")";
                            this.dtProducts.DefaultView.RowFilter = filter;
                        }
                        else
                        {
                            int pid = pids[0];
                            if (pid > 0 && showProductInList(pid))
                            {
                                WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.ProductAdd, true);
                                selectProduct(dgProducts.CurrentCell.RowNumber);
                                menuItem3_Click(null, null);
                            }
                        }
                    }
                    else
                    {
                        WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.Rejection, true);
                        MessageBox.Show("Barcode geçerli değil!");
                    }
                }
                txtBarcode.Text = "";
                e.Handled = true;
            }
            else if (!Char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == ' ')
            {
                e.Handled = true;
            }
            // The time of this key is kept for the gap check on the next one.
            txtBarcodeLastWriteTime = System.DateTime.Now;
            Cursor.Current = Cursors.Default;
        }

        private void dgLoaded_DoubleClick(object sender, EventArgs e)
        {
            GridHandler gh = new GridHandler((DataGrid)sender, GridHandler.GridType.None);
            gh.AutoSizeCol();
            gh.Dispose();
        }

        private void dgProducts_MouseDown(object sender, MouseEventArgs e)
        {
            // While the add panel is open, taps on the product list are ignored.
            if (pnAddCart.Visible)
            {
                return;
            }
            mouseDownBeforeMouseUp = true;
            try
            {
                if (e == null)
                {
                    return;
                }
                DataGrid.HitTestInfo hitTest = this.dgProducts.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    // Repeated taps on the same header cycle through ascending, descending and
                    // unsorted, and a new header starts ascending. Three taps on NAME give NAME,
                    // NAME DESC, then no sort.
                    if (hitTest.Column == lastSortColumnIndex)
                    {
                        lastSortMethodCycle++;
                        lastSortMethodCycle %= 3;
                    }
                    else
                    {
                        lastSortMethodCycle = 0;
                    }

                    if (lastSortMethodCycle == 2)
                        dtProducts.DefaultView.Sort = null;
                    else if (lastSortMethodCycle == 0)
                        dtProducts.DefaultView.Sort = dgProducts.TableStyles[0].GridColumnStyles[hitTest.Column].MappingName;
                    else
                        dtProducts.DefaultView.Sort = dgProducts.TableStyles[0].GridColumnStyles[hitTest.Column].MappingName + " DESC";
                    lastSortColumnIndex = hitTest.Column;
                }
                if (hitTest.Type == DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtProducts.DefaultView.Count)
                {
                    selectProductRow(hitTest.Row);
                    dgProducts.CurrentCell = new DataGridCell(hitTest.Row, hitTest.Column);
                    // A tapped cell highlights that view row and loads its product.
                    selectProduct(hitTest.Row);
                }
            }
            catch { }
        }

        private void dgProducts_MouseUp(object sender, MouseEventArgs e)
        {
            if (pnAddCart.Visible)
                return;

            // If no MouseDown was seen for this tap, the press is handled here first so the
            // product is loaded before the tap acts on it.
            if (!mouseDownBeforeMouseUp)
            {
                dgProducts_MouseDown(sender, e);
            }
            mouseDownBeforeMouseUp = false;
            try
            {
                if (e == null)
                {
                    return;
                }
                DataGrid.HitTestInfo hitTest = this.dgProducts.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtProducts.DefaultView.Count)
                {
                    // Columns up to NAME open the product menu, the others add to the return.
                    if (hitTest.Column > findProductGridColumnIndex("NAME"))
                    {
                        menuItem3_Click(sender, e);
                    }
                    else
                    {
                        mnProduct.Show(dgProducts, new Point(e.X, e.Y));
                    }
                }
            }
            catch { }
        }

        private void dgLoaded_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDownBeforeMouseUp = true;
            try
            {
                if (e == null)
                {
                    return;
                }
                DataGrid.HitTestInfo hitTest = this.dgLoaded.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGrid.HitTestType.ColumnHeader)
                {
                    // A tap on the NAME or CODE header sets that column's width to -1 and gives
                    // the other column its stored width.
                    if (hitTest.Column == findCartGridColumnIndex("NAME"))
                    {
                        this.dgLoaded.TableStyles[0].GridColumnStyles[hitTest.Column].Width = -1;
                        this.dgLoaded.TableStyles[0].GridColumnStyles[findCartGridColumnIndex("CODE")].Width = ExtCodeColumnWidth;
                    }
                    if (hitTest.Column == findCartGridColumnIndex("CODE"))
                    {
                        this.dgLoaded.TableStyles[0].GridColumnStyles[hitTest.Column].Width = -1;
                        this.dgLoaded.TableStyles[0].GridColumnStyles[findCartGridColumnIndex("NAME")].Width = NameColumnWidth;
                    }
                }
                if (hitTest.Type == DataGrid.HitTestType.Cell && hitTest.Row >= 0 && hitTest.Row < dtLoaded.DefaultView.Count)
                {
                    selectCartRow(hitTest.Row);
                    dgLoaded.CurrentCell = new DataGridCell(hitTest.Row, hitTest.Column);
                }
            }
            catch { }
        }

        #endregion

        #region Discounts and removal

        /// <summary>
        /// Remembers which line the panel edits, where product id 0 means the invoice discount. The
        /// tabs stay disabled until btnDiscount_Click closes the panel.
        /// </summary>
        private void showDiscountPanel(int id, int unitIndex, int paytermId, int discountPer)
        {
            discountProductId = id;
            discountUnitIndex = unitIndex;
            discountPaytermId = paytermId;
            nudDiscount.Value = discountPer;
            pnlDiscount.Visible = true;
            pnlDiscount.BringToFront();
            tabControl1.Enabled = false;
        }

        private void miOverallDiscount_Click(object sender, EventArgs e)
        {
            CampaignMustBeReapplied = true;
            int discountPer = 0;
            DataRow[] dr = dtLoaded.Select("TYPE = " + (int)DetailType.SalesmanDiscountOverall);
            if (dr != null && dr.Length > 0)
            {
                // The panel opens with the current salesman invoice discount percent, truncated to
                // a whole number, or 0 if there is none.
                discountPer = (int)((double)dr[0]["DISCOUNT_PER"]);
            }
            showDiscountPanel(0, 0, 0, discountPer);
        }

        private void btnDiscount_Click(object sender, EventArgs e)
        {
            pnlDiscount.Visible = false;
            pnlDiscount.SendToBack();
            tabControl1.Enabled = true;

            // A percent of 0 removes the existing discount row, or returns without any change when
            // there is no row.
            double discount = (double)nudDiscount.Value;
            if (discountProductId == 0)
            {
                // There is at most one salesman invoice discount row. It is edited in place or
                // added at the end of the cart, with QUANTITY as the fraction: 5% gives 0.05 and
                // the text "%5". Its PRICE is set later by refreshTotals.
                DataRow[] dr = dtLoaded.Select("TYPE = " + (int)DetailType.SalesmanDiscountOverall);
                if (discount == 0)
                {
                    if (dr != null && dr.Length > 0)
                        dtLoaded.Rows.Remove(dr[0]);
                    else
                        return;
                }
                else
                {
                    bool newDiscount = false;
                    DataRow row;
                    if (dr != null && dr.Length > 0)
                    {
                        row = dr[0];
                    }
                    else
                    {
                        newDiscount = true;
                        row = dtLoaded.NewRow();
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
                    row["QUANTITY"] = discount / 100;
                    row["DISCOUNT_PER"] = discount;
                    row["AMOUNT"] = "%" + discount;
                    row.EndEdit();
                    if (newDiscount)
                    {
                        dtLoaded.Rows.Add(row);
                    }
                }
            }
            else
            {
                DataRow row = findProductUnitRow(DetailType.SalesmanDiscountOveritem, discountProductId, discountUnitIndex, discountPaytermId);
                if (discount == 0)
                {
                    if (row != null)
                        dtLoaded.Rows.Remove(row);
                    else
                        return;
                }
                else
                {
                    // Discount for the line with the same product, unit and payment term; that
                    // product line must already be in the cart.
                    DataRow productRow = findProductUnitRow(DetailType.Item, discountProductId, discountUnitIndex, discountPaytermId);
                    bool newDiscount = false;
                    if (row == null)
                    {
                        newDiscount = true;
                        row = dtLoaded.NewRow();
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
                    // PRICE starts at the line's COST, and updateDiscounts then reprices it after
                    // the discounts above it.
                    row["PRICE"] = productRow["COST"];
                    row["QUANTITY"] = discount * 0.01;
                    row["DISCOUNT_PER"] = discount;
                    row["AMOUNT"] = "%" + discount;
                    row.EndEdit();
                    // A new row goes directly below the product line, ahead of any discount rows
                    // already there, so it is applied first.
                    if (newDiscount)
                        dtLoaded.Rows.InsertAt(row, dtLoaded.Rows.IndexOf(productRow) + 1);
                    updateDiscounts(productRow);
                }
                // For item discounts the product row is refreshed even when the discount was
                // removed. Totals are recomputed for both kinds.
                refreshProduct(discountProductId);
            }
            refreshTotals();
            CampaignMustBeReapplied = true;
        }

        private void miRemoveLine_Click(object sender, EventArgs e)
        {
            if (selectedCartRow < 0 || selectedCartRow >= dtLoaded.DefaultView.Count)
            {
                return;
            }
            CampaignMustBeReapplied = true;
            DataRow selected = dtLoaded.DefaultView[selectedCartRow].Row;
            int type = (int)selected["TYPE"];
            int id = 0;
            if (type == (int)DetailType.Item)
            {
                id = (int)selected["ID"];
                // Removes the line and every row with the same product, payment term and unit
                // whose TYPE is below DetailType.SalesmanPromotion. Free-goods rows are left to
                // removeRelatedPromotions.
                DataRow[] rows = dtLoaded.Select("ID = " + id + " AND PAYTERM = " + selected["PAYTERM"] + " AND UNIT_INDEX = " + selected["UNIT_INDEX"] + " AND TYPE < " + (int)DetailType.SalesmanPromotion);
                foreach (DataRow dr in rows)
                {
                    dtLoaded.Rows.Remove(dr);
                }
            }
            else if (type == (int)DetailType.SalesmanDiscountOveritem || type == (int)DetailType.CampaignDiscountOveritem)
            {
                id = (int)selected["ID"];
                int i;
                // Walks up the view to the nearest product line above, which owns the discount;
                // this relies on the view being in cart order.
                for (i = selectedCartRow - 1; (int)dtLoaded.DefaultView[i].Row["TYPE"] != (int)DetailType.Item; --i)
                {
                }
                DataRow productRow = dtLoaded.DefaultView[i].Row;
                dtLoaded.Rows.Remove(selected);
                updateDiscounts(productRow);
            }
            else
            {
                // Free rows refresh their own product. Invoice discount rows keep id 0 and lead
                // only to the totals being recomputed.
                if (type == (int)DetailType.SalesmanPromotion || type == (int)DetailType.CampaignPromotion)
                    id = (int)selected["ID"];
                dtLoaded.Rows.Remove(selected);
            }
            if (id != 0)
            {
                // refreshProduct must run before removeRelatedPromotions, which reads the
                // product's TOTAL.
                refreshProduct(id);
                removeRelatedPromotions(id);
            }
            refreshTotals();
        }

        private void miRemoveAll_Click(object sender, EventArgs e)
        {
            if (dtLoaded.Rows.Count == 0)
            {
                return;
            }
            // Asks for confirmation first, with No as the default button.
            if (MessageBox.Show(Resource.Get("frmOrderGrid.alllineswillberemoved"), Resource.Get("frmOrderGrid.approval"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            emptyCart();
        }

        #endregion
    }
}
