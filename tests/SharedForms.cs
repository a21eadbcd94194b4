using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    /// <summary>
    /// Common keeps the order form and the progress window in statics, made on first use by the
    /// thread that uses them. The program has one UI thread and frmMain lets them go when it
    /// closes; a test lets them go when its thread is done with them, so the next test makes its own.
    /// The UI tests run their bodies through Ui and reach handlers and fields with Click and Field.
    /// </summary>
    internal static class SharedForms
    {
        public static void Release()
        {
            foreach (string name in new[] { "m_orderGridForm", "progressForm" })
            {
                FieldInfo field = typeof(Common).GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
                Form form = (Form)field.GetValue(null);
                if (form != null)
                    form.Dispose();
                field.SetValue(null, null);
            }
        }

        /// <summary>Runs the body on an STA thread, as the screens run, and rethrows what it throws.</summary>
        public static void Ui(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
                Release();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(120)), "UI thread timed out");
            if (error != null)
                throw new Exception("UI thread failed", error);
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// A tap at a point of a control (its client coordinates): the left button's down and up
        /// messages to the control the window system gives them to, the topmost visible child
        /// under the point.
        /// </summary>
        public static void Tap(Control c, System.Drawing.Point p)
        {
            for (Control child; (child = c.GetChildAtPoint(p, GetChildAtPointSkip.Invisible)) != null; c = child)
                p = child.PointToClient(c.PointToScreen(p));
            MethodInfo wndProc = c.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (int msg in new[] { 0x201, 0x202 }) // WM_LBUTTONDOWN, WM_LBUTTONUP
                wndProc.Invoke(c, new object[] { Message.Create(c.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), (IntPtr)((p.Y << 16) | p.X)) });
        }

        /// <summary>Opens the customer list as frmMain's Customers button does, runs the steps.</summary>
        public static Driver OpenCustomerList(bravaNia.DB.clsDB db, Driver driver)
        {
            Ui(() =>
            {
                using (driver)
                {
                    driver.Start();
                    bravaNia.GUI.frmCustList list = new bravaNia.GUI.frmCustList(db);
                    Common.ShowDialog(list);
                    list.Dispose();
                }
            });
            return driver;
        }

        /// <summary>Calls a control_Event handler.</summary>
        public static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(o, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Drives the modal dialogs the code opens: the topmost form of this thread runs the first
        /// step left for its type, once; message boxes are recorded and answered with their first
        /// button (OK, Yes). A failed step closes the dialogs and is rethrown by Dispose.
        /// </summary>
        public class Driver : IDisposable
        {
            private System.Windows.Forms.Timer timer;
            private readonly List<KeyValuePair<Type, Action<Form>>> steps = new List<KeyValuePair<Type, Action<Form>>>();
            private readonly HashSet<Form> busy = new HashSet<Form>();
            public readonly List<string> Messages = new List<string>();
            public Exception Error;
            /// <summary>Message boxes are answered with their last button (No) instead of their first.</summary>
            public bool No;

            /// <summary>Starts the timer; called on the UI thread.</summary>
            public Driver Start()
            {
                timer = new System.Windows.Forms.Timer();
                timer.Interval = 100;
                timer.Tick += Tick;
                timer.Start();
                return this;
            }

            public Driver On<T>(Action<T> step) where T : Form
            {
                steps.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => step((T)f)));
                return this;
            }

            private void Tick(object sender, EventArgs e)
            {
                // Only the forms of this test's UI thread (other tests run beside it).
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !x.InvokeRequired);
                if (f == null || busy.Contains(f))
                    return;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    busy.Add(f);
                    Messages.Add((string)Field(f, "msgbox_text"));
                    Button[] buttons = (Button[])Field(f, "buttons");
                    f.BeginInvoke(new MethodInvoker(() => (No ? buttons.Last(b => b != null) : buttons.First(b => b != null)).PerformClick()));
                    return;
                }
                int i = steps.FindIndex(s => s.Key.IsInstanceOfType(f));
                if (i < 0)
                    return;
                Action<Form> step = steps[i].Value;
                steps.RemoveAt(i);
                busy.Add(f);
                f.BeginInvoke(new MethodInvoker(() =>
                {
                    busy.Remove(f);
                    try { step(f); }
                    catch (Exception ex)
                    {
                        Error = ex;
                        foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToList())
                            open.DialogResult = DialogResult.Abort;
                    }
                }));
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
                if (Error != null)
                    throw Error;
            }
        }
    }
}
