/*
 * Windows Forms dialog that shows the vehicle's last stored meter reading, in kilometres, and its
 * last service date, lets the user edit both, and saves them through the database object passed to
 * the constructor. On load, the stored meter value is divided by 1000 for display. That text is
 * also parsed into lastVehicleMeter, which the OK handler compares against when kilometres are
 * mandatory. Either menu item closes the dialog by setting DialogResult.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using bravaNia.Utils;
using bravaNia.DB;

namespace bravaNia.src.GUI
{
	public class frmVehicle : Form
	{
		// controls
		private Panel panel1;
		private Label label1;
		private TextBox txtKM;			
		private Label label2;
		private MainMenu mainMenu;
		private MenuItem miCancel;
		private MenuItem miOK;
		private DateTimePicker dateTimePicker;
		
		// other data
		private clsDB DB;
		/// <summary>
		/// Last stored reading in kilometres; stays 0 if parsing on load fails.
		/// </summary>
		private double lastVehicleMeter;
		private System.ComponentModel.IContainer components;

		public frmVehicle(clsDB DB)
		{
			InitializeComponent();
			InitializeMyComponent();

			this.DB = DB;
		}

		private void InitializeMyComponent()
		{
			this.label1.Text = Resource.Get("frmVehicle.vehiclekm");
			this.label2.Text = Resource.Get("frmVehicle.lastservicetime");

			this.miCancel.Text = Resource.Get("general.menu.cancel");
			this.miOK.Text = Resource.Get("general.menu.ok");
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );

			Common.Log("frmVehicle disposed");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.txtKM = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.panel1.Controls.Add(this.dateTimePicker);
			this.panel1.Controls.Add(this.txtKM);
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Location = new System.Drawing.Point(8, 12);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(224, 120);
			// 
			// txtKM
			// 
			this.txtKM.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular);
			this.txtKM.Location = new System.Drawing.Point(8, 24);
			this.txtKM.Name = "txtKM";
			this.txtKM.Size = new System.Drawing.Size(208, 22);
			this.txtKM.TabIndex = 1;
			this.txtKM.TextChanged += new System.EventHandler(this.txtKM_TextChanged);
			this.txtKM.GotFocus += new System.EventHandler(this.txtKM_GotFocus);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 22);
			this.label1.Text = "kilometre_";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(8, 64);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(211, 16);
			this.label2.Text = "date_";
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
			// dateTimePicker
			// 
			this.dateTimePicker.Location = new System.Drawing.Point(8, 80);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new System.Drawing.Size(208, 22);
			this.dateTimePicker.TabIndex = 1;
			// 
			// frmVehicle
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.panel1);
			this.Menu = this.mainMenu;
			this.Name = "frmVehicle";
			this.Text = "Focus";
			this.Load += new System.EventHandler(this.frmVehicle_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmVehicle_Load(object sender, EventArgs e)
		{			      			
			// get last vehicle information and only display it
			this.txtKM.Text = ((double)(this.DB.getLastVehicleMeterMeter() / 1000.0)).ToString();

			// Parses the displayed text so the comparison uses the same kilometre units as user
			// input, e.g. stored 123456 shows as 123.456.
			try
			{
				this.lastVehicleMeter = StrTokenizer.ParseDouble(this.txtKM.Text);
			}
			catch {}
			
			this.dateTimePicker.Value = this.DB.getLastVehicleMeterServiceDate();
		}

		private void txtKM_TextChanged(object sender, EventArgs e)
		{
		
		}

		private void txtKM_GotFocus(object sender, EventArgs e)
		{
			Common.ShowInputPanel();
		}

		private void miCancel_Click(object sender, EventArgs e)
		{
			// When kilometres are mandatory, cancelling is refused, so the user must confirm a new
			// reading.
			if (Settings.IsKmMandatory)
			{
                MessageBox.Show(Resource.Get("frmVehicle.lastKmCannotBiggerThanCurrent"), "Focus", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return;
			}
			else
			{
				this.DialogResult = DialogResult.Cancel;
			}			
		}

		/// <summary>
		/// Ok button clicked
		/// </summary>
		private void miOK_Click(object sender, EventArgs e)
		{
			// parse value in string
			double KM = 0.0;
				bool ok = false;
				
			try
			{
				KM = StrTokenizer.ParseDouble(this.txtKM.Text);
				// Accepts only values below one million kilometres; a parse failure also leaves ok
				// false.
				if (KM < 1000 * 1000)
				{
					ok = true;
				}
			}
			catch {}
				
			// The saved value is multiplied back by 1000 and truncated to int, so 123.4567 km is
			// stored as 123456.
			if (ok)
			{
				// check vehicle km
				if (Settings.IsKmMandatory && lastVehicleMeter >= KM)
				{
					// With mandatory kilometres the entry must be strictly greater than the last
					// reading; an equal value is rejected too.
					MessageBox.Show(Resource.Get("frmVehicle.lastKmCannotBiggerThanCurrent"), "Focus", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
				}
					
				// save vehicle information
				this.DB.saveVehicleMeter((int)(KM * 1000.0), this.dateTimePicker.Value);
					
				this.DialogResult = DialogResult.OK;
			}
			else
			{				
                MessageBox.Show(Resource.Get("frmVehicle.kmmustbenumber"), "Focus", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}						
		}
	}
}
