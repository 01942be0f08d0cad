namespace EventAggregation
{
    using System.Windows;
    using TORREBEX.WPF.Core;
    using System.Collections.Concurrent;
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Linq;
    using Validation;

    /// <summary>
    /// A concrete Event Aggregator that stores Weak references to Subscribers
    /// </summary>
    internal class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// Inner class that represents a weak reference to the handler with an ID
        /// </summary>
        private class WeakSubscriber
        {
            private readonly WeakReference handler;
            public string GetHandleId() => handleId;
            private void SetHandleId(string id) => handleId = id;
            private string handleId;
            public WeakSubscriber(object target)
            {
                handler = new WeakReference(target);
            }
            public WeakSubscriber(object target, string id)
            {
                handler = new WeakReference(target);
                this.SetHandleId(id);
            }
            public object GetTarget() => handler.Target;
            public bool Matches(object target) => handler.Target == target;
        }

        /// <summary>
        /// Map of subscribers
        /// </summary>
        private readonly ConcurrentDictionary<WeakSubscriber, string> subscribers;
        /// <summary>
        /// New subscriber event handler
        /// </summary>
        public event Action<bool> EventSubscribed;
        /// <summary>
        /// Constructor
        /// </summary>
        public EventAggregator()
        {
            subscribers = new ConcurrentDictionary<WeakSubscriber, string>();
        }
        /// <summary>
        /// Sends the subscribed handler message about a new published value
        /// </summary>
        /// <typeparam name="T">Type of msg being published</typeparam>
        /// <param name="value">The value that is being published</param>
        public void Publish<T>(T value, bool isAsync = false, string srcHandleID = null, params string[] targetHandleIDs)
        {
            // Collected subscribers are gathered here and removed only after the loop, so the
            // dictionary being enumerated is not changed mid-iteration.
            List<WeakSubscriber> deadKeys = new List<WeakSubscriber>();
            foreach (var item in subscribers)
            {
                // One strong read of the target, so a collection cannot clear it between uses.
                object target = item.Key.GetTarget();
                // Clean the DEAD references
                if (target == null)
                {
                    deadKeys.Add(item.Key);
                    continue;
                }
                //取得具有對應類型的Value存在的父消息發布者
                List<Type> interfaces = target.GetType().GetInterfaces().ToList();
                // Only subscribers implementing IHandle<T> for exactly this T receive the message.
                if (!interfaces.Any(s => s == typeof(IHandle<T>))) continue;
                // A null or empty target list means broadcast to every matching subscriber.
                if (targetHandleIDs == null || !(targetHandleIDs.Count() > 0))
                {
                    //廣播支持
                    this.SendMessage<T>(target as IHandle<T>, value, srcHandleID, isAsync);
                }
                else
                {
                    // 針對特定HANDLE的消息支持
                    foreach (string id in targetHandleIDs)
                    {
                        // A subscriber receives the message once per occurrence of its id in
                        // targetHandleIDs, so a duplicated id delivers it twice.
                        if (item.Key.GetHandleId() == id) this.SendMessage<T>(target as IHandle<T>, value, srcHandleID, isAsync);
                    }
                }

            }
            foreach (var item in deadKeys) if (subscribers.ContainsKey(item))
            {
                string removed = null;
                subscribers.TryRemove(item, out removed);
            }
        }
        private void SendMessage<T>(IHandle<T> handle, T value, string srcHandleID = null, bool isAsync = false)
        {
            // The caller casts with as, so a target that is not IHandle<T> arrives as null and is
            // silently skipped.
            if (handle == null) return;
            if (!isAsync) handle.MsgHandle(value, srcHandleID);
            else
            {
                // The dispatcher hop means async delivery runs later on the UI thread, not on the
                // pool thread; Application.Current must be non-null when the work item runs.
                System.Threading.ThreadPool.QueueUserWorkItem((state) => {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        handle.MsgHandle(value, srcHandleID);
                    }), new object[]{});
                });
            }
        }



        /// <summary>
        /// Subscribes a new subscriber to be notified about new subscribers   
        /// </summary>
        /// <param name="subscriber">The subscriber being registered</param>
        public virtual void Subscribe(object subscriber, string handleID = null)
        {
            if (subscriber == null)
                throw new ArgumentNullException("subscriber");
            // The same object is never added twice; a repeat Subscribe keeps its original handle
            // id and the new one is ignored.
            if (subscribers.Count == 0 ||
                !subscribers.Any(s => s.Key.Matches(subscriber)))
            {
                // Null, empty or whitespace ids are replaced with a new GUID, so every stored
                // subscriber has a non-blank id.
                if (!(handleID != null && !string.IsNullOrEmpty(handleID)) || string.IsNullOrWhiteSpace(handleID)) handleID = Guid.NewGuid().ToString();
                subscribers.TryAdd(new WeakSubscriber(subscriber, handleID), handleID);
            }
            // Raised on every call, including when the subscriber was already present and nothing
            // was added.
            if (EventSubscribed != null)
                EventSubscribed(true);
        }
        /// <summary>
        /// Unsubscribes the specifies subscriber from being notified about new subscribers
        /// </summary>
        /// <param name="subscriber">The subscriber that is requesting to be unregistered</param>
        public virtual void Unsubscribe(object subscriber)
        {
            if (subscriber == null)
                throw new ArgumentNullException("subscriber");

            var keyItem = subscribers.FirstOrDefault(s => s.Key.Matches(subscriber));
            // FirstOrDefault on key-value pairs yields a pair with a null Key when nothing
            // matches.
            if (keyItem.Key != null)
            {
                string removed = null;
                subscribers.TryRemove(keyItem.Key, out removed);
            }
        }
    }
}
