using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Grid that lays out the children of a panel or pane group side by side (Horizontal) or one
    /// above the other (Vertical), with a splitter between neighbours. Each child's column or row
    /// is sized by its DockWidth or DockHeight. It follows the model's Children, Orientation and
    /// the children's sizes by itself.
    /// </summary>
    public class LayoutPanelControl : Grid
    {
        /// <summary>The group shown by this control.</summary>
        private readonly ILayoutOrientableGroup model;

        /// <summary>The control made for each child model, kept across rebuilds.</summary>
        private Dictionary<ILayoutElement, FrameworkElement> childControls = new Dictionary<ILayoutElement, FrameworkElement>();

        internal LayoutPanelControl(ILayoutOrientableGroup model)
        {
            this.model = model;
            // A group's Children is its ObservableCollection itself.
            ((INotifyCollectionChanged)model.Children).CollectionChanged += Children_CollectionChanged;
            ((INotifyPropertyChanged)model).PropertyChanged += Model_PropertyChanged;
            Rebuild();
        }

        /// <summary>
        /// Stops following the model and detaches every child control.
        /// </summary>
        internal void Detach()
        {
            ((INotifyCollectionChanged)model.Children).CollectionChanged -= Children_CollectionChanged;
            ((INotifyPropertyChanged)model).PropertyChanged -= Model_PropertyChanged;
            foreach (KeyValuePair<ILayoutElement, FrameworkElement> pair in childControls)
            {
                ((INotifyPropertyChanged)pair.Key).PropertyChanged -= Child_PropertyChanged;
                DockingManager.DetachUIElement(pair.Value);
            }
            childControls.Clear();
            Children.Clear();
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Orientation")
            {
                Rebuild();
            }
        }

        private void Child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DockWidth" || e.PropertyName == "DockHeight" || e.PropertyName == "DockMinWidth")
            {
                UpdateSizes();
            }
        }

        /// <summary>
        /// Lays out the current children again. Controls of children still present are reused;
        /// those of removed children are detached. Children sit at even positions, splitters at odd
        /// ones.
        /// </summary>
        private void Rebuild()
        {
            Dictionary<ILayoutElement, FrameworkElement> oldControls = childControls;
            childControls = new Dictionary<ILayoutElement, FrameworkElement>();
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            DockingManager manager = model.Root != null ? model.Root.Manager : null;
            bool horizontal = model.Orientation == Orientation.Horizontal;
            int position = 0;
            foreach (ILayoutElement child in model.Children.ToList())
            {
                FrameworkElement control;
                if (oldControls.TryGetValue(child, out control))
                {
                    oldControls.Remove(child);
                }
                else
                {
                    if (manager == null)
                    {
                        continue;
                    }
                    control = manager.CreateUIElementForModel(child);
                    ((INotifyPropertyChanged)child).PropertyChanged += Child_PropertyChanged;
                }
                if (position > 0)
                {
                    AddDefinition(horizontal, GridLength.Auto);
                    AddAt(CreateSplitter(manager, horizontal), position++, horizontal);
                }
                childControls[child] = control;
                AddDefinition(horizontal, new GridLength(1, GridUnitType.Star));
                AddAt(control, position++, horizontal);
            }
            foreach (KeyValuePair<ILayoutElement, FrameworkElement> pair in oldControls)
            {
                ((INotifyPropertyChanged)pair.Key).PropertyChanged -= Child_PropertyChanged;
                DockingManager.DetachUIElement(pair.Value);
            }
            UpdateSizes();
        }

        private void AddDefinition(bool horizontal, GridLength length)
        {
            if (horizontal)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = length });
            }
            else
            {
                RowDefinitions.Add(new RowDefinition { Height = length });
            }
        }

        private void AddAt(UIElement element, int position, bool horizontal)
        {
            SetColumn(element, horizontal ? position : 0);
            SetRow(element, horizontal ? 0 : position);
            Children.Add(element);
        }

        /// <summary>
        /// Creates the splitter between two children. Its size, brush, opacity and whether it can
        /// be dragged follow the manager's splitter properties; while dragged it takes the
        /// dragging brush and opacity.
        /// </summary>
        private GridSplitter CreateSplitter(DockingManager manager, bool horizontal)
        {
            GridSplitter splitter = new GridSplitter
            {
                ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                ResizeDirection = horizontal ? GridResizeDirection.Columns : GridResizeDirection.Rows,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
                Focusable = false
            };
            splitter.SetBinding(horizontal ? WidthProperty : HeightProperty, new Binding { Source = manager, Path = new PropertyPath(horizontal ? DockingManager.PluginSplitterWidthProperty : DockingManager.PluginSplitterHeightProperty) });
            splitter.SetBinding(Control.BackgroundProperty, new Binding { Source = manager, Path = new PropertyPath(DockingManager.PluginSpliterBackgroundProperty) });
            splitter.SetBinding(OpacityProperty, new Binding { Source = manager, Path = new PropertyPath(DockingManager.PluginSpliterOpacityProperty) });
            splitter.SetBinding(IsEnabledProperty, new Binding { Source = manager, Path = new PropertyPath(DockingManager.IsEnablePluginSplitterProperty) });
            splitter.DragStarted += (sender, e) =>
            {
                splitter.SetCurrentValue(Control.BackgroundProperty, manager.PluginSpliterDraggingBackground);
                splitter.SetCurrentValue(OpacityProperty, manager.PluginSpliterDraggingOpacity);
            };
            splitter.DragCompleted += Splitter_DragCompleted;
            return splitter;
        }

        /// <summary>
        /// Restores the splitter's own look and writes the sizes the drag produced back to the
        /// children's DockWidth or DockHeight.
        /// </summary>
        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            GridSplitter splitter = (GridSplitter)sender;
            BindingOperations.GetBindingExpression(splitter, Control.BackgroundProperty).UpdateTarget();
            BindingOperations.GetBindingExpression(splitter, OpacityProperty).UpdateTarget();
            bool horizontal = model.Orientation == Orientation.Horizontal;
            // The lengths are read before any is written, since each write makes UpdateSizes copy
            // the models' lengths back to the grid.
            List<KeyValuePair<LayoutGroupBase, GridLength>> lengths = childControls.Select(pair => new KeyValuePair<LayoutGroupBase, GridLength>((LayoutGroupBase)pair.Key, horizontal ? ColumnDefinitions[GetColumn(pair.Value)].Width : RowDefinitions[GetRow(pair.Value)].Height)).ToList();
            foreach (KeyValuePair<LayoutGroupBase, GridLength> length in lengths)
            {
                if (horizontal)
                {
                    length.Key.DockWidth = length.Value;
                }
                else
                {
                    length.Key.DockHeight = length.Value;
                }
            }
        }

        /// <summary>
        /// Copies each child's DockWidth and DockMinWidth (Horizontal) or DockHeight (Vertical)
        /// to its column or row.
        /// </summary>
        private void UpdateSizes()
        {
            bool horizontal = model.Orientation == Orientation.Horizontal;
            foreach (KeyValuePair<ILayoutElement, FrameworkElement> pair in childControls)
            {
                LayoutGroupBase child = (LayoutGroupBase)pair.Key;
                if (horizontal)
                {
                    ColumnDefinition column = ColumnDefinitions[GetColumn(pair.Value)];
                    column.Width = child.DockWidth;
                    column.MinWidth = child.DockMinWidth;
                }
                else
                {
                    RowDefinitions[GetRow(pair.Value)].Height = child.DockHeight;
                }
            }
        }
    }
}
