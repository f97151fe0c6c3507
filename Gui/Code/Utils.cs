using System;
using System.Linq;
using System.Windows.Media;
using Minotec.BenchmarkUtility.Monitoring;
using UICore.Code;

namespace Gui.Code
{
    /// <summary>
    /// Helpers of the GUI: the selected graphics device, localized texts, colours and number text.
    /// </summary>
    public class Utils
    {
        protected Utils()
        {
        }

        /// <summary>
        /// AdapterIndex 0 (Auto) and 1 both select the first device; higher values are shifted
        /// down by one.
        /// </summary>
        public static GraphicsDeviceCaps SelectedGraphicsDeviceCaps()
        {
            return GraphicsDeviceCaps.Instances[Math.Max(0, Properties.Settings.Default.AdapterIndex - 1)];
        }

        public static long SelectedGraphicsDeviceLuid()
        {
            return SelectedGraphicsDeviceCaps().DxgiAdapterLuid;
        }

        /// <summary>
        /// The text for prefix + key, or the key itself when there is none.
        /// </summary>
        public static string GetLocalizedString(string key, string prefix)
        {
            string text = LocaleSetting.GetLocalizedString(prefix + key);
            return string.IsNullOrEmpty(text) ? key : text;
        }

        /// <summary>
        /// The text for the error's localization key, or its short message when there is none.
        /// </summary>
        public static string GetLocalizedErrorMessage(Error error)
        {
            string text = LocaleSetting.GetLocalizedString(error.LocalizationKey);
            return string.IsNullOrEmpty(text) ? error.ShortHelpfulMessage : text;
        }

        /// <summary>
        /// A brush from "#AARRGGBB" (or "#RRGGBB").
        /// </summary>
        public static SolidColorBrush GetColorFromHexa(string hexa)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hexa));
        }

        /// <summary>
        /// The chart colour of a monitored variable as 0xAARRGGBB.
        /// </summary>
        public static uint ColorFromVariableType(VariableType variableType)
        {
            if (variableType == VariableType.FramesPerSecond) return 0xFFFD7D16;
            if (variableType == VariableType.CpuTemperature) return 0xFFD62728;
            if (variableType == VariableType.GpuTemperature) return 0xFF2CA02C;
            if (variableType == VariableType.CpuPowerConsumption) return 0xFF9467BD;
            if (variableType == VariableType.CpuFrequency) return 0xFF1F77B4;
            if (variableType == VariableType.GpuCoreClock) return 0xFF17BECF;
            if (variableType == VariableType.GpuMemoryClock) return 0xFF8C564B;
            return 0xFF7F7F7F;
        }

        public static Brush brushFromType(VariableType variableType)
        {
            uint argb = ColorFromVariableType(variableType);
            return new SolidColorBrush(Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb));
        }

        public static string ConvertCommasToDots(string text)
        {
            return text.Replace(',', '.');
        }

        /// <summary>
        /// Keeps the digits, dots and commas of the text.
        /// </summary>
        public static string RemoveNonFloatChars(string text)
        {
            return new string(text.Where(c => char.IsDigit(c) || c == '.' || c == ',').ToArray());
        }

        public static string RemoveNonNumbers(string text)
        {
            return new string(text.Where(char.IsDigit).ToArray());
        }
    }
}
