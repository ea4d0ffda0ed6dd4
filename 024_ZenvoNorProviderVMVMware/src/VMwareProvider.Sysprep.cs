/*
 * Adds the guest customization factory, which makes a new SysprepVM per call from its arguments,
 * whatever the manager type.
 */
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    public partial class VMwareProvider : ISysprepVMFactory
    {
        public ISysprepVM SysprepVM(Manager manager, Machine vm, CustomProfile customProfile, MachineProfile machineProfile)
        {
            return new SysprepVM(manager, vm, customProfile, machineProfile);
        }
    }
}
