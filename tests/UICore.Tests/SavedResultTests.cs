/*
 * Checks the --in path of BenchmarkDriver: a result file saved by a definition run is loaded,
 * exported or posted online, and checked afterwards. SavedResult makes the file with the
 * DefinitionRunTests helpers. ProcessSavedResult gets the driver's private ResultManager by
 * reflection, loads the file into it, then calls ProcessResults and ExportResults in that order.
 * The online tests change WebRequest.DefaultWebProxy and the SimpleErrorHandler singleton, which
 * are process-wide. Each one restores them in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;
using ConsoleUI.Code;
using Minotec.BenchmarkUtility;
using UICore.Code;
using Xunit;

namespace UICore.Tests
{
    /// <summary>
    /// --in with --export or --online behind the licence check: a result saved by a definition
    /// run is loaded, exported and posted to the results service stand-in as Run does it.
    /// </summary>
    public class SavedResultTests
    {
        /// <summary>
        /// Each call runs the IceStorm definition in a new folder, so every test gets its own
        /// result file. The returned path is the --out target given to that run.
        /// </summary>
        private static string SavedResult()
        {
            var folder = DefinitionRunTests.NewFolder();
            var definition = DefinitionRunTests.WriteDefinition(folder, "", DefinitionRunTests.IceStorm);
            var result = Path.Combine(folder, "saved.3dmark-result");
            var driver = new BenchmarkDriver(new[] { "--definition=" + definition, "--out=" + result, "--export=" + Path.Combine(folder, "run.xml") });
            DefinitionRunTests.RunDefinition(driver, definition);
            return result;
        }

        /// <summary>
        /// Reads the private instance field m_ResultManager, so the test works on the same manager
        /// the driver's own methods use. If the field is renamed, GetField returns null and the
        /// GetValue call throws.
        /// </summary>
        private static ResultManager Manager(BenchmarkDriver driver)
        {
            return (ResultManager)typeof(BenchmarkDriver).GetField("m_ResultManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(driver);
        }

        /// <summary>The steps of Run's --in branch.</summary>
        private static ResultManager ProcessSavedResult(BenchmarkDriver driver, string file)
        {
            var manager = Manager(driver);
            // Load comes first so that ProcessResults and the export work on the file's contents.
            // The export is given the manager's OfflineXml as its only document.
            manager.Load(file);
            DefinitionRunTests.Call(driver, "ProcessResults");
            DefinitionRunTests.Call(driver, "ExportResults", new List<XmlDocument> { manager.OfflineXml });
            return manager;
        }

        [Fact]
        public void LoadedResultKeepsItsScoresAndIdAndExports()
        {
            var file = SavedResult();
            var export = Path.Combine(Path.GetDirectoryName(file), "export.xml");
            var driver = new BenchmarkDriver(new[] { "--in=" + file, "--export=" + export });

            var manager = ProcessSavedResult(driver, file);

            // The result_id info value must parse as a Guid equal to ResultGuid. Guid.Parse throws
            // FormatException if the text is not a Guid.
            var id = manager.OfflineXml.SelectSingleNode("//info[name=\"result_id\"]/value").InnerText;
            Assert.Equal(Guid.Parse(id), manager.ResultGuid);
            Assert.NotEqual("", manager.OffLineTime);
            Assert.True(manager.Results.TestResults[Id.IceStormP].HasScores);
            var exported = new XmlDocument();
            exported.Load(export);
            // The graphics score sits under /benchmark/results in the loaded XML and under
            // benchmark_run/results in the export, and both must carry the same text.
            var score = manager.OfflineXml.SelectSingleNode("/benchmark/results/result[name=\"" + Id.IceStormGraphicsScoreP + "\"]/value").InnerText;
            Assert.Equal(score, exported.SelectSingleNode("//benchmark_run/results/result[name=\"" + Id.IceStormGraphicsScoreP + "\"]/value").InnerText);
        }

        [Fact]
        public void ResultWithoutResultIdFailsToLoad()
        {
            var file = Path.Combine(DefinitionRunTests.NewFolder(), "no-id.3dmark-result");
            // The package's benchmark element holds only application_info and has no result_id
            // info, so Load must reject it with FormatException.
            var package = BenchmarkUtilityFactory.Instance.CreateResultPackage();
            package.Result = "<benchmark><application_info /></benchmark>";
            package.ReadSystemInfo(BenchmarkUtilityFactory.Instance.CreateSystemInfo());
            package.Save(file);

            Assert.Throws<FormatException>(() => new ResultManager().Load(file));
        }

        [Fact]
        public void PostedResultIsFoundAndNotPostedAgain()
        {
            var file = SavedResult();
            var server = new ResultsServer.ResultsServer(0);
            server.Start();
            var proxy = WebRequest.DefaultWebProxy;
            // All WebRequest traffic, including requests to the results site's host, goes through
            // the local server on the port read after Start. This is why the landing URI still
            // names that host.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", server.Port);
            try
            {
                var driver = new BenchmarkDriver(new[] { "--in=" + file, "--online" });
                var manager = ProcessSavedResult(driver, file);
                Assert.Equal(1, server.PostCount);
                Assert.Null(manager.LastOnlineValidationError);

                // A second ProcessResults on the same driver must not post again: PostCount stays
                // at 1, and the landing URI is built from ResultGuid.
                DefinitionRunTests.Call(driver, "ProcessResults");

                Assert.Equal(1, server.PostCount);
                Assert.Equal("http://www.results-site.example/result/" + manager.ResultGuid, (string)manager.BenchmarkRunJson.landingUri);
                Assert.NotNull(manager.BenchmarkRunJson["results"]["is-P"]);
            }
            finally
            {
                // The static proxy is restored and the server stopped in finally, so later tests
                // do not send traffic to this port.
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
            }
        }

        [Fact]
        public void PostWithTheServiceStoppedIsReportedAndThrows()
        {
            var file = SavedResult();
            var server = new ResultsServer.ResultsServer(0);
            server.Start();
            var port = server.Port;
            // The server is started only to get a port and is then stopped, so the proxy points at
            // a port with nothing listening and the post cannot connect.
            server.Stop();
            var errors = new List<Error>();
            Action<Error> listener = errors.Add;
            var proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // The listener is added to the singleton and removed in finally. Otherwise it would
            // keep collecting errors raised by other tests.
            SimpleErrorHandler.Instance.OnError += listener;
            try
            {
                var driver = new BenchmarkDriver(new[] { "--in=" + file, "--online" });

                Assert.Throws<WebException>(() => ProcessSavedResult(driver, file));

                // Exactly one error must be raised: an OnlineValidationError with NotSent. The
                // manager keeps that same instance as LastOnlineValidationError even though the
                // call threw a WebException.
                var error = Assert.IsType<OnlineValidationError>(Assert.Single(errors));
                Assert.Equal(MessageCodeEnum.NotSent, error.MessageCode);
                Assert.StartsWith("Connecting to www.results-site.example failed", error.ShortHelpfulMessage);
                Assert.Same(error, Manager(driver).LastOnlineValidationError);
            }
            finally
            {
                SimpleErrorHandler.Instance.OnError -= listener;
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
