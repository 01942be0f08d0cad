/*
 * Lays out two RawValue fields at fixed byte offsets 0 and 4.
 */
using System.Runtime.InteropServices;
namespace Interop.Overlays
{
	[StructLayout(LayoutKind.Explicit)]
	internal struct OverlayView
	{
		[FieldOffset(0)]
		public RawValue Head;
		[FieldOffset(4)]
		public RawValue Tail;
	}
}
