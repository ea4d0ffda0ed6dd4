using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	/// <summary>
	/// Deletes a host, its VMs and its host manager from the manager's datacenters, and drops the
	/// host's cached scope.
	/// </summary>
	public class RemoveVMServer : HyperVManagerOperation, IRemoveVMServer
	{
		private PublicModel::Manager vmServerManager;
		private PublicModel::Machine vmServerMachine;

		public RemoveVMServer(PublicModel::Manager manager, PublicModel::Manager vmServerManager, PublicModel::Machine vmServerMachine)
			: base(manager)
		{
			this.vmServerManager = vmServerManager;
			this.vmServerMachine = vmServerMachine;
		}

		protected override void WorkerImpl()
		{
			lock (HyperVMutex.Cmdb)
			{
				CmdbUtility.DeleteVMServer(vmServerMachine, Manager, new NotifyMessageDelegate(NotifyMessage));
			}
			HyperVWMI.Instance.DeleteScope(vmServerManager);
		}
	}
}
