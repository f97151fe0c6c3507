/*
 * Assembles the XML document that describes a benchmark run: which workloads to execute, the
 * global settings they use, and details about the machine and application. A caller first seeds
 * the working document with one of the SetInitialXml methods, LoadInitialXmlFile or
 * SetMinimalInitialXml. It then adds workloads and settings, and finally calls Build. Build writes
 * application info into the working document and copies the result id into settings. It then
 * clones the document and expands each selected_workload into a full set definition with preset,
 * binary and config path. Every setter writes into the single xml field, so their effects
 * accumulate until the next seeding call replaces it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Xml;
using Minotec.BenchmarkUtility;

namespace UICore.Code
{
	/// <summary>
	/// Holds one mutable working document. Every public method other than the seeding ones reads or
	/// extends it, so calling them before a seeding call dereferences a null field.
	/// </summary>
	public sealed class BenchmarkXmlBuilder
	{
		/// <summary>
		/// Working document shared by every method. It is replaced wholesale by SetInitialXml, the
		/// SetInitialXmlRun methods, LoadInitialXmlFile and SetMinimalInitialXml, and extended in
		/// place by everything else.
		/// </summary>
		private XmlDocument xml;
		public bool ValidCustomSettings
		{
			get;
			set;
		}
		/// <summary>
		/// Set the initial xml to use, when building the setting xml and workload xml.
		/// </summary>
		/// <param name="xml">Compiled together from all componnents of UI</param>
		public void SetInitialXml(XmlDocument xml)
		{
			// Cloning keeps later edits from reaching the caller's document, and keeps the
			// caller's later changes out of the builder.
			this.xml = xml.Clone() as XmlDocument;
		}

        /// <summary>
        /// Builds the selection from a literal string rather than through
        /// AppendSelectedWorkloadElement. The first three workloads are always selected, and each
        /// true flag appends its own group of three or four workloads, all with preset default,
        /// without demo entries.
        /// </summary>
        public void SetInitialXmlRunAllNoDemos(bool iceStormX, bool iceStormU, bool cloudGate, bool fireStrikeP, bool fireStrikeX)
        {
            xml = new XmlDocument();

            // The string stays open after the last selected_workload, so the optional groups below
            // can be concatenated before the closing tags are added.
            string xmlstring = @"<?xml version=""1.0""?>
            <benchmark>
              <settings>
              </settings>
              <application_info>
                  <selected_workloads>
                     <selected_workload name=""IceStormGt1"" preset=""default""/>
                     <selected_workload name=""IceStormGt2"" preset=""default""/>
                     <selected_workload name=""IceStormPhysics"" preset=""default""/>";

            // Flags are independent, so any combination works; with all five false only the three
            // base workloads remain.
            if (iceStormX)
            {
                xmlstring += @"<selected_workload name=""IceStormGt1X"" preset=""default""/>
                     <selected_workload name=""IceStormGt2X"" preset=""default""/>
                     <selected_workload name=""IceStormPhysicsX"" preset=""default""/>";
            }

            if (iceStormU)
            {
                xmlstring += @"<selected_workload name=""IceStormGt1U"" preset=""default""/>
                     <selected_workload name=""IceStormGt2U"" preset=""default""/>
                     <selected_workload name=""IceStormPhysicsU"" preset=""default""/>";
            }

            if (cloudGate)
            {
                xmlstring += @"<selected_workload name=""CloudGateGt1"" preset=""default""/>
                     <selected_workload name=""CloudGateGt2"" preset=""default""/>
                     <selected_workload name=""CloudGatePhysics"" preset=""default""/>";
            }

            if (fireStrikeP)
            {
                xmlstring += @"<selected_workload name=""FireStrikeGt1P"" preset=""default""/>
                     <selected_workload name=""FireStrikeGt2P"" preset=""default""/>
                     <selected_workload name=""FireStrikePhysicsP"" preset=""default""/>
                     <selected_workload name=""FireStrikeCombinedP"" preset=""default""/>";
            }

            if (fireStrikeX)
            {
                xmlstring += @"<selected_workload name=""FireStrikeGt1X"" preset=""default""/>
                     <selected_workload name=""FireStrikeGt2X"" preset=""default""/>
                     <selected_workload name=""FireStrikePhysicsX"" preset=""default""/>
                     <selected_workload name=""FireStrikeCombinedX"" preset=""default""/>";
            }

             // Closes the elements opened in the base string; it must come after every optional
             // group or those groups would fall outside selected_workloads.
             xmlstring +=@"</selected_workloads>
               </application_info>
            </benchmark>";
            // Replaces any earlier content of the working document, including settings and
            // application info already written.
            xml.LoadXml(xmlstring);
        }

        /// <summary>
        /// Same shape as SetInitialXmlRunAllNoDemos, but each group, including the base one, starts
        /// with its demo workload, giving four or five entries per group.
        /// </summary>
        public void SetInitialXmlRunAll(bool iceStormX, bool iceStormU, bool cloudGate, bool fireStrikeP, bool fireStrikeX)
        {
            xml = new XmlDocument();

            string xmlstring = @"<?xml version=""1.0""?>
            <benchmark>
              <settings>
              </settings>
              <application_info>
                  <selected_workloads>
                     <selected_workload name=""IceStormDemo"" preset=""default""/>
                     <selected_workload name=""IceStormGt1"" preset=""default""/>
                     <selected_workload name=""IceStormGt2"" preset=""default""/>
                     <selected_workload name=""IceStormPhysics"" preset=""default""/>";

            if (iceStormX)
            {
                xmlstring += @"<selected_workload name=""IceStormDemoX"" preset=""default""/>
                     <selected_workload name=""IceStormGt1X"" preset=""default""/>
                     <selected_workload name=""IceStormGt2X"" preset=""default""/>
                     <selected_workload name=""IceStormPhysicsX"" preset=""default""/>";
            }

            if (iceStormU)
            {
                xmlstring += @"<selected_workload name=""IceStormDemoU"" preset=""default""/>
                     <selected_workload name=""IceStormGt1U"" preset=""default""/>
                     <selected_workload name=""IceStormGt2U"" preset=""default""/>
                     <selected_workload name=""IceStormPhysicsU"" preset=""default""/>";
            }

            if (cloudGate)
            {
                // The leading line break is whitespace between elements and does not change the
                // parsed selection.
                xmlstring += @"
                     <selected_workload name=""CloudGateDemo"" preset=""default""/>
                     <selected_workload name=""CloudGateGt1"" preset=""default""/>
                     <selected_workload name=""CloudGateGt2"" preset=""default""/>
                     <selected_workload name=""CloudGatePhysics"" preset=""default""/>";
            }

            if (fireStrikeP)
            {
                xmlstring += @"<selected_workload name=""FireStrikeDemoP"" preset=""default""/>
                     <selected_workload name=""FireStrikeGt1P"" preset=""default""/>
                     <selected_workload name=""FireStrikeGt2P"" preset=""default""/>
                     <selected_workload name=""FireStrikePhysicsP"" preset=""default""/>
                     <selected_workload name=""FireStrikeCombinedP"" preset=""default""/>";
            }

            if (fireStrikeX)
            {
                xmlstring += @"<selected_workload name=""FireStrikeDemoX"" preset=""default""/>
                     <selected_workload name=""FireStrikeGt1X"" preset=""default""/>
                     <selected_workload name=""FireStrikeGt2X"" preset=""default""/>
                     <selected_workload name=""FireStrikePhysicsX"" preset=""default""/>
                     <selected_workload name=""FireStrikeCombinedX"" preset=""default""/>";
            }

            xmlstring +=@"</selected_workloads>
               </application_info>
            </benchmark>";
            xml.LoadXml(xmlstring);
        }

        #region application info

        /// <summary>
        /// Called only from Build, so it always runs against the working document rather than the
        /// clone handed back to the caller.
        /// </summary>
        private void AddApplicationInfo(GraphicsDeviceCaps caps, string ui)
		{
            //add License key and version to application info
            LicenseKey key = FeatureManager.getInstance().LicenseKey;

            AddInfo(ApplicationInfoName.ApplicationName, "3DMark");
            AddInfo(ApplicationInfoName.ApplicationVersion, VersionNumbers.Instance.UiVersion);

            // The upgrade key entry is written only when a license key exists; without one,
            // application_info simply lacks that entry.
            if(key != null)
            {
                AddInfo(ApplicationInfoName.UpgradeKey, key.GetSha512Base64Hash());
            
            }

			// Numeric adapter values are formatted with the invariant culture, so the digits do
			// not depend on the UI culture's number format.
			AddInfo("dxgi_adapter_index", caps.DxgiAdapterIndex.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_description", caps.DxgiAdapterDescription);
			AddInfo("dxgi_adapter_vendor_id", caps.DxgiVendorId.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_device_id", caps.DxgiDeviceId.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_sub_sys_id", caps.DxgiSubSysId.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_revision", caps.DxgiRevision.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_dedicated_video_memory", caps.DxgiDedicatedVideoMemory.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_dedicated_system_memory", caps.DxgiDedicatedSystemMemory.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_shared_system_memory", caps.DxgiSharedSystemMemory.ToString(NumberFormatInfo.InvariantInfo));
			AddInfo("dxgi_adapter_luid", caps.DxgiAdapterLuid.ToString(NumberFormatInfo.InvariantInfo));

			// Written through the same AddInfo path as the values above, so it lands in the same
			// application_info element, which is created on first use if missing.
			AddInfo("locale", LocaleHolder.Instance.CurrentLocaleNameInStandardFormat);

			AddInfo("ui", ui);

            // ************************************************
            // Add ResultID and INSTALL id ***
            // ************************************************

            AddInfo(ApplicationInfoName.ResultId, Identifier.RandomId);
            // The result id written just above is read back by Build and copied into settings, so
            // it must be added before Build looks it up.
            AddInfo(ApplicationInfoName.InstallId, Identifier.InstallId);

			// Runs last because it appends a test_versions element that AddTestVersion later finds
			// by absolute path.
			AddTestVersions();
		}

		/// <summary>
		/// Delegates to XmlUtil.SetInfo on the application_info element, which
		/// getGlobalApplicationInfoElement creates under benchmark if it is missing.
		/// </summary>
		private void AddInfo(string name, string value)
		{
			XmlUtil.SetInfo(getGlobalApplicationInfoElement(), name, value);
		}

		private void AddTestVersions()
		{
            // Fallback version for any test id that no known test type name prefixes.
            const string UI_TEST_VERSION = "1.1.0";

			XmlNode info = getGlobalApplicationInfoElement();

			// A new test_versions element is created and appended on every call; AddTestVersion
			// then writes into the first one it finds.
			XmlElement testVersionsElement = xml.CreateElement("test_versions");
			info.AppendChild(testVersionsElement);

            // One test_version element is emitted per entry in Id.Tests, in that order, whether or
            // not the test is selected for this run.
            foreach (string id in Id.Tests)
            {
                // find test version for test info
                string version = UI_TEST_VERSION;
                // The loop has no break, so when several type names prefix the id, the last
                // matching type in the enumeration decides the version.
                foreach (var type in BenchmarkTestType.GetTestsByProduct(Product.DMark))
                {
                    // Prefix match: an id matches any type whose Name is the start of it, so a
                    // longer id shares the version of a shorter type name it begins with.
                    if (id.StartsWith(type.Name))
                        version = type.Version;
                }
                AddTestVersion(id, version);
            }
        }

		private void AddTestVersion(string testName, string version)
		{
			// Expects AddTestVersions to have appended test_versions already; without it the
			// lookup yields null and AppendChild throws.
			XmlNode testVersions = xml.SelectSingleNode("/benchmark/application_info/test_versions");

			XmlElement verElement = xml.CreateElement("test_version");
			verElement.SetAttribute("test", testName);
			verElement.SetAttribute("version", version);

			testVersions.AppendChild(verElement);
		}

        #endregion

        #region initial xmls
        /// <summary>
        /// Resets the working document to the minimal skeleton and selects the performance variants
        /// of the L9 tests. The optional demo comes first, and the given preset is stored on every
        /// entry.
        /// </summary>
        public void SetInitialXmlRunIceStormPerformance(bool runDemo, string preset)
        {

            SetMinimalInitialXml();

            // Order of appends sets the order of sets that BuildSetDefinitions later produces, so
            // the demo, when requested, is always first.
            if (runDemo)
                this.AppendSelectedWorkloadElement(Id.L9DemoP, preset);

            this.AppendSelectedWorkloadElement(Id.L9GT1P, preset);
            this.AppendSelectedWorkloadElement(Id.L9GT2P, preset);
            this.AppendSelectedWorkloadElement(Id.L9PTP, preset);

        }

        /// <summary>
        /// Same pattern as the performance variant but with the extreme L9 ids.
        /// </summary>
        public void SetInitialXmlRunIceStormExtreme(bool runDemo, string preset)
        {

            SetMinimalInitialXml();

            if (runDemo)
                this.AppendSelectedWorkloadElement(Id.L9DemoX, preset);

            this.AppendSelectedWorkloadElement(Id.L9GT1X, preset);
            this.AppendSelectedWorkloadElement(Id.L9GT2X, preset);
            this.AppendSelectedWorkloadElement(Id.L9PTX, preset);

        }

        /// <summary>
        /// Same pattern with the unlimited L9 ids.
        /// </summary>
        public void SetInitialXmlRunIceStormUnlimited(bool runDemo, string preset)
        {

            SetMinimalInitialXml();

            if (runDemo)
                this.AppendSelectedWorkloadElement(Id.L9DemoU, preset);

            this.AppendSelectedWorkloadElement(Id.L9GT1U, preset);
            this.AppendSelectedWorkloadElement(Id.L9GT2U, preset);
            this.AppendSelectedWorkloadElement(Id.L9PTU, preset);

        }

        /// <summary>
        /// Same pattern with the L10 ids, which have no profile variants.
        /// </summary>
        public void SetInitialXmlRunCloudGate(bool runDemo, string preset)
        {

            SetMinimalInitialXml();

            if (runDemo)
                this.AppendSelectedWorkloadElement(Id.L10Demo, preset);

            this.AppendSelectedWorkloadElement(Id.L10GT1, preset);
            this.AppendSelectedWorkloadElement(Id.L10GT2, preset);
            this.AppendSelectedWorkloadElement(Id.L10PT, preset);

        }

        /// <summary>
        /// Same pattern with the L11 performance ids, plus a fourth CT workload after the three
        /// others.
        /// </summary>
        public void SetInitialXmlRunFireStrikePerformance(bool runDemo, string preset)
        {

            SetMinimalInitialXml();

            if (runDemo)
                this.AppendSelectedWorkloadElement(Id.L11DemoP, preset);

            this.AppendSelectedWorkloadElement(Id.L11GT1P, preset);
            this.AppendSelectedWorkloadElement(Id.L11GT2P, preset);
            this.AppendSelectedWorkloadElement(Id.L11PTP, preset);
            this.AppendSelectedWorkloadElement(Id.L11CTP, preset);

        }

        /// <summary>
        /// Same pattern with the L11 extreme ids, including the CT workload.
        /// </summary>
        public void SetInitialXmlRunFireStrikeExtreme(bool runDemo, string preset)
        {

            SetMinimalInitialXml();

            if (runDemo)
                this.AppendSelectedWorkloadElement(Id.L11DemoX, preset);

            this.AppendSelectedWorkloadElement(Id.L11GT1X, preset);
            this.AppendSelectedWorkloadElement(Id.L11GT2X, preset);
            this.AppendSelectedWorkloadElement(Id.L11PTX, preset);
            this.AppendSelectedWorkloadElement(Id.L11CTX, preset);

        }

        /// <summary>
        /// Loads the build-specific definition xml.
        /// </summary>
        /// <param name="path">Full path to the definition xml file.</param>
        public void LoadInitialXmlFile(string path)
        {
            // A fresh document is created, so nothing from an earlier seeding call survives a
            // load.
            xml = new XmlDocument();
            // Without a resolver the parser does not fetch external resources, such as DTDs,
            // referenced by the file.
            xml.XmlResolver = null;

            // FileMode.Open throws when the file does not exist; the using block closes the stream
            // even if Load throws on malformed XML.
            using (FileStream inputFile = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                xml.Load(inputFile);
            }
        }

        /// <summary>
        /// Creates an initial default xml for the graphics test
        /// </summary>
        public XmlDocument SetMinimalInitialXml()
        {
            // Gives a benchmark root with empty settings and application_info; selected_workloads
            // is not present and is created on first append by getSelectedWorkloadsElement.
            xml = new XmlDocument();

            xml.LoadXml(@"<benchmark>
              <settings>
              </settings>
              <application_info>
               </application_info>
            </benchmark>
        ");
            // The declaration is inserted before the root because LoadXml of this string produced
            // none.
            xml.InsertBefore(xml.CreateXmlDeclaration("1.0", "utf-8", null), xml.DocumentElement);

            // Returns the builder's own working document, not a copy, so a caller's edits to it
            // change what Build later produces.
            return xml;
        }
        #endregion


        /// <summary>
        /// Order matters: application info first, then the result id copied from it into settings,
        /// then the clone. The clone alone receives the sets, so the builder's document keeps
        /// selected_workloads without expanded sets.
        /// </summary>
        public XmlDocument Build(GraphicsDeviceCaps caps, string clientType)
        {
            // Mutates the working document, so application info written here stays in the builder
            // after Build returns.
            AddApplicationInfo(caps,clientType);
            // Reads the result id back from application_info so that settings and application info
            // carry the same value.
            SetSetting(Id.ResultId, GetApplicationInfo(Id.ResultId));

            var resultXml = (xml.Clone() as XmlDocument);
            // Throws if the clone lacks benchmark, application_info or selected_workloads, or if
            // any selected workload is unknown or lacks name or preset.
            BuildSetDefinitions(resultXml);

            return resultXml;
        }


		/// <summary>
		/// Looks up an info child of application_info by name through XmlUtil.GetNameValueNode,
		/// creating application_info first if it is missing.
		/// </summary>
		private string GetApplicationInfo(string name)
		{
            return XmlUtil.GetNameValueNode(getGlobalApplicationInfoElement(), "info", name);
		}

		/// <summary>
		/// Points logging at a fixed two-level folder under the user's Personal folder and turns on
		/// the debug log setting.
		/// </summary>
		public void SetEnableLogging()
		{
			// Get the logging folder
			string logBaseDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string logPath = Path.Combine(logBaseDirectory, "3DMark", "Logs");
			// The existence check only skips the create call; Directory.CreateDirectory would also
			// succeed on an existing folder.
			if (!Directory.Exists(logPath))
			{
				Directory.CreateDirectory(logPath);
			}

			// The full path is stored as a plain string setting, so it carries whatever separator
			// Path.Combine used.
			SetSetting("base_log_path", logPath);
			SetSetting(Id.EnableDebugLog, "1");
		}

		/// <summary>
		/// Required settings are written in both cases; custom settings are added only when the
		/// settings object is not marked as default.
		/// </summary>
		public void SetDefaultOrCustomSettings(Settings uiCoreSettings)
		{
			if (uiCoreSettings.IsDefaultSettings)
			{
                SetRequiredSettings(uiCoreSettings);
			}
			else
			{
                SetRequiredSettings(uiCoreSettings);
                SetCustomSettings(uiCoreSettings);
			}
		}

        /// <summary>
        /// Writes the adapter, GPU count, system info, audio, scaling and edition values that every
        /// run needs, whichever branch SetDefaultOrCustomSettings takes.
        /// </summary>
        private void SetRequiredSettings(Settings settings)
        {
			SetSetting(Id.DxgiAdapterLuid, settings.DxgiAdapterLuid);

			SetSetting(Id.GpuCount, settings.GpuCount);

			SetSetting("enable_systeminfo_collect", settings.EnableSystemInfoCollect);
            SetSetting("enable_systeminfo_monitor", settings.EnableSystemInfoMonitor);

            SetSetting(Id.EnableAudio, settings.EnableDemoAudio);
            SetSetting(Id.ScalingMode, settings.ScalingMode);
            SetSetting(Id.Edition, settings.Edition);

        }

		/// <summary>
		/// Writes the full set of user-adjustable rendering, output and debug options into global
		/// settings. It then derives the timing settings from RenderMode.
		/// </summary>
		private void SetCustomSettings(Settings settings)
		{

            // The feature level enum is converted to its text form before storing.
            SetSetting(Id.DirectXFeatureLevel, settings.DirectXFeatureLevel.TextValue());

			// These use the ISetting overload, so the setting name comes from the resolution
			// objects themselves rather than from an Id constant.
			SetSetting(settings.Resolution.Width);
			SetSetting(settings.Resolution.Height);

			// Swap chain dimensions are stored as integers under explicit Id names, unlike the
			// resolution above.
			SetSetting(Id.SwapChainWidth, settings.SwapChainResolution.Width.ValueAsInteger());
			SetSetting(Id.SwapChainHeight, settings.SwapChainResolution.Height.ValueAsInteger());

			SetSetting(Id.AntiAliasingMode, settings.AntiAliasingMode);
			SetSetting(Id.MsaaSampleCount, settings.MsaaSampleCount);

			SetSetting(Id.TextureFilteringMode, settings.TextureFilteringMode);
			SetSetting(Id.MaxAFAnisotropy, settings.MaxAFAnisotropy);

			SetSetting(Id.TextureQuality, settings.TextureQuality);

			SetSetting(Id.GlobalTessellationFactor, settings.GlobalTessellationFactor);
			SetSetting(Id.MaxTessellationFactor, settings.MaxTessellationFactor);

			SetSetting(Id.MaxShadowMapSize, settings.MaxShadowMapSize);
			
			SetSetting(Id.SurfaceShadowSampleCount, settings.SurfaceShadowSampleCount);

			SetSetting(Id.VolumetricSampleCount, settings.VolumetricSampleCount);
			SetSetting(Id.ParticleIlluminationQuality, settings.ParticleIlluminationQuality);

			SetSetting(Id.AmbientOcclusionDirectionCount, settings.AmbientOcclusionDirectionCount);
			SetSetting(Id.AmbientOcclusionStepCount, settings.AmbientOcclusionStepCount);

			SetSetting(Id.DepthOfFieldQuality, settings.DofQuality);
			SetSetting(Id.BloomQuality, settings.BloomQuality);

			SetSetting(Id.EnableFrameOutput, settings.EnableFrameOutput);
			SetSetting(Id.FrameOutputFileName, settings.FrameOutputFileName);
			SetSetting(Id.FrameOutputSequenceBegin, settings.FrameOutputSequenceBegin);
			SetSetting(Id.FrameOutputSequenceEnd, settings.FrameOutputSequenceEnd);
			SetSetting(Id.UseRefrast, settings.UseRefrast);

			SetSetting(Id.Loop, settings.SingleComponentTestTimelineLoop);

			SetSetting(Id.EnableWindowMode, settings.EnableWindowMode);
		
			SetSetting(Id.DebugD3D, settings.DebugD3D);
			SetSetting(Id.UseOnlyImmediateContext, settings.UseOnlyImmediateContext);
			SetSetting(Id.EnableDebugLog, settings.EnableDebugLog);
			SetSetting(Id.DisableCPUPhysics, settings.DisableCPUPhysics);

			SetSetting(Id.EnableFPSGraph, settings.EnableFPSGraph);
			SetSetting(Id.EnablePreDepth, settings.EnablePreDepth);
			SetSetting(Id.DisablePCF, settings.DisablePCF);

			SetSetting(Id.EnableVerticalSync, settings.EnableVerticalSync);
			SetSetting(Id.EnableTripleBuffering, settings.EnableTripleBuffering);

			SetSetting(Id.EnableWireframe, settings.EnableWireframe);

			SetSetting(Id.DontRenderLoadingScreen, settings.DontRenderLoadingScreen);
	
			// This value is written again with zero in both non-zero RenderMode branches below;
			// only RenderMode 0 leaves it as FixedFps.
			SetSetting(Id.FrameOutputFixedFps, settings.FixedFps);
            // Integrated
			if (settings.RenderMode == 0)
			{
				// In this branch Id.RenderMode is not written at all; only the fixed timestep is
				// set, to 0.
				SetSetting(Id.FixedTimestep, 0);
			}
			// Custom
			else if (settings.RenderMode == Id.FL9_UNLIMITED_DEFAULT_RENDERMODE)
			{
				// Fixed
				SetSetting(Id.RenderMode, 1);
				// The user's FixedFps moves from the frame-output setting to the fixed timestep.
				SetSetting(Id.FixedTimestep, settings.FixedFps);
				SetSetting(Id.FrameOutputFixedFps, 0);
			}
			else
			{
			    // Lookup table for the remaining RenderMode values, indexed from 1. RenderMode 1
			    // gives 5 and RenderMode 11 gives 240.
			    float[] fpsvalues = new float[] { 5, 10, 15, 20, 30, 45, 60, 90, 120, 180, 240};

				// Fixed
				SetSetting(Id.RenderMode, 1);
				// Example: RenderMode 3 selects fpsvalues[2], which is 15. Values below 1 or above
				// 11, other than those caught above, throw IndexOutOfRangeException.
				SetSetting(Id.FixedTimestep, fpsvalues[settings.RenderMode - 1]);
				SetSetting(Id.FrameOutputFixedFps, 0.0f);
			}

			// Written after the timing branches, so it is set whichever RenderMode path ran.
			SetSetting(Id.ColorSaturation, settings.ColorSaturation);
		}

		/// <summary>
		/// Requires a benchmark root; if the document has none, the cast yields null and the next
		/// line throws. A missing settings element is created and appended under the root.
		/// </summary>
		private XmlElement getGlobalSettingsElement()
		{
			XmlElement benchmarkElement = xml.SelectSingleNode("/benchmark") as XmlElement;
			XmlElement settingsElement = benchmarkElement.SelectSingleNode("settings") as XmlElement;
			if (settingsElement == null)
			{
                settingsElement = benchmarkElement.OwnerDocument.CreateElement("settings");
                benchmarkElement.AppendChild(settingsElement);
			}
			return settingsElement;
		}

		/// <summary>
		/// Same lookup-or-create pattern as getGlobalSettingsElement, for application_info.
		/// </summary>
		private XmlElement getGlobalApplicationInfoElement()
		{
			XmlElement benchmarkElement = xml.SelectSingleNode("/benchmark") as XmlElement;
			XmlElement infoElement = benchmarkElement.SelectSingleNode("application_info") as XmlElement;
			if (infoElement == null)
			{
                infoElement = benchmarkElement.OwnerDocument.CreateElement("application_info");
                benchmarkElement.AppendChild(infoElement);
			}
			return infoElement;
		}

		#region workload methods


		/// <summary>
		/// Appends to the current selection without clearing it, so it is meant to follow a seeding
		/// call. Every entry keeps the given preset string even when the id chosen does not match
		/// it.
		/// </summary>
		public void AppendCustomWorkloadSelection(TestSelection selection, string preset)
		{
			if (selection.L9Demo)
			{
				// For L9, the preset string picks the id variant: fl9_extreme picks X,
				// fl9_unlimited picks U, and any other value, including default or an L11 preset,
				// falls to P.
				if (preset == "fl9_extreme")
				{
					this.AppendSelectedWorkloadElement(Id.L9DemoX, preset);
				}
				else if (preset == "fl9_unlimited")
				{
					this.AppendSelectedWorkloadElement(Id.L9DemoU, preset);
				}
				else
				{
					this.AppendSelectedWorkloadElement(Id.L9DemoP, preset);
				}
			}

			if (selection.L9GT1)
			{
				if (preset == "fl9_extreme")
				{
					this.AppendSelectedWorkloadElement(Id.L9GT1X, preset);
				}
				else if (preset == "fl9_unlimited")
				{
					this.AppendSelectedWorkloadElement(Id.L9GT1U, preset);
				}
				else
				{
					this.AppendSelectedWorkloadElement(Id.L9GT1P, preset);
				}
			}

			if (selection.L9GT2)
			{
				if (preset == "fl9_extreme")
				{
					this.AppendSelectedWorkloadElement(Id.L9GT2X, preset);
				}
				else if (preset == "fl9_unlimited")
				{
					this.AppendSelectedWorkloadElement(Id.L9GT2U, preset);
				}
				else
				{
					this.AppendSelectedWorkloadElement(Id.L9GT2P, preset);
				}
			}

			if (selection.L9PT)
			{
				if (preset == "fl9_extreme")
				{
					this.AppendSelectedWorkloadElement(Id.L9PTX, preset);
				}
				else if (preset == "fl9_unlimited")
				{
					this.AppendSelectedWorkloadElement(Id.L9PTU, preset);
				}
				else
				{
					this.AppendSelectedWorkloadElement(Id.L9PTP, preset);
				}
			}

            // L10 has a single variant, so the preset only travels as the attribute value.
            if (selection.L10Demo)
			{
                this.AppendSelectedWorkloadElement(Id.L10Demo, preset);
            }
            if (selection.L10GT1)
            {
                this.AppendSelectedWorkloadElement(Id.L10GT1, preset);
            }

            if (selection.L10GT2)
            {
                this.AppendSelectedWorkloadElement(Id.L10GT2, preset);
            }

            if (selection.L10PT)
            {
                this.AppendSelectedWorkloadElement(Id.L10PT, preset);
            }

			// L11 has two variants: only fl11_extreme picks X. Example: with preset fl9_extreme
			// and L11Demo selected, L11DemoP is appended carrying preset fl9_extreme.
			if (selection.L11Demo)
			{
				this.AppendSelectedWorkloadElement(preset == "fl11_extreme" ? Id.L11DemoX : Id.L11DemoP, preset);
			}

			if (selection.L11GT1)
			{
				this.AppendSelectedWorkloadElement(preset == "fl11_extreme" ? Id.L11GT1X : Id.L11GT1P, preset);
			}

			if (selection.L11GT2)
			{
				this.AppendSelectedWorkloadElement(preset == "fl11_extreme" ? Id.L11GT2X : Id.L11GT2P, preset);
			}

			if (selection.L11PT)
			{
				this.AppendSelectedWorkloadElement(preset == "fl11_extreme" ? Id.L11PTX : Id.L11PTP, preset);
			}

			if (selection.L11CT)
			{
				this.AppendSelectedWorkloadElement(preset == "fl11_extreme" ? Id.L11CTX : Id.L11CTP, preset);
			}

            // The interactive entry goes through the one-argument overload and so always gets
            // preset custom, ignoring the preset parameter.
            if (selection.interactive)
            {
                this.AppendSelectedWorkloadElement(Id.Interactive);
            }
		}

		/// <summary>
		/// Is testset selected to be executed (sets are L9, L9X, L9U, L10, L11, L11X, L9PT, L9PTX, L9PTU, L9GT1, L9GT1X, L9GT1U, L9GT2, L9GT2X, L9GT2U, L9Demo, L9DemoX, L9DemoU, L10Gt1, L10Gt2, L10Demo, L11GT1-L11X, L11PT-L11X, L11CT-L11X, L11Demo-L11X, interactive)
		/// </summary>
		/// <param name="id">Test id (sets are L9, L9X, L9U, L10, L11, L11X, L9PT, L9PTX, L9PTU, L9GT1, L9GT1X, L9GT1U, L9GT2, L9GT2X, L9GT2U, L9Demo, L9DemoX, L9DemoU, L10Gt1, L10Gt2, L10Demo, L11GT1-L11X, L11PT-L11X, L11CT-L11X, L11Demo-L11X, interactive)</param>
        /// <param name="profile">"p","x" or "u"</param>
		/// <returns>True if selected</returns>
		public bool IsTestSetSelected(string id, string profile)
		{
			// Unlike getSelectedWorkloadsElement, nothing is created here. A document lacking
			// application_info or selected_workloads makes a later dereference throw
			// NullReferenceException.
			XmlElement benchmarkElement = xml.SelectSingleNode("/benchmark") as XmlElement;

			XmlElement infoElement = benchmarkElement.SelectSingleNode("application_info") as XmlElement;

			XmlElement workloadsElement = infoElement.SelectSingleNode("selected_workloads") as XmlElement;

            // A selected_workload without a name attribute makes the Value access throw.
            foreach (XmlNode node in workloadsElement.SelectNodes("selected_workload"))
            {
                string name = node.Attributes["name"].Value;

                // && binds tighter than ||, so a name containing id matches when profile is
                // Id.Performance and id is not Id.FireStrike, or otherwise when the name ends with
                // profile. Contains is a substring test, so an id also matches longer names that
                // include it.
                if (name.Contains(id) && (id != Id.FireStrike && profile == Id.Performance || name.EndsWith(profile)))
                    return true;
            }

			return false;
		}

        /// <summary>
        /// Creates application_info and selected_workloads when missing, so appending works on the
        /// bare skeleton from SetMinimalInitialXml. It still requires a benchmark root.
        /// </summary>
        private XmlElement getSelectedWorkloadsElement()
		{
			XmlElement benchmarkElement = xml.SelectSingleNode("/benchmark") as XmlElement;

			XmlElement infoElement = benchmarkElement.SelectSingleNode("application_info") as XmlElement;
			if (infoElement == null)
			{
				infoElement = benchmarkElement.OwnerDocument.CreateElement("application_info");
				benchmarkElement.AppendChild(infoElement);
			}

			XmlElement workloadsElement = infoElement.SelectSingleNode("selected_workloads") as XmlElement;
			if (workloadsElement == null)
			{
				workloadsElement = benchmarkElement.OwnerDocument.CreateElement("selected_workloads");
				infoElement.AppendChild(workloadsElement);
			}

			return workloadsElement;
		}

		/// <summary>
		/// Always adds a new element; selecting the same workload twice produces two entries and
		/// later two sets.
		/// </summary>
		private void AppendSelectedWorkloadElement(string workloadId, string preset)
		{
			XmlElement workloadsElement = getSelectedWorkloadsElement();
			XmlElement workloadElement = XmlUtil.AppendChild(workloadsElement, "selected_workload");
			workloadElement.SetAttribute("name", workloadId);
			workloadElement.SetAttribute("preset", preset);
		}

        /// <summary>
        /// Shorthand that stores preset custom, which AppendTest later turns into the workload's
        /// default preset plus the _custom suffix.
        /// </summary>
        private void AppendSelectedWorkloadElement(string workloadId)
        {
            AppendSelectedWorkloadElement(workloadId, "custom");
        }

		/// <summary>
		/// Appends sets to the xml that should be executed.
		/// </summary>
		/// <param name="xml">The XML to append the sets to</param>
		/// <example>
		/// XML should look like (except the Setting element which is not included).
		/// <code>
		/// <benchmark>
		///	  <settings>...</settings>
		///	  <visible_workloads>
		///     <set>
		///       <name>IceStormDemo</name>
		///       <workloads>
		///         <workload>
		///           <name>IceStormDemoX</name>
		///         </workload>
		///       </workloads>
		///     </set>
		///     <set>
		///       <name>IceStormGt1</name>
		///       <workloads>
		///         <workload>
		///           <name>IceStormGt1X</name>
		///         </workload>
		///       </workloads>
		///     </set>
		///   </visible_workloads>
		/// </benchmark>
		/// </code>
		/// </example>
		private void BuildSetDefinitions(XmlDocument xml)
		{
			// Validates the three required elements in order and throws with a message naming the
			// first one missing.
			XmlElement benchmarkElement = xml.SelectSingleNode("/benchmark") as XmlElement;
			if (benchmarkElement == null)
			{
				throw new Exception("benchmark element not found from definition xml");
			}

			XmlElement infoElement = benchmarkElement.SelectSingleNode("application_info") as XmlElement;
			if (infoElement == null)
			{
				throw new Exception("application_info element inside benchmark element not found from definition xml");
			}

			XmlElement workloadsElement = infoElement.SelectSingleNode("selected_workloads") as XmlElement;
			if (workloadsElement == null)
			{
				throw new Exception("workloads element inside application_info element not found from definition xml");
			}



            // Remove previously defined sets
            var oldSetsNodes = xml.SelectNodes("//sets");
            // Removes every sets element anywhere in the document, for example one carried in a
            // loaded definition file, so only the sets built here remain.
            foreach (XmlNode node in oldSetsNodes)
            {
                node.ParentNode.RemoveChild(node);
            }

			// The new sets element is appended as the last child of benchmark.
			XmlElement setsElement = xml.CreateElement("sets");
			benchmarkElement.AppendChild(setsElement);

            // One set is produced per selected_workload, in document order.
            foreach (XmlNode workload in workloadsElement.SelectNodes("selected_workload"))
			{
                // Preset is checked before name, so an element missing both reports the preset
                // error.
                XmlNode preset = workload.Attributes["preset"];
                if (preset == null)
                    throw new Exception("Workload element must have attribute preset with value eg. default, custom, fl9, fl10, fl11_performance, fl11_extreme, fl9_custom, fl10_custom, fl11_performance_custom or fl11_extreme_custom .");

			    string usePreset = preset.Value;

				XmlNode nameAttribute = workload.Attributes["name"];
				if (nameAttribute == null)
				{
                    throw new Exception("Workload element must have name attribute");
				}

				string name = nameAttribute.Value;

                // Each known name maps to a fixed executable, config path, default preset and
                // window message id; demos use the demo executable and the rest the workload
                // executable.
                if (name == Id.L9DemoP)
                {
                    AppendTest(setsElement, name, "3DMarkICFDemo.exe", "configs/l9_demo.xml", Id.PresetL9Performance, usePreset, 12);
                }
                else if (name == Id.L9DemoX)
                {
                    AppendTest(setsElement, name, "3DMarkICFDemo.exe", "configs/l9_demo.xml", Id.PresetL9Extreme, usePreset, 20);
                }
                else if (name == Id.L9DemoU)
                {
                    AppendTest(setsElement, name, "3DMarkICFDemo.exe", "configs/l9_demo.xml", Id.PresetL9Unlimited, usePreset, 24);
                }
                else if (name == Id.L10Demo)
                {
                    AppendTest(setsElement, name, "3DMarkICFDemo.exe", "configs/l10_demo.xml", Id.PresetL10, usePreset, 13);
                }
                else if (name == Id.L11DemoP)
                {
                    AppendTest(setsElement, name, "3DMarkICFDemo.exe", "configs/l11_demo.xml", Id.PresetL11Performance, usePreset, 14);
                }
                else if (name == Id.L11DemoX)
                {
                    AppendTest(setsElement, name, "3DMarkICFDemo.exe", "configs/l11_demo.xml", Id.PresetL11Extreme, usePreset, 15);
                }
				else if (name == Id.L9GT1P)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_gt1.xml", Id.PresetL9Performance, usePreset, 0);
				}
				else if (name == Id.L9GT2P)
				{

                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_gt2.xml", Id.PresetL9Performance, usePreset, 1);
				}
				else if (name == Id.L9PTP)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_pt.xml", Id.PresetL9Performance, usePreset, 2);
				}
				else if (name == Id.L9GT1X)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_gt1.xml", Id.PresetL9Extreme, usePreset, 21);
				}
				else if (name == Id.L9GT2X)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_gt2.xml", Id.PresetL9Extreme, usePreset, 22);
				}
				else if (name == Id.L9PTX)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_pt.xml", Id.PresetL9Extreme, usePreset, 23);
				}
				else if (name == Id.L9PTU)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_pt.xml", Id.PresetL9Unlimited, usePreset, 25);
				}
				else if (name == Id.L9GT1U)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_gt1.xml", Id.PresetL9Unlimited, usePreset, 26);
				}
				else if (name == Id.L9GT2U)
				{
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l9_gt2.xml", Id.PresetL9Unlimited, usePreset, 27);
				}
                else if (name == Id.L10GT1)
                {
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l10_gt1.xml", Id.PresetL10, usePreset, 3);
                }
                else if (name == Id.L10GT2)
                {
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l10_gt2.xml", Id.PresetL10, usePreset, 4);
                }
                else if (name == Id.L10PT)
                {
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l10_pt.xml", Id.PresetL10, usePreset, 5);
                }
				else if (name == Id.L11GT1P)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_gt1.xml", Id.PresetL11Performance, usePreset, 7);
				}
				else if (name == Id.L11GT2P)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_gt2.xml", Id.PresetL11Performance, usePreset, 8);
				}
				else if (name == Id.L11PTP)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_pt.xml", Id.PresetL11Performance, usePreset, 9);
				}
				else if (name == Id.L11CTP)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_ct.xml", Id.PresetL11Performance, usePreset, 10);
				}
				else if (name == Id.L11GT1X)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_gt1.xml", Id.PresetL11Extreme, usePreset, 16);
				}
				else if (name == Id.L11GT2X)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_gt2.xml", Id.PresetL11Extreme, usePreset, 17);
				}
				else if (name == Id.L11PTX)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_pt.xml", Id.PresetL11Extreme, usePreset, 18);
				}
				else if (name == Id.L11CTX)
				{
					AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/l11_ct.xml", Id.PresetL11Extreme, usePreset, 19);
				}
                else if (name == Id.L11Interactive)
                {
                    AppendTest(setsElement, name, "3DMarkICFWorkload.exe", "configs/interactive.xml", Id.PresetL11Performance, usePreset, 11);
                }
				else
				{
					// Any name not in the chain above, including an empty one, stops the whole
					// build with this exception.
					throw new Exception("Unknown value for 'name' attribute of workload element in definition xml: " + name);
				}
			}
		}

        // Hard coded workload properties
        private void AppendTest(XmlElement sets, string name, string binary, string config, string defaultPreset, string requestedPreset, int windowMessageId)
        {

            // Turns the requested preset into the one stored. Default takes the workload's default
            // preset, and custom appends _custom to it, so a default of fl10 becomes fl10_custom.
            // Any other value is stored unchanged.
            string preset;
            if (requestedPreset == "default")
                preset = defaultPreset;
            else if (requestedPreset == "custom")
                preset = defaultPreset + "_custom";
            else
                preset = requestedPreset;

            // Elements are created from the document that owns sets, so they can be appended to
            // it; this is the clone passed into BuildSetDefinitions.
            XmlDocument doc = sets.OwnerDocument;

            XmlElement xmlSet = doc.CreateElement("set");
            sets.AppendChild(xmlSet);
            
            XmlElement xmlSetName = doc.CreateElement("name");
            xmlSet.AppendChild(xmlSetName);
            // The same name is used for the set and for its only workload.
            xmlSetName.InnerXml = name;
            
            XmlElement xmlWorkloads = doc.CreateElement("workloads");
            xmlSet.AppendChild(xmlWorkloads);
            
            XmlElement xmlWorkload = doc.CreateElement("workload");
            xmlWorkloads.AppendChild(xmlWorkload);
            
            XmlElement xmlWorkloadName = doc.CreateElement("name");
            xmlWorkload.AppendChild(xmlWorkloadName);
            xmlWorkloadName.InnerXml = name;
            
            XmlElement xmlSettings = doc.CreateElement("settings");
            xmlWorkload.AppendChild(xmlSettings);
            
            // Preset, binary and config path are written under literal names; preset and name are
            // then written again under Id constants.
            XmlUtil.SetSetting(xmlSettings, "preset", preset);
            XmlUtil.SetSetting(xmlSettings, "binary", binary);
            XmlUtil.SetSetting(xmlSettings, "config_path", config);
            
            XmlUtil.SetSetting(xmlSettings, Id.Preset, preset);
            XmlUtil.SetSetting(xmlSettings, Id.SetName, name);
            XmlUtil.SetSetting(xmlSettings, Id.WorkloadName, name);
            // The message id is formatted with the invariant culture, the same way as the adapter
            // numbers.
            XmlUtil.SetSetting(xmlSettings, Id.WindowMessageId, windowMessageId.ToString(NumberFormatInfo.InvariantInfo));
        }


		#endregion

		/// <summary>
		/// Reads the working document, not a built clone, and returns false when the setting is
		/// absent.
		/// </summary>
		public bool IsFrameOutputEnabled
		{
			get 
			{
				bool value = false;
				// The XPath matches a setting element anywhere in the document whose name child
				// equals the id and takes its value child; only the first match is used.
				XmlElement element = xml.SelectSingleNode("//setting[name=\"" + Id.EnableFrameOutput + "\"]/value") as XmlElement;
				if (element != null)
				{
					// bool.TryParse accepts only true or false text, ignoring case, so a stored
					// value such as 1 leaves the result false.
					bool.TryParse(element.InnerXml, out value);
				}

				return value;
			}
		}

		#region setting

		/// <summary>
		/// Each overload looks up or creates the global settings element and hands the typed value
		/// to the matching XmlUtil.SetSetting overload.
		/// </summary>
		public void SetSetting(string name, float value)
		{
			XmlElement settingsElement = getGlobalSettingsElement();
			XmlUtil.SetSetting(settingsElement, name, value);
		}

        public void SetSetting(string name, double value)
        {
            XmlElement settingsElement = getGlobalSettingsElement();
            XmlUtil.SetSetting(settingsElement, name, value);
        }

		public void SetSetting(string name, int value)
		{
			XmlElement settingsElement = getGlobalSettingsElement();
			XmlUtil.SetSetting(settingsElement, name, value);
		}

		/// <summary>
		/// The ISetting overload lets XmlUtil take the name and value from the setting object
		/// itself.
		/// </summary>
		public void SetSetting(ISetting setting)
		{
			XmlElement settingsElement = getGlobalSettingsElement();
			XmlUtil.SetSetting(settingsElement, setting);
		}

		public void SetSetting(string name, bool booleanSetting)
		{
			XmlElement settingsElement = getGlobalSettingsElement();
			XmlUtil.SetSetting(settingsElement, name, booleanSetting);
		}

		public void SetSetting(string name, string stringSetting)
		{
			XmlElement settingsElement = getGlobalSettingsElement();
			XmlUtil.SetSetting(settingsElement, name, stringSetting);
		}

	    /// <summary>
	    /// Long values are formatted with the invariant culture here and stored through the string
	    /// overload of XmlUtil.SetSetting.
	    /// </summary>
	    public void SetSetting(string name, long longSetting)
		{
			XmlElement settingsElement = getGlobalSettingsElement();
			XmlUtil.SetSetting(settingsElement, name, longSetting.ToString(NumberFormatInfo.InvariantInfo));
		}


		#endregion
	
	}
}
