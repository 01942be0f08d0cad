using System;
using System.Collections.Generic;

namespace TORREBEX.WPF.Core.Dock.Layout
{
    /// <summary>
    /// Walks of the layout tree.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Every element below the given one, depth first; for a root this includes the floating
        /// windows, the anchor sides and the hidden anchorables.
        /// </summary>
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element)
        {
            var container = element as ILayoutContainer;
            if (container == null) yield break;
            foreach (var child in container.Children)
            {
                yield return child;
                foreach (var descendent in child.Descendents()) yield return descendent;
            }
        }

        /// <summary>
        /// The nearest ancestor of type T, or null.
        /// </summary>
        public static T FindParent<T>(this ILayoutElement element) where T : class
        {
            var parent = element.Parent;
            while (parent != null && !(parent is T)) parent = parent.Parent;
            return parent as T;
        }

        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            foreach (var item in collection) action(item);
        }
    }
}
