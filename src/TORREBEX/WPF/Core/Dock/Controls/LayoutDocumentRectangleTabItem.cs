/*
 * Rectangular document tab styled by its own default style key, exposing a command that replays a
 * mouse event as a left-button release.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    class LayoutDocumentRectangleTabItem : TabItemBase
    {
        static LayoutDocumentRectangleTabItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LayoutDocumentRectangleTabItem), new FrameworkPropertyMetadata(typeof(LayoutDocumentRectangleTabItem)));
        }
        public LayoutDocumentRectangleTabItem()
        {
        }

        
        public ICommand PreviewMouseRectCommand2
        {
            get
            {
                // A new command is built on each read; its parameter's event args are passed on as
                // MouseButtonEventArgs, or as null when they are of another type.
                return new RelayCommand<ExCommandParameter>(OnRectMouseUp);
            }
        }

        void OnRectMouseUp(ExCommandParameter parameter)
        {
            this.OnMouseLeftButtonUp(parameter.EventArgs as MouseButtonEventArgs);
        }
    }
}
