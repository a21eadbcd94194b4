/*
 * Holds a route's identifiers, name, position and type as plain get/set properties with no checks
 * or side effects.
 */
using bravaNia.Utils;


namespace bravaNia.DTO
{
    public class clsRoute
    {
        private int m_ID;
        private int m_MainID;
        private string m_name;
        /// <summary>
        /// Starts at -1, and m_routeType starts at 255, until they are set; every other field
        /// starts at its type's default.
        /// </summary>
        private int m_CustPos = -1;
        private int m_oldID;
        private int m_routeType = 255;

        public int ID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        public int MainID
        {
            get { return m_MainID; }
            set { m_MainID = value; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int CustPos
        {
            get { return m_CustPos; }
            set { m_CustPos = value; }
        }
        public int OldID
        {
            get { return m_oldID; }
            set { m_oldID = value; }
        }

        public int RouteType
        {
            get { return m_routeType; }
            set { m_routeType = value; }
        }
    }
}
