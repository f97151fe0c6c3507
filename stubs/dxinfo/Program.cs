// Stand-in for the graphics device query program: prints one adapter in the GraphicsDeviceCaps
// form. DXINFO_FEATURE_LEVEL (for example "10.0") sets its feature level. See the README.
using System;
using System.Xml.Linq;

namespace DxInfo
{
    internal static class Program
    {
        private static void Main()
        {
            var featureLevel = Environment.GetEnvironmentVariable("DXINFO_FEATURE_LEVEL");
            var document = new XElement("GraphicsDeviceCaps",
                new XElement("Adapter",
                    new XElement("Description", "Stand-in display adapter"),
                    new XElement("VendorId", 0),
                    new XElement("DeviceId", 0),
                    new XElement("SubSysId", 0),
                    new XElement("Revision", 0),
                    new XElement("DedicatedVideoMemory", 0),
                    new XElement("DedicatedSystemMemory", 0),
                    new XElement("SharedSystemMemory", 0),
                    new XElement("AdapterLuid", "0,1"),
                    new XElement("DxFeatureLevel", string.IsNullOrEmpty(featureLevel) ? "11.0" : featureLevel),
                    new XElement("Output",
                        new XElement("Mode", "1280,720"),
                        new XElement("Mode", "1920,1080"))));
            Console.WriteLine(document);
        }
    }
}
