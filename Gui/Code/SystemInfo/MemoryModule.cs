using System;
using System.Windows.Controls;

namespace Gui.Code.SystemInfo
{
    /// <summary>
    /// Information of RAM module
    /// </summary>
    public class MemoryModule
    {
        /// <summary>
        /// Manufacturer of the memory module
        /// </summary>
        public String Manufacturer { get; set; }

        /// <summary>
        /// clock rate of the memory module
        /// </summary>
        public double ClockFrequency { get; set; }

        /// <summary>
        /// timings of the memory module
        /// </summary>
        public String Timings { get; set; }

        /// <summary>
        /// Size of the memory moudle in MB.
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// Specification of the memory module.
        /// </summary>
        public String Specification { get; set; }

        /// <summary>
        /// Type of memory module.
        /// </summary>
        public String MemoryType { get; private set; }

        /// <summary>
        /// Marketing rate.
        /// </summary>
        public int MarketingFrequency { get; set; }

        /// <summary>
        /// Maximum transfer rate.
        /// </summary>
        public int MaxTransferRate { get; set; }

        /// <summary>
        /// The clock is rounded to whole MHz, so 666.7 shows as 667MHz. Two spaces follow the size.
        /// </summary>
        public override string ToString()
        {
            return Manufacturer + " " + Size + "MB  " + MemoryType + " (" + Math.Round(ClockFrequency) + "MHz " + Timings + ") " + MarketingFrequency + "MHz " + MaxTransferRate + "MB/s";
        }

        /// <summary>
        /// MemoryType can only be set here. Codes outside 1 to 9 leave it as an empty string.
        /// </summary>
        public void ParseMemoryType(int memoryId)
        {
            switch (memoryId)
            {
                case 1:
                    MemoryType = "SPM";
                    break;
                case 2:
                    MemoryType = "RDRAM";
                    break;
                case 3:
                    MemoryType = "EDO";
                    break;
                case 4:
                    MemoryType = "FPM";
                    break;
                case 5:
                    MemoryType = "SDRAM";
                    break;
                case 6:
                    MemoryType = "DDR";
                    break;
                case 7:
                    MemoryType = "DDR2";
                    break;
                case 8:
                    MemoryType = "DDR2";
                    break;
                case 9:
                    MemoryType = "DDR3";
                    break;
                default:
                    MemoryType = "";
                    break;
            }
        }

    }
}
