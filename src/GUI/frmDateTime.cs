/*
 * Lets the user pick a date, a time and a whole-hour zone, applies them to the device through
 * coredll, and logs the old time, new time and zone index with the logged-in salesman. The zone
 * list holds indexes 0 to 26 for GMT-12 to GMT+14, so index i stands for i - 12 hours, both when a
 * stored index is shown and when the bias is computed. The form stays open when the log cannot be
 * saved.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.src.GUI
{
	/// <summary>
	/// Sets the device date, time and time zone, and logs the change in tblDateLog (the clock
	/// guard of frmMain reads the last logged date).
	/// </summary>
	public class frmDateTime : System.Windows.Forms.Form
	{
		private clsDB DB;

		private System.Windows.Forms.Panel pnlDateTime;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.DateTimePicker dtpDate;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.DateTimePicker dtpTime;
		private System.Windows.Forms.Label lblZone;
		private System.Windows.Forms.ComboBox cbZone;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmDateTime(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			lblDate.Text = Resource.Get("frmDateTime.date");
			lblTime.Text = Resource.Get("frmDateTime.time");
			lblZone.Text = Resource.Get("frmDateTime.zone");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			// GMT-12:00 ... GMT+14:00, one entry an hour; the index is what tblDateLog keeps.
			for (int hour = -12; hour <= 14; hour++)
			{
				cbZone.Items.Add("GMT" + (hour < 0 ? "-" : "+") + Math.Abs(hour).ToString("00") + ":00");
			}
			// A stored index of 0 or less, or past the list, is replaced by the device's own
			// offset: UTC+3 gives 12 + 3 = 15, GMT+03:00; a fractional offset is cut to whole
			// hours, +5.5 giving 17.
			int index = DB.GetSelectedGMTIndex();
			if (index <= 0 || index >= cbZone.Items.Count)
			{
				index = 12 + (int)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours;
			}
			cbZone.SelectedIndex = index;
			// Both pickers start at the current time; OK takes only the date of one and the time
			// of day of the other.
			dtpDate.Value = DateTime.Now;
			dtpTime.Value = DateTime.Now;
		}

		/// <summary>
		/// Windows CE system calls from coredll.dll.
		/// </summary>
		[DllImport("coredll.dll")]
		private static extern uint SetLocalTime(ref SYSTEMTIME lpSystemTime);

		[DllImport("coredll.dll", CharSet = CharSet.Auto)]
		private static extern bool SetTimeZoneInformation(ref TIME_ZONE_INFORMATION lpTimeZoneInformation);

		/// <summary>
		/// Laid out field by field like the native structure; both zone names are fixed at 32
		/// characters by SizeConst.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct TIME_ZONE_INFORMATION
		{
			public Int32 Bias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string StandardName;
			public SYSTEMTIME StandardDate;
			public Int32 StandardBias;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string DaylightName;
			public SYSTEMTIME DaylightDate;
			public Int32 DaylightBias;
		}

		/// <summary>
		/// Eight 16-bit fields in the order the native SYSTEMTIME has them.
		/// </summary>
		struct SYSTEMTIME
		{
			public ushort wYear;
			public ushort wMonth;
			public ushort wDayOfWeek;
			public ushort wDay;
			public ushort wHour;
			public ushort wMinute;
			public ushort wSecond;
			public ushort wMilliseconds;
		}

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
			Common.Log("frmDateTime disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlDateTime = new System.Windows.Forms.Panel();
			this.lblDate = new System.Windows.Forms.Label();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.lblTime = new System.Windows.Forms.Label();
			this.dtpTime = new System.Windows.Forms.DateTimePicker();
			this.lblZone = new System.Windows.Forms.Label();
			this.cbZone = new System.Windows.Forms.ComboBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlDateTime.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDate
			// 
			this.lblDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblDate.Location = new System.Drawing.Point(6, 6);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(208, 18);
			this.lblDate.Text = "Tarih";
			// 
			// dtpDate
			// 
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDate.Location = new System.Drawing.Point(6, 24);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(208, 22);
			this.dtpDate.TabIndex = 0;
			// 
			// lblTime
			// 
			this.lblTime.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblTime.Location = new System.Drawing.Point(6, 52);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(208, 18);
			this.lblTime.Text = "Saat";
			// 
			// dtpTime
			// 
			this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.dtpTime.ShowUpDown = true;
			this.dtpTime.Location = new System.Drawing.Point(6, 70);
			this.dtpTime.Name = "dtpTime";
			this.dtpTime.Size = new System.Drawing.Size(208, 22);
			this.dtpTime.TabIndex = 1;
			// 
			// lblZone
			// 
			this.lblZone.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblZone.Location = new System.Drawing.Point(6, 98);
			this.lblZone.Name = "lblZone";
			this.lblZone.Size = new System.Drawing.Size(208, 18);
			this.lblZone.Text = "Saat Dilimi";
			// 
			// cbZone
			// 
			this.cbZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbZone.Location = new System.Drawing.Point(6, 116);
			this.cbZone.Name = "cbZone";
			this.cbZone.Size = new System.Drawing.Size(208, 22);
			this.cbZone.TabIndex = 2;
			// 
			// pnlDateTime
			// 
			this.pnlDateTime.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlDateTime.Controls.Add(this.cbZone);
			this.pnlDateTime.Controls.Add(this.lblZone);
			this.pnlDateTime.Controls.Add(this.dtpTime);
			this.pnlDateTime.Controls.Add(this.lblTime);
			this.pnlDateTime.Controls.Add(this.dtpDate);
			this.pnlDateTime.Controls.Add(this.lblDate);
			this.pnlDateTime.Location = new System.Drawing.Point(8, 12);
			this.pnlDateTime.Name = "pnlDateTime";
			this.pnlDateTime.Size = new System.Drawing.Size(224, 146);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			this.mainMenu.MenuItems.Add(this.miOK);
			// 
			// miCancel
			// 
			this.miCancel.Text = "İptal";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// miOK
			// 
			this.miOK.Text = "Tamam";
			this.miOK.Click += new System.EventHandler(this.miOK_Click);
			// 
			// frmDateTime
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlDateTime);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmDateTime";
			this.Text = "Focus";
			this.pnlDateTime.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// Read before the clock changes so the log keeps the time that was replaced.
			DateTime oldValue = DateTime.Now;
			// Date from the first picker plus the time of day, seconds included, from the second.
			DateTime newValue = dtpDate.Value.Date.Add(dtpTime.Value.TimeOfDay);
			int gmtIndex = cbZone.SelectedIndex;

			// Neither native call's result is checked and an exception from either is ignored, so
			// the log below is written even if the device clock did not change.
			try
			{
				TIME_ZONE_INFORMATION tzi = new TIME_ZONE_INFORMATION();
				// Bias is the minutes added to local time to reach UTC, so index 15 (GMT+03:00)
				// gives -(15 - 12) * 60 = -180; the daylight fields stay zero.
				tzi.Bias = -(gmtIndex - 12) * 60;
				tzi.StandardName = cbZone.Text;
				tzi.DaylightName = cbZone.Text;
				SetTimeZoneInformation(ref tzi);

				// The zone is set first so the local time below is taken in the new zone;
				// wDayOfWeek and wMilliseconds stay 0.
				SYSTEMTIME st = new SYSTEMTIME();
				st.wYear = (ushort)newValue.Year;
				st.wMonth = (ushort)newValue.Month;
				st.wDay = (ushort)newValue.Day;
				st.wHour = (ushort)newValue.Hour;
				st.wMinute = (ushort)newValue.Minute;
				st.wSecond = (ushort)newValue.Second;
				SetLocalTime(ref st);
			}
			catch
			{
			}

			// 0 when no salesman is logged in.
			int salesmanId = (clsDB.SalesmanLogged != null ? clsDB.SalesmanLogged.ID : 0);
			// On a failed log the form stays open, though the clock and zone have already been
			// set.
			if (!DB.SaveDateLog(salesmanId, oldValue, newValue, gmtIndex))
			{
				MessageBox.Show(Resource.Get("transactionfailed"));
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
