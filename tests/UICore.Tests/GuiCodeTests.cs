/*
 * The first test gives Configuration the system info XML made by BenchmarkUtilityFactory and a
 * result whose application_info holds only the version, then checks what it reports. The second
 * takes the teaser monitoring CSV out of the GUI assembly's resources, parses it with CsvParser,
 * and asks UiDataUtil which data types have data inside the test loop window of three workloads.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using Gui.Code.SystemInfo;
using Minotec.BenchmarkUtility;
using Minotec.BenchmarkUtility.Monitoring;
using Minotec.BenchmarkUtility.Utilities;
using Xunit;

namespace UICore.Tests
{
    /// <summary>
    /// GUI code that runs without WPF: the system information of a result and the teaser chart's
    /// monitoring data.
    /// </summary>
    public class GuiCodeTests
    {
        [Fact]
        public void ConfigurationReadsTheSystemInfoOfTheStandIn()
        {
            var systemInfo = new XmlDocument();
            // GetUTF8XML gives bytes, so they are loaded through a stream and XmlDocument reads
            // the encoding itself.
            systemInfo.Load(new MemoryStream(BenchmarkUtilityFactory.Instance.CreateSystemInfo().GetUTF8XML()));
            var result = new XmlDocument();
            result.LoadXml("<benchmark><application_info><info><name>application_version</name><value>1.2.3</value></info></application_info></benchmark>");

            var configuration = new Configuration(systemInfo, result);

            var processor = Assert.Single(configuration.Processors);
            Assert.Equal(System.Environment.ProcessorCount, processor.CoreCount);
            Assert.NotEqual("", processor.Name);
            // GuiVersion comes from the application_version entry of the result document.
            Assert.Equal("1.2.3", configuration.System.GuiVersion);
            Assert.Equal(VersionNumbers.Instance.SystemInfoVersion, configuration.System.SystemInfoVersion);
            // The reported OS begins with the runtime's OS version string and may carry more,
            // hence StartsWith.
            Assert.StartsWith(System.Environment.OSVersion.VersionString, configuration.System.OS);
        }

        [Fact]
        public void TeaserDataShowsInThePromotionChart()
        {
            // Read as the Designer's ResourceManager reads it; Mono cannot read the GUI assembly's WPF attributes.
            string type;
            byte[] data;
            // The data of a string resource is a length-prefixed string, which
            // BinaryReader.ReadString reads back as the CSV text.
            new ResourceReader(typeof(Configuration).Assembly.GetManifestResourceStream("Gui.Properties.Resources.resources"))
                .GetResourceData("MonitoringData_teaser", out type, out data);
            var csv = new BinaryReader(new MemoryStream(data)).ReadString();
            var parser = new CsvParser(new MemoryStream(Encoding.UTF8.GetBytes(csv)));
            parser.Read();
            // Keeps only the samples between TestLoopStart and TestLoopEnd events of the three
            // workloads listed.
            var parameters = default(UiDataParameters);
            parameters.EventTypeKeepStart = BenchmarkRunEventArgs.Type.TestLoopStart;
            parameters.EventTypeKeepEnd = BenchmarkRunEventArgs.Type.TestLoopEnd;
            parameters.Workloads = new List<WorkloadType> { WorkloadType.DMCloudGateGt1, WorkloadType.DMCloudGateGt2, WorkloadType.DMCloudGatePhysics };

            // The test passes when these three variable types are among the types found, whatever
            // else is found.
            var types = UiDataUtil.GetDataTypesWithData(parser.Data, parameters);

            Assert.Contains(types, t => t.VariableType == VariableType.FramesPerSecond);
            Assert.Contains(types, t => t.VariableType == VariableType.CpuTemperature);
            Assert.Contains(types, t => t.VariableType == VariableType.GpuTemperature);
        }
    }
}
