/*
 * Moves a VM host's compute resource into the host folder of a datacenter picked by name, then
 * records the new physical group in the database. The host and its parent compute resource are
 * found first. The destination datacenter is looked up next, and the operation throws when it is
 * missing. Under the Datacenter, Machine and Template locks, taken in that order, the host's
 * current datacenter is compared with the destination. The move and the database update happen
 * only when they differ. A host already in the destination leaves everything unchanged and still
 * finishes at 100.
 */
using VimApi;
using ZenvoNor.Model;
using ZenvoNor.Provider.VM.VMware;
namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// VmMserver‚ğˆÚ“®‚·‚éƒNƒ‰ƒX‚Å‚·B
    /// </summary>
    public class MoveVMServer : EntityOperation, IMoveVMServer
    {
        /// <summary>
        /// ƒ^ƒCƒ€ƒAƒEƒg‚Ì’l [•bw’è]
        /// </summary>
        private const int TIMEOUT = 260;
        /// <summary>
        /// Filled only when a move happens. It holds the datacenter the database had for the
        /// machine before the exchange.
        /// </summary>
        private PhysicalGroup current;
        private Manager targetEsx;
        private Machine targetMachine;
        private PhysicalGroup destination;

        /// <summary>
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾ŠÇ—ƒT[ƒo¨î•ñ‚ğæ“¾‚·‚é
        /// </summary>
        public Manager VMServerManager { get { return targetEsx; } }

        /// <summary>
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'‚ª“Ç‚İZ‚ñ‚¾‹@õî•ñ‚ğæ“¾‚·‚é
        /// </summary>
        public Machine VMServerMachine { get { return targetMachine; } }

        /// <summary>
        /// ˆÚ“®æî•ñ‚ğæ“¾‚·‚é
        /// </summary>
        public PhysicalGroup Datacenter { get { return destination; } }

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
        /// <param name="DestinationDir">
        /// ˆ—‘ÎÛ‚Ì'VMƒz[ƒXŠÇ—ƒT[ƒo'i‚½‚¾‚µdatacenterî•ñj‚ğ“n‚µ‚Ü‚·B
        /// </param>
        public MoveVMServer
            (
                Manager manager, Manager vmServerManager,
                Machine vmServerMachine, PhysicalGroup datacenter
            )
            : base(manager, VMwareOperation.GetTimeout("MoveVMServer", TIMEOUT))
        {
            targetEsx = vmServerManager;
            targetMachine = vmServerMachine;
            destination = datacenter;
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

            HostSystem host = FindHostSystem(vmConn, targetEsx);
            // The parent compute resource, not the host itself, is what MoveIntoFolder receives
            // later.
            ComputeResource cr = host.GetParentComputeResource();

            // The lookup is by destination.Name. A null result throws before any lock is taken or
            // anything is moved.
            Datacenter destDataCenter = ZenvoNor.Provider.VM.VMware.Datacenter.FindByName(vmConn, destination.Name);
            if (null == destDataCenter)
            {
                throw new OperationException("Could not specified Datacenter");
            }
            destDataCenter.RefreshName();

            Folder destFolder = Folder.GetHostFolder(destDataCenter);
            this.ProgressLimit = 80;
            // The Datacenter, Machine and Template locks are nested in a fixed order.
            // RemoveVMServer takes Machine and then Template, which matches this relative order.
            lock (VMwareMutex.Datacenter)
            {
                lock (VMwareMutex.Machine)
                {
                    lock (VMwareMutex.Template)
                    {
                        // The current parent datacenter is read inside the locks, so the
                        // comparison sees the state after competing operations release them.
                        Datacenter parentDataCenter = ZenvoNor.Provider.VM.VMware.Datacenter.GetParentDatacenter(host);
                        parentDataCenter.RefreshName();
                        
                        // The datacenters are compared by their managed object reference values.
                        // Equal values mean the host is already in place, and no task is started.
                        if (parentDataCenter.Self.Value != destDataCenter.Self.Value)
                        {
                                Task t = destFolder.MoveIntoFolder(new ManagedEntity[] { cr });
                                WaitFor(t);

                                //Œ»İ‚Ì•¨—ƒf[ƒ^ƒZƒ“ƒ^[‚ğæ“¾‚·‚é
                                current = DbUtil.GetDatacenterByMachine(targetMachine);
                                VMwareOperation.Trace.Log(string.Format("move from {0} to {1}.", parentDataCenter.Name, destDataCenter.Name));
                                // The database is changed only after WaitFor returns for the move
                                // task, so a failed move leaves the stored physical group as it
                                // was.
                                DbUtil.ExchangePhysicalGroup(targetMachine, current, destination);
                        }
                    }
                }
            }
            this.ProgressPercentage = 100;
            VMwareOperation.Trace.Log("ok");
        }
    }
}
