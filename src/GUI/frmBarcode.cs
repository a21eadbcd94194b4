using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// The customer's barcode check before a visit (Settings.IsBarcodeMandatory): the barcode on
	/// the shop, read by the scanner (keyboard wedge) or typed, must match the barcode of the
	/// customer's ship address. OK only on a match; Cancel aborts the visit.
	/// </summary>
	public class frmBarcode : System.Windows.Forms.Form
	{
		private string customerBarcode;

		private System.Windows.Forms.Label lblBarcode;
		private System.Windows.Forms.TextBox txtBarcode;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmBarcode(int customerId, clsDB DB)
		{
			InitializeComponent();
			lblBarcode.Text = Resource.Get("frmBarcode.readbarcode");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");
			// Read once here, so later changes to the customer's barcode aren't seen while the
			// form is open.
			customerBarcode = DB.getCustomerBarcode(customerId);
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
			Common.Log("frmBarcode disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblBarcode = new System.Windows.Forms.Label();
			this.txtBarcode = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lblBarcode
			// 
			this.lblBarcode.BackColor = System.Drawing.SystemColors.Info;
			this.lblBarcode.Location = new System.Drawing.Point(3, 30);
			this.lblBarcode.Name = "lblBarcode";
			this.lblBarcode.Size = new System.Drawing.Size(234, 34);
			this.lblBarcode.Text = "Müşteri barkodunu okutunuz";
			this.lblBarcode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtBarcode
			// 
			this.txtBarcode.Location = new System.Drawing.Point(3, 70);
			this.txtBarcode.Name = "txtBarcode";
			this.txtBarcode.Size = new System.Drawing.Size(234, 21);
			this.txtBarcode.TabIndex = 0;
			this.txtBarcode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBarcode_KeyPress);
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
			// frmBarcode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtBarcode);
			this.Controls.Add(this.lblBarcode);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmBarcode";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		private void txtBarcode_KeyPress(object sender, KeyPressEventArgs e)
		{
			// The scanner ends its reading with Enter.
			if (e.KeyChar == (char)Keys.Enter)
			{
				// Marks the scanner's Enter as consumed so the text box doesn't process it as
				// well.
				e.Handled = true;
				miOK_Click(sender, e);
			}
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// Both sides are trimmed, so spaces around the scan or the stored value don't cause a
			// mismatch; otherwise the match is exact and case-sensitive.
			if (txtBarcode.Text.Trim() != customerBarcode.Trim())
			{
				MessageBox.Show(Resource.Get("frmBarcode.wrongbarcode"));
				// Clearing lets the next scan start in an empty box instead of appending to the
				// wrong code.
				txtBarcode.Text = "";
				txtBarcode.Focus();
				return;
			}
			// Setting DialogResult closes the modal form; a mismatch keeps it open.
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
