/*
 * Tests that drive the visit screen's payment, partial-bond and dispatch menus against a fresh
 * database and then read the written rows back with SQL. The constructor builds the schema, one
 * customer with a balance of 500, two payment types and two products with van stock, and it
 * overrides shared settings that Dispose restores afterwards. Visit builds the customer's
 * frmVisit. SavePayment and Dispatch wrap the clicks that open a child form with a Driver whose On
 * handlers fill and close that form. Each test then checks amounts, balances, stock and document
 * counters.
 */
using System;
using System.Collections.Generic;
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
    /// Payments and dispatches taken in a visit, through frmVisit's own menu handlers, each test
    /// with its database in its own temp folder.
    /// </summary>
    [Collection("clsDB")]
    public class PaymentTests : IDisposable
    {
        private readonly string dir;
        private readonly clsDB db;
        private readonly int oldOrderState;
        private readonly object oldPermission73;

        public PaymentTests()
        {
            dir = TestDatabase.NewFolder("payment");
            db = new clsDB();
            db.CreateDbStructure();
            // as frmMain_Load opens the document number ranges
            Exec("UPDATE tblDocumentSettings SET DocumentEndNo = CurrentDocumentNo + 100");
            Exec("INSERT INTO tblCustomerRisk (MainID, RiskLimit, Risk, CheckX) VALUES (1, 1000, 0, 0)");
            Exec("INSERT INTO tblCustomerTax (MainID, OfficeName, OfficeNo, TaxNo, Passive) VALUES (1, 'Merkez', '1', '123', -1)");
            Exec("INSERT INTO tblCustomer (MainID, ExtCode, Name, TaxID, RiskID, Passive, Balance, DefaultPaytermId) VALUES (1, 'C1', 'Bakkal', 1, 1, -1, 500, 0)");
            Exec("INSERT INTO tblPaymentTypes (ID, Name, IsOpen, EffectBalance, Passive, IsVisible) VALUES (1, 'Nakit', 0, 1, -1, 1)");
            Exec("INSERT INTO tblPaymentTypes (ID, Name, IsOpen, EffectBalance, Passive, IsVisible) VALUES (2, 'Çek', 0, 1, -1, 1)");
            Exec("INSERT INTO tblUnit (ID, Unit1, Passive) VALUES (1, 'Adet', -1)");
            Exec("INSERT INTO tblVat (ID, Value, Passive) VALUES (1, 1800, -1)");
            Exec("INSERT INTO tblProduct (ID, ExtCode, Name, VatID, UnitID, Passive, ProductTypeId, DisplayOrder, VanStock) VALUES (11, 'P11', 'Su', 1, 1, -1, 1, 1, 20)");
            Exec("INSERT INTO tblProduct (ID, ExtCode, Name, VatID, UnitID, Passive, ProductTypeId, DisplayOrder, VanStock) VALUES (12, 'P12', 'Çay', 1, 1, -1, 1, 2, 30)");
            // The old value is kept so Dispose can put it back; other tests in the collection see
            // the same static Settings.
            oldOrderState = Settings.OrderState;
            Settings.OrderState = -1;
            // the salesman's permissions as the server sends them: sales not forbidden in instore visits
            oldPermission73 = Settings.PermissionsTable[73];
            Settings.PermissionsTable[73] = "1";
            // the salesman frmMain logs in
            clsDB.SalesmanLogged = new clsSalesMan();
        }

        public void Dispose()
        {
            Settings.OrderState = oldOrderState;
            Settings.PermissionsTable[73] = oldPermission73;
            // The connection is closed before the folder is deleted, because the database file
            // lies inside it.
            db.sqlConnection.Close();
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Runs one statement on the test's own connection, for seeding rows or adding a trigger.
        /// </summary>
        private void Exec(string sql)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
            cmd.Dispose();
        }

        /// <summary>
        /// Returns the first column of the first row. The callers convert the result with Convert
        /// where the stored type may differ from the expected one.
        /// </summary>
        private object Scalar(string sql)
        {
            SqlCommonCommand cmd = db.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            object value = cmd.ExecuteScalar();
            cmd.Dispose();
            return value;
        }

        /// <summary>The visit screen of customer 1, as frmCustList opens it.</summary>
        private frmVisit Visit(out clsVisit visit)
        {
            visit = new clsVisit();
            visit.CustomerID = 1;
            visit.SalesmanId = 1;
            visit.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Both permission flags are set so the payment and dispatch menus are allowed on this
            // visit.
            visit.BoolHasPermissionPayment = true;
            visit.BoolHasPermissionDispatch = true;
            // frmVisit takes this by ref. It starts as null because no earlier visit is being
            // resumed.
            clsVisit back = null;
            return new frmVisit(db, "Bakkal", visit, 1, ref back, false);
        }

        /// <summary>A payment line of the given type, entered on frmPaymentEdit.</summary>
        private static void AddLine(Driver driver, frmPaymentGrid grid, int paymentTypeId, string amount)
        {
            // The handler is registered before miAdd_Click, so it is in place when the click opens
            // frmPaymentEdit. Amount and document number are filled in, then menuItem2_Click
            // confirms the line.
            driver.On<frmPaymentEdit>(edit =>
            {
                edit.txtAmount.Text = amount;
                edit.txtNo.Text = "778";
                Click(edit, "menuItem2_Click");
            });
            ((ComboBox)Field(grid, "cbPaymentType")).SelectedValue = paymentTypeId;
            Click(grid, "miAdd_Click");
        }

        /// <summary>The visit's payment screen: the lines entered, then Kaydet ve Çık.</summary>
        private void SavePayment(Action<Driver, frmPaymentGrid> addLines)
        {
            Ui(() =>
            {
                clsVisit visit;
                frmVisit visitForm = Visit(out visit);
                // The Driver lives only for the payment screen. Its handler adds the lines and
                // then saves and closes the grid inside the modal call started by miPayment_Click.
                using (Driver driver = new Driver().Start())
                {
                    driver.On<frmPaymentGrid>(grid =>
                    {
                        addLines(driver, grid);
                        Click(grid, "miSaveExit_Click");
                    });
                    Click(visitForm, "miPayment_Click");
                }
                visitForm.Dispose();
            });
        }

        [Fact]
        public void CashAndChequeSavedWithTheVisitLowerTheBalanceByTheirSum()
        {
            SavePayment((driver, grid) =>
            {
                AddLine(driver, grid, 1, "100");
                AddLine(driver, grid, 2, "50.5");
            });

            // 100 + 50.5 = 150.5. Detail amounts are stored in hundredths, so their sum is 15050,
            // while the transaction keeps 150.5 and the balance goes from 500 to 349.5.
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM tblPaymentDetail"));
            Assert.Equal(15050L, Convert.ToInt64(Scalar("SELECT SUM(Amount) FROM tblPaymentDetail")));
            // AddLine enters "778" as the number of every line, and here the cheque line (type 2)
            // is checked for it.
            Assert.Equal("778", Scalar("SELECT DocumentSerialNo FROM tblPaymentDetail WHERE PaymentTypeID = 2"));
            Assert.Equal(150.5, Convert.ToDouble(Scalar("SELECT Amount FROM tblPaymentTransaction")));
            Assert.Equal(349.5, Convert.ToDouble(Scalar("SELECT NewBalance FROM tblPaymentTransaction")));
            Assert.Equal(349.5, Convert.ToDouble(Scalar("SELECT Balance FROM tblCustomer WHERE ID = 1")));
            // Payment numbers come from the settings row with ID 2. One saved payment moves the
            // counter by exactly one, to 2.
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT CurrentDocumentNo FROM tblDocumentSettings WHERE ID = 2")));
        }

        [Fact]
        public void PaymentWhoseReceiptCannotBePrintedStillUsesOneNumber()
        {
            // permission 96 prints the receipt after the payment; its design file is missing
            object oldPermission96 = Settings.PermissionsTable[96];
            // The receipt design file is renamed so that printing fails. The finally block renames
            // it back and restores permission 96 even if saving throws.
            Settings.PermissionsTable[96] = "1";
            string design = Common.GetPaymentDesignFile();
            File.Move(design, design + ".off");
            try
            {
                SavePayment((driver, grid) => AddLine(driver, grid, 1, "100"));
            }
            finally
            {
                File.Move(design + ".off", design);
                Settings.PermissionsTable[96] = oldPermission96;
            }

            // The failed print must not take a second number, so the counter still ends at 2.
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT CurrentDocumentNo FROM tblDocumentSettings WHERE ID = 2")));
        }

        [Fact]
        public void PaymentLeftWithBackWaitsForTheEndOfTheVisit()
        {
            frmPaymentGrid grid = null;
            Ui(() =>
            {
                clsVisit visit;
                frmVisit visitForm = Visit(out visit);
                using (Driver driver = new Driver().Start())
                {
                    driver.On<frmPaymentGrid>(g =>
                    {
                        AddLine(driver, g, 1, "40");
                        // miBack_Click leaves the grid without saving. The test keeps the grid
                        // through visitForm.paymentGridForm to inspect it after the form is
                        // disposed.
                        Click(g, "miBack_Click");
                    });
                    Click(visitForm, "miPayment_Click");
                }
                grid = visitForm.paymentGridForm;
                visitForm.Dispose();
            });

            // frmCustList saves a grid left with Retry when the visit ends
            Assert.Equal(DialogResult.Retry, grid.DialogResult);
            // The entered line stays in the grid's table, yet no detail row is written and the
            // balance is still the seeded 500.
            Assert.Equal(1, grid.dtPaymentDetails.Rows.Count);
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM tblPaymentDetail"));
            Assert.Equal(500.0, Convert.ToDouble(Scalar("SELECT Balance FROM tblCustomer WHERE ID = 1")));
        }

        [Fact]
        public void PartialClosingOfAnOpenBondIsSavedToTheCent()
        {
            // Type 3 is an open type (IsOpen 1) that does not affect the balance, and the row
            // below is an open bond of 10000 hundredths, that is 100.00, with RefCode S1.
            Exec("INSERT INTO tblPaymentTypes (ID, Name, IsOpen, EffectBalance, Passive, IsVisible) VALUES (3, 'Senet', 1, 0, -1, 1)");
            Exec("INSERT INTO tblPaymentDetail (VisitID, PaymentTypeID, PaymentDate, Amount, RefCode, ClosedAmount, CustomerMainId, EffectBalance) VALUES (0, 3, '2026-01-05', 10000, 'S1', 0, 1, 0)");
            Ui(() =>
            {
                clsVisit visit;
                frmVisit visitForm = Visit(out visit);
                using (Driver driver = new Driver().Start())
                {
                    driver.On<frmPartialBond>(bond =>
                    {
                        ((ListView)Field(bond, "lvOpened")).Items[0].Selected = true;
                        ((TextBox)Field(bond, "txtAmount")).Text = "1.15";
                        Click(bond, "btnAdd_Click");
                        Click(bond, "miOK_Click");
                    });
                    Click(visitForm, "miPartialBond_Click");
                }
                // frmCustList writes the closings once the visit is saved
                visitForm.partialBondForm.save();
                visitForm.Dispose();
            });

            // 1.15 entered must be stored as 115 hundredths, with no rounding loss.
            Assert.Equal(115L, Convert.ToInt64(Scalar("SELECT Amount FROM tblPaymentDetail WHERE ClosedPaymentDetailRefCode = 'S1'")));
        }

        /// <summary>Dispatches or return dispatches of 3 Su and 4 Çay, sent from one visit.</summary>
        private clsVisit Dispatch(params string[] handlers)
        {
            // Each handler named gets its own Driver, but all of them run on the same frmVisit, so
            // every dispatch belongs to one visit. The visit object is returned so the caller can
            // save it.
            clsVisit visit = null;
            Ui(() =>
            {
                frmVisit visitForm = Visit(out visit);
                foreach (string handler in handlers)
                using (Driver driver = new Driver().Start())
                {
                    driver.On<frmDispatch>(f =>
                    {
                        // Product 11 gets 3 and product 12 gets 4, giving two detail lines with a
                        // total quantity of 7.
                        foreach (KeyValuePair<int, int> line in new Dictionary<int, int> { { 11, 3 }, { 12, 4 } })
                        {
                            ((ComboBox)Field(f, "cbProduct")).SelectedValue = line.Key;
                            ((NumericUpDown)Field(f, "nudQuantity")).Value = line.Value;
                            Click(f, "btnAdd_Click");
                        }
                        // The end form is handled inside the dispatch handler, because
                        // miFinish_Click opens it. Choosing rdSend sends the dispatch.
                        driver.On<frmEndOrder>(end =>
                        {
                            end.rdSend.Checked = true;
                            Click(end, "miOK_Click");
                        });
                        Click(f, "miFinish_Click");
                    });
                    Click(visitForm, handler);
                }
                visitForm.Dispose();
            });
            return visit;
        }

        [Fact]
        public void DispatchOfTwoProductsIsSavedWithItsLinesAndTakesItsNumber()
        {
            Dispatch("miDispatch_Click");

            // A dispatch is saved as type 7, its first number is "1" and its counter (settings row
            // 3) moves to 2. Van stock falls from 20 to 17 and from 30 to 26.
            Assert.Equal(7, Scalar("SELECT DispatchTypeId FROM tblDispatchList"));
            Assert.Equal("1", Scalar("SELECT DocumentBeginNo FROM tblDispatchList"));
            Assert.Equal(2, Scalar("SELECT DispatchDetailCount FROM tblDispatchList"));
            Assert.Equal(7.0, Convert.ToDouble(Scalar("SELECT SUM(Quantity) FROM tblDispatchDetail")));
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT CurrentDocumentNo FROM tblDocumentSettings WHERE ID = 3")));
            Assert.Equal(17, Scalar("SELECT VanStock FROM tblProduct WHERE ID = 11"));
            Assert.Equal(26, Scalar("SELECT VanStock FROM tblProduct WHERE ID = 12"));
        }

        [Fact]
        public void DispatchAndReturnDispatchOfOneVisitAreBothOnTheVisit()
        {
            // frmCustList saves the visit when it ends
            db.saveVisit(Dispatch("miDispatch_Click", "miBackDispatch_Click"), false, null, null);

            // After the visit is saved, it points to both lists: the dispatch (type 7) through
            // DispatchListId and the return (type 15) through BDispatchListId.
            Assert.Equal(Scalar("SELECT ID FROM tblDispatchList WHERE DispatchTypeId = 7"), Scalar("SELECT DispatchListId FROM tblVisit"));
            Assert.Equal(Scalar("SELECT ID FROM tblDispatchList WHERE DispatchTypeId = 15"), Scalar("SELECT BDispatchListId FROM tblVisit"));
        }

        [Fact]
        public void DispatchBeyondTheVanStockIsRefusedAndCanBeDiscarded()
        {
            List<string> messages = null;
            clsVisit visit = null;
            Ui(() =>
            {
                frmVisit visitForm = Visit(out visit);
                using (Driver driver = new Driver().Start())
                {
                    driver.On<frmDispatch>(f =>
                    {
                        ((ComboBox)Field(f, "cbProduct")).SelectedValue = 11;
                        ((NumericUpDown)Field(f, "nudQuantity")).Value = 25;
                        Click(f, "btnAdd_Click");
                        driver.On<frmEndOrder>(end =>
                        {
                            end.rdSend.Checked = true;
                            Click(end, "miOK_Click");
                            // The second frmEndOrder handler is registered only after the first
                            // send is refused, so it answers only the next end form, which
                            // discards.
                            driver.On<frmEndOrder>(again =>
                            {
                                again.rdDiscard.Checked = true;
                                Click(again, "miOK_Click");
                            });
                            // the refused send keeps the form open; the next close discards it
                            f.BeginInvoke(new MethodInvoker(() => Click(f, "miFinish_Click")));
                        });
                        Click(f, "miFinish_Click");
                    });
                    Click(visitForm, "miDispatch_Click");
                    // The messages are copied before the Driver is disposed at the end of the
                    // using block.
                    messages = driver.Messages;
                }
                visitForm.Dispose();
            });

            // The refused send shows the stock message. The discarded dispatch leaves no list,
            // leaves the stock at 20 and leaves the counter at 1.
            Assert.Contains(messages, m => m.EndsWith(Resource.Get("frmOrderGrid.stockinefficient")));
            Assert.False(visit.BoolHasDispatch);
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM tblDispatchList"));
            Assert.Equal(20, Scalar("SELECT VanStock FROM tblProduct WHERE ID = 11"));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT CurrentDocumentNo FROM tblDocumentSettings WHERE ID = 3")));
        }

        [Fact]
        public void ReturnDispatchBringsTheStockBackIntoTheVan()
        {
            Dispatch("miBackDispatch_Click");

            Assert.Equal(15, Scalar("SELECT DispatchTypeId FROM tblDispatchList"));
            // A return adds the quantities back, so 20 + 3 = 23 and 30 + 4 = 34, with one incoming
            // (Factor 1) van stock transaction for each line.
            Assert.Equal(23, Scalar("SELECT VanStock FROM tblProduct WHERE ID = 11"));
            Assert.Equal(34, Scalar("SELECT VanStock FROM tblProduct WHERE ID = 12"));
            Assert.Equal(2, Scalar("SELECT COUNT(*) FROM tblVanStockTransaction WHERE Factor = 1 AND Type = 8 AND WarehouseTypeId = 1"));
            Assert.Equal(2L, Convert.ToInt64(Scalar("SELECT CurrentDocumentNo FROM tblDocumentSettings WHERE ID = 15")));
        }

        [Fact]
        public void ABalanceMovementThatCannotBeWrittenIsReportedToTheCaller()
        {
            // the movement table refuses the row, as a full or locked database would
            Exec("CREATE TRIGGER RefuseMovement BEFORE INSERT ON tblPaymentTransaction BEGIN SELECT RAISE(ABORT, 'refused'); END");

            // The failure must reach the caller as an exception; the test passes only if
            // insertPaymentTransactionTable throws.
            Assert.ThrowsAny<Exception>(() => db.insertPaymentTransactionTable(1, 500, 100, -1, 400, 1, 2, "T1", 1, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake));
        }
    }
}
