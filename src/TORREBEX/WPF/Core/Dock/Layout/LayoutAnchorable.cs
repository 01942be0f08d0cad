using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// The content every plugin is shown in: a tab of a document pane, of an outer anchorable pane
    /// or of a floating window, an entry of an anchor side, or hidden.
    /// </summary>
    public class LayoutAnchorable : LayoutContent
    {
        private object pluginTitleExpansion;
        private string imageKey;
        private AnchorableShowStrategy? previousSide;

        /// <summary>
        /// Extra content shown next to the title.
        /// </summary>
        public object PluginTitleExpansion
        {
            get { return pluginTitleExpansion; }
            set { SetProperty(ref pluginTitleExpansion, value); }
        }

        /// <summary>
        /// Key of the tab icon.
        /// </summary>
        public string ImageKey
        {
            get { return imageKey; }
            set { SetProperty(ref imageKey, value); }
        }

        /// <summary>
        /// False while hidden. Setting true shows a hidden anchorable where it was; setting false
        /// hides it.
        /// </summary>
        [XmlIgnore]
        public bool IsVisible
        {
            get { return Parent != null && !(Parent is LayoutRoot); }
            set
            {
                if (!value)
                {
                    Hide(true);
                }
                else if (Parent is LayoutRoot)
                {
                    ReturnToPrevious();
                    RaisePropertyChanged();
                }
            }
        }

        /// <summary>
        /// Moves the anchorable to the root's hidden list, remembering its place.
        /// </summary>
        public void Hide(bool cancelable)
        {
            var root = Root as LayoutRoot;
            if (root == null || Parent == root) return;
            if (IsActive) IsActive = false;
            RememberPosition();
            root.Hidden.Add(this);
            root.CollectGarbage();
            RaisePropertyChanged(nameof(IsVisible));
        }

        /// <summary>
        /// Puts the anchorable into an outer anchorable pane at the given edge of the manager's
        /// layout, reusing the pane already at that edge. A new pane takes PluginDockOutWidthOrHeight:
        /// above 1 it is a size in pixels, between 0 and 1 the share of the panel.
        /// </summary>
        public void AddToLayout(DockingManager manager, AnchorableShowStrategy strategy)
        {
            var panel = manager.Layout.RootPanel;
            bool horizontal = strategy == AnchorableShowStrategy.Left || strategy == AnchorableShowStrategy.Right;
            bool first = strategy == AnchorableShowStrategy.Left || strategy == AnchorableShowStrategy.Top;
            var orientation = horizontal ? Orientation.Horizontal : Orientation.Vertical;
            if (panel.Orientation != orientation)
            {
                // The panel's current row or column moves into an inner panel, which becomes the
                // only child of the turned root panel.
                if (panel.ChildrenCount > 1)
                {
                    var inner = new LayoutPanel { Orientation = panel.Orientation };
                    while (panel.ChildrenCount > 0) inner.Children.Add(panel.Children[0]);
                    panel.Children.Add(inner);
                }
                panel.Orientation = orientation;
            }
            var pane = panel.ChildrenCount == 0 ? null : panel.Children[first ? 0 : panel.ChildrenCount - 1] as LayoutAnchorablePane;
            if (pane == null)
            {
                pane = new LayoutAnchorablePane();
                double size = manager.PluginDockOutWidthOrHeight;
                var length = size > 1 ? new GridLength(size) : size > 0 && size < 1 ? new GridLength(size / (1 - size), GridUnitType.Star) : pane.DockWidth;
                if (horizontal) pane.DockWidth = length;
                else pane.DockHeight = length;
                // The anchorable is in the pane before the pane's control is made, so the control
                // takes the selection without activating it (IsOpenNoActive holds).
                pane.Children.Add(this);
                panel.InsertChildAt(first ? 0 : panel.ChildrenCount, pane);
                return;
            }
            pane.Children.Add(this);
        }

        /// <summary>
        /// Moves the anchorable into the manager's main document pane, unless it already is in a
        /// document pane.
        /// </summary>
        public void DockAsDocument()
        {
            var root = Root as LayoutRoot;
            if (root == null || Parent is LayoutDocumentPane) return;
            root.GetMainDocumentPane().Children.Add(this);
            root.CollectGarbage();
        }

        /// <summary>
        /// Docks a floating anchorable back when it is not to float.
        /// </summary>
        internal void ChangeToDocking(bool isFloat)
        {
            if (!isFloat) Dock();
        }

        /// <summary>
        /// Returns a floating, hidden or auto-hidden anchorable to its previous container at its
        /// previous index while that container is still in the layout; otherwise to the edge it
        /// was docked at, or else to the main document pane. Then selects its tab (it is often
        /// still active, as floating keeps the activation) and activates it.
        /// </summary>
        public void Dock()
        {
            if (Root == null || (Parent is ILayoutPane && !IsFloating)) return;
            ReturnToPrevious();
            var pane = Parent as ILayoutPane;
            if (pane != null) pane.SelectedContentIndex = pane.IndexOfChild(this);
            IsActive = true;
        }

        /// <summary>
        /// True moves an anchorable of an outer anchorable pane to the anchor side of its edge;
        /// false returns an auto-hidden one. Contents of document panes, floating or hidden ones
        /// are left as they are.
        /// </summary>
        internal void SetAutoHidden(bool autoHidden)
        {
            var root = Root as LayoutRoot;
            if (autoHidden)
            {
                if (root == null || !(Parent is LayoutAnchorablePane) || IsFloating) return;
                RememberPosition();
                var group = new LayoutAnchorGroup();
                group.Children.Add(this);
                root.GetSide(previousSide ?? AnchorableShowStrategy.Left).Children.Add(group);
                root.CollectGarbage();
            }
            else if (Parent is LayoutAnchorGroup)
            {
                ReturnToPrevious();
            }
        }

        /// <summary>
        /// Takes title, icon, header extras and float size from the plugin that replaces the
        /// loading placeholder; its tab flags come with PluginBase.LayoutContent. The ContentId
        /// is kept.
        /// </summary>
        internal void SetPropertyByPlugin(PluginBase plugin)
        {
            if (string.IsNullOrEmpty(Title)) Title = string.IsNullOrEmpty(plugin.PluginTitle) ? Msg.PluginNoTitle : plugin.PluginTitle;
            ImageKey = plugin.ImageKey;
            HomePageButton = plugin.HomePageButton;
            FloatingWidth = plugin.FloatWindowWidth;
            FloatingHeight = plugin.FloatWindowHeight;
        }

        /// <summary>
        /// Records the docked place (container, index and edge) the anchorable is leaving. Places
        /// in floating windows and the hidden list are not recorded.
        /// </summary>
        internal void RememberPosition()
        {
            var group = Parent as ILayoutGroup;
            if (group == null || IsFloating) return;
            PreviousContainer = group;
            PreviousContainerIndex = group.IndexOfChild(this);
            previousSide = SideOf(group);
        }

        private void ReturnToPrevious()
        {
            var root = (LayoutRoot)Root;
            var target = PreviousContainer as ILayoutGroup;
            if (target != null && target.Root == root && target.FindParent<LayoutFloatingWindow>() == null)
                target.InsertChildAt(Math.Max(0, Math.Min(PreviousContainerIndex, target.ChildrenCount)), this);
            else if (previousSide.HasValue)
                AddToLayout(root.Manager, previousSide.Value);
            else
                root.GetMainDocumentPane().Children.Add(this);
            root.CollectGarbage();
        }

        /// <summary>
        /// The edge of an anchor group's side, or of an outer anchorable pane judged by its place
        /// before or after the documents in its panel; null for other containers.
        /// </summary>
        private static AnchorableShowStrategy? SideOf(ILayoutContainer container)
        {
            var side = container.Parent as LayoutAnchorSide;
            if (side != null) return side.Side;
            if (!(container is LayoutAnchorablePane)) return null;
            ILayoutElement branch = container;
            var parent = container.Parent;
            while (parent != null && !(parent is LayoutPanel))
            {
                branch = parent;
                parent = parent.Parent;
            }
            var panel = parent as LayoutPanel;
            if (panel == null) return null;
            var documents = panel.Children.FirstOrDefault(c => c is LayoutDocumentPane || c.Descendents().OfType<LayoutDocumentPane>().Any());
            bool before = panel.IndexOfChild(branch) < panel.Children.IndexOf(documents);
            if (panel.Orientation == Orientation.Horizontal)
                return before ? AnchorableShowStrategy.Left : AnchorableShowStrategy.Right;
            return before ? AnchorableShowStrategy.Top : AnchorableShowStrategy.Bottom;
        }
    }
}
