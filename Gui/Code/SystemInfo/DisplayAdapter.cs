using System;
using System.Windows.Controls;

namespace Gui.Code.SystemInfo
{
    /// <summary>
    /// Information specific to display adapter.
    /// </summary>
    public class DisplayAdapter
    {
        /// <summary>
        /// Name of the display adapter
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// Memory size of the display adapter
        /// </summary>
        public String MemorySize { get; set; }

        /// <summary>
        /// Manufacturer of the display adapter
        /// </summary>
        public String Manufacturer { get; set; }

        /// <summary>
        /// Manufacturer process of the display adapter
        /// </summary>
        public String ManufacturingProcess { get; set; }

        /// <summary>
        /// Short driver version of the display adapter
        /// </summary>
        public String DriverVersionShort { get; set; }

        /// <summary>
        /// Driver version of the display adapter
        /// </summary>
        public String DriverVersion { get; set; }

        /// <summary>
        /// CodeName of the display adapter
        /// </summary>
        public String CodeName { get; set; }

        /// <summary>
        /// GPU clock speed of the display adapter in MHz.
        /// </summary>
        public String GpuClock { get; set; }

        /// <summary>
        /// Shader clock speed of the display adapter in MHz.
        /// </summary>
        public String ShaderClock { get; set; }

        /// <summary>
        /// Memory clock speed of the display adapter in MHz.
        /// </summary>
        public String MemoryClock { get; set; }

        /// <summary>
        /// Stock GPU clock speed of the display adapter in MHz.
        /// </summary>
        public String GpuStockClock { get; set; }

        /// <summary>
        /// Stock shaders clock speed of the display adapter in MHz.
        /// </summary>
        public String ShaderStockClock { get; set; }

        /// <summary>
        /// Stock memory clock speed of the display adapter in MHz.
        /// </summary>
        public String MemoryStockClock { get; set; }

    }
}
