/*
 * Client proxy that calls a remote SOAP service's Sign, QueryStatus and three thumbprint
 * operations. MobileSignature derives from SoapHttpClientProtocol, so each web method packs its
 * arguments into an object array and sends them as a document/literal wrapped request. It then
 * casts the first element of the reply to the method's return type. Every operation has a blocking
 * form and a Begin/End pair for asynchronous use. SignatureRequest, StatusRequest, Status and
 * SignatureResponse are plain field holders that XmlSerializer writes and reads as elements in the
 * namespace set on each type. SignatureResponse.Signature is typed as object, so its runtime type
 * decides its XML form.
 */
namespace bravaNia.MobileSign {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name=@"MobileSignatureSoap", Namespace=@"http://tempuri.org/")]
    public class MobileSignature : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The endpoint address is fixed here; callers can assign Url after construction to send
        /// requests elsewhere.
        /// </summary>
        public MobileSignature() {
            this.Url = @"https://www.tasdix.com/MSign/mobilesignature.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://tempuri.org/Sign", RequestNamespace=@"http://tempuri.org/", ResponseNamespace=@"http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SignatureResponse Sign(SignatureRequest Request) {
            // The string names the web method, and the framework takes the SOAP action and element
            // names from the attributed method of that name on this class, so renaming only one of
            // them breaks the call. Arguments go into the array in parameter order.
            object[] results = this.Invoke("Sign", new object[] {
                        Request});
            // results[0] holds the deserialized return value of the reply.
            return ((SignatureResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginSign(SignatureRequest Request, System.AsyncCallback callback, object asyncState) {
            // Starts the same call without blocking; callback and asyncState pass through to the
            // framework and come back with the IAsyncResult.
            return this.BeginInvoke("Sign", new object[] {
                        Request}, callback, asyncState);
        }
        
        /// <remarks/>
        public SignatureResponse EndSign(System.IAsyncResult asyncResult) {
            // Must get the IAsyncResult from BeginSign; it waits if the call is still running, and
            // any fault of the call is raised here rather than in BeginSign.
            object[] results = this.EndInvoke(asyncResult);
            return ((SignatureResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://tempuri.org/QueryStatus", RequestNamespace=@"http://tempuri.org/", ResponseNamespace=@"http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public SignatureResponse QueryStatus(StatusRequest Request) {
            // Replies with the same SignatureResponse type as Sign; StatusRequest carries
            // TransactionId and ResponseId, fields that SignatureResponse also returns.
            object[] results = this.Invoke("QueryStatus", new object[] {
                        Request});
            return ((SignatureResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginQueryStatus(StatusRequest Request, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form of QueryStatus; pair it with EndQueryStatus.
            return this.BeginInvoke("QueryStatus", new object[] {
                        Request}, callback, asyncState);
        }
        
        /// <remarks/>
        public SignatureResponse EndQueryStatus(System.IAsyncResult asyncResult) {
            // Any fault of the call is raised here.
            object[] results = this.EndInvoke(asyncResult);
            return ((SignatureResponse)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://tempuri.org/CalculateThumbprintOfString", RequestNamespace=@"http://tempuri.org/", ResponseNamespace=@"http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CalculateThumbprintOfString(string providerName, string user, string password, string mobileNumber, string data) {
            // The provider name, credentials and mobile number are sent as string elements with
            // each call, ahead of the data and in parameter order; the reply is a single string.
            object[] results = this.Invoke("CalculateThumbprintOfString", new object[] {
                        providerName,
                        user,
                        password,
                        mobileNumber,
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCalculateThumbprintOfString(string providerName, string user, string password, string mobileNumber, string data, System.AsyncCallback callback, object asyncState) {
            // Uses the same argument array as the blocking call, so the order here must match it.
            return this.BeginInvoke("CalculateThumbprintOfString", new object[] {
                        providerName,
                        user,
                        password,
                        mobileNumber,
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndCalculateThumbprintOfString(System.IAsyncResult asyncResult) {
            // Takes the IAsyncResult from BeginCalculateThumbprintOfString and returns the string
            // reply.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://tempuri.org/CalculateThumbprintOfData", RequestNamespace=@"http://tempuri.org/", ResponseNamespace=@"http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CalculateThumbprintOfData(string providerName, string user, string password, string mobileNumber, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] data) {
            // The attribute on data makes the byte array travel as base64Binary, so three bytes
            // become four base64 characters in the request.
            object[] results = this.Invoke("CalculateThumbprintOfData", new object[] {
                        providerName,
                        user,
                        password,
                        mobileNumber,
                        data});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCalculateThumbprintOfData(string providerName, string user, string password, string mobileNumber, byte[] data, System.AsyncCallback callback, object asyncState) {
            // This overload has no attribute on data; serialization follows the metadata of the
            // synchronous CalculateThumbprintOfData, which the name string selects.
            return this.BeginInvoke("CalculateThumbprintOfData", new object[] {
                        providerName,
                        user,
                        password,
                        mobileNumber,
                        data}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndCalculateThumbprintOfData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute(@"http://tempuri.org/CalculateThumbprintOfHash", RequestNamespace=@"http://tempuri.org/", ResponseNamespace=@"http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string CalculateThumbprintOfHash(string providerName, string user, string password, string mobileNumber, string base64Hash) {
            // Unlike the other two thumbprint calls, the input here is already a base64 string and
            // goes out as ordinary text.
            object[] results = this.Invoke("CalculateThumbprintOfHash", new object[] {
                        providerName,
                        user,
                        password,
                        mobileNumber,
                        base64Hash});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCalculateThumbprintOfHash(string providerName, string user, string password, string mobileNumber, string base64Hash, System.AsyncCallback callback, object asyncState) {
            // Non-blocking form with the same argument order as CalculateThumbprintOfHash.
            return this.BeginInvoke("CalculateThumbprintOfHash", new object[] {
                        providerName,
                        user,
                        password,
                        mobileNumber,
                        base64Hash}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndCalculateThumbprintOfHash(System.IAsyncResult asyncResult) {
            // Raises any fault of the call and returns the string reply.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://tempuri.org/")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SignatureRequest {
        
        /// <remarks/>
        public string User;
        
        /// <remarks/>
        public string Password;
        
        /// <remarks/>
        public string MobileNumber;
        
        /// <remarks/>
        public string TransactionId;
        
        /// <remarks/>
        public string TextToDisplay;
        
        /// <remarks/>
        public string DataToSign;
        
        /// <remarks/>
        public bool DataIsBinary;
        
        /// <remarks/>
        public ContentType ContentType;
        
        /// <remarks/>
        public bool Async;
        
        /// <remarks/>
        public string Timeout;
        
        /// <remarks/>
        public SignatureForms Form;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class StatusRequest {
        
        /// <remarks/>
        public string User;
        
        /// <remarks/>
        public string Password;
        
        /// <remarks/>
        public string TransactionId;
        
        /// <remarks/>
        public string ResponseId;
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://tempuri.org/")]
    public class Status {
        
        /// <remarks/>
        public StatusCode Code;
        
        /// <remarks/>
        public string Detail;
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace=@"http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SignatureResponse {

        /// <remarks/>
        public string ResponseId;
        
        /// <remarks/>
        public string TransactionId;
        
        /// <remarks/>
        public object Signature;
        
        /// <remarks/>
        public Status Status;
        
        /// <remarks/>
        public string ProviderName;
        
        /// <remarks/>
        public string CommonName;
        
        /// <remarks/>
        public string SerialNumber;
        
        /// <remarks/>
        public string Email;
        
        /// <remarks/>
        public string PlaceOfBirth;
    }
}
