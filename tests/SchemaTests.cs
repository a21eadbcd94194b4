/*
 * Builds the database the way the program does and checks the result: creation from the embedded
 * script with its seed rows, and a rerun that keeps data and runs only statements past the stored
 * count. It also checks an update file that goes on after a failing statement, and a customer
 * saved through saveFairCustomer. Each test gets a temp folder that Settings points the database
 * at. Start opens a fresh clsDB there, and Dispose closes the last connection and deletes the
 * folder.
 */
using System;
using System.IO;
using System.Reflection;
using bravaNia.DB;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    // The database is made as the program makes it: new clsDB (Prepare), then CreateDbStructure.
    public class SchemaTests : IDisposable
    {
        private readonly string dir;
        /// <summary>
        /// Set by Start. Every test calls Start, so Dispose always has a connection to close.
        /// </summary>
        private clsDB db;

        public SchemaTests()
        {
            // Points Settings' DatabasePath and ConnectionString at this test's new folder before
            // any clsDB is made.
            dir = TestDatabase.NewFolder("schema");
        }

        public void Dispose()
        {
            db.sqlConnection.Close();
            Directory.Delete(dir, true);
        }

        private void Start()
        {
            // A second Start in the same test must let go of the earlier connection before a new
            // clsDB opens the same file.
            if (db != null)
                db.sqlConnection.Close();
            db = new clsDB();
            db.CreateDbStructure();
        }

        private object Scalar(string sql)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            object value = cmd.ExecuteScalar();
            cmd.Dispose();
            return value;
        }

        /// <summary>
        /// Counts the lines of the embedded script that IsSqlLine accepts. The database stores this
        /// count as TotalLinesInCreationTxt to record how much of the script has run.
        /// </summary>
        private static int StatementsInScript()
        {
            int count = 0;
            using (StreamReader r = new StreamReader(typeof(clsDB).Assembly.GetManifestResourceStream("bravaNia.text.db_Creation.txt")))
            {
                string line;
                while ((line = r.ReadLine()) != null)
                    if (clsDB.IsSqlLine(line))
                        count++;
            }
            return count;
        }

        [Fact]
        public void NewDatabaseIsMadeFromTheEmbeddedScript()
        {
            Start();

            Assert.True(File.Exists(Settings.DatabasePath));
            // The update file db.txt is not left behind after creation.
            Assert.False(File.Exists(Path.Combine(Settings.getPath(), Settings.dbTxt)));
            Assert.Equal(StatementsInScript().ToString(), Scalar("SELECT Val FROM tblSetting WHERE Keyword = 'TotalLinesInCreationTxt'"));
            Assert.Equal(1, Scalar("select ID from tblOrderType WHERE Name='Sipariş'"));
            Assert.Equal(3, Scalar("select ID from tblOrderType WHERE Name='Toptan Satış Hasarlı İade Sipariş'"));
            Assert.Equal(2, Scalar("select ID from tblInvoiceType WHERE Name='Toptan satış iade faturası'"));
            Assert.Equal(8, Scalar("SELECT COUNT(*) FROM tblDocumentSettings WHERE ID IN (1, 2, 3, 4, 5, 6, 14, 15) AND CurrentDocumentNo = 1 AND DocumentEndNo > CurrentDocumentNo"));
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM tblApplicationInfo WHERE ID IN (1, 2)"));
            Assert.Equal(-1, Scalar("Select MainID FROM tblRoute WHERE ID = 1000"));
            // The seed gives route 1000 exactly 730 calendar days from today on.
            Assert.Equal(730, Scalar("SELECT COUNT(*) FROM tblRouteCalendar WHERE RouteID = 1000 AND routeDay >= '" + DateTime.Today.ToString("yyyy-MM-dd") + "'"));
        }

        [Fact]
        public void RunAgainKeepsTheDataAndRunsOnlyNewStatements()
        {
            Start();
            // A row the script does not make, used to show that a later run leaves existing data
            // in place.
            Scalar("INSERT INTO tblCustomer (MainID, Name) VALUES (7, 'Bakkal')");

            Start();
            Assert.Equal("Bakkal", Scalar("SELECT Name FROM tblCustomer WHERE MainID = 7"));
            // Still one route: a run with an up-to-date count repeats no statements.
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblRoute"));

            // A script one statement longer than the stored count: only its last statement runs.
            int total = StatementsInScript();
            // Lowering the stored count by one makes the next Start see exactly one new statement.
            Scalar("UPDATE tblSetting SET Val = '" + (total - 1) + "' WHERE Keyword = 'TotalLinesInCreationTxt'");
            Start();
            Assert.Equal("Bakkal", Scalar("SELECT Name FROM tblCustomer WHERE MainID = 7"));
            // The script's last statement ran a second time and added another MainID -1 route,
            // while earlier statements such as the order-type inserts did not run again.
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM tblRoute WHERE MainID = -1"));
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblOrderType WHERE ID = 1"));
            // The stored count is brought back up to the script's length.
            Assert.Equal(total.ToString(), Scalar("SELECT Val FROM tblSetting WHERE Keyword = 'TotalLinesInCreationTxt'"));
        }

        [Fact]
        public void UpdateFileGoesOnPastAnOldStatementBeforeACommandLine()
        {
            Start();
            db.sqlConnection.Close();
            db = new clsDB();
            string file = Path.Combine(dir, "db.txt");
            // Sets the private dbTxt path so this clsDB reads the test's own update file.
            typeof(clsDB).GetField("dbTxt", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(db, file);
            // The column is there already, so the old statement fails as it runs again.
            File.WriteAllText(file, "ALTER TABLE tblCity ADD Name nvarchar(255)\n20;34^Ankara^90^-1\nUPDATE tblCity SET RegionId = 6 WHERE ID = 34\n");

            SharedForms.Driver driver = new SharedForms.Driver();
            // Runs on an STA thread with a Driver, so any message box raised by the failing ALTER
            // is answered and the run can go on to the later lines.
            SharedForms.Ui(() => { using (driver.Start()) db.CreateDbStructure(); });

            Assert.Equal(6, Scalar("SELECT RegionId FROM tblCity WHERE ID = 34 AND Name = 'Ankara'"));
            // The update file is removed once it has been applied.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void CustomerFetchedFromTheWebCountsAsLive()
        {
            // saveFairCustomer's INSERT leaves Passive out; every customer list reads Passive = -1.
            Start();
            bravaNia.DTO.clsCustomer customer = new bravaNia.DTO.clsCustomer();
            customer.ID = -1;
            customer.Name = "Market Ayşe";
            // Both addresses share one object, and City is given an empty string.
            customer.BillAddress = customer.ShipAddress = new bravaNia.DTO.clsAddress();
            customer.BillAddress.City = "";
            db.saveFairCustomer(customer);

            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblCustomer WHERE Name = 'Market Ayşe' AND Passive = -1")));
        }
    }
}
