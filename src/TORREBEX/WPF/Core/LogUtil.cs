using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using TORREBEX.WPF.Core;

namespace TORREBEX.WPF.Core
{
    public class LogUtil
    {
        /// <summary>
        /// 判断该文件名中是否包含日期
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsMatch(string str)
        {
            if (string.IsNullOrEmpty(str)) return false;
            string pattern = @"\d{4}-\d{1,2}-\d{1,2}";
            Regex reg = new Regex(pattern);
            return reg.IsMatch(str);
        }

        /// <summary>
        /// 判断该文件名中的日期在特定的范围内
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        private static bool IsMatchDate(string fileName, DateTime dtStart, DateTime dtEnd)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            string pattern = @"\d{4}-\d{1,2}-\d{1,2}";
            string dateText = Regex.Match(fileName, pattern).Value;
            if (string.IsNullOrEmpty(dateText)) return false;
            // "yyyy-M-d" reads a month or day of one or two digits, as the pattern above accepts
            // ("2015-1-12" and "2015-01-12"). A date that does not exist, such as "2015-13-45",
            // throws FormatException up to CopyLogDir, which logs it and rethrows.
            DateTime fileDate = DateTime.ParseExact(dateText, "yyyy-M-d", System.Globalization.CultureInfo.CurrentCulture);
            // The file date is at midnight, so it is compared with dtStart's day: a file dated on
            // the start day belongs to the range. dtEnd's day is kept whenever dtEnd is at or
            // after midnight.
            if (fileDate >= dtStart.Date && fileDate <= dtEnd) return true;
            else return false;
        }

        /// <summary>
        /// 判断两个时间是否是同一天（时、分、秒不相等，比较年月日）
        /// </summary>
        /// <param name="d1"></param>
        /// <param name="d2"></param>
        /// <returns></returns>
        public static bool IsSameDay(DateTime d1, DateTime d2)
        {
            if (DateTime.Equals(d1.Date, d2.Date)) return true;
            else return false;
        }

        /// <summary>
        /// 根据文件名判断是不是指定日志
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool IsAimDay(string fileName, DateTime dt)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            string pattern = @"\d{4}-\d{1,2}-\d{1,2}";
            string aim = Regex.Match(fileName, pattern).Value;
            if (string.IsNullOrEmpty(aim)) return false;
            // The file's date may have a one-digit month or day: "2015-1-12" is 2015-01-12 too.
            DateTime aimDate;
            if (DateTime.TryParseExact(aim, "yyyy-M-d", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out aimDate) && aimDate == dt.Date) return true;
            else return false;
        }

        /// <summary>
        /// 拷贝文件（日志）
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="aimPath"></param>
        public static void CopyLogDir(string srcPath, string aimPath, DateTime dtStart, DateTime dtEnd, string directoryFilter = "")
        {
            try
            {
                // 检查目标目录是否以目录分割字符结束如果不是则添加之
                if (aimPath[aimPath.Length - 1] != Path.DirectorySeparatorChar)
                    aimPath += Path.DirectorySeparatorChar;
                // 判断目标目录是否存在如果不存在则新建之
                if (!Directory.Exists(aimPath))
                    Directory.CreateDirectory(aimPath);
                // 得到源目录的文件列表，该里面是包含文件以及目录路径的一个数组
                string[] fileList = Directory.GetFileSystemEntries(srcPath);
                //遍历所有的文件和目录
                foreach (string file in fileList)
                {
                    //先当作目录处理如果存在这个目录就递归Copy该目录下面的文件
                    if (Directory.Exists(file))
                    {
                        DirectoryInfo subDirectory = new DirectoryInfo(file);
                        // directoryFilter is matched as a substring of one string, so a folder
                        // named "a" is skipped when the filter is "data". With the default empty
                        // filter no folder is skipped, except one whose name is itself empty.
                        if (!directoryFilter.Contains(subDirectory.Name))
                            CopyLogDir(file, aimPath + Path.GetFileName(file), dtStart, dtEnd, directoryFilter);
                    }
                    //否则直接Copy文件
                    else
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        //只拷贝指定日期的文件
                        if (IsMatchDate(fileInfo.Name, dtStart, dtEnd)) File.Copy(file, aimPath + Path.GetFileName(file), true);
                    }
                }
            }
            catch (Exception e)
            {
                UcfContext.LogError(e.ToString(), "拷贝文件发生异常");
                throw;
            }
        }

        /// <summary>
        /// 复制部分日志文件
        /// </summary>
        public static void CopyPartLogDir(string srcPath, string aimPath, string tmpPath, DateTime dtStart, DateTime dtEnd)
        {
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            // Files are picked by dtStart's date alone, so a window that crosses midnight only
            // reads the logs of the first day.
            GetAimFiles(srcPath, tmpPath, dtStart, ref dic);
            foreach (string key in dic.Keys)
            {
                List<string> lstFileNames = dic[key];
                foreach (string srcFileName in lstFileNames)
                {
                    // Each part is appended to aimPath under its key, so keys with several parts
                    // get one merged file. Running this twice into the same aimPath doubles the
                    // content, because the writer appends.
                    InterceptLogFile(srcFileName, aimPath, key, dtStart, dtEnd);
                }
            }
        }

        /// <summary>
        /// 日志压缩
        /// </summary>
        /// <param name="filename">压缩后文件名</param>
        /// <param name="directory">压缩日志目录</param>
        public static void ZipLogFiles(string filename, string directory)
        {
            try
            {
                FastZip fz = new FastZip();
                fz.CreateEmptyDirectories = true;
                // Recursive with an empty file filter, so the whole directory tree goes into the
                // zip, with empty folders kept because of the line above.
                fz.CreateZip(filename, directory, true, "");
                fz = null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 将JAVAScript时间戳转换为C#时间格式
        /// </summary>
        /// <param name="jsTimeStamp"></param>
        /// <returns></returns>
        public static DateTime DateTimeJs2Csharp(long jsTimeStamp)
        {
            // The milliseconds count from 1970-01-01 UTC; the sum is turned into local time with
            // the offset that applies at the timestamp itself (daylight saving included).
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddMilliseconds(jsTimeStamp).ToLocalTime();
        }

        /// <summary>
        /// 复制符合日期的文件
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="tmpPath"></param>
        /// <param name="dt"></param>
        /// <param name="dic"></param>
        public static void GetAimFiles(string srcPath, string tmpPath, DateTime dt, ref Dictionary<string, List<string>> dic)
        {
            if (string.IsNullOrEmpty(srcPath)) return;
            string[] files = Directory.GetFileSystemEntries(srcPath);
            // An empty directory ends this level only. Subfolders are walked depth-first and add
            // to the same dictionary.
            if (files == null || files.Count() == 0) return;
            foreach (string entry in files)
            {
                if (Directory.Exists(entry))
                {
                    GetAimFiles(entry, tmpPath, dt, ref dic);
                }
                else
                {
                    FileInfo fileInfo = new FileInfo(entry);
                    if (IsAimDay(fileInfo.Name, dt))
                    {
                        string pattern = @"\d{4}-\d{1,2}-\d{1,2}";
                        string aim = Regex.Match(fileInfo.Name, pattern).Value;
                        int idx = fileInfo.Name.IndexOf(aim);
                        // The key is the file name cut just after the date plus ".log". For
                        // "app2015-01-12.log.1" the key is "app2015-01-12.log", so rolled parts of
                        // one day, and files of that name in several subfolders, go into one
                        // output file.
                        string strKey = fileInfo.Name.Substring(0, idx + aim.Length) + ".log";
                        //建立临时目录存储日志文件，避拷贝的同时记录日志，导致文件无法读打开
                        if (!Directory.Exists(tmpPath))
                        {
                            Directory.CreateDirectory(tmpPath);
                        }
                        // Each copy is numbered by the files listed so far, so files with the same
                        // name from different subfolders do not overwrite each other.
                        string destPath = System.IO.Path.Combine(tmpPath, dic.Values.Sum(l => l.Count) + "_" + System.IO.Path.GetFileName(entry));
                        // Reading from a copy in tmpPath avoids an open error while the live log
                        // is still being written.
                        File.Copy(entry, destPath, true);
                        if (!dic.ContainsKey(strKey))
                        {
                            List<string> lstFileNames = new List<string>();
                            lstFileNames.Add(destPath);
                            dic.Add(strKey, lstFileNames);
                        }
                        else
                        {
                            dic[strKey].Add(destPath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 拷贝指定日期范围内的日志（精确到分钟）
        /// 日志格式为 2015-01-12 14:25:33 [DEBUG] [模块] 消息
        /// </summary>
        /// <param name="srcFileName"></param>
        /// <param name="destFilePath"></param>
        /// <param name="fileName"></param>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        public static void InterceptLogFile(string srcFileName, string destFilePath, string fileName, DateTime dtStart, DateTime dtEnd)
        {
            //开始时间
            string strStart = dtStart.ToString("yyyy-MM-dd HH:mm");
            //结束时间
            string strEnd = dtEnd.ToString("yyyy-MM-dd HH:mm:ss");

            if (destFilePath[destFilePath.Length - 1] != Path.DirectorySeparatorChar)
                destFilePath += Path.DirectorySeparatorChar;
            // 判断目标目录是否存在如果不存在则新建之
            if (!Directory.Exists(destFilePath))
                Directory.CreateDirectory(destFilePath);

            string destFile = Path.Combine(destFilePath, fileName);
            //带时间的日志行满足条件时，其后不带时间的续行也一并复制
            bool writeFlag = false;
            using (StreamWriter sw = new StreamWriter(destFile, true, System.Text.Encoding.GetEncoding("utf-8")))
            {
                using (StreamReader sr = new StreamReader(srcFileName, System.Text.Encoding.GetEncoding("utf-8")))
                {
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();
                        //匹配日期时间
                        string pattern = @"20\d+-\d{1,2}-\d{1,2}\s+\d{1,2}:\d{1,2}";
                        string line_dt = Regex.Match(line, pattern).Value;
                        // Compares the timestamp text with the bounds as strings, which only
                        // orders them correctly while both use the same zero-padded layout.
                        // line_dt has no seconds, so it is compared with the start minute
                        // ("2015-01-12 14:25" is kept for a start of 14:25:30); lines in the end
                        // minute are kept too.
                        if (!string.IsNullOrEmpty(line_dt) && string.Compare(line_dt, strStart, true) >= 0 && string.Compare(strEnd, line_dt, true) == 1)
                        {
                            sw.WriteLine(line);
                            writeFlag = true;
                        }
                        else if (string.IsNullOrEmpty(line_dt) & writeFlag)
                        {
                            sw.WriteLine(line);
                        }
                        else
                        {
                            writeFlag = false;
                        }
                    }
                }
            }
        }
    }

    public class USdk
    {
        /// <summary>
        /// 日志处理
        /// </summary>
        public Logger logger
        {
            get;
            set;
        }

        public USdk()
        {
            // Each USdk gets its own Logger, so loggers created through one instance cannot be
            // seen by another.
            this.logger = new Logger();
        }
        /// <summary>
        /// 工具类
        /// </summary>
        public IUSdkUtils Utils
        {
            get;
            set;
        }
        /// <summary>
        /// 上下文
        /// </summary>
        public IUSdkContext Current
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 日志管理
    /// </summary>
    public class Logger
    {
        private Dictionary<string, TORREBEX.Log.IHsLogger> logDict;

        /// <summary>
        /// 创建日志管理
        /// </summary>
        public Logger()
        {
            this.logDict = new Dictionary<string, TORREBEX.Log.IHsLogger>();
        }

        /// <summary>
        /// 创建日志类
        /// </summary>
        /// <param name="type"></param>
        public void createLogger(string type)
        {
            if (string.IsNullOrEmpty(type)) return;
            // A type is created once and reused afterwards. Later changes to UcfContext.UserName
            // or WebLogDir do not reach a logger that already exists.
            if (!logDict.ContainsKey(type))
            {
                TORREBEX.Log.HsLogger log = new Log.HsLogger(Log.HSLogType.Local);
                string strUser = string.Empty;
                if (!string.IsNullOrEmpty(UcfContext.UserName))
                {
                    strUser += UcfContext.UserName + ",";
                }
                // For user "bob" and type "home" the logger user is "bob,WebPage_home"; with no
                // user it is just "WebPage_home".
                strUser += "WebPage_" + type;
                log.SetUserName(strUser);
                log.SetLogDir(UcfContext.WebLogDir);
                logDict.Add(type, log);
            }
        }

        /// <summary>
        /// Debug日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="dateTime"></param>
        /// <param name="location"></param>
        public void logDebug(string type, string msg, string dateTime = null, string location = null)
        {
            // Messages for a type that createLogger has not registered are dropped silently. A
            // null type throws ArgumentNullException from ContainsKey.
            TORREBEX.Log.IHsLogger log = getLoggerByType(type);
            if (log == null) return;
            if(!string.IsNullOrEmpty(dateTime))
            {
                // The caller's timestamp goes in front of the message, separated by a comma. The
                // logger still adds its own time as well.
                msg = dateTime + "," + msg;
            }
            log.LogDebug(msg, location);
        }

        /// <summary>
        /// Info日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="location"></param>
        public void logInfo(string type, string msg, string dateTime = null, string location = null)
        {
            TORREBEX.Log.IHsLogger log = getLoggerByType(type);
            if (log == null) return;
            if (!string.IsNullOrEmpty(dateTime))
            {
                msg = dateTime + "," + msg;
            }
            log.LogInfo(msg, location);
        }

        /// <summary>
        /// Warn日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="location"></param>
        public void logWarn(string type, string msg, string dateTime = null, string location = null)
        {
            TORREBEX.Log.IHsLogger log = getLoggerByType(type);
            if (log == null) return;
            if (!string.IsNullOrEmpty(dateTime))
            {
                msg = dateTime + "," + msg;
            }
            log.LogWarn(msg, location);
        }

        /// <summary>
        /// Error日志
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        /// <param name="location"></param>
        public void logError(string type, string msg, string dateTime = null, string location = null)
        {
            TORREBEX.Log.IHsLogger log = getLoggerByType(type);
            if (log == null) return;
            if (!string.IsNullOrEmpty(dateTime))
            {
                msg = dateTime + "," + msg;
            }
            log.LogError(msg, location);
        }

        /// <summary>
        /// 读取日志级别
        /// </summary>
        /// <returns></returns>
        public int getLogLevel()
        {
            string level = System.Configuration.ConfigurationManager.AppSettings["LogLevel"];
            // -1 means LogLevel is not set. A value that is not a number throws FormatException,
            // and one outside the int range throws OverflowException.
            if (string.IsNullOrEmpty(level)) return -1;
            else return Convert.ToInt32(level);
        }

        /// <summary>
        /// 根据日志类型获取日志
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private TORREBEX.Log.IHsLogger getLoggerByType(string type)
        {
            Log.IHsLogger log = null;
            if (this.logDict.ContainsKey(type))
            {
                log = this.logDict[type];
            }
            return log;
        }
    }
}
