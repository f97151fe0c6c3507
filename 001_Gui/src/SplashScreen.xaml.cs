using System;
using System.Windows;
using System.Windows.Controls;
using UICore.Code;
using Gui.Code;
using System.Threading;

namespace Gui
{
    public static class SplashHelper
    {
        private static System.Windows.Window splashWindow = null;

        public static System.Windows.Window SplashWindow 
        {
            get { return splashWindow; }
            set { splashWindow = value; }
        }
        public static void ShowSplashWindow()
        {
            if (splashWindow != null)
            {
                splashWindow.Dispatcher.BeginInvoke(
                    (System.Action)(() => { splashWindow.Close(); }));
            }
            // The splash runs on its own STA thread with its own dispatcher, so ShowDialog blocks
            // only that thread while the main UI keeps loading.
            Thread loadingThread = new Thread(() =>
            {
                SplashWindow = new SplashScreen();
                splashWindow.ShowDialog();
            });
            // WPF windows must be created on an STA thread, or the SplashScreen constructor
            // throws.
            loadingThread.SetApartmentState(ApartmentState.STA);
            loadingThread.Start();
        }
        public static void CloseSplashWindow()
        {
            if (splashWindow != null)
            {
                // Close has to run on the splash window's own dispatcher thread, so it is queued
                // rather than called here.
                splashWindow.Dispatcher.BeginInvoke(
                    (System.Action)(() => { splashWindow.Close(); }));

                if (splashWindow is IDisposable)
                {
                    (splashWindow as IDisposable).Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Interaction logic for SplashScreen.xaml
    /// </summary>
    public partial class SplashScreen : System.Windows.Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
