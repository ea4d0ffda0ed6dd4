/*
 * Supplies the reconstruct steps for a standalone ESX host. One connection to the VM server does
 * both the work and the destroy, while the replica is found through its own VM server's
 * connection, which may be a different host.
 */
using VMw = global::VimApi;
using VimApi;

using ProvisioningProvider = ZenvoNor.Provider;
using ZenvoNor.Provider;
using ZenvoNor.Provider.VM.VMware;
using StandaloneEsx = ZenvoNor.Provider.VM.VMware.StandaloneEsx;

using ex = ZenvoNor.Provider.VM.VMware;

using ZenvoNor;

using Model = ZenvoNor.Model;


namespace ZenvoNor.Provider.VM.VMware.StandaloneEsx
{
    public class ReconstructVM : ReconstructBase
    {
        public ReconstructVM(Model.Manager manager,
                Model.Manager vmServerManager,
                Model.Machine vm,
                Model.Machine replicaVM, Model.MachineProfile machineProfile,
                Model.Scenario template
        )
            : base(manager, vmServerManager, vm, replicaVM, machineProfile, null, template)
        {
        }

        protected override void GetConnection()
        {
            // Connects with the default credentials and refuses hosts under 4.0.
            this.procConn = TryGetConnection(vmServerManager, null, DEFAULT_USER, DEFAULT_PASSWD);
            if (this.procConn.ValidateManagerVersion40Under(this.procConn.ServiceContent.about))
            {
                throw new OperationException(string.Format(Resource.NotSuportVersion, this.procConn.ServiceContent.about.version));
            }
            // The destroy step reuses the same connection.
            this.destroyConn = this.procConn;
        }

        protected override VirtualMachine FindReplicaVirtualMachine()
        {
            // The replica's own VMS manager decides which host is searched.
            Model.Manager vmsManager = DbUtil.GetVmsManager(this.ReplicaVM);
            Connection conn = TryGetConnection(vmsManager, null, DEFAULT_USER, DEFAULT_PASSWD);
            return FindVirtualMachine(conn, ReplicaVM);
        }

        protected override VirtualMachine FindTargetVirtualMachine()
        {
            return FindVirtualMachine(this.procConn, this.VM);
        }
    }
}
