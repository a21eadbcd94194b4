/*
 * Frames byte packets over a TCP socket and runs a chunked file transfer on top of them. Every
 * packet is a 4-byte header, a type byte followed by a 24-bit big-endian length, and then the
 * body. Connect and Listen start the socket asynchronously. AcceptData copies each receive into
 * the 64 KB ring buffer asyncBuffer, whose read position is offset and unread count is
 * bytesReceived. It then consumes every complete packet: file command and chunk types go to
 * DoFileTransfer, and all others go to OnReceive or are discarded. The Get methods read from that
 * ring, and the Send methods write synchronously under a lock.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.IO;

namespace bravaNia.Utils {
    public class clsPacker {
        /// <summary>
        /// Sizes the receive ring and temp buffers to 64 * 1024 = 65536 bytes; SetupReceive never
        /// asks for more than the ring's free space.
        /// </summary>
        private static int bufferSizeInKB = 64;
        /// <summary>
        /// File chunks are read and sent 1024 bytes at a time, and the receiver expands each chunk
        /// into a buffer of the same size, so both peers need the same value.
        /// </summary>
        private static int fileChunkInKB = 1;

        public delegate void FileProgressHandler(clsPacker p);
        public delegate void SocketHandler(Socket s);

        /// <summary>
        /// Connect and Listen replace this socket, and the overloads without a Socket argument send
        /// and read through it.
        /// </summary>
        public Socket socket;
        public Object tag;

        /// <summary>
        /// Handlers are raised from the asynchronous socket callbacks, not from the thread that
        /// called Connect or Listen; the file handlers get this packer so they can read the fields
        /// of file.
        /// </summary>
        public SocketHandler OnAccept;
        public SocketHandler OnConnect;
        public SocketHandler OnDisconnect;
        public SocketHandler OnReceive;
        public FileProgressHandler OnFileReceiveStart;
        public FileProgressHandler OnFileReceiveProgress;
        public FileProgressHandler OnFileReceiveEnd;
        public FileProgressHandler OnFileSendStart;
        public FileProgressHandler OnFileSendProgress;
        public FileProgressHandler OnFileSendEnd;

        public FileData file = new FileData();

        /// <summary>
        /// These are the type byte values written into the first header byte. AcceptData sends
        /// FileCommand and FileChunk packets to the file transfer, and any other value, including
        /// the 0 used by the untyped SendPacket and SendString overloads, to OnReceive. Both peers
        /// must use the same values.
        /// </summary>
        public byte Buffer = 1;
        public byte FileCommand = 2;
        public byte FileChunk = 3;
        public byte String = 0;

        /// <summary>
        /// asyncBuffer is the ring that holds unread received bytes; tempBuffer is where each
        /// asynchronous receive lands before AcceptData copies it into the ring.
        /// </summary>
        private byte[] asyncBuffer = new byte[bufferSizeInKB * 1024];
        private byte[] tempBuffer = new byte[bufferSizeInKB * 1024];

        public Object sendBlocker = new Object();
        private byte[] sendBuffer = new byte[bufferSizeInKB * 1024];

        /// <summary>
        /// bytesReceived counts the unread bytes in the ring and offset is the ring index of the
        /// next unread byte; ReadBuffer advances offset and lowers bytesReceived, and AcceptData
        /// raises bytesReceived.
        /// </summary>
        public int totalDownloadedBytes = 0;
        public int totalUploadedBytes = 0;
        public int bytesReceived = 0;
        public int bytesSent = 0;
        private int offset = 0;

        /// <summary>
        /// disconnecting keeps Disconnect from running again while it is already running, for
        /// example when called from an OnDisconnect handler; ResettingSocket is true only while
        /// Connect closes the previous socket.
        /// </summary>
        public bool disconnecting = false;
        public bool ResettingSocket = false;

        private bool insidefunc = false;

        public clsPacker() {
        }

        /// <summary>
        /// Wraps an already connected socket, such as one passed to OnAccept; nothing is received
        /// until SetupReceive is called on it.
        /// </summary>
        public clsPacker(Socket s) {
            socket = s;
            s.Blocking = false;
        }

        public bool Connect(string serverName, int serverPort) {
            // Errors while closing the previous socket are ignored, so a dead old socket does not
            // stop the new connection.
            ResettingSocket = true;
            try {
                if (socket != null && socket.Connected) {
                    socket.Shutdown(SocketShutdown.Both);
                    System.Threading.Thread.Sleep(10);
                    socket.Close();
                }
            }
            catch {
            }
            ResettingSocket = false;

            disconnecting = false;

            // Counters and the ring position are reset so leftover data from the previous
            // connection is not read as part of the new one.
            totalDownloadedBytes = 0;
            totalUploadedBytes = 0;
            bytesReceived = 0;
            offset = 0;
            bytesSent = 0;

            try {
                IPAddress addr = null;
                IPEndPoint ie = null;

                // A name starting with a digit is parsed as an IP address literal; otherwise DNS
                // is queried and its first address is used. An empty name throws on serverName[0],
                // so the method returns false.
                if ((serverName[0] >= '0') && (serverName[0] <= '9')) {
                    addr = IPAddress.Parse(serverName);
                }
                else {
                    IPHostEntry iphe;
                    iphe = Dns.GetHostEntry(serverName);
                    addr = iphe.AddressList[0];
                }

                ie = new IPEndPoint(addr, serverPort);

                socket = new Socket(addr.AddressFamily,
                                    SocketType.Stream,
                                    ProtocolType.Tcp);

                socket.Blocking = false;
                AsyncCallback callback = new AsyncCallback(AcceptConnection);
                // Returns true once the connect has started, not when it succeeds;
                // AcceptConnection later either starts receiving and raises OnConnect, or
                // disconnects.
                socket.BeginConnect(ie, callback, socket);
            }
            catch (Exception e) {
                e.ToString();
                return false;
            }
            return true;
        }

        private void AcceptConnection(IAsyncResult ar) {
            Socket s = null;
            try {
                s = ((Socket)ar.AsyncState);
                // EndConnect throws when the connection failed, which lands in the catch and
                // disconnects.
                s.EndConnect(ar);

                if (!s.Connected) {
                    Disconnect(s);
                }
                SetupReceive(s);
                if (OnConnect != null) {
                    OnConnect(s);
                }
            }
            catch {
                Disconnect(s);
            }
        }

        public void Disconnect() {
            Disconnect(socket);
        }

        public void Disconnect(Socket sock) {
            if (disconnecting) {
                return;
            }
            disconnecting = true;

            if (OnDisconnect != null) {
                OnDisconnect(sock);
            }

            try {
                try {
                    // With linger on and a timeout of 10 seconds, Close waits up to that long for
                    // queued outgoing data to be sent before the socket is dropped.
                    LingerOption lingerOpt = new LingerOption(true, 10);
                    sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lingerOpt);

                    sock.Close();

                    sock = null;
                }
                catch {
                    disconnecting = false;
                }
            }
            finally {
                // This second Close covers the case where setting the option failed; when the
                // first Close succeeded, sock is already null and the resulting exception is
                // swallowed. disconnecting is cleared on every path so that a later Disconnect can
                // run.
                try {
                    sock.Close();
                }
                catch {
                }
                disconnecting = false;
            }
        }

        public void SetupReceive(Socket sock) {
            try {
                AsyncCallback dataCallback = new AsyncCallback(AcceptData);
                sock.Blocking = false;
                // Receives land at index 0 of tempBuffer, and the requested length is the ring's
                // free space, so the copy in AcceptData never overwrites unread bytes. Errors here
                // are swallowed and leave the socket with no pending receive.
                sock.BeginReceive(tempBuffer, 0, asyncBuffer.Length - bytesReceived, SocketFlags.None, dataCallback, sock);
            }
            catch {
            }
        }

        public void Flush() {
            // Pumps the Windows message loop until bytesSent is zero; it returns at once if
            // bytesSent is already zero.
            while (bytesSent > 0) {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Handles one file packet per call. The sender announces "file", the size and the name,
        /// and the receiver answers the size with "send". Each "send" makes the sender reply
        /// "chunk" plus one compressed chunk packet, and the receiver answers each "chunk" with
        /// "send" and stores the chunk. When the sender's reader is empty it sends "eof", which the
        /// receiver answers with "ok". Exceptions are swallowed.
        /// </summary>
        private void DoFileTransfer() {
            try {
                if (!PacketAvailable()) {
                    return;
                }

                byte dataType = GetDataType();

                if (dataType == FileChunk) {
                    int packetSize = (int)(fileChunkInKB * 1024);
                    byte[] buffer = new byte[packetSize];
                    // GetPacketCompressed consumes the whole chunk packet and throws if it expands
                    // past 1024 bytes; the outer catch then ends this call before Offset or
                    // progress is updated.
                    int size = GetPacketCompressed(buffer);
                    if (size > 0) {
                        file.Data.Write(buffer, 0, size);
                    }
                    file.Offset += size;
                    if (OnFileReceiveProgress != null) {
                        OnFileReceiveProgress(this);
                    }

                }
                if (dataType == FileCommand) {
                    String cmd = GetString();
                    String cmdLower = cmd.ToLower();
                    // On the receiving side, the first command after "file" is taken as the size
                    // and the next as the name, so the three must arrive in that order; on the
                    // sending side Size and Name are already set, so these branches are skipped.
                    if (cmdLower == "file") {
                        file.Size = -1;
                        file.Name = null;
                        file.Offset = 0;
                    }
                    else if (file.Size < 0) {
                        // Text that is not a number throws here and is swallowed, which leaves
                        // Size at -1.
                        file.Size = Convert.ToInt32(cmdLower);
                        file.Data = new MemoryStream();
                        SendString("send", FileCommand);
                    }
                    else if (file.Name == null) {
                        file.Name = cmd;
                        if (OnFileReceiveStart != null) {
                            OnFileReceiveStart(this);
                        }
                    }
                    
                    if (cmdLower == "send") {
                        // A read failure still sends "eof", so the peer finishes instead of
                        // waiting for another chunk.
                        try {
                            byte[] b = file.Reader.ReadBytes(fileChunkInKB * 1024);
                            if (b.Length > 0) {
                                // The "chunk" command is sent before the chunk data; the receiver
                                // answers it with "send" at once and then handles the data packet
                                // as a FileChunk.
                                SendString("chunk", FileCommand);
                                if (socket.Connected) {
                                    SendPacketCompressed(b, (int)b.Length, FileChunk);
                                }
                                file.Offset += b.Length;
                                if (OnFileSendProgress != null) {
                                    OnFileSendProgress(this);
                                }
                            }
                            else {
                                SendString("eof", FileCommand);
                                file.Reader.Close();
                            }
                        }
                        catch {
                            SendString("eof", FileCommand);
                            try {
                                file.Reader.Close();
                            }
                            catch {
                            }
                        }
                    }
                    if (cmdLower == "chunk") {
                        SendString("send", FileCommand);
                    }
                    if (cmdLower == "eof") {
                        SendString("ok", FileCommand);
                        if (OnFileReceiveEnd != null) {
                            OnFileReceiveEnd(this);
                        }
                    }
                    if (cmdLower == "ok") {
                        if (OnFileSendEnd != null) {
                            OnFileSendEnd(this);
                        }
                    }
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Loads the whole file into file.Data, announces it and returns true once the announcement
        /// is sent. Chunks flow only when the peer answers "send", and completion is reported
        /// through OnFileSendEnd. A missing file returns false without sending anything.
        /// </summary>
        public bool SendFile(String fileName) {
            FileStream fs = null;
            try {
                if (!File.Exists(fileName)) {
                    return false;
                }
                FileInfo fileInfo = new FileInfo(fileName);
                file.Size = (int)fileInfo.Length;
                file.Name = fileInfo.Name;

                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                file.Data = new MemoryStream(file.Size);
                file.Data.SetLength(file.Size);
                // Reading straight into the stream's buffer leaves its Position at 0, so the
                // BinaryReader below starts at the first byte.
                fs.Read(file.Data.GetBuffer(), 0, file.Size);
                fs.Close();

                file.Reader = new BinaryReader(file.Data);
                file.Offset = 0;

                SendString("file", FileCommand);
                SendString(file.Size.ToString(), FileCommand);
                SendString(file.Name, FileCommand);

                if (OnFileSendStart != null) {
                    OnFileSendStart(this);
                }
            }
            catch {
                try {
                    fs.Close();
                }
                catch {
                }
                return false;
            }
            return true;
        }

        private void AcceptData(IAsyncResult ar) {
            Socket s = null;
            int result = 0;
            try {
                s = ((Socket)ar.AsyncState);
                s.Blocking = false;
                result = s.EndReceive(ar);

                // The new bytes go after the unread ones and wrap around the ring. For example,
                // with a 65536-byte ring, offset 65000 and 400 unread bytes, copyOffset is 65400,
                // and a 300-byte receive is split into 136 bytes at the end and 164 at the start.
                int copyOffset = offset + bytesReceived;
                copyOffset %= asyncBuffer.Length;
                if (asyncBuffer.Length - copyOffset < result) {
                    Array.Copy(tempBuffer, 0, asyncBuffer, copyOffset, asyncBuffer.Length - copyOffset);
                    Array.Copy(tempBuffer, asyncBuffer.Length - copyOffset, asyncBuffer, 0, result - asyncBuffer.Length + copyOffset);
                }
                else {
                    Array.Copy(tempBuffer, 0, asyncBuffer, copyOffset, result);
                }
                bytesReceived += result;
            }
            catch {
                // A failed receive disconnects and does not start another receive.
                Disconnect(s);
                return;
            }
            



            // A zero-byte result means the peer closed the connection, so the else branch
            // disconnects.
            if (result > 0) {
                try {
                    // Drains every complete packet, and a partial one stays in the ring for the
                    // next receive. OnReceive must read exactly one packet, or PacketAvailable
                    // keeps seeing the same header; with no handler set, GetPacket drops the
                    // packet.
                    while (PacketAvailable()) {
                        if (GetDataType() == FileCommand) {
                            DoFileTransfer();
                        }
                        else if (GetDataType() == FileChunk) {
                            DoFileTransfer();
                        }
                        else {
                            if (OnReceive != null) {
                                OnReceive(s);
                            }
                            else {
                                GetPacket();
                            }
                        }
                    }
                }
                finally {
                    // The next receive is started even when a handler throws, as long as the
                    // socket is still connected.
                    if (s.Connected) {
                        SetupReceive(s);
                    }
                }
            }
            else {
                Disconnect(s);
            }

        }

        /// <summary>
        /// Accepts on every local IPv4 address with a backlog of 1000. AcceptClient hands each
        /// accepted socket to OnAccept and then waits for the next one. Returns false if binding or
        /// listening fails.
        /// </summary>
        public bool Listen(int serverPort) {
            IPEndPoint ie = new IPEndPoint(IPAddress.Any, serverPort);

            socket = new Socket(AddressFamily.InterNetwork,
                                        SocketType.Stream,
                                        ProtocolType.Tcp);
            try {
                socket.Blocking = false;
                socket.Bind(ie);
                socket.Listen(1000);

                socket.Blocking = false;
                socket.BeginAccept(new AsyncCallback(AcceptClient), socket);
            }
            catch {
                return false;
            }
            return true;
        }

        private void AcceptClient(IAsyncResult ar) {
            Socket newSocket;
            try {
                newSocket = socket.EndAccept(ar);
            }
            catch (ObjectDisposedException) {
                return;
            }
            catch (SocketException) {
                return;
            }
            if (OnAccept != null) {
                OnAccept(newSocket);
            }
            socket.Blocking = false;
            socket.BeginAccept(new AsyncCallback(AcceptClient), socket);
        }

        /// <summary>
        /// Sends synchronously: it switches the socket to blocking mode and loops until every byte
        /// is out, because Send may accept fewer bytes than asked. The lock keeps each buffer's
        /// bytes from mixing with another thread's buffer.
        /// </summary>
        private void BeginSend(Socket sock, byte[] buffer, int size) {
            lock (sendBlocker) {
                sock.Blocking = true;
                int sentBytes = 0;
                while (sentBytes < size) {
                    sentBytes += sock.Send(buffer, sentBytes, size - sentBytes, SocketFlags.None);
                }
                sock.Blocking = false;
            }
            totalUploadedBytes += (int)size;
        }
        
        private void SendCallback(IAsyncResult ar) {
            while (insidefunc) {
                System.Threading.Thread.Sleep(10);
            }
            insidefunc = true;

            Socket s = (Socket)ar.AsyncState;
            try{
                int i = s.EndSend(ar);
                Array.Copy(sendBuffer, i, sendBuffer, 0, bytesSent - i);
                bytesSent -= i;
                if (bytesSent != 0) {
                    s.BeginSend(sendBuffer, 0, bytesSent, SocketFlags.None, new AsyncCallback(SendCallback), s);
                }
            }
            catch {
            }
            finally {
                insidefunc = false;
            }
        }

        public void SendPacket(byte[] buffer) {
            SendPacket(socket, buffer, (int)buffer.Length, (byte)0);
        }

        public void SendPacket(byte[] buffer, byte type) {
            SendPacket(socket, buffer, (int)buffer.Length, type);
        }

        public void SendPacket(byte[] buffer, int size) {
            SendPacket(socket, buffer, (int)((uint)size), (byte)0);
        }

        public void SendPacket(byte[] buffer, int size, byte type) {
            SendPacket(socket, buffer, (int)((uint)size), type);
        }

        public void SendPacket(Socket sock, byte[] buffer, int size) {
            SendPacket(sock, buffer, (int)((uint)size), (byte)0);
        }

		/// <summary>
		/// Writes the header and then the body as two sends. Only the low 24 bits of size are
		/// written, big-endian, so a body can be at most 16777215 bytes; for example, size 70000
		/// (0x011170) gives header bytes type, 0x01, 0x11, 0x70. A socket that is not connected
		/// sends nothing, and a send error disconnects.
		/// </summary>
		public void SendPacket(Socket sock, byte[] buffer, int size, byte type) {
		    if (!sock.Connected) {
		        return;
		    }
		    try {
		        byte[] packBuffer = new byte[4];
		        uint packSize = (uint)size;
		        packBuffer[0] = type;
		        packBuffer[1] = (byte)(packSize << 8 >> 24);
		        packBuffer[2] = (byte)(packSize << 16 >> 24);
		        packBuffer[3] = (byte)(packSize << 24 >> 24);
		        BeginSend(sock, packBuffer, packBuffer.Length);
                BeginSend(sock, buffer, (int)size);
		    }
		    catch {
		        Disconnect(sock);
		    }
		}
		
		
		public void SendPacketCompressed(byte[] buffer, int size) {
            SendPacketCompressed(socket, buffer, size, (byte)0);
        }

        public void SendPacketCompressed(byte[] buffer, int size, byte type) {
            SendPacketCompressed(socket, buffer, size, type);
        }

        /// <summary>
        /// The compressor output is followed by the bytes from GetCompressionRemainder, and both go
        /// out as one packet body, which GetPacketCompressed expands as a whole.
        /// </summary>
        public void SendPacketCompressed(Socket sock, byte[] buffer, int size, byte type) {
            LZW lzw = new LZW();
            byte[] tmp = new byte[size];
            Array.Copy(buffer, 0, tmp, 0, size);
            byte[] tmpout = lzw.Compress(tmp);
            byte[] compRemain = lzw.GetCompressionRemainder();
            byte[] topak = new byte[tmpout.Length + compRemain.Length];
            for (int i = 0; i < tmpout.Length; i++) {
                topak[i] = tmpout[i];
            }
            compRemain.CopyTo(topak, tmpout.Length);
            SendPacket(sock, topak, tmpout.Length + compRemain.Length, type);
        }

        public void SendString(String str) {
            SendString(socket, str, (byte)0);
        }

        public void SendString(String str, byte type) {
            SendString(socket, str, type);
        }

        public void SendString(Socket sock, String str, byte type) {
            // The packet length is the UTF-8 byte count, not the character count, so non-ASCII
            // text gives a body longer than str.Length.
            byte[] buffer = System.Text.UTF8Encoding.UTF8.GetBytes(str);
            SendPacket(sock, buffer, buffer.Length, type);
        }

        private void ReadBuffer(byte[] buffer, int size) {
            ReadBuffer(socket, buffer, size);
        }

        /// <summary>
        /// Copies size bytes from the ring at offset in up to two parts, wrapping offset to 0 at
        /// the end; for example, offset 65530 and size 10 copy 6 bytes, wrap, copy 4 and leave
        /// offset at 4. The caller must first make sure the bytes are there, as PacketAvailable
        /// does.
        /// </summary>
        private void ReadBuffer(Socket sock, byte[] buffer, int size) {
            totalDownloadedBytes += size;
            try {
                int copySize = (int)size;
                if (copySize > asyncBuffer.Length - offset) {
                    copySize = asyncBuffer.Length - offset;
                }
                Array.Copy(asyncBuffer, offset, buffer, 0, copySize);
                offset += copySize;
                bytesReceived -= copySize;
                                
                if (offset >= asyncBuffer.Length) {
                    offset = 0;
                }
                
                if (copySize < size) {
                    Array.Copy(asyncBuffer, offset, buffer, copySize, size - copySize);
                    offset += (int)size - copySize;
                    bytesReceived -= (int)size - copySize;
                }

            }
            catch {
                Disconnect(sock);
            }
        }

        public int GetPacket(byte[] buffer) {
            return GetPacket(socket, buffer);
        }

        /// <summary>
        /// Consumes the next packet and returns its body, dropping the type byte; the length is
        /// rebuilt from header bytes 1 to 3 in the big-endian order that SendPacket writes them.
        /// </summary>
        public byte[] GetPacket() {
            uint packSize = 0;

            byte[] buffer = new byte[4];
            ReadBuffer(socket, buffer, 4);
            packSize = packSize + ((uint)buffer[1] << 16);
            packSize = packSize + ((uint)buffer[2] << 8);
            packSize = packSize + ((uint)buffer[3]);

            byte[] dataBuffer = new byte[packSize];
            ReadBuffer(socket, (byte[])dataBuffer, (int)packSize);

            return (byte[])dataBuffer;
        }

        public int GetPacket(Socket sock, byte[] buffer) {
            uint packSize = 0;

            byte[] tempBuffer = new byte[4];
            ReadBuffer(sock, tempBuffer, 4);
            packSize = packSize + ((uint)tempBuffer[1] << 16);
            packSize = packSize + ((uint)tempBuffer[2] << 8);
            packSize = packSize + ((uint)tempBuffer[3]);

            // An oversized packet is still read out of the ring before the throw, so the next read
            // starts at the following header instead of inside this body.
            if (packSize > (uint)buffer.Length) {
                byte[] discard = new byte[packSize];
                ReadBuffer(sock, discard, (int)packSize);
                throw new IOException("Packet does not fit into the given buffer.");
            }
            
            ReadBuffer(sock, (byte[])buffer, (int)packSize);
            return (int)packSize;
        }

        public int GetPacketCompressed(byte[] buffer) {
            return GetPacketCompressed(socket, buffer);
        }

        public int GetPacketCompressed(Socket sock, byte[] buffer) {
            // The body is taken with GetPacket() and expanded by a new LZW instance; an expansion
            // longer than buffer.Length throws IOException after the packet has already been
            // consumed.
            byte[] dataBuffer = GetPacket();
            LZW lzw = new LZW();
            dataBuffer = lzw.Expand(dataBuffer);
            if (dataBuffer.Length > buffer.Length) {
                throw new IOException("Expanded packet does not fit into the given buffer.");
            }
            dataBuffer.CopyTo(buffer, 0);
            return dataBuffer.Length;
        }

        public String GetString() {
            return GetString(socket);
        }

        /// <summary>
        /// Reads one packet as text, ignoring its type byte, and decodes the body as UTF-8; a zero
        /// length gives an empty string.
        /// </summary>
        public String GetString(Socket sock) {
            uint strLength = 0;

            byte[] tempBuffer = new byte[4];
            ReadBuffer(sock, tempBuffer, 4);
            strLength = strLength + ((uint)tempBuffer[1] << 16);
            strLength = strLength + ((uint)tempBuffer[2] << 8);
            strLength = strLength + ((uint)tempBuffer[3]);
            
            byte[] buffer = new byte[(int)strLength];
            ReadBuffer(sock, (byte[])buffer, (int)strLength);
            string outp = System.Text.UTF8Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            return outp;
        }

        /// <summary>
        /// Peeks at the next header without consuming it. With at least 4 unread bytes, it reads
        /// the length from header bytes 1 to 3, wrapping the index at the ring's end, and is true
        /// only when the whole body is also unread. For example, length bytes 0x00, 0x01, 0x02 give
        /// 258, so 262 unread bytes are needed.
        /// </summary>
        public bool PacketAvailable() {
            if (bytesReceived < 4) {
                return false;
            }

            uint size = 0;
            int newOffset = offset;
            if (newOffset == asyncBuffer.Length) {
                newOffset = 0;
            }

            if ((++newOffset) == asyncBuffer.Length) {
                newOffset = 0;
            }
            size = size + ((uint)asyncBuffer[newOffset] << 16);
            if ((++newOffset) == asyncBuffer.Length) {
                newOffset = 0;
            }
            size = size + ((uint)asyncBuffer[newOffset] << 8);
            if ((++newOffset) == asyncBuffer.Length) {
                newOffset = 0;
            }
            size = size + ((uint)asyncBuffer[newOffset]);

            if (bytesReceived - 4 < size) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the type byte of the next packet without consuming it; the value only has
        /// meaning after PacketAvailable has returned true.
        /// </summary>
        public byte GetDataType() {
            return (byte)asyncBuffer[offset];
        }
    }

    /// <summary>
    /// Holds one file being sent or received; because it is a struct held in the clsPacker field
    /// file, its fields are changed in place through that field.
    /// </summary>
    public struct FileData {
        public String Name;
        public int Size;
        public int Offset;
        public BinaryReader Reader;
        public MemoryStream Data;

        /// <summary>
        /// Writes Data's buffer up to its Position, which on the receiving side is the number of
        /// chunk bytes written, then clears Data on the instance it was called on. Returns false if
        /// creating, writing or closing the file fails.
        /// </summary>
        public bool SaveFile(String fileName) {
            FileStream fs = null;
            try {
                fs = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                byte[] data = Data.GetBuffer();
                fs.Write(data, 0, (int)Data.Position);
                Data = null;
            }
            catch {
                return false;
            }
            
            try {
                fs.Close();
            }
            catch {
                return false;
            }
            return true;
        }
    }
}
