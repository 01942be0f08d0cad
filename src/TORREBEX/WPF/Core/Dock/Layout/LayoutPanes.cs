using TORREBEX.WPF.Core.Dock.Controls;
using TORREBEX.WPF.Core.Dock.Layout.Generic;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// A pane of document tabs.
    /// </summary>
    public class LayoutDocumentPane : LayoutPane<LayoutContent>, ILayoutDocumentPane
    {
        private LayoutDocumentPaneControl paneControl;

        /// <summary>
        /// Stores the control that presents this pane.
        /// </summary>
        internal void Attach(LayoutDocumentPaneControl control)
        {
            paneControl = control;
        }

        internal LayoutDocumentPaneControl GetPaneControl()
        {
            return paneControl;
        }

        /// <summary>
        /// The control whose title area shows the active plugin's TitleExpansion, when this pane
        /// sits in a document pane group; otherwise null.
        /// </summary>
        internal LayoutDocumentPaneControl GetParentOfLayoutDocumentPaneGroup()
        {
            return Parent is LayoutDocumentPaneGroup ? paneControl : null;
        }
    }

    /// <summary>
    /// A pane of anchorable tabs.
    /// </summary>
    public class LayoutAnchorablePane : LayoutPane<LayoutAnchorable>, ILayoutAnchorablePane
    {
        private LayoutAnchorablePaneControl paneControl;

        /// <summary>
        /// Stores the control that presents this pane.
        /// </summary>
        internal void Attach(LayoutAnchorablePaneControl control)
        {
            paneControl = control;
        }

        internal LayoutAnchorablePaneControl GetPaneControl()
        {
            return paneControl;
        }

        /// <summary>
        /// The control whose title area shows the active plugin's TitleExpansion, when this pane
        /// sits in an anchorable pane group; otherwise null.
        /// </summary>
        internal LayoutAnchorablePaneControl GetParentOfLayoutAnchorablePaneGroup()
        {
            return Parent is LayoutAnchorablePaneGroup ? paneControl : null;
        }
    }
}
