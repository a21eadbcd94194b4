/*
 * Tests of the customer list form (frmCustList), each on a fresh database in its own temp folder.
 * The constructor builds the schema, adds one customer with its address on one route, and
 * snapshots the permissions table; Dispose restores that table, closes the connection and deletes
 * the folder. Tests either open the list through the SharedForms helpers (ListAfter) or build the
 * form directly inside Ui and reach its private members by reflection. They change static state
 * (Settings.PermissionsTable, clsDB.MainThreadJob, frmMain.self, frmMain.codePath), so they belong
 * to the "clsDB" collection, whose tests xUnit does not run in parallel, and every test puts back
 * what it changed.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.GUI;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;
using static bravaNia.Tests.SharedForms;

namespace bravaNia.Tests
{
    /// <summary>
    /// Jobs of the customer list (frmCustList) on a database with one customer on a route, each
    /// test in its own temp folder.
    /// </summary>
    [Collection("clsDB")]
    public class CustListTests : IDisposable
    {
        private readonly string dir;
        private readonly clsDB db;
        private readonly System.Collections.Hashtable saved;

        public CustListTests()
        {
            dir = TestDatabase.NewFolder("custlist");
            db = new clsDB();
            db.CreateDbStructure();
            // The customer's bill and ship address both point to address 1. Its MainID 7 is the
            // cid the in-store data test expects in the request.
            Exec("INSERT INTO tblAddress (ID, MainID, Address1, Passive) VALUES (1, 7, 'Cumhuriyet Cd. 5', -1)");
            Exec("INSERT INTO tblCustomer (ID, MainID, Name, ExtCode, BillAddressID, ShipAddressID, Passive, Balance) VALUES (1, 7, 'Bakkal Ahmet', 'C001', 1, 1, -1, 0)");
            Exec("INSERT INTO tblRoute (ID, MainID, Name, Passive) VALUES (1, 1, 'Pazartesi', -1)");
            Exec("INSERT INTO tblCustomerOnRoute (CustomerID, RouteID, RouteType, CustomerPosition, Passive) VALUES (1, 1, 4, 1, -1)");
            // Tests write entries into the shared static Hashtable, so a copy is kept for Dispose
            // to put back.
            saved = (System.Collections.Hashtable)Settings.PermissionsTable.Clone();
        }

        public void Dispose()
        {
            // The permissions the tests set are taken back.
            Settings.PermissionsTable = saved;
            // The connection is closed first so that the folder's database file is no longer in
            // use when the folder is deleted.
            db.sqlConnection.Close();
            Directory.Delete(dir, true);
        }

        private void Exec(string sql)
        {
            // Values are written into the SQL text itself, so each statement runs without
            // parameters on the same connection the form uses.
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>A second customer, Market Ayşe, on route 2.</summary>
        private void AddSecondCustomer()
        {
            Exec("INSERT INTO tblAddress (ID, MainID, Address1, Passive) VALUES (2, 8, 'Atatürk Cd. 12', -1)");
            Exec("INSERT INTO tblCustomer (ID, MainID, Name, ExtCode, BillAddressID, ShipAddressID, Passive, Balance) VALUES (2, 8, 'Market Ayşe', 'C002', 2, 2, -1, 0)");
            Exec("INSERT INTO tblRoute (ID, MainID, Name, Passive) VALUES (2, 2, 'Salı', -1)");
            Exec("INSERT INTO tblCustomerOnRoute (CustomerID, RouteID, RouteType, CustomerPosition, Passive) VALUES (2, 2, 4, 1, -1)");
        }

        /// <summary>
        /// Opens the customer list as frmMain's Customers button does, runs the step on it, goes
        /// back, and gives the names the list showed after the step.
        /// </summary>
        private string[] ListAfter(Action<frmCustList> step)
        {
            // This stays null if the handler never runs, for example when the form is not opened.
            string[] names = null;
            OpenCustomerList(db, new Driver().On<frmCustList>(f =>
            {
                step(f);
                names = ((DataTable)Field(f, "dtRoute")).Rows.Cast<DataRow>().Select(r => (string)r["NAME"]).ToArray();
                // Going back closes the list so that OpenCustomerList returns.
                Click(f, "miBack_Click");
            }));
            return names;
        }

        [Fact]
        public void AnotherDayListsThatDaysCustomers()
        {
            // route 1 today, route 2 tomorrow; permission 1 offers the other days
            AddSecondCustomer();
            string today = DateTime.Today.ToString("yyyy-MM-dd"), tomorrow = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            Exec("INSERT INTO tblRoutePattern (RoutePatternId, RouteID, RoutePosition, Passive) VALUES (1, 1, 1, -1)");
            Exec("INSERT INTO tblRoutePattern (RoutePatternId, RouteID, RoutePosition, Passive) VALUES (1, 2, 2, -1)");
            // This clears any rows already there, so only the rows inserted below name routes for
            // these two days.
            Exec("DELETE FROM tblRouteCalendar WHERE routeDay IN ('" + today + "', '" + tomorrow + "')");
            Exec("INSERT INTO tblRouteCalendar (RouteID, routeDay) VALUES (1, '" + today + "')");
            Exec("INSERT INTO tblRouteCalendar (RouteID, routeDay) VALUES (2, '" + tomorrow + "')");
            Settings.PermissionsTable[1] = "1";

            // the day combo: every customer, today, tomorrow
            Assert.Equal(new[] { "Market Ayşe" }, ListAfter(f => f.cbRoute.SelectedIndex = 2));
        }

        [Fact]
        public void SalesmanListsOnlyHisCustomers()
        {
            // Bakkal Ahmet is salesman 1's, Market Ayşe salesman 2's; permission 159 shows the salesman combo
            AddSecondCustomer();
            Exec("INSERT INTO tblSalesMan (ID, UserName, Password, Name, Surname, Passive, Active) VALUES (1, 'AHMET', '', 'Ahmet', 'Yılmaz', -1, 1)");
            Exec("INSERT INTO tblSalesMan (ID, UserName, Password, Name, Surname, Passive, Active) VALUES (2, 'MEHMET', '', 'Mehmet', 'Kaya', -1, 1)");
            // This gives customer 1 salesman 1 and customer 2 salesman 2.
            Exec("UPDATE tblCustomer SET DefaultSalesmanId = ID");
            Settings.PermissionsTable[159] = "1";

            // Selecting value 2, Mehmet, leaves only his customer.
            Assert.Equal(new[] { "Market Ayşe" }, ListAfter(f => ((ComboBox)Field(f, "cbSalesMan")).SelectedValue = 2));
        }

        [Fact]
        public void VisitedCountCountsTodaysVisitOnTheRoute()
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            Exec("INSERT INTO tblRoutePattern (RoutePatternId, RouteID, RoutePosition, Passive) VALUES (1, 1, 1, -1)");
            Exec("DELETE FROM tblRouteCalendar WHERE routeDay = '" + today + "'");
            Exec("INSERT INTO tblRouteCalendar (RouteID, routeDay) VALUES (1, '" + today + "')");
            // One visit today by the route's only customer, so the expected label reads "1/1".
            Exec("INSERT INTO tblVisit (CustomerID, CustomerMainID, StartTime, FinishTime) VALUES (1, 7, '" + today + " 10:00:00.000', '" + today + " 10:10:00.000')");
            // on the route for orders and visits as well (type 7 = 1 | 2 | 4)
            Exec("UPDATE tblCustomerOnRoute SET RouteType = 7");

            string visited = null;
            Ui(() =>
            {
                frmCustList list = new frmCustList(db);
                // The constructor alone fills the label, so no step on the form is needed before
                // reading it.
                visited = ((Label)list.GetType().GetField("txtVisitedCust", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(list)).Text;
                list.Dispose();
            });

            Assert.Equal("1/1", visited);
        }

        [Fact]
        public void ListThatFailedToOpenIsFinalizedWithoutError()
        {
            // permission 134 waits for the products' warm-up thread, which was never started
            Settings.PermissionsTable[134] = "1";
            System.Threading.Thread job = clsDB.MainThreadJob;
            // With the warm-up thread left null, the constructor throws. The finally block
            // restores the thread for later tests.
            clsDB.MainThreadJob = null;
            Exception error = null;
            try
            {
                Ui(() =>
                {
                    // the constructor run on an object kept aside, so its finalizer can be run here
                    frmCustList list = (frmCustList)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmCustList));
                    Assert.ThrowsAny<Exception>(() => typeof(frmCustList).GetConstructor(new[] { typeof(clsDB) }).Invoke(list, new object[] { db }));
                    // Record.Exception returns whatever Finalize threw, or null if it threw
                    // nothing.
                    error = Record.Exception(() => typeof(frmCustList).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, null));
                    // This keeps the garbage collector from running the finalizer a second time
                    // later.
                    GC.SuppressFinalize(list);
                });
            }
            finally
            {
                clsDB.MainThreadJob = job;
            }

            Assert.Null(error);
        }

        [Fact]
        public void PastPaymentsListTheCustomersPayment()
        {
            Exec("INSERT INTO tblVisit (ID, CustomerID, StartTime, FinishTime) VALUES (5, 1, '2026-12-01 10:00:00', '2026-12-01 10:10:00')");
            Exec("INSERT INTO tblPaymentTypes (ID, Name, IsOpen, EffectBalance, Passive, IsVisible) VALUES (1, 'Nakit', 0, 1, -1, 1)");
            // The amount is stored as 5000 and the dialog is expected to show 50 in "N" format, a
            // factor of 100.
            Exec("INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, PaymentDate, Amount, Cancel, Passive) VALUES (5, 1, '2026-12-01', 5000, -1, -1)");

            // The list the dialog shows is read and the dialog closed; a message box instead is kept.
            string shown = null;
            Ui(() =>
            {
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
                {
                    // The timer ticks on the UI thread while the modal dialog's message loop runs,
                    // so the dialog can be read and closed from here.
                    timer.Interval = 50;
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms)
                            if (shown == null && f is frmSelection)
                            {
                                shown = (string)((DataTable)((frmSelection)f).dataGrid1.DataSource).Rows[0][0];
                                // Setting DialogResult on a modal form closes it, letting
                                // DisplayPayments return.
                                f.DialogResult = DialogResult.Cancel;
                                return;
                            }
                            else if (shown == null && f.GetType().Name == "MessageBoxForm")
                            {
                                // Recording the message box turns a missing list into a failed
                                // assertion instead of a dialog that never closes.
                                shown = "message box";
                                f.Close();
                                return;
                            }
                    };
                    timer.Start();
                    frmCustList.DisplayPayments(1, "Bakkal Ahmet", db);
                }
            });
            Assert.Equal(50.0.ToString("N") + " 2026-12-01", shown);
        }

        [Fact]
        public void AccountStatementListsThePaymentTakenInAVisit()
        {
            // The print output lands in a file named after Settings.PaymentPort. Deleting it first
            // means the assertion reads only this run's output.
            string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print"), Settings.PaymentPort + ".txt");
            if (File.Exists(file)) File.Delete(file);
            // as a payment taken in a visit writes it
            db.insertPaymentTransactionTable(1, 0, 95, -1, -95, 5, 2, "T100", 5, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);

            Ui(() =>
            {
                frmCustList list = new frmCustList(db);
                // Row 0 is the only customer, and it must be selected before the print handler
                // runs.
                list.GetType().GetMethod("selectRow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { 0 });
                list.GetType().GetMethod("miCustomerStatementPrint_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { null, EventArgs.Empty });
                list.Dispose();
            });

            // The decimal separator may be a dot or a comma, so the check holds in any culture.
            Assert.Matches(@"T100 .*95[.,]00", File.ReadAllText(file));
        }

        [Fact]
        public void LatestInstoreDataIsSavedWithItsTurkishLetters()
        {
            // The web address of the central server (MobileUrl), answered by a listener here.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            HttpListener web = new HttpListener();
            web.Prefixes.Add("http://127.0.0.1:" + port + "/");
            web.Start();
            string asked = null;
            // This answers exactly one request. It records the query string and replies with UTF-8
            // text holding a Turkish dotless ı and a literal "%20", both of which must reach the
            // file unchanged.
            Thread server = new Thread(() =>
            {
                HttpListenerContext ctx = web.GetContext();
                asked = ctx.Request.Url.Query;
                byte[] body = Encoding.UTF8.GetBytes("001|Raf payı|%20;");
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });
            // As a background thread, it cannot keep the test process alive. Closing the listener
            // in the finally block ends the blocked GetContext.
            server.IsBackground = true;
            server.Start();

            string oldUrl = Settings.MobileUrl;
            string oldCodePath = frmMain.codePath;
            frmMain previousMain = frmMain.self;
            Settings.SetXmlSettings("MobileUrl", "http://127.0.0.1:" + port + "/");
            try
            {
                Ui(() =>
                {
                    // Constructing frmMain sets frmMain.self, which the load handler uses. It is
                    // disposed below and the earlier value is restored in the finally block.
                    new frmMain();
                    // This points codePath at the test folder so the instore file is written there
                    // and deleted with it.
                    frmMain.codePath = dir;
                    frmCustList list = new frmCustList(db);
                    list.GetType().GetMethod("selectRow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { 0 });
                    list.GetType().GetMethod("miLoadData_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { null, EventArgs.Empty });
                    list.Dispose();
                    frmMain.self.Dispose();
                });
            }
            finally
            {
                frmMain.self = previousMain;
                frmMain.codePath = oldCodePath;
                Settings.SetXmlSettings("MobileUrl", oldUrl);
                web.Close();
            }

            // The request identifies the customer by its MainID, 7, not by its ID, 1.
            Assert.Equal("?cid=7", asked);
            Assert.Equal("001|Raf payı|%20;", File.ReadAllText(Path.Combine(Path.Combine(dir, "instore"), "000001_000000z.ins")));
        }
    }
}
