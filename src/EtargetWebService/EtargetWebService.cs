/*
 * Defines the plain data classes exchanged with the Etarget web service as XML: products and their
 * groups, units, VAT, group codes, barcodes, manufacturers, users, unit specs, sync logs and
 * routes. Each class is a bag of public fields that XmlSerializer reads and writes directly, with
 * nested objects forming the element tree, such as Product holding ProductGroup, Unit, Vat and
 * Manufacturer. Numeric fields share one convention: the constructor sets each to a sentinel,
 * int.MinValue for ints and -3.402823E+38 for floats, and a DefaultValueAttribute names the same
 * value. Because of that pairing, a field left at its sentinel is left out of the XML, and a field
 * absent from incoming XML keeps its sentinel after deserialization.
 */
using System;
using System.Web.Services;
using System.ComponentModel;

namespace bravaNia.EtargetWebService {
    /// <summary>
    /// Product is the largest message type and the root that most other classes here hang from.
    /// XmlType places it in the schema namespace named in the attribute, so XML produced or
    /// expected elsewhere must use that namespace or the elements will not bind.
    /// DebuggerStepThrough makes the debugger step over its constructor. DesignerCategory("code")
    /// makes Visual Studio open the class in code view rather than a designer.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Product {
        
        /// <summary>
        /// Every int field marked with DefaultValue(-2147483648) works the same way: XmlSerializer
        /// skips writing a member whose value equals its DefaultValue. The constructor must set the
        /// same number, or an unset field would still be emitted. For example, a new Product with
        /// only Id = 42 set writes Id but no ExtId element. A real 0 is written, because 0 is not
        /// the sentinel.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        /// <summary>
        /// String and object fields carry no DefaultValue. They start as null, and XmlSerializer
        /// omits a null reference field, so null plays the role that the sentinel plays for ints.
        /// </summary>
        public string ExtCode;
        
        public string SpeCode;
        
        public string CyphCode;
        
        /// <summary>
        /// ProductGroup is nested here in full, alongside ProductGroupName and the
        /// ProductGroupNoGroupCode and ProductGroupGroupCode strings lower down. The code does not
        /// keep the nested object and the flat strings in step; each is serialized independently.
        /// </summary>
        public ProductGroup ProductGroup;
        
        public string ProductGroupName;
        
        public string BrandName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ManufacturerId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int AlternativeProductId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int VatId;
        
        public string Name;
        
        public string ShortName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DisplayOrder;
        
        public Unit Unit;
        
        /// <summary>
        /// Float fields use -3.402823E+38 as their sentinel in both the attribute string and the
        /// constructor literal. They must parse to the same float for omission to work. Code that
        /// tests whether a float such as Unit2x was supplied should compare against that literal,
        /// not against 0 or NaN.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit2x;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit3x;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit4x;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Unit5x;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Quota;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int StockAlert;
        
        /// <summary>
        /// Stock is a float while Onhand further down is an int. A fractional stock value therefore
        /// survives only in this field.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Stock;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float StockBaseLimit;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int BrandId;
        
        public string BrandExtCode;
        
        /// <summary>
        /// IsForeign, IsInstore and IsHighlight are ints rather than bools, so they can be absent
        /// (sentinel) as well as carry a value. A bool field would always be written, because it
        /// has no sentinel.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsForeign;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsInstore;
        
        public Vat Vat;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsHighlight;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        /// <summary>
        /// GroupCode1 through GroupCode20 are twenty fixed int slots, each with its own sentinel.
        /// An unused slot stays at int.MinValue and is not written. They are separate from the
        /// GroupCodes array below, and nothing here copies between the two.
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
        
        /// <summary>
        /// XmlSerializer writes this array as a wrapper element containing one GroupCodes element
        /// per item. A null array is omitted, while an empty array is written as an empty wrapper
        /// and read back as a zero-length array rather than null.
        /// </summary>
        public GroupCodes[] GroupCodes;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        public Firm Firm;
        
        /// <summary>
        /// Five barcode slots, numbered 1 to 5, each a full ProductUnitindexBarcode object. That
        /// object carries a Product field of its own. If it points back at this same Product, the
        /// object graph has a cycle, and XmlSerializer throws on circular references. That
        /// back-reference must be null or refer to a different instance when serializing.
        /// </summary>
        public ProductUnitindexBarcode ProductUnitIndex1Barcode;
        
        public ProductUnitindexBarcode ProductUnitIndex2Barcode;
        
        public ProductUnitindexBarcode ProductUnitIndex3Barcode;
        
        public ProductUnitindexBarcode ProductUnitIndex4Barcode;
        
        public ProductUnitindexBarcode ProductUnitIndex5Barcode;
        
        public Division Division;
        
        public string ExtType;
        
        public string GrpCode;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float ContentAmount;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ContentUnitId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ContentUnitIndex;
        
        public string ContentUnitName;
        
        public string ExtCodeOld;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ReportingGroup;
        
        public string GlAccCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorProgramId;
        
        /// <summary>
        /// Date-like members in this class, such as CreationDate, ModificationDate and
        /// SalesBeginDate, are strings. XmlSerializer passes their text through unchanged without
        /// parsing or validating a date format, unlike the DateTime fields in SynchLog.
        /// </summary>
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Onhand;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int PackageTypeId;
        
        public string MappedProductName;
        
        public string MappedProductExtCode;
        
        public string Desc1;
        
        public string Desc2;
        
        public string UnitName;
        
        public string ProductGroupNoGroupCode;
        
        public string ProductGroupGroupCode;
        
        public string TrafficSku;
        
        public string ReportingGroupCode1;
        
        public string ReportingGroupCode2;
        
        public string ReportingGroupCode3;
        
        public string ReportingGroupCode4;
        
        public string ReportingGroupCode5;
        
        /// <summary>
        /// ProductPrice and AllowedSalesUnits are plain strings, so any numeric or list structure
        /// inside them is not checked or converted during serialization.
        /// </summary>
        public string ProductPrice;
        
        public string AllowedSalesUnits;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompletelyTransferred;
        
        public Manufacturer Manufacturer;
        
        public string SalesBeginDate;
        
        public string SalesEndDate;
        
        public string SalesReturnBeginDate;
        
        public string SalesReturnEndDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int MinimumOrderQuantity;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int OrderQuantityFactor;
        
        public string DefaultBarcode;
        
        public string ManufacturerExtCode;
        
        public string TransferCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ShelfLife;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string Desc3;
        
        public string Desc4;
        
        /// <summary>
        /// XmlSerializer calls this parameterless constructor before filling in the elements found
        /// in the XML. The sentinels set here are what a caller sees for every numeric field the
        /// message did not contain. Each assignment mirrors the DefaultValue on its field. Adding a
        /// numeric field means adding both the attribute and a matching line here.
        /// </summary>
        public Product() {
            // -2147483648 is int.MinValue, the int sentinel used throughout this file.
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.ManufacturerId = -2147483648;
            this.AlternativeProductId = -2147483648;
            this.VatId = -2147483648;
            this.DisplayOrder = -2147483648;
            // Float sentinel; it must match the "-3.402823E+38" string in the field's DefaultValue
            // so an untouched value is omitted on write.
            this.Unit2x = -3.402823E+38F;
            this.Unit3x = -3.402823E+38F;
            this.Unit4x = -3.402823E+38F;
            this.Unit5x = -3.402823E+38F;
            this.Quota = -2147483648;
            this.StockAlert = -2147483648;
            this.Stock = -3.402823E+38F;
            this.StockBaseLimit = -3.402823E+38F;
            this.CurrentStateId = -2147483648;
            this.BrandId = -2147483648;
            this.IsForeign = -2147483648;
            this.IsInstore = -2147483648;
            this.IsHighlight = -2147483648;
            this.CompanyEtargetId = -2147483648;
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
            this.DivisionId = -2147483648;
            this.FirmId = -2147483648;
            this.ContentAmount = -3.402823E+38F;
            this.ContentUnitId = -2147483648;
            this.ContentUnitIndex = -2147483648;
            this.ReportingGroup = -2147483648;
            this.CreatorUserId = -2147483648;
            this.CreatorProgramId = -2147483648;
            this.ModifierUserId = -2147483648;
            this.ModifierProgramId = -2147483648;
            this.ModificationTypeId = -2147483648;
            this.Onhand = -2147483648;
            this.PackageTypeId = -2147483648;
            this.ProductTypeId = -2147483648;
            this.CompletelyTransferred = -2147483648;
            this.MinimumOrderQuantity = -2147483648;
            this.OrderQuantityFactor = -2147483648;
            this.ShelfLife = -2147483648;
            this.CompanyId = -2147483648;
        }
    }
    
    /// <summary>
    /// ProductGroup follows the same sentinel and null conventions as Product. It links to its
    /// hierarchy both by ProductGroupTreeId and by a nested ProductGroupTree object, which are
    /// serialized independently.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductGroup {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string SpeCode;
        
        public string CyphCode;
        
        public string Name;
        
        public string ShortName;
        
        public string ProductPattern;
        
        public Unit Unit;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int VatId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Quota;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ManufacturerId;
        
        public string ManufacturerName;
        
        public string ProductGroupTreeName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        public Firm Firm;
        
        public Division Division;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DisplayOrder;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductGroupTreeId;
        
        /// <summary>
        /// The tree node is nested by value. Its own ParentId is only an int, so parent nodes are
        /// not reachable from here.
        /// </summary>
        public ProductGroupTree ProductGroupTree;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsReported;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DefaultPaytermId;
        
        /// <summary>
        /// Sets every int field to its sentinel so that missing elements in incoming XML are
        /// recognisable after deserialization.
        /// </summary>
        public ProductGroup() {
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.VatId = -2147483648;
            this.Quota = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ManufacturerId = -2147483648;
            this.CompanyId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
            this.FirmId = -2147483648;
            this.DisplayOrder = -2147483648;
            this.ProductGroupTreeId = -2147483648;
            this.IsReported = -2147483648;
            this.DefaultPaytermId = -2147483648;
        }
    }
    
    /// <summary>
    /// Unit holds five name strings, Unit1 to Unit5, plus the usual identity, company and firm
    /// fields. Its ints use the int.MinValue sentinel like the other classes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Unit {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string SpeCode;
        
        public string CyphCode;
        
        /// <summary>
        /// Unit1 to Unit5 are separate strings with no count field. A null string means that slot
        /// is empty and is left out of the XML.
        /// </summary>
        public string Unit1;
        
        public string Unit2;
        
        public string Unit3;
        
        public string Unit4;
        
        public string Unit5;
        
        public string Name;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int MainId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        public Firm Firm;
        
        public Division Division;
        
        /// <summary>
        /// Only the int fields need initialising; the strings and the nested Firm and Division
        /// start null and are omitted if left so.
        /// </summary>
        public Unit() {
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.MainId = -2147483648;
            this.CompanyId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
            this.FirmId = -2147483648;
        }
    }
    
    /// <summary>
    /// ProductGroupTree describes one node of a hierarchy using ids and codes only. It spells
    /// Cyphcode and Specode with lower-case c, unlike CyphCode and SpeCode elsewhere. XmlSerializer
    /// uses the field name as the element name, so the XML must match this exact casing.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductGroupTree {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string Cyphcode;
        
        public string Specode;
        
        public string Name;
        
        /// <summary>
        /// ParentId links to the parent node by id. It is int.MinValue when not supplied, so
        /// callers walking upward must treat that value as "no parent given", not as an id.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ParentId;
        
        public string HierarchyCode;
        
        /// <summary>
        /// Level is an int with the same sentinel. A message without a level leaves it at
        /// int.MinValue rather than 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Level;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        public ProductGroupTree() {
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.ParentId = -2147483648;
            this.Level = -2147483648;
            this.CurrentStateId = -2147483648;
        }
    }
    
    /// <summary>
    /// Vat carries an id, a float Value, a state and names. Value uses the float sentinel, so a
    /// rate of 0 is written explicitly and can be told apart from an absent rate.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Vat {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        /// <summary>
        /// Float sentinel as in Product. Arithmetic on Value before checking it would treat an
        /// absent rate as a huge negative number.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Value;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        public string GlAccCode;
        
        public string Name;
        
        public Vat() {
            this.Id = -2147483648;
            this.Value = -3.402823E+38F;
            this.CurrentStateId = -2147483648;
        }
    }
    
    /// <summary>
    /// GroupCodes groups three related objects for one entry of Product.GroupCodes. It has no
    /// constructor and no value-type fields, so all three members start null and are omitted unless
    /// set.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GroupCodes {
        
        public GroupCodeDetail GroupCodeDetail;
        
        public CategoryGroupCode CategoryGroupCode;
        
        public GroupCode GroupCode;
    }
    
    /// <summary>
    /// GroupCodeDetail is one detail row under a group code, referencing its parent through
    /// GroupCodeId and also carrying GroupCodeName as a copy of text. It uses the same int sentinel
    /// and null-omission rules as the other classes.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GroupCodeDetail {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCodeId;
        
        public string Name;
        
        public string Code;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        public Firm Firm;
        
        public string GroupCodeName;
        
        public Division Division;
        
        public GroupCodeDetail() {
            this.Id = -2147483648;
            this.GroupCodeId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ExtId = -2147483648;
            this.CompanyId = -2147483648;
            this.CompanyEtargetId = -2147483648;
            this.DivisionId = -2147483648;
            this.FirmId = -2147483648;
        }
    }
    
    /// <summary>
    /// CategoryGroupCode pairs a CategoryId with a GroupCodeId and holds the Ind and SendToMobile
    /// ints. Every field is an int with the sentinel, so an instance with nothing set serializes to
    /// an empty element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CategoryGroupCode {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CategoryId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int GroupCodeId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Ind;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SendToMobile;
        
        public CategoryGroupCode() {
            this.Id = -2147483648;
            this.CategoryId = -2147483648;
            this.GroupCodeId = -2147483648;
            this.Ind = -2147483648;
            this.CurrentStateId = -2147483648;
            this.CompanyId = -2147483648;
            this.SendToMobile = -2147483648;
        }
    }
    
    /// <summary>
    /// GroupCode defines a code with Name, Code and ExtCode strings. IsMandatory and IsFiltered are
    /// ints rather than bools, so they can also be absent, as in Product.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GroupCode {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string Name;
        
        public string Code;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        public string ExtCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsMandatory;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IsFiltered;
        
        /// <summary>
        /// Same pattern: each int field starts at the sentinel its DefaultValue names.
        /// </summary>
        public GroupCode() {
            this.Id = -2147483648;
            this.CurrentStateId = -2147483648;
            this.ExtId = -2147483648;
            this.CompanyId = -2147483648;
            this.IsMandatory = -2147483648;
            this.IsFiltered = -2147483648;
        }
    }
    
    /// <summary>
    /// ProductUnitindexBarcode ties a barcode string to a product id and a unit index. Product
    /// refers to it through the five ProductUnitIndexNBarcode fields.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductUnitindexBarcode {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId;
        
        /// <summary>
        /// The field is spelled Unitindex, and XmlSerializer uses that exact name as the element
        /// name when reading and writing.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Unitindex;
        
        public string Barcode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        /// <summary>
        /// Back-reference to a Product. Because Product also holds barcode objects, setting this to
        /// the owning Product forms a cycle, which XmlSerializer rejects with an exception during
        /// serialization.
        /// </summary>
        public Product Product;
        
        public ProductUnitindexBarcode() {
            this.Id = -2147483648;
            this.ProductId = -2147483648;
            this.Unitindex = -2147483648;
            this.CurrentStateId = -2147483648;
        }
    }
    
    /// <summary>
    /// Manufacturer carries the manufacturer's identity, its FirmId and FirmName, and a nested Firm
    /// object. It follows the same sentinel convention for its int fields.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Manufacturer {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        public string ExtCode;
        
        public string Name;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        public string FirmName;
        
        public Firm Firm;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public Manufacturer() {
            this.Id = -2147483648;
            this.ExtId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.FirmId = -2147483648;
            this.CompanyId = -2147483648;
        }
    }
    
    /// <summary>
    /// Users holds account, contact and login data for one user record. Dates such as InsertDate
    /// and LastLoginDate are strings here too, and the int fields use the int.MinValue sentinel.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Users {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string InsertDate;
        
        public string InsertIp;
        
        public string Username;
        
        public string Password;
        
        public string Name;
        
        public string Surname;
        
        public string Email;
        
        public string EmailType;
        
        public string EmailBouncing;
        
        public string Phone;
        
        public string Fax;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int StateId;
        
        /// <summary>
        /// LoginCount starts at int.MinValue, not 0. Code that increments it must first check for
        /// the sentinel, or it will count upward from int.MinValue.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int LoginCount;
        
        public string LastLoginDate;
        
        public string LastLoginIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DefaultCompanyID;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DefaultFirmID;
        
        public Users() {
            this.Id = -2147483648;
            this.StateId = -2147483648;
            this.LoginCount = -2147483648;
            this.SalesmanId = -2147483648;
            this.CompanyId = -2147483648;
            this.CurrentStateId = -2147483648;
            this.DefaultCompanyID = -2147483648;
            this.DefaultFirmID = -2147483648;
        }
    }
    
    /// <summary>
    /// SynchLog has no constructor and no DefaultValue attributes. Its two DateTime fields and the
    /// int are therefore always written, even when never set, appearing as DateTime.MinValue and 0.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SynchLog {
        
        /// <summary>
        /// The field is spelled NextSychDate, and the XML element must use that exact spelling to
        /// bind.
        /// </summary>
        public System.DateTime NextSychDate;
        
        public System.DateTime SynchDate;
        
        /// <summary>
        /// Plain int with default 0, so a SynchTime of 0 cannot be told apart from one that was
        /// never set.
        /// </summary>
        public int SynchTime;
    }
    
    /// <summary>
    /// ProductUnitSpec holds physical measurements and codes for one product unit. ProductId and
    /// SelectedUnitIndex identify which product and unit it describes, and the dimension fields use
    /// the float sentinel.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductUnitSpec {
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorUserId;
        
        /// <summary>
        /// Width, Height, Length, Volume and Weight each default to the float sentinel
        /// independently. Nothing here derives Volume from the three dimensions, so a message may
        /// carry any subset.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Width;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Height;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Length;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Volume;
        
        public string EanCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SelectedUnitIndex;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float Weight;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        public string KeyCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ActionType;
        
        public string ActionHistory;
        
        /// <summary>
        /// Initialises the int fields to int.MinValue and the float fields to -3.402823E+38,
        /// matching each field's DefaultValue.
        /// </summary>
        public ProductUnitSpec() {
            this.Id = -2147483648;
            this.CreatorUserId = -2147483648;
            this.Width = -3.402823E+38F;
            this.Height = -3.402823E+38F;
            this.Length = -3.402823E+38F;
            this.Volume = -3.402823E+38F;
            this.ProductId = -2147483648;
            this.SelectedUnitIndex = -2147483648;
            this.Weight = -3.402823E+38F;
            this.CurrentStateId = -2147483648;
            this.ActionId = -2147483648;
            this.ActionType = -2147483648;
        }
    }
    
    /// <summary>
    /// GeneralRoute links a Customer and a Salesman to a VisitDay string. Unlike most classes here,
    /// its value-type fields have no sentinel and no constructor, so they are always serialized.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GeneralRoute {
        
        public Customer Customer;
        
        public Salesman Salesman;
        
        public string VisitDay;
        
        /// <summary>
        /// RouteType and Position default to 0 and are always written, so 0 cannot signal "not
        /// supplied" for these fields.
        /// </summary>
        public int RouteType;
        
        /// <summary>
        /// ForceDelete is a real bool with default false, always present in the output XML.
        /// </summary>
        public bool ForceDelete;
        
        public int Position;
    }
}
