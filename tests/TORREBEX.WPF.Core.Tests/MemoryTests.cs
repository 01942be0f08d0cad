/*
 * Checks that UcfTech.CollectByGC and FlushMemory run pending finalizers and reclaim an object
 * held only by a weak reference made on a finished thread.
 */
using System;
using System.Threading;
using TORREBEX.WPF.Core.Common;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    public class MemoryTests
    {
        private class Finalizable
        {
            /// <summary>
            /// Static and bumped on the finalizer thread, so tests compare it with a value read
            /// first rather than with zero.
            /// </summary>
            public static int Finalized;

            ~Finalizable()
            {
                Finalized++;
            }
        }

        /// <summary>
        /// Made on a thread that has ended, so no stale stack slot (Mono scans stacks
        /// conservatively) keeps the object alive.
        /// </summary>
        private static WeakReference MakeFinalizable()
        {
            WeakReference weak = null;
            // trackResurrection is true, so IsAlive stays true until the object is reclaimed after
            // its finalizer, not merely queued for it.
            var t = new Thread(() => weak = new WeakReference(new Finalizable(), true));
            t.Start();
            t.Join();
            return weak;
        }

        [Fact]
        public void CollectByGC_runs_finalizers_and_reclaims_the_finalized_objects()
        {
            int before = Finalizable.Finalized;
            WeakReference weak = MakeFinalizable();
            UcfTech.CollectByGC();
            Assert.True(Finalizable.Finalized > before);
            Assert.False(weak.IsAlive);
        }

        [Fact]
        public void FlushMemory_reclaims_unreferenced_objects_without_a_Windows_call()
        {
            WeakReference weak = MakeFinalizable();
            UcfTech.FlushMemory();
            Assert.False(weak.IsAlive);
        }
    }
}
