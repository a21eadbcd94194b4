// Stand-in for the mobile signature SOAP service (MobileSignature, at
// Settings.MobileSignServiceAddress). It listens on loopback only (HttpListener, e.g.
// "http://127.0.0.1:8082/msign/") and answers Sign, QueryStatus and CalculateThumbprintOfString.
// There is no phone to sign with here: every Sign request with a mobile number is taken as
// signed by that phone, and the signature is the Base64 SHA-256 of "number|data"; the thumbprint
// is the hex SHA-1 of the data. A request without a number is refused (status 500). QueryStatus
// answers a ResponseId that Sign gave with that Sign's answer, and any other with status 500
// "not found" (the program reads every status but 0 as not signed).
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using bravaNia.MobileSign;

namespace Stubs.MobileSign
{
    public class MobileSignServer
    {
        private const string Ns = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, SignatureResponse> taken = new Dictionary<string, SignatureResponse>();
        private Thread thread;

        public MobileSignServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                try { Answer(context); }
                catch (Exception e)
                {
                    // A failed call is answered with status 500 and the exception text as a plain
                    // body, not with the SOAP Fault envelope that SOAP 1.1 gives for a server
                    // error, so the client gets no fault element to read.
                    context.Response.StatusCode = 500;
                    byte[] b = Encoding.UTF8.GetBytes(e.Message);
                    context.Response.OutputStream.Write(b, 0, b.Length);
                    context.Response.Close();
                }
            }
        }

        private static string Child(XmlNode node, string name)
        {
            foreach (XmlNode n in node.ChildNodes)
                if (n.LocalName == name)
                    return n.InnerText;
            return "";
        }

        private static XmlNode ChildNode(XmlNode node, string name)
        {
            foreach (XmlNode n in node.ChildNodes)
                if (n.LocalName == name)
                    return n;
            return null;
        }

        private void Answer(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNamespaceManager nm = new XmlNamespaceManager(request.NameTable);
            nm.AddNamespace("s", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement call = (XmlElement)request.SelectSingleNode("/s:Envelope/s:Body/*", nm);

            StringBuilder body = new StringBuilder();
            XmlWriterSettings ws = new XmlWriterSettings();
            ws.OmitXmlDeclaration = true;
            using (XmlWriter w = XmlWriter.Create(body, ws))
            {
                w.WriteStartElement(call.LocalName + "Response", Ns);
                if (call.LocalName == "Sign" || call.LocalName == "QueryStatus")
                {
                    XmlNode req = ChildNode(call, "Request");
                    SignatureResponse response = new SignatureResponse();
                    response.Status = new Status();
                    response.TransactionId = Child(req, "TransactionId");
                    response.ResponseId = call.LocalName == "Sign" ? Guid.NewGuid().ToString() : Child(req, "ResponseId");
                    response.ProviderName = "StandIn";
                    string number = Child(req, "MobileNumber");
                    SignatureResponse signed = null;
                    if (call.LocalName == "QueryStatus")
                        lock (taken)
                            taken.TryGetValue(response.ResponseId, out signed);
                    if (signed != null)
                        response = signed;
                    else if (call.LocalName == "QueryStatus")
                    {
                        response.Status.Code = StatusCode.Item500;
                        response.Status.Detail = "not found";
                    }
                    else if (number == "")
                    {
                        response.Status.Code = StatusCode.Item500;
                        response.Status.Detail = "no mobile number";
                    }
                    else
                    {
                        response.Status.Code = StatusCode.Item0;
                        response.Signature = Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(number + "|" + Child(req, "DataToSign"))));
                        lock (taken)
                            taken[response.ResponseId] = response;
                    }
                    XmlSerializer xs = new XmlSerializer(typeof(SignatureResponse), new XmlRootAttribute(call.LocalName + "Result") { Namespace = Ns });
                    xs.Serialize(w, response);
                }
                else if (call.LocalName == "CalculateThumbprintOfString")
                {
                    byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(Child(call, "data")));
                    w.WriteElementString("CalculateThumbprintOfStringResult", Ns, BitConverter.ToString(hash).Replace("-", ""));
                }
                else
                    throw new NotSupportedException(call.LocalName);
                w.WriteEndElement();
            }
            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + body + "</soap:Body></soap:Envelope>";
            byte[] bytes = Encoding.UTF8.GetBytes(envelope);
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
