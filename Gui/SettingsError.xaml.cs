/*
 * Settings error window whose close button closes it and then ends the whole process with exit
 * code 0.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Gui;

namespace Gui
{
    public partial class SettingsError : Window
    {
        public SettingsError()
        {
            InitializeComponent();
        }

        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            Environment.Exit(0);
        }
    }
}
