/*
 * Builds the product list's row filter, manages grid selection, and turns the current product and
 * panel inputs into rows of the cart table. Both addProduct overloads and setUnitInfo read the
 * shared product field, so it must already hold the chosen product when they run. addPromotion
 * reloads that field from the database before building its row, which changes what later callers
 * see. Price text is normalised to the culture's decimal separator by the convert helpers before
 * parsing, and refreshAddCartPanelTotal uses them to validate the add-to-cart panel and show its
 * total.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	public partial class frmOrderGrid : Form
    {
        /// <summary>
        /// Returns a fresh in-memory table keyed on id with two fixed heading rows, both of
        /// DataType Float and with no PreviousInstoreHeadingId; a new table is created on every
        /// call, so nothing is shared between callers.
        /// </summary>
        private DataTable CreateInstoreDataTable()
        {
            DataTable table = new DataTable("InstoreTable");
            DataColumn column;
            DataRow row;

            // Create new DataColumn, set DataType, ColumnName and add to DataTable.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "id";
            column.ReadOnly = true;
            column.Unique = true;
            // Add the Column to the DataColumnCollection.
            table.Columns.Add(column);

            // Create second column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "Name";
            column.AutoIncrement = false;
            column.Caption = "Name";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            // Create third column.
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "DataType";
            column.AutoIncrement = false;
            column.Caption = "DataType";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            // Create fourth column
            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "PreviousInstoreHeadingId";
            column.AutoIncrement = false;
            column.Caption = "PreviousInstoreHeadingId";
            column.ReadOnly = false;
            column.Unique = false;
            // Add the column to the table.
            table.Columns.Add(column);

            // The primary key lets callers locate a heading with Rows.Find(id); with id also
            // Unique, adding a second row with 10001 or 10002 would throw.
            DataColumn[] PrimaryKeyColumns = new DataColumn[1];
            PrimaryKeyColumns[0] = table.Columns["id"];
            table.PrimaryKey = PrimaryKeyColumns;

            row = table.NewRow();
            row["id"] = 10001;
            row["Name"] = "ORDER_INSTORE_HEADING1";
            row["DataType"] = HeadingDataTypes.Float;
            row["PreviousInstoreHeadingId"] = DBNull.Value;
            table.Rows.Add(row);

            row = table.NewRow();
            row["id"] = 10002;
            row["Name"] = "ORDER_INSTORE_HEADING2";
            row["DataType"] = HeadingDataTypes.Float;
            row["PreviousInstoreHeadingId"] = DBNull.Value;
            table.Rows.Add(row);

            return table;
        }

        /// <summary>
        /// Rebuilds dtProducts.DefaultView.RowFilter from the group and brand combos, the search
        /// box and the menu toggles, joining conditions with AND. For example, with group 5, brand
        /// 7, ShowBrandFilter not "2" and only miPriced checked, the filter becomes "GROUP_ID = 5
        /// AND BRAND_ID = 7 AND PRICE &gt; 0".
        /// </summary>
        private void updateFilter()
        {
            // ui control event
            if (this.InvokeRequired)
            {
                // Control properties must be read on the UI thread, so a call from another thread
                // re-runs this method there through Invoke and does nothing more itself.
                this.Invoke(new frmMain.MethodInvoker(this.updateFilter));
                return;
            }

            // The flag stops a nested call from rebuilding the filter while one is already in
            // progress; it is cleared at the end, after the try block, so it is released even when
            // building the filter throws.
            if (updatingFiler)
            {
                return;
            }
            updatingFiler = true;

            string filter = "";
            try
            {
                // Index 0 in the group and brand combos adds no condition; only a later entry
                // narrows the list.
                if (cbProductGroup.SelectedIndex > 0)
                {
                    filter = "GROUP_ID = " + cbProductGroup.SelectedValue;
                    // When ShowBrandFilter is "2" the brand combo's value is matched against
                    // BRAND_GROUP_ID, otherwise against BRAND_ID; the same choice is repeated in
                    // the branch for when no group is selected.
                    if (Settings.ShowBrandFilter == "2")
                    {
                        if (cbProductBrand.SelectedIndex > 0)
                        {
                            filter += " AND BRAND_GROUP_ID = " + cbProductBrand.SelectedValue;
                        }
                    }
                    else
                    {
                        if (cbProductBrand.SelectedIndex > 0)
                        {
                            filter += " AND BRAND_ID = " + cbProductBrand.SelectedValue;
                        }
                    }
                }
                else if (Settings.ShowBrandFilter == "2")
                {
                    if (cbProductBrand.SelectedIndex > 0)
                    {
                        filter += "BRAND_GROUP_ID = " + cbProductBrand.SelectedValue;
                    }
                }
                else if (cbProductBrand.SelectedIndex > 0)
                {
                    filter += "BRAND_ID = " + cbProductBrand.SelectedValue;
                }

                // The text search is applied only while the search box has focus and its text does
                // not start with a space, so a leading space leaves the list unfiltered by text.
                if (txtSearch.Focused)
                {
                    if (txtSearch.Text != null && txtSearch.Text.Length > 0)
                    {
                        if (txtSearch.Text[0].CompareTo(' ') != 0)
                        {
                            if (filter != null && filter.Length > 0)
                                filter += " AND ";

                            // Single quotes are doubled because the term is placed inside a quoted
                            // RowFilter literal, so O'Neil is matched as 'O''Neil'.
                            string search = this.txtSearch.Text.Replace("'", "''");
                            filter += "(NAME LIKE '%" + search + "%'";
                            filter += "OR CODE LIKE '%" + search + "%'";
                            filter += "OR SPECODE LIKE '%" + search + "%'";
                            filter += "OR CYPHCODE LIKE '%" + search + "%')";
                        }
                    }
                }

                if (miPriced.Checked)
                {
                    if (filter != null && filter.Length > 0)
                        filter += " AND ";
                    filter += "PRICE > 0";
                }

                if (miStocked.Checked)
                {
                    // A stock condition is added only for OrderState 1 (FIRM_STOCK) or -1
                    // (VAN_STOCK); with any other state miStocked adds nothing.
                    if (Settings.OrderState == 1 || Settings.OrderState == -1)
                    {
                        if (filter != null && filter.Length > 0)
                            filter += " AND ";
                        if (Settings.OrderState == 1)
                        {
                            filter += "FIRM_STOCK > 0";
                        }
                        else if (Settings.OrderState == -1)
                        {
                            filter += "VAN_STOCK > 0";
                        }
                    }
                }

                if (miPriorProducts.Checked)
                {
                    if (filter != null && filter.Length > 0)
                        filter += " AND ";

                    filter += "(IS_HIGHLIGHT = 1)";
                }

                if (miFavoriteProducts.Checked)
                {
                    if (filter != null && filter.Length > 0)
                        filter += " AND ";

                    filter += "(IS_FAVORITED = 1)";
                }

                dtProducts.DefaultView.RowFilter = filter;
                dtProducts.DefaultView.Sort = "DISPLAY_ORDER ASC";
            }
            catch
            {
            }

            // Reached whether or not building the filter succeeded; an exception inside the try
            // leaves the view's earlier filter and sort in place.
            dgProducts.Invalidate();
            updatingFiler = false;
        }

        /// <summary>
        /// Moves the cart grid highlight: the old row is unselected and the new one selected only
        /// when each lies within dtCart.DefaultView. The index is stored even when it is out of
        /// range, so passing -1 clears the highlight and records that no row is selected.
        /// </summary>
        private void selectCartRow(int row)
        {            
            if (selectedCartRow == row)
            {
                return;
            }
            if (selectedCartRow >= 0 && selectedCartRow < dtCart.DefaultView.Count)
            {
                dgCart.UnSelect(selectedCartRow);
            }
            if (row >= 0 && row < dtCart.DefaultView.Count)
            {
                dgCart.Select(row);
            }

            selectedCartRow = row;
        }

        /// <summary>
        /// Only records the product row index; unlike selectCartRow it does not change the grid's
        /// own selection.
        /// </summary>
        private void selectProductRow(int row)
        {
            if (selectedProductRow == row)
            {
                return;
            }
            selectedProductRow = row;
        }

        /// <summary>
        /// Fills the unit columns from the shared product field.
        /// </summary>
        private void setUnitInfo(DataRow row)
        {
            setUnitInfo(row, product);
        }

        /// <summary>
        /// Writes the unit of the checked radio button into the row. Unit 1 always has factor 1;
        /// units 2 to 5 scale the stored factor by 0.01, so a Unit2X of 1200 gives UNITX 12. If no
        /// radio button is checked, only UNIT_ID is set.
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
        /// Finds a product by primary key, moves the grid's current cell onto it, clears the
        /// barcode box and returns true; it returns false when the id is not in dtProducts.
        /// </summary>
        private bool showProductInList(int productId)
        {
            // The filter is cleared first so the product row can be shown even if the current
            // filter would hide it.
            dtProducts.DefaultView.RowFilter = null;
            DataRow row = dtProducts.Rows.Find(productId);
            
            if (row != null)
            {
                int colNameOfIndex = findProductGridColumnIndex("NAME");
                // A zero-width NAME column means it is hidden, so the current cell is placed on
                // CODE instead.
                if (dgProducts.TableStyles[0].GridColumnStyles[colNameOfIndex].Width <= 0)
                {
                    colNameOfIndex = findProductGridColumnIndex("CODE");
                }

                int selectedRow = dtProducts.Rows.IndexOf(row);
                selectProductRow(selectedRow);
                tabControl.SelectedIndex = 0;
                dgProducts.Focus();
                dgProducts.CurrentCell = new DataGridCell(selectedRow, colNameOfIndex);
                dgProducts.Select(selectedRow);
                txtBarcode.Focus();
                string deviceName = GetDeviceName();
                // Scanner setup is re-run only on devices whose name starts with "CS40".
                if (deviceName.StartsWith("CS40"))
                {
                    TextBox_InitScanner();
                }
                txtBarcode.Text = "";
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the current product with the given price and quantity, or updates its cart row when
        /// one with the same detail type, product id and selected unit index already exists.
        /// </summary>
        private void addProduct(double price, double quantity)
        {
            bool addToDataTable = false;
            DetailType type = DetailType.Item;
            if (chkFree.Checked)
            {
                type = DetailType.SalesmanPromotion;
            }
            // Reusing a matching row merges repeated adds of the same product and unit into a
            // single cart line; ticking chkFree looks up and writes a SalesmanPromotion row
            // instead of an Item row.
            DataRow row = findProductUnitRow(type, product.ID, getSelectedUnitIndex());
            if (row == null)
            {
                addToDataTable = true;
                row = dtCart.NewRow();
            }
            CampaignMustBeReapplied = true;
            row.BeginEdit();
            row["TYPE"] = (int)type;
            row["TYPE_NAME"] = getDetailTypeName((DetailType)row["TYPE"]);
            row["ID"] = product.ID;
            row["GROUP_ID"] = product.GroupID;
            row["NAME"] = product.Name;
            row["CODE"] = product.ExtCode;
            row["PROMOTION_FROM_PRODUCT_ID"] = DBNull.Value;

            // Type values below 20 carry the given price. Otherwise the price is 0 and the user
            // must choose a source product; if they cancel, CancelEdit reverts the row and nothing
            // is added or refreshed.
            if ((int)type < 20)
            {
                row["PRICE"] = price;
            }
            else
            {
                row["PRICE"] = 0.0;
                int promotionFromProductId = selectPromotionFromProductId();
                if (promotionFromProductId > 0)
                {
                    row["PROMOTION_FROM_PRODUCT_ID"] = promotionFromProductId;
                }
                else
                {
                    row.CancelEdit();
                    return;
                }
            }
            row["QUANTITY"] = quantity;
            setUnitInfo(row);
            // The payment term comes from the row of dtPayterms at the combo's selected index, so
            // the combo and table must list terms in the same order.
            row["PAYTERM"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
            row["PAYTERM_NAME"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["NAME"];
            // TERMEFFECTPER is stored as an integer scaled by 100000, so 150000 becomes 1.5.
            row["PAYTERM_EFFECT_PER"] = 0.00001 * (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["TERMEFFECTPER"];
            // AMOUNT is display text made by joining the quantity and the unit name, for example
            // 2.5 and the unit name of the chosen unit.
            row["AMOUNT"] = row["QUANTITY"].ToString() + row["UNIT_NAME"];
            // VatPer is stored scaled by 10000, so 1800 becomes 0.18.
            row["VAT_PER"] = product.VatPer / (100.0 * 100.0);
            row["CUSTOMER_ID"] = customer.ID;
            row["VAN_STOCK"] = product.VanStock;
            row.EndEdit();
            // A new row is inserted before the first existing row whose TYPE is 12 or 13, or
            // appended when there is none. A reused row is instead passed to updateDiscounts,
            // because its quantity or price may have changed.
            if (addToDataTable)
            {
                DataRow[] rows = dtCart.Select("TYPE IN (12, 13)");
                if (rows == null || rows.Length == 0)
                {
                    dtCart.Rows.Add(row);
                }
                else
                {
                    int insertAt = dtCart.Rows.IndexOf(rows[0]);
                    dtCart.Rows.InsertAt(row, insertAt);
                }
            }
            else
            {
                updateDiscounts(row);
            }
            refreshProductAndTotals(product.ID, true);
        }

        /// <summary>
        /// Same flow as the overload above, but the price is read from txtCustomPrice and the
        /// quantity from nudQuantity or nudQuantityValue, depending on ShowNumericUpDownOrderPanel.
        /// </summary>
        private void addProduct()
        {
            bool addToDataTable = false;
            DetailType type = DetailType.Item;
            if (chkFree.Checked)
            {
                type = DetailType.SalesmanPromotion;
            }
            DataRow row = findProductUnitRow(type, product.ID, getSelectedUnitIndex());
            if (row == null)
            {
                addToDataTable = true;
                row = dtCart.NewRow();
            }
            CampaignMustBeReapplied = true;
            row.BeginEdit();
            row["TYPE"] = (int)type;
            row["TYPE_NAME"] = getDetailTypeName((DetailType)row["TYPE"]);
            row["ID"] = product.ID;
            row["GROUP_ID"] = product.GroupID;
            row["NAME"] = product.Name;
            row["CODE"] = product.ExtCode;
            row["PROMOTION_FROM_PRODUCT_ID"] = DBNull.Value;
            if ((int)type < 20)
            {
                // convertToDouble throws on empty or non-numeric text, and the exception leaves
                // this method with the row still in edit.
                row["PRICE"] = convertToDouble(txtCustomPrice.Text);
            }
            else
            {
                row["PRICE"] = 0.0;
                int promotionFromProductId = selectPromotionFromProductId();
                if (promotionFromProductId > 0)
                {
                    row["PROMOTION_FROM_PRODUCT_ID"] = promotionFromProductId;
                }
                else
                {
                    row.CancelEdit();
                    return;
                }
            }
            if (Settings.ShowNumericUpDownOrderPanel)
            {
                row["QUANTITY"] = (double)nudQuantity.Value;
            }
            else
            {
                row["QUANTITY"] = nudQuantityValue;
            }
            setUnitInfo(row);
            row["PAYTERM"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
            row["PAYTERM_NAME"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["NAME"];
            row["PAYTERM_EFFECT_PER"] = 0.00001 * (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["TERMEFFECTPER"];
            row["AMOUNT"] = row["QUANTITY"].ToString() + row["UNIT_NAME"];
            row["VAT_PER"] = product.VatPer / (100.0 * 100.0);
            row["CUSTOMER_ID"] = customer.ID;
            row["VAN_STOCK"] = product.VanStock;
            row.EndEdit();
            if (addToDataTable)
            {
                DataRow[] rows = dtCart.Select("TYPE IN (12, 13)");
                if (rows == null || rows.Length == 0)
                {
                    dtCart.Rows.Add(row);
                }
                else
                {
                    int insertAt = dtCart.Rows.IndexOf(rows[0]);
                    dtCart.Rows.InsertAt(row, insertAt);
                }
            }
            else
            {
                updateDiscounts(row);
            }
            refreshProductAndTotals(product.ID, true);
        }

        /// <summary>
        /// Always appends a new row with TYPE 21 for a campaign promotion, with no merge into an
        /// existing row. Its unit comes from the unit argument rather than the radio buttons, and
        /// the totals are not refreshed here.
        /// </summary>
        private void addPromotion(int productId, int quantity, int campaignPromotionId, int factor, int unit)
        {
            addToUpdatedProducts(productId);
            // The product is reloaded with this customer's codes and the current payment term,
            // replacing the shared product field that later calls read.
            product = DB.getProduct(productId,
                customer.ExtCode,
                customer.SpeCode, GetPaytermId(), 
                customer.TradingGroup, customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);

            DataRow row = dtCart.NewRow();
            row.BeginEdit();
            row["TYPE"] = 21;
            row["TYPE_NAME"] = getDetailTypeName((DetailType)row["TYPE"]);
            row["ID"] = product.ID;
            row["GROUP_ID"] = product.GroupID;
            row["NAME"] = product.Name;
            row["CODE"] = product.ExtCode;
            row["PROMOTION_FROM_PRODUCT_ID"] = DBNull.Value;
            row["PRICE"] = 0.0;
            row["PROMOTION_ID"] = campaignPromotionId;
            row["QUANTITY"] = Convert.ToDouble(quantity);
            row["UNIT_ID"] = product.UnitID;

            // A unit value outside 1 to 5 leaves UNIT_INDEX, UNIT_NAME and UNITX unset, so AMOUNT
            // then holds only the quantity text.
            if (unit == 1)
            {
                row["UNIT_INDEX"] = 1;
                row["UNIT_NAME"] = product.Unit1;
                row["UNITX"] = 1;
            }
            else if (unit == 2)
            {
                row["UNIT_INDEX"] = 2;
                row["UNIT_NAME"] = product.Unit2;
                row["UNITX"] = product.Unit2X * 0.01;
            }
            else if (unit == 3)
            {
                row["UNIT_INDEX"] = 3;
                row["UNIT_NAME"] = product.Unit3;
                row["UNITX"] = product.Unit3X * 0.01;
            }
            else if (unit == 4)
            {
                row["UNIT_INDEX"] = 4;
                row["UNIT_NAME"] = product.Unit4;
                row["UNITX"] = product.Unit4X * 0.01;
            }
            else if (unit == 5)
            {
                row["UNIT_INDEX"] = 5;
                row["UNIT_NAME"] = product.Unit5;
                row["UNITX"] = product.Unit5X * 0.01;
            }


            row["PAYTERM"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["ID"];
            row["PAYTERM_NAME"] = dtPayterms.Rows[cbPayTerms.SelectedIndex]["NAME"];
            row["PAYTERM_EFFECT_PER"] = 0.00001 * (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["TERMEFFECTPER"];
            row["AMOUNT"] = row["QUANTITY"].ToString() + row["UNIT_NAME"];
            row["VAT_PER"] = product.VatPer / (100.0 * 100.0);
            // The factor argument is stored as CAMPAIGN_ALLOCATION_USED on the promotion row.
            row["CAMPAIGN_ALLOCATION_USED"] = factor;

            row.EndEdit();

            dtCart.Rows.Add(row);
        }

        /// <summary>
        /// Lets the user choose which product with a cost above zero a free item is counted
        /// against, and returns its id. It returns -1 after showing a message when no product
        /// qualifies or the dialog is cancelled.
        /// </summary>
        private int selectPromotionFromProductId()
        {
            DataRow[] rows = dtProducts.Select("COST >0");
            if (rows == null)
            {
                return -1;
            }
            if (rows.Length == 0)
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.atleastoneforfreeproduct"));
                return -1;
            }

            frmSelection FormSelection = new frmSelection(Resource.Get("frmOrderGrid.selectproductforpromotion"), false);
            List<int> validTypesList = new List<int>();
            validTypesList.Add(3);

            foreach (DataRow row in rows)
            {
                // Each product's name is passed both as the label and as the second text, with its
                // id as the value that is read back below.
                FormSelection.AddItem((row["NAME"]).ToString(), (row["NAME"]).ToString(), (int)row["ID"], validTypesList);
            }

            FormSelection.dataGrid1.RowHeadersVisible = false;

            DialogResult dialogResult = bravaNia.Utils.Common.ShowDialog(FormSelection);
            if (dialogResult == DialogResult.Cancel)
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.pleaseselectproductforpromotion"));
                FormSelection.Dispose();
                return -1;
            }

            // The selection is read from column 2 of the dialog grid's current row before the
            // dialog is disposed, then converted to an int.
            object selectedValue = (FormSelection.dataGrid1[FormSelection.dataGrid1.CurrentRowIndex, 2]).ToString();

            FormSelection.Dispose();

            if (selectedValue == null)
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.pleaseselectproductforpromotion"));
                return -1;
            }

            return Convert.ToInt32(selectedValue);
        }

        /// <summary>
        /// Divides the parsed amount by 1,000,000 and writes it with the culture's decimal
        /// separator, so "2500000" becomes 2.5 shown with that separator.
        /// </summary>
        private string convertToYTL(string tl)
        {
            return (double.Parse(tl) / 1000000).ToString()
                .Replace(".", culture.NumberFormat.NumberDecimalSeparator)
                .Replace(",", culture.NumberFormat.NumberDecimalSeparator)
                ;
        }

        /// <summary>
        /// A negative amount is shown as "0" and is not converted.
        /// </summary>
        private string convertToYTL(long tl)
        {
            if (tl < 0)
            {
                return "0";
            }
            return convertToYTL(tl.ToString());
        }

        /// <summary>
        /// The reverse of convertToYTL: either separator is mapped to the culture's decimal
        /// separator, then the value is multiplied by 1,000,000, so "1,25" becomes "1250000".
        /// </summary>
        private string convertToTL(string ytl)
        {
            return (double.Parse(
                ytl.ToString().Replace(".", culture.NumberFormat.NumberDecimalSeparator)
                .Replace(",", culture.NumberFormat.NumberDecimalSeparator))
                * 1000000).ToString();
        }

        private string convertToDoubleString(string text)
        {
            string newText = text
                .Replace(".", culture.NumberFormat.NumberDecimalSeparator)
                .Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            return double.Parse(newText).ToString();
        }

        /// <summary>
        /// Accepts '.' or ',' as the decimal mark by mapping both to the culture's separator before
        /// parsing. It throws on empty or non-numeric text, so callers must catch or pre-check.
        /// </summary>
        private double convertToDouble(string text)
        {
            string newText = text.Replace(".", culture.NumberFormat.NumberDecimalSeparator)
                .Replace(",", culture.NumberFormat.NumberDecimalSeparator);
            return double.Parse(newText);
        }

        /// <summary>
        /// Validates the add-to-cart price box and shows price times quantity. It returns false
        /// when the total is above 500000 or any step throws, and true after writing the total.
        /// </summary>
        private bool refreshAddCartPanelTotal()
        {
            bool isOK = false;
            try
            {
                string tlPrice = txtCustomPrice.Text;

                try
                {
                    // In the instore panel on the I_STOCK column, when LimitInstorePanel is set,
                    // any value above 4 is cut back to 4; in both instore cases the value is
                    // copied into txtQuantity.
                    if (bravaNia.Utils.Common.ParseDouble(txtCustomPrice.Text) > 4 && InstorePanelShowed && InstoreColumnName == "I_STOCK" && Settings.LimitInstorePanel)
                    {
                        txtCustomPrice.Text = "4";
                        txtQuantity.Text = txtCustomPrice.Text;
                    }
                    else if (InstorePanelShowed && InstoreColumnName == "I_STOCK" && !Settings.LimitInstorePanel)
                    {
                        txtQuantity.Text = txtCustomPrice.Text;
                    }
                }
                catch (Exception ex)
                {
                    if (InstorePanelShowed)
                    {
                        txtCustomPrice.Text = "0";
                        txtQuantity.Text = txtCustomPrice.Text;
                    }
                }
                tlPrice = txtCustomPrice.Text;
                // A trailing decimal separator, left while the user is still typing, is removed
                // before parsing. Empty text throws here and lands in the outer catch.
                if (tlPrice[tlPrice.Length - 1] == culture.NumberFormat.NumberDecimalSeparator[0])
                {
                    tlPrice = tlPrice.Replace(culture.NumberFormat.NumberDecimalSeparator, "");
                }
                // Every character other than digits, ',' and '.' is removed, so "12,5 TL" is
                // parsed as 12.5.
                Regex rgx = new Regex("[^0-9,.]*");
                tlPrice = rgx.Replace(tlPrice, "");
                double tlPriceDouble = double.Parse(
                    convertToDoubleString(tlPrice));
                // For example, a price of 12.5 and a quantity of 3 gives a total of 37.5.
                double total = tlPriceDouble * (Settings.ShowNumericUpDownOrderPanel ? (double)nudQuantity.Value : nudQuantityValue);
                if (total > 500000)
                {
                    MessageBox.Show("Toplam ücret maksimum limiti aşmıştır, daha düşük bir miktar ile deneyiniz.");
                    return false;
                }

                txtAddCartTotalCost.Text = total.ToString();
                isOK = true;
            }
            catch (Exception ex)
            {
                // On failure the instore panel resets its price and quantity to "0", while the
                // normal panel resets only the shown total.
                if (InstorePanelShowed)
                {
                    txtCustomPrice.Text = "0";
                    txtQuantity.Text = txtCustomPrice.Text;
                }
                else
                {
                    txtAddCartTotalCost.Text = "0";
                }
            }
            return isOK;
        }

        /// <summary>
        /// Refreshes the totals by delegating to the overload with false.
        /// </summary>
        private bool refreshTotals()
        {
            return refreshTotals(false);
        }
    }
}
