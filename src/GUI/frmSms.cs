/*
 * Sends a summary of a visit's order and payment totals by SMS together with a random four-digit
 * approval code. The dialog closes with OK only when the same code is typed back. The constructor
 * fills the phone list and builds the text. LoadOrderData and LoadPaymentData then set the figures
 * and rebuild the text, so they belong before the dialog is shown. btnSend makes the web service
 * call and records the code only if the call returns without error; miOK compares the typed code
 * with it. Sending again replaces the code, so only the latest code is accepted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.EtargetWebService;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// SMS approval: the order and payment figures of the visit go by SMS (the SendSMS operation
	/// of the web service at Settings.WebServiceAddress) to the customer's phone chosen from
	/// phones, with an approval code. The customer tells the code back; OK only when the code
	/// typed matches the one sent.
	/// </summary>
	public class frmSms : System.Windows.Forms.Form
	{
		private clsVisit visit;
		private clsCustomer customer;
		private bool sendOrder;
		private bool sendPayment;
		private decimal orderGrand;
		private decimal orderCost;
		private decimal orderVat;
		private double paymentAmount;
		/// <summary>
		/// -1 means no message has gone out yet. miOK rejects every entry while this value is
		/// negative, and real codes are never below 1000.
		/// </summary>
		private int sentCode = -1;

		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.ComboBox cbPhone;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Label lblCode;
		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// phones: the customer's numbers (DB.getPhoneNumberCustomer). sendOrder / sendPayment:
		/// the order and the payment figures go into the message.
		/// </summary>
		public frmSms(DataTable phones, clsVisit visit, clsDB DB, clsCustomer customer, bool sendOrder, bool sendPayment)
		{
			this.visit = visit;
			this.customer = customer;
			this.sendOrder = sendOrder;
			this.sendPayment = sendPayment;
			InitializeComponent();
			lblPhone.Text = Resource.Get("frmSms.phone");
			lblCode.Text = Resource.Get("frmSms.code");
			btnSend.Text = Resource.Get("frmSms.send");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");
			foreach (DataRow row in phones.Rows)
				cbPhone.Items.Add(row[0].ToString().Trim());
			if (cbPhone.Items.Count > 0)
				cbPhone.SelectedIndex = 0;
			lblText.Text = MessageText();
		}

		/// <summary>
		/// grand: the order grid's grand total, set only when it is kept apart; 0 means cost + VAT
		/// (the rule of the order grid's totals).
		/// </summary>
		public void LoadOrderData(decimal grand, decimal cost, decimal vat)
		{
			// Example: grand 0, cost 100 and VAT 18 give 118; grand 120 is kept as 120 even though
			// cost plus VAT is 118.
			orderGrand = grand > 0 ? grand : cost + vat;
			orderCost = cost;
			orderVat = vat;
			lblText.Text = MessageText();
		}

		public void LoadPaymentData(double amount)
		{
			paymentAmount = amount;
			lblText.Text = MessageText();
		}

		private string MessageText()
		{
			string text = customer.Name;
			if (sendOrder)
				text += " " + Resource.Get("frmSms.order") + ": " + orderCost.ToString("N2") + " + " + Resource.Get("frmSms.vat") + " " + orderVat.ToString("N2") + " = " + orderGrand.ToString("N2");
			if (sendPayment)
				text += " " + Resource.Get("frmSms.payment") + ": " + paymentAmount.ToString("N2");
			return text;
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
			Common.Log("frmSms disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblPhone = new System.Windows.Forms.Label();
			this.cbPhone = new System.Windows.Forms.ComboBox();
			this.lblText = new System.Windows.Forms.Label();
			this.btnSend = new System.Windows.Forms.Button();
			this.lblCode = new System.Windows.Forms.Label();
			this.txtCode = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(3, 6);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(60, 20);
			this.lblPhone.Text = "Telefon";
			// 
			// cbPhone
			// 
			this.cbPhone.Location = new System.Drawing.Point(66, 4);
			this.cbPhone.Name = "cbPhone";
			this.cbPhone.Size = new System.Drawing.Size(171, 21);
			this.cbPhone.TabIndex = 0;
			// 
			// lblText
			// 
			this.lblText.BackColor = System.Drawing.SystemColors.Info;
			this.lblText.Location = new System.Drawing.Point(3, 30);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(234, 90);
			// 
			// btnSend
			// 
			this.btnSend.Location = new System.Drawing.Point(3, 126);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(234, 24);
			this.btnSend.TabIndex = 1;
			this.btnSend.Text = "SMS Gönder";
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// lblCode
			// 
			this.lblCode.Location = new System.Drawing.Point(3, 160);
			this.lblCode.Name = "lblCode";
			this.lblCode.Size = new System.Drawing.Size(90, 20);
			this.lblCode.Text = "Onay Kodu";
			// 
			// txtCode
			// 
			this.txtCode.Location = new System.Drawing.Point(96, 158);
			this.txtCode.Name = "txtCode";
			this.txtCode.Size = new System.Drawing.Size(141, 21);
			this.txtCode.TabIndex = 2;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			// 
			// miCancel
			// 
			this.miCancel.Text = "İptal";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miOK
			// 
			this.miOK.Text = "Tamam";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// frmSms
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.txtCode);
			this.Controls.Add(this.lblCode);
			this.Controls.Add(this.btnSend);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.cbPhone);
			this.Controls.Add(this.lblPhone);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmSms";
			this.Text = "SMS Onay";
			this.ResumeLayout(false);
		}
		#endregion

		private void btnSend_Click(object sender, System.EventArgs e)
		{
			if (cbPhone.Text.Trim() == "")
				return;
			// The upper bound of Next is exclusive, so the code is always four digits, from 1000
			// to 9999.
			int code = new Random().Next(1000, 10000);
			Common.PushCursor(Cursors.WaitCursor);
			try
			{
				EtargetService service = new EtargetService();
				service.Url = Settings.WebServiceAddress;
				service.UserHeaderValue = new UserHeader();
				service.UserHeaderValue.Username = Settings.WebServiceUsername;
				service.UserHeaderValue.Password = Settings.WebServicePassword;
				// The code is passed both as its own argument and inside the text, after the
				// summary built from the current figures.
				service.SendSMS(cbPhone.Text.Trim(), code, MessageText() + " " + Resource.Get("frmSms.approvalcode") + ": " + code);
				// sentCode is stored only after SendSMS returns. If the call throws, sentCode
				// keeps its earlier value and the not-sent message is shown.
				sentCode = code;
				MessageBox.Show(Resource.Get("frmSms.sent"));
			}
			catch
			{
				MessageBox.Show(Resource.Get("frmSms.notsent"));
			}
			finally
			{
				Common.PopCursor();
			}
			// Focus moves to the code box whether or not the send worked.
			txtCode.Focus();
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// The trimmed text is compared as a string, so extra characters such as a leading zero
			// make the check fail. The check also fails while no code has been sent.
			if (sentCode < 0 || txtCode.Text.Trim() != sentCode.ToString())
			{
				MessageBox.Show(Resource.Get("frmSms.wrongcode"));
				return;
			}
			DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
