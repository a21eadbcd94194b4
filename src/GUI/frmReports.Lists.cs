/*
 * Wires the frmReports buttons that open report dialogs: one for the customer list and four that
 * open frmReportsDetail with a source and a report type. Each dialog is shown modally through
 * Common.ShowDialog and is disposed as soon as it returns.
 */
using System;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// The customer reports list and the quantity/turnover detail reports of frmReports.
	/// </summary>
	public partial class frmReports
	{
		partial void InitializeReportLists()
		{
			this.btnCustomers.Click += new System.EventHandler(this.btnCustomers_Click);
			this.btnProductGroupDetail.Click += new System.EventHandler(this.btnProductGroupDetail_Click);
			this.btnProductDetail.Click += new System.EventHandler(this.btnProductDetail_Click);
			this.btnCustomerDetail.Click += new System.EventHandler(this.btnCustomerDetail_Click);
			this.btnBackOrderDetail.Click += new System.EventHandler(this.btnBackOrderDetail_Click);
		}

		private void btnCustomers_Click(object sender, System.EventArgs e)
		{
			frmReportsCustList f = new frmReportsCustList(DB);
			Common.ShowDialog(f);
			f.Dispose();
		}

		/// <summary>
		/// source chooses orders or back orders, and reportType chooses the layout. Both enums are
		/// cast to int for the detail form's constructor.
		/// </summary>
		private void ShowDetail(int source, Constants.ReportType reportType)
		{
			frmReportsDetail f = new frmReportsDetail(DB, source, (int)reportType);
			Common.ShowDialog(f);
			f.Dispose();
		}

		private void btnProductGroupDetail_Click(object sender, System.EventArgs e)
		{
			ShowDetail((int)Constants.BackOrdersSource.Orders, Constants.ReportType.ProductReportDetail);
		}

		private void btnProductDetail_Click(object sender, System.EventArgs e)
		{
			ShowDetail((int)Constants.BackOrdersSource.Orders, Constants.ReportType.ProductReportDetail2);
		}

		private void btnCustomerDetail_Click(object sender, System.EventArgs e)
		{
			ShowDetail((int)Constants.BackOrdersSource.Orders, Constants.ReportType.CustomerReportDetail);
		}

		private void btnBackOrderDetail_Click(object sender, System.EventArgs e)
		{
			// The back-order button uses the second product layout. It differs from
			// btnProductDetail only in its source.
			ShowDetail((int)Constants.BackOrdersSource.BackOrders, Constants.ReportType.ProductReportDetail2);
		}
	}
}
