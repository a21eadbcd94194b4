/*
 * Sends a summary of the visit's order and payment to a mobile signature service and records the
 * customer's signature on the visit. SetValues must come before the form is used, because
 * ShowValues and DataToSign read the customer, order and visit it stores. DataToSign builds one
 * text that is both shown on screen and sent as the data to sign. miSign_Click sends it
 * synchronously for the chosen phone and copies the signature onto the visit on a success status.
 * The form stays open after signing and closes only through the exit menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.MobileSign;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Mobile signature of the visit's documents: the order and payment figures set by SetValues
	/// go to the signature service (MobileSignature at Settings.MobileSignServiceAddress) for the
	/// contact's signing phone. When the customer signs, the visit keeps the signature
	/// (IsSigned, SignedData, SignHashCode, SigningPhone); a visit already saved is updated
	/// at once (DB.updateVisitSigning).
	/// </summary>
	public partial class frmMobileSign : System.Windows.Forms.Form
	{
		private clsDB DB;
		private clsCustomer customer;
		private clsOrderList orderList;
		private clsVisit visit;
		private double paymentAmount;

		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.ComboBox cbPhone;
		private System.Windows.Forms.Label lblText;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miSign;
		private System.ComponentModel.IContainer components;

		public frmMobileSign(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			lblPhone.Text = Resource.Get("frmMobileSign.phone");
			miSign.Text = Resource.Get("frmMobileSign.sign");
			miCancel.Text = Resource.Get("general.menu.exit");
		}

		/// <summary>
		/// The documents to sign: the visit's order (may be null) and the payment taken in the
		/// payment grid (may be null).
		/// </summary>
		public void SetValues(clsCustomer customer, clsOrderList orderList, clsVisit visit, frmPaymentGrid paymentGridForm)
		{
			this.customer = customer;
			this.orderList = orderList;
			this.visit = visit;
			// Without a payment form the amount is 0, and DataToSign then leaves the payment out
			// of the text.
			this.paymentAmount = paymentGridForm == null ? 0 : paymentGridForm.paymentPaid;
			ShowValues();
		}

		private void ShowValues()
		{
			cbPhone.Items.Clear();
			// Only contacts with a signing phone are listed. The combo box also accepts a typed
			// number, which miSign_Click reads through its Text.
			if (customer.Contacts != null)
			{
				foreach (clsCustomer.CustomerContact contact in customer.Contacts)
				{
					if (!String.IsNullOrEmpty(contact.SigningPhone))
						cbPhone.Items.Add(contact.SigningPhone);
				}
			}
			if (cbPhone.Items.Count > 0)
				cbPhone.SelectedIndex = 0;
			lblText.Text = DataToSign();
			lblStatus.Text = visit.IsSigned ? Resource.Get("frmMobileSign.signed") : "";
		}

		private string DataToSign()
		{
			string text = customer.getCodeAndName() + " " + DateTime.Now.ToString("dd.MM.yyyy");
			// The order total is Grandtotal when it is positive, else rCostAfterOverAll plus
			// rVatAfterOverAll. For example, Grandtotal 0, 100 and 18 give 118, written with two
			// decimals.
			if (orderList != null)
				text += " " + Resource.Get("frmMobileSign.order") + ": " + (orderList.Grandtotal > 0 ? orderList.Grandtotal : orderList.rCostAfterOverAll + orderList.rVatAfterOverAll).ToString("N2");
			if (paymentAmount > 0)
				text += " " + Resource.Get("frmMobileSign.payment") + ": " + paymentAmount.ToString("N2");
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
			Common.Log("frmMobileSign disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblPhone = new System.Windows.Forms.Label();
			this.cbPhone = new System.Windows.Forms.ComboBox();
			this.lblText = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miSign = new System.Windows.Forms.MenuItem();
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
			this.lblText.Size = new System.Drawing.Size(234, 120);
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(3, 156);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(234, 40);
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miSign);
			// 
			// miCancel
			// 
			this.miCancel.Text = "Çıkış";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miSign
			// 
			this.miSign.Text = "İmzala";
			this.miSign.Click += new System.EventHandler(this.miSign_Click);
			// 
			// frmMobileSign
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblText);
			this.Controls.Add(this.cbPhone);
			this.Controls.Add(this.lblPhone);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmMobileSign";
			this.Text = "Mobil İmza";
			this.ResumeLayout(false);
		}
		#endregion

		private void miSign_Click(object sender, System.EventArgs e)
		{
			if (cbPhone.Text.Trim() == "")
			{
				MessageBox.Show(Resource.Get("frmMobileSign.nophone"));
				return;
			}
			// The text is rebuilt here so it carries the date of the moment of signing, and the
			// same string goes into both TextToDisplay and DataToSign.
			string data = DataToSign();
			Common.PushCursor(Cursors.WaitCursor);
			try
			{
				MobileSignature service = new MobileSignature();
				service.Url = Settings.MobileSignServiceAddress;
				SignatureRequest request = new SignatureRequest();
				request.User = Settings.MobileSignServiceUser;
				request.Password = Settings.MobileSignServicePass;
				request.MobileNumber = cbPhone.Text.Trim();
				request.TransactionId = visit.UniqueId;
				request.TextToDisplay = data;
				request.DataToSign = data;
				request.DataIsBinary = false;
				request.ContentType = ContentType.Item0;
				request.Async = false;
				request.Timeout = "120";
				request.Form = SignatureForms.Basic;
				SignatureResponse response = service.Sign(request);
				// Any code other than Item0, or no status at all, counts as not signed and leaves
				// the visit unchanged. This return still passes through finally, which restores
				// the cursor.
				if (response.Status == null || response.Status.Code != StatusCode.Item0)
				{
					lblStatus.Text = Resource.Get("frmMobileSign.notsigned") + (response.Status == null ? "" : " " + response.Status.Detail);
					return;
				}
				visit.IsSigned = true;
				visit.SignedData = Convert.ToString(response.Signature);
				// The hash is computed by the service object from the provider name, credentials,
				// phone and signed text of this request.
				visit.SignHashCode = service.CalculateThumbprintOfString(response.ProviderName, request.User, request.Password, request.MobileNumber, data);
				visit.SigningPhone = request.MobileNumber;
				// A visit with ID 0 or less is not yet in the database, so the signing fields then
				// stay on the object only.
				if (visit.ID > 0)
					DB.updateVisitSigning(visit);
				lblStatus.Text = Resource.Get("frmMobileSign.signed");
			}
			catch
			{
				// Any exception in the try block is shown as a connection error, including one
				// raised by the database update.
				lblStatus.Text = Resource.Get("frmMobileSign.connectionerror");
			}
			finally
			{
				Common.PopCursor();
			}
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
