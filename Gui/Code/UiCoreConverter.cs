/*
 * Translates the GUI's saved user settings into the core settings object that launches a benchmark
 * run. ConvertRequiredSettings fills the fields every run needs. ConvertCustomSettings builds on
 * that result, adds developer options, and then either copies one test's quality options (feature
 * level 9, 10 or 11), sets up frame output, or forces a preset. ConvertTestSelection builds the
 * set of tests to run, and the private overload passes that set to SetLoopSettings. The Evaluate
 * methods map the GUI's 1-based slider and combo indices to engine values, and most of them fall
 * back to a fixed value for indices outside their table.
 */
using System;
using System.Linq;
using UICore.Code;
using Gui.Code;

namespace Gui.Code
{
    /// <summary>
    /// Holds no state, so one instance can serve any number of conversions.
    /// </summary>
    sealed class UiCoreConverter
    {
        /// <summary>
        /// Builds the baseline settings and marks them as defaults; ConvertCustomSettings starts
        /// from this result and clears that mark.
        /// </summary>
        public UICore.Code.Settings ConvertRequiredSettings(Gui.Properties.Settings settings)
        {
            Settings ret = new UICore.Code.Settings();

            ret.Edition = UICore.Code.FeatureManager.getInstance().GetEditionNameLowerCase();
            ret.EnableSystemInfoCollect = settings.Help_ScanSystemInfo;
            ret.EnableSystemInfoMonitor = settings.Help_MonitorSystemInfo;
            ret.DxgiAdapterLuid = Utils.SelectedGraphicsDeviceLuid();
			// Starts from the detected GPU count and replaces it only when the user has set a
			// positive override.
			ret.GpuCount = UICore.Code.SystemInfoHolder.SystemInfo.GetMultiGPUCount();
            if (settings.Help_GpuCount > 0)
            {
                ret.GpuCount = settings.Help_GpuCount;
            }

            // Index 0 leaves SwapChainResolution unset; index n selects entry n-1 of the selected
            // adapter's resolution list.
            if (settings.Help_SwapChainResolutionSelectedIndex > 0)
            {
                int index = settings.Help_SwapChainResolutionSelectedIndex - 1;

                if (index >= 0)
                {
                    UICore.Code.GraphicsDeviceCaps gdc = Utils.SelectedGraphicsDeviceCaps();

                    // The clamp plus the check below leave SwapChainResolution unset when the
                    // index is past the end. With 3 resolutions, selected index 5 gives 4, which
                    // is clamped to 3 and then skipped.
                    index = Math.Min(index, gdc.Resolutions.Count);
                    if (index < gdc.Resolutions.Count)
                    {
                        ret.SwapChainResolution = gdc.Resolutions[index];
                    }
                }
            }

            ret.EnableDemoAudio = settings.Help_EnableDemoAudio;
            // Values other than 0 and 1 leave ScalingMode unchanged.
            switch (settings.Help_ScalingMode)
            {
                case 0:
                    ret.ScalingMode = "centered";
                    break;
                case 1:
                    ret.ScalingMode = "stretched";
                    break;
            }

			ret.IsDefaultSettings = true;

            return ret;
        }

        /// <summary>
        /// Applies the required settings first, then settings that depend on the launch type. The
        /// preset branches are reached only when launchType is neither FL9, FL10, FL11 nor
        /// FrameOutput.
        /// </summary>
        public UICore.Code.Settings ConvertCustomSettings(
            Gui.Properties.Settings settings, 
            UICore.Code.LaunchType launchType,
			UICore.Code.PresetType presetType,
            MainWindow window,
			UICore.Code.TestSelection testSelection)
        {
            UICore.Code.Settings ret = ConvertRequiredSettings(settings);
			ret.IsDefaultSettings = false;

            ret.LaunchType = launchType;

            ret.DebugD3D = settings.Developer_DebugD3D;
            ret.UseOnlyImmediateContext = settings.Developer_UseOnlyImmediateDeviceContext;
            ret.EnableDebugLog = settings.Developer_EnableDebugLog;
            ret.DisableCPUPhysics = settings.Developer_DisableCPUPhysics;
            ret.EnableFPSGraph = settings.Developer_EnableFPSGraph;
            ret.EnablePreDepth = settings.Developer_EnablePreDepth;
            ret.DisablePCF = settings.Developer_DisablePCF;
            ret.DontRenderLoadingScreen = settings.Developer_DontRenderLoadingScreen;
            ret.RenderMode = settings.Developer_RenderMode;

            ret.DirectXFeatureLevel = EvaluateDXFeatureLevel(settings);
            // Reset to 0 here; the private overload may set it from the per-test fixed-FPS option,
            // and frame output may overwrite it again below.
            ret.FixedFps = 0;

            if (launchType == UICore.Code.LaunchType.FL9 ||
                launchType == UICore.Code.LaunchType.FL10 ||
                launchType == UICore.Code.LaunchType.FL11)
            {
                // Copies the quality, loop and display options of the test that matches the
                // feature level.
                ConvertCustomSettings(settings, ret, launchType, testSelection);
            }
            else if (launchType == UICore.Code.LaunchType.FrameOutput)
            {
				/*
				 * Evaluate proper launch type for frame output.
				 */
				if (settings.Professional_SelectedFrameOutputTimeline >= 0 && settings.Professional_SelectedFrameOutputTimeline <= 3)
				{
					launchType = UICore.Code.LaunchType.FL9;
				}
				else if (settings.Professional_SelectedFrameOutputTimeline >= 4 && settings.Professional_SelectedFrameOutputTimeline <= 7)
				{
					launchType = UICore.Code.LaunchType.FL10;
				}
				else if (settings.Professional_SelectedFrameOutputTimeline >= 8 && settings.Professional_SelectedFrameOutputTimeline <= 12)
				{
					launchType = UICore.Code.LaunchType.FL11;
				}

                ConvertCustomSettings(settings, ret, launchType, testSelection);
                ret.EnableFrameOutput = true;
                ret.FrameOutputFileName = window.GetOutputFile();

                // The invariant culture makes parsing ignore the user's regional settings, so
                // "29.97" always reads as 29.97 and never depends on a comma separator.
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
                System.Globalization.NumberFormatInfo format = culture.NumberFormat;
                System.Globalization.NumberStyles style_int = System.Globalization.NumberStyles.Integer;
                // The fixed-FPS style accepts surrounding white space and a decimal point but no
                // sign, thousands separator or exponent.
                System.Globalization.NumberStyles style_float = System.Globalization.NumberStyles.AllowLeadingWhite |
                    System.Globalization.NumberStyles.AllowTrailingWhite |
                    System.Globalization.NumberStyles.AllowDecimalPoint;



                if (window.GetSingleFrameMode())
                {
                    // Int32.Parse throws FormatException or OverflowException on text that is not
                    // a valid integer in range; this method does not catch either.
                    ret.FrameOutputSequenceBegin = Int32.Parse(window.GetFrameNumber(), style_int, format);
                    ret.FrameOutputSequenceEnd = ret.FrameOutputSequenceBegin;
                }
                else
                {
                    ret.FrameOutputSequenceBegin = Int32.Parse(window.GetFrameSequenceBegin(), style_int, format);
                    ret.FrameOutputSequenceEnd = Int32.Parse(window.GetFrameSequenceEnd(), style_int, format);
                    // Raises the end to the beginning when it is smaller. Begin 100 and end 50
                    // becomes a single frame, 100 to 100.
                    ret.FrameOutputSequenceEnd = Math.Max(ret.FrameOutputSequenceEnd, ret.FrameOutputSequenceBegin);
                }

                // When this option is off, any fixed FPS the per-test options set above is kept.
                if (settings.Professional_EnableFixedFps == true)
                {
                    ret.FixedFps = Double.Parse(window.GetFixedFps(), style_float, format);
                }

                ret.UseRefrast = settings.Professional_UseRefrast;
            }
			else if(presetType == UICore.Code.PresetType.FL9Performance)
			{
				ret.forcePreset(new Preset(Preset.Enum.FL9Performance));
			}
			else if(presetType == UICore.Code.PresetType.FL9Extreme)
			{
				ret.forcePreset(new Preset(Preset.Enum.FL9Extreme));
			}
			else if(presetType == UICore.Code.PresetType.FL9Unlimited)
			{
				ret.forcePreset(new Preset(Preset.Enum.FL9Unlimited));
			}
			else if(presetType == UICore.Code.PresetType.FL10)
			{
				ret.forcePreset(new Preset(Preset.Enum.FL10));
			}
			else if(presetType == UICore.Code.PresetType.FL11Performance)
			{
				ret.forcePreset(new Preset(Preset.Enum.FL11Performance));
			}
			else if(presetType == UICore.Code.PresetType.FL11Extreme)
			{
				ret.forcePreset(new Preset(Preset.Enum.FL11Extreme));
			}

            return ret;
        }

        /// <summary>
        /// Writes into coreSettings, which the caller has already filled. Launch types other than
        /// FL9, FL10 and FL11 change only the resolution.
        /// </summary>
        private void ConvertCustomSettings(
            Gui.Properties.Settings settings,
            UICore.Code.Settings coreSettings,
            UICore.Code.LaunchType launchType,
			UICore.Code.TestSelection testSelection)
        {
            coreSettings.Resolution = MakeResolution(settings, launchType);

            if (launchType == UICore.Code.LaunchType.FL9)
            {
                // Feature level 9 uses fixed quality inputs rather than user options. Traced
                // through the tables: tessellation 0.60, max tessellation 16, 1 shadow sample,
                // volumetric 0.75, 4 occlusion directions with 3 steps, depth of field 0, bloom 0,
                // saturation 1.0.
                coreSettings.AntiAliasingMode = "msaa";

                coreSettings.GlobalTessellationFactor = EvaluateGlobalTessellationFactor(1);
                coreSettings.MaxTessellationFactor = EvaluateMaxTessellationFactor(16);
                coreSettings.SurfaceShadowSampleCount = EvaluateSurfaceShadowSampleCount(1);
                coreSettings.VolumetricSampleCount = EvaluateVolumetricSampleCount(1);
                coreSettings.ParticleIlluminationQuality = 0;
                coreSettings.AmbientOcclusionDirectionCount = EvaluateAmbientOcclusionDirectionCount(1);
                coreSettings.AmbientOcclusionStepCount = EvaluateAmbientOcclusionStepCount(1);
                coreSettings.DofQuality = EvaluateDepthOfFieldQuality(1);
                coreSettings.BloomQuality = EvaluateBloomQuality(1);
                coreSettings.ColorSaturation = EvaluateColorSaturation(10);

                coreSettings.MsaaSampleCount = EvaluateMsaaSampleCount(settings.IceStorm_MsaaSampleCount);

                // Indices other than 0, 1 and 2 leave TextureFilteringMode unchanged; the same
                // holds for the anti-aliasing switches below.
                switch (settings.IceStorm_TextureFilteringMode)
                {
                    case 0: coreSettings.TextureFilteringMode = "bilinear"; break;
                    case 1: coreSettings.TextureFilteringMode = "trilinear"; break;
                    case 2: coreSettings.TextureFilteringMode = "anisotropic"; break;
                }
                coreSettings.MaxAFAnisotropy = EvaluateMaxAFAnisotropy(settings.IceStorm_MaxAFAnisotropy);

                coreSettings.MaxShadowMapSize = EvaluateMaxShadowMapSize(settings.IceStorm_MaxShadowMapSize);

                SetLoopSettings(coreSettings, testSelection, settings.IceStorm_Loop);

                coreSettings.EnableWindowMode = settings.IceStorm_EnableWindowMode;
                coreSettings.EnableVerticalSync = settings.IceStorm_EnableVerticalSync;
                coreSettings.EnableTripleBuffering = settings.IceStorm_EnableTripleBuffering;
                coreSettings.EnableWireframe = settings.IceStorm_EnableWireframe;

                if (settings.IceStorm_EnableFixedFps == true)
                {
                    coreSettings.FixedFps = settings.IceStorm_FixedFps;
                }

            }
            else if (launchType == UICore.Code.LaunchType.FL10)
            {
                // Feature level 10 takes most quality values from its own options but keeps the
                // fixed tessellation inputs and particle illumination 0.
                switch (settings.Slingshot_AntiAliasingMode)
                {
                    case 0: coreSettings.AntiAliasingMode = "msaa"; break;
                    case 1: coreSettings.AntiAliasingMode = "fxaa"; break;
                    case 2: coreSettings.AntiAliasingMode = "sraa"; break;
                }

                coreSettings.GlobalTessellationFactor = EvaluateGlobalTessellationFactor(1);
                coreSettings.MaxTessellationFactor = EvaluateMaxTessellationFactor(16);
                coreSettings.SurfaceShadowSampleCount = EvaluateSurfaceShadowSampleCount(settings.Slingshot_SurfaceShadowSampleCount);
                coreSettings.VolumetricSampleCount = EvaluateVolumetricSampleCount(settings.Slingshot_VolumetricIlluminationQuality);
                coreSettings.ParticleIlluminationQuality = 0;
                coreSettings.AmbientOcclusionDirectionCount = EvaluateAmbientOcclusionDirectionCount(settings.Slingshot_AmbientOcclusionQuality);
                coreSettings.AmbientOcclusionStepCount = EvaluateAmbientOcclusionStepCount(settings.Slingshot_AmbientOcclusionQuality);
                coreSettings.DofQuality = EvaluateDepthOfFieldQuality(settings.Slingshot_DofQuality);
                coreSettings.BloomQuality = EvaluateBloomQuality(settings.Slingshot_BloomQuality);
                coreSettings.ColorSaturation = EvaluateColorSaturation(settings.Slingshot_ColorSaturation);

                coreSettings.MsaaSampleCount = EvaluateMsaaSampleCount(settings.Slingshot_MsaaSampleCount);

                switch (settings.Slingshot_TextureFilteringMode)
                {
                    case 0: coreSettings.TextureFilteringMode = "bilinear"; break;
                    case 1: coreSettings.TextureFilteringMode = "trilinear"; break;
                    case 2: coreSettings.TextureFilteringMode = "anisotropic"; break;
                }
                coreSettings.MaxAFAnisotropy = EvaluateMaxAFAnisotropy(settings.Slingshot_MaxAFAnisotropy);

                coreSettings.MaxShadowMapSize = EvaluateMaxShadowMapSize(settings.Slingshot_MaxShadowMapSize);

                SetLoopSettings(coreSettings, testSelection, settings.Slingshot_Loop);

                coreSettings.EnableWindowMode = settings.Slingshot_EnableWindowMode;
                coreSettings.EnableVerticalSync = settings.Slingshot_EnableVerticalSync;
                coreSettings.EnableTripleBuffering = settings.Slingshot_EnableTripleBuffering;
                coreSettings.EnableWireframe = settings.Slingshot_EnableWireframe;

                if (settings.Slingshot_EnableFixedFps == true)
                {
                    coreSettings.FixedFps = settings.Slingshot_FixedFps;
                }

            }
            else if (launchType == UICore.Code.LaunchType.FL11)
            {
                // Feature level 11 reads every quality value from its own options.
                switch (settings.Duel_AntiAliasingMode)
                {
                    case 0: coreSettings.AntiAliasingMode = "msaa"; break;
                    case 1: coreSettings.AntiAliasingMode = "fxaa"; break;
                    case 2: coreSettings.AntiAliasingMode = "sraa"; break;
                }

                coreSettings.GlobalTessellationFactor = EvaluateGlobalTessellationFactor(settings.Duel_GlobalTessellationFactor);
                // Throws when the stored factor is outside 1–64. The exception passes out through
                // the public ConvertCustomSettings.
                coreSettings.MaxTessellationFactor = EvaluateMaxTessellationFactor(settings.Duel_MaxTessellationFactor);
                coreSettings.SurfaceShadowSampleCount = EvaluateSurfaceShadowSampleCount(settings.Duel_SurfaceShadowSampleCount);
                coreSettings.VolumetricSampleCount = EvaluateVolumetricSampleCount(settings.Duel_VolumetricIlluminationQuality);
                coreSettings.ParticleIlluminationQuality = EvaluateParticleIlluminationQuality(settings.Duel_ParticleIlluminationQuality);
                coreSettings.AmbientOcclusionDirectionCount = EvaluateAmbientOcclusionDirectionCount(settings.Duel_AmbientOcclusionQuality);
                coreSettings.AmbientOcclusionStepCount = EvaluateAmbientOcclusionStepCount(settings.Duel_AmbientOcclusionQuality);
                coreSettings.DofQuality = EvaluateDepthOfFieldQuality(settings.Duel_DofQuality);
                coreSettings.BloomQuality = EvaluateBloomQuality(settings.Duel_BloomQuality);
                coreSettings.ColorSaturation = EvaluateColorSaturation(settings.Duel_ColorSaturation);

                coreSettings.MsaaSampleCount = EvaluateMsaaSampleCount(settings.Duel_MsaaSampleCount);

                switch (settings.Duel_TextureFilteringMode)
                {
                    case 0: coreSettings.TextureFilteringMode = "bilinear"; break;
                    case 1: coreSettings.TextureFilteringMode = "trilinear"; break;
                    case 2: coreSettings.TextureFilteringMode = "anisotropic"; break;
                }
                coreSettings.MaxAFAnisotropy = EvaluateMaxAFAnisotropy(settings.Duel_MaxAFAnisotropy);

                coreSettings.MaxShadowMapSize = EvaluateMaxShadowMapSize(settings.Duel_MaxShadowMapSize);

                SetLoopSettings(coreSettings, testSelection, settings.Duel_Loop);

                coreSettings.EnableWindowMode = settings.Duel_EnableWindowMode;
                coreSettings.EnableVerticalSync = settings.Duel_EnableVerticalSync;
                coreSettings.EnableTripleBuffering = settings.Duel_EnableTripleBuffering;
                coreSettings.EnableWireframe = settings.Duel_EnableWireframe;

                if (settings.Duel_EnableFixedFps == true)
                {
                    coreSettings.FixedFps = settings.Duel_FixedFps;
                }
            }
        }

        /// <summary>
        /// Sets both loop flags on every call, so at most one is true: a single selected test loops
        /// its timeline, and anything else loops the whole run.
        /// </summary>
        private static void SetLoopSettings(UICore.Code.Settings coreSettings,
            UICore.Code.TestSelection testSelection,
            bool loopCheckboxOn)
        {
            if (loopCheckboxOn)
            {
                if (testSelection.IsSingleTest())
                {       
                    coreSettings.SingleComponentTestTimelineLoop = true;
                    coreSettings.FullTestLoop = false;
                }
                else
                {
                    coreSettings.SingleComponentTestTimelineLoop = false;
                    coreSettings.FullTestLoop = true;
                }
            }
            else
            {
                coreSettings.SingleComponentTestTimelineLoop = false;
                coreSettings.FullTestLoop = false;
            }
        }

        /// <summary>
        /// Only the flags for the given launch type are set; all others keep the default from the
        /// constructor.
        /// </summary>
        public UICore.Code.TestSelection ConvertTestSelection(
            Gui.Properties.Settings settings,
            UICore.Code.LaunchType launchType)
        {
            var ret = new TestSelection();

            if (launchType == UICore.Code.LaunchType.FL9)
            {
                ret.L9Demo = settings.IceStorm_IsDemoChecked;
                ret.L9GT1 = settings.IceStorm_IsGraphicsTest1Checked;
                ret.L9GT2 = settings.IceStorm_IsGraphicsTest2Checked;
                ret.L9PT = settings.IceStorm_IsPhysicsTestChecked;
            }
            else if (launchType == UICore.Code.LaunchType.FL10)
            {
                ret.L10Demo = settings.Slingshot_IsDemoChecked;
                ret.L10GT1 = settings.Slingshot_IsGraphicsTest1Checked;
                ret.L10GT2 = settings.Slingshot_IsGraphicsTest2Checked;
                ret.L10PT = settings.Slingshot_IsPhysicsTestChecked;
            }
            else if (launchType == UICore.Code.LaunchType.FL11)
            {
                ret.L11Demo = settings.Duel_IsDemoChecked;
                ret.L11GT1 = settings.Duel_IsGraphicsTest1Checked;
                ret.L11GT2 = settings.Duel_IsGraphicsTest2Checked;
                ret.L11PT = settings.Duel_IsPhysicsTestChecked;
                ret.L11CT = settings.Duel_IsCombinedTestChecked;
            }
            else if (launchType == UICore.Code.LaunchType.FrameOutput)
            {
                // Selects exactly one timeline from the 13 entries, ordered the same way as the
                // launch-type ranges in ConvertCustomSettings. Any other value leaves every flag
                // unset.
                switch (settings.Professional_SelectedFrameOutputTimeline)
                {
                    case 0: ret.L9Demo = true; break;
                    case 1: ret.L9GT1 = true; break;
                    case 2: ret.L9GT2 = true; break;
                    case 3: ret.L9PT = true; break;

                    case 4: ret.L10Demo = true; break;
                    case 5: ret.L10GT1 = true; break;
                    case 6: ret.L10GT2 = true; break;
                    case 7: ret.L10PT = true; break;
                    
                    case 8: ret.L11Demo = true; break;
                    case 9: ret.L11GT1 = true; break;
                    case 10: ret.L11GT2 = true; break;
                    case 11: ret.L11PT = true; break;
                    case 12: ret.L11CT = true; break;
                }
            }
            else
            {
                // Any launch type other than FL9, FL10, FL11 or FrameOutput is rejected, including
                // preset launches.
                throw new Exception("Unsupported launchType " + launchType);
            }

            return ret;
        }
        
        /// <summary>
        /// Treats AdapterIndex as 1-based with 0 also meaning the first adapter: indices 0 and 1
        /// both give Instances[0], and 3 gives Instances[2].
        /// </summary>
        private UICore.Code.GraphicsDeviceCaps SelectedGraphicsDeviceCaps(Gui.Properties.Settings settings)
        {
            return UICore.Code.GraphicsDeviceCaps.Instances[Math.Max(0, settings.AdapterIndex - 1)];
        }

        /// <summary>
        /// Takes the resolution index stored for the matching test; other launch types use index 0.
        /// </summary>
        private UICore.Code.Resolution MakeResolution(Gui.Properties.Settings settings,
            UICore.Code.LaunchType launchType)
        {
            int selectedResolution = 0;

            if (launchType == UICore.Code.LaunchType.FL9)
            {
                selectedResolution = settings.IceStorm_ResolutionSelectedIndex;
            }
            else if (launchType == UICore.Code.LaunchType.FL10)
            {
                selectedResolution = settings.Slingshot_ResolutionSelectedIndex;
            }
            else if (launchType == UICore.Code.LaunchType.FL11)
            {
                selectedResolution = settings.Duel_ResolutionSelectedIndex;
            }

			UICore.Code.GraphicsDeviceCaps graphicsDeviceCaps = Utils.SelectedGraphicsDeviceCaps();

			// Clamps only the top end, so a stale index from a different adapter selects its last
			// resolution. Index 7 with 5 entries gives 4.
			selectedResolution = Math.Min(selectedResolution, graphicsDeviceCaps.Resolutions.Count - 1);

			return graphicsDeviceCaps.Resolutions[selectedResolution];
        }

        /// <summary>
        /// Maps the developer combo index to a feature level; indices outside 0–6 fall back to
        /// 10.0.
        /// </summary>
        private UICore.Code.DxFeatureLevel EvaluateDXFeatureLevel(Gui.Properties.Settings settings)
        {
            switch (settings.Developer_FeatureLevelIndex)
            {
                case 0: return new DxFeatureLevel(9, 1);
                case 1: return new DxFeatureLevel(9, 2);
                case 2: return new DxFeatureLevel(9, 3);
                case 3: return new DxFeatureLevel(10, 0);
                case 4: return new DxFeatureLevel(10, 1);
                case 5: return new DxFeatureLevel(11, 0);
                case 6: return new DxFeatureLevel(11, 1);
                default: return new DxFeatureLevel(10, 0);
            }
        }

        /// <summary>
        /// Computes 2 to the given power by shifting once per step. Power 3 gives 8, and power 0 or
        /// below gives 1. Power 31 gives int.MinValue and 32 or more gives 0, because the set bit
        /// shifts out.
        /// </summary>
        int Exp2(int power)
        {
            int result = 1;

            while ((--power) >= 0)
            {
                result <<= 1;
            }

            return result;
        }

        /// <summary>
        /// Indices 1–4 map to 1, 2, 4 and 8 samples. Every other value, including 0 and negatives,
        /// gives 16.
        /// </summary>
        public int EvaluateMsaaSampleCount(int setting)
        {
            switch (setting)
            {
                case 1: return 1;
                case 2: return 2;
                case 3: return 4;
                case 4: return 8;

                default: return 16;
            }
        }
        
        /// <summary>
        /// Indices 1–4 map to anisotropy 2, 4, 8 and 16, and every other value also gives 16.
        /// </summary>
        public int EvaluateMaxAFAnisotropy(int setting)
        {
            switch (setting)
            {
                case 1: return 2;
                case 2: return 4;
                case 3: return 8;
                case 4: return 16;

                default: return 16;
            }
        }

        /// <summary>
        /// Indices 1–10 step from 0.60 to 1.50 in steps of 0.10. Anything else, including 0 and 11,
        /// jumps to 2.00.
        /// </summary>
        public float EvaluateGlobalTessellationFactor(int setting)
        {
            switch (setting)
            {
                case 1: return 0.60f;
                case 2: return 0.70f;
                case 3: return 0.80f;
                case 4: return 0.90f;
                case 5: return 1.00f;
                case 6: return 1.10f;
                case 7: return 1.20f;
                case 8: return 1.30f;
                case 9: return 1.40f;
                case 10: return 1.50f;
                default: return 2.00f;   
            }
        }

        /// <summary>
        /// Passes the value through unchanged as a float inside 1–64 and throws outside it, unlike
        /// the other Evaluate methods, which fall back.
        /// </summary>
        public float EvaluateMaxTessellationFactor(int setting)
        {
            if (setting >= 1 && setting <= 64)
            {
                return setting;
            }
            else
            {
                throw new Exception("Unsupported Max Tessellation Factor.");
            }
        }

        /// <summary>
        /// Indices 1–3 map to 512, 1024 and 2048; any other value gives 4096.
        /// </summary>
        public int EvaluateMaxShadowMapSize(int setting)
        {
            switch (setting)
            {
                case 1: return 512;
                case 2: return 1024;
                case 3: return 2048;
                default: return 4096;
            }
        }

        /// <summary>
        /// Indices 1–5 map to 1, 2, 4, 8 and 16 samples; any other value gives 32.
        /// </summary>
        public int EvaluateSurfaceShadowSampleCount(int setting)
        {
            switch (setting)
            {
                case 1: return 1;
                case 2: return 2;
                case 3: return 4;
                case 4: return 8;
                case 5: return 16;
                default: return 32;
            }
        }

        /// <summary>
        /// The first steps are uneven (0.75, 0.80, 0.90, 0.95); from index 5 on the table steps by
        /// 0.10 up to 1.50. Any other index gives 2.00.
        /// </summary>
        public float EvaluateVolumetricSampleCount(int setting)
        {
            switch (setting)
            {
                case 1: return 0.75f;
                case 2: return 0.80f;
                case 3: return 0.90f;
                case 4: return 0.95f;
                case 5: return 1.00f;
                case 6: return 1.10f;
                case 7: return 1.20f;
                case 8: return 1.30f;
                case 9: return 1.40f;
                case 10: return 1.50f;
                default: return 2.00f;
            }
        }

        /// <summary>
        /// Only 0 and 1 give 0; index 2 and any other value, including negatives, give 1.
        /// </summary>
        public int EvaluateParticleIlluminationQuality(int setting)
        {
            switch (setting)
            {
                case 0: return 0;
                case 1: return 0;
                case 2: return 1;
                default: return 1;
            }
        }

        /// <summary>
        /// Uses the same quality index as the step count, so one option sets both. Quality 2 gives
        /// 5 directions and 4 steps.
        /// </summary>
        public int EvaluateAmbientOcclusionDirectionCount(int setting)
        {
            switch (setting)
            {
                case 1: return 4;
                case 2: return 5;
                case 3: return 6;
                default: return 7;
            }
        }

        /// <summary>
        /// Indices 1–3 map to 3, 4 and 5 steps; any other value gives 6.
        /// </summary>
        public int EvaluateAmbientOcclusionStepCount(int setting)
        {
            switch (setting)
            {
                case 1: return 3;
                case 2: return 4;
                case 3: return 5;
                default: return 6;
            }
        }

        /// <summary>
        /// Indices 1–5 map to 0–4, but the fallback is 3, not the top value. Both 0 and 6 give 3.
        /// </summary>
        public int EvaluateDepthOfFieldQuality(int setting)
        {
            switch (setting)
            {
                case 1: return 0;
                case 2: return 1;
                case 3: return 2;
                case 4: return 3;
                case 5: return 4;
                default: return 3;
            }
        }

        /// <summary>
        /// Only index 1 gives 0; every other value gives 1.
        /// </summary>
        public int EvaluateBloomQuality(int setting)
        {
            switch (setting)
            {
                case 1: return 0;
                case 2: return 1;
                default: return 1;
            }
        }

        /// <summary>
        /// Divides by ten without clamping. A setting of 10 gives 1.0, 15 gives 1.5, and negative
        /// settings stay negative.
        /// </summary>
        public float EvaluateColorSaturation(int setting)
        {
            return setting / 10.0f;
        }

    }
}
