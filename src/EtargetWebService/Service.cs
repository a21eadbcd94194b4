/*
 * Declares plain data classes that XmlSerializer reads and writes as XML, in the schema namespace
 * named by each class's XmlType attribute, with each public field becoming a child element of the
 * same name. Numeric fields carry a DefaultValue attribute naming a sentinel, and the constructors
 * assign that same sentinel. A field the caller never sets therefore equals its default and is
 * left out of the written XML, and a field missing from incoming XML keeps the sentinel. String,
 * array and object fields start as null and are left out while null. The classes link to one
 * another both by id fields and by nested objects or arrays, and nothing here keeps the two in
 * step.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using bravaNia.EtargetWebService;
namespace bravaNia.EtargetWebService {
    #pragma warning disable 1591
    
    /// <summary>
    /// A stock document header. Its lines sit in StockDocumentDetails and its customer in an
    /// embedded Customer object. DebuggerStepThrough makes the debugger step over this class's
    /// code, such as the constructor, instead of stopping in it. DesignerCategory("code") makes
    /// Visual Studio open the file as code rather than in a designer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class StockDocument {
        
        /// <summary>
        /// int.MinValue stands for "not set". XmlSerializer skips a field whose value equals its
        /// DefaultValue, so a real id equal to int.MinValue could never be sent. For example, a new
        /// StockDocument with only Id set to 5 serializes to a document whose sole child element is
        /// Id with the value 5.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Id;
        
        /// <summary>
        /// Strings carry no DefaultValue, so null is the unset state and is not written. An empty
        /// string is written as an empty element and reads back as an empty string, not as null.
        /// </summary>
        public string UniqueCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DocumentTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int StockLoadingDocumentId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ExtId;
        
        public string ExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int InvoiceId;
        
        public string DocumentCodePrefix;
        
        /// <summary>
        /// The begin and end numbers are kept apart from DocumentCodePrefix and
        /// DocumentCodePostfix. This class never combines them into one code, and nothing here
        /// checks that the begin number is at most the end number.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DocumentCodeBeginNo;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DocumentCodeEndNo;
        
        public string DocumentCodePostfix;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ImportWarehouseId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ExportWarehouseId;
        
        /// <summary>
        /// DetailCount is independent of the length of StockDocumentDetails. It stays int.MinValue
        /// unless set, even when the array holds items, so the two can disagree.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DetailCount;
        
        /// <summary>
        /// Times are carried as plain strings, so XmlSerializer neither parses nor checks them.
        /// Whatever text arrives is kept as is. The same holds for CancelTime, TransferTime,
        /// InsertTime, LastPrintTime, ModificationDate and CancelDate.
        /// </summary>
        public string DocumentTime;
        
        public string Note;
        
        /// <summary>
        /// This flag is an int rather than a bool, so "not sent" (int.MinValue) can be told apart
        /// from 0. Because int.MinValue is nonzero, a test for nonzero alone would treat an unset
        /// flag as on. The same applies to IsCancelled, IsInvoiced, IsModified and
        /// WaitingLimitApprove.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int IsDraft;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int IsCancelled;
        
        public string CancelTime;
        
        /// <summary>
        /// The sentinel comes from parsing the attribute's string as a double. XmlSerializer
        /// compares the field to that default for equality, so the constructor literal must be
        /// exactly the same number or unset amounts get written out. Summing amounts without
        /// checking for the sentinel gives meaningless results: GrossAmount 100 plus an unset
        /// VatAmount comes to about -3.4E+38.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double GrossAmount;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double VatAmount;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalAmount;
        
        public string TransferTime;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int TransferState;
        
        public string TransferStateNote;
        
        /// <summary>
        /// The inserting user is held as a string, while ModifierUserId below is an int with a
        /// sentinel, so the two user fields cannot be compared directly.
        /// </summary>
        public string InserterUserId;
        
        public string InsertTime;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CustomerId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int IsInvoiced;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int IsModified;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int WaitingLimitApprove;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int PrintCount;
        
        public string LastPrintTime;
        
        public string OrderListRelatedIds;
        
        /// <summary>
        /// When not null, this array is written as a StockDocumentDetails wrapper element holding
        /// one child element per item, each named after the item type. A null array writes nothing,
        /// while an empty array writes an empty wrapper.
        /// </summary>
        public StockDocumentTransaction[] StockDocumentDetails;
        
        /// <summary>
        /// The nested Customer and CustomerId are separate fields. Setting one does not fill in or
        /// check the other.
        /// </summary>
        public Customer Customer;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CompanyId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModificationTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierUserId;
        
        public string CancelDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int SalesmanId;
        
        public string CustomerDocumentBeginNo;
        
        /// <summary>
        /// Assigns every field that has a DefaultValue attribute the same sentinel the attribute
        /// names, so an untouched instance serializes to an element with no children. A field added
        /// with the attribute but not assigned here would start at 0, differ from its default and
        /// be written as 0. A field assigned here without the attribute would have its sentinel
        /// written out.
        /// </summary>
        public StockDocument() {
            this.Id = int.MinValue;
            this.DocumentTypeId = int.MinValue;
            this.StockLoadingDocumentId = int.MinValue;
            this.ExtId = int.MinValue;
            this.InvoiceId = int.MinValue;
            this.DocumentCodeBeginNo = int.MinValue;
            this.DocumentCodeEndNo = int.MinValue;
            this.ImportWarehouseId = int.MinValue;
            this.ExportWarehouseId = int.MinValue;
            this.DetailCount = int.MinValue;
            this.IsDraft = int.MinValue;
            this.IsCancelled = int.MinValue;
            this.GrossAmount = -3.4028234663852886E+38;
            this.VatAmount = -3.4028234663852886E+38;
            this.TotalAmount = -3.4028234663852886E+38;
            this.TransferState = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CustomerId = int.MinValue;
            this.IsInvoiced = int.MinValue;
            this.IsModified = int.MinValue;
            this.WaitingLimitApprove = int.MinValue;
            this.PrintCount = int.MinValue;
            this.CompanyId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.SalesmanId = int.MinValue;
        }
    }
    
    /// <summary>
    /// A small customer reference with no DefaultValue attributes and no explicit constructor. Its
    /// int fields start at 0 and are always written, so 0 cannot be told apart from "not set". The
    /// lowercase field names become the element names exactly as written, since XML names are
    /// case-sensitive.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class CustomerObj {
        
        public string customerExtCode;
        
        /// <summary>
        /// Unlike the id fields in the other classes, this one has no sentinel. An unset customerId
        /// serializes as 0.
        /// </summary>
        public int customerId;
        
        public int customerExtId;
    }
    
    /// <summary>
    /// A single line item. InvoiceList holds these in its InvoiceDetails array, and every numeric
    /// field follows the same sentinel scheme as StockDocument.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InvoiceDetail {
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Type;
        
        /// <summary>
        /// Meant to hold the Id of the parent InvoiceList, but nothing here copies the parent's Id
        /// into it when a line is added to InvoiceDetails.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int InvoiceListId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ProductId;
        
        /// <summary>
        /// The nested Product and the ProductId above, along with the ProductName and ProductCode
        /// strings below, are independent copies. Nothing keeps them consistent.
        /// </summary>
        public Product Product;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int UnitId;
        
        public Unit Unit;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int SelectedUnit;
        
        public string SelectedUnitName;
        
        /// <summary>
        /// Float fields use a float sentinel written with fewer digits than the double one. The two
        /// sentinels are different values, so a float sentinel copied into a double field does not
        /// match that field's default and is written out as if it were a real number.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float SelectedUnitx;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double VatPer;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double ProductPrice;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalCost;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalDiscount;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalVat;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double NetCost;
        
        /// <summary>
        /// Quantity is a double while OriginalUnitQuantity is a float, so copying between them in
        /// one direction loses precision.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double Quantity;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ExtId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ProductGroupId;
        
        public string OriginalUnitName;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float OriginalUnitQuantity;
        
        public string ProductName;
        
        public string ProductCode;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double UnitPrice;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ProductCurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ProductStockAlert;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderDetailId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderDetailExtId;
        
        public string OrderDetailExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int InvoiceDetailDetailTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ParentInvoiceDetailId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CampaignOverallId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CampaignOveritemId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CampaignPromotionId;
        
        public string CampaignOveritemSpeCode;
        
        public string CampaignOverallSpeCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int PromotionFromProductId;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float DiscountPer;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderDetailMTId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int WarehouseMainExtId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int WarehousePromotionExtId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int WarehouseSalesmanExtId;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double ListPrice;
        
        /// <summary>
        /// Six float discount slots. InvoiceList has three Discount fields of type double, so
        /// moving values between them changes the type as well as the count.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Discount1;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Discount2;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Discount3;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Discount4;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Discount5;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Discount6;
        
        /// <summary>
        /// Cancel is an int flag with the int.MinValue sentinel, and CancelDate is a separate
        /// string. Setting one does not set the other.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Cancel;
        
        public string CancelDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorProgramId;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModificationTypeId;
        
        /// <summary>
        /// Production and expiration dates are unparsed strings, as in the other classes.
        /// </summary>
        public string ProductionDate;
        
        public string ExpirationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ExpeditionDetailId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int VatIncluded;
        
        public string OrderListExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int RowNumberIndex;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double VatAmount;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DeservedPer;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double OriginalProductPrice;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DiscountIndex;
        
        /// <summary>
        /// An int here, but InvoiceList declares a TotalDiscountIncvat of type string. Moving the
        /// value between the two needs an explicit conversion.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int TotalDiscountIncvat;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float vatAmountPart1;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int SelectedWarehouseId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderListId;
        
        /// <summary>
        /// String with no default: null means "not set" and is not written.
        /// </summary>
        public string UniqueId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DispatchRelatedId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderRelatedId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int StockRelatedId;
        /// <summary>
        /// Sets every attributed field to its sentinel: int.MinValue for ints, the float literal
        /// for floats and the double literal for doubles. Each value must stay the same as its
        /// attribute for unset fields to be left out of the XML.
        /// </summary>
        public InvoiceDetail() {
            this.Id = int.MinValue;
            this.Type = int.MinValue;
            this.InvoiceListId = int.MinValue;
            this.ProductId = int.MinValue;
            this.UnitId = int.MinValue;
            this.SelectedUnit = int.MinValue;
            this.SelectedUnitx = -3.402823E+38F;
            this.VatPer = -3.4028234663852886E+38;
            this.ProductPrice = -3.4028234663852886E+38;
            this.TotalCost = -3.4028234663852886E+38;
            this.TotalDiscount = -3.4028234663852886E+38;
            this.TotalVat = -3.4028234663852886E+38;
            this.NetCost = -3.4028234663852886E+38;
            this.Quantity = -3.4028234663852886E+38;
            this.CurrentStateId = int.MinValue;
            this.ExtId = int.MinValue;
            this.ProductGroupId = int.MinValue;
            this.OriginalUnitQuantity = -3.402823E+38F;
            this.UnitPrice = -3.4028234663852886E+38;
            this.ProductCurrentStateId = int.MinValue;
            this.ProductStockAlert = int.MinValue;
            this.OrderDetailId = int.MinValue;
            this.OrderDetailExtId = int.MinValue;
            this.InvoiceDetailDetailTypeId = int.MinValue;
            this.ParentInvoiceDetailId = int.MinValue;
            this.CampaignOverallId = int.MinValue;
            this.CampaignOveritemId = int.MinValue;
            this.CampaignPromotionId = int.MinValue;
            this.PromotionFromProductId = int.MinValue;
            this.DiscountPer = -3.402823E+38F;
            this.OrderDetailMTId = int.MinValue;
            this.WarehouseMainExtId = int.MinValue;
            this.WarehousePromotionExtId = int.MinValue;
            this.WarehouseSalesmanExtId = int.MinValue;
            this.ListPrice = -3.4028234663852886E+38;
            this.Discount1 = -3.402823E+38F;
            this.Discount2 = -3.402823E+38F;
            this.Discount3 = -3.402823E+38F;
            this.Discount4 = -3.402823E+38F;
            this.Discount5 = -3.402823E+38F;
            this.Discount6 = -3.402823E+38F;
            this.Cancel = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.ExpeditionDetailId = int.MinValue;
            this.VatIncluded = int.MinValue;
            this.RowNumberIndex = int.MinValue;
            this.VatAmount = -3.4028234663852886E+38;
            this.DeservedPer = int.MinValue;
            this.OriginalProductPrice = -3.4028234663852886E+38;
            this.DiscountIndex = int.MinValue;
            this.TotalDiscountIncvat = int.MinValue;
            this.vatAmountPart1 = -3.402823E+38F;
            this.SelectedWarehouseId = int.MinValue;
            this.OrderListId = int.MinValue;
            this.DispatchRelatedId = int.MinValue;
            this.OrderRelatedId = int.MinValue;
            this.StockRelatedId = int.MinValue;
        }
    }
    
    /// <summary>
    /// A document header whose lines sit in InvoiceDetails. It also embeds Customer, Salesman,
    /// Payterm, ShipAddress, OrderList, Firm, PaytermGroup and Division objects next to their id
    /// fields. Each nested object is written as a child element when not null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InvoiceList {
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderListId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ExtId;
        
        public string ExtCode;
        
        public string Specode;
        
        public string Cyphcode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CustomerId;
        
        /// <summary>
        /// The Customer object, CustomerId and CustomerExtCode are three separate fields. Filling
        /// one does not fill the others.
        /// </summary>
        public Customer Customer;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int SalesmanId;
        
        public Salesman Salesman;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int PaytermId;
        
        public Payterm Payterm;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double PaytermEffectPer;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float DiscountPer;
        
        /// <summary>
        /// TotalCost and TotalCostText are separate. Nothing here formats the number into the text
        /// or parses the text back.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalCost;
        
        public string TotalCostText;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalDiscount;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalVat;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double NetCost;
        
        /// <summary>
        /// InvoiceDetailCount is not tied to the length of InvoiceDetails and stays int.MinValue
        /// unless set.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int InvoiceDetailCount;
        
        public string InvoiceDate;
        
        public string ShipDate;
        
        public string ApproveDate;
        
        public string ApproveIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ApproveUserId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int InvoiceTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int TransferState;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ShipAddressId;
        
        /// <summary>
        /// Written as a wrapper element with one InvoiceDetail child per item, and left out while
        /// null. Each item's own sentinels decide which of its fields appear.
        /// </summary>
        public InvoiceDetail[] InvoiceDetails;
        
        public Address ShipAddress;
        
        public OrderList OrderList;
        
        public string OrderListExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderListExtId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int FirmId;
        
        public Firm Firm;
        
        /// <summary>
        /// The PaytermGroup object and the PaytermGroupName and PaytermName strings are stored
        /// independently.
        /// </summary>
        public PaytermGroup PaytermGroup;
        
        public string PaytermGroupName;
        
        public string PaytermName;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CountForRebate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DivisionId;
        
        public Division Division;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double OverallTotalDiscount;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float CampaignOverallDiscountPer;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float SalesmanOverallDiscountPer;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderMTId;
        
        public string OrderDate;
        
        public string VisitReason;
        
        public string CampaignExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int SelectedCampaignId;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double TotalOveritemDiscount;
        
        /// <summary>
        /// Double discount slots here, unlike the float Discount1 to Discount6 on InvoiceDetail.
        /// The double sentinel is the marker for "unset".
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double Discount1;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double Discount2;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(double), "-3.4028234663852886E+38")]
        public double Discount3;
        
        public string TransferStateNote;
        
        public string DocumentBeginNo;
        
        public string DocumentEndNo;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Cancel;
        
        public string UpdateDate;
        
        public string CancelDate;
        
        public string CustomerExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int WarehouseId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorProgramId;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModificationTypeId;
        
        public string WarehouseNo;
        
        public string ExtDocumentNo;
        
        public string PartyNo;
        
        public string BeginDocumentPrefix;
        
        public string BeginDocumentPostfix;
        
        public string EndDocumentPrefix;
        
        public string EndDocumentPostfix;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DispatchId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int StockDocumentId;
        
        public string OrderListDocumentBeginNo;
        
        public string OrderListOrderDate;
        
        public string DispatchDocumentBeginNo;
        
        public string DispatchDispatchDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ApplyCampaign;
        
        public string UniqueId;
        
        /// <summary>
        /// Held as a string here, while InvoiceDetail holds a field of the same name as an int.
        /// </summary>
        public string TotalDiscountIncvat;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int BillAddressId;
        
        /// <summary>
        /// DueDate (string) and DueDay (int) are kept separately. Neither is worked out from the
        /// other or from InvoiceDate.
        /// </summary>
        public string DueDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DueDay;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CurrencyId;
        
        public string CustomerDocumentBeginNo;
        /// <summary>
        /// Gives every attributed field its sentinel so that an untouched invoice writes no numeric
        /// elements. Any numeric field added later needs both the attribute and a matching
        /// assignment here.
        /// </summary>
        public InvoiceList() {
            this.Id = int.MinValue;
            this.OrderListId = int.MinValue;
            this.ExtId = int.MinValue;
            this.CustomerId = int.MinValue;
            this.SalesmanId = int.MinValue;
            this.PaytermId = int.MinValue;
            this.PaytermEffectPer = -3.4028234663852886E+38;
            this.DiscountPer = -3.402823E+38F;
            this.TotalCost = -3.4028234663852886E+38;
            this.TotalDiscount = -3.4028234663852886E+38;
            this.TotalVat = -3.4028234663852886E+38;
            this.NetCost = -3.4028234663852886E+38;
            this.InvoiceDetailCount = int.MinValue;
            this.ApproveUserId = int.MinValue;
            this.InvoiceTypeId = int.MinValue;
            this.TransferState = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.ShipAddressId = int.MinValue;
            this.OrderListExtId = int.MinValue;
            this.FirmId = int.MinValue;
            this.CountForRebate = int.MinValue;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.DivisionId = int.MinValue;
            this.OverallTotalDiscount = -3.4028234663852886E+38;
            this.CampaignOverallDiscountPer = -3.402823E+38F;
            this.SalesmanOverallDiscountPer = -3.402823E+38F;
            this.OrderMTId = int.MinValue;
            this.SelectedCampaignId = int.MinValue;
            this.TotalOveritemDiscount = -3.4028234663852886E+38;
            this.Discount1 = -3.4028234663852886E+38;
            this.Discount2 = -3.4028234663852886E+38;
            this.Discount3 = -3.4028234663852886E+38;
            this.Cancel = int.MinValue;
            this.WarehouseId = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.DispatchId = int.MinValue;
            this.StockDocumentId = int.MinValue;
            this.ApplyCampaign = int.MinValue;
            this.BillAddressId = int.MinValue;
            this.DueDay = int.MinValue;
            this.CurrencyId = int.MinValue;
        }
    }
    
    /// <summary>
    /// A bank account record that OrderPaymentDetail embeds through its BankBranchAccount field. It
    /// also refers to a bank branch only by BankBranchId.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class BankBranchAccount {
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Id;
        
        public string ExtCode;
        
        public string Name;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int BankBranchId;
        
        public string AccountNo;
        
        public string BankIbanNo;
        
        /// <summary>
        /// Passive is an int flag: int.MinValue means "not sent", and a check for nonzero alone
        /// would count that as set.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Passive;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int DisplayOrder;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorUserId;
        
        public string CreationTime;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CurrentStateId;
        /// <summary>
        /// Sets each attributed int field to int.MinValue, matching the attributes, so only fields
        /// that were actually assigned are written.
        /// </summary>
        public BankBranchAccount() {
            this.Id = int.MinValue;
            this.BankBranchId = int.MinValue;
            this.Passive = int.MinValue;
            this.DisplayOrder = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CurrentStateId = int.MinValue;
        }
    }
    
    /// <summary>
    /// One payment entry, with amounts, document numbering, bank and card details and audit fields.
    /// Every numeric field uses the sentinel scheme.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class OrderPaymentDetail {
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ExtId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OrderPaymentId;
        
        public string OrderPaymentDate;
        
        /// <summary>
        /// A float keeps about seven significant digits, so amounts lose cents once they grow
        /// large. For example, 123456.78 is stored as 123456.78125, and larger amounts drift
        /// further.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Amount;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int PaymentTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int TransferState;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int IdentityTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreditCardTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int BankId;
        
        /// <summary>
        /// Stored as an int, so it can only hold values within the int range of about plus or minus
        /// 2.1 billion. XML text outside that range cannot be read into this field, and leading
        /// zeros are not kept.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreditCardNo;
        
        public string CreditCardOwner;
        
        /// <summary>
        /// Also an int, so the same range limit applies and leading zeros in the incoming text are
        /// lost.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int OwnerIdNo;
        
        public string BankBranch;
        
        public string PaymentTypeName;
        
        public string DocumentBeginNo;
        
        public string BeginDocumentPrefix;
        
        public string BeginDocumentSuffix;
        
        public string EndDocumentPrefix;
        
        public string EndDocumentSuffix;
        
        public string PaymentUniqueId;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int PaymentNumberOfInstallments;
        
        public string DocumentEndNo;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CreatorProgramId;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ModificationTypeId;
        
        public string RefCode;
        
        /// <summary>
        /// A float like Amount, with the same rounding. For example, a ClosedAmount of 123456.78
        /// reads back as 123456.78125.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float ClosedAmount;
        
        public string ClosedPaymentDetailRefCode;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int EffectBalance;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CustomerId;
        
        public string ExtCode;
        
        public string CompanyMapCode;
        
        public string TransferStateNote;
        
        public string DocumentSerialNo;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int PaymentSubTypeId;
        
        public string OwnerName;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int WasOpen;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int ClosedPaymentDetailId;
        
        public string BankName;
        
        public string CaseNo;
        
        public string GuarantorName;
        
        public string Location;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int CityId;
        
        public string BankAccNo;
        
        public string BankIbanNo;
        
        public string CityName;
        
        /// <summary>
        /// The embedded BankBranchAccount and BankBranchAccountId are not kept in step. The
        /// account's own Id may differ from this field.
        /// </summary>
        public BankBranchAccount BankBranchAccount;
        
        [System.ComponentModel.DefaultValueAttribute(System.Int32.MinValue)]
        public int BankBranchAccountId;
        /// <summary>
        /// Assigns each attributed field its sentinel: int.MinValue for the ints and the float
        /// literal for Amount and ClosedAmount. Each matches its DefaultValue, so an unset payment
        /// writes none of these elements.
        /// </summary>
        public OrderPaymentDetail() {
            this.Id = int.MinValue;
            this.ExtId = int.MinValue;
            this.OrderPaymentId = int.MinValue;
            this.Amount = -3.402823E+38F;
            this.CurrentStateId = int.MinValue;
            this.PaymentTypeId = int.MinValue;
            this.TransferState = int.MinValue;
            this.IdentityTypeId = int.MinValue;
            this.CreditCardTypeId = int.MinValue;
            this.BankId = int.MinValue;
            this.CreditCardNo = int.MinValue;
            this.OwnerIdNo = int.MinValue;
            this.PaymentNumberOfInstallments = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.ClosedAmount = -3.402823E+38F;
            this.EffectBalance = int.MinValue;
            this.CustomerId = int.MinValue;
            this.PaymentSubTypeId = int.MinValue;
            this.WasOpen = int.MinValue;
            this.ClosedPaymentDetailId = int.MinValue;
            this.CityId = int.MinValue;
            this.BankBranchAccountId = int.MinValue;
        }
    }
}
