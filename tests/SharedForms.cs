using System;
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

        /// <summary>Calls a control_Event handler.</summary>
        public static void Click(object o, string handler)
        {
            o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(o, new object[] { null, EventArgs.Empty });
        }
    }
}
