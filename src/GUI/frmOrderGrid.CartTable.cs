/*
 * Builds and fills the order form's cart and product tables and loads per-product columns for the
 * current customer on a background thread. createCartDataTable defines the CART schema, where
 * computed columns derive payterm price, cost, VAT and net cost from stored values.
 * createCartDataTableStyle lays out the visible cart grid columns. startColumnLoader restarts the
 * worker that runs columnLoader, whose load methods write into dtProducts rows found by primary
 * key and use BeginInvoke to repaint the grid on the UI thread. populateProductsTable replaces
 * dtProducts with a fresh remote table, and populateCartTable rebuilds the cart rows from a saved
 * order list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using bravaNia.DTO;
using bravaNia.Utils;
using System.Threading;
using bravaNia.SqlCommon;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Creates dtCart with no rows. Columns are added in a fixed order because each Expression
        /// column can only refer to columns already in the table. Adding PAYTERM_PRICE before PRICE
        /// or PAYTERM_EFFECT_PER, for example, would fail when the column is added.
        /// </summary>
        private void createCartDataTable()
        {
            dtCart = new DataTable("CART");
            DataColumn pk0, pk1, pk2, pk3;
            DataColumn dcTemp;

            dcTemp = new DataColumn("TYPE");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);
            pk0 = dcTemp;

            dcTemp = new DataColumn("TYPE_NAME");
            dcTemp.DataType = System.Type.GetType("System.String");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.type");
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);
            pk1 = dcTemp;

            dcTemp = new DataColumn("GROUP_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("NAME");
            dcTemp.DataType = System.Type.GetType("System.String");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.product");
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("CODE");
            dcTemp.DataType = System.Type.GetType("System.String");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.code");
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("PRICE");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.price");
            // Stored prices are plain doubles here; populateCartTable converts the scaled integers
            // from order details, e.g. 12500000 * 0.000001 = 12.5.
            dcTemp.DefaultValue = 0;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("QUANTITY");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 0;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("UNIT_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("UNIT_INDEX");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            // A new row starts at UNIT_INDEX 1 and UNITX 1, so MULTIPLIED_QUANTITY equals QUANTITY
            // until a unit is chosen.
            dcTemp.DefaultValue = 1;
            dtCart.Columns.Add(dcTemp);
            pk2 = dcTemp;

            dcTemp = new DataColumn("UNIT_NAME");
            dcTemp.DataType = System.Type.GetType("System.String");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.unit");
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("UNITX");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 1;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("MULTIPLIED_QUANTITY");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 1;
            // Computed from UNITX and QUANTITY whenever either changes. The DefaultValue has no
            // effect on an expression column.
            dcTemp.Expression = "UNITX * QUANTITY";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("AMOUNT");
            // AMOUNT is display text and is never used in arithmetic. populateCartTable fills it
            // with either quantity plus unit name, such as "2.5Box", or a percent such as "%15".
            dcTemp.DataType = System.Type.GetType("System.String");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.amount");
            dcTemp.DefaultValue = "0";
            dtCart.Columns.Add(dcTemp);


            
            dcTemp = new DataColumn("PAYTERM");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 1;
            dtCart.Columns.Add(dcTemp);
            pk3 = dcTemp;

            dcTemp = new DataColumn("PAYTERM_NAME");
            dcTemp.DataType = System.Type.GetType("System.String");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.payment");
            dcTemp.DefaultValue = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("PAYTERM_EFFECT_PER");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            // PAYTERM_EFFECT_PER defaults to 1, so PAYTERM_PRICE = PRICE * (1 - 1) = 0 on any row
            // where no payterm effect has been written. populateCartTable always writes it,
            // falling back to 0 when no payterm is found.
            dcTemp.DefaultValue = 1;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("PAYTERM_PRICE");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.price");
            dcTemp.DefaultValue = 0;
            // Example: PRICE 10 and PAYTERM_EFFECT_PER 0.02 give PAYTERM_PRICE 9.8.
            dcTemp.Expression = "PRICE * (1 - PAYTERM_EFFECT_PER)";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("COST");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.cost");
            dcTemp.DefaultValue = 0;
            // Continuing the example, QUANTITY 3 gives COST 29.4. QUANTITY is used here, not
            // MULTIPLIED_QUANTITY.
            dcTemp.Expression = "PAYTERM_PRICE * QUANTITY";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("TOTAL_DISCOUNT");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 0;
            // TOTAL_DISCOUNT has an empty expression, so it is an ordinary stored column that
            // NET_COST reads.
            dcTemp.Expression = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("VAT_PER");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 0;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("VAT");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.vat");
            dcTemp.DefaultValue = 0;
            // VAT is taken on COST before TOTAL_DISCOUNT. NET_COST below computes its own VAT on
            // the discounted amount, so the two VAT figures differ when a discount is set.
            dcTemp.Expression = "COST * VAT_PER";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("NET_COST");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.net");
            dcTemp.DefaultValue = 0;
            // roundDigit becomes "1" followed by PriceRoundDigits zeros, e.g. 2 digits give "100",
            // and is spliced into the expression text.
            string roundDigit = "1";
            for (int i = 0; i < Settings.PriceRoundDigits; i++) roundDigit += "0";
            // NET_COST is the discounted cost plus its VAT. That VAT is multiplied by roundDigit,
            // converted to Int32 and divided by roundDigit again. The expression is built once, so
            // a later change to PriceRoundDigits only applies when the table is recreated.
            dcTemp.Expression = "COST - TOTAL_DISCOUNT +   (Convert ((((COST - TOTAL_DISCOUNT) * VAT_PER) *" + roundDigit + ") ,'System.Int32')/" + roundDigit + ")";
            dtCart.Columns.Add(dcTemp);


            dcTemp = new DataColumn("DISCOUNT_PER");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dcTemp.DefaultValue = 0;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("OVERALL_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("OVERITEM_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("PROMOTION_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);
      
            dcTemp = new DataColumn("PROMOTION_FROM_PRODUCT_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);

            // The R_ columns have no expression or default and are left DBNull by every method
            // here. Anything that reads them must handle DBNull.
            dcTemp = new DataColumn("R_PRICE");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_QUANTITY");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_VATPER");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_COST_BEFORE_DISCOUNT");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_VAT_BEFORE_DISCOUNT");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_OVERITEM_DISCOUNT");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_COST_AFTER_OVERITEM");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_VAT_AFTER_OVERITEM");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_OVERALL_DISCOUNT");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_COST_AFTER_OVERALL");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("R_VAT_AFTER_OVERALL");
            dcTemp.DataType = System.Type.GetType("System.Double");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);



            dcTemp = new DataColumn("CUSTOMER_ID");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("CAMPAIGN_ALLOCATION_USED");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = "";
            dtCart.Columns.Add(dcTemp);

            dcTemp = new DataColumn("VAN_STOCK");
            dcTemp.DataType = System.Type.GetType("System.Int32");
            dcTemp.AllowDBNull = true;
            dcTemp.Caption = Resource.Get("frmOrderGrid.vanstock");
            dtCart.Columns.Add(dcTemp);


        }


        /// <summary>
        /// Adds a single table style to dgCart that shows a subset of CART columns. Columns without
        /// a style here, such as QUANTITY or the R_ columns, stay in the table but are not
        /// displayed.
        /// </summary>
        private void createCartDataTableStyle()
        {
            string data_table_name = "CART";
            DataGridTableStyle ts1;
            ts1 = new DataGridTableStyle();
            // The style only applies while dgCart is bound to a table whose name matches this
            // MappingName, which is the "CART" name given in createCartDataTable.
            ts1.MappingName = data_table_name;

            SizeF current = this.CurrentAutoScaleDimensions;
            SizeF scale;
            // When the form's current auto-scale width is exactly 192, every scaled width is
            // doubled. Any other value keeps the base widths, e.g. 40 stays 40.
            if (current.Width == 192) scale = new SizeF(2, 2);
            else scale = new SizeF(1, 1);

            DataGridColumnStyle dgcTemp;

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.type");
            dgcTemp.MappingName = "TYPE_NAME";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(20 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);


            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.product");
            dgcTemp.MappingName = "NAME";
            dgcTemp.NullText = "";
            // NameColumnWidth is cast to int before the integer scale is applied, so any
            // fractional part is dropped before doubling.
            dgcTemp.Width = (int)NameColumnWidth * ((int)scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.code");
            dgcTemp.MappingName = "CODE";
            dgcTemp.NullText = "";
            dgcTemp.Width = -1;
            ts1.GridColumnStyles.Add(dgcTemp);


            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.amount");
            dgcTemp.MappingName = "AMOUNT";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(30 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.cost");
            dgcTemp.MappingName = "COST";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(40 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.vat");
            dgcTemp.MappingName = "VAT";
            dgcTemp.NullText = "";
            // A width of 0 keeps VAT in the style but gives it no visible space.
            dgcTemp.Width = 0;
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.net");
            dgcTemp.MappingName = "NET_COST";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(40 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.price");
            dgcTemp.MappingName = "PAYTERM_PRICE";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(40 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.payment");
            dgcTemp.MappingName = "PAYTERM_NAME";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(32 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgcTemp = new DataGridTextBoxColumn();
            dgcTemp.HeaderText = Resource.Get("frmOrderGrid.vs");
            dgcTemp.MappingName = "VAN_STOCK";
            dgcTemp.NullText = "";
            dgcTemp.Width = (int)(20 * scale.Width);
            ts1.GridColumnStyles.Add(dgcTemp);

            dgCart.TableStyles.Add(ts1);
        }
        /// <summary>
        /// The two flags are stored in fields before the worker starts because columnLoader reads
        /// them from the new thread.
        /// </summary>
        private void startColumnLoader(bool priceOnly, bool loadAllocationFirst)
        {
            loadPriceOnly = priceOnly;
            this.loadAllocationFirst = loadAllocationFirst;
            // The previous loader is aborted and joined so two workers never write into dtProducts
            // at the same time. Exceptions from the abort or join are ignored.
            Thread oldLoader = threadColumnLoader;
            if (oldLoader != null)
            {
                try
                {
                    oldLoader.Abort();
                    oldLoader.Join();
                }
                catch
                {
                }
            }
            try
            {

                // Once the form is initialized, old prices are cleared to DBNull before the
                // reload, so rows show no price rather than a stale one until loadPriceColumn
                // fills them. The loop stops early if threadkill is set.
                if (initialized)
                {
                    foreach (DataRow dr in dtProducts.Rows)
                    {
                        if (threadkill) return;
                        dr["PRICE"] = DBNull.Value;
                    }
                }
                // The loader hands its results back through BeginInvoke, which needs the window
                // handle; Mono creates it only when the form is shown and drops it after ShowDialog.
                if (!IsHandleCreated) CreateHandle();
                ThreadStart ts = new ThreadStart(columnLoader);
                threadColumnLoader = new Thread(ts);
                // The worker runs at below-normal priority and writes into the bound dtProducts
                // rows, repainting only through BeginInvoke.
                threadColumnLoader.Priority = ThreadPriority.BelowNormal;
                threadColumnLoader.Start();
            }
            catch { }
        }
        /// <summary>
        /// Runs on the worker thread. threadkill is checked between every step, so a shutdown takes
        /// effect at the next step boundary. Prices load before the other columns. Allocation loads
        /// either first or after the price-only cut-off, as loadAllocationFirst decides, and is
        /// called at most once per run.
        /// </summary>
        private void columnLoader()
        {
            try
            {
                threadfinished = false;

                if (threadkill) return;
                if (loadAllocationFirst) loadAllocationColumn();
                if (threadkill) return;
                loadPriceColumn();
                if(threadkill) return;

                if (Settings.ShowCustomerProductStockBaseLimit)
                {
                    if (threadkill) return;
                    loadStockBaseLimitColumn();
                }

                if (Settings.ShowCustomerProductReturnRatio)
                {
                    if (threadkill) return;
                    loadStockReturnRatioColumn();
                }

                // A price-only run stops here, after prices and the two optional customer columns.
                // Allocation, sold-this-month, generic columns and the filter update are skipped
                // unless allocation was loaded first.
                if (loadPriceOnly) return;
                if (threadkill) return;

                if (!loadAllocationFirst) loadAllocationColumn();
                if (threadkill) return;
                loadSoldThisMonthColumn();
                if (threadkill) return;
                loadGenericProductColumns();
                if (threadkill) return;
                updateFilter();
            }
            catch { }
            finally
            {
                // The finally block also runs after the early returns above, so menus are always
                // re-enabled on the UI thread and threadfinished is always set.
                this.BeginInvoke(new System.EventHandler(InvokerSetMenusEnabled));
                threadfinished = true;
                // The field is cleared only if it still points to this thread, so a newer loader
                // started by startColumnLoader in the meantime keeps its reference.
                if (threadColumnLoader == Thread.CurrentThread) threadColumnLoader = null;
            }
        }
        /// <summary>
        /// Fetches both allocation tables and hands the customer table to setAllocations first,
        /// then the salesman table. allocationLoaded is set in finally, so it becomes true even
        /// when hasAllocation is false or a fetch throws.
        /// </summary>
        private void loadAllocationColumn()
        {
            try
            {
                if (!hasAllocation) return;
                
                dtAllocationSalesman = DB.getAllocationSalesmanTable();//salesman alloc
                dtAllocationCustomer = DB.getAllocationCustomerTable(this.customer);


                setAllocations(dtAllocationCustomer);
                setAllocations(dtAllocationSalesman);

                this.BeginInvoke(new System.EventHandler(invalidateProducts));
            }
            catch(Exception ex)
            {
                ex.ToString();
            }
            finally
            {
                allocationLoaded = true;
            }
        }
        /// <summary>
        /// Marks SOLD_THIS_MONTH = 1 on each product whose ID is in the first column of the
        /// customer's sold-this-month table. IDs not in dtProducts are skipped. Rows.Find depends
        /// on the primary key that populateProductsTable sets on dtProducts.
        /// </summary>
        private void loadSoldThisMonthColumn()
        {
            try
            {
                System.Data.DataTable tbl = DB.getSoldThisMonthTable(customer.ID);
                for (int p = 0; p < tbl.Rows.Count; p++)
                {
                    int productID = (int)tbl.Rows[p][0];
                    DataRow dr = dtProducts.Rows.Find(productID);
                    if (dr != null)
                    {
                        dr["SOLD_THIS_MONTH"] = 1;
                    }
                }
                this.BeginInvoke(new System.EventHandler(invalidateProducts));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// The price table may have several rows per product. Only the first row of each
        /// consecutive run of the same ID is used, so the query's row order decides which price
        /// wins. Because lastID starts at 0, a product with ID 0 is never priced.
        /// </summary>
        private void loadPriceColumn()
        {
            try
            {
                int s1 = Environment.TickCount;
                System.Data.DataTable tbl = DB.getPriceTable(customer.ExtCode, customer.SpeCode, selectedPaytermID, customer.TradingGroup, customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
                int s2 = Environment.TickCount;
                int lastID = 0;
                for (int p = 0; p < tbl.Rows.Count; p++)
                {
                    if (threadkill) return;
                    int productID = (int)tbl.Rows[p][0];
                    if (productID != lastID)
                    {
                        lastID = productID;

                        double price = 0 ;
                        DataRow dr = dtProducts.Rows.Find(productID);
                        if (dr != null)
                        {
                            // Column 1 must be a boxed decimal, or the cast throws and the catch
                            // below ends the load. Example: 12345678 * 0.000001 = 12.345678, which
                            // is then passed to Common.Round with 5.
                            price = (double)Common.Round((double)(decimal)tbl.Rows[p][1] * 0.000001, 5);

                            dr["PRICE"] = (double)price;
                            dr["VATINCLUDED"] = tbl.Rows[p]["VatIncluded"];
                            dr["VATAMOUNT"] = tbl.Rows[p]["VatAmount"];
                            dr["VATAMOUNTPART1"] = tbl.Rows[p]["VatAmountPart1"];
                            dr["VATAMOUNTPART2"] = tbl.Rows[p]["VatAmountPart2"];
                        }
                    }
                }

                // The repaint is queued on the UI thread, but refreshTotals is called directly on
                // this worker thread.
                this.BeginInvoke(new System.EventHandler(invalidateProducts));
                refreshTotals();
            }
            catch(Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Copies RETURN_RATIO by product ID from the table fetched with customer.MainID. Only
        /// called when Settings.ShowCustomerProductReturnRatio is on.
        /// </summary>
        private void loadStockReturnRatioColumn()
        {
            try
            {
                System.Data.DataTable tbl = DB.getReturnRatioTable(customer.MainID);
                for (int p = 0; p < tbl.Rows.Count; p++)
                {
                    int productID = (int)tbl.Rows[p][0];
                    DataRow dr = dtProducts.Rows.Find(productID);
                    if (dr != null)
                    {
                        dr["RETURN_RATIO"] = tbl.Rows[p]["RETURN_RATIO"];
                    }
                }
                this.BeginInvoke(new System.EventHandler(invalidateProducts));
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Same pattern as the return-ratio load, for STOCK_BASE_LIMIT. Only called when
        /// Settings.ShowCustomerProductStockBaseLimit is on.
        /// </summary>
        private void loadStockBaseLimitColumn()
        {
            try
            {
                System.Data.DataTable tbl = DB.getStockBaseTable(customer.MainID);
                for (int p = 0; p < tbl.Rows.Count; p++)
                {
                    int productID = (int)tbl.Rows[p][0];
                    DataRow dr = dtProducts.Rows.Find(productID);
                    if (dr != null)
                    {
                        dr["STOCK_BASE_LIMIT"] = tbl.Rows[p]["STOCK_BASE_LIMIT"];
                    }
                }
                this.BeginInvoke(new System.EventHandler(invalidateProducts));
            }
            catch(Exception ex)
            {
                ex.ToString();
            }
        }
        /// <summary>
        /// Each generic column has its own try block, so a failing query for column 1 does not stop
        /// column 2. A column is loaded only when its index is 0 or more. The value is the text of
        /// the query's second column for the first row of each product ID.
        /// </summary>
        private void loadGenericProductColumns()
        {
            try
            {
                if (this.genericColumn1Index >= 0)
                {
                    string query = this.genericColumn1Query;
                    System.Data.DataTable tbl = DB.getDataTable(query);
                    int lastID = 0;
                    for (int p = 0; p < tbl.Rows.Count; p++)
                    {
                        int productID = (int)tbl.Rows[p][0];
                        if (productID != lastID)
                        {
                            lastID = productID;

                            string value = "";
                            DataRow dr = dtProducts.Rows.Find(productID);
                            if (dr != null)
                            {
                                value = tbl.Rows[p][1].ToString();
                                dr["GENERIC1"] = value;
                            }
                        }
                    }
                }
            }
            catch { }
            try
            {
                if (this.genericColumn2Index >= 0)
                {
                    string query = this.genericColumn2Query;
                    System.Data.DataTable tbl = DB.getDataTable(query);
                    int lastID = 0;
                    for (int p = 0; p < tbl.Rows.Count; p++)
                    {
                        int productID = (int)tbl.Rows[p][0];
                        if (productID != lastID)
                        {
                            lastID = productID;

                            string value = "";
                            DataRow dr = dtProducts.Rows.Find(productID);
                            if (dr != null)
                            {
                                value = tbl.Rows[p][1].ToString();
                                dr["GENERIC2"] = value;
                            }
                        }
                    }
                }
            }
            catch { }
            // The repaint is queued even when both columns are disabled or both queries fail.
            this.BeginInvoke(new System.EventHandler(invalidateProducts));
        }
        /// <summary>
        /// Called through BeginInvoke from the loaders so that the repaint runs on the UI thread.
        /// </summary>
        private void invalidateProducts(object sender, System.EventArgs e)
        {
            dgProducts.Invalidate();
        }
        /// <summary>
        /// Replaces dtProducts with the customer's product table from the database. Columns that
        /// exist only in the old dtProducts are carried over empty. DISPLAY_ORDER, the instore
        /// values and the favourite filter are then applied, and the result is bound to dgProducts.
        /// </summary>
        private void populateProductsTable()
        {
            //add new field for product table
            int s1 = Environment.TickCount;
            System.Data.DataTable tblProductsRemote = DB.getGridProductsTable(customer.GroupIDs);



            // An empty result only shows a message. The method continues and binds an empty table.
            if (tblProductsRemote.Rows.Count == 0)
            {
                MessageBox.Show(Resource.Get("frmDocument.NoCustomerProductGroup"));
            }

            int s2 = Environment.TickCount;
            DataColumn[] pks = new DataColumn[1];
            pks[0] = tblProductsRemote.Columns[0];
            // The first column becomes the primary key, which every Rows.Find call in the load
            // methods and in populateCartTable depends on.
            tblProductsRemote.PrimaryKey = pks;
            // The new table takes the old table's name, since DataGrid table styles are matched to
            // tables by MappingName.
            tblProductsRemote.TableName = dtProducts.TableName;

            int i;
            DataColumn col;
            for (i = 0; i < dtProducts.Columns.Count; i++)
            {
                // CheckColumnName returns true when the remote table lacks the column. Only those
                // columns are copied, with the same type, nullability and default, and they start
                // without values.
                if (CheckColumnName(tblProductsRemote, dtProducts.Columns[i].ColumnName))
                {
                    col = new DataColumn();
                    col.AllowDBNull = dtProducts.Columns[i].AllowDBNull;
                    col.Caption = dtProducts.Columns[i].Caption;
                    col.ColumnName = dtProducts.Columns[i].ColumnName;
                    col.DataType = dtProducts.Columns[i].DataType;
                    col.DefaultValue = dtProducts.Columns[i].DefaultValue;
                    tblProductsRemote.Columns.Add(col);

                }
            }

            dtProducts = tblProductsRemote;

            System.Data.DataTable tblCustomerProductInfo = DB.getCustomerProdcutInfo(customer.MainID, "DisplayOrder IS NOT NULL and ProductId IS NOT NULL");
            foreach (DataRow dr in tblCustomerProductInfo.Rows)
            {
                // The ProductId value is concatenated into the filter text. A row whose ProductId
                // matches no product is skipped.
                DataRow[] drs = dtProducts.Select("ID = " + dr["ProductId"]);
                if (drs.Length > 0)
                {
                    int rowindex = dtProducts.Rows.IndexOf(drs[0]);
                    dtProducts.Rows[rowindex]["DISPLAY_ORDER"] = dr["DisplayOrder"];
                }
            }


            dgProducts.DataSource = dtProducts;

            // Passing null sender and args runs the menu handler as though it had been clicked.
            if (Settings.ShowProductsWithStockInOrder) miStocked_Click(null, null);
           
            if (OrderInstoreListId > 0)
            {
                 //belvebex Order de instore verileri getirir
                SqlCommonDataReader dr = DB.getOrderInstoreData(OrderInstoreListId);
                while (dr.Read())
                {

                    // Every product row is scanned for each reader row, and IDs are compared as
                    // strings. The heading id, also compared as text, chooses whether FloatValue
                    // goes to I_STOCK or I_PRICE. Other headings are ignored.
                    for (int i3 = 0; i3 < dtProducts.Rows.Count; i3++)
                    {
                        if (dr["ProductId"].ToString() == dtProducts.Rows[i3]["ID"].ToString())
                        {
                            if (dr["InstoreHeadingId"].ToString() == "10001")
                                dtProducts.Rows[i3]["I_STOCK"] = dr["FloatValue"];
                            else if (dr["InstoreHeadingId"].ToString() == "10002")
                                dtProducts.Rows[i3]["I_PRICE"] = dr["FloatValue"];
                        }

                    }
                }
            }

            // The filter is set on the DefaultView, so only favourited rows are shown while the
            // rows themselves stay in the table.
            if (Settings.ListFavoriteProducts)
                dtProducts.DefaultView.RowFilter = "IS_FAVORITED = 1";
            
            Invalidate();
        }

        /// <summary>
        /// Returns true when no column in dt has exactly this name (case-sensitive), and false when
        /// one does. Example: with columns ID and NAME, "PRICE" gives true and "NAME" gives false.
        /// </summary>
        private bool CheckColumnName(System.Data.DataTable dt, string columname)
        {
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].ColumnName == columname)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the cart from a saved order list, or just clears it when orderList is null.
        /// Both grids are unbound during the rebuild and rebound at the end, after updated products
        /// and totals are refreshed.
        /// </summary>
        private void populateCartTable(DTO.clsOrderList orderList)
        {
            dgCart.DataSource = null;
            dgProducts.DataSource = null;

            dtCart.Rows.Clear();

            // Product amounts are reset only when an order is being loaded. Updated-product
            // tracking is reset in both cases.
            if (orderList != null) resetProductAmounts();
            resetUpdatedProducts();

            CampaignApplied = false;
            CampaignMustBeReapplied = false;

            if (orderList != null)
            {
                SelectedCampaignId = orderList.SelectedCampaignId;

                for (int p = 0; p < orderList.order.Count; p++)
                {
                    DTO.clsOrderDetail tmpParkOrderDetail = (DTO.clsOrderDetail)orderList.order[p];
                    DataRow dr = dtCart.NewRow();
                    dr.BeginEdit();
                    // Any detail of type 13, 11 or 21 sets CampaignApplied for the whole cart.
                    if (tmpParkOrderDetail.OrderDetailType == 13
                        || tmpParkOrderDetail.OrderDetailType == 11
                        || tmpParkOrderDetail.OrderDetailType == 21
                        )
                    {
                        CampaignApplied = true;
                    }
                    dr["TYPE"] = tmpParkOrderDetail.OrderDetailType;
                    dr["TYPE_NAME"] = getDetailTypeName((DB.DetailType)dr["TYPE"]);

                    DataRow drProduct = dtProducts.Rows.Find(tmpParkOrderDetail.ProductID);
                    // Products missing from dtProducts, for example outside the customer's groups,
                    // are fetched one at a time with DB.getProduct.
                    if (drProduct == null)
                    {
                        DTO.clsProduct p2 = DB.getProduct(tmpParkOrderDetail.ProductID);
                        dr["ID"] = p2.ID;
                        dr["GROUP_ID"] = p2.GroupID;
                        dr["NAME"] = p2.Name;
                        dr["CODE"] = p2.ExtCode;
                        dr["VAN_STOCK"] = p2.VanStock;
                    }
                    else
                    {
                        dr["ID"] = drProduct["ID"];
                        dr["GROUP_ID"] = drProduct["GROUP_ID"];
                        dr["NAME"] = drProduct["NAME"];
                        dr["CODE"] = drProduct["CODE"];
                        dr["VAN_STOCK"] = drProduct["VAN_STOCK"];
                    }

                    // Stored values are scaled integers: price by 1,000,000, amount and unit
                    // multiplier by 100. Example: Amount 250 gives QUANTITY 2.5.
                    dr["PRICE"] = tmpParkOrderDetail.ProductPrice * 0.000001;
                    dr["QUANTITY"] = tmpParkOrderDetail.Amount * 0.01;
                    dr["UNIT_ID"] = tmpParkOrderDetail.UnitID;
                    dr["UNIT_INDEX"] = tmpParkOrderDetail.SelectedUnit;
                    dr["UNIT_NAME"] = tmpParkOrderDetail.SelectedUnitName;
                    dr["UNITX"] = tmpParkOrderDetail.SelectedUnitX * 0.01;

                    // The payterm effect is scaled by 100,000, e.g. TERMEFFECTPER 2000 gives 0.02.
                    // With no matching payterm, the effect is 0, so PAYTERM_PRICE equals PRICE.
                    DataRow[] drsPT = dtPayterms.Select("ID = " + tmpParkOrderDetail.PaytermID);
                    if (drsPT.Length > 0)
                    {
                        DataRow drPT = drsPT[0];
                        dr["PAYTERM"] = drPT["ID"];
                        dr["PAYTERM_NAME"] = drPT["NAME"];
                        dr["PAYTERM_EFFECT_PER"] = 0.00001 * (int)drPT["TERMEFFECTPER"];
                    }
                    else
                    {
                        dr["PAYTERM"] = 0;
                        dr["PAYTERM_NAME"] = "";
                        dr["PAYTERM_EFFECT_PER"] = 0;
                    }

                    // Types 1, 20 and 21 are quantity lines. Every other type is shown as a
                    // percent, and its QUANTITY is overwritten with TotalPrice / ProductPrice.
                    if (tmpParkOrderDetail.OrderDetailType == 1
                        || tmpParkOrderDetail.OrderDetailType == 20
                        || tmpParkOrderDetail.OrderDetailType == 21
                        )
                    {
                        dr["AMOUNT"] = dr["QUANTITY"].ToString() + dr["UNIT_NAME"];
                    }
                    else
                    {
                        // Example: TotalPrice 1500000 and ProductPrice 10000000 give QUANTITY
                        // 0.15, DISCOUNT_PER 15 and AMOUNT "%15". If ProductPrice is 0, the double
                        // division gives Infinity or NaN and raises no exception.
                        dr["QUANTITY"] = tmpParkOrderDetail.TotalPrice * 0.000001 / ((double)tmpParkOrderDetail.ProductPrice * 0.000001);
                        dr["DISCOUNT_PER"] = (double)dr["QUANTITY"] * 100;
                        dr["AMOUNT"] = "%" + (double)dr["DISCOUNT_PER"];
                    }
                    // VatPer is scaled by 10,000, e.g. 1800 gives VAT_PER 0.18.
                    dr["VAT_PER"] = tmpParkOrderDetail.VatPer / 10000.0;

                    // Campaign links are written only when positive. Otherwise they stay DBNull.
                    if (tmpParkOrderDetail.CampaignOverallId > 0) dr["OVERALL_ID"] = tmpParkOrderDetail.CampaignOverallId;
                    if (tmpParkOrderDetail.CampaignOveritemId > 0) dr["OVERITEM_ID"] = tmpParkOrderDetail.CampaignOveritemId;
                    if (tmpParkOrderDetail.CampaignPromotionId > 0) dr["PROMOTION_ID"] = tmpParkOrderDetail.CampaignPromotionId;
                    if (tmpParkOrderDetail.PromotionFromProductId > 0) dr["PROMOTION_FROM_PRODUCT_ID"] = tmpParkOrderDetail.PromotionFromProductId;

                    dr["CUSTOMER_ID"] = customer.ID;

                    dr.EndEdit();
                    // New rows go before the first row of type 12 or 13, so those rows stay at the
                    // end of the cart in their original order. When there are none, the row is
                    // appended.
                    DataRow[] drsMamul = dtCart.Select("TYPE IN (12, 13)");
                    if (drsMamul == null || drsMamul.Length == 0)
                        dtCart.Rows.Add(dr);
                    else
                    {
                        int index = dtCart.Rows.IndexOf(drsMamul[0]);
                        dtCart.Rows.InsertAt(dr, index);
                    }

                    addToUpdatedProducts(tmpParkOrderDetail.ProductID);
                }
            }

            refrehUpdatedProducts();
            refreshTotals();
            dgCart.DataSource = dtCart;
            dgProducts.DataSource = dtProducts;
        }
    }
}
