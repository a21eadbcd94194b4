/*
 * Builds a van loading demand from the rows that DB.getBackOrderProductsDatatable returns. The
 * constructor shows one list item per table row, in the same order, so a list index is also a row
 * index in dtDemand. Choosing a product edits its AMOUNT in both the table and the list. Save and
 * Send both run SaveDemand, which writes one header and one detail line for each row whose amount
 * is not '0'. Send then builds the load order XML for the returned id and calls
 * DB.UpdateLoadDemand.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.src.GUI
{
	/// <summary>
	/// Loading demand of the van: the amounts of the listed products (chosen in the list, keyed on
	/// frmUpDown), the demand date and a note. Save keeps it on the device; Send also writes the
	/// load order file that the next sync uploads.
	/// </summary>
	public class frmStockLoadingDemand : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared database instance taken from clsDB.self.
		/// </summary>
		private clsDB DB;
		/// <summary>
		/// Rows keep the same order as the lvProducts items, and miProducts_Click relies on that
		/// order to find the row for a selected item.
		/// </summary>
		private DataTable dtDemand;

		private System.Windows.Forms.Label lblDemandDate;
		private System.Windows.Forms.DateTimePicker dtpDemandDate;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.ListView lvProducts;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chAmount;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.Windows.Forms.MenuItem miOperations;
		private System.Windows.Forms.MenuItem miProducts;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miSend;
		private System.ComponentModel.IContainer components;

		public frmStockLoadingDemand()
		{
			InitializeComponent();
			this.DB = clsDB.self;
			lblDemandDate.Text = Resource.Get("frmStockLoadingDemand.demanddate");
			lblNote.Text = Resource.Get("frmStockLoadingDemand.note");
			chName.Text = Resource.Get("frmStockLoadingDemand.product");
			chAmount.Text = Resource.Get("frmStockLoadingDemand.amount");
			miBack.Text = Resource.Get("general.menu.back");
			miOperations.Text = Resource.Get("frmStockLoadingDemand.operations");
			miProducts.Text = Resource.Get("frmStockLoadingDemand.LoadingDemandContent");
			miSave.Text = Resource.Get("frmStockLoadingDemand.save");
			miSend.Text = Resource.Get("frmStockLoadingDemand.send");
			// The demand date defaults to tomorrow, and SaveDemand keeps only its date part.
			dtpDemandDate.Value = DateTime.Today.AddDays(1);

			dtDemand = DB.getBackOrderProductsDatatable();
			foreach (DataRow row in dtDemand.Rows)
			{
				// Value puts "" for a missing or null name and "0" for a missing amount, so every
				// row still gets an item.
				ListViewItem item = new ListViewItem(Value(row, "NAME", "").ToString());
				item.SubItems.Add(Value(row, "AMOUNT", "0").ToString());
				lvProducts.Items.Add(item);
			}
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
			// Logged after the base dispose has run.
			Common.Log("frmStockLoadingDemand disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblDemandDate = new System.Windows.Forms.Label();
			this.dtpDemandDate = new System.Windows.Forms.DateTimePicker();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lvProducts = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chAmount = new System.Windows.Forms.ColumnHeader();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.miOperations = new System.Windows.Forms.MenuItem();
			this.miProducts = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miSend = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lblDemandDate
			// 
			this.lblDemandDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblDemandDate.Location = new System.Drawing.Point(4, 4);
			this.lblDemandDate.Name = "lblDemandDate";
			this.lblDemandDate.Size = new System.Drawing.Size(100, 20);
			this.lblDemandDate.Text = "Talep Tarihi";
			// 
			// dtpDemandDate
			// 
			this.dtpDemandDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDemandDate.Location = new System.Drawing.Point(104, 2);
			this.dtpDemandDate.Name = "dtpDemandDate";
			this.dtpDemandDate.Size = new System.Drawing.Size(132, 22);
			this.dtpDemandDate.TabIndex = 0;
			// 
			// lblNote
			// 
			this.lblNote.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblNote.Location = new System.Drawing.Point(4, 30);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(100, 20);
			this.lblNote.Text = "Not";
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(104, 28);
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(132, 21);
			this.txtNote.TabIndex = 1;
			// 
			// lvProducts
			// 
			this.lvProducts.Columns.Add(this.chName);
			this.lvProducts.Columns.Add(this.chAmount);
			this.lvProducts.FullRowSelect = true;
			this.lvProducts.Location = new System.Drawing.Point(0, 54);
			this.lvProducts.Name = "lvProducts";
			this.lvProducts.Size = new System.Drawing.Size(240, 214);
			this.lvProducts.TabIndex = 2;
			this.lvProducts.View = System.Windows.Forms.View.Details;
			this.lvProducts.ItemActivate += new System.EventHandler(this.miProducts_Click);
			// 
			// chName
			// 
			this.chName.Text = "Ürün";
			this.chName.Width = 170;
			// 
			// chAmount
			// 
			this.chAmount.Text = "Miktar";
			this.chAmount.Width = 60;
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
			this.miOperations.MenuItems.Add(this.miProducts);
			this.miOperations.MenuItems.Add(this.miSave);
			this.miOperations.MenuItems.Add(this.miSend);
			this.miOperations.Text = "İşlemler";
			// 
			// miProducts
			// 
			this.miProducts.Text = "Ürünler";
			this.miProducts.Click += new System.EventHandler(this.miProducts_Click);
			// 
			// miSave
			// 
			this.miSave.Text = "Kaydet";
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			// 
			// miSend
			// 
			this.miSend.Text = "Gönder";
			this.miSend.Click += new System.EventHandler(this.miSend_Click);
			// 
			// frmStockLoadingDemand
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lvProducts);
			this.Controls.Add(this.txtNote);
			this.Controls.Add(this.lblNote);
			this.Controls.Add(this.dtpDemandDate);
			this.Controls.Add(this.lblDemandDate);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmStockLoadingDemand";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Returns the fallback when the column is absent, null or DBNull; for example, a table
		/// with no PRICE column gives a price of 0 in SaveDemand.
		/// </summary>
		private static object Value(DataRow row, string column, object empty)
		{
			if (!row.Table.Columns.Contains(column) || row[column] == null || row[column] == DBNull.Value)
			{
				return empty;
			}
			return row[column];
		}

		// The product's unit and unit factors, which the demand line keeps.
		private object ProductValue(int productId, string column)
		{
			// Reads one tblProduct column for the product; an empty result becomes 0 so the
			// Convert calls in SaveDemand get a number.
			string value = DB.getValue("tblProduct", column, productId);
			return (value.Length == 0 ? (object)0 : value);
		}

		private void miProducts_Click(object sender, System.EventArgs e)
		{
			// The amount of the chosen product.
			if (lvProducts.SelectedIndices.Count == 0)
			{
				// Nothing is selected, for instance after activation without a selection, so there
				// is no amount to edit.
				return;
			}
			// Because items and rows share order, the list index also addresses dtDemand.
			int index = lvProducts.SelectedIndices[0];
			DataRow row = dtDemand.Rows[index];
			bravaNia.GUI.frmUpDown amountForm = new bravaNia.GUI.frmUpDown(Resource.Get("frmStockLoadingDemand.amount"), Value(row, "NAME", "").ToString());
			amountForm.numericUpDown.Maximum = 10000;
			// The stored amount text is parsed with StrTokenizer.ParseDouble before it seeds the
			// editor.
			amountForm.numericUpDown.Value = (decimal)StrTokenizer.ParseDouble(Value(row, "AMOUNT", "0").ToString());
			if (Common.ShowDialog(amountForm) == DialogResult.OK)
			{
				// The table and the list cell get the same text, so the list shows exactly what
				// SaveDemand will read.
				row["AMOUNT"] = amountForm.numericUpDown.Value.ToString();
				lvProducts.Items[index].SubItems[1].Text = row["AMOUNT"].ToString();
			}
			// The editor is disposed whether it returned OK or not.
			amountForm.Dispose();
		}

		private int SaveDemand()
		{
			// Only rows whose amount is not '0' are kept; with none, a message is shown and 0
			// tells the callers that nothing was saved.
			DataRow[] rows = dtDemand.Select("AMOUNT <> '0'");
			if (rows.Length == 0)
			{
				MessageBox.Show(Resource.Get("frmStockLoadingDemand.noproduct"));
				return 0;
			}
			// The document number is 14 digits taken from the current time, down to the second.
			string documentNo = DateTime.Now.ToString("yyyyMMddHHmmss");
			// SaveLoadDemand returns the new header id as text, and that id links every detail
			// line below.
			int id = int.Parse(DB.SaveLoadDemand(documentNo, DateTime.Now, false, 0, txtNote.Text, dtpDemandDate.Value.Date));
			foreach (DataRow row in rows)
			{
				// The cast truncates the amount, so 2.7 becomes 2 before the line total is formed.
				int amount = (int)StrTokenizer.ParseDouble(Value(row, "AMOUNT", "0").ToString());
				double price = Convert.ToDouble(Value(row, "PRICE", 0));
				int productId = Convert.ToInt32(row["ID"]);
				// The unit index defaults to 1, and the unit and factors come from tblProduct; the
				// last argument is price times amount, e.g. 4.5 × 2 = 9.
				DB.SaveLoadDemandDetails(productId, amount, price, id,
					Convert.ToInt32(Value(row, "UNIT_INDEX", 1)), Convert.ToInt32(ProductValue(productId, "UnitID")),
					Convert.ToDouble(ProductValue(productId, "Unit2X")), Convert.ToDouble(ProductValue(productId, "Unit3X")),
					Convert.ToDouble(ProductValue(productId, "Unit4X")), Convert.ToDouble(ProductValue(productId, "Unit5X")),
					price * amount);
			}
			return id;
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			// The form closes only when a header was written; otherwise it stays open for more
			// editing.
			if (SaveDemand() > 0)
			{
				this.DialogResult = DialogResult.OK;
			}
		}

		private void miSend_Click(object sender, System.EventArgs e)
		{
			// Saving comes first so the XML is built from stored lines under the new id.
			int id = SaveDemand();
			if (id > 0)
			{
				clsXmlGenerator xmlGen = new clsXmlGenerator(bravaNia.GUI.frmMain.codePath, DB, clsDB.SalesmanLogged.ID);
				xmlGen.CreateLoadOrderXml(id);
				// Runs only after the XML file has been created for this id.
				DB.UpdateLoadDemand(id);
				this.DialogResult = DialogResult.OK;
			}
		}

		private void miBack_Click(object sender, System.EventArgs e)
		{
			// Back discards the amounts edited in dtDemand without saving them.
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
