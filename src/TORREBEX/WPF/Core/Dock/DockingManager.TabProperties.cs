/*
 * Exposes the DockingManager's tab, splitter, auto-hide and floating-window appearance settings as
 * CLR properties, and each one reads and writes its value through the matching dependency property
 * field with GetValue and SetValue, so styles, bindings and templates can supply the values. The
 * Category and Description attributes group these entries in a designer property grid under two
 * headings, the workspace group and the floating-window group. Two static helpers sit alongside
 * them. IsNotCollapsed tests any object for a non-collapsed Visibility, and
 * RaisePluginLayoutChanging has the shape of a dependency property change callback and forwards a
 * change on a PluginPanel to that panel's PluginLayoutChanging event. No state is kept here apart
 * from the dependency property store and the PluginLayoutChanging event declared below.
 */
using TORREBEX.Communication;
using System;
using System.Windows;
using System.Windows.Interop;
using TORREBEX.WPF.Controls;
using System.Windows.Controls;
using System.Windows.Media;
using TORREBEX.BehaviorStat;
using System.ComponentModel;
using System.Windows.Markup;

namespace TORREBEX.WPF.Core.Dock
{
    /// <summary>
    /// 插件停靠工作区
    /// </summary>
    public partial class DockingManager : Control, Contracts.IDockHost, IHandle<string>
    {
        #region TabDockingPanel的属性

        //属性
        /// <summary>
        /// 获取或设置Tab选中状态关闭按钮Icon背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab选中状态关闭按钮Icon背景色")]
        public Brush TabSelectedCloseIconBackground
        {
            // Like every wrapper here, the getter returns whatever the dependency property system
            // resolves, whether a local value, style, binding or default. WPF bindings and XAML
            // call SetValue directly rather than this setter, so logic added to these CLR setters
            // would be skipped in those cases.
            get { return (Brush)GetValue(TabSelectedCloseIconBackgroundProperty); }
            set { SetValue(TabSelectedCloseIconBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab选中状态关闭按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab选中状态关闭按钮Icon鼠标经过时背景色")]
        public Brush TabSelectedCloseIconMouseOverBackground
        {
            // The selected-tab close icon has three brushes, one each for the normal, mouse-over
            // and pressed states, and this property is the mouse-over one of that set.
            get { return (Brush)GetValue(TabSelectedCloseIconMouseOverBackgroundProperty); }
            set { SetValue(TabSelectedCloseIconMouseOverBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab选中状态关闭按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab选中状态关闭按钮Icon鼠标点击时背景色")]
        public Brush TabSelectedCloseIconMouseClickedBackground
        {
            // Casting a null value to Brush succeeds, so an unset or null brush reads back as null
            // here instead of throwing.
            get { return (Brush)GetValue(TabSelectedCloseIconMouseClickedBackgroundProperty); }
            set { SetValue(TabSelectedCloseIconMouseClickedBackgroundProperty, value); }
        }


        //属性
        /// <summary>
        /// 获取或设置Tab未选中状态关闭按钮Icon背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态关闭按钮Icon背景色")]
        public Brush TabUnSelectedCloseIconBackground
        {
            // The unselected-tab close icon brushes form a separate set of three values that
            // mirrors the selected set above, so setting one set leaves the other unchanged.
            get { return (Brush)GetValue(TabUnSelectedCloseIconBackgroundProperty); }
            set { SetValue(TabUnSelectedCloseIconBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab未选中状态关闭按钮Icon鼠标经过时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态关闭按钮Icon鼠标经过时背景色")]
        public Brush TabUnSelectedCloseIconMouseOverBackground
        {
            get { return (Brush)GetValue(TabUnSelectedCloseIconMouseOverBackgroundProperty); }
            set { SetValue(TabUnSelectedCloseIconMouseOverBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab未选中状态关闭按钮Icon鼠标点击时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态关闭按钮Icon鼠标点击时背景色")]
        public Brush TabUnSelectedCloseIconMouseClickedBackground
        {
            get { return (Brush)GetValue(TabUnSelectedCloseIconMouseClickedBackgroundProperty); }
            set { SetValue(TabUnSelectedCloseIconMouseClickedBackgroundProperty, value); }
        }


        //属性
        /// <summary>
        /// 获取或设置Tab选中状态关闭按钮圆形背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab选中状态关闭按钮圆形背景色")]
        public Brush TabSelectedCloseEllipseBackground
        {
            // The close button's ellipse has its own selected and unselected three-state brushes,
            // independent of the icon brushes, so the circle and the icon on it can be coloured
            // separately.
            get { return (Brush)GetValue(TabSelectedCloseEllipseBackgroundProperty); }
            set { SetValue(TabSelectedCloseEllipseBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab选中状态关闭按钮圆形鼠标经过时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab选中状态关闭按钮圆形鼠标经过时背景色")]
        public Brush TabSelectedCloseEllipseMouseOverBackground
        {
            get { return (Brush)GetValue(TabSelectedCloseEllipseMouseOverBackgroundProperty); }
            set { SetValue(TabSelectedCloseEllipseMouseOverBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab选中状态关闭按钮圆形鼠标点击时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab选中状态关闭按钮圆形鼠标点击时背景色")]
        public Brush TabSelectedCloseEllipseMouseClickedBackground
        {
            get { return (Brush)GetValue(TabSelectedCloseEllipseMouseClickedBackgroundProperty); }
            set { SetValue(TabSelectedCloseEllipseMouseClickedBackgroundProperty, value); }
        }


        //属性
        /// <summary>
        /// 获取或设置Tab未选中状态关闭按钮圆形背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态关闭按钮圆形背景色")]
        public Brush TabUnSelectedCloseEllipseBackground
        {
            // The unselected ellipse brush is stored apart from TabSelectedCloseEllipseBackground,
            // so a tab can change its close-circle colour when its selection state changes without
            // any code here.
            get { return (Brush)GetValue(TabUnSelectedCloseEllipseBackgroundProperty); }
            set { SetValue(TabUnSelectedCloseEllipseBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab未选中状态关闭按钮圆形鼠标经过时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态关闭按钮圆形鼠标经过时背景色")]
        public Brush TabUnSelectedCloseEllipseMouseOverBackground
        {
            get { return (Brush)GetValue(TabUnSelectedCloseEllipseMouseOverBackgroundProperty); }
            set { SetValue(TabUnSelectedCloseEllipseMouseOverBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab未选中状态关闭按钮圆形鼠标点击时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态关闭按钮圆形鼠标点击时背景色")]
        public Brush TabUnSelectedCloseEllipseMouseClickedBackground
        {
            get { return (Brush)GetValue(TabUnSelectedCloseEllipseMouseClickedBackgroundProperty); }
            set { SetValue(TabUnSelectedCloseEllipseMouseClickedBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab未选中时矩形鼠标移动上去时的背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab未选中状态矩形鼠标移动上去时背景色")]
        public Brush TabUnSelectedRectangleMouseOverBackground
        {
            // Among the rectangle brushes in this file, only the unselected mouse-over state has
            // its own property. TabRectangleBackground below is the single general rectangle
            // brush.
            get { return (Brush)GetValue(TabUnSelectedRectangleMouseOverBackgroundProperty); }
            set { SetValue(TabUnSelectedRectangleMouseOverBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab矩形背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab矩形背景色")]
        public Brush TabRectangleBackground
        {
            get { return (Brush)GetValue(TabRectangleBackgroundProperty); }
            set { SetValue(TabRectangleBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab容器背景颜色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab容器背景颜色")]
        public Brush TabPanelBackground
        {
            // The panel brush is separate from the per-tab rectangle and background brushes, so
            // the strip behind the tabs can differ from the tabs themselves.
            get { return (Brush)GetValue(TabPanelBackgroundProperty); }
            set { SetValue(TabPanelBackgroundProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置Tab容器高度
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置Tab容器高度")]
        public double TabPanelHeight
        {
            // This getter unboxes to double, so it throws if the resolved value is null, unlike
            // the Brush and FontFamily wrappers, which return null instead.
            get { return (double)GetValue(TabPanelHeightProperty); }
            set { SetValue(TabPanelHeightProperty, value); }
        }

        //属性
        /// <summary>
        /// 获取或设置TabPanel可见属性
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置TabPanel可见属性")]
        public Visibility TabPanelVisibility
        {
            // Visibility has three values. Hidden keeps the panel's layout space and Collapsed
            // removes it, which is the same distinction IsNotCollapsed draws below.
            get { return (Visibility)GetValue(TabPanelVisibilityProperty); }
            set { SetValue(TabPanelVisibilityProperty, value); }
        }

        /// <summary>
        /// 判断值是否为未折叠的可见性
        /// </summary>
        /// <param name="value">待判断的值</param>
        /// <returns>值为Visibility且不是Collapsed时返回true</returns>
        private static bool IsNotCollapsed(object value)
        {
            // The is test filters out null and any object that is not a Visibility before the
            // unboxing cast, so a string or a null passed in never throws here.
            if (value is Visibility)
            {
                // Hidden counts as not collapsed. Visible and Hidden both return true, and only
                // Collapsed returns false.
                return (Visibility)value != Visibility.Collapsed;
            }
            // Any non-Visibility input, including null, ends up here and is reported as false, the
            // same result as Collapsed.
            return false;
        }

        //属性
        /// <summary>
        /// 获取或设置插件Tab标题最大宽度
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件Tab标题最大宽度")]
        public double TabTextMaxWidth
        {
            // This is a plain double with no limits applied in the wrapper, so whatever value the
            // property system holds is returned as it is.
            get { return (double)GetValue(TabTextMaxWidthProperty); }
            set { SetValue(TabTextMaxWidthProperty, value); }
        }
        //属性
        /// <summary>
        /// 获取或设置插件Tab标题水平停靠
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件Tab标题水平停靠")]
        public HorizontalAlignment TabTextHorizontalAlignment
        {
            // The enum is unboxed from the stored object, so the dependency property must hold a
            // HorizontalAlignment value for this cast to succeed.
            get { return (HorizontalAlignment)GetValue(TabTextHorizontalAlignmentProperty); }
            set { SetValue(TabTextHorizontalAlignmentProperty, value); }
        }

        /// <summary>
        /// 获取或设置标题栏的边距
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置标题栏的边距")]
        public Thickness HeaderPanelMagin
        {
            // Thickness is a struct, so the getter returns a copy. Changing a field on the
            // returned value does not change the property; assign a new Thickness through the
            // setter instead.
            get { return (Thickness)GetValue(HeaderPanelMaginProperty); }
            set { SetValue(HeaderPanelMaginProperty, value); }
        }

        /// <summary>
        /// 获取或设置Dock类型.true:AMF进行DockOut包裹WPF最外侧；false:WPF的最外侧DockOut包裹AMF
        /// </summary>  
        public bool IsAMFDock
        {
            get
            {
                // This property has no Category or Description attribute, unlike its neighbours,
                // so a designer property grid does not place it under the workspace heading.
                return (bool)GetValue(IsAMFDockProperty);
            }
            set
            {
                // The setter only stores the flag for choosing between the two nesting orders in
                // the summary, and it performs no layout work itself.
                SetValue(IsAMFDockProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置RectangleTabItem的边距
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置标题的边距")]
        public Thickness RectangleTabItemMagin
        {
            // This is a Thickness like HeaderPanelMagin, so the same rule applies: assign a whole
            // new value rather than changing a copy.
            get { return (Thickness)GetValue(RectangleTabItemMaginProperty); }
            set { SetValue(RectangleTabItemMaginProperty, value); }
        }

        /// <summary>
        /// 获取或设置激活的插件Tab背景颜色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置激活的插件Tab背景颜色")]
        public Brush TabActivedBackground
        {
            // The tab backgrounds come as three separate brushes for the active, mouse-over and
            // inactive states, and this one is the active state.
            get { return (Brush)GetValue(TabActivedBackgroundProperty); }
            set { SetValue(TabActivedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置鼠标经过插件Tab时背景颜色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置鼠标经过插件Tab时背景颜色")]
        public Brush TabMouseOverBackground
        {
            get { return (Brush)GetValue(TabMouseOverBackgroundProperty); }
            set { SetValue(TabMouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置未激活的插件Tab背景颜色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置未激活的插件Tab背景颜色")]
        public Brush TabInactivedBackground
        {
            get { return (Brush)GetValue(TabInactivedBackgroundProperty); }
            set { SetValue(TabInactivedBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置插件Tab标题字体
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件Tab标题字体")]
        public FontFamily TabFontFamily
        {
            // The font family is shared by all tab titles through this one property, and a null
            // value reads back as null.
            get { return (FontFamily)GetValue(TabFontFamilyProperty); }
            set { SetValue(TabFontFamilyProperty, value); }
        }

        /// <summary>
        /// 获取或设置鼠标经过插件Tab时标题前景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置鼠标经过插件Tab时标题前景色")]
        public Brush TabActivedForeground
        {
            // The foreground brushes follow the same three states as the tab backgrounds, active,
            // mouse-over and inactive, with one property for each state.
            get { return (Brush)GetValue(TabActivedForegroundProperty); }
            set { SetValue(TabActivedForegroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置激活的插件Tab标题前景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置激活的插件Tab标题前景色")]
        public Brush TabMouseOverForeground
        {
            get { return (Brush)GetValue(TabMouseOverForegroundProperty); }
            set { SetValue(TabMouseOverForegroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置插件Tab标题前景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置未激活的插件Tab标题前景色")]
        public Brush TabInactivedForeground
        {
            get { return (Brush)GetValue(TabInactivedForegroundProperty); }
            set { SetValue(TabInactivedForegroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置插件分隔线背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件分隔线背景色")]
        public Brush PluginSpliterBackground
        {
            // The splitter uses this brush at rest. PluginSpliterDraggingBackground and
            // PluginSpliterDraggingOpacity below supply its look while it is being dragged.
            get { return (Brush)GetValue(PluginSpliterBackgroundProperty); }
            set { SetValue(PluginSpliterBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置自动隐藏窗口背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置自动隐藏窗体背景色")]
        public Brush DockOutAutoHideWindowControlBackground
        {
            // The auto-hide window brush is separate from the tab brushes, so an auto-hidden pane
            // can be coloured apart from the tab strip.
            get { return (Brush)GetValue(DockOutAutoHideWindowControlBackgroundProperty); }
            set { SetValue(DockOutAutoHideWindowControlBackgroundProperty, value); }
        }

        #region IDockOut自动隐藏时的宽度或高度
        /// <summary>
        ///  获取或设置IDockOut自动隐藏时的宽度或高度
        /// </summary>
        /// <remarks>
        ///  IDockOut自动隐藏时的宽度或高度或与DockingPanel的比例
        /// </remarks>
        [Category("工作区")]
        [Description("获取或设置最外围停靠插件宽度或高度所占工作区比例")]
        public double PluginDockOutWidthOrHeight
        {
            get
            {
                // The wrapper name and the backing field name differ, so code that calls GetValue
                // or SetValue directly must use DockOutAutoHideWidthOrHeightProperty.
                return (double)GetValue(DockOutAutoHideWidthOrHeightProperty);
            }
            set
            {
                SetValue(DockOutAutoHideWidthOrHeightProperty, value);
            }
        }
        #endregion

        /// <summary>
        /// 获取或设置插件分隔线拖动时背景色
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件分隔线拖动时背景色")]
        public Brush PluginSpliterDraggingBackground
        {
            get { return (Brush)GetValue(PluginSpliterDraggingBackgroundProperty); }
            set { SetValue(PluginSpliterDraggingBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置插件分隔线拖动时透明度
        /// </summary>
        [Category("工作区")]
        [Description("获取或设置插件分隔线拖动时透明度")]
        public double PluginSpliterDraggingOpacity
        {
            // The value is stored as a plain double, and nothing in this wrapper keeps it within
            // the 0 to 1 opacity range, so any value passes through unchanged.
            get { return (double)GetValue(PluginSpliterDraggingOpacityProperty); }
            set { SetValue(PluginSpliterDraggingOpacityProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口背景颜色
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口背景色")]
        public Brush FloatWindowBackground
        {
            // From here on the properties belong to the floating-window category, which groups
            // them apart from the workspace settings in a property grid.
            get { return (Brush)GetValue(FloatWindowBackgroundProperty); }
            set { SetValue(FloatWindowBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题栏高度
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口标题栏高度")]
        public double FloatWindowCaptionHeight
        {
            // Caption height is a plain double, and it reads back exactly as it was stored.
            get { return (double)GetValue(FloatWindowCaptionHeightProperty); }
            set { SetValue(FloatWindowCaptionHeightProperty, value); }
        }

        /// <summary>
        /// 插件面板布局改变前事件
        /// </summary>
        internal event EventHandler PluginLayoutChanging;
        /// <summary>
        /// 属性布局改变
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void RaisePluginLayoutChanging(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as cast yields null for any object that is not a PluginPanel, so this callback
            // does nothing when it runs on the DockingManager or any other type. It raises the
            // panel's event, not the PluginLayoutChanging event declared on this class.
            var control = d as PluginPanel;
            // The handler null check skips the call when nobody has subscribed. Otherwise the
            // handlers receive the panel as sender and a new empty EventArgs, and they run
            // synchronously before the callback returns.
            if (control != null)
            {
                //先触发布局改变前事件
                if (control.PluginLayoutChanging != null)
                {
                    //触发布局改变前事件
                    control.PluginLayoutChanging(control, new EventArgs());
                }
            }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题栏背景色
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口标题栏背景色")]
        public Brush FloatWindowCaptionBackground
        {
            get { return (Brush)GetValue(FloatWindowCaptionBackgroundProperty); }
            set { SetValue(FloatWindowCaptionBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题栏隐藏后触发显示的高度
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口标题栏隐藏后触发显示的高度")]
        public double FloatWindowCaptionHotFieldHeight
        {
            // This height works together with IsFloatWindowCaptionHidden. When the caption is
            // hidden, this value sets how tall the area is that brings it back into view.
            get { return (double)GetValue(FloatWindowCaptionHotFieldHeightProperty); }
            set { SetValue(FloatWindowCaptionHotFieldHeightProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题栏是否自动隐藏
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口标题栏是否自动隐藏")]
        public bool IsFloatWindowCaptionHidden
        {
            // The bool is unboxed from the stored value, so the property must resolve to a boolean
            // for the getter to succeed.
            get { return (bool)GetValue(IsFloatWindowCaptionHiddenProperty); }
            set { SetValue(IsFloatWindowCaptionHiddenProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口边框宽度
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口边框宽度")]
        public Thickness FloatWindowBorderThickness
        {
            // Border thickness is a Thickness struct, so the getter returns a copy, and changes
            // must go through the setter with a new value.
            get { return (Thickness)GetValue(FloatWindowBorderThicknessProperty); }
            set { SetValue(FloatWindowBorderThicknessProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口边框背景色
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口边框背景色")]
        public Brush FloatWindowBorderBackground
        {
            get { return (Brush)GetValue(FloatWindowBorderBackgroundProperty); }
            set { SetValue(FloatWindowBorderBackgroundProperty, value); }
        }

        /// <summary>
        /// 获取或设置浮动窗口标题字体
        /// </summary>
        [Category("浮动窗口")]
        [Description("获取或设置浮动窗口标题字体")]
        public FontFamily FloatWindowTitleFontFamily
        {
            // The title font for floating windows is separate from TabFontFamily, so tab titles
            // and floating window titles can use different fonts.
            get { return (FontFamily)GetValue(FloatWindowTitleFontFamilyProperty); }
            set { SetValue(FloatWindowTitleFontFamilyProperty, value); }
        }
        #endregion
    }
}
