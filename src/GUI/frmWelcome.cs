/*
 * First-run dialog. The caller sets UseFTP before showing it, the form checks the typed salesman
 * id, and after OK the caller reads activeSalesman and chkAlternative.Checked. Pressing Enter in
 * the id box runs the same check as OK. The soft keyboard comes up when the box gets focus and is
 * hidden on either exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// First-run screen, shown while the database holds no salesman: the salesman id to set the
	/// device up for and the choice of the alternate server for the first sync. OK runs the
	/// setup, Quit leaves the program.
	/// </summary>
	public class frmWelcome : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read only in Load, so it must be set before the form is shown.
		/// </summary>
		public bool UseFTP = false;
		/// <summary>
		/// Set by OK to the accepted id, and empty until then.
		/// </summary>
		public string activeSalesman = "";

		private clsDB DB;
		private System.Windows.Forms.Panel pnlWelcome;
		private System.Windows.Forms.Label lblWelcome;
		private System.Windows.Forms.Label lblSalesman;
		private System.Windows.Forms.TextBox txtSalesman;
		public System.Windows.Forms.CheckBox chkAlternative;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miQuit;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmWelcome(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			InitializeMyComponent();
		}

		private void InitializeMyComponent()
		{
			lblWelcome.Text = Resource.Get("frmWelcome.welcome");
			lblSalesman.Text = Resource.Get("frmWelcome.salesmanid");
			chkAlternative.Text = Resource.Get("frmWelcome.alternativeserver") + " " + Settings.alternateServerName;
			miOK.Text = Resource.Get("general.menu.ok");
			miQuit.Text = Resource.Get("general.menu.quit");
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
			Common.Log("frmWelcome disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlWelcome = new System.Windows.Forms.Panel();
			this.lblWelcome = new System.Windows.Forms.Label();
			this.lblSalesman = new System.Windows.Forms.Label();
			this.txtSalesman = new System.Windows.Forms.TextBox();
			this.chkAlternative = new System.Windows.Forms.CheckBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miQuit = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlWelcome.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblWelcome
			// 
			this.lblWelcome.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblWelcome.ForeColor = System.Drawing.Color.White;
			this.lblWelcome.Location = new System.Drawing.Point(8, 8);
			this.lblWelcome.Name = "lblWelcome";
			this.lblWelcome.Size = new System.Drawing.Size(224, 60);
			this.lblWelcome.Text = "Hoşgeldiniz";
			// 
			// lblSalesman
			// 
			this.lblSalesman.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblSalesman.Location = new System.Drawing.Point(6, 11);
			this.lblSalesman.Name = "lblSalesman";
			this.lblSalesman.Size = new System.Drawing.Size(100, 20);
			this.lblSalesman.Text = "Satıcı No";
			// 
			// txtSalesman
			// 
			this.txtSalesman.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtSalesman.Location = new System.Drawing.Point(106, 9);
			this.txtSalesman.Name = "txtSalesman";
			this.txtSalesman.Size = new System.Drawing.Size(108, 21);
			this.txtSalesman.TabIndex = 0;
			this.txtSalesman.GotFocus += new System.EventHandler(this.txtSalesman_GotFocus);
			this.txtSalesman.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSalesman_KeyPress);
			// 
			// chkAlternative
			// 
			this.chkAlternative.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.chkAlternative.Location = new System.Drawing.Point(6, 40);
			this.chkAlternative.Name = "chkAlternative";
			this.chkAlternative.Size = new System.Drawing.Size(210, 20);
			this.chkAlternative.TabIndex = 1;
			this.chkAlternative.Text = "Alternatif sunucu";
			// 
			// pnlWelcome
			// 
			this.pnlWelcome.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlWelcome.Controls.Add(this.chkAlternative);
			this.pnlWelcome.Controls.Add(this.txtSalesman);
			this.pnlWelcome.Controls.Add(this.lblSalesman);
			this.pnlWelcome.Location = new System.Drawing.Point(8, 76);
			this.pnlWelcome.Name = "pnlWelcome";
			this.pnlWelcome.Size = new System.Drawing.Size(224, 68);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miQuit);
			this.mainMenu.MenuItems.Add(this.miOK);
			// 
			// miQuit
			// 
			this.miQuit.Text = "Çıkış";
			this.miQuit.Click += new System.EventHandler(this.miQuit_Click);
			// 
			// miOK
			// 
			this.miOK.Text = "Tamam";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// frmWelcome
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlWelcome);
			this.Controls.Add(this.lblWelcome);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmWelcome";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmWelcome_Load);
			this.pnlWelcome.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmWelcome_Load(object sender, System.EventArgs e)
		{
			// The FTP setup has no alternate server to choose.
			chkAlternative.Visible = !UseFTP;
			txtSalesman.Focus();
		}

		private void txtSalesman_GotFocus(object sender, System.EventArgs e)
		{
			Common.ShowInputPanel();
		}

		private void txtSalesman_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter (13) submits the id the same way as the OK menu item.
			if (e.KeyChar == (char)13)
			{
				miOK_Click(sender, new EventArgs());
			}
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			int id = 0;
			try
			{
				// Non-numeric or overflowing text throws here; the catch leaves id at 0, so it
				// falls into the invalid branch below.
				id = Convert.ToInt32(txtSalesman.Text.Trim());
			}
			catch
			{
			}
			// Ids below 1 are refused: "abc" gives 0 and "-5" gives -5. Both show the error and
			// clear the box, and the form stays open.
			if (id < 1)
			{
				MessageBox.Show(Resource.Get("frmWelcome.invalidsalesmanid"), Resource.Get("message.error"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				txtSalesman.Text = "";
				return;
			}
			// Stored in normalized form: " 007 " is kept as "7".
			activeSalesman = id.ToString();
			Common.HideInputPanel();
			this.DialogResult = DialogResult.OK;
		}

		private void miQuit_Click(object sender, System.EventArgs e)
		{
			Common.HideInputPanel();
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
