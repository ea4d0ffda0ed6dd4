/*
 * Plugs the VMware operations into the core as a module: IsResponsible claims vCenter and
 * standalone ESX managers, and each factory method builds a new operation from its arguments on
 * every call. Where the two manager types are served differently, a conditional on manager.Type
 * picks the StandaloneEsx class for a standalone ESX manager and the general class otherwise. The
 * other factories build one class for every manager.
 */
using System.Collections.Generic;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VMware provider module (the core names its events' provider "VMwareProvider"): answers
    /// for vCenter servers and standalone ESX hosts, and makes their operations.
    /// </summary>
    [Module("VMwareProvider")]
    public partial class VMwareProvider : ProviderBase, IRemoveManagerFactory, IModifyManagerFactory, ISuspendFactory, IGetOperatingSystemStatusFactory, IDeleteTemplateFactory, IModifyTemplateFactory, IMoveTemplateFactory, IGetMachineStatusFactory, IModifyVMServerFactory, IDeleteAllSnapshotsFactory, IResetFactory, ICreateSnapshotFactory, IDeleteSnapshotFactory, IRevertVMFactory, IGetSnapshotsFactory, IModifySnapshotFactory, IConnectVMServerFactory, IMoveVMServerFactory, IStartupFactory, IRebootFactory, IModifyVMFactory, ICopyVMFactory, IGetConsoleInfoFactory, IRemoveVMServerFactory, IMoveVMFactory, IRunScenarioFactory, IInitializeVMServerFactory, IGetMachineSummaryFactory
    {
        /// <summary>
        /// Both types answer true; any other type, a new one added to ManagerType included, yields
        /// false.
        /// </summary>
        public override bool IsResponsible(Manager manager)
        {
            return manager.Type == ManagerType.VirtualCenter || manager.Type == ManagerType.StandaloneEsxManager;
        }

        public IRemoveManager RemoveManager(Manager manager)
        {
            return new RemoveManager(manager);
        }

        /// <summary>
        /// updatePassword is passed on as given; whether the password is changed is decided by
        /// ModifyManager.
        /// </summary>
        public IModifyManager ModifyManager(Manager manager, bool updatePassword)
        {
            return new ModifyManager(manager, updatePassword);
        }

        /// <summary>
        /// Reset, Suspend, Startup and Reboot take only the manager and machine and build one class
        /// for both manager types.
        /// </summary>
        public IStartup Startup(Manager manager, Machine machine)
        {
            return new Startup(manager, machine);
        }

        public IReboot Reboot(Manager manager, Machine machine)
        {
            return new Reboot(manager, machine);
        }

        public IModifyVM ModifyVM(Manager manager, Machine machine, MachineProfile machineProfile)
        {
            // The cast gives both branches of the conditional the interface type, so it has one
            // result type; the same pattern recurs in the factories below.
            return manager.Type == ManagerType.StandaloneEsxManager
                ? (IModifyVM)new StandaloneEsx.ModifyVM(manager, machine, machineProfile)
                : new ModifyVM(manager, machine, machineProfile);
        }

        public ICopyVM CopyVM(Manager manager, Machine vm, Machine masterVM, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
        {
            // A standalone ESX manager gets CopyReplicaVM, which takes the same six arguments as
            // CopyVM.
            return manager.Type == ManagerType.StandaloneEsxManager
                ? (ICopyVM)new StandaloneEsx.CopyReplicaVM(manager, vm, masterVM, vmServerManager, vmServerMachine, datastore)
                : new CopyVM(manager, vm, masterVM, vmServerManager, vmServerMachine, datastore);
        }

        public IGetConsoleInfo GetConsoleInfo(Manager manager, Machine machine)
        {
            return manager.Type == ManagerType.StandaloneEsxManager
                ? (IGetConsoleInfo)new StandaloneEsx.GetConsoleInfo(manager, machine)
                : new GetConsoleInfo(manager, machine);
        }

        public IRemoveVMServer RemoveVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine)
        {
            return new RemoveVMServer(manager, vmServerManager, vmServerMachine);
        }

        public IMoveVM MoveVM(Manager manager, Machine vm, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, bool withShutdown, bool onlySystemDisk)
        {
            // withShutdown and onlySystemDisk reach either class unchanged. This overload takes
            // one manager; the overload below adds anotherManager.
            return manager.Type == ManagerType.StandaloneEsxManager
                ? (IMoveVM)new StandaloneEsx.MoveVM(manager, vm, vmServerManager, vmServerMachine, datastore, withShutdown, onlySystemDisk)
                : new MoveVM(manager, vm, vmServerManager, vmServerMachine, datastore, withShutdown, onlySystemDisk);
        }

        public IRunScenario RunScenario(Manager manager, Machine machine, Scenario scenario, DeployFilePermission permission, CustomProfile customProfile, ServerGroup serverGroup, ServerDefinition serverDefinition)
        {
            // Passes the scenario, permission, profiles and definitions on unchanged for either
            // manager type.
            return new RunScenario(manager, machine, scenario, permission, customProfile, serverGroup, serverDefinition);
        }

        public IInitializeVMServer InitializeVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine, ServerDefinition serverDefinition, CustomProfile customProfile)
        {
            // Always builds the StandaloneEsx class, even for a vCenter manager, since no branch
            // on manager.Type is made here.
            return new StandaloneEsx.InitializeVMServer(manager, vmServerManager, vmServerMachine, serverDefinition, customProfile);
        }

        public IMoveVM MoveVM(Manager manager, Machine vm, Manager anotherManager, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore, bool withShutdown)
        {
            // Builds MoveVMAcrossVc for every manager type. It takes no onlySystemDisk flag, so
            // that choice is not offered across managers.
            return new MoveVMAcrossVc(manager, vm, anotherManager, vmServerManager, vmServerMachine, datastore, withShutdown);
        }

        /// <summary>
        /// The machines' summaries through their ESX hosts; offered for a standalone ESX manager.
        /// </summary>
        public IGetMachineSummary GetMachineSummary(Manager manager, ICollection<Machine> machines, MachineSummaryScope scope)
        {
            // For any other manager type this returns null, so a caller has to test the result
            // before running it.
            return manager.Type == ManagerType.StandaloneEsxManager ? new StandaloneEsx.GetMachineSummary(manager, machines, scope) : null;
        }

        public ISuspend Suspend(Manager manager, Machine machine)
        {
            return new Suspend(manager, machine);
        }

        public ICreateSnapshot CreateSnapshot(Manager manager, Machine vm, Snapshot snapshot)
        {
            // The snapshot factories pass the VM and the Snapshot values on unchanged;
            // ModifySnapshot below also takes the new values as a second Snapshot.
            return new CreateSnapshot(manager, vm, snapshot);
        }

        public IDeleteSnapshot DeleteSnapshot(Manager manager, Machine vm, Snapshot snapshot)
        {
            return new DeleteSnapshot(manager, vm, snapshot);
        }

        public IModifySnapshot ModifySnapshot(Manager manager, Machine vm, Snapshot snapshot, Snapshot newSnapshot)
        {
            return new ModifySnapshot(manager, vm, snapshot, newSnapshot);
        }

        public IConnectVMServer ConnectVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine)
        {
            // The VM server is named by its own manager and machine, both passed on unchanged.
            return new ConnectVMServer(manager, vmServerManager, vmServerMachine);
        }

        public IMoveVMServer MoveVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine, PhysicalGroup datacenter)
        {
            // The datacenter arrives as a PhysicalGroup and is passed on as given.
            return new MoveVMServer(manager, vmServerManager, vmServerMachine, datacenter);
        }

        public IRevertVM RevertVM(Manager manager, Machine vm, Snapshot snapshot)
        {
            // Builds the same RevertVM class for both manager types.
            return new RevertVM(manager, vm, snapshot);
        }

        public IGetSnapshots GetSnapshots(Manager manager, Machine vm)
        {
            return new GetSnapshots(manager, vm);
        }

        public IDeleteAllSnapshots DeleteAllSnapshots(Manager manager, Machine vm)
        {
            return new DeleteAllSnapshots(manager, vm);
        }

        public IReset Reset(Manager manager, Machine machine)
        {
            return new Reset(manager, machine);
        }

        public IGetOperatingSystemStatus GetOperatingSystemStatus(Manager manager, Machine machine)
        {
            // Builds GetOperatingSystemStatus for both manager types; its argument order is
            // manager then machine, like the power operations.
            return new GetOperatingSystemStatus(manager, machine);
        }

        public IDeleteTemplate DeleteTemplate(Manager manager, Scenario template)
        {
            // Template operations take the template as a Scenario.
            return new DeleteTemplate(manager, template);
        }

        public IModifyTemplate ModifyTemplate(Manager manager, Scenario template)
        {
            return new ModifyTemplate(manager, template);
        }

        public IGetMachineStatus GetMachineStatus(Manager manager, MachineStatusScope scope, ICollection<Machine> machines)
        {
            // The scope comes before the machines here, the reverse of GetMachineSummary, so
            // positional calls must keep this order.
            return new GetMachineStatus(manager, scope, machines);
        }

        public IMoveTemplate MoveTemplate(Manager manager, Scenario template, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
        {
            // The template, the target VM server and the datastore go on unchanged.
            return new MoveTemplate(manager, template, vmServerManager, vmServerMachine, datastore);
        }

        public IModifyVMServer ModifyVMServer(Manager manager, Manager vmServerManager, Machine vmServerMachine)
        {
            return new ModifyVMServer(manager, vmServerManager, vmServerMachine);
        }
    }
}
