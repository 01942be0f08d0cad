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

        [Fact]
        public void FlushMemory_reclaims_unreferenced_objects_without_a_Windows_call()
        {
            WeakReference weak = MakeGarbage();
            UcfTech.FlushMemory();
            Assert.False(weak.IsAlive);
        }
    }
}
