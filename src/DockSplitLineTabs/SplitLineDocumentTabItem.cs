/*
 * Tab item for a document pane that draws a thin divider from a template part and keeps the
 * dividers of neighbouring tabs in step with selection and mouse hover. Each handler finds the
 * owning LayoutDocumentPaneControl through the logical tree, maps containers to indexes with its
 * ItemContainerGenerator, and looks at the tab before or after. Every visibility change goes
 * through SetSplitLineVisible, which may act on a sibling rather than this tab. Every tab but the
 * first gets a negative left margin so the tabs overlap, and the margins of all sibling tabs are
 * reset on load and on selection.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TORREBEX.WPF.Core.Dock.Controls;

namespace DockSplitLineTabs
{
    /// <summary>
    /// The named Grid is the divider that SetSplitLineVisible shows and hides; a template without
    /// it still works because lookups fall back to a detached Grid.
    /// </summary>
    [TemplatePart(Name = "PART_TabItemSplitLine", Type = typeof(System.Windows.Controls.Grid))]
    class SplitLineDocumentTabItem : TabItem
    {
        static SplitLineDocumentTabItem()
        {
            // Tabs of this type cannot take keyboard focus by default.
            FocusableProperty.OverrideMetadata(typeof(SplitLineDocumentTabItem), new FrameworkPropertyMetadata(false));
        }
        public SplitLineDocumentTabItem()
        {
            // Later tabs are shifted 24 pixels left so each overlaps the one before it;
            // UpdateTabMargins applies this to every tab but the first.
            this.OverlapMargin = new Thickness(-(24), 0, 0, 0);

            // The initial divider state needs the generated container and its index, so it is
            // worked out once the tab has loaded.
            this.Loaded += SplitLineDocumentTabItem_Loaded;
        }

      

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // No automation peer is created, so the tab is not exposed to UI Automation.
            return null;
        }

        void SplitLineDocumentTabItem_Loaded(object sender, RoutedEventArgs e)
        {
            // Tabs hosted by any other TabControl type are left untouched.
            LayoutDocumentPaneControl tabControl = this.FindLogicalAncestor<TabControl>() as LayoutDocumentPaneControl;
            if (tabControl == null)
                return;


            if (tabControl.ItemContainerGenerator != null)
            {
                int i = tabControl.ItemContainerGenerator.IndexFromContainer(this);
                // The first tab has no tab before it to divide from, so its line is hidden.
                if (i == 0)
                {
                    this.SetSplitLineVisible(this, false);
                }

            }


            //选中
            if (this.IsSelected)
            {
                // A selected tab also hides the next tab's line, so no divider is drawn beside it.
                int i = tabControl.ItemContainerGenerator.IndexFromContainer(this);
                var nextTabItem = tabControl.ItemContainerGenerator.ContainerFromIndex(i + 1) as SplitLineDocumentTabItem;
                if (nextTabItem != null)
                {
                    this.SetSplitLineVisible(nextTabItem, false);
                }
            }


            this.UpdateTabMargins();
        }

        /// <summary>
        /// 设置UI样式
        /// </summary>
        internal void UpdateTabMargins()
        {
            // Recomputes margins for every generated sibling, not only this tab; for three tabs
            // the left margins come out as 0, -24, -24.
            LayoutDocumentPaneControl tabControl = this.FindLogicalAncestor<TabControl>() as LayoutDocumentPaneControl;
            if (tabControl == null)
                return;
            for (int i = 0; i < tabControl.Items.Count; i++)
            {
                // Items with no generated container, or with a container of another type, are
                // skipped.
                if (tabControl.ItemContainerGenerator.ContainerFromIndex(i) is SplitLineDocumentTabItem tabItem)
                {

                    if (i == 0)
                    {
                        tabItem.Margin = new Thickness(0);
                    }
                    else
                        tabItem.Margin = this.OverlapMargin;
                }
            }
        }

        /// <summary>
        /// UpdateTabMargins applies this instance's value to all siblings; the constructor sets it
        /// to -24 on the left.
        /// </summary>
        internal Thickness OverlapMargin;

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // A selected tab keeps the divider state set by selection, so hovering it changes
            // nothing.
            if (IsSelected)
                return;
            // Hovering hides both this tab's line and the next tab's line, clearing the dividers
            // on either side of the hovered tab.
            this.SetSplitLineVisible(this, false);
            LayoutDocumentPaneControl tabControl = this.FindLogicalAncestor<TabControl>() as LayoutDocumentPaneControl;
            if (tabControl != null)
            {
                int i = tabControl.ItemContainerGenerator.IndexFromContainer(this);
                var nextTabItem = tabControl.ItemContainerGenerator.ContainerFromIndex(i + 1) as SplitLineDocumentTabItem;
                if (nextTabItem != null)
                {
                    this.SetSplitLineVisible(nextTabItem, false);
                }
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (IsSelected)
                return;
            LayoutDocumentPaneControl tabControl = this.FindLogicalAncestor<TabControl>() as LayoutDocumentPaneControl;
            if (tabControl == null)
                return;
            
            // This is -1 when the tab is not a generated container of this pane.
            int i = tabControl.ItemContainerGenerator.IndexFromContainer(this);

            // Leaving restores this tab's own line unless it is the first tab.
            if (!this.IsSelected && !this.IsMouseOver)
            {
                if (i!= 0)
                {
                   this.SetSplitLineVisible(this, true);
                } 
            }

            // The restore is undone when the previous tab is selected or still hovered, because a
            // divider beside such a tab stays hidden.
            if (i >0 )
            {
                var pretabItem = tabControl.ItemContainerGenerator.ContainerFromIndex(i - 1) as SplitLineDocumentTabItem;
                if (pretabItem != null)
                {
                    if (pretabItem.IsSelected || pretabItem.IsMouseOver)
                    {
                        this.SetSplitLineVisible(this, false);
                    }
                }
            }
            // The next tab's line comes back unless that tab is selected; past the last tab
            // ContainerFromIndex gives null and this step is skipped.
            var nexttabItem = tabControl.ItemContainerGenerator.ContainerFromIndex(i + 1) as SplitLineDocumentTabItem;
            if (nexttabItem != null)
            {
                if (!nexttabItem.IsSelected)
                {
                    this.SetSplitLineVisible(nexttabItem, true);
                }
            }
        }


        protected override void OnSelected(RoutedEventArgs e)
        {
            base.OnSelected(e);
            // Selection hides this tab's line and the next one's, then resets the margins of all
            // tabs.
            this.UpdateNeighbours(this);
        }

        /// <summary>
        /// 处理左侧分割线显示
        /// </summary>
        internal void UpdateNeighbours(SplitLineDocumentTabItem curTabItem)
        {
            // curTabItem is treated as selected, so its own line and the line of the tab after it
            // are hidden.
            this.SetSplitLineVisible(curTabItem, false);
            LayoutDocumentPaneControl tabControl = this.FindLogicalAncestor<TabControl>() as LayoutDocumentPaneControl;

            if (tabControl != null)
            {
                int curIndex = tabControl.ItemContainerGenerator.IndexFromContainer(curTabItem);

                var nexttabItem = tabControl.ItemContainerGenerator.ContainerFromIndex(curIndex + 1) as SplitLineDocumentTabItem;
                if (nexttabItem != null)
                {
                    this.SetSplitLineVisible(nexttabItem, false);
                }
            }
            this.UpdateTabMargins();
        }

        protected override void OnUnselected(RoutedEventArgs e)
        {
            base.OnUnselected(e);
            // Any exception while updating neighbours is swallowed, so unselecting never passes an
            // error on from here.
            try
            {
                LayoutDocumentPaneControl tabControl = this.FindLogicalAncestor<TabControl>() as LayoutDocumentPaneControl;
                if (tabControl == null)
                    return;
                // Shown first, then hidden again below for the first tab or when the previous tab
                // is selected or hovered.
                this.SetSplitLineVisible(this, true);

                if (tabControl.ItemContainerGenerator == null)
                    return;
                int i = tabControl.ItemContainerGenerator.IndexFromContainer(this);
                if (i == 0)
                {
                    this.SetSplitLineVisible(this, false);
                }
                else if (i > 0)
                {
                    if (tabControl == null || tabControl.ItemContainerGenerator == null)
                        return;
                    var preObj = tabControl.ItemContainerGenerator.ContainerFromIndex(i - 1);
                    if (preObj != null)
                    {
                        SplitLineDocumentTabItem tabItem = preObj as SplitLineDocumentTabItem;
                        if (tabItem != null)
                        {
                            if (tabItem.IsSelected || tabItem.IsMouseOver)
                            {
                                this.SetSplitLineVisible(this, false);
                            }
                        }
                    }
                }
                //下一个显示状态
                // A detached tab (i is -1) has no next tab.
                if (i < 0 || tabControl == null || tabControl.ItemContainerGenerator == null)
                    return;
                // Now that this tab is no longer selected, the next tab's line is shown again,
                // except while the mouse is over that tab.
                var nextObj = tabControl.ItemContainerGenerator.ContainerFromIndex(i + 1);
                if (nextObj != null)
                {
                    SplitLineDocumentTabItem tabItem = nextObj as SplitLineDocumentTabItem;
                    if (tabItem != null)
                    {
                        if (tabItem.IsMouseOver)
                        {
                            this.SetSplitLineVisible(tabItem, false);
                        }
                        else
                        {
                            this.SetSplitLineVisible(tabItem, true);
                        }

                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 设置线条显隐
        /// </summary>
        internal void SetSplitLineVisible(SplitLineDocumentTabItem item, bool isVisible)
        {
            // Visible lines get Z-index 200 within their parent panel so they draw above siblings
            // there; hidden lines drop to 0 and are collapsed so they take no layout space.
            if (isVisible)
            {
                var grid = item.GetTemplateChildX<System.Windows.Controls.Grid>("PART_TabItemSplitLine");
                if (grid != null)
                {
                    Panel.SetZIndex(grid, 200);
                    grid.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                var grid = item.GetTemplateChildX<System.Windows.Controls.Grid>("PART_TabItemSplitLine");
                if (grid != null)
                {
                    Panel.SetZIndex(grid, 0);
                    grid.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 获取模板控件
        /// </summary>
        T GetTemplateChildX<T>(string name) where T : FrameworkElement, new()
        {
            // Falls back to a new, unattached element when the template part is missing, so
            // callers never get null and changes to it have no visible effect.
            T element = this.GetTemplateChild(name) as T;
            if (element == null)
            {
                element = new T();
            }
            return element;
        }
    }
}
