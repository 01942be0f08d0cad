using System.Collections.Generic;
using System.Windows.Controls;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// An element of the layout tree.
    /// </summary>
    public interface ILayoutElement
    {
        /// <summary>
        /// The container holding the element, or null.
        /// </summary>
        ILayoutContainer Parent { get; }

        /// <summary>
        /// The root the element belongs to, or null while it is not in a layout.
        /// </summary>
        ILayoutRoot Root { get; }
    }

    /// <summary>
    /// A layout element that holds other elements.
    /// </summary>
    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }

        int ChildrenCount { get; }

        /// <summary>
        /// Removes the element; an element that is not a child is ignored.
        /// </summary>
        void RemoveChild(ILayoutElement element);

        void ReplaceChild(ILayoutElement oldElement, ILayoutElement newElement);
    }

    /// <summary>
    /// A container whose children are kept in order.
    /// </summary>
    public interface ILayoutGroup : ILayoutContainer
    {
        int IndexOfChild(ILayoutElement element);

        void InsertChildAt(int index, ILayoutElement element);
    }

    /// <summary>
    /// A group that lays its children out in a row or a column.
    /// </summary>
    public interface ILayoutOrientableGroup : ILayoutGroup
    {
        Orientation Orientation { get; }
    }

    /// <summary>
    /// A pane of tabs, one of them selected.
    /// </summary>
    public interface ILayoutPane : ILayoutGroup
    {
        int SelectedContentIndex { get; set; }

        LayoutContent SelectedContent { get; }

        void RemoveChildAt(int index);
    }

    /// <summary>
    /// An element that can sit in a LayoutPanel.
    /// </summary>
    public interface ILayoutPanelElement : ILayoutElement
    {
    }

    /// <summary>
    /// A document pane or a group of them.
    /// </summary>
    public interface ILayoutDocumentPane : ILayoutPanelElement, ILayoutContainer
    {
    }

    /// <summary>
    /// An anchorable pane or a group of them.
    /// </summary>
    public interface ILayoutAnchorablePane : ILayoutPanelElement, ILayoutContainer
    {
    }

    /// <summary>
    /// The root of a layout, bound to the manager that shows it.
    /// </summary>
    public interface ILayoutRoot
    {
        DockingManager Manager { get; }
    }

    /// <summary>
    /// A control that presents a layout element.
    /// </summary>
    public interface ILayoutControl
    {
        ILayoutElement Model { get; }
    }

    /// <summary>
    /// Type of the manager's LayoutUpdateStrategy property.
    /// </summary>
    public interface ILayoutUpdateStrategy
    {
    }

    /// <summary>
    /// The edge an anchorable is docked to.
    /// </summary>
    public enum AnchorableShowStrategy
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
