/*
 * Groups two pointer-sized native handles, a primary and a secondary, in one struct.
 */
using System;

namespace App.Interop.Pairs
{
    internal struct HandlePair
    {
        public IntPtr Primary;
        public IntPtr Secondary;
    }
}
