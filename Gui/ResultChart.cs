/*
 * Renders the plot model into an in-memory PNG with the SkiaSharp exporter and shows that PNG as a
 * bitmap in an image. The constructor wires every property change of the model and every resize of
 * the control to a redraw. A missing model, or a width or height of zero, clears the image
 * instead.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using OxyPlot.SkiaSharp;
using UICore.Code.Monitoring;

namespace Gui
{
    /// <summary>
    /// Shows the chart of its MainPlotModel, drawn into an image whenever the model or the size
    /// changes.
    /// </summary>
    public class ResultChart : UserControl
    {
        /// <summary>
        /// The PNG is rendered at the control's own pixel size, so the image is shown unscaled.
        /// </summary>
        private readonly Image m_Image = new Image { Stretch = System.Windows.Media.Stretch.None };

        public MainPlotModel plotModel { get; private set; }

        public ResultChart()
        {
            plotModel = new MainPlotModel();
            Content = m_Image;
            plotModel.PropertyChanged += (sender, e) => Draw();
            SizeChanged += (sender, e) => Draw();
        }

        public void show()
        {
            Visibility = Visibility.Visible;
        }

        public void hide()
        {
            Visibility = Visibility.Collapsed;
        }

        private void Draw()
        {
            int width = (int)ActualWidth;
            // Height is NaN unless it was set explicitly; a fixed height, such as the 120 that
            // ResultItem gives, wins over the laid-out ActualHeight.
            int height = (int)(double.IsNaN(Height) ? ActualHeight : Height);
            if (plotModel.Model == null || width <= 0 || height <= 0)
            {
                m_Image.Source = null;
                return;
            }
            MemoryStream png = new MemoryStream();
            new PngExporter { Width = width, Height = height }.Export(plotModel.Model, png);
            // The exporter leaves the stream at its end; rewinding lets the decoder read the PNG
            // from the start.
            png.Position = 0;
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad decodes the whole stream during EndInit, so the bitmap does not depend on the
            // stream afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = png;
            bitmap.EndInit();
            m_Image.Source = bitmap;
        }
    }
}
