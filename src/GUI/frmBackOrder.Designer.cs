#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace bravaNia.src.GUI
{
    public partial class frmBackOrder : Form
    {
        /// <summary>
        /// Builds every control; the add-to-cart keypad and discount panels start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            mainMenu1 = new MainMenu();
            menuItem1 = new MenuItem();
            miFavoritedProducts = new MenuItem();
            menuItem4 = new MenuItem();
            miPrinting = new MenuItem();
            miPrintInvoice = new MenuItem();
            menuItem7 = new MenuItem();
            miCalc = new MenuItem();
            miDocNo = new MenuItem();
            menuItem2 = new MenuItem();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            panel1 = new Panel();
            pnAddCart = new Panel();
            panel9 = new Panel();
            radioButton5 = new RadioButton();
            radioButton4 = new RadioButton();
            radioButton3 = new RadioButton();
            radioButton2 = new RadioButton();
            radioButton1 = new RadioButton();
            txtQuantity = new TextBox();
            num3 = new Button();
            txtAddCartTotalCost = new TextBox();
            label3 = new Label();
            txtCustomPrice = new TextBox();
            label4 = new Label();
            nudQuantity = new NumericUpDown();
            label5 = new Label();
            panel14 = new Panel();
            panel15 = new Panel();
            panel16 = new Panel();
            panel17 = new Panel();
            panel18 = new Panel();
            numC = new Button();
            numDot = new Button();
            num0 = new Button();
            num9 = new Button();
            num8 = new Button();
            num7 = new Button();
            num6 = new Button();
            num5 = new Button();
            num4 = new Button();
            num2 = new Button();
            num1 = new Button();
            btnAddCart = new Button();
            button14 = new Button();
            txtBarcode = new TextBox();
            dgProducts = new DataGrid();
            panel2 = new Panel();
            cbProductBrand = new ComboBox();
            cbProductGroup = new ComboBox();
            txtSearch = new TextBox();
            tabPage3 = new TabPage();
            panel5 = new Panel();
            DocumentLabel = new Label();
            lbDocNo = new Label();
            lblTitle = new Label();
            lblTotal = new Label();
            panel4 = new Panel();
            tabPage2 = new TabPage();
            panel3 = new Panel();
            panel8 = new Panel();
            txtTotalNet = new Label();
            txtTotalDiscount = new Label();
            label10 = new Label();
            label2 = new Label();
            panel6 = new Panel();
            dgLoaded = new DataGrid();
            panel7 = new Panel();
            cmbBackOrderType = new ComboBox();
            cmbWarehouseType = new ComboBox();
            cbPayTerms = new ComboBox();
            tabPage4 = new TabPage();
            txtNote = new TextBox();
            pnlDiscount = new Panel();
            panel12 = new Panel();
            panel13 = new Panel();
            panel11 = new Panel();
            panel10 = new Panel();
            nudDiscount = new NumericUpDown();
            btnDiscount = new Button();
            label8 = new Label();
            lblDiscount = new Label();
            mnProduct = new ContextMenu();
            miAddProduct = new MenuItem();
            miShowInCart = new MenuItem();
            miRemoveFromCart = new MenuItem();
            menuItem5 = new MenuItem();
            miCodes = new MenuItem();
            miProductNames = new MenuItem();
            miProductNamesAndCodes = new MenuItem();
            miFavoriteProducts = new MenuItem();
            mnCart = new ContextMenu();
            miRemoveLine = new MenuItem();
            miRemoveAll = new MenuItem();
            miShowProduct = new MenuItem();
            miSalesmanDiscount = new MenuItem();
            miOverallDiscount = new MenuItem();
            pnlUnit = new Panel();
            label1 = new Label();
            lblPrice = new Label();
            lblAmount = new Label();
            pnBorderBottom = new Panel();
            pnBorderLeft = new Panel();
            pnBorderTop = new Panel();
            pnBorderRight = new Panel();
            pnAddCartHeader = new Panel();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            panel1.SuspendLayout();
            pnAddCart.SuspendLayout();
            panel9.SuspendLayout();
            panel2.SuspendLayout();
            tabPage3.SuspendLayout();
            panel5.SuspendLayout();
            tabPage2.SuspendLayout();
            panel3.SuspendLayout();
            panel8.SuspendLayout();
            panel6.SuspendLayout();
            panel7.SuspendLayout();
            tabPage4.SuspendLayout();
            pnlDiscount.SuspendLayout();
            SuspendLayout();
            // 
            // mainMenu1
            // 
            mainMenu1.MenuItems.Add(menuItem1);
            mainMenu1.MenuItems.Add(menuItem2);
            // 
            // menuItem1
            // 
            menuItem1.MenuItems.Add(miFavoritedProducts);
            menuItem1.MenuItems.Add(menuItem4);
            menuItem1.MenuItems.Add(miPrinting);
            menuItem1.MenuItems.Add(miPrintInvoice);
            menuItem1.MenuItems.Add(menuItem7);
            menuItem1.MenuItems.Add(miCalc);
            menuItem1.MenuItems.Add(miDocNo);
            menuItem1.Text = "İşlemler";
            // 
            // miFavoritedProducts
            // 
            miFavoritedProducts.Text = "Favori Ürünler";
            miFavoritedProducts.Click += new EventHandler(miFavoritedProducts_Click);
            // 
            // menuItem4
            // 
            menuItem4.Text = "-";
            // 
            // miPrinting
            // 
            miPrinting.Text = "Faturayı İptal Et ve Yeni Yazdır";
            miPrinting.Click += new EventHandler(miPrinting_Click);
            // 
            // miPrintInvoice
            // 
            miPrintInvoice.Text = "Faturayı Yazdır";
            miPrintInvoice.Click += new EventHandler(miPrintInvoice_Click);
            // 
            // menuItem7
            // 
            menuItem7.Text = "-";
            // 
            // miCalc
            // 
            miCalc.Text = "Hesap Makinası";
            miCalc.Click += new EventHandler(miCalc_Click);
            // 
            // miDocNo
            // 
            miDocNo.Text = "Belge Numarası";
            miDocNo.Click += new EventHandler(miDocNo_Click);
            // 
            // menuItem2
            // 
            menuItem2.Text = "Çıkış";
            menuItem2.Click += new EventHandler(menuItem2_Click);
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage4);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(0, 0);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(240, 268);
            tabControl1.TabIndex = 0;
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(panel1);
            tabPage1.Controls.Add(panel2);
            tabPage1.Location = new Point(0, 0);
            tabPage1.Name = "tabPage1";
            tabPage1.Size = new Size(240, 245);
            tabPage1.Text = "tabPage1";
            tabPage1.GotFocus += new EventHandler(tabPage1_GotFocus);
            // 
            // panel1
            // 
            panel1.Controls.Add(pnAddCart);
            panel1.Controls.Add(txtBarcode);
            panel1.Controls.Add(dgProducts);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 22);
            panel1.Name = "panel1";
            panel1.Size = new Size(240, 223);
            // 
            // pnAddCart
            // 
            pnAddCart.Controls.Add(panel9);
            pnAddCart.Controls.Add(txtQuantity);
            pnAddCart.Controls.Add(num3);
            pnAddCart.Controls.Add(txtAddCartTotalCost);
            pnAddCart.Controls.Add(label3);
            pnAddCart.Controls.Add(txtCustomPrice);
            pnAddCart.Controls.Add(label4);
            pnAddCart.Controls.Add(nudQuantity);
            pnAddCart.Controls.Add(label5);
            pnAddCart.Controls.Add(panel14);
            pnAddCart.Controls.Add(panel15);
            pnAddCart.Controls.Add(panel16);
            pnAddCart.Controls.Add(panel17);
            pnAddCart.Controls.Add(panel18);
            pnAddCart.Controls.Add(numC);
            pnAddCart.Controls.Add(numDot);
            pnAddCart.Controls.Add(num0);
            pnAddCart.Controls.Add(num9);
            pnAddCart.Controls.Add(num8);
            pnAddCart.Controls.Add(num7);
            pnAddCart.Controls.Add(num6);
            pnAddCart.Controls.Add(num5);
            pnAddCart.Controls.Add(num4);
            pnAddCart.Controls.Add(num2);
            pnAddCart.Controls.Add(num1);
            pnAddCart.Controls.Add(btnAddCart);
            pnAddCart.Controls.Add(button14);
            pnAddCart.Location = new Point(3, 3);
            pnAddCart.Name = "pnAddCart";
            pnAddCart.Size = new Size(222, 204);
            pnAddCart.Visible = false;
            pnAddCart.MouseMove += new MouseEventHandler(pnAddCartHeader_MouseMove);
            pnAddCart.MouseDown += new MouseEventHandler(pnAddCartHeader_MouseDown);
            pnAddCart.MouseUp += new MouseEventHandler(pnAddCartHeader_MouseUp);
            // 
            // panel9
            // 
            panel9.Controls.Add(radioButton5);
            panel9.Controls.Add(radioButton4);
            panel9.Controls.Add(radioButton3);
            panel9.Controls.Add(radioButton2);
            panel9.Controls.Add(radioButton1);
            panel9.Location = new Point(3, 18);
            panel9.Name = "panel9";
            panel9.Size = new Size(105, 60);
            // 
            // radioButton5
            // 
            radioButton5.Font = new Font("Verdana", (float)8.25, FontStyle.Bold);
            radioButton5.Location = new Point(54, 25);
            radioButton5.Name = "radioButton5";
            radioButton5.Size = new Size(59, 15);
            radioButton5.TabIndex = 12;
            radioButton5.Text = "radioButton6";
            radioButton5.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton4
            // 
            radioButton4.Font = new Font("Verdana", (float)8.25, FontStyle.Bold);
            radioButton4.Location = new Point(54, 5);
            radioButton4.Name = "radioButton4";
            radioButton4.Size = new Size(59, 15);
            radioButton4.TabIndex = 13;
            radioButton4.Text = "radioButton7";
            radioButton4.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton3
            // 
            radioButton3.Font = new Font("Verdana", (float)8.25, FontStyle.Bold);
            radioButton3.Location = new Point(3, 45);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new Size(83, 15);
            radioButton3.TabIndex = 14;
            radioButton3.Text = "radioButton8";
            radioButton3.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton2
            // 
            radioButton2.Font = new Font("Verdana", (float)8.25, FontStyle.Bold);
            radioButton2.Location = new Point(3, 25);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(83, 15);
            radioButton2.TabIndex = 15;
            radioButton2.Text = "radioButton9";
            radioButton2.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // radioButton1
            // 
            radioButton1.Checked = true;
            radioButton1.Font = new Font("Verdana", (float)8.25, FontStyle.Bold);
            radioButton1.Location = new Point(3, 5);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(83, 15);
            radioButton1.TabIndex = 16;
            radioButton1.Text = "radioButton10";
            radioButton1.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
            // 
            // txtQuantity
            // 
            txtQuantity.Font = new Font("Tahoma", (float)11, FontStyle.Regular);
            txtQuantity.Location = new Point(152, 18);
            txtQuantity.MaxLength = 4;
            txtQuantity.Name = "txtQuantity";
            txtQuantity.Size = new Size(45, 24);
            txtQuantity.TabIndex = 34;
            txtQuantity.Text = "0";
            txtQuantity.GotFocus += new EventHandler(txtAmount_GotFocus);
            txtQuantity.KeyPress += new KeyPressEventHandler(txtAmount_KeyPress);
            // 
            // num3
            // 
            num3.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num3.Location = new Point(91, 82);
            num3.Name = "num3";
            num3.Size = new Size(43, 29);
            num3.TabIndex = 9;
            num3.TabStop = false;
            num3.Text = "3";
            num3.Click += new EventHandler(num_Click);
            // 
            // txtAddCartTotalCost
            // 
            txtAddCartTotalCost.BackColor = SystemColors.Control;
            txtAddCartTotalCost.Enabled = false;
            txtAddCartTotalCost.Location = new Point(152, 67);
            txtAddCartTotalCost.Name = "txtAddCartTotalCost";
            txtAddCartTotalCost.ReadOnly = true;
            txtAddCartTotalCost.Size = new Size(66, 21);
            txtAddCartTotalCost.TabIndex = 25;
            txtAddCartTotalCost.TabStop = false;
            txtAddCartTotalCost.Text = "0";
            txtAddCartTotalCost.WordWrap = false;
            // 
            // label3
            // 
            label3.Font = new Font("Tahoma", (float)8, FontStyle.Bold);
            label3.Location = new Point(107, 68);
            label3.Name = "label3";
            label3.Size = new Size(45, 20);
            label3.Text = "Toplam";
            // 
            // txtCustomPrice
            // 
            txtCustomPrice.BackColor = SystemColors.Control;
            txtCustomPrice.Location = new Point(152, 44);
            txtCustomPrice.Name = "txtCustomPrice";
            txtCustomPrice.Size = new Size(66, 21);
            txtCustomPrice.TabIndex = 16;
            txtCustomPrice.Text = "0";
            txtCustomPrice.TextChanged += new EventHandler(txtCustomPrice_TextChanged);
            txtCustomPrice.GotFocus += new EventHandler(txtCustomPrice_GotFocus);
            // 
            // label4
            // 
            label4.Font = new Font("Tahoma", (float)8, FontStyle.Bold);
            label4.Location = new Point(107, 45);
            label4.Name = "label4";
            label4.Size = new Size(45, 20);
            label4.Text = "Fiyat";
            // 
            // nudQuantity
            // 
            nudQuantity.BackColor = Color.FromArgb(201, 220, 233);
            nudQuantity.Font = new Font("Tahoma", (float)11, FontStyle.Regular);
            nudQuantity.Location = new Point(194, 18);
            nudQuantity.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
            nudQuantity.Name = "nudQuantity";
            nudQuantity.Size = new Size(24, 25);
            nudQuantity.TabIndex = 0;
            nudQuantity.ValueChanged += new EventHandler(nudQuantity_ValueChanged);
            nudQuantity.GotFocus += new EventHandler(nudQuantity_GotFocus);
            // 
            // label5
            // 
            label5.Font = new Font("Tahoma", (float)8, FontStyle.Bold);
            label5.Location = new Point(107, 22);
            label5.Name = "label5";
            label5.Size = new Size(45, 20);
            label5.Text = "Miktar";
            // 
            // panel14
            // 
            panel14.BackColor = SystemColors.ControlDarkDark;
            panel14.Dock = DockStyle.Bottom;
            panel14.Location = new Point(2, 202);
            panel14.Name = "panel14";
            panel14.Size = new Size(218, 2);
            // 
            // panel15
            // 
            panel15.BackColor = SystemColors.ControlDarkDark;
            panel15.Dock = DockStyle.Left;
            panel15.Location = new Point(0, 2);
            panel15.Name = "panel15";
            panel15.Size = new Size(2, 202);
            // 
            // panel16
            // 
            panel16.BackColor = SystemColors.ControlDarkDark;
            panel16.Dock = DockStyle.Top;
            panel16.Location = new Point(0, 0);
            panel16.Name = "panel16";
            panel16.Size = new Size(220, 2);
            // 
            // panel17
            // 
            panel17.BackColor = SystemColors.ControlDarkDark;
            panel17.Dock = DockStyle.Right;
            panel17.Location = new Point(220, 0);
            panel17.Name = "panel17";
            panel17.Size = new Size(2, 204);
            // 
            // panel18
            // 
            panel18.BackColor = SystemColors.ActiveCaption;
            panel18.Location = new Point(0, 0);
            panel18.Name = "panel18";
            panel18.Size = new Size(223, 17);
            panel18.Paint += new PaintEventHandler(pnAddCartHeader_Paint);
            // 
            // numC
            // 
            numC.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            numC.Location = new Point(3, 172);
            numC.Name = "numC";
            numC.Size = new Size(43, 29);
            numC.TabIndex = 0;
            numC.TabStop = false;
            numC.Text = "C";
            numC.Click += new EventHandler(num_Click);
            // 
            // numDot
            // 
            numDot.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            numDot.Location = new Point(91, 172);
            numDot.Name = "numDot";
            numDot.Size = new Size(43, 29);
            numDot.TabIndex = 1;
            numDot.TabStop = false;
            numDot.Text = ".";
            numDot.Click += new EventHandler(num_Click);
            // 
            // num0
            // 
            num0.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num0.Location = new Point(47, 172);
            num0.Name = "num0";
            num0.Size = new Size(43, 29);
            num0.TabIndex = 2;
            num0.TabStop = false;
            num0.Text = "0";
            num0.Click += new EventHandler(num_Click);
            // 
            // num9
            // 
            num9.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num9.Location = new Point(91, 142);
            num9.Name = "num9";
            num9.Size = new Size(43, 29);
            num9.TabIndex = 3;
            num9.TabStop = false;
            num9.Text = "9";
            num9.Click += new EventHandler(num_Click);
            // 
            // num8
            // 
            num8.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num8.Location = new Point(47, 142);
            num8.Name = "num8";
            num8.Size = new Size(43, 29);
            num8.TabIndex = 4;
            num8.TabStop = false;
            num8.Text = "8";
            num8.Click += new EventHandler(num_Click);
            // 
            // num7
            // 
            num7.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num7.Location = new Point(3, 142);
            num7.Name = "num7";
            num7.Size = new Size(43, 29);
            num7.TabIndex = 5;
            num7.TabStop = false;
            num7.Text = "7";
            num7.Click += new EventHandler(num_Click);
            // 
            // num6
            // 
            num6.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num6.Location = new Point(91, 112);
            num6.Name = "num6";
            num6.Size = new Size(43, 29);
            num6.TabIndex = 6;
            num6.TabStop = false;
            num6.Text = "6";
            num6.Click += new EventHandler(num_Click);
            // 
            // num5
            // 
            num5.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num5.Location = new Point(47, 112);
            num5.Name = "num5";
            num5.Size = new Size(43, 29);
            num5.TabIndex = 7;
            num5.TabStop = false;
            num5.Text = "5";
            num5.Click += new EventHandler(num_Click);
            // 
            // num4
            // 
            num4.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num4.Location = new Point(3, 112);
            num4.Name = "num4";
            num4.Size = new Size(43, 29);
            num4.TabIndex = 8;
            num4.TabStop = false;
            num4.Text = "4";
            num4.Click += new EventHandler(num_Click);
            // 
            // num2
            // 
            num2.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num2.Location = new Point(47, 82);
            num2.Name = "num2";
            num2.Size = new Size(43, 29);
            num2.TabIndex = 10;
            num2.TabStop = false;
            num2.Text = "2";
            num2.Click += new EventHandler(num_Click);
            // 
            // num1
            // 
            num1.Font = new Font("Tahoma", (float)14, FontStyle.Bold);
            num1.Location = new Point(3, 82);
            num1.Name = "num1";
            num1.Size = new Size(43, 29);
            num1.TabIndex = 11;
            num1.TabStop = false;
            num1.Text = "1";
            num1.Click += new EventHandler(num_Click);
            // 
            // btnAddCart
            // 
            btnAddCart.Font = new Font("Tahoma", (float)12, FontStyle.Bold);
            btnAddCart.Location = new Point(147, 142);
            btnAddCart.Name = "btnAddCart";
            btnAddCart.Size = new Size(72, 29);
            btnAddCart.TabIndex = 12;
            btnAddCart.Text = "Tamam";
            btnAddCart.Click += new EventHandler(btnAddCart_Click);
            // 
            // button14
            // 
            button14.Font = new Font("Tahoma", (float)12, FontStyle.Bold);
            button14.Location = new Point(147, 172);
            button14.Name = "button14";
            button14.Size = new Size(72, 29);
            button14.TabIndex = 13;
            button14.Text = "İptal";
            button14.Click += new EventHandler(btnCancelAdd_Click);
            // 
            // txtBarcode
            // 
            txtBarcode.Location = new Point(25, -46);
            txtBarcode.Name = "txtBarcode";
            txtBarcode.Size = new Size(198, 21);
            txtBarcode.TabIndex = 1;
            txtBarcode.KeyPress += new KeyPressEventHandler(txtBarcode_KeyPress);
            // 
            // dgProducts
            // 
            dgProducts.BackgroundColor = Color.FromArgb(128, 128, 128);
            dgProducts.Dock = DockStyle.Fill;
            dgProducts.Location = new Point(0, 0);
            dgProducts.Name = "dgProducts";
            dgProducts.RowHeadersVisible = false;
            dgProducts.Size = new Size(240, 223);
            dgProducts.TabIndex = 0;
            dgProducts.DoubleClick += new EventHandler(dgLoaded_DoubleClick);
            dgProducts.MouseUp += new MouseEventHandler(dgProducts_MouseUp);
            dgProducts.MouseDown += new MouseEventHandler(dgProducts_MouseDown);
            // 
            // panel2
            // 
            panel2.Controls.Add(cbProductBrand);
            panel2.Controls.Add(cbProductGroup);
            panel2.Controls.Add(txtSearch);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(240, 22);
            // 
            // cbProductBrand
            // 
            cbProductBrand.Dock = DockStyle.Fill;
            cbProductBrand.Location = new Point(90, 0);
            cbProductBrand.Name = "cbProductBrand";
            cbProductBrand.Size = new Size(80, 22);
            cbProductBrand.TabIndex = 8;
            cbProductBrand.SelectedIndexChanged += new EventHandler(cbProductBrand_SelectedIndexChanged);
            // 
            // cbProductGroup
            // 
            cbProductGroup.Dock = DockStyle.Left;
            cbProductGroup.Font = new Font("Verdana", (float)9, FontStyle.Regular);
            cbProductGroup.Location = new Point(0, 0);
            cbProductGroup.Name = "cbProductGroup";
            cbProductGroup.Size = new Size(90, 22);
            cbProductGroup.TabIndex = 6;
            cbProductGroup.SelectedIndexChanged += new EventHandler(cbProductGroup_SelectedIndexChanged);
            // 
            // txtSearch
            // 
            txtSearch.Dock = DockStyle.Right;
            txtSearch.ForeColor = Color.DimGray;
            txtSearch.Location = new Point(170, 0);
            txtSearch.Name = "txtSearch";
            txtSearch.Size = new Size(70, 21);
            txtSearch.TabIndex = 7;
            txtSearch.Text = " Ara";
            txtSearch.TextChanged += new EventHandler(txtSearch_TextChanged);
            txtSearch.GotFocus += new EventHandler(txtSearch_GotFocus);
            txtSearch.LostFocus += new EventHandler(txtSearch_LostFocus);
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(panel5);
            tabPage3.Controls.Add(panel4);
            tabPage3.Location = new Point(0, 0);
            tabPage3.Name = "tabPage3";
            tabPage3.Size = new Size(232, 242);
            tabPage3.Text = "tabPage3";
            // 
            // panel5
            // 
            panel5.BackColor = SystemColors.Info;
            panel5.Controls.Add(DocumentLabel);
            panel5.Controls.Add(lbDocNo);
            panel5.Controls.Add(lblTitle);
            panel5.Controls.Add(lblTotal);
            panel5.Dock = DockStyle.Fill;
            panel5.Location = new Point(0, 34);
            panel5.Name = "panel5";
            panel5.Size = new Size(232, 208);
            // 
            // DocumentLabel
            // 
            DocumentLabel.Location = new Point(9, 45);
            DocumentLabel.Name = "DocumentLabel";
            DocumentLabel.Size = new Size(87, 20);
            DocumentLabel.Text = "Döküman No:";
            // 
            // lbDocNo
            // 
            lbDocNo.Location = new Point(102, 45);
            lbDocNo.Name = "lbDocNo";
            lbDocNo.Size = new Size(120, 20);
            lbDocNo.Text = "label1";
            // 
            // lblTitle
            // 
            lblTitle.Location = new Point(7, 19);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(215, 20);
            // 
            // lblTotal
            // 
            lblTotal.Location = new Point(7, 63);
            lblTotal.Name = "lblTotal";
            lblTotal.Size = new Size(215, 142);
            // 
            // panel4
            // 
            panel4.Dock = DockStyle.Top;
            panel4.Location = new Point(0, 0);
            panel4.Name = "panel4";
            panel4.Size = new Size(232, 34);
            // 
            // tabPage2
            // 
            tabPage2.Controls.Add(panel3);
            tabPage2.Location = new Point(0, 0);
            tabPage2.Name = "tabPage2";
            tabPage2.Size = new Size(232, 242);
            tabPage2.Text = "tabPage2";
            // 
            // panel3
            // 
            panel3.Controls.Add(panel8);
            panel3.Controls.Add(panel6);
            panel3.Controls.Add(panel7);
            panel3.Dock = DockStyle.Fill;
            panel3.Location = new Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new Size(232, 242);
            // 
            // panel8
            // 
            panel8.Controls.Add(txtTotalNet);
            panel8.Controls.Add(txtTotalDiscount);
            panel8.Controls.Add(label10);
            panel8.Controls.Add(label2);
            panel8.Dock = DockStyle.Fill;
            panel8.Location = new Point(0, 221);
            panel8.Name = "panel8";
            panel8.Size = new Size(232, 21);
            // 
            // txtTotalNet
            // 
            txtTotalNet.Font = new Font("Tahoma", (float)8, FontStyle.Regular);
            txtTotalNet.Location = new Point(175, 7);
            txtTotalNet.Name = "txtTotalNet";
            txtTotalNet.Size = new Size(62, 15);
            txtTotalNet.Text = "0";
            txtTotalNet.TextAlign = ContentAlignment.TopRight;
            // 
            // txtTotalDiscount
            // 
            txtTotalDiscount.Font = new Font("Tahoma", (float)8, FontStyle.Regular);
            txtTotalDiscount.Location = new Point(59, 7);
            txtTotalDiscount.Name = "txtTotalDiscount";
            txtTotalDiscount.Size = new Size(62, 15);
            txtTotalDiscount.Text = "0";
            txtTotalDiscount.TextAlign = ContentAlignment.TopRight;
            // 
            // label10
            // 
            label10.Font = new Font("Verdana", (float)8.25, FontStyle.Regular);
            label10.Location = new Point(124, 7);
            label10.Name = "label10";
            label10.Size = new Size(89, 16);
            label10.Text = "Net Top.";
            // 
            // label2
            // 
            label2.Font = new Font("Verdana", (float)8.25, FontStyle.Regular);
            label2.Location = new Point(3, 7);
            label2.Name = "label2";
            label2.Size = new Size(91, 16);
            label2.Text = "Top. İnd.";
            // 
            // panel6
            // 
            panel6.Controls.Add(dgLoaded);
            panel6.Dock = DockStyle.Top;
            panel6.Location = new Point(0, 21);
            panel6.Name = "panel6";
            panel6.Size = new Size(232, 200);
            // 
            // dgLoaded
            // 
            dgLoaded.BackgroundColor = Color.FromArgb(128, 128, 128);
            dgLoaded.Dock = DockStyle.Fill;
            dgLoaded.Location = new Point(0, 0);
            dgLoaded.Name = "dgLoaded";
            dgLoaded.RowHeadersVisible = false;
            dgLoaded.Size = new Size(232, 200);
            dgLoaded.TabIndex = 1;
            dgLoaded.DoubleClick += new EventHandler(dgLoaded_DoubleClick);
            dgLoaded.MouseUp += new MouseEventHandler(dgLoaded_MouseUp);
            dgLoaded.MouseDown += new MouseEventHandler(dgLoaded_MouseDown);
            // 
            // panel7
            // 
            panel7.Controls.Add(cmbBackOrderType);
            panel7.Controls.Add(cmbWarehouseType);
            panel7.Controls.Add(cbPayTerms);
            panel7.Dock = DockStyle.Top;
            panel7.Location = new Point(0, 0);
            panel7.Name = "panel7";
            panel7.Size = new Size(232, 21);
            // 
            // cmbBackOrderType
            // 
            cmbBackOrderType.Dock = DockStyle.Fill;
            cmbBackOrderType.Location = new Point(0, 0);
            cmbBackOrderType.Name = "cmbBackOrderType";
            cmbBackOrderType.Size = new Size(14, 22);
            cmbBackOrderType.TabIndex = 13;
            cmbBackOrderType.SelectedIndexChanged += new EventHandler(cmbBackOrderType_SelectedIndexChanged);
            // 
            // cmbWarehouseType
            // 
            cmbWarehouseType.Dock = DockStyle.Right;
            cmbWarehouseType.Location = new Point(14, 0);
            cmbWarehouseType.Name = "cmbWarehouseType";
            cmbWarehouseType.Size = new Size(152, 22);
            cmbWarehouseType.TabIndex = 14;
            cmbWarehouseType.Visible = false;
            // 
            // cbPayTerms
            // 
            cbPayTerms.Dock = DockStyle.Right;
            cbPayTerms.Location = new Point(166, 0);
            cbPayTerms.Name = "cbPayTerms";
            cbPayTerms.Size = new Size(66, 22);
            cbPayTerms.TabIndex = 12;
            cbPayTerms.Visible = false;
            // 
            // tabPage4
            // 
            tabPage4.Controls.Add(txtNote);
            tabPage4.Location = new Point(0, 0);
            tabPage4.Name = "tabPage4";
            tabPage4.Size = new Size(232, 242);
            tabPage4.Text = "tabPage4";
            // 
            // txtNote
            // 
            txtNote.Location = new Point(7, 3);
            txtNote.Multiline = true;
            txtNote.Name = "txtNote";
            txtNote.ScrollBars = ScrollBars.Vertical;
            txtNote.Size = new Size(221, 136);
            txtNote.TabIndex = 2;
            // 
            // pnlDiscount
            // 
            pnlDiscount.Controls.Add(panel12);
            pnlDiscount.Controls.Add(panel13);
            pnlDiscount.Controls.Add(panel11);
            pnlDiscount.Controls.Add(panel10);
            pnlDiscount.Controls.Add(nudDiscount);
            pnlDiscount.Controls.Add(btnDiscount);
            pnlDiscount.Controls.Add(label8);
            pnlDiscount.Controls.Add(lblDiscount);
            pnlDiscount.Location = new Point(75, 75);
            pnlDiscount.Name = "pnlDiscount";
            pnlDiscount.Size = new Size(100, 105);
            pnlDiscount.Visible = false;
            // 
            // panel12
            // 
            panel12.BackColor = SystemColors.ActiveCaption;
            panel12.Dock = DockStyle.Top;
            panel12.Location = new Point(1, 0);
            panel12.Name = "panel12";
            panel12.Size = new Size(98, 10);
            // 
            // panel13
            // 
            panel13.BackColor = SystemColors.ControlText;
            panel13.Dock = DockStyle.Bottom;
            panel13.Location = new Point(1, 104);
            panel13.Name = "panel13";
            panel13.Size = new Size(98, 1);
            // 
            // panel11
            // 
            panel11.BackColor = SystemColors.ControlText;
            panel11.Dock = DockStyle.Right;
            panel11.Location = new Point(99, 0);
            panel11.Name = "panel11";
            panel11.Size = new Size(1, 105);
            // 
            // panel10
            // 
            panel10.BackColor = SystemColors.ControlText;
            panel10.Dock = DockStyle.Left;
            panel10.Location = new Point(0, 0);
            panel10.Name = "panel10";
            panel10.Size = new Size(1, 105);
            // 
            // nudDiscount
            // 
            nudDiscount.Location = new Point(32, 46);
            nudDiscount.Name = "nudDiscount";
            nudDiscount.Size = new Size(56, 22);
            nudDiscount.TabIndex = 4;
            // 
            // btnDiscount
            // 
            btnDiscount.Location = new Point(19, 74);
            btnDiscount.Name = "btnDiscount";
            btnDiscount.Size = new Size(64, 24);
            btnDiscount.TabIndex = 5;
            btnDiscount.Text = "Tamam";
            btnDiscount.Click += new EventHandler(btnDiscount_Click);
            // 
            // label8
            // 
            label8.Font = new Font("Verdana", (float)9, FontStyle.Bold);
            label8.Location = new Point(8, 52);
            label8.Name = "label8";
            label8.Size = new Size(16, 16);
            label8.Text = "%";
            // 
            // lblDiscount
            // 
            lblDiscount.Font = new Font("Verdana", (float)9, FontStyle.Bold);
            lblDiscount.Location = new Point(10, 13);
            lblDiscount.Name = "lblDiscount";
            lblDiscount.Size = new Size(80, 32);
            lblDiscount.Text = "Satır Altı İndirimi";
            lblDiscount.TextAlign = ContentAlignment.TopCenter;
            // 
            // mnProduct
            // 
            mnProduct.MenuItems.Add(miAddProduct);
            mnProduct.MenuItems.Add(miShowInCart);
            mnProduct.MenuItems.Add(miRemoveFromCart);
            mnProduct.MenuItems.Add(menuItem5);
            mnProduct.MenuItems.Add(miCodes);
            mnProduct.MenuItems.Add(miProductNames);
            mnProduct.MenuItems.Add(miProductNamesAndCodes);
            mnProduct.MenuItems.Add(miFavoriteProducts);
            // 
            // miAddProduct
            // 
            miAddProduct.Text = "Ekle...";
            miAddProduct.Click += new EventHandler(menuItem3_Click);
            // 
            // miShowInCart
            // 
            miShowInCart.Text = "Sepette Göster";
            miShowInCart.Click += new EventHandler(miShowInCart_Click);
            // 
            // miRemoveFromCart
            // 
            miRemoveFromCart.Text = "Sepetten Sil";
            miRemoveFromCart.Click += new EventHandler(miRemoveFromCart_Click);
            // 
            // menuItem5
            // 
            menuItem5.Text = "-";
            // 
            // miCodes
            // 
            miCodes.Text = "Ürün Kodu";
            miCodes.Click += new EventHandler(miCodes_Click);
            // 
            // miProductNames
            // 
            miProductNames.Text = "Ürün Adı";
            miProductNames.Click += new EventHandler(miProductNames_Click);
            // 
            // miProductNamesAndCodes
            // 
            miProductNamesAndCodes.Text = "Ürün Adı + Kodu";
            miProductNamesAndCodes.Click += new EventHandler(miProductNamesAndCodes_Click);
            // 
            // miFavoriteProducts
            // 
            miFavoriteProducts.Text = "Favori Ürünler";
            miFavoriteProducts.Click += new EventHandler(miFavoriteProducts_Click);
            // 
            // mnCart
            // 
            mnCart.MenuItems.Add(miRemoveLine);
            mnCart.MenuItems.Add(miRemoveAll);
            mnCart.MenuItems.Add(miShowProduct);
            mnCart.MenuItems.Add(miSalesmanDiscount);
            mnCart.MenuItems.Add(miOverallDiscount);
            // 
            // miRemoveLine
            // 
            miRemoveLine.Text = "Satırı Sil";
            miRemoveLine.Click += new EventHandler(miRemoveLine_Click);
            // 
            // miRemoveAll
            // 
            miRemoveAll.Text = "Tümünü Sil";
            miRemoveAll.Click += new EventHandler(miRemoveAll_Click);
            // 
            // miShowProduct
            // 
            miShowProduct.Text = "Ürüne Git";
            miShowProduct.Click += new EventHandler(miShowProduct_Click);
            // 
            // miSalesmanDiscount
            // 
            miSalesmanDiscount.Text = "Satır İndirimi...";
            miSalesmanDiscount.Click += new EventHandler(miSalesmanDiscount_Click);
            // 
            // miOverallDiscount
            // 
            miOverallDiscount.Text = "Fatura Altı İndirimi...";
            miOverallDiscount.Click += new EventHandler(miOverallDiscount_Click);
            // 
            // pnlUnit
            // 
            pnlUnit.Location = new Point(3, 18);
            pnlUnit.Name = "pnlUnit";
            pnlUnit.Size = new Size(105, 60);
            // 
            // label1
            // 
            label1.Font = new Font("Tahoma", (float)8, FontStyle.Bold);
            label1.Location = new Point(107, 68);
            label1.Name = "label1";
            label1.Size = new Size(45, 20);
            label1.Text = "Toplam";
            // 
            // lblPrice
            // 
            lblPrice.Font = new Font("Tahoma", (float)8, FontStyle.Bold);
            lblPrice.Location = new Point(107, 45);
            lblPrice.Name = "lblPrice";
            lblPrice.Size = new Size(45, 20);
            lblPrice.Text = "Fiyat";
            // 
            // lblAmount
            // 
            lblAmount.Font = new Font("Tahoma", (float)8, FontStyle.Bold);
            lblAmount.Location = new Point(107, 22);
            lblAmount.Name = "lblAmount";
            lblAmount.Size = new Size(45, 20);
            lblAmount.Text = "Miktar";
            // 
            // pnBorderBottom
            // 
            pnBorderBottom.BackColor = SystemColors.ControlDarkDark;
            pnBorderBottom.Dock = DockStyle.Bottom;
            pnBorderBottom.Location = new Point(2, 202);
            pnBorderBottom.Name = "pnBorderBottom";
            pnBorderBottom.Size = new Size(218, 2);
            // 
            // pnBorderLeft
            // 
            pnBorderLeft.BackColor = SystemColors.ControlDarkDark;
            pnBorderLeft.Dock = DockStyle.Left;
            pnBorderLeft.Location = new Point(0, 2);
            pnBorderLeft.Name = "pnBorderLeft";
            pnBorderLeft.Size = new Size(2, 202);
            // 
            // pnBorderTop
            // 
            pnBorderTop.BackColor = SystemColors.ControlDarkDark;
            pnBorderTop.Dock = DockStyle.Top;
            pnBorderTop.Location = new Point(0, 0);
            pnBorderTop.Name = "pnBorderTop";
            pnBorderTop.Size = new Size(220, 2);
            // 
            // pnBorderRight
            // 
            pnBorderRight.BackColor = SystemColors.ControlDarkDark;
            pnBorderRight.Dock = DockStyle.Right;
            pnBorderRight.Location = new Point(220, 0);
            pnBorderRight.Name = "pnBorderRight";
            pnBorderRight.Size = new Size(2, 204);
            // 
            // pnAddCartHeader
            // 
            pnAddCartHeader.BackColor = SystemColors.ActiveCaption;
            pnAddCartHeader.Location = new Point(0, 0);
            pnAddCartHeader.Name = "pnAddCartHeader";
            pnAddCartHeader.Size = new Size(223, 17);
            // 
            // frmBackOrder
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(240, 268);
            ControlBox = false;
            Controls.Add(pnlDiscount);
            Controls.Add(tabControl1);
            Menu = mainMenu1;
            Name = "frmBackOrder";
            Text = "j";
            Load += new EventHandler(frmBackOrder_Load);
            Closing += new System.ComponentModel.CancelEventHandler(frmBackOrder_Closing);
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            panel1.ResumeLayout(false);
            pnAddCart.ResumeLayout(false);
            panel9.ResumeLayout(false);
            panel2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            panel5.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel8.ResumeLayout(false);
            panel6.ResumeLayout(false);
            panel7.ResumeLayout(false);
            tabPage4.ResumeLayout(false);
            pnlDiscount.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
