/*
 * Runs the main window of a handheld sales client. It starts the program, prepares the local
 * database, takes the user through first-time setup and login, and then offers buttons and menus
 * for customers, documents, reports, messages and synchronisation. Synchronisation is a socket
 * conversation driven by the clsPacker callbacks OnConnect, OnReceive and OnDisconnect:
 * btnSynch_Click writes pending XML files and connects, and OnReceive then moves the stage field
 * through the st values to upload each file, apply the SQL lines the server returns, and download
 * a final file that UpdateDatabase applies or that is launched as updater.exe. Transfer progress
 * is kept in plain fields that any thread may set, and UI() copies them onto the controls on the
 * GUI thread. Timers drive automatic replication and periodic GPS sampling, and an FTP path
 * replaces the socket conversation when useFTP is set.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using bravaNia.Utils;
using bravaNia.SqlCommon;
using GPS;
namespace bravaNia.GUI
{
    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Set to true only at the end of a successful frmMain_Load, after login; frmMain_GotFocus
        /// does nothing until then, so no vehicle meter prompt appears during setup or login.
        /// </summary>
        public static bool initialized = false;
        private frmCustList custlistForm;
        private src.GUI.frmDocument orderListForm;
        private frmMessage messagingForm;
        private frmAbout aboutForm;
        private DB.clsDB DB;
        /// <summary>
        /// Default only; frmMain_Load and ConnectToHost replace it with Settings.serverPort parsed
        /// as an integer.
        /// </summary>
        public static int serverPort = 3333;
        /// <summary>
        /// Host tried first when no attempt-specific choice applies; the Server1 and Server2 menu
        /// items switch it between Settings.serverName and Settings.alternateServerName, and the
        /// welcome flow swaps it to the alternate host for one transfer when the user asks for it.
        /// </summary>
        public static string serverName = "";
        /// <summary>
        /// Folder of the running assembly, derived in the constructor; the toBeSend and instore
        /// folders, db.txt, updater.exe and every downloaded file live under it.
        /// </summary>
        public static string codePath="";
        /// <summary>
        /// Cleared by btnCustomers_Click before the customer list opens; if it is true when the
        /// list closes, a synchronisation starts and the list is reopened afterwards.
        /// </summary>
        public static bool ReplicateAfterVisit = false;
        /// <summary>
        /// Sent to the server right after the version keyword during the handshake in OnReceive.
        /// </summary>
        public static string Version = bravaNia.Utils.Settings.Version;
        /// <summary>
        /// Non-null only while a GPS receiver runs; tmrGPS_Tick has StartGPS create it on a worker
        /// thread, then terminates and clears it after a reading is saved or the timeout passes.
        /// </summary>
        public GPSReading gps;
        /// <summary>
        /// When true, Refresh_ reopens the customer list once the transfer message panel goes from
        /// visible to hidden, so a sync started after a visit ends back on the list.
        /// </summary>
        private bool returntocustometscreenaftersync = false;
        /// <summary>
        /// Logged-in salesman; its ID names database dumps and FTP folders and, when the database
        /// has no owner id, identifies the device to the server.
        /// </summary>
        public DTO.clsSalesMan salesMan;
        /// <summary>
        /// Selects the synchronous FTP path in btnSynch_Click instead of the socket conversation
        /// handled by OnReceive; read from Settings.useFTP in the constructor.
        /// </summary>
        public bool useFTP = false;
        private System.Windows.Forms.TextBox txtConnectMessage;
        /// <summary>
        /// FTP client built for each FTP synchronisation; uploadFile and checkUpdates use it after
        /// Login.
        /// </summary>
        private Utils.clsFTPClient Uploader;
        public System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Timer replicator;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Name of the GUID-based .gfn file written when a download ends; the waitingfilename step
        /// renames it to the name the server sends.
        /// </summary>
        private string OutFileName;
        private FancyButton btnCustomers;
        private FancyButton btnOrder;
        private FancyButton btnReport;
        private FancyButton btnMessage;
        private FancyButton btnSynch;
        private FancyButton btnHelp;
        private System.Windows.Forms.Timer tmrGPS;
        private System.Windows.Forms.Timer tmrNavigation;
        /// <summary>
        /// Stock transfer session created by miSendStock_Click; the disconnect handler reads its
        /// counters and EnableStockSync disconnects its packer.
        /// </summary>
        private Utils.StockTransfer StockT = null;
        /// <summary>
        /// Seconds left before another stock transfer may start: set to 20 when one starts, lowered
        /// once a second by WaitForNewSynch, and reset to 0 by EnableStockSync.
        /// </summary>
        private int StockSynchCountDown = 0;
        /// <summary>
        /// Becomes true once the stock transfer reports incoming data; while it is true, the
        /// countdown reaching zero does not end the session.
        /// </summary>
        private bool StockSynchConnectionContinue = false;
        private System.Windows.Forms.Timer SynchTmr;
        public System.Windows.Forms.ProgressBar progressTotal;
        private MainMenu mainMenu;
        private MenuItem miDevice;
        private MenuItem miDateTime;
        private MenuItem miPower;
        private MenuItem miScreen;
        private MenuItem miExit;
        private MenuItem menuItem3;
        private MenuItem miServer;
        private MenuItem miServer1;
        private MenuItem miServer2;
        private MenuItem miDebug;
        private MenuItem menuItem2;
        private MenuItem miVehicleMeter;
        private MenuItem miRoute;
        private Label lblSalesmanName;
        private MenuItem miCalc;
        private MenuItem miAbout;
        private MenuItem miHotSellSeparator;
        private MenuItem miSendStock;
        private MenuItem miDayOperations;
        /// <summary>
        /// Static value read by miChangeConnParameters_Click to choose the mode the connection
        /// parameters dialog opens in.
        /// </summary>
        public static string password = null;
        private MenuItem miDocNo;
        private MenuItem miInvoiceNo;
        private MenuItem miStockNo;
        private MenuItem miPaymentNo;
        private MenuItem miGetData;
        private MenuItem miFileExplorer;
        private MenuItem menuItem1;
        private MenuItem miInternetExplorer;
        private MenuItem miTestConnection;
        private MenuItem miChangeConnParameters;
        /// <summary>
        /// Assigned first in the constructor, so static code such as the openday handling in
        /// ExecuteSql can reach the running main form and its salesman.
        /// </summary>
        public static frmMain self;
        private MenuItem miLoadOrder;
        private IContainer components;

        /// <summary>
        /// True from the moment btnSynch_Click starts a transfer until a disconnect, cancel,
        /// failure or UpdateDatabase ends it; further sync requests and replicator_Tick back off
        /// while it is set, and Refresh_ keeps the replication timer off meanwhile.
        /// </summary>
        private bool replicating = false;
        /// <summary>
        /// Progress value at the last UI() call; together with lastUITime it throttles redraws
        /// while SQL lines are applied, so the panel is redrawn only after ten more lines or after
        /// a second.
        /// </summary>
        private int lastUIProgress = 0;
        private DateTime lastUITime = DateTime.Now;

        /// <summary>
        /// Raised whenever a transfer or an exit finishes; frmMain_Load spins on it with DoEvents
        /// during first-time setup, so every path that ends a setup-time sync sets it.
        /// </summary>
        private bool TransferComplete = false;
        /// <summary>
        /// Set just before the client sends exit after a download, so the disconnect that follows
        /// neither resets the panel nor shows connection errors while UpdateDatabase runs;
        /// UpdateDatabase clears it.
        /// </summary>
        private bool DisableDisconnectUI = false;

        /// <summary>
        /// Stages of the socket conversation, stored as an int in stage. Normal order: connecting,
        /// established, then sending and waitok for each uploaded file, then waitinglinecount, and
        /// receivingsqlid with receivingsqltext for each SQL line, then waitingfilesize, receiving
        /// and waitingchunk for the download, and finally waitingfilename.
        /// </summary>
        private enum st : int
        {
            connecting = 0,
            established = 1,
            sending = 2,
            receiving = 3,
            waitingchunk = 4,
            waitok = 5,
            waitingfilesize = 6,
            waitinglinecount = 7,
            receivingsqlid = 8,
            receivingsqltext = 9,
            waitingfilename = 10
        }

        /// <summary>
        /// Tracks whether the main window is in front; replicator_Tick only synchronises while it
        /// is, so automatic replication never starts behind an open dialog.
        /// </summary>
        private bool FormActive = false;
        /// <summary>
        /// Passed to frmLogin as its limit on login attempts.
        /// </summary>
        private int maxLoginTryCount = 3;
        /// <summary>
        /// True when Settings.ReplicationDelay is non-zero; Refresh_ and the transfer endings
        /// re-enable the replicator timer only in that case.
        /// </summary>
        private bool AutomaticReplication = false;
        /// <summary>
        /// FTP user name; the constructor replaces this default with Settings.serverUserName.
        /// </summary>
        private string serverUserName = "4444";

        /// <summary>
        /// Result of a connection attempt. ConnectToHost converts its boolean connect result
        /// straight to this type, so true becomes Connected (1) and false becomes Nothing (0).
        /// </summary>
        public enum ConnectionState : int
        {
            Nothing = 0,
            Connected = 1,
            Disconnected = 2,
            NoInternetConnection = 3,
            FailedToConnect = 4
        }
        /// <summary>
        /// State of the latest connection attempt; OnDisconnect retries against the other server
        /// only when this is Connected.
        /// </summary>
        private ConnectionState recentconnectionstate;
        /// <summary>
        /// Counts tries in a cycle of two: btnSynch_Click turns 0 into 1, 1 into 2 and 2 back into
        /// 1. ConnectToHost uses the checked server on attempt 1 and the other one on attempt 2,
        /// and OnDisconnect resets the count to 0 when a cycle ends.
        /// </summary>
        private int ConnectionAttempt = 0;
        private MenuItem miBackOrderNo;
        private MenuItem miSetPrinter;
        /// <summary>
        /// Set only when the sync button itself was pressed; btncancel_Click then warns that the
        /// transfer is incomplete and clears it.
        /// </summary>
        private bool isSyncButtonClicked = false;
        /// <summary>
        /// Re-entry guard for frmMain_GotFocus, since closing the vehicle dialog it opens can
        /// activate the main form again.
        /// </summary>
        private bool invehicle = false;

        /// <summary>
        /// State that UI() copies onto the controls; socket and worker callbacks write these
        /// fields, and only Refresh_ touches the controls themselves.
        /// </summary>
        private bool progressVisible = false;
        private bool progressTotalVisible = false;
        private int progressValue = 0;
        private int progressTotalValue = 0;
        private bool MessageVisible = false;
        private string MessageText = "";
        /// <summary>
        /// Numeric command codes read by ExecuteSql: a line whose code is a key here keeps the
        /// command made with CreateCommand(true), any other numeric code disposes it and gets one
        /// from CreateCommand(false). Filled in the constructor.
        /// </summary>
        private Hashtable transactionRequireList = new Hashtable();
        /// <summary>
        /// Last filter choices of the document list; btnOrder_Click passes them in and stores the
        /// user's new choices when the list closes.
        /// </summary>
        public int cbDocumentIndex = 1;
        public int cbDocumentTypeIndex = 1;

        /// <summary>
        /// Builds the form, picks the logo for in-store-only or sales builds, configures automatic
        /// replication and codePath, and fills transactionRequireList.
        /// </summary>
        public frmMain()
        {
            frmMain.self = this;
            this.BackColor = Common.BackColor;
            // Adds WorkerThreadHandler to the AppDomain event; Main has already added its own
            // handler, so an exception no thread catches reaches both.
            SetUncaughtExceptionEventHandler();
            InitializeComponent();
            this.InitializeMyComponent();


            this.Text += Settings.Version;
            if (Settings.InstoreOnly)
            {
                System.Drawing.Image i = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.mt_logo_store.png"));
                this.pictureBox1.Image = i;
            }
            else
            {
                System.Drawing.Image i = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.mt_logo_sales.png"));
                this.pictureBox1.Image = i;
            }
            try
            {

                serverUserName = Utils.Settings.serverUserName;
                useFTP = Utils.Settings.useFTP;

                // ReplicationDelay is in seconds: "60" gives a 60000 ms interval, "0" turns
                // automatic replication off. A non-numeric value throws here, the outer catch
                // skips the rest of this block, and codePath stays empty.
                int interval = int.Parse(Utils.Settings.ReplicationDelay) * 1000;
                if (interval == 0)
                {
                    this.AutomaticReplication = false;
                }
                else
                {
                    this.AutomaticReplication = true;
                    this.replicator.Interval = interval;
                }

                this.replicator.Enabled = AutomaticReplication;

                codePath = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                try
                {
                    codePath = codePath.Substring(0, codePath.LastIndexOf("/"));
                }
                catch
                {
                }
                try
                {
                    codePath = codePath.Substring(0, codePath.LastIndexOf("\\"));
                }
                catch
                {
                }
                if (codePath.ToLower().StartsWith("file:"))
                {
                    codePath = codePath.Remove(0, 7);
                }
            }
            catch
            {
            }
            // Only the keys are read, by the Contains check in ExecuteSql: a line starting "110;"
            // finds its code here and keeps its CreateCommand(true) command, while an unlisted
            // code gets a CreateCommand(false) command instead.
            transactionRequireList.Clear();
            transactionRequireList.Add(80, "DBCustomerOnRoute");
            transactionRequireList.Add(40, "DBCustomer");
            transactionRequireList.Add(60, "DBCustomerGroupProduct");
            transactionRequireList.Add(70, "DBCustomerCustomerGroup");
            transactionRequireList.Add(110, "DBPriceList");
            transactionRequireList.Add(120, "DBProduct");
            transactionRequireList.Add(210, "DBVat");
            transactionRequireList.Add(160, "DBSalesmanRouteCalendar");
            transactionRequireList.Add(650, "DBInvoiceList");
            transactionRequireList.Add(1370, "DBAllocationSalesman");
            transactionRequireList.Add(1380, "DBAllocationCustomer");
            transactionRequireList.Add(1620, "DBCustomerContact");
            transactionRequireList.Add(1650, "DBInstoreTaskResult");

        }

        /// <summary>
        /// Hooks WorkerThreadHandler to the AppDomain, so exceptions escaping any thread, including
        /// the database loader and GPS starter threads, are written through SaveError.
        /// </summary>
        private void SetUncaughtExceptionEventHandler()
        {
            System.AppDomain.CurrentDomain.UnhandledException +=
            new UnhandledExceptionEventHandler(
                        WorkerThreadHandler);
        }

        /// <summary>
        /// ThreadAbortException is not recorded; every other exception is saved with its full text
        /// under a fixed prefix.
        /// </summary>
        public void WorkerThreadHandler(object sender, UnhandledExceptionEventArgs args)
        {
            if (!(args.ExceptionObject is ThreadAbortException))
            {
                Exception ex = args.ExceptionObject as Exception;
                bravaNia.Utils.clsXmlGenerator.SaveError("Comm Unhandled Exception\r\n" + ex.ToString());
            }
        }
        /// <summary>
        /// Builds the stacked menu buttons, localises the menu texts and wires keyboard handling.
        /// The scale factor is 2 when the form's DPI width is 192 and 1 otherwise, and it
        /// multiplies every position and size.
        /// </summary>
        private void InitializeMyComponent()
        {
            SizeF res = base.CurrentAutoScaleDimensions;
            SizeF xlate = (res.Width == 192) ? new SizeF(2, 2) : new SizeF(1, 1);
            // Start height is 40 for in-store-only builds and 5 for sales builds; at 96 DPI the
            // sales layout places five buttons at y = 5, 40, 75, 110 and 145, and the in-store
            // layout three at 40, 75 and 110.
            int top = 40 * (int)xlate.Height;
            if (!Settings.InstoreOnly)
            {
                top = 5 * (int)xlate.Height;
            }
            // The data download item is kept for directors only; frmMain_Load may remove it again
            // when Settings.HasInstore is false, which is why it checks Contains there.
            if (!Settings.IsDirector)
            {
                miDevice.MenuItems.Remove(miGetData);
            }

            this.btnCustomers = new FancyButton();
            this.btnCustomers.Location = new System.Drawing.Point(12 * (int)xlate.Width, top * (int)xlate.Height);
            this.btnCustomers.Size = new System.Drawing.Size(183 * (int)xlate.Width, 35 * (int)xlate.Height);
            this.btnCustomers.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.musteriler.gif"));
            this.btnCustomers.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.musteriler2.gif"));
            this.btnCustomers.Click += new System.EventHandler(this.btnCustomers_Click);
            this.panel1.Controls.Add(this.btnCustomers);
            // Each button is 35 units tall, so advancing top by 35 stacks them without gaps, and
            // buttons left out of in-store-only builds leave no holes.
            top += 35;
            if (!Settings.InstoreOnly)
            {
                this.btnOrder = new FancyButton();
                this.btnOrder.Location = new System.Drawing.Point(12 * (int)xlate.Width, top * (int)xlate.Height);
                this.btnOrder.Size = new System.Drawing.Size(183 * (int)xlate.Width, 35 * (int)xlate.Height);
                this.btnOrder.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.kayitli.gif"));
                this.btnOrder.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.kayitli2.gif"));
                this.btnOrder.Click += new System.EventHandler(this.btnOrder_Click);
                this.panel1.Controls.Add(this.btnOrder);
                top += 35;
                this.btnReport = new FancyButton();
                this.btnReport.Location = new System.Drawing.Point(12 * (int)xlate.Width, top * (int)xlate.Height);
                this.btnReport.Size = new System.Drawing.Size(183 * (int)xlate.Width, 35 * (int)xlate.Height);
                this.btnReport.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.raporlar.gif"));
                this.btnReport.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.raporlar2.gif"));
                this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
                this.panel1.Controls.Add(this.btnReport);
                top += 35;
            }
            this.btnMessage = new FancyButton();
            this.btnMessage.Location = new System.Drawing.Point(12 * (int)xlate.Width, top * (int)xlate.Height);
            this.btnMessage.Size = new System.Drawing.Size(183 * (int)xlate.Width, 35 * (int)xlate.Height);
            this.btnMessage.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.mesajlasma.gif"));
            this.btnMessage.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.mesajlasma2.gif"));
            this.btnMessage.Click += new System.EventHandler(this.btnMessage_Click);
            this.panel1.Controls.Add(this.btnMessage);
            top += 35;
            this.btnSynch = new FancyButton();
            this.btnSynch.Location = new System.Drawing.Point(12 * (int)xlate.Width, top * (int)xlate.Height);
            this.btnSynch.Size = new System.Drawing.Size(183 * (int)xlate.Width, 35 * (int)xlate.Height);
            this.btnSynch.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.merkez.gif"));
            this.btnSynch.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.merkez2.gif"));
            this.btnSynch.Click += new System.EventHandler(this.btnSynch_Click);
            this.panel1.Controls.Add(this.btnSynch);
            top += 35;
            // The help button has a fixed corner position outside the stack and is added to the
            // form itself rather than to panel1.
            this.btnHelp = new FancyButton();
            this.btnHelp.Location = new System.Drawing.Point(218 * (int)xlate.Width, 272 * (int)xlate.Height);
            this.btnHelp.Size = new System.Drawing.Size(20 * (int)xlate.Width, 20 * (int)xlate.Height);
            this.btnHelp.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.help.gif"));
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            this.Controls.Add(this.btnHelp);

            // The designer texts are Turkish defaults; these replace them with strings from the
            // resource texts that Main loads for Settings.Language before the form is created.
            miAbout.Text = Resource.Get("frmMain.about");
            miCalc.Text = Resource.Get("frmMain.calculator");
            miChangeConnParameters.Text = Resource.Get("frmMain.connparams");
            miDateTime.Text = Resource.Get("frmMain.datetime");
            miDayOperations.Text = Resource.Get("frmMain.dayoperations");
            miDevice.Text = Resource.Get("frmMain.device");
            miDocNo.Text = Resource.Get("frmMain.docno");
            miExit.Text = Resource.Get("general.menu.exit");
            miFileExplorer.Text = Resource.Get("frmMain.fileexplorer");
            miGetData.Text = Resource.Get("frmMain.getdata");
            miInternetExplorer.Text = Resource.Get("frmMain.internetexplorer");
            miInvoiceNo.Text = Resource.Get("frmMain.invoiceno");
            miPaymentNo.Text = Resource.Get("frmMain.paymentno");
            miPower.Text = Resource.Get("frmMain.power");
            miRoute.Text = Resource.Get("frmMain.route");
            miScreen.Text = Resource.Get("frmMain.screen");
            miSendStock.Text = Resource.Get("frmMain.sendstock");
            miServer.Text = Resource.Get("frmMain.server");
            miStockNo.Text = Resource.Get("frmMain.stockno");
            miTestConnection.Text = Resource.Get("frmMain.testconnection");
            miVehicleMeter.Text = Resource.Get("frmMain.vehiclemeter");
            miLoadOrder.Text = Resource.Get("frmMain.LoadOrder");

            Common.MakeCECompatible(this);
            Common.SetupForm(this);
            Common.Squeeze(this);

            // KeyPreview lets the form receive key presses before the focused control, so
            // Common.keyboardNavigator sees every key first.
            base.KeyPreview = true;
            base.KeyDown += new KeyEventHandler(bravaNia.Utils.Common.keyboardNavigator);
        }

        /// <summary>
        /// Disposes the designer components; the log line is written after base disposal whether
        /// the call came from Dispose or from finalisation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            Common.Log("frmMain disposed");
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtConnectMessage = new System.Windows.Forms.TextBox();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.progressTotal = new System.Windows.Forms.ProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.replicator = new System.Windows.Forms.Timer();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tmrGPS = new System.Windows.Forms.Timer();
            this.tmrNavigation = new System.Windows.Forms.Timer();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miDevice = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.miFileExplorer = new System.Windows.Forms.MenuItem();
            this.miInternetExplorer = new System.Windows.Forms.MenuItem();
            this.miCalc = new System.Windows.Forms.MenuItem();
            this.miDateTime = new System.Windows.Forms.MenuItem();
            this.miScreen = new System.Windows.Forms.MenuItem();
            this.miPower = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.miLoadOrder = new System.Windows.Forms.MenuItem();
            this.miVehicleMeter = new System.Windows.Forms.MenuItem();
            this.miRoute = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.miServer = new System.Windows.Forms.MenuItem();
            this.miServer1 = new System.Windows.Forms.MenuItem();
            this.miServer2 = new System.Windows.Forms.MenuItem();
            this.miTestConnection = new System.Windows.Forms.MenuItem();
            this.miChangeConnParameters = new System.Windows.Forms.MenuItem();
            this.miSetPrinter = new System.Windows.Forms.MenuItem();
            this.miAbout = new System.Windows.Forms.MenuItem();
            this.miDebug = new System.Windows.Forms.MenuItem();
            this.miHotSellSeparator = new System.Windows.Forms.MenuItem();
            this.miGetData = new System.Windows.Forms.MenuItem();
            this.miSendStock = new System.Windows.Forms.MenuItem();
            this.miDayOperations = new System.Windows.Forms.MenuItem();
            this.miDocNo = new System.Windows.Forms.MenuItem();
            this.miInvoiceNo = new System.Windows.Forms.MenuItem();
            this.miStockNo = new System.Windows.Forms.MenuItem();
            this.miPaymentNo = new System.Windows.Forms.MenuItem();
            this.miBackOrderNo = new System.Windows.Forms.MenuItem();
            this.miExit = new System.Windows.Forms.MenuItem();
            this.lblSalesmanName = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(16, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(208, 205);
            // 
            // txtConnectMessage
            // 
            this.txtConnectMessage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(202)))), ((int)(((byte)(148)))));
            this.txtConnectMessage.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold);
            this.txtConnectMessage.ForeColor = System.Drawing.Color.Black;
            this.txtConnectMessage.Location = new System.Drawing.Point(8, 8);
            this.txtConnectMessage.Multiline = true;
            this.txtConnectMessage.Name = "txtConnectMessage";
            this.txtConnectMessage.Size = new System.Drawing.Size(192, 104);
            this.txtConnectMessage.TabIndex = 3;
            this.txtConnectMessage.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtConnectMessage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtConnectMessage_KeyDown);
            this.txtConnectMessage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtConnectMessage_KeyPress);
            // 
            // progress
            // 
            this.progress.Location = new System.Drawing.Point(24, 122);
            this.progress.Maximum = 15000;
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(160, 16);
            this.progress.Visible = false;
            // 
            // progressTotal
            // 
            this.progressTotal.Location = new System.Drawing.Point(24, 146);
            this.progressTotal.Maximum = 50000;
            this.progressTotal.Name = "progressTotal";
            this.progressTotal.Size = new System.Drawing.Size(160, 16);
            this.progressTotal.Visible = false;
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.progressTotal);
            this.panel2.Controls.Add(this.progress);
            this.panel2.Controls.Add(this.txtConnectMessage);
            this.panel2.Location = new System.Drawing.Point(16, 56);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(208, 214);
            this.panel2.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(64, 186);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "İPTAL";
            this.btnCancel.Click += new System.EventHandler(this.btncancel_Click);
            // 
            // replicator
            // 
            this.replicator.Interval = 60000;
            this.replicator.Tick += new System.EventHandler(this.replicator_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // tmrGPS
            // 
            this.tmrGPS.Enabled = true;
            this.tmrGPS.Interval = 5000;
            this.tmrGPS.Tick += new System.EventHandler(this.tmrGPS_Tick);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miDevice);
            this.mainMenu.MenuItems.Add(this.miExit);
            // 
            // miDevice
            // 
            this.miDevice.MenuItems.Add(this.menuItem1);
            this.miDevice.MenuItems.Add(this.menuItem2);
            this.miDevice.MenuItems.Add(this.miLoadOrder);
            this.miDevice.MenuItems.Add(this.miVehicleMeter);
            this.miDevice.MenuItems.Add(this.miRoute);
            this.miDevice.MenuItems.Add(this.menuItem3);
            this.miDevice.MenuItems.Add(this.miServer);
            this.miDevice.MenuItems.Add(this.miSetPrinter);
            this.miDevice.MenuItems.Add(this.miAbout);
            this.miDevice.MenuItems.Add(this.miDebug);
            this.miDevice.MenuItems.Add(this.miHotSellSeparator);
            this.miDevice.MenuItems.Add(this.miGetData);
            this.miDevice.MenuItems.Add(this.miSendStock);
            this.miDevice.MenuItems.Add(this.miDayOperations);
            this.miDevice.MenuItems.Add(this.miDocNo);
            this.miDevice.Text = "Cihaz";
            // 
            // menuItem1
            // 
            this.menuItem1.MenuItems.Add(this.miFileExplorer);
            this.menuItem1.MenuItems.Add(this.miInternetExplorer);
            this.menuItem1.MenuItems.Add(this.miCalc);
            this.menuItem1.MenuItems.Add(this.miDateTime);
            this.menuItem1.MenuItems.Add(this.miScreen);
            this.menuItem1.MenuItems.Add(this.miPower);
            this.menuItem1.Text = "Programlar";
            // 
            // miFileExplorer
            // 
            this.miFileExplorer.Text = "Dosya Gezgini";
            this.miFileExplorer.Click += new System.EventHandler(this.miFileExplorer_Click);
            // 
            // miInternetExplorer
            // 
            this.miInternetExplorer.Text = "Internet Gezgini";
            this.miInternetExplorer.Click += new System.EventHandler(this.miInternetExplorer_Click);
            // 
            // miCalc
            // 
            this.miCalc.Text = "Hesap Makinası";
            this.miCalc.Click += new System.EventHandler(this.miCalc_Click);
            // 
            // miDateTime
            // 
            this.miDateTime.Text = "Saat ve Tarih";
            this.miDateTime.Click += new System.EventHandler(this.miDateTime_Click);
            // 
            // miScreen
            // 
            this.miScreen.Text = "Ekran Ayarları";
            this.miScreen.Click += new System.EventHandler(this.miScreen_Click);
            // 
            // miPower
            // 
            this.miPower.Text = "Pil Durumu";
            this.miPower.Click += new System.EventHandler(this.miPower_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // miLoadOrder
            // 
            this.miLoadOrder.Text = "Yükleme Emri";
            this.miLoadOrder.Click += new System.EventHandler(this.miLoadOrder_Click);
            // 
            // miVehicleMeter
            // 
            this.miVehicleMeter.Text = "Kilometre Girişi";
            this.miVehicleMeter.Click += new System.EventHandler(this.miVehicleMeter_Click);
            // 
            // miRoute
            // 
            this.miRoute.Text = "Rotayı Gönder";
            this.miRoute.Click += new System.EventHandler(this.miRoute_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // miServer
            // 
            this.miServer.MenuItems.Add(this.miServer1);
            this.miServer.MenuItems.Add(this.miServer2);
            this.miServer.MenuItems.Add(this.miTestConnection);
            this.miServer.MenuItems.Add(this.miChangeConnParameters);
            this.miServer.Text = "Sunucu";
            // 
            // miServer1
            // 
            this.miServer1.Checked = true;
            this.miServer1.Text = "Server1";
            this.miServer1.Click += new System.EventHandler(this.miServer1_Click);
            // 
            // miServer2
            // 
            this.miServer2.Text = "Server2";
            this.miServer2.Click += new System.EventHandler(this.miServer2_Click);
            // 
            // miTestConnection
            // 
            this.miTestConnection.Text = "Bağlantı Test";
            this.miTestConnection.Click += new System.EventHandler(this.miTestConnection_Click);
            // 
            // miChangeConnParameters
            // 
            this.miChangeConnParameters.Text = "Parametre Değiştir";
            this.miChangeConnParameters.Click += new System.EventHandler(this.miChangeConnParameters_Click);
            // 
            // miSetPrinter
            // 
            this.miSetPrinter.Text = "Yazıcı Tanımla";
            this.miSetPrinter.Click += new System.EventHandler(this.miSetPrinter_Click);
            // 
            // miAbout
            // 
            this.miAbout.Text = "Hakkında";
            this.miAbout.Click += new System.EventHandler(this.miAbout_Click);
            // 
            // miDebug
            // 
            this.miDebug.Text = "Debug";
            this.miDebug.Click += new System.EventHandler(this.miDebug_Click);
            // 
            // miHotSellSeparator
            // 
            this.miHotSellSeparator.Text = "-";
            // 
            // miGetData
            // 
            this.miGetData.Text = "Bilgi Al";
            this.miGetData.Click += new System.EventHandler(this.miGetData_Click);
            // 
            // miSendStock
            // 
            this.miSendStock.Text = "Stok Eşleme";
            this.miSendStock.Click += new System.EventHandler(this.miSendStock_Click);
            // 
            // miDayOperations
            // 
            this.miDayOperations.Text = "Günlük İşlemler";
            this.miDayOperations.Click += new System.EventHandler(this.miDayOperations_Click);
            // 
            // miDocNo
            // 
            this.miDocNo.MenuItems.Add(this.miInvoiceNo);
            this.miDocNo.MenuItems.Add(this.miStockNo);
            this.miDocNo.MenuItems.Add(this.miPaymentNo);
            this.miDocNo.MenuItems.Add(this.miBackOrderNo);
            this.miDocNo.Text = "Belge Numarası";
            // 
            // miInvoiceNo
            // 
            this.miInvoiceNo.Text = "Fatura Belge Numarası";
            this.miInvoiceNo.Click += new System.EventHandler(this.miInvoiceNo_Click);
            // 
            // miStockNo
            // 
            this.miStockNo.Text = "Irsaliye Belge Numarası";
            this.miStockNo.Click += new System.EventHandler(this.miStockNo_Click);
            // 
            // miPaymentNo
            // 
            this.miPaymentNo.Text = "Tahsilat Belge Numarası";
            this.miPaymentNo.Click += new System.EventHandler(this.miPaymentNo_Click);
            // 
            // miBackOrderNo
            // 
            this.miBackOrderNo.Text = "İade Giriş Belge Numarası";
            this.miBackOrderNo.Click += new System.EventHandler(this.miBackOrderNo_Click);
            // 
            // miExit
            // 
            this.miExit.Text = "Çıkış";
            this.miExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // lblSalesmanName
            // 
            this.lblSalesmanName.BackColor = System.Drawing.SystemColors.Info;
            this.lblSalesmanName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblSalesmanName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblSalesmanName.Location = new System.Drawing.Point(0, 251);
            this.lblSalesmanName.Name = "lblSalesmanName";
            this.lblSalesmanName.Size = new System.Drawing.Size(240, 17);
            this.lblSalesmanName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lblSalesmanName);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.Text = "Focus MT ";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Closed += new System.EventHandler(this.frmMain_Closed);
            this.Activated += new System.EventHandler(this.frmMain_Activated_1);
            // The form itself never takes the focus from its buttons on the desktop; it is activated.
            this.Activated += new System.EventHandler(this.frmMain_GotFocus);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // Main adds a static handler that shows a notice and logs, guards against a second
            // instance on Windows CE, loads the texts once and runs the form; on Pocket PC a run
            // that throws is restarted, at most three runs in all.
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            IntPtr mutex = IntPtr.Zero;
            long lastError = 0;
            try
            {
                string appname;
                if (Common.Platform == Platform.WindowsCE)
                {
                    appname = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                    // The last Win32 error after CreateMutex is kept; if it equals 183 the form is
                    // never run, and the mutex is still released in finally. Other platforms leave
                    // lastError at 0, so the form always runs there.
                    mutex = Windows.CreateMutex(IntPtr.Zero, true, appname);
                    lastError = Marshal.GetLastWin32Error();
                }

                int trycount = 0;
                bool tryagain;

                do
                {
                    tryagain = false;
                    try
                    {
                        // Texts are loaded only on the first pass; restarts reuse them.
                        if (trycount == 0)
                        {
                            Resource.LoadTexts("bravaNia", "text.resources.txt", Settings.Language);
                        }
                        if (lastError != 183)
                            Application.Run(new frmMain());
                    }
                    catch (System.Exception exa)
                    {
                        bravaNia.Utils.clsXmlGenerator.SaveError(exa.ToString());
                        tryagain = true;
                        trycount++;

                        // Only Pocket PC builds retry; elsewhere the loop ends after the first
                        // failure. Before a retry the start menu is enabled again, since a failed
                        // run may have left it disabled through Settings.DisableExit.
                        if (!Settings.PocketPC)
                        {
                            break;
                        }
                        Utils.Windows.EnableStartMenu();
                    }
                } while (tryagain && trycount < 3);
            }
            finally
            {
                // Released only when a handle was obtained; non-CE platforms never create one.
                if (mutex != IntPtr.Zero)
                {
                    Windows.ReleaseMutex(mutex);
                }
            }
        }

        /// <summary>
        /// Process-wide last resort: for any exception that no thread caught, shows a localised
        /// notice and logs the event arguments.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show(Resource.Get("UnhandledError"));
            Utils.Common.Log(e.ToString());
        }

        /// <summary>
        /// Runs on the thread started in frmMain_Load while the about form is shown modally. It
        /// polls every 200 ms until that form exists and reports initialized, builds the database
        /// structure, then closes the form through Invoke because the form belongs to the GUI
        /// thread; that close ends the ShowDialog call in frmMain_Load.
        /// </summary>
        private void dBLoader()
        {
            while (aboutForm == null || !aboutForm.initialized)
            {
                Thread.Sleep(200);
            }

            DB.CreateDbStructure();
            aboutForm.Invoke(new MethodInvoker(aboutForm.Close));
        }

        /// <summary>
        /// Second half of self-updating. Running as updater.exe, it deletes the main executable
        /// (Focus.exe on Pocket PC, Focus32.exe otherwise), retrying with no delay or limit until
        /// the file is gone, copies itself over it, launches the copy and returns true so
        /// frmMain_Load stops. Running as the main program, it only deletes a leftover updater.exe.
        /// Any failure returns false.
        /// </summary>
        private bool SelfUpdate()
        {
            string orgfile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            // Both the folder and the full path lose a leading "file:" plus one backslash, six
            // characters, so they can be used with System.IO.
            if (orgfile.ToLower().StartsWith("file:\\"))
            {
                orgfile = orgfile.Remove(0, 6);
            }

            string runfrom = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
            if (runfrom.ToLower().StartsWith("file:\\"))
            {
                runfrom = runfrom.Remove(0, 6);
            }

            string destfullname = "\\Focus32.exe";
            if (Settings.PocketPC)
            {
                destfullname = "\\Focus.exe";
            }

            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(runfrom);
                if (fi.Name.ToLower() == "updater.exe")
                {
                    while (System.IO.File.Exists(orgfile + destfullname))
                    {
                        try
                        {
                            System.IO.File.Delete(orgfile + destfullname);
                        }
                        catch
                        {
                        }
                    }
                    System.IO.File.Copy(runfrom, orgfile + destfullname, true);
                    // ShellExec's result only decides whether this process closes; true is
                    // returned either way so frmMain_Load does not carry on as the updater.
                    if (Shell.ShellExec(orgfile + destfullname, orgfile))
                    {
                        this.Close();
                    }
                    return true;
                }
                else
                {
                    // Running as the main program: remove the updater left by a previous update; a
                    // file that cannot be deleted yet is left for a later start.
                    if (System.IO.File.Exists(orgfile + "\\updater.exe"))
                    {
                        try
                        {
                            System.IO.File.Delete(orgfile + "\\updater.exe");
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Runs the whole start-up sequence in order: database fix-ups, registry and shortcut
        /// changes, self-update, database preparation behind the about screen, first-time setup
        /// until a salesman exists, login, and menu pruning by settings. Failures in the early
        /// fix-ups are swallowed so start-up continues.
        /// </summary>
        private void frmMain_Load(object sender, System.EventArgs e)
        {
            SqlCommonConnection sqlConnection = new SqlCommonConnection(Settings.ConnectionString);
            SqlCommonCommand sqlCommand = sqlConnection.CreateCommand();
            try
            {
                    sqlConnection.Open();
            }
            catch
            {
            }
            try
            {
                // DocumentEndNo null ise
                sqlCommand.CommandText = "UPDATE tblDocumentSettings SET DocumentEndNo=CurrentDocumentNo+100 WHERE DocumentEndNo IS NULL OR DocumentEndNo=''";
                // Gives each document series without an end number a range of 100 past its current
                // number, e.g. current number 250 gets end number 350.
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch
            {
            }

            // Settings
            try
            {
                // A second connection writes the application info rows: row 2 receives the
                // assembly version and row 1 the value 1.
                sqlConnection = new bravaNia.SqlCommon.SqlCommonConnection(Settings.ConnectionString);
                sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = "UPDATE tblApplicationInfo SET VALUE='" +System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + "' WHERE ID=2";
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
                sqlCommand = sqlConnection.CreateCommand();
                sqlCommand.CommandText = "UPDATE tblApplicationInfo SET VALUE='1' WHERE ID=1";
                sqlCommand.ExecuteNonQuery();
                sqlCommand.Dispose();
            }
            catch
            {
            }

            try
            {                
                // Fixed registry values are written under LocalMachine on every start; a missing
                // key or a refused write is ignored.
                using (var loc = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey("Security\\Policies\\Policies", true))
                {
                    loc.SetValue("0000101a", 1, OpenNETCF.Win32.RegistryValueKind.DWord);
                }
                using (var loc = OpenNETCF.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Clock", true))
                {
                    loc.SetValue("AppState", 48);
                }
            }
            catch
            {
            }


            serverName = Utils.Settings.serverName;
            serverPort = Int32.Parse(Utils.Settings.serverPort);
            // Outside debug builds the Debug item is removed from the device menu.
            if (!Utils.Common.isDebugBuild())
            {
                miDevice.MenuItems.Remove(miDebug);
                if (miDevice.MenuItems.Contains(miDateTime)) miDevice.MenuItems.Remove(miDateTime);
            }

            // DeleteShortcuts strips other programs' launchers when the setting asks for it;
            // CreateProgramShortcuts then writes this program's own shortcut files.
            if (Utils.Settings.DeleteShortcuts)
            {
                DeleteShortcuts();
            }
            CreateProgramShortcuts();

            // As updater.exe, SelfUpdate has already replaced and launched the main program, so
            // Load stops before touching the database or showing any dialog.
            if (SelfUpdate())
            {
                return;
            }

            // Locks the device shell; btnExit_Click and Main's retry path enable it again.
            if (Utils.Settings.DisableExit)
            {
                Utils.Windows.DisableStartMenu();
            }
            if (Utils.Settings.DisableTodayScreen)
            {
                Utils.Windows.DisableTodayScreen();
            }


            // The transfer panel covers the button panel and its Visible flag decides which one
            // the user sees. Activated and Deactivate are hooked only here, so FormActive, and
            // with it automatic replication, starts tracking after setup begins.
            panel2.BringToFront();
            this.Activated += new System.EventHandler(this.frmMain_Activated);
            this.Deactivate += new System.EventHandler(this.frmMain_Deactivate);

            DB = new DB.clsDB();

            // The about form doubles as a splash screen: ShowDialog blocks here until dBLoader
            // finishes CreateDbStructure on its thread and closes it.
            aboutForm = new frmAbout(DB);
            Common.Squeeze(aboutForm);
            ThreadStart ths = new ThreadStart(dBLoader);
            Thread t = new Thread(ths);
            t.Start();

            Common.ShowDialog(aboutForm);
            aboutForm.Dispose();
            aboutForm = null;

            frmWelcome welcomeForm = new frmWelcome(DB);
            try
            {
                // First-time setup loops until the local database holds a salesman. Each pass
                // shows the welcome form; OK runs a transfer for the chosen salesman, while Cancel
                // enables the start menu and posts an exit.
                while (DB.getSalesmanCount() < 1)
                {
                    try
                    {
                        welcomeForm.UseFTP = this.useFTP;
                        if (Common.ShowDialog(welcomeForm) == DialogResult.OK)
                        {
                            if (!useFTP)
                            {
                                if (welcomeForm.chkAlternative.Checked)
                                {
                                    serverName = Settings.alternateServerName;
                                }

                                salesMan = new DTO.clsSalesMan();
                                salesMan.ID = Convert.ToInt32(welcomeForm.activeSalesman);
                                TransferComplete = false;
                                // The form has to be visible for the transfer panel.
                                // btnSynch_Click returns as soon as the socket connects, so this
                                // loop pumps messages at lowest thread priority until
                                // OnDisconnect, UpdateDatabase, a cancel or a failure path sets
                                // TransferComplete.
                                this.Show();
                                btnSynch_Click(senderobject, null);
                                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Lowest;
                                while (!TransferComplete)
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                System.Threading.Thread.CurrentThread.Priority = ThreadPriority.Normal;
                                serverName = Settings.serverName;
                            }

                            // Failure paths set senderobject to false after showing their own
                            // message; then, with still no salesman, it is reset to null and the
                            // welcome form simply appears again. Otherwise an empty salesman table
                            // after a transfer means the received data was not usable.
                            if (senderobject != null && !Convert.ToBoolean(senderobject) && DB.getSalesmanCount() < 1)
                            {
                                senderobject = null;
                            }
                            else if (DB.getSalesmanCount() < 1)
                            {
                                MessageBox.Show(Resource.Get("frmMain.filenotproper"));
                            }
                            else
                            {
                                // Setup succeeded: the chosen salesman is marked active before the
                                // success notice.
                                DB.updateSalesmanActive(salesMan.ID, 1);

                                MessageBox.Show(Resource.Get("frmMain.setupcompletedsuccessfully"));
                            }
                        }
                        else
                        {
                            Utils.Windows.EnableStartMenu();
                            // Exit once Load has returned: closing the form inside its own Load
                            // makes Mono's form creation fail, and Main then starts it again.
                            this.BeginInvoke(new MethodInvoker(Application.Exit));
                            return;
                        }
                    }
                    catch (Exception exx)
                    {
                        MessageBox.Show(exx.ToString());
                    }
                }
            }
            catch (Exception exxx)
            {
                MessageBox.Show(exxx.ToString());
            }
            finally
            {
                welcomeForm.Dispose();
                welcomeForm = null;
            }


            // Login is modal; a refusal posts btnExit_Click with null EventArgs, so it runs after
            // Load returns and exits without the confirmation question or the stay-in-background
            // path.
            frmLogin loginForm = new frmLogin(DB, maxLoginTryCount);
            
            if (Common.ShowDialog(loginForm) != DialogResult.OK)
            {
                this.BeginInvoke(new EventHandler(btnExit_Click), new object[] { sender, null });
                return;
            }
           
            loginForm.Dispose();

            // Menu pruning by settings: without hot sell the stock, day, document number and load
            // order items go; with hot sell they stay, but the load order item still needs
            // CanStockLoadingDemand. The printer item is removed in every case.
            if (!Settings.HotSell)
            {
                miDevice.MenuItems.Remove(miHotSellSeparator);
                miDevice.MenuItems.Remove(miSendStock);
                miDevice.MenuItems.Remove(miDayOperations);
                miDevice.MenuItems.Remove(miDocNo);
                miDevice.MenuItems.Remove(miLoadOrder);
            }
            else //If the program is not in Sales Mode, but in Hot Sell Mode, the client can still receive stock loading demand.
                if (Settings.HotSell && !Settings.CanStockLoadingDemand)
                    miDevice.MenuItems.Remove(miLoadOrder);
            miDevice.MenuItems.Remove(miSetPrinter);

            if (!Settings.HasInstore)
            {
                if (miDevice.MenuItems.Contains(miGetData)) miDevice.MenuItems.Remove(miGetData);
            }

            try
            {
                Common.HideInputPanel();
            }
            catch
            {
            }

            // The salesman from the login form is shared with the XML generator and the DB class
            // as the logged-in user; initialized is raised only after that.
            salesMan = loginForm.getSalesMan();
            lblSalesmanName.Text = salesMan.Name + " " + salesMan.Surname;
            clsXmlGenerator.salesmanID = salesMan.ID;
            bravaNia.DB.clsDB.SalesmanLogged = salesMan;

            frmMain.initialized = true;
            DB.updatePermissionsTable();
            // The server items show the configured host names; the checked one decides which host
            // ConnectToHost tries first.
            miServer1.Text = Settings.serverName;
            miServer2.Text = Settings.alternateServerName;

            DB.LoadMobile();
        }

        /// <summary>
        /// Keep-list for DeleteShortcuts: false when the lower-cased path contains any listed word
        /// after its first character, true otherwise. Example: "\windows\start
        /// menu\programs\calculator.lnk" is kept because it contains "calculator", while
        /// "\windows\desktop\notes.lnk" matches nothing and is deleted. A word at position 0 would
        /// not count, but every path passed in starts with a backslash.
        /// </summary>
        private bool ShouldBeDeleted(string filename)
        {
            string filnam = filename.ToLower();
            if (filnam.IndexOf("belvebex") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("focus") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("excel") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("calculator") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("simmanager") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("phone") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("contacts") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("messaging") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("calendar") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("settings") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("enroute") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("symmy") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("gps") > 0)
            {
                return false;
            }

            //symbol specific files
            if (filnam.IndexOf("mcagent") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("datawedge") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("btexplorer") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("btstackstart") > 0)
            {
                return false;
            }
            if (filnam.IndexOf("qci_nledapp") > 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Points registry keys 112 and 113 under the Today and Home key lists at this program,
        /// then deletes each file in the start-up, start menu, program, game, accessory,
        /// application-button and desktop folders, plus one fixed program path, unless
        /// ShouldBeDeleted keeps it. Missing folders and files that cannot be deleted are skipped
        /// one by one.
        /// </summary>
        private void DeleteShortcuts()
        {
            try
            {
                // Key 112 gets an empty Open value and key 113 a fixed Default label and this
                // executable as Open; the Today and Home groups are tried separately, so a missing
                // Today key does not stop the Home keys.
                using (var loc = OpenNETCF.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Today\\Keys\\112", true))
                {
                    loc.SetValue("Open", "");
                }
                using (var loc = OpenNETCF.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Today\\Keys\\113", true))
                {
                    loc.SetValue("Default", "Focus");
                }
                using (var loc = OpenNETCF.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Today\\Keys\\113", true))
                {
                    loc.SetValue("Open", System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            try
            {
                using (var loc = OpenNETCF.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Home\\Keys\\112", true))
                {
                    loc.SetValue("Open", "");
                }
                using (var loc = OpenNETCF.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Home\\Keys\\113", true))
                {
                    loc.SetValue("Default", "Focus");
                }
                using (var loc = OpenNETCF.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Home\\Keys\\113", true))
                {
                    loc.SetValue("Open", System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            try
            {
                ArrayList filenames = new ArrayList();
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\StartUp\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Start Menu\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Start Menu\\Programs\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Start Menu\\Programlar\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\AppButtons\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Start Menu\\Programs\\Games\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Start Menu\\Programlar\\Oyunlar\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Start Menu\\Accessories\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Programs\\"));
                }
                catch
                {
                }
                try
                {
                    filenames.AddRange(System.IO.Directory.GetFiles("\\Windows\\Desktop\\"));
                }
                catch
                {
                }
                filenames.Add("\\Program Files\\ArcSoft\\Camera\\Camera.exe");
                foreach (string finame in filenames)
                {
                    try
                    {
                        if (ShouldBeDeleted(finame))
                        {
                            System.IO.FileInfo fi = new System.IO.FileInfo(finame);
                            fi.Attributes &= ~System.IO.FileAttributes.ReadOnly;
                            fi.Attributes &= ~System.IO.FileAttributes.System;
                            fi.Delete();
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Shortcut file body: the quoted CodeBase prefixed with its own length and '#'. Example: a
        /// 20-character path is 22 characters once quoted, giving "22#" followed by the quoted
        /// path.
        /// </summary>
        private string GetShortCutString()
        {
            string res;
            res = "\"" + System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase + "\"";
            res = res.Length.ToString() + "#" + res;
            return res;
        }
        /// <summary>
        /// Does nothing when the executable path contains "update", as updater.exe does, so the
        /// updater never writes shortcuts to itself. Otherwise it removes older shortcut and
        /// program files by fixed paths, writes a start-up shortcut named after the assembly, and
        /// adds one launcher in the place that suits the platform.
        /// </summary>
        private void CreateProgramShortcuts()
        {
            if (System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase.ToLower().IndexOf("update") > 0)
            {
                return;
            }
            try
            {
                System.IO.File.Delete("\\Windows\\StartUp\\belvebex.lnk");
            }
            catch
            {
            }
            try
            {
                System.IO.File.Delete("\\Windows\\Start Menu\\belvebex.lnk");
            }
            catch
            {
            }

            try
            {
                System.IO.File.Delete("\\Windows\\Start Menu\\Programs\\belvebex.lnk");
            }
            catch
            {
            }
            try
            {
                // Each old file is deleted in its own try, so one failure does not skip the rest.
                System.IO.File.Delete("\\Program Files\\belvebex\\belvebex.exe");
            }
            catch
            {
            }
            try
            {
                try
                {
                    System.IO.File.Delete("\\Windows\\StartUp\\Focus.lnk");
                }
                catch
                {
                }
                // A shortcut in \Windows\StartUp starts the program when the device boots.
                System.IO.StreamWriter fil = System.IO.File.CreateText("\\Windows\\StartUp\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".lnk");
                fil.Write(GetShortCutString());
                fil.Close();
                if (Common.Platform == Platform.Smartphone)
                {
                    //programs are defined directly under start menu in smartphones
                    try
                    {
                        System.IO.File.Delete("\\Windows\\Start Menu\\Focus.lnk");
                    }
                    catch
                    {
                    }
                    System.IO.StreamWriter fil1 = System.IO.File.CreateText("\\Windows\\Start Menu\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".lnk");
                    fil1.Write(GetShortCutString());
                    fil1.Close();
                }
                else if (Common.Platform == Platform.WindowsCE)
                {
                    // for PPC 2003, the short cut needs to be placed on the desktop
                    try
                    {
                        System.IO.File.Delete("\\Windows\\Desktop\\Focus.lnk");
                    }
                    catch
                    {
                    }
                    System.IO.StreamWriter fil2 = System.IO.File.CreateText("\\Windows\\Desktop\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".lnk");
                    fil2.Write(GetShortCutString());
                    fil2.Close();
                    try
                    {
                        System.IO.File.Delete("\\Windows\\Programs\\Focus.lnk");
                    }
                    catch
                    {
                    }
                    System.IO.StreamWriter fil3 = System.IO.File.CreateText("\\Windows\\Programs\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".lnk");
                    fil3.Write(GetShortCutString());
                    fil3.Close();
                }
                else
                {
                    //This is PPC 2005
                    try
                    {
                        System.IO.File.Delete("\\Windows\\Start Menu\\Programs\\Focus.lnk");
                    }
                    catch
                    {
                    }
                    System.IO.StreamWriter fil4 = System.IO.File.CreateText("\\Windows\\Start Menu\\Programs\\" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".lnk");
                    fil4.Write(GetShortCutString());
                    fil4.Close();
                }
            }
            catch
            {
            }
        }

        private void btnCustomers_Click(object sender, System.EventArgs e)
        {
            // Sales builds with OrderState -1 refuse to open when the clock reads earlier than
            // both the latest day-close and day-open dates, i.e. before days already recorded.
            if (!Settings.InstoreOnly && Settings.OrderState == -1 && DateTime.Now < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayCloseDateValue()) && DateTime.Now < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayOpenDateValue()))
            {
                MessageBox.Show(Resource.Get("frmDailyOperations.youcantdopastevent"));
                return;
            }

            // Loads the current day state; when CanTakeInvoice(true) returns false the customer
            // list does not open.
            if (!Settings.InstoreOnly)
            {
                DB.GetDailyOperation();
                if (!Utils.DailyOperations.CanTakeInvoice(true))
                {
                    return;
                }
            }

            ReplicateAfterVisit = false;
            this.custlistForm = new frmCustList(DB);
            Common.ShowDialog(custlistForm);
            // With multi-threading allowed the form is only dropped for the collector instead of
            // disposed; otherwise it is disposed at once.
            if (Settings.AllowMultiThread)
            {
                custlistForm = null;
                System.GC.Collect();
            }
            else
            {
                custlistForm.Dispose();
            }
            // A visit asked for replication: sync now, and Refresh_ reopens this list once the
            // transfer panel closes.
            if (ReplicateAfterVisit)
            {
                ReplicateAfterVisit = false;
                returntocustometscreenaftersync = true;
                this.btnSynch_Click(null, null);
            }
        }

        /// <summary>
        /// Opens the document list with the last chosen filters and keeps the user's new choices
        /// for the next time.
        /// </summary>
        private void btnOrder_Click(object sender, System.EventArgs e)
        {
            orderListForm = new bravaNia.src.GUI.frmDocument(DB, cbDocumentIndex, cbDocumentTypeIndex, bravaNia.src.GUI.frmDocument.DocumentTypeDetails.None, false, null);
            Common.ShowDialog(orderListForm);
            cbDocumentIndex = orderListForm.cbDocumentIndex;
            cbDocumentTypeIndex = orderListForm.cbDocumentTypeIndex;
            orderListForm = null;
            System.GC.Collect();
        }

        private void btnMessage_Click(object sender, System.EventArgs e)
        {
            this.messagingForm = new frmMessage(DB);
            Common.ShowDialog(messagingForm);
            messagingForm.Dispose();
            messagingForm = null;

        }

        private void btnReport_Click(object sender, System.EventArgs e)
        {
            frmReports f = new frmReports(DB);
            Common.ShowDialog(f);
            f.Dispose();
            f = null;
        }
        /// <summary>
        /// Brings the desktop window to the front instead of exiting, leaving the program running
        /// behind it.
        /// </summary>
        private void ShowTodayScreen()
        {
            SetForegroundWindow(GetDesktopWindow());
        }

        // This highlights the window with the specified handle
        [DllImport("CoreDLL")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        // Get the handle of the Today screen (effectively the desktop)
        [DllImport("CoreDLL")]
        private static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// A menu click (non-null e) on non-Smartphone devices with StayBackGround only hides the
        /// program behind the desktop. DisableExit blocks exit for every caller. A null e, as after
        /// a failed login, exits without asking; otherwise the user confirms, with No as the
        /// default.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            if (e != null && Common.Platform != Platform.Smartphone)
            {
                if (Settings.StayBackGround)
                {
                    ShowTodayScreen();
                    return;
                }
            }


            if (Settings.DisableExit)
            {
                return;
            }

            if (e == null || DialogResult.Yes == MessageBox.Show(Resource.Get("surequit"), Resource.Get("exit?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                // TransferComplete is set so a waiting setup loop stops; the shell is unlocked and
                // the GPS receiver stopped before the process ends.
                TransferComplete = true;
                Utils.Windows.EnableStartMenu();
                Utils.Windows.EnableTodayScreen();

                if (gps != null)
                {
                    gps.Terminate();
                }
                gps = null;
                this.Close();
                Application.Exit();
            }
        }
        /// <summary>
        /// Returns true whenever setGPRSActiveTry throws, so a failing connection manager on its
        /// own never blocks a sync attempt.
        /// </summary>
        public bool setGPRSActive()
        {
            try
            {
                return setGPRSActiveTry();
            }
            catch
            {
            }
            return true;
        }
        /// <summary>
        /// Only Pocket PC builds manage a mobile data connection: Setup requests one for a fixed
        /// address, all requests are released again, and Setup's result is returned; other builds
        /// always get true.
        /// </summary>
        public bool setGPRSActiveTry()
        {
            if (!Settings.PocketPC)
            {
                return true;
            }

            bool bret = true;

            bret = Utils.GPRSConnection.Setup("http://w3c.org");

            Utils.GPRSConnection.ReleaseAll();

            return bret;
        }

        /// <summary>
        /// Socket and framing helper for the current transfer; ConnectToHost replaces it with a new
        /// instance for each attempt, and OnDisconnect ignores callbacks for any socket other than
        /// this instance's.
        /// </summary>
        Utils.clsPacker packer = new Utils.clsPacker();
        /// <summary>
        /// Called by the packer once connected; it only updates the panel text, since the server's
        /// "established" line starts the conversation in OnReceive.
        /// </summary>
        private void OnConnect(Socket s)
        {
            this.MessageText = Resource.Get("frmMain.connectedtofileserver");
            UI();
        }
        /// <summary>
        /// Ends or retries a transfer when the socket closes. A reconnect is allowed only while no
        /// download has been saved (disableDisconnectError false) and the handshake never completed
        /// (stage still 0). On attempt 2 it reports the failure; on attempt 1, after a connect that
        /// had succeeded, it restarts the sync against the other server. Otherwise the counter is
        /// reset and TransferComplete raised.
        /// </summary>
        private void OnDisconnect(Socket s)
        {
            // Disconnects caused by the packer resetting its socket, or reported for an older
            // packer's socket, do not end this transfer.
            if (packer.ResettingSocket)
            {
                return;
            }
            if (packer.socket != s)
            {
                return;
            }
            bool allowreconnectondisconnect = (!disableDisconnectError && stage == 0);

            if (allowreconnectondisconnect && ConnectionAttempt == 2)
            {
                if (DB.getSalesmanCount() < 1)
                {
                    senderobject = false;
                    MessageBox.Show(Resource.Get("frmMain.connectionlostandfilenotproper"));
                    recentconnectionstate = ConnectionState.Disconnected;
                }
                else
                {
                    senderobject = false;
                    MessageBox.Show(Resource.Get("frmMain.couldnotconnecttoserver"));
                    recentconnectionstate = ConnectionState.Disconnected;
                }
            }

            if (!allowreconnectondisconnect)
            {
                ConnectionAttempt = 0;
            }


            stage = 0;
            // Unless a download is being applied, hide the panel and bars and tell the user why
            // the transfer ended: no usable data yet, or no mobile data connection.
            if (!DisableDisconnectUI)
            {
                replicating = false;
                MessageVisible = false;
                progressVisible = false;
                progressTotalVisible = false;
                UI();
                DB.clsDB db = new DB.clsDB();
                if (db.getSalesmanCount() < 1 && ConnectionAttempt == 0)
                {
                    MessageBox.Show(Resource.Get("frmMain.connectiondiedandfilenotproper"));
                }
                else
                {
                    if (!setGPRSActive())
                    {
                        recentconnectionstate = ConnectionState.Disconnected;
                        MessageBox.Show(Resource.Get("frmMain.nointernetconnection"));
                    }
                }
            }

            // Flags raised while server lines were applied: permissions are reloaded and a
            // new-message notice shown once the connection has closed.
            if (bravaNia.DB.clsDB.settingsChanged)
            {
                DB.updatePermissionsTable();
            }

            if (bravaNia.DB.clsDB.hasMessage)
            {
                MessageBox.Show(Resource.Get("frmMain.youhavegotnewmessage"));
            }

            // Retry path: the first attempt connected but dropped before the handshake, so the
            // sync restarts on the GUI thread; btnSynch_Click moves the counter to 2 and
            // ConnectToHost picks the other server.
            if (allowreconnectondisconnect && ConnectionAttempt == 1 && recentconnectionstate == ConnectionState.Connected)
            {
                this.Invoke(new MethodInvoker(InvokeBtnSynch));
                return;
            }
            ConnectionAttempt = 0;

            TransferComplete = true;
        }

        /// <summary>
        /// Passes senderobject as sender; any sender other than the replicator makes btnSynch_Click
        /// show the panel and report failures.
        /// </summary>
        private void InvokeBtnSynch()
        {
            this.btnSynch_Click(senderobject, null);
        }

        /// <summary>
        /// Handles a "time" line from the server: installs a fixed time-zone rule, then sets the
        /// device clock from the text after the "time\r\n" prefix. The text has the layout the
        /// client sends in its own handshake, "yyyyMMdd HH:mm:ss": year at 0-3, month at 4-5, day
        /// at 6-7, hour at 9-10, minute at 12-13 and second at 15-16. A parse failure leaves the
        /// clock unchanged.
        /// </summary>
        private void parseTime(string parameter)
        {
            try
            {
                SYSTEMTIME lpSystemTime;
                lpSystemTime = new SYSTEMTIME();
                lpSystemTime.wDay = 5;
                lpSystemTime.wDayOfWeek = 0;
                lpSystemTime.wHour = 4;
                lpSystemTime.wMilliseconds = 0;
                lpSystemTime.wMinute = 0;
                lpSystemTime.wMonth = 10;
                lpSystemTime.wSecond = 0;
                lpSystemTime.wYear = 0;
                SYSTEMTIME daylight;
                daylight = new SYSTEMTIME();
                daylight.wDay = 5;
                daylight.wDayOfWeek = 0;
                daylight.wHour = 3;
                daylight.wMilliseconds = 0;
                daylight.wMinute = 0;
                daylight.wMonth = 3;
                daylight.wSecond = 0;
                daylight.wYear = 0;
                TIME_ZONE_INFORMATION TZInfo;
                TZInfo = new TIME_ZONE_INFORMATION();
                // Bias and both transition dates are fixed values, so every device gets the same
                // zone whatever it had before.
                TZInfo.Bias = -120;
                TZInfo.DaylightBias = -60;
                TZInfo.DaylightName = "GTB DayLight Time";
                TZInfo.StandardBias = 0;
                TZInfo.StandardName = "GTB Standard Time";
                TZInfo.StandardDate = lpSystemTime;
                TZInfo.DaylightDate = daylight;
                SetTimeZoneInformation(ref TZInfo);
                string line = parameter.Remove(0, "time\r\n".Length);
                SYSTEMTIME st;
                st = new SYSTEMTIME();
                st.wYear = UInt16.Parse(line.Substring(0, 4));
                st.wMonth = UInt16.Parse(line.Substring(4, 2));
                st.wDay = UInt16.Parse(line.Substring(6, 2));
                st.wHour = UInt16.Parse(line.Substring(9, 2));
                st.wMinute = UInt16.Parse(line.Substring(12, 2));
                st.wSecond = UInt16.Parse(line.Substring(15, 2));
                // SetLocalTime takes the parsed values as local time in the zone just installed.
                SetLocalTime(ref st);
            }
            catch
            {
            }
        }

        [DllImport("coredll.dll")]
        public static extern void GetLocalTime(ref SYSTEMTIME lpSystemTime);

        /// <summary>
        /// These calls go into coredll, so they work only on Windows CE devices.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern uint SetLocalTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("coredll.dll", CharSet = CharSet.Auto)]
        private static extern bool SetTimeZoneInformation(ref TIME_ZONE_INFORMATION lpTimeZoneInformation);

        /// <summary>
        /// Sequential layout with 32-character inline names, matching the native structure that
        /// SetTimeZoneInformation receives by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        struct TIME_ZONE_INFORMATION
        {
            public Int32 Bias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string StandardName;
            public SYSTEMTIME StandardDate;
            public Int32 StandardBias;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DaylightName;
            public SYSTEMTIME DaylightDate;
            public Int32 DaylightBias;
        }
        struct REGTZI
        {
            public int Bias;
            public int StandardBias;
            public int DaylightBias;
            public SYSTEMTIME StandardDate;
            public SYSTEMTIME DaylightDate;
        }

        /// <summary>
        /// Eight 16-bit fields in the native SYSTEMTIME order, year first.
        /// </summary>
        public struct SYSTEMTIME
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        /// <summary>
        /// Re-entry guard for OnReceive: a callback arriving while a batch is being processed
        /// returns at once, and the running loop handles its packets through PacketAvailable.
        /// </summary>
        bool inside = false;
        /// <summary>
        /// Re-entry guard for btncancel_Click.
        /// </summary>
        bool insidecancel = false;
        static int bufsize = 8192;
        /// <summary>
        /// Receive buffer for one decompressed download chunk, 8192 bytes; outgoing chunks are read
        /// 1024 bytes at a time.
        /// </summary>
        byte[] buf = new byte[bufsize];
        /// <summary>
        /// Current st value of the socket conversation; OnDisconnect resets it to 0 (connecting).
        /// </summary>
        int stage = 0;
        /// <summary>
        /// Path of the file being uploaded, or after a download the path of the received file that
        /// UpdateDatabase checks.
        /// </summary>
        string filename = "";
        /// <summary>
        /// Set once the download is saved and exit sent, so the server closing the socket is not
        /// handled as a failed connection; cleared after the update has been applied.
        /// </summary>
        bool disableDisconnectError = false;
        /// <summary>
        /// Declared size of the download from the waitingfilesize step, then reused as the size of
        /// each upload; the established branch of OnReceive declares a local with the same name and
        /// writes this field through this.
        /// </summary>
        int filesize = 0;
        /// <summary>
        /// Total bytes of all pending uploads, used as the maximum of the overall bar.
        /// </summary>
        int totalfilesize = 0;
        BinaryReader reader;
        /// <summary>
        /// Whole upload file or the incoming download, held in memory; for uploads reader wraps it.
        /// </summary>
        System.IO.MemoryStream filebuffer;
        /// <summary>
        /// Id of the SQL line being applied; ExecuteSql echoes it back, prefixed with '-' when the
        /// line threw.
        /// </summary>
        string currentSqlID = "";
        /// <summary>
        /// Passed as sender by setup and by retries; failure paths set it to false, and OnReceive
        /// does so after every drained batch. frmMain_Load reads it to tell a reported failure from
        /// unusable data.
        /// </summary>
        private object senderobject;
        /// <summary>
        /// State machine driven by the packer whenever data arrives. In the waitingchunk stage a
        /// packet is a compressed binary chunk; otherwise it is a text line. The stage checks below
        /// are separate if statements, not an else chain, so a line that moves the stage on can
        /// fall into a later check in the same pass; the handshake and each upload acknowledgement
        /// use this to start the next file at once. Any exception that escapes the inner catches
        /// ends the application.
        /// </summary>
        private void OnReceive(Socket s)
        {
            if (inside)
            {
                return;
            }
            inside = true;
            try
            {


                while (packer.PacketAvailable())
                {
                    // Binary chunk of the download: it is decompressed into buf and written to
                    // filebuffer, then the stage returns to receiving to wait for the next "chunk"
                    // or "eof" line. A failing chunk is dropped silently.
                    if (stage == (int)st.waitingchunk)
                    {
                        stage = (int)st.receiving;
                        try
                        {
                            int howManyBytesTransferred = packer.GetPacketCompressed(buf);
                            if (howManyBytesTransferred > 0)
                            {
                                filebuffer.Write(buf, 0, howManyBytesTransferred);
                            }
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            progressValue = progressValue + howManyBytesTransferred;
                            UI();
                        }
                        catch
                        {
                        }
                        continue;
                    }

                    string str = packer.GetString();
                    string strlower = str.ToLower();
                    // A time line can arrive at any stage and never changes the stage.
                    if (strlower.StartsWith("time\r\n"))
                    {
                        parseTime(str);
                    }
                    else
                    {


                        // Download size from the server: the buffer is sized to it and rewound so
                        // chunks fill it from the start, then "send" asks for the first chunk. A
                        // non-numeric size clears OutFileName and keeps the previous filesize.
                        if (stage == (int)st.waitingfilesize)
                        {
                            try
                            {
                                filesize = Convert.ToInt32(str);
                            }
                            catch
                            {
                                OutFileName = "";
                            }
                            filebuffer.Capacity = filesize;
                            filebuffer.SetLength(filesize);

                            filebuffer.Seek(0, SeekOrigin.Begin);
                            progressMaximum = filesize;
                            stage = (int)st.receiving;
                            packer.SendString("send");
                        }

                        // Number of SQL lines that follow; it becomes the bar maximum and resets
                        // the redraw throttling baseline.
                        if (stage == (int)st.waitinglinecount)
                        {
                            progressMaximum = Convert.ToInt32(strlower);
                            progressValue = 0;
                            UI();

                            stage = (int)st.receivingsqlid;
                            lastUIProgress = 0;
                            lastUITime = DateTime.Now;
                        }
                        else if (stage == (int)st.receivingsqlid)
                        {
                            // After the last SQL line the client sends its pending vehicle meter
                            // readings, then asks for the update file with "update" and waits for
                            // its size with a fresh buffer.
                            if (strlower == "endofsqllines")
                            {
                                sendVehicleMeters();
                                stage = (int)st.waitingfilesize;
                                filebuffer = new System.IO.MemoryStream(1024);
                                packer.SendString("update");
                            }
                            else
                            {
                                // Any other line is the id of the next SQL line; it is kept
                                // lower-cased and echoed by ExecuteSql.
                                currentSqlID = strlower;
                                stage = (int)st.receivingsqltext;
                            }
                        }
                        else if (stage == (int)st.receivingsqltext)
                        {
                            ExecuteSql(str);
                            stage = (int)st.receivingsqlid;
                            progressValue += 1;
                            MessageText = Resource.Get("frmMain.applyingupdates") + progressValue + "/" + progressMaximum;
                            DateTime currentTime = DateTime.Now;
                            // Ticks are 100 ns, so dividing by 10000 gives milliseconds.
                            long pastMSeconds = (currentTime.Ticks / 10000) - (lastUITime.Ticks / 10000);

                            if (pastMSeconds > 999 || progressValue - lastUIProgress > 9)
                            {
                                System.GC.Collect();
                                System.GC.WaitForPendingFinalizers();
                                UI();
                            }
                        }
                        // Handshake: an optional desktoppc marker, the version keyword and value,
                        // the id keyword, the database owner id (the salesman id when the database
                        // has none), the device id and the client's clock. The size of all pending
                        // XML and in-store files then sets the overall bar, and since stage is
                        // established now, the check at the end of this pass picks the first file
                        // at once.
                        if (stage == (int)st.connecting && strlower == "established")
                        {
                            stage = (int)st.established;
                            if (!Settings.PocketPC)
                            {
                                packer.SendString("desktoppc");
                            }
                            packer.SendString("version");
                            packer.SendString(Version);
                            packer.SendString("id");
                            int dbid = DB.getDBOwnerId();
                            if (dbid == -1)
                            {
                                dbid = salesMan.ID;
                            }
                            packer.SendString(dbid.ToString());
                            string devid;
                            try
                            {
                                devid = Utils.DeviceID.GetDeviceID();
                            }
                            catch
                            {
                                devid = "pocket_pc";
                            }

                            packer.SendString(devid);
                            packer.SendString("time\r\n" + DateTime.Now.ToString("yyyyMMdd HH:mm:ss"));
                            totalfilesize = 0;
                            // "*.xml*" also matches database dump parts created by the SendDB
                            // command, such as "id_stamp.xmlsdf_part1_.bic", because their names
                            // contain ".xml".
                            string[] filenames = System.IO.Directory.GetFiles(codePath + "\\toBeSend\\", "*.xml*");
                            foreach (string xmlfilename in filenames)
                            {
                                System.IO.FileInfo fi = new System.IO.FileInfo(xmlfilename);
                                totalfilesize = totalfilesize + (int)fi.Length;
                            }
                            totalfilesize += DB.getInstoreFileSizes();
                            progressVisible = false; //reset bar
                            progressTotalVisible = false; //reset bar
                            progressValue = 0;
                            progressTotalValue = 0;
                            progressTotalMaximum = totalfilesize;
                            progressVisible = true;
                            progressTotalVisible = true;
                            UI();
                        }
                        // Upload step: on each "send" the next 1024 bytes go out as a "chunk" line
                        // followed by a compressed packet; an empty read or a read error sends
                        // "eof" and waits for the server's ok.
                        if (stage == (int)st.sending && strlower == "send")
                        {
                            try
                            {
                                byte[] buf2 = reader.ReadBytes(1024);
                                if (buf2.Length > 0)
                                {
                                    packer.SendString("chunk");
                                    if (packer.socket.Connected)
                                    {
                                        packer.SendPacketCompressed(buf2, buf2.Length);
                                    }
                                    try
                                    {
                                        progressValue = progressValue + buf2.Length;
                                        progressTotalValue = progressTotalValue + buf2.Length;
                                        UI();
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    packer.SendString("eof");
                                    reader.Close();
                                    stage = (int)st.waitok;
                                }
                            }
                            catch
                            {
                                packer.SendString("eof");
                                try
                                {
                                    reader.Close();
                                }
                                catch
                                {
                                }
                                stage = (int)st.waitok;
                            }
                        }
                        // The server accepted the file: it is deleted from disk and marked as sent
                        // among the in-store files. Because stage is established again, the check
                        // below sends the next file in this same pass.
                        if (stage == (int)st.waitok && strlower == "ok")
                        {
                            stage = (int)st.established;
                            System.IO.File.Delete(filename);
                            DB.markInstoreFile(filename);
                        }
                        // Download step: the server announces a chunk, "send" requests it, and the
                        // next packet is read as binary at the top of the loop.
                        if (stage == (int)st.receiving && strlower == "chunk")
                        {
                            stage = (int)st.waitingchunk;
                            packer.SendString("send");
                        }
                        // The server names the downloaded file. A non-executable name first
                        // replaces any file of that name in codePath; the received file is renamed
                        // to it and becomes the file UpdateDatabase applies. Exit is then sent
                        // with disconnect errors and panel resets suppressed, and either the
                        // updater starts and the program quits, or the database update runs.
                        if (stage == (int)st.waitingfilename)
                        {
                            try
                            {
                                if (str.ToLower().IndexOf(".exe") == -1)
                                {
                                    System.IO.File.Delete(System.IO.Path.Combine(codePath, System.IO.Path.GetFileName(str)));
                                }
                                System.IO.File.Move(System.IO.Path.Combine(codePath, OutFileName), System.IO.Path.Combine(codePath, System.IO.Path.GetFileName(str)));
                                filename = System.IO.Path.Combine(codePath, System.IO.Path.GetFileName(str));
                            }
                            catch
                            {
                            }
                            stage = (int)st.connecting;
                            disableDisconnectError = true;
                            DisableDisconnectUI = true;
                            packer.SendString("exit");
                            if (str.ToLower().IndexOf("updater.exe") > -1 || str.ToLower().IndexOf("update.exe") > -1)
                            {
                                Shell.ShellExec(codePath + "\\updater.exe", codePath);
                                TransferComplete = true;
                                System.Windows.Forms.Application.Exit();
                                this.Close();
                            }
                            else
                            {
                                UpdateDatabase();
                                replicating = false;
                                replicator.Enabled = AutomaticReplication;
                                disableDisconnectError = false;
                                ConnectionAttempt = 0;
                            }
                            return;
                        }
                        bool exitngFile = false;
                        // End of the download; the written length is filebuffer.Position, not the
                        // buffer capacity. Data starting with the MZ executable signature is saved
                        // as updater.exe, anything else under a new GUID name with a .gfn
                        // extension, and getfilename asks the server for the real name. A
                        // zero-length buffer ends the session instead.
                        if (stage == (int)st.receiving && strlower == "eof")
                        {
                            bool isupdaterfile = false;
                            FileStream fs = null;
                            try
                            {
                                byte[] recBytes = filebuffer.GetBuffer();
                                filename = System.Guid.NewGuid().ToString().Replace("-", "") + ".gfn";
                                OutFileName = filename;
                                if (recBytes != null && recBytes.Length > 0 && recBytes[0] == 'M' && recBytes[1] == 'Z')
                                {
                                    filename = codePath + "\\updater.exe";
                                    isupdaterfile = true;
                                }
                                else
                                {
                                    filename = System.IO.Path.Combine(codePath, filename);
                                }

                                if (recBytes != null && recBytes.Length > 0)
                                {
                                    fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                                    fs.Write(recBytes, 0, (int)filebuffer.Position);
                                    filebuffer = null;
                                    packer.SendString("getfilename");
                                    stage = (int)st.waitingfilename;
                                }
                                else
                                {
                                    exitngFile = true;
                                }

                            }
                            catch
                            {
                            }
                            finally
                            {
                                // Nothing was received: exit is sent and UpdateDatabase runs,
                                // which returns early when the file does not exist, while its
                                // finally block still clears the transfer flags and raises
                                // TransferComplete.
                                if (exitngFile)
                                {
                                    stage = (int)st.connecting;
                                    disableDisconnectError = true;
                                    DisableDisconnectUI = true;
                                    packer.SendString("exit");
                                    if (isupdaterfile)
                                    {
                                        Shell.ShellExec(codePath + "\\updater.exe", codePath);
                                        TransferComplete = true;
                                        System.Windows.Forms.Application.Exit();
                                        this.Close();
                                    }
                                    UpdateDatabase();
                                    replicating = false;
                                    replicator.Enabled = AutomaticReplication;
                                    disableDisconnectError = false;
                                    ConnectionAttempt = 0;
                                }
                                else
                                {
                                    try
                                    {
                                        fs.Close();
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            return;
                        }
                        // Choose the next upload: XML files in toBeSend first, then in-store files
                        // listed by the database. A non-empty file is loaded fully into memory and
                        // announced with "file" and its path; continue moves to the next packet so
                        // nothing else runs for this line.
                        if (stage == (int)st.established)
                        {
                            string[] filenames = System.IO.Directory.GetFiles(codePath + "\\toBeSend\\", "*.xml*");
                            filename = "";
                            if (filenames.Length > 0)
                            {
                                filename = filenames[0];
                            }
                            else
                            {
                                filename = DB.getFirstInstoreFile();
                            }

                            if (filename == null)
                            {
                                filename = "";
                            }

                            System.IO.FileInfo fi = null;
                            long filesize = 0;
                            if (filename != "")
                            {
                                fi = new System.IO.FileInfo(filename);
                                filesize = fi.Length;
                            }
                            if (filename.Length > 0 && filesize > 0)
                            {
                                stage = (int)st.sending;
                                System.IO.FileStream fs = null;
                                try
                                {
                                    fi = new System.IO.FileInfo(filename);
                                    this.filesize = (int)fi.Length;
                                    fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                                    filebuffer = new System.IO.MemoryStream(this.filesize);
                                    filebuffer.SetLength(this.filesize);
                                    fs.Read(filebuffer.GetBuffer(), 0, this.filesize);
                                    fs.Close();
                                    reader = new BinaryReader(filebuffer);
                                    MessageText = Resource.Get("frmMain.sendingfiles") + "\r\n" + fi.Name;
                                    progressValue = 0;
                                    progressMaximum = this.filesize;
                                    UI();
                                    packer.SendString("file");
                                    packer.SendString(filename);
                                }
                                catch
                                {
                                    MessageBox.Show(Resource.Get("frmMain.fileaccesserror"));
                                    Application.Exit();
                                }
                                finally
                                {
                                    try
                                    {
                                        fs.Close();
                                    }
                                    catch
                                    {
                                    }
                                }
                                continue;
                            }
                            else
                                if (filename.Length > 0 && filesize == 0)
                                {
                                    // A zero-length file is not sent. A stock loading demand file
                                    // carries its id as the second '_'-separated part; it is
                                    // deleted and that demand marked unsent. Any other empty file
                                    // yields its action type from the fourth part of its name.
                                    // Then the client moves straight to requesting SQL lines.
                                    if (filename.ToLower().IndexOf("stockloadingdemand") > -1)
                                    {
                                        string[] filenameLength = filename.Split('_');
                                        string StockLoadingDemandID = filenameLength.GetValue(1).ToString();
                                        try { if (fi != null) { fi.Delete(); } }
                                        catch { }
                                        DB.setUnSentStockLoadinDemand(StockLoadingDemandID);
                                    }
                                    else
                                    {
                                        /*VisitID_OrderID_SalesmanID_ActionType_Date.txt*/
                                        try
                                        {
                                            string[] filenameLength = filename.Split('_');
                                            string ActionTypeINT = filenameLength.GetValue(3).ToString();
                                            DB.setUnsent(ActionTypeINT);
                                            try { if (fi != null) { fi.Delete(); } }
                                            catch { }
                                        }
                                        catch { }
                                    }
                                    MessageText = Resource.Get("frmMain.downloadingupdates");
                                    progressTotalVisible = false; //reset bar
                                    progressValue = 0;
                                    UI();
                                    stage = (int)st.waitinglinecount;
                                    packer.SendString("sendsql");
                                }
                                else if (!setGPRSActive())
                                {
                                    // No mobile data connection: the user is told and stage stays
                                    // established.
                                    MessageBox.Show(Resource.Get("frmMain.nointernetconnection"));
                                }
                                else
                                {
                                    // No file left: ask for the SQL lines with "sendsql" and wait
                                    // for their count.
                                    MessageText = Resource.Get("frmMain.downloadingupdates");
                                    progressTotalVisible = false; //reset bar
                                    progressValue = 0;
                                    UI();
                                    stage = (int)st.waitinglinecount;
                                    packer.SendString("sendsql");
                                }
                        }
                    }

                }
                if (!packer.PacketAvailable())
                {
                    senderobject = false;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                Application.Exit();
            }
            finally
            {
                inside = false;
            }
            inside = false;
        }

        /// <summary>
        /// Sends each pending vehicle meter record as a line starting "VEHICLEMETER\r\n"; the loop
        /// ends when getNextVehicleMeterXml returns null.
        /// </summary>
        private void sendVehicleMeters()
        {
            while (true)
            {
                string xml = DB.getNextVehicleMeterXml();

                if (xml == null)
                {
                    return;
                }

                xml = "VEHICLEMETER\r\n" + xml;
                this.packer.SendString(xml);
            }
        }
        /// <summary>
        /// Applies a received file after the session. It returns at once if filename does not
        /// exist. Otherwise it counts the lines of db.txt for the bar, disconnects, starts
        /// progressTimer on a thread to mirror DB.referencedProgresbar, and runs CreateDbStructure.
        /// The finally block clears every transfer flag and raises TransferComplete whatever
        /// happened.
        /// </summary>
        private void UpdateDatabase()
        {
            try
            {
                if (!System.IO.File.Exists(filename))
                {
                    return;
                }
                Thread.Sleep(1000);
                MessageText = Resource.Get("frmMain.applyingupdates...");

                FindDBLines();

                // DisableDisconnectUI is still set here, so if the packer reports this disconnect,
                // OnDisconnect leaves the panel alone.
                packer.Disconnect();

                MessageVisible = true;
                progressVisible = false;
                UI();
                progressValue = 1;
                DB.forceUTF8 = true;
                progressVisible = true;
                Thread th = new Thread(new ThreadStart(this.progressTimer));
                th.Start();
                DB.CreateDbStructure();
                try
                {
                    // Only a file named db.txt is removed; other received files stay in codePath.
                    if (System.IO.Path.GetFileName(filename).ToLower() == "db.txt")
                    {
                        System.IO.File.Delete(filename);
                    }
                }
                catch
                {
                }
                MessageVisible = false;
                UI();
            }
            finally
            {
                replicating = false;
                DisableDisconnectUI = false;
                progressVisible = false;
                progressTotalVisible = false;
                MessageVisible = false;
                TransferComplete = true;
                UI();
            }
        }

        /// <summary>
        /// Applies one line from the server and acknowledges it. Lines starting with two digits are
        /// numeric commands "code;payload" handed to Commands.callCommandAction; keyword lines such
        /// as RESETDB, SendDB, query, the cancel, campaign and day commands run their own handlers;
        /// anything else runs as SQL. Empty lines, "\n" and "--" comments get no reply at all.
        /// </summary>
        private void ExecuteSql(string line)
        {
            SqlCommonCommand sqlCommand = null;
            try
            {
                // A command is made before the line is examined; numeric codes outside
                // transactionRequireList replace it, and the cancel, clear and campaign handlers
                // receive it, commit its transaction if it has one, then close and reopen the
                // shared connection.
                sqlCommand = DB.sqlConnection.CreateCommand(true);
            }
            catch { }
            DB.forceUTF8 = true;
            if (line != null && !line.Equals("\n") && !line.Equals("") && !line.StartsWith("--"))
            {
                bool error = false;
                try
                {
                    if (!(line == null || line.Length == 0))
                    {
                        // Example: "470;payload" splits on ';' into code 470 and everything after
                        // "470;" as the argument; 470 also raises the new-message flag, and 180 or
                        // 181 reload permissions. If the prefix does not parse, kod stays 0 and
                        // the second int.Parse throws, which is acknowledged as a failure.
                        if (Char.IsNumber(line, 0) && Char.IsNumber(line, 1))
                        {
                            string[] parts = line.Split(";".ToCharArray());
                            int kod = 0;
                            try
                            {
                                kod = int.Parse(parts[0]);
                            }
                            catch
                            {
                            }
                            if (!transactionRequireList.Contains(kod))
                            {
                                if(sqlCommand!=null)
                                    sqlCommand.Dispose(false);
                                sqlCommand = DB.sqlConnection.CreateCommand(false);
                            }
                            bravaNia.DB.Commands.callCommandAction(int.Parse(parts[0]), line.Substring(parts[0].Length + 1), DB);

                            if (parts[0] == "470")
                            {
                                bravaNia.DB.clsDB.hasMessage = true;
                            }
                            if (parts[0] == "180")
                            {
                                DB.updatePermissionsTable();
                            }
                            if (parts[0] == "181")
                            {
                                DB.updatePermissionsTable();
                            }
                        }
                        else if (line.Trim().Equals("RESETDB") && DB.getSalesmanCount() > 0)
                        {
                            DB.Reset();
                        }
                        else if (line.Trim().Equals("SaveCustomerOnRoutes"))
                        {
                            Utils.clsXmlGenerator.SaveCustomerOnRoutes(DB.getCustomerOnRoutes());
                        }
                        else if (line.Trim().Equals("SendSDF") || line.Trim().Equals("SendDB"))
                        {
                            try
                            {
                                Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);
                            }
                            catch { }
                            // Copies the database file into toBeSend and splits it into parts of
                            // Settings.SendDBPartByte bytes, each named after the copy plus
                            // "_partN_.bic", then deletes the full copy; the next uploads pick the
                            // parts up. Example with 250000 bytes and 100000-byte parts: parts 1
                            // and 2 hold 100000 bytes each, part 3 the last 50000, and offset ends
                            // beyond the length so the loop stops.
                            string DOCUMENT_PATH = codePath + "\\toBeSend\\";
                            String fileName = DOCUMENT_PATH + salesMan.ID + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".xmlsdf";
                            System.IO.File.Copy(Settings.DatabasePath, fileName, true);

                            bravaNia.Utils.LZW lzw = new bravaNia.Utils.LZW();
                            byte[] inputbytes = ReadByteArrayFromFile(fileName);
                            int offset = 0;
                            int dosyano = 0;
                            int DBDividingByte = bravaNia.Utils.Settings.SendDBPartByte;
                            for (offset = 0; offset < inputbytes.Length; )
                            {
                                dosyano++;
                                byte[] outbuf;
                                if ((offset + DBDividingByte) > inputbytes.Length)
                                {
                                    outbuf = new byte[inputbytes.Length - offset];
                                    Array.Copy(inputbytes, offset, outbuf, 0, (inputbytes.Length - offset));
                                    offset = inputbytes.Length;
                                }
                                else
                                {
                                    outbuf = new byte[DBDividingByte];
                                    Array.Copy(inputbytes, offset, outbuf, 0, DBDividingByte);
                                }
                                System.IO.FileStream fs = new System.IO.FileStream((fileName + "_part" + dosyano.ToString() + "_.bic"), System.IO.FileMode.CreateNew, System.IO.FileAccess.Write);
                                System.IO.BinaryWriter w = new System.IO.BinaryWriter(fs);
                                w.Write(outbuf);
                                w.Close();
                                fs.Close();
                                System.GC.Collect();
                                offset += DBDividingByte;
                            }
                            System.IO.File.Delete(fileName);
                            try
                            {
                                Common.PopCursor();
                            }
                            catch { }
                        }
                        else if (line.Trim().ToLower().StartsWith("query"))
                        {
                            // Everything after the word query goes to ProcessQueryCommand.
                            DB.ProcessQueryCommand(line.Remove(0, "query".Length));
                        }
                        else if (line.Trim().StartsWith("CancelDispatch"))
                        {
                            // Format CancelDispatch^voucherId^time^type: types 0 and 1 cancel a
                            // dispatch, 2 a back dispatch, any other type nothing. The transaction
                            // is then committed and the shared connection reopened. Failures are
                            // swallowed here, so the server still receives the plain id.
                            try
                            {
                                string[] parts = line.Trim().Split("^".ToCharArray());
                                int voucherID = Int32.Parse(parts[1]);
                                string currentTime = parts[2];
                                string ActionType = parts[3];
                                if (ActionType == "0" || ActionType == "1")
                                    DB.cancelDispatch(voucherID, currentTime, bravaNia.DB.clsDB.ActionType.Dispatch, sqlCommand);
                                else
                                    if (ActionType == "2")
                                        DB.cancelDispatch(voucherID, currentTime, bravaNia.DB.clsDB.ActionType.BackDispatch, sqlCommand);
                                System.Windows.Forms.Application.DoEvents();

                                if (sqlCommand._base.Transaction != null)
                                {
                                    sqlCommand._base.Transaction.Commit();
                                    sqlCommand.Dispose(false);
                                }
                                if(sqlCommand!=null)
                                    sqlCommand.Dispose(false);
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                                {
                                    DB.sqlConnection.Close();
                                }
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                                {
                                    DB.sqlConnection.Open();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (line.Trim().StartsWith("UniqueCancelDispatch"))
                        {
                            // Like CancelDispatch but keyed by a dispatch code with no time field;
                            // without a local catch, a failure reaches the outer handler and is
                            // acknowledged with '-'.
                            string[] parts = line.Trim().Split("^".ToCharArray());
                            string DispatchCode = parts[1].ToString();
                            string ActionType = parts[2].ToString();

                            if (ActionType == "0" || ActionType == "1")
                                DB.cancelDispatch(DispatchCode, bravaNia.DB.clsDB.ActionType.Dispatch, sqlCommand);
                            else
                                if (ActionType == "2")
                                    DB.cancelDispatch(DispatchCode, bravaNia.DB.clsDB.ActionType.BackDispatch, sqlCommand);
                            System.Windows.Forms.Application.DoEvents();

                            if (sqlCommand._base.Transaction != null)
                            {
                                sqlCommand._base.Transaction.Commit();
                                sqlCommand.Dispose(false);
                            }
                            if (sqlCommand != null)
                                sqlCommand.Dispose(false);
                            if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                            {
                                DB.sqlConnection.Close();
                            }
                            if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                            {
                                DB.sqlConnection.Open();
                            }
                        }
                        else if (line.Trim().StartsWith("CLEARDB"))
                        {
                            // CLEARDB^yyyyMMdd passes the invariantly parsed date to DB.Clear,
                            // then commits and reopens like the cancel commands.
                            try
                            {
                                string[] parts = line.Trim().Split("^".ToCharArray());
                                DateTime dt = DateTime.ParseExact(parts[1], "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
                                DB.Clear(dt,sqlCommand);
                                System.Windows.Forms.Application.DoEvents();

                                if (sqlCommand._base.Transaction != null)
                                {
                                    sqlCommand._base.Transaction.Commit();
                                    sqlCommand.Dispose(false);
                                }
                                if (sqlCommand != null)
                                    sqlCommand.Dispose(false);
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                                {
                                    DB.sqlConnection.Close();
                                }
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                                {
                                    DB.sqlConnection.Open();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (line.Trim().StartsWith("DeleteCampaignLastDays"))
                        {
                            // DeleteCampaignLastDays is tested before DeleteCampaign, whose name
                            // is its prefix; a day count of 0 or less does nothing but is still
                            // acknowledged.
                            try
                            {
                                string[] parts = line.Trim().Split("^".ToCharArray());
                                int days = Int32.Parse(parts[1]);
                                if (days > 0)
                                    DB.deleteCampaignLastDays(days, sqlCommand);
                                System.Windows.Forms.Application.DoEvents();

                                if (sqlCommand._base.Transaction != null)
                                {
                                    sqlCommand._base.Transaction.Commit();
                                    sqlCommand.Dispose(false);
                                }
                                if (sqlCommand != null)
                                    sqlCommand.Dispose(false);
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                                {
                                    DB.sqlConnection.Close();
                                }
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                                {
                                    DB.sqlConnection.Open();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (line.Trim().StartsWith("DeleteCampaign"))
                        {
                            // DeleteCampaign^id; ids of 0 or less are ignored.
                            try
                            {
                                string[] parts = line.Trim().Split("^".ToCharArray());
                                int id = Int32.Parse(parts[1]);
                                if (id > 0)
                                    DB.deleteCampaign(id, sqlCommand);
                                System.Windows.Forms.Application.DoEvents();

                                if (sqlCommand._base.Transaction != null)
                                {
                                    sqlCommand._base.Transaction.Commit();
                                    sqlCommand.Dispose(false);
                                }
                                if (sqlCommand != null)
                                    sqlCommand.Dispose(false);
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                                {
                                    DB.sqlConnection.Close();
                                }
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                                {
                                    DB.sqlConnection.Open();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (line.Trim().StartsWith("CancelInvoice"))
                        {
                            // CancelInvoice^orderId^time^type: types 0 and 1 cancel an invoice, 2
                            // a back order.
                            try
                            {
                                string[] parts = line.Trim().Split("^".ToCharArray());
                                int OrderID = Int32.Parse(parts[1]);

                                string currentTime = parts[2];

                                string AcType = parts[3];
                                if (AcType == "0" || AcType == "1")
                                    DB.cancelInvoice(OrderID, currentTime, bravaNia.DB.clsDB.ActionType.Invoice, sqlCommand);
                                else if (AcType == "2")
                                    DB.cancelInvoice(OrderID, currentTime, bravaNia.DB.clsDB.ActionType.BackOrder, sqlCommand);
                                
                                System.Windows.Forms.Application.DoEvents();
                                if (sqlCommand._base.Transaction != null)
                                {
                                    sqlCommand._base.Transaction.Commit();
                                    sqlCommand.Dispose(false);
                                }
                                if (sqlCommand != null)
                                    sqlCommand.Dispose(false);
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                                {
                                    DB.sqlConnection.Close();
                                }
                                if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                                {
                                    DB.sqlConnection.Open();
                                }
                            }
                            catch
                            {
                            }
                        }
                        else if (line.Trim().StartsWith("UniqueCancelInvoice"))
                        {
                            // Keyed by order code with no time field and no local catch, so
                            // failures are acknowledged with '-'.
                            string[] parts = line.Trim().Split("^".ToCharArray());

                            string OrderID = parts[1].ToString();
                            string AcType = parts[2].ToString();

                            if (AcType == "0" || AcType == "1")
                                DB.cancelInvoice(OrderID, bravaNia.DB.clsDB.ActionType.Invoice, sqlCommand);
                            else if (AcType == "2")
                                DB.cancelInvoice(OrderID, bravaNia.DB.clsDB.ActionType.BackOrder, sqlCommand);
                            System.Windows.Forms.Application.DoEvents();
                            if (sqlCommand._base.Transaction != null)
                            {
                                sqlCommand._base.Transaction.Commit();
                                sqlCommand.Dispose(false);
                            }
                            if (sqlCommand != null)
                                sqlCommand.Dispose(false);
                            if (DB.sqlConnection.State == System.Data.ConnectionState.Open)
                            {
                                DB.sqlConnection.Close();
                            }
                            if (DB.sqlConnection.State == System.Data.ConnectionState.Closed)
                            {
                                DB.sqlConnection.Open();
                            }
                        }
                        else if (line.Trim().StartsWith("CancelPayment"))
                        {
                            // CancelPayment^paymentId^time is called without the shared command.
                            string[] parts = line.Trim().Split("^".ToCharArray());
                            int PaymentID = Int32.Parse(parts[1]);
                            string CurrentTime = parts[2];
                            DB.CancelPayment(PaymentID, CurrentTime, bravaNia.DB.clsDB.ActionType.Invoice);
                        }
                        else if (line.Trim().StartsWith("UniqueCancelPayment"))
                        {
                            string[] parts = line.Trim().Split("^".ToCharArray());
                            string PaymentID = parts[1].ToString();
                            DB.CancelPayment(PaymentID, bravaNia.DB.clsDB.ActionType.Order);
                        }
                        else if (line.Trim().ToLower().StartsWith("openday"))
                        {
                            // "openday date": the second space-separated token is the date. The
                            // controlled form opens the day only when the latest payment and order
                            // with Cancel = -1 predate the last recorded open date, and the
                            // payment also the close date; otherwise the user is told. In both
                            // forms nothing happens if a day is already open. The date is
                            // encrypted twice with fresh GUID-based keys and IVs, and both
                            // ciphertexts with their keys are logged before the day is added and
                            // the day flags set.
                            if (line.Trim().ToLower().IndexOf("controlled") > -1)
                            {
                                DataTable dtpaym = DB.getDataTable("SELECT MAX(PaymentDate) FROM tblPaymentDetail WHERE Cancel=-1 ");
                                DataTable dtorder = DB.getDataTable("SELECT MAX(OrderDate) FROM tblOrderList WHERE Cancel=-1");
                                if (dtpaym != null && dtpaym.Rows != null && dtpaym.Rows.Count > 0 && DB.GetTheLatestDayOpenDateValue() != null && DB.GetTheLatestDayCloseDateValue() != null && Convert.ToDateTime(dtpaym.Rows[0][0].ToString()) < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayOpenDateValue()) && Convert.ToDateTime(dtpaym.Rows[0][0].ToString()) < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayCloseDateValue()) && Convert.ToDateTime(dtorder.Rows[0][0].ToString()) < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayOpenDateValue()))
                                {
                                    if (!DB.CheckForAnyOpenedDay())
                                    {
                                        Guid pk1 = Guid.NewGuid();
                                        string pk1Value = pk1.ToString().Replace("-", "");
                                        Guid iv1 = Guid.NewGuid();
                                        string iv1Valiie = iv1.ToString();
                                        Guid pk2 = Guid.NewGuid();
                                        string pk2Value = pk2.ToString().Replace("-", "");
                                        Guid iv2 = Guid.NewGuid();
                                        string iv2Value = iv2.ToString();
                                        System.Text.Encoding AE = System.Text.Encoding.Default;
                                        DB.SavetblDailyOperationsLog(self.salesMan.ID, bravaNia.src.Utils.DataProtection.EncryptIt(line.Split(' ').GetValue(1).ToString(), AE.GetBytes(pk1Value), AE.GetBytes(iv1Valiie)), bravaNia.src.Utils.DataProtection.EncryptIt(line.Split(' ').GetValue(1).ToString(), AE.GetBytes(pk2Value), AE.GetBytes(iv2Value)), pk1Value, iv1Valiie, pk2Value, iv2Value, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                        DB.AddDailyOperation(Convert.ToDateTime(line.Split(' ').GetValue(1).ToString()));

                                        DB.GetDailyOperation();
                                        Utils.DailyOperations.IsDayOpened = true;
                                        Utils.DailyOperations.VehicleMeterEntered = true;
                                        Utils.DailyOperations.DailyStockPrinted = true;
                                        Utils.DailyOperations.TransferredStockPrinted = true;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(Resource.Get("frmMain.OpenDayMessageError"));
                                }
                            }
                            else
                            {
                                if (!DB.CheckForAnyOpenedDay())
                                {
                                    Guid pk1 = Guid.NewGuid();
                                    string pk1Value = pk1.ToString().Replace("-", "");
                                    Guid iv1 = Guid.NewGuid();
                                    string iv1Valiie = iv1.ToString();
                                    Guid pk2 = Guid.NewGuid();
                                    string pk2Value = pk2.ToString().Replace("-", "");
                                    Guid iv2 = Guid.NewGuid();
                                    string iv2Value = iv2.ToString();
                                    System.Text.Encoding AE = System.Text.Encoding.Default;
                                    DB.SavetblDailyOperationsLog(self.salesMan.ID, bravaNia.src.Utils.DataProtection.EncryptIt(line.Split(' ').GetValue(1).ToString(), AE.GetBytes(pk1Value), AE.GetBytes(iv1Valiie)), bravaNia.src.Utils.DataProtection.EncryptIt(line.Split(' ').GetValue(1).ToString(), AE.GetBytes(pk2Value), AE.GetBytes(iv2Value)), pk1Value, iv1Valiie, pk2Value, iv2Value, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                                    DB.AddDailyOperation(Convert.ToDateTime(line.Split(' ').GetValue(1).ToString()));

                                    DB.GetDailyOperation();
                                    Utils.DailyOperations.IsDayOpened = true;
                                    Utils.DailyOperations.VehicleMeterEntered = true;
                                    Utils.DailyOperations.DailyStockPrinted = true;
                                    Utils.DailyOperations.TransferredStockPrinted = true;
                                }
                            }
                        }
                        else if (line.Trim().StartsWith("CloseDay"))
                        {
                            // CloseDay clears the in-memory day flag and stores the daily
                            // operation state.
                            Utils.DailyOperations.IsDayOpened = false;
                            DB.SaveDailyOperation();
                        }
                        else if (line.Trim().StartsWith("OrderState"))
                        {
                            // OrderState^visitId^state updates that visit's order state.
                            string[] parts = line.Trim().Split("^".ToCharArray());
                            int VisitID = int.Parse(parts[1]);
                            int NewState = int.Parse(parts[2]);//-1 siparişli 0 ziyaret 1 yeni sipariş
                            DB.updateVisitOrderState(VisitID, NewState);
                        }
                        else
                        {
                            // Fallback: the line is raw SQL on the shared connection; a statement
                            // naming tblsalesmanpermissions after its first character reloads
                            // permissions.
                            bravaNia.SqlCommon.SqlCommonCommand command = DB.sqlConnection.CreateCommand();
                            command.CommandText = line;

                            command.ExecuteNonQuery();
                            command.Dispose();
                            if (line.ToLower().IndexOf("tblsalesmanpermissions") > 0)
                            {
                                DB.updatePermissionsTable();
                            }
                        }
                    }
                }
                catch (System.Exception exT)
                {
                    exT.ToString();
                    error = true;
                }
                // Acknowledgement: the id alone means applied, "-" plus the id means the line
                // threw.
                if (error)
                {
                    packer.SendString("-" + currentSqlID);
                }
                else
                {
                    packer.SendString(currentSqlID);
                }
            }
        }
        /// <summary>
        /// Reads a whole file in one call, sized from FileInfo.Length; closing the reader closes
        /// the stream.
        /// </summary>
        public byte[] ReadByteArrayFromFile(string fileName)
        {
            byte[] ret = null;
            // open file for reading
            FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            BinaryReader br = new BinaryReader(fs);

            // determine file length
            long length = new System.IO.FileInfo(fileName).Length;

            // read file 
            ret = br.ReadBytes((int)length);
            br.Close();

            return ret;
        }
        /// <summary>
        /// Counts the lines of codePath\db.txt that will be applied, for the bar maximum:
        /// non-empty, non-comment lines that start with two digits or that clsDB.IsSqlLine accepts.
        /// Without db.txt the maximum stays 0, which Refresh_ turns into 1. The local filename
        /// hides the field of the same name.
        /// </summary>
        private void FindDBLines()
        {
            progressMaximum = 0;
            string filename = codePath + "\\db.txt";
            if (System.IO.File.Exists(filename))
            {
                System.IO.StreamReader s = System.IO.File.OpenText(filename);

                string line = s.ReadLine();
                while (line != null)
                {
                    if (!line.Equals("\n") && !line.Equals("") && !line.StartsWith("--"))
                    {
                        if (Char.IsNumber(line, 0) && Char.IsNumber(line, 1) || bravaNia.DB.clsDB.IsSqlLine(line))
                        {
                            progressMaximum++;
                        }
                    }
                    line = s.ReadLine();
                }
                s.Close();
            }
        }

        /// <summary>
        /// Publishes the state fields to the controls on the GUI thread, through a blocking Invoke
        /// when called from a socket or worker thread, and records the time and progress that
        /// OnReceive's throttling compares against.
        /// </summary>
        private void UI()
        {
            lastUITime = DateTime.Now;
            lastUIProgress = progressValue;
            if (InvokeRequired)
                // Invoke on the GUI thread
                this.Invoke(new EventHandler(Refresh_), new object[2]);
            else
                // We're on the GUI thread, no need to Invoke
                Refresh_(null, null);
        }
        /// <summary>
        /// When false, btncancel_Click ignores presses.
        /// </summary>
        private bool _btnCanceEnabled = true;
        /// <summary>
        /// Maxima of the two bars; Refresh_ clamps the values to them and turns a 0 maximum into 1.
        /// </summary>
        private int progressMaximum = 50000;
        private int progressTotalMaximum = 50000;
        private void EnableBtnCancel()
        {
            _btnCanceEnabled = true;
        }
        private void DisableBtnCancel()
        {
            _btnCanceEnabled = false;
        }

        /// <summary>
        /// Runs on the GUI thread only. It keeps the replicator timer off while a transfer runs,
        /// copies the message text, reopens the customer list when the panel is about to hide after
        /// a visit-triggered sync, and then updates both bars. Exceptions in either half are
        /// swallowed, so a control update never fails a callback.
        /// </summary>
        private void Refresh_(object sender, EventArgs e)
        {
            // Operate on this.progress
            try
            {
                if (AutomaticReplication)
                {
                    replicator.Enabled = !replicating;
                }
                txtConnectMessage.Text = MessageText;
                if (!MessageVisible && panel2.Visible)
                {
                    if (returntocustometscreenaftersync)
                    {
                        returntocustometscreenaftersync = false;
                        btnCustomers_Click(null, null);
                    }
                }
                panel2.Visible = MessageVisible;
            }
            catch
            {
            }
            try
            {
                this.progress.Visible = progressVisible;
                this.progressTotal.Visible = progressTotalVisible;
                // Values are clamped before they are assigned, since a ProgressBar rejects a Value
                // above its Maximum; a 0 maximum becomes 1 so an empty file or a zero-line update
                // still gives a valid bar.
                if (progressValue > progressMaximum) progressValue = progressMaximum;
                if (progressTotalValue > progressTotalMaximum) progressTotalValue = progressTotalMaximum;
                if (progress.Value > progressMaximum) progress.Value = progressMaximum;
                if (progressTotal.Value > progressTotalMaximum) progressTotal.Value = progressTotalMaximum;
                if (progressMaximum == 0) progressMaximum = 1;
                if (progressTotalMaximum == 0) progressTotalMaximum = 1;
                this.progress.Maximum = progressMaximum;
                this.progress.Value = progressValue;
                this.progressTotal.Maximum = progressTotalMaximum;
                this.progressTotal.Value = progressTotalValue;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates a fresh packer, wires the three callbacks and connects. Attempt 1 uses the
        /// checked server (Server1 means Settings.serverName, Server2 the alternate) and attempt 2
        /// the other one; any other attempt uses serverName, and an empty name falls back to
        /// Settings.serverName. The wait cursor covers the blocking connect.
        /// </summary>
        private ConnectionState ConnectToHost()
        {
            packer = new Utils.clsPacker();
            string resultingservername = serverName;
            if (miServer1.Checked && ConnectionAttempt == 1)
            {
                resultingservername = Settings.serverName;
            }
            if (miServer1.Checked && ConnectionAttempt == 2)
            {
                resultingservername = Settings.alternateServerName;
            }
            if (miServer2.Checked && ConnectionAttempt == 1)
            {
                resultingservername = Settings.alternateServerName;
            }
            if (miServer2.Checked && ConnectionAttempt == 2)
            {
                resultingservername = Settings.serverName;
            }
            if (resultingservername == null || resultingservername.Length == 0)
            {
                resultingservername = Settings.serverName;
            }
            serverPort = Int32.Parse(Settings.serverPort);
            packer.OnReceive = new Utils.clsPacker.SocketHandler(OnReceive);
            packer.OnConnect = new Utils.clsPacker.SocketHandler(OnConnect);
            packer.OnDisconnect = new Utils.clsPacker.SocketHandler(OnDisconnect);
            bool ok = false;
            bool gsm = false;
            try
            {
                Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);
                gsm = setGPRSActive();
                if (gsm)
                {
                    ok = packer.Connect(resultingservername, serverPort);
                    if (!ok)
                    {
                        senderobject = false;
                        MessageBox.Show(Resource.Get("frmMain.couldnotconnecttoserver"));
                    }
                }
                else
                {
                    MessageBox.Show(Resource.Get("frmMain.nointernetconnection"));
                }
            }
            catch
            {
                gsm = setGPRSActive();
                if (gsm)
                {
                    MessageBox.Show(Resource.Get("frmMain.nointernetconnection"));
                }
                else
                {
                    senderobject = false;
                    MessageBox.Show(Resource.Get("frmMain.couldnotconnecttoserver"));
                }
            }
            finally
            {
                Common.PopCursor();
            }
            return (ConnectionState)Convert.ToInt32(ok);
        }
        /// <summary>
        /// Starts a synchronisation. The replicator timer as sender runs it silently; any other
        /// sender shows the panel. It advances ConnectionAttempt, refuses to start while
        /// replicating, writes pending data as XML, and then either connects the socket and returns
        /// while OnReceive drives the rest, or, with useFTP, uploads and downloads synchronously.
        /// </summary>
        private void btnSynch_Click(object sender, EventArgs e)
        {
            if (sender is FancyButton)
                isSyncButtonClicked = true;

            if (ConnectionAttempt > 1)
            {
                ConnectionAttempt = 0;
            }
            ConnectionAttempt++;
            if (sender != replicator)
            {
                MessageVisible = true;
                MessageText = Resource.Get("frmMain.preparingfiles");
            }
            if (sender == replicator)
            {
                MessageVisible = false;
            }
            // UI runs before the replicating check, so a repeated click while a transfer runs
            // still shows the panel.
            this.UI();
            if (replicating)
            {
                return;
            }

            replicating = true;
            panel2.Refresh();

            // Pending data is written as XML files under codePath before any connection; both the
            // socket and the FTP path send what ends up in toBeSend.
            clsXmlGenerator xmlGen = new clsXmlGenerator(codePath, DB, salesMan.ID);

            xmlGen.CreateXmlDocuments();
            #region GPRS
            try
            {

                // FTP client built for this sync from the current server, port and user name.
                if (useFTP)
                {
                    Uploader = new Utils.clsFTPClient(serverName, serverUserName, "<FTP_PASSWORD>", 10, serverPort,txtConnectMessage);
                }

                if (setGPRSActive())
                {
                    if (!useFTP)
                    {
                        stage = (int)st.connecting;
                        txtConnectMessage.Text = Resource.Get("frmMain.connectingtoserver");
                        recentconnectionstate = this.ConnectToHost();
                        // Connected: return with the panel still visible; the socket callbacks own
                        // the transfer from here, and the cleanup at the end of this method is not
                        // reached.
                        if (recentconnectionstate == ConnectionState.Connected)
                        {
                            btnCancel.Enabled = true;
                            return;
                        }
                        else
                        {
                            // Connection failed: automatic replication resumes, and only a manual
                            // request reports the failure.
                            replicating = false;
                            replicator.Enabled = AutomaticReplication;
                            if (sender != replicator)
                            {
                                OnDisconnect(null);
                                senderobject = false;
                                MessageBox.Show(Resource.Get("frmMain.couldnotconnecttoserver"));
                            }
                        }
                    }
                    else
                    {
                        // FTP path, synchronous on the GUI thread: uploads each *.xml file in
                        // toBeSend and deletes it, downloads the update file for this salesman as
                        // db.txt and removes it from the server, then applies it with
                        // CreateDbStructure. Only *.xml matches here, unlike the socket path's
                        // *.xml*.
                        try
                        {
                            MessageBox.Show(Resource.Get("GprsActivated"));
                            Uploader.Login();
                            string[] xmlfile = System.IO.Directory.GetFiles(codePath + "\\toBeSend\\", "*.xml");
                            foreach (string fiNm in xmlfile)
                            {
                                uploadFile(fiNm);
                                System.IO.File.Delete(fiNm);
                                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                                txtConnectMessage.Text = "\r\nDosya başarıyla gönderildi";
                            }

                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                            try
                            {
                                checkUpdates();
                            }
                            catch (Exception)
                            {
                            }

                            txtConnectMessage.Text = "\r\nYeni Güncellemeler Uygulanıyor...";
                            DB.CreateDbStructure();
                            txtConnectMessage.Text = "\r\nYeni Güncellemeler Başarıyla Uygulandı...";
                        }
                        catch (Exception edg)
                        {
                            MessageBox.Show(edg.ToString());
                        }
                        finally
                        {
                            panel2.Visible = false;
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                            btnCancel.Enabled = true;
                        }
                    }
                }
                else
                {
                    // No mobile data connection: reset the transfer state, raise TransferComplete
                    // for a waiting setup loop, and tell a manual user why.
                    senderobject = false;
                    replicating = false;
                    MessageVisible = false;
                    TransferComplete = true;
                    UI();
                    if (sender != replicator)
                    {
                        DB.clsDB db = new DB.clsDB();
                        if (!setGPRSActive())
                        {
                            MessageBox.Show(Resource.Get("frmMain.nointernetconnection"));
                        }
                        else
                        {
                            if (db.getSalesmanCount() < 1)
                            {
                                MessageBox.Show(Resource.Get("frmMain.connectionlostandfilenotproper"));
                            }
                        }
                    }
                }
            }
            catch
            {
                senderobject = false;
                MessageBox.Show(Resource.Get("frmMain.couldnotconnecttoserver"));
                replicating = false;
                replicator.Enabled = AutomaticReplication;
                MessageVisible = false;
                TransferComplete = true;
                UI();
                if (sender != replicator)
                {

                    MessageBox.Show(Resource.Get("frmMain.couldnotconnecttoserver"));
                }
            }
            // Reached on every path except a live socket connection: hide the panel, restore the
            // cursor and enable cancel.
            panel2.Visible = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            btnCancel.Enabled = true;
            #endregion
        }
        private void uploadFile(String filename)
        {
            txtConnectMessage.Text = "Gönderilen dosya :" + filename;
            Uploader.Upload(filename, true);
        }

        /// <summary>
        /// Fetches the salesman's update file under Uploads on the FTP server into codePath\db.txt,
        /// then deletes the server copy.
        /// </summary>
        private void checkUpdates()
        {

            txtConnectMessage.Text = "\r\nGüncellemeler kontrol ediliyor";
            Uploader.GetFileSize("Uploads\\" + salesMan.ID + "\\" + Settings.dbTxt);
            Uploader.Download("Uploads\\" + salesMan.ID + "\\" + Settings.dbTxt, codePath + "\\db.txt");
            txtConnectMessage.Text = "\r\nGüncellemeler kontrol edildi";
            Uploader.DeleteFile("Uploads\\" + salesMan.ID + "\\" + Settings.dbTxt);
        }

        /// <summary>
        /// Cancel acts only while the panel is visible and ignores nested presses. It disconnects,
        /// warns once if the user started the sync and the file bar is not full, then clears every
        /// transfer flag and raises TransferComplete so a setup loop can continue.
        /// </summary>
        private void btncancel_Click(object sender, EventArgs eArgs)
        {
            if (!_btnCanceEnabled)
            {
                return;
            }

            if (insidecancel)
            {
                return;
            }

            if (!this.MessageVisible)
                return;

            insidecancel = true;
            try
            {
                this.MessageVisible = false;

                try
                {
                    packer.Disconnect();
                }
                catch
                {
                }
                try
                {
                    if (isSyncButtonClicked && progressVisible && progressTotalVisible && progress.Value != progress.Maximum)
                    {
                        isSyncButtonClicked = false;
                        MessageBox.Show(Resource.Get("frmMain.datatransfernotcompleted"));
                    }
                    replicating = false;
                    MessageVisible = false;
                    progressVisible = false;
                    progressTotalVisible = false;
                    TransferComplete = true;
                }
                catch
                {
                }
                try
                {
                    this.UI();
                }
                catch
                {
                }
            }
            finally
            {
                insidecancel = false;
            }
        }

        /// <summary>
        /// Both key handlers mark every key as handled, so the status text box cannot be edited
        /// while it shows transfer messages.
        /// </summary>
        private void txtConnectMessage_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtConnectMessage_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        Thread GPSStarterThread;
        /// <summary>
        /// True from the tick that starts a receiver until StartGPS finishes, so ticks in between
        /// do not start another.
        /// </summary>
        bool startingGPS = false;
        /// <summary>
        /// Releases shared forms held in static fields and stops the GPS receiver when the window
        /// closes.
        /// </summary>
        private void frmMain_Closed(object sender, System.EventArgs e)
        {
            if (frmHelp.helpForm != null)
            {
                frmHelp.helpForm.Dispose();
                frmHelp.helpForm = null;
            }

            if (Common.orderGridForm != null)
            {
                Common.orderGridForm.Dispose();
                Common.orderGridForm = null;
            }

            if (gps != null)
            {
                gps.Terminate();
            }
            gps = null;
        }
        bool insideProgressTimer = false;
        /// <summary>
        /// Runs on its own thread during UpdateDatabase: every 500 ms it copies
        /// DB.referencedProgresbar into the bar and message, until the count reaches
        /// progressMaximum or replicating is cleared. Reaching the maximum hides the panel. A
        /// second start while one runs returns at once.
        /// </summary>
        private void progressTimer()
        {
            if (insideProgressTimer)
            {
                return;
            }
            insideProgressTimer = true;
            do
            {
                try
                {
                    System.Threading.Thread.Sleep(500);
                    progressValue = DB.referencedProgresbar;
                    MessageText = Resource.Get("frmMain.applyingupdates") + progressValue + "/" + progressMaximum;

                    if (progressValue >= progressMaximum)
                    {
                        MessageVisible = false;
                    }

                    UI();
                }
                catch
                {
                }
            } while (progressValue < progressMaximum && replicating == true);
            insideProgressTimer = false;
        }

        /// <summary>
        /// Automatic replication: skipped while another window is in front or a transfer runs;
        /// otherwise the timer stops and a silent sync starts with the timer as sender. Refresh_ or
        /// the failure paths turn the timer on again afterwards.
        /// </summary>
        private void replicator_Tick(object sender, EventArgs e)
        {
            if (!FormActive)
            {
                return;
            }
            if (replicating)
            {
                return;
            }
            this.replicator.Enabled = false;
            try
            {
                btnSynch_Click(replicator, e);
            }
            catch
            {
            }
        }

        private void frmMain_Deactivate(object sender, EventArgs e)
        {
            FormActive = false;
        }

        private void frmMain_Activated(object sender, EventArgs e)
        {
            FormActive = true;
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            frmHelp.Display("bravaNia.text.help_frmmain.txt");
        }

        /// <summary>
        /// Wired to Activated, so it runs each time the main window comes back to the front.
        /// Outside hot sell it may ask for a vehicle meter reading: VehicleMeterDay -1 never asks,
        /// 0 asks when the last reading is not from today, 1 when it is from another month or year.
        /// It asks at most once per clock hour through lastAsk. Example with 1: a last reading in
        /// an earlier month of this year differs in Month, so the dialog opens.
        /// </summary>
        private void frmMain_GotFocus(object sender, EventArgs e)
        {
            if (!initialized)
                return;
            if (invehicle)
                return;
            invehicle = true;
            try
            {
                if (!Settings.HotSell)
                {
                    int VehicleType = Settings.VehicleMeterDay;
                    if (VehicleType == -1)
                    {
                        return;
                    }
                    if (lastAsk.Date == DateTime.Today && lastAsk.Hour == DateTime.Now.Hour)
                    {
                        return;
                    }
                    DateTime lastdatetime = DB.getLastVehicleMeterTime();
                    DateTime lastdate = lastdatetime.Date;
                    bool newverify = false;
                    if (VehicleType == 0)
                    {
                        if (DateTime.Today.CompareTo(lastdate) != 0)
                        {
                            newverify = true;
                        }
                    }
                    if (VehicleType == 1)
                    {
                        if (DateTime.Today.Month != lastdate.Month || DateTime.Today.Year != lastdate.Year)
                        {
                            newverify = true;
                        }
                    }

                    if (newverify)
                    {
                        this.lastAsk = DateTime.Now;

                        src.GUI.frmVehicle vehicleForm = new src.GUI.frmVehicle(DB);
                        Common.ShowDialog(vehicleForm);
                        vehicleForm.Dispose();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                invehicle = false;
            }
        }

        /// <summary>
        /// Starts a year back so the first check is never suppressed.
        /// </summary>
        DateTime lastAsk = DateTime.Now.AddYears(-1);

        /// <summary>
        /// Runs on GPSStarterThread; creating the GPSReading fills gps, which tmrGPS_Tick then
        /// polls, and clearing startingGPS lets a later tick start another receiver.
        /// </summary>
        public void StartGPS()
        {
            if (Settings.GPSPortName == null || Settings.GPSPortName == "")
                return;
            gps = new GPSReading();
            startingGPS = false;
        }

        /// <summary>
        /// Samples one position per interval: the receiver starts only inside the configured HH:mm
        /// window, at most once per GPSInterval seconds, and only when Power.GetLevel() is above
        /// 30; after it has held a non-zero fix for 30 seconds the reading is saved and the
        /// receiver stopped. The timer switches itself off when no port is set or tracking is off.
        /// </summary>
        private void tmrGPS_Tick(object sender, System.EventArgs e)
        {
            tmrGPS.Enabled = (Settings.GPSPortName.Length > 0) && Settings.TrackGPS;
            if (!tmrGPS.Enabled)
            {
                return;
            }
            if (gps == null)
            {
                DateTime now = DateTime.Now;
                // HH:mm strings are zero-padded, so string order matches clock order: "07:30"
                // sorts before "18:00".
                if (now.ToString("HH:mm").CompareTo(Settings.GPSTimeStartHour) < 0 || now.ToString("HH:mm").CompareTo(Settings.GPSTimeEndHour) > 0)
                {
                    return;
                }
                if (startingGPS)
                {
                    return;
                }
                DateTime n = DateTime.Now;
                TimeSpan timeSpan = n.Subtract(lastGPSTime);
                if (timeSpan.TotalSeconds >= gpsIntervalSeconds && Utils.Power.GetLevel() > 30)
                {
                    startingGPS = true;
                    lastGPSTime = DateTime.Now;
                    ThreadStart ths = new ThreadStart(StartGPS);
                    GPSStarterThread = new Thread(ths);
                    GPSStarterThread.Start();
                }
            }
            else
            {
                double latitude;
                double longtitude;
                double speed;
                double heading;
                DateTime date;
                gps.GetDATA(out latitude, out longtitude, out speed, out heading, out date);
                if (latitude != 0 && longtitude != 0)
                {
                    gpsTimeOutSeconds = Settings.GPSTimeOut;
                    // Year 2000 in firstGPSTime marks "no fix yet"; the first fix records the
                    // time, the reading is stored on the first tick at least 30 seconds later, and
                    // the marker is restored. With 5-second ticks that is about seven ticks after
                    // the first fix.
                    if (firstGPSTime.Year == 2000)
                    {
                        firstGPSTime = DateTime.Now;
                    }
                    DateTime n = DateTime.Now;
                    TimeSpan timSpan = n.Subtract(firstGPSTime);
                    if (timSpan.TotalSeconds < 30.0)  //burda bekliyor 30 saniye
                    {
                        return;
                    }
                    firstGPSTime = new DateTime(2000, 1, 1);
                    DB.saveGPSData(latitude, longtitude, 0, speed, heading, DateTime.Now);
                    gps.Terminate();
                    gps = null;
                    lastGPSTime = DateTime.Now;
                }
                else
                {
                    // No fix: once gpsTimeOutSeconds pass since the receiver was started, it is
                    // stopped and the next timeout becomes 180 seconds; a later fix restores
                    // Settings.GPSTimeOut.
                    if (DateTime.Now.Subtract(lastGPSTime).TotalSeconds >= gpsTimeOutSeconds)
                    {
                        gpsTimeOutSeconds = 180;
                        gps.Terminate();
                        gps = null;
                        lastGPSTime = DateTime.Now;
                        firstGPSTime = new DateTime(2000, 1, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Starts an hour back, so the first eligible tick can start a receiver whenever
        /// GPSInterval is at most an hour.
        /// </summary>
        public DateTime lastGPSTime = DateTime.Now.AddHours(-1);
        public DateTime firstGPSTime = new DateTime(2000, 1, 1);
        private double gpsIntervalSeconds = bravaNia.Utils.Settings.GPSInterval;
        private double gpsTimeOutSeconds = bravaNia.Utils.Settings.GPSTimeOut;

        /// <summary>
        /// Registers this form as Common.ActiveForm and hides the soft keyboard on each activation.
        /// </summary>
        private void frmMain_Activated_1(object sender, EventArgs e)
        {
            Common.ActiveForm = this;
            Common.HideInputPanel();
        }

        /// <summary>
        /// Clock settings are gated by the largest recorded date: with none recorded (the year-2000
        /// default) or when the clock already reads more than 365 days before it, the dialog opens
        /// directly; otherwise an unlock code is required first.
        /// </summary>
        private void miDateTime_Click(object sender, EventArgs e)
        {
            DateTime defaultDT = new DateTime(2000, 1, 1);
            DateTime cryptDT = DB.GetMaxDateNewValue();
            
            if (cryptDT.ToShortDateString() == defaultDT.ToShortDateString())
            {
                src.GUI.frmDateTime dtf = new src.GUI.frmDateTime(DB);
                if (Common.ShowDialog(dtf) == DialogResult.OK)
                {
                    MessageBox.Show(Resource.Get("frmDateTime.SaveOk"));
                }
                dtf.Dispose();
                dtf = null;
            }
            else if (DateTime.Now < DB.GetMaxDateNewValue().AddDays(-365))
            {
                src.GUI.frmDateTime dtf = new src.GUI.frmDateTime(DB);
                if (Common.ShowDialog(dtf) == DialogResult.OK)
                {
                    MessageBox.Show(Resource.Get("frmDateTime.SaveOk"));
                }
                dtf.Dispose();
                dtf = null;
            }
            else
            {
                frmUnlockCode ufc = new frmUnlockCode(1);
                if (Common.ShowDialog(ufc) == DialogResult.OK)
                {
                    src.GUI.frmDateTime dtf = new src.GUI.frmDateTime(DB);
                    if (Common.ShowDialog(dtf) == DialogResult.OK)
                    {
                        MessageBox.Show(Resource.Get("frmDateTime.SaveOk"));
                    }
                    dtf.Dispose();
                    dtf = null;
                }
                ufc.Dispose();
            }
        }

        private void miPower_Click(object sender, EventArgs e)
        {
            Shell.Power();
        }

        private void miScreen_Click(object sender, EventArgs e)
        {
            Shell.Screen();
        }

        /// <summary>
        /// The checked server is tried first by ConnectToHost and becomes serverName.
        /// </summary>
        private void miServer1_Click(object sender, EventArgs e)
        {

            serverName = Settings.serverName;
            miServer1.Checked = true;
            miServer2.Checked = false;
        }

        private void miServer2_Click(object sender, EventArgs e)
        {
            serverName = Settings.alternateServerName;
            miServer2.Checked = true;
            miServer1.Checked = false;

        }

        /// <summary>
        /// Debug aid: shows the open connection count and every reader still listed in SqlCommon's
        /// trace table.
        /// </summary>
        private void miDebug_Click(object sender, EventArgs e)
        {
            string message = "Connection count = " + SqlCommon.SqlCommon.connectionCount + "\r\n";
            foreach (object val in SqlCommon.SqlCommon.readerTraceTable.Values)
            {
                message += val + "\r\n";
            }
            if (message.Length > 0)
            {
                MessageBox.Show(message);
            }
            else
            {
                MessageBox.Show("No orphaned reader found");
            }
        }

        /// <summary>
        /// Manual meter entry; setting lastAsk suppresses the automatic prompt for the rest of this
        /// hour.
        /// </summary>
        private void miVehicleMeter_Click(object sender, EventArgs e)
        {
            this.lastAsk = DateTime.Now;
            src.GUI.frmVehicle vehicleForm = new src.GUI.frmVehicle(DB);
            Common.ShowDialog(vehicleForm);
            vehicleForm.Dispose();
        }

        private void miRoute_Click(object sender, EventArgs e)
        {
            // Send all CustomerOnRoutes
            Utils.clsXmlGenerator.SaveCustomerOnRoutes(DB.getCustomerOnRoutes());
            // The route file joins the toBeSend queue and this sync uploads it right away.
            this.btnSynch_Click(null, null);
        }

        private void frmMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void miCalc_Click(object sender, EventArgs e)
        {
            Shell.Calc();
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            string version = "Focus Mobile Terminal\r\n" + Resource.Get("frmAbout.version") + bravaNia.Utils.Settings.Version + "\r\n\r\n" + Resource.Get("frmAbout.copyright") + " " + Resource.Get("frmAbout.allrights");
            MessageBox.Show(version, Resource.Get("frmMain.aboutmessageheader"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Stock exchange with another device. With the local server system enabled it runs
        /// LocalServerSync synchronously. Otherwise, when no countdown is running, it logs a new
        /// connection, hooks the finished and data-started events, starts StockTransfer.Synch, and
        /// arms a one-second timer that counts down from 20; the menu item stays disabled until
        /// EnableStockSync.
        /// </summary>
        private void miSendStock_Click(object sender, EventArgs e)
        {
            if (Settings.EnableLocalServerDocumentTransferSystem)
            {
                Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);
                src.Utils.LocalServerSync lss = new src.Utils.LocalServerSync(DB);
                lss.StartSync();
                Common.PopCursor();
                return;
            }

            if (StockSynchCountDown < 1)
            {
                Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);
                StockSynchCountDown = 20;
                miSendStock.Enabled = false;
                StockT = new bravaNia.Utils.StockTransfer(DB);
                StockT.ConnectionTime = DateTime.Now;
                StockT.ConnectionId = DB.SaveOperatorStockTransferConnection(StockT.ConnectionVersion.ToString(), StockT.ConnectionTime);
                StockT.ConnectionIsFinished += new System.EventHandler(StockSynchDisconnected_Event);
                StockT.DataReceiveStart += new System.EventHandler(StockTransferStarted_Event);
                StockT.Synch();

                SynchTmr = new System.Windows.Forms.Timer();
                SynchTmr.Interval = 1000;
                SynchTmr.Tick += new EventHandler(WaitForNewSynch);
                SynchTmr.Enabled = true;
            }
        }

        /// <summary>
        /// Each tick takes a second off the countdown. At 0 the session is ended through
        /// EnableStockSync unless data has started arriving, and the timer disposes itself either
        /// way; starting at 20, it acts on the 21st tick.
        /// </summary>
        private void WaitForNewSynch(object sender, EventArgs eArgs)
        {
            if (StockSynchCountDown == 0)
            {
                if (!StockSynchConnectionContinue)
                {
                    EnableStockSync();
                }
                SynchTmr.Dispose();
                return;
            }
            StockSynchCountDown--;
        }
        public void StockTransferStarted_Event(object sender, System.EventArgs e)
        {
            StockTransferStarted();
        }
        /// <summary>
        /// Marshals to the GUI thread before setting the flag, so it is written on the thread where
        /// WaitForNewSynch reads it.
        /// </summary>
        public void StockTransferStarted()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(StockTransferStarted));
                return;
            }
            StockSynchConnectionContinue = true;
        }
        /// <summary>
        /// Records the session's ids, versions, result and byte counts (0 when no packer exists) on
        /// the connection row created at start, then re-enables stock sync.
        /// </summary>
        public void StockSynchDisconnected_Event(object sender, System.EventArgs e)
        {
            int uploadedBytes = (StockT.Packer == null ? 0 : StockT.Packer.totalUploadedBytes);
            int downloadedBytes = (StockT.Packer == null ? 0 : StockT.Packer.totalDownloadedBytes);
            DB.UpdateOperatorStockTransferConnection(StockT.ConnectionId, StockT.OperatorConnectionId, StockT.OperatorVersion, StockT.OperatorConnectionVersion, uploadedBytes, downloadedBytes, (int)StockT.ConnectionResult, DateTime.Now);
            EnableStockSync();
        }
        /// <summary>
        /// Ends a stock session on the GUI thread: stops the countdown, disconnects, re-enables the
        /// menu item and pops the wait cursor. Unless the packer reports it is disconnecting on its
        /// own, a normal sync starts next; DB.Destructor runs last.
        /// </summary>
        public void EnableStockSync()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(EnableStockSync));
                return;
            }
            StockSynchCountDown = 0;
            try
            {
                StockT.Packer.Disconnect();
            }
            catch
            {
            }

            miSendStock.Enabled = true;
            StockSynchConnectionContinue = false;
            GC.Collect();
            try
            {
                Common.PopCursor();
            }
            catch
            {
            }
            if (StockT.Packer == null || !StockT.Packer.disconnecting)
            {
                btnSynch_Click(null, null);
            }
            DB.Destructor();
        }
        /// <summary>
        /// Same shape as the framework's MethodInvoker; inside this class every MethodInvoker
        /// refers to this nested type.
        /// </summary>
        public delegate void MethodInvoker();

        private void miOpenDay_Click(object sender, System.EventArgs e)
        {
            DialogResult dlgres = DialogResult.Yes;
            dlgres = MessageBox.Show(Resource.Get("frmMain.openday") + " " + DateTime.Today.ToShortDateString(), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (dlgres == DialogResult.Yes)
            {
                if (DB.CheckDailyOperations("DayOpenDate"))
                {
                    MessageBox.Show(Resource.Get("frmMain.daywasopenbefore"));
                    return;
                }
                DB.OpenDailyOperation("DayOpenDate");
            }
        }

        private void miCloseDay_Click(object sender, System.EventArgs e)
        {
            DialogResult dlgres = DialogResult.Yes;
            dlgres = MessageBox.Show(Resource.Get("frmMain.endday") + " " + DateTime.Today.ToShortDateString(), Resource.Get("attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (dlgres == DialogResult.Yes)
            {
                if (DB.CheckDailyOperations("DayEndDate"))
                {
                    MessageBox.Show(Resource.Get("frmMain.daywasclosedbefore"));
                    return;
                }
                DB.OpenDailyOperation("DayEndDate");
            }
        }

        private void miDayOperations_Click(object sender, EventArgs e)
        {
            frmDailyOperations f = new frmDailyOperations(DB);
            Common.ShowDialog(f);
            f.Dispose();
        }
        private void miInvoiceNo_Click(object sender, EventArgs e)
        {
            ChangeDocumentNumber(DocumentTypes.Invoice);
        }
        private void miBackOrderNo_Click(object sender, EventArgs e)
        {
            ChangeDocumentNumber(DocumentTypes.BackOrder);
        }
        private void miStockNo_Click(object sender, EventArgs e)
        {
            ChangeDocumentNumber(DocumentTypes.Dispatch);
        }

        private void miPaymentNo_Click(object sender, EventArgs e)
        {
            ChangeDocumentNumber(DocumentTypes.Payment);
        }

        /// <summary>
        /// Numbers passed to frmDocumentNo; they are not consecutive, so the explicit values
        /// matter.
        /// </summary>
        public enum DocumentTypes
        {
            Invoice = 1,
            Payment = 2,
            Dispatch = 3,
            BackOrder = 6
        };
        /// <summary>
        /// Opens the document number dialog for one series, passing the DocumentTypes value as its
        /// number; getDocNo runs only when the user confirms.
        /// </summary>
        private void ChangeDocumentNumber(DocumentTypes whichdocumenttype)
        {
            frmDocumentNo dlg = new frmDocumentNo(Resource.Get("frmMain.docno"), DB, (int)whichdocumenttype);
            if (Common.ShowDialog(dlg) == DialogResult.OK)
            {
                dlg.getDocNo();
            }
            dlg.Dispose();
            GC.Collect();
        }

        /// <summary>
        /// Director tool: after a salesman and route are picked, fetches their customer ids from
        /// Settings.MobileUrl as a '|'-separated string, then the in-store content for each id.
        /// Empty content, content ending in "\n;" and ids without a local customer are skipped; the
        /// rest is written under codePath\instore, created when missing. Any failure ends the loop
        /// silently.
        /// </summary>
        private void miGetData_Click(object sender, EventArgs e)
        {
            frmManager mng = new frmManager();
            try
            {
                Common.PushCursor(Cursors.WaitCursor);
                if (Common.ShowDialog(mng) == DialogResult.OK)
                {
                    setGPRSActive();

                    string designsids = Http.Get(Settings.MobileUrl + "customerlist.do?sid=" + (int)mng.cbSalesman.SelectedValue + "&rpid=" + (int)mng.cbRoute.SelectedValue);
                    string[] designs = designsids.Split("|".ToCharArray());
                    if (designs != null && designs.Length > 0)
                    {
                        foreach (string oneid in designs)
                        {
                            string content = Http.Get(Settings.MobileUrl + "/instore.do?cid=" + oneid);
                            if (content.Length == 0 || content.EndsWith("\n;"))
                            {
                                continue;
                            }
                            int customerID = DB.getCustomerIdFromMainId(int.Parse(oneid));
                            if (customerID > 0)
                            {
                                string PATH = codePath + "\\instore\\";

                                if (!System.IO.Directory.Exists(PATH))
                                {
                                    System.IO.Directory.CreateDirectory(PATH);
                                }
                                string filename = this.DB.GetInstoreFileName(customerID);
                                if (!filename.StartsWith(PATH))
                                    filename = PATH + filename;
                                System.IO.StreamWriter sw = new System.IO.StreamWriter(filename);
                                sw.Write(content);
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                Common.PopCursor();
            }
            mng.Dispose();
        }

        /// <summary>
        /// The file explorer, browser and connection parameter items each sit behind frmUnlockCode
        /// with their own number.
        /// </summary>
        private void miFileExplorer_Click(object sender, EventArgs e)
        {
            frmUnlockCode ufc = new frmUnlockCode(1);
            if (Common.ShowDialog(ufc) == DialogResult.OK)
            {
                Utils.Shell.FileExplorer();
            }
            ufc.Dispose();
        }

        private void miInternetExplorer_Click(object sender, EventArgs e)
        {
            frmUnlockCode ufc = new frmUnlockCode(2);
            if (Common.ShowDialog(ufc) == DialogResult.OK)
            {
                Utils.Shell.InternetExplorer();
            }
            ufc.Dispose();
        }

        private void miTestConnection_Click(object sender, EventArgs e)
        {
            frmTestConn tc = new frmTestConn();
            Common.ShowDialog(tc);
            tc.Dispose();
            tc = null;
        }

        /// <summary>
        /// After the unlock code, the parameters dialog opens in a mode chosen from password;
        /// changed settings refresh the server menu captions.
        /// </summary>
        private void miChangeConnParameters_Click(object sender, EventArgs e)
        {
            frmUnlockCode ufc = new frmUnlockCode(3);
            frmChangeParameters cp = null;
            if (Common.ShowDialog(ufc) == DialogResult.OK)
            {
                if (string.Equals(string.Empty, password))
                    cp = new frmChangeParameters(this.DB, 2);
                else
                    cp = new frmChangeParameters(this.DB, 1);

                Common.ShowDialog(cp);
                if (cp.SettingsChanged)
                {
                    miServer1.Text = Settings.serverName;
                    miServer2.Text = Settings.alternateServerName;
                }
                cp.Dispose();
                cp = null;
            }
            ufc.Dispose();
        }

        /// <summary>
        /// Shows the stock loading demand form under a wait cursor.
        /// </summary>
        private void miLoadOrder_Click(object sender, EventArgs e)
        {
            Common.PushCursor(Cursors.WaitCursor);
            bravaNia.src.GUI.frmStockLoadingDemand frm = new src.GUI.frmStockLoadingDemand();
            Common.ShowDialog(frm);
            frm.Dispose();
            frm = null;
            GC.Collect();
            try
            {
                Common.PopCursor();
            }
            catch
            {
            }
        }

        private void miSetPrinter_Click(object sender, EventArgs e)
        {
            src.GUI.frmSetPrinter frm = new src.GUI.frmSetPrinter();
            Common.ShowDialog(frm);
        }
    }
}
