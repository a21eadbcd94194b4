/*
 * Shows the salesman's customers for a chosen route day and lets the user search, sort and select
 * one, then start a visit or open side dialogs such as customer info, route, notes, payments and
 * statements. The constructor waits for background loading and optionally asks for category
 * filters. It then builds the route-day combo and the list of customers visited today, and fills
 * dtRoute, a DataTable with extra computed columns bound to the grid. Filter turns the search
 * text, route type and GPS proximity into a row filter and sort on dtRoute's default view. Grid
 * mouse handlers keep selectedRowIndex and selectedRow current, and every menu action reads the
 * chosen customer through IsNotSelected and GetSelectedId. miStartVisit_Click builds a visit
 * record, runs frmVisit modally, saves the data left on its sub-forms and reloads the list.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using System.Xml;

using Microsoft.WindowsCE.Forms;

using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.Utils;
using bravaNia.src.GUI;

namespace bravaNia.GUI {
	public class frmCustList : System.Windows.Forms.Form {
		private bravaNia.GUI.frmVisit custOldVisitForm;
		private bravaNia.GUI.frmCustomerInfo custDef;
		private bravaNia.GUI.frmCustCategorization custCategorization;
		private bravaNia.DB.clsDB DB;
		/// <summary>
		/// Boxed customer IDs from today's visits, refilled by findVisitedCustomers. They are
		/// compared by IndexOf and by casting to int, so they must stay Int32 values.
		/// </summary>
		private System.Collections.ArrayList VisitedCustomers = new System.Collections.ArrayList();
		/// <summary>
		/// Route of the day whose ROUTE_DAY equals today, filled by populateRoutes with RouteType
		/// 4. If no route row is dated today, RouteId and RouteMainId keep the values the object
		/// was created with.
		/// </summary>
		private bravaNia.DB.CustomerOnRoute TodaysCustomerOnRoute = new bravaNia.DB.CustomerOnRoute();
		/// <summary>
		/// Customers on today's route who also appear in VisitedCustomers. Its count is the first
		/// number in the txtVisitedCust label.
		/// </summary>
		private System.Collections.ArrayList VisitedCustomersOnRoute = new System.Collections.ArrayList();
		private System.Collections.ArrayList TodaysCustomersOnRoute = new System.Collections.ArrayList();
		/// <summary>
		/// IDs of every visit saved by this form instance, in save order. The list is handed to
		/// frmDocument when MultipleOrder is on.
		/// </summary>
		private System.Collections.Generic.List<int> visitIDs = new System.Collections.Generic.List<int>();
		private System.Windows.Forms.TextBox txtPattern;
		/// <summary>
		/// Position in dtRoute.DefaultView, not in dtRoute.Rows, so any change to sort or filter
		/// makes it point at a different customer. -1 means nothing is selected.
		/// </summary>
		private int selectedRowIndex = -1;
		/// <summary>
		/// Customer ID of the last selected row. It is used to find the same customer again after
		/// the table has been rebuilt and its view positions have moved.
		/// </summary>
		private int lastSelectedRowId = -1;
		/// <summary>
		/// Salesman chosen in cbSalesMan. populateCustomerList uses it instead of SalesmanId
		/// whenever salesman categorization is enabled.
		/// </summary>
		private int defSalesManID;
		/// <summary>
		/// Grid column whose header was tapped last. A second tap on the same header advances
		/// lastSortMethodCycle instead of restarting it.
		/// </summary>
		private int lastSortColumnIndex = -1;
		public System.Windows.Forms.ComboBox cbRoute;
		public System.Windows.Forms.ComboBox cbRouteType;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miStartVisit;
		private System.Windows.Forms.MenuItem miBack;
		private System.Windows.Forms.MenuItem miNewCustomer;
		private System.Windows.Forms.MenuItem miNotes;
		private System.Windows.Forms.MenuItem miPayments;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miRoute;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem miCustomerInfo;
		/// <summary>
		/// Category filters taken from frmCustCategorization. They stay 0 when categorization is
		/// off or the dialog is not confirmed, and they are passed to every getCustomerDataTable
		/// call.
		/// </summary>
		private int CityID = 0;
		private int CustomerTreeID = 0;
		private int CustomerGroupId = 0;
		private int SalesmanId = 0;
		private System.Windows.Forms.DataGridTextBoxColumn dcTypeName;
		private System.Windows.Forms.DataGridTextBoxColumn dcCode;
		private System.Windows.Forms.DataGridTextBoxColumn dcName;
		private System.Windows.Forms.DataGridTextBoxColumn dcAddress;
		private System.Windows.Forms.DataGridTextBoxColumn dcClass;
		private System.Windows.Forms.DataGridTextBoxColumn dcLat;
		private System.Windows.Forms.DataGridTextBoxColumn dcLong;
		private DataGridIconColumn dcClose;
		/// <summary>
		/// False until the constructor has assigned DB and loaded the routes. Combo and activation
		/// handlers fired during setup return early while it is false.
		/// </summary>
		private bool initialized;
		/// <summary>
		/// Table bound to the grid, rebuilt from the database on every populateCustomerList call.
		/// It is null until the first load.
		/// </summary>
		private System.Data.DataTable dtRoute;
		private System.Windows.Forms.DataGridTextBoxColumn dcSubcity;
		private System.Windows.Forms.DataGridTextBoxColumn dcPhone;
		/// <summary>
		/// Row view of the selected customer, read by GetSelectedId, GetSelectedName and the
		/// IS_CLOSE check. frmCustList_Activated sets it back to null.
		/// </summary>
		private System.Data.DataRowView selectedRow;
		/// <summary>
		/// Sort state for lastSortColumnIndex: 0 is ascending, 1 descending and 2 unsorted.
		/// </summary>
		private int lastSortMethodCycle;
		private System.Windows.Forms.MenuItem miLoadData;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.MenuItem miPreInfo;
		private System.Windows.Forms.MenuItem miCustomerStatement;
		private System.Windows.Forms.MenuItem miCustomerStatementPreview;
		private System.Windows.Forms.MenuItem miCustomerStatementPrint;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Panel pnlButtons;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
		private bravaNia.Utils.GridHandler gridHandler;
		private System.Windows.Forms.ComboBox cbSalesMan;
		private System.Windows.Forms.DataGridTextBoxColumn dcBalance;
		public System.Windows.Forms.DataGrid dataGrid;
		public System.Windows.Forms.DataGridTableStyle tsRoute;
		private System.Windows.Forms.MenuItem miWebCustomer;
		private System.Windows.Forms.Label label29;
		private System.Windows.Forms.Label txtVisitedCust;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Finalizer: calls Destructor on the same clsDB instance the constructor received, then
		/// disposes the form.
		/// </summary>
		~frmCustList() {
			// DB is null when the constructor failed before it was assigned.
			if(DB != null)
				DB.Destructor();
			this.Dispose();
		}

		/// <summary>
		/// Last position returned by frmGPS. Both values are 0 until miGPS_Click gets a fix, so
		/// proximity is measured from 0,0 until then.
		/// </summary>
		private double Latitude;
		private double Longitude;
		private DateTime GPSTime;

		/// <summary>
		/// The order of steps matters. Controls must exist before InitializeMyComponent and
		/// ReorderColumns run, DB must be assigned before populateRoutes, and initialized must be
		/// true before populateCustomerList, which otherwise does nothing.
		/// </summary>
		public frmCustList(bravaNia.DB.clsDB DB) {
			// When multi-threading is enabled, waits under a wait cursor for clsDB's main
			// background job to finish, so the data this form reads is complete.
			Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);
			if(Settings.AllowMultiThread) {
				clsDB.MainThreadJob.Join();
			}
			Common.PopCursor();
			DB.UpdateCustomerOnRouteTypes();

			// The category dialog runs before the form's own controls are built. Its combo values
			// are cast to int, so each combo must hold a selected int value when OK is returned.
			// Cancelling leaves every filter at 0.
			if(Settings.HasCustomerCategorization) {
				custCategorization = new bravaNia.GUI.frmCustCategorization(DB);
				if(Common.ShowDialog(custCategorization) == System.Windows.Forms.DialogResult.OK) {
					CityID = (int)custCategorization.cbCity.SelectedValue;
					CustomerTreeID = (int)custCategorization.cBCustomerTree.SelectedValue;
					CustomerGroupId = (int)custCategorization.cbCustomerGroup.SelectedValue;
					// Only a director picks a salesman here; for anyone else SalesmanId stays 0.
					if(Settings.IsDirector)
						SalesmanId = (int)custCategorization.cbSalesman.SelectedValue;
				}
				custCategorization.Dispose();
				custCategorization = null;
			}

			this.InitializeComponent();
			this.InitializeMyComponent();
			// Runs after InitializeMyComponent, because that call may already have removed
			// dcClose, which changes the column positions ReorderColumns works with.
			this.ReorderColumns();

			// Assigned only after InitializeMyComponent. Setting SelectedIndex there raises combo
			// handlers, which must not reach the database yet; they return because initialized is
			// still false.
			this.DB = DB;
			populateRoutes();

			if(Settings.HasSalesmanCategorization) {
				populateSalesmanList();
				// With salesman categorization, the list opens on the all-route entry at index 0
				// instead of today's route.
				cbRoute.SelectedIndex = 0;
			}

			findVisitedCustomers();
			// Set before populateCustomerList, which returns at once while this flag is false.
			initialized = true;
			populateCustomerList();

			// The grid handler is created only after the grid is bound, because frmCustList_Load
			// and dataGrid_DoubleClick call AutoSizeCol on it.
			gridHandler = new GridHandler(dataGrid,GridHandler.GridType.Customer);
			PutShortcutButtons();

			findVisitedCustomersOnRoute();
			// Shows visited-on-today's-route over total-on-today's-route, for example "5/12".
			txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;

		}

		/// <summary>
		/// Adds icon buttons to pnlButtons from left to right, moving the x position one button
		/// width plus a gap after each. Which buttons appear depends on the settings checked below.
		/// </summary>
		private void PutShortcutButtons() {
			// Without shortcut buttons, the grid and the info label take over the 20 pixels the
			// buttons would have used.
			if(!Settings.ShortCutButtons) {
				dataGrid.Height += 20;
				label.Top += 20;
				label.Height = 50;
				return;
			}
			SizeF ScaleSize = this.CurrentAutoScaleDimensions;
			// Doubles every size when the form is scaled at 192 DPI. For example, at 192 DPI size
			// is 60 and offset 8, so the second button starts at 6 + 60 + 8 = 74; at 96 DPI it
			// starts at 3 + 30 + 4 = 37.
			SizeF multiplier = (ScaleSize.Width==192) ? new SizeF(2,2) : new SizeF(1,1);

			int left = 3*(int)multiplier.Width;
			int top = 3*(int)multiplier.Height;
			int size = 30*(int)multiplier.Width;
			int offset = 4*(int)multiplier.Width;

			FancyButton sbVisit = new FancyButton();
			sbVisit.Location = new Point(left,top);
			sbVisit.Size = new Size(size,size);
			sbVisit.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.visit.gif"));
			sbVisit.Click += new EventHandler(this.miStartVisit_Click);
			pnlButtons.Controls.Add(sbVisit);
			left += size + offset;

			// Order and payment buttons are left out only when instore is available and the device
			// runs instore only. The payment button also needs AllowPayment.
			if((!Settings.HasInstore || !Settings.InstoreOnly)) {
				FancyButton sbOrder = new FancyButton();
				sbOrder.Location = new Point(left,top);
				sbOrder.Size = new Size(size,size);
				sbOrder.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.order.gif"));
				sbOrder.Click += new EventHandler(this.CallOrder);
				pnlButtons.Controls.Add(sbOrder);
				left += size + offset;
				if(Settings.AllowPayment) {
					FancyButton sbPayment = new FancyButton();
					sbPayment.Location = new Point(left,top);
					sbPayment.Size = new Size(size,size);
					sbPayment.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.payment.gif"));
					sbPayment.Click += new EventHandler(this.CallPayment);
					pnlButtons.Controls.Add(sbPayment);
					left += size + offset;
				}
			}
			FancyButton sbRoute = new FancyButton();
			sbRoute.Location = new Point(left,top);
			sbRoute.Size = new Size(size,size);
			sbRoute.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.route.gif"));
			sbRoute.Click += new EventHandler(this.miRoute_Click);
			pnlButtons.Controls.Add(sbRoute);
			left += size + offset;

			FancyButton sbCustInfo = new FancyButton();
			sbCustInfo.Location = new Point(left,top);
			sbCustInfo.Size = new Size(size,size);
			sbCustInfo.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.customer.gif"));
			sbCustInfo.Click += new EventHandler(this.miCustomerInfo_Click);
			pnlButtons.Controls.Add(sbCustInfo);
			left += size + offset;

			// The GPS button exists only when proximity checking is on, matching the dcClose
			// column that InitializeMyComponent keeps in that case.
			if(Settings.GPSProximityLimitRange > 0) {
				FancyButton sbGPS = new FancyButton();
				sbGPS.Location = new Point(left,top);
				sbGPS.Size = new Size(size,size);
				sbGPS.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.gps.gif"));
				sbGPS.Click += new EventHandler(this.miGPS_Click);
				pnlButtons.Controls.Add(sbGPS);
				left += size + offset;
			}

			FancyButton sbClose = new FancyButton();
			sbClose.Location = new Point(left,top);
			sbClose.Size = new Size(size,size);
			sbClose.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.close.gif"));
			sbClose.Click += new EventHandler(this.miBack_Click);
			pnlButtons.Controls.Add(sbClose);
			left += size + offset;
		}

		private void ReorderColumns() {
			if(Settings.FirstAddressShown != 1) return;
			System.Collections.Generic.List<DataGridColumnStyle> list = new System.Collections.Generic.List<DataGridColumnStyle>();
			foreach(DataGridColumnStyle column in this.dataGrid.TableStyles[0].GridColumnStyles) {
				list.Add(column);
			}
			this.dataGrid.TableStyles[0].GridColumnStyles.Clear();
			this.dataGrid.TableStyles[0].GridColumnStyles.Add(list[0]);
			this.dataGrid.TableStyles[0].GridColumnStyles.Add(list[3]);
			list.RemoveAt(3);
			list.RemoveAt(0);
			foreach(DataGridColumnStyle column in list) {
				this.dataGrid.TableStyles[0].GridColumnStyles.Add(column);
			}
		}

		/// <summary>
		/// Fills cbRoute from the route sample table. Each route day gets a label made of a week
		/// counter and the weekday name, today's row gets a special label, and an all-route row is
		/// inserted at position 0.
		/// </summary>
		private void populateRoutes() {
			System.Data.DataTable dtTemp = this.DB.getRouteSampleTable();

			// NAME holds the display label. It is added to the returned table here and never
			// written back to the database.
			System.Data.DataColumn col = dtTemp.Columns.Add();
			col.ColumnName = "NAME";
			col.DataType = System.Type.GetType("System.String");

			int weeksEnrolled = 0, weekOfYear = -1;

			// lastOfWeek starts twenty years in the past, so the later-date check below cannot
			// fire on the first row.
			DateTime thisDay = DateTime.Now, lastOfWeek = thisDay.AddYears(-20);
			int todayIndex = 0, rIndex = 0;

			foreach (DataRow row in dtTemp.Rows) {
				rIndex++;
				string dayStr = "";
				DateTime day = (DateTime)row["ROUTE_DAY"];
				// Weeks start on Monday, and week 1 is the week containing 1 January. A week that
				// spans New Year therefore gets two numbers, such as 52 and 1.
				int weekno = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(day, CalendarWeekRule.FirstDay, DayOfWeek.Monday) ;
				// Raises the counter each time consecutive rows fall in different weeks, except
				// when the week number jumps from above 50 to 1. That jump is the New Year split
				// described above, not a new week. For example, rows in weeks 10, 10 and 11 become
				// "1. Monday", "1. Tuesday" and "2. Monday".
				if(weekOfYear != weekno && ( weekOfYear <= 50 || weekno != 1))
					weeksEnrolled++;
				weekOfYear = weekno;

				if(day.DayOfWeek == DayOfWeek.Friday)
					dayStr = Resource.Get("general.friday");
				if(day.DayOfWeek == DayOfWeek.Monday)
					dayStr = Resource.Get("general.monday");
				if(day.DayOfWeek == DayOfWeek.Saturday)
					dayStr = Resource.Get("general.saturday");
				if(day.DayOfWeek == DayOfWeek.Sunday)
					dayStr = Resource.Get("general.sunday");
				if(day.DayOfWeek == DayOfWeek.Thursday)
					dayStr = Resource.Get("general.thursday");
				if(day.DayOfWeek == DayOfWeek.Tuesday)
					dayStr = Resource.Get("general.tuesday");
				if(day.DayOfWeek == DayOfWeek.Wednesday)
					dayStr = Resource.Get("general.wednesday");

				// Today's row shows the today label with no number. Its zero-based position is
				// remembered, and its route IDs become TodaysCustomerOnRoute.
				if(day.Date == System.DateTime.Today) {
					dayStr = Resource.Get("frmCustList.todaylabel");
					todayIndex = rIndex - 1;

					// If the row before today's row has a later date and today is not Monday, the
					// counter is lowered by one. This only changes the numbers shown on rows after
					// today's row.
					if(lastOfWeek > day && day.DayOfWeek != DayOfWeek.Monday)
						weeksEnrolled--;

					TodaysCustomerOnRoute.RouteId = (int)row["ROUTE_ID"];
					TodaysCustomerOnRoute.RouteMainId = (int)row["MAIN_ID"];
					TodaysCustomerOnRoute.RouteType = 4;

				} else {
					dayStr = weeksEnrolled + ". " + dayStr;
				}
				lastOfWeek = day;

				row["NAME"] = dayStr;
			}

			// Leaves only the all-route entry and locks the combo. findVisitedCustomers later sets
			// cbRoute.Enabled again from visitingOutOfRoute.
			if(Settings.ShowOnlyAllRoute) {
				dtTemp.Clear();
				cbRoute.Enabled = false;
			}

			DataRow newDay = dtTemp.NewRow();
			newDay["NAME"] = Resource.Get("frmCustList.allroutelabel");
			// A fixed placeholder date that keeps ROUTE_DAY a DateTime in the all-route row. Code
			// tells that row apart by SelectedIndex 0, not by this value.
			newDay["ROUTE_DAY"] = new DateTime(2000, 1, 1);
			dtTemp.Rows.InsertAt(newDay,0);

			cbRoute.DataSource = dtTemp;
			cbRoute.DisplayMember = "NAME";
			cbRoute.ValueMember = "ROUTE_DAY";
			try {
				// Adds 1 because the all-route row was inserted at position 0. If no row is dated
				// today, todayIndex stays 0 and the first route day is chosen. The empty catch
				// absorbs the out-of-range error when the list holds only the all-route row.
				cbRoute.SelectedIndex = todayIndex + 1;
			} catch {}
		}  // end of populateRoutes

		/// <summary>
		/// Applies settings and localized text to controls made by InitializeComponent. It removes
		/// menu entries the user may not use, hides dcClose without GPS proximity and resets both
		/// combos to their first item.
		/// </summary>
		private void InitializeMyComponent() {
			if(!Settings.definingNewCustomer) {
				this.miOptions.MenuItems.Remove(this.miNewCustomer);
			}

			cbRouteType.Items[4] = Settings.InstoreRouteText;

			if(!Settings.IsDirector) {
				this.miOptions.MenuItems.Remove(this.miLoadData);
			}

			if(Settings.ShowOnlyAllRoute) {
				this.miOptions.MenuItems.Remove(this.miRoute);
			}

			if(!Settings.AllowCustomerStatement) {
				this.miOptions.MenuItems.Remove(this.miCustomerStatement);
			}

			if(Settings.InstoreOnly) {
				this.miOptions.MenuItems.Remove(this.miPayments);
				this.miOptions.MenuItems.Remove(this.miNotes);
				this.miOptions.MenuItems.Remove(this.menuItem3);
				this.miOptions.MenuItems.Remove(this.miPreInfo);
				// Contains is checked because the statement item may already have been removed
				// above when statements are not allowed.
				if (this.miOptions.MenuItems.Contains(this.miCustomerStatement)) this.miOptions.MenuItems.Remove(this.miCustomerStatement);
				this.label29.Visible = false;
				this.txtVisitedCust.Visible = false;
			}

			if(Settings.HasSalesmanCategorization) {
				this.cbRouteType.Enabled = false;
				this.cbRouteType.Visible = false;
				this.cbSalesMan.Enabled = true;
				this.cbSalesMan.Visible = true;
				// Shrinks and moves the search box to make room for cbSalesMan. That combo starts
				// at x 89 and is 97 wide, so it ends at 186, and the box starts at 187.
				this.txtPattern.Size = new Size( 51, 21);
				this.txtPattern.Location = new Point(187, 0);
			}
			
			cbRoute.Items[0] = Resource.Get("frmCustList.dayroute");
			cbRoute.Items[1] = Resource.Get("frmCustList.allroute");

			cbRouteType.Items[0] = Resource.Get("frmCustList.alltypes");
			cbRouteType.Items[1] = Resource.Get("frmCustList.order");
			cbRouteType.Items[2] = Resource.Get("frmCustList.payment");
			cbRouteType.Items[3] = Resource.Get("frmCustList.shipment");
			cbRouteType.Items[4] = Resource.Get("frmCustList.shelfinfo");

			this.miOptions.Text = Resource.Get("frmCustList.options");
			this.miPreInfo.Text = Resource.Get("frmCustList.preinfo");
			this.miStartVisit.Text = Resource.Get("frmCustList.startvisit");
			this.miNewCustomer.Text = Resource.Get("frmCustList.newcustomer");
			this.miCustomerInfo.Text = Resource.Get("frmCustList.customerinfo");
			this.miRoute.Text = Resource.Get("frmCustList.customerroute");
			this.miNotes.Text = Resource.Get("frmCustList.notes");
			this.miPayments.Text = Resource.Get("frmCustList.payments");
			this.miLoadData.Text = Resource.Get("frmCustList.loaddata");
			this.miBack.Text = Resource.Get("frmCustList.back");

			dcTypeName.HeaderText = Resource.Get("frmCustList.typename");
			dcName.HeaderText = Resource.Get("frmCustList.customername");
			dcSubcity.HeaderText = Resource.Get("frmCustList.subcity");
			dcAddress.HeaderText = Resource.Get("frmCustList.address");
			dcCode.HeaderText = Resource.Get("frmCustList.code");
			dcPhone.HeaderText = Resource.Get("frmCustList.phone");
			dcClass.HeaderText =  Resource.Get("frmCustList.class");
			dcLat.HeaderText = Resource.Get("frmCustList.lat");
			dcLong.HeaderText = Resource.Get("frmCustList.long");
			this.dcClose.HeaderText = "Yakınlık";

			this.Text = Resource.Get("frmCustList.text");

			// The proximity column is 15 pixels wide when GPS proximity is enabled. Otherwise it
			// is taken out of the table style altogether, which shifts the positions of every
			// later column.
			if(Settings.GPSProximityLimitRange > 0) {
				this.dcClose.Width = 15;
			} else {
				tsRoute.GridColumnStyles.Remove(dcClose);
			}

			// These assignments raise cbRoute_SelectedIndexChanged and txtPattern_TextChanged.
			// Both do nothing yet, because initialized is false and dtRoute is null.
			this.cbRoute.SelectedIndex = 0;
			this.cbRouteType.SelectedIndex = 0;
		}

		/// <summary>
		/// Reloads the IDs of customers visited today. As a side effect, it also sets the route
		/// combo and the new-customer menu item from settings.
		/// </summary>
		private void findVisitedCustomers() {
			// The constructor calls this after populateRoutes, so this line decides whether
			// cbRoute ends up enabled.
			cbRoute.Enabled = Settings.visitingOutOfRoute;
			miNewCustomer.Enabled = Settings.definingNewCustomer;

			VisitedCustomers.Clear();
			bravaNia.SqlCommon.SqlCommonDataReader todaysVisits = DB.getCustomerVisitedTodayReader();
			while (todaysVisits.Read()) {
				VisitedCustomers.Add(todaysVisits["CustomerID"]);
			}
			todaysVisits.Close();
		}  // end of findVisitedCustomers

		/// <summary>
		/// Rebuilds both today's-route lists from the route stored in TodaysCustomerOnRoute. A
		/// customer is counted as visited when their ID is in VisitedCustomers, so that list must
		/// be refreshed first to include new visits.
		/// </summary>
		private void findVisitedCustomersOnRoute() {
			VisitedCustomersOnRoute.Clear();
			TodaysCustomersOnRoute.Clear();

			bravaNia.SqlCommon.SqlCommonDataReader mainMain = DB.getCustomersOnTodaysRouteReader(TodaysCustomerOnRoute.RouteId, TodaysCustomerOnRoute.RouteType);
			while (mainMain.Read()) {
				TodaysCustomersOnRoute.Add(mainMain["CustomerID"]);
				// IndexOf compares the boxed values with Equals. A match therefore needs both IDs
				// to be boxed the same type.
				if(VisitedCustomers.IndexOf(mainMain["CustomerID"]) >= 0) {
					VisitedCustomersOnRoute.Add(mainMain["CustomerID"]);
				}
			}
			mainMain.Close();
		}


		/// <summary>
		/// Reloads dtRoute for the selected route day, or for all routes at index 0, and adds the
		/// computed columns VISITED, TYPE_NAME, TYPE_PATTERN, COMBINED_STR, HAS_SIGNING_PHONE and
		/// IS_CLOSE. It then binds the table to the grid and reapplies Filter.
		/// </summary>
		private void populateCustomerList() {
			if(!initialized) return;
			Utils.Common.PushCursor(Cursors.WaitCursor);

			// With salesman categorization, the combo's salesman (defSalesManID) filters the list;
			// otherwise the salesman chosen in the category dialog (SalesmanId) does.
			if(Settings.HasSalesmanCategorization) {
				if(cbRoute.SelectedIndex != 0) {
					DateTime dt = (DateTime)cbRoute.SelectedValue;
					dtRoute = DB.getCustomerDataTable(dt.ToString("yyyy-MM-dd"), CityID, CustomerTreeID, CustomerGroupId, defSalesManID);
				}
				else {
					dtRoute = DB.getCustomerDataTable(CityID , CustomerTreeID, CustomerGroupId, defSalesManID);
				}
			}
			else {
				if(cbRoute.SelectedIndex != 0) {
					DateTime dt = (DateTime)cbRoute.SelectedValue;
					dtRoute = DB.getCustomerDataTable(dt.ToString("yyyy-MM-dd"), CityID , CustomerTreeID, CustomerGroupId, this.SalesmanId);
				}
				else {
					dtRoute = DB.getCustomerDataTable(CityID, CustomerTreeID, CustomerGroupId, this.SalesmanId);
				}
			}

			// ID becomes the primary key, so duplicate customer IDs from the query would raise an
			// error here.
			dtRoute.PrimaryKey = new DataColumn[] { dtRoute.Columns["ID"] };

			DataColumn col = new DataColumn("VISITED");
			col.DataType = System.Type.GetType("System.Int32");
			col.AllowDBNull = true;
			col.Caption = "";
			dtRoute.Columns.Add(col);
			col = new DataColumn("COMBINED_STR");
			col.DataType = System.Type.GetType("System.String");
			col.AllowDBNull = true;
			col.Caption = "";
			dtRoute.Columns.Add(col);
			col = new DataColumn("HAS_SIGNING_PHONE");
			col.DataType = System.Type.GetType("System.Boolean");
			col.AllowDBNull = true;
			col.Caption = "";
			dtRoute.Columns.Add(col);

			// IS_CLOSE starts false in every freshly loaded row. Filter and miGPS_Click only ever
			// set it to true, so the flags are recalculated each time the table is rebuilt.
			col = new DataColumn("IS_CLOSE");
			col.DataType = System.Type.GetType("System.Boolean");
			col.AllowDBNull = false;
			col.DefaultValue = false;
			col.Caption = "";
			dtRoute.Columns.Add(col);

			foreach(DataRow row in dtRoute.Rows) {
				bool found = false;
				// Linear search through today's visited IDs; VISITED becomes 1 on a match and 0
				// otherwise.
				for(int i=0;i<VisitedCustomers.Count;i++) {
					if((int)VisitedCustomers[i] == (int)row["ID"]) {
						found = true;
						break;
					}
				}
				if(found) {
					row["VISITED"] = 1;
				} else {
					row["VISITED"] = 0;
				}
				string str = "";
				string strP = "";

				// A null TYPE counts as 255, which sets all four flags checked below.
				Int32 type = 255;
				if(DB.NotNull(row["TYPE"])) 
					type = (Int32)row["TYPE"];
				// Bit 4 shows as F when OrderState is -1 and as S otherwise. For example, TYPE 6
				// with OrderState -1 gives the label "FT  " and the pattern "12". Each flag adds
				// one letter or a space to the label, but only a digit, with no filler, to the
				// pattern.
				if(Settings.OrderState == -1) {
					if((type & 4) > 0) { 
						str += "F";
						strP += "1";
					} else {
						str += " ";
					}
				} else {
					if((type & 4) > 0) {
						str += "S";
						strP += "1";
					} else {
						str += " ";
					}
				}
				if((type & 2) > 0) {
					str += "T";
					strP += "2";
				} else {
					str += " ";
				}
				if((type & 1) > 0) {
					str += "s";
					strP += "3";
				} else {
					str += " ";
				}
				if((type & 8) > 0) {
					str += "R";
					strP += "4";
				} else {
					str += " ";
				}

				// TYPE_PATTERN digits 1 to 4 match cbRouteType entries 1 to 4, which Filter looks
				// for with LIKE.
				row["TYPE_NAME"] = str;
				row["TYPE_PATTERN"] = strP;

				// Lower-cased name and address with Turkish letters folded, so a search matches
				// either field without regard to case or accents.
				str = row["NAME"].ToString().ToLower() + " " + row["ADDRESS"].ToString().ToLower();
				row["COMBINED_STR"] = this.eliminateTurkishChars(str);

				// One database call per row, made only when a mobile-sign service address is
				// configured; otherwise the column stays null.
				if(!string.IsNullOrEmpty(Settings.MobileSignServiceAddress)) {
					row["HAS_SIGNING_PHONE"] = DB.hasSigningPhone((int)row["ID"]);
				}
			}
			dataGrid.DataSource = dtRoute;
			if(Settings.InstoreOnly) {
				this.dataGrid.TableStyles["ROUTE"].GridColumnStyles["BALANCE"].Width = -1;
			}
			if(!Settings.ShowPhone2AsClassOnCustList) {
				this.dataGrid.TableStyles["ROUTE"].GridColumnStyles["CLASS"].Width = -1;
			}
			// Reapplies the current search text and route type to the new table; a sort chosen
			// from a column header is not kept.
			Filter();
			Utils.Common.PopCursor();
		}


		/// <summary>
		/// Replaces only the lower-case Turkish letters, so callers lower-case the text first. For
		/// example, "çiçek şişli" becomes "cicek sisli".
		/// </summary>
		private string eliminateTurkishChars(string str) {
			StringBuilder sb = new StringBuilder(str);
			sb.Replace('ş', 's');
			sb.Replace('ğ', 'g');
			sb.Replace('ö', 'o');
			sb.Replace('ı', 'i');
			sb.Replace('ü', 'u');
			sb.Replace('ç', 'c');
			return sb.ToString();
		}

		/// <summary>
		/// Builds the default-view row filter from the search text and the route type, then flags
		/// and sorts customers near the last GPS position. It does nothing while dtRoute is null.
		/// </summary>
		private void Filter() {
			if(dtRoute == null) return;
			string strForFilter = "";
			String strPattern = "";

			if(txtPattern.Text.Length > 0){
				strPattern = this.eliminateTurkishChars(txtPattern.Text.ToLower());
				// The pattern goes through ClearFromSqlInjection before being embedded in the
				// quoted LIKE expression.
				strPattern = DB.ClearFromSqlInjection(strPattern);
				strForFilter = "((COMBINED_STR LIKE '%" + strPattern + "%'))";
			}
			// Route type is filtered only when both a type and a specific route day are chosen.
			// For example, the text "ali" with type index 2 gives "((COMBINED_STR LIKE '%ali%'))
			// AND TYPE_PATTERN LIKE '%2%'".
			if(cbRouteType.SelectedIndex != 0 && cbRoute.SelectedIndex !=0) {
				if(strForFilter.Length > 0) {
					strForFilter += " AND ";
				}
				String strPattPattern = "";
				if(cbRouteType.SelectedIndex == 1) {
					strPattPattern = "%1%";
				}else if(cbRouteType.SelectedIndex == 2) {
					strPattPattern = "%2%";
				}else if(cbRouteType.SelectedIndex == 3) {
					strPattPattern = "%3%";
				}else if(cbRouteType.SelectedIndex == 4) {
					strPattPattern = "%4%";
				}

				strForFilter += "TYPE_PATTERN LIKE '" + strPattPattern + "'";
			}

			dtRoute.DefaultView.RowFilter = strForFilter;

			// Rows with both coordinates are flagged when they lie within range of the stored
			// position. Sorting by IS_CLOSE descending lists the near customers first and replaces
			// any sort chosen from a column header.
			if(Settings.GPSProximityLimitRange > 0) {
				foreach(DataRow row in dtRoute.Rows) {
					if(row["Latitude"] != DBNull.Value && row["Longitude"] != DBNull.Value && IsClose(Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"]))) {
						row["IS_CLOSE"] = true;
					}
				}
				dtRoute.DefaultView.Sort = "IS_CLOSE DESC";
			}
		}  //end of Filter

		#region Windows Form Designer generated code
		/// <summary>
		/// Also runs from the finalizer. It detaches the input panel handler, disposes the designer
		/// components, ignores errors from the base Dispose and logs that the form was disposed.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if(this.inputPanel != null)
				this.inputPanel.EnabledChanged -= new System.EventHandler(this.inputPanel_EnabledChanged);
			if( disposing ) {
				if(components != null) {
					components.Dispose();

				}
			}
			try {
				base.Dispose( disposing );

			}
			catch { }
			Utils.Common.Log("frmCustList disposed");

		}

		/// <summary>
		/// Designer layout. cbRouteType's SelectedIndexChanged is wired to txtPattern_TextChanged,
		/// so changing the type reruns Filter. tsRoute is only applied when the bound table's
		/// TableName is "ROUTE", which the TableStyles["ROUTE"] lookups also rely on.
		/// </summary>
		private void InitializeComponent() {
            this.cbRouteType = new System.Windows.Forms.ComboBox();
            this.cbRoute = new System.Windows.Forms.ComboBox();
            this.txtPattern = new System.Windows.Forms.TextBox();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miOptions = new System.Windows.Forms.MenuItem();
            this.miStartVisit = new System.Windows.Forms.MenuItem();
            this.miPreInfo = new System.Windows.Forms.MenuItem();
            this.miNewCustomer = new System.Windows.Forms.MenuItem();
            this.miWebCustomer = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.miCustomerInfo = new System.Windows.Forms.MenuItem();
            this.miRoute = new System.Windows.Forms.MenuItem();
            this.miCustomerStatement = new System.Windows.Forms.MenuItem();
            this.miCustomerStatementPreview = new System.Windows.Forms.MenuItem();
            this.miCustomerStatementPrint = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.miNotes = new System.Windows.Forms.MenuItem();
            this.miPayments = new System.Windows.Forms.MenuItem();
            this.miLoadData = new System.Windows.Forms.MenuItem();
            this.miBack = new System.Windows.Forms.MenuItem();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            this.tsRoute = new System.Windows.Forms.DataGridTableStyle();
            this.dcTypeName = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcBalance = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcName = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcSubcity = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcAddress = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcCode = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcPhone = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcClass = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcLat = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcLong = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dcClose = new bravaNia.GUI.frmCustList.DataGridIconColumn();
            this.label = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.cbSalesMan = new System.Windows.Forms.ComboBox();
            this.label29 = new System.Windows.Forms.Label();
            this.txtVisitedCust = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbRouteType
            // 
            this.cbRouteType.Items.Add("Tümü");
            this.cbRouteType.Items.Add("Sipariş");
            this.cbRouteType.Items.Add("Tahsilat");
            this.cbRouteType.Items.Add("Sevkiyat");
            this.cbRouteType.Items.Add("Raf Bilgileri");
            this.cbRouteType.Location = new System.Drawing.Point(89, 0);
            this.cbRouteType.Name = "cbRouteType";
            this.cbRouteType.Size = new System.Drawing.Size(68, 22);
            this.cbRouteType.TabIndex = 5;
            this.cbRouteType.SelectedIndexChanged += new System.EventHandler(this.txtPattern_TextChanged);
            // 
            // cbRoute
            // 
            this.cbRoute.Items.Add("Günlük Rota");
            this.cbRoute.Items.Add("Tüm Rota");
            this.cbRoute.Location = new System.Drawing.Point(0, 0);
            this.cbRoute.Name = "cbRoute";
            this.cbRoute.Size = new System.Drawing.Size(88, 22);
            this.cbRoute.TabIndex = 0;
            this.cbRoute.SelectedIndexChanged += new System.EventHandler(this.cbRoute_SelectedIndexChanged);
            // 
            // txtPattern
            // 
            this.txtPattern.Location = new System.Drawing.Point(158, 0);
            this.txtPattern.Name = "txtPattern";
            this.txtPattern.Size = new System.Drawing.Size(82, 21);
            this.txtPattern.TabIndex = 1;
            this.txtPattern.TextChanged += new System.EventHandler(this.txtPattern_TextChanged);
            this.txtPattern.GotFocus += new System.EventHandler(this.txtPattern_GotFocus);
            this.txtPattern.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPattern_KeyDown);
            this.txtPattern.LostFocus += new System.EventHandler(this.txtPattern_LostFocus);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.miOptions);
            this.mainMenu.MenuItems.Add(this.miBack);
            // 
            // miOptions
            // 
            this.miOptions.MenuItems.Add(this.miStartVisit);
            this.miOptions.MenuItems.Add(this.miPreInfo);
            this.miOptions.MenuItems.Add(this.miNewCustomer);
            this.miOptions.MenuItems.Add(this.miWebCustomer);
            this.miOptions.MenuItems.Add(this.menuItem2);
            this.miOptions.MenuItems.Add(this.miCustomerInfo);
            this.miOptions.MenuItems.Add(this.miRoute);
            this.miOptions.MenuItems.Add(this.miCustomerStatement);
            this.miOptions.MenuItems.Add(this.menuItem3);
            this.miOptions.MenuItems.Add(this.miNotes);
            this.miOptions.MenuItems.Add(this.miPayments);
            this.miOptions.MenuItems.Add(this.miLoadData);
            this.miOptions.Text = "Seçenekler";
            // 
            // miStartVisit
            // 
            this.miStartVisit.Text = "Ziyarete Başla";
            this.miStartVisit.Click += new System.EventHandler(this.miStartVisit_Click);
            // 
            // miPreInfo
            // 
            this.miPreInfo.Text = "Ön Bilgi Edinme";
            this.miPreInfo.Click += new System.EventHandler(this.miPreInfo_Click);
            // 
            // miNewCustomer
            // 
            this.miNewCustomer.Text = "Yeni Müşteri Tanımla";
            this.miNewCustomer.Click += new System.EventHandler(this.miNewCustomer_Click);
            // 
            // miWebCustomer
            // 
            this.miWebCustomer.Text = "Webten Müşteri Getir";
            this.miWebCustomer.Click += new System.EventHandler(this.miWebCustomer_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // miCustomerInfo
            // 
            this.miCustomerInfo.Text = "Müşteri Bilgileri";
            this.miCustomerInfo.Click += new System.EventHandler(this.miCustomerInfo_Click);
            // 
            // miRoute
            // 
            this.miRoute.Text = "Müşteri Rotası";
            this.miRoute.Click += new System.EventHandler(this.miRoute_Click);
            // 
            // miCustomerStatement
            // 
            this.miCustomerStatement.MenuItems.Add(this.miCustomerStatementPreview);
            this.miCustomerStatement.MenuItems.Add(this.miCustomerStatementPrint);
            this.miCustomerStatement.Text = "Müşteri Cari Hesap";
            // 
            // miCustomerStatementPreview
            // 
            this.miCustomerStatementPreview.Text = "Gör";
            this.miCustomerStatementPreview.Click += new System.EventHandler(this.miCustomerStatementPreview_Click);
            // 
            // miCustomerStatementPrint
            // 
            this.miCustomerStatementPrint.Text = "Yazdır";
            this.miCustomerStatementPrint.Click += new System.EventHandler(this.miCustomerStatementPrint_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // miNotes
            // 
            this.miNotes.Text = "Geçmiş Notlar";
            this.miNotes.Click += new System.EventHandler(this.miNotes_Click);
            // 
            // miPayments
            // 
            this.miPayments.Text = "Geçmiş Tahsilatlar";
            this.miPayments.Click += new System.EventHandler(this.miPayments_Click);
            // 
            // miLoadData
            // 
            this.miLoadData.Text = "Merkezdeki Son Veriyi Yükle";
            this.miLoadData.Click += new System.EventHandler(this.miLoadData_Click);
            // 
            // miBack
            // 
            this.miBack.Text = "Geri Dön";
            this.miBack.Click += new System.EventHandler(this.miBack_Click);
            // 
            // dataGrid
            // 
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(0, 22);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.RowHeadersVisible = false;
            this.dataGrid.Size = new System.Drawing.Size(240, 181);
            this.dataGrid.TabIndex = 6;
            this.dataGrid.TableStyles.Add(this.tsRoute);
            this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
            this.dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
            this.dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
            this.dataGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseMove);
            this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
            // 
            // tsRoute
            // 
            this.tsRoute.GridColumnStyles.Add(this.dcClose);
            this.tsRoute.GridColumnStyles.Add(this.dcTypeName);
            this.tsRoute.GridColumnStyles.Add(this.dcClass);
            this.tsRoute.GridColumnStyles.Add(this.dcBalance);
            this.tsRoute.GridColumnStyles.Add(this.dcName);
            this.tsRoute.GridColumnStyles.Add(this.dcSubcity);
            this.tsRoute.GridColumnStyles.Add(this.dcAddress);
            this.tsRoute.GridColumnStyles.Add(this.dcCode);
            this.tsRoute.GridColumnStyles.Add(this.dcPhone);
            this.tsRoute.MappingName = "ROUTE";
            // 
            // dcTypeName
            // 
            this.dcTypeName.Format = "";
            this.dcTypeName.FormatInfo = null;
            this.dcTypeName.HeaderText = "Tip";
            this.dcTypeName.MappingName = "TYPE_NAME";
            this.dcTypeName.NullText = "";
            this.dcTypeName.Width = 30;
            // 
            // dcBalance
            // 
            this.dcBalance.Format = "0.##";
            this.dcBalance.FormatInfo = null;
            this.dcBalance.HeaderText = "Bakiye";
            this.dcBalance.MappingName = "BALANCE";
            this.dcBalance.NullText = "";
            // 
            // dcName
            // 
            this.dcName.Format = "";
            this.dcName.FormatInfo = null;
            this.dcName.HeaderText = "Müşteri";
            this.dcName.MappingName = "NAME";
            this.dcName.NullText = "";
            this.dcName.Width = 125;
            // 
            // dcSubcity
            // 
            this.dcSubcity.Format = "";
            this.dcSubcity.FormatInfo = null;
            this.dcSubcity.HeaderText = "İlçe";
            this.dcSubcity.MappingName = "SUBCITY";
            this.dcSubcity.NullText = "";
            this.dcSubcity.Width = 70;
            // 
            // dcAddress
            // 
            this.dcAddress.Format = "";
            this.dcAddress.FormatInfo = null;
            this.dcAddress.HeaderText = "Adres";
            this.dcAddress.MappingName = "ADDRESS";
            this.dcAddress.NullText = "";
            this.dcAddress.Width = 220;
            // 
            // dcCode
            // 
            this.dcCode.Format = "";
            this.dcCode.FormatInfo = null;
            this.dcCode.HeaderText = "Kod";
            this.dcCode.MappingName = "CODE";
            this.dcCode.NullText = "";
            this.dcCode.Width = 75;
            // 
            // dcPhone
            // 
            this.dcPhone.Format = "";
            this.dcPhone.FormatInfo = null;
            this.dcPhone.HeaderText = "Telefon";
            this.dcPhone.MappingName = "PHONE";
            this.dcPhone.NullText = "";
            this.dcPhone.Width = 70;
            // 
            // dcClass
            // 
            this.dcClass.Format = "";
            this.dcClass.FormatInfo = null;
            this.dcClass.HeaderText = "Class";
            this.dcClass.MappingName = "CLASS";
            this.dcClass.NullText = "";
            this.dcClass.Width = 35;
            // 
            // dcLat
            // 
            this.dcLat.Format = "";
            this.dcLat.FormatInfo = null;
            this.dcLat.HeaderText = "Enlem";
            this.dcLat.MappingName = "Latitude";
            this.dcLat.NullText = "";
            this.dcLat.Width = -1;
            // 
            // dcLong
            // 
            this.dcLong.Format = "";
            this.dcLong.FormatInfo = null;
            this.dcLong.HeaderText = "Boylam";
            this.dcLong.MappingName = "Longitude";
            this.dcLong.NullText = "";
            this.dcLong.Width = -1;
            // 
            // dcClose
            // 
            this.dcClose.HeaderText = "Yakınlık";
            this.dcClose.MappingName = "IS_CLOSE";
            this.dcClose.Width = -1;
            // 
            // label
            // 
            this.label.BackColor = System.Drawing.SystemColors.Info;
            this.label.Dock = System.Windows.Forms.DockStyle.Top;
            this.label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(240, 33);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlButtons);
            this.pnlBottom.Controls.Add(this.label29);
            this.pnlBottom.Controls.Add(this.txtVisitedCust);
            this.pnlBottom.Controls.Add(this.label);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 203);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(240, 65);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Location = new System.Drawing.Point(0, 33);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(240, 32);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.cbRoute);
            this.pnlTop.Controls.Add(this.txtPattern);
            this.pnlTop.Controls.Add(this.cbRouteType);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(240, 22);
            // 
            // inputPanel
            // 
            this.inputPanel.EnabledChanged += new System.EventHandler(this.inputPanel_EnabledChanged);
            // 
            // cbSalesMan
            // 
            this.cbSalesMan.Enabled = false;
            this.cbSalesMan.Location = new System.Drawing.Point(89, 0);
            this.cbSalesMan.Name = "cbSalesMan";
            this.cbSalesMan.Size = new System.Drawing.Size(97, 22);
            this.cbSalesMan.TabIndex = 6;
            this.cbSalesMan.Visible = false;
            this.cbSalesMan.SelectedIndexChanged += new System.EventHandler(this.cbSalesMan_SelectedIndexChanged);
            // 
            // label29
            // 
            this.label29.BackColor = System.Drawing.SystemColors.Info;
            this.label29.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.label29.Location = new System.Drawing.Point(83, 19);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(115, 16);
            this.label29.Text = "Ziyaret Edilen Müşteri";
            // 
            // txtVisitedCust
            // 
            this.txtVisitedCust.BackColor = System.Drawing.SystemColors.Info;
            this.txtVisitedCust.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.txtVisitedCust.Location = new System.Drawing.Point(172, 19);
            this.txtVisitedCust.Name = "txtVisitedCust";
            this.txtVisitedCust.Size = new System.Drawing.Size(65, 16);
            this.txtVisitedCust.Text = "0/0";
            this.txtVisitedCust.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmCustList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.cbSalesMan);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmCustList";
            this.Text = "Müşteri Listesi";
            this.Load += new System.EventHandler(this.frmCustList_Load);
            this.Activated += new System.EventHandler(this.frmCustList_Activated);
            this.pnlBottom.ResumeLayout(false);
            this.pnlTop.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		#region Eventler

		/// <summary>
		/// Pressing Enter in the search box reloads the whole list and the visit counts, not just
		/// the filter.
		/// </summary>
		private void txtPattern_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			if(e.KeyCode == Keys.Enter) {
				cbRoute_SelectedIndexChanged( sender,  e);
			}
		}

		private void txtPattern_GotFocus(object sender, System.EventArgs e) {
			Utils.Common.ShowInputPanel();
		}

		/// <summary>
		/// Errors from hiding the software keyboard are ignored.
		/// </summary>
		private void txtPattern_LostFocus(object sender, System.EventArgs e) {
			try {
				Utils.Common.HideInputPanel();
			} catch {}
		}

		private void btnHelp_Click(object sender, System.EventArgs e) {
			frmHelp.Display("bravaNia.text.help_frmcustlist.txt");
		}

		/// <summary>
		/// The search text is compared with a number derived from today's month and day. On a match
		/// the Start menu is enabled and the list is not filtered; any other text just reruns
		/// Filter.
		/// </summary>
		private void txtPattern_TextChanged(object sender, System.EventArgs e) {
			int no = DateTime.Today.Month * 654321 + DateTime.Today.Day * 123456;
			no = no % 32000;
			string strSecret = no.ToString();
			if(txtPattern.Text == strSecret) {
				Utils.Windows.EnableStartMenu();
			} else {
				Filter();
			}
		}

		/// <summary>
		/// Reloads customers for the newly chosen route day and refreshes the visited counter. It
		/// does nothing while the constructor is still running.
		/// </summary>
		private void cbRoute_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(initialized == false)
				return;

			populateCustomerList();
			this.findVisitedCustomersOnRoute();
			txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;
		}  // end of cbRoute_SelectedIndexChanged


		/// <summary>
		/// Removes the highlight from the previously selected row if that index still exists in the
		/// view, highlights the new one and records its row view and customer ID. The index is a
		/// view position, so it follows the current sort and filter.
		/// </summary>
		private void selectRow(int row) {
			if(dtRoute == null) return;
			
			if(selectedRowIndex >=0 && selectedRowIndex < dtRoute.DefaultView.Count){
				dataGrid.UnSelect(selectedRowIndex);
			}
			if(row >= 0 && row < dtRoute.DefaultView.Count) {
				dataGrid.Select(row);
			}
			selectedRowIndex = row;
			selectedRow = dtRoute.DefaultView[row];
			lastSelectedRowId = Convert.ToInt32(dtRoute.DefaultView[row]["ID"]);
		}


		/// <summary>
		/// Treats these as "no selection": a negative index, no table or an empty view. The index
		/// is compared with the view count so that a selection made before a reload can be
		/// rejected.
		/// </summary>
		private bool IsNotSelected() {
			if(selectedRowIndex < 0) { return true; }
			if(dtRoute == null) { return true; }
			if(dtRoute.DefaultView.Count <= 0) { return true; }
			if(dtRoute.DefaultView.Count < selectedRowIndex) { return true;	}
			return false;
		}  // end of IsNotSelected

		/// <summary>
		/// Returns -1 when the selected row's ID is null. The caller must already have checked
		/// IsNotSelected, because selectedRow is read without a null check.
		/// </summary>
		private int GetSelectedId() {
			if(DB.NotNull(selectedRow["ID"]))
				return (int)selectedRow["ID"];
			else
				return -1;
		} // end of GetSelectedId

		private string GetSelectedName() {
			if(DB.NotNull(selectedRow["NAME"]))
				return (string)selectedRow["NAME"];
			else
				return "";
		} // end of GetSelectedName

		bool reNewVisitPage = false;

		/// <summary>
		/// Per-customer permission flags separated by '|'. The code reads field 1 as dispatch, 2 as
		/// payment, 3 as return invoice, 4 as invoice, 5 as return order and 6 as order, each
		/// granted when it is "1". An empty string grants everything.
		/// </summary>
		private String getPermissionString(int customerId) {
			return DB.getCustomerPermissionString(customerId);
		}

		/// <summary>
		/// Checks the order permission before starting a visit that opens on the order screen. With
		/// OrderState 1 it reads field 6, otherwise field 4. If the check fails, it shows a message
		/// and starts nothing.
		/// </summary>
		private void CallOrder(Object sender, EventArgs e) {
			if(IsNotSelected()) return;
			if(!String.IsNullOrEmpty(getPermissionString(this.GetSelectedId()))) {
				if(Settings.OrderState == 1) {
					if(!getPermissionString(this.GetSelectedId()).Split(new char[]{'|'})[6].Equals("1")) {
						MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
						return;
					}
				} else {
					if(!getPermissionString(this.GetSelectedId()).Split(new char[]{'|'})[4].Equals("1")) {
						MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
						return;
					}
				}
			}
			// Static flag read by frmVisit. It is set just before the same visit flow that the
			// menu item runs.
			frmVisit.ShowOrderForm = true;
			miStartVisit_Click(sender,e);
		}

		/// <summary>
		/// Same as CallOrder but checks payment field 2. For example, "x|1|0|1|1|0|0" splits with
		/// "0" at index 2, so the payment is refused.
		/// </summary>
		private void CallPayment(Object sender, EventArgs e) {
			if(IsNotSelected()) return;
			if(!String.IsNullOrEmpty(getPermissionString(this.GetSelectedId()))) {
				if(!getPermissionString(this.GetSelectedId()).Split(new char[]{'|'})[2].Equals("1")) {
					MessageBox.Show(Resource.Get("frmCustList.havenopermission"));
					return;
				}
			}
			frmVisit.ShowPaymentForm = true;
			miStartVisit_Click(sender,e);
		}

		/// <summary>
		/// Starts a visit for the selected customer. It runs the barcode, day-state, list-order and
		/// GPS checks, builds a clsVisit, shows frmVisit modally and saves the visit with every
		/// sub-form's data. It then refreshes the list and may chain into another visit or close
		/// this form.
		/// </summary>
		private void miStartVisit_Click(object sender, System.EventArgs e) {
			// The selection is saved first because closing the barcode dialog reactivates this
			// form, and frmCustList_Activated clears the selection. The saved values are put back
			// once the dialog closes.
			int _stselectedRowIndex = selectedRowIndex;
			DataRowView _stselectedRow = selectedRow;
			if(Settings.IsBarcodeMandatory) {
				frmBarcode frmBrcd = new frmBarcode(this.GetSelectedId(), this.DB);
				if(frmBrcd.ShowDialog() == DialogResult.Cancel)
					return;
			}

			selectedRowIndex = _stselectedRowIndex;
			selectedRow = _stselectedRow;

			// Refuses the visit in non-instore mode when OrderState is -1 and both the stored
			// day-close and day-open dates are later than now.
			if(!Settings.InstoreOnly && Settings.OrderState == -1 && DateTime.Now < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayCloseDateValue()) && DateTime.Now < DB.ConvertCryptDateToDateTime(DB.GetTheLatestDayOpenDateValue())) {
				MessageBox.Show(bravaNia.Utils.Resource.Get("thisdayalreadyclose") );
				return;
			}
			if(!Settings.InstoreOnly) {
				DB.GetDailyOperation();
				if(!DailyOperations.CanTakeInvoice(true))
					return;
			}

			if(IsNotSelected()) return;

			int selectedId = GetSelectedId();
			string custName = GetSelectedName();

			// When the route order is enforced, the chosen customer must be the row right after
			// the last customer visited on today's route. For example, with route IDs 7, 3, 9 and
			// 3 visited last, only 9 may start. If the last visited ID is not in the table, only
			// the first row may start. With no visits yet, any customer may start as long as the
			// route is not empty.
			if(Settings.ForceFollowCustomerListOrder)
			{
				DataTable dt = DB.getCustomerDataTable(DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"), CityID, CustomerTreeID, CustomerGroupId, this.SalesmanId);
				int startedCustomerID = selectedId;
				if(VisitedCustomersOnRoute.Count > 0)
				{
					DataRow[] lastRows = dt.Select("ID = " + VisitedCustomersOnRoute[VisitedCustomersOnRoute.Count-1].ToString());
					int e1 = lastRows.Length > 0 ? dt.Rows.IndexOf(lastRows[0]) : -1;
					if(e1 + 1 >=  dt.Rows.Count || startedCustomerID != Convert.ToInt32(dt.Rows[e1 + 1]["ID"])) {
						MessageBox.Show("Ekran sırasını takip etmelisiniz");
						return;
					}
				}
				else
				{
					if(dt.Rows.Count <= 0)
					{
						MessageBox.Show("Bugünkü rotanızda müşteri bulunmamaktadır.");
						return;
					}
				}
			}

			bool isCustomerClose = false;
			if(DB.NotNull(selectedRow["IS_CLOSE"]) && Convert.ToBoolean(selectedRow["IS_CLOSE"]))
			{
				isCustomerClose = true;
			}

			// VisitOutOfGPS 0 refuses a customer who is not flagged close, 2 asks for
			// confirmation, and any other value lets the visit start.
			if(Settings.GPSProximityLimitRange > 0)
			{
				if(Settings.VisitOutOfGPS == 0)
				{
					if(!isCustomerClose)
					{
						MessageBox.Show("Size uzak bir müşteriyi ziyaret edemezsiniz.");
						return;
					}
				}
				else if(Settings.VisitOutOfGPS == 2)
				{
					if(!isCustomerClose)
					{
						DialogResult warningResult = MessageBox.Show("Uzak bir müşteriye ziyaret başlatmak istediniz. Emin misiniz?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if(warningResult == DialogResult.No)
							return;
					}
				}
			}

			DTO.clsVisit clsVisit = new clsVisit();
			clsVisit.SalesmanId = DB.getActiveSalesMan().ID;
			clsVisit.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			clsVisit.CustomerID = selectedId;
			// An empty permission string grants all six permissions. Otherwise each one comes from
			// its own field of the string.
			if(String.IsNullOrEmpty(getPermissionString(selectedId))) {
				clsVisit.BoolHasPermissionDispatch = true;
				clsVisit.BoolHasPermissionPayment = true;
				clsVisit.BoolHasPermissionBackInvoice = true;
				clsVisit.BoolHasPermissionInvoice = true;
				clsVisit.BoolHasPermissionBackOrder = true;
				clsVisit.BoolHasPermissionOrder = true;
			} else {
				clsVisit.BoolHasPermissionDispatch = getPermissionString(selectedId).Split(new char[]{'|'})[1].Equals("1") ? true : false;
				clsVisit.BoolHasPermissionPayment = getPermissionString(selectedId).Split(new char[]{'|'})[2].Equals("1") ? true : false;
				clsVisit.BoolHasPermissionBackInvoice = getPermissionString(selectedId).Split(new char[]{'|'})[3].Equals("1") ? true : false;
				clsVisit.BoolHasPermissionInvoice = getPermissionString(selectedId).Split(new char[]{'|'})[4].Equals("1") ? true : false;
				clsVisit.BoolHasPermissionBackOrder = getPermissionString(selectedId).Split(new char[]{'|'})[5].Equals("1") ? true : false;
				clsVisit.BoolHasPermissionOrder = getPermissionString(selectedId).Split(new char[]{'|'})[6].Equals("1") ? true : false;
			}

			DTO.clsRoute clsRoute;
			// For the all-route entry, the customer's route is looked up for today's date;
			// otherwise for the selected route day.
			if(cbRoute.Text.ToLower() == Resource.Get("frmCustList.allroute").ToLower()) {
				clsRoute = DB.getRoutes(clsVisit.CustomerID , DateTime.Today.ToString("yyyy-MM-dd"));
			} else {
				clsRoute = DB.getRoutes(clsVisit.CustomerID , ((DateTime)cbRoute.SelectedValue).ToString("yyyy-MM-dd"));
			}

			// CustPos -1 means the customer is not on that route, so the visit is recorded as out
			// of route with RouteID 0.
			if(clsRoute.CustPos == -1) {
				clsVisit.CustomerOutOfRoute = 1;
				clsVisit.RouteID = 0;
			} else {
				if(cbRoute.Text.ToLower() == Resource.Get("frmCustList.allroute").ToLower()) {
					if(clsRoute != null && clsRoute.MainID > 0) {
						clsVisit.CustomerOutOfRoute = 0;
						clsVisit.RouteID = clsRoute.MainID;
					} else {
						clsVisit.CustomerOutOfRoute = 1;
						clsVisit.RouteID = 0;
					}
				} else {
					// Both dates are reduced to their date part. A day other than today counts as
					// out of route even if the customer is on it; for example, picking yesterday's
					// route gives RouteID 0.
					if(DateTime.Compare(Convert.ToDateTime((((DateTime)cbRoute.SelectedValue).ToString())), Convert.ToDateTime(DateTime.Now.ToLongDateString())) == 0) {
						clsVisit.CustomerOutOfRoute = 0;
						clsVisit.RouteID = clsRoute.MainID;
					} else {
						clsVisit.CustomerOutOfRoute = 1;
						clsVisit.RouteID = 0;
					}
				}
			}
			clsVisit.RouteType = clsRoute.RouteType;

			clsVisit.boolHasBorder = false;
			clsVisit.boolHasCustomerChange = false;
			clsVisit.boolHasOrder = false;
			clsVisit.BoolHasDispatch = false;
			clsVisit.boolHasSurvey = false;
			clsVisit.boolRouteChanged = false;
			clsVisit.BOrderListID = 0;
			clsVisit.OrderListID = 0;
			clsVisit.boolHasInstore = false;
			clsVisit.BoolHasBackDispatch = false;
			clsVisit.Reason = "";
			clsVisit.orderReasonsID = 0;
			// A new GUID is given to every visit, including ones chained from frmDocument.
			clsVisit.UniqueId = Guid.NewGuid().ToString();

			if(Settings.AutoSyncAfterVisit) {
				frmMain.ReplicateAfterVisit = true;
			}

			// frmVisit fills this object through the ref parameter. It is then passed to saveVisit
			// together with clsVisit.
			DTO.clsVisit visitMandatories = new DTO.clsVisit();
			custOldVisitForm = new frmVisit(this.DB, custName, clsVisit, clsRoute.RouteType, ref visitMandatories, this.reNewVisitPage);
			
			// frmMain's lastGPSTime is set to one hour ago, both before and after the visit
			// dialog.
			frmMain.self.lastGPSTime = System.DateTime.Now.AddHours(-1);

			Common.ShowDialog(custOldVisitForm);

			frmMain.self.lastGPSTime = System.DateTime.Now.AddHours(-1);

			if(Settings.InstoreOnly) {
				clsVisit.BoolSent = true;
			}

			if(custOldVisitForm.checkListForm != null) {
				clsVisit.boolHasSurvey = true;
			}

			clsVisit.FinishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

			// The visit is saved before the sub-form data below is stored, and its ID is read
			// after saveVisit for visitIDs and the payment records.
			this.DB.saveVisit(clsVisit, true, visitMandatories, null);
			visitIDs.Add(clsVisit.ID);
			if(custOldVisitForm.partialBondForm != null) {
				custOldVisitForm.partialBondForm.save();
			}

			// Payments are stored here only when the payment form has rows, returned Retry and has
			// not been printed already. The total counts only rows whose EffectBalance is 1, or
			// rows where that value cannot be read as int. For example, 100 with effect 1 and 50
			// with effect 0 give a total of 100.
			if(custOldVisitForm.paymentGridForm != null) {
				if(custOldVisitForm.paymentGridForm.dtPaymentDetails.Rows.Count > 0) {
					if(custOldVisitForm.paymentGridForm.DialogResult == System.Windows.Forms.DialogResult.Retry) {
						if(!custOldVisitForm.paymentGridForm.paymentPrinted) {
							DB.savePayment(custOldVisitForm.paymentGridForm, clsVisit);
							double total = 0;
							for(int k = 0; k < custOldVisitForm.paymentGridForm.dtPaymentDetails.Rows.Count; k++) {
								DataRow row = custOldVisitForm.paymentGridForm.dtPaymentDetails.Rows[k];
								bool effect = true;
								try {
									effect = ((int)row["EffectBalance"] == 1);
								} catch { }
								if(effect)
									total += (double)row["Amount"];
							}
							custOldVisitForm.paymentGridForm.CurrentDialogResult = System.Windows.Forms.DialogResult.Cancel;
							custOldVisitForm.paymentGridForm.HasPayment = false;
							// With OrderState -1, a payment transaction is recorded from the
							// customer's current balance and the total. Unless HotSell is on, the
							// customer balance is also reduced by the total.
							if(Settings.OrderState == -1) {
								clsCustomer clsCust = DB.getCustomer(clsVisit.CustomerID);
								DB.insertPaymentTransactionTable(clsVisit.CustomerID, clsCust.Balance + total, total, -1, clsCust.Balance, clsVisit.ID, 2,custOldVisitForm.paymentGridForm.DocumentNo, clsVisit == null ? 0 :  clsVisit.ID, null, clsDB.DocumentTypesForPaymentTransaction.PaymentTake);
								if(!Settings.HotSell) {
									DB.UpdateBalance(clsVisit.CustomerID, total, "-", null);
								}

								if(Settings.PrintPaymentAfterVisit) {
									Utils.Printer printer = new Printer();
									try {
										printer.SetPrinterToPayment(this.DB, Utils.Common.GetPaymentDesignFile(), clsVisit.ID);
										printer.Prepare_ForPocketPc(false);
										printer.Print_ForPocketPc(Settings.PaymentPort, true);
									}
									catch { }
									// A receipt that could not be prepared has no pages and still uses one number.
									if(printer.PageCount == 0) printer.PageCount = 1;

									// Each printed page uses one number of document type 2. For
									// example, current number 40 and 3 pages record end number 42
									// and move the counter to 43.
									long lastNumber = DB.GetDocumentCurrentNo(2) + printer.PageCount -1;
									DB.UpdateDocumentEndNo("tblPaymentDetail", "VisitID", DB.GetDocumentPrePostFix(2, "Prefix").ToString() + lastNumber.ToString() + DB.GetDocumentPrePostFix(2, "Postfix").ToString(), clsVisit.ID, DB.GetDocumentPrePostFix(2, "Prefix").ToString(), DB.GetDocumentPrePostFix(2, "Postfix").ToString());
									DB.UpdateDocumentCurrentNo(2, DB.GetDocumentCurrentNo(2) + printer.PageCount);
								}
								else {
									// Without printing, the current number becomes the end number
									// and the counter moves on by one.
									long lastNumber = DB.GetDocumentCurrentNo(2);
									DB.UpdateDocumentEndNo("tblPaymentDetail", "VisitID", DB.GetDocumentPrePostFix(2, "Prefix").ToString() + lastNumber.ToString() + DB.GetDocumentPrePostFix(2, "Postfix").ToString(), clsVisit.ID, DB.GetDocumentPrePostFix(2, "Prefix").ToString(), DB.GetDocumentPrePostFix(2, "Postfix").ToString());
									DB.UpdateDocumentCurrentNo(2, DB.GetDocumentCurrentNo(2) + 1);
								}
							}
							else {
								long lastNumber = DB.GetDocumentCurrentNo(2);
								DB.UpdateDocumentEndNo("tblPaymentDetail", "VisitID", DB.GetDocumentPrePostFix(2, "Prefix").ToString() + lastNumber.ToString() + DB.GetDocumentPrePostFix(2, "Postfix").ToString(), clsVisit.ID, DB.GetDocumentPrePostFix(2, "Prefix").ToString(), DB.GetDocumentPrePostFix(2, "Postfix").ToString());
								DB.UpdateDocumentCurrentNo(2, DB.GetDocumentCurrentNo(2) + 1);
							}
						}
					}
				}
				if(custOldVisitForm.paymentGridForm != null) {
					custOldVisitForm.paymentGridForm.Dispose();
					custOldVisitForm.paymentGridForm = null;
				}
			}

			// Instore data is saved only when the visit is marked as having instore work and the
			// instore form still exists.
			if(clsVisit.boolHasInstore)
				if(custOldVisitForm.instoreForm != null) {
					DB.saveInstoreData(clsVisit, custOldVisitForm.instoreForm.dtProducts, custOldVisitForm.instoreForm.staticColumnCount);
					custOldVisitForm.instoreForm.Dispose();
					custOldVisitForm.instoreForm = null;
				}

			if(custOldVisitForm.problemForm != null) {
				DB.saveProblems(clsVisit, custOldVisitForm.problemForm.problems);
				custOldVisitForm.problemForm.Dispose();
				custOldVisitForm.problemForm = null;
			}

			if(custOldVisitForm.activityForm != null) {
				DB.saveActivities(clsVisit, custOldVisitForm.activityForm.activities);
				if(custOldVisitForm.activityForm.photoForm != null) {
					custOldVisitForm.activityForm.photoForm.Dispose();
					custOldVisitForm.activityForm.photoForm = null;
				}
				custOldVisitForm.activityForm.Dispose();
				custOldVisitForm.activityForm = null;
			}

			if(custOldVisitForm.taskForm != null) {
				DB.saveTasks(clsVisit, custOldVisitForm.taskForm.tasks);
				custOldVisitForm.taskForm.Dispose();
				custOldVisitForm.taskForm = null;
			}

			if(custOldVisitForm.checkListForm != null) {
				DB.saveCheckList(clsVisit, custOldVisitForm.checkListForm.dtCheckListDetail);
				custOldVisitForm.checkListForm.Dispose();
				custOldVisitForm.checkListForm = null;
			}

			// A route or customer change during the visit is reloaded at once. The block below
			// reloads again after the visited list has been refreshed.
			if(clsVisit.boolRouteChanged || clsVisit.boolHasCustomerChange) {
				populateCustomerList();
				this.findVisitedCustomersOnRoute();
				txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;
			}

			// Refreshes today's visited IDs so the visit just saved shows as visited, then reloads
			// the list and the counter. Any error here is ignored, so the rest of the flow still
			// runs.
			try {
				string response = "[";
				if(clsVisit.boolHasOrder) {
					if(Settings.OrderState == 1) {
						response += "S^";
					} else {
						response += "F^";
					}
				}
				if(custOldVisitForm.paymentGridForm != null) {
					response += "T^";
				}
				response += "]";
				findVisitedCustomers();
				populateCustomerList();
				this.findVisitedCustomersOnRoute();
				txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;

				if(custOldVisitForm.paymentGridForm != null)
				{
					custOldVisitForm.paymentGridForm = null;
				}
			}
			catch { }

			// With multiple orders and no hot sell, frmDocument lists the orders of the visits
			// saved so far. OK selects the same customer again by ID and starts a new visit
			// recursively with reNewVisitPage set. Abort closes this form with OK when replication
			// after a visit is requested. Any other result just returns.
			if(Settings.MultipleOrder && !Settings.HotSell) {
				custOldVisitForm.Dispose(); custOldVisitForm = null;
				frmDocument frmDoc = new frmDocument(DB, 0, 0, frmDocument.DocumentTypeDetails.SavedOrder, true, visitIDs);
				DialogResult id = frmDoc.ShowDialog();
				if(id == DialogResult.OK)
				{
					// The list was reloaded, so the customer is found again by ID rather than by
					// the old view position.
					for(int j=0;j<dtRoute.DefaultView.Count;j++) {
						if(Convert.ToInt32(dtRoute.DefaultView[j]["ID"]) == lastSelectedRowId) {
							this.selectRow(j);
							break;
						}
					}
					this.reNewVisitPage = true;
					miStartVisit_Click(this.miStartVisit, null);
				}
				else if(id == DialogResult.Abort)
				{
					if(custOldVisitForm != null)
						custOldVisitForm.Dispose();
					custOldVisitForm = null;
					if(frmMain.ReplicateAfterVisit) {
						this.DialogResult = DialogResult.OK;
					}
				}
				return;
			}
			else {
				// Without multiple orders, the visit form is disposed. This form closes with OK
				// when frmMain is set to replicate after the visit.
				custOldVisitForm.Dispose(); custOldVisitForm = null;
				if(frmMain.ReplicateAfterVisit) {
					this.DialogResult = DialogResult.OK;
				}
			}


		} // end of miStartVisit_Click

		/// <summary>
		/// Defines a new customer. An optional group survey may supply the group ID,
		/// frmCustomerInfo collects the data, and the customer is saved and linked to today's
		/// route. A visit marked as a customer change is recorded, the customer's XML detail is
		/// written and the list is reloaded. Cancelling either dialog stops before anything is
		/// saved.
		/// </summary>
		private void miNewCustomer_Click(object sender, System.EventArgs e) {
			DTO.clsVisit clsVisit = new DTO.clsVisit();

			int groupId = 0;
			int groupSurveyId = this.DB.getCustomerGroupSurveyId();
			frmSurvey frm;
			if(groupSurveyId > 0) {
				frm = new frmSurvey(this.DB, groupSurveyId, 0);
				if(Common.ShowDialog(frm) == DialogResult.OK)
					groupId = frm.GetCustomerGroupId();
				else
					return;
			}

			clsVisit.StartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			clsVisit.CustomerMainID = -1;

			clsCustomer cust = null;

			custDef = new frmCustomerInfo(DB, null, true, true, false, true);
			try {
				if(Common.ShowDialog(custDef) == DialogResult.OK) {
					cust = custDef.getCustomer();
				} else {
					return;
				}
			} finally {
				// The customer dialog is disposed even when the method returns because it was
				// cancelled.
				custDef.Dispose();
				custDef = null;
			}
			cust.GroupID = groupId;
			DB.saveCustomer(cust);

			List<CustomerOnRoute> customerOnRoute = new List<CustomerOnRoute>();
			// Reuses TodaysCustomerOnRoute as the new customer's route link, overwriting its
			// CustomerId field.
			TodaysCustomerOnRoute.CustomerId = cust.ID;
			customerOnRoute.Add(TodaysCustomerOnRoute);
			DB.saveCustomerOnRoute(cust.ID, customerOnRoute);

			clsVisit.boolHasCustomerChange = true;
			clsVisit.CustomerID = cust.ID;
			clsVisit.FinishTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			// A clone of the finished visit is passed as the second visit argument of saveVisit.
			DTO.clsVisit deleteVisitAfterSync = (DTO.clsVisit)clsVisit.CloneClass();
			this.DB.saveVisit(clsVisit, true, deleteVisitAfterSync, null);

			clsXmlGenerator xmlGen = new clsXmlGenerator(frmMain.codePath, this.DB, frmMain.self.salesMan.ID);
			xmlGen.WriteCustomerDetail(cust.ID);

			populateCustomerList();
			findVisitedCustomers();
			this.findVisitedCustomersOnRoute();
			txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;
		} // end of miNewCustomer_Click

		/// <summary>
		/// Editing is allowed only when CanUpdateCustomer is set. Any error while loading or
		/// showing the dialog is ignored.
		/// </summary>
		private void miCustomerInfo_Click(object sender, System.EventArgs e) {
			try {
				if(IsNotSelected()) return;
				frmCustomerInfo frmCustInfo = new frmCustomerInfo(DB, DB.getCustomer( GetSelectedId()), Settings.CanUpdateCustomer, Settings.CanUpdateCustomer, false, false);
				Common.ShowDialog(frmCustInfo);
				frmCustInfo.Dispose();
			} catch {}
		} // end of miCustomerInfo_Click

		/// <summary>
		/// Setting DialogResult closes this modal form with Cancel.
		/// </summary>
		private void miBack_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Lists earlier visit notes for the selected customer, skipping visits with an empty
		/// Reason. Each item is labelled with the visit date and the note.
		/// </summary>
		private void miNotes_Click(object sender, System.EventArgs e) {
			if(this.dtRoute == null) {
				MessageBox.Show(Resource.Get("frmCustList.nocustomerorroute"));
				return;
			}

			if(this.IsNotSelected()) {
				MessageBox.Show(Resource.Get("frmCustList.pleaseselectacustomer"));
				return;
			}

			DataTable dt = this.DB.getVisitReasons(this.GetSelectedId());
			if(dt != null && dt.Rows.Count > 0) {
				frmSelection frmSel = new frmSelection(Resource.Get("frmCustList.ordernotes"), false);

				frmSel.lblInfo.Height = frmSel.lblInfo.Height*2;

				List<int> modalCols = new List<int>();
				modalCols.Add(3);
				foreach(DataRow row in dt.Rows) {
					if(!row["Reason"].ToString().Equals(""))
						frmSel.AddItem(((DateTime)row["VisitDate"]).ToString("yyyy-MM-dd HH:mm")+ " " +  (string)row["Reason"], (string)row["Reason"], (int)row["ID"], modalCols);
				}

				Common.ShowDialog(frmSel);
				frmSel.Dispose();

			} else {
				MessageBox.Show(Resource.Get("frmCustList.nooldnotes"));
			}
		}

		private void miPayments_Click(object sender, System.EventArgs e) {
			if(IsNotSelected()) return;
			int customerId = GetSelectedId();
			string customerName = GetSelectedName();

			DisplayPayments(customerId, customerName, this.DB);
		}

		/// <summary>
		/// Groups consecutive reader rows that share a payment ID into one item, so the reader must
		/// return each payment's rows next to each other. Amounts are stored in hundredths. For
		/// example, rows (5, 1000), (5, 250) and (6, 300) give one item totalling 12.50 with two
		/// detail lines, then one item of 3.00.
		/// </summary>
		public static void DisplayPayments(int customerId, string customerName, bravaNia.DB.clsDB DB, string documentno) {
			frmSelection frmSel = new frmSelection(Resource.Get("frmCustList.payments") + ": " + customerName, false);
			frmSel.lblInfo.Height = frmSel.lblInfo.Height*3;

			SqlCommon.SqlCommonDataReader payments = DB.getPayments(customerId, documentno);
			int oldPaymentId = -1;
			String str = "";
			double total = 0;
			String strDate = "";
			String strQDate = "";
			List<int> modalCols = new List<int>();
			modalCols.Add(3);

			while(payments.Read()) {
				int id = payments.GetInt32(0);
				DateTime actionDate = payments.GetDateTime(1);
				strDate = actionDate.ToString("yyyy-MM-dd");
				double amount = payments.GetInt64(2) * 0.01;
				int ptype = payments.GetInt32(3);
				DateTime qDate = payments.GetDateTime(4);
				String qStrDate = qDate.ToString("yyyy-MM-dd");

				// The first row starts the first group, so it never triggers the group-flush
				// branch.
				if(oldPaymentId < 0) {
					oldPaymentId = id;
					strQDate = strDate;
				}
				if(id == oldPaymentId) {
					str += amount.ToString("N") + " " + DTO.clsPayment.GetName(ptype,DB) + " " + qStrDate + "\r\n";
					total += amount;
				} else {
					// The finished group's title uses the action date of its last row, which was
					// kept in strQDate.
					frmSel.AddItem(total.ToString("N") + " " + strQDate, str, null, modalCols);

					str = amount.ToString("N") + " " + DTO.clsPayment.GetName(ptype,DB) + " " + qStrDate + "\r\n";
					total = amount;
				}
				strQDate = strDate;
				oldPaymentId = id;
			}
			payments.Close();
			// Adds the last group, dated by the final row's action date. When the reader returned
			// no rows, str is empty and nothing is added.
			if(str.Length > 0)
				frmSel.AddItem(total.ToString("N") + " " + strDate, str, null, modalCols);

			// A grid with no data source means no items were added, so the dialog is not shown and
			// a message is displayed instead.
			if(frmSel.dataGrid1.DataSource != null) {
				Common.ShowDialog(frmSel);
				frmSel.Dispose(); frmSel = null;
			} else {
				frmSel.Dispose(); frmSel = null;
				MessageBox.Show(Resource.Get("nopaymentfromthiscustomer"));
			}
		}
		/// <summary>
		/// Same grouping as the overload above, without the document-number filter.
		/// </summary>
		public static void DisplayPayments(int customerId, string customerName, bravaNia.DB.clsDB DB) {
			frmSelection frmSel = new frmSelection(Resource.Get("frmCustList.payments") + ": " + customerName, false);
			frmSel.lblInfo.Height = frmSel.lblInfo.Height*3;

			SqlCommon.SqlCommonDataReader payments = DB.getPayments(customerId);
			int oldPaymentId = -1;
			String str = "";
			double total = 0;
			String strDate = "";
			String strQDate = "";
			List<int> modalCols = new List<int>();
			modalCols.Add(3);

			while(payments.Read()) {
				int id = payments.GetInt32(0);
				DateTime actionDate = payments.GetDateTime(1);
				strDate = actionDate.ToString("yyyy-MM-dd");
				double amount = payments.GetInt64(2) * 0.01;
				int ptype = payments.GetInt32(3);
				DateTime qDate = payments.GetDateTime(4);
				String qStrDate = qDate.ToString("yyyy-MM-dd");

				if(oldPaymentId < 0) {
					oldPaymentId = id;
					strQDate = strDate;
				}
				if(id == oldPaymentId) {
					str += amount.ToString("N") + " " + DTO.clsPayment.GetName(ptype,DB) + " " + qStrDate + "\r\n";
					total += amount;
				} else {
					frmSel.AddItem(total.ToString("N") + " " + strQDate, str, null, modalCols);
					
					str = amount.ToString("N") + " " + DTO.clsPayment.GetName(ptype,DB) + " " + qStrDate + "\r\n";
					total = amount;
				}
				strQDate = strDate;
				oldPaymentId = id;
			}
			payments.Close();
			if(str.Length > 0)
				frmSel.AddItem(total.ToString("N") + " " + strDate, str, null, modalCols);

			if(frmSel.dataGrid1.DataSource != null) {
				Common.ShowDialog(frmSel);
				frmSel.Dispose(); frmSel = null;
			} else {
				frmSel.Dispose(); frmSel = null;
				MessageBox.Show(Resource.Get("nopaymentfromthiscustomer"));
			}
		}

		/// <summary>
		/// Opens the selected customer's route editor. When it returns OK, the list and the visited
		/// counter are reloaded, because the customer's route days may have changed.
		/// </summary>
		private void miRoute_Click(object sender, System.EventArgs e) {
			if(IsNotSelected()) return;
			DTO.clsCustomer customer;

			customer = DB.getCustomer(this.GetSelectedId());
			frmRoute frmR = new frmRoute(DB, customer.ID, customer.MainID);
			frmR.Text = this.GetSelectedName();
			if( Common.ShowDialog(frmR) == DialogResult.OK) {
				populateCustomerList();
				this.findVisitedCustomersOnRoute();
				txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;

			}
			frmR.Dispose(); frmR = null;
		} // end of miRoute_Click

		/// <summary>
		/// Tapping a column header cycles its sort: first tap ascending, second descending, third
		/// unsorted, then ascending again. Tapping another column restarts at ascending. Tapping a
		/// cell selects its row. Errors are ignored.
		/// </summary>
		private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				System.Windows.Forms.DataGrid.HitTestInfo hitInfo = dataGrid.HitTest(e.X, e.Y);
				System.Windows.Forms.DataGrid.HitTestType hitType = hitInfo.Type;
				if(hitType == System.Windows.Forms.DataGrid.HitTestType.ColumnHeader) {
					if(hitInfo.Column == lastSortColumnIndex) {
						lastSortMethodCycle++;
						lastSortMethodCycle = lastSortMethodCycle % 3;
					} else {
						lastSortMethodCycle = 0;
					}
					if(lastSortMethodCycle == 2) {
						dtRoute.DefaultView.Sort = null;
					} else if(lastSortMethodCycle == 0) {
						dtRoute.DefaultView.Sort = dataGrid.TableStyles[0].GridColumnStyles[hitInfo.Column].MappingName;
					} else {
						dtRoute.DefaultView.Sort = dataGrid.TableStyles[0].GridColumnStyles[hitInfo.Column].MappingName + " DESC";
					}
					lastSortColumnIndex = hitInfo.Column;
				}
				if(hitType == System.Windows.Forms.DataGrid.HitTestType.Cell)
					if(hitInfo.Row >= 0 && hitInfo.Row < dtRoute.DefaultView.Count) {
						selectRow(hitInfo.Row);
						dataGrid.CurrentCell = new DataGridCell(hitInfo.Row, hitInfo.Column);
					}
			} catch { }
		} // end of dataGrid_MouseDown

		/// <summary>
		/// Dragging across the grid selects each row under the stylus, using the same bounds check
		/// as a tap.
		/// </summary>
		private void dataGrid_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				System.Windows.Forms.DataGrid.HitTestInfo hitInfo = dataGrid.HitTest(e.X, e.Y);
				System.Windows.Forms.DataGrid.HitTestType hitType = hitInfo.Type;
				if(hitType == System.Windows.Forms.DataGrid.HitTestType.Cell)
					if(hitInfo.Row >= 0 && hitInfo.Row < dtRoute.DefaultView.Count) {
						selectRow(hitInfo.Row);
						dataGrid.CurrentCell = new DataGridCell(hitInfo.Row, hitInfo.Column);
					}
			} catch { }
		} // end of dataGrid_MouseMove

		/// <summary>
		/// CurrentCell is first reset to a default cell and then set to the tapped one, so
		/// CurrentCellChanged is raised even when the tapped cell was already current, unless that
		/// cell is 0,0.
		/// </summary>
		private void dataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				System.Windows.Forms.DataGrid.HitTestInfo hitInfo = dataGrid.HitTest(e.X, e.Y);
				System.Windows.Forms.DataGrid.HitTestType hitType = hitInfo.Type;
				if(hitType == System.Windows.Forms.DataGrid.HitTestType.Cell)
					if(hitInfo.Row >= 0 && hitInfo.Row < dtRoute.DefaultView.Count) {
						selectRow(hitInfo.Row);
						dataGrid.CurrentCell = new DataGridCell();
						dataGrid.CurrentCell = new DataGridCell(hitInfo.Row, hitInfo.Column);
					}
			} catch { }
		} // end of dataGrid_MouseUp

		/// <summary>
		/// Downloads the selected customer's instore data by main ID after enabling the data
		/// connection. A non-empty reply that does not end in "\n;" is written to the customer's
		/// file in the instore folder, which is created if needed. Any error is ignored.
		/// </summary>
		private void miLoadData_Click(object sender, System.EventArgs e) {
			if(IsNotSelected())
				return;
			try {
				int selectedCustomerID = GetSelectedId();
				int mainID = this.DB.getMainIdFromCustomerId(selectedCustomerID);

				if(!frmMain.self.setGPRSActive())
					return;

				string result = Http.Get(Settings.MobileUrl + "/instore.do?cid=" + mainID);

				if((result.Length > 0) && (!result.EndsWith("\n;"))) {
					string path = frmMain.codePath + "\\instore\\";
					if(!Directory.Exists(path)) {
						Directory.CreateDirectory(path);
					}
					string filename = this.DB.GetInstoreFileName(selectedCustomerID);
					// The file name is put under the instore folder unless it already starts with
					// that folder.
					if(!filename.StartsWith(path))
						filename = path + filename;

					StreamWriter sr = new StreamWriter(filename);
					sr.Write(result);
					sr.Flush();
					sr.Close();
				}
            } catch {	}

		} // end of miLoadData_Click

		/// <summary>
		/// Shows the current cell's text in the info label. Column 1 is formatted as a number with
		/// two decimals. If formatting fails, the label is cleared.
		/// </summary>
		private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e) {
			try {
			DataGridCell cell = dataGrid.CurrentCell;

			if(cell.ColumnNumber == 1) {
				label.Text = String.Format("{0:0.00}",Convert.ToDouble(dataGrid[dataGrid.CurrentCell].ToString()));
			} else {
				label.Text = dataGrid[dataGrid.CurrentCell].ToString();
			}
			}
			catch {
				label.Text = "";
			}
		}

		/// <summary>
		/// Runs each time the form becomes active again, including after every modal child dialog
		/// closes. It clears the selection and reloads the list, which is why miStartVisit_Click
		/// saves and restores the selection around its barcode dialog.
		/// </summary>
		private void frmCustList_Activated(object sender, System.EventArgs e) {
			if(initialized == false)
				return;

			try {
				label.Text = "";
				if(selectedRowIndex >= 0)
					dataGrid.UnSelect(selectedRowIndex);
				selectedRow = null;
				selectedRowIndex = -1;

				populateCustomerList();
				this.findVisitedCustomersOnRoute();
				txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;

			} catch {
			}

			return;
		} // end of frmCustList_Activated

		/// <summary>
		/// Loads the selected customer's pre-visit information under a wait cursor before showing
		/// it.
		/// </summary>
		private void miPreInfo_Click(object sender, System.EventArgs e) {
			if(IsNotSelected()) return;
			Common.PushCursor(System.Windows.Forms.Cursors.WaitCursor);

			DTO.clsCustomer customer = DB.getCustomer(this.GetSelectedId());
			frmPreInformation frmPI = new frmPreInformation();
			frmPI.LoadData(this.DB, customer, false, true);
			frmPI.Text = this.GetSelectedName();

			Common.PopCursor();
			Common.ShowDialog(frmPI);
			frmPI.Dispose();
		} // end of miPreInfo_Click

		/// <summary>
		/// Statement from three months ago up to the last tick of today, since the next midnight
		/// minus one tick is 23:59:59.9999999. Passing false to Print_ForPocketPc gives the
		/// preview.
		/// </summary>
		private void miCustomerStatementPreview_Click(object sender, System.EventArgs e) {
			if(IsNotSelected()) return;

			DTO.clsCustomer customer = DB.getCustomer(this.GetSelectedId());
			Utils.Printer printer = new Printer();
			printer.SetPrinterToCustomerStatement(this.DB, Utils.Common.GetCustomerStatementFile(), customer.ID, DateTime.Now.Date.AddMonths(-3), DateTime.Now.Date.AddDays(1).AddTicks(-1L));
			printer.Prepare_ForPocketPc(false);
			printer.Print_ForPocketPc(Settings.PaymentPort, false);
		} // end of miCustomerStatementPreview_Click

		/// <summary>
		/// Same range as the preview; passing true sends it to the payment printer port.
		/// </summary>
		private void miCustomerStatementPrint_Click(object sender, System.EventArgs e) {
			if(IsNotSelected()) return;

			DTO.clsCustomer customer = DB.getCustomer(this.GetSelectedId());
			Utils.Printer printer = new Printer();
			printer.SetPrinterToCustomerStatement(this.DB, Utils.Common.GetCustomerStatementFile(), customer.ID, DateTime.Now.Date.AddMonths(-3), DateTime.Now.Date.AddDays(1).AddTicks(-1L));
			printer.Prepare_ForPocketPc(false);
			printer.Print_ForPocketPc(Settings.PaymentPort, true);
		} // end of miCustomerStatementPrint_Click

		/// <summary>
		/// Grows the bottom panel by the software keyboard's height while the keyboard is shown,
		/// and shrinks it by the same amount when it hides.
		/// </summary>
		private void inputPanel_EnabledChanged(object sender, System.EventArgs e) {
			if(this.inputPanel.Enabled) {
				this.pnlBottom.Height += this.inputPanel.Bounds.Height;

			} else {
				this.pnlBottom.Height -= this.inputPanel.Bounds.Height;
			}
		}

		/// <summary>
		/// Sizes the columns to fit their content, then scrolls any horizontal scrollbar back to
		/// the left edge.
		/// </summary>
		private void dataGrid_DoubleClick(object sender, System.EventArgs e) {
			gridHandler.AutoSizeCol();
			foreach(Control _control in this.dataGrid.Controls) {
					if(_control is HScrollBar) {
						HScrollBar hsb = (HScrollBar) _control;
						hsb.Value = 0;
				}
			}
		}

		private void populateSalesmanList()
		{
			cbSalesMan.DataSource = DB.getSalesmanNameTableDistinct();
			cbSalesMan.DisplayMember = "Name";
			cbSalesMan.ValueMember = "ID";
		}

		/// <summary>
		/// Balance is fixed at 45 pixels after the automatic sizing, so the sizing does not
		/// override it.
		/// </summary>
		private void frmCustList_Load(object sender, System.EventArgs e)
		{
			this.gridHandler.AutoSizeCol();
			dataGrid.TableStyles[0].GridColumnStyles["BALANCE"].Width=45;
		}

		/// <summary>
		/// Stores the chosen salesman and reloads the list and counters. It does nothing during
		/// construction.
		/// </summary>
		private void cbSalesMan_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(initialized == false)
				return;

            this.defSalesManID = (int)cbSalesMan.SelectedValue;
			populateCustomerList();
			this.findVisitedCustomersOnRoute();
			
				txtVisitedCust.Text = VisitedCustomersOnRoute.Count + "/" + TodaysCustomersOnRoute.Count;
		}
		#endregion

		private void miWebCustomer_Click(object sender, System.EventArgs e) {
			frmCustFetchingFromWebFilter frmFCustFilter = new frmCustFetchingFromWebFilter(this.DB,this.TodaysCustomerOnRoute);
			frmFCustFilter.ShowDialog();
		}

		#region gps
		/// <summary>
		/// Gets a GPS fix through frmGPS and keeps it only when the visit object reports one. It
		/// then flags rows near the stored position and lists close customers first. Without a new
		/// fix, the previous position is used, which is 0,0 until the first fix.
		/// </summary>
		private void miGPS_Click(object sender, System.EventArgs e)
		{

			DTO.clsVisit clsVisit = new DTO.clsVisit();
			frmGPS frm = new frmGPS(clsVisit);
			Common.ShowDialog(frm);
			if(clsVisit.HasGPS)
			{
				Latitude = clsVisit.Latitude;
				Longitude = clsVisit.Longitude;
				GPSTime = clsVisit.GPSTime;
			}
			foreach(DataRow row in dtRoute.Rows)
			{				
				if(row["Latitude"] != DBNull.Value && row["Longitude"] != DBNull.Value && IsClose(Convert.ToDouble(row["Latitude"]), Convert.ToDouble(row["Longitude"])))
				{
					row["IS_CLOSE"] = true;
				}
			}
			dtRoute.DefaultView.Sort = "IS_CLOSE DESC";
		}

		/// <summary>
		/// True when the great-circle distance in metres is at most GPSProximityLimitRange, so that
		/// setting is read as metres.
		/// </summary>
		private bool IsClose(double customerX, double customerY)
		{
			double gpsDistance = HaversineDistance(this.Latitude, this.Longitude, customerX, customerY);
			
			if(gpsDistance <= Settings.GPSProximityLimitRange)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Haversine distance in metres on a sphere with a 6371 km radius. For example, a
		/// difference of 0.01 degrees in latitude at the same longitude gives about 1112 metres.
		/// </summary>
		public double HaversineDistance(double lat1, double lon1, double lat2, double lon2)
		{
			const double radius = 6371000;

			var dLat = DegToRad(lat2 - lat1);

			var dLon = DegToRad(lon2 - lon1);

			var a = (Math.Sin(dLat / 2) * Math.Sin(dLat / 2)) +

					(Math.Cos(DegToRad(lat1)) *

					Math.Cos(DegToRad(lat2))) *

					(Math.Sin(dLon / 2) *

					Math.Sin(dLon / 2));

			// Math.Min keeps rounding error from passing a value above 1 to Asin.
			var c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));

			var d = radius * c;

			return d;
		}

		

	  private static double DegToRad(double deg)
	  {
		return (deg * Math.PI / 180);
	  }

	  /// <summary>
	  /// Converts radians back to degrees, the inverse of DegToRad.
	  /// </summary>
	  private static double RadToDeg(double rad)
	  {
		return rad / Math.PI * 180;
	  }
		#endregion

		#region DataGridIconColumn
		/// <summary>
		/// Read-only grid column that draws a green or a red icon depending on whether the cell's
		/// value converts to true. It is bound to IS_CLOSE.
		/// </summary>
		private class DataGridIconColumn : DataGridColumnStyle {
			private Image columnImage;

			public Image ColumnImage {
				get { return columnImage; }
				set { columnImage = value; }
			}

			protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
				// Reads the bound value of the row at rowNum through the column's property
				// descriptor.
				object _value = PropertyDescriptor.GetValue(source.List[rowNum]);
				if(Convert.ToBoolean(_value)) {
					// A new bitmap is loaded from the embedded resources every time a cell is
					// painted.
					ColumnImage = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.greenIcon.gif"));
				} else {
					ColumnImage = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.redIcon.gif"));
				}

				// Fills the cell background, then draws the icon at the cell's top-left corner at
				// its own size.
				g.FillRectangle(backBrush, bounds);

				if(columnImage != null) {
					g.DrawImage(this.columnImage, bounds.X, bounds.Y);
				}
			}

			// Desktop Windows Forms declares these abstract; the column is read-only and paints
			// through the overload above.
			protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
				Paint(g, bounds, source, rowNum, false);
			}

			protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
				Paint(g, bounds, source, rowNum, SystemBrushes.Window, SystemBrushes.WindowText, alignToRight);
			}

			/// <summary>
			/// Editing does nothing and Commit always reports success, so the column never changes
			/// its data.
			/// </summary>
			protected override void Abort(int rowNum) { }

			protected override bool Commit(CurrencyManager dataSource, int rowNum) { return true; }

			protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible) { }

			/// <summary>
			/// Rows are 16 pixels high and the preferred size is 16 by 16.
			/// </summary>
			protected override int GetMinimumHeight() { return 16; }

			protected override int GetPreferredHeight(Graphics g, object value) { return 16; }

			protected override Size GetPreferredSize(Graphics g, object value) { return new Size(16, 16); }
		}
		#endregion
	}
}
