/*
 * Holds the NetApp provider's log and message texts as compile-time string constants, most of them
 * composite formats for string.Format. The Trace formats take Start or End as {0}, as the
 * operations in ManagerOperations pass them, while the error texts take names, addresses or serial
 * numbers. The Resources class below derives from PlugInResources so that code in
 * ZenvoNor.Provider.NetApp can reach these constants as Resources followed by the constant's name.
 */
namespace ZenvoNor.Provider.NetApp.Properties
{
    /// <summary>Texts of the NetApp provider: its names, trace lines, errors and warnings.</summary>
    internal class PlugInResources
    {
        /// <summary>
        /// Start and End are the {0} of the Trace formats and mark the two ends of an operation in
        /// the debug log.
        /// </summary>
        internal const string Start = "Start";
        internal const string End = "End";
        /// <summary>
        /// ModifyManager writes this text into the manager's ProductName.
        /// </summary>
        internal const string NetAppStorage = "NetApp";
        internal const string DiaskArrayCommunicateError = "The filer at {0} does not answer.";
        internal const string ErrorDiskArrayAlreadyExist = "A filer with serial number {0} is already registered.";
        internal const string ErrorDiskVolumeCreateIsRetryOver = "The volume was not found on the filer after it was created.";
        internal const string ErrorIllegalParameter = "The parameter {0} is not valid.";
        /// <summary>
        /// Arguments go address first and serial number second, although {1} is printed before {0}.
        /// </summary>
        internal const string ErrorInvalidDiskArray = "Another filer (serial number {1}) answers at {0}.";
        /// <summary>
        /// ConfigureStorage formats this with a profile's Name, both for the debug log and for the
        /// error event.
        /// </summary>
        internal const string ErrorInvalidSettingDiskVolume = "The disk volume setting of {0} is not valid.";
        internal const string ErrorManagerAlreadyExist = "A manager of type {0} is already registered.";
        internal const string ErrorNameNotSpecified = "No volume name is given.";
        internal const string ErrorNotExistDiskArray = "The filer does not exist in the configuration database.";
        internal const string ErrorNotExistDiskVolume = "Volume {0} does not exist in the configuration database.";
        internal const string ErrorONTAPI = "The ONTAPI call {0} failed: {1}";
        internal const string ErrorStoragePoolNotExist = "The aggregate does not exist on the filer.";
        internal const string TraceAddDiskArray = "AddDiskArray {0}";
        internal const string TraceAddManager = "AddManager {0}";
        internal const string TraceAddStorage = "AddStorage {0}";
        /// <summary>
        /// The export trace lines take the volume as {0} and the export target as {1}.
        /// </summary>
        internal const string TraceAlreadyConnectedDiskVolume = "Volume {0} is already exported to {1}.";
        internal const string TraceAlreadyDisconnectedDiskVolume = "Volume {0} is not exported to {1}.";
        internal const string TraceBindDiskVolume = "BindDiskVolume {0}";
        internal const string TraceChangeManagedDiskVolume = "Volume {0} is managed again.";
        internal const string TraceCollectAll = "CollectAll {0}";
        internal const string TraceCollectManager = "CollectManager {0}";
        internal const string TraceCollectStorage = "CollectStorage {0}";
        internal const string TraceConfigureStorage = "ConfigureStorage {0}";
        internal const string TraceConnectedDiskVolume = "Volume {0} exported to {1}.";
        internal const string TraceDeletePendingDiskVolume = "Volume {0} is marked for deletion.";
        internal const string TraceDisconnectedDiskVolume = "Volume {0} no longer exported to {1}.";
        internal const string TraceDiskVolumeBound = "Volume {0} ({1}) created.";
        internal const string TraceDiskVolumeUnbound = "Volume {0} ({1}) destroyed.";
        internal const string TraceGetDiskVolume = "GetDiskVolume {0}";
        internal const string TraceGetStoragePool = "GetStoragePool {0}";
        internal const string TraceModifyDiskArray = "ModifyDiskArray {0}";
        internal const string TraceModifyManager = "ModifyManager {0}";
        /// <summary>
        /// Formatted with the operation's Name when a thread abort is turned into a canceled
        /// completion.
        /// </summary>
        internal const string TraceOperationCanceled = "The operation {0} was canceled.";
        internal const string TraceRefreshAll = "RefreshAll {0}";
        internal const string TraceRefreshHardware = "RefreshHardware {0}";
        internal const string TraceRemoveDiskArray = "RemoveDiskArray {0}";
        internal const string TraceRemoveManager = "RemoveManager {0}";
        internal const string TraceRemoveStorage = "RemoveStorage {0}";
        internal const string TraceUnbindDiskVolume = "UnbindDiskVolume {0}";
        /// <summary>
        /// {0} carries the reason the filer's access control cannot be used.
        /// </summary>
        internal const string WarningUnabletoAccessControl = "Access control of the filer cannot be used: {0}";
    }
}

namespace ZenvoNor.Provider.NetApp
{
    /// <summary>The NetApp provider's texts under the name most of its files give them.</summary>
    internal class Resources : Properties.PlugInResources
    {
    }
}
