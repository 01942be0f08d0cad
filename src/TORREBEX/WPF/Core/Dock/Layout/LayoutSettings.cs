using TORREBEX.WPF.Core.Dock.Layout.Generic;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// Holds the base type the callers name for anchorable panes.
    /// </summary>
    public static class LayoutSettings
    {
        /// <summary>
        /// Base of LayoutAnchorablePane: a pane of anchorables with its dock sizes.
        /// </summary>
        public abstract class AnchorablePaneBase : LayoutPane<LayoutAnchorable>
        {
        }
    }
}
