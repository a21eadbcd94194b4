/*
 * Reads the battery charge percentage through the native power status call and returns 0 when that
 * call does not report success.
 */
using System;
using System.Runtime.InteropServices;

namespace bravaNia.Utils
{
	class Power
	{
		[DllImport("CoreDLL")]
		public static extern int SystemIdleTimerReset();
		[DllImport("coredll.dll")]
		public static extern UInt32 GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX lpSystemPowerStatus, bool fUpdate);

		public static int GetLevel() {

			SYSTEM_POWER_STATUS_EX ps = new SYSTEM_POWER_STATUS_EX();
			UInt32 result = GetSystemPowerStatusEx(ps, false);
			// Success is reported as 1; any other result yields 0, so callers see 0 both on
			// failure and for an empty battery.
			if(result == 1) { //SUCCESS
				return ps.BatteryLifePercent;
			} else {
				return 0;
			}
		}
	}

	/// <summary>
	/// Sequential layout keeps fields in declared order so the native call fills them by position;
	/// reordering or resizing one shifts every later value.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class SYSTEM_POWER_STATUS_EX 
	{ 
		public byte ACLineStatus; 
		public byte BatteryFlag; 
		public byte BatteryLifePercent; 
		public byte Reserved1; 
		public uint BatteryLifeTime; 
		public uint BatteryFullLifeTime; 
		public byte Reserved2; 
		public byte BackupBatteryFlag; 
		public byte BackupBatteryLifePercent; 
		public byte Reserved3; 
		public uint BackupBatteryLifeTime; 
		public uint BackupBatteryFullLifeTime; 
	}
}
