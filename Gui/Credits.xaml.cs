/*
 * Credits window that starts fully transparent and, once loaded, fades in its background and then
 * each grid child one after another.
 */
using System.Windows;
using System.Windows.Controls;
using Artefact.Animation;

namespace Gui
{
    public partial class Credits : Window
    {
        public Credits()
        {
            InitializeComponent();
            foreach (FrameworkElement elem in CreditsGrid.Children)
            {
                elem.Opacity = 0.0;
            }
            bg.Opacity = 0;
        }

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing these lets the window and grid lose their design-time sizing.
            ClearValue(SizeToContentProperty);
            CreditsGrid.ClearValue(WidthProperty);
            CreditsGrid.ClearValue(HeightProperty);
            
            bg.AlphaTo(1,1,AnimationTransitions.QuadEaseInOut,.45);
            
            int elemCount = 0;

            foreach (FrameworkElement elem in CreditsGrid.Children)
            {
                // The first two children fade in together after .25; each later child waits
                // elemCount * .1 + .65, so the third starts at .85 and the fourth at .95.
                if (elemCount < 2)
                {
                    elem.AlphaTo(1, 1, AnimationTransitions.QuadEaseInOut, .25);
                }
                else
                {
                    //Adding some time delay to each element
                    elem.AlphaTo(1, .65, AnimationTransitions.QuadEaseInOut, elemCount * .1 + .65);
                }
                elemCount++;
            }
        }
    }
}
