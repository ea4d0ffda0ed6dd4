/*
 * Holds the SMI-S provider's log and message texts as compile-time string constants, most of them
 * composite formats for string.Format. As a static class in ZenvoNor.Provider.Smis, it is reached
 * as Resources from the provider's operations, among them MaskingOperationBase, AddStorage,
 * RemoveStorage and InvokeStatusWatcher. The Trace formats take Start, End or an object name as
 * {0}; the error texts take addresses, names or the array's own error details.
 */
namespace ZenvoNor.Provider.Smis
{
    /// <summary>Texts of the SMI-S provider: its names, trace lines, errors and warnings.</summary>
    internal static class Resources
    {
        /// <summary>
        /// Start and End fill the {0} of the Trace formats, such as the TraceFormat that a masking
        /// operation logs at its start and end.
        /// </summary>
        internal const string Start = "Start";
        internal const string End = "End";
        /// <summary>
        /// Gather compares a DiskArray's Type with this text, and only arrays carrying it are
        /// masked.
        /// </summary>
        internal const string SmisStorage = "SMI-S storage";
        /// <summary>
        /// InvokeStatusWatcher puts this text into its TimeoutException when the deadline passes
        /// before the job ends.
        /// </summary>
        internal const string ErrorConfirmTimeout = "The array's job did not end within the time allowed.";
        internal const string ErrorCooperating = "The configuration database and the SMI-S provider do not agree.";
        internal const string ErrorIllegalParameter = "The parameter {0} is not valid.";
        internal const string ErrorInvalidSettingDiskVolume = "The disk volume setting of {0} is not valid.";
        internal const string ErrorManagerAlreadyExist = "An SMI-S provider at {0} is already registered.";
        internal const string ErrorManagerConnectFailed = "The SMI-S provider at {0} cannot be reached.";
        internal const string ErrorNameNotSpecified = "No name is given.";
        internal const string ErrorNotExistDiskArray = "The disk array is not registered.";
        /// <summary>
        /// Gather formats this with the profile's Name when the volume is not on the target array.
        /// </summary>
        internal const string ErrorNotExistDiskVolume = "Disk volume {0} does not exist.";
        internal const string ErrorNotExistProfile = "The SMI-S provider has no {0}.";
        /// <summary>
        /// {0} is the missing service and {1} the element that lacks it, so callers pass the
        /// service name first although it is printed second; MaskingOperationBase passes
        /// "Controller Configuration Service" and the array's Name.
        /// </summary>
        internal const string ErrorNotExistService = "{1} has no {0}.";
        internal const string ErrorOperationResultNoData = "The array's answer names no element.";
        internal const string ErrorStoragePoolNotExist = "The storage pool does not exist.";
        internal const string ErrorUrlScheme = "The URL {0} is neither http nor https.";
        internal const string SMIS_AuthError = "The SMI-S provider refused the user name or password.";
        internal const string SMIS_CommunicationError = "The SMI-S provider cannot be reached ({0}).";
        /// <summary>
        /// InvokeStatusWatcher fills {0} with the job's error description followed by its state in
        /// brackets.
        /// </summary>
        internal const string SMIS_OperationError = "The SMI-S operation failed: {0}";
        internal const string SMIS_UnknownError = "The SMI-S operation failed with an unknown code: {0}";
        internal const string TraceAddManager = "AddManager {0}";
        /// <summary>
        /// AddStorage and RemoveStorage return these two formats as their TraceFormat.
        /// </summary>
        internal const string TraceAddStorage = "AddStorage {0}";
        internal const string TraceRemoveStorage = "RemoveStorage {0}";
        internal const string TraceBindDiskVolume = "BindDiskVolume {0}";
        internal const string TraceCancelState = "Canceled: {0}";
        internal const string TraceChangeManagedDiskVolume = "Disk volume {0} is managed again.";
        internal const string TraceChangeManagedHba = "HBA {0} is managed again.";
        internal const string TraceCollectAll = "CollectAll {0}";
        internal const string TraceCollectManager = "CollectManager {0}";
        internal const string TraceCollectStorage = "CollectStorage {0}";
        internal const string TraceConfigureStorage = "ConfigureStorage {0}";
        internal const string TraceDeletedDiskArray = "Disk array {0} is no longer on {1}.";
        internal const string TraceDeletedDiskControllerSkip = "Disk controller {0} is still in use and was not deleted.";
        internal const string TraceDeletedHBASkip = "HBA {0} is still in use and was not deleted.";
        internal const string TraceDiskVolumeBound = "Disk volume {0} ({1}) created.";
        internal const string TraceDiskVolumeModifiedName = "Disk volume {0} renamed.";
        internal const string TraceDiskVolumeUnbound = "Disk volume {0} ({1}) deleted.";
        internal const string TraceGetDiskVolume = "GetDiskVolume {0}";
        internal const string TraceGetStoragePool = "GetStoragePool {0}";
        internal const string TraceModifyDiskVolume = "ModifyDiskVolume {0}";
        internal const string TraceModifyManager = "ModifyManager {0}";
        internal const string TraceNotResponseElement = "{0}: the answer has no {1}.";
        /// <summary>
        /// MaskingOperationBase formats this with the operation's Name when a thread abort is
        /// turned into a canceled completion.
        /// </summary>
        internal const string TraceOperationCanceled = "The operation {0} was canceled.";
        internal const string TraceRefreshAll = "RefreshAll {0}";
        internal const string TraceRefreshHardware = "RefreshHardware {0}";
        internal const string TraceRemoveManager = "RemoveManager {0}";
        internal const string TraceUnbindDiskVolume = "UnbindDiskVolume {0}";
        /// <summary>
        /// {0} carries the reason the array's access control cannot be used.
        /// </summary>
        internal const string WarningUnabletoAccessControl = "Access control of the disk array cannot be used: {0}";
    }
}
