/*
 * Holds a width and a height as signed 32-bit integers in one value type.
 */
using System;

namespace App.Geometry
{
    internal struct Dimensions
    {
        public Int32 Width;
        public Int32 Height;
    }
}
