/*
 * Edits this device's printer name and the three output ports, and saves them when OK is chosen.
 * The constructor takes the shared database object, works out the device id, loads the printer
 * stored for that id and copies the current port settings into the text boxes. On OK the trimmed
 * ports are always written, but a printer record is saved only when a name was entered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.src.GUI
{
	/// <summary>
	/// Printer setup: the printer of this device (tblPrinter) and the ports the invoice, payment
	/// and dispatch documents are printed to (permissions 47, 48 and 190).
	/// </summary>
	public class frmSetPrinter : System.Windows.Forms.Form
	{
		private clsDB DB;
		private string deviceId;

		private System.Windows.Forms.Panel pnlPrinter;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblInvoicePort;
		private System.Windows.Forms.TextBox txtInvoicePort;
		private System.Windows.Forms.Label lblPaymentPort;
		private System.Windows.Forms.TextBox txtPaymentPort;
		private System.Windows.Forms.Label lblDispatchPort;
		private System.Windows.Forms.TextBox txtDispatchPort;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmSetPrinter()
		{
			InitializeComponent();
			lblName.Text = Resource.Get("frmSetPrinter.name");
			lblInvoicePort.Text = Resource.Get("frmSetPrinter.invoiceport");
			lblPaymentPort.Text = Resource.Get("frmSetPrinter.paymentport");
			lblDispatchPort.Text = Resource.Get("frmSetPrinter.dispatchport");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			this.DB = clsDB.self;
			try
			{
				// If the device id cannot be read, a fixed id is used instead. Lookups and saves
				// still have a key, but every device that hits this path shares that one id.
				deviceId = DeviceID.GetDeviceID();
			}
			catch
			{
				deviceId = "pocket_pc";
			}
			bravaNia.src.DTO.clsPrinter printer = DB.GetDefinedPrinter(deviceId);
			txtName.Text = printer.Name;
			txtInvoicePort.Text = Settings.InvoicePort;
			txtPaymentPort.Text = Settings.PaymentPort;
			txtDispatchPort.Text = Settings.DispatchPort;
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
			Common.Log("frmSetPrinter disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlPrinter = new System.Windows.Forms.Panel();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblInvoicePort = new System.Windows.Forms.Label();
			this.txtInvoicePort = new System.Windows.Forms.TextBox();
			this.lblPaymentPort = new System.Windows.Forms.Label();
			this.txtPaymentPort = new System.Windows.Forms.TextBox();
			this.lblDispatchPort = new System.Windows.Forms.Label();
			this.txtDispatchPort = new System.Windows.Forms.TextBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlPrinter.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblName.Location = new System.Drawing.Point(6, 6);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(208, 18);
			this.lblName.Text = "Yazıcı";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(6, 24);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(208, 21);
			this.txtName.TabIndex = 0;
			// 
			// lblInvoicePort
			// 
			this.lblInvoicePort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblInvoicePort.Location = new System.Drawing.Point(6, 52);
			this.lblInvoicePort.Name = "lblInvoicePort";
			this.lblInvoicePort.Size = new System.Drawing.Size(208, 18);
			this.lblInvoicePort.Text = "Fatura Portu";
			// 
			// txtInvoicePort
			// 
			this.txtInvoicePort.Location = new System.Drawing.Point(6, 70);
			this.txtInvoicePort.Name = "txtInvoicePort";
			this.txtInvoicePort.Size = new System.Drawing.Size(208, 21);
			this.txtInvoicePort.TabIndex = 1;
			// 
			// lblPaymentPort
			// 
			this.lblPaymentPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblPaymentPort.Location = new System.Drawing.Point(6, 98);
			this.lblPaymentPort.Name = "lblPaymentPort";
			this.lblPaymentPort.Size = new System.Drawing.Size(208, 18);
			this.lblPaymentPort.Text = "Tahsilat Portu";
			// 
			// txtPaymentPort
			// 
			this.txtPaymentPort.Location = new System.Drawing.Point(6, 116);
			this.txtPaymentPort.Name = "txtPaymentPort";
			this.txtPaymentPort.Size = new System.Drawing.Size(208, 21);
			this.txtPaymentPort.TabIndex = 2;
			// 
			// lblDispatchPort
			// 
			this.lblDispatchPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblDispatchPort.Location = new System.Drawing.Point(6, 144);
			this.lblDispatchPort.Name = "lblDispatchPort";
			this.lblDispatchPort.Size = new System.Drawing.Size(208, 18);
			this.lblDispatchPort.Text = "İrsaliye Portu";
			// 
			// txtDispatchPort
			// 
			this.txtDispatchPort.Location = new System.Drawing.Point(6, 162);
			this.txtDispatchPort.Name = "txtDispatchPort";
			this.txtDispatchPort.Size = new System.Drawing.Size(208, 21);
			this.txtDispatchPort.TabIndex = 3;
			// 
			// pnlPrinter
			// 
			this.pnlPrinter.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlPrinter.Controls.Add(this.txtDispatchPort);
			this.pnlPrinter.Controls.Add(this.lblDispatchPort);
			this.pnlPrinter.Controls.Add(this.txtPaymentPort);
			this.pnlPrinter.Controls.Add(this.lblPaymentPort);
			this.pnlPrinter.Controls.Add(this.txtInvoicePort);
			this.pnlPrinter.Controls.Add(this.lblInvoicePort);
			this.pnlPrinter.Controls.Add(this.txtName);
			this.pnlPrinter.Controls.Add(this.lblName);
			this.pnlPrinter.Location = new System.Drawing.Point(8, 12);
			this.pnlPrinter.Name = "pnlPrinter";
			this.pnlPrinter.Size = new System.Drawing.Size(224, 192);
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
			// frmSetPrinter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlPrinter);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmSetPrinter";
			this.Text = "Focus";
			this.pnlPrinter.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void miOK_Click(object sender, System.EventArgs e)
		{
			DB.updatePorts(txtInvoicePort.Text.Trim(), txtPaymentPort.Text.Trim(), txtDispatchPort.Text.Trim());
			if (txtName.Text.Trim().Length > 0)
			{
				// This runs only for a non-blank name, so clearing the name leaves any stored
				// printer record as it is while the ports above still change. The record is given
				// the invoice port, and the fixed values 0, 1 and null.
				DB.SavePrinter(txtName.Text.Trim(), deviceId, 0, txtInvoicePort.Text.Trim(), 1, null);
			}
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
