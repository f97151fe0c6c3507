/*
 * Holds every benchmark launch and rendering option as public mutable fields, and the constructor
 * fills them with defaults. forcePreset then overwrites the quality-related subset with one of
 * five fixed profiles, chosen by the preset's enumeration value. Launch fields such as Edition,
 * DxgiAdapterLuid, DirectXFeatureLevel, FixedFps, frame output and the debug flags keep whatever
 * they held. Callers that want a preset on top of the defaults construct first and then force.
 * Forcing afterwards discards any earlier edits to the quality fields.
 */
namespace UICore.Code
{
    using Minotec.BenchmarkUtility;
    using System;

    public class Settings
    {
        public string Edition;
        public bool   EnableSystemInfoCollect;
        public bool   EnableSystemInfoMonitor;
        public int    GpuCount;
        public Resolution SwapChainResolution;
        public Int64 DxgiAdapterLuid;
        /// <summary>
        /// Only the constructor sets this flag; none of the preset methods touch it, so forcing a
        /// preset leaves it as it was.
        /// </summary>
        public bool IsDefaultSettings;
        public Int64 SystemInfoMonitorInterval;
        public DxFeatureLevel DirectXFeatureLevel;
        public LaunchType LaunchType;
        
        public Resolution Resolution;
		public string ScalingMode;
        public string AntiAliasingMode;
        public int    MsaaSampleCount;
        public bool   EnableVerticalSync;
        public bool   EnableTripleBuffering;
        public bool   EnableWireframe;
        public string TextureFilteringMode;
        public int    MaxAFAnisotropy;
        public int    TextureQuality;
        public float  GlobalTessellationFactor;
        public float  MaxTessellationFactor;
        public int MaxShadowMapSize;
        public int SurfaceShadowSampleCount;
        public float VolumetricSampleCount;
        public int AmbientOcclusionDirectionCount;
        public int AmbientOcclusionStepCount;
        public int    DofQuality;
        public int    BloomQuality;
        public int    ParticleIlluminationQuality;
        public bool   EnableFrameOutput;
        public string FrameOutputFileName;
        public int    FrameOutputSequenceBegin;
        public int    FrameOutputSequenceEnd;
        public double FixedFps;
        public bool   UseRefrast;
        public bool   EnableDemoAudio;
        public bool   SingleComponentTestTimelineLoop;
        public bool   FullTestLoop;
        public float  ColorSaturation;
        /// <summary>
        /// Defaults to true in the constructor, but every preset method sets it to false. A forced
        /// preset therefore turns window mode off.
        /// </summary>
        public bool   EnableWindowMode;
        public bool   DebugD3D;
        public bool   UseOnlyImmediateContext;
        public bool   EnableDebugLog;
        public bool   DisableCPUPhysics;
        public bool   EnableFPSGraph;
        public bool   EnablePreDepth;
        public bool   DisablePCF;
        public bool   DontRenderLoadingScreen;
        public int    RenderMode;

        /// <summary>
        /// Create default settings.
        /// </summary>
        public Settings()
        {
            // Assignment order has no effect here, since each field is set on its own with no
            // reads between them.
            this.EnableSystemInfoCollect = true;
            this.EnableSystemInfoMonitor = true;
            this.LaunchType              = LaunchType.NotSpecified;
            this.Edition                 = "basic";
            this.DxgiAdapterLuid         = 0;
            this.GpuCount                = 1;
            this.SwapChainResolution     = new Resolution(0,0);
            this.EnableDemoAudio         = true;

            // These remain true until user chooses a custom setting. They're required to check that the user doesn't accidentally
            // override settings set by command line.
            this.IsDefaultSettings = true;
            this.SystemInfoMonitorInterval = 1000;

            // Feature level 11.1 is the default. No preset method changes it, so forcing an FL9 or
            // FL10 profile still leaves 11.1 here.
            this.DirectXFeatureLevel = new DxFeatureLevel(11,1);
            // Default 1280x720. Each preset replaces it with its own width and height constants
            // from Id.
            this.Resolution             = new Resolution(1280,720);
			this.ScalingMode = "centered";
            this.AntiAliasingMode       = "msaa";
            this.MsaaSampleCount        = 1;
            this.EnableVerticalSync     = false;
            this.EnableTripleBuffering  = false;
            this.EnableWireframe        = false;
            this.TextureFilteringMode   = "trilinear";
            this.MaxAFAnisotropy        = 2;
            this.TextureQuality         = 0;
            this.GlobalTessellationFactor = 1.0f;
            this.MaxShadowMapSize       = 1024;
            this.SurfaceShadowSampleCount = 8;
            this.VolumetricSampleCount  = 1.0f;
            this.AmbientOcclusionDirectionCount = 4;
            this.AmbientOcclusionStepCount = 3;
            this.DofQuality             = 0;
            this.BloomQuality           = 0;
            this.ParticleIlluminationQuality = 0;
            this.SingleComponentTestTimelineLoop = false;
            this.FullTestLoop           = false;
            this.ColorSaturation        = 1.0f;
            this.EnableFrameOutput      = false;
            this.FrameOutputSequenceBegin = 0;
            this.FrameOutputSequenceEnd = 0;
            this.FixedFps                = 30;
            this.UseRefrast             = false;
            this.EnableWindowMode       = true;

            this.ColorSaturation = 1.0f;

            this.DebugD3D = false;
            this.UseOnlyImmediateContext = false;
            this.EnableDebugLog = false;
            this.DisableCPUPhysics = false;
            this.EnableFPSGraph = false;
            this.EnablePreDepth = false;
            this.DisablePCF = false;
            this.DontRenderLoadingScreen = false;
            this.RenderMode = 0;
           
        }

        /// <summary>
        /// Compares p.Enumeration() against the five known profiles in order and runs the first
        /// match. Any other value falls through every branch and leaves all fields unchanged, with
        /// no error raised. Each profile method writes the same set of fields, so the last forced
        /// profile fully determines them regardless of what was forced before.
        /// </summary>
        public void forcePreset(Preset p)
        {
            if( p.Enumeration() == Preset.Enum.FL9Performance )
            {
                forceFL9Performance();
            }
            else if (p.Enumeration() == Preset.Enum.FL9Extreme)
            {
                forceFL9Extreme();
            }
            else if (p.Enumeration() == Preset.Enum.FL10)
            {
                forceFL10();
            }
            else if (p.Enumeration() == Preset.Enum.FL11Performance)
            {
                forceFL11Performance();
            }
            else if (p.Enumeration() == Preset.Enum.FL11Extreme)
            {
                forceFL11Extreme();
            }
        }

        /// <summary>
        /// Baseline profile: trilinear filtering, 1024 shadow maps, one surface shadow sample, and
        /// DOF, bloom and particle illumination at 0. The other profiles can be read as changes
        /// from this one.
        /// </summary>
        private void forceFL9Performance()
        {
            this.Resolution = new Resolution(Id.FL9_DEFAULT_WIDTH, Id.FL9_DEFAULT_HEIGHT);
            this.MsaaSampleCount = 1;
            this.TextureFilteringMode = "trilinear";
            this.MaxAFAnisotropy = 2;
            this.TextureQuality = 0;
            this.MaxShadowMapSize = 1024;
            this.SingleComponentTestTimelineLoop = false;
            this.FullTestLoop = false;
            this.EnableDemoAudio = true;
            // Turns window mode off, overriding the constructor's true default.
            this.EnableWindowMode = false;
            this.EnableVerticalSync = false;
            this.EnableTripleBuffering = false;
            this.EnableWireframe = false;
            // Forces a single GPU, so a GpuCount set earlier from elsewhere is lost when a preset
            // is applied.
            this.GpuCount = 1;

            this.AntiAliasingMode = "msaa";
            this.GlobalTessellationFactor = 1;
            // Every preset except FL11Extreme uses 16 here. FL11Extreme raises it to 24.
            this.MaxTessellationFactor = 16;
            this.SurfaceShadowSampleCount = 1;
            this.VolumetricSampleCount = 1;
            this.AmbientOcclusionDirectionCount = 4;
            this.AmbientOcclusionStepCount = 3;
            this.DofQuality = 0;
            this.BloomQuality = 0;
            this.ColorSaturation = 1.0f;
            this.ParticleIlluminationQuality = 0;
        }

        /// <summary>
        /// Same as FL9Performance except for its own resolution constants, TextureQuality 1 and
        /// BloomQuality 1.
        /// </summary>
        private void forceFL9Extreme()
        {
            this.Resolution = new Resolution(Id.FL9_EXTREME_DEFAULT_WIDTH, Id.FL9_EXTREME_DEFAULT_HEIGHT);
            this.MsaaSampleCount = 1;
            this.TextureFilteringMode = "trilinear";
            this.MaxAFAnisotropy = 2;
            this.TextureQuality = 1;
            this.MaxShadowMapSize = 1024;
            this.SingleComponentTestTimelineLoop = false;
            this.FullTestLoop = false;
            this.EnableDemoAudio = true;
            this.EnableWindowMode = false;
            this.EnableVerticalSync = false;
            this.EnableTripleBuffering = false;
            this.EnableWireframe = false;
            this.GpuCount = 1;

            this.AntiAliasingMode = "msaa";
            this.GlobalTessellationFactor = 1;
            this.MaxTessellationFactor = 16;
            this.SurfaceShadowSampleCount = 1;
            this.VolumetricSampleCount = 1;
            this.AmbientOcclusionDirectionCount = 4;
            this.AmbientOcclusionStepCount = 3;
            this.DofQuality = 0;
            this.BloomQuality = 1;
            this.ColorSaturation = 1.0f;
            this.ParticleIlluminationQuality = 0;
        }

        /// <summary>
        /// Same as FL9Performance except for its own resolution constants and
        /// SurfaceShadowSampleCount 4.
        /// </summary>
        private void forceFL10()
        {
            this.Resolution = new Resolution(Id.FL10_DEFAULT_WIDTH, Id.FL10_DEFAULT_HEIGHT);
            this.MsaaSampleCount = 1;
            this.TextureFilteringMode = "trilinear";
            this.MaxAFAnisotropy = 2;
            this.TextureQuality = 0;
            this.MaxShadowMapSize = 1024;
            this.SingleComponentTestTimelineLoop = false;
            this.FullTestLoop = false;
            this.EnableDemoAudio = true;
            this.EnableWindowMode = false;
            this.EnableVerticalSync = false;
            this.EnableTripleBuffering = false;
            this.EnableWireframe = false;
            this.GpuCount = 1;

            this.AntiAliasingMode = "msaa";
            this.GlobalTessellationFactor = 1;
            this.MaxTessellationFactor = 16;
            this.SurfaceShadowSampleCount = 4;
            this.VolumetricSampleCount = 1;
            this.AmbientOcclusionDirectionCount = 4;
            this.AmbientOcclusionStepCount = 3;
            this.DofQuality = 0;
            this.BloomQuality = 0;
            this.ColorSaturation = 1.0f;
            this.ParticleIlluminationQuality = 0;
        }

        /// <summary>
        /// Raises FL9Performance's values to 8 surface shadow samples, 5 ambient occlusion
        /// directions with 4 steps, DofQuality 2 and BloomQuality 1. Filtering and shadow map size
        /// stay the same.
        /// </summary>
        private void forceFL11Performance()
        {
            this.Resolution = new Resolution(Id.FL11_PERFORMANCE_DEFAULT_WIDTH, Id.FL11_PERFORMANCE_DEFAULT_HEIGHT);
            this.MsaaSampleCount = 1;
            this.TextureFilteringMode = "trilinear";
            this.MaxAFAnisotropy = 2;
            this.TextureQuality = 0;
            this.MaxShadowMapSize = 1024;
            this.SingleComponentTestTimelineLoop = false;
            this.FullTestLoop = false;
            this.EnableDemoAudio = true;
            this.EnableWindowMode = false;
            this.EnableVerticalSync = false;
            this.EnableTripleBuffering = false;
            this.EnableWireframe = false;
            this.GpuCount = 1;

            this.AntiAliasingMode = "msaa";
            this.GlobalTessellationFactor = 1;
            this.MaxTessellationFactor = 16;
            this.SurfaceShadowSampleCount = 8;
            this.VolumetricSampleCount = 1;
            this.AmbientOcclusionDirectionCount = 5;
            this.AmbientOcclusionStepCount = 4;
            this.DofQuality = 2;
            this.BloomQuality = 1; 
            this.ColorSaturation = 1.0f;
            this.ParticleIlluminationQuality = 0;
        }

        /// <summary>
        /// The highest profile: 16x anisotropic filtering, 2048 shadow maps, tessellation 1.5 with
        /// a maximum of 24, and 16 surface shadow samples. It also uses volumetric 1.5, ambient
        /// occlusion 6/5, DofQuality 4 and ParticleIlluminationQuality 1.
        /// </summary>
        private void forceFL11Extreme()
        {
            this.Resolution = new Resolution(Id.FL11_EXTREME_DEFAULT_WIDTH, Id.FL11_EXTREME_DEFAULT_HEIGHT);
            this.MsaaSampleCount = 1;
            // The string value must match what the consumer of these settings expects. The only
            // two values used in this class are "trilinear" and "anisotropic".
            this.TextureFilteringMode = "anisotropic";
            this.MaxAFAnisotropy = 16;
            this.TextureQuality = 1;
            this.MaxShadowMapSize = 2048;
            this.SingleComponentTestTimelineLoop = false;
            this.FullTestLoop = false;
            this.EnableDemoAudio = true;
            this.EnableWindowMode = false;
            this.EnableVerticalSync = false;
            this.EnableTripleBuffering = false;
            this.EnableWireframe = false;
            this.GpuCount = 1;

            this.AntiAliasingMode = "msaa";
            this.GlobalTessellationFactor = 1.5f;
            this.MaxTessellationFactor = 24;
            this.SurfaceShadowSampleCount = 16;
            this.VolumetricSampleCount = 1.5f;
            this.AmbientOcclusionDirectionCount = 6;
            this.AmbientOcclusionStepCount = 5;
            this.DofQuality = 4;
            this.BloomQuality = 1;
            this.ColorSaturation = 1.0f;
            this.ParticleIlluminationQuality = 1;
        }

    }
}
