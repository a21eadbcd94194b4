namespace bravaNia.Utils
{
    public class Constants
    {
        /// <summary>
        /// Settings.OrderState: -1 is the invoice (hot sale) mode.
        /// </summary>
        public enum OrderState
        {
            Unmarked = -1
        }

        /// <summary>
        /// The source clsDB.getReportsDetail reads: 0 orders, anything else back orders.
        /// </summary>
        public enum BackOrdersSource
        {
            Orders = 0,
            BackOrders = 1
        }

        /// <summary>
        /// The grouping of clsDB.getReportsDetail: 0 product group, 1 product, 2 customer.
        /// </summary>
        public enum ReportType
        {
            ProductReportDetail = 0,
            ProductReportDetail2 = 1,
            CustomerReportDetail = 2
        }
    }
}
