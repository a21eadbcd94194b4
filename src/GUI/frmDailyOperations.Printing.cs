/*
 * The stock and transfer slip buttons each print one report through ReportPrinting, mark it as
 * printed on DailyOperations, save that state through DB and refresh the form with ShowState.
 * Closing the day asks for confirmation first, then prints two reports, clears IsDayOpened and
 * saves. InitializeSlips wires the three buttons to these handlers.
 */
using System;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// The stock slips of the day and the close of the day with its end-of-day reports (ReportPrinting).
	/// </summary>
	public partial class frmDailyOperations
	{
		partial void InitializeSlips()
		{
			this.btnStockSlip.Click += new System.EventHandler(this.btnStockSlip_Click);
			this.btnTransferSlip.Click += new System.EventHandler(this.btnTransferSlip_Click);
			this.btnCloseDay.Click += new System.EventHandler(this.btnCloseDay_Click);
		}

		private void btnStockSlip_Click(object sender, System.EventArgs e)
		{
			// The slip gets its own tblVanStock row; ReportPrinting writes its end number.
			string prefix = DB.GetDocumentPrePostFix(3, "Prefix");
			string postfix = DB.GetDocumentPrePostFix(3, "Postfix");
			// The slip number is the prefix, current number and postfix of document type 3 joined
			// together; for example, prefix "A", number 15 and an empty postfix give "A15".
			VanStockId = DB.InsertTransferVanStock(prefix + DB.GetDocumentCurrentNo(3).ToString() + postfix, "DocumentBeginNo", prefix, postfix);
			new ReportPrinting(DB, 2, false, ReportPrinting.OutputType.PrintOut, this);
			DailyOperations.DailyStockPrinted = true;
			DB.SaveDailyOperation();
			ShowState();
		}

		private void btnTransferSlip_Click(object sender, System.EventArgs e)
		{
			new ReportPrinting(DB, 3, false, ReportPrinting.OutputType.PrintOut, this);
			DailyOperations.TransferredStockPrinted = true;
			DB.SaveDailyOperation();
			ShowState();
		}

		private void btnCloseDay_Click(object sender, System.EventArgs e)
		{
			// Answering anything but Yes leaves the day open and prints nothing.
			if (MessageBox.Show(Resource.Get("frmMain.endday") + " " + DateTime.Today.ToShortDateString(), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
			{
				return;
			}
			// End-of-day payment and sales reports.
			new ReportPrinting(DB, 0, true, ReportPrinting.OutputType.PrintOut, this);
			new ReportPrinting(DB, 1, true, ReportPrinting.OutputType.PrintOut, this);
			// The day is marked closed only after both reports have been created, and then saved.
			DailyOperations.IsDayOpened = false;
			DB.SaveDailyOperation();
			ShowState();
		}
	}
}
