/*
 * Modal pick-list form that shows rows of up to three string columns in a DataGrid, with a
 * question label on top and an info label at the bottom showing the current row's second column.
 * Callers add rows through AddItem; the first call after construction or ClearItems builds the
 * table and column style, and later calls only append. Clicks on a row header toggle that row in
 * SelectedCells, and RefreshDataGrid reapplies that list to the grid and moves the current cell to
 * the last entry. The OK and Cancel menu items set DialogResult, which closes the form and is
 * returned by ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

using bravaNia.Utils;

namespace bravaNia.GUI
{
	public class frmSelection : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
        System.Windows.Forms.MenuItem miOK;
        public System.Windows.Forms.MenuItem miCancel;
        public System.Windows.Forms.Label lblQuestion;
        public System.Windows.Forms.Label lblInfo;
        public MainMenu mainMenu;
        public System.Windows.Forms.DataGrid dataGrid1;

        /// <summary>
        /// Applied only when DataGridSetStyle runs inside the first AddItem, so changing a width
        /// after rows exist has no effect until ClearItems and a new AddItem.
        /// </summary>
        private int _firstcolumnwidth=100;
        private int _secondcolumnwidth=100;
        private int _thirdcolumnwidth = 100;

        /// <summary>
        /// Row indexes kept selected; the last entry becomes the current row in RefreshDataGrid.
        /// </summary>
        List<int> SelectedCells = new List<int>();

        public frmSelection()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            lblQuestion.Text="";
            lblInfo.Text="";

            // After InitializeComponent nothing has bound a source, so DataSource stays null here
            // and the first AddItem builds the table.
            DataTable dt=(DataTable)dataGrid1.DataSource;
            dataGrid1.DataSource = dt;
        }

        public int Firstcolumnwidth
        {
            get { return this._firstcolumnwidth; }
            set { this._firstcolumnwidth = value; }
        }

        public int Secondcolumnwidth
        {
            get { return this._secondcolumnwidth; }
            set { this._secondcolumnwidth = value; }
        }

        public int Thirdcolumnwidth
        {
            get { return this._thirdcolumnwidth; }
            set { this._thirdcolumnwidth = value; }
        }

        /// <summary>
        /// Same as the default constructor but fills the question label.
        /// </summary>
        public frmSelection(string question,bool autoApplyCampaign)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            lblQuestion.Text=question;

            lblInfo.Text="";
        }


        private void miCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult=DialogResult.Cancel;
        }

        private void miOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult=DialogResult.OK;

        }
        /// <summary>
        /// Clear all the items in the listbox
        /// </summary>
        public void ClearItems()
        {
            // Removing both the source and the style lets the next AddItem rebuild columns with
            // the current widths and hidden list.
            dataGrid1.DataSource=null;
            dataGrid1.TableStyles.Clear();

        }

        #region "DATAGRID ROUTINES"
        private void DataGridSetStyle(DataGrid datagrid,List<int> whichcolumnhidden)
        {

            System.Drawing.SizeF size=this.CurrentAutoScaleDimensions;

            float multiplier=1f;

            if(size.Width!=192)
                multiplier= 1;
            else
                multiplier=2f;

            DataGridTableStyle tbs = new DataGridTableStyle();
            // Must equal the DataTable name "table1" given in AddItem, or the grid does not apply
            // this style.
            tbs.MappingName = "table1";

            DataGridColumnStyle col1 = new DataGridTextBoxColumn();
                col1.HeaderText = "      ";
                col1.MappingName = "      ";
                // The second assignment replaces the blank one; "1" matches the ColumnName set in
                // DataGridGenerateColumns.
                col1.MappingName = "1";
                col1.NullText = "";
            	// Column numbers 1 to 3 listed in whichcolumnhidden get width -1 instead of their
            	// configured width.
            	if (whichcolumnhidden.Contains(1)) col1.Width= -1; else col1.Width= this._firstcolumnwidth;
                tbs.GridColumnStyles.Add(col1);

            DataGridColumnStyle col2 = new DataGridTextBoxColumn();
                col2.HeaderText = "       ";
                col2.MappingName = "       ";
                col2.MappingName = "2";
                col2.NullText = "";
                if (whichcolumnhidden.Contains(2))  col2.Width= -1; else col2.Width= this._secondcolumnwidth;
                tbs.GridColumnStyles.Add(col2);

            DataGridColumnStyle col3 = new DataGridTextBoxColumn();
                col3.HeaderText = "        ";
                col3.MappingName = "        ";
                col3.MappingName = "3";
                col3.NullText = "";
                if (whichcolumnhidden.Contains(3))  col3.Width = -1; else col3.Width = this._thirdcolumnwidth;
                tbs.GridColumnStyles.Add(col3);


            datagrid.TableStyles.Add(tbs);


        }

        /// <summary>
        /// The blank names passed to the constructors are replaced by ColumnName "1", "2" and "3",
        /// leaving the blanks only as captions.
        /// </summary>
        private void DataGridGenerateColumns(ref DataTable DataTable)
        {

            DataColumn column0 = new DataColumn("      ");
                column0.DataType = System.Type.GetType("System.String");
                column0.AllowDBNull = true;
                column0.Caption = "      ";
                column0.ColumnName = "1";
            DataTable.Columns.Add(column0);

            DataColumn column1 = new DataColumn("       ");
                column1.DataType = System.Type.GetType("System.String");
                column1.AllowDBNull = true;
                column1.Caption = "       ";
                column1.ColumnName = "2";
            DataTable.Columns.Add(column1);

            DataColumn column2 = new DataColumn("        ");
                column2.DataType = System.Type.GetType("System.String");
                column2.AllowDBNull = true;
                column2.Caption = "        ";
                column2.ColumnName = "3";
            DataTable.Columns.Add(column2);

        }


        /// <summary>
        /// text, info and tag fill columns 1, 2 and 3; whichcolumnishidden is read only on the call
        /// that builds the table, where a null list throws when Contains is called.
        /// </summary>
        public void AddItem(string text, string info, object tag, List<int> whichcolumnishidden)
        {
            DataTable dataTable = null;

            if (dataGrid1.DataSource == null)
            {
                dataTable = new DataTable("table1");
                DataGridGenerateColumns(ref dataTable);


                DataGridSetStyle(dataGrid1, whichcolumnishidden);

            }
            else
            {
                //Datatable mevcut datasource dan alınıyor
                dataTable = (DataTable)dataGrid1.DataSource;

            }

            var row = dataTable.NewRow();

            row[0] =text;
            row[1] =info;
            row[2] =tag;
            dataTable.Rows.Add(row);

            // On the first call this binds the new table; on later calls it reassigns the same
            // table.
            dataGrid1.DataSource = dataTable;



        }

        /// <summary>
        /// Returns 0 when no table is bound, for example right after ClearItems.
        /// </summary>
        public int getCount()
        {
            DataTable dt = dataGrid1.DataSource as DataTable;
            return dt == null ? 0 : dt.Rows.Count;
        }
        #endregion

        private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
        {
            // Shows the current row's info column and highlights that whole row.
            lblInfo.Text= dataGrid1[dataGrid1.CurrentRowIndex, 1].ToString();
            dataGrid1.Select(dataGrid1.CurrentRowIndex);
            
        }

        private void frmSelection_Load(object sender, EventArgs e)
        {

            // Reads the first row's info cell, so rows are expected to be added before the form is
            // shown.
            dataGrid1.Select(0);

            lblInfo.Text = dataGrid1[dataGrid1.CurrentRowIndex, 1].ToString();


        }

        private void dataGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Hands the grid to GridHandler's AutoSizeCol and disposes the handler straight after.
            GridHandler grdHandler = new GridHandler(this.dataGrid1, GridHandler.GridType.None);
            grdHandler.AutoSizeCol();

            grdHandler.Dispose(); grdHandler = null;

        }


        #region "ROUTINES"
        /// <summary>
        /// Unselects every row, reselects each index in SelectedCells, then makes the last entry
        /// current; for example [2, 5] selects rows 2 and 5 with current cell (5, 0).
        /// </summary>
        private void RefreshDataGrid()
        {

            for (int i = 0; i < ((DataTable)dataGrid1.DataSource).Rows.Count; i++ )
            {
                dataGrid1.UnSelect(i);
            }


            for (int i = 0; i < SelectedCells.Count; i++)
            {

                dataGrid1.Select(SelectedCells[i]);

            }





            // With nothing chosen, row 0 is seeded so one row always stays selected.
            if (SelectedCells.Count == 0)
            {
                SelectedCells.Add(0);

                dataGrid1.Select(0);
                dataGrid1.CurrentCell = new DataGridCell(0, 0);
                return;
            }
           
                // If setting the current cell throws, for example for an index that is out of
                // range, the code falls back to row 0 and adds 0 to the list only if it is not
                // already there.
                try
                {

                    dataGrid1.Select(SelectedCells[SelectedCells.Count - 1]);
                    dataGrid1.CurrentCell = new DataGridCell(SelectedCells[SelectedCells.Count - 1], 0);
                }
                catch
                {

                    if (SelectedCells.Contains(0)==false)
                    SelectedCells.Add(0);

                    dataGrid1.Select(0);
                    dataGrid1.CurrentCell = new DataGridCell(0, 0);
                }



        }

        #endregion
        /// <summary>
        /// Does nothing while row headers are hidden, since the toggle works through header clicks.
        /// </summary>
        private void dataGrid1_MouseUp(object sender, MouseEventArgs e)
        {
            if (dataGrid1.RowHeadersVisible == false)
                return;


            DataGrid.HitTestInfo hit = dataGrid1.HitTest(e.X, e.Y);  

            if (hit.Type == DataGrid.HitTestType.RowHeader)
            {


                // Clicking a header toggles that row: with [0, 3], clicking row 3 leaves [0] and
                // row 0 becomes current.
                if (SelectedCells.Contains(hit.Row))
                {
                    SelectedCells.Remove(hit.Row);
                    RefreshDataGrid();
                }
                else
                {
                    SelectedCells.Add(hit.Row);
                    RefreshDataGrid();
                }


            }
            else
            { 
                // Any other click rebuilds the list from the rows the grid reports as selected.
                SelectedCells.Clear(); 
                for (int i = 0; i < ((DataTable)dataGrid1.DataSource).Rows.Count; i++ )
                {

                    if (dataGrid1.IsSelected(i))
                    {

                        SelectedCells.Add(i);
                    
                    }

                }

                RefreshDataGrid();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }


            base.Dispose(disposing);
            // Logs after base disposal has run.
            Common.Log("frmSelection disposed");
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.miOK = new System.Windows.Forms.MenuItem();
            this.lblQuestion = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.SuspendLayout();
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
            // lblQuestion
            // 
            this.lblQuestion.BackColor = System.Drawing.SystemColors.Info;
            this.lblQuestion.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblQuestion.Location = new System.Drawing.Point(0, 0);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(240, 31);
            this.lblQuestion.Text = "lblQuestion";
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.SystemColors.Info;
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblInfo.Location = new System.Drawing.Point(0, 237);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(240, 31);
            this.lblInfo.Text = "lblInfo";
            // 
            // dataGrid1
            // 
            this.dataGrid1.BackgroundColor = System.Drawing.Color.FromArgb(((System.Int32)(128)), ((System.Int32)(128)), ((System.Int32)(128)));
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.Location = new System.Drawing.Point(0, 31);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.Size = new System.Drawing.Size(240, 206);
            this.dataGrid1.TabIndex = 5;
            this.dataGrid1.DoubleClick += new System.EventHandler(this.dataGrid1_DoubleClick);
            this.dataGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseUp);
            this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
            // 
            // frmSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Menu = this.mainMenu;
            this.Name = "frmSelection";
            this.Text = "Focus";
            this.Load += new System.EventHandler(this.frmSelection_Load);
            this.ResumeLayout(false);
        }
        #endregion




    }
}
