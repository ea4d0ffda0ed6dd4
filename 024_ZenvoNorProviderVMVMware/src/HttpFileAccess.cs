/*
 * Copies files over HTTP. Download uses a GET through HttpAccessClient and writes the body to a
 * local file. Upload concatenates one or more local files into the body of a single streamed POST
 * made with HttpWebRequest. Both copy through StreamUtility, which reports progress to the
 * caller's callback. The chunk size and report interval come from registry values. Both methods
 * return the byte count that StreamUtility reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using ZenvoNor;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// ファイル転送通信のラッパクラス
    /// </summary>
    class HttpFileAccess
    {
        /// <summary>
        /// 内部通信用のファイルアクセスのバッファサイズ
        /// </summary>
        private const int SIZE = 4096;

        #region public OVF仕様のHTTP-GET通信を行う
        public long Download(string url, string user, string passwd, string filePath, long size, int timeoutSecond, Action<int> progressChanged)
        {
            using (var http = new HttpAccessClient(user, passwd, timeoutSecond, null))
            {
                long copiedSize = 0;
                http.Get(new Uri(url), (reader) =>
                {
                    // The report interval comes from the registry value "ReportInterval", which
                    // defaults to 180. Both events are wired to the same callback.
                    var stream = new StreamUtility(reader, size, RegistryUtility.TryGetDword("ReportInterval", 180));
                    stream.OnProgressChanged += progressChanged;
                    stream.OnReportProgress += progressChanged;

                    Logger.Out.Trace1("Downloading {0} bytes", stream.Size);
                    using (var dump = File.Create(filePath))
                    {
                        copiedSize = stream.CopyByteTo(dump, RegistryUtility.TryGetDword("PerWriteForHttp", SIZE));
                        Logger.Out.Trace1("Downloaded {0} bytes", copiedSize);
                    }
                });
                // Get runs the callback synchronously before it returns, so copiedSize has been
                // set by the time it is read here.
                return copiedSize;
            }
        }
        #endregion

        #region public OVF仕様のHTTP-POST通信を行う
        public long Upload(string[] filePath, string url, string user, string passwd, int timeoutSecond, Action<int> progressChanged)
        {
            HttpWebRequest conn = GetHttpConnection(url, user, passwd);

            List<FileStream> inputStreams = new List<FileStream>();

            try
            {
                // The files are opened in array order, and their contents are sent in that order.
                // If one fails to open, the finally block closes the files already opened.
                foreach (var each in filePath)
                    inputStreams.Add(File.OpenRead(each));

                var stream = new StreamUtility(inputStreams, RegistryUtility.TryGetDword("ReportInterval", 180));
                stream.OnProgressChanged += progressChanged;
                stream.OnReportProgress += progressChanged;

                // ContentLength is set to the combined size of all files, and buffering is turned
                // off, so the body is streamed and must match that length exactly.
                SetHttpHeaderForPost(conn, stream.Size, false, timeoutSecond);
                Logger.Out.Trace1("Uploading {0} bytes", conn.ContentLength);

                long copiedSize;
                using (var dump = conn.GetRequestStream())
                {
                    // The write chunk size comes from the registry value "PerWriteForHttp", which
                    // defaults to SIZE (4096 bytes).
                    copiedSize = stream.CopyByteTo(dump, RegistryUtility.TryGetDword("PerWriteForHttp", SIZE));
                    Logger.Out.Trace1("Uploaded {0} bytes", copiedSize);
                }
                // GetResponse completes the POST and throws WebException on an error status. The
                // response is only disposed.
                using (conn.GetResponse())
                {
                }
                return copiedSize;
            }
            finally
            {
                foreach (var each in inputStreams)
                {
                    try
                    {
                        // Each dispose is guarded so that one failure does not leave the remaining
                        // files open or hide the exception that got here.
                        each.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Out.Error(ex.ToString());
                    }
                }
            }
        }
        #endregion

        #region private HTTP通信設定の機能化
        private HttpWebRequest GetHttpConnection(string url, string user, string passwd)
        {
            var conn = (HttpWebRequest)WebRequest.Create(url);
            conn.CookieContainer = new CookieContainer();

            // Credentials are sent only when both user and password are non-empty. PreAuthenticate
            // sends them with the request instead of waiting for a challenge.
            if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(passwd))
            {
                var credentials = new NetworkCredential(user, passwd);
                conn.Credentials = credentials;
                conn.PreAuthenticate = true;
            }

            SdkUtils.SetConnectionLimit(new Uri(url));

            // The password is replaced with a fixed mask in the trace.
            Logger.Out.Trace1("Get {0}:{1}@{2}", user, "****", url);

            return conn;
        }
        #endregion

        #region private HTTP-POST実行時の設定を行う
        private void SetHttpHeaderForPost(HttpWebRequest req, long size, bool buffered, int timeout)
        {
            req.AllowWriteStreamBuffering = buffered;
            req.ContentLength = size;
            req.ContentType = "application/octet-stream";
            req.Method = "POST";
            // The timeout is given in seconds and converted to milliseconds; for example, 30
            // becomes 30000.
            req.ReadWriteTimeout = timeout * 1000;
            req.Timeout = timeout * 1000;
            req.UserAgent = "SigmaSystemCenter";
        }
        #endregion
    }
}
