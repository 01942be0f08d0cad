/*
 * Delegate for a callback that takes a handle, a message and two parameters and returns a
 * pointer-sized value.
 */
using System;

namespace App.Native.Callbacks
{
    internal delegate IntPtr WindowProc(IntPtr hwnd, JT8iapPYW2BpdCWWV4Y.WindowMessage uMsg, IntPtr wParam, IntPtr lParam);
}
