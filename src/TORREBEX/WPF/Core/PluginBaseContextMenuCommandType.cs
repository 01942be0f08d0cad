namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Command chosen in a plugin's tab context menu.
    /// </summary>
    public enum PluginBaseContextMenuCommandType
    {
        ClosePlugin,
        CloseAllButThis,
        CloseAll,
        Float,
        Dock,
        ModifyPluginTitle,
        DockRightPane
    }
}
