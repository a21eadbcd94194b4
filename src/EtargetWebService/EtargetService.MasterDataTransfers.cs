/*
 * Exposes the operations of a remote SOAP service on an HTTP SOAP client. Each operation gets a
 * blocking method and a Begin/End pair for the asynchronous pattern. Every blocking method packs
 * its arguments into an object array in declaration order and passes it, with its own method name,
 * to Invoke. Invoke reads the SOAP attributes on that named method to build a document-literal,
 * wrapped request, posts it to the client's Url, and returns the response values with the return
 * value at index 0. Begin methods hand the same name and arguments to BeginInvoke, and End methods
 * return the IAsyncResult to EndInvoke and cast element 0 the same way. Every operation declares
 * the UserHeaderValue member as a SOAP header, so that member is written into each request.
 */
#pragma warning disable 1591

namespace bravaNia.EtargetWebService {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The first string is sent as the SOAPAction HTTP header. Literal use with the Wrapped
        /// style means the request body is one element named after the operation, in the request
        /// namespace, holding one child element per parameter. The response is read from a matching
        /// wrapper in the response namespace. The SoapHeader attribute makes the client write the
        /// UserHeaderValue member into the SOAP header. The Begin/End pair below reuses these
        /// attributes through the method name, so changing them here also changes the asynchronous
        /// calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerWithMissingInfo", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string[] GetCustomerWithMissingInfo() {
            // The operation takes no arguments, so an empty array is passed and the wrapper
            // element goes out with no children. Invoke blocks the calling thread until the
            // response arrives, the client's timeout expires, or the server returns a SOAP fault,
            // which is raised as an exception instead of a result. The name string must match the
            // method carrying the attributes, because Invoke finds its SOAP metadata by that name.
            object[] results = this.Invoke("GetCustomerWithMissingInfo", new object[0]);
            // Element 0 of the response values is the deserialized return value. The explicit cast
            // throws InvalidCastException if that value is not a string array, while a null value
            // passes through the cast unchanged.
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking and returns at once. The callback, if given,
        /// runs when the response is complete, and asyncState is carried on the returned
        /// IAsyncResult as AsyncState so the callback can tell calls apart. The request metadata
        /// still comes from the synchronous GetCustomerWithMissingInfo method, found by the name
        /// string.
        /// </summary>
        public System.IAsyncResult BeginGetCustomerWithMissingInfo(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCustomerWithMissingInfo", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by BeginGetCustomerWithMissingInfo. It blocks if
        /// the call has not finished yet, and any transport error or SOAP fault from the call is
        /// thrown here, not from Begin. The result is cast exactly as in the blocking method.
        /// </summary>
        public string[] EndGetCustomerWithMissingInfo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string[])(results[0]));
        }
        
        /// <summary>
        /// One complex parameter is serialized by XmlSerializer as a single child element named
        /// customerGroup inside the TransferCustomerGroup wrapper. The ServiceResult returned is
        /// whatever the service writes back, deserialized from the response wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCustomerGroup", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferCustomerGroup(CustomerGroup customerGroup) {
            // The array holds the one argument. The position of each entry must follow the
            // parameter order of the method, because Invoke pairs values with parameters by index,
            // not by name.
            object[] results = this.Invoke("TransferCustomerGroup", new object[] {
                        customerGroup});
            // The cast is a reference conversion, so a null result stays null, and a value of
            // another type throws InvalidCastException.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The argument array is built the same way as in the blocking method, because BeginInvoke
        /// serializes it against the parameters of TransferCustomerGroup.
        /// </summary>
        public System.IAsyncResult BeginTransferCustomerGroup(CustomerGroup customerGroup, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCustomerGroup", new object[] {
                        customerGroup}, callback, asyncState);
        }
        
        /// <summary>
        /// Pairs with BeginTransferCustomerGroup. Passing an IAsyncResult from a different
        /// operation makes EndInvoke read a response shaped for that other operation.
        /// </summary>
        public ServiceResult EndTransferCustomerGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The two attributes appear in the reverse order from the methods above. Attribute order
        /// has no effect on how the request is built.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductGroup", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductGroup(ProductGroup productGroup) {
            // The ProductGroup instance becomes the productGroup child element of the request
            // wrapper. Its public members are serialized by XmlSerializer according to that type's
            // own XML attributes.
            object[] results = this.Invoke("TransferProductGroup", new object[] {
                        productGroup});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends the same TransferProductGroup request asynchronously. Completion is reported
        /// through callback, and asyncState is carried on the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginTransferProductGroup(ProductGroup productGroup, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferProductGroup", new object[] {
                        productGroup}, callback, asyncState);
        }
        
        /// <summary>
        /// Blocks until the product group call ends, then returns element 0 as a ServiceResult.
        /// Faults from the server are thrown from this call.
        /// </summary>
        public ServiceResult EndTransferProductGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferSalesmanGroup uses the same namespaces, SOAP style and header member as the
        /// other operations. Only the SOAPAction and the wrapper element name differ, and both come
        /// from the operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferSalesmanGroup", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferSalesmanGroup(SalesmanGroup salesmanGroup) {
            // The salesmanGroup object is the only entry, so the request wrapper has a single
            // child element.
            object[] results = this.Invoke("TransferSalesmanGroup", new object[] {
                        salesmanGroup});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Mirrors the blocking call with callback and state added. No request data is read from
        /// the callback or state, which only travel with the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginTransferSalesmanGroup(SalesmanGroup salesmanGroup, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferSalesmanGroup", new object[] {
                        salesmanGroup}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginTransferSalesmanGroup and casts element 0 exactly as
        /// TransferSalesmanGroup does.
        /// </summary>
        public ServiceResult EndTransferSalesmanGroup(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// This operation takes two plain strings rather than a data object. Each string becomes
        /// its own child element, named columnName and salesmanExtCode, under the
        /// ArrangeSalesmanRoute wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ArrangeSalesmanRoute", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult ArrangeSalesmanRoute(string columnName, string salesmanExtCode) {
            // Order matters here: columnName must stay at index 0 and salesmanExtCode at index 1.
            // Invoke writes the values against the method's parameters by position, so swapping
            // the two entries would put each string in the other's element.
            object[] results = this.Invoke("ArrangeSalesmanRoute", new object[] {
                        columnName,
                        salesmanExtCode});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same two strings, in the same order as in ArrangeSalesmanRoute, followed by the callback
        /// and state that BeginInvoke keeps for completion.
        /// </summary>
        public System.IAsyncResult BeginArrangeSalesmanRoute(string columnName, string salesmanExtCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ArrangeSalesmanRoute", new object[] {
                        columnName,
                        salesmanExtCode}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult of the route call once the asynchronous request has completed.
        /// </summary>
        public ServiceResult EndArrangeSalesmanRoute(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferOrderList sends one OrderList object as the orderList child element and expects
        /// a ServiceResult back.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferOrderList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferOrderList(OrderList orderList) {
            // The single OrderList argument is wrapped in a one-entry object array before it is
            // handed to Invoke.
            object[] results = this.Invoke("TransferOrderList", new object[] {
                        orderList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the order list transfer without waiting. The returned IAsyncResult is what
        /// EndTransferOrderList needs.
        /// </summary>
        public System.IAsyncResult BeginTransferOrderList(OrderList orderList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferOrderList", new object[] {
                        orderList}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits on and finishes the call started by BeginTransferOrderList.
        /// </summary>
        public ServiceResult EndTransferOrderList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferPriceList takes one PriceList object. Compare TransferPriceListAll below, which
        /// takes an array of a different type under a separate operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferPriceList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferPriceList(PriceList priceList) {
            // One PriceList value at index 0, matching the single priceList parameter.
            object[] results = this.Invoke("TransferPriceList", new object[] {
                        priceList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferPriceList. The argument is serialized when the request is
        /// written, so the object's state at that point is what gets sent.
        /// </summary>
        public System.IAsyncResult BeginTransferPriceList(PriceList priceList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferPriceList", new object[] {
                        priceList}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult for the price list request started by BeginTransferPriceList.
        /// </summary>
        public ServiceResult EndTransferPriceList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The only parameter is an array. XmlSerializer writes it as a priceListAllList element
        /// whose children are the PriceListAll items, in array order.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferPriceListAll", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferPriceListAll(PriceListAll[] priceListAllList) {
            // The array must be nested inside a new object array. A PriceListAll[] converts
            // directly to object[] through array covariance, so passing it alone would make Invoke
            // treat each item as a separate parameter. For example, three price lists would become
            // three arguments instead of one array argument.
            object[] results = this.Invoke("TransferPriceListAll", new object[] {
                        priceListAllList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The array is nested in the argument array for the same covariance reason as in
        /// TransferPriceListAll.
        /// </summary>
        public System.IAsyncResult BeginTransferPriceListAll(PriceListAll[] priceListAllList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferPriceListAll", new object[] {
                        priceListAllList}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the asynchronous array transfer and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndTransferPriceListAll(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferInvoiceList sends one InvoiceList object. The same InvoiceList type is also used
        /// by TransferInvoiceListForLogo, which is a separate operation with an extra string
        /// argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferInvoiceList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferInvoiceList(InvoiceList invoiceList) {
            // The invoiceList argument is the only entry, serialized as the invoiceList child
            // element.
            object[] results = this.Invoke("TransferInvoiceList", new object[] {
                        invoiceList});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts TransferInvoiceList asynchronously with the same single argument.
        /// </summary>
        public System.IAsyncResult BeginTransferInvoiceList(InvoiceList invoiceList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferInvoiceList", new object[] {
                        invoiceList}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult once the invoice list call started by BeginTransferInvoiceList
        /// completes.
        /// </summary>
        public ServiceResult EndTransferInvoiceList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes one CanceledInvoice value. It is serialized as the canceledInvoices element, the
        /// parameter name, inside the TransferCanceledInvoiceList wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCanceledInvoiceList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferCanceledInvoiceList(CanceledInvoice canceledInvoices) {
            // The CanceledInvoice object is placed at index 0. Unlike the detail transfer below,
            // it is not an array, so no extra nesting is involved beyond the usual argument array.
            object[] results = this.Invoke("TransferCanceledInvoiceList", new object[] {
                        canceledInvoices});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferCanceledInvoiceList, taking the same single
        /// CanceledInvoice.
        /// </summary>
        public System.IAsyncResult BeginTransferCanceledInvoiceList(CanceledInvoice canceledInvoices, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCanceledInvoiceList", new object[] {
                        canceledInvoices}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the canceled invoice call and casts its first response value to ServiceResult.
        /// </summary>
        public ServiceResult EndTransferCanceledInvoiceList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The parameter is an array of CanceledInvoiceDetail. It is written as one
        /// canceledInvoiceDetails element containing an item per array entry.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCanceledInvoiceDetail", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCanceledInvoiceDetail(CanceledInvoiceDetail[] canceledInvoiceDetails) {
            // Nesting the array as the sole entry keeps it one argument. A CanceledInvoiceDetail[]
            // would otherwise be accepted as the object[] itself and split into several
            // parameters.
            object[] results = this.Invoke("TransferCanceledInvoiceDetail", new object[] {
                        canceledInvoiceDetails});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same nesting as the blocking method, so BeginInvoke sees exactly one parameter.
        /// </summary>
        public System.IAsyncResult BeginTransferCanceledInvoiceDetail(CanceledInvoiceDetail[] canceledInvoiceDetails, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCanceledInvoiceDetail", new object[] {
                        canceledInvoiceDetails}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the asynchronous detail transfer and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndTransferCanceledInvoiceDetail(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends an InvoiceList together with a firmExtcode string. The two become sibling child
        /// elements, invoiceList then firmExtcode, under the TransferInvoiceListForLogo wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferInvoiceListForLogo", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferInvoiceListForLogo(InvoiceList invoiceList, string firmExtcode) {
            // invoiceList must stay at index 0 and firmExtcode at index 1 to match the parameter
            // order Invoke serializes against.
            object[] results = this.Invoke("TransferInvoiceListForLogo", new object[] {
                        invoiceList,
                        firmExtcode});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Passes both arguments in the same order as the blocking method, then the callback and
        /// state.
        /// </summary>
        public System.IAsyncResult BeginTransferInvoiceListForLogo(InvoiceList invoiceList, string firmExtcode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferInvoiceListForLogo", new object[] {
                        invoiceList,
                        firmExtcode}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the two-argument invoice transfer and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndTransferInvoiceListForLogo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferCity sends one City object as the city child element and receives a
        /// ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCity", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferCity(City city) {
            // Single-entry argument array holding the City value.
            object[] results = this.Invoke("TransferCity", new object[] {
                        city});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferCity. Pair it with EndTransferCity.
        /// </summary>
        public System.IAsyncResult BeginTransferCity(City city, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCity", new object[] {
                        city}, callback, asyncState);
        }
        
        /// <summary>
        /// Waits for and returns the ServiceResult of the city transfer.
        /// </summary>
        public ServiceResult EndTransferCity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferCountry has the same shape as TransferCity: one object argument and a
        /// ServiceResult result.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCountry", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCountry(Country country) {
            // The Country object is the only argument.
            object[] results = this.Invoke("TransferCountry", new object[] {
                        country});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts TransferCountry without blocking the caller.
        /// </summary>
        public System.IAsyncResult BeginTransferCountry(Country country, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCountry", new object[] {
                        country}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginTransferCountry and returns the deserialized ServiceResult.
        /// </summary>
        public ServiceResult EndTransferCountry(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one Vat object. The parameter name vat is used as its element name inside the
        /// TransferVat wrapper.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferVat", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferVat(Vat vat) {
            // Single-entry argument array holding the Vat value.
            object[] results = this.Invoke("TransferVat", new object[] {
                        vat});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferVat.
        /// </summary>
        public System.IAsyncResult BeginTransferVat(Vat vat, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferVat", new object[] {
                        vat}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult for the VAT transfer once it has completed.
        /// </summary>
        public ServiceResult EndTransferVat(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferPayterm carries one Payterm object and returns a ServiceResult like the other
        /// transfer operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferPayterm", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferPayterm(Payterm payterm) {
            // The Payterm value goes at index 0, matching the payterm parameter.
            object[] results = this.Invoke("TransferPayterm", new object[] {
                        payterm});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the payment term transfer asynchronously.
        /// </summary>
        public System.IAsyncResult BeginTransferPayterm(Payterm payterm, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferPayterm", new object[] {
                        payterm}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes BeginTransferPayterm, raising any fault the service returned.
        /// </summary>
        public ServiceResult EndTransferPayterm(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one SalesmanRoutePattern object as the salesmanRoutePattern element.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferSalesmanRoutePattern", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferSalesmanRoutePattern(SalesmanRoutePattern salesmanRoutePattern) {
            // Single-entry argument array holding the route pattern.
            object[] results = this.Invoke("TransferSalesmanRoutePattern", new object[] {
                        salesmanRoutePattern});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferSalesmanRoutePattern.
        /// </summary>
        public System.IAsyncResult BeginTransferSalesmanRoutePattern(SalesmanRoutePattern salesmanRoutePattern, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferSalesmanRoutePattern", new object[] {
                        salesmanRoutePattern}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the route pattern call and casts element 0 to ServiceResult.
        /// </summary>
        public ServiceResult EndTransferSalesmanRoutePattern(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// TransferGeneralRoute sends one GeneralRoute object. Its shape is the same as the
        /// salesman route pattern transfer, but the operation name, and so the wrapper element and
        /// SOAPAction, differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferGeneralRoute", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferGeneralRoute(GeneralRoute generalRoute) {
            // GeneralRoute value at index 0.
            object[] results = this.Invoke("TransferGeneralRoute", new object[] {
                        generalRoute});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts TransferGeneralRoute without waiting for the response.
        /// </summary>
        public System.IAsyncResult BeginTransferGeneralRoute(GeneralRoute generalRoute, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferGeneralRoute", new object[] {
                        generalRoute}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult once the general route call ends.
        /// </summary>
        public ServiceResult EndTransferGeneralRoute(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The argument type is GroupCodes while the operation is TransferGroupCode. The element
        /// name sent is the parameter name groupCodes, not the type or operation name.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferGroupCode", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferGroupCode(GroupCodes groupCodes) {
            // The GroupCodes object is the single argument.
            object[] results = this.Invoke("TransferGroupCode", new object[] {
                        groupCodes});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferGroupCode.
        /// </summary>
        public System.IAsyncResult BeginTransferGroupCode(GroupCodes groupCodes, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferGroupCode", new object[] {
                        groupCodes}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes BeginTransferGroupCode and returns the ServiceResult.
        /// </summary>
        public ServiceResult EndTransferGroupCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The operation is named TransferProductBarcode, but its argument is a
        /// ProductUnitindexBarcode. The request child element takes the parameter name
        /// productUnitindexBarcode.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductBarcode", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductBarcode(ProductUnitindexBarcode productUnitindexBarcode) {
            // Single-entry argument array holding the barcode object.
            object[] results = this.Invoke("TransferProductBarcode", new object[] {
                        productUnitindexBarcode});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferProductBarcode with the same argument.
        /// </summary>
        public System.IAsyncResult BeginTransferProductBarcode(ProductUnitindexBarcode productUnitindexBarcode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferProductBarcode", new object[] {
                        productUnitindexBarcode}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the barcode transfer and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndTransferProductBarcode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// MergeCustomer takes two integer customer ids. Both are value types, so each always has a
        /// value and is always written, as fromCustomerId then toCustomerId.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/MergeCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult MergeCustomer(int fromCustomerId, int toCustomerId) {
            // The ints are boxed into the argument array. Their order must match the parameters,
            // or the source and target ids would be sent in each other's elements.
            object[] results = this.Invoke("MergeCustomer", new object[] {
                        fromCustomerId,
                        toCustomerId});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Same two ids in the same order, then the callback and state.
        /// </summary>
        public System.IAsyncResult BeginMergeCustomer(int fromCustomerId, int toCustomerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MergeCustomer", new object[] {
                        fromCustomerId,
                        toCustomerId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the merge request and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndMergeCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// The SOAPAction is built by joining a constant with an empty string. That join happens at
        /// compile time and yields the same text as a single literal.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferPaymentDetailBetweenCustomer" +
            "", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferPaymentDetailBetweenCustomer(int fromCustomerId, int toCustomerId, float amount) {
            // amount is a float, so it carries about seven significant digits. A value such as
            // 1234567.89 is already held as 1234567.875 before it reaches the serializer. The
            // three values go in parameter order: from id, to id, amount.
            object[] results = this.Invoke("TransferPaymentDetailBetweenCustomer", new object[] {
                        fromCustomerId,
                        toCustomerId,
                        amount});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes the same three arguments as TransferPaymentDetailBetweenCustomer, in the same
        /// order, and starts the request without blocking.
        /// </summary>
        public System.IAsyncResult BeginTransferPaymentDetailBetweenCustomer(int fromCustomerId, int toCustomerId, float amount, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferPaymentDetailBetweenCustomer", new object[] {
                        fromCustomerId,
                        toCustomerId,
                        amount}, callback, asyncState);
        }
        
        /// <summary>
        /// Finishes the payment detail transfer and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndTransferPaymentDetailBetweenCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// MergeRollBackCustomer takes the same pair of integer ids as MergeCustomer but is a
        /// separate SOAP operation with its own wrapper and SOAPAction.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/MergeRollBackCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult MergeRollBackCustomer(int fromCustomerId, int toCustomerId) {
            // fromCustomerId at index 0 and toCustomerId at index 1, matching the parameter order.
            object[] results = this.Invoke("MergeRollBackCustomer", new object[] {
                        fromCustomerId,
                        toCustomerId});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of MergeRollBackCustomer.
        /// </summary>
        public System.IAsyncResult BeginMergeRollBackCustomer(int fromCustomerId, int toCustomerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("MergeRollBackCustomer", new object[] {
                        fromCustomerId,
                        toCustomerId}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the rollback request and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndMergeRollBackCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Sends one ProductUnitSpec object as the productUnitSpec element.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductUnitSpec", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductUnitSpec(ProductUnitSpec productUnitSpec) {
            // Single-entry argument array holding the unit spec.
            object[] results = this.Invoke("TransferProductUnitSpec", new object[] {
                        productUnitSpec});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of TransferProductUnitSpec.
        /// </summary>
        public System.IAsyncResult BeginTransferProductUnitSpec(ProductUnitSpec productUnitSpec, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferProductUnitSpec", new object[] {
                        productUnitSpec}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the ServiceResult of the unit spec transfer after completion.
        /// </summary>
        public ServiceResult EndTransferProductUnitSpec(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// GetLastSynchDate takes two enum arguments, an EtargetObjects value and a SynchLogMethod
        /// value. XmlSerializer writes enums as their XML names, not their numeric values, so both
        /// enums must have members the service recognizes. The result is a SynchLog object instead
        /// of a ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetLastSynchDate", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SynchLog GetLastSynchDate(EtargetObjects etargetObject, SynchLogMethod method) {
            // The object kind comes first and the method second, in the order of the parameters.
            // The enums are boxed into the array.
            object[] results = this.Invoke("GetLastSynchDate", new object[] {
                        etargetObject,
                        method});
            // Element 0 is cast to SynchLog. A null response value stays null, and any other type
            // throws InvalidCastException.
            return ((SynchLog)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of GetLastSynchDate with the same two enum arguments.
        /// </summary>
        public System.IAsyncResult BeginGetLastSynchDate(EtargetObjects etargetObject, SynchLogMethod method, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLastSynchDate", new object[] {
                        etargetObject,
                        method}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the lookup and returns the SynchLog from the response.
        /// </summary>
        public SynchLog EndGetLastSynchDate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SynchLog)(results[0]));
        }
        
        /// <summary>
        /// UpdateLastSynchDate uses the same two enum arguments as GetLastSynchDate but returns a
        /// bool taken from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateLastSynchDate", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateLastSynchDate(EtargetObjects etargetObject, SynchLogMethod method) {
            // Same argument order as GetLastSynchDate: object kind, then method.
            object[] results = this.Invoke("UpdateLastSynchDate", new object[] {
                        etargetObject,
                        method});
            // The cast to bool unboxes element 0, so that element must hold a boxed bool. Any
            // other type throws InvalidCastException.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous form of UpdateLastSynchDate.
        /// </summary>
        public System.IAsyncResult BeginUpdateLastSynchDate(EtargetObjects etargetObject, SynchLogMethod method, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateLastSynchDate", new object[] {
                        etargetObject,
                        method}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the update and unboxes its first response value to bool, as the blocking
        /// method does.
        /// </summary>
        public bool EndUpdateLastSynchDate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
    }
}

#pragma warning restore 1591
