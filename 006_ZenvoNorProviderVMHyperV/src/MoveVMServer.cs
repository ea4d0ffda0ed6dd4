using System.Linq;
using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	/// <summary>
	/// Moves a host, with its VMs, to another datacenter of its manager. A datacenter is the
	/// manager's own grouping, so only the CMDB changes.
	/// </summary>
	public class MoveVMServer : HyperVManagerOperation, IMoveVMServer
	{
		private PublicModel::Manager vmServerManager;
		private PublicModel::Machine vmServerMachine;
		private PublicModel::PhysicalGroup datacenter;

		public MoveVMServer(PublicModel::Manager manager, PublicModel::Manager vmServerManager,
			PublicModel::Machine vmServerMachine, PublicModel::PhysicalGroup datacenter)
			: base(manager)
		{
			this.vmServerManager = vmServerManager;
			this.vmServerMachine = vmServerMachine;
			this.datacenter = datacenter;
		}

		protected override void WorkerImpl()
		{
			lock (HyperVMutex.Cmdb)
			{
				VMServerMachineStructure host = CmdbUtility.ReadStructure(Manager).DatacenterCollection
					.SelectMany(d => d.VMServerMachineCollection)
					.FirstOrDefault(h => h.Model.Identifier == vmServerMachine.Identifier);
				if (host == null)
				{
					throw new InvalidVMServerException(string.Format(Resources.MSG_NOT_FOUND_VMSERVER, vmServerMachine.Name));
				}
				CmdbUtility.UpdateVMServer(vmServerMachine, host, datacenter, new NotifyMessageDelegate(NotifyMessage));
			}
		}
	}
}
