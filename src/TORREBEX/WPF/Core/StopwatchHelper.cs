/*
 * Times a sequence of steps through shared static state: Start creates a fresh stopwatch and log,
 * AppendTime records each lap, and Stop shows the total in a message box. AppendTime needs Start
 * first.
 */
using System.Linq;
using System.Text;
using System.Windows;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 秒表帮助类
    /// </summary>
    public class StopwatchHelper
    {
        private static System.Diagnostics.Stopwatch mStopwatch;
        private static System.Text.StringBuilder mMsg;
        private static long mWaitTime = 0;

        /// <summary>
        /// 开始
        /// </summary>
        public static void Start()
        {
            mStopwatch = new System.Diagnostics.Stopwatch();
            mMsg = new System.Text.StringBuilder();

            mWaitTime = 0;
            mStopwatch.Start();
        }
        /// <summary>
        /// 追加时间
        /// </summary>
        /// <param name="logInfo">日志信息</param>
        public static void AppendTime(string logInfo)
        {
            mStopwatch.Stop();
            // The total is the sum of lap times, so time after the last lap is left out.
            mWaitTime += mStopwatch.ElapsedMilliseconds;
            mMsg.Append(logInfo + " 处理时间：" + mStopwatch.ElapsedMilliseconds.ToString() + "毫秒" + "\r\n");
            // Restart zeroes the elapsed time, so each lap counts only from the previous call.
            mStopwatch.Restart();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public static void Stop()
        {
            if (mStopwatch == null) return;
            mStopwatch.Stop();

            // If no lap added any milliseconds, the total falls back to the time since Start.
            if (mWaitTime.ToString() == "0")
            mWaitTime = mStopwatch.ElapsedMilliseconds;
            
            mMsg.Append("总处理时间：" + mWaitTime.ToString() + "毫秒" + "\r\n");

            MessageBox.Show(mMsg.ToString());
        }
    }
}
