/*
 * Adds a standalone Hyper-V host to a datacenter under an existing manager. The worker checks
 * credentials and hostname, rejects a host manager that is already registered, and opens a WMI
 * scope. It refreshes the host's VM list, converts the host and its VMs into one structure and
 * writes that structure to the CMDB. Two locks nest: the global CMDB lock on the outside and the
 * per-host scope lock inside. After a successful add, the properties expose the stored models;
 * cancelling deletes the host's scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Management;
using ZenvoNor.Provider.VM.HyperV;
using PublicModel = ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.HyperV
{
    public class AddVMServer : HyperVMachineOperation, IAddVMServer
    {
        private PublicModel::Manager vmServerManager;
        private PublicModel::Machine vmServerMachine;
        private PublicModel::PhysicalGroup datacenter;

        public PublicModel::Manager VMServerManager
        {
            get { return vmServerManager; }
        }

        public PublicModel::Machine VMServerMachine
        {
            get { return vmServerMachine; }
        }

        public PublicModel::PhysicalGroup Datacenter
        {
            get { return datacenter; }
        }

        public AddVMServer(
            PublicModel::Manager manager,
            PublicModel::Manager vmServerManager,
            PublicModel::Machine vmServerMachine,
            PublicModel::PhysicalGroup datacenter)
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
                CheckIDPW(vmServerManager);
                CheckHostname(vmServerManager, "HostName");

                string UserID = HyperVScope.GetUserID(vmServerManager);

				Debug.Log("Hostname: {0}", vmServerManager.HostName);
				Debug.Log("IP Address: {0}", vmServerManager.IpAddress);
				Debug.Log("User Name: {0} ({1})", vmServerManager.UserId, UserID);

                vmServerManager.Type = ManagerType.VMHostManager;
                CheckNotAlreadyExists(vmServerManager);
                ProgressPercentage = 20;

                // The scope obtained here is removed again through DeleteScope when a conflict is
                // found or the operation is cancelled.
                Scope = HyperVWMI.Instance.GetScope(vmServerManager);
                lock (Scope)        //entering VM Server level critical section
                {

                    Scope.update();
                    Dictionary<Guid, HyperVVM> vms = Scope.GetVMList(RequiredVMInfo.Collect);
	                // MAC address settings are adjusted only when the MAC range feature is
	                // enabled, and the target datacenter's managed status is passed along.
	                if (DaoUtility.isEnableMACAddressRange())
	                {
	                    UpdateMacAddressSetting(vms, datacenter.ManagedStatus);
	                }
                    VMServerMachineStructure HostStruct = HyperVHostMachine.Convert(vmServerManager, Scope, vms);
                    // The host machine becomes Normal-managed, while its own host manager entry is
                    // System-managed.
                    HostStruct.Model.ManagedStatus = ManagedStatus.Normal;
                    if (HostStruct.VMServerManager != null)
                    {
                        HostStruct.VMServerManager.Model.ManagedStatus = ManagedStatus.System;
                    }

	                // A cluster node, or a host that is already registered, aborts the add. The
	                // scope opened above is deleted before the exception propagates, so no scope
	                // is left for a host that was never stored.
	                try
	                {
                      if (Scope.IsClusterNode())
                        throw new AddressConflictException(String.Format(Resources.MSG_NOT_STANDALONE_HOST, Scope.Hostname));
	                    CheckNotAlreadyExists(HostStruct.Model);
	                }
	                catch (AddressConflictException)
	                {
						HyperVWMI.Instance.DeleteScope(vmServerManager);
						throw;
	                }

                    ProgressPercentage = 60;
                    CmdbUtility.CreateVMServer(HostStruct, base.Manager, datacenter,
                        new NotifyMessageDelegate(this.NotifyMessage));
                    CheckScope();

                    // From here on the properties report the models from the converted structure,
                    // replacing the objects passed to the constructor.
                    vmServerMachine = HostStruct.Model;
                    vmServerManager = HostStruct.VMServerManager.Model;
                }   // release VM Server level critical section
            }
        }

        protected override void CancelProcessImpl()
        {
            CancelJob();
            HyperVWMI.Instance.DeleteScope(vmServerManager);
        }
    }
}
