/*
 * Data classes for an XML web-service schema. They carry order payments and price lists, with
 * their nested customer, salesman, product, firm, division and payterm objects, plus service
 * results, update checks and client assembly details. XmlSerializer maps each public field to an
 * element named after the field. Most numeric fields pair a constructor sentinel (int.MinValue or
 * the float minimum) with a matching DefaultValueAttribute, so values never assigned are left out
 * when written, and absent elements read back as the sentinel. Null strings, objects and arrays
 * are also left out.
 */
namespace bravaNia.EtargetWebService {
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    

    /// <summary>
    /// DebuggerStepThrough stops the debugger from stepping into these members. XmlType puts the
    /// complex type in the schema namespace, which must match the service for elements to bind.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class OrderPayment {
        
        /// <summary>
        /// XmlSerializer skips a field whose value equals its DefaultValue. An Id still at
        /// int.MinValue is therefore omitted rather than sent as -2147483648, and a real value of
        /// int.MinValue cannot be transmitted.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int OrderListId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int BankId;
        
        public string Branch;
        
        public string CardCheckNo;
        
        public string OwnerName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int IdentityTypeId;
        
        public string OwnerIdNo;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreditCardTypeId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int TransferState;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CustomerId;
        
        /// <summary>
        /// Carried next to CustomerId; either or both may be filled, and a null Customer is not
        /// written.
        /// </summary>
        public Customer Customer;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int SalesmanId;
        
        public Salesman Salesman;
        
        /// <summary>
        /// Dates travel as plain strings, so no format is checked or converted here; parsing is
        /// left to whoever reads them.
        /// </summary>
        public string PaymentDate;
        
        /// <summary>
        /// The string "-3.402823E+38" is parsed as a float, so the default compares equal to the
        /// constructor literal and an unset TotalCost is omitted like the int sentinels.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float TotalCost;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int VisitId;
        
        public string DocumentBeginNo;
        
        public string DocumentEndNo;
        
        public string LastEditTime;
        
        /// <summary>
        /// Written as one wrapper element with a child per detail; a null array writes nothing,
        /// while an empty array writes an empty wrapper.
        /// </summary>
        public OrderPaymentDetail[] OrderPaymentDetails;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Cancel;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorUserId;
        
        public string CreatorIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CreatorProgramId;
        
        public string CreationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId;
        
        public string TransferStateNote;
        
        public string ExtCode;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string BeginDocumentPrefix;
        
        public string BeginDocumentPostfix;
        
        public string EndDocumentPrefix;
        
        public string EndDocumentPostfix;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int NumberInstallment;
        
        public string UniqueId;
        
        public string ApproveDate;
        
        /// <summary>
        /// Every field given a DefaultValue is set to the same sentinel here. A newly added
        /// sentinel field that is not also set here would start at 0 and be sent as a real value.
        /// </summary>
        public OrderPayment() {
            this.Id = int.MinValue;
            this.OrderListId = int.MinValue;
            this.BankId = int.MinValue;
            this.IdentityTypeId = int.MinValue;
            this.CreditCardTypeId = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.TransferState = int.MinValue;
            this.CustomerId = int.MinValue;
            this.SalesmanId = int.MinValue;
            this.TotalCost = -3.402823E+38F;
            this.VisitId = int.MinValue;
            this.Cancel = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.CompanyId = int.MinValue;
            this.NumberInstallment = int.MinValue;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class UpdateInfo {
        
        /// <summary>
        /// Reports the outcome of the update check; read it before trusting IsUpdateAvaliable or
        /// Urls.
        /// </summary>
        public ServiceResult ServiceResult;
        
        /// <summary>
        /// The element name comes from the field name exactly as spelled, so renaming it would
        /// change the XML and stop it matching the service.
        /// </summary>
        public bool IsUpdateAvaliable;
        
        public string[] Urls;
        
        public string NewAssemblyVersion;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class ServiceResult {
        
        /// <summary>
        /// ServiceResult has no DefaultValue sentinels, so Id and RowsAffected start at 0 and are
        /// always written, even when never set.
        /// </summary>
        public int Id;
        
        public int RowsAffected;
        
        public string Message;
        
        public string StackTrace;
        
        /// <summary>
        /// Serialized as the enum member's name, so renaming a Result member changes the wire
        /// value.
        /// </summary>
        public Result ResultType;
        
        public string[] List;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class ClientInfo {
        
        /// <summary>
        /// Plain strings with no sentinel; any left null are not sent.
        /// </summary>
        public string AssemblyVersion;
        
        public string AssemblyFileVersion;
        
        public string AssemblyFileName;
        
        public string ApplicationFolder;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class PriceList {
        
        /// <summary>
        /// Same sentinel scheme as OrderPayment: fields still at int.MinValue are omitted from the
        /// XML.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int Id;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ExtId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ProductId;
        
        public Product Product;
        
        public string Pattern1;
        
        public string Pattern2;
        
        /// <summary>
        /// Price is a string rather than a number, so its decimal format and any conversion belong
        /// to the caller.
        /// </summary>
        public string Price;
        
        public string BeginDate;
        
        public string EndDate;
        
        public string InsertDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CurrencyId;
        
        public string ExtCode;
        
        public string CurrencyShortName;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int PaytermId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int CompanyEtargetId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int DivisionId;
        
        /// <summary>
        /// An int rather than a bool, so int.MinValue can mean not set, apart from zero or other
        /// values.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int VatIncluded;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float VatAmount;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int FirmId;
        
        /// <summary>
        /// Firm, Division and Payterm are optional nested objects next to their id fields, and
        /// PaytermName repeats one of their details as text.
        /// </summary>
        public Firm Firm;
        
        public Division Division;
        
        public string PaytermName;
        
        public Payterm Payterm;
        
        public string ModificationDate;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierUserId;
        
        public string ModifierIp;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModifierProgramId;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int ModificationTypeId;
        
        /// <summary>
        /// Both VAT parts use the float sentinel; an unset part is omitted rather than sent as
        /// zero.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float VatAmountPart1;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.402823E+38")]
        public float VatAmountPart2;
        
        public string Pattern3;
        
        [System.ComponentModel.DefaultValueAttribute(-2147483648)]
        public int VatId;
        
        public string Pattern4;
        
        public string Pattern5;
        
        public string Pattern6;
        
        public string Pattern7;
        
        /// <summary>
        /// Sets the same sentinel as each DefaultValue above. Values that differ between the two
        /// would make untouched fields serialize as real data.
        /// </summary>
        public PriceList() {
            this.Id = int.MinValue;
            this.ExtId = int.MinValue;
            this.ProductId = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CurrencyId = int.MinValue;
            this.PaytermId = int.MinValue;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.DivisionId = int.MinValue;
            this.VatIncluded = int.MinValue;
            this.VatAmount = -3.402823E+38F;
            this.FirmId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.VatAmountPart1 = -3.402823E+38F;
            this.VatAmountPart2 = -3.402823E+38F;
            this.VatId = int.MinValue;
        }
    }
}
