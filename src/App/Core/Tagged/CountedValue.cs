/*
 * Pairs an unsigned 32-bit count with a value holder in one mutable value type.
 */
using System;

namespace App.Core.Tagged
{
    internal struct CountedValue
    {
        public UInt32 Count;
        public Tl3PIrsflrsje4vqyVc.ValueHolder Value;
    }
}
