using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace bravaNia.Utils
{
    /// <summary>
    /// Helpers shared by all screens: dialogs, cursor, soft keyboard, layout, rounding, number
    /// parsing, the log file and the paths of the printer templates.
    /// </summary>
    public static partial class Common
    {
        /// <summary>
        /// The form the user is working in. ShowDialog sets it while a dialog is up; forms that
        /// refresh themselves (frmVisit) only do so while they are the active one.
        /// </summary>
        public static Form ActiveForm;

        public static Color BackColor = Color.SteelBlue;

        /// <summary>
        /// Height scale of the screen against the 240x320 design the forms are laid out for. The
        /// forms are shown at their design size, so the scale is 1.
        /// </summary>
        public static float multH = 1f;

        public static CultureInfo culture = CultureInfo.CurrentCulture;
        public static string decimalSeparator = culture.NumberFormat.NumberDecimalSeparator;

        private static Stack cursors = new Stack();
        private static frmProgress progressForm;

        /// <summary>
        /// The platform the program runs on, from the operating system it finds.
        /// </summary>
        public static Platform Platform
        {
            get
            {
                switch (Environment.OSVersion.Platform)
                {
                    case PlatformID.WinCE: return Platform.WindowsCE;
                    case PlatformID.Win32NT: return Platform.Win32NT;
                    case PlatformID.Win32S: return Platform.Win32S;
                    case PlatformID.Win32Windows: return Platform.Win32Windows;
                    default: return Platform.Unknown;
                }
            }
        }

        /// <summary>
        /// The progress window shown while documents are saved and printed. Made on first use.
        /// </summary>
        public static frmProgress ProgressForm
        {
            get
            {
                if (progressForm == null)
                    progressForm = new frmProgress();
                return progressForm;
            }
        }

        public static bool isDebugBuild()
        {
#if DEBUG
            return true;
#else
            return false;
#endif
        }

        /// <summary>
        /// Shows a form modally, as the active form, laid out for the screen.
        /// </summary>
        public static DialogResult ShowDialog(Form f)
        {
            return ShowDialog(f, true);
        }

        /// <summary>
        /// A form the caller keeps for the next time (firstTime false on the later calls) is laid
        /// out for the screen only the first time it is shown.
        /// </summary>
        public static DialogResult ShowDialog(Form f, bool firstTime)
        {
            if (firstTime)
            {
                SetupForm(f);
                Squeeze(f);
            }
            Form previous = ActiveForm;
            ActiveForm = f;
            try
            {
                return f.ShowDialog();
            }
            finally
            {
                ActiveForm = previous;
            }
        }

        public static void PushCursor(Cursor c)
        {
            cursors.Push(Cursor.Current);
            Cursor.Current = c;
        }

        public static void PopCursor()
        {
            if (cursors.Count > 0)
                Cursor.Current = (Cursor)cursors.Pop();
            else
                Cursor.Current = Cursors.Default;
        }

        public static void ShowInputPanel()
        {
            SetInputPanel(true);
        }

        public static void HideInputPanel()
        {
            SetInputPanel(false);
        }

        /// <summary>
        /// Enables or disables the device's soft keyboard (Common.InputPanel.cs).
        /// </summary>
        static partial void SetInputPanel(bool enabled);

        /// <summary>
        /// Rounds half away from zero, as amounts on printed documents are rounded; Math.Round
        /// alone rounds halves to even.
        /// </summary>
        public static double Round(double v, int digits)
        {
            return Math.Round(v, digits, MidpointRounding.AwayFromZero);
        }

        public static double Round(double v)
        {
            return Round(v, 0);
        }

        public static double ParseDouble(string s)
        {
            return StrTokenizer.ParseDouble(s);
        }

        public static float ParseFloat(string s)
        {
            return StrTokenizer.ParseFloat(s);
        }

        /// <summary>
        /// Writes either decimal mark as the culture's one, the rule StrTokenizer.ParseDouble
        /// parses by, so the text can go to double.Parse.
        /// </summary>
        public static string FixDecimal(string s)
        {
            s = s.Replace(".", culture.NumberFormat.NumberDecimalSeparator);
            return s.Replace(",", culture.NumberFormat.NumberDecimalSeparator);
        }

        public static void Log(string msg)
        {
            Log(LogType.Info, msg);
        }

        /// <summary>
        /// Appends a line to log.txt beside the program. A log that cannot be written is skipped.
        /// </summary>
        public static void Log(LogType t, string msg)
        {
            try
            {
                File.AppendAllText(Path.Combine(ProgramPath, "log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + t + " " + msg + Environment.NewLine);
            }
            catch
            {
                // ignored
            }
        }

        public static string ProgramPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// Printer templates (Printer.Prepare_ForPocketPc) sit beside the program.
        /// </summary>
        public static string GetInvoiceDesignFile()
        {
            // In order mode (OrderState other than -1) the document is printed as an order.
            return Path.Combine(ProgramPath, Settings.OrderState == -1 ? "InvoiceDesign.xml" : "OrderDesign.xml");
        }

        public static string GetPaymentDesignFile()
        {
            return Path.Combine(ProgramPath, "PaymentDesign.xml");
        }

        public static string GetCustomerStatementFile()
        {
            return Path.Combine(ProgramPath, "CustomerStatementDesign.xml");
        }

        public static string GetDispatchDesignFile()
        {
            return Path.Combine(ProgramPath, "DispatchDesign.xml");
        }

        /// <summary>
        /// Off the device, a form keeps the fixed size it is designed at for the device screen.
        /// </summary>
        public static void MakeCECompatible(Form f)
        {
            if (Platform != Platform.WindowsCE)
            {
                f.FormBorderStyle = FormBorderStyle.FixedSingle;
                f.MaximizeBox = false;
            }
        }

        /// <summary>
        /// A form fills the device screen; elsewhere it opens in the middle of the screen with the
        /// client size a form has there: the 240x320 screen less the menu bar, the taskbar hidden.
        /// </summary>
        public static void SetupForm(Form f)
        {
            if (Platform == Platform.WindowsCE)
                f.WindowState = FormWindowState.Maximized;
            else
            {
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ClientSize = new Size(240, 294);
            }
        }

        /// <summary>
        /// Keeps a form inside the screen's working area.
        /// </summary>
        public static void Squeeze(Form f)
        {
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            if (f.Width > area.Width)
                f.Width = area.Width;
            if (f.Height > area.Height)
                f.Height = area.Height;
        }

        /// <summary>
        /// Up and Down move the focus between the controls of a form, as the device keypad has no
        /// Tab key.
        /// </summary>
        public static void keyboardNavigator(object sender, KeyEventArgs e)
        {
            Form f = sender as Form;
            if (f == null || e.Handled)
                return;
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                Control c = f.ActiveControl;
                if (c is ListControl || c is ListView || c is DataGrid || (c is TextBoxBase && ((TextBoxBase)c).Multiline))
                    return;
                f.SelectNextControl(c, e.KeyCode == Keys.Down, true, true, true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Selects the next item of a combo box, going round to the first after the last.
        /// </summary>
        public static void ShiftCombo(ComboBox cb)
        {
            if (cb.Items.Count > 0)
                cb.SelectedIndex = (cb.SelectedIndex + 1) % cb.Items.Count;
        }

        /// <summary>
        /// Toggles NumLock on the device keypad (press and release); other keyboards are left as
        /// they are.
        /// </summary>
        public static void SendNumLock()
        {
            if (Platform == Platform.WindowsCE)
            {
                keybd_event(VK_NUMLOCK, 0, 0, 0);
                keybd_event(VK_NUMLOCK, 0, KEYEVENTF_KEYUP, 0);
            }
        }

        private const byte VK_NUMLOCK = 0x90;
        private const int KEYEVENTF_KEYUP = 2;

        [DllImport("coredll.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
    }
}
