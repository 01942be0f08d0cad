/*
 * Handles server-initiated log collection. Start validates the settings, connects the T2 handler
 * and subscribes to the log topic, filtered by the user ID. Each published message is parsed into
 * a LogMsg, and its time range is stored in static fields before a consent window is shown on the
 * UI thread. The window's refuse and agree events start background tasks. These tasks report a
 * status over HTTP and, on agreement, copy, zip and upload the logs. All of these steps share the
 * static fields below, and each new message overwrites them.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using TORREBEX.Log;
using TORREBEX.Communication;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// 日志打包服务客户端处理
    /// </summary>
    public class LogCollectionHandler
    {
        /// <summary>
        /// Set by Start and read later by the upload and status requests, so Start must succeed
        /// before any message is handled.
        /// </summary>
        static LogStartInfo startLogInfo = null;
        /// <summary>
        /// Holds the most recent parsed message; the consent handlers read its id and user_id when
        /// the user answers.
        /// </summary>
        static LogMsg logMsg = null;
        static DateTime logStart;
        static DateTime logEnd;
        /// <summary>
        /// The time part of the upload file name, built in OnPublishedImpl and read by
        /// zipAndUploadLogRep.
        /// </summary>
        static string strTime = string.Empty;

        /// <summary>
        /// 创建启动ICC日志打包服务客户端（建议调用启动日志打包服务的START函数）
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Start(LogStartInfo info, IT2DataHandler t2 = null)
        {
            string _method_name = ConstantDef.LogMethodName;
            string _err_msg = string.Empty;
            // ConfigFile is not checked here, and an empty LogDirList passes; with no directories
            // nothing is copied, and the server later gets status 2.
            if (info == null || string.IsNullOrEmpty(info.Address) || string.IsNullOrEmpty(info.UserID) || (info.LogDirList == null) || string.IsNullOrEmpty(info.Token))
            {
                UcfContext.LogError("ICC对象启动传入参数有空值", _method_name);
                return;
            }

            startLogInfo = info;
            if (t2 == null)
            {
                t2 = new T2DataHandler();
            }
            // Init runs only for an uninitialised handler and only if a config file is given;
            // LogStartInfo defaults ConfigFile to a relative client.ini path.
            if(!t2.Initialed && !string.IsNullOrEmpty( info.ConfigFile)) t2.Init(info.ConfigFile, true);
            if (!t2.Connected)
            {
                try
                {
                    UcfContext.LogInfo("AGENT服务正在连接", _method_name);
                    // The connect call gets 10000 as its timeout argument; on a
                    // T2CommunicationException the handler is disposed and the exception is passed
                    // on to the caller.
                    t2.Connect(10000);
                    UcfContext.LogInfo("AGENT服务连接成功", _method_name);
                }
                catch (T2CommunicationException ex)
                {
                    SafeReleaseT2(t2);
                    _err_msg = string.Format("ICC对象创建T2连接失败:{0}", ex.ToShortString());
                    UcfContext.LogError(_err_msg, _method_name);
                    throw ex;
                }
            }

            // 生成并初始化ICC客户端对象
            try
            {
                MC2Subscriber mc2S = t2.GetSubscriber(ConstantDef.ICC_LogTopicFullName, 30000, 256, 512);
                // The handler is attached before ICCSubscribeSvr subscribes, so messages delivered
                // right after the subscription are not missed.
                mc2S.OnPublished += OnPublishedImpl;

                // 订阅主题
                ICCSubscribeSvr(mc2S, info);

            }
            catch (T2FileUpdateException ex)
            {
                // Only T2FileUpdateException is caught here; it is logged and not rethrown, so
                // Start returns normally without a subscription.
                SafeReleaseT2(t2);
                _err_msg = string.Format("ICC对象创建消息订阅失败:{0}", ex.ToShortString());
                UcfContext.LogError(_err_msg, _method_name);

            }
        }

        /// <summary>
        /// 日志打包主题接收回调函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OnPublishedImpl(int dataLen, byte[] recvData, SubscribeRecvData recvProp)
        {
            string _topic_name = recvProp.TopicName;
            // A null result, which comes from short, empty or field-less data, ends handling
            // without showing a window, but it also clears the shared logMsg.
            logMsg = ParseLogMsg(dataLen, recvData, recvProp);
            if (logMsg == null)
                return;

            logStart = LogUtil.DateTimeJs2Csharp(logMsg.start_time);
            logEnd = LogUtil.DateTimeJs2Csharp(logMsg.end_time);
            string start = string.Empty;
            string end = string.Empty;
            // Same-day ranges show only hours and minutes in the window, and the file-name part is
            // "yyyyMMdd HHmm-yyyyMMdd HHmm" (no ':', which Windows file names refuse). Ranges that
            // span days use an underscore between date and time instead of a space.
            if (LogUtil.IsSameDay(logStart, logEnd))
            {
                start = logStart.ToString("HH:mm");
                end = logEnd.ToString("HH:mm");
                strTime = logStart.ToString("yyyyMMdd HHmm") + "-" + logEnd.ToString("yyyyMMdd HHmm");
            }
            else
            {
                start = logStart.ToString("yyyy-MM-dd HH:mm");
                end = logEnd.ToString("yyyy-MM-dd HH:mm");
                strTime = logStart.ToString("yyyyMMdd_HHmm") + "-" + logEnd.ToString("yyyyMMdd_HHmm");
            }

            // The callback arrives on the subscriber's thread, so the window is created through
            // the WPF dispatcher.
            ShowWndOnMainthread(start, end);
        }

        /// <summary>
        /// 拒绝事件处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LogCollection_RefuseEvent()
        {
            // Status 4 is reported for a refusal; the HTTP call runs on a pool thread so the UI
            // thread is not blocked.
            Task.Factory.StartNew(() => UpdateStatusReq(4));
        }

        /// <summary>
        /// 一次性同意事件处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LogCollection_OnceAgreeEvent()
        {
            Task.Factory.StartNew(() => {
                // Status 0 is sent here and status 1 in the always-agree handler; this call
                // identifies the user by user_id, while later reports use the message's log id.
                UpdateStatus(0, startLogInfo.Address, logMsg.user_id, startLogInfo.Token);
                zipAndUploadLogRep();
            });
        }

        /// <summary>
        /// 总是同意事件处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LogCollection_AlwaysAgreeEvent()
        {
            Task.Factory.StartNew(() => {
                UpdateStatus(1, startLogInfo.Address, logMsg.user_id, startLogInfo.Token);
                zipAndUploadLogRep();
            });
        }

        /// <summary>
        /// 压缩并上传日志
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void zipAndUploadLogRep()
        {
            // For user "u1", the name is "u1_" followed by strTime and LogFilename_Ext; the zip
            // path below appends LogFilename_ZipExt to it.
            string v_outfilename = logMsg.user_id + "_" + strTime + ConstantDef.LogFilename_Ext;
            // All copies and the zip live under this folder in the application's base directory,
            // and the whole folder is deleted recursively afterwards.
            string v_logfiles_dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConstantDef.LogFilename_Dir);
            string v_outfile_dir = Path.Combine(v_logfiles_dir, v_outfilename);
            string v_logfilezip = Path.Combine(v_logfiles_dir, v_outfilename + ConstantDef.LogFilename_ZipExt);
            try
            {
                // This check runs after the paths are already composed; the throw lands in the
                // catch below, which reports status 2.
                if (logMsg.user_id != null && logMsg.user_id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    throw new ArgumentException(string.Format("用户ID包含非法文件名字符:{0}", logMsg.user_id));
                }

                // Counts only directories that exist, so output sub-folders are numbered 1, 2, …
                // with no gaps; with three directories where the second is missing, the first and
                // third go to "1" and "2".
                int v_log_idx = 0;
                // The same-day branch copies selected files with CopyPartLogDir, using a second
                // root folder; the cross-day branch copies the tree with CopyLogDir.
                if (LogUtil.IsSameDay(logStart, logEnd))
                {
                    foreach (string v_LogDir in startLogInfo.LogDirList)
                    {
                        if (!Directory.Exists(v_LogDir))
                        {
                            continue;
                        }
                        v_log_idx++;
                        string outdir = Path.Combine(v_outfile_dir, v_log_idx.ToString());
                        string rootdir = Path.Combine(v_logfiles_dir, v_log_idx.ToString());

                        // 获取时间戳后缀文件，打包
                        LogUtil.CopyPartLogDir(v_LogDir, outdir, rootdir, logStart, logEnd);
                    }

                    // The same-day branch treats the mere existence of the output folder as proof
                    // that something was collected.
                    if (!Directory.Exists(v_outfile_dir))
                    {

                        UcfContext.LogInfo("没有收集到日志", ConstantDef.LogMethodName);
                        UpdateStatusReq(2);

                        return;
                    }
                }
                else
                {
                    // 跨天
                    bool v_bNoFile = true;
                    foreach (string v_LogDir in startLogInfo.LogDirList)
                    {
                        if (!Directory.Exists(v_LogDir))
                        {
                            continue;
                        }
                        v_log_idx++;
                        string v_temp_outfile_dir = Path.Combine(v_outfile_dir, v_log_idx.ToString());

                        // 获取时间戳后缀文件，打包
                        LogUtil.CopyLogDir(v_LogDir, v_temp_outfile_dir, logStart, logEnd, "");

                        // CopyLogDir copies the whole tree, so files in any subfolder count as collected.
                        if (Directory.Exists(v_temp_outfile_dir) && Directory.GetFiles(v_temp_outfile_dir, "*", SearchOption.AllDirectories).Count() > 0) v_bNoFile = false;
                    }
                    // This is reached only when no existing directory produced any file.
                    if(v_bNoFile)
                    {
                        UcfContext.LogInfo("没有收集到日志", ConstantDef.LogMethodName);
                        UpdateStatusReq(2);
                        
                        if (Directory.Exists(v_logfiles_dir)) Directory.Delete(v_logfiles_dir, true);
                        return;
                    }
                }
                
                // The output folder is zipped into a file beside it, inside the same working
                // folder.
                LogUtil.ZipLogFiles(v_logfilezip, v_outfile_dir);

                // http 上传
                string httpurl = ConstantDef.UploadReqUrlHead + startLogInfo.Address + ConstantDef.UploadFile_ReqPath;
                // The message's log id and the token go with the file; the reply is read as
                // UpdateStatusInfo.
                string httpReply = HttpRequestUtil.HttpPostUploadFiles(httpurl, v_logfilezip, logMsg.id, startLogInfo.Token);
                UpdateStatusInfo logInfo = JsonConvert.DeserializeObject<UpdateStatusInfo>(httpReply);
                // Only err_no -1 counts as failure; any other value is logged as success.
                if(logInfo.err_no == -1)
                        UcfContext.LogError(string.Format("用户（userid:{0}），上报日志失败：（errinfo:{1}）（logid:{2}）", v_outfilename, logInfo.err_info, logMsg.id), ConstantDef.LogMethodName);
                else
                    UcfContext.LogInfo(string.Format("用户（userid:{0}），上报日志成功 （logid:{1}）", v_outfilename, logMsg.id), ConstantDef.LogMethodName);


                // The working folder is removed whether the upload succeeded or not.
                if (Directory.Exists(v_logfiles_dir)) Directory.Delete(v_logfiles_dir, true);
            }
            catch (Exception ex)
            {
                // Any exception during collection, zipping or upload is reported to the server as
                // status 2, and the collected copies and the zip are removed as after an upload.
                UcfContext.LogError(ex.ToString(), ConstantDef.LogMethodName);
                UpdateStatusReq(2);
                if (Directory.Exists(v_logfiles_dir)) Directory.Delete(v_logfiles_dir, true);

            }
        }

        /// <summary>
        /// 更新日志传输状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateStatus(int status, string address, string userID, string token)
        {
            try
            {
                // Missing arguments return silently without a request; exceptions are logged and
                // never thrown to the caller.
                if (string.IsNullOrEmpty(address) || string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(token))
                {
                    return;
                }
                string httpurl = ConstantDef.UploadReqUrlHead + address + ConstantDef.UpdateStatus_ReqPath;
                JObject reqJson = new JObject();
                // The request carries user_id, unlike UpdateStatusReq, which carries the message's
                // log_id.
                reqJson.Add("user_id", userID);
                reqJson.Add("upload_status", status);
                string httpReply = HttpRequestUtil.HttpPost(httpurl, reqJson.ToString(), token);
                UpdateStatusInfo logInfo = JsonConvert.DeserializeObject<UpdateStatusInfo>(httpReply);
                if (logInfo.err_no == -1)
                        UcfContext.LogError("用户：" + userID + " 更新日志状态失败：" + logInfo.err_info, ConstantDef.LogMethodName);
                else
                        UcfContext.LogInfo(string.Format("用户（userid:{0}），更新日志状态(upload_status:{1})请求成功", userID, status), ConstantDef.LogMethodName);


            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), ConstantDef.LogMethodName);
            }
        }

        /// <summary>
        /// 更新日志传输状态
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateStatusReq(int status)
        {
            try
            {
                // Depends on the shared startLogInfo and logMsg; if either is null, the resulting
                // exception is caught and logged below.
                string httpurl = ConstantDef.UploadReqUrlHead + startLogInfo.Address + ConstantDef.UpdateStatus_ReqPath;
                JObject reqJson = new JObject();
                reqJson.Add("log_id", logMsg.id);
                reqJson.Add("upload_status", status);
                string httpReply = HttpRequestUtil.HttpPost(httpurl, reqJson.ToString(), startLogInfo.Token);
                UpdateStatusInfo logInfo = JsonConvert.DeserializeObject<UpdateStatusInfo>(httpReply);
                if (logInfo.err_no == -1)
                        UcfContext.LogError(string.Format("用户（userid:{0}），更新日志(id:{1})状态失败：{2}", logMsg.user_id, logMsg.id, logInfo.err_info), ConstantDef.LogMethodName);
                else
                        UcfContext.LogInfo(string.Format("用户（userid:{0}），更新日志状态(logid:{1},upload_status:{2})请求成功", logMsg.user_id, logMsg.id, status), ConstantDef.LogMethodName);


            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), ConstantDef.LogMethodName);
            }
        }

        /// <summary>
        /// 主题消息解析
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static LogMsg ParseLogMsg(int dataLen, byte[] recvData, SubscribeRecvData recvProp)
        {
            LogMsg logMsg = null;
            // Data of 20 bytes or fewer is treated as carrying no message.
            if (recvData == null || recvData.Length <= 20)
                return logMsg;

            //使用T2解包器对数据进行解包（解析成字段）
            IT2UnPacker unpacker = new T2UnPacker(recvData);
            if (unpacker.IsEmpty)
                return logMsg;

            // Every row is scanned; the break leaves only the column loop, so when several rows
            // hold the field, the last one parsed wins.
            while (!unpacker.IsEOF)
            {
                for (int i = 0; i < unpacker.ColumnCount; i++)
                {
                    // Only a column whose type code is 83 and whose name equals MC2DataField is
                    // read as JSON.
                    if (unpacker.GetColType(i) == 83 && unpacker.GetColName(i).Equals(ConstantDef.MC2DataField))
                    {
                        string _field_value = unpacker.GetStrByIndex(i);
                        logMsg = JsonConvert.DeserializeObject<LogMsg>(_field_value);
                        break;
                    }
                }
                unpacker.Next();
            }

            return logMsg;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ICCSubscribeSvr(IMC2Subscriber subscriber, LogStartInfo info)
        {
            //订阅
            string topicName = ConstantDef.ICC_LogTopicFullName;
            string _err_msg = string.Empty;
            // The parameter object is disposed when the block ends, after Subscribe has returned
            // or thrown.
            using (IMC2SubscribeParameter paramsSub = new MC2SubscribeParameter())
            {
                paramsSub.FromNow = true;
                paramsSub.Replace = false;
                paramsSub.TopicName = topicName;

                paramsSub.SetFilter(ConstantDef.MC2onlyRCVZMQ, ConstantDef.MC2onlyRCVZMQ_value);
                // The second filter uses the configured user ID with the MC2MsgDataFilter key.
                paramsSub.SetFilter(ConstantDef.MC2MsgDataFilter, info.UserID);

                try
                {
                    // Subscribe gets 3000 as its timeout argument; an MC2Exception is only logged,
                    // so the caller cannot tell that subscribing failed.
                    subscriber.Subscribe(paramsSub, 3000);

                    _err_msg = "ICC对象订阅主题（" + topicName + "）完成";
                    UcfContext.LogInfo(_err_msg, null);

                }
                catch (MC2Exception ex)
                {
                    _err_msg = string.Format("ICC对象订阅主题(TopoicName:{0})失败:ErrorNo:{1},ErrorInfo:{2}", topicName, ex.ErrorNo, ex.ErrorInfo);
                    UcfContext.LogError(_err_msg, null);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SafeReleaseT2(IT2DataHandler t2)
        {
            t2.Dispose();
            // Assigning null clears only this method's parameter; the caller's variable still
            // refers to the disposed handler.
            t2 = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ShowWndOnMainthread(string strStart, string strEnd)
        {
            // Invoke runs the action synchronously on the UI thread, and Show is non-modal, so the
            // callback returns once the window opens.
            Application.Current.Dispatcher.Invoke(new Action(()=>{
                LogCollectionWnd wnd = new LogCollectionWnd(strStart, strEnd);
                // Each message gets a new window, so these removals find nothing; together with
                // the additions they keep exactly one subscription per event.
                wnd.RefuseEvent -= LogCollection_RefuseEvent;
                wnd.OnceAgreeEvent -= LogCollection_OnceAgreeEvent;
                wnd.AlwaysAgreeEvent -= LogCollection_AlwaysAgreeEvent;

                wnd.RefuseEvent += LogCollection_RefuseEvent;
                wnd.OnceAgreeEvent += LogCollection_OnceAgreeEvent;
                wnd.AlwaysAgreeEvent += LogCollection_AlwaysAgreeEvent;

                wnd.Show();
            }));
            

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static QueryStatusInfo GetQueryStatusInfo(string address, string userID, string token)
        {
            try
            {
                if (string.IsNullOrEmpty(address) || string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(token))
                {
                    return null;
                }
                // The user ID is appended directly after QueryStatus_ReqPath to form the query
                // URL.
                string httpurl = ConstantDef.UploadReqUrlHead + address + ConstantDef.QueryStatus_ReqPath + userID;
                string httpReply = HttpRequestUtil.HttpGet(httpurl, token);
                // Returns null for missing arguments or any exception; otherwise it returns
                // whatever the reply deserializes to.
                return JsonConvert.DeserializeObject<QueryStatusInfo>(httpReply);
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), ConstantDef.LogMethodName);
            }
            return null;
        }
    }
}
