/*
 * Enums for the local document and payment store: document sync and session states, document type
 * codes, payment transaction types, visit process types and warehouse types. Several start at 1 or
 * reserve a value for none, which decides what an unset field means.
 */
namespace bravaNia
{
    /// <summary>
    /// Values start at 1, so a default zero field matches none of these states.
    /// </summary>
    internal enum LocalDBDocumentSyncState
    {
        INSERTED = 1,
        NEED_INSERT = 2,
        NEED_UPDATE = 3
    }

    /// <summary>
    /// The hundreds digit groups the codes: 1xx stock, 2xx invoices, 3xx orders, 4xx payments and
    /// 501 loading demand, so 203 / 100 gives 2, an invoice.
    /// </summary>
    public enum LocalServerDocumentTypes
    {
        STOCK_EDIT = 101,
        STOCK_IMPORT = 102,
        STOCK_EXPORT = 103,
        STOCK_TRANSFER = 104,
        STOCK_IMPORT_EDIT = 105,
        STOCK_EXPORT_EDIT = 106,
        STOCK_IMPORT_DISPATCH = 107,
        STOCK_EXPORT_DISPATCH = 108,
        STOCK_FREE_IMPORT_DISPATCH = 109,
        STOCK_FREE_EXPORT_DISPATCH = 110,
        STOCK_UNDAMAGED_RETURN_IMPORT_DISPATCH = 111,
        STOCK_UNDAMAGED_RETURN_EXPORT_DISPATCH = 112,
        STOCK_DAMAGED_RETURN_IMPORT_DISPATCH = 113,
        STOCK_DAMAGED_RETURN_EXPORT_DISPATCH = 114,
        STOCK_UNDAMAGED_RETURN_IMPORT_VAN_DISPATCH = 115,
        STOCK_ONE_TO_ONE_UNDAMAGED_RETURN_DISPATCH = 116,
        STOCK_ONE_TO_ONE_DAMAGED_RETURN_DISPATCH = 117,
        INVOICE_SELL_GOODS = 201,
        INVOICE_SELL_GOODS_UNDAMAGED_RETURN = 202,
        INVOICE_SELL_GOODS_DAMAGED_RETURN = 203,
        INVOICE_BUY_GOODS = 204,
        INVOICE_BUY_GOODS_UNDAMAGED_RETURN = 205,
        INVOICE_BUY_GOODS_DAMAGED_RETURN = 206,
        INVOICE_SELL_SERVICE = 207,
        INVOICE_BUY_SERVICE = 208,
        INVOICE_SELL_GOODS_REFLECTION = 209,
        INVOICE_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN = 210,
        INVOICE_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN = 211,
        ORDER_SELL_GOODS = 301,
        ORDER_SELL_GOODS_UNDAMAGED_RETURN = 302,
        ORDER_SELL_GOODS_DAMAGED_RETURN = 303,
        ORDER_BUY_GOODS = 304,
        ORDER_BUY_GOODS_UNDAMAGED_RETURN = 305,
        ORDER_BUY_GOODS_DAMAGED_RETURN = 306,
        ORDER_SELL_GOODS_ONE_TO_ONE_UNDAMAGED_RETURN = 307,
        ORDER_SELL_GOODS_ONE_TO_ONE_DAMAGED_RETURN = 308,
        PAYMENT = 401,
        PAYMENT_REVERSE = 402,
        STOCK_LOADING_DEMAND = 501
    }

    /// <summary>
    /// Also starts at 1, so 0 names no transaction type.
    /// </summary>
    public enum LocalServerPaymentTransactionTypes
    {
        Payment = 1,
        Invoice = 2,
        ActionFromBackOffice = 3,
        ClosedPayment = 4,
        DirectCancelInvoice = 5,
        DirectCancelPayment = 6,
        WebServiceBalanceUpdate = 7
    }

    internal enum LocalServerSessionStates
    {
        NOT_COMPLETED = 1,
        COMPLETED_SUCCESSFULLY = 2,
        COMPLETED_WITH_PROBLEM = 3,
        FAILED = 4
    }

    /// <summary>
    /// Null is an ordinary member valued 12, not a null reference; a default field holds 0,
    /// InvoiceSellGoods.
    /// </summary>
    public enum VisitProcessType
    {
        InvoiceSellGoods = 0,
        InvoiceSellGoodsReturn = 1,
        InvoiceBuyGoods = 2,
        InvoiceBuyGoodsReturn = 3,
        InvoiceSellService = 4,
        InvoiceBuyService = 5,
        InvoiceGivePriceDifference = 6,
        InvoiceTakePriceDifference = 7,
        OrderSellGoods = 8,
        OrderSellGoodsReturn = 9,
        PaymentTake = 10,
        InvoiceSellScrapGoodsReturn = 11,
        Null = 12
    }

    /// <summary>
    /// Codes 11 and 12 are return warehouses and 21 and 22 their one-to-one counterparts, with last
    /// digit 1 for non-damaged and 2 for damaged goods.
    /// </summary>
    public enum WarehouseTypes
    {
        MainWarehouse = 0,
        VanProductsWarehouse = 1,
        NonDamagedProductsWarehouse = 11,
        DamagedProductsWarehouse = 12,
        OneToOneNonDamagedProductsWarehouse = 21,
        OneToOneDamagedProductsWarehouse = 22,
        /// <summary>
        /// None is -1 because 0 already means MainWarehouse, so a default field reads as the main
        /// warehouse, not None.
        /// </summary>
        None = -1
    }
}
