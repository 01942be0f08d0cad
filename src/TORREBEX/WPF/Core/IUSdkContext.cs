namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Context a host offers to web pages through USdk.Current.
    /// </summary>
    public interface IUSdkContext
    {
    }
}
