using System;
using System.Collections.Generic;
using System.Linq;
using VimApi;
using ZenvoNor.Model;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// What the moves of a VM between hosts, pools and datastores check and record.
    /// </summary>
    public abstract partial class EntityOperation
    {
        /// <summary>
        /// As CheckAssociatedEsxState(vm), for the machine the VM is.
        /// </summary>
        protected Manager CheckAssociatedEsxState(VirtualMachine vm, Machine machine)
        {
            return this.CheckAssociatedEsxState(vm);
        }

        /// <summary>The manager's datastore of the name; null when none.</summary>
        protected Datastore FindDatastore(Connection conn, string name)
        {
            foreach (ObjectContent oc in conn.RetrieveDatastore(new string[] { Datastore.PROP_Name }))
            {
                Datastore ds = conn.CreateDatastore(oc);
                if (string.Equals(ds.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return ds;
                }
            }
            return null;
        }

        /// <summary>The host a VM leaves must be connected.</summary>
        protected void CheckSourceHostConnection(HostSystem host)
        {
            if (!IsHostConnected(host))
            {
                throw new InvalidVMServerException(string.Format(Resource.VMServerNotConnected, host.Name));
            }
        }

        protected ComputeResource FindComputeResource(Connection conn, HostSystem host)
        {
            return host.GetParentComputeResource();
        }

        /// <summary>
        /// The pool of the destination's root pool that has the same path of pool names as the
        /// VM's pool; OperationException when a name of the path is missing there.
        /// </summary>
        protected ResourcePool FindCorrespondByName(Connection conn, ComputeResource destination, Stack<ResourcePoolTreeElement> path)
        {
            ResourcePool pool = new ResourcePool(conn, destination.RootPool);
            foreach (ResourcePoolTreeElement element in path)
            {
                ResourcePool child = pool.GetChildren().FirstOrDefault(c => c.Name == element.Name);
                if (child == null)
                {
                    throw new OperationException(string.Format(Resource.ResourcePoolNotFound, element.Name));
                }
                pool = child;
            }
            return pool;
        }

        /// <summary>
        /// Whether the VM may be shut down by the provider for a move: not the vCenter appliance
        /// that manages it.
        /// </summary>
        protected bool CheckMachineSubTypeIsMgmt(Machine vm)
        {
            return !vm.IsVCenterApp();
        }

        /// <summary>Waits while time is left for the VM to reach the power state.</summary>
        protected void WaitFor(VirtualMachine vm, VirtualMachinePowerState state)
        {
            this.WaitFor(new StateWatcher(() =>
            {
                vm.RefreshPowerState();
                return vm.PowerState == state;
            }), this.TimeLeft);
        }

        /// <summary>
        /// Takes out of the VM's CD/DVD drives the ISO images on datastores the host does not
        /// mount.
        /// </summary>
        protected void UnmountUnSharedIso(VirtualMachine vm, HostSystem host)
        {
            string[] mounted = host.GetDatastores().Select(ds => ds.Summary.name).ToArray();
            VirtualDeviceConfigSpec[] changes = vm.GetVirtualDevicesWithoutSnapshot<VirtualCdrom>()
                .Where(cd => cd.backing is VirtualCdromIsoBackingInfo && !mounted.Contains(DatastoreName(((VirtualCdromIsoBackingInfo)cd.backing).fileName)))
                .Select(cd => new VirtualDeviceConfigSpec
                {
                    operation = VirtualDeviceConfigSpecOperation.edit,
                    device = new VirtualCdrom { key = cd.key, deviceInfo = cd.deviceInfo, backing = new VirtualCdromRemotePassthroughBackingInfo { deviceName = "" } },
                }).ToArray();
            if (changes.Length > 0)
            {
                this.WaitFor(vm.Reconfig(new VirtualMachineConfigSpec { deviceChange = changes }));
            }
        }

        /// <summary>The datastore name of a path "[name] folder/file".</summary>
        private static string DatastoreName(string path)
        {
            int end = path == null ? -1 : path.IndexOf(']');
            return path != null && path.StartsWith("[") && end > 0 ? path.Substring(1, end - 1) : "";
        }

        /// <summary>A VM with a raw device mapping disk is not relocated.</summary>
        protected void CheckRdm(VirtualMachine vm)
        {
            if (vm.GetVirtualDevicesWithoutSnapshot<VirtualDisk>().Any(d => d.backing is VirtualDiskRawDiskMappingVer1BackingInfo))
            {
                throw new OperationException(string.Format(Resource.VMHasRawDisk, vm.Name));
            }
        }

        /// <summary>
        /// Records the moved VM on the destination VM server, with the power and OS status given.
        /// </summary>
        protected void UpdateCmdb(VirtualMachine vm, Machine machine, Manager dstVMServer, PowerStatus powerStatus, OperatingSystemStatus osStatus)
        {
            lock (VMwareMutex.Machine)
            {
                vm.RefreshAll();
                vm.Scan();
                VMwareVirtualMachine model = VMwareVirtualMachine.Convert(vm, true);
                model.Model.PowerStatus = powerStatus;
                model.Model.OperatingSystemStatus = osStatus;
                CmdbUtility.UpdateVM(machine, model, dstVMServer, ManagerType.VM_SERVER, this.NotifyMessage);
            }
        }
    }
}
