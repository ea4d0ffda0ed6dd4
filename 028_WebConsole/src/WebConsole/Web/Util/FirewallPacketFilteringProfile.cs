using ZenvoNor.Model;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// One row of a network's packet filter table: a firewall profile of its firewall setting, with
    /// the rule it holds when the rule was given on the network itself (DirectFlag), else none.
    /// </summary>
    public class FirewallPacketFilteringProfile
    {
        public FirewallProfile Profile { get; set; }

        public PacketFilteringProfile PacketFilter { get; set; }
    }
}
