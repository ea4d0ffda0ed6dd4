/*
 * Reads facts about the WCF call being served from the ambient OperationContext and
 * WebOperationContext, so callers pass nothing in, and each answer is null when there is no
 * context or no value. The client end point comes from the remote-endpoint message property and
 * the path from the message's To header. The method and headers come from the web request.
 * GetContentLength builds on GetHttpHeader and then parses the text it gets.
 */
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;

namespace ZenvoNor.WebConnector.Utils
{
    /// <summary>
    /// The current WCF request's client, method, path and headers; each is null outside a request.
    /// </summary>
    internal static class WcfUtils
    {
        private static IncomingWebRequestContext Request
        {
            // Read afresh on each use, since WebOperationContext.Current belongs to the call on
            // the current thread. GetHttpMethod, GetHttpHeader and GetContentLength all check it
            // for null.
            get { return WebOperationContext.Current == null ? null : WebOperationContext.Current.IncomingRequest; }
        }

        public static string GetClientEndPoint()
        {
            var context = OperationContext.Current;
            if (context == null) return null;
            object property;
            // Without this message property there is no address to report, so the answer is null.
            if (!context.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out property))
            {
                return null;
            }
            var endpoint = (RemoteEndpointMessageProperty)property;
            return string.Format("{0}:{1}", endpoint.Address, endpoint.Port);
        }

        public static string GetHttpMethod()
        {
            return Request == null ? null : Request.Method;
        }

        public static string GetRequestPath()
        {
            var context = OperationContext.Current;
            if (context == null || context.IncomingMessageHeaders == null || context.IncomingMessageHeaders.To == null) return null;
            return context.IncomingMessageHeaders.To.PathAndQuery;
        }

        public static string GetHttpHeader(string name)
        {
            return Request == null ? null : Request.Headers[name];
        }

        /// <summary>
        /// The request's Content-Length, or null when it has none.
        /// </summary>
        public static long? GetContentLength()
        {
            // First asks for the header under the enum member's name, "ContentLength".
            var value = GetHttpHeader(HttpRequestHeader.ContentLength.ToString());
            // Then tries the collection's HttpRequestHeader indexer, which looks up the standard
            // Content-Length header.
            if (value == null && Request != null) value = Request.Headers[HttpRequestHeader.ContentLength];
            long length;
            // TryParse rejects null, empty, non-numeric and out-of-range text. So "1024" gives
            // 1024, while "abc" or a missing header gives null.
            return long.TryParse(value, out length) ? length : (long?)null;
        }
    }
}
