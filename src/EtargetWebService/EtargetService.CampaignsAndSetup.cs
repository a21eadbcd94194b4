/*
 * Turns a set of remote operations into ordinary C# calls on a SOAP client. Each synchronous
 * method passes its arguments, in declaration order, to the base class's Invoke. Invoke serializes
 * them into a document/literal request, posts it, waits for the reply and returns an object array;
 * slot zero is cast to the method's return type. Each Begin/End pair runs the same exchange
 * asynchronously through BeginInvoke and EndInvoke, keyed by the same operation name string. Every
 * operation sends the UserHeaderValue member as a SOAP header. HandShake also writes the reply's
 * header back into that member, so later calls on the same instance send whatever HandShake left
 * there.
 */
namespace bravaNia.EtargetWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// UserHeaderValue is read when the call is made and sent as a request-only header. With
        /// Literal use and Wrapped style, the body is a single element named after the method in
        /// the schema namespace, holding one child per parameter named after the C# parameter.
        /// Renaming salesmanId or documentBeginNo therefore changes the XML the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPaymentNumberWithOutSalesmanDocNumber" +
            "", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPaymentNumberWithOutSalesmanDocNumber(int salesmanId, string documentBeginNo) {
            // Invoke finds this method's attributes by the name given here, so the string must
            // equal the method name exactly. Values are matched to parameters by position, so the
            // array order must follow the parameter list.
            object[] results = this.Invoke("GetPaymentNumberWithOutSalesmanDocNumber", new object[] {
                        salesmanId,
                        documentBeginNo});
            // The reply's return value is always in slot zero; later slots would hold out
            // parameters, and this method has none. A SOAP fault or a transport failure is thrown
            // from Invoke, so this line runs only after a successful reply.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking the caller. The callback, if supplied, runs
        /// when the reply arrives, and asyncState comes back unchanged on the returned IAsyncResult
        /// for the caller to identify the call.
        /// </summary>
        public System.IAsyncResult BeginGetPaymentNumberWithOutSalesmanDocNumber(int salesmanId, string documentBeginNo, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke looks up the synchronous method of this name and uses its attributes, so
            // the header, SOAP action and wrapping rules above apply to the asynchronous request
            // as well.
            return this.BeginInvoke("GetPaymentNumberWithOutSalesmanDocNumber", new object[] {
                        salesmanId,
                        documentBeginNo}, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by
        /// BeginGetPaymentNumberWithOutSalesmanDocNumber; if the exchange has not finished yet,
        /// this blocks until it does.
        /// </summary>
        public string EndGetPaymentNumberWithOutSalesmanDocNumber(System.IAsyncResult asyncResult) {
            // EndInvoke rethrows any fault or network error raised during the asynchronous
            // exchange, so failures appear here rather than in the Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Same signature and header rules as the payment-number operation; only the operation name
        /// and SOAP action differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetInvoiceNumberWithOutSalesmanDocNumber" +
            "", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetInvoiceNumberWithOutSalesmanDocNumber(int salesmanId, string documentBeginNo) {
            // Since both number operations take identical arguments, a wrong name in this string
            // would still serialize correctly and would quietly call the other server operation.
            object[] results = this.Invoke("GetInvoiceNumberWithOutSalesmanDocNumber", new object[] {
                        salesmanId,
                        documentBeginNo});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The callback may run on a thread other than the caller's, so any code it touches must
        /// tolerate that.
        /// </summary>
        public System.IAsyncResult BeginGetInvoiceNumberWithOutSalesmanDocNumber(int salesmanId, string documentBeginNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInvoiceNumberWithOutSalesmanDocNumber", new object[] {
                        salesmanId,
                        documentBeginNo}, callback, asyncState);
        }
        
        /// <summary>
        /// Casting slot zero to string assumes the IAsyncResult came from
        /// BeginGetInvoiceNumberWithOutSalesmanDocNumber; a result from an operation with another
        /// return type would fail at this cast.
        /// </summary>
        public string EndGetInvoiceNumberWithOutSalesmanDocNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The single string argument is written as one child element named whereCond; its text is
        /// passed to the server exactly as given, with no checking or rewriting on this side.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetStockLoadingDemandDocument", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StockLoadingDemand[] GetStockLoadingDemandDocument(string whereCond) {
            // A one-element argument array still has to be an array, because Invoke always takes
            // the parameters as object[].
            object[] results = this.Invoke("GetStockLoadingDemandDocument", new object[] {
                        whereCond});
            // The reply is read as a StockLoadingDemand array because that is the declared return
            // type; the serializer builds one element per repeated item in the response.
            return ((StockLoadingDemand[])(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of the stock loading demand query, with the same single whereCond
        /// argument.
        /// </summary>
        public System.IAsyncResult BeginGetStockLoadingDemandDocument(string whereCond, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetStockLoadingDemandDocument", new object[] {
                        whereCond}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the query started by BeginGetStockLoadingDemandDocument and returns the same
        /// array the synchronous call would.
        /// </summary>
        public StockLoadingDemand[] EndGetStockLoadingDemandDocument(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((StockLoadingDemand[])(results[0]));
        }
        
        /// <summary>
        /// Both arguments are value types, so both are always written to the request; there is no
        /// null case to consider on this side.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferInvoiceFromInvoicedStockEntry", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult[] TransferInvoiceFromInvoicedStockEntry(int referenceID, int invoiceTypeId) {
            // referenceID must stay before invoiceTypeId here, matching the parameter order;
            // swapping them would send each value under the other's element name.
            object[] results = this.Invoke("TransferInvoiceFromInvoicedStockEntry", new object[] {
                        referenceID,
                        invoiceTypeId});
            // The reply is an array of ServiceResult, not a single one, so callers must handle any
            // number of entries, including none.
            return ((ServiceResult[])(results[0]));
        }
        
        /// <summary>
        /// Starts the stock-entry invoice transfer without waiting for the server's reply.
        /// </summary>
        public System.IAsyncResult BeginTransferInvoiceFromInvoicedStockEntry(int referenceID, int invoiceTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferInvoiceFromInvoicedStockEntry", new object[] {
                        referenceID,
                        invoiceTypeId}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the stock-entry invoice transfer finishes and returns its ServiceResult
        /// array, or rethrows the error it ended with.
        /// </summary>
        public ServiceResult[] EndTransferInvoiceFromInvoicedStockEntry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult[])(results[0]));
        }
        
        /// <summary>
        /// The whole StockLoadingDemand array is serialized into a single request, one child
        /// element per item, so the size of the list sets the size of the message.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateStockLoadingDemandList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateStockLoadingDemandList(StockLoadingDemand[] stockLoadingDemandList) {
            // The array object itself is placed in the argument array; it is read during
            // serialization inside Invoke.
            object[] results = this.Invoke("UpdateStockLoadingDemandList", new object[] {
                        stockLoadingDemandList});
            // Unlike the transfer operations above, this one returns a single ServiceResult for
            // the whole list.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of the demand list update; the array is read while the request is
        /// being built, so the caller should not change it while the call is in flight.
        /// </summary>
        public System.IAsyncResult BeginUpdateStockLoadingDemandList(StockLoadingDemand[] stockLoadingDemandList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStockLoadingDemandList", new object[] {
                        stockLoadingDemandList}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the single ServiceResult for the update begun by
        /// BeginUpdateStockLoadingDemandList.
        /// </summary>
        public ServiceResult EndUpdateStockLoadingDemandList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Identical in signature to the stock-entry transfer; the operation name alone selects
        /// this expedition-list variant on the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferInvoiceFromInvoicedExpeditionList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult[] TransferInvoiceFromInvoicedExpeditionList(int referenceID, int invoiceTypeId) {
            // The argument order is referenceID, then invoiceTypeId, as in the stock-entry
            // variant.
            object[] results = this.Invoke("TransferInvoiceFromInvoicedExpeditionList", new object[] {
                        referenceID,
                        invoiceTypeId});
            return ((ServiceResult[])(results[0]));
        }
        
        public System.IAsyncResult BeginTransferInvoiceFromInvoicedExpeditionList(int referenceID, int invoiceTypeId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferInvoiceFromInvoicedExpeditionList", new object[] {
                        referenceID,
                        invoiceTypeId}, callback, asyncState);
        }
        
        /// <summary>
        /// The cast matches the ServiceResult array return type declared on the synchronous method.
        /// </summary>
        public ServiceResult[] EndTransferInvoiceFromInvoicedExpeditionList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult[])(results[0]));
        }
        
        /// <summary>
        /// Sends the whole CustomerBalance array in one request and gets back one ServiceResult for
        /// the batch.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCustomerBalance", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCustomerBalance(CustomerBalance[] customerBalanceList) {
            // Like the demand list update, the array reference is passed as the only element of
            // the argument array.
            object[] results = this.Invoke("TransferCustomerBalance", new object[] {
                        customerBalanceList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous batch transfer of customer balances.
        /// </summary>
        public System.IAsyncResult BeginTransferCustomerBalance(CustomerBalance[] customerBalanceList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCustomerBalance", new object[] {
                        customerBalanceList}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the balance transfer and surfaces any fault it raised.
        /// </summary>
        public ServiceResult EndTransferCustomerBalance(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The SOAP action literal is split over two source lines; the concatenation yields the
        /// plain action for this operation. The reply is read back as a System.Data.DataTable,
        /// whose schema and rows come from the response XML.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExternalDataVisitMeasureTransactionTabl" +
            "e", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetExternalDataVisitMeasureTransactionTable(int[] VisitIdList) {
            // The parameter name VisitIdList is used as written for the child element, capital
            // letter included, so it must match what the server expects.
            object[] results = this.Invoke("GetExternalDataVisitMeasureTransactionTable", new object[] {
                        VisitIdList});
            // Whatever columns the server's table carries are what the caller receives; nothing
            // here fixes the table's shape.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of the visit measure table request.
        /// </summary>
        public System.IAsyncResult BeginGetExternalDataVisitMeasureTransactionTable(int[] VisitIdList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalDataVisitMeasureTransactionTable", new object[] {
                        VisitIdList}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DataTable built from the completed asynchronous reply.
        /// </summary>
        public System.Data.DataTable EndGetExternalDataVisitMeasureTransactionTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Sends one Manufacturer object, serialized through its public members, and returns one
        /// ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferManufacturer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferManufacturer(Manufacturer manufacturer) {
            // The object is serialized when Invoke runs, so later changes to it do not affect the
            // request already sent.
            object[] results = this.Invoke("TransferManufacturer", new object[] {
                        manufacturer});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferManufacturer(Manufacturer manufacturer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferManufacturer", new object[] {
                        manufacturer}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the manufacturer transfer started by BeginTransferManufacturer.
        /// </summary>
        public ServiceResult EndTransferManufacturer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes a condition string and returns an int; what the number counts is decided by the
        /// server.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GenerateActionHistoryForCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GenerateActionHistoryForCustomer(string whereCondition) {
            object[] results = this.Invoke("GenerateActionHistoryForCustomer", new object[] {
                        whereCondition});
            // The serializer produced a boxed int for the declared return type, so this unboxing
            // cast matches it.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginGenerateActionHistoryForCustomer(string whereCondition, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GenerateActionHistoryForCustomer", new object[] {
                        whereCondition}, callback, asyncState);
        }
        
        /// <summary>
        /// Same unboxing as the synchronous call, applied to the asynchronous result.
        /// </summary>
        public int EndGenerateActionHistoryForCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// The date is written as an xs:dateTime, so the DateTime's Kind decides whether a
        /// time-zone offset goes with it; callers should pass a consistent Kind.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/DeleteInvoiceForCompany", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int DeleteInvoiceForCompany(System.DateTime InvoiceDate) {
            // Invoke boxes the DateTime into the argument array; the value is serialized from that
            // box.
            object[] results = this.Invoke("DeleteInvoiceForCompany", new object[] {
                        InvoiceDate});
            // The int reply is unboxed here; its meaning is defined by the server operation.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginDeleteInvoiceForCompany(System.DateTime InvoiceDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DeleteInvoiceForCompany", new object[] {
                        InvoiceDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the invoice deletion and returns the server's int result.
        /// </summary>
        public int EndDeleteInvoiceForCompany(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Sends one user id and returns a bool, so a successful call always yields true or false;
        /// failures come back as exceptions rather than as false.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/CanThisUserSetupsDatabase", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanThisUserSetupsDatabase(int UserId) {
            // UserId is capitalized, and that exact name becomes the request element name.
            object[] results = this.Invoke("CanThisUserSetupsDatabase", new object[] {
                        UserId});
            return ((bool)(results[0]));
        }
        
        public System.IAsyncResult BeginCanThisUserSetupsDatabase(int UserId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanThisUserSetupsDatabase", new object[] {
                        UserId}, callback, asyncState);
        }
        
        /// <summary>
        /// Unboxes the bool from the asynchronous reply.
        /// </summary>
        public bool EndCanThisUserSetupsDatabase(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// This is the only operation whose header is InOut. UserHeaderValue is sent, and the
        /// header in the reply is deserialized back into that member, replacing what was there.
        /// Later calls on this instance then carry the server's version of the header.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue", Direction=System.Web.Services.Protocols.SoapHeaderDirection.InOut)]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/HandShake", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string HandShake(string ApplicationVersion) {
            // The header exchange happens inside Invoke, so by the time this returns,
            // UserHeaderValue may already hold the reply's header.
            object[] results = this.Invoke("HandShake", new object[] {
                        ApplicationVersion});
            // The string reply is separate from the header; both come back from the same exchange.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// BeginInvoke uses HandShake's attributes, so the asynchronous form applies the same InOut
        /// header rule.
        /// </summary>
        public System.IAsyncResult BeginHandShake(string ApplicationVersion, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HandShake", new object[] {
                        ApplicationVersion}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the handshake begun by BeginHandShake and returns its string reply.
        /// </summary>
        public string EndHandShake(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// WhichTable is an enum, so the serializer writes it by member name, not number; renaming
        /// a member of EtargetObjects changes what is sent. The four values go in declaration
        /// order.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/CheckForUsersUnSentData", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable CheckForUsersUnSentData(EtargetObjects WhichTable, int LastRowId, string Query, bool CheckForUpdateQuery) {
            // The order WhichTable, LastRowId, Query, CheckForUpdateQuery must match the method's
            // parameters, since values are paired with parameters by position.
            object[] results = this.Invoke("CheckForUsersUnSentData", new object[] {
                        WhichTable,
                        LastRowId,
                        Query,
                        CheckForUpdateQuery});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of the unsent-data check, with the same four arguments in the same
        /// order.
        /// </summary>
        public System.IAsyncResult BeginCheckForUsersUnSentData(EtargetObjects WhichTable, int LastRowId, string Query, bool CheckForUpdateQuery, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckForUsersUnSentData", new object[] {
                        WhichTable,
                        LastRowId,
                        Query,
                        CheckForUpdateQuery}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DataTable read from the completed reply.
        /// </summary>
        public System.Data.DataTable EndCheckForUsersUnSentData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Sends two objects of different types in one request; each is serialized as its own child
        /// element named stockDocument and dispatchList.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SendDispatchForms", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult SendDispatchForms(StockDocument stockDocument, DispatchList dispatchList) {
            // Both objects are serialized inside Invoke in the order listed.
            object[] results = this.Invoke("SendDispatchForms", new object[] {
                        stockDocument,
                        dispatchList});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginSendDispatchForms(StockDocument stockDocument, DispatchList dispatchList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SendDispatchForms", new object[] {
                        stockDocument,
                        dispatchList}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the single ServiceResult for the dispatch forms sent with
        /// BeginSendDispatchForms.
        /// </summary>
        public ServiceResult EndSendDispatchForms(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Pairs an EtargetObjects value with a ColumnList string and returns a DataTable whose
        /// contents are chosen by the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/CheckForFocusDatabaseValidity", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable CheckForFocusDatabaseValidity(EtargetObjects WhichTable, string ColumnList) {
            // WhichTable first, ColumnList second, matching the parameter order.
            object[] results = this.Invoke("CheckForFocusDatabaseValidity", new object[] {
                        WhichTable,
                        ColumnList});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public System.IAsyncResult BeginCheckForFocusDatabaseValidity(EtargetObjects WhichTable, string ColumnList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CheckForFocusDatabaseValidity", new object[] {
                        WhichTable,
                        ColumnList}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the validity check and returns the table from the reply.
        /// </summary>
        public System.Data.DataTable EndCheckForFocusDatabaseValidity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Four arguments, including an int array and a bool, all written to the request in
        /// declaration order.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCompanyUnTransferredEngineData", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetCompanyUnTransferredEngineData(EtargetObjects WhichTable, int[] HaveToIncludeObjectIdList, bool ReSetupData, int LastRowId) {
            // HaveToIncludeObjectIdList is serialized as a sequence of int elements inside its
            // named child element.
            object[] results = this.Invoke("GetCompanyUnTransferredEngineData", new object[] {
                        WhichTable,
                        HaveToIncludeObjectIdList,
                        ReSetupData,
                        LastRowId});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of the untransferred engine data request.
        /// </summary>
        public System.IAsyncResult BeginGetCompanyUnTransferredEngineData(EtargetObjects WhichTable, int[] HaveToIncludeObjectIdList, bool ReSetupData, int LastRowId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCompanyUnTransferredEngineData", new object[] {
                        WhichTable,
                        HaveToIncludeObjectIdList,
                        ReSetupData,
                        LastRowId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the DataTable from the completed asynchronous reply.
        /// </summary>
        public System.Data.DataTable EndGetCompanyUnTransferredEngineData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Returns void, yet the call still waits for the server's reply because the operation is
        /// not marked one-way; faults still raise exceptions.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SetCompanyDatabaseSyncObjectSync", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SetCompanyDatabaseSyncObjectSync(int DatabaseSyncObjectId, System.DateTime SyncTime, string SyncSessionUniqueCode) {
            // The result array from Invoke is ignored because there is no return value to extract.
            this.Invoke("SetCompanyDatabaseSyncObjectSync", new object[] {
                        DatabaseSyncObjectId,
                        SyncTime,
                        SyncSessionUniqueCode});
        }
        
        /// <summary>
        /// Starts the sync-marking call; DatabaseSyncObjectId, SyncTime and SyncSessionUniqueCode
        /// go in that order.
        /// </summary>
        public System.IAsyncResult BeginSetCompanyDatabaseSyncObjectSync(int DatabaseSyncObjectId, System.DateTime SyncTime, string SyncSessionUniqueCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetCompanyDatabaseSyncObjectSync", new object[] {
                        DatabaseSyncObjectId,
                        SyncTime,
                        SyncSessionUniqueCode}, callback, asyncState);
        }
        
        /// <summary>
        /// Has no value to return, but should still be called so that any fault from the
        /// asynchronous exchange is observed.
        /// </summary>
        public void EndSetCompanyDatabaseSyncObjectSync(System.IAsyncResult asyncResult) {
            // EndInvoke waits for completion and rethrows errors; its result array is discarded.
            this.EndInvoke(asyncResult);
        }
        
        /// <summary>
        /// Sends an EtargetObjects value and a query string and returns one ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SetDatabaseFixQueries", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult SetDatabaseFixQueries(EtargetObjects WhichTable, string Query) {
            // WhichTable before Query, matching the parameters.
            object[] results = this.Invoke("SetDatabaseFixQueries", new object[] {
                        WhichTable,
                        Query});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginSetDatabaseFixQueries(EtargetObjects WhichTable, string Query, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SetDatabaseFixQueries", new object[] {
                        WhichTable,
                        Query}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the query-setting call and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndSetDatabaseFixQueries(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one Campaign and returns one ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCampaign", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCampaign(Campaign campaign) {
            // The Campaign is serialized when Invoke runs, not when this array is built.
            object[] results = this.Invoke("TransferCampaign", new object[] {
                        campaign});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferCampaign(Campaign campaign, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCampaign", new object[] {
                        campaign}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult for the campaign sent with BeginTransferCampaign.
        /// </summary>
        public ServiceResult EndTransferCampaign(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one CampaignRelation and returns one ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCampaignRelation", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCampaignRelation(CampaignRelation campaignRelation) {
            object[] results = this.Invoke("TransferCampaignRelation", new object[] {
                        campaignRelation});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferCampaignRelation(CampaignRelation campaignRelation, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCampaignRelation", new object[] {
                        campaignRelation}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the relation transfer and surfaces any fault it raised.
        /// </summary>
        public ServiceResult EndTransferCampaignRelation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes the same Campaign type as TransferCampaign, so one Campaign object can be passed
        /// to either call.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCampaignId", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult GetCampaignId(Campaign campaign) {
            // Only the operation name distinguishes this request from TransferCampaign's; both
            // send one Campaign element.
            object[] results = this.Invoke("GetCampaignId", new object[] {
                        campaign});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginGetCampaignId(Campaign campaign, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCampaignId", new object[] {
                        campaign}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult from the completed GetCampaignId exchange.
        /// </summary>
        public ServiceResult EndGetCampaignId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The argument is the wrapper type, so everything it holds goes out as one child element
        /// named campaignOveritemWrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCampaignOveritem", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCampaignOveritem(CampaignOveritemWrapper campaignOveritemWrapper) {
            object[] results = this.Invoke("TransferCampaignOveritem", new object[] {
                        campaignOveritemWrapper});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferCampaignOveritem(CampaignOveritemWrapper campaignOveritemWrapper, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCampaignOveritem", new object[] {
                        campaignOveritemWrapper}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the wrapper transfer started by BeginTransferCampaignOveritem.
        /// </summary>
        public ServiceResult EndTransferCampaignOveritem(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one CampaignOverall and returns one ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCampaignOverall", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCampaignOverall(CampaignOverall campaignOverall) {
            // Passed as the sole argument, in the same one-element pattern as the other
            // single-object transfers.
            object[] results = this.Invoke("TransferCampaignOverall", new object[] {
                        campaignOverall});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferCampaignOverall(CampaignOverall campaignOverall, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCampaignOverall", new object[] {
                        campaignOverall}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the CampaignOverall transfer; like every End method here, it must receive the
        /// IAsyncResult from its own Begin method.
        /// </summary>
        public ServiceResult EndTransferCampaignOverall(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
    }
}
