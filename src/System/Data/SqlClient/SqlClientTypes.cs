/*
 * SqlClient support types: public update and info message delegates, plus internal parser state,
 * run behavior and a date-time pair.
 */
using System.Runtime.InteropServices;

namespace System.Data.SqlClient
{
    internal enum RunBehavior
    {
        UntilDone = 0,
        ReturnImmediately = 1,
        Clean = 2
    }

    [ComVisible(true)]
    public delegate void SqlInfoMessageEventHandler(object sender, SqlInfoMessageEventArgs e);

    [ComVisible(true)]
    public delegate void SqlRowUpdatedEventHandler(object sender, SqlRowUpdatedEventArgs e);

    [ComVisible(true)]
    public delegate void SqlRowUpdatingEventHandler(object sender, SqlRowUpdatingEventArgs e);

    /// <summary>
    /// Stores a date-time as two ints, a day count and a time count, rather than as a DateTime.
    /// </summary>
    internal struct TdsDateTime
    {
        public int days;
        public int time;
    }

    internal enum TdsParserState
    {
        Closed = 0,
        OpenNotLoggedIn = 1,
        OpenLoggedIn = 2,
        Broken = 3
    }
}
