// Console entry of the sync server replacement (see SyncServer.cs).
// SyncServer.exe [data folder] [store folder]: data defaults to the exe's folder, store to <data>/store.
// The port is ServerPort and the web port MobileUrl's port, both from Settings.xml beside the exe.
// It also starts the company's mobile signature service (stubs/MobileSign) and e-target service
// (stubs/EtargetService, with company.txt's customers) at the addresses of permissions 87 and 92
// in company.txt.
using System;
using System.IO;
using System.Xml;

namespace bravaNia.Stubs.SyncServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string exeFolder = AppDomain.CurrentDomain.BaseDirectory;
            string dataFolder = args.Length > 0 ? args[0] : exeFolder;
            string storeFolder = args.Length > 1 ? args[1] : Path.Combine(dataFolder, "store");

            XmlDocument settings = new XmlDocument();
            settings.Load(Path.Combine(exeFolder, "Settings.xml"));
            int port = Convert.ToInt32(Setting(settings, "ServerPort"));
            int httpPort = new Uri(Setting(settings, "MobileUrl")).Port;

            SyncServer server = new SyncServer(dataFolder, storeFolder);
            server.Start(port, httpPort);
            Console.WriteLine("sync server: 127.0.0.1:" + server.Port + ", web 127.0.0.1:" + server.HttpPort + ", data " + dataFolder + ", store " + storeFolder);
            foreach (string line in server.ReadLines(Path.Combine(dataFolder, "company.txt")))
            {
                string[] f = line.Split('^');
                if (line.StartsWith("180;87^"))
                {
                    new global::Stubs.MobileSign.MobileSignServer(f[1]).Start();
                    Console.WriteLine("mobile signature: " + f[1]);
                }
                else if (line.StartsWith("180;92^"))
                {
                    new global::Stubs.Etarget.EtargetServer(f[1], server.Customers()).Start();
                    Console.WriteLine("e-target service: " + f[1]);
                }
            }
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        private static string Setting(XmlDocument settings, string key)
        {
            XmlElement e = (XmlElement)settings.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']");
            return e.GetAttribute("value");
        }
    }
}
