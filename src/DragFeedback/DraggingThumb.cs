/*
 * Extends Thumb with two dependency properties: a brush that defaults to black and an opacity that
 * defaults to 0.5. Nothing in this class reads them, so a style or template has to bind them. The
 * static constructor registers both and overrides inherited metadata. As a result the control
 * stretches in both directions, starts with a transparent background, stays hit-testable and picks
 * up its own default style.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DragFeedback
{
    [Browsable(false)]
    internal class DraggingThumb : Thumb
    {
        public static readonly DependencyProperty BackgroundWhileDraggingProperty;

        public static readonly DependencyProperty OpacityWhileDraggingProperty;

        /// <summary>
        /// Bindings, styles and XAML set both values through SetValue directly, so logic added to
        /// these wrappers would be skipped.
        /// </summary>
        public Brush BackgroundWhileDragging
        {
            get => (Brush)GetValue(BackgroundWhileDraggingProperty);
            set => SetValue(BackgroundWhileDraggingProperty, value);
        }

        public double OpacityWhileDragging
        {
            get => (double)GetValue(OpacityWhileDraggingProperty);
            set => SetValue(OpacityWhileDraggingProperty, value);
        }

        static DraggingThumb()
        {
            Bootstrap.Initializer.Initialize();
            BackgroundWhileDraggingProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(34932), typeof(Brush), typeof(DraggingThumb), new FrameworkPropertyMetadata(Brushes.Black));
            OpacityWhileDraggingProperty = DependencyProperty.Register(StringTable.StringTable.Pa2ILb04Ym(34982), typeof(double), typeof(DraggingThumb), new FrameworkPropertyMetadata(0.5));
            // Without this key, WPF applies the default Thumb style rather than one keyed by this
            // type.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DraggingThumb), new FrameworkPropertyMetadata(typeof(DraggingThumb)));
            // Changing either alignment invalidates the parent's measure pass.
            FrameworkElement.HorizontalAlignmentProperty.OverrideMetadata(typeof(DraggingThumb), new FrameworkPropertyMetadata(HorizontalAlignment.Stretch, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            FrameworkElement.VerticalAlignmentProperty.OverrideMetadata(typeof(DraggingThumb), new FrameworkPropertyMetadata(VerticalAlignment.Stretch, FrameworkPropertyMetadataOptions.AffectsParentMeasure));
            Control.BackgroundProperty.OverrideMetadata(typeof(DraggingThumb), new FrameworkPropertyMetadata(Brushes.Transparent));
            UIElement.IsHitTestVisibleProperty.OverrideMetadata(typeof(DraggingThumb), new FrameworkPropertyMetadata(true, null));
        }

        public DraggingThumb()
        {
            Bootstrap.Initializer.Initialize();
        }
    }
}
