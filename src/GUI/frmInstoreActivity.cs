/*
 * Edits a list of in-store activity records on a Windows CE form and hands them back through the
 * public activities list once the form closes with OK. Each list box entry has a
 * clsInstoreActivity at the same index in activities. Selecting an entry loads that record into
 * cascading combo boxes, and each combo change writes back into the selected record unless
 * updatingValues is set. The cascade filters the DefaultView of shared DataTables or rebinds the
 * next combo: type to detail, manufacturer to brand, brand to product group, and product group
 * with brand to product. Photo file paths are kept on each record, and the files are deleted when
 * the record is removed or the form is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using bravaNia.DB;
using bravaNia.DTO;
using Microsoft.WindowsCE.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    public class frmInstoreActivity : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ListBox listBox;
        public System.Windows.Forms.ComboBox cbType;
        public System.Windows.Forms.ComboBox cbTypeDetail;
        public System.Windows.Forms.ComboBox cbBrand;
        public System.Windows.Forms.ComboBox cbProduct;
        private System.Windows.Forms.TextBox textBox;
        /// <summary>
        /// Kept parallel to listBox.Items: the record at index i belongs to list entry i, so adding
        /// and removing must touch both at the same index.
        /// </summary>
        public ArrayList activities = new ArrayList();
        public ComboBox cbManufacturer;
        private InputPanel inputPanel;
        private clsDB DB;
        /// <summary>
        /// The record shown in the editors, or null when nothing is selected; every change handler
        /// checks it before writing.
        /// </summary>
        private clsInstoreActivity activity = null;
        /// <summary>
        /// While true, the combo and text handlers still refilter their dependent lists but skip
        /// writing into activity, so loading a record or binding data does not overwrite it.
        /// </summary>
        private bool updatingValues = false;
        /// <summary>
        /// The three tables below are held in fields because the populate methods narrow them
        /// through DefaultView.RowFilter, which changes the items shown by the combo bound to them.
        /// </summary>
        private System.Data.DataTable instoreActivityTypeDetailTable = null;
        private System.Data.DataTable manufacturersBrandTable = null;
        private System.Data.DataTable productTable = null;
        private FancyButton btnNew;
        private FancyButton btnDelete;
        private FancyButton btnPhoto;
        private MainMenu mainMenu;
        private MenuItem miCancel;
        private MenuItem miSave;
        private Label label7;
        public ComboBox cbProductGroup;
        private Label label8;
        /// <summary>
        /// One combo per option row built by createOptionCombos; a combo's position here is also
        /// its slot in each record's OptionDetailIds.
        /// </summary>
        public List<ComboBox> optionList = new List<ComboBox>();
        private Label lblOpt1;
        public ComboBox cbOpt1;
        public ComboBox cbOpt2;
        private Label lblOpt2;
        /// <summary>
        /// A photo dialog is created for each btnPhoto_Click call and the field is reset to null
        /// afterwards.
        /// </summary>
        public frmPhoto photoForm;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public frmInstoreActivity(clsDB DB)
        {
            this.DB = DB;

            InitializeComponent();

            SizeF AutoScale = this.CurrentAutoScaleDimensions;
            // Only a 192 DPI screen doubles the hand-placed buttons; at 192 DPI btnNew lands at
            // (336, 32) with size 128x40, anywhere else at (168, 16) with size 64x20.
            SizeF ScaleFactor = AutoScale.Width == 192 ? new SizeF(2f, 2f) : new SizeF(1, 1);

            btnNew = new FancyButton();
            btnNew.Location = new System.Drawing.Point((int)(168 * ScaleFactor.Width), (int)(16 * ScaleFactor.Height));
            btnNew.Size = new System.Drawing.Size((int)(64 * ScaleFactor.Width), (int)(20 * ScaleFactor.Height));
            btnNew.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.yeni_k.gif"));
            btnNew.Click += btnNew_Click;
            btnNew.TabIndex = 1;
            this.Controls.Add(btnNew);

            btnDelete = new FancyButton();
            btnDelete.Location = new System.Drawing.Point((int)(168 * ScaleFactor.Width), (int)(38 * ScaleFactor.Height));
            btnDelete.Size = new System.Drawing.Size((int)(64 * ScaleFactor.Width), (int)(20 * ScaleFactor.Height));
            btnDelete.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.sil.gif"));
            btnDelete.Click += btnDelete_Click;
            btnDelete.TabIndex = 2;
            this.Controls.Add(btnDelete);

            btnPhoto = new FancyButton();
            btnPhoto.Location = new System.Drawing.Point((int)(168 * ScaleFactor.Width), (int)(60 * ScaleFactor.Height));
            btnPhoto.Size = new System.Drawing.Size((int)(64 * ScaleFactor.Width), (int)(20 * ScaleFactor.Height));
            btnPhoto.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.foto.gif"));
            btnPhoto.Click += btnPhoto_Click;
            btnPhoto.TabIndex = 3;
            this.Controls.Add(btnPhoto);

            // Suppresses write-back while the data sources are bound and the editors are cleared
            // below.
            updatingValues = true;

            instoreActivityTypeDetailTable = DB.getInstoreActivityTypeDetailTable();
            cbTypeDetail.DataSource = instoreActivityTypeDetailTable;
            cbTypeDetail.DisplayMember = "Name";
            cbTypeDetail.ValueMember = "ID";

            productTable = DB.getProductGroupsProductTable();
            cbProduct.DataSource = productTable;
            cbProduct.DisplayMember = "Name";
            cbProduct.ValueMember = "ID";

            manufacturersBrandTable = DB.getManufacturersBrandTable();
            cbBrand.DataSource = manufacturersBrandTable;
            cbBrand.DisplayMember = "Name";
            cbBrand.ValueMember = "ID";

            // Must run before the first btnNew_Click, because a new record's OptionDetailIds array
            // is sized from optionList.Count.
            createOptionCombos();

            // The list box has no entries yet, so this clears and disables the editors and leaves
            // activity null.
            this.listBox.SelectedIndex = -1;
            this.listBox_SelectedIndexChanged(null, null);
            populateTypes();
            populateManufacturer();

            updatingValues = false;

            // No entries are added before this point, so a first blank activity is created and
            // selected here.
            if (this.listBox.Items.Count == 0)
            {
                btnNew_Click(null, null);
            }

            // Set after updatingValues is false and a record is selected, so textBox_TextChanged
            // stores this text into that record and renames its list entry; at 13 characters it is
            // shown without truncation.
            this.textBox.Text = "Yeni Aktivite";
            cbType.Focus();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Logged after the base class has released the form.
            Common.Log("frmInstoreActivity disposed");
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.cbTypeDetail = new System.Windows.Forms.ComboBox();
            this.cbBrand = new System.Windows.Forms.ComboBox();
            this.cbProduct = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.miSave = new System.Windows.Forms.MenuItem();
            this.cbManufacturer = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbProductGroup = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lblOpt1 = new System.Windows.Forms.Label();
            this.cbOpt1 = new System.Windows.Forms.ComboBox();
            this.cbOpt2 = new System.Windows.Forms.ComboBox();
            this.lblOpt2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBox
            // 
            this.listBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.listBox.Location = new System.Drawing.Point(38, 3);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(122, 28);
            this.listBox.TabIndex = 0;
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(8, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 20);
            this.label1.Text = "Akt";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(8, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "Açıklama";
            // 
            // cbType
            // 
            this.cbType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbType.Location = new System.Drawing.Point(72, 90);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(154, 21);
            this.cbType.TabIndex = 5;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // cbTypeDetail
            // 
            this.cbTypeDetail.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbTypeDetail.Location = new System.Drawing.Point(72, 112);
            this.cbTypeDetail.Name = "cbTypeDetail";
            this.cbTypeDetail.Size = new System.Drawing.Size(154, 21);
            this.cbTypeDetail.TabIndex = 6;
            this.cbTypeDetail.SelectedIndexChanged += new System.EventHandler(this.cbTypeDetail_SelectedIndexChanged);
            // 
            // cbBrand
            // 
            this.cbBrand.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbBrand.Location = new System.Drawing.Point(72, 156);
            this.cbBrand.Name = "cbBrand";
            this.cbBrand.Size = new System.Drawing.Size(154, 21);
            this.cbBrand.TabIndex = 8;
            this.cbBrand.SelectedIndexChanged += new System.EventHandler(this.cbBrand_SelectedIndexChanged);
            // 
            // cbProduct
            // 
            this.cbProduct.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbProduct.Location = new System.Drawing.Point(72, 200);
            this.cbProduct.Name = "cbProduct";
            this.cbProduct.Size = new System.Drawing.Size(154, 21);
            this.cbProduct.TabIndex = 15;
            this.cbProduct.SelectedIndexChanged += new System.EventHandler(this.cbProduct_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(8, 91);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Tip";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(8, 113);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.Text = "Detay";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(8, 157);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 20);
            this.label5.Text = "Marka";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(8, 201);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 20);
            this.label6.Text = "Ürün";
            // 
            // textBox
            // 
            this.textBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.textBox.Location = new System.Drawing.Point(8, 47);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(152, 39);
            this.textBox.TabIndex = 4;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            this.textBox.GotFocus += new System.EventHandler(this.textBox_GotFocus);
            this.textBox.LostFocus += new System.EventHandler(this.textBox_LostFocus);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miCancel);
            this.mainMenu.MenuItems.Add(this.miSave);
            // 
            // miCancel
            // 
            this.miCancel.Text = "İptal";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // miSave
            // 
            this.miSave.Text = "Kaydet";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            // 
            // cbManufacturer
            // 
            this.cbManufacturer.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbManufacturer.Location = new System.Drawing.Point(72, 134);
            this.cbManufacturer.Name = "cbManufacturer";
            this.cbManufacturer.Size = new System.Drawing.Size(154, 21);
            this.cbManufacturer.TabIndex = 7;
            this.cbManufacturer.SelectedIndexChanged += new System.EventHandler(this.cbManufacturer_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label7.Location = new System.Drawing.Point(8, 135);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 20);
            this.label7.Text = "Grup";
            // 
            // cbProductGroup
            // 
            this.cbProductGroup.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbProductGroup.Location = new System.Drawing.Point(72, 178);
            this.cbProductGroup.Name = "cbProductGroup";
            this.cbProductGroup.Size = new System.Drawing.Size(154, 21);
            this.cbProductGroup.TabIndex = 22;
            this.cbProductGroup.SelectedIndexChanged += new System.EventHandler(this.cbProductGroup_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.label8.Location = new System.Drawing.Point(8, 179);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 18);
            this.label8.Text = "Ürün Gr";
            // 
            // lblOpt1
            // 
            this.lblOpt1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOpt1.Location = new System.Drawing.Point(8, 223);
            this.lblOpt1.Name = "lblOpt1";
            this.lblOpt1.Size = new System.Drawing.Size(63, 15);
            this.lblOpt1.Text = "lblOpt1";
            this.lblOpt1.Visible = false;
            // 
            // cbOpt1
            // 
            this.cbOpt1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbOpt1.Location = new System.Drawing.Point(72, 222);
            this.cbOpt1.Name = "cbOpt1";
            this.cbOpt1.Size = new System.Drawing.Size(154, 21);
            this.cbOpt1.TabIndex = 33;
            this.cbOpt1.Visible = false;
            // 
            // cbOpt2
            // 
            this.cbOpt2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbOpt2.Location = new System.Drawing.Point(72, 244);
            this.cbOpt2.Name = "cbOpt2";
            this.cbOpt2.Size = new System.Drawing.Size(154, 21);
            this.cbOpt2.TabIndex = 32;
            this.cbOpt2.Visible = false;
            // 
            // lblOpt2
            // 
            this.lblOpt2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOpt2.Location = new System.Drawing.Point(8, 245);
            this.lblOpt2.Name = "lblOpt2";
            this.lblOpt2.Size = new System.Drawing.Size(63, 20);
            this.lblOpt2.Text = "lblOpt2";
            this.lblOpt2.Visible = false;
            // 
            // frmInstoreActivity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 267);
            this.ControlBox = false;
            this.Controls.Add(this.lblOpt1);
            this.Controls.Add(this.cbOpt1);
            this.Controls.Add(this.cbOpt2);
            this.Controls.Add(this.lblOpt2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cbProductGroup);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.cbManufacturer);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.cbProduct);
            this.Controls.Add(this.cbBrand);
            this.Controls.Add(this.cbTypeDetail);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmInstoreActivity";
            this.Text = "Instore Activity";
            this.Load += new System.EventHandler(this.frmInstoreActivity_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInstoreActivity_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmInstoreActivity_HelpRequested);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// Adds a blank record and a matching list entry together, then selects it, which loads the
        /// blank record into the editors through listBox_SelectedIndexChanged.
        /// </summary>
        private void btnNew_Click(object sender, System.EventArgs e)
        {
            clsInstoreActivity newActivity = new clsInstoreActivity();
            newActivity.OptionDetailIds = new int[optionList.Count];
            this.activities.Add(newActivity);
            listBox.Items.Add("Aktivite");
            this.listBox.SelectedIndex = listBox.Items.Count - 1;
        }

        /// <summary>
        /// Copies the selected record into the editors. The order matters: setting cbType refilters
        /// the detail list before cbTypeDetail is set, and manufacturer, brand and product group
        /// each rebuild or filter the next list before its value is set. An ID of 0 or less clears
        /// the combo instead.
        /// </summary>
        private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps the combo handlers from writing the values being loaded back into the record.
            updatingValues = true;
            if (this.listBox.SelectedIndex >= 0)
            {
                activity = (clsInstoreActivity)this.activities[this.listBox.SelectedIndex];
                this.textBox.Text = activity.Text;
                if (activity.InstoreActivityTypeID > 0)
                    this.cbType.SelectedValue = activity.InstoreActivityTypeID;
                else
                    this.cbType.SelectedIndex = -1;
                if (activity.InstoreActivityTypeDetailID > 0)
                    this.cbTypeDetail.SelectedValue = activity.InstoreActivityTypeDetailID;
                else
                    this.cbTypeDetail.SelectedIndex = -1;
                if (activity.ManufacturerID > 0)
                    this.cbManufacturer.SelectedValue = activity.ManufacturerID;
                else
                    this.cbManufacturer.SelectedIndex = -1;
                if (activity.BrandID > 0)
                    this.cbBrand.SelectedValue = activity.BrandID;
                else
                    this.cbBrand.SelectedIndex = -1;
                if (activity.ProductGroupID > 0)
                    this.cbProductGroup.SelectedValue = activity.ProductGroupID;
                else
                    this.cbProductGroup.SelectedIndex = -1;
                if (activity.ProductID > 0)
                    this.cbProduct.SelectedValue = activity.ProductID;
                else
                    this.cbProduct.SelectedIndex = -1;
                // Editors are enabled only while a record is selected, and disabled in the else
                // branch.
                this.textBox.Enabled = true;
                this.cbType.Enabled = true;
                this.cbTypeDetail.Enabled = true;
                this.cbBrand.Enabled = true;
                this.cbProduct.Enabled = true;
                this.cbManufacturer.Enabled = true;
                this.cbProductGroup.Enabled = true;
            }
            else
            {
                // With activity null the change handlers ignore the cleared values.
                activity = null;
                this.textBox.Text = "";
                this.cbType.SelectedIndex = -1;
                this.cbTypeDetail.SelectedIndex = -1;
                this.cbBrand.SelectedIndex = -1;
                this.cbProduct.SelectedIndex = -1;
                this.cbProductGroup.SelectedIndex = -1;
                this.cbManufacturer.SelectedIndex = -1;
                this.textBox.Enabled = false;
                this.cbType.Enabled = false;
                this.cbTypeDetail.Enabled = false;
                this.cbBrand.Enabled = false;
                this.cbProduct.Enabled = false;
                this.cbManufacturer.Enabled = false;
                this.cbProductGroup.Enabled = false;
            }
            updatingValues = false;
        }

        private void textBox_GotFocus(object sender, System.EventArgs e)
        {
            Common.ShowInputPanel();
        }

        private void textBox_LostFocus(object sender, System.EventArgs e)
        {
            // Any failure while hiding the input panel is swallowed so losing focus never raises.
            try
            {
                Common.HideInputPanel();
            }
            catch { }
        }

        /// <summary>
        /// Binds the type combo to a fresh table and leaves it with no selection.
        /// </summary>
        private void populateTypes()
        {
            this.cbType.DataSource = this.DB.getInstoreActivityTypeTable();
            this.cbType.DisplayMember = "Name";
            this.cbType.ValueMember = "ID";
            this.cbType.SelectedIndex = -1;
        }

        /// <summary>
        /// Narrows the detail combo to the selected type. When no type is selected SelectedValue is
        /// null, the parse throws, the ID stays 0 and the always-false filter "1 = 2" hides every
        /// row; type 3 gives the filter "InstoreActivityTypeId = 3".
        /// </summary>
        private void populateTypeDetails()
        {
            int instoreActivityTypeId = 0;
            try
            {
                instoreActivityTypeId = int.Parse(cbType.SelectedValue.ToString());
            }
            catch { }

            if (instoreActivityTypeId == 0)
            {
                instoreActivityTypeDetailTable.DefaultView.RowFilter = "1 = 2";
                return;
            }

            instoreActivityTypeDetailTable.DefaultView.RowFilter = "InstoreActivityTypeId = " + instoreActivityTypeId;
        }

        /// <summary>
        /// With no manufacturer, brands and products are hidden and the product group combo is
        /// unbound; otherwise only that manufacturer's brands stay visible.
        /// </summary>
        private void populateBrands()
        {
            int manufacturerId = 0;
            try
            {
                manufacturerId = int.Parse(cbManufacturer.SelectedValue.ToString());
            }
            catch { }

            if (manufacturerId == 0)
            {
                manufacturersBrandTable.DefaultView.RowFilter = "1 = 2";
                productTable.DefaultView.RowFilter = "1 = 2";
                cbProductGroup.DataSource = null;
                return;
            }

            manufacturersBrandTable.DefaultView.RowFilter = "ManufacturerId = " + manufacturerId;
        }
        /// <summary>
        /// A product group is required: without one every product is hidden. With group 4 and brand
        /// 7 the filter is "GroupID = 4 AND BrandId = 7"; with group 4 and no brand it is "GroupID
        /// = 4".
        /// </summary>
        private void populateProducts()
        {
            int productGroupId = 0;
            try
            {
                productGroupId = int.Parse(cbProductGroup.SelectedValue.ToString());
            }
            catch { }

            int brandId = 0;
            try
            {
                brandId = int.Parse(cbBrand.SelectedValue.ToString());
            }
            catch { }

            if (productGroupId == 0)
            {
                productTable.DefaultView.RowFilter = "1 = 2";
                return;
            }
            if (brandId > 0)
            {
                productTable.DefaultView.RowFilter = "GroupID = " + productGroupId + " AND BrandId = " + brandId;
                return;
            }

            productTable.DefaultView.RowFilter = "GroupID = " + productGroupId;
        }

        /// <summary>
        /// Binds the manufacturer combo to a fresh table and leaves it with no selection.
        /// </summary>
        private void populateManufacturer()
        {
            this.cbManufacturer.DataSource = this.DB.getManufacturerTable();
            this.cbManufacturer.DisplayMember = "Name";
            this.cbManufacturer.ValueMember = "ID";
            this.cbManufacturer.SelectedIndex = -1;
        }

        /// <summary>
        /// Creates one label and one combo for each option row. Each new pair is spaced by the gap
        /// between the two designer templates: combos start at top 222 and step by 244 - 222 = 22,
        /// so the third sits at 266.
        /// </summary>
        private void createOptionCombos()
        {
            System.Data.DataTable options = DB.getInstoreActivityOptionDataTable();
            System.Data.DataTable optionDetails = DB.getInstoreActivityOptionDetailDataTable();
            int i = 0;
            foreach (DataRow row in options.Rows)
            {
                Label label = new Label();
                label.Text = row["Name"].ToString();
                label.Left = lblOpt1.Left;
                label.Top = lblOpt1.Top + i * (lblOpt2.Top - lblOpt1.Top);
                label.Width = lblOpt1.Width;
                label.Height = lblOpt1.Height;
                label.Font = lblOpt1.Font;
                ComboBox cb = new ComboBox();
                // The option detail rows are filtered to this option, sorted by DisplayOrder and
                // copied with ToTable, so each combo gets its own table and its selection does not
                // move the others.
                DataView dv = new DataView(optionDetails);
                dv.RowFilter = "InstoreActivityOptionId = " + row["ID"];
                dv.Sort = "DisplayOrder";
                cb.DataSource = dv.ToTable();
                cb.DisplayMember = "Name";
                cb.ValueMember = "ID";
                cb.Left = cbOpt1.Left;
                cb.Top = cbOpt1.Top + i * (cbOpt2.Top - cbOpt1.Top);
                cb.Width = cbOpt1.Width;
                cb.Height = cbOpt1.Height;
                cb.Font = cbOpt1.Font;
                cb.SelectedIndexChanged += cbOption_SelectedIndexChanged;
                this.Controls.Add(label);
                this.Controls.Add(cb);
                // Appended in creation order, which fixes this combo's index into OptionDetailIds.
                optionList.Add(cb);
                cb.SelectedIndex = -1;
                i++;
            }
        }

        /// <summary>
        /// Finds which option combo changed from its position in optionList and stores the chosen
        /// detail ID in the same slot of the selected record.
        /// </summary>
        private void cbOption_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!(sender is ComboBox)) return;
            ComboBox cb = (ComboBox)sender;
            int index = this.optionList.IndexOf(cb);
            if (index < 0) return;
            // A cleared combo has a null SelectedValue, and the int cast then throws; the catch
            // leaves the stored ID unchanged.
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.OptionDetailIds[index] = (int)cb.SelectedValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the product group combo for the selected brand with a database query, and hides
        /// all products until a group is chosen.
        /// </summary>
        private void populateProductGroup()
        {
            int brandId = 0;
            try
            {
                brandId = int.Parse(cbBrand.SelectedValue.ToString());
            }
            catch { }

            productTable.DefaultView.RowFilter = "1 = 2";

            // BeginUpdate and EndUpdate keep the combo from redrawing while its data source and
            // members are replaced.
            cbProductGroup.BeginUpdate();
            if (brandId == 0)
            {
                cbProductGroup.DataSource = null;
            }
            else
            {
                cbProductGroup.DataSource = this.DB.getBrandsProductGroupTable(brandId);
            }
            cbProductGroup.DisplayMember = "Name";
            cbProductGroup.ValueMember = "ID";
            cbProductGroup.EndUpdate();
        }
        private void frmInstoreActivity_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Refilters the detail list first, then stores the type; a cleared combo makes the cast
        /// throw and the stored type stays as it was.
        /// </summary>
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.populateTypeDetails();
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.InstoreActivityTypeID = (int)this.cbType.SelectedValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the product groups for the new brand, then stores the brand ID.
        /// </summary>
        private void cbBrand_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.populateProductGroup();
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.BrandID = (int)this.cbBrand.SelectedValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Stores the detail ID; as with the other combos, a null selection is caught and ignored.
        /// </summary>
        private void cbTypeDetail_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.InstoreActivityTypeDetailID = (int)this.cbTypeDetail.SelectedValue;
                }
            }
            catch { }
        }

        private void cbProduct_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.ProductID = (int)this.cbProduct.SelectedValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes the record's photo files, then removes the record and its list entry at the same
        /// index and selects the entry above; deleting entry 0 gives -1, which clears and disables
        /// the editors.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            int selectedIndex = this.listBox.SelectedIndex;
            if (selectedIndex < 0) return;
            DeleteActivityPictures(this.activities[selectedIndex] as clsInstoreActivity);
            this.activities.RemoveAt(selectedIndex);
            this.listBox.Items.RemoveAt(selectedIndex);
            this.listBox.SelectedIndex = selectedIndex - 1;
            // Called directly so the editors are refreshed even when the assignment leaves
            // SelectedIndex unchanged and raises no event.
            listBox_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Stores the text into the selected record and mirrors it as the list entry's caption.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                    {
                        this.activity.Text = this.textBox.Text;
                        string displayText = this.textBox.Text;
                        // Captions over 20 characters are cut to 17 plus "...", so a 25-character
                        // text shows as 20 characters.
                        if (displayText.Length > 20)
                            displayText = displayText.Substring(0, 17) + "...";
                        // The handler is unhooked while the entry is replaced, so a selection
                        // change raised by the replacement does not reload the editors while the
                        // user is typing; the saved index is then restored.
                        this.listBox.SelectedIndexChanged -= new EventHandler(listBox_SelectedIndexChanged);
                        int selectedIndex = this.listBox.SelectedIndex;
                        listBox.Items[this.listBox.SelectedIndex] = displayText;
                        this.listBox.SelectedIndex = selectedIndex;
                        this.listBox.SelectedIndexChanged += new EventHandler(listBox_SelectedIndexChanged);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Hands the record's file paths to a new photo dialog and clears them on the record. Only
        /// an OK result copies the dialog's list back, so any other result leaves the record with
        /// no paths.
        /// </summary>
        private void btnPhoto_Click(object sender, EventArgs e)
        {
            if (this.activity == null)
            {
                MessageBox.Show("Aktivite seçiniz");
                return;
            }
            bool isFirstTime = photoForm == null;
            photoForm = new frmPhoto();
            photoForm.listBox.Items.Clear();
            for (int i = 0; i < this.activity.Filenames.Count; i++)
            {
                photoForm.listBox.Items.Add(this.activity.Filenames[i]);
            }
            this.activity.Filenames.Clear();
            if (Common.ShowDialog(photoForm, isFirstTime) == DialogResult.OK)
            {
                this.activity.Filenames.AddRange(photoForm.listBox.Items);
            }
            photoForm = null;
        }

        /// <summary>
        /// Deletes the photo files of every record; used when the form is cancelled.
        /// </summary>
        public void DeleteAllPictures()
        {
            try
            {
                for (int i = 0; i < this.activities.Count; i++)
                {
                    DeleteActivityPictures(this.activities[i] as clsInstoreActivity);
                }
            }
            catch { }
        }

        /// <summary>
        /// Each file is deleted in its own try, so one failure does not stop the rest; the outer
        /// catch also covers a null record from the as cast.
        /// </summary>
        public void DeleteActivityPictures(clsInstoreActivity activity)
        {
            try
            {
                for (int i = 0; i < activity.Filenames.Count; i++)
                {
                    try
                    {
                        System.IO.File.Delete(activity.Filenames[i].ToString());
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Only a cancelled close asks for confirmation, with the second button as default.
        /// Declining resets DialogResult to None and cancels the close; confirming deletes every
        /// record's photo files.
        /// </summary>
        private void frmInstoreActivity_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult == DialogResult.Cancel)
            {
                DialogResult result = MessageBox.Show(Resource.Get("datawillbelost"), "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result != DialogResult.OK)
                {
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                    return;
                }
                DeleteAllPictures();
            }
        }

        /// <summary>
        /// Checks the editors, which show only the selected record, and collects the label of each
        /// empty field; an empty list sets DialogResult to OK, which closes the form.
        /// </summary>
        private void miSave_Click(object sender, EventArgs e)
        {
            string missing = "";
            if (string.IsNullOrEmpty(this.textBox.Text))
            {
                missing += label2.Text + ", ";
            }
            if (this.cbType.SelectedIndex == -1)
            {
                missing += this.label3.Text + ", ";
            }
            if (this.cbTypeDetail.SelectedIndex == -1)
            {
                missing += this.label4.Text + ", ";
            }
            if (this.cbManufacturer.SelectedIndex == -1)
            {
                missing += this.label7.Text + ", ";
            }
            if (this.cbBrand.SelectedIndex == -1)
            {
                missing += this.label5.Text + ", ";
            }
            if (this.cbProductGroup.SelectedIndex == -1)
            {
                missing += this.label8.Text + ", ";
            }
            if (this.cbProduct.SelectedIndex == -1)
            {
                missing += this.label6.Text + ", ";
            }
            if (string.IsNullOrEmpty(missing))
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                // Drops the trailing ", " separator, so "Tip, Marka, " becomes "Tip, Marka".
                missing = missing.Remove(missing.Length - 2, 2);
                MessageBox.Show(missing + " alanlarını doldurmak zorundasınız.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Setting Cancel starts the close, which goes through the confirmation in
        /// frmInstoreActivity_Closing.
        /// </summary>
        private void miCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void frmInstoreActivity_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {

        }

        /// <summary>
        /// Refilters brands for the new manufacturer, then stores the manufacturer ID.
        /// </summary>
        private void cbManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.populateBrands();
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.ManufacturerID = (int)this.cbManufacturer.SelectedValue;
                }
            }
            catch { }
        }

        /// <summary>
        /// Refilters products for the new group and current brand, then stores the group ID.
        /// </summary>
        private void cbProductGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.populateProducts();
            try
            {
                if (this.activity != null)
                {
                    if (!updatingValues)
                        this.activity.ProductGroupID = (int)this.cbProductGroup.SelectedValue;
                }
            }
            catch { }
        }
    }
}
