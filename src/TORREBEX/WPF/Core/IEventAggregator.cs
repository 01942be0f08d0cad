namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Publishes values to subscribers that implement IHandle of the value's type.
    /// </summary>
    public interface IEventAggregator
    {
        /// <summary>
        /// Sends the value to the subscribers with the given handle IDs, or to all when none are given.
        /// </summary>
        void Publish<T>(T value, bool isAsync = false, string srcHandleID = null, params string[] targetHandleIDs);

        void Subscribe(object subscriber, string handleID = null);

        void Unsubscribe(object subscriber);
    }
}
