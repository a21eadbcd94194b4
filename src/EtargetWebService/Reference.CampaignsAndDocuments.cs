/*
 * Data classes that a SOAP client built on XmlSerializer turns into, and reads back from, XML
 * elements in the service's schema namespace; they hold only public fields and no logic. Most
 * numeric fields start at a sentinel that is repeated in their DefaultValueAttribute, so the
 * serializer leaves out any field still holding it, and a missing element reads back as that
 * sentinel. The sentinel, not zero, therefore marks "not set". Null strings, objects and arrays
 * are also left out. Some classes nest others, such as DispatchList holding DispatchDetail rows,
 * and every date travels as an unparsed string.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Xml;
    
    
    /// <summary>
    /// The namespace in XmlTypeAttribute must match the service schema for requests and responses
    /// to bind. Element names come straight from the field names, because no field carries an
    /// XmlElement override, so renaming a field changes the wire format.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CampaignOveritem {
        
        /// <summary>
        /// The pattern used for ints throughout: the initializer and DefaultValueAttribute both
        /// hold the smallest int. An untouched field equals its default, so XmlSerializer skips it.
        /// A caller who sets 0 sends an explicit 0, so check for the sentinel rather than 0 to test
        /// "unset".
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CampaignId = -2147483648;
        
        public string CampaignName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CampaignRuleId = -2147483648;
        
        /// <summary>
        /// String filters are sent verbatim, and nothing here parses or validates them. A null
        /// value is omitted, while an empty string is written as an empty element, so the two can
        /// reach the service differently.
        /// </summary>
        public string ProductIn;
        
        public string ProductOut;
        
        public string ProductGroupIn;
        
        public string ProductGroupOut;
        
        /// <summary>
        /// Float sentinels pass DefaultValueAttribute a type and a string, which is converted to
        /// float when the attribute is read. The string and the initializer literal are the same
        /// number, so an untouched field compares equal and is skipped. If either copy is edited
        /// alone, every untouched field gets serialized.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float MinCost = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float MaxCost = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float MinQuantity = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float MaxQuantity = -3.402823E+38F;
        
        /// <summary>
        /// DiscountPer and DiscountValue are independent fields. Setting one leaves the other at
        /// the sentinel, so only the one that was set is written.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float DiscountPer = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float DiscountValue = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        /// <summary>
        /// The Str-prefixed fields are separate from ProductIn and its siblings. Nothing in this
        /// class keeps the two sets consistent, and each is serialized only when non-null.
        /// </summary>
        public string StrProductIn;
        
        public string StrProductOut;
        
        public string StrProductGroupIn;
        
        public string StrProductGroupOut;
        
        /// <summary>
        /// The nested Campaign is written inline as a child element when non-null. CampaignId above
        /// is a separate field and is not filled from this object or checked against it.
        /// </summary>
        public Campaign Campaign;
        
        /// <summary>
        /// Dates are plain strings, so the format is whatever the caller puts in or the service
        /// returns. No DateTime conversion happens here.
        /// </summary>
        public string BeginDate;
        
        public string EndDate;
        
        public string ProductGroupCodeDetailIn;
        
        public string ExtCode;
        
        public string SpeCode;
        
        /// <summary>
        /// MaxApply and LeftApply share the int sentinel. A LeftApply of 0 is sent as a real 0,
        /// while an untouched one is omitted.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int MaxApply = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int LeftApply = -2147483648;
        
        public string ExtCodePattern;
        
        public string SpecodePattern;
        
        public string CyphcodePattern;
        
        public string RegionIn;
        
        public string RegionOut;
        
        public string CityIn;
        
        public string CityOut;
        
        public string CustomerGroupIn;
        
        public string CustomerGroupOut;
        
        public string CustomerIn;
        
        public string CustomerOut;
        
        public string CustomerGroupCodeDetailIn;
        
        public string CustomerExtCodePattern;
        
        public string CustomerSpeCodePattern;
        
        public string CustomerCyphCodePattern;
        
        public string BrandIn;
        
        public string BrandOut;
        
        public string BrandGroupIn;
        
        public string BrandGroupOut;
        
        public string ModificationDate;
        
        /// <summary>
        /// Audit fields such as ModifierUserId follow the same sentinel rule, so a caller that
        /// never sets them sends no audit values for them.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId = -2147483648;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId = -2147483648;
    }
    
    /// <summary>
    /// Fields here have no DefaultValueAttribute and no initializer, so GroupCodeIndex is always
    /// serialized, and an unset value goes out as 0. Whether EtargetObject and CampaignDirection
    /// are written depends on their own types.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class CampaignReferenceObject {
        
        public int GroupCodeIndex;
        
        public EtargetObjects EtargetObject;
        
        /// <summary>
        /// Value comes paired with ValueSeparator, but this class does not split Value. Any
        /// splitting is left to whoever reads both fields.
        /// </summary>
        public string Value;
        
        public string ValueSeparator;
        
        public CampaignDirection CampaignDirection;
    }
    
    /// <summary>
    /// Pairs one CampaignOveritem with its reference objects in a single serialized element.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class CampaignOveritemWrapper {
        
        /// <summary>
        /// A null array is omitted entirely, while an empty array is written as an empty element,
        /// so the receiver can tell "none sent" from "sent empty".
        /// </summary>
        public CampaignReferenceObject[] CampaignReferenceObjects;
        
        public CampaignOveritem CampaignOveritem;
    }
    
    /// <summary>
    /// Links a campaign to the campaign it applies, carrying both ids and both objects. The
    /// serializer writes the ids and objects independently and does not check that they agree.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CampaignRelation {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId = -2147483648;
        
        public string ExtCode;
        
        public string Name;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CampaignId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ApplyCampaignId = -2147483648;
        
        /// <summary>
        /// Priority uses the int sentinel, so an unset priority is absent from the XML rather than
        /// 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Priority = -2147483648;
        
        public string BeginDate;
        
        public string EndDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        public Campaign Campaign;
        
        public Campaign ApplyCampaign;
    }

    /// <summary>
    /// One line of a DispatchList. Its doubles use a double sentinel with the plain double
    /// DefaultValueAttribute constructor, so no string conversion is involved, unlike the float
    /// fields elsewhere.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DispatchDetail {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DispatchListId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int UnitId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SelectedUnit = -2147483648;
        
        public string SelectedUnitName;
        
        /// <summary>
        /// Double sentinel: the initializer and attribute hold the same literal, so an untouched
        /// field is skipped. A genuine 0.0 is written.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double SelectedUnitx = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double ProductPrice = -3.4028234663852886E+38;
        
        /// <summary>
        /// Totals are not computed from price and quantity. For example, setting Quantity to 2 and
        /// ProductPrice to 10 leaves TotalCost at the sentinel, so it is omitted unless the caller
        /// also assigns 20.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double TotalCost = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double TotalVat = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double NetCost = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double Quantity = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductGroupId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrencyId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DispatchDetailTypeId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorUserId = -2147483648;
        
        /// <summary>
        /// IP and creator fields are free strings, and a null one is omitted.
        /// </summary>
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorProgramId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId = -2147483648;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId = -2147483648;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId = -2147483648;
        
        /// <summary>
        /// Cancel is an int, so it has three observable states: the sentinel when unset, or
        /// whatever values the caller and service assign.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Cancel = -2147483648;
        
        public string CancelDate;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int RowNumber = -2147483648;
        
        public string UniqueId;

        /// <summary>
        /// Customer is serialized inline when non-null. No shown field links it to an id on this
        /// line.
        /// </summary>
        public Customer Customer;

        /// <summary>
        /// OrderRelatedId is a single int per line. The parent DispatchList keeps a separate string
        /// field, OrderListRelatedIds.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int OrderRelatedId = -2147483648;
    }
    
    /// <summary>
    /// A dispatch document header whose lines travel in DispatchDetails. All numeric header fields
    /// use sentinels, so only what the caller sets is sent.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DispatchList {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        public string UniqueCode;
        
        public string ExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrencyId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CustomerId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DispatchTypeId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double TotalCost = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double TotalVat = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double NetCost = -3.4028234663852886E+38;
        
        /// <summary>
        /// DispatchDetailCount is not derived from DispatchDetails. With three detail rows and no
        /// assignment it still holds the sentinel and is omitted.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DispatchDetailCount = -2147483648;
        
        public string DispatchDate;
        
        /// <summary>
        /// The document numbers and their prefix and suffix pieces are kept as six separate
        /// strings. Nothing here joins them into a full number.
        /// </summary>
        public string DocumentBeginNo;
        
        public string DocumentEndNo;
        
        public string BeginDocumentPrefix;
        
        public string BeginDocumentSuffix;
        
        public string EndDocumentPrefix;
        
        public string EndDocumentSuffix;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WarehouseType = -2147483648;
        
        public string Comment;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DimTimeId = -2147483648;
        
        public string InsertDate;
        
        public string ApproveDate;
        
        public string ApproveIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ApproveUserId = -2147483648;
        
        public string RejectedDate;
        
        public string RejectedIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int RejectedUserId = -2147483648;
        
        /// <summary>
        /// TransferState and TransferStateNote are independent. The note can be sent while the
        /// state stays at the sentinel and is absent.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TransferState = -2147483648;
        
        public string TransferStateNote;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        public string CompanyMapCode;
        
        public string LastEditTime;
        
        public string TransferLockTime;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WarehouseId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Cancel = -2147483648;
        
        public string CancelDate;
        
        public string CreationDate;
        
        public string UpdateDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorUserId = -2147483648;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorProgramId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId = -2147483648;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId = -2147483648;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId = -2147483648;
        
        /// <summary>
        /// These status flags are ints with the sentinel default rather than bools, so "not set"
        /// stays distinct from any assigned value.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsTotallyInvoiced = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsAllDetailUsed = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsInvoiced = -2147483648;
        
        public Customer Customer;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WaitingLimitApprove = -2147483648;
        
        /// <summary>
        /// A single string, unlike the int OrderRelatedId on each DispatchDetail. This class does
        /// not parse it or relate the two.
        /// </summary>
        public string OrderListRelatedIds;
        
        /// <summary>
        /// Detail rows are written as a nested array. The class does not check that each row's
        /// DispatchListId matches this header's Id.
        /// </summary>
        public DispatchDetail[] DispatchDetails;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int StockDocumentId = -2147483648;
        
        public string CustomerDocumentBeginNo;
    }
    
    /// <summary>
    /// Field names are lowercase and, with no override, become the element names as written. No
    /// field has a default, so all are always sent: an unset customerBalance goes out as 0, and a
    /// null customerExtCode is omitted.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class CustomerBalance {
        public string customerExtCode;
        
        public float customerBalance;
        
        public int customerExtId;
    }
    
    /// <summary>
    /// One line of a StockLoadingDemand. Amount is an int, while Price and Total are floats with
    /// the float sentinel.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class StockLoadingDemandDetail {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Amount = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Price = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int StockLoadingDemandId = -2147483648;
        
        /// <summary>
        /// UnitIndex and the five Unit factor fields sit side by side. No code here selects or
        /// applies one of them, so callers must set each value they need.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int UnitIndex = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int UnitId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unitx = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit2x = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit3x = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit4x = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit5x = -3.402823E+38F;
        
        /// <summary>
        /// Total is not computed from Amount and Price. For example, Amount 5 and Price 2 leave
        /// Total at the sentinel unless it is assigned.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Total = -3.402823E+38F;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionType = -2147483648;
        
        /// <summary>
        /// ActionHistory is a free string sent as-is and omitted when null.
        /// </summary>
        public string ActionHistory;
    }
    
    /// <summary>
    /// A demand header that carries its detail lines inline. Child StockLoadingDemandId values are
    /// not filled in from this Id.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StockLoadingDemand {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanId = -2147483648;
        
        public string DemandDate;
        
        public string DocumentNo;
        
        public string DocumentDate;
        
        /// <summary>
        /// IsCanceled is an int flag with the sentinel default, so an untouched demand sends no
        /// cancel value at all.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsCanceled = -2147483648;
        
        public string Note;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId = -2147483648;
        
        /// <summary>
        /// A null array sends no detail lines, while an empty array sends an empty element.
        /// </summary>
        public StockLoadingDemandDetail[] StockLoadingDemandDetails;
        
        public string UniqueCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TransferState = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionType = -2147483648;
        
        public string ActionHistory;
    }
    
    /// <summary>
    /// A compact customer-on-route record. None of its ints has a default, so all four are always
    /// serialized, and unset values go out as 0, unlike the sentinel-based CustomerOnRoute.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SimpleCOR {
        
        public int CustomerId;
        
        public string CustomerMapCode;
        
        public int RouteType;
        
        public int Position;
    }

    /// <summary>
    /// The fuller route-membership record. Every int uses the sentinel, so only fields that were
    /// assigned reach the XML.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerOnRoute {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int RouteId = -2147483648;
        
        public string RouteName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CustomerId = -2147483648;
        
        public string CustomerName;
        
        /// <summary>
        /// CustomerPosition follows the sentinel rule, so a position of 0 is sent but an unassigned
        /// one is not.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CustomerPosition = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TransferState = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int RouteType = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorUserId = -2147483648;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorProgramId = -2147483648;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId = -2147483648;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId = -2147483648;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId = -2147483648;
    }

    /// <summary>
    /// Department carries both ids, such as FirmId and DivisionId, and the matching nested objects.
    /// Each is serialized on its own, and nothing keeps them consistent.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Department {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        public string No;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId = -2147483648;
        
        public string Name;
        
        public string Spec1;
        
        public string Spec2;
        
        public string Spec3;
        
        public string Spec4;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
        
        /// <summary>
        /// ParentId and HierarchyCode are stored separately. This class neither builds nor checks
        /// the hierarchy.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ParentId = -2147483648;
        
        public string HierarchyCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId = -2147483648;
        
        public string ExtCode;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId = -2147483648;
        
        public Firm Firm;
        
        public Division Division;
    }

    /// <summary>
    /// Maps a product to a customer-side code and name. The customer is carried as a nested object
    /// rather than an id, and it is omitted when null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductCustomerMapping {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId = -2147483648;
        
        public Customer Customer;
        
        public string ExtCode;
        
        public string ExtName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId = -2147483648;
    }

    /// <summary>
    /// A stock movement row. Quantity appears as an int count in units and as a double in the base
    /// unit, and no conversion between them happens here.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StockDocumentTransaction {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DocumentId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WarehouseId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int UnitId = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int UnitIndex = -2147483648;
        
        /// <summary>
        /// UnitX is a double here, while the matching factors in StockLoadingDemandDetail are
        /// floats, so values moved between the two classes change precision.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double UnitX = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int QuantityInUnits = -2147483648;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double QuantityInBaseUnit = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double Price = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double VatPercentage = -3.4028234663852886E+38;
        
        /// <summary>
        /// GrossAmount, VatAmount and TotalAmount are not derived from Price and VatPercentage.
        /// Each is omitted until assigned.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double GrossAmount = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double VatAmount = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38)]
        public double TotalAmount = -3.4028234663852886E+38;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsCancelRow = -2147483648;
        
        public string TransactionTime;
        
        public string InsertTime;
        
        /// <summary>
        /// VatIncluded is an int flag with the sentinel default, so whether it is sent depends only
        /// on whether it was assigned.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int VatIncluded = -2147483648;
        
        public string UniqueCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int OrderRelatedId = -2147483648;
    }
}
