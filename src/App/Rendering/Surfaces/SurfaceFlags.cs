/*
 * Flags enumeration over uint that declares only None, the zero value.
 */
using System;

namespace App.Rendering.Surfaces
{
    [Flags()]
    internal enum SurfaceFlags : uint
    {
        None = 0
    }
}
