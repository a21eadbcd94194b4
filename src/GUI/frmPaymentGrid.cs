/*
 * Collects the payment lines of one customer visit in a DataTable and keeps the balance figures
 * beside them in step. The constructor builds the table, binds the payment types and calls
 * SetValues, which fetches the document number and calls refreshValues. Changes to the lines go
 * through editLine, DoPaymentAfterInvoice or the VisibleChanged clearing, and each of these ends
 * in refreshValues, which rebuilds the ListView row by row and recomputes the figures. The menu
 * handlers and the Closing handler set DialogResult and CurrentDialogResult, the two values the
 * caller reads to decide what to save. The form can be shown again, so the table and
 * CurrentDialogResult carry over between showings.
 */
using System;
using System.Data;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;
using bravaNia.src.DTO;

namespace bravaNia.GUI
{
	/// <summary>
	/// The payment lines of a visit (cash, cheque, card, bond ... from tblPaymentTypes), with the
	/// customer's balance, the order total, the risk limit and the minimum payment. A line is
	/// added or edited through frmPaymentEdit. The caller saves the lines (clsDB.savePayment) and
	/// acts on the result: Yes = save and leave, OK = payment taken (HasPayment), Retry = lines
	/// kept, saved at the end of the visit, Cancel = nothing to save.
	/// </summary>
	public class frmPaymentGrid : Form
	{
		private System.ComponentModel.IContainer components = null;

		private MainMenu mainMenu1;
		private MenuItem miBack;
		private MenuItem miOperations;
		private MenuItem miAdd;
		private MenuItem miEdit;
		private MenuItem miTakePayment;
		private MenuItem miSaveExit;
		private Panel pnlInfo;
		private Label lblCustomer;
		private Label lblBalanceText;
		private Label lblBalance;
		private Label lblOrderText;
		private Label lblOrder;
		private Label lblTotalText;
		private Label lblTotal;
		private Label lblPaidText;
		private Label lblPaid;
		private Label lblReleasedText;
		private Label lblReleased;
		private Label lblRiskLimitText;
		private Label lblRiskLimit;
		private Label lblMinPaymentText;
		private Label lblMinPayment;
		private Label lblDocNoText;
		private Label lblDocNo;
		private Panel pnlType;
		private ComboBox cbPaymentType;
		private Button btnAdd;
		private ListView lvPayments;
		private ColumnHeader chType;
		private ColumnHeader chAmount;
		private ColumnHeader chDate;

		/// <summary>
		/// Set once in the constructor; editLine also uses it to load the sub types of a payment
		/// type.
		/// </summary>
		private clsDB DB;
		private clsCustomer customer;
		/// <summary>
		/// Payment types bound to cbPaymentType. editLine looks a type up here by ID to read its
		/// Name, IsOpen and EffectBalance, so a line takes those values from the type list, not
		/// from the edit form.
		/// </summary>
		private DataTable dtPaymentTypes;
		private bool printVat;

		/// <summary>
		/// Figures shown in pnlInfo and public for the caller. refreshValues recomputes total,
		/// paid, released and minimum. SetValues sets balance and order, and the constructor takes
		/// the risk limit once from the customer.
		/// </summary>
		public double paymentOrder;
		public double paymentBalance;
		public double paymentTotal;
		public double paymentPaid;
		public double paymentReleased;
		public double paymentRiskLimit;
		public double paymentMinPayment;

		/// <summary>
		/// Set by "Ödeme Al" (OK); the caller clears it once the payment is saved.
		/// </summary>
		public bool HasPayment = false;
		/// <summary>
		/// The lines, with the columns clsDB.savePayment reads.
		/// </summary>
		public DataTable dtPaymentDetails;
		/// <summary>
		/// SetValues builds DocumentNo from the begin prefix and postfix; the end pair is a copy of
		/// the begin pair.
		/// </summary>
		public string DocumentNo = "";
		public string BeginDocumentPrefix = "";
		public string BeginDocumentPostfix = "";
		public string EndDocumentPrefix = "";
		public string EndDocumentPostfix = "";
		/// <summary>
		/// The state of the lines: Retry while lines wait to be saved, the caller's Cancel once
		/// they are saved, Abort once they are taken into the balance.
		/// </summary>
		public DialogResult CurrentDialogResult = DialogResult.Cancel;
		public bool paymentPrinted = false;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Lays out a 240-wide screen, with pnlInfo and pnlType docked at the top and lvPayments
		/// filling the rest; the Turkish texts set here are replaced by internationalize right
		/// after.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.miOperations = new System.Windows.Forms.MenuItem();
			this.miAdd = new System.Windows.Forms.MenuItem();
			this.miEdit = new System.Windows.Forms.MenuItem();
			this.miTakePayment = new System.Windows.Forms.MenuItem();
			this.miSaveExit = new System.Windows.Forms.MenuItem();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.lblCustomer = new System.Windows.Forms.Label();
			this.lblBalanceText = new System.Windows.Forms.Label();
			this.lblBalance = new System.Windows.Forms.Label();
			this.lblOrderText = new System.Windows.Forms.Label();
			this.lblOrder = new System.Windows.Forms.Label();
			this.lblTotalText = new System.Windows.Forms.Label();
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblPaidText = new System.Windows.Forms.Label();
			this.lblPaid = new System.Windows.Forms.Label();
			this.lblReleasedText = new System.Windows.Forms.Label();
			this.lblReleased = new System.Windows.Forms.Label();
			this.lblRiskLimitText = new System.Windows.Forms.Label();
			this.lblRiskLimit = new System.Windows.Forms.Label();
			this.lblMinPaymentText = new System.Windows.Forms.Label();
			this.lblMinPayment = new System.Windows.Forms.Label();
			this.lblDocNoText = new System.Windows.Forms.Label();
			this.lblDocNo = new System.Windows.Forms.Label();
			this.pnlType = new System.Windows.Forms.Panel();
			this.cbPaymentType = new System.Windows.Forms.ComboBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lvPayments = new System.Windows.Forms.ListView();
			this.chType = new System.Windows.Forms.ColumnHeader();
			this.chAmount = new System.Windows.Forms.ColumnHeader();
			this.chDate = new System.Windows.Forms.ColumnHeader();
			this.pnlInfo.SuspendLayout();
			this.pnlType.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.miBack);
			this.mainMenu1.MenuItems.Add(this.miOperations);
			// 
			// miBack
			// 
			this.miBack.Text = "Geri";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// miOperations
			// 
			this.miOperations.MenuItems.Add(this.miAdd);
			this.miOperations.MenuItems.Add(this.miEdit);
			this.miOperations.MenuItems.Add(this.miTakePayment);
			this.miOperations.MenuItems.Add(this.miSaveExit);
			this.miOperations.Text = "İşlemler";
			// 
			// miAdd
			// 
			this.miAdd.Text = "Ekle";
			this.miAdd.Click += new System.EventHandler(this.miAdd_Click);
			// 
			// miEdit
			// 
			this.miEdit.Text = "Düzenle";
			this.miEdit.Click += new System.EventHandler(this.miEdit_Click);
			// 
			// miTakePayment
			// 
			this.miTakePayment.Text = "Ödeme Al";
			this.miTakePayment.Click += new System.EventHandler(this.miTakePayment_Click);
			// 
			// miSaveExit
			// 
			this.miSaveExit.Text = "Kaydet ve Çık";
			this.miSaveExit.Click += new System.EventHandler(this.miSaveExit_Click);
			// 
			// pnlInfo
			// 
			this.pnlInfo.Controls.Add(this.lblCustomer);
			this.pnlInfo.Controls.Add(this.lblBalanceText);
			this.pnlInfo.Controls.Add(this.lblBalance);
			this.pnlInfo.Controls.Add(this.lblOrderText);
			this.pnlInfo.Controls.Add(this.lblOrder);
			this.pnlInfo.Controls.Add(this.lblTotalText);
			this.pnlInfo.Controls.Add(this.lblTotal);
			this.pnlInfo.Controls.Add(this.lblPaidText);
			this.pnlInfo.Controls.Add(this.lblPaid);
			this.pnlInfo.Controls.Add(this.lblReleasedText);
			this.pnlInfo.Controls.Add(this.lblReleased);
			this.pnlInfo.Controls.Add(this.lblRiskLimitText);
			this.pnlInfo.Controls.Add(this.lblRiskLimit);
			this.pnlInfo.Controls.Add(this.lblMinPaymentText);
			this.pnlInfo.Controls.Add(this.lblMinPayment);
			this.pnlInfo.Controls.Add(this.lblDocNoText);
			this.pnlInfo.Controls.Add(this.lblDocNo);
			this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlInfo.Location = new System.Drawing.Point(0, 0);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(240, 94);
			// 
			// lblCustomer
			// 
			this.lblCustomer.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblCustomer.Location = new System.Drawing.Point(2, 1);
			this.lblCustomer.Name = "lblCustomer";
			this.lblCustomer.Size = new System.Drawing.Size(236, 14);
			this.lblCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblBalanceText
			// 
			this.lblBalanceText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblBalanceText.Location = new System.Drawing.Point(2, 16);
			this.lblBalanceText.Name = "lblBalanceText";
			this.lblBalanceText.Size = new System.Drawing.Size(55, 14);
			this.lblBalanceText.Text = "Bakiye";
			// 
			// lblBalance
			// 
			this.lblBalance.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblBalance.Location = new System.Drawing.Point(57, 16);
			this.lblBalance.Name = "lblBalance";
			this.lblBalance.Size = new System.Drawing.Size(62, 14);
			this.lblBalance.Text = "0";
			this.lblBalance.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblOrderText
			// 
			this.lblOrderText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblOrderText.Location = new System.Drawing.Point(121, 16);
			this.lblOrderText.Name = "lblOrderText";
			this.lblOrderText.Size = new System.Drawing.Size(55, 14);
			this.lblOrderText.Text = "Sipariş";
			// 
			// lblOrder
			// 
			this.lblOrder.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblOrder.Location = new System.Drawing.Point(176, 16);
			this.lblOrder.Name = "lblOrder";
			this.lblOrder.Size = new System.Drawing.Size(62, 14);
			this.lblOrder.Text = "0";
			this.lblOrder.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalText
			// 
			this.lblTotalText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTotalText.Location = new System.Drawing.Point(2, 31);
			this.lblTotalText.Name = "lblTotalText";
			this.lblTotalText.Size = new System.Drawing.Size(55, 14);
			this.lblTotalText.Text = "Toplam";
			// 
			// lblTotal
			// 
			this.lblTotal.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTotal.Location = new System.Drawing.Point(57, 31);
			this.lblTotal.Name = "lblTotal";
			this.lblTotal.Size = new System.Drawing.Size(62, 14);
			this.lblTotal.Text = "0";
			this.lblTotal.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblPaidText
			// 
			this.lblPaidText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblPaidText.Location = new System.Drawing.Point(121, 31);
			this.lblPaidText.Name = "lblPaidText";
			this.lblPaidText.Size = new System.Drawing.Size(55, 14);
			this.lblPaidText.Text = "Tahsilat";
			// 
			// lblPaid
			// 
			this.lblPaid.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblPaid.Location = new System.Drawing.Point(176, 31);
			this.lblPaid.Name = "lblPaid";
			this.lblPaid.Size = new System.Drawing.Size(62, 14);
			this.lblPaid.Text = "0";
			this.lblPaid.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblReleasedText
			// 
			this.lblReleasedText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblReleasedText.Location = new System.Drawing.Point(2, 46);
			this.lblReleasedText.Name = "lblReleasedText";
			this.lblReleasedText.Size = new System.Drawing.Size(55, 14);
			this.lblReleasedText.Text = "Kalan";
			// 
			// lblReleased
			// 
			this.lblReleased.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblReleased.Location = new System.Drawing.Point(57, 46);
			this.lblReleased.Name = "lblReleased";
			this.lblReleased.Size = new System.Drawing.Size(62, 14);
			this.lblReleased.Text = "0";
			this.lblReleased.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblRiskLimitText
			// 
			this.lblRiskLimitText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblRiskLimitText.Location = new System.Drawing.Point(121, 46);
			this.lblRiskLimitText.Name = "lblRiskLimitText";
			this.lblRiskLimitText.Size = new System.Drawing.Size(55, 14);
			this.lblRiskLimitText.Text = "Risk Lim.";
			// 
			// lblRiskLimit
			// 
			this.lblRiskLimit.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblRiskLimit.Location = new System.Drawing.Point(176, 46);
			this.lblRiskLimit.Name = "lblRiskLimit";
			this.lblRiskLimit.Size = new System.Drawing.Size(62, 14);
			this.lblRiskLimit.Text = "0";
			this.lblRiskLimit.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblMinPaymentText
			// 
			this.lblMinPaymentText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblMinPaymentText.Location = new System.Drawing.Point(2, 61);
			this.lblMinPaymentText.Name = "lblMinPaymentText";
			this.lblMinPaymentText.Size = new System.Drawing.Size(55, 14);
			this.lblMinPaymentText.Text = "En Az";
			// 
			// lblMinPayment
			// 
			this.lblMinPayment.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblMinPayment.Location = new System.Drawing.Point(57, 61);
			this.lblMinPayment.Name = "lblMinPayment";
			this.lblMinPayment.Size = new System.Drawing.Size(62, 14);
			this.lblMinPayment.Text = "0";
			this.lblMinPayment.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblDocNoText
			// 
			this.lblDocNoText.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblDocNoText.Location = new System.Drawing.Point(2, 76);
			this.lblDocNoText.Name = "lblDocNoText";
			this.lblDocNoText.Size = new System.Drawing.Size(55, 14);
			this.lblDocNoText.Text = "Belge No";
			// 
			// lblDocNo
			// 
			this.lblDocNo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblDocNo.Location = new System.Drawing.Point(57, 76);
			this.lblDocNo.Name = "lblDocNo";
			this.lblDocNo.Size = new System.Drawing.Size(181, 14);
			this.lblDocNo.Text = "0";
			// 
			// pnlType
			// 
			this.pnlType.Controls.Add(this.cbPaymentType);
			this.pnlType.Controls.Add(this.btnAdd);
			this.pnlType.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlType.Location = new System.Drawing.Point(0, 94);
			this.pnlType.Name = "pnlType";
			this.pnlType.Size = new System.Drawing.Size(240, 26);
			// 
			// cbPaymentType
			// 
			this.cbPaymentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPaymentType.Location = new System.Drawing.Point(2, 2);
			this.cbPaymentType.Name = "cbPaymentType";
			this.cbPaymentType.Size = new System.Drawing.Size(170, 22);
			this.cbPaymentType.TabIndex = 0;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(176, 2);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(62, 22);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "Ekle";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// lvPayments
			// 
			this.lvPayments.Columns.Add(this.chType);
			this.lvPayments.Columns.Add(this.chAmount);
			this.lvPayments.Columns.Add(this.chDate);
			this.lvPayments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvPayments.FullRowSelect = true;
			this.lvPayments.Location = new System.Drawing.Point(0, 120);
			this.lvPayments.Name = "lvPayments";
			this.lvPayments.Size = new System.Drawing.Size(240, 148);
			this.lvPayments.TabIndex = 2;
			this.lvPayments.View = System.Windows.Forms.View.Details;
			this.lvPayments.ItemActivate += new System.EventHandler(this.lvPayments_ItemActivate);
			// 
			// chType
			// 
			this.chType.Text = "Tip";
			this.chType.Width = 95;
			// 
			// chAmount
			// 
			this.chAmount.Text = "Tutar";
			this.chAmount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.chAmount.Width = 65;
			// 
			// chDate
			// 
			this.chDate.Text = "Vade";
			this.chDate.Width = 70;
			// 
			// frmPaymentGrid
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.lvPayments);
			this.Controls.Add(this.pnlType);
			this.Controls.Add(this.pnlInfo);
			this.Menu = this.mainMenu1;
			this.Name = "frmPaymentGrid";
			this.Text = "Tahsilat";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPaymentGrid_Closing);
			this.VisibleChanged += new System.EventHandler(this.frmPaymentGrid_VisibleChanged);
			this.pnlInfo.ResumeLayout(false);
			this.pnlType.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <param name="balance">the customer's balance before this payment</param>
		/// <param name="orderNet">the net total of the visit's order, 0 without one</param>
		/// <param name="printVat">whether the receipt prints the VAT line (no order in the visit)</param>
		public frmPaymentGrid(clsDB DB, clsCustomer customer, double balance, double orderNet, bool printVat)
		{
			InitializeComponent();
			// Must run after InitializeComponent, since it sets texts on the controls that call
			// creates.
			internationalize();

			this.DB = DB;
			this.customer = customer;
			lblCustomer.Text = customer.getCodeAndName();

			// The table lives as long as the form, so lines survive closing and reopening the
			// grid; its column names are the keys that editLine, refreshValues and
			// DoPaymentAfterInvoice write and read.
			dtPaymentDetails = new DataTable("PaymentDetails");
			dtPaymentDetails.Columns.Add("Amount", typeof(double));
			dtPaymentDetails.Columns.Add("EffectBalance", typeof(int));
			dtPaymentDetails.Columns.Add("PaymentTypeId", typeof(int));
			dtPaymentDetails.Columns.Add("PaymentSubTypeId", typeof(int));
			dtPaymentDetails.Columns.Add("PaymentDate", typeof(DateTime));
			dtPaymentDetails.Columns.Add("WasOpen", typeof(int));
			dtPaymentDetails.Columns.Add("DocumentSerialNo", typeof(string));
			dtPaymentDetails.Columns.Add("OwnerName", typeof(string));
			dtPaymentDetails.Columns.Add("BankName", typeof(string));
			dtPaymentDetails.Columns.Add("NumberOfInstallments", typeof(int));
			dtPaymentDetails.Columns.Add("PaymentTypeName", typeof(string));

			// ValueMember ID is what miAdd_Click passes to editLine as the payment type id.
			dtPaymentTypes = DB.getPaymentTypesTable();
			cbPaymentType.DisplayMember = "Name";
			cbPaymentType.ValueMember = "ID";
			cbPaymentType.DataSource = dtPaymentTypes;

			paymentRiskLimit = customer.RiskLimit;
			// Taking a payment into the balance at once is for hot sales; otherwise the lines are
			// saved with the visit (frmCustList lowers the balance then).
			miTakePayment.Enabled = Settings.HotSell;
			// Runs last because it calls refreshValues, which needs the table, the risk limit and
			// the labels ready.
			SetValues(balance, orderNet, printVat);
		}

		private void internationalize()
		{
			this.Text = Resource.Get("frmPaymentGrid.this.text");
			miBack.Text = Resource.Get("frmPaymentGrid.back");
			miOperations.Text = Resource.Get("frmPaymentGrid.operations");
			miAdd.Text = Resource.Get("frmPaymentGrid.add");
			// The menu item and the button share one resource key.
			btnAdd.Text = Resource.Get("frmPaymentGrid.add");
			miEdit.Text = Resource.Get("frmPaymentGrid.edit");
			miTakePayment.Text = Resource.Get("frmPaymentGrid.takepayment");
			miSaveExit.Text = Resource.Get("frmPaymentGrid.saveexit");
			lblBalanceText.Text = Resource.Get("frmPaymentGrid.balance");
			lblOrderText.Text = Resource.Get("frmPaymentGrid.order");
			lblTotalText.Text = Resource.Get("frmPaymentGrid.total");
			lblPaidText.Text = Resource.Get("frmPaymentGrid.paid");
			lblReleasedText.Text = Resource.Get("frmPaymentGrid.released");
			lblRiskLimitText.Text = Resource.Get("frmPaymentGrid.risklimit");
			lblMinPaymentText.Text = Resource.Get("frmPaymentGrid.minpayment");
			lblDocNoText.Text = Resource.Get("frmPaymentGrid.docno");
			chType.Text = Resource.Get("frmPaymentGrid.type");
			chAmount.Text = Resource.Get("frmPaymentGrid.amount");
			chDate.Text = Resource.Get("frmPaymentGrid.date");
		}

		/// <summary>
		/// Takes the balance and the order total of the visit as they are now (the grid is kept
		/// for the whole visit) and the next payment document number.
		/// </summary>
		public void SetValues(double balance, double orderNet, bool printVat)
		{
			this.printVat = printVat;
			paymentBalance = balance;
			paymentOrder = orderNet;

			// The number is the current counter of the same document type and is not advanced
			// here, e.g. prefix "T", counter 15 and postfix "B" give "T15B".
			BeginDocumentPrefix = DB.GetDocumentPrePostFix(2, "Prefix").ToString();
			BeginDocumentPostfix = DB.GetDocumentPrePostFix(2, "Postfix").ToString();
			EndDocumentPrefix = BeginDocumentPrefix;
			EndDocumentPostfix = BeginDocumentPostfix;
			DocumentNo = BeginDocumentPrefix + DB.GetDocumentCurrentNo(2).ToString() + BeginDocumentPostfix;

			refreshValues();
		}

		/// <summary>
		/// Lines the caller has saved (it sets CurrentDialogResult to Cancel then) are not shown
		/// or counted again when the grid is opened anew.
		/// </summary>
		private void frmPaymentGrid_VisibleChanged(object sender, EventArgs e)
		{
			// The first showing is unaffected because the table starts empty; lines added and then
			// left with Geri carry state Retry and so survive the next showing.
			if (Visible && CurrentDialogResult == DialogResult.Cancel && dtPaymentDetails.Rows.Count > 0)
			{
				dtPaymentDetails.Rows.Clear();
				refreshValues();
			}
		}

		/// <summary>
		/// The payment offered after an invoice (frmPaymentAfterInvoice) becomes a line.
		/// </summary>
		public void DoPaymentAfterInvoice(clsPaymentAfterInvoice payment)
		{
			// A null offer adds nothing and leaves the state as it was.
			if (payment == null)
				return;
			// Only these columns are filled; sub type, serial number, owner, bank and installments
			// stay DBNull, which refreshValues tolerates since it reads only Amount,
			// EffectBalance, PaymentTypeName and PaymentDate.
			DataRow row = dtPaymentDetails.NewRow();
			row["Amount"] = payment.Amount;
			row["EffectBalance"] = payment.EffectBalance;
			row["PaymentTypeId"] = payment.PaymentTypeId;
			row["PaymentDate"] = payment.PaymentDate;
			row["WasOpen"] = payment.IsOpened;
			row["PaymentTypeName"] = payment.PaymentTypeName;
			dtPaymentDetails.Rows.Add(row);
			CurrentDialogResult = DialogResult.Retry;
			refreshValues();
		}

		/// <summary>
		/// Paid is the sum of the lines that count toward the balance; the rest follows from it.
		/// </summary>
		private void refreshValues()
		{
			// Rebuilds the list from scratch in table order, so ListView index i always matches
			// table row i, which miEdit_Click depends on.
			paymentPaid = 0;
			lvPayments.Items.Clear();
			for (int i = 0; i < dtPaymentDetails.Rows.Count; i++)
			{
				DataRow row = dtPaymentDetails.Rows[i];
				// Lines whose type has an EffectBalance other than 1 are listed but not added to
				// Paid.
				if (Convert.ToInt32(row["EffectBalance"]) == 1)
					paymentPaid += (double)row["Amount"];

				ListViewItem item = new ListViewItem(row["PaymentTypeName"].ToString());
				item.SubItems.Add(((double)row["Amount"]).ToString("N"));
				item.SubItems.Add(row["PaymentDate"] == DBNull.Value ? "" : ((DateTime)row["PaymentDate"]).ToShortDateString());
				lvPayments.Items.Add(item);
			}
			// E.g. balance 800, order 400 and risk limit 1000 give a total of 1200 and a minimum
			// of 200; with a counting line of 150 and a non-counting line of 300, paid is 150 and
			// released is 1050. At or under the limit the minimum is 0, never negative.
			paymentTotal = paymentBalance + paymentOrder;
			paymentReleased = paymentTotal - paymentPaid;
			paymentMinPayment = paymentTotal > paymentRiskLimit ? paymentTotal - paymentRiskLimit : 0;

			lblBalance.Text = paymentBalance.ToString("N");
			lblOrder.Text = paymentOrder.ToString("N");
			lblTotal.Text = paymentTotal.ToString("N");
			lblPaid.Text = paymentPaid.ToString("N");
			lblReleased.Text = paymentReleased.ToString("N");
			lblRiskLimit.Text = paymentRiskLimit.ToString("N");
			lblMinPayment.Text = paymentMinPayment.ToString("N");
			lblDocNo.Text = DocumentNo;
		}

		/// <summary>
		/// Opens frmPaymentEdit on a line of the given type. A new line (row null) is added on OK;
		/// an existing one is changed on OK and removed on Abort.
		/// </summary>
		private void editLine(DataRow row, int paymentTypeId)
		{
			// If the id matches no type, the method returns without opening the edit form or
			// refreshing.
			DataRow[] types = dtPaymentTypes.Select("ID = " + paymentTypeId);
			if (types.Length == 0)
				return;
			DataRow type = types[0];
			// A missing IsOpen counts as 0; the value is copied into WasOpen when the line is
			// written.
			int isOpen = type["IsOpen"] == DBNull.Value ? 0 : Convert.ToInt32(type["IsOpen"]);

			frmPaymentEdit editForm = new frmPaymentEdit();
			try
			{
				editForm.lblPaymentType.Text = type["Name"].ToString();

				DataTable subTypes = DB.getPaymentSubTypesTable(paymentTypeId);
				editForm.cbSubType.DisplayMember = "Name";
				editForm.cbSubType.ValueMember = "ID";
				editForm.cbSubType.DataSource = subTypes;
				// Sub type and installment fields appear only for types that have sub types.
				editForm.pnlSubType.Visible = subTypes.Rows.Count > 0;
				editForm.pnlInstallments.Visible = subTypes.Rows.Count > 0;

				// Delete is offered only for an existing line, which is why Abort is acted on only
				// when row is set.
				editForm.btnDelete.Visible = row != null;

				if (row == null)
				{
					editForm.txtAmount.Text = "";
					editForm.txtNo.Text = "";
					editForm.dateTimePicker.Value = DateTime.Today;
				}
				else
				{
					// Written with the invariant culture, so the text box gets a dot as decimal
					// separator.
					editForm.txtAmount.Text = ((double)row["Amount"]).ToString(System.Globalization.CultureInfo.InvariantCulture);
					editForm.txtNo.Text = row["DocumentSerialNo"].ToString();
					editForm.txtOwner.Text = row["OwnerName"].ToString();
					editForm.txtBank.Text = row["BankName"].ToString();
					if (row["PaymentDate"] != DBNull.Value)
						editForm.dateTimePicker.Value = (DateTime)row["PaymentDate"];
					if (row["PaymentSubTypeId"] != DBNull.Value && subTypes.Rows.Count > 0)
						editForm.cbSubType.SelectedValue = row["PaymentSubTypeId"];
					if (row["NumberOfInstallments"] != DBNull.Value)
						editForm.nudNumberInstallments.Value = Convert.ToDecimal(row["NumberOfInstallments"]);
				}

				// Any other result, such as Cancel, leaves the table unchanged but still
				// refreshes.
				DialogResult result = Common.ShowDialog(editForm);
				if (result == DialogResult.Abort && row != null)
				{
					dtPaymentDetails.Rows.Remove(row);
					CurrentDialogResult = DialogResult.Retry;
				}
				else if (result == DialogResult.OK)
				{
					double amount = 0;
					try
					{
						// A trailing dot is completed before parsing, e.g. "12." becomes "12.0". A
						// parse error leaves amount at 0, which is then refused like a zero or
						// negative entry.
						amount = Common.ParseDouble(editForm.txtAmount.Text.EndsWith(".") ? editForm.txtAmount.Text + "0" : editForm.txtAmount.Text);
					}
					catch
					{
					}
					if (amount <= 0)
					{
						MessageBox.Show(Resource.Get("frmPaymentGrid.enteramount"));
						// Returning here skips refreshValues and leaves an edited line as it was,
						// since no field has been written yet; the finally block still disposes
						// the form.
						return;
					}

					// A new row stays detached until the check below, so the table never holds a
					// half-filled line.
					if (row == null)
						row = dtPaymentDetails.NewRow();
					row["Amount"] = amount;
					row["PaymentTypeId"] = paymentTypeId;
					row["PaymentTypeName"] = type["Name"].ToString();
					row["WasOpen"] = isOpen;
					// A missing EffectBalance on the type counts as 0, so such a line is not
					// counted in Paid.
					row["EffectBalance"] = type["EffectBalance"] == DBNull.Value ? 0 : Convert.ToInt32(type["EffectBalance"]);
					row["PaymentDate"] = editForm.dateTimePicker.Value;
					// Without sub types the column is stored as DBNull rather than a combo value.
					row["PaymentSubTypeId"] = (subTypes.Rows.Count > 0 && editForm.cbSubType.SelectedValue != null) ? editForm.cbSubType.SelectedValue : DBNull.Value;
					row["NumberOfInstallments"] = (int)editForm.nudNumberInstallments.Value;
					row["DocumentSerialNo"] = editForm.txtNo.Text;
					row["OwnerName"] = editForm.txtOwner.Text;
					row["BankName"] = editForm.txtBank.Text;
					// An edited row is already in the table and keeps its place, so the list order
					// stays stable.
					if (row.RowState == DataRowState.Detached)
						dtPaymentDetails.Rows.Add(row);
					CurrentDialogResult = DialogResult.Retry;
				}
			}
			finally
			{
				editForm.Dispose();
			}
			// Reached on every path except the amount refusal and an unknown type.
			refreshValues();
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			miAdd_Click(sender, e);
		}

		private void miAdd_Click(object sender, EventArgs e)
		{
			// Guards against the case where no type is selected in the combo.
			if (cbPaymentType.SelectedValue == null)
			{
				MessageBox.Show(Resource.Get("frmPaymentGrid.selecttype"));
				return;
			}
			editLine(null, Convert.ToInt32(cbPaymentType.SelectedValue));
		}

		private void miEdit_Click(object sender, EventArgs e)
		{
			if (lvPayments.SelectedIndices.Count == 0)
			{
				MessageBox.Show(Resource.Get("frmPaymentGrid.selectline"));
				return;
			}
			// Only the first selected line is edited, and it keeps its stored type, which the edit
			// form cannot change.
			DataRow row = dtPaymentDetails.Rows[lvPayments.SelectedIndices[0]];
			editLine(row, (int)row["PaymentTypeId"]);
		}

		private void lvPayments_ItemActivate(object sender, EventArgs e)
		{
			miEdit_Click(sender, e);
		}

		/// <summary>
		/// "Ödeme Al": the payment is taken (the caller lowers the balance now) and the form
		/// closes with OK.
		/// </summary>
		private void miTakePayment_Click(object sender, EventArgs e)
		{
			// An empty grid cannot be taken into the balance.
			if (dtPaymentDetails.Rows.Count == 0)
			{
				MessageBox.Show(Resource.Get("frmPaymentGrid.nopayment"));
				return;
			}
			HasPayment = true;
			CurrentDialogResult = DialogResult.OK;
			// Setting DialogResult closes the modal form; Closing then returns at once because the
			// result is not Cancel.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// "Kaydet ve Çık": the caller saves the visit and the payment now (Yes).
		/// </summary>
		private void miSaveExit_Click(object sender, EventArgs e)
		{
			// An empty grid cannot be saved either.
			if (dtPaymentDetails.Rows.Count == 0)
			{
				MessageBox.Show(Resource.Get("frmPaymentGrid.nopayment"));
				return;
			}
			CurrentDialogResult = DialogResult.Yes;
			DialogResult = DialogResult.Yes;
		}

		private void miBack_Click(object sender, EventArgs e)
		{
			// Closing turns this Cancel into Retry when lines are still waiting to be saved.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Leaving the grid (Geri or the close box): lines not saved yet (or taken into the
		/// balance but not saved) stay for the end of the visit (Retry); otherwise nothing is
		/// left to save (Cancel).
		/// </summary>
		private void frmPaymentGrid_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// OK and Yes results pass through unchanged.
			if (DialogResult != DialogResult.Cancel)
				return;
			// With an empty table, or with lines whose state is OK or Cancel, the result stays
			// Cancel.
			if (dtPaymentDetails.Rows.Count > 0 && (CurrentDialogResult == DialogResult.Retry || CurrentDialogResult == DialogResult.Abort))
				DialogResult = DialogResult.Retry;
		}
	}
}
