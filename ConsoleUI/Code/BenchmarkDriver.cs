/*
 * Runs a command-line benchmark session. The constructor checks graphics capabilities and
 * initializes system info, then parses "--name[=value]" arguments into private fields that every
 * later step reads. Run first settles licensing. It then either builds a definition (from a file
 * or the run-all preset) and runs it once per loop, or loads a saved result file. Results go
 * through ResultManager to be saved and posted, and through ResultFormatter to be exported or
 * viewed. The benchmark event handler sets m_CancelRequested and the run loops poll it. Cleanup
 * should follow Run because the constructor initializes SystemInfoHolder.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Minotec.BenchmarkUtility;
using UICore.Code;
using UICore.Code.Errors;
using System.Reflection;
using System.Threading;
using System.IO;

namespace ConsoleUI.Code
{
    internal class BenchmarkDriver
    {
        /// <summary>
        /// Hardware checks run before ParseArguments, so device errors are reported even when the
        /// arguments are invalid. A throw here leaves Main without a driver, so Cleanup is not
        /// called.
        /// </summary>
        public BenchmarkDriver(string[] args)
        {
			m_FeatureManager = FeatureManager.getInstance();

            GraphicsDeviceCaps.Initialize();
            VersionNumbers.Instance.Initialize(Assembly.GetExecutingAssembly(), false);

            SystemInfoHolder.Instance.Initialize();
            m_GraphicsDeviceCaps = GraphicsDeviceCaps.BestInstance;
            // A failed device query aborts with the query's own error message.
            if (!m_GraphicsDeviceCaps.WasInitializationSuccessful)
            {
                throw new Exception("DirectX feature query failed with message: " + m_GraphicsDeviceCaps.ErrorMessage);
            }
            // Only the major part of the feature level is compared, so any 9_x device passes and 8
            // or lower is rejected.
            if (m_GraphicsDeviceCaps.DxFeatureLevel.MajorVersion < 9)
            {
                throw new Exception("DirectX 9_1 compatible hardware is required.");
            }
            m_ResultManager = new ResultManager();

            ParseArguments(args);
        }

        public void Run()
        {
            // CheckProductKey returns false only after unregistering, which ends the session. If
            // the license does not allow command-line use, it throws instead.
            if (!CheckProductKey())
            {
                return;
            }
            // With no definition, no input file and no --runall there is nothing to run. A
            // registration call exits quietly, and anything else prints usage.
            if ((m_DefinitionFile == null) && (m_InputResultFile == null) && !m_RunAll)
            {
                if (!m_Register && !m_Unregister)
                {
                    WriteUsage();
                }
                return;
            }
            var builder = new BenchmarkXmlBuilder();
            // Precedence is definition, then runall, then input. ParseArguments rejects
            // --definition together with --in, but --runall together with --in takes the runall
            // branch and ignores --in.
            if (m_DefinitionFile != null)
            {
                builder.LoadInitialXmlFile(m_DefinitionFile);
                runBenchmarkDefinition(builder);
            }
            else if (m_RunAll)
            {
                // This one value feeds both of the first two preset flags, so those presets are
                // enabled regardless of feature level.
                var iceStormExtremeAndUnlimited = true;
                // Workload groups are gated by the device's feature level: 10.x enables Cloud Gate,
                // 11.x both Fire Strike presets.
                var FL10Enabled = m_GraphicsDeviceCaps.DxFeatureLevel.MajorVersion >= 10;
                var FL11Enabled = m_GraphicsDeviceCaps.DxFeatureLevel.MajorVersion >= 11;
                // FL11Enabled is passed twice, once for each of the two presets named in the
                // comment above.
                builder.SetInitialXmlRunAllNoDemos(iceStormExtremeAndUnlimited, iceStormExtremeAndUnlimited, FL10Enabled, FL11Enabled, FL11Enabled);
                runBenchmarkDefinition(builder);
            }
            else if (m_InputResultFile != null)
            {
                // Loaded results go through the same save and post step as a fresh run, then are
                // exported as a one-document list. ParseArguments guarantees that --online or
                // --export was given on this path.
                m_ResultManager.Load(m_InputResultFile);
                ProcessResults();
                var resultDocuments = new List<XmlDocument>();
                resultDocuments.Add(m_ResultManager.OfflineXml);
                ExportResults(resultDocuments);
            }
        }

        private void runBenchmarkDefinition(BenchmarkXmlBuilder builder)
        {
            // Settings are applied once before looping, so every iteration builds from the same
            // configured builder.
            SetConsoleSettings(builder);
            var resultDocuments = new List<XmlDocument>();
            // A loop count of 0, from a bare "--loop" or "--loop=0", repeats until a Canceled
            // event sets the flag.
            if (m_LoopCount == 0)
            {
                while (!m_CancelRequested)
                {
                    RunBenchmark(builder, resultDocuments);
                }
            }
            else
            {
                // For example, "--loop=3" runs up to three times and stops early once
                // m_CancelRequested becomes true.
                for (var i = 1; (i <= m_LoopCount) && !m_CancelRequested; ++i)
                {
                    RunBenchmark(builder, resultDocuments);
                }
            }

            // Results from all iterations are exported together, and only when the builder reports
            // frame output disabled.
            if (!builder.IsFrameOutputEnabled)
            {
                ExportResults(resultDocuments);
            }
        }

        private void ExportResults(List<XmlDocument> results)
        {
            // --export takes precedence and writes the formatted XML to a file. Otherwise results
            // are shown with View unless online posting is on, in which case nothing is displayed.
            if (m_ExportFile != null)
            {
                m_ResultFormatter.Format(results);
                m_ResultFormatter.Xml.Save(m_ExportFile);
            }
            else if (!m_EnableOnline)
            {
                m_ResultFormatter.Format(results);
                m_ResultFormatter.View();
            }
        }

        public void Cleanup()
        {
            // Pairs with SystemInfoHolder.Instance.Initialize in the constructor.
            SystemInfoHolder.Instance.Deinitialize();
        }

        private bool CheckProductKey()
        {
            // Unregistration is checked first, so when both --register and --unregister are given,
            // only unregistration happens and Run stops.
            if (m_Unregister)
            {
                m_FeatureManager.UnregisterLicenseKey();
                Console.WriteLine("3DMark unregistered successfully.");
                return false;
            }
            if (m_Register)
            {
                // The key is activated offline and counts as rejected if the license is still not
                // upgraded afterwards.
                m_FeatureManager.ActivateOffline(m_RegistrationKey);
                if (!m_FeatureManager.IsLicenseUpgraded)
                {
                    throw new Exception("Error: Registration key is invalid.");
                }
                Console.WriteLine("Registration successful.");
                // Returning true lets Run continue, but it exits quietly unless a workload option
                // was also given.
                return true;
            }
            // On the default path the stored key is validated. Usage is printed before the throw,
            // so the error appears together with the option list.
            m_FeatureManager.CheckStoredKey();
            if (!m_FeatureManager.IsCommandLineUsageGranted)
            {
                WriteUsage();
                throw new Exception("Error: Professional edition is required.");
            }
            return true;
        }

        private bool ArgumentNameEquals(string arg, string name)
        {
            // Matching ignores case and requires the name to end the argument or be followed by
            // '='. For example, "--systeminfomonitor=on" does not match "systeminfo" because 'm'
            // follows the name, and "--loop" does not match "log".
            var n = "--" + name;
            var len = n.Length;
            return arg.StartsWith(n, StringComparison.OrdinalIgnoreCase) && ((arg.Length == len) || (arg[len] == '='));
        }

        private bool TryParseArg(string arg, string name, ref bool value)
        {
            if (!ArgumentNameEquals(arg, name))
            {
                return false;
            }
            // The remainder after the name is either empty or starts with '='.
            var s = arg.Substring("--".Length + name.Length);
            // A bare flag means true. For example, "--audio=OFF" leaves "=OFF", which matches
            // "=off" ignoring case and gives false.
            if ((s.Length == 0) || s.Equals("=on", StringComparison.OrdinalIgnoreCase)
                || s.Equals("=true", StringComparison.OrdinalIgnoreCase)
                || s.Equals("=1", StringComparison.OrdinalIgnoreCase)
                )
            {
                value = true;
                return true;
            }
            if (s.Equals("=off", StringComparison.OrdinalIgnoreCase)
                || s.Equals("=false", StringComparison.OrdinalIgnoreCase)
                || s.Equals("=0", StringComparison.OrdinalIgnoreCase)
                )
            {
                value = false;
                return true;
            }
            // Any other value, such as "--audio=yes", aborts argument parsing.
            throw new Exception("Error: Unable to parse boolean argument from \"" + arg + "\"");
        }

        private bool TryParseArg(string arg, string name, ref string value)
        {
            if (!ArgumentNameEquals(arg, name))
            {
                return false;
            }
            var s = arg.Substring("--".Length + name.Length);
            if (s.Length == 0)
            {
                // A bare string option yields "", which is non-null. For "--register", the derived
                // m_Register check treats that as no key.
                value = "";
                return true;
            }
            if (!s.StartsWith("="))
            {
                throw new Exception("Error: Unable to parse string argument from \"" + arg + "\"");
            }
            // The value is taken verbatim after '=' and may be empty, as with "--out=".
            value = s.Substring(1);
            return true;
        }

        private bool TryParseArg(string arg, string name, ref uint value)
        {
            if (!ArgumentNameEquals(arg, name))
            {
                return false;
            }
            var s = arg.Substring("--".Length + name.Length);
            if (s.Length == 0)
            {
                // A bare "--loop" yields 0, which runbenchmark treats as looping until cancelled.
                value = 0;
                return true;
            }
            // Substring(1) skips the '='. Values such as "--loop=-1" or "--loop=x" fail uint
            // parsing and throw.
            if (!uint.TryParse(s.Substring(1), out value))
            {
                throw new Exception("Error: Unable to parse integer argument from \"" + arg + "\"");
            }
            return true;
        }

        private bool TryParseArg(string arg, string name, ref int value)
        {
            if (!ArgumentNameEquals(arg, name))
            {
                return false;
            }
            var s = arg.Substring("--".Length + name.Length);
            if (s.Length == 0)
            {
                value = 0;
                return true;
            }
            // Behaves like the uint overload but also accepts negative numbers.
            if (!int.TryParse(s.Substring(1), out value))
            {
                throw new Exception("Error: Unable to parse integer argument from \"" + arg + "\"");
            }
            return true;
        }

        private void ParseArguments(string[] args)
        {
            // Each argument is tried against every known name in turn until one matches. A
            // repeated option overwrites its earlier value, and an argument matching no name
            // throws.
            foreach (var arg in args)
            {
                if (
                    !TryParseArg(arg, "definition", ref m_DefinitionFile)
                    && !TryParseArg(arg, "systeminfo", ref m_DoSystemInfoScan)
                    && !TryParseArg(arg, "systeminfomonitor", ref m_DoSystemInfoMonitor)
                    && !TryParseArg(arg, "scalingmode", ref m_ScalingMode)
                    && !TryParseArg(arg, "out", ref m_OutputResultFile)
                    && !TryParseArg(arg, "in", ref m_InputResultFile)
                    && !TryParseArg(arg, "export", ref m_ExportFile)
                    && !TryParseArg(arg, "feature_level", ref m_FeatureLevel)
                    && !TryParseArg(arg, "loop", ref m_LoopCount)
                    && !TryParseArg(arg, "audio", ref m_AudioEnabled)
                    && !TryParseArg(arg, "online", ref m_EnableOnline)
                    && !TryParseArg(arg, "log", ref m_EnableLogging)
                    && !TryParseArg(arg, "localhost", ref m_UseLocalHost)
                    && !TryParseArg(arg, "register", ref m_RegistrationKey)
                    && !TryParseArg(arg, "unregister", ref m_Unregister)
                    && !TryParseArg(arg, "runall", ref m_RunAll)
                )
                {
                    throw new Exception("Error: Unrecognized argument: \"" + arg + "\"");
                }
            }
            // Registration is derived from a non-empty key, so "--register" or "--register=" alone
            // does not register.
            m_Register = (m_RegistrationKey != null) && (m_RegistrationKey.Length > 0);
            // Cross-option checks run after all arguments are parsed, so argument order does not
            // affect them.
            if (!m_DoSystemInfoScan && m_DoSystemInfoMonitor)
            {
                throw new Exception("Error: \"--systeminfomonitor=on\" requires that also \"--systeminfo=on\" is given.");
            }
            if ((m_DefinitionFile != null) && (m_InputResultFile != null))
            {
                throw new Exception("Error: Both \"--definition\" and \"--in\" options must not be given.");
            }
            if ((m_InputResultFile != null) && !m_EnableOnline && (m_ExportFile == null))
            {
                throw new Exception("Error: If using \"--in\" option, either \"--online\" or \"--export\" option must be given.");
            }
            // Scaling mode and feature level are compared case-sensitively against exact strings,
            // unlike option names, which ignore case.
            if ((m_ScalingMode != null) && (m_ScalingMode != "centered") && (m_ScalingMode != "stretched"))
            {
                throw new Exception("Error: unsupported scaling mode: " + m_ScalingMode + ".");
            }
            if ((m_FeatureLevel != null) && (m_FeatureLevel != "9_1") && (m_FeatureLevel != "9_2") && (m_FeatureLevel != "9_3")
                && (m_FeatureLevel != "10_0") && (m_FeatureLevel != "10_1")
                && (m_FeatureLevel != "11_0"))
            {
                throw new Exception("Error: unsupported feature level: " + m_FeatureLevel + ".");
            }
        }

        private void WriteUsage()
        {
            // The log folder is built under the user's Personal (Documents) folder and is used
            // here only for display.
            var personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var logs = Path.Combine(personal, "3DMark", "Logs");
            Console.WriteLine("3DMark");
            Console.WriteLine();
            Console.WriteLine("Usage:");
            Console.WriteLine("3DMarkCmd.exe [options]");
            Console.WriteLine();
            Console.WriteLine("Available options:");
            Console.WriteLine(" --runall                        Run all workloads (but no demos). Alternative to --definition=. ");
            Console.WriteLine(" --definition=<benchmark.xml>    Name of benchmark definition XML file.");
            Console.WriteLine(" --loop[=<count>]                The number of times to loop benchmark.");
            Console.WriteLine("                                 (default 1).");
            Console.WriteLine("                                 Count 0 or omitting count means infinite loops.");
            Console.WriteLine(" --audio[=on|=off]               Play audio (default on).");
            Console.WriteLine();
            Console.WriteLine(" --systeminfo[=on|=off]          Collect SystemInfo (default off).");
            Console.WriteLine(" --systeminfomonitor[=on|=off]   Enable SystemInfo Monitoring (default off).");
            // The result file extension comes from Id.FileNameExtension.
            Console.WriteLine(" --out=<file." + Id.FileNameExtension + ">" + " Save results in the file.");
            Console.WriteLine(" --in=<file." + Id.FileNameExtension + ">" + " " + " Load results from the file (only for submitting");
            Console.WriteLine("                                 or exporting).");
            Console.WriteLine(" --online[=on|=off]              Send results to Futuremark Online (default off).");
            Console.WriteLine(" --export=<file.xml>             Export results to the XML file.");
            Console.WriteLine();
            Console.WriteLine(" --feature_level=<level>         Specify DirectX feature level, which can be one of:");
            Console.WriteLine("                                 9_1, 9_2, 9_3, 10_0, 10_1 or 11_0.");
            Console.WriteLine(" --scalingmode=<mode>            Specify scaling mode, which can be one of:");
            Console.WriteLine("                                 centered, stretched.");
            Console.WriteLine();
            Console.WriteLine(" --log                           Force logging enabled. ");
            Console.WriteLine("                                 Log files will be stored in folder:");
            Console.WriteLine("                                 " + logs);
            Console.WriteLine();
            Console.WriteLine("Registration options:");
            Console.WriteLine(" --register=<product key>        Register 3DMark with the given product key.");
            Console.WriteLine(" --unregister                    Unregister 3DMark.");
            Console.WriteLine();
            Console.WriteLine(" When \"on\"/\"off\" is omitted with an option, \"on\" is assumed.)");
            Console.WriteLine();
        }

        #region Private helpers

        private void SaveXmlFile(string path, string contents)
        {
            // FileMode.CreateNew throws if the file already exists. The contents are parsed as XML
            // before they are written.
            var fs = new FileStream(path, FileMode.CreateNew);
            var doc = new XmlDocument();
            doc.LoadXml(contents);
            doc.Save(fs);
        }

        private string UniquifyFileName(string file)
        {
            // With a loop count of exactly 1 the given name is used unchanged. This also covers
            // --in runs, where the count keeps its default of 1.
            if (m_LoopCount == 1)
            {
                return file;
            }
            var path = Path.GetDirectoryName(file);
            var name = Path.GetFileNameWithoutExtension(file);
            var ext = Path.GetExtension(file);
            string lname;
            var i = 1;
            // Otherwise the first free "name_N.ext" with N starting at 1 is chosen. For example,
            // "res.x" becomes "res_2.x" when "res_1.x" already exists. ProcessResults runs once
            // per iteration, so each loop writes a new file.
            do
            {
                lname = Path.Combine(path, name + "_" + i + ext);
                ++i;
            } while (File.Exists(lname));
            return lname;
        }

        private void RunBenchmark(BenchmarkXmlBuilder builder, List<XmlDocument> results)
        {
            // The definition is rebuilt for every iteration from the builder and the current best
            // device caps, tagged "cli".
            var definition = builder.Build(GraphicsDeviceCaps.BestInstance, "cli");

            var benchRun = BenchmarkUtilityFactory.Instance.CreateBenchmarkRun();

            benchRun.SystemInfo = SystemInfoHolder.SystemInfo;

            // Progress events from this run are printed, and a Canceled event sets
            // m_CancelRequested.
            benchRun.OnBenchmarkRunEvent += OnBenchmarkRunEvent;

            benchRun.SetBenchmarkXml(XmlUtil.convertToLinqXml(definition));

            benchRun.Run();
            // Running is polled every 100 ms. A cancel noticed here cancels the run and throws,
            // which ends the whole session and skips exporting earlier iterations.
            while (benchRun.Running)
            {
                Thread.Sleep(100);
                if (m_CancelRequested)
                {
                    benchRun.Cancel();
                    throw new Exception("Benchmark was cancelled.");
                }
            }
            var xmlResult = new ResultXmlBuilder();

            // The score is calculated before the document is collected, so exported results
            // include it.
            xmlResult.AddBenchmarkRunResults(benchRun.GetBenchmarkXml().ToString());
            xmlResult.Calculate3DMarkScore();

            results.Add(xmlResult.Xml);

            // ResultManager is given the latest result so that ProcessResults saves and posts each
            // iteration separately.
            m_ResultManager.BuildResult(xmlResult.Xml, SystemInfoHolder.SystemInfo, benchRun);

            ProcessResults();

        }

        private void SetConsoleSettings(BenchmarkXmlBuilder builder)
        {
            var settings = new Settings();

            settings.Edition = Id.Professional;
            settings.EnableSystemInfoCollect = m_DoSystemInfoScan;
            settings.EnableSystemInfoMonitor = m_DoSystemInfoMonitor;
            settings.EnableDemoAudio = m_AudioEnabled;
            // Scaling mode overrides the default only when --scalingmode was given.
            if (m_ScalingMode != null)
            {
                settings.ScalingMode = m_ScalingMode;
            }
            // The GPU count comes from the collected system info.
            settings.GpuCount = SystemInfoHolder.SystemInfo.GetMultiGPUCount();
            builder.SetDefaultOrCustomSettings(settings);
            // The feature level is set after the default or custom settings so that it overrides
            // them.
            if ((m_FeatureLevel != null) && (m_FeatureLevel.Length > 0))
            {
                builder.SetSetting(Id.DirectXFeatureLevel, m_FeatureLevel);
            }
            if (m_EnableLogging)
            {
                builder.SetEnableLogging();
            }
        }

        private void ProcessResults()
        {
            if (m_OutputResultFile != null)
            {
                // When looping, the output name is uniquified so iterations do not overwrite each
                // other.
                var fileName = UniquifyFileName(m_OutputResultFile);
                m_ResultManager.Save(fileName);
            }

            if (m_EnableOnline)
            {
                var instr = new OnlineInstructions();

                // --localhost selects the local server instead of the live one.
                instr.ServerChoice = (m_UseLocalHost ? ServerChoice.LocalHost : ServerChoice.Live);
                m_ResultManager.Post(instr);
            }

        }

        #endregion

        #region IBenchmarkRunListener

        /// <summary>
        /// Errors about a custom setting in a default run are rewritten as command-line advice,
        /// with the debug-log setting mapped to its "--log" option. For example, setting "x"
        /// produces "Setting x is not compatible…". Every other message is returned unchanged.
        /// </summary>
        static public string TryTranslateToCustomError(string errorMessage)
        {
            if (ErrorMessageUtil.IsCustomSettingInDefaultRunError(errorMessage))
            {
                var setting = ErrorMessageUtil.GetSetting(errorMessage);
                if (setting == "enable_debug_log")
                {
                    setting = "--log";
                }
                else
                {
                    setting = "Setting " + setting;
                }
                return setting + " is not compatible with a default run. Run a custom run with --definition=custom_*.3dmdef parameter.";
            }
            return errorMessage;
        }

        /// <summary>
        /// Each event is printed with the local long time. Only Canceled changes state, by setting
        /// m_CancelRequested, which stops both the polling and the run loops. Event types not
        /// listed print only the timestamp.
        /// </summary>
        public void OnBenchmarkRunEvent(object sender, BenchmarkRunEventArgs args)
        {
            var message = DateTime.Now.ToLongTimeString() + " ";
            switch (args.m_Type)
            {
                case BenchmarkRunEventArgs.Type.BenchmarkBegin:
                    message += "Begin benchmark";
                    break;
                case BenchmarkRunEventArgs.Type.BenchmarkEnd:
                    message += "End benchmark";
                    break;
                case BenchmarkRunEventArgs.Type.SetBegin:
                    message += "Begin set " + args.m_SetIndex;
                    break;
                case BenchmarkRunEventArgs.Type.SetEnd:
                    message += "End set " + args.m_SetIndex;
                    break;
                case BenchmarkRunEventArgs.Type.SetInitBegin:
                    message += "Begin set init";
                    break;
                case BenchmarkRunEventArgs.Type.SetInitEnd:
                    message += "End set init";
                    break;
                case BenchmarkRunEventArgs.Type.SetWorkBegin:
                    message += "Begin set work";
                    break;
                case BenchmarkRunEventArgs.Type.SetWorkEnd:
                    message += "End set work";
                    break;
                case BenchmarkRunEventArgs.Type.SetDeInitBegin:
                    message += "Begin set deinit";
                    break;
                case BenchmarkRunEventArgs.Type.SetDeInitEnd:
                    message += "End set deinit";
                    break;
                case BenchmarkRunEventArgs.Type.Canceled:
                    message += "Canceled";
                    m_CancelRequested = true;
                    break;
                case BenchmarkRunEventArgs.Type.Error:
                    message += "Error:\n" + TryTranslateToCustomError(args.m_Message);
                    break;
            }
            Console.WriteLine(message);
        }
        #endregion

        /// <summary>
        /// Shared cancel flag, written by OnBenchmarkRunEvent and read by the polling and loop
        /// code.
        /// </summary>
        private bool m_CancelRequested;
        private FeatureManager m_FeatureManager;
        private ResultManager m_ResultManager = null;
        private string m_RegistrationKey;
        private bool m_Register;
        private bool m_Unregister;
        private string m_DefinitionFile;
        private bool m_DoSystemInfoScan;
        private bool m_DoSystemInfoMonitor;
        private string m_InputResultFile = null;
        private string m_OutputResultFile = null;
        private string m_ExportFile = null;
        private string m_FeatureLevel = null;
        /// <summary>
        /// Defaults to 1, a single run, when --loop is absent.
        /// </summary>
        private uint m_LoopCount = 1;
        private bool m_EnableOnline = false;
        private bool m_EnableLogging = false;
        private bool m_UseLocalHost = false;
        /// <summary>
        /// Audio is on unless "--audio=off" or an equivalent is given.
        /// </summary>
        private bool m_AudioEnabled = true;
        private bool m_RunAll = false;
        private string m_ScalingMode = null;
        private GraphicsDeviceCaps m_GraphicsDeviceCaps;
        private ResultFormatter m_ResultFormatter = new ResultFormatter();
    }
}
