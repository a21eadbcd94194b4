using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : Form
    {
        #region Private Methods
        /// <summary>Event handler for adding a new product to cart</summary>
        private bool AddCart()
        {
            // check for data entry
            if ((nudQuantity.Visible))
            {
                // if refreshing the panel fails (critical errors)
                if (!refreshAddCartPanelTotal())
                {
                    // if total cost is valid but higher than maximum value
                    if (Convert.ToDouble(txtAddCartTotalCost.Text) > 0)
                    {
                        // Refresh failed but the total is positive, so the amount exceeds the
                        // limit.
                        MessageBox.Show("Toplam ücret maksimum limiti aşmıştır, daha düşük bir miktar ile deneyiniz.", "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                        return false;
                    }
                    // if there is no total cost value
                    else
                    {
                        // Refresh failed with no positive total, so the entry is treated as
                        // non-numeric.
                        MessageBox.Show(Resource.Get("frmOrderGrid.enternumeric"));
                        return false;
                    }
                }
                // The quantity is read from the numeric control or from nudQuantityValue,
                // depending on which entry mode the setting enables.
                if (Settings.ShowNumericUpDownOrderPanel)
                {
                    if (nudQuantity.Value == 0)
                    {
                        MessageBox.Show(Resource.Get("frmOrderGrid.enteramount"));
                        return false;
                    }
                }
                else if (nudQuantityValue == 0)
                {
                    MessageBox.Show(Resource.Get("frmOrderGrid.enteramount"));
                    return false;
                }
                // The price must be positive unless the line is marked free.
                if (convertToDouble(txtCustomPrice.Text) <= 0 && !chkFree.Checked)
                {
                    MessageBox.Show(Resource.Get("frmOrderGrid.invalidprice"));
                    return false;
                }

                #region PaytermBased Product Selection
                if (Settings.UseProductGroupDefaultPaytermId)
                {
                    // check if default payterm id exits
                    int defaultPaytermId = 0;
                    
                    // With an empty cart, the eligible groups left from an earlier cart are
                    // cleared, so the first payterm-based product starts a new set.
                    if (dtCart.Rows.Count == 0)
                    {
                        // clear the eligible
                        customerProductInfoEligibleGroupIds.Clear();
                    }

                    // if paytermBased prodcut.
                    if (hasDefaultPaytermID(product))
                    {
                        // if payterBased products are in aggregate
                        if (customerProductInfoEligibleGroupIds.Count > 0)
                        {
                            // if eligible productGroup Ids contains this products groupId
                            if (customerProductInfoEligibleGroupIds.Contains(product.GroupID))
                            {
                                    // add to cart based on defaultPaytermId
                                    if (getCustomerProductInfoDefaultPaytermId(product.GroupID) > 0)
                                    {
                                        // Priority is customer product info, then customer group
                                        // product info, then the product group default.
                                        defaultPaytermId = getCustomerProductInfoDefaultPaytermId(product.GroupID);
                                    }
                                    else if (getCustomerGroupProductInfoDefaultPaytermId(product.GroupID) > 0)
                                    {
                                        defaultPaytermId = getCustomerGroupProductInfoDefaultPaytermId(product.GroupID);
                                    }
                                    else
                                    {
                                        // pass the groupId
                                        defaultPaytermId = DB.getProductGroupDefaultPaytermId(product.GroupID);
                                    }
                                    // find the payterm in combo and use it 
                                    try
                                    {
                                        // Selects the combo row whose ID matches and locks the
                                        // combo. If no row matches, the combo keeps its selection
                                        // and stays enabled. Any error while reading IDs is
                                        // ignored.
                                        for (int i = 0; i < dtPayterms.Rows.Count; i++)
                                        {
                                            if ((int)dtPayterms.Rows[i]["ID"] == defaultPaytermId)
                                            {
                                                cbPayTerms.SelectedIndex = i;
                                                // disable the combo
                                                cbPayTerms.Enabled = false;
                                                break;
                                            }
                                        }
                                    }
                                    catch { }
                                    // add the product to cart
                                    addProduct();
                            }
                            // if the products GroupId is not eligible
                            else
                            {
                                // The product is not added. The warning is the only feedback, and
                                // the method still returns true.
                                MessageBox.Show(Resource.Get("frmOrderGrid.OnlySamePaytermId"), "Focus", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                return true;                                
                            }
                        }
                            // handle first entry for paytermBased products.
                            // if cart does not have elegible any group by default paytermId. Add the group
                        else
                        {
                            // The group is added first, so it counts as eligible even if the
                            // candidate list below does not contain it.
                            customerProductInfoEligibleGroupIds.Add(product.GroupID);                       
                            // add to cart based on defaultPaytermId
                            if (getCustomerProductInfoDefaultPaytermId(product.GroupID) > 0)
                            {
                                defaultPaytermId = getCustomerProductInfoDefaultPaytermId(product.GroupID);
                            }
                            else if (getCustomerGroupProductInfoDefaultPaytermId(product.GroupID) > 0)
                            {
                                defaultPaytermId = getCustomerGroupProductInfoDefaultPaytermId(product.GroupID);
                            }
                            else
                            {
                                // pass the groupId
                                defaultPaytermId = DB.getProductGroupDefaultPaytermId(product.GroupID);
                            }
                            // find the payterm in combo and use it 
                            try
                            {
                                for (int i = 0; i < dtPayterms.Rows.Count; i++)
                                {
                                    if ((int)dtPayterms.Rows[i]["ID"] == defaultPaytermId)
                                    {
                                        cbPayTerms.SelectedIndex = i;
                                        // disable the combo
                                        cbPayTerms.Enabled = false;
                                        break;
                                    }
                                }
                            }
                            catch { }
                             // find the group Ids which will still be eligible
                             // populate the EEGID with eligible ProductgroupIds
                            List<int> candidateEligibleProductGroups = new List<int>();
                            // The list is computed from the payterm just chosen. Every group
                            // sharing that payterm becomes eligible for later adds.
                            candidateEligibleProductGroups = getPaytermBasedEligibleProductGroups(defaultPaytermId);

                            for (int i = 0; i < candidateEligibleProductGroups.Count; i++)
                            {
                                // Zero group IDs and groups already listed are skipped.
                                if ((candidateEligibleProductGroups[i] != 0) && (!customerProductInfoEligibleGroupIds.Contains(candidateEligibleProductGroups[i])))
                                {
                                    customerProductInfoEligibleGroupIds.Add(candidateEligibleProductGroups[i]);
                                }
                            } // end of for
                            // add the product
                            addProduct();
                        } // end of else
                    } // end if paytermbased product
                    // product is not paytermBased
                    else
                    {
                        // Products with no payterm source are added without touching the combo or
                        // the eligible list.
                        addProduct();
                    }
                }
                // do not divide to paytermBased & non paytermBased.
                else
                {
                    // just add the product to cart. All paytermBasedStuff DISABLED.
                    addProduct();
                }
                #endregion
                // if product has a stock, clear it
                if (HasColumn("I_STOCK"))
                {
                    // Runs after the product is added to the cart.
                    ClearPenetration(product.ID);
                }
            }
            // if in store product panel is showing update amount value and calculate
            else
            {
                // With the in-store panel shown, the values go to the in-store handling instead of
                // the cart.
                setInstoreValue();
            }
            return true;
        }

        /// <summary>
        ///  replaced *2 & *3 checks.
        /// </summary>
        private bool hasDefaultPaytermID(clsProduct selectedProduct)
        {
            // check both for and return true if a condition matches.
            if (customerGroupProductInfoPaytermTable != null)
            {
                // True if any of the three sources defines a payterm for the group. If the
                // customer group table is null, the result is false without checking the others.
                if (customerGroupProductInfoPaytermTable.Select("ProductGroupId = " + selectedProduct.GroupID).Length > 0
                    || customerProductInfoPaytermTable.Select("ProductGroupId = " + selectedProduct.GroupID).Length > 0
                    || DB.getProductGroupDefaultPaytermId(selectedProduct.GroupID) > 0)
                {
                    return true;
                }                
            }
            return false;
        }

        /// <summary>
        ///  overloaded method: just used DB call to check date, can be called by productGroupId.
        /// </summary>
         private bool hasDefaultPaytermID(int selectedProductGroupId)
        {
            // check both for and return true if a condition matches.
            if (customerGroupProductInfoPaytermTable != null)
            {
                if (customerGroupProductInfoPaytermTable.Select("ProductGroupId = " + selectedProductGroupId).Length > 0
                    || customerProductInfoPaytermTable.Select("ProductGroupId = " + selectedProductGroupId).Length > 0
                    || DB.getProductGroupDefaultPaytermId(selectedProductGroupId) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///  determines the DefaultPaytermId from customerGroupProductInfoPaytermTable
        /// </summary>
        private int getCustomerGroupProductInfoDefaultPaytermId(int productGroupId)
        {
            DataRow[] selectedRows = customerGroupProductInfoPaytermTable.Select("ProductGroupId = " + productGroupId);
            if (selectedRows.Length > 0)
            {
                // return the DEFAULT_PAY_TERM_ID
                return (int)selectedRows[0]["DefaultPaytermId"];
            }
            // there is no such row - status quo
            return 0;
        }

        /// <summary>
        ///  determines the DefaultPaytermId from clsCustomerProductInfo
        /// </summary>
         private int getCustomerProductInfoDefaultPaytermId(int productGroupId)
         {
             // Same lookup as the customer group version, but against the customer product table.
             // It returns 0 when no row matches.
             DataRow[] selectedRows = customerProductInfoPaytermTable.Select("ProductGroupId = " + productGroupId);
             if (selectedRows.Length > 0)
             {
                 // return the DEFAULT_PAY_TERM_ID
                 return (int)selectedRows[0]["DefaultPaytermId"];
             }
            // there is no such row - status quo
             return 0;
         }

         /// <summary>
         ///  returns GroupIds of products which passed PaytermId test.
         /// </summary>
         private List<int> getPaytermBasedEligibleProductGroups(int paytermId)
         {
             // handle all groups by adding them into the list, first add the all eligible products
             List<int> accumulator = new List<int>();

             // Both filters are built by concatenating an int, so the expression needs no quoting.
             DataRow[] selectedProductInfoRows = customerProductInfoPaytermTable.Select("DefaultPaytermId = " + paytermId);
             DataRow[] selectedProductGroupRows = productGroupPaytermTable.Select("DefaultPaytermId = " + paytermId);

             // store invalid products for contorlling
             List<int> invalidProductGroupIds = new List<int>();
             // Collects every group listed in the customer product table, whatever its payterm.
             // Those groups are decided only by that table. For example, group 7 with payterm 3
             // there is left out for payterm 5 even if the product group table gives group 7
             // payterm 5.
             foreach (DataRow invalidRow in customerProductInfoPaytermTable.Rows)
             {
                 invalidProductGroupIds.Add((int)invalidRow["ProductGroupId"]);
             }
             
             if (selectedProductInfoRows.Length > 0)
             {
                 foreach (DataRow selectedRow in selectedProductInfoRows)
                 {
                     // this is eligible for sure, just Add it.
                     if(!accumulator.Contains((int)selectedRow["ProductGroupId"]))
                     {
                         // Groups whose customer-specific payterm matches are always eligible.
                         // Duplicates are skipped.
                         accumulator.Add((int)selectedRow["ProductGroupId"]);
                     }
                 } 
             }

             if (selectedProductGroupRows.Length > 0)
             {
                 foreach (DataRow selectedGroupRow in selectedProductGroupRows)
                 {
                     // we don't need to add it if it's on the root list or customerProductInfo table.
                     if (!accumulator.Contains((int)selectedGroupRow["Id"])
                          && (!invalidProductGroupIds.Contains((int)selectedGroupRow["Id"])))
                     {
                         accumulator.Add((int)selectedGroupRow["Id"]);
                     }                
                 } // end of foreach
             } // end if productGroupRows

             // finally compile all eligible productGroupIds into one list and return.
            return accumulator;
         }

                   
        /// <summary>Event handler for Cancel button on the AddCart panel</summary>
        private void btnCancelAdd_Click(object sender, EventArgs e)
        {
            // reset the panel
            pnAddCart.Visible = false;
            // reset quantity
            txtQuantity.Text = "0";
            // focus barcode
            txtBarcode.Focus();
            // if its Casio
            string devname = GetDeviceName();
            // On devices whose name starts with CS40, the scanner is initialised again after the
            // panel closes.
            if (devname.StartsWith("CS40"))
            {
                // reinitialize the scanner
                TextBox_InitScanner();
            }
            // reset barcode
            txtBarcode.Text = "";
        }
        /// <summary>Event handler for Unit Buttons. Used for determining unit type and unit type prices</summary>
        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // set to default unit1 info for default
            long x = 100;
            // Unit 1 is the default when no other unit radio button is checked.
            int unitType = 1;
            if (radioButton2.Checked)
            {
                unitType = 2;
                x = product.Unit2X;
            }
            else if (radioButton3.Checked)
            {
                unitType = 3;
                x = product.Unit3X;
            }
            else if (radioButton4.Checked)
            {
                unitType = 4;
                x = product.Unit4X;
            }
            else if (radioButton5.Checked)
            {
                unitType = 5;
                x = product.Unit5X;
            }
            // determine what unit types we are trying to applies
            bravaNia.DB.DetailType type = bravaNia.DB.DetailType.Item;
            // if this is a free item
            if (chkFree.Checked)
            {
                // Free items look up their campaign row under the salesman promotion type rather
                // than the item type.
                type = bravaNia.DB.DetailType.SalesmanPromotion;
            }
            // check if any campaign exists
            DataRow x2 = findProductUnitRow(type, product.ID, unitType);
            // if there was a campaign
            if (x2 != null)
            {
                // set price
                txtCustomPrice.Text = x2["PRICE"].ToString();
				// if settings are appropriate to use last campaign quantity
				if( Settings.GetLastQuantityOnAddProduct )
				{
                    if (Settings.ShowNumericUpDownOrderPanel)
                    {
                        // The numeric control takes a decimal, so the stored quantity is parsed
                        // from its text.
                        nudQuantity.Value = decimal.Parse(x2["QUANTITY"].ToString());
                    }
                    else
                    {
                        // The unboxing cast requires the QUANTITY column to hold a double.
                        nudQuantityValue = (double)x2["QUANTITY"];
                        // Called directly because setting the field raises no control event. This
                        // keeps the quantity text and the total in step.
                        nudQuantity_ValueChanged(null, null);
                    }
				}
            }
            // if there wasnt
            else
            {
                // set the unit price
                txtCustomPrice.Text = convertToYTL((long)x * product.Price / 100);
            }
        }
        /// <summary>Quantity value change event for the quantity numeric updown object</summary>
        private void nudQuantity_ValueChanged(object sender, EventArgs e)
        {
            refreshAddCartPanelTotal();

            // Skipped while the user types in the text box, so the text being edited is not
            // overwritten.
            if (!AmountIsChangingOnTextBox)
            {
                if (Settings.ShowNumericUpDownOrderPanel)
                {
                    // set the text value
                    txtQuantity.Text = nudQuantity.Value.ToString();
                    // if zero is inserted
                    if (nudQuantity.Value == 0)
                    {
                        // select last character for filling up with number if a number is going to be entered
                        txtQuantity.SelectionLength = 1;
                        // With the quantity at zero, the "0" is selected so the next digit
                        // replaces it.
                        txtQuantity.SelectionStart = 0;
                    }
                    else
                    {
                        // select nothing
                        txtQuantity.SelectionLength = 0;
                        // The caret goes to the end so new digits are appended.
                        txtQuantity.SelectionStart = txtQuantity.Text.Length;
                    }
                }
                else
                {
                    // set the text value
                    txtQuantity.Text = nudQuantityValue.ToString();
                    // if zero is inserted
                    if (nudQuantityValue == 0)
                    {
                        // select last character for filling up with number if a number is going to be entered
                        txtQuantity.SelectionLength = 1;
                        txtQuantity.SelectionStart = 0;
                    }
                    else
                    {
                        // select nothing
                        txtQuantity.SelectionLength = 0;
                        txtQuantity.SelectionStart = txtQuantity.Text.Length;
                    }
                }
            }

            // In the in-store panel, quantity and price mirror each other. Each handler copies its
            // value into the other box.
            if (InstorePanelShowed)
            {
                // set d custum price
                txtCustomPrice.Text = txtQuantity.Text;
            }
        }
        /// <summary>Event handler for txtCustomPrice text value change event</summary>
        private void txtCustomPrice_TextChanged(object sender, EventArgs e)
        {
            // refreeh the total
            refreshAddCartPanelTotal();

            if (InstorePanelShowed)
            {
                // set d custum price
                txtQuantity.Text = txtCustomPrice.Text;
            }
        }
        /// <summary>Event handler for quantity input. When gotfocus is broadcasted, we shift focus to the quantity text box.</summary>
        private void nudQuantity_GotFocus(object sender, EventArgs e)
        {
            // set focus back to txtQuantity.
            txtQuantity.Focus();
            // set the customprice focus flag
            txtCustomPriceFocused = false;
        }
        /// <summary>Event handler for txtCustomPrice gotfocus event</summary>
        private void txtCustomPrice_GotFocus(object sender, EventArgs e)
        {
            // set the customprice focus flag
            txtCustomPriceFocused = true;
        }

        /// <summary>Menu item handler to switch to product names</summary>
        private void miProductNames_Click(object sender, EventArgs e)
        {
            // code column width to -1, product name column to its normal width
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = -1;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = NameColumnWidth;
            // set checkmarks
            miCode.Checked = false;
            miProductNames.Checked = true;
            miProductNamesAndCodes.Checked = false;
            // get the datagrid cell
            DataGridCell pl = dgProducts.CurrentCell;
            // if current column is the code column then scroll the grid to name column first
            if (pl.ColumnNumber == findProductGridColumnIndex("CODE"))
            {
                // Moves the current cell off the hidden code column so it does not stay on an
                // invisible cell.
                dgProducts.CurrentCell = new DataGridCell(dgProducts.CurrentCell.RowNumber, findProductGridColumnIndex("NAME"));
            }
        }
        /// <summary>Menu item handler to switch to product codes</summary>
        private void miCodes_Click(object sender, EventArgs e)
        {
        }
        /// <summary>Menu item handler to switch to both of them</summary>
        private void miProductNamesAndCodes_Click(object sender, EventArgs e)
        {
            // widen both of the columns
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("CODE")].Width = ExtCodeColumnWidth;
            dgProducts.TableStyles[0].GridColumnStyles[findProductGridColumnIndex("NAME")].Width = NameColumnWidth;
            // set checkmarks
            miCode.Checked = false;
            miProductNames.Checked = false;
            miProductNamesAndCodes.Checked = true;
        }
        /// <summary>Event handler to focus to current selected product</summary>
        private void miShowInCart_Click(object sender, EventArgs e)
        {
            // check if current selected product has been added to cart before
            DataRow[] rows = dtCart.Select("ID = " + product.ID);
            // if any
            if (rows != null && rows.Length > 0)
            {
                // determine to focus in name or in code
                int ind = findCartGridColumnIndex("NAME");
                // A zero-width name column counts as hidden, so the code column is focused
                // instead.
                if (dgCart.TableStyles[0].GridColumnStyles[ind].Width == 0)
                {
                    ind = findCartGridColumnIndex("CODE");
                }
                // get index of row
                int index = dtCart.Rows.IndexOf(rows[0]);
                // focus
                selectCartRow(index);
                // switch to cart tab
                tabControl.SelectedIndex = 1;
            }
        }
        /// <summary>Event handler to focus to selected product from cart</summary>
        private void miShowProduct_Click(object sender, EventArgs e)
        {
            try {
                // unselect all of the rows
                for (int ix = 0; ix < dtProducts.Rows.Count; ix++)
                {
                    // Every product row is unselected first, so only the shown product stays
                    // selected.
                    dgProducts.UnSelect(ix);
                }
                // the query
                showProductInList((int)dtCart.Rows[selectedCartRow]["ID"]);
            } catch { }
        }
        /// <summary>Event handler to remove a line from cart</summary>
        private void miRemoveLine_Click(object sender, EventArgs e)
        {
            // if selection is valid
            if (selectedCartRow >= 0 && selectedCartRow < dtCart.DefaultView.Count)
            {
                // Set before any row changes, so campaigns are recalculated whichever branch runs.
                CampaignMustBeReapplied = true;
                // varibles to store product id and rate
                int id = 0;
                // if we removed the product itself
                if ((int)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == 1)
                {
                    // store id
                    id = (int)dtCart.DefaultView[selectedCartRow].Row["ID"];
                    int pay = (int)dtCart.DefaultView[selectedCartRow].Row["PAYTERM"];
                    int ind = (int)dtCart.DefaultView[selectedCartRow].Row["UNIT_INDEX"];
                    // remove every product with that id, payterm_id, and unit type information (rows)
                    DataRow[] rows = dtCart.Select("ID = " + id + " AND PAYTERM = " + pay + " AND UNIT_INDEX = " + ind + " AND TYPE < " + (int)bravaNia.DB.DetailType.SalesmanPromotion);
                    foreach (DataRow dr in rows)
                    {
                        dtCart.Rows.Remove(dr);
                    }
                }
                // if we removed product's discount
                else if ((int)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == (int)bravaNia.DB.DetailType.Discount || (int)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == (int)bravaNia.DB.DetailType.SalesmanDiscount)
                {
                    // store id again
                    id = (int)dtCart.DefaultView[selectedCartRow].Row["ID"];
                    int i;
                    // find to parent
                    for (i = selectedCartRow - 1; (int)dtCart.DefaultView[i].Row["TYPE"] != 1; --i)
                    {
                        ;
                    }
                    // remove discount row
                    dtCart.Rows.Remove(dtCart.DefaultView[selectedCartRow].Row);
                    // update parent discount values
                    updateDiscounts(dtCart.Rows[i]);
                }
                // if we removed product's promotion
                else if ((int)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == (int)bravaNia.DB.DetailType.FreeItem || (int)dtCart.DefaultView[selectedCartRow].Row["TYPE"] == (int)bravaNia.DB.DetailType.SalesmanPromotion)
                {
                    // store id again
                    id = (int)dtCart.DefaultView[selectedCartRow].Row["ID"];
                    // remove promotion row
                    dtCart.Rows.Remove(dtCart.DefaultView[selectedCartRow].Row);
                }
                // otherwise
                else
                {
                    // remove this row anyway
                    dtCart.Rows.Remove(dtCart.DefaultView[selectedCartRow].Row);
                }
                // if stored id is valid
                if (id != 0)
                {
                    // if product has stock, clear it
                    if (HasColumn("I_STOCK"))
                    {
                        ClearPenetration(id);
                    }
                    // refresh the product
                    refreshProduct(id);
                    // remove any aggregated promotion
                    removeRelatedPromotions(id);
                    // refresh totals
                    refreshTotals();
                    // handle the paytermBased products in the cart
                    int aggregatedProductGroupPaytermId = 0;
                    int eligibleProductGroupId = 0;

                    // The first cart row whose group is payterm-based decides the payterm for
                    // everything left in the cart. Later rows are not examined.
                    foreach (DataRow drow in dtCart.Rows)
                    {
                        if (hasDefaultPaytermID((int)drow["GROUP_ID"]))
                        {
                            // eligible productGroup Id is the first of its kind
                            eligibleProductGroupId = (int)drow["GROUP_ID"];
                            aggregatedProductGroupPaytermId = (int)drow["PAYTERM"];
                            break;
                        }
                    }
                    // if there is paytermBased product add it to selection
                    customerProductInfoEligibleGroupIds.Clear();
                    // Both values must be positive. Otherwise no payterm-based line remains, and
                    // the combo is unlocked and reset to the customer's terms.
                    if (aggregatedProductGroupPaytermId > 0 && eligibleProductGroupId > 0)
                    {
                        // the remaining group stays eligible, as when it was the first one added
                        customerProductInfoEligibleGroupIds.Add(eligibleProductGroupId);
                        // recursive defaultPaytermId fetch, overrides defaultPaytermIds
                        if (getCustomerProductInfoDefaultPaytermId(eligibleProductGroupId) > 0)
                        {
                            aggregatedProductGroupPaytermId = getCustomerProductInfoDefaultPaytermId(eligibleProductGroupId);
                        }
                        else if (getCustomerGroupProductInfoDefaultPaytermId(eligibleProductGroupId) > 0)
                        {
                            aggregatedProductGroupPaytermId = getCustomerGroupProductInfoDefaultPaytermId(eligibleProductGroupId);
                        }
                        else
                        {
                            // fetch the defaultPaytermId from the DataClass / DB and hold the variable
                            aggregatedProductGroupPaytermId = DB.getProductGroupDefaultPaytermId(eligibleProductGroupId);
                        }
                                               
                        // find the group Ids which will still be eligible
                        // populate the EEGID with eligible ProductgroupIds
                        List<int> candidateEligibleProductGroups = new List<int>();
                        candidateEligibleProductGroups = getPaytermBasedEligibleProductGroups(aggregatedProductGroupPaytermId);

                        for (int i = 0; i < candidateEligibleProductGroups.Count; i++)
                        {
                            if ((candidateEligibleProductGroups[i] != 0) && (!customerProductInfoEligibleGroupIds.Contains(candidateEligibleProductGroups[i])))
                            {
                                customerProductInfoEligibleGroupIds.Add(candidateEligibleProductGroups[i]);
                            }
                        } // end of for
                        // disable the paytermbox again 
                        cbPayTerms.Enabled = false;
                    } // end if - paytermBased product still @ cart.
                    else // initial terms.
                    {
                        // enable the combo
                        cbPayTerms.Enabled = true;
                        // select one of two
                        if (customer.DefaultPaytermID == -1)
                        {
                            populateTermCombo(customer.GroupPayTerm);
                        }
                        else
                        {
                            populateTermCombo(customer.DefaultPaytermID);
                        }
                    } // end else
                }
                else
                {
                    // refresh totals
                    refreshTotals();

                } // end else
                // if settings are appropriate to use company check
                if (Settings.ShowCompanySelectTab)
                {
                    updateCompanyTabLabel();
                }
            }
        }
        /// <summary>Event handler to remove all of the lines from cart</summary>
        private void miRemoveAll_Click(object sender, EventArgs e)
        {
            // check for datarows
            if (dtCart.Rows.Count == 0)
            {
                return;
            }
            // ask if theyre sure
            if (MessageBox.Show(Resource.Get("frmOrderGrid.alllineswillberemoved"), Resource.Get("frmOrderGrid.approval"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            emptyCart();
            // enable the combo
            cbPayTerms.Enabled = true;
            // select from set
            if (customer.DefaultPaytermID == -1)
            {
                populateTermCombo(customer.GroupPayTerm);
            }
            else
            {
                populateTermCombo(customer.DefaultPaytermID);
            }

            // if there are any products with stock, delete them
            if (HasColumn("I_STOCK"))
            {
                ClearAllPenetrations();
            }
            // if settings are appropriate to use company check
            if (Settings.ShowCompanySelectTab)
            {
                updateCompanyTabLabel();
            }

        }
        /// <summary>Event handler to remove seleced product from cart</summary>
        private void miRemoveFromCart_Click(object sender, EventArgs e)
        {
            // check if there is any row with this id anyway
            DataRow[] rows = dtCart.Select("ID = " + product.ID);
            // if any
            if (rows != null && rows.Length > 0)
            {
                // delete the rows
                int i;
                // Removes every row with this ID, including its discounts and promotions, across
                // all payterms and units.
                for (i = 0; i < rows.Length; i++)
                {
                    dtCart.Rows.Remove(rows[i]);
                }
                // refresh the product
                refreshProduct(product.ID);
                // remove any aggregated promotion
                removeRelatedPromotions(product.ID);
                // refresh totals
                refreshTotals();
                // campaigns should be recalculated
                CampaignMustBeReapplied = true;
                // handle the paytermBased products in the cart
                int aggregatedProductGroupPaytermId = 0;
                int eligibleProductGroupId = 0;

                foreach (DataRow drow in dtCart.Rows)
                {
                    if (hasDefaultPaytermID((int)drow["GROUP_ID"]))
                    {
                        // eligible productGroup Id is the first of its kind
                        eligibleProductGroupId = (int)drow["GROUP_ID"];
                        aggregatedProductGroupPaytermId = (int)drow["PAYTERM"];
                        break;
                    }
                }
                // if there is paytermBased product add it to selection
                customerProductInfoEligibleGroupIds.Clear();
                if (aggregatedProductGroupPaytermId > 0 && eligibleProductGroupId > 0)
                {
                    // the remaining group stays eligible, as when it was the first one added
                    customerProductInfoEligibleGroupIds.Add(eligibleProductGroupId);
                    // recursive defaultPaytermId fetch, overrides defaultPaytermIds
                    if (getCustomerProductInfoDefaultPaytermId(eligibleProductGroupId) > 0)
                    {
                        aggregatedProductGroupPaytermId = getCustomerProductInfoDefaultPaytermId(eligibleProductGroupId);
                    }
                    else if (getCustomerGroupProductInfoDefaultPaytermId(eligibleProductGroupId) > 0)
                    {
                        aggregatedProductGroupPaytermId = getCustomerGroupProductInfoDefaultPaytermId(eligibleProductGroupId);
                    }
                    else
                    {
                        // fetch the defaultPaytermId from the DataClass / DB and hold the variable
                        aggregatedProductGroupPaytermId = DB.getProductGroupDefaultPaytermId(eligibleProductGroupId);
                    }
                    // find the group Ids which will still be eligible
                    // populate the EEGID with eligible ProductgroupIds
                    List<int> candidateEligibleProductGroups = new List<int>();
                    candidateEligibleProductGroups = getPaytermBasedEligibleProductGroups(aggregatedProductGroupPaytermId);

                    for (int j = 0; j < candidateEligibleProductGroups.Count; j++)
                    {
                        if ((candidateEligibleProductGroups[j] != 0) && (!customerProductInfoEligibleGroupIds.Contains(candidateEligibleProductGroups[j])))
                        {
                            customerProductInfoEligibleGroupIds.Add(candidateEligibleProductGroups[j]);
                        }
                    } // end of for
                    // disable the paytermbox again 
                    cbPayTerms.Enabled = false;
                } // end if - paytermBased product still @ cart.
                else // initial terms.
                {
                    // enable the combo
                    cbPayTerms.Enabled = true;
                    // select one of two
                    if (customer.DefaultPaytermID == -1)
                    {
                        populateTermCombo(customer.GroupPayTerm);
                    }
                    else
                    {
                        populateTermCombo(customer.DefaultPaytermID);
                    }
                } // end else
                if (Settings.ShowCompanySelectTab)
                {
                    updateCompanyTabLabel();
                }
            }
        }
        /// <summary>Method to remove any related campaign items from cart</summary>
        private bool removeRelatedPromotions(int productId)
        {
            try
            {
                // find the requested product
                DataRow product = dtProducts.Rows.Find(productId);
                // if not found, return false
                if (product == null)
                    return false;

                // if its not free return false
                if ((product["COST"] != null) && (product["COST"] != DBNull.Value) && ((double)product["COST"] > 0))
                {
                    return false;
                }
                // otherwise
                else
                {
                    // find any promotion that was from this product
                    DataRow[] rows = dtCart.Select("PROMOTION_FROM_PRODUCT_ID = " + productId);
                    // if any
                    if (rows != null && rows.Length > 0)
                    {
                        // for each row
                        for (int j = 0; j < rows.Length; j++)
                        {
                            // remove the row
                            int i = (int)rows[j]["ID"];
                            // The ID is read before removal, because the row leaves the table
                            // afterwards.
                            dtCart.Rows.Remove(rows[j]);
                            // refresh product balances based on our freebie items
                            refreshProductAndTotals(i, false);
                        }
                    }
                }
            }
            catch { }
            // Always returns false, whether or not any rows were removed.
            return false;
        }
        #endregion
    }
}
