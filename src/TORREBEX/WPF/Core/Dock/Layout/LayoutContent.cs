using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using App.Docking.Layout;
using TORREBEX.WPF.Core.Dock.Controls;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// A tab of the layout. It holds the plugin (Content), is activated, closed and floated, and
    /// runs the handlers the plugin binds for those moments.
    /// </summary>
    public abstract class LayoutContent : LayoutElement, LayoutContentState
    {
        /// <summary>True while the active content is deactivated because another one is activated.</summary>
        private static bool handingOver;
        private object content;
        private string title;
        private bool isActive;
        private bool isSelected;
        private bool isFilck;
        private bool showTabCloseBox = true;
        private object homePageButton;
        private double floatingWidth;
        private double floatingHeight;
        private Action<LayoutContent, CancelEventArgs> pluginFloating;
        private Action<LayoutContent, EventArgs> pluginFloated;
        private Action<LayoutContent, CancelEventArgs> pluginClosing;
        private Action<LayoutContent, EventArgs> pluginClosed;
        private Action<LayoutContent, PluginOperEventArgs> pluginActiving;
        private Action<LayoutContent, EventArgs> pluginActived;
        private Action<LayoutContent, EventArgs> pluginDeactiving;
        private Action<LayoutContent, EventArgs> pluginDeactived;

        /// <summary>
        /// Raised by Close before the content is removed; a handler can cancel.
        /// </summary>
        public event EventHandler<CancelEventArgs> Closing;

        /// <summary>
        /// Raised by Close after the content has been removed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// The plugin, or the grid holding it while it loads. Not saved with the layout.
        /// </summary>
        [XmlIgnore]
        public object Content
        {
            get { return content; }
            set { SetProperty(ref content, value); }
        }

        /// <summary>
        /// The plugin ID.
        /// </summary>
        public string ContentId { get; set; }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// Set to the plugin's ExtenInfo (DllName, ClassFullName) by PluginBase.
        /// </summary>
        [XmlIgnore]
        public object Tag { get; set; }

        /// <summary>
        /// Whether this is the active content of its layout. Setting true deactivates the one
        /// active before, selects this content in its pane and makes its Content the manager's
        /// ActiveContent.
        /// </summary>
        [XmlIgnore]
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive == value) return;
                var root = Root as LayoutRoot;
                // A pane's selection changing while the manager keeps the activation
                // (DockingManager.WithoutActivation) activates nothing.
                if (value && root != null && root.Manager != null && root.Manager.keepActivation) return;
                if (value)
                {
                    if (root != null && root.ActiveContent != null)
                    {
                        handingOver = true;
                        root.ActiveContent.IsActive = false;
                        handingOver = false;
                    }
                    pluginActiving?.Invoke(this, new PluginOperEventArgs(PluginBase.PluginActivingEvent, this));
                    // The flag is set first, so the selection and manager callbacks below find the
                    // content already active and do not activate it again.
                    isActive = true;
                    var pane = Parent as ILayoutPane;
                    if (pane != null) pane.SelectedContentIndex = pane.IndexOfChild(this);
                    if (root != null)
                    {
                        root.ActiveContent = this;
                        if (root.Manager != null) root.Manager.ActiveContent = Content;
                    }
                    RaisePropertyChanged();
                    pluginActived?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    pluginDeactiving?.Invoke(this, EventArgs.Empty);
                    isActive = false;
                    if (root != null && root.ActiveContent == this) root.ActiveContent = null;
                    // When another content takes over, the manager's ActiveContent passes straight to it.
                    if (!handingOver && root != null && root.Manager != null && root.Manager.ActiveContent == Content) root.Manager.ActiveContent = null;
                    RaisePropertyChanged();
                    pluginDeactived?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Whether this is the selected tab of its pane; kept by the pane.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            internal set { SetProperty(ref isSelected, value); }
        }

        public bool CanClose { get; set; } = true;

        public bool CanFloat { get; set; } = true;

        /// <summary>
        /// Whether the tab flickers.
        /// </summary>
        [XmlIgnore]
        public bool IsFilck
        {
            get { return isFilck; }
            set { SetProperty(ref isFilck, value); }
        }

        public bool ShowTabCloseBox
        {
            get { return showTabCloseBox; }
            set { SetProperty(ref showTabCloseBox, value); }
        }

        /// <summary>
        /// Extra content shown in the tab header.
        /// </summary>
        public object HomePageButton
        {
            get { return homePageButton; }
            set { SetProperty(ref homePageButton, value); }
        }

        /// <summary>
        /// Width of the float window; the open window follows a change.
        /// </summary>
        public double FloatingWidth
        {
            get { return floatingWidth; }
            set { SetProperty(ref floatingWidth, value); }
        }

        /// <summary>
        /// Height of the float window; the open window follows a change.
        /// </summary>
        public double FloatingHeight
        {
            get { return floatingHeight; }
            set { SetProperty(ref floatingHeight, value); }
        }

        public bool IsFloating => this.FindParent<LayoutFloatingWindow>() != null;

        /// <summary>
        /// The window the content floats in, or null while it is docked.
        /// </summary>
        internal LayoutFloatingWindowControl FloatWindow => this.FindParent<LayoutFloatingWindow>()?.FloatingWindowControl;

        /// <summary>
        /// Index in PreviousContainer to return to.
        /// </summary>
        [XmlIgnore]
        public int PreviousContainerIndex { get; set; }

        /// <summary>
        /// The container to return to when docked back or shown again.
        /// </summary>
        internal ILayoutContainer PreviousContainer { get; set; }

        ILayoutContainer LayoutContentState.PreviousContainer
        {
            get { return PreviousContainer; }
            set { PreviousContainer = value; }
        }

        string LayoutContentState.PreviousContainerId { get; set; }

        ILayoutContainer LayoutContentState.PreviousFloatWindowContainer { get; set; }

        string LayoutContentState.PreviousFloatWindowContainerId { get; set; }

        /// <summary>
        /// Raises Closing; unless a handler cancels, removes the content from the layout, raises
        /// Closed and, when it was active, activates the tab now selected in its pane.
        /// </summary>
        public void Close()
        {
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel) return;
            var root = Root as LayoutRoot;
            var pane = Parent as ILayoutPane;
            bool wasActive = isActive;
            if (wasActive)
            {
                isActive = false;
                if (root != null) root.ActiveContent = null;
                RaisePropertyChanged(nameof(IsActive));
            }
            if (Parent != null) Parent.RemoveChild(this);
            if (root != null) root.CollectGarbage();
            Closed?.Invoke(this, EventArgs.Empty);
            if (!wasActive || root == null) return;
            if (pane != null && pane.Root == root && pane.SelectedContent != null)
                pane.SelectedContent.IsActive = true;
            else if (root.Manager != null)
                root.Manager.ActiveContent = null;
        }

        /// <summary>
        /// Moves the content into a new floating window and opens the window, unless it cannot
        /// float, already floats, or a floating handler cancels. The window exists when the
        /// floated handlers run. Which content is active does not change.
        /// </summary>
        public void Float()
        {
            var anchorable = this as LayoutAnchorable;
            var root = Root as LayoutRoot;
            if (anchorable == null || root == null || !CanFloat || IsFloating) return;
            var args = new CancelEventArgs();
            pluginFloating?.Invoke(this, args);
            if (args.Cancel) return;
            anchorable.RememberPosition();
            var pane = new LayoutAnchorablePane();
            // The content that was active stays active, not the neighbour its old pane selects.
            root.Manager.WithoutActivation(() => pane.Children.Add(anchorable));
            var group = new LayoutAnchorablePaneGroup();
            group.Children.Add(pane);
            var window = new LayoutAnchorableFloatingWindow { RootPanel = group };
            root.CollectGarbage();
            root.FloatingWindows.Add(window);
            root.Manager.CreateFloatingWindow(window);
            pluginFloated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hides the tab strip of the document pane or outer-docked anchorable pane holding this
        /// content.
        /// </summary>
        public void HidePaneTabPanel()
        {
            SetPaneTabPanelVisibility(Visibility.Collapsed);
        }

        /// <summary>
        /// Shows the tab strip of the document pane or outer-docked anchorable pane holding this
        /// content again.
        /// </summary>
        public void ShowPaneTabPanel()
        {
            SetPaneTabPanelVisibility(Visibility.Visible);
        }

        private void SetPaneTabPanelVisibility(Visibility visibility)
        {
            var grid = (Parent as LayoutDocumentPane)?.GetPaneControl()?.GetTabPanelGrid();
            if (Parent is LayoutAnchorablePane anchorablePane && !IsFloating) grid = anchorablePane.GetPaneControl()?.GetTabPanelGrid();
            if (grid != null) grid.Visibility = visibility;
        }

        /// <summary>
        /// The DllName and ClassFullName stored in Tag (also after reading a saved layout).
        /// </summary>
        internal ExtenInfo GetPluginInfo()
        {
            return Tag as ExtenInfo ?? new ExtenInfo();
        }

        /// <summary>
        /// Runs the float-window closing handlers; called by the float window.
        /// </summary>
        internal void OnFloatWindowClosing(CancelEventArgs e)
        {
            pluginClosing?.Invoke(this, e);
        }

        /// <summary>
        /// Runs the float-window closed handlers; called by the float window.
        /// </summary>
        internal void OnFloatWindowClosed()
        {
            pluginClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs the activating and activated handlers without a change of IsActive; for a plugin
        /// linked to its content after the content was activated (the loading placeholder).
        /// </summary>
        internal void RaiseActivation()
        {
            pluginActiving?.Invoke(this, new PluginOperEventArgs(PluginBase.PluginActivingEvent, this));
            pluginActived?.Invoke(this, EventArgs.Empty);
        }

        #region Plugin handlers
        // Each Bind adds a handler and each Remove takes one copy away: before and after floating,
        // float window closing and closed, activating, activated, deactivating and deactivated.

        internal void BindPluginFloatingHandler(Action<LayoutContent, CancelEventArgs> handler)
        {
            pluginFloating += handler;
        }

        internal void BindPluginFloatingRemoveHandler(Action<LayoutContent, CancelEventArgs> handler)
        {
            pluginFloating -= handler;
        }

        internal void BindPluginFloatedHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginFloated += handler;
        }

        internal void BindPluginFloatedRemoveHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginFloated -= handler;
        }

        internal void BindPluginClosingHandler(Action<LayoutContent, CancelEventArgs> handler)
        {
            pluginClosing += handler;
        }

        internal void BindPluginClosingRemoveHandler(Action<LayoutContent, CancelEventArgs> handler)
        {
            pluginClosing -= handler;
        }

        internal void BindPluginClosedHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginClosed += handler;
        }

        internal void BindPluginClosedRemoveHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginClosed -= handler;
        }

        internal void BindPluginActivingHandler(Action<LayoutContent, PluginOperEventArgs> handler)
        {
            pluginActiving += handler;
        }

        internal void BindPluginActivingRemoveHandler(Action<LayoutContent, PluginOperEventArgs> handler)
        {
            pluginActiving -= handler;
        }

        internal void BindPluginActivedHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginActived += handler;
        }

        internal void BindPluginActivedRemoveHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginActived -= handler;
        }

        internal void BindPluginDeactivingHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginDeactiving += handler;
        }

        internal void BindPluginDeactivingRemoveHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginDeactiving -= handler;
        }

        internal void BindPluginDeactivedHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginDeactived += handler;
        }

        internal void BindPluginDeactivedRemoveHandler(Action<LayoutContent, EventArgs> handler)
        {
            pluginDeactived -= handler;
        }
        #endregion
    }
}
