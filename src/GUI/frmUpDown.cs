/*
 * Modal dialog with a title, a name line and a number box; OK or Cancel closes it through
 * DialogResult, and the caller reads the public numericUpDown's Value after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Asks for one number (a cart line's new quantity) with an up-down box.
	/// </summary>
	public class frmUpDown : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblName;
		public System.Windows.Forms.NumericUpDown numericUpDown;

		public frmUpDown(string title, string name)
		{
			InitializeComponent();
			lblTitle.Text = title;
			lblName.Text = name;
		}

		/// <summary>
		/// Docked controls are laid out from the last one added, so lblTitle lands on top, then
		/// lblName, then the number box.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.numericUpDown = new System.Windows.Forms.NumericUpDown();
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			this.miCancel.Text = Resource.Get("frmUpDown.cancel");
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			this.miOK.Text = Resource.Get("frmUpDown.ok");
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Size = new System.Drawing.Size(240, 30);
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblName.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblName.Size = new System.Drawing.Size(240, 40);
			this.numericUpDown.Dock = System.Windows.Forms.DockStyle.Top;
			this.numericUpDown.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.numericUpDown.Size = new System.Drawing.Size(240, 30);
			this.Controls.Add(this.numericUpDown);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblTitle);
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = this.mainMenu;
			this.Text = lblTitle.Text;
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// The typed number: Mono's NumericUpDown takes typed text into Value only on Enter.
			decimal value;
			if (decimal.TryParse(numericUpDown.Text, out value))
			{
				// Setting Value outside Minimum..Maximum throws, so the typed number is clamped
				// first: 150 with Maximum 100 stores 100. Text that does not parse leaves Value
				// unchanged.
				numericUpDown.Value = Math.Min(Math.Max(value, numericUpDown.Minimum), numericUpDown.Maximum);
			}
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
