using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Strip of the auto-hidden anchorables on one side of the manager. Its items are the side's
    /// anchor groups; clicking an anchorable's button shows it in the auto-hide fly-out.
    /// </summary>
    public class LayoutAnchorSideControl : ItemsControl
    {
        /// <summary>The side shown by this control.</summary>
        private readonly LayoutAnchorSide model;

        static LayoutAnchorSideControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutAnchorSideControl), new FrameworkPropertyMetadata(typeof(LayoutAnchorSideControl)));
        }

        internal LayoutAnchorSideControl(LayoutAnchorSide model)
        {
            this.model = model;
            ItemsSource = model.Children;
            AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(OnAnchorClick));
        }

        /// <summary>
        /// Gets the side shown by this control.
        /// </summary>
        public ILayoutElement Model
        {
            get { return model; }
        }

        /// <summary>
        /// Gets the direction of the strip: vertical on the left and right sides.
        /// </summary>
        public Orientation Orientation
        {
            get { return model.Side == AnchorableShowStrategy.Left || model.Side == AnchorableShowStrategy.Right ? Orientation.Vertical : Orientation.Horizontal; }
        }

        private void OnAnchorClick(object sender, RoutedEventArgs e)
        {
            if ((e.OriginalSource as FrameworkElement)?.DataContext is LayoutAnchorable anchorable && model.Root != null)
            {
                model.Root.Manager.ShowAutoHideWindow(anchorable);
            }
        }
    }
}
