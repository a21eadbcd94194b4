/*
 * Wraps Windows CE and Pocket PC shell calls made through P/Invoke into coredll.dll and
 * aygshell.dll to hide or restore the taskbar, input panel button and Start icon, and to lock or
 * unlock the desktop window. The Enable and Disable methods come in pairs acting on the same
 * windows, so a caller that disables should call the matching enable to restore them.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace bravaNia.Utils
{
    public class Windows
    {
        private const uint SHFS_SHOWTASKBAR = 0x0001;
        private const uint SHFS_HIDETASKBAR = 0x0002;
        private const uint SHFS_SHOWSIPBUTTON = 0x0004;
        private const uint SHFS_HIDESIPBUTTON = 0x0008;
        private const uint SHFS_SHOWSTARTICON = 0x0010;
        private const uint SHFS_HIDESTARTICON = 0x0020;
		private const uint SWP_NOSIZE		= 0x0001;	
		private const uint SWP_NOMOVE		= 0x0002;	
		private const uint SWP_NOZORDER	= 0x0004;	
		private const uint SWP_NOREDRAW	= 0x0008;	
		private const uint SWP_NOACTIVATE	= 0x0010;	
		private const uint SWP_FRAMECHANGED	= 0x0020;	/* The frame changed: send WM_NCCALCSIZE */
		private const uint SWP_SHOWWINDOW	= 0x0040;
		private const uint SWP_HIDEWINDOW	= 0x0080;
		private const uint SWP_NOCOPYBITS	= 0x0100;
		private const uint SWP_NOOWNERZORDER	= 0x0200;	/* Don't do owner Z ordering */
		private const uint SWP_NOSENDCHANGING	= 0x0400;	/* Don't send WM_WINDOWPOSCHANGING */
		private const uint SM_CXSCREEN		= 0,SM_CYSCREEN = 1;
					
		[DllImport("aygshell.dll")] public static extern uint SHFullScreen(IntPtr hwndRequester, uint dwState);
        [DllImport("coredll.dll")] public static extern IntPtr GetCapture();
        [DllImport("coredll.dll")] public static extern bool EnableWindow(IntPtr hwnd, bool enable);
		[DllImport("coredll.dll")] public static extern bool ShowWindow(IntPtr hwnd, bool enable);
        [DllImport("coredll.dll")] public static extern IntPtr FindWindow(string clsname, string windname);
        [DllImport("coredll.dll")] public static extern int SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);
        [DllImport("coredll.dll")] private static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter,int x,int y,int cx,int cy,uint uFlags);
        [DllImport("coredll.dll")] private static extern int GetSystemMetrics(uint nIndex);
        [DllImport("coredll.dll", SetLastError = true)] public static extern IntPtr CreateMutex(IntPtr Attr, bool Own, string Name);
        [DllImport("coredll.dll", SetLastError = true)] public static extern bool ReleaseMutex(IntPtr hMutex);

		public static void EnableStartMenu()
		{
			// The start menu calls act only when Settings.PocketPC is set; otherwise they return
			// without touching any window.
			if (!Settings.PocketPC) return;

			// The window holding mouse capture, if any, is passed to SHFullScreen as the
			// requesting window.
			IntPtr Parent = GetCapture();
			SHFullScreen(Parent, SHFS_SHOWTASKBAR | SHFS_SHOWSIPBUTTON | SHFS_SHOWSTARTICON);
			// The taskbar is found by its window class; when no such window exists FindWindow
			// returns IntPtr.Zero and the enable step is skipped.
			Parent = FindWindow("HHTaskBar",null);
			if (!Parent.Equals(IntPtr.Zero))
			{
				EnableWindow(Parent,true);
				ShowWindow(Parent,true);
			}
		}

		public static void DisableStartMenu()
		{
			if (!Settings.PocketPC) return;

			IntPtr Parent = GetCapture();
			SHFullScreen(Parent, SHFS_HIDETASKBAR | SHFS_HIDESIPBUTTON | SHFS_HIDESTARTICON);

			Parent = FindWindow("HHTaskBar",null);
			// Only disables the taskbar window; unlike EnableStartMenu it makes no ShowWindow
			// call.
			if (!Parent.Equals(IntPtr.Zero)) EnableWindow(Parent,false);
		}

        public static void DisableTodayScreen()
		{
			// The desktop window is first looked up by class and the title "Desktop", and on plain
			// Windows CE by class alone; the handle is passed to EnableWindow without a zero
			// check.
			IntPtr hWnd = FindWindow("DesktopExplorerWindow", "Desktop");
			if (Common.Platform == Platform.WindowsCE)
				hWnd = FindWindow("DesktopExplorerWindow",null);
			EnableWindow(hWnd,false);
		}

		public static void EnableTodayScreen()
		{
			IntPtr hWnd = FindWindow("DesktopExplorerWindow", "Desktop");
			if (Common.Platform == Platform.WindowsCE)
				hWnd = FindWindow("DesktopExplorerWindow",null);
			EnableWindow(hWnd,true);
		}
    }

}
