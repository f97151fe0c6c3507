namespace Gui.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        public Settings() {
        }

        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }

        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_ResolutionSelectedIndex {
            get {
                return ((int)(this["IceStorm_ResolutionSelectedIndex"]));
            }
            set {
                this["IceStorm_ResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_MsaaSampleCount {
            get {
                return ((int)(this["IceStorm_MsaaSampleCount"]));
            }
            set {
                this["IceStorm_MsaaSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_MaxAFAnisotropy {
            get {
                return ((int)(this["IceStorm_MaxAFAnisotropy"]));
            }
            set {
                this["IceStorm_MaxAFAnisotropy"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_EnableWindowMode {
            get {
                return ((bool)(this["IceStorm_EnableWindowMode"]));
            }
            set {
                this["IceStorm_EnableWindowMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Professional_UseRefrast {
            get {
                return ((bool)(this["Professional_UseRefrast"]));
            }
            set {
                this["Professional_UseRefrast"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_DebugD3D {
            get {
                return ((bool)(this["Developer_DebugD3D"]));
            }
            set {
                this["Developer_DebugD3D"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_EnableVerticalSync {
            get {
                return ((bool)(this["IceStorm_EnableVerticalSync"]));
            }
            set {
                this["IceStorm_EnableVerticalSync"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_EnableTripleBuffering {
            get {
                return ((bool)(this["IceStorm_EnableTripleBuffering"]));
            }
            set {
                this["IceStorm_EnableTripleBuffering"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Professional_SelectedFrameOutputTimeline {
            get {
                return ((int)(this["Professional_SelectedFrameOutputTimeline"]));
            }
            set {
                this["Professional_SelectedFrameOutputTimeline"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_TextureFilteringMode {
            get {
                return ((int)(this["IceStorm_TextureFilteringMode"]));
            }
            set {
                this["IceStorm_TextureFilteringMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_ShowResultsAsXML {
            get {
                return ((bool)(this["Developer_ShowResultsAsXML"]));
            }
            set {
                this["Developer_ShowResultsAsXML"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Help_ScanSystemInfo {
            get {
                return ((bool)(this["Help_ScanSystemInfo"]));
            }
            set {
                this["Help_ScanSystemInfo"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int App_SelectedTabIndex {
            get {
                return ((int)(this["App_SelectedTabIndex"]));
            }
            set {
                this["App_SelectedTabIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_Loop {
            get {
                return ((bool)(this["IceStorm_Loop"]));
            }
            set {
                this["IceStorm_Loop"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_UseOnlyImmediateDeviceContext {
            get {
                return ((bool)(this["Developer_UseOnlyImmediateDeviceContext"]));
            }
            set {
                this["Developer_UseOnlyImmediateDeviceContext"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_DisableCPUPhysics {
            get {
                return ((bool)(this["Developer_DisableCPUPhysics"]));
            }
            set {
                this["Developer_DisableCPUPhysics"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_EnableDebugLog {
            get {
                return ((bool)(this["Developer_EnableDebugLog"]));
            }
            set {
                this["Developer_EnableDebugLog"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_MaxShadowMapSize {
            get {
                return ((int)(this["IceStorm_MaxShadowMapSize"]));
            }
            set {
                this["IceStorm_MaxShadowMapSize"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_SurfaceShadowSampleCount {
            get {
                return ((int)(this["Slingshot_SurfaceShadowSampleCount"]));
            }
            set {
                this["Slingshot_SurfaceShadowSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_VolumetricIlluminationQuality {
            get {
                return ((int)(this["Duel_VolumetricIlluminationQuality"]));
            }
            set {
                this["Duel_VolumetricIlluminationQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_AmbientOcclusionQuality {
            get {
                return ((int)(this["Slingshot_AmbientOcclusionQuality"]));
            }
            set {
                this["Slingshot_AmbientOcclusionQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_ColorSaturation {
            get {
                return ((int)(this["Slingshot_ColorSaturation"]));
            }
            set {
                this["Slingshot_ColorSaturation"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_DofQuality {
            get {
                return ((int)(this["Slingshot_DofQuality"]));
            }
            set {
                this["Slingshot_DofQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_BloomQuality {
            get {
                return ((int)(this["Slingshot_BloomQuality"]));
            }
            set {
                this["Slingshot_BloomQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Result_IsAutoOnlineEnabled {
            get {
                return ((bool)(this["Result_IsAutoOnlineEnabled"]));
            }
            set {
                this["Result_IsAutoOnlineEnabled"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("FROM_INSTALLER")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string App_SelectedLocale {
            get {
                return ((string)(this["App_SelectedLocale"]));
            }
            set {
                this["App_SelectedLocale"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_EnableWireframe {
            get {
                return ((bool)(this["IceStorm_EnableWireframe"]));
            }
            set {
                this["IceStorm_EnableWireframe"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Developer_FeatureLevelIndex {
            get {
                return ((int)(this["Developer_FeatureLevelIndex"]));
            }
            set {
                this["Developer_FeatureLevelIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_AntiAliasingMode {
            get {
                return ((int)(this["Slingshot_AntiAliasingMode"]));
            }
            set {
                this["Slingshot_AntiAliasingMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_EnableFPSGraph {
            get {
                return ((bool)(this["Developer_EnableFPSGraph"]));
            }
            set {
                this["Developer_EnableFPSGraph"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_EnablePreDepth {
            get {
                return ((bool)(this["Developer_EnablePreDepth"]));
            }
            set {
                this["Developer_EnablePreDepth"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_ParticleIlluminationQuality {
            get {
                return ((int)(this["Duel_ParticleIlluminationQuality"]));
            }
            set {
                this["Duel_ParticleIlluminationQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_ShowBenchmarkXMLInNotepad {
            get {
                return ((bool)(this["Developer_ShowBenchmarkXMLInNotepad"]));
            }
            set {
                this["Developer_ShowBenchmarkXMLInNotepad"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_AmbientOcclusionQuality {
            get {
                return ((int)(this["Duel_AmbientOcclusionQuality"]));
            }
            set {
                this["Duel_AmbientOcclusionQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_AntiAliasingMode {
            get {
                return ((int)(this["Duel_AntiAliasingMode"]));
            }
            set {
                this["Duel_AntiAliasingMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_BloomQuality {
            get {
                return ((int)(this["Duel_BloomQuality"]));
            }
            set {
                this["Duel_BloomQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_ColorSaturation {
            get {
                return ((int)(this["Duel_ColorSaturation"]));
            }
            set {
                this["Duel_ColorSaturation"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_DofQuality {
            get {
                return ((int)(this["Duel_DofQuality"]));
            }
            set {
                this["Duel_DofQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Help_EnableDemoAudio {
            get {
                return ((bool)(this["Help_EnableDemoAudio"]));
            }
            set {
                this["Help_EnableDemoAudio"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_EnableVerticalSync {
            get {
                return ((bool)(this["Slingshot_EnableVerticalSync"]));
            }
            set {
                this["Slingshot_EnableVerticalSync"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_EnableVerticalSync {
            get {
                return ((bool)(this["Duel_EnableVerticalSync"]));
            }
            set {
                this["Duel_EnableVerticalSync"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_EnableTripleBuffering {
            get {
                return ((bool)(this["Slingshot_EnableTripleBuffering"]));
            }
            set {
                this["Slingshot_EnableTripleBuffering"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_EnableTripleBuffering {
            get {
                return ((bool)(this["Duel_EnableTripleBuffering"]));
            }
            set {
                this["Duel_EnableTripleBuffering"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_EnableWindowMode {
            get {
                return ((bool)(this["Slingshot_EnableWindowMode"]));
            }
            set {
                this["Slingshot_EnableWindowMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_EnableWindowMode {
            get {
                return ((bool)(this["Duel_EnableWindowMode"]));
            }
            set {
                this["Duel_EnableWindowMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_EnableWireframe {
            get {
                return ((bool)(this["Slingshot_EnableWireframe"]));
            }
            set {
                this["Slingshot_EnableWireframe"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_EnableWireframe {
            get {
                return ((bool)(this["Duel_EnableWireframe"]));
            }
            set {
                this["Duel_EnableWireframe"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_Loop {
            get {
                return ((bool)(this["Slingshot_Loop"]));
            }
            set {
                this["Slingshot_Loop"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_Loop {
            get {
                return ((bool)(this["Duel_Loop"]));
            }
            set {
                this["Duel_Loop"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_MaxAFAnisotropy {
            get {
                return ((int)(this["Slingshot_MaxAFAnisotropy"]));
            }
            set {
                this["Slingshot_MaxAFAnisotropy"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_MaxAFAnisotropy {
            get {
                return ((int)(this["Duel_MaxAFAnisotropy"]));
            }
            set {
                this["Duel_MaxAFAnisotropy"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_MaxShadowMapSize {
            get {
                return ((int)(this["Slingshot_MaxShadowMapSize"]));
            }
            set {
                this["Slingshot_MaxShadowMapSize"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_MaxShadowMapSize {
            get {
                return ((int)(this["Duel_MaxShadowMapSize"]));
            }
            set {
                this["Duel_MaxShadowMapSize"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_MsaaSampleCount {
            get {
                return ((int)(this["Slingshot_MsaaSampleCount"]));
            }
            set {
                this["Slingshot_MsaaSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_MsaaSampleCount {
            get {
                return ((int)(this["Duel_MsaaSampleCount"]));
            }
            set {
                this["Duel_MsaaSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_ResolutionSelectedIndex {
            get {
                return ((int)(this["Slingshot_ResolutionSelectedIndex"]));
            }
            set {
                this["Slingshot_ResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_ResolutionSelectedIndex {
            get {
                return ((int)(this["Duel_ResolutionSelectedIndex"]));
            }
            set {
                this["Duel_ResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_SurfaceShadowSampleCount {
            get {
                return ((int)(this["Duel_SurfaceShadowSampleCount"]));
            }
            set {
                this["Duel_SurfaceShadowSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_TextureFilteringMode {
            get {
                return ((int)(this["Slingshot_TextureFilteringMode"]));
            }
            set {
                this["Slingshot_TextureFilteringMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_TextureFilteringMode {
            get {
                return ((int)(this["Duel_TextureFilteringMode"]));
            }
            set {
                this["Duel_TextureFilteringMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_VolumetricIlluminationQuality {
            get {
                return ((int)(this["Slingshot_VolumetricIlluminationQuality"]));
            }
            set {
                this["Slingshot_VolumetricIlluminationQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Developer_MaxFeatureLevelIndex {
            get {
                return ((int)(this["Developer_MaxFeatureLevelIndex"]));
            }
            set {
                this["Developer_MaxFeatureLevelIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Help_MonitorSystemInfo {
            get {
                return ((bool)(this["Help_MonitorSystemInfo"]));
            }
            set {
                this["Help_MonitorSystemInfo"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_Extreme {
            get {
                return ((bool)(this["Duel_Extreme"]));
            }
            set {
                this["Duel_Extreme"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_DisablePCF {
            get {
                return ((bool)(this["Developer_DisablePCF"]));
            }
            set {
                this["Developer_DisablePCF"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_IsGraphicsTest1Checked {
            get {
                return ((bool)(this["IceStorm_IsGraphicsTest1Checked"]));
            }
            set {
                this["IceStorm_IsGraphicsTest1Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_IsGraphicsTest2Checked {
            get {
                return ((bool)(this["IceStorm_IsGraphicsTest2Checked"]));
            }
            set {
                this["IceStorm_IsGraphicsTest2Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_IsPhysicsTestChecked {
            get {
                return ((bool)(this["IceStorm_IsPhysicsTestChecked"]));
            }
            set {
                this["IceStorm_IsPhysicsTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_IsDemoChecked {
            get {
                return ((bool)(this["IceStorm_IsDemoChecked"]));
            }
            set {
                this["IceStorm_IsDemoChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_IsGraphicsTest2Checked {
            get {
                return ((bool)(this["Slingshot_IsGraphicsTest2Checked"]));
            }
            set {
                this["Slingshot_IsGraphicsTest2Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_IsPhysicsTestChecked {
            get {
                return ((bool)(this["Slingshot_IsPhysicsTestChecked"]));
            }
            set {
                this["Slingshot_IsPhysicsTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_GlobalTessellationFactor {
            get {
                return ((int)(this["Duel_GlobalTessellationFactor"]));
            }
            set {
                this["Duel_GlobalTessellationFactor"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_IsGraphicsTest1Checked {
            get {
                return ((bool)(this["Slingshot_IsGraphicsTest1Checked"]));
            }
            set {
                this["Slingshot_IsGraphicsTest1Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_IsDemoChecked {
            get {
                return ((bool)(this["Slingshot_IsDemoChecked"]));
            }
            set {
                this["Slingshot_IsDemoChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_IsDemoChecked {
            get {
                return ((bool)(this["Duel_IsDemoChecked"]));
            }
            set {
                this["Duel_IsDemoChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_IsGraphicsTest1Checked {
            get {
                return ((bool)(this["Duel_IsGraphicsTest1Checked"]));
            }
            set {
                this["Duel_IsGraphicsTest1Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_IsGraphicsTest2Checked {
            get {
                return ((bool)(this["Duel_IsGraphicsTest2Checked"]));
            }
            set {
                this["Duel_IsGraphicsTest2Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_IsPhysicsTestChecked {
            get {
                return ((bool)(this["Duel_IsPhysicsTestChecked"]));
            }
            set {
                this["Duel_IsPhysicsTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_IsCombinedTestChecked {
            get {
                return ((bool)(this["Duel_IsCombinedTestChecked"]));
            }
            set {
                this["Duel_IsCombinedTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_GlobalTessellationFactor {
            get {
                return ((string)(this["Extreme_Duel_GlobalTessellationFactor"]));
            }
            set {
                this["Extreme_Duel_GlobalTessellationFactor"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_VolumetricIlluminationQuality {
            get {
                return ((string)(this["Extreme_Duel_VolumetricIlluminationQuality"]));
            }
            set {
                this["Extreme_Duel_VolumetricIlluminationQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_IsDemoChecked {
            get {
                return ((string)(this["Extreme_Duel_IsDemoChecked"]));
            }
            set {
                this["Extreme_Duel_IsDemoChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_IsGraphicsTest1Checked {
            get {
                return ((string)(this["Extreme_Duel_IsGraphicsTest1Checked"]));
            }
            set {
                this["Extreme_Duel_IsGraphicsTest1Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_IsGraphicsTest2Checked {
            get {
                return ((string)(this["Extreme_Duel_IsGraphicsTest2Checked"]));
            }
            set {
                this["Extreme_Duel_IsGraphicsTest2Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_IsPhysicsTestChecked {
            get {
                return ((string)(this["Extreme_Duel_IsPhysicsTestChecked"]));
            }
            set {
                this["Extreme_Duel_IsPhysicsTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_IsCombinedTestChecked {
            get {
                return ((string)(this["Extreme_Duel_IsCombinedTestChecked"]));
            }
            set {
                this["Extreme_Duel_IsCombinedTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_ParticleIlluminationQuality {
            get {
                return ((string)(this["Extreme_Duel_ParticleIlluminationQuality"]));
            }
            set {
                this["Extreme_Duel_ParticleIlluminationQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_AmbientOcclusionQuality {
            get {
                return ((string)(this["Extreme_Duel_AmbientOcclusionQuality"]));
            }
            set {
                this["Extreme_Duel_AmbientOcclusionQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_AntiAliasingMode {
            get {
                return ((string)(this["Extreme_Duel_AntiAliasingMode"]));
            }
            set {
                this["Extreme_Duel_AntiAliasingMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_BloomQuality {
            get {
                return ((string)(this["Extreme_Duel_BloomQuality"]));
            }
            set {
                this["Extreme_Duel_BloomQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_ColorSaturation {
            get {
                return ((string)(this["Extreme_Duel_ColorSaturation"]));
            }
            set {
                this["Extreme_Duel_ColorSaturation"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_DofQuality {
            get {
                return ((string)(this["Extreme_Duel_DofQuality"]));
            }
            set {
                this["Extreme_Duel_DofQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_EnableVerticalSync {
            get {
                return ((string)(this["Extreme_Duel_EnableVerticalSync"]));
            }
            set {
                this["Extreme_Duel_EnableVerticalSync"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_EnableTripleBuffering {
            get {
                return ((string)(this["Extreme_Duel_EnableTripleBuffering"]));
            }
            set {
                this["Extreme_Duel_EnableTripleBuffering"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_EnableWindowMode {
            get {
                return ((string)(this["Extreme_Duel_EnableWindowMode"]));
            }
            set {
                this["Extreme_Duel_EnableWindowMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_EnableWireframe {
            get {
                return ((string)(this["Extreme_Duel_EnableWireframe"]));
            }
            set {
                this["Extreme_Duel_EnableWireframe"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_Loop {
            get {
                return ((string)(this["Extreme_Duel_Loop"]));
            }
            set {
                this["Extreme_Duel_Loop"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_MaxAFAnisotropy {
            get {
                return ((string)(this["Extreme_Duel_MaxAFAnisotropy"]));
            }
            set {
                this["Extreme_Duel_MaxAFAnisotropy"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_MaxShadowMapSize {
            get {
                return ((string)(this["Extreme_Duel_MaxShadowMapSize"]));
            }
            set {
                this["Extreme_Duel_MaxShadowMapSize"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_MsaaSampleCount {
            get {
                return ((string)(this["Extreme_Duel_MsaaSampleCount"]));
            }
            set {
                this["Extreme_Duel_MsaaSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_ResolutionSelectedIndex {
            get {
                return ((string)(this["Extreme_Duel_ResolutionSelectedIndex"]));
            }
            set {
                this["Extreme_Duel_ResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_SurfaceShadowSampleCount {
            get {
                return ((string)(this["Extreme_Duel_SurfaceShadowSampleCount"]));
            }
            set {
                this["Extreme_Duel_SurfaceShadowSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_TextureFilteringMode {
            get {
                return ((string)(this["Extreme_Duel_TextureFilteringMode"]));
            }
            set {
                this["Extreme_Duel_TextureFilteringMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1.0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_Version {
            get {
                return ((string)(this["Extreme_Duel_Version"]));
            }
            set {
                this["Extreme_Duel_Version"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int AdapterIndex {
            get {
                return ((int)(this["AdapterIndex"]));
            }
            set {
                this["AdapterIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string App_FirstRun {
            get {
                return ((string)(this["App_FirstRun"]));
            }
            set {
                this["App_FirstRun"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Result_IsAutoHideEnabled {
            get {
                return ((bool)(this["Result_IsAutoHideEnabled"]));
            }
            set {
                this["Result_IsAutoHideEnabled"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Result_IsAutoValidateEnabled {
            get {
                return ((bool)(this["Result_IsAutoValidateEnabled"]));
            }
            set {
                this["Result_IsAutoValidateEnabled"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Help_GpuCount {
            get {
                return ((int)(this["Help_GpuCount"]));
            }
            set {
                this["Help_GpuCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Help_ScalingMode {
            get {
                return ((int)(this["Help_ScalingMode"]));
            }
            set {
                this["Help_ScalingMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_SkipDemos {
            get {
                return ((bool)(this["Developer_SkipDemos"]));
            }
            set {
                this["Developer_SkipDemos"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_MaxTessellationFactor {
            get {
                return ((int)(this["Duel_MaxTessellationFactor"]));
            }
            set {
                this["Duel_MaxTessellationFactor"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("24")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Extreme_Duel_MaxTessellationFactor {
            get {
                return ((string)(this["Extreme_Duel_MaxTessellationFactor"]));
            }
            set {
                this["Extreme_Duel_MaxTessellationFactor"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Developer_DontRenderLoadingScreen {
            get {
                return ((bool)(this["Developer_DontRenderLoadingScreen"]));
            }
            set {
                this["Developer_DontRenderLoadingScreen"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_Extreme {
            get {
                return ((bool)(this["IceStorm_Extreme"]));
            }
            set {
                this["IceStorm_Extreme"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_Unlimited {
            get {
                return ((bool)(this["IceStorm_Unlimited"]));
            }
            set {
                this["IceStorm_Unlimited"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_EnableTripleBuffering {
            get {
                return ((bool)(this["Extreme_IceStorm_EnableTripleBuffering"]));
            }
            set {
                this["Extreme_IceStorm_EnableTripleBuffering"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_EnableVerticalSync {
            get {
                return ((bool)(this["Extreme_IceStorm_EnableVerticalSync"]));
            }
            set {
                this["Extreme_IceStorm_EnableVerticalSync"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_EnableWindowMode {
            get {
                return ((bool)(this["Extreme_IceStorm_EnableWindowMode"]));
            }
            set {
                this["Extreme_IceStorm_EnableWindowMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_EnableWireframe {
            get {
                return ((bool)(this["Extreme_IceStorm_EnableWireframe"]));
            }
            set {
                this["Extreme_IceStorm_EnableWireframe"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_isDemoChecked {
            get {
                return ((bool)(this["Extreme_IceStorm_isDemoChecked"]));
            }
            set {
                this["Extreme_IceStorm_isDemoChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_isGraphicsTest1Checked {
            get {
                return ((bool)(this["Extreme_IceStorm_isGraphicsTest1Checked"]));
            }
            set {
                this["Extreme_IceStorm_isGraphicsTest1Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_isGraphicsTest2Checked {
            get {
                return ((bool)(this["Extreme_IceStorm_isGraphicsTest2Checked"]));
            }
            set {
                this["Extreme_IceStorm_isGraphicsTest2Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_isPhysicsTestChecked {
            get {
                return ((bool)(this["Extreme_IceStorm_isPhysicsTestChecked"]));
            }
            set {
                this["Extreme_IceStorm_isPhysicsTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_Loop {
            get {
                return ((bool)(this["Extreme_IceStorm_Loop"]));
            }
            set {
                this["Extreme_IceStorm_Loop"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_MaxAFAnisotropy {
            get {
                return ((int)(this["Extreme_IceStorm_MaxAFAnisotropy"]));
            }
            set {
                this["Extreme_IceStorm_MaxAFAnisotropy"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_MaxShadowMapSize {
            get {
                return ((int)(this["Extreme_IceStorm_MaxShadowMapSize"]));
            }
            set {
                this["Extreme_IceStorm_MaxShadowMapSize"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_MsaaSampleCount {
            get {
                return ((int)(this["Extreme_IceStorm_MsaaSampleCount"]));
            }
            set {
                this["Extreme_IceStorm_MsaaSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_ResolutionSelectedIndex {
            get {
                return ((int)(this["Extreme_IceStorm_ResolutionSelectedIndex"]));
            }
            set {
                this["Extreme_IceStorm_ResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_TextureFilteringMode {
            get {
                return ((int)(this["Extreme_IceStorm_TextureFilteringMode"]));
            }
            set {
                this["Extreme_IceStorm_TextureFilteringMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_EnableTripleBuffering {
            get {
                return ((bool)(this["Unlimited_IceStorm_EnableTripleBuffering"]));
            }
            set {
                this["Unlimited_IceStorm_EnableTripleBuffering"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_EnableVerticalSync {
            get {
                return ((bool)(this["Unlimited_IceStorm_EnableVerticalSync"]));
            }
            set {
                this["Unlimited_IceStorm_EnableVerticalSync"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_EnableWindowMode {
            get {
                return ((bool)(this["Unlimited_IceStorm_EnableWindowMode"]));
            }
            set {
                this["Unlimited_IceStorm_EnableWindowMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_EnableWireframe {
            get {
                return ((bool)(this["Unlimited_IceStorm_EnableWireframe"]));
            }
            set {
                this["Unlimited_IceStorm_EnableWireframe"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_isDemoChecked {
            get {
                return ((bool)(this["Unlimited_IceStorm_isDemoChecked"]));
            }
            set {
                this["Unlimited_IceStorm_isDemoChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_isGraphicsTest1Checked {
            get {
                return ((bool)(this["Unlimited_IceStorm_isGraphicsTest1Checked"]));
            }
            set {
                this["Unlimited_IceStorm_isGraphicsTest1Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_isGraphicsTest2Checked {
            get {
                return ((bool)(this["Unlimited_IceStorm_isGraphicsTest2Checked"]));
            }
            set {
                this["Unlimited_IceStorm_isGraphicsTest2Checked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_isPhysicsTestChecked {
            get {
                return ((bool)(this["Unlimited_IceStorm_isPhysicsTestChecked"]));
            }
            set {
                this["Unlimited_IceStorm_isPhysicsTestChecked"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_Loop {
            get {
                return ((bool)(this["Unlimited_IceStorm_Loop"]));
            }
            set {
                this["Unlimited_IceStorm_Loop"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_MaxAFAnisotropy {
            get {
                return ((int)(this["Unlimited_IceStorm_MaxAFAnisotropy"]));
            }
            set {
                this["Unlimited_IceStorm_MaxAFAnisotropy"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_MaxShadowMapSize {
            get {
                return ((int)(this["Unlimited_IceStorm_MaxShadowMapSize"]));
            }
            set {
                this["Unlimited_IceStorm_MaxShadowMapSize"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_MsaaSampleCount {
            get {
                return ((int)(this["Unlimited_IceStorm_MsaaSampleCount"]));
            }
            set {
                this["Unlimited_IceStorm_MsaaSampleCount"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_ResolutionSelectedIndex {
            get {
                return ((int)(this["Unlimited_IceStorm_ResolutionSelectedIndex"]));
            }
            set {
                this["Unlimited_IceStorm_ResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_TextureFilteringMode {
            get {
                return ((int)(this["Unlimited_IceStorm_TextureFilteringMode"]));
            }
            set {
                this["Unlimited_IceStorm_TextureFilteringMode"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_BloomQuality {
            get {
                return ((int)(this["IceStorm_BloomQuality"]));
            }
            set {
                this["IceStorm_BloomQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_TextureQuality {
            get {
                return ((int)(this["IceStorm_TextureQuality"]));
            }
            set {
                this["IceStorm_TextureQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_BloomQuality {
            get {
                return ((int)(this["Extreme_IceStorm_BloomQuality"]));
            }
            set {
                this["Extreme_IceStorm_BloomQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_TextureQuality {
            get {
                return ((int)(this["Extreme_IceStorm_TextureQuality"]));
            }
            set {
                this["Extreme_IceStorm_TextureQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_BloomQuality {
            get {
                return ((int)(this["Unlimited_IceStorm_BloomQuality"]));
            }
            set {
                this["Unlimited_IceStorm_BloomQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_TextureQuality {
            get {
                return ((int)(this["Unlimited_IceStorm_TextureQuality"]));
            }
            set {
                this["Unlimited_IceStorm_TextureQuality"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IceStorm_EnableFixedFps {
            get {
                return ((bool)(this["IceStorm_EnableFixedFps"]));
            }
            set {
                this["IceStorm_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_IceStorm_EnableFixedFps {
            get {
                return ((bool)(this["Extreme_IceStorm_EnableFixedFps"]));
            }
            set {
                this["Extreme_IceStorm_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Unlimited_IceStorm_EnableFixedFps {
            get {
                return ((bool)(this["Unlimited_IceStorm_EnableFixedFps"]));
            }
            set {
                this["Unlimited_IceStorm_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Duel_EnableFixedFps {
            get {
                return ((bool)(this["Duel_EnableFixedFps"]));
            }
            set {
                this["Duel_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Extreme_Duel_EnableFixedFps {
            get {
                return ((bool)(this["Extreme_Duel_EnableFixedFps"]));
            }
            set {
                this["Extreme_Duel_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Slingshot_EnableFixedFps {
            get {
                return ((bool)(this["Slingshot_EnableFixedFps"]));
            }
            set {
                this["Slingshot_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int IceStorm_FixedFps {
            get {
                return ((int)(this["IceStorm_FixedFps"]));
            }
            set {
                this["IceStorm_FixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_IceStorm_FixedFps {
            get {
                return ((int)(this["Extreme_IceStorm_FixedFps"]));
            }
            set {
                this["Extreme_IceStorm_FixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Unlimited_IceStorm_FixedFps {
            get {
                return ((int)(this["Unlimited_IceStorm_FixedFps"]));
            }
            set {
                this["Unlimited_IceStorm_FixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Duel_FixedFps {
            get {
                return ((int)(this["Duel_FixedFps"]));
            }
            set {
                this["Duel_FixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Extreme_Duel_FixedFps {
            get {
                return ((int)(this["Extreme_Duel_FixedFps"]));
            }
            set {
                this["Extreme_Duel_FixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Slingshot_FixedFps {
            get {
                return ((int)(this["Slingshot_FixedFps"]));
            }
            set {
                this["Slingshot_FixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool Professional_EnableFixedFps {
            get {
                return ((bool)(this["Professional_EnableFixedFps"]));
            }
            set {
                this["Professional_EnableFixedFps"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Help_SwapChainResolutionSelectedIndex {
            get {
                return ((int)(this["Help_SwapChainResolutionSelectedIndex"]));
            }
            set {
                this["Help_SwapChainResolutionSelectedIndex"] = value;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int Developer_RenderMode {
            get {
                return ((int)(this["Developer_RenderMode"]));
            }
            set {
                this["Developer_RenderMode"] = value;
            }
        }
    }
}
