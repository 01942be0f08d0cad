using System.Windows;
using System.Windows.Media;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Tree walking helpers for the dock controls.
    /// </summary>
    internal static class LogicalTreeExtensions
    {
        /// <summary>
        /// Returns the nearest ancestor of type T, or null. Each step takes the logical parent and
        /// falls back to the visual parent, since generated tab containers have no logical parent.
        /// </summary>
        public static T FindLogicalAncestor<T>(this DependencyObject dependencyObject) where T : class
        {
            DependencyObject current = dependencyObject;
            do
            {
                DependencyObject parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && current is Visual)
                {
                    parent = VisualTreeHelper.GetParent(current);
                }
                current = parent;
            }
            while (current != null && !(current is T));
            return current as T;
        }
    }
}
