/*
 * Shows a borderless end-of-order dialog where the user chooses to send, save or discard the order
 * through three radio buttons, with send checked by default. Either constructor first builds the
 * designer layout. Only when Settings.OrderState is Unmarked does it then replace the texts with
 * resource strings for invoices or for dispatches. The dispatch variant also hides the save
 * choice. OK closes with Retry or OK depending on two settings, Cancel closes with Cancel, and the
 * caller reads the public radio buttons to learn which action was chosen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Media;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Summary description for frmEndOrder.
	/// </summary>
	public class frmEndOrder : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.Label lblSend, lblSave;
		/// <summary>
		/// The radio buttons are public so that the caller can check which one is selected after
		/// the dialog returns.
		/// </summary>
		public System.Windows.Forms.RadioButton rdSend;
		public System.Windows.Forms.RadioButton rdSave, rdDiscard;
		private System.Windows.Forms.MenuItem miOK;
		public System.Windows.Forms.Label lblDiscard;
		public System.Windows.Forms.Label label1;
		private System.Windows.Forms.MenuItem miCancel;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);

			// The log line is written after the base disposal has finished.
			Common.Log("frmEndOrder disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.rdSend = new System.Windows.Forms.RadioButton();
			this.rdSave = new System.Windows.Forms.RadioButton();
			this.rdDiscard = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.lblSend = new System.Windows.Forms.Label();
			this.lblSave = new System.Windows.Forms.Label();
			this.lblDiscard = new System.Windows.Forms.Label();
			this.SuspendLayout();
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
			// rdSend
			// 
			this.rdSend.Checked = true;
			this.rdSend.Dock = System.Windows.Forms.DockStyle.Top;
			this.rdSend.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.rdSend.Location = new System.Drawing.Point(0, 39);
			this.rdSend.Name = "rdSend";
			this.rdSend.Size = new System.Drawing.Size(240, 20);
			this.rdSend.TabIndex = 0;
			this.rdSend.TabStop = false;
			this.rdSend.Text = "Siparişi Gönder";
			// 
			// rdSave
			// 
			this.rdSave.Dock = System.Windows.Forms.DockStyle.Top;
			this.rdSave.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.rdSave.Location = new System.Drawing.Point(0, 89);
			this.rdSave.Name = "rdSave";
			this.rdSave.Size = new System.Drawing.Size(240, 20);
			this.rdSave.TabIndex = 1;
			this.rdSave.TabStop = false;
			this.rdSave.Text = "Siparişi Sakla";
			// 
			// rdDiscard
			// 
			this.rdDiscard.Dock = System.Windows.Forms.DockStyle.Top;
			this.rdDiscard.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.rdDiscard.Location = new System.Drawing.Point(0, 139);
			this.rdDiscard.Name = "rdDiscard";
			this.rdDiscard.Size = new System.Drawing.Size(240, 20);
			this.rdDiscard.TabIndex = 2;
			this.rdDiscard.TabStop = false;
			this.rdDiscard.Text = "Siparişi Sil";
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.SystemColors.MenuText;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(240, 39);
			this.label1.Text = "Sipariş Sonu";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblSend
			// 
			this.lblSend.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSend.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.lblSend.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(50)));
			this.lblSend.Location = new System.Drawing.Point(0, 59);
			this.lblSend.Name = "lblSend";
			this.lblSend.Size = new System.Drawing.Size(240, 30);
			this.lblSend.Text = "Eşlemede aktarılsın. Aktarımdan sonra değiştirmeyeceğim.";
			// 
			// lblSave
			// 
			this.lblSave.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSave.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.lblSave.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(50)));
			this.lblSave.Location = new System.Drawing.Point(0, 109);
			this.lblSave.Name = "lblSave";
			this.lblSave.Size = new System.Drawing.Size(240, 30);
			this.lblSave.Text = "Eşlemede aktarılmasın. Henüz tamamlamadım.";
			// 
			// lblDiscard
			// 
			this.lblDiscard.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDiscard.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
			this.lblDiscard.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(50)), ((System.Byte)(50)));
			this.lblDiscard.Location = new System.Drawing.Point(0, 159);
			this.lblDiscard.Name = "lblDiscard";
			this.lblDiscard.Size = new System.Drawing.Size(240, 30);
			this.lblDiscard.Text = "Siparişi iptal ettim. Girdiğim bilgileri sil.";
			// 
			// frmEndOrder
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lblDiscard);
			this.Controls.Add(this.rdDiscard);
			this.Controls.Add(this.lblSave);
			this.Controls.Add(this.rdSave);
			this.Controls.Add(this.lblSend);
			this.Controls.Add(this.rdSend);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Menu = this.mainMenu;
			this.Name = "frmEndOrder";
			this.Text = "Focus";
			this.ResumeLayout(false);
		}
		#endregion

		public frmEndOrder()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// In any other order state, the Turkish order texts set by the designer stay in place.
			if(Settings.OrderState == (int)Constants.OrderState.Unmarked)
			{
				rdSend.Text			= Resource.Get("frmEndOrder.sendinvoice");
				rdSave.Text			= Resource.Get("frmEndOrder.saveinvoice");
				rdDiscard.Text		= Resource.Get("frmEndOrder.discardinvoice");
				label1.Text			= Resource.Get("frmEndOrder.endinvoice");
				lblDiscard.Text		= Resource.Get("frmEndOrder.deleteinvoiceinfo");
			}
		}

		/// <summary>
		/// Choosing this overload selects the dispatch wording, whatever the argument is.
		/// </summary>
		public frmEndOrder(bool dispatch)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			if(Settings.OrderState == (int)Constants.OrderState.Unmarked)
			{
				rdSend.Text			= Resource.Get("frmEndOrder.senddispatch");
				rdSave.Text			= Resource.Get("frmEndOrder.savedispatch");
				rdDiscard.Text		= Resource.Get("frmEndOrder.discarddispatch");
				label1.Text			= Resource.Get("frmEndOrder.enddispatch");
				lblDiscard.Text		= Resource.Get("frmEndOrder.deletedispatchinfo");
				// A dispatch in the Unmarked state can only be sent or discarded, so the save
				// option and its description are disabled and hidden.
				rdSave.Enabled		= false;
				lblSave.Visible		= false;
				rdSave.Visible		= false;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// Retry tells the caller that another order may follow, which happens only when
			// multiple orders are on and hot sell is off; otherwise the result is OK.
			if(Settings.MultipleOrder && !Settings.HotSell)
				this.DialogResult = DialogResult.Retry;
			else
				this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
