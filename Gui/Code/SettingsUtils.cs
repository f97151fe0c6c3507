/*
 * Restores or checks the preset-specific entries of the shared Settings.Default instance. Both
 * public methods first turn a preset key into two prefixes through GetPrefixes. The reading prefix
 * picks the settings to touch, and the source prefix is put in front of each setting name to find
 * the property whose DefaultValue is the preset's value. ResetSettingsToDefaults writes those
 * defaults into the live settings and then fixes Developer_RenderMode. IsDefaultSettings walks the
 * same settings and reports whether each compared one still equals its preset default.
 */
using System;
using System.Configuration;
using Gui.Properties;

namespace Gui.Code
{
    public class SettingsUtils
    {
        #region member variables

        /// <summary>
        /// Preset keys passed to the public methods; the plain IceStorm, Slingshot and Duel keys
        /// also serve as reading prefixes for setting names.
        /// </summary>
        public static string PREFIX_DX9_SETTINGS = "IceStorm";
        public static string PREFIX_DX9_EXTREME_SETTINGS = "Extreme_IceStorm";
        public static string PREFIX_DX9_UNLIMITED_SETTINGS = "Unlimited_IceStorm";
        public static string PREFIX_DX10_SETTINGS = "Slingshot";
        public static string PREFIX_DX11_SETTINGS = "Duel";
        public static string PREFIX_DX11_EXTREME_SETTINGS = "Extreme_Duel";

        #endregion

        #region private member variables

        /// <summary>
        /// Put in front of a setting name to find where a preset's default lives, e.g. Duel_X is
        /// looked up as Extreme_Duel_X.
        /// </summary>
        private static string EXTREME_SOURCEPREFIX = "Extreme_";
        private static string UNLIMITED_SOURCEPREFIX = "Unlimited_";

        #endregion

        #region public methods

        public static void ResetSettingsToDefaults(string prefix)
        {
            string[] prefixAndSource = GetPrefixes(prefix);

            string prefixForReading = prefixAndSource[0];
            string prefixForCopying = prefixAndSource[1];

            SettingsPropertyCollection properties = Settings.Default.Properties;
            Settings setting = Settings.Default;

            foreach (SettingsProperty item in Settings.Default.Properties)
            {

                // Only settings that start with the reading prefix and have a source property are
                // changed. Source entries start with Extreme_ or Unlimited_, so they never match a
                // reading prefix and are never overwritten. Example: for Extreme_IceStorm,
                // IceStorm_Foo receives the DefaultValue of Extreme_IceStorm_Foo.
                if (item.Name.StartsWith(prefixForReading) && properties[prefixForCopying + item.Name] != null)
                {
                    // The current value's runtime type chooses how DefaultValue is converted;
                    // settings holding null or any other type are left unchanged.
                    if (setting[item.Name] is bool)
                        setting[item.Name] = Convert.ToBoolean(properties[prefixForCopying + item.Name].DefaultValue);
                    else if (setting[item.Name] is int)
                        setting[item.Name] = Convert.ToInt32(properties[prefixForCopying + item.Name].DefaultValue);
                    else if (setting[item.Name] is string)
                        setting[item.Name] = Convert.ToString(properties[prefixForCopying + item.Name].DefaultValue);
                }
            }

            // IsDefaultSettings expects a nonzero render mode for the unlimited preset and zero
            // for the plain and extreme IceStorm presets; other presets leave it as it is.
            if (prefix == PREFIX_DX9_UNLIMITED_SETTINGS)
            {
                setting["Developer_RenderMode"] = UICore.Code.Id.FL9_UNLIMITED_DEFAULT_RENDERMODE;
            }
            else if (prefix == PREFIX_DX9_SETTINGS || prefix == PREFIX_DX9_EXTREME_SETTINGS)
            {
                setting["Developer_RenderMode"] = 0;
            }
        }

        public static bool IsDefaultSettings(string prefix)
        {

            // Starts true, so a prefix that matches no settings reports default.
            bool isDefault = true;

            string[] prefixAndSource = GetPrefixes(prefix);

            string prefixForReading = prefixAndSource[0];
            string prefixForCopying = prefixAndSource[1];

            SettingsPropertyCollection properties = Settings.Default.Properties;
            Settings setting = Settings.Default;

            foreach (SettingsProperty item in Settings.Default.Properties)
            {
                // Special case, this property is only needed for dx9 related modes, so we need to check it separately.
                if (item.Name == "Developer_RenderMode")
                {
                    // For any other prefix isDefault keeps its value here, which is always true at
                    // this point because each earlier mismatch has already ended the loop.
                    if (prefix == PREFIX_DX9_UNLIMITED_SETTINGS)
                    {
                        isDefault = !setting[item.Name].Equals(0);
                    }
                    else if(prefix == PREFIX_DX9_SETTINGS || prefix == PREFIX_DX9_EXTREME_SETTINGS)
                    {                        
                        isDefault = setting[item.Name].Equals(0);
                    }

                    if(!isDefault)
                        break;
                }


                // Resolution indices are left out, so changing only the resolution still counts as
                // default.
                if (item.Name.StartsWith(prefixForReading) && properties[prefixForCopying + item.Name] != null 
                    && !item.Name.Contains("ResolutionSelectedIndex"))
                {

                    // The demo-checked flags are skipped as well and never affect the result.
                    if (item.Name == "IceStorm_IsDemoChecked" || item.Name == "Slingshot_IsDemoChecked" || item.Name == "Duel_IsDemoChecked")
                    {
                        continue;
                    }


                    // DefaultValue is converted to the stored value's type before Equals, so a
                    // default of "5" still equals a stored int 5; values of other types leave
                    // isDefault unchanged.
                    if (setting[item.Name] is bool)
                        isDefault = Convert.ToBoolean(properties[prefixForCopying + item.Name].DefaultValue).Equals(setting[item.Name]);
                    else if (setting[item.Name] is int)
                        isDefault = Convert.ToInt32(properties[prefixForCopying + item.Name].DefaultValue).Equals(setting[item.Name]);
                    else if (setting[item.Name] is string)
                        isDefault = Convert.ToString(properties[prefixForCopying + item.Name].DefaultValue).Equals(setting[item.Name]);

                    if (!isDefault)
                        break;
                }
            }

            return isDefault;
        }

        /// <summary>
        /// Returns {reading prefix, source prefix}. Extreme and unlimited presets read the plain
        /// settings and take their defaults from copies named with Extreme_ or Unlimited_ in front.
        /// Any other prefix reads itself with an empty source prefix, so each setting's own
        /// DefaultValue is used. Example: Unlimited_IceStorm gives {IceStorm, Unlimited_}. prefix
        /// must not be null, since Equals is called on it.
        /// </summary>
        private static string[] GetPrefixes(string prefix)
        {
            string prefixForReading = prefix;
            string prefixForCopying = "";

            if (prefix.Equals(PREFIX_DX11_EXTREME_SETTINGS))
            {
                prefixForReading = PREFIX_DX11_SETTINGS;
                prefixForCopying = EXTREME_SOURCEPREFIX;
            }
            else if (prefix.Equals(PREFIX_DX9_EXTREME_SETTINGS))
            {
                prefixForReading = PREFIX_DX9_SETTINGS;
                prefixForCopying = EXTREME_SOURCEPREFIX;
            }
            else if (prefix.Equals(PREFIX_DX9_UNLIMITED_SETTINGS))
            {
                prefixForReading = PREFIX_DX9_SETTINGS;
                prefixForCopying = UNLIMITED_SOURCEPREFIX;
            }

            return new string[] { prefixForReading, prefixForCopying };
        }
        #endregion
    }
}
