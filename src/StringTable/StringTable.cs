// Stand-in for the code's hidden-string helper (not decoded): a distinct meaningless name per id.
namespace StringTable
{
    /// <summary>
    /// Gives each id its own token; the two lookups never share a token, so registered names stay unique.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int id)
        {
            return "G" + id;
        }

        internal static string Pa2ILb04Ym(int id)
        {
            return "P" + id;
        }
    }
}
