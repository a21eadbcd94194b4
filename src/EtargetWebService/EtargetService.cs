/*
 * Each remote SOAP operation of the service is offered as a typed method on a client proxy built
 * on SoapHttpClientProtocol, in three forms: a blocking call, a Begin method that starts the same
 * exchange without waiting, and an End method that collects its result. Every blocking method
 * packs its arguments, in parameter order, into an object array and hands it to Invoke with the
 * operation's name. The base class then builds the document-literal, bare-parameter request from
 * that method's SoapDocumentMethod attribute and sends the UserHeaderValue header with it. The
 * reply comes back as an object array whose first element is the return value, which each method
 * casts to its declared type. Begin and End methods carry no attributes of their own and reach the
 * same metadata through the same operation name string, so each Begin should be matched by one End
 * call on the same proxy with the IAsyncResult it returned.
 */
namespace bravaNia.EtargetWebService {
    using System.Data;
    
    
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public ServiceResult EndTransferCustomerRisk(System.IAsyncResult asyncResult) {
            // EndInvoke waits until the pending exchange finishes if it has not already, then
            // returns the reply array; a SOAP fault or transport error raised during the call
            // surfaces here as an exception, not at Begin time.
            object[] results = this.EndInvoke(asyncResult);
            // Element 0 holds the operation's return value; a reference cast does no conversion,
            // so the deserialized object must already be a ServiceResult, and a null reply passes
            // through as null.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateProduct", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateProduct(Product product) {
            // The string must equal this method's own name, because Invoke looks up the SOAP
            // action, both namespaces and the Bare parameter style from the attributes of the
            // method with that name; renaming one without the other breaks the call.
            object[] results = this.Invoke("UpdateProduct", new object[] {
                        product});
            // Invoke throws for SOAP faults and transport errors, so reaching this line means the
            // server answered normally, and anything else it reports has to be read from the
            // returned object.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateProduct(Product product, System.AsyncCallback callback, object asyncState) {
            // Starts the same UpdateProduct exchange and returns at once; callback may be null,
            // and asyncState comes back unchanged through the returned IAsyncResult's AsyncState.
            return this.BeginInvoke("UpdateProduct", new object[] {
                        product}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdateProduct(System.IAsyncResult asyncResult) {
            // Pass the IAsyncResult that BeginUpdateProduct returned; calling End before the reply
            // has arrived blocks the calling thread until it does.
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking form, so both ways of calling UpdateProduct yield the same
            // ServiceResult.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpPayments", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int[] GetErpPayments() {
            // An empty array stands for no arguments; the request body then carries no parameter
            // elements, while the user header is still sent.
            object[] results = this.Invoke("GetErpPayments", new object[0]);
            // A null int[] passes through this cast unchanged, so code looping over the result
            // should allow for null as well as for an empty array.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetErpPayments(System.AsyncCallback callback, object asyncState) {
            // Operation name and empty argument array must stay identical to the blocking
            // GetErpPayments so the async path uses the same metadata.
            return this.BeginInvoke("GetErpPayments", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetErpPayments(System.IAsyncResult asyncResult) {
            // Blocks until the GetErpPayments reply is in if it has not arrived yet; errors from
            // the exchange are thrown here.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the same int[] shape as the blocking call, including a possible null.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpPaymentsWithCanceled", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int[] GetErpPaymentsWithCanceled() {
            // Same shape as GetErpPayments, differing only in the operation name and SOAP action;
            // which ids each one returns is settled by the server, not by this proxy.
            object[] results = this.Invoke("GetErpPaymentsWithCanceled", new object[0]);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetErpPaymentsWithCanceled(System.AsyncCallback callback, object asyncState) {
            // Swapping this string with "GetErpPayments" would quietly call the other server
            // operation, since both take no arguments and return int[].
            return this.BeginInvoke("GetErpPaymentsWithCanceled", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetErpPaymentsWithCanceled(System.IAsyncResult asyncResult) {
            // Use only with the IAsyncResult from BeginGetErpPaymentsWithCanceled.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPayment", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public OrderPayment GetPayment(int Id) {
            // The int Id is boxed into the argument array; under Bare style it is written as its
            // own element in the SOAP body.
            object[] results = this.Invoke("GetPayment", new object[] {
                        Id});
            // A null reply survives the cast, so check the OrderPayment for null before reading
            // its members.
            return ((OrderPayment)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetPayment(int Id, System.AsyncCallback callback, object asyncState) {
            // Same single boxed Id as the blocking GetPayment, so both paths send identical
            // requests.
            return this.BeginInvoke("GetPayment", new object[] {
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public OrderPayment EndGetPayment(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Produces the same OrderPayment as the blocking form once the exchange completes.
            return ((OrderPayment)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPaymentForNetsis", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public OrderPayment GetPaymentForNetsis(int Id) {
            // Takes the same int Id and returns the same OrderPayment type as GetPayment but names
            // a different operation, so the name string alone decides which server method runs.
            object[] results = this.Invoke("GetPaymentForNetsis", new object[] {
                        Id});
            return ((OrderPayment)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetPaymentForNetsis(int Id, System.AsyncCallback callback, object asyncState) {
            // The operation name here must match the blocking method's name exactly for
            // BeginInvoke to find its attributes.
            return this.BeginInvoke("GetPaymentForNetsis", new object[] {
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public OrderPayment EndGetPaymentForNetsis(System.IAsyncResult asyncResult) {
            // Exceptions from the exchange, such as a SOAP fault, are raised by this call.
            object[] results = this.EndInvoke(asyncResult);
            return ((OrderPayment)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateSalesman", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateSalesman(Salesman salesman) {
            // The whole Salesman object is serialized as the single body element; every public
            // field or property the serializer sees is sent.
            object[] results = this.Invoke("UpdateSalesman", new object[] {
                        salesman});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateSalesman(Salesman salesman, System.AsyncCallback callback, object asyncState) {
            // Sends the same request as UpdateSalesman without waiting; the reply is picked up
            // with EndUpdateSalesman.
            return this.BeginInvoke("UpdateSalesman", new object[] {
                        salesman}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdateSalesman(System.IAsyncResult asyncResult) {
            // Expects the handle BeginUpdateSalesman returned; each handle should be ended once.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateUnit", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateUnit(Unit unit) {
            // The Unit is passed as the only element of the argument array and sent as the body's
            // single element.
            object[] results = this.Invoke("UpdateUnit", new object[] {
                        unit});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateUnit(Unit unit, System.AsyncCallback callback, object asyncState) {
            // Async twin of UpdateUnit; callback runs on completion, whether the exchange
            // succeeded or failed.
            return this.BeginInvoke("UpdateUnit", new object[] {
                        unit}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdateUnit(System.IAsyncResult asyncResult) {
            // Failures of the asynchronous UpdateUnit exchange reach the caller here, not in the
            // callback itself.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdatePayterm", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdatePayterm(Payterm payterm) {
            // The Payterm object goes out whole; the returned ServiceResult is the only way this
            // proxy reports the server's outcome short of an exception.
            object[] results = this.Invoke("UpdatePayterm", new object[] {
                        payterm});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdatePayterm(Payterm payterm, System.AsyncCallback callback, object asyncState) {
            // Must pass the same operation name as UpdatePayterm so the same SOAP action and
            // namespaces are applied.
            return this.BeginInvoke("UpdatePayterm", new object[] {
                        payterm}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdatePayterm(System.IAsyncResult asyncResult) {
            // Returns the ServiceResult of the exchange BeginUpdatePayterm started.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdatePriceList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdatePriceList(PriceList priceList) {
            // The PriceList is sent as one object; any nested collections it holds travel inside
            // that one body element.
            object[] results = this.Invoke("UpdatePriceList", new object[] {
                        priceList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdatePriceList(PriceList priceList, System.AsyncCallback callback, object asyncState) {
            // Async start of UpdatePriceList; asyncState is a free slot for the caller and is not
            // sent to the server.
            return this.BeginInvoke("UpdatePriceList", new object[] {
                        priceList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdatePriceList(System.IAsyncResult asyncResult) {
            // Blocks if the UpdatePriceList reply is still pending.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateAddress", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateAddress(Address address) {
            // The Address is the single argument; Invoke maps array entries to parameters by
            // position, so a one-element array fits this one-parameter method.
            object[] results = this.Invoke("UpdateAddress", new object[] {
                        address});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateAddress(Address address, System.AsyncCallback callback, object asyncState) {
            // Same operation name and argument as UpdateAddress.
            return this.BeginInvoke("UpdateAddress", new object[] {
                        address}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdateAddress(System.IAsyncResult asyncResult) {
            // Ends the exchange started by BeginUpdateAddress and rethrows any error it met.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPayments", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public OrderPayment[] GetPayments(System.DateTime paymentBeginDate, System.DateTime paymentEndDate, int[] salesmanIDs) {
            // The three arguments sit in the array in the method's parameter order, begin date,
            // end date, salesman ids, since Invoke matches them by position; with Bare style each
            // becomes a separate body element, and XmlSerializer writes each DateTime according to
            // its Kind (Z for Utc, a local offset for Local, none for Unspecified).
            object[] results = this.Invoke("GetPayments", new object[] {
                        paymentBeginDate,
                        paymentEndDate,
                        salesmanIDs});
            // Returns OrderPayment[] from element 0; a null array passes through the cast, so
            // check before iterating.
            return ((OrderPayment[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetPayments(System.DateTime paymentBeginDate, System.DateTime paymentEndDate, int[] salesmanIDs, System.AsyncCallback callback, object asyncState) {
            // Argument order must match the blocking GetPayments exactly; reordering the two dates
            // here would send the range reversed.
            return this.BeginInvoke("GetPayments", new object[] {
                        paymentBeginDate,
                        paymentEndDate,
                        salesmanIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public OrderPayment[] EndGetPayments(System.IAsyncResult asyncResult) {
            // Only the IAsyncResult from BeginGetPayments belongs here.
            object[] results = this.EndInvoke(asyncResult);
            // Same OrderPayment[] result, and the same null check applies, as in the blocking
            // call.
            return ((OrderPayment[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferInvoiceListForFocusEngine", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferInvoiceListForFocusEngine(InvoiceList invoiceList) {
            // The InvoiceList is sent whole as the single body element; its size affects only the
            // request payload, not how this method works.
            object[] results = this.Invoke("TransferInvoiceListForFocusEngine", new object[] {
                        invoiceList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferInvoiceListForFocusEngine(InvoiceList invoiceList, System.AsyncCallback callback, object asyncState) {
            // Async form of the invoice list transfer; the list object should not be changed until
            // the call completes, as serialization happens inside the exchange.
            return this.BeginInvoke("TransferInvoiceListForFocusEngine", new object[] {
                        invoiceList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferInvoiceListForFocusEngine(System.IAsyncResult asyncResult) {
            // Collects the ServiceResult for the invoice list transfer.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerListWithoutExtId", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public CustomerObj[] GetCustomerListWithoutExtId() {
            // No arguments; the server decides which CustomerObj records make up the reply.
            object[] results = this.Invoke("GetCustomerListWithoutExtId", new object[0]);
            return ((CustomerObj[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCustomerListWithoutExtId(System.AsyncCallback callback, object asyncState) {
            // The empty argument array matches the blocking form.
            return this.BeginInvoke("GetCustomerListWithoutExtId", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public CustomerObj[] EndGetCustomerListWithoutExtId(System.IAsyncResult asyncResult) {
            // Blocks until the customer list arrives if it has not yet.
            object[] results = this.EndInvoke(asyncResult);
            // Returns CustomerObj[]; null passes through the cast, as with the other array
            // results.
            return ((CustomerObj[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SetCustomerExtIdFromCustomerObj", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult SetCustomerExtIdFromCustomerObj(CustomerObj[] co) {
            // The CustomerObj[] is wrapped as the one element of a new object array; passing co
            // itself as the argument array would, through array covariance, spread its items out
            // as separate arguments.
            object[] results = this.Invoke("SetCustomerExtIdFromCustomerObj", new object[] {
                        co});
            // One ServiceResult comes back for the whole array, not one per item.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetCustomerExtIdFromCustomerObj(CustomerObj[] co, System.AsyncCallback callback, object asyncState) {
            // Wraps co the same way as the blocking form, for the same reason.
            return this.BeginInvoke("SetCustomerExtIdFromCustomerObj", new object[] {
                        co}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndSetCustomerExtIdFromCustomerObj(System.IAsyncResult asyncResult) {
            // Ends the exchange begun by BeginSetCustomerExtIdFromCustomerObj.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferOrderListForFocusEngine", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferOrderListForFocusEngine(OrderList orderList) {
            // The OrderList is the single argument and is sent whole.
            object[] results = this.Invoke("TransferOrderListForFocusEngine", new object[] {
                        orderList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferOrderListForFocusEngine(OrderList orderList, System.AsyncCallback callback, object asyncState) {
            // Async form of the order list transfer, using the same operation name.
            return this.BeginInvoke("TransferOrderListForFocusEngine", new object[] {
                        orderList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferOrderListForFocusEngine(System.IAsyncResult asyncResult) {
            // Rethrows any fault from the order list transfer.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCancelledInvoiceListForFocusEngine", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public InvoiceList[] GetCancelledInvoiceListForFocusEngine() {
            // No arguments; the reply is an array of InvoiceList objects rather than a single
            // list.
            object[] results = this.Invoke("GetCancelledInvoiceListForFocusEngine", new object[0]);
            return ((InvoiceList[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCancelledInvoiceListForFocusEngine(System.AsyncCallback callback, object asyncState) {
            // Same empty argument array as the blocking call.
            return this.BeginInvoke("GetCancelledInvoiceListForFocusEngine", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public InvoiceList[] EndGetCancelledInvoiceListForFocusEngine(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns InvoiceList[]; may be null or empty.
            return ((InvoiceList[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCancelledStockDocumentForFocusEngine", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public StockDocument[] GetCancelledStockDocumentForFocusEngine() {
            // No arguments; the reply is read as StockDocument[].
            object[] results = this.Invoke("GetCancelledStockDocumentForFocusEngine", new object[0]);
            return ((StockDocument[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCancelledStockDocumentForFocusEngine(System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking.
            return this.BeginInvoke("GetCancelledStockDocumentForFocusEngine", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public StockDocument[] EndGetCancelledStockDocumentForFocusEngine(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns the StockDocument[] from element 0, which may be null.
            return ((StockDocument[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferPaymentListForFocusEngine", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferPaymentListForFocusEngine(OrderPayment PaymentList) {
            // Despite the parameter name, a single OrderPayment object is sent, not an array or
            // list.
            object[] results = this.Invoke("TransferPaymentListForFocusEngine", new object[] {
                        PaymentList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferPaymentListForFocusEngine(OrderPayment PaymentList, System.AsyncCallback callback, object asyncState) {
            // Same single OrderPayment argument as the blocking transfer.
            return this.BeginInvoke("TransferPaymentListForFocusEngine", new object[] {
                        PaymentList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferPaymentListForFocusEngine(System.IAsyncResult asyncResult) {
            // Collects the ServiceResult once the payment transfer completes.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCancelledPaymentListForFocusEngine", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public OrderPayment[] GetCancelledPaymentListForFocusEngine() {
            // No arguments; returns OrderPayment[], the same element type as GetPayments.
            object[] results = this.Invoke("GetCancelledPaymentListForFocusEngine", new object[0]);
            return ((OrderPayment[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCancelledPaymentListForFocusEngine(System.AsyncCallback callback, object asyncState) {
            // Matches the blocking call's name and empty arguments.
            return this.BeginInvoke("GetCancelledPaymentListForFocusEngine", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public OrderPayment[] EndGetCancelledPaymentListForFocusEngine(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns the OrderPayment[] the server sent, possibly null.
            return ((OrderPayment[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdatePayment", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdatePayment(OrderPayment orderPayment) {
            // The OrderPayment is sent whole as the single body element.
            object[] results = this.Invoke("UpdatePayment", new object[] {
                        orderPayment});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdatePayment(OrderPayment orderPayment, System.AsyncCallback callback, object asyncState) {
            // Async twin of UpdatePayment.
            return this.BeginInvoke("UpdatePayment", new object[] {
                        orderPayment}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdatePayment(System.IAsyncResult asyncResult) {
            // Ends the UpdatePayment exchange and yields its ServiceResult.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdatePaymentDetail", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdatePaymentDetail(OrderPaymentDetail orderPaymentDetail) {
            // Sends an OrderPaymentDetail, not an OrderPayment; the two update calls name
            // different operations and take different types.
            object[] results = this.Invoke("UpdatePaymentDetail", new object[] {
                        orderPaymentDetail});
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdatePaymentDetail(OrderPaymentDetail orderPaymentDetail, System.AsyncCallback callback, object asyncState) {
            // Same operation name and argument as UpdatePaymentDetail.
            return this.BeginInvoke("UpdatePaymentDetail", new object[] {
                        orderPaymentDetail}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndUpdatePaymentDetail(System.IAsyncResult asyncResult) {
            // Exceptions raised during the detail update surface here.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/IsUserAuthorized", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public bool IsUserAuthorized(string Username, string HashedPassword) {
            // Username and HashedPassword go out in this order as two separate body elements; the
            // proxy sends the password string exactly as given and does no hashing of its own.
            object[] results = this.Invoke("IsUserAuthorized", new object[] {
                        Username,
                        HashedPassword});
            // Element 0 is unboxed to bool; unboxing needs a non-null bool in the reply, and a
            // null there would throw instead of yielding false.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginIsUserAuthorized(string Username, string HashedPassword, System.AsyncCallback callback, object asyncState) {
            // Argument order must match the blocking IsUserAuthorized, since the two strings share
            // a type and a swap would not be caught.
            return this.BeginInvoke("IsUserAuthorized", new object[] {
                        Username,
                        HashedPassword}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndIsUserAuthorized(System.IAsyncResult asyncResult) {
            // Blocks until the authorization answer arrives.
            object[] results = this.EndInvoke(asyncResult);
            // Same bool unboxing as the blocking form, with the same throw on a null value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ExistsCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public bool ExistsCustomer(Customer customer) {
            // The whole Customer object is sent; the boolean answer depends on how the server
            // matches it, which this proxy does not decide.
            object[] results = this.Invoke("ExistsCustomer", new object[] {
                        customer});
            // Unboxes to bool, so the reply must carry a value.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginExistsCustomer(Customer customer, System.AsyncCallback callback, object asyncState) {
            // Sends the same Customer request asynchronously.
            return this.BeginInvoke("ExistsCustomer", new object[] {
                        customer}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndExistsCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Bool result of the asynchronous customer check.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ExistsSalesman", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public bool ExistsSalesman(Salesman salesman) {
            // Takes a Salesman, the same type UpdateSalesman sends, and returns a bool.
            object[] results = this.Invoke("ExistsSalesman", new object[] {
                        salesman});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginExistsSalesman(Salesman salesman, System.AsyncCallback callback, object asyncState) {
            // Async form of ExistsSalesman with the same single argument.
            return this.BeginInvoke("ExistsSalesman", new object[] {
                        salesman}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndExistsSalesman(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Unboxes the salesman check result to bool.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ExistsProduct", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public bool ExistsProduct(Product product) {
            // Takes a Product, the same type UpdateProduct sends, and returns a bool.
            object[] results = this.Invoke("ExistsProduct", new object[] {
                        product});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginExistsProduct(Product product, System.AsyncCallback callback, object asyncState) {
            // Same Product argument as the blocking existence check.
            return this.BeginInvoke("ExistsProduct", new object[] {
                        product}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndExistsProduct(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Bool result of the asynchronous product check.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetRoutesOfCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetRoutesOfCustomer(int CustomerId) {
            // Returns a System.Data.DataTable, the reason System.Data is imported; its columns are
            // whatever the reply holds, so callers read them by name rather than through typed
            // members.
            object[] results = this.Invoke("GetRoutesOfCustomer", new object[] {
                        CustomerId});
            // A reference cast, so a null table comes through as null.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetRoutesOfCustomer(int CustomerId, System.AsyncCallback callback, object asyncState) {
            // Boxes CustomerId the same way as the blocking call.
            return this.BeginInvoke("GetRoutesOfCustomer", new object[] {
                        CustomerId}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataTable EndGetRoutesOfCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Returns the same untyped DataTable as the blocking form.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetLastCustomerExtCodes", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetLastCustomerExtCodes(string ExtCodePattern) {
            // The ExtCodePattern string is passed unchanged; the proxy neither validates nor
            // rewrites it beyond XML serialization.
            object[] results = this.Invoke("GetLastCustomerExtCodes", new object[] {
                        ExtCodePattern});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLastCustomerExtCodes(string ExtCodePattern, System.AsyncCallback callback, object asyncState) {
            // Same single string argument as GetLastCustomerExtCodes.
            return this.BeginInvoke("GetLastCustomerExtCodes", new object[] {
                        ExtCodePattern}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataTable EndGetLastCustomerExtCodes(System.IAsyncResult asyncResult) {
            // Blocks until the reply for GetLastCustomerExtCodes is in and rethrows any error from
            // that exchange.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the DataTable from element 0, which may be null.
            return ((System.Data.DataTable)(results[0]));
        }
    }
}
