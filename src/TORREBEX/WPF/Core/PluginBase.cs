/*
 * Hosts a plugin's content in a templated user control and connects it to the docking layout. Once
 * the internal LayoutContent setter runs, the layout's closing, floating, activation and
 * float-window callbacks become routed events raised on the plugin; nearly every raiser logs and
 * swallows handler exceptions. The Loaded handler does its work once per instance: it can wrap the
 * inner template grid in a ScrollViewer, then raises PluginOpening and PluginOpened on a later
 * dispatcher turn. Scaling depends on that ScrollViewer, whose first load captures the unscaled
 * size that Scale and scViewerXLoader multiply. Dependency properties hold tab, float-window and
 * dock-size options; some are pushed to the LayoutContent at once, and the dock-size ones search
 * the panel's layout tree for the pane holding this plugin.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using TORREBEX.WPF.Core.Dock.Layout;
using System.Linq;
using System.Reflection;
using System.Windows.Forms.Integration;
using System.Windows.Shapes;
namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 插件功能基类
    /// </summary>
    [TemplatePart(Name = "Part_Rectangle", Type = typeof(Rectangle))]
    [TemplatePart(Name = "Part_ContentPresenter", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "Part_InnerGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "Part_OutGrid", Type = typeof(Grid))]
    [Description("插件基类")]
    public class PluginBase : UserControl
    {
        #region 变量
        /// <summary>
        /// Backing field for LayoutContent. It stays null until internal code assigns it, so
        /// members that check LayoutContent for null do nothing before then. IsFloat and
        /// IsInMainPane read it without a check and need it assigned first.
        /// </summary>
        private LayoutContent _layout;
        /// <summary>
        /// 获取插件工作区的VS框架实体对象
        /// </summary>
        public LayoutContent LayoutContent
        {
            get { return _layout; }
            internal set
            {
                // The handlers linked to the previous content (or to this one, when assigned twice as
                // AddPlugin does for side panels) are unlinked first, so each event is handled once.
                if (_layout != null) UnLinkLayoutContentEvents(_layout);
                // value must not be null. The next lines dereference it, and by this point the
                // previous content's handlers have already been detached.
                _layout = value;
                // The Tag takes DllName and ClassFullName as they are at this moment, in a new
                // ExtenInfo. Both should therefore be set before the content is assigned, because
                // later changes to either property are not copied into the Tag.
                _layout.Tag = new ExtenInfo() { DllName = DllName, ClassFullName = ClassFullName };
                // The tab options the plugin set before it had a tab are handed to it.
                _layout.IsFilck = IsFlicker;
                _layout.ShowTabCloseBox = ShowTabCloseBox;
                _layout.CanFloat = IsCanFloat;
                LinkLayoutContentEvents(_layout);
            }
        }
        /// <summary>
        /// 链接LayoutContent对象的消息处理
        /// </summary>
        /// <param name="lc"></param>
        private void LinkLayoutContentEvents(LayoutContent lc)
        {
            // Registers two standard events plus eight callbacks through the Bind methods. Each
            // handler here has a matching removal in UnLinkLayoutContentEvents, so the two lists
            // must be changed together whenever a handler is added or dropped.
            lc.Closing += new EventHandler<CancelEventArgs>(LayoutContent_Closing);
            lc.Closed += new EventHandler(LayoutContent_Closed);
            lc.BindPluginFloatingHandler(new Action<LayoutContent, CancelEventArgs>(LayoutContent_PluginFloating));
            lc.BindPluginFloatedHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginFloated));
            lc.BindPluginClosingHandler(new Action<LayoutContent, CancelEventArgs>(LayoutContent_PluginClosing));
            lc.BindPluginClosedHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginClosed));
            lc.BindPluginActivingHandler(new Action<LayoutContent, PluginOperEventArgs>(LayoutContent_PluginActiving));
            lc.BindPluginActivedHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginActived));
            lc.BindPluginDeactivingHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginDeactiving));
            lc.BindPluginDeactivedHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginDeactived));
        }
        /// <summary>
        /// 解除LayoutContent对象的消息处理
        /// </summary>
        /// <param name="lc"></param>
        private void UnLinkLayoutContentEvents(LayoutContent lc)
        {
            // Removal works with freshly created delegates because delegate equality compares
            // target and method. Each -= therefore matches the delegate added in
            // LinkLayoutContentEvents for this same plugin instance.
            lc.Closing -= new EventHandler<CancelEventArgs>(LayoutContent_Closing);
            lc.Closed -= new EventHandler(LayoutContent_Closed);
            lc.BindPluginFloatingRemoveHandler(new Action<LayoutContent, CancelEventArgs>(LayoutContent_PluginFloating));
            lc.BindPluginFloatedRemoveHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginFloated));
            lc.BindPluginClosingRemoveHandler(new Action<LayoutContent, CancelEventArgs>(LayoutContent_PluginClosing));
            lc.BindPluginClosedRemoveHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginClosed));
            lc.BindPluginActivingRemoveHandler(new Action<LayoutContent, PluginOperEventArgs>(LayoutContent_PluginActiving));
            lc.BindPluginActivedRemoveHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginActived));
            lc.BindPluginDeactivingRemoveHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginDeactiving));
            lc.BindPluginDeactivedRemoveHandler(new Action<LayoutContent, EventArgs>(LayoutContent_PluginDeactived));
        }
        /// <summary>
        /// Nothing in this class reads Root. It is only stored here for callers to read.
        /// </summary>
        private ILayoutRoot _root;
        /// <summary>
        /// 获取插件工作区的VS框架根节点对象
        /// </summary>
        public ILayoutRoot Root
        {
            get { return _root; }
            internal set { _root = value; }
        }

        /// <summary>
        /// Stays null until SetParams first runs. That is why GetParams and GetParam check for null
        /// before iterating, and why they return null or default(T) before any parameters are set.
        /// </summary>
        private IList<object> _innerParams;
        /// <summary>
        /// 获取插件参数数组
        /// </summary>
        [Description("插件参数数组")]
        [Browsable(false)]
        public IList<object> InnerParams
        {
            get { return _innerParams; }
            private set { _innerParams = value; }
        }

        private string _dllName;
        /// <summary>
        /// 获取Dll名称
        /// </summary>
        [Description("Dll名称")]
        [Browsable(false)]
        public string DllName
        {
            get { return _dllName; }
            internal set { _dllName = value; }
        }

        /// <summary>
        /// ClassFullName and DllName are copied into the LayoutContent Tag when the content is
        /// assigned, not when these properties change.
        /// </summary>
        private string _classFullName;
        /// <summary>
        /// 获取类全名
        /// </summary>
        [Browsable(false)]
        [Description("插件的类全名，命名空间.类名")]
        public string ClassFullName
        {
            get { return _classFullName; }
            internal set { _classFullName = value; }
        }
        /// <summary>
        /// PluginID is the value GetFloatWindowPluginIds collects for each plugin in a float
        /// window. OnUpdateParamFuc also hands it to the panel's FloatPluginWithSize to identify
        /// this plugin.
        /// </summary>
        private string _pluginID;
        /// <summary>
        /// 获取插件ID
        /// </summary>
        [Description("获取插件ID，插件的唯一ID")]
        [Browsable(false)]
        public string PluginID
        {
            get { return _pluginID; }
            internal set { _pluginID = value; }
        }

        /// <summary>
        /// PluginPanel is filled in the constructor from PluginOper.PluginPanel. IsInMainPane and
        /// OnUpdateParamFuc use it without a null check. scViewerXLoader returns early when it is
        /// null, after it has already captured the base size.
        /// </summary>
        internal static readonly System.Windows.DependencyProperty PluginPanelProperty = System.Windows.DependencyProperty.Register("PluginPanel", typeof(PluginPanel), typeof(PluginBase), new PropertyMetadata(null));
        /// <summary>
        /// 获取或设置插件工作区
        /// </summary>
        [Description("获取或设置插件工作区")]
        internal PluginPanel PluginPanel
        {
            get { return (PluginPanel)GetValue(PluginPanelProperty); }
            set { SetValue(PluginPanelProperty, value); }
        }

        /// <summary>
        /// 插件标题属性
        /// </summary>
        public static readonly DependencyProperty PluginTitleProperty = DependencyProperty.Register("PluginTitle", typeof(string), typeof(PluginBase), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnPluginTitleChanged)));
        /// <summary>
        /// 获取或设置插件标题
        /// </summary>
        [Description("插件标题")]
        public string PluginTitle
        {
            get { return (string)GetValue(PluginTitleProperty); }
            set { SetValue(PluginTitleProperty, value); }
        }
        /// <summary>
        /// 插件标题改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPluginTitleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A change only reaches the tab when a LayoutContent exists. The LayoutContent setter
            // copies the flicker, close-box and float options but not the title, so a title set
            // before the content is assigned is not pushed to the tab by this class.
            PluginBase pb = d as PluginBase;
            if (pb != null)
            {
                if (pb.LayoutContent != null)
                {
                    pb.LayoutContent.Title = (string)e.NewValue;
                }
            }
        }

        /// <summary>
        /// Set true at the end of OnPluginActived and false at the end of OnPluginDeactived, in
        /// both cases after the routed event has been raised. Handlers of those events therefore
        /// still see the previous value.
        /// </summary>
        private bool _isActivated = false;
        /// <summary>
        /// 获取一个值，表示插件是否激活
        /// </summary>
        [Browsable(false)]
        public bool IsActivated
        {
            get { return _isActivated; }
            private set { _isActivated = value; }
        }

        /// <summary>
        /// Only stored here. Nothing in this class reads IsOpenNoActive.
        /// </summary>
        private bool _isOpenNoActive = false;
        /// <summary>
        /// 获取一个值，表示插件是否后台打开
        /// </summary>
        [Browsable(false)]
        public bool IsOpenNoActive
        {
            get { return _isOpenNoActive; }
            internal set { _isOpenNoActive = value; }
        }

        /// <summary>
        /// 插件初始化方法
        /// </summary>
        protected virtual void OnInit()
        {
        }

        /// <summary>
        /// Invoked by SetParams with the rebuilt parameter list after every call. Subclasses
        /// subscribe through the protected EventParamsSet event, whose accessors simply combine and
        /// remove delegates on this field.
        /// </summary>
        private Action<IEnumerable<object>> _eventParamsSet = null;
        /// <summary> 
        /// 插件参数改变事件
        /// </summary>
        protected event Action<IEnumerable<object>> EventParamsSet
        {
            add
            {
                _eventParamsSet += value;
            }
            remove
            {
                _eventParamsSet -= value;
            }
        }

        /// <summary>
        /// 是否已处理过插件加载
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// ScrollViewer是否已处理过加载
        /// </summary>
        private bool _isScrollViewerLoadHandled = false;
        /// <summary>
        /// 插件切入后是否跳过下一次ScrollViewer加载处理
        /// </summary>
        private bool _skipNextScrollViewerLoad = false;
        /// <summary>
        /// 修改缩放比例时原始大小《ScrollViewer》
        /// </summary>
        private Size orgSize = new Size(0, 0);
        /// <summary>
        /// 外层滚动条容器
        /// </summary>
        private ScrollViewer scViewer;
        /// <summary>
        /// The presenter and template grids are null until OnApplyTemplate runs. Scale and
        /// scViewerXLoader use contentPresenter and part_Rectangle directly, so the template must
        /// have been applied before any scaling happens.
        /// </summary>
        private ContentPresenter contentPresenter;
        /// <summary>
        /// Part_OutGrid is the outer container and Part_InnerGrid the inner one. AddScrollViewer
        /// moves the inner grid into a new ScrollViewer placed in the outer grid, and
        /// RefreshScrollViewer moves it back.
        /// </summary>
        private Grid Part_InnerGrid, Part_OutGrid;
        private Rectangle part_Rectangle;
        /// <summary>
        /// 缩放改变时的回调
        /// </summary>
        private Action<double, double, bool> _pluginScaleChanged;
        /// <summary>
        /// The cached scale values are only held for internal callers through the
        /// Get/SetCachedScale methods. Nothing in this class reads them.
        /// </summary>
        private double _cachedScaleX;
        private double _cachedScaleY;
        #endregion

        /// <summary>
        /// 获取插件内容呈现器
        /// </summary>
        public ContentPresenter ContentPresenter
        {
            get { return contentPresenter; }
        }

        /// <summary>
        /// 获取模板中的子元素，不存在时创建一个新实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        private T GetTemplateChild<T>(string name) where T : FrameworkElement, new()
        {
            // When the template lacks the named part, a new detached instance is returned instead
            // of null. Later code can then set properties on it without a null check, but such an
            // element is not in the visual tree, so changes to it show nothing on screen.
            T child = this.GetTemplateChild(name) as T;
            if (child == null)
            {
                child = new T();
            }
            return child;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Each part falls back to a new empty element through GetTemplateChild<T>. Because of
            // this, the grid null checks in PluginBase_Loaded and AddScrollViewer only fail when
            // the template has not been applied at all.
            this.Part_InnerGrid = this.GetTemplateChild<Grid>("Part_InnerGrid");
            this.Part_OutGrid = this.GetTemplateChild<Grid>("Part_OutGrid");
            this.part_Rectangle = this.GetTemplateChild<Rectangle>("Part_Rectangle");
            this.contentPresenter = this.GetTemplateChild<ContentPresenter>("Part_ContentPresenter");
        }

        /// <summary>
        /// 插件加载完成事件处理
        /// </summary>
        private void PluginBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing runs in the designer, so design-time views never build the scroll viewer or
            // raise the opening events.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;
            // 防止业务插件重复初始化
            if (_isLoaded) return;
            // The flag is set before any work is done. If the plugin is unloaded and loaded again,
            // this handler returns at once, so neither the scroll viewer setup nor the opening
            // events are repeated.
            _isLoaded = true;
            // The scroll viewer is also added here, not only in OnIsAddScrollViewerChanged. A
            // value set before the template exists reaches AddScrollViewer while the grids are
            // still null, and that call does nothing. A second call while scViewer is set is
            // ignored.
            if (this.Part_InnerGrid != null && this.Part_OutGrid != null && this.IsAddScrollViewer)
            {
                AddScrollViewer();
            }
            // The opening events are queued on the dispatcher instead of being raised inside
            // Loaded, so they run after this handler returns. PluginOpening and PluginOpened then
            // fire back to back, with only the OutTime call between them.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                OnPluginOpening(new RoutedEventArgs(PluginOpeningEvent, this));
                UcfContext.OutTime("OnPluginOpened");
                OnPluginOpened(new RoutedEventArgs(PluginOpenedEvent, this));
            }));
        }
        /// <summary>
        /// 增加滚动条
        /// </summary>
        private void AddScrollViewer()
        {
            if (this.scViewer == null)
            {
                if (this.Part_InnerGrid != null && this.Part_OutGrid != null)
                {
                    // The inner grid must leave the outer grid first. A WPF element can have only
                    // one parent, so setting it as the ScrollViewer content while it is still a
                    // child would throw.
                    this.Part_OutGrid.Children.Remove(this.Part_InnerGrid);
                    //初始化一个滚动ScrollViewer对象
                    this.scViewer = new ScrollViewer();
                    this.scViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                    this.scViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    this.Part_OutGrid.Children.Add(this.scViewer);
                    this.scViewer.Content = this.Part_InnerGrid;
                    this.scViewer.FocusVisualStyle = null;
                    // The viewer's Loaded handler captures the base size used for scaling. Loaded
                    // can fire again whenever the viewer re-enters the tree, and scViewer_Loaded
                    // decides which of those loads recapture the size.
                    this.scViewer.Loaded += new RoutedEventHandler(scViewer_Loaded);
                }

            }
        }
        /// <summary>
        /// 刷新滚动条
        /// </summary>
        private void RefreshScrollViewer()
        {
            // Reverses AddScrollViewer. The viewer's content is cleared before the viewer is
            // removed, so the inner grid has no parent when it is added back. scViewer becomes
            // null, so Scale returns early until another viewer is added.
            if (this.scViewer != null && this.Part_OutGrid != null)
            {
                this.scViewer.Content = null;
                this.Part_OutGrid.Children.Remove(this.scViewer);
                this.scViewer = null;
                this.Part_OutGrid.Children.Add(this.Part_InnerGrid);
            }
        }
        /// <summary>
        /// 插件打开开始事件处理
        /// </summary>
        [Description("插件打开开始事件")]
        public event System.EventHandler PluginOpening
        {
            // Stored through AddHandler under the registered routed event rather than in a field.
            // The event bubbles, so handlers on ancestor elements also receive it with the plugin
            // as source.
            add { this.AddHandler(PluginOpeningEvent, value); }
            remove { this.RemoveHandler(PluginOpeningEvent, value); }
        }
        /// <summary>
        /// 插件打开开始事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginOpening(RoutedEventArgs e)
        {
            // Any exception from a handler is logged and swallowed. Handlers that come after the
            // throwing one on the route are not invoked for this raise.
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginOpening");
            }
        }
        /// <summary>
        /// 插件打开结束事件处理
        /// </summary>
        [Description("插件打开结束事件")]
        public event RoutedEventHandler PluginOpened
        {
            add { this.AddHandler(PluginOpenedEvent, value); }
            remove { this.RemoveHandler(PluginOpenedEvent, value); }
        }
        /// <summary>
        /// 插件打开结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginOpened(RoutedEventArgs e)
        {
            // The usage record below is sent even when a handler throws, because the catch only
            // logs and execution continues.
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginOpened");
            }
            //统计调用
            if (!string.IsNullOrEmpty(this.PluginTitle))
            {
                UserBehaviorHelper.SetCurrentLocation(new Dictionary<string, string>() { { "name", this.PluginTitle } });
                UserBehaviorHelper.GatherAsync(new Dictionary<string, string>() { 
                { "EVENTTYPE", "显示" },    
                { "name",   this.PluginTitle},
                { "desc", "插件加载："},
            });
            }
        }
        /// <summary>
        /// 执行插件初始化
        /// </summary>
        internal void InvokeInit()
        {
            OnInit();
        }
        /// <summary>
        /// 执行插件打开开始事件
        /// </summary>
        internal void RaisePluginOpening()
        {
            // Lets internal callers raise the opening event outside the Loaded path. If the plugin
            // loads for the first time afterwards, PluginBase_Loaded raises PluginOpening again.
            OnPluginOpening(new RoutedEventArgs(PluginOpeningEvent, this));
        }
        /// <summary>
        /// 将插件添加到插件工作区
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="param"></param>
        internal void OpenInPanel(PluginPanel panel, PluginOpenParam param)
        {
            // Placement is left entirely to the panel's AddPlugin. This method touches neither the
            // plugin's state nor its LayoutContent itself.
            panel.AddPlugin(this, param);
        }

        /// <summary>
        /// 插件切出开始事件处理
        /// </summary>
        [Description("插件切出开始事件")]
        public event EventHandler PluginDeactiving
        {
            add { AddHandler(PluginDeactivingEvent, value); }
            remove { RemoveHandler(PluginDeactivingEvent, value); }
        }
        /// <summary>
        /// 插件切出开始事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginDeactiving(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginDeactiving");
            }
        }

        /// <summary>
        /// Bridges the layout's deactivating callback to the routed PluginDeactiving event. The
        /// layout's EventArgs are not passed on; handlers receive plain RoutedEventArgs with the
        /// plugin as source.
        /// </summary>
        private void LayoutContent_PluginDeactiving(LayoutContent sender, EventArgs e)
        {
            OnPluginDeactiving(new RoutedEventArgs(PluginDeactivingEvent, this));
        }
        /// <summary>
        /// 插件切出结束事件处理
        /// </summary>
        [Description("插件切出结束事件")]
        public event EventHandler PluginDeactived
        {
            add { AddHandler(PluginDeactivedEvent, value); }
            remove { RemoveHandler(PluginDeactivedEvent, value); }
        }
        /// <summary>
        /// 插件切出结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginDeactived(RoutedEventArgs e)
        {
            // Order matters. Handlers run while IsActivated is still true, then the flag is
            // cleared, and only then is the plugin passed to CloseOldestPlugin, which therefore
            // sees the updated flag.
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginDeactived");
            }
            IsActivated = false;
            UcfContext.PluginOper.CloseOldestPlugin(this);
        }

        private void LayoutContent_PluginDeactived(LayoutContent sender, EventArgs e)
        {
            OnPluginDeactived(new RoutedEventArgs(PluginDeactivedEvent, this));
        }
        /// <summary>
        /// 插件切入开始事件处理
        /// </summary>
        [Description("插件切入开始事件")]
        public event EventHandler PluginActiving
        {
            add { AddHandler(PluginActivingEvent, value); }
            remove { RemoveHandler(PluginActivingEvent, value); }
        }

        /// <summary>
        /// 插件切入开始事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginActiving(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginActiving");
            }
        }
        /// <summary>
        /// 插件切重复加载开始事件处理
        /// </summary>
        [Description("插件重复加载事件")]
        public event EventHandler PluginReload
        {
            add { AddHandler(PluginReloadEvent, value); }
            remove { RemoveHandler(PluginReloadEvent, value); }
        }
        /// <summary>
        /// 插件切重复加载开始事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginReload(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginReload");
            }

        }

        /// <summary>
        /// The PluginOperEventArgs from the layout are dropped. The routed PluginActiving event
        /// carries plain RoutedEventArgs, so its handlers have no Cancel flag through which to stop
        /// activation.
        /// </summary>
        private void LayoutContent_PluginActiving(LayoutContent sender, PluginOperEventArgs e)
        {
            OnPluginActiving(new RoutedEventArgs(PluginActivingEvent, this));
        }
        /// <summary>
        /// 插件切入结束事件处理
        /// </summary>
        [Description("插件切入完成事件")]
        public event EventHandler PluginActived
        {
            add { AddHandler(PluginActivedEvent, value); }
            remove { RemoveHandler(PluginActivedEvent, value); }
        }
        /// <summary>
        /// 插件切入结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginActived(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginActived");
            }
            // Same order as deactivation: the flag is set after the handlers have run, then the
            // plugin is passed to CloseOldestPlugin.
            IsActivated = true;
            UcfContext.PluginOper.CloseOldestPlugin(this);

            // LayoutContent is read without a null check, so this method must only run once
            // content has been assigned. That holds when it is reached through
            // LayoutContent_PluginActived. Calling it by name through InvokePluginBaseMethod has
            // the same requirement.
            LayoutDocumentPane documentPane = LayoutContent.Parent as LayoutDocumentPane;
            if (documentPane != null)
            {
                // TitleExpansion is pushed to the enclosing pane group on every activation.
                // Document panes are checked first, then anchorable panes. When the pane has no
                // group, nothing is set and no usage record is made.
                if (documentPane.GetParentOfLayoutDocumentPaneGroup() != null)
                    documentPane.GetParentOfLayoutDocumentPaneGroup().TitleExpansion = this.TitleExpansion;
            }
            else
            {
                LayoutAnchorablePane anchorablePane = LayoutContent.Parent as LayoutAnchorablePane;
                if (anchorablePane != null)
                {
                    if (anchorablePane.GetParentOfLayoutAnchorablePaneGroup() != null)
                        anchorablePane.GetParentOfLayoutAnchorablePaneGroup().TitleExpansion = this.TitleExpansion;
                }
                else
                {
                    // A usage record on activation is made only when the parent is neither a
                    // document pane nor an anchorable pane. Plugins docked in either pane type are
                    // not recorded here.
                    if (!string.IsNullOrEmpty(this.PluginTitle))
                    {
                        UserBehaviorHelper.SetCurrentLocation(new Dictionary<string, string>() { { "name", this.PluginTitle } });
                        UserBehaviorHelper.GatherAsync(new Dictionary<string, string>() { 
                    { "EVENTTYPE", "显示" },    
                    { "name",   this.PluginTitle},
                    { "desc", "插件切入："},
                });
                    }
                }
            }
        }
        /// <summary>
        /// 插件切入结束事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LayoutContent_PluginActived(LayoutContent sender, EventArgs e)
        {
            // The skip flag is set before the handlers run. Once the first ScrollViewer load has
            // been handled, the next load after activation then leaves orgSize alone instead of
            // measuring the viewer again.
            _skipNextScrollViewerLoad = true;
            OnPluginActived(new RoutedEventArgs(PluginActivedEvent, this));
        }
        /// <summary>
        /// 插件激活（使用这个）
        /// </summary>
        public void Activate()
        {
            //激活插件
            if (LayoutContent != null)
            {
                // Handles anchorables and documents alike. Only anchorables get IsVisible set. The
                // auto-hide window is opened only when the parent is a LayoutAnchorGroup and the
                // root has a manager.
                if (LayoutContent is LayoutAnchorable)
                {
                    ((LayoutAnchorable)LayoutContent).IsVisible = true;
                }
                // An auto-hidden anchorable is shown in the auto-hide fly-out, since activation
                // alone would leave it unseen in its side strip.
                if (LayoutContent.Parent is LayoutAnchorGroup && LayoutContent.Root != null && LayoutContent.Root.Manager != null)
                {
                    // The cast assumes that contents held by a LayoutAnchorGroup are anchorables.
                    LayoutContent.Root.Manager.ShowAutoHideWindow((LayoutAnchorable)LayoutContent, false);
                }
                LayoutContent.IsActive = true;
            }
            // PluginReload is raised on every call, even when there is no LayoutContent to
            // activate. Handlers therefore also see repeated activation requests for a plugin that
            // is already open.
            OnPluginReload(new RoutedEventArgs(PluginReloadEvent, this));
        }
        /// <summary>
        /// 操作插件的显示状态
        /// </summary>
        /// <param name="visible"></param>
        internal void SetLayoutVisible(bool visible)
        {
            // Documents ignore the request; only anchorables have a visibility that this method
            // sets.
            if (LayoutContent != null)
            {
                if (LayoutContent is LayoutAnchorable)
                {
                    ((LayoutAnchorable)LayoutContent).IsVisible = visible;
                }
            }
        }
        /// <summary>
        /// 插件显示或者隐藏
        /// </summary>
        public bool IsVisible
        {
            // This declaration hides UIElement.IsVisible, so code that holds the plugin as a
            // UIElement reads WPF's visibility instead. Here the value is false for documents and
            // for a plugin without content; it reflects only an anchorable's IsVisible.
            get
            {
                if (LayoutContent != null)
                {
                    if (LayoutContent is LayoutAnchorable)
                    {
                        return ((LayoutAnchorable)LayoutContent).IsVisible;
                    }
                }
                return false;
            }
            set
            {
                // Setting true goes through Activate, so it also activates the content and raises
                // PluginReload. Setting false hides anchorables only; documents are left as they
                // are.
                if (value == true)
                {
                    Activate();
                }
                else
                {
                    if (LayoutContent != null)
                    {
                        if (LayoutContent is LayoutAnchorable)
                        {
                            ((LayoutAnchorable)LayoutContent).Hide(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 插件关闭开始事件处理
        /// </summary>
        [Description("插件关闭开始事件")]
        public event PluginOperEventHandler PluginClosing
        {
            add { AddHandler(PluginClosingEvent, value); }
            remove { RemoveHandler(PluginClosingEvent, value); }
        }

        /// <summary>
        /// 插件关闭开始事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginClosing(PluginOperEventArgs e)
        {
            // The args are retargeted to PluginClosingEvent with this plugin as source, so args
            // built by a caller, as InvokePluginBaseMethod passes them, still route correctly. A
            // close that is already cancelled skips the handlers. A throwing handler leaves Cancel
            // as it stood.
            e.RoutedEvent = PluginClosingEvent;
            e.Source = this;
            if (!e.Cancel)
            {
                try
                {
                    base.RaiseEvent(e);
                }
                catch (Exception ex)
                {
                    UcfContext.LogException(ex, "OnPluginClosing");
                }
            }
        }
        /// <summary>
        /// 插件关闭结束事件处理
        /// </summary>
        [Description("插件关闭结束事件")]
        public event EventHandler PluginClosed
        {
            add { AddHandler(PluginClosedEvent, value); }
            remove { RemoveHandler(PluginClosedEvent, value); }
        }
        /// <summary>
        /// 插件关闭结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginClosed(RoutedEventArgs e)
        {
            // Handlers run before DataContext is cleared, so they can still reach the plugin's
            // data. Afterwards the plugin is passed to UpdateOpenedPluginsList.
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginClosed");
            }
            // Clearing the local DataContext drops the data object from this plugin and from every
            // descendant that inherits it.
            if (this.DataContext != null)
            {
                this.DataContext = null;
            }
            UcfContext.PluginOper.UpdateOpenedPluginsList(this);
        }
        /// <summary>
        /// 插件关闭开始事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LayoutContent_Closing(object sender, CancelEventArgs e)
        {
            // The layout's current cancel flag is passed into the routed args and the result is
            // copied back. A PluginClosing handler can therefore veto the close, and a close
            // already cancelled before this point skips the routed handlers.
            PluginOperEventArgs eventArgs = new PluginOperEventArgs(PluginClosingEvent, this, e.Cancel);
            OnPluginClosing(eventArgs);
            e.Cancel = eventArgs.Cancel;
        }

        /// <summary>
        /// 判断插件是否允许关闭
        /// </summary>
        public bool CanClose
        {
            // False when there is no content, so a plugin that has not yet been placed reports
            // that it cannot close.
            get
            {
                if (LayoutContent != null)
                    return LayoutContent.CanClose;
                else
                    return false;
            }
        }
        /// <summary>
        /// 获取一个值，指示该插件是否已关闭
        /// </summary>
        public bool IsClosed { get; internal set; }
        /// <summary>
        /// 关闭插件
        /// </summary>
        public void Close()
        {
            //说明这个没有激活过，不会触发关闭绑定函数
            if (LayoutContent != null && !LayoutContent.IsActive) CloseFlag.IsUse = false;
            // Without content nothing happens and no events are raised.
            if (LayoutContent != null)
                LayoutContent.Close();
        }

        /// <summary>
        /// 插件浮动开始事件处理
        /// </summary>
        [Description("插件浮动开始事件")]
        public event PluginOperEventHandler PluginFloating
        {
            add { AddHandler(PluginFloatingEvent, value); }
            remove { RemoveHandler(PluginFloatingEvent, value); }
        }
        /// <summary>
        /// 插件浮动开始事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginFloating(PluginOperEventArgs e)
        {
            // Same pattern as OnPluginClosing: the args are retargeted, handlers are skipped when
            // the float is already cancelled, and handlers may set Cancel.
            e.RoutedEvent = PluginFloatingEvent;
            e.Source = this;
            if (!e.Cancel)
            {
                try
                {
                    base.RaiseEvent(e);
                }

                catch (Exception ex)
                {
                    UcfContext.LogException(ex, "OnPluginFloating");
                }
            }
        }

        private void LayoutContent_PluginFloating(LayoutContent sender, CancelEventArgs e)
        {
            // Copying Cancel back is what lets a PluginFloating handler keep the plugin docked.
            PluginOperEventArgs eventArgs = new PluginOperEventArgs(PluginFloatingEvent, this, e.Cancel);
            OnPluginFloating(eventArgs);
            e.Cancel = eventArgs.Cancel;

        }
        /// <summary>
        /// 插件浮动结束事件处理
        /// </summary>
        [Description("插件浮动结束事件")]
        public event EventHandler PluginFloated
        {
            add { AddHandler(PluginFloatedEvent, value); }
            remove { RemoveHandler(PluginFloatedEvent, value); }
        }
        /// <summary>
        /// 插件浮动结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginFloated(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }

            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginFloated");
            }
        }

        private void LayoutContent_PluginFloated(LayoutContent sender, EventArgs e)
        {
            // The location handler is removed before it is added, so repeated float notifications
            // for the same window leave exactly one subscription. FloatWindow is used without a
            // check and must exist when the layout reports the plugin as floated.
            OnPluginFloated(new RoutedEventArgs(PluginFloatedEvent, this));
            LayoutContent.FloatWindow.LocationChanged -= new EventHandler(FloatingWindow_LocationChanged);
            LayoutContent.FloatWindow.LocationChanged += new EventHandler(FloatingWindow_LocationChanged);
        }
        /// <summary>
        /// 插件浮动窗口开始关闭事件处理
        /// </summary>
        [Description("插件浮动窗口开始关闭事件")]
        public event PluginOperEventHandler PluginFloatWindowClosing
        {
            add { AddHandler(PluginFloatWindowClosingEvent, value); }
            remove { RemoveHandler(PluginFloatWindowClosingEvent, value); }
        }
        /// <summary>
        /// 插件浮动窗口开始关闭事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginFloatWindowClosing(PluginOperEventArgs e)
        {
            e.RoutedEvent = PluginFloatWindowClosingEvent;
            e.Source = this;
            if (!e.Cancel)
            {
                try
                {
                    base.RaiseEvent(e);
                }

                catch (Exception ex)
                {
                    UcfContext.LogException(ex, "OnPluginFloatWindowClosing");
                }
            }
        }

        /// <summary>
        /// The layout's plugin-closing callback maps to the float-window closing routed event, not
        /// to PluginClosing, which is raised from the standard Closing event instead.
        /// </summary>
        private void LayoutContent_PluginClosing(LayoutContent sender, CancelEventArgs e)
        {
            // The location handler is detached before the float window closing is raised, and
            // attached again when a handler cancels the close.
            LayoutContent.FloatWindow.LocationChanged -= new EventHandler(FloatingWindow_LocationChanged);
            PluginOperEventArgs eventArgs = new PluginOperEventArgs(PluginFloatWindowClosingEvent, this, e.Cancel);
            OnPluginFloatWindowClosing(eventArgs);
            e.Cancel = eventArgs.Cancel;
            if (e.Cancel)
                LayoutContent.FloatWindow.LocationChanged += new EventHandler(FloatingWindow_LocationChanged);
        }
        /// <summary>
        /// 插件浮动窗口关闭结束事件处理
        /// </summary>
        [Description("插件浮动窗口关闭结束事件")]
        public event EventHandler PluginFloatWindowClosed
        {
            add { AddHandler(PluginFloatWindowClosedEvent, value); }
            remove { RemoveHandler(PluginFloatWindowClosedEvent, value); }
        }
        /// <summary>
        /// 插件浮动窗口关闭结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginFloatWindowClosed(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }

            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginFloatWindowClosed");
            }
        }

        /// <summary>
        /// Likewise, the layout's plugin-closed callback raises PluginFloatWindowClosed.
        /// PluginClosed is raised from LayoutContent_Closed.
        /// </summary>
        private void LayoutContent_PluginClosed(LayoutContent sender, EventArgs e)
        {
            OnPluginFloatWindowClosed(new RoutedEventArgs(PluginFloatWindowClosedEvent, this));
        }
        /// <summary>
        /// 插件浮动窗口位置改变处理事件
        /// </summary>
        [Description("插件浮动窗口位置改变事件")]
        public event EventHandler PluginFloatWindowLocationChanged
        {
            add { AddHandler(PluginFloatWindowLocationChangedEvent, value); }
            remove { RemoveHandler(PluginFloatWindowLocationChangedEvent, value); }
        }
        /// <summary>
        /// 插件浮动窗口位置改变事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginFloatWindowLocationChanged(RoutedEventArgs e)
        {
            // Unlike the other raisers, this one has no try/catch. An exception from a location
            // handler therefore propagates out of the window's LocationChanged dispatch.
            base.RaiseEvent(e);
        }

        private void FloatingWindow_LocationChanged(object sender, EventArgs e)
        {
            OnPluginFloatWindowLocationChanged(new RoutedEventArgs(PluginFloatWindowLocationChangedEvent, this));
        }
        /// <summary>
        /// 插件布局保存结束事件处理
        /// </summary>
        [Description("插件布局保存结束事件")]
        public event EventHandler PluginLayoutSaved
        {
            add { AddHandler(PluginLayoutSavedEvent, value); }
            remove { RemoveHandler(PluginLayoutSavedEvent, value); }
        }
        /// <summary>
        /// 插件布局保存结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginLayoutSaved(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginLayoutSaved");
            }
        }
        /// <summary>
        /// 执行OnPluginLayoutSaved方法
        /// </summary>
        internal void RaisePluginLayoutSaved()
        {
            // Internal entry point for layout-saving code to notify the plugin. This class never
            // calls it itself.
            OnPluginLayoutSaved(new RoutedEventArgs(PluginLayoutSavedEvent, this));
        }
        /// <summary>
        /// 插件布局加载结束事件处理
        /// </summary>
        [Description("插件布局加载事件")]
        public event EventHandler PluginLayoutOpened
        {
            add { AddHandler(PluginLayoutOpenedEvent, value); }
            remove { RemoveHandler(PluginLayoutOpenedEvent, value); }
        }
        /// <summary>
        /// 插件布局加载结束事件
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPluginLayoutOpened(RoutedEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginLayoutOpened");
            }
        }
        /// <summary>
        /// 执行OnPluginLayoutOpened方法
        /// </summary>
        internal void RaisePluginLayoutOpened()
        {
            // Internal entry point used after a layout has been loaded. This class never calls it
            // itself.
            OnPluginLayoutOpened(new RoutedEventArgs(PluginLayoutOpenedEvent, this));
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="innerParams"></param>
        public virtual void SetParams(object[] innerParams)
        {
            // The same list instance is reused: it is created once, then cleared and refilled on
            // every call, so a reference taken from InnerParams earlier sees the new values. A
            // null argument leaves the list empty, and subscribers are notified in both cases.
            if (this.InnerParams == null) this.InnerParams = new List<object>();
            this.InnerParams.Clear();
            if (innerParams != null)
            {
                foreach (object param in innerParams)
                {
                    this.InnerParams.Add(param);
                }
            }
            if (_eventParamsSet != null)
            {
                _eventParamsSet(this.InnerParams);
            }
        }

        /// <summary>
        /// 获取指定类型参数集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected virtual IEnumerable<T> GetParams<T>()
        {
            // Returns null, not an empty sequence, before SetParams has run. After that it returns
            // a new list, possibly empty, holding the parameters whose runtime type passes
            // IsSubclassOrImplements against T, in their original order.
            if (this.InnerParams == null) return null;
            List<T> ret = new List<T>();
            foreach (var p in this.InnerParams)
            {
                if (CoreUtilities.AppUtilities.IsSubclassOrImplements(p.GetType(), typeof(T)))
                {
                    ret.Add((T)p);
                }
            }
            return ret;
        }
        /// <summary>
        /// 获取指定类型参数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        protected virtual T GetParam<T>()
        {
            if (this.InnerParams == null) return default(T);
            // Takes the first matching parameter in list order. default(T) is returned both before
            // SetParams and when nothing matches, so for a value-type T a result of 0 or false
            // does not show that the parameter was absent.
            object ret = (from p in this.InnerParams where CoreUtilities.AppUtilities.IsSubclassOrImplements(p.GetType(), typeof(T)) select p).FirstOrDefault();
            if (ret == null)
                return default(T);
            else
                return (T)ret;
        }

        /// <summary>
        /// Collects the IDs of the plugins found in this plugin's float window. Only anchorable
        /// floating-window models are searched. For any other model, or when the plugin has no
        /// float window, the list is empty.
        /// </summary>
        internal List<string> GetFloatWindowPluginIds()
        {
            try
            {
                List<string> idList = new List<string>();
                List<PluginBase> plugins = new List<PluginBase>();
                //获取当前插件的浮动窗口
                if (this.LayoutContent != null && this.LayoutContent.FloatWindow != null
                    && this.LayoutContent.FloatWindow.Model != null)
                {

                    if (this.LayoutContent.FloatWindow.Model is LayoutAnchorableFloatingWindow)
                    {
                        foreach (var lap in ((LayoutAnchorableFloatingWindow)this.LayoutContent.FloatWindow.Model).RootPanel.Children)
                        {
                            // Concat followed by ToList rebuilds the list for each child of the
                            // root panel. The IDs keep root-child order followed by the order
                            // CollectPluginsFromElement returns.
                            plugins = plugins.Concat(PluginOper.CollectPluginsFromElement(lap)).ToList();
                        }
                    }

                    foreach (var plugin in plugins)
                    {
                        idList.Add(plugin.PluginID);
                    }
                }
                return idList;
            }
            catch (Exception ex)
            {
                // Any failure inside, including one from CollectPluginsFromElement, is rethrown as
                // a PluginException with the original as inner exception, so callers see a single
                // exception type.
                throw new PluginException(global::Resources.StringResources.ResourceText01(), ex);
            }
        }

        #region Plugin浮动窗口方法
        /// <summary>
        /// 锁定浮动窗口，不允许任何操作
        /// <remarks>
        /// 锁定该浮动窗口，不允许对窗口进行任何操作。一般用于重要操作，如用户正在录入数据时，应避免用户把窗口挪出屏幕或者缩小，导致数据丢失。
        /// </remarks>
        /// </summary>
        public void LockFloatWindow()
        {
            // Does nothing while the plugin has no float window. The lock is set on the window
            // object and is not stored on the plugin.
            if (this.LayoutContent != null && this.LayoutContent.FloatWindow != null)
            {
                this.LayoutContent.FloatWindow.IsLocked = true;
            }
        }
        /// <summary>
        /// 解锁浮动窗口
        /// </summary>
        public void UnLockFloatWindow()
        {
            if (this.LayoutContent != null && this.LayoutContent.FloatWindow != null)
            {
                this.LayoutContent.FloatWindow.IsLocked = false;
            }
        }
        #endregion
        #region 区域操作
        /// <summary>
        /// 判断所在区域Document区域是否为主区域
        /// </summary>
        /// <returns></returns>
        public bool IsInMainPane()
        {
            // The panel's document panes are consolidated before each check. PluginPanel and
            // LayoutContent must both be set. The result is false whenever the parent is not a
            // document pane, which includes anchorables.
            this.PluginPanel.ConsolidateDocumentPanes();
            LayoutDocumentPane documentPane = this.LayoutContent.Parent as LayoutDocumentPane;
            if (documentPane == null) return false;

            // The comparison uses Equals on the pane, so it is true only for the panel's current
            // main document pane.
            if (documentPane.Equals(this.PluginPanel.GetMainDocumentPane())) return true;

            return false;
        }
        #endregion
        #region PluginWindow或FloatWindow
        /// <summary>
        /// 设置浮动窗口标题
        /// </summary>
        /// <remarks>将浮动窗口的标题设置为一个新的标题.只有浮动窗口可用</remarks>
        /// <param name="title"></param>
        public void SetFloatWndTitle(string title)
        {
            // Only the float window's title changes. PluginTitle and the tab title stay as they
            // are, and nothing happens while the plugin has no float window.
            if (this.LayoutContent != null && this.LayoutContent.FloatWindow != null)
            {
                this.LayoutContent.FloatWindow.Title = title;
            }
        }
        /// <summary>
        /// 设置浮动窗口的高度
        /// </summary>
        public void SetFloatWndWidthAndHeight(PluginBase Pb)
        {
            // Only FloatingHeight is set, and it is read from Pb's FloatWindowHeight rather than
            // this plugin's; FloatingWidth is left unchanged. Nothing happens while this plugin
            // has no float window.
            if (this.LayoutContent != null && this.LayoutContent.FloatWindow != null)
            {
                LayoutContent.FloatingHeight = Pb.FloatWindowHeight;
            }
        }
        public Window PluginWindow
        {
            get
            {
                if (this.LayoutContent != null)
                {
                    // Window.GetWindow walks up from this control, so the result is whichever
                    // window currently hosts the plugin, or null when none does. Without
                    // LayoutContent it is null even if the control sits in a window.
                    return Window.GetWindow(this);
                }
                else
                    return null;
            }
        }
        public Window FloatWindow
        {
            get
            {
                if (this.LayoutContent != null)
                {
                    return this.LayoutContent.FloatWindow;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// 该插件是否浮动
        /// </summary>
        public bool IsFloat
        {
            get
            {
                // Requires LayoutContent; reading this before the content is assigned throws.
                // scViewerXLoader calls it on every handled viewer load.
                return this.LayoutContent.IsFloating;
            }
        }
        /// <summary>
        /// 插件Winform宿主容器
        /// </summary>
        public ElementHost PluginElementHost { get; set; }
        #endregion
        #region 插件缩放
        /// <summary>
        /// PluginScaleX and PluginScaleY are stored first, so the requested factors are kept even
        /// when scaling is disabled or there is no ScrollViewer. In that case the visual change is
        /// skipped. The rectangle takes the scaled size, while the presenter keeps its base size
        /// and is scaled only by its render transform, which takes no part in layout.
        /// </summary>
        public void Scale(double x, double y, bool canAnimation = false)
        {
            PluginScaleX = x;
            PluginScaleY = y;
            if (!IsCanScale) return;
            if (this.scViewer == null) return;
            // A width of zero means no base has been captured yet, so ActualWidth is taken
            // instead. For example, with orgSize 800 by 600 and factors 1.5 and 0.5, the rectangle
            // becomes 1200 by 300.
            if (orgSize.Width == 0)
                orgSize.Width = this.ActualWidth;
            part_Rectangle.Width = orgSize.Width * x;
            if (x >= 1)
            {
                this.scViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            // Above 1, the presenter is pinned left so it grows to the right. At exactly 1, the
            // first branch sets the bar to Auto and the else branch still runs, so the presenter
            // stretches and the bar may then be hidden.
            if (x > 1)
            {
                contentPresenter.Width = orgSize.Width;
                contentPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            else
            {
                // When shrinking, the bar is hidden only if the viewer's desired width equals the
                // captured width exactly; otherwise its visibility is left alone. A bar hidden
                // here returns to Auto only on a later call with a factor of at least 1.
                if (this.scViewer.DesiredSize.Width == orgSize.Width)
                    this.scViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                contentPresenter.Width = orgSize.Width;
                contentPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            }
            // With animation, the factor eases to its target over 500 ms through DoAnimation;
            // otherwise it is written directly. The direct path needs the presenter's
            // RenderTransform to be a ScaleTransform.
            if (canAnimation)
                DoAnimation(x, System.Windows.Controls.Orientation.Horizontal, this.contentPresenter.RenderTransform as ScaleTransform);
            else
                (this.contentPresenter.RenderTransform as ScaleTransform).ScaleX = x;
            // The vertical axis mirrors the horizontal steps, using ActualHeight as the base when
            // none has been captured and pinning to the top when y is above 1.
            if (orgSize.Height == 0)
                orgSize.Height = this.ActualHeight;

            part_Rectangle.Height = orgSize.Height * y;
            if (y >= 1)
            {
                this.scViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            if (y > 1)
            {
                contentPresenter.Height = orgSize.Height;
                contentPresenter.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            }
            else
            {
                if (this.scViewer.DesiredSize.Height == orgSize.Height)
                    this.scViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
                contentPresenter.Height = orgSize.Height;
                contentPresenter.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }
            if (canAnimation)
                DoAnimation(y, System.Windows.Controls.Orientation.Vertical, this.contentPresenter.RenderTransform as ScaleTransform);
            else
                (this.contentPresenter.RenderTransform as ScaleTransform).ScaleY = y;
            // After both axes, the private callback and then the routed PluginScaled event are
            // told the same factors. Both run at once, even while an animation is still running.
            if (_pluginScaleChanged != null)
            {
                _pluginScaleChanged(x, y, canAnimation);
            }

            OnPluginScaled(new PluginScaleEventArgs(PluginScaledEvent, this, x, y, canAnimation));
        }
        /// <summary>
        /// 面板加载完成的时候
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void scViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // The first load always captures the size. After that, a load that follows an
            // activation is skipped once and clears the flag, and any other load recaptures. A
            // flag set before the first load survives it and skips the next load.
            if (_isScrollViewerLoadHandled && _skipNextScrollViewerLoad)
            {
                _skipNextScrollViewerLoad = false;
            }
            else
            {
                _isScrollViewerLoadHandled = true;
                scViewerXLoader();
            }
        }
        private void scViewerXLoader()
        {
            if (this.scViewer == null) return;
            // The base on each axis is the largest of the viewer's actual, viewport and extent
            // sizes. For example, actual 700, viewport 683 and extent 900 give a width of 900. In
            // a float window only the extent is used.
            double cw = Math.Max(this.scViewer.ActualWidth, Math.Max(this.scViewer.ViewportWidth, this.scViewer.ExtentWidth));
            double ch = Math.Max(this.scViewer.ActualHeight, Math.Max(this.scViewer.ViewportHeight, this.scViewer.ExtentHeight));
            //在floatwindow中的时候是正常的 图形滚动出现了异常
            if (this.IsFloat)
            {
                cw = this.scViewer.ExtentWidth;
                ch = this.scViewer.ExtentHeight;
            }
            // orgSize is captured even when scaling is disabled, so a later Scale call after
            // enabling IsCanScale works from this base.
            orgSize = new Size(cw, ch);

            if (!IsCanScale) return;
            // The panel's current factors are applied, not this plugin's PluginScaleX and
            // PluginScaleY, so a newly loaded plugin takes on the panel-wide zoom. The method
            // stops early when the transform is not a ScaleTransform or no panel is set.
            ScaleTransform transform = this.contentPresenter.RenderTransform as ScaleTransform;
            if (transform == null) return;
            if (this.PluginPanel == null) return;
            transform.ScaleX = this.PluginPanel.PluginScaleX;
            transform.ScaleY = this.PluginPanel.PluginScaleY;

            part_Rectangle.Width = orgSize.Width * this.PluginPanel.PluginScaleX;
            part_Rectangle.Height = orgSize.Height * this.PluginPanel.PluginScaleY;
            // Unlike Scale, a factor of exactly 1 already pins the presenter to the left and top
            // at its base size. Below 1, a floating plugin keeps that pinned layout, while a
            // docked one stretches and keeps whatever explicit size it had. Scrollbar visibility
            // is not changed here.
            if (this.PluginPanel.PluginScaleX >= 1)
            {
                contentPresenter.Width = orgSize.Width;
                contentPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            }
            else
            {
                if (LayoutContent.IsFloating)
                {
                    contentPresenter.Width = orgSize.Width;
                    contentPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                }
                else
                    contentPresenter.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            }
            if (this.PluginPanel.PluginScaleY >= 1)
            {
                contentPresenter.Height = orgSize.Height;
                contentPresenter.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            }
            else
            {
                if (LayoutContent.IsFloating)
                {
                    contentPresenter.Height = orgSize.Height;
                    contentPresenter.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                }
                else
                    contentPresenter.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            }

            // PluginScaled carries the panel's factors with animation off. This plugin's own
            // PluginScaleX and PluginScaleY properties are not updated here.
            OnPluginScaled(new PluginScaleEventArgs(PluginScaledEvent, this, this.PluginPanel.PluginScaleX, this.PluginPanel.PluginScaleY, false));
        }
        /// <summary>
        /// FillBehavior.Stop drops the animated value when the animation ends. The Completed
        /// handler then writes the target as the local value, so the transform keeps the end value
        /// and can still be set directly afterwards. When the transform is missing, nothing is
        /// started.
        /// </summary>
        private void DoAnimation(double to, Orientation ori, ScaleTransform st)
        {
            DoubleAnimation doubleAnimation = new DoubleAnimation(to, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
            doubleAnimation.EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseOut };
            doubleAnimation.FillBehavior = FillBehavior.Stop;   // 保证动画结束后能设置值
            if (st == null) return;
            doubleAnimation.Completed += (sender, e) =>
                {
                    if (ori == System.Windows.Controls.Orientation.Horizontal)
                        st.ScaleX = to;
                    else
                        st.ScaleY = to;
                };
            st.BeginAnimation(ori == System.Windows.Controls.Orientation.Horizontal ? ScaleTransform.ScaleXProperty : ScaleTransform.ScaleYProperty, doubleAnimation);
        }
        /// <summary>
        /// 缩放引发的事件
        /// </summary>
        [Description("插件缩放事件")]
        public event PluginScaleEventHandler PluginScaled
        {
            add { AddHandler(PluginScaledEvent, value); }
            remove { RemoveHandler(PluginScaledEvent, value); }
        }
        [Description("插件缩放事件")]
        protected virtual void OnPluginScaled(PluginScaleEventArgs e)
        {
            try
            {
                base.RaiseEvent(e);
            }
            catch (Exception ex)
            {
                UcfContext.LogException(ex, "OnPluginScaled");
            }
        }
        /// <summary>
        /// Both tab-panel methods do nothing until LayoutContent is assigned, and the requested
        /// state is not remembered for content assigned later.
        /// </summary>
        public void SetPaneTabPanelHidden()
        {
            if (this.LayoutContent != null)
            {
                LayoutContent.HidePaneTabPanel();
            }
        }

        public void SetPaneTabPanelVisible()
        {
            if (this.LayoutContent != null)
            {
                LayoutContent.ShowPaneTabPanel();
            }
        }

        /// <summary>
        /// 初始化时iframe区域加载完成，发送信号给用户控件，用户控件可加载或者其他内部处理动作
        /// </summary>
        public virtual void ReveiceMessage(string topicName, byte[] message)
        { }
        /// <summary>
        /// 每次在面板中显示时都要刷新
        /// </summary>
        public virtual void RefreshData()
        {
            string p = this.PluginTitle;

        }
        /// <summary>
        /// 用户每次激活图形时,都会调此接口
        /// </summary>
        public virtual void UpdateSession()
        { }
        /// <summary>
        /// 调用PluginBase方法
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="param"></param>
        public void InvokePluginBaseMethod(string methodName, params object[] param)
        {
            // Lets callers trigger protected lifecycle methods by name. Every case except OnInit
            // needs at least one argument, but only OnPluginClosing reads it; the other cases
            // build their own args. Unknown names and too few arguments do nothing.
            // OnPluginActiving, OnPluginFloating and OnPluginReload have no case.
            switch (methodName)
            {
                case "OnInit":
                    this.OnInit();
                    break;
                case "OnPluginOpening":
                    {
                        if (param.Length >= 1)
                        {
                            this.OnPluginOpening(new RoutedEventArgs(PluginBase.PluginOpeningEvent, this));
                        }
                    }
                    break;
                case "OnPluginOpened":
                    {
                        if (param.Length >= 1)
                        {
                            this.OnPluginOpened(new RoutedEventArgs(PluginBase.PluginOpenedEvent, this));
                        }
                    }
                    break;
                case "OnPluginDeactiving":
                    if (param.Length >= 1)
                    {
                        this.OnPluginDeactiving(new RoutedEventArgs(PluginBase.PluginDeactivingEvent, this));
                    }
                    break;
                case "OnPluginDeactived":
                    if (param.Length >= 1)
                    {
                        this.OnPluginDeactived(new RoutedEventArgs(PluginBase.PluginDeactivedEvent, this));
                    }
                    break;
                case "OnPluginActived":
                    if (param.Length >= 1)
                    {
                        this.OnPluginActived(new RoutedEventArgs(PluginBase.PluginActivedEvent, this));
                    }
                    break;
                case "OnPluginFloated":
                    if (param.Length >= 1)
                    {
                        this.OnPluginFloated(new RoutedEventArgs(PluginBase.PluginFloatedEvent, this));
                    }
                    break;
                case "OnPluginClosing":
                    if (param.Length >= 1)
                    {
                        if (param[0] is PluginOperEventArgs)
                        {
                            // Closing is the only case that uses the caller's args, so the caller
                            // can read Cancel afterwards to learn whether a handler vetoed. A
                            // first argument of any other type is ignored.
                            this.OnPluginClosing((PluginOperEventArgs)param[0]);
                        }
                    }
                    break;
                case "OnPluginClosed":
                    if (param.Length >= 1)
                    {
                        this.OnPluginClosed(new RoutedEventArgs(PluginBase.PluginClosedEvent, this));
                    }
                    break;
            }
        }
        /// <summary>
        /// 重新设置父Dock区域Document的宽度
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Groupobj"></param>
        /// <param name="value"></param>
        public static void SetParentDockWidthFunction(PluginBase obj, LayoutDocumentPaneGroup Groupobj, GridLength value)
        {
            // Depth-first search of a document pane group for the pane whose content is this
            // plugin; the first match gets the width. A return inside a recursive call ends only
            // that call, so sibling groups after it are still searched.
            if (obj != null && Groupobj != null)
            {
                foreach (var childobj in Groupobj.Children)
                {
                    if (childobj is LayoutDocumentPane)
                    {
                        foreach (var lc in childobj.Children)//一个plugin只能在一个容器里显示，不存在相同情况
                        {
                            if (lc != null)
                            {
                                // Document panes hold documents and anchorables, so children are
                                // read as their common base LayoutContent.
                                var content = lc as LayoutContent;
                                // Contents are compared with the plugin by reference, so only the
                                // pane that holds this exact plugin instance is changed.
                                if (content.Content == obj)
                                {
                                    LayoutDocumentPane objPane = childobj as LayoutDocumentPane;
                                    objPane.DockWidth = value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (childobj is LayoutDocumentPaneGroup)
                    {
                        SetParentDockWidthFunction(obj, childobj as LayoutDocumentPaneGroup, value);
                    }
                }
            }
        }
        /// <summary>
        /// 重新设置父Dock区域Anchorable的宽度
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Groupobj"></param>
        /// <param name="value"></param>
        public static void SetParentDockWidthAnchorFunction(PluginBase obj, LayoutAnchorablePaneGroup Groupobj, GridLength value)
        {
            // Mirrors the document search for anchorable pane groups, reading each pane child as a
            // LayoutAnchorable.
            if (obj != null && Groupobj != null)
            {
                foreach (var childobj in Groupobj.Children)
                {
                    if (childobj is LayoutAnchorablePane)
                    {
                        foreach (var lc in childobj.Children)//一个plugin只能在一个容器里显示，不存在相同情况
                        {
                            if (lc != null)
                            {
                                var anchorable = lc as LayoutAnchorable;
                                if (anchorable.Content == obj)
                                {
                                    LayoutAnchorablePane objPane = childobj as LayoutAnchorablePane;
                                    objPane.DockWidth = value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (childobj is LayoutAnchorablePaneGroup)
                    {
                        SetParentDockWidthAnchorFunction(obj, childobj as LayoutAnchorablePaneGroup, value);
                    }
                }
            }
        }
        /// <summary>
        /// 重新设置父Dock区域Document的高度
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Groupobj"></param>
        /// <param name="value"></param>
        public static void SetParentDockHeightFunction(PluginBase obj, LayoutDocumentPaneGroup Groupobj, GridLength value)
        {
            // Same search as SetParentDockWidthFunction, setting the document pane's DockHeight
            // instead.
            if (obj != null && Groupobj != null)
            {
                foreach (var childobj in Groupobj.Children)
                {
                    if (childobj is LayoutDocumentPane)
                    {
                        foreach (var lc in childobj.Children)//一个plugin只能在一个容器里显示，不存在相同情况
                        {
                            if (lc != null)
                            {
                                var content = lc as LayoutContent;
                                if (content.Content == obj)
                                {
                                    LayoutDocumentPane objPane = childobj as LayoutDocumentPane;
                                    objPane.DockHeight = value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (childobj is LayoutDocumentPaneGroup)
                    {
                        SetParentDockHeightFunction(obj, childobj as LayoutDocumentPaneGroup, value);
                    }
                }
            }
        }
        /// <summary>
        /// 重新设置父Dock区域Anchorable的高度
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Groupobj"></param>
        /// <param name="value"></param>
        public static void SetParentDockHeightAnchorFunction(PluginBase obj, LayoutAnchorablePaneGroup Groupobj, GridLength value)
        {
            // Same search as the anchorable width helper, setting the anchorable pane's DockHeight
            // instead.
            if (obj != null && Groupobj != null)
            {
                foreach (var childobj in Groupobj.Children)
                {
                    if (childobj is LayoutAnchorablePane)
                    {
                        foreach (var lc in childobj.Children)//一个plugin只能在一个容器里显示，不存在相同情况
                        {
                            if (lc != null)
                            {
                                var anchorable = lc as LayoutAnchorable;
                                if (anchorable.Content == obj)
                                {
                                    LayoutAnchorablePane objPane = childobj as LayoutAnchorablePane;
                                    objPane.DockHeight = value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (childobj is LayoutAnchorablePaneGroup)
                    {
                        SetParentDockHeightAnchorFunction(obj, childobj as LayoutAnchorablePaneGroup, value);
                    }
                }
            }
        }
        /// <summary>
        /// 重新设置父Dock区域Document的最小宽度
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Groupobj"></param>
        /// <param name="value"></param>
        public static void SetParentMinWidthFunction(PluginBase obj, LayoutDocumentPaneGroup Groupobj, double value)
        {
            // Same search over document pane groups, setting DockMinWidth. OnUpdateParamFuc calls
            // it for groups directly under the root panel.
            if (obj != null && Groupobj != null)
            {
                foreach (var childobj in Groupobj.Children)
                {
                    if (childobj is LayoutDocumentPane)
                    {
                        foreach (var lc in childobj.Children)//一个plugin只能在一个容器里显示，不存在相同情况
                        {
                            if (lc != null)
                            {
                                var content = lc as LayoutContent;
                                if (content.Content == obj)
                                {
                                    LayoutDocumentPane objPane = childobj as LayoutDocumentPane;
                                    objPane.DockMinWidth = value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (childobj is LayoutDocumentPaneGroup)
                    {
                        SetParentMinWidthFunction(obj, childobj as LayoutDocumentPaneGroup, value);
                    }
                }
            }
        }
        /// <summary>
        /// 重新设置父Dock区域Anchorable的最小宽度
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="Groupobj"></param>
        /// <param name="value"></param>
        public static void SetParentMinWidthAnchorFunction(PluginBase obj, LayoutAnchorablePaneGroup Groupobj, double value)
        {
            // Same search over anchorable pane groups, setting DockMinWidth on the pane that holds
            // the plugin.
            if (obj != null && Groupobj != null)
            {
                foreach (var childobj in Groupobj.Children)
                {
                    if (childobj is LayoutAnchorablePane)
                    {
                        foreach (var lc in childobj.Children)//一个plugin只能在一个容器里显示，不存在相同情况
                        {
                            if (lc != null)
                            {
                                var anchorable = lc as LayoutAnchorable;
                                if (anchorable.Content == obj)
                                {
                                    LayoutAnchorablePane objPane = childobj as LayoutAnchorablePane;
                                    objPane.DockMinWidth = value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (childobj is LayoutAnchorablePaneGroup)
                    {
                        SetParentMinWidthAnchorFunction(obj, childobj as LayoutAnchorablePaneGroup, value);
                    }
                }
            }
        }
        #endregion
        #region 浮动面板属性框架
        /// <summary>
        /// 插件Tab是否显示关闭按钮属性
        /// </summary>
        internal static readonly DependencyProperty ShowTabCloseBoxProperty =
            DependencyProperty.Register("ShowTabCloseBox", typeof(bool), typeof(PluginBase), new PropertyMetadata(true));
        /// <summary>
        /// 获取或设置插件Tab是否显示关闭按钮
        /// </summary>
        [Description("获取或设置插件Tab是否显示关闭按钮")]
        public bool ShowTabCloseBox
        {
            get { return (bool)this.GetValue(ShowTabCloseBoxProperty); }
            set
            {
                // The value is stored in the dependency property and pushed to the content when
                // one exists, and the LayoutContent setter copies it for content assigned later.
                // Bindings and SetValue bypass this CLR setter, so in that case the content is
                // updated only when it is assigned.
                this.SetValue(ShowTabCloseBoxProperty, value);
                if (this.LayoutContent != null)
                {
                    this.LayoutContent.ShowTabCloseBox = value;
                }
            }
        }
        /// <summary>
        /// 插件类型
        /// </summary>
        [DefaultValue(PluginType.WpfPlugin)]
        [Browsable(false)]
        public PluginType PluginType { get; set; }
        /// <summary>
        /// X缩放因子改变事件
        /// </summary>
        [Description("插件X缩放因子改变事件")]
        internal event PropertyChangedCallback PluginScaleXChanged;
        /// <summary>
        /// Defaults to 1.0. Each change is forwarded with its raw change args to the internal
        /// PluginScaleXChanged subscribers. Scale writes it before checking IsCanScale, so
        /// subscribers hear of every request.
        /// </summary>
        internal static readonly System.Windows.DependencyProperty PluginScaleXProperty = System.Windows.DependencyProperty.Register("PluginScaleX", typeof(double), typeof(PluginBase), new PropertyMetadata(1.0, OnPluginScaleXChanged));
        /// <summary>
        /// 插件X缩放比例属性
        /// </summary>
        [Description("获取或设置插件X缩放因子")]
        public double PluginScaleX
        {
            get { return (double)GetValue(PluginScaleXProperty); }
            internal set { SetValue(PluginScaleXProperty, value); }
        }
        /// <summary>
        /// X缩放比例改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPluginScaleXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PluginBase plugin = d as PluginBase;
            if (plugin != null && plugin.PluginScaleXChanged != null)
            {
                plugin.PluginScaleXChanged(d, e);
            }
        }
        internal double GetCachedScaleX()
        {
            return _cachedScaleX;
        }
        internal void SetCachedScaleX(double value)
        {
            _cachedScaleX = value;
        }
        /// <summary>
        /// Y缩放因子改变事件
        /// </summary>
        [Description("插件Y缩放因子改变事件")]
        internal event PropertyChangedCallback PluginScaleYChanged;
        /// <summary>
        /// Same as the X factor: it defaults to 1.0 and changes go to the PluginScaleYChanged
        /// subscribers.
        /// </summary>
        internal static readonly System.Windows.DependencyProperty PluginScaleYProperty = System.Windows.DependencyProperty.Register("PluginScaleY", typeof(double), typeof(PluginBase), new PropertyMetadata(1.0, OnPluginScaleYChanged));
        /// <summary>
        /// 插件Y缩放比例属性
        /// </summary>
        [Description("获取或设置插件Y缩放因子")]
        public double PluginScaleY
        {
            get { return (double)GetValue(PluginScaleYProperty); }
            internal set { SetValue(PluginScaleYProperty, value); }
        }

        /// <summary>
        /// Y缩放比例改变事件
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnPluginScaleYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PluginBase plugin = d as PluginBase;
            if (plugin != null && plugin.PluginScaleYChanged != null)
            {
                plugin.PluginScaleYChanged(d, e);
            }
        }
        internal double GetCachedScaleY()
        {
            return _cachedScaleY;
        }
        internal void SetCachedScaleY(double value)
        {
            _cachedScaleY = value;
        }
        /// <summary>
        /// 是否显示最大化按钮属性
        /// </summary>
        public static readonly DependencyProperty FloatWindowShowMaximizeBoxProperty =
            DependencyProperty.Register("FloatWindowShowMaximizeBox", typeof(bool), typeof(PluginBase), new PropertyMetadata(true, OnFloatWindowShowMaximizeBoxChanged));
        /// <summary>
        /// 获取或设置插件所在浮动窗口是否显示最大化按钮
        /// </summary>
        [Description("获取或设置插件所在浮动窗口是否显示最大化按钮")]
        public bool FloatWindowShowMaximizeBox
        {
            get { return (bool)this.GetValue(FloatWindowShowMaximizeBoxProperty); }
            set { this.SetValue(FloatWindowShowMaximizeBoxProperty, value); }
        }
        /// <summary>
        /// 改变是否显示最大化按钮
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnFloatWindowShowMaximizeBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Subscribers receive the plugin as sender and empty EventArgs, not the new value, so
            // they must read FloatWindowShowMaximizeBox themselves.
            PluginBase plugin = d as PluginBase;
            if (plugin != null)
            {
                if (plugin._maximizeBoxChanged != null)
                {
                    plugin._maximizeBoxChanged(plugin, new EventArgs());
                }
            }
        }
        /// <summary>
        /// 在浮动窗口中显示最大化按钮改变时的处理
        /// </summary>
        private EventHandler _maximizeBoxChanged;
        /// <summary>
        /// Internal add and remove pair in place of a public event. Nothing in this class
        /// subscribes.
        /// </summary>
        internal void AddMaximizeBoxChangedHandler(EventHandler value)
        {
            _maximizeBoxChanged += value;
        }
        internal void RemoveMaximizeBoxChangedHandler(EventHandler value)
        {
            _maximizeBoxChanged -= value;
        }
        /// <summary>
        /// 是否显示最小化按钮属性
        /// </summary>
        public static readonly DependencyProperty FloatWindowShowMinimizeBoxProperty =
            DependencyProperty.Register("FloatWindowShowMinimizeBox", typeof(bool), typeof(PluginBase), new PropertyMetadata(true, OnFloatWindowShowMinimizeBoxChanged));
        /// <summary>
        /// 获取或设置插件所在浮动窗口是否显示最小化按钮
        /// </summary>
        [Description("获取或设置插件所在浮动窗口是否显示最小化按钮")]
        public bool FloatWindowShowMinimizeBox
        {
            get { return (bool)this.GetValue(FloatWindowShowMinimizeBoxProperty); }
            set { this.SetValue(FloatWindowShowMinimizeBoxProperty, value); }
        }
        /// <summary>
        /// 改变是否显示最小化按钮
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnFloatWindowShowMinimizeBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Same forwarding as the maximize box, to the _minimizeBoxChanged subscribers.
            PluginBase plugin = d as PluginBase;
            if (plugin != null)
            {
                if (plugin._minimizeBoxChanged != null)
                {
                    plugin._minimizeBoxChanged(plugin, new EventArgs());
                }
            }
        }
        /// <summary>
        /// 在浮动窗口中显示最小化按钮改变时的处理
        /// </summary>
        private EventHandler _minimizeBoxChanged;
        internal void AddMinimizeBoxChangedHandler(EventHandler value)
        {
            _minimizeBoxChanged += value;
        }
        internal void RemoveMinimizeBoxChangedHandler(EventHandler value)
        {
            _minimizeBoxChanged -= value;
        }
        /// <summary>
        /// 浮动窗口宽度
        /// </summary>
        public static readonly DependencyProperty FloatWindowWidthProperty =
            DependencyProperty.Register("FloatWindowWidth", typeof(double), typeof(PluginBase), new PropertyMetadata(0.0));
        /// <summary>
        /// 浮动窗口宽度
        /// </summary>
        [Description("获取或设置所在浮动窗口宽度")]
        [Category("浮动窗口")]
        public double FloatWindowWidth
        {
            // Registered without a change callback, so setting only the width changes nothing
            // until FloatWindowHeight changes. That change then applies both sizes.
            get { return (double)this.GetValue(FloatWindowWidthProperty); }
            set { this.SetValue(FloatWindowWidthProperty, value); }
        }
        /// <summary>
        /// 浮动窗口高度
        /// </summary>
        public static readonly DependencyProperty FloatWindowHeightProperty =
            DependencyProperty.Register("FloatWindowHeight", typeof(double), typeof(PluginBase), new PropertyMetadata(0.0, OnUpdateParamFuc));
        /// <summary>
        /// 浮动窗口高度
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置所在浮动窗口高度")]
        public double FloatWindowHeight
        {
            // A change runs the last branch of OnUpdateParamFuc, which copies both float sizes to
            // the content and calls the panel's FloatPluginWithSize with them. Set the width
            // before the height so that both values are current.
            get { return (double)this.GetValue(FloatWindowHeightProperty); }
            set { this.SetValue(FloatWindowHeightProperty, value); }
        }
        /// <summary>
        /// 所在插件区域宽度依赖属性
        /// </summary>
        public static readonly DependencyProperty ParentDockWidthProperty =
            DependencyProperty.Register("ParentDockWidth", typeof(GridLength), typeof(PluginBase), new PropertyMetadata(new GridLength(1, GridUnitType.Star), OnUpdateParamFuc));
        /// <summary>
        /// 所在插件区域宽度
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置所在插件区域宽度")]
        public GridLength ParentDockWidth
        {
            // Defaults to one star. A change searches the panel layout for the pane holding this
            // plugin and sets that pane's DockWidth. A value set before the plugin is placed finds
            // no pane, and this class does not apply it later.
            get { return (GridLength)this.GetValue(ParentDockWidthProperty); }
            set { this.SetValue(ParentDockWidthProperty, value); }
        }
        /// <summary>
        /// 所在插件区域最小宽度依赖属性
        /// </summary>
        public static readonly DependencyProperty ParentDocMinWidthProperty =
            DependencyProperty.Register("ParentDocMinWidth", typeof(double), typeof(PluginBase), new PropertyMetadata(25.0, OnUpdateParamFuc));
        /// <summary>
        /// 所在插件区域最小宽度
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置所在插件区域最小宽度")]
        public double ParentDocMinWidth
        {
            // Defaults to 25. A change sets DockMinWidth on the pane holding this plugin through
            // the same search as ParentDockWidth.
            get { return (double)this.GetValue(ParentDocMinWidthProperty); }
            set { this.SetValue(ParentDocMinWidthProperty, value); }
        }

        /// <summary>
        /// 是否增加滚动条容器
        /// </summary>
        public static readonly DependencyProperty IsAddScrollViewerProperty =
            DependencyProperty.Register("IsAddScrollViewer", typeof(bool), typeof(PluginBase), new PropertyMetadata(false, OnIsAddScrollViewerChanged));
        /// <summary>
        /// 获取或设置插件是否增加滚动条
        /// </summary>
        [Description("获取或设置插件外层是否增加滚动条\n浏览器插件必须设置为false，否则Web输入控件不能使用\n普通插件设置为true才可以缩放，设置为false不能缩放")]
        public bool IsAddScrollViewer
        {
            get { return (bool)this.GetValue(IsAddScrollViewerProperty); }
            set { this.SetValue(IsAddScrollViewerProperty, value); }
        }
        private static void OnIsAddScrollViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PluginBase plugin = d as PluginBase;
            if (plugin != null)
            {
                // Turning this on before the template is applied does nothing here, which is why
                // PluginBase_Loaded checks again. Turning it off restores the inner grid and drops
                // the viewer, after which Scale has no visible effect.
                if ((bool)e.NewValue)
                {
                    plugin.AddScrollViewer();
                }
                else
                {
                    plugin.RefreshScrollViewer();
                }
            }
        }
        /// <summary>
        /// Read at each Scale call and each handled viewer load. It has no change callback, so
        /// toggling it does not rescale anything by itself.
        /// </summary>
        public static readonly DependencyProperty IsCanScaleProperty =
            DependencyProperty.Register("IsCanScale", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 插件是否允许缩放
        /// </summary>
        [Description("获取或设置是否允许插件缩放")]
        public bool IsCanScale
        {
            get { return (bool)this.GetValue(IsCanScaleProperty); }
            set { this.SetValue(IsCanScaleProperty, value); }
        }
        /// <summary>
        /// 插件依赖属性
        /// </summary>
        public static readonly DependencyProperty IsCanFloatProperty =
            DependencyProperty.Register("IsCanFloat", typeof(bool), typeof(PluginBase), new PropertyMetadata(true));
        /// <summary>
        /// 插件是否允许浮动
        /// </summary>
        [Description("获取或设置是否允许插件浮动")]
        public bool IsCanFloat
        {
            get { return (bool)this.GetValue(IsCanFloatProperty); }
            set
            {
                // Same pattern as ShowTabCloseBox: the value is stored, pushed to the content when
                // one exists, and copied by the LayoutContent setter later.
                this.SetValue(IsCanFloatProperty, value);
                if (this.LayoutContent != null)
                {
                    this.LayoutContent.CanFloat = value;
                }
            }
        }
        /// <summary>
        /// Only stored here; this class never reads IsMainPlugin.
        /// </summary>
        public static readonly DependencyProperty IsMainPluginProperty =
            DependencyProperty.Register("IsMainPlugin", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 插件是否设置为主页
        /// </summary>
        [Description("获取或设置插件是否设置为主页插件，始终保持在第一位")]
        public bool IsMainPlugin
        {
            get { return (bool)this.GetValue(IsMainPluginProperty); }
            set { this.SetValue(IsMainPluginProperty, value); }
        }

        /// <summary>
        /// Not read by this class. OnPluginActived pushes TitleExpansion, not this property, to the
        /// pane group.
        /// </summary>
        public static readonly DependencyProperty PluginTitleExpansionProperty =
            DependencyProperty.Register("PluginTitleExpansion", typeof(object), typeof(PluginBase), new PropertyMetadata(null));

        public object PluginTitleExpansion
        {
            get { return GetValue(PluginTitleExpansionProperty); }
            set { SetValue(PluginTitleExpansionProperty, value); }
        }

        /// <summary>
        /// Copied to the enclosing pane group each time the plugin is activated, not when the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty TitleExpansionProperty =
            DependencyProperty.Register("TitleExpansion", typeof(object), typeof(PluginBase), new PropertyMetadata(null));
        /// <summary>
        /// 插件标题栏自定义内容
        /// </summary>
        [Description("获取或设置其他自定义内容")]
        public object TitleExpansion
        {
            get { return GetValue(TitleExpansionProperty); }
            set { SetValue(TitleExpansionProperty, value); }
        }

        public static readonly DependencyProperty HomePageButtonProperty =
            DependencyProperty.Register("HomePageButton", typeof(object), typeof(PluginBase), new PropertyMetadata(null));
        /// <summary>
        /// 主页属性按钮
        /// </summary>
        [Description("获取或设置主页按钮")]
        public object HomePageButton
        {
            get { return GetValue(HomePageButtonProperty); }
            set { SetValue(HomePageButtonProperty, value); }
        }
        /// <summary>
        /// 插件图标KEY
        /// </summary>
        public static readonly DependencyProperty ImageKeyProperty =
            DependencyProperty.Register("ImageKey", typeof(string), typeof(PluginBase), new PropertyMetadata(string.Empty, new PropertyChangedCallback(OnImageKeyChanged)));

        /// <summary>
        /// 获取或设置插件图标
        /// </summary>
        [Description("获取或设置标题图标")]
        public string ImageKey
        {
            get { return (string)this.GetValue(ImageKeyProperty); }
            set { this.SetValue(ImageKeyProperty, value); }
        }

        /// <summary>
        /// A later change of the key reaches the plugin's tab, as PluginTitle's does.
        /// </summary>
        private static void OnImageKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PluginBase pb = d as PluginBase;
            // Only anchorable contents take the key. For documents, or before content is assigned,
            // the change is not applied, and the LayoutContent setter does not copy the key
            // either.
            if (pb != null && pb.LayoutContent is LayoutAnchorable anchorable)
            {
                anchorable.ImageKey = (string)e.NewValue;
            }
        }

        #region 屏蔽右键菜单
        /// <summary>
        /// 屏蔽右键菜单
        /// </summary>
        public static readonly DependencyProperty IsShieldRightMenuProperty =
            DependencyProperty.Register("IsShieldRightMenu", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽右键菜单")]
        public bool IsShieldRightMenu
        {
            // This flag and the IsShield flags after it have no change callbacks, and this class
            // never reads any of them.
            get { return (bool)this.GetValue(IsShieldRightMenuProperty); }
            set { this.SetValue(IsShieldRightMenuProperty, value); }
        }
        /// <summary>
        /// 屏蔽关闭插件
        /// </summary>
        public static readonly DependencyProperty IsShieldContextMenuClosePluginProperty =
            DependencyProperty.Register("IsShieldContextMenuClosePlugin", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽关闭插件右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽关闭插件右键菜单")]
        public bool IsShieldContextMenuClosePlugin
        {
            get { return (bool)this.GetValue(IsShieldContextMenuClosePluginProperty); }
            set { this.SetValue(IsShieldContextMenuClosePluginProperty, value); }
        }
        /// <summary>
        /// 屏蔽关闭所有插件
        /// </summary>
        public static readonly DependencyProperty IsShieldContextMenuCloseAllProperty =
            DependencyProperty.Register("IsShieldContextMenuCloseAll", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽关闭所有插件右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽关闭所有插件右键菜单")]
        public bool IsShieldContextMenuCloseAll
        {
            get { return (bool)this.GetValue(IsShieldContextMenuCloseAllProperty); }
            set { this.SetValue(IsShieldContextMenuCloseAllProperty, value); }
        }
        /// <summary>
        /// 屏蔽关闭所有目前正在显示的其他插件
        /// </summary>
        public static readonly DependencyProperty IsShieldContextMenuCloseAllButThisProperty =
            DependencyProperty.Register("IsShieldContextMenuCloseAllButThis", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽除此之外全部关闭右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽除此之外全部关闭右键菜单")]
        public bool IsShieldContextMenuCloseAllButThis
        {
            get { return (bool)this.GetValue(IsShieldContextMenuCloseAllButThisProperty); }
            set { this.SetValue(IsShieldContextMenuCloseAllButThisProperty, value); }
        }
        /// <summary>
        /// 屏蔽停靠
        /// </summary>
        public static readonly DependencyProperty IsShieldContextMenuDockProperty =
            DependencyProperty.Register("IsShieldContextMenuDock", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽停靠右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽停靠右键菜单")]
        public bool IsShieldContextMenuDock
        {
            get { return (bool)this.GetValue(IsShieldContextMenuDockProperty); }
            set { this.SetValue(IsShieldContextMenuDockProperty, value); }
        }

        /// <summary>
        /// 屏蔽浮动
        /// </summary>
        public static readonly DependencyProperty IsShieldContextMenuFloatProperty =
            DependencyProperty.Register("IsShieldContextMenuFloat", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽浮动右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽浮动右键菜单")]
        public bool IsShieldContextMenuFloat
        {
            get { return (bool)this.GetValue(IsShieldContextMenuFloatProperty); }
            set { this.SetValue(IsShieldContextMenuFloatProperty, value); }
        }
        /// <summary>
        /// 屏蔽修改插件标题
        /// </summary>
        public static readonly DependencyProperty IsShieldContextMenuModifyPluginTitleProperty =
            DependencyProperty.Register("IsShieldContextMenuModifyPluginTitle", typeof(bool), typeof(PluginBase), new PropertyMetadata(false));
        /// <summary>
        /// 获取或设置是否屏蔽修改插件标题右键菜单
        /// </summary>
        [Description("获取或设置是否屏蔽修改插件标题右键菜单")]
        public bool IsShieldContextMenuModifyPluginTitle
        {
            get { return (bool)this.GetValue(IsShieldContextMenuModifyPluginTitleProperty); }
            set { this.SetValue(IsShieldContextMenuModifyPluginTitleProperty, value); }
        }
        #endregion
        /// <summary>
        /// 插件是否闪烁
        /// </summary>
        public static readonly DependencyProperty IsFlickerProperty =
            DependencyProperty.Register("IsFlicker", typeof(bool), typeof(PluginBase),
            new PropertyMetadata(false));
        /// <summary>
        /// 插件是否闪烁
        /// </summary>
        public bool IsFlicker
        {
            get { return (bool)this.GetValue(IsFlickerProperty); }
            set
            {
                // Same pattern as ShowTabCloseBox, pushing the value to the content's IsFilck when
                // content exists.
                this.SetValue(IsFlickerProperty, value);
                if (this.LayoutContent != null)
                {
                    this.LayoutContent.IsFilck = value;
                }
            }
        }

        /// <summary>
        /// Points DefaultStyleKey at PluginBase so that the theme style supplying the Part_
        /// elements is found. Derived plugins share this key unless they override the metadata
        /// themselves.
        /// </summary>
        static PluginBase()
        {
            //关联默认样式
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PluginBase), new FrameworkPropertyMetadata(typeof(PluginBase)));
        }

        /// <summary>
        /// 插件基类构造函数
        /// </summary>
        public PluginBase()
        {
            // A local null DataContext stops the plugin from inheriting its host's data context.
            this.DataContext = null;
            // The panel is read from PluginOper once, at construction. A plugin created before a
            // panel exists keeps null, and later changes in PluginOper are not picked up.
            this.PluginPanel = PluginOper.PluginPanel;
            // Removing before adding keeps exactly one Loaded subscription per instance.
            this.Loaded -= new RoutedEventHandler(PluginBase_Loaded);
            this.Loaded += new RoutedEventHandler(PluginBase_Loaded);
        }

        #region 依赖属性的变化通知函数
        /// <summary>
        /// Shared change callback for FloatWindowHeight, ParentDockWidth and ParentDocMinWidth,
        /// which it tells apart by e.Property. Both dock branches walk the root panel's direct
        /// children: panes are checked inline and groups are handed to the recursive helpers. Any
        /// other property takes the float-size branch.
        /// </summary>
        private static void OnUpdateParamFuc(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PluginBase plugin = d as PluginBase;
            if (e.Property.Equals(ParentDocMinWidthProperty))
            {
                // Only the top level of the root panel is scanned here. Groups are handed to the
                // recursive helpers.
                //在模型逻辑树结构创建好之后再修改，用时在获取XML串之前设置，
                foreach (ILayoutPanelElement element in plugin.PluginPanel.Layout.RootPanel.Children)
                {
                    if (element is LayoutDocumentPane)
                    {
                        LayoutDocumentPane objPane = element as LayoutDocumentPane;
                        foreach (LayoutContent lc in objPane.Children)
                        {
                            if (lc != null)
                            {
                                if (lc.Content == plugin)
                                {
                                    objPane.DockMinWidth = double.Parse(e.NewValue.ToString());
                                    // Returning here ends the whole search. A match found inside a
                                    // group is applied, but the loop still continues over the
                                    // root's later children.
                                    return;
                                }
                            }
                        }
                    }
                    else if (element is LayoutDocumentPaneGroup)
                    {
                        SetParentMinWidthFunction(plugin, element as LayoutDocumentPaneGroup, double.Parse(e.NewValue.ToString()));
                    }
                    else if (element is LayoutAnchorablePane)
                    {
                        LayoutAnchorablePane objPane = element as LayoutAnchorablePane;
                        foreach (var lc in objPane.Children)
                        {
                            if (lc != null)
                            {
                                if (lc.Content == plugin)
                                {
                                    objPane.DockMinWidth = double.Parse(e.NewValue.ToString());
                                    return;
                                }
                            }
                        }
                    }
                    else if (element is LayoutAnchorablePaneGroup)
                    {
                        SetParentMinWidthAnchorFunction(plugin, element as LayoutAnchorablePaneGroup, double.Parse(e.NewValue.ToString()));
                    }
                }
            }
            else if (e.Property.Equals(ParentDockWidthProperty))
            {
                //在模型逻辑树结构创建好之后再修改，用时在获取XML串之前设置，
                foreach (ILayoutPanelElement element in plugin.PluginPanel.Layout.RootPanel.Children)
                {
                    if (element is LayoutDocumentPane)
                    {
                        LayoutDocumentPane objPane = element as LayoutDocumentPane;
                        foreach (LayoutContent lc in objPane.Children)
                        {
                            if (lc != null)
                            {
                                if (lc.Content == plugin)
                                {
                                    // The boxed GridLength is unboxed through a nullable. The
                                    // property's type means the new value is always a GridLength.
                                    objPane.DockWidth = (e.NewValue as GridLength?).Value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (element is LayoutDocumentPaneGroup)
                    {
                        SetParentDockWidthFunction(plugin, element as LayoutDocumentPaneGroup, (e.NewValue as GridLength?).Value);
                    }
                    else if (element is LayoutAnchorablePane)
                    {
                        LayoutAnchorablePane objPane = element as LayoutAnchorablePane;
                        foreach (var lc in objPane.Children)
                        {
                            if (lc != null)
                            {
                                if (lc.Content == plugin)
                                {
                                    objPane.DockWidth = (e.NewValue as GridLength?).Value;
                                    return;
                                }
                            }
                        }
                    }
                    else if (element is LayoutAnchorablePaneGroup)
                    {
                        SetParentDockWidthAnchorFunction(plugin, element as LayoutAnchorablePaneGroup, (e.NewValue as GridLength?).Value);
                    }
                }
            }
            else
            {
                // Both sizes are copied to the content even though only the height changed.
                // FloatPluginWithSize is called even when there is no content yet.
                if (plugin.LayoutContent != null)
                {
                    plugin.LayoutContent.FloatingWidth = plugin.FloatWindowWidth;
                    plugin.LayoutContent.FloatingHeight = plugin.FloatWindowHeight;
                }
                plugin.PluginPanel.FloatPluginWithSize(plugin.PluginID, plugin.FloatWindowHeight, plugin.FloatWindowWidth);
            }
        }
        #endregion
        #region 默认样式类


        //事件
        #region  PluginOpen事件
        /// <summary>
        /// Open开始事件
        /// </summary>
        public static readonly RoutedEvent PluginOpeningEvent =
            EventManager.RegisterRoutedEvent("PluginOpening", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));

        /// <summary>
        /// Open结束事件
        /// </summary>
        public static readonly RoutedEvent PluginOpenedEvent =
            EventManager.RegisterRoutedEvent("PluginOpened", RoutingStrategy.Bubble,
            typeof(RoutedEventHandler), typeof(PluginBase));

        /// <summary>
        /// 切出开始事件
        /// </summary>
        public static readonly RoutedEvent PluginDeactivingEvent =
            EventManager.RegisterRoutedEvent("PluginDeactiving", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));


        /// <summary>
        /// 切出结束事件
        /// </summary>
        public static readonly RoutedEvent PluginDeactivedEvent =
            EventManager.RegisterRoutedEvent("PluginDeactived", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));


        /// <summary>
        /// 切入开始事件
        /// </summary>
        public static readonly RoutedEvent PluginActivingEvent =
            EventManager.RegisterRoutedEvent("PluginActiving", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));



        /// <summary>
        /// Like the other lifecycle events, it bubbles, so ancestors of the plugin receive it as
        /// well. Activate raises it on every call.
        /// </summary>
        public static readonly RoutedEvent PluginReloadEvent =
            EventManager.RegisterRoutedEvent("PluginReload", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));


        /// <summary>
        /// 切入结束事件
        /// </summary>
        public static readonly RoutedEvent PluginActivedEvent =
            EventManager.RegisterRoutedEvent("PluginActived", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));



        /// <summary>
        /// 关闭开始事件
        /// </summary>
        public static readonly RoutedEvent PluginClosingEvent =
            EventManager.RegisterRoutedEvent("PluginClosing", RoutingStrategy.Bubble,
            typeof(PluginOperEventHandler), typeof(PluginBase));


        /// <summary>
        /// 关闭结束事件
        /// </summary>
        public static readonly RoutedEvent PluginClosedEvent =
            EventManager.RegisterRoutedEvent("PluginClosed", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));



        /// <summary>
        /// 浮动开始事件
        /// </summary>
        public static readonly RoutedEvent PluginFloatingEvent =
            EventManager.RegisterRoutedEvent("PluginFloating", RoutingStrategy.Bubble,
            typeof(PluginOperEventHandler), typeof(PluginBase));


        /// <summary>
        /// 浮动完成事件
        /// </summary>
        public static readonly RoutedEvent PluginFloatedEvent =
            EventManager.RegisterRoutedEvent("PluginFloated", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));
        /// <summary>
        /// 浮动窗口开始关闭事件
        /// </summary>
        public static readonly RoutedEvent PluginFloatWindowClosingEvent =
            EventManager.RegisterRoutedEvent("PluginFloatWindowClosing", RoutingStrategy.Bubble,
            typeof(PluginOperEventHandler), typeof(PluginBase));
        /// <summary>
        /// 浮动窗口关闭完成事件
        /// </summary>
        public static readonly RoutedEvent PluginFloatWindowClosedEvent =
            EventManager.RegisterRoutedEvent("PluginFloatWindowClosed", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));
        /// <summary>
        /// 浮动窗口位置改变事件
        /// </summary>
        public static readonly RoutedEvent PluginFloatWindowLocationChangedEvent =
            EventManager.RegisterRoutedEvent("PluginFloatWindowLocationChanged", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));
        /// <summary>
        /// 布局保存完成事件
        /// </summary>
        public static readonly RoutedEvent PluginLayoutSavedEvent =
            EventManager.RegisterRoutedEvent("PluginLayoutSaved", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));
        /// <summary>
        /// 布局加载事件
        /// </summary>
        public static readonly RoutedEvent PluginLayoutOpenedEvent =
            EventManager.RegisterRoutedEvent("PluginLayoutOpened", RoutingStrategy.Bubble,
            typeof(EventHandler), typeof(PluginBase));
        #endregion



        #region 事件改变处理方法
        #region 插件缩放事件
        /// <summary>
        /// 缩放引发的事件
        /// </summary>
        public static readonly RoutedEvent PluginScaledEvent =
            EventManager.RegisterRoutedEvent("PluginScaled", RoutingStrategy.Direct,
           typeof(PluginScaleEventHandler), typeof(PluginBase));
        #endregion
        #region 插件关闭事件
        /// <summary>
        /// 关闭完成后执行
        /// </summary>
        void LayoutContent_Closed(object sender, EventArgs e)
        {
            //清理当前页面记录的EventHandler键值对
            HandlerKeyValueClear();

            //释放需要释放的子元素
            DisposeMethod();
            // Handler records are cleared and marked children are disposed before PluginClosed is
            // raised. PluginClosed handlers therefore run against children that have already been
            // disposed.
            OnPluginClosed(new RoutedEventArgs(PluginClosedEvent, this));
            // IsClosed is set only after the handlers have run, so a PluginClosed handler still
            // reads false.
            IsClosed = true;
            // Leaves the panel's full screen once its last plugin has closed.
            if (PluginPanel != null) PluginPanel.ExitFullScreenIfNoPlugins();

            //清理事件处理程序
            UnLinkLayoutContentEvents(_layout);
        }
        /// <summary>
        /// 清理事件处理类
        /// </summary>
        private void HandlerKeyValueClear()
        {
            // Searches the visual tree for elements whose runtime type's full name equals the
            // given string. The visual tree is used here, while DisposeMethod uses the logical
            // tree.
            var nodelst = getChildDependencyObjectNodeByVisualTreeRecursive(this, "ExchangeHandlerWpfPluginKeyValue");
            if (nodelst != null)
            {
                foreach (var node in nodelst)
                {
                    // The non-public instance RemoveDic method is found and invoked by reflection
                    // with this plugin. Matching elements that lack it are skipped.
                    var info = node.GetType().GetMethod("RemoveDic", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (info != null)
                        info.Invoke(node, new object[] { this });
                }
            }

        }
        /// <summary>
        /// 调用Dispose
        /// </summary>
        private void DisposeMethod()
        {
            // Matches found in the logical tree are disposed if they implement IDisposable and
            // skipped otherwise. Elements that exist only inside templates are not in the logical
            // tree and are not reached.
            var nodelst = getChildDependencyObjectNodeByLogicTreeRecursive(this, "DisposeEvent");
            if (nodelst != null)
            {
                foreach (var node in nodelst)
                {
                    var disp = node as System.IDisposable;
                    if (disp != null)
                        disp.Dispose();
                }
            }
        }

        /// <summary>
        /// Lazy depth-first walk that yields a node before its descendants and also searches inside
        /// matches. Only DependencyObject children are followed, so plain content such as strings
        /// is skipped.
        /// </summary>
        private IEnumerable<DependencyObject> getChildDependencyObjectNodeByLogicTreeRecursive(DependencyObject depObj, string className)
        {
            if (depObj != null)
            {
                foreach (DependencyObject childObject in LogicalTreeHelper.GetChildren(depObj).OfType<DependencyObject>())
                {
                    if (childObject != null)
                    {
                        if (childObject.GetType().FullName.Equals(className))
                        {
                            yield return childObject;
                        }
                    }

                    foreach (DependencyObject childOfChild in getChildDependencyObjectNodeByLogicTreeRecursive(childObject, className))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
        /// <summary>
        /// The same walk over the visual tree. The child count is read again on each step, and the
        /// recursion goes as deep as the tree does.
        /// </summary>
        private IEnumerable<DependencyObject> getChildDependencyObjectNodeByVisualTreeRecursive(DependencyObject depObj, string className)
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject ithChild = VisualTreeHelper.GetChild(depObj, i);
                    if (ithChild != null)
                    {
                        if (ithChild.GetType().FullName.Equals(className))
                        {
                            yield return ithChild;    // yield child
                        }
                    }
                    foreach (DependencyObject childOfChild in getChildDependencyObjectNodeByVisualTreeRecursive(ithChild, className))
                        yield return childOfChild;
                }
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// A plain CLR event, not a routed one. OnContextMenuEvent is public, so any caller can
        /// raise it with a command type, and nothing happens when there are no subscribers.
        /// </summary>
        public event EventHandler<PluginBaseContextMenuEventArgs> ContextMenuEvent;
        public void OnContextMenuEvent(PluginBaseContextMenuCommandType commandType)
        {
            if (ContextMenuEvent != null)
            {
                ContextMenuEvent(this, new PluginBaseContextMenuEventArgs() { CommandType = commandType });
            }
        }
    }
}
