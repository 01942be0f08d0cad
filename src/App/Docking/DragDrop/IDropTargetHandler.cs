/*
 * Declares the calls a drag-and-drop target handler must answer. It supplies the candidate drop
 * items and takes paired enter and leave notices for floating windows, dragging windows, drop
 * areas and drop items.
 */
using TORREBEX.WPF.Core.Dock;
using TORREBEX.WPF.Core.Dock.Controls;
using System.Collections.Generic;

namespace App.Docking.DragDrop
{
    internal interface IDropTargetHandler
    {
        IEnumerable<LXDLQSBcToaifqd4S67.LayoutDropItem> GetTargets();

        void DragEnter(LayoutFloatingWindowControl target);

        void DragLeave(LayoutFloatingWindowControl target);

        void DragEnter(LayoutFloatingDraggingWindowControl target);

        void DragLeave(LayoutFloatingDraggingWindowControl target);

        void DragEnter(IDropArea target);

        void DragLeave(IDropArea target);

        void DragEnter(LXDLQSBcToaifqd4S67.LayoutDropItem target);

        void DragLeave(LXDLQSBcToaifqd4S67.LayoutDropItem target);

        /// <summary>
        /// Only a drop item can receive a drop; the other target kinds get just enter and leave
        /// notices.
        /// </summary>
        void DragDrop(LXDLQSBcToaifqd4S67.LayoutDropItem target);
    }
}
