/*
 * Extends DockingManager into a plugin workspace that tracks one main document pane and places
 * PluginBase content into the layout, either as tabs in that pane or docked at an outer edge. The
 * constructor makes sure a document pane group and pane exist and records the pane. AddPlugin,
 * FloatPluginWithSize and SplitPaneForContent each call ConsolidateDocumentPanes first, so the
 * tracked pane is re-pointed if it has left the first pane group. Anchorables that AddPlugin
 * floats are kept in a private collection, and FloatPluginWithSize searches it by ContentId.
 * Setting a non-empty PanelID adds the panel to PluginOper.PluginPanels.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using TORREBEX.WPF.Core.Dock;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 工作区容器，基于DockingManager
    /// </summary>
    [Description("工作区容器")]
    public class PluginPanel : DockingManager
    {
        /// <summary>
        /// 浮动窗口默认宽度
        /// </summary>
        public static readonly DependencyProperty FloatWindowDefaultWidthProperty = DependencyProperty.Register("FloatWindowDefaultWidth", typeof(double), typeof(PluginPanel), new PropertyMetadata(600.00));
        /// <summary>
        /// 浮动窗口默认高度
        /// </summary>
        public static readonly DependencyProperty FloatWindowDefaultHeightProperty = DependencyProperty.Register("FloatWindowDefaultHeight", typeof(double), typeof(PluginPanel), new PropertyMetadata(300.00));

        /// <summary>
        /// True after a main plugin is inserted at index 0 of the main pane in main-plugin mode.
        /// AddPlugin clears it only when it finds that pane empty, and uses it to choose index 1 or
        /// 0 for other documents.
        /// </summary>
        private bool m_ControlMain = false;

        /// <summary>
        /// 获取或设置浮动窗口默认宽度
        /// </summary>
        [Description("获取或设置浮动窗口默认宽度"), Category("浮动窗口")]
        public double FloatWindowDefaultWidth
        {
            get
            {
                // Defaults to 600. AddPlugin does not read this value: it takes floating sizes
                // from each plugin's FloatWindowWidth and FloatWindowHeight.
                return (double)GetValue(FloatWindowDefaultWidthProperty);
            }
            set
            {
                SetValue(FloatWindowDefaultWidthProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口默认高度
        /// </summary>
        [Description("获取或设置浮动窗口默认高度"), Category("浮动窗口")]
        public double FloatWindowDefaultHeight
        {
            get
            {
                // Defaults to 300, and is not read by AddPlugin either.
                return (double)GetValue(FloatWindowDefaultHeightProperty);
            }
            set
            {
                SetValue(FloatWindowDefaultHeightProperty, value);
            }
        }

        /// <summary>
        /// The pane that Normal and Document plugins are added to. AddLayoutDocumentPane sets it,
        /// and ConsolidateDocumentPanes re-points it when it is no longer among the first group's
        /// panes.
        /// </summary>
        private Dock.Layout.LayoutDocumentPane m_layoutDocumentPane;

        /// <summary>
        /// 获取主文档窗格
        /// </summary>
        /// <returns></returns>
        internal LayoutDocumentPane GetMainDocumentPane()
        {
            return m_layoutDocumentPane;
        }

        /// <summary>
        /// 设置主文档窗格
        /// </summary>
        /// <param name="value"></param>
        internal void SetDocumentPane(LayoutDocumentPane value)
        {
            m_layoutDocumentPane = value;
        }

        /// <summary>
        /// 工作区唯一ID
        /// </summary>
        public static readonly DependencyProperty PanelIDProperty = DependencyProperty.Register("PanelID", typeof(string), typeof(PluginPanel), new PropertyMetadata("", new PropertyChangedCallback(OnPanelIDChangedCallback)));

        /// <summary>
        /// 获取或设置工作区唯一ID。
        /// </summary>
        [Description("获取或设置工作区唯一ID。")]
        public string PanelID
        {
            get
            {
                // Defaults to an empty string, which the change callback ignores, so a panel is
                // registered only once a non-empty ID is assigned.
                return (string)GetValue(PanelIDProperty);
            }
            set
            {
                SetValue(PanelIDProperty, value);
            }
        }

        /// <summary>
        /// 设置PanelID属性并将工作区对象放入工作区集合PluginOper.PluginPanels中
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPanelIDChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as PluginPanel;
            // Objects that are not PluginPanel are ignored.
            if (control == null) return;

            if (e.Property.Equals(PanelIDProperty))
            {
                var value = e.NewValue as string;

                // A null or empty new ID registers nothing.
                if (!string.IsNullOrEmpty(value))
                {
                    // The first panel registered under an ID keeps it, and a later panel with the
                    // same ID is not stored. When a panel's ID changes, its entry under the old ID
                    // is not removed here.
                    if (!PluginOper.PluginPanels.ContainsKey(value))
                    {
                        PluginOper.PluginPanels.TryAdd(value, control);
                    }
                }
            }
        }

        // 浮动窗口集合。将插件放入此集合，便于管理
        private ObservableCollection<LayoutAnchorable> m_floatWindowCollect = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PluginPanel()
        {
            // The collection is created before anything else, because AddPlugin and
            // FloatPluginWithSize use it unguarded.
            m_floatWindowCollect = new ObservableCollection<LayoutAnchorable>();

            //确保存在文档窗口
            AddLayoutDocumentPane(this.Layout);

            // Runs after AddLayoutDocumentPane, so m_layoutDocumentPane is already set when the
            // panel is handed to PluginOper.
            PluginOper.SetPluginPanel(this);
        }

        /// <summary>
        /// 转换DockingManager类
        /// </summary>
        /// <param name="manager"></param>
        /// <returns></returns>
        public static PluginPanel ConvertToPluginPanel(DockingManager manager)
        {
            // Returns null when the manager is not a PluginPanel.
            return manager as PluginPanel;
        }

        /// <summary>
        /// 添加文档窗格
        /// </summary>
        /// <param name="layout"></param>
        internal void AddLayoutDocumentPane(LayoutRoot layout)
        {
            //确定根节点下存在一个LayoutDocumentPaneGroup
            Dock.Layout.LayoutDocumentPaneGroup documentPaneGroup = layout.RootPanel.Descendents().OfType<Dock.Layout.LayoutDocumentPaneGroup>().FirstOrDefault();
            // Only the first group found among RootPanel's descendants is used. When there is
            // none, a new group is attached by setting its Parent.
            if (documentPaneGroup == null)
            {
                documentPaneGroup = new Dock.Layout.LayoutDocumentPaneGroup();
                documentPaneGroup.Parent = layout.RootPanel;
            }

            //在LayoutDocumentPaneGroup中添加一个LayoutDocumentPane
            Dock.Layout.LayoutDocumentPane documentPane = documentPaneGroup.Descendents().OfType<Dock.Layout.LayoutDocumentPane>().FirstOrDefault();
            // An existing pane is reused, so calling this more than once does not add panes.
            if (documentPane == null)
            {
                documentPane = new Dock.Layout.LayoutDocumentPane();
                documentPane.Parent = documentPaneGroup;
            }

            // The pane found or created here becomes the target that AddPlugin inserts documents
            // into.
            m_layoutDocumentPane = documentPane;

        }

        /// <summary>
        /// 重建主窗格。支持销毁第一个子元素不是LayoutDocumentPane对象无法正确显示的问题
        /// </summary>
        internal void ConsolidateDocumentPanes()
        {
            // When no group exists, nothing changes and m_layoutDocumentPane keeps its old
            // reference.
            Dock.Layout.LayoutDocumentPaneGroup documentPaneGroup = Layout.RootPanel.Descendents().OfType<Dock.Layout.LayoutDocumentPaneGroup>().FirstOrDefault();

            if (documentPaneGroup != null)
            {
                List<Dock.Layout.LayoutDocumentPane> documentPanes = documentPaneGroup.Descendents().OfType<Dock.Layout.LayoutDocumentPane>().ToList();

                if (documentPanes != null)
                {
                    //存在LayoutDocumentPane
                    var trackedPane = documentPanes.Where(x => x.Equals(m_layoutDocumentPane)).FirstOrDefault();

                    // The tracked pane is missing from the group, for example after it was closed
                    // or dragged away. Tracking then moves to another pane so that later inserts
                    // still reach the layout.
                    if (trackedPane == null)
                    {
                        // This gives the same result as the first element of documentPanes.
                        LayoutDocumentPane mainDocumentPane = documentPaneGroup.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault();
                        if (mainDocumentPane != null)
                        {
                            m_layoutDocumentPane = mainDocumentPane;
                        }
                        else
                        {
                            // The group has no pane at all, so a new one is attached to it and
                            // tracked.
                            mainDocumentPane = new LayoutDocumentPane();
                            mainDocumentPane.Parent = documentPaneGroup;
                            m_layoutDocumentPane = mainDocumentPane;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the pane only when the first group holds exactly one. Zero panes, several panes,
        /// or no group all give null.
        /// </summary>
        private LayoutDocumentPane GetDefaultLayoutDocumentPane()
        {
            Dock.Layout.LayoutDocumentPaneGroup documentPaneGroup = Layout.RootPanel.Descendents().OfType<Dock.Layout.LayoutDocumentPaneGroup>().FirstOrDefault();
            if (documentPaneGroup != null)
            {
                List<Dock.Layout.LayoutDocumentPane> documentPanes = documentPaneGroup.Descendents().OfType<Dock.Layout.LayoutDocumentPane>().ToList();
                if (documentPanes.Count == 1)
                {
                    return documentPanes.FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// 设置新浮动窗口位置和大小
        /// </summary>
        /// <param name="contentID"></param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        internal void FloatPluginWithSize(string contentID, double height, double width)
        {
            // Only anchorables that AddPlugin floated are in m_floatWindowCollect, so an unknown
            // contentID does nothing. Height and width are assigned before Float() is called.
            ConsolidateDocumentPanes();

            foreach (LayoutAnchorable item in m_floatWindowCollect)
            {
                if (item.ContentId == contentID)
                {
                    item.FloatingHeight = height;
                    item.FloatingWidth = width;
                    item.Float();
                }
            }
        }

        /// <summary>
        /// 添加布局内容到工作区中(插件)
        /// </summary>
        /// <param name="content"></param>
        /// <param name="param"></param>
        internal void AddPlugin(PluginBase content, PluginOpenParam param)
        {
            // Re-points the tracked pane before any Children access, so documents never go into a
            // pane that has left the layout.
            ConsolidateDocumentPanes();

            var dock = param.Direction;

            // Normal and Document become tabs in the main pane. The Out* directions go to an edge
            // of the manager through AddToLayout.
            if (dock == DockDirection.Normal || dock == DockDirection.Document)
            {
                var document = new LayoutAnchorable();

                document.PluginTitleExpansion = content.PluginTitleExpansion;
                document.Title = content.PluginTitle;

                // Title precedence is param.PluginTitle, then content.PluginTitle, then
                // Msg.PluginNoTitle. This overrides the assignment a few lines above in every
                // case.
                if (!string.IsNullOrEmpty(param.PluginTitle))
                {
                    //如果OpenParameter参数指定了标题栏信息，则显示指定的标题栏信息
                    document.Title = param.PluginTitle;
                }
                else
                {
                    if (string.IsNullOrEmpty(content.PluginTitle))
                        document.Title = Msg.PluginNoTitle;
                    else
                        document.Title = content.PluginTitle;
                }

                document.HomePageButton = content.HomePageButton;
                document.ImageKey = content.ImageKey;
                document.ContentId = content.PluginID;
                content.IsFlicker = param.IsFlicker;

                document.Content = content;
                content.LayoutContent = document;

                document.ChangeToDocking(param.IsFloat);

                // The floating size comes from the plugin, not from FloatWindowDefaultWidth or
                // FloatWindowDefaultHeight.
                document.FloatingWidth = content.FloatWindowWidth;
                document.FloatingHeight = content.FloatWindowHeight;

                if (IsUseMainPluginMode)
                {
                    // An empty pane cannot still hold a main plugin, so the flag is cleared. The
                    // next non-main document then goes to index 0 instead of index 1.
                    if (m_layoutDocumentPane.Children.Count == 0)
                        m_ControlMain = false;

                    // In main-plugin mode the main plugin always goes to the first tab. Other
                    // plugins go last when IsShowInLastIndex is set; otherwise to the second tab
                    // while a main plugin holds the first, else to the first, so each new non-main
                    // document appears just after the main plugin, ahead of older ones.
                    if (content.IsMainPlugin)
                    {
                        // Example: M (main) opens first and gives [M]. Non-main A then gives [M,
                        // A], and B gives [M, B, A]. The flag stays true if M is closed while
                        // other tabs remain, so later documents still go to index 1.
                        m_layoutDocumentPane.Children.Insert(0, document);
                        m_ControlMain = true;
                    }
                    else
                    {
                        //如果存在MainPlugin则显示到第2个Tab上
                        if (IsShowInLastIndex)
                            m_layoutDocumentPane.Children.Add(document);
                        else if (m_ControlMain)
                            m_layoutDocumentPane.Children.Insert(1, document);
                        else
                            m_layoutDocumentPane.Children.Insert(0, document);
                    }
                }
                else
                {
                    // Without main-plugin mode, documents are always appended as the last tab.
                    m_layoutDocumentPane.Children.Add(document);
                }

                document.DockAsDocument();

                if (param.IsFloat)
                {
                    // Any earlier entry with the same ContentId is replaced. This keeps one
                    // anchorable per ContentId, so FloatPluginWithSize resizes only the newest
                    // one.
                    var fitem = m_floatWindowCollect.FirstOrDefault(x => x.ContentId == document.ContentId);
                    if (fitem != null) m_floatWindowCollect.Remove(fitem);
                    m_floatWindowCollect.Add(document); document.Float();
                }

                // With IsOpenNoActive set, the currently active content stays active.
                if (!param.IsOpenNoActive) document.IsActive = true;
            }
            else
            {
                // The edge-docking branch mirrors the document branch, except that placement is
                // done by AddToLayout instead of pane insertion.
                var document = new LayoutAnchorable();

                document.Title = content.PluginTitle;
                document.Content = content;
                content.LayoutContent = document;

                document.PluginTitleExpansion = content.PluginTitleExpansion;

                if (!string.IsNullOrEmpty(param.PluginTitle))
                {
                    //如果OpenParameter参数指定了标题栏信息，则显示指定的标题栏信息
                    document.Title = param.PluginTitle;
                }
                else
                {
                    if (string.IsNullOrEmpty(content.PluginTitle))
                        document.Title = Msg.PluginNoTitle;
                    else
                        document.Title = content.PluginTitle;
                }

                document.HomePageButton = content.HomePageButton;
                document.ImageKey = content.ImageKey;
                document.ContentId = content.PluginID;
                content.IsFlicker = param.IsFlicker;
                document.Content = content;
                content.LayoutContent = document;

                document.ChangeToDocking(param.IsFloat);

                document.FloatingWidth = content.FloatWindowWidth;
                document.FloatingHeight = content.FloatWindowHeight;

                // For a direction matched by none of these four, AddToLayout is not called, yet
                // the float and activation steps below still run.
                if (dock == DockDirection.OutLeft) { document.AddToLayout(this, AnchorableShowStrategy.Left); }
                else if (dock == DockDirection.OutTop) { document.AddToLayout(this, AnchorableShowStrategy.Top); }
                else if (dock == DockDirection.OutRight) { document.AddToLayout(this, AnchorableShowStrategy.Right); }
                else if (dock == DockDirection.OutBottom) { document.AddToLayout(this, AnchorableShowStrategy.Bottom); }

                if (param.IsFloat)
                {
                    // As in the document branch, an earlier entry with the same ContentId is
                    // replaced.
                    var fitem = m_floatWindowCollect.FirstOrDefault(x => x.ContentId == document.ContentId);
                    if (fitem != null) m_floatWindowCollect.Remove(fitem);
                    m_floatWindowCollect.Add(document);
                    document.Float();
                }

                // As in the document branch, IsOpenNoActive leaves activation unchanged.
                if (!param.IsOpenNoActive) document.IsActive = true;
            }
        }

        /// <summary>
        /// 插入布局内容
        /// </summary>
        /// <param name="content"></param>
        internal void SplitPaneForContent(Dock.Layout.LayoutContent content)
        {
            // Moves content out of the main pane into a second pane beside it. When a second pane
            // already exists, that pane is reduced to this content alone.
            ConsolidateDocumentPanes();

            // Both casts assume the main pane's parent is a layout group, which
            // AddLayoutDocumentPane and ConsolidateDocumentPanes arrange.
            var parentGroupPanel = m_layoutDocumentPane.Parent as ILayoutGroup;
            var orientablePanel = m_layoutDocumentPane.Parent as ILayoutOrientableGroup;
            var contentPane = content.Parent as LayoutDocumentPane;

            // Content that is not currently in the tracked main pane is left where it is.
            if (!(m_layoutDocumentPane.Equals(contentPane))) return;

            //如果主布局文档窗格从属于DocumentPaneGroup，则内容窗格移动后PluginPanel布局会产生问题

            var otherDocumentPane = parentGroupPanel.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault(x => !x.Equals(m_layoutDocumentPane));

            // There is no second pane in the group, so one is created for the content.
            if (otherDocumentPane == null)
            {
                //新建一个文档窗格
                var newDocumentPane = new LayoutDocumentPane();
                // The move keeps the active content active (DockingManager.WithoutActivation).
                WithoutActivation(() => newDocumentPane.Children.Add(content));
                // Horizontal parent: the new pane is placed at index 1, to the right of the main
                // pane.
                if (orientablePanel.Orientation == System.Windows.Controls.Orientation.Horizontal)
                {
                    //内部只有一个左右拆分
                    m_layoutDocumentPane.RemoveChild(content);
                    parentGroupPanel.InsertChildAt(1, newDocumentPane);
                }
                else
                {
                    //内部只有一个上下拆分
                    var groupPanel = new LayoutDocumentPaneGroup() { Orientation = System.Windows.Controls.Orientation.Horizontal, DockWidth = m_layoutDocumentPane.DockWidth, DockHeight = m_layoutDocumentPane.DockHeight };

                    // Vertical parent: a new horizontal group takes index 0 of the parent. The
                    // main pane is moved into it with the new pane after it, so the split is
                    // left-right here too. The group copies the main pane's DockWidth and
                    // DockHeight.
                    m_layoutDocumentPane.RemoveChild(content);
                    parentGroupPanel.InsertChildAt(0, groupPanel);
                    // The main pane object keeps its identity, so m_layoutDocumentPane still
                    // points at it after the move.
                    groupPanel.Children.Add(m_layoutDocumentPane);
                    groupPanel.Children.Insert(1, newDocumentPane);
                }
            }
            else
            {
                // Example: the other pane holds [X, Y]. Inserting gives [content, X, Y], and
                // closing the rest leaves [content].
                var othersToClose = new List<LayoutContent>();
                // Selected at once, so closing the others hands no activation on.
                WithoutActivation(() => { otherDocumentPane.InsertChildAt(0, content); otherDocumentPane.SelectedContentIndex = 0; });
                otherDocumentPane.Descendents().OfType<LayoutContent>().ForEach(x => { if (!x.Equals(content)) othersToClose.Add(x); });
                // The items are gathered into a separate list first, because Close changes the
                // pane's children and they cannot be removed while being enumerated.
                othersToClose.ForEach(x => { x.Close(); });
            }
        }

        #region "用戶參數"
        /// <summary>
        /// 工作区插件是否允许拖动
        /// </summary>
        public static readonly DependencyProperty EnableDragProperty = DependencyProperty.Register("EnableDrag", typeof(bool), typeof(PluginPanel), new PropertyMetadata(true));
        /// <summary>
        /// 工作区插件是否允许拖动
        /// </summary>
        [Description("获取或设置工作区插件是否允许拖动"), Category("工作区")]
        public bool EnableDrag
        {
            get
            {
                // Defaults to true, as do the other three settings in this region.
                return (bool)GetValue(EnableDragProperty);
            }
            set
            {
                SetValue(EnableDragProperty, value);
            }
        }

        /// <summary>
        /// 插件拖动时是否出现停靠指示
        /// </summary>
        public static readonly DependencyProperty EnableDragToProperty = DependencyProperty.Register("EnableDragTo", typeof(bool), typeof(PluginPanel), new PropertyMetadata(true));
        /// <summary>
        /// 获取或设置插件拖动时是否出现停靠指示
        /// </summary>
        [Description("获取或设置插件拖动时是否出现停靠指示"), Category("工作区")]
        public bool EnableDragTo
        {
            get
            {
                // Defaults to true and is stored only as a dependency property here.
                return (bool)GetValue(EnableDragToProperty);
            }
            set
            {
                SetValue(EnableDragToProperty, value);
            }
        }

        /// <summary>
        /// 双击插件Tab或标题栏是否将插件弹出为浮动窗口
        /// </summary>
        public static readonly DependencyProperty DoubleClickedPluginToFloatProperty = DependencyProperty.Register("DoubleClickedPluginToFloat", typeof(bool), typeof(PluginPanel), new PropertyMetadata(true));
        /// <summary>
        /// 获取或设置双击插件Tab或标题栏是否将插件弹出为浮动窗口
        /// </summary>
        [Description("获取或设置双击插件Tab或标题栏是否将插件弹出为浮动窗口"), Category("工作区")]
        public bool DoubleClickedPluginToFloat
        {
            get
            {
                // Defaults to true.
                return (bool)GetValue(DoubleClickedPluginToFloatProperty);
            }
            set
            {
                SetValue(DoubleClickedPluginToFloatProperty, value);
            }
        }

        /// <summary>
        /// 关闭浮动窗口时插件是否返回到Tab容器
        /// </summary>
        public static readonly DependencyProperty FloatWindowRestoreWhenCloseProperty = DependencyProperty.Register("FloatWindowRestoreWhenClose", typeof(bool), typeof(PluginPanel), new PropertyMetadata(true));
        /// <summary>
        /// 获取或设置关闭浮动窗口时插件是否返回到Tab容器
        /// </summary>
        [Description("获取或设置关闭浮动窗口时插件是否返回到Tab容器"), Category("工作区")]
        public bool FloatWindowRestoreWhenClose
        {
            get
            {
                // Defaults to true.
                return (bool)GetValue(FloatWindowRestoreWhenCloseProperty);
            }
            set
            {
                SetValue(FloatWindowRestoreWhenCloseProperty, value);
            }
        }
        #endregion
    }
}
