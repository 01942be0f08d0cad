/*
 * Checks LogUtil's date handling and file work. It tests which names carry a date, how a name or
 * two times are matched to the same day, and how JavaScript millisecond times are converted. It
 * also covers copying whole dated files in a range, cutting dated files down to the lines inside a
 * time range, and zipping a folder tree with SharpZipLib. Source and destination folders come from
 * TempDir and are removed at the end of each test.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Date rules, copying and cutting of log files, and zipping.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class LogUtilTests
    {
        [Fact]
        public void Date_rules_of_file_names_and_times()
        {
            // A date in a name may have a one-digit month and day, so 2020-1-2 matches, while a
            // name without a date, or null, does not.
            Assert.True(LogUtil.IsMatch("app2020-1-2.log"));
            Assert.False(LogUtil.IsMatch("app.log"));
            Assert.False(LogUtil.IsMatch(null));

            // Text after .log, as in a rolled .log.1 file, still counts, and only the day part of
            // the time is compared.
            Assert.True(LogUtil.IsAimDay("app2020-01-02.log.1", new DateTime(2020, 1, 2, 15, 0, 0)));
            Assert.True(LogUtil.IsAimDay("app2020-1-2.log", new DateTime(2020, 1, 2)));

            Assert.True(LogUtil.IsSameDay(new DateTime(2020, 1, 2, 1, 0, 0), new DateTime(2020, 1, 2, 23, 0, 0)));
            Assert.False(LogUtil.IsSameDay(new DateTime(2020, 1, 2, 10, 0, 0), new DateTime(2020, 1, 3, 10, 0, 0)));
            Assert.True(LogUtil.IsSameDay(new DateTime(2020, 1, 2, 0, 30, 0), new DateTime(2020, 1, 2, 10, 0, 0)));
        }

        [Fact]
        public void DateTimeJs2Csharp_turns_milliseconds_since_1970_into_local_time()
        {
            // The expected values are built with DateTimeOffset, so the test holds in any local
            // time zone.
            long ms = 1577934245000; // 2020-01-02 03:04:05 UTC
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(0).LocalDateTime, LogUtil.DateTimeJs2Csharp(0));
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime, LogUtil.DateTimeJs2Csharp(ms));
        }

        [Fact]
        public void CopyLogDir_copies_the_files_dated_in_the_range_from_the_start_day_on_and_skips_filtered_folders()
        {
            using (var src = new TempDir())
            using (var dst = new TempDir())
            {
                src.File("a2020-01-02.log", "in");
                src.File(Path.Combine("sub", "b2020-01-03.log"), "in");
                src.File(Path.Combine("skip", "c2020-01-02.log"), "filtered");
                src.File("d2020-01-05.log", "out");
                src.File("e.log", "undated");

                // The range runs from 2 Jan 10:00 to 3 Jan 12:00. Files for 2 and 3 Jan are copied
                // whole even though the range starts mid-day. The 5 Jan file, the undated e.log
                // and the folder matched by the filter skip are all left out.
                LogUtil.CopyLogDir(src.Path, Path.Combine(dst.Path, "out"), new DateTime(2020, 1, 2, 10, 0, 0), new DateTime(2020, 1, 3, 12, 0, 0), "skip");

                // Paths are made relative to dst and given forward slashes, so the comparison does
                // not depend on the path separator.
                string[] copied = Directory.GetFiles(dst.Path, "*", SearchOption.AllDirectories)
                    .Select(f => f.Substring(dst.Path.Length + 1).Replace('\\', '/')).OrderBy(f => f).ToArray();
                // The target folder out did not exist beforehand and is created, and the sub
                // folder layout is kept.
                Assert.Equal(new[] { "out/a2020-01-02.log", "out/sub/b2020-01-03.log" }, copied);
            }
        }

        [Fact]
        public void CopyLogDir_logs_and_rethrows_a_date_it_cannot_parse()
        {
            using (var src = new TempDir())
            using (var dst = new TempDir())
            {
                // Month 13 reaches date parsing, which fails, so CopyLogDir logs the
                // FormatException and rethrows it.
                src.File("a2020-13-45.log", "x");
                Assert.Throws<FormatException>(() => LogUtil.CopyLogDir(src.Path, dst.Path, DateTime.MinValue, DateTime.MaxValue));
                Assert.Contains("[拷贝文件发生异常] System.FormatException", BizLog.Text());
            }
        }

        [Fact]
        public void CopyPartLogDir_keeps_the_lines_inside_the_range_and_merges_rolled_parts()
        {
            using (var src = new TempDir())
            using (var work = new TempDir())
            {
                // A line that starts with a time decides whether it and the untimed continuation
                // lines after it are kept. The 09:59:30 and 10:30 lines are dropped along with
                // their continuations, while the 10:05 line is kept with its continuation.
                src.File("app2020-01-02.log",
                    "2020-01-02 09:59:30 [INFO] before\n" +
                    "2020-01-02 10:05:00 [INFO] inside\n" +
                    "  continuation\n" +
                    "2020-01-02 10:30:00 [INFO] after\n" +
                    "  dropped continuation\n");
                // Rolled parts of the same day in subfolders, including ones that share a file
                // name, are merged into the single app2020-01-02.log in the output, and rolled
                // appears only once.
                src.File(Path.Combine("sub", "app2020-01-02.log.1"), "2020-01-02 10:10:00 [INFO] rolled\n");
                src.File(Path.Combine("sub2", "app2020-01-02.log.1"), "2020-01-02 10:11:00 [INFO] same name\n");
                src.File("app2020-01-03.log", "2020-01-03 10:05:00 [INFO] other day\n");
                string outDir = Path.Combine(work.Path, "out");

                // The tmp folder is a working area kept separate from the output folder.
                LogUtil.CopyPartLogDir(src.Path, outDir, Path.Combine(work.Path, "tmp"),
                    new DateTime(2020, 1, 2, 10, 0, 0), new DateTime(2020, 1, 2, 10, 20, 0));

                // Only one file is produced, because the 3 Jan file falls outside the day of the
                // range.
                Assert.Equal(new[] { "app2020-01-02.log" }, Directory.GetFiles(outDir).Select(Path.GetFileName).ToArray());
                string text = File.ReadAllText(Path.Combine(outDir, "app2020-01-02.log"));
                // Line endings are normalised here because the output may use CRLF.
                Assert.Contains("inside\n  continuation\n", text.Replace("\r\n", "\n"));
                Assert.Single(text.Split('\n'), l => l.Contains("rolled"));
                Assert.Contains("same name", text);
                Assert.DoesNotContain("before", text);
                Assert.DoesNotContain("after", text);
                Assert.DoesNotContain("dropped", text);
            }
        }

        [Fact]
        public void ZipLogFiles_zips_the_whole_folder_tree()
        {
            using (var dir = new TempDir())
            using (var zipDir = new TempDir())
            {
                dir.File("a.log", "a");
                dir.File(Path.Combine("1", "b.log"), "b");
                Directory.CreateDirectory(Path.Combine(dir.Path, "empty"));
                string zip = Path.Combine(zipDir.Path, "logs.zip");

                LogUtil.ZipLogFiles(zip, dir.Path);

                using (var zf = new ZipFile(zip))
                {
                    string[] names = zf.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray();
                    // Entries use forward slashes relative to the zipped folder, and an empty
                    // folder is kept as an entry that ends in a slash.
                    Assert.Equal(new[] { "1/b.log", "a.log", "empty/" }, names);
                }
            }
        }
    }
}
