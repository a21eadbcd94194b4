// Stand-in for Microsoft.WindowsCE.Forms.InputPanel (the .NET Compact Framework's soft keyboard, SIP).
// There is no soft keyboard here: the panel keeps its Enabled state and raises EnabledChanged when
// it changes, and it takes no room on the screen (Bounds is empty). VisibleChanged is never raised.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        private bool enabled;

        public InputPanel()
        {
        }

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public event EventHandler EnabledChanged;

        public event EventHandler VisibleChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value) return;
                enabled = value;
                if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
            }
        }

        public Rectangle Bounds
        {
            get { return Rectangle.Empty; }
        }
    }
}
