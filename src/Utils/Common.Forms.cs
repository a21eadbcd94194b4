using bravaNia.GUI;

namespace bravaNia.Utils
{
    /// <summary>
    /// The members of Common that need forms built elsewhere.
    /// </summary>
    public static partial class Common
    {
        private static frmOrderGrid m_orderGridForm;

        /// <summary>
        /// The one order form, made on first use and kept for the next visit; frmMain disposes it
        /// and sets it to null, after which the next use makes a new one.
        /// </summary>
        public static frmOrderGrid orderGridForm
        {
            get
            {
                if (m_orderGridForm == null)
                    m_orderGridForm = new frmOrderGrid();
                return m_orderGridForm;
            }
            set { m_orderGridForm = value; }
        }
    }
}
