/*
 * Models floating windows as containers under the root; the anchorable kind holds at most one
 * child, its root pane group, so Children yields zero or one element and RemoveChild and
 * ReplaceChild act only when given that panel. Every change of the panel goes through the
 * RootPanel setter, which unlinks the old panel, takes the new one out of its previous container,
 * links it here and raises PropertyChanged.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TORREBEX.WPF.Core.Dock.Controls;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// The model of a floating window; a child of the root.
    /// </summary>
    public abstract class LayoutFloatingWindow : LayoutElement, ILayoutContainer
    {
        /// <summary>
        /// The window showing this model, while it is open.
        /// </summary>
        [XmlIgnore]
        internal LayoutFloatingWindowControl FloatingWindowControl { get; set; }

        public abstract IEnumerable<ILayoutElement> Children { get; }

        public abstract int ChildrenCount { get; }

        public abstract void RemoveChild(ILayoutElement element);

        public abstract void ReplaceChild(ILayoutElement oldElement, ILayoutElement newElement);
    }

    /// <summary>
    /// A floating window of anchorables, arranged by its RootPanel.
    /// </summary>
    public class LayoutAnchorableFloatingWindow : LayoutFloatingWindow
    {
        private LayoutAnchorablePaneGroup rootPanel;

        public LayoutAnchorablePaneGroup RootPanel
        {
            get { return rootPanel; }
            set
            {
                if (rootPanel == value) return;
                // The outgoing panel's parent link is cleared, so its Root no longer reaches this
                // window.
                if (rootPanel != null) rootPanel.SetParent(null);
                if (value != null)
                {
                    // Without this the panel would stay listed in its old container's children
                    // while also being this window's child.
                    if (value.Parent != null) value.Parent.RemoveChild(value);
                    value.SetParent(this);
                }
                rootPanel = value;
                RaisePropertyChanged();
            }
        }

        public override IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (rootPanel != null) yield return rootPanel;
            }
        }

        public override int ChildrenCount => rootPanel == null ? 0 : 1;

        public override void RemoveChild(ILayoutElement element)
        {
            // Any other element is ignored, as ILayoutContainer requires; passing the panel clears
            // it through the setter.
            if (element == rootPanel) RootPanel = null;
        }

        public override void ReplaceChild(ILayoutElement oldElement, ILayoutElement newElement)
        {
            // A null newElement clears the panel through the setter.
            if (oldElement == rootPanel) RootPanel = (LayoutAnchorablePaneGroup)newElement;
        }
    }
}
