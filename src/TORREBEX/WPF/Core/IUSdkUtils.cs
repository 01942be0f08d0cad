namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Utilities a host offers to web pages through USdk.Utils.
    /// </summary>
    public interface IUSdkUtils
    {
    }
}
