/*
 * Builds a reports menu of ten buttons and a print check box on a panel, and keeps the database
 * object for the click handlers. The constructor stores DB, runs InitializeComponent, and sets
 * every caption from Resource. It then calls InitializeReportLists and InitializeReportPrinting,
 * which attach the Click handlers held in the other two parts of this partial class. The handlers
 * can only be attached after InitializeComponent has created the buttons, so this order must be
 * kept.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Reports menu: the customer reports list, the quantity/turnover detail reports (orders and
	/// returns) and the printed reports (payments, sales, balances, visits, orders), shown as a
	/// preview or printed on the payment port.
	/// </summary>
	public partial class frmReports : System.Windows.Forms.Form
	{
		private clsDB DB;

		private System.Windows.Forms.Panel pnlReports;
		private System.Windows.Forms.Button btnCustomers;
		private System.Windows.Forms.Button btnProductGroupDetail;
		private System.Windows.Forms.Button btnProductDetail;
		private System.Windows.Forms.Button btnCustomerDetail;
		private System.Windows.Forms.Button btnBackOrderDetail;
		private System.Windows.Forms.Button btnPaymentReport;
		private System.Windows.Forms.Button btnSalesReport;
		private System.Windows.Forms.Button btnBalanceReport;
		private System.Windows.Forms.Button btnVisitReport;
		private System.Windows.Forms.Button btnOrderReport;
		private System.Windows.Forms.CheckBox chkPrint;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miBack;
		private System.ComponentModel.IContainer components;

		public frmReports(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			btnCustomers.Text = Resource.Get("frmReports.customers");
			btnProductGroupDetail.Text = Resource.Get("frmReports.productgroupdetail");
			btnProductDetail.Text = Resource.Get("frmReports.productdetail");
			btnCustomerDetail.Text = Resource.Get("frmReports.customerdetail");
			btnBackOrderDetail.Text = Resource.Get("frmReports.backorderdetail");
			btnPaymentReport.Text = Resource.Get("frmReports.paymentreport");
			btnSalesReport.Text = Resource.Get("frmReports.salesreport");
			btnBalanceReport.Text = Resource.Get("frmReports.balancereport");
			btnVisitReport.Text = Resource.Get("frmReports.visitreport");
			btnOrderReport.Text = Resource.Get("frmReports.orderreport");
			chkPrint.Text = Resource.Get("frmReports.print");
			miBack.Text = Resource.Get("general.menu.back");
			// These calls must come after InitializeComponent, because they add handlers to
			// buttons it creates; before that point the button fields are null.
			InitializeReportLists();
			InitializeReportPrinting();
		}

		/// <summary>Wires the customer list and detail report buttons (frmReports.Lists.cs).</summary>
		partial void InitializeReportLists();

		/// <summary>Wires the printed report buttons (frmReports.Printing.cs).</summary>
		partial void InitializeReportPrinting();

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
			Common.Log("frmReports disposed");
		}

		/// <summary>
		/// Every menu button gets the same font, width and height, and sits at x 4; callers pass
		/// only the top. Buttons are spaced 24 pixels apart within each group, with a 28-pixel step
		/// between the list group and the print group (100 to 128).
		/// </summary>
		private System.Windows.Forms.Button NewButton(string name, int top)
		{
			System.Windows.Forms.Button button = new System.Windows.Forms.Button();
			button.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			button.Location = new System.Drawing.Point(4, top);
			button.Name = name;
			button.Size = new System.Drawing.Size(216, 22);
			return button;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlReports = new System.Windows.Forms.Panel();
			this.btnCustomers = NewButton("btnCustomers", 4);
			this.btnProductGroupDetail = NewButton("btnProductGroupDetail", 28);
			this.btnProductDetail = NewButton("btnProductDetail", 52);
			this.btnCustomerDetail = NewButton("btnCustomerDetail", 76);
			this.btnBackOrderDetail = NewButton("btnBackOrderDetail", 100);
			this.btnPaymentReport = NewButton("btnPaymentReport", 128);
			this.btnSalesReport = NewButton("btnSalesReport", 152);
			this.btnBalanceReport = NewButton("btnBalanceReport", 176);
			this.btnVisitReport = NewButton("btnVisitReport", 200);
			this.btnOrderReport = NewButton("btnOrderReport", 224);
			this.chkPrint = new System.Windows.Forms.CheckBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miBack = new System.Windows.Forms.MenuItem();
			this.pnlReports.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkPrint
			// 
			this.chkPrint.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.chkPrint.Location = new System.Drawing.Point(4, 248);
			this.chkPrint.Name = "chkPrint";
			this.chkPrint.Size = new System.Drawing.Size(216, 16);
			this.chkPrint.Text = "Yazıcıya gönder";
			// 
			// pnlReports
			// 
			this.pnlReports.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlReports.Controls.Add(this.chkPrint);
			this.pnlReports.Controls.Add(this.btnOrderReport);
			this.pnlReports.Controls.Add(this.btnVisitReport);
			this.pnlReports.Controls.Add(this.btnBalanceReport);
			this.pnlReports.Controls.Add(this.btnSalesReport);
			this.pnlReports.Controls.Add(this.btnPaymentReport);
			this.pnlReports.Controls.Add(this.btnBackOrderDetail);
			this.pnlReports.Controls.Add(this.btnCustomerDetail);
			this.pnlReports.Controls.Add(this.btnProductDetail);
			this.pnlReports.Controls.Add(this.btnProductGroupDetail);
			this.pnlReports.Controls.Add(this.btnCustomers);
			this.pnlReports.Location = new System.Drawing.Point(8, 0);
			this.pnlReports.Name = "pnlReports";
			this.pnlReports.Size = new System.Drawing.Size(224, 268);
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
			// frmReports
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlReports);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmReports";
			this.Text = "Focus";
			this.pnlReports.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void miBack_Click(object sender, System.EventArgs e)
		{
			// Closes the modal menu with OK. No path in this form returns any other result.
			this.DialogResult = DialogResult.OK;
		}
	}
}
