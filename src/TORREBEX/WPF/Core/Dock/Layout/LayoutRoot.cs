using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TORREBEX.WPF.Core.Dock.Layout.Serialization;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// The root of a layout: the main panel, the four anchor sides, the floating windows and the
    /// hidden anchorables. It is read and written as XML by XmlSerializer.
    /// </summary>
    public class LayoutRoot : LayoutElement, ILayoutRoot, ILayoutContainer, IXmlSerializable
    {
        private LayoutPanel rootPanel;

        public LayoutRoot()
        {
            FloatingWindows = new LayoutChildCollection<LayoutFloatingWindow>(this);
            Hidden = new LayoutChildCollection<LayoutAnchorable>(this);
            LeftSide = CreateSide(AnchorableShowStrategy.Left);
            TopSide = CreateSide(AnchorableShowStrategy.Top);
            RightSide = CreateSide(AnchorableShowStrategy.Right);
            BottomSide = CreateSide(AnchorableShowStrategy.Bottom);
            RootPanel = new LayoutPanel();
        }

        /// <summary>
        /// The manager showing this layout, set by the manager.
        /// </summary>
        [XmlIgnore]
        public DockingManager Manager { get; internal set; }

        /// <summary>
        /// The content that is active in this layout, or null.
        /// </summary>
        [XmlIgnore]
        public LayoutContent ActiveContent { get; internal set; }

        public LayoutPanel RootPanel
        {
            get { return rootPanel; }
            set
            {
                if (rootPanel == value) return;
                if (rootPanel != null) rootPanel.SetParent(null);
                if (value.Parent != null) value.Parent.RemoveChild(value);
                value.SetParent(this);
                rootPanel = value;
                RaisePropertyChanged();
            }
        }

        public LayoutAnchorSide LeftSide { get; }

        public LayoutAnchorSide TopSide { get; }

        public LayoutAnchorSide RightSide { get; }

        public LayoutAnchorSide BottomSide { get; }

        public ObservableCollection<LayoutFloatingWindow> FloatingWindows { get; }

        /// <summary>
        /// Anchorables that are hidden; they keep their place to be shown again.
        /// </summary>
        public ObservableCollection<LayoutAnchorable> Hidden { get; }

        /// <summary>
        /// The main panel, the floating windows, the anchor sides and the hidden anchorables.
        /// </summary>
        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                yield return rootPanel;
                foreach (var window in FloatingWindows) yield return window;
                yield return LeftSide;
                yield return TopSide;
                yield return RightSide;
                yield return BottomSide;
                foreach (var anchorable in Hidden) yield return anchorable;
            }
        }

        public int ChildrenCount => Children.Count();

        public void RemoveChild(ILayoutElement element)
        {
            FloatingWindows.Remove(element as LayoutFloatingWindow);
            Hidden.Remove(element as LayoutAnchorable);
        }

        public void ReplaceChild(ILayoutElement oldElement, ILayoutElement newElement)
        {
            if (oldElement == rootPanel) RootPanel = (LayoutPanel)newElement;
        }

        /// <summary>
        /// The pane plugins are opened in: the PluginPanel's main document pane (after it is
        /// checked against the layout), else the first document pane.
        /// </summary>
        internal LayoutDocumentPane GetMainDocumentPane()
        {
            var panel = Manager as PluginPanel;
            if (panel == null) return this.Descendents().OfType<LayoutDocumentPane>().First();
            panel.ConsolidateDocumentPanes();
            return panel.GetMainDocumentPane();
        }

        internal LayoutAnchorSide GetSide(AnchorableShowStrategy side)
        {
            return Children.OfType<LayoutAnchorSide>().First(s => s.Side == side);
        }

        /// <summary>
        /// Removes the containers left empty by moves and closes, and closes the floating windows
        /// that hold no content. Contents are never touched. The main document pane, the last pane
        /// of a document group and the top document group are kept.
        /// </summary>
        public void CollectGarbage()
        {
            var mainPane = (Manager as PluginPanel)?.GetMainDocumentPane();
            bool removed = true;
            while (removed)
            {
                removed = false;
                foreach (var group in this.Descendents().OfType<ILayoutGroup>().ToList())
                {
                    if (group.ChildrenCount > 0 || group == rootPanel || group is LayoutAnchorSide) continue;
                    if (group is LayoutDocumentPane && (group == mainPane || group.Parent.ChildrenCount < 2)) continue;
                    if (group is LayoutDocumentPaneGroup && !(group.Parent is LayoutDocumentPaneGroup)) continue;
                    group.Parent.RemoveChild(group);
                    removed = true;
                }
            }
            foreach (var window in FloatingWindows.Where(w => !w.Descendents().OfType<LayoutContent>().Any()).ToList())
            {
                FloatingWindows.Remove(window);
                Manager?.CloseFloatingWindow(window);
            }
        }

        private LayoutAnchorSide CreateSide(AnchorableShowStrategy side)
        {
            var anchorSide = new LayoutAnchorSide { Side = side };
            anchorSide.SetParent(this);
            return anchorSide;
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            LayoutXml.ReadRoot(this, reader);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            LayoutXml.WriteRoot(this, writer);
        }
    }
}
