/*
 * Builds VNC connection factories for two kinds of target: a plain VNC server reached with a
 * password, or a Xen virtual console reached through a URL with a user name and password. Each
 * static creator fills in the endpoint, an initiator, an authenticator and an SSL flag, which then
 * stay fixed for the factory's lifetime. CreateChannel reads those four values later to choose the
 * transport and to attach the handshake steps to a new VncChannel.
 */
using System;
using System.Net;
using System.Windows.Threading;
using ZenvoNor.Net.Ports;
using ZenvoNor.Net.Vnc.Authenticators;
using ZenvoNor.Net.Vnc.Initiators;
using ZenvoNor.Net.Rfb;

namespace ZenvoNor.Net.Vnc
{
    public class VncChannelFactory
    {
        // Factory
        public static VncChannelFactory CreateVncChannelFactory(IPAddress addr, int port, string password) {
            return CreateVncChannelFactory(new VncEndPoint(addr, port), password);
        }
        public static VncChannelFactory CreateVncChannelFactory(string host, int port, string password) {
            return CreateVncChannelFactory(new VncEndPoint(host, port), password);
        }
        /// <summary>
        /// Plain VNC gets no initiator and only a password authenticator, and always runs over an
        /// unencrypted TCP port.
        /// </summary>
        public static VncChannelFactory CreateVncChannelFactory(VncEndPoint vncEndPoint, string password) {
            return new VncChannelFactory(vncEndPoint, null, new VncAuthenticator(password));
        }
        public static VncChannelFactory CreateXenVirtualConsoleChannelFactory(string location, string username, string password) {
            return CreateXenVirtualConsoleChannelFactory(new Uri(location), username, password);
        }
        public static VncChannelFactory CreateXenVirtualConsoleChannelFactory(Uri location, string username, string password) {
            return CreateXenVirtualConsoleChannelFactory(
                location.Host, location.Port, location.LocalPath + location.Query,
                username, password, location.Scheme.Equals("https"));
        }
        /// <summary>
        /// Xen consoles get no authenticator because the initiator carries the credentials.
        /// </summary>
        public static VncChannelFactory CreateXenVirtualConsoleChannelFactory(string host, int port, string path,
            string username, string password, bool useSsl)
        {
            return new VncChannelFactory(new NetworkEndPoint(host, port), 
                new XenVirtualConsoleInitiator(path, username, password), null, useSsl);
        }

        public NetworkEndPoint EndPoint { get; private set; }
        internal IRfbInitiator Initiator { get; private set; }
        internal IRfbAuthenticator Authenticator { get; private set; }
        internal bool UseSSL { get; private set; }
        
        /// <summary>
        /// Callers that omit the flag get a non-SSL factory.
        /// </summary>
        internal VncChannelFactory(NetworkEndPoint endPoint, IRfbInitiator initiator, IRfbAuthenticator authenticator)
            : this(endPoint, initiator, authenticator, false) {
        }
        internal VncChannelFactory(NetworkEndPoint endPoint, IRfbInitiator initiator, IRfbAuthenticator authenticator, bool useSsl)
        {
            EndPoint = endPoint;
            Initiator = initiator;
            Authenticator = authenticator;
            UseSSL = useSsl;
        }

        // Proc.
        internal VncChannel CreateChannel(IVncServerEventHandler callback) {
            INetworkPort port = null;
            if(UseSSL) {
                port = new SslStreamPort(EndPoint);
            }
            else {
                port = new TcpSocketPort(EndPoint);
            }
            // The collection initializer adds Initiator to the channel's existing Initiators list.
            var channel = new VncChannel(port, callback) {
                Initiators = { Initiator }
            };
            // Xen consoles log in through the initiator and bring no authenticator.
            if (Authenticator != null) channel.Authenticators.Add(Authenticator);
            return channel;
        }
        public override string ToString() {
            return string.Format("<VncChannel: {0}>", EndPoint.ToConnectString());
        }
    }
}
