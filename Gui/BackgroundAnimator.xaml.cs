/*
 * Shows a background image brush that slides sideways with eased motion when move is called. The
 * brush's viewport rectangle is shifted by a fixed amount per step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Artefact.Animation;


namespace Gui
{
    public partial class BackgroundAnimator : UserControl
    {
        private int stepValue;

        public BackgroundAnimator()
        {
            InitializeComponent();
            
            // Low-quality scaling and caching lower the rendering cost of the large tiled brush
            // while it moves.
            RenderOptions.SetBitmapScalingMode(bgImageBrush, BitmapScalingMode.LowQuality);
            RenderOptions.SetCachingHint(bgImageBrush, CachingHint.Cache);

            UserControl_SizeChanged(null, null);
        }

        public void move(int step)
        {
            this.stepValue = step;
            animate();

        }

        private void animate()
        {

            // Eases the viewport toward a 4096x1024 rectangle whose X is -300 times the step. For
            // example, step 2 gives X = -600.
            ArtefactAnimator.AddEase(this.bgImageBrush, TileBrush.ViewportProperty, new Rect(-300 * stepValue, 0, 4096, 1024), 0.85, AnimationTransitions.QuadEaseOut, 0.1);
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            

        }
    }
}
