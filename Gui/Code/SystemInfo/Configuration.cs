/*
 * Builds a snapshot of the machine's hardware and software from a system-information XML document,
 * plus an optional result document that supplies the GUI version. The constructor runs one parser
 * per section, and each parser fills one public property. The motherboard and memory parsers write
 * into the System object that ParseOperatingSystem creates, so they must run after it. Display
 * adapters come from GPU-Z data when it is present; otherwise they come from Display_Adapter
 * elements, with driver details added from matching Display_Device entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml;
using UICore.Code.Monitoring;

namespace Gui.Code.SystemInfo
{
    public class Configuration
    {
        public List<Processor> Processors { get; private set; }
        public List<MemoryModule> MemoryModules { get; private set; }
        public List<DisplayAdapter> DisplayAdapters { get; private set; }
        public System System { get; private set; }

        /// <summary>
        /// resultDoc may be null; GuiVersion then stays unset.
        /// </summary>
        public Configuration(XmlDocument systemInfoDoc, XmlDocument resultDoc)
        {
            ParseProcessorConfiguration(systemInfoDoc);
            ParseDisplayAdapterConfiguration(systemInfoDoc);
            ParseOperatingSystem(systemInfoDoc, resultDoc);
            ParseMotherboardConfiguration(systemInfoDoc);
            ParseMemoryModules(systemInfoDoc);
        }

        private void ParseOperatingSystem(XmlDocument systemInfoDoc, XmlDocument resultDoc)
        {
            System = new System();
            System.SystemInfoVersion = XmlUtils.ExtractString(systemInfoDoc, "System_Info/Version");
            System.OS = XmlUtils.ExtractString(systemInfoDoc, "System_Info/Operating_System_Info/Name") + " " + XmlUtils.ExtractString(systemInfoDoc, "System_Info/Operating_System_Info/Windows_Environment");
            // The two values are cast to int, which drops any fraction; 1920.0 and 1080.0 give
            // "1920 x 1080 px".
            System.DesktopResolution = ((int)XmlUtils.ExtractDoubleFromScientificNotation(systemInfoDoc, "System_Info/Operating_System_Info/Desktop_Width/DoubleValue")) + " x " + ((int)XmlUtils.ExtractDoubleFromScientificNotation(systemInfoDoc, "System_Info/Operating_System_Info/Desktop_Height/DoubleValue")) + " px";

            if (resultDoc != null)
            {
                // Looks for the info entry named application_version; if several match, the last
                // one wins.
                XmlNodeList xmlNodes = resultDoc.SelectNodes("benchmark/application_info/info");

                foreach (XmlNode xmlNode in xmlNodes)
                {
                    var app = XmlUtils.ExtractString(xmlNode, "name");
                    if (app.Equals("application_version"))
                    {
                        System.GuiVersion = XmlUtils.ExtractString(xmlNode, "value");
                    }
                }
            }

            XmlNodeList xmlNodeList = systemInfoDoc.GetElementsByTagName("Storage_Device");

            // Starts as an empty string, so no usable device leaves "" rather than null.
            System.StorageDevices = "";

            foreach (XmlNode xmlNode in xmlNodeList)
            {
                var storageDevice = XmlUtils.ExtractString(xmlNode, "Name");
                // Empty names and names containing "unknown" in any letter case are left out.
                if (storageDevice.Length <= 0 || storageDevice.ToLower().Contains("unknown")) continue;
                System.StorageDevices += storageDevice + ", ";
            }

            // Removes the trailing ", " separator, so "A, B, " becomes "A, B"; an empty string is
            // left as it is.
            if (System.StorageDevices.Length > 1)
            {
                System.StorageDevices = System.StorageDevices.Substring(0, System.StorageDevices.Length - 2);
            }
        }

        private void ParseMotherboardConfiguration(XmlDocument systemInfoDoc)
        {
            XmlNode xmlNode = systemInfoDoc.SelectSingleNode("System_Info/CPUID_Info/Motherboard");
            // Returns early, leaving the BIOS and board fields null, when the Motherboard node or
            // its BIOS_Vendor child is missing; BIOS_Vendor serves only as this presence test.
            if (xmlNode == null || xmlNode["BIOS_Vendor"] == null) return;

            System.BIOS = XmlUtils.ExtractString(xmlNode, "BIOS_Version") + " " + XmlUtils.ExtractString(xmlNode, "BIOS_Date");
            System.MoboName = XmlUtils.ExtractString(xmlNode, "Mainboard_Vendor") + " " + XmlUtils.ExtractString(xmlNode, "Mainboard_Model");
            System.NorthBridge = XmlUtils.ExtractString(xmlNode, "North_Bridge_Vendor") + " " + XmlUtils.ExtractString(xmlNode, "North_Bridge_Model");
            System.ProductName = XmlUtils.ExtractString(xmlNode, "System_Product_Name");
        }

        private void ParseMemoryModules(XmlNode systemInfoDoc)
        {
            // The list is created before the early return, so MemoryModules is empty rather than
            // null when CPUID_Info is missing, and TotalMemory then stays unset.
            MemoryModules = new List<MemoryModule>();

            XmlNode xmlNode = systemInfoDoc.SelectSingleNode("System_Info/CPUID_Info");
            if (xmlNode == null)
            {
                return;
            }

            // Clock frequency and timings are read once from the Memory section and copied into
            // every module; CAS 9, RAS-to-CAS 9, precharge 9, TRAS 24 and command rate 1 give
            // "9-9-9-24-1T".
            double clockFrequency = XmlUtils.ExtractDouble(xmlNode, "Memory/Clock_Frequency", true);
            String timings = XmlUtils.ExtractInt(xmlNode, "Memory/CAS_Latency") + "-"
                    + XmlUtils.ExtractInt(xmlNode, "Memory/RAS_To_CAS_Delay") + "-"
                    + XmlUtils.ExtractInt(xmlNode, "Memory/RAS_Precharge") + "-"
                    + XmlUtils.ExtractInt(xmlNode, "Memory/TRAS") + "-"
                    + XmlUtils.ExtractInt(xmlNode, "Memory/Command_Rate") + "T";

            var totalMemory = 0;

            XmlNodeList xmlNodeList = xmlNode.SelectNodes("SPD_Info/SPD_Modules/SPD_Module");
            foreach (XmlNode node in xmlNodeList)
            {
                MemoryModule mem = new MemoryModule();
                mem.Timings = timings;
                mem.ClockFrequency = clockFrequency;
                mem.Manufacturer = XmlUtils.ExtractString(node, "Manufacturer");
                mem.Specification = XmlUtils.ExtractString(node, "Module_Specification");
                mem.Size = XmlUtils.ExtractInt(node, "Module_Size");
                mem.MarketingFrequency = XmlUtils.ExtractInt(node, "Marketing_Frequency");
                mem.MaxTransferRate = XmlUtils.ExtractInt(node, "Max_Transfer_Rate");
                // Module sizes are summed, so two 4096 MB modules give "8192MB".
                totalMemory += mem.Size;
                // Type numbers with no mapping in MemoryModule.ParseMemoryType set MemoryType to
                // an empty string.
                mem.ParseMemoryType(XmlUtils.ExtractInt(node, "Module_Type"));
                MemoryModules.Add(mem);
            }

            System.TotalMemory = totalMemory + "MB";
        }

        private void ParseDisplayAdapterConfiguration(XmlDocument systemInfoDoc)
        {
            // Created first, so DisplayAdapters is an empty list rather than null when neither
            // data source has entries.
            DisplayAdapters = new List<DisplayAdapter>();

            XmlNode node = systemInfoDoc.SelectSingleNode("System_Info/GPUZ_Info/GPUs");

            // if not empty, then use data from GPUZ info
            if (node != null)
            {
                // Each child of GPUs becomes one adapter, and the method returns after this loop,
                // so Display_Adapter elements are read only when the GPU-Z node is absent.
                XmlNodeList nodeList = node.ChildNodes;
                foreach (XmlNode xmlNode in nodeList)
                {
                    DisplayAdapter displayAdapter = new DisplayAdapter();
                    displayAdapter.Name = XmlUtils.ExtractString(xmlNode, "CARD_NAME");
                    displayAdapter.CodeName = XmlUtils.ExtractString(xmlNode, "GPU_NAME");
                    displayAdapter.Manufacturer = XmlUtils.ExtractString(xmlNode, "VENDOR_NAME");

                    var memorySize = XmlUtils.ExtractInt(xmlNode, "MEM_SIZE");

                    // Zero or negative sizes give an empty string instead of "0 MB"; the process
                    // size below follows the same rule.
                    if (memorySize > 0)
                    {
                        displayAdapter.MemorySize = memorySize + " MB";
                    }
                    else
                    {
                        displayAdapter.MemorySize = "";
                    }

                    var manufacturingProcess = XmlUtils.ExtractInt(xmlNode, "PROCESS_SIZE");

                    if (manufacturingProcess > 0)
                    {
                        displayAdapter.ManufacturingProcess = manufacturingProcess + " nm";
                    }
                    else
                    {
                        displayAdapter.ManufacturingProcess = "";
                    }

                    displayAdapter.GpuClock = ExtractAndFormatDouble(xmlNode, "CLOCK_GPU", " MHz");
                    displayAdapter.GpuStockClock = ExtractAndFormatDouble(xmlNode, "CLOCK_GPU_DEFAULT", " MHz");

                    displayAdapter.MemoryClock = ExtractAndFormatDouble(xmlNode, "CLOCK_MEM", " MHz");
                    displayAdapter.MemoryStockClock = ExtractAndFormatDouble(xmlNode, "CLOCK_MEM_DEFAULT", " MHz");

                    displayAdapter.ShaderClock = ExtractAndFormatDouble(xmlNode, "CLOCK_SHADER", " MHz");
                    displayAdapter.ShaderStockClock = ExtractAndFormatDouble(xmlNode, "CLOCK_SHADER_DEFAULT", " MHz");

                    // The long form joins version and date with " / ", e.g. "1.2 / 2.3"; the short
                    // form keeps only the version.
                    displayAdapter.DriverVersion = XmlUtils.ExtractString(xmlNode, "DRIVER_VER") + " / " + XmlUtils.ExtractString(xmlNode, "DRIVER_DATE");
                    displayAdapter.DriverVersionShort = XmlUtils.ExtractString(xmlNode, "DRIVER_VER");

                    DisplayAdapters.Add(displayAdapter);
                }

                return;
            }

            // GetElementsByTagName searches the whole document at any depth; entries without a
            // Code_Name child are skipped.
            XmlNodeList xmlNodeList = systemInfoDoc.GetElementsByTagName("Display_Adapter");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                if (xmlNode["Code_Name"] == null) continue;
                DisplayAdapter displayAdapter = new DisplayAdapter();
                displayAdapter.Name = XmlUtils.ExtractString(xmlNode, "Name");
                displayAdapter.CodeName = XmlUtils.ExtractString(xmlNode, "Code_Name");
                displayAdapter.MemorySize = ExtractAndFormatDouble(xmlNode, "Memory_Size", " MB");

                // The value is scaled by 1000 and rounded to an int, so 0.04 becomes "40 nm"; zero
                // or less gives an empty string.
                var manufacturingProcess = Convert.ToInt32(XmlUtils.ExtractDouble(xmlNode, "Manufacturing_Process", false) * 1000);
                displayAdapter.ManufacturingProcess = manufacturingProcess > 0 ? (manufacturingProcess + " nm") : "";

                // Clocks are taken from the performance level whose Index equals the current
                // level. If none matches they stay null, and if several match the last one wins.
                var performanceLevel = XmlUtils.ExtractInt(xmlNode, "Current_Performance_Level");
                if (xmlNode["Performance_Levels"] != null)
                {
                    foreach (XmlNode innerXmlNode in xmlNode["Performance_Levels"].ChildNodes)
                    {
                        var index = XmlUtils.ExtractInt(innerXmlNode, "Index");
                        if (index == performanceLevel)
                        {
                            displayAdapter.GpuClock = ExtractAndFormatDouble(innerXmlNode, "GPU_Clock", " MHz");
                            displayAdapter.GpuStockClock = ExtractAndFormatDouble(innerXmlNode, "GPU_Stock_Clock", " MHz");

                            displayAdapter.MemoryClock = ExtractAndFormatDouble(innerXmlNode, "Memory_Clock", " MHz");
                            displayAdapter.MemoryStockClock = ExtractAndFormatDouble(innerXmlNode, "Memory_Stock_Clock", " MHz");

                            displayAdapter.ShaderClock = ExtractAndFormatDouble(innerXmlNode, "Shader_Clock", " MHz");
                            displayAdapter.ShaderStockClock = ExtractAndFormatDouble(innerXmlNode, "Shader_Stock_Clock", " MHz");
                        }
                    }
                }

                // Called once per adapter, so the whole Display_Device list is scanned again for
                // each adapter.
                ParseDataFromDirectXInfo(displayAdapter, systemInfoDoc);

                DisplayAdapters.Add(displayAdapter);
            }
        }

        /// <summary>
        /// Returns "" for zero or negative values, otherwise the number followed by suffix, e.g.
        /// 1500 with " MHz" gives "1500 MHz".
        /// </summary>
        private string ExtractAndFormatDouble(XmlNode node, string key, string suffix)
        {
            var value = XmlUtils.ExtractDouble(node, key, true);
            return value <= 0 ? "" : value + suffix;
        }

        private void ParseProcessorConfiguration(XmlDocument systemInfoDoc)
        {
            Processors = new List<Processor>();

            XmlNodeList xmlNodeList = systemInfoDoc.GetElementsByTagName("Processor");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                // Processor elements without a Core_Count child are ignored.
                if (xmlNode["Core_Count"] == null) continue;
                var processor = new Processor
                                {
                                    CoreCount = XmlUtils.ExtractInt(xmlNode, "Core_Count"),
                                    ThreadCount = XmlUtils.ExtractInt(xmlNode, "Thread_Count"),
                                    Name = XmlUtils.ExtractString(xmlNode, "Processor_Name"),
                                    Family = XmlUtils.ExtractString(xmlNode, "Processor_Family"),
                                    ExtendedFamily = XmlUtils.ExtractString(xmlNode, "Processor_Extended_Family"),
                                    Model = XmlUtils.ExtractString(xmlNode, "Processor_Model"),
                                    ExtendedModel = XmlUtils.ExtractString(xmlNode, "Processor_Extended_Model"),
                                    Stepping = XmlUtils.ExtractString(xmlNode, "Processor_Stepping_ID"),
                                    CodeName = XmlUtils.ExtractString(xmlNode, "Processor_Code_Name"),
                                    Package = XmlUtils.ExtractString(xmlNode, "Processor_Package"),
                                    Specification = XmlUtils.ExtractString(xmlNode, "Processor_Specification"),
                                    MaxCacheLevel = "L" + XmlUtils.ExtractString(xmlNode, "Max_Cache_Level"),
                                    CoreVoltageId = XmlUtils.ExtractString(xmlNode, "Voltage_ID") + " V",
                                    StockClockFrequency = XmlUtils.ExtractDouble(xmlNode, "Stock_Clock_Frequency", true) + " MHz",
                                    ManufacturingProcess = Convert.ToInt32(XmlUtils.ExtractDouble(xmlNode, "Manufacturing_Process", false) * 1000) + " nm",
                                    VirtualTechnology = XmlUtils.ExtractString(xmlNode, "Virtual_Technology_Enabled") == "1" ? "Yes" : "No",
                                    HyperThreading = XmlUtils.ExtractString(xmlNode, "Hyper_Threading_Enabled") == "1" ? "Yes" : "No"
                                };

                String instructions = "";
                // Every instruction-set child whose text is "1" adds its element name, so
                // <MMX>1</MMX><SSE>0</SSE><SSE2>1</SSE2> gives "MMX SSE2"; without this node
                // Instructions is "".
                if (xmlNode["Processor_Instruction_Sets"] != null)
                {
                    foreach (XmlNode innerXmlNode in xmlNode["Processor_Instruction_Sets"].ChildNodes)
                    {
                        if (innerXmlNode.InnerText.Trim() == "1")
                        {
                            instructions += innerXmlNode.Name + " ";
                        }
                    }
                    instructions = instructions.Trim();
                }

                processor.Instructions = instructions;

                // Every accepted Processor element needs a Cores child, because its ChildNodes are
                // read without a null check; each child adds one Core.
                foreach (XmlNode innerXmlNode in xmlNode["Cores"].ChildNodes)
                {
                    Core core = new Core();
                    core.ThreadCount = XmlUtils.ExtractInt(innerXmlNode, "Thread_Count");
                    core.ClockFrequency = XmlUtils.ExtractDouble(innerXmlNode, "Core_Clock_Frequency", false);
                    core.ClockMultiplier = "" + XmlUtils.ExtractDouble(innerXmlNode, "Core_Clock_Multiplier", true);
                    core.Temperature = XmlUtils.ExtractDouble(innerXmlNode, "Core_Temperature", true) + " C";
                    processor.Cores.Add(core);

                }

                Processors.Add(processor);
            }
        }

        private void ParseDataFromDirectXInfo(DisplayAdapter adapter, XmlDocument systemInfoDoc)
        {
            // Driver details overwrite the adapter's values for each Display_Device that has a
            // Driver_Version and whose Description appears in the adapter name, ignoring case; the
            // last match wins.
            XmlNodeList xmlNodeList = systemInfoDoc.GetElementsByTagName("Display_Device");
            foreach (XmlNode xmlNode in xmlNodeList)
            {
                if (xmlNode["Driver_Version"] == null) continue;
                var desc = XmlUtils.ExtractString(xmlNode, "Description");

                // An empty Description matches any adapter name, since every string contains "".
                if (!adapter.Name.ToLower().Contains(desc.ToLower())) continue;
                adapter.DriverVersion = XmlUtils.ExtractString(xmlNode, "Driver_Version") + " / " + XmlUtils.ExtractString(xmlNode, "Driver_Date");
                adapter.DriverVersionShort = XmlUtils.ExtractString(xmlNode, "Driver_Version");
            }
        }
    }
}
