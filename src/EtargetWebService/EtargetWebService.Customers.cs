/*
 * Defines the XML message shapes for the web service: customers with their addresses, tax and risk
 * data, customer groups, campaigns, salesman route patterns, cancelled invoices, price lists and
 * expedition lines waiting to be invoiced. Each type is a class of public fields that
 * XmlSerializer maps to elements in one shared schema namespace, with nested objects and arrays
 * written as child elements. Every numeric field except PriceListAll.ExtId has a
 * DefaultValueAttribute whose value its class's constructor also assigns, so a field nobody sets
 * is left out of the XML and a missing element reads back as that sentinel. No logic lives here:
 * callers fill fields before a call and read them after one.
 */
namespace bravaNia.EtargetWebService {
    /// <summary>
    /// The Customer record as the service's schema sees it. Each field name is used as the XML
    /// element name, so renaming a field, even to fix its spelling, changes the element the service
    /// receives or expects. The XmlType namespace must match the service schema exactly, or
    /// elements will not bind on deserialization. DebuggerStepThrough makes the debugger step over
    /// this type's code, and DesignerCategory("code") makes the designer open it as code.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Customer {
        
        /// <summary>
        /// int.MinValue marks the field as unset. XmlSerializer skips a member whose value equals
        /// its DefaultValueAttribute, and the constructor starts Id at that value, so a new
        /// Customer sends no Id element. When a response has no Id element, the field keeps
        /// int.MinValue and not 0, so a caller should test for int.MinValue to see whether a value
        /// arrived. This also means a real value of int.MinValue can never be sent.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        /// <summary>
        /// String fields have no DefaultValueAttribute. They start as null and a null one is left
        /// out of the XML, so null means "not sent" while an empty string is still written as an
        /// empty element.
        /// </summary>
        public string ExtCode;
        
        public string SpeCode;
        
        public string CyphCode;
        
        /// <summary>
        /// Billing and shipping addresses are separate Address objects. Either can be null and is
        /// then left out. Nothing here copies one into the other or keeps them consistent.
        /// </summary>
        public Address BillAddress;
        
        /// <summary>
        /// These flat city names sit beside the structured Address.City. No code here keeps them in
        /// line with the address objects.
        /// </summary>
        public string SubcityName;
        
        public string CityName;
        
        public Address ShipAddress;
        
        /// <summary>
        /// Links to another customer by id, with int.MinValue meaning no parent was sent.
        /// ParentCustomerMapCode further down carries a text reference, and nothing here ties the
        /// two together.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ParentCustomerId;
        
        public string AccCode;
        
        public string Name;
        
        public string ShortName;
        
        /// <summary>
        /// Tax and risk data are nested objects with their own sentinel defaults. A Customer whose
        /// CustomerTax or CustomerRisk is null sends no element for them at all. That differs from
        /// sending an object whose fields are all unset, which still writes an empty parent
        /// element.
        /// </summary>
        public CustomerTax CustomerTax;
        
        public CustomerRisk CustomerRisk;
        
        public string ShipDays;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int TransferState;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Type;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        /// <summary>
        /// Serialized as a wrapper element with one child per group. A null array writes nothing,
        /// while an empty array writes an empty wrapper. CustomerGroupId is a separate scalar and
        /// is not checked against the array's contents.
        /// </summary>
        public CustomerGroup[] CustomerGroups;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CustomerGroupId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RouteId;
        
        /// <summary>
        /// The double sentinel is float.MinValue widened to double, and the constructor assigns the
        /// same literal. The attribute and the initial value must stay the same number, or an
        /// untouched Balance would be written as a huge negative amount instead of being left out.
        /// A true balance of exactly this value could not be sent.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.40282346638528868E+38)]
        public double Balance;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyEtargetId;
        
        /// <summary>
        /// GroupCode1 through GroupCode20 are twenty independent int fields, each with the
        /// int.MinValue sentinel and each set in the constructor. Any one of them can be sent
        /// alone. The GroupCodes array below is a separate member, and nothing here keeps it in
        /// step with these scalars.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode1;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode2;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode3;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode4;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode5;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode6;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode7;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode8;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode9;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode10;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode11;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode12;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode13;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode14;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode15;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode16;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode17;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode18;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode19;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupCode20;
        
        public GroupCodes[] GroupCodes;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int FirmId;
        
        /// <summary>
        /// Firm, Division, Campaign and Salesman are nested objects, while FirmId, DivisionId,
        /// DefaultCampaignId and DefaultSalesmanId are plain ids. Both forms can be sent together,
        /// and no code here checks that an id matches the id inside its object.
        /// </summary>
        public Firm Firm;
        
        public Division Division;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ShipmentDelay;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DefaultCampaignId;
        
        public Campaign Campaign;
        
        public Salesman Salesman;
        
        public string GlnCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DefaultSalesmanId;
        
        public string Address1;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorProgramId;
        
        /// <summary>
        /// Dates are carried as strings and are never parsed here. The text goes out exactly as the
        /// caller formats it, and no format is checked before sending.
        /// </summary>
        public string CreationDate;
        
        public string ParentCustomerMapCode;
        
        public string ExtCodeOld;
        
        /// <summary>
        /// These int fields use the same int.MinValue sentinel, so an unset value is neither 0 nor
        /// 1. Code that treats nonzero as true would read the sentinel as true unless it checks for
        /// int.MinValue first.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsJoker;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompletelyTransferred;
        
        /// <summary>
        /// Same float-based double sentinel as Balance, also assigned in the constructor. The field
        /// name is used as the element name exactly as spelled.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.40282346638528868E+38)]
        public double OpennigBalance;
        
        /// <summary>
        /// Treated as a bitset, the sentinel int.MinValue has only the top bit set. So int.MinValue
        /// &amp; 1 is 0, but int.MinValue &amp; int.MinValue is nonzero. A caller must rule out the
        /// sentinel before testing bits, or an unset value will look as if the highest flag is on.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int GroupingTypeBitset;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ErpDocumentTypeId;
        
        public string TransferStateNote;
        
        public string TAPDK;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DisplayOrder;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DefaultPaytermId;
        
        public string EligibleOperation;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtUid;
        
        public string AddField1;
        
        public string AddField2;
        
        public string AddField3;
        
        public string TradingGroup;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierProgramId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModificationTypeId;
        
        public string TransferCode;
        
        public string RegionExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExemptVat;
        
        public string SpeCode2;
        
        public string SpeCode3;
        
        public string SpeCode4;
        
        public string SpeCode5;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DueDay;
        
        /// <summary>
        /// Sets every numeric field to the value named in its DefaultValueAttribute. An object that
        /// is constructed but not filled therefore serializes to an element with no numeric
        /// children. Reference and string fields stay null and are also left out. When adding a
        /// numeric field, give it both the attribute and a matching assignment here. If either is
        /// missing, the field is either always written as 0 or written as the sentinel.
        /// </summary>
        public Customer() {
            this.Id = int.MinValue;
            this.ExtId = int.MinValue;
            this.ParentCustomerId = int.MinValue;
            this.TransferState = int.MinValue;
            this.Type = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CustomerGroupId = int.MinValue;
            this.RouteId = int.MinValue;
            // Must be the same literal as the attribute on Balance, so the serializer's equality
            // check treats the value as unset.
            this.Balance = -3.40282346638528868E+38;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.GroupCode1 = int.MinValue;
            this.GroupCode2 = int.MinValue;
            this.GroupCode3 = int.MinValue;
            this.GroupCode4 = int.MinValue;
            this.GroupCode5 = int.MinValue;
            this.GroupCode6 = int.MinValue;
            this.GroupCode7 = int.MinValue;
            this.GroupCode8 = int.MinValue;
            this.GroupCode9 = int.MinValue;
            this.GroupCode10 = int.MinValue;
            this.GroupCode11 = int.MinValue;
            this.GroupCode12 = int.MinValue;
            this.GroupCode13 = int.MinValue;
            this.GroupCode14 = int.MinValue;
            this.GroupCode15 = int.MinValue;
            this.GroupCode16 = int.MinValue;
            this.GroupCode17 = int.MinValue;
            this.GroupCode18 = int.MinValue;
            this.GroupCode19 = int.MinValue;
            this.GroupCode20 = int.MinValue;
            this.DivisionId = int.MinValue;
            this.FirmId = int.MinValue;
            this.ShipmentDelay = int.MinValue;
            this.DefaultCampaignId = int.MinValue;
            this.DefaultSalesmanId = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.IsJoker = int.MinValue;
            this.CompletelyTransferred = int.MinValue;
            this.OpennigBalance = -3.40282346638528868E+38;
            this.GroupingTypeBitset = int.MinValue;
            this.ErpDocumentTypeId = int.MinValue;
            this.DisplayOrder = int.MinValue;
            this.DefaultPaytermId = int.MinValue;
            this.ExtUid = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.ExemptVat = int.MinValue;
            this.DueDay = int.MinValue;
        }
    }
    
    /// <summary>
    /// A postal and contact record used for both the billing and shipping addresses of a customer.
    /// Its ints use the same int.MinValue sentinel, and all strings, including the phone, email and
    /// size fields, are free text with no checking here.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Address {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        public string Address1;
        
        public string Address2;
        
        public string Contact;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int LanguageId;
        
        public string Street;
        
        public string AppNo;
        
        public string District;
        
        public string Quarter;
        
        public string Web;
        
        public string Email;
        
        public string Phone1;
        
        public string Phone2;
        
        public string Fax;
        
        public string Subcity;
        
        /// <summary>
        /// The city is sent as a structured City object, while CityString carries free text. Both
        /// may be present, and this class does not reconcile them.
        /// </summary>
        public City City;
        
        public Country Country;
        
        /// <summary>
        /// The owning customer's id, sent only when set. Nothing here requires it to match the
        /// Customer that holds this address.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CustomerId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        public string Email1;
        
        public string Email2;
        
        public string Email3;
        
        public string CityString;
        
        public string ExtCode;
        
        public string Name;
        
        public string Barcode;
        
        public string Gsm1;
        
        public string Gsm2;
        
        public string EmployeeCount;
        
        public string Size;
        
        /// <summary>
        /// Covers all five int fields, so an unfilled Address sends only the strings and objects
        /// the caller has assigned.
        /// </summary>
        public Address() {
            this.Id = int.MinValue;
            this.ExtId = int.MinValue;
            this.LanguageId = int.MinValue;
            this.CustomerId = int.MinValue;
            this.CurrentStateId = int.MinValue;
        }
    }

    /// <summary>
    /// A city with an optional region and country. CountryId and CountryName repeat what the nested
    /// Country can hold, and nothing keeps the two forms in agreement.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class City {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        public string Name;
        
        public string Code;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CountryId;
        
        public string CountryName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RegionId;
        
        public string RegionName;

        /// <summary>
        /// A nested Country is serialized inside the City element. Address also has its own
        /// Country, so the country can appear twice in one address.
        /// </summary>
        public Country Country;

        /// <summary>
        /// Resets the four int fields to int.MinValue so that a City used only to carry a Name or
        /// Code sends just those elements.
        /// </summary>
        public City() {
            this.Id = int.MinValue;
            this.CountryId = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.RegionId = int.MinValue;
        }
    }
    
    /// <summary>
    /// The smallest lookup type here: an id, a name, a code and a state, with both ints starting at
    /// the sentinel.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Country {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        public string Name;
        
        public string Code;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        public Country() {
            this.Id = int.MinValue;
            this.CurrentStateId = int.MinValue;
        }
    }

    /// <summary>
    /// Tax registration data for a customer. The office name, office number, tax number and TCNo
    /// are all strings, so any leading zeros or separators go out exactly as written, with no
    /// format check.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerTax {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        public string OfficeName;
        
        public string OfficeNo;
        
        public string TaxNo;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        public string TCNo;
        
        public CustomerTax() {
            this.Id = int.MinValue;
            this.CurrentStateId = int.MinValue;
        }
    }

    /// <summary>
    /// Credit and risk figures for a customer. Amounts are float and state flags are int, each with
    /// its own sentinel, so any single figure can be sent without the others.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerRisk {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        /// <summary>
        /// The float sentinel is given as a string and converted to float by the attribute. The
        /// constructor assigns the same literal with an F suffix, so both yield the same float and
        /// an untouched field compares equal and is left out. Changing one literal without the
        /// other would make every unset amount appear in the XML.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float RiskLimit;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Risk;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float CheckMultiplier;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Deposit;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float CheckRisk;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float CheckGiroRisk;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float BondRisk;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float BondGiroRisk;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float WaybillRisk;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float OrderRisk;
        
        /// <summary>
        /// The five risk state fields are int. Their unset value is int.MinValue, not 0, so a
        /// reader must treat the sentinel as "not sent" and not as a valid state.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderRiskState;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ForwardRiskState;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int LoadingRiskState;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int WaybillRiskState;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int InvoiceRiskState;
        
        /// <summary>
        /// Sets all twelve amount and state fields to their sentinels in the same way as the
        /// attributes, so an empty risk object sends no numeric elements.
        /// </summary>
        public CustomerRisk() {
            this.Id = int.MinValue;
            this.RiskLimit = -3.402823E+38F;
            this.Risk = -3.402823E+38F;
            this.CheckMultiplier = -3.402823E+38F;
            this.CurrentStateId = int.MinValue;
            this.Deposit = -3.402823E+38F;
            this.CheckRisk = -3.402823E+38F;
            this.CheckGiroRisk = -3.402823E+38F;
            this.BondRisk = -3.402823E+38F;
            this.BondGiroRisk = -3.402823E+38F;
            this.WaybillRisk = -3.402823E+38F;
            this.OrderRisk = -3.402823E+38F;
            this.OrderRiskState = int.MinValue;
            this.ForwardRiskState = int.MinValue;
            this.LoadingRiskState = int.MinValue;
            this.WaybillRiskState = int.MinValue;
            this.InvoiceRiskState = int.MinValue;
        }
    }

    /// <summary>
    /// A customer group entry, serialized as an item in Customer.CustomerGroups. Like Customer, it
    /// carries FirmId and DivisionId next to full Firm and Division objects, and no code links
    /// them.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CustomerGroup {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        public string Name;
        
        /// <summary>
        /// A text pattern held as a plain string. It is neither interpreted nor checked anywhere in
        /// this class.
        /// </summary>
        public string CustomerPattern;
        
        public string CustomerGroupTreeName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int PaytermId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CustomerGroupTreeId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Type;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int FirmId;
        
        public string ExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DivisionId;
        
        public Firm Firm;
        
        public Division Division;
        
        public string CompanyName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DueDay;
        
        /// <summary>
        /// The emphasis period is two free-text date strings. Nothing here checks that the begin
        /// date comes before the end date, and either one may be missing.
        /// </summary>
        public string EmphasizeDateBegin;
        
        public string EmphasizeDateEnd;
        
        /// <summary>
        /// Covers all eleven int fields with int.MinValue, which matches their attributes.
        /// </summary>
        public CustomerGroup() {
            this.Id = int.MinValue;
            this.PaytermId = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CustomerGroupTreeId = int.MinValue;
            this.Type = int.MinValue;
            this.FirmId = int.MinValue;
            this.ExtId = int.MinValue;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.DivisionId = int.MinValue;
            this.DueDay = int.MinValue;
        }
    }

    /// <summary>
    /// A campaign definition whose scope is expressed as pairs of In and Out strings for regions,
    /// cities, customer groups, customers, salesman groups, salesmen, payterm groups and payterms.
    /// Every pair is free text passed through untouched, and a null member is simply not sent.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Campaign {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        public string Name;
        
        public string RegionIn;
        
        public string RegionOut;
        
        public string CityIn;
        
        public string CityOut;
        
        public string CustomerGroupIn;
        
        public string CustomerGroupOut;
        
        public string CustomerIn;
        
        public string CustomerOut;
        
        public string SalesmanGroupIn;
        
        public string SalesmanGroupOut;
        
        public string SalesmanIn;
        
        public string SalesmanOut;
        
        public string PaytermGroupIn;
        
        public string PaytermGroupOut;
        
        public string PaytermIn;
        
        public string PaytermOut;
        
        /// <summary>
        /// The campaign period is two free-text date strings. Their order and format are not
        /// checked here.
        /// </summary>
        public string BeginDate;
        
        public string EndDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        public string ExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyEtargetId;
        
        public string CustomerGroupCodeDetailIn;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Type;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int FirmId;
        
        public Firm Firm;
        
        public Division Division;
        
        /// <summary>
        /// Pattern strings for matching customer and payterm codes, passed through as text. This
        /// class does no matching itself.
        /// </summary>
        public string CustomerExtCodePattern;
        
        public string CustomerSpecodePattern;
        
        public string CustomerCyphcodePattern;
        
        public string PaytermExtCodePattern;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModifierProgramId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ModificationTypeId;
        
        public string Description;
        
        /// <summary>
        /// With the int.MinValue sentinel, an unset ApplyCountLimit differs from an explicit 0. A
        /// reader that treats the field as a numeric limit without checking for the sentinel would
        /// get a large negative number.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ApplyCountLimit;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Priority;
        
        /// <summary>
        /// Resets the thirteen int fields, including Priority and ApplyCountLimit, so an unfilled
        /// Campaign sends only the strings and objects the caller has assigned.
        /// </summary>
        public Campaign() {
            this.Id = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.ExtId = int.MinValue;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.Type = int.MinValue;
            this.DivisionId = int.MinValue;
            this.FirmId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.ApplyCountLimit = int.MinValue;
            this.Priority = int.MinValue;
        }
    }

    /// <summary>
    /// Links a salesman to a route pattern for a date range, with limits on routes and working
    /// days. Both the nested RoutePattern and the Salesman object are optional and are left out
    /// when null.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SalesmanRoutePattern {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        /// <summary>
        /// SalesmanId is a plain id beside the nested Salesman object. Nothing here checks that
        /// they refer to the same salesman.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SalesmanId;
        
        public RoutePattern RoutePattern;
        
        public string BeginDate;
        
        public string EndDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorProgramId;
        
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
        /// Both limits use int.MinValue as unset, so a missing limit is not 0. A reader must check
        /// for the sentinel before comparing counts against either limit.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int MaxRouteCount;
        
        public Salesman Salesman;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int MaxWorkingDayPerWeek;
        
        /// <summary>
        /// Assigns the sentinel to each of the ten int fields, matching their DefaultValueAttribute
        /// values.
        /// </summary>
        public SalesmanRoutePattern() {
            this.Id = int.MinValue;
            this.SalesmanId = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.MaxRouteCount = int.MinValue;
            this.MaxWorkingDayPerWeek = int.MinValue;
        }
    }

    /// <summary>
    /// One route placed in a route pattern at a position, with creator and modifier audit fields.
    /// Id and RoutePatternId are separate members, and both are sent only when set.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RoutePattern {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RoutePatternId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RouteId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SalesmanId;
        
        /// <summary>
        /// The route's position within the pattern. Because int.MinValue means unset, sorting
        /// routes by this field without filtering would put every unset entry first.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RoutePosition;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CreatorProgramId;
        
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
        /// Sets all eleven int fields to int.MinValue, so an unfilled RoutePattern nested in a
        /// SalesmanRoutePattern writes an element with no numeric children.
        /// </summary>
        public RoutePattern() {
            this.Id = int.MinValue;
            this.RoutePatternId = int.MinValue;
            this.RouteId = int.MinValue;
            this.SalesmanId = int.MinValue;
            this.RoutePosition = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
        }
    }
    
    /// <summary>
    /// A string-only record with no constructor and no defaults. Each field starts null and a null
    /// one is left out, so an empty instance serializes to an element with no children.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CanceledInvoiceDetail {
        
        public string ProductExtCode;
        
        public string InvoiceExtCode;
        
        public string CancelDate;
    }

    /// <summary>
    /// Like CanceledInvoiceDetail, this holds only strings, with null meaning "not sent". The
    /// cancel date is free text and is not parsed.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CanceledInvoice {
        
        public string ExtCode;
        
        public string CancelDate;
    }
    
    /// <summary>
    /// A price list row in which the price and dates are all strings, so any number or date format
    /// goes out exactly as written.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class PriceListAll {
        
        public string Price;
        
        public string ExtCode;
        
        /// <summary>
        /// The only int here with no DefaultValueAttribute and no constructor, so it starts at 0
        /// and is always written. An unset ExtId therefore arrives as 0 and not as the int.MinValue
        /// sentinel that the other types use.
        /// </summary>
        public int ExtId;
        
        public string ProductExtCode;
        
        public string ProductExtCodeOld;
        
        public string Pattern1;
        
        public string Pattern2;
        
        public string BeginDate;
        
        public string EndDate;
    }
    
    /// <summary>
    /// One expedition line's invoicing state, keyed by order, expedition and invoice ids. It
    /// carries quantities, units and invoice numbering, along with optional nested OrderList and
    /// OrderDetail objects.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.escort.com.tr/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExpeditionToBeInvoiced {
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderDetailId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderListId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExpeditionListId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExpeditionDetailId;
        
        /// <summary>
        /// Both quantities are int with an int.MinValue sentinel. Arithmetic such as
        /// ToBeInvoicedQuantity - InvoicedQuantity on unset fields would overflow or give nonsense,
        /// so check for the sentinel first. For example, 10 - int.MinValue overflows int.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ToBeInvoicedQuantity;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int InvoicedQuantity;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int UnitId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SelectedUnitId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SelectedUnitX;
        
        public string SelectedUnitName;
        
        public string InvoiceNo;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int InvoiceIndex;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int InvoiceStatusId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int UserCreatorId;
        
        /// <summary>
        /// Element names follow field names exactly, including case, so Creationdate is written
        /// with a lowercase d, unlike the ModificationDate field below.
        /// </summary>
        public string Creationdate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int UserModifierId;
        
        public string ModificationDate;
        
        public string InvoiceDate;
        
        public string StartInvoiceNo;
        
        public OrderList OrderList;
        
        public OrderDetail OrderDetail;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExpeditionListInvoiceID;
        
        public string InvoicedDate;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int InvoiceExtId;
        
        /// <summary>
        /// Sets all seventeen int fields to int.MinValue, matching every DefaultValueAttribute on
        /// this class, so an unfilled line sends no numeric elements.
        /// </summary>
        public ExpeditionToBeInvoiced() {
            this.Id = int.MinValue;
            this.OrderDetailId = int.MinValue;
            this.OrderListId = int.MinValue;
            this.ExpeditionListId = int.MinValue;
            this.ExpeditionDetailId = int.MinValue;
            this.ToBeInvoicedQuantity = int.MinValue;
            this.InvoicedQuantity = int.MinValue;
            this.UnitId = int.MinValue;
            this.SelectedUnitId = int.MinValue;
            this.SelectedUnitX = int.MinValue;
            this.InvoiceIndex = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.InvoiceStatusId = int.MinValue;
            this.UserCreatorId = int.MinValue;
            this.UserModifierId = int.MinValue;
            this.ExpeditionListInvoiceID = int.MinValue;
            this.InvoiceExtId = int.MinValue;
        }
    }
}
