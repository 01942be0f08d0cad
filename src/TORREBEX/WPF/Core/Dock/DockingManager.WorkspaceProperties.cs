/*
 * Exposes the docking manager's layout, color, font and button-visibility settings as CLR wrappers
 * over dependency properties. Each wrapper only casts the result of GetValue or forwards to
 * SetValue, so every value lives in the instance's dependency property store and can come from
 * XAML, a style, a binding or the registered default. The Category and Description attributes
 * group the settings for a designer property grid. A static change callback forwards a property
 * change on a PluginPanel to that panel's ActivedPluginChanged delegate. A private panelChanged
 * delegate collects handlers that assembly code adds and removes through two internal methods.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORREBEX.WPF.Core.Dock
{
    /// <summary>
    /// 工作区管理器
    /// </summary>
    public partial class DockingManager : Control, Contracts.IDockHost, IHandle<string>
    {
        #region 属性
        /// <summary>
        /// Has no summary, Category or Description, so a property grid shows it in its default
        /// group rather than beside the workspace settings.
        /// </summary>
        public bool AllowMixedOrientation
        {
            // Unboxes the effective value, which WPF resolves by precedence: local value, then
            // style or template setters, then inherited or default value.
            get { return (bool)GetValue(AllowMixedOrientationProperty); }
            // SetValue stores a local value on this instance, which outranks style setters until
            // ClearValue removes it. A value whose type doesn't match the registered property type
            // is rejected with an exception rather than stored.
            set { SetValue(AllowMixedOrientationProperty, value); }
        }

        /// <summary>
        /// 获取或设置插件关闭时使用内存释放的方式
        /// </summary>
        [Category("工作区"), Description("获取或设置 插件关闭时使用内存释放的方式")]
        public MemoryCollectType CollectMemTypeWhenPluginClosed
        {
            // The enum-typed value is unboxed as is, so whatever choice is stored is returned
            // unchanged to the code that acts on it when a plugin closes.
            get { return (MemoryCollectType)GetValue(CollectMemTypeWhenPluginClosedProperty); }
            set { SetValue(CollectMemTypeWhenPluginClosedProperty, value); }
        }

        /// <summary>
        /// 获取或设置工作区Padding
        /// </summary>
        [Browsable(false)]
        private Thickness Padding
        {
            // Being private and Browsable(false), this member is reachable only inside
            // DockingManager and hidden from the property grid. Code outside the class skips the
            // inaccessible member and binds to the inherited Control.Padding instead.
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// 获取或设置工作区插件Padding
        /// </summary>
        [Category("工作区"),Description("获取或设置工作区插件Padding")]
        public Thickness PluginPadding
        {
            // Thickness is a struct, so the getter returns a copy. Changing Left or Top on that
            // copy does not touch the control until the whole value is assigned back through the
            // setter.
            get { return (Thickness)GetValue(PluginPaddingProperty); }
            set { SetValue(PluginPaddingProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口Padding
        /// </summary>
        [Category("工作区"),Description("获取或设置浮动窗口Padding")]
        public Thickness FloatWindowPadding
        {
            // Same copy rule as PluginPanel padding: build the complete Thickness first, then
            // assign it in one step.
            get { return (Thickness)GetValue(FloatWindowPaddingProperty); }
            set { SetValue(FloatWindowPaddingProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口是否显示关闭按钮
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置外围停靠窗口是否显示关闭按钮")]
        public bool DockOutWindowShowCloseBox
        {
            // The three Show*Box switches are grouped under the floating-window category, while
            // their brushes sit under the workspace category, so they appear apart in a property
            // grid.
            get { return (bool)GetValue(DockOutWindowShowCloseBoxProperty); }
            set { SetValue(DockOutWindowShowCloseBoxProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口关闭按钮Icon背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口关闭按钮Icon背景色")]
        public Brush DockOutWindowCloseIconBackground
        {
            // Each header button of an outer docked window (close, auto-hide, menu) has the same
            // trio of brushes: resting, mouse-over and pressed. A new button style needs all three
            // to look consistent.
            get { return (Brush)GetValue(DockOutWindowCloseIconBackgroundProperty); }
            set { SetValue(DockOutWindowCloseIconBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口关闭按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口关闭按钮Icon鼠标经过时背景色")]
        public Brush DockOutWindowCloseIconMouseOverBackground
        {
            // Returns the brush reference held in the store. Mutating an unfrozen brush obtained
            // here changes every element that shares it.
            get { return (Brush)GetValue(DockOutWindowCloseIconMouseOverBackgroundProperty); }
            set { SetValue(DockOutWindowCloseIconMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口关闭按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口关闭按钮Icon鼠标点击时背景色")]
        public Brush DockOutWindowCloseIconMouseClickedBackground
        {
            // Pressed-state brush of the close button, the last of its trio.
            get { return (Brush)GetValue(DockOutWindowCloseIconMouseClickedBackgroundProperty); }
            set { SetValue(DockOutWindowCloseIconMouseClickedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口是否显示自动隐藏按钮
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置外围停靠窗口是否显示自动隐藏按钮")]
        public bool DockOutWindowShowAutoHideBox
        {
            // Boolean switch for the auto-hide button, kept separate from the three brushes that
            // paint it.
            get { return (bool)GetValue(DockOutWindowShowAutoHideBoxProperty); }
            set { SetValue(DockOutWindowShowAutoHideBoxProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口自动隐藏按钮Icon背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口自动隐藏按钮Icon背景色")]
        public Brush DockOutWindowAutoHideIconBackground
        {
            // Resting brush of the auto-hide button, paired with the mouse-over and pressed
            // brushes that follow.
            get { return (Brush)GetValue(DockOutWindowAutoHideIconBackgroundProperty); }
            set { SetValue(DockOutWindowAutoHideIconBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口自动隐藏按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口自动隐藏按钮Icon鼠标经过时背景色")]
        public Brush DockOutWindowAutoHideIconMouseOverBackground
        {
            get { return (Brush)GetValue(DockOutWindowAutoHideIconMouseOverBackgroundProperty); }
            set { SetValue(DockOutWindowAutoHideIconMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口自动隐藏按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口自动隐藏按钮Icon鼠标点击时背景色")]
        public Brush DockOutWindowAutoHideIconMouseClickedBackground
        {
            // Pressed-state brush of the auto-hide button.
            get { return (Brush)GetValue(DockOutWindowAutoHideIconMouseClickedBackgroundProperty); }
            set { SetValue(DockOutWindowAutoHideIconMouseClickedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口是否显示菜单按钮
        /// </summary>
        [Category("浮动窗口"), Description("获取或设置外围停靠窗口是否显示菜单按钮")]
        public bool DockOutWindowShowMenuBox
        {
            // Boolean switch for the menu button, kept separate from its three brushes like the
            // other two buttons.
            get { return (bool)GetValue(DockOutWindowShowMenuBoxProperty); }
            set { SetValue(DockOutWindowShowMenuBoxProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口菜单按钮Icon背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口菜单按钮Icon背景色")]
        public Brush DockOutWindowMenuIconBackground
        {
            // Resting brush of the menu button, paired with the two brushes that follow.
            get { return (Brush)GetValue(DockOutWindowMenuIconBackgroundProperty); }
            set { SetValue(DockOutWindowMenuIconBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口菜单按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口菜单按钮Icon鼠标经过时背景色")]
        public Brush DockOutWindowMenuIconMouseOverBackground
        {
            get { return (Brush)GetValue(DockOutWindowMenuIconMouseOverBackgroundProperty); }
            set { SetValue(DockOutWindowMenuIconMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠窗口菜单按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠窗口自动隐藏按钮Icon鼠标点击时背景色")]
        public Brush DockOutWindowMenuIconMouseClickedBackground
        {
            // Pressed-state brush of the menu button, read and written through its own dependency
            // property.
            get { return (Brush)GetValue(DockOutWindowMenuIconMouseClickedBackgroundProperty); }
            set { SetValue(DockOutWindowMenuIconMouseClickedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠插件自动隐藏后Tab背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠插件自动隐藏后Tab背景色")]
        public Brush DockOutAutoHideTabBackground
        {
            // The auto-hide tab has only a resting and a mouse-over brush, with no pressed state,
            // unlike the header buttons.
            get { return (Brush)GetValue(DockOutAutoHideTabBackgroundProperty); }
            set { SetValue(DockOutAutoHideTabBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置外围停靠插件自动隐藏后Tab鼠标经过时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置外围停靠插件自动隐藏后Tab鼠标经过时背景色")]
        public Brush DockOutAutoHideTabMouseOverBackground
        {
            get { return (Brush)GetValue(DockOutAutoHideTabMouseOverBackgroundProperty); }
            set { SetValue(DockOutAutoHideTabMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置自动隐藏窗体标题字体
        /// </summary>
        [Category("工作区"), Description("获取或设置自动隐藏窗体标题字体")]
        public FontFamily DockOutAutoHideTitleFontFamily
        {
            // Font family for the auto-hide title, set together with the foreground brushes and
            // size below.
            get { return (FontFamily)GetValue(DockOutAutoHideTitleFontFamilyProperty); }
            set { SetValue(DockOutAutoHideTitleFontFamilyProperty, value); }
        }

        /// <summary>
        /// 获取或设置自动隐藏窗体标题字体前景色
        /// </summary>
        [Category("工作区"), Description("获取或设置自动隐藏窗体标题字体前景色")]
        public Brush DockOutAutoHideTitleForeground
        {
            // Resting text brush of the auto-hide title.
            get { return (Brush)GetValue(DockOutAutoHideTitleForegroundProperty); }
            set { SetValue(DockOutAutoHideTitleForegroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置自动隐藏窗体标题鼠标经过时字体前景色
        /// </summary>
        [Category("工作区"), Description("获取或设置自动隐藏窗体标题鼠标经过时字体前景色")]
        public Brush DockOutAutoHideTitleMouseOverForeground
        {
            // Text brush of the auto-hide title while the pointer is over it.
            get { return (Brush)GetValue(DockOutAutoHideTitleMouseOverForegroundProperty); }
            set { SetValue(DockOutAutoHideTitleMouseOverForegroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置自动隐藏窗体标题字体大小
        /// </summary>
        [Category("工作区"), Description("获取或设置自动隐藏窗体标题字体大小")]
        public double DockOutAutoHideTitleFontSize
        {
            // Unboxed to double. Because SetValue checks the registered type, assigning an int
            // through the dependency property API instead of this wrapper throws rather than
            // converting. The C# setter itself widens an int argument to double first.
            get { return (double)GetValue(DockOutAutoHideTitleFontSizeProperty); }
            set { SetValue(DockOutAutoHideTitleFontSizeProperty, value); }
        }

        /// <summary>
        /// 获取或设置折叠下拉菜单按钮Icon背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置折叠下拉菜单按钮Icon背景色")]
        public Brush TabPanelOverFlowIconBackground
        {
            // The overflow drop-down button follows the same resting, mouse-over and pressed brush
            // pattern as the window header buttons.
            get { return (Brush)GetValue(TabPanelOverFlowIconBackgroundProperty); }
            set { SetValue(TabPanelOverFlowIconBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置折叠下拉菜单按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置折叠下拉菜单按钮Icon鼠标经过时背景色")]
        public Brush TabPanelOverFlowIconMouseOverBackground
        {
            get { return (Brush)GetValue(TabPanelOverFlowIconMouseOverBackgroundProperty); }
            set { SetValue(TabPanelOverFlowIconMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置折叠下拉菜单按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置折叠下拉菜单按钮Icon鼠标点击时背景色")]
        public Brush TabPanelOverFlowIconMouseClickedBackground
        {
            get { return (Brush)GetValue(TabPanelOverFlowIconMouseClickedBackgroundProperty); }
            set { SetValue(TabPanelOverFlowIconMouseClickedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置折叠下拉菜单按钮Margin
        /// </summary>
        [Category("工作区"), Description("获取或设置折叠下拉菜单按钮Margin")]
        public Thickness TabPanelOverFlowMargin
        {
            // Another struct value: it is returned as a copy and must be reassigned as a whole to
            // take effect.
            get { return (Thickness)GetValue(TabPanelOverFlowMarginProperty); }
            set { SetValue(TabPanelOverFlowMarginProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否显示折叠下拉菜单按钮
        /// </summary>
        [Category("工作区"), Description("获取或设置是否显示折叠下拉菜单按钮")]
        public bool ShowOverFlowButton
        {
            // Visibility switch for the overflow drop-down, independent of its brushes and margin.
            get { return (bool)GetValue(ShowOverFlowButtonProperty); }
            set { SetValue(ShowOverFlowButtonProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否显示全屏按钮
        /// </summary>
        [Category("工作区"), Description("获取或设置是否显示全屏按钮")]
        public bool ShowFullScreenButton
        {
            // Visibility switch for the full-screen button, whose three brushes follow
            // ExpandTemplate.
            get { return (bool)GetValue(ShowFullScreenButtonProperty); }
            set { SetValue(ShowFullScreenButtonProperty, value); }
        }

        /// <summary>
        /// 获取或设置是否显示停靠按钮
        /// </summary>
        [Category("工作区"), Description("获取或设置是否显示停靠按钮")]
        public bool ShowDockButton
        {
            // Visibility switch for the dock button, which has no brush properties of its own in
            // this set.
            get { return (bool)GetValue(ShowDockButtonProperty); }
            set { SetValue(ShowDockButtonProperty, value); }
        }

        /// <summary>
        /// 获取或设置其他自定义模板
        /// </summary>
        [Description("获取或设置其他自定义模板")]
        public ControlTemplate ExpandTemplate
        {
            // A ControlTemplate reference. Unless a default is registered, the getter returns null
            // when nothing has been assigned, so consumers must tolerate null.
            get { return (ControlTemplate)GetValue(ExpandTemplateProperty); }
            set { SetValue(ExpandTemplateProperty, value); }
        }

        /// <summary>
        /// 获取或设置全屏按钮Icon背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置全屏按钮Icon背景色")]
        public Brush TabPanelFullScreenIconBackground
        {
            // Resting brush of the full-screen button, the first of its resting, mouse-over and
            // pressed trio.
            get { return (Brush)GetValue(TabPanelFullScreenIconBackgroundProperty); }
            set { SetValue(TabPanelFullScreenIconBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置全屏按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置全屏按钮Icon鼠标经过时背景色")]
        public Brush TabPanelFullScreenIconMouseOverBackground
        {
            get { return (Brush)GetValue(TabPanelFullScreenIconMouseOverBackgroundProperty); }
            set { SetValue(TabPanelFullScreenIconMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置全屏按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区"), Description("获取或设置全屏按钮Icon鼠标点击时背景色")]
        public Brush TabPanelFullScreenIconMouseClickedBackground
        {
            // Pressed-state brush of the full-screen button.
            get { return (Brush)GetValue(TabPanelFullScreenIconMouseClickedBackgroundProperty); }
            set { SetValue(TabPanelFullScreenIconMouseClickedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置工作区Tab样式
        /// </summary>
        [Category("工作区"), Description("获取或设置工作区Tab样式")]
        public TabStyle TabStyle
        {
            // The property shares its name with its type. Inside the cast, C# resolves TabStyle to
            // the type, so the expression compiles without qualification.
            get { return (TabStyle)GetValue(TabStyleProperty); }
            set { SetValue(TabStyleProperty, value); }
        }

        /// <summary>
        /// The signature matches PropertyChangedCallback, so the callback can be attached at
        /// dependency property registration. Being static, it receives the changed object as d
        /// instead of using this.
        /// </summary>
        private static void OnPanelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Uses as rather than a cast, so a change raised on any object that isn't a
            // PluginPanel is silently ignored.
            var pluginPanel = d as PluginPanel;
            // Skips the call when the panel has no ActivedPluginChanged handlers. Invoking a null
            // delegate would throw NullReferenceException.
            if (pluginPanel != null && pluginPanel.ActivedPluginChanged != null)
            {
                // Passes the panel as sender and a fresh EventArgs, so handlers learn only which
                // panel changed, not which property or its old and new values.
                pluginPanel.ActivedPluginChanged(pluginPanel, new EventArgs());
            }
        }

        /// <summary>
        /// Multicast delegate that starts as null and returns to null once its last handler is
        /// removed. Any caller that invokes it must check for null first.
        /// </summary>
        private EventHandler panelChanged;

        /// <summary>
        /// Delegate.Combine semantics: adding the same handler twice registers it twice, so it
        /// would run twice per notification.
        /// </summary>
        internal void AddPanelChangedHandler(EventHandler value)
        {
            panelChanged += value;
        }

        /// <summary>
        /// Removes the most recent matching registration only. Removing a handler that was never
        /// added leaves the delegate unchanged and throws nothing.
        /// </summary>
        internal void RemovePanelChangedHandler(EventHandler value)
        {
            panelChanged -= value;
        }

        /// <summary>
        /// 获取或设置插件Tab激活边框颜色,用于方形Tab样式
        /// </summary>
        [Category("工作区"), Description("获取或设置插件Tab激活边框颜色,用于方形Tab样式")]
        public Brush TabInactivedBorderBrush
        {
            // Used by the rectangular tab style, together with the border background, thickness
            // and corner radius that follow.
            get { return (Brush)GetValue(TabInactivedBorderBrushProperty); }
            set { SetValue(TabInactivedBorderBrushProperty, value); }
        }

        /// <summary>
        /// 获取或设置插件Tab边框背景颜色,用于方形Tab样式
        /// </summary>
        [Category("工作区"), Description("获取或设置插件Tab边框背景颜色,用于方形Tab样式")]
        public Brush TabBorderBackground
        {
            // Fill brush behind the tab border in the rectangular style.
            get { return (Brush)GetValue(TabBorderBackgroundProperty); }
            set { SetValue(TabBorderBackgroundProperty, value); }
        }

        /// <summary>
        /// 插件Tab边框粗细,用于方形Tab样式
        /// </summary>
        [Category("工作区"), Description("插件Tab边框粗细,用于方形Tab样式")]
        public Thickness TabBorderThickness
        {
            // Struct value, returned as a copy; each side can differ, for example 1,1,1,0 to leave
            // the bottom edge open.
            get { return (Thickness)GetValue(TabBorderThicknessProperty); }
            set { SetValue(TabBorderThicknessProperty, value); }
        }

        /// <summary>
        /// 插件Tab边框圆角,用于方形Tab样式
        /// </summary>
        [Category("工作区"), Description("插件Tab边框粗细,用于方形Tab样式")]
        public CornerRadius TabCornerRadius
        {
            // CornerRadius is also a struct, so per-corner changes need a new value assigned
            // through the setter.
            get { return (CornerRadius)GetValue(TabCornerRadiusProperty); }
            set { SetValue(TabCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Rectangle样式下插件TabItem边框的外边距
        /// </summary>
        [Category("工作区"), Description("Rectangle样式下插件TabItem边框的外边距")]
        public Thickness TabItemBorderMargin
        {
            // Outer spacing of the tab item border. TabItemContentMargin then insets the content
            // inside that border, so the two add up between the tab edge and its content.
            get { return (Thickness)GetValue(TabItemBorderMarginProperty); }
            set { SetValue(TabItemBorderMarginProperty, value); }
        }

        /// <summary>
        /// Rectangle样式下插件TabItem内容的外边距（内容与边框的边距）
        /// </summary>
        [Category("工作区"), Description("Rectangle样式下插件TabItem内容的外边距（内容与边框的边距）")]
        public Thickness TabItemContentMargin
        {
            // Inner spacing between the tab border and its content in the rectangular style.
            get { return (Thickness)GetValue(TabItemContentMarginProperty); }
            set { SetValue(TabItemContentMarginProperty, value); }
        }

        /// <summary>
        /// 获取或设置Tab分隔线背景色,用于梯形Tab样式
        /// </summary>
        [Category("工作区"), Description("获取或设置Tab分隔线背景色,用于梯形Tab样式")]
        public Brush TabSpliterLineBackground
        {
            // Applies to the trapezoid tab style only, where a divider line separates neighboring
            // tabs instead of a full border.
            get { return (Brush)GetValue(TabSpliterLineBackgroundProperty); }
            set { SetValue(TabSpliterLineBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置正常状态下是否显示Tab关闭按钮，如果设置为false，未选中的Tab只有鼠标移上时才显示关闭按钮
        /// </summary>
        [Category("工作区"), Description("获取或设置正常状态下是否显示Tab关闭按钮，如果设置为false，未选中的Tab只有鼠标移上时才显示关闭按钮")]
        public bool ShowTabCloseIcon
        {
            // Boolean switch for the tab close icon, read and written through its own dependency
            // property.
            get { return (bool)GetValue(ShowTabCloseIconProperty); }
            set { SetValue(ShowTabCloseIconProperty, value); }
        }
        #endregion
    }
}
