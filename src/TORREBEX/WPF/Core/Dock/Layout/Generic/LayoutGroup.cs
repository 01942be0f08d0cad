using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core.Dock.Layout.Generic
{
    /// <summary>
    /// A layout group with ordered children of type T.
    /// </summary>
    public abstract class LayoutGroup<T> : LayoutGroupBase, ILayoutGroup where T : class, ILayoutElement
    {
        protected LayoutGroup()
        {
            Children = new LayoutChildCollection<T>(this);
        }

        public ObservableCollection<T> Children { get; }

        IEnumerable<ILayoutElement> ILayoutContainer.Children => Children;

        public int ChildrenCount => Children.Count;

        public int IndexOfChild(ILayoutElement element)
        {
            return Children.IndexOf(element as T);
        }

        public void InsertChildAt(int index, ILayoutElement element)
        {
            Children.Insert(index, (T)element);
        }

        public void RemoveChild(ILayoutElement element)
        {
            Children.Remove(element as T);
        }

        public void RemoveChildAt(int index)
        {
            Children.RemoveAt(index);
        }

        public void ReplaceChild(ILayoutElement oldElement, ILayoutElement newElement)
        {
            int index = IndexOfChild(oldElement);
            if (index < 0) return;
            Children.RemoveAt(index);
            Children.Insert(index, (T)newElement);
        }
    }

    /// <summary>
    /// A layout group that arranges its children in a row or a column.
    /// </summary>
    public abstract class LayoutOrientableGroup<T> : LayoutGroup<T>, ILayoutOrientableGroup where T : class, ILayoutElement
    {
        private Orientation orientation;

        public Orientation Orientation
        {
            get { return orientation; }
            set { SetProperty(ref orientation, value); }
        }
    }

    /// <summary>
    /// A pane of contents shown as tabs. The selection stays on the same content when the children
    /// change; when the selected one leaves, its neighbour is selected, and the first content of an
    /// empty pane is selected.
    /// </summary>
    public abstract class LayoutPane<T> : LayoutGroup<T>, ILayoutPane where T : LayoutContent
    {
        private int selectedContentIndex = -1;
        private T selectedContent;

        protected LayoutPane()
        {
            ((LayoutChildCollection<T>)Children).Changed = OnChildrenChanged;
        }

        public int SelectedContentIndex
        {
            get { return selectedContentIndex; }
            set { Select(value); }
        }

        public LayoutContent SelectedContent => selectedContent;

        private void Select(int index)
        {
            T content = index >= 0 && index < Children.Count ? Children[index] : null;
            if (index == selectedContentIndex && content == selectedContent) return;
            if (selectedContent != null) selectedContent.IsSelected = false;
            selectedContentIndex = content == null ? -1 : index;
            selectedContent = content;
            if (content != null) content.IsSelected = true;
            RaisePropertyChanged(nameof(SelectedContentIndex));
            RaisePropertyChanged(nameof(SelectedContent));
        }

        private void OnChildrenChanged(int removedIndex)
        {
            int index = Children.IndexOf(selectedContent);
            if (index < 0 && Children.Count > 0) index = Math.Max(0, Math.Min(removedIndex, Children.Count - 1));
            Select(index);
        }
    }
}
