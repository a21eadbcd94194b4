namespace bravaNia.EtargetWebService {
    
    /// <summary>
    /// The proxy's binding (the SOAP client needs it on the class) and the header member every
    /// operation's SoapHeader attribute names ("UserHeaderValue"): the caller sets it, with the
    /// Url, before the first call.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name="EtargetServiceSoap", Namespace="http://www.vendor.example/etarget/schema")]
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public UserHeader UserHeaderValue;
    }
}
