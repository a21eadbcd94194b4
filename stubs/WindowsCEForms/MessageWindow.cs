// Stand-in for Microsoft.WindowsCE.Forms.MessageWindow and Message (the .NET Compact Framework's
// hidden window that receives Windows CE window messages). No window messages exist here, so
// WndProc is reached only when code calls it.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public int Msg;
    }

    public class MessageWindow : IDisposable
    {
        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
        }
    }
}
