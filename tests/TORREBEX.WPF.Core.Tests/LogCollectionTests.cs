/*
 * Covers LogCollectionHandler. Start connects a T2DataHandler and subscribes it to the log topic,
 * while UpdateStatus and GetQueryStatusInfo call the server over HTTP. A request published on the
 * bus leads, once it is agreed to, to a status post and then a zip upload. The flow tests drive
 * that whole path: they publish a packed request filtered by user ID, invoke the private
 * agree-once handler, and wait for both HTTP requests and for the work folder to be removed.
 * Results are read from the LoopbackServer's recorded requests and from the business log text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json.Linq;
using TORREBEX.Communication;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// Start of the log collection on the message bus, and the upload status calls to the server.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class LogCollectionTests
    {
        /// <summary>
        /// Every field is filled because Start logs and stops when one is empty, as the
        /// missing-field test shows with an empty Token. Each test passes its own user ID, so its
        /// log lines can be told apart from those of other tests.
        /// </summary>
        private static LogStartInfo Info(string userId) => new LogStartInfo
        {
            ConfigFile = "client.ini",
            Address = "127.0.0.1:1",
            UserID = userId,
            LogDirList = new List<string>(),
            Token = "abc"
        };

        [Fact]
        public void Start_connects_and_subscribes_to_the_log_topic()
        {
            var t2 = new T2DataHandler();
            try
            {
                LogCollectionHandler.Start(Info("u-start"), t2);

                Assert.True(t2.Initialed);
                Assert.Equal("client.ini", t2.ConfigFile);
                Assert.True(t2.Connected);
                // Once the subscription is done, the business log gets a line that names
                // ICC_LogTopicFullName.
                Assert.Contains("ICC对象订阅主题（" + ConstantDef.ICC_LogTopicFullName + "）完成", BizLog.Text());
            }
            finally
            {
                t2.Dispose();
            }
        }

        [Fact]
        public void Start_with_a_missing_field_logs_and_does_not_connect()
        {
            var t2 = new T2DataHandler();
            LogStartInfo info = Info("u-missing");
            // An empty Token is enough to make Start log the empty-argument message and return
            // without connecting.
            info.Token = "";

            LogCollectionHandler.Start(info, t2);

            Assert.False(t2.Connected);
            Assert.Contains("[" + ConstantDef.LogMethodName + "] ICC对象启动传入参数有空值", BizLog.Text());
        }

        [Fact]
        public void Start_logs_and_rethrows_a_failed_connection()
        {
            var t2 = new T2DataHandler();
            // Disposing the T2DataHandler beforehand makes the connection fail, so Start logs the
            // failure and throws T2CommunicationException.
            t2.Dispose();

            Assert.Throws<T2CommunicationException>(() => LogCollectionHandler.Start(Info("u-fail"), t2));
            Assert.Contains("ICC对象创建T2连接失败", BizLog.Text());
        }

        /// <summary>
        /// Publishes a request for the user's logs of [from, to] on the bus, agrees to it once, and gives what the
        /// server received.
        /// </summary>
        private static Received[] AgreedRequest(string userId, string logDir, DateTime from, DateTime to)
        {
            var t2 = new T2DataHandler();
            using (var server = new LoopbackServer("{\"err_no\":0,\"err_info\":\"\",\"data\":null}"))
            {
                LogStartInfo info = Info(userId);
                info.Address = server.Address;
                info.LogDirList.Add(logDir);
                LogCollectionHandler.Start(info, t2);
                // The request carries its range as milliseconds since 1970, built from local times
                // through DateTimeOffset, and LogUtil.DateTimeJs2Csharp turns these back into
                // local times.
                long ms(DateTime d) => new DateTimeOffset(d).ToUnixTimeMilliseconds();
                string json = new JObject { { "id", 77 }, { "user_id", userId }, { "start_time", ms(from) }, { "end_time", ms(to) } }.ToString();
                // The JSON request is packed under ConstantDef.MC2DataField, next to an extra
                // field named other.
                byte[] data = T2Packer.Pack(new[] { "other", ConstantDef.MC2DataField }, new[] { 83, 83 }, new[] { "x", json });
                try
                {
                    // The message header maps ConstantDef.MC2MsgDataFilter to the user ID, which
                    // matches the UserID given to Start. Wait raises any error from delivery as an
                    // AggregateException.
                    t2.GetPublisher(ConstantDef.ICC_LogTopicFullName, 1, 1000, false).Publish(data, new Dictionary<string, string> { { ConstantDef.MC2MsgDataFilter, userId } }).Wait();
                }
                catch (AggregateException)
                {
                    // The consent window needs a WPF application; its "agree once" button is pressed below.
                }
                // The handler gathers logs in this folder under the application base directory,
                // and the folder must be gone when the flow ends.
                string work = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConstantDef.LogFilename_Dir);
                // Invokes the private handler behind the agree-once button by reflection, with no
                // arguments, just as a button press would. If the method is renamed, this line
                // breaks.
                typeof(LogCollectionHandler).GetMethod("LogCollection_OnceAgreeEvent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                // Polls every 50 ms for at most 200 rounds, about ten seconds, until the server
                // holds two requests and the work folder has been deleted.
                for (int i = 0; i < 200 && (server.Requests.Count < 2 || Directory.Exists(work)); i++)
                    Thread.Sleep(50);
                t2.Dispose();
                // The folder is checked after the wait, so a folder left behind by the upload
                // fails the test.
                Assert.False(Directory.Exists(work));
                return server.Requests.ToArray();
            }
        }

        [Fact]
        public void A_request_on_the_bus_agreed_once_reports_the_status_and_uploads_the_logs_of_its_range()
        {
            using (var logs = new TempDir())
            {
                logs.File("app2024-05-01.log", "2024-05-01 09:00:00 before\n2024-05-01 10:30:00 inside\n");

                // The range runs from 10:00 to 11:00 on one day, and only the 10:30 line lies
                // inside it.
                Received[] r = AgreedRequest("u-bus", logs.Path, new DateTime(2024, 5, 1, 10, 0, 0), new DateTime(2024, 5, 1, 11, 0, 0));

                Assert.Equal(2, r.Length);
                Assert.Equal(ConstantDef.UpdateStatus_ReqPath, r[0].Path);
                // The first request reports upload_status 0, and the upload follows as the second
                // request.
                Assert.Equal(0, (int)JObject.Parse(r[0].BodyText)["upload_status"]);
                Assert.Equal(ConstantDef.UploadFile_ReqPath, r[1].Path);
                Assert.Contains("name=\"log_id\"\r\n\r\n77\r\n", r[1].BodyText);
                // The zip name is the user ID, then the start and end as yyyyMMdd HHmm joined by a
                // dash, then _log.zip, which gives u-bus_20240501 1000-20240501 1100_log.zip.
                Assert.Contains("filename=\"u-bus_20240501 1000-20240501 1100_log.zip\"", r[1].BodyText);
            }
        }

        [Fact]
        public void A_request_across_days_uploads_the_files_of_both_days_from_the_subfolders_of_a_log_folder()
        {
            using (var logs = new TempDir())
            {
                // The files sit two folders deep, so the search has to go into subfolders.
                logs.File(Path.Combine("123456", "201908", "app2024-05-01.log"), "first day");
                logs.File(Path.Combine("123456", "201908", "app2024-05-02.log"), "second day");
                logs.File(Path.Combine("123456", "201908", "app2024-05-03.log"), "after");

                // The range runs from 1 May 10:00 to 2 May 11:00, so the files for both days are
                // uploaded and the 3 May file is not.
                Received[] r = AgreedRequest("u-days", logs.Path, new DateTime(2024, 5, 1, 10, 0, 0), new DateTime(2024, 5, 2, 11, 0, 0));

                Assert.Equal(2, r.Length);
                Assert.Equal(ConstantDef.UploadFile_ReqPath, r[1].Path);
                Assert.Contains("app2024-05-01.log", r[1].BodyText);
                Assert.Contains("app2024-05-02.log", r[1].BodyText);
                Assert.DoesNotContain("app2024-05-03.log", r[1].BodyText);
            }
        }

        [Fact]
        public void UpdateStatus_posts_the_users_status_to_the_status_path()
        {
            using (var server = new LoopbackServer("{\"err_no\":0,\"err_info\":\"\",\"data\":null}"))
            {
                // Posts status 1 for the user, and the body carries user_id and upload_status.
                LogCollectionHandler.UpdateStatus(1, server.Address, "u-update", "abc");

                Received r = server.Single();
                JObject body = JObject.Parse(r.BodyText);
                Assert.Equal("POST", r.Method);
                Assert.Equal(ConstantDef.UpdateStatus_ReqPath, r.Path);
                Assert.Equal("Token abc", r.Headers["Authorization"]);
                Assert.Equal("u-update", (string)body["user_id"]);
                Assert.Equal(1, (int)body["upload_status"]);
                Assert.Contains("用户（userid:u-update），更新日志状态(upload_status:1)请求成功", BizLog.Text());
            }
        }

        [Fact]
        public void UpdateStatus_logs_a_refusal_of_the_server_and_sends_nothing_with_a_missing_argument()
        {
            using (var server = new LoopbackServer("{\"err_no\":-1,\"err_info\":\"denied\"}"))
            {
                LogCollectionHandler.UpdateStatus(0, server.Address, "u-refused", "abc");
                Assert.Contains("用户：u-refused 更新日志状态失败：denied", BizLog.Text());

                // Each of these calls has one empty or null argument (the token, the user or the
                // address) and sends nothing, so the server keeps only the first request.
                LogCollectionHandler.UpdateStatus(0, server.Address, "u-refused", "");
                LogCollectionHandler.UpdateStatus(0, server.Address, null, "abc");
                LogCollectionHandler.UpdateStatus(0, "", "u-refused", "abc");
                Assert.Single(server.Requests);
            }
        }

        [Fact]
        public void GetQueryStatusInfo_reads_the_users_status()
        {
            using (var server = new LoopbackServer("{\"err_no\":0,\"err_info\":\"\",\"data\":{\"user_id\":\"u-query\",\"status\":1}}"))
            {
                QueryStatusInfo info = LogCollectionHandler.GetQueryStatusInfo(server.Address, "u-query", "abc");

                Received r = server.Single();
                Assert.Equal("GET", r.Method);
                // The user ID is appended directly to ConstantDef.QueryStatus_ReqPath.
                Assert.Equal(ConstantDef.QueryStatus_ReqPath + "u-query", r.Path);
                Assert.Equal("Token abc", r.Headers["Authorization"]);
                Assert.Equal(0, info.err_no);
                Assert.Equal("u-query", info.data.user_id);
                Assert.Equal(1, info.data.status);
                // The reply has no id, so it comes back null.
                Assert.Null(info.data.id);
            }
        }

        [Fact]
        public void GetQueryStatusInfo_gives_null_for_a_missing_argument_or_a_failed_request()
        {
            using (var server = new LoopbackServer("not json"))
            {
                // An empty user ID returns null without sending a request.
                Assert.Null(LogCollectionHandler.GetQueryStatusInfo(server.Address, "", "abc"));
                Assert.Empty(server.Requests);

                // A reply that is not JSON makes parsing throw. The exception is logged under
                // ConstantDef.LogMethodName, and null is returned.
                Assert.Null(LogCollectionHandler.GetQueryStatusInfo(server.Address, "u-bad", "abc"));
                Assert.Contains("[" + ConstantDef.LogMethodName + "] Newtonsoft.Json.JsonReaderException", BizLog.Text());
            }
        }
    }
}
