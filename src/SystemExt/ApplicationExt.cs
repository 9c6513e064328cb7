/*
 * Keeps a single instance running: if another process shares the entry assembly's file name, its
 * main window is restored and brought forward, and the current process is killed.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DotNet.Utils.SystemExt
{
    public class ApplicationExt
    {
        // from winuser.h
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(System.IntPtr handle);

        [DllImport("User32.dll")]
        private static extern bool ShowWindow(System.IntPtr handle, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool IsIconic(System.IntPtr handle);

        /// <summary>
        /// Matches by process name only, so a same-named program from another folder also counts;
        /// returns null when no other such process is found.
        /// </summary>
        private static Process GetIfAlreadyRunning()
        {
            var assembly = Assembly.GetEntryAssembly();
            var filename =  assembly.Location;
            var fileWithoutExt = System.IO.Path.GetFileNameWithoutExtension(filename);

            Process[] processes = Process.GetProcessesByName(fileWithoutExt);
            if (processes.Length > 1)
            {
                foreach (Process p in processes)
                {
                    if (p.Id != Process.GetCurrentProcess().Id)
                        return p;
                }
            }
            return null;
        }

        public static void CheckSwitchIfAlreadyRunning()
        {
            var process = GetIfAlreadyRunning();
            if (process != null)
            {
                BringProcessToFront(process);
                // Ends this process so the duplicate instance does not continue starting up.
                Process.GetCurrentProcess().Kill();

            }
        }


        public static void BringProcessToFront(Process process)
        {
            IntPtr handle = process.MainWindowHandle;
            // Minimized windows are restored first so the window is visible when made foreground.
            if (IsIconic(handle))
            {
                ShowWindow(handle, SW_RESTORE);
            }

            SetForegroundWindow(handle);
        }
    }
}
