/*
 * Deletes a VM manager from the CMDB. Then, still under the CMDB lock, it deletes the WMI scope of
 * each host manager that was read before the delete.
 */
using System.Collections.Generic;
using System.Management;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	public class RemoveManager : HyperVManagerOperation, IRemoveManager
	{
		public RemoveManager(Manager manager)
			: base(manager)
		{ }

		protected override void WorkerImpl()
		{
			HyperVWMI wmi = HyperVWMI.Instance;
			List<Manager> hostmanagers = null;
			lock (HyperVMutex.Cmdb)
			{
				hostmanagers = DaoUtility.GetHostManagers(Manager);
				CmdbUtility.DeleteVMManager(Manager, new NotifyMessageDelegate(NotifyMessage));

				base.ProgressPercentage = 50;
				foreach (Manager m in hostmanagers)
				{
					wmi.DeleteScope(m);
				}
			}
		}
	}
}
