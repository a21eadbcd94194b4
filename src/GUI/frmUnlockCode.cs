/*
 * Shows a masked code box that opens the input panel when focused and treats Enter like OK. OK
 * only shows the wrong-code message and clears the box, so the form closes only through Cancel,
 * which hides the input panel first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Asks for the unlock code that guards a device function (1: file explorer and clock,
	/// 2: internet explorer, 3: connection parameters). No code for it exists, so every code
	/// is refused and the form only ever returns Cancel.
	/// </summary>
	public class frmUnlockCode : System.Windows.Forms.Form
	{
		private int purpose;

		private System.Windows.Forms.Panel pnlCode;
		private System.Windows.Forms.Label lblCode;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmUnlockCode(int purpose)
		{
			this.purpose = purpose;
			InitializeComponent();
			lblCode.Text = Resource.Get("frmUnlockCode.code");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");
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
			Common.Log("frmUnlockCode disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlCode = new System.Windows.Forms.Panel();
			this.lblCode = new System.Windows.Forms.Label();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlCode.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCode
			// 
			this.lblCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblCode.Location = new System.Drawing.Point(6, 11);
			this.lblCode.Name = "lblCode";
			this.lblCode.Size = new System.Drawing.Size(90, 20);
			this.lblCode.Text = "Kod";
			// 
			// txtCode
			// 
			this.txtCode.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtCode.Location = new System.Drawing.Point(99, 9);
			this.txtCode.Name = "txtCode";
			this.txtCode.PasswordChar = '*';
			this.txtCode.Size = new System.Drawing.Size(115, 21);
			this.txtCode.TabIndex = 0;
			this.txtCode.GotFocus += new System.EventHandler(this.txtCode_GotFocus);
			this.txtCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCode_KeyPress);
			// 
			// pnlCode
			// 
			this.pnlCode.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlCode.Controls.Add(this.txtCode);
			this.pnlCode.Controls.Add(this.lblCode);
			this.pnlCode.Location = new System.Drawing.Point(8, 32);
			this.pnlCode.Name = "pnlCode";
			this.pnlCode.Size = new System.Drawing.Size(224, 40);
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
			// frmUnlockCode
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlCode);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmUnlockCode";
			this.Text = "Focus";
			this.pnlCode.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void txtCode_GotFocus(object sender, System.EventArgs e)
		{
			// Brings up the on-screen keyboard as soon as the box gets focus.
			Common.ShowInputPanel();
		}

		private void txtCode_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is Enter, so pressing it takes the same path as the OK menu.
			if (e.KeyChar == (char)13)
			{
				miOK_Click(sender, new EventArgs());
			}
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// No unlock code exists: every code is refused.
			MessageBox.Show(Resource.Get("frmUnlockCode.wrongcode"), Resource.Get("message.error"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			// The box is cleared so the next try starts empty.
			txtCode.Text = "";
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			// The input panel opened on focus is hidden before the form closes.
			Common.HideInputPanel();
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
