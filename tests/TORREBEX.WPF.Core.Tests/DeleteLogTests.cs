/*
 * Checks the removal of old log files through UcfContext.StartDeleteOvertimeLogFiles and
 * DeleteLog.LogFilesDelete. Each file is given a time around a cutoff, and the test checks which
 * files are gone. Only names that carry a date are deleted, as the undated readme.log shows by
 * surviving.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Deletion of dated log files older than a number of days.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class DeleteLogTests
    {
        /// <summary>
        /// The cutoff is midnight seven days ago. With days = 7, a file timed one minute before it
        /// is deleted and a file timed one minute after it stays.
        /// </summary>
        private static readonly DateTime Cutoff = DateTime.Today.AddDays(-7);

        [Fact]
        public void StartDeleteOvertimeLogFiles_deletes_old_dated_files_in_every_listed_folder()
        {
            using (var a = new TempDir())
            using (var b = new TempDir())
            {
                string oldA = a.File("app2020-01-01.log", "x", Cutoff.AddMinutes(-1));
                string oldNested = a.File(Path.Combine("sub", "app2020-01-02.log"), "x", Cutoff.AddDays(-3));
                string oldB = b.File("biz2020-01-03.txt", "x", Cutoff.AddDays(-30));
                string recent = a.File("app2020-01-04.log", "x", Cutoff.AddMinutes(1));
                string undated = a.File("readme.log", "x", Cutoff.AddDays(-30));

                // A folder in the list that does not exist is passed over, and the other folders,
                // subfolders included, are still cleaned.
                UcfContext.StartDeleteOvertimeLogFiles(new List<string> { a.Path, Path.Combine(a.Path, "missing"), b.Path }, 7);

                Assert.False(File.Exists(oldA));
                Assert.False(File.Exists(oldNested));
                Assert.False(File.Exists(oldB));
                Assert.True(File.Exists(recent));
                Assert.True(File.Exists(undated));
            }
        }

        [Fact]
        public void Days_zero_deletes_everything_before_today_and_negative_days_nothing()
        {
            using (var dir = new TempDir())
            {
                string yesterday = dir.File("app2020-01-01.log", "x", DateTime.Today.AddMinutes(-1));
                string today = dir.File("app2020-01-02.log", "x", DateTime.Today.AddMinutes(1));

                // A negative day count deletes nothing.
                DeleteLog.LogFilesDelete(new List<string> { dir.Path }, -1);
                Assert.True(File.Exists(yesterday));

                // Zero days moves the cutoff to the start of today. A file timed one minute before
                // midnight is deleted, and one timed a minute after is kept.
                DeleteLog.LogFilesDelete(new List<string> { dir.Path }, 0);
                Assert.False(File.Exists(yesterday));
                Assert.True(File.Exists(today));
            }
        }
    }
}
