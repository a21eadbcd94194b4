/*
 * Exposes remote SOAP operations (sync-date updates, lists of modified record ids, ERP order and
 * invoice lists, route customer tables and SMS sending) as typed C# methods on a
 * SoapHttpClientProtocol subclass. Each blocking method packs its arguments, in signature order,
 * into an object array and passes it to Invoke along with the operation name. The base class
 * builds a document/literal wrapped request, adds the object in the UserHeaderValue member as a
 * SOAP header, posts it, and returns the decoded reply as an object array whose first element is
 * cast to the declared return type. Begin methods send the same request without blocking, and End
 * methods collect the reply from the returned IAsyncResult. All calls on one instance share its
 * Url, timeout and header value, so set those before the first call.
 */
namespace bravaNia.EtargetWebService {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateSynchDate", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateSynchDate(EtargetObjects etargetObject, System.DateTime SynchDate, SynchLogMethod Method) {
            // The string passed to Invoke must match this method's own name. The base class uses
            // that name to find the SoapDocumentMethodAttribute and the parameter list, then
            // matches the array to the parameters by position. Renaming the method without
            // updating the string, or reordering the array, sends wrong values or fails at
            // runtime. In wrapped literal style the C# parameter names (here etargetObject,
            // SynchDate and Method, exactly as cased) become the request element names, so
            // renaming a parameter changes the message.
            object[] results = this.Invoke("UpdateSynchDate", new object[] {
                        etargetObject,
                        SynchDate,
                        Method});
            // Element 0 of the reply array is the operation's return value. The cast unboxes it,
            // so it must be a boxed bool.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateSynchDate(EtargetObjects etargetObject, System.DateTime SynchDate, SynchLogMethod Method, System.AsyncCallback callback, object asyncState) {
            // BeginInvoke passes the same operation name so it reuses the attributes of the
            // blocking UpdateSynchDate, and the request on the wire is identical. The call returns
            // at once. The callback, which may be null, runs when the reply arrives, and
            // asyncState comes back through IAsyncResult.AsyncState.
            return this.BeginInvoke("UpdateSynchDate", new object[] {
                        etargetObject,
                        SynchDate,
                        Method}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndUpdateSynchDate(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the call started by the Begin method to finish, then rethrows
            // any SOAP fault or transport error it raised. The asyncResult must come from
            // BeginUpdateSynchDate. A result from BeginGetErpOrders, for example, would put an
            // int[] at index 0, and the bool cast below would throw InvalidCastException.
            object[] results = this.EndInvoke(asyncResult);
            // The same unboxing as the blocking form. An exception from the call surfaces at
            // EndInvoke, before this cast runs.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetModifiedObjectIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetModifiedObjectIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement) {
            // Five values go out in this order: object kind, cutoff date, the two flags, then the
            // filter text. whereStatement is forwarded as-is with no client-side check, so the
            // service receives exactly the string the caller built.
            object[] results = this.Invoke("GetModifiedObjectIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement});
            // A reference cast passes null through unchanged. If the reply carries no array, the
            // caller gets null rather than an empty array and should handle both.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetModifiedObjectIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement, System.AsyncCallback callback, object asyncState) {
            // Starts the same five-argument request without blocking. The array order here must
            // stay identical to the blocking method's, because both are matched against that
            // method's parameter list.
            return this.BeginInvoke("GetModifiedObjectIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetModifiedObjectIds(System.IAsyncResult asyncResult) {
            // The IAsyncResult must come from BeginGetModifiedObjectIds. Waiting and error rethrow
            // happen here, not in the Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetDataBaseTime", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime GetDataBaseTime() {
            // An empty array matches this operation's empty parameter list. Only the SOAP header
            // identifies the caller.
            object[] results = this.Invoke("GetDataBaseTime", new object[0]);
            // The result is the DateTime decoded from the reply. Its Kind follows how the XML
            // value was written, so check Kind before comparing it with local times.
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDataBaseTime(System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetDataBaseTime. It has no arguments, so only the callback and
            // state are passed.
            return this.BeginInvoke("GetDataBaseTime", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public System.DateTime EndGetDataBaseTime(System.IAsyncResult asyncResult) {
            // Collects the DateTime for a call started by BeginGetDataBaseTime. This blocks if the
            // reply has not yet arrived.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.DateTime)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetModifiedProductIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetModifiedProductIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement) {
            // Same argument shape and order as GetModifiedObjectIds; only the operation name
            // differs. When reusing this pattern for another operation, change the name in both
            // the Invoke and BeginInvoke strings.
            object[] results = this.Invoke("GetModifiedProductIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement});
            // As with the other id lists, a null array passes through the cast.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetModifiedProductIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement, System.AsyncCallback callback, object asyncState) {
            // Keep this name and array order in step with GetModifiedProductIds, whose metadata
            // BeginInvoke reuses.
            return this.BeginInvoke("GetModifiedProductIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetModifiedProductIds(System.IAsyncResult asyncResult) {
            // Expects the IAsyncResult from BeginGetModifiedProductIds. Rethrows any fault raised
            // during the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetModifiedCustomerIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetModifiedCustomerIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement) {
            // Five-argument request identical in shape to the product and object id calls, sent
            // under the customer operation name.
            object[] results = this.Invoke("GetModifiedCustomerIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement});
            // Returns the decoded id array for customers; null is passed through unchanged.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetModifiedCustomerIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement, System.AsyncCallback callback, object asyncState) {
            // Non-blocking customer id request. Its argument order mirrors the blocking method's
            // parameters.
            return this.BeginInvoke("GetModifiedCustomerIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetModifiedCustomerIds(System.IAsyncResult asyncResult) {
            // Finishes a BeginGetModifiedCustomerIds call; a result from any other Begin method
            // will fail the cast or the call lookup.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetModifiedCustomerIdsWithParameters", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetModifiedCustomerIdsWithParameters(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement, string extCode, string name, string speCode, string cyphCode, string refExtCode, string refName, string refSpeCode, string refCyphCode) {
            // Thirteen arguments: the five shared by the other id queries, then eight string
            // filters in fixed order. Because all eight are strings, swapping two of them (say
            // name and speCode) still compiles, but the values are sent under the wrong element
            // names. Keep this array in step with the signature.
            object[] results = this.Invoke("GetModifiedCustomerIdsWithParameters", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement,
                        extCode,
                        name,
                        speCode,
                        cyphCode,
                        refExtCode,
                        refName,
                        refSpeCode,
                        refCyphCode});
            // The result is the id array from the filtered customer query; a null reply is passed
            // through as null.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetModifiedCustomerIdsWithParameters(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement, string extCode, string name, string speCode, string cyphCode, string refExtCode, string refName, string refSpeCode, string refCyphCode, System.AsyncCallback callback, object asyncState) {
            // Sends the same thirteen values without blocking. The array must match the blocking
            // method's parameter order, not this method's extra callback and state parameters.
            return this.BeginInvoke("GetModifiedCustomerIdsWithParameters", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement,
                        extCode,
                        name,
                        speCode,
                        cyphCode,
                        refExtCode,
                        refName,
                        refSpeCode,
                        refCyphCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetModifiedCustomerIdsWithParameters(System.IAsyncResult asyncResult) {
            // Collects the id array for a call started by
            // BeginGetModifiedCustomerIdsWithParameters.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetModifiedPaymentIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetModifiedPaymentIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement) {
            // Payment id request using the shared five-argument shape; whereStatement again goes
            // out unchecked.
            object[] results = this.Invoke("GetModifiedPaymentIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement});
            // Casts the reply's first element to the payment id array.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetModifiedPaymentIds(EtargetObjects etargetObject, System.DateTime SynchDate, bool onlyInserted, bool withinCompany, string whereStatement, System.AsyncCallback callback, object asyncState) {
            // Non-blocking payment id request, matched by name to GetModifiedPaymentIds.
            return this.BeginInvoke("GetModifiedPaymentIds", new object[] {
                        etargetObject,
                        SynchDate,
                        onlyInserted,
                        withinCompany,
                        whereStatement}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetModifiedPaymentIds(System.IAsyncResult asyncResult) {
            // Waits for and returns the payment ids. Errors from the remote call are rethrown
            // here.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/UpdateLastSynchDateByDate", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UpdateLastSynchDateByDate(EtargetObjects etargetObject, System.DateTime nextSynchDate, SynchLogMethod method) {
            // Three values in order: object kind, date and method. Unlike UpdateSynchDate, the C#
            // parameters here are named nextSynchDate and method in lower case, and these names
            // become the request element names, so they must match what the service expects.
            object[] results = this.Invoke("UpdateLastSynchDateByDate", new object[] {
                        etargetObject,
                        nextSynchDate,
                        method});
            // Unboxes the bool result returned by the service for this update.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateLastSynchDateByDate(EtargetObjects etargetObject, System.DateTime nextSynchDate, SynchLogMethod method, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form; it passes the same three values under the
            // UpdateLastSynchDateByDate name.
            return this.BeginInvoke("UpdateLastSynchDateByDate", new object[] {
                        etargetObject,
                        nextSynchDate,
                        method}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndUpdateLastSynchDateByDate(System.IAsyncResult asyncResult) {
            // Requires the IAsyncResult from BeginUpdateLastSynchDateByDate; the bool cast fails
            // for results of other operations.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpOrders", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetErpOrders() {
            // No arguments; the request body holds only the wrapper element, and the header
            // carries the caller's identity.
            object[] results = this.Invoke("GetErpOrders", new object[0]);
            // Returns the order id array decoded from the reply; a null is passed through as null.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetErpOrders(System.AsyncCallback callback, object asyncState) {
            // Starts GetErpOrders without blocking. There are no arguments, so an empty array is
            // sent.
            return this.BeginInvoke("GetErpOrders", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetErpOrders(System.IAsyncResult asyncResult) {
            // Completes a BeginGetErpOrders call and yields its id array.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetApprovedOrdersDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetApprovedOrdersDataTable(System.DateTime BeginDate, System.DateTime EndDate) {
            // The two dates are sent in signature order, begin then end. Passing them reversed is
            // not caught here.
            object[] results = this.Invoke("GetApprovedOrdersDataTable", new object[] {
                        BeginDate,
                        EndDate});
            // The serializer rebuilds the DataTable from the schema and rows carried in the reply,
            // so its columns come from the service rather than from any local definition.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetApprovedOrdersDataTable(System.DateTime BeginDate, System.DateTime EndDate, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of the approved-orders query, with the same date order.
            return this.BeginInvoke("GetApprovedOrdersDataTable", new object[] {
                        BeginDate,
                        EndDate}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataTable EndGetApprovedOrdersDataTable(System.IAsyncResult asyncResult) {
            // Returns the DataTable rebuilt for a call started by BeginGetApprovedOrdersDataTable.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/CheckCampaignForInvoiceList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CheckCampaignForInvoiceList(int invoiceListId) {
            // Sends the single invoice list id.
            object[] results = this.Invoke("CheckCampaignForInvoiceList", new object[] {
                        invoiceListId});
            // Unboxes the service's bool answer for that invoice list.
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCheckCampaignForInvoiceList(int invoiceListId, System.AsyncCallback callback, object asyncState) {
            // Starts the invoice list check without blocking; the callback gets the state object
            // back through AsyncState.
            return this.BeginInvoke("CheckCampaignForInvoiceList", new object[] {
                        invoiceListId}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndCheckCampaignForInvoiceList(System.IAsyncResult asyncResult) {
            // Finishes BeginCheckCampaignForInvoiceList and rethrows any fault raised during the
            // call.
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerOnRouteDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetCustomerOnRouteDataTable(int SalesmanId) {
            // Sends one salesman id and expects a table back.
            object[] results = this.Invoke("GetCustomerOnRouteDataTable", new object[] {
                        SalesmanId});
            // The table's columns are defined by the schema in the reply.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCustomerOnRouteDataTable(int SalesmanId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of the per-salesman route query.
            return this.BeginInvoke("GetCustomerOnRouteDataTable", new object[] {
                        SalesmanId}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataTable EndGetCustomerOnRouteDataTable(System.IAsyncResult asyncResult) {
            // Collects the DataTable for a BeginGetCustomerOnRouteDataTable call.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerForRouteDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetCustomerForRouteDataTable() {
            // Parameterless table query. Compare GetCustomerOnRouteDataTable, which narrows its
            // result by salesman id.
            object[] results = this.Invoke("GetCustomerForRouteDataTable", new object[0]);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCustomerForRouteDataTable(System.AsyncCallback callback, object asyncState) {
            // Starts the parameterless route table query without blocking.
            return this.BeginInvoke("GetCustomerForRouteDataTable", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataTable EndGetCustomerForRouteDataTable(System.IAsyncResult asyncResult) {
            // Waits for the route table and rethrows any error from the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpInvoices", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetErpInvoices() {
            // One of four invoice id queries. This one sends no filter.
            object[] results = this.Invoke("GetErpInvoices", new object[0]);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetErpInvoices(System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of GetErpInvoices.
            return this.BeginInvoke("GetErpInvoices", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetErpInvoices(System.IAsyncResult asyncResult) {
            // Returns the invoice ids for a BeginGetErpInvoices call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetAllErpInvoices", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetAllErpInvoices(string whereConditions) {
            // Sends whereConditions verbatim as the only argument. No check or escaping is applied
            // here.
            object[] results = this.Invoke("GetAllErpInvoices", new object[] {
                        whereConditions});
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllErpInvoices(string whereConditions, System.AsyncCallback callback, object asyncState) {
            // Non-blocking variant carrying the same condition string.
            return this.BeginInvoke("GetAllErpInvoices", new object[] {
                        whereConditions}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetAllErpInvoices(System.IAsyncResult asyncResult) {
            // Collects the id array for BeginGetAllErpInvoices.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpInvoicesWithCanceled", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetErpInvoicesWithCanceled() {
            // Parameterless like GetErpInvoices, but it calls a separate operation, so the two can
            // return different id sets.
            object[] results = this.Invoke("GetErpInvoicesWithCanceled", new object[0]);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetErpInvoicesWithCanceled(System.AsyncCallback callback, object asyncState) {
            // Starts GetErpInvoicesWithCanceled without blocking.
            return this.BeginInvoke("GetErpInvoicesWithCanceled", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetErpInvoicesWithCanceled(System.IAsyncResult asyncResult) {
            // Completes that call and casts element 0 to the id array.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetErpInvoicesWithParameters", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetErpInvoicesWithParameters(System.DateTime synchDate, string whereStatement, string extCode, string name, string speCode, string cyphCode, string refExtCode, string refName, string refSpecode, string refCyphCode, string custExtCode, string custName, string custSpeCode, string custCyphCode) {
            // Fourteen arguments: the date and filter text, then three groups of four strings
            // (plain, ref-prefixed and cust-prefixed). The element names come from these parameter
            // names, including the lower-case refSpecode, so renaming any of them changes the
            // request.
            object[] results = this.Invoke("GetErpInvoicesWithParameters", new object[] {
                        synchDate,
                        whereStatement,
                        extCode,
                        name,
                        speCode,
                        cyphCode,
                        refExtCode,
                        refName,
                        refSpecode,
                        refCyphCode,
                        custExtCode,
                        custName,
                        custSpeCode,
                        custCyphCode});
            // Casts the reply to the filtered invoice id array; null passes through.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetErpInvoicesWithParameters(System.DateTime synchDate, string whereStatement, string extCode, string name, string speCode, string cyphCode, string refExtCode, string refName, string refSpecode, string refCyphCode, string custExtCode, string custName, string custSpeCode, string custCyphCode, System.AsyncCallback callback, object asyncState) {
            // Same fourteen values without blocking. Position errors between the string groups
            // compile silently, so keep this array aligned with the blocking one.
            return this.BeginInvoke("GetErpInvoicesWithParameters", new object[] {
                        synchDate,
                        whereStatement,
                        extCode,
                        name,
                        speCode,
                        cyphCode,
                        refExtCode,
                        refName,
                        refSpecode,
                        refCyphCode,
                        custExtCode,
                        custName,
                        custSpeCode,
                        custCyphCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetErpInvoicesWithParameters(System.IAsyncResult asyncResult) {
            // Returns the ids for a BeginGetErpInvoicesWithParameters call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrderListByOrderDate", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetOrderListByOrderDate(string orderDate, TransferState transferState) {
            // orderDate is a string, not a DateTime, so it goes out exactly as formatted by the
            // caller, with no client-side parsing. transferState is sent as the serialized enum
            // name.
            object[] results = this.Invoke("GetOrderListByOrderDate", new object[] {
                        orderDate,
                        transferState});
            // Returns the order ids matching that date text and state.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetOrderListByOrderDate(string orderDate, TransferState transferState, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form; the date string and state are sent in the same order.
            return this.BeginInvoke("GetOrderListByOrderDate", new object[] {
                        orderDate,
                        transferState}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetOrderListByOrderDate(System.IAsyncResult asyncResult) {
            // Collects the ids for BeginGetOrderListByOrderDate.
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFullOrderList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OrderList GetFullOrderList(int etargetOrderListId) {
            // Fetches one order list by id. The OrderList graph is deserialized in a single reply.
            object[] results = this.Invoke("GetFullOrderList", new object[] {
                        etargetOrderListId});
            // The cast to OrderList passes a null through if the reply holds no list.
            return ((OrderList)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFullOrderList(int etargetOrderListId, System.AsyncCallback callback, object asyncState) {
            // Starts the full order list fetch without blocking.
            return this.BeginInvoke("GetFullOrderList", new object[] {
                        etargetOrderListId}, callback, asyncState);
        }
        
        /// <remarks/>
        public OrderList EndGetFullOrderList(System.IAsyncResult asyncResult) {
            // Returns the OrderList for a BeginGetFullOrderList call.
            object[] results = this.EndInvoke(asyncResult);
            return ((OrderList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFullOrderListForNetsis", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public OrderList GetFullOrderListForNetsis(int etargetOrderListId) {
            // Same argument and return type as GetFullOrderList, but sent under a different
            // operation name.
            object[] results = this.Invoke("GetFullOrderListForNetsis", new object[] {
                        etargetOrderListId});
            return ((OrderList)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFullOrderListForNetsis(int etargetOrderListId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of this order list variant.
            return this.BeginInvoke("GetFullOrderListForNetsis", new object[] {
                        etargetOrderListId}, callback, asyncState);
        }
        
        /// <remarks/>
        public OrderList EndGetFullOrderListForNetsis(System.IAsyncResult asyncResult) {
            // Completes that call and casts the reply to OrderList.
            object[] results = this.EndInvoke(asyncResult);
            return ((OrderList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFullInvoiceListForNetsis", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InvoiceList GetFullInvoiceListForNetsis(int etargetInvoiceListId) {
            // Fetches one invoice list by id as an InvoiceList object.
            object[] results = this.Invoke("GetFullInvoiceListForNetsis", new object[] {
                        etargetInvoiceListId});
            return ((InvoiceList)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFullInvoiceListForNetsis(int etargetInvoiceListId, System.AsyncCallback callback, object asyncState) {
            // Non-blocking invoice list fetch by id.
            return this.BeginInvoke("GetFullInvoiceListForNetsis", new object[] {
                        etargetInvoiceListId}, callback, asyncState);
        }
        
        /// <remarks/>
        public InvoiceList EndGetFullInvoiceListForNetsis(System.IAsyncResult asyncResult) {
            // Returns the InvoiceList for the matching Begin call.
            object[] results = this.EndInvoke(asyncResult);
            return ((InvoiceList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFullInvoiceListForNetsisWithParamete" +
            "rs", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InvoiceList GetFullInvoiceListForNetsisWithParameters(int etargetInvoiceListId, string refExtCode, string refName, string refSpeCode, string refCyphCode) {
            // Adds four ref-prefixed string filters after the id. The attribute splits this
            // operation's action URI across two string literals, which concatenate to the single
            // name used here.
            object[] results = this.Invoke("GetFullInvoiceListForNetsisWithParameters", new object[] {
                        etargetInvoiceListId,
                        refExtCode,
                        refName,
                        refSpeCode,
                        refCyphCode});
            // Casts element 0 to InvoiceList; null passes through.
            return ((InvoiceList)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetFullInvoiceListForNetsisWithParameters(int etargetInvoiceListId, string refExtCode, string refName, string refSpeCode, string refCyphCode, System.AsyncCallback callback, object asyncState) {
            // Same five values sent without blocking, under the same operation name.
            return this.BeginInvoke("GetFullInvoiceListForNetsisWithParameters", new object[] {
                        etargetInvoiceListId,
                        refExtCode,
                        refName,
                        refSpeCode,
                        refCyphCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public InvoiceList EndGetFullInvoiceListForNetsisWithParameters(System.IAsyncResult asyncResult) {
            // Collects the InvoiceList and rethrows any fault raised during the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((InvoiceList)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SendSMS", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SendSMS(string no, int code, string smsContext) {
            // Three values in order: the number string, an int code and the message text. The
            // service's reply is a string.
            object[] results = this.Invoke("SendSMS", new object[] {
                        no,
                        code,
                        smsContext});
            // Returns the reply string unchanged; this proxy does not interpret it.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSendSMS(string no, int code, string smsContext, System.AsyncCallback callback, object asyncState) {
            // Non-blocking SMS request using the same three values.
            return this.BeginInvoke("SendSMS", new object[] {
                        no,
                        code,
                        smsContext}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndSendSMS(System.IAsyncResult asyncResult) {
            // Completes a BeginSendSMS call and casts its reply to string.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetAllErpOrders", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetAllErpOrders(string whereConditions) {
            // Order counterpart of GetAllErpInvoices: one condition string, forwarded verbatim.
            object[] results = this.Invoke("GetAllErpOrders", new object[] {
                        whereConditions});
            // Returns the order id array; a null reply stays null.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAllErpOrders(string whereConditions, System.AsyncCallback callback, object asyncState) {
            // Starts GetAllErpOrders without blocking; the IAsyncResult carries the call until it
            // is collected.
            return this.BeginInvoke("GetAllErpOrders", new object[] {
                        whereConditions}, callback, asyncState);
        }
    }
}
