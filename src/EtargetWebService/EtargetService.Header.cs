namespace bravaNia.EtargetWebService {
    
    /// <summary>
    /// The header member every operation's SoapHeader attribute names ("UserHeaderValue"): the
    /// caller sets it, with the Url, before the first call.
    /// </summary>
    public partial class EtargetService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public UserHeader UserHeaderValue;
    }
}
