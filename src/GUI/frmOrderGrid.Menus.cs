/*
 * Menu handlers of the order entry form, sharing its cart (dtCart), product list (dtProducts),
 * customer and campaign flags. Finishing an order validates the total, the balance limit and the
 * company choice, may apply campaigns, stops the background thread and then compares dtCart with
 * dtCartSnapShot to decide whether campaigns must be reapplied. Applying campaigns rebinds the
 * grid and retakes that snapshot, so the two handlers work as a pair. Other handlers fill the cart
 * from suggestions or stock limits and change a row's quantity. The reprint handler cancels the
 * sent invoice, saves it again and moves stock and balance inside one command, rolling back on a
 * stock shortage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;


using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.GUI;
using bravaNia.Utils;
using System.Globalization;

namespace bravaNia.GUI
{
	/**
	* Siparis yapilan ekran
	*/
	public partial class frmOrderGrid : System.Windows.Forms.Form
	{
        /// <summary>
        /// Each check that fails shows a message and returns before DialogResult is set, so the
        /// form stays open and the cart is unchanged; only reaching the end sets OK and closes the
        /// modal form.
        /// </summary>
        private void miExit_Click(object sender, System.EventArgs e)
        {
            if (Convert.ToDouble(txtTotalCost.Text) > 20000000)
            {
                MessageBox.Show(
                    "Fatura/Sipariş toplamınız maksimum seviyeyi geçmiştir. Lütfen daha düşük miktarlarda işlem yapınız.",
                    "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return;
            }

            // Applies only when OrderState is -1 (the same value that saves a Hotsale in
            // miPrinting_Click), the limit is above 1 and the cart has rows; a balance equal to
            // the limit already blocks.
            if (Utils.Settings.OrderState == -1 && Settings.BlockInvoiceBalanceLimit > 1 && dtCart.Rows.Count > 0 &&
                customer.Balance >= Settings.BlockInvoiceBalanceLimit)
            {
                MessageBox.Show("Fatura açık hesap limitini aştınız.", "",
                    MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                return;
            }

            // Company checks run only when the tab is shown and the cart has rows; otherwise
            // SelectedCompanyId, SelectedSubCompanyId and ShipType keep their earlier values.
            if (Utils.Settings.ShowCompanySelectTab && dtCart.Rows.Count > 0)
            {
                // With a positive limit, indirect shipping needs a company, and direct shipping
                // needs a cart total strictly above the limit: with limit 1000, a total of exactly
                // 1000 is refused and 1000.01 passes.
                if (Utils.Settings.CompanySelectMandatoryLimit > 0)
                {
                    // Sepetteki tüm ürünlerin tutarı
                    double cartTotal = 0;
                    // Sums COST over every cart row, whatever its TYPE.
                    foreach (DataRow dr in dtCart.Rows) cartTotal += Convert.ToDouble(dr["COST"]);
                    // Mal müzakereli-dolaylı müşteri için firma seçim kontrolü
                    if (rbIndirectShip.Checked && cbCompany.SelectedIndex <= 0)
                    {
                        MessageBox.Show(
                            String.Format(Resource.Get("frmOrderGrid.CompanySelectMandatory"),
                                          Utils.Settings.CompanySelectMandatoryLimit), "", MessageBoxButtons.OK,
                            MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                        // Switches to the company tab so the user lands where the missing choice
                        // is made.
                        tabControl.SelectedIndex = tabControl.TabPages.IndexOf(tbCompany);
                        return;
                    }
                    // Doğrudan sevk yapılamayacak koşul kontrolü
                    if (rbDirectShip.Checked && cartTotal <= Utils.Settings.CompanySelectMandatoryLimit)
                    {
                        MessageBox.Show(
                            String.Format(Resource.Get("frmOrderGrid.UnderLimitCanNotDirect"),
                                          Utils.Settings.CompanySelectMandatoryLimit), "", MessageBoxButtons.OK,
                            MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                        tabControl.SelectedIndex = tabControl.TabPages.IndexOf(tbCompany);
                        return;
                    }
                }
                else if (rbIndirectShip.Checked && cbCompany.SelectedIndex <= 0)
                {
                    // Firma seçimi listedeki Mal Müzakereli-Dolaylı müşteriler için zorunludur
                    MessageBox.Show(
                        String.Format(Resource.Get("frmOrderGrid.CompanySelectMandatory"),
                                      Utils.Settings.CompanySelectMandatoryLimit), "", MessageBoxButtons.OK,
                        MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    tabControl.SelectedIndex = tabControl.TabPages.IndexOf(tbCompany);
                    return;
                }
                // Both branches read the same combo values; only ShipType differs, 0 for indirect
                // and 1 otherwise. Index 0 counts as no selection in the checks above.
                if (rbIndirectShip.Checked)
                {
                    SelectedCompanyId = Convert.ToInt32(cbCompany.SelectedValue);
                    SelectedSubCompanyId = Convert.ToInt32(cbSubCompany.SelectedValue);
                    ShipType = 0;
                }
                else
                {
                    SelectedCompanyId = Convert.ToInt32(cbCompany.SelectedValue);
                    SelectedSubCompanyId = Convert.ToInt32(cbSubCompany.SelectedValue);
                    ShipType = 1;
                }
            }

            // Sipariş/Fatura kaydetmeden once kampanyaları uygula. Kaydettiğimiz tablolardaki tutarlar kampanyalı tutarlardan olsun
            if (Utils.Settings.ApplyingPromotion & miCampaign.Enabled &&
                Utils.Settings.AutoApplyCampaign && dtCart.Rows.Count > 0 && ReturnSentWait != 0)
            {
                // Eğer sadece hediye miktarlarının artması gibi durumlarda  tekrar Kampanya uygulamaya gerek kalmaz. 
                // Sadece önceki Kampanyanın silinip yeniden uygulanma işlemi yapılmasına gerek kalmaz.
                // Dolayısıyla önceki Kampanya uygulandıktan sonra bir kez daha tıklanınca tekrar girer uygular
                if (!CampaignApplied || CampaignMustBeReapplied)
                {
                    // Sender and args are null here. The call also retakes dtCartSnapShot, so the
                    // comparison below finds no difference right after an automatic run.
                    // ReturnSentWait is set to 0 by miPrinting_Click, which turns this step off
                    // after a reprint.
                    miCampaign_Click(null, null);
                }
            }

            // threadkill asks the background thread to stop; the loop polls every 100 ms and pumps
            // messages so the UI keeps responding, and ends only once threadfinished is true.
            Common.PushCursor(Cursors.WaitCursor);
            threadkill = true;
            while (!threadfinished)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }

            // The snapshot is the cart as it stood after the last campaign run; with no snapshot,
            // or an empty one, CampaignMustBeReapplied keeps its value.
            if (dtCartSnapShot != null && dtCartSnapShot.Rows.Count > 0)
            {
                if (!CompareDataTable(dtCartSnapShot, (DataTable) dtCart))
                {
                    // 2.4.8 Eklenen ÜRÜN vey miktar artışı -> promosyon ürünü eklenmeli
                    CampaignMustBeReapplied = true;
                }
                else
                {
                    CampaignMustBeReapplied = false;
                }
            }
            Common.PopCursor();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Two-way match of TYPE 1 rows only: every such row in each table needs a row in the other
        /// with the same ID, the same AMOUNT text and equal PAYTERM_PRICE and NET_COST after both
        /// are converted to Int32. Row counts are not compared, so two identical rows match a
        /// single one. AMOUNT is quantity plus unit name, so quantity 5 with unit "KL" compares as
        /// "5KL".
        /// </summary>
        private bool CompareDataTable(DataTable dt1, DataTable dt2)
        {
            foreach (DataRow dr in dt1.Rows)
            {
                if (dr["TYPE"].ToString() == "1")
                {
                    DataRow[] foundRows = dt2.Select("TYPE=1 AND ID=" + dr["ID"] + " AND AMOUNT='" + dr["AMOUNT"] +
                                                     "' AND  Convert(PAYTERM_PRICE,System.Int32)=" +
                                                     Convert.ToInt32(dr["PAYTERM_PRICE"], CultureInfo.InvariantCulture).
                                                         ToString(CultureInfo.InvariantCulture) +
                                                     " AND Convert(NET_COST,System.Int32)=" +
                                                     Convert.ToInt32(Convert.ToDouble(dr["NET_COST"], CultureInfo.InvariantCulture),
                                                                     CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                    if (foundRows.Length == 0) return false;
                }
            }

            // The second pass catches rows present only in dt2, such as newly added products,
            // which the first pass cannot see.
            foreach (DataRow dr in dt2.Rows)
            {
                if (dr["TYPE"].ToString() == "1")
                {
                    DataRow[] foundRows = dt1.Select("TYPE=1 AND ID=" + dr["ID"] + " AND AMOUNT='" + dr["AMOUNT"] +
                                                     "' AND  Convert(PAYTERM_PRICE,System.Int32)=" +
                                                     Convert.ToInt32(dr["PAYTERM_PRICE"], CultureInfo.InvariantCulture).
                                                         ToString(CultureInfo.InvariantCulture) +
                                                     " AND Convert(NET_COST,System.Int32)=" +
                                                     Convert.ToInt32(Convert.ToDouble(dr["NET_COST"], CultureInfo.InvariantCulture),
                                                                     CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
                    if (foundRows.Length == 0) return false;
                }
            }
            return true;
        }
        
		/// <summary>
		/// Adds to the cart each product with a positive STOCK_BASE_LIMIT, using that limit as the
		/// quantity. An exception from any product ends the loop early and is swallowed; the
		/// finally block always restores the cursor.
		/// </summary>
		private void miSuggestOrderApply_Click(object sender, System.EventArgs e)
		{
			try
			{
                Cursor.Current = Cursors.WaitCursor;

                if (Utils.Settings.ShowCustomerProductStockBaseLimit)
                {

                    DataRow[] foundRows = dtProducts.Select("STOCK_BASE_LIMIT > 0");

                    if (foundRows.Length > 0)
                    {
                        foreach (DataRow dr in foundRows)
                        {
                            // With no PRICE in the product row, the price comes from the database
                            // using the customer's pricing codes and the selected payterm;
                            // otherwise the row's price is used with currency 1.
                            if (dr["PRICE"] == DBNull.Value)
                            {
                                product = DB.getProduct((int)dr["ID"], customer.ExtCode, customer.SpeCode,
                                                        GetPaytermId(),
                                                        customer.TradingGroup, customer.SpeCode2, customer.SpeCode3,
                                                        customer.SpeCode4, customer.SpeCode5);
                            }
                            else
                            {
                                product = DB.getProduct((int)dr["ID"]);
                                // Prices are kept as long values scaled by 1,000,000: a PRICE of
                                // 2.5 becomes 2500000 and is divided back to 2.5 when passed to
                                // AddCartSuggestOrder.
                                product.Price = (long)(((double)dr["PRICE"]) * 1000000);
                                product.CurrencyID = 1;
                            }


                                // A negative price skips the product; a price of zero is still
                                // added.
                                if (product.Price >= 0)
                                {
                                    if (AddCartSuggestOrder((product.Price / 1000000.0),
                                            Convert.ToDouble(dr["STOCK_BASE_LIMIT"])))
                                    {
                                        // Resets the add-to-cart panel after each successful add,
                                        // the same state a manual add leaves.
                                        txtQuantity.Text = "0";
                                        txtBarcode.Text = "";
                                        pnAddCart.Visible = false;
                                        txtBarcode.Focus();


                                        {
                                            // Okutulmadan okuma kapatıldığında ürün eklenirken okutulmadan okuma kısmı aktif oluyordu. Onun düşmesi için bu kod satırı eklendi.
                                            string deviceName = GetDeviceName();
                                            // The scanner is re-initialised only on devices whose
                                            // name starts with "CS40".
                                            if (deviceName.StartsWith("CS40"))
                                            {
                                                TextBox_InitScanner();
                                            }
                                        }


                                        if (Utils.Settings.ShowCompanySelectTab)
                                        {
                                            // The cart total has changed, so the company tab label
                                            // is refreshed.
                                            updateCompanyTabLabel();
                                        }
                                    }
                                }
                            }
                        
                    }
                }
			}
			catch
			{
			}
			finally
			{
			    Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Loads the customer's suggested order lines for the configured look-back period, prices
		/// each line for the customer and payterm, then hands the list to populateCartTable. Any
		/// exception, including a bad payterm index, is swallowed and the cart is left unpopulated.
		/// </summary>
		private void miSuggestOrder_Click(object sender, System.EventArgs e)
		{
			try
			{
                Cursor.Current = Cursors.WaitCursor;

				clsOrderList orders = new clsOrderList();

				orders.order = DB.getSuggestedOrderDetails(customer.ID, Utils.Settings.SuggestOrderCheckDateDuration);


                for (int i = 0; i < orders.order.Count; i++)
                {
                    clsOrderDetail temp = (clsOrderDetail)orders.order[i];
//Price AND Name
                    clsProduct productPrice = new clsProduct();
                    productPrice.ID = temp.ProductID;
                    // Every line uses the payterm currently selected in cbPayTerms; the combo
                    // index is used directly as a row index into dtPayterms.
                    int payTermId = (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
                    DB.getPrice(productPrice, customer.ExtCode, customer.SpeCode, payTermId, customer.TradingGroup, customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
                    // The price is copied from the clsProduct that DB.getPrice filled, so the line
                    // carries the same scaled units as product prices elsewhere.
                    temp.ProductPrice = productPrice.Price;
                    temp.PaytermID = payTermId;
                }
				populateCartTable(orders);
			}
			catch
			{
			}
			finally
			{
			    Cursor.Current = Cursors.Default;
			}
        }

		/// <summary>
		/// Called from the menu and from miExit_Click with null arguments. The grid is unbound
		/// while applyCampaign changes dtCart and bound again in finally.
		/// </summary>
		private void miCampaign_Click(object sender, System.EventArgs e)
		{
            GC.Collect();
            Cursor.Current = Cursors.WaitCursor;
			try
			{
                // GridCartten DataSource'u bosalt., tekrar bagla
				dgCart.DataSource = null;
                // TickCount is in milliseconds; the elapsed time is stored on the visit only when
                // a visit exists.
                int currentTimeTicks = System.Environment.TickCount;
                applyCampaign();
                if (visit != null) visit.TimerOrderGridApplyCampaign = System.Environment.TickCount - currentTimeTicks;
			}
            catch (Exception mex)
            {
                mex.ToString();
				// A failure is shown and saved to the error log; the finally block still rebinds
				// the grid and takes the snapshot.
				MessageBox.Show("Error at applyCampaign");
                clsXmlGenerator.SaveError("Error at applyCampaign: " + mex.ToString());
                GC.Collect();
            }
			finally
			{
                Cursor.Current = Cursors.Default;
                //Ve tekrar bagla
				dgCart.DataSource = dtCart;
                // The copy becomes the baseline that miExit_Click compares against, so it is taken
                // after every run, whether or not the campaigns applied cleanly.
                dtCartSnapShot = dtCart.Copy();
                GC.Collect();
            }
		}

		private void miNotes_Click(object sender, System.EventArgs e)
		{
			// Shows the customer's earlier visit reasons in a selection dialog, each item labelled
			// with the visit date as yyyy-MM-dd HH:mm followed by the reason; with none found, a
			// message is shown instead.
			DataTable dtVisitReasons = DB.getVisitReasons(customer.ID);
			if (dtVisitReasons != null && dtVisitReasons.Rows.Count > 0)
			{
				frmSelection frm = new frmSelection(Resource.Get("frmOrderGrid.ordernotes"), false);
				// The info label is made twice its height.
				frm.lblInfo.Height = frm.lblInfo.Height * 2;
			
				List<int> colWidths = new List<int>();
				colWidths.Add(3);
				foreach (DataRow dr in dtVisitReasons.Rows)
				{
					frm.AddItem(
						((DateTime)dr["VisitDate"]).ToString("yyyy-MM-dd HH:mm") + " " + dr["Reason"],
						dr["Reason"].ToString(),
						(int)dr["ID"],
						colWidths
					);
				}

				Common.ShowDialog(frm); 
				// The dialog is disposed after it closes; nothing selected in it is read back.
				frm.Dispose();
				frm = null;
			}
			else
			{ 
				MessageBox.Show(Resource.Get("frmCustList.nooldnotes"));
			}
		}

		/// <summary>
		/// Unlike miCampaign_Click, this leaves dtCartSnapShot and the campaign flags untouched;
		/// totals are recomputed only after the three campaign steps.
		/// </summary>
		private void miRemoveCampaign_Click(object sender, System.EventArgs e)
		{
			resetUpdatedProducts(); 
			removeCampaigns();
			refrehUpdatedProducts();

			refreshTotals();
		}

		private void miPayments_Click(object sender, System.EventArgs e)
		{ frmCustList.DisplayPayments(customer.ID, customer.Name, DB); }

		private void miCalc_Click(object sender, System.EventArgs e)
		{ Utils.Shell.Calc(); }
				
		private void dtShipDate_ValueChanged(object sender, System.EventArgs e)
		{
			// A past date is replaced with today; the second ValueChanged this raises finds today
			// and changes nothing.
			if (dtShipDate.Value < DateTime.Today)
				dtShipDate.Value = DateTime.Today;
		}
 
		/**
		* selectedCartRow ürünün miktarini arttir veya azalt
		*/ 

		private void miChangeAmount_Click(object sender, System.EventArgs e)
		{			
			// selectedCartRow indexes the DefaultView, which may be sorted or filtered, so rows
			// are always read through the view and not through dtCart.Rows.
			if(selectedCartRow >= 0 && selectedCartRow < dtCart.DefaultView.Count)
			{
                // The flag is set before the type check and before any dialog, so even a cancelled
                // or refused edit marks campaigns for reapplying.
                CampaignMustBeReapplied = true;
				// Only item rows and the two promotion row types can be edited; any other type
				// returns at once.
				switch ((DetailType)dtCart.DefaultView[selectedCartRow].Row["TYPE"])
				{
					case DetailType.Item:
					case DetailType.CampaignPromotion:
					case DetailType.SalesmanPromotion:
						break;
					default:
						return; 
				}



                // Both limits stay 0, meaning no check, when the product is not in dtProducts or
                // the column is null.
                int MinimumOrderQuantity = 0;
                int OrderQuantityFactor = 0;
                // UNITX converts the chosen unit to base units and is used for the minimum and
                // factor checks below.
                double UnitX = Convert.ToDouble(dtCart.DefaultView[selectedCartRow]["UNITX"]);
		        int ProductID = (int)dtCart.DefaultView[selectedCartRow].Row["ID"];
                double OldQuantity = (double)dtCart.DefaultView[selectedCartRow].Row["QUANTITY"];
                DataRow[] foundRows = dtProducts.Select("ID = " + ProductID);
                if (foundRows.Length > 0)
                {
                    MinimumOrderQuantity = foundRows[0]["MINIMUM_ORDER_QUANTITY"] != DBNull.Value ? Convert.ToInt32(foundRows[0]["MINIMUM_ORDER_QUANTITY"]) : 0;
                    OrderQuantityFactor = foundRows[0]["ORDER_QUANTITY_FACTOR"] != DBNull.Value ? Convert.ToInt32(foundRows[0]["ORDER_QUANTITY_FACTOR"])  : 0;
                }
                
                

                frmUpDown frm = new frmUpDown(Resource.Get("frmOrderGrid.changeamount"), (string)dtCart.DefaultView[selectedCartRow].Row["NAME"]);

                // Promotion rows from a campaign can only be lowered (the maximum is their current
                // quantity); other rows may go up to 10000, and no row below 1.
                frm.numericUpDown.Minimum = 1;
                if (((DetailType)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == DetailType.CampaignPromotion))
                {
                    frm.numericUpDown.Maximum = Convert.ToDecimal(OldQuantity);
                }
                else
                {
                    frm.numericUpDown.Maximum = 10000;
                }
                frm.numericUpDown.Value = Convert.ToDecimal(OldQuantity);

                if (Common.ShowDialog(frm) != DialogResult.OK)
                    return;

                // NumericUpDown returns a decimal, converted to double to match the QUANTITY
                // column.
                double newQty = Convert.ToDouble(frm.numericUpDown.Value);
                
                if(OldQuantity == newQty) return;

                if (MinimumOrderQuantity != 0)
                {
                    // Checks are done in base units: with UNITX 12 and a new quantity of 2, the 24
                    // base units are refused by a minimum of 30, and by a factor of 5 (24 % 5 = 4)
                    // but not by a factor of 6.
                    if ((newQty * UnitX) < Convert.ToDouble(MinimumOrderQuantity))
                    {
                        MessageBox.Show(Resource.Get("frmOrderGrid.MinimumOrderQuantityException") + " " +
                                        MinimumOrderQuantity);
                        return;
                    }
                }

                if (OrderQuantityFactor != 0)
                {

                    if (((newQty * UnitX) % OrderQuantityFactor) != 0)
                    {
                        MessageBox.Show(String.Format(Resource.Get("frmOrderGrid.OrderQuantityFactorException"),
                                        OrderQuantityFactor));
                        return;
                    }
                }
                // The quantity is written before discounts and AMOUNT are recomputed, since both
                // read the row's new value.
                dtCart.DefaultView[selectedCartRow].Row["QUANTITY"] = newQty;

                //Artacak ise arttığında tekrar kampanya hesaplancak
                //Azalacak ise azaldığında tekrar kampanya hesaplancak
                if (((DetailType)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == DetailType.Item &&
                     (newQty > OldQuantity)) ||
                    (newQty < OldQuantity))
                {
                    CampaignMustBeReapplied = true;
                }




				//Ürünün ToplamTutar,YuvarlanmisKDVli,YuvarlanmisKDVsiz,Iskontoyutoplam,KDVIskontoToplam hesaplandı
				//Eğer SalesmanPromotion ve CampaignPromotion ise bu kısmı atla
                if ((DetailType) dtCart.DefaultView[selectedCartRow].Row["TYPE"] == DetailType.Item)
                { updateDiscounts(dtCart.DefaultView[selectedCartRow].Row); }

                // ------------------------------------------
                // amount kolonu guncelleniyor
                dtCart.DefaultView[selectedCartRow].Row["AMOUNT"] =
                    dtCart.DefaultView[selectedCartRow].Row["QUANTITY"].ToString() + dtCart.DefaultView[selectedCartRow].Row["UNIT_NAME"];

				//satir guncelleniyor
				refreshProduct(ProductID);

                // Totals are refreshed after the row so they include its new amounts.
                refreshTotals();

                if (Utils.Settings.ShowCompanySelectTab)
                {
                    updateCompanyTabLabel();
                }
            }
		}

		/// <summary>
		/// Lets the user pick an invoice number for document type 1; on OK, getDocNo also fills
		/// BeginDocumentPrefix and BeginDocumentPostfix by reference. The dialog is disposed
		/// whether or not it was accepted.
		/// </summary>
		private void miDocNo_Click(object sender, System.EventArgs e)
		{
			frmDocumentNo frmDocNo = new frmDocumentNo(Resource.Get("frmOrderGrid.invoicenumber"), DB, 1, true);
			if (Common.ShowDialog(frmDocNo) == DialogResult.OK)
			{
				UnWriteDocument = frmDocNo.UnWriteDocument;
				lbDocNo.Text = frmDocNo.getDocNo(ref BeginDocumentPrefix, ref BeginDocumentPostfix);
			}
			frmDocNo.Dispose(); 
		}

		/** 
		* Salesmanin istegine göre yazicidan dokum fisi basmasi saglaniyor
		*/
        public void miPrinting_Click(object sender, System.EventArgs e)
		{
            // Stops when the current number of document type 1 has passed its end number.
            if (DB.GetDocumentCurrentNo(1) > DB.GetDocumentCurrentEndNo(1))
            {
                MessageBox.Show(Resource.Get("frmBackOrder.DocumentNoReachedLimit"), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            // Both dates go through ToShortDateString so only the day is compared: an order from
            // 23:00 yesterday gives -1 days and is refused, one from any time today gives 0.
            DateTime curOrderDate = Convert.ToDateTime(orderdate);
            DateTime nextDate = Convert.ToDateTime(curOrderDate.ToShortDateString());
            DateTime today = Convert.ToDateTime(DateTime.Now.ToShortDateString());
            TimeSpan ts = nextDate.Subtract(today);

            if (ts.Days <= -1)
            {
                MessageBox.Show(Resource.Get("frmDocument.CantCancelInvoiceBeforeToday"));
                return;
            }

            // The "#" in the resource text is replaced with the current document number; No is the
            // default button.
            if (MessageBox.Show(Resource.Get("frmOrderGrid.CancelInvoiceAndPrint").Replace("#", lbDocNo.Text),
                Resource.Get("frmOrderGrid.CancelInvoiceAndPrintCaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // If creating the command throws, cmd stays null and every later call receives
                // null.
                SqlCommon.SqlCommonCommand cmd = null;
                try
                {
                    cmd = DB.sqlConnection.CreateCommand(true);
                }
                catch { }

                // Cancels the invoice currently loaded on the form inside the same command as the
                // new save.
                DB.cancelInvoice(Int32.Parse(OrderListId.ToString()), true, true, clsDB.ActionType.Invoice, cmd);

                // Zero turns off the automatic campaign step in miExit_Click.
                ReturnSentWait = 0;
                string oldDocNo = lbDocNo.Text;
                // The new number is prefix + current number + postfix of document type 1.
                lbDocNo.Text = DB.GetDocumentPrePostFix(1, "Prefix").ToString() + DB.GetDocumentCurrentNo(1).ToString() + DB.GetDocumentPrePostFix(1, "Postfix").ToString();

                // OrderListId is cleared before saveOrder; the old id is kept to link the visit
                // and to restore it on rollback.
                int oldOrderListId = OrderListId;
                OrderListId = 0;

                int OrderListId1 = 0;
                Common.PushCursor(Cursors.WaitCursor);
                // OrderState -1 saves a Hotsale and also runs the stock and balance steps below;
                // any other value saves a ColdSale and commits at once.
                if (Utils.Settings.OrderState == -1)
                {
                    OrderListId1 = DB.saveOrder(this, clsDB.OrderType.Hotsale, cmd);
                }
                else
                {
                    OrderListId1 = DB.saveOrder(this, clsDB.OrderType.ColdSale, cmd);
                }

                // Links the cancelled order and the new one in the visit record.
                DB.InsertVisit(oldOrderListId, OrderListId1, false, cmd);
                Common.PopCursor();



                bool smallQuantity = false;
                if (Utils.Settings.OrderState == -1)
                {
                    // bak araçta yeterli ürün var mı
                    for (int i = 0; i < dtCart.Rows.Count; i++)
                    {
                        int vanStock = 0;
                        DataRow dr = (DataRow)dtCart.Rows[i];
                        // Only rows of TYPE 1, 20 or 21 are checked against van stock and later
                        // taken out of stock.
                        switch (int.Parse(dr["TYPE"].ToString()))
                        {
                            case 1:
                            case 20:
                            case 21:
                                break;
                            default: continue;
                        }
                        vanStock = DB.getVanStock(int.Parse(dr["ID"].ToString()));
                        // A shortage is judged on MULTIPLIED_QUANTITY, the same value taken out of
                        // stock below.
                        if (double.Parse(vanStock.ToString()) < (double)dr["MULTIPLIED_QUANTITY"])
                        {
                            // Called from the menu (sender not null), a shortage stops the reprint
                            // and the invoice stays as it was. Called from code with a null sender,
                            // the shortage is only reported and stock may go negative.
                            if (sender != null)
                            {
                                //Urun: <urunadı> aracınızda stokta gozukmemektedir,lutfen kontrol ediniz.
                                MessageBox.Show(dr["NAME"].ToString() + Resource.Get("frmOrderGrid.productnotenough"));
                                // The loop continues after a shortage, so each short product gets
                                // its own message.
                                smallQuantity = true;
                            }
                            else
                            {
                                //Urun: <urunadı> aracınızda stokta gozukmemektedir. Bu nedenle alttaki stoğunuz 
                                //hesaplanırken stok bilgisi negatif yönde değişecek daha sonra otomatik düzeltilecektir.
                                MessageBox.Show(dr["NAME"].ToString() + Resource.Get("frmOrderGrid.productnotenoughbutprocesswillbefinished"));
                            }
                        }
                    }
                    // The cancel and the new save are rolled back, so the form shows the sent
                    // invoice again.
                    if (smallQuantity && sender != null)
                    {
                        // DialogResult is not set on this path, so the form stays open with the
                        // old id and number restored.
                        if (cmd != null && cmd._base.Transaction != null)
                            cmd._base.Transaction.Rollback();
                        if (cmd != null)
                            cmd.Dispose(false);
                        OrderListId = oldOrderListId;
                        lbDocNo.Text = oldDocNo;
                        return;
                    }

                    // urun stoklarindan dusme ve urun kats yapilma miktarindan urun alma
                    DateTime DateTimeNow = DateTime.Now;
                    for (int i = 0; i < dtCart.Rows.Count; i++)
                    {
                        DataRow dr = (DataRow)dtCart.Rows[i];
                        switch (int.Parse(dr["TYPE"].ToString()))
                        {
                            case 1:
                            case 20:
                            case 21:
                                break;
                            default: continue;
                        }
                        //Stok Hareketi kaydediliyor

                        DB.decrementStock(int.Parse(dr["ID"].ToString()), (int)(double)dr["MULTIPLIED_QUANTITY"], "-", cmd);

                        // Every row gets stock sign -1, document type 3, the new order id and the
                        // same DateTimeNow. The (int) cast drops the fraction, so 2.7 becomes 2.
                        DB.insertStockTransactionTable(
                            //productId
                            int.Parse(dr["ID"].ToString()),
                            //quantity
                            (int)(double)dr["MULTIPLIED_QUANTITY"],
                            //stockSign
                            -1,
                            //DocumentID
                            OrderListId1,
                            //DocumentType
                            3,
                            //DocumentNo
                            lbDocNo.Text.ToString(),
                            //orderDateTime
                            DateTimeNow,
                            //unit
                            1,
                            //VisitId
                            visit == null ? 0 : visit.ID,
                            cmd);
                    }

                    //Cari Hareket kaydedilsin, customerBalance-grandTotal

                   
                    if (roundedGrandTotal > 0)
                    {
                        // When roundedGrandTotal is 0 or less, cost plus VAT after overall
                        // discounts is posted instead. Both balance reads come before
                        // UpdateBalance: balance 100 and total 25 record 100, 25 and 125, then add
                        // 25 to the balance.
                        double updatedCustomerBalance = DB.getBalance(customer.ID, cmd) + Convert.ToDouble(roundedGrandTotal);
                        DB.insertPaymentTransactionTable(customer.ID, DB.getBalance(customer.ID, cmd), Convert.ToDouble(roundedGrandTotal), 1, updatedCustomerBalance, OrderListId1, 1, this.lbDocNo.Text, visit == null ? 0 : visit.ID, cmd, clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);
                        DB.UpdateBalance(customer.ID, Convert.ToDouble(roundedGrandTotal), "+", cmd);
                    }
                    else
                    {
                        double updatedCustomerBalance = DB.getBalance(customer.ID, cmd) + (double)roundedCostAfterOverallDiscounts + (double)roundedVatAfterOverallDiscounts;
                        DB.insertPaymentTransactionTable(customer.ID, DB.getBalance(customer.ID, cmd), (double)roundedCostAfterOverallDiscounts + (double)roundedVatAfterOverallDiscounts, 1, updatedCustomerBalance, OrderListId1, 1, this.lbDocNo.Text, visit == null ? 0 : visit.ID, cmd, clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);
                        DB.UpdateBalance(customer.ID, (double)roundedCostAfterOverallDiscounts + (double)roundedVatAfterOverallDiscounts, "+", cmd);
                    }

                    // SqlTransaction commit
                    System.Windows.Forms.Application.DoEvents();
                   
                    // Stock, balance, cancel and save are committed together here.
                    if (cmd != null && cmd._base.Transaction != null)
                    {
                        cmd._base.Transaction.Commit();
                        cmd.Dispose(false);
                    }
                    if (cmd != null)
                        cmd.Dispose(false);
                    System.Windows.Forms.Application.DoEvents();
                    
                    // The connection is closed and reopened after the commit, so printing starts
                    // on a fresh open connection.
                    if (DB.sqlConnection.State == ConnectionState.Open)
                    {
                        DB.sqlConnection.Close();
                    }
                    if (DB.sqlConnection.State == ConnectionState.Closed)
                    {
                        DB.sqlConnection.Open();
                    }
                    try
                    {
                        Printer prn = new Printer();
                        
                        // Prints the newly saved invoice; document numbers then advance by the
                        // printed page count.
                        prn.SetPrinterToInvoice(DB, Common.GetInvoiceDesignFile(), OrderListId1);
                        prn.Prepare_ForPocketPc(false);
                        prn.Print_ForPocketPc(Settings.InvoicePort, true);

                        DB.UpdateDocumentNumbers(prn.PageCount, OrderListId1, clsDB.MainOrderType.Invoice);
                    }
                    catch
                    {
                        // Any print failure still updates document numbers, with a page count of
                        // 1.
                        DB.UpdateDocumentNumbers(1, OrderListId1, clsDB.MainOrderType.Invoice);
                    }
                    
                    // Ignore, not OK, is what closes the form after a reprint, which lets the
                    // caller tell it apart from a normal finish.
                    continueQuit = true;
                    DialogResult = DialogResult.Ignore;
                }
                else
                {
                    // With any OrderState other than -1, only the cancel and the new save are
                    // committed; no stock or balance rows are written.
                    if (cmd != null && cmd._base.Transaction != null)
                        cmd._base.Transaction.Commit();
                    if (cmd != null)
                        cmd.Dispose(false);
                    continueQuit = true;
                    DialogResult = DialogResult.Ignore;
                }
            }
		}

        /// <summary>
        /// Linear search of dtProducts by ID; returns the first match's I_STOCK as text, or "0"
        /// when no row matches.
        /// </summary>
        public string GetIStock(int Id)
        {
            for (int i = 0; i < this.dtProducts.Rows.Count; i++)
            {
                if (Convert.ToInt32(this.dtProducts.Rows[i]["ID"]) == Id)
                {
                    return this.dtProducts.Rows[i]["I_STOCK"].ToString();
                }
            }
            return "0";
        }

        /// <summary>
        /// Same search as GetIStock, returning I_PRICE.
        /// </summary>
        public string GetIPrice(int Id)
        {
            for (int i = 0; i < this.dtProducts.Rows.Count; i++)
            {
                if (Convert.ToInt32(this.dtProducts.Rows[i]["ID"]) == Id)
                {
                    return this.dtProducts.Rows[i]["I_PRICE"].ToString();
                }
            }
            return "0";
        }
		      
		/// <summary>
		/// Toggles a product grid column between NameColumnWidth and 400. When the NAME column
		/// width is -1, the CODE column is toggled instead, and any CODE width up to
		/// NameColumnWidth goes to 400. With NameColumnWidth 150, a NAME width of 150 becomes 400
		/// and the next click brings it back to 150.
		/// </summary>
		private void miWiden_Click(object sender, System.EventArgs e)
		{
			int columnWidth = dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width;			
			if (columnWidth == -1)
			{
				columnWidth = dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width;
				if (columnWidth <= NameColumnWidth)
					columnWidth = 400;
				else
					columnWidth = NameColumnWidth;
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = columnWidth;
			}
			else
			{
				if (columnWidth == NameColumnWidth)
					columnWidth = 400;
				else
					columnWidth = NameColumnWidth;
				dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = columnWidth;				
			}
		}

        /// <summary>
        /// True when any of the customer's group IDs is 9; the loop checks every ID without
        /// stopping early.
        /// </summary>
        private bool isSchool()
        {
            bool schoolReturn = false;
            foreach (int i in customer.GroupIDs)
            {
                if (i == 9)
                {
                    schoolReturn = true;
                }
            }
            return schoolReturn;
        }

        /// <summary>
        /// Returns false, after a message, on the first rule a cart row breaks.
        /// TotalHighlightProduct counts rows whose first column reads "1", highlighted or not, so a
        /// product with IS_HIGHLIGHT 99 or 98 is refused whenever more than one such row is in the
        /// cart.
        /// </summary>
        private bool DivideOrderByProducts()
        {
            int TotalHighlightProduct = 0;
            foreach (DataRow dr in dtCart.Rows)
            {
                if (dr[0].ToString().Equals("1"))
                {
                    TotalHighlightProduct++;
                }
            }
            for (int i = 0; i < dtCart.Rows.Count; i++)
            {
                DataRow dr = (DataRow)dtCart.Rows[i];
                DataRow drProducts = (DataRow)dtProducts.Rows.Find(dr["ID"]);
                int productType = Int32.Parse(dr["TYPE"].ToString());
                if (productType == 1)
                {
                    // For IS_HIGHLIGHT 99, when OrderState is -1, the quantity must be 1 and
                    // SellSpecialProducts must not return -1. For 98 the same rules apply unless
                    // isSchool is true: one row of 2 packages with OrderState -1 and no group 9 is
                    // refused.
                    if (Int32.Parse(drProducts["IS_HIGHLIGHT"].ToString()) == 99 || Int32.Parse(drProducts["IS_HIGHLIGHT"].ToString()) == 98)
                    {
                        if (TotalHighlightProduct > 1)
                        {
                            MessageBox.Show("Özel Ürünleri ayrı kesmelisiniz!");
                            return false;
                        }
                        if (Int32.Parse(drProducts["IS_HIGHLIGHT"].ToString()) == 99)
                        {
                            if ((Int32.Parse(dr["QUANTITY"].ToString())) != 1 && Utils.Settings.OrderState == -1)
                            {
                                MessageBox.Show("Bu üründen sadece 1 Paket kesebilirsiniz!");
                                return false;
                            }
                            if (DB.SellSpecialProducts(Int32.Parse(dr["ID"].ToString()), customer.ID) == -1 && Utils.Settings.OrderState == -1)
                            {
                                MessageBox.Show(drProducts["NAME"].ToString() + " ürünü müşteriye daha önce satılmıştır! Tekrar satamazsınız!");
                                return false;
                            }
                        }
                        else if (Int32.Parse(drProducts["IS_HIGHLIGHT"].ToString()) == 98)
                        {
                            if ((Int32.Parse(dr["QUANTITY"].ToString())) != 1 && Utils.Settings.OrderState == -1 && !(isSchool()))
                            {
                                MessageBox.Show("Bu üründen sadece 1 Paket kesebilirsiniz!");
                                return false;
                            }
                            if (DB.SellSpecialProducts(Int32.Parse(dr["ID"].ToString()), customer.ID) == -1 && Utils.Settings.OrderState == -1 && !(isSchool()))
                            {
                                MessageBox.Show(drProducts["NAME"].ToString() + " ürünü müşteriye daha önce satılmıştır!Tekrar satamazsınız!");
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A message is shown only when CheckAllocations returns true; any message for the other
        /// case would have to come from CheckAllocations.
        /// </summary>
        private void miAllocationCheck_Click(object sender, System.EventArgs e)
        {
            if (CheckAllocations())
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.productexceedingallocationnotexits"));
            }
        }

        /// <summary>
        /// Flips the check state, then calls updateFilter.
        /// </summary>
        private void miStocked_Click(object sender, System.EventArgs e)
        {
            if (miStocked.Checked)
            {
                miStocked.Checked = false;
            }
            else
            {
                miStocked.Checked = true;
            }
            this.updateFilter();
        }

        /// <summary>
        /// Flips the check state like miStocked_Click, then calls updateFilter.
        /// </summary>
        private void miPriced_Click(object sender, System.EventArgs e)
        {
            if (miPriced.Checked)
            {
                miPriced.Checked = false;
            }
            else
            {
                miPriced.Checked = true;
            }
            this.updateFilter();
        }
    }
}
