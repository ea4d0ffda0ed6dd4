using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>The network settings page's devices of one kind.</summary>
    public partial class NetworkDeviceManager
    {
        /// <summary>The network devices of the type (the service's EnumerateNetworkDevice, of that type).</summary>
        public NetworkDeviceCollection EnumerateNetworkDeviceByType(NetworkDeviceType type)
        {
            NetworkDeviceCollection devices = new NetworkDeviceCollection();
            foreach (NetworkDevice device in EnumerateNetworkDevice())
            {
                if (device.Type == type)
                {
                    devices.Add(device);
                }
            }
            return devices;
        }
    }
}
