/*
 * Runs the salesman login dialog. The user name is preloaded from the database and cannot be
 * edited, so the user only types a password. On OK the password is MD5-hashed to a hex string and
 * passed with the name to DB.getSalesMan. The dialog closes with OK when the returned salesman's
 * LogOn is true, and the caller then reads it through getSalesMan. Cancel comes from Quit, or from
 * reaching the try limit, but only when Settings.DisableExit is false. The optional work-mode
 * combo writes its choice straight into Settings.OrderState.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Login form of the salesman.
	/// </summary>
	public class frmLogin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.Label lblUserPassword;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblUserName;

		private clsDB DB;
		private clsSalesMan salesMan;
		/// <summary>
		/// Upper bound on attempts, compared against currentTryCount, which miOK_Click increments
		/// once per database lookup.
		/// </summary>
		private int maxLoginTryCount;
		private int currentTryCount;
		private System.Windows.Forms.MainMenu mainMenu;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private System.Windows.Forms.MenuItem miQuit;
		private System.Windows.Forms.ComboBox cbOrderStates;
		private System.Windows.Forms.Label lblOrderType;
		private System.Windows.Forms.Panel pnlLogin;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmLogin(clsDB DB, int maxLoginTryCount)
		{
			this.DB = DB;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must run after InitializeComponent, because it sets texts and visibility on the
			// controls that method creates.
			InitializeMyComponent();
			this.maxLoginTryCount = maxLoginTryCount;
			this.currentTryCount = 0;
		}

		private void InitializeMyComponent()
		{
			lblUserName.Text = Resource.Get("frmLogin.username");
			lblUserPassword.Text = Resource.Get("frmLogin.password");
			lblOrderType.Text = Resource.Get("frmLogin.workmode");
			if(Settings.OrderStateSelectionPermission)
			{
				// Only the stored states 1 and -1 get a combo. Index 0 stands for 1 and index 1
				// for -1, the same mapping cbOrderStates_SelectedIndexChanged applies in reverse.
				// Setting SelectedIndex here raises that handler, which writes back the value
				// already stored.
				if(Settings.OrderState == -1 || Settings.OrderState == 1)
				{
					lblOrderType.Visible = true;
					cbOrderStates.Visible = true;
					cbOrderStates.Items.Add(Resource.Get("general.presell"));
					cbOrderStates.Items.Add(Resource.Get("general.vansell"));
					if(Settings.OrderState == 1)
						cbOrderStates.SelectedIndex = 0;
					else if(Settings.OrderState == -1)
						cbOrderStates.SelectedIndex = 1;
				}
				else
				{
					// Shrinks the panel to hide the unused work-mode row, which sits at y=64. For
					// example, 95 * .7 = 66.5, truncated to 66.
					pnlLogin.Height = (int)(this.pnlLogin.Height *.7);
				}
			}
			else
			{
				pnlLogin.Height = (int)(this.pnlLogin.Height *.7);
			}
			miOK.Text = Resource.Get("general.menu.ok");
			miQuit.Text = Resource.Get("general.menu.quit");

			txtName.Text = this.DB.getSalesManUsername();
			// Any exception from enabling the input panel is swallowed, so the form still opens.
			try
			{
				inputPanel.Enabled = true;
			}
			catch{}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			Common.Log("frmLogin disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtPass = new System.Windows.Forms.TextBox();
			this.lblUserPassword = new System.Windows.Forms.Label();
			this.cbOrderStates = new System.Windows.Forms.ComboBox();
			this.lblOrderType = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miQuit = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.pnlLogin = new System.Windows.Forms.Panel();
			this.pnlLogin.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtPass
			// 
			this.txtPass.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtPass.Location = new System.Drawing.Point(99, 37);
			this.txtPass.Name = "txtPass";
			this.txtPass.PasswordChar = '*';
			this.txtPass.Size = new System.Drawing.Size(115, 21);
			this.txtPass.TabIndex = 0;
			this.txtPass.GotFocus += new System.EventHandler(this.txtPass_GotFocus);
			this.txtPass.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPass_KeyPress);
			// 
			// lblUserPassword
			// 
			this.lblUserPassword.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblUserPassword.Location = new System.Drawing.Point(6, 40);
			this.lblUserPassword.Name = "lblUserPassword";
			this.lblUserPassword.Size = new System.Drawing.Size(100, 20);
			this.lblUserPassword.Text = "Şifre";
			// 
			// cbOrderStates
			// 
			this.cbOrderStates.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.cbOrderStates.Location = new System.Drawing.Point(99, 64);
			this.cbOrderStates.Name = "cbOrderStates";
			this.cbOrderStates.Size = new System.Drawing.Size(115, 22);
			this.cbOrderStates.TabIndex = 6;
			this.cbOrderStates.Visible = false;
			this.cbOrderStates.SelectedIndexChanged += new System.EventHandler(this.cbOrderStates_SelectedIndexChanged);
			// 
			// lblOrderType
			// 
			this.lblOrderType.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblOrderType.Location = new System.Drawing.Point(6, 67);
			this.lblOrderType.Name = "lblOrderType";
			this.lblOrderType.Size = new System.Drawing.Size(100, 20);
			this.lblOrderType.Text = "Çalışma Modu";
			this.lblOrderType.Visible = false;
			// 
			// txtName
			// 
			this.txtName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtName.Location = new System.Drawing.Point(99, 9);
			this.txtName.Name = "txtName";
			this.txtName.ReadOnly = true;
			this.txtName.Size = new System.Drawing.Size(115, 21);
			this.txtName.TabIndex = 1;
			this.txtName.GotFocus += new System.EventHandler(this.txtName_GotFocus);
			// 
			// lblUserName
			// 
			this.lblUserName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblUserName.Location = new System.Drawing.Point(6, 11);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(100, 20);
			this.lblUserName.Text = "Kullanıcı Adı";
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
			// pnlLogin
			// 
			this.pnlLogin.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlLogin.Controls.Add(this.cbOrderStates);
			this.pnlLogin.Controls.Add(this.lblOrderType);
			this.pnlLogin.Controls.Add(this.txtPass);
			this.pnlLogin.Controls.Add(this.lblUserPassword);
			this.pnlLogin.Controls.Add(this.txtName);
			this.pnlLogin.Controls.Add(this.lblUserName);
			this.pnlLogin.Location = new System.Drawing.Point(8, 32);
			this.pnlLogin.Name = "pnlLogin";
			this.pnlLogin.Size = new System.Drawing.Size(224, 95);
			// 
			// frmLogin
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlLogin);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmLogin";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmLogin_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLogin_Closing);
			this.pnlLogin.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public string getHashedPass(string pass)
		{
			MD5 _hasher = MD5CryptoServiceProvider.Create();
			byte[] _hash = _hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(pass));
			return MD5.ToHexString(_hash);
		}
		/// <summary>
		/// Stays null until the first non-diagnostic OK press; it is meaningful to the caller only
		/// after DialogResult.OK.
		/// </summary>
		public clsSalesMan getSalesMan()
		{
			return salesMan;
		}
		private void frmLogin_Load(object sender, System.EventArgs e)
		{
			Common.ShowInputPanel();			
			txtPass.Focus();
		}

		private void txtName_GotFocus(object sender, System.EventArgs e)
		{
			Common.ShowInputPanel();
		}

		private void txtPass_GotFocus(object sender, System.EventArgs e)
		{
			Common.ShowInputPanel();
		}

		private void miQuit_Click(object sender, System.EventArgs e)
		{
			Common.HideInputPanel();
			if(!Settings.DisableExit)
				this.DialogResult = DialogResult.Cancel;
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// The name/password pair "device"/"id" only displays the device identifier, falling
			// back to "pocket_pc" on error. It does not query the database or count as an attempt.
			if(txtName.Text=="device" && txtPass.Text=="id")
			{
				string information;
				try
				{
					information = DeviceID.GetDeviceID();
				}
				catch
				{
					information = "pocket_pc";
				}
				MessageBox.Show(information);
				txtPass.Text="";
				return;
			}
			salesMan = DB.getSalesMan(txtName.Text, getHashedPass(txtPass.Text));
			// Every lookup counts, successful or not. With a limit of 3, the third press sets
			// Cancel here. A successful login then overwrites it with OK; a failed one shows the
			// error and the form closes.
			currentTryCount++;
			if(currentTryCount >= maxLoginTryCount && (!Settings.DisableExit))
				this.DialogResult = DialogResult.Cancel;
			if(!salesMan.LogOn)
			{
				MessageBox.Show(Resource.Get("message.wrongpassword"), Resource.Get("message.error"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				txtPass.Text = "";
			}
			else
			{
				Common.HideInputPanel();
				this.DialogResult = DialogResult.OK;
			}
		}

		private void frmLogin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// With exit disabled, a Cancel result never closes the form.
			if(Settings.DisableExit && this.DialogResult == DialogResult.Cancel)
				e.Cancel = true;
		}

		private void txtPass_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 (Enter) in the password box submits, just like the OK menu item.
			if(e.KeyChar == (char)13)
			{
				miOK_Click(sender, new EventArgs());
			}
		}

		private void cbOrderStates_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cbOrderStates.SelectedIndex == 0)
				Settings.OrderState = 1;
			else if(cbOrderStates.SelectedIndex == 1)
				Settings.OrderState = -1;
		}
	}
}
