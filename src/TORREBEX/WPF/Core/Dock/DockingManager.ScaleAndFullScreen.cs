/*
 * Backs part of the docking workspace control: dependency-property wrappers for tab styling, drag
 * and dock previews, float-window options and the open-plugin limit, plus the plugin scale factors
 * and the workspace full-screen toggle. Scale changes arrive through static change callbacks that
 * forward the change arguments to internal CLR events, while separate plain fields hold scale
 * factors read and written through Get/Set methods. Full-screen switching always goes through
 * ToggleFullScreen: it reads FullScreenState, raises a cancelable CLR event, flips the state and
 * then raises a routed "after" event. InitializeCommands binds FullScreenCommand to that toggle,
 * and ExitFullScreenIfNoPlugins reuses it to leave full screen once no plugins are open.
 */
namespace TORREBEX.WPF.Core.Dock
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using TORREBEX.WPF.Core.Dock;
    using TORREBEX.WPF.Core.Common;

    #endregion

    public partial class DockingManager : Control, Contracts.IDockHost, IHandle<string>
    {
        #region Dependency Properties

        /// <summary>
        /// 工作区插件自定义右键菜单Dependency
        /// </summary>
        [Description("获取或设置插件自定义右键菜单列表")]
        [Category("工作区")]
        public List<PluginContextMenuItem> CustomPluginContextMenuItemList
        {
            // The wrapper only reads and writes the dependency property, and XAML bindings bypass
            // CLR wrappers, so any reaction to a new list belongs in the property's metadata, not
            // here.
            get { return (List<PluginContextMenuItem>)GetValue(CustomPluginContextMenuItemListProperty); }
            set { SetValue(CustomPluginContextMenuItemListProperty, value); }
        }

        /// <summary>
        /// 工作区插件X缩放因子改变
        /// </summary>
        [Category("工作区")]
        [Description("工作区插件X缩放因子改变事件")]
        internal event PropertyChangedCallback PluginScaleXChanged;

        /// <summary>
        /// Static so it can serve as a dependency-property change callback; it casts the sender
        /// back to a DockingManager and hands the unchanged change arguments to that instance's
        /// PluginScaleXChanged subscribers.
        /// </summary>
        static void OnPluginScaleXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = d as DockingManager;
            // Both checks make the callback a no-op when the sender is another DependencyObject or
            // when nothing has subscribed, avoiding a NullReferenceException on the event
            // invocation.
            if (manager != null && manager.PluginScaleXChanged != null)
            {
                manager.PluginScaleXChanged(manager, e);
            }
        }

        /// <summary>
        /// Returns the plain field _scaleXFactor, not PluginScaleX; this code keeps the two values
        /// apart, so setting one does not change the other.
        /// </summary>
        internal double GetScaleXFactor()
        {
            return _scaleXFactor;
        }

        /// <summary>
        /// Only stores the field: no event is raised and PluginScaleXProperty is untouched, so
        /// PluginScaleXChanged subscribers are not told about this value.
        /// </summary>
        internal void SetScaleXFactor(double value)
        {
            _scaleXFactor = value;
        }

        /// <summary>
        /// 工作区插件X缩放因子
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置工作区插件X缩放因子")]
        internal double PluginScaleX
        {
            // Unlike the scale factor field, this value lives in the dependency property system,
            // so styles, bindings and animations can supply it.
            get { return (double)GetValue(PluginScaleXProperty); }
            set { SetValue(PluginScaleXProperty, value); }
        }

        /// <summary>
        /// 工作区插件Y缩放因子改变
        /// </summary>
        [Category("工作区")]
        [Description("工作区插件Y缩放因子改变事件")]
        internal event PropertyChangedCallback PluginScaleYChanged;

        /// <summary>
        /// Same forwarding as the X callback, for the Y axis: the change arguments go to
        /// PluginScaleYChanged only when the sender is a DockingManager with subscribers.
        /// </summary>
        static void OnPluginScaleYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DockingManager manager = d as DockingManager;
            if (manager != null && manager.PluginScaleYChanged != null)
            {
                manager.PluginScaleYChanged(manager, e);
            }
        }

        /// <summary>
        /// Reads the separate _scaleYFactor field, independent of the PluginScaleY dependency
        /// property.
        /// </summary>
        internal double GetScaleYFactor()
        {
            return _scaleYFactor;
        }

        /// <summary>
        /// Plain field write with no notification and no effect on PluginScaleYProperty.
        /// </summary>
        internal void SetScaleYFactor(double value)
        {
            _scaleYFactor = value;
        }

        /// <summary>
        /// 工作区插件Y缩放因子
        /// </summary>
        [Category("工作区"), Description("获取或设置工作区插件Y缩放因子")]
        internal double PluginScaleY
        {
            get { return (double)GetValue(PluginScaleYProperty); }
            set { SetValue(PluginScaleYProperty, value); }
        }

        /// <summary>
        /// 停靠时预览窗口背景色Dependency
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置停靠预览窗口背景色")]
        public Brush DockPreviewBoxBackground
        {
            get { return (Brush)GetValue(DockPreviewBoxBackgroundProperty); }
            set { SetValue(DockPreviewBoxBackgroundProperty, value); }
        }

        /// <summary>
        /// 工作区停靠预览窗口边框色Dependency
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置停靠预览窗口边框背景色")]
        public Brush DockPreviewBoxBorderBackground
        {
            get { return (Brush)GetValue(DockPreviewBoxBorderBackgroundProperty); }
            set { SetValue(DockPreviewBoxBorderBackgroundProperty, value); }
        }

        /// <summary>
        /// 工作区停靠方向即选择图标预览窗口背景图Dependency
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置停靠方向图标背景图片路径")]
        public string DockOverlayWindowBackgroundImagePath
        {
            // Stored as a raw string; nothing in this setter checks that the path exists or can be
            // loaded.
            get { return (string)GetValue(DockOverlayWindowBackgroundImagePathProperty); }
            set { SetValue(DockOverlayWindowBackgroundImagePathProperty, value); }
        }

        /// <summary>
        /// 插件拖动时是否出现预览目标窗口Dependency
        /// </summary>
        [Description("获取或设置插件拖动时是否出现预览目标窗体")]
        [Category("工作区")]
        public bool ShowPluginDraggingTargetPreviewWindow
        {
            // Setting this to false stops the drag target preview from being shown; the brush
            // below only matters while it is true.
            get { return (bool)GetValue(ShowPluginDraggingTargetPreviewWindowProperty); }
            set { SetValue(ShowPluginDraggingTargetPreviewWindowProperty, value); }
        }

        /// <summary>
        /// 工作区插件拖动时预览窗口背景色Dependency
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件拖动时预览窗体背景色")]
        public Brush PluginDraggingTargetPreviewWindowBackground
        {
            get { return (Brush)GetValue(PluginDraggingTargetPreviewWindowBackgroundProperty); }
            set { SetValue(PluginDraggingTargetPreviewWindowBackgroundProperty, value); }
        }

        /// <summary>
        /// 浮动窗口是否显示任务栏图标Dependency
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置浮动窗口是否显示任务栏图标")]
        public bool ShowFloatWindowInTaskbar
        {
            get { return (bool)GetValue(ShowFloatWindowInTaskbarProperty); }
            set { SetValue(ShowFloatWindowInTaskbarProperty, value); }
        }

        /// <summary>
        /// 浮动窗口拥有者窗体是否为主窗体Dependency
        /// </summary>
        [Description("获取或设置浮动窗口拥有者窗体是否为主窗体")]
        [Category("工作区")]
        public bool SetFloatWindowOwnerToMainWindow
        {
            get { return (bool)GetValue(SetFloatWindowOwnerToMainWindowProperty); }
            set { SetValue(SetFloatWindowOwnerToMainWindowProperty, value); }
        }

        #region EnableTabPanelMoveWindow

        /// <summary>
        /// 是否启用移动TabPanel移动窗体Dependency
        /// </summary>
        [Description("获取或设置是否启用移动TabPanel移动窗体")]
        [Category("工作区")]
        public bool EnableTabPanelMoveWindow
        {
            get { return (bool)GetValue(EnableTabPanelMoveWindowProperty); }
            set { SetValue(EnableTabPanelMoveWindowProperty, value); }
        }

        #endregion

        /// <summary>
        /// Border thickness for the trapezoid-style plugin tabs, read through the dependency
        /// property like the other styling values.
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置梯形插件Tab边框")]
        public Thickness TabPanelBorderThickness
        {
            get { return (Thickness)GetValue(TabPanelBorderThicknessProperty); }
            set { SetValue(TabPanelBorderThicknessProperty, value); }
        }

        [Description("获取或设置梯形插件Tab边框颜色")]
        [Category("工作区")]
        public Brush TabPanelBorderBrush
        {
            get { return (Brush)GetValue(TabPanelBorderBrushProperty); }
            set { SetValue(TabPanelBorderBrushProperty, value); }
        }

        /// <summary>
        /// 允许打开最大插件数Dependency Property。
        /// 1、此属性用于控制工作
        /// 区中允许打开插件的最大数量。小于等于0时表示不限制
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置允许打开插件的最大数值")]
        public int MaxOpenPlugin
        {
            // Values of 0 or below mean no limit; a change reaches OnMaxOpenPlugin_Changed through
            // the static callback further down.
            get { return (int)GetValue(MaxOpenPluginProperty); }
            set { SetValue(MaxOpenPluginProperty, value); }
        }

        /// <summary>
        /// 当超过最大插件数时可否打开Dependency。
        /// </summary>
        [Description("获取或设置超过最大数是否打开新的plugin")]
        [Category("工作区")]
        public bool CanOpenAttachMax
        {
            get { return (bool)GetValue(CanOpenAttachMaxProperty); }
            set { SetValue(CanOpenAttachMaxProperty, value); }
        }

        /// <summary>
        /// TabPanel是否应用斜线梯形样式Dependency
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置TabPanel是否应用斜线梯形样式")]
        public Visibility ShowTrapezoidTabPanel
        {
            // Typed as Visibility rather than bool, so callers pass Visible, Hidden or Collapsed
            // to choose the trapezoid tab style.
            get { return (Visibility)GetValue(ShowTrapezoidTabPanelProperty); }
            set { SetValue(ShowTrapezoidTabPanelProperty, value); }
        }

        /// <summary>
        /// 插件管理器中插件标题下面的横线颜色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件标题下方横线颜色")]
        public Brush PluginTitleLineBrush
        {
            get { return (Brush)GetValue(PluginTitleLineBrushProperty); }
            set { SetValue(PluginTitleLineBrushProperty, value); }
        }

        /// <summary>
        ////插件管理器中插件标题下面横线高度
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件标题下方横线高度")]
        public double PluginTitleLineHeight
        {
            get { return (double)GetValue(PluginTitleLineHeightProperty); }
            set { SetValue(PluginTitleLineHeightProperty, value); }
        }

        /// <summary>
        /// 是否启用两种TAB模式切换的Dependency Property的物理存储
        /// </summary>
        [Description("获取或设置是否使用主页模式")]
        [Category("工作区")]
        public bool IsUseMainPluginMode
        {
            get { return (bool)GetValue(IsUseMainPluginModeProperty); }
            set { SetValue(IsUseMainPluginModeProperty, value); }
        }

        /// <summary>
        /// 插件Tab被激活后的边框颜色Dependency Property的物理存储
        /// </summary>
        [Description("获取或设置插件Tab激活后的边框颜色,用于方形Tab样式")]
        [Category("工作区")]
        public Brush TabBorderActivedBrush
        {
            get { return (Brush)GetValue(TabBorderActivedBrushProperty); }
            set { SetValue(TabBorderActivedBrushProperty, value); }
        }

        /// <summary>
        /// 插件Tab区域的背景色Dependency Property的物理储存
        /// </summary>
        [Description("获取或设置Tab容器背景颜色")]
        [Category("工作区")]
        public Brush TabBackground
        {
            get { return (Brush)GetValue(TabBackgroundProperty); }
            set { SetValue(TabBackgroundProperty, value); }
        }

        /// <summary>
        /// DropDownButton内容类型的Dependency Property
        /// </summary>
        [Description("获取或设置DropDownButton下拉内容的类型")]
        [Category("工作区")]
        public DropDownButtonDropType DropDownType
        {
            get { return (DropDownButtonDropType)GetValue(DropDownTypeProperty); }
            set { SetValue(DropDownTypeProperty, value); }
        }

        /// <summary>
        /// 空心三角形是否显示
        /// </summary>
        [Description("是否显示三角形")]
        public Visibility IsPolygonVisible
        {
            // Also a Visibility, so it can be bound directly to an element's Visibility without a
            // converter.
            get { return (Visibility)GetValue(IsPolygonVisibleProperty); }
            set { SetValue(IsPolygonVisibleProperty, value); }
        }

        /// <summary>
        /// 允许打开最大插件数改变时的Dependency Property回调
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        static void OnMaxOpenPluginChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            //为MaxOpenPlugin属性注册了回调函数：在其值发生改变的时候被调用
            DockingManager _DockingManager = o as DockingManager;
            // Leaving early when the cast fails keeps the unboxing and the instance call from
            // running against a null manager.
            if (_DockingManager == null) return;
            // e.NewValue is unboxed straight to int, which matches the int the MaxOpenPlugin
            // wrapper reads.
            _DockingManager.OnMaxOpenPlugin_Changed((int)e.NewValue);
        }

        /// <summary>
        /// 菜单是否位于插件工作区Tab列表末尾的Dependency Property的物理存储
        /// </summary>
        [Description("是否显示在最后一位")]
        [Category("工作区")]
        public bool IsShowInLastIndex
        {
            get { return (bool)GetValue(IsShowInLastIndexProperty); }
            set { SetValue(IsShowInLastIndexProperty, value); }
        }
        #endregion


        //UI元素命令
        #region void InitializeCommands()
        void InitializeCommands()
        {
            // Created only when empty, so a command already assigned through the dependency
            // property is kept and repeated calls leave both commands unchanged; the predicate
            // decides when the full-screen button is enabled.
            if (FullScreenCommand == null)
                FullScreenCommand = new Commands.RelayCommand(new Action<object>(ToggleFullScreen), new Predicate<object>(OnFullScreenCommandCanExecute));
            // Same guard for the menu close command, which is paired with its own execute and
            // can-execute handlers.
            if (MenuCloseCommand == null)
                MenuCloseCommand = new Commands.RelayCommand(new Action<object>(OnMenuCloseCommandExecute), new Predicate<object>(OnMenuCloseCommandCanExecute));

        }
        #endregion

        //整个工作区全屏状态
        #region FullScreenState
        /// <summary>
        /// 是否是全屏状态的Dependency Property显示物理存储
        /// </summary>
        [Description("是否是全屏状态")]
        internal bool FullScreenState
        {
            // The current value picks which branch ToggleFullScreen runs: true means the next
            // toggle leaves full screen.
            get { return (bool)GetValue(FullScreenStateProperty); }
            set { SetValue(FullScreenStateProperty, value); }
        }
        #endregion

        /// <summary>
        /// A null list from GetOpenedPlugins is treated like an empty one.
        /// </summary>
        internal void ExitFullScreenIfNoPlugins()
        {
            //获取已经打开的插件
            List<PluginBase> openedPlugins = UcfContext.PluginOper.GetOpenedPlugins();
            if (null == openedPlugins || openedPlugins.Count == 0)
            {
                // The state check is needed because OnFullScreenCommand toggles; without it an
                // empty workspace that is not in full screen would be switched into full screen.
                if (FullScreenState)
                    OnFullScreenCommand();
            }
        }

        #region 方法OnFullScreenCommand()
        /// <summary>
        /// 工作区全屏事件(内部方法)
        /// </summary>
        public void OnFullScreenCommand()
        {
            // Passes null because ToggleFullScreen never reads its parameter; this public method
            // and FullScreenCommand end in the same toggle.
            ToggleFullScreen(null);
        }
        #endregion

        #region 切换工作区全屏状态ToggleFullScreen()
        /// <summary>
        /// 工作区全屏事件
        /// </summary>
        internal void ToggleFullScreen(object parameter)
        {
            // Example: with FullScreenState true and no cancelling handler, the state becomes
            // false and PluginPanelFullScreenCanceled is raised; if a handler sets Cancel, the
            // method returns and nothing changes.
            if (FullScreenState)
            {
                // The cancel check runs only when handlers exist; all handlers share one
                // CancelEventArgs, so the value of Cancel after the last handler decides.
                if (PluginPanelFullScreenCanceling != null)
                {
                    //取消全屏事件
                    CancelEventArgs cancelData = new CancelEventArgs();
                    this.PluginPanelFullScreenCanceling(this, cancelData);
                    if (cancelData.Cancel) return;
                }

                // The state is changed before the routed event is raised, so handlers of the
                // "after" event already see FullScreenState as false.
                FullScreenState = false;
                this.OnPluginPanelFullScreenCanceled();
            }
            else
            {
                // Mirror of the leave path: subscribers to PluginPanelScreenFulling can veto
                // entering full screen by setting Cancel.
                if (PluginPanelScreenFulling != null)
                {
                    //全屏事件
                    CancelEventArgs cancelData = new CancelEventArgs();
                    this.PluginPanelScreenFulling(this, cancelData);
                    if (cancelData.Cancel) return;
                }

                // Set before raising PluginPanelScreenFulled so its handlers observe
                // FullScreenState as true.
                FullScreenState = true;
                this.OnPluginPanelScreenFulled();
            }
        }
        #endregion

        /// <summary>
        /// 工作区全屏前事件
        /// </summary>
        [Description("工作区全屏前事件")]
        public event EventHandler<CancelEventArgs> PluginPanelScreenFulling;

        /// <summary>
        /// 工作区取消全屏前事件
        /// </summary>
        [Description("工作区取消全屏前事件")]
        public event EventHandler<CancelEventArgs> PluginPanelFullScreenCanceling;

        /// <summary>
        /// 工作区全屏后事件
        /// </summary>
        [Description("工作区全屏后事件。")]
        public event RoutedEventHandler PluginPanelScreenFulled
        {
            // The "after" events are routed events stored with AddHandler, so elements in the tree
            // can listen, while the cancelable "before" events are plain CLR events on this
            // instance.
            add { AddHandler(PluginPanelScreenFulledEvent, value); }
            remove { RemoveHandler(PluginPanelScreenFulledEvent, value); }
        }

        /// <summary>
        /// 工作区取消全屏后事件
        /// </summary>
        [Description("工作区取消全屏后事件。")]
        public event RoutedEventHandler PluginPanelFullScreenCanceled
        {
            add { AddHandler(PluginPanelFullScreenCanceledEvent, value); }
            remove { RemoveHandler(PluginPanelFullScreenCanceledEvent, value); }
        }

        /// <summary>
        /// 执行工作区全屏后事件
        /// </summary>
        protected virtual void OnPluginPanelScreenFulled()
        {
            // Source is set to this manager so listeners elsewhere in the element tree can tell
            // which workspace changed state.
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = PluginPanelScreenFulledEvent;
            args.Source = this;
            RaiseEvent(args);
        }

        /// <summary>
        /// 执行工作区取消全屏后事件
        /// </summary>
        protected virtual void OnPluginPanelFullScreenCanceled()
        {
            // Same construction for the leave-full-screen notification, raised only after
            // FullScreenState has become false.
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = PluginPanelFullScreenCanceledEvent;
            args.Source = this;
            RaiseEvent(args);
        }

        /// <summary>
        /// 打开插件个数到达最大数量限制事件
        /// </summary>
        [Description("工作区全屏后事件。")]
        public event RoutedEventHandler PluginsAttachMaxLimit
        {
            // Routed like the full-screen events, so handlers can be attached by any element that
            // receives the routed event.
            add { AddHandler(PluginsAttachMaxLimitEvent, value); }
            remove { RemoveHandler(PluginsAttachMaxLimitEvent, value); }
        }

        /// <summary>
        /// 打开插件个数到达最大数量限制
        /// </summary>
        internal virtual void OnPluginsAttachMaxLimit()
        {
            // The arguments carry no plugin or count, only this manager as Source, so handlers
            // must read MaxOpenPlugin or the opened plugins themselves.
            RoutedEventArgs args = new RoutedEventArgs();
            args.RoutedEvent = PluginsAttachMaxLimitEvent;
            args.Source = this;
            RaiseEvent(args);
        }



        #region ICommand methods
        internal ICommand FullScreenCommand
        {
            // Stored as a dependency property so template elements can bind to the command;
            // InitializeCommands fills it only while it is null.
            get { return (ICommand)GetValue(FullScreenCommandProperty); }
            set { SetValue(FullScreenCommandProperty, value); }
        }
        #endregion
    }
}
