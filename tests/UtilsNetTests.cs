/*
 * Checks clsPacker's framing over a real loopback TCP connection. Connect pairs a client packer
 * with a server packer on the accepted socket. Each test hooks the server's OnReceive before
 * SetupReceive starts reading. One test sends one compressed packet; the other queues five large
 * packets before the server reads and expects all five back whole and in order.
 */
using System;
using System.Collections.Generic;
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
            // A fixed seed keeps the data identical on every run. Every third byte is random, and
            // the rest cycle through 11 letters.
            Random random = new Random(7);
            for (int i = 0; i < sent.Length; i++)
            {
                sent[i] = (byte)(i % 3 == 0 ? random.Next(256) : 'a' + i % 11);
            }

            clsPacker server;
            clsPacker client = Connect(out server);
            byte[] received = new byte[8192];
            int size = -1;
            ManualResetEvent arrived = new ManualResetEvent(false);
            // Runs when data arrives: it unpacks into received, records the size, and wakes the
            // test thread.
            server.OnReceive = delegate(Socket s) { size = server.GetPacketCompressed(received); arrived.Set(); };
            server.SetupReceive(server.socket);

            client.SendPacketCompressed(sent, sent.Length);
            Assert.True(arrived.WaitOne(5000));
            client.Disconnect();

            Assert.Equal(sent.Length, size);
            Assert.Equal(sent, received);
        }

        [Fact]
        public void PacketsSentBackToBackArriveIntact()
        {
            // Each packet is more than half the receive buffer, so a receive leaves part of the
            // next packet unread while more data waits on the socket.
            byte[][] sent = new byte[5][];
            for (int k = 0; k < sent.Length; k++)
            {
                sent[k] = new byte[40000];
                for (int i = 0; i < sent[k].Length; i++)
                {
                    // Each packet gets its own pattern from k, so a lost, swapped or merged packet
                    // fails the byte compare.
                    sent[k][i] = (byte)((i * 7 + k * 13) % 251);
                }
            }

            clsPacker server;
            clsPacker client = Connect(out server);
            List<byte[]> received = new List<byte[]>();
            ManualResetEvent arrived = new ManualResetEvent(false);
            server.OnReceive = delegate(Socket s)
            {
                // Drains every whole packet on each callback, since one receive may carry several.
                while (server.PacketAvailable())
                {
                    received.Add(server.GetPacket());
                }
                if (received.Count >= sent.Length) arrived.Set();
            };

            Thread sender = new Thread(delegate() { foreach (byte[] packet in sent) client.SendPacket(packet); });
            sender.Start();
            // Lets the sender queue data before reading starts, so the first receive finds more
            // than one packet waiting.
            Thread.Sleep(500);
            server.SetupReceive(server.socket);
            // The wait's result is not asserted; a short count fails the check below instead.
            arrived.WaitOne(5000);
            sender.Join(5000);
            client.Disconnect();

            Assert.Equal(sent.Length, received.Count);
            for (int k = 0; k < sent.Length; k++)
            {
                Assert.Equal(sent[k], received[k]);
            }
        }

        /// <summary>A client packer connected over loopback to a server packer on the accepted socket.</summary>
        private static clsPacker Connect(out clsPacker server)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the system pick a free port, and the real port is read back from the
            // endpoint.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            clsPacker client = new clsPacker();
            ManualResetEvent connected = new ManualResetEvent(false);
            // Set before Connect, so the connect callback cannot be missed.
            client.OnConnect = delegate(Socket s) { connected.Set(); };
            Assert.True(client.Connect("127.0.0.1", port));

            server = new clsPacker(listener.AcceptSocket());
            // Only the listening socket closes; the accepted socket stays with the server packer.
            listener.Stop();
            Assert.True(connected.WaitOne(5000));
            return client;
        }
    }
}
