using System;
using System.Net.Sockets;
using System.Text;
namespace bravaNia.Utils
{
	/// <summary> 
	/// State object for receiving data from remote device.
	/// </summary> 
	class StateObject 
	{ 
		public Socket workSocket = null;        // Client socket.

		/// <summary>
		/// One read fills at most 512 bytes. A longer reply arrives over several reads and is
		/// gathered in sb.
		/// </summary>
		public const int BufferSize = 512;      // Size of receive buffer.
		public byte[] buffer = new byte[BufferSize]; // Receive buffer.

		public StringBuilder sb = new StringBuilder();  // Received data string.

		public string scode = String.Empty;

		public StringBuilder multires = new StringBuilder();
	} 

}
