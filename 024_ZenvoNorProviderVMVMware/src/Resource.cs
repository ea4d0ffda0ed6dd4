/*
 * Holds the provider's general texts, from API and connection failures to snapshot, move and guest
 * OS service messages. Every property returns a fixed literal, and the partial class is spread
 * over several files that each add one area's texts, so all are read as Resource.Name. Numbered
 * braces are composite-format slots that a caller fills in argument order, which need not match
 * their order in the sentence.
 */
namespace ZenvoNor.Provider.VM.VMware
{
    /// <summary>
    /// The VMware provider's texts.
    /// </summary>
    internal static partial class Resource
    {
        /// <summary>
        /// The slot after the colon takes the API failure's text.
        /// </summary>
        internal static string VimApiExecutionError { get { return "The VMware API call failed: {0}"; } }
        internal static string InvalidAccount { get { return "The account or password is not valid."; } }
        internal static string ManagerNotConnected { get { return "The manager {0} is not connected."; } }
        /// <summary>
        /// {0} takes the task that did not end.
        /// </summary>
        internal static string TaskTimeout { get { return "The task {0} did not end in time."; } }
        internal static string VMNotFound { get { return "The virtual machine {0} was not found on the manager."; } }
        internal static string VMServerNotConnected { get { return "The virtual machine server {0} is not connected."; } }
        /// <summary>
        /// {0} takes the VM and {1}, in parentheses, the task in progress.
        /// </summary>
        internal static string VMHasActiveTask { get { return "The virtual machine {0} has a task in progress ({1})."; } }
        internal static string VMServerNotFound { get { return "The virtual machine server {0} was not found on the manager."; } }
        internal static string DatacenterNotFound { get { return "No datacenter holds {0}."; } }
        internal static string InvalidManagerUrl { get { return "The virtual machine server does not answer at its address."; } }
        internal static string TemplateNotFound { get { return "The template {0} was not found on the manager."; } }
        /// <summary>
        /// {1} takes the heartbeat state that was expected.
        /// </summary>
        internal static string HeartbeatNotReached { get { return "The heartbeat of the virtual machine {0} is not {1}."; } }
        internal static string SnapshotNameNotSpecified { get { return "No snapshot name is given."; } }
        /// <summary>
        /// In the source the doubled backslash is one escaped character, so the text shows a single
        /// backslash: %, / or \.
        /// </summary>
        internal static string SnapshotNameNotEscaped { get { return "A snapshot name cannot hold %, / or \\."; } }
        internal static string SnapshotNotFound { get { return "The virtual machine {0} has no snapshot {1}."; } }
        /// <summary>
        /// Same slot order as SnapshotNotFound: VM first, snapshot second.
        /// </summary>
        internal static string SnapshotNameDuplicated { get { return "The virtual machine {0} already has a snapshot {1}."; } }
        internal static string TemplatConvertedError { get { return "{0} is no longer a template."; } }
        internal static string OperationTimeout { get { return "The operation {0} did not end in time."; } }
        internal static string ActiveVMExists { get { return "The VM server {0} has running virtual machines."; } }
        internal static string CannotRebootEsx { get { return "The VM server {0} is not connected and cannot be rebooted."; } }
        internal static string RebootNotSupported { get { return "The VM server {0} does not support a reboot."; } }
        /// <summary>
        /// Has no slot, so it carries no detail of the fault.
        /// </summary>
        internal static string InternalError { get { return "Internal error."; } }
        /// <summary>
        /// Shares its slots with ServiceStartupConfirmStart: {0} the machine and {1} after the
        /// colon.
        /// </summary>
        internal static string FailedWaitForOsServiceStarted { get { return "Waiting for the OS services of {0} to start failed: {1}"; } }
        internal static string NotFoundGuestOsAuthentication { get { return "No guest OS account of {0} was found."; } }
        internal static string ServiceStartupConfirmStart { get { return "Waiting for the OS services of {0} to start: {1}"; } }
        internal static string VMwareToolsNotInstalled { get { return "VMware Tools are not installed on {0}; its OS services are not checked."; } }
        internal static string VMwareToolsNotRunning { get { return "VMware Tools are not running on {0}; it is powered off."; } }
        /// <summary>
        /// {0} takes the program and {1} the machine whose guest runs it.
        /// </summary>
        internal static string GuestProgramTimeout { get { return "The program {0} in the guest of {1} did not end in time."; } }
        internal static string VMIsSuspended { get { return "The virtual machine {0} is suspended."; } }
        /// <summary>
        /// Three slots: {0} the request, then {1} and {2} side by side after the colon, separated
        /// only by a space.
        /// </summary>
        internal static string HttpRequestFailed { get { return "The request {0} failed: {1} {2}"; } }
        internal static string NicNotFound { get { return "The virtual machine {0} has no network adapter {1}."; } }
        internal static string NotSupportedColdAddNic { get { return "A network adapter cannot be added to a powered-off virtual machine."; } }
        /// <summary>
        /// Same text as DuplicateVMName in the standalone texts; each is edited separately.
        /// </summary>
        internal static string VMNameInUse { get { return "A virtual machine named {0} exists already."; } }
        internal static string StartCloneVM { get { return "Copying the virtual machine: {0}"; } }
        internal static string DatastoreNotSpecified { get { return "No datastore is specified."; } }
        internal static string DatastoreNotFound { get { return "The datastore {0} was not found."; } }
        /// <summary>
        /// The slot is in parentheses and takes the reason of the failed connection.
        /// </summary>
        internal static string EsxConnectionFailed { get { return "The VM server is not connected ({0})."; } }
        internal static string PowerStatusNotOn { get { return "The virtual machine {0} is not powered on."; } }
        internal static string OperationReason { get { return "The operation failed: {0}"; } }
        /// <summary>
        /// {0} takes the VM server and {1} the distributed switch it belongs to.
        /// </summary>
        internal static string VMServerHasDvSwitch { get { return "The VM server {0} is a member of the distributed switch {1}."; } }
        internal static string WaitForReregisterTemplateFailed { get { return "The templates of the removed VM server were not registered again: {0}"; } }
        /// <summary>
        /// NotSuportVm and NotSuportVersion keep their spelling, since callers use these exact
        /// names.
        /// </summary>
        internal static string NotSuportVm { get { return "The virtual machine {0} cannot be shut down for its move."; } }
        internal static string SscLinkedVM { get { return "The virtual machine {0} is a linked clone and cannot be moved to another datacenter."; } }
        internal static string SscReplicaVM { get { return "The virtual machine {0} is a replica and cannot be moved."; } }
        /// <summary>
        /// Has no slot; the VM's name is not part of the text.
        /// </summary>
        internal static string CanNotMoveOverDatacenterWithPowerOn { get { return "A powered-on virtual machine cannot be moved to another datacenter."; } }
        internal static string VMServerNotSupportedVMotion { get { return "The VM server {0} does not support vMotion."; } }
        internal static string VMServerCannotAccessDatastore { get { return "The VM server {0} cannot access the datastore {1}."; } }
        /// <summary>
        /// {0} takes the VM whose raw device mapping disk blocks the relocation.
        /// </summary>
        internal static string VMHasRawDisk { get { return "The virtual machine {0} has a raw device mapping disk and cannot be relocated."; } }
        internal static string NoDatastoreForVM { get { return "The VM server {0} has no accessible datastore."; } }
        internal static string ResourcePoolNotFound { get { return "The resource pool {0} was not found."; } }
        internal static string NotSuportVersion { get { return "The manager's version {0} does not support the operation."; } }
        /// <summary>
        /// The slots run out of order: the sentence shows {1} and {2} first and {0} last, yet a
        /// format call still takes the argument for {0} first.
        /// </summary>
        internal static string FailedToExecuteScript { get { return "The scenario {1} ended with the exit code {2} on {0}."; } }
        internal static string VimApiTooManySwitches { get { return "The VM server has too many virtual switches."; } }
        internal static string VimApiTooManyVMkernelPortGroups { get { return "The VM server has too many VMkernel port groups."; } }
        internal static string VimApiUnexpectedNullError { get { return "The VMware API answered no value."; } }
        internal static string ConfigureEsxLicenseFailed { get { return "The license of the VM server was not assigned: {0}"; } }
        /// <summary>
        /// {0} takes the network adapter that more than one profile names.
        /// </summary>
        internal static string NetworkProfileIndexTwice { get { return "More than one network profile is of the network adapter {0}."; } }
        /// <summary>
        /// Like FailedToExecuteScript, {1} comes before {0} in the sentence, while {0} stays the
        /// first argument.
        /// </summary>
        internal static string OsServiceNotRunning { get { return "The OS services {1} of {0} are not running."; } }
    }
}
