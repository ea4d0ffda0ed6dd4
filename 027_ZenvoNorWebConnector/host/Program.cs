/*
 * Hosts WebConnectorServer as a WCF web HTTP endpoint on the loopback address until Ctrl+C is
 * pressed. Open swaps the binding's message encoder for EmptyBodyEncodingElement and adds
 * ErrorBehavior, which replaces the error handling, the operation selection, the formatters and
 * the invokers. On Mono, request formatters are wrapped so that a request they cannot read is
 * stored in the message property named by UnreadRequest. The encoder does the same for a body that
 * is not JSON. UnreadRequestInvoker turns that stored error into a 400, and ProvideFault writes
 * every failure as a status code plus a JSON ErrorDetail.
 */
using System;
using System.Configuration;
using System.Linq;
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
            // An argument on the command line wins over the config file. When neither is given,
            // value is null, TryParse fails and the usage text is printed.
            string value = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"];
            // Only ports 1 to 65535 are accepted; "0", "70000" or text that is not a number print
            // the usage text.
            if (!int.TryParse(value, out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: WebConnectorHost.exe [port]");
                return 2;
            }

            var stop = new ManualResetEvent(false);
            // Setting e.Cancel to true keeps the process alive after Ctrl+C, so Main wakes up and
            // closes the host itself.
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (var host = Open(port))
            {
                // BaseAddresses[0] is the single base address given in Open.
                Console.WriteLine("Listening on {0}", host.BaseAddresses[0]);
                stop.WaitOne();
                host.Close();
            }
            return 0;
        }

        public static WebServiceHost Open(int port)
        {
            var host = new WebServiceHost(typeof(WebConnectorServer), new Uri(string.Format("http://127.0.0.1:{0}/", port)));
            var binding = new CustomBinding(new WebHttpBinding());
            // The web binding's own encoding element is wrapped and put back at the same index, so
            // the other binding elements keep their order and the inner encoder still does the
            // real reading and writing.
            var encoding = binding.Elements.Find<MessageEncodingBindingElement>();
            binding.Elements[binding.Elements.IndexOf(encoding)] = new EmptyBodyEncodingElement(encoding);
            var endpoint = host.AddServiceEndpoint(typeof(IWebConnectorServer), binding, "");
            // The behavior is added before Open, because endpoint behaviors are applied while the
            // host opens.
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
        /// <summary>
        /// Order puts Code before Message in the JSON, for example {"Code":404,"Message":"..."}.
        /// </summary>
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
        /// <summary>
        /// Clearing the list makes this object the only error handler, so every fault is shaped by
        /// ProvideFault.
        /// </summary>
        protected override void AddServerErrorHandlers(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Clear();
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(this);
        }

        /// <summary>
        /// Under Mono a request that its formatter cannot read (a query value or body of the wrong shape) gets
        /// no fault, only an empty answer: the error is kept and raised as a 400 when the operation is invoked.
        /// Mono binds a "{*name}" variable to the whole request path ("groups/a/b" for "groups/{*group}"):
        /// the template's leading literal is taken off again.
        /// </summary>
        protected override IDispatchMessageFormatter GetRequestDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            var formatter = base.GetRequestDispatchFormatter(operation, endpoint);
            // Without the Mono.Runtime type, which means on .NET Framework, the base formatter is
            // used as it is.
            if (Type.GetType("Mono.Runtime") == null)
            {
                return formatter;
            }
            var get = operation.Behaviors.Find<WebGetAttribute>();
            var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
            // WebGet is checked before WebInvoke. An operation with neither gets a null template,
            // so star stays -1 and no prefix is stripped.
            string template = get != null ? get.UriTemplate : invoke != null ? invoke.UriTemplate : null;
            // For "groups/{*group}", star is 7.
            int star = template == null ? -1 : template.IndexOf("{*", StringComparison.Ordinal);
            int index = -1;
            var parts = operation.Messages[0].Body.Parts;
            if (star >= 0)
            {
                // Continuing the example: IndexOf('}', 7) is 14, so Substring(9, 5) gives the
                // variable name "group".
                string name = template.Substring(star + 2, template.IndexOf('}', star) - star - 2);
                for (int i = 0; i < parts.Count; i++)
                {
                    // Names are compared without case. If several parameters match, the last one
                    // wins, and index stays -1 when none does.
                    if (string.Equals(parts[i].Name, name, StringComparison.OrdinalIgnoreCase)) index = i;
                }
            }
            var uriTemplate = template == null ? null : new UriTemplate(template);
            // bodies holds the parameters that are bound by neither a path nor a query variable;
            // with no template, it is empty.
            var bodies = parts.Where(p => uriTemplate != null && !uriTemplate.PathSegmentVariableNames.Concat(uriTemplate.QueryValueVariableNames)
                .Contains(p.Name, StringComparer.OrdinalIgnoreCase)).ToList();
            // The special formatter is used only for a WebInvoke template that has query variables
            // and exactly one body parameter that is not a Stream; all other cases keep the base
            // formatter.
            if (invoke != null && uriTemplate.QueryValueVariableNames.Count > 0 && bodies.Count == 1 && bodies[0].Type != typeof(System.IO.Stream))
            {
                // bodies[0].Index is that parameter's position in the operation's parameter array.
                formatter = new QueryAndBodyFormatter(uriTemplate, endpoint.Address.Uri, parts.Select(p => p.Name).ToArray(), parts.Select(p => p.Type).ToArray(), bodies[0].Index);
            }
            // Every request formatter on Mono is wrapped, even one without "{*", so a failed read
            // is stored instead of thrown. The prefix is the literal text before "{*", such as
            // "groups/".
            return new MonoFormatter(formatter, star >= 0 ? template.Substring(0, star) : null, index, false);
        }

        /// <summary>
        /// Mono reads a PUT's query values as part of its body ("serialNumber" of "diskvolumes/{diskArray}/{diskVolume}?serialNumber={serialNumber}"):
        /// for such a template the values are bound from the request's URI and the one other parameter is read from its JSON body.
        /// </summary>
        private class QueryAndBodyFormatter : IDispatchMessageFormatter
        {
            private readonly UriTemplate template;
            private readonly Uri baseAddress;
            private readonly string[] names;
            private readonly Type[] types;
            private readonly int body;

            public QueryAndBodyFormatter(UriTemplate template, Uri baseAddress, string[] names, Type[] types, int body)
            {
                this.template = template;
                this.baseAddress = baseAddress;
                this.names = names;
                this.types = types;
                this.body = body;
            }

            public void DeserializeRequest(Message message, object[] parameters)
            {
                // The template is matched against the endpoint's base address and the request's To
                // URI. When it does not match, match is null and every parameter becomes null.
                var match = template.Match(baseAddress, message.Headers.To);
                var converter = new QueryStringConverter();
                for (int i = 0; i < names.Length; i++)
                {
                    // A path variable is looked up first, then a query value. The body slot always
                    // gets null here and is filled only from the body below.
                    string value = i == body || match == null ? null : match.BoundVariables[names[i]] ?? match.QueryParameters[names[i]];
                    // A value that cannot be converted to the parameter type throws here.
                    // MonoFormatter catches it and stores it, and the invoker then answers 400.
                    parameters[i] = value == null ? null : converter.ConvertStringToValue(value, types[i]);
                }
                // An empty message, such as the encoder builds for a request without a body,
                // leaves the body parameter null.
                if (!message.IsEmpty)
                {
                    // The JSON body is read with a serializer for the parameter's declared type.
                    parameters[body] = new DataContractJsonSerializer(types[body]).ReadObject(message.GetReaderAtBodyContents());
                }
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Mono's JSON writer cannot write an operation's result declared as object: it is written as its own type.
        /// </summary>
        protected override IDispatchMessageFormatter GetReplyDispatchFormatter(OperationDescription operation, ServiceEndpoint endpoint)
        {
            var formatter = base.GetReplyDispatchFormatter(operation, endpoint);
            // Messages[1] is the reply message; a one-way operation has only one message, so
            // result is null and the base formatter is kept.
            var result = operation.Messages.Count > 1 ? operation.Messages[1].Body.ReturnValue : null;
            // Unlike the request side, this check runs on every runtime and wraps only operations
            // whose declared result type is object.
            return result != null && result.Type == typeof(object) ? new MonoFormatter(formatter, null, -1, true) : formatter;
        }

        public override void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // The base call runs first. Every operation's invoker is then wrapped on every
            // runtime, so an UnreadRequest stored by either the encoder or a formatter is answered
            // 400.
            base.ApplyDispatchBehavior(endpoint, endpointDispatcher);
            foreach (var operation in endpointDispatcher.DispatchRuntime.Operations)
            {
                operation.Invoker = new UnreadRequestInvoker(operation.Invoker);
            }
        }

        /// <summary>
        /// Mono takes the first template whose path matches ("resourcepools" for "resourcepools?group=g"), whatever
        /// its method: of the templates of the request's method that match, the one that binds the most of the
        /// request's query values is taken; when none does, and Mono's is of another method, the catch-all (405).
        /// </summary>
        protected override WebHttpDispatchOperationSelector GetOperationSelector(ServiceEndpoint endpoint)
        {
            return new QuerySelector(endpoint);
        }

        private class QuerySelector : WebHttpDispatchOperationSelector
        {
            private readonly ServiceEndpoint endpoint;

            public QuerySelector(ServiceEndpoint endpoint) : base(endpoint)
            {
                this.endpoint = endpoint;
            }

            protected override string SelectOperation(ref Message message, out bool uriMatched)
            {
                // The base choice is the fallback, and uriMatched is passed back as the base set
                // it.
                string selected = base.SelectOperation(ref message, out uriMatched);
                object property;
                // Without the HTTP request property or a To URI, there is nothing to compare, so
                // the base choice stands.
                if (!message.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property) || message.Headers.To == null)
                {
                    return selected;
                }
                string method = ((HttpRequestMessageProperty)property).Method;
                string best = selected;
                int bestBound = -1;
                string selectedVerb = null, catchAll = null;
                foreach (var operation in endpoint.Contract.Operations)
                {
                    var get = operation.Behaviors.Find<WebGetAttribute>();
                    var invoke = operation.Behaviors.Find<WebInvokeAttribute>();
                    string template = get != null ? get.UriTemplate : invoke != null ? invoke.UriTemplate : null;
                    // A WebInvoke without Method counts as POST, which is the WCF default.
                    string verb = get != null ? "GET" : invoke != null ? invoke.Method ?? "POST" : null;
                    // These two values are recorded before the verb filter, so the base pick's
                    // verb and the "*" operation are known even when their verb differs from the
                    // request's. If several operations use "*", the last one is taken.
                    selectedVerb = operation.Name == selected ? verb : selectedVerb;
                    catchAll = verb == "*" ? operation.Name : catchAll;
                    if (template == null || !string.Equals(verb, method, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    var uriTemplate = new UriTemplate(template);
                    var match = uriTemplate.Match(endpoint.Address.Uri, message.Headers.To);
                    // A template counts only if it matches and every one of its query variables
                    // appears in the request; "resourcepools?group={group}" needs ?group=.
                    if (match == null || uriTemplate.QueryValueVariableNames.Any(name => match.QueryParameters[name] == null))
                    {
                        continue;
                    }
                    // For resourcepools?group=g, "resourcepools" binds 0 and
                    // "resourcepools?group={group}" binds 1, so the second is taken.
                    int bound = uriTemplate.QueryValueVariableNames.Count;
                    // On a tie the base pick is preferred; otherwise the first operation found
                    // keeps its place.
                    if (bound > bestBound || bound == bestBound && operation.Name == selected)
                    {
                        best = operation.Name;
                        bestBound = bound;
                    }
                }
                // The catch-all is used only when no template of the request's method matched and
                // the base pick has some other verb that is not "*".
                if (bestBound < 0 && selectedVerb != null && selectedVerb != "*" && !string.Equals(selectedVerb, method, StringComparison.OrdinalIgnoreCase))
                {
                    return catchAll;
                }
                return best;
            }
        }

        /// <summary>
        /// This key is shared: MonoFormatter and the encoder store an Exception under it on the
        /// message, and UnreadRequestInvoker looks for it.
        /// </summary>
        internal const string UnreadRequest = "UnreadRequest";

        private class MonoFormatter : IDispatchMessageFormatter
        {
            private readonly IDispatchMessageFormatter inner;
            private readonly string prefix;
            private readonly int index;
            private readonly bool untypedResult;

            public MonoFormatter(IDispatchMessageFormatter inner, string prefix, int index, bool untypedResult)
            {
                this.inner = inner;
                this.prefix = prefix;
                this.index = index;
                this.untypedResult = untypedResult;
            }

            /// <summary>
            /// If the inner formatter fails, the exception is stored and the method returns,
            /// leaving the parameters as the inner formatter left them. The operation then never
            /// runs, because the invoker throws first.
            /// </summary>
            public void DeserializeRequest(Message message, object[] parameters)
            {
                try
                {
                    inner.DeserializeRequest(message, parameters);
                }
                catch (Exception e)
                {
                    message.Properties[UnreadRequest] = e;
                    return;
                }
                // Prefix stripping applies only when a "{*" parameter was found and its value is a
                // string. index is set only when a prefix exists, so prefix is not null here.
                var value = index >= 0 ? parameters[index] as string : null;
                // The prefix is compared without case. "groups/a/b" becomes "a/b", and a value
                // that does not start with the prefix is left as it is.
                if (value != null && value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    parameters[index] = value.Substring(prefix.Length);
                }
            }

            public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
            {
                // Typed results and null results are written by the inner formatter.
                if (!untypedResult || result == null)
                {
                    return inner.SerializeReply(messageVersion, parameters, result);
                }
                // The serializer is built for the runtime type, so a List<string> returned as
                // object is written as a JSON array.
                var reply = Message.CreateMessage(messageVersion, null, result, new DataContractJsonSerializer(result.GetType()));
                reply.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
                // The status is copied from the outgoing response, so a status the operation set
                // is kept.
                var response = new HttpResponseMessageProperty { StatusCode = WebOperationContext.Current.OutgoingResponse.StatusCode };
                // The content type is set explicitly so clients read the reply as UTF-8 JSON.
                response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
                reply.Properties.Add(HttpResponseMessageProperty.Name, response);
                return reply;
            }
        }

        private class UnreadRequestInvoker : IOperationInvoker
        {
            private readonly IOperationInvoker inner;

            public UnreadRequestInvoker(IOperationInvoker inner)
            {
                this.inner = inner;
            }

            public bool IsSynchronous { get { return inner.IsSynchronous; } }

            public object[] AllocateInputs()
            {
                return inner.AllocateInputs();
            }

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                object error;
                // The stored exception is wrapped in HttpWebConnectorException with status 400 and
                // its own message, and then in TargetInvocationException, which ProvideFault
                // unwraps.
                if (OperationContext.Current.IncomingMessageProperties.TryGetValue(UnreadRequest, out error))
                {
                    // Mono's dispatcher turns only an invocation's exception into a fault.
                    throw new TargetInvocationException(new HttpWebConnectorException(HttpStatusCode.BadRequest, ((Exception)error).Message, (Exception)error));
                }
                // When no error was stored, the call goes straight to the wrapped invoker.
                return inner.Invoke(instance, inputs, out outputs);
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                return inner.InvokeBegin(instance, inputs, callback, state);
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
            {
                return inner.InvokeEnd(instance, out outputs, result);
            }
        }

        public bool HandleError(Exception error)
        {
            // Returning true marks the error as handled, so WCF does not abort the session or the
            // instance context.
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // Any number of nested TargetInvocationException layers are removed; for an
            // UnreadRequest error this reaches the 400 HttpWebConnectorException.
            while (error is TargetInvocationException && error.InnerException != null)
            {
                error = error.InnerException;
            }
            var http = error as HttpWebConnectorException;
            // HttpWebConnectorException supplies its own status, NotImplementedException gives
            // 501, and everything else gives 500.
            HttpStatusCode code = http != null ? http.StatusCode
                : error is NotImplementedException ? HttpStatusCode.NotImplemented
                : HttpStatusCode.InternalServerError;

            // The message comes from the innermost exception, after unwrapping.
            var detail = new ErrorDetail { Code = (int)code, Message = error.Message };
            // Any fault WCF has already built is replaced entirely by this JSON ErrorDetail.
            fault = Message.CreateMessage(version, null, detail, new DataContractJsonSerializer(typeof(ErrorDetail)));
            // Without the Json body format property, the web encoder would write the body as XML.
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            var response = new HttpResponseMessageProperty { StatusCode = code };
            response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }
    }

    /// <summary>
    /// Mono's web message encoder ends the process on a POST or PUT without a body (no content type, or
    /// a JSON one with nothing to read): such a request is read here as a message without a body, so the
    /// operation gets no request and answers with its own check; a body that is not JSON, which Mono drops
    /// unanswered, is answered 400.
    /// </summary>
    public class EmptyBodyEncodingElement : MessageEncodingBindingElement
    {
        private readonly MessageEncodingBindingElement inner;

        public EmptyBodyEncodingElement(MessageEncodingBindingElement inner)
        {
            this.inner = inner;
        }

        public override MessageVersion MessageVersion
        {
            get { return inner.MessageVersion; }
            set { inner.MessageVersion = value; }
        }

        /// <summary>
        /// The inner element is cloned too, so copies made while the binding is built do not share
        /// it.
        /// </summary>
        public override BindingElement Clone()
        {
            return new EmptyBodyEncodingElement((MessageEncodingBindingElement)inner.Clone());
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            return new Factory(inner.CreateMessageEncoderFactory());
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            // The element adds itself to the binding parameters so the HTTP transport finds this
            // encoder rather than the inner one.
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            // This element adds no conditions of its own; whether a listener can be built depends
            // on the rest of the stack.
            return context.CanBuildInnerChannelListener<TChannel>();
        }

        public override T GetProperty<T>(BindingContext context)
        {
            return inner.GetProperty<T>(context);
        }

        private class Factory : MessageEncoderFactory
        {
            private readonly MessageEncoder encoder;

            public Factory(MessageEncoderFactory inner)
            {
                // One Encoder is created per factory and shared by every use of that factory.
                encoder = new Encoder(inner.Encoder);
            }

            public override MessageEncoder Encoder { get { return encoder; } }

            public override MessageVersion MessageVersion { get { return encoder.MessageVersion; } }
        }

        private class Encoder : MessageEncoder
        {
            private readonly MessageEncoder inner;

            public Encoder(MessageEncoder inner)
            {
                this.inner = inner;
            }

            public override string ContentType { get { return inner.ContentType; } }

            public override string MediaType { get { return inner.MediaType; } }

            public override MessageVersion MessageVersion { get { return inner.MessageVersion; } }

            public override bool IsContentTypeSupported(string contentType)
            {
                // A request with no Content-Type header is accepted here rather than rejected.
                return contentType == null || inner.IsContentTypeSupported(contentType);
            }

            public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
            {
                // In buffered mode, an empty buffer or a missing content type gives an empty
                // message with no action; any other request goes to the inner encoder.
                return buffer.Count == 0 || contentType == null ? Message.CreateMessage(MessageVersion, (string)null) : inner.ReadMessage(buffer, bufferManager, contentType);
            }

            public override Message ReadMessage(System.IO.Stream stream, int maxSizeOfHeaders, string contentType)
            {
                // The whole request body is copied into memory so its length can be checked before
                // anything reads it.
                var buffered = new System.IO.MemoryStream();
                stream.CopyTo(buffered);
                // The position is reset so the inner encoder reads from the start.
                buffered.Position = 0;
                if (buffered.Length == 0 || contentType == null)
                {
                    return Message.CreateMessage(MessageVersion, (string)null);
                }
                try
                {
                    return inner.ReadMessage(buffered, maxSizeOfHeaders, contentType);
                }
                catch (System.Xml.XmlException e)
                {
                    // A body that is not JSON: the operation answers it as a request it cannot read (400).
                    var message = Message.CreateMessage(MessageVersion, (string)null);
                    // The empty message carries the parse error, so UnreadRequestInvoker answers
                    // 400 with that error's message.
                    message.Properties[ErrorBehavior.UnreadRequest] = e;
                    return message;
                }
            }

            public override void WriteMessage(Message message, System.IO.Stream stream)
            {
                // Replies are written by the inner encoder without any change.
                inner.WriteMessage(message, stream);
            }

            public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
            {
                return inner.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);
            }
        }
    }
}
