/*
 * Builds and edits a customer's order or invoice on a handheld device, using a product grid, a
 * cart grid and summary tabs. After construction, LoadData is the entry point. It resets state,
 * stores the database, customer and visit, fills the filter and payterm combos and the risk
 * labels, builds the products table and then the cart table, and starts the background column
 * loader. Compute derives the summary figures from both tables, so dtProducts must be filled
 * before it runs. The filter menus stay disabled from LoadData until SetMenusEnabled runs, either
 * directly or through its EventHandler-shaped wrapper.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Intermec.DataCollection;
using System.Threading;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : Form
    {
        /// <summary>
        /// Runs the overload taking a bool first, then sets the title, prepares the barcode reader
        /// and creates the soft input panel once, disabled, with its visibility handler attached.
        /// </summary>
        public frmOrderGrid() : this(false)
        {
            GetFormText();
            BarcodeReader_InitReader();
            if (inputPanel == null)
            {
                inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
                inputPanel.Enabled = false;
                inputPanel.VisibleChanged += new EventHandler(inputPanel_VisibleChanged);
            }
        }

        # region Variables

        private DB.clsDB DB;
        private DTO.clsProduct product;
        public DTO.clsCustomer customer;
        public DTO.clsVisit visit;

        private DataTable dtPayterms;
        private DataTable dtAllocationSalesman;
        private DataTable dtAllocationCustomer;

        /// <summary>
        /// Cleared to false at the start of every LoadData call.
        /// </summary>
        private Boolean UnWriteDocument;

        /// <summary>
        /// Flags read by code elsewhere in the class; LoadData sets hasPayment from its argument.
        /// </summary>
        private bool _fromReNewScreen;
        private bool hasPayment;
        /// <summary>
        /// The paid amount handed to LoadData together with hasPayment.
        /// </summary>
        private double paymentPaid;
        private bool sendAllAndPrint;
        private bool loadAllocationFirst;

        private DataTable customerProductInfoPaytermTable;
        private DataTable productGroupPaytermTable;
        private DataTable customerGroupProductInfoPaytermTable;
        private bool dontUseCustomerProductDefaultPeytermId;
        private double leftRiskLimit;
        private bravaNia.src.GUI.orderDateTimePicker m_picker;
        private double nudQuantityValue;
        private int campaignAllocationUsed;
        private BarcodeReader barcodeReader;
        private Thread threadColumnLoader;
        /// <summary>
        /// Both loader flags are cleared by LoadData before startColumnLoader runs, so each load
        /// starts with a loader that is neither killed nor finished.
        /// </summary>
        private bool threadkill;
        private bool threadfinished;

        public bool continueQuit;

        /// <summary>
        /// Cart lines. Each row carries TYPE, ID, MULTIPLIED_QUANTITY and COST; free lines are TYPE
        /// 20 or 21, and discount lines sit below the product row they belong to.
        /// </summary>
        public DataTable dtCart;
        /// <summary>
        /// Product catalogue rows with PRICE and COUNT. Compute looks rows up with Rows.Find, which
        /// needs a primary key on ID.
        /// </summary>
        public DataTable dtProducts;
        /// <summary>
        /// A copy of the cart taken at the end of LoadData, made only when the cart already has
        /// rows.
        /// </summary>
        DataTable dtCartSnapShot;

        /// <summary>
        /// totalCost and the two discount totals are inputs to Compute; withoutDiscount and
        /// discountPer are its outputs.
        /// </summary>
        public double totalCost;
        public double totalVat;
        public double totalNet;

        public double totalDiscountOverItems;
        public double totalDiscountOverAlls;
        public double withoutDiscount;
        public double discountPer;

        /// <summary>
        /// Set by Compute: free value, paid quantity and free quantity.
        /// </summary>
        public double totalFreeCost;
        public double totalCount;
        public double totalFreeCount;

        public decimal roundedCostBeforeDiscounts;
        public decimal roundedCostBeforeDiscountsAlt;
        public decimal roundedVatBeforeDiscounts;
        public decimal roundedCostAfterOveritemDiscounts;
        public decimal roundedVatAfterOveritemDiscounts;
        public decimal roundedCostAfterOverallDiscounts;
        public decimal roundedVatAfterOverallDiscounts;
        public decimal roundedVatAfterOverallDiscountsAlt;
        public decimal roundedCostAfterOverallDiscountsAlt;
        public decimal roundedGrandTotal;

        /// <summary>
        /// Set by Compute as the number of product rows whose COUNT is above zero.
        /// </summary>
        public int totalKind;

        public bool HasInstoreDataEntered;

        /// <summary>
        /// The value is 2147483646.
        /// </summary>
        public int OrderListId = int.MaxValue - 1; //assumed to be free

        public int WarningBits;
        public bool HasNewCustomer;
        public bool HasRiskLimit;
        public bool HasStokWarning;
        public bool HasFree;
        public bool HasDiscount;
        public bool OutOfRouteCustomer;
        public bool AllocationExceeded;
        public bool CampaignApplied;
        public bool CampaignMustBeReapplied;
        public long DocumentNo;
        bool InstorePanelShowed;
        public DateTime DueDate;

        public bool hasAllocation;
        private bool allocationLoaded;
        private bool initialized;
        private bool updatingFiler;
        private bool mouseDownBeforeMouseUp;
        private bool txtCustomPriceFocused;
        private int pnAddCartHeaderMouseX;
        private int pnAddCartHeaderMouseY;
        private bool pnAddCartHeaderMouseDown;
        private int lastSortMethodCycle;
        private int discountProductId;
        private int discountUnitIndex;
        private int discountPaytermId;
        private Utils.GridHandler productGridHandler;
        private Utils.GridHandler cartGridHandler;
        private bool loadPriceOnly;
        private bool AmountIsChangingOnTextBox;
        private double productPriceVatPerOnAddCart;
        private double tempPrice;
        private double tempPriceVatIncluded;

        private bool IsLoaded;
        private bool isSendChecked;

        /// <summary>
        /// Plain accessor over isSendChecked with no side effects.
        /// </summary>
        public bool IsSendChecked
        {
            get { return isSendChecked; }
            set { isSendChecked = value; }
        }
        /// <summary>
        /// Chooses the title from the resource table. OrderState -1 gives the invoice title; any
        /// other state gives the order title.
        /// </summary>
        private void GetFormText()
        {
            if (Utils.Settings.OrderState == -1)
            {
                Text = Utils.Resource.Get("frmOrderGrid.Invoice");
            }
            else
            {
                Text = Utils.Resource.Get("frmOrderGrid.Order");
            }
        }

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components;
        private TabPage tbProducts;
        private TabPage tbCart;
        private TabPage tbNotes;
        private TabPage tbInfo;
        private Label txtRemainingRisk;
        private Label txtRisk;
        private Label label13;
        private Label label12;
        private ComboBox cbProductGroup;
        private DateTimePicker dtShipDate;
        private TextBox txtSearch;
        private ComboBox cbPayTerms;
        private Label txtTotalDiscount;
        private Label label2;
        private Label txtTotalNet;
        private Label label10;
        private ContextMenu mnProduct;
        private MenuItem miAddProduct;
        private MenuItem miShowInCart;
        private MenuItem miRemoveFromCart;
        private ContextMenu mnCart;
        private MenuItem miRemoveLine;
        private MenuItem miRemoveAll;
        private MenuItem miShowProduct;
        private MenuItem miSalesmanDiscount;
        private Button numC;
        private Button numDot;
        private Button num0;
        private Button num9;
        private Button num8;
        private Button num7;
        private Button num6;
        private Button num5;
        private Button num4;
        private Button num3;
        private Button num2;
        private Button num1;
        private Panel pnAddCart;
        private TextBox txtCustomPrice;
        private Label lblPrice;
        private NumericUpDown nudQuantity;
        private CheckBox chkFree;
        private Label lblAmount;
        private Button btnAddCart;
        private Button btnCancelAdd;
        private Panel pnAddCartHeader;
        private Panel pnBorderBottom;
        private Panel pnBorderLeft;
        private Panel pnBorderTop;
        private Panel pnBorderRight;
        private TextBox txtAddCartTotalCost;
        private TabPage tbWeb;
        private MenuItem menuItem5;
        private MenuItem miProductNames;
        private MenuItem miCodes;
        private Panel pnlDiscount;
        private Panel panel13;
        private Panel panel12;
        private Panel panel11;
        private Panel panel10;
        private NumericUpDown nudDiscount;
        private Button btnDiscount;
        private Label label8;
        private Label lblDiscount;
        private Panel panel1;
        private MenuItem miOverallDiscount;
        private Label lblCustomer;
        private Label txtBalance;
        private Label label6;
        private Label label4;
        private Label txtTotalVat;
        private Label label5;
        private Label txtTotalDiscountOverItems;
        private Label txtTotalCost;
        private Label label14;
        private Label label16;
        private Label txtTotalNet2;
        private Label label17;
        private Label txtTotalDiscount2;
        private Label label20;
        private Label txtTotalDiscountOverAlls;
        private Label label18;
        private Label txtFreeCost;
        private Label label22;
        private Label txtFreeCount;
        private Label label24;
        private Label txtTotalKind;
        private Label txtTotalCount;
        private Label label27;
        private Label label28;
        private Label txtDiscountPer;
        private Label label30;
        private Label txtWithoutDiscount;
        private Label label32;
        private MenuItem miAlternativeProduct;
        private TextBox txtNote;
        private WebBrowser webBrowser;
        private Label txtWebStatus;
        private TextBox txtWarnings;
        private Label label1;
        public TabControl tabControl;
        private MenuItem menuItem1;
        private MenuItem miCartInfo;
        private MenuItem miInstoreInfo;
        private MenuItem miAllInfo;
        private MainMenu mainMenu;
        private MenuItem miOptions;
        private MenuItem miExit;
        private MenuItem miCampaign;
        private MenuItem miSuggestOrder;
        private MenuItem miNotes;
        private MenuItem miRemoveCampaign;
        private MenuItem menuItem2;
        private MenuItem miPayments;
        private MenuItem menuItem3;
        private MenuItem miCalc;
        private MenuItem miChangeAmount;
        public Label lbDocNo;
        private Label label3;
        private MenuItem miPrinting;
        private MenuItem miWiden;
        private MenuItem menuItem4;
        private MenuItem miAllocationCheck;
        private MenuItem miStocked;
        private MenuItem miPriced;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private TextBox txtQuantity;
        private TextBox txtBarcode;
        private MenuItem miProductNamesAndCodes;
        private MenuItem miPriorProducts;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private Panel pnlInputArea;
        private Panel pnlUnit;
        private RadioButton radioButton5;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private MenuItem miPrintInvoice;
        private ComboBox cbProductBrand;
        private MenuItem menuItem7;
        private MenuItem miDocNo;
        private MenuItem menuItem6;
        public DataGrid dgCart;
        public DataGrid dgProducts;
        private Panel panel5;
        private Label label7;
        private Label label9;
        private Label label11;
        private Label label15;
        private MenuItem miCode;
        private MenuItem miCyphcode;
        private MenuItem miSpeCode;
        private MenuItem menuItem8;
        private MenuItem miChangeOrderDate;
        private NumericUpDown nudDiscountPrecision;
        private Label label19;
        private TabPage tbCompany;
        private Label label23;
        private Label label21;
        private ComboBox cbSubCompany;
        private ComboBox cbCompany;
        private Label label25;
        private RadioButton rbIndirectShip;
        private RadioButton rbDirectShip;
        private MenuItem miSuggestOrderApply;
        private Label label26;
        private Label txtRiskLimit;
        private TabPage tbExtraInfo;
        private ImageList ımageList1;
        private ComboBox cbgk8;
        private Label lblGK8;
        private ComboBox cbgk7;
        private Label lblGK7;
        private ComboBox cbgk6;
        private Label lblGK6;
        private ComboBox cbgk5;
        private Label lblGK5;
        private ComboBox cbgk4;
        private Label lblGK4;
        private ComboBox cbgk3;
        private Label lblGK3;
        private ComboBox cbgk2;
        private Label lblGK2;
        private ComboBox cbgk1;
        private Label lblGK1;
        private ComboBox cbgk10;
        private Label lblGK10;
        private ComboBox cbgk9;
        private Label lblGK9;
        private Label txtDueDay;
        private Label label29;
        private Label label31;
        private TextBox txtCustomerDocNo;
        private MenuItem miFavoriteProducts;
        private Label lblTotal;
        private Button btnChangePrice;

        #endregion

        #region Other Methods

        /// <summary>
        /// Fills the summary figures. Example: totalCost 90 with 5 of item discounts and 5 of
        /// overall discounts gives withoutDiscount 100 and discountPer 10.
        /// </summary>
        public void Compute()
        {
            withoutDiscount = totalCost + totalDiscountOverItems + totalDiscountOverAlls;
            discountPer = (100 * (totalDiscountOverItems + totalDiscountOverAlls)) / withoutDiscount;

            double count = 0;
            // Adds MULTIPLIED_QUANTITY over paid lines (TYPE 1). With no matching rows, the result
            // is DBNull and the count stays 0. The cast assumes the column is typed double.
            object o = dtCart.Compute("SUM(MULTIPLIED_QUANTITY)", "TYPE = 1");
            if ((o != null) && (o != DBNull.Value))
            {
                count = (double)o;
            }
            totalCount = count;

            count = 0;
            // The same sum over the free lines, TYPE 20 and 21.
            o = dtCart.Compute("SUM(MULTIPLIED_QUANTITY)", "TYPE = 20 OR TYPE = 21");
            if ((o != null) && (o != DBNull.Value))
            {
                count = (double)o;
            }
            totalFreeCount = count;

            // The kind count is the number of catalogue rows with COUNT above zero, not the number
            // of cart rows.
            DataRow[] productsHavingMoreThanZeroCount = dtProducts.Select("COUNT > 0");
            int kind = 0;
            if (productsHavingMoreThanZeroCount != null)
            {
                kind = productsHavingMoreThanZeroCount.Length;
            }
            totalKind = kind;

            // Free lines carry no usable cost of their own, so their value is priced from the
            // catalogue.
            DataRow[] drs = dtCart.Select("TYPE = 20 OR TYPE = 21");

            totalFreeCost = 0;

            if (drs != null)
            {
                for (int i = 0; i < drs.Length; i++)
                {
                    try
                    {
                        // Finds the catalogue row by the cart line's ID and multiplies its PRICE
                        // by the line quantity. Example: a price of 2.5 and a quantity of 4 add
                        // 10. When the ID is missing, Find returns null, indexing it throws, the
                        // catch skips that line, and the loop moves on.
                        DataRow RowLocal = dtProducts.Rows.Find(drs[i]["ID"]);
                        totalFreeCost += (double)RowLocal["PRICE"] * (double)drs[i]["MULTIPLIED_QUANTITY"];
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Unchecks and disables the stocked, priced and prior-products filters while data is
        /// loading.
        /// </summary>
        private void SetMenusUnChecked()
        {
            miStocked.Checked = false;
            miPriced.Checked = false;
            miPriorProducts.Checked = false;
            miPriced.Enabled = false;
            miStocked.Enabled = false;
            miPriorProducts.Enabled = false;
        }

        /// <summary>
        /// Re-enables the three filters but leaves them unchecked, then repaints the form.
        /// </summary>
        private void SetMenusEnabled()
        {
            miPriced.Enabled = true;
            miStocked.Enabled = true;
            miPriorProducts.Enabled = true;
            Refresh();
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be passed as a delegate of that type in order
        /// to run SetMenusEnabled.
        /// </summary>
        private void InvokerSetMenusEnabled(object sender, EventArgs e)
        {
            SetMenusEnabled();
        }

        /// <summary>
        /// Loads the form for one customer. The steps depend on each other in order: the payterm
        /// combo must be filled before DueDay can be read from it, allocations are set before the
        /// product table is built, and the product table exists before the cart is filled and the
        /// column loader starts.
        /// </summary>
        public void LoadData(DB.clsDB DB, DTO.clsCustomer customer, bool boolReturnOrder, bool boolCustomerOutOfRoute, DTO.clsVisit visit, bool hasPayment, double paidAmount)
        {
            threadkill = false;
            threadfinished = false;
            
            // Clears the previous order's state, then locks the filter menus until loading ends.
            Reset();
            SetMenusUnChecked();
            UnWriteDocument = false;

            this.DB = DB;
            this.customer = customer;
            // A return order is marked -1; anything else starts as 1.
            this.ReturnSentWait = boolReturnOrder ? -1 : 1;
            // The currency always starts as 1 here.
            this.CurrencyId = 1;
            this.visit = visit;
            this.hasPayment = hasPayment;
            this.paymentPaid = paidAmount;
            
            // Creates and arranges the controls, so it must run before any combo or label below is
            // filled.
            InitializeMyComponent();

            if (Utils.Settings.ShowCompanySelectTab)
            {
                populateCompanyListCombo(0);
                populateSubCompanyListCombo(0);
            }

            if (Utils.Settings.ShowExtraInfoInOrderGrid && (Utils.Settings.OrderState != -1))
            {
                populateGroupCodeCombos(true);
            }

            // Loads three lookup tables for default payterms: customer group by product group,
            // this customer by product group, and each product group with a non-null default.
            if (Utils.Settings.UseProductGroupDefaultPaytermId)
            {
                customerGroupProductInfoPaytermTable = DB.getCustomerGroupProductGroupDefaultPaytermTable(customer.GroupID);
                customerProductInfoPaytermTable = DB.getCustomerProductGroupDefaultPaytermTable(customer.MainID);
                productGroupPaytermTable = DB.getDataTable("select DISTINCT Id, defaultPaytermId from tblProductGroup where defaultPaytermId IS NOT NULL");
            }

            // Remaining risk is the limit minus exposure. With the open-balance setting, exposure
            // is balance plus risk: a limit of 1000, balance 200 and risk 300 leave 500. Without
            // it, only the risk counts, leaving 700.
            if (Utils.Settings.UseOpenBalanceForCalculatingRisk)
            {
                txtRisk.Text = customer.Balance.ToString();
                txtRemainingRisk.Text = Convert.ToString(customer.RiskLimit - (customer.Balance + customer.Risk));
                txtRiskLimit.Text = customer.RiskLimit.ToString();
            }
            else
            {
                txtRisk.Text = customer.Risk.ToString();
                txtRemainingRisk.Text = Convert.ToString(customer.RiskLimit - customer.Risk);
                txtRiskLimit.Text = customer.RiskLimit.ToString();
            }

            // A DefaultPaytermID of -1 means the customer has no payterm of its own, so the group
            // payterm is preselected instead.
            if (customer.DefaultPaytermID == -1)
            {
                populateTermCombo(customer.GroupPayTerm);
            }
            else
            {
                populateTermCombo(customer.DefaultPaytermID);
            }

            // A negative DueDay is taken from the selected payterm. The cast needs the combo to
            // have a selected value at this point.
            if (DueDay < 0)
            {
                DueDay = getPaytermDueDay((int)cbPayTerms.SelectedValue);
            }

            populateProductGroupCombo(0);
            
            //ProductBrand filter
            if (bravaNia.Utils.Settings.ShowBrandFilter == "0")
            {
                cbProductBrand.Hide();
                cbProductGroup.Dock = DockStyle.Fill;
                txtSearch.Width = 120;
            }
            else if (bravaNia.Utils.Settings.ShowBrandFilter == "1")
            {
                cbProductBrand.Show();
                populateProductBrandCombo(0);
            }
            else
            {
                cbProductBrand.Show();
                populateProductBrandGroupCombo(0);
            }

            // A MainID of -1 marks a customer not yet saved, which sets the new-customer flag.
            if (customer.MainID == -1)
            {
                HasNewCustomer = true;
            }
            if (boolCustomerOutOfRoute)
            {
                OutOfRouteCustomer = true;
            }

            // Ship days are set only when the document is not a return order.
            if (ReturnSentWait != -1)
                setShipDays();

            setAllocationState();

            createProductsDataTable();

            populateProductsTable();

            // The cart is built after the products table, because Compute and the cart logic look
            // up catalogue rows by ID.
            createCartDataTable();
            populateCartTable(null);

            // Starts the background column loader; initialized is set only after it has been
            // started.
            startColumnLoader(false, false);

            initialized = true;
            canwriteinvoice = Utils.Settings.CanPrintDoc;
            // Both printing menus are enabled only when ReturnSentWait is 0 and the CanPrintDoc
            // setting allows it; in every other case they are disabled.
            if (ReturnSentWait == 0)
            {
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
            }
            else
            {
                miPrinting.Enabled = false;
                miPrintInvoice.Enabled = false;
            }
            // Keeps a copy of a non-empty starting cart; when the cart starts empty, no copy is
            // made here.
            if (dtCart.Rows.Count > 0)
            {
                dtCartSnapShot = dtCart.Copy();
            }

            if (Utils.Settings.ShowCompanySelectTab)
            {
                updateCompanyTabLabel();
            }

            // Puts focus on the barcode box. Devices whose name starts with "CS40" also get the
            // text-box scanner setup, and the box is cleared afterwards.
            txtBarcode.Focus();
            string deviceType = GetDeviceName();
            if (deviceType.StartsWith("CS40"))
            {
                TextBox_InitScanner();
            }
            txtBarcode.Text = "";
        }

        /// <summary>
        /// Adds up COST over every cart row, including free and discount lines, and writes the
        /// total into the company tab caption using the "N" number format.
        /// </summary>
        private void updateCompanyTabLabel()
        {
            double totalBasketAmount=0;
            foreach (DataRow row in dtCart.Rows)
            {
                totalBasketAmount += Convert.ToDouble(row["COST"]);
            }
            label25.Text = String.Format(bravaNia.Utils.Resource.Get("frmOrderGrid.CompanyTabLabel"), totalBasketAmount.ToString("N"));
        }

        /// <summary>
        /// Uses the static clsDB.self rather than the DB field. The returned flag tells whether the
        /// customer has active allocations.
        /// </summary>
        private void setAllocationState()
        {
            hasAllocation = bravaNia.DB.clsDB.self.setActiveAllocations(customer);
        }

        /// <summary>
        /// Walks the cart from the last row to the first and recalculates each discount line
        /// against its product.
        /// </summary>
        private void updateCartDiscounts()
        {
            for (int i = dtCart.Rows.Count - 1; i >= 0; i--)
            {
                DataRow drCart = dtCart.Rows[i];
                // The discount kinds handled are per-item, general and free discounts; other row
                // types are skipped.
                if ((int)drCart["TYPE"] == (int)bravaNia.Utils.TransactionType.Discount1ByItem || (int)drCart["TYPE"] == (int)bravaNia.Utils.TransactionType.Discount1 || (int)drCart["TYPE"] == (int)bravaNia.Utils.TransactionType.FreeDiscount)
                {
                    // Steps upward through the default view until it reaches a product row, which
                    // is the line this discount belongs to. If no product row precedes the
                    // discount, j drops below zero and the view indexer throws.
                    int j = i - 1;
                    while ((int)dtCart.DefaultView[j].Row["TYPE"] != (int)bravaNia.Utils.TransactionType.Product)
                    {
                        j--;
                    }
                    // The index found in the view is used to pick the row from dtCart.Rows, so it
                    // assumes the view and the table share the same order.
                    updateDiscounts(dtCart.Rows[j]);
                }
            }
        }

        #endregion
    }
}
