using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Gui.Code;
using UICore.Code;

namespace Gui
{
    /// <summary>
    /// Shows the errors that are not shown in a dialog, each until its topic is cleared.
    /// </summary>
    public class NotificationBar : UserControl
    {
        private readonly StackPanel m_Messages = new StackPanel();

        public NotificationBar()
        {
            Content = m_Messages;
            Background = new SolidColorBrush(Color.FromRgb(0xFD, 0xF0, 0xD5));
            Visibility = Visibility.Collapsed;
            // A strip along the window's bottom edge, as tall as its messages; the tabs stay usable.
            VerticalAlignment = VerticalAlignment.Bottom;
            SimpleErrorHandler.Instance.OnError += error => Dispatcher.BeginInvoke(new Action(Update));
            SimpleErrorHandler.Instance.OnErrorsCleared += topic => Dispatcher.BeginInvoke(new Action(Update));
        }

        private void Update()
        {
            m_Messages.Children.Clear();
            foreach (Error error in SimpleErrorHandler.Instance.Errors)
            {
                if (error.Visualization != ErrorVisualization.ModalDialog)
                {
                    m_Messages.Children.Add(new TextBlock { Text = Utils.GetLocalizedErrorMessage(error), Margin = new Thickness(8, 4, 8, 4), TextWrapping = TextWrapping.Wrap });
                }
            }
            Visibility = m_Messages.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
