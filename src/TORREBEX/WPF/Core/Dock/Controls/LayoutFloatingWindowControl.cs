using System.ComponentModel;
using System.Windows;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Window that shows a floating window model. While locked it cannot be moved, resized or
    /// closed by the user.
    /// </summary>
    public abstract class LayoutFloatingWindowControl : Window
    {
        /// <summary>The is locked property</summary>
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register("IsLocked", typeof(bool), typeof(LayoutFloatingWindowControl), new PropertyMetadata(false, OnIsLockedChanged));

        /// <summary>True once the window has closed.</summary>
        private bool closed;

        static LayoutFloatingWindowControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutFloatingWindowControl), new FrameworkPropertyMetadata(typeof(LayoutFloatingWindowControl)));
        }

        /// <summary>
        /// Gets the floating window model shown by this window.
        /// </summary>
        public abstract ILayoutElement Model { get; }

        /// <summary>
        /// Gets or sets whether the window is locked against move, resize and close.
        /// </summary>
        public bool IsLocked
        {
            get { return (bool)GetValue(IsLockedProperty); }
            set { SetValue(IsLockedProperty, value); }
        }

        /// <summary>
        /// True while the window is closed by the layout rather than by the user: the lock does not
        /// hold and the contents' float window handlers are not raised.
        /// </summary>
        protected bool IsClosingSilently { get; private set; }

        /// <summary>
        /// Closes the window for the layout (see IsClosingSilently). A closed window is left as it is.
        /// </summary>
        internal void CloseSilently()
        {
            if (closed)
            {
                return;
            }
            IsClosingSilently = true;
            Close();
        }

        private static void OnIsLockedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Window)d).ResizeMode = (bool)e.NewValue ? ResizeMode.NoResize : ResizeMode.CanResize;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (IsLocked && !IsClosingSilently)
            {
                e.Cancel = true;
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            closed = true;
            base.OnClosed(e);
        }
    }
}
