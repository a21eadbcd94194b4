/*
 * A splash form that shows a logo chosen by the in-store setting, the version text, a loading text
 * and a progress bar. A 200 ms timer, started on Load, sets initialized on its first tick. On
 * every tick it copies the database object's two progress counters into the bar, clamping them
 * first so the bar always gets a valid range.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Splash screen shown while the database is built. initialized is set once the form is
	/// shown (frmMain's loader thread waits for it before CreateDbStructure); the progress bar
	/// follows DB.referencedProgresbar, and frmMain closes the form when the build ends.
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		/// <summary>
		/// Turns true only on the first timer tick and is never set back to false.
		/// </summary>
		public bool initialized = false;

		private clsDB DB;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblLoading;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Timer tmrProgress;
		private System.ComponentModel.IContainer components;

		public frmAbout(clsDB DB)
		{
			this.DB = DB;
			InitializeComponent();
			InitializeMyComponent();
		}

		private void InitializeMyComponent()
		{
			if (Settings.InstoreOnly)
			{
				this.pictureBox1.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.mt_logo_store.png"));
			}
			else
			{
				this.pictureBox1.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.mt_logo_sales.png"));
			}
			this.lblVersion.Text = Resource.Get("frmAbout.version") + Settings.Version;
			this.lblLoading.Text = Resource.Get("frmAbout.loading");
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
			// The log line is written after the base dispose has run.
			Common.Log("frmAbout disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblLoading = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.tmrProgress = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(0, 40);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(240, 56);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			// 
			// lblVersion
			// 
			this.lblVersion.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblVersion.ForeColor = System.Drawing.Color.White;
			this.lblVersion.Location = new System.Drawing.Point(8, 110);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(224, 20);
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// lblLoading
			// 
			this.lblLoading.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.lblLoading.ForeColor = System.Drawing.Color.White;
			this.lblLoading.Location = new System.Drawing.Point(8, 160);
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Size = new System.Drawing.Size(224, 20);
			this.lblLoading.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(24, 184);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(192, 16);
			// 
			// tmrProgress
			// 
			this.tmrProgress.Interval = 200;
			this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
			// 
			// frmAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lblLoading);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.pictureBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmAbout_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmAbout_Load(object sender, System.EventArgs e)
		{
			tmrProgress.Enabled = true;
		}

		private void tmrProgress_Tick(object sender, System.EventArgs e)
		{
			// The first tick comes once the form is on the screen.
			initialized = true;
			int max = DB.referencedMaxProgresbar;
			int value = DB.referencedProgresbar;
			// Clamping keeps the bar's range valid: a maximum of 0 becomes 1, a value of 7 against
			// a maximum of 5 becomes 5, and a negative value becomes 0.
			if (max < 1)
			{
				max = 1;
			}
			if (value > max)
			{
				value = max;
			}
			if (value < 0)
			{
				value = 0;
			}
			// Maximum is set before Value so that the new value is checked against the new range
			// and not the old one.
			progressBar.Maximum = max;
			progressBar.Value = value;
		}
	}
}
