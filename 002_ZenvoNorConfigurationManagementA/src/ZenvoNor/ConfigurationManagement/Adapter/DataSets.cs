/*
 * Defines typed DataSets for configuration tables, each holding one DataTable whose columns are
 * built from a comma-separated list of names. ConfigurationDataTable derives each column's type
 * from the suffix of its name and makes Identifier the primary key when that column is present.
 * ConfigurationDataSet names the set and adds its one table. Each concrete set passes a new
 * instance of its nested table class and exposes it through a property that looks the table up by
 * name and casts it.
 */
using System;
using System.Data;

namespace ZenvoNor.ConfigurationManagement.Adapter
{
    /// <summary>
    /// A table of the typed DataSets: the columns the table adapter maps, identifiers as Guid,
    /// dates as DateTime, other values (and a name marked '?') as the database gives them.
    /// </summary>
    public abstract class ConfigurationDataTable : DataTable
    {
        /// <summary>
        /// Columns are added in list order, so a table's column positions follow the string the
        /// subclass gives.
        /// </summary>
        protected ConfigurationDataTable(string tableName, string columns) : base(tableName)
        {
            foreach (string column in columns.Split(','))
            {
                // Spaces after commas are trimmed, so "Identifier, Uuid" yields "Identifier" and
                // "Uuid"; a name repeated in the list makes Columns.Add throw.
                string name = column.Trim();
                Type type = typeof(object);
                // A trailing '?' keeps the column as object whatever its suffix, so "PoolId?"
                // becomes column "PoolId" of type object rather than Guid.
                if (name.EndsWith("?"))
                {
                    name = name.TrimEnd('?');
                }
                else if (name == "Identifier" || name.EndsWith("Id") || name.EndsWith("Uuid") || name.EndsWith("Identifier"))
                {
                    // The suffix tests are case-sensitive: "SensorGroupId", "ExtendedUuid",
                    // "ArrayIdentifier" and also "ThreadId" become Guid, while "RecordID" ends in
                    // "ID" and stays object.
                    type = typeof(Guid);
                }
                else if (name.EndsWith("Date"))
                {
                    // This is checked only after the Guid suffixes: "LastReadingDate" and
                    // "LastUpdateDate" become DateTime, and names with no matching suffix, such as
                    // "Type" or "Status", stay object.
                    type = typeof(DateTime);
                }
                Columns.Add(name, type);
            }
            // The match is exact, so a table whose only identifier columns are named like
            // "ArrayIdentifier" or "VmIdentifier" gets no primary key.
            if (Columns.Contains("Identifier"))
            {
                // Once the key is set, every row needs a unique, non-null Identifier Guid, and
                // Rows.Find can look rows up by it.
                PrimaryKey = new DataColumn[] { Columns["Identifier"] };
            }
        }
    }

    /// <summary>A typed DataSet that holds one table.</summary>
    public abstract class ConfigurationDataSet : DataSet
    {
        /// <summary>
        /// The table must already carry the name its subclass's accessor looks up, because
        /// Tables[name] returns null for an unknown name and the accessor would then return null.
        /// </summary>
        protected ConfigurationDataSet(string name, DataTable table)
        {
            DataSetName = name;
            Tables.Add(table);
        }
    }

    public class Machine : ConfigurationDataSet
    {
        public Machine() : base("Machine", new TBL_MachineDataTable()) { }
        /// <summary>
        /// This casts the table added by the constructor; the name here must equal the one given in
        /// TBL_MachineDataTable's constructor.
        /// </summary>
        public TBL_MachineDataTable TBL_Machine { get { return (TBL_MachineDataTable)Tables["TBL_Machine"]; } }

        public class TBL_MachineDataTable : ConfigurationDataTable
        {
            /// <summary>
            /// Uuid, PreviousGroupId, PreviousDefinitionId and ExtendedUuid become Guid, while the
            /// statuses, flags and counts stay object.
            /// </summary>
            public TBL_MachineDataTable() : base("TBL_Machine", "Identifier, Uuid, Name, Type, MachineSubType, Description, Location, UnitName, Path, ProductName, SerialNo, Number, Capacity, Priority, PowerStatus, HardwareStatus, OperatingSystemStatus, ManagedStatus, ManagedSubStatus, MaintenanceStatus, ExecuteStatus, DedicatedStatus, RunningStatus, SummaryStatus, EventPolicyStatus, ProtectFlag, SubstanceFlag, PreviousGroupId, PreviousDefinitionId, PreviousPoolStatus, ExtendedUuid, ThreadId, LastUpdateDate") { }
        }
    }

    public class PartsGroup : ConfigurationDataSet
    {
        public PartsGroup() : base("PartsGroup", new TBL_PartsGroupDataTable()) { }
        public TBL_PartsGroupDataTable TBL_PartsGroup { get { return (TBL_PartsGroupDataTable)Tables["TBL_PartsGroup"]; } }

        public class TBL_PartsGroupDataTable : ConfigurationDataTable
        {
            public TBL_PartsGroupDataTable() : base("TBL_PartsGroup", "Identifier, Uuid, Name, Type, Description, Size, HardwareStatus, PowerStatus, ManagedStatus, Number, SubstanceFlag, CpuSockets, CpuThreads, CpuCores, LogicalCpus, ThreadId, LastUpdateDate") { }
        }
    }

    public class Sensor : ConfigurationDataSet
    {
        public Sensor() : base("Sensor", new TBL_SensorDataTable()) { }
        public TBL_SensorDataTable TBL_Sensor { get { return (TBL_SensorDataTable)Tables["TBL_Sensor"]; } }

        public class TBL_SensorDataTable : ConfigurationDataTable
        {
            /// <summary>
            /// SensorGroupId becomes Guid and LastReadingDate becomes DateTime; RecordID and
            /// IDStrings stay object because the suffix test is case-sensitive.
            /// </summary>
            public TBL_SensorDataTable() : base("TBL_Sensor", "Identifier, SensorGroupId, SensorNumber, RecordID, IDStrings, LowCritical, NonLowCritical, NonUpperCritical, UpperCritical, SDRBytes, SensorTypeValue, EventReading, BaseUnit, SensorUnit, ModifierUnit, Linearization, ReadingValue, ReadingState, Status, ExclusionStatus, LastReadingDate, UpperCriticalRearm, UpperWarningRearm, LowerCriticalRearm, LowerWarningRearm, UpperNonrecoverable, UpperNonrecoverableRearm, LowerNonrecoverable, LowerNonrecoverableRearm, ThreadId, LastUpdateDate") { }
        }
    }

    public class PlacementRestriction : ConfigurationDataSet
    {
        public PlacementRestriction() : base("PlacementRestriction", new TBL_PlacementRestrictionDataTable()) { }
        public TBL_PlacementRestrictionDataTable TBL_PlacementRestriction { get { return (TBL_PlacementRestrictionDataTable)Tables["TBL_PlacementRestriction"]; } }

        public class TBL_PlacementRestrictionDataTable : ConfigurationDataTable
        {
            public TBL_PlacementRestrictionDataTable() : base("TBL_PlacementRestriction", "Identifier, GroupId, SourceId, TargetId, Type, Flag, Priority, ThreadId, LastUpdateDate") { }
        }
    }

    public class InstalledSoftware : ConfigurationDataSet
    {
        public InstalledSoftware() : base("InstalledSoftware", new TBL_InstalledSoftwareDataTable()) { }
        public TBL_InstalledSoftwareDataTable TBL_InstalledSoftware { get { return (TBL_InstalledSoftwareDataTable)Tables["TBL_InstalledSoftware"]; } }

        public class TBL_InstalledSoftwareDataTable : ConfigurationDataTable
        {
            public TBL_InstalledSoftwareDataTable() : base("TBL_InstalledSoftware", "Identifier, TargetId, Type, Name, Version, Description, ThreadId, LastUpdateDate") { }
        }
    }

    public class DiskArrayPath : ConfigurationDataSet
    {
        public DiskArrayPath() : base("DiskArrayPath", new TBL_DiskArrayPathDataTable()) { }
        public TBL_DiskArrayPathDataTable TBL_DiskArrayPath { get { return (TBL_DiskArrayPathDataTable)Tables["TBL_DiskArrayPath"]; } }

        public class TBL_DiskArrayPathDataTable : ConfigurationDataTable
        {
            /// <summary>
            /// DiskArrayId, ControllerId, PartsId and MachineId become Guid, and because no column
            /// is named Identifier this table has no primary key.
            /// </summary>
            public TBL_DiskArrayPathDataTable() : base("TBL_DiskArrayPath", "DiskArrayName, ControllerName, Location, Address, MachineName, DiskArrayId, ControllerId, PartsId, MachineId") { }
        }
    }

    public class StorageTopology : ConfigurationDataSet
    {
        public StorageTopology() : base("StorageTopology", new TBL_StorageTopologyDataTable()) { }
        public TBL_StorageTopologyDataTable TBL_StorageTopology { get { return (TBL_StorageTopologyDataTable)Tables["TBL_StorageTopology"]; } }

        public class TBL_StorageTopologyDataTable : ConfigurationDataTable
        {
            /// <summary>
            /// Every column ending in Identifier is Guid, while PoolId is marked '?' and so is left
            /// as object.
            /// </summary>
            public TBL_StorageTopologyDataTable() : base("TBL_StorageTopology", "ArrayIdentifier, ArrayName, PoolIdentifier, PoolId?, PoolName, VolumeIdentifier, VolumeName, VolumeNumber, VolumeType, VolumeManagedStatus, VolumeManagedSubStatus, DatastoreIdentifier, DatastoreName, PartitionType, MachineIdentifier, MachineName, MachineType, MachineSubType, MachineManagedStatus, MachineManagedSubStatus, VmDiskIdentifier, VmDiskName, VmIdentifier, VmName, VmMachineType, VmMachineSubType, VmManagedStatus, VmManagedSubStatus") { }
        }
    }
}
