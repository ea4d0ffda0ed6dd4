/*
 * Declares what a VNC client offers callers and the internal callbacks it receives from the server
 * side. Callers subscribe to the IVncClient events, start the client and queue commands through
 * PostVncRequest. The internal handler methods carry matching notifications with their payloads,
 * such as framebuffers, color maps, cut text and exceptions.
 */
using System;
using System.Collections.Generic;
using ZenvoNor.Net.Diagnostics;
using ZenvoNor.Net.Vnc.Commands;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc
{
    /// <summary>
    /// The VncClient interface.
    /// </summary>
    public interface IVncClient : IDisposable  
    {
        #region Events

        event HandshakeCompletedEventHandler HandshakeCompleted;
        event InitCompletedEventHandler InitCompleted;
        event FramebufferUpdatedEventHandler FramebufferUpdated;
        event BellReceivedEventHandler BellReceived;
        event ColorMapEntriesReceivedEventHandler ColorMapEntriesReceived;
        event ServerCutTextReceivedEventHandler ServerCutTextReceived;
        event VncClientExceptionEventHandler VncClientExceptionOccured;
        event DesktopSizeChangedEventHandler DesktopSizeChanged;

        #endregion

        VncChannelFactory Factory { get; }

        IEnumerable<RfbEncodeType> SupportedEncodings { get; }

        RfbServerDesktop ServerDesktop { get; }

        void Start();
        void Start(NetworkSniffer sniffer);

        /// <summary>
        /// The returned bool is the only result this signature gives for a posted command, so
        /// callers need to check it.
        /// </summary>
        bool PostVncRequest(VncCommandBase command);
    }

    internal interface IVncServerEventHandler
    {
        void OnConnected();
        void OnUpgradeCompleted();
        void OnHandshakeCompleted();
        void OnInitCompleted();
        /// <summary>
        /// Takes an array, so one update can carry several framebuffers.
        /// </summary>
        void OnFramebufferUpdated(RfbFramebuffer[] framebuffers);
        void OnBellReceived();
        void OnColorMapEntriesReceived(RfbColorMap colorMap);
        void OnServerCutTextReceived(string text);
        void OnExceptionOccurred(Exception e);
        void OnDesktopSizeChanged();
    }

    /// <summary>
    /// Unlike the other two delegates here, this one passes only the sender and no event arguments.
    /// </summary>
    public delegate void InitCompletedEventHandler(object sender);
    public delegate void ServerCutTextReceivedEventHandler(object sender, ServerCutTextReceivedEventArgs e);
    public delegate void VncClientExceptionEventHandler(object sender, VncClientExceptionOccuredEventArgs e);
}
