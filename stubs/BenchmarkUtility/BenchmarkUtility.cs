// Stand-in for the maker's engine library (Minotec.BenchmarkUtility): the factory, the version
// numbers, identifiers, names and XML helpers that the user interface calls. See the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Minotec.BenchmarkUtility.Monitoring;

namespace Minotec.BenchmarkUtility
{
    public interface IBenchmarkUtilityFactory
    {
        IOnlineMessenger CreateOnlineMessenger();
        IResultExporter CreateResultExporter();
        IResultPackage CreateResultPackage();
        IApplicationInfoBuilder CreateApplicationInfoBuilder();
        IBenchmarkRun CreateBenchmarkRun();
        ISystemInfo CreateSystemInfo();
    }

    public class BenchmarkUtilityFactory : IBenchmarkUtilityFactory
    {
        public static IBenchmarkUtilityFactory Instance { get; } = new BenchmarkUtilityFactory();

        public IOnlineMessenger CreateOnlineMessenger() { return new OnlineMessenger(); }
        public IResultExporter CreateResultExporter() { return new ResultExporter(); }
        public IResultPackage CreateResultPackage() { return new ResultPackage(); }
        public IApplicationInfoBuilder CreateApplicationInfoBuilder() { return new ApplicationInfoBuilder(); }
        public IBenchmarkRun CreateBenchmarkRun() { return new BenchmarkRun(); }
        public ISystemInfo CreateSystemInfo() { return new SystemInfo(); }
    }

    /// <summary>Which results and messaging server a request goes to; each server has its aliases.</summary>
    public enum ServerChoice
    {
        Production = 0,
        Live = Production,
        Dev = 1,
        Staging = Dev,
        Local = 2,
        LocalHost = Local,
        Testing = Local,
    }

    public enum Product
    {
        DMark,
    }

    public enum ResultExporterDetailLevel
    {
        Summary,
        Everything,
    }

    /// <summary>The tests of a product with their versions; Name prefixes the test ids.</summary>
    public sealed class BenchmarkTestType
    {
        public static readonly BenchmarkTestType DMIceStorm = new BenchmarkTestType("IceStorm", "1.2.0", Product.DMark);
        public static readonly BenchmarkTestType DMCloudGate = new BenchmarkTestType("CloudGate", "1.1.0", Product.DMark);
        public static readonly BenchmarkTestType DMFireStrike = new BenchmarkTestType("FireStrike", "1.1.0", Product.DMark);

        private static readonly BenchmarkTestType[] m_All = { DMIceStorm, DMCloudGate, DMFireStrike };

        private BenchmarkTestType(string name, string version, Product product)
        {
            Name = name;
            Version = version;
            Product = product;
        }

        public string Name { get; private set; }
        public string Version { get; private set; }
        public Product Product { get; private set; }

        public static IEnumerable<BenchmarkTestType> GetTestsByProduct(Product product)
        {
            return m_All.Where(t => t.Product == product);
        }
    }

    /// <summary>Names of the info entries under application_info.</summary>
    public static class ApplicationInfoName
    {
        public const string ApplicationName = "application_name";
        public const string ApplicationVersion = "application_version";
        public const string UpgradeKey = "upgrade_key";
        public const string ResultId = "result_id";
        public const string InstallId = "install_id";
        public const string BenchmarkFinishTime = "benchmark_finish_time";
        public const string SystemGpu = "system_gpu";
        public const string SystemCpu = "system_cpu";
        public const string File = "file";
    }

    public static class Identifier
    {
        /// <summary>A new identifier on every read.</summary>
        public static string RandomId
        {
            get { return Guid.NewGuid().ToString(); }
        }

        /// <summary>One identifier per user, made on first use and kept in the user's profile.</summary>
        public static string InstallId
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BenchmarkUtility");
                var file = Path.Combine(folder, "install_id");
                Guid id;
                if (File.Exists(file) && Guid.TryParse(File.ReadAllText(file).Trim(), out id))
                {
                    return id.ToString();
                }
                Directory.CreateDirectory(folder);
                var text = Guid.NewGuid().ToString();
                File.WriteAllText(file, text);
                return text;
            }
        }
    }

    public sealed class VersionNumbers
    {
        public static VersionNumbers Instance { get; } = new VersionNumbers();

        private static readonly Version m_RequiredSystemInfoVersion = new Version(4, 22);
        private Version m_UiVersion = new Version(0, 0, 0);

        public void Initialize(Assembly uiAssembly, bool verbose)
        {
            m_UiVersion = uiAssembly.GetName().Version;
            BinaryPath = Path.GetDirectoryName(Path.GetFullPath(uiAssembly.Location));
        }

        public string UiVersion
        {
            get { return m_UiVersion.ToString(3); }
        }

        public string UiVersionForGUI
        {
            get { return "v" + UiVersion; }
        }

        /// <summary>The version of the system information component, which is this library.</summary>
        public string SystemInfoVersion
        {
            get { return typeof(VersionNumbers).Assembly.GetName().Version.ToString(3); }
        }

        public string BinaryPath { get; private set; } = AppDomain.CurrentDomain.BaseDirectory;

        public bool VerifySystemInfoVersion()
        {
            return new Version(SystemInfoVersion) >= m_RequiredSystemInfoVersion;
        }

        public string GetVersion(BenchmarkTestType test)
        {
            return test.Version;
        }
    }

    public static class XmlConversion
    {
        public static XElement ToXElement(XmlDocument document)
        {
            return XElement.Parse(document.DocumentElement.OuterXml, LoadOptions.PreserveWhitespace);
        }

        public static XmlDocument ToXmlDocument(XElement element)
        {
            var document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.LoadXml(element.ToString(SaveOptions.DisableFormatting));
            return document;
        }
    }

    public interface IOnlineMessenger
    {
        void SetUrl(ServerChoice server, string url);
        bool RequestValidateKey(string keySha512Base64, string uiVersion, string systemInfoVersion, string locale, out bool isValid, out string mail, out string customerId);
    }

    /// <summary>
    /// Stand-in for the licence server: the request is answered, and the key is never valid.
    /// </summary>
    internal class OnlineMessenger : IOnlineMessenger
    {
        private readonly Dictionary<ServerChoice, string> m_Urls = new Dictionary<ServerChoice, string>();

        public void SetUrl(ServerChoice server, string url)
        {
            m_Urls[server] = url;
        }

        public bool RequestValidateKey(string keySha512Base64, string uiVersion, string systemInfoVersion, string locale, out bool isValid, out string mail, out string customerId)
        {
            isValid = false;
            mail = "";
            customerId = "";
            return true;
        }
    }

    public interface IApplicationInfoBuilder
    {
        void SetBenchmarkXml(XElement benchmark);
        void AddSystemInfo(ISystemInfo systemInfo);
        void AddTimeInfo(string name, DateTime time);
        void AddFile(string fileName, string directory);
        XElement GetBenchmarkXml();
    }

    internal class ApplicationInfoBuilder : IApplicationInfoBuilder
    {
        private XElement m_Benchmark;

        public void SetBenchmarkXml(XElement benchmark)
        {
            m_Benchmark = new XElement(benchmark);
        }

        public void AddSystemInfo(ISystemInfo systemInfo)
        {
            var info = XDocument.Load(new MemoryStream(systemInfo.GetUTF8XML()));
            AddInfo(ApplicationInfoName.SystemGpu, string.Join(", ", info.Descendants("Display_Adapter").Select(a => (string)a.Element("Name"))));
            AddInfo(ApplicationInfoName.SystemCpu, string.Join(", ", info.Descendants("Processor").Select(p => (string)p.Element("Processor_Name"))));
        }

        public void AddTimeInfo(string name, DateTime time)
        {
            AddInfo(name, time.ToString("o", System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddFile(string fileName, string directory)
        {
            var path = Path.Combine(directory ?? "", fileName);
            var text = File.Exists(path) ? fileName + " " + new FileInfo(path).Length + " bytes" : fileName + " missing";
            m_Benchmark.Element("application_info").Add(new XElement("info", new XElement("name", ApplicationInfoName.File), new XElement("value", text)));
        }

        public XElement GetBenchmarkXml()
        {
            return m_Benchmark;
        }

        private void AddInfo(string name, string value)
        {
            var applicationInfo = m_Benchmark.Element("application_info");
            if (applicationInfo == null)
            {
                applicationInfo = new XElement("application_info");
                m_Benchmark.Add(applicationInfo);
            }
            var existing = applicationInfo.Elements("info").FirstOrDefault(i => (string)i.Element("name") == name);
            if (existing != null)
            {
                existing.SetElementValue("value", value);
                return;
            }
            applicationInfo.Add(new XElement("info", new XElement("name", name), new XElement("value", value)));
        }
    }

    public interface IResultExporter
    {
        XElement Export(XElement result, ResultExporterDetailLevel level);
        XElement Export(IEnumerable<XElement> results, Dictionary<XElement, string> fileNames, ResultExporterDetailLevel level);
    }

    /// <summary>
    /// One export document from result documents: per result its file name, application info,
    /// scores and, at Everything, each workload's result.
    /// </summary>
    internal class ResultExporter : IResultExporter
    {
        public XElement Export(XElement result, ResultExporterDetailLevel level)
        {
            return Export(new[] { result }, null, level);
        }

        public XElement Export(IEnumerable<XElement> results, Dictionary<XElement, string> fileNames, ResultExporterDetailLevel level)
        {
            var export = new XElement("benchmark_results");
            foreach (var result in results)
            {
                var item = new XElement("benchmark_run");
                string fileName;
                if (fileNames != null && fileNames.TryGetValue(result, out fileName))
                {
                    item.Add(new XElement("file_name", fileName));
                }
                var applicationInfo = result.Element("application_info");
                if (applicationInfo != null)
                {
                    item.Add(new XElement("application_info", applicationInfo.Elements("info")));
                }
                var scores = new XElement("results");
                foreach (var score in result.Elements("results").Elements("result"))
                {
                    scores.Add(new XElement("result", score.Element("name"), score.Element("value"), score.Element("status")));
                }
                item.Add(scores);
                if (level == ResultExporterDetailLevel.Everything)
                {
                    var workloads = new XElement("workloads");
                    foreach (var workload in result.Elements("sets").Elements("set").Elements("workloads").Elements("workload"))
                    {
                        workloads.Add(new XElement("workload", workload.Element("name"), workload.Element("results")));
                    }
                    item.Add(workloads);
                }
                export.Add(item);
            }
            return export;
        }
    }
}
