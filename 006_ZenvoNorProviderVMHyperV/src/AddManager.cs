/*
 * Registers a new top-level VM manager in the configuration database, together with one default
 * datacenter. Under the shared CMDB lock it rejects a duplicate manager and stamps the product
 * name and version. It then marks the manager and the datacenter System-managed, gives the manager
 * Normal connection status, and passes the combined structure to CmdbUtility.
 */
using System;
using System.Management;
using System.Xml.XPath;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
	public class AddManager : HyperVManagerOperation, IAddManager
	{
		public AddManager(Manager manager)
			: base(manager)
		{ }

		protected override void WorkerImpl()
		{
			// Holding the CMDB lock from the duplicate check through creation keeps another
			// operation from registering the same manager in between.
			lock (HyperVMutex.Cmdb)
			{
				CheckNotAlreadyExists(this.Manager);
				base.ProgressPercentage = 30;

				Manager.ProductName = Converter.MANAGER_PRODUCT_NAME;
				Manager.Version = Converter.MANAGER_PRODUCT_VERSION;
				//set Default Data Center
				PhysicalGroup g = new PhysicalGroup();
				g.Name = "DefaultDataCenter";
				g.Type = PhysicalGroupType.Datacenter;
				g.Uuid = Guid.NewGuid();
				g.ManagedStatus = ManagedStatus.System;

				Manager.ManagedStatus = ManagedStatus.System;
				//add manager
				Manager.ConnectionStatus = ConnectionStatus.Normal;
				VMManagerStructure managerstruct = new VMManagerStructure(Manager);

				//add datacenter
				managerstruct.DatacenterCollection.Add(new DatacenterStructure(g));
				base.ProgressPercentage = 70;

				CmdbUtility.CreateVMManager(managerstruct, new NotifyMessageDelegate(base.NotifyMessage));
			}
		}

	}

}
