// Stand-in for the code's hidden-string bootstrap (not decoded): the stand-in tokens need no set-up.
namespace Bootstrap
{
    /// <summary>
    /// Prepares the hidden strings; the stand-in tokens of StringTable need nothing.
    /// </summary>
    internal static class Initializer
    {
        internal static void Initialize()
        {
        }
    }
}
