/*
 * Calls a remote SOAP service over HTTP, offering each remote operation as a blocking method and
 * as a Begin/End pair for asynchronous use. Each blocking method puts its arguments into an object
 * array in parameter order. It passes that array and the operation name to the base class Invoke,
 * then casts the first element of the returned array to its declared result type. Each Begin
 * method passes the same array to BeginInvoke and returns at once; the matching End method must
 * later receive that IAsyncResult to get the value or the failure. Every operation here sends the
 * SOAP header held in the UserHeaderValue member, and UserHeader at the end is a SoapHeader with
 * Username, Password and catch-all attribute fields.
 */
namespace bravaNia.EtargetWebService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Queries customers by name, code, city, subcity, ten group codes and salesman, and
        /// returns a DataTable. The SoapHeader attribute makes the base class serialize the
        /// UserHeaderValue member into the request header. The SoapDocumentMethod attribute selects
        /// literal, wrapped encoding, so each argument becomes a child element named after its
        /// parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomerListForFair", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable GetCustomerListForFair(string nameFilter, string codeFilter, int cityID, string subcityFilter, int GroupCode1, int GroupCode2, int GroupCode3, int GroupCode4, int GroupCode5, int GroupCode6, int GroupCode7, int GroupCode8, int GroupCode9, int GroupCode10, int salesmanID) {
            // Invoke finds the operation's metadata by this string, which must equal the C# method
            // name. It serializes the array by position against the method's parameter list, so
            // the 15 entries must stay in signature order: cityID third, GroupCode1 fifth,
            // salesmanID fifteenth. The call blocks until the HTTP response arrives and throws on
            // a SOAP fault or a transport error.
            object[] results = this.Invoke("GetCustomerListForFair", new object[] {
                        nameFilter,
                        codeFilter,
                        cityID,
                        subcityFilter,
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
            // Element zero is the deserialized return value; if it is not a DataTable, the
            // InvalidCastException is raised here and not in the caller.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCustomerListForFair(string nameFilter, string codeFilter, int cityID, string subcityFilter, int GroupCode1, int GroupCode2, int GroupCode3, int GroupCode4, int GroupCode5, int GroupCode6, int GroupCode7, int GroupCode8, int GroupCode9, int GroupCode10, int salesmanID, System.AsyncCallback callback, object asyncState) {
            // Starts the same request without blocking and returns the handle. The callback runs
            // when the response arrives, and asyncState is passed through untouched for the
            // caller's use. The array must keep the blocking method's order, because the same
            // metadata is looked up by this name.
            return this.BeginInvoke("GetCustomerListForFair", new object[] {
                        nameFilter,
                        codeFilter,
                        cityID,
                        subcityFilter,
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
        
        /// <remarks/>
        public System.Data.DataTable EndGetCustomerListForFair(System.IAsyncResult asyncResult) {
            // EndInvoke waits if the call is still running and rethrows here any fault the request
            // met, so errors of an asynchronous call surface only when End is called.
            object[] results = this.EndInvoke(asyncResult);
            // Pass only the handle returned by BeginGetCustomerListForFair; the results of another
            // operation would not be a DataTable.
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/CreateCompany", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult CreateCompany(Company company, Users user) {
            // Sends company and user as two wrapped elements in this order; XmlSerializer writes
            // each object's public members.
            object[] results = this.Invoke("CreateCompany", new object[] {
                        company,
                        user});
            // Transport errors and SOAP faults have already thrown inside Invoke, so reaching this
            // cast means the service sent a normal response.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCreateCompany(Company company, Users user, System.AsyncCallback callback, object asyncState) {
            // Asynchronous variant of CreateCompany; company must come before user in the array,
            // as in the blocking call.
            return this.BeginInvoke("CreateCompany", new object[] {
                        company,
                        user}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndCreateCompany(System.IAsyncResult asyncResult) {
            // Blocks until the CreateCompany request finishes, if it has not finished already.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the service's ServiceResult for the company creation.
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Sends a single Firm object and gets a ServiceResult back, like TransferDivision,
        /// TransferFactory, TransferDepartment and TransferWarehouse, all under the UserHeaderValue
        /// header.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferFirm", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferFirm(Firm firm) {
            // One-element array: the Firm is serialized as the only child of the wrapped request.
            object[] results = this.Invoke("TransferFirm", new object[] {
                        firm});
            // Element zero is the ServiceResult for this firm.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferFirm(Firm firm, System.AsyncCallback callback, object asyncState) {
            // Starts TransferFirm asynchronously; this operation name string must stay in step
            // with the blocking method's name.
            return this.BeginInvoke("TransferFirm", new object[] {
                        firm}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferFirm(System.IAsyncResult asyncResult) {
            // Completes the asynchronous TransferFirm; a fault raised by the service surfaces
            // here.
            object[] results = this.EndInvoke(asyncResult);
            // Casts to the same ServiceResult type the blocking call returns.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferDivision", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferDivision(Division division) {
            // Sends the Division as the sole wrapped element and waits for the reply.
            object[] results = this.Invoke("TransferDivision", new object[] {
                        division});
            // Element zero is the service's ServiceResult for this division.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferDivision(Division division, System.AsyncCallback callback, object asyncState) {
            // Non-blocking TransferDivision; callback and asyncState go to the base class
            // unchanged.
            return this.BeginInvoke("TransferDivision", new object[] {
                        division}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferDivision(System.IAsyncResult asyncResult) {
            // Waits for and collects the TransferDivision response.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the ServiceResult of the division transfer.
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Transfers one Factory object under the UserHeaderValue header, with the same literal,
        /// wrapped encoding as the other operations.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferFactory", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferFactory(Factory factory) {
            // The factory argument travels as the single element of the request.
            object[] results = this.Invoke("TransferFactory", new object[] {
                        factory});
            // Unwraps the ServiceResult from the response array.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferFactory(Factory factory, System.AsyncCallback callback, object asyncState) {
            // Asynchronous start of TransferFactory; returns before the service answers.
            return this.BeginInvoke("TransferFactory", new object[] {
                        factory}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferFactory(System.IAsyncResult asyncResult) {
            // Ends the TransferFactory call and rethrows any error it met.
            object[] results = this.EndInvoke(asyncResult);
            // The result cast mirrors the blocking TransferFactory.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferDepartment", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferDepartment(Department department) {
            // Department is serialized as the only child of the wrapped request.
            object[] results = this.Invoke("TransferDepartment", new object[] {
                        department});
            // ServiceResult returned for the department transfer.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferDepartment(Department department, System.AsyncCallback callback, object asyncState) {
            // Begins TransferDepartment; the caller must keep the returned handle in order to call
            // EndTransferDepartment.
            return this.BeginInvoke("TransferDepartment", new object[] {
                        department}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferDepartment(System.IAsyncResult asyncResult) {
            // Collects the response of the asynchronous department transfer.
            object[] results = this.EndInvoke(asyncResult);
            // Same ServiceResult cast as the blocking call.
            return ((ServiceResult)(results[0]));
        }

        /// <summary>
        /// Transfers one Warehouse object, with the same header, encoding and ServiceResult reply
        /// as the other single-entity transfers.
        /// </summary>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferWarehouse", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferWarehouse(Warehouse warehouse) {
            // The warehouse is the one and only request argument.
            object[] results = this.Invoke("TransferWarehouse", new object[] {
                        warehouse});
            // Element zero holds the service's reply.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferWarehouse(Warehouse warehouse, System.AsyncCallback callback, object asyncState) {
            // Non-blocking TransferWarehouse with a callback and state supplied by the caller.
            return this.BeginInvoke("TransferWarehouse", new object[] {
                        warehouse}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferWarehouse(System.IAsyncResult asyncResult) {
            // Blocks until the warehouse transfer completes, if it is still running.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the ServiceResult for the warehouse transfer.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductWarehouseStock", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductWarehouseStock(ProductWarehouseStock productWarehouseStock) {
            // Sends a single ProductWarehouseStock; TransferProductWarehouseStockWithParameters
            // sends the same record together with a HandleStock flag.
            object[] results = this.Invoke("TransferProductWarehouseStock", new object[] {
                        productWarehouseStock});
            // ServiceResult for the stock record.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferProductWarehouseStock(ProductWarehouseStock productWarehouseStock, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form of TransferProductWarehouseStock.
            return this.BeginInvoke("TransferProductWarehouseStock", new object[] {
                        productWarehouseStock}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferProductWarehouseStock(System.IAsyncResult asyncResult) {
            // Finishes the stock transfer started by the Begin method.
            object[] results = this.EndInvoke(asyncResult);
            // Casts the reply to ServiceResult.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductWarehouseStockWithParamete" +
            "rs", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductWarehouseStockWithParameters(ProductWarehouseStock productWarehouseStock, bool HandleStock) {
            // Two wrapped elements in signature order: the stock record first, then the
            // HandleStock boolean. Because bool is a value type, false is still written as an
            // element and is never left out.
            object[] results = this.Invoke("TransferProductWarehouseStockWithParameters", new object[] {
                        productWarehouseStock,
                        HandleStock});
            // ServiceResult reply for the stock record sent with the flag.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferProductWarehouseStockWithParameters(ProductWarehouseStock productWarehouseStock, bool HandleStock, System.AsyncCallback callback, object asyncState) {
            // Async variant; the flag is boxed into the array after the stock record, matching the
            // blocking method's order.
            return this.BeginInvoke("TransferProductWarehouseStockWithParameters", new object[] {
                        productWarehouseStock,
                        HandleStock}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferProductWarehouseStockWithParameters(System.IAsyncResult asyncResult) {
            // Completes the parameterised stock transfer.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/HandleProductStockForUserFirmToGenerateComm" +
            "and", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult HandleProductStockForUserFirmToGenerateCommand() {
            // Takes no arguments, so an empty array is passed. The request body then holds only
            // the wrapper element, and the UserHeaderValue header is still sent.
            object[] results = this.Invoke("HandleProductStockForUserFirmToGenerateCommand", new object[0]);
            // ServiceResult of the parameterless command.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHandleProductStockForUserFirmToGenerateCommand(System.AsyncCallback callback, object asyncState) {
            // Starts the parameterless call asynchronously with an empty argument array.
            return this.BeginInvoke("HandleProductStockForUserFirmToGenerateCommand", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndHandleProductStockForUserFirmToGenerateCommand(System.IAsyncResult asyncResult) {
            // Waits for the parameterless command to finish.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/HandleProductStockForUserFirmToGenerateComm" +
            "andWithParameters", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult HandleProductStockForUserFirmToGenerateCommandWithParameters(bool checkUserFirm) {
            // Same operation as the parameterless version, with one checkUserFirm boolean added as
            // the sole element.
            object[] results = this.Invoke("HandleProductStockForUserFirmToGenerateCommandWithParameters", new object[] {
                        checkUserFirm});
            // ServiceResult for the call with checkUserFirm.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginHandleProductStockForUserFirmToGenerateCommandWithParameters(bool checkUserFirm, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form that sends checkUserFirm as its only argument.
            return this.BeginInvoke("HandleProductStockForUserFirmToGenerateCommandWithParameters", new object[] {
                        checkUserFirm}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndHandleProductStockForUserFirmToGenerateCommandWithParameters(System.IAsyncResult asyncResult) {
            // Collects the response of the checkUserFirm variant.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductWarehouseStockAll", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductWarehouseStockAll(StockAll[] stockAllList) {
            // The whole StockAll array is one argument, wrapped in a single element whose entries
            // each become a child element. For example, three StockAll objects give a one-entry
            // argument array that holds an array of length three.
            object[] results = this.Invoke("TransferProductWarehouseStockAll", new object[] {
                        stockAllList});
            // A single ServiceResult comes back for the whole array.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferProductWarehouseStockAll(StockAll[] stockAllList, System.AsyncCallback callback, object asyncState) {
            // Starts the batch transfer without blocking; the array is one entry of the argument
            // list and is not spread across it.
            return this.BeginInvoke("TransferProductWarehouseStockAll", new object[] {
                        stockAllList}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferProductWarehouseStockAll(System.IAsyncResult asyncResult) {
            // Ends the batch transfer and rethrows any failure.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the batch's ServiceResult.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferProductWarehouseStockAllWithTransf" +
            "erCode", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferProductWarehouseStockAllWithTransferCode(StockAll[] stockAllList, string transferCode) {
            // Like TransferProductWarehouseStockAll, with a transferCode string added after the
            // array; the argument order is array first, code second.
            object[] results = this.Invoke("TransferProductWarehouseStockAllWithTransferCode", new object[] {
                        stockAllList,
                        transferCode});
            // ServiceResult for the batch sent with a transfer code.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferProductWarehouseStockAllWithTransferCode(StockAll[] stockAllList, string transferCode, System.AsyncCallback callback, object asyncState) {
            // Async form that keeps the array-then-code order.
            return this.BeginInvoke("TransferProductWarehouseStockAllWithTransferCode", new object[] {
                        stockAllList,
                        transferCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferProductWarehouseStockAllWithTransferCode(System.IAsyncResult asyncResult) {
            // Collects the response for the batch sent with a transfer code.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }

        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferOperatorStocks", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferOperatorStocks(StockWithIds[] stockWithIdList, string transferCode) {
            // Sends an array of StockWithIds and a transferCode, in that order, as the two wrapped
            // elements.
            object[] results = this.Invoke("TransferOperatorStocks", new object[] {
                        stockWithIdList,
                        transferCode});
            // One ServiceResult is returned for the whole StockWithIds list.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferOperatorStocks(StockWithIds[] stockWithIdList, string transferCode, System.AsyncCallback callback, object asyncState) {
            // Starts TransferOperatorStocks without blocking.
            return this.BeginInvoke("TransferOperatorStocks", new object[] {
                        stockWithIdList,
                        transferCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferOperatorStocks(System.IAsyncResult asyncResult) {
            // Waits for and unwraps the TransferOperatorStocks response.
            object[] results = this.EndInvoke(asyncResult);
            // Casts to ServiceResult as in the blocking call.
            return ((ServiceResult)(results[0]));
        }

        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SetStockZeroForOutOfTransactionProducts", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult SetStockZeroForOutOfTransactionProducts(string warehouseExtCode, string transferCode) {
            // Identifies the warehouse by the string warehouseExtCode; the WithWarehouseId variant
            // takes an int id instead, and both send transferCode second.
            object[] results = this.Invoke("SetStockZeroForOutOfTransactionProducts", new object[] {
                        warehouseExtCode,
                        transferCode});
            // ServiceResult of the call that identifies the warehouse by code.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetStockZeroForOutOfTransactionProducts(string warehouseExtCode, string transferCode, System.AsyncCallback callback, object asyncState) {
            // Asynchronous form that identifies the warehouse by its external code.
            return this.BeginInvoke("SetStockZeroForOutOfTransactionProducts", new object[] {
                        warehouseExtCode,
                        transferCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndSetStockZeroForOutOfTransactionProducts(System.IAsyncResult asyncResult) {
            // Completes the call started by the Begin method.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/SetStockZeroForOutOfTransactionProductsWit" +
            "hWarehouseId", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult SetStockZeroForOutOfTransactionProductsWithWarehouseId(int warehouseId, string transferCode) {
            // warehouseId is an int, so it is always sent, zero included; transferCode follows it.
            object[] results = this.Invoke("SetStockZeroForOutOfTransactionProductsWithWarehouseId", new object[] {
                        warehouseId,
                        transferCode});
            // ServiceResult for the call that identifies the warehouse by id.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSetStockZeroForOutOfTransactionProductsWithWarehouseId(int warehouseId, string transferCode, System.AsyncCallback callback, object asyncState) {
            // Async form with the id first and the code second.
            return this.BeginInvoke("SetStockZeroForOutOfTransactionProductsWithWarehouseId", new object[] {
                        warehouseId,
                        transferCode}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndSetStockZeroForOutOfTransactionProductsWithWarehouseId(System.IAsyncResult asyncResult) {
            // Finishes the call that identifies the warehouse by id.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/TransferConnectionDetail", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ServiceResult TransferConnectionDetail(ConnectionDetail connectionDetail) {
            // Sends one ConnectionDetail object as the sole argument.
            object[] results = this.Invoke("TransferConnectionDetail", new object[] {
                        connectionDetail});
            // ServiceResult for the connection detail.
            return ((ServiceResult)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferConnectionDetail(ConnectionDetail connectionDetail, System.AsyncCallback callback, object asyncState) {
            // Non-blocking TransferConnectionDetail.
            return this.BeginInvoke("TransferConnectionDetail", new object[] {
                        connectionDetail}, callback, asyncState);
        }
        
        /// <remarks/>
        public ServiceResult EndTransferConnectionDetail(System.IAsyncResult asyncResult) {
            // Collects the connection detail response.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its ServiceResult.
            return ((ServiceResult)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetProductWarehouseStock", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProductWarehouseStock GetProductWarehouseStock(Product product, string stockDate) {
            // A read operation that sends the product and a stockDate given as a plain string. The
            // string's format is not checked on this side, so it must be one the service accepts.
            object[] results = this.Invoke("GetProductWarehouseStock", new object[] {
                        product,
                        stockDate});
            // The reply here is a ProductWarehouseStock rather than a ServiceResult; it is the
            // same type that TransferProductWarehouseStock sends.
            return ((ProductWarehouseStock)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetProductWarehouseStock(Product product, string stockDate, System.AsyncCallback callback, object asyncState) {
            // Async form, product first and stockDate second.
            return this.BeginInvoke("GetProductWarehouseStock", new object[] {
                        product,
                        stockDate}, callback, asyncState);
        }
        
        /// <remarks/>
        public ProductWarehouseStock EndGetProductWarehouseStock(System.IAsyncResult asyncResult) {
            // Waits for the stock lookup.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the ProductWarehouseStock read from the response.
            return ((ProductWarehouseStock)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/ValidateStocks", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public StockValidness[] ValidateStocks(string stockDate) {
            // Sends only stockDate, again as a string that is not checked here.
            object[] results = this.Invoke("ValidateStocks", new object[] {
                        stockDate});
            // Returns an array of StockValidness whose length is set by the service's reply.
            return ((StockValidness[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginValidateStocks(string stockDate, System.AsyncCallback callback, object asyncState) {
            // Starts ValidateStocks without blocking.
            return this.BeginInvoke("ValidateStocks", new object[] {
                        stockDate}, callback, asyncState);
        }
        
        /// <remarks/>
        public StockValidness[] EndValidateStocks(System.IAsyncResult asyncResult) {
            // Collects the validation reply.
            object[] results = this.EndInvoke(asyncResult);
            // Casts to the StockValidness array.
            return ((StockValidness[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetInvoice", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InvoiceList GetInvoice(int Id) {
            // Requests a single record by its integer Id.
            object[] results = this.Invoke("GetInvoice", new object[] {
                        Id});
            // The reply is an InvoiceList.
            return ((InvoiceList)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetInvoice(int Id, System.AsyncCallback callback, object asyncState) {
            // Asynchronous lookup by Id.
            return this.BeginInvoke("GetInvoice", new object[] {
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public InvoiceList EndGetInvoice(System.IAsyncResult asyncResult) {
            // Finishes the lookup.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the InvoiceList.
            return ((InvoiceList)(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetOrdersByType", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetOrdersByType(System.DateTime orderBeginDate, System.DateTime orderEndDate, int[] salesmanIDs) {
            // Sends a date range and the salesman id array as three wrapped elements in that
            // order; XmlSerializer writes the DateTime values as xs:dateTime text.
            object[] results = this.Invoke("GetOrdersByType", new object[] {
                        orderBeginDate,
                        orderEndDate,
                        salesmanIDs});
            // Only integers come back here, not order objects.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetOrdersByType(System.DateTime orderBeginDate, System.DateTime orderEndDate, int[] salesmanIDs, System.AsyncCallback callback, object asyncState) {
            // Async form with the same three arguments in the same order.
            return this.BeginInvoke("GetOrdersByType", new object[] {
                        orderBeginDate,
                        orderEndDate,
                        salesmanIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetOrdersByType(System.IAsyncResult asyncResult) {
            // Waits for the order query.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the int array.
            return ((int[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetInvoices", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetInvoices(System.DateTime invoiceBeginDate, System.DateTime invoiceEndDate, int[] salesmanIDs) {
            // Same shape as GetOrdersByType: begin date, end date, salesman ids.
            object[] results = this.Invoke("GetInvoices", new object[] {
                        invoiceBeginDate,
                        invoiceEndDate,
                        salesmanIDs});
            // The reply is an integer array.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetInvoices(System.DateTime invoiceBeginDate, System.DateTime invoiceEndDate, int[] salesmanIDs, System.AsyncCallback callback, object asyncState) {
            // Async form that keeps the begin, end, salesmen order.
            return this.BeginInvoke("GetInvoices", new object[] {
                        invoiceBeginDate,
                        invoiceEndDate,
                        salesmanIDs}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetInvoices(System.IAsyncResult asyncResult) {
            // Collects the invoice query reply.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the int array.
            return ((int[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetInvoicesByType", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int[] GetInvoicesByType(System.DateTime invoiceBeginDate, System.DateTime invoiceEndDate, int[] salesmanIDs, int[] invoiceTypeIds) {
            // Adds invoiceTypeIds as a fourth element after the arguments of GetInvoices; both
            // arrays are sent whole, each as a single element.
            object[] results = this.Invoke("GetInvoicesByType", new object[] {
                        invoiceBeginDate,
                        invoiceEndDate,
                        salesmanIDs,
                        invoiceTypeIds});
            // Integer array reply.
            return ((int[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetInvoicesByType(System.DateTime invoiceBeginDate, System.DateTime invoiceEndDate, int[] salesmanIDs, int[] invoiceTypeIds, System.AsyncCallback callback, object asyncState) {
            // Async form with the four arguments in signature order.
            return this.BeginInvoke("GetInvoicesByType", new object[] {
                        invoiceBeginDate,
                        invoiceEndDate,
                        salesmanIDs,
                        invoiceTypeIds}, callback, asyncState);
        }
        
        /// <remarks/>
        public int[] EndGetInvoicesByType(System.IAsyncResult asyncResult) {
            // Completes the invoice query filtered by type.
            object[] results = this.EndInvoke(asyncResult);
            // Returns its int array.
            return ((int[])(results[0]));
        }

        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("UserHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.vendor.example/etarget/schema/GetCustomer", RequestNamespace="http://www.vendor.example/etarget/schema", ResponseNamespace="http://www.vendor.example/etarget/schema", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public Customer GetCustomer(int Id) {
            // Reads one customer by integer Id; GetCustomerListForFair, by contrast, returns a
            // DataTable for a filtered list.
            object[] results = this.Invoke("GetCustomer", new object[] {
                        Id});
            // Casts to Customer.
            return ((Customer)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetCustomer(int Id, System.AsyncCallback callback, object asyncState) {
            // Asynchronous customer lookup.
            return this.BeginInvoke("GetCustomer", new object[] {
                        Id}, callback, asyncState);
        }
        
        /// <remarks/>
        public Customer EndGetCustomer(System.IAsyncResult asyncResult) {
            // Waits for and unwraps the customer reply.
            object[] results = this.EndInvoke(asyncResult);
            // Returns the Customer from element zero.
            return ((Customer)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.vendor.example/etarget/schema")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.vendor.example/etarget/schema", IsNullable=false)]
    public class UserHeader : System.Web.Services.Protocols.SoapHeader {
        /// <remarks/>
        public string Username;
        
        /// <remarks/>
        public string Password;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyAttributeAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr;
    }
}
