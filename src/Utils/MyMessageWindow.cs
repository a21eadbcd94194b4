/*
 * Receives window messages on Windows CE: message 0x10 opens a message box and is not passed on,
 * and every other message goes to the base handler.
 */
namespace bravaNia.Utils
{
    using Microsoft.WindowsCE.Forms;
    using System.Windows.Forms;

    public class MyMessageWindow : MessageWindow
    {
        public static readonly int WM_USER = 0x400;

        protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
        {
            if (m.Msg == 0x10)
            {
                MessageBox.Show("Hello - i received a window message");
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
