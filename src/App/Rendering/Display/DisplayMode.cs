/*
 * Int-backed enumeration whose only declared member is None, with value zero.
 */
namespace App.Rendering.Display
{
    internal enum DisplayMode : int
    {
        None = 0
    }
}
