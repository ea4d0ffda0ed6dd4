/*
 * Deletes a datacenter from the CMDB, then deletes the WMI scope of each host manager that
 * belonged to it.
 */
using System.Collections.Generic;
using System.Management;
using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	public class DeleteDatacenter : HyperVManagerOperation, IDeleteDatacenter
    {
        private PublicModel::PhysicalGroup datacenter;
        public PublicModel::PhysicalGroup Datacenter
        {
            get { return datacenter; }
        }

		public DeleteDatacenter(PublicModel::Manager manager, PublicModel::PhysicalGroup datacenter)
			: base(manager)
		{
			this.datacenter = datacenter;
		}

		protected override void WorkerImpl()
		{
			HyperVWMI wmi = HyperVWMI.Instance;
			List<PublicModel::Manager> hostmanagers = null;
            lock (HyperVMutex.Cmdb)
            {
                // Host managers are read before the delete so the list is still available for
                // scope cleanup, which runs after the CMDB lock is released.
                hostmanagers = DaoUtility.GetHostManagers(datacenter);
                CmdbUtility.DeleteDatacenter(datacenter, new NotifyMessageDelegate(NotifyMessage));
            }

			base.ProgressPercentage = 50;
			foreach (PublicModel::Manager m in hostmanagers)
			{
				wmi.DeleteScope(m);
			}
		}

	}
}
