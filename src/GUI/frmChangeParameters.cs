using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Edits the connection parameters: the sync server, the alternate server and the server
	/// port (permissions 15, 16 and 14). SettingsChanged tells frmMain to refresh its server
	/// menu.
	/// </summary>
	public class frmChangeParameters : System.Windows.Forms.Form
	{
		public bool SettingsChanged = false;

		private clsDB DB;
		private int mode;

		private System.Windows.Forms.Panel pnlParameters;
		private System.Windows.Forms.Label lblServer;
		private System.Windows.Forms.TextBox txtServer;
		private System.Windows.Forms.Label lblAlternateServer;
		private System.Windows.Forms.TextBox txtAlternateServer;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmChangeParameters(clsDB DB, int mode)
		{
			this.DB = DB;
			this.mode = mode;
			InitializeComponent();
			lblServer.Text = Resource.Get("frmChangeParameters.server");
			lblAlternateServer.Text = Resource.Get("frmChangeParameters.alternateserver");
			lblPort.Text = Resource.Get("frmChangeParameters.port");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			txtServer.Text = Settings.serverName;
			txtAlternateServer.Text = Settings.alternateServerName;
			txtPort.Text = Settings.serverPort;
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
			Common.Log("frmChangeParameters disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlParameters = new System.Windows.Forms.Panel();
			this.lblServer = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblAlternateServer = new System.Windows.Forms.Label();
			this.txtAlternateServer = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlParameters.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblServer
			// 
			this.lblServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblServer.Location = new System.Drawing.Point(6, 6);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(208, 18);
			this.lblServer.Text = "Sunucu";
			// 
			// txtServer
			// 
			this.txtServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.txtServer.Location = new System.Drawing.Point(6, 24);
			this.txtServer.Name = "txtServer";
			this.txtServer.Size = new System.Drawing.Size(208, 21);
			this.txtServer.TabIndex = 0;
			this.txtServer.GotFocus += new System.EventHandler(this.txt_GotFocus);
			// 
			// lblAlternateServer
			// 
			this.lblAlternateServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblAlternateServer.Location = new System.Drawing.Point(6, 52);
			this.lblAlternateServer.Name = "lblAlternateServer";
			this.lblAlternateServer.Size = new System.Drawing.Size(208, 18);
			this.lblAlternateServer.Text = "Alternatif Sunucu";
			// 
			// txtAlternateServer
			// 
			this.txtAlternateServer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.txtAlternateServer.Location = new System.Drawing.Point(6, 70);
			this.txtAlternateServer.Name = "txtAlternateServer";
			this.txtAlternateServer.Size = new System.Drawing.Size(208, 21);
			this.txtAlternateServer.TabIndex = 1;
			this.txtAlternateServer.GotFocus += new System.EventHandler(this.txt_GotFocus);
			// 
			// lblPort
			// 
			this.lblPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblPort.Location = new System.Drawing.Point(6, 98);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(208, 18);
			this.lblPort.Text = "Port";
			// 
			// txtPort
			// 
			this.txtPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.txtPort.Location = new System.Drawing.Point(6, 116);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(100, 21);
			this.txtPort.TabIndex = 2;
			this.txtPort.GotFocus += new System.EventHandler(this.txt_GotFocus);
			// 
			// pnlParameters
			// 
			this.pnlParameters.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlParameters.Controls.Add(this.txtPort);
			this.pnlParameters.Controls.Add(this.lblPort);
			this.pnlParameters.Controls.Add(this.txtAlternateServer);
			this.pnlParameters.Controls.Add(this.lblAlternateServer);
			this.pnlParameters.Controls.Add(this.txtServer);
			this.pnlParameters.Controls.Add(this.lblServer);
			this.pnlParameters.Location = new System.Drawing.Point(8, 12);
			this.pnlParameters.Name = "pnlParameters";
			this.pnlParameters.Size = new System.Drawing.Size(224, 146);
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
			// frmChangeParameters
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlParameters);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmChangeParameters";
			this.Text = "Focus";
			this.pnlParameters.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void txt_GotFocus(object sender, System.EventArgs e)
		{
			Common.ShowInputPanel();
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			int port = 0;
			try
			{
				port = Int32.Parse(txtPort.Text.Trim());
			}
			catch
			{
			}
			if (txtServer.Text.Trim().Length == 0 || port < 1 || port > 65535)
			{
				MessageBox.Show(Resource.Get("frmChangeParameters.invalidparameters"), Resource.Get("message.error"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			DB.updateConnectionParameters(txtServer.Text.Trim(), txtAlternateServer.Text.Trim(), port);
			DB.updatePermissionsTable();
			SettingsChanged = true;
			Common.HideInputPanel();
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			Common.HideInputPanel();
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
