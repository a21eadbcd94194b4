namespace bravaNia.SqlCommon
{
	// Stands in for SqlCommon.Trace.cs only until bravaNia.Utils.Common (isDebugBuild) is in the
	// build; then this file goes and SqlCommon.Trace.cs comes in.
	public partial class SqlCommon
	{
		public static bool traceReaders = false;
	}
}
