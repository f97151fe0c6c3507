/*
 * Describes a feature level as a major and minor number and exposes it as a setting with a fixed
 * name, whose text joins the two numbers with an underscore.
 */
using System;
using System.Globalization;

namespace UICore.Code
{
    public sealed class DxFeatureLevel : ISetting
    {
        public DxFeatureLevel()
        {
            MajorVersion = 0;
            MinorVersion = 0;
        }

        public DxFeatureLevel(int majorVersion, int minorVersion)
        {
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
        }

        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }

        public override string ToString()
        {
            return TextValue();
        }

        public string Name()
        {
            return "DxFeatureLevel";
        }

        public string TextValue()
        {
            // The invariant culture keeps the number format independent of the current culture;
            // for example major 11 and minor 0 give "11_0".
            IFormatProvider provider = CultureInfo.InvariantCulture.NumberFormat;
            return MajorVersion.ToString(provider) + "_" + MinorVersion.ToString(provider);
        }
    }
}
