// Stand-in for the maker's engine library: the result package, a zip file that holds the
// result, the system information and the monitoring data, and its upload. See the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Minotec.BenchmarkUtility.Monitoring;
using Minotec.BenchmarkUtility.Utilities;
using Minotec.BenchmarkUtility.Utils;

namespace Minotec.BenchmarkUtility
{
    public interface IResultPackage
    {
        string Result { get; set; }
        MonitoringData MonitoringData { get; set; }
        byte[] SystemInfoData { get; }
        string ProductId { set; }
        string ProductVersion { set; }
        string ResultVersion { set; }
        string CustomVersion { set; }
        string SystemInfoVersion { set; }
        ServerChoice Server { set; }
        bool HideResult { set; }
        bool IsPosting { get; }
        void ReadSystemInfo(ISystemInfo systemInfo);
        void Clear();
        void Load(string path);
        void Save(string path);
        void SetUrl(ServerChoice server, string url);
        void Post();
        bool GetPostSuccess();
        string GetPostResponseUrl();
        string GetPostError();
    }

    internal class ResultPackage : IResultPackage
    {
        private const string ResultEntry = "Result.xml";
        private const string SystemInfoEntry = "SystemInfo.xml";
        private const string MonitoringEntry = "Monitoring.csv";
        private const string PackageEntry = "Package.xml";

        private readonly Dictionary<ServerChoice, string> m_Urls = new Dictionary<ServerChoice, string>();
        private readonly Dictionary<string, string> m_Product = new Dictionary<string, string>();
        private volatile bool m_Posting;
        private bool m_PostSuccess;
        private string m_PostResponseUrl;
        private string m_PostError;

        public string Result { get; set; }
        public MonitoringData MonitoringData { get; set; }
        public byte[] SystemInfoData { get; private set; }
        public string ProductId { set { m_Product["product_id"] = value; } }
        public string ProductVersion { set { m_Product["product_version"] = value; } }
        public string ResultVersion { set { m_Product["result_version"] = value; } }
        public string CustomVersion { set { m_Product["custom_version"] = value; } }
        public string SystemInfoVersion { set { m_Product["systeminfo_version"] = value; } }
        public ServerChoice Server { private get; set; }
        public bool HideResult { private get; set; }
        public bool IsPosting { get { return m_Posting; } }

        public void ReadSystemInfo(ISystemInfo systemInfo)
        {
            SystemInfoData = systemInfo.GetUTF8XML();
        }

        public void Clear()
        {
            Result = null;
            MonitoringData = null;
            SystemInfoData = null;
        }

        public void Save(string path)
        {
            File.WriteAllBytes(path, Pack());
        }

        public void Load(string path)
        {
            Clear();
            using (var zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                Result = Encoding.UTF8.GetString(ReadEntry(zip, ResultEntry));
                SystemInfoData = ReadEntry(zip, SystemInfoEntry);
                var monitoring = zip.GetEntry(MonitoringEntry);
                if (monitoring != null)
                {
                    var parser = new CsvParser(monitoring.Open());
                    parser.Read();
                    MonitoringData = parser.Data;
                }
            }
        }

        public void SetUrl(ServerChoice server, string url)
        {
            m_Urls[server] = url;
        }

        /// <summary>Posts the package to the chosen server's URL on a worker thread.</summary>
        public void Post()
        {
            m_Posting = true;
            m_PostSuccess = false;
            m_PostResponseUrl = null;
            m_PostError = null;
            var url = m_Urls[Server] + (HideResult ? "&hidden=1" : "");
            var body = Pack();
            new Thread(() =>
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/zip";
                        m_PostResponseUrl = Encoding.UTF8.GetString(client.UploadData(url, "POST", body)).Trim();
                        m_PostSuccess = true;
                    }
                }
                catch (Exception exception)
                {
                    m_PostError = exception.Message;
                }
                finally
                {
                    m_Posting = false;
                }
            }) { IsBackground = true }.Start();
        }

        public bool GetPostSuccess() { return m_PostSuccess; }
        public string GetPostResponseUrl() { return m_PostResponseUrl; }
        public string GetPostError() { return m_PostError; }

        private static byte[] ReadEntry(ZipArchive zip, string name)
        {
            var entry = zip.GetEntry(name);
            if (entry == null)
            {
                throw new InvalidDataException("The result file has no " + name + ".");
            }
            using (var stream = entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private byte[] Pack()
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    WriteEntry(zip, PackageEntry, Encoding.UTF8.GetBytes(new XElement("package", m_Product.Select(p => new XElement(p.Key, p.Value))).ToString()));
                    WriteEntry(zip, ResultEntry, Encoding.UTF8.GetBytes(Result ?? ""));
                    WriteEntry(zip, SystemInfoEntry, SystemInfoData ?? new byte[0]);
                    if (MonitoringData != null)
                    {
                        WriteEntry(zip, MonitoringEntry, Encoding.UTF8.GetBytes(CsvWriter.Write(MonitoringData)));
                    }
                }
                return memory.ToArray();
            }
        }

        private static void WriteEntry(ZipArchive zip, string name, byte[] data)
        {
            using (var stream = zip.CreateEntry(name).Open())
            {
                stream.Write(data, 0, data.Length);
            }
        }
    }
}
