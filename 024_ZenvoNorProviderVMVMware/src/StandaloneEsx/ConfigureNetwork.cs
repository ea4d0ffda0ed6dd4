/*
 * Gives the shared network configuration flow its standalone-ESX hooks: connect straight to the VM
 * server's manager, and afterwards rescan that host and write its converted state to the CMDB.
 */
using System;

using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
  public class ConfigureNetwork : ConfigureNetworkBase
  {
    // 10min
    private const int TIMEOUT_NETWORK = 600;


    internal ConfigureNetwork(
      Manager manager,
      Manager vmServerManager,
      Machine vmServerMachine,
      NetworkDevice networkDevice,
      PhysicalGroup datacenter,
      System.Collections.Generic.IList<NetworkProfile> networkProfiles
      )
      :base(
        manager,
        vmServerManager,
        vmServerMachine,
        networkDevice,
        datacenter,
        networkProfiles,
        VMwareOperation.GetTimeout("ConfigureNetwork", TIMEOUT_NETWORK))
    {
    }



    protected override void GetConnection()
    {
      // Connects through VmServerManager, the ESX host's own manager, not the operation's Manager.
      conn = GetConnection(VmServerManager);
    }

    protected override void WriteCMDB()
    {
      // The host is rescanned before conversion so that the CMDB record reflects the newly
      // configured network.
      targetHost.Scan(true, false);
      VMServerMachineStructure esxMachine = null;
      using (new Logger.LevelShift(1))
      {
        esxMachine = VMwareHostMachine.Convert(targetHost, VmServerManager, true, new HostSystemCollectData());
      }
      CmdbUtility.UpdateVMServer(Machine, esxMachine, true, false, NotifyMessage);
    }
  }
}
