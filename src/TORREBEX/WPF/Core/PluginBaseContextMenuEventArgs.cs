/*
 * Event data that carries a single settable command type value to handlers.
 */
using System;

namespace TORREBEX.WPF.Core
{
    public class PluginBaseContextMenuEventArgs : EventArgs
    {
        public PluginBaseContextMenuCommandType CommandType { get; set; }
    }
}
