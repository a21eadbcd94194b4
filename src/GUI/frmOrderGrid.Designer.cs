using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using bravaNia.GUI;
using bravaNia;

namespace bravaNia.GUI
{
    public partial class frmOrderGrid : System.Windows.Forms.Form
    {
        #region Designer code

        /// <summary>
        /// Builds every tab, panel and menu; layout stays suspended until all controls are placed.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tbProducts = new System.Windows.Forms.TabPage();
            this.txtBarcode = new System.Windows.Forms.TextBox();
            this.pnAddCart = new System.Windows.Forms.Panel();
            this.btnChangePrice = new System.Windows.Forms.Button();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlUnit = new System.Windows.Forms.Panel();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.txtQuantity = new System.Windows.Forms.TextBox();
            this.num3 = new System.Windows.Forms.Button();
            this.txtAddCartTotalCost = new System.Windows.Forms.TextBox();
            this.txtCustomPrice = new System.Windows.Forms.TextBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.nudQuantity = new System.Windows.Forms.NumericUpDown();
            this.chkFree = new System.Windows.Forms.CheckBox();
            this.lblAmount = new System.Windows.Forms.Label();
            this.pnBorderBottom = new System.Windows.Forms.Panel();
            this.pnBorderLeft = new System.Windows.Forms.Panel();
            this.pnBorderTop = new System.Windows.Forms.Panel();
            this.pnBorderRight = new System.Windows.Forms.Panel();
            this.pnAddCartHeader = new System.Windows.Forms.Panel();
            this.numC = new System.Windows.Forms.Button();
            this.numDot = new System.Windows.Forms.Button();
            this.num0 = new System.Windows.Forms.Button();
            this.num9 = new System.Windows.Forms.Button();
            this.num8 = new System.Windows.Forms.Button();
            this.num7 = new System.Windows.Forms.Button();
            this.num6 = new System.Windows.Forms.Button();
            this.num5 = new System.Windows.Forms.Button();
            this.num4 = new System.Windows.Forms.Button();
            this.num2 = new System.Windows.Forms.Button();
            this.num1 = new System.Windows.Forms.Button();
            this.btnAddCart = new System.Windows.Forms.Button();
            this.btnCancelAdd = new System.Windows.Forms.Button();
            this.lblTotal = new System.Windows.Forms.Label();
            this.dgProducts = new System.Windows.Forms.DataGrid();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cbProductBrand = new System.Windows.Forms.ComboBox();
            this.cbProductGroup = new System.Windows.Forms.ComboBox();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.tbCart = new System.Windows.Forms.TabPage();
            this.dgCart = new System.Windows.Forms.DataGrid();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cbPayTerms = new System.Windows.Forms.ComboBox();
            this.dtShipDate = new System.Windows.Forms.DateTimePicker();
            this.panel2 = new System.Windows.Forms.Panel();
            this.txtTotalNet = new System.Windows.Forms.Label();
            this.txtTotalDiscount = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbInfo = new System.Windows.Forms.TabPage();
            this.label29 = new System.Windows.Forms.Label();
            this.txtDueDay = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.txtRiskLimit = new System.Windows.Forms.Label();
            this.lbDocNo = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtWarnings = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDiscountPer = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.txtWithoutDiscount = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.txtFreeCost = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.txtFreeCount = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.txtTotalKind = new System.Windows.Forms.Label();
            this.txtTotalCount = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.txtTotalDiscount2 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtTotalDiscountOverAlls = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtTotalNet2 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtTotalVat = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtTotalDiscountOverItems = new System.Windows.Forms.Label();
            this.txtTotalCost = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblCustomer = new System.Windows.Forms.Label();
            this.txtBalance = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtRemainingRisk = new System.Windows.Forms.Label();
            this.txtRisk = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tbNotes = new System.Windows.Forms.TabPage();
            this.label31 = new System.Windows.Forms.Label();
            this.txtCustomerDocNo = new System.Windows.Forms.TextBox();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.tbWeb = new System.Windows.Forms.TabPage();
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.txtWebStatus = new System.Windows.Forms.Label();
            this.tbCompany = new System.Windows.Forms.TabPage();
            this.rbIndirectShip = new System.Windows.Forms.RadioButton();
            this.rbDirectShip = new System.Windows.Forms.RadioButton();
            this.label25 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.cbSubCompany = new System.Windows.Forms.ComboBox();
            this.cbCompany = new System.Windows.Forms.ComboBox();
            this.tbExtraInfo = new System.Windows.Forms.TabPage();
            this.cbgk10 = new System.Windows.Forms.ComboBox();
            this.lblGK10 = new System.Windows.Forms.Label();
            this.cbgk9 = new System.Windows.Forms.ComboBox();
            this.lblGK9 = new System.Windows.Forms.Label();
            this.cbgk8 = new System.Windows.Forms.ComboBox();
            this.lblGK8 = new System.Windows.Forms.Label();
            this.cbgk7 = new System.Windows.Forms.ComboBox();
            this.lblGK7 = new System.Windows.Forms.Label();
            this.cbgk6 = new System.Windows.Forms.ComboBox();
            this.lblGK6 = new System.Windows.Forms.Label();
            this.cbgk5 = new System.Windows.Forms.ComboBox();
            this.lblGK5 = new System.Windows.Forms.Label();
            this.cbgk4 = new System.Windows.Forms.ComboBox();
            this.lblGK4 = new System.Windows.Forms.Label();
            this.cbgk3 = new System.Windows.Forms.ComboBox();
            this.lblGK3 = new System.Windows.Forms.Label();
            this.cbgk2 = new System.Windows.Forms.ComboBox();
            this.lblGK2 = new System.Windows.Forms.Label();
            this.cbgk1 = new System.Windows.Forms.ComboBox();
            this.lblGK1 = new System.Windows.Forms.Label();
            this.mnProduct = new System.Windows.Forms.ContextMenu();
            this.miAddProduct = new System.Windows.Forms.MenuItem();
            this.miShowInCart = new System.Windows.Forms.MenuItem();
            this.miRemoveFromCart = new System.Windows.Forms.MenuItem();
            this.miAlternativeProduct = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.miWiden = new System.Windows.Forms.MenuItem();
            this.miProductNames = new System.Windows.Forms.MenuItem();
            this.miCodes = new System.Windows.Forms.MenuItem();
            this.miCode = new System.Windows.Forms.MenuItem();
            this.miCyphcode = new System.Windows.Forms.MenuItem();
            this.miSpeCode = new System.Windows.Forms.MenuItem();
            this.miProductNamesAndCodes = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miCartInfo = new System.Windows.Forms.MenuItem();
            this.miInstoreInfo = new System.Windows.Forms.MenuItem();
            this.miAllInfo = new System.Windows.Forms.MenuItem();
            this.mnCart = new System.Windows.Forms.ContextMenu();
            this.miRemoveLine = new System.Windows.Forms.MenuItem();
            this.miRemoveAll = new System.Windows.Forms.MenuItem();
            this.miShowProduct = new System.Windows.Forms.MenuItem();
            this.miSalesmanDiscount = new System.Windows.Forms.MenuItem();
            this.miOverallDiscount = new System.Windows.Forms.MenuItem();
            this.miChangeAmount = new System.Windows.Forms.MenuItem();
            this.pnlDiscount = new System.Windows.Forms.Panel();
            this.nudDiscountPrecision = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.nudDiscount = new System.Windows.Forms.NumericUpDown();
            this.btnDiscount = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.lblDiscount = new System.Windows.Forms.Label();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miOptions = new System.Windows.Forms.MenuItem();
            this.miCampaign = new System.Windows.Forms.MenuItem();
            this.miRemoveCampaign = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.miAllocationCheck = new System.Windows.Forms.MenuItem();
            this.miSuggestOrder = new System.Windows.Forms.MenuItem();
            this.miSuggestOrderApply = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.miNotes = new System.Windows.Forms.MenuItem();
            this.miPayments = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.miPriced = new System.Windows.Forms.MenuItem();
            this.miStocked = new System.Windows.Forms.MenuItem();
            this.miPriorProducts = new System.Windows.Forms.MenuItem();
            this.miFavoriteProducts = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.miCalc = new System.Windows.Forms.MenuItem();
            this.miDocNo = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.miPrinting = new System.Windows.Forms.MenuItem();
            this.miPrintInvoice = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.miChangeOrderDate = new System.Windows.Forms.MenuItem();
            this.miExit = new System.Windows.Forms.MenuItem();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.pnlInputArea = new System.Windows.Forms.Panel();
            this.ımageList1 = new System.Windows.Forms.ImageList();
            this.tabControl.SuspendLayout();
            this.tbProducts.SuspendLayout();
            this.pnAddCart.SuspendLayout();
            this.panel5.SuspendLayout();
            this.pnlUnit.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tbCart.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tbInfo.SuspendLayout();
            this.tbNotes.SuspendLayout();
            this.tbWeb.SuspendLayout();
            this.tbCompany.SuspendLayout();
            this.tbExtraInfo.SuspendLayout();
            this.pnlDiscount.SuspendLayout();
            this.panel12.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tbProducts);
            this.tabControl.Controls.Add(this.tbCart);
            this.tabControl.Controls.Add(this.tbInfo);
            this.tabControl.Controls.Add(this.tbNotes);
            this.tabControl.Controls.Add(this.tbWeb);
            this.tabControl.Controls.Add(this.tbCompany);
            this.tabControl.Controls.Add(this.tbExtraInfo);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(240, 249);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tbProducts
            // 
            this.tbProducts.Controls.Add(this.txtBarcode);
            this.tbProducts.Controls.Add(this.pnAddCart);
            this.tbProducts.Controls.Add(this.dgProducts);
            this.tbProducts.Controls.Add(this.panel3);
            this.tbProducts.Location = new System.Drawing.Point(0, 0);
            this.tbProducts.Name = "tbProducts";
            this.tbProducts.Size = new System.Drawing.Size(240, 226);
            this.tbProducts.Text = "Ürünler";
            this.tbProducts.GotFocus += new System.EventHandler(this.tbProducts_GotFocus);
            // 
            // txtBarcode
            // 
            this.txtBarcode.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.txtBarcode.Location = new System.Drawing.Point(0, -25);
            this.txtBarcode.MaxLength = 400;
            this.txtBarcode.Name = "txtBarcode";
            this.txtBarcode.Size = new System.Drawing.Size(240, 24);
            this.txtBarcode.TabIndex = 0;
            this.txtBarcode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBarcode_KeyPress);
            // 
            // pnAddCart
            // 
            this.pnAddCart.Controls.Add(this.btnChangePrice);
            this.pnAddCart.Controls.Add(this.panel5);
            this.pnAddCart.Controls.Add(this.pnlUnit);
            this.pnAddCart.Controls.Add(this.txtQuantity);
            this.pnAddCart.Controls.Add(this.num3);
            this.pnAddCart.Controls.Add(this.txtAddCartTotalCost);
            this.pnAddCart.Controls.Add(this.txtCustomPrice);
            this.pnAddCart.Controls.Add(this.lblPrice);
            this.pnAddCart.Controls.Add(this.nudQuantity);
            this.pnAddCart.Controls.Add(this.chkFree);
            this.pnAddCart.Controls.Add(this.lblAmount);
            this.pnAddCart.Controls.Add(this.pnBorderBottom);
            this.pnAddCart.Controls.Add(this.pnBorderLeft);
            this.pnAddCart.Controls.Add(this.pnBorderTop);
            this.pnAddCart.Controls.Add(this.pnBorderRight);
            this.pnAddCart.Controls.Add(this.pnAddCartHeader);
            this.pnAddCart.Controls.Add(this.numC);
            this.pnAddCart.Controls.Add(this.numDot);
            this.pnAddCart.Controls.Add(this.num0);
            this.pnAddCart.Controls.Add(this.num9);
            this.pnAddCart.Controls.Add(this.num8);
            this.pnAddCart.Controls.Add(this.num7);
            this.pnAddCart.Controls.Add(this.num6);
            this.pnAddCart.Controls.Add(this.num5);
            this.pnAddCart.Controls.Add(this.num4);
            this.pnAddCart.Controls.Add(this.num2);
            this.pnAddCart.Controls.Add(this.num1);
            this.pnAddCart.Controls.Add(this.btnAddCart);
            this.pnAddCart.Controls.Add(this.btnCancelAdd);
            this.pnAddCart.Controls.Add(this.lblTotal);
            this.pnAddCart.Location = new System.Drawing.Point(0, 22);
            this.pnAddCart.Name = "pnAddCart";
            this.pnAddCart.Size = new System.Drawing.Size(223, 204);
            this.pnAddCart.Visible = false;
            // 
            // btnChangePrice
            // 
            this.btnChangePrice.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.btnChangePrice.Location = new System.Drawing.Point(148, 90);
            this.btnChangePrice.Name = "btnChangePrice";
            this.btnChangePrice.Size = new System.Drawing.Size(70, 21);
            this.btnChangePrice.TabIndex = 43;
            this.btnChangePrice.Text = "Fiyat Değiştir";
            this.btnChangePrice.Click += new System.EventHandler(this.btnChangePrice_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label15);
            this.panel5.Controls.Add(this.label11);
            this.panel5.Controls.Add(this.label9);
            this.panel5.Controls.Add(this.label7);
            this.panel5.Location = new System.Drawing.Point(4, 20);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(105, 60);
            // 
            // label15
            // 
            this.label15.Dock = System.Windows.Forms.DockStyle.Top;
            this.label15.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label15.Location = new System.Drawing.Point(0, 45);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(105, 10);
            this.label15.Text = "4 Stok Yoktu Almadı";
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Top;
            this.label11.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label11.Location = new System.Drawing.Point(0, 30);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(105, 15);
            this.label11.Text = "3 Stok Vardı Almadı";
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Top;
            this.label9.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label9.Location = new System.Drawing.Point(0, 15);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(105, 15);
            this.label9.Text = "2 Stok Yoktu Aldı";
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Regular);
            this.label7.Location = new System.Drawing.Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(105, 15);
            this.label7.Text = "1 Stok Vardı Aldı";
            // 
            // pnlUnit
            // 
            this.pnlUnit.Controls.Add(this.radioButton5);
            this.pnlUnit.Controls.Add(this.radioButton4);
            this.pnlUnit.Controls.Add(this.radioButton3);
            this.pnlUnit.Controls.Add(this.radioButton2);
            this.pnlUnit.Controls.Add(this.radioButton1);
            this.pnlUnit.Location = new System.Drawing.Point(3, 18);
            this.pnlUnit.Name = "pnlUnit";
            this.pnlUnit.Size = new System.Drawing.Size(105, 60);
            // 
            // radioButton5
            // 
            this.radioButton5.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButton5.Location = new System.Drawing.Point(54, 25);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(59, 15);
            this.radioButton5.TabIndex = 12;
            this.radioButton5.Text = "radioButton5";
            this.radioButton5.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton4
            // 
            this.radioButton4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButton4.Location = new System.Drawing.Point(54, 5);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(59, 15);
            this.radioButton4.TabIndex = 13;
            this.radioButton4.Text = "radioButton4";
            this.radioButton4.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton3
            // 
            this.radioButton3.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButton3.Location = new System.Drawing.Point(3, 45);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(83, 15);
            this.radioButton3.TabIndex = 14;
            this.radioButton3.Text = "radioButton3";
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButton2.Location = new System.Drawing.Point(3, 25);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(83, 15);
            this.radioButton2.TabIndex = 15;
            this.radioButton2.Text = "radioButton2";
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.Checked = true;
            this.radioButton1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.radioButton1.Location = new System.Drawing.Point(3, 5);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(83, 15);
            this.radioButton1.TabIndex = 16;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // txtQuantity
            // 
            this.txtQuantity.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtQuantity.Location = new System.Drawing.Point(152, 23);
            this.txtQuantity.MaxLength = 999999;
            this.txtQuantity.Name = "txtQuantity";
            this.txtQuantity.Size = new System.Drawing.Size(44, 19);
            this.txtQuantity.TabIndex = 34;
            this.txtQuantity.Text = "0";
            this.txtQuantity.GotFocus += new System.EventHandler(this.txtAmount_GotFocus);
            this.txtQuantity.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtAmount_KeyPress);
            // 
            // num3
            // 
            this.num3.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num3.Location = new System.Drawing.Point(91, 82);
            this.num3.Name = "num3";
            this.num3.Size = new System.Drawing.Size(43, 29);
            this.num3.TabIndex = 9;
            this.num3.TabStop = false;
            this.num3.Text = "3";
            this.num3.Click += new System.EventHandler(this.num_Click);
            // 
            // txtAddCartTotalCost
            // 
            this.txtAddCartTotalCost.BackColor = System.Drawing.SystemColors.Control;
            this.txtAddCartTotalCost.Enabled = false;
            this.txtAddCartTotalCost.Location = new System.Drawing.Point(152, 66);
            this.txtAddCartTotalCost.MaxLength = 999999;
            this.txtAddCartTotalCost.Name = "txtAddCartTotalCost";
            this.txtAddCartTotalCost.ReadOnly = true;
            this.txtAddCartTotalCost.Size = new System.Drawing.Size(66, 21);
            this.txtAddCartTotalCost.TabIndex = 25;
            this.txtAddCartTotalCost.TabStop = false;
            this.txtAddCartTotalCost.Text = "0";
            this.txtAddCartTotalCost.WordWrap = false;
            // 
            // txtCustomPrice
            // 
            this.txtCustomPrice.BackColor = System.Drawing.SystemColors.Control;
            this.txtCustomPrice.Location = new System.Drawing.Point(152, 44);
            this.txtCustomPrice.Name = "txtCustomPrice";
            this.txtCustomPrice.Size = new System.Drawing.Size(66, 21);
            this.txtCustomPrice.TabIndex = 16;
            this.txtCustomPrice.Text = "0";
            this.txtCustomPrice.TextChanged += new System.EventHandler(this.txtCustomPrice_TextChanged);
            this.txtCustomPrice.GotFocus += new System.EventHandler(this.txtCustomPrice_GotFocus);
            this.txtCustomPrice.LostFocus += new System.EventHandler(this.txtCustomPrice_LostFocus);
            // 
            // lblPrice
            // 
            this.lblPrice.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblPrice.Location = new System.Drawing.Point(107, 45);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new System.Drawing.Size(45, 20);
            this.lblPrice.Text = "Fiyat";
            // 
            // nudQuantity
            // 
            this.nudQuantity.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(220)))), ((int)(((byte)(233)))));
            this.nudQuantity.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.nudQuantity.Location = new System.Drawing.Point(198, 17);
            this.nudQuantity.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.nudQuantity.Name = "nudQuantity";
            this.nudQuantity.Size = new System.Drawing.Size(22, 25);
            this.nudQuantity.TabIndex = 0;
            this.nudQuantity.ValueChanged += new System.EventHandler(this.nudQuantity_ValueChanged);
            this.nudQuantity.GotFocus += new System.EventHandler(this.nudQuantity_GotFocus);
            // 
            // chkFree
            // 
            this.chkFree.BackColor = System.Drawing.SystemColors.Control;
            this.chkFree.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.chkFree.Location = new System.Drawing.Point(152, 117);
            this.chkFree.Name = "chkFree";
            this.chkFree.Size = new System.Drawing.Size(66, 20);
            this.chkFree.TabIndex = 2;
            this.chkFree.Text = "Bedelsiz";
            this.chkFree.CheckStateChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // lblAmount
            // 
            this.lblAmount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblAmount.Location = new System.Drawing.Point(107, 22);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(45, 20);
            this.lblAmount.Text = "Miktar";
            // 
            // pnBorderBottom
            // 
            this.pnBorderBottom.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnBorderBottom.Location = new System.Drawing.Point(2, 202);
            this.pnBorderBottom.Name = "pnBorderBottom";
            this.pnBorderBottom.Size = new System.Drawing.Size(219, 2);
            // 
            // pnBorderLeft
            // 
            this.pnBorderLeft.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnBorderLeft.Location = new System.Drawing.Point(0, 2);
            this.pnBorderLeft.Name = "pnBorderLeft";
            this.pnBorderLeft.Size = new System.Drawing.Size(2, 202);
            // 
            // pnBorderTop
            // 
            this.pnBorderTop.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnBorderTop.Location = new System.Drawing.Point(0, 0);
            this.pnBorderTop.Name = "pnBorderTop";
            this.pnBorderTop.Size = new System.Drawing.Size(221, 2);
            // 
            // pnBorderRight
            // 
            this.pnBorderRight.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnBorderRight.Location = new System.Drawing.Point(221, 0);
            this.pnBorderRight.Name = "pnBorderRight";
            this.pnBorderRight.Size = new System.Drawing.Size(2, 204);
            // 
            // pnAddCartHeader
            // 
            this.pnAddCartHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnAddCartHeader.Location = new System.Drawing.Point(0, 0);
            this.pnAddCartHeader.Name = "pnAddCartHeader";
            this.pnAddCartHeader.Size = new System.Drawing.Size(223, 17);
            this.pnAddCartHeader.Paint += new System.Windows.Forms.PaintEventHandler(this.pnAddCartHeader_Paint);
            this.pnAddCartHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnAddCartHeader_MouseMove);
            this.pnAddCartHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnAddCartHeader_MouseDown);
            this.pnAddCartHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnAddCartHeader_MouseUp);
            // 
            // numC
            // 
            this.numC.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.numC.Location = new System.Drawing.Point(3, 172);
            this.numC.Name = "numC";
            this.numC.Size = new System.Drawing.Size(43, 29);
            this.numC.TabIndex = 0;
            this.numC.TabStop = false;
            this.numC.Text = "C";
            this.numC.Click += new System.EventHandler(this.num_Click);
            // 
            // numDot
            // 
            this.numDot.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.numDot.Location = new System.Drawing.Point(91, 172);
            this.numDot.Name = "numDot";
            this.numDot.Size = new System.Drawing.Size(43, 29);
            this.numDot.TabIndex = 1;
            this.numDot.TabStop = false;
            this.numDot.Text = ".";
            this.numDot.Click += new System.EventHandler(this.num_Click);
            // 
            // num0
            // 
            this.num0.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num0.Location = new System.Drawing.Point(47, 172);
            this.num0.Name = "num0";
            this.num0.Size = new System.Drawing.Size(43, 29);
            this.num0.TabIndex = 2;
            this.num0.TabStop = false;
            this.num0.Text = "0";
            this.num0.Click += new System.EventHandler(this.num_Click);
            // 
            // num9
            // 
            this.num9.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num9.Location = new System.Drawing.Point(91, 142);
            this.num9.Name = "num9";
            this.num9.Size = new System.Drawing.Size(43, 29);
            this.num9.TabIndex = 3;
            this.num9.TabStop = false;
            this.num9.Text = "9";
            this.num9.Click += new System.EventHandler(this.num_Click);
            // 
            // num8
            // 
            this.num8.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num8.Location = new System.Drawing.Point(47, 142);
            this.num8.Name = "num8";
            this.num8.Size = new System.Drawing.Size(43, 29);
            this.num8.TabIndex = 4;
            this.num8.TabStop = false;
            this.num8.Text = "8";
            this.num8.Click += new System.EventHandler(this.num_Click);
            // 
            // num7
            // 
            this.num7.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num7.Location = new System.Drawing.Point(3, 142);
            this.num7.Name = "num7";
            this.num7.Size = new System.Drawing.Size(43, 29);
            this.num7.TabIndex = 5;
            this.num7.TabStop = false;
            this.num7.Text = "7";
            this.num7.Click += new System.EventHandler(this.num_Click);
            // 
            // num6
            // 
            this.num6.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num6.Location = new System.Drawing.Point(91, 112);
            this.num6.Name = "num6";
            this.num6.Size = new System.Drawing.Size(43, 29);
            this.num6.TabIndex = 6;
            this.num6.TabStop = false;
            this.num6.Text = "6";
            this.num6.Click += new System.EventHandler(this.num_Click);
            // 
            // num5
            // 
            this.num5.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num5.Location = new System.Drawing.Point(47, 112);
            this.num5.Name = "num5";
            this.num5.Size = new System.Drawing.Size(43, 29);
            this.num5.TabIndex = 7;
            this.num5.TabStop = false;
            this.num5.Text = "5";
            this.num5.Click += new System.EventHandler(this.num_Click);
            // 
            // num4
            // 
            this.num4.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num4.Location = new System.Drawing.Point(3, 112);
            this.num4.Name = "num4";
            this.num4.Size = new System.Drawing.Size(43, 29);
            this.num4.TabIndex = 8;
            this.num4.TabStop = false;
            this.num4.Text = "4";
            this.num4.Click += new System.EventHandler(this.num_Click);
            // 
            // num2
            // 
            this.num2.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num2.Location = new System.Drawing.Point(47, 82);
            this.num2.Name = "num2";
            this.num2.Size = new System.Drawing.Size(43, 29);
            this.num2.TabIndex = 10;
            this.num2.TabStop = false;
            this.num2.Text = "2";
            this.num2.Click += new System.EventHandler(this.num_Click);
            // 
            // num1
            // 
            this.num1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Bold);
            this.num1.Location = new System.Drawing.Point(3, 82);
            this.num1.Name = "num1";
            this.num1.Size = new System.Drawing.Size(43, 29);
            this.num1.TabIndex = 11;
            this.num1.TabStop = false;
            this.num1.Text = "1";
            this.num1.Click += new System.EventHandler(this.num_Click);
            // 
            // btnAddCart
            // 
            this.btnAddCart.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.btnAddCart.Location = new System.Drawing.Point(147, 142);
            this.btnAddCart.Name = "btnAddCart";
            this.btnAddCart.Size = new System.Drawing.Size(72, 29);
            this.btnAddCart.TabIndex = 12;
            this.btnAddCart.Text = "Tamam";
            this.btnAddCart.Click += new System.EventHandler(this.btnAddCart_Click);
            // 
            // btnCancelAdd
            // 
            this.btnCancelAdd.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.btnCancelAdd.Location = new System.Drawing.Point(147, 172);
            this.btnCancelAdd.Name = "btnCancelAdd";
            this.btnCancelAdd.Size = new System.Drawing.Size(72, 29);
            this.btnCancelAdd.TabIndex = 13;
            this.btnCancelAdd.Text = "İptal";
            this.btnCancelAdd.Click += new System.EventHandler(this.btnCancelAdd_Click);
            // 
            // lblTotal
            // 
            this.lblTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblTotal.Location = new System.Drawing.Point(107, 65);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(45, 20);
            this.lblTotal.Text = "Toplam";
            // 
            // dgProducts
            // 
            this.dgProducts.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dgProducts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgProducts.Location = new System.Drawing.Point(0, 23);
            this.dgProducts.Name = "dgProducts";
            this.dgProducts.RowHeadersVisible = false;
            this.dgProducts.Size = new System.Drawing.Size(240, 203);
            this.dgProducts.TabIndex = 3;
            this.dgProducts.DoubleClick += new System.EventHandler(this.dgCart_DoubleClick);
            this.dgProducts.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgProducts_MouseUp);
            this.dgProducts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgProducts_MouseDown);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.cbProductBrand);
            this.panel3.Controls.Add(this.cbProductGroup);
            this.panel3.Controls.Add(this.txtSearch);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(240, 23);
            // 
            // cbProductBrand
            // 
            this.cbProductBrand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbProductBrand.Location = new System.Drawing.Point(90, 0);
            this.cbProductBrand.Name = "cbProductBrand";
            this.cbProductBrand.Size = new System.Drawing.Size(80, 22);
            this.cbProductBrand.TabIndex = 6;
            this.cbProductBrand.SelectedIndexChanged += new System.EventHandler(this.cbProductBrand_SelectedIndexChanged);
            // 
            // cbProductGroup
            // 
            this.cbProductGroup.Dock = System.Windows.Forms.DockStyle.Left;
            this.cbProductGroup.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular);
            this.cbProductGroup.Location = new System.Drawing.Point(0, 0);
            this.cbProductGroup.Name = "cbProductGroup";
            this.cbProductGroup.Size = new System.Drawing.Size(90, 22);
            this.cbProductGroup.TabIndex = 4;
            this.cbProductGroup.SelectedIndexChanged += new System.EventHandler(this.cbProductGroup_SelectedIndexChanged);
            // 
            // txtSearch
            // 
            this.txtSearch.Dock = System.Windows.Forms.DockStyle.Right;
            this.txtSearch.ForeColor = System.Drawing.Color.DimGray;
            this.txtSearch.Location = new System.Drawing.Point(170, 0);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(70, 21);
            this.txtSearch.TabIndex = 5;
            this.txtSearch.Text = " Ara";
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            this.txtSearch.GotFocus += new System.EventHandler(this.txtSearch_GotFocus);
            this.txtSearch.LostFocus += new System.EventHandler(this.txtSearch_LostFocus);
            // 
            // tbCart
            // 
            this.tbCart.Controls.Add(this.dgCart);
            this.tbCart.Controls.Add(this.panel4);
            this.tbCart.Controls.Add(this.panel2);
            this.tbCart.Location = new System.Drawing.Point(0, 0);
            this.tbCart.Name = "tbCart";
            this.tbCart.Size = new System.Drawing.Size(232, 223);
            this.tbCart.Text = "Sepet";
            // 
            // dgCart
            // 
            this.dgCart.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dgCart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgCart.Location = new System.Drawing.Point(0, 22);
            this.dgCart.Name = "dgCart";
            this.dgCart.RowHeadersVisible = false;
            this.dgCart.Size = new System.Drawing.Size(232, 181);
            this.dgCart.TabIndex = 2;
            this.dgCart.DoubleClick += new System.EventHandler(this.dgCart_DoubleClick);
            this.dgCart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dgCart_MouseUp);
            this.dgCart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgCart_MouseDown);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.cbPayTerms);
            this.panel4.Controls.Add(this.dtShipDate);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(232, 22);
            // 
            // cbPayTerms
            // 
            this.cbPayTerms.Location = new System.Drawing.Point(0, 0);
            this.cbPayTerms.Name = "cbPayTerms";
            this.cbPayTerms.Size = new System.Drawing.Size(136, 22);
            this.cbPayTerms.TabIndex = 10;
            // 
            // dtShipDate
            // 
            this.dtShipDate.CustomFormat = "yyyy.MM.dd ddd";
            this.dtShipDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtShipDate.Location = new System.Drawing.Point(137, 0);
            this.dtShipDate.Name = "dtShipDate";
            this.dtShipDate.Size = new System.Drawing.Size(103, 22);
            this.dtShipDate.TabIndex = 0;
            this.dtShipDate.ValueChanged += new System.EventHandler(this.dtShipDate_ValueChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.txtTotalNet);
            this.panel2.Controls.Add(this.txtTotalDiscount);
            this.panel2.Controls.Add(this.label10);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 203);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(232, 20);
            // 
            // txtTotalNet
            // 
            this.txtTotalNet.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalNet.Location = new System.Drawing.Point(172, 0);
            this.txtTotalNet.Name = "txtTotalNet";
            this.txtTotalNet.Size = new System.Drawing.Size(62, 15);
            this.txtTotalNet.Text = "0";
            this.txtTotalNet.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtTotalDiscount
            // 
            this.txtTotalDiscount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalDiscount.Location = new System.Drawing.Point(56, 0);
            this.txtTotalDiscount.Name = "txtTotalDiscount";
            this.txtTotalDiscount.Size = new System.Drawing.Size(62, 15);
            this.txtTotalDiscount.Text = "0";
            this.txtTotalDiscount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.label10.Location = new System.Drawing.Point(121, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(89, 16);
            this.label10.Text = "Net Top.";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(91, 16);
            this.label2.Text = "Top. İnd.";
            // 
            // tbInfo
            // 
            this.tbInfo.BackColor = System.Drawing.SystemColors.Info;
            this.tbInfo.Controls.Add(this.label29);
            this.tbInfo.Controls.Add(this.txtDueDay);
            this.tbInfo.Controls.Add(this.label26);
            this.tbInfo.Controls.Add(this.txtRiskLimit);
            this.tbInfo.Controls.Add(this.lbDocNo);
            this.tbInfo.Controls.Add(this.label3);
            this.tbInfo.Controls.Add(this.txtWarnings);
            this.tbInfo.Controls.Add(this.label1);
            this.tbInfo.Controls.Add(this.txtDiscountPer);
            this.tbInfo.Controls.Add(this.label30);
            this.tbInfo.Controls.Add(this.txtWithoutDiscount);
            this.tbInfo.Controls.Add(this.label32);
            this.tbInfo.Controls.Add(this.txtFreeCost);
            this.tbInfo.Controls.Add(this.label22);
            this.tbInfo.Controls.Add(this.txtFreeCount);
            this.tbInfo.Controls.Add(this.label24);
            this.tbInfo.Controls.Add(this.txtTotalKind);
            this.tbInfo.Controls.Add(this.txtTotalCount);
            this.tbInfo.Controls.Add(this.label27);
            this.tbInfo.Controls.Add(this.label28);
            this.tbInfo.Controls.Add(this.txtTotalDiscount2);
            this.tbInfo.Controls.Add(this.label20);
            this.tbInfo.Controls.Add(this.txtTotalDiscountOverAlls);
            this.tbInfo.Controls.Add(this.label18);
            this.tbInfo.Controls.Add(this.txtTotalNet2);
            this.tbInfo.Controls.Add(this.label17);
            this.tbInfo.Controls.Add(this.txtTotalVat);
            this.tbInfo.Controls.Add(this.label5);
            this.tbInfo.Controls.Add(this.txtTotalDiscountOverItems);
            this.tbInfo.Controls.Add(this.txtTotalCost);
            this.tbInfo.Controls.Add(this.label14);
            this.tbInfo.Controls.Add(this.label16);
            this.tbInfo.Controls.Add(this.label4);
            this.tbInfo.Controls.Add(this.lblCustomer);
            this.tbInfo.Controls.Add(this.txtBalance);
            this.tbInfo.Controls.Add(this.label6);
            this.tbInfo.Controls.Add(this.txtRemainingRisk);
            this.tbInfo.Controls.Add(this.txtRisk);
            this.tbInfo.Controls.Add(this.label13);
            this.tbInfo.Controls.Add(this.label12);
            this.tbInfo.Location = new System.Drawing.Point(0, 0);
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.Size = new System.Drawing.Size(232, 223);
            this.tbInfo.Text = "Bilgiler";
            // 
            // label29
            // 
            this.label29.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label29.Location = new System.Drawing.Point(2, 180);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(61, 16);
            this.label29.Text = "Vade Günü";
            // 
            // txtDueDay
            // 
            this.txtDueDay.BackColor = System.Drawing.SystemColors.Info;
            this.txtDueDay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDueDay.Location = new System.Drawing.Point(51, 180);
            this.txtDueDay.Name = "txtDueDay";
            this.txtDueDay.Size = new System.Drawing.Size(65, 16);
            this.txtDueDay.Text = "0";
            this.txtDueDay.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label26
            // 
            this.label26.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label26.Location = new System.Drawing.Point(3, 24);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(61, 16);
            this.label26.Text = "Risk Limit";
            // 
            // txtRiskLimit
            // 
            this.txtRiskLimit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtRiskLimit.Location = new System.Drawing.Point(51, 24);
            this.txtRiskLimit.Name = "txtRiskLimit";
            this.txtRiskLimit.Size = new System.Drawing.Size(65, 16);
            this.txtRiskLimit.Text = "0";
            this.txtRiskLimit.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lbDocNo
            // 
            this.lbDocNo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lbDocNo.Location = new System.Drawing.Point(139, 59);
            this.lbDocNo.Name = "lbDocNo";
            this.lbDocNo.Size = new System.Drawing.Size(92, 20);
            this.lbDocNo.Text = "0";
            this.lbDocNo.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(118, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 20);
            this.label3.Text = "NO";
            // 
            // txtWarnings
            // 
            this.txtWarnings.BackColor = System.Drawing.SystemColors.Info;
            this.txtWarnings.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtWarnings.Location = new System.Drawing.Point(5, 219);
            this.txtWarnings.Multiline = true;
            this.txtWarnings.Name = "txtWarnings";
            this.txtWarnings.ReadOnly = true;
            this.txtWarnings.Size = new System.Drawing.Size(225, 40);
            this.txtWarnings.TabIndex = 34;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(3, 199);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(166, 18);
            this.label1.Text = "Uyarılar";
            // 
            // txtDiscountPer
            // 
            this.txtDiscountPer.BackColor = System.Drawing.SystemColors.Info;
            this.txtDiscountPer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtDiscountPer.Location = new System.Drawing.Point(166, 130);
            this.txtDiscountPer.Name = "txtDiscountPer";
            this.txtDiscountPer.Size = new System.Drawing.Size(65, 16);
            this.txtDiscountPer.Text = "0";
            this.txtDiscountPer.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label30
            // 
            this.label30.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label30.Location = new System.Drawing.Point(118, 130);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(61, 16);
            this.label30.Text = "İnd %";
            // 
            // txtWithoutDiscount
            // 
            this.txtWithoutDiscount.BackColor = System.Drawing.SystemColors.Info;
            this.txtWithoutDiscount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtWithoutDiscount.Location = new System.Drawing.Point(51, 130);
            this.txtWithoutDiscount.Name = "txtWithoutDiscount";
            this.txtWithoutDiscount.Size = new System.Drawing.Size(65, 16);
            this.txtWithoutDiscount.Text = "0";
            this.txtWithoutDiscount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label32
            // 
            this.label32.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label32.Location = new System.Drawing.Point(3, 130);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(61, 16);
            this.label32.Text = "İndirimsiz";
            // 
            // txtFreeCost
            // 
            this.txtFreeCost.BackColor = System.Drawing.SystemColors.Info;
            this.txtFreeCost.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtFreeCost.Location = new System.Drawing.Point(166, 164);
            this.txtFreeCost.Name = "txtFreeCost";
            this.txtFreeCost.Size = new System.Drawing.Size(65, 16);
            this.txtFreeCost.Text = "0";
            this.txtFreeCost.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label22
            // 
            this.label22.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label22.Location = new System.Drawing.Point(118, 164);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(73, 16);
            this.label22.Text = "Bed.Değer";
            // 
            // txtFreeCount
            // 
            this.txtFreeCount.BackColor = System.Drawing.SystemColors.Info;
            this.txtFreeCount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtFreeCount.Location = new System.Drawing.Point(166, 147);
            this.txtFreeCount.Name = "txtFreeCount";
            this.txtFreeCount.Size = new System.Drawing.Size(65, 16);
            this.txtFreeCount.Text = "0";
            this.txtFreeCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label24
            // 
            this.label24.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label24.Location = new System.Drawing.Point(118, 147);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(61, 16);
            this.label24.Text = "Bed.Adet.";
            // 
            // txtTotalKind
            // 
            this.txtTotalKind.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalKind.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalKind.Location = new System.Drawing.Point(51, 164);
            this.txtTotalKind.Name = "txtTotalKind";
            this.txtTotalKind.Size = new System.Drawing.Size(65, 16);
            this.txtTotalKind.Text = "0";
            this.txtTotalKind.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtTotalCount
            // 
            this.txtTotalCount.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalCount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalCount.Location = new System.Drawing.Point(51, 147);
            this.txtTotalCount.Name = "txtTotalCount";
            this.txtTotalCount.Size = new System.Drawing.Size(65, 16);
            this.txtTotalCount.Text = "0";
            this.txtTotalCount.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label27
            // 
            this.label27.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label27.Location = new System.Drawing.Point(2, 164);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(61, 16);
            this.label27.Text = "Çeşit";
            // 
            // label28
            // 
            this.label28.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label28.Location = new System.Drawing.Point(3, 147);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(61, 16);
            this.label28.Text = "Sat.Adet.";
            // 
            // txtTotalDiscount2
            // 
            this.txtTotalDiscount2.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalDiscount2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalDiscount2.Location = new System.Drawing.Point(166, 113);
            this.txtTotalDiscount2.Name = "txtTotalDiscount2";
            this.txtTotalDiscount2.Size = new System.Drawing.Size(65, 16);
            this.txtTotalDiscount2.Text = "0";
            this.txtTotalDiscount2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label20.Location = new System.Drawing.Point(118, 113);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(61, 16);
            this.label20.Text = "Top. İnd.";
            // 
            // txtTotalDiscountOverAlls
            // 
            this.txtTotalDiscountOverAlls.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalDiscountOverAlls.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalDiscountOverAlls.Location = new System.Drawing.Point(166, 96);
            this.txtTotalDiscountOverAlls.Name = "txtTotalDiscountOverAlls";
            this.txtTotalDiscountOverAlls.Size = new System.Drawing.Size(65, 16);
            this.txtTotalDiscountOverAlls.Text = "0";
            this.txtTotalDiscountOverAlls.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label18.Location = new System.Drawing.Point(118, 96);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(61, 16);
            this.label18.Text = "Fat.A.İnd.";
            // 
            // txtTotalNet2
            // 
            this.txtTotalNet2.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalNet2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalNet2.Location = new System.Drawing.Point(51, 113);
            this.txtTotalNet2.Name = "txtTotalNet2";
            this.txtTotalNet2.Size = new System.Drawing.Size(65, 16);
            this.txtTotalNet2.Text = "0";
            this.txtTotalNet2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label17
            // 
            this.label17.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label17.Location = new System.Drawing.Point(3, 113);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(61, 16);
            this.label17.Text = "Net";
            // 
            // txtTotalVat
            // 
            this.txtTotalVat.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalVat.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalVat.Location = new System.Drawing.Point(51, 96);
            this.txtTotalVat.Name = "txtTotalVat";
            this.txtTotalVat.Size = new System.Drawing.Size(65, 16);
            this.txtTotalVat.Text = "0";
            this.txtTotalVat.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(3, 96);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 16);
            this.label5.Text = "KDV";
            // 
            // txtTotalDiscountOverItems
            // 
            this.txtTotalDiscountOverItems.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalDiscountOverItems.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalDiscountOverItems.Location = new System.Drawing.Point(166, 79);
            this.txtTotalDiscountOverItems.Name = "txtTotalDiscountOverItems";
            this.txtTotalDiscountOverItems.Size = new System.Drawing.Size(65, 16);
            this.txtTotalDiscountOverItems.Text = "0";
            this.txtTotalDiscountOverItems.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtTotalCost
            // 
            this.txtTotalCost.BackColor = System.Drawing.SystemColors.Info;
            this.txtTotalCost.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtTotalCost.Location = new System.Drawing.Point(51, 79);
            this.txtTotalCost.Name = "txtTotalCost";
            this.txtTotalCost.Size = new System.Drawing.Size(65, 16);
            this.txtTotalCost.Text = "0";
            this.txtTotalCost.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label14.Location = new System.Drawing.Point(118, 79);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(61, 16);
            this.label14.Text = "Satır İnd.";
            // 
            // label16
            // 
            this.label16.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label16.Location = new System.Drawing.Point(3, 79);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(61, 16);
            this.label16.Text = "Toplam";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(3, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(93, 18);
            this.label4.Text = "Sipariş";
            // 
            // lblCustomer
            // 
            this.lblCustomer.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblCustomer.Location = new System.Drawing.Point(3, 2);
            this.lblCustomer.Name = "lblCustomer";
            this.lblCustomer.Size = new System.Drawing.Size(234, 18);
            this.lblCustomer.Text = "Customer";
            // 
            // txtBalance
            // 
            this.txtBalance.BackColor = System.Drawing.SystemColors.Info;
            this.txtBalance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtBalance.Location = new System.Drawing.Point(51, 41);
            this.txtBalance.Name = "txtBalance";
            this.txtBalance.Size = new System.Drawing.Size(65, 16);
            this.txtBalance.Text = "0";
            this.txtBalance.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(3, 41);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 16);
            this.label6.Text = "Bakiye";
            // 
            // txtRemainingRisk
            // 
            this.txtRemainingRisk.BackColor = System.Drawing.SystemColors.Info;
            this.txtRemainingRisk.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtRemainingRisk.Location = new System.Drawing.Point(166, 24);
            this.txtRemainingRisk.Name = "txtRemainingRisk";
            this.txtRemainingRisk.Size = new System.Drawing.Size(65, 16);
            this.txtRemainingRisk.Text = "0";
            this.txtRemainingRisk.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtRisk
            // 
            this.txtRisk.BackColor = System.Drawing.SystemColors.Info;
            this.txtRisk.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtRisk.Location = new System.Drawing.Point(166, 41);
            this.txtRisk.Name = "txtRisk";
            this.txtRisk.Size = new System.Drawing.Size(65, 16);
            this.txtRisk.Text = "0";
            this.txtRisk.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label13
            // 
            this.label13.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label13.Location = new System.Drawing.Point(118, 24);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(61, 16);
            this.label13.Text = "Kal.Risk";
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label12.Location = new System.Drawing.Point(118, 41);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(61, 16);
            this.label12.Text = "Risk";
            // 
            // tbNotes
            // 
            this.tbNotes.Controls.Add(this.label31);
            this.tbNotes.Controls.Add(this.txtCustomerDocNo);
            this.tbNotes.Controls.Add(this.txtNote);
            this.tbNotes.Location = new System.Drawing.Point(0, 0);
            this.tbNotes.Name = "tbNotes";
            this.tbNotes.Size = new System.Drawing.Size(232, 223);
            this.tbNotes.Text = "Notlar";
            // 
            // label31
            // 
            this.label31.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.label31.Location = new System.Drawing.Point(7, 8);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(115, 20);
            this.label31.Text = "Müşteri Sipariş No:";
            // 
            // txtCustomerDocNo
            // 
            this.txtCustomerDocNo.Location = new System.Drawing.Point(128, 7);
            this.txtCustomerDocNo.Name = "txtCustomerDocNo";
            this.txtCustomerDocNo.Size = new System.Drawing.Size(100, 21);
            this.txtCustomerDocNo.TabIndex = 1;
            // 
            // txtNote
            // 
            this.txtNote.Location = new System.Drawing.Point(7, 37);
            this.txtNote.MaxLength = 4000;
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtNote.Size = new System.Drawing.Size(221, 136);
            this.txtNote.TabIndex = 0;
            // 
            // tbWeb
            // 
            this.tbWeb.BackColor = System.Drawing.SystemColors.Info;
            this.tbWeb.Controls.Add(this.webBrowser);
            this.tbWeb.Controls.Add(this.txtWebStatus);
            this.tbWeb.Location = new System.Drawing.Point(0, 0);
            this.tbWeb.Name = "tbWeb";
            this.tbWeb.Size = new System.Drawing.Size(232, 223);
            this.tbWeb.Text = "Web";
            // 
            // webBrowser
            // 
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(240, 271);
            // 
            // txtWebStatus
            // 
            this.txtWebStatus.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.txtWebStatus.Location = new System.Drawing.Point(3, 4);
            this.txtWebStatus.Name = "txtWebStatus";
            this.txtWebStatus.Size = new System.Drawing.Size(100, 20);
            this.txtWebStatus.Text = "Bağlantı Yok";
            // 
            // tbCompany
            // 
            this.tbCompany.Controls.Add(this.rbIndirectShip);
            this.tbCompany.Controls.Add(this.rbDirectShip);
            this.tbCompany.Controls.Add(this.label25);
            this.tbCompany.Controls.Add(this.label23);
            this.tbCompany.Controls.Add(this.label21);
            this.tbCompany.Controls.Add(this.cbSubCompany);
            this.tbCompany.Controls.Add(this.cbCompany);
            this.tbCompany.Location = new System.Drawing.Point(0, 0);
            this.tbCompany.Name = "tbCompany";
            this.tbCompany.Size = new System.Drawing.Size(232, 223);
            this.tbCompany.Text = "Sevk";
            // 
            // rbIndirectShip
            // 
            this.rbIndirectShip.Checked = true;
            this.rbIndirectShip.Location = new System.Drawing.Point(124, 65);
            this.rbIndirectShip.Name = "rbIndirectShip";
            this.rbIndirectShip.Size = new System.Drawing.Size(100, 20);
            this.rbIndirectShip.TabIndex = 6;
            this.rbIndirectShip.Text = "İndirekt Sevk";
            this.rbIndirectShip.CheckedChanged += new System.EventHandler(this.rbIndirectShip_CheckedChanged);
            // 
            // rbDirectShip
            // 
            this.rbDirectShip.Location = new System.Drawing.Point(18, 66);
            this.rbDirectShip.Name = "rbDirectShip";
            this.rbDirectShip.Size = new System.Drawing.Size(100, 20);
            this.rbDirectShip.TabIndex = 5;
            this.rbDirectShip.TabStop = false;
            this.rbDirectShip.Text = "Direkt Sevk";
            this.rbDirectShip.CheckedChanged += new System.EventHandler(this.rbDirectShip_CheckedChanged);
            // 
            // label25
            // 
            this.label25.Location = new System.Drawing.Point(18, 16);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(202, 46);
            this.label25.Text = "label25";
            // 
            // label23
            // 
            this.label23.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label23.Location = new System.Drawing.Point(7, 150);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(100, 46);
            this.label23.Text = "Alt Bayi / Bayi Şube:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label21.Location = new System.Drawing.Point(7, 110);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(100, 20);
            this.label21.Text = "Bayi:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cbSubCompany
            // 
            this.cbSubCompany.Location = new System.Drawing.Point(120, 156);
            this.cbSubCompany.Name = "cbSubCompany";
            this.cbSubCompany.Size = new System.Drawing.Size(100, 22);
            this.cbSubCompany.TabIndex = 1;
            // 
            // cbCompany
            // 
            this.cbCompany.Location = new System.Drawing.Point(120, 108);
            this.cbCompany.Name = "cbCompany";
            this.cbCompany.Size = new System.Drawing.Size(100, 22);
            this.cbCompany.TabIndex = 0;
            // 
            // tbExtraInfo
            // 
            this.tbExtraInfo.AutoScrollMargin = new System.Drawing.Size(0, 20);
            this.tbExtraInfo.BackColor = System.Drawing.SystemColors.Info;
            this.tbExtraInfo.Controls.Add(this.cbgk10);
            this.tbExtraInfo.Controls.Add(this.lblGK10);
            this.tbExtraInfo.Controls.Add(this.cbgk9);
            this.tbExtraInfo.Controls.Add(this.lblGK9);
            this.tbExtraInfo.Controls.Add(this.cbgk8);
            this.tbExtraInfo.Controls.Add(this.lblGK8);
            this.tbExtraInfo.Controls.Add(this.cbgk7);
            this.tbExtraInfo.Controls.Add(this.lblGK7);
            this.tbExtraInfo.Controls.Add(this.cbgk6);
            this.tbExtraInfo.Controls.Add(this.lblGK6);
            this.tbExtraInfo.Controls.Add(this.cbgk5);
            this.tbExtraInfo.Controls.Add(this.lblGK5);
            this.tbExtraInfo.Controls.Add(this.cbgk4);
            this.tbExtraInfo.Controls.Add(this.lblGK4);
            this.tbExtraInfo.Controls.Add(this.cbgk3);
            this.tbExtraInfo.Controls.Add(this.lblGK3);
            this.tbExtraInfo.Controls.Add(this.cbgk2);
            this.tbExtraInfo.Controls.Add(this.lblGK2);
            this.tbExtraInfo.Controls.Add(this.cbgk1);
            this.tbExtraInfo.Controls.Add(this.lblGK1);
            this.tbExtraInfo.Location = new System.Drawing.Point(0, 0);
            this.tbExtraInfo.Name = "tbExtraInfo";
            this.tbExtraInfo.Size = new System.Drawing.Size(232, 223);
            this.tbExtraInfo.Text = "Ek Bilgiler";
            // 
            // cbgk10
            // 
            this.cbgk10.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk10.Location = new System.Drawing.Point(116, 195);
            this.cbgk10.Name = "cbgk10";
            this.cbgk10.Size = new System.Drawing.Size(100, 20);
            this.cbgk10.TabIndex = 27;
            // 
            // lblGK10
            // 
            this.lblGK10.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK10.Location = new System.Drawing.Point(6, 197);
            this.lblGK10.Name = "lblGK10";
            this.lblGK10.Size = new System.Drawing.Size(100, 20);
            this.lblGK10.Text = "Grup Kod10:";
            // 
            // cbgk9
            // 
            this.cbgk9.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk9.Location = new System.Drawing.Point(116, 174);
            this.cbgk9.Name = "cbgk9";
            this.cbgk9.Size = new System.Drawing.Size(100, 20);
            this.cbgk9.TabIndex = 24;
            // 
            // lblGK9
            // 
            this.lblGK9.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK9.Location = new System.Drawing.Point(6, 176);
            this.lblGK9.Name = "lblGK9";
            this.lblGK9.Size = new System.Drawing.Size(100, 20);
            this.lblGK9.Text = "Grup Kod9:";
            // 
            // cbgk8
            // 
            this.cbgk8.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk8.Location = new System.Drawing.Point(116, 153);
            this.cbgk8.Name = "cbgk8";
            this.cbgk8.Size = new System.Drawing.Size(100, 20);
            this.cbgk8.TabIndex = 21;
            // 
            // lblGK8
            // 
            this.lblGK8.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK8.Location = new System.Drawing.Point(6, 155);
            this.lblGK8.Name = "lblGK8";
            this.lblGK8.Size = new System.Drawing.Size(100, 20);
            this.lblGK8.Text = "Grup Kod8:";
            // 
            // cbgk7
            // 
            this.cbgk7.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk7.Location = new System.Drawing.Point(116, 132);
            this.cbgk7.Name = "cbgk7";
            this.cbgk7.Size = new System.Drawing.Size(100, 20);
            this.cbgk7.TabIndex = 18;
            // 
            // lblGK7
            // 
            this.lblGK7.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK7.Location = new System.Drawing.Point(6, 134);
            this.lblGK7.Name = "lblGK7";
            this.lblGK7.Size = new System.Drawing.Size(100, 20);
            this.lblGK7.Text = "Grup Kod7:";
            // 
            // cbgk6
            // 
            this.cbgk6.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk6.Location = new System.Drawing.Point(116, 111);
            this.cbgk6.Name = "cbgk6";
            this.cbgk6.Size = new System.Drawing.Size(100, 20);
            this.cbgk6.TabIndex = 15;
            // 
            // lblGK6
            // 
            this.lblGK6.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK6.Location = new System.Drawing.Point(6, 113);
            this.lblGK6.Name = "lblGK6";
            this.lblGK6.Size = new System.Drawing.Size(100, 20);
            this.lblGK6.Text = "Grup Kod6:";
            // 
            // cbgk5
            // 
            this.cbgk5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk5.Location = new System.Drawing.Point(116, 90);
            this.cbgk5.Name = "cbgk5";
            this.cbgk5.Size = new System.Drawing.Size(100, 20);
            this.cbgk5.TabIndex = 12;
            // 
            // lblGK5
            // 
            this.lblGK5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK5.Location = new System.Drawing.Point(6, 92);
            this.lblGK5.Name = "lblGK5";
            this.lblGK5.Size = new System.Drawing.Size(100, 20);
            this.lblGK5.Text = "Grup Kod5:";
            // 
            // cbgk4
            // 
            this.cbgk4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk4.Location = new System.Drawing.Point(116, 69);
            this.cbgk4.Name = "cbgk4";
            this.cbgk4.Size = new System.Drawing.Size(100, 20);
            this.cbgk4.TabIndex = 9;
            // 
            // lblGK4
            // 
            this.lblGK4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK4.Location = new System.Drawing.Point(6, 71);
            this.lblGK4.Name = "lblGK4";
            this.lblGK4.Size = new System.Drawing.Size(100, 20);
            this.lblGK4.Text = "Grup Kod4:";
            // 
            // cbgk3
            // 
            this.cbgk3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk3.Location = new System.Drawing.Point(116, 48);
            this.cbgk3.Name = "cbgk3";
            this.cbgk3.Size = new System.Drawing.Size(100, 20);
            this.cbgk3.TabIndex = 6;
            // 
            // lblGK3
            // 
            this.lblGK3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK3.Location = new System.Drawing.Point(6, 50);
            this.lblGK3.Name = "lblGK3";
            this.lblGK3.Size = new System.Drawing.Size(100, 20);
            this.lblGK3.Text = "Grup Kod3:";
            // 
            // cbgk2
            // 
            this.cbgk2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk2.Location = new System.Drawing.Point(116, 27);
            this.cbgk2.Name = "cbgk2";
            this.cbgk2.Size = new System.Drawing.Size(100, 20);
            this.cbgk2.TabIndex = 3;
            // 
            // lblGK2
            // 
            this.lblGK2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK2.Location = new System.Drawing.Point(6, 29);
            this.lblGK2.Name = "lblGK2";
            this.lblGK2.Size = new System.Drawing.Size(100, 20);
            this.lblGK2.Text = "Grup Kod2:";
            // 
            // cbgk1
            // 
            this.cbgk1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.cbgk1.Location = new System.Drawing.Point(116, 6);
            this.cbgk1.Name = "cbgk1";
            this.cbgk1.Size = new System.Drawing.Size(100, 20);
            this.cbgk1.TabIndex = 1;
            // 
            // lblGK1
            // 
            this.lblGK1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.lblGK1.Location = new System.Drawing.Point(6, 8);
            this.lblGK1.Name = "lblGK1";
            this.lblGK1.Size = new System.Drawing.Size(100, 20);
            this.lblGK1.Text = "Grup Kod1:";
            // 
            // mnProduct
            // 
            this.mnProduct.MenuItems.Add(this.miAddProduct);
            this.mnProduct.MenuItems.Add(this.miShowInCart);
            this.mnProduct.MenuItems.Add(this.miRemoveFromCart);
            this.mnProduct.MenuItems.Add(this.miAlternativeProduct);
            this.mnProduct.MenuItems.Add(this.menuItem5);
            this.mnProduct.MenuItems.Add(this.miWiden);
            this.mnProduct.MenuItems.Add(this.miProductNames);
            this.mnProduct.MenuItems.Add(this.miCodes);
            this.mnProduct.MenuItems.Add(this.miProductNamesAndCodes);
            this.mnProduct.MenuItems.Add(this.menuItem1);
            this.mnProduct.MenuItems.Add(this.miCartInfo);
            this.mnProduct.MenuItems.Add(this.miInstoreInfo);
            this.mnProduct.MenuItems.Add(this.miAllInfo);
            // 
            // miAddProduct
            // 
            this.miAddProduct.Text = "Ekle...";
            this.miAddProduct.Click += new System.EventHandler(this.miAddProduct_Click);
            // 
            // miShowInCart
            // 
            this.miShowInCart.Text = "Sepette Göster";
            this.miShowInCart.Click += new System.EventHandler(this.miShowInCart_Click);
            // 
            // miRemoveFromCart
            // 
            this.miRemoveFromCart.Text = "Sepetten Sil";
            this.miRemoveFromCart.Click += new System.EventHandler(this.miRemoveFromCart_Click);
            // 
            // miAlternativeProduct
            // 
            this.miAlternativeProduct.Text = "Alternatif Ürün";
            this.miAlternativeProduct.Click += new System.EventHandler(this.miAlternativeProduct_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // miWiden
            // 
            this.miWiden.Text = "Adı Genişlet/Daralt";
            this.miWiden.Click += new System.EventHandler(this.miWiden_Click);
            // 
            // miProductNames
            // 
            this.miProductNames.Text = "Ürün Adı";
            this.miProductNames.Click += new System.EventHandler(this.miProductNames_Click);
            // 
            // miCodes
            // 
            this.miCodes.MenuItems.Add(this.miCode);
            this.miCodes.MenuItems.Add(this.miCyphcode);
            this.miCodes.MenuItems.Add(this.miSpeCode);
            this.miCodes.Text = "Ürün Kodu";
            this.miCodes.Click += new System.EventHandler(this.miCodes_Click);
            // 
            // miCode
            // 
            this.miCode.Text = "Ürün Kodu";
            this.miCode.Click += new System.EventHandler(this.miCode_Click);
            // 
            // miCyphcode
            // 
            this.miCyphcode.Text = "Yetki Kodu";
            this.miCyphcode.Click += new System.EventHandler(this.miCyphcode_Click);
            // 
            // miSpeCode
            // 
            this.miSpeCode.Text = "Özel Kodu";
            this.miSpeCode.Click += new System.EventHandler(this.miSpeCode_Click);
            // 
            // miProductNamesAndCodes
            // 
            this.miProductNamesAndCodes.Text = "Ürün Adı + Kodu";
            this.miProductNamesAndCodes.Click += new System.EventHandler(this.miProductNamesAndCodes_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // miCartInfo
            // 
            this.miCartInfo.Checked = true;
            this.miCartInfo.Text = "Sepet Bilgisi";
            this.miCartInfo.Click += new System.EventHandler(this.miCartInfo_Click);
            // 
            // miInstoreInfo
            // 
            this.miInstoreInfo.Text = "Raf Bilgisi";
            this.miInstoreInfo.Click += new System.EventHandler(this.miInstoreInfo_Click);
            // 
            // miAllInfo
            // 
            this.miAllInfo.Text = "Tümü";
            this.miAllInfo.Click += new System.EventHandler(this.miAllInfo_Click);
            // 
            // mnCart
            // 
            this.mnCart.MenuItems.Add(this.miRemoveLine);
            this.mnCart.MenuItems.Add(this.miRemoveAll);
            this.mnCart.MenuItems.Add(this.miShowProduct);
            this.mnCart.MenuItems.Add(this.miSalesmanDiscount);
            this.mnCart.MenuItems.Add(this.miOverallDiscount);
            this.mnCart.MenuItems.Add(this.miChangeAmount);
            // 
            // miRemoveLine
            // 
            this.miRemoveLine.Text = "Satırı Sil";
            this.miRemoveLine.Click += new System.EventHandler(this.miRemoveLine_Click);
            // 
            // miRemoveAll
            // 
            this.miRemoveAll.Text = "Tümünü Sil";
            this.miRemoveAll.Click += new System.EventHandler(this.miRemoveAll_Click);
            // 
            // miShowProduct
            // 
            this.miShowProduct.Text = "Ürüne Git";
            this.miShowProduct.Click += new System.EventHandler(this.miShowProduct_Click);
            // 
            // miSalesmanDiscount
            // 
            this.miSalesmanDiscount.Text = "Satır İndirimi...";
            this.miSalesmanDiscount.Click += new System.EventHandler(this.miSalesmanDiscount_Click);
            // 
            // miOverallDiscount
            // 
            this.miOverallDiscount.Text = "Fatura Altı İndirimi...";
            this.miOverallDiscount.Click += new System.EventHandler(this.miOverallDiscount_Click);
            // 
            // miChangeAmount
            // 
            this.miChangeAmount.Text = "Miktar Değiştir...";
            this.miChangeAmount.Click += new System.EventHandler(this.miChangeAmount_Click);
            // 
            // pnlDiscount
            // 
            this.pnlDiscount.Controls.Add(this.nudDiscountPrecision);
            this.pnlDiscount.Controls.Add(this.label19);
            this.pnlDiscount.Controls.Add(this.panel12);
            this.pnlDiscount.Controls.Add(this.panel13);
            this.pnlDiscount.Controls.Add(this.panel11);
            this.pnlDiscount.Controls.Add(this.panel10);
            this.pnlDiscount.Controls.Add(this.nudDiscount);
            this.pnlDiscount.Controls.Add(this.btnDiscount);
            this.pnlDiscount.Controls.Add(this.label8);
            this.pnlDiscount.Controls.Add(this.lblDiscount);
            this.pnlDiscount.Location = new System.Drawing.Point(30, 50);
            this.pnlDiscount.Name = "pnlDiscount";
            this.pnlDiscount.Size = new System.Drawing.Size(169, 110);
            this.pnlDiscount.Visible = false;
            // 
            // nudDiscountPrecision
            // 
            this.nudDiscountPrecision.Location = new System.Drawing.Point(90, 46);
            this.nudDiscountPrecision.Name = "nudDiscountPrecision";
            this.nudDiscountPrecision.Size = new System.Drawing.Size(51, 22);
            this.nudDiscountPrecision.TabIndex = 10;
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.label19.Location = new System.Drawing.Point(86, 52);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(12, 16);
            this.label19.Text = ",";
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel12.Controls.Add(this.panel1);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel12.Location = new System.Drawing.Point(1, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(167, 10);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.WindowFrame;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(167, 1);
            // 
            // panel13
            // 
            this.panel13.BackColor = System.Drawing.SystemColors.ControlText;
            this.panel13.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel13.Location = new System.Drawing.Point(1, 109);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(167, 1);
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.SystemColors.ControlText;
            this.panel11.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel11.Location = new System.Drawing.Point(168, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(1, 110);
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.SystemColors.ControlText;
            this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel10.Location = new System.Drawing.Point(0, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(1, 110);
            // 
            // nudDiscount
            // 
            this.nudDiscount.Location = new System.Drawing.Point(32, 46);
            this.nudDiscount.Name = "nudDiscount";
            this.nudDiscount.Size = new System.Drawing.Size(51, 22);
            this.nudDiscount.TabIndex = 4;
            // 
            // btnDiscount
            // 
            this.btnDiscount.Location = new System.Drawing.Point(58, 76);
            this.btnDiscount.Name = "btnDiscount";
            this.btnDiscount.Size = new System.Drawing.Size(64, 24);
            this.btnDiscount.TabIndex = 5;
            this.btnDiscount.Text = "Tamam";
            this.btnDiscount.Click += new System.EventHandler(this.btnDiscount_Click);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.label8.Location = new System.Drawing.Point(8, 52);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(16, 16);
            this.label8.Text = "%";
            // 
            // lblDiscount
            // 
            this.lblDiscount.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
            this.lblDiscount.Location = new System.Drawing.Point(53, 11);
            this.lblDiscount.Name = "lblDiscount";
            this.lblDiscount.Size = new System.Drawing.Size(80, 32);
            this.lblDiscount.Text = "Satır Altı İndirimi";
            this.lblDiscount.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miOptions);
            this.mainMenu.MenuItems.Add(this.miExit);
            // 
            // miOptions
            // 
            this.miOptions.MenuItems.Add(this.miCampaign);
            this.miOptions.MenuItems.Add(this.miRemoveCampaign);
            this.miOptions.MenuItems.Add(this.menuItem4);
            this.miOptions.MenuItems.Add(this.miAllocationCheck);
            this.miOptions.MenuItems.Add(this.miSuggestOrder);
            this.miOptions.MenuItems.Add(this.miSuggestOrderApply);
            this.miOptions.MenuItems.Add(this.menuItem2);
            this.miOptions.MenuItems.Add(this.miNotes);
            this.miOptions.MenuItems.Add(this.miPayments);
            this.miOptions.MenuItems.Add(this.menuItem3);
            this.miOptions.MenuItems.Add(this.miPriced);
            this.miOptions.MenuItems.Add(this.miStocked);
            this.miOptions.MenuItems.Add(this.miPriorProducts);
            this.miOptions.MenuItems.Add(this.miFavoriteProducts);
            this.miOptions.MenuItems.Add(this.menuItem7);
            this.miOptions.MenuItems.Add(this.miCalc);
            this.miOptions.MenuItems.Add(this.miDocNo);
            this.miOptions.MenuItems.Add(this.menuItem6);
            this.miOptions.MenuItems.Add(this.miPrinting);
            this.miOptions.MenuItems.Add(this.miPrintInvoice);
            this.miOptions.MenuItems.Add(this.menuItem8);
            this.miOptions.MenuItems.Add(this.miChangeOrderDate);
            this.miOptions.Text = "İşlemler";
            // 
            // miCampaign
            // 
            this.miCampaign.Text = "Kampanya Uygula";
            this.miCampaign.Click += new System.EventHandler(this.miCampaign_Click);
            // 
            // miRemoveCampaign
            // 
            this.miRemoveCampaign.Text = "Kampanya Sil";
            this.miRemoveCampaign.Click += new System.EventHandler(this.miRemoveCampaign_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // miAllocationCheck
            // 
            this.miAllocationCheck.Text = "Alokasyon Kontrolü";
            this.miAllocationCheck.Click += new System.EventHandler(this.miAllocationCheck_Click);
            // 
            // miSuggestOrder
            // 
            this.miSuggestOrder.Text = "Öneri Sipariş Hazırla";
            this.miSuggestOrder.Click += new System.EventHandler(this.miSuggestOrder_Click);
            // 
            // miSuggestOrderApply
            // 
            this.miSuggestOrderApply.Text = "Öneri Sipariş Uygula";
            this.miSuggestOrderApply.Click += new System.EventHandler(this.miSuggestOrderApply_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // miNotes
            // 
            this.miNotes.Text = "Geçmiş Notlar";
            this.miNotes.Click += new System.EventHandler(this.miNotes_Click);
            // 
            // miPayments
            // 
            this.miPayments.Text = "Geçmiş Tahsilatlar";
            this.miPayments.Click += new System.EventHandler(this.miPayments_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // miPriced
            // 
            this.miPriced.Text = "Fiyatlı Ürünler";
            this.miPriced.Click += new System.EventHandler(this.miPriced_Click);
            // 
            // miStocked
            // 
            this.miStocked.Text = "Stoklu Ürünler";
            this.miStocked.Click += new System.EventHandler(this.miStocked_Click);
            // 
            // miPriorProducts
            // 
            this.miPriorProducts.Text = "Öncelikli Ürünler";
            this.miPriorProducts.Click += new System.EventHandler(this.miPriorProducts_Click);
            // 
            // miFavoriteProducts
            // 
            this.miFavoriteProducts.Text = "Favori Ürünler";
            this.miFavoriteProducts.Click += new System.EventHandler(this.miFavoriteProducts_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "-";
            // 
            // miCalc
            // 
            this.miCalc.Text = "Hesap Makinası";
            this.miCalc.Click += new System.EventHandler(this.miCalc_Click);
            // 
            // miDocNo
            // 
            this.miDocNo.Text = "Belge Numarası";
            this.miDocNo.Click += new System.EventHandler(this.miDocNo_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // miPrinting
            // 
            this.miPrinting.Text = "Faturayı İptal Et ve Yeni Yazdır";
            this.miPrinting.Click += new System.EventHandler(this.miPrinting_Click);
            // 
            // miPrintInvoice
            // 
            this.miPrintInvoice.Text = "Faturayı Yazdır";
            this.miPrintInvoice.Click += new System.EventHandler(this.miPrintInvoice_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Text = "-";
            // 
            // miChangeOrderDate
            // 
            this.miChangeOrderDate.Text = "Fatura Tarihi Değiştir";
            this.miChangeOrderDate.Click += new System.EventHandler(this.miChangeOrderDate_Click);
            // 
            // miExit
            // 
            this.miExit.Text = "Çıkış";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // inputPanel
            // 
            this.inputPanel.EnabledChanged += new System.EventHandler(this.inputPanel_EnabledChanged);
            // 
            // pnlInputArea
            // 
            this.pnlInputArea.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlInputArea.Location = new System.Drawing.Point(0, 249);
            this.pnlInputArea.Name = "pnlInputArea";
            this.pnlInputArea.Size = new System.Drawing.Size(240, 19);
            // 
            // ımageList1
            // 
            this.ımageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // frmOrderGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.pnlDiscount);
            this.Controls.Add(this.pnlInputArea);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "frmOrderGrid";
            this.Text = "Sipariş - Focus";
            this.Load += new System.EventHandler(this.frmOrderGrid_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmOrderGrid_Closing);
            this.tabControl.ResumeLayout(false);
            this.tbProducts.ResumeLayout(false);
            this.pnAddCart.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.pnlUnit.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.tbCart.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tbInfo.ResumeLayout(false);
            this.tbNotes.ResumeLayout(false);
            this.tbWeb.ResumeLayout(false);
            this.tbCompany.ResumeLayout(false);
            this.tbExtraInfo.ResumeLayout(false);
            this.pnlDiscount.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
