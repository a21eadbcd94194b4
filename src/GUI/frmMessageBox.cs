/*
 * Shows a list of messages read from the database and lets the user read, delete or pick one. The
 * constructor fills the ListView from one of two readers, chosen by isFrom. Each row carries the
 * message ID and the full text in zero-width columns. Selecting a row copies its text into the
 * text box. The menu closes the form with Retry (only when a row is selected) or OK, and after
 * Retry the caller can read the selected row's Name value through getSender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	public class frmMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtMessage;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		
		private clsDB DB;
		private System.Windows.Forms.ContextMenu conMenu;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Captured after InitializeComponent so listView1_ColumnClick can tell whether the list is
		/// at its normal or expanded height.
		/// </summary>
		private int originalHeight;		// cache the original height
		// for resizing ListView on click

		private void InitializeMyComponent() 
		{
			this.menuDelete.Text = Resource.Get("delete");
			// Must run after InitializeComponent, because listView1 is created there; this
			// captures the designer height of 158.
			this.originalHeight = this.listView1.Height;
		}

		public frmMessageBox(clsDB DB, bool isFrom)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			InitializeMyComponent();
			// menuItem1, which ends the dialog with Retry, is usable only for the isFrom list.
			menuItem1.Enabled = isFrom;
			this.DB = DB;
			
			SqlCommonDataReader dr;						 
			// Only the reader and the third header change; in both cases column 2 shows the
			// reader's Name field.
			if (isFrom)
			{		
				this.listView1.Columns[1].Text = Resource.Get("date");
				this.listView1.Columns[2].Text =  Resource.Get("sender");
				dr=DB.getFromMessageReader();
			}
			else
			{			
				this.listView1.Columns[1].Text = Resource.Get("date");
				this.listView1.Columns[2].Text =  Resource.Get("towhom");
				dr=DB.getToMessageReader(false);
			}
				

			// Subitem order is fixed at 0 ID, 1 date, 2 Name, 3 Message; getSender, the selection
			// handler and the delete handler all index into it.
			while(dr.Read())
			{
				ListViewItem item=new ListViewItem();
				item.Text=dr["ID"].ToString();

				string messageDate="";
				try
				{
					// If the value is DBNull or not a DateTime, the cast throws and the date stays
					// empty, so the row is still added.
					messageDate=((DateTime)dr["MessageDate"]).ToShortDateString();;
				}
				catch
				{
				}
				
				item.SubItems.Add(messageDate);
				item.SubItems.Add(dr["Name"].ToString());									 
				item.SubItems.Add(dr["Message"].ToString());
				this.listView1.Items.Add(item);
			}
			dr.Close();
		}

		public string getSender()
		{
			// Needs a selected row; menuItem1 sets Retry only when one exists. Returns subitem 2,
			// the Name value.
			return this.listView1.Items[this.listView1.SelectedIndices[0]].SubItems[2].Text;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			Common.Log("frmMessageBox disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.listView1 = new System.Windows.Forms.ListView();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.conMenu = new System.Windows.Forms.ContextMenu();
			this.menuDelete = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// txtMessage
			// 
			this.txtMessage.BackColor = System.Drawing.SystemColors.Control;
			this.txtMessage.Location = new System.Drawing.Point(3, 167);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtMessage.Size = new System.Drawing.Size(234, 98);
			this.txtMessage.TabIndex = 1;
			this.txtMessage.TabStop = false;
			this.txtMessage.GotFocus += new System.EventHandler(this.txtMessage_GotFocus);
			// 
			// listView1
			// 
			this.listView1.Columns.Add(this.columnHeader3);
			this.listView1.Columns.Add(this.columnHeader1);
			this.listView1.Columns.Add(this.columnHeader2);
			this.listView1.Columns.Add(this.columnHeader4);
			this.listView1.FullRowSelect = true;
			this.listView1.Location = new System.Drawing.Point(3, 3);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(234, 158);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.Details;
			this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
			this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
			this.listView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView1_KeyDown);
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "ID";
			this.columnHeader3.Width = 0;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Tarih";
			this.columnHeader1.Width = 70;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Gönderen";
			this.columnHeader2.Width = 128;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Msg";
			this.columnHeader4.Width = 0;
			// 
			// conMenu
			// 
			this.conMenu.MenuItems.Add(this.menuDelete);
			// 
			// menuDelete
			// 
			this.menuDelete.Text = "Sil";
			this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Cevapla";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Çıkış";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// frmMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.listView1);
			this.Controls.Add(this.txtMessage);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmMessageBox";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmMessageBox_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}

		private void btnAnswer_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedIndices.Count>0)
				this.DialogResult=DialogResult.Retry;

		}

		private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedIndices.Count<=0)
				return;
			// This is a row index, not the message ID; subitem 3 holds the message text kept in
			// the hidden column.
			int id=this.listView1.SelectedIndices[0];
			this.txtMessage.Text=listView1.Items[id].SubItems[3].Text;
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedIndices.Count>0)
			{
				try
				{
					// The ID comes from the item's Text (column 0). The database delete runs
					// first, so if it throws, the row stays in the list and the error is
					// swallowed.
					int id=int.Parse(listView1.Items[this.listView1.SelectedIndices[0]].Text);
					DBSalesmanMessage SalesmanMessageDB = new DBSalesmanMessage(this.DB.sqlConnection);
					SalesmanMessageDB.delete(id.ToString());
					
					this.listView1.Items.RemoveAt(this.listView1.SelectedIndices[0]);
					this.txtMessage.Text="";
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Toggles between two heights: with the text box at 167 and 98 high, the expanded height
		/// is 167 + 98 - 3 = 262, so the list, starting at 3, ends where the text box ends and
		/// covers it.
		/// </summary>
		private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// expand the ListView if it is at its original height, otherwise restore it
			if (this.listView1.Height == this.originalHeight)
			{
				// the ListView needs to expand to fill the space
				this.listView1.Height = this.txtMessage.Top + this.txtMessage.Height - 3;
			}
			else
			{
				this.listView1.Height = this.originalHeight;
			}
		}

		private void frmMessageBox_Load(object sender, System.EventArgs e)
		{
			// On Smartphone no context menu is attached; the Delete key in listView1_KeyDown still
			// reaches the same handler.
			if (Common.Platform != bravaNia.Utils.Platform.Smartphone)
				this.listView1.ContextMenu = this.conMenu;
			this.listView1.Focus();
		}

		private void txtMessage_GotFocus(object sender, System.EventArgs e)
		{
		}

		private void listView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Calls the menu handler directly; it ignores its arguments, so nulls are passed.
			if (e.KeyData == Keys.Delete)
				menuDelete_Click(null, null);
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			// Retry is set only when a row is selected, which getSender relies on.
			if (this.listView1.SelectedIndices.Count>0)
				this.DialogResult=DialogResult.Retry;
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult=DialogResult.OK;
		}
	}
}
