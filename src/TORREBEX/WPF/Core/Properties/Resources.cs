/*
 * Returns each menu caption as a fixed Chinese literal from an internal property, with no culture
 * lookup; the property names line up with the members of PluginBaseContextMenuCommandType.
 */
namespace TORREBEX.WPF.Core.Properties
{
    /// <summary>
    /// Menu texts of the docking panel.
    /// </summary>
    internal static class Resources
    {
        internal static string Document_Float => "浮动";

        internal static string Anchorable_Dock => "停靠";

        internal static string Plugin_Close => "关闭";

        internal static string Plugin_CloseAllButThis => "除此之外全部关闭";

        internal static string Plugin_CloseAll => "全部关闭";

        internal static string Plugin_ModifyTitle => "修改标题";

        internal static string Plugin_DockRightPane => "移到右边";
    }
}
