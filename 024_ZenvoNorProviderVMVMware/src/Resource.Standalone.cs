/*
 * Adds to the one shared Resource class, through partial, the texts of standalone ESX work: power
 * and datastore checks, registrations, rollbacks, replicas, and the virtual switches and port
 * groups that are made. Every property returns a fixed string whose numbered slots a caller fills
 * with a format call.
 */
namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The texts of the moves and failovers of VMs between standalone ESX hosts.
    /// </summary>
    internal static partial class Resource
    {
        internal static string VMPowerStatusOn { get { return "The virtual machine {0} is powered on."; } }
        internal static string NotSupportStorageMigration { get { return "A move to another datastore is not supported between standalone VM servers."; } }
        internal static string VMServerNotFoundWithName { get { return "The VM server {0} was not found."; } }
        internal static string CanNotGetVMXPath { get { return "The configuration file of the virtual machine is not known."; } }
        /// <summary>
        /// Has the same text as DifferentDatastore; each is read by its own name, so editing one
        /// leaves the other as it is.
        /// </summary>
        internal static string VMSCanNotAccessVM { get { return "The VM server {0} does not mount every datastore of the virtual machine {1}."; } }
        internal static string AnotherEsxHasVm { get { return "Another VM server has the virtual machine {0} registered."; } }
        /// <summary>
        /// The slot follows the colon, so the caller passes the text of the failure.
        /// </summary>
        internal static string RollbackFailed { get { return "The rollback failed: {0}"; } }
        internal static string VMServerNotFoundManageVM { get { return "No single VM server holds the virtual machine {0}."; } }
        internal static string FailoverSrcNotDown { get { return "The VM server {0} still answers; its virtual machines are not failed over."; } }
        internal static string NotSupportedByNFS { get { return "The virtual machine {0} is on an NFS datastore, which a failover does not support."; } }
        /// <summary>
        /// Has no slot, so a format call with extra arguments returns it unchanged.
        /// </summary>
        internal static string SemaphoreTimeout { get { return "Waiting for another operation of its kind to end took too long."; } }
        internal static string VMServerNotDisconnected { get { return "The VM server {0} is not disconnected."; } }
        /// <summary>
        /// Both slots take VM servers.
        /// </summary>
        internal static string VMServerNotInSameDatacenter { get { return "The VM servers {0} and {1} are not in one datacenter."; } }
        internal static string FoundVmReused { get { return "A virtual machine named {0} exists already; it is used again."; } }
        /// <summary>
        /// Same text as VMNameInUse, while FoundVmReused covers the case where the existing machine
        /// is used again.
        /// </summary>
        internal static string DuplicateVMName { get { return "A virtual machine named {0} exists already."; } }
        internal static string VmHasNoSnapshot { get { return "The virtual machine {0} has no snapshot."; } }
        internal static string SnapshotPowerStatusOff { get { return "The snapshot {0} was not taken while the virtual machine was powered off."; } }
        internal static string CanNotCreateReplicaFromIndependentDisk { get { return "A replica cannot be made from a virtual machine with an independent disk."; } }
        internal static string VMCannotCopyReplica { get { return "The virtual machine {0} is not a replica."; } }
        internal static string SameBaseNameReplicaExists { get { return "The replica {0} of the same base exists already."; } }
        /// <summary>
        /// {0} is the switch, and {1} and {2} fill "on {1} of {2}" in that order.
        /// </summary>
        internal static string VirtualSwitchAdded { get { return "The virtual switch {0} was made on {1} of {2}."; } }
        internal static string PortGroupAdded { get { return "The port group {0} was made on the virtual switch {1}."; } }
    }
}
