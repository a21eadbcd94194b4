/*
 * Stand-in for Windows CE's coredll.dll and aygshell.dll (native library).
 * Exports the functions the program calls through P/Invoke (Utils/Windows.cs, Power.cs, memory.cs,
 * WavSoundPlayer.cs, GUI/frmMain.cs, GUI/frmPhoto.cs). Besides CreateProcess, which starts the
 * program it is given (frmPhoto's camera), nothing here touches this machine: no window is hidden or
 * disabled, the clock and time zone are never set, no sound is played. The battery reads full on
 * mains power.
 * Built by Focus.csproj with gcc into libcoredll.so and libaygshell.so (same code) beside the exe.
 */
#include <errno.h>
#include <pthread.h>
#include <spawn.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <time.h>
#include <sys/time.h>
#include <sys/wait.h>
#include <unistd.h>

typedef int32_t BOOL;
typedef uint32_t DWORD;
typedef uint16_t WORD;
typedef void *HANDLE;

/* ---- aygshell.dll ---- */

/* SHFullScreen: taskbar, SIP button and start icon stay as they are. */
BOOL SHFullScreen(HANDLE hwndRequester, DWORD dwState) { return 1; }

/* SHCloseApps: no other application is closed. */
BOOL SHCloseApps(DWORD dwMemSought) { return 1; }

/* ---- coredll.dll: windows ---- */

/* There are no shell windows (HHTaskBar, DesktopExplorerWindow) here. */
HANDLE GetCapture(void) { return 0; }
HANDLE FindWindow(const char *clsname, const char *windname) { return 0; }
HANDLE GetDesktopWindow(void) { return 0; }
BOOL EnableWindow(HANDLE hwnd, BOOL enable) { return 0; }
BOOL ShowWindow(HANDLE hwnd, BOOL show) { return 0; }
BOOL SetForegroundWindow(HANDLE hwnd) { return 0; }
int SendMessage(HANDLE hwnd, DWORD msg, int wParam, int lParam) { return 0; }
int SetWindowPos(HANDLE hwnd, int after, int x, int y, int cx, int cy, DWORD flags) { return 0; }
int GetSystemMetrics(DWORD index) { return 0; }

/* ---- coredll.dll: mutex (single instance) ---- */

/* A fresh handle every time; the last error stays 0, so no "already exists" (183) is reported. */
static intptr_t mutexCount;
HANDLE CreateMutex(void *attr, BOOL own, const char *name) { errno = 0; return (HANDLE)++mutexCount; }
BOOL ReleaseMutex(HANDLE h) { errno = 0; return 1; }

/* ---- coredll.dll: power ---- */

typedef struct {
	uint8_t ACLineStatus;
	uint8_t BatteryFlag;
	uint8_t BatteryLifePercent;
	uint8_t Reserved1;
	DWORD BatteryLifeTime;
	DWORD BatteryFullLifeTime;
	uint8_t Reserved2;
	uint8_t BackupBatteryFlag;
	uint8_t BackupBatteryLifePercent;
	uint8_t Reserved3;
	DWORD BackupBatteryLifeTime;
	DWORD BackupBatteryFullLifeTime;
} SYSTEM_POWER_STATUS_EX;

/* The battery reads full, on mains power. */
DWORD GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX *ps, BOOL fUpdate)
{
	if (ps == 0) return 0;
	ps->ACLineStatus = 1;            /* AC_LINE_ONLINE */
	ps->BatteryFlag = 1;             /* BATTERY_FLAG_HIGH */
	ps->BatteryLifePercent = 100;
	ps->Reserved1 = 0;
	ps->BatteryLifeTime = 0xFFFFFFFF; /* BATTERY_LIFE_UNKNOWN */
	ps->BatteryFullLifeTime = 0xFFFFFFFF;
	ps->Reserved2 = 0;
	ps->BackupBatteryFlag = 1;
	ps->BackupBatteryLifePercent = 100;
	ps->Reserved3 = 0;
	ps->BackupBatteryLifeTime = 0xFFFFFFFF;
	ps->BackupBatteryFullLifeTime = 0xFFFFFFFF;
	return 1;
}

int SystemIdleTimerReset(void) { return 0; }

/* ---- coredll.dll: memory ---- */

typedef struct {
	int32_t dwLength;
	int32_t dwMemoryLoad;
	int32_t dwTotalPhys;
	int32_t dwAvailPhys;
	int32_t dwTotalPageFile;
	int32_t dwAvailPageFile;
	int32_t dwTotalVirtual;
	int32_t dwAvailVirtual;
} MEMORYSTATUS;

static int32_t clampInt(long long v) { return v > 0x7FFFFFFF ? 0x7FFFFFFF : (int32_t)v; }

/* Reports this machine's physical memory (values above 2 GB read as 2 GB, the fields are 32-bit). */
void GlobalMemoryStatus(MEMORYSTATUS *ms)
{
	long long page = sysconf(_SC_PAGESIZE);
	long long total = (long long)sysconf(_SC_PHYS_PAGES) * page;
	long long avail = (long long)sysconf(_SC_AVPHYS_PAGES) * page;
	if (ms == 0) return;
	ms->dwLength = sizeof(MEMORYSTATUS);
	ms->dwMemoryLoad = total > 0 ? (int32_t)(100 - avail * 100 / total) : 0;
	ms->dwTotalPhys = clampInt(total);
	ms->dwAvailPhys = clampInt(avail);
	ms->dwTotalPageFile = 0;
	ms->dwAvailPageFile = 0;
	ms->dwTotalVirtual = 0x7FFFFFFF;
	ms->dwAvailVirtual = 0x7FFFFFFF;
}

/* ---- coredll.dll: sound ---- */

/* No sound is played. */
BOOL PlaySound(const void *sound, HANDLE hMod, DWORD flags) { errno = 0; return 1; }

/* ---- coredll.dll: clock ---- */

typedef struct {
	WORD wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;
} SYSTEMTIME;

/* Reads this machine's local time. */
void GetLocalTime(SYSTEMTIME *st)
{
	struct timeval tv;
	struct tm tm;
	if (st == 0) return;
	gettimeofday(&tv, 0);
	localtime_r(&tv.tv_sec, &tm);
	st->wYear = (WORD)(tm.tm_year + 1900);
	st->wMonth = (WORD)(tm.tm_mon + 1);
	st->wDayOfWeek = (WORD)tm.tm_wday;
	st->wDay = (WORD)tm.tm_mday;
	st->wHour = (WORD)tm.tm_hour;
	st->wMinute = (WORD)tm.tm_min;
	st->wSecond = (WORD)tm.tm_sec;
	st->wMilliseconds = (WORD)(tv.tv_usec / 1000);
}

/* The clock and time zone of this machine are never changed: the calls fail. */
BOOL SetLocalTime(const SYSTEMTIME *st) { return 0; }
BOOL SetTimeZoneInformation(const void *tzi) { return 0; }

/* ---- coredll.dll: processes ---- */

/* frmPhoto.ProcessInfo: four 32-bit fields. */
typedef struct {
	int32_t hProcess, hThread, dwProcessId, dwThreadId;
} PROCESS_INFORMATION;

extern char **environ;

/* The ended program is waited for, so it leaves no zombie behind. */
static void *reap(void *pid) { waitpid((pid_t)(intptr_t)pid, 0, 0); return 0; }

/* Starts the program image (a Windows path's '\' read as '/', as MONO_IOMAP reads it), with the command
 * line, when not empty, as its one argument, in this process's folder and environment. As on Windows CE,
 * the handles are the ids: all four fields get the process id. */
BOOL CreateProcess(const char *image, const char *cmdLine, int psaProcess, int psaThread, BOOL inherit,
	int flags, int env, const char *curDir, int startInfo, PROCESS_INFORMATION *procInfo)
{
	char *path = strdup(image), *argv[] = { path, (char *)cmdLine, 0 }, *c;
	pid_t pid;
	pthread_t t;
	int e;
	for (c = path; *c; c++)
		if (*c == '\\') *c = '/';
	if (cmdLine == 0 || *cmdLine == 0) argv[1] = 0;
	e = posix_spawn(&pid, path, 0, 0, argv, environ);
	free(path);
	if (e != 0) return 0;
	pthread_create(&t, 0, reap, (void *)(intptr_t)pid);
	pthread_detach(t);
	if (procInfo != 0)
		procInfo->hProcess = procInfo->hThread = procInfo->dwProcessId = procInfo->dwThreadId = pid;
	return 1;
}

/* Nothing waits on a process here (frmPhoto does not): the call fails. */
DWORD WaitForSingleObject(int handle, DWORD wait) { return 0xFFFFFFFF; /* WAIT_FAILED */ }
