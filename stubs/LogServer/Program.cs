// Stand-in for the log-collection HTTP server that LogCollectionHandler talks to (status update, status query, upload).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LogServer
{
    /// <summary>
    /// LogServer PORT [UPLOAD_DIR]; listens on 127.0.0.1 until killed.
    /// </summary>
    internal static class Program
    {
        private static readonly Dictionary<string, int> userStatus = new Dictionary<string, int>();
        private static readonly Dictionary<string, int> userLog = new Dictionary<string, int>();
        private static readonly Dictionary<int, int> logStatus = new Dictionary<int, int>();
        private static readonly Encoding latin1 = Encoding.GetEncoding("ISO-8859-1");
        private const string uploadPath = "/log/upload";
        private const string updatePath = "/log/status/update";
        private const string queryPath = "/log/status/query/";
        private static string uploadDir = "uploads";

        private static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            if (args.Length > 1)
                uploadDir = args[1];
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:{0}, upload {1}, update {2}, query {3}USER, files in {4}", port, uploadPath, updatePath, queryPath, Path.GetFullPath(uploadDir));
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                JObject reply;
                try
                {
                    reply = Handle(ctx.Request);
                }
                catch (Exception ex)
                {
                    reply = Answer(-1, ex.Message, null);
                }
                Console.WriteLine("{0} {1} -> {2}", ctx.Request.HttpMethod, ctx.Request.Url.AbsolutePath, reply.ToString(Formatting.None));
                byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        private static JObject Handle(HttpListenerRequest req)
        {
            string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
            byte[] body;
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                body = ms.ToArray();
            }
            // The client writes the JSON with a UTF-8 byte-order mark.
            if (req.HttpMethod == "POST" && path == updatePath)
                return Update(JObject.Parse(Encoding.UTF8.GetString(body).TrimStart('\uFEFF')));
            if (req.HttpMethod == "GET" && path.StartsWith(queryPath))
                return Query(path.Substring(queryPath.Length));
            if (req.HttpMethod == "POST" && path == uploadPath)
                return Upload(req.ContentType, body);
            return Answer(-1, "unknown request " + req.HttpMethod + " " + path, null);
        }

        /// <summary>
        /// {"user_id"|"log_id", "upload_status"}: keeps the status under the user or the log id.
        /// </summary>
        private static JObject Update(JObject json)
        {
            if (json["upload_status"] == null || (json["user_id"] == null && json["log_id"] == null))
                return Answer(-1, "user_id or log_id and upload_status required", null);
            int status = (int)json["upload_status"];
            lock (userStatus)
            {
                if (json["user_id"] != null)
                    userStatus[(string)json["user_id"]] = status;
                else
                    logStatus[(int)json["log_id"]] = status;
            }
            return Answer(0, string.Empty, null);
        }

        /// <summary>
        /// Answers the last status the user sent, with the id of the user's last log that has one.
        /// </summary>
        private static JObject Query(string userId)
        {
            lock (userStatus)
            {
                if (!userStatus.ContainsKey(userId))
                    return Answer(-1, "no status for user " + userId, null);
                int status = userStatus[userId];
                int? id = null;
                if (userLog.ContainsKey(userId))
                {
                    id = userLog[userId];
                    if (logStatus.ContainsKey(id.Value))
                        status = logStatus[id.Value];
                }
                return Answer(0, string.Empty, new JObject { { "user_id", userId }, { "id", id }, { "status", status } });
            }
        }

        /// <summary>
        /// multipart/form-data with an id field and a file: saves the file as UPLOAD_DIR/ID/FILENAME.
        /// The file name starts with "USERID_", which links the log id to the user.
        /// </summary>
        private static JObject Upload(string contentType, byte[] body)
        {
            string boundary = contentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
            string id = null, fileName = null, content = null;
            foreach (string piece in latin1.GetString(body).Split(new[] { "--" + boundary }, StringSplitOptions.None).Skip(1))
            {
                if (piece.StartsWith("--"))
                    break;
                string part = piece.Substring(2, piece.Length - 4);
                int idx = part.IndexOf("\r\n\r\n");
                string headers = part.Substring(0, idx);
                string value = part.Substring(idx + 4);
                int nameStart = headers.IndexOf("filename=\"");
                if (nameStart < 0)
                {
                    id = id ?? value.Trim();
                    continue;
                }
                nameStart += 10;
                fileName = Encoding.UTF8.GetString(latin1.GetBytes(headers.Substring(nameStart, headers.IndexOf('"', nameStart) - nameStart)));
                content = value;
            }
            if (id == null || fileName == null)
                return Answer(-1, "id field and file required", null);
            string dir = Path.Combine(uploadDir, id);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, Path.GetFileName(fileName));
            File.WriteAllBytes(file, latin1.GetBytes(content));
            int underscore = fileName.IndexOf('_');
            if (underscore > 0)
            {
                lock (userStatus)
                    userLog[fileName.Substring(0, underscore)] = int.Parse(id);
            }
            return Answer(0, string.Empty, new JObject { { "id", id }, { "file", Path.GetFullPath(file) } });
        }

        private static JObject Answer(int errNo, string errInfo, JObject data)
        {
            return new JObject { { "err_no", errNo }, { "err_info", errInfo }, { "data", data } };
        }
    }
}
