using System.Reflection;
using System.Windows.Forms;
using bravaNia.Utils;

namespace bravaNia.Tests
{
    /// <summary>
    /// Common keeps the order form and the progress window in statics, made on first use by the
    /// thread that uses them. The program has one UI thread and frmMain lets them go when it
    /// closes; a test lets them go when its thread is done with them, so the next test makes its own.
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
    }
}
