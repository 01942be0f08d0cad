using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TORREBEX.WPF.Core.Dock.Layout;

namespace TORREBEX.WPF.Core.Dock.Controls
{
    /// <summary>
    /// Builds the right-click menu of a plugin tab and of a float window caption.
    /// </summary>
    internal static class PluginContextMenu
    {
        private static readonly ConditionalWeakTable<FrameworkElement, MenuHost> hosts = new ConditionalWeakTable<FrameworkElement, MenuHost>();

        /// <summary>
        /// Gives target the menu of content's plugin, replacing a menu attached to target before.
        /// </summary>
        internal static void Attach(FrameworkElement target, LayoutContent content, bool inFloatWindowCaption)
        {
            MenuHost old;
            if (hosts.TryGetValue(target, out old))
            {
                old.Detach();
                hosts.Remove(target);
            }
            hosts.Add(target, new MenuHost(target, content, inFloatWindowCaption));
        }

        /// <summary>
        /// Opens below target the menu of content's plugin, with the items its tab's menu has. The
        /// menu is built for this opening only and stays off target, which (a caption box) shows
        /// another plugin later.
        /// </summary>
        internal static void Open(FrameworkElement target, LayoutContent content)
        {
            MenuHost host = new MenuHost(target, content, false);
            HsContextMenu menu = host.Prepare();
            host.Detach();
            if (menu == null || menu.Items.Count == 0) return;
            menu.PlacementTarget = target;
            menu.Placement = PlacementMode.Bottom;
            menu.IsOpen = true;
        }

        /// <summary>
        /// The content's plugin, or the first child of the grid that holds it when it was opened
        /// behind the loading placeholder (OpenPluginAsync).
        /// </summary>
        internal static PluginBase PluginOf(LayoutContent content)
        {
            Grid grid = content.Content as Grid;
            return grid != null && grid.Children.Count > 0 ? grid.Children[0] as PluginBase : content.Content as PluginBase;
        }

        /// <summary>
        /// Keeps one target's menu in step with the manager switches while the target is loaded.
        /// </summary>
        private sealed class MenuHost
        {
            private readonly FrameworkElement target;
            private readonly LayoutContent content;
            private readonly bool inFloatWindowCaption;
            private DockingManager subscribed;

            internal MenuHost(FrameworkElement target, LayoutContent content, bool inFloatWindowCaption)
            {
                this.target = target;
                this.content = content;
                this.inFloatWindowCaption = inFloatWindowCaption;
                target.Loaded += Target_Loaded;
                target.Unloaded += Target_Unloaded;
                target.ContextMenuOpening += Target_ContextMenuOpening;
                if (target.IsLoaded) Subscribe();
                Build();
            }

            private DockingManager Manager => content.Root == null ? null : content.Root.Manager;

            private PluginBase Plugin => PluginOf(content);

            internal void Detach()
            {
                target.Loaded -= Target_Loaded;
                target.Unloaded -= Target_Unloaded;
                target.ContextMenuOpening -= Target_ContextMenuOpening;
                Unsubscribe();
                target.ContextMenu = null;
            }

            private void Target_Loaded(object sender, RoutedEventArgs e)
            {
                Subscribe();
                Build();
            }

            private void Target_Unloaded(object sender, RoutedEventArgs e)
            {
                Unsubscribe();
            }

            private void Subscribe()
            {
                if (subscribed != null) return;
                subscribed = Manager;
                if (subscribed == null) return;
                subscribed.AddShowPluginContextMenuChanged(Switch_Changed);
                subscribed.AddShowPluginContextMenuClosePluginChanged(Switch_Changed);
                subscribed.AddShowPluginContextMenuCloseAllButThisChanged(Switch_Changed);
                subscribed.AddShowPluginContextMenuCloseAllChanged(Switch_Changed);
                subscribed.AddShowPluginContextMenuFloatChanged(Switch_Changed);
                subscribed.AddShowPluginContextMenuDockChanged(Switch_Changed);
                subscribed.AddShowPluginContextMenuModifyPluginTitleChanged(Switch_Changed);
            }

            private void Unsubscribe()
            {
                if (subscribed == null) return;
                subscribed.RemoveShowPluginContextMenuChanged(Switch_Changed);
                subscribed.RemoveShowPluginContextMenuClosePluginChanged(Switch_Changed);
                subscribed.RemoveShowPluginContextMenuCloseAllButThisChanged(Switch_Changed);
                subscribed.RemoveShowPluginContextMenuCloseAllChanged(Switch_Changed);
                subscribed.RemoveShowPluginContextMenuFloatChanged(Switch_Changed);
                subscribed.RemoveShowPluginContextMenuDockChanged(Switch_Changed);
                subscribed.RemoveShowPluginContextMenuModifyPluginTitleChanged(Switch_Changed);
                subscribed = null;
            }

            private void Switch_Changed(object sender, EventArgs e)
            {
                Build();
            }

            /// <summary>
            /// Sets target.ContextMenu to the built-in items that are switched on and not shielded,
            /// or to null while ShowPluginContextMenu is off.
            /// </summary>
            private void Build()
            {
                DockingManager manager = Manager;
                if (manager == null || !manager.ShowPluginContextMenu)
                {
                    target.ContextMenu = null;
                    return;
                }
                HsContextMenu menu = new HsContextMenu();
                PluginBase plugin = Plugin;
                if (plugin != null)
                {
                    bool floating = content.IsFloating;
                    AddItem(menu, plugin, manager.ShowPluginContextMenuClosePlugin && !plugin.IsShieldContextMenuClosePlugin,
                        Properties.Resources.Plugin_Close, PluginBaseContextMenuCommandType.ClosePlugin);
                    AddItem(menu, plugin, manager.ShowPluginContextMenuCloseAllButThis && !plugin.IsShieldContextMenuCloseAllButThis,
                        Properties.Resources.Plugin_CloseAllButThis, PluginBaseContextMenuCommandType.CloseAllButThis);
                    AddItem(menu, plugin, manager.ShowPluginContextMenuCloseAll && !plugin.IsShieldContextMenuCloseAll,
                        Properties.Resources.Plugin_CloseAll, PluginBaseContextMenuCommandType.CloseAll);
                    AddItem(menu, plugin, !floating && manager.ShowPluginContextMenuFloat && !plugin.IsShieldContextMenuFloat,
                        manager.PluginContextMenuFloatName, PluginBaseContextMenuCommandType.Float);
                    AddItem(menu, plugin, floating && manager.ShowPluginContextMenuDock && !plugin.IsShieldContextMenuDock,
                        manager.PluginContextMenuDockName, PluginBaseContextMenuCommandType.Dock);
                    AddItem(menu, plugin, !floating && !plugin.IsShieldRightMenu,
                        Properties.Resources.Plugin_DockRightPane, PluginBaseContextMenuCommandType.DockRightPane);
                    AddItem(menu, plugin, manager.ShowPluginContextMenuModifyPluginTitle && !plugin.IsShieldContextMenuModifyPluginTitle,
                        Properties.Resources.Plugin_ModifyTitle, PluginBaseContextMenuCommandType.ModifyPluginTitle);
                }
                target.ContextMenu = menu;
            }

            private void AddItem(HsContextMenu menu, PluginBase plugin, bool show, string header, PluginBaseContextMenuCommandType commandType)
            {
                if (!show) return;
                MenuItem item = new MenuItem() { Header = header };
                item.Click += (s, e) => Execute(plugin, commandType);
                menu.Items.Add(item);
            }

            private void Target_ContextMenuOpening(object sender, ContextMenuEventArgs e)
            {
                HsContextMenu menu = Prepare();
                // An empty menu is not opened, but stays set: WPF opens only a menu that the target
                // already had when the event reached it, so a null here would miss the next opening.
                if (menu != null && menu.Items.Count == 0) e.Handled = true;
            }

            /// <summary>
            /// Rebuilds the menu, so shields and the float state are read as they are now, and moves
            /// the shared custom items into it; null while ShowPluginContextMenu is off.
            /// </summary>
            internal HsContextMenu Prepare()
            {
                Build();
                HsContextMenu menu = target.ContextMenu as HsContextMenu;
                if (menu == null) return null;
                PluginBase plugin = Plugin;
                List<PluginContextMenuItem> customItems = Manager.CustomPluginContextMenuItemList;
                if (plugin != null && customItems != null)
                {
                    foreach (PluginContextMenuItem item in customItems)
                    {
                        if (inFloatWindowCaption && !item.ShowInFloatWindowCaption) continue;
                        // One item serves every tab, so it leaves the menu that showed it last.
                        ItemsControl lastMenu = item.Parent as ItemsControl;
                        if (lastMenu != null) lastMenu.Items.Remove(item);
                        item.Plugin = plugin;
                        menu.Items.Add(item);
                    }
                }
                return menu;
            }

            /// <summary>
            /// Runs the command on the plugin, then tells the plugin which command ran.
            /// </summary>
            private void Execute(PluginBase plugin, PluginBaseContextMenuCommandType commandType)
            {
                IPluginOper oper = UcfContext.PluginOper;
                switch (commandType)
                {
                    case PluginBaseContextMenuCommandType.ClosePlugin:
                        oper.ClosePlugin(plugin.PluginID);
                        break;
                    case PluginBaseContextMenuCommandType.CloseAllButThis:
                        oper.CloseButThis(plugin.PluginID);
                        break;
                    case PluginBaseContextMenuCommandType.CloseAll:
                        oper.CloseAll();
                        break;
                    case PluginBaseContextMenuCommandType.Float:
                        oper.ExecuteFloat(plugin);
                        break;
                    case PluginBaseContextMenuCommandType.Dock:
                        oper.ExecuteDock(plugin);
                        break;
                    case PluginBaseContextMenuCommandType.DockRightPane:
                        oper.ExecuteDockRightPane(plugin);
                        break;
                    case PluginBaseContextMenuCommandType.ModifyPluginTitle:
                        // DockingManager.MsgHandle renames ModifyTitlePlugin when the dialog publishes.
                        DockingManager manager = Manager;
                        manager.ModifyTitlePlugin = plugin;
                        ModifyPluginTitle dialog = new ModifyPluginTitle();
                        dialog.Owner = Window.GetWindow(target);
                        dialog.ShowDialog();
                        manager.ModifyTitlePlugin = null;
                        break;
                }
                plugin.OnContextMenuEvent(commandType);
            }
        }
    }
}
