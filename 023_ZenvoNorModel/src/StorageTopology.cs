/*
 * Holds one flattened storage topology row for data-contract serialization: array, pool,
 * datastore, volume, partition, machine, VM and VM disk identifiers, names, kinds and statuses,
 * all independent of one another. Every property except Identifier, and ElementId, which forwards
 * to it, stores its field first and then, unless the inherited IgnoreDiffFlag is true, calls
 * AddDiff with the member name, a type name and the new value. No setter compares old and new
 * values, so assigning an unchanged value still records an entry. The flag is read on each
 * assignment, so filling an object without recording changes needs IgnoreDiffFlag true before the
 * setters run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// StorageTopology model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class StorageTopology : ModelBase
    {
        /// <summary>
        /// Backing fields keep their defaults until a setter runs: default(Guid) for identifiers,
        /// null for strings, 0 for VolumeNumber and each enum's zero value; nothing here validates
        /// or cross-checks them.
        /// </summary>
        private Guid m_Identifier;
        private Guid m_ArrayIdentifier;
        private string m_ArrayName;
        private Guid m_DatastoreIdentifier;
        private string m_DatastoreName;
        private Guid m_MachineIdentifier;
        private ManagedStatus m_MachineManagedStatus;
        private ManagedSubStatus m_MachineManagedSubStatus;
        private string m_MachineName;
        private MachineSubType m_MachineSubType;
        private MachineType m_MachineType;
        private DiskType m_PartitionType;
        private string m_PoolId;
        private Guid m_PoolIdentifier;
        private string m_PoolName;
        private Guid m_VmDiskIdentifier;
        private string m_VmDiskName;
        private Guid m_VmIdentifier;
        private MachineSubType m_VmMachineSubType;
        private MachineType m_VmMachineType;
        private ManagedStatus m_VmManagedStatus;
        private ManagedSubStatus m_VmManagedSubStatus;
        private string m_VmName;
        private Guid m_VolumeIdentifier;
        private ManagedStatus m_VolumeManagedStatus;
        private ManagedSubStatus m_VolumeManagedSubStatus;
        private string m_VolumeName;
        private int m_VolumeNumber;
        private DiskType m_VolumeType;

        /// <summary>
        /// Reads and writes through Identifier, so a key set through either name lands in
        /// m_Identifier and never reaches AddDiff; both members are serialized and carry the same
        /// value.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        /// <summary>
        /// Identifier's setter assigns without calling AddDiff, so a change of key is never among
        /// the recorded changes, whatever IgnoreDiffFlag holds.
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public Guid ArrayIdentifier
        {
            get { return m_ArrayIdentifier; }
            set
            {
                // The field is written before AddDiff is called, so the entry always carries the
                // new value and never the one replaced.
                m_ArrayIdentifier = value;
                // The type name comes from GetType().FullName of the stored value, which for a
                // Guid is System.Guid, rather than from a literal as the string and enum members
                // use.
                if (this.IgnoreDiffFlag == false) AddDiff("ArrayIdentifier", this.m_ArrayIdentifier.GetType().FullName, this.m_ArrayIdentifier);
            }
        }

        [DataMember]
        public string ArrayName
        {
            get { return m_ArrayName; }
            set
            {
                m_ArrayName = value;
                // Strings are recorded under the literal System.String; a null assignment is
                // stored and passed to AddDiff as null, since the literal needs no instance to
                // call GetType on.
                if (this.IgnoreDiffFlag == false) AddDiff("ArrayName", "System.String", this.m_ArrayName);
            }
        }

        [DataMember]
        public Guid DatastoreIdentifier
        {
            get { return m_DatastoreIdentifier; }
            set
            {
                m_DatastoreIdentifier = value;
                // Same pattern as ArrayIdentifier: Guid values are recorded as System.Guid with
                // the entry name matching the property name exactly.
                if (this.IgnoreDiffFlag == false) AddDiff("DatastoreIdentifier", this.m_DatastoreIdentifier.GetType().FullName, this.m_DatastoreIdentifier);
            }
        }

        [DataMember]
        public string DatastoreName
        {
            get { return m_DatastoreName; }
            set
            {
                m_DatastoreName = value;
                // DatastoreName and DatastoreIdentifier are set and recorded separately; changing
                // one never touches the other.
                if (this.IgnoreDiffFlag == false) AddDiff("DatastoreName", "System.String", this.m_DatastoreName);
            }
        }

        [DataMember]
        public Guid MachineIdentifier
        {
            get { return m_MachineIdentifier; }
            set
            {
                m_MachineIdentifier = value;
                // The Machine* members and the Vm* members below use the same types but separate
                // fields and entry names, so a row holds both sets side by side.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineIdentifier", this.m_MachineIdentifier.GetType().FullName, this.m_MachineIdentifier);
            }
        }

        [DataMember]
        public ManagedStatus MachineManagedStatus
        {
            get { return m_MachineManagedStatus; }
            set
            {
                m_MachineManagedStatus = value;
                // Enum members pass their short type name as a literal, not GetType().FullName, so
                // the recorded type name carries no namespace.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineManagedStatus", "ManagedStatus", this.m_MachineManagedStatus);
            }
        }

        [DataMember]
        public ManagedSubStatus MachineManagedSubStatus
        {
            get { return m_MachineManagedSubStatus; }
            set
            {
                m_MachineManagedSubStatus = value;
                // The sub status is a separate field from MachineManagedStatus; setting one never
                // adjusts or records the other.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineManagedSubStatus", "ManagedSubStatus", this.m_MachineManagedSubStatus);
            }
        }

        [DataMember]
        public string MachineName
        {
            get { return m_MachineName; }
            set
            {
                m_MachineName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MachineName", "System.String", this.m_MachineName);
            }
        }

        [DataMember]
        public MachineSubType MachineSubType
        {
            get { return m_MachineSubType; }
            set
            {
                m_MachineSubType = value;
                // The property has the same name as its enum type, and the literal type name
                // passed is that same word.
                if (this.IgnoreDiffFlag == false) AddDiff("MachineSubType", "MachineSubType", this.m_MachineSubType);
            }
        }

        [DataMember]
        public MachineType MachineType
        {
            get { return m_MachineType; }
            set
            {
                m_MachineType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MachineType", "MachineType", this.m_MachineType);
            }
        }

        [DataMember]
        public DiskType PartitionType
        {
            get { return m_PartitionType; }
            set
            {
                m_PartitionType = value;
                // PartitionType and VolumeType are both DiskType but are recorded under their own
                // member names, so their AddDiff entries stay distinct.
                if (this.IgnoreDiffFlag == false) AddDiff("PartitionType", "DiskType", this.m_PartitionType);
            }
        }

        [DataMember]
        public string PoolId
        {
            get { return m_PoolId; }
            set
            {
                m_PoolId = value;
                // PoolId is a string kept apart from the Guid PoolIdentifier; setting one never
                // updates the other, and each records its own entry.
                if (this.IgnoreDiffFlag == false) AddDiff("PoolId", "System.String", this.m_PoolId);
            }
        }

        [DataMember]
        public Guid PoolIdentifier
        {
            get { return m_PoolIdentifier; }
            set
            {
                m_PoolIdentifier = value;
                // Guid pool key, recorded as System.Guid under the name PoolIdentifier,
                // independent of the string PoolId above.
                if (this.IgnoreDiffFlag == false) AddDiff("PoolIdentifier", this.m_PoolIdentifier.GetType().FullName, this.m_PoolIdentifier);
            }
        }

        [DataMember]
        public string PoolName
        {
            get { return m_PoolName; }
            set
            {
                m_PoolName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PoolName", "System.String", this.m_PoolName);
            }
        }

        [DataMember]
        public Guid VmDiskIdentifier
        {
            get { return m_VmDiskIdentifier; }
            set
            {
                m_VmDiskIdentifier = value;
                // VmDiskIdentifier and VmDiskName describe the VM disk in the row and are stored
                // and recorded separately like every other pair here.
                if (this.IgnoreDiffFlag == false) AddDiff("VmDiskIdentifier", this.m_VmDiskIdentifier.GetType().FullName, this.m_VmDiskIdentifier);
            }
        }

        [DataMember]
        public string VmDiskName
        {
            get { return m_VmDiskName; }
            set
            {
                m_VmDiskName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VmDiskName", "System.String", this.m_VmDiskName);
            }
        }

        [DataMember]
        public Guid VmIdentifier
        {
            get { return m_VmIdentifier; }
            set
            {
                m_VmIdentifier = value;
                // Records under VmIdentifier, distinct from MachineIdentifier even when both hold
                // the same Guid.
                if (this.IgnoreDiffFlag == false) AddDiff("VmIdentifier", this.m_VmIdentifier.GetType().FullName, this.m_VmIdentifier);
            }
        }

        [DataMember]
        public MachineSubType VmMachineSubType
        {
            get { return m_VmMachineSubType; }
            set
            {
                m_VmMachineSubType = value;
                // Shares MachineSubType with the Machine* member but has its own field and entry
                // name, so the two can differ in one row.
                if (this.IgnoreDiffFlag == false) AddDiff("VmMachineSubType", "MachineSubType", this.m_VmMachineSubType);
            }
        }

        [DataMember]
        public MachineType VmMachineType
        {
            get { return m_VmMachineType; }
            set
            {
                m_VmMachineType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VmMachineType", "MachineType", this.m_VmMachineType);
            }
        }

        [DataMember]
        public ManagedStatus VmManagedStatus
        {
            get { return m_VmManagedStatus; }
            set
            {
                m_VmManagedStatus = value;
                // VM status pair, separate from the Machine* and Volume* status pairs that use the
                // same enum types.
                if (this.IgnoreDiffFlag == false) AddDiff("VmManagedStatus", "ManagedStatus", this.m_VmManagedStatus);
            }
        }

        [DataMember]
        public ManagedSubStatus VmManagedSubStatus
        {
            get { return m_VmManagedSubStatus; }
            set
            {
                m_VmManagedSubStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VmManagedSubStatus", "ManagedSubStatus", this.m_VmManagedSubStatus);
            }
        }

        [DataMember]
        public string VmName
        {
            get { return m_VmName; }
            set
            {
                m_VmName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VmName", "System.String", this.m_VmName);
            }
        }

        [DataMember]
        public Guid VolumeIdentifier
        {
            get { return m_VolumeIdentifier; }
            set
            {
                m_VolumeIdentifier = value;
                // Volume key recorded as System.Guid; the volume's name, number, type and statuses
                // are set independently of it.
                if (this.IgnoreDiffFlag == false) AddDiff("VolumeIdentifier", this.m_VolumeIdentifier.GetType().FullName, this.m_VolumeIdentifier);
            }
        }

        [DataMember]
        public ManagedStatus VolumeManagedStatus
        {
            get { return m_VolumeManagedStatus; }
            set
            {
                m_VolumeManagedStatus = value;
                // Third use of ManagedStatus in the row; the entry name, not the type name, tells
                // the volume status apart from the machine and VM ones.
                if (this.IgnoreDiffFlag == false) AddDiff("VolumeManagedStatus", "ManagedStatus", this.m_VolumeManagedStatus);
            }
        }

        [DataMember]
        public ManagedSubStatus VolumeManagedSubStatus
        {
            get { return m_VolumeManagedSubStatus; }
            set
            {
                m_VolumeManagedSubStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VolumeManagedSubStatus", "ManagedSubStatus", this.m_VolumeManagedSubStatus);
            }
        }

        [DataMember]
        public string VolumeName
        {
            get { return m_VolumeName; }
            set
            {
                m_VolumeName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("VolumeName", "System.String", this.m_VolumeName);
            }
        }

        [DataMember]
        public int VolumeNumber
        {
            get { return m_VolumeNumber; }
            set
            {
                m_VolumeNumber = value;
                // GetType().FullName of an int is System.Int32; because 0 is both the default and
                // a storable value, reading 0 does not show whether the setter ran.
                if (this.IgnoreDiffFlag == false) AddDiff("VolumeNumber", this.m_VolumeNumber.GetType().FullName, this.m_VolumeNumber);
            }
        }

        [DataMember]
        public DiskType VolumeType
        {
            get { return m_VolumeType; }
            set
            {
                m_VolumeType = value;
                // Last member of the row; like the others it is written before the flag check, so
                // IgnoreDiffFlag only suppresses the recording, never the assignment.
                if (this.IgnoreDiffFlag == false) AddDiff("VolumeType", "DiskType", this.m_VolumeType);
            }
        }
    }
}
