/*
 * Shows a customer list for reports that can be searched, sorted and filtered. At construction an
 * optional categorization dialog can narrow it by city, customer tree, group and salesman. The
 * constructor fills the route-day combo, loads the IDs of customers visited today, and then
 * populateCustomerList queries customers, adds derived columns and binds them to the grid. Filter
 * applies the search text and route-type conditions to the table's DefaultView. The initialized
 * flag stops combo events and Activated from reloading before construction ends. The mouse
 * handlers track the selected view row, and the menu items open dialogs for that row.
 */
namespace bravaNia.GUI {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	/// <summary>
	/// Summary description for frmReportsCustList.
	/// </summary>
	public class frmReportsCustList : System.Windows.Forms.Form {
        /// <summary>
        /// Only used inside the constructor; it is disposed and set to null once its values are
        /// read.
        /// </summary>
        private frmCustCategorization custCategorization;
		private bravaNia.DB.clsDB DB;
		private System.Windows.Forms.TextBox txtPattern;
		public System.Windows.Forms.ComboBox cbRoute;
		public System.Windows.Forms.ComboBox cbRouteType;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miOptions;
		private System.Windows.Forms.MenuItem miBack;
		private System.Windows.Forms.MenuItem miCustomerInfo;
        /// <summary>
        /// These four stay 0 when categorization is off or its dialog is not confirmed with OK, and
        /// they are passed unchanged to every customer query.
        /// </summary>
        private int CityID;
        private int CustomerTreeID;
        private int CustomerGroupId;
        private int SalesmanId;

		/// <summary>
		/// Boxed customer IDs read in findVisitedCustomers; populateCustomerList unboxes them with
		/// an (int) cast, so they must be Int32 values.
		/// </summary>
		private ArrayList VisitedCustomers = new ArrayList();
		/// <summary>
		/// Filled in populateRoutes from the row whose day is today, with RouteType set to 4.
		/// </summary>
		private bravaNia.DB.CustomerOnRoute TodaysCustomerOnRoute = new bravaNia.DB.CustomerOnRoute();

		public System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.DataGridTableStyle tsRoute;
		private System.Windows.Forms.DataGridTextBoxColumn dcTypeName;
		private System.Windows.Forms.DataGridTextBoxColumn dcCode;
		private System.Windows.Forms.DataGridTextBoxColumn dcName;
		private System.Windows.Forms.DataGridTextBoxColumn dcAddress;
		/// <summary>
		/// Stays false until the route combo, visited list and columns are ready, so the
		/// SelectedIndexChanged and Activated handlers do nothing during construction.
		/// </summary>
		private bool initialized;
		private System.Data.DataTable dtRoute;
		private System.Windows.Forms.DataGridTextBoxColumn dcSubcity;
		private System.Windows.Forms.DataGridTextBoxColumn dcPhone;
		private System.Data.DataRowView selectedRow;
		/// <summary>
		/// Index into dtRoute.DefaultView, not into dtRoute.Rows, so it follows the current sort
		/// and filter; -1 means nothing is selected.
		/// </summary>
		private int selectedRowIndex = -1;
		/// <summary>
		/// Header clicks on the same column cycle this 0 (ascending), 1 (descending), 2 (unsorted).
		/// </summary>
		private int lastSortMethodCycle;
		private int lastSortColumnIndex = -1;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.MenuItem miCustomerStatement;
		private bravaNia.Utils.GridHandler gridHandler;
		private System.ComponentModel.IContainer components;

		public frmReportsCustList(bravaNia.DB.clsDB DB) {
            // The route types are updated before the route combo and customer list are read.
            DB.UpdateCustomerOnRouteTypes();
		    if (bravaNia.Utils.Settings.HasCustomerCategorization){
		        custCategorization = new frmCustCategorization(DB);
		        if (bravaNia.Utils.Common.ShowDialog(custCategorization) == DialogResult.OK){
		            // SelectedValue is cast straight to int, so each combo must have a bound int
		            // value when OK is returned.
		            CityID = (int) custCategorization.cbCity.SelectedValue;
		            CustomerTreeID  = (int) custCategorization.cBCustomerTree.SelectedValue;
		            CustomerGroupId = (int) custCategorization.cbCustomerGroup.SelectedValue;
		            // The salesman combo is read only for directors; for other users SalesmanId
		            // stays 0.
		            if (bravaNia.Utils.Settings.IsDirector){
		                SalesmanId = (int) custCategorization.cbSalesman.SelectedValue;
		            }
		        }
		        custCategorization.Dispose();
		        custCategorization = null;
            }
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Overwrites designer captions with resource texts; it runs before populateRoutes
			// replaces cbRoute's items with a data source.
			InitializeMyComponent();
			ReorderColumns();
			this.DB = DB;
			populateRoutes();
			// initialized is still false here, so selection changes made by populateRoutes don't
			// trigger a load; the explicit populateCustomerList call below does the first load.
			findVisitedCustomers();
			initialized = true;
			populateCustomerList();
			gridHandler = new bravaNia.Utils.GridHandler(dataGrid,bravaNia.Utils.GridHandler.GridType.Customer);
		}

		/// <summary>
		/// When FirstAddressShown is 1, the address column moves to second place. With the designer
		/// order TypeName, Name, Subcity, Address, Code, Phone, the result is TypeName, Address,
		/// Name, Subcity, Code, Phone.
		/// </summary>
		private void ReorderColumns() {
			if (bravaNia.Utils.Settings.FirstAddressShown != 1) return;
			System.Collections.Generic.List<DataGridColumnStyle> cols = new System.Collections.Generic.List<DataGridColumnStyle>();
			foreach (DataGridColumnStyle col in dataGrid.TableStyles[0].GridColumnStyles) {
				cols.Add(col);
			}
			dataGrid.TableStyles[0].GridColumnStyles.Clear();
			dataGrid.TableStyles[0].GridColumnStyles.Add(cols[0]);
			dataGrid.TableStyles[0].GridColumnStyles.Add(cols[3]);
			// Index 3 is removed before index 0 so that the earlier removal doesn't shift the
			// element still to be removed.
			cols.RemoveAt(3);
			cols.RemoveAt(0);
			foreach (DataGridColumnStyle col in cols) {
				dataGrid.TableStyles[0].GridColumnStyles.Add(col);
			}
		}

		/// <summary>
		/// Adds a display NAME to each route-day row and puts an "all routes" row at index 0, which
		/// populateCustomerList treats as "no day filter".
		/// </summary>
		private void populateRoutes() {
			DataTable dt = DB.getRouteSampleTable();
			DataColumn newCol = dt.Columns.Add();
			newCol.ColumnName = "NAME";
			newCol.DataType = Type.GetType("System.String");

			int weekCount = 0;
			int lastWeek = -1;
			DateTime now = DateTime.Now;
			// A start date far in the past ensures that the first row never counts as coming after
			// a later row.
			DateTime last = now.AddYears(-20);
			int defaultRouteIndex = 0;
			int cnt = 0;
			foreach (DataRow row in dt.Rows) {
				cnt++;
				string name = "";
				DateTime day = (DateTime) row["ROUTE_DAY"];
				int w = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(day,System.Globalization.CalendarWeekRule.FirstDay,DayOfWeek.Monday);
				if (lastWeek != w) {
					// A week change raises the counter, except when it goes from a week above 50
					// to week 1. For example, Dec 31 in week 53 followed by Jan 1 in week 1 stays
					// in the same numbered week.
					if ((lastWeek <= 50) || (w != 1)) {
						weekCount++;
					}
				}
				lastWeek = w;
				if (day.DayOfWeek == DayOfWeek.Friday) name = bravaNia.Utils.Resource.Get("general.friday");
				if (day.DayOfWeek == DayOfWeek.Monday) name = bravaNia.Utils.Resource.Get("general.monday");
				if (day.DayOfWeek == DayOfWeek.Saturday) name = bravaNia.Utils.Resource.Get("general.saturday");
				if (day.DayOfWeek == DayOfWeek.Sunday) name = bravaNia.Utils.Resource.Get("general.sunday");
				if (day.DayOfWeek == DayOfWeek.Thursday) name = bravaNia.Utils.Resource.Get("general.thursday");
				if (day.DayOfWeek == DayOfWeek.Tuesday) name = bravaNia.Utils.Resource.Get("general.tuesday");
				if (day.DayOfWeek == DayOfWeek.Wednesday) name = bravaNia.Utils.Resource.Get("general.wednesday");
				// Today's row gets the "today" label without a week prefix. Every other row shows
				// as "<weekCount>. <weekday>", e.g. "2. " plus the Tuesday text.
				if (day.Date == DateTime.Today.Date) {
					name = bravaNia.Utils.Resource.Get("frmCustList.todaylabel");
					defaultRouteIndex = cnt-1;
					// When the previous row's date is later than today and today is not a Monday,
					// the week counter is stepped back by one.
					if ((last > day) && ( day.DayOfWeek != DayOfWeek.Monday )) {
						weekCount--;
					}					
					TodaysCustomerOnRoute.RouteId = (int) row["ROUTE_ID"];
					TodaysCustomerOnRoute.RouteMainId = (int) row["MAIN_ID"];
					TodaysCustomerOnRoute.RouteType = 4;
				}
				else {
					name = weekCount + ". " + name; 
				}
				last = day;
				row["NAME"] = name;
			}
			DataRow allRoutesRow = dt.NewRow();
			allRoutesRow["NAME"] = bravaNia.Utils.Resource.Get("frmCustList.allroutelabel");
			allRoutesRow["ROUTE_DAY"] = new DateTime(2000,1,1);
			// The all-routes row uses a fixed dummy ROUTE_DAY, because ROUTE_DAY is the combo's
			// value member.
			dt.Rows.InsertAt(allRoutesRow,0);
			cbRoute.DataSource = dt;
			cbRoute.DisplayMember = "NAME";
			cbRoute.ValueMember = "ROUTE_DAY";
			try {
				// Adding 1 accounts for the row inserted at index 0. The catch ignores an index
				// the combo rejects.
				cbRoute.SelectedIndex = (defaultRouteIndex + 1);
			}
			catch {}
		}

		private void InitializeMyComponent() {
			// Overwritten by the resource text a few lines below.
			cbRouteType.Items[4] = bravaNia.Utils.Settings.InstoreRouteText;
			cbRoute.Items[0] = bravaNia.Utils.Resource.Get("frmCustList.dayroute");
			cbRoute.Items[1] = bravaNia.Utils.Resource.Get("frmCustList.allroute");
			cbRouteType.Items[0] = bravaNia.Utils.Resource.Get("frmCustList.alltypes");
			cbRouteType.Items[1] = bravaNia.Utils.Resource.Get("frmCustList.order");
			cbRouteType.Items[2] = bravaNia.Utils.Resource.Get("frmCustList.payment");
			cbRouteType.Items[3] = bravaNia.Utils.Resource.Get("frmCustList.shipment");
			cbRouteType.Items[4] = bravaNia.Utils.Resource.Get("frmCustList.shelfinfo");
			miOptions.Text = bravaNia.Utils.Resource.Get("frmCustList.options");
			miCustomerInfo.Text = bravaNia.Utils.Resource.Get("frmCustList.customerinfo");
			miBack.Text = bravaNia.Utils.Resource.Get("frmCustList.back");
			dcTypeName.HeaderText = bravaNia.Utils.Resource.Get("frmCustList.typename");
			dcName.HeaderText = bravaNia.Utils.Resource.Get("frmCustList.customername");
			dcSubcity.HeaderText = bravaNia.Utils.Resource.Get("frmCustList.subcity");
			dcAddress.HeaderText = bravaNia.Utils.Resource.Get("frmCustList.address");
			dcCode.HeaderText = bravaNia.Utils.Resource.Get("frmCustList.code");
			dcPhone.HeaderText = bravaNia.Utils.Resource.Get("frmCustList.phone");
			this.Text = bravaNia.Utils.Resource.Get("frmCustList.text");
			cbRoute.SelectedIndex = 0;
			cbRouteType.SelectedIndex = 0;
		}

		private void findVisitedCustomers() {
			// The route combo can be changed only when out-of-route visiting is allowed.
			cbRoute.Enabled = bravaNia.Utils.Settings.visitingOutOfRoute;
			VisitedCustomers.Clear();
			bravaNia.SqlCommon.SqlCommonDataReader reader = DB.getCustomerVisitedTodayReader();
			while (reader.Read()) {
				VisitedCustomers.Add(reader["CustomerID"]);
			}
			reader.Close();
		}

		/// <summary>
		/// Runs a fresh database query each time it is called, rebuilds the derived columns and
		/// re-applies Filter. It does nothing before initialization.
		/// </summary>
		private void populateCustomerList() {
			string name = "";
			if (!initialized) return;
			bravaNia.Utils.Common.PushCursor(Cursors.WaitCursor);
			// Combo index 0 is the all-routes row. Any other entry filters by its ROUTE_DAY,
			// formatted as yyyy-MM-dd.
			if (cbRoute.SelectedIndex != 0) {
				dtRoute = DB.getCustomerDataTable(((DateTime) cbRoute.SelectedValue).ToString("yyyy-MM-dd"), CityID, CustomerTreeID, CustomerGroupId, SalesmanId);
			}
			else {
				dtRoute = DB.getCustomerDataTable(CityID, CustomerTreeID, CustomerGroupId, SalesmanId);
			}
			
			// ID becomes the primary key, so the query must return unique, non-null IDs.
			dtRoute.PrimaryKey = new System.Data.DataColumn[] {dtRoute.Columns["ID"]};
			DataColumn addedColumn = new DataColumn("VISITED");
			addedColumn.DataType = Type.GetType("System.Int32");
			addedColumn.AllowDBNull = true;
			addedColumn.Caption = "";
			dtRoute.Columns.Add(addedColumn);
			addedColumn = new DataColumn("COMBINED_STR");
			addedColumn.DataType = Type.GetType("System.String");
			addedColumn.AllowDBNull = true;
			addedColumn.Caption = "";
			dtRoute.Columns.Add(addedColumn);
			addedColumn = new DataColumn("HAS_SIGNING_PHONE");
			addedColumn.DataType = Type.GetType("System.Boolean");
			addedColumn.AllowDBNull = true;
			addedColumn.Caption = "";
			dtRoute.Columns.Add(addedColumn);


			foreach (DataRow row in dtRoute.Rows) {
				bool v = false;
				// A linear scan over today's visited IDs. VISITED ends up 1 or 0 for each row.
				for (int i=0; i < VisitedCustomers.Count; ++i) {
					if ((int)VisitedCustomers[i] == (int)row["ID"]) {
						v = true;
						break;
					}
				}
				if (v) {
					row["VISITED"] = 1;
				}
				else {
					row["VISITED"] = 0;
				}
				string s = "";
				string pattern = "";
				// A null TYPE defaults to 255, so every flag test below succeeds.
				int type = 255;
				if (DB.NotNull(row["TYPE"])) type = (int) row["TYPE"];
				// The order mark is "F" when OrderState is -1 and "S" otherwise.
				if (bravaNia.Utils.Settings.OrderState == -1) {
					if ((type & (int) bravaNia.DTO.CustomerOnRoute.RouteType.SimpleOrder) > 0) {
						s = s + "F";
						pattern = pattern + "1";
					}
					else s = s + " ";
				}
				else {
					if ((type & (int) bravaNia.DTO.CustomerOnRoute.RouteType.SimpleOrder) > 0) {
						s = s + "S"; 
						pattern = pattern + "1";
					}
					else s = s + " ";
				}
				// TYPE_NAME always has four characters, one per flag, with a space where the flag
				// is clear. TYPE_PATTERN holds only the digits of the set flags. A type with only
				// the Payment and Shipment flags gives " Ts " and "23".
				if ((type & (int) bravaNia.DTO.CustomerOnRoute.RouteType.Payment) > 0) {
					s = s + "T";
					pattern = pattern + "2";
				}
				else s = s + " ";
				if ((type & (int) bravaNia.DTO.CustomerOnRoute.RouteType.Shipment) > 0) {
					s = s + "s";
					pattern = pattern + "3";
				}
				else s = s + " ";
				if ((type & (int) bravaNia.DTO.CustomerOnRoute.RouteType.OnLine) > 0) {
					s = s + "R";
					pattern = pattern + "4";
				}
				else s = s + " ";

				row["TYPE_NAME"] = s;
				row["TYPE_PATTERN"] = pattern;
				// Name and address are lowercased before folding so that the search text, which
				// gets the same treatment in Filter, matches regardless of case.
				name = row["NAME"].ToString().ToLower() + ' ' + row["ADDRESS"].ToString().ToLower();
				row["COMBINED_STR"] = eliminateTurkishChars(name);
                // One database call is made for each customer row.
                row["HAS_SIGNING_PHONE"] = DB.hasSigningPhone((int) row["ID"]);
			}
			dataGrid.DataSource = dtRoute;
			Filter();
			bravaNia.Utils.Common.PopCursor();
		}

		/// <summary>
		/// Maps only lowercase Turkish letters, so callers lowercase first. Dotless ı also becomes
		/// i, so "Işık" lowercased in Turkish culture folds to "isik".
		/// </summary>
		private string eliminateTurkishChars (string str) {
			str = str.Replace('ş','s');
			str = str.Replace('ğ','g');
			str = str.Replace('ö','o');
			str = str.Replace('ı','i');
			str = str.Replace('ü','u');
			str = str.Replace('ç','c');
			return str;
		}

		/// <summary>
		/// Makes user text literal inside a DataColumn expression LIKE. Wildcards and brackets are
		/// bracket-wrapped and quotes doubled, so "50%" becomes "50[%]" and "o'n" becomes "o''n".
		/// </summary>
		private static string EscapeLikeValue(string value) {
			System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);
			foreach (char ch in value) {
				if (ch == '*' || ch == '%' || ch == '[' || ch == ']') sb.Append('[').Append(ch).Append(']');
				else if (ch == '\'') sb.Append("''");
				else sb.Append(ch);
			}
			return sb.ToString();
		}

		private void Filter() {
			if (dtRoute == null) return;
			string s = "";
			string filterText = "";
			// Search text is lowercased and folded the same way as COMBINED_STR, then matched
			// anywhere in it.
			if (txtPattern.Text.Length > 0) {
				filterText = eliminateTurkishChars(txtPattern.Text.ToLower());
				s = "((COMBINED_STR LIKE '%" + EscapeLikeValue(filterText) + "%'))";
			}			
			// The route-type condition applies only when both a specific type and a specific route
			// day are chosen. Type index n matches rows whose TYPE_PATTERN contains digit n. Text
			// "ali" with type 2 gives "((COMBINED_STR LIKE '%ali%')) AND TYPE_PATTERN LIKE '%2%'".
			if ((cbRouteType.SelectedIndex != 0) && (cbRoute.SelectedIndex != 0)) {				
				if (s.Length > 0) s = s + " AND ";
				string pattern = "";
				if (cbRouteType.SelectedIndex == 1) {
					pattern = "%1%";
				}
				else if (cbRouteType.SelectedIndex == 2) {
					pattern = "%2%";
				}
				else if (cbRouteType.SelectedIndex == 3) {
					pattern = "%3%";
				}
				else if (cbRouteType.SelectedIndex == 4) {
					pattern = "%4%";
				}
				s = s + "TYPE_PATTERN LIKE '" + pattern + "'";
			}
			// An empty string clears the filter and shows all rows.
			dtRoute.DefaultView.RowFilter = s;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose( disposing );
			// The log entry is written after the base disposal has finished.
			bravaNia.Utils.Common.Log("frmCustListForReports disposed");
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		/// 
		private void InitializeComponent() {
			cbRouteType = new System.Windows.Forms.ComboBox();
			cbRoute = new System.Windows.Forms.ComboBox();
			txtPattern = new System.Windows.Forms.TextBox();
			mainMenu = new System.Windows.Forms.MainMenu();
			miOptions = new System.Windows.Forms.MenuItem();
			miCustomerInfo = new System.Windows.Forms.MenuItem();
			miCustomerStatement = new System.Windows.Forms.MenuItem();
			miBack = new System.Windows.Forms.MenuItem();
			dataGrid = new System.Windows.Forms.DataGrid();
			tsRoute = new System.Windows.Forms.DataGridTableStyle();
			dcTypeName = new System.Windows.Forms.DataGridTextBoxColumn();
			dcName = new System.Windows.Forms.DataGridTextBoxColumn();
			dcSubcity = new System.Windows.Forms.DataGridTextBoxColumn();
			dcAddress = new System.Windows.Forms.DataGridTextBoxColumn();
			dcCode = new System.Windows.Forms.DataGridTextBoxColumn();
			dcPhone = new System.Windows.Forms.DataGridTextBoxColumn();
			label = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// cbRouteType
			// 
			cbRouteType.Items.Add("Tümü");
			cbRouteType.Items.Add("Sipariş");
			cbRouteType.Items.Add("Tahsilat");
			cbRouteType.Items.Add("Sevkiyat");
			cbRouteType.Items.Add("Raf Bilgileri");
			cbRouteType.Location = new System.Drawing.Point(89, 0);
			cbRouteType.Name = "cbRouteType";
			cbRouteType.Size = new System.Drawing.Size(68, 22);
			cbRouteType.TabIndex = 5;
			cbRouteType.SelectedIndexChanged += new System.EventHandler(this.txtPattern_TextChanged);
			// 
			// cbRoute
			// 
			cbRoute.Items.Add("Günlük Rota");
			cbRoute.Items.Add("Tüm Rota");
			cbRoute.Location = new System.Drawing.Point(0, 0);
			cbRoute.Name = "cbRoute";
			cbRoute.Size = new System.Drawing.Size(88, 22);
			cbRoute.TabIndex = 0;
			cbRoute.SelectedIndexChanged += new System.EventHandler(this.cbRoute_SelectedIndexChanged);
			// 
			// txtPattern
			// 
			txtPattern.Location = new System.Drawing.Point(158, 0);
			txtPattern.Name = "txtPattern";
			txtPattern.Size = new System.Drawing.Size(82, 21);
			txtPattern.TabIndex = 1;
			txtPattern.TextChanged += new System.EventHandler(this.txtPattern_TextChanged);
			txtPattern.GotFocus += new System.EventHandler(this.txtPattern_GotFocus);
			txtPattern.LostFocus += new System.EventHandler(this.txtPattern_LostFocus);
			txtPattern.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPattern_KeyDown);
			// 
			// mainMenu
			// 
			mainMenu.MenuItems.Add(miOptions);
			mainMenu.MenuItems.Add(miBack);
			// 
			// miOptions
			// 
			miOptions.MenuItems.Add(miCustomerInfo);
			miOptions.MenuItems.Add(miCustomerStatement);
			miOptions.Text = "Seçenekler";
			// 
			// miCustomerInfo
			// 
			miCustomerInfo.Text = "Müşteri Bilgileri";
			miCustomerInfo.Click += new System.EventHandler(this.miCustomerInfo_Click);
			// 
			// miCustomerStatement
			// 
			miCustomerStatement.Text = "Müşteri Cari Hesap";
			miCustomerStatement.Click += new System.EventHandler(this.miCustomerStatement_Click);
			// 
			// miBack
			// 
			miBack.Text = "Geri Dön";
			miBack.Click += new System.EventHandler(this.miBack_Click);
			// 
			// dataGrid
			// 
			dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			dataGrid.Location = new System.Drawing.Point(0, 20);
			dataGrid.Name = "dataGrid";
			dataGrid.RowHeadersVisible = false;
			dataGrid.Size = new System.Drawing.Size(240, 221);
			dataGrid.TabIndex = 6;
			dataGrid.TableStyles.Add(tsRoute);
			dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
			dataGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseUp);
			dataGrid.CurrentCellChanged += new System.EventHandler(this.dataGrid_CurrentCellChanged);
			dataGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseMove);
			dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
			// 
			// tsRoute
			// 
			tsRoute.GridColumnStyles.Add(dcTypeName);
			tsRoute.GridColumnStyles.Add(dcName);
			tsRoute.GridColumnStyles.Add(dcSubcity);
			tsRoute.GridColumnStyles.Add(dcAddress);
			tsRoute.GridColumnStyles.Add(dcCode);
			tsRoute.GridColumnStyles.Add(dcPhone);
			tsRoute.MappingName = "ROUTE";
			// 
			// dcTypeName
			// 
			dcTypeName.Format = "";
			dcTypeName.FormatInfo = null;
			dcTypeName.HeaderText = "Tip";
			dcTypeName.MappingName = "TYPE_NAME";
			dcTypeName.NullText = "";
			dcTypeName.Width = 20;
			// 
			// dcName
			// 
			dcName.Format = "";
			dcName.FormatInfo = null;
			dcName.HeaderText = "Müşteri";
			dcName.MappingName = "NAME";
			dcName.NullText = "";
			dcName.Width = 125;
			// 
			// dcSubcity
			// 
			dcSubcity.Format = "";
			dcSubcity.FormatInfo = null;
			dcSubcity.HeaderText = "İlçe";
			dcSubcity.MappingName = "SUBCITY";
			dcSubcity.NullText = "";
			dcSubcity.Width = 70;
			// 
			// dcAddress
			// 
			dcAddress.Format = "";
			dcAddress.FormatInfo = null;
			dcAddress.HeaderText = "Adres";
			dcAddress.MappingName = "ADDRESS";
			dcAddress.NullText = "";
			dcAddress.Width = 220;
			// 
			// dcCode
			// 
			dcCode.Format = "";
			dcCode.FormatInfo = null;
			dcCode.HeaderText = "Kod";
			dcCode.MappingName = "CODE";
			dcCode.NullText = "";
			dcCode.Width = 75;
			// 
			// dcPhone
			// 
			dcPhone.Format = "";
			dcPhone.FormatInfo = null;
			dcPhone.HeaderText = "Telefon";
			dcPhone.MappingName = "PHONE";
			dcPhone.NullText = "";
			dcPhone.Width = 70;
			// 
			// label
			// 
			label.BackColor = System.Drawing.SystemColors.Info;
			label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			label.Location = new System.Drawing.Point(0, 241);
			label.Name = "label";
			label.Size = new System.Drawing.Size(240, 26);
			// 
			// frmReportsCustList
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(240, 268);
			ControlBox = false;
			Controls.Add(dataGrid);
			Controls.Add(cbRouteType);
			Controls.Add(cbRoute);
			Controls.Add(txtPattern);
			Controls.Add(label);
			MaximizeBox = false;
			Menu = mainMenu;
			MinimizeBox = false;
			Name = "frmReportsCustList";
			Text = "Müşteri Listesi";
			Activated += new System.EventHandler(this.frmCustList_Activated);
			ResumeLayout(false);
		}
		#endregion

		private void txtPattern_KeyDown(object sender, KeyEventArgs e) {
			// Enter reloads the list from the database, not just re-filtering it.
			if ((Keys)e.KeyCode == Keys.Enter) {
				cbRoute_SelectedIndexChanged(sender, e);
			}
		}

		private void txtPattern_GotFocus(object sender, EventArgs e) {
			bravaNia.Utils.Common.ShowInputPanel();
		}

		private void txtPattern_LostFocus(object sender, EventArgs e) {
			// Any error from hiding the input panel is ignored.
			try {
				bravaNia.Utils.Common.HideInputPanel();
			}
			catch {}
		}

		private void btnHelp_Click(object sender, EventArgs e) {
			bravaNia.GUI.frmHelp.Display("bravaNia.text.help_frmcustlist.txt");
		}

		private void txtPattern_TextChanged(object sender, System.EventArgs e) {
			// The value depends only on today's month and day and is taken modulo 32000, so it is
			// below 32000.
			int checksum = ((DateTime.Today.Month * 654321) + (DateTime.Today.Day * 123456))%32000;
			string checksumStr = checksum.ToString();
			// When the text equals that value, the start menu is enabled and filtering is skipped
			// for this change.
			if (txtPattern.Text == checksumStr) {
				bravaNia.Utils.Windows.EnableStartMenu();
				return;
			}
			// Also wired to cbRouteType changes, so choosing a route type only re-filters the
			// loaded table.
			Filter();
		}

		private void cbRoute_SelectedIndexChanged(object sender, EventArgs e) {
			if (!initialized) return;
			populateCustomerList();
		}

		private void selectRow(int row) {
			// Reselecting the same index is a no-op.
			if (selectedRowIndex == row) return;
			if (dtRoute == null) return;
			// The old highlight is removed only if its index still exists in the view, because a
			// reload or filter may have shrunk it.
			if ((selectedRowIndex >= 0) && (selectedRowIndex < dtRoute.DefaultView.Count)) {
				dataGrid.UnSelect(selectedRowIndex);
			}
			if (row >= 0 && row < dtRoute.DefaultView.Count) {
				dataGrid.Select(row);
			}
			selectedRowIndex = row;
			selectedRow = dtRoute.DefaultView[row];
		}

		private bool IsNotSelected() {
			// Callers must check this before GetSelectedId or GetSelectedName, because those read
			// selectedRow directly.
			if (selectedRowIndex < 0) return true;
			if (dtRoute == null) return true;
			if (dtRoute.DefaultView.Count < selectedRowIndex) return true;
			return false;
		}
		
		private int GetSelectedId() {
			// Returns -1 when the selected row's ID is null.
			if (DB.NotNull(selectedRow["ID"])) return (int) selectedRow["ID"];
			return -1;
		}

		private string GetSelectedName() {
			if (DB.NotNull(selectedRow["NAME"])) return ((string) selectedRow["NAME"]);
			return "";
		}

		private void miCustomerInfo_Click(object sender, System.EventArgs e) {
			try {
				if (IsNotSelected()) return;
				// Loads the customer by the selected ID and shows it modally. Any exception in
				// this handler is swallowed.
				bravaNia.GUI.frmCustomerInfo CustomerInfoForm = new bravaNia.GUI.frmCustomerInfo(DB,DB.getCustomer(GetSelectedId()), bravaNia.Utils.Settings.definingNewCustomer, false, false, bravaNia.Utils.Settings.definingNewCustomer);
				bravaNia.Utils.Common.ShowDialog(CustomerInfoForm);
				CustomerInfoForm.Dispose();
			}
			catch {
			}
		}

		private void miBack_Click(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Static, so it needs only the database object and no form instance. Consecutive reader
		/// rows that share the first column form one entry. Its title is the group total plus the
		/// date of its last row, since firstDate is reassigned on every row. Its body lists amount,
		/// payment type name and confirm date, one per line.
		/// </summary>
		public static void DisplayPayments(int customerId, string customerName, bravaNia.DB.clsDB DB) {
			bravaNia.GUI.frmSelection frmCustomerPayments = new bravaNia.GUI.frmSelection(bravaNia.Utils.Resource.Get("frmCustList.payments") + ": " + customerName,false);
			frmCustomerPayments.lblInfo.Height *= 3;
			bravaNia.SqlCommon.SqlCommonDataReader reader = DB.getPayments(customerId);
			int paymentIndex = -1;
			string payments = "";
			double total = 0;
			string firstDate = "";
			string date = "";
			while (reader.Read()) {
				int indx = reader.GetInt32(0);
				DateTime paymentDate = reader.GetDateTime(1);
				date = paymentDate.ToString("yyyy-MM-dd");
				// Amounts are read as hundredths, so 12345 becomes 123.45.
				double amount = 0.01 * reader.GetInt64(2);
				int type = reader.GetInt32(3);
				DateTime confirmDate = reader.GetDateTime(4);
				string confirmDateStr = confirmDate.ToString("yyyy-MM-dd");
				if (paymentIndex < 0) {
					paymentIndex = indx;
					firstDate = date;
				}
				if (indx == paymentIndex) {
					payments = payments + amount.ToString("N") + " " + bravaNia.DTO.clsPayment.GetName(type, DB) + " " + confirmDateStr + "\r\n";
					total += amount;
				}
				else {
					System.Collections.Generic.List<int> specialItems = new System.Collections.Generic.List<int>();
					specialItems.Add(3);
					frmCustomerPayments.AddItem(total.ToString("N") + " " + firstDate, payments, null, specialItems);
					payments = amount.ToString("N") + " " + bravaNia.DTO.clsPayment.GetName(type, DB) + " " + confirmDateStr + "\r\n";
					total = amount;
				}
				firstDate = date;
				paymentIndex = indx;
			}
			reader.Close();
			// The group still open when the reader ends is added here; it is skipped if there were
			// no rows.
			if (payments.Length > 0) {
				System.Collections.Generic.List<int> specialItems = new System.Collections.Generic.List<int>();
				specialItems.Add(3);
				frmCustomerPayments.AddItem(total.ToString("N") + " " + date, payments, null, specialItems);
			}
			bravaNia.Utils.Common.ShowDialog(frmCustomerPayments);
			frmCustomerPayments.Dispose();
			frmCustomerPayments = null;
		}		

		private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				DataGrid.HitTestInfo HitTest = dataGrid.HitTest(e.X, e.Y);
				// Clicking the same header again advances the cycle through ascending, descending
				// and unsorted; a different column restarts at ascending. Sort uses the clicked
				// style's MappingName, so it follows the displayed column order after
				// ReorderColumns.
				if (HitTest.Type == DataGrid.HitTestType.ColumnHeader) {
					if (HitTest.Column == lastSortColumnIndex) {
						lastSortMethodCycle = ++lastSortMethodCycle % 3;
					}
					else {
						lastSortMethodCycle=0;
					}
					if (lastSortMethodCycle == 2) {
						dtRoute.DefaultView.Sort = null;
					}
					else if (lastSortMethodCycle == 0) {
						dtRoute.DefaultView.Sort = dataGrid.TableStyles[0].GridColumnStyles[HitTest.Column].MappingName;
					}
					else {
						dtRoute.DefaultView.Sort = dataGrid.TableStyles[0].GridColumnStyles[HitTest.Column].MappingName + " DESC";
					}
					lastSortColumnIndex = HitTest.Column;
				}
				if (HitTest.Type == DataGrid.HitTestType.Cell) {
					// A cell tap selects its view row and moves the current cell there, which also
					// updates the label.
					if (HitTest.Row >= 0 && HitTest.Row < dtRoute.DefaultView.Count) {
						selectRow(HitTest.Row);
						dataGrid.CurrentCell = new DataGridCell(HitTest.Row, HitTest.Column);
					}
				}
			}
			catch {
			}
		}

		/// <summary>
		/// The selection follows the pointer as it moves over cells.
		/// </summary>
		private void dataGrid_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				DataGrid.HitTestInfo HitTest = dataGrid.HitTest(e.X, e.Y);
				if (HitTest.Type == DataGrid.HitTestType.Cell) {
					if (HitTest.Row >= 0 && HitTest.Row < dtRoute.DefaultView.Count) {
						selectRow(HitTest.Row);
						dataGrid.CurrentCell = new DataGridCell(HitTest.Row, HitTest.Column);
					}
				}
			}
			catch {
			}
		}

		/// <summary>
		/// The selection is confirmed on release with the same checks as MouseDown.
		/// </summary>
		private void dataGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			try {
				DataGrid.HitTestInfo HitTest = dataGrid.HitTest(e.X, e.Y);
				if (HitTest.Type == DataGrid.HitTestType.Cell) {
					if (HitTest.Row >= 0 && HitTest.Row < dtRoute.DefaultView.Count) {
						selectRow(HitTest.Row);
						dataGrid.CurrentCell = new DataGridCell(HitTest.Row, HitTest.Column);
					}
				}
			}
			catch {
			}
		}

		private void dataGrid_CurrentCellChanged(object sender, System.EventArgs e) {
			try {
				// Shows the current cell's value in the label below the grid. If there is no valid
				// current cell, the label is cleared.
				label.Text = dataGrid[dataGrid.CurrentCell.RowNumber, dataGrid.CurrentCell.ColumnNumber].ToString();
			}
			catch {
				label.Text = "";
			}
		}

		/// <summary>
		/// Each activation clears the selection and reloads from the database, including the return
		/// from dialogs opened by the menu items.
		/// </summary>
		private void frmCustList_Activated(object sender, System.EventArgs e) {
			if (!initialized) return;
			try {
				label.Text = "";
				if (selectedRowIndex >= 0) dataGrid.UnSelect(selectedRowIndex);
				selectedRow = null;
				selectedRowIndex = -1;
				populateCustomerList();
			}
			catch {
			}
		}

		private void miCustomerStatement_Click(object sender, EventArgs e) {
			try {                
                if (IsNotSelected()) return;
                // Opens the statement dialog for the selected customer's ID. Errors are swallowed.
                bravaNia.GUI.frmReportsCustStatementTimeSet CustomerStatementForm = new frmReportsCustStatementTimeSet(DB, GetSelectedId());
                bravaNia.Utils.Common.ShowDialog(CustomerStatementForm);
                CustomerStatementForm.Dispose();
			}
			catch {
			}
		}

		private void dataGrid_DoubleClick(object sender, EventArgs e) {
			// A double-click asks the grid handler to auto-size columns.
			gridHandler.AutoSizeCol();
		}
	}
}
