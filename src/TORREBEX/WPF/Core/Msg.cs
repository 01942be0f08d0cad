namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Texts shown by the panel.
    /// </summary>
    public static class Msg
    {
        /// <summary>
        /// Tab title of a plugin that has none.
        /// </summary>
        public static string PluginNoTitle => "无标题";
    }
}
