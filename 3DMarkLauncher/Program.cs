/*
 * Hides its own console, then starts the 32-bit or 64-bit 3DMark executable from folders beside
 * the launcher, chosen by OsDetector's bitness check. The start goes through WMI's
 * Win32_Process.Create with a detached-process flag, and the new process ID is printed on success.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Management;
using System.Diagnostics;

namespace _3DMarkLauncher
{
    class Program
    {
        const int SW_HIDE = 0;

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
       

        [HandleProcessCorruptedStateExceptions]
        static void Main(string[] args)
        {
            var handle = GetConsoleWindow();

            // Hide
            ShowWindow(handle, SW_HIDE);

            // Anything but a confirmed 64-bit OS gets the x86 build.
            if (OsDetector.Is64BitOperatingSystem() == false)
            {
                Console.WriteLine("Starting 3DMark 32-bit...");
                // The path is relative to this executable's folder, whatever the working directory.
                StartIndependentProcess(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @".\bin\x86\3DMark.exe"));
            }
            else
            {
                Console.WriteLine("Starting 3DMark 64-bit...");
                // Same path rule as the 32-bit branch, under the x64 folder instead.
                StartIndependentProcess(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @".\bin\x64\3DMark.exe"));
            }
        }

        static void StartIndependentProcess(string path)
        {
            using (var w32Proc = new ManagementClass("Win32_Process"))
            {
                var w32ProcStartup = new ManagementClass("Win32_ProcessStartup");
                // DETACHED_PROCESS gives the child no console, so it does not inherit or share
                // this launcher's hidden one.
                w32ProcStartup.Properties["CreateFlags"].Value = 0x00000008; //DETACHED_PROCESS

                var inputArgs = w32Proc.GetMethodParameters("Create");
                inputArgs["CommandLine"] = path;
                inputArgs["ProcessStartupInformation"] = w32ProcStartup;

                var ret = w32Proc.InvokeMethod("Create", inputArgs, null);

                // A zero ReturnValue means Create succeeded; any other code, or a null result,
                // prints nothing and is otherwise ignored.
                if (ret != null && (uint)ret.Properties["ReturnValue"].Value == 0)
                    Console.WriteLine("Process ID: {0}", ret.Properties["ProcessId"].Value);
            }
        }
    }
}
