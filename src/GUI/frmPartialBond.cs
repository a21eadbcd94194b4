/*
 * Lists the customer's opened payments with the amount each still has open, and lets the rep add
 * closing amounts against the selected one. dtOpened and dtClosing are read once in the
 * constructor. btnAdd_Click adds rows to dtClosing, and OpenAmount subtracts those rows, so every
 * FillList shows the open amounts after this visit's entries. OK and Cancel only set DialogResult,
 * and the added rows stay in dtClosing until the caller calls save().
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
	/// Partial closing of the customer's open payments (bonds, cheques): the rep picks an open
	/// payment and the amount paid against it. The closings are kept as new rows (IsNew = 1) of
	/// the customer's closing table and written by save(), which the customer list calls once
	/// the visit has been saved (DB.saveClosingPayments needs the visit's ID).
	/// </summary>
	public class frmPartialBond : System.Windows.Forms.Form
	{
		private clsDB DB;
		private clsVisit visit;
		/// <summary>
		/// The customer's opened payments; a closing row points at one of them through its RefCode.
		/// </summary>
		private DataTable dtOpened;
		/// <summary>
		/// Holds the closing rows loaded from the database plus the ones added here, which carry
		/// IsNew = 1.
		/// </summary>
		private DataTable dtClosing;

		private System.Windows.Forms.ListView lvOpened;
		private System.Windows.Forms.ColumnHeader chType;
		private System.Windows.Forms.ColumnHeader chDate;
		private System.Windows.Forms.ColumnHeader chAmount;
		private System.Windows.Forms.ColumnHeader chOpen;
		private System.Windows.Forms.Label lblAmount;
		private System.Windows.Forms.TextBox txtAmount;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmPartialBond(clsDB DB, clsVisit visit)
		{
			this.DB = DB;
			this.visit = visit;
			InitializeComponent();
			chType.Text = Resource.Get("frmPartialBond.type");
			chDate.Text = Resource.Get("frmPartialBond.date");
			chAmount.Text = Resource.Get("frmPartialBond.amount");
			chOpen.Text = Resource.Get("frmPartialBond.open");
			lblAmount.Text = Resource.Get("frmPartialBond.closingamount");
			btnAdd.Text = Resource.Get("frmPartialBond.add");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			// Both tables are read for the customer's main ID, not the visit.
			dtOpened = DB.getOpenedPaymentDetails(visit.CustomerMainID);
			dtClosing = DB.getClosingPaymentDetails(visit.CustomerMainID);
			FillList();
		}

		/// <summary>
		/// What is still open of an opened payment: its amount less what was closed before and
		/// what is being closed in this visit.
		/// </summary>
		private double OpenAmount(DataRow opened)
		{
			// Only IsNew rows are subtracted below. For example, Amount 500 with ClosedAmount 200
			// and new closings of 100 and 50 leaves 150.
			double open = Convert.ToDouble(opened["Amount"]) - Convert.ToDouble(opened["ClosedAmount"]);
			foreach (DataRow row in dtClosing.Rows)
			{
				// The references are compared through ToString, so values of different column
				// types match when their text matches.
				if (Convert.ToInt32(row["IsNew"]) == 1 && row["ClosedPaymentDetailRefCode"].ToString() == opened["RefCode"].ToString())
					open -= Convert.ToDouble(row["Amount"]);
			}
			return open;
		}

		private void FillList()
		{
			lvOpened.Items.Clear();
			foreach (DataRow row in dtOpened.Rows)
			{
				ListViewItem item = new ListViewItem(row["TypeName"].ToString());
				item.SubItems.Add(Convert.ToDateTime(row["PaymentDate"]).ToString("dd.MM.yyyy"));
				item.SubItems.Add(Convert.ToDouble(row["Amount"]).ToString("N2"));
				item.SubItems.Add(OpenAmount(row).ToString("N2"));
				// btnAdd_Click reads this row back to learn which payment is being closed.
				item.Tag = row;
				lvOpened.Items.Add(item);
			}
		}

		/// <summary>
		/// Writes the closings entered in this visit.
		/// </summary>
		public void save()
		{
			// Hands the whole closing table, loaded and new rows alike, to the database layer
			// together with the visit.
			DB.saveClosingPayments(dtClosing, visit);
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
			Common.Log("frmPartialBond disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lvOpened = new System.Windows.Forms.ListView();
			this.chType = new System.Windows.Forms.ColumnHeader();
			this.chDate = new System.Windows.Forms.ColumnHeader();
			this.chAmount = new System.Windows.Forms.ColumnHeader();
			this.chOpen = new System.Windows.Forms.ColumnHeader();
			this.lblAmount = new System.Windows.Forms.Label();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lvOpened
			// 
			this.lvOpened.Columns.Add(this.chType);
			this.lvOpened.Columns.Add(this.chDate);
			this.lvOpened.Columns.Add(this.chAmount);
			this.lvOpened.Columns.Add(this.chOpen);
			this.lvOpened.FullRowSelect = true;
			this.lvOpened.HideSelection = false;
			this.lvOpened.Location = new System.Drawing.Point(3, 3);
			this.lvOpened.MultiSelect = false;
			this.lvOpened.Name = "lvOpened";
			this.lvOpened.Size = new System.Drawing.Size(234, 180);
			this.lvOpened.TabIndex = 0;
			this.lvOpened.View = System.Windows.Forms.View.Details;
			// 
			// chType
			// 
			this.chType.Text = "Tip";
			this.chType.Width = 60;
			// 
			// chDate
			// 
			this.chDate.Text = "Tarih";
			this.chDate.Width = 60;
			// 
			// chAmount
			// 
			this.chAmount.Text = "Tutar";
			this.chAmount.Width = 55;
			// 
			// chOpen
			// 
			this.chOpen.Text = "Açık";
			this.chOpen.Width = 55;
			// 
			// lblAmount
			// 
			this.lblAmount.Location = new System.Drawing.Point(3, 192);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Size = new System.Drawing.Size(70, 20);
			this.lblAmount.Text = "Kapanan";
			// 
			// txtAmount
			// 
			this.txtAmount.Location = new System.Drawing.Point(76, 190);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(90, 21);
			this.txtAmount.TabIndex = 1;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(172, 190);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(65, 21);
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Ekle";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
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
			// frmPartialBond
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.txtAmount);
			this.Controls.Add(this.lblAmount);
			this.Controls.Add(this.lvOpened);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmPartialBond";
			this.Text = "Kısmi Kapama";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (lvOpened.SelectedItems.Count == 0)
				return;
			DataRow opened = (DataRow)lvOpened.SelectedItems[0].Tag;
			double amount = Common.ParseDouble(txtAmount.Text);
			// The amount must be above zero and no more than is still open. With 150 open, 150 is
			// accepted, while 0 and 150.01 are refused.
			if (amount <= 0 || amount > OpenAmount(opened))
			{
				MessageBox.Show(Resource.Get("frmPartialBond.wrongamount"));
				return;
			}
			DataRow row = dtClosing.NewRow();
			// Takes the visit's ID as it is at the time of the add.
			row["VisitID"] = visit.ID;
			row["PaymentTypeID"] = opened["PaymentTypeID"];
			row["PaymentDate"] = DateTime.Now;
			row["Amount"] = amount;
			// This reference ties the closing to its opened payment, so OpenAmount subtracts it
			// from that payment on the next FillList.
			row["ClosedPaymentDetailRefCode"] = opened["RefCode"];
			row["EffectBalance"] = opened["EffectBalance"];
			row["IsNew"] = 1;
			dtClosing.Rows.Add(row);
			txtAmount.Text = "";
			// Refilling updates the Open column with the reduced amount.
			FillList();
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
