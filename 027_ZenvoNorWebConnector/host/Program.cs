using System;
using System.Configuration;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Threading;
using ZenvoNor.WebConnector.Base;

namespace ZenvoNor.WebConnector.Host
{
    /// <summary>
    /// Serves IWebConnectorServer over HTTP on 127.0.0.1: WebConnectorHost.exe [port]; the port
    /// defaults to the setting Port of WebConnectorHost.exe.config.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            string value = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"];
            if (!int.TryParse(value, out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: WebConnectorHost.exe [port]");
                return 2;
            }

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var host = Open(port))
            {
                Console.WriteLine("Listening on {0}", host.BaseAddresses[0]);
                stop.WaitOne();
                host.Close();
            }
            return 0;
        }

        public static WebServiceHost Open(int port)
        {
            var host = new WebServiceHost(typeof(WebConnectorServer), new Uri(string.Format("http://127.0.0.1:{0}/", port)));
            var endpoint = host.AddServiceEndpoint(typeof(IWebConnectorServer), new WebHttpBinding(), "");
            endpoint.Behaviors.Add(new ErrorBehavior());
            host.Open();
            return host;
        }
    }

    /// <summary>
    /// The body of an error answer: the HTTP status and the message.
    /// </summary>
    [DataContract(Name = "Error", Namespace = "")]
    public class ErrorDetail
    {
        [DataMember(Order = 0)]
        public int Code { get; set; }

        [DataMember(Order = 1)]
        public string Message { get; set; }
    }

    /// <summary>
    /// Binds the requests' path variables, and answers an operation's exception with its HTTP status (HttpWebConnectorException's code,
    /// 501 for a logic that is not built, else 500) and an ErrorDetail in JSON.
    /// </summary>
    public class ErrorBehavior : WebHttpBehavior, IErrorHandler
    {
        protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Clear();
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        /// <summary>
        /// Mono binds a "{*name}" variable to the whole request path ("groups/a/b" for
        /// "groups/{*group}"); under Mono the template's leading literal is taken off again.
        /// </summary>
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            var formatter = base.GetRequestDispatchFormatter(operation, endpoint);
            var get = operation.Behaviors.Find<WebGetAttribute>();
            var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
            string template = get != null ? get.UriTemplate : invoke != null ? invoke.UriTemplate : null;
            int star = template == null ? -1 : template.IndexOf("{*", StringComparison.Ordinal);
            if (star < 0 || Type.GetType("Mono.Runtime") == null)
            {
                return formatter;
            }
            string name = template.Substring(star + 2, template.IndexOf('}', star) - star - 2);
            var parts = operation.Messages[0].Body.Parts;
            int index = -1;
            for (int i = 0; i < parts.Count; i++)
            {
                if (string.Equals(parts[i].Name, name, StringComparison.OrdinalIgnoreCase)) index = i;
            }
            return new WildcardFormatter(formatter, template.Substring(0, star), index);
        }

        private class WildcardFormatter : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter inner;
            private readonly string prefix;
            private readonly int index;

            public WildcardFormatter(IDispatchMessageFormatter inner, string prefix, int index)
            {
                this.inner = inner;
                this.prefix = prefix;
                this.index = index;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                inner.DeserializeRequest(message, parameters);
                var value = index >= 0 ? parameters[index] as string : null;
                if (value != null && value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    parameters[index] = value.Substring(prefix.Length);
                }
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                return inner.SerializeReply(messageVersion, parameters, result);
            }
        }

        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            while (error is TargetInvocationException && error.InnerException != null)
            {
                error = error.InnerException;
            }
            var http = error as HttpWebConnectorException;
            HttpStatusCode code = http != null ? http.StatusCode
                : error is NotImplementedException ? HttpStatusCode.NotImplemented
                : HttpStatusCode.InternalServerError;

            var detail = new ErrorDetail { Code = (int)code, Message = error.Message };
            fault = Message.CreateMessage(version, null, detail, new DataContractJsonSerializer(typeof(ErrorDetail)));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            var response = new HttpResponseMessageProperty { StatusCode = code };
            response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }
    }
}
