/*
 * Control whose default style is looked up by its own type rather than the one keyed to
 * ControlBase.
 */
using System.Windows;

namespace DockDefaultStyleHosts
{
    class DefaultStyledHostControl : ControlBase
    {
        static DefaultStyledHostControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DefaultStyledHostControl), new FrameworkPropertyMetadata(typeof(DefaultStyledHostControl)));
        }
    }
}
