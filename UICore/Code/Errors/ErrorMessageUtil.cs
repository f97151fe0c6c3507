/*
 * Inspects error message text: two checks look for fixed marker substrings and return false on
 * null, and GetSetting pulls out the word that follows "Setting ".
 */
using System;
using System.Text.RegularExpressions;

namespace UICore.Code.Errors
{
    public class ErrorMessageUtil
    {
        public static bool IsFocusLostError(String errorMessage)
        {
            return errorMessage != null && errorMessage.Contains("window_focus_lost");
        }

        public static bool IsCustomSettingInDefaultRunError(String errorMessage)
        {
            return errorMessage != null && errorMessage.Contains("setting_not_supported_in_default_run");
        }

        public static String GetSetting(String errorMessage)
        {
            Regex r = new Regex("Setting (?<setting>[\\w]+)");
            // A null message makes Regex.Match throw rather than reach the empty-string result
            // below; only the first match is used.
            Match match = r.Match(errorMessage);

            if (match.Success)
            {
                return match.Groups["setting"].Value;
            }
            else
            {
                return "";
            }
        }
    }
}
