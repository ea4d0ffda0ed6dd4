using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>A host of a group as its host list shows it: its definition, the machine it runs on (null: defined only), its model and its address.</summary>
    public class HostInformation
    {
        public ServerDefinition serverDefinition;
        public Machine machine;
        public ServerGroup model;
        public IpAddressDefinition ipAddressDefinition;
    }
}
