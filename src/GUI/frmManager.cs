/*
 * Asks for a salesman and a route, and makes both combo boxes public so the caller can read their
 * selected values. The constructor binds the salesman names from the database and a route table
 * that gets an extra display column. OK refuses to close until both lists have a selection.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	/// <summary>
	/// Manager's data fetch: picks the salesman and the route whose customers' shelf data
	/// frmMain then fetches from the mobile server.
	/// </summary>
	public class frmManager : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ComboBox cbSalesman;
		public System.Windows.Forms.ComboBox cbRoute;

		private System.Windows.Forms.Panel pnlManager;
		private System.Windows.Forms.Label lblSalesman;
		private System.Windows.Forms.Label lblRoute;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem miCancel;
		private System.Windows.Forms.MenuItem miOK;
		private System.ComponentModel.IContainer components;

		public frmManager()
		{
			InitializeComponent();
			lblSalesman.Text = Resource.Get("frmManager.salesman");
			lblRoute.Text = Resource.Get("frmManager.route");
			miOK.Text = Resource.Get("general.menu.ok");
			miCancel.Text = Resource.Get("general.menu.cancel");

			clsDB DB = clsDB.self;
			// With ValueMember "ID", SelectedValue gives the salesman's ID, not the name shown.
			cbSalesman.DataSource = DB.getSalesmanNameDataTable();
			cbSalesman.DisplayMember = "Name";
			cbSalesman.ValueMember = "ID";

			DataTable routes = DB.getRouteSampleTable2();
			// ROUTE_TEXT is used only for display and the value stays MAIN_ID. A row with MAIN_ID
			// 12 shows as "12 - " followed by its ROUTE_DAY as a short date in the device culture.
			routes.Columns.Add("ROUTE_TEXT", typeof(string));
			foreach (DataRow row in routes.Rows)
			{
				row["ROUTE_TEXT"] = row["MAIN_ID"].ToString() + " - " + Convert.ToDateTime(row["ROUTE_DAY"]).ToShortDateString();
			}
			cbRoute.DataSource = routes;
			cbRoute.DisplayMember = "ROUTE_TEXT";
			cbRoute.ValueMember = "MAIN_ID";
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
			Common.Log("frmManager disposed");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pnlManager = new System.Windows.Forms.Panel();
			this.lblSalesman = new System.Windows.Forms.Label();
			this.cbSalesman = new System.Windows.Forms.ComboBox();
			this.lblRoute = new System.Windows.Forms.Label();
			this.cbRoute = new System.Windows.Forms.ComboBox();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miCancel = new System.Windows.Forms.MenuItem();
			this.miOK = new System.Windows.Forms.MenuItem();
			this.pnlManager.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSalesman
			// 
			this.lblSalesman.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblSalesman.Location = new System.Drawing.Point(6, 6);
			this.lblSalesman.Name = "lblSalesman";
			this.lblSalesman.Size = new System.Drawing.Size(208, 18);
			this.lblSalesman.Text = "Satıcı";
			// 
			// cbSalesman
			// 
			this.cbSalesman.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSalesman.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.cbSalesman.Location = new System.Drawing.Point(6, 24);
			this.cbSalesman.Name = "cbSalesman";
			this.cbSalesman.Size = new System.Drawing.Size(208, 22);
			this.cbSalesman.TabIndex = 0;
			// 
			// lblRoute
			// 
			this.lblRoute.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblRoute.Location = new System.Drawing.Point(6, 52);
			this.lblRoute.Name = "lblRoute";
			this.lblRoute.Size = new System.Drawing.Size(208, 18);
			this.lblRoute.Text = "Rota";
			// 
			// cbRoute
			// 
			this.cbRoute.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRoute.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
			this.cbRoute.Location = new System.Drawing.Point(6, 70);
			this.cbRoute.Name = "cbRoute";
			this.cbRoute.Size = new System.Drawing.Size(208, 22);
			this.cbRoute.TabIndex = 1;
			// 
			// pnlManager
			// 
			this.pnlManager.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pnlManager.Controls.Add(this.cbRoute);
			this.pnlManager.Controls.Add(this.lblRoute);
			this.pnlManager.Controls.Add(this.cbSalesman);
			this.pnlManager.Controls.Add(this.lblSalesman);
			this.pnlManager.Location = new System.Drawing.Point(8, 12);
			this.pnlManager.Name = "pnlManager";
			this.pnlManager.Size = new System.Drawing.Size(224, 100);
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
			// frmManager
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.SteelBlue;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.ControlBox = false;
			this.Controls.Add(this.pnlManager);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "frmManager";
			this.Text = "Focus";
			this.pnlManager.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void miOK_Click(object sender, System.EventArgs e)
		{
			// frmMain casts both selected values to int.
			if (cbSalesman.SelectedValue == null || cbRoute.SelectedValue == null)
			{
				// SelectedValue is null when a list is empty, so an empty table keeps the dialog
				// open behind this message.
				MessageBox.Show(Resource.Get("frmManager.selectsalesmanandroute"));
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
