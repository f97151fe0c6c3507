/*
 * Code-behind for the developer tab. When the feature-level combo box is initialized, it trims the
 * list to what the selected graphics device reports and picks a selection, using a saved maximum
 * index to tell whether the available range has changed since the last run. Selection changes are
 * forwarded to the main window only after init has supplied it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Gui.Code;
using UICore.Code;

namespace Gui
{
    public partial class TabDeveloper
    {
        private MainWindow mainWindow;

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        public void init(MainWindow window)
        { mainWindow = window; }

        public TabDeveloper()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
        }

        private void OnDirectXFeatureLevelComboBoxInitialized(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            //Get supported DirectXFeatureLevel.
            DxFeatureLevel supportedDirectXFeatureLevel = Utils.SelectedGraphicsDeviceCaps().DxFeatureLevel;

            // The index is read before any items are removed, so it refers to the full list.
            int previousIndex = comboBox.SelectedIndex; //We restore old index later.

            // Items are removed from the end so the remaining indices stay valid. For example, 9.1
            // keeps one item, 9.2 keeps two and 9.3 keeps three. 10.0 keeps four and 10.1 keeps
            // five. Any other major version keeps all six.
            if (supportedDirectXFeatureLevel.MajorVersion == 9)
            {
                comboBox.Items.RemoveAt(5);
                comboBox.Items.RemoveAt(4);
                comboBox.Items.RemoveAt(3);
                if (supportedDirectXFeatureLevel.MinorVersion < 3)
                {
                    comboBox.Items.RemoveAt(2);
                }
                if (supportedDirectXFeatureLevel.MinorVersion < 2)
                {
                    comboBox.Items.RemoveAt(1);
                }
            }
            else if (supportedDirectXFeatureLevel.MajorVersion == 10)
            {
                comboBox.Items.RemoveAt(5);
                if (supportedDirectXFeatureLevel.MinorVersion == 0)
                {
                    comboBox.Items.RemoveAt(4);
                }
            }

            // It is not valid to select feature level which is not supported. 
            int indexOfHighestSupportedMode = comboBox.Items.Count - 1;
            // The saved value is the highest index from the previous run. If it still matches, the
            // earlier selection is kept. Otherwise, the highest available item is selected and the
            // new maximum is stored.
            if (indexOfHighestSupportedMode == Properties.Settings.Default.Developer_MaxFeatureLevelIndex)
            {
                //Same mode as in previous run. Restore previous index
                comboBox.SelectedIndex = previousIndex;
            }
            else
            {
                //New mode.
                Properties.Settings.Default.Developer_MaxFeatureLevelIndex = indexOfHighestSupportedMode;
                comboBox.SelectedIndex = indexOfHighestSupportedMode;
            }
        }

        private void FeatureLevel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any selection change that happens before init has run is dropped here.
            if (mainWindow != null)
            {
                // No sender allowed, since this functions also
                // when called from mainWindow.
                mainWindow.FeatureLevel_SelectionChanged(null, e);
            }
        }

        public void InitEdition(int edition)
        {
            switch (edition)
            {
                case (int) EditionEnum.Basic:
                    break;
                case (int) EditionEnum.Advanced:
                    break;
                case (int) EditionEnum.Professional:
                    break;
                case (int) EditionEnum.Developer:
                    break;
            }
        }

    }
}
