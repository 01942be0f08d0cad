using System;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Parameter of a command bound to an event: carries the event's arguments.
    /// </summary>
    public class ExCommandParameter
    {
        /// <summary>
        /// The arguments of the event that ran the command.
        /// </summary>
        public EventArgs EventArgs { get; set; }
    }
}
