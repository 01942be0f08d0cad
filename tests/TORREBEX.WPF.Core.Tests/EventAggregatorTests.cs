/*
 * Checks publish and subscribe on UcfContext.EventAggregator. Handlers implement IHandle<T> and
 * are chosen by the type of the published value. A publish can name a target handle ID, or pass
 * none to reach every handler of that type. Results are checked as soon as Publish returns, so
 * delivery must already be finished by then. Each test unsubscribes its receivers because the
 * aggregator is shared.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Publish and subscribe through UcfContext.EventAggregator (synchronous delivery).
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class EventAggregatorTests
    {
        private class Receiver : IHandle<string>
        {
            public readonly List<string> Got = new List<string>();

            /// <summary>
            /// Records each message as source ID, a colon, then the message, so a null source gives
            /// an entry that starts with the colon.
            /// </summary>
            public void MsgHandle(string msg, string srcHandleID) => Got.Add(srcHandleID + ":" + msg);
        }

        private class IntReceiver : IHandle<int>
        {
            public int Count;

            public void MsgHandle(int msg, string srcHandleID) => Count++;
        }

        [Fact]
        public void A_subscriber_gets_what_is_published_to_its_handle_ID_and_others_do_not()
        {
            IEventAggregator ea = UcfContext.EventAggregator;
            var a = new Receiver();
            var b = new Receiver();
            ea.Subscribe(a, "a");
            ea.Subscribe(b, "b");

            // Only the subscriber registered with ID a matches this target.
            ea.Publish("hi", false, "src", "a");

            Assert.Equal(new[] { "src:hi" }, a.Got);
            Assert.Empty(b.Got);
            ea.Unsubscribe(a);
            ea.Unsubscribe(b);
        }

        [Fact]
        public void Without_targets_every_handler_of_the_type_gets_the_value()
        {
            IEventAggregator ea = UcfContext.EventAggregator;
            var a = new Receiver();
            var b = new Receiver();
            var n = new IntReceiver();
            ea.Subscribe(a, "a");
            // b is subscribed without an ID, yet it still gets an untargeted message.
            ea.Subscribe(b);
            ea.Subscribe(n, "n");

            ea.Publish("all", false, "src", null);

            Assert.Equal(new[] { "src:all" }, a.Got);
            Assert.Equal(new[] { "src:all" }, b.Got);
            // The int handler is skipped because a string was published.
            Assert.Equal(0, n.Count);
            ea.Unsubscribe(a);
            ea.Unsubscribe(b);
            ea.Unsubscribe(n);
        }

        [Fact]
        public void Unsubscribe_stops_delivery_and_a_second_Subscribe_keeps_the_first_ID()
        {
            IEventAggregator ea = UcfContext.EventAggregator;
            var a = new Receiver();
            ea.Subscribe(a, "first");
            // Subscribing the same object a second time keeps the first ID, so a message sent to
            // second reaches nothing.
            ea.Subscribe(a, "second");

            ea.Publish("1", false, null, "second");
            ea.Publish("2", false, null, "first");
            ea.Unsubscribe(a);
            ea.Publish("3", false, null, "first");
            // This publish passes only the value. After Unsubscribe even an untargeted message no
            // longer arrives, which leaves just :2.
            ea.Publish("4");

            Assert.Equal(new[] { ":2" }, a.Got);
        }
    }
}
