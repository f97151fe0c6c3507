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
            // The queued close is bound to the old window, not to the field that the new splash
            // thread sets meanwhile.
            System.Windows.Window oldSplashWindow = splashWindow;
            if (oldSplashWindow != null)
            {
                oldSplashWindow.Dispatcher.BeginInvoke(
                    (System.Action)(() => { oldSplashWindow.Close(); }));
            }
            // The splash runs on its own STA thread with its own dispatcher, so ShowDialog blocks
            // only that thread while the main UI keeps loading.
            ManualResetEvent splashCreated = new ManualResetEvent(false);
            Thread loadingThread = new Thread(() =>
            {
                System.Windows.Window window = new SplashScreen();
                SplashWindow = window;
                splashCreated.Set();
                window.ShowDialog();
            });
            // WPF windows must be created on an STA thread, or the SplashScreen constructor
            // throws.
            loadingThread.SetApartmentState(ApartmentState.STA);
            loadingThread.Start();
            // Returns once the field holds the new window, so a CloseSplashWindow that follows
            // finds it.
            splashCreated.WaitOne();
        }
        public static void CloseSplashWindow()
        {
            System.Windows.Window window = splashWindow;
            if (window != null)
            {
                // Close has to run on the splash window's own dispatcher thread, so it is queued
                // rather than called here.
                window.Dispatcher.BeginInvoke(
                    (System.Action)(() => { window.Close(); }));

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
