/*
 * Declares settable properties that record a content's earlier container and earlier
 * floating-window container, each as an object and as an id string.
 */
using TORREBEX.WPF.Core.Dock.Layout;

namespace App.Docking.Layout
{
    internal interface LayoutContentState
    {
        ILayoutContainer PreviousContainer { get; set; }

        string PreviousContainerId { get; set; }

        ILayoutContainer PreviousFloatWindowContainer { get; set; }

        string PreviousFloatWindowContainerId { get; set; }
    }
}
