/*
 * Builds a fixed, always-on-top window with no control box, holding a bold caption, a detail line
 * and a progress bar, and SetValues updates all three at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bravaNia.Utils
{
    /// <summary>
    /// The small window (Common.ProgressForm) that shows a step and its percentage while a
    /// document is saved or printed.
    /// </summary>
    public class frmProgress : Form
    {
        private Label lblCaption;
        private Label lblDetail;
        private ProgressBar progressBar;

        public frmProgress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblCaption = new Label();
            this.lblDetail = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            // 
            // lblCaption
            // 
            this.lblCaption.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            this.lblCaption.Location = new Point(8, 8);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new Size(208, 20);
            // 
            // lblDetail
            // 
            this.lblDetail.Location = new Point(8, 32);
            this.lblDetail.Name = "lblDetail";
            this.lblDetail.Size = new Size(208, 20);
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(8, 58);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(208, 16);
            // 
            // frmProgress
            // 
            this.ClientSize = new Size(224, 84);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblDetail);
            this.Controls.Add(this.lblCaption);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "frmProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the step; the window is repainted at once, as the work runs on the UI thread.
        /// </summary>
        public void SetValues(string caption, string detail, int percent)
        {
            lblCaption.Text = caption;
            lblDetail.Text = detail;
            // The bar keeps its default range of 0 to 100, so percent must lie in it or the
            // assignment throws ArgumentOutOfRangeException; for example, 50 fills half the bar.
            progressBar.Value = percent;
            this.Refresh();
        }
    }
}
