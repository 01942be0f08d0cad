/*
 * Bundles an integer flags field, button information and a native handle in one struct.
 */
using System;

namespace App.Interop.Handles
{
    internal struct TargetHandle
    {
        public Int32 Flags;
        public huvxiAVW5T4v5gIv15.ButtonInfo Button;
        public IntPtr Handle;
    }
}
