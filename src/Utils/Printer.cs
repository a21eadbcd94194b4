/*
 * Configures a Printer for one kind of document. Each public SetPrinterTo method stores DB, the
 * design file name and a DocumentTypes value, plus that document's own key or date range, in
 * private fields of this partial class. The setters only assign fields and read nothing, so one
 * instance can be reconfigured by calling another setter. Fields a setter does not touch keep what
 * an earlier setter stored: after SetPrinterToInvoice and then SetPrinterToStockReport,
 * OrderListID still holds the invoice ID. Several document kinds share fields, such as
 * ReportStartTime and SelectedCustomerId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using bravaNia.DB;
using bravaNia.DTO;

namespace bravaNia.Utils
{
    internal partial class Printer
    {
        private clsDB DB;
        private DocumentTypes DocumentType;
        private string DesignFileName;
        private XmlDocument XmlDoc;
        private XmlNode PageProp;
        private XmlNodeList Nodes;
        private string DesignFileOutType;
        private int RowCount;
        private int ColumnCount;
        private int HeaderLineIndex;
        private int FooterLineIndex;
        public int PageCount;
        private int ListRowCountPerPage;
        private int PaymentVisitID;
        /// <summary>
        /// Holds the invoice list ID as well as the order list ID, because SetPrinterToInvoice
        /// stores its InvoiceListID argument here and there is no separate invoice field.
        /// </summary>
        private int OrderListID;
        /// <summary>
        /// Shared by the Dispatch and FreeDispatch setters, so only DocumentType tells those two
        /// documents apart.
        /// </summary>
        private int DispatchListID;
        private clsCustomer Customer;
        private clsSalesMan Salesman;
        private clsOrderList OrderList;
        private DataTable dtSelectedOrder;
        private DataTable dtOrderDetail;
        private clsDispatchList DispatchList;
        private DataTable dtSelectedDispatch;
        private DataTable dtDispatchDetail;
        private DataTable dtVat;
        private DataTable dtProduct;
        private DataTable dtProductSet;
        private DataTable dtProductBarcode;
        private DataTable dtSelectedPayment;
        private DataTable dtPaymentTypes;
        private DataTable dtUnit;
        private DataTable dtVanStock;
        /// <summary>
        /// Start of the period for the visit, invoice/order product, product total, invoice/order
        /// and payment reports; each of those setters overwrites both this and ReportFinishTime.
        /// </summary>
        private DateTime ReportStartTime;
        private DateTime ReportFinishTime;
        /// <summary>
        /// Set by the visit report and the three invoice/order report setters and stored unchanged,
        /// with no range check in this file.
        /// </summary>
        private int ReportAllOrOrderOrInvoice;
        private bool VisitReportHasOrder;
        private bool VisitReportHasPayment;
        private bool VisitReportHasProcess;
        private DataTable dtVisit;
        private DataTable dtPayment;
        private DataTable dtInvoiceOrderProductReport;
        /// <summary>
        /// Holds the caller's list reference rather than a copy, so later changes the caller makes
        /// to that list show through this field.
        /// </summary>
        private List<int[]> InvoiceOrderDocumentTypeIdList;
        private DataTable dtInvoiceOrderProductTotalReport;
        private DataTable dtInvoiceOrderProductTotalReportPayment;
        /// <summary>
        /// Shared by the customer statement and invoice aging setters; whichever runs last decides
        /// the value.
        /// </summary>
        private int SelectedCustomerId;
        /// <summary>
        /// Kept apart from ReportStartTime and ReportFinishTime, and only
        /// SetPrinterToCustomerStatement assigns this and CustomerStatementFinishTime.
        /// </summary>
        private DateTime CustomerStatementStartTime;
        private DateTime CustomerStatementFinishTime;
        private DataTable dtCustomerStatement;

        /// <summary>
        /// Selects the invoice document and puts its ID into OrderListID, so any code that needs
        /// the invoice key must read that field.
        /// </summary>
        public void SetPrinterToInvoice(clsDB DB, string DesignFileName, int InvoiceListID)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.Invoice;
            this.OrderListID = InvoiceListID;
        }

        public void SetPrinterToDispatch(clsDB DB, string DesignFileName, int DispatchListID)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.Dispatch;
            this.DispatchListID = DispatchListID;
        }

        /// <summary>
        /// Differs from SetPrinterToDispatch only in storing DocumentTypes.FreeDispatch.
        /// </summary>
        public void SetPrinterToFreeDispatch(clsDB DB, string DesignFileName, int DispatchListID)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.FreeDispatch;
            this.DispatchListID = DispatchListID;
        }

        public void SetPrinterToPayment(clsDB DB, string DesignFileName, int PaymentVisitID)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.Payment;
            this.PaymentVisitID = PaymentVisitID;
        }

        /// <summary>
        /// Takes no key or period, so only DB, the design file name and the type change, and
        /// earlier IDs and dates stay in place.
        /// </summary>
        public void SetPrinterToStockReport(clsDB DB, string DesignFileName)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.StockReport;
        }

        /// <summary>
        /// The three Has flags are stored exactly as given; all three false is accepted without any
        /// check.
        /// </summary>
        public void SetPrinterToVisitReport(clsDB DB, string DesignFileName, DateTime ReportStartTime, DateTime ReportFinishTime, int ReportAllOrOrderOrInvoice, bool HasOrder, bool HasPayment, bool HasProcess)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.VisitReport;
            this.ReportStartTime = ReportStartTime;
            this.ReportFinishTime = ReportFinishTime;
            this.ReportAllOrOrderOrInvoice = ReportAllOrOrderOrInvoice;
            this.VisitReportHasOrder = HasOrder;
            this.VisitReportHasPayment = HasPayment;
            this.VisitReportHasProcess = HasProcess;
        }

        public void SetPrinterToInvoiceOrderProductReport(clsDB DB, string DesignFileName, DateTime ReportStartTime, DateTime ReportFinishTime, int ReportAllOrOrderOrInvoice, List<int[]> SalesDocumentTypeIdList)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.InvoiceOrderProductReport;
            this.ReportStartTime = ReportStartTime;
            this.ReportFinishTime = ReportFinishTime;
            this.ReportAllOrOrderOrInvoice = ReportAllOrOrderOrInvoice;
            this.InvoiceOrderDocumentTypeIdList = SalesDocumentTypeIdList;
        }

        public void SetPrinterToInvoiceOrderProductTotalReport(clsDB DB, string DesignFileName, DateTime ReportStartTime, DateTime ReportFinishTime, int ReportAllOrOrderOrInvoice)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.InvoiceOrderProductTotalReport;
            this.ReportStartTime = ReportStartTime;
            this.ReportFinishTime = ReportFinishTime;
            this.ReportAllOrOrderOrInvoice = ReportAllOrOrderOrInvoice;
        }

        /// <summary>
        /// The differently named date arguments go into the shared ReportStartTime and
        /// ReportFinishTime fields, the same ones the other report setters use.
        /// </summary>
        public void SetPrinterToInvoiceOrderReport(clsDB DB, string DesignFileName, DateTime InvoiceOrderReportStartTime, DateTime InvoiceOrderReportFinishTime, int ReportAllOrOrderOrInvoice)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.InvoiceOrderReport;
            this.ReportStartTime = InvoiceOrderReportStartTime;
            this.ReportFinishTime = InvoiceOrderReportFinishTime;
            this.ReportAllOrOrderOrInvoice = ReportAllOrOrderOrInvoice;
        }
        /// <summary>
        /// Unlike the invoice/order report setters, this leaves ReportAllOrOrderOrInvoice
        /// untouched, so that field keeps any value stored earlier.
        /// </summary>
        public void SetPrinterToPaymentReport(clsDB DB, string DesignFileName, DateTime PaymentReportStartTime, DateTime PaymentReportFinishTime)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.PaymentReport;
            this.ReportStartTime = PaymentReportStartTime;
            this.ReportFinishTime = PaymentReportFinishTime;
        }

        public void SetPrinterToCustomerStatement(clsDB DB, string DesignFileName, int CustomerId, DateTime CustomerStatementStartTime, DateTime CustomerStatementFinishTime)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.CustomerStatement;
            this.SelectedCustomerId = CustomerId;
            this.CustomerStatementStartTime = CustomerStatementStartTime;
            this.CustomerStatementFinishTime = CustomerStatementFinishTime;
        }

        /// <summary>
        /// Sets only the customer and type, so CustomerStatementStartTime and
        /// CustomerStatementFinishTime are not reset and keep any earlier values.
        /// </summary>
        public void SetPrinterToCustomerInvoiceAgingReport(clsDB DB, string DesignFileName, int CustomerId)
        {
            this.DB = DB;
            this.DesignFileName = DesignFileName;
            this.DocumentType = DocumentTypes.CustomerInvoiceAgingReport;
            this.SelectedCustomerId = CustomerId;
        }
    }
}
