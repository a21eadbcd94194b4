/*
 * Tries a socket connection to Settings.serverName and, when it is set, to
 * Settings.alternateServerName, both on Settings.serverPort. For each server it writes a line with
 * the server and port, then a result line, into txtResult. TestServer clears two volatile flags
 * and hooks the clsPacker connect and disconnect callbacks so they set them. It then polls for up
 * to 10 seconds while pumping messages. The result reads connected only if OnConnect ran before
 * the wait ended.
 */
using System;
using System.Drawing;
using System.Net.Sockets;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Tests the connection to the sync server: connects to the server and to the alternate
	/// server on the server port and shows for each whether the connection was made.
	/// </summary>
	public class frmTestConn : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtResult;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.Windows.Forms.MenuItem miTest;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// These are volatile because the packer callbacks set them while the polling loop reads
		/// them.
		/// </summary>
		private volatile bool connected = false;
		private volatile bool disconnected = false;

		public frmTestConn()
		{
			InitializeComponent();
			miBack.Text = Resource.Get("general.menu.back");
			miTest.Text = Resource.Get("frmTestConn.test");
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
			Common.Log("frmTestConn disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtResult = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.miTest = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// txtResult
			// 
			this.txtResult.BackColor = System.Drawing.Color.White;
			this.txtResult.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtResult.Location = new System.Drawing.Point(8, 8);
			this.txtResult.Multiline = true;
			this.txtResult.Name = "txtResult";
			this.txtResult.ReadOnly = true;
			this.txtResult.Size = new System.Drawing.Size(224, 180);
			this.txtResult.TabIndex = 0;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miBack);
			this.mainMenu.MenuItems.Add(this.miTest);
			// 
			// miBack
			// 
			this.miBack.Text = "Geri";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// miTest
			// 
			this.miTest.Text = "Test";
			this.miTest.Click += new System.EventHandler(this.miTest_Click);
			// 
			// frmTestConn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtResult);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmTestConn";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		private void miTest_Click(object sender, System.EventArgs e)
		{
			txtResult.Text = "";
			// The wait cursor is popped in the finally block, even if a test throws.
			Common.PushCursor(Cursors.WaitCursor);
			try
			{
				TestServer(Settings.serverName);
				// The alternate server is tested only when its name is not null or empty.
				if (Settings.alternateServerName != null && Settings.alternateServerName.Length > 0)
				{
					TestServer(Settings.alternateServerName);
				}
			}
			finally
			{
				Common.PopCursor();
			}
		}

		private void TestServer(string server)
		{
			int port = 0;
			try
			{
				// An unparsable port leaves 0, and the attempt still goes ahead, e.g. the line
				// reads "server:0".
				port = Int32.Parse(Settings.serverPort);
			}
			catch
			{
			}
			txtResult.Text += server + ":" + port + "\r\n";
			// Refresh shows the line before the blocking wait starts.
			txtResult.Refresh();

			connected = false;
			disconnected = false;
			clsPacker packer = new clsPacker();
			packer.OnConnect = new clsPacker.SocketHandler(OnConnect);
			packer.OnDisconnect = new clsPacker.SocketHandler(OnDisconnect);
			bool ok = false;
			try
			{
				// An empty server name or an exception from Connect leaves ok false, which skips
				// the wait and reports failure.
				ok = server != null && server.Length > 0 && packer.Connect(server, port);
			}
			catch
			{
			}
			DateTime start = DateTime.Now;
			// The loop stops on connect, on disconnect or after 10 seconds; with 50 ms sleeps that
			// is at most about 200 passes, and DoEvents keeps the form painting.
			while (ok && !connected && !disconnected && DateTime.Now.Subtract(start).TotalSeconds < 10)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			// OnDisconnect is detached before closing, so a callback raised by Disconnect does not
			// reach this form.
			packer.OnDisconnect = null;
			try
			{
				packer.Disconnect();
			}
			catch
			{
			}
			txtResult.Text += (connected ? Resource.Get("frmTestConn.connected") : Resource.Get("frmTestConn.failed")) + "\r\n";
		}

		private void OnConnect(Socket s)
		{
			connected = true;
		}

		private void OnDisconnect(Socket s)
		{
			disconnected = true;
		}

		private void miBack_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
