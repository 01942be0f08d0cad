// Stand-in for the code's hidden resource texts (not decoded): one meaningless token per member.
namespace Resources
{
    /// <summary>
    /// Texts of the plugin exceptions; each member returns its own token.
    /// </summary>
    internal static class StringResources
    {
        /// <summary>
        /// Each member returns a constant token of R and a two-digit number. The numbered members
        /// skip 02, 03, 13 to 15, 18 and 20, so no member returns those tokens.
        /// </summary>
        internal static string ResourceText01() => "R01";

        internal static string ResourceText04() => "R04";

        internal static string ResourceText05() => "R05";

        internal static string ResourceText06() => "R06";

        internal static string ResourceText07() => "R07";

        internal static string ResourceText08() => "R08";

        internal static string ResourceText09() => "R09";

        internal static string ResourceText10() => "R10";

        internal static string ResourceText11() => "R11";

        internal static string ResourceText12() => "R12";

        /// <summary>
        /// The numbering jumps from 12 to 16 here. Code that needs the text of a skipped number has
        /// no member in this class.
        /// </summary>
        internal static string ResourceText16() => "R16";

        internal static string ResourceText17() => "R17";

        internal static string ResourceText19() => "R19";

        internal static string ResourceText21() => "R21";

        internal static string ResourceText22() => "R22";

        internal static string ResourceText23() => "R23";

        internal static string ResourceText24() => "R24";

        internal static string ResourceText25() => "R25";

        internal static string ResourceText26() => "R26";

        internal static string ResourceText27() => "R27";

        internal static string ResourceText28() => "R28";

        internal static string ResourceText29() => "R29";

        internal static string ResourceText30() => "R30";

        internal static string ResourceText31() => "R31";

        internal static string ResourceText32() => "R32";

        internal static string ResourceText33() => "R33";

        /// <summary>
        /// The two named members carry the numbering on after ResourceText33: this one returns R34
        /// and GetLayoutInfosFailedText returns R35. Their texts therefore never equal the text of
        /// a numbered member.
        /// </summary>
        internal static string OpenLayoutsFailedText() => "R34";

        /// <summary>
        /// Each call returns the same token, so two calls compare equal as strings.
        /// </summary>
        internal static string GetLayoutInfosFailedText() => "R35";
    }
}
