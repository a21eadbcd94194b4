/*
 * Drives the customer list, the visit and the screens they open end to end, each test on a fresh
 * database in its own temporary folder, then checks the rows they write. The constructor seeds one
 * salesman, one route for today with one customer on it, and one non-sale reason. It also raises a
 * permission and installs a new frmMain with the active salesman. Most tests pass OpenCustomerList
 * a Driver whose handlers script each screen in the order it comes up. The Sql helper both seeds
 * the data and reads the results back. The SMS and mobile-signature tests start HTTP stub servers
 * on a free loopback port, point a permission entry at them and stop them in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.GUI;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;
using static bravaNia.Tests.SharedForms;

namespace bravaNia.Tests
{
    /// <summary>
    /// The customer list and the visit, run as frmMain opens them: frmCustList on a database with
    /// one route customer for today, each test in its own temp folder. Settings and clsDB are
    /// static: these tests share the clsDB collection.
    /// </summary>
    [Collection("clsDB")]
    public class VisitTests : IDisposable
    {
        /// <summary>
        /// Holds this test's folder, which TestDatabase.NewFolder also wrote into Settings as the
        /// database location.
        /// </summary>
        private readonly string dir;
        private readonly clsDB db;
        /// <summary>
        /// A copy of the permission table as it was before the constructor changed it, put back by
        /// Dispose.
        /// </summary>
        private readonly System.Collections.Hashtable saved;
        /// <summary>
        /// The frmMain that was current before this test installed its own, restored in Dispose.
        /// </summary>
        private readonly frmMain previousMain;

        public VisitTests()
        {
            // The folder has to exist and Settings has to name it before clsDB is created, because
            // clsDB reads its database location from Settings.
            dir = TestDatabase.NewFolder("visit");
            db = new clsDB();
            db.CreateDbStructure();
            // A salesman, and a customer on today's route (route 1, type 1 = shipment).
            Sql("INSERT INTO tblSalesMan (ID, UserName, Password, Name, Surname, Passive, Active) VALUES (7, 'ali', '', 'Ali', 'Veli', -1, 1)");
            // The route's Passive value of -1 is the same value the seeded rows use throughout.
            Sql("INSERT INTO tblRoute (ID, MainID, Name, Passive) VALUES (1, 1, 'Pazartesi', -1)");
            Sql("INSERT INTO tblRoutePattern (RoutePatternId, RouteID, RoutePosition, Passive) VALUES (1, 1, 1, -1)");
            // Any calendar row already on today is removed first, so today maps only to route 1.
            Sql("DELETE FROM tblRouteCalendar WHERE routeDay = ?", DateTime.Today);
            Sql("INSERT INTO tblRouteCalendar (RouteID, routeDay) VALUES (1, ?)", DateTime.Today);
            // The address, risk and tax rows take ID 1 and MainID 11, and the customer row refers
            // to each of them by ID 1. The task test addresses this customer by MainID 11.
            Sql("INSERT INTO tblAddress (ID, MainID, Address1, Phone1, Passive) VALUES (1, 11, 'Cumhuriyet Cd. 5', '02125550000', -1)");
            Sql("INSERT INTO tblCustomerRisk (ID, MainID, RiskLimit, Risk, CheckX) VALUES (1, 11, 0, 0, 0)");
            Sql("INSERT INTO tblCustomerTax (ID, MainID, OfficeName, TaxNo, Passive) VALUES (1, 11, 'Kadıköy', '1234567890', -1)");
            Sql("INSERT INTO tblCustomer (ID, MainID, Name, ExtCode, BillAddressID, ShipAddressID, RiskID, TaxID, Passive, Balance) VALUES (1, 11, 'Bakkal Ahmet', 'C001', 1, 1, 1, 1, -1, 0)");
            // RouteType 1 puts the customer on the route for shipment, at position 1 and therefore
            // on row 0 of the list.
            Sql("INSERT INTO tblCustomerOnRoute (CustomerID, RouteID, RouteType, CustomerPosition, Passive) VALUES (1, 1, 1, 1, -1)");
            // This is the only reason row, so cbReason.SelectedIndex 0 in FinishNonSale picks it.
            Sql("INSERT INTO tblOrderReasons (ID, Name, Passive) VALUES (1, 'Dükkan kapalı', -1)");
            // A clone is kept because tests write into the live table. Dispose swaps the clone
            // back in, which drops every key they set.
            saved = (System.Collections.Hashtable)Settings.PermissionsTable.Clone();
            Settings.PermissionsTable[73] = "1";
            previousMain = frmMain.self;
            // Dispose disposes frmMain.self, so it relies on this new form becoming frmMain.self.
            // getActiveSalesMan finds the salesman seeded above.
            new frmMain().salesMan = db.getActiveSalesMan();
        }

        public void Dispose()
        {
            // The permissions the tests set are taken back.
            Settings.PermissionsTable = saved;
            // The form this test installed is disposed before the earlier one is restored.
            frmMain.self.Dispose();
            frmMain.self = previousMain;
            // The connection is closed before the folder is deleted, so the database file inside
            // it is released.
            db.sqlConnection.Close();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The ? placeholders take the values in order through unnamed parameters. The helper
        /// returns the first column of the first row, and the asserts compare that value as a boxed
        /// number or string.
        /// </summary>
        private object Sql(string sql, params object[] values)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values)
                cmd.Parameters.Add(new SqlCommonParameter("", v));
            object value = cmd.ExecuteScalar();
            cmd.Dispose();
            return value;
        }

        // ---- helpers --------------------------------------------------------------------

        /// <summary>A free loopback port.</summary>
        private static int FreePort()
        {
            // Port 0 lets the operating system choose an unused port. The listener is started only
            // to learn that number, then stopped so that a stub server can bind to it.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Chooses a row of the customer list and starts the visit.</summary>
        private static void StartVisit(frmCustList list, int row)
        {
            // selectRow is private, so it is reached by reflection. Row 0 is the single route
            // customer the constructor seeds.
            list.GetType().GetMethod("selectRow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { row });
            Click(list, "miStartVisit_Click");
        }

        // ---- jobs -----------------------------------------------------------------------

        [Fact]
        public void VisitOnRouteCustomerWithNoteAndProblemIsSaved()
        {
            // Problem type 3 is the value that frmProblem's combo box is later set to.
            Sql("INSERT INTO tblProblemType (ID, Name, Passive) VALUES (3, 'Raf eksik', -1)");
            // The chain lists the screens in the order the visit passes through them, and frmVisit
            // comes back after each child form closes.
            OpenCustomerList(db, new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => Click(f, "miNewNote_Click"))
                .On<frmNewNote>(f => { ((TextBox)Field(f, "txtNote")).Text = "Kapalıydı"; Click(f, "miOK_Click"); })
                .On<frmVisit>(f => Click(f, "miProblem_Click"))
                .On<frmProblem>(f =>
                {
                    f.cbProblemType.SelectedValue = 3;
                    f.txtNote.Text = "Ürün yok";
                    Click(f, "miSave_Click");
                })
                .On<frmVisit>(f => Click(f, "miFinish_Click"))
                .On<frmReason>(f => { f.cbReason.SelectedIndex = 0; Click(f, "miOK_Click"); })
                .On<frmCustList>(f => Click(f, "miBack_Click")));

            // The text of the note is expected to be stored as the visit's Reason.
            Assert.Equal("Kapalıydı", Sql("SELECT Reason FROM tblVisit WHERE CustomerID = 1"));
            Assert.Equal(1, Sql("SELECT RouteID FROM tblVisit WHERE CustomerID = 1"));
            // The problem row is tied to the visit through VisitID, which links the frmProblem
            // save to this visit.
            Assert.Equal(3, Sql("SELECT ProblemTypeId FROM tblProblem WHERE VisitID = (SELECT ID FROM tblVisit WHERE CustomerID = 1)"));
            Assert.Equal("Ürün yok", Sql("SELECT Note FROM tblProblem"));
        }

        [Fact]
        public void TheLastInvoiceShownBeforeAVisitLeavesTheDatabaseFreeForOtherWriters()
        {
            // Order 5 is the one the payment transaction below points to through Ref1.
            Sql("INSERT INTO tblOrderList (ID, CustomerId, Cancel) VALUES (5, 1, -1)");
            Sql("INSERT INTO tblPaymentTransaction (CustomerId, Amount, Factor, Type, Ref1, TimeStamp) VALUES (1, 250.0, 1, 1, 5, ?)", DateTime.Today);
            // The customer has one payment of 250 referring to order 5, so the summary line starts
            // with that amount.
            Assert.StartsWith("SON FATURA TUTARI : 250", db.getLastInvoiceNetCostDate(1, 0));

            // the photo screen writes on a connection of its own, then the visit on the program's
            SqlCommonConnection other = new SqlCommonConnection(Settings.ConnectionString);
            // Settings.ConnectionString names this test's database, so this second connection
            // opens the same file the program's connection uses.
            other.Open();
            SqlCommonCommand cmd = other.CreateCommand();
            cmd.CommandText = "UPDATE tblCustomer SET Balance = 10 WHERE ID = 1";
            cmd.ExecuteNonQuery();
            cmd.Dispose();
            other.Close();
            // The later write on the program's connection must not be blocked by the earlier
            // summary query. Reading back 20 shows that both writes went through in order.
            Sql("UPDATE tblCustomer SET Balance = 20 WHERE ID = 1");

            Assert.Equal(20.0, Convert.ToDouble(Sql("SELECT Balance FROM tblCustomer WHERE ID = 1")));
        }

        [Fact]
        public void VisitPhotoFromTheCameraIsSavedWithTheVisit()
        {
            OpenCustomerList(db, FinishNonSale(new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => Click(f, "miPhoto_Click"))
                .On<frmPhoto>(f =>
                {
                    // The camera (Settings.xml's CameraExecutables) takes its picture and ends; the form is active again.
                    Click(f, "btnAdd_Click");
                    // Polls every 50 ms until the /proc entry for the camera's process ID is gone,
                    // which means the camera has exited.
                    while (Directory.Exists("/proc/" + Field(f, "processId")))
                        Thread.Sleep(50);
                    // The Activated handler is called by hand, as it would run when the form
                    // regains focus after the camera.
                    Click(f, "frmPhoto_Activated");
                    Click(f, "miSave_Click");
                })));

            // The photo row is found through the visit of customer 1, and its FileName has to
            // point at a file that exists on disk.
            string file = (string)Sql("SELECT FileName FROM tblInstoreFile WHERE VisitId = (SELECT ID FROM tblVisit WHERE CustomerID = 1)");
            Assert.True(File.Exists(file));
            // The picture is removed, because it need not be inside this test's folder, which
            // Dispose deletes.
            File.Delete(file);
        }

        [Fact]
        public void PhotosOfAVisitSavedAgainAtItsEndAreAllKept()
        {
            // An order saves the visit without its photos; frmCustList saves it again when it ends.
            clsVisit visit = new clsVisit();
            visit.SalesmanId = 7;
            visit.CustomerID = 1;
            visit.StartTime = visit.FinishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The first save passes false and has no photos yet, as an order does, and it gives
            // the visit its ID.
            db.saveVisit(visit, false, null, null);
            foreach (string name in new[] { "a.jpg", "b.jpg", "c.jpg", "d.jpg" })
                File.WriteAllText(Path.Combine(dir, name), name);
            visit.filenames.Add(Path.Combine(dir, "a.jpg"));
            visit.filenames.Add(Path.Combine(dir, "b.jpg"));
            // InstoreCategoryFilenames and InstoreCategoryIds are parallel lists: c.jpg goes with
            // category 2 and d.jpg with category 3.
            visit.InstoreCategoryFilenames.Add(Path.Combine(dir, "c.jpg"));
            visit.InstoreCategoryIds.Add(2);
            visit.InstoreCategoryFilenames.Add(Path.Combine(dir, "d.jpg"));
            visit.InstoreCategoryIds.Add(3);
            // The second save adds two general photos and two category photos to the same visit
            // ID.
            db.saveVisit(visit, true, null, null);

            // The two general photos are stored with category 0 and the two category photos with
            // non-zero categories, so none of the four is lost.
            Assert.Equal(2, Sql("SELECT COUNT(*) FROM tblInstoreFile WHERE VisitId = ? AND InstorePhotoCategoryId = 0", visit.ID));
            Assert.Equal(2, Sql("SELECT COUNT(*) FROM tblInstoreFile WHERE VisitId = ? AND InstorePhotoCategoryId != 0", visit.ID));
        }

        [Fact]
        public void VisitFromTheAllCustomersListKeepsTodaysRoute()
        {
            // the texts frmMain loads at its start: the list knows its all-customers row by its text;
            // the other tests run without them
            Resource.LoadTexts("bravaNia", "text.resources.txt", "tr");
            try
            {
                // Index 0 of cbRoute is the all-customers row, and the visit is started from there
                // rather than from today's route.
                OpenCustomerList(db, FinishNonSale(new Driver()
                    .On<frmCustList>(f => { f.cbRoute.SelectedIndex = 0; StartVisit(f, 0); })));
            }
            finally
            {
                // Resource keeps its texts in a private static Hashtable, which is replaced by an
                // empty one here.
                typeof(Resource).GetField("texts", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Collections.Hashtable());
            }

            // The customer is still counted as on the route: CustomerOutOfRoute is 0 and RouteID
            // is today's route 1.
            Assert.Equal(0, Sql("SELECT CustomerOutOfRoute FROM tblVisit WHERE CustomerID = 1"));
            Assert.Equal(1, Sql("SELECT RouteID FROM tblVisit WHERE CustomerID = 1"));
        }

        /// <summary>The visit ended as a non-sale visit (frmReason).</summary>
        private Driver FinishNonSale(Driver driver)
        {
            // Finishes a visit through frmReason with the single seeded reason, then leaves the
            // customer list. The steps are appended after the caller's own.
            return driver
                .On<frmVisit>(f => Click(f, "miFinish_Click"))
                .On<frmReason>(f => { f.cbReason.SelectedIndex = 0; Click(f, "miOK_Click"); })
                .On<frmCustList>(f => Click(f, "miBack_Click"));
        }

        [Fact]
        public void NewCustomerIsSavedWithAddressOnTodaysRoute()
        {
            OpenCustomerList(db, new Driver()
                .On<frmCustList>(f => Click(f, "miNewCustomer_Click"))
                .On<frmCustomerInfo>(f =>
                {
                    ((TextBox)Field(f, "txtName")).Text = "Market Ayşe";
                    ((TextBox)Field(f, "txtAddress1")).Text = "Atatürk Cd. 12";
                    ((TextBox)Field(f, "txtPhone1")).Text = "02165551111";
                    // Only the name, first address line and phone are filled in before OK.
                    Click(f, "miOK_Click");
                })
                .On<frmCustList>(f => Click(f, "miBack_Click")));

            object id = Sql("SELECT ID FROM tblCustomer WHERE Name = 'Market Ayşe'");
            // The seeded customer has MainID 11, while a customer created on the device is
            // expected to have MainID -1.
            Assert.Equal(-1, Sql("SELECT MainID FROM tblCustomer WHERE ID = ?", id));
            // Reading the address through ShipAddressID here and the phone through BillAddressID
            // below checks that both references point at an address row holding the entered data.
            Assert.Equal("Atatürk Cd. 12", Sql("SELECT A.Address1 FROM tblAddress A INNER JOIN tblCustomer C ON C.ShipAddressID = A.ID WHERE C.ID = ?", id));
            Assert.Equal("02165551111", Sql("SELECT A.Phone1 FROM tblAddress A INNER JOIN tblCustomer C ON C.BillAddressID = A.ID WHERE C.ID = ?", id));
            // The new customer is expected to be placed on route 1, today's route.
            Assert.Equal(1, Sql("SELECT RouteID FROM tblCustomerOnRoute WHERE CustomerID = ?", id));
        }

        [Fact]
        public void RouteDayAddedAndOneTakenOffAreSaved()
        {
            // The customer's shipment is also on tomorrow (route 2); the day after is route 3's. The
            // rep may change the route, which shows the shipment column; today's row is locked.
            Sql("INSERT INTO tblRoute (ID, MainID, Name, Passive) VALUES (2, 2, 'Salı', -1)");
            // Route 2 gets tomorrow in the calendar and route 3 the day after, so the route grid
            // shows today, tomorrow and the day after as rows 0, 1 and 2.
            Sql("INSERT INTO tblRoute (ID, MainID, Name, Passive) VALUES (3, 3, 'Çarşamba', -1)");
            Sql("INSERT INTO tblRoutePattern (RoutePatternId, RouteID, RoutePosition, Passive) VALUES (1, 2, 2, -1)");
            Sql("INSERT INTO tblRoutePattern (RoutePatternId, RouteID, RoutePosition, Passive) VALUES (1, 3, 3, -1)");
            Sql("INSERT INTO tblRouteCalendar (RouteID, routeDay) VALUES (2, ?)", DateTime.Today.AddDays(1));
            Sql("INSERT INTO tblRouteCalendar (RouteID, routeDay) VALUES (3, ?)", DateTime.Today.AddDays(2));
            // The customer's second shipment entry is on route 2, which is tomorrow's route.
            Sql("INSERT INTO tblCustomerOnRoute (CustomerID, RouteID, RouteType, CustomerPosition, Passive) VALUES (1, 2, 1, 1, -1)");
            Settings.PermissionsTable[2] = "1";
            Settings.PermissionsTable[131] = "0001";
            OpenCustomerList(db, new Driver()
                .On<frmCustList>(f =>
                {
                    // Row 0 is selected first, because the route form opens for the selected
                    // customer.
                    f.GetType().GetMethod("selectRow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { 0 });
                    Click(f, "miRoute_Click");
                })
                .On<frmRoute>(f =>
                {
                    // A tap takes tomorrow's shipment off, another adds the day after's.
                    DataGrid grid = (DataGrid)Field(f, "dataGrid");
                    // Row 0 (today) is locked, so only row 1 (tomorrow, which the tap clears) and
                    // row 2 (the day after, which the tap sets) are tapped.
                    foreach (int row in new[] { 1, 2 })
                    {
                        // Column 1 is the shipment column. The tap lands at the cell's centre: X
                        // plus half the width, Y plus half the height.
                        System.Drawing.Rectangle cell = grid.GetCellBounds(row, 1);
                        Tap(grid, new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
                    }
                    Click(f, "miSave_Click");
                })
                .On<frmCustList>(f => Click(f, "miBack_Click")));

            // saved as the program saves a changed route: its days again, at position 10000
            Assert.Equal(10000, Sql("SELECT CustomerPosition FROM tblCustomerOnRoute WHERE CustomerID = 1 AND RouteID = 1"));
            // Tomorrow's entry on route 2 is gone.
            Assert.Equal(0, Sql("SELECT COUNT(*) FROM tblCustomerOnRoute WHERE RouteID = 2"));
            // The day after is now on route 3, with RouteType 1 for shipment.
            Assert.Equal(1, Sql("SELECT RouteType FROM tblCustomerOnRoute WHERE CustomerID = 1 AND RouteID = 3"));
        }

        [Fact]
        public void TaskResultIsSaved()
        {
            Sql("INSERT INTO tblInstoreTask (ID, Task, Passive) VALUES (5, 'Standı düzenle', -1)");
            // The assignment names the customer by its MainID 11 between pipe characters, with a
            // deadline three days ahead, so it is open today.
            Sql("INSERT INTO tblInstoreTaskAssignment (ID, InstoreTaskId, CustomerId, Deadline, Passive) VALUES (9, 5, '|11|', ?, -1)", DateTime.Today.AddDays(3));
            OpenCustomerList(db, FinishNonSale(new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => Click(f, "miTask_Click"))
                .On<frmTask>(f =>
                {
                    ListView tasks = (ListView)Field(f, "lvTasks");
                    // Selecting the first item picks assignment 9, the only one for this customer.
                    tasks.Items[0].Selected = true;
                    ((ComboBox)Field(f, "cbState")).SelectedValue = 1;
                    ((TextBox)Field(f, "txtNote")).Text = "Düzenlendi";
                    Click(f, "miOK_Click");
                })));

            // The result is tied to both the visit and assignment 9.
            Assert.Equal(9, Sql("SELECT InstoreTaskAssignmentId FROM tblInstoreTaskResult WHERE VisitID = (SELECT ID FROM tblVisit WHERE CustomerID = 1)"));
            Assert.Equal(51, Sql("SELECT StateId FROM tblInstoreTaskResult"));
            Assert.Equal("Düzenlendi", Sql("SELECT Note FROM tblInstoreTaskResult"));
        }

        [Fact]
        public void SurveyAnswersAreSavedWithTheVisit()
        {
            // IsCheckList 0 makes this an ordinary survey, so it appears in frmSurveyList.
            Sql("INSERT INTO tblSurvey (ID, Name, Passive, IsCheckList) VALUES (2, 'Memnuniyet', -1, 0)");
            Sql("INSERT INTO tblSurveyDetails (ID, SurveyID, Type, Text, Passive) VALUES (1, 2, 1, 'Görüşünüz?', -1)");
            OpenCustomerList(db, FinishNonSale(new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => Click(f, "miSurvey_Click"))
                .On<frmSurveyList>(f =>
                {
                    ((ListView)Field(f, "listSurvey")).Items[0].Selected = true;
                    // The first and only survey is opened, and its single text question becomes
                    // the first control in the controls list.
                    Click(f, "btnGoSurvey_Click");
                })
                .On<frmSurvey>(f =>
                {
                    ((TextBox)((System.Collections.ArrayList)Field(f, "controls"))[0]).Text = "İyi";
                    // Next on the last question finishes the survey and stores the answer.
                    Click(f, "btnNext_Click");
                })));

            // saveSurveyTrans leaves VisitID out; the visit takes the answers still marked -1.
            Assert.Equal("İyi", Sql("SELECT Reply FROM tblSurveyTrans WHERE VisitID = (SELECT ID FROM tblVisit WHERE CustomerID = 1) AND Passive = -1"));
        }

        // ---- slips ----------------------------------------------------------------------

        [Fact]
        public void LeavingTheSurveyListIsNoSurvey()
        {
            OpenCustomerList(db, FinishNonSale(new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => Click(f, "miSurvey_Click"))
                .On<frmSurveyList>(f => Click(f, "btnExit_Click"))));

            // Leaving the list without opening a survey leaves boolHasSurvey at 0.
            Assert.Equal(0, Sql("SELECT boolHasSurvey FROM tblVisit WHERE CustomerID = 1"));
        }

        [Fact]
        public void CancelledOrderWithoutShelfDataIsNoShelfOrder()
        {
            // The variable starts as true, so the false asserted at the end can only come from the
            // visit's own flag.
            bool instore = true;
            // A payment-term row exists when the order grid opens, and that grid is then left with
            // Cancel.
            Sql("INSERT INTO tblPayTerms (ID, Name, TermEffectPer, PaytermGroupID, Passive) VALUES (1, 'Peşin', 0, 1, -1)");
            OpenCustomerList(db, new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => Click(f, "miOrder_Click"))
                .On<frmOrderGrid>(f => f.DialogResult = DialogResult.Cancel)
                .On<frmVisit>(f => { instore = ((clsVisit)Field(f, "visit")).Boolhasorderinstore; Click(f, "miFinish_Click"); })
                .On<frmReason>(f => { f.cbReason.SelectedIndex = 0; Click(f, "miOK_Click"); })
                .On<frmCustList>(f => Click(f, "miBack_Click")));

            // Cancelling the order must not mark the visit as having in-store data.
            Assert.False(instore);
        }

        [Fact]
        public void CancelledReturnIsNotSavedAsAReturn()
        {
            Sql("INSERT INTO tblBackOrderReason (ID, Name, BackOrderTypeId, Passive) VALUES (1, 'Hasarlı', 1, -1)");
            OpenCustomerList(db, FinishNonSale(new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f =>
                {
                    // A return taken earlier in this visit (OK in the return form) ...
                    ((clsVisit)Field(f, "visitbackorder")).boolHasBorder = true;
                    Click(f, "miBackOrder_Click");
                })
                // ... and the return form opened again and left with Cancel.
                .On<bravaNia.src.GUI.frmBackOrder>(f => f.DialogResult = DialogResult.Cancel)));

            // After a cancelled return only the visit itself is saved, with no second visit row
            // for the return.
            Assert.Equal(1, Sql("SELECT COUNT(*) FROM tblVisit"));
        }

        [Fact]
        public void CancelledReturnIsNoLongerInTheVisitsWorkDone()
        {
            Sql("INSERT INTO tblBackOrderReason (ID, Name, BackOrderTypeId, Passive) VALUES (1, 'Hasarlı', 1, -1)");
            string done = null;
            OpenCustomerList(db, FinishNonSale(new Driver()
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f =>
                {
                    // A return taken earlier in this visit marks both visits (OK in the return form) ...
                    ((clsVisit)Field(f, "visitbackorder")).boolHasBorder = true;
                    ((clsVisit)Field(f, "visit")).boolHasBorder = true;
                    // Opens the return form again. The frmBackOrder handler cancels it while this
                    // handler is still running, before RefreshItems rebuilds the list of work
                    // done.
                    Click(f, "miBackOrder_Click");
                    // ... the return form opened again and left with Cancel deletes it.
                    f.GetType().GetMethod("RefreshItems", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, null);
                    // The label is read right after the refresh, while the visit form is still
                    // open.
                    done = ((Label)Field(f, "lblDone")).Text;
                })
                .On<bravaNia.src.GUI.frmBackOrder>(f => f.DialogResult = DialogResult.Cancel)));

            Assert.Equal(Resource.Get("frmVisit.none"), done);
        }

        [Fact]
        public void DecliningTheSignatureAndTheNonSaleVisitKeepsTheVisitOpen()
        {
            // The signing service is pointed at port 1 on loopback, where no stub is started.
            Settings.PermissionsTable[87] = "http://127.0.0.1:1/msign/";
            // The contact has a signing phone, so finishing the visit offers a signature.
            Sql("INSERT INTO tblCustomerContact (ID, CustomerId, Name, SigningPhone, Passive) VALUES (1, 1, 'Ahmet', '05325550000', -1)");
            // Abort is a value the form is not expected to produce, so reading None back shows the
            // assignment happened.
            DialogResult result = DialogResult.Abort;
            // With No set, the driver declines both the signature and the non-sale ending.
            OpenCustomerList(db, new Driver { No = true }
                .On<frmCustList>(f => StartVisit(f, 0))
                .On<frmVisit>(f => { Click(f, "miFinish_Click"); result = f.DialogResult; f.DialogResult = DialogResult.Cancel; })
                .On<frmCustList>(f => Click(f, "miBack_Click")));

            // None means miFinish_Click left the visit form open. The handler then sets Cancel
            // itself so the flow can continue to the customer list.
            Assert.Equal(DialogResult.None, result);
        }

        [Fact]
        public void MonthlyChecklistRuleAsksForTheChecklistOfTheLastMonth()
        {
            // A checklist to be filled every month (check date one month back), asked for from
            // one month after the check date on; the customer has none yet.
            Settings.SetXmlSettings("InstoreOnly", "true");
            // The permission is reset by Dispose, while InstoreOnly lives in Settings.xml and is
            // set back in the finally block.
            Settings.PermissionsTable[176] = "1";
            try
            {
                Sql("INSERT INTO tblSurvey (ID, Name, Passive, IsCheckList) VALUES (4, 'Raf kontrol', -1, 1)");
                Sql("INSERT INTO tblSurveyDetails (ID, SurveyID, Type, Text, Passive) VALUES (1, 4, 1, 'Raf dolu mu?', -1)");
                // The rule measures checklist survey 4. The existing comment gives the meaning of
                // its check and notification date values.
                Sql("INSERT INTO tblInstoreRule (ID, MeasureID, CheckDateType, CheckDateDuration, NotificationDateType, NotificationDateDurationOmit, Passive) VALUES (1, 4, 3, -1, 3, 1, -1)");
                bool asked = false;
                OpenCustomerList(db, new Driver()
                    .On<frmCustList>(f => StartVisit(f, 0))
                    .On<frmVisit>(f => Click(f, "miFinish_Click"))
                    .On<frmCheckList>(f => { asked = true; f.DialogResult = DialogResult.Cancel; })
                    .On<frmVisit>(f => f.DialogResult = DialogResult.Cancel)
                    .On<frmCustList>(f => Click(f, "miBack_Click")));

                // The customer has no checklist answers, so the rule is due and the checklist form
                // has to come up when the visit finishes.
                Assert.True(asked);
            }
            finally
            {
                // InstoreOnly is written back in finally, so a failed assert does not leave the
                // setting on for later tests.
                Settings.SetXmlSettings("InstoreOnly", "false");
            }
        }

        [Fact]
        public void ChecklistTakesTheLastChoiceOfAMultiChoiceQuestion()
        {
            Sql("INSERT INTO tblSurvey (ID, Name, Passive, IsCheckList) VALUES (4, 'Raf kontrol', -1, 1)");
            // Question type 3 keeps its text and choices in one pipe-separated string: the
            // question, then Çay and Kahve.
            Sql("INSERT INTO tblSurveyDetails (ID, SurveyID, Type, Text, Passive) VALUES (1, 4, 3, 'Rafta ne var?|Çay|Kahve', -1)");
            string answer = null;
            // The form is built and used on the UI thread through Ui.
            Ui(() =>
            {
                using (frmCheckList form = new frmCheckList(db, "0"))
                {
                    form.Show();
                    // DoEvents lets the shown form lay out its grid before the cell bounds are
                    // read.
                    Application.DoEvents();
                    // A tap on the answer cell, "Kahve" ticked, OK.
                    DataGrid grid = (DataGrid)Field(form, "dgDetails");
                    System.Drawing.Rectangle cell = grid.GetCellBounds(0, 1);
                    // Tapping row 0, column 1 opens the answer panel for the only question.
                    Tap(grid, new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
                    foreach (CheckBox box in ((Panel)Field(form, "pnContainer")).Controls.OfType<CheckBox>())
                        box.Checked = box.Text == "Kahve";
                    Click(form, "btnOK_Click");
                    answer = form.dtCheckListDetail.Rows[0]["ANSWER"].ToString();
                }
            });

            // The stored answer for that choice is the string 01.
            Assert.Equal("01", answer);
        }

        [Fact]
        public void SmsApprovalSendsTheOrderTotalAndTakesTheCodeBack()
        {
            // The order grid keeps its grand total 0 unless it is set apart: the total is cost + VAT.
            string prefix = "http://127.0.0.1:" + FreePort() + "/etarget/";
            // The stub receives the SMS requests and records each one in Messages. The empty
            // DataTable is all the stub needs here.
            global::Stubs.Etarget.EtargetServer server = new global::Stubs.Etarget.EtargetServer(prefix, new DataTable());
            server.Start();
            // Permission 92 is pointed at the stub, so frmSms sends to it.
            Settings.PermissionsTable[92] = prefix;
            try
            {
                DialogResult result = DialogResult.None;
                Ui(() =>
                {
                    using (Driver driver = new Driver().On<frmSms>(f =>
                    {
                        // Sending makes the stub record a message with a code. That code is read
                        // back from the first message and typed in, as the customer would.
                        Click(f, "btnSend_Click");
                        ((TextBox)Field(f, "txtCode")).Text = server.Messages[0].Code.ToString();
                        Click(f, "miOK_Click");
                    }))
                    {
                        // The driver is started before ShowDialog, so its handler runs on frmSms
                        // once the dialog is up.
                        driver.Start();
                        // The phone number comes from customer 1's address row, which is why the
                        // stub is expected to receive 02125550000.
                        frmSms sms = new frmSms(db.getPhoneNumberCustomer(1), new clsVisit(), db, db.getCustomer(1), true, false);
                        // With cost 50 and VAT 4, the total sent is 50 + 4 = 54.
                        sms.LoadOrderData(0m, 50m, 4m);
                        result = sms.ShowDialog();
                        sms.Dispose();
                    }
                });

                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("02125550000", server.Messages[0].No);
                // The amount is formatted with N2 in the current culture, the same way as the
                // expected text.
                Assert.Contains("= " + 54m.ToString("N2"), server.Messages[0].Text);
            }
            finally
            {
                // The stub is stopped in finally, so its port is released even when an assert
                // fails.
                server.Stop();
            }
        }

        [Fact]
        public void MobileSignatureSignsTheOrderTotalWithTheContactsSigningPhone()
        {
            string prefix = "http://127.0.0.1:" + FreePort() + "/msign/";
            // The mobile-signature stub is started and its address put into permission 87 for
            // frmMobileSign to use.
            global::Stubs.MobileSign.MobileSignServer server = new global::Stubs.MobileSign.MobileSignServer(prefix);
            server.Start();
            Settings.PermissionsTable[87] = prefix;
            // The contact's signing phone differs from the address phone, which shows which number
            // the signature uses.
            Sql("INSERT INTO tblCustomerContact (ID, CustomerId, Name, SigningPhone, Passive) VALUES (1, 1, 'Ahmet', '05325550000', -1)");
            try
            {
                clsOrderList order = new clsOrderList();
                order.rCostAfterOverAll = 50;
                // The cost of 50 and the VAT of 4 after overall discounts give the 54 the label is
                // expected to show.
                order.rVatAfterOverAll = 4;
                clsVisit visit = new clsVisit();
                string text = null;
                Ui(() =>
                {
                    frmMobileSign sign = new frmMobileSign(db);
                    sign.SetValues(db.getCustomer(1), order, visit, null);
                    // The label text is taken before signing, as SetValues filled it.
                    text = ((Label)Field(sign, "lblText")).Text;
                    Click(sign, "miSign_Click");
                    sign.Dispose();
                });

                Assert.Contains(54.0.ToString("N2"), text);
                Assert.True(visit.IsSigned);
                // The visit records the contact's signing phone, not the address phone.
                Assert.Equal("05325550000", visit.SigningPhone);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void RequiredTasksOfAVisitTakeOnlyTheTaskFilesOfThatVisit()
        {
            // task photos of visits 1, 11 and 21, named salesman_visit_tN as the visit saves them
            Sql("INSERT INTO tblInstoreFile (InstoreTaskResultId, FileName, Reason, Passive) VALUES (3, '\\pictures\\7_1_t5.jpg', '', -1)");
            Sql("INSERT INTO tblInstoreFile (InstoreTaskResultId, FileName, Reason, Passive) VALUES (4, '\\pictures\\7_11_t6.jpg', '', -1)");
            Sql("INSERT INTO tblInstoreFile (InstoreTaskResultId, FileName, Reason, Passive) VALUES (5, '\\pictures\\7_21_t7.jpg', '', -1)");

            // Visit 1 must match only 7_1_t5.jpg and so return result 3, even though the names for
            // visits 11 and 21 also contain the digit 1.
            Assert.Equal(new object[] { 3 }, db.getRequiredTasks(1).ToArray());
        }
    }
}
