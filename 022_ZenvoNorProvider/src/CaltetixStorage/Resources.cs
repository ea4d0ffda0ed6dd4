/*
 * Holds the iStorage provider's texts as string constants and gives them out by name through a
 * ResourceManager whose lookup reads those constants by reflection. A caller can use either the
 * constant itself or ResourceManager.GetString with the constant's name. Callers fill the
 * placeholders with string.Format, and several texts use their arguments out of order. Settings
 * forwards to the shared provider settings, and Resources is an empty subclass that reaches the
 * same constants under a second name.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace ZenvoNor.Provider.CaltetixStorage.Properties
{
    /// <summary>
    /// Texts of the iStorage provider: its names, trace lines, errors and warnings, and the names of
    /// the arrays' RAID types (iSMSM_RaidType_XX) and physical disk types (iSMSM_PDType_XX), which
    /// ResourceManager finds by name.
    /// </summary>
    internal class PlugInResources
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every caller. It keeps no
        /// resource files and finds texts only through the overrides below.
        /// </summary>
        internal static readonly ResourceManager ResourceManager = new TextResourceManager();

        /// <summary>Looks a text up by its name among these constants; null when there is none.</summary>
        private class TextResourceManager : ResourceManager
        {
            public override string GetString(string name, CultureInfo culture)
            {
                // Searches only PlugInResources' own static non-public fields, matching the name
                // exactly and case-sensitively; internal constants count as non-public for
                // reflection. The culture is never used, so every culture gets the same text.
                // Example: "iSMSM_PDType_03" yields "SSD", while "iSMSM_PDType_05" finds no field
                // and yields null.
                FieldInfo field = typeof(PlugInResources).GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
                // A const field has no instance, so null is passed as the target.
                return field == null ? null : (string)field.GetValue(null);
            }

            public override string GetString(string name)
            {
                // The overload without a culture goes through the same field lookup, so both
                // overloads give the same text for a name.
                return GetString(name, null);
            }
        }

        internal const string Start = "Start";
        internal const string End = "End";
        internal const string iSM = "iSM";
        internal const string HBA = "HBA";
        internal const string DiskVolume = "DiskVolume";
        internal const string IsNotConnectedIB = "the iSM storage manager cannot be reached.";
        /// <summary>
        /// The arguments fill the text out of order: the first is the volume, the third is the LUN
        /// it is already connected with, and the second is the other LUN.
        /// </summary>
        internal const string ErrorAlreadyConnectedDiskVolumeWithAnotherLun = "Disk volume {0} is already connected with LUN {2}, not {1}.";
        internal const string ErrorCooperating = "A running machine uses a disk volume of an iStorage array.";
        internal const string ErrorDiskVolumeCreateIsRetryOver = "the disk volume was not created within the retries.";
        internal const string ErrorDiskVolumeDeleteIsRetryOver = "the disk volume was not deleted within the retries.";
        internal const string ErrorDiskVolumeModifyIsRetryOver = "the disk volume was not modified within the retries.";
        internal const string ErrorIllegalParameter = "The parameter {0} is not valid.";
        internal const string ErrorInvalidSettingDiskVolume = "The disk volume setting of {0} is not valid.";
        /// <summary>
        /// The second argument is the LUN and the first is the volume, the reverse of their order
        /// in the text.
        /// </summary>
        internal const string ErrorLunAlreadyExist = "LUN {1} for disk volume {0} is already in use.";
        internal const string ErrorManagerAlreadyExist = "A manager of type {0} is already registered.";
        internal const string ErrorManagerNotFound = "The iSM storage manager is not installed.";
        internal const string ErrorModifyDiskVolume = "disk volume {0} could not be named.";
        internal const string ErrorNameNotSpecified = "A disk volume type needs a disk volume name.";
        internal const string ErrorNotExistDiskArray = "The disk array does not exist in the configuration database.";
        internal const string ErrorNotExistDiskVolume = "Disk volume {0} does not exist on the disk array.";
        internal const string ErrorOutOfRangeParameter = "The parameter {0} is out of range.";
        internal const string ErrorStorageConnectionIsRetryOver = "the disk volumes were not connected within the retries.";
        internal const string ErrorStorageDisconnectionIsRetryOver = "the disk volumes were not disconnected within the retries.";
        internal const string ErrorStoragePoolNotExist = "The storage pool does not exist on the disk array.";
        internal const string ErrorTypeNotSpecified = "The disk volume type is not valid.";
        internal const string ErroriSMOperationFailed = "The iSM operation failed. ({0})";
        /// <summary>
        /// The TraceEnd variant takes a leading argument before the reason, so the reason moves to
        /// the second placeholder.
        /// </summary>
        internal const string ErroriSMOperationFailedTraceEnd = "{0}: the iSM operation failed. ({1})";
        internal const string TraceAddDevicePort = "Device port {0} added.";
        internal const string TraceAddDiskController = "Disk controller {0} added.";
        internal const string TraceAddDiskVolume = "Disk volume {0} added.";
        internal const string TraceAddHba = "HBA {0} added.";
        internal const string TraceAddManager = "AddManager {0}";
        internal const string TraceAddStorage = "AddStorage {0}";
        internal const string TraceAlreadyConnectedDiskVolume = "Disk volume {0} is already connected to {1}.";
        internal const string TraceAlreadyDeletedDiskVolume = "Disk volume {0} is already deleted.";
        internal const string TraceAlreadyDisconnectedDiskVolume = "Disk volume {0} is already disconnected from {1}.";
        internal const string TraceBindDiskVolume = "BindDiskVolume {0}";
        internal const string TraceBoundDiskVolumeNotFound = "Disk volume {0} is not on the disk array yet.";
        internal const string TraceChangeDeletePendingDiskVolume = "Disk volume {0} is marked for deletion.";
        internal const string TraceChangeManagedDiskVolume = "Disk volume {0} is managed again.";
        internal const string TraceChangeManagedHba = "HBA {0} is managed again.";
        internal const string TraceCollectAll = "CollectAll {0}";
        internal const string TraceCollectManager = "CollectManager {0}";
        internal const string TraceCollectStorage = "CollectStorage {0}";
        internal const string TraceConfigureStorage = "ConfigureStorage {0}";
        internal const string TraceConnectedDiskVolumeWithLun = "Disk volume {0} connected to {1} with LUN {2}.";
        /// <summary>
        /// The second argument names the HBA and the first names what it is connected to;
        /// TraceDisconnectedHBA uses the same order.
        /// </summary>
        internal const string TraceConnectedHBA = "HBA {1} connected to {0}.";
        internal const string TraceDecidedDefaultDiskType = "Default disk type {0} is used.";
        internal const string TraceDeletePending = "{0} marked for deletion: {1}";
        internal const string TraceDeletePendingDiskVolume = "Disk volume {0} is marked for deletion.";
        internal const string TraceDeletePendingHba = "HBA {0} is marked for deletion.";
        internal const string TraceDeletedDevicePort = "Device port {0} of {1} ({2}) deleted.";
        internal const string TraceDeletedDiskArray = "Disk array {0} ({1}) deleted.";
        internal const string TraceDeletedDiskController = "Disk controller {0} of {1} ({2}) deleted.";
        internal const string TraceDeletedDiskVolumeInDiskArray = "Disk volume {0} of {1} ({2}) deleted.";
        internal const string TraceDisconnectedDiskVolume = "Disk volume {0} disconnected from {1}.";
        internal const string TraceDisconnectedHBA = "HBA {1} disconnected from {0}.";
        internal const string TraceDiskArrayIsProcessing = "Disk array {0} is being processed.";
        internal const string TraceDiskVolumeBound = "Disk volume {0} ({1}) bound.";
        internal const string TraceDiskVolumeModified = "Disk volume {0} modified (disk type {1}).";
        internal const string TraceDiskVolumeUnbound = "Disk volume {0} ({1}) unbound.";
        internal const string TraceDuplicateConnectedDiskVolume = "Disk volume {0} is given twice for {1}.";
        internal const string TraceGetDiskVolume = "GetDiskVolume {0}";
        internal const string TraceGetFormatTime = "Format time {0} h is used.";
        internal const string TraceGetStoragePool = "GetStoragePool {0}";
        internal const string TraceISMLockGet = "iSM lock taken: {0}";
        internal const string TraceISMLockRelease = "iSM lock released.";
        internal const string TraceModifyDiskVolume = "ModifyDiskVolume {0}";
        internal const string TraceModifyManager = "ModifyManager {0}";
        internal const string TraceOperationCanceled = "The operation {0} was canceled.";
        internal const string TraceRefreshAll = "RefreshAll {0}";
        internal const string TraceRefreshHardware = "RefreshHardware {0}";
        internal const string TraceRemoveManager = "RemoveManager {0}";
        internal const string TraceRemoveStorage = "RemoveStorage {0}";
        internal const string TraceUnbindDiskVolume = "UnbindDiskVolume {0}";
        /// <summary>
        /// Takes three arguments: the LUN, then what it belongs to, then the disk volume.
        /// </summary>
        internal const string TraceUpdateLun = "LUN {0} of {1} set for disk volume {2}.";
        internal const string WarningConfirmTimeoutAccessControl = "The disk array did not show the access control's change in time.";
        internal const string WarningConfirmTimeoutUnbindDiskVolume = "The disk array still shows disk volume {0} after the unbind.";
        /// <summary>
        /// Takes the value name, the value used instead, and a third argument shown in parentheses.
        /// </summary>
        internal const string WarningRegistryOperationContinuation = "The registry value {0} could not be read; {1} is used. ({2})";
        internal const string WarningRegistryOperationInvalidValue = "The registry value {0} ({1}) is not valid.";
        internal const string WarningRegistryOperationNoKey = "The iStorage provider's registry key does not exist.";
        internal const string WarningRegistryOperationNoValue = "The registry value is not set.";
        internal const string WarningUnabletoAccessControl = "Access control of the disk array cannot be used: {0}";
        /// <summary>
        /// These names exist so that ResourceManager can find them by name; a RAID type suffix
        /// without a constant here gets null from GetString.
        /// </summary>
        internal const string iSMSM_RaidType_01 = "RAID1";
        internal const string iSMSM_RaidType_05 = "RAID5";
        internal const string iSMSM_RaidType_06 = "RAID6";
        internal const string iSMSM_RaidType_0A = "RAID10";
        /// <summary>
        /// The same holds for physical disk types: only the four suffixes below yield a name.
        /// </summary>
        internal const string iSMSM_PDType_01 = "FC";
        internal const string iSMSM_PDType_02 = "SAS";
        internal const string iSMSM_PDType_03 = "SSD";
        internal const string iSMSM_PDType_04 = "NL-SAS";
    }
}

namespace ZenvoNor.Provider.CaltetixStorage.Properties
{
    /// <summary>The storage providers' retry settings, under the name the iStorage provider's BindDiskVolume gives them.</summary>
    internal static class Settings
    {
        /// <summary>
        /// Every read returns the shared provider-wide settings object, so a change made through
        /// either name is seen through the other.
        /// </summary>
        internal static global::ZenvoNor.Provider.Properties.Settings Default
        {
            get { return global::ZenvoNor.Provider.Properties.Settings.Default; }
        }
    }
}

namespace ZenvoNor.Provider.CaltetixStorage
{
    /// <summary>The iStorage provider's texts under the name most of its files give them.</summary>
    internal class Resources : Properties.PlugInResources
    {
    }
}
