/*
 * Gives one fixed string for each table a definition file can name: history logs, per-machine
 * metrics under the PM, VM, VMGuest, VMHost and VMServer prefixes, resource pool figures, and
 * lists and summaries. The members are instance properties, so callers read them through a
 * TableKey object, and every instance returns the same literals. The properties run in ordinal,
 * case-sensitive order of their names. That is why ResourcePoolVM comes before ResourcePoolVcpu:
 * 'M' sorts before 'c'.
 */
namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// The keys of the report's tables, as the definition file's &lt;table key="..."&gt; names them; each key is its own name.
    /// </summary>
    internal class TableKey
    {
        /// <summary>
        /// The three history tables have no Summary companion, unlike the metric keys further down.
        /// Changing a literal changes the name definition files must use for that table.
        /// </summary>
        public string EventHistory { get { return "EventHistory"; } }

        /// <summary>
        /// Keys are plain literals, so a key that appears twice in a definition file names the same
        /// table both times.
        /// </summary>
        public string JobHistory { get { return "JobHistory"; } }

        /// <summary>
        /// LogHistory ends the history keys; "L" sorts after "E" and "J".
        /// </summary>
        public string LogHistory { get { return "LogHistory"; } }

        /// <summary>
        /// From here every PM metric comes as a pair: the plain key, then the same text with
        /// Summary appended.
        /// </summary>
        public string PMCpuSystemUsagePercent { get { return "PMCpuSystemUsagePercent"; } }

        public string PMCpuSystemUsagePercentSummary { get { return "PMCpuSystemUsagePercentSummary"; } }

        /// <summary>
        /// The CPU keys come in MHz and Percent forms. Percent also has System and User variants,
        /// which ordinal order separates: System sorts before UsageMHz, and User after
        /// UsagePercent.
        /// </summary>
        public string PMCpuUsageMHz { get { return "PMCpuUsageMHz"; } }

        public string PMCpuUsageMHzSummary { get { return "PMCpuUsageMHzSummary"; } }

        /// <summary>
        /// The overall CPU percent key sits between the MHz key and the User key.
        /// </summary>
        public string PMCpuUsagePercent { get { return "PMCpuUsagePercent"; } }

        public string PMCpuUsagePercentSummary { get { return "PMCpuUsagePercentSummary"; } }

        /// <summary>
        /// User is the last of the four PM CPU keys, since "U" sorts after "S".
        /// </summary>
        public string PMCpuUserUsagePercent { get { return "PMCpuUserUsagePercent"; } }

        public string PMCpuUserUsagePercentSummary { get { return "PMCpuUserUsagePercentSummary"; } }

        /// <summary>
        /// PMCurrentPowerW is the only PM power key. VMServer has a matching key near the end, but
        /// VM, VMGuest and VMHost have none.
        /// </summary>
        public string PMCurrentPowerW { get { return "PMCurrentPowerW"; } }

        public string PMCurrentPowerWSummary { get { return "PMCurrentPowerWSummary"; } }

        /// <summary>
        /// The disk keys cover IOPS (total, Read, Write), MBps (Read, Transfer, Write), and usage
        /// in GB and Percent. Ordinal order interleaves them, so PMDiskIOPS is followed by
        /// PMDiskReadIOPS rather than by PMDiskWriteIOPS.
        /// </summary>
        public string PMDiskIOPS { get { return "PMDiskIOPS"; } }

        public string PMDiskIOPSSummary { get { return "PMDiskIOPSSummary"; } }

        /// <summary>
        /// The Read keys come in pairs: IOPS, then MBps.
        /// </summary>
        public string PMDiskReadIOPS { get { return "PMDiskReadIOPS"; } }

        public string PMDiskReadIOPSSummary { get { return "PMDiskReadIOPSSummary"; } }

        /// <summary>
        /// Read throughput is measured in MBps, like Transfer and Write below.
        /// </summary>
        public string PMDiskReadMBps { get { return "PMDiskReadMBps"; } }

        public string PMDiskReadMBpsSummary { get { return "PMDiskReadMBpsSummary"; } }

        /// <summary>
        /// Transfer exists only in the MBps form; there is no TransferIOPS key.
        /// </summary>
        public string PMDiskTransferMBps { get { return "PMDiskTransferMBps"; } }

        public string PMDiskTransferMBpsSummary { get { return "PMDiskTransferMBpsSummary"; } }

        /// <summary>
        /// The disk usage pair starts here: GB first, then Percent.
        /// </summary>
        public string PMDiskUsageGB { get { return "PMDiskUsageGB"; } }

        public string PMDiskUsageGBSummary { get { return "PMDiskUsageGBSummary"; } }

        /// <summary>
        /// Percent follows GB because "P" sorts after "G".
        /// </summary>
        public string PMDiskUsagePercent { get { return "PMDiskUsagePercent"; } }

        public string PMDiskUsagePercentSummary { get { return "PMDiskUsagePercentSummary"; } }

        /// <summary>
        /// The Write pair mirrors the Read pair: IOPS, then MBps.
        /// </summary>
        public string PMDiskWriteIOPS { get { return "PMDiskWriteIOPS"; } }

        public string PMDiskWriteIOPSSummary { get { return "PMDiskWriteIOPSSummary"; } }

        /// <summary>
        /// PMDiskWriteMBpsSummary is the last PM disk key.
        /// </summary>
        public string PMDiskWriteMBps { get { return "PMDiskWriteMBps"; } }

        public string PMDiskWriteMBpsSummary { get { return "PMDiskWriteMBpsSummary"; } }

        /// <summary>
        /// PMList has no Summary key. It falls between the disk and memory keys only because "L"
        /// sorts between "D" and "M".
        /// </summary>
        public string PMList { get { return "PMList"; } }

        /// <summary>
        /// Memory usage comes in MB and Percent forms, each with its Summary.
        /// </summary>
        public string PMMemoryUsageMB { get { return "PMMemoryUsageMB"; } }

        public string PMMemoryUsageMBSummary { get { return "PMMemoryUsageMBSummary"; } }

        /// <summary>
        /// This is the last PM memory key before the network keys.
        /// </summary>
        public string PMMemoryUsagePercent { get { return "PMMemoryUsagePercent"; } }

        public string PMMemoryUsagePercentSummary { get { return "PMMemoryUsagePercentSummary"; } }

        /// <summary>
        /// Network throughput comes in three MBps forms, Reception, Transfer and Transmission, each
        /// with its Summary. The same three recur for VM and VMServer, but VMGuest has only
        /// Transfer.
        /// </summary>
        public string PMNetworkReceptionMBps { get { return "PMNetworkReceptionMBps"; } }

        public string PMNetworkReceptionMBpsSummary { get { return "PMNetworkReceptionMBpsSummary"; } }

        /// <summary>
        /// Transfer sorts between Reception and Transmission ("Transf" before "Transm").
        /// </summary>
        public string PMNetworkTransferMBps { get { return "PMNetworkTransferMBps"; } }

        public string PMNetworkTransferMBpsSummary { get { return "PMNetworkTransferMBpsSummary"; } }

        /// <summary>
        /// Transmission closes the PM keys; its Summary is the last key starting with PM.
        /// </summary>
        public string PMNetworkTransmissionMBps { get { return "PMNetworkTransmissionMBps"; } }

        public string PMNetworkTransmissionMBpsSummary { get { return "PMNetworkTransmissionMBpsSummary"; } }

        /// <summary>
        /// ReportSummary has no metric pair. It sorts before the ResourcePool keys because "Rep"
        /// comes before "Res".
        /// </summary>
        public string ReportSummary { get { return "ReportSummary"; } }

        /// <summary>
        /// Each pool resource (Cpu, Datastore, Memory, VM, Vcpu) has a base key plus
        /// ActuallyConsumed, Capacity, Consumed, NotConsumed and Reserved. All of these but
        /// Capacity also have a Percent key, giving ten keys per resource.
        /// </summary>
        public string ResourcePoolCpu { get { return "ResourcePoolCpu"; } }

        /// <summary>
        /// ActuallyConsumed sorts first in each resource because "A" comes before "C".
        /// </summary>
        public string ResourcePoolCpuActuallyConsumed { get { return "ResourcePoolCpuActuallyConsumed"; } }

        /// <summary>
        /// Each Percent key follows its amount key.
        /// </summary>
        public string ResourcePoolCpuActuallyConsumedPercent { get { return "ResourcePoolCpuActuallyConsumedPercent"; } }

        /// <summary>
        /// Capacity is the only pool figure with no Percent key.
        /// </summary>
        public string ResourcePoolCpuCapacity { get { return "ResourcePoolCpuCapacity"; } }

        /// <summary>
        /// Consumed and ActuallyConsumed are separate keys, so a definition file names each one on
        /// its own.
        /// </summary>
        public string ResourcePoolCpuConsumed { get { return "ResourcePoolCpuConsumed"; } }

        /// <summary>
        /// ConsumedPercent sorts before NotConsumed, because "C" comes before "N".
        /// </summary>
        public string ResourcePoolCpuConsumedPercent { get { return "ResourcePoolCpuConsumedPercent"; } }

        /// <summary>
        /// NotConsumed is its own key; it is not derived from Consumed here.
        /// </summary>
        public string ResourcePoolCpuNotConsumed { get { return "ResourcePoolCpuNotConsumed"; } }

        /// <summary>
        /// Every Percent key is the amount key with Percent appended.
        /// </summary>
        public string ResourcePoolCpuNotConsumedPercent { get { return "ResourcePoolCpuNotConsumedPercent"; } }

        /// <summary>
        /// Reserved is the last figure of each resource.
        /// </summary>
        public string ResourcePoolCpuReserved { get { return "ResourcePoolCpuReserved"; } }

        /// <summary>
        /// This ends the ten Cpu keys.
        /// </summary>
        public string ResourcePoolCpuReservedPercent { get { return "ResourcePoolCpuReservedPercent"; } }

        /// <summary>
        /// The Datastore keys repeat the Cpu layout one for one.
        /// </summary>
        public string ResourcePoolDatastore { get { return "ResourcePoolDatastore"; } }

        public string ResourcePoolDatastoreActuallyConsumed { get { return "ResourcePoolDatastoreActuallyConsumed"; } }

        public string ResourcePoolDatastoreActuallyConsumedPercent { get { return "ResourcePoolDatastoreActuallyConsumedPercent"; } }

        /// <summary>
        /// Datastore Capacity, like the Cpu one, has no Percent key.
        /// </summary>
        public string ResourcePoolDatastoreCapacity { get { return "ResourcePoolDatastoreCapacity"; } }

        public string ResourcePoolDatastoreConsumed { get { return "ResourcePoolDatastoreConsumed"; } }

        public string ResourcePoolDatastoreConsumedPercent { get { return "ResourcePoolDatastoreConsumedPercent"; } }

        public string ResourcePoolDatastoreNotConsumed { get { return "ResourcePoolDatastoreNotConsumed"; } }

        public string ResourcePoolDatastoreNotConsumedPercent { get { return "ResourcePoolDatastoreNotConsumedPercent"; } }

        public string ResourcePoolDatastoreReserved { get { return "ResourcePoolDatastoreReserved"; } }

        /// <summary>
        /// This ends the ten Datastore keys.
        /// </summary>
        public string ResourcePoolDatastoreReservedPercent { get { return "ResourcePoolDatastoreReservedPercent"; } }

        /// <summary>
        /// The Memory keys repeat the same ten-key layout.
        /// </summary>
        public string ResourcePoolMemory { get { return "ResourcePoolMemory"; } }

        public string ResourcePoolMemoryActuallyConsumed { get { return "ResourcePoolMemoryActuallyConsumed"; } }

        public string ResourcePoolMemoryActuallyConsumedPercent { get { return "ResourcePoolMemoryActuallyConsumedPercent"; } }

        public string ResourcePoolMemoryCapacity { get { return "ResourcePoolMemoryCapacity"; } }

        public string ResourcePoolMemoryConsumed { get { return "ResourcePoolMemoryConsumed"; } }

        public string ResourcePoolMemoryConsumedPercent { get { return "ResourcePoolMemoryConsumedPercent"; } }

        public string ResourcePoolMemoryNotConsumed { get { return "ResourcePoolMemoryNotConsumed"; } }

        public string ResourcePoolMemoryNotConsumedPercent { get { return "ResourcePoolMemoryNotConsumedPercent"; } }

        public string ResourcePoolMemoryReserved { get { return "ResourcePoolMemoryReserved"; } }

        /// <summary>
        /// This ends the ten Memory keys.
        /// </summary>
        public string ResourcePoolMemoryReservedPercent { get { return "ResourcePoolMemoryReservedPercent"; } }

        /// <summary>
        /// ResourcePoolSummary belongs to no resource group. It sits between Memory and VM only
        /// because "S" sorts between "M" and "V".
        /// </summary>
        public string ResourcePoolSummary { get { return "ResourcePoolSummary"; } }

        /// <summary>
        /// VM has the standard ten keys plus CreatableCount, eleven in all.
        /// </summary>
        public string ResourcePoolVM { get { return "ResourcePoolVM"; } }

        public string ResourcePoolVMActuallyConsumed { get { return "ResourcePoolVMActuallyConsumed"; } }

        public string ResourcePoolVMActuallyConsumedPercent { get { return "ResourcePoolVMActuallyConsumedPercent"; } }

        public string ResourcePoolVMCapacity { get { return "ResourcePoolVMCapacity"; } }

        public string ResourcePoolVMConsumed { get { return "ResourcePoolVMConsumed"; } }

        public string ResourcePoolVMConsumedPercent { get { return "ResourcePoolVMConsumedPercent"; } }

        /// <summary>
        /// CreatableCount appears only for the VM resource, here and in
        /// SubResourcePoolVMCreatableCount. It sorts between ConsumedPercent and NotConsumed ("Con"
        /// &lt; "Cre" &lt; "N").
        /// </summary>
        public string ResourcePoolVMCreatableCount { get { return "ResourcePoolVMCreatableCount"; } }

        public string ResourcePoolVMNotConsumed { get { return "ResourcePoolVMNotConsumed"; } }

        public string ResourcePoolVMNotConsumedPercent { get { return "ResourcePoolVMNotConsumedPercent"; } }

        public string ResourcePoolVMReserved { get { return "ResourcePoolVMReserved"; } }

        /// <summary>
        /// This ends the eleven VM keys.
        /// </summary>
        public string ResourcePoolVMReservedPercent { get { return "ResourcePoolVMReservedPercent"; } }

        /// <summary>
        /// Vcpu repeats the ten-key layout. Its lowercase "c" sorts it after every VM key.
        /// </summary>
        public string ResourcePoolVcpu { get { return "ResourcePoolVcpu"; } }

        public string ResourcePoolVcpuActuallyConsumed { get { return "ResourcePoolVcpuActuallyConsumed"; } }

        public string ResourcePoolVcpuActuallyConsumedPercent { get { return "ResourcePoolVcpuActuallyConsumedPercent"; } }

        public string ResourcePoolVcpuCapacity { get { return "ResourcePoolVcpuCapacity"; } }

        public string ResourcePoolVcpuConsumed { get { return "ResourcePoolVcpuConsumed"; } }

        public string ResourcePoolVcpuConsumedPercent { get { return "ResourcePoolVcpuConsumedPercent"; } }

        public string ResourcePoolVcpuNotConsumed { get { return "ResourcePoolVcpuNotConsumed"; } }

        public string ResourcePoolVcpuNotConsumedPercent { get { return "ResourcePoolVcpuNotConsumedPercent"; } }

        public string ResourcePoolVcpuReserved { get { return "ResourcePoolVcpuReserved"; } }

        /// <summary>
        /// This ends the ten Vcpu keys and the resource pool figures.
        /// </summary>
        public string ResourcePoolVcpuReservedPercent { get { return "ResourcePoolVcpuReservedPercent"; } }

        /// <summary>
        /// StorageList is a list key with no Summary companion, like PMList and VMList.
        /// </summary>
        public string StorageList { get { return "StorageList"; } }

        /// <summary>
        /// The only Sub keys mirror ResourcePoolSummary and ResourcePoolVMCreatableCount.
        /// </summary>
        public string SubResourcePoolSummary { get { return "SubResourcePoolSummary"; } }

        /// <summary>
        /// This is the only other CreatableCount key besides the pool one.
        /// </summary>
        public string SubResourcePoolVMCreatableCount { get { return "SubResourcePoolVMCreatableCount"; } }

        /// <summary>
        /// The VM metric keys repeat the PM set, pair for pair, except that there is no
        /// CurrentPowerW.
        /// </summary>
        public string VMCpuSystemUsagePercent { get { return "VMCpuSystemUsagePercent"; } }

        public string VMCpuSystemUsagePercentSummary { get { return "VMCpuSystemUsagePercentSummary"; } }

        /// <summary>
        /// The VM CPU keys follow the same System, MHz, Percent, User order as PM.
        /// </summary>
        public string VMCpuUsageMHz { get { return "VMCpuUsageMHz"; } }

        public string VMCpuUsageMHzSummary { get { return "VMCpuUsageMHzSummary"; } }

        public string VMCpuUsagePercent { get { return "VMCpuUsagePercent"; } }

        public string VMCpuUsagePercentSummary { get { return "VMCpuUsagePercentSummary"; } }

        public string VMCpuUserUsagePercent { get { return "VMCpuUserUsagePercent"; } }

        public string VMCpuUserUsagePercentSummary { get { return "VMCpuUserUsagePercentSummary"; } }

        /// <summary>
        /// The VM disk keys follow the same eight-pair layout as PM.
        /// </summary>
        public string VMDiskIOPS { get { return "VMDiskIOPS"; } }

        public string VMDiskIOPSSummary { get { return "VMDiskIOPSSummary"; } }

        public string VMDiskReadIOPS { get { return "VMDiskReadIOPS"; } }

        public string VMDiskReadIOPSSummary { get { return "VMDiskReadIOPSSummary"; } }

        public string VMDiskReadMBps { get { return "VMDiskReadMBps"; } }

        public string VMDiskReadMBpsSummary { get { return "VMDiskReadMBpsSummary"; } }

        public string VMDiskTransferMBps { get { return "VMDiskTransferMBps"; } }

        public string VMDiskTransferMBpsSummary { get { return "VMDiskTransferMBpsSummary"; } }

        /// <summary>
        /// These are the VM disk usage keys, GB then Percent.
        /// </summary>
        public string VMDiskUsageGB { get { return "VMDiskUsageGB"; } }

        public string VMDiskUsageGBSummary { get { return "VMDiskUsageGBSummary"; } }

        public string VMDiskUsagePercent { get { return "VMDiskUsagePercent"; } }

        public string VMDiskUsagePercentSummary { get { return "VMDiskUsagePercentSummary"; } }

        /// <summary>
        /// The Write pair ends the VM disk keys.
        /// </summary>
        public string VMDiskWriteIOPS { get { return "VMDiskWriteIOPS"; } }

        public string VMDiskWriteIOPSSummary { get { return "VMDiskWriteIOPSSummary"; } }

        public string VMDiskWriteMBps { get { return "VMDiskWriteMBps"; } }

        public string VMDiskWriteMBpsSummary { get { return "VMDiskWriteMBpsSummary"; } }

        /// <summary>
        /// The VMGuest keys start here. CPU has only MHz and overall Percent, with no System or
        /// User, and network has only Transfer. The disk and memory keys match the VM set.
        /// </summary>
        public string VMGuestCpuUsageMHz { get { return "VMGuestCpuUsageMHz"; } }

        public string VMGuestCpuUsageMHzSummary { get { return "VMGuestCpuUsageMHzSummary"; } }

        public string VMGuestCpuUsagePercent { get { return "VMGuestCpuUsagePercent"; } }

        public string VMGuestCpuUsagePercentSummary { get { return "VMGuestCpuUsagePercentSummary"; } }

        /// <summary>
        /// The VMGuest disk keys are the full eight pairs.
        /// </summary>
        public string VMGuestDiskIOPS { get { return "VMGuestDiskIOPS"; } }

        public string VMGuestDiskIOPSSummary { get { return "VMGuestDiskIOPSSummary"; } }

        public string VMGuestDiskReadIOPS { get { return "VMGuestDiskReadIOPS"; } }

        public string VMGuestDiskReadIOPSSummary { get { return "VMGuestDiskReadIOPSSummary"; } }

        public string VMGuestDiskReadMBps { get { return "VMGuestDiskReadMBps"; } }

        public string VMGuestDiskReadMBpsSummary { get { return "VMGuestDiskReadMBpsSummary"; } }

        public string VMGuestDiskTransferMBps { get { return "VMGuestDiskTransferMBps"; } }

        public string VMGuestDiskTransferMBpsSummary { get { return "VMGuestDiskTransferMBpsSummary"; } }

        public string VMGuestDiskUsageGB { get { return "VMGuestDiskUsageGB"; } }

        public string VMGuestDiskUsageGBSummary { get { return "VMGuestDiskUsageGBSummary"; } }

        public string VMGuestDiskUsagePercent { get { return "VMGuestDiskUsagePercent"; } }

        public string VMGuestDiskUsagePercentSummary { get { return "VMGuestDiskUsagePercentSummary"; } }

        public string VMGuestDiskWriteIOPS { get { return "VMGuestDiskWriteIOPS"; } }

        public string VMGuestDiskWriteIOPSSummary { get { return "VMGuestDiskWriteIOPSSummary"; } }

        public string VMGuestDiskWriteMBps { get { return "VMGuestDiskWriteMBps"; } }

        public string VMGuestDiskWriteMBpsSummary { get { return "VMGuestDiskWriteMBpsSummary"; } }

        /// <summary>
        /// VMGuest memory comes in MB and Percent.
        /// </summary>
        public string VMGuestMemoryUsageMB { get { return "VMGuestMemoryUsageMB"; } }

        public string VMGuestMemoryUsageMBSummary { get { return "VMGuestMemoryUsageMBSummary"; } }

        public string VMGuestMemoryUsagePercent { get { return "VMGuestMemoryUsagePercent"; } }

        public string VMGuestMemoryUsagePercentSummary { get { return "VMGuestMemoryUsagePercentSummary"; } }

        /// <summary>
        /// This is the only VMGuest network key.
        /// </summary>
        public string VMGuestNetworkTransferMBps { get { return "VMGuestNetworkTransferMBps"; } }

        public string VMGuestNetworkTransferMBpsSummary { get { return "VMGuestNetworkTransferMBpsSummary"; } }

        /// <summary>
        /// VMHost has only CPU keys (MHz, Percent) and memory keys (MB, Percent), each with its
        /// Summary.
        /// </summary>
        public string VMHostCpuUsageMHz { get { return "VMHostCpuUsageMHz"; } }

        public string VMHostCpuUsageMHzSummary { get { return "VMHostCpuUsageMHzSummary"; } }

        public string VMHostCpuUsagePercent { get { return "VMHostCpuUsagePercent"; } }

        public string VMHostCpuUsagePercentSummary { get { return "VMHostCpuUsagePercentSummary"; } }

        /// <summary>
        /// These are the VMHost memory keys, the last of the VMHost group.
        /// </summary>
        public string VMHostMemoryUsageMB { get { return "VMHostMemoryUsageMB"; } }

        public string VMHostMemoryUsageMBSummary { get { return "VMHostMemoryUsageMBSummary"; } }

        public string VMHostMemoryUsagePercent { get { return "VMHostMemoryUsagePercent"; } }

        public string VMHostMemoryUsagePercentSummary { get { return "VMHostMemoryUsagePercentSummary"; } }

        /// <summary>
        /// VMList has no Summary key. It sits between VMHost and VMMemory because "L" sorts between
        /// "H" and "M".
        /// </summary>
        public string VMList { get { return "VMList"; } }

        /// <summary>
        /// The VM memory keys come after the Guest and Host groups, since "M" sorts after "G" and
        /// "H".
        /// </summary>
        public string VMMemoryUsageMB { get { return "VMMemoryUsageMB"; } }

        public string VMMemoryUsageMBSummary { get { return "VMMemoryUsageMBSummary"; } }

        public string VMMemoryUsagePercent { get { return "VMMemoryUsagePercent"; } }

        public string VMMemoryUsagePercentSummary { get { return "VMMemoryUsagePercentSummary"; } }

        /// <summary>
        /// These are the VM network keys: Reception, Transfer, Transmission.
        /// </summary>
        public string VMNetworkReceptionMBps { get { return "VMNetworkReceptionMBps"; } }

        public string VMNetworkReceptionMBpsSummary { get { return "VMNetworkReceptionMBpsSummary"; } }

        public string VMNetworkTransferMBps { get { return "VMNetworkTransferMBps"; } }

        public string VMNetworkTransferMBpsSummary { get { return "VMNetworkTransferMBpsSummary"; } }

        public string VMNetworkTransmissionMBps { get { return "VMNetworkTransmissionMBps"; } }

        public string VMNetworkTransmissionMBpsSummary { get { return "VMNetworkTransmissionMBpsSummary"; } }

        /// <summary>
        /// The VMServer keys repeat the PM set key for key, including CurrentPowerW and a List key
        /// without a Summary; only the prefix differs.
        /// </summary>
        public string VMServerCpuSystemUsagePercent { get { return "VMServerCpuSystemUsagePercent"; } }

        public string VMServerCpuSystemUsagePercentSummary { get { return "VMServerCpuSystemUsagePercentSummary"; } }

        public string VMServerCpuUsageMHz { get { return "VMServerCpuUsageMHz"; } }

        public string VMServerCpuUsageMHzSummary { get { return "VMServerCpuUsageMHzSummary"; } }

        public string VMServerCpuUsagePercent { get { return "VMServerCpuUsagePercent"; } }

        public string VMServerCpuUsagePercentSummary { get { return "VMServerCpuUsagePercentSummary"; } }

        public string VMServerCpuUserUsagePercent { get { return "VMServerCpuUserUsagePercent"; } }

        public string VMServerCpuUserUsagePercentSummary { get { return "VMServerCpuUserUsagePercentSummary"; } }

        /// <summary>
        /// This is the only power key besides PMCurrentPowerW.
        /// </summary>
        public string VMServerCurrentPowerW { get { return "VMServerCurrentPowerW"; } }

        public string VMServerCurrentPowerWSummary { get { return "VMServerCurrentPowerWSummary"; } }

        /// <summary>
        /// The VMServer disk keys follow the PM disk layout.
        /// </summary>
        public string VMServerDiskIOPS { get { return "VMServerDiskIOPS"; } }

        public string VMServerDiskIOPSSummary { get { return "VMServerDiskIOPSSummary"; } }

        public string VMServerDiskReadIOPS { get { return "VMServerDiskReadIOPS"; } }

        public string VMServerDiskReadIOPSSummary { get { return "VMServerDiskReadIOPSSummary"; } }

        public string VMServerDiskReadMBps { get { return "VMServerDiskReadMBps"; } }

        public string VMServerDiskReadMBpsSummary { get { return "VMServerDiskReadMBpsSummary"; } }

        public string VMServerDiskTransferMBps { get { return "VMServerDiskTransferMBps"; } }

        public string VMServerDiskTransferMBpsSummary { get { return "VMServerDiskTransferMBpsSummary"; } }

        public string VMServerDiskUsageGB { get { return "VMServerDiskUsageGB"; } }

        public string VMServerDiskUsageGBSummary { get { return "VMServerDiskUsageGBSummary"; } }

        public string VMServerDiskUsagePercent { get { return "VMServerDiskUsagePercent"; } }

        public string VMServerDiskUsagePercentSummary { get { return "VMServerDiskUsagePercentSummary"; } }

        public string VMServerDiskWriteIOPS { get { return "VMServerDiskWriteIOPS"; } }

        public string VMServerDiskWriteIOPSSummary { get { return "VMServerDiskWriteIOPSSummary"; } }

        public string VMServerDiskWriteMBps { get { return "VMServerDiskWriteMBps"; } }

        public string VMServerDiskWriteMBpsSummary { get { return "VMServerDiskWriteMBpsSummary"; } }

        /// <summary>
        /// VMServerList matches PMList and has no Summary.
        /// </summary>
        public string VMServerList { get { return "VMServerList"; } }

        /// <summary>
        /// These are the VMServer memory keys, MB then Percent.
        /// </summary>
        public string VMServerMemoryUsageMB { get { return "VMServerMemoryUsageMB"; } }

        public string VMServerMemoryUsageMBSummary { get { return "VMServerMemoryUsageMBSummary"; } }

        public string VMServerMemoryUsagePercent { get { return "VMServerMemoryUsagePercent"; } }

        public string VMServerMemoryUsagePercentSummary { get { return "VMServerMemoryUsagePercentSummary"; } }

        /// <summary>
        /// The VMServer network keys are the full three pairs.
        /// </summary>
        public string VMServerNetworkReceptionMBps { get { return "VMServerNetworkReceptionMBps"; } }

        public string VMServerNetworkReceptionMBpsSummary { get { return "VMServerNetworkReceptionMBpsSummary"; } }

        public string VMServerNetworkTransferMBps { get { return "VMServerNetworkTransferMBps"; } }

        public string VMServerNetworkTransferMBpsSummary { get { return "VMServerNetworkTransferMBpsSummary"; } }

        public string VMServerNetworkTransmissionMBps { get { return "VMServerNetworkTransmissionMBps"; } }

        /// <summary>
        /// This is the last key in ordinal order.
        /// </summary>
        public string VMServerNetworkTransmissionMBpsSummary { get { return "VMServerNetworkTransmissionMBpsSummary"; } }
    }
}
