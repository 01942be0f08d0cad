/*
 * A TabItem that is not focusable by default and exposes no UI Automation peer.
 */
using System.ComponentModel;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    [DesignTimeVisible(false), Browsable(false)]
    public class LayoutAnchorablePaneRectangleTabItem : TabItem
    {
        static LayoutAnchorablePaneRectangleTabItem()
        {
            UIElement.FocusableProperty.OverrideMetadata(typeof(LayoutAnchorablePaneRectangleTabItem),
                    new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Returning null gives UI Automation no peer for these tab items.
        /// </summary>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }
    }
}
