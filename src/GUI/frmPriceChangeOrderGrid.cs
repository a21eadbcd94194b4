/*
 * Shows a product's name and current price, lets the user type a new price, and returns it in
 * newPrice when OK is chosen. The caller reads newPrice after the dialog closes. newPrice starts
 * as the price that was passed in, so Cancel leaves it unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.Utils;

namespace bravaNia.src.GUI
{
	/// <summary>
	/// Lets the rep type a new unit price for the product being added (Settings.AllowPrice).
	/// </summary>
	public class frmPriceChangeOrderGrid : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblOldPrice;
		private System.Windows.Forms.Label lblNewPrice;
		private System.Windows.Forms.TextBox txtNewPrice;

		public double newPrice;

		public frmPriceChangeOrderGrid(double price, bravaNia.DTO.clsProduct product)
		{
			InitializeComponent();
			newPrice = price;
			lblName.Text = product.Name;
			lblOldPrice.Text = Resource.Get("frmPriceChangeOrderGrid.oldprice") + " " + price.ToString();
			txtNewPrice.Text = price.ToString();
		}

		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.lblName = new System.Windows.Forms.Label();
			this.lblOldPrice = new System.Windows.Forms.Label();
			this.lblNewPrice = new System.Windows.Forms.Label();
			this.txtNewPrice = new System.Windows.Forms.TextBox();
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			this.miCancel.Text = Resource.Get("frmPriceChangeOrderGrid.cancel");
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			this.miOK.Text = Resource.Get("frmPriceChangeOrderGrid.ok");
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			this.lblName.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblName.Size = new System.Drawing.Size(240, 40);
			this.lblOldPrice.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblOldPrice.Size = new System.Drawing.Size(240, 20);
			this.lblNewPrice.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblNewPrice.Size = new System.Drawing.Size(240, 20);
			this.lblNewPrice.Text = Resource.Get("frmPriceChangeOrderGrid.newprice");
			this.txtNewPrice.Dock = System.Windows.Forms.DockStyle.Top;
			this.txtNewPrice.Size = new System.Drawing.Size(240, 21);
			this.Controls.Add(this.txtNewPrice);
			this.Controls.Add(this.lblNewPrice);
			this.Controls.Add(this.lblOldPrice);
			this.Controls.Add(this.lblName);
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = this.mainMenu;
			this.Text = Resource.Get("frmPriceChangeOrderGrid.title");
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				// If parsing fails, a message is shown and the method returns without setting
				// DialogResult. The dialog then stays open, and newPrice keeps its last good
				// value.
				newPrice = Common.ParseDouble(txtNewPrice.Text);
			}
			catch
			{
				MessageBox.Show(Resource.Get("frmOrderGrid.enternumeric"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
