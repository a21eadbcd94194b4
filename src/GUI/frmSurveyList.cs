/*
 * Shows the surveys read from the database in a list and lets the user open one for the given
 * customer. The constructor first builds the designer layout, then adds image buttons scaled to
 * the display, then fills the list from the survey reader. Each row keeps its survey ID in a
 * zero-width column. Choosing a row opens frmSurvey modally with that ID, and when that form
 * returns OK this one ends with OK. The caller reads the chosen ID through getSelectedSurvey, and
 * the exit button ends the form with Cancel.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using bravaNia.Utils;
using bravaNia.DB;
using bravaNia.SqlCommon;

namespace bravaNia.GUI {
    public class frmSurveyList : System.Windows.Forms.Form {
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView listSurvey;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        frmSurvey surveyForm;
        clsDB DB;
        int customerID;
        int selectedSurvey;

        private FancyButton btnExit;
        private FancyButton btnGoSurvey;
        /// <summary>
        /// Gerekli tasar?merc?n?n de?i?kenlerini kullan?r.
        /// </summary>
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Adds the two image buttons in code and relabels the survey column; it must run after
		/// InitializeComponent because it uses panel1 and listSurvey, which are created there.
		/// </summary>
		private void InitializeMyComponent()
		{
			System.Drawing.SizeF res;
			res = this.CurrentAutoScaleDimensions;
			  
			System.Drawing.SizeF resize;
			// A current scale width of 192 is twice the 96 set in InitializeComponent, so every
			// position and size below is doubled, e.g. btnExit at 69,232 becomes 138,464; any
			// other scale keeps the base values.
			if (res.Width == 192f)
				resize = new System.Drawing.SizeF(2, 2);
			else
				resize = new System.Drawing.SizeF(1, 1);


            btnExit = new FancyButton();
            btnExit.Location = new System.Drawing.Point(69 * ((int)resize.Width),
                232 * ((int)resize.Height));
            btnExit.Size = new System.Drawing.Size(102 * ((int)resize.Width),
                35 * ((int)resize.Height));
            btnExit.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(@"bravaNia.img.kapat.gif"));
            btnExit.ImagePressed = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(@"bravaNia.img.kapat2.gif"));
            btnExit.Click += new EventHandler(btnExit_Click);
            Controls.Add(btnExit);
            
            btnGoSurvey = new FancyButton();
            btnGoSurvey.Location = new System.Drawing.Point(56 * ((int)resize.Width),
                160 * ((int)resize.Height));
            btnGoSurvey.Size = new System.Drawing.Size(111 * ((int)resize.Width),
                28 * ((int)resize.Height));
            btnGoSurvey.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(@"bravaNia.img.secilianket.gif"));
            btnGoSurvey.Click += new EventHandler(btnGoSurvey_Click);
            // This button sits inside panel1, so its location is relative to the panel rather than
            // to the form, unlike btnExit.
            panel1.Controls.Add(btnGoSurvey);

            // Index 2 is columnHeader2, because the columns are added in the order columnHeader3,
            // columnHeader1, columnHeader2.
            listSurvey.Columns[2].Text = Resource.Get("surveys");
		}

        public frmSurveyList(clsDB DB, int customerID) {
            InitializeComponent();

            InitializeMyComponent();

            this.DB = DB;
            this.customerID = customerID;

            // Each row becomes an item whose first cell is blank (the narrow first column), with
            // the ID in sub-item 1 under the zero-width column and the name in sub-item 2;
            // btnGoSurvey_Click reads them back by these indexes.
            SqlCommonDataReader sr = DB.getSurveyReader();
            while(sr.Read()) {
                ListViewItem item = new ListViewItem();
                item.Text = "";
                item.SubItems.Add(sr["ID"].ToString());
                item.SubItems.Add(sr["Name"].ToString());
                listSurvey.Items.Add(item);
            }
            sr.Close();
        }

        /// <summary>
        /// Returns 0 until a survey has been opened through btnGoSurvey_Click, and afterwards the
        /// last opened ID, even if that survey form did not end with OK.
        /// </summary>
        public int getSelectedSurvey() {
            return selectedSurvey;
        }

        /// <summary>
        /// Kullan?lan t?m kaynaklar? temizleyin.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if(components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );

            // Logs after base disposal on both the disposing and non-disposing paths.
            Common.Log("frmSurveyList disposed");
        }

        #region Windows Formu Tasar?mc? taraf?ndan olu?turulan kod
        /// <summary>
        /// Tasar?mc? deste?i i?in gerekli metot - bu metodun 
        /// i?eri?ini kod d?zenleyici ile de?i?tirmeyin.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.listSurvey = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel1.Controls.Add(this.listSurvey);
            this.panel1.Location = new System.Drawing.Point(9, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(222, 200);
            // 
            // listSurvey
            // 
            this.listSurvey.Columns.Add(this.columnHeader3);
            this.listSurvey.Columns.Add(this.columnHeader1);
            this.listSurvey.Columns.Add(this.columnHeader2);
            this.listSurvey.FullRowSelect = true;
            this.listSurvey.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listSurvey.Location = new System.Drawing.Point(10, 15);
            this.listSurvey.Name = "listSurvey";
            this.listSurvey.Size = new System.Drawing.Size(199, 137);
            this.listSurvey.TabIndex = 0;
            this.listSurvey.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 20;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ID#";
            this.columnHeader1.Width = 0;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Anketler";
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader2.Width = 150;
            // 
            // frmSurveyList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSurveyList";
            this.Text = "Anket Listesi";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnExit_Click(object sender, EventArgs e) {
            // On a form shown modally, setting DialogResult closes it and returns Cancel to the
            // caller.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnGoSurvey_Click(object sender, EventArgs e) {
            // With no row selected the click does nothing.
            if(listSurvey.SelectedIndices.Count > 0) {
                int id = listSurvey.SelectedIndices[0];

                // The survey ID is parsed from the text of the hidden column's cell.
                String tmpSurveyID = listSurvey.Items[id].SubItems[1].Text;
                String surveyName = listSurvey.Items[id].SubItems[2].Text;
                
                this.selectedSurvey = Convert.ToInt32(tmpSurveyID);
                this.surveyForm = new frmSurvey(this.DB, this.selectedSurvey, this.customerID);
                // Only an OK result from the survey form ends this list with OK; any other result
                // leaves the list open for another choice.
                if(Common.ShowDialog(this.surveyForm) == DialogResult.OK) {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
