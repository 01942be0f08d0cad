// Stand-in for the maker's TORREBEX.Log logger: dated log files under LogDir, level filter, optional off-thread writing.
using System;
using System.IO;
using System.Threading.Tasks;

namespace TORREBEX.Log
{
    /// <summary>
    /// How a logger writes: ASYN_ONLY off the caller's thread, the others on it.
    /// </summary>
    public enum HSLogType
    {
        Local,
        WpfModel,
        ASYN_ONLY
    }

    /// <summary>
    /// Lowest level a logger writes.
    /// </summary>
    public enum HSLogLevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR
    }

    /// <summary>
    /// SIMPLE writes the exception's type and message, DETAIL also its stack.
    /// </summary>
    public enum HSLogFormat
    {
        SIMPLE,
        DETAIL
    }

    public interface IHsLogger
    {
        string LogDir { get; }
        HSLogLevel IoLogLevel { get; }
        void SetLogDir(string dir);
        void SetUserName(string userName);
        void SetIoLogLevel(HSLogLevel level, bool saveToAppConfig);
        void LogError(string msg, string location);
        void LogWarn(string msg, string location);
        void LogDebug(string msg, string location);
        void LogInfo(string msg, string location);
        void LogException(Exception ex, string location);
    }

    /// <summary>
    /// Appends lines "yyyy-MM-dd HH:mm:ss [LEVEL] [user] [location] msg" to LogDir/[user_]yyyy-MM-dd.log.
    /// </summary>
    public class HsLogger : IHsLogger
    {
        private static readonly object fileLock = new object();
        private readonly HSLogType logType;
        private readonly object queueLock = new object();
        private Task tail = Task.FromResult(0);
        private string userName;

        public HsLogger(HSLogType logType)
        {
            this.logType = logType;
            LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
        }

        public string LogDir { get; private set; }

        public HSLogLevel IoLogLevel { get; private set; }

        public void SetLogDir(string dir)
        {
            LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);
        }

        public void SetUserName(string userName)
        {
            this.userName = userName;
        }

        public void SetIoLogLevel(HSLogLevel level, bool saveToAppConfig)
        {
            IoLogLevel = level;
        }

        public void LogError(string msg, string location) => Write(HSLogLevel.ERROR, msg, location);

        public void LogWarn(string msg, string location) => Write(HSLogLevel.WARN, msg, location);

        public void LogDebug(string msg, string location) => Write(HSLogLevel.DEBUG, msg, location);

        public void LogInfo(string msg, string location) => Write(HSLogLevel.INFO, msg, location);

        public void LogException(Exception ex, string location) => LogException(ex, location, HSLogFormat.SIMPLE);

        public void LogException(Exception ex, string location, HSLogFormat format)
        {
            Write(HSLogLevel.ERROR, format == HSLogFormat.DETAIL ? ex.ToString() : ex.GetType().FullName + ": " + ex.Message, location);
        }

        private void Write(HSLogLevel level, string msg, string location)
        {
            if (level < IoLogLevel)
                return;
            DateTime now = DateTime.Now;
            string dir = LogDir;
            string user = userName;
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] [{2}] [{3}] {4}{5}", now, level, user, location, msg, Environment.NewLine);
            string file = Path.Combine(dir, (string.IsNullOrEmpty(user) ? "" : user + "_") + now.ToString("yyyy-MM-dd") + ".log");
            if (logType != HSLogType.ASYN_ONLY)
            {
                Append(dir, file, line);
                return;
            }
            lock (queueLock)
            {
                tail = tail.ContinueWith(t => Append(dir, file, line), TaskScheduler.Default);
            }
        }

        private static void Append(string dir, string file, string line)
        {
            lock (fileLock)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(file, line);
            }
        }
    }
}
