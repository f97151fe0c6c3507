/*
 * Code-behind for the edition tab. It forces the edition picked in a combo box and then has the
 * main window re-apply its edition-dependent layout.
 */
using System.Windows;
using System.Windows.Controls;
using Gui.Code;
using UICore.Code;

namespace Gui
{
    public partial class TabEdition
    {
        private MainWindow mainWindow;

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
        }

        public void init(MainWindow window)
        { mainWindow = window; }

        public TabEdition()
        {
            InitializeComponent();
        }

        public void OnSwitchEditionClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            FeatureManager fm = FeatureManager.getInstance();
            // The combo box index is cast directly to EditionEnum, so the item order must match
            // the enum values.
            fm.ForceEdition((EditionEnum)EditionSwitchingComboBox.SelectedIndex);

            if (mainWindow != null)
            {
                mainWindow.InitEdition(true);
            }
        }
    }
}
