/*
 * Holds process-wide static state shared by all callers: a flag starting true and a counter
 * starting at zero.
 */
namespace TORREBEX.WPF.Core
{
    public class CloseFlag
    {
        public static bool IsUse { get; set; } = true;
        public static int Count { get; set; } = 0;
    }
}
