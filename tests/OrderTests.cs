/*
 * The order, return and shelf-audit screens and several clsDB methods are exercised on a database
 * made by CreateDbStructure for each test. Seed fills the rows every test needs. A test then opens
 * a screen as the visit screen would, drives its private handlers through Call and Field, and
 * checks the cart table, form fields or the rows the save wrote. Dialogs polls the open forms on a
 * UI timer and answers the modal dialogs those handlers open, keeping message texts for assertion
 * output. Static settings a test changes are put back in finally blocks, since the tests share
 * them.
 */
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
    /// Answers the message boxes and the end-of-order dialog the screens open while a test drives
    /// them: a message box gets Yes/OK, frmEndOrder gets the choice given, the free goods chooser
    /// is cancelled. The texts are kept.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        /// <summary>
        /// Texts of the answered message boxes in the order they appeared; tests join them into
        /// assertion messages so a failure shows what the screen said.
        /// </summary>
        public readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
        /// <summary>
        /// This must name a public RadioButton field of frmEndOrder, because Type.GetField given
        /// only a name searches public fields.
        /// </summary>
        public string EndChoice = "rdSend";
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread only while a message loop runs, as a modal
        /// ShowDialog does, so the handler can answer a dialog that blocks the test's own call.
        /// </summary>
        private readonly Timer timer = new Timer();
        /// <summary>
        /// Message boxes already clicked. A box can still be open on the next tick, and without
        /// this list its text would be recorded and its button clicked again.
        /// </summary>
        private readonly System.Collections.Generic.List<Form> answered = new System.Collections.Generic.List<Form>();

        public Dialogs()
        {
            // Every 50 ms; the timer starts in the constructor, so answering begins as soon as the
            // object exists.
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>
        /// At most one form is handled per tick, because each branch returns; a second open dialog
        /// waits for a later tick.
        /// </summary>
        private void Tick(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms)
            {
                // The message box form is matched by its type name and read through its non-public
                // fields msgbox_text and buttons.
                if (f.GetType().Name == "MessageBoxForm")
                {
                    // An already answered box that is still open ends the tick without looking at
                    // the other forms.
                    if (answered.Contains(f))
                        return;
                    answered.Add(f);
                    Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                    // The first button is OK or Yes.
                    Button[] buttons = (Button[])f.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    buttons[0].PerformClick();
                    return;
                }
                else if (f is frmSelection)
                {
                    // The first choice.
                    f.DialogResult = DialogResult.OK;
                    return;
                }
                else if (f is frmChoosePromotion)
                {
                    // Cancelling the free goods chooser adds no free line; the promotion test
                    // relies on this.
                    f.DialogResult = DialogResult.Cancel;
                    return;
                }
                else if (f is frmInstoreActivity)
                {
                    f.DialogResult = DialogResult.OK;
                    return;
                }
                else if (f is frmEndOrder)
                {
                    ((RadioButton)f.GetType().GetField(EndChoice).GetValue(f)).Checked = true;
                    // The radio button is checked first so the form reads the chosen ending;
                    // setting DialogResult then closes the modal form with OK.
                    f.DialogResult = DialogResult.OK;
                    return;
                }
            }
        }

        public void Dispose()
        {
            // Disposing stops the timer; tests hold Dialogs in a using, so answering ends with the
            // test's scope.
            timer.Dispose();
        }
    }

    // The order and return screens driven as a visit opens them, each test on a database of its
    // own made as the program makes it (new clsDB, CreateDbStructure). Private handlers are
    // invoked as the taps and keys would; the dialogs they open are answered by Dialogs.
    // clsDB.self, Settings and Common.orderGridForm are static: the tests share one collection.
    [Collection("clsDB")]
    public class OrderTests : IDisposable
    {
        /// <summary>
        /// Folder for this test's files; the center-loading test puts the SyncServer's data under
        /// it, and Dispose deletes it.
        /// </summary>
        private readonly string dir;
        private readonly clsDB DB;

        public OrderTests()
        {
            dir = TestDatabase.NewFolder("orders");
            DB = new clsDB();
            // CreateDbStructure builds the tables that Seed and the tests write to.
            DB.CreateDbStructure();
        }

        public void Dispose()
        {
            SharedForms.Release();
            // Each cleanup step is wrapped so that a failed close, or a folder still in use, does
            // not fail a test whose asserts already passed; the connection is closed before the
            // folder is deleted.
            try { DB.sqlConnection.Close(); } catch { }
            try { Directory.Delete(dir, true); } catch { }
        }

        private object Scalar(string sql)
        {
            SqlCommonCommand cmd = DB.sqlConnection.CreateCommand();
            cmd.CommandText = sql;
            object o = cmd.ExecuteScalar();
            cmd.Dispose();
            return o;
        }

        private void Exec(params string[] sqls)
        {
            // Statements run one by one in the given order; the first that fails throws, and the
            // rest are not run.
            foreach (string sql in sqls)
            {
                SqlCommonCommand cmd = DB.sqlConnection.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
        }

        /// <summary>
        /// Methods match by name and parameter count only, over public and non-public instance
        /// methods of the runtime type. With two overloads of equal count, the first one GetMethods
        /// returns is used. A TargetInvocationException is unwrapped through ExceptionDispatchInfo,
        /// so the handler's own exception and its stack trace reach Assert.ThrowsAny and the test
        /// output. No match throws MissingMethodException with the name.
        /// </summary>
        private static object Call(object o, string name, params object[] args)
        {
            foreach (MethodInfo m in o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (m.Name == name && m.GetParameters().Length == args.Length)
                {
                    try { return m.Invoke(o, args); }
                    catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                }
            }
            throw new MissingMethodException(name);
        }

        private static T Field<T>(object o, string name)
        {
            // GetField on the runtime type does not return private fields declared in a base
            // class; a name it cannot find gives null, and the call then throws.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        // A salesman, a customer in group 10 with one pay term, and two products (10.00 and
        // 4.00, VAT 18 %) that the group may order; van stock 10 each.
        private clsCustomer Seed()
        {
            // Prices are stored in millionths and unit multipliers in hundredths. Price 10000000
            // is 10.00, Unit2X 1200 makes the second unit 12 pieces and Unit3X 500 the third 5, as
            // the unit and stock tests rely on. VAT 1800 is the 18 % named above.
            Exec("INSERT INTO tblSalesMan (ID, UserName, Name, Passive, Active, CompanyId) VALUES (7, 'rep', 'Rep', -1, 1, 0)",
                 "INSERT INTO tblCustomerRisk (MainID, RiskLimit, Risk, CheckX) VALUES (100, 1000000000000, 0, 0)",
                 "INSERT INTO tblCustomerTax (MainID, OfficeName) VALUES (100, 'V')",
                 "INSERT INTO tblCustomer (MainID, ExtCode, Name, TaxID, RiskID, Passive, Balance, DefaultPaytermId, ExemptVat) VALUES (100, 'C100', 'Bakkal', 1, 1, -1, 0, -1, 0)",
                 "INSERT INTO tblCustomerGroups (CustomerID, CustomerGroupID, Passive) VALUES (1, 10, -1)",
                 "INSERT INTO tblPayTerms (ID, Name, TermEffectPer, Passive, PaytermGroupID, DueDay) VALUES (3, 'Pesin', 0, -1, 1, 0)",
                 "INSERT INTO tblPayTermCustomerGroup (ID, CustomerGroupID, PaytermID, Passive) VALUES (1, 10, 3, -1)",
                 "INSERT INTO tblVat (ID, Value, Passive) VALUES (1, 1800, -1)",
                 "INSERT INTO tblUnit (ID, Unit1, Unit2, Unit3, Passive) VALUES (1, 'AD', 'KL', 'PK', -1)",
                 "INSERT INTO tblProductGroup (ID, Name, Passive) VALUES (5, 'Gida', -1)",
                 "UPDATE tblDocumentSettings SET CurrentDocumentNo = 100, DocumentEndNo = 999, Prefix = 'A', Postfix = ''");
            // Products 1 and 2 differ only in ID, code, name, display order and price; both have
            // van and firm stock 10, product group 5, VAT 1 and unit set 1, and both are listed
            // for customer group 10.
            for (int id = 1; id <= 2; id++)
            {
                Exec("INSERT INTO tblProduct (ID, ExtCode, Name, GroupID, VatID, UnitID, Unit2X, Unit3X, Passive, ProductTypeId, VanStock, FirmStock, DisplayOrder, IsOrder, IsForeign, CompanyId, IsHighlight, StockAlert, Quota) VALUES (" + id + ", 'P" + id + "', 'Urun " + id + "', 5, 1, 1, 1200, 500, -1, 1, 10, 10, " + id + ", 1, 0, 0, 0, 0, -1)",
                     "INSERT INTO tblCustomerGroupProduct (ID, CustomerGroupID, ProductID, Passive, IsOrder, Status, ProductGroupID, ProductName, DisplayOrder, IsForeign, IsHighlight, StockAlert) VALUES (" + id + ", 10, " + id + ", -1, 1, 1, 5, 'Urun " + id + "', " + id + ", 0, 0, 0)",
                     "INSERT INTO tblPriceList (ID, ProductID, Price, Passive, CurrencyId, VatIncluded, BeginDate, EndDate) VALUES (" + id + ", " + id + ", '" + (id == 1 ? 10000000 : 4000000) + "', -1, 1, 0, '2020-01-01', '2099-01-01')");
            }
            // SalesmanLogged is static, so each Seed replaces the previous test's rep with one
            // read from this test's database.
            clsDB.SalesmanLogged = DB.getActiveSalesMan();
            // The literal 1s in TaxID, RiskID, tblCustomerGroups.CustomerID and here rely on the
            // first row of each freshly made table getting ID 1.
            return DB.getCustomer(1);
        }

        // Opens the order screen the way frmVisit.miOrder_Click does.
        private frmOrderGrid OpenOrder(clsCustomer customer, clsVisit visit)
        {
            // The order form is one shared static instance, so UnloadData clears the previous
            // test's cart and products before LoadData fills the form for this customer and visit.
            frmOrderGrid form = Common.orderGridForm;
            form.UnloadData();
            form.LoadData(DB, customer, false, false, visit, false, 0);
            // A fixed size, then Show followed by DoEvents, let the grid lay out, so GetCellBounds
            // returns on-screen cells for the taps that follow.
            form.Size = new System.Drawing.Size(1000, 700);
            form.Show();
            Application.DoEvents();
            return form;
        }

        // Taps the product's row, keys the quantity on the pad and presses Add.
        private void AddToCart(frmOrderGrid form, int productId, int quantity, int unit = 1, bool free = false)
        {
            DataTable products = form.dtProducts;
            DataGrid grid = Field<DataGrid>(form, "dgProducts");
            // When the ID appears in the view, the loop replaces Find's result with the row's
            // position in the view's current order, which is what the grid shows.
            int row = products.DefaultView.Find(productId);
            for (int i = 0; i < products.DefaultView.Count; i++)
                if ((int)products.DefaultView[i]["ID"] == productId) row = i;
            // A tap on the product's quantity cell opens the add panel.
            int column = (int)Call(form, "findProductGridColumnIndex", "AMOUNT");
            System.Drawing.Rectangle cell = grid.GetCellBounds(row, column);
            // The tap aims at the cell's centre, and MouseDown then MouseUp are both invoked, in
            // the order a real tap raises them.
            MouseEventArgs tap = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            Call(form, "dgProducts_MouseDown", grid, tap);
            Call(form, "dgProducts_MouseUp", grid, tap);
            // The test stops here if the tap did not open the add panel, before any key is sent.
            Assert.True(Field<Panel>(form, "pnAddCart").Visible);
            // A tap on the unit's button where it shows on the add panel.
            RadioButton button = Field<RadioButton>(form, "radioButton" + unit);
            // The button's centre is turned into screen and then form coordinates, because
            // SharedForms.Tap is given a point on the form; unit 1, 2 or 3 picks radioButton1 to
            // radioButton3.
            SharedForms.Tap(form, form.PointToClient(button.PointToScreen(new System.Drawing.Point(button.Width / 2, button.Height / 2))));
            Field<CheckBox>(form, "chkFree").Checked = free;
            // Each digit goes through the key-press handler as if typed: quantity 12 sends '1' and
            // then '2'.
            foreach (char ch in quantity.ToString())
                Call(form, "txtAmount_KeyPress", null, new KeyPressEventArgs(ch));
            // With chkFree checked, Add makes the line free goods: the test that passes free gets
            // a TYPE 20 line.
            Call(form, "btnAddCart_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void OrderWithTwoProductsAndALineDiscountIsSaved()
        {
            clsCustomer customer = Seed();
            clsVisit visit = new clsVisit();
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, visit);
            AddToCart(form, 1, 3);
            AddToCart(form, 2, 5);
            // The two products sit on separate cart lines; a failure shows the dialog texts joined
            // from Dialogs.
            Assert.True(2 == form.dtCart.Rows.Count, string.Join(" | ", dialogs.Messages));

            // 10 % off the first line.
            Call(form, "selectCartRow", 0);
            // Row 0 is product 1's line, 3 × 10.00 = 30.00; the discount is keyed as 10 on the
            // numeric box and applied with the button.
            Call(form, "miSalesmanDiscount_Click", null, EventArgs.Empty);
            Field<NumericUpDown>(form, "nudDiscount").Value = 10;
            Call(form, "btnDiscount_Click", null, EventArgs.Empty);

            Assert.True((bool)Call(form, "saveOrder", true), string.Join(" | ", dialogs.Messages));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblOrderList")));
            // TotalCost is in millionths and leaves VAT out: 30.00 less 10 % is 27.00, plus 5 ×
            // 4.00 = 20.00, gives 47.00, stored as 47000000.
            Assert.Equal(47000000L, Convert.ToInt64(Scalar("SELECT TotalCost FROM tblOrderList")));
            // Three detail rows are written for the two cart lines once the discount has been
            // applied.
            Assert.Equal(3, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblOrderDetails")));
            form.Hide();
        }

        [Fact]
        public void AnOrderWhoseSaveFailsStaysOpen()
        {
            clsCustomer customer = Seed();
            // A special product must be the only item of its order, so the save is refused.
            Exec("UPDATE tblProduct SET IsHighlight = 99 WHERE ID = 1",
                 "UPDATE tblCustomerGroupProduct SET IsHighlight = 99 WHERE ProductID = 1");
            using Dialogs dialogs = new Dialogs();
            // The end-of-order dialog is answered with saving rather than sending.
            dialogs.EndChoice = "rdSave";
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 1);
            AddToCart(form, 2, 1);
            // Setting DialogResult and calling Close runs the form's closing path, which tries the
            // save. The asserts show the close was refused: no order row, the form still visible
            // and the result no longer OK.
            form.DialogResult = DialogResult.OK;
            form.Close();
            Assert.Equal(0, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblOrderList")));
            Assert.True(form.Visible);
            Assert.NotEqual(DialogResult.OK, form.DialogResult);
            form.Hide();
        }

        [Fact]
        public void AnOrderWhoseCommitFailsIsNotReportedAsSent()
        {
            clsCustomer customer = Seed();
            // the order's header leaves a row that breaks a deferred key, so the commit is refused
            Exec("CREATE TABLE tstParent (ID int PRIMARY KEY)",
                 "CREATE TABLE tstChild (ParentID int REFERENCES tstParent (ID) DEFERRABLE INITIALLY DEFERRED)",
                 "CREATE TRIGGER OrphanRow AFTER INSERT ON tblOrderList BEGIN INSERT INTO tstChild VALUES (1); END");
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 3);
            // run on the save's own connection before its transaction begins
            Field<System.Collections.Generic.List<string>>(form, "leftApplyQueries").Add("PRAGMA foreign_keys = ON");

            // The header insert itself succeeds, because the deferred reference is checked only at
            // commit; saveOrder must still return false and show the transaction failure text.
            Assert.False((bool)Call(form, "saveOrder", true));
            Assert.Contains(Resource.Get("transactionfailed"), string.Join(" | ", dialogs.Messages));
            form.Hide();
        }

        [Fact]
        public void AnOrderOfStateTwoWhoseCommitFailsIsNotReportedAsSaved()
        {
            clsCustomer customer = Seed();
            // This uses the same orphan-making trigger as the test above, so only the order state
            // differs.
            Exec("CREATE TABLE tstParent (ID int PRIMARY KEY)",
                 "CREATE TABLE tstChild (ParentID int REFERENCES tstParent (ID) DEFERRABLE INITIALLY DEFERRED)",
                 "CREATE TRIGGER OrphanRow AFTER INSERT ON tblOrderList BEGIN INSERT INTO tstChild VALUES (1); END");
            // a sent document of state 2 is committed in the branch a draft takes
            Settings.OrderState = 2;
            // Settings.OrderState is static and is set back to 1 in finally for the rest of the
            // collection.
            try
            {
                using Dialogs dialogs = new Dialogs();
                frmOrderGrid form = OpenOrder(customer, new clsVisit());
                AddToCart(form, 1, 3);
                Field<System.Collections.Generic.List<string>>(form, "leftApplyQueries").Add("PRAGMA foreign_keys = ON");

                // With state 2 the save goes through the draft branch, and the failed commit must
                // still make it return false.
                Assert.False((bool)Call(form, "saveOrder", true));
                Assert.Contains(Resource.Get("transactionfailed"), string.Join(" | ", dialogs.Messages));
                form.Hide();
            }
            finally
            {
                Settings.OrderState = 1;
            }
        }

        [Fact]
        public void KoliChosenOnTheAddPanelIsTheLinesUnit()
        {
            clsCustomer customer = Seed();
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            // Unit 2 with Unit2X 1200 is 12 pieces each, so 2 units give 2 × 12 = 24 in
            // MULTIPLIED_QUANTITY and UNIT_INDEX 2.
            AddToCart(form, 1, 2, 2);
            Assert.Equal(2, Convert.ToInt32(form.dtCart.Rows[0]["UNIT_INDEX"]));
            Assert.Equal(24.0, Convert.ToDouble(form.dtCart.Rows[0]["MULTIPLIED_QUANTITY"]), 6);
            form.Hide();
        }

        [Fact]
        public void AShelfPriceWithDecimalsIsEnteredForAProductWithAMinimumOrderQuantity()
        {
            clsCustomer customer = Seed();
            Exec("UPDATE tblProduct SET MinimumOrderQuantity = 1 WHERE ID = 1");
            string columns = Settings.OrderGridColumns;
            // Only the name and shelf price columns are shown, so I_PRICE is on screen; the saved
            // column setting is restored in finally.
            Settings.OrderGridColumns = "NAME,I_PRICE";
            try
            {
                using Dialogs dialogs = new Dialogs();
                frmOrderGrid form = OpenOrder(customer, new clsVisit());
                DataGrid grid = Field<DataGrid>(form, "dgProducts");
                int row = 0;
                for (int i = 0; i < form.dtProducts.DefaultView.Count; i++)
                    if ((int)form.dtProducts.DefaultView[i]["ID"] == 1) row = i;
                // A tap on the product's shelf price cell opens the panel for the shelf price.
                System.Drawing.Rectangle cell = grid.GetCellBounds(row, (int)Call(form, "findProductGridColumnIndex", "I_PRICE"));
                MouseEventArgs tap = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                Call(form, "dgProducts_MouseDown", grid, tap);
                Call(form, "dgProducts_MouseUp", grid, tap);
                Assert.True(Field<Panel>(form, "pnAddCart").Visible);
                // The price is typed into the custom price box rather than through the amount pad;
                // 12.5 has decimals while the minimum order quantity is 1.
                Field<TextBox>(form, "txtCustomPrice").Text = "12.5";
                Call(form, "btnAddCart_Click", null, EventArgs.Empty);
                // The shelf price lands in the products table, found there by its primary key 1.
                Assert.Equal(12.5, (double)form.dtProducts.Rows.Find(1)["I_PRICE"], 6);
                form.Hide();
            }
            finally
            {
                Settings.OrderGridColumns = columns;
            }
        }

        // A reason "Son kullanma" (4) of the undamaged return type (2), into warehouse 11.
        private void SeedReturnReason()
        {
            Exec("INSERT INTO tblBackOrderType (ID, WarehouseTypeId, IsDamaged, InvoiceTypeId, OrderTypeId, EffectBalance, vanStockMultiply) VALUES (2, 11, 0, 2, 2, -1, 1)",
                 "INSERT INTO tblBackOrderReason (ID, Name, BackOrderTypeId, Passive) VALUES (4, 'Son kullanma', 2, -1)");
        }

        // Opens the return screen the way frmVisit.miBackOrder_Click does.
        private bravaNia.src.GUI.frmBackOrder OpenReturn(clsCustomer customer)
        {
            bravaNia.src.GUI.frmBackOrder form = new bravaNia.src.GUI.frmBackOrder(customer, new clsVisit());
            // Every return test passes through this check, including the one whose rep may take
            // none of the reasons.
            Assert.True(form.HasBackOrderReason);
            form.Size = new System.Drawing.Size(1000, 700);
            form.Show();
            Application.DoEvents();
            return form;
        }

        // Taps the product's total cell, keys the quantity and presses Add.
        private void AddToReturn(bravaNia.src.GUI.frmBackOrder form, int productId, int quantity)
        {
            DataTable products = form.dtProducts;
            // The row stays 0 when the product is not in the view.
            int row = 0;
            for (int i = 0; i < products.DefaultView.Count; i++)
                if ((int)products.DefaultView[i]["ID"] == productId) row = i;
            int column = (int)Call(form, "findProductGridColumnIndex", "TOTAL");
            System.Drawing.Rectangle cell = form.dgProducts.GetCellBounds(row, column);
            MouseEventArgs tap = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            Call(form, "dgProducts_MouseDown", form.dgProducts, tap);
            Call(form, "dgProducts_MouseUp", form.dgProducts, tap);
            // When the tap opens no add panel, the helper returns without adding, so a refused
            // product leaves the return as it was; the line-limit test relies on this.
            if (!Field<Panel>(form, "pnAddCart").Visible)
                return;
            foreach (char ch in quantity.ToString())
                Call(form, "txtAmount_KeyPress", null, new KeyPressEventArgs(ch));
            Call(form, "btnAddCart_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void ReturnWritesItsReasonAndWarehouse()
        {
            clsCustomer customer = Seed();
            SeedReturnReason();
            using Dialogs dialogs = new Dialogs();
            bravaNia.src.GUI.frmBackOrder form = OpenReturn(customer);
            AddToReturn(form, 2, 3);
            Assert.True(1 == form.dtLoaded.Rows.Count, string.Join(" | ", dialogs.Messages));
            // Saved for later (not sent).
            Assert.True((bool)Call(form, "saveOrder", false), string.Join(" | ", dialogs.Messages));
            // BackOrderReasonTypeID holds reason ID 4, and WarehouseType holds warehouse 11 of its
            // return type 2.
            Assert.Equal(4, Convert.ToInt32(Scalar("SELECT BackOrderReasonTypeID FROM tblOrderList")));
            Assert.Equal(11, Convert.ToInt32(Scalar("SELECT WarehouseType FROM tblOrderList")));
            // Quantities are stored in hundredths: 3 pieces become 300.
            Assert.Equal(300, Convert.ToInt32(Scalar("SELECT Amount FROM tblOrderDetails WHERE ProductID = 2")));
            form.Dispose();
        }

        [Fact]
        public void ReturnOpensWhenNoReasonIsOfAKindTheRepMayTake()
        {
            clsCustomer customer = Seed();
            SeedReturnReason();
            // The rep may take damaged returns only; the one reason is of the undamaged kind.
            Exec("UPDATE tblSalesMan SET EligibleBackOrderType = '|1|0|0|0|0' WHERE ID = 7");
            using Dialogs dialogs = new Dialogs();
            bravaNia.src.GUI.frmBackOrder form = OpenReturn(customer);
            // No reason fits the rep's allowed kinds, so the type list is empty, yet the screen
            // still opened.
            Assert.Equal(0, form.cmbBackOrderType.Items.Count);
            form.Dispose();
        }

        [Fact]
        public void ReturnHoldsNoMoreItemLinesThanTheLimit()
        {
            clsCustomer customer = Seed();
            SeedReturnReason();
            // PermissionsTable is static, so the entry is removed in finally.
            Settings.PermissionsTable[132] = "1";
            try
            {
                using Dialogs dialogs = new Dialogs();
                bravaNia.src.GUI.frmBackOrder form = OpenReturn(customer);
                AddToReturn(form, 1, 1);
                AddToReturn(form, 2, 1);
                // Only the first product's line is kept; the second is refused, and the limit
                // message is shown.
                Assert.Equal(1, form.dtLoaded.Rows.Count);
                Assert.Contains(Resource.Get("OrderLimitExceed"), dialogs.Messages);
                form.Dispose();
            }
            finally
            {
                Settings.PermissionsTable.Remove(132);
            }
        }

        // The shelf audit of products 1 and 2 with three headings: a count (grid column 2) and
        // two yes/no headings tied to activity types 9 (column 3) and 8 (column 4).
        private frmInstore OpenInstore(clsCustomer customer, frmVisit visitForm)
        {
            // Both products are marked for the audit, the three headings and the two activity
            // types they name are added, and audit form 1 is tied to product group 5, the group
            // both products belong to.
            Exec("UPDATE tblProduct SET IsInstore = 1",
                 "UPDATE tblCustomerGroupProduct SET IsInstore = 1",
                 "INSERT INTO tblInstoreHeading (ID, Name, DataType, Passive, ActivityTypeId, ActivityTypeDetailId, ProblemId, InstoreDataFieldId) VALUES (1, 'Stok', 0, -1, 0, 0, 0, 0)",
                 "INSERT INTO tblInstoreHeading (ID, Name, DataType, Passive, ActivityTypeId, ActivityTypeDetailId, ProblemId, InstoreDataFieldId) VALUES (2, 'Stand', 3, -1, 9, 0, 0, 0)",
                 "INSERT INTO tblInstoreHeading (ID, Name, DataType, Passive, ActivityTypeId, ActivityTypeDetailId, ProblemId, InstoreDataFieldId) VALUES (3, 'Afis', 3, -1, 8, 0, 0, 0)",
                 "INSERT INTO tblInstoreActivityType (ID, Name, Passive) VALUES (8, 'Afis', -1)",
                 "INSERT INTO tblInstoreActivityType (ID, Name, Passive) VALUES (9, 'Stand', -1)",
                 "INSERT INTO tblInstoreProductGroupForm (ID, InstoreFormID, ProductGroupID, Passive) VALUES (1, 1, 5, -1)");
            // visitForm may be null; only the yes/no heading test passes a visit screen on which
            // the activity form is set.
            frmInstore form = new frmInstore(DB, customer, visitForm);
            form.Size = new System.Drawing.Size(1000, 700);
            form.Show();
            Application.DoEvents();

            return form;
        }

        /// <summary>A tap on a cell of the first product's row of the shelf audit's grid.</summary>
        private static void TapFirstRow(frmInstore form, int column)
        {
            DataGrid grid = Field<DataGrid>(form, "dataGrid");
            System.Drawing.Rectangle cell = grid.GetCellBounds(0, column);
            // Only MouseUp is invoked for the audit grid.
            Call(form, "dataGrid_MouseUp", grid, new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0));
        }

        [Fact]
        public void TappingAYesNoHeadingOpensItsOwnActivity()
        {
            clsCustomer customer = Seed();
            // The visit screen is made without its constructor, so none of its controls exist; the
            // audit only needs it to hold activityForm.
            frmVisit visitForm = (frmVisit)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(frmVisit));
            using Dialogs dialogs = new Dialogs();
            frmInstore form = OpenInstore(customer, visitForm);
            DataGrid grid = Field<DataGrid>(form, "dataGrid");
            // 900 pixels keep column 3 on screen, so GetCellBounds gives a cell the tap can hit.
            grid.Width = 900; // the whole row in view
            // Column 3 is heading 2, tied to activity type 9; Dialogs accepts the activity dialog
            // it opens.
            TapFirstRow(form, 3);
            Assert.NotNull(visitForm.activityForm);
            // The activity form's type list is preselected with the heading's type 9.
            Assert.Equal(9, visitForm.activityForm.cbType.SelectedValue);
            form.Dispose();
        }

        [Fact]
        public void TappingAHeadingWhoseNameStartsWithOUmlautOpensNoPad()
        {
            clsCustomer customer = Seed();
            // Heading 4, inserted first, is grid column 2; a heading named with "Ö" is not edited.
            Exec("INSERT INTO tblInstoreHeading (ID, Name, DataType, Passive, ActivityTypeId, ActivityTypeDetailId, ProblemId, InstoreDataFieldId) VALUES (4, 'Önceki Stok', 0, -1, 0, 0, 0, 0)");
            using Dialogs dialogs = new Dialogs();
            frmInstore form = OpenInstore(customer, null);
            // Column 2 is heading 4 here; the hidden input pad shows the tap was ignored.
            TapFirstRow(form, 2);
            Assert.False(form.pnlInput.Visible);
            form.Dispose();
        }

        [Fact]
        public void AValueForEveryRowAlsoReachesTheRowsTheFilterHides()
        {
            clsCustomer customer = Seed();
            // Product 2 is foreign, so the local products' list (the default) hides it; heading 4,
            // inserted first (grid column 2), takes one value for every row.
            Exec("UPDATE tblCustomerGroupProduct SET IsForeign = 1 WHERE ProductID = 2",
                 "INSERT INTO tblInstoreHeading (ID, Name, DataType, Passive, ActivityTypeId, ActivityTypeDetailId, ProblemId, InstoreDataFieldId) VALUES (4, 'Raf', 100, -1, 0, 0, 0, 0)");
            using Dialogs dialogs = new Dialogs();
            frmInstore form = OpenInstore(customer, null);
            TapFirstRow(form, 2);
            // The value is put in the pad's text box directly, and num10_Click applies it as the
            // pad's confirm would.
            Field<TextBox>(form, "numText").Text = "3";
            Call(form, "num10_Click", null, EventArgs.Empty);
            // The view shows only product 1, yet both table rows hold 3 in C4, the column of
            // heading 4.
            Assert.Equal(1, form.dtProducts.DefaultView.Count);
            Assert.Equal("3|3", form.dtProducts.Rows[0]["C4"] + "|" + form.dtProducts.Rows[1]["C4"]);
            form.Dispose();
        }

        [Fact]
        public void ClearingAllAlsoClearsTheRowsTheFilterHides()
        {
            clsCustomer customer = Seed();
            // Product 2 is foreign, so the local products' list (the default) hides it.
            Exec("UPDATE tblCustomerGroupProduct SET IsForeign = 1 WHERE ProductID = 2");
            using Dialogs dialogs = new Dialogs();
            frmInstore form = OpenInstore(customer, null);
            // Values go straight into C1, heading 1's column, on both rows, including the row the
            // view hides.
            form.dtProducts.Rows[0]["C1"] = 4;
            form.dtProducts.Rows[1]["C1"] = 5;
            Call(form, "miDeleteGroup_Click", null, EventArgs.Empty);
            // DBNull prints as an empty string, so "|" means both cells were cleared.
            Assert.Equal("|", form.dtProducts.Rows[0]["C1"] + "|" + form.dtProducts.Rows[1]["C1"]);
            form.Dispose();
        }

        [Fact]
        public void LeftFromTheFirstHeadingGoesToTheLastColumnOfTheRowAbove()
        {
            clsCustomer customer = Seed();
            using Dialogs dialogs = new Dialogs();
            frmInstore form = OpenInstore(customer, null);
            DataGrid grid = Field<DataGrid>(form, "dataGrid");
            // Row 1, column 2 is the first heading of the second row.
            grid.CurrentCell = new DataGridCell(1, 2);
            Call(form, "button2_Click", null, EventArgs.Empty);
            // Moving left from there lands on row 0, column 4, the last of the three heading
            // columns.
            Assert.Equal(new DataGridCell(0, 4), grid.CurrentCell);
            form.Dispose();
        }

        [Fact]
        public void TheShelfAuditShowsItsFirstHeadingOnTheScreen()
        {
            clsCustomer customer = Seed();
            using Dialogs dialogs = new Dialogs();
            frmInstore form = OpenInstore(customer, null);
            // The first heading is column 2, and its right edge must lie within the grid's width.
            DataGrid grid = Field<DataGrid>(form, "dataGrid");
            // The code column stays hidden until Ürün Kodu - Ürün Adı swaps it with the name.
            Assert.True(grid.GetCellBounds(0, 2).Right <= grid.Width, grid.GetCellBounds(0, 2) + " in " + grid.Width);
            form.Dispose();
        }

        [Fact]
        public void ShelfAuditOfProductsListedWithoutCustomerGroupsShowsTheirCodes()
        {
            clsCustomer customer = Seed();
            // With entry 133 set, the audit's first row must carry product 1's code P1; the entry
            // is removed in finally.
            Settings.PermissionsTable[133] = "1";
            try
            {
                using Dialogs dialogs = new Dialogs();
                frmInstore form = OpenInstore(customer, null);
                Assert.Equal("P1", form.dtProducts.Rows[0]["PRODUCT_EXT_CODE"]);
                form.Dispose();
            }
            finally
            {
                Settings.PermissionsTable.Remove(133);
            }
        }

        [Fact]
        public void TheLatestPriceTakenForTheShelfAuditLeavesNoReaderOpen()
        {
            Seed();
            // product 1's only price is tied to a pattern, so the most recently added price is taken
            Exec("UPDATE tblPriceList SET Pattern1 = 'X' WHERE ProductID = 1");
            // The number of readers SqlCommon tracks as open is taken before the call and compared
            // after, so a reader left open by getPrice shows as a higher count.
            int open = SqlCommon.SqlCommon.readerTraceTable.Count;

            // The result is the stored price in millionths, 10000000 for 10.00.
            Assert.Equal(10000000.0, DB.getPrice(1));
            Assert.Equal(open, SqlCommon.SqlCommon.readerTraceTable.Count);
        }

        [Fact]
        public void LoadingFromTheCenterTakesARowBeforeTheFirst8192Bytes()
        {
            clsCustomer customer = Seed();
            // The server's last data of customer 100: product 2's stock first, then more rows than
            // one 8192-byte read holds.
            string data = Path.Combine(dir, "center");
            Directory.CreateDirectory(Path.Combine(data, "instore"));
            // Insert(0, "3|1;", 3000) repeats the four-character entry 3000 times. The file is
            // thus 4 + 12000 characters, more than one 8192-byte read, with product 2's entry at
            // its very start.
            File.WriteAllText(Path.Combine(Path.Combine(data, "instore"), "100.ins"), "2|7;" + new System.Text.StringBuilder().Insert(0, "3|1;", 3000));
            var server = new bravaNia.Stubs.SyncServer.SyncServer(data, Path.Combine(dir, "store"));
            server.Start(0, 0);
            try
            {
                // The URL is built from HttpPort read after Start, so it names the port the server
                // listens on.
                frmInstore form = LoadFromCenter(customer, "http://127.0.0.1:" + server.HttpPort + "/");
                // Product 2's row is whichever of the first two rows holds "2" in column 1.
                DataRow row = form.dtProducts.Rows[0][1].ToString() == "2" ? form.dtProducts.Rows[0] : form.dtProducts.Rows[1];
                // staticColumnCount indexes the first heading column, which must hold product 2's
                // value 7 from the file.
                Assert.Equal("7", row[form.staticColumnCount].ToString());
                form.Dispose();
            }
            finally
            {
                // The server is stopped in finally, so a failed assert does not leave it
                // listening.
                server.Stop();
            }
        }

        [Fact]
        public void LoadingFromTheCenterWithNoServerKeepsTheShelfAuditOpen()
        {
            clsCustomer customer = Seed();
            // Nothing is expected to answer on port 1 of the loopback address, so the load fails;
            // the form must survive it with the first heading cell still empty.
            frmInstore form = LoadFromCenter(customer, "http://127.0.0.1:1/");
            Assert.Equal("", form.dtProducts.Rows[0][form.staticColumnCount].ToString());
            form.Dispose();
        }

        [Fact]
        public void TheManagersRouteListIsEmptyWhenNoRoutePatternIsLoaded()
        {
            // On a fresh database with no route pattern loaded, the table comes back with no rows.
            Assert.Empty(DB.getRouteSampleTable2().Rows);
        }

        // The shelf audit's "load from the center" with MobileUrl pointed at mobileUrl, under a main
        // form as in the program; MobileUrl and the main form are put back afterwards.
        private frmInstore LoadFromCenter(clsCustomer customer, string mobileUrl)
        {
            // MobileUrl and frmMain.self are static, so both are saved here and put back in
            // finally.
            string url = Settings.MobileUrl;
            Settings.SetXmlSettings("MobileUrl", mobileUrl);
            frmMain previousMain = frmMain.self;
            // The finally block disposes whatever frmMain.self then holds and restores the saved
            // main form.
            new frmMain();
            try
            {
                using Dialogs dialogs = new Dialogs();
                frmInstore form = OpenInstore(customer, null);
                // The using block ends when this method returns, so dialogs opened after it are no
                // longer answered.
                Call(form, "miLoadFromCenter_Click", null, EventArgs.Empty);
                return form;
            }
            finally
            {
                frmMain.self.Dispose();
                frmMain.self = previousMain;
                Settings.SetXmlSettings("MobileUrl", url);
            }
        }

        [Fact]
        public void InvoiceTakesVanStockAndWritesThePaymentTransaction()
        {
            clsCustomer customer = Seed();
            // OrderState -1 makes the save an invoice, as the test's name says; it is set back to
            // 1 in finally.
            Settings.OrderState = -1;
            try
            {
                using Dialogs dialogs = new Dialogs();
                frmOrderGrid form = OpenOrder(customer, new clsVisit());
                AddToCart(form, 1, 4);
                Assert.True((bool)Call(form, "saveOrder", true), string.Join(" | ", dialogs.Messages));
                // Van stock 10 less the 4 invoiced leaves 6.
                Assert.Equal(6, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
                // The invoice writes one van stock transaction row and one payment transaction
                // row.
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblVanStockTransaction")));
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tblPaymentTransaction")));
                // The header names the wholesale invoice type (the OrderTypeId parameter).
                Assert.Equal(1, Convert.ToInt32(Scalar("SELECT OrderTypeId FROM tblOrderList")));
                form.Hide();
            }
            finally
            {
                Settings.OrderState = 1;
            }
        }

        [Fact]
        public void AVanStockChangeThatCannotBeWrittenIsReportedToTheCaller()
        {
            Seed();
            // the product table refuses the change, as a full or locked database would
            Exec("CREATE TRIGGER RefuseStock BEFORE UPDATE ON tblProduct BEGIN SELECT RAISE(ABORT, 'refused'); END");

            // decrementStock must pass the trigger's failure on as an exception rather than return
            // normally.
            Assert.ThrowsAny<Exception>(() => DB.decrementStock(1, 4, "-", null));
        }

        [Fact]
        public void ACampaignThatAppliesAddsItsDiscountRow()
        {
            clsCustomer customer = Seed();
            // 5 % off product 1.
            Exec("INSERT INTO tblCampaign (ID, Name, Passive, Active, Type, Priority) VALUES (1, 'Kampanya', -1, -1, 1, 1)",
                 "INSERT INTO tblCampaignOveritem (ID, CampaignID, ProductIn, DiscountPer, Passive) VALUES (1, 1, '|1|', 5, -1)");
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 2);
            AddToCart(form, 2, 1);
            // The campaign is applied through the menu handler after the cart is filled.
            Call(form, "miCampaign_Click", null, EventArgs.Empty);

            // One TYPE 11 row, with campaign item ID 1, holds the discount. 5 % of product 1's 2 ×
            // 10.00 = 20.00 is 1.00, and the total is 20.00 + 4.00 − 1.00 = 23.00.
            DataRow[] rows = form.dtCart.Select("TYPE = 11");
            Assert.True(1 == rows.Length, string.Join(" | ", dialogs.Messages));
            Assert.Equal(1, (int)rows[0]["ID"]);
            Assert.Equal(1.0, (double)rows[0]["COST"], 6);
            Assert.Equal(23.0, form.totalCost, 6);
            Assert.True(form.CampaignApplied);
            form.Hide();
        }

        [Fact]
        public void CancellingTheFreeGoodsChooserKeepsThePromotionsApplicationsLeft()
        {
            clsCustomer customer = Seed();
            // one of the two products free, at most twice more
            Exec("INSERT INTO tblCampaignPromotion (ID, CampaignID, Product, ProductQuantity, SelectedUnit, Passive, MaxApply, LeftApply) VALUES (1, 1, '1#2#', '1', '1', -1, 2, 2)");
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 1);
            // processPromotion gets the promotion row straight from the table and 1; Dialogs
            // cancels the chooser it opens, so no TYPE 21 line is added.
            Call(form, "processPromotion", DB.getDataTable("SELECT * FROM tblCampaignPromotion").Rows[0], 1);
            Assert.Empty(form.dtCart.Select("TYPE = 21"));

            Assert.True((bool)Call(form, "saveOrder", true), string.Join(" | ", dialogs.Messages));
            // After the save the promotion still has LeftApply 2, since no application was used.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT LeftApply FROM tblCampaignPromotion")));
            form.Hide();
        }

        [Fact]
        public void AnInvoiceDiscountForOneKindOfProductAppliesToAOneProductOrder()
        {
            clsCustomer customer = Seed();
            // 5 % off the order once it holds one kind of product.
            Exec("INSERT INTO tblCampaign (ID, Name, Passive, Active, Type, Priority) VALUES (1, 'Kampanya', -1, -1, 1, 1)",
                 "INSERT INTO tblCampaignOverall (ID, CampaignID, DiscountPer, Passive, MinType) VALUES (1, 1, 5, -1, 1)");
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 1);
            Call(form, "miCampaign_Click", null, EventArgs.Empty);

            // One TYPE 13 row: 5 % off the single 10.00 line leaves 9.50.
            Assert.Single(form.dtCart.Select("TYPE = 13"));
            Assert.Equal(9.5, form.totalCost, 6);
            form.Hide();
        }

        [Fact]
        public void RemovingOneOfAProductsLinesKeepsTheFreeGoodsGivenForIt()
        {
            clsCustomer customer = Seed();
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 2);
            // Product 1 now has two lines: 2 pieces, then 1 unit of the third kind.
            AddToCart(form, 1, 1, 3);
            AddToCart(form, 2, 1, 1, true); // free, for product 1
            Assert.Equal(1, form.dtCart.Select("TYPE = 20 AND PROMOTION_FROM_PRODUCT_ID = 1").Length);

            // Cart row 1 is product 1's second line; removing it leaves one TYPE 1 line and the
            // free TYPE 20 line.
            Call(form, "selectCartRow", 1);
            Call(form, "miRemoveLine_Click", null, EventArgs.Empty);

            Assert.Equal(1, form.dtCart.Select("TYPE = 1").Length);
            Assert.Equal(1, form.dtCart.Select("TYPE = 20").Length);
            form.Hide();
        }

        [Fact]
        public void RemovingTheLastProductClearsTheRoundedTotals()
        {
            clsCustomer customer = Seed();
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 3);
            // With one line the rounded totals are positive; removing that line must bring both
            // back to zero.
            Assert.True(form.roundedCostAfterOverallDiscounts > 0, string.Join(" | ", dialogs.Messages));

            Call(form, "selectCartRow", 0);
            Call(form, "miRemoveLine_Click", null, EventArgs.Empty);

            Assert.Equal(0, form.dtCart.Rows.Count);
            Assert.Equal(0M, form.roundedCostAfterOverallDiscounts);
            Assert.Equal(0M, form.roundedVatAfterOverallDiscounts);
            form.Hide();
        }

        [Fact]
        public void RemovingALineKeepsTheCustomerGroupsPaytermForTheProductsLeft()
        {
            clsCustomer customer = Seed();
            // group 5 takes pay term 4 from the customer group, group 6 (product 3) has it by default
            Exec("INSERT INTO tblPayTerms (ID, Name, TermEffectPer, Passive, PaytermGroupID, DueDay) VALUES (4, 'Vade', 0, -1, 1, 30)",
                 "INSERT INTO tblPayTermCustomerGroup (ID, CustomerGroupID, PaytermID, Passive) VALUES (2, 10, 4, -1)",
                 "INSERT INTO tblCustomerGroupProductInfo (Id, CustomerGroupId, Passive, DefaultPaytermId, ProductGroupId) VALUES (1, 10, -1, 4, 5)",
                 "INSERT INTO tblProductGroup (ID, Name, Passive, DefaultPaytermId) VALUES (6, 'Icecek', -1, 4)",
                 "INSERT INTO tblProduct (ID, ExtCode, Name, GroupID, VatID, UnitID, Unit2X, Unit3X, Passive, ProductTypeId, VanStock, FirmStock, DisplayOrder, IsOrder, IsForeign, CompanyId, IsHighlight, StockAlert, Quota) VALUES (3, 'P3', 'Urun 3', 6, 1, 1, 1200, 500, -1, 1, 10, 10, 3, 1, 0, 0, 0, 0, -1)",
                 "INSERT INTO tblCustomerGroupProduct (ID, CustomerGroupID, ProductID, Passive, IsOrder, Status, ProductGroupID, ProductName, DisplayOrder, IsForeign, IsHighlight, StockAlert) VALUES (3, 10, 3, -1, 1, 1, 6, 'Urun 3', 3, 0, 0, 0)",
                 "INSERT INTO tblPriceList (ID, ProductID, Price, Passive, CurrencyId, VatIncluded, BeginDate, EndDate) VALUES (3, 3, '2000000', -1, 1, 0, '2020-01-01', '2099-01-01')");
            using Dialogs dialogs = new Dialogs();
            frmOrderGrid form = OpenOrder(customer, new clsVisit());
            AddToCart(form, 1, 1);
            AddToCart(form, 2, 1);
            // Row 1 is product 2's line.
            Call(form, "selectCartRow", 1);
            Call(form, "miRemoveLine_Click", null, EventArgs.Empty);

            // both groups of pay term 4 may still be added
            AddToCart(form, 3, 1);
            AddToCart(form, 2, 1);
            // The cart ends with three lines, product 1, product 3 and product 2 again; a message
            // from a refused add shows in the failure text.
            Assert.True(3 == form.dtCart.Rows.Count, string.Join(" | ", dialogs.Messages));
            form.Hide();
        }

        [Fact]
        public void InvoiceRefusesTwoLinesOfAProductThatTogetherExceedTheVanStock()
        {
            clsCustomer customer = Seed();
            Settings.OrderState = -1;
            try
            {
                using Dialogs dialogs = new Dialogs();
                frmOrderGrid form = OpenOrder(customer, new clsVisit());
                AddToCart(form, 1, 6);
                AddToCart(form, 1, 1, 3); // one pack of 5: 11 of the 10 in the van
                // The two lines of product 1 together ask for 6 + 5 = 11 pieces, though each alone
                // fits the van's 10.
                Assert.Equal(2, form.dtCart.Rows.Count);
                Assert.False((bool)Call(form, "saveOrder", true));
                Assert.Contains(Resource.Get("frmOrderGrid.stockinefficient"), string.Join(" | ", dialogs.Messages));
                // Van stock is still 10, so the refused invoice took nothing.
                Assert.Equal(10, Convert.ToInt32(Scalar("SELECT VanStock FROM tblProduct WHERE ID = 1")));
                form.Hide();
            }
            finally
            {
                Settings.OrderState = 1;
            }
        }

        [Fact]
        public void AVisitThatCannotBeWrittenForAReissuedOrderIsReportedToTheCaller()
        {
            Seed();
            // the visit table refuses the row, as a full or locked database would
            Exec("CREATE TRIGGER RefuseVisit BEFORE INSERT ON tblVisit BEGIN SELECT RAISE(ABORT, 'refused'); END");

            // InsertVisit must pass the trigger's failure on as an exception rather than return
            // normally.
            Assert.ThrowsAny<Exception>(() => DB.InsertVisit(5, 6, false, null));
        }
    }
}
