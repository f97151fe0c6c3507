// Stand-in for the maker's hardware scanner: reports, in the System_Info document form, what
// .NET can see of this machine. See the README.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Minotec.BenchmarkUtility
{
    public interface ISystemInfo
    {
        byte[] GetUTF8XML();
        int GetMultiGPUCount();
    }

    internal class SystemInfo : ISystemInfo
    {
        /// <summary>No graphics adapter is visible to .NET, so no multi-GPU setup is seen.</summary>
        public int GetMultiGPUCount()
        {
            return 1;
        }

        public byte[] GetUTF8XML()
        {
            var cores = Environment.ProcessorCount;
            var document = new XElement("System_Info",
                new XElement("Version", VersionNumbers.Instance.SystemInfoVersion),
                new XElement("Operating_System_Info",
                    new XElement("Name", Environment.OSVersion.VersionString),
                    new XElement("Windows_Environment", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit")),
                new XElement("Storage_Devices",
                    DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == DriveType.Fixed)
                        .Select(d => new XElement("Storage_Device", new XElement("Name", d.Name + " " + d.DriveFormat)))),
                new XElement("CPUID_Info",
                    new XElement("Processor",
                        new XElement("Core_Count", cores),
                        new XElement("Thread_Count", cores),
                        new XElement("Processor_Name", ProcessorName()),
                        new XElement("Cores", Enumerable.Range(0, cores).Select(i =>
                            new XElement("Core", new XElement("Thread_Count", 1)))))));
            return Encoding.UTF8.GetBytes(new XDeclaration("1.0", "utf-8", null) + document.ToString());
        }

        private static string ProcessorName()
        {
            const string cpuinfo = "/proc/cpuinfo";
            if (File.Exists(cpuinfo))
            {
                var line = File.ReadLines(cpuinfo).FirstOrDefault(l => l.StartsWith("model name", StringComparison.Ordinal));
                if (line != null)
                {
                    return line.Substring(line.IndexOf(':') + 1).Trim();
                }
            }
            return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? System.Runtime.InteropServices.RuntimeInformation.OSArchitecture + " processor";
        }
    }
}
