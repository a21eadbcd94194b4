/*
 * Server lines are fed through Commands.callCommandAction against a fresh database for each test,
 * and the rows they leave are checked with direct SQL. The constructor creates the folder and the
 * database and then the tables. It then builds a clsDB without running its constructor, gives it
 * the open connection, makes it clsDB.self and hooks its handlers by reflection. Run splits each
 * line into its numeric code and its payload. Scalar runs any statement and returns the first
 * column of the first row, and Dispose closes the connection before deleting the folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using bravaNia.DB;
using bravaNia.SqlCommon;
using Xunit;

namespace bravaNia.Tests
{
    // Server action lines through Commands.callCommandAction, as clsDB.CreateDbStructure and the
    // sync pass them. Each test has its own database in its own temp folder; the clsDB is wired
    // the way its constructor does it (self, then SetDBEventHandlers) around that connection,
    // because Prepare would open the database Settings names. Only the tables the lines touch are
    // created, with the columns of db_Creation.txt.
    // clsDB.self and the DB classes' fields are static: tests that set them share one collection.
    [Collection("clsDB")]
    public class DataLoadTests : IDisposable
    {
        private readonly string dir;
        private readonly SqlCommonConnection con;
        private readonly clsDB db;

        public DataLoadTests()
        {
            // xUnit builds one instance per test, so the 32-hex-digit "N" form of a new Guid gives
            // every test a folder that no other test or earlier run shares.
            dir = Path.Combine(Path.GetTempPath(), "dbload" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string connectionString = "Data Source=" + Path.Combine(dir, "test.sdf") + "; flush interval=1;";
            // The database file is created before the connection is opened, since there is nothing
            // to open until then.
            new SqlCommonEngine(connectionString).CreateDatabase();
            con = new SqlCommonConnection(connectionString);
            con.Open();
            // Tables with an IDENTITY ID number their own rows and keep the server's number in
            // MainID. Tables with a plain ID key store the server's ID itself, which is why the
            // asserts look up tblSalesMan by ID 7 but tblCustomer by MainID 801.
            foreach (string sql in new string[] {
                "CREATE TABLE tblSalesMan (ID int NOT NULL PRIMARY KEY, UserName nvarchar(255), Password nvarchar(255), Name nvarchar(255), Surname nvarchar(255), Passive int)",
                "CREATE TABLE tblAddress (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, MainID int, Address1 nvarchar(255))",
                "CREATE TABLE tblCustomerTax (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, MainID int, OfficeName nvarchar(255), OfficeNo nvarchar(255), TaxNo nvarchar(255), Passive int)",
                "CREATE TABLE tblCustomerRisk (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, MainID int, RiskLimit bigint, Risk bigint, CheckX int)",
                "CREATE TABLE tblCustomer (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, MainID int, ExtCode nvarchar(255), SpeCode nvarchar(255), CyphCode nvarchar(255), BillAddressID int, ShipAddressID int, ParentCustomerID int, Name nvarchar(255), TaxID int, RiskID int)",
                "CREATE TABLE tblProduct (ID int NOT NULL PRIMARY KEY, ExtCode nvarchar(255), SpeCode nvarchar(255), CyphCode nvarchar(255), GroupID int, AltProductID int, VatID int, Name nvarchar(255))",
                "CREATE TABLE tblCustomerGroupProduct (ID int NOT NULL PRIMARY KEY, ProductID int, ProductGroupID int, ProductName nvarchar(255))",
                "CREATE TABLE tblPriceList (ID int NOT NULL PRIMARY KEY, ProductID int, Pattern1 nvarchar(4000), Pattern2 nvarchar(4000), Price nvarchar(255))",
                "CREATE TABLE tblRoute (ID int IDENTITY(1000,1) NOT NULL PRIMARY KEY, MainID int, Name nvarchar(255), Passive int)",
                "CREATE TABLE tblCustomerOnRoute (RouteID int, CustomerID int, CustomerPosition int, RouteType int, Passive int, isSent int)",
                "CREATE TABLE tblCity (ID int NOT NULL PRIMARY KEY, Name nvarchar(255), CountryID int, Passive int, RegionId int)",
                "CREATE TABLE tblOrderList (ID int NOT NULL PRIMARY KEY, CustomerID int, PayTermID int)",
                "CREATE TABLE tblSurvey (ID int NOT NULL PRIMARY KEY, BeginDate datetime, EndDate datetime, Passive int)",
                "CREATE TABLE tblSurveyDetails (ID int NOT NULL PRIMARY KEY, SurveyID int, Passive int)",
                "CREATE TABLE tblMessages (ID int IDENTITY(1,1) NOT NULL PRIMARY KEY, FromID int, ToID int, Message nvarchar(4000), MessageDate datetime, isSent int, Passive int)",
                "CREATE TABLE tblRouteCalendar (RouteID int, RouteDay datetime, Passive int)" })
                Scalar(sql);

            // GetUninitializedObject skips clsDB's constructor, so every field except
            // sqlConnection, set next, keeps its default value.
            db = (clsDB)FormatterServices.GetUninitializedObject(typeof(clsDB));
            db.sqlConnection = con;
            clsDB.self = db;
            typeof(clsDB).GetMethod("SetDBEventHandlers", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(db, null);
        }

        public void Dispose()
        {
            // The connection is closed first so the database file is no longer held open when the
            // folder is deleted recursively.
            con.Close();
            Directory.Delete(dir, true);
        }

        private object Scalar(string sql)
        {
            SqlCommonCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            // CREATE and INSERT statements go through here too; for them the returned value is
            // null and is ignored.
            object value = cmd.ExecuteScalar();
            cmd.Dispose();
            return value;
        }

        // "NNN;payload" as frmMain.ExecuteSql and CreateDbStructure split it.
        private void Run(string line)
        {
            // The code ends at the first semicolon, so any later semicolons stay in the payload:
            // "20;34^Ankara^90^-1" gives code 20 and payload "34^Ankara^90^-1". A line without a
            // semicolon gives IndexOf -1, and Substring then throws.
            int cut = line.IndexOf(';');
            Commands.callCommandAction(int.Parse(line.Substring(0, cut)), line.Substring(cut + 1), db);
        }

        [Fact]
        public void RelatedLinesLandAsRowsWithLocalIds()
        {
            Run("170;7^ali^1234^Ali^Veli^-1");
            Run("10;501^Cumhuriyet Cad. 5");
            Run("100;601^Kadıköy^34^1234567890^-1");
            Run("90;701^500000^0^1");
            // After the customer's own ID 801 come its codes, bill and ship address 501, an empty
            // parent, the name, tax 601 and risk 701.
            Run("40;801^C801^^^501^501^^Bakkal Ahmet^601^701");
            // The alternative product field is -1 here, yet the assert below expects AltProductID
            // 901, the product's own ID.
            Run("120;901^P901^^^3^-1^1^Çay");
            // The price "12,5" uses a decimal comma and is stored as text scaled by a million:
            // 12.5 × 1,000,000 = "12500000".
            Run("110;1001^901^^^12,5");
            Run("150;301^Pazartesi^-1");
            Run("80;301^801^1^-1^5");

            Assert.Equal("Ali", Scalar("SELECT Name FROM tblSalesMan WHERE ID = 7"));
            // A count of 1 needs the bill and ship address to be the same local row, the one whose
            // MainID is 501. It also needs the tax and risk columns to hold the local IDs of the
            // rows loaded for 601 and 701.
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblCustomer C, tblAddress A, tblCustomerTax T, tblCustomerRisk R " +
                "WHERE C.MainID = 801 AND C.Name = 'Bakkal Ahmet' AND C.BillAddressID = A.ID AND A.MainID = 501 AND C.ShipAddressID = A.ID " +
                "AND C.TaxID = T.ID AND T.MainID = 601 AND C.RiskID = R.ID AND R.MainID = 701 AND R.RiskLimit = 500000"));
            Assert.Equal(901, Scalar("SELECT AltProductID FROM tblProduct WHERE ID = 901"));
            Assert.Equal("12500000", Scalar("SELECT Price FROM tblPriceList WHERE ID = 1001 AND ProductID = 901"));
            // tblCustomerOnRoute stores local IDs, so it is joined back through tblRoute.MainID
            // 301 and tblCustomer.MainID 801; RouteType comes from the line's last field, 5.
            Assert.Equal(5, Scalar("SELECT CR.RouteType FROM tblCustomerOnRoute CR, tblRoute R, tblCustomer C " +
                "WHERE CR.RouteID = R.ID AND R.MainID = 301 AND CR.CustomerID = C.ID AND C.MainID = 801"));
        }

        [Fact]
        public void EmptyFieldStoresNullAndFieldNotSentKeepsItsValue()
        {
            Run("20;34^Ankara^90^-1");
            // Code 20 added city 34 with all four fields; this update sends ID 34 followed by only
            // two fields, both empty.
            Run("21;34^^");

            // The two empty fields become NULL, while Passive, the field the 21 line leaves out,
            // keeps its -1.
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblCity WHERE ID = 34 AND Name IS NULL AND CountryID IS NULL AND Passive = -1"));
        }

        [Fact]
        public void LineEndingIn2Deletes()
        {
            Run("20;34^Ankara^90^-1");
            Run("20;6^Ankara^90^-1");
            // In these tests a code ending in 0 adds, 1 updates and 2 deletes; "22;34" removes
            // only city 34, so city 6 is the one row left.
            Run("22;34");

            Assert.Equal(6, Scalar("SELECT ID FROM tblCity"));
        }

        [Fact]
        public void MissingParentRowFailsAndNothingIsWritten()
        {
            Run("10;501^Cumhuriyet Cad. 5");
            // Address 999 was never loaded, so the customer line throws with the missing parent
            // named in its message; route 301 is likewise missing for the 80 line.
            Exception ex = Assert.ThrowsAny<Exception>(() => Run("40;802^C802^^^999"));
            Assert.Equal("BillAddress not found!", ex.Message);
            ex = Assert.ThrowsAny<Exception>(() => Run("80;301^802^1^-1^5"));
            Assert.Equal("Route not found!", ex.Message);

            // Zero rows in both tables show that a failed line leaves no partial row behind.
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM tblCustomer"));
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM tblCustomerOnRoute"));
        }

        // 280 (and 290, 360, 490) were registered by nobody, so their lines were dropped.
        [Fact]
        public void OrderListLineReachesItsTable()
        {
            // The payload fields are ID, CustomerID and PayTermID, in that order.
            Run("280;5^1^2");

            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblOrderList WHERE ID = 5 AND CustomerID = 1 AND PayTermID = 2"));
        }

        // 520 passivates a survey: only Passive = -1, the begin date stays.
        [Fact]
        public void SalesmanMeasureAddSetsOnlyPassive()
        {
            // The survey and its detail are inserted directly, so only the effect of the 520 line
            // is under test.
            Scalar("INSERT INTO tblSurvey (ID, BeginDate, Passive) VALUES (12, '2026-12-01', 0)");
            Scalar("INSERT INTO tblSurveyDetails (ID, SurveyID, Passive) VALUES (1, 12, 0)");

            Run("520;12");

            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblSurvey WHERE ID = 12 AND Passive = -1 AND BeginDate = '2026-12-01'"));
            Assert.Equal(-1, Scalar("SELECT Passive FROM tblSurveyDetails WHERE SurveyID = 12"));
        }

        // 471 changes the one message its first field names.
        [Fact]
        public void SalesmanMessageUpdateChangesOnlyThatMessage()
        {
            // tblMessages numbers its own rows, so these two messages get IDs 1 and 2 in insert
            // order.
            Run("470;1^2^Birinci^2026-12-17^-1");
            Run("470;1^2^İkinci^2026-12-17^-1");
            // The first field, 2, picks the message, and the fourth carries the new text.
            Run("471;2^^^Okundu");

            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblMessages WHERE ID = 1 AND FromID = 1 AND Message = 'Birinci'"));
            Assert.Equal("Okundu", Scalar("SELECT Message FROM tblMessages WHERE ID = 2"));
        }

        // Without the override clsDB sets, a 160 line names one day of a route: updating or
        // deleting that day leaves the route's other days alone.
        [Fact]
        public void RouteCalendarLineChangesOnlyItsDay()
        {
            // The static field is read by name through reflection, saved, cleared for this test
            // and restored in finally, so later tests in the collection see the value clsDB set.
            FieldInfo whereOverride = typeof(Commands).Assembly.GetType("bravaNia.DB.DBSalesmanRouteCalendar").GetField("WhereClauseOverride");
            object saved = whereOverride.GetValue(null);
            whereOverride.SetValue(null, null);
            try
            {
                Run("160;1001^2026-12-17^-1");
                Run("160;1001^2026-12-18^-1");
                Run("160;1001^2026-12-19^-1");
                Run("161;1001^2026-12-18^0");
                // After these lines the first day keeps Passive -1, the second is updated to 0 and
                // the third is deleted, leaving two rows.
                Run("162;1001^2026-12-19");
            }
            finally
            {
                whereOverride.SetValue(null, saved);
            }

            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblRouteCalendar WHERE RouteID = 1001 AND RouteDay = '2026-12-17' AND Passive = -1"));
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM tblRouteCalendar WHERE RouteID = 1001 AND RouteDay = '2026-12-18' AND Passive = 0"));
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM tblRouteCalendar"));
        }
    }
}
