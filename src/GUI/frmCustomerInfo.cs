/*
 * Shows one customer in a panel of label-and-textbox rows and, on OK, copies the edited fields
 * back into that same customer object. The constructor builds the controls, fills them from the
 * customer (or from a new one with ID -1 when none is given), then decides which fields may change
 * from the editable, newCustomer and inVisit flags. miOK_Click runs ReadFields, checks the name,
 * then stores only the TAPDK number, stores the whole customer, or stores nothing and leaves it to
 * the caller through getCustomer. The layout cursor y is shared by InitializeComponent and
 * AddField and matters only while the controls are built.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Shows or edits a customer: name, code, tax office and number, TAPDK, the address with its
	/// phones, the contacts and the risk figures.
	/// - editable: the fields can be changed;
	/// - saveChanges: an existing customer's changes are stored on OK (DB.updateCustomer);
	/// - inVisit: read-only inside a visit, except the TAPDK number (DB.updateCustomerJustTAPDK);
	/// - newCustomer: an empty new customer (MainID -1); the caller stores what getCustomer()
	///   returns (DB.saveCustomer).
	/// </summary>
	public class frmCustomerInfo : System.Windows.Forms.Form
	{
		private clsDB DB;
		private clsCustomer customer;
		private bool editable;
		private bool saveChanges;
		private bool inVisit;
		private bool newCustomer;

		private System.Windows.Forms.Panel pnlInfo;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.TextBox txtTaxOffice;
		private System.Windows.Forms.TextBox txtTaxNo;
		private System.Windows.Forms.TextBox txtTapdk;
		private System.Windows.Forms.TextBox txtAddress1;
		private System.Windows.Forms.TextBox txtAddress2;
		private System.Windows.Forms.TextBox txtDistrict;
		private System.Windows.Forms.ComboBox cbCity;
		private System.Windows.Forms.TextBox txtPhone1;
		private System.Windows.Forms.TextBox txtPhone2;
		private System.Windows.Forms.TextBox txtGsm;
		private System.Windows.Forms.TextBox txtEMail;
		private System.Windows.Forms.TextBox txtContact;
		private System.Windows.Forms.Label lblRisk;
		private System.Windows.Forms.ListBox lbContacts;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Layout cursor used only while InitializeComponent runs: each AddField row and the city
		/// row advance it by 24, the risk label by 38.
		/// </summary>
		private int y;

		public frmCustomerInfo(clsDB DB, clsCustomer customer, bool editable, bool saveChanges, bool inVisit, bool newCustomer)
		{
			this.DB = DB;
			this.editable = editable;
			this.saveChanges = saveChanges;
			this.inVisit = inVisit;
			this.newCustomer = newCustomer;
			// Without a customer, an empty one with ID -1 is made whose bill and ship address are
			// one object, so the fields below and ReadFields always have an address to use.
			if (customer == null)
			{
				customer = new clsCustomer();
				customer.ID = -1;
				customer.BillAddress = new clsAddress();
				customer.ShipAddress = customer.BillAddress;
			}
			this.customer = customer;

			InitializeComponent();
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			// The city list is bound before the fields are filled, so the customer's city text
			// below is put into a combo that already holds the cities; SelectedIndex -1 leaves no
			// city chosen until then.
			DataTable cities = DB.getCityDataTable();
			cbCity.DataSource = cities;
			cbCity.DisplayMember = "Name";
			cbCity.ValueMember = "ID";
			cbCity.SelectedIndex = -1;

			// The ship address is shown when there is one, otherwise the bill address; with
			// neither, the address fields stay empty.
			clsAddress address = customer.ShipAddress != null ? customer.ShipAddress : customer.BillAddress;
			txtName.Text = customer.Name;
			txtCode.Text = customer.ExtCode;
			txtTaxOffice.Text = customer.TaxOffice;
			txtTaxNo.Text = customer.TaxNo;
			txtTapdk.Text = customer.Tapdk;
			if (address != null)
			{
				txtAddress1.Text = address.Address1;
				txtAddress2.Text = address.Address2;
				txtDistrict.Text = address.District;
				cbCity.Text = address.City;
				txtPhone1.Text = address.Phone1;
				txtPhone2.Text = address.Phone2;
				txtGsm.Text = address.Gsm1;
				txtEMail.Text = address.EMail;
				txtContact.Text = address.Contact;
			}
			// Balance is shown with two decimals, risk limit and risk with none; with comma
			// grouping a balance of 1234.5 appears as 1,234.50.
			lblRisk.Text = Resource.Get("frmCustomerInfo.balance") + ": " + customer.Balance.ToString("N2") + "  " +
				Resource.Get("frmCustomerInfo.risklimit") + ": " + customer.RiskLimit.ToString("N0") + "  " +
				Resource.Get("frmCustomerInfo.risk") + ": " + customer.Risk.ToString("N0");
			if (customer.Contacts != null)
			{
				// One line per contact: the name, then a space and the signing phone only when one
				// is set.
				foreach (clsCustomer.CustomerContact contact in customer.Contacts)
					lbContacts.Items.Add(contact.Name + (String.IsNullOrEmpty(contact.SigningPhone) ? "" : " " + contact.SigningPhone));
			}

			// Only text boxes and the combo box follow editable; the labels, the risk label and
			// the contacts list stay as they are.
			foreach (Control control in pnlInfo.Controls)
			{
				if (control is TextBox)
					((TextBox)control).ReadOnly = !editable;
				else if (control is ComboBox)
					control.Enabled = editable;
			}
			// The code of an existing customer comes from the centre.
			txtCode.ReadOnly = !newCustomer;
			// Inside a visit the TAPDK box is writable even when editable is false, and the check
			// below keeps OK enabled for it.
			if (inVisit)
				txtTapdk.ReadOnly = false;
			// With neither flag there is nothing to store, so only Cancel can close the form.
			if (!editable && !inVisit)
				miOK.Enabled = false;
		}

		/// <summary>
		/// The customer as entered.
		/// </summary>
		public clsCustomer getCustomer()
		{
			return customer;
		}

		/// <summary>
		/// Writes the trimmed text into the customer object the caller passed in, so the caller
		/// sees the edits once OK is pressed, even when the name check then keeps the form open.
		/// </summary>
		private void ReadFields()
		{
			customer.Name = txtName.Text.Trim();
			customer.ExtCode = txtCode.Text.Trim();
			customer.TaxOffice = txtTaxOffice.Text.Trim();
			customer.TaxNo = txtTaxNo.Text.Trim();
			customer.Tapdk = txtTapdk.Text.Trim();
			// Missing addresses are made here so the loop below always has two targets; a customer
			// with only a bill address ends up with its ship address pointing at it.
			if (customer.BillAddress == null)
				customer.BillAddress = new clsAddress();
			if (customer.ShipAddress == null)
				customer.ShipAddress = customer.BillAddress;
			// Both addresses get the same values; when they are one object it is simply written
			// twice.
			foreach (clsAddress address in new clsAddress[] { customer.BillAddress, customer.ShipAddress })
			{
				address.Address1 = txtAddress1.Text.Trim();
				address.Address2 = txtAddress2.Text.Trim();
				address.District = txtDistrict.Text.Trim();
				address.City = cbCity.Text;
				// CityID changes only when a list item is selected; otherwise it keeps its
				// previous value while City takes the combo's text.
				if (cbCity.SelectedValue != null)
					address.CityID = Convert.ToInt32(cbCity.SelectedValue);
				address.Phone1 = txtPhone1.Text.Trim();
				address.Phone2 = txtPhone2.Text.Trim();
				address.Gsm1 = txtGsm.Text.Trim();
				address.EMail = txtEMail.Text.Trim();
				address.Contact = txtContact.Text.Trim();
			}
		}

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
			Common.Log("frmCustomerInfo disposed");
		}

		/// <summary>
		/// Adds one row to pnlInfo (a label at x 2, 2 px lower than its box, and the box at x 84)
		/// and returns the box. TabIndex follows the row: y 3 gives 0, y 27 gives 1, y 51 gives 2.
		/// </summary>
		private TextBox AddField(string key)
		{
			Label label = new Label();
			label.Location = new System.Drawing.Point(2, y + 2);
			label.Size = new System.Drawing.Size(80, 20);
			label.Text = Resource.Get(key);
			this.pnlInfo.Controls.Add(label);
			TextBox textBox = new TextBox();
			textBox.Location = new System.Drawing.Point(84, y);
			textBox.Size = new System.Drawing.Size(136, 21);
			textBox.TabIndex = y / 24;
			this.pnlInfo.Controls.Add(textBox);
			y += 24;
			return textBox;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlInfo
			// 
			this.pnlInfo.AutoScroll = true;
			this.pnlInfo.Location = new System.Drawing.Point(0, 0);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(240, 268);
			y = 3;
			this.txtName = AddField("frmCustomerInfo.name");
			this.txtName.Name = "txtName";
			this.txtCode = AddField("frmCustomerInfo.code");
			this.txtCode.Name = "txtCode";
			this.txtTaxOffice = AddField("frmCustomerInfo.taxoffice");
			this.txtTaxOffice.Name = "txtTaxOffice";
			this.txtTaxNo = AddField("frmCustomerInfo.taxno");
			this.txtTaxNo.Name = "txtTaxNo";
			this.txtTapdk = AddField("frmCustomerInfo.tapdk");
			this.txtTapdk.Name = "txtTapdk";
			this.txtAddress1 = AddField("frmCustomerInfo.address1");
			this.txtAddress1.Name = "txtAddress1";
			this.txtAddress2 = AddField("frmCustomerInfo.address2");
			this.txtAddress2.Name = "txtAddress2";
			this.txtDistrict = AddField("frmCustomerInfo.district");
			this.txtDistrict.Name = "txtDistrict";
			// 
			// cbCity
			// 
			Label lblCity = new Label();
			lblCity.Location = new System.Drawing.Point(2, y + 2);
			lblCity.Size = new System.Drawing.Size(80, 20);
			lblCity.Text = Resource.Get("frmCustomerInfo.city");
			this.pnlInfo.Controls.Add(lblCity);
			this.cbCity = new System.Windows.Forms.ComboBox();
			this.cbCity.Location = new System.Drawing.Point(84, y);
			this.cbCity.Name = "cbCity";
			this.cbCity.Size = new System.Drawing.Size(136, 21);
			this.pnlInfo.Controls.Add(this.cbCity);
			y += 24;
			this.txtPhone1 = AddField("frmCustomerInfo.phone1");
			this.txtPhone1.Name = "txtPhone1";
			this.txtPhone2 = AddField("frmCustomerInfo.phone2");
			this.txtPhone2.Name = "txtPhone2";
			this.txtGsm = AddField("frmCustomerInfo.gsm");
			this.txtGsm.Name = "txtGsm";
			this.txtEMail = AddField("frmCustomerInfo.email");
			this.txtEMail.Name = "txtEMail";
			this.txtContact = AddField("frmCustomerInfo.contact");
			this.txtContact.Name = "txtContact";
			// 
			// lblRisk
			// 
			this.lblRisk = new System.Windows.Forms.Label();
			this.lblRisk.BackColor = System.Drawing.SystemColors.Info;
			this.lblRisk.Location = new System.Drawing.Point(2, y);
			this.lblRisk.Name = "lblRisk";
			this.lblRisk.Size = new System.Drawing.Size(218, 34);
			this.pnlInfo.Controls.Add(this.lblRisk);
			y += 38;
			// 
			// lbContacts
			// 
			this.lbContacts = new System.Windows.Forms.ListBox();
			this.lbContacts.Location = new System.Drawing.Point(2, y);
			this.lbContacts.Name = "lbContacts";
			this.lbContacts.Size = new System.Drawing.Size(218, 60);
			this.pnlInfo.Controls.Add(this.lbContacts);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			// 
			// miCancel
			// 
			this.miCancel.Text = "İptal";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miOK
			// 
			this.miOK.Text = "Tamam";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// frmCustomerInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlInfo);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmCustomerInfo";
			this.Text = "Müşteri Bilgileri";
			this.pnlInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void miOK_Click(object sender, System.EventArgs e)
		{
			ReadFields();
			// ReadFields has trimmed the name, so a name of spaces alone counts as empty;
			// returning without a DialogResult keeps the form open.
			if (customer.Name == "")
			{
				MessageBox.Show(Resource.Get("frmCustomerInfo.namerequired"));
				return;
			}
			// inVisit is checked first, so inside a visit only the TAPDK number is stored whatever
			// saveChanges says; a new customer is not stored here at all.
			if (inVisit)
				DB.updateCustomerJustTAPDK(customer);
			else if (saveChanges && !newCustomer)
				DB.updateCustomer(customer);
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
