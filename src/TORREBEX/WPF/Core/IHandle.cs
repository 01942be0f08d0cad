namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Receiver of messages of type T published through the event aggregator.
    /// </summary>
    public interface IHandle<T>
    {
        /// <param name="msg">The published value</param>
        /// <param name="srcHandleID">Handle ID of the publisher</param>
        void MsgHandle(T msg, string srcHandleID);
    }
}
