/*
 * Groups two unsigned 32-bit integers, major then minor, into one mutable value type.
 */
using System;

namespace App.Core.Values
{
    internal struct VersionPair
    {
        public UInt32 Major;
        public UInt32 Minor;
    }
}
