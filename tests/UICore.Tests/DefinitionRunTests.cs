/*
 * WriteDefinition writes a definition XML into a fresh temporary folder. A BenchmarkDriver is
 * built from command line options, and RunDefinition loads the definition into a
 * BenchmarkXmlBuilder before calling the driver's runBenchmarkDefinition by reflection. The tests
 * then read the saved result files, the export or the builder. The last two tests skip the driver:
 * they parse the Adapter element that dxinfo.exe prints and check what GraphicsDeviceCaps and
 * BenchmarkXmlBuilder derive from it. MonitoringTests reuses NewFolder, WriteDefinition, IceStorm
 * and RunDefinition.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using ConsoleUI.Code;
using Minotec.BenchmarkUtility;
using UICore.Code;
using Xunit;

namespace UICore.Tests
{
    /// <summary>
    /// The command line's runs behind the licence check: the driver is made from the options and
    /// the steps after CheckProductKey are called as Run calls them.
    /// </summary>
    public class DefinitionRunTests
    {
        /// <summary>
        /// The order matters to the score test: entries 0 and 1 give the graphics score and entry 2
        /// gives the physics score.
        /// </summary>
        internal static readonly string[] IceStorm = { "IceStormGt1", "IceStormGt2", "IceStormPhysics" };

        internal static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "uicore-run-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// settings is raw XML placed inside the settings element, and an empty string leaves that
        /// element empty. Each workload gets preset "default". For example, ("", "IceStormGt1")
        /// writes a single selected_workload with name="IceStormGt1". The file name is fixed, so a
        /// folder holds one definition.
        /// </summary>
        internal static string WriteDefinition(string folder, string settings, params string[] workloads)
        {
            var path = Path.Combine(folder, "definition.xml");
            File.WriteAllText(path, "<benchmark><settings>" + settings + "</settings><application_info><selected_workloads>"
                + string.Concat(workloads.Select(w => "<selected_workload name=\"" + w + "\" preset=\"default\"/>"))
                + "</selected_workloads></application_info></benchmark>");
            return path;
        }

        internal static object Call(object target, string method, params object[] args)
        {
            try
            {
                // Instance methods are looked up by name, public or not. The
                // TargetInvocationException that Invoke wraps around a failure is unwrapped, so
                // callers see the method's own exception, as the Assert.Throws<Exception> in
                // UnknownWorkloadNameStopsTheRun needs.
                return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
            }
            catch (TargetInvocationException exception)
            {
                throw exception.InnerException;
            }
        }

        internal static BenchmarkXmlBuilder RunDefinition(BenchmarkDriver driver, string definition)
        {
            var builder = new BenchmarkXmlBuilder();
            // The definition must be loaded into the builder before the driver runs it.
            builder.LoadInitialXmlFile(definition);
            Call(driver, "runBenchmarkDefinition", builder);
            return builder;
        }

        private static string Setting(XmlDocument result, string name)
        {
            // Returns the value of the setting whose name child equals name. If no setting
            // matches, SelectSingleNode gives null and InnerText throws a NullReferenceException.
            return result.SelectSingleNode("/benchmark/settings/setting[name=\"" + name + "\"]/value").InnerText;
        }

        [Fact]
        public void DefinitionRunScoresSavesEachLoopAndExports()
        {
            var folder = NewFolder();
            var definition = WriteDefinition(folder, "", IceStorm);
            var export = Path.Combine(folder, "export.xml");
            var driver = new BenchmarkDriver(new[] { "--definition=" + definition, "--out=" + Path.Combine(folder, "result.3dmark-result"), "--export=" + export,
                "--loop=2", "--audio=off", "--scalingmode=stretched", "--feature_level=10_0", "--systeminfo" });

            RunDefinition(driver, definition);

            // With --loop=2, each loop saves its own result file, with the loop number added
            // before the extension of the --out name.
            Assert.True(File.Exists(Path.Combine(folder, "result_1.3dmark-result")));
            Assert.True(File.Exists(Path.Combine(folder, "result_2.3dmark-result")));
            var manager = new ResultManager();
            manager.Load(Path.Combine(folder, "result_2.3dmark-result"));
            var result = manager.OfflineXml;
            // The settings record the options: --audio=off is stored as "false", and the bare
            // --systeminfo is stored as "true".
            Assert.Equal("false", Setting(result, Id.EnableAudio));
            Assert.Equal("stretched", Setting(result, Id.ScalingMode));
            Assert.Equal("10_0", Setting(result, Id.DirectXFeatureLevel));
            Assert.Equal("true", Setting(result, "enable_systeminfo_collect"));
            // Reads each workload's primary_result from the saved result, after requiring its
            // status to be OK.
            var fps = IceStorm.Select(name =>
            {
                var workload = result.SelectSingleNode("/benchmark/sets/set[name=\"" + name + "\"]/workloads/workload/results/result");
                Assert.Equal("OK", workload["status"].InnerText);
                return float.Parse(workload["primary_result"].InnerText, CultureInfo.InvariantCulture);
            }).ToArray();
            // The expected scores are worked out from the saved values. Graphics is 460 over the
            // sum of the reciprocals of the first two values, truncated by the int cast: values
            // 100 and 50 give 460 / 0.03, about 15333. Physics is 315 times the third value, so 40
            // gives 12600.
            var graphics = (int)(460f / (1f / fps[0] + 1f / fps[1]));
            var physics = (int)(315f * fps[2]);
            Assert.Equal(graphics, manager.Results.TestResults[Id.IceStormP].TestScores[Id.IceStormGraphicsScoreP].Value);

            var exported = new XmlDocument();
            exported.Load(export);
            // The export holds one benchmark_run per loop, and the second run's scores are the
            // ones checked. The overall score is only required to be non-empty.
            var runs = exported.SelectNodes("//benchmark_run");
            Assert.Equal(2, runs.Count);
            var scores = runs[1].SelectSingleNode("results");
            Assert.Equal(graphics.ToString(CultureInfo.InvariantCulture), scores.SelectSingleNode("result[name=\"" + Id.IceStormGraphicsScoreP + "\"]/value").InnerText);
            Assert.Equal(physics.ToString(CultureInfo.InvariantCulture), scores.SelectSingleNode("result[name=\"" + Id.IceStormPhysicsScoreP + "\"]/value").InnerText);
            Assert.NotEqual("", scores.SelectSingleNode("result[name=\"" + Id.IceStormOverallScoreP + "\"]/value").InnerText);
        }

        [Fact]
        public void DefinitionWithFrameOutputIsNotExported()
        {
            var folder = NewFolder();
            var definition = WriteDefinition(folder, "<setting><name>enable_frame_output</name><value>true</value></setting>", "IceStormGt1");
            var export = Path.Combine(folder, "export.xml");
            var driver = new BenchmarkDriver(new[] { "--definition=" + definition, "--export=" + export });

            var builder = RunDefinition(driver, definition);

            // The run completes and the builder reports frame output, yet no export file is
            // written although --export was given.
            Assert.True(builder.IsFrameOutputEnabled);
            Assert.False(File.Exists(export));
        }

        [Fact]
        public void UnknownWorkloadNameStopsTheRun()
        {
            var folder = NewFolder();
            var definition = WriteDefinition(folder, "", "IceStormGt9");
            var driver = new BenchmarkDriver(new[] { "--definition=" + definition, "--export=" + Path.Combine(folder, "export.xml") });

            // The message comes through unwrapped because Call rethrows the inner exception.
            var exception = Assert.Throws<Exception>(() => RunDefinition(driver, definition));
            Assert.StartsWith("Unknown value for 'name'", exception.Message);
        }

        [Fact]
        public void CanceledEventEndsEndlessLoop()
        {
            var folder = NewFolder();
            var definition = WriteDefinition(folder, "", "IceStormGt1");
            var export = Path.Combine(folder, "export.xml");
            // A bare --loop repeats without end. Because the Canceled event is sent before the run
            // starts, the run still writes the export, but with zero benchmark_run elements.
            var driver = new BenchmarkDriver(new[] { "--definition=" + definition, "--loop", "--export=" + export });

            driver.OnBenchmarkRunEvent(this, new BenchmarkRunEventArgs(BenchmarkRunEventArgs.Type.Canceled, 0, ""));
            RunDefinition(driver, definition);

            var exported = new XmlDocument();
            exported.Load(export);
            Assert.Equal(0, exported.SelectNodes("//benchmark_run").Count);
        }

        [Theory]
        [InlineData("9.3", 9)]
        [InlineData("10.0", 12)]
        [InlineData("11.0", 20)]
        public void RunAllSelectionFollowsTheFeatureLevel(string featureLevel, int workloads)
        {
            var caps = new GraphicsDeviceCaps(0, DxInfoAdapter(featureLevel));
            var builder = new BenchmarkXmlBuilder();
            var level = caps.DxFeatureLevel.MajorVersion;
            // The flags follow the major version: 9.3 sets only the first two, giving 9 sets. 10.0
            // adds the third, giving 12 sets, and 11.0 sets all five, giving 20 sets.
            builder.SetInitialXmlRunAllNoDemos(true, true, level >= 10, level >= 11, level >= 11);

            var definition = builder.Build(caps, "cli");

            Assert.Equal(workloads, definition.SelectNodes("/benchmark/sets/set").Count);
        }

        [Fact]
        public void AdapterKeepsLargeMemoryAndItsWholeLuidInTheDefinition()
        {
            var adapter = DxInfoAdapter("11.0");
            // 8589934592 is 2^33, beyond both int and uint, so this checks that a 64-bit memory
            // size survives.
            adapter["DedicatedVideoMemory"].InnerText = "8589934592";
            var caps = new GraphicsDeviceCaps(0, adapter);
            var builder = new BenchmarkXmlBuilder();
            var definition = builder.SetMinimalInitialXml();

            // The setting is read later from definition, the document that SetMinimalInitialXml
            // returned, so this call writes into that document.
            builder.SetDefaultOrCustomSettings(new Settings { DxgiAdapterLuid = caps.DxgiAdapterLuid });

            Assert.True(caps.WasInitializationSuccessful);
            Assert.Equal(8589934592UL, caps.DxgiDedicatedVideoMemory);
            // dxinfo prints the LUID as "low,high", here "0,1".
            Assert.Equal(1L << 32, caps.DxgiAdapterLuid);
            // The LUID is written as a decimal string: high part 1 and low part 0 give 1 × 2^32 =
            // 4294967296.
            Assert.Equal("4294967296", Setting(definition, Id.DxgiAdapterLuid));
        }

        /// <summary>
        /// Runs dxinfo.exe with the given feature level in DXINFO_FEATURE_LEVEL, parses its
        /// standard output as XML and returns the first Adapter element.
        /// </summary>
        private static XmlNode DxInfoAdapter(string featureLevel)
        {
            var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "dxinfo.exe") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            start.EnvironmentVariables["DXINFO_FEATURE_LEVEL"] = featureLevel;
            using (var process = System.Diagnostics.Process.Start(start))
            {
                var document = new XmlDocument();
                document.LoadXml(process.StandardOutput.ReadToEnd());
                process.WaitForExit();
                return document.SelectSingleNode("//Adapter");
            }
        }
    }
}
