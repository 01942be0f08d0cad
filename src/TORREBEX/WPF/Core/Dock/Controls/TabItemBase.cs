using System.Windows.Controls;
using System.Windows.Input;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Base of the document tabs: the tab's layout content and its left-button-up handling.
    /// </summary>
    internal abstract class TabItemBase : TabItem
    {
        /// <summary>
        /// The layout content shown by this tab (its data item).
        /// </summary>
        public LayoutContent Model
        {
            get { return DataContext as LayoutContent; }
        }

        /// <summary>
        /// A left-button-up on the tab activates its content. The args may be null when the tab
        /// forwards an event that is not a mouse-button event.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (Model != null)
            {
                Model.IsActive = true;
            }
        }
    }
}
