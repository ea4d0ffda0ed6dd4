/*
 * Supplies column keys as string properties, each returning a literal equal to its own name. A
 * caller needs an instance, because the properties are not static. Changing a literal breaks the
 * match with any definition naming the old key, while renaming a property alone leaves the key as
 * it was. Most keys come in families: a base name with Format and Percent variants, Avg and Max
 * pairs over the same measures, and Guest and Host forms of general measures.
 */
namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// The keys of the report's columns, as the definition file's &lt;column key="..."&gt; names them; each key is its own name.
    /// </summary>
    internal class ColumnKey
    {
        /// <summary>
        /// This is the first of the consumed and reserved trios. Each has a base key and keys with
        /// Format and Percent suffixes, a shape repeated for Consumed, NotActuallyConsumed,
        /// NotConsumed, NotReserved and Reserved.
        /// </summary>
        public string ActuallyConsumed { get { return "ActuallyConsumed"; } }

        public string ActuallyConsumedFormat { get { return "ActuallyConsumedFormat"; } }

        public string ActuallyConsumedPercent { get { return "ActuallyConsumedPercent"; } }

        public string AssignedGroup { get { return "AssignedGroup"; } }

        /// <summary>
        /// The Avg keys from here to AvgNetworkTransmissionMBps have Max counterparts with the same
        /// suffixes further down, so adding a measure usually means adding both keys.
        /// </summary>
        public string AvgCpuSystemUsagePercent { get { return "AvgCpuSystemUsagePercent"; } }

        public string AvgCpuUsageMHz { get { return "AvgCpuUsageMHz"; } }

        public string AvgCpuUsagePercent { get { return "AvgCpuUsagePercent"; } }

        public string AvgCpuUserUsagePercent { get { return "AvgCpuUserUsagePercent"; } }

        public string AvgCurrentPowerW { get { return "AvgCurrentPowerW"; } }

        public string AvgDiskIOPS { get { return "AvgDiskIOPS"; } }

        public string AvgDiskReadIOPS { get { return "AvgDiskReadIOPS"; } }

        public string AvgDiskReadMBps { get { return "AvgDiskReadMBps"; } }

        public string AvgDiskTransferMBps { get { return "AvgDiskTransferMBps"; } }

        public string AvgDiskWriteIOPS { get { return "AvgDiskWriteIOPS"; } }

        public string AvgDiskWriteMBps { get { return "AvgDiskWriteMBps"; } }

        /// <summary>
        /// The Guest keys mirror the general CPU, disk, memory and network keys with a Guest
        /// prefix.
        /// </summary>
        public string AvgGuestCpuUsageMHz { get { return "AvgGuestCpuUsageMHz"; } }

        public string AvgGuestCpuUsagePercent { get { return "AvgGuestCpuUsagePercent"; } }

        public string AvgGuestDiskIOPS { get { return "AvgGuestDiskIOPS"; } }

        public string AvgGuestDiskReadIOPS { get { return "AvgGuestDiskReadIOPS"; } }

        public string AvgGuestDiskReadMBps { get { return "AvgGuestDiskReadMBps"; } }

        public string AvgGuestDiskTransferMBps { get { return "AvgGuestDiskTransferMBps"; } }

        public string AvgGuestDiskWriteIOPS { get { return "AvgGuestDiskWriteIOPS"; } }

        public string AvgGuestDiskWriteMBps { get { return "AvgGuestDiskWriteMBps"; } }

        public string AvgGuestMemoryUsageMB { get { return "AvgGuestMemoryUsageMB"; } }

        public string AvgGuestMemoryUsagePercent { get { return "AvgGuestMemoryUsagePercent"; } }

        public string AvgGuestNetworkTransferMBps { get { return "AvgGuestNetworkTransferMBps"; } }

        /// <summary>
        /// The Host keys cover only CPU and memory, unlike the Guest keys, which also cover disk
        /// and network.
        /// </summary>
        public string AvgHostCpuUsageMHz { get { return "AvgHostCpuUsageMHz"; } }

        public string AvgHostCpuUsagePercent { get { return "AvgHostCpuUsagePercent"; } }

        public string AvgHostMemoryUsageMB { get { return "AvgHostMemoryUsageMB"; } }

        public string AvgHostMemoryUsagePercent { get { return "AvgHostMemoryUsagePercent"; } }

        public string AvgMemoryUsageMB { get { return "AvgMemoryUsageMB"; } }

        public string AvgMemoryUsagePercent { get { return "AvgMemoryUsagePercent"; } }

        public string AvgNetworkReceptionMBps { get { return "AvgNetworkReceptionMBps"; } }

        public string AvgNetworkTransferMBps { get { return "AvgNetworkTransferMBps"; } }

        public string AvgNetworkTransmissionMBps { get { return "AvgNetworkTransmissionMBps"; } }

        /// <summary>
        /// AvgValue pairs with MaxValue and MinValue below, and MaxTime and MinTime form a matching
        /// pair.
        /// </summary>
        public string AvgValue { get { return "AvgValue"; } }

        /// <summary>
        /// Capacity begins its own base and Format pair, with no Percent variant.
        /// </summary>
        public string Capacity { get { return "Capacity"; } }

        public string CapacityFormat { get { return "CapacityFormat"; } }

        public string Consumed { get { return "Consumed"; } }

        public string ConsumedFormat { get { return "ConsumedFormat"; } }

        public string ConsumedPercent { get { return "ConsumedPercent"; } }

        /// <summary>
        /// The CPU keys without an Avg or Max prefix: clock, counts, product, resource, usage.
        /// </summary>
        public string CpuClockMHz { get { return "CpuClockMHz"; } }

        public string CpuCoreCount { get { return "CpuCoreCount"; } }

        public string CpuCount { get { return "CpuCount"; } }

        public string CpuProduct { get { return "CpuProduct"; } }

        public string CpuResourceMHz { get { return "CpuResourceMHz"; } }

        public string CpuSocketCount { get { return "CpuSocketCount"; } }

        public string CpuUsageMHz { get { return "CpuUsageMHz"; } }

        public string CpuUsagePercent { get { return "CpuUsagePercent"; } }

        public string CreateTime { get { return "CreateTime"; } }

        public string CurrentPowerW { get { return "CurrentPowerW"; } }

        /// <summary>
        /// The Datastore keys go together; the Limit keys come as a GB, Percent and VMCount trio
        /// beside their size, usage and VM count counterparts.
        /// </summary>
        public string DatastoreCount { get { return "DatastoreCount"; } }

        public string DatastoreLimitGB { get { return "DatastoreLimitGB"; } }

        public string DatastoreLimitPercent { get { return "DatastoreLimitPercent"; } }

        public string DatastoreLimitVMCount { get { return "DatastoreLimitVMCount"; } }

        public string DatastoreName { get { return "DatastoreName"; } }

        public string DatastoreSizeGB { get { return "DatastoreSizeGB"; } }

        public string DatastoreUsageGB { get { return "DatastoreUsageGB"; } }

        public string DatastoreUsagePercent { get { return "DatastoreUsagePercent"; } }

        public string DatastoreVMCount { get { return "DatastoreVMCount"; } }

        public string DateTime { get { return "DateTime"; } }

        /// <summary>
        /// The disk keys sit here without a Guest prefix, while GuestDiskUsageGB and
        /// GuestDiskUsagePercent appear further down.
        /// </summary>
        public string DiskCount { get { return "DiskCount"; } }

        public string DiskSizeGB { get { return "DiskSizeGB"; } }

        public string DiskUsageGB { get { return "DiskUsageGB"; } }

        public string DiskUsagePercent { get { return "DiskUsagePercent"; } }

        public string DiskVolumeName { get { return "DiskVolumeName"; } }

        /// <summary>
        /// DowntimeFormat and DowntimeMinutes form the same Format and Minutes pair as UptimeFormat
        /// and UptimeMinutes near the end.
        /// </summary>
        public string DowntimeFormat { get { return "DowntimeFormat"; } }

        public string DowntimeMinutes { get { return "DowntimeMinutes"; } }

        public string EndTime { get { return "EndTime"; } }

        public string EventId { get { return "EventId"; } }

        public string EventStatus { get { return "EventStatus"; } }

        public string ExecutionStatus { get { return "ExecutionStatus"; } }

        public string GroupName { get { return "GroupName"; } }

        public string GuestDiskUsageGB { get { return "GuestDiskUsageGB"; } }

        public string GuestDiskUsagePercent { get { return "GuestDiskUsagePercent"; } }

        public string HardwareStatus { get { return "HardwareStatus"; } }

        public string HostName { get { return "HostName"; } }

        public string Interval { get { return "Interval"; } }

        /// <summary>
        /// The job keys are JobId and JobStatus here, with LastJobMessage, LastJobStatus and
        /// LastJobTime following.
        /// </summary>
        public string JobId { get { return "JobId"; } }

        public string JobStatus { get { return "JobStatus"; } }

        /// <summary>
        /// The Last keys are grouped by subject: down and up times, job message, status and time,
        /// and log message and time.
        /// </summary>
        public string LastDownTime { get { return "LastDownTime"; } }

        public string LastJobMessage { get { return "LastJobMessage"; } }

        public string LastJobStatus { get { return "LastJobStatus"; } }

        public string LastJobTime { get { return "LastJobTime"; } }

        public string LastLogMessage { get { return "LastLogMessage"; } }

        public string LastLogTime { get { return "LastLogTime"; } }

        public string LastUpTime { get { return "LastUpTime"; } }

        public string Location { get { return "Location"; } }

        public string LogLevel { get { return "LogLevel"; } }

        public string LogicalCpuCount { get { return "LogicalCpuCount"; } }

        public string MachineName { get { return "MachineName"; } }

        public string MachineProfileName { get { return "MachineProfileName"; } }

        public string MachineSpec { get { return "MachineSpec"; } }

        /// <summary>
        /// The Max family parallels the Avg family above key for key, including the Guest and Host
        /// forms.
        /// </summary>
        public string MaxCpuSystemUsagePercent { get { return "MaxCpuSystemUsagePercent"; } }

        public string MaxCpuUsageMHz { get { return "MaxCpuUsageMHz"; } }

        public string MaxCpuUsagePercent { get { return "MaxCpuUsagePercent"; } }

        public string MaxCpuUserUsagePercent { get { return "MaxCpuUserUsagePercent"; } }

        public string MaxCurrentPowerW { get { return "MaxCurrentPowerW"; } }

        public string MaxDiskIOPS { get { return "MaxDiskIOPS"; } }

        public string MaxDiskReadIOPS { get { return "MaxDiskReadIOPS"; } }

        public string MaxDiskReadMBps { get { return "MaxDiskReadMBps"; } }

        public string MaxDiskTransferMBps { get { return "MaxDiskTransferMBps"; } }

        public string MaxDiskWriteIOPS { get { return "MaxDiskWriteIOPS"; } }

        public string MaxDiskWriteMBps { get { return "MaxDiskWriteMBps"; } }

        public string MaxGuestCpuUsageMHz { get { return "MaxGuestCpuUsageMHz"; } }

        public string MaxGuestCpuUsagePercent { get { return "MaxGuestCpuUsagePercent"; } }

        public string MaxGuestDiskIOPS { get { return "MaxGuestDiskIOPS"; } }

        public string MaxGuestDiskReadIOPS { get { return "MaxGuestDiskReadIOPS"; } }

        public string MaxGuestDiskReadMBps { get { return "MaxGuestDiskReadMBps"; } }

        public string MaxGuestDiskTransferMBps { get { return "MaxGuestDiskTransferMBps"; } }

        public string MaxGuestDiskWriteIOPS { get { return "MaxGuestDiskWriteIOPS"; } }

        public string MaxGuestDiskWriteMBps { get { return "MaxGuestDiskWriteMBps"; } }

        public string MaxGuestMemoryUsageMB { get { return "MaxGuestMemoryUsageMB"; } }

        public string MaxGuestMemoryUsagePercent { get { return "MaxGuestMemoryUsagePercent"; } }

        public string MaxGuestNetworkTransferMBps { get { return "MaxGuestNetworkTransferMBps"; } }

        public string MaxHostCpuUsageMHz { get { return "MaxHostCpuUsageMHz"; } }

        public string MaxHostCpuUsagePercent { get { return "MaxHostCpuUsagePercent"; } }

        public string MaxHostMemoryUsageMB { get { return "MaxHostMemoryUsageMB"; } }

        public string MaxHostMemoryUsagePercent { get { return "MaxHostMemoryUsagePercent"; } }

        public string MaxMemoryUsageMB { get { return "MaxMemoryUsageMB"; } }

        public string MaxMemoryUsagePercent { get { return "MaxMemoryUsagePercent"; } }

        public string MaxNetworkReceptionMBps { get { return "MaxNetworkReceptionMBps"; } }

        public string MaxNetworkTransferMBps { get { return "MaxNetworkTransferMBps"; } }

        public string MaxNetworkTransmissionMBps { get { return "MaxNetworkTransmissionMBps"; } }

        /// <summary>
        /// MaxTime and MaxValue stand apart from the Max measure keys and pair with MinTime and
        /// MinValue.
        /// </summary>
        public string MaxTime { get { return "MaxTime"; } }

        public string MaxValue { get { return "MaxValue"; } }

        public string MemorySizeMB { get { return "MemorySizeMB"; } }

        public string MemoryUsageMB { get { return "MemoryUsageMB"; } }

        public string MemoryUsagePercent { get { return "MemoryUsagePercent"; } }

        public string Message { get { return "Message"; } }

        public string MinTime { get { return "MinTime"; } }

        public string MinValue { get { return "MinValue"; } }

        public string NicCount { get { return "NicCount"; } }

        /// <summary>
        /// The Not keys follow the same base, Format and Percent trio shape as their counterparts
        /// without the prefix.
        /// </summary>
        public string NotActuallyConsumed { get { return "NotActuallyConsumed"; } }

        public string NotActuallyConsumedFormat { get { return "NotActuallyConsumedFormat"; } }

        public string NotActuallyConsumedPercent { get { return "NotActuallyConsumedPercent"; } }

        public string NotConsumed { get { return "NotConsumed"; } }

        public string NotConsumedFormat { get { return "NotConsumedFormat"; } }

        public string NotConsumedPercent { get { return "NotConsumedPercent"; } }

        public string NotReserved { get { return "NotReserved"; } }

        public string NotReservedFormat { get { return "NotReservedFormat"; } }

        public string NotReservedPercent { get { return "NotReservedPercent"; } }

        /// <summary>
        /// OSName, OSStatus and OSVersion share the OS prefix, which is capitalised as written.
        /// </summary>
        public string OSName { get { return "OSName"; } }

        public string OSStatus { get { return "OSStatus"; } }

        public string OSVersion { get { return "OSVersion"; } }

        public string ParentResourcePool { get { return "ParentResourcePool"; } }

        public string Period { get { return "Period"; } }

        public string PowerStatus { get { return "PowerStatus"; } }

        public string ProductName { get { return "ProductName"; } }

        public string RdmStatus { get { return "RdmStatus"; } }

        public string RequestAddress { get { return "RequestAddress"; } }

        /// <summary>
        /// Reserved completes the trio pattern next to NotReserved.
        /// </summary>
        public string Reserved { get { return "Reserved"; } }

        public string ReservedFormat { get { return "ReservedFormat"; } }

        public string ReservedPercent { get { return "ReservedPercent"; } }

        public string ResourcePoolName { get { return "ResourcePoolName"; } }

        public string ResourceType { get { return "ResourceType"; } }

        public string SourceName { get { return "SourceName"; } }

        public string StartTime { get { return "StartTime"; } }

        public string Tag { get { return "Tag"; } }

        public string TargetGroup { get { return "TargetGroup"; } }

        public string TargetMachine { get { return "TargetMachine"; } }

        public string TargetName { get { return "TargetName"; } }

        /// <summary>
        /// TargetResourcePool closes the Target keys; TargetGroup, TargetMachine and TargetName
        /// come just before it.
        /// </summary>
        public string TargetResourcePool { get { return "TargetResourcePool"; } }

        public string UniqueId { get { return "UniqueId"; } }

        public string UptimeFormat { get { return "UptimeFormat"; } }

        public string UptimeMinutes { get { return "UptimeMinutes"; } }

        public string Uuid { get { return "Uuid"; } }

        public string VMCount { get { return "VMCount"; } }

        public string VMCreationCandidate { get { return "VMCreationCandidate"; } }

        /// <summary>
        /// VMServer is the last key; the literals run in alphabetical order, so new keys fit by
        /// name.
        /// </summary>
        public string VMServer { get { return "VMServer"; } }
    }
}
