/*
 * Enums, delegates and interop structs for the SQL Server Compact layer: public options for
 * replication, remote data access, seeking, result sets and repair, and internal codes for cursor
 * movement, prepare modes, isolation, open flags and column types. Several enums carry [Flags] and
 * combine with |. Some give two names one value. The structs lay their fields out one after
 * another in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Data.SqlServerCe
{
    [ComVisible(true)]
    public enum AddOption
    {
        ExistingDatabase = 0,
        CreateDatabase = 1
    }

    internal enum ChangeType
    {
        RowInserted = 0,
        RowDeleted = 1,
        RowUpdated = 2
    }

    internal enum ColumnUpdatedStatus
    {
        None = 0,
        NewValue = 1,
        ServerDefault = 2
    }

    [ComVisible(true)]
    public enum CommitMode
    {
        Deferred = 0,
        Immediate = 1
    }

    internal enum CursorPosition
    {
        Undefined = 0,
        AfterLast = 1,
        BeforeFirst = 2,
        OnRow = 3
    }

    internal enum DIRECTION
    {
        MOVE_NEXT = 0,
        MOVE_PREVIOUS = 1,
        MOVE_FIRST = 2,
        MOVE_LAST = 3
    }

    [Flags]
    [ComVisible(true)]
    public enum DbInsertOptions
    {
        KeepCurrentPosition = 1,
        PositionOnInsertedRow = 2
    }

    /// <summary>
    /// Each seek option is its own power of two, so they combine with |; FirstEqual | AfterEqual
    /// gives 5, and a bit test for 4 finds AfterEqual.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    public enum DbSeekOptions
    {
        FirstEqual = 1,
        LastEqual = 2,
        AfterEqual = 4,
        After = 8,
        BeforeEqual = 16,
        Before = 32
    }

    [ComVisible(true)]
    public enum DropOption
    {
        LeaveDatabase = 0,
        DropDatabase = 1
    }

    /// <summary>
    /// BiDirectional is 3, which shares bit 1 with Upload, so a bitwise test for Upload is also
    /// true for BiDirectional; compare with == to tell them apart.
    /// </summary>
    [ComVisible(true)]
    public enum ExchangeType
    {
        None = 0,
        Upload = 1,
        BiDirectional = 3
    }

    internal enum FETCH
    {
        UNKNOWN = 0,
        FORWARD = 1,
        BACKWARD = 2
    }

    /// <summary>
    /// Receives a raw int status and an unmanaged pointer rather than an event-args object, unlike
    /// the public SqlCeFlushFailureEventHandler.
    /// </summary>
    internal delegate void FlushFailureEventHandler(int hr, IntPtr pError);

    /// <summary>
    /// Fields keep declaration order under the default sequential layout, so reordering or retyping
    /// one shifts the offsets of every later field in any marshaled copy.
    /// </summary>
    internal struct MEDBBINDING
    {
        public int iOrdinal;
        public int obValue;
        public int obSize;
        public int obStatus;
        public IntPtr pObject;
        public int cbMaxLen;
        public uint dwFlags;
        public SETYPE type;
        public uint bPrecision;
        public uint bScale;
    }

    internal struct MEDBKEYINFO
    {
        public IntPtr pwszBaseColumnName;
        public uint iOrdinal;
        public int isUnique;
        public int isKey;
        public int isReadOnly;
        public int isIdentity;
    }

    [ComVisible(true)]
    public enum NetworkType
    {
        DefaultNetwork = 0,
        TcpIpSockets = 1,
        MultiProtocol = 2
    }

    [ComVisible(true)]
    public delegate void OnStartTableDownload(IAsyncResult ar, string tableName);

    [ComVisible(true)]
    public delegate void OnStartTableUpload(IAsyncResult ar, string tableName);

    [ComVisible(true)]
    public delegate void OnSynchronization(IAsyncResult ar, int percentComplete);

    internal enum QPPARAMTYPE
    {
        QPPARAM_INPUT = 0,
        QPPARAM_OUTPUT = 1,
        QPPARAM_INOUT = 2,
        QPPARAM_RETURN = 3
    }

    [ComVisible(true)]
    public enum RdaBatchOption
    {
        BatchingOff = 0,
        BatchingOn = 1
    }

    [ComVisible(true)]
    public enum RdaTrackOption
    {
        TrackingOff = 0,
        TrackingOn = 1,
        TrackingOnWithIndexes = 2,
        TrackingOffWithIndexes = 3
    }

    [ComVisible(true)]
    public enum RepairOption
    {
        DeleteCorruptedRows = 0,
        RecoverCorruptedRows = 1
    }

    internal delegate void ResultSetChangedEventHandler(object sender, ResultSetChangedEventArgs e);

    /// <summary>
    /// None is 0, so masking with it always yields 0 and can't test for it; Updatable | Scrollable
    /// | Sensitive combines to 7.
    /// </summary>
    [Flags]
    [ComVisible(true)]
    public enum ResultSetOptions
    {
        None = 0,
        Updatable = 1,
        Scrollable = 2,
        Sensitive = 4,
        Insensitive = 8
    }

    [ComVisible(true)]
    public enum ResultSetSensitivity
    {
        Asensitive = 0,
        Insensitive = 1,
        Sensitive = 2
    }

    /// <summary>
    /// Real options run 1 to 6 between INVALID (0) and LAST (7), so a value v names a real option
    /// when 0 &lt; v &lt; LAST.
    /// </summary>
    internal enum SEFIXOPTION
    {
        SEFIX_OPTION_INVALID = 0,
        SEFIX_OPTION_COMPACT = 1,
        SEFIX_OPTION_SHRINK = 2,
        SEFIX_OPTION_VERIFY = 3,
        SEFIX_OPTION_REPAIR = 4,
        SEFIX_OPTION_STATS = 5,
        SEFIX_OPTION_CLEAR_STATS = 6,
        SEFIX_OPTION_LAST = 7
    }

    internal enum SEGETCOLUMN
    {
        CURRENT = 0,
        ORIGINAL = 1
    }

    /// <summary>
    /// ISO_DEFAULT shares value 1 with ISO_READ_COMMITTED, so converting 1 back to a name can
    /// produce either.
    /// </summary>
    internal enum SEISOLATION
    {
        ISO_READ_COMMITTED = 1,
        ISO_REPEATABLE_READ = 2,
        ISO_SERIALIZABLE = 3,
        ISO_DEFAULT = 1
    }

    /// <summary>
    /// The open flags are bits and combine, e.g. MODE_READ | MODE_WRITE is 3, and adding
    /// MODE_SHARE_DENY_WRITE makes 11.
    /// </summary>
    [Flags]
    internal enum SEOPENFLAGS
    {
        MODE_READ = 1,
        MODE_WRITE = 2,
        MODE_SHARE_DENY_READ = 4,
        MODE_SHARE_DENY_WRITE = 8
    }

    /// <summary>
    /// PREP_CANCEL and PREP_NONE are both 3, so the two can't be told apart once stored as a value.
    /// </summary>
    internal enum SEPREPAREMODE
    {
        PREP_INSERT = 0,
        PREP_UPDATE = 1,
        PREP_DELETE = 2,
        PREP_CANCEL = 3,
        PREP_NONE = 3
    }

    /// <summary>
    /// The twenty column types take 0 to 19, so LAST (20) equals their count and INVALID (21) sits
    /// beyond it.
    /// </summary>
    internal enum SETYPE
    {
        TINYINT = 0,
        SMALLINT = 1,
        UI2 = 2,
        INTEGER = 3,
        UI4 = 4,
        BIGINT = 5,
        UI8 = 6,
        NCHAR = 7,
        NVARCHAR = 8,
        NTEXT = 9,
        BINARY = 10,
        VARBINARY = 11,
        IMAGE = 12,
        DATETIME = 13,
        UNIQUEIDENTIFIER = 14,
        BIT = 15,
        REAL = 16,
        FLOAT = 17,
        MONEY = 18,
        NUMERIC = 19,
        LAST = 20,
        INVALID = 21
    }

    [ComVisible(true)]
    public enum SecurityType
    {
        DBAuthentication = 0,
        NTAuthentication = 1
    }

    [ComVisible(true)]
    public enum SnapshotTransferType
    {
        UNC = 0,
        FTP = 1
    }

    [ComVisible(true)]
    public delegate void SqlCeFlushFailureEventHandler(object sender, SqlCeFlushFailureEventArgs e);

    [ComVisible(true)]
    public delegate void SqlCeInfoMessageEventHandler(object sender, SqlCeInfoMessageEventArgs e);

    [ComVisible(true)]
    public delegate void SqlCeRowUpdatedEventHandler(object sender, SqlCeRowUpdatedEventArgs e);

    [ComVisible(true)]
    public delegate void SqlCeRowUpdatingEventHandler(object sender, SqlCeRowUpdatingEventArgs e);

    internal enum SyncStatus
    {
        Start = 0,
        Uploading = 1,
        Synchronizing = 2,
        Connecting = 3,
        Downloading = 4,
        End = 5
    }

    [ComVisible(true)]
    public enum ValidateType
    {
        NoValidation = 0,
        RowCountOnly = 1
    }

    /// <summary>
    /// dwFlags is an IntPtr, so its size follows the process pointer width, 4 bytes on 32-bit and 8
    /// on 64-bit, and that shifts where iid starts.
    /// </summary>
    internal struct tagDBOBJECT
    {
        public IntPtr dwFlags;
        public Guid iid;
    }
}
