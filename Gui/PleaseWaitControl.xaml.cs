/*
 * User control that shows a status message. An optional busy animation is collapsed when not
 * requested, so it takes no layout space.
 */
using System.Windows;
using System.Windows.Controls;

namespace Gui
{
    public partial class PleaseWaitControl : UserControl
    {
        public PleaseWaitControl()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Each call replaces the text and resets the animation, so leaving out the flag hides it.
        /// </summary>
        public void showText(string text, bool animation = false)
        {
            Text.Content = text;

            if (animation)
            {
                Animation.Visibility = Visibility.Visible;
            }
            else
            {
                Animation.Visibility = Visibility.Collapsed;
            }
        }
    }
}
