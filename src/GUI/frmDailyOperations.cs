/*
 * Lets the salesman open the day and reach the day's km entry, stock slips and day close, showing
 * what has been done so far. The constructor wires the handlers kept in the other partial files,
 * loads the day's record with DB.GetDailyOperation and then draws the state, since ShowState reads
 * only the static DailyOperations flags. Each action changes those flags or the record and calls
 * ShowState again, which also sets the buttons: opening only while the day is closed, every other
 * action only while it is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Daily operations of the van sale (HotSell): open the day, enter the vehicle km, print the
	/// van stock slip and the transferred stock slip, close the day with the end-of-day reports.
	/// DailyOperations.CanTakeInvoice checks what this form records in tblDailyOperations.
	/// VanStockId is the tblVanStock row of the stock slip, numbered by ReportPrinting.
	/// </summary>
	public partial class frmDailyOperations : System.Windows.Forms.Form
	{
		public int VanStockId = 0;

		private clsDB DB;

		private System.Windows.Forms.Panel pnlOperations;
		private System.Windows.Forms.Label lblState;
		private System.Windows.Forms.Button btnOpenDay;
		private System.Windows.Forms.Button btnVehicleMeter;
		private System.Windows.Forms.Button btnStockSlip;
		private System.Windows.Forms.Button btnTransferSlip;
		private System.Windows.Forms.Button btnCloseDay;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.ComponentModel.IContainer components;

		public frmDailyOperations(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			btnOpenDay.Text = Resource.Get("frmDailyOperations.openday");
			btnVehicleMeter.Text = Resource.Get("frmDailyOperations.vehiclemeter");
			btnStockSlip.Text = Resource.Get("frmDailyOperations.stockslip");
			btnTransferSlip.Text = Resource.Get("frmDailyOperations.transferslip");
			btnCloseDay.Text = Resource.Get("frmDailyOperations.closeday");
			miBack.Text = Resource.Get("general.menu.back");

			// Both are partial methods: if no part implements one, its call does nothing and that
			// button gets no Click handler.
			InitializeVehicleMeter();
			InitializeSlips();
			// Loads the day's state before ShowState reads it.
			DB.GetDailyOperation();
			ShowState();
		}

		/// <summary>Wires the km entry (frmDailyOperations.Vehicle.cs).</summary>
		partial void InitializeVehicleMeter();

		/// <summary>Wires the stock slips and the day's close (frmDailyOperations.Printing.cs).</summary>
		partial void InitializeSlips();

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
			Common.Log("frmDailyOperations disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlOperations = new System.Windows.Forms.Panel();
			this.lblState = new System.Windows.Forms.Label();
			this.btnOpenDay = new System.Windows.Forms.Button();
			this.btnVehicleMeter = new System.Windows.Forms.Button();
			this.btnStockSlip = new System.Windows.Forms.Button();
			this.btnTransferSlip = new System.Windows.Forms.Button();
			this.btnCloseDay = new System.Windows.Forms.Button();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.pnlOperations.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblState
			// 
			this.lblState.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.lblState.Location = new System.Drawing.Point(4, 4);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(216, 80);
			// 
			// btnOpenDay
			// 
			this.btnOpenDay.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.btnOpenDay.Location = new System.Drawing.Point(4, 90);
			this.btnOpenDay.Name = "btnOpenDay";
			this.btnOpenDay.Size = new System.Drawing.Size(216, 26);
			this.btnOpenDay.TabIndex = 0;
			this.btnOpenDay.Text = "Gün Aç";
			this.btnOpenDay.Click += new System.EventHandler(this.btnOpenDay_Click);
			// 
			// btnVehicleMeter
			// 
			this.btnVehicleMeter.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.btnVehicleMeter.Location = new System.Drawing.Point(4, 120);
			this.btnVehicleMeter.Name = "btnVehicleMeter";
			this.btnVehicleMeter.Size = new System.Drawing.Size(216, 26);
			this.btnVehicleMeter.TabIndex = 1;
			this.btnVehicleMeter.Text = "Kilometre Girişi";
			// 
			// btnStockSlip
			// 
			this.btnStockSlip.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.btnStockSlip.Location = new System.Drawing.Point(4, 150);
			this.btnStockSlip.Name = "btnStockSlip";
			this.btnStockSlip.Size = new System.Drawing.Size(216, 26);
			this.btnStockSlip.TabIndex = 2;
			this.btnStockSlip.Text = "Stok İrsaliyesi";
			// 
			// btnTransferSlip
			// 
			this.btnTransferSlip.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.btnTransferSlip.Location = new System.Drawing.Point(4, 180);
			this.btnTransferSlip.Name = "btnTransferSlip";
			this.btnTransferSlip.Size = new System.Drawing.Size(216, 26);
			this.btnTransferSlip.TabIndex = 3;
			this.btnTransferSlip.Text = "Devir Stok";
			// 
			// btnCloseDay
			// 
			this.btnCloseDay.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.btnCloseDay.Location = new System.Drawing.Point(4, 210);
			this.btnCloseDay.Name = "btnCloseDay";
			this.btnCloseDay.Size = new System.Drawing.Size(216, 26);
			this.btnCloseDay.TabIndex = 4;
			this.btnCloseDay.Text = "Gün Kapat";
			// 
			// pnlOperations
			// 
			this.pnlOperations.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlOperations.Controls.Add(this.btnCloseDay);
			this.pnlOperations.Controls.Add(this.btnTransferSlip);
			this.pnlOperations.Controls.Add(this.btnStockSlip);
			this.pnlOperations.Controls.Add(this.btnVehicleMeter);
			this.pnlOperations.Controls.Add(this.btnOpenDay);
			this.pnlOperations.Controls.Add(this.lblState);
			this.pnlOperations.Location = new System.Drawing.Point(8, 8);
			this.pnlOperations.Name = "pnlOperations";
			this.pnlOperations.Size = new System.Drawing.Size(224, 244);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miBack);
			// 
			// miBack
			// 
			this.miBack.Text = "Geri";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// frmDailyOperations
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlOperations);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmDailyOperations";
			this.Text = "Focus";
			this.pnlOperations.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void ShowState()
		{
			// Four lines: the open text with the opened date, or the closed text, then km, stock
			// slip and transfer slip, each followed by + when done and - when not.
			string state = (DailyOperations.IsDayOpened ? Resource.Get("frmDailyOperations.dayisopen") + " " + DailyOperations.LastOpenedDate.ToShortDateString() : Resource.Get("frmDailyOperations.dayisclosed")) + "\r\n";
			state += Resource.Get("frmDailyOperations.vehiclemeter") + ": " + (DailyOperations.VehicleMeterEntered ? "+" : "-") + "\r\n";
			state += Resource.Get("frmDailyOperations.stockslip") + ": " + (DailyOperations.DailyStockPrinted ? "+" : "-") + "\r\n";
			state += Resource.Get("frmDailyOperations.transferslip") + ": " + (DailyOperations.TransferredStockPrinted ? "+" : "-");
			lblState.Text = state;
			btnOpenDay.Enabled = !DailyOperations.IsDayOpened;
			btnVehicleMeter.Enabled = DailyOperations.IsDayOpened;
			btnStockSlip.Enabled = DailyOperations.IsDayOpened;
			btnTransferSlip.Enabled = DailyOperations.IsDayOpened;
			btnCloseDay.Enabled = DailyOperations.IsDayOpened;
		}

		private void btnOpenDay_Click(object sender, System.EventArgs e)
		{
			// Any answer but Yes leaves the day as it is.
			if (MessageBox.Show(Resource.Get("frmMain.openday") + " " + DateTime.Today.ToShortDateString(), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
			{
				return;
			}
			// AddDailyOperation refuses a second day on the same date.
			if (!DB.AddDailyOperation())
			{
				MessageBox.Show(Resource.Get("frmMain.daywasopenbefore"));
			}
			// Redrawn after a successful open and after a refusal alike.
			ShowState();
		}

		private void miBack_Click(object sender, System.EventArgs e)
		{
			// Back always ends with OK, whatever was done on the form.
			this.DialogResult = DialogResult.OK;
		}
	}
}
