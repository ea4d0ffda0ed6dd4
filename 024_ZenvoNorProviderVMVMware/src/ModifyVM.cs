/*
 * Changes a VM through ModifyVMBase, using the "Modify" timeout setting with a default of 320.
 */
using ZenvoNor;
using ZenvoNor.Model;
using VimApi;

namespace ZenvoNor.Provider.VM.VMware
{
    public class ModifyVM : ModifyVMBase
    {
        public ModifyVM(Manager manager, Machine machine, MachineProfile machineProfile)
            : base(manager, machine, machineProfile, VMwareOperation.GetTimeout("Modify", 320)) { }
    }
}
