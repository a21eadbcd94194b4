/*
 * Exposes a set of remote SOAP operations as ordinary methods on a client proxy, each with a
 * blocking form and a Begin/End asynchronous pair. Every method passes its arguments, in
 * declaration order, to the inherited Invoke or BeginInvoke along with the name of its synchronous
 * method. The base class then writes a wrapped, literal document request in the schema namespace,
 * sends it and parses the reply. Slot 0 of the returned array is the operation's return value,
 * which each method casts to its declared type. Begin methods have no attributes of their own, so
 * their message shape and headers come from the synchronous method they name. Every operation
 * except GetFullInvoiceListForLogoForWh also sends the value of the UserHeaderValue member as a
 * SOAP header.
 */
namespace bravaNia.EtargetWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The header attribute makes the current value of UserHeaderValue go out in the SOAP
        /// header of each request for this operation, and of the Begin form that names it. The
        /// second attribute fixes the SoapAction URI and the request and response namespaces.
        /// Wrapped parameter style turns each parameter name, campignOveritemId and
        /// conflictPriority here, into a child element of the request, so renaming a parameter
        /// changes the message the server receives.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ArrangeOveritemConflictsForNetsis", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ArrangeOveritemConflictsForNetsis(int campignOveritemId, ConflictPriority conflictPriority) {
            // The string must equal the C# method name exactly, because Invoke looks up the
            // serialization metadata by that name. Array items are matched to parameters by
            // position, so their order must follow the signature.
            object[] results = this.Invoke("ArrangeOveritemConflictsForNetsis", new object[] {
                        campignOveritemId,
                        conflictPriority});
            // A SOAP fault from the server is thrown by Invoke as an exception, so this cast is
            // reached only after a normal reply has been deserialized into slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends the same request without blocking the caller. The callback runs when the reply
        /// arrives, and asyncState comes back through the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginArrangeOveritemConflictsForNetsis(int campignOveritemId, ConflictPriority conflictPriority, System.AsyncCallback callback, object asyncState) {
            // This reuses the metadata of the synchronous method by name, so the header attribute
            // above also applies to this call.
            return this.BeginInvoke("ArrangeOveritemConflictsForNetsis", new object[] {
                        campignOveritemId,
                        conflictPriority}, callback, asyncState);
        }
        
        /// <summary>
        /// Pass only the IAsyncResult returned by BeginArrangeOveritemConflictsForNetsis. EndInvoke
        /// waits for the reply if it has not arrived yet and rethrows any failure of the call,
        /// including a SOAP fault.
        /// </summary>
        public ServiceResult EndArrangeOveritemConflictsForNetsis(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // The result layout matches the blocking form: the return value is in slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one Salesman object as the only child of the request. XmlSerializer writes the
        /// whole object graph into the body, so the shape of that type decides the XML the server
        /// sees.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferSalesman", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferSalesman(Salesman salesman) {
            // A single argument still has to be wrapped in a one-element array for Invoke.
            object[] results = this.Invoke("TransferSalesman", new object[] {
                        salesman});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// This follows the same Begin/End contract as the conflict operation above. Pair it only
        /// with EndTransferSalesman.
        /// </summary>
        public System.IAsyncResult BeginTransferSalesman(Salesman salesman, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferSalesman", new object[] {
                        salesman}, callback, asyncState);
        }
        
        /// <summary>
        /// Casting to ServiceResult assumes the reply's return element deserialized to that type,
        /// as declared by the synchronous method.
        /// </summary>
        public ServiceResult EndTransferSalesman(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Has the same shape as TransferSalesman, with a Product argument written under the
        /// element name product.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProduct", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProduct(Product product) {
            object[] results = this.Invoke("TransferProduct", new object[] {
                        product});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts TransferProduct asynchronously. The callback and state are handled by the base
        /// class.
        /// </summary>
        public System.IAsyncResult BeginTransferProduct(Product product, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferProduct", new object[] {
                        product}, callback, asyncState);
        }
        
        /// <summary>
        /// Finish with the IAsyncResult from BeginTransferProduct. Any transport or fault exception
        /// appears here, not in the Begin call.
        /// </summary>
        public ServiceResult EndTransferProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends a Unit object under the element name unit. The response is read as a
        /// ServiceResult, like the other transfer operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferUnit", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferUnit(Unit unit) {
            object[] results = this.Invoke("TransferUnit", new object[] {
                        unit});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The async counterpart of TransferUnit, dispatched through the same named metadata.
        /// </summary>
        public System.IAsyncResult BeginTransferUnit(Unit unit, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferUnit", new object[] {
                        unit}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the TransferUnit reply is in, then returns slot 0.
        /// </summary>
        public ServiceResult EndTransferUnit(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Transfers an Address on its own. The two ship-address operations below send the same
        /// Address type together with a customer key.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferAddress", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferAddress(Address address) {
            object[] results = this.Invoke("TransferAddress", new object[] {
                        address});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts TransferAddress without waiting for the server.
        /// </summary>
        public System.IAsyncResult BeginTransferAddress(Address address, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferAddress", new object[] {
                        address}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes TransferAddress and rethrows any failure raised while the request was in
        /// flight.
        /// </summary>
        public ServiceResult EndTransferAddress(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The Address travels together with an int customerExtId. The two values become sibling
        /// elements named address and customerExtId, in that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferShipAddressByCustomerExtId", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferShipAddressByCustomerExtId(Address address, int customerExtId) {
            // The order here must match the parameter list. Swapping the items would hand an int
            // where an Address is expected.
            object[] results = this.Invoke("TransferShipAddressByCustomerExtId", new object[] {
                        address,
                        customerExtId});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the id-keyed ship-address transfer. The callback and asyncState come after
        /// the two data arguments.
        /// </summary>
        public System.IAsyncResult BeginTransferShipAddressByCustomerExtId(Address address, int customerExtId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferShipAddressByCustomerExtId", new object[] {
                        address,
                        customerExtId}, callback, asyncState);
        }
        
        /// <summary>
        /// End call for the id-keyed variant. Only its own Begin result is valid here.
        /// </summary>
        public ServiceResult EndTransferShipAddressByCustomerExtId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Works like the id-keyed variant, but the customer is given as a string customerExtCode,
        /// so the second element carries text rather than an integer.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferShipAddressByCustomerExtCode", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferShipAddressByCustomerExtCode(Address address, string customerExtCode) {
            // The string is passed through unchanged; this proxy does no trimming or checking.
            object[] results = this.Invoke("TransferShipAddressByCustomerExtCode", new object[] {
                        address,
                        customerExtCode});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the code-keyed ship-address transfer.
        /// </summary>
        public System.IAsyncResult BeginTransferShipAddressByCustomerExtCode(Address address, string customerExtCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferShipAddressByCustomerExtCode", new object[] {
                        address,
                        customerExtCode}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the code-keyed transfer and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndTransferShipAddressByCustomerExtCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes no arguments and returns an array of integers instead of a ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpInvoicesForWh", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetErpInvoicesForWh() {
            // An empty array stands for the zero parameters. Invoke still requires an array whose
            // length matches the signature.
            object[] results = this.Invoke("GetErpInvoicesForWh", new object[0]);
            // Slot 0 is deserialized as an int array. Each element comes from one repeated item in
            // the response.
            return ((int[])(results[0]));
        }
        
        /// <summary>
        /// Async form with no data arguments: only the callback and state are passed.
        /// </summary>
        public System.IAsyncResult BeginGetErpInvoicesForWh(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetErpInvoicesForWh", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Returns the same int array the blocking call would have produced.
        /// </summary>
        public int[] EndGetErpInvoicesForWh(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <summary>
        /// Sends five values. The capitalised parameter names InvoiceNo and InvoicedDate are used
        /// as element names exactly as written, and XML names are case-sensitive, so their casing
        /// is part of the message contract.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateExpeditonListInvoiceInvoiceStatus", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateExpeditonListInvoiceInvoiceStatus(int expeditionListInvoiceID, string InvoiceNo, int newStatusID, string transferStateNote, System.DateTime InvoicedDate) {
            // The five items follow the signature order: id, number, status, note, date. Changing
            // this order sends values under the wrong elements.
            object[] results = this.Invoke("UpdateExpeditonListInvoiceInvoiceStatus", new object[] {
                        expeditionListInvoiceID,
                        InvoiceNo,
                        newStatusID,
                        transferStateNote,
                        InvoicedDate});
            // The server's outcome comes back as a ServiceResult in slot 0.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form carrying the same five values in the same order, followed by the callback and
        /// state.
        /// </summary>
        public System.IAsyncResult BeginUpdateExpeditonListInvoiceInvoiceStatus(int expeditionListInvoiceID, string InvoiceNo, int newStatusID, string transferStateNote, System.DateTime InvoicedDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateExpeditonListInvoiceInvoiceStatus", new object[] {
                        expeditionListInvoiceID,
                        InvoiceNo,
                        newStatusID,
                        transferStateNote,
                        InvoicedDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the status update started by the matching Begin call.
        /// </summary>
        public ServiceResult EndUpdateExpeditonListInvoiceInvoiceStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes invoiceStatusIdIn as a string, not a number, and returns an array of
        /// ExpeditionToBeInvoiced records.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExpeditionsToBeInvoiced", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExpeditionToBeInvoiced[] GetExpeditionsToBeInvoiced(string invoiceStatusIdIn) {
            // The string is sent as given. Its content is not parsed or checked before sending.
            object[] results = this.Invoke("GetExpeditionsToBeInvoiced", new object[] {
                        invoiceStatusIdIn});
            // The cast needs slot 0 to hold an ExpeditionToBeInvoiced array, which is the element
            // type the reply is deserialized into.
            return ((ExpeditionToBeInvoiced[])(results[0]));
        }
        
        /// <summary>
        /// Starts the query without blocking. Fetch the array with EndGetExpeditionsToBeInvoiced.
        /// </summary>
        public System.IAsyncResult BeginGetExpeditionsToBeInvoiced(string invoiceStatusIdIn, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExpeditionsToBeInvoiced", new object[] {
                        invoiceStatusIdIn}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the array from the completed query, or rethrows the call's failure.
        /// </summary>
        public ExpeditionToBeInvoiced[] EndGetExpeditionsToBeInvoiced(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ExpeditionToBeInvoiced[])(results[0]));
        }
        
        /// <summary>
        /// Returns a plain int for the given expeditionListInvoiceID, not a ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExpeditionListInvoicedInvoiceListId", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetExpeditionListInvoicedInvoiceListId(int expeditionListInvoiceID) {
            object[] results = this.Invoke("GetExpeditionListInvoicedInvoiceListId", new object[] {
                        expeditionListInvoiceID});
            // This is an unboxing cast, so slot 0 must hold a boxed int.
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Async form of the id lookup.
        /// </summary>
        public System.IAsyncResult BeginGetExpeditionListInvoicedInvoiceListId(int expeditionListInvoiceID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExpeditionListInvoicedInvoiceListId", new object[] {
                        expeditionListInvoiceID}, callback, asyncState);
        }
        
        /// <summary>
        /// Unboxes the int result of the completed lookup.
        /// </summary>
        public int EndGetExpeditionListInvoicedInvoiceListId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Accepts an array of the same ExpeditionToBeInvoiced type that GetExpeditionsToBeInvoiced
        /// returns, so records read there can be passed back here after changes.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateExpeditionToBeInvoicedList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateExpeditionToBeInvoicedList(ExpeditionToBeInvoiced[] expeditionToBeInvoicedList) {
            // The array is one parameter, so it is wrapped as a single item. Without the outer
            // object array, Invoke would see each record as a separate argument.
            object[] results = this.Invoke("UpdateExpeditionToBeInvoicedList", new object[] {
                        expeditionToBeInvoicedList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the list update.
        /// </summary>
        public System.IAsyncResult BeginUpdateExpeditionToBeInvoicedList(ExpeditionToBeInvoiced[] expeditionToBeInvoicedList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateExpeditionToBeInvoicedList", new object[] {
                        expeditionToBeInvoicedList}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the list update and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndUpdateExpeditionToBeInvoicedList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends six values, including multiplier and InvoicedDate. The Fails counterpart below
        /// sends only the first four.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ExpeditionToBeInvoicedSuccess", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ExpeditionToBeInvoicedSuccess(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo, int multiplier, System.DateTime InvoicedDate) {
            // Position matters: invoiceListId, message, InvoiceStatusId, InvoiceNo, multiplier,
            // InvoicedDate.
            object[] results = this.Invoke("ExpeditionToBeInvoicedSuccess", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo,
                        multiplier,
                        InvoicedDate});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The async form carries the same six values before the callback and state.
        /// </summary>
        public System.IAsyncResult BeginExpeditionToBeInvoicedSuccess(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo, int multiplier, System.DateTime InvoicedDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExpeditionToBeInvoicedSuccess", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo,
                        multiplier,
                        InvoicedDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the success report and returns the server's ServiceResult.
        /// </summary>
        public ServiceResult EndExpeditionToBeInvoicedSuccess(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same first four parameters as the success operation, without multiplier or date.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ExpeditionToBeInvoicedFails", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult ExpeditionToBeInvoicedFails(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo) {
            // Four items in signature order. Their element names match those of the success
            // operation.
            object[] results = this.Invoke("ExpeditionToBeInvoicedFails", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the failure report.
        /// </summary>
        public System.IAsyncResult BeginExpeditionToBeInvoicedFails(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ExpeditionToBeInvoicedFails", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the failure report and rethrows any error from the call.
        /// </summary>
        public ServiceResult EndExpeditionToBeInvoicedFails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Has the same message shape as ExpeditionToBeInvoicedFails, under a different operation
        /// name and SoapAction.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/StockHeaderToBeInvoicedFails", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult StockHeaderToBeInvoicedFails(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo) {
            // Only the operation name differs from the expedition variant. The argument layout is
            // the same.
            object[] results = this.Invoke("StockHeaderToBeInvoicedFails", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the stock-header failure report.
        /// </summary>
        public System.IAsyncResult BeginStockHeaderToBeInvoicedFails(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StockHeaderToBeInvoicedFails", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the stock-header failure report.
        /// </summary>
        public ServiceResult EndStockHeaderToBeInvoicedFails(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Mirrors ExpeditionToBeInvoicedSuccess: six values, including multiplier and
        /// InvoicedDate.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/StockHeaderToBeInvoicedSuccess", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult StockHeaderToBeInvoicedSuccess(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo, int multiplier, System.DateTime InvoicedDate) {
            // The order matches the expedition success call, so the two can be fed from the same
            // set of values.
            object[] results = this.Invoke("StockHeaderToBeInvoicedSuccess", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo,
                        multiplier,
                        InvoicedDate});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the stock-header success report.
        /// </summary>
        public System.IAsyncResult BeginStockHeaderToBeInvoicedSuccess(int invoiceListId, string message, int InvoiceStatusId, string InvoiceNo, int multiplier, System.DateTime InvoicedDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("StockHeaderToBeInvoicedSuccess", new object[] {
                        invoiceListId,
                        message,
                        InvoiceStatusId,
                        InvoiceNo,
                        multiplier,
                        InvoicedDate}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the stock-header success report and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndStockHeaderToBeInvoicedSuccess(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends an array of invoice list ids in one request instead of one call per id.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateExpeditionListStatusWithInvoiceListIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateExpeditionListStatusWithInvoiceListIds(int[] invoiceListIds) {
            // The whole int array is one argument, so it sits in a one-element object array.
            object[] results = this.Invoke("UpdateExpeditionListStatusWithInvoiceListIds", new object[] {
                        invoiceListIds});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the batch status update for expedition lists.
        /// </summary>
        public System.IAsyncResult BeginUpdateExpeditionListStatusWithInvoiceListIds(int[] invoiceListIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateExpeditionListStatusWithInvoiceListIds", new object[] {
                        invoiceListIds}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the batch update and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndUpdateExpeditionListStatusWithInvoiceListIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The SoapAction literal is split over two lines with +. The joined constant is the full
        /// operation URI, so any edit must keep both halves together with no stray characters.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateStockEntryHeaderStatusWithInvoiceL" +
            "istIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateStockEntryHeaderStatusWithInvoiceListIds(int[] invoiceListIds) {
            // The method name string is not split, and it must still match the C# method name
            // exactly.
            object[] results = this.Invoke("UpdateStockEntryHeaderStatusWithInvoiceListIds", new object[] {
                        invoiceListIds});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the stock-entry-header batch update.
        /// </summary>
        public System.IAsyncResult BeginUpdateStockEntryHeaderStatusWithInvoiceListIds(int[] invoiceListIds, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateStockEntryHeaderStatusWithInvoiceListIds", new object[] {
                        invoiceListIds}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the stock-entry-header batch update.
        /// </summary>
        public ServiceResult EndUpdateStockEntryHeaderStatusWithInvoiceListIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends an ExpeditionToBeInvoiced array together with an int multiplier, as sibling
        /// elements in that order.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateOrderDetailForWh", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateOrderDetailForWh(ExpeditionToBeInvoiced[] expeditionToBeInvoicedList, int multiplier) {
            // The array comes first and multiplier second. Reversing them would break
            // deserialization on the server.
            object[] results = this.Invoke("UpdateOrderDetailForWh", new object[] {
                        expeditionToBeInvoicedList,
                        multiplier});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the order-detail update.
        /// </summary>
        public System.IAsyncResult BeginUpdateOrderDetailForWh(ExpeditionToBeInvoiced[] expeditionToBeInvoicedList, int multiplier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOrderDetailForWh", new object[] {
                        expeditionToBeInvoicedList,
                        multiplier}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the order-detail update and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndUpdateOrderDetailForWh(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes two ints, a list id and a new status id. It is distinct from the per-invoice
        /// status update above, which takes five values.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateExpeditonListHeaderInvoiceStatus", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult UpdateExpeditonListHeaderInvoiceStatus(int expeditionListID, int newStatusID) {
            // Both values are ints, so swapping them would not fail on the client. It would
            // silently send each value under the other's element.
            object[] results = this.Invoke("UpdateExpeditonListHeaderInvoiceStatus", new object[] {
                        expeditionListID,
                        newStatusID});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the header status update.
        /// </summary>
        public System.IAsyncResult BeginUpdateExpeditonListHeaderInvoiceStatus(int expeditionListID, int newStatusID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateExpeditonListHeaderInvoiceStatus", new object[] {
                        expeditionListID,
                        newStatusID}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the header status update.
        /// </summary>
        public ServiceResult EndUpdateExpeditonListHeaderInvoiceStatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The action literal is split over two lines like the one above. The joined string must
        /// stay identical to the full operation URI.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExpeditionsToBeInvoicedViaInvoiceListI" +
            "D", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ExpeditionToBeInvoiced[] GetExpeditionsToBeInvoicedViaInvoiceListID(int invoiceListID) {
            // Queries by a single int id and returns the same record type as
            // GetExpeditionsToBeInvoiced.
            object[] results = this.Invoke("GetExpeditionsToBeInvoicedViaInvoiceListID", new object[] {
                        invoiceListID});
            // The array comes from slot 0 of the reply.
            return ((ExpeditionToBeInvoiced[])(results[0]));
        }
        
        /// <summary>
        /// Async form of the id-based query.
        /// </summary>
        public System.IAsyncResult BeginGetExpeditionsToBeInvoicedViaInvoiceListID(int invoiceListID, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExpeditionsToBeInvoicedViaInvoiceListID", new object[] {
                        invoiceListID}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the record array from the completed id-based query.
        /// </summary>
        public ExpeditionToBeInvoiced[] EndGetExpeditionsToBeInvoicedViaInvoiceListID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ExpeditionToBeInvoiced[])(results[0]));
        }
        
        /// <summary>
        /// This operation has no SoapHeader attribute, so UserHeaderValue is not sent with it even
        /// when set. It returns a single InvoiceList object.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFullInvoiceListForLogoForWh", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InvoiceList GetFullInvoiceListForLogoForWh(int etargetInvoiceListId) {
            // Passes etargetInvoiceListId as the only child element.
            object[] results = this.Invoke("GetFullInvoiceListForLogoForWh", new object[] {
                        etargetInvoiceListId});
            return ((InvoiceList)(results[0]));
        }
        
        /// <summary>
        /// Async form. It also sends no header, because it takes its metadata from the synchronous
        /// method.
        /// </summary>
        public System.IAsyncResult BeginGetFullInvoiceListForLogoForWh(int etargetInvoiceListId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFullInvoiceListForLogoForWh", new object[] {
                        etargetInvoiceListId}, callback, asyncState);
        }
        
        /// <summary>
        /// Casts the completed reply to InvoiceList.
        /// </summary>
        public InvoiceList EndGetFullInvoiceListForLogoForWh(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((InvoiceList)(results[0]));
        }
        
        /// <summary>
        /// Sends a Customer object with the user header, in the same way as the other transfer
        /// operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCustomer(Customer customer) {
            // A single argument, wrapped in a one-element array.
            object[] results = this.Invoke("TransferCustomer", new object[] {
                        customer});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Async form of the customer transfer.
        /// </summary>
        public System.IAsyncResult BeginTransferCustomer(Customer customer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCustomer", new object[] {
                        customer}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the customer transfer and rethrows any failure raised during the call.
        /// </summary>
        public ServiceResult EndTransferCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
    }
}
