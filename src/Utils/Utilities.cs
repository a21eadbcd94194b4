/*
 * Application-wide enumerations with explicit integer values, so casts to and from int give these
 * exact codes. Several of them have no member at 0, so their default value matches no named
 * member.
 */
namespace bravaNia.Utils {

    public enum BlowfishStreamMode {
        Read = 0,
        Write = 1,
    }

    /// <summary>
    /// Numbering starts at 1, so default(DocumentTypes), which is 0, matches no member.
    /// </summary>
    public enum DocumentTypes {
        Invoice = 1,
        Payment = 2,
        StockReport = 3,
        VisitReport = 4,
        CustomerStatement = 5,
        CustomerInvoiceAgingReport = 6,
        PaymentReport = 7,
        BackOrder = 8,
        InvoiceOrderReport = 9,
        InvoiceOrderProductReport = 10,
        InvoiceOrderProductTotalReport = 11,
        Dispatch = 12,
        FreeDispatch = 13,
        BackDispatch = 14,
    }

    public enum LogType {
        Info = 1,
        Warning = 2,
        Error = 3,
    }

    /// <summary>
    /// Unknown is set explicitly to 6, while the default value 0 is PocketPC.
    /// </summary>
    public enum Platform {
        PocketPC = 0,
        WindowsCE = 1,
        Smartphone = 2,
        Win32NT = 3,
        Win32S = 4,
        Win32Windows = 5,
        Unknown = 6,
    }

    /// <summary>
    /// Failure results are negative, Error is -2 and NotConnect is -1. NotFinished is 0, so it is
    /// also the default value.
    /// </summary>
    public enum StockTransferResult {
        Error = -2,
        NotConnect = -1,
        NotFinished = 0,
        SuccessfullyFinished = 1,
        NoSalesman = 2,
        NoWarehouse = 3,
    }

    /// <summary>
    /// These codes are what an integer cast gives. No member is 0, so the default value matches no
    /// member.
    /// </summary>
    public enum TransferState {
        Transfered = -99,
        CouldNotBeTransfered = -88,
        Approved = -1,
        WaitingApprove = 1,
        Preapproved = 2,
        /// <summary>
        /// This member shares 1 with WaitingApprove, so the two compare equal. Likewise APPROVED
        /// equals Approved, and each later alias equals its earlier partner.
        /// </summary>
        WAITING_APPROVE = 1,
        APPROVED = -1,
        TRANSFERED_TO_ERP = -99,
        COULDNT_TRANSFERED_TO_ERP = -88,
        WAITING_PRE_APPROVE = 2,
        WAITING_LIMIT_APPROVE_BO = 51,
        SEND_TO_LIMIT_APPROVE_BO = 52,
        WAITING_LIMIT_APPROVE_ENGINE = 151,
        SEND_TO_LIMIT_APPROVE_ENGINE = 152,
        LIMIT_DECLINED_BO = 53,
        LIMIT_DECLINED_ENGINE = 153,
        WAITING_ENGINE_TRANSFER = 101,
        TRANSFERED_TO_ENGINE = 102,
        READY_TO_SHIP = 103,
        READY_TO_SEND_WMS = 141,
        SEND_TO_WMS = 142,
        RECIVED_FROM_WMS = 143,
        IGNORED = -66,
        WAITING_CANCEL_TO_LIMIT_APPROVE_BO = 54,
        SEND_CANCEL_TO_LIMIT_APPROVE_BO = 55,
        WAITING_CANCEL_TO_LIMIT_APPROVE_ENGINE = 154,
        SEND_CANCEL_TO_LIMIT_APPROVE_ENGINE = 155,
        WAITING_LIMIT_APPROVED_INVOICE_ENGINE = 159,
        WAITING_LIMIT_APPROVED_INVOICE_BO = 59,
        NONE = -100,
    }
}
