using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using bravaNia.Utils;
using Xunit;

namespace bravaNia.Tests
{
    public class UtilsNetTests
    {
        [Fact]
        public void CompressedPacketArrivesThroughLoopbackSocket()
        {
            byte[] sent = new byte[8192];
            Random random = new Random(7);
            for (int i = 0; i < sent.Length; i++)
            {
                sent[i] = (byte)(i % 3 == 0 ? random.Next(256) : 'a' + i % 11);
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            clsPacker client = new clsPacker();
            ManualResetEvent connected = new ManualResetEvent(false);
            client.OnConnect = delegate(Socket s) { connected.Set(); };
            Assert.True(client.Connect("127.0.0.1", port));

            clsPacker server = new clsPacker(listener.AcceptSocket());
            listener.Stop();
            byte[] received = new byte[8192];
            int size = -1;
            ManualResetEvent arrived = new ManualResetEvent(false);
            server.OnReceive = delegate(Socket s) { size = server.GetPacketCompressed(received); arrived.Set(); };
            server.SetupReceive(server.socket);

            Assert.True(connected.WaitOne(5000));
            client.SendPacketCompressed(sent, sent.Length);
            Assert.True(arrived.WaitOne(5000));
            client.Disconnect();

            Assert.Equal(sent.Length, size);
            Assert.Equal(sent, received);
        }
    }
}
