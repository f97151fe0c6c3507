using UICore.Code;

namespace Gui
{
    /// <summary>
    /// Keeps the settings that an edition locks at the values that edition gives.
    /// </summary>
    public static class LicenseUtils
    {
        /// <summary>
        /// Basic validates and shows every result online, unhidden; Advanced always validates.
        /// The other editions leave the choice to the user. A first activation saves the settings.
        /// </summary>
        public static void UpdatePropertiesSettingsEdition(bool isInitialActivation)
        {
            Properties.Settings settings = Properties.Settings.Default;
            EditionEnum edition = FeatureManager.getInstance().GetEdition();
            if (edition == EditionEnum.Basic)
            {
                settings.Result_IsAutoValidateEnabled = true;
                settings.Result_IsAutoOnlineEnabled = true;
                settings.Result_IsAutoHideEnabled = false;
            }
            else if (edition == EditionEnum.Advanced)
            {
                settings.Result_IsAutoValidateEnabled = true;
            }
            if (isInitialActivation)
            {
                settings.Save();
            }
        }
    }
}
