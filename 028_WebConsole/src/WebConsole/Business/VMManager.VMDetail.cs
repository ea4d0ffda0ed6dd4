using System;
using System.ServiceModel;
using WebConsole.Web.Util;
using ZenvoNor;
using ZenvoNor.Model;

namespace WebConsole.Business
{
    /// <summary>A VM's OS name and deployments, for its detail page, its VM server's datastores, for its edit page, and the files and disk slots of a VM imported.</summary>
    public partial class VMManager
    {
        /// <summary>The name of the operating system installed on the machine (the service's installed software of that type), null when none is known.</summary>
        public string GetOSNameByMachineId(Guid machineIdentifier)
        {
            try
            {
                foreach (InstalledSoftware software in WcfClient.EnumerateInstalledSoftwareByMachineId(machineIdentifier) ?? new InstalledSoftwareCollection())
                {
                    if (software.Type == SoftwareType.OperatingSystem)
                    {
                        return software.Name;
                    }
                }
                return null;
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public DeployHistory[] EnumerateDeployHistoryByMachineId(Guid machineId, bool allFlag)
        {
            try
            {
                return WcfClient.EnumerateDeployHistoryByMachineId(machineId, allFlag);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>The datastores of the VM server (those of the service's EnumerateDatastoreDetailByVMServerMachineId).</summary>
        public DiskPartitionCollection EnumerateDataStoreByMachineId(Guid vmsMachineId)
        {
            try
            {
                DiskPartitionCollection datastores = new DiskPartitionCollection();
                foreach (ZenvoNor.UniversalConnector.DatastoreDetail detail in WcfClient.EnumerateDatastoreDetailByVMServerMachineId(vmsMachineId) ?? new ZenvoNor.UniversalConnector.DatastoreDetail[0])
                {
                    if (detail.Datastore != null)
                    {
                        datastores.Add(detail.Datastore);
                    }
                }
                return datastores;
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        /// <summary>The disk slots a VM of the target may use (the service's EnumerateDeviceSlots of the target; of any VM for none).</summary>
        public DeviceSlotInformation[] GetDeviceSlotInformation(ElementType type, Guid targetId, Guid modelId)
        {
            return EnumerateDeviceSlots(targetId);
        }

        public VirtualMachineFormat GetVirtualMachineFormatByType(FileExtensionType type)
        {
            try
            {
                return WcfClient.GetVirtualMachineFormatByType(type);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }

        public DatastoreFile[] EnumerateISODatastoreFile(Guid hostId, Guid vmModelId, Guid resourcePoolId, Guid vmsMachineId)
        {
            try
            {
                return WcfClient.EnumerateISODatastoreFile(hostId, vmModelId, resourcePoolId, vmsMachineId);
            }
            catch (FaultException e)
            {
                throw new SSCException(e);
            }
        }
    }
}
