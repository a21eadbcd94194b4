/*
 * Dialog that asks the user to pick a reason from a combo box and optionally type free text of up
 * to 250 characters. The combo box is filled from the database's order-reasons table, with ID as
 * the value and Name as the text. OK will not close the dialog until an item is chosen. Cancel
 * closes it at once. Callers read the public cbReason and txtReason after the dialog returns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
    /// <summary>
    /// Summary description for frmReason.
    /// </summary>
    public class frmReason : System.Windows.Forms.Form
    {
        public System.Windows.Forms.TextBox txtReason;
        private System.Windows.Forms.MainMenu mainMenu;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private Label label2;
        private MenuItem miCancel;
        private MenuItem miOK;
        public ComboBox cbReason;
        private System.ComponentModel.IContainer components;

        private void InitializeMyComponent()
        {
            // Replaces the hard-coded label text from InitializeComponent with the localised
            // resource, so it must run after InitializeComponent.
            label2.Text = Resource.Get("enterreason");
        }
        public frmReason(clsDB DB)
        {
            InitializeComponent();
            InitializeMyComponent();

            cbReason.DataSource = DB.getOrderReasonsTable();
            cbReason.DisplayMember = "Name";
            cbReason.ValueMember = "ID";
            // Index -1 leaves nothing selected, so SelectedValue stays null until the user picks
            // an item, which is the condition miOK_Click checks.
            cbReason.SelectedIndex = -1;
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
            Common.Log("frmReason disposed");
        }
        private void InitializeComponent()
        {
            this.txtReason = new System.Windows.Forms.TextBox();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.miCancel = new System.Windows.Forms.MenuItem();
            this.miOK = new System.Windows.Forms.MenuItem();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.cbReason = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // txtReason
            // 
            this.txtReason.AcceptsReturn = true;
            this.txtReason.AcceptsTab = true;
            this.txtReason.BackColor = System.Drawing.Color.LightSteelBlue;
            this.txtReason.Location = new System.Drawing.Point(3, 69);
            this.txtReason.MaxLength = 250;
            this.txtReason.Multiline = true;
            this.txtReason.Name = "txtReason";
            this.txtReason.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtReason.Size = new System.Drawing.Size(234, 75);
            this.txtReason.TabIndex = 0;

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
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.Info;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(234, 34);
            this.label2.Text = "Satışsız ziyaret sebebini girebilirsiniz...";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbReason
            // 
            this.cbReason.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular);
            this.cbReason.Location = new System.Drawing.Point(3, 42);
            this.cbReason.Name = "cbReason";
            this.cbReason.Size = new System.Drawing.Size(234, 21);
            this.cbReason.TabIndex = 1;
            // 
            // frmReason
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(480, 268);
            this.ControlBox = false;
            this.Controls.Add(this.cbReason);
            this.Controls.Add(this.label2);
            this.Controls.Add(txtReason);
        
            this.MaximizeBox = false;
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmReason";
            this.Text = "Focus";
            this.Load += new System.EventHandler(this.frmReason_Load);
            this.ResumeLayout(false);
        }

        private void frmReason_Load(object sender, System.EventArgs e)
        {
            // Shows the on-screen input panel as soon as the form loads and puts the caret in the
            // free-text box.
            inputPanel1.Enabled = true;
            txtReason.Focus();
        }

        private void miOK_Click(object sender, System.EventArgs e)
        {
            if (cbReason.SelectedValue == null)
            {
                MessageBox.Show("Lütfen Siparişsiz Ziyaret Nedenini seçiniz!");
                return;
            }
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }

        private void miCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
