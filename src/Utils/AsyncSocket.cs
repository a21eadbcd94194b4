/*
 * Starts an IPv4 TCP connect without blocking the caller; the connect finishes in a callback,
 * which only completes it.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace bravaNia.Utils
{
    /// <summary>
    /// A TCP socket that connects in the background (Connection's command socket).
    /// </summary>
    public class AsyncSocket
    {
        private Socket socket;

        public void Connect(string hostname, int port)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            socket.BeginConnect(hostname, port, new AsyncCallback(ConnectCallback), socket);
        }

        /// <summary>
        /// The socket is taken from AsyncState, the one passed to BeginConnect; a SocketException
        /// from a failed connect is caught here.
        /// </summary>
        private void ConnectCallback(IAsyncResult ar)
        {
            try
            {
                ((Socket)ar.AsyncState).EndConnect(ar);
            }
            catch (SocketException)
            {
            }
        }
    }
}
