namespace bravaNia.Utils
{
    /// <summary>
    /// Warehouse types as tblWarehouse and the local server's WAREHOUSE.TYPE store them (the same
    /// codes as WarehouseTypes): main 0, van 1, returns 11 non-damaged and 12 damaged, one-to-one
    /// returns 21 non-damaged and 22 damaged.
    /// </summary>
    public enum WarehouseState
    {
        MAIN = 0,
        SELLER_SOLDABLE = 1,
        SELLER_SOLD = 11,
        SELLER_SOLDABLE_SCRAP = 12,
        SELLER_SOLD_SCRAP = 21,
        SELLER_SOLDABLE_SQUANDERED = 22
    }

    /// <summary>
    /// tblOrderList.OrderState: -1 invoice, 1 order, 2 back-order invoice.
    /// </summary>
    public enum DispatchState
    {
        INVOICE = -1,
        ORDER = 1,
        BACK_ORDER_INVOICE = 2
    }

    /// <summary>
    /// tblInvoiceType ids (tblOrderList.OrderTypeId of an invoice). The ids of the plain types are
    /// those of clsDB.DocumentTypesForPaymentTransaction and clsDB.BackOrderTypes; nothing in the
    /// program gives the ids of the program, must, back-order and one-to-one types, so these take
    /// free ids.
    /// </summary>
    public enum InvoiceTypes
    {
        BUY_GOODS = 1,
        SELL_GOODS_RETURN_UNDAMAGED = 3,
        BUY_SERVICE = 4,
        BUY_GOODS_RETURN_UNDAMAGED = 6,
        SELL_GOODS = 8,
        SELL_SERVICE = 9,
        SELL_GOODS_PROGRAM = 10,
        SELL_GOODS_MUST = 11,
        SELL_GOODS_BACK_ORDER = 12,
        SELL_GOODS_RETURN_DAMAGED = 32,
        SELL_GOODS_ONE_TO_ONE_RETURN_UNDAMAGED = 34,
        SELL_GOODS_ONE_TO_ONE_RETURN_DAMAGED = 35
    }

    /// <summary>
    /// Cart row TYPE codes (DB.DetailType): product 1, and discount rows 10-12; each discount
    /// row is recalculated with the product row above it.
    /// </summary>
    public enum TransactionType
    {
        Product = 1,
        Discount1ByItem = 10,
        Discount1 = 11,
        FreeDiscount = 12
    }

    /// <summary>
    /// Cart row TYPE codes as the return form names them (DB.DetailType).
    /// </summary>
    public enum CartRowTypes
    {
        PRODUCT = 1,
        DISCOUNT = 10,
        INVOICEOVERDISCOUNT = 11,
        INVOICEATDISCOUNT = 12
    }

    /// <summary>
    /// Cart row TYPE of an item line (1) and of a campaign line given over an item (11).
    /// </summary>
    public enum PaymentType
    {
        Invoice = 1,
        Promotion = 11
    }

    /// <summary>
    /// Error is 3, the hidden id column frmSelection is given by every caller.
    /// </summary>
    public enum MessageIcon
    {
        Error = 3
    }

    /// <summary>
    /// tblDocumentSettings series: 6 is the back-order (return) series.
    /// </summary>
    public enum DocumentPrePostFixType
    {
        BackOrderType = 6
    }

    public enum CampaingType
    {
        Overitem = 1,
        Overall = 2,
        Promotion = 3
    }

    /// <summary>
    /// The local server's order detail type of a product line (DB.DetailType.Item).
    /// </summary>
    public enum LocalServerDocumentDetailTypes
    {
        PRODUCT = 1
    }

    /// <summary>
    /// tblDispatchDetail.DispatchDetailType of an item line (the cart TYPE 1).
    /// </summary>
    public enum DispatchDetailTypeEnum
    {
        OrderDetail = 1
    }
}
