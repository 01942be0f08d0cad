using System;
using System.Collections.ObjectModel;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// Children of a container. Adding an element takes it from its old parent and makes the owner
    /// its parent; removing clears the link.
    /// </summary>
    internal sealed class LayoutChildCollection<T> : ObservableCollection<T> where T : class
    {
        private readonly ILayoutContainer owner;

        internal LayoutChildCollection(ILayoutContainer owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Called after each change, once the collection's observers have seen it, with the index
        /// a child was removed from (-1 for other changes).
        /// </summary>
        internal Action<int> Changed { get; set; }

        protected override void InsertItem(int index, T item)
        {
            var element = (LayoutElement)(object)item;
            int current = IndexOf(item);
            if (current >= 0 && current < index) index--;
            if (element.Parent != null) element.Parent.RemoveChild(element);
            // The link is set first, so observers creating a control for the child find its root.
            element.SetParent(owner);
            base.InsertItem(index, item);
            Changed?.Invoke(-1);
        }

        protected override void RemoveItem(int index)
        {
            var element = (LayoutElement)(object)this[index];
            base.RemoveItem(index);
            element.SetParent(null);
            Changed?.Invoke(index);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
            Changed?.Invoke(-1);
        }
    }
}
