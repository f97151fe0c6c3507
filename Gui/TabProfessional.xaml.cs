/*
 * Code-behind for a WPF user control that edits settings for a custom run: a single frame number,
 * a frame sequence begin and end, a fixed FPS value and a bitmap output path. Text-changed
 * handlers normalise typed input, turning frame fields into non-negative integer strings and
 * clamping FPS to the range 1 to 100. Any FPS edit also re-normalises the three frame fields. Plus
 * and minus buttons parse the current text and write back a value one higher or lower. Export and
 * render buttons delegate to the MainWindow stored by init.
 */
using Gui.Code;
using UICore.Code;
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Gui
{
    public partial class TabProfessional : UserControl
    {
        /// <summary>
        /// Stays null until init runs, and both the export and render handlers dereference it, so
        /// init must be called before those buttons are used.
        /// </summary>
        private MainWindow mainWindow;

        public void init(MainWindow window)
        {
            mainWindow = window;
        }

        public TabProfessional()
        {
            InitializeComponent();
        }

        private void ExportSavedButton_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ExportSaved();
        }

        private void RenderFrames_Click(object sender, RoutedEventArgs e)
        {
            mainWindow.ExecuteCustomBenchmarkRun(PresetType.Custom, LaunchType.FrameOutput);
        }

        /// <summary>
        /// Strips non-digit characters, then parses with invariant culture. A failed parse, such as
        /// on empty or overflowing text, leaves number at 0, so the result is "0". Math.Max floors
        /// anything negative at 0.
        /// </summary>
        private string ClampTimelineFrameNumber(string frameNumberString)
        {
            int number = 0;
            int.TryParse(Utils.RemoveNonNumbers(frameNumberString), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out number);
            number = Math.Max(0, number);
            return number.ToString(NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Commas are turned into dots before parsing, so "12,5" reads as 12.5. If parsing fails,
        /// TryParse overwrites the 30 initialiser with 0, and the caller receives 0.
        /// </summary>
        private float ParseFixedFps()
        {
            NumberStyles style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint;
            float fps = 30.0f;

            float.TryParse(
                Utils.RemoveNonFloatChars(Utils.ConvertCommasToDots(FixedFps.Text)),
                style,
                NumberFormatInfo.InvariantInfo,
                out fps);

            return fps;
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            // Passes nulls because EnableFixedFpsChanged ignores its arguments. It only syncs the
            // panel with the stored setting.
            EnableFixedFpsChanged(null, null);
        }

        private void FrameNumberChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Assigning Text can raise this handler again. The repeat call settles, because a
            // clamped string clamps to itself.
            textBox.Text = ClampTimelineFrameNumber(textBox.Text);
        }

        private void FixedFpsChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            NumberStyles style = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint;
            float result = 30.0f;

            // The first attempt uses the text with only commas converted. Stripping other
            // characters is a fallback used only if that attempt fails.
            string trimmedText = Utils.ConvertCommasToDots(textBox.Text);
            bool parseSuccess = float.TryParse(
                trimmedText,
                style,
                NumberFormatInfo.InvariantInfo,
                out result
            );

            if (!parseSuccess)
            {
                float.TryParse(
                    Utils.RemoveNonFloatChars(trimmedText),
                    style,
                    NumberFormatInfo.InvariantInfo,
                    out result
                );
            }

            // Clamps the value to the range 1 to 100. For example, 250 becomes 100, and a failed
            // parse (result 0) becomes 1.
            float clampedFps = Math.Min(Math.Max(1.0f, result), 100.0f);
            // Text is rewritten only on a failed first parse or a clamp. This leaves in-progress
            // input such as "12." untouched, since it parses to 12 and is in range; rewriting it
            // to "12" would drop the dot the user just typed.
            if (!parseSuccess || clampedFps != result)
            {
                textBox.Text = clampedFps.ToString(NumberFormatInfo.InvariantInfo);
            }

            // Null checks guard against this handler firing while the XAML is still loading,
            // before these named fields are assigned.
            if (FrameNumber != null)
            {
                FrameNumber.Text = ClampTimelineFrameNumber(FrameNumber.Text);
            }
            if (FrameSequenceBegin != null)
            {
                FrameSequenceBegin.Text = ClampTimelineFrameNumber(FrameSequenceBegin.Text);
            }
            if (FrameSequenceEnd != null)
            {
                FrameSequenceEnd.Text = ClampTimelineFrameNumber(FrameSequenceEnd.Text);
            }
        }

        /// <summary>
        /// Acts only when the text parses as an integer. This handler applies no lower bound of its
        /// own.
        /// </summary>
        private void FrameNumberDecrease_Click(object sender, RoutedEventArgs e)
        {
            int frameNumberInt = 0;
            if (int.TryParse(FrameNumber.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out frameNumberInt))
            {
                FrameNumber.Text = (frameNumberInt - 1).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        private void FrameNumberIncrease_Click(object sender, RoutedEventArgs e)
        {
            int frameNumberInt = 0;
            if (int.TryParse(FrameNumber.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out frameNumberInt))
            {
                FrameNumber.Text = (frameNumberInt + 1).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        private void FrameSequenceBeginDecrease_Click(object sender, RoutedEventArgs e)
        {
            int frameNumberInt = 0;
            if (int.TryParse(FrameSequenceBegin.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out frameNumberInt))
            {
                FrameSequenceBegin.Text = (frameNumberInt - 1).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        private void FrameSequenceBeginIncrease_Click(object sender, RoutedEventArgs e)
        {
            int frameNumberInt = 0;
            if (int.TryParse(FrameSequenceBegin.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out frameNumberInt))
            {
                FrameSequenceBegin.Text = (frameNumberInt + 1).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        private void FrameSequenceEndDecrease_Click(object sender, RoutedEventArgs e)
        {
            int frameNumberInt = 0;
            if (int.TryParse(FrameSequenceEnd.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out frameNumberInt))
            {
                FrameSequenceEnd.Text = (frameNumberInt - 1).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        private void FrameSequenceEndIncrease_Click(object sender, RoutedEventArgs e)
        {
            int frameNumberInt = 0;
            if (int.TryParse(FrameSequenceEnd.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out frameNumberInt))
            {
                FrameSequenceEnd.Text = (frameNumberInt + 1).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Applies no range check here; the 1 to 100 clamp lives in FixedFpsChanged. A failed parse
        /// in ParseFixedFps gives 0, so this writes "-1".
        /// </summary>
        private void FixedFpsDecrease_Click(object sender, RoutedEventArgs e)
        {
            float fps = ParseFixedFps();
            FixedFps.Text = (fps - (1.0f)).ToString(NumberFormatInfo.InvariantInfo);
        }

        private void FixedFpsIncrease_Click(object sender, RoutedEventArgs e)
        {
            float fps = ParseFixedFps();
            FixedFps.Text = (fps + (1.0f)).ToString(NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// The enabled state comes from the saved setting rather than from sender. The null check
        /// covers calls made before the panel exists.
        /// </summary>
        private void EnableFixedFpsChanged(object sender, RoutedEventArgs e)
        {
            if (FixedFpsPanel != null)
            {
                FixedFpsPanel.IsEnabled = Gui.Properties.Settings.Default.Professional_EnableFixedFps;
            }
        }

        private void InitOutputFile(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // The default output is a bitmap named 3dmarkframe.bmp in the process's current
            // directory.
            textBox.Text = Directory.GetCurrentDirectory() + "\\3dmarkframe.bmp";
        }

        private void BrowseOutputFile(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            string filename = "3dmarkframe.bmp";
            string directory = Directory.GetCurrentDirectory();
            // If the current text is not a valid path, the Path calls may throw. In that case the
            // default name and directory declared above are kept.
            try
            {
                filename = Path.GetFileName(OutputFile.Text);
                directory = Path.GetDirectoryName(OutputFile.Text);
            }
            catch (Exception) { }

            fileDialog.Title = LocaleSetting.GetLocalizedString("mainWindow.code.outputFile");
            fileDialog.Filter = LocaleSetting.GetLocalizedString("mainWindow.code.bitmaps") + " (*.bmp)|*.bmp";
            fileDialog.InitialDirectory = directory;
            fileDialog.FileName = filename;

            bool? result = fileDialog.ShowDialog();

            // ShowDialog returns a nullable bool, and only true means the user confirmed a file.
            // Cancel leaves the text unchanged.
            if (result == true)
            {
                OutputFile.Text = fileDialog.FileName;
            }
        }
        public void InitEdition(int edition)
        {
        }
    }
}
