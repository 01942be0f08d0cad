/*
 * Wraps HttpWebRequest for three synchronous calls: a GET, a form-encoded POST sent chunked, and a
 * multipart upload of one file plus an id field. Each returns the response body decoded as UTF-8.
 * Each adds an Authorization header only when the token is non-empty. Any exception is logged
 * through UcfContext.LogError and rethrown, so callers still see the failure. The multipart
 * templates and field names come from UcfContext.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using TORREBEX.Container;

namespace TORREBEX.WPF.Core
{
    public class HttpRequestUtil
    {
        /// <summary>
        /// GetResponse throws a WebException for error status codes, so those reach the catch
        /// rather than returning a body.
        /// </summary>
        public static string HttpGet(string Url, string token)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "GET";
                request.ContentType = "text/html;charset=UTF-8";
                request.Accept = "application/json";
                // 将Token附加到请求报文的Header部分
                if (!String.IsNullOrEmpty(token))
                {
                    // The header value is the literal prefix "Token " plus the raw token; for
                    // token abc it becomes "Token abc".
                    string strToken = "Token " + token;
                    request.Headers.Add("Authorization", strToken);
                }
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                using (StreamReader sr = new StreamReader(responseStream, Encoding.UTF8))
                {
                    string content = sr.ReadToEnd();
                    // Closing the reader also closes the response stream, so the explicit closes
                    // here only run before the using block disposes the reader again.
                    sr.Close();
                    responseStream.Close();
                    return content;
                }
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), UcfContext.UI_CTRL_BTN);
                throw ex;
            }
        }

        /// <summary>
        /// Http POST 请求
        /// </summary>
        /// <param name="token">添加到http请求报文头部的Token</param>
        public static string HttpPost(string Url, string postDataStr, string token)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                // Because the body is sent chunked, no ContentLength is set for this request.
                request.SendChunked = true;
                request.Accept = "application/json";
                // 将Token附加到请求报文的Header部分
                if (!String.IsNullOrEmpty(token))
                {
                    string strToken = "Token " + token;
                    request.Headers.Add("Authorization", strToken);
                }

                // The request body has to be written and its stream closed before GetResponse, and
                // disposing the writer does that.
                using (var streamWriter = new StreamWriter(request.GetRequestStream(), System.Text.UTF8Encoding.UTF8))
                {
                    streamWriter.Write(postDataStr);
                    streamWriter.Flush();
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                string retString = string.Empty;
                using (StreamReader myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    retString = myStreamReader.ReadToEnd();
                }
                return retString;
            }
            catch (Exception ex)
            {
                UcfContext.LogError(ex.ToString(), UcfContext.UI_CTRL_BTN);
                throw ex;
            }
        }

        /// <summary>
        /// The whole multipart body is built in a MemoryStream before sending, so the length is
        /// known first. The file is held in memory in full, in ms and again in tempBuffer.
        /// </summary>
        public static string HttpPostUploadFiles(string Url, string fileFullName, int id, string token)
        {
            //开始处理流
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            byte[] beginBoundary = Encoding.UTF8.GetBytes("--" + boundary + "\r\n");
            byte[] endBoundary = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            MemoryStream ms = new MemoryStream();
            HttpWebRequest request = null;
            try
            {
                request = WebRequest.Create(Url) as HttpWebRequest;
                request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);
                request.Method = "POST";
                request.Accept = "application/json";
                request.KeepAlive = true;
                // 将Token附加到请求报文的Header部分
                if (!String.IsNullOrEmpty(token))
                {
                    string strToken = "Token " + token;
                    request.Headers.Add("Authorization", strToken);
                }

                // First part: String.Format fills the template's {0} with the field name and {1}
                // with id.
                string bodystr = String.Format(UcfContext.HttpFormParametersTemplate, UcfContext.RecognizeResultFieldName, id);
                byte[] postHeaderBytes = Encoding.UTF8.GetBytes(bodystr);

                ms.Write(beginBoundary, 0, beginBoundary.Length);
                ms.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                FileInfo fileInfo = new FileInfo(fileFullName);
                string filename = fileInfo.Name;
                // Second part header: only the file name, without its directory, fills {1}.
                string fileHeaderString = String.Format(UcfContext.HttpUploadFileParametersTemplate, UcfContext.InputFieldName, filename);
                byte[] fileHeaderBytes = Encoding.UTF8.GetBytes(fileHeaderString);
                ms.Write(beginBoundary, 0, beginBoundary.Length);
                ms.Write(fileHeaderBytes, 0, fileHeaderBytes.Length);

                // 写入文件
                int size = 0;
                byte[] buffer = new byte[1024 * 4];
                using (FileStream fileStream = new FileStream(fileFullName, FileMode.Open, FileAccess.Read))
                {
                    // Copies in 4 KB blocks until Read returns 0 at the end of the file.
                    while ((size = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    ms.Write(buffer, 0, size);
                }

                ms.Write(endBoundary, 0, endBoundary.Length);
                // ContentLength must be set before GetRequestStream, and it covers both
                // boundaries, both part headers and the file bytes.
                request.ContentLength = ms.Length;

                using (Stream requestStream = request.GetRequestStream())
                {
                    // Rewinding is required, because after the writes the position sits at the end
                    // and Read would return nothing.
                    ms.Position = 0;
                    byte[] tempBuffer = new byte[ms.Length];
                    ms.Read(tempBuffer, 0, tempBuffer.Length);
                    ms.Close();
                    requestStream.Write(tempBuffer, 0, tempBuffer.Length);
                    requestStream.Close();
                }

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string retString = string.Empty;
                using (StreamReader myStreamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                     retString = myStreamReader.ReadToEnd();
                }
                return retString;

            }
            catch (Exception ex)
            {
                // Failures from opening the file, building the body or the network all end here,
                // are logged and are rethrown.
                UcfContext.LogError(ex.ToString(), UcfContext.UI_CTRL_BTN);
                throw ex;
            }
        }
    }
}
