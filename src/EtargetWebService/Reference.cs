/*
 * Defines the XML-serializable data shapes exchanged with a SOAP web service: stock-validation
 * results, connection details, salesmen with their targets and groups, the firm, division,
 * company, warehouse and factory records they point to, and per-warehouse stock rows. Every class
 * is tagged with the same schema namespace through XmlType, so the XmlSerializer writes and reads
 * its elements there. Most integer and float fields use a sentinel pattern: each constructor sets
 * the same value the field's DefaultValue attribute names, and the serializer skips a member whose
 * value equals its DefaultValue. Untouched fields therefore stay out of the XML, and elements
 * missing from incoming XML leave the sentinel in place. Warning 1591, about missing XML doc
 * comments, is turned off here and back on at the end of the file.
 */
#pragma warning disable 1591

namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Reports whether one product's stock data was accepted, keyed by the product's external code
    /// and id. It has no constructor and no DefaultValue attributes, so every value-type field is
    /// always serialized, including a plain 0 or false.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class StockValidness {
        
        public string ProductExtCode;
        
        /// <summary>
        /// With no sentinel, an id that was never set goes out as 0 and cannot be told apart from a
        /// real id of 0.
        /// </summary>
        public int ProductExtId;
        
        public bool IsValid;
        
        /// <summary>
        /// Message and StackTrace are plain strings, and a null string is left out of the XML, so
        /// on a valid row they may simply be absent.
        /// </summary>
        public string Message;
        
        public string StackTrace;
    }
    
    /// <summary>
    /// Describes one connection by a salesman: bytes moved each way, the source address, a state id
    /// and a data type label. Like StockValidness, it has no sentinels, so its int fields are
    /// always written.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ConnectionDetail {
        
        /// <summary>
        /// A nested Salesman is written as a child element carrying its own sentinel rules. When
        /// this is null, the element is left out.
        /// </summary>
        public Salesman Salesman;
        
        public int UploadedBytes;
        
        public int DownloadedBytes;
        
        public string IP;
        
        /// <summary>
        /// The date travels as free text, so the serializer enforces no date format; both sides
        /// have to agree on one.
        /// </summary>
        public string ConnectionDate;
        
        public int StateId;
        
        public string DataType;
    }
    
    /// <summary>
    /// The main salesman record, which carries the links to the target, groups, firm, division and
    /// warehouse. Every int field here, and the float and double fields too, uses the sentinel
    /// pattern, so a sender can fill in only the fields that matter for a call. For example, a new
    /// Salesman with only Id = 5 and Name set writes just those two elements. Reading XML that
    /// lacks FirmId leaves FirmId at int.MinValue, so a caller has to test for that value, not for
    /// 0.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class Salesman {
        
        /// <summary>
        /// -2147483648 is int.MinValue. Because it matches the constructor's value, an Id left
        /// unset is not serialized. A real Id of int.MinValue could never be sent, since it would
        /// be dropped as the default.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        /// <summary>
        /// SpeCode and CyphCode are plain strings with no default; when null they are omitted, and
        /// when empty they are written as empty elements.
        /// </summary>
        public string SpeCode;
        
        public string CyphCode;
        
        public string UserName;
        
        public string Password;
        
        public string No;
        
        public string Name;
        
        public string Surname;
        
        /// <summary>
        /// The salesman's target is nested as a full SalesmanTarget object and left out when null;
        /// its own fields follow the same sentinel rules.
        /// </summary>
        public SalesmanTarget SalesmanTarget;
        
        /// <summary>
        /// The float sentinel is given as a string parsed as float. The constructor assigns the
        /// same literal, so the two compare equal and an unset LimitOrderAmount is skipped.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float LimitOrderAmount;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SubstituteSellerId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;

        /// <summary>
        /// GroupCode1 through GroupCode20 are twenty separate sentinel fields, not an array. Adding
        /// or removing one means updating both the attribute and the constructor line.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode1;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode2;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode3;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode4;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode5;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode6;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode7;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode8;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode9;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode10;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode11;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode12;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode13;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode14;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode15;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode16;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode17;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode18;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode19;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCode20;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        /// <summary>
        /// An array of nested groups. When null it is omitted, and when non-null each element is
        /// serialized as a SalesmanGroup with its own defaults.
        /// </summary>
        public SalesmanGroup[] SalesmanGroups;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanGroupId;
        
        public string CompanyName;
        
        public string Email;
        
        public string EmailType;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        /// <summary>
        /// Firm, Division and Warehouse below are nested objects that sit beside their numeric ids
        /// (FirmId, DivisionId, WarehouseId). Nothing here keeps an id and its object in step, so
        /// either one may be sent without the other.
        /// </summary>
        public Firm Firm;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        public Division Division;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int PrepareInitials;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int PrepareInstoreData;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int OutOfWorkStateId;
        
        /// <summary>
        /// Flags such as IsReported, IsOperator and IsBroken are ints, not bools. That lets them
        /// take the int.MinValue sentinel, so "not sent" differs from 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsReported;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsReportedVanSale;
        
        /// <summary>
        /// The day-off range and the modification dates are strings, so they are omitted when null
        /// and are never checked for format by the serializer.
        /// </summary>
        public string DayOffStartDate;
        
        public string DayOffEndDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DayOffModifierUserId;
        
        public string DayOffModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsOperator;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WarehouseId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int BackOrderWarehouseId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int BackOrderScapWarehouseId;
        
        public Warehouse Warehouse;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompletelyTransferred;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsBroken;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId;
        
        public string BankCode;
        
        /// <summary>
        /// The double sentinel is float.MinValue widened to double. The constructor uses the
        /// identical literal, so an unset risk value is not written.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38D)]
        public double SalesmanOpenAccountRisk;
        
        [System.ComponentModel.DefaultValueAttribute(-3.4028234663852886E+38D)]
        public double VanStockRisk;
        
        public string EligibleBackOrderType;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;

        /// <summary>
        /// Sets every field that has a DefaultValue attribute to exactly that value. This is what
        /// makes an untouched field match its default and drop out of the XML. A new sentinel field
        /// given the attribute but no line here would start at 0, which differs from the attribute,
        /// so it would be sent as 0.
        /// </summary>
        public Salesman()
        {
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.LimitOrderAmount = -3.402823E+38F;
            this.SubstituteSellerId = -2147483648;
            this.FirmId = -2147483648;
            this.GroupCode1 = -2147483648;
            this.GroupCode2 = -2147483648;
            this.GroupCode3 = -2147483648;
            this.GroupCode4 = -2147483648;
            this.GroupCode5 = -2147483648;
            this.GroupCode6 = -2147483648;
            this.GroupCode7 = -2147483648;
            this.GroupCode8 = -2147483648;
            this.GroupCode9 = -2147483648;
            this.GroupCode10 = -2147483648;
            this.GroupCode11 = -2147483648;
            this.GroupCode12 = -2147483648;
            this.GroupCode13 = -2147483648;
            this.GroupCode14 = -2147483648;
            this.GroupCode15 = -2147483648;
            this.GroupCode16 = -2147483648;
            this.GroupCode17 = -2147483648;
            this.GroupCode18 = -2147483648;
            this.GroupCode19 = -2147483648;
            this.GroupCode20 = -2147483648;
            this.CurrentStateId = -2147483648;
            this.SalesmanGroupId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
            this.PrepareInitials = -2147483648;
            this.PrepareInstoreData = -2147483648;
            this.OutOfWorkStateId = -2147483648;
            this.IsReported = -2147483648;
            this.IsReportedVanSale = -2147483648;
            this.DayOffModifierUserId = -2147483648;
            this.IsOperator = -2147483648;
            this.WarehouseId = -2147483648;
            this.BackOrderWarehouseId = -2147483648;
            this.BackOrderScapWarehouseId = -2147483648;
            this.CompletelyTransferred = -2147483648;
            this.IsBroken = -2147483648;
            this.ModifierUserId = -2147483648;
            this.ModifierProgramId = -2147483648;
            this.ModificationTypeId = -2147483648;
            // These two assignments must stay double literals that match the attributes on
            // SalesmanOpenAccountRisk and VanStockRisk exactly; a float literal would widen to a
            // different double and break the match.
            this.SalesmanOpenAccountRisk = -3.4028234663852886E+38D;
            this.VanStockRisk = -3.4028234663852886E+38D;
            this.CompanyId = -2147483648;
        }
    }
    
    /// <summary>
    /// Holds a salesman's targets: amount, case count, visits and active visits. Every field uses
    /// the sentinel pattern, so any target left unset is omitted, not sent as zero.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class SalesmanTarget {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanId;
        
        /// <summary>
        /// TargetAmount is float, while the count-like targets below are ints; each carries the
        /// sentinel that matches its type.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float TargetAmount;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TargetCase;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TargetVisit;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TargetVisitActive;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;

        /// <summary>
        /// Keeps each field at its attribute's value. That way a nested SalesmanTarget sent with
        /// only SalesmanId filled writes just that one element.
        /// </summary>
        public SalesmanTarget()
        {
            this.Id = -2147483648;
            this.SalesmanId = -2147483648;
            this.TargetAmount = -3.402823E+38F;
            this.TargetCase = -2147483648;
            this.TargetVisit = -2147483648;
            this.TargetVisitActive = -2147483648;
            this.CurrentStateId = -2147483648;
        }
    }
    
    /// <summary>
    /// A salesman group, with its discount, pattern, firm, division, company links and group-tree
    /// placement. Numeric fields use sentinels, and strings and nested objects are omitted when
    /// null.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class SalesmanGroup {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string Name;
        
        /// <summary>
        /// DiscountPer uses the float sentinel, so a group that carries no discount differs from
        /// one with a 0 discount, which is written as 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float DiscountPer;
        
        public string SalesmanPattern;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Type;
        
        public string ExtCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanGroupTreeId;
        
        /// <summary>
        /// The tree id and its name are sent side by side; only the id has a sentinel, so the name
        /// appears only when non-null.
        /// </summary>
        public string SalesmanGroupTreeName;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string CompanyMapCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        public Firm Firm;
        
        public Division Division;
        
        public string CompanyName;

        /// <summary>
        /// The ten assignments here cover exactly the ten fields that carry a DefaultValue
        /// attribute.
        /// </summary>
        public SalesmanGroup()
        {
            this.Id = -2147483648;
            this.DiscountPer = -3.402823E+38F;
            this.FirmId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.Type = -2147483648;
            this.ExtId = -2147483648;
            this.SalesmanGroupTreeId = -2147483648;
            this.CompanyId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
        }
    }
    
    /// <summary>
    /// A firm record with four free-text Spec fields, company and division links, a region and an
    /// operator salesman id. Its optional nested Division gives the firm's division in full.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class Firm {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string No;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string Name;
        
        public string Title;
        
        public string Spec1;
        
        public string Spec2;
        
        public string Spec3;
        
        public string Spec4;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        public string TypeName;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string CompanyMapCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int RegionId;
        
        /// <summary>
        /// The nested Division is the full object, which in turn may nest a Company, so serializing
        /// a Firm can reach three levels deep.
        /// </summary>
        public Division Division;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int OperatorSalesmanId;

        /// <summary>
        /// Sets the eight sentinel fields. String fields keep their null default and are omitted
        /// until set.
        /// </summary>
        public Firm()
        {
            this.Id = -2147483648;
            this.CompanyId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ExtId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
            this.RegionId = -2147483648;
            this.OperatorSalesmanId = -2147483648;
        }
    }
    
    /// <summary>
    /// A division within a company, with an optional nested Company plus action fields whose
    /// meaning is set by the service.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class Division {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string Name;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        public string CompanyMapCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        /// <summary>
        /// The nested Company ends this chain: Company has no object-typed members, so nesting
        /// stops there.
        /// </summary>
        public Company Company;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionType;
        
        /// <summary>
        /// ActionHistory is plain text with no default, so it is omitted only when null.
        /// </summary>
        public string ActionHistory;

        /// <summary>
        /// Covers the seven sentinel fields; the string fields and Company stay null.
        /// </summary>
        public Division()
        {
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.CompanyId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ActionId = -2147483648;
            this.ActionType = -2147483648;
        }
    }
    
    /// <summary>
    /// A company record holding codes, names, four Spec strings, a type, and ids for its group,
    /// mapped company, city and parent company. All of its links are plain ints with sentinels, not
    /// nested objects.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Company {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string No;
        
        public string Name;
        
        public string Title;
        
        public string Spec1;
        
        public string Spec2;
        
        public string Spec3;
        
        public string Spec4;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Type;
        
        public string TypeName;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyGroupId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int MappedCompanyId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CityId;

        /// <summary>
        /// ParentCompanyId is a bare id. A company's parent is not nested, so reading it needs a
        /// separate Company record.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ParentCompanyId;

        /// <summary>
        /// Sets all eight sentinel ids so that each unset link is omitted from the XML.
        /// </summary>
        public Company()
        {
            this.Id = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ExtId = -2147483648;
            this.Type = -2147483648;
            this.CompanyGroupId = -2147483648;
            this.MappedCompanyId = -2147483648;
            this.CityId = -2147483648;
            this.ParentCompanyId = -2147483648;
        }
    }
    
    /// <summary>
    /// A warehouse, linked to a company, firm, factory, division, salesman and warehouse group. It
    /// carries both numeric ids and optional nested objects, and for salesman and company it also
    /// carries plain strings.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class Warehouse {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string No;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FactoryId;
        
        public string Name;
        
        public string Spec1;
        
        public string Spec2;
        
        public string Spec3;
        
        public string Spec4;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        /// <summary>
        /// Firm, Factory and Division are nested objects that sit beside FirmId, FactoryId and
        /// DivisionId; they may disagree, since nothing here links them.
        /// </summary>
        public Firm Firm;
        
        public Factory Factory;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string CompanyMapCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        public Division Division;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Type;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanId;
        
        /// <summary>
        /// Unlike the Salesman type, this Salesman member is a string. Inside Warehouse the name
        /// refers to this field, and it is serialized as a text element, not a nested record.
        /// Company and FirmName below are also plain text.
        /// </summary>
        public string Salesman;
        
        public string Company;
        
        public string FirmName;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WarehouseGroupId;

        /// <summary>
        /// The eleven assignments match the eleven fields that carry a DefaultValue attribute.
        /// </summary>
        public Warehouse()
        {
            this.Id = -2147483648;
            this.CompanyId = -2147483648;
            this.FirmId = -2147483648;
            this.FactoryId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ExtId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
            this.Type = -2147483648;
            this.SalesmanId = -2147483648;
            this.WarehouseGroupId = -2147483648;
        }
    }
    
    /// <summary>
    /// A factory record linked to a company, firm and division, with an optional nested Firm and
    /// Division. Warehouse nests Factory, and Factory nests Firm, so a Warehouse can carry the firm
    /// at two depths.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class Factory {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string No;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        /// <summary>
        /// A nested Firm, omitted when null, which can itself nest a Division and then a Company.
        /// </summary>
        public Firm Firm;
        
        public string Name;
        
        public string Spec1;
        
        public string Spec2;
        
        public string Spec3;
        
        public string Spec4;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string CompanyMapCode;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        public Division Division;

        /// <summary>
        /// Covers the seven sentinel fields. As in the other constructors, each value must match
        /// its attribute, or unset fields start being serialized.
        /// </summary>
        public Factory()
        {
            this.Id = -2147483648;
            this.CompanyId = -2147483648;
            this.FirmId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ExtId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
        }
    }
    
    /// <summary>
    /// A stock level keyed by internal product and warehouse ids. It has no sentinels, so every
    /// field is always written. The lower-case field names become the XML element names exactly as
    /// spelled.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StockWithIds {
        
        public int productId;
        
        public int warehouseId;
        
        /// <summary>
        /// onhand has no DefaultValue attribute, so a zero quantity is still serialized as 0.
        /// </summary>
        public float onhand;
        
        public string transactionDate;
    }
    
    /// <summary>
    /// A stock row keyed by external codes and external ids instead of internal ids. It carries the
    /// current and the old product code, so one row can refer to a product under both codes.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class StockAll {
        
        public string productExtCode;
        
        public string productExtCodeOld;
        
        public string warehouseExtCode;
        
        /// <summary>
        /// The external ids have no sentinel: an unset id goes out as 0, while unset codes are left
        /// out because a null string is omitted.
        /// </summary>
        public int warehouseExtId;
        
        public float onhand;
        
        public string transactionDate;
        
        public int productExtId;
    }
    
    /// <summary>
    /// A product-warehouse stock row with internal ids, the stock alert, the last maximum and its
    /// date, the on-hand quantity, and optional nested Product and Warehouse objects. Unlike
    /// StockWithIds, its numbers use sentinels, so a zero on-hand differs from an absent one.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class ProductWarehouseStock {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int WarehouseId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int StockAlert;
        
        /// <summary>
        /// LastMax and Onhand share the float sentinel. An Onhand left at the constructor value is
        /// omitted, so a reader finds the sentinel, not 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float LastMax;
        
        public string LastMaxDate;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Onhand;
        
        public string TransactionDate;

        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        /// <summary>
        /// A nested Product whose type is declared outside this file; like Warehouse below, it is
        /// omitted when null.
        /// </summary>
        public Product Product;
        
        public Warehouse Warehouse;
        
        public string TransferCode;

        /// <summary>
        /// Sets the seven sentinel fields, including both floats; TransferCode, the date strings
        /// and the nested objects stay null until assigned.
        /// </summary>
        public ProductWarehouseStock()
        {
            this.Id = -2147483648;
            this.WarehouseId = -2147483648;
            this.ProductId = -2147483648;
            this.StockAlert = -2147483648;
            this.LastMax = -3.402823E+38F;
            this.Onhand = -3.402823E+38F;
            this.CurrentStateId = -2147483648;
        }
    }
}

#pragma warning restore 1591
