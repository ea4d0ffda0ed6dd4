/*
 * Adds the empty-VM clone factory to the provider: CloneEmptyVM passes its eight arguments, in the
 * same order, to a new CloneEmptyVM operation for any manager type.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VMwareProvider : ICloneEmptyVMFactory
    {
        public ICloneEmptyVM CloneEmptyVM(Manager manager, Machine vm, Scenario template, Machine sourceVM, MachineProfile machineProfile, Manager vmServerManager, Machine vmServerMachine, DiskPartition datastore)
        {
            return new CloneEmptyVM(manager, vm, template, sourceVM, machineProfile, vmServerManager, vmServerMachine, datastore);
        }
    }
}
