/*
 * Lets the user check and edit the prefix, running number and postfix of one document series
 * before a document gets its number. The constructor loads all three from the database. miOK_Click
 * accepts only a non-negative whole number. getDocNo, called after the dialog, writes the three
 * values back and returns them joined. The check box is shown only when the caller asks for it,
 * and its state is read through UnWriteDocument.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Shows and changes the next document number of one document series (tblDocumentSettings
	/// ID: 1 invoice, 4 order, 6 return ...) with its prefix and postfix.
	/// </summary>
	public class frmDocumentNo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblPrefix;
		private System.Windows.Forms.Label lblNo;
		private System.Windows.Forms.Label lblPostfix;
		private System.Windows.Forms.TextBox txtPrefix;
		private System.Windows.Forms.TextBox txtNo;
		private System.Windows.Forms.TextBox txtPostfix;
		private System.Windows.Forms.CheckBox chkUnWrite;

		private DB.clsDB DB;
		private int documentType;

		public frmDocumentNo(string title, DB.clsDB DB, int documentType) : this(title, DB, documentType, false)
		{
		}

		public frmDocumentNo(string title, DB.clsDB DB, int documentType, bool allowUnWrite)
		{
			InitializeComponent();
			this.DB = DB;
			this.documentType = documentType;
			lblTitle.Text = title;
			chkUnWrite.Visible = allowUnWrite;
			txtPrefix.Text = DB.GetDocumentPrePostFix(documentType, "Prefix").ToString();
			txtNo.Text = DB.GetDocumentCurrentNo(documentType).ToString();
			txtPostfix.Text = DB.GetDocumentPrePostFix(documentType, "Postfix").ToString();
		}

		/// <summary>
		/// The document is written by hand on a printed form, so its number is not printed.
		/// </summary>
		public bool UnWriteDocument
		{
			get { return chkUnWrite.Checked; }
		}

		/// <summary>
		/// Every control docks to the top, and a docked control added later sits higher, so adding
		/// them in reverse order puts the title first and the check box last.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblPrefix = new System.Windows.Forms.Label();
			this.lblNo = new System.Windows.Forms.Label();
			this.lblPostfix = new System.Windows.Forms.Label();
			this.txtPrefix = new System.Windows.Forms.TextBox();
			this.txtNo = new System.Windows.Forms.TextBox();
			this.txtPostfix = new System.Windows.Forms.TextBox();
			this.chkUnWrite = new System.Windows.Forms.CheckBox();
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			this.miCancel.Text = Resource.Get("frmDocumentNo.cancel");
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			this.miOK.Text = Resource.Get("frmDocumentNo.ok");
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblTitle.Size = new System.Drawing.Size(240, 40);
			this.lblPrefix.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPrefix.Size = new System.Drawing.Size(240, 18);
			this.lblPrefix.Text = Resource.Get("frmDocumentNo.prefix");
			this.txtPrefix.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblNo.Size = new System.Drawing.Size(240, 18);
			this.lblNo.Text = Resource.Get("frmDocumentNo.number");
			this.txtNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPostfix.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPostfix.Size = new System.Drawing.Size(240, 18);
			this.lblPostfix.Text = Resource.Get("frmDocumentNo.postfix");
			this.txtPostfix.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkUnWrite.Dock = System.Windows.Forms.DockStyle.Top;
			this.chkUnWrite.Size = new System.Drawing.Size(240, 20);
			this.chkUnWrite.Text = Resource.Get("frmDocumentNo.unwrite");
			this.Controls.Add(this.chkUnWrite);
			this.Controls.Add(this.txtPostfix);
			this.Controls.Add(this.lblPostfix);
			this.Controls.Add(this.txtNo);
			this.Controls.Add(this.lblNo);
			this.Controls.Add(this.txtPrefix);
			this.Controls.Add(this.lblPrefix);
			this.Controls.Add(this.lblTitle);
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = this.mainMenu;
			this.Text = Resource.Get("frmDocumentNo.title");
		}

		/// <summary>
		/// Stores the entered number, prefix and postfix as the series' current values and returns
		/// the full document number.
		/// </summary>
		public string getDocNo()
		{
			// long.Parse throws on any text that miOK_Click rejects, so call this only after the
			// dialog ended with OK.
			DB.UpdateDocumentCurrentNo(documentType, long.Parse(txtNo.Text));
			DB.UpdateDocumentPrePostFix(documentType, "Prefix", txtPrefix.Text);
			DB.UpdateDocumentPrePostFix(documentType, "Postfix", txtPostfix.Text);
			// The number is returned as typed but stored as parsed: prefix "A", number "0042" and
			// postfix "/B" store 42 and return "A0042/B".
			return txtPrefix.Text + txtNo.Text + txtPostfix.Text;
		}

		public string getDocNo(ref string prefix, ref string postfix)
		{
			prefix = txtPrefix.Text;
			postfix = txtPostfix.Text;
			return getDocNo();
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			long no;
			if (!long.TryParse(txtNo.Text, out no) || no < 0)
			{
				MessageBox.Show(Resource.Get("frmOrderGrid.enternumeric"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
