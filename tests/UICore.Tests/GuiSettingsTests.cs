/*
 * Settings holds the GUI's Properties.Settings.Default object, a static shared by every test in
 * this class. Tests change it and don't restore it, so each test sets what it reads first. xUnit
 * runs the tests of one class one after another, which keeps those changes from overlapping. Get
 * and Set read and write its properties by name through reflection.
 */
using System;
using System.Reflection;
using Gui.Code;
using UICore.Code;
using Xunit;

namespace UICore.Tests
{
    /// <summary>
    /// The GUI's stored settings as the run reads them: SettingsUtils's presets and
    /// UiCoreConverter's required settings. Both types are internal to the GUI, which Mono cannot
    /// open to tests, so they are reached by reflection.
    /// </summary>
    public class GuiSettingsTests
    {
        /// <summary>
        /// The GUI assembly is reached through SettingsUtils, a type the tests can name.
        /// </summary>
        private static readonly Assembly Gui = typeof(SettingsUtils).Assembly;
        /// <summary>
        /// Default is a static property, so GetValue takes null as its target.
        /// </summary>
        private static readonly object Settings = Gui.GetType("Gui.Properties.Settings").GetProperty("Default").GetValue(null);

        private static void Set(string name, object value)
        {
            // The value's type must fit the property, and the ones used here take int. A
            // mismatched type makes SetValue throw.
            Settings.GetType().GetProperty(name).SetValue(Settings, value);
        }

        private static object Get(string name)
        {
            return Settings.GetType().GetProperty(name).GetValue(Settings);
        }

        [Fact]
        public void PresetResetsAndDefaultChecksFollowEachOther()
        {
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX11_EXTREME_SETTINGS);
            Assert.Equal(24, Get("Duel_MaxTessellationFactor"));
            // After the extreme reset, only the extreme check holds. The DX11 check fails, so the
            // two presets differ in some value that IsDefaultSettings compares.
            Assert.True(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_EXTREME_SETTINGS));
            Assert.False(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_SETTINGS));

            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX11_SETTINGS);
            Assert.True(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_SETTINGS));
            // Changing one value away from the preset is enough to make the preset check fail.
            Set("Duel_DofQuality", 5);
            Assert.False(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX11_SETTINGS));

            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX9_UNLIMITED_SETTINGS);
            // The two DX9 presets differ in Developer_RenderMode: 666 after this reset and 0 after
            // the plain one.
            Assert.Equal(666, Get("Developer_RenderMode"));
            Assert.True(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_UNLIMITED_SETTINGS));
            Assert.False(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_SETTINGS));
            SettingsUtils.ResetSettingsToDefaults(SettingsUtils.PREFIX_DX9_SETTINGS);
            Assert.Equal(0, Get("Developer_RenderMode"));
            Assert.True(SettingsUtils.IsDefaultSettings(SettingsUtils.PREFIX_DX9_SETTINGS));
        }

        [Fact]
        public void HighestForcedPresetEndsFullTestLooping()
        {
            var settings = new Settings { FullTestLoop = true };

            // Forcing the FL11Extreme preset turns FullTestLoop off even though it was set to
            // true.
            settings.forcePreset(new Preset(Preset.Enum.FL11Extreme));

            Assert.False(settings.FullTestLoop);
        }

        [Fact]
        public void RequiredSettingsComeFromTheHelpTabAndTheDevice()
        {
            // The result is compared with GraphicsDeviceCaps.Instances[0], so the device list and
            // system info are initialized before converting.
            GraphicsDeviceCaps.Initialize();
            SystemInfoHolder.Instance.Initialize();
            Set("Help_ScanSystemInfo", false);
            // As the checks below show, ScalingMode 1 becomes "stretched" and resolution index 1
            // becomes the device's Resolutions[0].
            Set("Help_ScalingMode", 1);
            Set("Help_SwapChainResolutionSelectedIndex", 1);
            Set("Help_GpuCount", 3);
            // The true argument lets Activator use a constructor that is not public.
            var converter = Activator.CreateInstance(Gui.GetType("Gui.Code.UiCoreConverter"), true);

            var settings = (Settings)converter.GetType().GetMethod("ConvertRequiredSettings").Invoke(converter, new[] { Settings });

            var device = GraphicsDeviceCaps.Instances[0];
            // The edition comes out as "basic" although this test sets no edition.
            Assert.Equal("basic", settings.Edition);
            Assert.False(settings.EnableSystemInfoCollect);
            Assert.Equal("stretched", settings.ScalingMode);
            Assert.Equal(device.Resolutions[0].ToString(), settings.SwapChainResolution.ToString());
            Assert.Equal(device.DxgiAdapterLuid, settings.DxgiAdapterLuid);
            Assert.Equal(3, settings.GpuCount);
        }
    }
}
