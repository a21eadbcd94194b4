/*
 * Carries one order header that XmlSerializer exchanges with the web service. Its lines sit in the
 * OrderDetails array, and related records such as Customer, Salesman, Firm, Payterm and Division
 * are nested objects. Numeric fields start at int.MinValue or float.MinValue in the constructor,
 * and matching DefaultValue attributes keep unset ones out of the XML. When reading, absent
 * elements leave those sentinels in place. Null strings, arrays and objects are omitted too.
 * Totals, counts and flags are stored only as sent, and nothing in the class recomputes them from
 * the detail lines.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Xml.Serialization;

    /// <summary>
    /// Same serializer setup as the other types in this namespace: debugger step-through, code-view
    /// designer category, and the schema namespace for XML elements.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    public class OrderList {
        
        /// <summary>
        /// int.MinValue marks Id as unset, and an Id equal to int.MinValue would be dropped from
        /// the XML like an unset one.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Id;
        
        public string ExtCode;
        
        public string SpeCode;
        
        public string CyphCode;
        
        /// <summary>
        /// CustomerId and CustomerName travel separately from the nested Customer object, and the
        /// class does not fill one from the other.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CustomerId;
        
        public string CustomerName;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SalesmanId;
        
        public string SalesmanName;
        
        /// <summary>
        /// PaytermId is a separate int that sits next to the nested Payterm and PaytermGroup
        /// objects. Nothing in this class keeps the id and the objects consistent.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int PaytermId;
        
        /// <summary>
        /// The string "-3.4028235E+38" is float.MinValue in its round-trip form, so it compares equal
        /// to the float the constructor stores and the element is omitted.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float PaytermEffectPer;
        
        /// <summary>
        /// Text twin of PaytermEffectPer. It is written only when non-null and is never updated
        /// from the float.
        /// </summary>
        public string PaytermEffectPerText;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float DiscountPer;
        
        public string DiscountPerText;
        
        /// <summary>
        /// TotalCost, TotalDiscount, TotalVat and NetCost hold whatever was assigned or received.
        /// They are not summed from OrderDetails.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float TotalCost;
        
        public string TotalCostText;
        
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
        /// OrderDetailCount is independent of OrderDetails.Length, and nothing here keeps the two
        /// equal.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderDetailCount;
        
        /// <summary>
        /// OrderDate, ShipDate, ApproveDate and the other date fields are raw strings that are
        /// omitted when null and never parsed here.
        /// </summary>
        public string OrderDate;
        
        public string ShipDate;
        
        public string ApproveDate;
        
        public string ApproveIP;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ApproveUserId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderType;
        
        /// <summary>
        /// The App ints share the int.MinValue sentinel, so a flag that was never set is omitted
        /// rather than sent as 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppOk;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppNewCustomer;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppOutOfRoute;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppRiskLimit;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppStock;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppFree;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppDiscount;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int AppInvoiced;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int TransferState;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int BillAddressId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ShipAddressId;
        
        /// <summary>
        /// ShipAddress is nested, while ShipAddressId and BillAddressId are separate ints. This
        /// class has no BillAddress object.
        /// </summary>
        public Address ShipAddress;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrentStateId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CurrencyId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int PreapproveUserId;
        
        /// <summary>
        /// Comment is free text, and this class enforces no length limit on it.
        /// </summary>
        public string Comment;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int UserId;
        
        public string LastEditTime;
        
        public string TransferStateNote;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int OrderTypeId;
        
        /// <summary>
        /// XmlSerializer writes this array as a wrapper element with one child per OrderDetail and
        /// omits it when null. An empty array still yields an empty wrapper, and a missing element
        /// leaves the array null after reading.
        /// </summary>
        public OrderDetail[] OrderDetails;
        
        public Customer Customer;
        
        public Salesman Salesman;
        
        public string VisitReason;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int FirmId;
        
        public Firm Firm;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ExtId;
        
        /// <summary>
        /// The nested PaytermGroup has no matching id field on OrderList.
        /// </summary>
        public PaytermGroup PaytermGroup;
        
        public string PreapproveDate;
        
        public string PreapproveIP;
        
        public string RejectedDate;
        
        public string RejectedIP;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int RejectedUserId;
        
        /// <summary>
        /// The three EmailSent ints default to int.MinValue, so an order read without them comes
        /// back with int.MinValue, not 0.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsApproveEmailSent;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsPreapproveEmailSent;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsRejectedEmailSent;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyId;
        
        public string CompanyMapCode;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int CompanyEtargetId;
        
        /// <summary>
        /// Discount1 to Discount3 and DiscountPer1 to DiscountPer3 each have their own sentinel.
        /// Any subset can be sent, and the rest are omitted.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount1;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount2;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float Discount3;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float DiscountPer1;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float DiscountPer2;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float DiscountPer3;
        
        public string CampaignExtCode;
        
        /// <summary>
        /// TotalOveritemDiscount and OverallTotalDiscount are stored values. The class does not sum
        /// them from the OrderDetail discounts.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float TotalOveritemDiscount;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int SelectedCampaignId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DivisionId;
        
        /// <summary>
        /// Division is nested next to DivisionId, and neither one is filled from the other.
        /// </summary>
        public Division Division;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float OverallTotalDiscount;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float CampaignOverallDiscountPer;
        
        [System.ComponentModel.DefaultValueAttribute(typeof(float), "-3.4028235E+38")]
        public float SalesmanOverallDiscountPer;
        
        public Payterm Payterm;
        
        public string OrderDateOriginal;
        
        /// <summary>
        /// Document numbers and their prefix and postfix parts are kept as separate strings, and
        /// nothing here joins them.
        /// </summary>
        public string DocumentBeginNo;
        
        public string DocumentEndNo;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Cancel;
        
        public string SerialNo;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int WarehouseId;
        
        /// <summary>
        /// VisitId links to a visit by id only, and no visit object is nested here.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int VisitId;
        
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsSigned;
        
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
        /// TransferLockTime is a raw string like the other times, and nothing here reads it as a
        /// lock.
        /// </summary>
        public string TransferLockTime;
        
        public string ExtDocumentNo;
        
        public string PartyNo;
        
        /// <summary>
        /// IsTotallyInvoiced and IsInvoiced are separate ints, and neither one is derived from the
        /// other or from the detail lines.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsTotallyInvoiced;
        
        public string UniqueId;

        /// <summary>
        /// Orderliststatus is independent of CurrentStateId, and each keeps its own int.MinValue
        /// default.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int Orderliststatus;

        public string BeginDocumentPrefix;

        public string BeginDocumentPostfix;

        public string EndDocumentPrefix;

        public string EndDocumentPostfix;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int BackOrderReasonTypeId;

        public string CancelDate;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsWaitingApprove;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsDispatched;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsAllDetailUsed;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int IsInvoiced;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int WaitingLimitApprove;

        /// <summary>
        /// DueDate is a string and DueDay is an int. The class derives neither one from the other
        /// or from Payterm.
        /// </summary>
        public string DueDate;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int DueDay;

        [System.ComponentModel.DefaultValueAttribute(int.MinValue)]
        public int ManufacturerId;

        public string CustomerDocumentBeginNo;
        
        /// <summary>
        /// Assigns each numeric field the sentinel that its DefaultValue names, so unset numbers
        /// are omitted on serialization. A numeric field skipped here would start at 0 and always
        /// be written.
        /// </summary>
        public OrderList() {
            this.Id = int.MinValue;
            this.CustomerId = int.MinValue;
            this.SalesmanId = int.MinValue;
            this.PaytermId = int.MinValue;
            // float.MinValue is about -3.4028235E+38, the value the DefaultValue string above parses
            // to.
            this.PaytermEffectPer = float.MinValue;
            this.DiscountPer = float.MinValue;
            this.TotalCost = float.MinValue;
            this.TotalDiscount = float.MinValue;
            this.TotalVat = float.MinValue;
            this.NetCost = float.MinValue;
            this.OrderDetailCount = int.MinValue;
            this.ApproveUserId = int.MinValue;
            this.OrderType = int.MinValue;
            this.AppOk = int.MinValue;
            this.AppNewCustomer = int.MinValue;
            this.AppOutOfRoute = int.MinValue;
            this.AppRiskLimit = int.MinValue;
            this.AppStock = int.MinValue;
            this.AppFree = int.MinValue;
            this.AppDiscount = int.MinValue;
            this.AppInvoiced = int.MinValue;
            this.TransferState = int.MinValue;
            this.BillAddressId = int.MinValue;
            this.ShipAddressId = int.MinValue;
            this.CurrentStateId = int.MinValue;
            this.CurrencyId = int.MinValue;
            this.PreapproveUserId = int.MinValue;
            this.UserId = int.MinValue;
            this.OrderTypeId = int.MinValue;
            this.FirmId = int.MinValue;
            this.ExtId = int.MinValue;
            this.RejectedUserId = int.MinValue;
            this.IsApproveEmailSent = int.MinValue;
            this.IsPreapproveEmailSent = int.MinValue;
            this.IsRejectedEmailSent = int.MinValue;
            this.CompanyId = int.MinValue;
            this.CompanyEtargetId = int.MinValue;
            this.Discount1 = float.MinValue;
            this.Discount2 = float.MinValue;
            this.Discount3 = float.MinValue;
            this.DiscountPer1 = float.MinValue;
            this.DiscountPer2 = float.MinValue;
            this.DiscountPer3 = float.MinValue;
            this.TotalOveritemDiscount = float.MinValue;
            this.SelectedCampaignId = int.MinValue;
            this.DivisionId = int.MinValue;
            this.OverallTotalDiscount = float.MinValue;
            this.CampaignOverallDiscountPer = float.MinValue;
            this.SalesmanOverallDiscountPer = float.MinValue;
            this.Cancel = int.MinValue;
            this.WarehouseId = int.MinValue;
            this.VisitId = int.MinValue;
            this.IsSigned = int.MinValue;
            this.CreatorUserId = int.MinValue;
            this.CreatorProgramId = int.MinValue;
            this.ModifierUserId = int.MinValue;
            this.ModifierProgramId = int.MinValue;
            this.ModificationTypeId = int.MinValue;
            this.IsTotallyInvoiced = int.MinValue;
            this.Orderliststatus = int.MinValue;
            this.BackOrderReasonTypeId = int.MinValue;
            this.IsWaitingApprove = int.MinValue;
            this.IsDispatched = int.MinValue;
            this.IsAllDetailUsed = int.MinValue;
            this.IsInvoiced = int.MinValue;
            this.WaitingLimitApprove = int.MinValue;
            this.DueDay = int.MinValue;
            // ManufacturerId is the last sentinel. Strings, arrays and object references are not
            // listed because they already start null.
            this.ManufacturerId = int.MinValue;
        }
    }
}
