namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Constants of the log collection: message-bus topic and filters, work folder names and
    /// the server's request paths. A request URL is UploadReqUrlHead + the server address the
    /// caller passes (LogStartInfo.Address) + the path.
    /// </summary>
    public static class ConstantDef
    {
        /// <summary>
        /// Location tag of the log collection's log lines.
        /// </summary>
        public const string LogMethodName = "LogCollection";

        /// <summary>
        /// Topic on which the server asks a client for its logs.
        /// </summary>
        public const string ICC_LogTopicFullName = "ICC.LogCollection";

        /// <summary>
        /// Column of the topic message that carries the request as JSON.
        /// </summary>
        public const string MC2DataField = "data";

        /// <summary>
        /// Subscription filter that asks for messages of the ZMQ channel only, and its value.
        /// </summary>
        public const string MC2onlyRCVZMQ = "onlyRcvZmq";
        public const string MC2onlyRCVZMQ_value = "1";

        /// <summary>
        /// Subscription filter on the user ID the request is meant for.
        /// </summary>
        public const string MC2MsgDataFilter = "user_id";

        /// <summary>
        /// Work folder under the application folder, removed after each upload.
        /// </summary>
        public const string LogFilename_Dir = "LogCollection";

        /// <summary>
        /// Suffix of the folder that gathers one request's logs, and of its zip file.
        /// </summary>
        public const string LogFilename_Ext = "_log";
        public const string LogFilename_ZipExt = ".zip";

        public const string UploadReqUrlHead = "http://";

        /// <summary>
        /// Multipart upload of the zipped logs.
        /// </summary>
        public const string UploadFile_ReqPath = "/log/upload";

        /// <summary>
        /// POST of an upload status as JSON.
        /// </summary>
        public const string UpdateStatus_ReqPath = "/log/status/update";

        /// <summary>
        /// GET of a user's upload status; the user ID is appended.
        /// </summary>
        public const string QueryStatus_ReqPath = "/log/status/query/";
    }
}
