using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Floating window of anchorables. Its caption shows the title and the lock, minimise,
    /// maximise and close boxes; the first three are shown as the manager's FloatWindowShow…
    /// properties (and, for minimise and maximise, every plugin's own) say.
    /// </summary>
    [TemplatePart(Name = "PART_Caption", Type = typeof(FrameworkElement))]
    public class LayoutAnchorableFloatingWindowControl : LayoutFloatingWindowControl
    {
        /// <summary>The floating window model.</summary>
        private readonly LayoutAnchorableFloatingWindow model;

        /// <summary>The manager the window belongs to.</summary>
        private readonly DockingManager manager;

        /// <summary>The plugins whose box settings are followed.</summary>
        private readonly List<PluginBase> plugins;

        /// <summary>The content whose floating size the window follows.</summary>
        private readonly LayoutContent firstContent;

        private FrameworkElement caption;

        private FrameworkElement lockBox;

        private FrameworkElement minimizeBox;

        private FrameworkElement maximizeBox;

        internal LayoutAnchorableFloatingWindowControl(LayoutAnchorableFloatingWindow model, DockingManager manager)
        {
            this.model = model;
            this.manager = manager;
            firstContent = Contents.FirstOrDefault();
            plugins = Contents.Select(c => c.Content).OfType<PluginBase>().ToList();
            if (firstContent != null)
            {
                // Window.Title refuses null: a content with no title yet shows an empty one.
                Title = firstContent.Title ?? string.Empty;
                firstContent.PropertyChanged += FirstContent_PropertyChanged;
            }
            Content = manager.CreateUIElementForModel(model.RootPanel);
            manager.AddFloatWindowShowLockBoxChanged(Boxes_Changed);
            manager.AddFloatWindowShowMaximizeBoxChanged(Boxes_Changed);
            manager.AddFloatWindowShowMinimizeBoxChanged(Boxes_Changed);
            manager.PropertyChanged += Manager_PropertyChanged;
            foreach (PluginBase plugin in plugins)
            {
                plugin.AddMaximizeBoxChangedHandler(Boxes_Changed);
                plugin.AddMinimizeBoxChangedHandler(Boxes_Changed);
            }
        }

        /// <summary>
        /// Gets the floating window model shown by this window.
        /// </summary>
        public override ILayoutElement Model
        {
            get { return model; }
        }

        /// <summary>The contents of the floating window.</summary>
        private IEnumerable<LayoutContent> Contents
        {
            get { return model.Descendents().OfType<LayoutContent>(); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            caption = GetTemplateChild("PART_Caption") as FrameworkElement;
            if (caption != null)
            {
                caption.MouseLeftButtonDown += Caption_MouseLeftButtonDown;
                if (firstContent != null)
                {
                    PluginContextMenu.Attach(caption, firstContent, true);
                }
            }
            lockBox = GetTemplateChild("PART_LockBox") as FrameworkElement;
            minimizeBox = GetTemplateChild("PART_MinimizeBox") as FrameworkElement;
            maximizeBox = GetTemplateChild("PART_MaximizeBox") as FrameworkElement;
            if (minimizeBox is ButtonBase minimizeButton)
            {
                minimizeButton.Click += (sender, e) => { if (!IsLocked) WindowState = WindowState.Minimized; };
            }
            if (maximizeBox is ButtonBase maximizeButton)
            {
                maximizeButton.Click += (sender, e) => ToggleMaximized();
            }
            if (GetTemplateChild("PART_CloseBox") is ButtonBase closeButton)
            {
                closeButton.Click += (sender, e) => Close();
            }
            UpdateBoxes();
            UpdateCaption();
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            UpdateCaption();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            UpdateCaption();
        }

        /// <summary>
        /// While the manager's IsFloatWindowCaptionHidden is set, the caption shows only while the
        /// mouse is within FloatWindowCaptionHotFieldHeight of the window's top or over the caption.
        /// </summary>
        private void UpdateCaption()
        {
            if (caption != null)
            {
                bool show = !manager.IsFloatWindowCaptionHidden || (IsMouseOver && (caption.IsMouseOver || Mouse.GetPosition(this).Y < manager.FloatWindowCaptionHotFieldHeight));
                caption.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void Manager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFloatWindowCaptionHidden") UpdateCaption();
        }

        private void Boxes_Changed(object sender, EventArgs e)
        {
            UpdateBoxes();
        }

        /// <summary>
        /// Shows or hides the lock, minimise and maximise boxes.
        /// </summary>
        private void UpdateBoxes()
        {
            if (lockBox != null)
            {
                lockBox.Visibility = manager.FloatWindowShowLockBox ? Visibility.Visible : Visibility.Collapsed;
            }
            if (minimizeBox != null)
            {
                minimizeBox.Visibility = manager.FloatWindowShowMinimizeBox && plugins.All(p => p.FloatWindowShowMinimizeBox) ? Visibility.Visible : Visibility.Collapsed;
            }
            if (maximizeBox != null)
            {
                maximizeBox.Visibility = manager.FloatWindowShowMaximizeBox && plugins.All(p => p.FloatWindowShowMaximizeBox) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void ToggleMaximized()
        {
            if (!IsLocked)
            {
                WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
            }
        }

        /// <summary>
        /// Dragging the caption moves the window, a double-click maximises or restores it (when
        /// the maximise box is shown); neither while locked.
        /// </summary>
        private void Caption_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                if (maximizeBox == null || maximizeBox.Visibility == Visibility.Visible)
                {
                    ToggleMaximized();
                }
            }
            else if (!IsLocked)
            {
                DragMove();
            }
        }

        /// <summary>
        /// The window follows later changes of its content's title (a rename, or the title a plugin
        /// opened behind the loading placeholder brings) and floating size.
        /// </summary>
        private void FirstContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Title")
            {
                Title = firstContent.Title ?? string.Empty;
            }
            else if (e.PropertyName == "FloatingWidth" && firstContent.FloatingWidth > 0)
            {
                Width = firstContent.FloatingWidth;
            }
            else if (e.PropertyName == "FloatingHeight" && firstContent.FloatingHeight > 0)
            {
                Height = firstContent.FloatingHeight;
            }
        }

        /// <summary>
        /// Unless the layout closes the window, each content's float window closing handlers run
        /// and may cancel.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel || IsClosingSilently)
            {
                return;
            }
            foreach (LayoutContent content in Contents.ToList())
            {
                content.OnFloatWindowClosing(e);
                if (e.Cancel)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Unless the layout closed the window, each content is docked back (a PluginPanel with
        /// FloatWindowRestoreWhenClose) or closed; its float window closed handlers run after the
        /// dock, before the close. The floating window model leaves the root.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (firstContent != null)
            {
                firstContent.PropertyChanged -= FirstContent_PropertyChanged;
            }
            manager.RemoveFloatWindowShowLockBoxChanged(Boxes_Changed);
            manager.RemoveFloatWindowShowMaximizeBoxChanged(Boxes_Changed);
            manager.RemoveFloatWindowShowMinimizeBoxChanged(Boxes_Changed);
            manager.PropertyChanged -= Manager_PropertyChanged;
            foreach (PluginBase plugin in plugins)
            {
                plugin.RemoveMaximizeBoxChangedHandler(Boxes_Changed);
                plugin.RemoveMinimizeBoxChangedHandler(Boxes_Changed);
            }
            DockingManager.DetachUIElement(Content as FrameworkElement);
            if (IsClosingSilently)
            {
                return;
            }
            LayoutRoot root = model.Root as LayoutRoot;
            PluginPanel panel = manager as PluginPanel;
            bool restore = panel != null && panel.FloatWindowRestoreWhenClose;
            foreach (LayoutContent content in Contents.ToList())
            {
                if (!restore)
                {
                    // Run before Close, since the plugin unlinks its handlers once closed.
                    content.OnFloatWindowClosed();
                    content.Close();
                }
                // A content whose plugin vetoed closing is docked back too, not left in the
                // floating window model that leaves the root below.
                if (content.IsFloating && content is LayoutAnchorable anchorable)
                {
                    manager.DockAnchorable(anchorable);
                }
                if (restore)
                {
                    content.OnFloatWindowClosed();
                }
            }
            model.FloatingWindowControl = null;
            if (root != null)
            {
                root.FloatingWindows.Remove(model);
            }
        }
    }
}
