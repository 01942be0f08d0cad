/*
 * Checks the business logger behind UcfContext and the web-page Logger used through USdk. Lines
 * are read back from the log folder with BizLog.Text. A fresh BizLog.Marker in each message stops
 * a test from matching lines written earlier. Static settings such as LogDir, IoLogLevel and
 * WebLogDir are restored in finally blocks, because the other UcfContext tests share them.
 */
using System;
using System.IO;
using TORREBEX.Log;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// The business logger behind UcfContext, and the web-page loggers of USdk.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class LoggingTests
    {
        [Fact]
        public void Log_calls_reach_the_business_logger_in_the_set_folder_with_the_users_name()
        {
            string old = UcfContext.LogDir;
            using (var dir = new TempDir())
            {
                try
                {
                    // SetLogDir has to come before any writing so that the lines land in the
                    // temporary folder.
                    UcfContext.SetLogDir(dir.Path);
                    UcfContext.SetUser("alice");
                    string m = BizLog.Marker();
                    UcfContext.LogInfo("info " + m, "here");
                    UcfContext.LogError("error " + m);
                    UcfContext.LogException(new InvalidOperationException("boom " + m), "there");

                    string log = BizLog.Text(dir.Path);
                    // A line reads [LEVEL] [user] [location] message, and without a location the
                    // brackets stay empty, as the ERROR line shows.
                    Assert.Contains("[INFO] [alice] [here] info " + m, log);
                    Assert.Contains("[ERROR] [alice] [] error " + m, log);
                    // Only the exception's message is checked here, not its layout.
                    Assert.Contains("boom " + m, log);
                    Assert.Equal(dir.Path, UcfContext.LogDir);
                }
                finally
                {
                    UcfContext.SetLogDir(old);
                }
            }
        }

        [Fact]
        public void SetIoLogLevel_keeps_lines_below_the_level_out()
        {
            try
            {
                // At WARN, the DEBUG and INFO calls write nothing, while WARN still writes.
                UcfContext.SetIoLogLevel(HSLogLevel.WARN);
                string m = BizLog.Marker();
                UcfContext.LogDebug("debug " + m);
                UcfContext.LogInfo("info " + m);
                UcfContext.LogWarn("warn " + m);

                string log = BizLog.Text();
                Assert.Equal(HSLogLevel.WARN, UcfContext.IoLogLevel);
                Assert.DoesNotContain("debug " + m, log);
                Assert.DoesNotContain("info " + m, log);
                Assert.Contains("warn " + m, log);
            }
            finally
            {
                // The level is set back to DEBUG so that later tests' debug and info lines are
                // written again.
                UcfContext.SetIoLogLevel(HSLogLevel.DEBUG);
            }
        }

        [Fact]
        public void Web_page_logger_writes_each_created_type_under_the_web_log_folder()
        {
            using (var dir = new TempDir())
            {
                try
                {
                    UcfContext.SetUser("alice");
                    UcfContext.WebLogDir = dir.Path;
                    var sdk = new USdk();
                    // Only types created with createLogger are written, so the never-created type
                    // other is dropped without an error.
                    sdk.logger.createLogger("home");
                    string m = BizLog.Marker();
                    sdk.logger.logDebug("home", "debug " + m);
                    sdk.logger.logWarn("home", "warn " + m, "12:00:01", "page");
                    sdk.logger.logError("other", "dropped " + m);

                    string log = BizLog.Text(dir.Path);
                    Assert.Contains("WebPage_home] [] debug " + m, log);
                    // The web line adds WebPage_<type> after the user and puts the page in the
                    // location field. The given time comes before the message, followed by a
                    // comma.
                    Assert.Contains("[WARN] [alice,WebPage_home] [page] 12:00:01,warn " + m, log);
                    Assert.DoesNotContain("dropped " + m, log);
                }
                finally
                {
                    // WebLogDir is set back to the folder name Log for the tests that follow.
                    UcfContext.WebLogDir = "Log";
                }
            }
        }

        [Fact]
        public void A_web_page_logger_keeps_the_folder_it_was_created_with()
        {
            using (var first = new TempDir())
            using (var second = new TempDir())
            {
                try
                {
                    var logger = new Logger();
                    UcfContext.WebLogDir = first.Path;
                    // The folder is taken when a type is first created. A second createLogger for
                    // the same type keeps that folder, so the line lands in first.
                    logger.createLogger("kept");
                    UcfContext.WebLogDir = second.Path;
                    logger.createLogger("kept");
                    string m = BizLog.Marker();
                    logger.logInfo("kept", m);

                    Assert.Contains(m, BizLog.Text(first.Path));
                    Assert.DoesNotContain(m, BizLog.Text(second.Path));
                }
                finally
                {
                    UcfContext.WebLogDir = "Log";
                }
            }
        }

        [Fact]
        public void getLogLevel_reads_LogLevel_from_the_app_settings()
        {
            // getLogLevel reads LogLevel from the test host's app settings, which must therefore
            // give 3.
            Assert.Equal(3, new Logger().getLogLevel());
        }
    }
}
