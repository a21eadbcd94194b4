/*
 * Fills a two-column list with a customer's figures and closes when the back item is chosen. The
 * caller creates the form, calls LoadData with the database object and the customer, and then
 * shows it. LoadData clears the list first, so calling it again on the same form replaces the rows
 * instead of adding to them. Every row goes through AddLine, which puts the label in the first
 * column and the value in the second.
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
	/// The customer's figures before a visit: code, group, balance, risk limit and risk, the last
	/// invoice, and (showNotes) the notes of past visits. The caller sets Text to the customer's
	/// name.
	/// </summary>
	public class frmPreInformation : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvInfo;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chValue;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.ComponentModel.IContainer components;

		public frmPreInformation()
		{
			InitializeComponent();
			miBack.Text = Resource.Get("general.menu.exit");
		}

		/// <summary>
		/// Fills the list; showNotes adds the notes of past visits, showBalance the balance and
		/// risk figures.
		/// </summary>
		public void LoadData(clsDB DB, clsCustomer customer, bool showNotes, bool showBalance)
		{
			lvInfo.Items.Clear();
			AddLine(Resource.Get("frmPreInformation.code"), customer.ExtCode);
			AddLine(Resource.Get("frmPreInformation.group"), DB.getCustomerGroupTreeName(customer.ID));
			if (showBalance)
			{
				// N2 formats in the current culture with two decimals and group separators, so
				// 1234.5 becomes 1,234.50 where a comma groups thousands. Risk limit and risk use
				// N0 and are rounded to whole numbers.
				AddLine(Resource.Get("frmPreInformation.balance"), customer.Balance.ToString("N2"));
				AddLine(Resource.Get("frmPreInformation.risklimit"), customer.RiskLimit.ToString("N0"));
				AddLine(Resource.Get("frmPreInformation.risk"), customer.Risk.ToString("N0"));
			}
			AddLine(Resource.Get("frmPreInformation.lastinvoice"), DB.getLastInvoiceNetCostDate(customer.ID, 0));
			if (showNotes)
			{
				// Each visit-reason row becomes one line labelled with its date as dd.MM.yyyy, so
				// two visits on the same day give two lines with the same label.
				foreach (DataRow row in DB.getVisitReasons(customer.ID).Rows)
					AddLine(Convert.ToDateTime(row["VisitDate"]).ToString("dd.MM.yyyy"), row["Reason"].ToString());
			}
		}

		private void AddLine(string name, string value)
		{
			ListViewItem item = new ListViewItem(name);
			// A null value is shown as an empty cell instead of being passed to SubItems.Add.
			item.SubItems.Add(value == null ? "" : value);
			lvInfo.Items.Add(item);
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
			Common.Log("frmPreInformation disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lvInfo = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chValue = new System.Windows.Forms.ColumnHeader();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lvInfo
			// 
			this.lvInfo.Columns.Add(this.chName);
			this.lvInfo.Columns.Add(this.chValue);
			this.lvInfo.FullRowSelect = true;
			this.lvInfo.Location = new System.Drawing.Point(3, 3);
			this.lvInfo.Name = "lvInfo";
			this.lvInfo.Size = new System.Drawing.Size(234, 262);
			this.lvInfo.TabIndex = 0;
			this.lvInfo.View = System.Windows.Forms.View.Details;
			// 
			// chName
			// 
			this.chName.Text = "";
			this.chName.Width = 90;
			// 
			// chValue
			// 
			this.chValue.Text = "";
			this.chValue.Width = 140;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miBack);
			// 
			// miBack
			// 
			this.miBack.Text = "Çıkış";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// frmPreInformation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lvInfo);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmPreInformation";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		private void miBack_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form. OK is returned because nothing is edited
			// here.
			DialogResult = DialogResult.OK;
		}
	}
}
