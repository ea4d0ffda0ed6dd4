/*
 * Hosts a remote console window that drives one RFB client connection at a time and paints the
 * remote screen into a WPF image. Setup happens in OnLoaded, which starts the PVM service actor,
 * wires window and input events and starts the first connection. Connection state lives in
 * ConnectionStateHelper, and its change event drives the toolbar, the status bar and screen
 * teardown. Client events arrive on background threads, so the code checks the sender against the
 * current client under lockObject and marshals UI work through the Dispatcher. Mouse and keyboard
 * input is turned into pointer and key requests posted to the client. When console info is
 * expired, the PVM service must refresh it before a connection starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ZenvoNor.Gui.Actors.Pvm;
using ZenvoNor.Gui.Helper;
using ZenvoNor.Gui.Logger;
using ZenvoNor.Gui.Models;
using ZenvoNor.Gui.VncConsole.Helper;
using ZenvoNor.Gui.VncConsole.Keymaps;
using ZenvoNor.Gui.VncConsole.Logger;
using ZenvoNor.Gui.VncConsole.Models;
using ZenvoNor.Net.Rfb;
using ZenvoNor.Net.Vnc;
using ZenvoNor.Net.Vnc.Commands;
using ZenvoNor.Net.Vnc.Surfaces;
using Key = System.Windows.Input.Key;

namespace ZenvoNor.Gui.VncConsole.Views
{
    public partial class MainWindow
    {
        /// <summary>
        /// Must be set before the window loads, because OnLoaded, the tool tips and nearly every
        /// handler read it without a null check.
        /// </summary>
        public VncConsoleArguments Arguments { get; set; }

        /// <summary>
        /// Created in OnLoaded, which also subscribes to its events; CanConnectButtonExecute reads
        /// it, so a toolbar update before load would fail.
        /// </summary>
        private PvmServiceActor PvmService { get; set; }

        private ConnectionStateHelper ConnectionHelper { get; set; }

        /// <summary>
        /// Created unsignaled; set when the state reaches Disconnected and reset on every other
        /// state, so CloseVncClient can wait for a disconnect running on a worker thread.
        /// </summary>
        private ManualResetEvent DisconnectedEvent { get; set; }

        public ProductInfo ProductInfo { get; set; }
   
        private WindowManager WindowManager { get; set; }

        /// <summary>
        /// First chosen in OnLoaded with no client, then chosen again with the live client once RFB
        /// init completes.
        /// </summary>
        private IKeymap Keymap { get; set; }

        private HotKey HotKeyCtrlAltDel { get; set; }

        private HotKey HotKeyFullScreen { get; set; }

        private HotKeyManager HotKeyManager { get; set; }

        /// <summary>
        /// Bound through DataContext; puts the generic full-screen tip and the configured hot key
        /// text into the shared "with hot key" resource format.
        /// </summary>
        public string FullScreenToolTip
        {
            get
            {
                return String.Format(ZenvoNor.Gui.Properties.Resources.ToolTip_WithHotKey, ZenvoNor.Gui.Properties.Resources.ToolTip_Fullscreen, Arguments.HotKeyFullScreen);
            }
        }

        public string SendCtrlAltDeleteToolTip
        {
            get
            {
                return String.Format(ZenvoNor.Gui.Properties.Resources.ToolTip_WithHotKey, ZenvoNor.Gui.Properties.Resources.ToolTip_SendCtrlAltDel, Arguments.HotKeyCtrlAltDel);
            }
        }

        /// <summary>
        /// The one current client, or null when none exists; read and replaced only under
        /// lockObject, because client events and disconnect work run off the UI thread.
        /// </summary>
        private VncClient Vnc { get; set; }

        /// <summary>
        /// Drawing target for framebuffer updates; rebuilt when the remote desktop size changes and
        /// disposed on disconnect, always under lockObject.
        /// </summary>
        private WpfWriteableBitmapSurface Surface { get; set; }

        /// <summary>
        /// Guards Vnc and Surface. C# locks are reentrant, so methods such as PostVncRequest can be
        /// called while the same thread already holds it.
        /// </summary>
        private readonly object lockObject = new object();

        #region Initializes MainWindow ======================================

        /// <summary>
        /// Builds only the helpers that do not need Arguments; all work that reads Arguments waits
        /// for OnLoaded, since the caller assigns Arguments after construction.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            WindowManager = new WindowManager(this);
            HotKeyManager = new HotKeyManager();
            ConnectionHelper = new ConnectionStateHelper();
            DisconnectedEvent = new ManualResetEvent(false);

            Loaded += OnLoaded;
            Closed += OnClosed;

            // Makes the window its own binding source, so XAML can bind to FullScreenToolTip and
            // SendCtrlAltDeleteToolTip.
            DataContext = this;
        }

        /// <summary>
        /// Order matters here: the service actor and the library logger must exist before
        /// ConnectAsync creates a client, and the handlers must be attached before the first state
        /// change so the toolbar and status bar follow it.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Title = ProductInfo.CreateTitle(Arguments.MachineName);
            Icon = Arguments.IconImage;

            // No client exists yet, so the keymap is picked from the arguments alone;
            // OnVncInitCompleted picks it again once the server is known.
            Keymap = KeymapSelector.Select(Arguments, null);

            PvmService = new PvmServiceActor(Arguments);
            PvmService.StatusChanged += OnPvmServiceProgressChanged;
            PvmService.UpdateConsoleInfoCompleted += OnPvmServiceUpdateConsoleInfoCompleted;
            PvmService.Start();

            WindowManager.InitWindowSize(_MainPanel);

            // Sets a static logger for the VNC library, so it applies to every client this process
            // creates, not only to this window's.
            ZenvoNor.Net.Vnc.Log.Logger = new VncClientLogger();

            SetupConnectionEventHandler();
            SetupWindowEventHandler();
            SetupFullScreenEventHandler();

            UpdateToolbar();

            _BitmapScreen.Focus();

            // Returns at once; if the console info is already expired, the PVM service refreshes
            // it first and the connection starts from its completion handler.
            ConnectAsync();
        }

        /// <summary>
        /// Both steps block for up to DisconnectTimeoutOnClosing each, so closing can take up to
        /// about 40 seconds in the worst case.
        /// </summary>
        private void OnClosed(object sender, EventArgs e)
        {
            logger.Info("Disposing objects.");

            CloseVncClient();
            ClosePvmServiceActor();
        }

        /// <summary>
        /// Returns at once when no client exists. Otherwise it starts a disconnect if the state
        /// allows one and waits for DisconnectedEvent. If a disconnect is already running, it waits
        /// for that one instead, and if the state is already Disconnected the event is already set
        /// and the wait ends at once.
        /// </summary>
        private void CloseVncClient()
        {
            lock(lockObject)
            {
                if(Vnc == null)
                {
                    logger.Info("VNC client already disposed or not initialized.");
                    return;
                }
            }

            // Only the state check is done here; the real disposal runs on a worker thread, and
            // that is why the event wait follows.
            if(ConnectionHelper.CanDisconnect)
            {
                logger.Info("Closing VNC client.");
                DisconnectAsync();
            }

            logger.Info("Waiting to close VNC client.");

            // Blocks the calling thread until OnConnectionStateChanged sees Disconnected or the
            // timeout passes; success is false on timeout.
            var success = DisconnectedEvent.WaitOne(DisconnectTimeoutOnClosing);

            logger.Info("VNC client closed (ok? {0}).", success);
        }

        /// <summary>
        /// Tolerates a window closed before OnLoaded ran, when the actor was never created.
        /// </summary>
        private void ClosePvmServiceActor()
        {
            if(PvmService == null)
            {
                return;
            }

            logger.Info("Closing PVM service actor.");

            // Uses the same 20-second limit as the VNC disconnect; the result is only logged and
            // closing goes on either way.
            var success = PvmService.Shutdown(DisconnectTimeoutOnClosing);
            
            logger.Info("PVM service actor closed (ok? {0}).", success);
        }

        #endregion ==========================================================

        #region Event hundlers for connection state ==========================

        private void SetupConnectionEventHandler()
        {
            ConnectionHelper.ConnectionStateChanged += OnConnectionStateChanged;
        }

        /// <summary>
        /// Can run on whatever thread changed the state, including the disconnect worker, so every
        /// UI effect below goes through the Dispatcher.
        /// </summary>
        private void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Any disconnect, whether user-driven or caused by an error, also marks the console
            // info stale, so the next ConnectAsync asks the PVM service for fresh info before it
            // opens a socket.
            if(ConnectionHelper.IsDisconnected)
            {
                // Expire the console info.
                Arguments.ConsoleInfoExpired = true;

                DisconnectScreen();
                DisconnectedEvent.Set();
            }
            else
            {
                DisconnectedEvent.Reset();
            }

            UpdateToolbar();

            // Shows the localized state and the display address, for example "Connected: "
            // followed by the address.
            SetStatus(String.Format("{0}: {1}", e.Current.ToLocalizedString(), Arguments.DisplayAddress));
        }

        #endregion ==========================================================

        #region Connect / Disconnect VNC server ==============================

        /// <summary>
        /// Does nothing unless the state allows connecting. With expired console info it only
        /// starts a refresh, and OnPvmServiceUpdateConsoleInfoCompleted calls back into this method
        /// when the refresh succeeds.
        /// </summary>
        private void ConnectAsync()
        {
            if(!ConnectionHelper.CanConnect)
            {
                return;
            }

            if(Arguments.ConsoleInfoExpired)
            {
                UpdateConsoleInfoAndConnectAsync();
                return;
            }

            // The lock makes handlers that enter IsValidEventSender wait until Start returns, and
            // by then Vnc already holds the new client, so its events are accepted while those of
            // a disposed client are refused.
            lock(lockObject)
            {
                ConnectionHelper.State = ConnectionState.Initial;
                Vnc = CreateClient();
                ConnectionHelper.State = ConnectionState.Connecting;

                logger.Info("Connecting {0}, Timeout={1}", 
                    Arguments.HostName, 
                    Arguments.ConnectionTimeout
                    );

                // Connecting is set before Start, because OnVncConnected accepts the connect event
                // only while the state is Connecting.
                Vnc.Start();
            }
        }

        private void UpdateConsoleInfoAndConnectAsync()
        {
            PvmService.UpdateConsoleInfoAsync(Arguments);
        }

        /// <summary>
        /// The toolbar is refreshed even on failure, because the Connect button also depends on
        /// whether the service is still updating. On failure the flag stays expired, so the next
        /// Connect retries the refresh.
        /// </summary>
        private void OnPvmServiceUpdateConsoleInfoCompleted(object sender, RequestCompletedEventArgs e)
        {
            UpdateToolbar();

            if(!e.Success)
            {
                return;
            }

            Arguments.ConsoleInfoExpired = false;

            // Queued on the Dispatcher so the connect runs on the UI thread rather than on the
            // thread that raised the completion.
            Dispatcher.BeginInvoke(new Action(ConnectAsync));
        }

        private void OnPvmServiceProgressChanged(object sender, StatusChangedEventArgs e)
        {
            UpdateToolbar();

            SetStatus(e.StatusMessage);
        }

        /// <summary>
        /// If a session can be disconnected, ConnectAsync is passed as the callback, so it runs on
        /// the worker thread after Disconnect has set the state to Disconnected; a disconnected
        /// window just connects.
        /// </summary>
        private void ReconnectAsync()
        {
            if(ConnectionHelper.CanDisconnect)
            {
                DisconnectAsync(ConnectAsync);
                return;
            }

            if(ConnectionHelper.CanConnect)
            {
                ConnectAsync();
            }
        }

        private void DisconnectAsync()
        {
            DisconnectAsync(null);
        }

        /// <summary>
        /// Returns at once; the state moves to Disconnecting right away, so buttons update and late
        /// client exceptions are ignored while disposal runs in the background.
        /// </summary>
        private void DisconnectAsync(Action callback)
        {
            if(!ConnectionHelper.CanDisconnect)
            {
                return;
            }

            ConnectionHelper.State = ConnectionState.Disconnecting;

            // Disposal runs on a worker item so the caller, often the UI thread, is not blocked;
            // the callback runs on that same worker thread after Disconnect.
            ApplicationBase.QueueUserWorkItem(_ =>
            {
                Disconnect();

                if(callback != null)
                {
                    callback();
                }
            });
        }

        private void Disconnect()
        {
            // Holding the lock keeps handlers from using the client while it is disposed; when the
            // lock is released Vnc is null and IsValidEventSender turns away any events still in
            // flight.
            lock(lockObject)
            {
                try
                {
                    if(Vnc != null)
                    {
                        Vnc.Dispose();
                    }
                }
                catch(Exception ex)
                {
                    // A failed Dispose is only logged, so the state below still reaches
                    // Disconnected and DisconnectedEvent still gets set.
                    logger.Exception(ex, "Exception occurred in VncClient.Dispose. Just ignored it.");
                }

                Vnc = null;
                ConnectionHelper.State = ConnectionState.Disconnected;
            }
        }

        #endregion ==========================================================

        #region Do VNC Transaction ===========================================

        /// <summary>
        /// Builds the client and subscribes every handler before Start is called; a timeout of zero
        /// or less keeps the client's own default ConnectTimeout.
        /// </summary>
        private VncClient CreateClient()
        {
            var transaction = new VncClient(Arguments.Factory);

            // Example: a ConnectionTimeout of 15 seconds becomes ConnectTimeout = 15000
            // milliseconds.
            if(Arguments.ConnectionTimeout.TotalMilliseconds > 0)
            {
                transaction.ConnectTimeout = (int)Arguments.ConnectionTimeout.TotalMilliseconds;
            }

            transaction.Connected += OnVncConnected;
            transaction.UpgradeCompleted += OnVncUpgradeCompleted;
            transaction.HandshakeCompleted += OnVncHandshakeCompleted;
            transaction.InitCompleted += OnVncInitCompleted;
            transaction.DesktopSizeChanged += OnVncDesktopSizeChanged;
            transaction.FramebufferUpdated += OnVncFramebufferUpdated;
            transaction.ColorMapEntriesReceived += OnVncColorMapEntriesReceived;
            transaction.BellReceived += OnVncBellReceived;
            transaction.ServerCutTextReceived += OnVncServerCutTextReceived;
            transaction.VncClientExceptionOccured += OnVncClientExceptionOccurred;

            return transaction;
        }

        /// <summary>
        /// The only handler that moves the state forward, from Connecting to Connected; the later
        /// RFB handlers require Connected.
        /// </summary>
        private void OnVncConnected(object sender, EventArgs e)
        {
            if(!IsValidEventSender(sender, "VncConnected"))
            {
                return;
            }

            // If the user disconnected while the socket was opening, the state is no longer
            // Connecting and a late connect event must not revive the session.
            if(!ConnectionHelper.IsConnecting)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("Connect completed: VM=[{0}], Address=[{1}]",
                Arguments.MachineName,
                Arguments.DisplayAddress
                );

            ConnectionHelper.State = ConnectionState.Connected;
        }

        /// <summary>
        /// Log-only handler; it proves the same client is still current before it logs.
        /// </summary>
        private void OnVncUpgradeCompleted(object sender, EventArgs e)
        {
            if(!IsValidEventSender(sender, "VncUpgradeCompleted"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("RFB started: VM=[{0}], Address=[{1}]",
                Arguments.MachineName,
                Arguments.DisplayAddress
                );
        }

        private void OnVncHandshakeCompleted(object sender)
        {
            if(!IsValidEventSender(sender, "VncHandshakeCompleted"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("RFB handshake completed: VM=[{0}], Address=[{1}]",
                Arguments.MachineName,
                Arguments.DisplayAddress
                );
        }

        private void OnVncInitCompleted(object sender)
        {
            if(!IsValidEventSender(sender, "VncInitCompleted"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("RFB init completed: VM=[{0}], Address=[{1}]",
                Arguments.MachineName,
                Arguments.DisplayAddress
                );

            // Filled inside the lock but declared outside it, next to the request posts that read
            // it.
            RfbPixelFormat pixelFormat;

            // The client may have been disposed between the guard above and this point, so it is
            // checked again under the lock.
            lock(lockObject)
            {
                if(Vnc == null)
                {
                    return;
                }

                logger.Info("Remote desktop name: {0}", Vnc.ServerDesktop.Name);

                // Re-selected now that the client and its server desktop are known, replacing the
                // choice made without a client in OnLoaded.
                Keymap = KeymapSelector.Select(Arguments, Vnc);

                // Keeps the server's reported format but forces Format24BPP, the format the
                // drawing surface is built for.
                pixelFormat = Vnc.ServerDesktop.PixelFormat;
                pixelFormat.Format = RfbPixelFormats.Format24BPP;

                // Need to create surface.
                InitScreenAsync();

                // Prepare for RFB communication.
                PostVncRequest(new VncSetPixelFormat(pixelFormat));
                // The pixel format and encodings are posted before the first update request, so
                // the first framebuffer already uses the negotiated settings; the client's full
                // list of supported encodings is offered.
                PostVncRequest(new VncSetEncodings(Vnc.SupportedEncodings));
                PostVncRequest(new VncFramebufferUpdateRequest(false));
            }
        }

        /// <summary>
        /// Only rebuilds the surface; InitScreenAsync reads the new width and height from the
        /// current client's server desktop.
        /// </summary>
        private void OnVncDesktopSizeChanged(object sender)
        {
            if(!IsValidEventSender(sender, "VncDesktopSizeChanged"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("Desktop size changed: VM=[{0}], Address=[{1}], NewSize=[{2}x{3}]",
                Arguments.MachineName,
                Arguments.DisplayAddress,
                Vnc.ServerDesktop.Width,
                Vnc.ServerDesktop.Height
                );

            // Need to re-create surface.
            InitScreenAsync();
        }
        
        /// <summary>
        /// Can fire on a client background thread; it decides between ignoring the error,
        /// disconnecting quietly and ending the application.
        /// </summary>
        private void OnVncClientExceptionOccurred(object sender, VncClientExceptionOccuredEventArgs e)
        {
            if(!IsValidEventSender(sender, "VncClientExceptionOccurred"))
            {
                return;
            }

            var ex = e.exception;

            // Errors raised while the client is being disposed are expected side effects of the
            // disconnect and are only logged.
            if(ConnectionHelper.IsDisconnecting || ConnectionHelper.IsDisconnected)
            {
                logger.Info("Ignore VncClient exception within disconnect: {0}: {1}",
                    ex.Message, ex.GetType()
                    );

                return;
            }

            // The analyzer gets the current state, so the same exception can be judged
            // differently, for example while Connecting versus Connected.
            var analyzer = new VncClientExceptionAnalyzer(Arguments, ex, ConnectionHelper.State);
            analyzer.Analyze();
            if(analyzer.CriticalError)
            {
                // The exit exception is thrown inside a Dispatcher callback, so it surfaces on the
                // UI thread instead of on the client's background thread.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    throw new ApplicationExit(ExitStatus.Disconnected, analyzer.Message);
                }));

                return;
            }

            // A non-critical error disconnects, and the analyzer's message is shown once the
            // client is disposed.
            DisconnectAsync(() => SetStatus(analyzer.Message));
        }

        /// <summary>
        /// Each update asks for the next one before drawing, so the server keeps sending changes
        /// without waiting for the UI thread to paint.
        /// </summary>
        private void OnVncFramebufferUpdated(object sender, FramebufferUpdatedEventArgs e)
        {
            if(!IsValidEventSender(sender, "VncFramebufferUpdated"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            // Continuous update.
            PostVncRequest(new VncFramebufferUpdateRequest(true));

            // Draw pixel data to screen.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Drawing runs on the UI thread under the lock; updates that arrive before
                // InitScreenAsync has built the surface, or after DisconnectScreen has removed it,
                // are dropped.
                lock(lockObject)
                {
                    if(Surface == null)
                    {
                        return;
                    }

                    logger.Debug("Framebuffer updated: {0}", e.Framebuffers.Length);

                    try
                    {
                        Surface.Draw(e.Framebuffers);
                    }
                    catch(Exception ex)
                    {
                        // A failed draw is logged rectangle by rectangle and then swallowed, so
                        // one bad update does not stop the update loop.
                        logger.Exception(ex, "Failed to draw framebuffers: {0}", e.Framebuffers.Length);
                        for(var i = 0; i < e.Framebuffers.Length; i++)
                        {
                            var f = e.Framebuffers[i];
                            logger.Error("Framebuffer[{0}] = {1}x{2}-{3}x{4}, Format={5}",
                                i, f.X, f.Y, f.Width, f.Height, f.PixelFormat
                                );
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// The server text is placed on the local clipboard through the Dispatcher, because the WPF
        /// Clipboard must be used from the UI (STA) thread.
        /// </summary>
        private void OnVncServerCutTextReceived(object sender, ServerCutTextReceivedEventArgs e)
        {
            if(!IsValidEventSender(sender, "VncServerCutTextReceived"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("Server cut text received.");

            // Clone text to client.
            Dispatcher.BeginInvoke(new Action(() => Clipboard.SetText(e.Text)));
        }

        /// <summary>
        /// Color map entries are only logged; the surface uses the forced 24-bit format set during
        /// init.
        /// </summary>
        private void OnVncColorMapEntriesReceived(object sender, ColorMapEntriesReceivedEventArgs e)
        {
            if(!IsValidEventSender(sender, "VncColorMapEntriesReceived"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("Color map received");
        }

        private void OnVncBellReceived(object sender)
        {
            if(!IsValidEventSender(sender, "VncBellReceived"))
            {
                return;
            }

            if(!ConnectionHelper.IsConnected)
            {
                // Invalid timing (already disconnected).
                return;
            }

            logger.Info("Bell received");
        }

        #endregion ==========================================================

        #region Keyboard transaction =========================================

        /// <summary>
        /// Presses Control, Alt, Delete and then releases them in reverse order, so the guest sees
        /// a normal chord; it does nothing unless connected.
        /// </summary>
        private void SendCtrlAltDelete()
        {
            if(!ConnectionHelper.IsConnected)
            {
                return;
            }

            SendKeyEvent(X11KeyCode.LeftControl, true);
            SendKeyEvent(X11KeyCode.LeftAlt, true);
            SendKeyEvent(X11KeyCode.Delete, true);
            SendKeyEvent(X11KeyCode.Delete, false);
            SendKeyEvent(X11KeyCode.LeftAlt, false);
            SendKeyEvent(X11KeyCode.LeftControl, false);
        }

        /// <summary>
        /// Every outgoing request passes through here: nothing is sent unless the state is
        /// Connected and a client exists, so input while disconnected is dropped silently.
        /// </summary>
        private void PostVncRequest(VncCommandBase command)
        {
            if(!ConnectionHelper.IsConnected)
            {
                return;
            }
            
            // Called from inside the lock by OnVncInitCompleted; that works because the lock is
            // reentrant on the same thread.
            lock(lockObject)
            {
                if(Vnc == null)
                {
                    return;
                }

                Vnc.PostVncRequest(command);
            }
        }

        #endregion ==========================================================

        #region Guards for VNC events ========================================

        /// <summary>
        /// Accepts an event only if it comes from the client now in Vnc. The check is made under
        /// the same lock Disconnect and ConnectAsync use, so it cannot observe a half-replaced
        /// client.
        /// </summary>
        private bool IsValidEventSender(object sender, string eventName)
        {
            lock(lockObject)
            {
                if(Vnc == null)
                {
                    // Event received during disconnecting.
                    logger.Warn("VncClient already disposed. event={0}", eventName);
                    return false;
                }

                if(Vnc != sender)
                {
                    // Event received from disposed instance, because
                    // events we receive are triggered in background thread,
                    // so unwanted events may have been triggered just
                    // before VncClient.Dispose().
                    logger.Warn("VncClient already recreated. event={0}",eventName);
                    return false;
                }

                return true;
            }
        }

        #endregion ==========================================================

        #region MainWindow control ===========================================

        /// <summary>
        /// Input goes only through the bitmap image, which holds keyboard focus; the two hot keys
        /// are registered with the manager, which OnKeyEvent asks first.
        /// </summary>
        private void SetupWindowEventHandler()
        {
            Deactivated += OnMainWindowDeactivated;
            SizeChanged += OnMainWindowSizeChanged;

            // Passed the image so WindowManager can suppress the mouse events that follow a
            // maximize.
            WindowManager.IgnoreMouseEventsJustAfterMaximized(_BitmapScreen);

            _BitmapScreen.MouseMove += OnMouseEvent;
            _BitmapScreen.MouseDown += OnMouseEvent;
            _BitmapScreen.MouseUp += OnMouseEvent;
            _BitmapScreen.KeyDown += OnKeyEvent;
            _BitmapScreen.KeyUp += OnKeyEvent;
            _BitmapScreen.LostKeyboardFocus += OnBitmapScreenLostKeyboardFocus;

            _ScreenScrollViewer.PreviewMouseWheel += OnMouseWheelEvent;

            // The hot key text comes from the arguments; the pressed callback does the work and
            // the released callback only logs.
            HotKeyCtrlAltDel = HotKeyManager.DefineHotKey(Arguments.HotKeyCtrlAltDel,
                OnCtrlAltDelPressed,
                OnCtrlAltDelReleased
                );

            HotKeyFullScreen = HotKeyManager.DefineHotKey(Arguments.HotKeyFullScreen,
                OnFullScreenPressed,
                OnFullScreenReleased
                );
        }

        /// <summary>
        /// Modifiers are released when the window is deactivated, but  
        /// key up events are not signaled in some cases.
        /// </summary>
        private void OnMainWindowDeactivated(object sender, EventArgs e)
        {
            logger.Info("Application Deactivated");

            // The left-hand key codes are sent whichever physical side is held, which is enough to
            // clear the guest's modifier state.
            if(KeyHelper.IsAltPressed)
            {
                logger.Info("Release alt key");
                SendKeyEvent(X11KeyCode.LeftAlt, false);
            }

            if(KeyHelper.IsCtrlPressed)
            {
                logger.Info("Release control key");
                SendKeyEvent(X11KeyCode.LeftControl, false);
            }

            if(KeyHelper.IsShiftPressed)
            {
                logger.Info("Release shift key");
                SendKeyEvent(X11KeyCode.LeftShift, false);
            }
        }

        /// <summary>
        /// A resize can change whether the Optimize button applies and whether the viewport is odd,
        /// so both are recomputed.
        /// </summary>
        private void OnMainWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            logger.Debug("Size changed: {0} => {1}", e.PreviousSize, e.NewSize);

            UpdateToolbar();
            RoundWindowContentsSizeToEven();
        }

        /// <summary>
        /// Adds a one-pixel right or bottom margin when the viewport has an odd size, and clears
        /// the margin when not connected, since then no remote image is shown.
        /// </summary>
        private void RoundWindowContentsSizeToEven()
        {
            // Fix for dotted line.
            var margin = _TopLevel.Margin;

            if(!ConnectionHelper.IsConnected)
            {
                margin.Right = 0;
                margin.Bottom = 0;
            }
            else
            {
                // Example: a viewport 1025 wide gives Right = 1 and one 768 high gives Bottom = 0.
                margin.Right = (WindowManager.ContentViewportWidth % 2 == 1) ? 1 : 0;
                margin.Bottom = (WindowManager.ContentViewportHeight % 2 == 1) ? 1 : 0;
            }

            logger.Debug("Workaround margin:   {0}", margin);
            logger.Debug("ContentSize:         {0},{1}", WindowManager.ContentWidth, WindowManager.ContentHeight);
            logger.Debug("ContentViewportSize: {0},{1}", WindowManager.ContentViewportWidth, WindowManager.ContentViewportHeight);
            logger.Debug("RemoteScreenSize:    {0}", WindowManager.RemoteScreenSize);
            logger.Debug("IsFullScreen:        {0}", WindowManager.IsFullScreen);
            logger.Debug("HorizontalScrollBar: {0}", WindowManager.HorizontalScrollBarHeight);
            logger.Debug("VerticalScrollBar:   {0}", WindowManager.VerticalScrollBarWidth);

            _TopLevel.Margin = margin;
        }

        /// <summary>
        /// Takes focus back at once, so keystrokes keep reaching OnKeyEvent and the remote machine
        /// instead of other controls.
        /// </summary>
        private void OnBitmapScreenLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _BitmapScreen.Focus();
        }

        #endregion ==========================================================

        #region Keyboard events handling =====================================

        /// <summary>
        /// Handles move, down and up alike: each sends the full button state at the current
        /// position, so one handler covers every pointer change.
        /// </summary>
        private void OnMouseEvent(object sender, MouseEventArgs e)
        {
            _BitmapScreen.Focus();

            if(!ConnectionHelper.IsConnected)
            {
                return;
            }

            var point = e.GetPosition(_BitmapScreen);
            // Position is measured against the image, which InitScreenAsync sizes to the remote
            // desktop, and the wheel delta 0 means no wheel button is held.
            SendMouseEvent(point, e, 0);
        }

        private void OnMouseWheelEvent(object sender, MouseWheelEventArgs e)
        {
            // Notify ScrollViewer that wheel event has been handled.
            e.Handled = true;

            _BitmapScreen.Focus();

            if(!ConnectionHelper.IsConnected)
            {
                return;
            }

            var point = e.GetPosition(_BitmapScreen);

            // Each wheel delta is caused by a button press => release event.
            // To avoiding missing wheel events, we have to send wheel event 
            // with button release each time.
            var ticks = (Math.Abs(e.Delta) + 119) / 120;
            // Delta is rounded up to whole notches: 120 gives 1, 240 gives 2, 30 still gives 1 and
            // -360 gives 3, while a delta of 0 sends nothing. Each notch sends a press with the
            // delta and then a release.
            for(var i = 0; i < ticks; i++)
            {
                SendMouseEvent(point, e, e.Delta);
                SendMouseEvent(point, e, 0);
            }
        }

        /// <summary>
        /// Builds the five RFB pointer buttons in order left, middle, right, wheel up, wheel down;
        /// coordinates are truncated to whole pixels.
        /// </summary>
        private void SendMouseEvent(Point p, MouseEventArgs e, int delta)
        {
            var btn1 = e.LeftButton == MouseButtonState.Pressed;
            var btn2 = e.MiddleButton == MouseButtonState.Pressed;
            var btn3 = e.RightButton == MouseButtonState.Pressed;
            // A positive delta means wheel up and maps to button 4, a negative one maps to button
            // 5; the second call of each pair sends 0 so both are released.
            var btn4 = (delta > 0);
            var btn5 = (delta < 0);
            var buttons = new bool[] { btn1, btn2, btn3, btn4, btn5 };

            PostVncRequest(new VncPointerEvent((int)p.X, (int)p.Y, buttons));
        }

        /// <summary>
        /// Handled is set before any check, so WPF never acts on these keys (focus moves, menu
        /// access) even while disconnected.
        /// </summary>
        private void OnKeyEvent(object sender, KeyEventArgs e)
        {
            e.Handled = true;

            _BitmapScreen.Focus();

            if(!ConnectionHelper.IsConnected)
            {
                return;
            }

            // Exec application global hotkeys.
            if(HotKeyManager.Process(e))
            {
                return;
            }

            // Bypass to remote desktop.
            var key = KeyHelper.UnmaskKey(e);
            // Caps Lock inverts Shift for letters only: Shift held with Caps Lock on gives a
            // lowercase letter, while digits and symbols keep the real Shift state.
            var shiftState = KeyHelper.IsShiftPressed;
            if(KeyHelper.IsCapsLocked && KeyHelper.IsLetterKey(key))
            {
                shiftState = !shiftState;
            }

            // The keymap decides both the X11 code and whether the key must be sent as the special
            // key event variant the client supports.
            var xenKeyEvent = Keymap.IsXenKeyEvent(key);
            var x11key = Keymap.X11KeyFromKey(key, shiftState);

            logger.Debug("{0} => {1} => {2} (press {3}, shift {4}, capslock {5}, xen {6})",
                e.Key,
                key,
                x11key,
                e.IsDown,
                KeyHelper.IsShiftPressed,
                KeyHelper.IsCapsLocked,
                xenKeyEvent
                );

            // Keys with no mapping are dropped after logging.
            if(x11key == X11KeyCode.Invalid)
            {
                return;
            }

            // Correct keyup/keydown event from guest window for some keyes.
            if(KeyUpOnly.Contains(key))
            {
                // These keys don't fire keydown event,
                // so convert KeyUp event to KeyPress event.
                if(e.IsUp)
                {
                    SendKeyTypeEvent(x11key, xenKeyEvent);
                }

                return;
            }

            // For these keys only the key down produces a press and release; the matching key up
            // is ignored so the guest does not get a second press.
            if(KeyDownOnly.Contains(key))
            {
                if(e.IsDown)
                {
                    SendKeyTypeEvent(x11key, xenKeyEvent);
                }

                return;
            }

            // Both sides of each pair are checked, so either key code of a toggle key is caught;
            // only its key up sends one press and release.
            if(KeyToggle.ContainsKey(key) || KeyToggle.ContainsValue(key))
            {
                if(e.IsUp)
                {
                    SendKeyTypeEvent(x11key, xenKeyEvent);
                }

                return;
            }

            // All other keys are forwarded as separate down and up events, which keeps held keys
            // and auto-repeat working in the guest.
            SendKeyEvent(x11key, e.IsDown, xenKeyEvent);
        }

        /// <summary>
        /// A press immediately followed by a release, used for keys whose native events are
        /// unreliable.
        /// </summary>
        private void SendKeyTypeEvent(X11KeyCode key, bool xenKeyEvent)
        {
            SendKeyEvent(key, true, xenKeyEvent);
            SendKeyEvent(key, false, xenKeyEvent);
        }

        private void SendKeyEvent(X11KeyCode key, bool keydown)
        {
            SendKeyEvent(key, keydown, false);
        }

        /// <summary>
        /// Routed through PostVncRequest, so it is dropped when the client is gone or the state is
        /// not Connected.
        /// </summary>
        private void SendKeyEvent(X11KeyCode key, bool keydown, bool xenKeyEvent)
        {
            PostVncRequest(new VncKeyEvent(key, keydown, xenKeyEvent));
        }

        private void OnFullScreenPressed(object sender, HotKeyEventArgs e)
        {
            logger.Info("HotKey FullScreen Pressed ({0})", Arguments.HotKeyFullScreen);

            ToggleFullScreen();
        }

        private void OnFullScreenReleased(object sender, HotKeyEventArgs e)
        {
            logger.Info("HotKey FullScreen Released");
        }

        private void OnCtrlAltDelPressed(object sender, HotKeyEventArgs e)
        {
            logger.Info("HotKey CtrlAltDel Pressed ({0})", Arguments.HotKeyCtrlAltDel);

            SendCtrlAltDelete();
        }

        private void OnCtrlAltDelReleased(object sender, HotKeyEventArgs e)
        {
            logger.Info("HotKey CtrlAltDel Released");
        }

        #endregion ==========================================================

        #region Screen operation =============================================

        /// <summary>
        /// The size is read now, on the event's thread, but the surface is built later on the UI
        /// thread, where an old surface is disposed first and the window is resized to fit.
        /// </summary>
        private void InitScreenAsync()
        {
            var remoteWidth = Vnc.ServerDesktop.Width;
            var remoteHeight = Vnc.ServerDesktop.Height;

            // Runs after the event handler has returned, so the client may be gone by then; the
            // null check below covers that case.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                lock(lockObject)
                {
                    // Ignore obsolete event.
                    if(Vnc == null)
                    {
                        return;
                    }

                    // Guest resolution changed.
                    if(Surface != null)
                    {
                        // Disposed before it is replaced, so only one surface holds bitmap
                        // resources at a time.
                        Surface.Dispose();
                    }

                    // The image is sized to the surface's bitmap, so mouse coordinates on the
                    // image map one to one to remote pixels.
                    Surface = new WpfWriteableBitmapSurface(Vnc.ServerDesktop, remoteWidth, remoteHeight);
                    _BitmapScreen.Source = Surface.Screen;
                    _BitmapScreen.Width = Surface.Screen.Width;
                    _BitmapScreen.Height = Surface.Screen.Height;

                    WindowManager.AdjustWindowSize(Surface.Screen.Width, Surface.Screen.Height);
                    RoundWindowContentsSizeToEven();

                    logger.Debug("Create WpfWriteableBitmapSurface with {0}x{1}", Surface.Screen.Width, Surface.Screen.Height);
                }
            }));
        }

        /// <summary>
        /// Fills the screen with a flat color before requesting a full update, so any area the
        /// server leaves unchanged is seen to be redrawn.
        /// </summary>
        private void RefreshRequest()
        {
            if(!ConnectionHelper.IsConnected)
            {
                return;
            }

            // Update current screen anyway before request updates.
            ClearScreen();

            // Notify refresh screen to client.
            PostVncRequest(new VncFramebufferUpdateRequest(false));
        }

        /// <summary>
        /// Fills the whole current image size; it is queued on the Dispatcher and does nothing if
        /// the surface is already gone.
        /// </summary>
        private void ClearScreen()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                lock(lockObject)
                {
                    // Possibly disconnected.
                    if(Surface == null)
                    {
                        return;
                    }

                    // One 32-bit pixel (the surface's Format24BPP) of dark grey.
                    Surface.Fill(0, 0, (int)_BitmapScreen.Source.Width, (int)_BitmapScreen.Source.Height, new byte[] { 0x4A, 0x4D, 0x4A, 0x00 });
                }
            }));
        }

        /// <summary>
        /// Leaves full screen first, then drops the surface and returns the image and window to
        /// their default sizes, so a disconnected window shows no stale frame.
        /// </summary>
        private void DisconnectScreen()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Uses the forcing overload, which does not check the connection state, because
                // the state is already Disconnected here.
                ToggleFullScreen(false);

                lock(lockObject)
                {
                    if(Surface != null)
                    {
                        Surface.Dispose();
                    }

                    logger.Debug("Dispose WpfWriteableBitmapSurface.");

                    Surface = null;
                    _BitmapScreen.Source = null;
                    _BitmapScreen.Width = WindowManager.DefaultScreenSize.Width;
                    _BitmapScreen.Height = WindowManager.DefaultScreenSize.Height;

                    WindowManager.SetDefaultWindowSize();
                }
            }));
        }

        #endregion ==========================================================

        #region Status bar control ===========================================

        /// <summary>
        /// Callable from any thread; the text is applied on the UI thread.
        /// </summary>
        private void SetStatus(string status)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Line breaks become spaces so the label stays on one row, while the tool tip
                // keeps the full multi-line text; null or empty strings are shown unchanged.
                _StatusText.Content = String.IsNullOrEmpty(status) ? status : status.Replace(Environment.NewLine, " ");
                _StatusText.ToolTip = status;
            }));
        }

        #endregion ==========================================================

        #region Full screen control ==========================================

        /// <summary>
        /// The hot key text is passed to WindowManager, and the enter and leave events hide and
        /// show the tool and status bars.
        /// </summary>
        private void SetupFullScreenEventHandler()
        {
            WindowManager.FullScreenHotKey = Arguments.HotKeyFullScreen;
            WindowManager.EnterFullScreen += OnWindowEnterFullScreen;
            WindowManager.LeaveFullScreen += OnWindowLeaveFullScreen;
        }

        /// <summary>
        /// The user-facing toggle works only while connected; it flips the current mode.
        /// </summary>
        private void ToggleFullScreen()
        {
            if(!ConnectionHelper.IsConnected)
            {
                return;
            }

            ToggleFullScreen(!WindowManager.IsFullScreen);
        }
        /// <summary>
        /// Does nothing when the window is already in the requested mode, so repeated calls are
        /// harmless.
        /// </summary>
        private void ToggleFullScreen(bool fullScreen)
        {
            if(WindowManager.IsFullScreen == fullScreen)
            {
                return;
            }

            WindowManager.ToggleFullScreen(fullScreen);
        }

        /// <summary>
        /// Hiding the bars changes the viewport size, so the odd/even margin is recomputed
        /// afterwards.
        /// </summary>
        private void OnWindowEnterFullScreen(object sender, FullScreenEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _ToolBarPanel.Visibility = Visibility.Collapsed;
                _StatusBarPanel.Visibility = Visibility.Collapsed;

                RoundWindowContentsSizeToEven();
            }));
        }

        private void OnWindowLeaveFullScreen(object sender, FullScreenEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _ToolBarPanel.Visibility = Visibility.Visible;
                _StatusBarPanel.Visibility = Visibility.Visible;

                RoundWindowContentsSizeToEven();
            }));
        }

        #endregion ==========================================================

        #region Button Event Handlers ========================================

        /// <summary>
        /// Queued at Background priority, so the click handler returns first and pending input and
        /// rendering work runs before the connect starts.
        /// </summary>
        private void OnConnectButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Connect clicked");

            InvokeBackground(
                () => ConnectAsync()
                );
        }

        private void OnReconnectButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Reconnect clicked");

            InvokeBackground(
                () => ReconnectAsync()
                );
        }

        private void OnDisconnectButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Disconnect clicked");

            InvokeBackground(
                () => DisconnectAsync()
                );
        }

        /// <summary>
        /// Runs directly, without the background queue; it only queues UI work and a request.
        /// </summary>
        private void OnRefreshButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Refresh clicked");

            RefreshRequest();
        }

        private void OnSendCtrlAltDeleteButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Send Ctrl-Alt-Delete clicked");

            SendCtrlAltDelete();
        }

        private void OnFullScreenButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("FullScreen clicked");

            InvokeBackground(
                () => ToggleFullScreen()
                );
        }

        private void OnOptimizeWindowSizeButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Optimize clicked");

            InvokeBackground(() =>
                WindowManager.OptimizeWindowSize()
                );
        }

        private void OnInformationButtonClicked(object sender, RoutedEventArgs e)
        {
            logger.Info("Information clicked");

            ProductInfo.ShowAboutDialog(this,
                new OrderedDictionary
                {
                    { ZenvoNor.Gui.Properties.Resources.Label_Address, Arguments.DisplayAddress },
                    { GetSubsystemLabel(), Arguments.Version },
                    { ZenvoNor.Gui.VncConsole.Properties.Resources.Label_VncClientVersion, GetVncClientVersion() }
                });
        }

        /// <summary>
        /// Background priority runs the action only after higher-priority Dispatcher work such as
        /// input and rendering.
        /// </summary>
        private void InvokeBackground(Action action)
        {
            Dispatcher.BeginInvoke(action, DispatcherPriority.Background);
        }

        /// <summary>
        /// The Xen flag is checked before the KVM flag, so Xen wins if both are set; with neither
        /// flag the generic VNC label is used.
        /// </summary>
        private string GetSubsystemLabel()
        {
            if(Arguments.IsXenRfbConsole)
            {
                return ZenvoNor.Gui.VncConsole.Properties.Resources.Label_XenServerHostVersion;
            }

            if(Arguments.IsKvmRfbConsole)
            {
                return ZenvoNor.Gui.VncConsole.Properties.Resources.Label_KvmHostVersion;
            }

            return ZenvoNor.Gui.VncConsole.Properties.Resources.Label_VncHostVersion;
        }

        private Version GetVncClientVersion()
        {
            return SystemInfo.GetAssemblyVersion(typeof(VncClient));
        }
        #endregion ==========================================================

        #region Button ControlHandlers =======================================

        /// <summary>
        /// Safe to call from any thread because the enabled flags are set on the UI thread; each
        /// button's rule lives in its own method below.
        /// </summary>
        private void UpdateToolbar()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                _Connect.IsEnabled = CanConnectButtonExecute();
                _Reconnect.IsEnabled = CanReconnectButtonExecute();
                _Disconnect.IsEnabled = CanDisconnectButtonExecute();
                _Refresh.IsEnabled = CanRefreshButtonExecute();
                _SendCtrlAltDelete.IsEnabled = CanSendCtrlAltDeleteButtonExecute();
                _FullScreen.IsEnabled = CanFullScreenButtonExecute();
                _OptimizeWindowSize.IsEnabled = CanOptimizeWindowSizeButtonExecute();
                _Information.IsEnabled = CanInformationButtonExecute();
            }));
        }

        /// <summary>
        /// Connect is also blocked while the PVM service is refreshing console info, so a second
        /// click cannot start another refresh.
        /// </summary>
        private bool CanConnectButtonExecute()
        {
                return (ConnectionHelper.CanConnect && !PvmService.UpdatingConsoleInfo);
        }

        /// <summary>
        /// Reconnect is offered only when there is a session to drop, matching ReconnectAsync's
        /// first branch.
        /// </summary>
        private bool CanReconnectButtonExecute()
        {
                return ConnectionHelper.CanDisconnect;
        }

        private bool CanDisconnectButtonExecute()
        {
                return ConnectionHelper.CanDisconnect;
        }

        private bool CanRefreshButtonExecute()
        {
                return ConnectionHelper.IsConnected;
        }

        private bool CanSendCtrlAltDeleteButtonExecute()
        {
                return ConnectionHelper.IsConnected;
        }

        private bool CanFullScreenButtonExecute()
        {
                return ConnectionHelper.IsConnected;
        }

        /// <summary>
        /// Offered only when the window is in Normal state and not already at its optimized size.
        /// </summary>
        private bool CanOptimizeWindowSizeButtonExecute()
        {
                return !WindowManager.IsOptimizedWindowSize() && (WindowState == WindowState.Normal);
        }

        private bool CanInformationButtonExecute()
        {
            return true;
        }

        #endregion ==========================================================
	
        #region Constants ====================================================

        /// <summary>
        /// Shared by every instance of this window.
        /// </summary>
        private static readonly ILogger logger = LogManager.Default.GetLogger(typeof(MainWindow));

        /// <summary>
        /// Used both for the VNC disconnect wait and for the PVM actor shutdown when the window
        /// closes.
        /// </summary>
        private static readonly TimeSpan DisconnectTimeoutOnClosing = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Keys whose key down is not delivered, so OnKeyEvent turns their key up into a full press
        /// and release.
        /// </summary>
        private static readonly List<Key> KeyUpOnly = new List<Key>
        {
            Key.Snapshot,// PrintScreen/SysRq
        };

        /// <summary>
        /// Keys whose key up is ignored in OnKeyEvent; only their key down sends a press and
        /// release.
        /// </summary>
        private static readonly List<Key> KeyDownOnly = new List<Key>
        {
            Key.OemCopy,    // Sleep 0xF820
            Key.OemFinish,  // Wake  0xF821
            Key.OemAttn,    // PowerOff 0xF822
        };

        /// <summary>
        /// Each pair lists two key codes for one toggle key; OnKeyEvent matches either side and
        /// acts only on key up.
        /// </summary>
        private static readonly Dictionary<Key, Key> KeyToggle = new Dictionary<Key, Key>
        {
            { Key.OemAuto, Key.OemEnlw }, // ScrollLock
            { Key.OemBackTab, Key.Attn }, // NumLock
        };

        #endregion ===========================================================
    }
}
