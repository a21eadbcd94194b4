/*
 * Plain data holder for a printer record: ID, name, device ID, port, type, and active and passive
 * flags kept as ints.
 */
#region Using Directives



#endregion

namespace bravaNia.src.DTO {
    public class clsPrinter {
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        private string m_name;

        private string m_deviceId;

        private int m_isActive;

        private int m_passive;

        private string m_port;
        private int m_type;

        public int Type {
            get { return m_type; }
            set { m_type = value; }
        }

        public int IsActive {
            get { return m_isActive; }
            set { m_isActive = value; }
        }

        public int Passive {
            get { return m_passive; }
            set { m_passive = value; }
        }

        public string DeviceId {
            get { return m_deviceId; }
            set { m_deviceId = value; }
        }

        public string Name {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Port {
            get { return m_port; }
            set { m_port = value; }
        }

        /// <summary>
        /// ID starts at -1 until assigned; the other fields keep the type defaults (0 or null), and
        /// the empty constructor leaves them that way.
        /// </summary>
        private int m_id = -1;

        public clsPrinter() {
        }
    }
}
