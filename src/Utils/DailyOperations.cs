/*
 * Holds the day state shared across the program and checks it before an invoice may be taken. The
 * checks run only when Settings.HotSell is on; otherwise CanTakeInvoice returns true at once.
 */
using System;
using System.Windows.Forms;

namespace bravaNia.Utils
{
    static class DailyOperations
    {
        public static int ID = 0;
        public static bool IsDayOpened = false;
        public static DateTime LastOpenedDate = new DateTime(2000, 1, 1);
        public static DateTime LastClosedDate = new DateTime(2000, 1, 1);

        public static bool DailyStockPrinted = false;
        public static bool TransferredStockPrinted = false;
        public static bool VehicleMeterEntered = false;

        public static int OutOfRouteCount = 0;

        /// <summary>
        /// HOTSELL için faturaı can alabilme durumunu donduren fonksiyon
        /// </summary>
        public static bool CanTakeInvoice(bool DisplayMessage)
        {
            if (Settings.HotSell == false)
                return true; //hotsell kullanilmiyor, her zaman satis yapilabilir

            bool takeInvoice = true;
            string message = "";
            // Each failed check adds its own line, so one message box shows every reason.
            if (IsDayOpened == false)
            {
                takeInvoice = false;
                message += "Gün açılmamış\r\n";
            }
            if (IsDayOpened == true)
            {
                // Only the date part is compared: a day opened yesterday at 23:59 fails at 00:01
                // today.
                DateTime lastOpenedDate = LastOpenedDate.Date;
                if (lastOpenedDate.Equals(DateTime.Now.Date) == false)
                {
                    takeInvoice = false;
                    message += "Önceki gün kapatılmamış\r\n";
                }
            }
            if (IsDayOpened == true && VehicleMeterEntered == false)
            {
                takeInvoice = false;
                message += "Kilometre girilmemiş\r\n";
            }
            if (IsDayOpened == true)
            {
                // Both prints are required; if either is missing, the invoice is blocked.
                if (DailyStockPrinted == false || TransferredStockPrinted == false)
                {
                    takeInvoice = false;
                    message += "İrsaliye basılmamış\r\n";
                }
            }

            if (takeInvoice == false)
            {
                // With DisplayMessage false, the caller gets only the result and no message box.
                if (DisplayMessage == true)
                    MessageBox.Show(message, "İşlem başarısız", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

            return takeInvoice;
        }
    }
}
