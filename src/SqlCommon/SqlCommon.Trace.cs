using bravaNia.Utils;

namespace bravaNia.SqlCommon
{
	public partial class SqlCommon
	{
		/// <summary>
		/// Reader tracing is on only in debug builds. While it is on, every open reader is listed
		/// in readerTraceTable with its command text until it is closed.
		/// </summary>
		public static bool traceReaders = Common.isDebugBuild();
	}
}
