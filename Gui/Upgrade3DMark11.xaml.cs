/*
 * Dialog offering an upgrade to the given URL. If the URL does not end in "xml", the upgrade
 * button opens it through the shell. Otherwise it starts an updater executable, located via the
 * application's base directory, passing the URL and this assembly's path, and then exits the
 * application. If the updater file is absent, nothing happens and the dialog stays open. The later
 * button just closes the dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using UICore.Code;

namespace Gui
{
    /// <summary>
    /// Interaction logic for Upgrade3DMark11.xaml
    /// </summary>
    public partial class Upgrade3DMark11 : Window
    {
        private const string UPDATER_FILE_NAME = "3dmarkupdate.exe";
        private string m_upgradeUrl;

        public static void ShowDialog(string upgradeUrl)
        {
            var dialog = new Upgrade3DMark11(upgradeUrl);
            dialog.ShowDialog();
        }

        public Upgrade3DMark11(string upgradeUrl)
        {
            m_upgradeUrl = upgradeUrl;
            InitializeComponent();
        }

        private static string QuoteArgument(string value)
        {
            // Embedded double quotes are removed before wrapping, so a value cannot split into
            // extra arguments. Example: a"b becomes "ab", and null becomes "".
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }

        private void UpgradeButton_Click(object sender, RoutedEventArgs e)
        {
            // The check is case-insensitive and matches any URL ending in "xml", not only ".xml".
            if (!m_upgradeUrl.ToLower().EndsWith("xml"))
            {
                using (var process = new Process
                {
                    StartInfo =
                    {
                        UseShellExecute = true,
                        FileName = m_upgradeUrl
                    }
                })
                {
                    process.Start();
                }
            }
            else
            {
                string rootDir = AppDomain.CurrentDomain.BaseDirectory;
                // The updater is looked up in the directory that Directory.GetParent returns for
                // the base directory.
                DirectoryInfo rootDi = Directory.GetParent(rootDir);
                var updaterFile = Path.Combine(rootDi.FullName, UPDATER_FILE_NAME);

                if (File.Exists(updaterFile))
                {
                    var process = new Process
                    {
                        StartInfo =
                        {
                            FileName = updaterFile,
                            Arguments = QuoteArgument(m_upgradeUrl) + " " + QuoteArgument(Assembly.GetExecutingAssembly().Location),
                            WindowStyle = ProcessWindowStyle.Normal
                        }
                    };
                    process.Start();
                    // The process exits right after the updater starts, without waiting for it or
                    // closing the dialog.
                    Environment.Exit(0);
                }
            }
        }

        private void LaterButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
