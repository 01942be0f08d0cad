/*
 * Trapezoid document tab with its own default style, whose command marks the bound Model active
 * and then replays the mouse event as a left-button release.
 */
namespace TORREBEX.WPF.Core.Dock.Controls
{
  using System;
  using System.Windows;

  internal class LayoutDocumentTrapezoidTabItem : TabItemBase
  {
    static LayoutDocumentTrapezoidTabItem()
    {
      DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutDocumentTrapezoidTabItem), new FrameworkPropertyMetadata(typeof(LayoutDocumentTrapezoidTabItem)));
    }

    public LayoutDocumentTrapezoidTabItem()
    {
    }

    public System.Windows.Input.ICommand PreviewMouseCommand
    {
      get
      {
        return new RelayCommand<ExCommandParameter>(OnRectMouseUp);
      }
    }

    void OnRectMouseUp(ExCommandParameter parameter)
    {
      // Activation is set before the release is handled.
      Model.IsActive = true;
      this.OnMouseLeftButtonUp(parameter.EventArgs as System.Windows.Input.MouseButtonEventArgs);
    }
  }
}
