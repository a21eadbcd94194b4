/*
 * Waits for a GPS fix and stamps it on the visit. Load checks that a receiver port is set, then
 * starts a reader and a one-second timer. Each tick polls the reader, and the first reading with
 * both coordinates non-zero is written to the visit and ends the dialog with OK. Running past the
 * time-out ends it with Cancel. Closed stops the timer and terminates the reader however the
 * dialog ended.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using bravaNia.DTO;
using bravaNia.Utils;
using GPS;

namespace bravaNia.GUI
{
	/// <summary>
	/// Takes a position for the visit: reads the GPS receiver (GPSReading) until it gives a
	/// position, writes it to the visit (HasGPS, Latitude, Longitude, GPSTime) and closes with
	/// OK. Cancel stops the receiver and leaves the visit without a position.
	/// </summary>
	public class frmGPS : System.Windows.Forms.Form
	{
		private clsVisit visit;
		private GPSReading gps;
		private DateTime startTime;

		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Timer tmrGPS;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.ComponentModel.IContainer components;

		public frmGPS(clsVisit visit)
		{
			this.visit = visit;
			InitializeComponent();
			lblStatus.Text = Resource.Get("frmGPS.searching");
			miCancel.Text = Resource.Get("general.menu.cancel");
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
			Common.Log("frmGPS disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblStatus = new System.Windows.Forms.Label();
			this.tmrGPS = new System.Windows.Forms.Timer(this.components);
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// lblStatus
			// 
			this.lblStatus.BackColor = System.Drawing.SystemColors.Info;
			this.lblStatus.Location = new System.Drawing.Point(3, 60);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(234, 60);
			this.lblStatus.Text = "GPS konumu aranıyor...";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tmrGPS
			// 
			this.tmrGPS.Interval = 1000;
			this.tmrGPS.Tick += new System.EventHandler(this.tmrGPS_Tick);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.Add(this.miCancel);
			// 
			// miCancel
			// 
			this.miCancel.Text = "İptal";
			this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
			// 
			// frmGPS
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.lblStatus);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmGPS";
			this.Text = "GPS";
			this.Load += new System.EventHandler(this.frmGPS_Load);
			this.Closed += new System.EventHandler(this.frmGPS_Closed);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmGPS_Load(object sender, System.EventArgs e)
		{
			// Without a receiver port there is nothing to read (as frmMain.StartGPS).
			if (Settings.GPSPortName == null || Settings.GPSPortName == "")
			{
				MessageBox.Show(Resource.Get("frmGPS.notfound"));
				DialogResult = DialogResult.Cancel;
				return;
			}
			// startTime is the base for both the time-out and the elapsed seconds shown in the
			// status label.
			startTime = DateTime.Now;
			gps = new GPSReading();
			tmrGPS.Enabled = true;
		}

		private void tmrGPS_Tick(object sender, System.EventArgs e)
		{
			double latitude;
			double longitude;
			double speed;
			double heading;
			DateTime date;
			gps.GetDATA(out latitude, out longitude, out speed, out heading, out date);
			// A zero latitude or longitude counts as no fix yet. The receiver's date is ignored,
			// and GPSTime is taken from the device clock.
			if (latitude != 0 && longitude != 0)
			{
				tmrGPS.Enabled = false;
				visit.HasGPS = true;
				visit.Latitude = latitude;
				visit.Longitude = longitude;
				visit.GPSTime = DateTime.Now;
				DialogResult = DialogResult.OK;
				return;
			}
			// Same time-out as the GPS track of the main screen, which also falls back to 180 s.
			int timeOut = Settings.GPSTimeOut > 0 ? Settings.GPSTimeOut : 180;
			if (DateTime.Now.Subtract(startTime).TotalSeconds >= timeOut)
			{
				tmrGPS.Enabled = false;
				MessageBox.Show(Resource.Get("frmGPS.notfound"));
				DialogResult = DialogResult.Cancel;
				return;
			}
			lblStatus.Text = Resource.Get("frmGPS.searching") + " " + (int)DateTime.Now.Subtract(startTime).TotalSeconds;
		}

		private void frmGPS_Closed(object sender, System.EventArgs e)
		{
			tmrGPS.Enabled = false;
			// gps is still null when Load cancelled for a missing port, so there is then no reader
			// to terminate.
			if (gps != null)
			{
				gps.Terminate();
				gps = null;
			}
		}

		private void miCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
	}
}
