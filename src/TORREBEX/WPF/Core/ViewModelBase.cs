namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Base of plugin view models.
    /// </summary>
    public class ViewModelBase
    {
        /// <summary>
        /// When true, the view model (the plugin's DataContext) is unsubscribed from the event aggregator once its
        /// plugin closes; plugins opened asynchronously only have their DataContext cleared.
        /// </summary>
        public bool UnsubscribeWhenViewClosed { get; set; } = true;
    }
}
