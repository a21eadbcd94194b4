/*
 * Wraps remote SOAP operations as ordinary C# calls. Each operation has a blocking method that
 * passes its arguments to Invoke and casts the first element of the returned array, plus a
 * Begin/End pair that does the same through BeginInvoke and EndInvoke. The operations cover
 * per-salesman order, invoice and payment numbers, uploads of order, invoice, customer and company
 * objects that answer with a ServiceResult, and lookups that return DataTables, several of them
 * for fairs. Every blocking method carries a SoapDocumentMethod attribute, which fixes the SOAP
 * action and the request and response namespaces, and a SoapHeader attribute, which sends the
 * UserHeaderValue member of this class as a header on each request. Begin methods pass the
 * operation name as a string, so the framework reads the SOAP settings from the blocking method of
 * that name, and each End call must receive the IAsyncResult that its Begin call returned.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace bravaNia.EtargetWebService {
    using System;

    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Finishes an asynchronous GetAllErpOrders call. The first element of the EndInvoke result
        /// array is the operation's return value, cast to int[]; a null reply stays null rather
        /// than throwing.
        /// </summary>
        public int[] EndGetAllErpOrders(System.IAsyncResult asyncResult) {
            // EndInvoke blocks until the response has arrived if it has not already, and rethrows
            // any SOAP fault or transport error raised during the call, so failures surface here
            // and not in the Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }

        /// <summary>
        /// Document/literal wrapped style: the request body is one element named after the
        /// operation in the schema namespace, with one child per parameter in declaration order.
        /// The first string is sent as the SOAPAction value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrderNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string GetOrderNumber(System.Int32 salesmanId) {
            // Invoke serializes this array against the parameter list of the method named by the
            // string, so the array must keep the signature's count and order. It blocks until the
            // reply is parsed and throws SoapException when the server returns a fault.
            object[] results = this.Invoke("GetOrderNumber", new object[] {
                        salesmanId});
            // The reply carries a single return value at index 0. A null string from the server
            // passes through the reference cast unchanged.
            return ((string)(results[0]));
        }

        /// <summary>
        /// Starts GetOrderNumber without blocking. The framework uses the operation string to find
        /// the SOAP attributes on the blocking GetOrderNumber, so renaming that method without
        /// changing the string breaks both the blocking and the asynchronous call.
        /// </summary>
        public System.IAsyncResult BeginGetOrderNumber(System.Int32 salesmanId, System.AsyncCallback callback, object asyncState) {
            // The callback runs when the reply arrives. asyncState is never sent to the server; it
            // is handed back through IAsyncResult.AsyncState for the caller's own bookkeeping.
            return this.BeginInvoke("GetOrderNumber", new object[] {
                        salesmanId}, callback, asyncState);
        }

        /// <summary>
        /// Pass the IAsyncResult that BeginGetOrderNumber returned. The response is parsed with the
        /// settings of the call that started it, so the string cast below holds only for that
        /// pairing.
        /// </summary>
        public string EndGetOrderNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Same wrapped literal form as GetOrderNumber, but the request element holds two children:
        /// salesmanId first, then documentBeginNo.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetInvoiceNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string GetInvoiceNumber(System.Int32 salesmanId, string documentBeginNo) {
            // salesmanId is boxed into the array and documentBeginNo is passed as is. No null
            // check is made here, so a null documentBeginNo goes straight to the serializer.
            object[] results = this.Invoke("GetInvoiceNumber", new object[] {
                        salesmanId,
                        documentBeginNo});
            return ((string)(results[0]));
        }

        /// <summary>
        /// Argument order here must match GetInvoiceNumber, because the framework maps the array to
        /// that method's parameters by position.
        /// </summary>
        public System.IAsyncResult BeginGetInvoiceNumber(System.Int32 salesmanId, string documentBeginNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetInvoiceNumber", new object[] {
                        salesmanId,
                        documentBeginNo}, callback, asyncState);
        }

        /// <summary>
        /// Completes the call begun by BeginGetInvoiceNumber and returns the string at index 0 of
        /// the result array; a null reply yields null.
        /// </summary>
        public string EndGetInvoiceNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Follows the pattern of GetInvoiceNumber for payment numbers: the same two parameters and
        /// the same header, with only the SOAP action and operation name changed.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPaymentNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string GetPaymentNumber(System.Int32 salesmanId, string documentBeginNo) {
            // The salesmanId and documentBeginNo order must match the signature, since both travel
            // as named children of the wrapper element.
            object[] results = this.Invoke("GetPaymentNumber", new object[] {
                        salesmanId,
                        documentBeginNo});
            return ((string)(results[0]));
        }

        /// <summary>
        /// Starts the payment number request. The asyncState object is not part of the request and
        /// only travels with the returned IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginGetPaymentNumber(System.Int32 salesmanId, string documentBeginNo, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPaymentNumber", new object[] {
                        salesmanId,
                        documentBeginNo}, callback, asyncState);
        }

        /// <summary>
        /// Returns the payment number string from the first result element of the completed
        /// asynchronous call.
        /// </summary>
        public string EndGetPaymentNumber(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Void operation: the response carries no return element, so nothing is read from the
        /// Invoke result.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/DecreaseOrderNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public void DecreaseOrderNumber(System.Int32 salesmanId) {
            // The result array is discarded. The call still blocks until the server answers and
            // throws on a fault, and that exception is the only failure signal the caller gets.
            this.Invoke("DecreaseOrderNumber", new object[] {
                        salesmanId});
        }

        /// <summary>
        /// Asynchronous form of DecreaseOrderNumber. The request goes out under the same SOAP
        /// action as the blocking call.
        /// </summary>
        public System.IAsyncResult BeginDecreaseOrderNumber(System.Int32 salesmanId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DecreaseOrderNumber", new object[] {
                        salesmanId}, callback, asyncState);
        }

        /// <summary>
        /// Called only to finish the call and rethrow any exception. If it is never called, a fault
        /// from the server goes unobserved.
        /// </summary>
        public void EndDecreaseOrderNumber(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Counterpart to DecreaseOrderNumber with the same single salesmanId argument. Nothing in
        /// this class pairs or orders the two calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/IncreaseOrderNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public void IncreaseOrderNumber(System.Int32 salesmanId) {
            // Blocking call whose outcome is reported only by the absence or presence of an
            // exception.
            this.Invoke("IncreaseOrderNumber", new object[] {
                        salesmanId});
        }

        /// <summary>
        /// Begins IncreaseOrderNumber in the background; the operation string must match the
        /// blocking method's name exactly.
        /// </summary>
        public System.IAsyncResult BeginIncreaseOrderNumber(System.Int32 salesmanId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IncreaseOrderNumber", new object[] {
                        salesmanId}, callback, asyncState);
        }

        /// <summary>
        /// Completes the increase call and surfaces any fault that the server returned.
        /// </summary>
        public void EndIncreaseOrderNumber(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Payment number counterpart of DecreaseOrderNumber. Only the SOAP action and the
        /// operation string differ.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/DecreasePaymentNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public void DecreasePaymentNumber(System.Int32 salesmanId) {
            // No value comes back, so the Invoke result array is ignored.
            this.Invoke("DecreasePaymentNumber", new object[] {
                        salesmanId});
        }

        /// <summary>
        /// Starts the payment number decrease with salesmanId as the only request child.
        /// </summary>
        public System.IAsyncResult BeginDecreasePaymentNumber(System.Int32 salesmanId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DecreasePaymentNumber", new object[] {
                        salesmanId}, callback, asyncState);
        }

        /// <summary>
        /// EndInvoke here exists only to complete the call and rethrow errors.
        /// </summary>
        public void EndDecreasePaymentNumber(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Payment number counterpart of IncreaseOrderNumber, with the same single salesmanId
        /// argument.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/IncreasePaymentNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public void IncreasePaymentNumber(System.Int32 salesmanId) {
            // Blocks until the server replies; any fault is thrown as an exception.
            this.Invoke("IncreasePaymentNumber", new object[] {
                        salesmanId});
        }

        /// <summary>
        /// Asynchronous form of IncreasePaymentNumber; callback and asyncState are not sent to the
        /// server.
        /// </summary>
        public System.IAsyncResult BeginIncreasePaymentNumber(System.Int32 salesmanId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IncreasePaymentNumber", new object[] {
                        salesmanId}, callback, asyncState);
        }

        /// <summary>
        /// Finishes the call started by BeginIncreasePaymentNumber.
        /// </summary>
        public void EndIncreasePaymentNumber(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Invoice number counterpart of DecreaseOrderNumber, taking only salesmanId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/DecreaseInvoiceNumber", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public void DecreaseInvoiceNumber(System.Int32 salesmanId) {
            // The result array is discarded because the operation returns nothing.
            this.Invoke("DecreaseInvoiceNumber", new object[] {
                        salesmanId});
        }

        /// <summary>
        /// Starts DecreaseInvoiceNumber; the string names the blocking method whose attributes are
        /// used.
        /// </summary>
        public System.IAsyncResult BeginDecreaseInvoiceNumber(System.Int32 salesmanId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DecreaseInvoiceNumber", new object[] {
                        salesmanId}, callback, asyncState);
        }

        /// <summary>
        /// Completes the asynchronous decrease and rethrows any server fault.
        /// </summary>
        public void EndDecreaseInvoiceNumber(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Sends a whole OrderList object. XmlSerializer writes its public fields and read/write
        /// properties into the request and reads the reply into a ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateOrderList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateOrderList(OrderList orderList) {
            // The orderList reference is placed in the array as is; serialization of the object
            // graph happens inside Invoke, not here.
            object[] results = this.Invoke("UpdateOrderList", new object[] {
                        orderList});
            // A missing reply element deserializes to null, which the reference cast passes
            // through; reading ServiceResult members then throws NullReferenceException.
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Asynchronous upload of the same OrderList. The object is serialized inside the
        /// framework's send, so it should not be changed while the call is in flight.
        /// </summary>
        public System.IAsyncResult BeginUpdateOrderList(OrderList orderList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOrderList", new object[] {
                        orderList}, callback, asyncState);
        }

        /// <summary>
        /// Returns the ServiceResult of the completed upload from index 0 of the result array.
        /// </summary>
        public ServiceResult EndUpdateOrderList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Three parameters in order: the two DateTime bounds and an int array, written as a child
        /// element holding one item per value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrderDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetOrderDataTable(System.DateTime BeginDate, System.DateTime EndDate, int[] AcceptableTransferStateList) {
            // DateTime values are written in XmlSerializer's date-time form, so their Kind decides
            // whether an offset or Z is added; the returned DataTable arrives with the schema and
            // rows the server wrote.
            object[] results = this.Invoke("GetOrderDataTable", new object[] {
                        BeginDate,
                        EndDate,
                        AcceptableTransferStateList});
            // DataTable is a reference type, so a reply with no table comes back as null rather
            // than as an empty table.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Same three request arguments as GetOrderDataTable, followed by callback and asyncState,
        /// which stay on the client.
        /// </summary>
        public System.IAsyncResult BeginGetOrderDataTable(System.DateTime BeginDate, System.DateTime EndDate, int[] AcceptableTransferStateList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOrderDataTable", new object[] {
                        BeginDate,
                        EndDate,
                        AcceptableTransferStateList}, callback, asyncState);
        }

        /// <summary>
        /// Returns the table from the completed call, or null if the reply held none.
        /// </summary>
        public System.Data.DataTable EndGetOrderDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Takes a TransferState object and returns an int from the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetTransferState", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int GetTransferState(TransferState state) {
            object[] results = this.Invoke("GetTransferState", new object[] {
                        state});
            // Unboxing cast: if results[0] were null, this line would throw NullReferenceException
            // instead of returning 0.
            return ((int)(results[0]));
        }

        /// <summary>
        /// Begins GetTransferState with the state object as the single request child.
        /// </summary>
        public System.IAsyncResult BeginGetTransferState(TransferState state, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTransferState", new object[] {
                        state}, callback, asyncState);
        }

        /// <summary>
        /// The same unboxing cast as the blocking method applies to the asynchronous result.
        /// </summary>
        public int EndGetTransferState(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Takes the same OrderList type as UpdateOrderList but uses its own SOAP action, so the
        /// server dispatches it as a separate operation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateOrderInvoicedQuantity", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateOrderInvoicedQuantity(OrderList orderList) {
            // Blocks until the server returns a ServiceResult for the sent order list.
            object[] results = this.Invoke("UpdateOrderInvoicedQuantity", new object[] {
                        orderList});
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of UpdateOrderInvoicedQuantity; argument handling matches the blocking
        /// call.
        /// </summary>
        public System.IAsyncResult BeginUpdateOrderInvoicedQuantity(OrderList orderList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOrderInvoicedQuantity", new object[] {
                        orderList}, callback, asyncState);
        }

        /// <summary>
        /// Returns the ServiceResult of the finished call, or null if none came back.
        /// </summary>
        public ServiceResult EndUpdateOrderInvoicedQuantity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Uploads an InvoiceList and receives a ServiceResult, following the pattern of
        /// UpdateOrderList.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateInvoiceList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateInvoiceList(InvoiceList invoiceList) {
            // The invoiceList object is serialized by the framework inside Invoke.
            object[] results = this.Invoke("UpdateInvoiceList", new object[] {
                        invoiceList});
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Starts UpdateInvoiceList in the background under the same SOAP action.
        /// </summary>
        public System.IAsyncResult BeginUpdateInvoiceList(InvoiceList invoiceList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateInvoiceList", new object[] {
                        invoiceList}, callback, asyncState);
        }

        /// <summary>
        /// Returns the ServiceResult from the first element of the result array.
        /// </summary>
        public ServiceResult EndUpdateInvoiceList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Sends one Customer object and receives a ServiceResult.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult UpdateCustomer(Customer customer) {
            // Blocking call; a server fault is thrown as SoapException rather than returned in the
            // ServiceResult.
            object[] results = this.Invoke("UpdateCustomer", new object[] {
                        customer});
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of UpdateCustomer.
        /// </summary>
        public System.IAsyncResult BeginUpdateCustomer(Customer customer, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateCustomer", new object[] {
                        customer}, callback, asyncState);
        }

        /// <summary>
        /// Completes the customer upload and returns its ServiceResult.
        /// </summary>
        public ServiceResult EndUpdateCustomer(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// whereCondition travels as plain string text. The client neither inspects nor changes it
        /// beyond the XML escaping the serializer applies.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateInvoiceTotals", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int UpdateInvoiceTotals(string whereCondition) {
            // One string goes in and one int comes back, read from index 0.
            object[] results = this.Invoke("UpdateInvoiceTotals", new object[] {
                        whereCondition});
            // Unboxing to int, so a null reply element would throw here.
            return ((int)(results[0]));
        }

        /// <summary>
        /// Starts UpdateInvoiceTotals with the same single string argument.
        /// </summary>
        public System.IAsyncResult BeginUpdateInvoiceTotals(string whereCondition, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateInvoiceTotals", new object[] {
                        whereCondition}, callback, asyncState);
        }

        /// <summary>
        /// Returns the int result of the completed call.
        /// </summary>
        public int EndUpdateInvoiceTotals(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Same shape as UpdateInvoiceTotals: one string in and one int out, under its own SOAP
        /// action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateOrderTotals", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int UpdateOrderTotals(string whereCondition) {
            // The string is passed unaltered into the request array.
            object[] results = this.Invoke("UpdateOrderTotals", new object[] {
                        whereCondition});
            return ((int)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of UpdateOrderTotals.
        /// </summary>
        public System.IAsyncResult BeginUpdateOrderTotals(string whereCondition, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateOrderTotals", new object[] {
                        whereCondition}, callback, asyncState);
        }

        /// <summary>
        /// The int cast here behaves as in the blocking method.
        /// </summary>
        public int EndUpdateOrderTotals(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        /// <summary>
        /// Sends a Company object and receives a ServiceResult, following the other upload
        /// operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCompany", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferCompany(Company company) {
            // Blocks until the server has answered for the sent company.
            object[] results = this.Invoke("TransferCompany", new object[] {
                        company});
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Starts TransferCompany without blocking.
        /// </summary>
        public System.IAsyncResult BeginTransferCompany(Company company, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCompany", new object[] {
                        company}, callback, asyncState);
        }

        /// <summary>
        /// Returns the ServiceResult of the finished company transfer.
        /// </summary>
        public ServiceResult EndTransferCompany(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Three parameters in order: an array of unique ids as strings, an int document type, and
        /// a single DateTime.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetDocumentTransferStateForFocusMT", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetDocumentTransferStateForFocusMT(string[] uniqueIdList, int DocumentType, System.DateTime dateItem)
        {
            // The string array is written as one child element holding an item per id; order in
            // the array is kept in the request.
            object[] results = this.Invoke("GetDocumentTransferStateForFocusMT", new object[] {
                        uniqueIdList,
                        DocumentType,
                        dateItem});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Same three arguments as the blocking call, followed by the client-side callback and
        /// asyncState.
        /// </summary>
        public System.IAsyncResult BeginGetDocumentTransferStateForFocusMT(string[] uniqueIdList, int DocumentType, System.DateTime dateItem, System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetDocumentTransferStateForFocusMT", new object[] {
                        uniqueIdList,
                        DocumentType,
                        dateItem}, callback, asyncState);
        }

        /// <summary>
        /// Returns the transfer state table of the completed call, or null.
        /// </summary>
        public System.Data.DataTable EndGetDocumentTransferStateForFocusMT(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
      
        /// <summary>
        /// Twelve request children in declaration order: the begin date, ten group codes, and the
        /// salesman id.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrderListForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetOrderListForFair(System.DateTime beginDate, int GroupCode1, int GroupCode2,
                                                         int GroupCode3, int GroupCode4, int GroupCode5,
                                                         int GroupCode6, int GroupCode7, int GroupCode8,
                                                         int GroupCode9, int GroupCode10, int salesmanID)
        {
            
            // The ten group codes share one type, so swapping two entries here still compiles but
            // sends each value under the wrong element name; keep GroupCode1 through GroupCode10
            // in order.
            object[] results = this.Invoke("GetOrderListForFair", new object[] {
                        beginDate,
                        GroupCode1,
                        GroupCode2,
                        GroupCode3,
                        GroupCode4,
                        GroupCode5,
                        GroupCode6,
                        GroupCode7,
                        GroupCode8,
                        GroupCode9,
                        GroupCode10,
                        salesmanID});

            // The fair order list comes back as a DataTable at index 0.
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Takes the same twelve arguments as GetOrderListForFair, then callback and asyncState,
        /// which are not part of the request.
        /// </summary>
        public System.IAsyncResult BeginGetOrderListForFair(System.DateTime beginDate, int GroupCode1, int GroupCode2,
                                                            int GroupCode3, int GroupCode4, int GroupCode5,
                                                            int GroupCode6, int GroupCode7, int GroupCode8,
                                                            int GroupCode9, int GroupCode10, int salesmanID,
                                                            System.AsyncCallback callback, object asyncState)
        {
            // This array must list the arguments in the same order as the blocking method's
            // parameters, since the framework maps them by position.
            return this.BeginInvoke("GetOrderListForFair", new object[] {
                        beginDate,
                        GroupCode1,
                        GroupCode2,
                        GroupCode3,
                        GroupCode4,
                        GroupCode5,
                        GroupCode6,
                        GroupCode7,
                        GroupCode8,
                        GroupCode9,
                        GroupCode10,
                        salesmanID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the fair order table once the asynchronous call has finished.
        /// </summary>
        public System.Data.DataTable EndGetOrderListForFair(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Looks up one customer by an int id and returns the server's answer as a DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
    
        public System.Data.DataTable GetCustomerForFair(int customerMainID)
        {
            // The id is boxed into a one-element argument array.
            object[] results = this.Invoke("GetCustomerForFair", new object[] {
                        customerMainID});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetCustomerForFair.
        /// </summary>
        public System.IAsyncResult BeginGetCustomerForFair(int customerMainID,
                                                            System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCustomerForFair", new object[] {
                        customerMainID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the customer table from the completed call.
        /// </summary>
        public System.Data.DataTable EndGetCustomerForFair(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
       
        /// <summary>
        /// Looks up one address by an int id, returned as a DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetAddressForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
    
        public System.Data.DataTable GetAddressForFair(int addressID)
        {
            // Single argument; the table comes back at index 0.
            object[] results = this.Invoke("GetAddressForFair", new object[] {
                        addressID});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Starts GetAddressForFair without blocking.
        /// </summary>
        public System.IAsyncResult BeginGetAddressForFair(int addressID,
                                                            System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetAddressForFair", new object[] {
                        addressID}, callback, asyncState);
        }

        /// <summary>
        /// Completes the address lookup and returns its table or null.
        /// </summary>
        public System.Data.DataTable EndGetAddressForFair(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Looks up tax data by an int id, returned as a DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerTaxForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
    
        public System.Data.DataTable GetCustomerTaxForFair(int taxID)
        {
            // taxID is the only request child.
            object[] results = this.Invoke("GetCustomerTaxForFair", new object[] {
                    taxID});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetCustomerTaxForFair.
        /// </summary>
        public System.IAsyncResult BeginGetCustomerTaxForFair(int taxID,
                                                                    System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCustomerTaxForFair", new object[] {
                        taxID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the tax table from the finished call.
        /// </summary>
        public System.Data.DataTable EndGetCustomerTaxForFair(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Looks up risk data by an int id, returned as a DataTable.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerRiskForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetCustomerRiskForFair(int riskID)
        {
            // riskID is the only request child.
            object[] results = this.Invoke("GetCustomerRiskForFair", new object[] {
                        riskID});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Starts GetCustomerRiskForFair; callback and asyncState stay on the client.
        /// </summary>
        public System.IAsyncResult BeginGetCustomerRiskForFair(int riskID, 
                                                               System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetCustomerRiskForFair", new object[] {
                        riskID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the risk table once the call has completed.
        /// </summary>
        public System.Data.DataTable EndGetCustomerRiskForFair(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Takes a unique id as a string and returns a DataTable of order list rows.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrderListDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetOrderListDataTable(string uniqueID)
        {
            // No check is made on uniqueID before it is sent.
            object[] results = this.Invoke("GetOrderListDataTable", new object[] {
                        uniqueID});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Asynchronous form of GetOrderListDataTable.
        /// </summary>
        public System.IAsyncResult BeginGetOrderListDataTable(string uniqueID,
                                                              System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOrderListDataTable", new object[] {
                        uniqueID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the order list table from the completed call.
        /// </summary>
        public System.Data.DataTable EndGetOrderListDataTable(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Companion to GetOrderListDataTable with the same string id, returning the detail rows as
        /// a separate table.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrderDetailsDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetOrderDetailsDataTable(string uniqueID)
        {
            // The uniqueID string is placed unchanged in the argument array.
            object[] results = this.Invoke("GetOrderDetailsDataTable", new object[] {
                        uniqueID});
            return ((System.Data.DataTable)(results[0]));
        }

        /// <summary>
        /// Starts GetOrderDetailsDataTable in the background.
        /// </summary>
        public System.IAsyncResult BeginGetOrderDetailsDataTable(string uniqueID,
                                                                 System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("GetOrderDetailsDataTable", new object[] {
                        uniqueID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the details table, or null if the reply held none.
        /// </summary>
        public System.Data.DataTable EndGetOrderDetailsDataTable(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
     
        /// <summary>
        /// Takes a customer id and returns a single string rather than a table.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/getCustomerGroupIDsFromCustomerIDForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string  getCustomerGroupIDsFromCustomerIDForFair(int customerID)
        {
            // The operation string keeps its lowercase first letter; method lookup and the XML
            // element names are case-sensitive, so it must match the blocking method's name
            // exactly.
            object[] results = this.Invoke("getCustomerGroupIDsFromCustomerIDForFair", new object[] {
                        customerID});
            return ((string)(results[0]));
        }

        /// <summary>
        /// The Begin and End names keep the lowercase g after the prefix, following the operation
        /// name.
        /// </summary>
        public System.IAsyncResult BegingetCustomerGroupIDsFromCustomerIDForFair(int customerID,
                                                                                 System.AsyncCallback callback, object asyncState)
        {
            return this.BeginInvoke("getCustomerGroupIDsFromCustomerIDForFair", new object[] {
                        customerID}, callback, asyncState);
        }

        /// <summary>
        /// Returns the string from the completed call; a null reply passes through the cast as
        /// null.
        /// </summary>
        public string EndgetCustomerGroupIDsFromCustomerIDForFair(System.IAsyncResult asyncResult)
        {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
}

#pragma warning restore 1591
