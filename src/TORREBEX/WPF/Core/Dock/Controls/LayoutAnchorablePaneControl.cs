using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Tab control of an anchorable pane. Its tabs are trapezoid or rectangle anchorable tabs, as
    /// the manager's TabStyle selects when they are generated.
    /// </summary>
    public class LayoutAnchorablePaneControl : TabControl
    {
        /// <summary>The title expansion property</summary>
        public static readonly DependencyProperty TitleExpansionProperty = DependencyProperty.Register("TitleExpansion", typeof(object), typeof(LayoutAnchorablePaneControl), new FrameworkPropertyMetadata(null));

        /// <summary>The pane shown by this control.</summary>
        private readonly LayoutAnchorablePane model;

        static LayoutAnchorablePaneControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutAnchorablePaneControl), new FrameworkPropertyMetadata(typeof(LayoutAnchorablePaneControl)));
            FocusableProperty.OverrideMetadata(typeof(LayoutAnchorablePaneControl), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Shows the pane's children as tabs. The manager binds the selection to the pane's
        /// SelectedContentIndex (DockingManager.BindPaneSelection).
        /// </summary>
        internal LayoutAnchorablePaneControl(LayoutAnchorablePane model)
        {
            this.model = model;
            model.Attach(this);
            SetBinding(ItemsSourceProperty, new Binding("Children") { Source = model });
        }

        /// <summary>
        /// Gets the pane shown by this control.
        /// </summary>
        public ILayoutElement Model
        {
            get { return model; }
        }

        /// <summary>
        /// Gets or sets the title expansion.
        /// </summary>
        public object TitleExpansion
        {
            get { return GetValue(TitleExpansionProperty); }
            set { SetValue(TitleExpansionProperty, value); }
        }

        /// <summary>
        /// A docked pane shows the caption of its selected anchorable (PART_DockOutCaption); a pane
        /// in a floating window has the window's caption instead.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_DockOutCaption") is FrameworkElement caption && model.FindParent<LayoutFloatingWindow>() == null)
            {
                caption.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The tab strip of the template, hidden and shown by PluginBase.SetPaneTabPanelHidden/Visible.
        /// The template is applied first, so a pane made just now (not yet laid out) has its part.
        /// </summary>
        internal Grid GetTabPanelGrid()
        {
            ApplyTemplate();
            return GetTemplateChild("PART_TabPanelGrid") as Grid;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            if (model.Root != null && model.Root.Manager.TabStyle == TabStyle.Rectangle)
            {
                return new LayoutAnchorablePaneRectangleTabItem();
            }
            return new LayoutAnchorablePaneTrapezoidTabItem();
        }

        /// <summary>
        /// Gives each tab the plugin context menu of its content.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            PluginContextMenu.Attach((FrameworkElement)element, item as LayoutContent, false);
        }

        /// <summary>
        /// The newly selected content becomes the active one; a selection that is only cleared (as
        /// when DockingManager.DetachUIElement empties the control) activates nothing.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (e.AddedItems.Count > 0 && model.SelectedContent != null)
            {
                model.SelectedContent.IsActive = true;
            }
        }

        /// <summary>
        /// A click in the pane activates its selected content.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            if (!e.Handled && model.SelectedContent != null)
            {
                model.SelectedContent.IsActive = true;
            }
        }
    }
}
