/*
 * Records in-store data for one customer as a grid of products against headings, edits it through
 * numeric, text, date and toggle editors, and checks per-form rules before closing with OK. The
 * constructor reads headings, adjusts menus and adds one menu item per form; Load builds
 * dtProducts once, binds it and sets up the type, brand and group filters. A tap goes through
 * dataGrid_MouseUp, which picks an editor from dataTypes; the editors' OK buttons write to the
 * cell or, for types above 99, to every row. Barcode input and updateFilter both narrow
 * dtProducts.DefaultView.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

using System.Collections.Generic;

using Intermec.DataCollection;
namespace bravaNia.GUI
{

    /// <summary>
    /// Modal form: miSave_Click ends it with DialogResult OK after the rule checks, and
    /// miDiscard_Click ends it with Cancel, which frmInstore_Closing asks the user to confirm.
    /// Heading columns start at grid column 2 and at table column staticColumnCount, and dataTypes
    /// is indexed by grid column, so these three indices must move together when columns are added.
    /// </summary>
    public class frmInstore : Form
    {
        /// <summary>
        /// Last cell tapped in the grid. The numeric OK, null and string OK buttons act only while
        /// it is set, and dataGrid_MouseUp reuses its Type and Column when called with no mouse
        /// event from the navigation buttons.
        /// </summary>
        private System.Windows.Forms.DataGrid.HitTestInfo hitInfo;
        private DB.clsDB DB;
        public System.Windows.Forms.MenuItem miProductNameCode;
        private System.Windows.Forms.MenuItem menuItem1;
        public DTO.clsCustomer customer;
        /// <summary>
        /// Owning visit form; its activityForm is reused when a toggle heading tied to an activity
        /// type is switched on.
        /// </summary>
        private frmVisit VisitForm;
        public System.Windows.Forms.DataGrid dataGrid;

        private System.Windows.Forms.Label lblNameDisplay;

        public System.Windows.Forms.ComboBox cbProductGroup;
        public System.Windows.Forms.ComboBox cbBrand;
        public System.Windows.Forms.Panel pnlInput;
        public System.Windows.Forms.Panel pnlStringPad;
        private System.Windows.Forms.Panel pnlNumPad;

        private System.Windows.Forms.Button btnStringCancel;
        private System.Windows.Forms.Button btnStringOK;
        private System.Windows.Forms.TextBox txtString;

        private System.Windows.Forms.Button num12;
        private System.Windows.Forms.Button num11;
        private System.Windows.Forms.Button num10;
        private System.Windows.Forms.Button num9;
        private System.Windows.Forms.Button num8;
        private System.Windows.Forms.Button num7;
        private System.Windows.Forms.Button num6;
        private System.Windows.Forms.Button num5;
        private System.Windows.Forms.Button num4;
        private System.Windows.Forms.Button num3;
        private System.Windows.Forms.Button num2;
        private System.Windows.Forms.Button num1;
        private System.Windows.Forms.Button num13;
        private System.Windows.Forms.TextBox numText;
        private System.Windows.Forms.ComboBox listBox;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnBelow;
        private System.Windows.Forms.Button btnNull;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox txtBarcode;

        private System.Windows.Forms.Panel pnBorderRight;
        private System.Windows.Forms.Panel pnBorderBottom;
        private System.Windows.Forms.Panel pnBorderTop;
        private System.Windows.Forms.Panel pnAddCartHeader;
        private System.Windows.Forms.Panel pnBorderLeft;

        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem miJobs;
        private System.Windows.Forms.MenuItem miQuit;
        private System.Windows.Forms.MenuItem miTask;
        private System.Windows.Forms.MenuItem miActivity;
        private System.Windows.Forms.MenuItem miProblem;
        private System.Windows.Forms.MenuItem miCheckList;
        private System.Windows.Forms.MenuItem miSave;
        private System.Windows.Forms.MenuItem menuItem7;
        private System.Windows.Forms.MenuItem miDeleteRow;
        private System.Windows.Forms.MenuItem miDeleteGroup;
        private System.Windows.Forms.MenuItem miLoadPastData;
        private System.Windows.Forms.MenuItem miDiscard;
        private System.Windows.Forms.MenuItem miLoadFromCenter;

        /// <summary>
        /// Built once in frmInstore_Load: six static product columns followed by one column per
        /// heading, named C plus the heading id. Every filter in the form is applied through its
        /// DefaultView.
        /// </summary>
        public System.Data.DataTable dtProducts;
        private Panel panel;
        public DataTable dtComboLocal;
        public ComboBox cbProductType;
        private Panel panelForLabel;
        /// <summary>
        /// Number of static columns in dtProducts ahead of the heading columns (six after Load).
        /// Grid heading column c maps to table column c - 2 + staticColumnCount, so grid column 2
        /// is table column 6.
        /// </summary>
        public int staticColumnCount;
        /// <summary>
        /// Set by the navigation buttons so dataGrid_MouseUp keeps the cell they moved to instead
        /// of re-selecting the tapped one; dataGrid_MouseUp and the OK buttons reset it to false.
        /// </summary>
        bool inputpanelbuttonspressed;
        /// <summary>
        /// True while code assigns m_picker.Value, so pickerValueChanged does not write that value
        /// back into the grid.
        /// </summary>
        bool changingValue;
        /// <summary>
        /// Current form. generateDynamicMenuItems sets it to the first form row and miForm_Click
        /// changes it; it chooses the product groups offered and the heading columns shown.
        /// </summary>
        int FormId;

        /// <summary>
        /// Dialogs kept between openings: each is created on first use, and a dialog that does not
        /// return OK drops its form so the next opening starts fresh.
        /// </summary>
        public frmInstoreActivity activityForm;
        public frmProblem problemForm;
        public frmTask taskForm;
        public frmCheckList checkListForm;

        /// <summary>
        /// Past visits from DB.loadPastInstoreData: each entry is an ArrayList of string arrays
        /// whose element 0 is a product id and whose later elements are heading values.
        /// loadAllPastData uses the last entry; FillOldDataList reads every entry.
        /// </summary>
        ArrayList oldDatas;
        ArrayList headings;
        /// <summary>
        /// Heading type per grid column: indices 0 and 1 hold -1 for the name and code columns, and
        /// index 2 onward holds heading.dataType. The value modulo 100 picks the kind (0 integer, 1
        /// decimal, 2 date, 3 toggle, 4 text); values above 99 make the OK and null buttons write
        /// to every row. Sized for 50 grid columns.
        /// </summary>
        int[] dataTypes = new int[50];

        /// <summary>
        /// Recreated on each Load with the customer's product info; the previous handler is
        /// disposed first.
        /// </summary>
        bravaNia.Utils.GridHandler productGridHandler;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Date editor laid over pnlInput's area; dataGrid_MouseUp pops it up for type 2 headings.
        /// </summary>
        contDateTimePicker m_picker;
        /// <summary>
        /// Scanner reader created by TextBox_InitScanner and disposed when the form closes or a new
        /// reader replaces it.
        /// </summary>
        private BarcodeReader barcodeReader;

        /// <summary>
        /// Runs after InitializeComponent because it positions the picker from pnlInput and edits
        /// the designer's menus. Setting cbProductType.SelectedIndex raises
        /// cbProductType_SelectedIndexChanged, which calls populateCombo while FormId is still 0,
        /// before generateDynamicMenuItems sets it; updateFilter returns at once then because
        /// dtProducts is still null.
        /// </summary>
        private void InitializeMyComponent()
        {
            m_picker = new contDateTimePicker();
            m_picker.Location = pnlInput.Location;
            m_picker.Size = pnlInput.Size;
            m_picker.Format = DateTimePickerFormat.Short;
            // The picker is added to the form itself, not to pnlInput, and brought to the front so
            // it draws over the grid when shown.
            Controls.Add(m_picker);
            m_picker.BringToFront();
            m_picker.Hide();
            m_picker.ValueChanged += new System.EventHandler(this.pickerValueChanged);
            
            // An empty ChecklistCaption setting falls back to the resource text.
            miCheckList.Text = string.IsNullOrEmpty(Settings.ChecklistCaption) ? Resource.Get("frmVisit.checklist") : Settings.ChecklistCaption;
            cbProductType.SelectedIndex = 0;
            // Mono's Remove throws for an item that is not in the menu (miCheckList is removed
            // twice), so each removal checks first.
            if (!Settings.HasCheckList)
            {
                if (miJobs.MenuItems.Contains(miCheckList)) miJobs.MenuItems.Remove(miCheckList);
            }
            // Loading the last visit from the server is offered only to directors.
            if (!Settings.IsDirector)
            {
                if (miJobs.MenuItems.Contains(miLoadFromCenter)) miJobs.MenuItems.Remove(miLoadFromCenter);
            }

            // Activity, problem, task and checklist items and the separator after them are removed
            // whatever the settings say, so only the product name toggle, row and group clear,
            // past data and server load remain in the jobs menu before the form items are added.
            if (miJobs.MenuItems.Contains(miActivity)) miJobs.MenuItems.Remove(miActivity);
            if (miJobs.MenuItems.Contains(miProblem)) miJobs.MenuItems.Remove(miProblem);
            if (miJobs.MenuItems.Contains(miTask)) miJobs.MenuItems.Remove(miTask);
            if (miJobs.MenuItems.Contains(miCheckList)) miJobs.MenuItems.Remove(miCheckList);
            if (miJobs.MenuItems.Contains(menuItem7)) miJobs.MenuItems.Remove(menuItem7);
            // When past data is loaded automatically in frmInstore_Load, the manual load item is
            // removed.
            if (Settings.LoadLastInstoreData)
            if (miJobs.MenuItems.Contains(miLoadPastData)) miJobs.MenuItems.Remove(miLoadPastData);

            // With the brand filter off, the group combo moves to x 52 and widens to 190 to take
            // the brand combo's place; updateFilter then skips the brand condition because cbBrand
            // is not visible.
            if(Settings.ShowBrandFilter.Equals("0"))
            {
                cbBrand.Hide();
                cbProductGroup.Location = new System.Drawing.Point(52, 0);
                cbProductGroup.Size = new System.Drawing.Size(190, 22);
            }
          
        }
        /// <summary>
        /// Headings must be read before Load builds the columns from them. generateDynamicMenuItems
        /// runs last because it appends to miJobs after InitializeMyComponent has removed items, so
        /// the form items end up at the bottom of the menu.
        /// </summary>
        public frmInstore(DB.clsDB DB, DTO.clsCustomer customer, frmVisit VisitForm)
        {
            this.DB = DB;
            this.customer = customer;
            this.headings = DB.getInstoreHeadings();
            this.VisitForm = VisitForm;
            InitializeComponent();
            InitializeMyComponent();
            generateDynamicMenuItems();
        }

        /// <summary>
        /// Disposes the designer container and logs the disposal; the scanner reader is released in
        /// frmInstore_Closing instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            Common.Log("frmInstore disposed");
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: pnlInput holds the numeric and string pads at the same spot, the grid
        /// sits under the filter panel, and KeyPreview lets frmInstore_KeyDown see keys before the
        /// focused control.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.lblNameDisplay = new System.Windows.Forms.Label();
            this.cbProductGroup = new System.Windows.Forms.ComboBox();
            this.pnlInput = new System.Windows.Forms.Panel();
            this.pnlStringPad = new System.Windows.Forms.Panel();
            this.btnStringCancel = new System.Windows.Forms.Button();
            this.btnStringOK = new System.Windows.Forms.Button();
            this.txtString = new System.Windows.Forms.TextBox();
            this.pnlNumPad = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.num10 = new System.Windows.Forms.Button();
            this.btnNull = new System.Windows.Forms.Button();
            this.num1 = new System.Windows.Forms.Button();
            this.num2 = new System.Windows.Forms.Button();
            this.num3 = new System.Windows.Forms.Button();
            this.num4 = new System.Windows.Forms.Button();
            this.num5 = new System.Windows.Forms.Button();
            this.num6 = new System.Windows.Forms.Button();
            this.btnBelow = new System.Windows.Forms.Button();
            this.num7 = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.num8 = new System.Windows.Forms.Button();
            this.listBox = new System.Windows.Forms.ComboBox();
            this.num9 = new System.Windows.Forms.Button();
            this.num13 = new System.Windows.Forms.Button();
            this.num11 = new System.Windows.Forms.Button();
            this.numText = new System.Windows.Forms.TextBox();
            this.num12 = new System.Windows.Forms.Button();
            this.pnBorderRight = new System.Windows.Forms.Panel();
            this.pnBorderLeft = new System.Windows.Forms.Panel();
            this.pnBorderTop = new System.Windows.Forms.Panel();
            this.pnAddCartHeader = new System.Windows.Forms.Panel();
            this.pnBorderBottom = new System.Windows.Forms.Panel();
            this.cbProductType = new System.Windows.Forms.ComboBox();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miJobs = new System.Windows.Forms.MenuItem();
            this.miProductNameCode = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miActivity = new System.Windows.Forms.MenuItem();
            this.miProblem = new System.Windows.Forms.MenuItem();
            this.miTask = new System.Windows.Forms.MenuItem();
            this.miCheckList = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.miDeleteRow = new System.Windows.Forms.MenuItem();
            this.miDeleteGroup = new System.Windows.Forms.MenuItem();
            this.miLoadPastData = new System.Windows.Forms.MenuItem();
            this.miLoadFromCenter = new System.Windows.Forms.MenuItem();
            this.miQuit = new System.Windows.Forms.MenuItem();
            this.miSave = new System.Windows.Forms.MenuItem();
            this.miDiscard = new System.Windows.Forms.MenuItem();
            this.panel = new System.Windows.Forms.Panel();
            this.cbBrand = new System.Windows.Forms.ComboBox();
            this.panelForLabel = new System.Windows.Forms.Panel();
            this.txtBarcode = new System.Windows.Forms.TextBox();
            this.pnlInput.SuspendLayout();
            this.pnlStringPad.SuspendLayout();
            this.pnlNumPad.SuspendLayout();
            this.panel.SuspendLayout();
            this.panelForLabel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid
            // 
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dataGrid.Location = new System.Drawing.Point(0, 42);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.SelectionBackColor = System.Drawing.SystemColors.InactiveCaption;
            this.dataGrid.Size = new System.Drawing.Size(240, 226);
            this.dataGrid.TabIndex = 3;
            this.dataGrid.TabStop = false;
            this.dataGrid.LostFocus += new System.EventHandler(this.dataGrid_LostFocus);
            this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
            this.dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
            this.dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
            this.dataGrid.GotFocus += new System.EventHandler(this.dataGrid_GotFocus);
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
            // 
            // lblNameDisplay
            // 
            this.lblNameDisplay.BackColor = System.Drawing.SystemColors.Info;
            this.lblNameDisplay.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblNameDisplay.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblNameDisplay.Location = new System.Drawing.Point(0, 12);
            this.lblNameDisplay.Name = "lblNameDisplay";
            this.lblNameDisplay.Size = new System.Drawing.Size(237, 19);
            this.lblNameDisplay.Text = "Focus Instore";
            // 
            // cbProductGroup
            // 
            this.cbProductGroup.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular);
            this.cbProductGroup.Location = new System.Drawing.Point(125, 0);
            this.cbProductGroup.Name = "cbProductGroup";
            this.cbProductGroup.Size = new System.Drawing.Size(115, 22);
            this.cbProductGroup.TabIndex = 2;
            this.cbProductGroup.SelectedIndexChanged += new System.EventHandler(this.cbProductGroup_SelectedIndexChanged);
            // 
            // pnlInput
            // 
            this.pnlInput.Controls.Add(this.pnlStringPad);
            this.pnlInput.Controls.Add(this.pnlNumPad);
            this.pnlInput.Controls.Add(this.pnBorderRight);
            this.pnlInput.Controls.Add(this.pnBorderLeft);
            this.pnlInput.Controls.Add(this.pnBorderTop);
            this.pnlInput.Controls.Add(this.pnAddCartHeader);
            this.pnlInput.Controls.Add(this.pnBorderBottom);
            this.pnlInput.Location = new System.Drawing.Point(8, 108);
            this.pnlInput.Name = "pnlInput";
            this.pnlInput.Size = new System.Drawing.Size(224, 152);
            this.pnlInput.Visible = false;
            // 
            // pnlStringPad
            // 
            this.pnlStringPad.Controls.Add(this.btnStringCancel);
            this.pnlStringPad.Controls.Add(this.btnStringOK);
            this.pnlStringPad.Controls.Add(this.txtString);
            this.pnlStringPad.Location = new System.Drawing.Point(5, 17);
            this.pnlStringPad.Name = "pnlStringPad";
            this.pnlStringPad.Size = new System.Drawing.Size(213, 79);
            // 
            // btnStringCancel
            // 
            this.btnStringCancel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnStringCancel.Location = new System.Drawing.Point(173, 47);
            this.btnStringCancel.Name = "btnStringCancel";
            this.btnStringCancel.Size = new System.Drawing.Size(36, 26);
            this.btnStringCancel.TabIndex = 8;
            this.btnStringCancel.Text = "C";
            this.btnStringCancel.Click += new System.EventHandler(this.btnStringCancel_Click);
            // 
            // btnStringOK
            // 
            this.btnStringOK.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.btnStringOK.Location = new System.Drawing.Point(173, 4);
            this.btnStringOK.Name = "btnStringOK";
            this.btnStringOK.Size = new System.Drawing.Size(36, 37);
            this.btnStringOK.TabIndex = 7;
            this.btnStringOK.Text = "OK";
            this.btnStringOK.Click += new System.EventHandler(this.btnStringOK_Click);
            // 
            // txtString
            // 
            this.txtString.Location = new System.Drawing.Point(3, 4);
            this.txtString.Multiline = true;
            this.txtString.Name = "txtString";
            this.txtString.Size = new System.Drawing.Size(165, 69);
            this.txtString.TabIndex = 0;
            this.txtString.TextChanged += new System.EventHandler(this.txtString_TextChanged);
            this.txtString.GotFocus += new System.EventHandler(this.txtString_GotFocus);
            this.txtString.LostFocus += new System.EventHandler(this.txtString_LostFocus);
            // 
            // pnlNumPad
            // 
            this.pnlNumPad.Controls.Add(this.button2);
            this.pnlNumPad.Controls.Add(this.num10);
            this.pnlNumPad.Controls.Add(this.btnNull);
            this.pnlNumPad.Controls.Add(this.num1);
            this.pnlNumPad.Controls.Add(this.num2);
            this.pnlNumPad.Controls.Add(this.num3);
            this.pnlNumPad.Controls.Add(this.num4);
            this.pnlNumPad.Controls.Add(this.num5);
            this.pnlNumPad.Controls.Add(this.num6);
            this.pnlNumPad.Controls.Add(this.btnBelow);
            this.pnlNumPad.Controls.Add(this.num7);
            this.pnlNumPad.Controls.Add(this.btnRight);
            this.pnlNumPad.Controls.Add(this.num8);
            this.pnlNumPad.Controls.Add(this.listBox);
            this.pnlNumPad.Controls.Add(this.num9);
            this.pnlNumPad.Controls.Add(this.num13);
            this.pnlNumPad.Controls.Add(this.num11);
            this.pnlNumPad.Controls.Add(this.numText);
            this.pnlNumPad.Controls.Add(this.num12);
            this.pnlNumPad.Location = new System.Drawing.Point(5, 17);
            this.pnlNumPad.Name = "pnlNumPad";
            this.pnlNumPad.Size = new System.Drawing.Size(213, 130);
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.button2.Location = new System.Drawing.Point(124, 99);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(12, 28);
            this.button2.TabIndex = 19;
            this.button2.Text = "<";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // num10
            // 
            this.num10.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num10.Location = new System.Drawing.Point(174, 72);
            this.num10.Name = "num10";
            this.num10.Size = new System.Drawing.Size(37, 55);
            this.num10.TabIndex = 6;
            this.num10.Text = "OK";
            this.num10.Click += new System.EventHandler(this.num10_Click);
            // 
            // btnNull
            // 
            this.btnNull.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.btnNull.Location = new System.Drawing.Point(127, 72);
            this.btnNull.Name = "btnNull";
            this.btnNull.Size = new System.Drawing.Size(42, 23);
            this.btnNull.TabIndex = 17;
            this.btnNull.Text = "(BOŞ)";
            this.btnNull.Click += new System.EventHandler(this.btnNull_Click);
            // 
            // num1
            // 
            this.num1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num1.Location = new System.Drawing.Point(3, 3);
            this.num1.Name = "num1";
            this.num1.Size = new System.Drawing.Size(36, 28);
            this.num1.TabIndex = 16;
            this.num1.Text = "1";
            this.num1.Click += new System.EventHandler(this.num1_Click);
            // 
            // num2
            // 
            this.num2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num2.Location = new System.Drawing.Point(43, 3);
            this.num2.Name = "num2";
            this.num2.Size = new System.Drawing.Size(36, 28);
            this.num2.TabIndex = 15;
            this.num2.Text = "2";
            this.num2.Click += new System.EventHandler(this.num2_Click);
            // 
            // num3
            // 
            this.num3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num3.Location = new System.Drawing.Point(83, 3);
            this.num3.Name = "num3";
            this.num3.Size = new System.Drawing.Size(36, 28);
            this.num3.TabIndex = 14;
            this.num3.Text = "3";
            this.num3.Click += new System.EventHandler(this.num3_Click);
            // 
            // num4
            // 
            this.num4.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num4.Location = new System.Drawing.Point(3, 35);
            this.num4.Name = "num4";
            this.num4.Size = new System.Drawing.Size(36, 28);
            this.num4.TabIndex = 13;
            this.num4.Text = "4";
            this.num4.Click += new System.EventHandler(this.num4_Click);
            // 
            // num5
            // 
            this.num5.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num5.Location = new System.Drawing.Point(43, 35);
            this.num5.Name = "num5";
            this.num5.Size = new System.Drawing.Size(36, 28);
            this.num5.TabIndex = 12;
            this.num5.Text = "5";
            this.num5.Click += new System.EventHandler(this.num5_Click);
            // 
            // num6
            // 
            this.num6.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num6.Location = new System.Drawing.Point(83, 35);
            this.num6.Name = "num6";
            this.num6.Size = new System.Drawing.Size(36, 28);
            this.num6.TabIndex = 11;
            this.num6.Text = "6";
            this.num6.Click += new System.EventHandler(this.num6_Click);
            // 
            // btnBelow
            // 
            this.btnBelow.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnBelow.Location = new System.Drawing.Point(139, 99);
            this.btnBelow.Name = "btnBelow";
            this.btnBelow.Size = new System.Drawing.Size(18, 28);
            this.btnBelow.TabIndex = 0;
            this.btnBelow.Text = "v";
            this.btnBelow.Click += new System.EventHandler(this.btnBelow_Click);
            // 
            // num7
            // 
            this.num7.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num7.Location = new System.Drawing.Point(3, 67);
            this.num7.Name = "num7";
            this.num7.Size = new System.Drawing.Size(36, 28);
            this.num7.TabIndex = 10;
            this.num7.Text = "7";
            this.num7.Click += new System.EventHandler(this.num7_Click);
            // 
            // btnRight
            // 
            this.btnRight.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.btnRight.Location = new System.Drawing.Point(160, 99);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(12, 28);
            this.btnRight.TabIndex = 1;
            this.btnRight.Text = ">";
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // num8
            // 
            this.num8.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num8.Location = new System.Drawing.Point(43, 67);
            this.num8.Name = "num8";
            this.num8.Size = new System.Drawing.Size(36, 28);
            this.num8.TabIndex = 9;
            this.num8.Text = "8";
            this.num8.Click += new System.EventHandler(this.num8_Click);
            // 
            // listBox
            // 
            this.listBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.listBox.Items.Add("1");
            this.listBox.Items.Add("2");
            this.listBox.Items.Add("3");
            this.listBox.Items.Add("4");
            this.listBox.Location = new System.Drawing.Point(127, 35);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(84, 24);
            this.listBox.TabIndex = 2;
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // num9
            // 
            this.num9.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num9.Location = new System.Drawing.Point(83, 67);
            this.num9.Name = "num9";
            this.num9.Size = new System.Drawing.Size(36, 28);
            this.num9.TabIndex = 8;
            this.num9.Text = "9";
            this.num9.Click += new System.EventHandler(this.num9_Click);
            // 
            // num13
            // 
            this.num13.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num13.Location = new System.Drawing.Point(83, 99);
            this.num13.Name = "num13";
            this.num13.Size = new System.Drawing.Size(36, 28);
            this.num13.TabIndex = 3;
            this.num13.Text = ".";
            this.num13.Click += new System.EventHandler(this.num13_Click);
            // 
            // num11
            // 
            this.num11.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num11.Location = new System.Drawing.Point(43, 99);
            this.num11.Name = "num11";
            this.num11.Size = new System.Drawing.Size(36, 28);
            this.num11.TabIndex = 7;
            this.num11.Text = "0";
            this.num11.Click += new System.EventHandler(this.num11_Click);
            // 
            // numText
            // 
            this.numText.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.numText.Location = new System.Drawing.Point(127, 3);
            this.numText.Name = "numText";
            this.numText.Size = new System.Drawing.Size(84, 26);
            this.numText.TabIndex = 4;
            this.numText.Text = "0";
            // 
            // num12
            // 
            this.num12.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num12.Location = new System.Drawing.Point(3, 99);
            this.num12.Name = "num12";
            this.num12.Size = new System.Drawing.Size(36, 28);
            this.num12.TabIndex = 5;
            this.num12.Text = "C";
            this.num12.Click += new System.EventHandler(this.num12_Click);
            // 
            // pnBorderRight
            // 
            this.pnBorderRight.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnBorderRight.Location = new System.Drawing.Point(222, 2);
            this.pnBorderRight.Name = "pnBorderRight";
            this.pnBorderRight.Size = new System.Drawing.Size(2, 148);
            // 
            // pnBorderLeft
            // 
            this.pnBorderLeft.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnBorderLeft.Location = new System.Drawing.Point(0, 2);
            this.pnBorderLeft.Name = "pnBorderLeft";
            this.pnBorderLeft.Size = new System.Drawing.Size(2, 148);
            // 
            // pnBorderTop
            // 
            this.pnBorderTop.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnBorderTop.Location = new System.Drawing.Point(0, 0);
            this.pnBorderTop.Name = "pnBorderTop";
            this.pnBorderTop.Size = new System.Drawing.Size(224, 2);
            // 
            // pnAddCartHeader
            // 
            this.pnAddCartHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnAddCartHeader.Location = new System.Drawing.Point(-3, 2);
            this.pnAddCartHeader.Name = "pnAddCartHeader";
            this.pnAddCartHeader.Size = new System.Drawing.Size(230, 12);
            // 
            // pnBorderBottom
            // 
            this.pnBorderBottom.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnBorderBottom.Location = new System.Drawing.Point(0, 150);
            this.pnBorderBottom.Name = "pnBorderBottom";
            this.pnBorderBottom.Size = new System.Drawing.Size(224, 2);
            // 
            // cbProductType
            // 
            this.cbProductType.Items.Add("YE Ür.");
            this.cbProductType.Items.Add("RA Ür.");
            this.cbProductType.Items.Add("TÜMÜ");
            this.cbProductType.Location = new System.Drawing.Point(2, 0);
            this.cbProductType.Name = "cbProductType";
            this.cbProductType.Size = new System.Drawing.Size(50, 22);
            this.cbProductType.TabIndex = 1;
            this.cbProductType.SelectedIndexChanged += new System.EventHandler(this.cbProductType_SelectedIndexChanged);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miJobs);
            this.mainMenu.MenuItems.Add(this.miQuit);
            // 
            // miJobs
            // 
            this.miJobs.MenuItems.Add(this.miProductNameCode);
            this.miJobs.MenuItems.Add(this.menuItem1);
            this.miJobs.MenuItems.Add(this.miActivity);
            this.miJobs.MenuItems.Add(this.miProblem);
            this.miJobs.MenuItems.Add(this.miTask);
            this.miJobs.MenuItems.Add(this.miCheckList);
            this.miJobs.MenuItems.Add(this.menuItem7);
            this.miJobs.MenuItems.Add(this.miDeleteRow);
            this.miJobs.MenuItems.Add(this.miDeleteGroup);
            this.miJobs.MenuItems.Add(this.miLoadPastData);
            this.miJobs.MenuItems.Add(this.miLoadFromCenter);
            this.miJobs.Text = "İşlemler";
            // 
            // miProductNameCode
            // 
            this.miProductNameCode.Text = "Ürün Kodu - Ürün Adı";
            this.miProductNameCode.Click += new System.EventHandler(this.miProductNameCode_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // miActivity
            // 
            this.miActivity.Text = "Aktivite";
            this.miActivity.Click += new System.EventHandler(this.miActivity_Click);
            // 
            // miProblem
            // 
            this.miProblem.Text = "Problem";
            this.miProblem.Click += new System.EventHandler(this.miProblem_Click);
            // 
            // miTask
            // 
            this.miTask.Text = "Görev";
            this.miTask.Click += new System.EventHandler(this.miTask_Click);
            // 
            // miCheckList
            // 
            this.miCheckList.Text = "Checklist";
            this.miCheckList.Click += new System.EventHandler(this.miCheckList_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "-";
            // 
            // miDeleteRow
            // 
            this.miDeleteRow.Text = "Satır Temizle";
            this.miDeleteRow.Click += new System.EventHandler(this.miDeleteRow_Click);
            // 
            // miDeleteGroup
            // 
            this.miDeleteGroup.Text = "Tümünü Temizle";
            this.miDeleteGroup.Click += new System.EventHandler(this.miDeleteGroup_Click);
            // 
            // miLoadPastData
            // 
            this.miLoadPastData.Text = "Önceki Değerleri Yükle";
            this.miLoadPastData.Click += new System.EventHandler(this.miLoadPastData_Click);
            // 
            // miLoadFromCenter
            // 
            this.miLoadFromCenter.Text = "Merkezden Son Veriyi Yükle";
            this.miLoadFromCenter.Click += new System.EventHandler(this.miLoadFromCenter_Click);
            // 
            // miQuit
            // 
            this.miQuit.MenuItems.Add(this.miSave);
            this.miQuit.MenuItems.Add(this.miDiscard);
            this.miQuit.Text = "Çıkış";
            // 
            // miSave
            // 
            this.miSave.Text = "Kaydet";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // miDiscard
            // 
            this.miDiscard.Text = "İptal";
            this.miDiscard.Click += new System.EventHandler(this.miDiscard_Click);
            // 
            // panel
            // 
            this.panel.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panel.Controls.Add(this.cbProductType);
            this.panel.Controls.Add(this.cbBrand);
            this.panel.Controls.Add(this.panelForLabel);
            this.panel.Location = new System.Drawing.Point(0, 0);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(240, 46);
            // 
            // cbBrand
            // 
            this.cbBrand.Location = new System.Drawing.Point(52, 0);
            this.cbBrand.Name = "cbBrand";
            this.cbBrand.Size = new System.Drawing.Size(74, 22);
            this.cbBrand.TabIndex = 2;
            this.cbBrand.SelectedIndexChanged += new System.EventHandler(this.cbBrand_SelectedIndexChanged);
            // 
            // panelForLabel
            // 
            this.panelForLabel.BackColor = System.Drawing.Color.Red;
            this.panelForLabel.Controls.Add(this.lblNameDisplay);
            this.panelForLabel.Location = new System.Drawing.Point(2, 14);
            this.panelForLabel.Name = "panelForLabel";
            this.panelForLabel.Size = new System.Drawing.Size(237, 31);
            // 
            // txtBarcode
            // 
            this.txtBarcode.Location = new System.Drawing.Point(0, 0);
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(224, 21);
            this.txtBarcode.TabIndex = 5;
            this.txtBarcode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBarcode_KeyPress);
            // 
            // frmInstore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.pnlInput);
            this.Controls.Add(this.cbProductGroup);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.txtBarcode);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmInstore";
            this.Text = "Focus InStore";
            this.Load += new System.EventHandler(this.frmInstore_Load);
            this.Activated += new System.EventHandler(this.frmInstore_Activated);
            this.GotFocus += new System.EventHandler(this.frmInstore_GotFocus);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInstore_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmInstore_KeyDown);
            this.pnlInput.ResumeLayout(false);
            this.pnlStringPad.ResumeLayout(false);
            this.pnlNumPad.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            this.panelForLabel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region dynamic menu
        /// <summary>
        /// Adds one checkable menu item per row of DB.getFormTable, reading the id from column 0
        /// and the name from column 1. The first row adds a separator, becomes the current FormId
        /// and starts checked. With no rows nothing is added and FormId stays 0, so Load skips
        /// InstoreFormHeadings.
        /// </summary>
        void generateDynamicMenuItems()
        {
            DataTable dtForms = DB.getFormTable();
            for (int i = 0; i < dtForms.Rows.Count; i++)
            {
                FormMenuItem formMenuItem = new FormMenuItem();
                if (i == 0)
                {
                    MenuItem menuItem = new MenuItem();
                    menuItem.Text = "-";
                    miJobs.MenuItems.Add(menuItem);
                    FormId = (int)dtForms.Rows[i][0];
                    formMenuItem.Checked = true;
                }
                formMenuItem.Text = dtForms.Rows[i][1].ToString();
                formMenuItem.FormId = (int)dtForms.Rows[i][0];
                formMenuItem.Click += new System.EventHandler(this.miForm_Click);
                miJobs.MenuItems.Add(formMenuItem);
            }
        }
        /// <summary>
        /// Menu item that carries the id of the form it selects, read back in miForm_Click.
        /// </summary>
        public class FormMenuItem : MenuItem
        {
            public int FormId;
        }
        #endregion

        /// <summary>
        /// Time of the last key in txtBarcode; txtBarcode_KeyPress clears the box when keys arrive
        /// more than a second apart.
        /// </summary>
        DateTime txtBarcodeLastWriteTime = DateTime.Now;

        #region Event handlers
        /// <summary>
        /// Builds the product table and grid style only when dtProducts is null, so later Load
        /// events keep the entered values and only rebind the grid and refresh the filters.
        /// </summary>
        private void frmInstore_Load(object sender, EventArgs e)
        {
            pnlInput.Hide();

            if (dtProducts == null)
            {
                // Past visits are read before the table exists; they feed loadAllPastData below
                // and the numeric pad's history list.
                oldDatas = DB.loadPastInstoreData(customer);

                dtProducts = new DataTable("PRODUCTS");
                DataGridTableStyle dgts = new DataGridTableStyle();
                dgts.MappingName = "PRODUCTS";
                int i = 0;
                // staticColumnCount is counted up as each static column is added, ending at six.
                staticColumnCount = 0;

                DataColumn dc = new DataColumn("PRODUCT_NAME");
                dc.DataType = System.Type.GetType("System.String");
                dc.AllowDBNull = true;
                dc.Caption = "Ürün";
                dtProducts.Columns.Add(dc);
                // dataTypes gets an entry only for columns shown in the grid (the name here and
                // the code below), which keeps its index equal to the grid column index.
                dataTypes[i++] = -1;
                staticColumnCount++;

                dc = new DataColumn("PRODUCT_ID");
                dc.DataType = System.Type.GetType("System.Int32");
                dc.AllowDBNull = true;
                dc.Caption = "";
                dtProducts.Columns.Add(dc);
                staticColumnCount++;

                dc = new DataColumn("PRODUCT_GROUP_ID");
                dc.DataType = System.Type.GetType("System.Int32");
                dc.AllowDBNull = true;
                dc.Caption = "";
                dtProducts.Columns.Add(dc);
                staticColumnCount++;

                dc = new DataColumn("IS_FOREIGN");
                dc.DataType = System.Type.GetType("System.Int32");
                dc.AllowDBNull = true;
                dc.Caption = "";
                dtProducts.Columns.Add(dc);
                staticColumnCount++;

                dc = new DataColumn("BRAND_ID");
                dc.DataType = System.Type.GetType("System.Int32");
                dc.AllowDBNull = true;
                dc.Caption = "";
                dtProducts.Columns.Add(dc);
                staticColumnCount++;

                dc = new DataColumn("PRODUCT_EXT_CODE");
                dc.DataType = System.Type.GetType("System.String");
                dc.AllowDBNull = true;
                dc.Caption = "";
                dtProducts.Columns.Add(dc);
                dataTypes[i++] = -1;
                staticColumnCount++;

                // The grid style shows the name, then the code hidden with width -1, then one
                // column per heading; the id, group, foreign flag and brand columns are in the
                // table but not in the style.
                DataGridColumnStyle dgcs = new DataGridTextBoxColumn();
                dgcs.HeaderText = "Ürün";
                dgcs.MappingName = "PRODUCT_NAME";
                dgcs.NullText = "";
                dgcs.Width = 100;
                dgts.GridColumnStyles.Add(dgcs);

                dgcs = new DataGridTextBoxColumn();
                dgcs.HeaderText = "Kod";
                dgcs.MappingName = "PRODUCT_EXT_CODE";
                dgcs.NullText = "";
                dgcs.Width = -1;
                dgts.GridColumnStyles.Add(dgcs);

                // Sum of heading widths plus 20, used below to hand the name column whatever width
                // is left over.
                int allWidth = 20;

                for (int j = 0; j < headings.Count; j++)
                {
                    clsInstoreHeading heading = (clsInstoreHeading)headings[j];
                    Type curType = System.Type.GetType("System.Int32");
                    // dataType modulo 100 picks the column type, so 101 is a decimal just as 1 is;
                    // any remainder not listed stays Int32. Remainders 3 and 4 both store strings.
                    if (heading.dataType % 100 == 1)
                    {
                        curType = System.Type.GetType("System.Double");
                    }
                    if (heading.dataType % 100 == 2)
                    {
                        curType = System.Type.GetType("System.DateTime");
                    }
                    if (heading.dataType % 100 == 3)
                    {
                        curType = System.Type.GetType("System.String");
                    }
                    if (heading.dataType % 100 == 4)
                    {
                        curType = System.Type.GetType("System.String");
                    }

                    dc = new DataColumn();
                    dc.DataType = curType;
                    dc.AllowDBNull = true;
                    dc.Caption = heading.name;
                    // The column name C plus heading id is the key that InstoreFormHeadings and
                    // loadAllPastData search for.
                    dc.ColumnName = "C" + heading.id;
                    dtProducts.Columns.Add(dc);

                    dgcs = new DataGridTextBoxColumn();
                    dgcs.HeaderText = heading.name;
                    dgcs.MappingName = dc.ColumnName;
                    dgcs.NullText = "";
                    // Only an exact type 2 gets the wider 50 pixel column; a 102 date heading gets
                    // 30.
                    if (heading.dataType == 2)
                    {
                        dgcs.Width = 50;
                    }
                    else
                    {
                        dgcs.Width = 30;
                    }
                    allWidth = allWidth + dgcs.Width;
                    dgts.GridColumnStyles.Add(dgcs);

                    dataTypes[i++] = heading.dataType;
                }

                // Example: grid width 240 and three 30 pixel headings give allWidth 110, and 240 -
                // 110 = 130 is over 100, so the name column becomes 130 wide. With more headings
                // the difference drops to 100 or less and the name keeps its 100.
                if (this.dataGrid.Width - allWidth > 100) dgts.GridColumnStyles[0].Width = this.dataGrid.Width - allWidth;

                dataGrid.TableStyles.Add(dgts);

                // Each product row supplies the six static columns in table order: name, id, group
                // id, foreign flag, brand id and external code.
                DataTable dt = DB.getInstoreProductsTable(customer);
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    dtProducts.Rows.Add(new object[] { 
                        dt.Rows[j][0], dt.Rows[j][1], dt.Rows[j][2], dt.Rows[j][3], dt.Rows[j][4], dt.Rows[j][5] });
                }

                if (Settings.LoadLastInstoreData)
                    loadAllPastData();

                // Mono gives a column hidden (-1) before the grid binds the default width, so the
                // grid binds here first and the code column is hidden again.
                dataGrid.DataSource = dtProducts;
                dgts.GridColumnStyles[1].Width = -1;
            }
            
            // Rebinding on every Load restores the grid after a filter or dialog left it unbound.
            dataGrid.DataSource = dtProducts;
            dataGrid.RowHeadersVisible = false;

            // Setting the brand data source and index can raise cbBrand_SelectedIndexChanged,
            // which clears the row filter and repopulates the groups before the calls below.
            cbBrand.DataSource = DB.getBrandTable();
            cbBrand.DisplayMember = "Name";
            cbBrand.ValueMember = "ID";

            if (cbBrand.Items.Count > 0)
            {
                cbBrand.SelectedIndex = 0;
            }

          
            updateFilter();
            populateCombo();
            // Heading visibility is set only when a form exists; otherwise every heading keeps the
            // width Load gave it.
            if (FormId != 0)
            {
                InstoreFormHeadings(FormId);
            }
            // Raises cbProductGroup_SelectedIndexChanged and so updateFilter; an empty group combo
            // throws here and that is ignored.
            try
            {
                cbProductGroup.SelectedIndex = 0;
            }
            catch { }

            txtBarcodeFocus();
            if (productGridHandler != null)
            {
                productGridHandler.Dispose();
            }

            // The product grid handler is made only for a customer with a positive id.
            if (customer != null && customer.ID > 0)
            {
                productGridHandler = new GridHandler(dataGrid, GridHandler.GridType.Instore, DB.getCustomerProdcutInfo(customer.MainID));
            }
        }

        private void rdForeign_CheckStateChanged(object sender, EventArgs e)
        {

        }

        private void rdLocal_CheckStateChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reloads the group combo for the current product type, brand and form. cbProductType
        /// index 1 asks for the reversed foreign filter and index 2 for all types. When groups
        /// exist, an all row with ID -1 is inserted at position 0 and selected, which updateFilter
        /// reads as every listed group; when none exist, the grid is unbound.
        /// </summary>
        void populateCombo()
        {
            bool reversedFilter = false;
            if (cbProductType.SelectedIndex == 1) reversedFilter = true;

            bool allTypes = false;
            if (cbProductType.SelectedIndex == 2) allTypes = true;

            int brandid = 0;
            try
            {
                // A missing or non-integer brand value leaves brandid at 0.
                brandid = (int)cbBrand.SelectedValue;
            }
            catch { }

            DataTable dt = DB.getInstoreFormProductGroupTable(customer, FormId, reversedFilter, brandid, allTypes);
            cbProductGroup.DataSource = dt;
            cbProductGroup.DisplayMember = "Name";
            cbProductGroup.ValueMember = "ID";
            if (cbProductGroup.Items.Count < 1)
            {
                dataGrid.DataSource = null;
            }
            else
            {
                // Column 0 is the id and column 1 the display name, matching the ID and Name
                // members set above.
                DataRow newRow = dt.NewRow();
                newRow[0] = -1;
                newRow[1] = Resource.Get("frmOrderGrid.allcombo");
                dt.Rows.InsertAt(newRow, 0);

                // Rebinding after the insert makes the combo list the new first row.
                cbProductGroup.DataSource = dt;
                cbProductGroup.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Repopulates the groups and, when setLastValue is true, tries to restore the group
        /// selected before; an exception while restoring is ignored and the all row chosen by
        /// populateCombo stays selected.
        /// </summary>
        void populateCombo(bool setLastValue)
        {
            object tempValue = cbProductGroup.SelectedValue;
            populateCombo();
            if (setLastValue)
            {
                try
                {
                    if (cbProductGroup.Items.Count > 0)
                    {
                        cbProductGroup.SelectedValue = tempValue;
                    }
                    else
                    {
                        cbProductGroup.SelectedValue = null;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Shows grid column 0 (the product name) of the current row, or the default caption when
        /// the grid is unbound or the current row number is outside the table's row count.
        /// </summary>
        void setProductNameLabel()
        {
            if(dataGrid.DataSource != null)
            {
                if (dataGrid.CurrentCell.RowNumber >= 0 && dataGrid.CurrentCell.RowNumber < ((DataTable)dataGrid.DataSource).Rows.Count)
			    {
                    lblNameDisplay.Text = dataGrid[dataGrid.CurrentCell.RowNumber, 0].ToString();
			    }
	            else
	            {
		            lblNameDisplay.Text = "Focus Instore";
	            }
            }
            else
            {
                lblNameDisplay.Text = "Focus Instore";
            }
        }

        /// <summary>
        /// Opens the editor for a tapped cell. With a mouse event it hit-tests, ignores anything
        /// but cells and headings whose caption starts with Ö, and stores the hit; with e null,
        /// from the navigation buttons, it reads the current cell but still requires the stored
        /// hitInfo to be a cell past column 1. The editor follows dataTypes: 2 pops the date
        /// picker, 3/103 toggles the value, 4/104 opens the string pad, others the numeric pad.
        /// Exceptions are swallowed and focus returns to the barcode box.
        /// </summary>
        private void dataGrid_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                setProductNameLabel();

                if (e != null)
                {
                    DataGrid.HitTestInfo hitTestInfo = dataGrid.HitTest(e.X, e.Y);
                    if (hitTestInfo.Type != DataGrid.HitTestType.Cell)
                        return;

                    // The table index is grid column - 2 + staticColumnCount; grid columns 0 and 1
                    // land on the brand id and code columns, whose captions are empty, so they
                    // pass this check.
                    if (dtProducts.Columns[hitTestInfo.Column - 2 + staticColumnCount].Caption.StartsWith("Ö"))
                        return;

                    this.hitInfo = hitTestInfo;
                }

                if (hitInfo.Type == DataGrid.HitTestType.Cell && hitInfo.Column > 1)
                {
                    // Unless a navigation button already moved the current cell, the visible
                    // selection is cleared and the tapped cell becomes current.
                    if (!inputpanelbuttonspressed)
                    {
                        for (int i = 0; i < dataGrid.VisibleRowCount; i++)
                            dataGrid.UnSelect(i);
                        dataGrid.Select(hitInfo.Row);
                        dataGrid.CurrentCell = new DataGridCell(hitInfo.Row, hitInfo.Column);
                    }

                    object tmp = dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber];
                    int rowNumber = dataGrid.CurrentCell.RowNumber;
                    int columnNumber = dataGrid.CurrentCell.ColumnNumber;
                    // A real tap reads the tapped cell; a call from the buttons keeps the current
                    // cell's value and position.
                    if (e != null)
                    {
                        tmp = dataGrid[hitInfo.Row, hitInfo.Column];
                        rowNumber = hitInfo.Row;
                        columnNumber = hitInfo.Column;
                    }

                    // A null cell shows 0 on the pad.
                    if (tmp == null)
                    {
                        numText.Text = "0";
                    }
                    else
                    {
                        numText.Text = tmp.ToString();
                    }

                    if (columnNumber > 0)
                    {
                        if (dataTypes[columnNumber] == 2)
                        {
                            // The flag stops pickerValueChanged from writing this preset value
                            // into the grid; an empty date starts at today plus one hour.
                            changingValue = true;
                            if (tmp is DBNull)
                            {
                                m_picker.Value = DateTime.Today.AddHours(1);
                            }
                            else
                            {
                                m_picker.Value = (DateTime)tmp;
                            }
                            changingValue = false;
                            m_picker.PopUp(e);
                        }
                        else if (dataTypes[columnNumber] == 3 || dataTypes[columnNumber] == 103)
                        {
                            object val = dataGrid[rowNumber, columnNumber];
                            // A null or 0 cell is switched on with 1.0; any other value is
                            // switched off with 0.0.
                            if (val.Equals(DBNull.Value) || val.ToString().Equals("0"))
                            {
                                dataGrid[rowNumber, columnNumber] = 1.0;
                                try
                                {
                                    // headings index is grid column - 2, so grid column 5 is the
                                    // fourth heading. When that heading has an activity type,
                                    // switching it on opens the visit's activity form prefilled
                                    // with the type and the row's brand, manufacturer, group and
                                    // product; a result other than OK disposes and clears that
                                    // form. Errors here are ignored and the cell keeps 1.0.
                                    clsInstoreHeading curHeading = (clsInstoreHeading)headings[columnNumber - 2];
                                    if (curHeading.ActivityTypeId > 0)
                                    {
                                        bool newActivityForm = VisitForm.activityForm == null;
                                        if (newActivityForm)
                                            VisitForm.activityForm = new frmInstoreActivity(DB);

                                        VisitForm.activityForm.cbType.SelectedValue = curHeading.ActivityTypeId;
                                        // Manufacturer and brand are filled only when the row has
                                        // a brand id, and the manufacturer only when the lookup
                                        // returns a positive id.
                                        if (DB.NotNull(dtProducts.DefaultView[rowNumber].Row["BRAND_ID"]))
                                        {
                                            int manId = DB.getManufacturerIdFromBrandId((int)dtProducts.DefaultView[rowNumber].Row["BRAND_ID"]);
                                            if (manId > 0)
                                                VisitForm.activityForm.cbManufacturer.SelectedValue = manId;
                                            VisitForm.activityForm.cbBrand.SelectedValue = (int)dtProducts.DefaultView[rowNumber].Row["BRAND_ID"];
                                        }

                                        VisitForm.activityForm.cbProductGroup.SelectedValue = (int)dtProducts.DefaultView[rowNumber].Row["PRODUCT_GROUP_ID"];
                                        VisitForm.activityForm.cbProduct.SelectedValue = (int)dtProducts.DefaultView[rowNumber].Row["PRODUCT_ID"];

                                        if (Common.ShowDialog(VisitForm.activityForm, newActivityForm) != DialogResult.OK)
                                        {
                                            VisitForm.activityForm.Dispose();
                                            VisitForm.activityForm = null;
                                        }
                                    }
                                }
                                catch
                                { }
                            }
                            else
                            {
                                dataGrid[rowNumber, columnNumber] = 0.0;
                            }
                        }
                        else if (dataTypes[columnNumber] == 4 || dataTypes[columnNumber] == 104)
                        {
                            // Text headings edit through the string pad, placed at the top of the
                            // grid.
                            txtString.Text = tmp.ToString();
                            ShowInputPanel(false);
                        }
                        else
                        {
                            numText.Text = tmp.ToString();
                            // The decimal point is enabled only for types 1 and 101; keys 2 to 9
                            // follow num2, which is off only for types 3 and 103.
                            num13.Enabled = dataTypes[columnNumber] == 1 || dataTypes[columnNumber] == 101;
                            num2.Enabled = dataTypes[columnNumber] != 3 && dataTypes[columnNumber] != 103;
                            num3.Enabled = num2.Enabled;
                            num4.Enabled = num2.Enabled;
                            num5.Enabled = num2.Enabled;
                            num6.Enabled = num2.Enabled;
                            num7.Enabled = num2.Enabled;
                            num8.Enabled = num2.Enabled;
                            num9.Enabled = num2.Enabled;

                            int productId = 0;
                            // Column 1 of the view row is PRODUCT_ID; the view row index matches
                            // the grid row because the grid shows dtProducts' default view.
                            productId = (int)dtProducts.DefaultView[rowNumber].Row[1];
                            FillOldDataList(productId, columnNumber);
                            ShowInputPanel(true);
                        }
                    }
                }
            }
            catch
            {
            }
            inputpanelbuttonspressed = false;
            txtBarcodeFocus();
        }

        /// <summary>
        /// Clears and focuses the barcode box after each action so scanned or typed codes land
        /// there. On hosts whose name starts with CS40 it also recreates the scanner reader each
        /// time it runs.
        /// </summary>
        void txtBarcodeFocus()
        {
            txtBarcode.Text = "";
            txtBarcode.Focus();
            string val = GetDeviceName();
            if (val.StartsWith("CS40"))
            {
                TextBox_InitScanner();
            }
        }

        /// <summary>
        /// Same as txtBarcodeFocus, but first drops any row filter, barcode or group alike, so
        /// every product shows until updateFilter runs again.
        /// </summary>
        void txtBarcodeFocusAndClearFilter()
        {
            if (dtProducts != null && dtProducts.DefaultView != null)
            {
                if (dtProducts.DefaultView.RowFilter != null)
                {
                    dtProducts.DefaultView.RowFilter = "";
                    dataGrid.Invalidate();
				}
			}

            txtBarcode.Text = "";
            txtBarcode.Focus();
            string val = GetDeviceName();
            if (val.StartsWith("CS40"))
            {
                TextBox_InitScanner();
            }
        }

        /// <summary>
        /// Shows one pad and disables the grid until an OK button re-enables it. Both pads sit at
        /// the same spot inside pnlInput, with 22 pixels added for the header and borders. Example:
        /// grid top 42 and height 226 with the 130 pixel numeric pad give a 152 pixel panel at top
        /// 42 + 226 - 152 - 3 = 113, aligned to the grid bottom; the string pad's 101 pixel panel
        /// goes to top 45.
        /// </summary>
        void ShowInputPanel(bool numeric)
        {
            pnlStringPad.Top = pnlNumPad.Top;
            pnlStringPad.Left = pnlNumPad.Left;

            if (numeric)
            {
                pnlStringPad.Visible = false;
                pnlNumPad.Visible = true;
                pnlInput.Height = pnlNumPad.Height + 22;
                pnlInput.Top = dataGrid.Top + dataGrid.Height - pnlInput.Height - 3;
            }
            else
            {
                pnlStringPad.Visible = true;
                pnlNumPad.Visible = false;
                pnlInput.Height = pnlStringPad.Height + 22;
                pnlInput.Top = dataGrid.Top + 3;
            }

            pnlInput.Show();
            dataGrid.Enabled = false;

            if (!numeric)
            {
                // Focusing the text box raises txtString_GotFocus, which opens the soft keyboard.
                txtString.Focus();
            }
        }
        /// <summary>
        /// Fills the numeric pad's history list with the entry at position column of this product's
        /// row in each past visit, one item per visit that has the product; rows too short for that
        /// position add nothing. An exception from a malformed entry skips the rest of that visit.
        /// </summary>
        void FillOldDataList(int productId, int column)
        {
            string sProductId = productId.ToString();
            listBox.Items.Clear();
            try
            {
                for (int i = 0; i < oldDatas.Count; i++)
                {
                    ArrayList lstProducts = (ArrayList)oldDatas[i];
                    try
                    {
                        for (int j = 0; j < lstProducts.Count; j++)
                        {
                            String[] sReturnInstoredatas = (String[])lstProducts[j];
                            if (sReturnInstoredatas[0].Equals(sProductId))
                            {
                                if (column >= sReturnInstoredatas.Length)
                                {
                                    break;
                                }
                                listBox.Items.Add(sReturnInstoredatas[column]);
                                break;
                            }
                        }
                    }
                    catch { }
                }
            }
			catch { }

        }


        /// <summary>
        /// Any exception from the filter rebuild on a group change is ignored.
        /// </summary>
        private void cbProductGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                updateFilter();
            }
            catch
            {
            }
        }

        private void contextMenu1_Popup(object sender, EventArgs e)
        {

        }
        #endregion

        #region Numpad
        /// <summary>
        /// Appends a key to the pad text and strips leading zeros unless the text starts with 0
        /// followed by a point. Example: 0 then 5 gives 05, shown as 5; 0 then the point gives 0.
        /// unchanged; 0 then 0 gives 00, stripped to empty.
        /// </summary>
        void Send(string s)
        {
            try
            {
                s = numText.Text += s;
                //remove leading [0]'s
                while (s.Length > 0 && (s.StartsWith("0") && !s.StartsWith("0.")))
                    s = s.Remove(0, 1);

                numText.Text = s;
            }
            catch
            { }
        }

        private void num1_Click(object sender, EventArgs e)
        {
            Send("1");
        }

        private void num2_Click(object sender, EventArgs e)
        {
            Send("2");
        }

        private void num3_Click(object sender, EventArgs e)
        {
            Send("3");
        }

        private void num4_Click(object sender, EventArgs e)
        {
            Send("4");
        }

        private void num5_Click(object sender, EventArgs e)
        {
            Send("5");
        }

        private void num6_Click(object sender, EventArgs e)
        {
            Send("6");
        }

        private void num7_Click(object sender, EventArgs e)
        {
            Send("7");

        }

        private void num8_Click(object sender, EventArgs e)
        {
            Send("8");

        }

        private void num9_Click(object sender, EventArgs e)
        {
            Send("9");

        }

        /// <summary>
        /// num11 is the pad's 0 key.
        /// </summary>
        private void num11_Click(object sender, EventArgs e)
        {
            Send("0");

        }

        /// <summary>
        /// Numeric OK: hides the pad and commits numText to the current cell. The price and zero
        /// checks find the heading whose name equals the column caption. A parse failure or thrown
        /// exception skips the write and falls through to re-enabling the grid. The navigation
        /// buttons call this with btnBelow as sender to commit before moving.
        /// </summary>
        private void num10_Click(object sender, EventArgs e)
        {
            String[] tempPath = Settings.PictureFolders;
            
            pnlInput.Hide();
            if (hitInfo != null)
            {
                try
                {
                    // Columns 0 and below are not written; the grid is re-enabled and the method
                    // returns early.
                    if (dataGrid.CurrentCell.ColumnNumber < 1 && !dataGrid.Enabled)
                    {
                        dataGrid.Enabled = true;
                        return;
                    }
						
						numText.Text = Common.FixDecimal(numText.Text);
			
						// Parsing happens before the checks, so non-numeric text ends here in the
						// catch without a write.
						double val = double.Parse(numText.Text);


                    // getPrice is scaled by 0.000001 and rounded to five places, and an entry more
                    // than a quarter away from that is refused. Example: stored 12500000 gives
                    // 12.5 and a limit of 3.125, so 16 (off by 3.5) is refused and 15 is kept. A
                    // refused entry returns before the write when the grid is disabled.
                    if (Settings.InstorePriceCheck)
                    {
                        int productColNumber = dataGrid.CurrentCell.ColumnNumber;
                        productColNumber = productColNumber - 2;
                        string headingName = dtProducts.Columns[productColNumber + staticColumnCount].Caption;
                        clsInstoreHeading productHeading = null;
                        foreach (clsInstoreHeading head in headings)
                        {
                            if (head.name.Equals(headingName))
                            {
                                productHeading = head;
                                break;
                            }
                        }

                        if (productHeading.InstoreDataFieldId == 1)
                        {
                            DataView dv = dtProducts.DefaultView;
                            int productId = Convert.ToInt32(dv[dataGrid.CurrentCell.RowNumber][1]);
                            double priceVal = Common.Round(Convert.ToInt64(DB.getPrice(productId)) * 0.000001, 5);
                            if (Math.Abs(val - priceVal) > priceVal / 4.0)
                            {
                                MessageBox.Show(Resource.Get("priceexceeds"));
                                if (!dataGrid.Enabled)
                                {
                                    dataGrid.Enabled = true;
                                    return;
                                }
                            }
                        }
                    }

                    if (!Settings.AllowEnterZeroPriceOnInstore)
                    {
                        int productColNumber = dataGrid.CurrentCell.ColumnNumber;
                        productColNumber = productColNumber - 2;
                        string headingName = dtProducts.Columns[productColNumber + staticColumnCount].Caption;
                        clsInstoreHeading productHeading = null;
                        foreach (clsInstoreHeading head in headings)
                        {
                            if (head.name.Equals(headingName))
                            {
                                productHeading = head;
                                break;
                            }
                        }

                        // For headings of exactly type 1, a value of 0 or below shows a message
                        // and the throw skips the write.
                        if (productHeading.dataType == 1 && val <= 0)
                        {
                            MessageBox.Show("Fiyat 0 olamaz.");
                            throw new Exception();
                        }
                    }

                    // Negative values are not written.
                    if (val >= 0)
                    {
						// Types above 99 write the value to that column in every row of the table,
						// including rows hidden by the filter.
						if (dataTypes[dataGrid.CurrentCell.ColumnNumber] > 99)
			            {
				            for (int i = 0; i < dtProducts.DefaultView.Table.Rows.Count; i++)
				            {
					            dtProducts.Rows[i][dataGrid.CurrentCell.ColumnNumber - 2 + staticColumnCount] = val;
				            }
			            }
			            else
			            {
                            // Columns index + 4 is the same table column as grid column - 2 +
                            // staticColumnCount while there are six static columns, so this reads
                            // the current heading's caption. When that caption is Skt and 0 is
                            // entered, the next grid column is cleared.
                            if(((DataTable)dataGrid.DataSource).Columns[dataGrid.CurrentCell.ColumnNumber + 4].Caption.Equals("Skt") && val == 0)
                            {
                                dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber + 1] = DBNull.Value;
                            }
				            dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = val;
			            }
                    }
                }
                catch
                {
                }
            }
            inputpanelbuttonspressed = false;
            dataGrid.Enabled = true;
            txtBarcodeFocus();
        }

        /// <summary>
        /// Only one decimal point is accepted in the pad text.
        /// </summary>
        private void num13_Click(object sender, EventArgs e)
        {
            if (numText.Text.IndexOf(".") < 0)
                Send(".");
        }

        /// <summary>
        /// Deletes the last character; an empty result becomes 0, so 7 followed by C shows 0.
        /// Removing from an empty string throws and is ignored.
        /// </summary>
        private void num12_Click(object sender, EventArgs e)
        {
            try
            {
                numText.Text = numText.Text.Remove(numText.Text.Length - 1, 1);
                if (numText.Text == "")
                {
                    numText.Text = "0";
                }
            }
            catch { }
        }

        /// <summary>
        /// Picking a past value copies it into the pad text, ready for OK.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                numText.Text = (string)listBox.Items[listBox.SelectedIndex];
            }
            catch { }
        }
        #endregion

        #region DTP picker
        /// <summary>
        /// Writes the picked date into the current cell unless the change came from code setting up
        /// the picker.
        /// </summary>
        private void pickerValueChanged(object sender, EventArgs e)
        {
            if (!changingValue)
                dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = m_picker.Value;
        }
        #endregion

        #region DataGrid

        /// <summary>
        /// Digits typed on the hardware keypad into the current cell, reset when the cell, filter
        /// or activation changes.
        /// </summary>
        string cellText = "";


        /// <summary>
        /// Common.SendNumLock is sent both when the grid gains and when it loses focus.
        /// </summary>
        void dataGrid_GotFocus(object sender, EventArgs e)
        {
            Common.SendNumLock();
        }

        void dataGrid_LostFocus(object sender, EventArgs e)
        {
            Common.SendNumLock();
        }

        /// <summary>
        /// Lets hardware keys edit the current cell without the pad. Key data 48 to 57 (digit keys
        /// without modifiers) toggle type 3/103 cells or append the digit to cellText; Delete or
        /// Back clears the cell; any other key adds the culture's decimal separator, or cuts
        /// cellText just after one already there. The text is parsed and written each time, so 1,
        /// 2, another key, 5 writes 12 and then 12.5. A parse failure writes 0 and resets cellText.
        /// </summary>
        void dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            txtBarcodeFocus();
            if (dataGrid.CurrentCell.ColumnNumber > 0) // no editing at number assignment
            {
                if ((int)e.KeyData >= 48 && (int)e.KeyData <= 57) // numeric
                {
                    if (dataTypes[dataGrid.CurrentCell.ColumnNumber] == 3 || dataTypes[dataGrid.CurrentCell.ColumnNumber] == 103)
                    {
                        // boolean types
                        object val = dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber];
                        if (val.Equals(DBNull.Value) || val.ToString().Equals("0"))
                        {
                            dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = 1.0;
                        }
                        else
                        {
                            dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = 0.0;
                        }
                        return;
                    }
                    else
                    {
                        cellText += Convert.ToChar(e.KeyValue).ToString();
                    }
                }
                else
                {
                    if (e.KeyData == Keys.Delete || e.KeyData == Keys.Back) // remove numbers
                    {
                        cellText = "";
                        dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = DBNull.Value;
                        return;
                    }
                    else
                    {
                        int i = cellText.IndexOf(Common.culture.NumberFormat.NumberDecimalSeparator);
                        if (i >= 0)
                        {
                            cellText = cellText.Substring(0, i + 1);
                        }
                        else
                        {
                            if (cellText.Length > 0)
                                cellText += Common.culture.NumberFormat.NumberDecimalSeparator;
                        }
                    }
                }

                if (cellText != null && cellText.Length > 0)
                {
                    string val = Common.FixDecimal(cellText);

                    double cellValue = 0;
                    try { cellValue = double.Parse(val); }
                    catch { cellText = ""; }
                    dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = cellValue;
                }
            }

            txtBarcodeFocus();
        }

        /// <summary>
        /// Keeps the whole current row selected and the name label in step; outside column 0 it
        /// also restarts cellText so typing begins a new number, and returns focus to the barcode
        /// box.
        /// </summary>
        void dataGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            dataGrid.Select(dataGrid.CurrentCell.RowNumber);
            setProductNameLabel();
            if (dataGrid.CurrentCell.ColumnNumber < 1)
                return;

            cellText = "";

            txtBarcodeFocus();
        }

        #endregion

        #region File menu

        /// <summary>
        /// Unbinds the grid and forces a garbage collection before opening the activity dialog,
        /// then restores the same data source. A result other than OK disposes the form; the catch
        /// keeps an error from skipping the rebinding.
        /// </summary>
        private void miActivity_Click(object sender, EventArgs e)
        {
            object saveDataSource = dataGrid.DataSource;
            dataGrid.DataSource = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            try
            {
                bool newActivityForm = activityForm == null;
                if (activityForm == null)
                    activityForm = new frmInstoreActivity(DB);

                if (Common.ShowDialog(activityForm, newActivityForm) != DialogResult.OK)
                {
                    activityForm.Dispose();
                    activityForm = null;
                }
            }
            catch { }
            dataGrid.DataSource = saveDataSource;

            txtBarcodeFocusAndClearFilter();
        }

        /// <summary>
        /// A result other than OK drops the reference without disposing the form.
        /// </summary>
        private void miProblem_Click(object sender, EventArgs e)
        {
            bool newProblemForm = problemForm == null;
            if (problemForm == null)
                problemForm = new frmProblem(DB);

            if (Common.ShowDialog(problemForm, newProblemForm) != DialogResult.OK)
            {
                problemForm = null;
            }

            txtBarcodeFocusAndClearFilter();
        }

        private void miTask_Click(object sender, EventArgs e)
        {
            bool newTaskForm = taskForm == null;
            if (taskForm == null)
                taskForm = new frmTask(DB, customer);

            if (Common.ShowDialog(taskForm, newTaskForm) != DialogResult.OK)
            {
                taskForm = null;
            }

            txtBarcodeFocusAndClearFilter();
        }

        /// <summary>
        /// The checklist form is built with the customer's group id as a string.
        /// </summary>
        private void miCheckList_Click(object sender, EventArgs e)
        {
            if (checkListForm == null)
                checkListForm = new frmCheckList(DB, customer.GroupID.ToString());
            if (Common.ShowDialog(checkListForm) != DialogResult.OK)
            {
                checkListForm = null;
            }
            txtBarcodeFocusAndClearFilter();
        }

        /// <summary>
        /// Checks every form's rules for this customer before closing with OK. A rule applies once
        /// now is past its notification date: it counts the products in scope and those filled
        /// since the check date, then either blocks saving (past the allow-exit date) or records a
        /// shortfall. The first rule with a shortfall ends that form's rule loop. Shortfalls from
        /// all forms are joined into one question, and answering No keeps the form open.
        /// </summary>
        private void miSave_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            DataTable dtForms = DB.getFormTable();
            string censor = "";

            foreach (DataRow dr in dtForms.Rows)
            {
                int formId = (int)dr["ID"];
                string formName = dr["NAME"].ToString();
                int emptyProductCount = 0;

                DataTable dtRules = DB.GetInstoreRules(formId, customer);
                if (dtRules.Rows.Count > 0)
                {
                    foreach (DataRow drRules in dtRules.Rows)
                    {
                        // Start of the period whose entries count. It stays MaxValue when type or
                        // duration is null, which also keeps the rule from applying below.
                        DateTime checkDateFirstFilter = DateTime.MaxValue;

                        if (drRules["CheckDateType"] != DBNull.Value && drRules["CheckDateDuration"] != DBNull.Value)
                        {
                            // Type 1 counts days: duration 0 is today at midnight, n is now plus n
                            // days.
                            if ((int)drRules["CheckDateType"] == 1)
                            {
                                if ((int)drRules["CheckDateDuration"] == 0)
                                {
                                    checkDateFirstFilter = DateTime.Today;
                                }
                                else
                                {
                                    checkDateFirstFilter = DateTime.Now.AddDays((int)drRules["CheckDateDuration"]);
                                }
                            }
                            else if ((int)drRules["CheckDateType"] == 2)
                            {
                                if ((int)drRules["CheckDateDuration"] == 0)
                                {
                                    // Weekly rule with duration 0: go back to this week's Monday.
                                    // A Monday stays, and a Sunday goes back six days.
                                    if ((int)DateTime.Now.DayOfWeek > 1)
                                    {
                                        checkDateFirstFilter = DateTime.Now.AddDays(-((int)DateTime.Now.DayOfWeek - 1));
                                    }
                                    else
                                    {
                                        checkDateFirstFilter = DateTime.Now.AddDays((int)DateTime.Now.DayOfWeek == 0 ? -6 : 0);
                                    }
                                }
                                else
                                {
                                    // Weeks: now plus 7 * n days, moved back to that week's
                                    // Monday; a result on a Sunday (DayOfWeek 0) is left as is.
                                    checkDateFirstFilter = DateTime.Now.AddDays(7 * (int)drRules["CheckDateDuration"]);
                                    if ((int)checkDateFirstFilter.DayOfWeek > 1)
                                    {
                                        checkDateFirstFilter = checkDateFirstFilter.AddDays(-((int)checkDateFirstFilter.DayOfWeek - 1));
                                    }
                                }
                            }
                            else if ((int)drRules["CheckDateType"] == 3)
                            {
                                // Type 3 counts months: 0 gives the first of this month (on the
                                // 17th, minus 16 days); otherwise now plus n months.
                                if ((int)drRules["CheckDateDuration"] == 0)
                                {
                                    checkDateFirstFilter = DateTime.Now.Date.AddDays(-(DateTime.Now.Date.Day - 1));
                                }
                                else
                                {
                                    checkDateFirstFilter = DateTime.Now.AddMonths((int)drRules["CheckDateDuration"]);
                                }
                            }
                        }

                        // Rules without notification settings keep MaxValue and never pass the
                        // date test below.
                        DateTime notificationDate = DateTime.MaxValue;
                        if (drRules["NotificationDateType"] != DBNull.Value && drRules["NotificationDateDurationOmit"] != DBNull.Value)
                        {
                            if ((int)drRules["NotificationDateType"] == 1)
                            {
                                notificationDate = checkDateFirstFilter.AddDays((int)drRules["NotificationDateDurationOmit"]);
                            }
                            else if ((int)drRules["NotificationDateType"] == 2)
                            {
                                notificationDate = checkDateFirstFilter.AddDays(7 * (int)drRules["NotificationDateDurationOmit"]);
                                if ((int)notificationDate.DayOfWeek > 1)
                                {
                                    notificationDate = notificationDate.AddDays(-((int)notificationDate.DayOfWeek - 1));
                                }
                            }
                            else if ((int)drRules["NotificationDateType"] == 3)
                            {
                                // Months are added to the check date and the result moves back to
                                // the 1st; a check date of 15 March plus 1 gives 1 April.
                                notificationDate = checkDateFirstFilter.AddMonths((int)drRules["NotificationDateDurationOmit"]);
                                notificationDate = notificationDate.AddDays(-(notificationDate.Day - 1));
                            }
                        }

                        // After this date a shortfall blocks saving instead of only warning; left
                        // at MaxValue when unset, so such rules only warn.
                        DateTime allowExitDate = DateTime.MaxValue;
                        if (drRules["AllowExitDateType"] != DBNull.Value && drRules["AllowExitDateDuration"] != DBNull.Value)
                        {
                            if ((int)drRules["AllowExitDateType"] == 1)
                            {
                                allowExitDate = checkDateFirstFilter.AddDays((int)drRules["AllowExitDateDuration"]);
                            }
                            else if ((int)drRules["AllowExitDateType"] == 2)
                            {
                                allowExitDate = checkDateFirstFilter.AddDays(7 * (int)drRules["AllowExitDateDuration"]);
                                if ((int)allowExitDate.DayOfWeek > 1)
                                {
                                    allowExitDate = allowExitDate.AddDays(-((int)allowExitDate.DayOfWeek - 1));
                                }
                            }
                            else if ((int)drRules["AllowExitDateType"] == 3)
                            {
                                allowExitDate = checkDateFirstFilter.AddMonths((int)drRules["AllowExitDateDuration"]);
                                allowExitDate = allowExitDate.AddDays(-(allowExitDate.Day - 1));
                            }
                        }

                        if (DateTime.Now > notificationDate && checkDateFirstFilter != DateTime.MaxValue)
                        {
                            // ProductIn and ProductGroupIn are lists split on |; entries that are
                            // empty or not integers are dropped and the rest joined with commas,
                            // so 12||x|15 becomes 12,15.
                            string ProductIdsParam = (drRules["ProductIn"] != DBNull.Value) ? (string)drRules["ProductIn"] : "";
                            string ProductGroupIdsParam = (drRules["ProductGroupIn"] != DBNull.Value) ? (string)drRules["ProductGroupIn"] : "";

                            string[] ProductIdsArray = null;
                            string[] ProductGroupIdsArray = null;

                            if (!string.IsNullOrEmpty(ProductIdsParam))
                            {
                                ProductIdsArray = ProductIdsParam.Split('|');
                            }

                            if (!string.IsNullOrEmpty(ProductGroupIdsParam))
                            {
                                ProductGroupIdsArray = ProductGroupIdsParam.Split('|');
                            }

                            string ProductIdsParam2 = "";
                            string ProductGroupIdsParam2 = "";

                            if (ProductIdsArray != null)
                            {
                                foreach (string str in ProductIdsArray)
                                {
                                    int idValue;
                                    if (!string.IsNullOrEmpty(str) && int.TryParse(str, out idValue))
                                    {
                                        ProductIdsParam2 += idValue + ",";
                                    }
                                }
                                ProductIdsParam2 = ProductIdsParam2.TrimEnd(',');
                            }

                            if (ProductGroupIdsArray != null)
                            {
                                foreach (string str in ProductGroupIdsArray)
                                {
                                    int idValue;
                                    if (!string.IsNullOrEmpty(str) && int.TryParse(str, out idValue))
                                    {
                                        ProductGroupIdsParam2 += idValue + ",";
                                    }
                                }
                                ProductGroupIdsParam2 = ProductGroupIdsParam2.TrimEnd(',');
                            }

                            // Products in scope: listed products found in tblProduct plus products
                            // of the listed groups that are not themselves listed. An empty list
                            // is replaced by IN (0) in each query.
                            object ProductTotalCountObj = DB.ExecuteScalar("SELECT COUNT(*) FROM tblProduct WHERE ID IN (" + (!string.IsNullOrEmpty(ProductIdsParam2) ? ProductIdsParam2 : "0") + ")");

                            DataTable productGroupTempDt = DB.getDataTable("SELECT ID FROM tblProduct WHERE GroupID IN (" + (!string.IsNullOrEmpty(ProductGroupIdsParam2) ? ProductGroupIdsParam2 : "0") + ")");
                            DataRow[] productGroupRows = productGroupTempDt.Select("ID NOT IN(" + (!string.IsNullOrEmpty(ProductIdsParam2) ? ProductIdsParam2 : "0") + ")");

                            string notIdProductIdList = "";

                            int ProductTotalCount = 0;
                            if (ProductTotalCountObj != null)
                            {
                                ProductTotalCount += (int)ProductTotalCountObj;
                            }

                            if (productGroupRows.Length > 0)
                            {
                                ProductTotalCount += productGroupRows.Length;
                                foreach (DataRow dr2 in productGroupRows)
                                {
                                    notIdProductIdList += dr2["ID"].ToString() + ",";
                                }
                                notIdProductIdList = notIdProductIdList.TrimEnd(',');
                            }

                            // With neither list given, every product in dtProducts is in scope.
                            if (string.IsNullOrEmpty(ProductIdsParam2) && string.IsNullOrEmpty(ProductGroupIdsParam2))
                            {
                                ProductTotalCount = dtProducts.Rows.Count;
                            }

                            if (ProductTotalCount > 0)
                            {
                                // Details recorded since the check date for the rule's heading.
                                DataTable dtInstoreDetails = DB.getInstoreDetails(
                                     checkDateFirstFilter,
                                     customer.MainID,
                                     DB.GetHeadingID(formId, (int)drRules["InstoreFormHeadingID"]),
                                     ProductIdsParam2,
                                     ProductGroupIdsParam2);

                                // Filled rows: those for listed products, or every returned row
                                // when no product list is given.
                                DataRow[] instoreRows = dtInstoreDetails.Select(!string.IsNullOrEmpty(ProductIdsParam2) ? ("ProductID IN (" + ProductIdsParam2 + ")") : "ProductID NOT IN (0)");

                                // productGroupTempDt is refilled with only the group products
                                // outside the product list, then narrowed to those with no filled
                                // row.
                                productGroupTempDt.Clear();
                                foreach (DataRow dr2 in productGroupRows)
                                {
                                    DataRow dr3 = productGroupTempDt.NewRow();
                                    dr3["ID"] = dr2["ID"];
                                    productGroupTempDt.Rows.Add(dr3);
                                }

                                string notFilledProductIdList = "";
                                foreach (DataRow dr2 in instoreRows)
                                {
                                    notFilledProductIdList += dr2["ProductId"].ToString() + ",";
                                }
                                notFilledProductIdList = notFilledProductIdList.TrimEnd(',');

                                productGroupRows = productGroupTempDt.Select("ID NOT IN (" + (!string.IsNullOrEmpty(notFilledProductIdList) ? notFilledProductIdList : "0") + ")");

                                // When no group product is left unfilled, the candidates fall back
                                // to every product in dtProducts, limited to the product list when
                                // one exists.
                                if (productGroupRows.Length == 0)
                                {
                                    productGroupTempDt.Clear();
                                    foreach (DataRow dr2 in dtProducts.Rows)
                                    {
                                        DataRow dr3 = productGroupTempDt.NewRow();
                                        dr3["ID"] = dr2["PRODUCT_ID"];
                                        productGroupTempDt.Rows.Add(dr3);
                                    }

                                    if (string.IsNullOrEmpty(ProductIdsParam2))
                                    {
                                        productGroupRows = productGroupTempDt.Select();
                                    }
                                    else
                                    {
                                        productGroupRows = productGroupTempDt.Select("ID IN (" + ProductIdsParam2 + ")");
                                    }
                                }

                                DataTable productGroupTempDtCopy = productGroupTempDt.Copy();

                                // When any products are filled, the candidates are copied into the
                                // copy table and filtered once more to drop the filled ones.
                                if (!string.IsNullOrEmpty(notFilledProductIdList))
                                {
                                    productGroupTempDtCopy.Clear();

                                    foreach (DataRow dr2 in productGroupRows)
                                    {
                                        DataRow dr3 = productGroupTempDtCopy.NewRow();
                                        dr3["ID"] = dr2["ID"];
                                        productGroupTempDtCopy.Rows.Add(dr3);
                                    }

                                    productGroupRows = productGroupTempDtCopy.Select("ID NOT IN (" + (!string.IsNullOrEmpty(notFilledProductIdList) ? notFilledProductIdList : "0") + ")");
                                }

                                // With a notification count, a fill count below
                                // ValidationProductCount is a shortfall of the difference;
                                // otherwise, if unfilled products reach the notification count,
                                // candidates whose cell under the rule's heading is empty in
                                // dtProducts are the shortfall. Example: 10 in scope and 6 filled
                                // with a count of 3 gives 4, which reaches 3, so empty cells are
                                // counted.
                                if (drRules["NotificationProductCountOmit"] != DBNull.Value)
                                {
                                    if (drRules["ValidationProductCount"] != DBNull.Value && instoreRows.Length < (int)drRules["ValidationProductCount"])
                                    {
                                        if (drRules["AllowExitDateType"] != DBNull.Value && drRules["AllowExitDateDuration"] != DBNull.Value && DateTime.Now > allowExitDate)
                                        {
                                            Cursor.Current = Cursors.Default;
                                            MessageBox.Show(((int)drRules["ValidationProductCount"] - instoreRows.Length) + " üründe bilgi toplanmamış.");
                                            return;
                                        }
                                        emptyProductCount = (int)drRules["ValidationProductCount"] - instoreRows.Length;
                                        break;
                                    }
                                    else if (ProductTotalCount - instoreRows.Length >= (int)drRules["NotificationProductCountOmit"])
                                    {
                                        // The heading's column is found by caption; candidates
                                        // missing from dtProducts are not counted.
                                        string headingName = DB.GetHeadingName(formId, (int)drRules["InstoreFormHeadingID"]);
                                        string headingColumnName = "";
                                        foreach (DataColumn dc in dtProducts.Columns)
                                        {
                                            if (dc.Caption.Equals(headingName))
                                            {
                                                headingColumnName = dc.ColumnName;
                                                break;
                                            }
                                        }

                                        List<DataRow> notInstoredProducts2 = new List<DataRow>();
                                        foreach (DataRow dr2 in productGroupRows)
                                        {
                                            DataRow[] trs = this.dtProducts.Select("PRODUCT_ID = " + dr2["ID"].ToString());
                                            if (trs.Length > 0 && trs[0][headingColumnName] == DBNull.Value)
                                            {
                                                notInstoredProducts2.Add(dr2);
                                            }
                                        }

                                        if (notInstoredProducts2.Count > 0)
                                        {
                                            if (drRules["AllowExitDateType"] != DBNull.Value && drRules["AllowExitDateDuration"] != DBNull.Value && DateTime.Now > allowExitDate)
                                            {
                                                Cursor.Current = Cursors.Default;
                                                MessageBox.Show(notInstoredProducts2.Count + " üründe bilgi toplanmamış.");
                                                return;
                                            }
                                            emptyProductCount = notInstoredProducts2.Count;
                                            break;
                                        }
                                    }
                                }
                                else if (drRules["ValidationProductCount"] != DBNull.Value && instoreRows.Length < (int)drRules["ValidationProductCount"])
                                {
                                    if (drRules["AllowExitDateType"] != DBNull.Value && drRules["AllowExitDateDuration"] != DBNull.Value && DateTime.Now > allowExitDate)
                                    {
                                        Cursor.Current = Cursors.Default;
                                        MessageBox.Show(((int)drRules["ValidationProductCount"] - instoreRows.Length) + " üründe bilgi toplanmamış.");
                                        return;
                                    }
                                    emptyProductCount = (int)drRules["ValidationProductCount"] - instoreRows.Length;
                                    break;
                                }
                                else if (ProductTotalCount - instoreRows.Length > 0)
                                {
                                    string headingName = DB.GetHeadingName(formId, (int)drRules["InstoreFormHeadingID"]);
                                    string headingColumnName = "";
                                    foreach (DataColumn dc in dtProducts.Columns)
                                    {
                                        if (dc.Caption.Equals(headingName))
                                        {
                                            headingColumnName = dc.ColumnName;
                                            break;
                                        }
                                    }

                                    List<DataRow> notInstoredProducts2 = new List<DataRow>();
                                    foreach (DataRow dr2 in productGroupRows)
                                    {
                                        DataRow[] trs = this.dtProducts.Select("PRODUCT_ID = " + dr2["ID"].ToString());
                                        if (trs.Length > 0 && trs[0][headingColumnName] == DBNull.Value)
                                        {
                                            notInstoredProducts2.Add(dr2);
                                        }
                                    }

                                    if (notInstoredProducts2.Count > 0)
                                    {
                                        if (drRules["AllowExitDateType"] != DBNull.Value && drRules["AllowExitDateDuration"] != DBNull.Value && DateTime.Now > allowExitDate)
                                        {
                                            Cursor.Current = Cursors.Default;
                                            MessageBox.Show(notInstoredProducts2.Count + " üründe " + headingName + " bilgisi toplanmamış.");
                                            return;
                                        }
                                        emptyProductCount = notInstoredProducts2.Count;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Each form adds a sentence naming it and its shortfall count.
                if (emptyProductCount > 0)
                {
                    censor += " " + formName + " formunda " + emptyProductCount + " üründe bilgi toplanmamış.";
                }
            }

            if (!string.IsNullOrEmpty(censor))
            {
                Cursor.Current = Cursors.Default;
                if (MessageBox.Show(censor + " Çıkmak istediğinizden emin misinz ?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    return;
                }
            }
            Cursor.Current = Cursors.Default;
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancel closes the form, but frmInstore_Closing asks first and can keep it open.
        /// </summary>
        private void miDiscard_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clears grid columns 1 to the last of the current row, code column included, then drops
        /// the row filter and rebuilds the groups and filter while keeping the selected group.
        /// </summary>
        private void miDeleteRow_Click(object sender, EventArgs e)
        {
            if (dataGrid.DataSource == null)
                return;

            if (dataGrid.CurrentCell.RowNumber >= 0 && dataGrid.CurrentCell.RowNumber < ((DataTable)dataGrid.DataSource).Rows.Count)
            {
                for (int i = 1; i < dataGrid.TableStyles[0].GridColumnStyles.Count; i++)
                {
                    dataGrid[dataGrid.CurrentCell.RowNumber, i] = DBNull.Value;
                }
            }

            txtBarcodeFocusAndClearFilter();
            populateCombo(true);
            updateFilter();
        }

        /// <summary>
        /// Clears every heading column in every table row, filtered or not; grid column j maps to
        /// table column j - 2 + staticColumnCount, so the static columns stay. Errors stop the loop
        /// and are ignored.
        /// </summary>
        private void miDeleteGroup_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < dtProducts.DefaultView.Table.Rows.Count; i++)
                {
                    for (int j = 2; j < dataGrid.TableStyles[0].GridColumnStyles.Count; j++)
                    {
                        dtProducts.Rows[i][j - 2 + staticColumnCount] = DBNull.Value;
                    }
                }
            }
            catch { }

            txtBarcodeFocusAndClearFilter();
            populateCombo(true);
            updateFilter();
        }

        private void miLoadPastData_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            loadAllPastData();
            Cursor.Current = Cursors.Default;
            txtBarcodeFocusAndClearFilter();
            populateCombo();
            updateFilter();
        }

        /// <summary>
        /// Copies the latest past visit into dtProducts. It first maps each heading of the current
        /// form that is in the grid style to its table column; those columns load only when
        /// DB.getInstoreFormHeadingLoadPreviousDataValue returns above 0, while headings outside
        /// the form load. Element k of a past row goes to table column staticColumnCount - 1 + k,
        /// typed by dataTypes[k + 1]: with six static columns, element 1 fills column 6, the first
        /// heading, typed by dataTypes[2].
        /// </summary>
        void loadAllPastData()
        {
            try
            {
                Dictionary<int, int> InstoreFormHeadingDict = new Dictionary<int, int>();
                for (int j = 0; j < headings.Count; j++)
                {
                    clsInstoreHeading heading = (clsInstoreHeading)headings[j];
                    if (DB.getInstoreFormHeadingIds(FormId).Contains(heading.id))
                    {
                        for (int i = 0; i < dataGrid.TableStyles[0].GridColumnStyles.Count; i++)
                        {
							if (dataGrid.TableStyles[0].GridColumnStyles[i].MappingName.Equals("C" + heading.id))
							{
                                for (int u = 0; u < dtProducts.Columns.Count; u++)
                                {
                                    if (dtProducts.Columns[u].ColumnName.Equals("C" + heading.id))
                                    {
                                        InstoreFormHeadingDict.Add(heading.id, u);
                                    }
                                }
                            }
                        }
                    }
                }
                // With no past visits only the mapping is built.
                if (oldDatas == null || oldDatas.Count == 0)
                    return;

                ArrayList lstProducts = (ArrayList)oldDatas[oldDatas.Count - 1];
                try
                {
                    // Load mode is ended in finally so an error does not leave the table with
                    // notifications suspended.
                    dtProducts.BeginLoadData();
                    for (int j = 0; j < lstProducts.Count; j++)
                    {
                        String[] sReturnInstoredatas = (String[])lstProducts[j];
                        for (int i = 0; i < dtProducts.Rows.Count; i++)
                        {
                            // The first table row whose PRODUCT_ID text equals element 0 gets the
                            // values, and the break stops at that row.
                            if (i < dtProducts.Rows.Count && sReturnInstoredatas[0].Equals(dtProducts.Rows[i][1].ToString()))
                            {
                                for (int k = 1; k < sReturnInstoredatas.Length; k++)
                                {
                                    try
                                    {
                                        string val = sReturnInstoredatas[k];
                                        // Empty strings leave the current cell as it is.
                                        if (val != null && val.Length > 0)
                                        {
                                            int allowedToLoadPastData = 1;

                                            if (InstoreFormHeadingDict.ContainsValue(staticColumnCount - 1 + k))
                                            {
                                                int formHeadingId = staticColumnCount - 1 + k;
                                                int formHeadingIdInDB = 0;
                                                foreach (KeyValuePair<int, int> kvp in InstoreFormHeadingDict)
                                                {
                                                    if (kvp.Value == formHeadingId)
                                                    {
                                                        formHeadingIdInDB = kvp.Key;
                                                        break;
                                                    }
                                                }
                                                allowedToLoadPastData = DB.getInstoreFormHeadingLoadPreviousDataValue(FormId, formHeadingIdInDB);
                                            }

                                            if (allowedToLoadPastData > 0)
                                            {
                                                // Only remainder 2 reaches a typed last assignment;
                                                // for other types the else branch stores the raw
                                                // string, which the DataColumn converts to its own
                                                // type. A value that fails to parse or convert skips
                                                // only that cell.
                                                if (dataTypes[k + 1] % 100 == 0)
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = int.Parse(val);
                                                }
 
                                                if (dataTypes[k + 1] % 100 == 1)
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = double.Parse(val);
                                                }

                                                if (dataTypes[k + 1] % 100 == 2)
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = DateTime.Parse(val);
                                                }
                                                else
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = val;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }
                                break;
                            }
                        }
                    }
                }
                catch { }
                finally
                {
                    dtProducts.EndLoadData();
                }
            }

            catch { }
        }

        private void cbRoute_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
		#endregion

        /// <summary>
        /// Rebuilds the row filter from product type, group and visible brand. A group value of 0
        /// unbinds the grid; the all row's -1 still counts as a group. Example: type index 0, the
        /// all row over groups 5 and 7 and brand 3 give IS_FOREIGN = 0 AND PRODUCT_GROUP_ID IN
        /// (5,7) AND BRAND_ID = 3.
        /// </summary>
        private void updateFilter()
        {
            if (dtProducts == null)
                return;

            cellText = "";

            int curGroupId = 0;
            if (cbProductGroup.Items.Count > 0 && cbProductGroup.SelectedValue != null)
            {
                curGroupId = (int)cbProductGroup.SelectedValue;
            }    

            if (curGroupId != 0)
            {

                string sFilter = "";
                // Type index 0 or 1 is used directly as the IS_FOREIGN value; index 2 accepts any
                // non-null flag.
                if (cbProductType.SelectedIndex != 2)
                {
                    sFilter += "IS_FOREIGN = " + cbProductType.SelectedIndex;
                }
                else 
                {
                    sFilter += "IS_FOREIGN IS NOT NULL " ;
                }
                if (cbProductGroup.SelectedIndex != 0)
                {
                    sFilter += " AND PRODUCT_GROUP_ID = " + curGroupId;
                }
                else
                {
                    // The all row expands to every group id in the combo except the -1 row itself.
                    string noCombo = "";
                    foreach (DataRow combo in ((DataTable)cbProductGroup.DataSource).Rows)
                    {
                        if ((int)combo[0] == -1) continue;
                        noCombo += (int)combo[0] + ",";
                    }
                    noCombo = noCombo.TrimEnd(',');
                    sFilter += " AND PRODUCT_GROUP_ID IN (" + noCombo + ")";
                }

                if (cbBrand.Visible == true)
                {
                    int brandId = 0;
                    try
                    {
                        brandId = (int)cbBrand.SelectedValue;
                    }
                    catch { }

                    if (brandId > 0)
                    {
                        sFilter += " AND BRAND_ID = " + brandId;
                    }
                }

                // The filter is assigned only when it differs, so the view is not refiltered for
                // an unchanged string.
                if (dtProducts.DefaultView.RowFilter != sFilter)
                {
                    dtProducts.DefaultView.RowFilter = sFilter;
                }

                if (dataGrid.DataSource == null)
                {
                    dataGrid.DataSource = dtProducts;
                }
			}
            else
            {
                dataGrid.DataSource = null;
            }
        }

        /// <summary>
        /// Rebuilds groups and filter for the new type and ignores errors, then repeats the barcode
        /// focus steps, scanner re-creation on CS40 hosts included.
        /// </summary>
        private void cbProductType_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtBarcodeFocus();
            try
            {
                populateCombo();
                updateFilter();
            }
            catch { }

            txtBarcode.Text = "";
            txtBarcode.Focus();
            string val = GetDeviceName();
            if (val.StartsWith("CS40"))
            {
                TextBox_InitScanner();
            }
        }

        private void pnAddCartHeader_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void pnAddCartHeader_MouseMove(object sender, MouseEventArgs e)
        {

        }

        private void pnAddCartHeader_Paint(object sender, PaintEventArgs e)
        {

        }

        private void pnAddCartHeader_MouseUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Cancel asks for confirmation: declining resets DialogResult to None and cancels the
        /// close, accepting deletes the activity form's pictures. The scanner reader is disposed on
        /// every Closing event, including a cancelled one.
        /// </summary>
        private void frmInstore_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.Cancel)
            {
                DialogResult dialogResult = MessageBox.Show(Resource.Get("datawillbelost"), "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (dialogResult != DialogResult.OK)
                {
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                }
                else
                {
                    if(activityForm != null)
                    {
                        activityForm.DeleteAllPictures();
                    }
                }
            }
			if (barcodeReader != null)
			{
				barcodeReader.Dispose();
			}
		}

        /// <summary>
        /// With KeyPreview on, F8 or Z cycles the product type combo and Enter cycles the group
        /// combo, whichever control has focus.
        /// </summary>
        private void frmInstore_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyData == Keys.F8 || e.KeyData == Keys.Z)
            {
                Common.ShiftCombo(cbProductType);
                e.Handled = true;
            }
            else if(e.KeyData == Keys.Enter)
            {
                Common.ShiftCombo(cbProductGroup);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears typed digits and matches the label panel's colour to the label's background.
        /// </summary>
        private void frmInstore_Activated(object sender, EventArgs e)
        {
            cellText = "";
            panelForLabel.BackColor = lblNameDisplay.BackColor;
        }

        /// <summary>
        /// Shows the soft keyboard while the text box has focus and hides it when focus leaves.
        /// </summary>
        private void txtString_GotFocus(object sender, System.EventArgs e)
        {
            Common.ShowInputPanel();
        }

        private void txtString_LostFocus(object sender, System.EventArgs e)
        {
            Common.HideInputPanel();
        }

        #region string input
        /// <summary>
        /// String OK: writes txtString to the current cell, or for types above 99 to that column in
        /// every table row. Column 0 returns early without re-enabling the grid; otherwise the grid
        /// is re-enabled and focus returns to the barcode box.
        /// </summary>
        private void btnStringOK_Click(object sender, System.EventArgs e)
        {
            pnlInput.Hide();
            if (hitInfo != null)
            {
                try
                {
                    if (dataGrid.CurrentCell.ColumnNumber < 1)
                    {
                        return;
                    }

                    string val = txtString.Text;

					if (dataTypes[dataGrid.CurrentCell.ColumnNumber] > 99)
					{
						for (int i = 0; i < dtProducts.DefaultView.Table.Rows.Count; i++)
						{
							dtProducts.Rows[i][dataGrid.CurrentCell.ColumnNumber - 2 + staticColumnCount] = val;
						}
					}
					else
					{
						dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = val;
					}
                }
                catch
                {
                }
            }
            inputpanelbuttonspressed = false;
            dataGrid.Enabled = true;
            txtBarcodeFocus();
        }

        /// <summary>
        /// Clears the text without closing the string pad.
        /// </summary>
        private void btnStringCancel_Click(object sender, System.EventArgs e)
        {
            txtString.Text = "";
        }

        /// <summary>
        /// Text is cut to 250 characters; the assignment raises this handler again, which then
        /// finds the length within bounds.
        /// </summary>
        private void txtString_TextChanged(object sender, System.EventArgs e)
        {
            if (txtString.Text.Length > 250)
            {
                txtString.Text = txtString.Text.Substring(0, 250);
            }
        }
        #endregion

        /// <summary>
        /// Checks only the clicked form item, makes its id current, shows that form's headings and
        /// rebuilds groups and filter. Errors while rebuilding are ignored.
        /// </summary>
        private void miForm_Click(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            FormMenuItem menuItem = (FormMenuItem)sender;

            foreach (MenuItem mi in miJobs.MenuItems)
            {
                if (mi is FormMenuItem)
                {
                    if (mi == (MenuItem)sender)
                    {
						mi.Checked = true;
                    }
                    else
                    {
                        mi.Checked = false;
                    }
                }
            }

            this.FormId = menuItem.FormId;
			InstoreFormHeadings(FormId);
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                populateCombo();
                Cursor.Current = Cursors.Default;
                updateFilter();
                cbProductGroup.SelectedIndex = 0;
            }
            catch { }
            txtBarcodeFocus();
        }

 
        /// <summary>
        /// Clears the current cell, or for types above 99 that column in every table row. Unlike
        /// the OK buttons it leaves focus where it is instead of returning it to the barcode box.
        /// </summary>
        private void btnNull_Click(object sender, EventArgs e)
        {
            pnlInput.Hide();
            if (hitInfo != null)
            {
                try
                {
                    if (dataGrid.CurrentCell.ColumnNumber < 1)
                    {
                        if (!dataGrid.Enabled) dataGrid.Enabled = true;
                        return;
                    }

                    if (dataTypes[dataGrid.CurrentCell.ColumnNumber] > 99)
                    {
                        for (int i = 0; i < dtProducts.DefaultView.Table.Rows.Count; i++)
                        {
                            dtProducts.Rows[i][dataGrid.CurrentCell.ColumnNumber - 2 + staticColumnCount] = DBNull.Value;
                        }
                    }
                    else
                    {
                        dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] = DBNull.Value;
                    }
                }
                catch
                {
                }
            }
            inputpanelbuttonspressed = false;
            dataGrid.Enabled = true;
        }

        /// <summary>
        /// Shows headings that belong to InstoreFormId at width 30 and hides the rest with width
        /// -1, matching style mapping names C or ÖC followed by the heading id. Widths set here
        /// replace those from Load, so date headings also become 30 wide. The form's heading ids
        /// are fetched once per heading.
        /// </summary>
        void InstoreFormHeadings(int InstoreFormId)
        {
            int startWidth = 30;

            for (int j = 0; j < headings.Count; j++)
            {
                clsInstoreHeading heading = (clsInstoreHeading)headings[j];

                if (DB.getInstoreFormHeadingIds(InstoreFormId).Contains(heading.id))
                {
					for (int i = 0; i < dataGrid.TableStyles[0].GridColumnStyles.Count; i++)
					{
						DataGridColumnStyle theStyle = dataGrid.TableStyles[0].GridColumnStyles[i];

						if (theStyle.MappingName.Equals("C" + heading.id) ||
							theStyle.MappingName.Equals("ÖC" + heading.id))
						{
							theStyle.Width = startWidth;
						}
					}
				}
                else
                {
					for (int i = 0; i < dataGrid.TableStyles[0].GridColumnStyles.Count; i++)
					{
						DataGridColumnStyle theStyle = dataGrid.TableStyles[0].GridColumnStyles[i];

						if (theStyle.MappingName.Equals("C" + heading.id) ||
							theStyle.MappingName.Equals("ÖC" + heading.id))
						{
							theStyle.Width = -1;
						}
					}
				}
            }


        }

        /// <summary>
        /// A brand change drops the row filter, rebuilds the groups for that brand and reapplies
        /// the filter.
        /// </summary>
        private void cbBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtBarcodeFocusAndClearFilter();
            populateCombo();
            updateFilter();

            txtBarcodeFocus();

        }

        /// <summary>
        /// After confirmation, downloads the customer's last visit from the server and loads it
        /// into dtProducts. A failed request leaves the reply empty, so nothing is loaded; when
        /// GPRS cannot be activated nothing is requested.
        /// </summary>
        private void miLoadFromCenter_Click(object sender, EventArgs e)
        {
            ArrayList overAllList = new ArrayList();
            DialogResult dialogResult = DialogResult.Yes;

            dialogResult = MessageBox.Show("Seçili müşteriye yapılmış son ziyaretin bilgilerini merkezden yüklemek istediğinizden emin misiniz?", Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

            if (dialogResult == DialogResult.Yes)
            {
                #region Gprs
                if (frmMain.self.setGPRSActive())
                {
					HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(Settings.MobileUrl + "/instore.do?cid=" + customer.MainID);

                    // A network error loads nothing.
                    string XMLData = "";
                    try
                    {
                        using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                        using (Stream streamResponse = httpWebResponse.GetResponseStream())
                        {
                            // The whole reply is read before it is split into rows.
                            XMLData = new StreamReader(streamResponse, Encoding.ASCII).ReadToEnd();
                        }
                    }
                    catch { }
                    // Rows are split on ; and fields on |, with empty rows skipped:
                    // 101|3|2.5;102||1; gives two rows, and the empty second field of row 102
                    // leaves that cell unchanged.
                    string[] sXMlObj = XMLData.Split(";".ToCharArray());
                    ArrayList lstRows = new ArrayList();
                    for (int i = 0; i < sXMlObj.Length; i++)
                    {
                        if (sXMlObj[i].Length == 0)
                            continue;
                        String[] sRow = sXMlObj[i].Split("|".ToCharArray());
                        lstRows.Add(sRow);
                    }
                    overAllList.Add(lstRows);
                    ArrayList lstProducts = (ArrayList)overAllList[overAllList.Count - 1];
                    try
                    {
                        dtProducts.BeginLoadData();
                        for (int j = 0; j < lstProducts.Count; j++)
                        {
                            String[] sReturnInstoredatas = (String[])lstProducts[j];
                            for (int i = 0; i < dtProducts.Rows.Count; i++)
                            {
                                if (i < dtProducts.Rows.Count && sReturnInstoredatas[0].Equals(dtProducts.Rows[i][1].ToString()))
                                {
                                    // Same column mapping and parsing as loadAllPastData, without
                                    // the per-heading permission check.
                                    for (int k = 1; k < sReturnInstoredatas.Length; k++)
                                    {
                                        try
                                        {
                                            string val = sReturnInstoredatas[k];
                                            if (val != null && val.Length > 0)
                                            {
                                                if (dataTypes[k + 1] % 100 == 0)
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = int.Parse(val);
                                                }

                                                if (dataTypes[k + 1] % 100 == 1)
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = double.Parse(val);
                                                }

                                                if (dataTypes[k + 1] % 100 == 2)
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = DateTime.Parse(val);
                                                }
                                                else
                                                {
                                                    dtProducts.Rows[i][staticColumnCount - 1 + k] = val;
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                    finally
                    {
                        dtProducts.EndLoadData();
                    }
                }
                #endregion
            }
            txtBarcodeFocusAndClearFilter();
        }

        private void frmInstore_GotFocus(object sender, EventArgs e)
        {
            txtBarcodeFocus();
        }

        /// <summary>
        /// Replaces any existing reader with a new one whose BarcodeRead events go to
        /// TextBox_BarcodeRead, and ThreadedRead(true) starts reading. It runs on every barcode
        /// focus on CS40 hosts, so the reader is recreated often.
        /// </summary>
        void TextBox_InitScanner()
        {
            if (barcodeReader != null)
            {
                barcodeReader.Dispose();
            }
            barcodeReader = new BarcodeReader();
            barcodeReader.BarcodeRead += new BarcodeReadEventHandler(TextBox_BarcodeRead);
            barcodeReader.ThreadedRead(true);
        }

        /// <summary>
        /// Looks up the scanned code and on a match filters the view to the returned product ids.
        /// Each id is added with a comma and the last character is replaced by a bracket: ids 12
        /// and 15 give PRODUCT_ID IN (12,15).
        /// </summary>
        void TextBox_BarcodeRead(System.Object sender, BarcodeReadEventArgs barcodeReaderEvent)
        {
            txtBarcode.Text = barcodeReaderEvent.strDataBuffer;
            Cursor.Current = Cursors.WaitCursor;
            int[] productIds = null;
            if (DB.getProductWithBarcode(txtBarcode.Text, out productIds, Settings.FixUnit, Settings.UnitSet))
            {
                WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.Notify, true);

                string filterProductIds = "PRODUCT_ID IN (";
                for (int i = 0; i < productIds.Length; i++)
                {
                    filterProductIds += productIds[i] + ",";
                }
                filterProductIds = filterProductIds.Substring(0, filterProductIds.Length - 1) + ")";

                dtProducts.DefaultView.RowFilter = filterProductIds;
            }
            else
            {
                WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.Rejection, true);
                MessageBox.Show("Barkod geçerli değil!");
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Returns the host name from Dns, used to spot CS40 devices.
        /// </summary>
        public static string GetDeviceName()
        {
            string deviceName = Dns.GetHostName();
            return deviceName;
        }

        /// <summary>
        /// Keeps only keys typed within a second of each other as one code: a key after a longer
        /// pause clears the box first, and that key is still typed. Enter with more than five
        /// characters runs the barcode lookup, and Enter clears the box. Other keys that are not
        /// letters or digits, and spaces, are swallowed.
        /// </summary>
        private void txtBarcode_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (txtBarcodeLastWriteTime.AddSeconds(1) < DateTime.Now)
            {
                txtBarcode.Text = "";
            }
            else
            {
                if (e.KeyChar == '\r')
                {
                    if (txtBarcode.Text.Length > 5)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        int[] productIds = null;
                        if (DB.getProductWithBarcode(txtBarcode.Text, out productIds, Settings.FixUnit, Settings.UnitSet))
                        {
                            WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.Notify, true);

                            string filterProductIds = "PRODUCT_ID IN (";
                            for (int i = 0; i < productIds.Length; i++)
                            {
                                filterProductIds += productIds[i] + ",";
                            }
                            filterProductIds = filterProductIds.Substring(0, filterProductIds.Length - 1) + ")";

                            dtProducts.DefaultView.RowFilter = filterProductIds;
                        }
                        else
                        {
                            WavSoundPlayer.Play(WavSoundPlayer.SoundMedia.Rejection, true);
                            MessageBox.Show("Barkod geçerli değil!");
                        }
                    }
                    txtBarcode.Text = "";
                    e.Handled = true;
                }
                else
                {
                    if (!char.IsLetterOrDigit(e.KeyChar) || e.KeyChar == ' ')
                    {
                        e.Handled = true;
                    }
                }
            }
            txtBarcodeLastWriteTime = DateTime.Now;
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Moves up: commits through num10_Click only when the current cell is empty, then makes
        /// column 1 of the previous row current and calls dataGrid_MouseUp with no event.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < dataGrid.VisibleRowCount; i++)
                    dataGrid.UnSelect(i);

                if (dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] == null || dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber].ToString() == "")
                {
                    num10_Click(btnBelow, e);
                }

                dataGrid.Focus();
                dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber - 1, 1);
                dataGrid_MouseUp(sender, null);
            }
            catch
            {
            }
            inputpanelbuttonspressed = true;
            txtBarcodeFocus();
        }

        /// <summary>
        /// Commits the pad value, then moves one column right, or from the last column to column 1
        /// of the next row, and reopens the editor through dataGrid_MouseUp with no event.
        /// </summary>
        private void btnRight_Click(object sender, EventArgs e)
        {
            try
            {
                num10_Click(btnBelow, e);
                dataGrid.Focus();
                if ((dataGrid.TableStyles[0].GridColumnStyles.Count - 1) == (dataGrid.CurrentCell.ColumnNumber))
                {
                    dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber + 1, 1);

				}
                else
                {
                    dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber + 1);
                }
                inputpanelbuttonspressed = true;
                dataGrid_MouseUp(sender, null);
            }
            catch
            {
            }
            txtBarcodeFocus();
        }

        /// <summary>
        /// Commits only when the current cell is empty, moves one row down in the same column,
        /// selects that row and reopens the editor there.
        /// </summary>
        private void btnBelow_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < dataGrid.VisibleRowCount; i++)
                    dataGrid.UnSelect(i);

                if (dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber] == null || dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber].ToString() == "")
                {
                    num10_Click(btnBelow, e);
                }

                dataGrid.Focus();
                dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber + 1, dataGrid.CurrentCell.ColumnNumber);
                dataGrid.Select(dataGrid.CurrentCell.RowNumber);
                inputpanelbuttonspressed = true;
                dataGrid_MouseUp(sender, null);
            }
            catch
            {
            }
            txtBarcodeFocus();
        }

        /// <summary>
        /// The pad value is committed through num10_Click before moving.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                num10_Click(btnBelow, e);
                dataGrid.Focus();
                // Moves left; from the first heading column (2) it jumps to the last column of
                // the previous row.
                if (dataGrid.CurrentCell.ColumnNumber <= 2)
                {
                    dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber - 1, dataGrid.TableStyles[0].GridColumnStyles.Count - 1);
                }
                else
                {
                    dataGrid.CurrentCell = new DataGridCell(dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber - 1);
                }
                inputpanelbuttonspressed = true;
                dataGrid_MouseUp(sender, null);
            }
            catch
            {
            }
            txtBarcodeFocus();
        }

        /// <summary>
        /// Uses a short-lived GridHandler to auto-size the columns and disposes it at once.
        /// </summary>
        private void dataGrid_DoubleClick(object sender, EventArgs e)
        {
            GridHandler handl = new GridHandler(this.dataGrid, GridHandler.GridType.None);
            handl.AutoSizeCol();
            handl.Dispose();
        }

        /// <summary>
        /// Swaps which of the name and code columns is shown: the visible one's width passes to the
        /// other, and the first becomes hidden with -1.
        /// </summary>
        private void miProductNameCode_Click(object sender, EventArgs e)
        {
            if (dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_NAME"].Width > 0)
            {
                dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_EXT_CODE"].Width = dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_NAME"].Width;
                dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_NAME"].Width = -1;
            }
            else
            {
                dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_NAME"].Width = dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_EXT_CODE"].Width;
                dataGrid.TableStyles[0].GridColumnStyles["PRODUCT_EXT_CODE"].Width = -1;
            }
        }
	}
}
