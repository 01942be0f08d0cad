using TORREBEX.WPF.Core.Dock.Layout.Generic;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// The main row or column of a layout: panes, pane groups and nested panels.
    /// </summary>
    public class LayoutPanel : LayoutOrientableGroup<ILayoutPanelElement>, ILayoutPanelElement
    {
    }

    /// <summary>
    /// A row or column of document panes.
    /// </summary>
    public class LayoutDocumentPaneGroup : LayoutOrientableGroup<ILayoutDocumentPane>, ILayoutDocumentPane
    {
    }

    /// <summary>
    /// A row or column of anchorable panes; also the root of an anchorable floating window.
    /// </summary>
    public class LayoutAnchorablePaneGroup : LayoutOrientableGroup<ILayoutAnchorablePane>, ILayoutAnchorablePane
    {
    }

    /// <summary>
    /// One edge of the root holding the groups of auto-hidden anchorables.
    /// </summary>
    public class LayoutAnchorSide : LayoutGroup<LayoutAnchorGroup>
    {
        /// <summary>
        /// The edge this side stands for.
        /// </summary>
        internal AnchorableShowStrategy Side { get; set; }
    }

    /// <summary>
    /// Auto-hidden anchorables shown together on an anchor side.
    /// </summary>
    public class LayoutAnchorGroup : LayoutGroup<LayoutAnchorable>
    {
    }
}
