/*
 * Shows a vector icon built from a Canvas resource and recolours its paths as the mouse enters,
 * presses, releases and leaves the control. LoadIcon resolves ResourceKey from application or
 * element-tree resources and builds a new Canvas of Paths from the resource's Path children,
 * rescaled to the control's Width and Height. It stores that Canvas in IconContent. ApplyIconBrush
 * is the single recolouring step: the Loaded handler and the mouse overrides pass it NormalColor,
 * MouseOverColor or MouseClickColor, and it paints the direct Path children of IconContent.
 * Recolouring has an effect only once IconContent holds a Canvas.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Icons
{
    [Browsable(false)]
    internal class IconButton : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty ResourceKeyProperty;
        /// <summary>
        /// Set by the first Loaded event. Loaded fires again whenever the control re-enters the
        /// visual tree, and this flag stops the background and normal colour from being reapplied
        /// over a hover or click colour.
        /// </summary>
        private bool _hasLoaded = false;
        /// <summary>
        /// 静态构造函数.
        /// </summary>
        static IconButton()
        {
            // All six properties use AffectsRender, so changing any of them invalidates rendering.
            // The three brush properties default to null, which ApplyIconBrush treats as leaving
            // the colour unchanged.
            ResourceKeyProperty = DependencyProperty.Register("ResourceKey", typeof(string), typeof(IconButton), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsRender));
            ResourceLocationProperty = DependencyProperty.Register("ResourceLocation", typeof(IconButton.ResourceScope), typeof(IconButton), new FrameworkPropertyMetadata(IconButton.ResourceScope.All, FrameworkPropertyMetadataOptions.AffectsRender));
            MouseOverColorProperty = DependencyProperty.Register("MouseOverColor", typeof(SolidColorBrush), typeof(IconButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            MouseClickColorProperty = DependencyProperty.Register("MouseClickColor", typeof(SolidColorBrush), typeof(IconButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            NormalColorProperty = DependencyProperty.Register("NormalColor", typeof(SolidColorBrush), typeof(IconButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            IconContentProperty = DependencyProperty.Register("IconContent", typeof(System.Windows.Media.Visual), typeof(IconButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            // Makes the control look up a style keyed by the IconButton type instead of the
            // Control base style; without such a style it has no template to show.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButton), new FrameworkPropertyMetadata(typeof(IconButton)));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public IconButton()
        {
            this.Loaded += new RoutedEventHandler(IconButton_Loaded);
        }

        void IconButton_Loaded(object sender, RoutedEventArgs e)
        {
            if (_hasLoaded) return;
            _hasLoaded = true;
            // A transparent brush, unlike a null Background, takes part in hit testing wherever it
            // is painted, so empty areas can receive mouse events if the template paints
            // Background.
            this.Background = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            // Only recolours an IconContent that is already a Canvas; this call does not load the
            // icon.
            ApplyIconBrush(NormalColor);
        }




        #region 

        /// <summary>
        /// Icon资源key
        /// </summary>
        [Description("Icon资源key")]
        [Bindable(true)]
        public string ResourceKey
        {
            get { return (string)GetValue(ResourceKeyProperty); }
            set { SetValue(ResourceKeyProperty, value); }
        }


        /// <summary>
        /// 资源查找位置
        /// </summary>
        [Description("资源查找位置")]
        public ResourceScope ResourceLocation
        {
            get { return (ResourceScope)GetValue(ResourceLocationProperty); }
            set
            {
                SetValue(ResourceLocationProperty, value);
            }
        }

        /// <summary>
        /// 资源查找位置
        /// </summary>
        public enum ResourceScope : int
        {
            /// <summary>
            /// 全局
            /// </summary>
            All = 0,

            /// <summary>
            /// 本地
            /// </summary>
            Local = 1,
        }

        public static readonly DependencyProperty ResourceLocationProperty;



        /// <summary>
        /// 鼠标覆盖时的背景色
        /// </summary>
        [Description("鼠标覆盖时的背景色")]
        [Bindable(true)]
        public SolidColorBrush MouseOverColor
        {
            get { return (SolidColorBrush)GetValue(MouseOverColorProperty); }
            set { SetValue(MouseOverColorProperty, value); }
        }

        public static readonly DependencyProperty MouseOverColorProperty;


        /// <summary>
        /// 鼠标点击时的背景色
        /// </summary>
        [Description("鼠标点击时的背景色")]
        [Bindable(true)]
        public SolidColorBrush MouseClickColor
        {
            get { return (SolidColorBrush)GetValue(MouseClickColorProperty); }
            set { SetValue(MouseClickColorProperty, value); }
        }

        public static readonly DependencyProperty MouseClickColorProperty;


        /// <summary>
        /// 正常时的背景色
        /// </summary>
        [Description("正常时的背景色")]
        [Bindable(true)]
        public SolidColorBrush NormalColor
        {
            get { return (SolidColorBrush)GetValue(NormalColorProperty); }
            set { SetValue(NormalColorProperty, value); }
        }

        public static readonly DependencyProperty NormalColorProperty;

        [Bindable(true), Description("icon内容")]
        public System.Windows.Media.Visual IconContent
        {
            get { return (System.Windows.Media.Visual)GetValue(IconContentProperty); }
            set { SetValue(IconContentProperty, value); }
        }

        public static readonly DependencyProperty IconContentProperty;

        #endregion

        

        private IEnumerator<Path> _pathEnumerator;

        public IEnumerator<Path> PathEnumerator()
        {
            return _pathEnumerator;
        }

        /// <summary>
        /// 加载Icon
        /// </summary>
        public void LoadIcon()
        {
            // Skips a blank key and never replaces an IconContent that is already set, so repeated
            // calls, or calls after IconContent was assigned directly, do nothing. New paths start
            // with the current Foreground until ApplyIconBrush repaints them.
            if (!string.IsNullOrWhiteSpace(ResourceKey) && this.IconContent == null)
            {
                IconContent = LoadIcon(ResourceKey, this.Foreground);
            }
        }

        /// <summary>
        /// 加载Icon
        /// </summary>
        /// <param name="resourceKey">资源key</param>
        /// <param name="brush">画笔</param>
        /// <returns>Icon内容</returns>
        private Visual LoadIcon(string resourceKey, Brush brush)
        {
            //获取icon资源
            object iconRes = null;
            // All looks only in the application's resources. Local uses TryFindResource, which walks
            // up the element tree and returns null if the key is not found.
            if (ResourceLocation == ResourceScope.All)
                iconRes = System.Windows.Application.Current.Resources[resourceKey];
            else
                iconRes = TryFindResource(resourceKey);

            //资源错误，未找到
            if (iconRes == null)
            {
                // Returning null leaves IconContent null, so a later LoadIcon call tries the
                // lookup again.
                return null;
            }
            //资源格式错误
            if (!(iconRes is Canvas))
            {
                // A resource of any type other than Canvas is treated like a missing key.
                return null;
            }

            //目标容器对象
            Canvas visual = new Canvas() { Background = new SolidColorBrush(Colors.Transparent) };
            Canvas canvas = iconRes as Canvas;

            // Origin and scale come from the first Path child only, and every later path is placed
            // relative to it.
            double minX = 0;
            double minY = 0;
            double leftRatio = 0;
            double topRatio = 0;
            int index = 0;

            //获取资源子元素
            foreach (var it in canvas.Children)
            {
                //强制类型转换
                Path sourcePath = it as Path;
                if (sourcePath == null) continue;

                //获取子元素坐标
                double left = System.Windows.Controls.Canvas.GetLeft(sourcePath);
                double top = System.Windows.Controls.Canvas.GetTop(sourcePath);

                //缩放比例初始化
                if (index == 0)
                {
                    // index counts only Path children because non-Path children are skipped before
                    // it is incremented, so a leading non-Path child never sets the origin.
                    minX = left;
                    minY = top;
                    // An unset (NaN) size on the control or the resource canvas leaves that axis
                    // unscaled (ratio 1) instead of making every offset NaN.
                    leftRatio = double.IsNaN(Width) || double.IsNaN(canvas.Width) ? 1 : Width / (canvas.Width - minX);
                    topRatio = double.IsNaN(Height) || double.IsNaN(canvas.Height) ? 1 : Height / (canvas.Height - minY);
                }

                // Each rebuilt path is given the control's full size with Stretch.Uniform, so its
                // geometry is scaled to fit that box; only its Canvas position uses the ratios.
                Path p = new Path()
                {
                    Data = sourcePath.Data,
                    Fill = brush,
                    Stretch = Stretch.Uniform,
                    Width = Width,
                    Height = Height
                };
                // Example: control Width 32, resource canvas Width 64 and first path at left 0
                // give leftRatio 32 / 64 = 0.5. A later path at left 20 then lands at (20 - 0) *
                // 0.5 = 10.
                System.Windows.Controls.Canvas.SetLeft(p, (left - minX) * leftRatio);
                System.Windows.Controls.Canvas.SetTop(p, (top - minY) * topRatio);
                visual.Children.Add(p);
                index++;
            }
            return visual;
        }

        /// <summary>
        /// 鼠标是否在上方.
        /// </summary>
        /// <param name="e"><see cref="T:System.Windows.Input.MouseEventArgs"/>。</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving with the left button still down keeps the click colour instead of restoring
            // the normal one.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //点击时变色
                ApplyIconBrush(MouseClickColor);
                System.Console.WriteLine("点击颜色");
            }
            else
            {
                ApplyIconBrush(NormalColor);
                System.Console.WriteLine("正常颜色");
            }
            e.Handled = true;
        }

        /// <summary>
        /// 鼠标是否在上方.
        /// </summary>
        /// <param name="e"><see cref="T:System.Windows.Input.MouseEventArgs"/>。</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            ApplyIconBrush(MouseOverColor);
        }

        /// <summary>
        /// 当在此元素中发生未经处理的 MouseLeftButtonUp 路由事件（冒泡事件）时调用。
        /// </summary>
        /// <param name="e">事件数据，其中包含有关事件的状态信息。</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // The click is over while the pointer stays on the icon: back to the hover colour.
            ApplyIconBrush(MouseOverColor);
        }

        /// <summary>
        /// 按下时显示点击颜色.
        /// </summary>
        /// <param name="e">事件数据.</param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            //点击时变色
            ApplyIconBrush(MouseClickColor);
        }

        /// <summary>
        /// 变色
        /// </summary>
        /// <param name="brush">颜色</param>
        public void ApplyIconBrush(Brush brush)
        {
            // A null brush, the default for all three colour properties, leaves the current fill
            // in place, so an unset state colour keeps the previous colour.
            if (brush == null) return;

            // Works only on a Canvas, as LoadIcon produces, and only on its direct Path children;
            // nested panels are not searched. Fill and Stroke are both set, so outlined paths
            // change colour too.
            Canvas canvas = IconContent as Canvas;
            if (canvas == null) return;

            //获取资源子元素
            foreach (var it in canvas.Children)
            {
                //强制类型转换
                Path p = it as Path;
                if (p == null) continue;
                p.Fill = brush;
                p.Stroke = brush;
            }
        }

    }
}
