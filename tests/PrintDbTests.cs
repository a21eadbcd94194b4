/*
 * Tests that each printable document writes the expected text to its port's file under the print
 * folder beside the test binaries. Every test deletes that file first and then reads back what the
 * printer wrote. The first class saves an invoice through the order screen, using OrderTests'
 * private helpers by reflection. The second class seeds rows straight into a fresh database and
 * drives the internal Printer the way the screens do, or builds a VisitReportPrinting. Both
 * classes share the xUnit collection "clsDB", so their tests never run in parallel with each other
 * while they change static settings.
 */
using System;
using System.IO;
using System.Reflection;
using bravaNia.DTO;
using bravaNia.GUI;
using bravaNia.DB;
using bravaNia.SqlCommon;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    /// <summary>
    /// An invoice saved from the order screen (frmOrderGrid.saveOrder in invoice mode), driven as
    /// OrderTests drives it, prints to the invoice port's file print/&lt;port&gt;.txt beside the exe.
    /// </summary>
    [Collection("clsDB")]
    public class InvoicePrintTests
    {
        /// <summary>
        /// Invokes an instance method of any visibility by name. A TargetInvocationException is
        /// unwrapped so the test sees the method's own exception with its original stack. The
        /// trailing throw is only there for the compiler, because ExceptionDispatchInfo.Throw never
        /// returns.
        /// </summary>
        private static object Call(object o, string name, params object[] args)
        {
            try { return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        [Fact]
        public void InvoicePrintsCustomerLinesTotalsAndAmountInWords()
        {
            string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print"), Settings.InvoicePort + ".txt");
            // Removes the output of an earlier run, so an old file cannot satisfy the assertions
            // below.
            if (File.Exists(file)) File.Delete(file);
            // OrderTests is used as a fixture here; disposing it at the end of this block releases
            // what it set up.
            using (OrderTests orders = new OrderTests())
            {
                clsCustomer customer = (clsCustomer)Call(orders, "Seed");
                // Switches the order screen to invoice mode. The finally block restores the static
                // value even when saving fails, so later tests in the collection see order mode.
                Settings.OrderState = -1;
                try
                {
                    using Dialogs dialogs = new Dialogs();
                    frmOrderGrid form = (frmOrderGrid)Call(orders, "OpenOrder", customer, new clsVisit());
                    Call(orders, "AddToCart", form, 1, 4, 1, false);
                    Call(orders, "AddToCart", form, 2, 3, 1, false);
                    // The failure message lists every dialog text recorded while saving, which
                    // shows why saveOrder returned false.
                    Assert.True((bool)Call(form, "saveOrder", true), string.Join(" | ", dialogs.Messages));
                    form.Hide();
                }
                finally
                {
                    Settings.OrderState = 1;
                }
            }

            string text = File.ReadAllText(file);
            Assert.Contains("FATURA", text);
            Assert.Matches(@"C100 +Bakkal", text);
            // Asserted lines: 4 × 10.00 = 40.00 and 3 × 4.00 = 12.00. Their sum of 52.00 plus the
            // KDV of 9.36 (18% of 52.00) gives the Genel Toplam of 61.36 asserted below.
            Assert.Matches(@"P1 +Urun 1 +4 AD +10[.,]00 +40[.,]00", text);
            Assert.Matches(@"P2 +Urun 2 +3 AD +4[.,]00 +12[.,]00", text);
            Assert.Matches(@"KDV +9[.,]36", text);
            Assert.Matches(@"Genel Toplam +61[.,]36", text);
            // the printer has no Turkish letters: MPE writes them as their plain forms
            Assert.Contains("Yalniz: AltmisBir TL, OtuzAlti Kr.", text);
        }
    }

    /// <summary>
    /// Documents printed the way the screens print them (Printer, internal: called by reflection):
    /// SetPrinterTo..., Prepare_ForPocketPc(false), Print_ForPocketPc(port, true), each to its
    /// port's file print/&lt;port&gt;.txt beside the exe. Each test has its database in its own
    /// temp folder.
    /// </summary>
    [Collection("clsDB")]
    public class DocumentPrintTests : IDisposable
    {
        /// <summary>
        /// Temp folder that holds this test's database; Dispose deletes it.
        /// </summary>
        private readonly string dir;
        private readonly clsDB db;

        /// <summary>
        /// Builds the schema and seeds one active salesman and one customer with ID 1. The customer
        /// points to risk row 1 and tax row 1 and has a balance of 250.5. The print tests below
        /// join against these rows.
        /// </summary>
        public DocumentPrintTests()
        {
            dir = TestDatabase.NewFolder("print");
            db = new clsDB();
            db.CreateDbStructure();
            Exec("INSERT INTO tblSalesMan (ID, UserName, Name, Surname, Active) VALUES (?, ?, ?, ?, ?)", 5, "ali", "Ali", "Veli", 1);
            Exec("INSERT INTO tblCustomerRisk (MainID, RiskLimit, Risk, CheckX) VALUES (?, ?, ?, ?)", 1, 0L, 0L, 0);
            Exec("INSERT INTO tblCustomerTax (MainID, OfficeName, OfficeNo, TaxNo) VALUES (?, ?, ?, ?)", 1, "Kadikoy", "34", "1234567890");
            Exec("INSERT INTO tblCustomer (MainID, ExtCode, Name, TaxID, RiskID, Balance, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, "C001", "Bakkal Ahmet", 1, 1, 250.5, -1);
        }

        public void Dispose()
        {
            // The connection is closed before the folder is deleted, because the open database
            // file sits inside it.
            db.sqlConnection.Close();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs one statement with positional "?" placeholders. The values are bound in the order
        /// given, as parameters with empty names.
        /// </summary>
        private void Exec(string sql, params object[] values)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values)
                cmd.Parameters.Add(new SqlCommonParameter("", v));
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Gives the path of a port's output file and deletes any earlier output, so a stale file
        /// cannot pass the test.
        /// </summary>
        private static string PortFile(string port)
        {
            string file = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print"), port + ".txt");
            if (File.Exists(file)) File.Delete(file);
            return file;
        }

        /// <summary>Runs the printer the way the screens do; returns what Print_ForPocketPc returned.</summary>
        private bool Print(string setter, string port, params object[] args)
        {
            // Printer is internal, so it is found by name. CreateInstance(t, true) also accepts a
            // non-public constructor.
            Type t = typeof(Settings).Assembly.GetType("bravaNia.Utils.Printer");
            object printer = Activator.CreateInstance(t, true);
            // The setter picks the document. Its arguments follow the setter's signature, for
            // example db, design file and record ID.
            t.GetMethod(setter).Invoke(printer, args);
            // Preparation must succeed before printing; only the result of Print_ForPocketPc is
            // left for the caller to check.
            Assert.True((bool)t.GetMethod("Prepare_ForPocketPc").Invoke(printer, new object[] { false }));
            return (bool)t.GetMethod("Print_ForPocketPc").Invoke(printer, new object[] { port, true });
        }

        [Fact]
        public void InvoicePrintsThroughItsTemplate()
        {
            string file = PortFile(Settings.InvoicePort);
            Exec("INSERT INTO tblProduct (ID, ExtCode, Name, ProductTypeId) VALUES (?, ?, ?, ?)", 7, "P007", "Cay 1 kg", 1);
            Exec("INSERT INTO tblProduct (ID, ExtCode, Name, ProductTypeId) VALUES (?, ?, ?, ?)", 8, "P008", "Seker 5 kg", 1);
            // Order 1 for customer 1 in state -1. It is stored with its document number, a cost of
            // 1000 and VAT of 180, which give the Genel Toplam of 1180.
            Exec("INSERT INTO tblOrderList (CustomerID, OrderDate, OrderState, DocumentBeginNo, RCostBeforeDiscounts, RCostAfterOverallDiscounts, RVatAfterOverallDiscounts, Cancel, Passive) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                1, new DateTime(2026, 12, 13), -1, "A000123", 1000.0, 1000.0, 180.0, -1, -1);
            // Amount 1000.0 is 10 pieces, because amounts are stored times 100. 10 × 40.00 gives
            // the 400.00 asserted for this line.
            Exec("INSERT INTO tblOrderDetails (OrderListID, ProductID, SelectedUnitName, SelectedUnitX, Amount, TotalCost, OrderDetailType, RPrice, RQuantity, RCostBeforeDiscount) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", 1, 7, "Ad", 1, 1000.0, 40000L, 1, 40.0, 10.0, 400.0);
            Exec("INSERT INTO tblOrderDetails (OrderListID, ProductID, SelectedUnitName, SelectedUnitX, Amount, TotalCost, OrderDetailType, RPrice, RQuantity, RCostBeforeDiscount) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", 1, 8, "Ad", 1, 500.0, 60000L, 1, 120.0, 5.0, 600.0);

            // Invoice mode for the printer, restored to order mode in the finally block even if
            // printing throws.
            Settings.OrderState = -1;
            try
            {
                Assert.True(Print("SetPrinterToInvoice", Settings.InvoicePort, db, Common.GetInvoiceDesignFile(), 1));
            }
            finally
            {
                Settings.OrderState = 1;
            }

            string text = File.ReadAllText(file);
            Assert.Contains("FATURA", text);
            Assert.Contains("A000123", text);
            Assert.Contains("Bakkal Ahmet", text);
            Assert.Contains("Kadikoy", text);
            Assert.Contains("Ali", text);
            Assert.Matches(@"P007 +Cay 1 kg +10 Ad +40[.,]00 +400[.,]00", text);
            Assert.Matches(@"P008 +Seker 5 kg +5 Ad +120[.,]00 +600[.,]00", text);
            Assert.Matches(@"KDV +180[.,]00", text);
            Assert.Matches(@"Genel Toplam +1180[.,]00", text);
            // the printer has no Turkish letters: MPE writes them as their plain forms
            Assert.Contains("Yalniz: BinYuzSeksen TL, Sifir Kr.", text);
        }

        [Fact]
        public void OrderReportSumsThePiecesOrdered()
        {
            string file = PortFile(Settings.PaymentPort);
            // a month and a day of one digit, which the report's bounds write unpadded
            DateTime day = new DateTime(2026, 3, 5);
            // Sets the static logged salesman to the database's active one, the single row seeded
            // in the constructor. Because it is static, it stays set after this test.
            clsDB.SalesmanLogged = db.getActiveSalesMan();
            Exec("INSERT INTO tblOrderList (CustomerID, OrderDate, ReturnSentWait, RCostAfterOverallDiscounts, RVatAfterOverallDiscounts) VALUES (?, ?, ?, ?, ?)", 1, day.AddHours(10), 1, 100.0, 18.0);
            // Links a visit at the same hour to order 1.
            Exec("INSERT INTO tblVisit (CustomerID, StartTime, OrderListID) VALUES (?, ?, ?)", 1, day.AddHours(10), 1);
            // 10 and 4 pieces (amounts are stored times 100)
            Exec("INSERT INTO tblOrderDetails (OrderListID, ProductID, UnitID, SelectedUnit, SelectedUnitName, SelectedUnitX, Amount) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 7, 1, 1, "Adet", 1, 1000.0);
            Exec("INSERT INTO tblOrderDetails (OrderListID, ProductID, UnitID, SelectedUnit, SelectedUnitName, SelectedUnitX, Amount) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 8, 1, 1, "Adet", 1, 400.0);

            // frmReports' order report button, printed
            new VisitReportPrinting(db, 3, VisitReportPrinting.oOutputType.PrintOut, day, day.AddDays(1).AddTicks(-1L));

            // 1000 + 400 hundredths give 10 + 4 = 14 pieces. The \b stops a longer number such as
            // 140 from matching.
            Assert.Matches(@"ADET TOPLAM += +14\b", File.ReadAllText(file));
        }

        [Fact]
        public void PaymentReportListsThePaymentsOfItsLastDay()
        {
            string file = PortFile(Settings.PaymentPort);
            DateTime day = new DateTime(2026, 3, 5);
            clsDB.SalesmanLogged = db.getActiveSalesMan();
            Exec("INSERT INTO tblPaymentTypes (ID, Name, Passive) VALUES (?, ?, ?)", 1, "Nakit", -1);
            Exec("INSERT INTO tblVisit (CustomerID, StartTime) VALUES (?, ?)", 1, day.AddHours(10));
            // 12050 hundredths is 120.50.
            Exec("INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, Cancel, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 1, day.AddHours(10), 12050L, "T100", -1, -1);
            // a cheque due the next day
            Exec("INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, Cancel, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 1, day.AddDays(1), 50000L, "C200", -1, -1);

            // the visit reports' payment report, printed for that one day
            new VisitReportPrinting(db, 2, VisitReportPrinting.oOutputType.PrintOut, day, day.AddDays(1).AddTicks(-1L));

            string text = File.ReadAllText(file);
            Assert.Contains("C001 BAKKAL AHMET", text);
            // Only the in-range payment counts; the report writes the total without a trailing
            // zero.
            Assert.Matches(@"GENEL TOPLAM += +120[.,]5 TL", text);
        }

        [Fact]
        public void PaymentReceiptPrintsPaymentsAndTheirTotal()
        {
            string file = PortFile(Settings.PaymentPort);
            Exec("INSERT INTO tblPaymentTypes (ID, Name, Passive) VALUES (?, ?, ?)", 1, "Nakit", -1);
            Exec("INSERT INTO tblPaymentTypes (ID, Name, Passive) VALUES (?, ?, ?)", 2, "Cek", -1);
            Exec("INSERT INTO tblVisit (CustomerID, StartTime) VALUES (?, ?)", 1, DateTime.Now);
            // amounts are stored in hundredths
            Exec("INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, Cancel, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 1, DateTime.Today, 12050L, "T100", -1, -1);
            // 50000 hundredths is 500.00. With 120.50 this gives the 620.50 total and its words
            // below.
            Exec("INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, PaymentDate, Amount, DocumentBeginNo, Cancel, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 2, new DateTime(2027, 1, 31), 50000L, "C200", -1, -1);

            Assert.True(Print("SetPrinterToPayment", Settings.PaymentPort, db, Common.GetPaymentDesignFile(), 1));

            string text = File.ReadAllText(file);
            Assert.Contains("Bakkal Ahmet", text);
            // The first payment is dated today, so its date is matched only by shape.
            Assert.Matches(@"Nakit +T100 +\d\d\.\d\d\.\d{4} +120[.,]50", text);
            Assert.Matches(@"Cek +C200 +31[.,]01\.2027 +500[.,]00", text);
            Assert.Matches(@"Toplam +620[.,]50", text);
            Assert.Contains("AltiYuzYirmi TL, Elli Kr.", text);
        }

        [Fact]
        public void CustomerStatementPrintsDebtsCreditsAndTotals()
        {
            string file = PortFile(Settings.PaymentPort);
            DateTime day = DateTime.Today;
            // An invoice transaction of 1180 with factor 1. Below it is a collection of 620.5 with
            // factor -1; the asserted lines show the invoice in the first amount column and the
            // collection in the second.
            Exec("INSERT INTO tblPaymentTransaction (CustomerId, Amount, Factor, Type, TimeStamp, Ref2, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 1180.0, 1, 1, day.AddHours(9), "A000123", -1);
            Exec("INSERT INTO tblPaymentTransaction (CustomerId, Amount, Factor, Type, TimeStamp, Ref2, Passive) VALUES (?, ?, ?, ?, ?, ?, ?)", 1, 620.5, -1, 2, day.AddHours(10), "T100", -1);

            // The statement covers the three months back to the end of today, which holds both
            // transactions.
            Assert.True(Print("SetPrinterToCustomerStatement", Settings.PaymentPort, db, Common.GetCustomerStatementFile(), 1, day.AddMonths(-3), day.AddDays(1).AddTicks(-1)));

            string text = File.ReadAllText(file);
            Assert.Contains("Bakkal Ahmet", text);
            Assert.Matches(@"A000123 +Fatura +1180[.,]00 +0[.,]00", text);
            Assert.Matches(@"T100 +Tahsilat +0[.,]00 +620[.,]50", text);
            Assert.Matches(@"Toplam +1180[.,]00 +620[.,]50", text);
            // The asserted balance equals the customer's stored Balance of 250.5, not 1180 −
            // 620.5.
            Assert.Matches(@"Bakiye +250[.,]50", text);
        }
    }
}
