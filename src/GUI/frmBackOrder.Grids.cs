/*
 * Builds and fills the two grid-backed tables of the back-order form: a product list (dtProducts)
 * and a cart of order lines (dtLoaded). CreateDataGrid defines both schemas, including the cart's
 * computed columns. populateProductList then swaps in the product data from the database, and
 * populateCartTable turns stored order details, held as scaled integers, into cart rows. Prices
 * are filled on worker threads by loadPriceColumn, which hands the repaint back to the UI thread
 * through Invoke. The cart depends on dtPayterms, so populateTermCombo must run before
 * populateCartTable, and CreateDataGrid must run before either populate method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Windows.Forms;

using bravaNia.DTO;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.src.GUI
{
	public partial class frmBackOrder : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rebuilds the cart from an order list; a null list just empties it. Both grids are
        /// unbound while rows change and rebound at the end, so they redraw only once. Each
        /// product's row is refreshed after the loop, and then the totals.
        /// </summary>
        private void populateCartTable(bravaNia.DTO.clsOrderList orderList)
        {
            dgLoaded.DataSource = null;
            dgProducts.DataSource = null;
            dtLoaded.Rows.Clear();
            // Product amounts are reset only when an order is being loaded, while the
            // updated-product set is always cleared so stale ids are not refreshed.
            if (orderList != null) { resetProductAmounts(); }
            resetUpdatedProducts();
            CampaignApplied = false;
            CampaignMustBeReapplied = false;
            if (orderList != null)
            {
                for (int i = 0; i < orderList.order.Count; i++)
                {
                    bravaNia.DTO.clsOrderDetail item = (bravaNia.DTO.clsOrderDetail)orderList.order[i];
                    DataRow newRow = dtLoaded.NewRow();
                    newRow.BeginEdit();
                    // Any single promotion or overall-type line marks the whole loaded order as
                    // having a campaign applied.
                    if (item.OrderDetailType == (int)DetailType.Promotion || item.OrderDetailType == (int)DetailType.Overall || item.OrderDetailType == (int)DetailType.RDOverallDetail) { CampaignApplied = true; }
                    newRow["TYPE"] = item.OrderDetailType;
                    newRow["TYPE_NAME"] = getDetailTypeName((DetailType)newRow["TYPE"]);
                    // Rows.Find works because CreateDataGrid and populateProductList make ID the
                    // primary key. A product missing from the list is read from the database
                    // instead.
                    DataRow dr = dtProducts.Rows.Find(item.ProductID);
                    if (dr == null)
                    {
                        bravaNia.DTO.clsProduct product = DB.getProduct(item.ProductID);
                        newRow["ID"] = product.ID;
                        newRow["GROUP_ID"] = product.GroupID;
                        newRow["NAME"] = product.Name;
                        newRow["CODE"] = product.ExtCode;
                    }
                    else
                    {
                        newRow["ID"] = dr["ID"];
                        newRow["GROUP_ID"] = dr["GROUP_ID"];
                        newRow["NAME"] = dr["NAME"];
                        newRow["CODE"] = dr["CODE"];
                    }
                    // Stored values are scaled integers: the price is in millionths and the amount
                    // in hundredths, so ProductPrice 12500000 becomes 12.5 and Amount 250 becomes
                    // 2.5. UNITX uses the same hundredths scale.
                    newRow["PRICE"] = item.ProductPrice * 0.000001;
                    newRow["QUANTITY"] = item.Amount * 0.01;
                    newRow["UNIT_ID"] = item.UnitID;
                    newRow["UNIT_INDEX"] = item.SelectedUnit;
                    newRow["UNIT_NAME"] = item.SelectedUnitName;
                    newRow["UNITX"] = item.SelectedUnitX * 0.01;
                    // The filter text is built from the numeric PaytermID. When no payment term
                    // matches, the row gets term 0, an empty name and a zero effect.
                    DataRow[] rows = dtPayterms.Select("ID = " + item.PaytermID);
                    DataRow aPayterm;
                    if (rows.Length > 0)
                    {
                        aPayterm = rows[0];
                        newRow["PAYTERM"] = aPayterm["ID"];
                        newRow["PAYTERM_NAME"] = aPayterm["NAME"];
                        // TERMEFFECTPER is stored in units of 1/100000, so 2000 becomes 0.02. The
                        // computed PAYTERM_PRICE then gives a price of 10 as 10 * (1 - 0.02) =
                        // 9.8.
                        newRow["PAYTERM_EFFECT_PER"] = 0.00001 * ((int)aPayterm["TERMEFFECTPER"]);
                    }
                    else
                    {
                        newRow["PAYTERM"] = 0;
                        newRow["PAYTERM_NAME"] = "";
                        newRow["PAYTERM_EFFECT_PER"] = 0;
                    }
                    // Product-like lines show their quantity followed by the unit name. Every
                    // other type is a discount line, whose QUANTITY is overwritten with a ratio.
                    if (item.OrderDetailType == (int)DetailType.Product || item.OrderDetailType == (int)DetailType.RDDetail || item.OrderDetailType == (int)DetailType.RDOverallDetail)
                    {
                        newRow["AMOUNT"] = newRow["QUANTITY"].ToString() + (newRow["UNIT_NAME"]);
                    }
                    else
                    {
                        // The two 0.000001 factors cancel, so the ratio is TotalPrice /
                        // ProductPrice rounded to 3 digits. For example, 1500000 / 10000000 gives
                        // 0.15, then DISCOUNT_PER becomes 15 and AMOUNT becomes "%15".
                        newRow["QUANTITY"] = bravaNia.Utils.Common.Round(item.TotalPrice * 0.000001 / (item.ProductPrice * 0.000001), 3);
                        newRow["DISCOUNT_PER"] = ((double)newRow["QUANTITY"]) * 100;
                        newRow["AMOUNT"] = "%" + newRow["DISCOUNT_PER"];
                    }
                    // VatPer is held in ten-thousandths, so 1800 becomes 0.18, which the computed
                    // VAT column multiplies by COST.
                    newRow["VAT_PER"] =  (Convert.ToDouble((item.VatPer * 1.0) / 10000.0));
                    // Campaign id columns stay DBNull unless the detail carries a positive id.
                    if (item.CampaignOverallId > 0)
                    {
                        newRow["OVERALL_ID"] = item.CampaignOverallId;
                    }
                    if (item.CampaignOveritemId > 0)
                    {
                        newRow["OVERITEM_ID"] = item.CampaignOveritemId;
                    }
                    if (item.CampaignPromotionId > 0)
                    {
                        newRow["PROMOTION_ID"] = item.CampaignPromotionId;
                    }
                    if (item.PromotionFromProductId > 0)
                    {
                        newRow["PROMOTION_FROM_PRODUCT_ID"] = item.PromotionFromProductId;
                    }
                    newRow.EndEdit();
                    // Rows whose TYPE is 12 or 13 are kept at the bottom. The table is checked
                    // before the new row is added. With no such row present, the new row is
                    // appended, which is also how the first 12/13 row lands last. Later rows are
                    // inserted just above the first 12/13 row.
                    DataRow[] result = dtLoaded.Select("TYPE IN (12, 13)");
                    if (result == null || result.Length == 0)
                    {
                        dtLoaded.Rows.Add(newRow);
                    }
                    else
                    {
                        int index = dtLoaded.Rows.IndexOf(result[0]);
                        dtLoaded.Rows.InsertAt(newRow, index);
                    }
                    // Each product id is recorded once, so refreshProduct runs a single time per
                    // product even when the order has several lines for it.
                    addToUpdatedProducts(item.ProductID);
                }
            }
            // Products are refreshed and totals recalculated before the grids are rebound, so the
            // first repaint already shows final values.
            refrehUpdatedProducts();
            refreshTotals();
            dgLoaded.DataSource = dtLoaded;
            dgProducts.DataSource = dtProducts;
        }
        /// <summary>
        /// Keeps updatedProducts free of duplicates.
        /// </summary>
        private void addToUpdatedProducts(int productId)
        {
            if (!updatedProducts.Contains(productId)) { updatedProducts.Add(productId); }
        }
        /// <summary>
        /// Calls refreshProduct once for each product id recorded since the last
        /// resetUpdatedProducts.
        /// </summary>
        private void refrehUpdatedProducts()
        {
            foreach (int productId in updatedProducts)
            {
                refreshProduct(productId);
            }
        }

        /// <summary>
        /// Sets the form's editing permissions and document-number label. A ReturnSentWait of -1
        /// leaves the designer enable states as they are, 0 disables the discount, pay-term and
        /// remove-line controls, and any other value enables them.
        /// </summary>
        private void InitializeMyComponent()
        {

            if (ReturnSentWait != -1)
            {
                bool Result;
                if (ReturnSentWait == 0)
                {
                    Result = false;
                }
                else
                {
                    Result = true;
                }
                miSalesmanDiscount.Enabled = Result;
                miOverallDiscount.Enabled = Result;
                cbPayTerms.Enabled = Result;
                miRemoveLine.Enabled = Result;
                miRemoveAll.Enabled = Result;
            }


            // Combining with AND means these settings can only switch a control off, never on. For
            // example, a control disabled because ReturnSentWait is 0 stays disabled even when the
            // setting is true.
            cbPayTerms.Enabled = cbPayTerms.Enabled && bravaNia.Utils.Settings.UpdatingDefaultPaymentPlan;
            this.miSalesmanDiscount.Enabled = this.miSalesmanDiscount.Enabled && bravaNia.Utils.Settings.InvoiceSellGoodsReturnExtraDiscount;
            this.miOverallDiscount.Enabled = this.miOverallDiscount.Enabled && bravaNia.Utils.Settings.InvoiceSellGoodsReturnExtraDiscount;





            // The shown document number is prefix + current number + postfix, all read for the
            // back-order document type. The prefix and postfix are also kept in fields for later
            // use.
            lbDocNo.Text = this.DB.GetDocumentPrePostFix((short)DocumentPrePostFixType.BackOrderType, "Prefix").ToString() +
                    this.DB.GetDocumentCurrentNo((short)DocumentPrePostFixType.BackOrderType).ToString() +
                    this.DB.GetDocumentPrePostFix((short)DocumentPrePostFixType.BackOrderType, "Postfix").ToString();

            BeginDocumentPostfix = this.DB.GetDocumentPrePostFix((short)DocumentPrePostFixType.BackOrderType, "Postfix").ToString();
            BeginDocumentPrefix = this.DB.GetDocumentPrePostFix((short)DocumentPrePostFixType.BackOrderType, "Prefix").ToString();
        }

        #region AutoSize
        /// <summary>
        /// Runs gridhandler.AutoSizeCol through the grid's Invoke, so it executes on the thread
        /// that owns the grid even when called from a worker. The caller blocks until it finishes.
        /// </summary>
        private void autosize(DataGrid whichgridtoautosize)
        {

            doautosize dlg = new doautosize(gridhandler.AutoSizeCol);
            whichgridtoautosize.Invoke(dlg);

        }

        #endregion

        #region DataTable Creation

        /// <summary>
        /// Defines the product table and the cart table through the CreateDataTable helper. Each
        /// call takes parallel lists: columns and types are matched by position, and the widths,
        /// headers and visible-column lists travel together. When adding a column, every related
        /// list must be extended in step.
        /// </summary>
        private void CreateDataGrid()
        {

            // ORDER PRODUCTS DATATABLE
            List<String> columns = new List<string>()
                                       {
                                           "ID",
                                           "CODE",
                                           "NAME",
                                           "PRICE",
                                           "AMOUNT",
                                           "UNIT",
                                           "TOTAL",
                                           "UNIT1X",
                                           "UNIT2X",
                                           "UNIT3X",
                                           "UNIT4X",
                                           "UNIT5X",
                                            "GROUPID",
                                           "DisplayOrder",
                                           "UNIT1XNAME",
                                           "UNIT2XNAME",
                                           "UNIT3XNAME",
                                           "UNIT4XNAME",
                                           "UNIT5XNAME",
                                           "UNITID",
                                           "BRANDID",
                                           "COUNT",
                                           "GROUP_ID",
                                           "BRANDGROUPID",
                                           "VAN_STOCK",
                                           "IS_FAVORITED"
                                       };
            // Has one type per entry in columns, 26 in all, in the same order.
            List<string> types = new List<string>()
                                       {
                                           "System.Int32",
                                           "System.String",
                                           "System.String",
                                           "System.Double",
                                           "System.String",
                                           "System.String",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.String",
                                           "System.String",
                                           "System.String",
                                           "System.String",
                                           "System.String",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.Double",
                                            "System.Int32",
                                            "System.Int32",
                                            "System.Int32",
                                            "System.Int32",
                                       };
            // The product grid has six widths, six headers and six visible columns.
            List<int> widths = new List<int>()
                                         {
                                             -1,
                                             1,
                                             30,
                                             30,
                                             30,
                                             30,
                                         };
            List<string> ColumnNames = new List<string>
                                           {
                                               Resource.Get("frmOrderGrid.code"),
                                               Resource.Get("frmOrderGrid.product"),
                                               Resource.Get("frmOrderGrid.price"),
                                               Resource.Get("frmOrderGrid.amount"),
                                               Resource.Get("frmLoadOrder.total"),
                                               Resource.Get("frmOrderGrid.vs")
                                           };
            List<string> visibles = new List<string>
                                        {
                                            "CODE",
                                            "NAME",
                                            "PRICE",
                                            "AMOUNT",
                                            "TOTAL",
                                            "VAN_STOCK"
                                        };
            bravaNia.src.Utils.CreateDataTable dtorderproduct = new bravaNia.src.Utils.CreateDataTable("Products", dgProducts, columns, types, widths, ColumnNames, visibles);
            // A primary key on ID lets Rows.Find look up products by id in the cart and price
            // loaders.
            dtorderproduct.DataTable.PrimaryKey = new DataColumn[1] { dtorderproduct.DataTable.Columns[0] };
            dtProducts = dtorderproduct.DataTable;
            dtorderproduct.Datagrid.DataSource = dtorderproduct.DataTable;
            dgProducts = dtorderproduct.Datagrid;


            // ORDER CART DATATABLE
            columns = new List<string>()
                                       {
                                           "TYPE",
                                           "TYPE_NAME",
                                           "ID",
                                           "GROUP_ID",
                                           "NAME",
                                           "CODE",
                                           "PRICE",
                                           "QUANTITY",
                                           "UNIT_ID",
                                           "UNIT_INDEX",
                                           "UNIT_NAME",
                                           "UNITX",
                                           "MULTIPLIED_QUANTITY",
                                           "AMOUNT",
                                           "PAYTERM",
                                           "PAYTERM_NAME",
                                           "PAYTERM_EFFECT_PER",
                                           "PAYTERM_PRICE",
                                           "COST",
                                           "TOTAL_DISCOUNT",
                                           "VAT_PER",
                                           "VAT",
                                           "NET_COST",
                                           "DISCOUNT_PER",
                                           "OVERALL_ID",
                                           "OVERITEM_ID",
                                           "PROMOTION_ID",
                                           "PROMOTION_FROM_PRODUCT_ID",
                                           // Debug Columns
                                           "R_PRICE",
                                           "R_QUANTITY",
                                           "R_VATPER",
                                           "R_COST_BEFORE_DISCOUNT",
                                           "R_VAT_BEFORE_DISCOUNT",
                                           "R_OVERITEM_DISCOUNT",
                                           "R_COST_AFTER_OVERITEM",
                                           "R_VAT_AFTER_OVERITEM",
                                           "R_OVERALL_DISCOUNT",
                                           "R_COST_AFTER_OVERALL",
                                           "R_VAT_AFTER_OVERALL",
                                           "ADDED_ROW_COUNT"
                                       };

            types = new List<string>()
                                       {
                                           "System.Int32",
                                           "System.String",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.String",
                                           "System.String",
                                           "System.Double",
                                           "System.Double",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.String",
                                           "System.Double",
                                           "System.Double",
                                           "System.String",
                                           "System.Int32",
                                           "System.String",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.Int32",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Double",
                                           "System.Int32"
                                       };
            // Keys are zero-based column positions in the cart list: 12 MULTIPLIED_QUANTITY, 17
            // PAYTERM_PRICE, 18 COST, 19 TOTAL_DISCOUNT, 21 VAT and 22 NET_COST. Inserting a
            // column earlier in the list shifts these positions.
            Dictionary<int, string> calculatedComlumns = new Dictionary<int, string>();
            calculatedComlumns.Add(12, "UNITX * QUANTITY");
            // The computed columns chain together: PAYTERM_PRICE feeds COST, and COST feeds VAT
            // and NET_COST. A change to PRICE, QUANTITY, PAYTERM_EFFECT_PER or VAT_PER therefore
            // flows through all of them.
            calculatedComlumns.Add(17, "PRICE * (1 - PAYTERM_EFFECT_PER)");
            calculatedComlumns.Add(18, "PAYTERM_PRICE * QUANTITY");
            calculatedComlumns.Add(19, "");
            calculatedComlumns.Add(21, "COST * VAT_PER");
            // Builds the scale factor as "1" followed by PriceRoundDigits zeros, so 2 digits gives
            // "100" and 0 digits gives "1".
            string roundString = "1";
            for (int i = 0; i < bravaNia.Utils.Settings.PriceRoundDigits; i++) { roundString += "0"; }
            // NET_COST adds the VAT on the discounted cost to that cost. The VAT is first
            // multiplied by roundString, converted to Int32 and divided by roundString again, to
            // cut it to the configured number of price digits.
            calculatedComlumns.Add(22, "COST - TOTAL_DISCOUNT + "
                                    + "  (Convert ((((COST - TOTAL_DISCOUNT) * VAT_PER) *" + roundString + ") ,'System.Int32')/" + roundString + ")"
                                    );

            ColumnNames = new System.Collections.Generic.List<string>()
                                           {
                                               Resource.Get("frmOrderGrid.type"),
                                               Resource.Get("frmOrderGrid.product"),
                                               Resource.Get("frmOrderGrid.code"),
                                               Resource.Get("frmOrderGrid.amount"),
                                               Resource.Get("frmOrderGrid.cost"),
                                               Resource.Get("frmOrderGrid.vat"),
                                               Resource.Get("frmOrderGrid.net"),
                                               Resource.Get("frmOrderGrid.price"),
                                               Resource.Get("frmOrderGrid.payment")
                                           };
            visibles = new List<string>
                                        {
                                            "TYPE_NAME",
                                            "NAME",
                                            "CODE",
                                            "AMOUNT",
                                            "COST",
                                            "VAT",
                                            "NET_COST",
                                            "PAYTERM_PRICE",
                                            "PAYTERM_NAME"
                                        };
            widths = new List<int>
                                         {
                                             20,
                                             20,
                                             -1,
                                             30,
                                             40,
                                             40,
                                             40,
                                             40,
                                               32,
                                         };
            // Unlike the product table, the cart table is created with the calculated-column
            // expressions.
            bravaNia.src.Utils.CreateDataTable dtorderdetail = new bravaNia.src.Utils.CreateDataTable("Cart", dgLoaded, columns, types, widths, ColumnNames, visibles, calculatedComlumns);
            // Defaults give new rows numeric values for the computed columns to work with. A row
            // that never sets PAYTERM_EFFECT_PER keeps 1, which makes PAYTERM_PRICE = PRICE * (1 -
            // 1) = 0 and so COST 0. populateCartTable always sets that column.
            dtorderdetail.DataTable.Columns["PRICE"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["QUANTITY"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["UNIT_INDEX"].DefaultValue = 1;
            dtorderdetail.DataTable.Columns["UNITX"].DefaultValue = 1;
            dtorderdetail.DataTable.Columns["MULTIPLIED_QUANTITY"].DefaultValue = 1;
            dtorderdetail.DataTable.Columns["AMOUNT"].DefaultValue = "0";
            dtorderdetail.DataTable.Columns["PAYTERM"].DefaultValue = 1;
            dtorderdetail.DataTable.Columns["PAYTERM_NAME"].DefaultValue = "";
            dtorderdetail.DataTable.Columns["PAYTERM_EFFECT_PER"].DefaultValue = 1;
            dtorderdetail.DataTable.Columns["PAYTERM_PRICE"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["COST"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["TOTAL_DISCOUNT"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["VAT_PER"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["VAT"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["NET_COST"].DefaultValue = 0;
            dtorderdetail.DataTable.Columns["DISCOUNT_PER"].DefaultValue = 0;
            // Other methods reach the cart only through these fields, so they must point at the
            // helper's table and grid.
            dtLoaded = dtorderdetail.DataTable;
            dgLoaded = dtorderdetail.Datagrid;

        }

        /// <summary>
        /// Returns true when the table has no column with this exact, case-sensitive name, and
        /// false as soon as one matches.
        /// </summary>
        private bool CheckColumnName(DataTable dt, string columname)
        {
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName == columname)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Replaces dtProducts with fresh database data, adding any column the current schema has
        /// that the query result lacks. This keeps PRICE, UNIT, TOTAL and similar columns available
        /// to the rest of the form. The result keeps the old table name, which the DataGrid uses to
        /// match its table style.
        /// </summary>
        private void populateProductList( bool cancelInvoiceAndPrint)
        {
            var temp = DB.getBackOrderProductsDatatable();
            // The first query column is made the primary key, so Rows.Find keeps working on the
            // new table.
            temp.PrimaryKey = new DataColumn[1] { temp.Columns[0] };
            temp.TableName = dtProducts.TableName;
            for (int i = 0; i < dtProducts.Columns.Count; i++)
            {
                if (CheckColumnName(temp, dtProducts.Columns[i].ColumnName))
                {
                    // Only the column's properties are copied; expressions and data are not
                    // carried over. The added columns start empty or at their default.
                    DataColumn dc = new DataColumn();
                    dc.AllowDBNull = dtProducts.Columns[i].AllowDBNull;
                    dc.Caption = dtProducts.Columns[i].Caption;
                    dc.ColumnName = dtProducts.Columns[i].ColumnName;
                    dc.DataType = dtProducts.Columns[i].DataType;
                    dc.DefaultValue = dtProducts.Columns[i].DefaultValue;
                    temp.Columns.Add(dc);
                }
            }
            dtProducts = temp;
            dgProducts.DataSource = dtProducts;
            if (bravaNia.Utils.Settings.ListFavoriteProducts)
            {
                // The grid shows the table's DefaultView, so this filter hides every product not
                // marked as a favorite.
                dtProducts.DefaultView.RowFilter = "IS_FAVORITED = 1";
            }
            Invalidate();

            // Prices are loaded on a lowest-priority thread, except when cancelInvoiceAndPrint is
            // set.
            if (!cancelInvoiceAndPrint)
            {
                Thread threadLoadPriceColumn = new Thread(new ThreadStart(loadPriceColumn));
                threadLoadPriceColumn.Priority = ThreadPriority.Lowest;
                threadLoadPriceColumn.Start();
            }
        }

        /// <summary>
        /// Loads the customer's payment terms, binds them to the combo and selects the entry whose
        /// ID equals paytermID. When no ID matches, the first entry stays selected. An empty table
        /// shows a warning and selects nothing, and a null table shows the warning before the
        /// lookup fails inside the try and is ignored.
        /// </summary>
        private void populateTermCombo(int paytermID)
        {
             dtPayterms  = this.DB.getPayTermsTable(customer.MainID,
                    customer.ExtCode,
                    customer.SpeCode,
                    customer.TradingGroup);

            cbPayTerms.DataSource = dtPayterms;
            cbPayTerms.DisplayMember = "Name";
            cbPayTerms.ValueMember = "ID";
            if (dtPayterms == null || dtPayterms.Rows.Count == 0)
            {
                MessageBox.Show(Resource.Get("frmOrderGrid.paytermsmissing"));
            }
            else
            {
                cbPayTerms.SelectedIndex = 0;
            }
            try
            {
                for (int i = 0; i < dtPayterms.Rows.Count; i++)
                {
                    // Compares IDs as boxed Int32; the ID column must hold int values for the cast
                    // to succeed.
                    if ((int)dtPayterms.Rows[i]["ID"] == paytermID)
                    {
                        cbPayTerms.SelectedIndex = i;
                        break;
                    }
                }
            }
            catch { }
        }


        #endregion

        /// <summary>
        /// Sets tab, menu, label and window captions from the resource strings.
        /// </summary>
        private void internationalize()
        {
            tabPage1.Text = Resource.Get("frmBackOrder.tabPage1.text");
            tabPage2.Text = Resource.Get("frmBackOrder.tabPage2.text");
            tabPage3.Text = Resource.Get("frmBackOrder.tabPage3.text");
            tabPage4.Text = Resource.Get("frmBackOrder.tabPage4.text");
            menuItem1.Text = Resource.Get("frmBackOrder.MenuItem1");
            menuItem2.Text = Resource.Get("frmBackOrder.MenuItem2");
            miAddProduct.Text = Resource.Get("frmOrderGrid.adddot");
            this.Text = Resource.Get("frmBackOrder.this.text");
            lblTotal.Text = Resource.Get("frmBackOrder.Information");
            miPrinting.Text = Resource.Get("frmBackOrder.CancelBackOrderAndReprint");

            miPrintInvoice.Text = Resource.Get("frmBackOrder.PrintBackOrder");
            label10.Text = Resource.Get("frmOrderGrid.nettot");
        }

        /// <summary>
        /// Thread body started by startColumnLoader. The finally block runs even when prices fail,
        /// when loadPriceOnly returns early, or when the thread is aborted. It always updates the
        /// filter and marks the load finished.
        /// </summary>
        private void columnLoader()
        {
            try
            {
                try
                {
                    loadPriceColumn();
                    if (loadPriceOnly) { return; }
                }
                catch { }
            }
            finally
            {
                updateFilter();
                // The field is cleared only if it still refers to this thread, so a loader started
                // since then is not forgotten.
                if (threadColumnLoader == Thread.CurrentThread) threadColumnLoader = null;
                threadfinished = true;
            }
        }

        /// <summary>
        /// Restarts background price loading. Any running loader is aborted first, so only one
        /// loader writes prices at a time. Once the form is initialized, existing prices are
        /// blanked so old values are not shown while the new ones load.
        /// </summary>
        private void startColumnLoader(bool priceOnly)
        {
            loadPriceOnly = priceOnly;

            if (threadColumnLoader != null)
            {
                try { threadColumnLoader.Abort(); }
                catch { }
            }
            try
            {
                if (initialized)
                {
                    foreach (DataRow dr in dtProducts.Rows) 
                    {
                        dr["PRICE"] = DBNull.Value;
                    }
                }
                threadColumnLoader = new Thread(new System.Threading.ThreadStart(columnLoader));
                threadColumnLoader.Priority = ThreadPriority.BelowNormal;
                threadColumnLoader.Start();
            }
            catch { }
        }

        /// <summary>
        /// Fills PRICE, UNIT, AMOUNT and TOTAL for every listed product from a price query.
        /// Depending on the setting, the query is either tuned to the customer and current payment
        /// term or general. Any failure ends the load silently, with no repaint.
        /// </summary>
        private void loadPriceColumn()
        {
            try
            {
                DataTable dtPrices;
                if (bravaNia.Utils.Settings.GetPriceWithPatternInBackOrder)
                {
                    dtPrices = DB.getPriceTableForLoadOrder(
                        customer.ExtCode,
                        customer.SpeCode,
                        GetPaytermId(),
                        customer.TradingGroup,
                        customer.SpeCode2,
                        customer.SpeCode3,
                        customer.SpeCode4,
                        customer.SpeCode5
                        );
                }
                else
                {
                    dtPrices = DB.getPriceTableForLoadOrder();
                }

                // The price rows are handled as runs of the same product id, and only the first
                // row of each run is used. For example, rows for products 5, 5 and 7 set product 5
                // from the first row only. Starting at 0 means the first row is always taken
                // unless its id is 0.
                int activeProductID = 0;

                for (int i = 0; i < dtPrices.Rows.Count; i++)
                {
                    int productID = (int)dtPrices.Rows[i][0];

                    if (productID != activeProductID)
                    {
                        activeProductID = productID;
                        double price = 0;

                        DataRow drow = dtProducts.Rows.Find(productID);
                        if (drow != null)
                        {
                            // The price column must hold a decimal value in millionths, which is
                            // rounded to 5 digits, so 12345678 becomes 12.34568. A value of
                            // another type throws and stops the load.
                            price = (double)bravaNia.Utils.Common.Round((double)(decimal)dtPrices.Rows[i][1] * 0.000001, 5);
                            drow["PRICE"] = price;

                            drow["UNIT"] = dtPrices.Rows[i]["Unit1"].ToString();
                            // Quantities and totals shown in the product list are reset along with
                            // the price.
                            drow["AMOUNT"] = 0;
                            drow["TOTAL"] = 0;
                        }
                    }
                }

                // Invoke runs invalidateProducts on the UI thread and blocks this worker until the
                // grids have been repainted.
                Invoke(new EventHandler(invalidateProducts));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reloads the price of one product using the first row of a product-specific query. When
        /// the query returns no rows, the exception is ignored and the product keeps its current
        /// price. The unit shown is taken from the product's own UNIT1XNAME column rather than from
        /// the price query.
        /// </summary>
        private void loadPriceColumn(int ProductId)
        {
            try
            {
                DataTable dtPrices;
                dtPrices = DB.getPriceTableForLoadOrder(ProductId.ToString());

                double price = 0;

                DataRow drow = dtProducts.Rows.Find(ProductId);
                if (drow != null)
                {
                    price = (double)bravaNia.Utils.Common.Round((double)(decimal)dtPrices.Rows[0][1] * 0.000001, 5);
                    drow["PRICE"] = price;

                    drow["UNIT"] = drow["UNIT1XNAME"].ToString();
                }

                Invoke(new EventHandler(invalidateProducts));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Uses the EventHandler signature so it can be passed to Invoke. It repaints both grids
        /// and binds dgLoaded to the current dtLoaded again.
        /// </summary>
        private void invalidateProducts(object sender, EventArgs e)
        {
            this.dgProducts.Invalidate();
            this.dgLoaded.Invalidate();
            this.dgLoaded.DataSource = dtLoaded;
        }
    }
}
