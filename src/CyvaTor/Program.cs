using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;

namespace CyvaTor
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Startup pauses 1.2 seconds before anything else runs, including the check for a
            // running copy.
            System.Threading.Thread.Sleep(1200); //延时处理
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ArrayList arr = new ArrayList();
            foreach (string a in args)
            {
                arr.Add(a);
            }
            // ArrayList.Contains uses Equals, so only the exact, case-sensitive argument "-h" sets
            // start-minimised mode.
            if (arr.Contains("-h"))
            {
                swq.MinWindow = true;
            }
            // The single-copy check runs before any form is created, so a second launch exits
            // without showing a window.
            Process instance = SingleInstance.GetRunningInstance();
            if (instance != null)
            {
                SingleInstance.HandleRunningInstance(instance);
                return;
            }
            Application.Run(new Default());
        }
        public static class SingleInstance
        {
            [System.Runtime.InteropServices.DllImport("User32.dll")]
            private static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);
            [System.Runtime.InteropServices.DllImport("User32.dll")]
            private static extern bool SetForegroundWindow(IntPtr hWnd);
            private const int WS_SHOWNORMAL = 1;
            /// <summary>
            /// A process counts as a running copy only if it has the same process name and the same
            /// executable path and is not this process. A copy started from another folder is not
            /// counted, nor is one whose module this user may not read (another user's or an elevated
            /// one).
            /// </summary>
            public static Process GetRunningInstance()
            {
                Process current = Process.GetCurrentProcess();
                string fileName = current.MainModule.FileName;
                foreach (Process process in Process.GetProcessesByName(current.ProcessName))
                {
                    try
                    {
                        if ((process.MainModule.FileName == fileName) && (process.Id != current.Id))
                        {
                            return process;
                        }
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                    }
                }
                return null;
            }
            public static bool HandleRunningInstance(Process instance)
            {
                // Show-normal restores a minimised window before it is brought to the front.
                ShowWindowAsync(instance.MainWindowHandle, WS_SHOWNORMAL);
                return SetForegroundWindow(instance.MainWindowHandle);
            }
            /// <summary>
            /// Returns true when another copy was found and brought forward. The caller should then
            /// exit.
            /// </summary>
            public static bool HandleRunningInstance()
            {
                Process instance = GetRunningInstance();
                if (instance != null)
                {
                    HandleRunningInstance(instance);
                    return true;
                }//第一运行实例本身
                return false;
            }
        }
    }
}
