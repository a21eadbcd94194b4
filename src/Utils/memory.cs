/*
 * Frees memory on Pocket PC when too little physical memory is available. KeepMemoryFree fills a
 * MEMORYSTATUS through GlobalMemoryStatus, then asks the shell to close applications and forces a
 * garbage collection.
 */
using System;
using System.Runtime.InteropServices;

namespace bravaNia.Utils
{
	/// <summary>
	/// Memory
	/// </summary>
	internal class Memory
	{
		/// <summary>
		/// Defines the MEMORYSTATUS struct
		/// </summary>
		public struct MEMORYSTATUS 
		{
			/// <summary>
			/// Field order must match the native layout, because GlobalMemoryStatus fills this
			/// struct by reference.
			/// </summary>
			public int dwLength ;  
			public int  dwMemoryLoad ; 
			public int  dwTotalPhys ; 
			public int  dwAvailPhys ; 
			public int  dwTotalPageFile ; 
			public int  dwAvailPageFile ;
			public int  dwTotalVirtual ;
			public int  dwAvailVirtual ;
		} 

		[DllImportAttribute("aygshell.dll")] public static extern int SHCloseApps(int dwMemSought);
		[DllImport("coredll.dll")] public static extern void GlobalMemoryStatus( ref MEMORYSTATUS lpBuffer );
		
		public static void KeepMemoryFree()
		{
			// Release memory if running low
			if (Settings.PocketPC == false) return;

			Common.isDebugBuild();

			MEMORYSTATUS stats;
			stats = new MEMORYSTATUS();
			GlobalMemoryStatus(ref stats);
			if (stats.dwAvailPhys < 5242880) 
			{
				SHCloseApps(5242880);
				System.GC.Collect();
				// Waits for the finalizers queued by the collection, so their releases finish
				// before memory status is read again.
				System.GC.WaitForPendingFinalizers();
				GlobalMemoryStatus(ref stats);
			}

		}
	}
}
