/*
 * Holds the data for one order line: product and unit, quantity, prices, discounts, VAT, currency,
 * payment term, campaign links, production and expiration dates, and a set of R-prefixed cost and
 * VAT figures. Almost every member is a plain get/set pair over a private field. calculateTotal is
 * the only member that computes anything; it derives NetPrice and TotalPrice from UnitPrice,
 * SelectedUnitX and Amount. The campaign and promotion IDs start at -1 and Uniqueid starts as an
 * empty string; the other fields keep the type defaults until a caller sets them.
 */
#region Using Directives



#endregion

namespace bravaNia.DTO {
    public class clsOrderDetail {
        private int m_productID;

        private string m_productName;

        private int m_productNdx;

        private int m_productMainNdx;

        private int m_unitID;

        private string m_selectedUnitName;

        private int m_selectedUnit;

        private int m_selectedUnitX;

        private double m_amount;

        private long m_unitPrice;

        /// <summary>
        /// These are untyped ArrayLists that stay null until assigned, so callers must set them
        /// before iterating or adding to them.
        /// </summary>
        private System.Collections.ArrayList m_discountPer;

        private System.Collections.ArrayList m_discountProPer;

        private int m_VatPer;

        private double m_netPrice;

        private long m_totalVat;

        private double m_totalPrice;

        private long m_productPrice;

        private int m_currencyID;

        private int m_originalCurrencyId;

        private long m_originalPrice;

        private int m_price;

        private int m_parity;

        private int m_paytermID;

        private int m_orderDetailType;

        /// <summary>
        /// Both dates default to DateTime.MinValue until assigned.
        /// </summary>
        private System.DateTime m_ProductionDate;

        private System.DateTime m_ExpirationDate;

        public string Uniqueid
        {
            get { return m_uniqueid; }
            set { m_uniqueid = value; }
        }

        public int CampaignAllocationUsed
        {
            get { return m_campaignAllocationUsed; }
            set { m_campaignAllocationUsed = value; }
        }

        public decimal VatAmountPart1
        {
            get { return m_vatAmountPart1; }
            set { m_vatAmountPart1 = value; }
        }

        public decimal VatAmount
        {
            get { return m_vatAmount; }
            set { m_vatAmount = value; }
        }

        public bool VatIncluded
        {
            get { return m_vatIncluded; }
            set { m_vatIncluded = value; }
        }

        public int ProductID {
            get { return m_productID; }
            set { m_productID = value; }
        }

        public string ProductName {
            get { return m_productName; }
            set { m_productName = value; }
        }

        public int ProductNdx {
            get { return m_productNdx; }
            set { m_productNdx = value; }
        }

        public int ProductMainNdx {
            get { return m_productMainNdx; }
            set { m_productMainNdx = value; }
        }

        public int UnitID {
            get { return m_unitID; }
            set { m_unitID = value; }
        }

        public string SelectedUnitName {
            get { return m_selectedUnitName; }
            set { m_selectedUnitName = value; }
        }

        public int SelectedUnit {
            get { return m_selectedUnit; }
            set { m_selectedUnit = value; }
        }

        public int SelectedUnitX {
            get { return m_selectedUnitX; }
            set { m_selectedUnitX = value; }
        }

        public double Amount {
            get { return m_amount; }
            set { m_amount = value; }
        }

        public long UnitPrice {
            get { return m_unitPrice; }
            set { m_unitPrice = value; }
        }

        public System.Collections.ArrayList DiscountPer {
            get { return m_discountPer; }
            set { m_discountPer = value; }
        }

        public System.Collections.ArrayList DiscountProPer {
            get { return m_discountProPer; }
            set { m_discountProPer = value; }
        }

        public int VatPer {
            get { return m_VatPer; }
            set { m_VatPer = value; }
        }

        public long TotalVat {
            get { return m_totalVat; }
            set { m_totalVat = value; }
        }

        public double NetPrice {
            get { return m_netPrice; }
            set { m_netPrice = value; }
        }

        public double TotalPrice {
            get { return m_totalPrice; }
            set { m_totalPrice = value; }
        }

        public long ProductPrice {
            get { return m_productPrice; }
            set { m_productPrice = value; }
        }

        public int CurrencyID {
            get { return m_currencyID; }
            set { m_currencyID = value; }
        }

        public int OriginalCurrencyID {
            get { return m_originalCurrencyId; }
            set { m_originalCurrencyId = value; }
        }

        public long OriginalPrice {
            get { return m_originalPrice; }
            set { m_originalPrice = value; }
        }

        public int Price {
            get { return m_price; }
            set { m_price = value; }
        }

        public int Parity {
            get { return m_parity; }
            set { m_parity = value; }
        }

        public int PaytermID {
            get { return m_paytermID; }
            set { m_paytermID = value; }
        }

        public int OrderDetailType {
            get { return m_orderDetailType; }
            set { m_orderDetailType = value; }
        }

        /// <summary>
        /// Stored in tblOrderDetails.OrderDetailType; a main order line is a DB.DetailType.Item line.
        /// </summary>
        public enum OrderDetailTypes {
            MainOrder = 1
        }

        /// <summary>
        /// Campaign, promotion and allocation IDs start at -1 rather than 0, so an unset link can
        /// be told apart from an ID of 0.
        /// </summary>
        private int m_campaignOverallId = -1;

        public int CampaignOverallId {
            get { return m_campaignOverallId; }
            set { m_campaignOverallId = value; }
        }

        private int m_campaignOveritemId = -1;

        public int CampaignOveritemId {
            get { return m_campaignOveritemId; }
            set { m_campaignOveritemId = value; }
        }

        private int m_campaignPromotionId = -1;

        public int CampaignPromotionId {
            get { return m_campaignPromotionId; }
            set { m_campaignPromotionId = value; }
        }

        private int m_promotionFromProductId = -1;

        public int PromotionFromProductId {
            get { return m_promotionFromProductId; }
            set { m_promotionFromProductId = value; }
        }

        /// <summary>
        /// This backs CampaignAllocationUsed, which is declared above its field.
        /// </summary>
        private int m_campaignAllocationUsed = -1;

        public System.DateTime ProductionDate {
            get { return m_ProductionDate; }
            set { m_ProductionDate = value; }
        }

        public System.DateTime ExpirationDate {
            get { return m_ExpirationDate; }
            set { m_ExpirationDate = value; }
        }

        public double RPrice {
            get { return m_rPrice; }
            set { m_rPrice = value; }
        }

        public double RQuantity {
            get { return m_rQuantity; }
            set { m_rQuantity = value; }
        }

        public double RVatPer {
            get { return m_rVatPer; }
            set { m_rVatPer = value; }
        }

        public double RCostBeforeDiscount {
            get { return m_rCostBeforeDiscount; }
            set { m_rCostBeforeDiscount = value; }
        }

        public double RVatBeforeDiscount {
            get { return m_rVatBeforeDiscount; }
            set { m_rVatBeforeDiscount = value; }
        }

        public double ROveritemDiscount {
            get { return m_rOveritemDiscount; }
            set { m_rOveritemDiscount = value; }
        }

        public double RCostAfterOveritem {
            get { return m_rCostAfterOveritem; }
            set { m_rCostAfterOveritem = value; }
        }

        public double RVatAfterOveritem {
            get { return m_rVatAfterOveritem; }
            set { m_rVatAfterOveritem = value; }
        }

        public double ROverAllDiscount {
            get { return m_rOverAllDiscount; }
            set { m_rOverAllDiscount = value; }
        }

        public double RCostAfterOverAll {
            get { return m_rCostAfterOverAll; }
            set { m_rCostAfterOverAll = value; }
        }

        public double RVatAfterOverAll {
            get { return m_rVatAfterOverAll; }
            set { m_rVatAfterOverAll = value; }
        }

        /// <summary>
        /// Starts as an empty string, so Uniqueid is not null on a new instance.
        /// </summary>
        private string m_uniqueid = "";

        private double m_rPrice;

        private double m_rQuantity;

        private double m_rVatPer;

        private double m_rCostBeforeDiscount;

        private double m_rVatBeforeDiscount;

        private double m_rOveritemDiscount;

        private double m_rCostAfterOveritem;

        private double m_rVatAfterOveritem;

        private double m_rOverAllDiscount;

        private double m_rCostAfterOverAll;

        private double m_rVatAfterOverAll;

        public void calculateTotal() {
            // UnitPrice (long) times SelectedUnitX (int) is integer math, so dividing by 100
            // truncates before the result becomes a double: 199 * 50 / 100 gives 99, not 99.5.
            m_netPrice = m_unitPrice * m_selectedUnitX / 100;
            // This step runs in double and keeps fractions. For example, UnitPrice 1250,
            // SelectedUnitX 100 and Amount 300 give 1250 after the first step and 3750 here.
            m_netPrice = m_netPrice * m_amount / 100;

            // TotalPrice is set equal to the net price; discounts and VAT are not applied in this
            // method.
            m_totalPrice = m_netPrice;
        }

        /// <summary>
        /// Defaults to false, so VatIncluded is false on a new instance.
        /// </summary>
        private bool m_vatIncluded = false;

        private decimal m_vatAmount;

        private decimal m_vatAmountPart1;
    }
}
