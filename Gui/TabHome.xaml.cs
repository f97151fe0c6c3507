/*
 * Code-behind for the home tab. It starts a full benchmark run shaped by the developer settings
 * and validates an upgrade key typed by the user. A valid key is stored and the main window
 * re-applies the edition. A failed key shows a localized message chosen by the reason it failed.
 * InitEdition switches panels and logos between the Basic layout and the layout for the higher
 * editions.
 */
using System.Windows;
using System.Windows.Controls;
using Gui.Code;
using UICore.Code;

namespace Gui
{
    public partial class TabHome
    {
        private MainWindow mainWindow;

        /// <summary>
        /// The feature manager instance is fetched once, when the control is created, and reused by
        /// every key check.
        /// </summary>
        private UICore.Code.FeatureManager m_FeatureManager = UICore.Code.FeatureManager.getInstance();

        /// <summary>
        /// Stays false until the first focus of the register box, so only that first focus clears
        /// the text.
        /// </summary>
        private bool RegisterTextBox_Cleared = false;

        public void init(MainWindow window)
        {
            mainWindow = window;
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }


        public TabHome()
        {
            InitializeComponent();
        }

        private void RunBenchmarkMain_Click(object sender, RoutedEventArgs e)
        {
            UICore.Code.BenchmarkXmlBuilder xmlBuilder = new UICore.Code.BenchmarkXmlBuilder();
            // Both flags come from the developer feature-level index. For example, index 4 enables
            // Cloud Gate but not Fire Strike, which needs index 5.
            bool FL10Enabled = Gui.Properties.Settings.Default.Developer_FeatureLevelIndex >= 3;
            bool FL11Enabled = Gui.Properties.Settings.Default.Developer_FeatureLevelIndex >= 5;

            // The skip-demos setting chooses which run-all configuration the builder starts from.
            // Both branches pass the same flags.
            if (Gui.Properties.Settings.Default.Developer_SkipDemos == true)
            {
                xmlBuilder.SetInitialXmlRunAllNoDemos(false, false, FL10Enabled, FL11Enabled, false);
            }
            else
            {
                xmlBuilder.SetInitialXmlRunAll(false, false, FL10Enabled, FL11Enabled, false);
            }
            // mainWindow is only set by init, so clicking before init throws a null reference.
            mainWindow.ExecuteBenchmarkRun(xmlBuilder, null);
        }

        /// <summary>
        /// Clicked register button
        /// </summary>
        private void RegisterButton_Click(object sender, RoutedEventArgs e)
        {
            // An error left from an earlier attempt is hidden before the new key is checked.
            ErrorInvalidUpgradeKey.Visibility = Visibility.Collapsed;
            try 
	        {
                // The key is validated without being saved. Only an OK result is handed to
                // SetKeyActivationResult, after which the main window refreshes the edition
                // layout.
                KeyValidationResult keyValidation = m_FeatureManager.ActivateKeyButDontSave(this.RegisterTextBox.Text);
                if (keyValidation.IsOk ) 
                {
                    m_FeatureManager.SetKeyActivationResult(keyValidation);

                   mainWindow.InitEdition(true);
                }
                else
                {
                    // The checks run in this order, so a missing connection is reported even if a
                    // key-type flag is also set. Anything unmatched falls back to the generic
                    // invalid-key text.
                    if (keyValidation.IsNoOnlineConnectionButRequired)
                    {
                        ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("network_problem_pro_validation", "error.");
                    }
                    else if (keyValidation.KeyIsFor3DM11)
                    {
                        ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("upgrade_key_is_for_3dm11", "error.");
                    }
                    else if (keyValidation.KeyIsFor3DMVantage)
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
                // Any exception during validation is reported to the user as an invalid key.
                ErrorInvalidUpgradeKeyLabel.Text = Utils.GetLocalizedString("invalid_upgrade_key", "error.");
                ErrorInvalidUpgradeKey.Visibility = Visibility.Visible;
	        }

            
        }

        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            UriUtility.OpenUpgradeUri();
        }

        private void UpgradeLaterButton_Click(object sender, RoutedEventArgs e)
        {
            // no implementation
        }



        private void RegisterTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clear the text box only the first time that the user clicks it
            if (RegisterTextBox_Cleared == true)
            {
                return;
            }
            ((TextBox)sender).Clear();
            // Set after the first clear, so text typed later survives when the box loses and
            // regains focus.
            RegisterTextBox_Cleared = true;
        }


        public void InitEdition(int edition)
        {
            // Hide or show controls that need to be hidden or shown with different editions
            RegisterPanel.Visibility = Visibility.Collapsed;
            UpgradeButton.Visibility = Visibility.Collapsed;
            WelcomePanel.Visibility = Visibility.Collapsed;
            RunBenchmarkMain.Visibility = Visibility.Collapsed;
            BasicLogo.Visibility = Visibility.Collapsed;
            AdvancedLogo.Visibility = Visibility.Visible;
            SteamText.Visibility = Visibility.Collapsed;
            Registration.Visibility = Visibility.Visible;

            // Everything has first been reset to the non-free layout, so an edition matching no
            // case shows only the advanced logo. The Registration stack sits inside RegisterPanel,
            // so it is visible only for Basic.
            switch (edition)
            {
                case (int)EditionEnum.Basic:
                    RegisterPanel.Visibility = Visibility.Visible;
                    UpgradeButton.Visibility = Visibility.Visible;
                    BasicLogo.Visibility = Visibility.Visible;
                    AdvancedLogo.Visibility = Visibility.Collapsed;
                    break;
                // Advanced, Professional and Developer all get the same layout: the welcome panel
                // and the run button are shown.
                case (int)EditionEnum.Advanced:
                    WelcomePanel.Visibility = Visibility.Visible;
                    RunBenchmarkMain.Visibility = Visibility.Visible;
                    break;
                case (int)EditionEnum.Professional:
                    WelcomePanel.Visibility = Visibility.Visible;
                    RunBenchmarkMain.Visibility = Visibility.Visible;
                    break;
                case (int)EditionEnum.Developer:
                    WelcomePanel.Visibility = Visibility.Visible;
                    RunBenchmarkMain.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
