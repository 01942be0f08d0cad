/*
 * Tab item that cannot take keyboard focus by default and creates no automation peer, so it is not
 * exposed to UI Automation.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DockUnfocusableTabs
{
    class UnfocusableTabItem : TabItem
    {
        static UnfocusableTabItem()
        {
            FocusableProperty.OverrideMetadata(typeof(UnfocusableTabItem), new FrameworkPropertyMetadata(false));
        }
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return null;
        }
    }
}
