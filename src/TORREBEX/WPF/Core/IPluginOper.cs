using System;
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

        /// <summary>
        /// Opens a plugin into the current panel (the host's call).
        /// </summary>
        PluginBase OpenPlugin(PluginOpenParam param);

        /// <summary>
        /// Saves the current panel's layout under the name (the host's call).
        /// </summary>
        IEnumerable<string> SaveLayouts(string name);

        /// <summary>
        /// Restores the layout saved under the name (the host's call).
        /// </summary>
        void OpenLayouts(string name, Func<string, object[]> setInnerParams = null);

        // The tab context menu's commands.
        bool ClosePlugin(string pluginID);

        void CloseAll();

        void CloseButThis(string pluginID);

        void ExecuteDockRightPane(PluginBase pluginBase);

        void ExecuteFloat(PluginBase pluginBase);

        void ExecuteDock(PluginBase pluginBase);
    }
}
