/*
 * Captures Trace output to check that UcfContext.OutTime writes, per thread, the milliseconds
 * since StartTime and since the previous OutTime.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// UcfContext.StartTime / OutTime trace lines.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class TimingTests
    {
        private class Lines : TraceListener
        {
            public readonly List<string> All = new List<string>();

            public override void Write(string message) => All.Add(message);

            public override void WriteLine(string message) => All.Add(message);
        }

        [Fact]
        public void OutTime_traces_the_time_since_StartTime_and_since_the_last_OutTime()
        {
            var lines = new Lines();
            // Trace.Listeners is process-wide, so the listener is removed in the finally block
            // even when an assertion fails.
            Trace.Listeners.Add(lines);
            try
            {
                UcfContext.StartTime("begin");
                Thread.Sleep(60);
                UcfContext.OutTime("first");
                UcfContext.OutTime("second");

                string thread = Thread.CurrentThread.ManagedThreadId.ToString();
                // Only lines starting with ThreadID: are kept, dropping other trace output the
                // listener also receives.
                var mine = lines.All.Where(l => l.StartsWith("ThreadID:")).ToList();
                Assert.Equal("ThreadID:" + thread + ">>>begin", mine[0]);
                // An OutTime line splits on >>> into a prefix ending in ] and the thread id, the
                // label, ms since StartTime, and ms since the last OutTime.
                string[] first = mine[1].Split(new[] { ">>>" }, StringSplitOptions.None);
                string[] second = mine[2].Split(new[] { ">>>" }, StringSplitOptions.None);
                Assert.EndsWith("]" + thread, first[0]);
                Assert.Equal("first", first[1]);
                Assert.True(int.Parse(first[2]) >= 50 && int.Parse(first[3]) >= 50);
                Assert.Equal("second", second[1]);
                // With a 60 ms sleep and a 50 ms bound, second reads about 60 since start but
                // about 0 since first.
                Assert.True(int.Parse(second[2]) >= 50 && int.Parse(second[3]) < 50);
            }
            finally
            {
                Trace.Listeners.Remove(lines);
            }
        }
    }
}
