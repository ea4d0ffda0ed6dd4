/*
 * Constant names, trace texts, errors and warnings for the Symmetrix provider. The format texts
 * take their values through numbered placeholders with string.Format.
 */
namespace ZenvoNor.Provider.Symmetrix
{
    /// <summary>Texts of the Symmetrix provider: its names, trace lines, errors and warnings.</summary>
    internal static class Resources
    {
        internal const string Start = "Start";
        internal const string End = "End";
        /// <summary>
        /// Plain kind names with no placeholders, unlike the format texts below.
        /// </summary>
        internal const string Symmetrix = "Symmetrix";
        internal const string DiskController = "DiskController";
        internal const string DiskVolume = "DiskVolume";
        internal const string HBA = "HBA";
        internal const string ErrRetryTimeout = "The SYMCLI command did not succeed within its retries.";
        internal const string ErrorAnalyzeFailed = "The SYMCLI output could not be analyzed: {0}";
        internal const string ErrorCooperating = "The configuration database and the Symmetrix do not agree.";
        /// <summary>
        /// {0} takes the SYMCLI exit code.
        /// </summary>
        internal const string ErrorID = "SYMCLI exit code {0}";
        internal const string ErrorInvalidSettingDiskVolume = "The disk volume setting of {0} is not valid.";
        internal const string ErrorManagerAlreadyExist = "A manager of type {0} is already registered.";
        internal const string ErrorManagerNotFound = "The manager is not registered.";
        internal const string ErrorStorageCollectIsRetryOver = "The storage collection failed after all retries.";
        internal const string ErrorSymcliOperationFailed = "The SYMCLI operation failed. ({0})";
        /// <summary>
        /// The traced form of ErrorSymcliOperationFailed: {0} takes a name and {1} the same detail
        /// that the untraced text puts in {0}.
        /// </summary>
        internal const string ErrorSymcliOperationFailedTraceEnd = "{0}: the SYMCLI operation failed. ({1})";
        internal const string TraceAddDevicePort = "Device port {0} added.";
        internal const string TraceAddDiskController = "Disk controller {0} added.";
        internal const string TraceAddDiskVolume = "Disk volume {0} added.";
        internal const string TraceAddHba = "HBA {0} added.";
        /// <summary>
        /// Operation traces with one placeholder, the same shape as the storage provider's trace
        /// formats that take Start or End.
        /// </summary>
        internal const string TraceAddManager = "AddManager {0}";
        internal const string TraceAddStorage = "AddStorage {0}";
        /// <summary>
        /// {0} is the disk volume and {1} what it is connected to; the other connected and
        /// disconnected volume texts keep this order.
        /// </summary>
        internal const string TraceAlreadyConnectedDiskVolume = "Disk volume {0} is already connected to {1}.";
        internal const string TraceAlreadyDisconnectedDiskVolume = "Disk volume {0} is already disconnected from {1}.";
        internal const string TraceChangeDeletePendingDiskVolume = "Disk volume {0} is marked for deletion.";
        internal const string TraceChangeManagedDiskVolume = "Disk volume {0} is managed again.";
        internal const string TraceChangeManagedHba = "HBA {0} is managed again.";
        internal const string TraceCollectAll = "CollectAll {0}";
        internal const string TraceCollectManager = "CollectManager {0}";
        internal const string TraceCollectStorage = "CollectStorage {0}";
        internal const string TraceConfigureStorage = "ConfigureStorage {0}";
        internal const string TraceConnectedDiskVolume = "Disk volume {0} connected to {1}.";
        /// <summary>
        /// Here {0} is the disk controller and {1} the HBA.
        /// </summary>
        internal const string TraceConnectedHBA = "Disk controller {0} connected to HBA {1}.";
        /// <summary>
        /// Both placeholders come before the verb, joined by a space. For example, string.Format
        /// with "HBA" and "h1" gives "HBA h1 is pending deletion."
        /// </summary>
        internal const string TraceDeletePending = "{0} {1} is pending deletion.";
        internal const string TraceDeletePendingDiskVolume = "Disk volume {0} deleted (it was pending deletion).";
        internal const string TraceDeletePendingHba = "HBA {0} deleted (it was pending deletion).";
        /// <summary>
        /// Three placeholders: the item in {0}, then {1} with {2} in parentheses after it. The disk
        /// controller and disk volume deletion texts follow the same layout.
        /// </summary>
        internal const string TraceDeletedDevicePort = "Device port {0} of {1} ({2}) deleted.";
        /// <summary>
        /// Two placeholders: {0} followed by {1} in parentheses.
        /// </summary>
        internal const string TraceDeletedDiskArray = "Disk array {0} ({1}) deleted.";
        internal const string TraceDeletedDiskController = "Disk controller {0} of {1} ({2}) deleted.";
        internal const string TraceDeletedDiskVolumeInDiskController = "Disk volume {0} of {1} ({2}) deleted.";
        internal const string TraceDisconnectedDiskVolume = "Disk volume {0} disconnected from {1}.";
        /// <summary>
        /// {0} and {1} follow "Execute:" separated by one space, for example a command and its
        /// arguments.
        /// </summary>
        internal const string TraceExecuteCmd = "Execute: {0} {1}";
        /// <summary>
        /// {0} is the item that is missing and {1} where it was looked for.
        /// </summary>
        internal const string TraceIsNot = "The {0} is not in the {1}.";
        internal const string TraceModifyManager = "ModifyManager {0}";
        internal const string TraceNotConnectWithDiskArray = "Disk array {0} is not connected.";
        internal const string TraceNotConnectWithDiskController = "Disk controller {0} is not connected.";
        internal const string TraceOperationCanceled = "The operation {0} was canceled.";
        internal const string TraceRefreshAll = "RefreshAll {0}";
        internal const string TraceRefreshHardware = "RefreshHardware {0}";
        internal const string TraceRemoveManager = "RemoveManager {0}";
        internal const string TraceRemoveStorage = "RemoveStorage {0}";
        /// <summary>
        /// {0} takes the HBAs as one already-formatted string.
        /// </summary>
        internal const string WarningUnabletoAccessControl = "Access control is set on the disk array for HBAs that no managed machine holds: {0}";
    }
}
