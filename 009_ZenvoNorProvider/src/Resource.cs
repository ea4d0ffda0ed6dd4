/*
 * Holds fixed English texts as static read-only properties, each returning the same literal on
 * every read. Texts with braces are composite format strings for string.Format: each {n} needs an
 * argument at that position, and passing fewer arguments than the highest index requires throws a
 * FormatException. The texts without braces are complete messages and are used as they stand.
 */
namespace ZenvoNor.Provider
{
    /// <summary>
    /// The provider base's texts: the default messages of its exceptions, the cost reservation's trace lines and the form in which
    /// the debug log names a model ({0} kind, {1} name, {2} identifier).
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// Example: kind Machine, name vm01 and identifier 7 give Machine[vm01(7)].
        /// </summary>
        internal static string ModelStringFormat { get { return "{0}[{1}({2})]"; } }
        /// <summary>
        /// The _Default texts take no arguments; CmdbOperationException_WithDetail is the one
        /// exception text that takes one, the detail as {0}.
        /// </summary>
        internal static string OperationException_Default { get { return "The operation failed."; } }
        internal static string InvalidStateException_Default { get { return "The target is not in a state that allows the operation."; } }
        internal static string InvalidVMException_Default { get { return "The virtual machine is not in a state that allows the operation."; } }
        internal static string InvalidVMServerException_Default { get { return "The virtual machine server is not in a state that allows the operation."; } }
        internal static string InvalidTemplateException_Default { get { return "The template is not in a state that allows the operation."; } }
        internal static string ConnectionException_Default { get { return "Could not connect to the target."; } }
        internal static string TargetNotRespondingException_Default { get { return "The target does not respond."; } }
        internal static string CertificationException_Default { get { return "The target refused the account or password."; } }
        internal static string CmdbOperationException_Default { get { return "The configuration database operation failed."; } }
        internal static string CmdbOperationException_WithDetail { get { return "The configuration database operation failed: {0}"; } }
        internal static string CmdbReservationException_Default { get { return "The resources could not be reserved in the configuration database."; } }
        internal static string AddressConflictException_Default { get { return "The MAC address or IP address is already used in the datacenter."; } }
        internal static string DuplicateNameException_Default { get { return "The name is already used."; } }
        internal static string OperationRequestException_Default { get { return "The operation request is not valid."; } }
        internal static string OperationInternalException_Default { get { return "An internal error occurred in the operation."; } }
        /// <summary>
        /// {0} is the number of VM servers in the table, so 3 gives "Reservation table: 3 VM
        /// servers."
        /// </summary>
        internal static string ReservationTableCount { get { return "Reservation table: {0} VM servers."; } }
        /// <summary>
        /// Arguments in order: {0} VM, {1} its cost, {2} VM server, {3} capacity, {4} reserved, {5}
        /// active VMs; the failing text below takes the same six in the same order.
        /// </summary>
        internal static string CostReservation_ReservedVM { get { return "Reserved VM {0} (cost {1}) on {2}: capacity {3}, reserved {4}, active VMs {5}."; } }
        internal static string CostReservation_FailedToReserveVM { get { return "Could not reserve VM {0} (cost {1}) on {2}: capacity {3}, reserved {4}, active VMs {5}."; } }
        /// <summary>
        /// The same as the VM texts without the VM, so every index shifts down by one: {0} cost,
        /// {1} server, {2} capacity, {3} reserved, {4} active VMs.
        /// </summary>
        internal static string CostReservation_Reserved { get { return "Reserved cost {0} on {1}: capacity {2}, reserved {3}, active VMs {4}."; } }
        internal static string CostReservation_FailedToReserve { get { return "Could not reserve cost {0} on {1}: capacity {2}, reserved {3}, active VMs {4}."; } }
        /// <summary>
        /// Release texts report only the reserved total, with no capacity or active VMs: {0} VM,
        /// {1} cost, {2} server, {3} reserved; the plain release below drops the VM and shifts down
        /// by one.
        /// </summary>
        internal static string CostReservation_UnreservedVM { get { return "Released VM {0} (cost {1}) on {2}: reserved {3}."; } }
        internal static string CostReservation_Unreserved { get { return "Released cost {0} on {1}: reserved {2}."; } }
        /// <summary>
        /// {0} is the released cost, {1} the VM, {2} its cost, {3} the server and {4} the reserved
        /// total.
        /// </summary>
        internal static string CostReservation_UnreservedAndReservedVM { get { return "Released cost {0} and reserved VM {1} (cost {2}) on {3}: reserved {4}."; } }
        /// <summary>
        /// The Cmdb_ texts trace a CMDB job between Cmdb_Start and Cmdb_End; those with only {0}
        /// take the model being worked on.
        /// </summary>
        internal static string Cmdb_Start { get { return "CMDB job started."; } }
        internal static string Cmdb_End { get { return "CMDB job ended."; } }
        internal static string Cmdb_StartCreate { get { return "Creating {0}."; } }
        internal static string Cmdb_StartDelete { get { return "Deleting {0}."; } }
        internal static string Cmdb_StartUpdate { get { return "Updating {0}."; } }
        internal static string Cmdb_Created { get { return "Created {0}."; } }
        internal static string Cmdb_Deleted { get { return "Deleted {0}."; } }
        internal static string Cmdb_Updated { get { return "Updated {0}."; } }
        internal static string Cmdb_SkipUpdate { get { return "{0} is unchanged."; } }
        /// <summary>
        /// {0} is the lower model and {1} the upper one it is connected to or disconnected from.
        /// </summary>
        internal static string Cmdb_Connected { get { return "Connected {0} to {1}."; } }
        internal static string Cmdb_Disconnected { get { return "Disconnected {0} from {1}."; } }
        internal static string Cmdb_FakeConnect { get { return "{0} stays where it is: its update is excluded."; } }
        internal static string Cmdb_FakeDisconnect { get { return "{0} stays connected: the update covers only a part."; } }
        /// <summary>
        /// {0} is the model and {1} the mark it gets.
        /// </summary>
        internal static string Cmdb_Marked { get { return "Marked {0} as {1}."; } }
        internal static string Cmdb_RecoveredFromLostOrPending { get { return "{0} is found again."; } }
        internal static string Cmdb_FailedToReserve { get { return "Could not reserve {0}: another job is changing it."; } }
        internal static string Cmdb_SkipDeleteInUse { get { return "{0} is in use and is not deleted."; } }
        internal static string Cmdb_SkipDeleteNotDeletable { get { return "{0} is still related elsewhere and is not deleted."; } }
        internal static string Cmdb_DeleteGarbageVM { get { return "Deleting {0}, which no VM server holds any more."; } }
        internal static string Cmdb_SkipDeleteGarbageVM { get { return "{0}, which no VM server holds any more, is reserved by another job and is not deleted."; } }
        /// <summary>
        /// {0} is the VM that was looked for and {1} the VM server it was looked for on.
        /// </summary>
        internal static string Cmdb_PartialUpdate_Missing_VM { get { return "The virtual machine {0} was not found on the VM server {1}."; } }
        internal static string Cmdb_PartialUpdate_Missing_VMServer { get { return "The VM server {0} was not found in the datacenter {1}."; } }
        /// <summary>
        /// {0}({1}) is the VM server as it stands and {2}({3}) the one that would replace it.
        /// </summary>
        internal static string Cmdb_NotUpdatedInUse_VMServerManagerChanged { get { return "The VM server {0} ({1}) is in use and is not replaced by {2} ({3})."; } }
        internal static string Cmdb_NotDeletedLost_VM { get { return "The virtual machine {0} is lost but in use, so it is not deleted."; } }
        internal static string Cmdb_NotDeletedLost_VMServer { get { return "The VM server {0} is lost but in use, so it is not deleted."; } }
        internal static string Cmdb_NotDeletedInUse_MasterVM { get { return "The virtual machine {0} is the master VM of the template {1}, so it is not deleted."; } }
        /// <summary>
        /// {0} is the VM, {1} the template and {2} the image.
        /// </summary>
        internal static string Cmdb_NotDeletedInUse_MasterReplicaVM { get { return "The virtual machine {0} is the master replica VM of the template {1} (image {2}), so it is not deleted."; } }
        /// <summary>
        /// {0} is the resource pool and {1} what it lacks.
        /// </summary>
        internal static string ResourcePool_NotEnoughResources { get { return "The resource pool {0} does not have enough resources: {1}."; } }
        /// <summary>
        /// Seven arguments, the most of any text: {0} is the released cost, then VM, cost, server,
        /// capacity, reserved and active VMs as {1} to {6}.
        /// </summary>
        internal static string CostReservation_UnreservedButFailedToReserveVM { get { return "Released cost {0} but could not reserve VM {1} (cost {2}) on {3}: capacity {4}, reserved {5}, active VMs {6}."; } }
    }
}
