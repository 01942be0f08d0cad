/*
 * Checks HttpRequestUtil's GET, POST and multipart upload against a LoopbackServer on 127.0.0.1.
 * The server answers with a set body and status and records each request it receives. The tests
 * check the method, path, headers and body as the server saw them. This covers the token header,
 * UTF-8 encoding of non-ASCII text, the exact multipart layout built from UcfContext's templates,
 * and the logging of a failed request.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Xunit;

namespace TORREBEX.WPF.Core.Tests
{
    /// <summary>
    /// GET, POST and multipart upload against a listener on 127.0.0.1.
    /// </summary>
    [Collection(UcfCollection.Name)]
    public class HttpRequestUtilTests
    {
        [Fact]
        public void HttpGet_sends_the_token_and_returns_the_reply()
        {
            using (var server = new LoopbackServer("{\"err_no\":0}"))
            {
                string reply = HttpRequestUtil.HttpGet(server.Url + "/q/1", "abc");

                Received r = server.Single();
                Assert.Equal("{\"err_no\":0}", reply);
                Assert.Equal("GET", r.Method);
                Assert.Equal("/q/1", r.Path);
                // A token is sent in the Authorization header as "Token <token>", here "Token
                // abc".
                Assert.Equal("Token abc", r.Headers["Authorization"]);
                Assert.Equal("application/json", r.Headers["Accept"]);
            }
        }

        [Fact]
        public void Without_a_token_no_Authorization_header_is_sent()
        {
            using (var server = new LoopbackServer("ok"))
            {
                HttpRequestUtil.HttpPost(server.Url + "/p", "x", null);
                // A null token leaves the Authorization header out altogether.
                Assert.Null(server.Single().Headers["Authorization"]);
            }
        }

        [Fact]
        public void HttpPost_sends_the_body_as_UTF8()
        {
            // The non-ASCII reply checks that the answer is decoded as UTF-8 as well.
            using (var server = new LoopbackServer("答复"))
            {
                string body = "{\"user_id\":\"用户\"}";
                string reply = HttpRequestUtil.HttpPost(server.Url + "/p", body, "abc");

                Received r = server.Single();
                Assert.Equal("答复", reply);
                Assert.Equal("POST", r.Method);
                Assert.Equal("application/x-www-form-urlencoded", r.ContentType);
                Assert.Equal("Token abc", r.Headers["Authorization"]);
                Assert.Equal(body, r.BodyText);
            }
        }

        [Fact]
        public void HttpPostUploadFiles_sends_the_id_field_and_the_file_as_multipart()
        {
            using (var dir = new TempDir())
            using (var server = new LoopbackServer("{\"err_no\":0}"))
            {
                string file = dir.File("u1_logs.zip", "zip-bytes");

                HttpRequestUtil.HttpPostUploadFiles(server.Url + "/up", file, 42, "abc");

                Received r = server.Single();
                // The client chooses the boundary, so it is read from the Content-Type header,
                // from the nine characters of boundary= onward.
                string boundary = r.ContentType.Substring(r.ContentType.IndexOf("boundary=") + 9);
                Assert.StartsWith("multipart/form-data", r.ContentType);
                Assert.Equal("Token abc", r.Headers["Authorization"]);
                // The body must be exactly the id field part, then the file part with its file
                // name, then the raw file bytes, then the closing boundary marked by a trailing
                // --.
                Assert.Equal(
                    "--" + boundary + "\r\n" + string.Format(UcfContext.HttpFormParametersTemplate, UcfContext.RecognizeResultFieldName, 42) +
                    "--" + boundary + "\r\n" + string.Format(UcfContext.HttpUploadFileParametersTemplate, UcfContext.InputFieldName, "u1_logs.zip") +
                    "zip-bytes\r\n--" + boundary + "--\r\n",
                    r.BodyText);
                // These checks pin the rendered field names, so a change to the template constants
                // shows up here.
                Assert.Contains("name=\"log_id\"\r\n\r\n42\r\n", r.BodyText);
                Assert.Contains("name=\"file\"; filename=\"u1_logs.zip\"", r.BodyText);
            }
        }

        [Fact]
        public void A_failed_request_is_logged_and_rethrown()
        {
            // Status 500 makes the request throw a WebException, which is logged with the
            // UcfContext.UI_CTRL_BTN tag and then rethrown to the caller.
            using (var server = new LoopbackServer("broken", 500))
            {
                var ex = Assert.Throws<WebException>(() => HttpRequestUtil.HttpGet(server.Url + "/q", "abc"));
                Assert.Contains("[" + UcfContext.UI_CTRL_BTN + "] System.Net.WebException", BizLog.Text());
            }
        }
    }
}
