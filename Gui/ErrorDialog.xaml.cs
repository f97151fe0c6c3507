/*
 * Shows errors reported through SimpleErrorHandler in a modal dialog on the WPF UI thread.
 * InitializeErrorListener subscribes a static handler to OnError, and that handler moves each
 * error onto the dispatcher thread if needed. Only errors whose Visualization is ModalDialog get a
 * dialog; the splash window is closed first. After the dialog closes, the error's topic is cleared
 * and fatal errors end the process. The dialog shows the localized message and a copyable detail
 * text, and offers a support link.
 */
using Minotec.BenchmarkUtility;
using Gui.Code;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using UICore.Code;
using System.Windows.Threading;

namespace Gui
{
    /// <summary>
    /// Interaction logic for ErrorDialog.xaml
    /// </summary>
    public partial class ErrorDialog : Window
    {
        private Error error;
        public static void InitializeErrorListener()
        {
            // Each call adds another subscription, so calling this twice would handle every error
            // twice.
            SimpleErrorHandler.Instance.OnError += HandleErrorInUiThread;
        }

        private static void HandleErrorInUiThread(Error error)
        {
            // OnError may fire on any thread. On the UI thread the dialog is shown at once;
            // otherwise BeginInvoke queues it and returns without waiting for the user.
            if (Application.Current.Dispatcher.CheckAccess())
                MaybeShowModalErrorDialog(error);
            else
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate
                                                                                                                {
                                                                                                                    MaybeShowModalErrorDialog(error);
                                                                                                                });
        }

        private static void MaybeShowModalErrorDialog(Error error)
        {
            // Errors with other visualizations are ignored here, and their topic is not cleared.
            if (error.Visualization != ErrorVisualization.ModalDialog)
                return;
            try
            {
                // A failure to close the splash window is swallowed so it cannot stop the error
                // from being shown.
                SplashHelper.CloseSplashWindow();
            }
            catch (Exception)
            {
            }
            // completed stays null when building or showing the dialog throws, and a null result
            // falls back to a plain message box showing the raw localization key.
            bool? completed = null;
            try
            {
                var dialog = new ErrorDialog(error);
                completed = dialog.ShowDialog();
            }
            catch (Exception)
            {
            }
            if (completed == null)
                MessageBox.Show(error.LocalizationKey, "Error");
            // This runs only after the user dismisses the dialog, because ShowDialog blocks.
            SimpleErrorHandler.Instance.ClearErrors(error.Topic);
            if (error.IsFatal)
                Process.GetCurrentProcess().Kill();
        }

        private ErrorDialog(Error error)
        {
            this.error = error;
            InitializeComponent();
            SimpleErrorTextBox.Text = Utils.GetLocalizedErrorMessage(error);

            ErrorMessageTextBox.Text = error.ShortHelpfulMessage + "\n" + error.LongDetailedError;
        }

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(ErrorMessageTextBox.Text);
        }
        private void SupportButton_Click(object sender, RoutedEventArgs e)
        {
            UriUtility.OpenSupportUri(error);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
