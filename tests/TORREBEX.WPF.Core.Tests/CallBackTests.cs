/*
 * Checks that UcfContext passes calls on to a handler added through AddEventHandler. The handler
 * receives a call name and its arguments, and its answer takes the place of UcfContext's own
 * logger and T2 object when the type fits. Both tests change static UcfContext state, so each one
 * ends by clearing the private static CallBack event through reflection. The collection attribute
 * keeps them from running at the same time as the other UcfContext tests.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TORREBEX.Communication;
using TORREBEX.Log;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Call forwarding: with a handler attached, UcfContext answers from it instead of its own objects.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class CallBackTests
    {
        /// <summary>
        /// UcfContext has no way to detach a handler; the tests clear its private event afterwards.
        /// </summary>
        private static void Detach()
        {
            // Reflection reaches the private static field behind the CallBack event, and setting
            // it to null drops every handler, so later tests see UcfContext's own objects again.
            // If that field is renamed, GetField returns null and this line throws.
            typeof(UcfContext).GetField("CallBack", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void An_attached_handler_answers_the_logger_T2_and_SetUser()
        {
            var calls = new List<string>();
            var hostLog = new TempDir();
            var hostLogger = new HsLogger(HSLogType.Local);
            hostLogger.SetLogDir(hostLog.Path);
            var hostT2 = new T2DataHandler();
            // The host's T2 object is connected here, and the test later expects
            // UcfContext.T2Status to read 1 through it.
            hostT2.Connect(0);
            string userBefore = UcfContext.UserName;
            try
            {
                // Passing null first shows that AddEventHandler accepts a null handler without
                // throwing before the real handler is added.
                UcfContext.AddEventHandler(null);
                UcfContext.AddEventHandler((name, args) =>
                {
                    // Each forwarded call is recorded as name(arg1,arg2), so SetUser("bob") shows
                    // up as UcfContext.SetUser(bob).
                    calls.Add(name + "(" + string.Join(",", args) + ")");
                    if (name == "UcfContext.BizLogger") return hostLogger;
                    if (name == "UcfContext.T2") return hostT2;
                    return null;
                });

                string m = BizLog.Marker();
                UcfContext.LogInfo(m);
                UcfContext.SetUser("bob");

                Assert.Contains(m, BizLog.Text(hostLog.Path));
                Assert.Same(hostT2, UcfContext.T2);
                Assert.Equal(1, UcfContext.T2Status);
                // With a handler attached, SetUser is passed on instead of applied, so the local
                // UserName keeps its earlier value.
                Assert.Equal(userBefore, UcfContext.UserName);
                Assert.Contains("UcfContext.SetUser(bob)", calls);
            }
            finally
            {
                Detach();
                hostT2.Dispose();
                hostLog.Dispose();
            }
        }

        [Fact]
        public void A_handler_answer_of_another_type_gives_null()
        {
            try
            {
                // A string is neither a logger nor a T2 object, so both properties come back null
                // and T2Status falls back to 0.
                UcfContext.AddEventHandler((name, args) => "not a logger");

                Assert.Null(UcfContext.BizLogger);
                Assert.Null(UcfContext.T2);
                Assert.Equal(0, UcfContext.T2Status);
            }
            finally
            {
                Detach();
            }
        }
    }
}
