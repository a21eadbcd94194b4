/*
 * Lists report rows of name, quantity and turnover for the range between two picked dates, with
 * grand totals below the list. The constructor stores the database handle, the source type and the
 * report type. It then either fills the back-order reason combo or removes that combo and widens
 * the date pickers, and runs the first query. The OK button reruns populateReportsDetailList with
 * the current dates and, for back orders, the selected reason ID. Each run reads the Name, Amount
 * and Cost columns from DB.getReportsDetail into list rows and sums them into the two total
 * labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using bravaNia.DB;

using System.Media;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Summary description for frmReportsDetail.
	/// </summary>
	public class frmReportsDetail : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ListView listReportsDetail;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		/// <summary>
		/// This database handle is set by the constructor and reused on every rerun from the OK
		/// button.
		/// </summary>
		private bravaNia.DB.clsDB DB;
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		private System.Windows.Forms.DateTimePicker dateTimePicker2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.Label lblTotalAmount;
		private System.Windows.Forms.Label lblTotalCost;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.Button bttnReport;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Data.DataTable dtBackOrderReason;
		/// <summary>
		/// This flag stays false until the constructor has loaded the first report, which keeps
		/// bttnReport_Click from querying before DB and both types are set.
		/// </summary>
		private bool initialized = false;
		public int sourceType = 0;
		private Label lblHeader;
		private System.Windows.Forms.ComboBox cmbBackOrderType;
		public int reportType = 0;

		public frmReportsDetail(DB.clsDB DB, int srcType, int rpType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
	
			// This call must come after InitializeComponent, because it writes into column headers
			// that InitializeComponent creates.
			initializeMyComponent();

			this.DB = DB;
			this.sourceType = srcType;
			this.reportType = rpType;


			// Only back-order reports filter by a reason, so the combo is either filled here or
			// removed for all other sources.
			if(sourceType == (int)Constants.BackOrdersSource.BackOrders) 
			{
				populatecmbBackOrderType(0);
			}
			else 
			{
				this.Controls.Remove(this.cmbBackOrderType);
				this.dateTimePicker1.Size = new System.Drawing.Size(104, 22);
				this.dateTimePicker2.Size = new System.Drawing.Size(104, 22);
				// Both pickers grow from 52 to 104 pixels wide. The second picker therefore moves
				// from X 52 to 104, so together they fill 0 to 208, where the OK button begins.
				this.dateTimePicker2.Location = new System.Drawing.Point(52 + dateTimePicker2.Location.X, dateTimePicker2.Location.Y);
			}

			this.populateReportsDetailList(DB);

			// This is set last, after the initial population has run.
			initialized = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);

			Common.Log("frmReportsDetail disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listReportsDetail = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
			this.dateTimePicker2 = new System.Windows.Forms.DateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.lblTotalAmount = new System.Windows.Forms.Label();
			this.lblTotalCost = new System.Windows.Forms.Label();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.bttnReport = new System.Windows.Forms.Button();
			this.lblHeader = new System.Windows.Forms.Label();
			this.cmbBackOrderType = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// listReportsDetail
			// 
			this.listReportsDetail.Columns.Add(this.columnHeader1);
			this.listReportsDetail.Columns.Add(this.columnHeader2);
			this.listReportsDetail.Columns.Add(this.columnHeader3);
			this.listReportsDetail.FullRowSelect = true;
			this.listReportsDetail.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listReportsDetail.Location = new System.Drawing.Point(0, 38);
			this.listReportsDetail.Name = "listReportsDetail";
			this.listReportsDetail.Size = new System.Drawing.Size(240, 190);
			this.listReportsDetail.TabIndex = 1;
			this.listReportsDetail.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Ürün";
			this.columnHeader1.Width = 90;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Adet";
			this.columnHeader2.Width = 50;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Ciro";
			this.columnHeader3.Width = 78;
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.CustomFormat = "dd.MM.yyyy ddd";
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker1.Location = new System.Drawing.Point(0, 16);
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(52, 22);
			this.dateTimePicker1.TabIndex = 2;
			// 
			// dateTimePicker2
			// 
			this.dateTimePicker2.CustomFormat = "dd.MM.yyyy ddd";
			this.dateTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker2.Location = new System.Drawing.Point(52, 16);
			this.dateTimePicker2.Name = "dateTimePicker2";
			this.dateTimePicker2.Size = new System.Drawing.Size(52, 22);
			this.dateTimePicker2.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(3, 231);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(101, 20);
			this.label3.Text = "Toplam Adet";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(3, 250);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 20);
			this.label4.Text = "Toplam Ciro";
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.miClose);
			// 
			// miClose
			// 
			this.miClose.Text = "Kapat";
			this.miClose.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// lblTotalAmount
			// 
			this.lblTotalAmount.BackColor = System.Drawing.Color.LightBlue;
			this.lblTotalAmount.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTotalAmount.Location = new System.Drawing.Point(137, 230);
			this.lblTotalAmount.Name = "lblTotalAmount";
			this.lblTotalAmount.Size = new System.Drawing.Size(100, 16);
			this.lblTotalAmount.Text = "0";
			this.lblTotalAmount.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblTotalCost
			// 
			this.lblTotalCost.BackColor = System.Drawing.Color.LightBlue;
			this.lblTotalCost.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblTotalCost.Location = new System.Drawing.Point(137, 249);
			this.lblTotalCost.Name = "lblTotalCost";
			this.lblTotalCost.Size = new System.Drawing.Size(100, 16);
			this.lblTotalCost.Text = "0";
			this.lblTotalCost.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "Kapat";
			// 
			// bttnReport
			// 
			this.bttnReport.Location = new System.Drawing.Point(208, 16);
			this.bttnReport.Name = "bttnReport";
			this.bttnReport.Size = new System.Drawing.Size(32, 22);
			this.bttnReport.TabIndex = 14;
			this.bttnReport.Text = "OK";
			this.bttnReport.Click += new System.EventHandler(this.bttnReport_Click);
			// 
			// lblHeader
			// 
			this.lblHeader.BackColor = System.Drawing.Color.LightBlue;
			this.lblHeader.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblHeader.Location = new System.Drawing.Point(0, 0);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Size = new System.Drawing.Size(240, 16);
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// cmbBackOrderType
			// 
			this.cmbBackOrderType.Location = new System.Drawing.Point(104, 16);
			this.cmbBackOrderType.Name = "cmbBackOrderType";
			this.cmbBackOrderType.Size = new System.Drawing.Size(104, 22);
			this.cmbBackOrderType.TabIndex = 19;
			// 
			// frmReportsDetail
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.cmbBackOrderType);
			this.Controls.Add(this.lblHeader);
			this.Controls.Add(this.bttnReport);
			this.Controls.Add(this.lblTotalCost);
			this.Controls.Add(this.lblTotalAmount);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.dateTimePicker2);
			this.Controls.Add(this.dateTimePicker1);
			this.Controls.Add(this.listReportsDetail);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "frmReportsDetail";
			this.Text = "Detaylar";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReportsDetail_KeyDown);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// INITIALIZE FORM COMPONENTS
		/// </summary>
		private void initializeMyComponent()
		{
			this.listReportsDetail.Columns[1].Text = Resource.Get("quantity2");
			this.listReportsDetail.Columns[2].Text = Resource.Get("endorsement");
		}

		/// <summary>
		/// Parses the text as a double, rounds it to two places and swaps dots for commas. For
		/// example, "3.14159" becomes 3.14 and then "3,14" under a culture that reads and prints
		/// dots.
		/// </summary>
		private string convertToYTL(string tl)
		{
			double YTLvalue;
			YTLvalue = double.Parse(tl);
			YTLvalue = bravaNia.Utils.Common.Round(YTLvalue,2); 


			return YTLvalue.ToString().Replace(".",",");;
		}

		private void populateReportsDetailList(bravaNia.DB.clsDB DB)
		{
			Common.PushCursor(Cursors.WaitCursor);

			// Any other report type keeps the designer text in column 0 and leaves the header
			// empty.
			if(reportType == (int)Constants.ReportType.ProductReportDetail)
			{
				listReportsDetail.Columns[0].Text = Resource.Get("productgroup");
				this.lblHeader.Text = "Ürün Grubu Detay Raporu";
			}
	
			else if(reportType == (int)Constants.ReportType.ProductReportDetail2)
			{
				listReportsDetail.Columns[0].Text = Resource.Get("product");
				this.lblHeader.Text = "Ürün Detay Raporu";
			}
					
			else if(reportType == (int)Constants.ReportType.CustomerReportDetail)
			{
				listReportsDetail.Columns[0].Text = "Müşteri";
				this.lblHeader.Text = "Müşteri Grubu Detay Raporu";
			}

			
			listReportsDetail.Items.Clear();
					
			DateTime dt1 = this.dateTimePicker1.Value;
			DateTime dt2 = this.dateTimePicker2.Value;

			// Sources other than back orders pass -1 as the reason filter.
			int type = -1;
			if(sourceType == (int)Constants.BackOrdersSource.BackOrders) 
			{
				type = Convert.ToInt32(cmbBackOrderType.SelectedValue);
			}

			// This second push is matched by the second of the two PopCursor calls below, so the
			// cursor stack returns to its starting depth.
			Common.PushCursor(Cursors.WaitCursor);
			SqlCommon.SqlCommonDataReader reader = DB.getReportsDetail(dt1, dt2, 
				sourceType, reportType, type);
	
			double totalQuantity = 0;
			double totalEndorsement = 0;

			while(reader.Read())
			{
				ListViewItem lvItem = new ListViewItem();
				
				

				lvItem.Text = reader["Name"].ToString();
				double Amount = 0;
				// If the Amount value cannot be unboxed as a double, the exception is swallowed
				// and the row counts as 0.
				try
				{
					Amount = (double)reader["Amount"];
				}
				catch
				{
				}
			
				double Cost = 0;
				// The same fallback applies to Cost: a value that is not a double is treated as 0.
				try
				{
					Cost = (double)reader["Cost"];
				}
				catch
				{
				}

				totalQuantity += Amount;
				totalEndorsement += Cost;

				lvItem.SubItems.Add(Amount.ToString());
				// Each row shows its cost rounded, but the total adds up the unrounded values. For
				// example, two costs of 1.004 each show as 1, while the total shows 2.01.
				lvItem.SubItems.Add(Common.Round(Cost,2).ToString());

				listReportsDetail.Items.Add(lvItem);
			}

			reader.Close();
			Common.PopCursor();
			lblTotalAmount.Text = totalQuantity.ToString();
			this.lblTotalCost.Text = bravaNia.Utils.Common.Round(totalEndorsement,2).ToString();
			Common.PopCursor();
		}

		private void frmReportsDetail_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case (System.Windows.Forms.Keys.Up):
					break;
				case (System.Windows.Forms.Keys.Down):
					break;
				case (System.Windows.Forms.Keys.PageUp):
					break;
				case (System.Windows.Forms.Keys.PageDown):
					break;
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void bttnReport_Click(object sender, EventArgs e)
		{
			if(initialized)
				populateReportsDetailList(DB);
		}

		/// <summary>
		/// BACK ORDER REASON COMBOBOX filled with
		/// </summary>
		private void populatecmbBackOrderType(int selectedindex)
		{
			// The reason table is loaded ordered by ID, so index 0 is the lowest ID. Name is shown
			// to the user, and ID is what SelectedValue returns for the query.
			dtBackOrderReason = this.DB.getDataTable("SELECT * FROM tblBackOrderReason ORDER BY ID ASC");
			cmbBackOrderType.DataSource = dtBackOrderReason;
			cmbBackOrderType.DisplayMember = "Name";
			cmbBackOrderType.ValueMember = "ID";

			// An empty table has no index 0, so in that case the selection is set to -1, meaning
			// no item is selected.
			if(dtBackOrderReason.Rows.Count == 0)
			{
				selectedindex = -1;
			}

			cmbBackOrderType.SelectedIndex = selectedindex;
		}
	}
}
