/*
 * Edits a single payment line on a Windows CE device. Docked panels hold the type caption, sub
 * type, due date, number, owner, bank and installment count above a button keypad that builds the
 * amount. Every keypad button goes through pushButton, which uses parseAmount to reject results
 * that are not positive. Text fields are checked against a regular expression on each change. The
 * caller reads the outcome from DialogResult: OK to save, Cancel, or Abort after a confirmed
 * delete.
 */
using System;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using bravaNia.Utils;


namespace bravaNia.GUI
{
	public class frmPaymentEdit : Form
	{
		private System.ComponentModel.IContainer components;

		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private Panel panel1;
        public Label lblPaymentType;
		public Label label4;
		public TextBox txtNo;
		public Panel pnlNo;
		public Panel pnlDueDate;
        public Panel pnlSubType;
        private Label txtSubtype;
        public ComboBox cbSubType;
        private Label txtDueDate;
        public DateTimePicker dateTimePicker;
        private Panel pn;
        private System.Windows.Forms.Button btnNoDot;
        private System.Windows.Forms.Button btnNo0;
        private System.Windows.Forms.Button btnNoC;
        private System.Windows.Forms.Button btnNo9;
        private System.Windows.Forms.Button btnNo8;
        private System.Windows.Forms.Button btnNo7;
        private System.Windows.Forms.Button btnNo6;
        private System.Windows.Forms.Button btnNo5;
        private System.Windows.Forms.Button btnNo4;
        private System.Windows.Forms.Button btnNo3;
        private System.Windows.Forms.Button btnNo2;
        private System.Windows.Forms.Button btnNo1;
        public System.Windows.Forms.Button btnDelete;
        private Label lblAmount;
        /// <summary>
        /// Read-only, so the amount can only be built through the keypad buttons and pushButton.
        /// </summary>
        public TextBox txtAmount;
        public Panel pnlOwner;
        public TextBox txtOwner;
        public Label lblOwner;
        /// <summary>
        /// Spacer docked at the bottom under the keypad panel; its height follows the soft keyboard
        /// so the keypad stays visible above it.
        /// </summary>
        private Panel pnlInputArea;
        private InputPanel inputPanel;
		public Panel pnlBank;
		public TextBox txtBank;
		public Label label1;

		public Panel pnlInstallments;
		public Label label2;

		public NumericUpDown nudNumberInstallments;

		protected override void Dispose(bool disposing)
		{
			// Detached first so the InputPanel stops calling into this form once it is disposed.
			inputPanel.EnabledChanged -= inputPanel_EnabledChanged;
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
        {
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblPaymentType = new System.Windows.Forms.Label();
			this.pnlSubType = new System.Windows.Forms.Panel();
			this.txtSubtype = new System.Windows.Forms.Label();
			this.cbSubType = new System.Windows.Forms.ComboBox();
			this.pnlDueDate = new System.Windows.Forms.Panel();
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.txtDueDate = new System.Windows.Forms.Label();
			this.pnlNo = new System.Windows.Forms.Panel();
			this.txtNo = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.pn = new System.Windows.Forms.Panel();
			this.lblAmount = new System.Windows.Forms.Label();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnNoDot = new System.Windows.Forms.Button();
			this.btnNo0 = new System.Windows.Forms.Button();
			this.btnNoC = new System.Windows.Forms.Button();
			this.btnNo9 = new System.Windows.Forms.Button();
			this.btnNo8 = new System.Windows.Forms.Button();
			this.btnNo7 = new System.Windows.Forms.Button();
			this.btnNo6 = new System.Windows.Forms.Button();
			this.btnNo5 = new System.Windows.Forms.Button();
			this.btnNo4 = new System.Windows.Forms.Button();
			this.btnNo3 = new System.Windows.Forms.Button();
			this.btnNo2 = new System.Windows.Forms.Button();
			this.btnNo1 = new System.Windows.Forms.Button();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.pnlOwner = new System.Windows.Forms.Panel();
			this.txtOwner = new System.Windows.Forms.TextBox();
			this.lblOwner = new System.Windows.Forms.Label();
			this.pnlInputArea = new System.Windows.Forms.Panel();
			this.inputPanel = new Microsoft.WindowsCE.Forms.InputPanel();
			this.pnlBank = new System.Windows.Forms.Panel();
			this.txtBank = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlInstallments = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.nudNumberInstallments = new System.Windows.Forms.NumericUpDown();
			this.panel1.SuspendLayout();
			this.pnlSubType.SuspendLayout();
			this.pnlDueDate.SuspendLayout();
			this.pnlNo.SuspendLayout();
			this.pn.SuspendLayout();
			this.pnlOwner.SuspendLayout();
			this.pnlBank.SuspendLayout();
			this.pnlInstallments.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem2);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "İptal";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Kaydet";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.lblPaymentType);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(240, 12);
			// 
			// lblPaymentType
			// 
			this.lblPaymentType.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblPaymentType.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lblPaymentType.Location = new System.Drawing.Point(0, 0);
			this.lblPaymentType.Name = "lblPaymentType";
			this.lblPaymentType.Size = new System.Drawing.Size(240, 15);
			this.lblPaymentType.Text = "NAKİT";
			this.lblPaymentType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pnlSubType
			// 
			this.pnlSubType.Controls.Add(this.txtSubtype);
			this.pnlSubType.Controls.Add(this.cbSubType);
			this.pnlSubType.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlSubType.Location = new System.Drawing.Point(0, 12);
			this.pnlSubType.Name = "pnlSubType";
			this.pnlSubType.Size = new System.Drawing.Size(240, 25);
			// 
			// txtSubtype
			// 
			this.txtSubtype.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtSubtype.Location = new System.Drawing.Point(3, 5);
			this.txtSubtype.Name = "txtSubtype";
			this.txtSubtype.Size = new System.Drawing.Size(80, 20);
			this.txtSubtype.Text = "Tip";
			this.txtSubtype.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbSubType
			// 
			this.cbSubType.Location = new System.Drawing.Point(96, 3);
			this.cbSubType.Name = "cbSubType";
			this.cbSubType.Size = new System.Drawing.Size(141, 22);
			this.cbSubType.TabIndex = 0;
			// 
			// pnlDueDate
			// 
			this.pnlDueDate.Controls.Add(this.dateTimePicker);
			this.pnlDueDate.Controls.Add(this.txtDueDate);
			this.pnlDueDate.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlDueDate.Location = new System.Drawing.Point(0, 37);
			this.pnlDueDate.Name = "pnlDueDate";
			this.pnlDueDate.Size = new System.Drawing.Size(240, 25);
			// 
			// dateTimePicker
			// 
			this.dateTimePicker.Location = new System.Drawing.Point(96, 3);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new System.Drawing.Size(141, 22);
			this.dateTimePicker.TabIndex = 1;
			// 
			// txtDueDate
			// 
			this.txtDueDate.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.txtDueDate.Location = new System.Drawing.Point(3, 5);
			this.txtDueDate.Name = "txtDueDate";
			this.txtDueDate.Size = new System.Drawing.Size(80, 20);
			this.txtDueDate.Text = "Vade";
			this.txtDueDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlNo
			// 
			this.pnlNo.Controls.Add(this.txtNo);
			this.pnlNo.Controls.Add(this.label4);
			this.pnlNo.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlNo.Location = new System.Drawing.Point(0, 62);
			this.pnlNo.Name = "pnlNo";
			this.pnlNo.Size = new System.Drawing.Size(240, 25);
			// 
			// txtNo
			// 
			this.txtNo.Location = new System.Drawing.Point(96, 3);
			this.txtNo.Name = "txtNo";
			this.txtNo.Size = new System.Drawing.Size(141, 21);
			this.txtNo.TabIndex = 1;
			this.txtNo.TextChanged += new System.EventHandler(this.txtNo_TextChanged);
			this.txtNo.GotFocus += new System.EventHandler(this.txtNo_GotFocus);
			this.txtNo.LostFocus += new System.EventHandler(this.txtNo_LostFocus);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(3, 5);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(80, 20);
			this.label4.Text = "Numara";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pn
			// 
			this.pn.Controls.Add(this.lblAmount);
			this.pn.Controls.Add(this.btnDelete);
			this.pn.Controls.Add(this.btnNoDot);
			this.pn.Controls.Add(this.btnNo0);
			this.pn.Controls.Add(this.btnNoC);
			this.pn.Controls.Add(this.btnNo9);
			this.pn.Controls.Add(this.btnNo8);
			this.pn.Controls.Add(this.btnNo7);
			this.pn.Controls.Add(this.btnNo6);
			this.pn.Controls.Add(this.btnNo5);
			this.pn.Controls.Add(this.btnNo4);
			this.pn.Controls.Add(this.btnNo3);
			this.pn.Controls.Add(this.btnNo2);
			this.pn.Controls.Add(this.btnNo1);
			this.pn.Controls.Add(this.txtAmount);
			this.pn.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pn.Location = new System.Drawing.Point(0, 165);
			this.pn.Name = "pn";
			this.pn.Size = new System.Drawing.Size(240, 91);
			// 
			// lblAmount
			// 
			this.lblAmount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblAmount.Location = new System.Drawing.Point(4, 7);
			this.lblAmount.Name = "lblAmount";
			this.lblAmount.Size = new System.Drawing.Size(56, 20);
			this.lblAmount.Text = "Tutar";
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.Color.LightCoral;
			this.btnDelete.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.btnDelete.Location = new System.Drawing.Point(3, 64);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(80, 27);
			this.btnDelete.TabIndex = 24;
			this.btnDelete.Text = "Sil";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnNoDot
			// 
			this.btnNoDot.Location = new System.Drawing.Point(207, 69);
			this.btnNoDot.Name = "btnNoDot";
			this.btnNoDot.Size = new System.Drawing.Size(30, 22);
			this.btnNoDot.TabIndex = 22;
			this.btnNoDot.TabStop = false;
			this.btnNoDot.Text = ".";
			this.btnNoDot.Click += new System.EventHandler(this.btnNoDot_Click);
			// 
			// btnNo0
			// 
			this.btnNo0.Location = new System.Drawing.Point(177, 69);
			this.btnNo0.Name = "btnNo0";
			this.btnNo0.Size = new System.Drawing.Size(30, 22);
			this.btnNo0.TabIndex = 21;
			this.btnNo0.TabStop = false;
			this.btnNo0.Text = "0";
			this.btnNo0.Click += new System.EventHandler(this.btnNo0_Click);
			// 
			// btnNoC
			// 
			this.btnNoC.Location = new System.Drawing.Point(147, 69);
			this.btnNoC.Name = "btnNoC";
			this.btnNoC.Size = new System.Drawing.Size(30, 22);
			this.btnNoC.TabIndex = 23;
			this.btnNoC.TabStop = false;
			this.btnNoC.Text = "C";
			this.btnNoC.Click += new System.EventHandler(this.btnNoC_Click);
			// 
			// btnNo9
			// 
			this.btnNo9.Location = new System.Drawing.Point(207, 47);
			this.btnNo9.Name = "btnNo9";
			this.btnNo9.Size = new System.Drawing.Size(30, 22);
			this.btnNo9.TabIndex = 20;
			this.btnNo9.TabStop = false;
			this.btnNo9.Text = "9";
			this.btnNo9.Click += new System.EventHandler(this.btnNo9_Click);
			// 
			// btnNo8
			// 
			this.btnNo8.Location = new System.Drawing.Point(177, 47);
			this.btnNo8.Name = "btnNo8";
			this.btnNo8.Size = new System.Drawing.Size(30, 22);
			this.btnNo8.TabIndex = 19;
			this.btnNo8.TabStop = false;
			this.btnNo8.Text = "8";
			this.btnNo8.Click += new System.EventHandler(this.btnNo8_Click);
			// 
			// btnNo7
			// 
			this.btnNo7.Location = new System.Drawing.Point(147, 47);
			this.btnNo7.Name = "btnNo7";
			this.btnNo7.Size = new System.Drawing.Size(30, 22);
			this.btnNo7.TabIndex = 18;
			this.btnNo7.TabStop = false;
			this.btnNo7.Text = "7";
			this.btnNo7.Click += new System.EventHandler(this.btnNo7_Click);
			// 
			// btnNo6
			// 
			this.btnNo6.Location = new System.Drawing.Point(207, 25);
			this.btnNo6.Name = "btnNo6";
			this.btnNo6.Size = new System.Drawing.Size(30, 22);
			this.btnNo6.TabIndex = 17;
			this.btnNo6.TabStop = false;
			this.btnNo6.Text = "6";
			this.btnNo6.Click += new System.EventHandler(this.btnNo6_Click);
			// 
			// btnNo5
			// 
			this.btnNo5.Location = new System.Drawing.Point(177, 25);
			this.btnNo5.Name = "btnNo5";
			this.btnNo5.Size = new System.Drawing.Size(30, 22);
			this.btnNo5.TabIndex = 16;
			this.btnNo5.TabStop = false;
			this.btnNo5.Text = "5";
			this.btnNo5.Click += new System.EventHandler(this.btnNo5_Click);
			// 
			// btnNo4
			// 
			this.btnNo4.Location = new System.Drawing.Point(147, 25);
			this.btnNo4.Name = "btnNo4";
			this.btnNo4.Size = new System.Drawing.Size(30, 22);
			this.btnNo4.TabIndex = 15;
			this.btnNo4.TabStop = false;
			this.btnNo4.Text = "4";
			this.btnNo4.Click += new System.EventHandler(this.btnNo4_Click);
			// 
			// btnNo3
			// 
			this.btnNo3.Location = new System.Drawing.Point(207, 3);
			this.btnNo3.Name = "btnNo3";
			this.btnNo3.Size = new System.Drawing.Size(30, 22);
			this.btnNo3.TabIndex = 14;
			this.btnNo3.TabStop = false;
			this.btnNo3.Text = "3";
			this.btnNo3.Click += new System.EventHandler(this.btnNo3_Click);
			// 
			// btnNo2
			// 
			this.btnNo2.Location = new System.Drawing.Point(177, 3);
			this.btnNo2.Name = "btnNo2";
			this.btnNo2.Size = new System.Drawing.Size(30, 22);
			this.btnNo2.TabIndex = 13;
			this.btnNo2.TabStop = false;
			this.btnNo2.Text = "2";
			this.btnNo2.Click += new System.EventHandler(this.btnNo2_Click);
			// 
			// btnNo1
			// 
			this.btnNo1.Location = new System.Drawing.Point(147, 3);
			this.btnNo1.Name = "btnNo1";
			this.btnNo1.Size = new System.Drawing.Size(30, 22);
			this.btnNo1.TabIndex = 12;
			this.btnNo1.TabStop = false;
			this.btnNo1.Text = "1";
			this.btnNo1.Click += new System.EventHandler(this.btnNo1_Click);
			// 
			// txtAmount
			// 
			this.txtAmount.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.txtAmount.Location = new System.Drawing.Point(62, 3);
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.ReadOnly = true;
			this.txtAmount.Size = new System.Drawing.Size(69, 24);
			this.txtAmount.TabIndex = 27;
			this.txtAmount.TabStop = false;
			this.txtAmount.Text = "1234.56";
			this.txtAmount.WordWrap = false;
			// 
			// pnlOwner
			// 
			this.pnlOwner.Controls.Add(this.txtOwner);
			this.pnlOwner.Controls.Add(this.lblOwner);
			this.pnlOwner.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlOwner.Location = new System.Drawing.Point(0, 87);
			this.pnlOwner.Name = "pnlOwner";
			this.pnlOwner.Size = new System.Drawing.Size(240, 25);
			// 
			// txtOwner
			// 
			this.txtOwner.Location = new System.Drawing.Point(96, 3);
			this.txtOwner.Name = "txtOwner";
			this.txtOwner.Size = new System.Drawing.Size(141, 21);
			this.txtOwner.TabIndex = 1;
			this.txtOwner.TextChanged += new System.EventHandler(this.txtOwner_TextChanged);
			this.txtOwner.GotFocus += new System.EventHandler(this.txtOwner_GotFocus);
			this.txtOwner.LostFocus += new System.EventHandler(this.txtOwner_LostFocus);
			// 
			// lblOwner
			// 
			this.lblOwner.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.lblOwner.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.lblOwner.Location = new System.Drawing.Point(3, 5);
			this.lblOwner.Name = "lblOwner";
			this.lblOwner.Size = new System.Drawing.Size(80, 20);
			this.lblOwner.Text = "İsim";
			this.lblOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlInputArea
			// 
			this.pnlInputArea.BackColor = System.Drawing.Color.Maroon;
			this.pnlInputArea.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlInputArea.Location = new System.Drawing.Point(0, 256);
			this.pnlInputArea.Name = "pnlInputArea";
			this.pnlInputArea.Size = new System.Drawing.Size(240, 12);
			// 
			// inputPanel
			// 
			this.inputPanel.EnabledChanged += new System.EventHandler(this.inputPanel_EnabledChanged);
			// 
			// pnlBank
			// 
			this.pnlBank.Controls.Add(this.txtBank);
			this.pnlBank.Controls.Add(this.label1);
			this.pnlBank.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlBank.Location = new System.Drawing.Point(0, 112);
			this.pnlBank.Name = "pnlBank";
			this.pnlBank.Size = new System.Drawing.Size(240, 25);
			// 
			// txtBank
			// 
			this.txtBank.Location = new System.Drawing.Point(96, 3);
			this.txtBank.Name = "txtBank";
			this.txtBank.Size = new System.Drawing.Size(141, 21);
			this.txtBank.TabIndex = 1;
			this.txtBank.TextChanged += new System.EventHandler(this.txtBank_TextChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.label1.Location = new System.Drawing.Point(3, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 19);
			this.label1.Text = "Banka";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlInstallments
			// 
			this.pnlInstallments.Controls.Add(this.nudNumberInstallments);
			this.pnlInstallments.Controls.Add(this.label2);
			this.pnlInstallments.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlInstallments.Location = new System.Drawing.Point(0, 137);
			this.pnlInstallments.Name = "pnlInstallments";
			this.pnlInstallments.Size = new System.Drawing.Size(240, 25);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
			this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.label2.Location = new System.Drawing.Point(3, 5);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(87, 19);
			this.label2.Text = "Taksit Sayısı";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudNumberInstallments
			// 
			this.nudNumberInstallments.Location = new System.Drawing.Point(96, 3);
			this.nudNumberInstallments.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.nudNumberInstallments.Name = "nudNumberInstallments";
			this.nudNumberInstallments.Size = new System.Drawing.Size(90, 22);
			this.nudNumberInstallments.TabIndex = 3;
			// 
			// frmPaymentEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.pnlInstallments);
			this.Controls.Add(this.pnlBank);
			this.Controls.Add(this.pnlOwner);
			this.Controls.Add(this.pn);
			this.Controls.Add(this.pnlNo);
			this.Controls.Add(this.pnlDueDate);
			this.Controls.Add(this.pnlSubType);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pnlInputArea);
			this.Menu = this.mainMenu1;
			this.Name = "frmPaymentEdit";
			this.Text = "Tahsilat Kalemi";
			this.Load += new System.EventHandler(this.frmPaymentEdit_Load);
			this.panel1.ResumeLayout(false);
			this.pnlSubType.ResumeLayout(false);
			this.pnlDueDate.ResumeLayout(false);
			this.pnlNo.ResumeLayout(false);
			this.pn.ResumeLayout(false);
			this.pnlOwner.ResumeLayout(false);
			this.pnlBank.ResumeLayout(false);
			this.pnlInstallments.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public frmPaymentEdit()
		{
			InitializeComponent();
			cbSubType.Focus();
		}

		private void frmPaymentEdit_Load(object sender, EventArgs e)
		{
			pnlInputArea.Height = 0;    // assume keypad not showned
		}

		private void inputPanel_EnabledChanged(object sender, EventArgs e)
		{
			if (inputPanel.Enabled)
			{
				// Growing the bottom-docked spacer pushes the keypad panel up above the keyboard;
				// height 0 gives the space back when the keyboard closes.
				pnlInputArea.Height = inputPanel.Bounds.Height;
			}
			else
			{
				pnlInputArea.Height = 0;
			}
		}

		private void txtNo_GotFocus(object sender, EventArgs e)
		{
			// The number and owner fields raise the soft keyboard on focus and hide it again when
			// they lose focus.
			Common.ShowInputPanel();
		}

		private void txtOwner_GotFocus(object sender, EventArgs e)
		{
			Common.ShowInputPanel();
		}

		private void txtNo_LostFocus(object sender, EventArgs e)
		{
			Common.HideInputPanel();
		}

		private void txtOwner_LostFocus(object sender, EventArgs e)
		{
			Common.HideInputPanel();
		}

		private void btnNo6_Click(object sender, EventArgs e)
		{
			// Each keypad handler passes its button caption to pushButton.
			pushButton("6");
		}

		private void btnNo5_Click(object sender, EventArgs e)
		{
			pushButton("5");
		}

		private void btnNo4_Click(object sender, EventArgs e)
		{
			pushButton("4");
		}

		private void btnNo3_Click(object sender, EventArgs e)
		{
			pushButton("3");
		}

		private void btnNo2_Click(object sender, EventArgs e)
		{
			pushButton("2");
		}

		private void btnNo1_Click(object sender, EventArgs e)
		{
			pushButton("1");
		}

		private void btnNoC_Click(object sender, EventArgs e)
		{
			pushButton("C");
		}

		private void btnNoDot_Click(object sender, EventArgs e)
		{
			pushButton(".");
		}

		private void btnNo0_Click(object sender, EventArgs e)
		{
			pushButton("0");
		}

		private void btnNo9_Click(object sender, EventArgs e)
		{
			pushButton("9");
		}

		private void btnNo8_Click(object sender, EventArgs e)
		{
			pushButton("8");
		}

		private void btnNo7_Click(object sender, EventArgs e)
		{
			pushButton("7");
		}
		
		private void pushButton(string s)
		{
			// "C" clears the whole amount rather than removing one character.
			if (s.Equals("C"))
			{
				txtAmount.Text = "";
				return;
			}
			txtAmount.Text += s;
			double amount = parseAmount();
			// Any result that is zero or below clears the field. Starting from empty, "0" gives 0
			// and is cleared, so no leading zero can stay, and "." alone becomes ".0" and is
			// cleared. "5" then "." gives "5.", which parses as 5 and is kept.
			if (amount <= 0)
				txtAmount.Text = "";
		}

		private double parseAmount()
		{
			// Reads the current text, so pushButton must append its character before calling this.
			string s = txtAmount.Text;
			// complete a trailing . with 0 so the amount can be parsed

			if (s.EndsWith("."))
				s += "0";

			double amount = 0;
			try
			{
				amount = Common.ParseDouble(s);
			}
			catch
			{
			}
			// A parse failure is swallowed and returns 0, so pushButton treats it as an invalid
			// amount.
			return amount;
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			// No is the default button, so the line is deleted only when Yes is chosen on purpose.
			if (MessageBox.Show("Ödeme satırı silinecek emin misiniz?", "Focus",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				// Abort tells the caller to delete the line instead of saving it.
				DialogResult = DialogResult.Abort;
			}
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void menuItem2_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void txtNo_TextChanged(object sender, EventArgs e)
		{
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("^[0-9-]+$");
			// number and '-' characters are allow, nothing else
			if (!reg.IsMatch(txtNo.Text) && txtNo.Text != "")
			{
				// Setting Text to empty raises TextChanged again; the empty-text check stops that
				// second call from clearing again or showing a second message.
				txtNo.Text = "";
				System.Windows.Forms.MessageBox.Show(Resource.Get("PleaseEnterNumber"));
			}
		}

		private void txtOwner_TextChanged(object sender, EventArgs e)
		{
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^[0-9a-zA-ZçÇğĞıİöÖşŞüÜ\s]+$");
			// letters, numbers and whitespace are allowed, nothing else
			if (!reg.IsMatch(txtOwner.Text) && txtOwner.Text != "")
			{
				// Only ASCII and Turkish letters match, so a name containing any other letter is
				// cleared entirely.
				txtOwner.Text = "";
				System.Windows.Forms.MessageBox.Show(Resource.Get("PleaseEnterName"));
			}
		}

		private void txtBank_TextChanged(object sender, EventArgs e)
		{
			// Uses the same pattern as the owner field but shows a different message.
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^[0-9a-zA-ZçÇğĞıİöÖşŞüÜ\s]+$");
			// letters, numbers and whitespace are allowed, nothing else
			if (!reg.IsMatch(txtBank.Text) && txtBank.Text != "")
			{
				txtBank.Text = "";
				System.Windows.Forms.MessageBox.Show(Resource.Get("PleaseAlphanumeric"));
			}
		}
	}
}
