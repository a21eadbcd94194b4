/*
 * Shows a customer's route days in a grid, one row per route sample day, with a column per visit
 * type (order, payment, shipment, in-store) that is marked when the customer visits that day for
 * that purpose. The constructor builds the static dtRoutes table and adds a grid style holding
 * only the columns the settings enable. It then fills the rows by matching the customer's route
 * entries against the route samples. Clicking a cell toggles its mark unless the row is locked
 * around today. Save turns the marks back into a bitmask per day and writes the list through both
 * the XML generator and the database. dtRoutes, todayIndex and LockedRouteDayCount are static, so
 * IsLockedRow works without an instance and reflects the most recently built form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Collections.Generic;

using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    /// <summary>
    /// Summary description for frmRoute.
    /// </summary>
    public class frmRoute : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private MainMenu mainMenu;
        private MenuItem miCancel;
        private MenuItem miSave;

        private clsDB DB;

        private DataGrid dataGrid;

        private int customerId;
        private int customerMainId;

        /// <summary>
        /// Column index of ORDER, the first visit-type column, recorded in createDataTable; it is 3
        /// with the current column set.
        /// </summary>
        private int typeIndex;
        private GridHandler gridHandler;

        /// <summary>
        /// Replaced by a new table each time a form is constructed; the static IsLockedRow reads
        /// it.
        /// </summary>
        public static DataTable dtRoutes = null;
        /// <summary>
        /// Row index of today's sample in dtRoutes, or -1 when no sample date equals today.
        /// </summary>
        public static int todayIndex = -1;
        /// <summary>
        /// Number of consecutive rows, starting at today, that cannot be toggled. It is overwritten
        /// only when the setting is non-empty; otherwise the previous value, initially 1, is kept.
        /// </summary>
        public static int LockedRouteDayCount = 1;
        /// <summary>
        /// Copied from settings at construction. When false, clicks are ignored and Save closes
        /// with OK without writing anything.
        /// </summary>
        private bool canChangeRoute;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
            Common.Log("frmRoute disposed");
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.miSave = new System.Windows.Forms.MenuItem();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miCancel);
            this.mainMenu.MenuItems.Add(this.miSave);
            // 
            // miCancel
            // 
            this.miCancel.Text = "İptal";
            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            // 
            // miSave
            // 
            this.miSave.Text = "Kaydet";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            //
            // dataGrid
            //
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.Size = new System.Drawing.Size(240, 268);
            this.dataGrid.TabIndex = 0;
            this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);

            // 
            // frmRoute
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.dataGrid);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmRoute";
            this.Text = "Müşterinin Rota Günleri";
            this.Load += new System.EventHandler(this.frmRoute_Load);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Marker text written into a selected visit-type cell. Save treats any non-empty text as
        /// selected.
        /// </summary>
        private string checkText = "    X";
        public frmRoute(clsDB DB, int customerId, int customerMainId)
        {
            InitializeComponent();
            canChangeRoute = Settings.updatingPermanentRoute;

            this.DB = DB;
            this.customerId = customerId;
            this.customerMainId = customerMainId;

            string value = Settings.LockedRouteDayCount;
            if (value.Length > 0)
            {
                // int.Parse throws on non-numeric text, which aborts construction of the form.
                LockedRouteDayCount = int.Parse(value);
            }

            // The table must exist before populateDataTable adds rows and binds it. The ROUTES
            // style is registered before the grid is bound, and GridHandler is created only after
            // binding.
            createDataTable();
            createDataTableStyle();
            this.populateDataTable();
            gridHandler = new GridHandler(dataGrid, GridHandler.GridType.Route);

            miCancel.Text = Resource.Get("general.menu.cancel");
            miSave.Text = Resource.Get("general.menu.save");

            this.Text = Resource.Get("frmRoute.text");
        }

        /// <summary>
        /// All four visit-type columns are always added, whatever the settings; only the grid style
        /// decides which ones are shown.
        /// </summary>
        private void createDataTable()
        {
            dtRoutes = new DataTable("ROUTES");
            DataColumn dc;

            dc = new DataColumn("ID");
            dc.DataType = System.Type.GetType("System.Int32");
            dc.AllowDBNull = false;
            dc.Caption = "";
            dtRoutes.Columns.Add(dc);

            dc = new DataColumn("MAIN_ID");
            dc.DataType = System.Type.GetType("System.Int32");
            dc.AllowDBNull = false;
            dc.Caption = "";
            dtRoutes.Columns.Add(dc);

            dc = new DataColumn("NAME");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = "Gün";
            dc.DefaultValue = "";
            dtRoutes.Columns.Add(dc);

            // Read before ORDER is added, so the count equals ORDER's index.
            typeIndex = dtRoutes.Columns.Count;

            dc = new DataColumn("ORDER");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = Resource.Get("frmCustList.order");
            dc.DefaultValue = "";
            dtRoutes.Columns.Add(dc);

            dc = new DataColumn("PAYMENT");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = Resource.Get("frmCustList.payment");
            dc.DefaultValue = "";
            dtRoutes.Columns.Add(dc);

            dc = new DataColumn("SHIPMENT");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = Resource.Get("frmCustList.shipment");
            dc.DefaultValue = "";
            dtRoutes.Columns.Add(dc);

            dc = new DataColumn("INSTORE");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = Settings.InstoreRouteText;
            dc.DefaultValue = "";
            dtRoutes.Columns.Add(dc);
        }
        private void createDataTableStyle()
        {
            SizeF scaleSz = this.CurrentAutoScaleDimensions;
            // At 192 DPI every width is doubled (the day column becomes 200); any other DPI uses
            // the base widths.
            SizeF scale = (scaleSz.Width == 192) ? new SizeF(2, 2) : new SizeF(1, 1);

            DataGridTableStyle myGridTableStyle = new DataGridTableStyle();
            myGridTableStyle.MappingName = "ROUTES";

            DataGridColumnStyle myGridColumn;
            myGridColumn = new DataGridTextBoxColumn();
            myGridColumn.HeaderText = Resource.Get("frmRoute.day");
            myGridColumn.MappingName = "NAME";
            myGridColumn.NullText = "";
            myGridColumn.Width = 100 * (int)scale.Width;
            myGridTableStyle.GridColumnStyles.Add(myGridColumn);

            // Width of each visit-type column: 40 by default, 30 when in-store exists, 80 when
            // in-store only. InstoreOnly wins because it is checked last.
            int width = 40;
            if (Settings.HasInstore)
                width = 30;
            if (Settings.InstoreOnly)
                width = 80;

            if (Settings.RouteTypeOrder)
            {
                myGridColumn = new DataGridTextBoxColumn();
                myGridColumn.HeaderText = Resource.Get("frmCustList.order");
                myGridColumn.MappingName = "ORDER";
                myGridColumn.NullText = "";
                myGridColumn.Width = width * (int)scale.Width;
                myGridTableStyle.GridColumnStyles.Add(myGridColumn);
            }

            if (Settings.RouteTypePayment)
            {
                myGridColumn = new DataGridTextBoxColumn();
                myGridColumn.HeaderText = Resource.Get("frmCustList.payment");
                myGridColumn.MappingName = "PAYMENT";
                myGridColumn.NullText = "";
                myGridColumn.Width = width * (int)scale.Width;
                myGridTableStyle.GridColumnStyles.Add(myGridColumn);
            }

            if (Settings.RouteTypeDispatch)
            {
                myGridColumn = new DataGridTextBoxColumn();
                myGridColumn.HeaderText = Resource.Get("frmCustList.shipment");
                myGridColumn.MappingName = "SHIPMENT";
                myGridColumn.NullText = "";
                myGridColumn.Width = width * (int)scale.Width;
                myGridTableStyle.GridColumnStyles.Add(myGridColumn);
            }

            // The in-store column appears only when both the merch route type and in-store support
            // are enabled.
            if (Settings.RouteTypeMerch && Settings.HasInstore)
            {
                myGridColumn = new DataGridTextBoxColumn();
                myGridColumn.HeaderText = Settings.InstoreRouteText;
                myGridColumn.MappingName = "INSTORE";
                myGridColumn.NullText = "";
                myGridColumn.Width = width * (int)scale.Width;
                myGridTableStyle.GridColumnStyles.Add(myGridColumn);
            }

            dataGrid.TableStyles.Add(myGridTableStyle);
        }
        /// <summary>
        /// Adds one row per route sample, in sample order. Each row is labelled with a week number
        /// and day name, and its marks come from the customer's route-type bits.
        /// </summary>
        private void populateDataTable()
        {
            DataTable routesAvailable = DB.getRouteTableForCustomer(customerId);
            DataTable routeSamples = DB.getRouteSampleTable();

            //iteration variables
            todayIndex = -1;
            int ind = 0;
            int week = -1;
            DateTime oldDate = DateTime.Now;
            // Twenty years back, so the first sample is never seen as going back in time.
            DateTime prevDate = oldDate.AddYears(-20);
            int i = 0;
            foreach (DataRow drSample in routeSamples.Rows)
            {
                i++;
                DataRow dr = dtRoutes.NewRow();
                dr["ID"] = drSample["ROUTE_ID"];
                dr["MAIN_ID"] = drSample["MAIN_ID"];

                // set GridCol 0
                string name = "";
                DateTime routeDate = (DateTime)drSample["ROUTE_DAY"];

                // Week numbers start on Monday, with week 1 beginning on 1 January. ind counts
                // weeks: it rises on each week-number change except a jump from above 50 to 1. So
                // a Monday-to-Sunday week that spans New Year, split by the calendar into two week
                // numbers, is counted once.
                int current_week = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(routeDate, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
                if (week != current_week)
                {
                    if ((week > 50) && (current_week == 1))
                    {
                    }
                    else
                    {
                        ind++;
                    }
                }

                week = current_week;
                if (routeDate.DayOfWeek == DayOfWeek.Friday) { name = Resource.Get("general.friday"); }
                if (routeDate.DayOfWeek == DayOfWeek.Monday) { name = Resource.Get("general.monday"); }
                if (routeDate.DayOfWeek == DayOfWeek.Saturday) { name = Resource.Get("general.saturday"); }
                if (routeDate.DayOfWeek == DayOfWeek.Sunday) { name = Resource.Get("general.sunday"); }
                if (routeDate.DayOfWeek == DayOfWeek.Thursday) { name = Resource.Get("general.thursday"); }
                if (routeDate.DayOfWeek == DayOfWeek.Tuesday) { name = Resource.Get("general.tuesday"); }
                if (routeDate.DayOfWeek == DayOfWeek.Wednesday) { name = Resource.Get("general.wednesday"); }
                // Today's row gets the today label instead of a number, and its index is recorded.
                // If today's date is earlier than the previous sample's and today is not a Monday,
                // ind is lowered, undoing the rise the week change may have caused.
                if (routeDate.Date == DateTime.Today.Date)
                {
                    name = Resource.Get("frmCustList.todaylabel");
                    todayIndex = i - 1;
                    if ((prevDate > routeDate) && (routeDate.DayOfWeek != DayOfWeek.Monday))
                        ind--;
                }
                else
                {
                    // For example, the Tuesday of the third counted week becomes "3. " followed by
                    // the localised Tuesday name.
                    name = ind + ". " + name;
                }

                prevDate = routeDate;

                dr["NAME"] = name;

                // get the route type
                int routeType = 0;
                // Linear search for the customer's entry with this ROUTE_ID. A day with no entry
                // keeps routeType 0 and shows no marks.
                foreach (DataRow row in routesAvailable.Rows)
                {
                    // try to get from route table
                    if ((int)row["ROUTE_ID"] == (int)drSample["ROUTE_ID"])
                    {
                        routeType = (int)row["ROUTE_TYPE"];
                        break;
                    }
                }

                // Columns that do not apply are left at their empty default value.
                if (!Settings.InstoreOnly)
                {
                    dr["ORDER"] = "";
                    dr["PAYMENT"] = "";
                    dr["SHIPMENT"] = "";
                }

                if (Settings.HasInstore)
                {
                    dr["INSTORE"] = "";
                }

                // Bit values are 8 in-store, 4 order, 2 payment and 1 shipment; for example,
                // routeType 5 marks ORDER and SHIPMENT.
                if (Settings.HasInstore && (routeType & 8) > 0) dr["INSTORE"] = checkText;

                if (!Settings.InstoreOnly)
                {
                    dr["ORDER"] = ((routeType & 4) > 0) ? checkText : "";
                    dr["PAYMENT"] = ((routeType & 2) > 0) ? checkText : "";
                    dr["SHIPMENT"] = ((routeType & 1) > 0) ? checkText : "";
                }
                dtRoutes.Rows.Add(dr);
            }
            dataGrid.DataSource = dtRoutes;
        }
        private void miSave_Click(object sender, System.EventArgs e)
        {

            if (canChangeRoute)
            {
                // The user must confirm first; any answer but Yes leaves the form open with
                // nothing saved.
                if (MessageBox.Show(Resource.Get("frmRoute.changeswillbelost"), Resource.Get("frmRoute.routechange"),
                     MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes) return;

                // Rebuilds each row's bitmask with the same bit values populateDataTable reads;
                // for example, ORDER and PAYMENT marked gives 6. Rows with no marks are left out
                // of the list.
                List<CustomerOnRoute> list = new List<CustomerOnRoute>(dtRoutes.Rows.Count);
                foreach (DataRow dr in dtRoutes.Rows)
                {
                    int save = 0;
                    if (!Settings.InstoreOnly)
                    {
                        if (dr["ORDER"] != null && dr["ORDER"].ToString().Length > 0) save |= 4;
                        if (dr["PAYMENT"] != null && dr["PAYMENT"].ToString().Length > 0) save |= 2;
                        if (dr["SHIPMENT"] != null && dr["SHIPMENT"].ToString().Length > 0) save |= 1;
                    }
                    if (Settings.HasInstore && dr["INSTORE"] != null && dr["INSTORE"].ToString().Length > 0) save |= 8;
                    if (save > 0)
                    {
                        CustomerOnRoute cr = new CustomerOnRoute();
                        cr.CustomerId = this.customerId;
                        cr.CustomerMainId = this.customerMainId;
                        cr.RouteId = (int)dr["ID"];
                        cr.RouteMainId = (int)dr["MAIN_ID"];
                        cr.RouteType = save;
                        list.Add(cr);
                    }
                }

                // An empty list would take the customer off every route. That is allowed only when
                // deletion is enabled. If DeleteBalancedCustomer is also set, the balance must lie
                // within ±0.05, and a warning still has to be confirmed.
                if (list.Count == 0)
                {
                    if (Settings.DeleteCustomerFromRoute)
                    {
                        if (Settings.DeleteBalancedCustomer)
                            if (DB.getBalance(customerId) > 0.05 || DB.getBalance(customerId) < -0.05)
                            {
                                MessageBox.Show(Resource.Get("frmRoute.customerhasdebt"));
                                return;
                            }
                        if (DialogResult.No == MessageBox.Show(Resource.Get("frmRoute.customerwillbedeletedpermanently"),
                              Resource.Get("general.warning"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)) return;
                    }
                    else
                    {
                        MessageBox.Show(Resource.Get("frmRoute.cantremovefromallroutes"));
                        return;
                    }
                }

                {
                    // The same list is written twice: through the XML generator keyed by the main
                    // customer id, and to the local database keyed by the customer id.
                    clsXmlGenerator dd = new clsXmlGenerator(frmMain.codePath, this.DB, frmMain.self.salesMan.ID);
                    dd.saveCustomerOnRoute(this.customerMainId, list, true);
                    DB.saveCustomerOnRoute(this.customerId, list);
                }
            }
            // Also reached when canChangeRoute is false, so the form closes with OK without
            // saving.
            DialogResult = DialogResult.OK;
        }

        private void miCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Locks LockedRouteDayCount consecutive rows starting at today, wrapping past the last row
        /// to the top. With 10 rows, todayIndex 8 and a count of 3, rows 8, 9 and 0 are locked: row
        /// 0 gives 10 - 8 + 0 = 2 &lt; 3, while row 1 gives 3 and stays open. With todayIndex -1,
        /// the first count - 1 rows test as locked.
        /// </summary>
        public static bool IsLockedRow(int row)
        {
            if (dtRoutes == null) return false;
            if (LockedRouteDayCount > 0)
            {
                if (row >= todayIndex)
                {
                    if (row - todayIndex < LockedRouteDayCount)
                        return true;
                }
                else
                {
                    if (dtRoutes.Rows.Count - todayIndex + row < LockedRouteDayCount)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles the clicked visit-type cell between checkText and empty. Writing through the
        /// grid indexer updates the bound dtRoutes, which Save reads.
        /// </summary>
        private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!canChangeRoute) return;
            try
            {
                DataGrid.HitTestInfo hit = dataGrid.HitTest(e.X, e.Y);
                // hit.Column counts only the shown column styles, so column 0 is always the day
                // name, which cannot be toggled.
                if (hit.Type == DataGrid.HitTestType.Cell && hit.Row >= 0 && hit.Row < dtRoutes.DefaultView.Count)
                {
                    if (hit.Column == 0) return;
                    if (IsLockedRow(hit.Row)) return;
                    if (dataGrid[hit.Row, hit.Column] == null || ((string)dataGrid[hit.Row, hit.Column]).Length == 0)
                    {
                        dataGrid[hit.Row, hit.Column] = checkText;
                    }
                    else
                    {
                        dataGrid[hit.Row, hit.Column] = "";
                    }
                    dataGrid.Refresh();
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Resizes the columns again on any double-click, just as on load.
        /// </summary>
        private void dataGrid_DoubleClick(object sender, System.EventArgs e)
        {
            gridHandler.AutoSizeCol();

        }

        private void frmRoute_Load(object sender, System.EventArgs e)
        {
            gridHandler.AutoSizeCol();
        }

    }
}
