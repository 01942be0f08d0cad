/*
 * Forces a full garbage collection and, on Windows NT platforms, asks the OS to trim this
 * process's working set. FlushMemory runs CollectByGC first, so memory reclaimed by collection and
 * finalizers is gone before the trim.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TORREBEX.WPF.Core.Common
{
    public static class UcfTech
    {
        /// <summary>
        /// 释放一部分内存
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        extern static bool _SetProcessWorkingSetSize(IntPtr process, int minSize, int maxSize);

        /// <summary>
        /// 释放内存
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void FlushMemory()
        {
            //垃圾回收操作
            CollectByGC();

            //释放当前程序所占用的内存
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both sizes tells Windows to page out as much of the working set
                // as it can; trimmed pages may fault back in later.
                _SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
        }

        /// <summary>
        /// The second Collect reclaims objects that were only kept alive until their finalizers
        /// ran.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CollectByGC()
        {
            //垃圾清理:托管资源
            GC.Collect();
            //垃圾清理:非托管资源
            GC.WaitForPendingFinalizers();
            //垃圾清理
            GC.Collect();
        }
    }
}
