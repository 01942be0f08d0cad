/*
 * Holds one process-wide, publicly writable static flag that starts true.
 */
namespace TORREBEX.WPF.Core
{
    public class OpenLayoutsMode
    {
        public static bool flag = true;
    }
}
