/*
 * Shows the invoice number and amount from the given payment object and proposes that amount
 * rounded to Settings.CalculatingRoundDigits. The payment types come from the database and are
 * bound to a drop-down. OK checks the input, then writes the amount and the chosen type's ID,
 * name, IsOpen and EffectBalance into that same object and closes with DialogResult.OK. Cancel, or
 * OK with no payment object, closes with Cancel and leaves the object untouched, so the caller
 * reads the result from the object it passed in.
 */
using System;
using System.Data;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;
using bravaNia.src.DTO;

namespace bravaNia.GUI
{
	/// <summary>
	/// Offered after a sent invoice (Settings.TriggerPaymentAfterInvoice): the invoice's number
	/// and amount, the payment type and the amount to take. OK fills the given
	/// clsPaymentAfterInvoice, which the caller hands to frmPaymentGrid.DoPaymentAfterInvoice.
	/// </summary>
	public class frmPaymentAfterInvoice : Form
	{
		private System.ComponentModel.IContainer components = null;

		private MainMenu mainMenu1;
		private MenuItem miCancel;
		private MenuItem miOK;
		private Label lblDocNoText;
		private Label lblDocNo;
		private Label lblInvoiceAmountText;
		private Label lblInvoiceAmount;
		private Label lblPaymentTypeText;
		private ComboBox cbPaymentType;
		private Label lblAmountText;
		private TextBox txtAmount;

		private clsDB DB;
		/// <summary>
		/// Changed in place on OK. It may be null; then the labels stay empty and OK acts like
		/// Cancel.
		/// </summary>
		private clsPaymentAfterInvoice payment;
		/// <summary>
		/// The combo box is bound to this table, and miOK_Click indexes its Rows with the combo's
		/// SelectedIndex.
		/// </summary>
		private DataTable dtPaymentTypes;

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
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.lblDocNoText = new System.Windows.Forms.Label();
			this.lblDocNo = new System.Windows.Forms.Label();
			this.lblInvoiceAmountText = new System.Windows.Forms.Label();
			this.lblInvoiceAmount = new System.Windows.Forms.Label();
			this.lblPaymentTypeText = new System.Windows.Forms.Label();
			this.cbPaymentType = new System.Windows.Forms.ComboBox();
			this.lblAmountText = new System.Windows.Forms.Label();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.miCancel);
			this.mainMenu1.MenuItems.Add(this.miOK);
			// 
			// miCancel
			// 
			this.miCancel.Text = "Vazgeç";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miOK
			// 
			this.miOK.Text = "Tahsil Et";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// lblDocNoText
			// 
			this.lblDocNoText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblDocNoText.Location = new System.Drawing.Point(3, 8);
			this.lblDocNoText.Name = "lblDocNoText";
			this.lblDocNoText.Size = new System.Drawing.Size(90, 20);
			this.lblDocNoText.Text = "Fatura No";
			// 
			// lblDocNo
			// 
			this.lblDocNo.Location = new System.Drawing.Point(96, 8);
			this.lblDocNo.Name = "lblDocNo";
			this.lblDocNo.Size = new System.Drawing.Size(141, 20);
			// 
			// lblInvoiceAmountText
			// 
			this.lblInvoiceAmountText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblInvoiceAmountText.Location = new System.Drawing.Point(3, 33);
			this.lblInvoiceAmountText.Name = "lblInvoiceAmountText";
			this.lblInvoiceAmountText.Size = new System.Drawing.Size(90, 20);
			this.lblInvoiceAmountText.Text = "Fatura Tutarı";
			// 
			// lblInvoiceAmount
			// 
			this.lblInvoiceAmount.Location = new System.Drawing.Point(96, 33);
			this.lblInvoiceAmount.Name = "lblInvoiceAmount";
			this.lblInvoiceAmount.Size = new System.Drawing.Size(141, 20);
			// 
			// lblPaymentTypeText
			// 
			this.lblPaymentTypeText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblPaymentTypeText.Location = new System.Drawing.Point(3, 60);
			this.lblPaymentTypeText.Name = "lblPaymentTypeText";
			this.lblPaymentTypeText.Size = new System.Drawing.Size(90, 20);
			this.lblPaymentTypeText.Text = "Tahsilat Tipi";
			// 
			// cbPaymentType
			// 
			this.cbPaymentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPaymentType.Location = new System.Drawing.Point(96, 58);
			this.cbPaymentType.Name = "cbPaymentType";
			this.cbPaymentType.Size = new System.Drawing.Size(141, 22);
			this.cbPaymentType.TabIndex = 0;
			// 
			// lblAmountText
			// 
			this.lblAmountText.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblAmountText.Location = new System.Drawing.Point(3, 88);
			this.lblAmountText.Name = "lblAmountText";
			this.lblAmountText.Size = new System.Drawing.Size(90, 20);
			this.lblAmountText.Text = "Tutar";
			// 
			// txtAmount
			// 
			this.txtAmount.Location = new System.Drawing.Point(96, 86);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.Size = new System.Drawing.Size(141, 21);
			this.txtAmount.TabIndex = 1;
			// 
			// frmPaymentAfterInvoice
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.txtAmount);
			this.Controls.Add(this.lblAmountText);
			this.Controls.Add(this.cbPaymentType);
			this.Controls.Add(this.lblPaymentTypeText);
			this.Controls.Add(this.lblInvoiceAmount);
			this.Controls.Add(this.lblInvoiceAmountText);
			this.Controls.Add(this.lblDocNo);
			this.Controls.Add(this.lblDocNoText);
			this.Menu = this.mainMenu1;
			this.Name = "frmPaymentAfterInvoice";
			this.Text = "Fatura Tahsilatı";
			this.ResumeLayout(false);

		}
		#endregion

		public frmPaymentAfterInvoice(clsDB DB, clsPaymentAfterInvoice payment)
		{
			InitializeComponent();
			this.Text = Resource.Get("frmPaymentAfterInvoice.this.text");
			miCancel.Text = Resource.Get("frmPaymentAfterInvoice.cancel");
			miOK.Text = Resource.Get("frmPaymentAfterInvoice.ok");
			lblDocNoText.Text = Resource.Get("frmPaymentAfterInvoice.docno");
			lblInvoiceAmountText.Text = Resource.Get("frmPaymentAfterInvoice.invoiceamount");
			lblPaymentTypeText.Text = Resource.Get("frmPaymentAfterInvoice.paymenttype");
			lblAmountText.Text = Resource.Get("frmPaymentAfterInvoice.amount");

			this.DB = DB;
			this.payment = payment;

			dtPaymentTypes = DB.getPaymentTypesTable();
			cbPaymentType.DisplayMember = "Name";
			cbPaymentType.ValueMember = "ID";
			cbPaymentType.DataSource = dtPaymentTypes;

			if (payment != null)
			{
				lblDocNo.Text = payment.DocumentNo;
				lblInvoiceAmount.Text = payment.Amount.ToString("N");
				// The label shows the full amount in "N" format, while the box starts with the
				// rounded value.
				txtAmount.Text = Common.Round(payment.Amount, Settings.CalculatingRoundDigits).ToString();
			}
		}

		private void miCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// The chosen type and the amount go into the payment; a missing type or an amount that
		/// is not above zero keeps the form open.
		/// </summary>
		private void miOK_Click(object sender, EventArgs e)
		{
			if (payment == null)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
			double amount = 0;
			try
			{
				// When parsing throws, amount stays 0, so the check below refuses it.
				amount = Common.ParseDouble(txtAmount.Text);
			}
			catch
			{
			}
			if (cbPaymentType.SelectedIndex < 0 || amount <= 0)
			{
				MessageBox.Show(Resource.Get("frmPaymentGrid.enteramount"));
				return;
			}
			// SelectedIndex maps straight to a row because the combo box shows the table's rows
			// unsorted.
			DataRow type = dtPaymentTypes.Rows[cbPaymentType.SelectedIndex];
			payment.Amount = amount;
			payment.PaymentTypeId = Convert.ToInt32(type["ID"]);
			payment.PaymentTypeName = type["Name"].ToString();
			// A null IsOpen or EffectBalance is stored as 0.
			payment.IsOpened = type["IsOpen"] == DBNull.Value ? 0 : Convert.ToInt32(type["IsOpen"]);
			payment.EffectBalance = type["EffectBalance"] == DBNull.Value ? 0 : Convert.ToInt32(type["EffectBalance"]);
			DialogResult = DialogResult.OK;
		}
	}
}
