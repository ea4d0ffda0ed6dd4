/*
 * Reads one machine's status over the manager's connection. WorkerImpl sends a VM server down the
 * host path and every other machine down the VM path, looks up the managed object, refreshes it
 * and passes it to the matching ConvertStatus overload of a subclass. When the lookup throws its
 * not-found exception, the message is traced and SetUnknownStatus is called instead, so in one run
 * a subclass gets at most one of the three callbacks.
 */
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// Base of the operations that read one machine's status: a VM server's from its host, a VM's
    /// from its VM; a machine the manager does not hold has an unknown status.
    /// </summary>
    public abstract class GetStatusOperation : EntityOperation
    {
        protected readonly Machine machine;

        protected GetStatusOperation(Manager manager, Machine machine)
            : base(manager, VMwareOperation.GetTimeout("GetStatus", 180))
        {
            this.machine = machine;
        }

        protected abstract void ConvertStatus(VirtualMachine vm);

        protected abstract void ConvertStatus(HostSystem host);

        protected abstract void SetUnknownStatus();

        protected override void WorkerImpl()
        {
            Connection con = GetConnection(this.Manager);
            if (IsVMwareVMServer(this.machine))
            {
                HostSystem host;
                try
                {
                    host = this.FindHostSystem(con, this.machine);
                }
                catch (InvalidVMServerException ex)
                {
                    VMwareOperation.Trace.Log(ex.Message);
                    this.SetUnknownStatus();
                    return;
                }
                // Refreshes only the connection-state property, while the VM path refreshes
                // everything before converting.
                host.Refresh(HostSystem.PROP_ConnectionState);
                this.ConvertStatus(host);
                return;
            }

            VirtualMachine vm;
            try
            {
                vm = this.FindVirtualMachine(con, this.machine);
            }
            catch (InvalidVMException ex)
            {
                VMwareOperation.Trace.Log(ex.Message);
                this.SetUnknownStatus();
                return;
            }
            vm.RefreshAll();
            this.ConvertStatus(vm);
        }
    }
}
