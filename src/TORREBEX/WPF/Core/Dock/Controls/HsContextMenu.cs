/*
 * Extends ContextMenu with a triangle drawn by two template paths, _p1 and _p2. OnOpened shows one
 * of them, depending on whether the menu opened below or above its placement target.
 * OnApplyTemplate picks up the template parts itemsPresenter, _p1 and _p2, and OnRenderSizeChanged
 * clips the items to rounded corners. For Bottom placement, OnOpened also sets IsBottom and the
 * drop shadow, centres the menu on the target and shifts the triangle paths sideways. A missing
 * template part turns off the behaviour that needs it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    [DesignTimeVisible(false), Browsable(false)]
    public class HsContextMenu : ContextMenu
    {
        /// <summary>
        /// 初始化<see cref="HsContextMenu"/>的新实例。
        /// </summary>
        public HsContextMenu()
        {
            //添加控件样式默认定义
            this.DefaultStyleKey = typeof(HsContextMenu);
        }
       
        /// <summary>
        /// 多边形是否显示
        /// </summary>
        [Description("是否显示三角形")]
        public Visibility IsPolygonVisible
        {
            get
            {
                return (Visibility)GetValue(IsPolygonVisibleProperty);
            }
            set
            {
                SetValue(IsPolygonVisibleProperty, value);
            }
        }
        /// <summary>
        /// 标识 <see cref="IsPolygonVisible"/> 依赖属性。
        /// </summary>
        public static readonly DependencyProperty IsPolygonVisibleProperty =
            DependencyProperty.Register("IsPolygonVisible", typeof(Visibility), typeof(HsContextMenu), new PropertyMetadata(Visibility.Visible));
        
        /// <summary>
        /// 圆角属性
        /// </summary>
        [Description("圆角属性")]
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
       
        /// <summary>
        /// 标识 <see cref="CornerRadius"/> 依赖属性。
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(HsContextMenu), new PropertyMetadata(new CornerRadius(3)));

        /// <summary>
        /// Written only by OnOpened. It stays true until a menu opens with its top at or above the
        /// target's top edge.
        /// </summary>
        private bool _IsBottom = true;

        public bool IsBottom
        {
            get { return _IsBottom; }
        }


        /// <summary>
        /// Used only for Bottom placement. It is added to -10 when the menu is below the target and
        /// subtracted from 10 when the menu is above, so a positive value moves the menu down in
        /// the first case and up in the second.
        /// </summary>
        [Description("向下偏移量")]
        public int BottomOffset
        {
            get { return (int)GetValue(BottomOffsetProperty); }
            set { SetValue(BottomOffsetProperty, value); }
        }

        public static readonly DependencyProperty BottomOffsetProperty =
            DependencyProperty.Register("BottomOffset", typeof(int), typeof(HsContextMenu), new PropertyMetadata(0));


        #region 属性

        /// <summary>
        /// 项鼠标移上去前景色
        /// </summary>
        [Description("项鼠标移上去前景色")]
        public SolidColorBrush ItemMouseOverForeground
        {
            get { return (SolidColorBrush)GetValue(ItemMouseOverForegroundProperty); }
            set { SetValue(ItemMouseOverForegroundProperty, value); }
        }

        public static readonly DependencyProperty ItemMouseOverForegroundProperty =
            DependencyProperty.Register("ItemMouseOverForeground", typeof(SolidColorBrush), typeof(HsContextMenu), new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// 项鼠标移上去背景色
        /// </summary>
        [Description("项鼠标移上去背景色")]
        public SolidColorBrush ItemMouseOverBackground
        {
            get { return (SolidColorBrush)GetValue(ItemMouseOverBackgroundProperty); }
            set { SetValue(ItemMouseOverBackgroundProperty, value); }
        }

        public static readonly DependencyProperty ItemMouseOverBackgroundProperty =
            DependencyProperty.Register("ItemMouseOverBackground", typeof(SolidColorBrush), typeof(HsContextMenu), new PropertyMetadata((PropertyChangedCallback)null));

        #endregion

        /// <summary>
        /// 当呈现大小变化时调用。
        /// </summary>
        /// <param name="sizeInfo"></param>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (itemsPresenter != null)
            {
                //强制菜单绘制的宽高度一致
                double radius = CornerRadius.TopLeft;
                if (CornerRadius.TopLeft > 2) radius = CornerRadius.TopLeft;
                itemsPresenter.Clip = new RectangleGeometry(new Rect(0, 0, itemsPresenter.ActualWidth, itemsPresenter.ActualHeight), radius, radius);
            }
        }

        private ItemsPresenter itemsPresenter;
        private Path _p1;
        private Path _p2;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // GetTemplateChild gives null for an absent name and the casts give null for a wrong
            // type, so every later use checks these fields first.
            itemsPresenter = this.GetTemplateChild("itemsPresenter") as ItemsPresenter;
            _p1 = this.GetTemplateChild("_p1") as Path;
            _p2 = this.GetTemplateChild("_p2") as Path;
        }

        /// <summary>
        /// 当在此元素中引发未经处理的 Opened 路由事件时将调用此方法。
        /// </summary>
        /// <param name="e"><see cref="T:System.Windows.RoutedEventArgs"/>。</param>
        protected override void OnOpened(RoutedEventArgs e)
        {
            // The try/finally makes base.OnOpened, which raises the Opened event, run on every
            // exit path, including the early returns.
            try
            {
                // When the triangle is not Visible, both paths take that Visibility and all
                // placement and offset work is skipped.
                if (IsPolygonVisible != Visibility.Visible && _p1 != null && _p2 != null)
                {
                    _p1.Visibility = IsPolygonVisible;
                    _p2.Visibility = IsPolygonVisible;
                    return;
                }

                if (_p1 == null || _p2 == null) return;
                HsContextMenu menu = e.Source as HsContextMenu;
                if (menu == null) return;
                if (menu.PlacementTarget == null) return;
                // corner is the menu's top-left in the target's coordinates; a positive Y means
                // the menu lies below the target's top edge.
                Point corner = menu.TranslatePoint(new Point(0, 0), menu.PlacementTarget);

                if (corner.Y > 0)
                {
                    _p1.Visibility = System.Windows.Visibility.Visible;
                    _p2.Visibility = System.Windows.Visibility.Hidden;
                    this._IsBottom = true;
                    menu.HasDropShadow = true;
                }
                else
                {
                    _p1.Visibility = System.Windows.Visibility.Hidden;
                    _p2.Visibility = System.Windows.Visibility.Visible;
                    this._IsBottom = false;
                    menu.HasDropShadow = false;
                }

                // MousePoint placement keeps the existing offsets and triangle margins. Placement
                // modes other than Bottom also change nothing further.
                if (menu.Placement == PlacementMode.MousePoint)
                {
                    return;
                }
                else if (menu.Placement == PlacementMode.Bottom)
                {
                    if (IsBottom)
                    {
                        menu.VerticalOffset = -10 + (double)BottomOffset;
                    }
                    else
                    {
                        menu.VerticalOffset = 10 - (double)BottomOffset;
                    }
                    // Centres the menu on the target: a 100-wide target and a 60-wide menu give
                    // (100 - 60) / 2 = 20.
                    menu.HorizontalOffset = (menu.PlacementTarget.RenderSize.Width - menu.ActualWidth) / 2;

                    //多边形的偏移量
                    if (corner.X == 0) return;
                    //计算实际宽度
                    double menuWidth = menu.ActualWidth;
                    //计算控件宽度
                    double targetWidth = menu.PlacementTarget.RenderSize.Width;
                    //计算出菜单偏移量
                    int menuOffset = (int)((targetWidth - menuWidth) / 2 + 0.5);
                    //菜单坐标-偏移量
                    int menuPoint = (int)(corner.X + 0.5) - menuOffset;

                    // A difference of up to 2 pixels counts as centred. Otherwise the margin is
                    // minus twice the difference, 30 in the example. If its size exceeds menuWidth
                    // - 2 * BottomLeft, it is limited to menuWidth - 3 * BottomLeft with the same
                    // sign; with BottomLeft 3 the check is 54 and 30 passes.
                    if (Math.Abs(menuPoint) > 2)
                    {
                        //需要偏移的三角形
                        int polyOffset = -menuPoint * 2;
                        if (polyOffset > 0)
                        {
                            //右移最大
                            if (Math.Abs(polyOffset) > menuWidth - CornerRadius.BottomLeft * 2)
                                polyOffset = (int)(menuWidth - CornerRadius.BottomLeft * 2 - CornerRadius.BottomLeft);
                        }
                        else
                        {
                            //左移最大
                            if (Math.Abs(polyOffset) > menuWidth - CornerRadius.BottomLeft * 2)
                                polyOffset = -(int)(menuWidth - CornerRadius.BottomLeft * 2 - CornerRadius.BottomLeft);
                        }
                        _p1.Margin = new Thickness(polyOffset, 0, 0, 0);
                        _p2.Margin = new Thickness(polyOffset, 0, 0, 0);
                    }
                    else
                    {
                        // The reset is needed because margins stay on the template paths from one
                        // opening to the next.
                        _p1.Margin = new Thickness(0);
                        _p2.Margin = new Thickness(0);
                    }
                }
            }
            finally
            {
                base.OnOpened(e);
            }
        }

    }

}
