/*
 * A pop-up date and time chooser. PopUp loads the held value into the calendar and the time picker
 * and shows the control on top. OK joins the calendar's date with the picker's time of day into
 * the value and raises ValueChanged. Cancel only hides the control, leaving the value as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace bravaNia.GUI
{
    /// <summary>
    /// A date picker that pops up over the grid: a calendar for the day, a picker in the given
    /// Format for the rest, and OK/Cancel. ValueChanged is raised only when OK is pressed.
    /// </summary>
    public class contDateTimePicker : Control
    {
        private MonthCalendar calendar;
        private DateTimePicker picker;
        private Button btnOK;
        private Button btnCancel;
        private DateTime value = DateTime.Today;

        public event EventHandler ValueChanged;

        public contDateTimePicker()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.calendar = new MonthCalendar();
            this.picker = new DateTimePicker();
            this.btnOK = new Button();
            this.btnCancel = new Button();

            this.picker.Dock = DockStyle.Top;
            this.picker.ShowUpDown = true;
            this.calendar.Dock = DockStyle.Fill;
            this.calendar.MaxSelectionCount = 1;

            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 24;
            this.btnOK.Text = Utils.Resource.Get("contDateTimePicker.OK");
            this.btnOK.Dock = DockStyle.Left;
            this.btnOK.Click += new EventHandler(btnOK_Click);
            this.btnCancel.Text = Utils.Resource.Get("contDateTimePicker.Cancel");
            this.btnCancel.Dock = DockStyle.Right;
            this.btnCancel.Click += new EventHandler(btnCancel_Click);
            buttons.Controls.Add(this.btnOK);
            buttons.Controls.Add(this.btnCancel);

            this.Controls.Add(this.calendar);
            this.Controls.Add(this.picker);
            this.Controls.Add(buttons);
            this.BackColor = SystemColors.Control;
        }

        public DateTimePickerFormat Format
        {
            get { return picker.Format; }
            set { picker.Format = value; }
        }

        public DateTime Value
        {
            get { return value; }
            // Setting Value does not refresh the calendar or the picker; the next PopUp loads it
            // into them.
            set { this.value = value; }
        }

        public void PopUp()
        {
            calendar.SetDate(value.Date);
            picker.Value = value;
            Show();
            BringToFront();
            calendar.Focus();
        }

        public void PopUp(MouseEventArgs e)
        {
            PopUp();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the date part of the calendar selection is kept and the picker's time of day is
            // added, so a selected day of the 5th with the picker at 14:30 gives the 5th at 14:30.
            value = calendar.SelectionStart.Date.Add(picker.Value.TimeOfDay);
            Hide();
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
