/*
 * Lists the documents of one kind and state from a chosen date onward, and lets the visit of a
 * saved order be marked for sending. The constructor fills the combo boxes with localized captions
 * and picks the starting indexes, which are forced when typeDetails is SavedOrder. It clamps those
 * indexes into range and hooks the change events only after the first selection is set. Each
 * change of kind, state or date calls LoadDocuments again, which stores each row's VisitID in the
 * item's Tag for miSend to read. The menu handlers end the dialog with a DialogResult for the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.src.GUI
{
	/// <summary>
	/// Saved and sent documents (orders, invoices, dispatches, returns, payments, loading
	/// demands) from a date on, read through DB.getDocumentReader. A saved order can be sent:
	/// its visit is queued for the next sync. Opened after a visit (SavedOrder) it lists the
	/// orders of that visit; OK starts another visit for the customer, Abort finishes.
	/// </summary>
	public class frmDocument : System.Windows.Forms.Form
	{
		public enum DocumentTypeDetails
		{
			None,
			SavedOrder
		}

		/// <summary>
		/// Public copies of the two selected indexes, set in the constructor and refreshed on every
		/// selection or date change.
		/// </summary>
		public int cbDocumentIndex = 0;
		public int cbDocumentTypeIndex = 0;

		private clsDB DB;
		private DocumentTypeDetails typeDetails;
		private bool afterVisit;
		private List<int> visitIDs;

		// The document kinds of cbDocument: getDocumentReader's type and OrderState arguments.
		private static readonly string[] documentTypes = { "Order", "Order", "Dispatch", "BackDispatch", "BackOrder", "Payment", "StockLoadingDemand" };
		/// <summary>
		/// Both arrays run parallel to the seven cbDocument items added in the constructor, so they
		/// must keep that order. Index 1 (invoice) and index 4 (back order) pass true as the order
		/// state.
		/// </summary>
		private static readonly bool[] documentOrderStates = { false, true, false, false, true, false, false };

		private System.Windows.Forms.ComboBox cbDocument;
		private System.Windows.Forms.ComboBox cbDocumentType;
		private System.Windows.Forms.DateTimePicker dtpFrom;
		private System.Windows.Forms.ListView lvDocuments;
		private System.Windows.Forms.ColumnHeader chDocNo;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chDate;
		private System.Windows.Forms.ColumnHeader chTotal;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.Windows.Forms.MenuItem miOperations;
		private System.Windows.Forms.MenuItem miSend;
		private System.Windows.Forms.MenuItem miNewVisit;
		private System.ComponentModel.IContainer components;

		public frmDocument(clsDB DB, int docIdx, int docTypeIdx, DocumentTypeDetails typeDetails, bool afterVisit, List<int> visitIDs)
		{
			this.DB = DB;
			this.typeDetails = typeDetails;
			this.afterVisit = afterVisit;
			this.visitIDs = visitIDs;
			InitializeComponent();

			cbDocument.Items.Add(Resource.Get("frmDocument.order"));
			cbDocument.Items.Add(Resource.Get("frmDocument.invoice"));
			cbDocument.Items.Add(Resource.Get("frmDocument.dispatch"));
			cbDocument.Items.Add(Resource.Get("frmDocument.backdispatch"));
			cbDocument.Items.Add(Resource.Get("frmDocument.backorder"));
			cbDocument.Items.Add(Resource.Get("frmDocument.payment"));
			cbDocument.Items.Add(Resource.Get("frmDocument.loaddemand"));
			cbDocumentType.Items.Add(Resource.Get("frmDocument.saved"));
			cbDocumentType.Items.Add(Resource.Get("frmDocument.sent"));
			cbDocumentType.Items.Add(Resource.Get("frmDocument.cancelled"));
			chDocNo.Text = Resource.Get("frmDocument.docno");
			chName.Text = Resource.Get("frmDocument.customer");
			chDate.Text = Resource.Get("frmDocument.date");
			chTotal.Text = Resource.Get("frmDocument.total");
			miBack.Text = Resource.Get("general.menu.back");
			miOperations.Text = Resource.Get("frmDocument.operations");
			miSend.Text = Resource.Get("frmDocument.send");
			miNewVisit.Text = Resource.Get("frmDocument.newvisit");

			if (typeDetails == DocumentTypeDetails.SavedOrder)
			{
				// The orders saved in the visit just finished.
				docIdx = (Settings.OrderState == -1 ? 1 : 0);
				docTypeIdx = 0;
				dtpFrom.Value = DateTime.Today;
			}
			else
			{
				// Outside SavedOrder the New Visit entry is removed and the list starts seven days
				// back, so a form opened on a Wednesday shows documents from the previous
				// Wednesday on.
				miOperations.MenuItems.Remove(miNewVisit);
				dtpFrom.Value = DateTime.Today.AddDays(-7);
			}
			// Out-of-range indexes fall back to the first item; for example docIdx 9 with seven
			// kinds becomes 0.
			if (docIdx < 0 || docIdx >= cbDocument.Items.Count)
			{
				docIdx = 0;
			}
			if (docTypeIdx < 0 || docTypeIdx >= cbDocumentType.Items.Count)
			{
				docTypeIdx = 0;
			}
			cbDocument.SelectedIndex = docIdx;
			cbDocumentType.SelectedIndex = docTypeIdx;
			cbDocumentIndex = docIdx;
			cbDocumentTypeIndex = docTypeIdx;
			// Handlers are attached after the indexes and date are set, so those assignments do
			// not each trigger a load; the single load happens in the next call.
			cbDocument.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
			cbDocumentType.SelectedIndexChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
			dtpFrom.ValueChanged += new System.EventHandler(this.cb_SelectedIndexChanged);
			LoadDocuments();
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
			Common.Log("frmDocument disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.cbDocument = new System.Windows.Forms.ComboBox();
			this.cbDocumentType = new System.Windows.Forms.ComboBox();
			this.dtpFrom = new System.Windows.Forms.DateTimePicker();
			this.lvDocuments = new System.Windows.Forms.ListView();
			this.chDocNo = new System.Windows.Forms.ColumnHeader();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chDate = new System.Windows.Forms.ColumnHeader();
			this.chTotal = new System.Windows.Forms.ColumnHeader();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.miOperations = new System.Windows.Forms.MenuItem();
			this.miSend = new System.Windows.Forms.MenuItem();
			this.miNewVisit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// cbDocument
			// 
			this.cbDocument.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDocument.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbDocument.Location = new System.Drawing.Point(0, 0);
			this.cbDocument.Name = "cbDocument";
			this.cbDocument.Size = new System.Drawing.Size(120, 22);
			this.cbDocument.TabIndex = 0;
			// 
			// cbDocumentType
			// 
			this.cbDocumentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDocumentType.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbDocumentType.Location = new System.Drawing.Point(120, 0);
			this.cbDocumentType.Name = "cbDocumentType";
			this.cbDocumentType.Size = new System.Drawing.Size(120, 22);
			this.cbDocumentType.TabIndex = 1;
			// 
			// dtpFrom
			// 
			this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpFrom.Location = new System.Drawing.Point(0, 24);
			this.dtpFrom.Name = "dtpFrom";
			this.dtpFrom.Size = new System.Drawing.Size(240, 22);
			this.dtpFrom.TabIndex = 2;
			// 
			// lvDocuments
			// 
			this.lvDocuments.Columns.Add(this.chDocNo);
			this.lvDocuments.Columns.Add(this.chName);
			this.lvDocuments.Columns.Add(this.chDate);
			this.lvDocuments.Columns.Add(this.chTotal);
			this.lvDocuments.FullRowSelect = true;
			this.lvDocuments.Location = new System.Drawing.Point(0, 48);
			this.lvDocuments.Name = "lvDocuments";
			this.lvDocuments.Size = new System.Drawing.Size(240, 220);
			this.lvDocuments.TabIndex = 3;
			this.lvDocuments.View = System.Windows.Forms.View.Details;
			// 
			// chDocNo
			// 
			this.chDocNo.Text = "Belge No";
			this.chDocNo.Width = 60;
			// 
			// chName
			// 
			this.chName.Text = "Müşteri";
			this.chName.Width = 80;
			// 
			// chDate
			// 
			this.chDate.Text = "Tarih";
			this.chDate.Width = 60;
			// 
			// chTotal
			// 
			this.chTotal.Text = "Tutar";
			this.chTotal.Width = 50;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miBack);
			this.mainMenu.MenuItems.Add(this.miOperations);
			// 
			// miBack
			// 
			this.miBack.Text = "Geri";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// miOperations
			// 
			this.miOperations.MenuItems.Add(this.miSend);
			this.miOperations.MenuItems.Add(this.miNewVisit);
			this.miOperations.Text = "İşlemler";
			// 
			// miSend
			// 
			this.miSend.Text = "Gönder";
			this.miSend.Click += new System.EventHandler(this.miSend_Click);
			// 
			// miNewVisit
			// 
			this.miNewVisit.Text = "Yeni Ziyaret";
			this.miNewVisit.Click += new System.EventHandler(this.miNewVisit_Click);
			// 
			// frmDocument
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lvDocuments);
			this.Controls.Add(this.dtpFrom);
			this.Controls.Add(this.cbDocumentType);
			this.Controls.Add(this.cbDocument);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmDocument";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		private void LoadDocuments()
		{
			lvDocuments.Items.Clear();
			int idx = cbDocument.SelectedIndex;
			int state = cbDocumentType.SelectedIndex;
			// The cancelled state has no listing for loading demands, so the list stays empty; a
			// -1 selection also returns here, before the wait cursor is pushed.
			if (idx < 0 || state < 0 || (state == 2 && documentTypes[idx] == "StockLoadingDemand"))
			{
				return;
			}
			string type = documentTypes[idx];
			bool unsentOnly = (state == 0);
			// cancel is 1 only for the cancelled state and -1 otherwise. Only the saved state
			// reads UnSent; sent and cancelled both read Sent.
			int cancel = (state == 2 ? 1 : -1);
			clsDB.Type whichtype = (state == 0 ? clsDB.Type.UnSent : clsDB.Type.Sent);
			// Both the order and invoice kinds map to "Order", so Send is enabled for either when
			// the saved state is selected.
			miSend.Enabled = (state == 0 && type == "Order");

			Common.PushCursor(Cursors.WaitCursor);
			SqlCommonDataReader reader = null;
			try
			{
				reader = DB.getDocumentReader(type, documentOrderStates[idx], unsentOnly, cancel, dtpFrom.Value.Date, whichtype, visitIDs);
				bool loadDemand = (type == "StockLoadingDemand");
				while (reader.Read())
				{
					// Loading demands are read from the DocumentNo, Note and DocumentDate columns;
					// every other kind uses DocNo, Name and OrderDate.
					ListViewItem item = new ListViewItem(Convert.ToString(reader[loadDemand ? "DocumentNo" : "DocNo"]));
					item.SubItems.Add(loadDemand ? Convert.ToString(reader["Note"]) : Convert.ToString(reader["Name"]));
					object date = reader[loadDemand ? "DocumentDate" : "OrderDate"];
					// A DateTime is shown as a short date; any other value is converted to text as
					// it is.
					item.SubItems.Add(date is DateTime ? ((DateTime)date).ToShortDateString() : Convert.ToString(date));
					string total = "";
					// Payments and loading demands leave the total blank. A NetCost that cannot be
					// converted also stays blank, because the empty catch swallows the error.
					if (!loadDemand && type != "Payment")
					{
						try
						{
							total = Common.Round(Convert.ToDouble(reader["NetCost"]), 2).ToString();
						}
						catch
						{
						}
					}
					item.SubItems.Add(total);
					// Loading demands read no VisitID, so their Tag is 0.
					item.Tag = (loadDemand ? 0 : Convert.ToInt32(reader["VisitID"]));
					lvDocuments.Items.Add(item);
				}
			}
			catch (Exception ex)
			{
				// Any read error is only logged, and the rows added before it stay in the list.
				Common.Log(ex.ToString());
			}
			finally
			{
				if (reader != null)
				{
					reader.Close();
				}
				// Runs on every path once reading has started, pairing with the PushCursor above.
				Common.PopCursor();
			}
		}

		private void cb_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// One handler serves both combo boxes and the date picker.
			cbDocumentIndex = cbDocument.SelectedIndex;
			cbDocumentTypeIndex = cbDocumentType.SelectedIndex;
			LoadDocuments();
		}

		private void miSend_Click(object sender, System.EventArgs e)
		{
			if (lvDocuments.SelectedIndices.Count == 0)
			{
				return;
			}
			// Uses the first selected row; its Tag is the int stored by LoadDocuments. Only a Yes
			// answer continues.
			int visitId = (int)lvDocuments.Items[lvDocuments.SelectedIndices[0]].Tag;
			if (MessageBox.Show(Resource.Get("frmDocument.sendsure"), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
			{
				return;
			}
			// Marks the whole visit behind the row, then reloads the list with the same filters.
			DB.SetVisitReadyToSend(visitId);
			LoadDocuments();
		}

		private void miNewVisit_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal form; OK asks the caller for another visit.
			this.DialogResult = DialogResult.OK;
		}

		private void miBack_Click(object sender, System.EventArgs e)
		{
			// Abort after a visit, Cancel in every other case.
			this.DialogResult = (typeDetails == DocumentTypeDetails.SavedOrder ? DialogResult.Abort : DialogResult.Cancel);
		}
	}
}
