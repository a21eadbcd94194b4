/*
 * Lets the user pick recipients from a combo box of de-duplicated names loaded from the database,
 * collect them in a side list, type a message, and on Send save one message row per listed
 * recipient. The constructor fills the combo box, Load can preselect a name passed in, and the
 * Send menu item reads the list and text box before setting the dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	public class frmMessageSend : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ComboBox cbSalesMan;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.TextBox txtMessage;
		/// <summary>
		/// Recipient to preselect on Load; set by the two-argument constructor only after the
		/// chained constructor has finished.
		/// </summary>
		private string name=null;
		private DB.clsDB DB;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ListView listSalesMan;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private FancyButton btnAdd;
		private Microsoft.WindowsCE.Forms.InputPanel ınputPanel1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private FancyButton btnHelp;
		private System.ComponentModel.IContainer components;
		private void InitializeMyComponent()
		{
			SizeF currentSize = this.CurrentAutoScaleDimensions;
			// The factor is 2 only when the current scaling width is 192, otherwise 1; for
			// example, btnAdd at 32,44 moves to 64,88 on such a screen.
			SizeF factor = currentSize.Width==192?new SizeF(2.0f,2.0f):new SizeF(1.0f,1.0f);
			
			btnAdd = new FancyButton();
			btnAdd.Location = new System.Drawing.Point(32*(int)factor.Width, 44*(int)factor.Height);
			btnAdd.Size = new System.Drawing.Size(53*(int)factor.Width, 23*(int)factor.Height);
			btnAdd.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.ekle.gif"));
			btnAdd.Click += new EventHandler(btnAdd_Click);
			btnAdd.TabIndex = 1;
			this.panel2.Controls.Add(btnAdd);
			
			btnHelp = new FancyButton();
			btnHelp.Location = new System.Drawing.Point(218*(int)factor.Width, 244*(int)factor.Height);
			btnHelp.Size = new System.Drawing.Size(20*(int)factor.Width, 20*(int)factor.Height);
			btnHelp.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.help.gif"));
			btnHelp.Click += new EventHandler(btnHelp_Click);
			this.Controls.Add(btnHelp);
		}

		public frmMessageSend(DB.clsDB DB)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitializeMyComponent();
			this.DB = DB;
			// Names are proper-cased before the duplicate check, so "ALI VELI" and "ali veli" both
			// become "Ali Veli" and only the first row is kept.
			DataTable dataTable = DB.getMessageToDataTable();
			DataTable dataTable2 = dataTable.Clone();
			foreach(DataRow dr in dataTable.Rows)
			{
				dr["NameSurname"] = ProperCase(dr["NameSurname"].ToString());
					// Single quotes are doubled so that a name containing an apostrophe still
					// forms a valid Select filter expression.
					if (dataTable2.Rows.Count>0 && dataTable2.Select("NameSurname='" + dr["NameSurname"].ToString().Replace("'", "''") + "'").Length == 0)
					{
						dataTable2.ImportRow(dr);
					}
					else if (dataTable2.Rows.Count==0)
					{
						dataTable2.ImportRow(dr);
					}
			}
			this.cbSalesMan.DataSource = dataTable2;
			this.cbSalesMan.DisplayMember = "NameSurname";
			this.cbSalesMan.ValueMember = "ID";
			// Starts with nothing selected, so btnAdd adds nothing until the user picks a name.
			this.cbSalesMan.SelectedIndex = -1;
		}

		/// <summary>
		/// Uppercases a letter that follows whitespace or starts the string and lowercases
		/// everything else; "aHMET  yILMAZ" gives "Ahmet  Yilmaz", and "3D x" gives "3d X" because
		/// a non-letter ends the word start.
		/// </summary>
		public static string ProperCase(string stringInput)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			bool firstChar = true;
			foreach (char character in stringInput)
			{
				char c = character;
				if (char.IsWhiteSpace(c))
				{
					firstChar = true;
				}
				else
				{
					if (char.IsLetter(c)&&firstChar !=false)
					{
						c = char.ToUpper(c);
					}
					else
					{
						c = char.ToLower(c);
					}
					firstChar = false;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The chained constructor runs first, so the combo box is already filled when name is
		/// stored for Load to use.
		/// </summary>
		public frmMessageSend(DB.clsDB DB, string name) : this(DB)
		{
			this.name = name;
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
			bravaNia.Utils.Common.Log(this.GetType().ToString() + " disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.cbSalesMan = new System.Windows.Forms.ComboBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.panel2 = new System.Windows.Forms.Panel();
			this.listSalesMan = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.ınputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtMessage
			// 
			this.txtMessage.BackColor = System.Drawing.Color.LightSteelBlue;
			this.txtMessage.Location = new System.Drawing.Point(8, 104);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessage.Size = new System.Drawing.Size(224, 61);
			this.txtMessage.TabIndex = 2;
			this.txtMessage.LostFocus += new System.EventHandler(this.txtMessage_LostFocus);
			this.txtMessage.GotFocus += new System.EventHandler(this.txtMessage_GotFocus);
			// 
			// cbSalesMan
			// 
			this.cbSalesMan.Location = new System.Drawing.Point(3, 3);
			this.cbSalesMan.Name = "cbSalesMan";
			this.cbSalesMan.Size = new System.Drawing.Size(116, 22);
			this.cbSalesMan.TabIndex = 0;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.listSalesMan);
			this.panel2.Controls.Add(this.cbSalesMan);
			this.panel2.Location = new System.Drawing.Point(8, 8);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(224, 90);
			// 
			// listSalesMan
			// 
			this.listSalesMan.Columns.Add(this.columnHeader1);
			this.listSalesMan.Columns.Add(this.columnHeader2);
			this.listSalesMan.FullRowSelect = true;
			this.listSalesMan.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listSalesMan.Location = new System.Drawing.Point(125, 3);
			this.listSalesMan.Name = "listSalesMan";
			this.listSalesMan.Size = new System.Drawing.Size(96, 84);
			this.listSalesMan.TabIndex = 0;
			this.listSalesMan.TabStop = false;
			this.listSalesMan.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "";
			this.columnHeader1.Width = 0;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "";
			this.columnHeader2.Width = 90;
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "İptal";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Gönder";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// frmMessageSend
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.txtMessage);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmMessageSend";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmMessageSend_Load);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void btnSend_Click(object sender, System.EventArgs e)
		{
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The ID goes in the first column, which has zero width, and the name in the
				// visible second column; if nothing is selected, SelectedValue is null, ToString
				// throws, and the catch leaves the list unchanged.
				ListViewItem lvi = new ListViewItem(new string[] {this.cbSalesMan.SelectedValue.ToString(), this.cbSalesMan.Text});
				if (lvi!=null)
				{
					listSalesMan.Items.Add(lvi);
				}
			}
			catch
			{}
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			frmHelp.Display("bravaNia.text.help_frmmessagesend.txt");
		}

		private void frmMessageSend_Load(object sender, System.EventArgs e)
		{
			if (this.name!=null && this.name.Length > 0)
			{
				try
				{
					// Setting the text may select a matching combo entry, which btnAdd_Click then
					// copies into the list.
					this.cbSalesMan.Text = this.name;
					btnAdd_Click(null, null);
				}
				catch
				{}
			}
		}

		private void txtMessage_GotFocus(object sender, System.EventArgs e)
		{
			bravaNia.Utils.Common.ShowInputPanel();
		}

		private void txtMessage_LostFocus(object sender, System.EventArgs e)
		{
			bravaNia.Utils.Common.HideInputPanel();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// A message longer than 200 characters is rejected before any saving, and the form
			// stays open.
			if (txtMessage.Text.Length > 200)
			{
				MessageBox.Show(Resource.Get("cannotexceed150"));
				return;
			}
			// With no recipients the click does nothing, and the form stays open.
			if (this.listSalesMan.Items.Count == 0)
			{
				return;
			}
			string sure_ = Resource.Get("messagewillbesendsure");
			DialogResult _dr = DialogResult.Yes;
			_dr = System.Windows.Forms.MessageBox.Show(sure_,Resource.Get("attention"),MessageBoxButtons.YesNo,MessageBoxIcon.Asterisk,MessageBoxDefaultButton.Button1);
			// The quote and semicolon replacements rewrite the text box itself, whether or not the
			// user confirms.
			txtMessage.Text = txtMessage.Text.Replace("'","''");
			txtMessage.Text = txtMessage.Text.Replace(";",",");
			if (_dr == DialogResult.Yes)
			{
				for (int i=0;i < listSalesMan.Items.Count;i++)
				{
					// The recipient ID is parsed from the first, hidden column of each list row.
					this.DB.saveMessage(0, int.Parse(this.listSalesMan.Items[i].Text), txtMessage.Text, 1);
				}
			}
			// The form returns OK when the message was saved, and Cancel when the user answered No.
			DialogResult = _dr == DialogResult.Yes ? DialogResult.OK : DialogResult.Cancel;
			
		}
	}
}
