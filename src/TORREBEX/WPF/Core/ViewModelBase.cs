namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Base of plugin view models.
    /// </summary>
    public class ViewModelBase
    {
        /// <summary>
        /// When true, the view model is unsubscribed from the event aggregator once its plugin closes.
        /// </summary>
        public bool UnsubscribeWhenViewClosed { get; set; } = true;
    }
}
