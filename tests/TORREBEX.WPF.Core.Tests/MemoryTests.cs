using System;
using System.Runtime.CompilerServices;
using TORREBEX.WPF.Core.Common;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    public class MemoryTests
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference MakeGarbage()
        {
            return new WeakReference(new object());
        }

        private class Finalizable
        {
            public static int Finalized;

            ~Finalizable()
            {
                Finalized++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference MakeFinalizable()
        {
            return new WeakReference(new Finalizable(), true);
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
            WeakReference weak = MakeGarbage();
            UcfTech.FlushMemory();
            Assert.False(weak.IsAlive);
        }
    }
}
