/*
 * Opens plugin views from plugin DLLs into a docking panel, keeps track of them, closes and tiles
 * them, and saves or restores their layout. An open request resolves the DLL and class through
 * RegisterPlugin. GetPlugin then looks in the weak-reference registry for a live plugin with that
 * ID. If none is found, an instance is created and placed in the current panel, in a named panel,
 * or first behind a loading placeholder whose construction runs later on the dispatcher. Closed
 * handlers take plugins out of the registry again. Layouts are written as name.layout files under
 * the layouts directory; on restore, serializer callbacks recreate each saved plugin and close the
 * ones the file no longer holds. The current panel, the named panels, the plugin groups and the
 * open limit are static and shared by every instance, so most operations throw until
 * SetPluginPanel or the PluginPanel setter has set a panel.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Xml.Serialization;
using System.Threading.Tasks;
using TORREBEX.WPF.Core;
using TORREBEX.WPF.Core.Dock;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections.Concurrent;
using TORREBEX.WPF.Core.Dock.Layout;
using TORREBEX.WPF.Core.Dock.Layout.Serialization;
using TORREBEX.WPF.Core.Dock.Layout.Generic;
using TORREBEX.WPF.Core.Dock.Controls;
using System.Windows.Threading;
using Proxies;
using Resources;
using App.Docking.Layout;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 插件操作类
    /// </summary>
    public class PluginOper : IPluginOper
    {
        #region 私有变量
        /// <summary>
        /// Taken only inside Add, around the second check and the insert of an ID reservation; the
        /// first Contains in Add and everything in Remove run without it.
        /// </summary>
        object lockPlugin = new object();

        /// <summary>
        /// IDs reserved by OpenPluginAsyncCore while a plugin is being opened behind a placeholder,
        /// so a second open of the same ID during that time returns null. A reservation is released
        /// when an existing plugin is reused, when the open throws, or when the deferred
        /// construction finishes or fails.
        /// </summary>
        List<string> pluginIDs = new List<string>();
        /// <summary>
        /// 配置的dll路径
        /// </summary>
        string[] dlls = null;
        /// <summary>
        /// 布局文件保存目录
        /// </summary>
        string layoutsDir = null;
        /// <summary>
        /// 插件集合
        /// </summary>
        ConcurrentDictionary<string, WeakEntry> plugins = new ConcurrentDictionary<string, WeakEntry>();

        /// <summary>
        /// 布局还原时的原始布局内容
        /// </summary>
        Dictionary<string, LayoutContent> oriLayoutInfo = new Dictionary<string, LayoutContent>();

        /// <summary>
        /// The current panel, shared by every instance because it is static; open, close and lookup
        /// operations use it and throw a PluginException while it is null.
        /// </summary>
        private static PluginPanel pluginPanel = null;
        #endregion

        #region 属性
        /// <summary>
        /// Setting this property replaces the panel without refreshing procRepeat, which
        /// SetPluginPanel refreshes whenever it switches panels.
        /// </summary>
        public static PluginPanel PluginPanel
        {
            get { return pluginPanel; }
            set { pluginPanel = value; }
        }

        /// <summary>
        /// 插件面板集合
        /// </summary>
        public static ConcurrentDictionary<string, PluginPanel> PluginPanels = new ConcurrentDictionary<string, PluginPanel>();

        /// <summary>
        /// Pairs of group ID and member plugin IDs, static and so shared by every instance and by
        /// the static group queries; AddPluginGroup keeps at most one pair per group ID.
        /// </summary>
        internal static List<KeyValuePair<string, List<string>>> pluginGroups = new List<KeyValuePair<string, List<string>>>();
        /// <summary>
        /// 打开的插件类
        /// </summary>
        List<PluginBase> OpenedPlugins = new List<PluginBase>();

        /// <summary>
        /// 插件面板最大打开插件数量（0表示不限制最大数量）
        /// </summary>
        public static int MaxPluginCount = 0;

        /// <summary>
        /// 与当前进程同名的所有进程
        /// </summary>
        static Process[] procRepeat = null;

        /// <summary>
        /// Each message is read from the resource strings on every access instead of being cached.
        /// </summary>
        private static string PluginPanelNullMessage
        {
            get { return StringResources.ResourceText08(); }
        }

        private static string IdNotNullMessage
        {
            get { return StringResources.ResourceText09(); }
        }

        private static string OpenPluginIdNullMessage
        {
            // The two placeholders take the DLL name and the class full name; formatting with
            // Orders and Shop.OrdersView appends "DllName:Orders, ClassFullName:Shop.OrdersView"
            // to the ID message.
            get { return IdNotNullMessage + " DllName:{0}, ClassFullName:{1}"; }
        }

        /// <summary>
        /// Formatted with four values in this order: the plugin ID, the requested DLL, the
        /// requested class and the full type name of the plugin that already holds that ID.
        /// </summary>
        private string DifferentClassMessage
        {
            get { return StringResources.ResourceText10(); }
        }
        #endregion

        #region 事件
        /// <summary>
        /// While any handler is attached, most public methods hand their call to it: they pass a
        /// lowercase method name and an argument array, return its result cast to their own return
        /// type, and skip their local logic.
        /// </summary>
        private event MethodInvokeLisener MethodInvokeLisener;

        /// <summary>
        /// A null listener is ignored. Several listeners combine into one multicast delegate, so
        /// Invoke returns the result of the last one added.
        /// </summary>
        private void AddMethodInvokeLisener(MethodInvokeLisener listener)
        {
            if (listener != null)
            {
                this.MethodInvokeLisener += listener;
            }
        }

        #endregion

        #region 构造
        public PluginOper()
        {
            // Both fields start empty on each new instance, so every PluginOper reads the
            // application settings again when it is constructed.
            try
            {
                if (dlls == null || dlls.Length == 0)
                {
                    // PluginDllPaths is a ';'-separated list of directories that RegisterPlugin
                    // searches in order; an empty or missing setting stops construction.
                    string dllPaths = CoreUtilities.AppUtilities.GetAppSetting("PluginDllPaths");
                    if (string.IsNullOrWhiteSpace(dllPaths)) throw new Exception(StringResources.ResourceText25());
                    // "Plugins;Modules" gives two search directories. Split keeps empty pieces, so
                    // "Plugins;" also yields an empty entry.
                    dlls = dllPaths.Split(new char[] { ';' });
                }
                if (string.IsNullOrWhiteSpace(layoutsDir)) layoutsDir = CoreUtilities.AppUtilities.GetAppSetting("LayoutsDir");
                // With no LayoutsDir setting the folder is the base directory joined with Layouts
                // by plain concatenation; a base directory of C:\App\ gives C:\App\Layouts.
                if (string.IsNullOrWhiteSpace(layoutsDir)) layoutsDir = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "Layouts");
            }
            catch (Exception e)
            {
                // Every failure here, including the missing DLL path setting, reaches the caller
                // as a PluginException that wraps the original error.
                throw new PluginException(StringResources.ResourceText24(), e);
            }
        }

        /// <summary>
        /// 设置当前插件面板
        /// </summary>
        /// <param name="panel">插件面板</param>
        internal static void SetPluginPanel(PluginPanel panel)
        {
            // The panel must not be null, because Equals is called on it. Setting the same panel
            // again changes nothing.
            if (!panel.Equals(PluginPanel))
            {
                PluginPanel = panel;
                // On each switch, procRepeat is refilled with every running process that has the
                // current process's name, the current process included.
                procRepeat = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Reserves an ID and returns true only for the caller that inserted it. A null ID is
        /// reserved like any other value.
        /// </summary>
        bool Add(string pluginID)
        {
            // Unlocked fast path: an ID that is already reserved is refused without taking the
            // lock.
            if (pluginIDs.Contains(pluginID)) return false;

            lock (lockPlugin)
            {
                // Checked again under the lock, because another thread may have reserved the same
                // ID between the first check and acquiring the lock.
                if (pluginIDs.Contains(pluginID)) return false;
                pluginIDs.Add(pluginID);
            }

            return true;
        }

        /// <summary>
        /// Releases a reservation; releasing an ID that is not reserved has no effect.
        /// </summary>
        void Remove(string pluginID)
        {
            if (pluginIDs.Contains(pluginID)) pluginIDs.Remove(pluginID);
        }

        #region 打开插件/关闭插件相关方法

        /// <summary>
        /// 在当前插件面板中异步打开插件
        /// </summary>
        /// <param name="dllName">Dll名称</param>
        /// <param name="classFullName">类名</param>
        /// <param name="pluginTitle">插件标题</param>
        /// <param name="pluginID">插件唯一ID</param>
        /// <param name="innerParams">对应 SetParams(params object[] parms) 参数</param>
        /// <returns><see cref="PluginBase"/></returns>
        public PluginBase OpenPluginAsync(string dllName, string classFullName, string pluginTitle, string pluginID, params object[] innerParams)
        {
            // Convenience overload with no open or close callbacks; it is the same as the next
            // overload called with null for both.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPluginAsync", new object[] { dllName, classFullName, pluginTitle, pluginID, innerParams });
            }
            return OpenPluginAsync(new PluginOpenParam(dllName, classFullName, pluginTitle, pluginID, innerParams), null, null);
        }

        /// <summary>
        /// 在当前插件面板中异步打开插件
        /// </summary>
        /// <param name="dllName">Dll名称</param>
        /// <param name="classFullName">类名</param>
        /// <param name="pluginTitle">插件标题</param>
        /// <param name="pluginID">插件唯一ID</param>
        /// <param name="innerParams">对应 SetParams(params object[] parms) 参数</param>
        /// <returns><see cref="PluginBase"/></returns>
        public PluginBase OpenPluginAsync(string dllName, string classFullName, string pluginTitle, string pluginID, PluginOpened opened = null, PluginClosed closed = null, params object[] innerParams)
        {
            // The listener receives the same five arguments as the overload above, so the opened
            // and closed callbacks are not passed to it.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPluginAsync", new object[] { dllName, classFullName, pluginTitle, pluginID, innerParams });
            }
            return OpenPluginAsync(new PluginOpenParam(dllName, classFullName, pluginTitle, pluginID, innerParams), opened, closed);
        }

        /// <summary>
        /// 在当前插件面板中异步打开插件
        /// </summary>
        /// <param name="param">初始化打开参数</param>
        /// <returns><see cref="PluginBase"/></returns>
        public PluginBase OpenPluginAsync(PluginOpenParam param, PluginOpened opened = null, PluginClosed closed = null)
        {
            // Entry point for placeholder opening: the plugin gets a loading tab at once, and its
            // class is constructed later on the dispatcher.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPluginAsync", new object[] { param });
            }

            // Failures to register the DLL or to resolve the ID are thrown to the caller, because
            // throwException is true here.
            return OpenPluginAsyncCore(param, true, opened, closed);
        }

        /// <summary>
        /// 打开插件
        /// </summary>
        /// <param name="openParam">初始化打开参数</param>
        /// <param name="throwException">插件打开是否抛异常</param>
        /// <returns></returns>
        PluginBase OpenPluginAsyncCore(PluginOpenParam openParam, bool throwException = true, PluginOpened opened = null, PluginClosed closed = null)
        {
            // Reserves the ID, checks the panel and the ID, and registers the type. It then either
            // reuses a live plugin with the same ID and class, or throws when the ID belongs to a
            // plugin of another class. Only after those checks does it open a placeholder tab.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPlugin", new object[] { openParam, throwException });
            }

            // A duplicate open that arrives while the same ID is still reserved returns null
            // without any error.
            if (!Add(openParam.PluginID)) return null;

            try
            {
                // This check runs inside the try, so the catch releases the reservation taken just
                // above before the exception reaches the caller.
                if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);

                string dllName = openParam.DllName;
                string classFullName = openParam.ClassFullName;
                string pluginId = openParam.PluginID;
                object[] innerParams = openParam.InnerParams;
                bool isOpenNoActive = openParam.IsOpenNoActive;

                // An empty or whitespace ID throws here, and the catch releases the reservation; a
                // null ID was reserved by Add and is released the same way.
                if (string.IsNullOrWhiteSpace(pluginId)) throw new PluginException(string.Format(OpenPluginIdNullMessage, dllName, classFullName));

                UcfContext.OutTime("PluginOper.OpenPlugin.RegisterPlugin 开始");
                // The default throwException of true makes a missing DLL or class throw, and the
                // catch below then releases the reservation.
                var result = RegisterPlugin(dllName, classFullName);
                UcfContext.OutTime("PluginOper.OpenPlugin.RegisterPlugin 结束");

                // The resolved type is stored on the parameter object so that NewPluginInstance
                // can construct it later, inside the deferred delegate.
                openParam.SetTargetType(result.GetResultType());

                PluginBase plugin = GetPlugin(pluginId, classFullName);
                if (plugin != null)
                {
                    // A plugin that is already open is not created again: it receives the new
                    // inner parameters and is activated unless the caller asked for no activation.
                    plugin.SetParams(innerParams);
                    if (!isOpenNoActive)
                    {
                        plugin.Activate();
                    }

                    // Reuse finishes the open immediately, so the reservation is released before
                    // the existing plugin is returned.
                    Remove(openParam.PluginID);
                    return plugin;
                }
                // The ID is registered but GetPlugin refused it for this class, so a live plugin
                // of another class owns the ID and opening stops with the conflict message.
                if (plugins.ContainsKey(pluginId))
                {
                    var p = GetPlugin(pluginId, null);
                    if (p != null) throw new PluginException(string.Format(DifferentClassMessage, pluginId, dllName, classFullName, p.GetType().FullName));
                }

            }
            catch (Exception e)
            {
                // Every failure in the checks above releases the reservation, so a later open of
                // the same ID is not refused as a duplicate.
                Remove(openParam.PluginID);
                throw e;
            }

            UcfContext.OutTime("PluginOper.OpenPlugin.OpenPlugin1 开始");
            // The arguments map to isThrowException true and isShowPlugin equal to throwException,
            // so callers that pass the default show the plugin in its tab.
            var newPlugin = OpenPluginWithPlaceholder(openParam, true, throwException, opened, closed);
            UcfContext.OutTime("PluginOper.OpenPlugin.OpenPlugin1 结束");
            return newPlugin;
        }

        /// <summary>
        /// Creates a document-docked anchorable that shows a loading notice, then posts
        /// construction of the real plugin to the panel's dispatcher. When construction runs, the
        /// plugin either replaces the notice in the same grid or moves to an outer dock anchorable,
        /// depending on the requested direction.
        /// </summary>
        PluginBase OpenPluginWithPlaceholder(PluginOpenParam openParams, bool isThrowException = true, bool isShowPlugin = true, PluginOpened opened = null, PluginClosed closed = null)
        {
            // The placeholder's ContentId is the plugin ID, so layout lookups by ID find the tab
            // even before the plugin exists.
            LayoutAnchorable document = new LayoutAnchorable();
            document.ContentId = openParams.PluginID;
            document.Title = openParams.PluginTitle;
            // The close box stays hidden while the plugin loads; the plugin's own ShowTabCloseBox
            // value is copied onto the tab once construction succeeds.
            document.ShowTabCloseBox = false;
            Grid NoticeGrid = CreateGrid();
            document.Content = NoticeGrid;
            pluginPanel.ConsolidateDocumentPanes();
            // Document panes are consolidated first, and the placeholder is then added to whatever
            // pane GetMainDocumentPane returns after that.
            pluginPanel.GetMainDocumentPane().Children.Add(document);
            document.DockAsDocument();

            //窗体上弹出
            if (openParams.IsFloat) document.Float();

            //窗体上弹出不获取焦点
            if (!openParams.IsOpenNoActive) document.IsActive = true;

            PluginBase plugin = null;
            // Background priority queues construction behind higher-priority dispatcher work such
            // as rendering, so the loading tab can appear first; this method returns before the
            // delegate runs.
            pluginPanel.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action<PluginBase>((p) =>
            {
                try
                {
                    // The only caller passes true for isThrowException, so a failed construction
                    // throws into the catch below instead of returning null.
                    p = this.NewPluginInstance(openParams, isThrowException, opened, closed);
                }
                catch (Exception e)
                {
                    // No caller waits for the deferred construction, so its failure is logged
                    // here; the reservation is released and the loading tab goes.
                    UcfContext.LogException(e, null);
                    Remove(openParams.PluginID);
                    document.Close();
                    return;
                }

                // Tab settings that the plugin decides for itself are copied onto the placeholder
                // tab only after its constructor has run.
                document.PluginTitleExpansion = p.PluginTitleExpansion;
                document.ShowTabCloseBox = p.ShowTabCloseBox;

                if (isShowPlugin)
                {
                    DockDirection direction = openParams.Direction;
                    // A default or Document direction keeps the plugin inside the placeholder
                    // grid, so the tab's Content stays that grid; this is why AddContentPlugin and
                    // AddSelectedPlugin look inside grids.
                    if (direction == default(DockDirection) || direction == DockDirection.Document)
                    {
                        // Clearing the grid removes the loading notice, which leaves the plugin as
                        // the grid's first child, where the lookup helpers expect it.
                        NoticeGrid.Children.Clear();
                        NoticeGrid.Children.Add(p);
                        p.IsFlicker = openParams.IsFlicker;
                        document.SetPropertyByPlugin(p);

                        //防止插件单独拖出，当前面还有已关闭的插件时，保证插件是最后一个面板
                        if (p.IsMainPlugin)
                        {
                            // A main plugin's tab is moved to the front of the main pane; a tab at
                            // index 3 moves to index 0, and the tabs that were at 0 to 2 shift one
                            // place right.
                            int currentDocumentIndex = pluginPanel.GetMainDocumentPane().Children.IndexOf(document);
                            if (currentDocumentIndex != 0) pluginPanel.GetMainDocumentPane().Children.Move(pluginPanel.GetMainDocumentPane().Children.IndexOf(document), 0);
                        }

                        // The plugin is linked to its tab before the activation below, so the
                        // activation reaches a tab that already knows its plugin.
                        p.LayoutContent = document;
                        // The placeholder was activated before the plugin was linked to it, so the
                        // plugin gets its activation now.
                        if (document.IsActive)
                        {
                            document.RaiseActivation();
                            pluginPanel.RaiseActivedPluginChanged();
                        }
                        // The host slots follow the panes' tabs, which no longer hold a loading plugin.
                        foreach (var pane in pluginPanel.Layout.Descendents().OfType<LayoutDocumentPane>()) pane.GetPaneControl()?.UpdateTabPanelRectangleContent();
                    }
                    else
                    {
                        // For outer dock directions a separate anchorable holds the plugin, and
                        // the placeholder document is closed once it is in place. A direction that
                        // is not one of the four Out values adds the anchorable to no layout.
                        LayoutAnchorable layAnchor = new LayoutAnchorable();
                        // The anchorable takes the same ContentId as the placeholder, so both
                        // carry the plugin ID until the placeholder is closed below.
                        layAnchor.ContentId = p.PluginID;
                        layAnchor.Title = p.PluginTitle;
                        p.IsFlicker = openParams.IsFlicker;
                        layAnchor.Content = p;
                        p.LayoutContent = layAnchor;
                        // Each Out direction maps to the matching show strategy in this chain.
                        if (direction == DockDirection.OutLeft)
                        {
                            layAnchor.AddToLayout(pluginPanel, AnchorableShowStrategy.Left);
                        }
                        else if (direction == DockDirection.OutTop)
                        {
                            layAnchor.AddToLayout(pluginPanel, AnchorableShowStrategy.Top);
                        }
                        else if (direction == DockDirection.OutRight)
                        {
                            layAnchor.AddToLayout(pluginPanel, AnchorableShowStrategy.Right);
                        }
                        else if (direction == DockDirection.OutBottom)
                        {
                            layAnchor.AddToLayout(pluginPanel, AnchorableShowStrategy.Bottom);
                        }

                        //窗体上弹出
                        if (openParams.IsFloat) layAnchor.Float();

                        //窗体上弹出不获取焦点
                        if (!openParams.IsOpenNoActive) layAnchor.IsActive = true;
                        // The tab selected in the placeholder's place is not activated, so the
                        // plugin keeps the activation.
                        pluginPanel.WithoutActivation(document.Close);
                    }
                }

                // The ID reservation taken in OpenPluginAsyncCore is released only after the
                // deferred construction runs; a failed construction releases it in its catch.
                Remove(openParams.PluginID);
            }), plugin);
            return plugin;
        }

        /// <summary>
        /// Builds the loading placeholder: a grid with a centred notice. Once the plugin is
        /// constructed, the grid's children are cleared and the grid holds the plugin instead.
        /// </summary>
        Grid CreateGrid()
        {
            Grid NoticeGrid = new Grid();
            NoticeGrid.Background = Brushes.Transparent;
            // The grid starts transparent and takes the application's PluginBackColor resource
            // only when that resource exists.
            var Back = Application.Current.TryFindResource("PluginBackColor");
            if (!(Back == null))
                NoticeGrid.SetValue(Grid.BackgroundProperty, Back);
            TextBlock NoticeTip = new TextBlock();
            // Centred 12-point loading notice; it is the grid's only child until the plugin
            // replaces it.
            NoticeTip.Text = "插件正在加载...";

            NoticeTip.HorizontalAlignment = HorizontalAlignment.Center;
            NoticeTip.VerticalAlignment = VerticalAlignment.Center;
            NoticeTip.Background = Brushes.Transparent;
            NoticeTip.FontSize = 12;
            NoticeGrid.Children.Add(NoticeTip);

            return NoticeGrid;
        }

        /// <summary>
        /// 创建新的插件实例
        /// </summary>
        /// <param name="param"></param>
        /// <param name="isThrowException"></param>
        /// <param name="opened"></param>
        /// <param name="closed"></param>
        /// <returns></returns>
        PluginBase NewPluginInstance(PluginOpenParam param, bool isThrowException = true,
            PluginOpened opened = null, PluginClosed closed = null)
        {
            // Constructs the type stored by SetTargetType, copies the open parameters onto the
            // instance, registers it in the weak-reference registry, and wires the opened and
            // closed callbacks.
            PluginBase plugin = null;
            try
            {
                // Activator needs a parameterless constructor on the plugin class; a missing
                // constructor or a constructor failure lands in the catch below.
                object instance = Activator.CreateInstance(param.GetTargetType());
                plugin = instance as PluginBase;
                // Inner parameters are applied only when some were given, so an empty or null
                // array leaves the plugin's own defaults unchanged.
                if (param.InnerParams != null && param.InnerParams.Length > 0)
                {
                    plugin.SetParams(param.InnerParams);
                }

                plugin.PluginID = param.PluginID;
                // An empty title keeps whatever title the plugin gave itself; any other title
                // overrides it.
                if (!string.IsNullOrEmpty(param.PluginTitle)) plugin.PluginTitle = param.PluginTitle;
                plugin.DllName = param.DllName;
                plugin.ClassFullName = param.ClassFullName;
                plugin.IsOpenNoActive = param.IsOpenNoActive;
                // The registry holds only a weak reference, so it does not keep the plugin object
                // alive by itself.
                WeakEntry entry = new WeakEntry();
                entry.SetEntryName(param.ClassFullName);
                entry.SetEntryTarget(new WeakReference(plugin));
                entry.SetEntryTitle(param.PluginID);
                // TryAdd does not replace an existing key, so an entry already registered under
                // this ID stays as it is.
                this.plugins.TryAdd(param.PluginID, entry);

                // The caller's opened callback is wrapped so that it receives the plugin instead
                // of the event arguments, and a null callback is simply skipped.
                plugin.PluginOpened += (sd, e) =>
                {
                    if (opened != null)
                    {
                        opened(plugin);
                    }
                };

                // On close, the plugin is taken out of the registry, its event subscriptions are
                // removed and its DataContext is cleared, and only then does the caller's closed
                // callback run.
                plugin.PluginClosed += (sd, e) =>
                {
                    PluginBase p = sd as PluginBase;
                    string pluginid = p.PluginID;
                    WeakEntry removedEntry = null;
                    if (this.plugins.ContainsKey(pluginid))
                    {
                        // The weak reference's target is cleared as well as the entry removed, so
                        // anyone still holding the entry sees it as dead.
                        this.plugins.TryRemove(pluginid, out removedEntry);
                        removedEntry.GetEntryTarget().Target = null;
                    }

                    UcfContext.EventUnsubscribe(p);

                    // Unlike OnPluginClosed, this handler does not unsubscribe a view model from
                    // the event aggregator; it only drops the DataContext.
                    if (p.DataContext != null)
                    {
                        p.DataContext = null;
                    }
                    if (closed != null)
                    {
                        closed(plugin);
                    }
                };
            }
            catch (Exception e)
            {
                // The message names the class that failed. With isThrowException false the failure
                // is swallowed and the caller receives null.
                string exMsg = string.Format(StringResources.ResourceText23() + "：{0}", param.ClassFullName);
                PluginException pe = new PluginException(exMsg, e);
                if (isThrowException) throw pe;
                return null;
            }

            return plugin;
        }

        /// <summary>
        /// 在指定面板中打开插件（如果找不到相应的面板则不打开插件）
        /// </summary>
        /// <param name="panelID">插件面板ID</param>
        /// <param name="dllName">Dll名称</param>
        /// <param name="classFullName">类全名</param>
        /// <param name="pluginID">插件ID</param>
        /// <param name="innerParams">对应 SetParams(params object[] parms) 参数</param>
        /// <returns></returns>
        public PluginBase OpenPluginbyPanelID(string panelID, string dllName, string classFullName, string pluginID, params object[] innerParams)
        {
            // The listener gets the DLL, class, ID and parameters but not panelID. The open
            // parameters are built without a title.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPluginbyPanelID", new object[] { dllName, classFullName, pluginID, innerParams });
            }
            // OpenLayoutsMode.flag is cleared to mark a direct open, as opposed to the layout
            // restores that set it to true.
            OpenLayoutsMode.flag = false;
            return OpenPluginbyPanelID(panelID, new PluginOpenParam(dllName, classFullName, pluginID, innerParams));
        }

        /// <summary>
        /// 在指定面板中打开插件（如果找不到相应的面板则不打开插件)
        /// </summary>
        /// <param name="panelID">插件面板ID</param>
        /// <param name="param">初始化打开参数</param>
        /// <returns></returns>
        public PluginBase OpenPluginbyPanelID(string panelID, PluginOpenParam param)
        {
            // Opens into the panel registered under panelID in PluginPanels rather than into the
            // current panel.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPluginbyPanelID", new object[] { param });
            }
            OpenLayoutsMode.flag = false;
            return OpenPluginbyPanelSelect(panelID, param, true);
        }


        /// <summary>
        /// 打开指定面板插件
        /// </summary>
        /// <param name="panelID">面板ID</param>
        /// <param name="openParam">初始化打开参数</param>
        /// <param name="throwException">插件打开是否抛异常</param>
        /// <returns></returns>
        PluginBase OpenPluginbyPanelSelect(string panelID, PluginOpenParam openParam, bool throwException = true)
        {
            // Same checks as OpenPluginCore, but it does not apply the open limit and does not
            // pass new inner parameters to a reused plugin. It then opens through the private
            // OpenPluginbyPanelID.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPluginbyPanelSelect", new object[] { openParam, throwException });
            }

            // The current panel must be set even though the plugin goes into the named panel,
            // because GetPlugin also needs it.
            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);

            string dllName = openParam.DllName;
            string classFullName = openParam.ClassFullName;
            string pluginId = openParam.PluginID;
            bool isOpenNoActive = openParam.IsOpenNoActive;
            if (string.IsNullOrWhiteSpace(pluginId)) throw new PluginException(string.Format(OpenPluginIdNullMessage, dllName, classFullName));

            // With throwException false, a registration failure returns a failed result, so the
            // stored target type is left unresolved instead of an exception being thrown.
            var result = RegisterPlugin(dllName, classFullName, throwException);

            openParam.SetTargetType(result.GetResultType());

            // The registry is shared across panels, so a live plugin with this ID and class is
            // reused whichever panel shows it.
            PluginBase plugin = GetPlugin(pluginId, classFullName);
            if (plugin != null)
            {
                if (!isOpenNoActive)
                {
                    plugin.Activate();
                }

                return plugin;
            }

            if (plugins.ContainsKey(pluginId))
            {
                var p = GetPlugin(pluginId, null);
                if (p != null) throw new PluginException(string.Format(DifferentClassMessage, pluginId, dllName, classFullName, p.GetType().FullName));

            }

            // throwException is passed as both flags, so during a restore (false) the plugin is
            // neither thrown about nor shown, and the layout being deserialized places it instead.
            return OpenPluginbyPanelID(panelID, openParam, throwException, throwException);
        }

        /// <summary>
        /// Gets the plugin from UcfContext under the class name that RegisterPlugin used, registers
        /// it, and either opens it in the named panel or only fills its saved layout entry.
        /// </summary>
        PluginBase OpenPluginbyPanelID(string panelID, PluginOpenParam param, bool isThrowException = true, bool isShowPlugin = true)
        {
            PluginBase plugin = null;
            string dllName = param.DllName;
            string classFullName = param.ClassFullName;
            string pluginId = param.PluginID;
            object[] innerParams = param.InnerParams;
            bool isOpenNoActive = param.IsOpenNoActive;
            try
            {
                // RegisterPlugin registered the type with a Multi lifetime under its class name,
                // so each call here is expected to yield a separate instance.
                plugin = UcfContext.GetObj<PluginBase>(classFullName);
                if (innerParams != null && innerParams.Length > 0)
                {
                    plugin.SetParams(innerParams);
                }

                plugin.PluginID = pluginId;
                plugin.DllName = dllName;
                plugin.ClassFullName = classFullName;
                plugin.IsOpenNoActive = isOpenNoActive;
                WeakEntry entry = new WeakEntry();
                entry.SetEntryName(classFullName);
                entry.SetEntryTarget(new WeakReference(plugin));
                entry.SetEntryTitle(pluginId);
                this.plugins.TryAdd(pluginId, entry);

                // The close handler removes the registry entry and the event subscriptions. It
                // unsubscribes the view model from the aggregator only when the view model asks
                // for that through UnsubscribeWhenViewClosed.
                plugin.PluginClosed += (sd, e) =>
                {
                    PluginBase p = sd as PluginBase;
                    string pluginid = p.PluginID;
                    WeakEntry removedEntry = null;
                    if (this.plugins.ContainsKey(pluginid))
                    {
                        this.plugins.TryRemove(pluginid, out removedEntry);
                        removedEntry.GetEntryTarget().Target = null;
                    }

                    UcfContext.EventUnsubscribe(p);

                    if (p.DataContext != null)
                    {
                        ViewModelBase vmb = p.DataContext as ViewModelBase;
                        if (vmb != null)
                        {
                            if (vmb.UnsubscribeWhenViewClosed)
                            {
                                UcfContext.EventAggregator.Unsubscribe(p.DataContext);
                            }
                        }
                    }
                };
                if (isShowPlugin)
                {
                    // An unknown panelID makes this indexer throw, and the catch turns that into a
                    // PluginException or a null result.
                    plugin.OpenInPanel(PluginPanels[panelID], param);
                }
                else
                {
                    // Used on the restore path: the restore callbacks record each saved model in
                    // oriLayoutInfo before opening, so the indexer finds the entry for this ID.
                    var content = this.oriLayoutInfo[plugin.PluginID];
                    if (content != null)
                    {
                        // The plugin's title fills the saved entry only when the layout stored no
                        // title of its own.
                        if (content.Title == null && plugin.PluginTitle != null)
                            content.Title = plugin.PluginTitle;
                    }
                }
                return plugin;
            }
            catch (Exception e)
            {
                string exMsg = string.Format(StringResources.ResourceText23() + "：{0}", classFullName);
                PluginException pe = new PluginException(exMsg, e);
                if (isThrowException) throw pe;
                return null;
            }
        }

        /// <summary>
        /// 保存布局
        /// </summary>
        /// <param name="panelID">工作面板ID</param>
        /// <returns>未保存插件ID集合</returns>
        public IEnumerable<string> SaveLayoutsbyPanelID(string panelID)
        {
            // Writes the named panel's layout to panelID.layout in the layouts directory, creating
            // the directory if needed, and then tells plugins that the layout was saved.
            if (MethodInvokeLisener != null)
            {
                return (IEnumerable<string>)MethodInvokeLisener.Invoke("saveLayoutsbyPanelID", new object[] { panelID });
            }
            try
            {
                // An unknown panelID throws here, and the catch reports it as a save failure.
                var p = PluginPanels[panelID];
                if (!Directory.Exists(layoutsDir)) Directory.CreateDirectory(layoutsDir);

                string fileName = panelID + ".layout";
                // For panel Main with a layouts directory of C:\App\Layouts, the file is
                // C:\App\Layouts\Main.layout.
                string saveUrl = layoutsDir + "\\" + fileName;
                XmlLayoutSerializer layoutSerializer = new XmlLayoutSerializer(p);
                layoutSerializer.Serialize(saveUrl);

                //如果布局保存成功并且插件对象不为空时
                var plugins = GetOpenedPlugins();
                // GetOpenedPlugins walks the current panel, not p, so the saved notification goes
                // to the plugins of the current panel; it returns null when the registry is empty.
                if (plugins != null && plugins.Count > 0)
                {
                    foreach (var plugin in plugins)
                    {
                        plugin.RaisePluginLayoutSaved();
                    }
                }

                // The returned collection of unsaved IDs is empty on every successful path.
                return new List<string>();
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText30(), e);
            }
        }

        /// <summary>
        /// 保存布局
        /// </summary>
        /// <param name="panelID">工作面板ID</param>
        /// <param name="pluginIDs">需要保存的插件ID集合</param>
        /// <returns>未保存插件ID集合</returns>
        public IEnumerable<string> SaveLayoutsbyPanelID(string panelID, params string[] pluginIDs)
        {
            // The listener is called with panelID only, so the list of IDs to keep is not passed
            // to it.
            if (MethodInvokeLisener != null)
            {
                return (IEnumerable<string>)MethodInvokeLisener.Invoke("saveLayoutsbyPanelID", new object[] { panelID });
            }
            try
            {
                PluginPanel p = PluginPanels[panelID];
                if (!Directory.Exists(layoutsDir)) Directory.CreateDirectory(layoutsDir);

                string fileName = panelID + ".layout";
                string fullName = layoutsDir + "\\" + fileName;
                XmlLayoutSerializer layoutSerializer = new XmlLayoutSerializer(p);
                layoutSerializer.Serialize(fullName);

                // Trimming runs on a thread-pool task that is not awaited, so this method returns
                // and notifies plugins while the file may still be being rewritten.
                Task t = new Task(() =>
                {
                    DeleteLayoutAnchorable(fullName, pluginIDs);
                });
                t.Start();

                //如果布局保存成功并且插件对象不为空时
                var plugins = GetOpenedPlugins();
                if (plugins != null && plugins.Count > 0)
                {
                    foreach (var plugin in plugins)
                    {
                        plugin.RaisePluginLayoutSaved();
                    }
                }
                return new List<string>();
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText30(), e);
            }
        }

        /// <summary>
        /// 根据布局文件还原工作面板上的插件
        /// </summary>
        /// <param name="panelID">插件面板ID</param>
        /// <param name="setInnerParams">插件InnerParams参数恢复方法</param>
        public void OpenLayoutsbyPanelID(string panelID, Func<string, object[]> setInnerParams = null)
        {
            // Rebuilds the named panel from panelID.layout. The serializer callback supplies a
            // plugin for each saved content, the layout-changing handler closes the panel's
            // plugins that the file no longer holds, and every restored plugin is initialised
            // afterwards.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("openLayoutsbyPanelID", new object[] { panelID, setInnerParams });
                return;
            }
            try
            {
                PluginPanel aimPluginPanel = PluginPanels[panelID];
                // The flag is set before the file check, so a missing file returns with
                // OpenLayoutsMode.flag still true.
                OpenLayoutsMode.flag = true;
                string fileName = panelID + ".layout";
                string saveUrl = layoutsDir + "\\" + fileName;
                // A panel without a saved layout file is left untouched and no error is raised.
                if (!File.Exists(saveUrl)) return;

                // Restoring mode is set around deserialization and reset even if it throws.
                aimPluginPanel.SetLayoutRestoring(true);
                var plugins = new List<PluginBase>();
                XmlLayoutSerializer layoutSerializer = new XmlLayoutSerializer(aimPluginPanel);
                // Runs once for each content model read from the file; the returned plugin becomes
                // that content's content, and null is returned for models it cannot resolve.
                layoutSerializer.LayoutSerializationCallback += (o, e) =>
                {
                    if (e.Model != null)
                    {
                        LayoutContent model = e.Model;
                        PluginBase plugin = null;

                        string dllName = model.GetPluginInfo().DllName;
                        string classFullName = model.GetPluginInfo().ClassFullName;
                        string pluginID = model.ContentId;

                        // Only the first model seen for an ID is kept here, while OpenLayouts
                        // replaces the entry with the latest one.
                        if (!oriLayoutInfo.ContainsKey(pluginID))
                            oriLayoutInfo.Add(pluginID, model);

                        // A model that lacks a DLL name, a class name or an ID gets null from the
                        // callback.
                        if (string.IsNullOrWhiteSpace(dllName) || string.IsNullOrWhiteSpace(classFullName) || string.IsNullOrWhiteSpace(pluginID))
                        {
                            plugin = new PluginBase();
                        }
                        else
                        {
                            object[] innerParams = null;
                            if (setInnerParams != null)
                            {
                                // The caller's function supplies the inner parameters for each
                                // saved ID; without it, plugins restore with no parameters.
                                innerParams = setInnerParams(pluginID);
                            }

                            plugin = GetPlugin(pluginID, classFullName);
                            if (plugin == null)
                            {
                                // Passing false means registration and construction failures give
                                // null instead of throwing, and the new plugin is not shown,
                                // leaving placement to the layout.
                                plugin = this.OpenPluginbyPanelSelect(panelID, new PluginOpenParam(dllName, classFullName, pluginID, innerParams), false);
                            }

                            if (plugin != null)
                            {
                                // Restored plugins are collected so that the layout-changing
                                // handler can keep them and the loop after deserialization can
                                // initialise them.
                                plugins.Add(plugin);
                                plugin.RaisePluginOpening();

                                return plugin;
                            }

                        }
                    }

                    // Models that were skipped or could not be opened come back as null.
                    return null;
                };
                // Runs before the deserialized layout replaces the panel's layout, so the old
                // layout can still be searched for plugins to close.
                layoutSerializer.DockingManagerLayoutChanging += (oldLayout, newLayout) =>
                {
                    //关闭已不存在的插件
                    // The plugins of the panel being restored, hidden ones included.
                    var openedPlugins = new List<PluginBase>();
                    // Every content in the panel's current layout is collected, hidden ones
                    // included, with placeholder grids unwrapped by AddContentPlugin.
                    foreach (var content in aimPluginPanel.Layout.Descendents().OfType<LayoutContent>()) AddContentPlugin(openedPlugins, content.Content);
                    if (openedPlugins != null)
                    {
                        foreach (var plugin in openedPlugins)
                        {
                            // A plugin survives only if a restored plugin has both the same ID and
                            // the same class; any other plugin is closed.
                            PluginBase p = plugins.FirstOrDefault(t => t.PluginID.Equals(plugin.PluginID) && t.ClassFullName.Equals(plugin.ClassFullName));
                            if (p == null)
                            {
                                plugin.Close();
                            }
                        }
                    }
                    // The old layout is garbage-collected and detached before the serializer sets
                    // the new one.
                    aimPluginPanel.Layout.CollectGarbage();
                    aimPluginPanel.Layout = null;
                };
                try
                {
                    // The try/finally resets restoring mode even when deserialization throws.
                    layoutSerializer.Deserialize(saveUrl);
                }
                finally
                {
                    aimPluginPanel.SetLayoutRestoring(false);
                }

                if (plugins != null && plugins.Count > 0)
                {
                    foreach (var plugin in plugins)
                    {
                        // Initialisation is deferred until the whole layout has been deserialized,
                        // so each plugin already sits in its final place when InvokeInit runs.
                        plugin.InvokeInit();
                        if (plugin.LayoutContent is LayoutAnchorable)
                        {
                            var anchorable = plugin.LayoutContent as LayoutAnchorable;
                            // Restored anchorables are set auto-hidden first, and those whose
                            // plugin is visible are then shown again through SetLayoutVisible.
                            anchorable.SetAutoHidden(true);
                            if (plugin.IsVisible) plugin.SetLayoutVisible(true);
                        }
                        plugin.RaisePluginLayoutOpened();
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including an unknown panel ID, surfaces as the open-layouts error
                // with the original error as its inner exception.
                throw new PluginException(StringResources.OpenLayoutsFailedText(), e);
            }
        }

        /// <summary>
        /// 打开插件
        /// </summary>
        /// <param name="dllName">Dll名称</param>
        /// <param name="classFullName">类全名</param>
        /// <param name="pluginID">插件ID</param>
        /// <param name="innerParams">对应 SetParams(params object[] parms) 参数</param>
        /// <returns><see cref="PluginBase"/></returns>
        public PluginBase OpenPlugin(string dllName, string classFullName, string pluginID, params object[] innerParams)
        {
            // Opens directly into the current panel, with no placeholder; the open parameters are
            // built without a title.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPlugin", new object[] { dllName, classFullName, pluginID, innerParams });
            }
            // OpenLayoutsMode.flag is cleared to mark a direct open, as the other direct opens do.
            OpenLayoutsMode.flag = false;
            return OpenPlugin(new PluginOpenParam(dllName, classFullName, pluginID, innerParams));
        }

        /// <summary>
        /// 打开插件
        /// </summary>
        /// <param name="param">初始化打开参数</param>
        /// <returns><see cref="PluginBase"/></returns>
        public PluginBase OpenPlugin(PluginOpenParam param)
        {
            // The timing log is written before the listener check, so it is recorded even when the
            // call is forwarded.
            UcfContext.OutTime("openPlugin");
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPlugin", new object[] { param });
            }
            OpenLayoutsMode.flag = false;
            return OpenPluginCore(param, true);
        }

        /// <summary>
        /// 打开插件
        /// </summary>
        /// <param name="openParam">初始化打开参数</param>
        /// <param name="throwException">插件打开是否抛异常</param>
        /// <returns></returns>
        PluginBase OpenPluginCore(PluginOpenParam openParam, bool throwException)
        {
            // Checks the panel and the ID, registers the type, reuses or rejects an existing
            // holder of the ID, enforces the open limit, and only then creates the instance.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("openPlugin", new object[] { openParam, throwException });
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);

            string dllName = openParam.DllName;
            string classFullName = openParam.ClassFullName;
            string pluginId = openParam.PluginID;
            object[] innerParams = openParam.InnerParams;
            bool isOpenNoActive = openParam.IsOpenNoActive;
            if (string.IsNullOrWhiteSpace(pluginId)) throw new PluginException(string.Format(OpenPluginIdNullMessage, dllName, classFullName));

            // With throwException false (the restore path) a registration failure does not throw,
            // so the stored target type stays unresolved and creation fails inside
            // CreatePluginInstance.
            var result = RegisterPlugin(dllName, classFullName, throwException);
            openParam.SetTargetType(result.GetResultType());

            PluginBase plugin = GetPlugin(pluginId, classFullName);
            if (plugin != null)
            {
                // A reused plugin receives the new inner parameters and is activated unless the
                // caller asked for no activation.
                plugin.SetParams(innerParams);
                if (!isOpenNoActive)
                {
                    plugin.Activate();
                }

                return plugin;
            }

            // The ID is registered but GetPlugin refused it for this class, so another class owns
            // the ID and the open is rejected.
            if (plugins.ContainsKey(pluginId))
            {
                var p = GetPlugin(pluginId, null);
                if (p != null) throw new PluginException(string.Format(DifferentClassMessage, pluginId, dllName, classFullName, p.GetType().FullName));
            }

            //达到最大打开数量且不允许继续打开时
            if (MaxPluginCount > 0 && OpenedPlugins.Count >= MaxPluginCount && !pluginPanel.CanOpenAttachMax)
            {
                // Reached when the limit is positive, the tracked count has reached it and the
                // panel does not allow more: with MaxPluginCount 5 and five tracked plugins, the
                // panel is notified and null is returned. OpenedPlugins is filled only by
                // CloseOldestPlugin in this class.
                pluginPanel.OnPluginsAttachMaxLimit();
                return null;
            }

            // As in OpenPluginbyPanelSelect, a restore (throwException false) leaves the plugin to
            // the layout being deserialized instead of opening it in the panel.
            var newPlugin = CreatePluginInstance(openParam, throwException, throwException);
            UcfContext.OutTime("PluginOper.OpenPlugin.OpenPlugin1 结束");
            return newPlugin;
        }

        /// <summary>
        /// 超过最大数量时关闭最早打开的插件
        /// </summary>
        /// <param name="plugin">当前插件</param>
        public void CloseOldestPlugin(PluginBase plugin)
        {
            // A limit of 0 means no limit, so nothing is tracked and nothing is closed.
            if (MaxPluginCount == 0) return;
            // When the panel may go over the limit, the oldest plugin is closed to make room;
            // otherwise the plugin is only tracked, and OpenPluginCore refuses further opens.
            if (pluginPanel.CanOpenAttachMax) TrackAndCloseOldest(plugin);
            else TrackOpenedPlugin(plugin);
        }

        /// <summary>
        /// Keeps OpenedPlugins in least-recently-opened order, oldest first, and closes the oldest
        /// plugin when the list grows past the limit.
        /// </summary>
        void TrackAndCloseOldest(PluginBase plugin)
        {
            if (!OpenedPlugins.Contains(plugin))
            {
                OpenedPlugins.Add(plugin);
            }
            else
            {
                // Removing and adding again moves a plugin that is already tracked to the end,
                // marking it as the most recent.
                OpenedPlugins.Remove(plugin);
                OpenedPlugins.Add(plugin);
            }

            // With MaxPluginCount 3 and [A, B, C], adding D gives four entries, so A is closed by
            // its ID. This method does not remove A from the list; UpdateOpenedPluginsList is the
            // member that removes entries.
            if (OpenedPlugins.Count > 0 && OpenedPlugins.Count > MaxPluginCount)
            {
                try
                {
                    // Exceptions from closing are swallowed, so a plugin that refuses to close
                    // does not break the open that triggered this call.
                    ClosePlugin(OpenedPlugins[0].PluginID);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Tracks a plugin only while the list is below the limit; with MaxPluginCount 3 and [A, B,
        /// C], opening A again leaves the order as it is.
        /// </summary>
        void TrackOpenedPlugin(PluginBase plugin)
        {
            if (OpenedPlugins.Count < MaxPluginCount)
            {
                if (!OpenedPlugins.Contains(plugin))
                {
                    OpenedPlugins.Add(plugin);
                }
                else
                {
                    OpenedPlugins.Remove(plugin);
                    OpenedPlugins.Add(plugin);
                }
            }
        }

        /// <summary>
        /// 从打开插件列表中移除插件
        /// </summary>
        /// <param name="plugin">插件对象</param>
        public void UpdateOpenedPluginsList(PluginBase plugin)
        {
            // A plugin that is not tracked is ignored.
            if (OpenedPlugins.Contains(plugin))
            {
                OpenedPlugins.Remove(plugin);
            }
        }

        /// <summary>
        /// 注册插件类型
        /// </summary>
        /// <param name="dllName">Dll名称</param>
        /// <param name="classFullName">类全名</param>
        /// <param name="throwException">失败时是否抛异常</param>
        PluginResult RegisterPlugin(string dllName, string classFullName, bool throwException = true)
        {
            // Finds the DLL, loads it, finds the named class that derives from
            // TORREBEX.WPF.Core.PluginBase, and registers that class with UcfContext under its
            // class name. Depending on throwException, a failure either throws or returns a failed
            // result.
            string dllPath = dllName;
            Type pluginType = null;
            try
            {
                string fullPath = "";
                string extension = Path.GetExtension(dllName);
                // The extension check ignores case: "Orders" becomes Orders.dll, "Orders.DLL" is
                // kept as it is, and "Shop.Orders" becomes Shop.Orders.dll because ".Orders" is
                // not .dll.
                if (string.IsNullOrWhiteSpace(extension) || extension.ToLower() != ".dll")
                {
                    dllPath = dllName + ".dll";
                }

                // Only a bare file name is searched in the configured directories; a name
                // containing a slash or backslash is used as the path it gives.
                if (!dllPath.Contains("\\") && !dllPath.Contains("/"))
                {
                    foreach (string dir in dlls)
                    {
                        string candidate = dir + "\\" + dllPath;
                        // With the directory Plugins, this first tries Plugins\Orders.dll relative
                        // to the working directory and then relative to the base directory; the
                        // first directory that has the file wins.
                        if (TryResolvePath(candidate, out fullPath))
                        {
                            dllPath = candidate;
                            break;
                        }
                        // A further check prefixes the base directory to the candidate by plain
                        // concatenation, for example C:\App\Plugins\Orders.dll.
                        candidate = AppDomain.CurrentDomain.BaseDirectory + candidate;
                        if (File.Exists(candidate))
                        {
                            dllPath = candidate;
                            break;
                        }
                    }
                }

                // If no configured directory had the file, the path still goes through the
                // working-directory and base-directory checks before the load fails with the path
                // in the message.
                if (!TryResolvePath(dllPath, out fullPath)) throw new PluginException(StringResources.ResourceText27() + "[" + dllPath + "]");

                Assembly assembly = Assembly.LoadFrom(fullPath);
                // GetTypes failures, such as types whose dependencies cannot load, are caught
                // below like any other registration failure.
                Type[] types = assembly.GetTypes();
                string baseTypeName = null;
                // The first type whose full name matches and whose base-type chain reaches a type
                // named PluginBase is chosen.
                foreach (Type type in types)
                {
                    if (type.FullName != classFullName) continue;
                    string name = FindPluginBaseTypeName(type);
                    if (name == null) continue;
                    baseTypeName = name;
                    pluginType = type;
                    break;
                }

                // The name check alone also accepts an unrelated class named PluginBase, so the
                // full name is compared too; a class outside that base, or a class that was not
                // found, throws the not-a-plugin message.
                if (baseTypeName == "TORREBEX.WPF.Core.PluginBase")
                {
                    // The Multi lifetime and the class-name key are what the private
                    // OpenPluginbyPanelID relies on when it calls UcfContext.GetObj.
                    UcfContext.RegistObj(typeof(PluginBase), pluginType, EnumLifeTime.Multi, classFullName);
                }
                else
                {
                    throw new PluginException(dllPath + StringResources.ResourceText29() + "[" + classFullName + "]");
                }

                PluginResult result = new PluginResult() { IsSuccess = true };
                result.SetResultType(pluginType);
                return result;
            }
            catch (Exception e)
            {
                string exMsg = string.Format(StringResources.ResourceText28() + " [{0}] [{1}]", dllPath, classFullName);
                PluginException pe = new PluginException(exMsg, e);
                if (throwException) throw pe;
                // A failed result carries the wrapped message, the DLL name and the class name,
                // but no result type.
                return new PluginResult() { IsSuccess = false, Message = pe.Message, DllName = dllName, ClassFullName = classFullName };
            }
        }

        /// <summary>
        /// Accepts the path as given when it exists relative to the working directory, and
        /// otherwise tries it under the base directory; on failure the input comes back unchanged.
        /// </summary>
        bool TryResolvePath(string path, out string fullPath)
        {
            if (File.Exists(path))
            {
                fullPath = path;
                return true;
            }
            // Path.Combine returns a rooted path as it is, so an absolute path that did not exist
            // gets no second chance here.
            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path)))
            {
                fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                return true;
            }
            fullPath = path;
            return false;
        }

        /// <summary>
        /// Walks up the base types by simple name. For MyView : ListView : PluginBase it checks
        /// MyView, then ListView, then PluginBase, and returns that type's full name; it returns
        /// null once object has been passed.
        /// </summary>
        string FindPluginBaseTypeName(Type type)
        {
            if (type == null) return null;
            if (type.Name == "PluginBase") return type.FullName;
            if (type.BaseType == null) return null;
            return FindPluginBaseTypeName(type.BaseType);
        }

        /// <summary>
        /// 创建插件实例并放入当前面板
        /// </summary>
        /// <param name="param">初始化打开参数</param>
        /// <param name="isThrowException">是否抛异常</param>
        /// <param name="isShowPlugin">是否显示插件</param>
        PluginBase CreatePluginInstance(PluginOpenParam param, bool isThrowException = true, bool isShowPlugin = true)
        {
            // Direct-open counterpart of NewPluginInstance: it constructs the stored type, applies
            // the open and init parameters, registers the plugin with OnPluginClosed, and then
            // shows it in the current panel or only fills its saved layout entry.
            PluginBase plugin = null;
            string dllName = param.DllName;
            string classFullName = param.ClassFullName;
            string pluginId = param.PluginID;
            object[] innerParams = param.InnerParams;
            bool isOpenNoActive = param.IsOpenNoActive;
            PluginInitParams initParams = param.PluginInitParams;
            try
            {
                UcfContext.OutTime("PluginOper.CreatePluginInstance.CreateInstance 开始");
                object instance = Activator.CreateInstance(param.GetTargetType());
                UcfContext.OutTime("PluginOper.CreatePluginInstance.CreateInstance 结束");
                // Only an instance of a PluginBase type is kept; RegisterPlugin has already
                // refused classes outside that base.
                if (instance is PluginBase)
                {
                    plugin = instance as PluginBase;
                }
                if (innerParams != null && innerParams.Length > 0)
                {
                    plugin.SetParams(innerParams);
                }

                plugin.PluginID = pluginId;
                plugin.DllName = dllName;
                // An empty title keeps the plugin's own title.
                if (!string.IsNullOrEmpty(param.PluginTitle)) plugin.PluginTitle = param.PluginTitle;
                plugin.ClassFullName = classFullName;
                plugin.IsOpenNoActive = isOpenNoActive;
                // Only non-null buttons and true flags are copied, so a false flag in the init
                // parameters never resets a flag that the plugin set on itself.
                if (initParams != null)
                {
                    if (initParams.HomePageButton != null) plugin.HomePageButton = initParams.HomePageButton;
                    if (initParams.IsShieldRightMenu) plugin.IsShieldRightMenu = initParams.IsShieldRightMenu;
                    if (initParams.IsShieldContextMenuCloseAll) plugin.IsShieldContextMenuCloseAll = initParams.IsShieldContextMenuCloseAll;
                    if (initParams.IsShieldContextMenuCloseAllButThis) plugin.IsShieldContextMenuCloseAllButThis = initParams.IsShieldContextMenuCloseAllButThis;
                    if (initParams.IsShieldContextMenuClosePlugin) plugin.IsShieldContextMenuClosePlugin = initParams.IsShieldContextMenuClosePlugin;
                    if (initParams.IsShieldContextMenuDock) plugin.IsShieldContextMenuDock = initParams.IsShieldContextMenuDock;
                    if (initParams.IsShieldContextMenuFloat) plugin.IsShieldContextMenuFloat = initParams.IsShieldContextMenuFloat;
                    if (initParams.IsShieldContextMenuModifyPluginTitle) plugin.IsShieldContextMenuModifyPluginTitle = initParams.IsShieldContextMenuModifyPluginTitle;
                }

                WeakEntry entry = new WeakEntry();
                entry.SetEntryName(classFullName);
                entry.SetEntryTarget(new WeakReference(plugin));
                entry.SetEntryTitle(pluginId);
                // TryAdd does not replace an existing key, so an older entry under this ID stays
                // in place.
                this.plugins.TryAdd(pluginId, entry);
                // A named handler is used instead of a closure, so the close cleanup does not
                // capture the open parameters.
                plugin.PluginClosed += OnPluginClosed;
                UcfContext.OutTime("PluginOper.CreatePluginInstance.OpenInPanel 开始");

                if (isShowPlugin)
                {
                    // The plugin shows itself in the current panel, using the same open parameters
                    // for placement.
                    plugin.OpenInPanel(pluginPanel, param);
                }
                else
                {
                    // Restore path: the entry that the open-layouts callback recorded for this ID
                    // receives the title (only when it had none) and the home-page button.
                    var content = this.oriLayoutInfo[plugin.PluginID];
                    if (content != null && content.Title == null && plugin.PluginTitle != null)
                        content.Title = plugin.PluginTitle;
                    content.HomePageButton = plugin.HomePageButton;
                }
                return plugin;
            }
            catch (Exception e)
            {
                // Failures are logged twice, once as an exception and once as an info line with
                // the plugin ID and stack trace, before being thrown or turned into null.
                UcfContext.LogException(e, null);
                UcfContext.LogInfo("CreatePluginInstance: " + e.ToString() + " PluginID: " + pluginId + " StackTrace: " + e.StackTrace, null);
                string exMsg = string.Format(StringResources.ResourceText23() + "：{0}", classFullName);
                PluginException pe = new PluginException(exMsg, e);
                if (isThrowException) throw pe;
                return null;
            }
        }

        /// <summary>
        /// Close cleanup for plugins made by CreatePluginInstance: it removes the registry entry,
        /// clears its weak target, removes the event subscriptions, and unsubscribes a view model
        /// that sets UnsubscribeWhenViewClosed. The DataContext itself is left in place.
        /// </summary>
        void OnPluginClosed(object sender, EventArgs e)
        {
            PluginBase p = sender as PluginBase;
            string pluginid = p.PluginID;
            WeakEntry removedEntry = null;
            if (this.plugins.ContainsKey(pluginid))
            {
                this.plugins.TryRemove(pluginid, out removedEntry);
                // Clearing the target makes the entry count as dead for anyone who still holds it.
                removedEntry.GetEntryTarget().Target = null;
            }

            UcfContext.EventUnsubscribe(p);

            if (p.DataContext != null)
            {
                ViewModelBase vmb = p.DataContext as ViewModelBase;
                if (vmb != null && vmb.UnsubscribeWhenViewClosed)
                {
                    UcfContext.EventAggregator.Unsubscribe(p.DataContext);
                }
            }
        }

        /// <summary>
        /// 批量打开插件（不显示，失败时只记录日志）
        /// </summary>
        /// <param name="plugins">初始化打开参数集合</param>
        public void OpenPlugins(IEnumerable<PluginOpenParam> plugins)
        {
            // Opens each parameter set directly in the current panel. Each failing item is logged
            // and skipped, and the loop moves on to the next item.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("openPlugins", new object[] { plugins });
                return;
            }

            // A missing panel fails the whole batch up front, before any item is tried.
            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);

            try
            {
                foreach (PluginOpenParam item in plugins)
                {
                    // An item without an ID is logged and skipped, and the rest of the batch
                    // continues.
                    if (string.IsNullOrWhiteSpace(item.PluginID))
                    {
                        UcfContext.LogException(new PluginException(string.Format(OpenPluginIdNullMessage, item.DllName, item.ClassFullName)), StringResources.ResourceText22());
                        continue;
                    }

                    try
                    {
                        PluginOpenParam openParam = item;
                        // Registration runs without throwing, so a bad DLL or class is logged from
                        // the failed result's message.
                        PluginResult result = RegisterPlugin(openParam.DllName, openParam.ClassFullName, false);
                        if (!result.IsSuccess)
                        {
                            UcfContext.LogException(new Exception(result.Message), StringResources.ResourceText22());
                            continue;
                        }

                        openParam.SetTargetType(result.GetResultType());
                        PluginBase plugin = GetPlugin(openParam.PluginID, openParam.ClassFullName);
                        // An ID that is already open with the same class is skipped silently,
                        // without activation or new parameters.
                        if (plugin != null) continue;

                        // The ID is registered but was not returned for this class; a live plugin
                        // of another class is logged as a conflict, and the item is skipped either
                        // way.
                        if (this.plugins.ContainsKey(openParam.PluginID))
                        {
                            var p = GetPlugin(openParam.PluginID, null);
                            if (p != null)
                            {
                                UcfContext.LogException(new PluginException(string.Format(DifferentClassMessage, openParam.PluginID, openParam.DllName, openParam.ClassFullName, p.GetType().FullName)), "OpenPlugins");
                            }
                            continue;
                        }

                        // Creation failures come back as null, and CreatePluginInstance logs them
                        // itself. This batch path applies neither the open limit nor the ID
                        // reservations.
                        CreatePluginInstance(openParam, false, true);
                    }
                    catch (Exception ex)
                    {
                        UcfContext.LogException(ex, "OpenPlugins");
                    }
                }
            }
            catch (Exception e)
            {
                // Only a failure outside the per-item handling, such as enumerating a null
                // collection, aborts the batch.
                throw new PluginException(StringResources.ResourceText21(), e);
            }
        }

        /// <summary>
        /// 关闭插件
        /// </summary>
        /// <param name="pluginID">插件ID</param>
        public bool ClosePlugin(string pluginID)
        {
            // Closes the live plugin with this ID, whatever its class.
            if (MethodInvokeLisener != null)
            {
                return (bool)MethodInvokeLisener.Invoke("closePlugin", new object[] { pluginID });
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);
            if (string.IsNullOrWhiteSpace(pluginID)) throw new PluginException(IdNotNullMessage);

            try
            {
                PluginBase plugin = GetPlugin(pluginID, null);
                if (plugin != null) plugin.Close();
                // Returns true even when no live plugin had the ID.
                return true;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText07(), e);
            }
        }

        /// <summary>
        /// 关闭所有插件
        /// </summary>
        public void CloseAll()
        {
            // Asks every live registered plugin whose CanClose is true to close; the others stay
            // open.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("closeAll", new object[0]);
                return;
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);

            try
            {
                // Closing fires handlers that remove entries during this loop, and
                // ConcurrentDictionary enumeration tolerates such concurrent changes.
                foreach (KeyValuePair<string, WeakEntry> item in plugins)
                {
                    WeakEntry entry = item.Value;
                    if (entry.GetEntryTarget() != null && entry.GetEntryTarget().IsAlive)
                    {
                        PluginBase plugin = entry.GetEntryTarget().Target as PluginBase;
                        if (plugin.CanClose) plugin.Close();
                    }
                }
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText05(), e);
            }
        }

        /// <summary>
        /// 关闭除指定插件以外的所有插件
        /// </summary>
        /// <param name="pluginID">保留的插件ID</param>
        public void CloseButThis(string pluginID)
        {
            // Closes every live plugin except the one with this ID, without checking CanClose
            // first.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("closeButThis", new object[] { pluginID });
                return;
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);
            if (string.IsNullOrWhiteSpace(pluginID)) throw new PluginException(IdNotNullMessage);

            try
            {
                foreach (KeyValuePair<string, WeakEntry> item in plugins)
                {
                    WeakEntry entry = item.Value;
                    if (entry.GetEntryTarget() == null || !entry.GetEntryTarget().IsAlive) continue;

                    PluginBase plugin = entry.GetEntryTarget().Target as PluginBase;
                    if (plugin.PluginID == pluginID) continue;

                    plugin.Close();
                    // If the close went through, the weak target is cleared so that the entry
                    // counts as dead even when it is still in the registry.
                    if (plugin.IsClosed)
                    {
                        entry.GetEntryTarget().Target = null;
                    }
                }
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText06(), e);
            }
        }

        /// <summary>
        /// 插件浮动并最大化
        /// </summary>
        /// <param name="pluginID">插件ID</param>
        public void Maximum(string pluginID)
        {
            // Floats the plugin's tab, then maximises the floating window if one was created; an
            // unknown ID does nothing.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("maximum", new object[] { pluginID });
                return;
            }

            if (string.IsNullOrWhiteSpace(pluginID)) throw new PluginException(IdNotNullMessage);

            try
            {
                PluginBase plugin = GetPlugin(pluginID, null);
                if (plugin != null && plugin.LayoutContent != null)
                {
                    plugin.LayoutContent.Float();
                    // The maximise step is skipped when floating produced no window for the tab.
                    if (plugin.LayoutContent.FloatWindow != null)
                    {
                        plugin.LayoutContent.FloatWindow.WindowState = WindowState.Maximized;
                    }
                }
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText19(), e);
            }
        }

        /// <summary>
        /// 激活插件
        /// </summary>
        /// <param name="pluginID">插件ID</param>
        public PluginBase Activate(string pluginID)
        {
            // Returns the activated plugin, or null when no live plugin has the ID.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("activate", new object[] { pluginID });
            }

            if (string.IsNullOrWhiteSpace(pluginID)) throw new PluginException(IdNotNullMessage);

            try
            {
                PluginBase plugin = GetPlugin(pluginID, null);
                if (plugin != null)
                {
                    plugin.Activate();
                }
                return plugin;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText04(), e);
            }
        }

        /// <summary>
        /// 取出布局内容中的插件并加入结果
        /// </summary>
        static void AddContentPlugin(List<PluginBase> result, object content)
        {
            // Adds the plugin held by a layout content: either the first child of a placeholder
            // grid or the content itself. A grid whose first child is still the loading notice
            // adds nothing.
            if (content != null && content is Grid)
            {
                Grid grid = content as Grid;
                var gridChildren = grid.Children;
                // Only the first child is inspected, because the placeholder grid holds exactly
                // one child: the notice before loading and the plugin afterwards.
                if (gridChildren != null && gridChildren[0] is PluginBase)
                {
                    result.Add(gridChildren[0] as PluginBase);
                }
            }
            else if (content != null && content is PluginBase)
            {
                result.Add(content as PluginBase);
            }
        }

        /// <summary>
        /// 取出选中内容中的插件并加入结果
        /// </summary>
        static void AddSelectedPlugin(List<PluginBase> result, object content)
        {
            // Like AddContentPlugin, but any non-grid value, including null or non-plugin content,
            // is added as the result of an as-cast and can therefore add a null entry.
            if (content is Grid)
            {
                Grid grid = content as Grid;
                var gridChildren = grid.Children;
                if (gridChildren != null && gridChildren[0] is PluginBase)
                {
                    result.Add(gridChildren[0] as PluginBase);
                }
            }
            else
            {
                result.Add(content as PluginBase);
            }
        }

        /// <summary>
        /// 获取布局元素下的所有插件
        /// </summary>
        internal static List<PluginBase> CollectPluginsFromElement(ILayoutElement element)
        {
            // Collects the plugins of every content under a layout element, depth first in child
            // order. Only panels, anchorable panes and groups, and document panes and groups are
            // walked; other element types contribute nothing.
            List<PluginBase> result = new List<PluginBase>();
            if (element is LayoutPanel)
            {
                LayoutPanel lp = element as LayoutPanel;
                foreach (var child in lp.Children)
                {
                    result = result.Concat(CollectPluginsFromElement(child)).ToList();
                }
            }
            else if (element is LayoutAnchorablePane)
            {
                LayoutAnchorablePane pane = element as LayoutAnchorablePane;
                foreach (var anchorable in pane.Children)
                {
                    if (anchorable != null)
                    {
                        AddContentPlugin(result, anchorable.Content);
                    }
                }
            }
            else if (element is LayoutAnchorablePaneGroup)
            {
                LayoutAnchorablePaneGroup group = element as LayoutAnchorablePaneGroup;
                foreach (var child in group.Children)
                {
                    result = result.Concat(CollectPluginsFromElement(child)).ToList();
                }
            }
            else if (element is LayoutDocumentPane)
            {
                LayoutDocumentPane pane = element as LayoutDocumentPane;
                foreach (var content in pane.Children)
                {
                    // Document panes can also hold anchorables, such as placeholder tabs, so both
                    // content kinds are unwrapped.
                    if (content is LayoutDocument)
                    {
                        AddContentPlugin(result, (content as LayoutDocument).Content);
                    }
                    else if (content is LayoutAnchorable)
                    {
                        AddContentPlugin(result, (content as LayoutAnchorable).Content);
                    }
                }
            }
            else if (element is LayoutDocumentPaneGroup)
            {
                LayoutDocumentPaneGroup group = element as LayoutDocumentPaneGroup;
                foreach (var child in group.Children)
                {
                    result = result.Concat(CollectPluginsFromElement(child)).ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// 获取布局元素下当前选中的插件
        /// </summary>
        internal static List<PluginBase> CollectActivePluginsFromElement(ILayoutElement element)
        {
            // Same walk as CollectPluginsFromElement, but each pane contributes only its selected
            // content.
            List<PluginBase> result = new List<PluginBase>();
            if (element is LayoutPanel)
            {
                LayoutPanel lp = element as LayoutPanel;
                foreach (var child in lp.Children)
                {
                    result = result.Concat(CollectActivePluginsFromElement(child)).ToList();
                }
            }
            else if (element is LayoutAnchorablePane)
            {
                LayoutAnchorablePane pane = element as LayoutAnchorablePane;
                // A pane without a selected content adds nothing.
                if (pane.SelectedContent != null)
                {
                    AddSelectedPlugin(result, pane.SelectedContent.Content);
                }
            }
            else if (element is LayoutAnchorablePaneGroup)
            {
                LayoutAnchorablePaneGroup group = element as LayoutAnchorablePaneGroup;
                foreach (var child in group.Children)
                {
                    result = result.Concat(CollectActivePluginsFromElement(child)).ToList();
                }
            }
            else if (element is LayoutDocumentPane)
            {
                LayoutDocumentPane pane = element as LayoutDocumentPane;
                if (pane.SelectedContent != null)
                {
                    AddSelectedPlugin(result, pane.SelectedContent.Content);
                }
            }
            else if (element is LayoutDocumentPaneGroup)
            {
                LayoutDocumentPaneGroup group = element as LayoutDocumentPaneGroup;
                foreach (var child in group.Children)
                {
                    result = result.Concat(CollectActivePluginsFromElement(child)).ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// 获取所有打开的插件
        /// </summary>
        public List<PluginBase> GetOpenedPlugins()
        {
            // Lists the plugins in the current panel's layout: its main panel, its floating
            // anchorable windows and its auto-hide sides. Root children of other types are not
            // visited.
            if (MethodInvokeLisener != null)
            {
                return (List<PluginBase>)MethodInvokeLisener.Invoke("getOpenedPlugins", new object[] { });
            }

            // Returns null rather than an empty list when the registry is empty, which is why
            // callers check for null before counting.
            if (plugins == null || plugins.Count <= 0) return null;

            try
            {
                List<PluginBase> result = new List<PluginBase>();
                // The layout walk does not look at the registry, so the result reflects what the
                // panel shows, including plugins registered by other PluginOper instances.
                foreach (var item in PluginPanel.Layout.Children)
                {
                    if (item is Dock.Layout.LayoutPanel)
                    {
                        LayoutPanel lp = item as LayoutPanel;
                        foreach (var child in lp.Children)
                        {
                            result = result.Concat(CollectPluginsFromElement(child)).ToList();
                        }
                    }
                    else if (item is Dock.Layout.LayoutAnchorableFloatingWindow)
                    {
                        var window = item as LayoutAnchorableFloatingWindow;
                        foreach (var child in window.RootPanel.Children)
                        {
                            result = result.Concat(CollectPluginsFromElement(child)).ToList();
                        }
                    }
                    else if (item is Dock.Layout.LayoutAnchorSide)
                    {
                        // Auto-hidden anchorables sit in anchor groups on each side; their
                        // contents are unwrapped in the same way as AddContentPlugin does.
                        LayoutAnchorSide anchorSide = item as LayoutAnchorSide;
                        foreach (var anchorGroup in anchorSide.Children)
                        {
                            foreach (var anchorable in anchorGroup.Children)
                            {
                                if (anchorable != null)
                                {
                                    if (anchorable.Content != null && anchorable.Content is Grid)
                                    {
                                        Grid grid = anchorable.Content as Grid;
                                        var gridChildren = grid.Children;
                                        if (gridChildren != null && gridChildren[0] is PluginBase)
                                        {
                                            result.Add(gridChildren[0] as PluginBase);
                                        }
                                    }
                                    else if (anchorable.Content != null && anchorable.Content is PluginBase)
                                    {
                                        result.Add(anchorable.Content as PluginBase);
                                    }
                                }
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText17(), e);
            }

        }

        /// <summary>
        /// 获取布局元素下文档面板的空白标签区域
        /// </summary>
        internal static List<Rect> CollectTabPanelRects(ILayoutElement element)
        {
            // Collects the tab-strip rectangle of each document pane's control under the element.
            // Anchorable panes add nothing themselves; only their groups are walked.
            List<Rect> result = new List<Rect>();
            if (element is LayoutPanel)
            {
                LayoutPanel lp = element as LayoutPanel;
                foreach (var child in lp.Children)
                {
                    result = result.Concat(CollectTabPanelRects(child)).ToList();
                }
            }
            else if (element is LayoutAnchorablePaneGroup)
            {
                LayoutAnchorablePaneGroup group = element as LayoutAnchorablePaneGroup;
                foreach (var child in group.Children)
                {
                    result = result.Concat(CollectTabPanelRects(child)).ToList();
                }
            }
            else if (element is LayoutDocumentPane)
            {
                LayoutDocumentPane pane = element as LayoutDocumentPane;
                LayoutDocumentPaneControl paneControl = pane.GetPaneControl();
                // One rectangle is added for each document pane, taken from that pane's control.
                result.Add(paneControl.GetTabPanelRect());
            }
            else if (element is LayoutDocumentPaneGroup)
            {
                LayoutDocumentPaneGroup group = element as LayoutDocumentPaneGroup;
                foreach (var child in group.Children)
                {
                    result = result.Concat(CollectTabPanelRects(child)).ToList();
                }
            }

            return result;
        }

        /// <summary>
        /// 获取划屏时未展示的插件区域
        /// </summary>
        public List<Rect> GetTabPanelEmptyRectList()
        {
            // Returns null when no plugin is registered; otherwise it gathers rectangles from the
            // main layout panel and passes the anchor sides' groups to the same walk.
            if (plugins == null || plugins.Count <= 0) return null;

            List<Rect> result = new List<Rect>();
            foreach (var item in PluginPanel.Layout.Children)
            {
                if (item is Dock.Layout.LayoutPanel)
                {
                    LayoutPanel lp = item as LayoutPanel;
                    foreach (var child in lp.Children)
                    {
                        result = result.Concat(CollectTabPanelRects(child)).ToList();
                    }
                }
                else if (item is Dock.Layout.LayoutAnchorSide)
                {
                    LayoutAnchorSide anchorSide = item as LayoutAnchorSide;
                    foreach (var anchorGroup in anchorSide.Children)
                    {
                        result = result.Concat(CollectTabPanelRects(anchorGroup)).ToList();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 获取当前打开的插件
        /// </summary>
        /// <returns><see cref="PluginBase"/></returns>
        public List<PluginBase> GetActivatedPlugins()
        {
            // Returns the selected plugin of each pane in the main layout and in floating
            // anchorable windows; auto-hide sides are not included.
            if (MethodInvokeLisener != null)
            {
                return (List<PluginBase>)MethodInvokeLisener.Invoke("getActivatedPlugins", new object[] { });
            }

            if (plugins == null || plugins.Count <= 0) return null;

            try
            {
                List<PluginBase> result = new List<PluginBase>();
                // As with GetOpenedPlugins, an empty registry yields null before the layout is
                // walked.
                foreach (var item in PluginPanel.Layout.Children)
                {
                    if (item is Dock.Layout.LayoutPanel)
                    {
                        LayoutPanel lp = item as LayoutPanel;
                        foreach (var child in lp.Children)
                        {
                            result = result.Concat(CollectActivePluginsFromElement(child)).ToList();
                        }
                    }
                    else if (item is Dock.Layout.LayoutAnchorableFloatingWindow)
                    {
                        var window = item as LayoutAnchorableFloatingWindow;
                        foreach (var child in window.RootPanel.Children)
                        {
                            result = result.Concat(CollectActivePluginsFromElement(child)).ToList();
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText11(), e);
            }
        }

        /// <summary>
        /// 获取焦点插件
        /// </summary>
        public PluginBase GetFocused()
        {
            // Returns the plugin in the panel's active content, or null when nothing is active.
            if (MethodInvokeLisener != null)
            {
                return (PluginBase)MethodInvokeLisener.Invoke("getFocused", new object[] { });
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);

            try
            {
                List<PluginBase> result = new List<PluginBase>();
                // A plugin opened behind the loading placeholder is found inside its grid.
                AddSelectedPlugin(result, pluginPanel.ActiveContent);
                return result.FirstOrDefault();
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText12(), e);
            }
        }

        /// <summary>
        /// 判断是否存在面板
        /// </summary>
        public bool IsHasPluginPanel()
        {
            // True only while a current panel is set.
            if (pluginPanel != null) return true;
            return false;
        }

        /// <summary>
        /// 设置插件浮动窗体是否可移动
        /// </summary>
        /// <param name="pluginID">插件ID</param>
        /// <param name="state">状态</param>
        public void SetFloatWndLock(string pluginID, WndLockStatus state)
        {
            // Locks or unlocks the floating window of the plugin with this ID; an unknown ID does
            // nothing.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("setFloatWndLock", new object[] { pluginID, state });
                return;
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);
            if (string.IsNullOrWhiteSpace(pluginID)) throw new PluginException(IdNotNullMessage);

            try
            {
                PluginBase plugin = GetPlugin(pluginID, null);

                if (plugin != null)
                {
                    // Only the Lock and Unlock values act; any other state value is ignored.
                    switch (state)
                    {
                        case WndLockStatus.Lock:
                            plugin.LockFloatWindow();
                            break;
                        case WndLockStatus.Unlock:
                            plugin.UnLockFloatWindow();
                            break;
                    }
                }

            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText31(), e);
            }

        }

        /// <summary>
        /// 设置浮动标签的标题
        /// </summary>
        /// <param name="pluginID">插件ID</param>
        /// <param name="title">标题</param>
        public void SetFloatWndTitle(string pluginID, string title)
        {
            // Passes the title to the plugin's floating window; an unknown ID does nothing.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("setFloatWndTitle", new object[] { pluginID, title });
                return;
            }

            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);
            if (string.IsNullOrWhiteSpace(pluginID)) throw new PluginException(IdNotNullMessage);

            try
            {
                PluginBase plugin = GetPlugin(pluginID, null);

                if (plugin != null)
                {
                    plugin.SetFloatWndTitle(title);
                }
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText32(), e);
            }
        }

        /// <summary>
        /// 保存布局
        /// </summary>
        /// <param name="name">保存名称</param>
        /// <returns>未保存插件ID集合</returns>
        public IEnumerable<string> SaveLayouts(string name)
        {
            // Same as SaveLayoutsbyPanelID but saves the current panel under a free name; the
            // listener receives it under the by-panel method name.
            if (MethodInvokeLisener != null)
            {
                return (IEnumerable<string>)MethodInvokeLisener.Invoke("saveLayoutsbyPanelID", new object[] { name });
            }
            try
            {
                if (!Directory.Exists(layoutsDir)) Directory.CreateDirectory(layoutsDir);

                string fileName = name + ".layout";
                string saveUrl = layoutsDir + "\\" + fileName;
                // The current panel is serialized, so with name Daily the file is Daily.layout in
                // the layouts directory.
                XmlLayoutSerializer layoutSerializer = new XmlLayoutSerializer(pluginPanel);
                layoutSerializer.Serialize(saveUrl);

                //如果布局保存成功并且插件对象不为空时
                var plugins = GetOpenedPlugins();
                if (plugins != null && plugins.Count > 0)
                {
                    foreach (var plugin in plugins)
                    {
                        plugin.RaisePluginLayoutSaved();
                    }
                }

                return new List<string>();
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText30(), e);
            }
        }

        /// <summary>
        /// 保存布局
        /// </summary>
        /// <param name="name">保存名称</param>
        /// <param name="pluginIDs">需要保存的插件ID集合</param>
        /// <returns>未保存插件ID集合</returns>
        public IEnumerable<string> SaveLayouts(string name, params string[] pluginIDs)
        {
            // Saves the current panel and then trims the file so that it keeps only the listed
            // anchorables; the listener call passes only the name.
            if (MethodInvokeLisener != null)
            {
                return (IEnumerable<string>)MethodInvokeLisener.Invoke("saveLayoutsbyPanelID", new object[] { name });
            }
            try
            {
                if (!Directory.Exists(layoutsDir)) Directory.CreateDirectory(layoutsDir);

                string fileName = name + ".layout";
                string fullName = layoutsDir + "\\" + fileName;
                XmlLayoutSerializer layoutSerializer = new XmlLayoutSerializer(pluginPanel);
                layoutSerializer.Serialize(fullName);

                // The trim runs on a task that is not awaited, so the file may still change after
                // this method has returned.
                Task t = new Task(() =>
                {
                    DeleteLayoutAnchorable(fullName, pluginIDs);
                });
                t.Start();

                //如果布局保存成功并且插件对象不为空时
                var plugins = GetOpenedPlugins();
                if (plugins != null && plugins.Count > 0)
                {
                    foreach (var plugin in plugins)
                    {
                        plugin.RaisePluginLayoutSaved();
                    }
                }
                return new List<string>();
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText30(), e);
            }
        }

        /// <summary>
        /// 删除布局,保存的指定名称布局
        /// </summary>
        /// <param name="name"></param>
        public void DeleteLayouts(string name)
        {
            // Deletes name.layout when it exists; a missing directory or file is not an error.
            if (Directory.Exists(layoutsDir))
            {
                string fileName = name + ".layout";
                string fullName = layoutsDir + "\\" + fileName;
                if (File.Exists(fullName)) File.Delete(fullName);
            }
        }

        /// <summary>
        /// 根据布局文件还原工作面板上的插件
        /// </summary>
        /// <param name="name">布局保存名称</param>
        /// <param name="setInnerParams">插件InnerParams参数恢复方法</param>
        public void OpenLayouts(string name, Func<string, object[]> setInnerParams = null)
        {
            // Restores the current panel from name.layout. It follows the same callback,
            // close-missing and initialise sequence as OpenLayoutsbyPanelID, but creates plugins
            // through OpenPluginCore.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("openLayoutsbyPanelID", new object[] { name, setInnerParams });
                return;
            }
            try
            {
                OpenLayoutsMode.flag = true;
                string fileName = name + ".layout";
                string saveUrl = layoutsDir + "\\" + fileName;
                if (!File.Exists(saveUrl)) return;

                // Restoring mode is set here, and the finally below resets it once deserialization
                // ends.
                pluginPanel.SetLayoutRestoring(true);
                var plugins = new List<PluginBase>();
                XmlLayoutSerializer layoutSerializer = new XmlLayoutSerializer(pluginPanel);
                layoutSerializer.LayoutSerializationCallback += (o, e) =>
                {
                    if (e.Model != null)
                    {
                        LayoutContent model = e.Model;
                        PluginBase plugin = null;

                        string dllName = model.GetPluginInfo().DllName;
                        string classFullName = model.GetPluginInfo().ClassFullName;
                        string pluginID = model.ContentId;

                        // Unlike the by-panel restore, a later model replaces the stored one, so
                        // the newest saved entry for an ID wins.
                        if (!oriLayoutInfo.ContainsKey(pluginID))
                        {
                            oriLayoutInfo.Add(pluginID, model);
                        }
                        else
                        {
                            oriLayoutInfo[pluginID] = model;
                        }

                        if (string.IsNullOrWhiteSpace(dllName) || string.IsNullOrWhiteSpace(classFullName) || string.IsNullOrWhiteSpace(pluginID))
                        {
                            plugin = new PluginBase();
                        }
                        else
                        {
                            object[] innerParams = null;
                            if (setInnerParams != null)
                            {
                                innerParams = setInnerParams(pluginID);
                            }

                            plugin = GetPlugin(pluginID, classFullName);
                            if (plugin == null)
                            {
                                // OpenPluginCore with false neither throws nor shows the plugin.
                                // Because it applies the open limit, a restore may return null for
                                // some entries.
                                plugin = OpenPluginCore(new PluginOpenParam(dllName, classFullName, pluginID, innerParams), false);
                            }

                            if (plugin != null)
                            {
                                plugins.Add(plugin);
                                plugin.RaisePluginOpening();

                                return plugin;
                            }

                        }
                    }

                    return null;
                };
                // Before the new layout replaces the old one, every plugin in the current panel
                // that is not among the restored IDs and classes is closed.
                layoutSerializer.DockingManagerLayoutChanging += (oldLayout, newLayout) =>
                {
                    //关闭已不存在的插件
                    var openedPlugins = GetOpenedPlugins();
                    if (openedPlugins != null)
                    {
                        foreach (var plugin in openedPlugins)
                        {
                            PluginBase p = plugins.FirstOrDefault(t => t.PluginID.Equals(plugin.PluginID) && t.ClassFullName.Equals(plugin.ClassFullName));
                            if (p == null)
                            {
                                plugin.Close();
                            }
                        }
                    }
                    // The old layout is collected and detached, as in the by-panel restore.
                    pluginPanel.Layout.CollectGarbage();
                    pluginPanel.Layout = null;
                };
                try
                {
                    layoutSerializer.Deserialize(saveUrl);
                }
                finally
                {
                    pluginPanel.SetLayoutRestoring(false);
                }

                if (plugins != null && plugins.Count > 0)
                {
                    foreach (var plugin in plugins)
                    {
                        // Each restored plugin is initialised, auto-hidden anchorables are shown
                        // again if their plugin is visible, and the layout-opened event follows.
                        plugin.InvokeInit();
                        if (plugin.LayoutContent is LayoutAnchorable)
                        {
                            var anchorable = plugin.LayoutContent as LayoutAnchorable;
                            anchorable.SetAutoHidden(true);
                            if (plugin.IsVisible) plugin.SetLayoutVisible(true);
                        }
                        plugin.RaisePluginLayoutOpened();
                    }
                }
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.OpenLayoutsFailedText(), e);
            }
        }

        /// <summary>
        /// 获取工作面板保存的布局信息集合
        /// </summary>
        /// <returns><see cref="LayoutInfo"/></returns>
        public List<LayoutInfo> GetLayoutInfos()
        {
            // Builds one entry per .layout file in the layouts directory, with its name, last
            // write time and the plugin IDs it stores.
            if (MethodInvokeLisener != null)
            {
                return (List<LayoutInfo>)MethodInvokeLisener.Invoke("getLayoutInfos", new object[] { });
            }
            try
            {
                //如果目录不存在则返回空集合
                if (!Directory.Exists(layoutsDir)) return new List<LayoutInfo>();

                List<LayoutInfo> result = new List<LayoutInfo>();
                // Any file that fails to read or parse aborts the whole listing through the catch
                // below.
                string[] files = System.IO.Directory.GetFiles(layoutsDir);
                foreach (var item in files)
                {
                    FileInfo info = new FileInfo(item);
                    // The extension comparison is case-sensitive, so only files ending exactly in
                    // .layout are listed.
                    if (info.Extension != ".layout") continue;

                    // The name is the file name with the extension removed, so main.layout gives
                    // main.
                    LayoutInfo layout = new LayoutInfo()
                    {
                        Name = info.Name.Replace(info.Extension, null),
                        UpdateTime = info.LastWriteTime
                    };

                    List<string> pluginList = new List<string>();
                    layout.PluginIDs = pluginList;

                    using (StreamReader reader = new StreamReader(item))
                    {
                        // The list was attached to the entry before it was filled, so the IDs read
                        // here appear in layout.PluginIDs.
                        ReadLayoutPluginIds(reader, ref pluginList);
                    }

                    result.Add(layout);
                }

                return result;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.GetLayoutInfosFailedText(), e);
            }
        }

        /// <summary>
        /// Reads a saved layout without any panel and adds the ContentId of every anchorable with
        /// no content, followed by every document with no content.
        /// </summary>
        void ReadLayoutPluginIds(TextReader reader, ref List<string> result)
        {
            if (reader == null || result == null) return;

            // A plain XmlSerializer builds the layout model only, so no plugin is created and no
            // panel is touched.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(LayoutRoot));
            LayoutRoot layoutRoot = xmlSerializer.Deserialize(reader) as LayoutRoot;

            // ToArray materialises the query before the loop, and anchorables are listed before
            // documents.
            foreach (var item in layoutRoot.Descendents()
                  .OfType<LayoutAnchorable>()
                  .Where(a => a.Content == null)
                  .ToArray())
            {
                result.Add(item.ContentId);
            }

            foreach (var item in layoutRoot.Descendents()
                  .OfType<LayoutDocument>()
                  .Where(a => a.Content == null)
                  .ToArray())
            {
                result.Add(item.ContentId);
            }

            // The temporary layout is garbage-collected once its IDs have been read.
            layoutRoot.CollectGarbage();
        }

        /// <summary>
        /// 设置工作面板布局文件保存目录
        /// </summary>
        /// <param name="url"></param>
        public void SetLayoutsDir(string url)
        {
            // Changes the layouts directory used by later saves, loads and listings of this
            // instance.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("setLayoutsDir", new object[] { url });
                return;
            }
            // An empty or whitespace path keeps the current directory.
            if (!string.IsNullOrWhiteSpace(url)) layoutsDir = url;
        }

        /// <summary>
        /// 根据ID集合删除布局集合中的数据
        /// </summary>
        /// <param name="xmlPath">布局文件路径</param>
        /// <param name="pluginIDs">需保留的插件ID集合</param>
        public void DeleteLayoutAnchorable(string xmlPath, string[] pluginIDs)
        {
            // Rewrites a saved layout file so that only anchorables whose ContentId is in
            // pluginIDs remain. Documents are kept, and any failure leaves the file as it was
            // serialized.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, the load does not fetch external resources that the file
                // refers to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlPath);
                // The XPath selects LayoutAnchorable elements at any depth; with pluginIDs {A} and
                // anchorables A and B, B is removed.
                XmlNodeList anchorableNodes = xmlDoc.SelectNodes("//LayoutAnchorable");
                // ToArray reads the whole result before any node is removed, so removing one does
                // not end the lazily evaluated list early.
                foreach (XmlNode item in anchorableNodes.Cast<XmlNode>().ToArray())
                {
                    string pid = item.Attributes["ContentId"].Value;
                    // The comparison is exact and case-sensitive against the stored ContentId.
                    if (!pluginIDs.Contains(pid))
                    {
                        item.ParentNode.RemoveChild(item);
                    }
                }

                // The file is written only after every removal has succeeded; an exception earlier
                // means nothing is saved.
                xmlDoc.Save(xmlPath);
            }
            catch (Exception)
            {
                //do nothing
            }
        }

        /// <summary>
        /// 获取插件
        /// </summary>
        /// <param name="pluginID">ID</param>
        private TORREBEX.WPF.Core.PluginBase GetPlugin(string pluginID, string classFullName = null)
        {
            // Finds the first live, unclosed plugin whose own PluginID matches. When a class is
            // given, that first match is returned only if it is a bare PluginBase or exactly of
            // that class; otherwise the result is null.
            if (pluginPanel == null) throw new PluginException(PluginPanelNullMessage);
            // An empty ID finds nothing instead of throwing.
            if (string.IsNullOrWhiteSpace(pluginID)) return null;

            try
            {
                // Only entries whose weak target is still alive are considered.
                IEnumerable<KeyValuePair<string, WeakEntry>> liveEntries = from s in this.plugins where s.Value.GetEntryTarget() != null && s.Value.GetEntryTarget().IsAlive select s;

                if (liveEntries == null || liveEntries.Count() <= 0) return null;

                foreach (var item in liveEntries)
                {
                    var p = (item.Value.GetEntryTarget().Target as TORREBEX.WPF.Core.PluginBase);
                    // The plugin's own ID is compared rather than the dictionary key, and closed
                    // plugins are skipped.
                    if (!(p.IsClosed) && p.PluginID == pluginID)
                    {
                        if (!string.IsNullOrWhiteSpace(classFullName))
                        {
                            // A bare PluginBase matches any requested class; if "orders" is live
                            // as Shop.Orders and Shop.Bills is requested, null comes back, and the
                            // callers then report the conflict.
                            if (p.GetType().FullName.Equals("TORREBEX.WPF.Core.PluginBase")) return p;
                            if (p.GetType().FullName == classFullName) return p;
                            return null;

                        }

                        return p;
                    }
                }

                return null;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText16(), e);
            }
        }
        #endregion

        #region 界面布局关闭等方法


        /// <summary>
        /// 通过垂直和水平方向对工作面板进行分区自动排列
        /// </summary>
        /// <param name="orientation">垂直和水平方向</param>
        /// <param name="container">某插件的某级父容器</param>
        void ArrangeContainer(System.Windows.Controls.Orientation orientation, ILayoutElement container)
        {
            // Moves every tab except the first out of the container and into new panes beside it,
            // splitting in the given orientation; a container with one tab or none is left alone.
            if (container is LayoutAnchorablePane)
            {
                LayoutAnchorablePane lap = container as LayoutAnchorablePane;
                if (lap.Children.Count <= 1) return; //只有一个children时没必要做排列，提高性能

                List<LayoutAnchorable> entries = new List<LayoutAnchorable>();
                List<LayoutAnchorable> childrenList = lap.Children.ToList();
                // Walking from the end means each removal leaves the lower indexes unchanged, so
                // Children[i] still matches childrenList[i].
                for (int i = childrenList.Count - 1; i >= 0; i--)
                {
                    if (i == 0) continue;
                    if (lap.Children[i] != null)
                    {
                        LayoutContent processedContent = lap.Children[i];
                        ILayoutPane lp = processedContent.Parent as ILayoutPane;
                        var previousContainerIndex = lp.Children.ToList().IndexOf(processedContent);

                        // The previous container and index are recorded only for tabs not inside a
                        // floating window, before the tab is removed from the pane.
                        if (processedContent.FindParent<LayoutFloatingWindow>() == null)
                        {
                            ((LayoutContentState)processedContent).PreviousContainer = lp;
                            processedContent.PreviousContainerIndex = previousContainerIndex;
                        }

                        lp.RemoveChildAt(previousContainerIndex);

                        entries.Add(childrenList[i]);
                    }
                }
                // Entries were gathered last first. Each new pane is inserted directly after the
                // original pane, so [A, B, C] gives C then B and ends as A | B | C.
                foreach (var item in entries)
                {
                    SplitPane(lap, item, orientation);
                }

            }
            else if (container is LayoutDocumentPane)
            {
                LayoutDocumentPane pane = container as LayoutDocumentPane;
                if (pane.Children.Count <= 1) return; //只有一个children时没必要做排列，提高性能

                List<LayoutContent> entries = new List<LayoutContent>();
                List<LayoutContent> childrenList = pane.Children.ToList();
                for (int i = childrenList.Count - 1; i >= 0; i--)
                {
                    if (i == 0) continue;
                    // In a document pane only anchorables are moved; documents stay in the pane.
                    if (pane.Children[i] is LayoutAnchorable)
                    {
                        LayoutContent processedContent = pane.Children[i] as LayoutAnchorable;
                        ILayoutPane lp = processedContent.Parent as ILayoutPane;
                        var previousContainerIndex = lp.Children.ToList().IndexOf(processedContent);

                        if (processedContent.FindParent<LayoutFloatingWindow>() == null)
                        {
                            ((LayoutContentState)processedContent).PreviousContainer = lp;
                            processedContent.PreviousContainerIndex = previousContainerIndex;
                        }

                        lp.RemoveChildAt(previousContainerIndex);

                        entries.Add(childrenList[i]);
                    }
                }
                foreach (var item in entries)
                {
                    SplitPane(pane, item as LayoutAnchorable, orientation);
                }
            }
        }

        /// <summary>
        /// 通过垂直和水平方向对工作面板进行分区自动排列
        /// </summary>
        /// <param name="pane">当前面板</param>
        /// <param name="anchorable">需要放入新面板的插件</param>
        /// <param name="orientation">垂直和水平方向</param>
        private ILayoutContainer SplitPane(ILayoutContainer pane, LayoutAnchorable anchorable, System.Windows.Controls.Orientation orientation)
        {
            // Splits a pane in the given orientation and puts the anchorable in a new pane beside
            // it, returning the new pane so that callers can chain further splits. Only document
            // and anchorable panes are handled; any other container returns null.
            if (pane is LayoutDocumentPane)
            {
                LayoutDocumentPane lastPane = pane as LayoutDocumentPane;
                switch (orientation)
                {
                    case System.Windows.Controls.Orientation.Horizontal:
                        {
                            var parent = lastPane.Parent as LayoutDocumentPaneGroup;
                            var newPane = new LayoutDocumentPane();
                            // A pane outside a document pane group is wrapped in a new group with
                            // the requested orientation, and the new pane goes after it.
                            if (parent == null)
                            {
                                ILayoutContainer lastParent = lastPane.Parent;
                                var newGroup = new LayoutDocumentPaneGroup() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                                lastParent.ReplaceChild(lastPane, newGroup);
                                newGroup.Children.Add(lastPane);
                                newGroup.Children.Add(newPane);
                            }
                            else
                            {
                                var manager = parent.Root.Manager;
                                // When mixed orientations are not allowed, the parent group is
                                // switched to this orientation, which rearranges its existing
                                // children too, and the new pane is inserted right after the
                                // original.
                                if (!manager.AllowMixedOrientation || parent.Orientation == System.Windows.Controls.Orientation.Horizontal)
                                {
                                    parent.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                    var lastIndex = parent.IndexOfChild(lastPane);
                                    parent.Children.Insert(lastIndex + 1, newPane);
                                }
                                else
                                {
                                    // With mixed orientations allowed and a differently oriented
                                    // parent, the pane is replaced by a nested group that holds it
                                    // and the new pane.
                                    var newGroup = new LayoutDocumentPaneGroup();
                                    newGroup.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                    parent.ReplaceChild(lastPane, newGroup);
                                    newGroup.Children.Add(lastPane);
                                    newGroup.Children.Add(newPane);
                                }

                            }
                            newPane.Children.Add(anchorable);
                            return newPane;
                        }
                    case System.Windows.Controls.Orientation.Vertical:
                        {
                            var parent = lastPane.Parent as LayoutDocumentPaneGroup;
                            var newPane = new LayoutDocumentPane();
                            if (parent == null)
                            {
                                ILayoutContainer lastParent = lastPane.Parent;
                                var newGroup = new LayoutDocumentPaneGroup() { Orientation = System.Windows.Controls.Orientation.Vertical };
                                lastParent.ReplaceChild(lastPane, newGroup);
                                newGroup.Children.Add(lastPane);
                                newGroup.Children.Add(newPane);
                            }
                            else
                            {
                                var manager = parent.Root.Manager;
                                if (!manager.AllowMixedOrientation || parent.Orientation == System.Windows.Controls.Orientation.Vertical)
                                {
                                    parent.Orientation = System.Windows.Controls.Orientation.Vertical;
                                    var lastIndex = parent.IndexOfChild(lastPane);
                                    parent.Children.Insert(lastIndex + 1, newPane);
                                }
                                else
                                {
                                    var newGroup = new LayoutDocumentPaneGroup();
                                    newGroup.Orientation = System.Windows.Controls.Orientation.Vertical;
                                    parent.ReplaceChild(lastPane, newGroup);
                                    newGroup.Children.Add(lastPane);
                                    newGroup.Children.Add(newPane);
                                }

                            }
                            newPane.Children.Add(anchorable);
                            return newPane;

                        }
                }
            }
            else if (pane is LayoutAnchorablePane)
            {
                LayoutAnchorablePane lastPane = pane as LayoutAnchorablePane;
                switch (orientation)
                {
                    case System.Windows.Controls.Orientation.Horizontal:
                        {
                            var parent = lastPane.Parent as LayoutAnchorablePaneGroup;
                            var newPane = new LayoutAnchorablePane();
                            if (parent == null)
                            {
                                ILayoutContainer lastParent = lastPane.Parent;
                                // The wrapping anchorable group copies the pane's dock width and
                                // height, keeping their units, so the group takes the same space
                                // the pane had.
                                var newGroup = new LayoutAnchorablePaneGroup()
                                {
                                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                                    DockWidth = new GridLength(lastPane.DockWidth.Value, lastPane.DockWidth.GridUnitType),
                                    DockHeight = new GridLength(lastPane.DockHeight.Value, lastPane.DockHeight.GridUnitType)
                                };
                                lastParent.ReplaceChild(lastPane, newGroup);
                                newGroup.Children.Add(lastPane);
                                newGroup.Children.Add(newPane);
                            }
                            else
                            {
                                var manager = parent.Root.Manager;
                                if (!manager.AllowMixedOrientation || parent.Orientation == System.Windows.Controls.Orientation.Horizontal)
                                {
                                    parent.Orientation = System.Windows.Controls.Orientation.Horizontal;
                                    var lastIndex = parent.IndexOfChild(lastPane);
                                    parent.Children.Insert(lastIndex + 1, newPane);
                                }
                                else
                                {
                                    // A nested group gets half the pane's dock width, so 200
                                    // pixels becomes 100; the height is copied unchanged. The
                                    // vertical case below halves the width in the same way.
                                    var newGroup = new LayoutAnchorablePaneGroup()
                                    {
                                        Orientation = System.Windows.Controls.Orientation.Horizontal,
                                        DockWidth = new GridLength(lastPane.DockWidth.Value * 0.5, lastPane.DockWidth.GridUnitType),
                                        DockHeight = new GridLength(lastPane.DockHeight.Value, lastPane.DockHeight.GridUnitType)
                                    };
                                    parent.ReplaceChild(lastPane, newGroup);
                                    newGroup.Children.Add(lastPane);
                                    newGroup.Children.Add(newPane);
                                }

                            }
                            newPane.Children.Add(anchorable);
                            return newPane;
                        }
                    case System.Windows.Controls.Orientation.Vertical:
                        {
                            var parent = lastPane.Parent as LayoutAnchorablePaneGroup;
                            var newPane = new LayoutAnchorablePane();
                            if (parent == null)
                            {
                                ILayoutContainer lastParent = lastPane.Parent;
                                var newGroup = new LayoutAnchorablePaneGroup()
                                {
                                    Orientation = System.Windows.Controls.Orientation.Vertical,
                                    DockWidth = new GridLength(lastPane.DockWidth.Value, lastPane.DockWidth.GridUnitType),
                                    DockHeight = new GridLength(lastPane.DockHeight.Value, lastPane.DockHeight.GridUnitType)
                                };
                                lastParent.ReplaceChild(lastPane, newGroup);
                                newGroup.Children.Add(lastPane);
                                newGroup.Children.Add(newPane);
                            }
                            else
                            {
                                var manager = parent.Root.Manager;
                                if (!manager.AllowMixedOrientation || parent.Orientation == System.Windows.Controls.Orientation.Vertical)
                                {
                                    parent.Orientation = System.Windows.Controls.Orientation.Vertical;
                                    var lastIndex = parent.IndexOfChild(lastPane);
                                    parent.Children.Insert(lastIndex + 1, newPane);
                                }
                                else
                                {
                                    var newGroup = new LayoutAnchorablePaneGroup()
                                    {
                                        Orientation = System.Windows.Controls.Orientation.Vertical,
                                        DockWidth = new GridLength(lastPane.DockWidth.Value * 0.5, lastPane.DockWidth.GridUnitType),
                                        DockHeight = new GridLength(lastPane.DockHeight.Value, lastPane.DockHeight.GridUnitType)
                                    };
                                    parent.ReplaceChild(lastPane, newGroup);
                                    newGroup.Children.Add(lastPane);
                                    newGroup.Children.Add(newPane);
                                }

                            }
                            newPane.Children.Add(anchorable);
                            return newPane;
                        }
                }
            }

            // Reached only for containers that are neither document nor anchorable panes.
            return null;
        }

        /// <summary>
        /// 插件左右平铺排列
        /// </summary>
        /// <param name="orientation">垂直和水平方向</param>
        /// <param name="refPluginID">甄选插件ID</param>
        /// <param name="PluginIDs">插件ID数组</param>
        public void PluginsTile(System.Windows.Controls.Orientation orientation, string refPluginID = null, params string[] PluginIDs)
        {
            // With a reference ID, tiles the container of that plugin's tab; otherwise it tiles
            // the panes under each root layout panel, limited to PluginIDs when any are given. The
            // listener receives neither the ID list nor any tiling of it.
            if (MethodInvokeLisener != null)
            {
                MethodInvokeLisener.Invoke("pluginsTile", new object[] { orientation, refPluginID });
                return;
            }

            try
            {
                // A reference ID that is only whitespace is treated as absent, which leads to the
                // global arrangement.
                if (refPluginID != null && refPluginID.Trim() != "")  //对某个父容器内的所有插件垂直或水平展示
                {
                    PluginBase pbPluginBase = GetPlugin(refPluginID);
                    if (pbPluginBase != null)
                    {
                        // The plugin's tab parent is tiled, so the other tabs in that same pane
                        // are split out beside the first one.
                        ILayoutContainer ilcContainer = pbPluginBase.LayoutContent.Parent;
                        ArrangeContainer(orientation, ilcContainer);
                    }
                }
                else
                {                          //全局展示插件
                    // Only LayoutPanel children of the root are arranged, so floating windows and
                    // auto-hide sides keep their tabs.
                    foreach (ILayoutElement item in PluginPanel.Layout.Children)
                    {
                        if (item is LayoutPanel)
                        {
                            LayoutPanel lp = item as LayoutPanel;
                            foreach (var child in lp.Children)
                            {
                                ArrangeElement(orientation, child, PluginIDs);
                            }
                        }
                    }
                }
                // Garbage collection runs after tiling in both branches and prunes the layout.
                PluginPanel.Layout.CollectGarbage();
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText26(), e);
            }

        }

        /// <summary>
        /// 对某个父容器下的插件进行垂直或水平方向排列
        /// </summary>
        /// <param name="orientation">垂直和水平方向</param>
        /// <param name="element">某级父容器</param>
        void ArrangeElement(System.Windows.Controls.Orientation orientation, ILayoutElement element, string[] ids)
        {

            // For a document pane group, empty panes other than the main one are removed and then
            // each pane is arranged. For a document pane, anchorables are moved out and chained
            // into new panes after the main pane.
            if (element is LayoutDocumentPaneGroup)
            {
                LayoutDocumentPaneGroup group = element as LayoutDocumentPaneGroup;
                // A snapshot is iterated, so removing empty panes does not disturb the loop; the
                // main document pane is kept even when it is empty.
                List<ILayoutDocumentPane> panes = group.Children.ToList();
                foreach (var item in panes)
                {
                    if (item is LayoutDocumentPane && (item as LayoutDocumentPane).ChildrenCount == 0)
                    {
                        var isMainPane = item.Equals(pluginPanel.GetMainDocumentPane());
                        if (isMainPane) continue;
                        group.RemoveChild(item);
                    }
                }
                foreach (var item in panes)
                {
                    ArrangeElement(orientation, item, ids);
                }
            }
            if (element is Dock.Layout.LayoutDocumentPane)
            {
                LayoutDocumentPane pane = element as LayoutDocumentPane;
                var isMainPane = pane.Equals(pluginPanel.GetMainDocumentPane());
                // The main pane keeps its first tab and is skipped when it has one tab or none;
                // other panes lose every matching anchorable.
                if (isMainPane && pane.Children.Count <= 1) return; //只有一个children时没必要做排列，提高性能

                List<LayoutContent> entries = new List<LayoutContent>();
                List<LayoutContent> childrenList = pane.Children.ToList();
                for (int i = childrenList.Count - 1; i >= 0; i--)
                {
                    if (isMainPane && i == 0) continue;
                    if (pane.Children[i] is LayoutAnchorable)
                    {
                        LayoutAnchorable anchorable = pane.Children[i] as LayoutAnchorable;
                        // A non-empty ID list limits the move to listed ContentIds; a null or
                        // empty list moves every anchorable.
                        if (ids != null && ids.Count() > 0 && !ids.Contains(anchorable.ContentId)) continue;

                        ILayoutPane lp = anchorable.Parent as ILayoutPane;
                        var previousContainerIndex = lp.Children.ToList().IndexOf(anchorable);

                        if (anchorable.FindParent<LayoutFloatingWindow>() == null)
                        {
                            ((LayoutContentState)anchorable).PreviousContainer = lp;
                            anchorable.PreviousContainerIndex = previousContainerIndex;
                        }

                        lp.RemoveChildAt(previousContainerIndex);

                        entries.Add(childrenList[i]);
                    }
                }
                // Entries were gathered last first, so they are reversed here; for main [A, B, C]
                // this gives [B, C].
                List<LayoutContent> handleEntries = new List<LayoutContent>();
                for (int i = entries.Count; i >= 1; i--)
                {
                    handleEntries.Add(entries[i - 1]);
                }

                // Panes are consolidated before splitting starts from the main document pane.
                pluginPanel.ConsolidateDocumentPanes();

                ILayoutContainer validatedParent = pluginPanel.GetMainDocumentPane();

                foreach (var item in handleEntries)
                {
                    // Each split starts from the pane made by the previous one, so horizontally
                    // main(A), B, C end up side by side in their original order.
                    validatedParent = SplitPane(validatedParent, item as LayoutAnchorable, orientation);
                }
            
            }
        }

        /// <summary>
        /// 查找插件
        /// </summary>
        /// <param name="searchStr">查找字符</param>
        /// <param name="pluginIDInContainer">子插件列表所在容器ID（为空时默认查找所有插件列表）</param>
        /// <returns>插件集合</returns>
        public List<PluginBase> SearchPlugins(string searchStr, string pluginIDInContainer = null)
        {
            // With a container plugin ID, searches that plugin's floating window, or all docked
            // plugins when it is docked; otherwise it searches every live registry entry by key.
            // Matching uses string Contains, which is ordinal and case-sensitive.
            if (MethodInvokeLisener != null)
            {
                return (List<PluginBase>)MethodInvokeLisener.Invoke("searchPlugins", new object[] { searchStr, pluginIDInContainer });
            }

            // An empty registry yields null, while a container ID that finds no plugin yields an
            // empty list.
            if (plugins == null || plugins.Count <= 0) return null;

            try
            {
                List<PluginBase> result = new List<PluginBase>();

                //如果容器ID有传值时
                if (!string.IsNullOrWhiteSpace(pluginIDInContainer))
                {
                    var plugin = GetPlugin(pluginIDInContainer);
                    if (plugin != null)
                    {
                        //浮动窗体里查找插件
                        if (plugin.LayoutContent.IsFloating)
                        {
                            LayoutFloatingWindowControl fw = plugin.LayoutContent.FloatWindow;
                            if (fw.Model is LayoutAnchorableFloatingWindow)
                            {
                                foreach (var child in (fw.Model as LayoutAnchorableFloatingWindow).RootPanel.Children)
                                {
                                    List<PluginBase> pbs = CollectPluginsFromElement(child);
                                    foreach (var p in pbs)
                                    {
                                        // A null searchStr makes Contains throw here, and the
                                        // catch reports it as a PluginException.
                                        if (p.PluginID.Contains(searchStr))
                                        {
                                            result.Add(p);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            var pbs = GetOpenedPlugins();
                            if (pbs != null)
                            {
                                // The docked branch takes every docked plugin of the current panel
                                // whose ID matches, not only those that share the container
                                // plugin's pane.
                                var results = pbs.Where(s => s.LayoutContent.IsFloating == false && s.PluginID.Contains(searchStr));
                                if (results != null)
                                    result = results.ToList();
                            }
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<string, WeakEntry> item in this.plugins)
                    {
                        WeakEntry pluginData = item.Value;
                        if (pluginData.GetEntryTarget() != null && pluginData.GetEntryTarget().Target != null && pluginData.GetEntryTarget().IsAlive)
                        {
                            PluginBase p = pluginData.GetEntryTarget().Target as PluginBase;
                            if (p.IsClosed) continue;
                            // The registry key is matched, and closed plugins that are still
                            // registered are skipped.
                            if (item.Key.Contains(searchStr)) result.Add(p);
                        }
                    }
                }


                return result;
            }
            catch (Exception e)
            {
                throw new PluginException(StringResources.ResourceText17(), e);
            }
        }

        /// <summary>
        /// 保存插件组
        /// </summary>
        /// <param name="pluginGroupId">插件组ID</param>
        /// <param name="pluginIdList">插件Id列表</param>
        public void AddPluginGroup(string pluginGroupId, List<string> pluginIdList)
        {
            // Stores a group, replacing any pair with the same group ID; a replaced group is
            // removed and added again, so it moves to the end of the list.
            KeyValuePair<string, List<string>> pluginGroup = new KeyValuePair<string, List<string>>(pluginGroupId, pluginIdList);
            if (pluginGroups == null)
                pluginGroups = new List<KeyValuePair<string, List<string>>>();
            KeyValuePair<string, List<string>> keyPair = pluginGroups.Where(p => p.Key.Equals(pluginGroupId)).FirstOrDefault();
            // FirstOrDefault returns a default pair (null key, null list) when nothing matches, so
            // comparing with the default tells whether a group was found.
            if (!keyPair.Equals(default(KeyValuePair<string, List<string>>)))
            {
                pluginGroups.Remove(keyPair);
            }
            pluginGroups.Add(pluginGroup);
        }

        /// <summary>
        /// 获取所有插件组
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<string, List<string>>> GetAllPluginGroupList()
        {
            // The shared static list itself is returned, so changes the caller makes to it change
            // the stored groups.
            return pluginGroups;
        }

        /// <summary>
        /// 根据id删除插件组
        /// </summary>
        /// <param name="pluginGroupId">插件组ID</param>
        public void DeletePluginGroup(string pluginGroupId)
        {
            // Removes the pair with this group ID; an unknown ID changes nothing.
            KeyValuePair<string, List<string>> keyPair = pluginGroups.Where(p => p.Key.Equals(pluginGroupId)).FirstOrDefault();
            if (!keyPair.Equals(default(KeyValuePair<string, List<string>>)))
            {
                pluginGroups.Remove(keyPair);
            }
        }

        /// <summary>
        /// 判断插件是否在某个插件组
        /// </summary>
        /// <param name="pluginId">插件id</param>
        internal static bool IsPluginInGroup(string pluginId)
        {
            // True when any group lists this plugin ID.
            return pluginGroups.Where(p => p.Value.Contains(pluginId)).Count() > 0;
        }

        /// <summary>
        /// 判断两个插件是否在一个插件组
        /// </summary>
        /// <param name="sourcePluginId">插件id</param>
        /// <param name="targetPluginId">插件id</param>
        /// <returns></returns>
        internal static bool IsPluginsInSameGroup(string sourcePluginId, string targetPluginId)
        {
            // Both IDs must be in one group: with G1 [a, b] and G2 [c], a and b give true, while a
            // and c give false.
            return pluginGroups.Where(p =>p.Value.Contains(sourcePluginId) && p.Value.Contains(targetPluginId) ).Count() > 0;
        }
        #endregion
        #region 窗体拉伸与伸缩

        /// <summary>
        /// 根据进度插件容器拉伸和伸缩
        /// </summary>
        /// <param name="scaleX">水平伸缩比例</param>
        /// <param name="scaleY">垂直伸缩比例</param>
        /// <param name="canAnimation">是否有动画（默认无动画）</param>
        public void ScalePlugin(double scaleX = 1.0, double scaleY = 1.0, bool canAnimation = false)
        {
            // The panel's current scale is stored as its factor before the new scale replaces it;
            // going from 1.0 to 0.8 stores 1.0 and sets 0.8. A current panel is required.
            pluginPanel.SetScaleXFactor(pluginPanel.PluginScaleX);
            pluginPanel.SetScaleYFactor(pluginPanel.PluginScaleY);
            pluginPanel.PluginScaleX = scaleX;
            pluginPanel.PluginScaleY = scaleY;

            var plugins = GetOpenedPlugins();
            // The panel values are updated even when no plugin is open; only the per-plugin
            // scaling is skipped.
            if (plugins == null || plugins.Count == 0) return;
            foreach (var item in plugins)
            {
                item.Scale(scaleX, scaleY, canAnimation);
            }

        }

        /// <summary>
        /// 插件容器拉伸和伸缩
        /// </summary>
        /// <param name="plugin">插件对象</param>
        /// <param name="x">水平伸缩比例</param>
        /// <param name="y">垂直伸缩比例</param>
        /// <param name="canAnimation">是否有动画（默认无动画）</param>
        public void Scale(PluginBase plugin, double x, double y, bool canAnimation = false)
        {
            // Scales a single plugin directly, without touching the panel's stored scale values.
            plugin.Scale(x, y, canAnimation);
        }

        #endregion
        #endregion

        #region 以下为界面右键统一调用方法
        public void ExecuteDockRightPane(PluginBase pluginBase)
        {
            // Context-menu command: it splits the plugin's tab into a new pane, and acts only when
            // the plugin is linked to both a panel and a tab.
            if (pluginBase != null && pluginBase.PluginPanel != null && pluginBase.LayoutContent != null)
            {
                pluginBase.PluginPanel.SplitPaneForContent(pluginBase.LayoutContent);
            }
        }

        public void ExecuteFloat(PluginBase pluginBase)
        {
            // Context-menu command: it floats the plugin's tab through its panel, and acts only
            // when the plugin is linked to both a panel and a tab.
            if (pluginBase != null && pluginBase.PluginPanel != null && pluginBase.LayoutContent != null)
            {
                pluginBase.PluginPanel.FloatContent(pluginBase.LayoutContent);
            }
        }

        public void ExecuteDock(PluginBase pluginBase)
        {
            // Context-menu command: it docks the plugin's tab, and acts only when the tab is an
            // anchorable, since DockAnchorable takes one.
            if (pluginBase != null && pluginBase.PluginPanel != null && pluginBase.LayoutContent != null && pluginBase.LayoutContent is LayoutAnchorable)
            {
                pluginBase.PluginPanel.DockAnchorable(pluginBase.LayoutContent as LayoutAnchorable);
            }
        }

        #endregion
    }
}
