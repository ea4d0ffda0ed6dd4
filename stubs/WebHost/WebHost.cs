// Stand-in for xsp4 (Debian's mono-xsp4 4.2 does not start on Mono 6.8: it loads the removed
// Mono.Security TLS types). Serves one ASP.NET site folder over HTTP on 127.0.0.1 through Mono's own
// System.Web: an HttpListener inside the site's application domain hands each request to
// HttpRuntime with a worker request that carries its method, path, query, headers, cookies and body.
// Start: mono WebHost.exe <port> <site folder>. It copies itself into the site's bin folder, where
// ASP.NET loads it from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: WebHost.exe <port> <site folder>");
                return 2;
            }
            int port = int.Parse(args[0]);
            string site = Path.GetFullPath(args[1]);
            string self = typeof(Program).Assembly.Location;
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            File.Copy(self, Path.Combine(bin, Path.GetFileName(self)), true);
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", site);
            host.Start(port);
            Console.WriteLine("Listening on http://127.0.0.1:{0}/ for {1}", port, site);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }

    /// <summary>Lives in the site's application domain and serves its requests.</summary>
    public class Host : MarshalByRefObject
    {
        private HttpListener listener;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Thread thread = new Thread(Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
            }
        }

        private static void Serve(HttpListenerContext context)
        {
            try
            {
                HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        }
    }

    /// <summary>One HTTP request as ASP.NET asks for it, answered through the listener's response.</summary>
    public class ListenerWorkerRequest : HttpWorkerRequest
    {
        private readonly HttpListenerContext context;
        private readonly MemoryStream body = new MemoryStream();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private int status = 200;
        private string statusText = "OK";
        private bool sent;

        public ListenerWorkerRequest(HttpListenerContext context)
        {
            this.context = context;
        }

        public override string GetUriPath() { return context.Request.Url.AbsolutePath; }
        public override string GetQueryString() { string q = context.Request.Url.Query; return q.Length > 0 ? q.Substring(1) : ""; }
        public override string GetRawUrl() { return context.Request.RawUrl; }
        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + context.Request.ProtocolVersion; }
        public override string GetRemoteAddress() { return context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return context.Request.LocalEndPoint.Port; }
        public override string GetServerName() { return "127.0.0.1"; }
        public override string GetAppPath() { return HttpRuntime.AppDomainAppVirtualPath; }
        public override string GetAppPathTranslated() { return HttpRuntime.AppDomainAppPath; }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetFilePathTranslated() { return MapPath(GetUriPath()); }
        public override string GetPathInfo() { return ""; }

        public override string MapPath(string virtualPath)
        {
            string relative = virtualPath.StartsWith(GetAppPath()) ? virtualPath.Substring(GetAppPath().Length) : virtualPath;
            return Path.Combine(GetAppPathTranslated(), relative.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> unknown = new List<string[]>();
            foreach (string name in context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                {
                    unknown.Add(new string[] { name, context.Request.Headers[name] });
                }
            }
            return unknown.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return null; }
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            return context.Request.InputStream.Read(buffer, 0, size);
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            status = statusCode;
            statusText = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            body.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                SendResponseFromStream(file, offset, length);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        private void SendResponseFromStream(Stream stream, long offset, long length)
        {
            stream.Seek(offset, SeekOrigin.Begin);
            byte[] buffer = new byte[8192];
            long left = length < 0 ? long.MaxValue : length;
            int read;
            while (left > 0 && (read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left))) > 0)
            {
                body.Write(buffer, 0, read);
                left -= read;
            }
        }

        public override void FlushResponse(bool finalFlush)
        {
            if (finalFlush)
            {
                EndOfRequest();
            }
        }

        /// <summary>Sends status, headers and the gathered body once the request ends.</summary>
        public override void EndOfRequest()
        {
            if (sent)
            {
                return;
            }
            sent = true;
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.StatusDescription = statusText ?? "";
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (string.Equals(header.Key, "Content-Length", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    response.ContentType = header.Value;
                }
                else
                {
                    // Added, not set: a response may carry several Set-Cookie headers (session and forms ticket).
                    response.Headers.Add(header.Key, header.Value);
                }
            }
            response.ContentLength64 = body.Length;
            body.WriteTo(response.OutputStream);
            response.Close();
        }
    }
}
