// Stand-in for the online results service: stores posted result packages, answers the result
// lookup and the update check asked over HTTP. Clients reach it as their HTTP proxy on 127.0.0.1,
// so the addresses the code names are never called. See the README.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace ResultsServer
{
    public class ResultsServer
    {
        private const string Site = "http://www.results-site.example";

        /// <summary>Overall score names of the result XML and the keys the lookup answers them under.</summary>
        private static readonly Dictionary<string, string> m_TestKeys = new Dictionary<string, string>
        {
            { "IceStormOverallScore", "is-P" }, { "IceStormOverallScoreX", "is-X" }, { "IceStormOverallScoreU", "is-U" },
            { "CloudGateOverallScore", "cg-P" }, { "FireStrikeOverallScoreP", "fs-P" }, { "FireStrikeOverallScoreX", "fs-X" },
        };

        private readonly TcpListener m_Listener;
        private readonly Dictionary<Guid, XElement> m_Results = new Dictionary<Guid, XElement>();
        private readonly Version m_LatestVersion;

        /// <summary>Without a latest version no update is ever offered.</summary>
        public ResultsServer(int port, string latestVersion = null)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_LatestVersion = latestVersion == null ? null : new Version(latestVersion);
        }

        public int Port { get { return ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

        public int PostCount { get; private set; }

        public void Start()
        {
            m_Listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = m_Listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var request = ReadLine(stream).Split(' ');
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                string line;
                while ((line = ReadLine(stream)).Length > 0)
                {
                    headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
                }
                string value;
                if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                {
                    Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                }
                var body = new byte[headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0];
                for (var read = 0; read < body.Length;)
                {
                    read += stream.Read(body, read, body.Length - read);
                }
                int status;
                string answer;
                try
                {
                    answer = Answer(request[0], new Uri(request[1], UriKind.RelativeOrAbsolute), body, out status);
                }
                catch (Exception exception)
                {
                    status = 400;
                    answer = exception.Message;
                }
                var bytes = Encoding.UTF8.GetBytes(answer);
                Write(stream, "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request") + "\r\n"
                    + "Content-Type: " + (answer.StartsWith("{") ? "application/json" : answer.StartsWith("<") ? "text/xml; charset=utf-8" : "text/plain") + "\r\n"
                    + "Content-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// POST …/receiver/…: stores the package and answers its page URL. GET …/benchmarkRun?resultUuid=:
        /// 404 for an unknown result, else JSON with its page and its overall scores. GET
        /// …/application_update?benchmark_version=: whether that version is older than the latest.
        /// </summary>
        private string Answer(string method, Uri uri, byte[] body, out int status)
        {
            status = 200;
            var path = uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString;
            lock (m_Results)
            {
                if (method == "POST" && path.Contains("/receiver/"))
                {
                    var result = ReadResult(body);
                    var id = Guid.Parse(result.Descendants("info").First(i => (string)i.Element("name") == "result_id").Element("value").Value);
                    m_Results[id] = result;
                    PostCount++;
                    return ResultPage(id);
                }
                var match = Regex.Match(uri.IsAbsoluteUri ? uri.Query : uri.OriginalString, "resultUuid=([^&]+)");
                Guid guid;
                if (method == "GET" && path.EndsWith("/benchmarkRun") && match.Success && Guid.TryParse(match.Groups[1].Value, out guid))
                {
                    XElement stored;
                    if (!m_Results.TryGetValue(guid, out stored))
                    {
                        status = 404;
                        return "No result " + guid;
                    }
                    var tests = stored.Elements("results").Elements("result")
                        .Where(r => m_TestKeys.ContainsKey((string)r.Element("name")) && ((string)r.Element("value")).Length > 0)
                        .Select(r => "\"" + m_TestKeys[(string)r.Element("name")] + "\":{\"overallScore\":" + (string)r.Element("value") + "}");
                    return "{\"landingUri\":\"" + ResultPage(guid) + "\",\"viewingUri\":\"" + ResultPage(guid) + "\",\"results\":{" + string.Join(",", tests) + "}}";
                }
            }
            var asked = Regex.Match(uri.IsAbsoluteUri ? uri.Query : uri.OriginalString, "benchmark_version=([^&]+)");
            if (method == "GET" && path.EndsWith("/application_update") && asked.Success)
            {
                var updateAvailable = m_LatestVersion != null && new Version(asked.Groups[1].Value) < m_LatestVersion;
                return new XElement("response", new XAttribute("status", "ok"),
                    new XElement("update_available", updateAvailable ? "true" : "false"),
                    new XElement("url", Site + "/download/" + m_LatestVersion)).ToString();
            }
            status = 404;
            return "Unknown request " + method + " " + uri;
        }

        private static string ResultPage(Guid id)
        {
            return Site + "/result/" + id;
        }

        private static XElement ReadResult(byte[] package)
        {
            using (var zip = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read))
            using (var stream = zip.GetEntry("Result.xml").Open())
            {
                return XElement.Load(stream);
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new StringBuilder();
            int c;
            while ((c = stream.ReadByte()) >= 0 && c != '\n')
            {
                if (c != '\r')
                {
                    line.Append((char)c);
                }
            }
            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Serves on the given port (default 8089), offering the given latest version (default none),
        /// until the process is stopped.
        /// </summary>
        private static void Main(string[] args)
        {
            var server = new ResultsServer(args.Length > 0 ? int.Parse(args[0]) : 8089, args.Length > 1 ? args[1] : null);
            server.Start();
            Console.WriteLine("Results service on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
