/*
 * Shows a menu form whose four image buttons and help button open the message forms as modal
 * dialogs. The constructor first builds the designer layout, then the buttons, then stores the
 * database object that each handler passes to the forms it creates. The compose button opens
 * frmMessageSend directly. The two list buttons open frmMessageBox with a flag of true or false,
 * and when that dialog ends with Retry, a frmMessageSend is opened for the sender it reports. The
 * back button closes this form with a result of OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using bravaNia.DB;
using bravaNia.Utils;

namespace bravaNia.GUI
{
	public class frmMessage : Form
	{
		#region private members

		/// <summary>
		/// Kept as fields but replaced with a new instance on every click, so a form opened earlier
		/// is never shown again.
		/// </summary>
		frmMessageBox messageBox;
		frmMessageSend messageSend;

		private FancyButton btnOutgoing;		
		private FancyButton btnIncoming;
		private FancyButton btnOutcoming;
		private FancyButton btnBack;
		private FancyButton btnHelp;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		#endregion

        /// <summary>
        /// Stored after both layout methods run; the buttons read it only when clicked, so that
        /// order is harmless for them.
        /// </summary>
        private bravaNia.DB.clsDB DB;
        public frmMessage(clsDB DB)
        {
            InitializeComponent();
            InitializeMyComponent();

            this.DB = DB;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true; base.Dispose runs in
            // both cases, and the log entry is written after it.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);

            Common.Log("frmMessage disposed");
        }

        #region iniliaze message components
        private void InitializeMyComponent()
        {
            //get form's current auto-scaling
            SizeF SCALE = this.CurrentAutoScaleDimensions;
            //get what the auto-scaling CHANGED to base on 
            //auto scale design use (net cf1.0 use: 96f X 96f, 
            // net cf2.0 use: 192f X 192f)
            SizeF SCALECHANGE;
            // At 192 DPI every design coordinate is doubled: btnOutgoing at 29,45 with size 183x35
            // becomes 58,90 with size 366x70. Any other scale, including values between 96 and
            // 192, keeps a factor of 1.
            if (SCALE.Width == 192f)
                SCALECHANGE = new SizeF(2f, 2f);
            else
                SCALECHANGE = new SizeF(1f, 1f);
            //
            // btnOutgoing
            //
            btnOutgoing = new FancyButton();
            // The four menu buttons are stacked 35 units apart from y=45 (45, 80, 115, 150),
            // matching their 35-unit height, so they touch without overlapping.
            btnOutgoing.Location = new Point(29 * (int)SCALECHANGE.Width, 45 * (int)SCALECHANGE.Height);
            btnOutgoing.Size = new Size(183 * (int)SCALECHANGE.Width, 35 * (int)SCALECHANGE.Height);
            // Images are read from resources embedded in the executing assembly by their full
            // manifest name, so each name must match an embedded file exactly.
            btnOutgoing.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.gonder.gif"));
            btnOutgoing.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.gonder2.gif"));			
            btnOutgoing.Click += new EventHandler(this.btnOutgoing_Click);
            Controls.Add(btnOutgoing);
            //
            // btnIncoming
            //
            btnIncoming = new FancyButton();
            btnIncoming.Location = new Point(29 * (int)SCALECHANGE.Width, 80 * (int)SCALECHANGE.Height);
            btnIncoming.Size = new Size(183 * (int)SCALECHANGE.Width, 35 * (int)SCALECHANGE.Height);
            btnIncoming.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.gelen.gif"));
            btnIncoming.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.gelen2.gif"));			
            btnIncoming.Click += new EventHandler(this.btnIncoming_Click);
            Controls.Add(btnIncoming);
            //
            // btnOutcoming
            //			
            btnOutcoming = new FancyButton();
            btnOutcoming.Location = new Point(29 * (int)SCALECHANGE.Width, 115 * (int)SCALECHANGE.Height);
            btnOutcoming.Size = new Size(183 * (int)SCALECHANGE.Width, 35 * (int)SCALECHANGE.Height);
            btnOutcoming.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.giden.gif"));
            btnOutcoming.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.giden2.gif"));			
            btnOutcoming.Click += new EventHandler(this.btnOutcoming_Click);
            Controls.Add(btnOutcoming);
            //
            // btnBack
            //
            btnBack = new FancyButton();
            btnBack.Location = new Point(29 * (int)SCALECHANGE.Width, 150 * (int)SCALECHANGE.Height);
            btnBack.Size = new Size(183 * (int)SCALECHANGE.Width, 35 * (int)SCALECHANGE.Height);
            btnBack.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.geri.gif"));
            btnBack.ImagePressed = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.geri2.gif"));			
            btnBack.Click += new EventHandler(this.btnBack_Click);
            Controls.Add(btnBack);
            //
            // btnHelp
            //
            btnHelp = new FancyButton();
            // At 218,272 with size 20x20 the help button ends at 238,292, just inside the 240x294
            // client area's bottom-right corner.
            btnHelp.Location = new Point(218 * (int)SCALECHANGE.Width, 272 * (int)SCALECHANGE.Height);
            btnHelp.Size = new Size(20 * (int)SCALECHANGE.Width, 20 * (int)SCALECHANGE.Height);
            // Unlike the menu buttons, no pressed image is set for the help button.
            btnHelp.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("bravaNia.img.help.gif"));			
            btnHelp.Click += new EventHandler(this.btnHelp_Click);
            Controls.Add(btnHelp);
        }
        #endregion

        /// <summary>
        /// Declares the layout as designed at 96 DPI with DPI scaling, so the framework scales the
        /// form itself while InitializeMyComponent scales its added buttons by hand. It runs first
        /// in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // frmMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessage";
            this.Text = "Focus";
            this.Load += new System.EventHandler(this.frmMessage_Load);
            this.ResumeLayout(false);
        }

		#region button events

		private void btnOutgoing_Click(object sender, EventArgs e)
		{
            // The compose form gets only the database object; it is shown modally and disposed
            // once it closes, whatever its result.
            messageSend = new frmMessageSend(this.DB);
			Common.ShowDialog(messageSend);
            messageSend.Dispose();
		}

		private void btnIncoming_Click(object sender, EventArgs e)
		{
            // The flag true selects this list; btnOutcoming_Click passes false to the same form.
            messageBox = new frmMessageBox(DB, true);
			// Retry means a message was chosen, and a reply to its sender is opened.
			if(Common.ShowDialog(messageBox) == DialogResult.Retry)
			{
				// getSender is called after the dialog has closed but before messageBox.Dispose,
				// so the box must still answer it at that point.
				messageSend = new frmMessageSend(DB, messageBox.getSender());
				Common.ShowDialog(messageSend);				
			}
            messageBox.Dispose();
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes this modal form and returns OK to whoever showed it.
			DialogResult = DialogResult.OK;
		}

		private void btnOutcoming_Click(object sender, EventArgs e)
		{
            messageBox = new frmMessageBox(DB, false);
            // This follows the same Retry flow as the incoming list: a reply form opens for the
            // sender that the box reports.
            if (Common.ShowDialog(messageBox) == DialogResult.Retry)
			{
				messageSend = new frmMessageSend(DB, messageBox.getSender());
				Common.ShowDialog(messageSend);
			}
            messageBox.Dispose();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			// The help text is named by an embedded-resource-style path, in the same form as the
			// button image names.
			frmHelp.Display("bravaNia.text.help_frmmessage.txt");
		}

		#endregion

        private void frmMessage_Load(object sender, EventArgs e)
        {

        }
	}
}
