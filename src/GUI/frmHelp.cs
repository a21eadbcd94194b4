/*
 * Shows a read-only text, loaded from an embedded resource of this assembly, in one shared help
 * form. Display creates the form only when none exists or the last one was disposed, then fills
 * the text box and shows it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Help screen. Display shows one of the embedded help texts (bravaNia.text.help_*.txt);
	/// the form is kept in helpForm and reused, frmMain disposes it on close.
	/// </summary>
	public class frmHelp : System.Windows.Forms.Form
	{
		public static frmHelp helpForm = null;

		private System.Windows.Forms.TextBox txtHelp;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.ComponentModel.IContainer components;

		public frmHelp()
		{
			InitializeComponent();
			miBack.Text = Resource.Get("general.menu.back");
		}

		public static void Display(string embeddedResourceName)
		{
			if (helpForm == null || helpForm.IsDisposed)
			{
				helpForm = new frmHelp();
			}
			string text = "";
			try
			{
				Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResourceName);
				// A missing resource name, or any exception while reading, leaves the text empty
				// instead of failing.
				if (stream != null)
				{
					StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8);
					text = reader.ReadToEnd();
					reader.Close();
				}
			}
			catch
			{
			}
			// Turning CRLF into LF and then every LF into CRLF gives one line-break style whether
			// the file used LF or CRLF, which a multiline TextBox needs to break lines.
			helpForm.txtHelp.Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
			helpForm.txtHelp.SelectionStart = 0;
			helpForm.txtHelp.SelectionLength = 0;
			Common.ShowDialog(helpForm);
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
			Common.Log("frmHelp disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtHelp = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// txtHelp
			// 
			this.txtHelp.BackColor = System.Drawing.Color.White;
			this.txtHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtHelp.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.txtHelp.Multiline = true;
			this.txtHelp.Name = "txtHelp";
			this.txtHelp.ReadOnly = true;
			this.txtHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtHelp.TabIndex = 0;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miBack);
			// 
			// miBack
			// 
			this.miBack.Text = "Geri";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// frmHelp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtHelp);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmHelp";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		private void miBack_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
