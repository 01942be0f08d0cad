using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// The tests that touch UcfContext's static state (logger, user, aggregator, container,
    /// call-back) run one at a time in this collection; its fixture points the business log at
    /// a temp folder for the whole run.
    /// </summary>
    [CollectionDefinition(Name)]
    public class UcfCollection : ICollectionFixture<BizLogFolder>
    {
        public const string Name = "UcfContext";
    }

    public sealed class BizLogFolder : IDisposable
    {
        private readonly TempDir dir = new TempDir();

        public BizLogFolder()
        {
            UcfContext.SetLogDir(dir.Path);
        }

        public void Dispose()
        {
            dir.Dispose();
        }
    }

    /// <summary>
    /// A new folder under the temp path, deleted with its content on dispose.
    /// </summary>
    public sealed class TempDir : IDisposable
    {
        public TempDir()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ucf-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; }

        /// <summary>
        /// Writes a file (folders created) and returns its full path.
        /// </summary>
        public string File(string relative, string content = "", DateTime? lastWrite = null)
        {
            string file = System.IO.Path.Combine(Path, relative);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllText(file, content, new UTF8Encoding(false));
            if (lastWrite.HasValue)
                System.IO.File.SetLastWriteTime(file, lastWrite.Value);
            return file;
        }

        public void Dispose()
        {
            if (Directory.Exists(Path))
                Directory.Delete(Path, true);
        }
    }

    internal static class BizLog
    {
        /// <summary>
        /// Everything written so far to the log files under the business logger's folder.
        /// </summary>
        public static string Text(string dir = null)
        {
            dir = dir ?? UcfContext.LogDir;
            if (!Directory.Exists(dir))
                return string.Empty;
            return string.Concat(Directory.GetFiles(dir, "*.log", SearchOption.AllDirectories).Select(f => System.IO.File.ReadAllText(f)));
        }

        public static string Marker() => Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// One request as the loopback server received it.
    /// </summary>
    public sealed class Received
    {
        public string Method;
        public string Path;
        public string ContentType;
        public NameValueCollection Headers;
        public byte[] Body;

        /// <summary>
        /// The body as UTF-8 text, without the byte-order mark HttpPost's writer puts first.
        /// </summary>
        public string BodyText => new StreamReader(new MemoryStream(Body), Encoding.UTF8).ReadToEnd();
    }

    /// <summary>
    /// HTTP server on 127.0.0.1 (free port) that records each request and answers with a fixed reply.
    /// </summary>
    public sealed class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string reply;
        private readonly int status;

        public LoopbackServer(string reply, int status = 200)
        {
            this.reply = reply;
            this.status = status;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "127.0.0.1:" + port;
            listener.Prefixes.Add("http://" + Address + "/");
            listener.Start();
            Task.Run(() => Serve());
        }

        /// <summary>
        /// Host and port, as LogStartInfo.Address takes it.
        /// </summary>
        public string Address { get; }

        public string Url => "http://" + Address;

        public ConcurrentQueue<Received> Requests { get; } = new ConcurrentQueue<Received>();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (var ms = new MemoryStream())
                {
                    ctx.Request.InputStream.CopyTo(ms);
                    Requests.Enqueue(new Received
                    {
                        Method = ctx.Request.HttpMethod,
                        Path = ctx.Request.RawUrl,
                        ContentType = ctx.Request.ContentType,
                        Headers = ctx.Request.Headers,
                        Body = ms.ToArray()
                    });
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        public Received Single()
        {
            Assert.Single(Requests);
            Requests.TryPeek(out Received r);
            return r;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
