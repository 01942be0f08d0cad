/*
 * Control whose default style is looked up by its own type rather than the one keyed to
 * ControlBase.
 */
namespace DockDefaultStyleTabs
{
  using System.Windows;
  

  internal class DefaultStyledPlainControl : ControlBase
  {
    static DefaultStyledPlainControl()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(DefaultStyledPlainControl), new FrameworkPropertyMetadata(typeof(DefaultStyledPlainControl)));
    }
  }
}
