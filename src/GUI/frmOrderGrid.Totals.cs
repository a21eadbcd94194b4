/*
 * Computes the order grid's cart totals and loads an order into the form. calculateRoundedValues
 * walks dtCart from its last row to its first. Item-discount rows are held until the product row
 * above them is reached, and document-discount rows apply to every product row above them.
 * VAT-included products use decimal arithmetic with a per-unit VAT amount taken from dtProducts,
 * while other products use doubles rounded to two digits at each step. The three private helpers
 * group product rows by VAT rate to produce the VAT totals. LoadData sets the customer, document
 * number, risk fields and combos, then builds the product and cart tables before refreshing
 * discounts and totals.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.DevUtils.GUI;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fills the R_* columns of every product row, writes discount amounts back onto the
        /// discount rows, and sets the rounded* fields. It reads customer.ExemptVat and dtProducts,
        /// so both must be set before it is called.
        /// </summary>
        public void calculateRoundedValues()
        {
            // Several of these fields are summed with += further down, so this reset keeps a
            // second call from adding onto the previous result.
            roundedCostBeforeDiscounts = 0.0M;
			roundedVatBeforeDiscounts = 0.0M;

			roundedCostBeforeDiscountsAlt = 0.0M;
			roundedVatAfterOverallDiscounts = 0.0M;
			roundedVatAfterOverallDiscountsAlt = 0.0M;

			roundedCostAfterOverallDiscounts = 0.0M;
			roundedCostAfterOverallDiscountsAlt = 0.0M;

			roundedVatAfterOveritemDiscounts = 0.0M;
			roundedCostAfterOveritemDiscounts = 0.0M;
			roundedGrandTotal = 0.0M;

    	    // An empty cart leaves every rounded total at zero.
    	    if (dtCart.Rows.Count == 0)
            {
                return;
    	    }
            // Discount rows cannot stand alone. If no product row (TYPE=1) is left, the remaining
            // discount rows are cleared and the totals stay at zero.
            DataRow[] rows = dtCart.Select("TYPE=1");
    	    if (rows == null || rows.Length == 0) 
            {
                dtCart.Clear();
                return;
            }

            // Item-discount rows wait on this stack until the next product row above them is
            // reached. Document-discount rows stay in this list and are applied to every product
            // row reached afterwards.
            Stack<DataRow> discountItem = new Stack<DataRow>();
            List<DataRow> discountDocument = new List<DataRow>();

            decimal tcostbeforediscount = 0.0M;
            decimal overitemdiscount = 0.0M;
            decimal totaldiscount = 0.0M;

            // Going from the last row to the first means a discount row is seen before the product
            // rows that precede it in the cart, which is what lets it attach to them.
            for (int i = dtCart.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dtCart.Rows[i];
                if (((int) dr["TYPE"]) == ((int) belveBexColumnGridType.DOC_DISC) 
                    || ((int) dr["TYPE"]) == ((int) belveBexColumnGridType.DOC_PABYDISC))
                {
                    // Inserting at index 0 keeps the list in the cart's top-to-bottom order, so
                    // document discounts compound in the order they appear.
                    discountDocument.Insert(0,dr);
                }
                else if (((int) dr["TYPE"]) == ((int) belveBexColumnGridType.ITM_PABYDISC)
                    || ((int) dr["TYPE"]) == ((int) belveBexColumnGridType.ITM_DISC))
                {
                    // Popping later returns the discount nearest below the product first, so item
                    // discounts also apply in cart order.
                    discountItem.Push(dr);
                }
                else if (((int) dr["TYPE"]) == ((int) belveBexColumnGridType.ITM)) //Product
                {
                    // The cart row's ID must match a row in dtProducts, because indexing [0] into
                    // an empty Select result throws.
                    if (Convert.ToBoolean(dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATINCLUDED"]))
                    {
                        decimal dtlvatincamount = 0.0M;

			            // For a VAT-exempt customer the VAT amount stays 0, so the net price
			            // equals PRICE and the derived VAT rate is 0.
			            if (!customer.ExemptVat) 
                        {
                            dtlvatincamount = Convert.ToDecimal(dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATAMOUNT"] == DBNull.Value ? 0 : dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATAMOUNT"]);
			            }

			            // PRICE covers UNITX units and includes VAT. For example, with PRICE 120,
			            // VATAMOUNT 20 and UNITX 1, the net price is 100 and the rate on the next
			            // line is 20 * 100 / 100 = 20.
			            decimal dtlpriceval = Convert.ToDecimal(dr["PRICE"]) - (dtlvatincamount * Convert.ToDecimal(dr["UNITX"]));
			            decimal dtlvatperval = ((dtlvatincamount * Convert.ToDecimal(dr["UNITX"]) * 100M) / dtlpriceval);

                        dr["R_PRICE"] = dtlpriceval;
                		dr["R_QUANTITY"] = (double)dr["QUANTITY"];
                		dr["R_VATPER"] = dtlvatperval;

                		dr["R_COST_BEFORE_DISCOUNT"] = dtlpriceval * Convert.ToDecimal(dr["R_QUANTITY"]);
                		dr["R_VAT_BEFORE_DISCOUNT"] = dtlvatincamount * Convert.ToDecimal(dr["R_QUANTITY"]) * Convert.ToDecimal(dr["UNITX"]);

                        dr["R_COST_AFTER_OVERITEM"] = Convert.ToDecimal(dr["R_COST_BEFORE_DISCOUNT"]);
                		dr["R_OVERITEM_DISCOUNT"] = 0.0;

                        tcostbeforediscount += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_COST_BEFORE_DISCOUNT"]) * ((100 + Convert.ToDouble(dr["R_VATPER"])) / 100), Settings.CalculatingRoundDigits));

                		while (discountItem.Count > 0)
                        {
                            DataRow ditem = discountItem.Pop();
                            // Each item discount is taken from the amount left after the previous
                            // one. Two 10% discounts on 200 give 20 and then 18, which leaves 162.
                            ditem["R_OVERITEM_DISCOUNT"] = Convert.ToDecimal(dr["R_COST_AFTER_OVERITEM"]) * (Convert.ToDecimal(ditem["DISCOUNT_PER"]) * Convert.ToDecimal(0.01));
                    		dr["R_OVERITEM_DISCOUNT"] = Convert.ToDecimal(dr["R_OVERITEM_DISCOUNT"]) + Convert.ToDecimal(ditem["R_OVERITEM_DISCOUNT"]);
                    		dr["R_COST_AFTER_OVERITEM"] = Convert.ToDecimal(dr["R_COST_AFTER_OVERITEM"]) - Convert.ToDecimal(ditem["R_OVERITEM_DISCOUNT"]);
                            overitemdiscount += Convert.ToDecimal(ditem["R_OVERITEM_DISCOUNT"]);
                        }

                        // VAT after item discounts uses the derived rate, so a remaining 180 at 20
                        // gives 36.
                        dr["R_VAT_AFTER_OVERITEM"] = Convert.ToDecimal(dr["R_COST_AFTER_OVERITEM"]) * dtlvatperval * Convert.ToDecimal(0.01);

                        dr["R_COST_AFTER_OVERALL"] = dr["R_COST_AFTER_OVERITEM"];
                		dr["R_OVERALL_DISCOUNT"] = 0.0;

                		foreach (DataRow ditem in discountDocument)
                        {
                            // The document-discount row's R_OVERALL_DISCOUNT is overwritten for
                            // each product. After the loop it holds only the amount from the
                            // product row processed last.
                            ditem["R_OVERALL_DISCOUNT"] = Convert.ToDecimal(dr["R_COST_AFTER_OVERALL"]) * (Convert.ToDecimal(ditem["DISCOUNT_PER"]) * Convert.ToDecimal(0.01));
                    		dr["R_OVERALL_DISCOUNT"] =  Convert.ToDecimal(dr["R_OVERALL_DISCOUNT"]) + Convert.ToDecimal(ditem["R_OVERALL_DISCOUNT"]);
                    		dr["R_COST_AFTER_OVERALL"] =  Convert.ToDecimal(dr["R_COST_AFTER_OVERALL"]) - Convert.ToDecimal(ditem["R_OVERALL_DISCOUNT"]);
                            totaldiscount += Convert.ToDecimal(ditem["R_OVERALL_DISCOUNT"]);
                        }

                        dr["R_VAT_AFTER_OVERALL"] = Convert.ToDecimal(dr["R_COST_AFTER_OVERALL"]) * dtlvatperval * Convert.ToDecimal(0.01);

                        roundedCostBeforeDiscountsAlt += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_COST_BEFORE_DISCOUNT"]), Settings.CalculatingRoundDigits));
			            roundedVatBeforeDiscounts += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_VAT_BEFORE_DISCOUNT"]), Settings.CalculatingRoundDigits));

                        // These two values are recomputed over all VAT-included product rows on
                        // each pass and assigned rather than added, so the value from the last
                        // product row processed is the one kept.
                        roundedVatAfterOverallDiscountsAlt = Convert.ToDecimal(Common.Round(calculateTotalVatIncludedForColumn("R_COST_AFTER_OVERALL"), Settings.CalculatingRoundDigits));
                        roundedVatAfterOverallDiscounts = Convert.ToDecimal(Common.Round(calculateTotalVatIncludedForColumn(), Settings.CalculatingRoundDigits));

                        roundedCostAfterOverallDiscountsAlt += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_COST_AFTER_OVERALL"]), Settings.CalculatingRoundDigits));

                        roundedVatAfterOveritemDiscounts += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_VAT_AFTER_OVERITEM"]), Settings.CalculatingRoundDigits));
			            roundedCostAfterOveritemDiscounts += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_COST_AFTER_OVERITEM"]), Settings.CalculatingRoundDigits));

			            // The grand total adds each line's net cost after all discounts, grossed
			            // up by its rate and rounded per line.
			            roundedGrandTotal += Convert.ToDecimal(Common.Round(Convert.ToDouble(dr["R_COST_AFTER_OVERALL"]) * ((100 + Convert.ToDouble(dr["R_VATPER"])) / 100), Settings.CalculatingRoundDigits));
                
                		// Net cost after discounts is derived as grand total minus VAT instead of
                		// being summed, so it agrees with the rounded gross figures.
                		roundedCostAfterOverallDiscounts = roundedGrandTotal - roundedVatAfterOverallDiscounts;
                		roundedCostBeforeDiscounts = tcostbeforediscount - roundedVatBeforeDiscounts;
                    }
                    else
                    {
                        // This is the VAT-excluded path. Values are doubles, and each step is
                        // rounded through Common.Round so that line totals build on already
                        // rounded figures.
                        dr["R_PRICE"] = Common.Round((double)dr["PRICE"], 5);
                        dr["R_QUANTITY"] = Common.Round((double)dr["QUANTITY"], 2);
                        // VAT_PER is stored as a fraction and R_VATPER as a percent. For example,
                        // 0.2 becomes 20.
                        dr["R_VATPER"] = Common.Round((double)dr["VAT_PER"] * 100, 2);

                        // For example, a PRICE of 10 and a QUANTITY of 3 give a cost of 30, and at
                        // 20 the VAT on the next line is 6.
                        dr["R_COST_BEFORE_DISCOUNT"] = Common.Round( ((double)dr["R_PRICE"]) * ((double)dr["R_QUANTITY"]) ,2);
                        dr["R_VAT_BEFORE_DISCOUNT"] = Common.Round(((double)dr["R_COST_BEFORE_DISCOUNT"]) * ((double)dr["R_VATPER"]) * 0.01, 2);

                        dr["R_COST_AFTER_OVERITEM"] = dr["R_COST_BEFORE_DISCOUNT"];
                        dr["R_OVERITEM_DISCOUNT"] = 0.0;

                        while (discountItem.Count > 0)
                        {
                            DataRow ditem = discountItem.Pop();
                            ditem["R_OVERITEM_DISCOUNT"] = Common.Round( ((double)dr["R_COST_AFTER_OVERITEM"]) * Common.Round( ((double)ditem["DISCOUNT_PER"]) * 0.01, 4), 2);
                            dr["R_OVERITEM_DISCOUNT"] = Common.Round(((double)dr["R_OVERITEM_DISCOUNT"]) + ((double)ditem["R_OVERITEM_DISCOUNT"]), 2);
                            dr["R_COST_AFTER_OVERITEM"] = Common.Round(((double)dr["R_COST_AFTER_OVERITEM"]) - ((double)ditem["R_OVERITEM_DISCOUNT"]), 2);
                        }

                        dr["R_VAT_AFTER_OVERITEM"] = Common.Round(((double)dr["R_COST_AFTER_OVERITEM"]) * ((double)dr["R_VATPER"]) * 0.01, 2);

                        dr["R_COST_AFTER_OVERALL"] = dr["R_COST_AFTER_OVERITEM"];
                        dr["R_OVERALL_DISCOUNT"] = 0.0;

                        foreach (DataRow ditem in discountDocument)
                        {
                            ditem["R_OVERALL_DISCOUNT"] = Common.Round(((double)dr["R_COST_AFTER_OVERALL"]) * Common.Round(((double)ditem["DISCOUNT_PER"]) * 0.01, 4),2);
                            dr["R_OVERALL_DISCOUNT"] = Common.Round(((double)dr["R_OVERALL_DISCOUNT"]) + ((double)ditem["R_OVERALL_DISCOUNT"]), 2);
                            dr["R_COST_AFTER_OVERALL"] = Common.Round(((double)dr["R_COST_AFTER_OVERALL"]) - ((double)ditem["R_OVERALL_DISCOUNT"]), 2);
                        }

                        dr["R_VAT_AFTER_OVERALL"] = Common.Round(((double)dr["R_COST_AFTER_OVERALL"]) * ((double)dr["R_VATPER"]) * 0.01, 2);
                        
                        // These totals are taken with DataTable.Compute over all TYPE=1 rows, so
                        // each pass replaces them instead of adding to them.
                        roundedCostBeforeDiscounts = Convert.ToDecimal(Common.Round(((double)dtCart.Compute("SUM(R_COST_BEFORE_DISCOUNT)", "TYPE = 1")), Settings.CalculatingRoundDigits));
			            roundedVatBeforeDiscounts = Convert.ToDecimal(Common.Round(((double)dtCart.Compute("SUM(R_VAT_BEFORE_DISCOUNT)", "TYPE = 1")), Settings.CalculatingRoundDigits));
                        roundedCostAfterOveritemDiscounts = Convert.ToDecimal(Common.Round(((double)dtCart.Compute("SUM(R_COST_AFTER_OVERITEM)","TYPE = 1")), Settings.CalculatingRoundDigits));
                        roundedVatAfterOveritemDiscounts = Convert.ToDecimal(Common.Round(((double)dtCart.Compute("SUM(R_VAT_AFTER_OVERITEM)","TYPE = 1")), Settings.CalculatingRoundDigits));
                        roundedCostAfterOverallDiscounts = Convert.ToDecimal(Common.Round(((double)dtCart.Compute("SUM(R_COST_AFTER_OVERALL)", "TYPE = 1")), Settings.CalculatingRoundDigits));

			            // When the setting is on, VAT is charged on the undiscounted cost, so
			            // discounts lower only the net amount.
			            if (Settings.DoNotIncludeDiscountsInVatCalculation)
                        {
                            roundedVatAfterOverallDiscounts = Convert.ToDecimal(Common.Round(calculateTotalVatForColumn("R_COST_BEFORE_DISCOUNT"), Settings.CalculatingRoundDigits));
                        }
                        else
                        {
                            roundedVatAfterOverallDiscounts = Convert.ToDecimal(Common.Round(calculateTotalVatForColumn("R_COST_AFTER_OVERALL"), Settings.CalculatingRoundDigits));
                        }
                    }
                }
            }
	    } 
        /// <summary>
        /// Returns the VAT for VAT-included product rows, taken from the given column as column *
        /// R_VATPER / 100. Amounts are grouped by rate, and each group is rounded before the groups
        /// are summed. For example, rows of 100 and 50 at 20 form one group worth 30.
        /// </summary>
        private double calculateTotalVatIncludedForColumn(string columnName)
		{
			double retVal = 0;
			Hashtable rates = new Hashtable();

			foreach (DataRow dr in dtCart.Select("TYPE = 1"))
            {
                if (Convert.ToBoolean(dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATINCLUDED"]))
                {
                    try
                    {
                        // If a cast here fails, the empty catch skips that row without changing
                        // the result.
                        if (rates.ContainsKey((double)dr["R_VATPER"]))
                        {
                            rates[(double)dr["R_VATPER"]] = (double)rates[(double)dr["R_VATPER"]] + ((double)dr[columnName] * (((double)dr["R_VATPER"] / 100)));
                        }
                        else
                        {
                            rates.Add((double)dr["R_VATPER"], (double)dr[columnName] * (((double)dr["R_VATPER"]/100)));
                        }
                    }
                    catch
                    {
                    }
                }
            }
			
			// Rounding each rate group before summing can differ slightly from rounding a single
			// overall sum.
			foreach (object key in rates.Keys)
				retVal += Common.Round((double)rates[key], Settings.CalculatingRoundDigits);

            return Common.Round(retVal, Settings.CalculatingRoundDigits);
    	}
        /// <summary>
        /// Sums VAT for VAT-included product rows from each line's gross total. It subtracts the
        /// scaled VATAMOUNTPART1, applies the fixed 1.18 and 0.18 factors to the rest, and adds
        /// part1 back. For example, with part1 10 and total 128, it adds (118 / 1.18 * 0.18) + 10 =
        /// 28.
        /// </summary>
        private double calculateTotalVatIncludedForColumn()
		{
            double retVal = 0;
			double total = 0;

            decimal dtlvatincamountpart1 = 0;
			decimal dtlvatincamountpart2 = 0;

			Hashtable rates = new Hashtable();

			foreach (DataRow dr in dtCart.Select("TYPE = 1"))
            {
                // Null part amounts in dtProducts count as 0. They are scaled by R_QUANTITY and
                // UNITX inside the try block.
                dtlvatincamountpart1 = ((DataRow)dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]).IsNull("VATAMOUNTPART1") ? 0 : Convert.ToDecimal(dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATAMOUNTPART1"]);
			    dtlvatincamountpart2 = ((DataRow)dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]).IsNull("VATAMOUNTPART2") ? 0 : Convert.ToDecimal(dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATAMOUNTPART2"]);
			    
                try
                {
                    dtlvatincamountpart1 = dtlvatincamountpart1 * Convert.ToDecimal(dr["R_QUANTITY"])* Convert.ToDecimal(dr["UNITX"]);
                    dtlvatincamountpart2 = dtlvatincamountpart2 * Convert.ToDecimal(dr["R_QUANTITY"]) * Convert.ToDecimal(dr["UNITX"]);

			        if (Settings.DoNotIncludeDiscountsInVatCalculation)
                    {
                        total = ((double)dr["R_COST_BEFORE_DISCOUNT"]) + ((double)dr["R_VAT_BEFORE_DISCOUNT"]);
                    }
                    else
                    {
                        total = ((double)dr["R_COST_AFTER_OVERALL"]) + ((double)dr["R_VAT_AFTER_OVERALL"]);
                    }

			        // Only VAT-included products add to a rate group. Other product rows are read
			        // but contribute nothing.
			        if (Convert.ToBoolean(dtProducts.Select("ID =" + Convert.ToInt32(dr["ID"]))[0]["VATINCLUDED"]))
                    {
                        if (rates.ContainsKey((double)dr["R_VATPER"]))
                        {
                            rates[(double)dr["R_VATPER"]] = (double)rates[(double)dr["R_VATPER"]] + (((total - (double)(dtlvatincamountpart1)) / 1.18 * 0.18) + (double)dtlvatincamountpart1);
                        }
                        else
                        {
                            rates.Add((double)dr["R_VATPER"], (((total - (double)dtlvatincamountpart1) / 1.18 * 0.18) + (double)dtlvatincamountpart1));
                        }
                    }
                }
                catch
                {
                }
            }

            foreach (object key in rates.Keys)
			{
				retVal += Common.Round((double)rates[key], Settings.CalculatingRoundDigits);
			}

            // A VAT-exempt customer always gets 0, whatever the groups sum to.
            if (customer.ExemptVat)
			    return 0.0;
		    else
				return Common.Round(retVal, Settings.CalculatingRoundDigits);
    	}
        /// <summary>
        /// Returns VAT for all product rows. It sums the given column per VAT_PER fraction, then
        /// multiplies each group by its rate and rounds it. For example, a group of 30 at 0.2 gives
        /// 6. VAT-exempt customers get 0.
        /// </summary>
        private double calculateTotalVatForColumn(string columnName)
		{
			double retVal = 0;
			Hashtable rates = new Hashtable();

			foreach (DataRow dr in dtCart.Select("TYPE = 1"))
            {
                try
                {
			        if (rates.ContainsKey((double)dr["VAT_PER"]))
                    {
				        rates[(double)dr["VAT_PER"]] = (double)rates[(double)dr["VAT_PER"]]+((double)dr[columnName]);
			        }
                    else
                    {
				        rates.Add((double)dr["VAT_PER"],(double)dr[columnName]);
			        }
                }
                catch
                {
                }
            }
			
			foreach (object key in rates.Keys)
            {
				retVal += Common.Round(((double)rates[key]) * ((double)key), Settings.CalculatingRoundDigits);
            }
			
            if (customer.ExemptVat)
			    return 0.0;
		    else
				return Common.Round(retVal, Settings.CalculatingRoundDigits);
    	}

        /// <summary>
        /// Loads an order into the form. It resets state, reads the order, customer and document
        /// numbers, fills the filter combos, builds the product and cart tables, then refreshes
        /// discounts and totals. The customer is assigned before the tables are built, because the
        /// total calculations read customer.ExemptVat.
        /// </summary>
        public void LoadData(clsDB DB, int orderListId, bool cancelInvoiceAndPrint)
        {
            // sendAllAndPrint ends up equal to cancelInvoiceAndPrint. The same flag also chooses
            // between loadPriceColumn and startColumnLoader further down.
            this.sendAllAndPrint = false;
            if (cancelInvoiceAndPrint)
            {
                this.sendAllAndPrint = true;
            }

            this.threadfinished = false;
            this.threadkill = false;

            Reset();
            SetMenusUnChecked();

            this.UnWriteDocument = false;
            this.DB = DB;
            this.visit = null;

            // The order list supplies the customer ID, pay term, date, document numbers and
            // company selections used below.
            clsOrderList orderList = DB.getOrderList(orderListId, false);

            this.OrderInstoreListId = DB.OrderInstoreList(orderListId);
            this.HasInstoreDataEntered = false;

            this.customer = DB.getCustomer(orderList.customerID); 
            this.ReturnSentWait = orderList.ReturnSentWait;
            this.CurrencyId = 1;
            this.OrderListId = orderListId;
            this.txtNote.Text = DB.GetOrderNote(orderListId);
            this.txtCustomerDocNo.Text = DB.GetOrderCustomerDocumentBeginNo(orderListId);

            this.orderdate = orderList.orderDate;

            InitializeMyComponent();

            // With ReturnSentWait 0, the order's own begin number is shown. Otherwise a number is
            // built as prefix, current number and postfix for document type 1 under HotSell, or
            // type 4 otherwise.
            if (orderList.ReturnSentWait == 0)
            {
                this.lbDocNo.Text = orderList.DocumentBeginNo.ToString();
                this.BeginDocumentPostfix = orderList.BeginDocumentPostfix;
                this.BeginDocumentPrefix = orderList.BeginDocumentPrefix;
            }
            else
            {
                if (Settings.HotSell)
                {
                    this.lbDocNo.Text = this.DB.GetDocumentPrePostFix(1, "Prefix").ToString() + this.DB.GetDocumentCurrentNo(1).ToString() + this.DB.GetDocumentPrePostFix(1, "Postfix").ToString();
                    this.BeginDocumentPostfix = this.DB.GetDocumentPrePostFix(1, "Postfix").ToString();
                    this.BeginDocumentPrefix = this.DB.GetDocumentPrePostFix(1, "Prefix").ToString();
                }
                else
                {
                    this.lbDocNo.Text = this.DB.GetDocumentPrePostFix(4, "Prefix").ToString() + this.DB.GetDocumentCurrentNo(4).ToString() + this.DB.GetDocumentPrePostFix(4, "Postfix").ToString();
                    this.BeginDocumentPostfix = this.DB.GetDocumentPrePostFix(4, "Postfix").ToString();
                    this.BeginDocumentPrefix = this.DB.GetDocumentPrePostFix(4, "Prefix").ToString();
                }
            }

            // Example: with a limit of 1000, a balance of 300 and a risk of 200, this branch shows
            // 500 remaining, while the other branch shows 800.
            if (Settings.UseOpenBalanceForCalculatingRisk)
            {
                this.txtRisk.Text = customer.Balance.ToString();
                this.txtRemainingRisk.Text = Convert.ToString(customer.RiskLimit - (customer.Balance + customer.Risk));
                this.txtRiskLimit.Text = customer.RiskLimit.ToString();
            }
            else
            {
                this.txtRisk.Text = customer.Risk.ToString();
                this.txtRemainingRisk.Text = Convert.ToString(customer.RiskLimit - customer.Risk);
                this.txtRiskLimit.Text = customer.RiskLimit.ToString();
            }

            populateTermCombo(orderList.PayTermID);
            // DueDay is taken from the pay term only when it is still negative, so a value already
            // set is kept.
            if (DueDay < 0)
                DueDay = getPaytermDueDay(orderList.PayTermID);
            populateProductGroupCombo(0);
            // "0" hides the brand filter and widens the group combo's space, "1" fills brands, and
            // any other value fills brand groups.
            if (Settings.ShowBrandFilter == "0")
            {
                cbProductBrand.Hide();
                cbProductGroup.Dock = DockStyle.Right;
                this.txtSearch.Width = 120;
            }
            else if (Settings.ShowBrandFilter == "1")
            {
                cbProductBrand.Show();
                populateProductBrandCombo(0);
            }
            else
            {
                cbProductBrand.Show();
                populateProductBrandGroupCombo(0);
            }
            setAllocationState();

            // The products table is created and filled before the cart, because cart rows are
            // matched to dtProducts by ID when totals are computed.
            createProductsDataTable();
            populateProductsTable();
            createCartDataTable();
            populateCartTable(orderList);
            updateCartDiscounts();
            refrehUpdatedProducts();
            refreshTotals();

            if (!cancelInvoiceAndPrint)
                startColumnLoader(false, true);
            else
                loadPriceColumn();

            this.initialized = true;
            this.canwriteinvoice = Settings.CanPrintDoc;
            // The print items follow Settings.CanPrintDoc only when ReturnSentWait is 0. Otherwise
            // they are disabled.
            if (ReturnSentWait == 0)
            {
                if (!canwriteinvoice)
                {
                    this.miPrinting.Enabled = false;
                    this.miPrintInvoice.Enabled = false;
                }
                else
                {
                    this.miPrinting.Enabled = true;
                    this.miPrintInvoice.Enabled = true;
                }
            }
            else
            {
                this.miPrinting.Enabled = false;
                this.miPrintInvoice.Enabled = false;

            }
            this.miPrinting.Enabled = false;
            this.miPrintInvoice.Enabled = false;
            
            // An empty cart leaves dtCartSnapShot as it was. Otherwise it holds an independent
            // copy of the loaded cart.
            if (dtCart.Rows.Count > 0)
            {                
                dtCartSnapShot = dtCart.Copy();
            }
            if (Settings.ShowCompanySelectTab)
            {
                // A positive SelectedCompanyID selects indirect shipping and preselects the saved
                // company and subcompany. Otherwise direct shipping is selected and both combos
                // are disabled.
                if (orderList.SelectedCompanyID > 0)
                {
                    this.rbIndirectShip.Checked = true;
                    this.cbCompany.Enabled = true;
                    this.cbSubCompany.Enabled = true;
                    populateSubCompanyListCombo(orderList.SelectedSubCompanyID, 0);
                    populateCompanyListCombo(orderList.SelectedCompanyID, 0);
                }
                else
                {
                    this.rbDirectShip.Checked = true;
                    this.cbCompany.Enabled = false;
                    this.cbSubCompany.Enabled = false;
                    populateSubCompanyListCombo(0);
                    populateCompanyListCombo(0);
                }
                updateCompanyTabLabel();
            }

            // Group-code combos are filled only when extra info is shown and OrderState is not -1.
            if (Settings.ShowExtraInfoInOrderGrid && Settings.OrderState != -1)
                populateGroupCodeCombos(false);
        }
    }
}
