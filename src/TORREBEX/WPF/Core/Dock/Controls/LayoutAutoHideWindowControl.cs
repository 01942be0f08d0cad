using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Fly-out that shows one auto-hidden anchorable over the docked layout, against the side the
    /// anchorable is hidden on. Its width or height is the manager's PluginDockOutWidthOrHeight:
    /// a ratio of the manager's size up to 1, a size in pixels above.
    /// </summary>
    public class LayoutAutoHideWindowControl : ContentControl
    {
        /// <summary>The manager that owns the fly-out.</summary>
        private readonly DockingManager manager;

        /// <summary>The anchorable shown, or null when hidden.</summary>
        private LayoutAnchorable anchorable;

        /// <summary>The anchor group holding the anchorable shown.</summary>
        private LayoutAnchorGroup group;

        static LayoutAutoHideWindowControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutAutoHideWindowControl), new FrameworkPropertyMetadata(typeof(LayoutAutoHideWindowControl)));
        }

        internal LayoutAutoHideWindowControl(DockingManager manager)
        {
            this.manager = manager;
            Visibility = Visibility.Collapsed;
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(manager.DockOutCaption_Click));
        }

        /// <summary>
        /// Shows the anchorable's content; showing the one already shown hides the fly-out when
        /// toggle is true and leaves it shown otherwise.
        /// </summary>
        internal void Show(LayoutAnchorable value, bool toggle)
        {
            if (value == anchorable)
            {
                if (toggle) Hide();
                return;
            }
            Hide();
            group = value.Parent as LayoutAnchorGroup;
            if (group == null)
            {
                return;
            }
            AnchorableShowStrategy side = ((LayoutAnchorSide)group.Parent).Side;
            double size = manager.PluginDockOutWidthOrHeight;
            if (side == AnchorableShowStrategy.Left || side == AnchorableShowStrategy.Right)
            {
                HorizontalAlignment = side == AnchorableShowStrategy.Left ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                VerticalAlignment = VerticalAlignment.Stretch;
                Width = size > 1 ? size : size * manager.ActualWidth;
                Height = double.NaN;
            }
            else
            {
                HorizontalAlignment = HorizontalAlignment.Stretch;
                VerticalAlignment = side == AnchorableShowStrategy.Top ? VerticalAlignment.Top : VerticalAlignment.Bottom;
                Width = double.NaN;
                Height = size > 1 ? size : size * manager.ActualHeight;
            }
            anchorable = value;
            group.Children.CollectionChanged += Group_CollectionChanged;
            DataContext = value;
            Content = value.Content;
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the fly-out and releases the content it showed.
        /// </summary>
        internal void Hide()
        {
            if (anchorable == null)
            {
                return;
            }
            group.Children.CollectionChanged -= Group_CollectionChanged;
            anchorable = null;
            group = null;
            Content = null;
            DataContext = null;
            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Once the anchorable leaves its anchor group (docked back or closed) the fly-out lets its
        /// content go, so another view can show it.
        /// </summary>
        private void Group_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!group.Children.Contains(anchorable))
            {
                Hide();
            }
        }
    }
}
