using Microsoft.WindowsCE.Forms;

namespace bravaNia.Utils
{
    /// <summary>
    /// The shared soft keyboard (SIP) behind Common.ShowInputPanel/HideInputPanel.
    /// </summary>
    public static partial class Common
    {
        private static InputPanel inputPanel;

        static partial void SetInputPanel(bool enabled)
        {
            if (inputPanel == null)
                inputPanel = new InputPanel();
            inputPanel.Enabled = enabled;
        }
    }
}
