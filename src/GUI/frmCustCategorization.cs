/*
 * Lets the user pick a customer tree entry, a city, a customer group and, for directors only, a
 * salesman from combo boxes filled from clsDB tables, and reports the result through DialogResult.
 * The combo boxes are public, so the caller reads the selections from them after the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{	
	public class frmCustCategorization : System.Windows.Forms.Form
	{
		clsDB DB;
		private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private Panel panel1;
        private Label lblCustomerTree;
        public ComboBox cBCustomerTree;
        private Label lblCity;
        public ComboBox cbCity;
        private MenuItem miOk;
        public ComboBox cbCustomerGroup;
        private Label label2;
        public ComboBox cbSalesman;
        private Label lblSalesman;

		/// <summary>
		/// InitializeComponent must run before the populate methods, because they set properties on
		/// the combo boxes it creates.
		/// </summary>
		public frmCustCategorization(clsDB DB)
		{
            this.DB = DB;
			InitializeComponent();
            
            populateCityList();
            populateCustomerTreeList();


            // For non-directors the salesman combo box and its label are disposed rather than
            // hidden, so a caller must check Settings.IsDirector before reading cbSalesman.
            if (!Settings.IsDirector)
            {
                cbSalesman.Dispose();
                lblSalesman.Dispose();
            }
            else
                populateSalesmanList();

            populateCustomerGroupList();
        }

        /// <summary>
        /// Each populate method binds a clsDB table, shows its Name column and exposes its ID
        /// column as SelectedValue.
        /// </summary>
        private void populateCityList()
        {
            cbCity.DataSource = DB.getCityDataTable();
            cbCity.DisplayMember = "Name";
            cbCity.ValueMember = "ID";
        }

        private void populateCustomerTreeList()
        {
            cBCustomerTree.DataSource = DB.getCustomerGroupTreeTable();
            cBCustomerTree.DisplayMember = "Name";
            cBCustomerTree.ValueMember = "ID";
        }

        private void populateSalesmanList()
        {
            cbSalesman.DataSource = DB.getSalesmanNameTable();
            cbSalesman.DisplayMember = "Name";
            cbSalesman.ValueMember = "ID";
        }

        private void populateCustomerGroupList()
        {
            cbCustomerGroup.DataSource = DB.getCustomerGroupTable();
            cbCustomerGroup.DisplayMember = "Name";
            cbCustomerGroup.ValueMember = "ID";
        }

        private void comboBox2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            
        }

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog and hands OK back to the
        /// caller.
        /// </summary>
        private void miOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void menuItem1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        


        #region Dispose

		/// <summary>
		/// Writes the log line on every call, whether disposing is true or false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
			Common.Log("frmCustCategorization disposed");
		}

		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miOk = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbCustomerGroup = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbSalesman = new System.Windows.Forms.ComboBox();
            this.lblSalesman = new System.Windows.Forms.Label();
            this.cbCity = new System.Windows.Forms.ComboBox();
            this.lblCity = new System.Windows.Forms.Label();
            this.cBCustomerTree = new System.Windows.Forms.ComboBox();
            this.lblCustomerTree = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.miOk);
            // 
            // miOk
            // 
            this.miOk.Text = "Tamam";
            this.miOk.Click += new System.EventHandler(this.miOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbCustomerGroup);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbSalesman);
            this.panel1.Controls.Add(this.lblSalesman);
            this.panel1.Controls.Add(this.cbCity);
            this.panel1.Controls.Add(this.lblCity);
            this.panel1.Controls.Add(this.cBCustomerTree);
            this.panel1.Controls.Add(this.lblCustomerTree);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 265);
            // 
            // cbCustomerGroup
            // 
            this.cbCustomerGroup.Location = new System.Drawing.Point(30, 225);
            this.cbCustomerGroup.Name = "cbCustomerGroup";
            this.cbCustomerGroup.Size = new System.Drawing.Size(174, 22);
            this.cbCustomerGroup.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Info;
            this.label2.Location = new System.Drawing.Point(3, 196);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(234, 20);
            this.label2.Text = "Müşteri Grubu";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbSalesman
            // 
            this.cbSalesman.Location = new System.Drawing.Point(30, 165);
            this.cbSalesman.Name = "cbSalesman";
            this.cbSalesman.Size = new System.Drawing.Size(174, 22);
            this.cbSalesman.TabIndex = 7;
            // 
            // lblSalesman
            // 
            this.lblSalesman.BackColor = System.Drawing.SystemColors.Info;
            this.lblSalesman.Location = new System.Drawing.Point(3, 138);
            this.lblSalesman.Name = "lblSalesman";
            this.lblSalesman.Size = new System.Drawing.Size(234, 20);
            this.lblSalesman.Text = "Yönetici";
            this.lblSalesman.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbCity
            // 
            this.cbCity.Location = new System.Drawing.Point(30, 107);
            this.cbCity.Name = "cbCity";
            this.cbCity.Size = new System.Drawing.Size(174, 22);
            this.cbCity.TabIndex = 3;
            this.cbCity.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            // 
            // lblCity
            // 
            this.lblCity.BackColor = System.Drawing.SystemColors.Info;
            this.lblCity.Location = new System.Drawing.Point(3, 78);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(234, 20);
            this.lblCity.Text = "Şehir";
            this.lblCity.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cBCustomerTree
            // 
            this.cBCustomerTree.Location = new System.Drawing.Point(30, 37);
            this.cBCustomerTree.Name = "cBCustomerTree";
            this.cBCustomerTree.Size = new System.Drawing.Size(174, 22);
            this.cBCustomerTree.TabIndex = 1;
            // 
            // lblCustomerTree
            // 
            this.lblCustomerTree.BackColor = System.Drawing.SystemColors.Info;
            this.lblCustomerTree.Location = new System.Drawing.Point(3, 9);
            this.lblCustomerTree.Name = "lblCustomerTree";
            this.lblCustomerTree.Size = new System.Drawing.Size(234, 20);
            this.lblCustomerTree.Text = "Kanal";
            this.lblCustomerTree.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmCustCategorization
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.panel1);
            this.Menu = this.mainMenu1;
            this.Name = "frmCustCategorization";
            this.Text = "Müşteri Kategorizasyon";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion Windows Form Designer generated code        
    }
}
