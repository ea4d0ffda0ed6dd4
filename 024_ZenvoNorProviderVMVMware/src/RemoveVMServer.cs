/*
 * Removes a VM host from its management server and then deletes its record in the CMDB. Under the
 * Machine and Template locks it finds the host and notes the templates expected to be
 * re-registered elsewhere. A connected host still attached to a distributed switch is refused.
 * Otherwise the host is destroyed when it belongs to a cluster, or its standalone compute resource
 * is destroyed when it does not. After that the code waits for the noted templates, re-registers
 * them, and deletes the CMDB record. evacuatedTemplates carries the template list from before the
 * deletion to the wait after it.
 */
using System;
using System.Collections.Generic;
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;

namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VmMserverPœœ‚ğs‚¤ƒNƒ‰ƒX‚Å‚·B
    /// </summary>
    public class RemoveVMServer : EntityOperation, IRemoveVMServer
    {
        /// <summary>
        /// ƒ^ƒCƒ€ƒAƒEƒg‚Ì’l [•bw’è]
        /// </summary>
        private const int TIMEOUT = 260;

        private Manager targetEsx;
        private Machine targetMachine;
        /// <summary>
        /// Filled by GetEvacuatedTemplates before the host is deleted, and read by
        /// WaitForEvacuatedTemplates afterwards.
        /// </summary>
        private List<VirtualMachine> evacuatedTemplates;

        public Manager VMServerManager
        {
            get
            {
                return targetEsx;
            }
        }
        /// <summary>
        /// ˆ—‘ÎÛ‚Ì‹@é‚Ì‹@ézî•ñ‚ğæ“¾‚µ‚Ü‚·B
        /// </summary>
        public Machine VMServerMachine
        {
            get
            {
                return targetMachine;
            }
        }

        /// <summary>
        /// ƒRƒ“ƒXƒgƒ‰ƒNƒ^‚Å‚·B
        /// </summary>
        /// <param name="Manager">
        /// ˆ—‘ÎÛ‚É‚Ä—LŒø‚ÈŠÇ—ƒT[ƒo‚Ìî•ñ‚ğÔ‚µ‚Ü‚·B
        /// </param>
        /// <param name="VMServerManager">
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾ŠÇ—ƒT[ƒo¨î•ñB
        /// </param>
        /// <param name="VMServerMachine">
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾‹@õî•ñB
        /// </param>
        public RemoveVMServer
            (
                Manager manager, Manager vmServerManager,
                Machine vmServerMachine
            )
            : base(manager, VMwareOperation.GetTimeout("RemoveVMServer", TIMEOUT))
        {
            targetEsx = vmServerManager;
            targetMachine = vmServerMachine;
            evacuatedTemplates = new List<VirtualMachine>();
        }

        /// <summary>
        /// ˆ—–{‘Ì
        /// </summary>
        /// <remarks>
        /// ˆ—“à—e‚½‚¾‚µAˆ—‚Ì”r‘¼§ŒäˆÈŠO‚ğ‚·‚é‚Æ‚±‚ë‚Å‚·B
        /// </remarks>
        protected override void WorkerImpl()
        {
            VMwareOperation.Trace.Log("called");

            Connection vmConn = GetConnection(this.Manager);
            this.ProgressPercentage = 5;

            // Captured before waiting on the locks. The same value is passed to ExtendTimeout once
            // both locks are held.
            DateTime startTime = DateTime.Now;

            lock (VMwareMutex.Machine)
            {
                lock (VMwareMutex.Template)
                {
                    ExtendTimeout(startTime);

                    HostSystem host = FindHostSystem(vmConn, targetEsx);
                    // Templates are collected before deletion, while the host still lists its
                    // virtual machines.
                    GetEvacuatedTemplates(host);
                    // The distributed switch check runs only for a connected host. A host in any
                    // other state skips it and goes straight to deletion.
                    if (host.RefreshConnectionState() == HostSystemConnectionState.connected)
                    {

				        DistributedVirtualSwitchBase[] dvs = DistributedVirtualSwitchBase.FindAll(vmConn);
                        DistributedVirtualPortgroup[] dvp = DistributedVirtualPortgroup.FindAll(vmConn);
                        // The host, all switches and all port groups are refreshed in one pack, so
                        // HostNetworkInfoObject builds from data fetched together.
                        ManagedObjectPack objects = new ManagedObjectPack(vmConn);
                       objects.Add(host);
                        Array.ForEach(dvs, objects.Add);
                        Array.ForEach(dvp, objects.Add);
                        objects.RefreshAll();
                        HostNetworkInfoObject network = new HostNetworkInfoObject(host.NetworkInfo, dvs, dvp);
                        // Any distributed switch on the host stops the removal with an error
                        // naming the first switch, and nothing has been deleted at that point.
                        if (network.HostDvSwitches.Length != 0)
                        {
                            throw new OperationException(
                                string.Format(Resource.VMServerHasDvSwitch, VMServerMachine.Name, network.HostDvSwitches[0].DvSwitch.Name)
                                );
                        }
                    }
                    ComputeResource cr = host.GetParentComputeResource();
                    // A host inside a cluster is destroyed on its own. A standalone host is
                    // removed by destroying its compute resource.
                    if (cr.IsClusterComputeResource)
                    {
                        Delete(host);
                    }
                    else
                    {
                        Delete(cr);
                    }
                    WaitForEvacuatedTemplates(host);

                    CmdbUtility.DeleteVMServer(targetMachine, this.Manager, new NotifyMessageDelegate(this.NotifyMessage));
                }
            }
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok");
        }


        /// <summary>
        /// Disconnects first unless the host is already disconnected, then destroys it. Both tasks
        /// are waited on in order.
        /// </summary>
        private void Delete(HostSystem host)
        {
            // to avoid unable to remove error state VMServer
            HostSystemConnectionState state = host.RefreshConnectionState();
            if (state != HostSystemConnectionState.disconnected)
            {
                Task t = host.DisconnectHost();
                WaitFor(t);
            }
            this.ProgressLimit = 90;
            Task r = host.Destroy();
            WaitFor(r);
        }

        private void Delete(ComputeResource cr)
        {
            // The standalone compute resource is destroyed directly, with no disconnect step.
            this.ProgressLimit = 90;
            Task r = cr.Destroy();
            WaitFor(r);
        }

        /// <summary>
        /// Nothing is collected when ValidateManagerVersion50Under returns true. A template is
        /// skipped if any of its datastores has a null Host list or fewer than 2 mounting hosts.
        /// Example: a template only on a datastore mounted by 3 hosts is added, but one that also
        /// uses a datastore mounted by 1 host is skipped.
        /// </summary>
        private void GetEvacuatedTemplates(HostSystem host)
        {
            if (host.Conn.ValidateManagerVersion50Under(host.Conn.ServiceContent.about))
            {
                return;
            }
            foreach (VirtualMachine vm in host.GetVirtualMachines())
            {
                if (!vm.Template)
                {
                    continue;
                }
                Datastore usedDs = null;
                foreach (Datastore ds in vm.GetAssociatedDatastores())
                {
                    ds.RefreshAll();
                    if (ds.Host == null || ds.Host.Length < 2)
                    {
                        usedDs = ds;
                        break;
                    }
                }
                if (usedDs != null)
                {
                    VMwareOperation.Trace.Log(vm.Name + " used the local datastore : " + usedDs.DatastoreInfo.name);
                    continue;
                }
                VMwareOperation.Trace.Log("Evacuated template name : " + vm.Name);
                evacuatedTemplates.Add(vm);
            }
        }

        /// <summary>
        /// With no tracked templates nothing is waited for. Otherwise the watcher gets
        /// ReregisterTemplateTimeout seconds, 30 by default, so 30 × 1000 = 30000 ms. A failed wait
        /// is only logged and notified, and it returns without re-registering, so the removal
        /// itself still succeeds.
        /// </summary>
        private void WaitForEvacuatedTemplates(HostSystem host)
        {
            int count = evacuatedTemplates.Count;
            if (count < 1)
            {
                return;
            }

            try
            {
                int seconds = RegistryUtility.TryGetDword("ReregisterTemplateTimeout", 30);
                WaitFor(new ReregisterTemplateWatcher(host, evacuatedTemplates.ToArray()), seconds * 1000);
            }
            catch (Exception ex)
            {
                string message = String.Format(Resource.WaitForReregisterTemplateFailed, ex.Message);
                VMwareOperation.Trace.Log(message);
                NotifyMessage(message);
                return;
            }

            DateTime startTime = DateTime.Now;
            // WorkerImpl already holds VMwareMutex.Template when this runs. C# locks can be
            // re-entered by the same thread, so this nested lock does not block.
            lock (VMwareMutex.Template)
            {
                ExtendTimeout(startTime);
                foreach (VirtualMachine vm in evacuatedTemplates)
                {
                    ReregisterTemplate(vm, host, targetEsx);
                }
            }
        }
    }

}
