/*
 * Declares one method that builds an IConfigureNetwork from two Managers, a host Machine, a
 * NetworkDevice, a datacenter and a list of NetworkProfiles.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider
{
    public interface IConfigureNetworkFactory : IOperationFactory
    {
        IConfigureNetwork ConfigureNetwork(Manager manager, Manager vmServerManager, Machine vmServerMachine, NetworkDevice networkDevice, PhysicalGroup datacenter, IList<NetworkProfile> networkProfiles);
    }
}
