using System.Linq;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Models.Responses.Firewalls.v20130406;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class FirewallLogic
    {
        /// <summary>
        /// The management server's network devices of type Firewall, by name, address and model.
        /// </summary>
        public Firewalls EnumerateFirewall()
        {
            var devices = Client.EnumerateNetworkDevice();
            return new Firewalls(devices.AsSafeEnumerable()
                .Where(e => e.Type == NetworkDeviceType.Firewall)
                .Select(e => new Firewall { Name = e.Name, IPAddress = e.IpAddress.SafeToString(), ProductName = e.ModelName }));
        }
    }
}
