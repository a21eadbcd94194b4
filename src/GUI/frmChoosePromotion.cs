using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// A campaign gives free goods that may be taken from several products (or product groups):
	/// the rep shares the free quantity among them. OK is accepted only when the whole quantity
	/// is shared out.
	/// </summary>
	public class frmChoosePromotion : System.Windows.Forms.Form
	{
		public class Element
		{
			public int ID;
			public int Quantity;
		}

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.Windows.Forms.Label lblRemaining;
		private System.Windows.Forms.ListBox lbProducts;
		private System.Windows.Forms.NumericUpDown nudQuantity;

		public List<Element> promotionList;
		private List<int> ids = new List<int>();
		private List<string> names = new List<string>();
		private int[] quantities = new int[0];
		private int totalQuantity;
		private bool filling;

		public frmChoosePromotion()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.lblRemaining = new System.Windows.Forms.Label();
			this.lbProducts = new System.Windows.Forms.ListBox();
			this.nudQuantity = new System.Windows.Forms.NumericUpDown();
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			this.miCancel.Text = Resource.Get("frmChoosePromotion.cancel");
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			this.miOK.Text = Resource.Get("frmChoosePromotion.ok");
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			this.lblRemaining.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblRemaining.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblRemaining.Size = new System.Drawing.Size(240, 20);
			this.nudQuantity.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.nudQuantity.ValueChanged += new System.EventHandler(this.nudQuantity_ValueChanged);
			this.lbProducts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbProducts.SelectedIndexChanged += new System.EventHandler(this.lbProducts_SelectedIndexChanged);
			this.Controls.Add(this.lbProducts);
			this.Controls.Add(this.nudQuantity);
			this.Controls.Add(this.lblRemaining);
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = this.mainMenu;
			this.Text = Resource.Get("frmChoosePromotion.title");
		}

		/// <summary>
		/// The choice is among the products with these ids (comma separated).
		/// </summary>
		public void ResetForProduct(DataTable dtProducts, string commaIds, int quantity, int unit)
		{
			reset(dtProducts.Select("ID IN (" + commaIds + ")"), quantity);
		}

		/// <summary>
		/// The choice is among the products of these product groups (comma separated ids).
		/// </summary>
		public void ResetForProductGroup(DataTable dtProducts, string commaIds, int quantity, int unit)
		{
			reset(dtProducts.Select("GROUP_ID IN (" + commaIds + ")"), quantity);
		}

		private void reset(DataRow[] rows, int quantity)
		{
			totalQuantity = quantity;
			promotionList = null;
			ids.Clear();
			names.Clear();
			foreach (DataRow row in rows)
			{
				ids.Add(Convert.ToInt32(row["ID"]));
				names.Add(row["NAME"].ToString());
			}
			quantities = new int[ids.Count];
			filling = true;
			lbProducts.Items.Clear();
			for (int i = 0; i < ids.Count; i++)
			{
				lbProducts.Items.Add(itemText(i));
			}
			nudQuantity.Minimum = 0;
			nudQuantity.Maximum = quantity;
			nudQuantity.Value = 0;
			filling = false;
			if (lbProducts.Items.Count > 0)
			{
				lbProducts.SelectedIndex = 0;
			}
			showRemaining();
		}

		private string itemText(int i)
		{
			return quantities[i] + " x " + names[i];
		}

		private int remaining()
		{
			int sum = 0;
			foreach (int q in quantities)
			{
				sum += q;
			}
			return totalQuantity - sum;
		}

		private void showRemaining()
		{
			lblRemaining.Text = Resource.Get("frmChoosePromotion.remaining") + " " + remaining();
		}

		private void lbProducts_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (filling || lbProducts.SelectedIndex < 0)
			{
				return;
			}
			filling = true;
			nudQuantity.Value = quantities[lbProducts.SelectedIndex];
			filling = false;
		}

		private void nudQuantity_ValueChanged(object sender, System.EventArgs e)
		{
			int i = lbProducts.SelectedIndex;
			if (filling || i < 0)
			{
				return;
			}
			// A product can take at most what the others have left.
			int max = remaining() + quantities[i];
			if ((int)nudQuantity.Value > max)
			{
				nudQuantity.Value = max;
				return;
			}
			quantities[i] = (int)nudQuantity.Value;
			filling = true;
			lbProducts.Items[i] = itemText(i);
			filling = false;
			showRemaining();
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			if (remaining() != 0)
			{
				MessageBox.Show(lblRemaining.Text);
				return;
			}
			promotionList = new List<Element>();
			for (int i = 0; i < ids.Count; i++)
			{
				if (quantities[i] > 0)
				{
					Element element = new Element();
					element.ID = ids[i];
					element.Quantity = quantities[i];
					promotionList.Add(element);
				}
			}
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
