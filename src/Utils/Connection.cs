/*
 * Holds a host and port (default 21) and opens an AsyncSocket on Connect. Connect refuses when
 * already connected, when the host is the empty string or when the port is zero. The overloads
 * store their arguments first, then delegate.
 */
namespace bravaNia.Utils
{
	public class Connection
	{
		public bool IsConnected
		{
			get{ return m_connected;}
		}

		private bool m_connected;
		private string m_hostname;
		public string Hostname
		{
			get{ return m_hostname;}
			set{ m_hostname = value;}
		}

		private int m_port = 21;
		public int Port
		{
			get{ return m_port; }
			set{ m_port = value;}
		}
        
		private AsyncSocket m_cmdSock;

		public bool Connect()
		{
			// A second Connect returns false and does not reopen m_cmdSock.
			if(m_connected == true )
				return false;

			if(m_hostname != "" && m_port != 0  ) 
			{
				m_cmdSock = new AsyncSocket();
				m_cmdSock.Connect(m_hostname, m_port);
				m_connected = true;
                return true;
			}
			return false;
		}
		public bool  Connect(string hostname)
		{
			m_hostname = hostname;
			return this.Connect();
		}
		public bool  Connect(string hostname, int port)
		{
			m_hostname = hostname;
			m_port = port;
			return this.Connect();
		}
	}
}
