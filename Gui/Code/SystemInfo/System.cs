using System;
using System.Windows.Controls;

namespace Gui.Code.SystemInfo
{
    /// <summary>
    /// Information of the system in general.
    /// </summary>
    public class System
    {
        /// <summary>
        /// BIOS information.
        /// </summary>
        public String BIOS { get; set; }

        /// <summary>
        /// motherboard name.
        /// </summary>
        public String MoboName { get; set; }

        /// <summary>
        /// northbridge information.
        /// </summary>
        public String NorthBridge { get; set; }

        /// <summary>
        /// operating system information.
        /// </summary>
        public String OS { get; set; }

        /// <summary>
        /// desktop resolution of the operating system.
        /// </summary>
        public String DesktopResolution { get; set; }

        /// <summary>
        /// storage device information.
        /// </summary>
        public String StorageDevices { get; set; }

        /// <summary>
        /// Product name of the computer.
        /// </summary>
        public String ProductName { get; set; }

        /// <summary>
        /// System info version.
        /// </summary>
        public String SystemInfoVersion { get; set; }

        /// <summary>
        /// GUI version.
        /// </summary>
        public String GuiVersion { get; set; }

        /// <summary>
        /// Total memory of the computer.
        /// </summary>
        public String TotalMemory { get; set; }


    }
}
