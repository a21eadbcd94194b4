/*
 * Delegate signatures for scanner-side events: barcode reads, read errors and cancels, document
 * capture with its errors and guidance, scanner notifications, snapshots, and signature capture
 * and direction. All follow the sender plus event-args pattern, so one handler method fits any
 * event declared with its delegate type.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using InTheHand.Net;
using InTheHand.Net.Sockets;

namespace Intermec.DataCollection
{
public delegate void BarcodeReadEventHandler( object sender, BarcodeReadEventArgs bre );
public delegate void BarcodeReadErrorEventHandler( object sender, BarcodeReadErrorEventArgs breErr );
public delegate void BarcodeReadCancelEventHandler( object sender, BarcodeReadCancelEventArgs bce );
public delegate void DocumentCaptureEventHandler( object sender, DocumentCaptureEventArgs DocCaptureEventArgs );
public delegate void DocumentCaptureErrorEventHandler( object sender, ErrorEventArgs DocCapErrorArgs );
public delegate void DocumentCaptureGuidanceEventHandler( object sender, GuidanceEventArgs DocCaptureGuidanceArgs );
public delegate void ScannerNotifyEventHandler(object sender,ScannerNotifyEventArgs sne);
/// <summary>
/// Object and object are the same type, so these two match handlers written with either spelling.
/// </summary>
public delegate void SnapshotEventHandler(Object sender, DocumentSnapshotCaptureEventArgs SnapshotCaptureEventArgs);
public delegate void Sigcap2CaptureEventHandler(Object sender, CaptureEventArgs CaptureEventArgs);
public delegate void Sigcap2DirectionEventHandler(Object sender, DirectionEventArgs DirectionEventArgs);
}
