/*
 * Enumerations for the web-service contract, each tagged with XmlTypeAttribute so that
 * XmlSerializer reads and writes them as named types in one shared schema namespace. None of the
 * members carries an XmlEnumAttribute or an explicit number, so on the wire each value travels as
 * its member name, while in memory it is numbered by declaration position starting at zero. XML
 * exchange therefore depends only on the spelling of member names, but any integer cast depends on
 * member order. Renaming a member changes the contract text, and inserting or reordering members
 * shifts the integer of every member after it.
 */
namespace bravaNia.EtargetWebService {
    
    /// <summary>
    /// Object kinds known to the service. With no explicit values, the first member, Unit, is 0
    /// (also the default), Product is 1 and Customer is 2, and each later member is one more than
    /// the one before it. New members belong at the end so that existing integers stay the same.
    /// ProductUnitindexBarcode and ProductUnitIndexBarcode differ only in letter case. Because XML
    /// names are case-sensitive, each one serializes to its own text and is a separate value.
    /// Reserved1, Reserved2 and Dummy are ordinary members and serialize like all the others.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.schema-host.example/etarget/schema")]
    public enum EtargetObjects {
        
        /// <remarks/>
        Unit,
        
        /// <remarks/>
        Product,
        
        /// <remarks/>
        Customer,
        
        /// <remarks/>
        Address,
        
        /// <remarks/>
        Salesman,
        
        /// <remarks/>
        Order,
        
        /// <remarks/>
        Country,
        
        /// <remarks/>
        City,
        
        /// <remarks/>
        Vat,
        
        /// <remarks/>
        Payterm,
        
        /// <remarks/>
        CustomerRisk,
        
        /// <remarks/>
        CustomerTax,
        
        /// <remarks/>
        CustomerGroup,
        
        /// <remarks/>
        CustomerCustomerGroup,
        
        /// <remarks/>
        CustomerOnRoute,
        
        /// <remarks/>
        Measure,
        
        /// <remarks/>
        MeasureDetail,
        
        /// <remarks/>
        ProductGroup,
        
        /// <remarks/>
        PriceList,
        
        /// <remarks/>
        SalesmanGroup,
        
        /// <remarks/>
        CustomerGroupProduct,
        
        /// <remarks/>
        SalesmanGroupProduct,
        
        /// <remarks/>
        Route,
        
        /// <remarks/>
        RoutePattern,
        
        /// <remarks/>
        SalesmanRoutePattern,
        
        /// <remarks/>
        SalesmanSalesmanGroup,
        
        /// <remarks/>
        SalesmanSetting,
        
        /// <remarks/>
        Promotion,
        
        /// <remarks/>
        Bank,
        
        /// <remarks/>
        CreditCardType,
        
        /// <remarks/>
        IdentityType,
        
        /// <remarks/>
        Language,
        
        /// <remarks/>
        SalesmanMessage,
        
        /// <remarks/>
        CustomerGroupProductGroup,
        
        /// <remarks/>
        SalesmanGroupProductGroup,
        
        /// <remarks/>
        SalesmanMeasure,
        
        /// <remarks/>
        Company,
        
        /// <remarks/>
        Department,
        
        /// <remarks/>
        Firm,
        
        /// <remarks/>
        Factory,
        
        /// <remarks/>
        Warehouse,
        
        /// <remarks/>
        ProductStock,
        
        /// <remarks/>
        SalesmanTarget,
        
        /// <remarks/>
        Invoice,
        
        /// <remarks/>
        CurrencyParity,
        
        /// <remarks/>
        User,
        
        /// <remarks/>
        InstoreHeading,
        
        /// <remarks/>
        Brand,
        
        /// <remarks/>
        Manufacturer,
        
        /// <remarks/>
        InstoreActivityType,
        
        /// <remarks/>
        InstoreActivityTypeDetail,
        
        /// <remarks/>
        InstoreTask,
        
        /// <remarks/>
        InstoreTaskAssignment,
        
        /// <remarks/>
        ProblemType,
        
        /// <remarks/>
        Contact,
        
        /// <remarks/>
        Ticket,
        
        /// <remarks/>
        GroupCodeDetail,
        
        /// <remarks/>
        CampaignSalesman,
        
        /// <remarks/>
        Campaign,
        
        /// <remarks/>
        CampaignRule,
        
        /// <remarks/>
        CampaignRuleDetail,
        
        /// <remarks/>
        CampaignOveritem,
        
        /// <remarks/>
        CampaignOverall,
        
        /// <remarks/>
        CampaignPromotion,
        
        /// <remarks/>
        CampaignConflict,
        
        /// <remarks/>
        Allocation,
        
        /// <remarks/>
        AllocationSalesman,
        
        /// <remarks/>
        AllocationCustomer,
        
        /// <remarks/>
        PaytermSalesmanGroup,
        
        /// <remarks/>
        PaytermCustomerGroup,
        
        /// <remarks/>
        PaytermCustomer,
        
        /// <remarks/>
        CampaignRelation,
        
        /// <remarks/>
        InstoreForm,
        
        /// <remarks/>
        InstoreFormHeading,
        
        /// <remarks/>
        InstoreProductGroupForm,
        
        /// <remarks/>
        ProductGroupTree,
        
        /// <remarks/>
        ProductUnitindexBarcode,
        
        /// <remarks/>
        InvoiceDetail,
        
        /// <remarks/>
        CustomerGroupTree,
        
        /// <remarks/>
        VisitReasons,
        
        /// <remarks/>
        InstoreActivityOption,
        
        /// <remarks/>
        InstoreActivityOptionDetail,
        
        /// <remarks/>
        CanceledInvoice,
        
        /// <remarks/>
        CanceledInvoiceDetail,
        
        /// <remarks/>
        ProductSet,
        
        /// <remarks/>
        CustomerContact,
        
        /// <remarks/>
        Reserved1,
        
        /// <remarks/>
        Reserved2,
        
        /// <remarks/>
        InstoreTaskResult,
        
        /// <remarks/>
        Payment,
        
        /// <remarks/>
        CubePreProcess,
        
        /// <remarks/>
        CubeProcess,
        
        /// <remarks/>
        CubeSalesmanDailyTarget,
        
        /// <remarks/>
        SalesTarget,
        
        /// <remarks/>
        SalesTargetSalesman,
        
        /// <remarks/>
        CustomerProductInfo,
        
        /// <remarks/>
        ApplicationUserSetting,
        
        /// <remarks/>
        Currency,
        
        /// <remarks/>
        Region,
        
        /// <remarks/>
        ProductProductGroup,
        
        /// <remarks/>
        CampaignConflictGroup,
        
        /// <remarks/>
        OrderDetailEditReason,
        
        /// <remarks/>
        ApplicationCompanyTransferStateProcessType,
        
        /// <remarks/>
        ApplicationCompanyProcessTypeTimeInterval,
        
        /// <remarks/>
        BrandGroup,
        
        /// <remarks/>
        CompanyProductInfo,
        
        /// <remarks/>
        StockDocument,
        
        /// <remarks/>
        DispatchList,
        
        /// <remarks/>
        StockDocumentDetail,
        
        /// <remarks/>
        DispatchDetail,
        
        /// <remarks/>
        Dummy,
        
        /// <remarks/>
        BankBranch,
        
        /// <remarks/>
        BankBranchAccount,
        
        /// <remarks/>
        CompanyBankBranchAccount,
        
        /// <remarks/>
        MappingAddress,
        
        /// <remarks/>
        MappingCustomer,
        
        /// <remarks/>
        MappingSalesman,
        
        /// <remarks/>
        MappingProduct,
        
        /// <remarks/>
        MappingUnit,
        
        /// <remarks/>
        MappingOrderList,
        
        /// <remarks/>
        MappingInvoiceList,
        
        /// <remarks/>
        MappingPayterm,
        
        /// <remarks/>
        MappingPriceList,
        
        /// <remarks/>
        MappingProductStock,
        
        /// <remarks/>
        MappingWarehouse,
        
        /// <remarks/>
        OrderDetail,
        
        /// <remarks/>
        CategoryGroupCode,
        
        /// <remarks/>
        Visit,
        
        /// <remarks/>
        ProductUnitIndexBarcode,
        
        /// <remarks/>
        ProductWarehouseStock,
        
        /// <remarks/>
        ProductWarehouseStockHistory,
        
        /// <remarks/>
        UsersFirm,
        
        /// <remarks/>
        PaytermGroup,
        
        /// <remarks/>
        States,
        
        /// <remarks/>
        ConnectionDetail,
        
        /// <remarks/>
        ProductGroupCodeDetail,
        
        /// <remarks/>
        CustomerGroupCodeDetail,
        
        /// <remarks/>
        ClientInfo,
        
        /// <remarks/>
        ProductUnitSpec,
        
        /// <remarks/>
        SalesmanPaymentTypeCase,
        
        /// <remarks/>
        BillAddress,
        
        /// <remarks/>
        ShipAddress,
    }
    
    /// <summary>
    /// Outcome of a service operation. Failure is declared first, so it has the integer 0 and is
    /// also default(Result). A Result field that is never assigned, or an array slot that is left
    /// unset, therefore reads as Failure, not as an absent value. When reading XML, XmlSerializer
    /// matches the element text against these member names exactly. Text that matches no member
    /// makes deserialization throw instead of producing a value.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.schema-host.example/etarget/schema")]
    public enum Result {
        
        /// <remarks/>
        Failure,
        
        /// <remarks/>
        Undone,
        
        /// <remarks/>
        Read,
        
        /// <remarks/>
        Inserted,
        
        /// <remarks/>
        Updated,
        
        /// <remarks/>
        Deleted,
        
        /// <remarks/>
        NoDifferenceFound,
        
        /// <remarks/>
        Success,
    }
    
    /// <summary>
    /// Direction of a sync log entry. In is 0 and is the default value, and Out is 1.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.schema-host.example/etarget/schema")]
    public enum SynchLogMethod {
        
        /// <remarks/>
        In,
        
        /// <remarks/>
        Out,
    }
    
    /// <summary>
    /// Same member names in the same order as bravaNia.Utils.TransferState, but numbered here by
    /// position from 0 (Transfered) to 29 (NONE) instead of by that enum's explicit codes.
    /// Conversion between the two must therefore go by name, not by integer cast. For example,
    /// Utils WaitingApprove is 1, and casting it here gives CouldNotBeTransfered. The Utils enum
    /// also gives some pairs the same value, such as WaitingApprove and WAITING_APPROVE, both 1.
    /// Calling ToString there may return either spelling, and here those names are distinct
    /// members, 3 and 5.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.schema-host.example/etarget/schema")]
    public enum TransferState {
        
        /// <remarks/>
        Transfered,
        
        /// <remarks/>
        CouldNotBeTransfered,
        
        /// <remarks/>
        Approved,
        
        /// <remarks/>
        WaitingApprove,
        
        /// <remarks/>
        Preapproved,
        
        /// <remarks/>
        WAITING_APPROVE,
        
        /// <remarks/>
        APPROVED,
        
        /// <remarks/>
        TRANSFERED_TO_ERP,
        
        /// <remarks/>
        COULDNT_TRANSFERED_TO_ERP,
        
        /// <remarks/>
        WAITING_PRE_APPROVE,
        
        /// <remarks/>
        WAITING_LIMIT_APPROVE_BO,
        
        /// <remarks/>
        SEND_TO_LIMIT_APPROVE_BO,
        
        /// <remarks/>
        WAITING_LIMIT_APPROVE_ENGINE,
        
        /// <remarks/>
        SEND_TO_LIMIT_APPROVE_ENGINE,
        
        /// <remarks/>
        LIMIT_DECLINED_BO,
        
        /// <remarks/>
        LIMIT_DECLINED_ENGINE,
        
        /// <remarks/>
        WAITING_ENGINE_TRANSFER,
        
        /// <remarks/>
        TRANSFERED_TO_ENGINE,
        
        /// <remarks/>
        READY_TO_SHIP,
        
        /// <remarks/>
        READY_TO_SEND_WMS,
        
        /// <remarks/>
        SEND_TO_WMS,
        
        /// <remarks/>
        RECIVED_FROM_WMS,
        
        /// <remarks/>
        IGNORED,
        
        /// <remarks/>
        WAITING_CANCEL_TO_LIMIT_APPROVE_BO,
        
        /// <remarks/>
        SEND_CANCEL_TO_LIMIT_APPROVE_BO,
        
        /// <remarks/>
        WAITING_CANCEL_TO_LIMIT_APPROVE_ENGINE,
        
        /// <remarks/>
        SEND_CANCEL_TO_LIMIT_APPROVE_ENGINE,
        
        /// <remarks/>
        WAITING_LIMIT_APPROVED_INVOICE_ENGINE,
        
        /// <remarks/>
        WAITING_LIMIT_APPROVED_INVOICE_BO,
        
        /// <remarks/>
        NONE,
    }
}
