/*
 * Reports whether the operating system is 64-bit, as the runtime sees it.
 */
using System;

namespace _3DMarkLauncher
{
    static class OsDetector
    {
        public static bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
