// Stand-in for the Intermec scanner SDK (Intermec.DataCollection.BarcodeReader and its event
// arguments and exception). There is no scanner here: the reader reads nothing by itself. A scan is
// a call to BarcodeReader.Scan(data), which raises BarcodeRead on every reader that is reading
// (ThreadedRead(true)) and not disposed, on the caller's thread.
using System;
using System.Collections.Generic;

namespace Intermec.DataCollection
{
    public class BarcodeReader : IDisposable
    {
        private static readonly List<BarcodeReader> reading = new List<BarcodeReader>();

        public event BarcodeReadEventHandler BarcodeRead;

        /// <summary>Starts (true) or stops (false) delivering scans through BarcodeRead.</summary>
        public void ThreadedRead(bool enable)
        {
            lock (reading)
            {
                reading.Remove(this);
                if (enable) reading.Add(this);
            }
        }

        public void Dispose()
        {
            ThreadedRead(false);
        }

        /// <summary>A scan of data: every reading reader raises BarcodeRead with it.</summary>
        public static void Scan(string data)
        {
            BarcodeReader[] readers;
            lock (reading)
            {
                readers = reading.ToArray();
            }
            foreach (BarcodeReader reader in readers)
            {
                BarcodeReadEventHandler handler = reader.BarcodeRead;
                if (handler != null) handler(reader, new BarcodeReadEventArgs(data));
            }
        }
    }

    public class BarcodeReadEventArgs : EventArgs
    {
        public readonly string strDataBuffer;

        public BarcodeReadEventArgs(string data)
        {
            strDataBuffer = data;
        }
    }

    public class BarcodeReaderException : Exception
    {
        public readonly int ErrorCode;

        public BarcodeReaderException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }

    // Event arguments that Barcode.2005.cs's delegates name; nothing here raises them.
    public class BarcodeReadErrorEventArgs : EventArgs { }
    public class BarcodeReadCancelEventArgs : EventArgs { }
    public class DocumentCaptureEventArgs : EventArgs { }
    public class GuidanceEventArgs : EventArgs { }
    public class ScannerNotifyEventArgs : EventArgs { }
    public class DocumentSnapshotCaptureEventArgs : EventArgs { }
    public class CaptureEventArgs : EventArgs { }
    public class DirectionEventArgs : EventArgs { }
}
