// Stand-in for the company's e-target web service (the SOAP service EtargetService calls, at
// Settings.WebServiceAddress) for the two operations the visit screens use: SendSMS, the SMS
// gateway (the message is written to sms/outbox.txt beside the exe, one line a message, and kept
// in Messages), and GetCustomerListForFair, which filters the customers it was given. It listens
// on loopback only (HttpListener, e.g. "http://127.0.0.1:8081/etarget/").
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Stubs.Etarget
{
    public class EtargetServer
    {
        public const string Ns = "http://www.vendor.example/etarget/schema";

        public class Sms
        {
            public string No;
            public int Code;
            public string Text;
        }

        public readonly List<Sms> Messages = new List<Sms>();
        private readonly DataTable customers;
        private readonly HttpListener listener = new HttpListener();
        private Thread thread;

        /// <summary>
        /// prefix: the loopback address to answer, ending in '/'. customers: the rows
        /// GetCustomerListForFair filters (columns Name, ExtCode, CityID, SalesmanID and
        /// GroupCode1..10 are used when present).
        /// </summary>
        public EtargetServer(string prefix, DataTable customers)
        {
            this.customers = customers;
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
                if (call.LocalName == "SendSMS")
                {
                    w.WriteElementString("SendSMSResult", Ns, SendSMS(Arg(call, "no"), int.Parse(Arg(call, "code")), Arg(call, "smsContext")));
                }
                else if (call.LocalName == "GetCustomerListForFair")
                {
                    DataTable result = GetCustomerListForFair(call);
                    XmlSerializer xs = new XmlSerializer(typeof(DataTable), new XmlRootAttribute("GetCustomerListForFairResult") { Namespace = Ns });
                    xs.Serialize(w, result);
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

        private static string Arg(XmlElement call, string name)
        {
            foreach (XmlNode n in call.ChildNodes)
                if (n.LocalName == name)
                    return n.InnerText;
            return "";
        }

        private string SendSMS(string no, int code, string text)
        {
            Sms sms = new Sms();
            sms.No = no;
            sms.Code = code;
            sms.Text = text;
            lock (Messages)
                Messages.Add(sms);
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sms");
            Directory.CreateDirectory(dir);
            File.AppendAllText(Path.Combine(dir, "outbox.txt"), no + "\t" + text.Replace("\n", " ") + "\r\n", Encoding.UTF8);
            return "OK";
        }

        private DataTable GetCustomerListForFair(XmlElement call)
        {
            string name = Arg(call, "nameFilter").ToLowerInvariant();
            string code = Arg(call, "codeFilter").ToLowerInvariant();
            int cityID = int.Parse(Arg(call, "cityID"));
            int salesmanID = int.Parse(Arg(call, "salesmanID"));
            DataTable result = customers.Clone();
            result.TableName = "Customers";
            foreach (DataRow row in customers.Rows)
            {
                if (name != "" && !row["Name"].ToString().ToLowerInvariant().Contains(name)) continue;
                if (code != "" && !row["ExtCode"].ToString().ToLowerInvariant().StartsWith(code)) continue;
                if (cityID > 0 && customers.Columns.Contains("CityID") && Convert.ToInt32(row["CityID"]) != cityID) continue;
                if (salesmanID > 0 && customers.Columns.Contains("SalesmanID") && Convert.ToInt32(row["SalesmanID"]) != salesmanID) continue;
                bool groupsMatch = true;
                for (int g = 1; g <= 10; g++)
                {
                    int wanted = int.Parse(Arg(call, "GroupCode" + g));
                    if (wanted > 0 && customers.Columns.Contains("GroupCode" + g) && Convert.ToInt32(row["GroupCode" + g]) != wanted)
                        groupsMatch = false;
                }
                if (groupsMatch)
                    result.ImportRow(row);
            }
            return result;
        }
    }
}
