using System;
using System.Diagnostics;
using System.IO;

namespace bravaNia.Utils
{
    /// <summary>
    /// Starts programs: ShellExec runs the given program (the self-update runs updater.exe this way), and the
    /// others open this machine's counterparts of the device's calculator, file explorer and browser. This
    /// machine has no power or screen settings applets, so Power and Screen open nothing.
    /// </summary>
    public class Shell
    {
        public static bool ShellExec(string exe, string args)
        {
            try
            {
                Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false });
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static void Calc()
        {
            StartFirst("", "gnome-calculator", "kcalc", "galculator", "xcalc");
        }

        public static void Power()
        {
        }

        public static void Screen()
        {
        }

        public static void FileExplorer()
        {
            StartFirst(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "xdg-open");
        }

        public static void InternetExplorer()
        {
            StartFirst("about:blank", "xdg-open");
        }

        // Starts the first of the programs found on the PATH.
        private static void StartFirst(string args, params string[] programs)
        {
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string program in programs)
            {
                foreach (string dir in path.Split(Path.PathSeparator))
                {
                    if (dir.Length > 0 && File.Exists(Path.Combine(dir, program)))
                    {
                        ShellExec(Path.Combine(dir, program), args);
                        return;
                    }
                }
            }
        }
    }
}
