/*
 * Declares nested enums, a static culture field and a private delegate type for the frmBackOrder
 * form.
 */
using System.Globalization;
using System.Windows.Forms;

namespace bravaNia.src.GUI
{
    public partial class frmBackOrder : Form
    {
        /// <summary>
        /// Captured once when the type is initialised, so later changes to the current culture do
        /// not reach this field.
        /// </summary>
        private static CultureInfo culture = CultureInfo.CurrentCulture;

        public enum OrderTypeId
        {
            DamagedBackOrder = 32,
            NotDamagedBackOrder = 3
        }

        public enum PaymentTransactionTypes
        {
            OrderorInvoice = 1,
            Payment = 2,
            BackPayment = 3
        }

        /// <summary>
        /// Each member has an explicit value of 0, 1 or 2, so stored or compared integers stay the
        /// same even if the members are reordered.
        /// </summary>
        public enum SaveDialogResult
        {
            Save = 0,
            Discard = 1,
            Sent = 2
        }

        public enum StockTransactionTypes
        {
            OperatorStockIn = 1,
            OperatorStockOut = 2,
            SellInvoice = 3,
            CancelSellInvoice = 4,
            BackSellInvoice = 5,
            CancelBackSellInvoice = 6
        }

        private delegate void doautosize();

        public enum dtcartordtproduct
        {
            dtcart = 0,
            dtproduct = 1
        }
    }
}
