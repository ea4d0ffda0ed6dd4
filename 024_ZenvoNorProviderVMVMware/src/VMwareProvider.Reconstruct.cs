/*
 * Adds the rebuild factory: ReconstructVM picks the StandaloneEsx version for a standalone ESX
 * manager and the general one otherwise. The standalone constructor takes no custom profile, so
 * customProfile is dropped on that path.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VMwareProvider : IReconstructVMFactory
    {
        public IReconstructVM ReconstructVM(Manager manager, Manager vmServerManager, Machine vm, Machine replicaVM, MachineProfile machineProfile, CustomProfile customProfile, Scenario template)
        {
            return manager.Type == ManagerType.StandaloneEsxManager
                ? (IReconstructVM)new StandaloneEsx.ReconstructVM(manager, vmServerManager, vm, replicaVM, machineProfile, template)
                : new ReconstructVM(manager, vmServerManager, vm, replicaVM, machineProfile, customProfile, template);
        }
    }
}
