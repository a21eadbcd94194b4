/*
 * Drives two items of the main screen's menu end to end on an STA thread, with a Driver answering
 * the dialogs they open. One test saves a stock loading demand for a single product; the other
 * runs the get-data command twice against a local sync server stub. Each test makes its own
 * database and adds the rows it needs. It then checks the tables or files left once the UI thread
 * is done.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.GUI;
using bravaNia.Utils;
using Xunit;
using static bravaNia.Tests.SharedForms;

namespace bravaNia.Tests
{
    /// <summary>
    /// Items of the main screen's "Cihaz" menu.
    /// </summary>
    public partial class StartTests
    {
        [Fact]
        public void LoadingDemandSavesTheKeyedAmountOfTheChosenProduct()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // Passive -1 marks the product live. UnitID 2 and Unit2X 12 are expected to be copied
            // into the demand detail.
            Exec(db, "INSERT INTO tblProduct (ID, ExtCode, Name, DisplayOrder, UnitID, Unit2X, ProductTypeID, Passive) VALUES (5, 'P5', 'Un 1 kg', 1, 2, 12, 1, -1)");
            Ui(() =>
            {
                frmMain main = NewMain(db);
                // The frmStockLoadingDemand step opens frmUpDown from inside a handler. The
                // Driver's timer keeps ticking in that nested modal loop, so the frmUpDown step
                // runs before miProducts_Click returns.
                using (new Driver().Start()
                    .On<bravaNia.src.GUI.frmStockLoadingDemand>(f =>
                    {
                        ((ListView)Field(f, "lvProducts")).Items[0].Selected = true;
                        Click(f, "miProducts_Click");
                        Click(f, "miSave_Click");
                    })
                    .On<frmUpDown>(f =>
                    {
                        // Only Text is set, so a saved amount of 4 shows that OK takes the typed
                        // text rather than the old Value.
                        f.numericUpDown.Text = "4"; // typed, not yet taken into Value
                        Click(f, "miOK_Click");
                    }))
                {
                    Click(main, "miLoadOrder_Click");
                }
            });
            var detail = db.getDataTable("SELECT ProductId, Amount, UnitId, Unit2x FROM tblStockLoadingDemandDetail").Rows.Cast<System.Data.DataRow>().Single();
            // Expected values: product 5, amount 4, and the product's own unit 2 and Unit2X 12.
            Assert.Equal(new object[] { 5, 4, 2, 12.0 }, new object[] { Convert.ToInt32(detail[0]), Convert.ToInt32(detail[1]), Convert.ToInt32(detail[2]), Convert.ToDouble(detail[3]) });
        }

        [Fact]
        public void GetDataStoresTheInstoreDataOfTheRoutesCustomersEachTime()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // Route 1 of the server replacement's data (customers 1 and 2; customer 1 has instore data), on today's calendar.
            Exec(db, "INSERT INTO tblCustomer (MainID, ExtCode, Name, Passive) VALUES (1, 'C001', 'Bakkal Ali', -1)");
            Exec(db, "INSERT INTO tblRoute (MainID, Name, Passive) VALUES (1, 'Pazartesi', -1)");
            Exec(db, "INSERT INTO tblRoutePattern (RoutePatternID, RouteID, RoutePosition, Passive) SELECT 1, ID, 1, -1 FROM tblRoute WHERE MainID = 1");
            Exec(db, "INSERT INTO tblRouteCalendar (RouteID, RouteDay, Passive) SELECT ID, '" + DateTime.Today.ToString("yyyy-MM-dd") + "', -1 FROM tblRoute WHERE MainID = 1");
            string dir = Path.GetDirectoryName(Settings.DatabasePath);
            // The stub serves the data in the folder found by ServerData and keeps its files under
            // store in the test's folder.
            var server = new bravaNia.Stubs.SyncServer.SyncServer(ServerData(), Path.Combine(dir, "store"));
            server.Start(0, 0);
            // Saved here and restored in finally, since Settings and frmMain.codePath are static
            // and shared with other tests.
            string url = Settings.MobileUrl, codePath = frmMain.codePath;
            Settings.SetXmlSettings("MobileUrl", "http://127.0.0.1:" + server.HttpPort + "/");
            try
            {
                Ui(() =>
                {
                    frmMain main = NewMain(db);
                    // The instore files land under codePath, so pointing it at the test folder
                    // lets the asserts read them.
                    frmMain.codePath = dir;
                    // Two runs, each expected to write its own file, so a second fetch must not be
                    // skipped.
                    for (int i = 0; i < 2; i++)
                    {
                        using (new Driver().Start().On<frmManager>(f => Click(f, "miOK_Click")))
                            Click(main, "miGetData_Click");
                    }
                });
            }
            finally
            {
                server.Stop();
                Settings.SetXmlSettings("MobileUrl", url);
                frmMain.codePath = codePath;
            }
            string[] files = Directory.GetFiles(Path.Combine(dir, "instore"));
            Assert.Equal(2, files.Length);
            // Both runs store the same instore data for the route's customers.
            Assert.All(files, f => Assert.StartsWith("1,2,3\r\n1|4|12.5|", File.ReadAllText(f)));
        }

        private static string ServerData()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "stubs/SyncServer/company.txt")))
            {
                // TrimEnd keeps a trailing slash from making GetDirectoryName return the same
                // folder. Each pass goes one level up until the stub data is found.
                d = Path.GetDirectoryName(d.TrimEnd('/'));
            }
            return Path.Combine(d, "stubs/SyncServer");
        }
    }
}
