using System.Collections.Generic;
using System.Linq;

using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;

namespace ZenvoNor.WebConnector.Logics
{
    /// <summary>
    /// The VM servers the management server knows, the VM server of a VM and the VMs of a VM server.
    /// </summary>
    public partial class VmsLogic
    {
        /// <summary>
        /// [IVmsLogic] The VM server that runs the virtual machine.
        /// </summary>
        public Machine GetVMServer(Machine vm)
        {
            var detail = Client.GetVMServerMachineByVMMachineId(vm.Identifier);
            return detail == null ? null : detail.Machine;
        }

        /// <summary>
        /// [IVmsLogic] The VM server that runs the virtual machine, with its server definition.
        /// </summary>
        public HostModels GetVMServerModels(Machine vm)
        {
            var vms = GetVMServer(vm);
            return vms == null ? null : this.LogicFactory.Get<IHostLogic>().GetHostDetail(vms);
        }

        /// <summary>
        /// [IVmsLogic] The VM servers of the resource pool: those of the hosts of the group that
        /// owns it, by name.
        /// </summary>
        public Models.Responses.HostSystems.v20121020.HostSystemSimples EnumerateHostSystemSimples(ResourcePoolCompound pool)
        {
            return SearchVMServers()
                .Where(e => e.ServerDefinition != null && e.ServerDefinition.OwnerGroupId == pool.OwnerId)
                .OrderBy(e => e.Machine.Name)
                .Select(e => ConvertVMServerSimple(e))
                .ToCollection<Models.Responses.HostSystems.v20121020.HostSystemSimples, Models.Responses.HostSystems.v20121020.HostSystemSimple>();
        }

        /// <summary>
        /// [IVmsLogic] The virtual machines of the VM server.
        /// </summary>
        public IEnumerable<Machine> EnumerateVM(Machine vms)
        {
            return Client.EnumerateMachineByVMServerMachineId(vms.Identifier).AsSafeEnumerable().ToList();
        }

        /// <summary>
        /// Every VM server that is a host, with its host (the host systems read their host's
        /// profiles).
        /// </summary>
        internal IEnumerable<HostModels> SearchVMServers()
        {
            var machines = Client.EnumerateMachine().AsSafeEnumerable().Where(e => e.IsVMServer()).ToList();
            return this.LogicFactory.Get<IHostLogic>().EnumerateHostDetail(machines).Where(e => e.ServerDefinition != null);
        }
    }
}
