/*
 * Wraps operations of a remote SOAP service (list lookups, ID and code mappings, price queries,
 * visit data tables, route transfers and an authorization test) as typed methods on a client proxy
 * class. Each operation comes in three forms: a blocking method, and a Begin/End pair for callers
 * that want to wait on an IAsyncResult. The blocking method packs its arguments, in declared
 * order, into an object array for the inherited Invoke and casts the first returned element to its
 * return type. The Begin/End pair does the same through BeginInvoke and EndInvoke. The attributes
 * on each blocking method fix the SOAPAction and the document/literal wrapped encoding, and the
 * asynchronous pair reuses that metadata by operation name. All but two operations also send the
 * value of the class's UserHeaderValue member as a SOAP header.
 */
namespace bravaNia.EtargetWebService {
    
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Sends one ProductCustomerMapping and returns the service's ServiceResult. Under the
        /// wrapped style the argument is written as a child element named productCustomerMapping
        /// inside a TransferProductCustomerMapping wrapper in the schema namespace. Renaming the C#
        /// parameter therefore changes the element name on the wire. The SoapHeader attribute makes
        /// the protocol read the UserHeaderValue member at call time and write it into the request
        /// header.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductCustomerMapping", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductCustomerMapping(ProductCustomerMapping productCustomerMapping) {
            // Invoke finds this operation's metadata by the name string, so the string must stay
            // identical to the method name that carries the SoapDocumentMethod attribute. It then
            // serializes the argument array, posts the request and blocks the calling thread until
            // a response or a timeout. A SOAP fault from the server is thrown here as a
            // SoapException instead of being returned.
            object[] results = this.Invoke("TransferProductCustomerMapping", new object[] {
                        productCustomerMapping});
            // The results array holds the return value at index 0, followed by any out or ref
            // values. This operation has none, so only index 0 is read.
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Returns as soon as the request is started. The callback runs when the response arrives,
        /// and asyncState comes back unchanged through IAsyncResult.AsyncState so the caller can
        /// tell concurrent requests apart.
        /// </summary>
        public System.IAsyncResult BeginTransferProductCustomerMapping(ProductCustomerMapping productCustomerMapping, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferProductCustomerMapping", new object[] {
                        productCustomerMapping}, callback, asyncState);
        }
        
        public ServiceResult EndTransferProductCustomerMapping(System.IAsyncResult asyncResult) {
            // EndInvoke blocks if the response has not arrived yet, and it throws any fault or
            // transport error from the request. Pass it the IAsyncResult that
            // BeginTransferProductCustomerMapping returned.
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Looks up an integer product ID from a customer ID and a mapped product code. Both values
        /// are sent as elements named after the parameters, CustomerId and MappedProductCode, so
        /// those parameter names are part of the request format.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetProductIdForProductCustomerMapping", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetProductIdForProductCustomerMapping(int CustomerId, string MappedProductCode) {
            // The array positions must follow the parameter order of this method, because Invoke
            // matches each position to the parameter described in the method's metadata. For
            // example, swapping the two entries would put the string where CustomerId is expected.
            object[] results = this.Invoke("GetProductIdForProductCustomerMapping", new object[] {
                        CustomerId,
                        MappedProductCode});
            // The deserialized int arrives boxed in the object array, and this cast unboxes it.
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductIdForProductCustomerMapping(int CustomerId, string MappedProductCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductIdForProductCustomerMapping", new object[] {
                        CustomerId,
                        MappedProductCode}, callback, asyncState);
        }
        
        public int EndGetProductIdForProductCustomerMapping(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// This operation has no SoapHeader attribute, so the UserHeaderValue member is not sent
        /// with it. It takes a single invoice list ID and returns a whole InvoiceList object graph
        /// deserialized from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFullInvoiceListForLogo", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InvoiceList GetFullInvoiceListForLogo(int etargetInvoiceListId) {
            // The ID goes out as the element etargetInvoiceListId, following the parameter name.
            object[] results = this.Invoke("GetFullInvoiceListForLogo", new object[] {
                        etargetInvoiceListId});
            return ((InvoiceList)(results[0]));
        }
        
        public System.IAsyncResult BeginGetFullInvoiceListForLogo(int etargetInvoiceListId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFullInvoiceListForLogo", new object[] {
                        etargetInvoiceListId}, callback, asyncState);
        }
        
        public InvoiceList EndGetFullInvoiceListForLogo(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((InvoiceList)(results[0]));
        }
        
        /// <summary>
        /// The two string literals are joined at compile time into one SOAPAction value. The split
        /// affects only line length, not the action sent.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExternalDataVisitUniqueCodeAndCustomerIdD" +
            "ataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetExternalDataVisitUniqueCodeAndCustomerIdDataTable(System.DateTime BeginDate) {
            // XmlSerializer writes BeginDate as an xs:dateTime. The DateTime's Kind decides
            // whether a time-zone offset, a trailing Z or neither is written, so the same clock
            // time can reach the server in different forms.
            object[] results = this.Invoke("GetExternalDataVisitUniqueCodeAndCustomerIdDataTable", new object[] {
                        BeginDate});
            // A DataTable is read back through its own XML serialization, which carries an inline
            // schema. The resulting columns therefore come from the response itself, not from a
            // type fixed in this class.
            return ((System.Data.DataTable)(results[0]));
        }
        
        public System.IAsyncResult BeginGetExternalDataVisitUniqueCodeAndCustomerIdDataTable(System.DateTime BeginDate, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalDataVisitUniqueCodeAndCustomerIdDataTable", new object[] {
                        BeginDate}, callback, asyncState);
        }
        
        public System.Data.DataTable EndGetExternalDataVisitUniqueCodeAndCustomerIdDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// These attributes are listed in the opposite order from some other operations. Attribute
        /// order has no effect on the request built. The ID array is sent as one VisitIdList
        /// element containing one child element per ID.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExternalDataVisitDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetExternalDataVisitDataTable(int[] VisitIdList) {
            // The int array is passed as a single argument, not spread out. Invoke treats it as
            // the one VisitIdList parameter.
            object[] results = this.Invoke("GetExternalDataVisitDataTable", new object[] {
                        VisitIdList});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public System.IAsyncResult BeginGetExternalDataVisitDataTable(int[] VisitIdList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalDataVisitDataTable", new object[] {
                        VisitIdList}, callback, asyncState);
        }
        
        public System.Data.DataTable EndGetExternalDataVisitDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Uses the same request shape as GetExternalDataVisitDataTable, an int array under
        /// VisitIdList, but a different operation name and SOAPAction. Which table comes back
        /// depends only on which of the two methods is called.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetExternalDataVisitInstoreDataTable", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public System.Data.DataTable GetExternalDataVisitInstoreDataTable(int[] VisitIdList) {
            // The result is a DataTable whose columns are defined by the schema in the response,
            // as with the other visit table.
            object[] results = this.Invoke("GetExternalDataVisitInstoreDataTable", new object[] {
                        VisitIdList});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public System.IAsyncResult BeginGetExternalDataVisitInstoreDataTable(int[] VisitIdList, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetExternalDataVisitInstoreDataTable", new object[] {
                        VisitIdList}, callback, asyncState);
        }
        
        public System.Data.DataTable EndGetExternalDataVisitInstoreDataTable(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <summary>
        /// Takes no arguments and returns an int array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerIdsList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int[] GetCustomerIdsList() {
            // An empty argument array produces an empty GetCustomerIdsList wrapper element, so the
            // request body carries only the operation name.
            object[] results = this.Invoke("GetCustomerIdsList", new object[0]);
            // The int array is deserialized from repeated child elements in the response and cast
            // directly.
            return ((int[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetCustomerIdsList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCustomerIdsList", new object[0], callback, asyncState);
        }
        
        public int[] EndGetCustomerIdsList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <summary>
        /// Sends three integer IDs and receives the price as a string, not a numeric type. Any
        /// number formatting in the result is whatever the server wrote.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPrice", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetPrice(int CustomerId, int ProductId, int PaytermId) {
            // Order: CustomerId, ProductId, PaytermId. All three are ints, so a mix-up in this
            // array would still serialize without error and send wrong values silently.
            object[] results = this.Invoke("GetPrice", new object[] {
                        CustomerId,
                        ProductId,
                        PaytermId});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The asynchronous form takes the same three IDs in the same order, followed by the
        /// callback and state.
        /// </summary>
        public System.IAsyncResult BeginGetPrice(int CustomerId, int ProductId, int PaytermId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPrice", new object[] {
                        CustomerId,
                        ProductId,
                        PaytermId}, callback, asyncState);
        }
        
        public string EndGetPrice(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Takes a product ID and a price given as a string, and returns an int.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPriceExtId", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int GetPriceExtId(int ProductId, string Price) {
            // Price is passed through as text unchanged. The client does no parsing or formatting
            // of it.
            object[] results = this.Invoke("GetPriceExtId", new object[] {
                        ProductId,
                        Price});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPriceExtId(int ProductId, string Price, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPriceExtId", new object[] {
                        ProductId,
                        Price}, callback, asyncState);
        }
        
        public int EndGetPriceExtId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Returns all departments as a Department array, with no filter argument. The firm,
        /// payterm, product group, salesman group and customer group lists that follow use the same
        /// argument-free shape.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetDepartmentList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Department[] GetDepartmentList() {
            // Because the request has no parameters, the cast below is the only place where the
            // element type of the response is fixed.
            object[] results = this.Invoke("GetDepartmentList", new object[0]);
            return ((Department[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetDepartmentList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetDepartmentList", new object[0], callback, asyncState);
        }
        
        public Department[] EndGetDepartmentList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Department[])(results[0]));
        }
        
        /// <summary>
        /// Fetches the firm list as a Firm array and sends the UserHeaderValue header.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetFirmList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Firm[] GetFirmList() {
            object[] results = this.Invoke("GetFirmList", new object[0]);
            return ((Firm[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetFirmList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetFirmList", new object[0], callback, asyncState);
        }
        
        public Firm[] EndGetFirmList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Firm[])(results[0]));
        }
        
        /// <summary>
        /// Returns full Payterm objects. GetPayterms, further down, returns only integers.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPaytermList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Payterm[] GetPaytermList() {
            object[] results = this.Invoke("GetPaytermList", new object[0]);
            return ((Payterm[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetPaytermList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPaytermList", new object[0], callback, asyncState);
        }
        
        public Payterm[] EndGetPaytermList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((Payterm[])(results[0]));
        }
        
        /// <summary>
        /// Returns the product group list as a ProductGroup array.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetProductGroupList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProductGroup[] GetProductGroupList() {
            object[] results = this.Invoke("GetProductGroupList", new object[0]);
            return ((ProductGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductGroupList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductGroupList", new object[0], callback, asyncState);
        }
        
        public ProductGroup[] EndGetProductGroupList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProductGroup[])(results[0]));
        }
        
        /// <summary>
        /// Returns the salesman group list as a SalesmanGroup array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetSalesmanGroupList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public SalesmanGroup[] GetSalesmanGroupList() {
            object[] results = this.Invoke("GetSalesmanGroupList", new object[0]);
            return ((SalesmanGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetSalesmanGroupList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSalesmanGroupList", new object[0], callback, asyncState);
        }
        
        public SalesmanGroup[] EndGetSalesmanGroupList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SalesmanGroup[])(results[0]));
        }
        
        /// <summary>
        /// Returns the customer group list as a CustomerGroup array.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerGroupList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CustomerGroup[] GetCustomerGroupList() {
            object[] results = this.Invoke("GetCustomerGroupList", new object[0]);
            return ((CustomerGroup[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetCustomerGroupList(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCustomerGroupList", new object[0], callback, asyncState);
        }
        
        public CustomerGroup[] EndGetCustomerGroupList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CustomerGroup[])(results[0]));
        }
        
        /// <summary>
        /// All four filters, including both dates, are plain strings. The client does no date
        /// parsing or list splitting, so their format has to match what the server reads. The
        /// result is also a single string rather than a typed list.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetInvoiceObjList", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetInvoiceObjList(string date1, string date2, string invoiceTypes, string logoExtIds) {
            // Order: date1, date2, invoiceTypes, logoExtIds. All four are strings, so swapping any
            // two still compiles and serializes without error.
            object[] results = this.Invoke("GetInvoiceObjList", new object[] {
                        date1,
                        date2,
                        invoiceTypes,
                        logoExtIds});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetInvoiceObjList(string date1, string date2, string invoiceTypes, string logoExtIds, System.AsyncCallback callback, object asyncState) {
            // The asynchronous form passes the same four strings in the same order.
            return this.BeginInvoke("GetInvoiceObjList", new object[] {
                        date1,
                        date2,
                        invoiceTypes,
                        logoExtIds}, callback, asyncState);
        }
        
        public string EndGetInvoiceObjList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Returns only integers, unlike GetPaytermList, which returns Payterm objects with their
        /// fields.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPayterms", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetPayterms() {
            object[] results = this.Invoke("GetPayterms", new object[0]);
            return ((int[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetPayterms(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPayterms", new object[0], callback, asyncState);
        }
        
        public int[] EndGetPayterms(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
        
        /// <summary>
        /// Converts an integer payterm ID into its external code, returned as a string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPaytermExtCodeByID", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string GetPaytermExtCodeByID(int paytermId) {
            object[] results = this.Invoke("GetPaytermExtCodeByID", new object[] {
                        paytermId});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPaytermExtCodeByID(int paytermId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPaytermExtCodeByID", new object[] {
                        paytermId}, callback, asyncState);
        }
        
        public string EndGetPaytermExtCodeByID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The reverse lookup returns the payterm ID as a string, even though GetPaytermExtCodeByID
        /// takes the ID as an int. A round trip between the two therefore needs a conversion on the
        /// caller's side.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetPaytermIDByExtCode", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public string GetPaytermIDByExtCode(string paytermExtCode) {
            object[] results = this.Invoke("GetPaytermIDByExtCode", new object[] {
                        paytermExtCode});
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetPaytermIDByExtCode(string paytermExtCode, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPaytermIDByExtCode", new object[] {
                        paytermExtCode}, callback, asyncState);
        }
        
        public string EndGetPaytermIDByExtCode(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Sends the WhereStatement text exactly as given and returns an int product ID. Nothing in
        /// this method inspects or changes the string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetProductIdFromWhereStatement", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int GetProductIdFromWhereStatement(string WhereStatement) {
            object[] results = this.Invoke("GetProductIdFromWhereStatement", new object[] {
                        WhereStatement});
            return ((int)(results[0]));
        }
        
        public System.IAsyncResult BeginGetProductIdFromWhereStatement(string WhereStatement, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetProductIdFromWhereStatement", new object[] {
                        WhereStatement}, callback, asyncState);
        }
        
        public int EndGetProductIdFromWhereStatement(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <summary>
        /// Sends a whole CustomerOnRoute array in one request and returns one ServiceResult for the
        /// batch. The array is written as a single customerOnRoutes element with one child per
        /// entry.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferCustomerOnRoutes", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferCustomerOnRoutes(CustomerOnRoute[] customerOnRoutes) {
            // The array is placed in the object array as a single element, so Invoke treats it as
            // one parameter rather than as separate arguments.
            object[] results = this.Invoke("TransferCustomerOnRoutes", new object[] {
                        customerOnRoutes});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferCustomerOnRoutes(CustomerOnRoute[] customerOnRoutes, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferCustomerOnRoutes", new object[] {
                        customerOnRoutes}, callback, asyncState);
        }
        
        public ServiceResult EndTransferCustomerOnRoutes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Picks the target route by SalesmanDominantCode and RouteDay, whereas
        /// TransferSimpleRoutes uses a numeric RouteId. The three bool flags are value types, so
        /// each is always sent, as true or false, and none can be left out of the request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferSimpleRoutesUsingSalesman", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferSimpleRoutesUsingSalesman(string SalesmanDominantCode, int RouteDay, SimpleCOR[] Routes, bool UpdateRouteType, bool UpdateCustomerPosition, bool DeleteUnlisted) {
            // Order: code, day, the SimpleCOR array, then UpdateRouteType, UpdateCustomerPosition
            // and DeleteUnlisted. The three bools are next to each other and share a type, so a
            // reorder here would not be caught at compile time.
            object[] results = this.Invoke("TransferSimpleRoutesUsingSalesman", new object[] {
                        SalesmanDominantCode,
                        RouteDay,
                        Routes,
                        UpdateRouteType,
                        UpdateCustomerPosition,
                        DeleteUnlisted});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferSimpleRoutesUsingSalesman(string SalesmanDominantCode, int RouteDay, SimpleCOR[] Routes, bool UpdateRouteType, bool UpdateCustomerPosition, bool DeleteUnlisted, System.AsyncCallback callback, object asyncState) {
            // The asynchronous form keeps the same six-value order, followed by the callback and
            // state.
            return this.BeginInvoke("TransferSimpleRoutesUsingSalesman", new object[] {
                        SalesmanDominantCode,
                        RouteDay,
                        Routes,
                        UpdateRouteType,
                        UpdateCustomerPosition,
                        DeleteUnlisted}, callback, asyncState);
        }
        
        public ServiceResult EndTransferSimpleRoutesUsingSalesman(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Takes the same SimpleCOR array and three flags as TransferSimpleRoutesUsingSalesman, but
        /// identifies the route by a single integer RouteId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferSimpleRoutes", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public ServiceResult TransferSimpleRoutes(int RouteId, SimpleCOR[] Routes, bool UpdateRouteType, bool UpdateCustomerPosition, bool DeleteUnlisted) {
            // Order: RouteId, Routes, UpdateRouteType, UpdateCustomerPosition, DeleteUnlisted.
            object[] results = this.Invoke("TransferSimpleRoutes", new object[] {
                        RouteId,
                        Routes,
                        UpdateRouteType,
                        UpdateCustomerPosition,
                        DeleteUnlisted});
            return ((ServiceResult)(results[0]));
        }
        
        public System.IAsyncResult BeginTransferSimpleRoutes(int RouteId, SimpleCOR[] Routes, bool UpdateRouteType, bool UpdateCustomerPosition, bool DeleteUnlisted, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferSimpleRoutes", new object[] {
                        RouteId,
                        Routes,
                        UpdateRouteType,
                        UpdateCustomerPosition,
                        DeleteUnlisted}, callback, asyncState);
        }
        
        public ServiceResult EndTransferSimpleRoutes(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// One of two operations without the SoapHeader attribute. The Username and PasswordMD5
        /// values travel as body elements rather than through UserHeaderValue. The leading
        /// underscore is part of the operation name and the SOAPAction, and the Begin_ and End_
        /// method names follow it.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/_TestAuthorization", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult _TestAuthorization(string Username, string PasswordMD5) {
            // The name string keeps the underscore so that Invoke can find this method's metadata.
            object[] results = this.Invoke("_TestAuthorization", new object[] {
                        Username,
                        PasswordMD5});
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request asynchronously. The result is collected through
        /// End_TestAuthorization.
        /// </summary>
        public System.IAsyncResult Begin_TestAuthorization(string Username, string PasswordMD5, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("_TestAuthorization", new object[] {
                        Username,
                        PasswordMD5}, callback, asyncState);
        }
        
        public ServiceResult End_TestAuthorization(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ServiceResult)(results[0]));
        }
        
        /// <summary>
        /// Returns the route patterns for one salesman as a RoutePattern array.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetRoutePatterns", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RoutePattern[] GetRoutePatterns(int SalesmanId) {
            // The argument is written as the SalesmanId element.
            object[] results = this.Invoke("GetRoutePatterns", new object[] {
                        SalesmanId});
            return ((RoutePattern[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetRoutePatterns(int SalesmanId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetRoutePatterns", new object[] {
                        SalesmanId}, callback, asyncState);
        }
        
        public RoutePattern[] EndGetRoutePatterns(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RoutePattern[])(results[0]));
        }
        
        /// <summary>
        /// XmlSerializer writes the EtargetObjects enum argument as its XML enum name, not its
        /// numeric value. The companyMapCodes array is written as one element with one child per
        /// code. The service returns an int array.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetElementIds", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        public int[] GetElementIds(EtargetObjects etargetObject, string[] companyMapCodes) {
            // The enum and the string array fill the two positions in declared order.
            object[] results = this.Invoke("GetElementIds", new object[] {
                        etargetObject,
                        companyMapCodes});
            return ((int[])(results[0]));
        }
        
        public System.IAsyncResult BeginGetElementIds(EtargetObjects etargetObject, string[] companyMapCodes, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetElementIds", new object[] {
                        etargetObject,
                        companyMapCodes}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the IDs as an int array, using the same cast as the blocking form.
        /// </summary>
        public int[] EndGetElementIds(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int[])(results[0]));
        }
    }
}
