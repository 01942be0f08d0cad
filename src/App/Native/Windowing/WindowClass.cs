/*
 * Describes a native window-class record that is marshaled field by field in declared order, with
 * Unicode strings and a callback delegate.
 */
using System;
using System.Runtime.InteropServices;

namespace App.Native.Windowing
{
    /// <summary>
    /// Sequential layout keeps the declared field order when marshaling, and the Unicode charset
    /// makes its strings marshal as UTF-16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WindowClass
    {
        public int Style;
        public TBugf0P2bpEnsRL88U5.WindowClassHeader Header;
        /// <summary>
        /// When the struct is marshaled, this delegate becomes a native function pointer.
        /// </summary>
        public App.Native.Callbacks.WindowProc WndProc;
        public int ClassExtraBytes;
        public int WindowExtraBytes;
        public IntPtr Instance;
        public IntPtr Icon;
        public IntPtr Cursor;
        public IntPtr Background;

        /// <summary>
        /// Marshaled as a pointer to a null-terminated UTF-16 string.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string MenuName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ClassName;
        public IntPtr SmallIcon;
    }
}
