/*
 * Runs the desktop application's startup sequence and then hands control to the WPF base class.
 * OnStartup stops at once if another process with the same name is running or the runtime is older
 * than version 4. Otherwise it shows a splash window, installs global error handling, sets the
 * working folder, and then loads version data, system information, locale settings and the stored
 * license key, in that order. Failures while loading system information close the splash and go
 * through the shared error handler. A configuration error during locale loading opens a settings
 * dialog, and startup carries on after it closes.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Xml.XPath;
using UICore.Code;
using Minotec.BenchmarkUtility;
using Minotec.BenchmarkUtility.Utils;

namespace Gui
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Initializes the unhandled exception handler.
        /// </summary>
        private void InitializeUnhandledExceptionHandler()
        {

            // Set the event handler
            AppDomain.CurrentDomain.UnhandledException += delegate(object sender, UnhandledExceptionEventArgs ueea)
                                                              {
                                                                  // Every exception that no code catches in this
                                                                  // application domain is wrapped and passed to the
                                                                  // shared error handler. This is attached early in
                                                                  // OnStartup so that failures in the later startup
                                                                  // steps are also reported.
                                                                  SimpleErrorHandler.Instance.Handle(new ErrorUnhandledException(sender, ueea));
                                                              };
        }

        /// <summary>
        /// Initializes the modal error dialog box.
        /// </summary>
        private void InitializeModalErrorDialogBox() 
        {
            ErrorDialog.InitializeErrorListener();
        }

        /// <summary>
        /// Initializes the current dir.
        /// </summary>
        private void InitializeCurrentDir()
        {
            string myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // The working folder is a subfolder of the user's Documents folder. Relative file
            // paths used after startup resolve there.
            string workingDirPath = Path.Combine(myDocumentsPath, "3DMark");

            if (!Directory.Exists(workingDirPath))
            {
                Directory.CreateDirectory(workingDirPath);
            }

            // Changes the process-wide current directory, so it must happen before any step that
            // opens files by relative path.
            Directory.SetCurrentDirectory(workingDirPath);
        }

        private static void InitializeVersion()
        {
            // Reads version data from this executable's assembly. It must run before
            // VerifySystemInfoVersion is called in OnStartup.
            VersionNumbers.Instance.Initialize(Assembly.GetExecutingAssembly(), false);
        }

        private static void InitializeSystemInfo()
        {
            SystemInfoHolder.Instance.Initialize();
        }

        private static void InitializeLocale()
        {
            LocaleSetting.GetInstance().Init();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            String appName = Process.GetCurrentProcess().ProcessName;
            // The returned list includes this process. A length above 1 therefore means at least
            // one other process with the same name is already running.
            Process[] runningInstances = Process.GetProcessesByName(appName);
            if (runningInstances.Length > 1)
            {
                MessageBox.Show("3DMark already running. Please close it and try again.");
                // Kill ends the process immediately, so base.OnStartup never runs and no window
                // opens.
                Process.GetCurrentProcess().Kill();
                return;
            }

            // Environment.Version reports the common language runtime version, which is 4 for
            // every .NET Framework 4.x release.
            if (System.Environment.Version.Major < 4)
            {
                MessageBox.Show(".NET Framework 4.0 required", "3DMark GUI");
                Process.GetCurrentProcess().Kill();
                return;
            }

            SplashHelper.ShowSplashWindow();

            InitializeUnhandledExceptionHandler();
            InitializeModalErrorDialogBox();
            InitializeCurrentDir();
            InitializeVersion();
            try
            {
                InitializeSystemInfo();
                if (!VersionNumbers.Instance.VerifySystemInfoVersion())
                {
                    SplashHelper.CloseSplashWindow();
                    SimpleErrorHandler.Instance.Handle(
                        new InitializationError(
                            this, 
                            MessageCodeEnum.SYSTEM_INFO_FAILURE,
                            "3DMark - SystemInfo failure", 
                            "Old version of Minotec SystemInfo detected. " +
                            "Please verify that version 4.22 or newer is installed properly."));
                }
            }
            catch (Exception)
            {
                SplashHelper.CloseSplashWindow();
                // Any exception while gathering system information is reported, and then
                // Environment.Exit(0) ends the process with exit code 0.
                SimpleErrorHandler.Instance.Handle(
                    new InitializationError(
                        this,
                        MessageCodeEnum.SYSTEM_INFO_FAILURE, 
                        "3DMark - SystemInfo failure",
                        "Initializing Minotec SystemInfo failed. Please verify that version 4.22 or newer is installed properly."));
                Environment.Exit(0);
            }

            try
            {
                InitializeLocale();
            }
            catch (System.Configuration.ConfigurationErrorsException)
            {
                SettingsError errTool = new SettingsError();

                // Centres the settings dialog roughly on the screen that contains point (0,0), but
                // never closer than 100 pixels to its edges. For example, a 1920x1080 screen gives
                // Left = 860 and Top = 440. ShowDialog blocks until the dialog closes.
                System.Drawing.Rectangle b = System.Windows.Forms.Screen.GetBounds(new System.Drawing.Point(0, 0));
                errTool.Left = Math.Max(100, b.Width / 2 - 100);
                errTool.Top = Math.Max(100, b.Height / 2 - 100);
                errTool.ShowDialog();
            }
            // The license check runs after locale loading and before base.OnStartup.
            InitializeLicenseKey();

            base.OnStartup(e);
        }

        /// <summary>
        /// Called to croscheck that we have a valid license key
        /// </summary> 
        private void InitializeLicenseKey()
        {
            FeatureManager.getInstance().CheckStoredKey();
        }
    }
}
