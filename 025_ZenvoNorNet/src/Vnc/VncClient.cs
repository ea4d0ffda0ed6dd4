/*
 * Implements a VNC client that callers drive through events and queued commands, and defines the
 * event-argument and exception types it uses. Start stores an optional sniffer and launches the
 * request worker. PostVncRequest hands commands to that worker's queue. The internal
 * CreateVncChannel and StartResponseWorker build the channel and the thread that reads server
 * replies. Server-side milestones and messages come back through the On… methods, which raise the
 * matching events. Dispose holds a lock while it queues a shutdown command, cancels and waits for
 * both workers, disposes the channel and clears the worker fields.
 */
#region Using Directives

using ZenvoNor.Net.Diagnostics;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Rfb.Encodings;
using ZenvoNor.Net.Vnc.Commands;
using ZenvoNor.Net.Vnc.Workers;
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Net.Sockets;
using System.Threading;

#endregion

namespace ZenvoNor.Net.Vnc
{
    #region Common

    /// <summary>
    /// Carries the framebuffer array given to OnFramebufferUpdated; the internal setter lets only
    /// this assembly fill it.
    /// </summary>
    public class FramebufferUpdatedEventArgs : EventArgs
    {
        public RfbFramebuffer[] Framebuffers { get; internal set; }
    }

    public class ColorMapEntriesReceivedEventArgs : EventArgs
    {
        public RfbColorMap ColorMap { get; internal set; }
    }

    public class ServerCutTextReceivedEventArgs : EventArgs
    {
        public string Text { get; internal set; }
    }

    /// <summary>
    /// Carries the exception given to OnExceptionOccurred; it reaches handlers on a thread-pool
    /// thread, not on the thread that reported it.
    /// </summary>
    public class VncClientExceptionOccuredEventArgs : EventArgs
    {
        public Exception exception { get; internal set; }
    }

    #endregion

    /// <summary>
    /// VNCクライアントのエントリ。
    /// </summary>
    /// <MetaDataID>{a6a687a6-97cd-434b-9cb2-40c107ed2c3d}</MetaDataID>
    public class VncClient : IVncServerEventHandler, IVncClient, IDisposable
    {
        // Event Handler

        #region HandshakeCompleted Event

        public event HandshakeCompletedEventHandler HandshakeCompleted;
        public void OnHandshakeCompleted()
        {
            // Copying the delegate into a local before the null check means a handler removed on
            // another thread between check and call cannot make the invocation hit null; the other
            // On… methods repeat this pattern.
            var temp = HandshakeCompleted;
            if (temp == null)
                return;
            temp(this);
        }

        #endregion

        #region InitCompleted Event

        public event InitCompletedEventHandler InitCompleted;
        public void OnInitCompleted()
        {
            var temp = InitCompleted;
            if (temp == null)
                return;
            temp(this);
        }

        #endregion

        #region FramebufferUpdated Event

        public event FramebufferUpdatedEventHandler FramebufferUpdated;
        public void OnFramebufferUpdated(RfbFramebuffer[] framebuffers)
        {
            var temp = FramebufferUpdated;
            if (temp == null)
                return;
            // The argument object is built only when at least one handler is subscribed, so with
            // no subscribers nothing is allocated.
            FramebufferUpdatedEventArgs args = new FramebufferUpdatedEventArgs();
            args.Framebuffers = framebuffers;
            temp(this, args);
        }

        #endregion

        #region BellReceived Event

        public event BellReceivedEventHandler BellReceived;
        public void OnBellReceived()
        {
            var temp = BellReceived;
            if (temp == null)
                return;
            temp(this);
        }

        #endregion

        #region ColorMapEntriesReceived Event

        public event ColorMapEntriesReceivedEventHandler ColorMapEntriesReceived;
        public void OnColorMapEntriesReceived(RfbColorMap colorMap)
        {
            var temp = ColorMapEntriesReceived;
            if (temp == null)
                return;
            ColorMapEntriesReceivedEventArgs args = new ColorMapEntriesReceivedEventArgs();
            args.ColorMap = colorMap;
            temp(this, args);
        }

        #endregion

        #region ServerCutTextReceived Event

        public event ServerCutTextReceivedEventHandler ServerCutTextReceived;
        public void OnServerCutTextReceived(string text)
        {
            var temp = ServerCutTextReceived;
            if (temp == null)
                return;
            ServerCutTextReceivedEventArgs args = new ServerCutTextReceivedEventArgs();
            args.Text = text;
            temp(this, args);
        }

        #endregion

        #region VncClientExceptionOccured Event

        public event VncClientExceptionEventHandler VncClientExceptionOccured;
        public void OnExceptionOccurred(Exception e)
        {
            // A null exception is dropped silently and no event is raised.
            if (e == null)
                return;
            var temp = VncClientExceptionOccured;
            if (temp == null)
                return;
            var args = new VncClientExceptionOccuredEventArgs();
            args.exception = e;
            // Handlers run on a thread-pool thread, so this method returns before they run and the
            // reporting thread is not blocked. Unlike every other event here, handler order
            // relative to the caller is therefore not fixed.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    temp(this, args);
                }
                catch (Exception ex)
                {
                    // A handler exception is logged and swallowed; left unhandled on a thread-pool
                    // thread it would end the process.
                    Log.Error("Exception occurred in event callbacks.", ex);
                }
            });
        }

        #endregion

        #region DesktopSizeChanged Event

        public event DesktopSizeChangedEventHandler DesktopSizeChanged;
        /// <summary>
        /// Handlers run synchronously on the calling thread, and any exception they throw goes back
        /// to that caller.
        /// </summary>
        public void OnDesktopSizeChanged()
        {
            var temp = DesktopSizeChanged;
            if (temp != null)
                temp(this);
        }

        #endregion

        #region Connected Event

        public event EventHandler Connected;
        public void OnConnected()
        {
            var temp = Connected;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }

        #endregion

        #region UpgradeCompleted Event

        public event EventHandler UpgradeCompleted;
        public void OnUpgradeCompleted()
        {
            var temp = UpgradeCompleted;
            if (temp != null)
                temp(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Serialises Dispose so that two concurrent calls tear down workers and channel one after
        /// the other.
        /// </summary>
        readonly object syncObject = new object();

        /// <summary>
        /// Default of 8000, copied into each channel by CreateVncChannel and pushed to a live
        /// channel by the ConnectTimeout setter.
        /// </summary>
        private int _connect_timeout = 8000;
        /// <summary>
        /// Set from the constructor (300 when not given) and copied into the channel when it is
        /// created.
        /// </summary>
        public int NamedStreamLogSize { get; protected set; }

        public VncChannelFactory Factory { get; private set; }
        /// <summary>
        /// VNCサーバからのレスポンスを取得するための内部スレッド
        /// </summary>
        VncResponseWorker responseWorker = null;

        /// <summary>
        /// VNCサーバへのリクエストを送信する内部スレッド
        /// </summary>
        VncRequestWorker requestWorker = null;

        internal VncChannel Channel { get; private set; }
        /// <summary>
        /// このオブジェクトが利用可能なエンコーディングタイプを取得する。
        /// </summary>
        public IEnumerable<RfbEncodeType> SupportedEncodings { get { return EncodingFactory.SupportedEncodings(); } }

        /// <summary>
        /// Reads through Channel, so it is only usable while a channel exists, that is after
        /// CreateVncChannel and before Dispose.
        /// </summary>
        public RfbServerDesktop ServerDesktop { get { return Channel.ServerDesktop; } }

        public int ConnectTimeout
        {
            get
            {
                return _connect_timeout;
            }
            set
            {
                // Updating an existing channel makes a new timeout apply to the current connection
                // as well as to channels created later.
                _connect_timeout = value;
                if (Channel != null)
                    Channel.ConnectTimeout = _connect_timeout;
            }
        }

        /// <summary>
        /// Set by Start and attached in CreateVncChannel, so it must be assigned before the channel
        /// is built; null is allowed.
        /// </summary>
        private NetworkSniffer Sniffer { get; set; }

        public VncClient(VncChannelFactory factory, int maxLogLine)
        {
            Factory = factory;
            NamedStreamLogSize = maxLogLine;
        }

        public VncClient(VncChannelFactory factory)
            : this(factory, 300)
        {
        }

        public void Dispose()
        {
            lock (syncObject)
            {
                Log.Info("Shutdown start.");
                // The shutdown command is queued before cancellation so the request worker can
                // receive it. It is skipped when no worker exists, because PostVncRequest
                // dereferences requestWorker.
                if (requestWorker != null)
                    PostVncRequest(new VncShutdownRequest());
                ShutdownRequest(requestWorker);
                ShutdownRequest(responseWorker);

                // Request worker gets up to 500 and response worker up to 300 before the channel
                // is closed; each wait also disposes its worker.
                WaitForShutdown(requestWorker, 500);
                WaitForShutdown(responseWorker, 300);

                if (Channel != null)
                {
                    Channel.Dispose();
                    Channel = null;
                }
                WaitForShutdown(responseWorker, 500); // 再度、レスポンススレッドのタイムアウトを待つ

                // With both fields null, a second Dispose passes through the helpers as no-ops,
                // since they return early on null.
                requestWorker = null;
                responseWorker = null;
                Log.Trace();
            }
        }
        /// <summary>
        /// Tolerating null lets Dispose run even when Start or StartResponseWorker was never
        /// called.
        /// </summary>
        private void ShutdownRequest(VncBackgroundWorkerBase worker)
        {
            if (worker == null)
                return;
            worker.CancelAsync();
        }
        /// <summary>
        /// The finally disposes the worker even when CancelWait throws; that exception still
        /// propagates out of Dispose.
        /// </summary>
        private void WaitForShutdown(VncBackgroundWorkerBase worker, int millisecondsTimeout)
        {
            if (worker == null)
                return;
            try
            {
                worker.CancelWait(millisecondsTimeout);
            }
            finally
            {
                worker.Dispose();
            }
        }

        /// <summary>
        /// VNCサーバーへの接続を開始する。
        /// </summary>
        public void Start()
        {
            Start(null);
        }

        /// <summary>
        /// Only the request worker is started here; the channel and response worker are not created
        /// by this method.
        /// </summary>
        public void Start(NetworkSniffer sniffer)
        {
            Log.Info();
            Sniffer = sniffer;

            StartRequestWorker();
        }

        /// <summary>
        /// Socket failures are translated: HostNotFound becomes VncConnectionHostNotFoundException
        /// and any other socket error becomes VncConnectionException, with the original as inner
        /// exception; other exception types pass through unchanged. Settings are copied only after
        /// the factory returns a channel.
        /// </summary>
        internal void CreateVncChannel()
        {
            try
            {
                Channel = Factory.CreateChannel(this);
                Channel.Sniffer = Sniffer;
                Channel.ConnectTimeout = ConnectTimeout;
                Channel.NamedStreamLogSize = NamedStreamLogSize;

            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.HostNotFound)
                {
                    throw new VncConnectionHostNotFoundException("Cannot resolve host name.", ex);
                }
                else
                {
                    throw new VncConnectionException("Cannot create VncChannel.", ex);
                }
            }
        }

        /// <summary>
        /// リクエストスレッドを起動する
        /// </summary>
        internal void StartRequestWorker()
        {
            Log.Trace();
            // Each call builds a fresh worker bound to this client and stores it in the field
            // PostVncRequest and Dispose use.
            requestWorker = new VncRequestWorker(this);
            requestWorker.Start();
        }

        /// <summary>
        /// レスポンススレッドを起動する
        /// </summary>
        internal void StartResponseWorker()
        {
            Log.Trace();
            // The response worker is created and started only when this is called; Dispose copes
            // with it being null.
            responseWorker = new VncResponseWorker(this);
            responseWorker.Start();
        }

        /// <summary>
        /// VNCサーバへのリクエストを要求する
        /// </summary>
        /// <param name="command">要求するリクエスト</param>
        public bool PostVncRequest(VncCommandBase command)
        {
            // Key events are logged as a fixed string instead of the command object, so their
            // content never reaches the trace log.
            if (command is VncKeyEvent)
            {
                Log.Trace("VncKeyEvent");
            }
            else
            {
                Log.Trace(command);
            }
            // TryPut does not wait: false means the command was not queued, and the caller gets
            // that result. Start must have run first, since requestWorker is otherwise null.
            bool isPosted = requestWorker.TryPut(command);
            if (!isPosted)
                Log.Warn("Command queue is full.");
            return isPosted;
        }
    }

    #region VncVersionInvalidException
    /// <summary>
    /// Holds the version the server announced and the versions the client accepts, so a handler can
    /// report both sides of the mismatch.
    /// </summary>
    public class VncVersionInvalidException : VncClientException
    {
        /// <summary>
        /// サーバーからクライアントに通知されたプロトコルバージョン
        /// </summary>
        public RfbProtocolVersion ServerVersion { get; internal set; }
        /// <summary>
        /// クライアントがサポートするプロトコルバージョンの一覧
        /// </summary>
        public RfbProtocolVersion[] ClientVersions { get; internal set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VncVersionInvalidException(RfbProtocolVersion serverVersion, RfbProtocolVersion[] clientVersions, string message)
            : base(message)
        {
            ServerVersion = serverVersion;
            ClientVersions = clientVersions;
        }
    }
    #endregion

    #region VncAuthenticationNotSupportedException
    /// <summary>
    /// Holds the security types the server offered and those the client supports, so the lack of a
    /// common type can be shown.
    /// </summary>
    public class VncAuthenticationNotSupportedException : VncClientException
    {
        /// <summary>
        /// サーバーから通知された認証方式の一覧
        /// </summary>
        public RfbSecurityType[] ServerProvided { get; internal set; }
        /// <summary>
        /// クライアントがサポートする認証方式の一覧
        /// </summary>
        public RfbSecurityType[] ClientSupported { get; internal set; }
        public VncAuthenticationNotSupportedException(RfbSecurityType[] server, RfbSecurityType[] client, string message)
            : base(message)
        {
            ServerProvided = server;
            ClientSupported = client;
        }
    }
    #endregion

    #region VncSecurityTypeInvalidException
    /// <summary>
    /// Keeps the reason text apart from the exception message so callers can read each on its own.
    /// </summary>
    public class VncSecurityTypeInvalidException : VncClientException
    {
        public string ReasonString { get; internal set; }
        public VncSecurityTypeInvalidException(string message, string reason)
            : base(message)
        {
            ReasonString = reason;
        }
    }
    #endregion
}
