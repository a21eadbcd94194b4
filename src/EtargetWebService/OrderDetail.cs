/*
 * Describes one order line that XmlSerializer exchanges with the web service; OrderList nests
 * these lines in its OrderDetails array. The constructor sets every numeric field to int.MinValue,
 * float.MinValue or, for VatAmount, double.MinValue. The DefaultValue on each field names that
 * same value, so unset numbers are dropped from the XML, and absent elements keep the sentinel
 * when read back. Strings and nested objects such as Product, Unit and Payterm stay null unless
 * assigned, and are then omitted. Many amounts come as a float plus a matching Text string, and
 * the class does not link the two.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;

    /// <summary>
    /// Step-through, code-view designer category, and the schema namespace that the serializer uses
    /// for this type's elements.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class OrderDetail {
        
        /// <summary>
        /// int.MinValue marks Id as unset. A real Id of int.MinValue could not be told apart from
        /// an unset one, and it would also be omitted when serialized.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Type;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderListId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ProductId;
        
        /// <summary>
        /// ProductName and ProductCode have no DefaultValue. XmlSerializer writes them only when
        /// they are non-null, and it still writes an empty string as an empty element.
        /// </summary>
        public string ProductName;
        
        public string ProductCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int UnitId;
        
        /// <summary>
        /// The default string parses to float.MinValue, the value the constructor stores, so an
        /// untouched UnitPrice is omitted. Every float DefaultValue below uses the same string.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float UnitPrice;
        
        /// <summary>
        /// UnitPriceText is an independent string. Setting UnitPrice does not update it, and either
        /// one can be sent without the other.
        /// </summary>
        public string UnitPriceText;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SelectedUnit;
        
        public string SelectedUnitName;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float SelectedUnitX;
        
        public string SelectedUnitXText;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float VatPer;
        
        public string VatPerText;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float ProductPrice;
        
        public string ProductPriceText;
        
        /// <summary>
        /// TotalCost, TotalDiscount, TotalVat and NetCost are stored as sent. The class computes
        /// none of them from Quantity, UnitPrice or the discounts.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float TotalCost;
        
        public string TotalCostText;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int PaytermId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderDetailTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float TotalDiscount;
        
        public string TotalDiscountText;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float TotalVat;
        
        public string TotalVatText;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float NetCost;
        
        public string NetCostText;
        
        /// <summary>
        /// Quantity is a float, while the InBaseUnit quantities further down are ints, so only this
        /// field can hold a fractional quantity.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Quantity;

        public string QuantityText;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ProductGroupId;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ProductCurrentStateId;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ProductStockAlert;

        /// <summary>
        /// Product, Unit and Payterm are nested objects that are written as child elements when
        /// set. The ProductId, UnitId and PaytermId ints are separate fields and are not filled
        /// from them.
        /// </summary>
        public Product Product;

        public Unit Unit;

        public string OriginalCurrencyShortName;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrencyId;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OriginalCurrencyId;

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float OriginalPrice;

        /// <summary>
        /// Parity and ListParity are plain floats with the same sentinel. No conversion between
        /// OriginalPrice, ListPrice and UnitPrice happens in this class.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Parity;

        public string OriginalPriceText;

        public string OriginalUnitName;

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float OriginalUnitQuantity;

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float ListPrice;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ListCurrencyId;

        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float ListParity;

        public string ListPriceText;

        public string ParityText;

        public string ListCurrencyShortName;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;

        /// <summary>
        /// The three campaign ids default to int.MinValue. A value of 0 differs from that default
        /// and is written, so test against int.MinValue to see whether a line carries a campaign
        /// id.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CampaignOverallId;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CampaignOveritemId;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CampaignPromotionId;
        
        public string LineTypeName;
        
        /// <summary>
        /// Discount1 to Discount6 and DiscountPer each default on their own. Setting one leaves the
        /// others at float.MinValue and out of the XML.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount1;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount2;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount3;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount4;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount5;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount6;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float DiscountPer;
        
        /// <summary>
        /// Defaults to int.MinValue. The class keeps only this id and holds no reference to another
        /// OrderDetail.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ParentOrderDetailId;
        
        public string CampaignOveritemSpeCode;
        
        public string CampaignOverallSpeCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int PromotionFromProductId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int WarehouseMainExtId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int WarehousePromotionExtId;
        
        public Payterm Payterm;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorProgramId;
        
        /// <summary>
        /// CreationDate and ModificationDate are raw strings with no DefaultValue, so null leaves
        /// them out and any text is passed through unparsed.
        /// </summary>
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModificationTypeId;
        
        /// <summary>
        /// Cancel and the other int flags use int.MinValue to mean unset, so a reader must keep
        /// int.MinValue apart from any value that was actually sent.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Cancel;
        
        public string LotNo;
        
        public string BatchNo;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ProductStatusId;
        
        /// <summary>
        /// RemainingQuantitySmallestUnit is a float, unlike the int SmallestQuantity fields after
        /// it, and each keeps its own sentinel.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float RemainingQuantitySmallestUnit;
        
        public string ProductionDate;
        
        public string ExpirationDate;
        
        /// <summary>
        /// ProductionDate, ExpirationDate and OrderDetailShipDate are strings like the other dates
        /// here, with no parsing and omitted when null.
        /// </summary>
        public string OrderDetailShipDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SmallestQuantityInvoiced;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SmallestQuantityNotInvoiced;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int WaitingQuantitySmallestUnit;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RowNumber;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Orderdetailreserved;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderdetailClosed;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int VatIncluded;
        
        /// <summary>
        /// VatAmount is the only double here. Its default is double.MinValue (about -1.797E+308),
        /// the same value the constructor stores.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(double.MinValue)]
        public double VatAmount;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DiscountIndex;
        
        /// <summary>
        /// VatAmountPart1 is a float while VatAmount is a double, so each compares against its own
        /// MinValue sentinel.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float VatAmountPart1;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CampaignAllocationUsed;
        
        /// <summary>
        /// UniqueId is a plain string that nothing in this class generates or checks.
        /// </summary>
        public string UniqueId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int EditReasonId;

        /// <summary>
        /// The five InBaseUnit counters are ints that default to int.MinValue. Each one is set,
        /// sent and read on its own, and the class does not check that they add up.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int QuantityRemainingInBaseUnit;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int QuantityExpeditionedInBaseUnit;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int QuantityCompletedInBaseUnit;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int QuantityInvoicedInBaseUnit;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int QuantityDispatchedInBaseUnit;
        
        /// <summary>
        /// Sets each numeric field to its sentinel so that it matches its DefaultValue. A field
        /// missing from this list would start at 0 and always be serialized, so add any new numeric
        /// field both here and as a DefaultValue.
        /// </summary>
        public OrderDetail() {
            this.Id = int.MinValue;
            this.Type = int.MinValue;
            this.OrderListId = int.MinValue;
            this.ProductId = int.MinValue;
            this.UnitId = int.MinValue;
            this.UnitPrice = float.MinValue;
            this.SelectedUnit = int.MinValue;
            this.SelectedUnitX = float.MinValue;
            this.VatPer = float.MinValue;
            this.ProductPrice = float.MinValue;
            this.TotalCost = float.MinValue;
            this.PaytermId = int.MinValue;
            this.OrderDetailTypeId = int.MinValue;
            this.TotalDiscount = float.MinValue;
            this.TotalVat = float.MinValue;
            this.NetCost = float.MinValue;
            this.Quantity = float.MinValue;
            this.CurrentStateId = int.MinValue;
            this.ProductGroupId = int.MinValue;
            this.ProductCurrentStateId = int.MinValue;
            this.ProductStockAlert = int.MinValue;
            this.CurrencyId = int.MinValue;
            this.OriginalCurrencyId = int.MinValue;
            this.OriginalPrice = float.MinValue;
            this.Parity = float.MinValue;
            this.OriginalUnitQuantity = float.MinValue;
            this.ListPrice = float.MinValue;
            this.ListCurrencyId = int.MinValue;
            this.ListParity = float.MinValue;
            this.ExtId = int.MinValue;
            this.CampaignOverallId = int.MinValue;
            this.CampaignOveritemId = int.MinValue;
            this.CampaignPromotionId = int.MinValue;
            this.Discount1 = float.MinValue;
            this.Discount2 = float.MinValue;
            this.Discount3 = float.MinValue;
            this.Discount4 = float.MinValue;
            this.Discount5 = float.MinValue;
            this.Discount6 = float.MinValue;
            this.DiscountPer = float.MinValue;
            this.ParentOrderDetailId = int.MinValue;
            this.PromotionFromProductId = int.MinValue;
            this.WarehouseMainExtId = int.MinValue;
            this.WarehousePromotionExtId = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.Cancel = int.MinValue;
            this.ProductStatusId = int.MinValue;
            this.RemainingQuantitySmallestUnit = float.MinValue;
            this.SmallestQuantityInvoiced = int.MinValue;
            this.SmallestQuantityNotInvoiced = int.MinValue;
            this.WaitingQuantitySmallestUnit = int.MinValue;
            this.RowNumber = int.MinValue;
            this.Orderdetailreserved = int.MinValue;
            this.OrderdetailClosed = int.MinValue;
            this.VatIncluded = int.MinValue;
            // VatAmount needs double.MinValue rather than float.MinValue. float.MinValue widened
            // to double is about -3.4E+38, which does not equal the DefaultValue, so the field
            // would always be written.
            this.VatAmount = double.MinValue;
            this.DiscountIndex = int.MinValue;
            this.VatAmountPart1 = float.MinValue;
            this.CampaignAllocationUsed = int.MinValue;
            this.EditReasonId = int.MinValue;
            this.QuantityRemainingInBaseUnit = int.MinValue;
            this.QuantityExpeditionedInBaseUnit = int.MinValue;
            this.QuantityCompletedInBaseUnit = int.MinValue;
            this.QuantityInvoicedInBaseUnit = int.MinValue;
            this.QuantityDispatchedInBaseUnit = int.MinValue;
        }
    }
}
