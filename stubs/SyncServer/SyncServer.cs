// Stands in for the company's sync server, which can't be had: it takes the server's part in the
// sync session that frmMain.OnReceive runs, with the program's own clsPacker and LZW, plays
// the operator PC's peer for StockTransfer, and answers the MobileUrl web calls (customerlist.do,
// instore.do). Its data is a folder holding company.txt (action lines), stocktransfer.txt (the
// operator's van movements) and instore/<customer main id>.ins; what the devices send goes to a
// store folder: uploads/<id>/ (files, VEHICLEMETER xml, van movements, sqlerrors.txt), plus
// commands.txt (server command lines, sent once at the next sync) and update/db.txt (the update
// file, sent once).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using bravaNia.Utils;

namespace bravaNia.Stubs.SyncServer
{
    public class SyncServer
    {
        public readonly string DataFolder;
        public readonly string StoreFolder;
        public int Port;
        public int HttpPort;

        private TcpListener listener;
        private HttpListener http;
        private int operatorConnectionId = 0;

        public SyncServer(string dataFolder, string storeFolder)
        {
            DataFolder = dataFolder;
            StoreFolder = storeFolder;
            Directory.CreateDirectory(StoreFolder);
        }

        /// <summary>Port 0 takes a free one (read back from Port); httpPort below 0 leaves the web calls out.</summary>
        public void Start(int port, int httpPort)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.BeginAcceptSocket(new AsyncCallback(Accept), null);

            if (httpPort >= 0)
            {
                if (httpPort == 0)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                    probe.Stop();
                }
                HttpPort = httpPort;
                http = new HttpListener();
                http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
                http.Start();
                http.BeginGetContext(new AsyncCallback(HttpRequest), null);
            }
        }

        public void Stop()
        {
            try { listener.Stop(); } catch { }
            try { if (http != null) http.Close(); } catch { }
        }

        private void Accept(IAsyncResult ar)
        {
            Socket s;
            try
            {
                s = listener.EndAcceptSocket(ar);
            }
            catch
            {
                return;
            }
            listener.BeginAcceptSocket(new AsyncCallback(Accept), null);
            new Session(this, s);
        }

        internal int NextOperatorConnectionId()
        {
            return Interlocked.Increment(ref operatorConnectionId);
        }

        /// <summary>The non-comment lines of a data file, dates filled in.</summary>
        internal List<string> ReadLines(string path)
        {
            List<string> lines = new List<string>();
            if (!File.Exists(path))
            {
                return lines;
            }
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#") || line.StartsWith("--"))
                {
                    continue;
                }
                lines.Add(FillDates(line));
            }
            return lines;
        }

        private static string FillDates(string line)
        {
            int start;
            while ((start = line.IndexOf("{today")) >= 0)
            {
                int end = line.IndexOf('}', start);
                string offset = line.Substring(start + 6, end - start - 6);
                int days = offset.Length == 0 ? 0 : int.Parse(offset);
                line = line.Substring(0, start) + DateTime.Today.AddDays(days).ToString("yyyy-MM-dd") + line.Substring(end + 1);
            }
            return line;
        }

        /// <summary>Company lines, then the command lines waiting in commands.txt (taken once).</summary>
        internal List<string> SqlLines()
        {
            List<string> lines = ReadLines(Path.Combine(DataFolder, "company.txt"));
            string commands = Path.Combine(StoreFolder, "commands.txt");
            if (File.Exists(commands))
            {
                lines.AddRange(ReadLines(commands));
                File.Move(commands, Path.Combine(StoreFolder, "commands." + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".sent"));
            }
            return lines;
        }

        /// <summary>The waiting update file (update/db.txt), or null.</summary>
        internal string UpdateFile()
        {
            string path = Path.Combine(Path.Combine(StoreFolder, "update"), "db.txt");
            return File.Exists(path) ? path : null;
        }

        internal string UploadFolder(string id)
        {
            string folder = Path.Combine(Path.Combine(StoreFolder, "uploads"), id == null ? "unknown" : id);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A salesman is known when company.txt holds his 170 line.</summary>
        internal bool KnowsSalesman(string id)
        {
            foreach (string line in ReadLines(Path.Combine(DataFolder, "company.txt")))
            {
                if (line.StartsWith("170;" + id + "^"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The customers of company.txt (code 40 lines) with their bill address (10) and its city
        /// name (20), in the columns the e-target service's GetCustomerListForFair answers with.
        /// </summary>
        public DataTable Customers()
        {
            DataTable customers = new DataTable("Customers");
            foreach (string column in new string[] { "MainID", "ExtCode", "SpeCode", "CyphCode", "Name", "Balance", "SalesmanID", "DefaultPaytermID",
                "Address1", "Address2", "District", "SubCity", "CityID", "City", "Phone1", "Phone2" })
            {
                customers.Columns.Add(column);
            }
            Dictionary<string, string[]> addresses = new Dictionary<string, string[]>();
            Dictionary<string, string> cities = new Dictionary<string, string>();
            foreach (string line in ReadLines(Path.Combine(DataFolder, "company.txt")))
            {
                string[] f = line.Substring(line.IndexOf(';') + 1).Split('^');
                if (line.StartsWith("20;"))
                {
                    cities[f[0]] = f[1];
                }
                else if (line.StartsWith("10;"))
                {
                    addresses[f[0]] = f;
                }
                else if (line.StartsWith("40;"))
                {
                    string[] a = addresses.ContainsKey(f[4]) ? addresses[f[4]] : new string[16];
                    string city = a[15] != null && cities.ContainsKey(a[15]) ? cities[a[15]] : "";
                    customers.Rows.Add(f[0], f[1], f[2], f[3], f[7], f[12], f[24], f[28], a[1], a[2], a[7], a[14], a[15], city, a[11], a[12]);
                }
            }
            return customers;
        }

        private void HttpRequest(IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = http.EndGetContext(ar);
            }
            catch
            {
                return;
            }
            http.BeginGetContext(new AsyncCallback(HttpRequest), null);
            string body = "";
            int status = 200;
            string page = ctx.Request.Url.AbsolutePath.TrimStart('/');
            if (page == "customerlist.do")
            {
                body = CustomerList(ctx.Request.QueryString["rpid"]);
            }
            else if (page == "instore.do")
            {
                string file = Path.Combine(Path.Combine(DataFolder, "instore"), Path.GetFileName(ctx.Request.QueryString["cid"] ?? "") + ".ins");
                body = File.Exists(file) ? File.ReadAllText(file, Encoding.UTF8) : "\n;";
            }
            else
            {
                status = 404;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>The main ids of the customers on a route (code 80 lines), '|' separated.</summary>
        private string CustomerList(string routeId)
        {
            List<string> ids = new List<string>();
            foreach (string line in ReadLines(Path.Combine(DataFolder, "company.txt")))
            {
                if (line.StartsWith("80;"))
                {
                    string[] f = line.Substring(3).Split('^');
                    if (f[0] == routeId && f[3] == "-1")
                    {
                        ids.Add(f[1]);
                    }
                }
            }
            return string.Join("|", ids.ToArray());
        }
    }

    /// <summary>One device connection, answered in lock-step.</summary>
    internal class Session
    {
        private enum St
        {
            Header, Idle, FileName, Uploading, UploadChunk, SqlReply, AfterSql, UpdateStart, UpdateChunk,
            WaitFileName, WaitExit, StockVersion, StockSalesman, StockTransactions, StockTransaction, StockReply
        }

        private const int updateChunk = 8192;

        private SyncServer server;
        private clsPacker packer;
        private St stage = St.Header;
        private string expect;
        private string id;
        private string version;
        private string uploadName;
        private MemoryStream upload;
        private List<string> lines;
        private int lineIndex;
        private byte[] update;
        private int updateOffset;
        private byte[] buf = new byte[64 * 1024];

        public Session(SyncServer server, Socket s)
        {
            this.server = server;
            packer = new clsPacker(s);
            packer.OnReceive = new clsPacker.SocketHandler(OnReceive);
            packer.SetupReceive(s);
            packer.SendString("established");
        }

        private void OnReceive(Socket s)
        {
            try
            {
                while (packer.PacketAvailable())
                {
                    if (stage == St.UploadChunk)
                    {
                        int size = packer.GetPacketCompressed(buf);
                        upload.Write(buf, 0, size);
                        stage = St.Uploading;
                        packer.SendString("send");
                        continue;
                    }
                    Handle(packer.GetString());
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("sync server: " + e.Message);
                packer.Disconnect();
            }
        }

        private void Handle(string str)
        {
            string lower = str.ToLower();
            switch (stage)
            {
                case St.Header:
                    if (lower == "stocktransfer")
                    {
                        stage = St.StockVersion;
                    }
                    else if (lower.StartsWith("time\r\n"))
                    {
                        stage = St.Idle;
                        Console.WriteLine("sync server: device " + id + " (version " + version + ") connected");
                    }
                    else if (expect == "version")
                    {
                        version = str;
                        expect = null;
                    }
                    else if (expect == "id")
                    {
                        id = str;
                        expect = "device";
                    }
                    else if (expect == "device")
                    {
                        expect = null;
                    }
                    else if (lower == "version" || lower == "id")
                    {
                        expect = lower;
                    }
                    break;
                case St.Idle:
                    if (lower == "file")
                    {
                        stage = St.FileName;
                    }
                    else if (lower == "sendsql")
                    {
                        lines = server.SqlLines();
                        lineIndex = 0;
                        packer.SendString(lines.Count.ToString());
                        SendNextLine();
                    }
                    break;
                case St.FileName:
                    uploadName = Path.GetFileName(str.Replace('\\', '/'));
                    upload = new MemoryStream();
                    stage = St.Uploading;
                    packer.SendString("send");
                    break;
                case St.Uploading:
                    if (lower == "chunk")
                    {
                        stage = St.UploadChunk;
                    }
                    else if (lower == "eof")
                    {
                        File.WriteAllBytes(Path.Combine(server.UploadFolder(id), uploadName), upload.ToArray());
                        stage = St.Idle;
                        packer.SendString("ok");
                    }
                    break;
                case St.SqlReply:
                    if (lower.StartsWith("-"))
                    {
                        File.AppendAllText(Path.Combine(server.UploadFolder(id), "sqlerrors.txt"), lines[lineIndex - 1] + "\n", Encoding.UTF8);
                    }
                    SendNextLine();
                    break;
                case St.AfterSql:
                    if (lower.StartsWith("vehiclemeter\r\n"))
                    {
                        File.WriteAllText(Path.Combine(server.UploadFolder(id), "vehiclemeter_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml"), str.Substring(14), Encoding.UTF8);
                    }
                    else if (lower == "update")
                    {
                        string path = server.UpdateFile();
                        update = path == null ? new byte[0] : File.ReadAllBytes(path);
                        if (path != null)
                        {
                            File.Move(path, path + "." + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".sent");
                        }
                        updateOffset = 0;
                        stage = St.UpdateStart;
                        packer.SendString(update.Length.ToString());
                    }
                    break;
                case St.UpdateStart:
                    if (lower == "send")
                    {
                        SendNextChunk();
                    }
                    break;
                case St.UpdateChunk:
                    if (lower == "send")
                    {
                        int size = Math.Min(updateChunk, update.Length - updateOffset);
                        byte[] chunk = new byte[size];
                        Array.Copy(update, updateOffset, chunk, 0, size);
                        updateOffset += size;
                        packer.SendPacketCompressed(chunk, size);
                        SendNextChunk();
                    }
                    break;
                case St.WaitFileName:
                    if (lower == "getfilename")
                    {
                        stage = St.WaitExit;
                        packer.SendString("db.txt");
                    }
                    break;
                case St.WaitExit:
                    if (lower == "exit")
                    {
                        packer.Disconnect();
                    }
                    break;
                case St.StockVersion:
                    version = str;
                    stage = St.StockSalesman;
                    break;
                case St.StockSalesman:
                    id = str;
                    if (!server.KnowsSalesman(id))
                    {
                        stage = St.WaitExit;
                        packer.SendString("nosalesman");
                        break;
                    }
                    stage = St.StockTransactions;
                    packer.SendString("operator^" + server.NextOperatorConnectionId() + "^1.0^1");
                    break;
                case St.StockTransactions:
                    if (lower == "transaction")
                    {
                        stage = St.StockTransaction;
                    }
                    else if (lower == "endoftransactions")
                    {
                        lines = server.ReadLines(Path.Combine(server.DataFolder, "stocktransfer.txt"));
                        lineIndex = 0;
                        stage = St.StockReply;
                        SendNextStockLine();
                    }
                    break;
                case St.StockTransaction:
                    File.AppendAllText(Path.Combine(server.UploadFolder(id), "vanstock.txt"), str + "\n", Encoding.UTF8);
                    stage = St.StockTransactions;
                    packer.SendString(str.Split('^')[0]);
                    break;
                case St.StockReply:
                    SendNextStockLine();
                    break;
            }
        }

        private void SendNextLine()
        {
            if (lineIndex < lines.Count)
            {
                stage = St.SqlReply;
                packer.SendString((lineIndex + 1).ToString());
                packer.SendString(lines[lineIndex++]);
                return;
            }
            stage = St.AfterSql;
            packer.SendString("endofsqllines");
        }

        private void SendNextChunk()
        {
            if (updateOffset < update.Length)
            {
                stage = St.UpdateChunk;
                packer.SendString("chunk");
                return;
            }
            stage = update.Length == 0 ? St.WaitExit : St.WaitFileName;
            packer.SendString("eof");
        }

        private void SendNextStockLine()
        {
            if (lineIndex < lines.Count)
            {
                packer.SendString(lines[lineIndex++]);
                return;
            }
            stage = St.WaitExit;
            packer.SendString("endofstock");
        }
    }
}
