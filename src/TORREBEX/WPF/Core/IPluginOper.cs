using System.Collections.Generic;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Plugin operations reached through UcfContext.PluginOper.
    /// </summary>
    public interface IPluginOper
    {
        /// <summary>
        /// Tracks the plugin as newest and, past the cap, closes the oldest one.
        /// </summary>
        void CloseOldestPlugin(PluginBase plugin);

        List<PluginBase> GetOpenedPlugins();

        /// <summary>
        /// Removes the plugin from the list of tracked open plugins.
        /// </summary>
        void UpdateOpenedPluginsList(PluginBase plugin);
    }
}
