using System.Windows;
using System.Windows.Controls;

namespace Gui
{
    /// <summary>
    /// A TabControl that announces a change of tab before its content changes, so the old view
    /// can be animated out. A tab without a header is headed by its name less "Tab".
    /// </summary>
    public class AnimatedTabControl : TabControl
    {
        public static readonly RoutedEvent SelectionChangingEvent = EventManager.RegisterRoutedEvent(
            "SelectionChanging", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AnimatedTabControl));

        public event RoutedEventHandler SelectionChanging
        {
            add { AddHandler(SelectionChangingEvent, value); }
            remove { RemoveHandler(SelectionChangingEvent, value); }
        }

        /// <summary>
        /// Set once every tab has been loaded.
        /// </summary>
        public bool initialized { get; set; }

        /// <summary>
        /// The index of the tab that is being selected while SelectionChanging is raised.
        /// </summary>
        public int selectionChangingActive { get; private set; }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            foreach (object item in Items)
            {
                TabItem tab = item as TabItem;
                if (tab != null && tab.Header == null && !string.IsNullOrEmpty(tab.Name))
                {
                    tab.Header = tab.Name.EndsWith("Tab") ? tab.Name.Substring(0, tab.Name.Length - 3) : tab.Name;
                }
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            selectionChangingActive = SelectedIndex;
            RaiseEvent(new RoutedEventArgs(SelectionChangingEvent, this));
            base.OnSelectionChanged(e);
        }
    }
}
