/*
 * Drives the program's start, the login and the dialogs frmMain's handlers open, with each test on
 * its own database that NewDB builds in a fresh folder. Tests seed rows with Exec, which runs raw
 * SQL on that database's connection, and then run the UI inside Ui. There, a started Driver
 * handles each form type registered with On<T>: it sets controls through Field and invokes private
 * handlers through Click. NewMain replaces the login by putting the database into frmMain's
 * private DB field and setting the logged salesman on the form and on clsDB's static
 * SalesmanLogged. Results are read after Ui returns, from captured locals, the Driver's Messages
 * or the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.GUI;
using bravaNia.Utils;
using Xunit;
using static bravaNia.Tests.SharedForms;

namespace bravaNia.Tests
{
    /// <summary>
    /// The program's start, the login and the main screen's dialogs opened from frmMain's
    /// handlers.
    /// </summary>
    public partial class StartTests
    {
        /// <summary>A new database built from the creation script, in a fresh folder.</summary>
        private static clsDB NewDB()
        {
            // The folder is made before the clsDB is created, so the database built on the next
            // lines goes into a folder that no other test uses.
            TestDatabase.NewFolder("starttests_");
            clsDB db = new clsDB();
            // Runs the creation script, so the tables that the tests' Exec statements insert into
            // exist before any row is added.
            db.CreateDbStructure();
            return db;
        }

        /// <summary>
        /// Runs one statement whose result is not needed on the database's open connection. The
        /// tests use it to seed rows that the forms then read.
        /// </summary>
        private static void Exec(clsDB db, string sql)
        {
            var cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>Salesman 7 (ALI, password 1234), active; and salesman 8 (VELI).</summary>
        private static void AddSalesmen(clsDB db)
        {
            // The hash comes from frmLogin's own getHashedPass, so the stored password matches
            // what the login computes from a typed 1234. Both salesmen get this same hash.
            string hash = new frmLogin(db, 3).getHashedPass("1234");
            // ALI is the row that NewMain looks up with getSalesMan, and it is the ID 7 that the
            // login test expects.
            Exec(db, "INSERT INTO tblSalesMan (ID, UserName, Password, Name, Surname, Passive, Active) VALUES (7, 'ALI', '" + hash + "', 'Ali', 'Kaya', -1, 1)");
            // VELI has Active 0 and is the sender of the seeded message in the reply test.
            Exec(db, "INSERT INTO tblSalesMan (ID, UserName, Password, Name, Surname, Passive, Active) VALUES (8, 'VELI', '" + hash + "', 'Veli', 'Can', -1, 0)");
        }

        /// <summary>The main screen as the login leaves it, without showing it.</summary>
        private static frmMain NewMain(clsDB db)
        {
            frmMain main = new frmMain();
            // DB is a non-public field that the login would fill. It is set by reflection before
            // any handler is clicked.
            SetField(main, "DB", db);
            // Looks ALI up with the same hash AddSalesmen stored. This needs AddSalesmen to have
            // run first, or there is no ALI row to find.
            main.salesMan = db.getSalesMan("ALI", new frmLogin(db, 3).getHashedPass("1234"));
            // The static SalesmanLogged is set as well. The send test calls NewMain only for this
            // and throws the form away.
            clsDB.SalesmanLogged = main.salesMan;
            return main;
        }

        // ---- start -----------------------------------------------------------------------------------------------------------------------------------------

        [Fact]
        public void ProgramStartsOnEmptyFolderBuildsDatabaseAndShowsFirstRunScreen()
        {
            // The folder path is kept to check for the database file afterwards. No clsDB is built
            // here, so Main starts on a folder with no database in it.
            string dir = TestDatabase.NewFolder("starttests_");
            bool welcome = false;
            Ui(() =>
            {
                // When frmWelcome comes up, the handler records it and clicks quit, so that Main
                // can return.
                using (Driver d = new Driver().Start().On<frmWelcome>(f => { welcome = true; Click(f, "miQuit_Click"); }))
                {
                    // Main is static and non-public, so it is found by reflection and invoked with
                    // no arguments.
                    typeof(frmMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                }
            });
            Assert.True(welcome);
            // eTarget.sdf in the test folder shows that Main built the database there.
            Assert.True(File.Exists(Path.Combine(dir, "eTarget.sdf")));
            // A new clsDB on the same folder counts no salesmen, which is the state in which the
            // first-run screen came up.
            Assert.Equal(0, new clsDB().getSalesmanCount());
        }

        [Fact]
        public void LoginAcceptsTheRightPassword()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            DialogResult result = DialogResult.None;
            frmLogin login = null;
            Ui(() =>
            {
                login = new frmLogin(db, 3);
                // Types the password that AddSalesmen hashed and presses OK. The result is what
                // ShowDialog returns once the handler has closed the dialog.
                using (new Driver().Start().On<frmLogin>(f => { ((TextBox)Field(f, "txtPass")).Text = "1234"; Click(f, "miOK_Click"); }))
                    result = Common.ShowDialog(login);
            });
            Assert.Equal(DialogResult.OK, result);
            // ID 7 is the row inserted for ALI.
            Assert.Equal(7, login.getSalesMan().ID);
        }

        [Fact]
        public void LoginRefusesAWrongPasswordThreeTimes()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            DialogResult result = DialogResult.None;
            // Kept outside Ui so that its collected messages can still be counted after the dialog
            // has closed.
            Driver driver = null;
            Ui(() =>
            {
                frmLogin login = new frmLogin(db, 3);
                using (driver = new Driver().Start().On<frmLogin>(f =>
                {
                    // Three wrong tries run in one handler. After the third, the dialog is
                    // expected to close with Cancel.
                    for (int i = 0; i < 3; i++)
                    {
                        ((TextBox)Field(f, "txtPass")).Text = "9999";
                        Click(f, "miOK_Click");
                    }
                }))
                    result = Common.ShowDialog(login);
            });
            Assert.Equal(DialogResult.Cancel, result);
            // Each refused try is expected to put up the wrongpassword message once, so exactly
            // three are counted.
            Assert.Equal(3, driver.Messages.Count(m => m == Resource.Get("message.wrongpassword")));
        }

        // ---- main screen ----------------------------------------------------------------

        [Fact]
        public void HelpShowsTheMainScreenHelp()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            string text = null;
            Ui(() =>
            {
                frmMain main = NewMain(db);
                // The help text is copied before miBack closes the form, while the control can
                // still be read.
                using (new Driver().Start().On<frmHelp>(f => { text = ((TextBox)Field(f, "txtHelp")).Text; Click(f, "miBack_Click"); }))
                    Click(main, "btnHelp_Click");
            });
            // Müşteriler is the text the test uses to recognise the main screen's help.
            Assert.Contains("Müşteriler", text);
        }

        [Fact]
        public void MessageReplyOpensTheSendFormForTheSender()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // A message from salesman 8 (VELI) to 7 (ALI), so the incoming box has one row to
            // reply to.
            Exec(db, "INSERT INTO tblMessages (FromID, ToID, Message, MessageDate, isSent, Passive) VALUES (8, 7, 'Merhaba', GETDATE(), 0, -1)");
            int recipients = -1;
            Ui(() =>
            {
                frmMain main = NewMain(db);
                // The handlers are chained: btnIncoming in frmMessage is expected to bring up
                // frmMessageBox, where menuItem1 on the selected message brings up frmMessageSend.
                // frmMessage's btnBack runs only after those inner dialogs have closed.
                using (new Driver().Start()
                    .On<frmMessage>(f =>
                    {
                        Click(f, "btnIncoming_Click");
                        Click(f, "btnBack_Click");
                    })
                    .On<frmMessageBox>(f =>
                    {
                        ((ListView)Field(f, "listView1")).Items[0].Selected = true;
                        Click(f, "menuItem1_Click");
                    })
                    .On<frmMessageSend>(f =>
                    {
                        // The count is taken inside the handler, before menuItem1 closes the form.
                        // Only the sender is expected to be listed, so the count should be 1.
                        recipients = ((ListView)Field(f, "listSalesMan")).Items.Count;
                        Click(f, "menuItem1_Click");
                    }))
                {
                    Click(main, "btnMessage_Click");
                }
            });
            Assert.Equal(1, recipients);
        }

        [Fact]
        public void AnsweringNoToTheSendQuestionClosesTheMessageAsCancelled()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            DialogResult result = DialogResult.None;
            Ui(() =>
            {
                // The form itself is discarded. The call is made only for the static
                // SalesmanLogged that it sets.
                NewMain(db);
                // No = true makes the Driver answer No to the question asked on send.
                using (new Driver { No = true }.Start()
                    .On<frmMessageSend>(f =>
                    {
                        ((ComboBox)Field(f, "cbSalesMan")).SelectedIndex = 0;
                        // The first salesman in the combo is added as a recipient before the
                        // message text is typed.
                        Click(f, "btnAdd_Click");
                        ((TextBox)Field(f, "txtMessage")).Text = "Merhaba";
                        Click(f, "menuItem2_Click");
                    }))
                {
                    result = Common.ShowDialog(new frmMessageSend(db));
                }
            });
            // No row in tblMessages shows that the No answer stopped the message from being saved.
            Assert.Equal(0, Convert.ToInt32(db.ExecuteScalar("SELECT COUNT(*) FROM tblMessages")));
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void DateTimeLogsTheNewDate()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // Three days ahead at 10:00. This value differs from the current time and from
            // midnight, so both the date picker and the time picker have to take effect.
            DateTime newDate = DateTime.Today.AddDays(3).AddHours(10);
            Ui(() =>
            {
                frmMain main = NewMain(db);
                using (new Driver().Start().On<bravaNia.src.GUI.frmDateTime>(f =>
                {
                    ((DateTimePicker)Field(f, "dtpDate")).Value = newDate.Date;
                    ((DateTimePicker)Field(f, "dtpTime")).Value = newDate;
                    // The date picker gets only the date part and the time picker the full value.
                    // newDate is expected back as the two combined.
                    Click(f, "miOK_Click");
                }))
                {
                    // No log yet: the clock dialog opens without the unlock code.
                    Click(main, "miDateTime_Click");
                }
            });
            // GetMaxDateNewValue must read back exactly the picked date and time.
            Assert.Equal(newDate, db.GetMaxDateNewValue());
        }

        [Fact]
        public void ChangeParametersStoresTheServers()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // The current Settings values are read first, so rows 14-16 start out equal to them.
            string server = Settings.serverName, alternate = Settings.alternateServerName, port = Settings.serverPort;
            // The connection parameters are the permission rows 14-16 the server sends.
            Exec(db, "INSERT INTO tblSalesManPermissions (ID, Value, Passive) VALUES (14, '" + port + "', -1)");
            Exec(db, "INSERT INTO tblSalesManPermissions (ID, Value, Passive) VALUES (15, '" + server + "', -1)");
            Exec(db, "INSERT INTO tblSalesManPermissions (ID, Value, Passive) VALUES (16, '" + alternate + "', -1)");
            try
            {
                bool changed = false;
                Ui(() =>
                {
                    // SettingsChanged is read from cp after ShowDialog returns.
                    frmChangeParameters cp = new frmChangeParameters(db, 1);
                    using (new Driver().Start().On<frmChangeParameters>(f =>
                    {
                        ((TextBox)Field(f, "txtServer")).Text = "127.0.0.2";
                        ((TextBox)Field(f, "txtAlternateServer")).Text = "127.0.0.3";
                        ((TextBox)Field(f, "txtPort")).Text = "4444";
                        // Pressing OK with the new servers and port is expected to write them into
                        // Settings and set SettingsChanged.
                        Click(f, "miOK_Click");
                    }))
                        Common.ShowDialog(cp);
                    changed = cp.SettingsChanged;
                });
                Assert.True(changed);
                // Settings is static, so the stored values can be read here directly.
                Assert.Equal("127.0.0.2", Settings.serverName);
                Assert.Equal("4444", Settings.serverPort);
            }
            finally
            {
                // The finally block runs even when an assert fails. It empties the permission rows
                // and has updatePermissionsTable read them again, for the tests that share the
                // static Settings.
                Exec(db, "DELETE FROM tblSalesManPermissions");
                db.updatePermissionsTable();
            }
        }

        [Fact]
        public void DailyOperationsOpensTheDay()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            Ui(() =>
            {
                frmMain main = NewMain(db);
                using (new Driver().Start().On<frmDailyOperations>(f =>
                {
                    // Opens the day and then goes back. The check afterwards reads the date from
                    // the database, not from the form.
                    Click(f, "btnOpenDay_Click");
                    Click(f, "miBack_Click");
                }))
                {
                    Click(main, "miDayOperations_Click");
                }
            });
            // The newest tblDailyOperations row is an open day of today.
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), db.getLastOperationDate());
        }

        [Fact]
        public void ReportsPrintTheBalanceReport()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // The customer's ID is left to the table and picked up in the next statement through
            // MAX(ID).
            Exec(db, "INSERT INTO tblCustomer (MainID, ExtCode, Name, Balance, Passive) VALUES (501, 'C501', 'Bakkal Ahmet', 125.5, -1)");
            // INSERT ... SELECT with MAX(ID) puts the customer just added on route 1000, through
            // which the report is expected to find it.
            Exec(db, "INSERT INTO tblCustomerOnRoute (RouteID, CustomerID, CustomerPosition, RouteType, Passive) SELECT 1000, MAX(ID), 1, 4, -1 FROM tblCustomer");
            // PrintReport opens frmReports from the main screen and returns the printed page.
            string page = PrintReport(db, "btnBalanceReport_Click");
            Assert.Contains("MUSTERI BALANS RAPORU", page);
            Assert.Contains("Bakkal Ahmet", page);
        }

        [Fact]
        public void ReportsPrintThePaymentsOfToday()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // The risk and tax rows with ID 1 are the ones the customer row refers to through
            // RiskID and TaxID.
            Exec(db, "INSERT INTO tblCustomerRisk (ID, MainID, RiskLimit, Risk, CheckX) VALUES (1, 501, 0, 0, 0)");
            Exec(db, "INSERT INTO tblCustomerTax (ID, MainID, OfficeName, TaxNo, Passive) VALUES (1, 501, 'Kadıköy', '1234567890', -1)");
            Exec(db, "INSERT INTO tblCustomer (ID, MainID, ExtCode, Name, RiskID, TaxID, Passive) VALUES (1, 501, 'C501', 'Bakkal Ahmet', 1, 1, -1)");
            // Payment type 1 is the type the payment row below refers to.
            Exec(db, "INSERT INTO tblPaymentTypes (ID, Name, IsOpen, EffectBalance, Passive, IsVisible) VALUES (1, 'Nakit', 0, 1, -1, 1)");
            // The visit and the payment are dated now, in the yyyy-MM-dd HH:mm:ss form written
            // into the SQL text, so they fall on today.
            Exec(db, "INSERT INTO tblVisit (ID, CustomerID, FinishTime) VALUES (1, 1, '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "')");
            // T-9 is the document number that the page must show.
            Exec(db, "INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, Amount, PaymentDate, DocumentBeginNo, Cancel, Passive) VALUES (1, 1, 4050, '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 'T-9', -1, -1)");
            string page = PrintReport(db, "btnPaymentReport_Click");
            // The page shows the customer's name in upper case, not as it was stored.
            Assert.Contains("BAKKAL AHMET", page);
            Assert.Contains("T-9", page);
        }

        /// <summary>The page frmReports prints (on the payment port) with the given button.</summary>
        private static string PrintReport(clsDB db, string button)
        {
            // Printing on the payment port writes this file under print beside the program. It is
            // deleted first, so the text read back must come from this run.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print", Settings.PaymentPort + ".txt");
            File.Delete(file);
            Ui(() =>
            {
                frmMain main = NewMain(db);
                using (new Driver().Start().On<frmReports>(f =>
                {
                    ((CheckBox)Field(f, "chkPrint")).Checked = true;
                    Click(f, button);
                    Click(f, "miBack_Click");
                }))
                {
                    Click(main, "btnReport_Click");
                }
            });
            // Read only after Ui has returned, when the reports dialog has closed.
            return File.ReadAllText(file);
        }

        [Fact]
        public void SavedDocumentsListTheSavedLoadingDemand()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // Kind 6 in SavedDocuments lists these loading demands.
            db.SaveLoadDemand("LD-1", DateTime.Now, false, 0, "sabah", DateTime.Today.AddDays(1));
            Assert.Equal(new[] { "LD-1" }, SavedDocuments(db, 6));
        }

        [Fact]
        public void SavedDocumentsListNoLoadingDemandAsCancelled()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            db.SaveLoadDemand("LD-1", DateTime.Now, false, 0, "sabah", DateTime.Today.AddDays(1));
            // LD-2 differs from LD-1 only in the third argument (true) and the note.
            db.SaveLoadDemand("LD-2", DateTime.Now, true, 0, "akşam", DateTime.Today.AddDays(1));
            // State 1 lists LD-2 alone, and state 2 (cancelled) lists neither demand.
            Assert.Equal(new[] { "LD-2" }, SavedDocuments(db, 6, 1));
            Assert.Empty(SavedDocuments(db, 6, 2));
        }

        [Fact]
        public void SavedDocumentsListTheSavedOrderOfToday()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            // Address 1 is the customer's ShipAddressID.
            Exec(db, "INSERT INTO tblAddress (ID, Address1, Passive) VALUES (1, 'Atatürk Cad. 5', -1)");
            Exec(db, "INSERT INTO tblCustomer (ID, MainID, Name, ShipAddressID, Passive) VALUES (1, 1, 'Bakkal Ali', 1, -1)");
            // The order is dated now, with S-1 as its document number.
            Exec(db, "INSERT INTO tblOrderList (CustomerID, OrderDate, OrderState, ReturnSentWait, Cancel, Passive, DocumentBeginNo) VALUES (1, '" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "', 1, 1, -1, -1, 'S-1')");
            // The visit links order list 1, which the test takes to be the order just inserted, to
            // customer 1.
            Exec(db, "INSERT INTO tblVisit (OrderListID, CustomerID) VALUES (1, 1)");
            Assert.Equal(new[] { "S-1" }, SavedDocuments(db, 0));
        }

        /// <summary>The document numbers frmDocument lists for the documents of the given kind and state (0 unsent, 1 sent, 2 cancelled).</summary>
        private static List<string> SavedDocuments(clsDB db, int kind, int state = 0)
        {
            List<string> rows = new List<string>();
            Ui(() =>
            {
                frmMain main = NewMain(db);
                // Kind and state are set on the main screen before btnOrder is clicked, so the
                // listing opens on them.
                main.cbDocumentIndex = kind;
                main.cbDocumentTypeIndex = state;
                using (new Driver().Start().On<bravaNia.src.GUI.frmDocument>(f =>
                {
                    // The item texts are collected inside the handler, before miBack closes the
                    // form.
                    foreach (ListViewItem item in ((ListView)Field(f, "lvDocuments")).Items)
                        rows.Add(item.Text);
                    Click(f, "miBack_Click");
                }))
                {
                    Click(main, "btnOrder_Click");
                }
            });
            return rows;
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            Driver driver = null;
            Ui(() =>
            {
                frmMain main = NewMain(db);
                // No form handler is registered: the about message goes only into the Driver's
                // Messages.
                using (driver = new Driver().Start())
                    Click(main, "miAbout_Click");
            });
            // Single requires exactly one message, and that message must contain Settings.Version.
            Assert.Contains(Settings.Version, driver.Messages.Single());
        }

        [Fact]
        public void InvoiceNumberDialogNamesTheDocumentNumberAndStoresIt()
        {
            clsDB db = NewDB();
            AddSalesmen(db);
            string title = null;
            Ui(() =>
            {
                frmMain main = NewMain(db);
                using (new Driver().Start().On<frmDocumentNo>(f =>
                {
                    // The title is read before anything is typed.
                    title = ((Label)Field(f, "lblTitle")).Text;
                    ((TextBox)Field(f, "txtNo")).Text = "500";
                    Click(f, "miOK_Click");
                }))
                {
                    Click(main, "miInvoiceNo_Click");
                }
            });
            Assert.Equal(Resource.Get("frmMain.docno"), title);
            // 500 must be stored as the current number of document type 1.
            Assert.Equal(500, db.GetDocumentCurrentNo(1));
        }
    }
}
