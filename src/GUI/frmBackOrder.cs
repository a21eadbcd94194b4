/*
 * A Windows Forms screen for taking product returns ("back orders") for a customer, either as a
 * new return or by reloading a saved order list. Each constructor reads the active salesman's
 * return permissions, filters the return reasons to the allowed return types, and stops early when
 * no type is allowed. LoadData reloads a saved order list: it clears per-document state with
 * Reset, reads the order list, customer and note, picks the document number, rebuilds the grid and
 * totals, selects the stored reason and locks it. The cart table dtLoaded holds product rows, each
 * followed by its discount rows, and updateCartDiscounts relies on that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.DTO;
using System.Threading;
using System.Web;

namespace bravaNia.src.GUI
{
    /// <summary>
    /// Summary description for frmBackOrder.
    /// </summary>
    public partial class frmBackOrder : Form
    {
        /// <summary>
        /// Public instances of nested enum types, so callers can read the form's save, stock and
        /// payment transaction categories through the form object.
        /// </summary>
        public frmBackOrder.SaveDialogResult savedialogresult;
        public frmBackOrder.StockTransactionTypes stocktransactiontypes;
        public frmBackOrder.PaymentTransactionTypes paymenttransactiontypes;
        private GridHandler gridhandler;
        private int lastSortColumnIndex = -1;
        private int lastSortMethodCycle = 0;

        /// <summary>
        /// Cart table for the document on screen. Reset sets it to null, so it must be rebuilt
        /// before updateCartDiscounts or resetUpdatedProducts read its rows.
        /// </summary>
        public DataTable dtLoaded;
        private bool updatingFiler = false;
        private int ExtCodeColumnWidth = 60;
        /// <summary>
        /// Placeholder text for the search box. It starts with a leading space.
        /// </summary>
        private string defaultSearchText = " Ara";
        private int NameColumnWidth = 100;

        public clsCustomer customer;
        public clsVisit visitbackorder = null;
        public DataTable dtProducts;
        private DataTable dtBackOrderType;
        private DataTable dtBackOrderReason;
        private DataTable dtPayterms;
        private clsProduct product = null;

        /// <summary>
        /// Maps each allowed return reason ID to its BackOrderTypeId (1 to 5).
        /// populatecmbBackOrderType fills it, and getBackOrderTypeTable reads it to turn the
        /// selected reason into a type row.
        /// </summary>
        private Dictionary<int, int> dicReason = new Dictionary<int, int>();

        private clsDB DB = new clsDB();

        public int typecount = 0;
        public double unitcount = 0;
        private double total = 0;
        private int warehouseType = 0;
        private int isDamaged = 0;
        private int orderTypeId = 0;
        private int invoiceTypeId = 0;
        private int vanStockMultiply = 0;
        private int effectBalance = 0;
        private bool stockControlFailed = false;
        /// <summary>
        /// Read from Settings once, when the form is created, so later changes to the setting do
        /// not reach an open form.
        /// </summary>
        private int discountProductId = Settings.DiscountProductId;
        private int discountUnitIndex = Settings.DiscountUnitIndex;
        private int discountPaytermId = 0;
        /// <summary>
        /// Flags shared with the column loader thread. LoadData clears both before it starts a new
        /// loader.
        /// </summary>
        private bool threadfinished = false;
        private bool threadkill = false;

        private int selectedProductRow = -1;
        private int selectedCartRow = -1;
        /// <summary>
        /// 0 or 1 in this code. LoadData copies it from the order list and uses it to choose how
        /// the document number is built. Reset puts it back to 1.
        /// </summary>
        public int ReturnSentWait = 1;
        private List<int> updatedProducts = new List<int>();

        public int OrderListId = 0;
        public int CurrencyId = 1;
        public double withoutDiscount = 0;
        public double discountPer = 0;
        public double totalFreeCost = 0;
        public double totalCount = 0;
        public double totalFreeCount = 0;
        public int totalKind = 0;
        private bool initialized = false;
        /// <summary>
        /// Two separate date fields. Reset refreshes orderDate, while LoadData writes the saved
        /// order's date into orderdate.
        /// </summary>
        private System.DateTime orderDate = System.DateTime.Now;
        private System.DateTime orderdate = System.DateTime.Now;
        private DateTime txtBarcodeLastWriteTime = System.DateTime.Now;
        private Thread threadColumnLoader = null;
        public double totalcount;

        private bool
            AmountIsChangingOnTextBox = false;

        private bool
            txtCustomPriceFocused = false;

        private int
            pnAddCartHeaderMouseX,
            pnAddCartHeaderMouseY;
        private bool
            pnAddCartHeaderMouseDown = false;

        /// <summary>
        /// Set to false when the salesman may take no kind of return. The constructor returns early
        /// in that case, so callers can check this flag before showing the form.
        /// </summary>
        public bool
            HasBackOrderReason = true;

        /// <summary>
        /// Becomes true only at the end of LoadData, once a saved order list is on screen. Both
        /// constructors set it to false.
        /// </summary>
        private bool LoadedData = false;

        /// <summary>
        /// One flag for each return type, in the order damaged, non-damaged, van, one-to-one
        /// non-damaged and one-to-one damaged. The constructors fill them from the permission
        /// string, and populatecmbBackOrderType uses them to drop reasons the salesman may not use.
        /// </summary>
        private bool
            canDamagedBackOrder,
            canNonDamagedBackOrder,
            canVanBackOrder,
            canOneToOneDamagedBackOrder,
            canOneToOneNonDamagedBackOrder;

        /// <summary>
        /// Holds Settings.CanPrintDoc. The print menu items are switched off at the end of each
        /// setup path whatever its value, so this field keeps the setting for later code.
        /// </summary>
        public bool canwriteinvoice = true;
        public string BeginDocumentPrefix = "";
        public string BeginDocumentPostfix = "";
        public string EndDocumentPrefix = "";
        public string EndDocumentPostfix = "";
        public bool CampaignMustBeReapplied = false;

        /// <summary>
        /// Document totals before and after line discounts and overall discounts. Reset sets the
        /// unrounded ones back to zero.
        /// </summary>
        public double totalCost = 0.0;
        public double totalVat = 0.0;
        public double totalNet = 0.0;
        public double totalDiscountOverItems = 0.0;
        public double totalDiscountOverAlls = 0.0;
        public double roundedCostBeforeDiscounts = 0.0;
        public double roundedVatBeforeDiscounts = 0.0;
        public double roundedCostAfterOveritemDiscounts = 0.0;
        public double roundedVatAfterOveritemDiscounts = 0.0;
        public double roundedCostAfterOverallDiscounts = 0.0;
        public double roundedVatAfterOverallDiscounts = 0.0;

        bool mouseDownBeforeMouseUp = false;
        public int WarningBits = 0;
        public bool HasNewCustomer = false;
        public bool HasRiskLimit = false;
        public bool HasStokWarning = false;
        public bool HasFree = false;
        public bool HasDiscount = false;
        public bool OutOfRouteCustomer = false;
        public bool AllocationExceeded = false;
        public bool CampaignApplied = false;
        public long DocumentNo = 0;
        private bool loadPriceOnly = false;
        public bool continueQuit = false;

        /// <summary>
        /// Plain wrapper over the private total field, with no checks and no recalculation.
        /// </summary>
        public double Total
        {
            get { return total; }
            set { total = value; }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Panel panel2;
        private ComboBox cbProductGroup;
        private TextBox txtSearch;
        private Panel panel1;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Label lblTotal;
        private TabPage tabPage4;
        public TextBox txtNote;
        private Label lblTitle;
        private ContextMenu mnProduct;
        private MenuItem miCodes;
        private MenuItem miProductNames;
        private MenuItem miProductNamesAndCodes;
        private MenuItem miFavoriteProducts;
        private ComboBox cbProductBrand;
        private ContextMenu mnCart;
        private MenuItem miShowProduct;
        private MenuItem miSalesmanDiscount;
        private MenuItem miOverallDiscount;
        private TextBox txtBarcode;
        private Panel pnlDiscount;
        private Panel panel13;
        private Panel panel11;
        private Panel panel10;
        private NumericUpDown nudDiscount;
        private Button btnDiscount;
        private Label label8;
        private Label lblDiscount;
        private Panel panel7;
        private ComboBox cbPayTerms;
        private Panel panel12;
        private MenuItem miRemoveLine;
        private MenuItem miRemoveAll;
        private Panel panel8;
        private Panel panel6;
        private Label txtTotalNet;
        private Label txtTotalDiscount;
        private Label label10;
        private Label label2;
        private Label DocumentLabel;
        public Label lbDocNo;
        private MenuItem miAddProduct;
        private Panel pnAddCart;
        private Panel panel9;
        private RadioButton radioButton5;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private TextBox txtQuantity;
        private Button num3;
        private TextBox txtAddCartTotalCost;
        private Label label3;
        private TextBox txtCustomPrice;
        private Label label4;
        private NumericUpDown nudQuantity;
        private Panel panel14;
        private Panel panel15;
        private Panel panel16;
        private Panel panel17;
        private Panel panel18;
        private Button numC;
        private Button numDot;
        private Button num0;
        private Button num9;
        private Button num8;
        private Button num7;
        private Button num6;
        private Button num5;
        private Button num4;
        private Button num2;
        private Button num1;
        private Button btnAddCart;
        private Button button14;
        private Panel pnlUnit;
        private Label label1;
        private Label lblPrice;
        private Label lblAmount;
        private Panel pnBorderBottom;
        private Panel pnBorderLeft;
        private Panel pnBorderTop;
        private Panel pnBorderRight;
        private Panel pnAddCartHeader;
        private Label label5;
        public DataGrid dgProducts;
        public DataGrid dgLoaded;
        private MenuItem menuItem5;
        private MenuItem miShowInCart;
        private MenuItem miRemoveFromCart;
        private MenuItem miPrinting;
        private MenuItem miPrintInvoice;
        private MenuItem menuItem7;
        private MenuItem miCalc;
        private MenuItem miDocNo;
        public System.Windows.Forms.ComboBox cmbBackOrderType;
        public System.Windows.Forms.ComboBox cmbWarehouseType;
        private MenuItem miFavoritedProducts;
        private MenuItem menuItem4;

        #endregion

        /// <summary>
        /// Constructor with no customer. It skips CreateDataGrid, populateProductList and customer
        /// pay terms, and sets up only the filters, permissions and combo boxes.
        /// </summary>
        public frmBackOrder()
        {
            InitializeComponent();
            internationalize();
            populateProductGroupCombo(0);
            gridhandler = new GridHandler(dgProducts, GridHandler.GridType.None);
            // Runs the grid's column auto-size through the control's Invoke, using the handler
            // created just above.
            dgProducts.Invoke(new doautosize(gridhandler.AutoSizeCol));

            lblTotal.Text = "";
            lblTitle.Font = new Font("Tahoma", 9, FontStyle.Bold);
            lblTitle.Text = Resource.Get("frmStockLoadingDemand.LoadingDemandContent");
            // "0" hides the brand filter and lets the group combo fill the row. "1" fills brands
            // only. Any other value fills the combined brand-group list.
            if (Settings.ShowBrandFilter == "0")
            {
                cbProductBrand.Hide();
                cbProductGroup.Dock = DockStyle.Fill;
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
         
                clsSalesMan user = DB.getActiveSalesMan();
                  // The permission string is split on '|'. Segments 1 to 5 hold "1" or another
                  // value for each return type, and segment 0 is not read. For example
                  // "x|1|0|1|0|0" allows damaged and van returns only. A null or empty string
                  // allows all five types.
                  string BackOrderPermission = DB.getSalesmanBackOrderPermissionString(user.ID);
                  if (string.IsNullOrEmpty(BackOrderPermission))
                  {
                      canDamagedBackOrder = true;
                      canNonDamagedBackOrder = true;
                      canVanBackOrder = true;
                      canOneToOneNonDamagedBackOrder = true;
                      canOneToOneDamagedBackOrder = true;
                  }
                  else
                  {
                      canDamagedBackOrder = (BackOrderPermission.Split('|')[1].Equals("1") ? true : false); //Hasarlı
                      canNonDamagedBackOrder = (BackOrderPermission.Split('|')[2].Equals("1") ? true : false); //Sağlam
                      canVanBackOrder = (BackOrderPermission.Split('|')[3].Equals("1") ? true : false);  //Van
                      canOneToOneNonDamagedBackOrder = (BackOrderPermission.Split('|')[4].Equals("1") ? true : false); //BirebirSağlam  
                      canOneToOneDamagedBackOrder = (BackOrderPermission.Split('|')[5].Equals("1") ? true : false);   //BirebirHasarlı
                  }

             // With no return type allowed, the rest of setup is skipped. The reason and warehouse
             // combos stay empty and the print items keep their designer state.
             if (!canDamagedBackOrder && !canNonDamagedBackOrder && !canVanBackOrder && !canOneToOneDamagedBackOrder && !canOneToOneNonDamagedBackOrder)
             {
                 MessageBox.Show("Herhangi bir tipte iade almaya izniniz yok.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                 HasBackOrderReason = false;
                 return;
             }

            // The salesman discount item stays enabled only if it already was and the setting
            // allows extra discounts on returns.
            miSalesmanDiscount.Enabled = miSalesmanDiscount.Enabled && Settings.InvoiceSellGoodsReturnExtraDiscount;

            DocumentLabel.Text = Resource.Get("frmBackOrder.DocumentNo");

            // If loading the combos throws, the constructor returns quietly, leaving the print
            // items and the custom price box as the designer set them.
            try
            {
                PopulateAddCartComboboxes();
            }
            catch (Exception)
            {
                return;
            }

            if (cmbBackOrderType.Items.Count > 0)
            {
                cmbBackOrderType.SelectedIndex = 0;
            }
            
            // The print items are set from CanPrintDoc and then switched off a few lines later, so
            // this constructor always ends with printing disabled.
            canwriteinvoice = Settings.CanPrintDoc;
            if (!canwriteinvoice)
            {
                miPrinting.Enabled = false;
                miPrintInvoice.Enabled = false;
            }
            else
            {
                miPrinting.Enabled = true;
                miPrintInvoice.Enabled = true;
            }
            LoadedData = false;
            miPrinting.Enabled = false;
            miPrintInvoice.Enabled = false;
            txtCustomPrice.Enabled = false;
        }

        /// <summary>
        /// Looks up the type row for the selected reason. The reason ID is mapped through
        /// dicReason, so with reason 7 mapped to type 2 the query is "... WHERE ID = 2". With
        /// nothing selected it queries ID 0. SelectedValue must be an int key in dicReason.
        /// </summary>
        private DataTable getBackOrderTypeTable()
        {
            return DB.getDataTable("SELECT * FROM tblBackOrderType" +
                                                              " WHERE ID = " +
                                  (cmbBackOrderType.SelectedValue != null ? dicReason[(int)cmbBackOrderType.SelectedValue] : 0));
        }

        /// <summary>
        /// The warehouse combo is filled first, then the reasons. Both fill methods add to existing
        /// content, so each is called once per form instance.
        /// </summary>
        private void PopulateAddCartComboboxes()
        {
            populatecmbWarehouseType(0);
            populatecmbBackOrderType(0);
        }

        /// <summary>
        /// Loads the reasons whose Passive column is -1, in ID order, and keeps only those whose
        /// BackOrderTypeId the salesman may use. The permission flags must be set before this runs.
        /// The selectedindex argument becomes -1 when no reason is left.
        /// </summary>
        private void populatecmbBackOrderType(int selectedindex)
        {
            dtBackOrderReason = DB.getDataTable("SELECT *" +
                                                " FROM tblBackOrderReason" +
                                                " WHERE Passive = -1" +
                                                " ORDER BY ID ASC");
            // Rows to drop are collected here and removed after the loop, because removing rows
            // from a DataRowCollection while enumerating it throws.
            List<DataRow> todel = new List<DataRow>();
            cmbBackOrderType.DisplayMember = "Name";
            cmbBackOrderType.ValueMember = "ID";
            if (dtBackOrderReason.Rows.Count == 0)
                selectedindex = -1;

            foreach (DataRow dr in dtBackOrderReason.Rows)
            {
                if (((int)dr["BackOrderTypeId"] == 1 && canDamagedBackOrder) || //Hasarlı
                   ((int)dr["BackOrderTypeId"] == 2  && canNonDamagedBackOrder) || //Sağlam
                   ((int)dr["BackOrderTypeId"] == 3  && canVanBackOrder) ||    //Van
                   ((int)dr["BackOrderTypeId"] == 4 && canOneToOneNonDamagedBackOrder) || //Satıcı Birebir Sağlam
                   ((int)dr["BackOrderTypeId"] == 5 && canOneToOneDamagedBackOrder)) //Satıcı Birebir Hasarlı
                {
                    // Kept reasons are added to dicReason. Add throws on a key that is already
                    // present, so reason IDs must be unique and this method runs once per form.
                    dicReason.Add((int)dr["ID"], (int)dr["BackOrderTypeId"]);
                    continue;
                }
                todel.Add(dr);
            }
            foreach (DataRow dr in todel)
            {
                dtBackOrderReason.Rows.Remove(dr);
            }
            // Checked again after filtering: a table that had rows can end up empty once the
            // permission flags remove them.
            if (dtBackOrderReason.Rows.Count == 0)
                selectedindex = -1;

            // The filtered table is bound directly as the data source, so combo items are
            // DataRowViews. LoadData relies on this when it reads ["ID"] from each item.
            this.cmbBackOrderType.DataSource = dtBackOrderReason;
            cmbBackOrderType.SelectedIndex = selectedindex;
        }

        /// <summary>
        /// Appends the four localized warehouse type names in fixed order, so index 0 is the first
        /// type. Called twice, it would list each name twice.
        /// </summary>
        private void populatecmbWarehouseType(int selectedindex)
        {
            cmbWarehouseType.Items.Add(Resource.Get("frmBackOrder.WarehouseType1"));
            cmbWarehouseType.Items.Add(Resource.Get("frmBackOrder.WarehouseType2"));
            cmbWarehouseType.Items.Add(Resource.Get("frmBackOrder.WarehouseType3"));
            cmbWarehouseType.Items.Add(Resource.Get("frmBackOrder.WarehouseType4"));
            cmbWarehouseType.SelectedIndex = selectedindex;
        }

        /// <summary>
        /// Constructor for a new return for a customer during a visit. The product grid and list
        /// are built before localization and the filters. The customer is stored before the
        /// permission check, but the visit only after it, so on an early return visitbackorder
        /// stays null.
        /// </summary>
        public frmBackOrder(clsCustomer customer, clsVisit visitbackorder)
        {
            InitializeComponent();
            InitializeMyComponent();
            txtCustomPrice.Enabled = false;

            CreateDataGrid();
            populateProductList(false);
            internationalize();
            populateProductGroupCombo(0);
            lblTotal.Text = "";
            lblTitle.Font = new Font("Tahoma", 9, FontStyle.Bold);
            lblTitle.Text = Resource.Get("frmStockLoadingDemand.LoadingDemandContent");

            // Pops a cursor that was pushed before this constructor ran.
            Common.PopCursor();
            if (Settings.ShowBrandFilter == "0")
            {
                cbProductBrand.Hide();
                cbProductGroup.Dock = DockStyle.Fill;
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

            this.customer = customer;
            // The pay term combo starts on the customer's group pay term.
            populateTermCombo(customer.GroupPayTerm);
            miSalesmanDiscount.Enabled = miSalesmanDiscount.Enabled && Settings.InvoiceSellGoodsReturnExtraDiscount;
            // Clears any sort on the product view left by populateProductList, so rows appear in
            // table order.
            dtProducts.DefaultView.Sort = null;
            DocumentLabel.Text = Resource.Get("frmBackOrder.DocumentNo");

            
                clsSalesMan user = DB.getActiveSalesMan();
                string BackOrderPermission = DB.getSalesmanBackOrderPermissionString(user.ID);
                if (string.IsNullOrEmpty(BackOrderPermission))
                {
                    canDamagedBackOrder = true;
                    canNonDamagedBackOrder = true;
                    canVanBackOrder = true;
                    canOneToOneNonDamagedBackOrder = true;
                    canOneToOneDamagedBackOrder = true;
                }
                else
                {
                    canDamagedBackOrder = (BackOrderPermission.Split('|')[1].Equals("1") ? true : false); //Hasarlı
                    canNonDamagedBackOrder = (BackOrderPermission.Split('|')[2].Equals("1") ? true : false); //Sağlam
                    canVanBackOrder = (BackOrderPermission.Split('|')[3].Equals("1") ? true : false);  //Van
                    canOneToOneNonDamagedBackOrder = (BackOrderPermission.Split('|')[4].Equals("1") ? true : false); //BirebirSağlam
                    canOneToOneDamagedBackOrder = (BackOrderPermission.Split('|')[5].Equals("1") ? true : false);   //BirebirHasarlı
                }

                // Same early exit as the other constructor. HasBackOrderReason becomes false and
                // the combos, visit and menus are left unset.
                if (!canDamagedBackOrder && !canNonDamagedBackOrder && !canVanBackOrder && !canOneToOneDamagedBackOrder && !canOneToOneNonDamagedBackOrder)
                {
                    MessageBox.Show("Herhangi bir tipte iade almaya izniniz yok.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    HasBackOrderReason = false;
                return;
            }

            PopulateAddCartComboboxes();

            if (cmbBackOrderType.Items.Count > 0)
            {
                cmbBackOrderType.SelectedIndex = 0;
            }
            

            this.visitbackorder = visitbackorder;

            canwriteinvoice = Settings.CanPrintDoc;
            if (!canwriteinvoice)
            {
                miPrinting.Enabled = false;
                miPrintInvoice.Enabled = false;
            }
            else
            {
                miPrinting.Enabled = true;
                miPrintInvoice.Enabled = true;
            }
            LoadedData = false;
            // Passing true enables the edit items, then the pay term and discount items are
            // limited by settings.
            DisableMenuItems(true);
            miPrinting.Enabled = false;
            miPrintInvoice.Enabled = false;
        }

        /// <summary>
        /// Clears per-document totals, flags and the note, and sets dtLoaded to null. It also
        /// re-enables the add and remove menu items. It does not touch combos, the customer, the
        /// grid layout or orderdate.
        /// </summary>
        public void Reset()
        {
            initialized = false;
            txtNote.Text = "";
            txtTotalDiscount.Text = "0";
            txtTotalNet.Text = "0";
            dtLoaded = null;
            totalCost = 0.0;
            totalVat = 0.0;
            totalNet = 0.0;
            totalDiscountOverItems = 0.0;
            totalDiscountOverAlls = 0.0;
            withoutDiscount = 0;
            discountPer = 0;
            totalFreeCost = 0;
            totalCount = 0;
            totalFreeCount = 0;
            totalKind = 0;
            ReturnSentWait = 1;
            CurrencyId = 1;
            OrderListId = 0;
            orderDate = System.DateTime.Now;
            WarningBits = 0;
            HasNewCustomer = false;
            HasRiskLimit = false;
            HasStokWarning = false;
            HasFree = false;
            HasDiscount = false;
            OutOfRouteCustomer = false;
            AllocationExceeded = false;
            CampaignApplied = false;
            CampaignMustBeReapplied = false;
            miAddProduct.Enabled = true;
            miRemoveFromCart.Enabled = true;
            miRemoveLine.Enabled = true;
            miRemoveAll.Enabled = true;
        }

        /// <summary>
        /// Reloads a saved order list into the form. Reset runs first and the given DB replaces the
        /// form's own. The visit is cleared because a reloaded document is not tied to the current
        /// visit. cancelInvoiceAndPrint is passed on to populateProductList and stops the column
        /// loader from starting.
        /// </summary>
        public void LoadData(clsDB DB, int orderListId, bool cancelInvoiceAndPrint)
        {
            Reset();
            this.DB = DB;
            visitbackorder = null;

            clsOrderList ol = DB.getOrderList(orderListId, false);
            customer = DB.getCustomer(ol.customerID);
            ReturnSentWait = ol.ReturnSentWait;
            CurrencyId = 1;
            OrderListId = orderListId;
            txtNote.Text = DB.GetOrderNote(orderListId);
            orderdate = Convert.ToDateTime(ol.orderDate);

            InitializeMyComponent();

            // For ReturnSentWait 0 the saved begin number is shown. Otherwise the number is built
            // from the return-without-price document type as prefix + current number + postfix.
            // For example prefix "R", current 15 and postfix "A" give "R15A". The prefix and
            // postfix are also kept for later use.
            if (ol.ReturnSentWait == 0)
            {
                lbDocNo.Text = ol.DocumentBeginNo.ToString();
                BeginDocumentPostfix = ol.BeginDocumentPostfix;
                BeginDocumentPrefix = ol.BeginDocumentPrefix;
            }
            else
            {
                lbDocNo.Text =
                DB.GetDocumentPrePostFix((int)Settings.DocumentWithWaiting.RETURNWITHOUTPRICESENTTYPEID,
                                   "Prefix").ToString() +
                DB.GetDocumentCurrentNo((int)Settings.DocumentWithWaiting.RETURNWITHOUTPRICESENTTYPEID).ToString() +
                DB.GetDocumentPrePostFix((int)Settings.DocumentWithWaiting.RETURNWITHOUTPRICESENTTYPEID,
                                   "Postfix").ToString();
                BeginDocumentPostfix = DB.GetDocumentPrePostFix((int)Settings.DocumentWithWaiting.RETURNWITHOUTPRICESENTTYPEID,
                                   "Postfix").ToString();
                BeginDocumentPrefix = DB.GetDocumentPrePostFix((int)Settings.DocumentWithWaiting.RETURNWITHOUTPRICESENTTYPEID,
                                   "Prefix").ToString();
            }

            populateTermCombo(ol.PayTermID);

            // Order matters here: the grid and product list must exist before discounts are
            // recalculated, updated products refreshed and totals summed.
            CreateDataGrid();
            populateProductList(cancelInvoiceAndPrint);
            updateCartDiscounts();
            refrehUpdatedProducts();
            refreshTotals();
            threadfinished = false;
            threadkill = false;

            // The background column loader starts only when the document is not being cancelled
            // and printed. The thread flags were cleared just above so it starts fresh.
            if (!cancelInvoiceAndPrint)
            {
                startColumnLoader(false);
            }

            // Set before the reason is selected, so handlers that check initialized see the form
            // as ready.
            initialized = true;

            // Selects the combo item whose reason ID matches the saved one. If the saved reason
            // was filtered out by permissions, nothing matches and the current selection stays.
            for (int i = 0; i < cmbBackOrderType.Items.Count; i++)
            {
                if ((int)((DataRowView)cmbBackOrderType.Items[i])["ID"] == ol.BackOrderReasonTypeID)
                {
                    cmbBackOrderType.SelectedIndex = i;
                    break;
                }
            }

            // The reason is locked once a saved document is loaded.
            cmbBackOrderType.Enabled = false;

            DisableMenuItems(true);
            LoadedData = true;

            // Cart rows are filled from the order list after the menus are set, and then column
            // totals are refreshed in on-load mode.
            populateCartTable(ol);
            RefreshTotalInColumn(FormIsOnLoadOrNot.OnLoad);

            canwriteinvoice = Settings.CanPrintDoc;
            if (!canwriteinvoice)
            {
                miPrinting.Enabled = false;
                miPrintInvoice.Enabled = false;
            }
            else
            {
                miPrinting.Enabled = true;
                miPrintInvoice.Enabled = true;
            }
            miPrinting.Enabled = false;
            miPrintInvoice.Enabled = false;
        }

        /// <summary>
        /// Sets the add, remove and discount items to the given value. Then pay terms stay enabled
        /// only if already enabled and UpdatingDefaultPaymentPlan allows it, and the two discount
        /// items only if the setting allows extra discounts on returns.
        /// </summary>
        private void DisableMenuItems(bool Enabled)
        {
            miAddProduct.Enabled = Enabled;
            miRemoveLine.Enabled = Enabled;
            miRemoveAll.Enabled = Enabled;
            miSalesmanDiscount.Enabled = Enabled;
            miOverallDiscount.Enabled = Enabled;
            miRemoveFromCart.Enabled = Enabled;
		    cbPayTerms.Enabled = cbPayTerms.Enabled && Settings.UpdatingDefaultPaymentPlan;
            miSalesmanDiscount.Enabled = miSalesmanDiscount.Enabled && Settings.InvoiceSellGoodsReturnExtraDiscount;
            miOverallDiscount.Enabled = miOverallDiscount.Enabled && Settings.InvoiceSellGoodsReturnExtraDiscount;
        }

        /// <summary>
        /// Walks the cart from the bottom up. For each discount row of any of the three discount
        /// types, it scans upward to the nearest PRODUCT row and recalculates that product's
        /// discounts. A product with two discount rows below it is recalculated twice.
        /// </summary>
        private void updateCartDiscounts()
        {
            for (int i = dtLoaded.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = dtLoaded.Rows[i];
                if ((int)row["TYPE"] == (int)CartRowTypes.DISCOUNT ||
                    (int)row["TYPE"] == (int)CartRowTypes.INVOICEOVERDISCOUNT ||
                    (int)row["TYPE"] == (int)CartRowTypes.INVOICEATDISCOUNT)
                {
                    // The scan reads through DefaultView but passes the row from Rows at the same
                    // index, so the view must be in table order. Each discount row must have a
                    // product row somewhere above it.
                    int j = i - 1;
                    for (; (int)dtLoaded.DefaultView[j].Row["TYPE"] != (int)CartRowTypes.PRODUCT; j--)
                    {
                    }
                    updateDiscounts(dtLoaded.Rows[j]);
                }
            }
        }

        /// <summary>
        /// Replaces the list with an empty one whose capacity equals the cart's row count. dtLoaded
        /// must not be null.
        /// </summary>
        private void resetUpdatedProducts()
        {
            updatedProducts = new List<int>(dtLoaded.Rows.Count);
        }
    }
}
