/*
 * Shows a customer group's checklist questions in a grid and records the user's answers in an
 * in-memory table. The constructor loads the survey list into a combo box with an "all" entry. It
 * then builds and styles the detail table and copies the question rows into it from the database.
 * Tapping a row's answer opens a panel of input controls built from the row's TYPE, and OK turns
 * those controls into an answer string plus readable text via GetAnswer. The survey combo filters
 * the grid by SURVEY_ID, and the menu items only set DialogResult, leaving the answers in
 * dtCheckListDetail.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Runtime;
using System.Data;
using bravaNia.Utils;
using bravaNia.DB; 

namespace bravaNia.GUI
{
	public class frmCheckList : System.Windows.Forms.Form
	{
		public frmCheckList(clsDB db, string CustomerGroupId)
		{
            // DB must be assigned before the populate calls use it, and the detail table must
            // exist before its style is added and rows are copied into it.
            InitializeComponent();
			DB = db;
            populateCbSurvey(CustomerGroupId);
            createCheckListDetailDataTable();
            createCheckListDetailDataTableStyle(); 
            populateCheckListDetailDataTable(CustomerGroupId); 
		} 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
			// Logged after base disposal, so it runs whether or not disposing is true.
			Common.Log("frmCheckList disposed"); 
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mnCancel = new System.Windows.Forms.MenuItem();
            this.mnOK = new System.Windows.Forms.MenuItem();
            this.cbSurvey = new System.Windows.Forms.ComboBox();
            this.dgDetails = new System.Windows.Forms.DataGrid();
            this.pnOptions = new System.Windows.Forms.Panel();
            this.pnContainer = new System.Windows.Forms.Panel();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.pnBorderBottom = new System.Windows.Forms.Panel();
            this.pnBorderLeft = new System.Windows.Forms.Panel();
            this.pnBorderTop = new System.Windows.Forms.Panel();
            this.pnBorderRight = new System.Windows.Forms.Panel();
            this.pnAddCartHeader = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblNameDisplay = new System.Windows.Forms.Label();
            this.pnOptions.SuspendLayout();
            this.pnAddCartHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.mnCancel);
            this.mainMenu.MenuItems.Add(this.mnOK);
            // 
            // mnCancel
            // 
            this.mnCancel.Text = "İptal";
            this.mnCancel.Click += new System.EventHandler(this.mnCancel_Click);
            // 
            // mnOK
            // 
            this.mnOK.Text = "Kaydet";
            this.mnOK.Click += new System.EventHandler(this.mnOK_Click);
            // 
            // cbSurvey
            // 
            this.cbSurvey.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbSurvey.Location = new System.Drawing.Point(0, 0);
            this.cbSurvey.Name = "cbSurvey";
            this.cbSurvey.Size = new System.Drawing.Size(240, 22);
            this.cbSurvey.TabIndex = 0;
            this.cbSurvey.SelectedIndexChanged += new System.EventHandler(this.cbSurvey_SelectedIndexChanged);
            // 
            // dgDetails
            // 
            this.dgDetails.BackgroundColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
            this.dgDetails.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dgDetails.Location = new System.Drawing.Point(0, 49);
            this.dgDetails.Name = "dgDetails";
            this.dgDetails.RowHeadersVisible = false;
            this.dgDetails.Size = new System.Drawing.Size(240, 219);
            this.dgDetails.TabIndex = 1;
            this.dgDetails.CurrentCellChanged += new System.EventHandler(this.dgDetails_CurrentCellChanged);
            this.dgDetails.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgDetails_MouseDown);
            // 
            // pnOptions
            // 
            this.pnOptions.Controls.Add(this.pnContainer);
            this.pnOptions.Controls.Add(this.lblQuestion);
            this.pnOptions.Controls.Add(this.pnBorderBottom);
            this.pnOptions.Controls.Add(this.pnBorderLeft);
            this.pnOptions.Controls.Add(this.pnBorderTop);
            this.pnOptions.Controls.Add(this.pnBorderRight);
            this.pnOptions.Controls.Add(this.pnAddCartHeader);
            this.pnOptions.Location = new System.Drawing.Point(5, 27);
            this.pnOptions.Name = "pnOptions";
            this.pnOptions.Size = new System.Drawing.Size(230, 237);
            this.pnOptions.Visible = false;
            this.pnOptions.GotFocus += new System.EventHandler(this.pnOptions_GotFocus);
            // 
            // pnContainer
            // 
            this.pnContainer.AutoScroll = true;
            this.pnContainer.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnContainer.Location = new System.Drawing.Point(8, 79);
            this.pnContainer.Name = "pnContainer";
            this.pnContainer.Size = new System.Drawing.Size(214, 150);
            // 
            // lblQuestion
            // 
            this.lblQuestion.BackColor = System.Drawing.SystemColors.Info;
            this.lblQuestion.Location = new System.Drawing.Point(8, 31);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(214, 45);
            this.lblQuestion.Text = "lblQuestion";
            // 
            // pnBorderBottom
            // 
            this.pnBorderBottom.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnBorderBottom.Location = new System.Drawing.Point(2, 235);
            this.pnBorderBottom.Name = "pnBorderBottom";
            this.pnBorderBottom.Size = new System.Drawing.Size(226, 2);
            // 
            // pnBorderLeft
            // 
            this.pnBorderLeft.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnBorderLeft.Location = new System.Drawing.Point(0, 2);
            this.pnBorderLeft.Name = "pnBorderLeft";
            this.pnBorderLeft.Size = new System.Drawing.Size(2, 235);
            // 
            // pnBorderTop
            // 
            this.pnBorderTop.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnBorderTop.Location = new System.Drawing.Point(0, 0);
            this.pnBorderTop.Name = "pnBorderTop";
            this.pnBorderTop.Size = new System.Drawing.Size(228, 2);
            // 
            // pnBorderRight
            // 
            this.pnBorderRight.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnBorderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnBorderRight.Location = new System.Drawing.Point(228, 0);
            this.pnBorderRight.Name = "pnBorderRight";
            this.pnBorderRight.Size = new System.Drawing.Size(2, 237);
            // 
            // pnAddCartHeader
            // 
            this.pnAddCartHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.pnAddCartHeader.Controls.Add(this.btnOK);
            this.pnAddCartHeader.Controls.Add(this.btnCancel);
            this.pnAddCartHeader.Location = new System.Drawing.Point(0, 1);
            this.pnAddCartHeader.Name = "pnAddCartHeader";
            this.pnAddCartHeader.Size = new System.Drawing.Size(230, 24);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnOK.Location = new System.Drawing.Point(177, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(48, 18);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Location = new System.Drawing.Point(127, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(48, 18);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "X";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblNameDisplay
            // 
            this.lblNameDisplay.BackColor = System.Drawing.SystemColors.Info;
            this.lblNameDisplay.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblNameDisplay.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.lblNameDisplay.Location = new System.Drawing.Point(0, 22);
            this.lblNameDisplay.Name = "lblNameDisplay";
            this.lblNameDisplay.Size = new System.Drawing.Size(240, 28);
            this.lblNameDisplay.Text = "Focus Check List";
            // 
            // frmCheckList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.pnOptions);
            this.Controls.Add(this.dgDetails);
            this.Controls.Add(this.lblNameDisplay);
            this.Controls.Add(this.cbSurvey);
            this.Menu = this.mainMenu;
            this.Name = "frmCheckList";
            this.Text = "Check List";
            this.pnOptions.ResumeLayout(false);
            this.pnAddCartHeader.ResumeLayout(false);
            this.ResumeLayout(false);

		} 
		#endregion

		#region Fields
        private IContainer components;
		private MainMenu mainMenu;
        private ComboBox cbSurvey;
        private MenuItem mnCancel;
        private MenuItem mnOK;
        private DataGrid dgDetails;
        private Panel pnOptions;
        private Panel pnBorderBottom;
        private Panel pnBorderLeft;
        private Panel pnBorderTop;
        private Panel pnBorderRight;
        private Panel pnAddCartHeader;
        private Button btnOK;
        private Button btnCancel; 
        private Panel pnContainer;
        private Label lblQuestion;
        private Label lblNameDisplay; 
		#endregion

		#region Class Methods 
        /// <summary>
        /// Public so the caller can read the ANSWER and ANSWER_TEXT values after the dialog closes.
        /// </summary>
        public DataTable dtCheckListDetail;
        /// <summary>
        /// Row of the filtered default view being edited; set by dgDetails_MouseDown and written by
        /// GetAnswer.
        /// </summary>
        private DataRowView selectedRow;
        private clsDB DB; 
        /// <summary>
        /// Copied from the selected row's TYPE: 1 builds a text box, 2 a combo box and 3
        /// checkboxes; GetAnswer switches on the same value.
        /// </summary>
        private int DetailType;
        /// <summary>
        /// Input controls currently in pnContainer, in creation order; GetAnswer reads them by
        /// index, so HideOptionsPanel clears this list together with the panel.
        /// </summary>
        private ArrayList controls = new ArrayList(); 
        
        #region Populating DataTables 

        private void populateCbSurvey(string CustomerGroupId)
        {
            // dr[0] and dr[1] rely on the table's first two columns being the ID and name; the row
            // with ID -1 is inserted at index 0 as the "all" entry.
            DataTable dtCheckList = DB.getCheckListDataTable(CustomerGroupId); 
            DataRow dr = dtCheckList.NewRow(); 
            dr[0] = -1;
            dr[1] = " - TÜMÜ -"; 
            dtCheckList.Rows.InsertAt(dr, 0); 
            cbSurvey.DataSource = dtCheckList;
            cbSurvey.DisplayMember = "Name";
            cbSurvey.ValueMember = "ID"; 
            try
            {
                // Setting -1 before 0 makes SelectedIndexChanged fire even if the index was
                // already 0; any exception from that is swallowed.
                cbSurvey.SelectedIndex = -1; 
                cbSurvey.SelectedIndex = 0; 
            }
            catch { }
        }

        /// <summary>
        /// ANSWER holds free text for type 1, or one '1'/'0' flag per option for types 2 and 3;
        /// ANSWER_TEXT holds the readable form shown in the grid.
        /// </summary>
        private void createCheckListDetailDataTable()
        {
            dtCheckListDetail = new DataTable("CHECK_LIST_DETAIL"); 

            DataColumn dc = new DataColumn("ID");
            dc.DataType = System.Type.GetType("System.Int32");
            dc.AllowDBNull = false;
            dc.Caption = "";
            this.dtCheckListDetail.Columns.Add(dc);

            dc = new DataColumn("SURVEY_ID");
            dc.DataType = System.Type.GetType("System.Int32");
            dc.AllowDBNull = true;
            dc.Caption = "";
            this.dtCheckListDetail.Columns.Add(dc);

            dc = new DataColumn("TYPE");
            dc.DataType = System.Type.GetType("System.Int32");
            dc.AllowDBNull = true;
            dc.Caption = "";
            this.dtCheckListDetail.Columns.Add(dc);

            dc = new DataColumn("TEXT");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = "";
            this.dtCheckListDetail.Columns.Add(dc);

            dc = new DataColumn("QUESTION");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = "Soru";
            this.dtCheckListDetail.Columns.Add(dc);

            dc = new DataColumn("ANSWER");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = "";
            this.dtCheckListDetail.Columns.Add(dc);

            dc = new DataColumn("ANSWER_TEXT");
            dc.DataType = System.Type.GetType("System.String");
            dc.AllowDBNull = true;
            dc.Caption = "Yanıt";
            this.dtCheckListDetail.Columns.Add(dc); 

            dgDetails.DataSource = dtCheckListDetail; 
        }

        private void createCheckListDetailDataTableStyle()
        {
            DataGridTableStyle tabIssueStyle = new DataGridTableStyle();
            // The style applies only because this name matches the DataTable name; only QUESTION
            // and ANSWER_TEXT become visible columns.
            tabIssueStyle.MappingName = "CHECK_LIST_DETAIL";
            DataGridColumnStyle colTextBox;

            colTextBox = new DataGridTextBoxColumn();
            colTextBox.HeaderText = "Soru";
            colTextBox.MappingName = "QUESTION";
            colTextBox.NullText = "";
            colTextBox.Width = 120;
            tabIssueStyle.GridColumnStyles.Add(colTextBox);

            colTextBox = new DataGridTextBoxColumn();
            colTextBox.HeaderText = "Yanıt";
            colTextBox.MappingName = "ANSWER_TEXT";
            colTextBox.NullText = "";
            colTextBox.Width = 103;
            tabIssueStyle.GridColumnStyles.Add(colTextBox);

            dgDetails.TableStyles.Add(tabIssueStyle);
        }

        /// <summary>
        /// TEXT is pipe-separated, with the question first and the options after it, e.g.
        /// "Color?|Red|Blue" gives QUESTION "Color?"; ANSWER starts out null.
        /// </summary>
        private void populateCheckListDetailDataTable(string CustomerGroupId)
        {
            DataTable dt = DB.getCheckListDetailDataTable(CustomerGroupId);

            foreach (DataRow dr in dt.Rows)
            {
                DataRow NewDataRow = dtCheckListDetail.NewRow();

                NewDataRow["ID"] = dr["ID"];
                NewDataRow["SURVEY_ID"] = dr["SurveyID"];
                NewDataRow["TYPE"] = dr["Type"];
                NewDataRow["TEXT"] = dr["Text"]; 

                string[] s = NewDataRow["TEXT"].ToString().Split("|".ToCharArray());
                NewDataRow["QUESTION"] = getText(s[0]); 
                    
                dtCheckListDetail.Rows.Add(NewDataRow);
            }
        }

        #endregion

        /// <summary>
        /// Strips a leading ":...:" prefix: ":7:Yes" finds the second colon at 2 and returns "Yes".
        /// ":abc" has no second colon and comes back unchanged, and an empty string throws on
        /// choice[0], so the catch returns it as is.
        /// </summary>
        private string getText(string choice)
        {
            string ret;
            try
            {
                if (choice[0] == ':')
                {
                    int x = choice.IndexOf(':', 1);
                    if (x < 0)
                        ret = choice;
                    else
                        ret = choice.Remove(0, x + 1);
                }
                else
                    ret = choice; 
            }
            catch
            {
                ret = choice; 
            }
            return ret; 
        }

        private void ShowOptionsPanel()
        {
            // Disabling the combo, grid and menu while the panel is open stops selectedRow or the
            // filter from changing under the open controls.
            cbSurvey.Enabled = false;
            dgDetails.Enabled = false;
            foreach (MenuItem item in mainMenu.MenuItems)
            {
                item.Enabled = false;
            }
            pnOptions.Visible = true;
        }

        private void HideOptionsPanel()
        {
            cbSurvey.Enabled = true;
            dgDetails.Enabled = true;
            foreach (MenuItem item in mainMenu.MenuItems)
            {
                item.Enabled = true;
            }
            pnContainer.Controls.Clear();
            controls.Clear(); 
            pnOptions.Visible = false;
        }

        /// <summary>
        /// Example for type 2 with three items and SelectedIndex 1: answer "010" and answerText "No
        /// " with a trailing space; no selection gives "000" and "". Type 3 builds one flag per
        /// checkbox in the same way, and any other type writes empty strings.
        /// </summary>
        private void GetAnswer()
        {
            string answer = "";
            string answerText = ""; 

            switch (DetailType)
            {   
                case 1:
                    TextBox txt = (TextBox)controls[0];
                    answer = txt.Text;
                    answerText = answer; 
                    break;
                
                case 2:
                    ComboBox cb = (ComboBox)controls[0];
                    for (int i = 0; i < cb.Items.Count; i++)
                    {
                        if (i == cb.SelectedIndex)
                        {
                            answer += "1";
                            answerText = answerText + ((ComboBox)controls[0]).Text + " "; 
                        }
                        else
                            answer += "0";
                    }
                    break;
                
                case 3:
                    CheckBox cb2;
                    for (int i = 0; i < controls.Count; i++)
                    {
                        cb2 = (CheckBox)controls[i];
                        if (cb2.Checked)
                        {
                            answer += "1";
                            answerText = answerText + ((CheckBox)controls[i]).Text + " "; 
                        }
                        else
                            answer += "0";
                    }
                    break; 
            }

            selectedRow["ANSWER"] = answer;
            selectedRow["ANSWER_TEXT"] = answerText;  
        }

        #endregion 
        
		#region Event Handlers
        private void mnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void mnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void cbSurvey_SelectedIndexChanged(object sender, EventArgs e)
        {
            string str = ""; 
            try
            {
                // Index 0 is the inserted "all" row, so it clears the filter; otherwise the filter
                // becomes e.g. "SURVEY_ID = 5".
                if (cbSurvey.SelectedIndex > 0)
                    str = "SURVEY_ID = " + cbSurvey.SelectedValue;
                dtCheckListDetail.DefaultView.RowFilter = str;
            }
            catch
            {
            } 
        }
        
        private void btnCancel_Click(object sender, EventArgs e)
        {
            HideOptionsPanel();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            GetAnswer();
            HideOptionsPanel(); 
        }

        private void dgDetails_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;
            DataGrid.HitTestInfo hti = grid.HitTest(e.X, e.Y);

            if (hti.Type == DataGrid.HitTestType.Cell)
            {
                // hti.Row indexes the filtered DefaultView, not the table, so the bounds check and
                // the lookups below use the view.
                if (hti.Row < 0 || hti.Row >= dtCheckListDetail.DefaultView.Count)
                    return;

                // Column 0 is the question column in the table style, so tapping it clears the
                // answer instead of opening the panel.
                if (hti.Column == 0)
                {
                    selectedRow = dtCheckListDetail.DefaultView[hti.Row];

                    selectedRow["ANSWER"] = DBNull.Value; 
                    selectedRow["ANSWER_TEXT"] = DBNull.Value;
                }
                else
                {
                    selectedRow = dtCheckListDetail.DefaultView[hti.Row];
                    lblQuestion.Text = selectedRow["QUESTION"].ToString();
                    DetailType = (int)selectedRow["TYPE"];
                    string[] descr = selectedRow["TEXT"].ToString().Split("|".ToCharArray());
                    string answer = ""; 

                    // The stored flag string is used below to preselect the combo item or the
                    // checkboxes for the segment at the same position.
                    if (selectedRow["ANSWER"] != DBNull.Value)
                        answer = selectedRow["ANSWER"].ToString(); 
                    
                    switch (DetailType)
                    {
                        case 1:
                            TextBox txt = new TextBox();
                            // A null ANSWER converts to an empty string here.
                            txt.Text = selectedRow["ANSWER"].ToString(); 
                            txt.Location = new Point(4, 4);
                            txt.Multiline = true;
                            txt.Size = new Size(pnContainer.Width - 8, 80);
                            txt.LostFocus += new EventHandler(txt_LostFocus);
                            // The focus handlers show the soft input panel while the text box is
                            // being edited.
                            txt.GotFocus += new EventHandler(txt_GotFocus); 
                            controls.Add(txt); 
                            this.pnContainer.Controls.Add(txt);
                            txt.Focus(); 
                            break;

                        case 2:
                            ComboBox cb = new ComboBox();
                            for (int i = 1; i < descr.Length; i++)
                            {
                                if (descr[i] != "")
                                    cb.Items.Add(getText(descr[i]));
                                if (answer.Length >= i)
                                {
                                    // Preselection happens before SelectedIndexChanged is hooked,
                                    // so it does not commit an answer.
                                    if (answer[i-1] == '1')
                                        cb.SelectedIndex = i - 1;  
                                }
                            }
                            cb.Location = new Point(4, 4);
                            cb.Size = new Size(pnContainer.Width - 8, 114);

                            // Off smartphones, choosing an item commits immediately through the OK
                            // handler.
                            if (Common.Platform != Platform.Smartphone)
                                cb.SelectedIndexChanged += new EventHandler(btnOK_Click); 
                            
                            controls.Add(cb);
                            this.pnContainer.Controls.Add(cb);

                            // With fewer than four options no panel is shown: each tap moves to
                            // the next item and commits. Example: Yes/No stored as "10" moves to
                            // index 1 and gives "01", the last item wraps to 0, and no selection
                            // (-1) becomes 0.
                            if (cb.Items.Count < 4)
                            {
                                int newIndex = cb.SelectedIndex;
                                newIndex++;
                                if (newIndex >= cb.Items.Count)
                                    newIndex = 0;
                                if (newIndex < cb.Items.Count)
                                    cb.SelectedIndex = newIndex; 
                                // If setting SelectedIndex already committed through the hooked
                                // handler, HideOptionsPanel has emptied controls, and this check
                                // stops a second commit.
                                if (controls.Count > 0)
                                    btnOK_Click(this, EventArgs.Empty);
                                // Refresh shows the new ANSWER_TEXT, and the return skips
                                // ShowOptionsPanel.
                                dgDetails.Refresh(); 
                                return;
                            }
                            break;

                        case 3:
                            int top = 4; 
                            // Every segment after the question becomes a checkbox. Empty segments
                            // are skipped.
                            for (int i = 1; i < descr.Length; i++)
                            {
                                if (descr[i] == "")
                                    continue;
                                CheckBox chk = new CheckBox();
                                chk.Text = getText(descr[i]);
                                if (answer.Length >= i && answer[i-1].Equals('1'))
                                    chk.Checked = true;
                                else
                                    chk.Checked = false;
                                // Each checkbox sits 20 pixels below the previous one;
                                // pnContainer's AutoScroll covers lists taller than the panel.
                                chk.Location = new Point(4, top);
                                chk.Size = new Size(pnContainer.Width - 18, 20);
                                top = top + 20;
                                controls.Add(chk);
                                this.pnContainer.Controls.Add(chk);
                            }
                            break; 
                    }

                    // Reached for types 1 and 3 and for combos with four or more items; any other
                    // TYPE opens an empty panel whose OK writes empty strings.
                    ShowOptionsPanel(); 
                }
            }
        }

        private void txt_GotFocus(object sender, EventArgs e)
        {
            Common.ShowInputPanel(); 
        }

        private void txt_LostFocus(object sender, EventArgs e)
        {
            Common.HideInputPanel();
        }
        
        private void setNameDisplayLabel()
        {
            // The row number is checked against the bound table's full row count.
            if (dgDetails.CurrentCell.RowNumber >= 0 && dgDetails.CurrentCell.RowNumber < ((DataTable)dgDetails.DataSource).Rows.Count)
            {
                // Grid column 0 is the question; it is lowercased and then its first letter is
                // capitalized, so "IS SHELF FULL" becomes "Is shelf full". An empty value becomes
                // " " so that Substring does not throw.
                string name = dgDetails[dgDetails.CurrentCell.RowNumber, 0].ToString().ToLower();
                if (name.Length < 1)
                    name = " ";

                String c = name.Substring(0, 1).ToUpper();
                lblNameDisplay.Text = c + name.Substring(1, name.Length - 1);
            }
            else
                lblNameDisplay.Text = "Focus Check List"; 
        }

        #endregion

        private void pnOptions_GotFocus(object sender, EventArgs e)
        {

        }

        private void dgDetails_CurrentCellChanged(object sender, EventArgs e)
        {
            // Keeps the label above the grid in step with the current row's question.
            setNameDisplayLabel(); 
        }
	}
} 
