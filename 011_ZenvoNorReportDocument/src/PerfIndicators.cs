/*
 * Builds fixed lookup tables that tie report table keys and column keys to indicator labels, each
 * paired with a calculation method and a unit conversion flag. The constructor takes the two key
 * objects and fills every map at once through overloaded private Add methods. The parameter types
 * of each Add call decide which map the entry lands in. Column entries can be found forward by
 * column key, or backward by indicator label, where one label may cover several columns. Table
 * entries are found by table key, and resource pool entries by table key plus column key or table
 * key plus indicator; every getter returns null for an unknown key.
 */
using System;
using System.Collections.Generic;

namespace ZenvoNor.ReportDocument {
    /// <summary>
    /// Holds only lookup state. Every map is filled by the constructor, because the Add methods are
    /// private and only the three Set methods call them, so the contents do not change after
    /// construction.
    /// </summary>
    internal class PerfIndicators {
        /// <summary>
        /// The key objects are read only while the maps are filled, and every key they yield is
        /// used as a string. They must be non-null, or the first Set method fails on member access.
        /// </summary>
        private TableKey TableKey { get; set; }
        private ColumnKey ColumnKey { get; set; }

        /// <summary>
        /// Column key to its single setting, with TableKey null. A second Add for the same column
        /// key replaces the first entry here.
        /// </summary>
        private Dictionary<string, PerfDataSetting> cpMap = new Dictionary<string, PerfDataSetting>();
        /// <summary>
        /// Indicator label to every column setting that shares it, kept in the order the entries
        /// were added. For example, "CPU Usage (MHz)" holds the AvgCpuUsageMHz entry (Average)
        /// first and the MaxCpuUsageMHz entry (Max) second. Unlike cpMap, entries are appended and
        /// never replaced.
        /// </summary>
        private Dictionary<string, List<PerfDataSetting>> cpReverseMap = new Dictionary<string, List<PerfDataSetting>>();
        /// <summary>
        /// Table key to a table-wide setting, whose Calculation is always None and whose ColumnKey
        /// is null. Many table keys share one label, and this map has no reverse direction, so a
        /// label cannot be turned back into a table key here.
        /// </summary>
        private Dictionary<string, PerfDataSetting> tpMap = new Dictionary<string, PerfDataSetting>();
        /// <summary>
        /// Two levels: table key, then column key. The same column keys (Capacity, Reserved and so
        /// on) are reused by five tables, so nesting under the table keeps, for example,
        /// ResourcePoolCpu/Capacity and ResourcePoolMemory/Capacity apart.
        /// </summary>
        private Dictionary<string, Dictionary<string, PerfDataSetting>> tcpMap = new Dictionary<string, Dictionary<string, PerfDataSetting>>();
        /// <summary>
        /// Same nesting as tcpMap, but the inner key is the indicator label. This only works one to
        /// one because each table's labels are distinct strings. A repeated label within one table
        /// would keep only the last entry.
        /// </summary>
        private Dictionary<string, Dictionary<string, PerfDataSetting>> tcpReverseMap = new Dictionary<string, Dictionary<string, PerfDataSetting>>();

        /// <summary>
        /// The keys are stored before the Set calls because each Set method reads them. The three
        /// Set methods write to separate maps, so their order relative to each other does not
        /// change the result.
        /// </summary>
        public PerfIndicators(TableKey tkey, ColumnKey ckey) {
            this.TableKey = tkey;
            this.ColumnKey = ckey;
            SetColumnCalculationMap();
            SetTableIndicatorMap();
            SetTableColumnIndicatorMap();
        }

        /// <summary>
        /// Registers per-column settings. Most metrics come in an Average/Max pair that shares one
        /// indicator label, so a reverse lookup on that label returns both columns. Disk space and
        /// disk usage entries use Latest instead.
        /// </summary>
        private void SetColumnCalculationMap() {
            // Four arguments plus a CalculationMethod resolve to the column overload, which stores
            // the entry in cpMap and cpReverseMap. Without the CalculationMethod argument, the
            // call would resolve to a table overload instead.
            Add(this.ColumnKey.AvgCpuUsageMHz, "CPU Usage (MHz)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxCpuUsageMHz, "CPU Usage (MHz)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgCpuUsagePercent, "CPU Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxCpuUsagePercent, "CPU Usage (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgCpuSystemUsagePercent, "CPU System Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxCpuSystemUsagePercent, "CPU System Usage (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgCpuUserUsagePercent, "CPU User Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxCpuUserUsagePercent, "CPU User Usage (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgGuestCpuUsageMHz, "Guest CPU Usage (MHz)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestCpuUsageMHz, "Guest CPU Usage (MHz)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgGuestCpuUsagePercent, "Guest CPU Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestCpuUsagePercent, "Guest CPU Usage (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgHostCpuUsageMHz, "Host CPU Usage (MHz)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxHostCpuUsageMHz, "Host CPU Usage (MHz)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgHostCpuUsagePercent, "Host CPU Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxHostCpuUsagePercent, "Host CPU Usage (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgMemoryUsageMB, "Physical Memory Space (MB)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxMemoryUsageMB, "Physical Memory Space (MB)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgMemoryUsagePercent, "Physical Memory Space Ratio (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxMemoryUsagePercent, "Physical Memory Space Ratio (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgGuestMemoryUsageMB, "Guest Memory Usage (MB)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestMemoryUsageMB, "Guest Memory Usage (MB)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgGuestMemoryUsagePercent, "Guest Memory Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestMemoryUsagePercent, "Guest Memory Usage (%)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgHostMemoryUsageMB, "Host Memory Usage (MB)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxHostMemoryUsageMB, "Host Memory Usage (MB)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgHostMemoryUsagePercent, "Host Memory Usage (%)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxHostMemoryUsagePercent, "Host Memory Usage (%)", CalculationMethod.Max);
            // The label names a Bytes/sec source, while the column key is named in MBps. The BToMB
            // flag travels with the setting so that a consumer can convert the values. Average and
            // Max entries of the same label carry the same flag.
            Add(this.ColumnKey.AvgNetworkTransferMBps, "Network Packet Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxNetworkTransferMBps, "Network Packet Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgNetworkReceptionMBps, "Network Packet Reception Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxNetworkReceptionMBps, "Network Packet Reception Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgNetworkTransmissionMBps, "Network Packet Transmission Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxNetworkTransmissionMBps, "Network Packet Transmission Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgGuestNetworkTransferMBps, "Guest Network Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxGuestNetworkTransferMBps, "Guest Network Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgDiskTransferMBps, "Disk Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxDiskTransferMBps, "Disk Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgDiskIOPS, "Disk IO Count (IO/sec)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxDiskIOPS, "Disk IO Count (IO/sec)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgDiskReadMBps, "Disk Read Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxDiskReadMBps, "Disk Read Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgDiskWriteMBps, "Disk Write Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxDiskWriteMBps, "Disk Write Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgDiskReadIOPS, "Disk Read Count (IO/sec)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxDiskReadIOPS, "Disk Read Count (IO/sec)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgDiskWriteIOPS, "Disk Write Count (IO/sec)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxDiskWriteIOPS, "Disk Write Count (IO/sec)", CalculationMethod.Max);
            // A Latest entry records a single column for the label "Disk Space (MB)" with the
            // MBToGB flag, instead of an Average/Max pair.
            Add(this.ColumnKey.DiskUsageGB, "Disk Space (MB)", CalculationMethod.Latest, UnitConversion.MBToGB);
            Add(this.ColumnKey.DiskUsagePercent, "Disk Space Ratio (%)", CalculationMethod.Latest);
            Add(this.ColumnKey.AvgGuestDiskTransferMBps, "Guest Disk Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxGuestDiskTransferMBps, "Guest Disk Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgGuestDiskIOPS, "Guest Disk IO Count (IO/sec)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestDiskIOPS, "Guest Disk IO Count (IO/sec)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgGuestDiskReadMBps, "Guest Disk Read Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxGuestDiskReadMBps, "Guest Disk Read Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgGuestDiskWriteMBps, "Guest Disk Write Transfer Rate (Bytes/sec)", CalculationMethod.Average, UnitConversion.BToMB);
            Add(this.ColumnKey.MaxGuestDiskWriteMBps, "Guest Disk Write Transfer Rate (Bytes/sec)", CalculationMethod.Max, UnitConversion.BToMB);
            Add(this.ColumnKey.AvgGuestDiskReadIOPS, "Guest Disk Read Count (IO/sec)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestDiskReadIOPS, "Guest Disk Read Count (IO/sec)", CalculationMethod.Max);
            Add(this.ColumnKey.AvgGuestDiskWriteIOPS, "Guest Disk Write Count (IO/sec)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxGuestDiskWriteIOPS, "Guest Disk Write Count (IO/sec)", CalculationMethod.Max);
            Add(this.ColumnKey.GuestDiskUsageGB, "Guest Disk Usage (MB)", CalculationMethod.Latest, UnitConversion.MBToGB);
            Add(this.ColumnKey.GuestDiskUsagePercent, "Guest Disk Usage (%)", CalculationMethod.Latest);
            // "Current Power (W)" is registered three times, under different column keys. Its
            // reverse list therefore ends up as Average, Max, Latest, in that order.
            Add(this.ColumnKey.AvgCurrentPowerW, "Current Power (W)", CalculationMethod.Average);
            Add(this.ColumnKey.MaxCurrentPowerW, "Current Power (W)", CalculationMethod.Max);
            Add(this.ColumnKey.CurrentPowerW, "Current Power (W)", CalculationMethod.Latest);
        }

        /// <summary>
        /// Registers table-wide settings, one per table key. Several key groups (VMServer, VM, PM,
        /// then five resource pool groups) reuse the same labels. Because tpMap is keyed by table,
        /// the shared labels do not collide.
        /// </summary>
        private void SetTableIndicatorMap() {
            // Two string arguments select the table overload Add(string, string), which stores the
            // entry with UnitConversion.None in tpMap.
            Add(this.TableKey.VMServerCpuUsageMHz, "CPU Usage (MHz)");
            Add(this.TableKey.VMServerCpuUsagePercent, "CPU Usage (%)");
            Add(this.TableKey.VMServerCpuSystemUsagePercent, "CPU System Usage (%)");
            Add(this.TableKey.VMServerCpuUserUsagePercent, "CPU User Usage (%)");
            Add(this.TableKey.VMServerMemoryUsageMB, "Physical Memory Space (MB)");
            Add(this.TableKey.VMServerMemoryUsagePercent, "Physical Memory Space Ratio (%)");
            // A UnitConversion third argument selects the table overload with an explicit flag.
            // The same label with a CalculationMethod added would land in the column maps instead.
            Add(this.TableKey.VMServerNetworkTransferMBps, "Network Packet Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMServerNetworkReceptionMBps, "Network Packet Reception Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMServerNetworkTransmissionMBps, "Network Packet Transmission Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMServerDiskTransferMBps, "Disk Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMServerDiskIOPS, "Disk IO Count (IO/sec)");
            Add(this.TableKey.VMServerDiskReadMBps, "Disk Read Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMServerDiskWriteMBps, "Disk Write Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMServerDiskReadIOPS, "Disk Read Count (IO/sec)");
            Add(this.TableKey.VMServerDiskWriteIOPS, "Disk Write Count (IO/sec)");
            // The label reads "(MB)" while the key is named in GB. The MBToGB flag stored with the
            // entry records that gap for whoever reads the setting.
            Add(this.TableKey.VMServerDiskUsageGB, "Disk Space (MB)", UnitConversion.MBToGB);
            Add(this.TableKey.VMServerDiskUsagePercent, "Disk Space Ratio (%)");
            Add(this.TableKey.VMServerCurrentPowerW, "Current Power (W)");

            // The VM group repeats the VMServer labels and adds the Guest and Host variants found
            // in the column map. It has no "Current Power (W)" entry, unlike the VMServer and PM
            // groups.
            Add(this.TableKey.VMCpuUsageMHz, "CPU Usage (MHz)");
            Add(this.TableKey.VMCpuUsagePercent, "CPU Usage (%)");
            Add(this.TableKey.VMCpuSystemUsagePercent, "CPU System Usage (%)");
            Add(this.TableKey.VMCpuUserUsagePercent, "CPU User Usage (%)");
            Add(this.TableKey.VMGuestCpuUsageMHz, "Guest CPU Usage (MHz)");
            Add(this.TableKey.VMGuestCpuUsagePercent, "Guest CPU Usage (%)");
            Add(this.TableKey.VMHostCpuUsageMHz, "Host CPU Usage (MHz)");
            Add(this.TableKey.VMHostCpuUsagePercent, "Host CPU Usage (%)");
            Add(this.TableKey.VMMemoryUsageMB, "Physical Memory Space (MB)");
            Add(this.TableKey.VMMemoryUsagePercent, "Physical Memory Space Ratio (%)");
            Add(this.TableKey.VMGuestMemoryUsageMB, "Guest Memory Usage (MB)");
            Add(this.TableKey.VMGuestMemoryUsagePercent, "Guest Memory Usage (%)");
            Add(this.TableKey.VMHostMemoryUsageMB, "Host Memory Usage (MB)");
            Add(this.TableKey.VMHostMemoryUsagePercent, "Host Memory Usage (%)");
            Add(this.TableKey.VMNetworkTransferMBps, "Network Packet Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMNetworkReceptionMBps, "Network Packet Reception Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMNetworkTransmissionMBps, "Network Packet Transmission Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMGuestNetworkTransferMBps, "Guest Network Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMDiskTransferMBps, "Disk Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMDiskIOPS, "Disk IO Count (IO/sec)");
            Add(this.TableKey.VMDiskReadMBps, "Disk Read Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMDiskWriteMBps, "Disk Write Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMDiskReadIOPS, "Disk Read Count (IO/sec)");
            Add(this.TableKey.VMDiskWriteIOPS, "Disk Write Count (IO/sec)");
            Add(this.TableKey.VMDiskUsageGB, "Disk Space (MB)", UnitConversion.MBToGB);
            Add(this.TableKey.VMDiskUsagePercent, "Disk Space Ratio (%)");
            Add(this.TableKey.VMGuestDiskTransferMBps, "Guest Disk Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMGuestDiskIOPS, "Guest Disk IO Count (IO/sec)");
            Add(this.TableKey.VMGuestDiskReadMBps, "Guest Disk Read Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMGuestDiskWriteMBps, "Guest Disk Write Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.VMGuestDiskReadIOPS, "Guest Disk Read Count (IO/sec)");
            Add(this.TableKey.VMGuestDiskWriteIOPS, "Guest Disk Write Count (IO/sec)");
            Add(this.TableKey.VMGuestDiskUsageGB, "Guest Disk Usage (MB)", UnitConversion.MBToGB);
            Add(this.TableKey.VMGuestDiskUsagePercent, "Guest Disk Usage (%)");

            // The PM group uses the same label set as the VMServer group, including "Current Power
            // (W)".
            Add(this.TableKey.PMCpuUsageMHz, "CPU Usage (MHz)");
            Add(this.TableKey.PMCpuUsagePercent, "CPU Usage (%)");
            Add(this.TableKey.PMCpuSystemUsagePercent, "CPU System Usage (%)");
            Add(this.TableKey.PMCpuUserUsagePercent, "CPU User Usage (%)");
            Add(this.TableKey.PMMemoryUsageMB, "Physical Memory Space (MB)");
            Add(this.TableKey.PMMemoryUsagePercent, "Physical Memory Space Ratio (%)");
            Add(this.TableKey.PMNetworkTransferMBps, "Network Packet Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.PMNetworkReceptionMBps, "Network Packet Reception Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.PMNetworkTransmissionMBps, "Network Packet Transmission Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.PMDiskTransferMBps, "Disk Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.PMDiskIOPS, "Disk IO Count (IO/sec)");
            Add(this.TableKey.PMDiskReadMBps, "Disk Read Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.PMDiskWriteMBps, "Disk Write Transfer Rate (Bytes/sec)", UnitConversion.BToMB);
            Add(this.TableKey.PMDiskReadIOPS, "Disk Read Count (IO/sec)");
            Add(this.TableKey.PMDiskWriteIOPS, "Disk Write Count (IO/sec)");
            Add(this.TableKey.PMDiskUsageGB, "Disk Space (MB)", UnitConversion.MBToGB);
            Add(this.TableKey.PMDiskUsagePercent, "Disk Space Ratio (%)");
            Add(this.TableKey.PMCurrentPowerW, "Current Power (W)");

            // Each resource pool group registers nine labels: Capacity, Reserved, Consumed,
            // ActuallyConsumed and Unused, plus a percentage form for all but Capacity. Most of
            // these labels match the ones that SetTableColumnIndicatorMap attaches to the matching
            // resource pool table and column pair.
            Add(this.TableKey.ResourcePoolVMCapacity, "VMNumber.Capacity");
            Add(this.TableKey.ResourcePoolVMReserved, "VMNumber.Reserved");
            Add(this.TableKey.ResourcePoolVMReservedPercent, "VMNumber.Reserved (%)");
            Add(this.TableKey.ResourcePoolVMConsumed, "VMNumber.Consumed");
            Add(this.TableKey.ResourcePoolVMConsumedPercent, "VMNumber.Consumed (%)");
            Add(this.TableKey.ResourcePoolVMActuallyConsumed, "VMNumber.ActuallyConsumed");
            Add(this.TableKey.ResourcePoolVMActuallyConsumedPercent, "VMNumber.ActuallyConsumed (%)");
            // The key says NotConsumed while the label says Unused. Lookups go by these exact
            // strings, so callers must match the label text as written.
            Add(this.TableKey.ResourcePoolVMNotConsumed, "VMNumber.Unused");
            Add(this.TableKey.ResourcePoolVMNotConsumedPercent, "VMNumber.Unused (%)");

            // The CPU group shows its absolute values in MHz, the Memory group in MB and the
            // Datastore group in GB, all with UnitConversion.None.
            Add(this.TableKey.ResourcePoolCpuCapacity, "CPU.Capacity (MHz)");
            Add(this.TableKey.ResourcePoolCpuReserved, "CPU.Reserved (MHz)");
            Add(this.TableKey.ResourcePoolCpuReservedPercent, "CPU.Reserved (%)");
            Add(this.TableKey.ResourcePoolCpuConsumed, "CPU.Consumed (MHz)");
            Add(this.TableKey.ResourcePoolCpuConsumedPercent, "CPU.Consumed (%)");
            Add(this.TableKey.ResourcePoolCpuActuallyConsumed, "CPU.ActuallyConsumed (MHz)");
            Add(this.TableKey.ResourcePoolCpuActuallyConsumedPercent, "CPU.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolCpuNotConsumed, "CPU.Unused (MHz)");
            Add(this.TableKey.ResourcePoolCpuNotConsumedPercent, "CPU.Unused (%)");

            Add(this.TableKey.ResourcePoolVcpuCapacity, "vCPUNumber.Capacity");
            Add(this.TableKey.ResourcePoolVcpuReserved, "vCPUNumber.Reserved");
            Add(this.TableKey.ResourcePoolVcpuReservedPercent, "vCPUNumber.Reserved (%)");
            Add(this.TableKey.ResourcePoolVcpuConsumed, "vCPUNumber.Consumed");
            Add(this.TableKey.ResourcePoolVcpuConsumedPercent, "vCPUNumber.Consumed (%)");
            Add(this.TableKey.ResourcePoolVcpuActuallyConsumed, "vCPUNumber.ActuallyConsumed");
            Add(this.TableKey.ResourcePoolVcpuActuallyConsumedPercent, "vCPUNumber.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolVcpuNotConsumed, "vCPUNumber.Unused");
            Add(this.TableKey.ResourcePoolVcpuNotConsumedPercent, "vCPUNumber.Unused (%)");

            Add(this.TableKey.ResourcePoolMemoryCapacity, "Memory.Capacity (MB)");
            Add(this.TableKey.ResourcePoolMemoryReserved, "Memory.Reserved (MB)");
            Add(this.TableKey.ResourcePoolMemoryReservedPercent, "Memory.Reserved (%)");
            Add(this.TableKey.ResourcePoolMemoryConsumed, "Memory.Consumed (MB)");
            Add(this.TableKey.ResourcePoolMemoryConsumedPercent, "Memory.Consumed (%)");
            Add(this.TableKey.ResourcePoolMemoryActuallyConsumed, "Memory.ActuallyConsumed (MB)");
            Add(this.TableKey.ResourcePoolMemoryActuallyConsumedPercent, "Memory.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolMemoryNotConsumed, "Memory.Unused (MB)");
            Add(this.TableKey.ResourcePoolMemoryNotConsumedPercent, "Memory.Unused (%)");

            Add(this.TableKey.ResourcePoolDatastoreCapacity, "Datastore.Capacity (GB)");
            Add(this.TableKey.ResourcePoolDatastoreReserved, "Datastore.Reserved (GB)");
            Add(this.TableKey.ResourcePoolDatastoreReservedPercent, "Datastore.Reserved (%)");
            Add(this.TableKey.ResourcePoolDatastoreConsumed, "Datastore.Consumed (GB)");
            Add(this.TableKey.ResourcePoolDatastoreConsumedPercent, "Datastore.Consumed (%)");
            Add(this.TableKey.ResourcePoolDatastoreActuallyConsumed, "Datastore.ActuallyConsumed (GB)");
            Add(this.TableKey.ResourcePoolDatastoreActuallyConsumedPercent, "Datastore.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolDatastoreNotConsumed, "Datastore.Unused (GB)");
            Add(this.TableKey.ResourcePoolDatastoreNotConsumedPercent, "Datastore.Unused (%)");
        }

        /// <summary>
        /// Registers the resource pool entries a second way, by table plus column. Five tables each
        /// map the same nine column keys to labels prefixed with the group name. All entries use
        /// UnitConversion.None and Calculation None.
        /// </summary>
        private void SetTableColumnIndicatorMap() {
            // Three string arguments select Add(tableKey, columnKey, indicator). This overload
            // writes into both nested maps, under this table key.
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.Capacity, "VMNumber.Capacity");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.Reserved, "VMNumber.Reserved");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.ReservedPercent, "VMNumber.Reserved (%)");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.Consumed, "VMNumber.Consumed");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.ConsumedPercent, "VMNumber.Consumed (%)");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.ActuallyConsumed, "VMNumber.ActuallyConsumed");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.ActuallyConsumedPercent, "VMNumber.ActuallyConsumed (%)");
            // The NotConsumed column maps to the "Unused" label, so GetTableColumnPerfDataSetting
            // must be asked for "VMNumber.Unused", not a NotConsumed form.
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.NotConsumed, "VMNumber.Unused");
            Add(this.TableKey.ResourcePoolVM, this.ColumnKey.NotConsumedPercent, "VMNumber.Unused (%)");

            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.Capacity, "CPU.Capacity (MHz)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.Reserved, "CPU.Reserved (MHz)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.ReservedPercent, "CPU.Reserved (%)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.Consumed, "CPU.Consumed (MHz)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.ConsumedPercent, "CPU.Consumed (%)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.ActuallyConsumed, "CPU.ActuallyConsumed (MHz)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.ActuallyConsumedPercent, "CPU.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.NotConsumed, "CPU.Unused (MHz)");
            Add(this.TableKey.ResourcePoolCpu, this.ColumnKey.NotConsumedPercent, "CPU.Unused (%)");

            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.Capacity, "vCPUNumber.Capacity");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.Reserved, "vCPUNumber.Reserved");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.ReservedPercent, "vCPUNumber.Reserved (%)");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.Consumed, "vCPUNumber.Consumed");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.ConsumedPercent, "vCPUNumber.Consumed (%)");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.ActuallyConsumed, "vCPUNumber.ActuallyConsumed");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.ActuallyConsumedPercent, "vCPUNumber.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.NotConsumed, "vCPUNumber.Unused");
            Add(this.TableKey.ResourcePoolVcpu, this.ColumnKey.NotConsumedPercent, "vCPUNumber.Unused (%)");

            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.Capacity, "Memory.Capacity (MB)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.Reserved, "Memory.Reserved (MB)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.ReservedPercent, "Memory.Reserved (%)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.Consumed, "Memory.Consumed (MB)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.ConsumedPercent, "Memory.Consumed (%)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.ActuallyConsumed, "Memory.ActuallyConsumed (MB)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.ActuallyConsumedPercent, "Memory.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.NotConsumed, "Memory.Unused (MB)");
            Add(this.TableKey.ResourcePoolMemory, this.ColumnKey.NotConsumedPercent, "Memory.Unused (%)");

            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.Capacity, "Datastore.Capacity (GB)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.Reserved, "Datastore.Reserved (GB)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.ReservedPercent, "Datastore.Reserved (%)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.Consumed, "Datastore.Consumed (GB)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.ConsumedPercent, "Datastore.Consumed (%)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.ActuallyConsumed, "Datastore.ActuallyConsumed (GB)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.ActuallyConsumedPercent, "Datastore.ActuallyConsumed (%)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.NotConsumed, "Datastore.Unused (GB)");
            Add(this.TableKey.ResourcePoolDatastore, this.ColumnKey.NotConsumedPercent, "Datastore.Unused (%)");
        }

        /// <summary>
        /// Column overload with no conversion. The CalculationMethod parameter type is what sets it
        /// apart from the three-string table+column overload.
        /// </summary>
        private void Add(string columnKey, string indicator, CalculationMethod calculation) {
            Add(columnKey, indicator, calculation, UnitConversion.None);
        }
        /// <summary>
        /// Builds one setting and indexes it twice. It replaces the cpMap entry for the column key
        /// and appends to the list for the label. Calling this twice with the same column key
        /// leaves one cpMap entry but two list entries for that key.
        /// </summary>
        private void Add(string columnKey, string indicator, CalculationMethod calculation, UnitConversion unitConversion) {
            var d = new PerfDataSetting {
                TableKey = null,
                ColumnKey = columnKey,
                Indicator = indicator,
                Calculation = calculation,
                UnitConversion = unitConversion
            };
            // Indexer assignment, not Dictionary.Add, so a repeated column key overwrites instead
            // of throwing.
            cpMap[columnKey] = d;
            List<PerfDataSetting> r;
            // Creates the label's list on first use and stores it before appending. Later Add
            // calls for the same label then extend that same list instance.
            if (!cpReverseMap.TryGetValue(indicator, out r)) {
                r = new List<PerfDataSetting>();
                cpReverseMap[indicator] = r;
            }
            // Appending keeps the registration order, so callers that read the list see the
            // Average entry before the Max entry for each pair.
            r.Add(d);
        }
        /// <summary>
        /// Forward column lookup that returns only the label. It gives null when the column key was
        /// never registered; a null argument makes TryGetValue throw ArgumentNullException instead.
        /// </summary>
        public string GetCalcColumnIndicator(string columnKey) {
            PerfDataSetting p;
            if (!cpMap.TryGetValue(columnKey, out p)) {
                return null;
            }
            return p.Indicator;
        }
        /// <summary>
        /// Reverse column lookup. It returns null for an unknown label; otherwise it returns every
        /// column setting registered under that label, for example two entries for "Disk IO Count
        /// (IO/sec)".
        /// </summary>
        public List<PerfDataSetting> GetCalcColumnPerfDataSettings(string indicator) {
            List<PerfDataSetting> d;
            if (!cpReverseMap.TryGetValue(indicator, out d)) {
                return null;
            }
            // This is the stored list instance, so changes a caller makes to it show up in later
            // lookups of the same label.
            return d;
        }

        /// <summary>
        /// Table overload with no conversion, picked when only a key and a label are passed.
        /// </summary>
        private void Add(string tableKey, string indicator) {
            Add(tableKey, indicator, UnitConversion.None);
        }
        /// <summary>
        /// Table overload with an explicit flag. The UnitConversion parameter type separates it
        /// from the CalculationMethod column overload of the same arity.
        /// </summary>
        private void Add(string tableKey, string indicator, UnitConversion unitConversion) {
            // Indexer assignment, so a repeated table key keeps only the last label and flag.
            tpMap[tableKey] = new PerfDataSetting {
                TableKey = tableKey,
                ColumnKey = null,
                Indicator = indicator,
                Calculation = CalculationMethod.None,
                UnitConversion = unitConversion
            };
        }
        /// <summary>
        /// Returns only the label for a table key, or null when the key was never registered.
        /// Several table keys can return the same label.
        /// </summary>
        public string GetTableIndicator(string tableKey) {
            PerfDataSetting p;
            if (!tpMap.TryGetValue(tableKey, out p)) {
                return null;
            }
            return p.Indicator;
        }
        /// <summary>
        /// Returns the whole stored setting, including its UnitConversion flag, or null for an
        /// unknown key. Calculation on the result is always None.
        /// </summary>
        public PerfDataSetting GetTablePerfDataSetting(string tableKey) {
            PerfDataSetting p;
            if (!tpMap.TryGetValue(tableKey, out p)) {
                return null;
            }
            return p;
        }

        /// <summary>
        /// Table+column overload with no conversion. Every call in SetTableColumnIndicatorMap
        /// resolves here.
        /// </summary>
        private void Add(string tableKey, string columnKey, string indicator) {
            Add(tableKey, columnKey, indicator, UnitConversion.None);
        }
        /// <summary>
        /// Builds one setting carrying both keys and indexes it under the table twice: once by
        /// column key and once by label. Both nested maps then point at the same setting object.
        /// </summary>
        private void Add(string tableKey, string columnKey, string indicator, UnitConversion unitConversion) {
            var d = new PerfDataSetting {
                TableKey = tableKey,
                ColumnKey = columnKey,
                Indicator = indicator,
                Calculation = CalculationMethod.None,
                UnitConversion = unitConversion
            };
            Dictionary<string, PerfDataSetting> tm;
            // Creates the table's inner map on first use, so the nine column entries of one group
            // share a single inner dictionary.
            if (!tcpMap.TryGetValue(tableKey, out tm)) {
                tm = new Dictionary<string, PerfDataSetting>();
                tcpMap[tableKey] = tm;
            }
            // A repeated column key within the same table overwrites the earlier entry.
            tm[columnKey] = d;

            Dictionary<string, PerfDataSetting> tr;
            // The reverse map gets its own inner dictionary per table, created on first use just
            // like the forward one.
            if (!tcpReverseMap.TryGetValue(tableKey, out tr)) {
                tr = new Dictionary<string, PerfDataSetting>();
                tcpReverseMap[tableKey] = tr;
            }
            // Keyed by label within the table. For example, ResourcePoolDatastore maps
            // "Datastore.Capacity (GB)" back to the setting whose ColumnKey is Capacity.
            tr[indicator] = d;
        }
        /// <summary>
        /// Two-step lookup: first the table's inner map, then the column inside it. Either miss
        /// gives null, and a null argument at either step makes TryGetValue throw
        /// ArgumentNullException.
        /// </summary>
        public string GetTableColumnIndicator(string tableKey, string columnKey) {
            Dictionary<string, PerfDataSetting> cm;
            if (!tcpMap.TryGetValue(tableKey, out cm)) {
                return null;
            }
            PerfDataSetting d;
            // The table key can be known while the column is not. For example, a column key that
            // was never registered for that table also ends here with null.
            if (!cm.TryGetValue(columnKey, out d)) {
                return null;
            }
            return d.Indicator;
        }
        /// <summary>
        /// Reverse two-step lookup, from table and label to the full setting. It returns null when
        /// either the table key or the label is not registered.
        /// </summary>
        public PerfDataSetting GetTableColumnPerfDataSetting(string tableKey, string indicator) {
            Dictionary<string, PerfDataSetting> cm;
            if (!tcpReverseMap.TryGetValue(tableKey, out cm)) {
                return null;
            }
            PerfDataSetting d;
            // The label must match exactly as registered, including the unit suffix. For example,
            // "CPU.Reserved (MHz)" finds an entry while "CPU.Reserved" does not.
            if (!cm.TryGetValue(indicator, out d)) {
                return null;
            }
            return d;
        }
    }
}
