/*
 * Builds a dispatch or return dispatch for one customer in dtCart, one row per product and unit,
 * and turns it into a saved, and possibly sent, document when the form closes. Choosing a product
 * loads its customer price and usable units; Add writes or replaces a cart row, and refreshCart
 * rebuilds the totals and the list from dtCart. Closing goes through frmDispatch_Closing, which
 * asks frmEndOrder how to finish and calls saveDispatch. saveDispatch hands this form to clsDB to
 * save, moves stock when sending and commits, then prints and advances the document number outside
 * that transaction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.SqlCommon;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// A dispatch note (irsaliye) or a return dispatch note of the visit's customer: products and
	/// quantities into dtCart, with the document number, date, note, warehouse and currency.
	/// Closing asks (frmEndOrder) whether to send or to discard it. Sending saves it
	/// (clsDB.saveDispatch / saveBackDispatch), moves the van stock, prints it and advances the
	/// document number. OK = saved, Cancel = nothing (the caller deletes what was saved).
	/// </summary>
	public class frmDispatch : Form
	{
		private System.ComponentModel.IContainer components = null;

		private MainMenu mainMenu1;
		private MenuItem miDelete;
		private MenuItem miFinish;
		private Panel pnlTop;
		private Label lblCustomer;
		private Label lblDocNoText;
		private Label lbDocNo;
		private DateTimePicker dtpDate;
		private Panel pnlReturnType;
		private Label lblReturnType;
		private ComboBox cbReturnType;
		private Panel pnlProduct;
		private ComboBox cbProduct;
		private ComboBox cbUnit;
		private NumericUpDown nudQuantity;
		private Button btnAdd;
		private ListView lvCart;
		private ColumnHeader chName;
		private ColumnHeader chQuantity;
		private ColumnHeader chCost;
		private Panel pnlBottom;
		private Label lblNote;
		private TextBox txtNote;
		private Label lblTotal;

		private clsDB DB;
		private clsVisit visit;
		private bool isReturn;
		private DataTable dtProducts;
		private clsProduct product;

		// The kinds of return dispatch: tblDispatchList.DispatchTypeId and the warehouse the goods
		// go to (van 1, returns 11/12, one-to-one returns 21/22), as cancelDispatch undoes them.
		private static readonly int[] returnDispatchTypes = { 15, 11, 13, 16, 17 };
		/// <summary>
		/// The three arrays run in parallel with cbReturnType's items: item 3 gives DispatchTypeId
		/// 16, warehouse 21 and the fourth text key.
		/// </summary>
		private static readonly int[] returnWarehouseTypes = { 1, 11, 12, 21, 22 };
		private static readonly string[] returnTypeKeys = { "frmDispatch.returnvan", "frmDispatch.returnundamaged", "frmDispatch.returndamaged", "frmDispatch.returnonetooneundamaged", "frmDispatch.returnonetoonedamaged" };

		public clsCustomer customer;
		/// <summary>
		/// The saved tblDispatchList row, 0 before the first save; clsDB sets it on save.
		/// </summary>
		public int DispatchListId = 0;
		/// <summary>
		/// 0 once the note is sent, 1 while it waits.
		/// </summary>
		public int ReturnSentWait = 1;
		/// <summary>
		/// Whether the latest finish chose Send; each close sets it again.
		/// </summary>
		public bool IsSendChecked = false;
		public int DispatchTypeId;
		public int warehouseType;
		public int currencyID = 1;
		public string dispatchBeginDocumentPrefix = "";
		public string dispatchBeginDocumentPostfix = "";
		/// <summary>
		/// Prefix, current number and postfix, as shown in lbDocNo.
		/// </summary>
		public string docNo = "";
		public DataTable dtCart;
		/// <summary>
		/// Sums over dtCart, recomputed by refreshCart.
		/// </summary>
		public double totalCost = 0;
		public double totalVat = 0;
		public double totalNet = 0;
		/// <summary>
		/// printed is set and printCount counted only by a print that produced pages.
		/// </summary>
		public bool printed = false;
		public int printCount = 0;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miDelete = new System.Windows.Forms.MenuItem();
			this.miFinish = new System.Windows.Forms.MenuItem();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lblCustomer = new System.Windows.Forms.Label();
			this.lblDocNoText = new System.Windows.Forms.Label();
			this.lbDocNo = new System.Windows.Forms.Label();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.pnlReturnType = new System.Windows.Forms.Panel();
			this.lblReturnType = new System.Windows.Forms.Label();
			this.cbReturnType = new System.Windows.Forms.ComboBox();
			this.pnlProduct = new System.Windows.Forms.Panel();
			this.cbProduct = new System.Windows.Forms.ComboBox();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.nudQuantity = new System.Windows.Forms.NumericUpDown();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lvCart = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chQuantity = new System.Windows.Forms.ColumnHeader();
			this.chCost = new System.Windows.Forms.ColumnHeader();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lblTotal = new System.Windows.Forms.Label();
			this.pnlTop.SuspendLayout();
			this.pnlReturnType.SuspendLayout();
			this.pnlProduct.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.miDelete);
			this.mainMenu1.MenuItems.Add(this.miFinish);
			// 
			// miDelete
			// 
			this.miDelete.Text = "Satır Sil";
			this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
			// 
			// miFinish
			// 
			this.miFinish.Text = "Bitir";
			this.miFinish.Click += new System.EventHandler(this.miFinish_Click);
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.lblCustomer);
			this.pnlTop.Controls.Add(this.lblDocNoText);
			this.pnlTop.Controls.Add(this.lbDocNo);
			this.pnlTop.Controls.Add(this.dtpDate);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new System.Drawing.Size(240, 40);
			// 
			// lblCustomer
			// 
			this.lblCustomer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblCustomer.Location = new System.Drawing.Point(2, 1);
			this.lblCustomer.Name = "lblCustomer";
			this.lblCustomer.Size = new System.Drawing.Size(236, 14);
			this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDocNoText
			// 
			this.lblDocNoText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDocNoText.Location = new System.Drawing.Point(2, 18);
			this.lblDocNoText.Name = "lblDocNoText";
			this.lblDocNoText.Size = new System.Drawing.Size(50, 16);
			this.lblDocNoText.Text = "Belge No";
			// 
			// lbDocNo
			// 
			this.lbDocNo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lbDocNo.Location = new System.Drawing.Point(52, 18);
			this.lbDocNo.Name = "lbDocNo";
			this.lbDocNo.Size = new System.Drawing.Size(80, 16);
			this.lbDocNo.Text = "0";
			// 
			// dtpDate
			// 
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDate.Location = new System.Drawing.Point(136, 16);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(102, 22);
			this.dtpDate.TabIndex = 0;
			// 
			// pnlReturnType
			// 
			this.pnlReturnType.Controls.Add(this.lblReturnType);
			this.pnlReturnType.Controls.Add(this.cbReturnType);
			this.pnlReturnType.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlReturnType.Location = new System.Drawing.Point(0, 40);
			this.pnlReturnType.Name = "pnlReturnType";
			this.pnlReturnType.Size = new System.Drawing.Size(240, 26);
			// 
			// lblReturnType
			// 
			this.lblReturnType.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblReturnType.Location = new System.Drawing.Point(2, 5);
			this.lblReturnType.Name = "lblReturnType";
			this.lblReturnType.Size = new System.Drawing.Size(60, 16);
			this.lblReturnType.Text = "İade Tipi";
			// 
			// cbReturnType
			// 
			this.cbReturnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbReturnType.Location = new System.Drawing.Point(64, 2);
			this.cbReturnType.Name = "cbReturnType";
			this.cbReturnType.Size = new System.Drawing.Size(174, 22);
			this.cbReturnType.TabIndex = 1;
			this.cbReturnType.SelectedIndexChanged += new System.EventHandler(this.cbReturnType_SelectedIndexChanged);
			// 
			// pnlProduct
			// 
			this.pnlProduct.Controls.Add(this.cbProduct);
			this.pnlProduct.Controls.Add(this.cbUnit);
			this.pnlProduct.Controls.Add(this.nudQuantity);
			this.pnlProduct.Controls.Add(this.btnAdd);
			this.pnlProduct.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlProduct.Location = new System.Drawing.Point(0, 66);
			this.pnlProduct.Name = "pnlProduct";
			this.pnlProduct.Size = new System.Drawing.Size(240, 50);
			// 
			// cbProduct
			// 
			this.cbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbProduct.Location = new System.Drawing.Point(2, 2);
			this.cbProduct.Name = "cbProduct";
			this.cbProduct.Size = new System.Drawing.Size(236, 22);
			this.cbProduct.TabIndex = 2;
			this.cbProduct.SelectedIndexChanged += new System.EventHandler(this.cbProduct_SelectedIndexChanged);
			// 
			// cbUnit
			// 
			this.cbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUnit.Location = new System.Drawing.Point(2, 26);
			this.cbUnit.Name = "cbUnit";
			this.cbUnit.Size = new System.Drawing.Size(100, 22);
			this.cbUnit.TabIndex = 3;
			// 
			// nudQuantity
			// 
			this.nudQuantity.Location = new System.Drawing.Point(106, 26);
			this.nudQuantity.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
			this.nudQuantity.Name = "nudQuantity";
			this.nudQuantity.Size = new System.Drawing.Size(66, 22);
			this.nudQuantity.TabIndex = 4;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(176, 26);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(62, 22);
			this.btnAdd.TabIndex = 5;
			this.btnAdd.Text = "Ekle";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lvCart
			// 
			this.lvCart.Columns.Add(this.chName);
			this.lvCart.Columns.Add(this.chQuantity);
			this.lvCart.Columns.Add(this.chCost);
			this.lvCart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvCart.FullRowSelect = true;
			this.lvCart.Location = new System.Drawing.Point(0, 116);
			this.lvCart.Name = "lvCart";
			this.lvCart.Size = new System.Drawing.Size(240, 104);
			this.lvCart.TabIndex = 6;
			this.lvCart.View = System.Windows.Forms.View.Details;
			// 
			// chName
			// 
			this.chName.Text = "Ürün";
			this.chName.Width = 120;
			// 
			// chQuantity
			// 
			this.chQuantity.Text = "Miktar";
			this.chQuantity.Width = 55;
			// 
			// chCost
			// 
			this.chCost.Text = "Tutar";
			this.chCost.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.chCost.Width = 60;
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.lblNote);
			this.pnlBottom.Controls.Add(this.txtNote);
			this.pnlBottom.Controls.Add(this.lblTotal);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 220);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(240, 48);
			// 
			// lblNote
			// 
			this.lblNote.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblNote.Location = new System.Drawing.Point(2, 5);
			this.lblNote.Name = "lblNote";
			this.lblNote.Size = new System.Drawing.Size(40, 16);
			this.lblNote.Text = "Not";
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(44, 2);
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(194, 21);
			this.txtNote.TabIndex = 7;
			// 
			// lblTotal
			// 
			this.lblTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblTotal.Location = new System.Drawing.Point(2, 27);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(236, 16);
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// frmDispatch
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lvCart);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.pnlProduct);
			this.Controls.Add(this.pnlReturnType);
			this.Controls.Add(this.pnlTop);
			this.Menu = this.mainMenu1;
			this.Name = "frmDispatch";
			this.Text = "İrsaliye";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDispatch_Closing);
			this.pnlTop.ResumeLayout(false);
			this.pnlReturnType.ResumeLayout(false);
			this.pnlProduct.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <param name="isReturn">true for a return dispatch (goods back into a warehouse)</param>
		public frmDispatch(clsDB DB, clsCustomer customer, clsVisit visit, bool isReturn)
		{
			InitializeComponent();

			this.DB = DB;
			this.customer = customer;
			this.visit = visit;
			this.isReturn = isReturn;

			this.Text = Resource.Get(isReturn ? "frmDispatch.backdispatch" : "frmDispatch.dispatch");
			miDelete.Text = Resource.Get("frmDispatch.deleteline");
			miFinish.Text = Resource.Get("frmDispatch.finish");
			lblDocNoText.Text = Resource.Get("frmDispatch.docno");
			lblReturnType.Text = Resource.Get("frmDispatch.returntype");
			btnAdd.Text = Resource.Get("frmDispatch.add");
			lblNote.Text = Resource.Get("frmDispatch.note");
			chName.Text = Resource.Get("frmDispatch.product");
			chQuantity.Text = Resource.Get("frmDispatch.quantity");
			chCost.Text = Resource.Get("frmDispatch.cost");
			lblCustomer.Text = customer.getCodeAndName();

			// Cart rows hold the price per chosen unit, QUANTITY in that unit, MULTIPLIED_QUANTITY
			// in base units, and COST and VAT rounded per row with NET_COST their sum.
			dtCart = new DataTable("Cart");
			dtCart.Columns.Add("TYPE", typeof(int));
			dtCart.Columns.Add("ID", typeof(int));
			dtCart.Columns.Add("NAME", typeof(string));
			dtCart.Columns.Add("CODE", typeof(string));
			dtCart.Columns.Add("PRICE", typeof(double));
			dtCart.Columns.Add("QUANTITY", typeof(double));
			dtCart.Columns.Add("UNIT_ID", typeof(int));
			dtCart.Columns.Add("UNIT_INDEX", typeof(int));
			dtCart.Columns.Add("UNIT_NAME", typeof(string));
			dtCart.Columns.Add("UNITX", typeof(double));
			dtCart.Columns.Add("MULTIPLIED_QUANTITY", typeof(double));
			dtCart.Columns.Add("COST", typeof(double));
			dtCart.Columns.Add("VAT_PER", typeof(double));
			dtCart.Columns.Add("VAT", typeof(double));
			dtCart.Columns.Add("NET_COST", typeof(double));

			// For a return, selecting item 0 runs cbReturnType_SelectedIndexChanged, which sets
			// DispatchTypeId and warehouseType; a dispatch always takes type 7 and warehouse 1.
			if (isReturn)
			{
				for (int i = 0; i < returnTypeKeys.Length; i++)
					cbReturnType.Items.Add(Resource.Get(returnTypeKeys[i]));
				cbReturnType.SelectedIndex = 0;
			}
			else
			{
				pnlReturnType.Visible = false;
				DispatchTypeId = 7;
				warehouseType = 1;
			}

			dtProducts = DB.getBackOrderProductsDatatable();
			cbProduct.DisplayMember = "NAME";
			cbProduct.ValueMember = "ID";
			cbProduct.DataSource = dtProducts;

			// The number is read once here; the form keeps showing the number read at opening.
			setDocumentNo();
			refreshCart();
		}

		/// <summary>
		/// A dispatch takes its number from series 3, a return dispatch from series 15.
		/// </summary>
		private int documentSeries
		{
			get { return isReturn ? 15 : 3; }
		}

		private void setDocumentNo()
		{
			// Prefix + current number + postfix, e.g. "A", 125 and "" give "A125".
			dispatchBeginDocumentPrefix = DB.GetDocumentPrePostFix(documentSeries, "Prefix").ToString();
			dispatchBeginDocumentPostfix = DB.GetDocumentPrePostFix(documentSeries, "Postfix").ToString();
			docNo = dispatchBeginDocumentPrefix + DB.GetDocumentCurrentNo(documentSeries).ToString() + dispatchBeginDocumentPostfix;
			lbDocNo.Text = docNo;
		}

		/// <summary>
		/// Once sent, Add and Delete do nothing and closing ends with OK.
		/// </summary>
		public bool IsSent()
		{
			return ReturnSentWait == 0;
		}

		public DateTime GetDispatchDate()
		{
			return dtpDate.Value;
		}

		public string GetNote()
		{
			return txtNote.Text;
		}

		public DataTable getCart()
		{
			return dtCart;
		}

		private void cbReturnType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// No selection keeps the previous types.
			if (cbReturnType.SelectedIndex < 0)
				return;
			DispatchTypeId = returnDispatchTypes[cbReturnType.SelectedIndex];
			warehouseType = returnWarehouseTypes[cbReturnType.SelectedIndex];
		}

		/// <summary>
		/// The chosen product, priced for the customer, and its units with their multipliers.
		/// </summary>
		private void cbProduct_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Cleared first, so when the value cannot be read the units are empty and product is
			// null, which Add then refuses.
			cbUnit.Items.Clear();
			product = null;
			if (cbProduct.SelectedIndex < 0 || cbProduct.SelectedValue == null)
				return;
			int productId;
			try
			{
				productId = Convert.ToInt32(cbProduct.SelectedValue);
			}
			catch
			{
				return;
			}
			product = DB.getProduct(productId, customer.ExtCode, customer.SpeCode, customer.DefaultPaytermID, customer.TradingGroup,
				customer.SpeCode2, customer.SpeCode3, customer.SpeCode4, customer.SpeCode5);
			string[] names = { product.Unit1, product.Unit2, product.Unit3, product.Unit4, product.Unit5 };
			// Unit 1 always shows; units 2 to 5 only with a name and a positive multiplier, so
			// list positions skip hidden units. btnAdd_Click repeats this filter to map the
			// position back, so the two must stay alike. Example: Unit2 empty and Unit3 "Box" with
			// Unit3X 1200 show [Unit1, Box], and position 1 means unit 3 with multiplier 12.
			for (int i = 0; i < names.Length; i++)
			{
				if (i == 0 || (names[i] != null && names[i].Length > 0 && unitMultiplier(i + 1) > 0))
					cbUnit.Items.Add(names[i] == null ? "" : names[i]);
			}
			cbUnit.SelectedIndex = 0;
		}

		/// <summary>
		/// Base units in one of the unit (unit 1 is one base unit; the others are kept in
		/// hundredths, e.g. Unit2X 1200 is 12).
		/// </summary>
		private double unitMultiplier(int unitIndex)
		{
			// Unit 1 and any index outside 2 to 5 count as 1; Unit2X 150 gives 1.5, so base
			// quantities can be fractional.
			switch (unitIndex)
			{
				case 2: return product.Unit2X * 0.01;
				case 3: return product.Unit3X * 0.01;
				case 4: return product.Unit4X * 0.01;
				case 5: return product.Unit5X * 0.01;
				default: return 1;
			}
		}

		/// <summary>
		/// The product goes into the cart in the chosen unit; the same product in the same unit
		/// takes the new quantity.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			// A sent note can no longer change.
			if (IsSent())
				return;
			if (product == null || nudQuantity.Value <= 0)
			{
				MessageBox.Show(Resource.Get("frmDispatch.enterquantity"));
				return;
			}
			int unitIndex = 1;
			string[] names = { product.Unit1, product.Unit2, product.Unit3, product.Unit4, product.Unit5 };
			// shown counts only listed units; the loop stops where the list position matches the
			// selection, and unitIndex stays 1 if none does.
			for (int i = 0, shown = 0; i < names.Length; i++)
			{
				if (i == 0 || (names[i] != null && names[i].Length > 0 && unitMultiplier(i + 1) > 0))
				{
					if (shown == cbUnit.SelectedIndex)
					{
						unitIndex = i + 1;
						break;
					}
					shown++;
				}
			}
			double unitx = unitMultiplier(unitIndex);
			double quantity = (double)nudQuantity.Value;
			// Product.Price is kept in millionths, e.g. 12500000 is 12.5.
			double price = product.Price * 0.000001 * unitx;
			double vatPer = product.VatPer / 10000.0;

			// Worked row: Price 12500000 with unitx 12 gives 150 a unit; quantity 2 costs 300;
			// VatPer 1800 gives vatPer 0.18, VAT 54 and NET_COST 354.
			DataRow row = null;
			// At most one row exists per product and unit, so a match is reused and its quantity
			// overwritten, not added to.
			DataRow[] rows = dtCart.Select("ID = " + product.ID + " AND UNIT_INDEX = " + unitIndex);
			if (rows.Length > 0)
				row = rows[0];
			else
				row = dtCart.NewRow();
			row["TYPE"] = (int)DispatchDetailTypeEnum.OrderDetail;
			row["ID"] = product.ID;
			row["NAME"] = product.Name;
			row["CODE"] = product.ExtCode;
			row["PRICE"] = price;
			row["QUANTITY"] = quantity;
			row["UNIT_ID"] = product.UnitID;
			row["UNIT_INDEX"] = unitIndex;
			row["UNIT_NAME"] = names[unitIndex - 1];
			row["UNITX"] = unitx;
			row["MULTIPLIED_QUANTITY"] = quantity * unitx;
			row["COST"] = Common.Round(price * quantity, Settings.CalculatingRoundDigits);
			row["VAT_PER"] = vatPer;
			row["VAT"] = Common.Round(price * quantity * vatPer, Settings.CalculatingRoundDigits);
			row["NET_COST"] = (double)row["COST"] + (double)row["VAT"];
			// Only a new row is still detached; a reused row is already in the table.
			if (row.RowState == DataRowState.Detached)
				dtCart.Rows.Add(row);
			nudQuantity.Value = 0;
			refreshCart();
		}

		private void miDelete_Click(object sender, EventArgs e)
		{
			if (IsSent() || lvCart.SelectedIndices.Count == 0)
				return;
			// refreshCart adds list items in dtCart row order, so the selected item's index is the
			// row's index.
			dtCart.Rows.RemoveAt(lvCart.SelectedIndices[0]);
			refreshCart();
		}

		private void refreshCart()
		{
			// Totals restart at zero and are summed over every row, so they always match the cart.
			totalCost = 0;
			totalVat = 0;
			totalNet = 0;
			lvCart.Items.Clear();
			for (int i = 0; i < dtCart.Rows.Count; i++)
			{
				DataRow row = dtCart.Rows[i];
				totalCost += (double)row["COST"];
				totalVat += (double)row["VAT"];
				totalNet += (double)row["NET_COST"];
				ListViewItem item = new ListViewItem(row["NAME"].ToString());
				item.SubItems.Add(row["QUANTITY"].ToString() + " " + row["UNIT_NAME"].ToString());
				item.SubItems.Add(((double)row["NET_COST"]).ToString("N"));
				lvCart.Items.Add(item);
			}
			lblTotal.Text = Resource.Get("frmDispatch.total") + " " + totalNet.ToString("N");
		}

		private void miFinish_Click(object sender, EventArgs e)
		{
			// All finishing is done in frmDispatch_Closing.
			this.Close();
		}

		/// <summary>
		/// A sent note closes with OK; an empty cart with Cancel. Otherwise frmEndOrder asks:
		/// discard (Cancel) or send (OK once saved; a failed send keeps the form open).
		/// </summary>
		private void frmDispatch_Closing(object sender, CancelEventArgs e)
		{
			if (IsSent())
			{
				DialogResult = DialogResult.OK;
				return;
			}
			if (dtCart.Rows.Count == 0)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			// The number shown is checked before anything is asked; if it is taken, the close is
			// cancelled and the form stays open.
			if (!DB.IsDocumentNumberUnique(isReturn ? DocumentTypes.BackDispatch : DocumentTypes.Dispatch, lbDocNo.Text, lbDocNo.Text, clsDB.OrderType.Hotsale))
			{
				MessageBox.Show(Resource.Get("frmOrderGrid.ThisDocumentNoExists"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				e.Cancel = true;
				return;
			}

			frmEndOrder endOrder = new frmEndOrder(true);
			try
			{
				// Cancel in frmEndOrder, or no option chosen, keeps this form open.
				if (Common.ShowDialog(endOrder) == DialogResult.Cancel)
				{
					e.Cancel = true;
					return;
				}
				if (endOrder.rdDiscard.Checked)
				{
					IsSendChecked = false;
					// Discard empties the cart and stores nothing.
					dtCart.Rows.Clear();
					refreshCart();
					DialogResult = DialogResult.Cancel;
				}
				else if (endOrder.rdSave.Checked)
				{
					IsSendChecked = false;
					// Save stores the note as waiting (ReturnSentWait 1), without moving stock or
					// printing.
					if (saveDispatch(false))
						DialogResult = DialogResult.OK;
					else
						e.Cancel = true;
				}
				else if (endOrder.rdSend.Checked)
				{
					IsSendChecked = true;
					if (saveDispatch(true))
						DialogResult = DialogResult.OK;
					else
						e.Cancel = true;
				}
				else
				{
					e.Cancel = true;
				}
			}
			finally
			{
				// Disposed on every path, including the early returns.
				endOrder.Dispose();
			}
		}

		/// <summary>
		/// Saves the note in one transaction. A sent note also moves the van stock: a dispatch
		/// takes its goods out of the van; a return brings them into the chosen warehouse (the
		/// reverse of clsDB.cancelDispatch). Then it is printed and the document number advances.
		/// </summary>
		private bool saveDispatch(bool isSent)
		{
			// Sending needs a current number not past the series' end number; saving as waiting
			// does not.
			if (isSent && DB.GetDocumentCurrentNo(documentSeries) > DB.GetDocumentCurrentEndNo(documentSeries))
			{
				MessageBox.Show(Resource.Get("frmBackOrder.DocumentNoReachedLimit"), "", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				return false;
			}

			// Goods leaving the van must be there, counted per product over the cart.
			bool takesFromVan = !isReturn || warehouseType == 21 || warehouseType == 22;
			// Returns into warehouses 1, 11 and 12 bring goods in and are not checked; one-to-one
			// returns 21 and 22 also take goods out of the van.
			if (isSent && takesFromVan)
			{
				// Quantities add up per product across rows, each row checked against the running
				// total: 2 pieces and 1 box of 12 of one product need 14 in the van by the second
				// row.
				Dictionary<int, double> quantities = new Dictionary<int, double>();
				for (int i = 0; i < dtCart.Rows.Count; i++)
				{
					DataRow row = dtCart.Rows[i];
					int id = (int)row["ID"];
					double before = quantities.ContainsKey(id) ? quantities[id] : 0;
					quantities[id] = before + (double)row["MULTIPLIED_QUANTITY"];
					if (DB.getVanStock(id) < quantities[id])
					{
						MessageBox.Show(row["NAME"].ToString() + Resource.Get("frmOrderGrid.stockinefficient"));
						return false;
					}
				}
			}

			// Set before this form is handed to the save, and put back to 1 in the catch so a
			// failed send still counts as waiting.
			ReturnSentWait = isSent ? 0 : 1;

			SqlCommonCommand command = null;
			try
			{
				// If no command can be made, the save runs with command null and no commit happens
				// here.
				command = DB.sqlConnection.CreateCommand(true);
			}
			catch { }

			Common.ProgressForm.Show();
			// Disabled while saving so the cart cannot change meanwhile; the finally enables it
			// again.
			this.Enabled = false;
			try
			{
				if (isReturn)
					DB.saveBackDispatch(this, command);
				else
					DB.saveDispatch(this, command);

				if (isSent)
				{
					DateTime now = DateTime.Now;
					int visitId = visit == null ? 0 : visit.ID;
					for (int i = 0; i < dtCart.Rows.Count; i++)
					{
						DataRow row = dtCart.Rows[i];
						int id = (int)row["ID"];
						// Base quantity cut to whole units, e.g. 1.5 becomes 1.
						int quantity = (int)(double)row["MULTIPLIED_QUANTITY"];
						// Dispatch: out of the van with type 7. Return to warehouse 1: into the
						// van. Returns to 11 or 12: only a transaction into that warehouse, with
						// the van stock unchanged.
						if (!isReturn)
						{
							DB.decrementStock(id, quantity, "-", command);
							DB.insertStockTransactionTable(id, quantity, -1, DispatchListId, 7, docNo, now, 1, visitId, command);
						}
						else if (warehouseType == 1)
						{
							DB.decrementStock(id, quantity, "+", command);
							DB.insertStockTransactionTable(id, quantity, 1, DispatchListId, 8, docNo, now, 1, visitId, command);
						}
						else if (warehouseType == 11 || warehouseType == 12)
						{
							DB.insertStockTransactionTable(id, quantity, 1, DispatchListId, 8, docNo, now, warehouseType, visitId, command);
						}
						else
						{
							// One-to-one returns: the good product leaves the van, the returned one
							// goes to the return warehouse.
							DB.decrementStock(id, quantity, "-", command);
							DB.insertStockTransactionTable(id, quantity, -1, DispatchListId, 8, docNo, now, 1, visitId, command);
							DB.insertStockTransactionTable(id, quantity, 1, DispatchListId, 8, docNo, now, warehouseType == 21 ? 11 : 12, visitId, command);
						}
					}
				}

				// One commit covers the save and every stock line; an exception before it skips
				// the commit and returns false.
				if (command != null && command._base.Transaction != null)
					command._base.Transaction.Commit();
			}
			catch
			{
				ReturnSentWait = 1;
				return false;
			}
			finally
			{
				if (command != null)
					command.Dispose(false);
				this.Enabled = true;
				Common.ProgressForm.Hide();
			}

			// Printing and numbering run after the commit, so a print failure does not undo the
			// save.
			if (isSent)
			{
				clsDB.MainOrderType numberType = isReturn ? clsDB.MainOrderType.UnWriteBackDispatch : clsDB.MainOrderType.Dispatch;
				Printer printer = new Printer();
				try
				{
					printer.SetPrinterToDispatch(DB, Common.GetDispatchDesignFile(), DispatchListId);
					printer.Prepare_ForPocketPc(false);
					printer.Print_ForPocketPc(Settings.DispatchPort, true);
					// A print that produced no pages still uses one document number.
					if (printer.PageCount > 0)
					{
						printed = true;
						printCount++;
					}
					// Numbers advance by the page count, at least 1: three pages use three
					// numbers.
					DB.UpdateDocumentNumbers(printer.PageCount == 0 ? 1 : printer.PageCount, DispatchListId, numberType);
				}
				catch
				{
					// A print that throws still uses one number.
					DB.UpdateDocumentNumbers(1, DispatchListId, numberType);
				}
			}
			// A sent note returns true even when printing failed.
			return true;
		}
	}
}
