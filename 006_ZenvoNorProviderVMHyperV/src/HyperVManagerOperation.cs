using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    /// <summary>Base of the operations on a manager and its datacenters.</summary>
    public abstract class HyperVManagerOperation : HyperVOperation
    {
        protected HyperVManagerOperation(Manager manager)
            : base(manager)
        {
        }

        /// <summary>Whether the manager now names another host (host name, any case, or IP address) than the stored one.</summary>
        protected bool IsModifyNetworkInfo(Manager old)
        {
            return !string.Equals(old.HostName, Manager.HostName, System.StringComparison.OrdinalIgnoreCase)
                || !object.Equals(old.IpAddress, Manager.IpAddress);
        }
    }
}
