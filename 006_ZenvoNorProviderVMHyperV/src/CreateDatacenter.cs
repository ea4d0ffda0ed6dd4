/*
 * Creates a datacenter group under a manager. Under the CMDB lock it rejects a duplicate, assigns
 * a fresh UUID, marks the group System-managed and stores it through CmdbUtility.
 */
using System;
using System.Management;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.HyperV;

namespace ZenvoNor.Provider.VM.HyperV
{
	public class CreateDatacenter : HyperVManagerOperation, ICreateDatacenter
    {
        private PhysicalGroup datacenter;
        private Manager manager;
        public PhysicalGroup Datacenter
        {
            get { return datacenter; }
        }

        public CreateDatacenter(Manager manager, PhysicalGroup datacenter)
            : base(manager)
        {
			this.manager = manager;
	        this.datacenter = datacenter;
        }

		protected override void WorkerImpl()
		{
            lock (HyperVMutex.Cmdb)
            {
                CheckNotAlreadyExists(datacenter);
                // The UUID is assigned only after the duplicate check, and any UUID already on the
                // passed group is overwritten.
                datacenter.Uuid = Guid.NewGuid();
                datacenter.ManagedStatus = ManagedStatus.System;
                CmdbUtility.CreateDatacenter(new DatacenterStructure(Datacenter),
                    manager,
                    new NotifyMessageDelegate(NotifyMessage));
            }
		}
    }
}
