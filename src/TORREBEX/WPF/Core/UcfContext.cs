/*
 * Static hub that lazily creates and caches shared services: a logger, a plugin operator, a
 * StatManager, a T2 data handler and an event aggregator, plus a dependency container built in the
 * static constructor. Many members first check CallBack. Once any handler has been added, they
 * forward the call to it under a name string such as "UcfContext.T2" and use its result, and the
 * locally cached objects are bypassed. UserName, set through SetUser, feeds both the logger's user
 * name and the WebLogDir path. The Regist/Get/IsRegistered methods all share the single container.
 */
using TORREBEX.BehaviorStat;
using TORREBEX.Communication;
using TORREBEX.Container;
using TORREBEX.Log;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;

namespace TORREBEX.WPF.Core
{
    public static class UcfContext
    {
        #region Container
        /// <summary>
        /// Runs once before any member is used, so every container call below has an instance to
        /// work on.
        /// </summary>
        static UcfContext()
        {
            if (nresContainer == null)
                nresContainer = new NresContainer();
        }

        /// <summary>
        /// Holds every registration made by RegistObj and InitPluginOper. GetObj and PluginOper
        /// resolve from it.
        /// </summary>
        private static INresContainer nresContainer;

        #endregion

        #region Const
        /// <summary> Location tag of log lines written by the utilities
        /// </summary>
        public const string UI_CTRL_BTN = "UI_CTRL_BTN";

        /// <summary> Multipart form field: {0} field name, {1} value
        /// </summary>
        public const string HttpFormParametersTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";

        /// <summary> Multipart file part header: {0} field name, {1} file name
        /// </summary>
        public const string HttpUploadFileParametersTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";

        /// <summary> Form field carrying the id of an upload
        /// </summary>
        public const string RecognizeResultFieldName = "log_id";

        /// <summary> Form field carrying the uploaded file
        /// </summary>
        public const string InputFieldName = "file";
        #endregion

        #region Var
        /// <summary>
        /// Guards the check-and-create of logger in BizLogger, so concurrent first reads build only
        /// one logger.
        /// </summary>
        private static readonly object _lock_logger = new object();

        private static IHsLogger logger = null;
        /// <summary> 上位机日志记录类
        /// </summary>
        public static IHsLogger BizLogger
        {

            get
            {
                lock (_lock_logger)
                {
                    // With a handler present, the cached logger is ignored. The as-cast yields
                    // null if the handler returns something else, and with several handlers the
                    // last handler's return value is the one used.
                    if (CallBack != null)
                    {
                        return CallBack("UcfContext.BizLogger") as IHsLogger;
                    }

                    if (logger == null)
                    {
                        // CallBack is null on this path, so GetLogger builds an HsLogger for
                        // WpfModel and applies UserName if it is already known.
                        logger = GetLogger(HSLogType.WpfModel);
                    }

                    return logger;
                }
            }
        }


        /// <summary>
        /// The value "Log" acts as a marker: the WebLogDir getter extends the path only while the
        /// field still equals it.
        /// </summary>
        static private string _webLogDir = "Log";

        static public string LogDir
        {
            get
            {
                // Each of these wrappers reads BizLogger again, so they follow the CallBack route
                // whenever a handler exists.
                return BizLogger.LogDir;
            }
        }

        /// <summary> 日志文件目录
        /// </summary>
        static public void SetLogDir(string url)
        {
            BizLogger.SetLogDir(url);
        }

        static public void LogError(string msg, string location = null)
        {
            BizLogger.LogError(msg, location);
        }

        static public void LogWarn(string msg, string location = null)
        {
            BizLogger.LogWarn(msg, location);
        }
        static public void LogDebug(string msg, string location = null)
        {
            BizLogger.LogDebug(msg, location);
        }

        static public void LogInfo(string msg, string location = null)
        {
            BizLogger.LogInfo(msg, location);
        }

        static public void LogException(Exception ex, string location = null)
        {
            BizLogger.LogException(ex, location);
        }

        static public void SetIoLogLevel(HSLogLevel level, Boolean saveToAppConfig = false)
        {
            BizLogger.SetIoLogLevel(level, saveToAppConfig);
        }

        /// <summary> 设置IO记录日志等级
        /// </summary>
        static public HSLogLevel IoLogLevel
        {
            get { return BizLogger.IoLogLevel; }
        }

        #endregion

        #region GetLogger
        static private IHsLogger GetLogger(HSLogType logType)
        {
            if (CallBack != null)
            {
                // Passes logType along so the handler can pick the logger kind.
                return CallBack("UcfContext.GetLogger", logType) as IHsLogger;
            }
            else
            {
                IHsLogger logger = new HsLogger(logType);
                // A user set later through SetUser reaches this logger by way of SetUserName
                // instead.
                if (!string.IsNullOrEmpty(UserName))
                    logger.SetUserName(UserName);
                return logger;
            }

        }
        #endregion

        #region Log

        public static string WebLogDir
        {
            set
            {
                _webLogDir = value;
            }
            get
            {
                if (_webLogDir.Equals("Log"))
                {
                    if (!string.IsNullOrEmpty(UserName))
                    {

                        _webLogDir = Path.Combine(_webLogDir, UserName);

                    }

                    _webLogDir = Path.Combine(_webLogDir, "DroidUpdList");
                }
                // A relative result resolves against the process's current directory.
                return Path.GetFullPath(_webLogDir);
            }
        }


        /// <summary> 删除过期日志
        /// </summary>
        static public void StartDeleteOvertimeLogFiles(List<string> LogDirList, int days = 7)
        {
            // Forwards the directories and the age limit, which defaults to 7 days.
            DeleteLog.LogFilesDelete(LogDirList, days);
        }


        #endregion

        #region Plugin

        public static IPluginOper PluginOper
        {
            get
            {
                // Built on first read and cached, with no lock around the check.
                if (_pluginOper == null)
                    _pluginOper = InitPluginOper();
                return _pluginOper;
            }
        }
        static private IPluginOper _pluginOper = null;

        static private IPluginOper InitPluginOper()
        {
            try
            {
                // Registers PluginOper with a container-controlled lifetime only if nothing is
                // registered yet, so an earlier RegistObj mapping for IPluginOper takes
                // precedence.
                if (nresContainer.IsRegistered<IPluginOper>() == false)
                    nresContainer.RegisterType<IPluginOper, PluginOper>(new ContainerControlledLifetimeManager());

                return nresContainer.Resolve<IPluginOper>();
            }
            catch (Exception e) { throw e; }
        }
        #endregion

        #region State
        static public StatManager StatManager
        {
            get
            {
                // The lock covers only creation, and the instance is returned after the lock is
                // released.
                lock (statLock)
                {
                    if (_statManager == null)
                        _statManager = new StatManager();
                }
                return _statManager;
            }
        }
        private static StatManager _statManager;
        private static readonly object statLock = new object();

        #endregion

        #region T2

        /// <summary>
        /// Reports 0 when T2 is null, for example when a handler returns something that is not an
        /// IT2DataHandler.
        /// </summary>
        public static int T2Status { get { if (T2 != null) return T2.ConnectStatus; else return 0; } }

        static public IT2DataHandler T2
        {
            get
            {
                lock (_lock_t2)
                {
                    // As with BizLogger, a handler's result wins over _t2, and _t2 is neither
                    // created nor read.
                    if (CallBack != null)
                    {
                        return CallBack("UcfContext.T2") as IT2DataHandler;
                    }
                    if (_t2 == null)
                    {

                        // The first creation also points LogHelper's LogT2 and LogMC at BizLogger.
                        // Handlers supplied through CallBack or SetT2SdkData skip this step.
                        _t2 = new T2DataHandler();
                        LogHelper.LogT2 = BizLogger;
                        LogHelper.LogMC = BizLogger;
                    }

                    return _t2;
                }
            }
        }

        static public void SetT2SdkLogDir(string logdir)
        {
            // Writes a static of the T2DataHandler type, not a property of the current _t2
            // instance.
            T2DataHandler.T2SdkLogDir = logdir;
        }

        static public void SetT2SdkData(IT2DataHandler _t2)
        {
            // Replaces the cached handler that T2 returns when no CallBack exists. It takes no
            // lock, and a null argument makes the next T2 read create a new handler.
            UcfContext._t2 = _t2;
        }

        /// <summary>
        /// These three helpers read T2 on every call and dereference it, so a null T2 surfaces here
        /// as an exception.
        /// </summary>
        static public MC2Subscriber GetSubscriber(string name, int timeout = 30000)
        {
            return T2.GetSubscriber(name, timeout);
        }
        static public MC2Subscriber GetSubscriber(string name, SubRouteInfo subRouteInfo, int timeout = 30000)
        {
            return T2.GetSubscriber(name, subRouteInfo, timeout);
        }
        static public MC2Publisher GetPublisher(string name, int msgCount = 10, int timeout = 10000, bool resetNo = false)
        {
            return T2.GetPublisher(name, msgCount, timeout, resetNo);
        }


        static private IT2DataHandler _t2 = null;
        /// <summary>
        /// Assigned only by SetUser, and only when no CallBack handler exists.
        /// </summary>
        static public String UserName { get; private set; }
        static readonly private object _lock_t2 = new object();
        #endregion

        #region User
        static public void SetUser(string userName)
        {
            if (CallBack != null)
            {
                // On this path UserName stays unset locally, so GetLogger and WebLogDir see no
                // user.
                CallBack("UcfContext.SetUser", userName);
            }
            else
            {
                UserName = userName;
                // Reading BizLogger may create the logger first, in which case GetLogger has
                // already applied the new UserName, and it is applied again here.
                if (BizLogger != null)
                    BizLogger.SetUserName(userName);
            }
        }
        #endregion

        #region Event

        public static IEventAggregator EventAggregator
        {
            get
            {
                // Created lazily on first read, with no lock.
                if (_EventAggregator == null)
                    _EventAggregator = new EventAggregation.EventAggregator();
                return _EventAggregator;
            }
        }

        static IEventAggregator _EventAggregator = null;



        static public void EventSubscribe(this PluginBase plugin)
        {
            if (CallBack != null)
            {
                CallBack("PluginBase.EventSubscribe", plugin);
            }
            else
                EventAggregator.Subscribe(plugin, plugin.PluginID);
        }

        static public void EventUnsubscribe(this PluginBase plugin)
        {
            if (CallBack != null)
            {
                CallBack("PluginBase.EventUnsubscribe", plugin);
            }
            else
                EventAggregator.Unsubscribe(plugin);
        }

        /// <summary>
        /// Sends value from the source plugin's ID to the listed target IDs. Whether an empty
        /// target list means every subscriber depends on the aggregator.
        /// </summary>
        static public void EventPublish<T>(this PluginBase srcPlugin, T value, params string[] targetPluginIDs)
        {
            if (CallBack != null)
            {
                CallBack("PluginBase.EventPublish", srcPlugin, value, targetPluginIDs);
            }
            else
                EventAggregator.Publish<T>(value, false, srcPlugin.PluginID, targetPluginIDs);
        }

        static public void EventPublish<T>(this PluginBase srcPlugin, T value, bool curWndHands, params string[] targetPluginIDs)
        {
            if (CallBack != null)
            {
                CallBack("PluginBase.EventPublish", srcPlugin, value, curWndHands, targetPluginIDs);
            }
            else
            {
                IEnumerable<string> targetIDs = null;
                // With curWndHands, the targets come from the plugin's float window. If that list
                // is null and no explicit targets exist, the method returns without publishing. If
                // the list exists, it is merged with the explicit targets, and Union drops
                // duplicates: window {A,B} plus targets {B,C} gives {A,B,C}.
                if (curWndHands)
                {
                    var curWndPluginIDList = srcPlugin.GetFloatWindowPluginIds();
                    if (curWndPluginIDList == null)
                    {
                        if (targetPluginIDs != null && targetPluginIDs.Count() > 0)
                            targetIDs = targetPluginIDs;
                        else
                            return;
                    }
                    else
                        targetIDs = curWndPluginIDList.Union(targetPluginIDs);
                }
                else
                    targetIDs = targetPluginIDs;

                // The null-conditional keeps a null target set as null rather than calling ToArray
                // on it.
                EventAggregator.Publish<T>(value, false, srcPlugin.PluginID, targetIDs?.ToArray());
            }
        }

        #endregion

        #region CallBack

        /// <summary>
        /// Handlers can only be added; no member here removes them. After the first
        /// AddEventHandler, every routed member above goes through the handlers for the rest of the
        /// process.
        /// </summary>
        private static event MethodInvokeLisener CallBack;
        static public void AddEventHandler(MethodInvokeLisener methodInvokeLisener)
        {
            // A null argument is ignored, so it never turns CallBack routing on.
            if (methodInvokeLisener != null)
            {
                CallBack += methodInvokeLisener;
            }
        }

        #endregion
        #region Container Method

        static public bool RegistObj<T>(EnumLifeTime lifeTime = EnumLifeTime.Multi, string name = null)
        {
            try
            {
                // Multi registers the type without a lifetime manager, which leaves the
                // container's default. Any other value uses a container-controlled lifetime, so
                // every resolve of that registration returns one shared instance.
                if (lifeTime == EnumLifeTime.Multi)
                    nresContainer.RegisterType(typeof(T), name);
                else
                    nresContainer.RegisterType(typeof(T), name, new ContainerControlledLifetimeManager());

                // Returns true on success. A failed registration throws instead of returning
                // false.
                return true;
            }
            catch (Exception e) { throw e; }
        }



        public static bool RegistObj<TFrom, TTo>(EnumLifeTime lifeTime = EnumLifeTime.Multi, string name = null)
        {
            try
            {
                if (lifeTime == EnumLifeTime.Multi)
                {
                    // Passing null as the lifetime manager selects the container's default, which
                    // is the same meaning as Multi in the single-type overload.
                    nresContainer.RegisterType(typeof(TFrom), typeof(TTo), name, null);
                }
                else
                    nresContainer.RegisterType(typeof(TFrom), typeof(TTo), name, new ContainerControlledLifetimeManager());

                return true;
            }
            catch (Exception e) { throw e; }
        }

        static public bool RegistObj(Type TFrom, Type TTo, EnumLifeTime lifeTime = EnumLifeTime.Multi, string name = null)
        {
            try
            {
                if (lifeTime == EnumLifeTime.Multi)
                {
                    nresContainer.RegisterType(TFrom, TTo, name);
                }
                else
                    nresContainer.RegisterType(TFrom, TTo, name, new ContainerControlledLifetimeManager());

                return true;
            }
            catch (Exception e) { throw e; }
        }

        static public T GetObj<T>(string name = null)
        {
            try
            {
                // A null name resolves the unnamed registration of T, and a named one requires the
                // same name that RegistObj used.
                return nresContainer.Resolve<T>(name);
            }
            catch (Exception e) { throw e; }
        }

        static public bool IsRegistered<T>(string name = null)
        {
            return nresContainer.IsRegistered<T>(name);
        }

        static public bool IsRegistered(Type type, string name = null)
        {
            return nresContainer.IsRegistered(type, name);
        }

        #endregion

        #region DebugTime


        /// <summary>
        /// The baseline for the total elapsed time that OutTime reports. StartTime resets it.
        /// </summary>
        private static int initTick = Environment.TickCount;


        /// <summary>
        /// The baseline for the time since the previous OutTime or StartTime. OutTime moves it
        /// forward after each line.
        /// </summary>
        static private int startTick = Environment.TickCount;

        /// <summary>
        /// Both baselines are reset together, so the next OutTime prints equal totals and steps.
        /// </summary>
        static public void StartTime(string runInfo = "")
        {
            initTick = Environment.TickCount;
            startTick = Environment.TickCount;
            Trace.WriteLine("ThreadID:" + Thread.CurrentThread.ManagedThreadId.ToString() + ">>>" + runInfo);
        }

        static public void OutTime(string runInfo)
        {
            // Started at tick 1000, a call at 1250 prints 250>>>250 and a later call at 1400
            // prints 400>>>150. Both values are in milliseconds of Environment.TickCount.
            Trace.WriteLine("ThreadID:" + DateTime.Now.ToString("[HH:mm:ss.fff]") + Thread.CurrentThread.ManagedThreadId.ToString() + ">>>" + runInfo + ">>>" + (Environment.TickCount - initTick).ToString() + ">>>" + (Environment.TickCount - startTick).ToString());
            startTick = Environment.TickCount;
        }
        #endregion
    }
}
