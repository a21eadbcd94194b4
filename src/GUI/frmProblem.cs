/*
 * Lets the user edit a list of problem entries, each with a note, a problem type and photo file
 * names, and returns the outcome as the form's DialogResult. The problems ArrayList and the list
 * box are kept parallel, so list row i shows problems[i]. The field problem holds the entry being
 * edited. Selecting a row loads that entry into the note box and the type combo, and edits in
 * those controls write straight back to it. The Save and Cancel menu items close the form, and
 * Cancel first asks the user to confirm.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.DTO;
using bravaNia.GUI;
using System.Collections.Generic;
using System.Reflection;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    public class frmProblem : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtNote;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel;
        private System.Windows.Forms.ListBox listBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private clsDB DB;
        public System.Windows.Forms.ComboBox cbProblemType;
        /// <summary>
        /// Parallel to listBox.Items: every add or remove is done on both at the same index, so the
        /// selected list index also indexes this list.
        /// </summary>
        public ArrayList problems = new ArrayList();
        /// <summary>
        /// The entry under edit, or null when no row is selected; the note and type handlers write
        /// only when this is non-null.
        /// </summary>
        private clsProblem problem;
        private FancyButton btnNew;
        private FancyButton btnDelete;
        private FancyButton btnPhoto;
        private MainMenu mainMenu;
        private MenuItem miCancel;
        private MenuItem miSave;
        /// <summary>
        /// Kept between photo clicks only to tell Common.ShowDialog whether a form was already
        /// shown; it is cleared after a cancelled photo dialog.
        /// </summary>
        public frmPhoto photoForm;
        private System.ComponentModel.IContainer components;

        public frmProblem(clsDB DB)
        {
            this.DB = DB;
            InitializeComponent();

            // create forms buttons
            SizeF currentScaleDimension = this.CurrentAutoScaleDimensions;
            // A form at 192 DPI gets double coordinates, because these buttons are placed by hand
            // in pixels after auto-scaling has run.
            SizeF scale = currentScaleDimension.Width == 192f ? new SizeF(2, 2) : new SizeF(1, 1);
            btnNew = new FancyButton();
            // At scale 2 this puts the button at (336, 32) with size 128 by 40, compared with
            // (168, 16) and 64 by 20 at scale 1.
            btnNew.Location = new Point(168 * (int)scale.Width, 16 * (int)scale.Height);
            btnNew.Size = new System.Drawing.Size(64 * (int)scale.Width, 20 * (int)scale.Height);
            btnNew.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.yeni_k.gif"));
            btnNew.Click += new EventHandler(btnNew_Click);
            btnNew.TabIndex = 1;
            Controls.Add(btnNew);

            btnDelete = new FancyButton();
            btnDelete.Location = new Point(168 * (int)scale.Width, 38 * (int)scale.Height);
            btnDelete.Size = new System.Drawing.Size(64 * (int)scale.Width, 20 * (int)scale.Height);
            btnDelete.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.sil.gif"));
            btnDelete.Click += new EventHandler(btnDelete_Click);
            btnDelete.TabIndex = 2;
            Controls.Add(btnDelete);

            btnPhoto = new FancyButton();
            btnPhoto.Location = new Point(168 * (int)scale.Width, 60 * (int)scale.Height);
            btnPhoto.Size = new System.Drawing.Size(64 * (int)scale.Width, 20 * (int)scale.Height);
            btnPhoto.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.foto.gif"));
            btnPhoto.Click += new EventHandler(btnPhoto_Click);
            btnPhoto.TabIndex = 3;
            Controls.Add(btnPhoto);

            // Binding to the type table replaces the designer's fixed items, so SelectedValue then
            // holds the ID column.
            this.cbProblemType.DataSource = DB.getProblemTypeTable();
            this.cbProblemType.DisplayMember = "Name";
            this.cbProblemType.ValueMember = "ID";
            this.cbProblemType.SelectedIndex = -1;

            listBox.SelectedIndex = -1;
            // Called directly with no selection, so problem becomes null and the editors start
            // cleared and disabled.
            this.listBox_SelectedIndexChanged(null, null);
            // The list box starts empty on a new form, so one blank problem is added and selected,
            // which enables the editors through the selection handler.
            if (listBox.Items.Count == 0)
                this.btnNew_Click(null, null);

            // Runs after a problem is selected, so TextChanged copies this text into that
            // problem's Note and its list label.
            txtNote.Text = "Yeni Problem";
            cbProblemType.Focus();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing&&(components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            Common.Log("frmProblem disposed");
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbProblemType = new System.Windows.Forms.ComboBox();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
            this.listBox = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.miSave = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            //
            // cbProblemType
            //
            this.cbProblemType.Items.Add("(Seçiniz)");
            this.cbProblemType.Items.Add("Noktaya Gidemedim");
            this.cbProblemType.Items.Add("Ürün Sorunlu");
            this.cbProblemType.Items.Add("Ürün Sevkiyatı Gelmedi");
            this.cbProblemType.Items.Add("Mağaza Kapalı");
            this.cbProblemType.Items.Add("Hastayım");
            this.cbProblemType.Items.Add("Reyonda Tadilat Var");
            this.cbProblemType.Items.Add("Mağazada Sayım Yapılıyor");
            this.cbProblemType.Location = new System.Drawing.Point(8, 176);
            this.cbProblemType.Name = "cbProblemType";
            this.cbProblemType.Size = new System.Drawing.Size(224, 22);
            this.cbProblemType.TabIndex = 5;
            this.cbProblemType.SelectedIndexChanged += new System.EventHandler(this.cmbProblemType_SelectedIndexChanged);
            //
            // txtNote
            //
            this.txtNote.Location = new System.Drawing.Point(8, 80);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.txtNote.Size = new System.Drawing.Size(224, 72);
            this.txtNote.TabIndex = 4;
            this.txtNote.LostFocus += new EventHandler(txtNote_LostFocus);
            this.txtNote.GotFocus += new EventHandler(txtNote_GotFocus);
            this.txtNote.TextChanged += new System.EventHandler(this.txtNote_TextChanged);
            //
            // label1
            //
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(8, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.Text = "Açıklama";
            //
            // label2
            //
            this.label2.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(8, 160);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.Text = "Problem";
            //
            // listBox
            //
            this.listBox.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Regular);
            this.listBox.Location = new System.Drawing.Point(8, 16);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(152, 41);
            this.listBox.TabIndex = 0;
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            //
            // label3
            //
            this.label3.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(8, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "Problemler";
            //
            // mainMenu
            //
            this.mainMenu.MenuItems.Add(this.miCancel);
            this.mainMenu.MenuItems.Add(this.miSave);
            //
            // miCancel
            //
            this.miCancel.Text = "İptal";

            this.miCancel.Click += new System.EventHandler(this.miCancel_Click);
            //
            // miSave
            //
            this.miSave.Text = "Kaydet";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            //
            // frmProblem
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtNote);
            this.Controls.Add(this.cbProblemType);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmProblem";
            this.Text = "Problem";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmProblem_Closing);
            this.Load += new System.EventHandler(this.frmProblem_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void txtNote_GotFocus(object sender, EventArgs e)
        {
            Common.ShowInputPanel();
        }

        private void txtNote_LostFocus(object sender, EventArgs e)
        {
            try
            {
                Common.HideInputPanel();
            }
            catch { }
        }

        private void frmProblem_Load(object sender, System.EventArgs e)
        {

        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The entry is added before the list row so that the selection change on the next
            // lines can find it at the same index.
            problems.Add(new clsProblem());
            listBox.Items.Add("Problem");
            listBox.SelectedIndex = listBox.Items.Count - 1;
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int index = listBox.SelectedIndex;
            if (index < 0)
                return;
            problems.RemoveAt(index);
            listBox.Items.RemoveAt(index);
            // Moves the selection to the row above; deleting row 0 gives -1, which leaves nothing
            // selected.
            listBox.SelectedIndex = index - 1;
            // Called explicitly so the editors match the new selection even when setting the index
            // raises no change event.
            listBox_SelectedIndexChanged(sender, e);
        }

        private void txtNote_TextChanged(object sender, System.EventArgs e)
        {
            if (problem != null)
            {
                problem.Note = txtNote.Text;
                string str = txtNote.Text;
                // Longer notes are cut to 17 characters plus "...", so a 25-character note shows
                // as 20 characters; a note of exactly 20 characters is shown unchanged.
                if (str.Length > 20)
                {
                    str = str.Substring(0, 17) + "...";
                }
                // Detached while the row text is replaced, because the handler would reload the
                // entry and overwrite the note box while the user is typing.
                listBox.SelectedIndexChanged -= new System.EventHandler(this.listBox_SelectedIndexChanged);
                int i = listBox.SelectedIndex;
                listBox.Items[listBox.SelectedIndex] = str;
                // Restores the selection that replacing the item may have cleared.
                listBox.SelectedIndex = i;
                listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            }
        }

        private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (listBox.SelectedIndex >= 0)
            {
                problem = (clsProblem)problems[listBox.SelectedIndex];
                txtNote.Text = problem.Note;
                // Picks the combo row whose ID matches the stored type.
                cbProblemType.SelectedValue = problem.ProblemTypeId;
                txtNote.Enabled = true;
                cbProblemType.Enabled = true;

            }
            else
            {
                problem = null;
                txtNote.Text = "";
                // Clears the combo without writing a type, because problem is already null here.
                cbProblemType.SelectedIndex = -1;
                txtNote.Enabled = false;
                cbProblemType.Enabled = false;

            }
        }

        private void cmbProblemType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The cast fails when SelectedValue is null or not an int, for example while the
                // combo has no selection; the exception is swallowed and the entry keeps its
                // previous type.
                if (problem != null)
                    problem.ProblemTypeId = (int)cbProblemType.SelectedValue;
            }
            catch
            { }
        }

        private void btnPhoto_Click(object sender, EventArgs e)
        {
            if (problem == null)
            {
                MessageBox.Show("Problem seçiniz");
                return;
            }

            // True on the first photo dialog and after a cancelled one; a new frmPhoto is built
            // either way.
            bool create = photoForm == null;
            photoForm = new frmPhoto();
            photoForm.listBox.Items.Clear();
            for (int i = 0; i < problem.filenames.Count; i++)
                photoForm.listBox.Items.Add(problem.filenames[i]);
            if(bravaNia.Utils.Common.ShowDialog(photoForm,create)==DialogResult.OK)
            {
                problem.filenames.Clear();
                // On OK the entry's file list is replaced with the dialog's list rather than
                // merged with it.
                problem.filenames.AddRange(photoForm.listBox.Items);
            }
            else
                photoForm = null;
        }

        private void miSave_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, and the Closing handler lets OK
            // through without a prompt.
            this.DialogResult = DialogResult.OK;

        }

        private void miCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmProblem_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only Cancel asks for confirmation; the default button is the second one, so pressing
            // Enter keeps the form open.
            if (this.DialogResult == DialogResult.Cancel)
            {
                DialogResult result = MessageBox.Show(Resource.Get("datawillbelost"), "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (result != DialogResult.OK)
                {
                    // Resetting the result and cancelling the close keeps the form open with its
                    // entries unchanged.
                    this.DialogResult = DialogResult.None;
                    e.Cancel = true;
                }
            }
        }
    }
}
