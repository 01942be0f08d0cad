namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Kind of plugin.
    /// </summary>
    public enum PluginType
    {
        WpfPlugin
    }
}
