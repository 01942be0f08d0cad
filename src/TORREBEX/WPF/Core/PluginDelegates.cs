namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Called once the plugin is open.
    /// </summary>
    public delegate void PluginOpened(PluginBase plugin);

    /// <summary>
    /// Called once the plugin is closed.
    /// </summary>
    public delegate void PluginClosed(PluginBase plugin);

    /// <summary>
    /// Handler of the plugin's closing and floating events.
    /// </summary>
    public delegate void PluginOperEventHandler(object sender, PluginOperEventArgs e);

    /// <summary>
    /// Handler of the plugin's scale event.
    /// </summary>
    public delegate void PluginScaleEventHandler(object sender, PluginScaleEventArgs e);
}
