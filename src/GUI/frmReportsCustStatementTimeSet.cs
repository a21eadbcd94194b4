/*
 * Asks for a start and an end date, then prints or previews one customer's statement for that
 * range. The DB object and the customer id come in through the constructor. Both menu items call
 * PrintStatement, differing only in the print flag they pass to the printer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Account statement of one customer for a chosen date range, previewed or printed on the
	/// payment port.
	/// </summary>
	public class frmReportsCustStatementTimeSet : System.Windows.Forms.Form
	{
		private clsDB DB;
		private int customerId;

		private System.Windows.Forms.Panel pnlDates;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.DateTimePicker dtpEnd;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.Windows.Forms.MenuItem miStatement;
		private System.Windows.Forms.MenuItem miPreview;
		private System.Windows.Forms.MenuItem miPrint;
		private System.ComponentModel.IContainer components;

		public frmReportsCustStatementTimeSet(clsDB DB, int customerId)
		{
			this.DB = DB;
			this.customerId = customerId;
			InitializeComponent();
			lblStart.Text = Resource.Get("frmReportsCustStatementTimeSet.start");
			lblEnd.Text = Resource.Get("frmReportsCustStatementTimeSet.end");
			miBack.Text = Resource.Get("general.menu.back");
			miStatement.Text = Resource.Get("frmReportsCustStatementTimeSet.statement");
			miPreview.Text = Resource.Get("frmReportsCustStatementTimeSet.preview");
			miPrint.Text = Resource.Get("frmReportsCustStatementTimeSet.print");

			// The same default range as the statement of the customer list: the last three months.
			dtpStart.Value = DateTime.Now.Date.AddMonths(-3);
			dtpEnd.Value = DateTime.Now.Date;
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
			Common.Log("frmReportsCustStatementTimeSet disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlDates = new System.Windows.Forms.Panel();
			this.lblStart = new System.Windows.Forms.Label();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.lblEnd = new System.Windows.Forms.Label();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.miStatement = new System.Windows.Forms.MenuItem();
			this.miPreview = new System.Windows.Forms.MenuItem();
			this.miPrint = new System.Windows.Forms.MenuItem();
			this.pnlDates.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblStart
			// 
			this.lblStart.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblStart.Location = new System.Drawing.Point(6, 6);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(208, 18);
			this.lblStart.Text = "Başlangıç";
			// 
			// dtpStart
			// 
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpStart.Location = new System.Drawing.Point(6, 24);
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.Size = new System.Drawing.Size(208, 22);
			this.dtpStart.TabIndex = 0;
			// 
			// lblEnd
			// 
			this.lblEnd.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblEnd.Location = new System.Drawing.Point(6, 52);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(208, 18);
			this.lblEnd.Text = "Bitiş";
			// 
			// dtpEnd
			// 
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpEnd.Location = new System.Drawing.Point(6, 70);
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.Size = new System.Drawing.Size(208, 22);
			this.dtpEnd.TabIndex = 1;
			// 
			// pnlDates
			// 
			this.pnlDates.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlDates.Controls.Add(this.dtpEnd);
			this.pnlDates.Controls.Add(this.lblEnd);
			this.pnlDates.Controls.Add(this.dtpStart);
			this.pnlDates.Controls.Add(this.lblStart);
			this.pnlDates.Location = new System.Drawing.Point(8, 12);
			this.pnlDates.Name = "pnlDates";
			this.pnlDates.Size = new System.Drawing.Size(224, 100);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miBack);
			this.mainMenu.MenuItems.Add(this.miStatement);
			// 
			// miBack
			// 
			this.miBack.Text = "Geri";
			this.miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// miStatement
			// 
			this.miStatement.MenuItems.Add(this.miPreview);
			this.miStatement.MenuItems.Add(this.miPrint);
			this.miStatement.Text = "Ekstre";
			// 
			// miPreview
			// 
			this.miPreview.Text = "Önizleme";
			this.miPreview.Click += new System.EventHandler(this.miPreview_Click);
			// 
			// miPrint
			// 
			this.miPrint.Text = "Yazdır";
			this.miPrint.Click += new System.EventHandler(this.miPrint_Click);
			// 
			// frmReportsCustStatementTimeSet
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlDates);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmReportsCustStatementTimeSet";
			this.Text = "Focus";
			this.pnlDates.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void PrintStatement(bool print)
		{
			Printer printer = new Printer();
			// The start is taken at midnight via Date, dropping any time the picker holds. The end
			// is pushed to one tick before the next midnight so the whole end day is included; for
			// example, an end of 10 March becomes 10 March 23:59:59.9999999.
			printer.SetPrinterToCustomerStatement(DB, Common.GetCustomerStatementFile(), customerId, dtpStart.Value.Date, dtpEnd.Value.Date.AddDays(1).AddTicks(-1L));
			// The steps run in this order: set the statement content, prepare it, then print to
			// Settings.PaymentPort. The flag comes from the menu item: true for Print, false for
			// Preview.
			printer.Prepare_ForPocketPc(false);
			printer.Print_ForPocketPc(Settings.PaymentPort, print);
		}

		private void miPreview_Click(object sender, System.EventArgs e)
		{
			PrintStatement(false);
		}

		private void miPrint_Click(object sender, System.EventArgs e)
		{
			PrintStatement(true);
		}

		private void miBack_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
	}
}
