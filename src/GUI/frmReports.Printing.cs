/*
 * Wires the frmReports buttons that produce printed reports. For every report, chkPrint decides
 * whether it is printed or only previewed. Payment, sales and balance reports go through
 * ReportPrinting with types 0, 1 and 4. Visit and order reports go through VisitReportPrinting
 * with types 1 and 3, limited to today.
 */
using System;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// The printed reports of frmReports, previewed or printed on the payment port.
	/// </summary>
	public partial class frmReports
	{
		partial void InitializeReportPrinting()
		{
			this.btnPaymentReport.Click += new System.EventHandler(this.btnPaymentReport_Click);
			this.btnSalesReport.Click += new System.EventHandler(this.btnSalesReport_Click);
			this.btnBalanceReport.Click += new System.EventHandler(this.btnBalanceReport_Click);
			this.btnVisitReport.Click += new System.EventHandler(this.btnVisitReport_Click);
			this.btnOrderReport.Click += new System.EventHandler(this.btnOrderReport_Click);
		}

		private void PrintReport(int type)
		{
			// The ReportPrinting object is created and not kept; constructing it is all this
			// method does.
			new ReportPrinting(DB, type, false, chkPrint.Checked ? ReportPrinting.OutputType.PrintOut : ReportPrinting.OutputType.Preview, null);
		}

		private void btnPaymentReport_Click(object sender, System.EventArgs e)
		{
			PrintReport(0);
		}

		private void btnSalesReport_Click(object sender, System.EventArgs e)
		{
			PrintReport(1);
		}

		private void btnBalanceReport_Click(object sender, System.EventArgs e)
		{
			PrintReport(4);
		}

		private void PrintVisitReport(int type)
		{
			Common.PushCursor(Cursors.WaitCursor);
			try
			{
				// The range runs from midnight today to one tick before midnight tomorrow, so it
				// covers the whole day, from 00:00:00 to 23:59:59.9999999.
				new VisitReportPrinting(DB, type, chkPrint.Checked ? VisitReportPrinting.oOutputType.PrintOut : VisitReportPrinting.oOutputType.Preview, DateTime.Today, DateTime.Today.AddDays(1).AddTicks(-1L));
			}
			finally
			{
				Common.PopCursor();
			}
		}

		private void btnVisitReport_Click(object sender, System.EventArgs e)
		{
			PrintVisitReport(1);
		}

		private void btnOrderReport_Click(object sender, System.EventArgs e)
		{
			PrintVisitReport(3);
		}
	}
}
