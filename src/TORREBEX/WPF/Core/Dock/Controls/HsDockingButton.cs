/*
 * A ToggleButton for the docking UI that swaps its Foreground and Background among three brush
 * pairs (normal, mouse-over, mouse-down) to follow hover and pressed state. On Loaded the normal
 * pair is applied. Mouse enter and leave switch between the over pair and the normal pair. A
 * change to IsPressed picks the down, over or normal pair depending on whether the pointer is over
 * the button. Changing any of the six brush properties resets Foreground or Background to the
 * normal brush. CornerRadius, ContentMargin and MenuCount are never read by code here; they are
 * exposed for the default style keyed to this type.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    [Browsable(false)]
    class HsDockingButton : ToggleButton
    {
        /// <summary>
        /// Defaults to a radius of 3 on every corner; AffectsRender makes a change trigger a
        /// re-render.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(1074), typeof(CornerRadius), typeof(HsDockingButton), new FrameworkPropertyMetadata(new CornerRadius(3), FrameworkPropertyMetadataOptions.AffectsRender));
        [Description("边框圆角角度")]
        public CornerRadius CornerRadius
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (CornerRadius)this.GetValue(HsDockingButton.CornerRadiusProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Default RGB(8,78,125); a change calls OnBackgroundBrushChanged, which puts
        /// NormalBackground back on Background.
        /// </summary>
        public static readonly DependencyProperty NormalBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(31820), typeof(System.Windows.Media.SolidColorBrush), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(8, 78, 125)), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(HsDockingButton.OnBackgroundBrushChanged)));
        [Bindable(true)]
        [Description("正常状态背景色")]
        public System.Windows.Media.SolidColorBrush NormalBackground
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (SolidColorBrush)this.GetValue(HsDockingButton.NormalBackgroundProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.NormalBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Default RGB(174,194,210), the same as MouseOverForeground and MouseDownForeground, so by
        /// default the text colour does not change between states.
        /// </summary>
        public static readonly DependencyProperty NormalForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(31856), typeof(System.Windows.Media.SolidColorBrush), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(174, 194, 210)), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(HsDockingButton.OnForegroundBrushChanged)));
        [Bindable(true)]
        [Description("正常状态内容前景色")]
        public System.Windows.Media.SolidColorBrush NormalForeground
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (SolidColorBrush)this.GetValue(HsDockingButton.NormalForegroundProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.NormalForegroundProperty, value);
            }
        }

        /// <summary>
        /// Default RGB(57,173,251), the only default background that differs from the normal one.
        /// Setting it while the pointer is over the button still reapplies NormalBackground, and
        /// the hover colour returns only on the next mouse or press event.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(31892), typeof(System.Windows.Media.SolidColorBrush), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 173, 251)), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(HsDockingButton.OnBackgroundBrushChanged)));
        [Bindable(true)]
        [Description("鼠标移上去的背景色")]
        public System.Windows.Media.SolidColorBrush MouseOverBackground
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (SolidColorBrush)this.GetValue(HsDockingButton.MouseOverBackgroundProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.MouseOverBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Shares OnForegroundBrushChanged, so a change puts NormalForeground on Foreground rather
        /// than this brush.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(31934), typeof(System.Windows.Media.SolidColorBrush), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(174, 194, 210)), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(HsDockingButton.OnForegroundBrushChanged)));
        [Bindable(true)]
        [Description("鼠标移上去的内容前景色")]
        public System.Windows.Media.SolidColorBrush MouseOverForeground
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (SolidColorBrush)this.GetValue(HsDockingButton.MouseOverForegroundProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.MouseOverForegroundProperty, value);
            }
        }

        /// <summary>
        /// Default RGB(8,78,125), equal to NormalBackground, so a pressed button looks like a
        /// normal one unless this is set.
        /// </summary>
        public static readonly DependencyProperty MouseDownBackgroundProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(31976), typeof(System.Windows.Media.SolidColorBrush), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(8, 78, 125)), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(HsDockingButton.OnBackgroundBrushChanged)));
        [Bindable(true)]
        [Description("鼠标按下的背景色")]
        public System.Windows.Media.SolidColorBrush MouseDownBackground
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (SolidColorBrush)this.GetValue(HsDockingButton.MouseDownBackgroundProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.MouseDownBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Applied only while the button is pressed and the pointer is over it; see
        /// OnIsPressedChanged.
        /// </summary>
        public static readonly DependencyProperty MouseDownForegroundProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(32018), typeof(System.Windows.Media.SolidColorBrush), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(174, 194, 210)), FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(HsDockingButton.OnForegroundBrushChanged)));
        [Bindable(true)]
        [Description("鼠标按下的内容前景色")]
        public System.Windows.Media.SolidColorBrush MouseDownForeground
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (SolidColorBrush)this.GetValue(HsDockingButton.MouseDownForegroundProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.MouseDownForegroundProperty, value);
            }
        }

        /// <summary>
        /// Uniform 5 on all four sides by default.
        /// </summary>
        public static readonly DependencyProperty ContentMarginProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(32060), typeof(System.Windows.Thickness), typeof(HsDockingButton), new FrameworkPropertyMetadata(new System.Windows.Thickness(5), FrameworkPropertyMetadataOptions.AffectsRender));
        [Bindable(true)]
        [Description("内容Margin")]
        public System.Windows.Thickness ContentMargin
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return (System.Windows.Thickness)this.GetValue(HsDockingButton.ContentMarginProperty);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(HsDockingButton.ContentMarginProperty, value);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnForegroundBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The `as` cast yields null for any other type, and in that case the callback does
            // nothing.
            HsDockingButton dockingButton = d as HsDockingButton;
            if (dockingButton != null)
            {
                // Always NormalForeground, whichever foreground brush changed and whatever the
                // current hover or pressed state is.
                dockingButton.Foreground = dockingButton.NormalForeground;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void OnBackgroundBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            HsDockingButton dockingButton = d as HsDockingButton;
            if (dockingButton != null)
            {
                // As with the foreground callback, this ignores which background property changed
                // and reapplies the normal brush.
                dockingButton.Background = dockingButton.NormalBackground;
            }
        }

        /// <summary>
        /// Plain string with an empty default; it has no change callback and no AffectsRender flag.
        /// </summary>
        [Description("下拉按钮内容")]
        [System.ComponentModel.Bindable(true)]
        public string MenuCount
        {
            get { return (string)GetValue(MenuCountProperty); }
            set { SetValue(MenuCountProperty, value); }
        }

        // Using a DependencyProperty as the backing store for MenuCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty MenuCountProperty =
            DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(32090), typeof(string), typeof(HsDockingButton), new PropertyMetadata(""));

        static HsDockingButton()
        {
            // Makes the default style lookup use this type as its key instead of ToggleButton's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HsDockingButton), new FrameworkPropertyMetadata(typeof(HsDockingButton)));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public HsDockingButton()
        {
            // The colours are applied on Loaded instead of in the constructor, so values set later
            // by XAML or styles are already in place.
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the button is re-added to a visual tree; each time, it
            // resets to the normal pair even if the pointer is over it.
            this.Foreground = this.NormalForeground;
            this.Background = this.NormalBackground;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The base handler runs first, then the hover pair replaces whatever was shown,
            // including the down pair if the button is still pressed.
            this.Foreground = this.MouseOverForeground;
            this.Background = this.MouseOverBackground;
            // Forces a re-render after both brushes change.
            this.InvalidateVisual();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Restores the normal pair on leave, even if the button is still pressed.
            this.Foreground = this.NormalForeground;
            this.Background = this.NormalBackground;
            this.InvalidateVisual();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnIsPressedChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsPressedChanged(e);
            // NewValue is the new IsPressed value. Example: pressing while hovered shows the down
            // pair. Releasing over the button gives the over pair, and releasing after the pointer
            // has left gives the normal pair.
            if ((bool)e.NewValue)
            {
                // Checks where the pointer is at the moment the press begins.
                if (this.IsMouseOver)
                {
                    this.Foreground = this.MouseDownForeground;
                    this.Background = this.MouseDownBackground;
                }
                else
                {
                    // Pressed while the pointer is elsewhere, so no pressed colours are used and
                    // the normal pair stays.
                    this.Foreground = this.NormalForeground;
                    this.Background = this.NormalBackground;
                }
            }
            else if (this.IsMouseOver)
            {
                // Release with the pointer still over the button returns to the hover look.
                this.Foreground = this.MouseOverForeground;
                this.Background = this.MouseOverBackground;
            }
            else
            {
                // Release with the pointer outside returns to the normal look; unlike the mouse
                // handlers, no InvalidateVisual call follows.
                this.Foreground = this.NormalForeground;
                this.Background = this.NormalBackground;
            }
        }
    }
}
