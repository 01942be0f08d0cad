/*
 * Defines an attached boolean IsActive flag, default false, that can be placed on any
 * DependencyObject; GetIsActive and SetIsActive read and write it on the element passed in.
 */
using System.Windows;
using System.Windows.Controls;

namespace DockingAttachedProperties
{
    internal abstract class DockStateBase : DependencyObject
    {
        /// <summary>
        /// Registered as attached with DockStateBase as owner, so elements of any type can carry
        /// it.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.RegisterAttached(StringTable.StringTable.Pa2ILb04Ym(31788), typeof(bool), typeof(DockStateBase), new FrameworkPropertyMetadata(false));

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool GetIsActive(DependencyObject element) {
            // Unboxes the stored value; an element where nothing was set returns the metadata
            // default, false.
            return (bool)element.GetValue(IsActiveProperty);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SetIsActive(DependencyObject element, bool value) {
            element.SetValue(IsActiveProperty, value);
        }
    }
}
