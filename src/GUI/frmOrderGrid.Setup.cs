/*
 * Sets up the order grid form for one order and keeps the state that its other parts share. The
 * constructor reads two optional generic product column settings, builds the window and the grid
 * styles, and sets the first menu states. LoadData must run before the getters: it resets totals
 * and flags and loads the order list, customer and customer groups. It then calls
 * InitializeMyComponent to fit tabs and menus to the settings and order state, and fills the
 * combos, product table and cart. setWarnings and setAllocationWarning turn totals, cart contents
 * and allocation limits into the flag bits stored in WarningBits.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Threading;
using System.Xml.XPath;
using System.Collections.Generic;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;
using bravaNia.src.GUI;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        /// <summary>
        /// Read again from Settings.CanPrintDoc in the constructor and in LoadData. It enables the
        /// print menu items only when ReturnSentWait equals clsOrderList.Sent.
        /// </summary>
        public bool canwriteinvoice = true;

        /// <summary>
        /// Text copy of the order list date, set in LoadData. It is separate from the DateTime
        /// orderDate below, which Reset sets to now and GetOrderDate returns.
        /// </summary>
        private string orderdate = "";
        private List<int> customerProductInfoGroupIds = new List<int>();
        private List<int> customerProductInfoEligibleGroupIds = new List<int>();
        private List<int> addingToCartEligiblePaytermIds = new List<int>();
        private DateTime txtBarcodeLastWriteTime = DateTime.Now;
        /// <summary>
        /// Starts at 1. Reset sets it to OpenForSend and LoadData copies the loaded order's value.
        /// It is compared with Sent and ReadOnly to decide which menus and inputs can change.
        /// </summary>
        public int ReturnSentWait = 1;
        /// <summary>
        /// Stays -1 until LoadData asks for the order's instore list id; UnloadData sets it back to
        /// -1.
        /// </summary>
        public int OrderInstoreListId = -1;
        public int CurrencyId = 1;
        public int SelectedCampaignId = -1;
        DateTime orderDate = DateTime.Now;
        string InstoreColumnName = "";
        public string BeginDocumentPrefix = "";
        public string BeginDocumentPostfix = "";
        public string EndDocumentPrefix = "";
        public string EndDocumentPostfix = "";
        public int SelectedCompanyId = -1;
        public int SelectedSubCompanyId = -1;
        public int ShipType = -1;
        public int DueDay = -1;
        List<int> updatedProducts = new List<int>();
        List<string> leftApplyQueries = new List<string>();

        // generic columns
        int genericColumn1Index = -1;
        /// <summary>
        /// Default width, kept when the GenericProductColumn1 setting is empty. The index stays -1
        /// in that case.
        /// </summary>
        int genericColumn1Width = 30;
        string genericColumn1Heading = "";
        string genericColumn1Query = "";
        int genericColumn2Index = -1;
        int genericColumn2Width = 30;
        string genericColumn2Heading = "";
        string genericColumn2Query = "";
        // generic columns ends

        String defaultSearchText = " Ara";
        int ExtCodeColumnWidth = 37;
        int NameColumnWidth = 100;        
        int amountColumnWidth = 30;
        /// <summary>
        /// The index fields here use -1 while no column or row has been chosen yet.
        /// </summary>
        int lastSortColumnIndex = -1;
        int firstInstoreColumnIndex = 100;
        int selectedCartRow = -1;
        int selectedProductRow = -1;
        int selectedPaytermID = -1;

        // store campaign ids and ratios
        System.Collections.Hashtable CampaignRuleRatios = new System.Collections.Hashtable();
        // !store campaign ids and ratios

        #region Form Items
        public int gc1 = -1;
        public int gc2 = -1;
        public int gc3 = -1;
        public int gc4 = -1;
        public int gc5 = -1;
        public int gc6 = -1;
        public int gc7 = -1;
        public int gc8 = -1;
        public int gc9 = -1;
        public int gc10 = -1;
        #endregion
        #region Methods

        /// <summary>
        /// Each generic column setting is parsed as heading|index|width|query. For example
        /// "Stock|5|40|SELECT x" gives heading "Stock", index 5, width 40 and query "SELECT x". The
        /// query is everything after the third bar, so it may itself contain bars. If a bar is
        /// missing, IndexOf gives -1 and Substring throws. The shared catch then leaves the fields
        /// set so far, and when column 1 fails, column 2 is not parsed at all.
        /// </summary>
        public frmOrderGrid(bool fromReNewScreen)
        {
            try
            {
                string extra = Utils.Settings.GenericProductColumn1;
                if (extra != null && extra.Length > 0)
                {
                    int index = extra.IndexOf('|');
                    genericColumn1Heading = extra.Substring(0, index);
                    extra = extra.Remove(0, index + 1);
                    index = extra.IndexOf('|');
                    genericColumn1Index = int.Parse(extra.Substring(0, index));
                    extra = extra.Remove(0, index + 1);
                    index = extra.IndexOf('|');
                    genericColumn1Width = int.Parse(extra.Substring(0, index));
                    genericColumn1Query = extra.Remove(0, index + 1);
                }
                extra = Utils.Settings.GenericProductColumn2;
                if (extra != null && extra.Length > 0)
                {
                    int index = extra.IndexOf('|');
                    genericColumn2Heading = extra.Substring(0, index);
                    extra = extra.Remove(0, index + 1);
                    index = extra.IndexOf('|');
                    genericColumn2Index = int.Parse(extra.Substring(0, index));
                    extra = extra.Remove(0, index + 1);
                    index = extra.IndexOf('|');
                    genericColumn2Width = int.Parse(extra.Substring(0, index));
                    genericColumn2Query = extra.Remove(0, index + 1);
                }
            }
            catch { }
            InitializeComponent();
            // Windows CE makes a form's window when the form is made; the loader threads Invoke
            // on it before the form is first shown.
            CreateHandle();
            // The grid table styles are built once here, while the data tables behind them are
            // rebuilt by each LoadData call.
            createProductsDataTableStyle();
            createCartDataTableStyle();

            canwriteinvoice = Settings.CanPrintDoc;

            // In invoice state the caption and label switch to the invoice wording.
            if (Settings.OrderState == DTO.clsOrderList.InvoiceState)
            {
                label4.Text = "Fatura";
                this.Text = "Fatura - Focus";
            }
            // ReturnSentWait still holds its field default here, so this only sets the first print
            // menu state; LoadData decides again once the real order is known.
            if (ReturnSentWait == DTO.clsOrderList.Sent)
            {
                if (!canwriteinvoice)
                { miPrinting.Enabled = false; miPrintInvoice.Enabled = false; }
                else
                { miPrinting.Enabled = true; miPrintInvoice.Enabled = true; }
            }
            else
            { miPrinting.Enabled = false; miPrintInvoice.Enabled = false; }
            
            // A value of "0" hides the brand combo and docks the group combo left. LoadData
            // repeats this with a search box width of 120.
            if (Settings.ShowBrandFilter == "0")
            {
                cbProductBrand.Hide();
                cbProductGroup.Dock = DockStyle.Left;
                txtSearch.Width = 100;
            }
            else
            { cbProductBrand.Show(); }
            _fromReNewScreen = fromReNewScreen;
        }

        /// <summary>
        /// Called by LoadData after customer, ReturnSentWait and DB are set, because it reads
        /// customer.ID for the due day and ReturnSentWait for the enabled states. It runs again on
        /// every LoadData.
        /// </summary>
        private void InitializeMyComponent()
        {
            // The time picker is sized like the input panel, placed on top of the other controls
            // and kept hidden. Its changes go to pickerValueChanged.
            m_picker = new orderDateTimePicker();
            m_picker.Location = this.Location;
            m_picker.Size = pnlInputArea.Size;
            m_picker.Format = DateTimePickerFormat.Time;
            this.Controls.Add(m_picker);
            m_picker.BringToFront();
            m_picker.Hide();
            m_picker.ValueChanged += new EventHandler(pickerValueChanged);

            // settings for tabControl appeareance
            if (Settings.ShowTotalWithoutVatOnCart)
                label16.Text = "Brüt";
            else
                label16.Text = Resource.Get("frmOrderGrid.total");
            
            // Shrinking the up-down control to zero size hides it, and the text box takes its
            // place with a set font and size.
            if (!Settings.ShowNumericUpDownOrderPanel)
            {
                nudQuantity.Size = new Size(0, 0);
                txtQuantity.Font = new Font("Tahoma", 8, FontStyle.Regular);
                txtQuantity.Size = new Size(66, 21);
            }
            // Optional tabs are removed from the tab control instead of hidden. The web tab is
            // removed on every call.
            if (!Settings.ShowCompanySelectTab)
            { tabControl.Controls.Remove(tbCompany); }
            else
            {
                // The direct ship option uses the manufacturer name with " Sevk" when one is set,
                // and otherwise the resource text.
                rbDirectShip.Text = string.IsNullOrEmpty(DB.getManufacturerName()) ? Resource.Get("frmOrderGrid.rbDirectShip") : DB.getManufacturerName() + " Sevk";
                rbIndirectShip.Text = Resource.Get("frmOrderGrid.rbInDirectShip");
            }
            if (!Settings.ShowExtraInfoInOrderGrid || Settings.OrderState == DTO.clsOrderList.InvoiceState)
            { tabControl.Controls.Remove(tbExtraInfo); }
            tabControl.Controls.Remove(tbWeb);
            
            
            // adjust the enable disable state of control items according to return state
            bool canChange = (!(ReturnSentWait == DTO.clsOrderList.ReadOnly));
            miSalesmanDiscount.Enabled = canChange;
            miOverallDiscount.Enabled = canChange;
            miCampaign.Enabled = canChange;
            miSuggestOrder.Enabled = canChange;
            cbPayTerms.Enabled = canChange;
            dtShipDate.Enabled = canChange; 
            chkFree.Enabled = canChange;
            miAllInfo.Enabled = canChange;
            miInstoreInfo.Enabled = canChange;
            miCartInfo.Enabled = canChange;

            if (canChange)
            {
                // all stuff that should not be changable in the state of just sent from palm 

                canChange = (!(ReturnSentWait == DTO.clsOrderList.Sent));
                miSalesmanDiscount.Enabled = canChange;
                miOverallDiscount.Enabled = canChange;
                miCampaign.Enabled = canChange;
                miSuggestOrder.Enabled = canChange;
                cbPayTerms.Enabled = canChange;
                dtShipDate.Enabled = canChange; 
                chkFree.Enabled = canChange;

                miAddProduct.Enabled = canChange;
                miRemoveFromCart.Enabled = canChange;
                miRemoveLine.Enabled = canChange;
                miRemoveAll.Enabled = canChange;
                miChangeAmount.Enabled = canChange;
            }
            // The form is reused for the next visit, and Mono's Remove throws for an item that is
            // no longer in the menu, so each removal checks first.
            if (!Settings.ApplyingPromotion)
            {
                if (miOptions.MenuItems.Contains(miCampaign)) miOptions.MenuItems.Remove(miCampaign);
                if (miOptions.MenuItems.Contains(miRemoveCampaign)) miOptions.MenuItems.Remove(miRemoveCampaign);
            }
            else
            {
                if (!miOptions.MenuItems.Contains(miCampaign))
                    miOptions.MenuItems.Add(miCampaign);
                if (!miOptions.MenuItems.Contains(miRemoveCampaign))
                    miOptions.MenuItems.Add(miRemoveCampaign);
            }
            // A day count of zero removes the order date change item.
            if (Settings.AllowInvoiceDateChangingDayCount == 0)
            {
                if (miOptions.MenuItems.Contains(miChangeOrderDate)) miOptions.MenuItems.Remove(miChangeOrderDate);
            }
            if (!Settings.applyingExtraDiscount)
            {
                if (mnCart.MenuItems.Contains(miSalesmanDiscount)) mnCart.MenuItems.Remove(miSalesmanDiscount);
                if (mnCart.MenuItems.Contains(miOverallDiscount)) mnCart.MenuItems.Remove(miOverallDiscount);
            }
            else
            {
                if (!mnCart.MenuItems.Contains(miSalesmanDiscount))
                    mnCart.MenuItems.Add(miSalesmanDiscount);
                if (!mnCart.MenuItems.Contains(miOverallDiscount))
                    mnCart.MenuItems.Add(miOverallDiscount);
            }
            // The ship date stays editable only when the state pass above allowed it and the
            // updatingDeliveryDate setting is on.
            dtShipDate.Enabled = dtShipDate.Enabled && Settings.updatingDeliveryDate;
            // Removing a campaign follows the campaign item, so both are on or both are off.
            miRemoveCampaign.Enabled = miCampaign.Enabled;
            // The givingFreeProduct setting is kept in the free check box's Tag.
            chkFree.Tag = Settings.givingFreeProduct;
            // The document number label is prefix, current counter and postfix joined together.
            // For example "A", 17 and "B" give "A17B". Hot sell and order documents use separate
            // counters. LoadData later replaces this with the stored number for sent orders.
            if (Settings.HotSell)
            {
                lbDocNo.Text = DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Prefix").ToString() + DB.GetDocumentCurrentNo(clsDocument.HotSellIcmal).ToString() + DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Postfix").ToString();
                BeginDocumentPostfix = DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Postfix").ToString();
                BeginDocumentPrefix = DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Prefix").ToString();
            }
            else
            {
                lbDocNo.Text = DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Prefix").ToString() + DB.GetDocumentCurrentNo(clsDocument.OrderIcmal).ToString() + DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Postfix").ToString();
                BeginDocumentPostfix = DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Postfix").ToString();
                BeginDocumentPrefix = DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Prefix").ToString();
            }
            
            if (ReturnSentWait == DTO.clsOrderList.Sent)
            {
                if (!canwriteinvoice)
                { miPrinting.Enabled = false; miPrintInvoice.Enabled = false; }
                else
                { miPrinting.Enabled = true; miPrintInvoice.Enabled = true; }
            }
            else
            { miPrinting.Enabled = false; miPrintInvoice.Enabled = false; }
            // Outside hot sell, the document number and print items are taken off the options
            // menu.
            if (!Settings.HotSell)
            {
                if (miOptions.MenuItems.Contains(miDocNo)) miOptions.MenuItems.Remove(miDocNo);
                if (miOptions.MenuItems.Contains(miPrinting)) miOptions.MenuItems.Remove(miPrinting);
                if (miOptions.MenuItems.Contains(miPrintInvoice)) miOptions.MenuItems.Remove(miPrintInvoice);

            }
            if (Settings.InstoreOnly)
            {
                if (miOptions.MenuItems.Contains(miPriced)) miOptions.MenuItems.Remove(miPriced);
                if (miOptions.MenuItems.Contains(miStocked)) miOptions.MenuItems.Remove(miStocked);
                if (miOptions.MenuItems.Contains(menuItem6)) miOptions.MenuItems.Remove(menuItem6);
            }
            // Runs the all-info click handler directly, with null event arguments, as if the item
            // had been chosen.
            if (Settings.AutomaticInstoreInOrder)
            {
                miAllInfo_Click(miAllInfo, null);
            }
            if (!Settings.AllowPrice)
            {
                btnChangePrice.Visible = false;
            }
            SelectedCompanyId = -1;
            SelectedSubCompanyId = -1;

            // The customer's own due day is used first. When this gives -1, LoadData falls back to
            // the due day of the order's payterm.
            DueDay = getCustomerDueDay(customer.ID);

            internationalize();
        }

        // get due day of customer if exact but if not choose the lowest due day defined under customer group definitions
        private int getCustomerDueDay(int customerId)
        {
            // Returns -1 when neither the customer row nor any of its groups has a due day. Both
            // null and DBNull count as no value, and a value that is found must be an int for the
            // cast.
            object obj;
            obj = this.DB.ExecuteScalar("SELECT DueDay FROM tblCustomer WHERE ID = " + customerId);
            if (obj != DBNull.Value && obj != null)
                return (int)obj;
            else
            {
                // Only groups with Passive = -1 and a non-null DueDay are used. GROUP BY drops
                // duplicate day values before they are ordered.
                obj = this.DB.ExecuteScalar("SELECT DueDay FROM tblCustomerGroupDef WHERE Passive = -1 AND DueDay IS NOT NULL AND ID IN (SELECT CustomerGroupId FROM tblCustomerGroups WHERE CustomerId = " + customerId + ") GROUP BY DueDay ORDER BY DueDay ASC");
                if (obj != DBNull.Value && obj != null)
                    return (int)obj;
            }
            return -1;
        }

        /// <summary>
        /// Returns the payterm's DueDay, or -1 when the query gives null or DBNull.
        /// </summary>
        private int getPaytermDueDay(int paytermId)
        {
            object obj;
            obj = this.DB.ExecuteScalar("SELECT DueDay FROM tblPayterms WHERE ID = " + paytermId);
            if (obj != DBNull.Value && obj != null)
                return (int)obj;
            return -1;
        }

        /// <summary>
        /// The steps run in a set order. State is reset, then the order, customer and groups are
        /// loaded, then the form is adapted to them, and only then are the combos, products, cart,
        /// discounts and totals filled. customerGroupIDs is a comma list: "3,5," is trimmed to
        /// "3,5" and becomes groups [3, 5]. An empty string reaches Convert.ToInt32 as "" and
        /// throws, so at least one id is needed.
        /// </summary>
        public void LoadData(DB.clsDB DB, int orderListId, bool cancelInvoiceAndPrint, string customerGroupIDs)
        {                        
            // With cancelInvoiceAndPrint set, setAllocationWarning skips the allocation check.
            // Instead of starting the column loader, only the price column is loaded.
            sendAllAndPrint = false;
            if (cancelInvoiceAndPrint)
            {
                sendAllAndPrint = true;
            }
            threadfinished = false;
            threadkill = false;
            // Reset runs before the new DB and order are assigned. It clears dtCart, totals and
            // flags and sets ReturnSentWait to OpenForSend, and the next lines then overwrite
            // these.
            this.Reset();
            this.SetMenusUnChecked();
            UnWriteDocument = false;
            this.DB = DB;
            this.visit = null;
            DTO.clsOrderList orderList = DB.getOrderList(orderListId, false);
            this.OrderInstoreListId = DB.OrderInstoreList(orderListId);
            this.HasInstoreDataEntered = false;
            this.customer = DB.getCustomer(orderList.customerID);
            customerGroupIDs = customerGroupIDs.TrimEnd(new char[] { ',' });
            List<int> cgids = new List<int>();
            string[] ids = customerGroupIDs.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                cgids.Add(Convert.ToInt32(ids[i].ToString()));
            }
            customer.GroupIDs = cgids.ToArray();
            // Must be set before InitializeMyComponent, which reads it to decide the enabled
            // states.
            this.ReturnSentWait = orderList.ReturnSentWait;
            this.CurrencyId = 1;
            this.OrderListId = orderListId;
            txtNote.Text = DB.GetOrderNote(orderListId);
            txtCustomerDocNo.Text = DB.GetOrderCustomerDocumentBeginNo(orderListId);

            this.orderdate = orderList.orderDate;
            InitializeMyComponent();
            // A sent order shows its stored document number and prefix and postfix. Any other
            // order shows the next number from the hot sell or order counter.
            if (orderList.ReturnSentWait == DTO.clsOrderList.Sent)
            {
                this.lbDocNo.Text = orderList.DocumentBeginNo.ToString();
                this.BeginDocumentPostfix = orderList.BeginDocumentPostfix;
                this.BeginDocumentPrefix = orderList.BeginDocumentPrefix;
            }
            else
                if (Settings.HotSell)
                {
                    this.lbDocNo.Text = this.DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Prefix").ToString() + this.DB.GetDocumentCurrentNo(clsDocument.HotSellIcmal).ToString() + this.DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Postfix").ToString();
                    this.BeginDocumentPostfix = this.DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Postfix").ToString();
                    this.BeginDocumentPrefix = this.DB.GetDocumentPrePostFix(clsDocument.HotSellIcmal, "Prefix").ToString();
                }
                else
                {
                    this.lbDocNo.Text = this.DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Prefix").ToString() + this.DB.GetDocumentCurrentNo(clsDocument.OrderIcmal).ToString() + this.DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Postfix").ToString();
                    this.BeginDocumentPostfix = this.DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Postfix").ToString();
                    this.BeginDocumentPrefix = this.DB.GetDocumentPrePostFix(clsDocument.OrderIcmal, "Prefix").ToString();
                }
            // Remaining risk is RiskLimit minus used risk. For example, with a limit of 1000,
            // balance 200 and risk 300, it is 500 when the open balance counts and 700 when it
            // does not. setWarnings uses the same rule.
            if (Settings.UseOpenBalanceForCalculatingRisk)
            {
                txtRisk.Text = customer.Balance.ToString();
                txtRemainingRisk.Text = Convert.ToString(customer.RiskLimit - (customer.Balance + customer.Risk));
                txtRiskLimit.Text = customer.RiskLimit.ToString();
            }
            else
            {
                txtRisk.Text = customer.Risk.ToString();
                txtRemainingRisk.Text = Convert.ToString((customer.RiskLimit - customer.Risk));
                txtRiskLimit.Text = customer.RiskLimit.ToString();
            }
            // The payterm combo must be filled before the due day fallback and before the getters
            // that read dtPayterms.
            populateTermCombo(orderList.PayTermID);

            if (DueDay < 0)
                DueDay = getPaytermDueDay(orderList.PayTermID);

            populateProductGroupCombo(0);
            // "0" hides the brand filter, "1" fills it with brands, and any other value fills it
            // with brand groups.
            if (Settings.ShowBrandFilter == "0")
            {
                cbProductBrand.Hide();
                cbProductGroup.Dock = DockStyle.Left;
                txtSearch.Width = 120;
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
            // The products table is built and filled before the cart is filled from the order.
            // Cart discounts, updated products and totals are then computed in that order.
            setAllocationState();
            createProductsDataTable();
            this.populateProductsTable();
            createCartDataTable();
            this.populateCartTable(orderList);
            updateCartDiscounts();
            this.refrehUpdatedProducts();
            refreshTotals();
            if (!cancelInvoiceAndPrint)
            {
                startColumnLoader(false, true);
            }
            else
            {
                loadPriceColumn();
            }
            // Set only after all tables are filled. Reset and UnloadData clear it again.
            initialized = true;
            canwriteinvoice = Settings.CanPrintDoc;
            if (ReturnSentWait == DTO.clsOrderList.Sent)
            {
                if (!canwriteinvoice)
                { miPrinting.Enabled = false; miPrintInvoice.Enabled = false; }
                else
                { miPrinting.Enabled = true; miPrintInvoice.Enabled = true; }
            }
            else
            { miPrinting.Enabled = false; miPrintInvoice.Enabled = false; }
            // Both print items leave LoadData disabled, whatever the block above chose.
            miPrinting.Enabled = false;
            miPrintInvoice.Enabled = false;

            // The snapshot is copied only for a cart that has rows. With an empty cart,
            // dtCartSnapShot keeps whatever it held before.
            if (dtCart.Rows.Count > 0)
                dtCartSnapShot = dtCart.Copy();

            // A saved company id above 0 selects indirect shipping, enables both company combos
            // and preselects the saved company and sub company. Otherwise direct shipping is
            // selected and the combos are disabled.
            if (Settings.ShowCompanySelectTab)
            {
                if (orderList.SelectedCompanyID > 0)
                {
                    rbIndirectShip.Checked = true;
                    cbCompany.Enabled = true; cbSubCompany.Enabled = true;
                    populateSubCompanyListCombo(orderList.SelectedSubCompanyID, 0);
                    populateCompanyListCombo(orderList.SelectedCompanyID, 0);
                }
                else
                {
                    rbDirectShip.Checked = true;
                    cbCompany.Enabled = false; cbSubCompany.Enabled = false;
                    populateSubCompanyListCombo(0);
                    populateCompanyListCombo(0);
                }
                updateCompanyTabLabel();
            }
            if (Settings.ShowExtraInfoInOrderGrid && Settings.OrderState != DTO.clsOrderList.InvoiceState)
            {
                populateGroupCodeCombos(false);
            }
        }
        /// <summary>
        /// Returns the form to a blank order so it can be reused. Totals, warning flags, allocation
        /// data and the campaign state are cleared, and the cart editing items are enabled again.
        /// An OrderState of 1 keeps the customer document box and clears it; any other state hides
        /// it together with its label.
        /// </summary>
        public void Reset()
        {
            initialized = false;
            if (Settings.OrderState == 1)
            {
                txtCustomerDocNo.Text = "";
            }
            else
            {
                txtCustomerDocNo.Visible = false;
                label31.Visible = false;
            }
            this.txtNote.Text = "";
            this.txtTotalDiscount.Text = "0";
            this.txtTotalNet.Text = "0";
            // dtCart stays null until LoadData creates it again, so getCart returns null between
            // Reset and LoadData.
            this.dtCart = null;
            this.totalCost = 0;
            this.totalVat = 0; this.totalNet = 0; this.totalDiscountOverItems = 0; this.totalDiscountOverAlls = 0;
            this.withoutDiscount = 0; this.discountPer = 0;
            this.totalFreeCost = 0;
            this.totalCount = 0;
            this.totalFreeCount = 0;
            this.totalKind = 0;
            this.ReturnSentWait = DTO.clsOrderList.OpenForSend;
            this.CurrencyId = 1;
            this.OrderListId = 0;
            this.SelectedCampaignId = -1;
            this.orderDate = DateTime.Now;
            this.WarningBits = 0;
            this.HasNewCustomer = false;
            this.HasRiskLimit = false;
            this.HasStokWarning = false;
            this.HasFree = false;
            this.HasDiscount = false;
            this.OutOfRouteCustomer = false;
            this.AllocationExceeded = false;
            this.CampaignApplied = false;
            this.CampaignMustBeReapplied = false;
            miAddProduct.Enabled = true;
            miRemoveFromCart.Enabled = true;
            miRemoveLine.Enabled = true;
            miRemoveAll.Enabled = true;
            this.hasAllocation = false;
            this.allocationLoaded = false;
            this.dtAllocationCustomer = null;
            this.dtAllocationSalesman = null;
            cbCompany.Enabled = true; cbSubCompany.Enabled = true;
            // The ship choice is reset to indirect. LoadData picks again when the company tab is
            // shown.
            this.rbDirectShip.Checked = false;
            this.rbIndirectShip.Checked = true;
        }

        /// <summary>
        /// Clears only the loaded flag and the instore state. The tables, customer and DB stay as
        /// they are until the next LoadData.
        /// </summary>
        public void UnloadData()
        {
            initialized = false;
            HasInstoreDataEntered = false;
            OrderInstoreListId = -1;
        }
        public bool IsSent()
        {
            return (ReturnSentWait == DTO.clsOrderList.Sent);
        }
        public DateTime GetShipDate()
        {
            return dtShipDate.Value;
        }
        public DateTime GetOrderDate()
        {
            return orderDate;
        }

        /// <summary>
        /// Looks the row up by dtProducts' primary key, which Rows.Find needs. Returns "" when
        /// there is no such product or its NAME is null.
        /// </summary>
        public string getProductName(int productId)
        {
            string retVal = "";
            DataRow dr = dtProducts.Rows.Find(productId);
            if (dr == null)
                return retVal;
            if (DB.NotNull(dr["NAME"]))
                retVal = (string)dr["NAME"];
            return retVal;
        }
        /// <summary>
        /// Searches the table bound to the group combo. Returns "" when no row has that ID or its
        /// Name is null.
        /// </summary>
        public string getProductGroupName(int productGroupId)
        {
            string retVal = "";
            DataRow[] drs = (cbProductGroup.DataSource as DataTable).Select("ID = " + productGroupId);
            if (drs == null || drs.Length == 0)
                return retVal;
            if (DB.NotNull(drs[0]["Name"]))
                retVal = (string)drs[0]["Name"];
            return retVal;
        }

        /// <summary>
        /// The combo's selected index is used as a row position in dtPayterms, so the combo items
        /// must be in the same order as those rows. Returns -1 when nothing is selected, the index
        /// is out of range or the cast fails.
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
        /// Same lookup as GetPaytermId, but reads GROUP_ID. Returns -1 on no selection or failure.
        /// </summary>
        public int GetPaytermGroupId()
        {
            int ptid = -1;
            try
            {
                if (cbPayTerms.SelectedIndex > -1 && cbPayTerms.SelectedIndex < dtPayterms.Rows.Count)
                    ptid = (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["GROUP_ID"];
            }
            catch { }
            return ptid;
        }

        /// <summary>
        /// Returns null instead of -1 when there is no usable selection or the cast fails,
        /// including a DBNull EXT_CODE.
        /// </summary>
        public string GetPaytermExtCode()
        {
            string paytermExtCode = null;
            try
            {
                if (cbPayTerms.SelectedIndex > -1 && cbPayTerms.SelectedIndex < dtPayterms.Rows.Count)
                    paytermExtCode = (string)dtPayterms.Rows[cbPayTerms.SelectedIndex]["EXT_CODE"];
            }
            catch { }
            return paytermExtCode;
        }

        /// <summary>
        /// TERMEFFECTPER is stored as an int scaled by 10000, so 250 gives 0.025. This getter has
        /// no range check or catch, so it needs a selected payterm.
        /// </summary>
        public double GetPayTermPer()
        {
            return 0.0001 * (int)dtPayterms.Rows[cbPayTerms.SelectedIndex]["TERMEFFECTPER"];
        }

        /// <summary>
        /// The text is passed through ClearFromSqlInjection before it is cut to 4000 characters, so
        /// the limit applies to the cleaned text.
        /// </summary>
        public string GetCustomerDocumentBeginNo()
        {
            string customerDocNo = txtCustomerDocNo.Text;
            customerDocNo = this.DB.ClearFromSqlInjection(customerDocNo);
            if (customerDocNo.Length > 4000)
                customerDocNo = customerDocNo.Substring(0, 4000);
            return customerDocNo;
        }
        /// <summary>
        /// The note is only cut to 4000 characters; it does not go through ClearFromSqlInjection.
        /// </summary>
        public string GetNote()
        {
            string note = txtNote.Text;
            if (note.Length > 4000)
                note = note.Substring(0, 4000);
            return note;
        }

        /// <summary>
        /// Never waits for allocations; when they are not loaded yet, no allocation warning is
        /// raised.
        /// </summary>
        public int setWarnings()
        {
            return setWarnings(false);
        }

        /// <summary>
        /// Recomputes the risk, discount, stock and free flags from the current totals and cart,
        /// then rebuilds WarningBits from scratch with one bit per true flag. For example, a
        /// totalNet of 600 against a remaining risk of 500 sets RISKLIMIT_WARNING. HasNewCustomer,
        /// OutOfRouteCustomer and CampaignApplied are not computed here; they are read as they
        /// stand.
        /// </summary>
        public int setWarnings(bool WaitIfAllocationsNotYetLoaded)
        {
            if (Settings.UseOpenBalanceForCalculatingRisk)
            {
                HasRiskLimit = (totalNet > (customer.RiskLimit - (customer.Balance + customer.Risk)));
                leftRiskLimit = customer.RiskLimit - (customer.Balance + customer.Risk);
            }
            else
            {
                HasRiskLimit = (totalNet > (customer.RiskLimit - customer.Risk));
                leftRiskLimit = customer.RiskLimit - customer.Risk;
            }
            HasDiscount = (totalDiscountOverAlls + totalDiscountOverItems) > 0;
            HasStokWarning = (getAlertedDetailCount() > 0);
            HasFree = (getFreeDetailCount() > 0);
            setAllocationWarning(WaitIfAllocationsNotYetLoaded);

            WarningBits = 0;
            if (HasNewCustomer)
            {
                WarningBits |= clsVisit.NEWCUSTOMER_WARNING;
            }
            if (OutOfRouteCustomer)
            {
                WarningBits |= clsVisit.OUTOFROUTE_WARNING;
            }
            if (HasRiskLimit)
            {
                WarningBits |= clsVisit.RISKLIMIT_WARNING;
            }
            if (HasStokWarning)
            {
                WarningBits |= clsVisit.STOKWARNING_WARNING;
            }
            if (HasFree)
            {
                WarningBits |= clsVisit.FREE_WARNING;
            }
            if (HasDiscount)
            {
                WarningBits |= clsVisit.DISCOUNT_WARNING;
            }
            if (CampaignApplied)
            {
                WarningBits |= clsVisit.CAMPAIGN_WARNING;
            }
            if (AllocationExceeded)
            {
                WarningBits |= clsVisit.ALLOCATION_WARNING;
            }
            return WarningBits;
        }

        /// <summary>
        /// Checks are made in order: the cancel-and-print mode, then whether any allocation
        /// applies, then whether allocations have loaded. The first check that fails clears
        /// AllocationExceeded. With waiting on, the loop polls every 50 ms with no time limit and
        /// blocks the calling thread until allocationLoaded turns true.
        /// </summary>
        private void setAllocationWarning(bool WaitIfAllocationsNotYetLoaded)
        {
            if (sendAllAndPrint)
            {
                AllocationExceeded = false;
                return;
            }
            if (!hasAllocation)
            {
                AllocationExceeded = false;
                return;
            }
            while (WaitIfAllocationsNotYetLoaded && !allocationLoaded)
            {
                Thread.Sleep(50);
            }
            if (!allocationLoaded)
            {
                AllocationExceeded = false;
                return;
            }
            // A product exceeds its allocation when its count or cost is above what is left. For
            // example, COUNT 12 with QUANTITY_LEFT 10 matches. Any one such row sets the warning.
            DataRow[] dtAvarage = dtProducts.Select("COUNT > QUANTITY_LEFT OR COST > COST_LEFT");
            if (dtAvarage != null && dtAvarage.Length > 0)
                AllocationExceeded = true;
            else
                AllocationExceeded = false;
        }
        /// <summary>
        /// Returns the form's own table, so changes made by callers change the cart itself.
        /// </summary>
        public DataTable getCart()
        {
            return this.dtCart;
        }

        /// <summary>
        /// Totals are recomputed after the rows are cleared, so they become zero. Product amounts
        /// are then reset, and the campaign is marked to be applied again.
        /// </summary>
        private void emptyCart()
        {
            this.dtCart.Rows.Clear();
            refreshTotals();
            resetProductAmounts();
            CampaignMustBeReapplied = true;
        }
        #endregion
    }
}
