/*
 * Holds a route identifier and a position within that route; both are set by the constructor and
 * can change later.
 */
namespace bravaNia.DB
{
	public class RouteDetail
	{
		public RouteDetail(int routeID, int routePosition)
		{
			m_routeID = routeID;
			m_routePosition = routePosition;
		}

		private int m_routeID;
		private int m_routePosition;

		public int RouteID
		{
			get {return(m_routeID);}
			set {m_routeID = value;}
		}

		public int RoutePosition
		{
			get {return(m_routePosition);}
			set {m_routePosition = value;}
		}

	}
}
