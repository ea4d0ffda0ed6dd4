using System;
using System.Globalization;
using System.Windows.Media;
using ZenvoNor.Gui.Models;
using ZenvoNor.Net.Vnc;

namespace ZenvoNor.Gui.VncConsole.Models
{
    /// <summary>
    /// The VNC console's command line, as name=value words:
    /// type=vnc|kvm|xen, address= (vnc, kvm: host:display or host::port; xen: the console URL),
    /// password=, user= (xen), machine=, version= (the host's), timeout= (seconds),
    /// component=, hotkey-ctrlaltdel=, hotkey-fullscreen= (e.g. Ctrl+Alt+End).
    /// </summary>
    public class VncConsoleArguments : ApplicationArguments
    {
        public string ComponentName { get { return Get("component", "VNC Console"); } }
        public string MachineName { get { return Get("machine", ""); } }
        public string Version { get { return Get("version", ""); } }
        public string DisplayAddress { get { return Get("address", ""); } }
        public bool IsXenRfbConsole { get { return Get("type", "vnc").Equals("xen", StringComparison.OrdinalIgnoreCase); } }
        public bool IsKvmRfbConsole { get { return Get("type", "vnc").Equals("kvm", StringComparison.OrdinalIgnoreCase); } }
        public string HotKeyCtrlAltDel { get { return Get("hotkey-ctrlaltdel", "Ctrl+Alt+End"); } }
        public string HotKeyFullScreen { get { return Get("hotkey-fullscreen", "Ctrl+Alt+Enter"); } }
        public TimeSpan ConnectionTimeout { get { return TimeSpan.FromSeconds(double.Parse(Get("timeout", "0"), CultureInfo.InvariantCulture)); } }

        /// <summary>Set when a connection has ended, until the console information is renewed.</summary>
        public bool ConsoleInfoExpired { get; set; }

        /// <summary>No icon is given on the command line; the window keeps the default.</summary>
        public ImageSource IconImage { get { return null; } }

        public string HostName
        {
            get { return IsXenRfbConsole ? new Uri(DisplayAddress).Host : VncEndPoint.Parse(DisplayAddress).HostNameOrAddress; }
        }

        /// <summary>A channel factory for the current address and credentials.</summary>
        public VncChannelFactory Factory
        {
            get
            {
                var password = Get("password", null);
                return IsXenRfbConsole
                    ? VncChannelFactory.CreateXenVirtualConsoleChannelFactory(DisplayAddress, Get("user", ""), password)
                    : VncChannelFactory.CreateVncChannelFactory(VncEndPoint.Parse(DisplayAddress), password);
            }
        }
    }
}
