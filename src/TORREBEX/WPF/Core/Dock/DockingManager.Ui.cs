using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using TORREBEX.WPF.Core.Dock.Controls;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock
{
    /// <summary>
    /// The UI factory of the manager: builds the controls that show Layout and tears them down.
    /// </summary>
    public partial class DockingManager
    {
        /// <summary>
        /// The layout whose UI BuildUI made. DetachUI closes its floating windows, since by then
        /// Layout already holds the new root.
        /// </summary>
        private LayoutRoot uiLayout;

        /// <summary>
        /// True while WithoutActivation runs a change; LayoutContent.IsActive then activates nothing.
        /// </summary>
        internal bool keepActivation;

        /// <summary>
        /// Creates the control for a layout element: a LayoutPanelControl for a panel or pane group,
        /// a pane control for a pane, a side control for an anchor side. The manager's pane styles
        /// and templates are applied when set.
        /// </summary>
        internal FrameworkElement CreateUIElementForModel(ILayoutElement model)
        {
            if (model is LayoutPanel || model is LayoutDocumentPaneGroup || model is LayoutAnchorablePaneGroup)
            {
                return new LayoutPanelControl((ILayoutOrientableGroup)model);
            }
            if (model is LayoutDocumentPane documentPane)
            {
                LayoutDocumentPaneControl documentPaneControl = new LayoutDocumentPaneControl(documentPane);
                // The control keeps TabControl's default style key, so its theme style is looked
                // up here by its own type.
                documentPaneControl.Style = GetValue(DocumentPaneControlStyleProperty) as Style ?? TryFindResource(typeof(LayoutDocumentPaneControl)) as Style;
                if (GetValue(DocumentPaneTemplateProperty) is ControlTemplate documentPaneTemplate)
                {
                    documentPaneControl.Template = documentPaneTemplate;
                }
                BindPaneSelection(documentPaneControl, documentPane);
                AddTabHandlers(documentPaneControl);
                return documentPaneControl;
            }
            if (model is LayoutAnchorablePane anchorablePane)
            {
                LayoutAnchorablePaneControl anchorablePaneControl = new LayoutAnchorablePaneControl(anchorablePane);
                BindPaneSelection(anchorablePaneControl, anchorablePane);
                if (GetValue(AnchorablePaneControlStyleProperty) is Style anchorablePaneStyle)
                {
                    anchorablePaneControl.Style = anchorablePaneStyle;
                }
                if (GetValue(AnchorablePaneTemplateProperty) is ControlTemplate anchorablePaneTemplate)
                {
                    anchorablePaneControl.Template = anchorablePaneTemplate;
                }
                AddTabHandlers(anchorablePaneControl);
                anchorablePaneControl.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(DockOutCaption_Click));
                return anchorablePaneControl;
            }
            if (model is LayoutAnchorSide side)
            {
                LayoutAnchorSideControl sideControl = new LayoutAnchorSideControl(side);
                if (GetValue(AnchorSideTemplateProperty) is ControlTemplate sideTemplate)
                {
                    sideControl.Template = sideTemplate;
                }
                return sideControl;
            }
            return null;
        }

        /// <summary>
        /// Binds a pane control's selection TwoWay to its pane's SelectedContentIndex, so a tab
        /// click moves the pane's selection before OnSelectionChanged reads it, and activating a
        /// content selects its tab. The selection a new control takes from its pane is no user's
        /// choice: its OnSelectionChanged activates nothing.
        /// </summary>
        private void BindPaneSelection(Selector paneControl, ILayoutPane pane)
        {
            WithoutActivation(() => paneControl.SetBinding(Selector.SelectedIndexProperty, new Binding("SelectedContentIndex") { Source = pane, Mode = BindingMode.TwoWay }));
        }

        /// <summary>
        /// Runs a change during which a pane control's new selection activates nothing: a new
        /// control taking its pane's selection, or a content moving to another pane or a float
        /// window (LayoutContent.Float, PluginPanel.SplitPaneForContent), whose old pane then
        /// selects a neighbour. The active content stays active.
        /// </summary>
        internal void WithoutActivation(Action change)
        {
            keepActivation = true;
            try
            {
                change();
            }
            finally
            {
                keepActivation = false;
            }
        }

        /// <summary>
        /// A click on a tab's close box (PART_TabCloseBox) closes the tab's content through
        /// MenuCloseCommand. The overflow button of the tab strip (PART_OverFlowButton) drops down,
        /// as DropDownType says, the list of the pane's tabs, where choosing one activates it (which
        /// selects it); the dock button (PART_DockButton) docks the plugin of the selected tab back,
        /// as the context menu's dock item does. The tabs take no focus, so a press does not select
        /// them: a left-button release on a tab (not handled by a button in it) activates its
        /// content, which selects it.
        /// </summary>
        private void AddTabHandlers(Control paneControl)
        {
            paneControl.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((sender, e) =>
            {
                if (e.OriginalSource is Button closeBox && closeBox.Name == "PART_TabCloseBox")
                {
                    MenuCloseCommand.Execute(closeBox.DataContext);
                }
                else if (e.OriginalSource is Button overFlowButton && overFlowButton.Name == "PART_OverFlowButton" && DropDownType == DropDownButtonDropType.ContextMenu)
                {
                    HsContextMenu menu = new HsContextMenu { PlacementTarget = overFlowButton, Placement = PlacementMode.Bottom };
                    foreach (LayoutContent content in ((ItemsControl)sender).Items)
                    {
                        MenuItem item = new MenuItem { Header = content.Title };
                        item.Click += (s, a) => content.IsActive = true;
                        menu.Items.Add(item);
                    }
                    menu.IsOpen = true;
                }
                else if (e.OriginalSource is Button dockButton && dockButton.Name == "PART_DockButton" && ((Selector)sender).SelectedItem is LayoutContent selected)
                {
                    UcfContext.PluginOper.ExecuteDock(PluginContextMenu.PluginOf(selected));
                }
            }));
            paneControl.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler((sender, e) =>
            {
                ItemsControl pane = (ItemsControl)sender;
                if (ItemsControl.ContainerFromElement(pane, (DependencyObject)e.OriginalSource) is TabItem tab && pane.ItemContainerGenerator.ItemFromContainer(tab) is LayoutContent content)
                {
                    content.IsActive = true;
                }
            }));
        }

        /// <summary>
        /// Makes and shows the window of a floating window model. The size comes from the first
        /// content's floating size, else from the panel's default float window size; owner and
        /// taskbar icon follow the manager's float window properties.
        /// </summary>
        internal LayoutFloatingWindowControl CreateFloatingWindow(LayoutAnchorableFloatingWindow model)
        {
            LayoutAnchorableFloatingWindowControl window = new LayoutAnchorableFloatingWindowControl(model, this);
            model.FloatingWindowControl = window;
            LayoutContent content = model.Descendents().OfType<LayoutContent>().FirstOrDefault();
            PluginPanel panel = this as PluginPanel;
            if (content != null && content.FloatingWidth > 0)
            {
                window.Width = content.FloatingWidth;
            }
            else if (panel != null)
            {
                window.Width = panel.FloatWindowDefaultWidth;
            }
            if (content != null && content.FloatingHeight > 0)
            {
                window.Height = content.FloatingHeight;
            }
            else if (panel != null)
            {
                window.Height = panel.FloatWindowDefaultHeight;
            }
            window.ShowInTaskbar = ShowFloatWindowInTaskbar;
            Window owner = SetFloatWindowOwnerToMainWindow && Application.Current != null ? Application.Current.MainWindow : Window.GetWindow(this);
            // A window can only own another once it has been shown.
            if (owner != null && owner.IsLoaded)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            window.Show();
            return window;
        }

        /// <summary>
        /// Closes the window of a floating window model without raising its contents' float
        /// window closing and closed handlers.
        /// </summary>
        internal void CloseFloatingWindow(LayoutFloatingWindow model)
        {
            LayoutFloatingWindowControl window = model.FloatingWindowControl;
            model.FloatingWindowControl = null;
            if (window != null)
            {
                window.CloseSilently();
            }
        }

        /// <summary>
        /// Shows an auto-hidden anchorable in the fly-out; showing the one already shown hides it
        /// unless toggle is false (as when the plugin is activated).
        /// </summary>
        internal void ShowAutoHideWindow(LayoutAnchorable anchorable, bool toggle = true)
        {
            if (GetValue(AutoHideWindowProperty) is LayoutAutoHideWindowControl autoHideWindow)
            {
                autoHideWindow.Show(anchorable, toggle);
            }
        }

        /// <summary>
        /// The boxes of the caption of an outer-docked pane or of the fly-out (DockOutCaptionStyle)
        /// act on the anchorable the caption shows: the menu box opens the context menu its tab
        /// has, the auto-hide box moves a docked anchorable to its side strip and docks an
        /// auto-hidden one back, the close box closes it as the tab's close box does.
        /// </summary>
        internal void DockOutCaption_Click(object sender, RoutedEventArgs e)
        {
            Button box = e.OriginalSource as Button;
            if (!(box?.DataContext is LayoutAnchorable anchorable))
            {
                return;
            }
            switch (box.Name)
            {
                case "PART_DockOutMenuBox":
                    PluginContextMenu.Open(box, anchorable);
                    break;
                case "PART_DockOutAutoHideBox":
                    if (anchorable.Parent is LayoutAnchorGroup) anchorable.Dock();
                    else anchorable.SetAutoHidden(true);
                    break;
                case "PART_DockOutCloseBox":
                    MenuCloseCommand.Execute(anchorable);
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Tears down the UI built for the previous layout: pane controls lose their items, panel
        /// controls stop following their models, the side panels and fly-out are cleared and the
        /// floating windows closed. The document pane controls stop following this manager's
        /// property changes, since their layout may lose its manager.
        /// </summary>
        internal void DetachUI()
        {
            if (GetValue(AutoHideWindowProperty) is LayoutAutoHideWindowControl autoHideWindow)
            {
                autoHideWindow.Hide();
            }
            foreach (DependencyProperty property in new[] { LayoutRootPanelProperty, LeftSidePanelProperty, RightSidePanelProperty, TopSidePanelProperty, BottomSidePanelProperty })
            {
                DetachUIElement(GetValue(property) as FrameworkElement);
                SetValue(property, null);
            }
            SetValue(AutoHideWindowPropertyKey, null);
            if (uiLayout != null)
            {
                foreach (LayoutFloatingWindow floatingWindow in uiLayout.FloatingWindows.ToList())
                {
                    CloseFloatingWindow(floatingWindow);
                }
            }
            uiLayout = null;
            if (PropertyChanged != null)
            {
                foreach (PropertyChangedEventHandler handler in PropertyChanged.GetInvocationList())
                {
                    if (handler.Target is LayoutDocumentPaneControl) PropertyChanged -= handler;
                }
            }
        }

        /// <summary>
        /// Builds the UI of Layout: the root panel, the four side panels, the auto-hide fly-out and
        /// a window for each floating window.
        /// </summary>
        internal void BuildUI()
        {
            uiLayout = Layout;
            FrameworkElement rootPanel = CreateUIElementForModel(uiLayout.RootPanel);
            rootPanel.PreviewMouseDown += LayoutRootPanel_PreviewMouseDown;
            SetValue(LayoutRootPanelProperty, rootPanel);
            SetValue(LeftSidePanelProperty, CreateUIElementForModel(uiLayout.LeftSide));
            SetValue(RightSidePanelProperty, CreateUIElementForModel(uiLayout.RightSide));
            SetValue(TopSidePanelProperty, CreateUIElementForModel(uiLayout.TopSide));
            SetValue(BottomSidePanelProperty, CreateUIElementForModel(uiLayout.BottomSide));
            SetValue(AutoHideWindowPropertyKey, new LayoutAutoHideWindowControl(this));
            foreach (LayoutAnchorableFloatingWindow floatingWindow in uiLayout.FloatingWindows.OfType<LayoutAnchorableFloatingWindow>().ToList())
            {
                CreateFloatingWindow(floatingWindow);
            }
        }

        /// <summary>
        /// A press in the docked layout closes the auto-hide fly-out.
        /// </summary>
        private void LayoutRootPanel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (GetValue(AutoHideWindowProperty) is LayoutAutoHideWindowControl autoHideWindow)
            {
                autoHideWindow.Hide();
            }
        }

        /// <summary>
        /// Disconnects a control made by CreateUIElementForModel from its model. The selection
        /// binding is cleared before the items, so emptying the control does not reset the
        /// model's selection; a document pane also lets go of its slot contents.
        /// </summary>
        internal static void DetachUIElement(FrameworkElement element)
        {
            if (element is LayoutPanelControl panel)
            {
                panel.Detach();
            }
            else if (element is ItemsControl itemsControl)
            {
                BindingOperations.ClearBinding(itemsControl, Selector.SelectedIndexProperty);
                itemsControl.ItemsSource = null;
                (itemsControl as LayoutDocumentPaneControl)?.ReleaseTabPanelContent();
            }
        }

        /// <summary>
        /// Binds the template's presenters to the root panel, the side panels and the fly-out.
        /// The bindings use the properties themselves, not their names.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            BindTemplatePart("PART_LayoutRootPanel", LayoutRootPanelProperty);
            BindTemplatePart("PART_LeftSidePanel", LeftSidePanelProperty);
            BindTemplatePart("PART_RightSidePanel", RightSidePanelProperty);
            BindTemplatePart("PART_TopSidePanel", TopSidePanelProperty);
            BindTemplatePart("PART_BottomSidePanel", BottomSidePanelProperty);
            BindTemplatePart("PART_AutoHideWindow", AutoHideWindowProperty);
        }

        private void BindTemplatePart(string name, DependencyProperty property)
        {
            if (GetTemplateChild(name) is ContentPresenter presenter)
            {
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding { Source = this, Path = new PropertyPath(property) });
            }
        }
    }
}
