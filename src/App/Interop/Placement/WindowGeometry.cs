/*
 * Bundles a window handle, a parent handle, four integer coordinates and an integer flags field in
 * one struct.
 */
using System;

namespace App.Interop.Placement
{
    internal struct WindowGeometry
    {
        public IntPtr Window;
        public IntPtr Parent;
        public int X;
        public int Y;
        public int Cx;
        public int Cy;
        public int PlacementFlags;
    }
}
