/*
 * Deletes old log files from a list of directories. LogFilesDelete turns the day count into a
 * cutoff at local midnight and passes each existing directory to DeleteLogFiles. DeleteLogFiles
 * removes files whose names pass LogUtil.IsMatch and were last written before the cutoff, then
 * recurses into subdirectories.
 */
using TORREBEX.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORREBEX.Container;

namespace TORREBEX.WPF.Core
{
    public class DeleteLog
    {
        /// <summary>
        /// Returns at once for a null or empty list or negative days; with days = 0 the cutoff is
        /// today's midnight.
        /// </summary>
        public static void LogFilesDelete(List<string> LogDirList, int days = 7)
        {
            if (LogDirList == null || LogDirList.Count <= 0 || days < 0)
                return;

            try
            {
                var numDay = days * -1;
                var deleteDay = DateTime.Now.AddDays(numDay);
                // Example: at 15:30 on day 10 with days = 7, deleteDay is day 3 at 15:30, and this
                // truncates it to day 3 at 00:00.
                var day = new DateTime(deleteDay.Year, deleteDay.Month, deleteDay.Day, 0, 0, 0);
                foreach (var LogDir in LogDirList)
                {
                    if (!Directory.Exists(LogDir))
                    {
                        // A missing directory is skipped instead of throwing.
                        continue;
                    }
                    DeleteLogFiles(LogDir, day);

                }
            }
            catch (Exception ex)
            {
                UcfContext.LogInfo("日志删除失败：" + ex.ToString(), UcfContext.UI_CTRL_BTN);
            }
        }

        /// <summary>
        /// 删除目录及其子目录中在指定日期之前修改的日志文件。
        /// </summary>
        /// <param name="LogFolder">目录文件路径</param>
        /// <param name="date">截止日期，早于该日期的日志文件将被删除</param>
        private static void DeleteLogFiles(string LogFolder, DateTime date)
        {
            var target = new DirectoryInfo(LogFolder);
            FileInfo[] fileInfos = target.GetFiles();
            foreach (FileInfo fileInfo in fileInfos)
            {
                if (!LogUtil.IsMatch(fileInfo.Name))
                    continue;

                // The comparison is strict, so a file written exactly at the cutoff is kept.
                if (fileInfo.LastWriteTime.CompareTo(date) < 0)
                {
                    try
                    {
                        fileInfo.Delete();
                    }
                    catch (Exception ex)
                    {
                        // A failure on one file is logged, and the loop goes on with the rest.
                        UcfContext.LogError(String.Format("删除文件【{0}】失败，异常：{1}", fileInfo.FullName, ex), null);
                    }
                }
            }
            var direInfos = target.GetDirectories();
            foreach (var subDirectory in direInfos)
            {
                // An exception from listing a folder propagates up to LogFilesDelete's catch,
                // which ends the whole run.
                DeleteLogFiles(subDirectory.FullName, date);
            }
        }
    }
}
