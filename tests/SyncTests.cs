using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.GUI;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    /// <summary>
    /// frmMain's sync against the server replacement (stubs/SyncServer), started in-process on a
    /// free loopback port with the data of stubs/SyncServer and a store in the test's temp folder.
    /// </summary>
    [Collection("clsDB")]
    public class SyncTests : IDisposable
    {
        /// <summary>
        /// The test's own folder. It becomes frmMain's codePath and is deleted in Dispose.
        /// </summary>
        private readonly string dir;
        /// <summary>
        /// The server's store, which holds uploads, update and commands.txt.
        /// </summary>
        private readonly string store;
        private readonly bravaNia.Stubs.SyncServer.SyncServer server;
        private readonly clsDB db;
        private readonly frmMain main;

        public SyncTests()
        {
            dir = TestDatabase.NewFolder("sync");
            // toBeSend must exist before any sync. The order test checks that it is left empty.
            Directory.CreateDirectory(Path.Combine(dir, "toBeSend"));
            store = Path.Combine(dir, "store");
            server = new bravaNia.Stubs.SyncServer.SyncServer(DataFolder(), store);
            // Port 0 is passed to Start, and the port the server ends up on is read back from
            // server.Port below.
            server.Start(0, -1);

            // Settings is static, so these values stay in force for later code in the process
            // until another test sets them again.
            Settings.SetXmlSettings("ServerName", "127.0.0.1");
            Settings.SetXmlSettings("ServerPort", server.Port.ToString());
            db = new clsDB();
            db.CreateDbStructure();

            main = new frmMain();
            // codePath is static and is pointed at the test folder. The update test expects db.txt
            // to land there.
            frmMain.codePath = dir;
            // DB is a non-public field, set by reflection as the login would set it.
            typeof(frmMain).GetField("DB", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, db);
            main.salesMan = new clsSalesMan();
            // ID 1 matches the uploads folder that Uploads() reads.
            main.salesMan.ID = 1;
        }

        public void Dispose()
        {
            // The server closes a session some time after the sync has ended; frmMain's disconnect then runs on the
            // socket thread, against whatever database Settings names by then, and may leave a message box open
            // there. This test's main screen goes with its database, so its socket's late disconnect goes too.
            clsPacker packer = (clsPacker)typeof(frmMain).GetField("packer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
            // Cleared first, so that a disconnect arriving after this point runs no handler.
            packer.OnDisconnect = null;
            // Waits up to 100 rounds of 100 ms, about ten seconds, for a disconnect already under
            // way to finish before the server and database go.
            for (int i = 0; i < 100 && packer.disconnecting; i++)
                System.Threading.Thread.Sleep(100);
            server.Stop();
            main.Dispose();
            db.sqlConnection.Close();
            // Any error while deleting the folder is ignored, so cleanup cannot fail the test.
            try { Directory.Delete(dir, true); } catch { }
        }

        private static string DataFolder()
        {
            string d = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the output folder one parent at a time until
            // stubs/SyncServer/company.txt is found. TrimEnd('/') drops a trailing slash, because
            // GetDirectoryName would otherwise return the same folder, for example "a/b" for
            // "a/b/".
            while (!File.Exists(Path.Combine(d, "stubs/SyncServer/company.txt")))
            {
                d = Path.GetDirectoryName(d.TrimEnd('/'));
            }
            return Path.Combine(d, "stubs/SyncServer");
        }

        // btnSynch_Click as the sync button runs it, until the server has closed the session.
        private void Sync()
        {
            FieldInfo complete = typeof(frmMain).GetField("TransferComplete", BindingFlags.Instance | BindingFlags.NonPublic);
            // Reset to false before the click. An earlier sync on the same form left it true, and
            // the wait loop would then end at once.
            complete.SetValue(main, false);
            // A null sender and null args, as from the sync button. The automatic turn passes the
            // replicator as sender instead.
            typeof(frmMain).GetMethod("btnSynch_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { null, null });
            DateTime end = DateTime.Now.AddSeconds(60);
            // Waits up to 60 seconds, calling DoEvents so that work posted to the UI thread can
            // run.
            while (!(bool)complete.GetValue(main) && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // Fails the test with a message if TransferComplete never turned true.
            Assert.True((bool)complete.GetValue(main), "sync did not finish");
        }

        /// <summary>
        /// Runs any statement through ExecuteScalar. The tests also use it for inserts and a CREATE
        /// TRIGGER, where the value is ignored, and expect null when no row matches.
        /// </summary>
        private object Scalar(string sql)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            object value = cmd.ExecuteScalar();
            cmd.Dispose();
            return value;
        }

        private string Uploads()
        {
            // store/uploads/1, the upload folder for salesman 1.
            return Path.Combine(Path.Combine(store, "uploads"), "1");
        }

        [Fact]
        public void FirstSyncFillsAnEmptyDatabaseWithTheCompanysData()
        {
            // The fresh database has no salesmen before the first sync.
            Assert.Equal(0, db.getSalesmanCount());

            Sync();

            // AHMET, Market Ayşe, three products and a van stock of 120 are expected from the
            // stub's data folder.
            Assert.Equal("AHMET", Scalar("SELECT UserName FROM tblSalesMan WHERE ID = 1"));
            Assert.Equal("Market Ayşe", Scalar("SELECT Name FROM tblCustomer WHERE MainID = 2"));
            Assert.Equal(3, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblProduct")));
            Assert.Equal(120, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
            // The upload folder must not hold a sqlerrors.txt.
            Assert.False(File.Exists(Path.Combine(Uploads(), "sqlerrors.txt")));
        }

        [Fact]
        public void SyncRunsAgainAfterAnAutomaticTurnFoundNoServer()
        {
            // The automatic replication's turn finds no server under the name (no network to look it up).
            Settings.SetXmlSettings("ServerName", "nosuchhost.invalid");
            // Dialogs collects the message boxes shown during the turn, so the failure message can
            // be checked without anyone closing it.
            using (Dialogs dialogs = new Dialogs())
            {
                object replicator = typeof(frmMain).GetField("replicator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main);
                // Passing the replicator as sender makes the click act as the automatic turn.
                typeof(frmMain).GetMethod("btnSynch_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(main, new object[] { replicator, null });
                // The joined messages become the assert's failure text.
                Assert.True(dialogs.Messages.Contains(Resource.Get("frmMain.couldnotconnecttoserver")), string.Join(" | ", dialogs.Messages));
            }
            // The reachable name is restored before the manual sync that must still work after the
            // failed turn.
            Settings.SetXmlSettings("ServerName", "127.0.0.1");

            Sync();

            Assert.Equal("AHMET", Scalar("SELECT UserName FROM tblSalesMan WHERE ID = 1"));
        }

        [Fact]
        public void OrderSavedBeforeASyncArrivesAtTheServerAndIsMarkedSent()
        {
            // A first sync brings in the customers and the salesman that the order refers to.
            Sync();
            Scalar("INSERT INTO tblOrderList (CustomerID, DocumentBeginNo, OrderDate, Passive, Cancel) VALUES (1, 'S-1', '2026-01-05 10:00:00', -1, -1)");
            int orderId = Convert.ToInt32(Scalar("SELECT MAX(ID) FROM tblOrderList"));
            // The visit is linked to the order and starts with isSent 1 and UniqueId v1.
            Scalar("INSERT INTO tblVisit (OrderListID, CustomerID, isSent, UniqueId) VALUES (" + orderId + ", 1, 1, 'v1')");

            Sync();

            // The uploaded file's name carries the order id and the visit's UniqueId, so exactly
            // one match is expected.
            string[] files = Directory.GetFiles(Uploads(), "*_" + orderId + "_1_v1*");
            Assert.Single(files);
            Assert.Contains("S-1", File.ReadAllText(files[0]));
            // After the upload, the visit's isSent is -1.
            Assert.Equal(-1, Convert.ToInt32(Scalar("SELECT isSent FROM tblVisit WHERE UniqueId = 'v1'")));
            // Nothing is left waiting in toBeSend.
            Assert.Empty(Directory.GetFiles(Path.Combine(dir, "toBeSend")));
        }

        /// <summary>
        /// A sales invoice of product 1 (amount in hundredths) as a visit saved it, its pieces moved
        /// out of the van, and the server's one-time command that cancels it. Returns its list id.
        /// </summary>
        private int InvoiceToCancel(string documentNo, int amount, int pieces, out int customerId, out int visitId)
        {
            // The customer with MainID 1, which the first sync brought in.
            customerId = Convert.ToInt32(Scalar("SELECT ID FROM tblCustomer WHERE MainID = 1"));
            Scalar("INSERT INTO tblOrderList (CustomerID, DocumentBeginNo, OrderDate, Passive, Cancel, LocalServerTransferState, Warehousetype) VALUES (" + customerId + ", '" + documentNo + "', '2026-01-05 10:00:00', -1, -1, 1, 1)");
            int orderId = Convert.ToInt32(Scalar("SELECT MAX(ID) FROM tblOrderList"));
            // Amount is in hundredths, so 1000 is 10 pieces and 250 is 2.5 pieces. The pieces that
            // left the van are passed separately.
            Scalar("INSERT INTO tblOrderDetails (OrderListID, ProductID, Amount, SelectedUnitX, OrderDetailType) VALUES (" + orderId + ", 1, " + amount + ", 100, 1)");
            // The visit's UniqueId is the document number itself.
            Scalar("INSERT INTO tblVisit (OrderListID, CustomerID, isSent, UniqueId) VALUES (" + orderId + ", " + customerId + ", -1, '" + documentNo + "')");
            visitId = Convert.ToInt32(Scalar("SELECT MAX(ID) FROM tblVisit"));
            // Takes the pieces out of the van and logs that stock movement against the order and
            // the visit.
            db.decrementStock(1, pieces, "-", null);
            db.insertStockTransactionTable(1, pieces, -1, orderId, 3, documentNo, DateTime.Now, 1, visitId, null);
            // One caret-separated line carrying the visit id, the document number and 1, for the
            // stub to hand over at the next sync.
            File.WriteAllText(Path.Combine(store, "commands.txt"), "CancelInvoice^" + visitId + "^" + documentNo + "^1\n");
            return orderId;
        }

        [Fact]
        public void CancelInvoiceLineReversesTheInvoicesStockAndBalance()
        {
            Sync();
            int customerId, visitId;
            // a sales invoice of 10 pieces of product 1 for 125.00, as the visit saved it
            int orderId = InvoiceToCancel("F-7", 1000, 10, out customerId, out visitId);
            // Books 125 to the customer against the order, so the cancel has an amount to take
            // back.
            db.insertPaymentTransactionTable(customerId, 0, 125, 1, 125, orderId, 1, "F-7", visitId, null, clsDB.DocumentTypesForPaymentTransaction.InvoiceSellGoods);

            Sync();

            // 120 is the van stock from before the 10 pieces left, so the cancel has put them
            // back.
            Assert.Equal(120, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT Cancel FROM tblOrderList WHERE ID = " + orderId)));
            // the invoice's amount goes back out of the customer's balance
            string last = " FROM tblPaymentTransaction WHERE CustomerId = " + customerId + " ORDER BY ID DESC";
            // Checks the newest payment row for the customer: factor -1, amount 125, and
            // NewBalance equal to CurrentBalance minus 125. For example, a balance of 125 comes
            // down to 0.
            Assert.Equal(-1, Convert.ToInt32(Scalar("SELECT Factor" + last)));
            Assert.Equal(125.0, Convert.ToDouble(Scalar("SELECT Amount" + last)));
            Assert.Equal(Convert.ToDouble(Scalar("SELECT CurrentBalance" + last)) - 125, Convert.ToDouble(Scalar("SELECT NewBalance" + last)));
        }

        [Fact]
        public void CancelInvoiceLineReversesAFractionalQuantityAsTheInvoiceMovedIt()
        {
            Sync();
            int customerId, visitId;
            // a sales invoice of 2.5 pieces of product 1, whose save moved 2 pieces out of the van
            int orderId = InvoiceToCancel("F-8", 250, 2, out customerId, out visitId);

            Sync();

            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT Cancel FROM tblOrderList WHERE ID = " + orderId)));
            // Back to 120: only the 2 pieces that the save moved return to the van, not 2.5.
            Assert.Equal(120, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
        }

        [Fact]
        public void OpendayLineOpensTheDayOnItsDate()
        {
            // openday with today's date as yyyy-MM-dd, separated by a space, unlike the caret
            // lines.
            File.WriteAllText(Path.Combine(store, "commands.txt"), "openday " + DateTime.Today.ToString("yyyy-MM-dd") + "\n");

            Sync();

            // The stored day-open value is turned back into a DateTime with
            // ConvertCryptDateToDateTime before the comparison.
            Assert.Equal(DateTime.Today, db.ConvertCryptDateToDateTime(db.GetTheLatestDayOpenDateValue()));
        }

        [Fact]
        public void DeleteCampaignLastDaysLineDeletesTheCampaignsEndedBeforeThoseDays()
        {
            // Campaign 2 ended 40 days ago and campaign 3 ended 20 days ago. With 30 days, only
            // campaign 2 lies before the cut.
            Scalar("INSERT INTO tblCampaign (ID, Name, EndDate, Passive) VALUES (2, 'Yaz', '" + DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd") + "', -1)");
            Scalar("INSERT INTO tblCampaign (ID, Name, EndDate, Passive) VALUES (3, 'Güz', '" + DateTime.Today.AddDays(-20).ToString("yyyy-MM-dd") + "', -1)");
            File.WriteAllText(Path.Combine(store, "commands.txt"), "DeleteCampaignLastDays^30\n");

            Sync();

            Assert.Null(Scalar("SELECT Name FROM tblCampaign WHERE ID = 2"));
            // Two rows remain: campaign 3 and one row not inserted by this test.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblCampaign")));
        }

        [Fact]
        public void ClearDbLineMarksTheSentVisitsStartedBeforeItsDay()
        {
            // a visit sent to the server, begun before midnight and finished after it
            Scalar("INSERT INTO tblVisit (CustomerID, StartTime, FinishTime, isSent, UniqueId) VALUES (1, '" + DateTime.Today.AddHours(-1).ToString("yyyy-MM-dd HH:mm:ss") + "', '" + DateTime.Today.AddHours(1).ToString("yyyy-MM-dd HH:mm:ss") + "', -1, 'v9')");
            // CLEARDB with today's date as yyyyMMdd. The visit started an hour before that day
            // began.
            File.WriteAllText(Path.Combine(store, "commands.txt"), "CLEARDB^" + DateTime.Today.ToString("yyyyMMdd") + "\n");

            Sync();

            // The sent visit's isSent is expected to change from -1 to -2.
            Assert.Equal(-2, Convert.ToInt32(Scalar("SELECT isSent FROM tblVisit WHERE UniqueId = 'v9'")));
        }

        [Fact]
        public void StockTransferTakesTheOperatorsVanMovementsOnce()
        {
            Sync();
            // as frmMain's first run does once the salesman's data has come
            db.updateSalesmanActive(1, 1);
            object oldServer = Settings.PermissionsTable[103];
            Settings.PermissionsTable[103] = "127.0.0.1";
            try
            {
                Assert.Equal(StockTransferResult.SuccessfullyFinished, Transfer());
                // The operator's movements from the stub take product 1 from 120 to 144 and leave
                // product 3 at 60.
                Assert.Equal(144, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
                Assert.Equal(60, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 3")));

                // A second transfer must not apply the same movements again, so product 1 stays at
                // 144.
                Assert.Equal(StockTransferResult.SuccessfullyFinished, Transfer());
                Assert.Equal(144, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
            }
            finally
            {
                Settings.PermissionsTable[103] = oldServer;
            }
        }

        // miSendStock's transfer, logged as frmMain logs it.
        private StockTransferResult Transfer()
        {
            StockTransfer transfer = new StockTransfer(db);
            transfer.ConnectionTime = DateTime.Now;
            // The connection is logged in the database first, and the id this returns is set on
            // the transfer.
            transfer.ConnectionId = db.SaveOperatorStockTransferConnection(transfer.ConnectionVersion.ToString(), transfer.ConnectionTime);
            System.Threading.ManualResetEvent finished = new System.Threading.ManualResetEvent(false);
            // The finish is signalled through a ManualResetEvent, which the test thread waits on
            // for up to 30 seconds.
            transfer.ConnectionIsFinished += delegate { finished.Set(); };
            transfer.Synch();
            Assert.True(finished.WaitOne(30000), "stock transfer did not finish");
            // The packer is disconnected before the result is returned.
            transfer.Packer.Disconnect();
            return transfer.ConnectionResult;
        }

        [Fact]
        public void WaitingUpdateFileIsAppliedAtTheSync()
        {
            Sync();
            // the update file lands in codePath, which CreateDbStructure reads beside the program
            typeof(clsDB).GetField("dbTxt", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(db, Path.Combine(dir, "db.txt"));
            Directory.CreateDirectory(Path.Combine(store, "update"));
            // The update file holds one UPDATE statement that renames salesman 1.
            File.WriteAllText(Path.Combine(Path.Combine(store, "update"), "db.txt"), "UPDATE tblSalesMan SET Name = 'Ahmet Bey' WHERE ID = 1\n");

            Sync();

            DateTime end = DateTime.Now.AddSeconds(20);
            // Waits up to 20 seconds, with DoEvents, until db.txt is gone from the folder, then
            // checks that the statement took effect.
            while (File.Exists(Path.Combine(dir, "db.txt")) && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.Equal("Ahmet Bey", Scalar("SELECT Name FROM tblSalesMan WHERE ID = 1"));
        }

        [Fact]
        public void ACampaignDeleteThatFailsHalfWayIsReportedToTheCaller()
        {
            Scalar("INSERT INTO tblCampaign (ID, Name, EndDate, Passive) VALUES (2, 'Yaz', '" + DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd") + "', -1)");
            // A conflict row tied to campaign 2, so deleteCampaign reaches the step that the
            // trigger refuses.
            Scalar("INSERT INTO tblCampaignConflict (ID, CampaignID, Passive) VALUES (1, 2, -1)");
            // the last step is refused, as a full or locked database would
            Scalar("CREATE TRIGGER RefuseConflictDelete BEFORE DELETE ON tblCampaignConflict BEGIN SELECT RAISE(ABORT, 'refused'); END");

            // The refusal must come out of deleteCampaign as an exception of any type.
            Assert.ThrowsAny<Exception>(() => db.deleteCampaign(2, null));
        }

        [Fact]
        public void UnsynchronizedInvoiceCarriesTheCustomersShipAddress()
        {
            Scalar("INSERT INTO tblAddress (ID, MainID, Address1, Passive) VALUES (1, 21, 'Fatura Sk. 1', -1)");
            Scalar("INSERT INTO tblAddress (ID, MainID, Address1, Passive) VALUES (2, 22, 'Depo Sk. 2', -1)");
            // The bill address (MainID 21) and the ship address (MainID 22) differ, so each column
            // shows which address it came from.
            Scalar("INSERT INTO tblCustomer (ID, MainID, Name, BillAddressID, ShipAddressID, Passive) VALUES (1, 11, 'Bakkal', 1, 2, -1)");
            Scalar("INSERT INTO tblOrderList (CustomerID, DocumentBeginNo, OrderDate, OrderState, ReturnSentWait, LocalServerTransferState) VALUES (1, 'F-8', '2026-01-05 10:00:00', 2, 0, 2)");

            DataTable orders = db.GetUnSynchronizedOrderInvoiceTable(2);

            // The one order inserted is the only row returned.
            Assert.Equal(1, orders.Rows.Count);
            Assert.Equal(21, Convert.ToInt32(orders.Rows[0]["BillAddressMainId"]));
            // ShipAddressMainId must carry the ship address's MainID, 22, not the bill address's
            // 21.
            Assert.Equal(22, Convert.ToInt32(orders.Rows[0]["ShipAddressMainId"]));
        }
    }
}
