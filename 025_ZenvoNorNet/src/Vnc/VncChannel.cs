/*
 * Runs an RFB client session over an INetworkPort. Start must come first: it connects, runs the
 * initiators, negotiates version and security, and exchanges ClientInit and ServerInit, notifying
 * the callback after each step. Init is what sets ServerDesktop, which the update-request methods
 * and DispatchServerMessage read afterwards. Client messages are then written through the Set*,
 * event and request methods, while each DispatchServerMessage call reads exactly one server
 * message, updates ServerDesktop where needed and forwards it to the callback. Socket failures are
 * rethrown as Vnc exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using ZenvoNor.Net.Diagnostics;
using ZenvoNor.Net.Ports;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Rfb.Encodings;
using ZenvoNor.Util.Log;


namespace ZenvoNor.Net.Vnc
{

    /// <summary>
    /// DataStream for RFB protocol communication
    /// </summary>
    internal class VncChannel : IDisposable
    {
        internal const int DefaultConnectTimeout = 8000;
        internal const int DefaultNamedStreamLogSize = 300;

        /// <summary>
        /// Starts at 8000 and is pushed to the port by the constructor. The send and receive
        /// timeouts reach the port only when their setters run.
        /// </summary>
        private int _connect_timeout = DefaultConnectTimeout; // default value
        public int ConnectTimeout
        {
            get { return _connect_timeout; }
            set
            {
                _connect_timeout = value;
                // After Dispose the port is null, so the value is only stored.
                if (NetworkPort != null) NetworkPort.ConnectTimeout = _connect_timeout;
            }
        }

        private int _send_timeout; // default value is zero, 0 -> infinite
        public int SendTimeout
        {
            get { return _send_timeout; }
            set
            {
                _send_timeout = value;
                if (NetworkPort != null)
                    NetworkPort.SendTimeout = _send_timeout;
            }
        }

        private int _receive_timeout; // default value is zero
        public int ReceiveTimeout
        {
            get { return _receive_timeout; }
            set
            {
                _receive_timeout = value;
                if (NetworkPort != null)
                    NetworkPort.ReceiveTimeout = _receive_timeout;
            }
        }

        /// <summary>
        /// Read only in Start when the log queue is created, so changing it after Start does not
        /// resize the existing queue.
        /// </summary>
        public int NamedStreamLogSize { get; set; }
        /// <summary>
        /// Sent as the shared flag of ClientInit in Init.
        /// </summary>
        public bool DesktopSharing { get; set; } // true

        public RfbServerDesktop ServerDesktop { get; private set; }
        public NetworkSniffer Sniffer { get; set; }

        private INetworkPort NetworkPort { get; set; }
        private IVncServerEventHandler Callback { get; set; }

        /// <summary>
        /// Both buffers are captured from the port at construction and are used only by
        /// DumpNetworkBuffer.
        /// </summary>
        private NetworkBuffer SendBuffer { get; set; }
        private NetworkBuffer ReceiveBuffer { get; set; }

        internal VncChannel(INetworkPort port, IVncServerEventHandler callback)
        {
            NamedStreamLogSize = DefaultNamedStreamLogSize;
            NetworkPort = port;
            SendBuffer = port.SendBuffer;
            ReceiveBuffer = port.ReceiveBuffer;
            Callback = callback;
            DesktopSharing = true;
            Initiators = new List<IRfbInitiator>();
            Authenticators = new List<IRfbAuthenticator>();
            
            // RFB sends multi-byte fields in network order, hence big-endian.
            Rfb = new RfbStream(NetworkPort, ByteOrder.BigEndian);
            NetworkPort.ConnectTimeout = ConnectTimeout;
        }

        public void Dispose()
        {
            // A second Dispose returns here. Rfb is cleared too, so no protocol method may be
            // called after disposal.
            if (NetworkPort == null) return;

            NetworkPort.Close();
            NetworkPort = null;
            Rfb = null;
        }

        public void Start()
        {
            // The sniffer is attached to both the raw port and the named stream before Connect, so
            // it sees traffic from the first byte.
            if (Sniffer != null)
            {
                Sniffer.Attach(NetworkPort);
                Sniffer.Attach((NamedDataStream)Rfb);
            }

            // A new queue is made on every Start, so DumpNamedStreamLog needs Start to have run
            // first.
            NamedStreamLogQueue = new VncNamedDataStreamLogQueue(NamedStreamLogSize);
            NamedStreamLogQueue.Attach(NetworkPort);
            NamedStreamLogQueue.Attach((NamedDataStream)Rfb);

            Connect();
            Callback.OnConnected();

            Upgrade();
            Callback.OnUpgradeCompleted();

            Handshake();
            Callback.OnHandshakeCompleted();

            Init();
            Callback.OnInitCompleted();
        }

        #region protocol initialization

        internal void Connect()
        {
            Log.InfoFormat("Connect To:{0}", NetworkPort);
            try
            {
                // Only SocketException is wrapped here; other exceptions from Open or Connect
                // propagate unchanged.
                NetworkPort.NoDelay = true; // Derty Rectangle intensive mode is TRUE
                NetworkPort.Open();
                NetworkPort.Connect();
            }
            catch (SocketException e)
            {
                throw new VncConnectionException("Connection failed.", e);
            }
        }

        public List<IRfbInitiator> Initiators { get; private set; }

        internal void Upgrade()
        {
            try
            {
                // Initiators run in list order on the same stream, before any RFB bytes are read.
                // Null entries are skipped.
                foreach (var initiator in Initiators)
                {
                    if (initiator == null) continue;
                    Log.TraceFormat("using {0}", initiator.GetType());
                    initiator.Upgrade(Rfb);
                }
            }
            catch (SocketException e)
            {
                throw new VncConnectionException("Upgrade failed.", e);
            }
        }

        public List<IRfbAuthenticator> Authenticators { get; private set; }

        private RfbStream Rfb { get; set; }

        private VncNamedDataStreamLogQueue NamedStreamLogQueue { get; set; }

        internal void Handshake()
        {
            try
            {
                // The client answers with the version the server offered, capped at the newest one
                // it supports.
                Rfb.ReadProtocolVersion();
                Rfb.WriteProtocolVersion(Rfb.ServerProtocolVersion);
                var serverTypes = Rfb.ReadSecurityTypes();
                Log.TraceFormat("Server security types supported:{0}", string.Join(", ", serverTypes.Select(e => e.ToString()).ToArray()));
                // SelectSecurityType throws when nothing matches, so authenticator is never null
                // below.
                var authenticator = SelectSecurityType(serverTypes);
                Log.TraceFormat("Selected security type:{0}", authenticator.Type);

                // When using protocol version 3.3, the server decides the authentication type.
                if (Rfb.ProtocolVersion.Is33() && authenticator.Type == RfbSecurityType.None)
                    return;

                // For every case except 3.3 with None, the chosen type is written before
                // authentication runs.
                Rfb.WriteSecurityType(authenticator.Type);
                authenticator.Authenticate(Rfb);
            }
            catch (SocketException e)
            {
                throw new VncConnectionException("Handshake failed.", e);
            }
        }

        /// <summary>
        /// Choose supported and prefered authentication method from two list.
        /// </summary>
        /// <param name="serverSupportedTypes"></param>
        /// <returns></returns>
        internal IRfbAuthenticator SelectSecurityType(RfbSecurityType[] serverSupportedTypes)
        {
            // The server's order decides. Example: for [VncAuth, None] with no VncAuth
            // authenticator registered, VncAuth yields null and None wins. An empty list goes
            // straight to the throw.
            foreach (var serverType in serverSupportedTypes)
            {
                var authenticator = GetAuthenticator(serverType);
                if (authenticator != null)
                    return authenticator;
            }

            throw new
                VncAuthenticationNotSupportedException(serverSupportedTypes,
                                                       Authenticators.Select(e => e.Type).ToArray(),
                                                       "Security types listed by the server are not supported. Listed security types are " +
                                                       string.Join(", ",
                                                           serverSupportedTypes.Select(e => e.ToString()).ToArray()));
        }

        internal IRfbAuthenticator GetAuthenticator(RfbSecurityType type)
        {
            // None always resolves to the shared NoneAuthenticator, even when Authenticators is
            // empty. Any other type returns the first registered authenticator of that type, or
            // null.
            if (type == RfbSecurityType.None)
                return ZenvoNor.Net.Vnc.Authenticators.NoneAuthenticator.Instance();
            return Authenticators.FirstOrDefault(e => e.Type == type);
        }

        internal void Init()
        {
            try
            {
                Rfb.WriteClientInit(DesktopSharing);
                // ServerDesktop is assigned only here.
                ServerDesktop = Rfb.ReadServerInit();
            }
            catch (SocketException e)
            {
                throw new VncConnectionException("Init failed.", e);
            }
        }

        public void SetPixelFormat(RfbPixelFormat rfbPixelFormat)
        {
            Rfb.WriteSetPixelFormat(rfbPixelFormat);
        }

        public void SetEncoding(IEnumerable<RfbEncodeType> preferEncoding)
        {
            SetEncoding(preferEncoding.ToArray());
        }

        public void SetEncoding(params RfbEncodeType[] preferEncoding)
        {
            Rfb.WriteSetEncoding(preferEncoding);
        }

        public void ScreenUpdateRequest(bool incremental)
        {
            // Requests the whole current desktop, which is always within the bounds check below.
            FramebufferUpdateRequest(0, 0, ServerDesktop.Width, ServerDesktop.Height, incremental);
        }

        public void FramebufferUpdateRequest(int x, int y, int w, int h, bool incremental)
        {
            // Only the right and bottom edges are checked. Example: on a 1024x768 desktop, x=1000
            // with w=100 gives 1100 > 1024 and throws.
            if (x + w > ServerDesktop.Width || y + h > ServerDesktop.Height)
            {
                Log.Error();
                throw new ArgumentException("FramebufferUpdateRequest's request area is larger than desktop size.");
            }
            Rfb.WriteFramebufferUpdateRequest(x, y, w, h, incremental);
        }
        #endregion
        #region RemoteFramebuffer Event

        public void KeyEvent(uint key, bool keydown, bool xenKeyEvent)
        {
            Rfb.WriteKeyEvent(key, keydown, xenKeyEvent);
        }

        public void PointerEvent(int x, int y, params bool[] buttonStates)
        {
            byte mask = 0;
            // Button i sets bit i. Example: [true, false, true] gives 1 + 4 = 5. An empty array
            // sends mask 0.
            for (int i = 0; i < buttonStates.Length; i++)
            {
                if (buttonStates[i]) mask |= (byte)(1 << i);
            }
            Rfb.WritePointerEvent(x, y, mask);
        }

        public void ClientCutText(string text)
        {
            Rfb.WriteClientCutText(text);
        }
        #endregion

        public RfbServerMessageType DispatchServerMessage()
        {
            RfbServerMessageType type;
            try
            {
                // The type byte is read first, and each case below then reads that message's body
                // from the stream.
                type = Rfb.ReadServerMessageType();
                Log.DebugFormat("Received Message:{0}", type);
                switch (type)
                {
                    case RfbServerMessageType.FramebufferUpdate:
                        var desktop = ServerDesktop;
                        // ToArray reads every rectangle before any callback runs.
                        var framebufferUpdate = Rfb.ReadFramebufferUpdate(desktop.PixelFormat).ToArray();
                        Log.TraceFormat("Number of framebuffer:{0}", framebufferUpdate.Length);

                        var lstRfb = new List<RfbFramebuffer>();
                        foreach (var fb in framebufferUpdate)
                        {
                            // DesktopSize rectangles split the batch. Example: [A, DesktopSize, B]
                            // yields OnFramebufferUpdated([A]), then the resize and
                            // OnDesktopSizeChanged, then OnFramebufferUpdated([B]). The callback
                            // thus sees each rectangle against the size in force when it arrived.
                            if (fb.EncodeType == RfbEncodeType.DesktopSize)
                            {
                                if (lstRfb.Count > 0)
                                {
                                    Callback.OnFramebufferUpdated(lstRfb.ToArray());
                                    lstRfb.Clear();
                                }

                                // Set new desktop size
                                Log.InfoFormat("Desktop Size changed to {0},{1}", fb.Width, fb.Height);

                                ServerDesktop.Width = fb.Width;
                                ServerDesktop.Height = fb.Height;

                                Callback.OnDesktopSizeChanged();
                            }
                            else
                            {
                                lstRfb.Add(fb);
                            }
                        }
                        // An update holding only DesktopSize rectangles, or none at all, raises no
                        // framebuffer callback.
                        if (lstRfb.Count > 0) Callback.OnFramebufferUpdated(lstRfb.ToArray());
                        break;
                    case RfbServerMessageType.Bell:
                        Rfb.ReadBell();
                        Callback.OnBellReceived();
                        break;
                    case RfbServerMessageType.SetColorMapEntries:
                        var colormap = Rfb.ReadSetColorMapEntries();
                        // The map is stored before the callback, so handlers reading ServerDesktop
                        // already see it.
                        ServerDesktop.ColorMap = colormap;
                        Callback.OnColorMapEntriesReceived(colormap);
                        break;
                    case RfbServerMessageType.ServerCutText:
                        var text = Rfb.ReadServerCutText();
                        Callback.OnServerCutTextReceived(text);
                        break;
                    default:
                        throw new VncMessageNotSupportedException("Unsupported Server message type: " + type);
                }
            }
            catch (VncClientException)
            {
                // Exceptions of this type pass through unwrapped.
                throw;
            }
            catch (EndOfStreamException e)
            {
                throw new VncConnectionException("Socket closed by peer.", e);
            }
            catch (SocketException e)
            {
                throw new VncConnectionException("Cannot receive server message.", e);
            }
            catch (IOException e)
            {
                throw new VncSystemException("Maybe network error occured in receiving server message.", e);
            }
            catch (Exception e)
            {
                throw new VncSystemException("Unexpected error occured in receiving server message.", e);
            }
        
            return type;
        }

        #region debug method
        /// <summary>
        /// MaxSize is passed to each buffer's dump, and a null buffer is skipped.
        /// </summary>
        public void DumpNetworkBuffer(Loglevel level, int MaxSize)
        {
            Log.Write(level, "Dump Send Buffer");
            if (SendBuffer != null) SendBuffer.WriteBufferToLog(Log.Logger, level, MaxSize);
            Log.Write(level, "Dump Receive Buffer");
            if (ReceiveBuffer != null) ReceiveBuffer.WriteBufferToLog(Log.Logger, level, MaxSize);
        }

        public void DumpNamedStreamLog(Loglevel level)
        {
            Log.Write(level, "Dump Named Data Stream Log.");
            // FlushToLog empties the queue, so a second dump shows only lines logged after the
            // first.
            NamedStreamLogQueue.FlushToLog(Log.Logger, level);
        }
        #endregion
    }
}
