/*
 * Code-behind for a help and settings tab: it shows version labels, fills the resolution, language
 * and graphics-adapter lists, handles licence-key registration and unregistration, sets which
 * controls appear for each edition, and opens a credits window. The constructor only builds the
 * XAML, and init must be called with the main window before any handler that calls back into it
 * runs. Key checks go through the shared FeatureManager, which validates first and saves only on
 * success. Language items carry their locale's LCID in their Name, and a flag silences the
 * selection handler while the list is rebuilt or reselected in code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Gui.Code;
using UICore.Code;
using Minotec.BenchmarkUtility;

namespace Gui
{
    public partial class TabHelp : UserControl
    {
        /// <summary>
        /// Shared singleton used to check, store and remove the licence key and to read the key
        /// text shown for paid editions.
        /// </summary>
        private FeatureManager m_FeatureManager = FeatureManager.getInstance();
        /// <summary>
        /// Set only by init; the unregister, register and locale paths dereference it.
        /// </summary>
        private MainWindow mainWindow;
        /// <summary>
        /// Starts true so that selection events raised before the first UpdateLanguageSelector
        /// finishes are ignored.
        /// </summary>
        private bool m_updatingLanguages = true;
        /// <summary>
        /// Each language item is named this prefix plus the LCID, so an LCID of 1033 gives
        /// "locale_id_1033"; the selection handler parses the number back out.
        /// </summary>
        static private readonly string m_languageComboBoxItemNamePrefix = "locale_id_";

        /// <summary>
        /// Turns true on the first focus of the key box and never resets, so a key the user typed
        /// is not wiped by later focus or by a language change.
        /// </summary>
        private bool m_IsRegisterTextBoxCleared = false;

        /// <summary>
        /// Holds the last credits window opened from this tab so a new request can close it first.
        /// </summary>
        private Window CreditsWindow = null;

        void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        public TabHelp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills labels and lists once, after construction, and stores the main window for later
        /// callbacks.
        /// </summary>
        public void init(MainWindow window)
        {
            mainWindow = window;

            SystemInfoVersionLabel.Text = VersionNumbers.Instance.SystemInfoVersion;
            GUIVersionLabel.Text = VersionNumbers.Instance.UiVersionForGUI;
            IceStormVersionLabel.Text = VersionNumbers.Instance.GetVersion(BenchmarkTestType.DMIceStorm);
            CloudGateVersionLabel.Text = VersionNumbers.Instance.GetVersion(BenchmarkTestType.DMCloudGate);
            FireStrikeVersionLabel.Text = VersionNumbers.Instance.GetVersion(BenchmarkTestType.DMFireStrike);

            UpdateSwapChainResolutions();
            UpdateLanguageSelector();

            // The Checked handler only runs on changes, so the monitor box's starting state is
            // synced here; a null (indeterminate) state leaves it enabled.
            if (scanSystemInfoCheckbox.IsChecked == false)
                monitorSystemInfoCheckbox.IsEnabled = false;
        }

        private void Support_Click(object sender, RoutedEventArgs e)
        {
            UriUtility.OpenSupportUri(HelpTopic.Requirements);
        }

        private void Unregister_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(LocaleSetting.GetLocalizedString("mainWindow.code.yesNoBox.areYouSure"),
                                                      LocaleSetting.GetLocalizedString("mainWindow.code.yesNoBox.unregistering3DMark11"),
                                                      MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                // The key is removed before the main window rebuilds its edition state with false.
                m_FeatureManager.UnregisterLicenseKey();
                mainWindow.InitEdition(false);
            }
        }

        private void RegisterTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (m_IsRegisterTextBoxCleared)
                return;

            // Clears the placeholder text only on the first focus; later focus events return
            // early.
            RegisterTextBox.Clear();

            m_IsRegisterTextBoxCleared = true;
        }

        private void CreditsButton_Click(object sender, RoutedEventArgs e)
        {
            showCreditsWindow();
        }

        public void showCreditsWindow(string activeChart = "")
        {
            // Closes any previous credits window so that repeated clicks replace it.
            hideCreditsWindow();

            CreditsWindow = new Credits();
            CreditsWindow.Show();
        }

        public void hideCreditsWindow()
        {
            // The field is not cleared after Close, so the next call acts on the same reference.
            if (CreditsWindow != null)
                CreditsWindow.Close();
        }

        private void RegisterButton_Click(object sender, RoutedEventArgs e)
        {
            // Hides the previous error before each new attempt.
            ErrorInvalidUpgradeKey.Visibility = Visibility.Collapsed;

            try
            {
                // Checks the key without saving it; it is stored only through
                // SetKeyActivationResult when the result is OK.
                KeyValidationResult keyValidationResult = m_FeatureManager.ActivateKeyButDontSave(RegisterTextBox.Text);


                if (keyValidationResult.IsOk)
                {
                    m_FeatureManager.SetKeyActivationResult(keyValidationResult);
                    mainWindow.InitEdition(true);
                }
                else
                {
                    // Failure reasons are tested in order: missing required online connection, a
                    // key for 3DMark 11, a key for 3DMark Vantage, and otherwise a generic
                    // invalid-key message.
                    if (keyValidationResult.IsNoOnlineConnectionButRequired)
                    {
                        ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("network_problem_pro_validation", "error.");
                    }
                    else if (keyValidationResult.KeyIsFor3DM11)
                    {
                        ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("upgrade_key_is_for_3dm11", "error.");
                    }
                    else if (keyValidationResult.KeyIsFor3DMVantage)
                    {
                        ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("upgrade_key_is_for_3dmv", "error.");

                    }
                    else
                    {
                        ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("invalid_upgrade_key", "error.");
                    }

                    ErrorInvalidUpgradeKey.Visibility = Visibility.Visible;
                }
            }
            catch
            {
                // Any exception from validating, storing or re-initialising the edition shows the
                // generic invalid-key message.
                ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("invalid_upgrade_key", "error.");
                ErrorInvalidUpgradeKey.Visibility = Visibility.Visible;
            }
        }


        public void UpdateSwapChainResolutions()
        {
            // Appends one item per resolution of the selected adapter, using the resolution's
            // ToString text.
            foreach (Resolution resolution in Utils.SelectedGraphicsDeviceCaps().Resolutions)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = resolution.ToString();
                swapChainResolutionComboBox.Items.Add(item);
            }
        }

        public void UpdateLanguageSelector()
        {
            // Raised so that clearing the list and setting SelectedItem below do not reach
            // SetApplicationLocale through the selection handler.
            m_updatingLanguages = true;

            if (languageComboBox.Items.Count > 0)
                languageComboBox.Items.Clear();

            LocaleSetting util = LocaleSetting.GetInstance();
            foreach (System.Globalization.CultureInfo cultureInfo in LocaleHolder.Instance.GetSupportedLocales())
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Name = m_languageComboBoxItemNamePrefix + cultureInfo.LCID;
                item.Content = util.GetLocalizedLocaleDisplayName(cultureInfo);
                languageComboBox.Items.Add(item);
            }
            // Runs before the flag is lowered so that choosing the current language does not count
            // as a user choice.
            SelectCurrentLanguage();

            m_updatingLanguages = false;
        }

        private void languageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_updatingLanguages)
                return;

            // Items are matched by name rather than by index or display text, because display
            // names change with the language.
            var currentlyActivatedComboBoxItemName = m_languageComboBoxItemNamePrefix + LocaleHolder.Instance.CurrentLocale.LCID;

            // Reads only the first added item.
            var selectedComboBoxItemName = ((ComboBoxItem)e.AddedItems[0]).Name;

            if (selectedComboBoxItemName == currentlyActivatedComboBoxItemName)
                return;

            // Strips the 10-character prefix and parses the rest, so "locale_id_1033" yields 1033.
            var localeLcid = Int32.Parse(selectedComboBoxItemName.Substring(m_languageComboBoxItemNamePrefix.Length));
            var selectedCulture = new System.Globalization.CultureInfo(localeLcid);

            SetApplicationLocale(selectedCulture);

        }

        private void SelectCurrentLanguage()
        {
            System.Globalization.CultureInfo currentLocale = LocaleHolder.Instance.CurrentLocale;
            string correspondingItemName = m_languageComboBoxItemNamePrefix + currentLocale.LCID;
            // Linear search by name; if no item matches, the selection is left as it was.
            foreach (ComboBoxItem item in languageComboBox.Items)
            {
                if (item.Name == correspondingItemName)
                {
                    languageComboBox.SelectedItem = item;
                    return;
                }

            }
        }

        private void SetApplicationLocale(System.Globalization.CultureInfo cultureInfo)
        {
            // A true result means the locale changed: the list is rebuilt so its display names
            // appear in the new language. A false result moves the selection back to the current
            // locale, and the handler then returns early because the names match.
            if (LocaleSetting.GetInstance().SetApplicationLocale(cultureInfo))
            {
                UpdateLanguageSelector();

                // Only the "zh-TW" culture triggers the main window's font enlargement for this
                // tab, with the argument 15.
                if (cultureInfo.Name == "zh-TW")
                    mainWindow.IncreaseFontSizes(this, 15);

                // Re-localises the placeholder only while the user has not yet cleared the box.
                if (m_IsRegisterTextBoxCleared == false)
                    RegisterTextBox.Text = LocaleSetting.GetLocalizedString("welcome.textBox.enterKeyText");

                // The main window updates after this tab has been rebuilt.
                mainWindow.UpdateLocale();
            }
            else
            {
                SelectCurrentLanguage();
            }
        }

        /// <summary>
        /// The edition as its EditionEnum number. Any other value leaves every register control
        /// collapsed and the labels unchanged.
        /// </summary>
        public void InitEdition(int edition) {
            // Every register control, the error and the tooltips are reset first, so each case
            // only turns on what it needs.
            UnregisterButton.Visibility = Visibility.Collapsed;
            RegisterTextBox.Visibility = Visibility.Collapsed;
            RegisterButton.Visibility = Visibility.Collapsed;
            ErrorInvalidUpgradeKey.Visibility = Visibility.Collapsed;
            SteamText.Visibility = Visibility.Collapsed;
            AutoHide.ToolTip = null;
            AutoOnline.ToolTip = null;
            AutoValidate.ToolTip = null;

            switch (edition) {
                case (int)EditionEnum.Basic:
                    EditionLabel.Content = LocaleSetting.GetLocalizedString("mainWindow.code.editionLabel.basicEdition");
                    RegisterButton.Visibility = Visibility.Visible;
                    RegisterTextBox.Visibility = Visibility.Visible;
                    ProductKeyLabel.Text = "-";
                    // The Basic edition disables the three auto options, gives them explanatory
                    // tooltips and hides auto-validate with its label.
                    AutoHide.IsEnabled = false;
                    AutoOnline.IsEnabled = false;
                    AutoValidate.IsEnabled = false;
                    AutoHide.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                    AutoOnline.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.basic");
                    AutoValidate.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.advanced");
                    AutoValidate.Visibility = Visibility.Collapsed;
                    AutoValidateLabel.Visibility = Visibility.Collapsed;
                    break;
                case (int)EditionEnum.Advanced:
                    EditionLabel.Content = LocaleSetting.GetLocalizedString("mainWindow.code.editionLabel.advancedEdition");
                    UnregisterButton.Visibility = Visibility.Visible;
                    ProductKeyLabel.Text = m_FeatureManager.LicenseKeyString;
                    AutoHide.IsEnabled = true;
                    AutoOnline.IsEnabled = true;
                    // The Advanced edition enables the hide and online options, but auto-validate
                    // stays disabled and hidden.
                    AutoValidate.IsEnabled = false;
                    AutoValidate.ToolTip = LocaleSetting.GetLocalizedString("tab.advanced.tooltip.advanced");
                    AutoValidate.Visibility = Visibility.Collapsed;
                    AutoValidateLabel.Visibility = Visibility.Collapsed;
                    break;
                case (int)EditionEnum.Professional:
                    EditionLabel.Content = LocaleSetting.GetLocalizedString("mainWindow.code.editionLabel.professionalEdition");
                    // The Professional and Developer cases differ only in their edition label;
                    // both show and enable every auto option.
                    UnregisterButton.Visibility = Visibility.Visible;
                    ProductKeyLabel.Text = m_FeatureManager.LicenseKeyString;
                    AutoHide.IsEnabled = true;
                    AutoOnline.IsEnabled = true;
                    AutoValidate.IsEnabled = true;
                    AutoValidate.Visibility = Visibility.Visible;
                    AutoValidateLabel.Visibility = Visibility.Visible;
                    break;
                case (int)EditionEnum.Developer:
                    EditionLabel.Content = LocaleSetting.GetLocalizedString("mainWindow.code.editionLabel.developerEdition");
                    UnregisterButton.Visibility = Visibility.Visible;
                    ProductKeyLabel.Text = m_FeatureManager.LicenseKeyString;
                    AutoHide.IsEnabled = true;
                    AutoOnline.IsEnabled = true;
                    AutoValidate.IsEnabled = true;
                    AutoValidate.Visibility = Visibility.Visible;
                    AutoValidateLabel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the list as "Auto" at index 0 followed by one entry per adapter, and keeps the
        /// stored selection if it still fits (the box, empty until now, cannot hold it). For
        /// example, an old index of 3 with only two adapters (three items) falls back to 0.
        /// </summary>
        private void gpuComboBox_Initialized(object sender, EventArgs e)
        {
            // Reads the saved adapter index before the list is cleared.
            ComboBox cb = sender as ComboBox;
            int adapterIndex = Properties.Settings.Default.AdapterIndex;

            cb.Items.Clear();
            
            ComboBoxItem item = new ComboBoxItem();
            item.Content = "Auto";
            item.HorizontalContentAlignment = HorizontalAlignment.Right;
            cb.Items.Add(item);

            foreach (GraphicsDeviceCaps gdc in GraphicsDeviceCaps.Instances)
            {
                item = new ComboBoxItem();
                // The adapter number is formatted with invariant digits, so the adapter with index
                // 1 shows as its description followed by " (#1)".
                item.Content = gdc.DxgiAdapterDescription + " (#" + gdc.DxgiAdapterIndex.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + ")";
                item.HorizontalContentAlignment = HorizontalAlignment.Right;
                cb.Items.Add(item);
            }

            // List position 0 is "Auto", and position n is the n-th adapter in the order of
            // GraphicsDeviceCaps.Instances.
            cb.SelectedIndex = adapterIndex >= 0 && adapterIndex < cb.Items.Count ? adapterIndex : 0;
        }

        private void SystemInfo_Checked(object sender, RoutedEventArgs e)
        {
            // Handles both check and uncheck, reading the state from the box that raised the
            // event.
            CheckBox checkBox = e.OriginalSource as CheckBox;

            // The monitor box can still be null if this fires while the XAML is loading.
            if (this.monitorSystemInfoCheckbox != null)
            {
                // Only a checked scan box enables system-info monitoring.
                if (checkBox.IsChecked == false)
                    monitorSystemInfoCheckbox.IsEnabled = false;
                else
                    monitorSystemInfoCheckbox.IsEnabled = true;
            }
        }

        private void AutoValidate_Checked(object sender, RoutedEventArgs e)
        {
            // Whether the hide and online boxes can be changed follows the auto-validate box's
            // state.
            CheckBox checkBox = e.OriginalSource as CheckBox;

            // The null checks skip events raised while the XAML is still loading, before these
            // fields are set.
            if (this.AutoValidate != null && this.AutoOnline != null && this.AutoHide != null)
            {
                // Unchecking disables the online and hide options, and checking re-enables them
                // regardless of the edition set by InitEdition.
                if (checkBox.IsChecked == false)
                {
                    AutoOnline.IsEnabled = false;
                    AutoHide.IsEnabled = false;
                }
                else
                {
                    AutoOnline.IsEnabled = true;
                    AutoHide.IsEnabled = true;
                }
            }
        }

    }
}
