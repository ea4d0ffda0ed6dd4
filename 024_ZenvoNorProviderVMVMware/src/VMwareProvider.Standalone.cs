using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The jobs on the VMs of standalone ESX hosts, each reached through its own service.
    /// </summary>
    public partial class VMwareProvider : IMigrateVMFactory, IFailoverVMFactory, IFullCloneVMFactory, ILinkedCloneVMFactory, ICreateReplicaVMFactory, IConfigureNetworkFactory
    {
        /// <summary>The VM moved to another standalone host over their shared datastore.</summary>
        public IMigrateVM MigrateVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, bool withSuspend)
        {
            return new StandaloneEsx.MigrateVM(manager, vm, vmServerManager, vmServerMachine, withSuspend);
        }

        /// <summary>The VM of a host that went down moved or registered on another (a standalone ESX manager's, or a vCenter's).</summary>
        public IFailoverVM FailoverVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine)
        {
            return manager.Type == ManagerType.StandaloneEsxManager ? (IFailoverVM)new StandaloneEsx.FailoverVM(manager, vm, vmServerManager, vmServerMachine) : new FailoverVM(manager, vm, vmServerManager, vmServerMachine);
        }

        /// <summary>A copy of every disk of the master (its template's VM, else the source VM); offered for a standalone ESX manager.</summary>
        public IFullCloneVM FullCloneVM(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
        {
            return manager.Type == ManagerType.StandaloneEsxManager ? new StandaloneEsx.FullCloneVM(manager, vm, template, sourceVM, machineProfile, vmServerManager, vmServerMachine, datastore) : null;
        }

        /// <summary>A VM on children of the disks of the master's first snapshot; offered for a standalone ESX manager.</summary>
        public ILinkedCloneVM LinkedCloneVM(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
        {
            return manager.Type == ManagerType.StandaloneEsxManager ? new StandaloneEsx.DifferentialCloneVM(manager, vm, template, sourceVM, machineProfile, vmServerManager, vmServerMachine, datastore) : null;
        }

        /// <summary>The virtual switch of the network device and a port group of each network profile made on the host; offered for a standalone ESX manager.</summary>
        public IConfigureNetwork ConfigureNetwork(Manager manager, Manager vmServerManager, Machine vmServerMachine, NetworkDevice networkDevice, PhysicalGroup datacenter, IList<NetworkProfile> networkProfiles)
        {
            return manager.Type == ManagerType.StandaloneEsxManager ? new StandaloneEsx.ConfigureNetwork(manager, vmServerManager, vmServerMachine, networkDevice, datacenter, networkProfiles) : null;
        }

        /// <summary>A replica of the master's disks (of its snapshot when one is named); offered for a standalone ESX manager.</summary>
        public ICreateReplicaVM CreateReplicaVM(Manager manager, Machine vm, Machine masterVM, Snapshot snapshot, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
        {
            return manager.Type == ManagerType.StandaloneEsxManager ? new StandaloneEsx.CreateReplicaVM(manager, vm, masterVM, snapshot, vmServerManager, vmServerMachine, datastore) : null;
        }
    }
}
