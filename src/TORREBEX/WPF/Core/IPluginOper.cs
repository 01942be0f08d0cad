using System;
using System.Collections.Generic;
using System.Windows;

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

        /// <summary>
        /// The plugins open in the current panel's layout.
        /// </summary>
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
        /// Opens a plugin into the current panel by DLL and class name.
        /// </summary>
        PluginBase OpenPlugin(string dllName, string classFullName, string pluginID, params object[] innerParams);

        /// <summary>
        /// Opens a plugin into the current panel behind a loading tab and builds it afterwards;
        /// returns the plugin only when it was already open.
        /// </summary>
        PluginBase OpenPluginAsync(string dllName, string classFullName, string pluginTitle, string pluginID, params object[] innerParams);

        /// <summary>
        /// As above, with handlers run when the plugin is opened and closed.
        /// </summary>
        PluginBase OpenPluginAsync(string dllName, string classFullName, string pluginTitle, string pluginID, PluginOpened opened = null, PluginClosed closed = null, params object[] innerParams);

        /// <summary>
        /// As above, with the open parameters.
        /// </summary>
        PluginBase OpenPluginAsync(PluginOpenParam param, PluginOpened opened = null, PluginClosed closed = null);

        /// <summary>
        /// Opens a plugin into the panel with the given PanelID.
        /// </summary>
        PluginBase OpenPluginbyPanelID(string panelID, string dllName, string classFullName, string pluginID, params object[] innerParams);

        /// <summary>
        /// Opens a plugin into the panel with the given PanelID.
        /// </summary>
        PluginBase OpenPluginbyPanelID(string panelID, PluginOpenParam param);

        /// <summary>
        /// Opens several plugins into the current panel; a failure is only logged.
        /// </summary>
        void OpenPlugins(IEnumerable<PluginOpenParam> plugins);

        /// <summary>
        /// Activates the plugin and returns it (null when it is not open).
        /// </summary>
        PluginBase Activate(string pluginID);

        /// <summary>
        /// Floats the plugin and maximises its float window.
        /// </summary>
        void Maximum(string pluginID);

        /// <summary>
        /// The selected plugin of each pane of the current panel.
        /// </summary>
        List<PluginBase> GetActivatedPlugins();

        /// <summary>
        /// The active plugin of the current panel, or null.
        /// </summary>
        PluginBase GetFocused();

        /// <summary>
        /// The open plugins whose ID contains the text, in the container plugin's float window or
        /// docked part when its ID is given.
        /// </summary>
        List<PluginBase> SearchPlugins(string searchStr, string pluginIDInContainer = null);

        /// <summary>
        /// The empty parts of the document panes' tab strips, in window coordinates.
        /// </summary>
        List<Rect> GetTabPanelEmptyRectList();

        /// <summary>
        /// Whether there is a current panel.
        /// </summary>
        bool IsHasPluginPanel();

        /// <summary>
        /// Locks or unlocks the plugin's float window.
        /// </summary>
        void SetFloatWndLock(string pluginID, WndLockStatus state);

        /// <summary>
        /// Sets the title of the plugin's float window.
        /// </summary>
        void SetFloatWndTitle(string pluginID, string title);

        /// <summary>
        /// Arranges plugins side by side or one above the other.
        /// </summary>
        void PluginsTile(System.Windows.Controls.Orientation orientation, string refPluginID = null, params string[] PluginIDs);

        /// <summary>
        /// Scales every open plugin and keeps the scale for the panel.
        /// </summary>
        void ScalePlugin(double scaleX = 1.0, double scaleY = 1.0, bool canAnimation = false);

        /// <summary>
        /// Scales one plugin.
        /// </summary>
        void Scale(PluginBase plugin, double x, double y, bool canAnimation = false);

        /// <summary>
        /// Saves the current panel's layout under the name (the host's call).
        /// </summary>
        IEnumerable<string> SaveLayouts(string name);

        /// <summary>
        /// Restores the layout saved under the name (the host's call).
        /// </summary>
        void OpenLayouts(string name, Func<string, object[]> setInnerParams = null);

        /// <summary>
        /// Saves the current panel's layout under the name, keeping only the listed plugins'
        /// anchorables in the file.
        /// </summary>
        IEnumerable<string> SaveLayouts(string name, params string[] pluginIDs);

        /// <summary>
        /// Saves the layout of the panel with the given PanelID.
        /// </summary>
        IEnumerable<string> SaveLayoutsbyPanelID(string panelID);

        /// <summary>
        /// Saves the layout of the panel with the given PanelID, keeping only the listed plugins'
        /// anchorables in the file.
        /// </summary>
        IEnumerable<string> SaveLayoutsbyPanelID(string panelID, params string[] pluginIDs);

        /// <summary>
        /// Restores the layout saved for the panel with the given PanelID.
        /// </summary>
        void OpenLayoutsbyPanelID(string panelID, Func<string, object[]> setInnerParams = null);

        /// <summary>
        /// Deletes the layout saved under the name.
        /// </summary>
        void DeleteLayouts(string name);

        /// <summary>
        /// The saved layouts: name, time and plugin IDs.
        /// </summary>
        List<LayoutInfo> GetLayoutInfos();

        /// <summary>
        /// Sets the folder layouts are saved in (a blank one keeps the current folder).
        /// </summary>
        void SetLayoutsDir(string url);

        /// <summary>
        /// Removes from the layout file the anchorables of plugins not listed.
        /// </summary>
        void DeleteLayoutAnchorable(string xmlPath, string[] pluginIDs);

        /// <summary>
        /// Adds a plugin group, replacing one with the same ID.
        /// </summary>
        void AddPluginGroup(string pluginGroupId, List<string> pluginIdList);

        /// <summary>
        /// The plugin groups.
        /// </summary>
        List<KeyValuePair<string, List<string>>> GetAllPluginGroupList();

        /// <summary>
        /// Deletes the plugin group.
        /// </summary>
        void DeletePluginGroup(string pluginGroupId);

        // The tab context menu's commands.
        bool ClosePlugin(string pluginID);

        void CloseAll();

        void CloseButThis(string pluginID);

        void ExecuteDockRightPane(PluginBase pluginBase);

        void ExecuteFloat(PluginBase pluginBase);

        void ExecuteDock(PluginBase pluginBase);
    }
}
