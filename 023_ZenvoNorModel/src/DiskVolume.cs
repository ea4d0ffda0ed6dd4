/*
 * Describes one disk volume with its links to a disk array, a disk controller and a storage pool,
 * along with sizing figures, status enums and several identifying strings. Every setter except
 * Identifier and ElementId stores the new value into its field first and then, while
 * IgnoreDiffFlag is false, calls AddDiff with the member name, a type name and that stored value.
 * String members name their type with the literal "System.String", value types with
 * GetType().FullName of the field, and enums with the enum's short name. Identity is never
 * reported, whichever of the two identity properties sets it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DiskVolume model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DiskVolume : ModelBase
    {
        /// <summary>
        /// Sizes are mixed: ConsumedSize, Limit and Reservation are long and report "System.Int64",
        /// while Size and Usage are int and report "System.Int32". Copying a long into Size needs
        /// an explicit cast, and only values up to 2,147,483,647 fit.
        /// </summary>
        private long m_ConsumedSize;
        private string m_Description;
        /// <summary>
        /// DiskArrayId, DiskControllerId and StoragePoolId are bare Guid links; each is Guid.Empty
        /// until set, and none is checked against an existing record.
        /// </summary>
        private Guid m_DiskArrayId;
        private Guid m_DiskControllerId;
        /// <summary>
        /// UniqueId and ExtendedUniqueId are separate strings with separate setters and separate
        /// AddDiff entries; setting one never touches the other.
        /// </summary>
        private string m_ExtendedUniqueId;
        private HardwareStatus m_HardwareStatus;
        private Guid m_Identifier;
        private long m_Limit;
        /// <summary>
        /// LimitReport and SharedFlag are bools reported as "System.Boolean"; an unset one reads
        /// false.
        /// </summary>
        private bool m_LimitReport;
        private ManagedStatus m_ManagedStatus;
        private ManagedSubStatus m_ManagedSubStatus;
        private string m_Name;
        private int m_Number;
        private long m_Reservation;
        private bool m_SharedFlag;
        private int m_Size;
        private Guid m_StoragePoolId;
        private string m_Tag;
        private DiskVolumeType m_Type;
        private string m_UniqueId;
        private int m_Usage;

        /// <summary>
        /// ElementId and Identifier are two data members over one field, so a serialized volume
        /// carries the same Guid twice.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public long ConsumedSize
        {
            get { return m_ConsumedSize; }
            set
            {
                m_ConsumedSize = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ConsumedSize", this.m_ConsumedSize.GetType().FullName, this.m_ConsumedSize);
            }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public Guid DiskArrayId
        {
            get { return m_DiskArrayId; }
            set
            {
                m_DiskArrayId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskArrayId", this.m_DiskArrayId.GetType().FullName, this.m_DiskArrayId);
            }
        }

        [DataMember]
        public Guid DiskControllerId
        {
            get { return m_DiskControllerId; }
            set
            {
                m_DiskControllerId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskControllerId", this.m_DiskControllerId.GetType().FullName, this.m_DiskControllerId);
            }
        }

        [DataMember]
        public string ExtendedUniqueId
        {
            get { return m_ExtendedUniqueId; }
            set
            {
                m_ExtendedUniqueId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ExtendedUniqueId", "System.String", this.m_ExtendedUniqueId);
            }
        }

        [DataMember]
        public HardwareStatus HardwareStatus
        {
            get { return m_HardwareStatus; }
            set
            {
                m_HardwareStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HardwareStatus", "HardwareStatus", this.m_HardwareStatus);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public long Limit
        {
            get { return m_Limit; }
            set
            {
                m_Limit = value;
                // Limit and Reservation are stored as given; no setter compares them with each
                // other or with Size or ConsumedSize.
                if (this.IgnoreDiffFlag == false) AddDiff("Limit", this.m_Limit.GetType().FullName, this.m_Limit);
            }
        }

        [DataMember]
        public bool LimitReport
        {
            get { return m_LimitReport; }
            set
            {
                m_LimitReport = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LimitReport", this.m_LimitReport.GetType().FullName, this.m_LimitReport);
            }
        }

        [DataMember]
        public ManagedStatus ManagedStatus
        {
            get { return m_ManagedStatus; }
            set
            {
                m_ManagedStatus = value;
                // ManagedStatus and ManagedSubStatus are two independent enums; changing one
                // records one entry and leaves the other as it was.
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedStatus", "ManagedStatus", this.m_ManagedStatus);
            }
        }

        [DataMember]
        public ManagedSubStatus ManagedSubStatus
        {
            get { return m_ManagedSubStatus; }
            set
            {
                m_ManagedSubStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedSubStatus", "ManagedSubStatus", this.m_ManagedSubStatus);
            }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public int Number
        {
            get { return m_Number; }
            set
            {
                m_Number = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Number", this.m_Number.GetType().FullName, this.m_Number);
            }
        }

        [DataMember]
        public long Reservation
        {
            get { return m_Reservation; }
            set
            {
                m_Reservation = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Reservation", this.m_Reservation.GetType().FullName, this.m_Reservation);
            }
        }

        [DataMember]
        public bool SharedFlag
        {
            get { return m_SharedFlag; }
            set
            {
                m_SharedFlag = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SharedFlag", this.m_SharedFlag.GetType().FullName, this.m_SharedFlag);
            }
        }

        [DataMember]
        public int Size
        {
            get { return m_Size; }
            set
            {
                m_Size = value;
                // Assigning the same Size twice calls AddDiff twice, as no setter compares the old
                // and new values.
                if (this.IgnoreDiffFlag == false) AddDiff("Size", this.m_Size.GetType().FullName, this.m_Size);
            }
        }

        [DataMember]
        public Guid StoragePoolId
        {
            get { return m_StoragePoolId; }
            set
            {
                m_StoragePoolId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("StoragePoolId", this.m_StoragePoolId.GetType().FullName, this.m_StoragePoolId);
            }
        }

        [DataMember]
        public string Tag
        {
            get { return m_Tag; }
            set
            {
                m_Tag = value;
                // Tag is a free string; null is stored and reported without a check.
                if (this.IgnoreDiffFlag == false) AddDiff("Tag", "System.String", this.m_Tag);
            }
        }

        [DataMember]
        public DiskVolumeType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // The member is named Type but holds a DiskVolumeType, so the literal passed is
                // the enum name, not the member name.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "DiskVolumeType", this.m_Type);
            }
        }

        [DataMember]
        public string UniqueId
        {
            get { return m_UniqueId; }
            set
            {
                m_UniqueId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("UniqueId", "System.String", this.m_UniqueId);
            }
        }

        [DataMember]
        public int Usage
        {
            get { return m_Usage; }
            set
            {
                m_Usage = value;
                // Usage is an int like Size, while ConsumedSize is a long; nothing here keeps
                // Usage or ConsumedSize at or below Size.
                if (this.IgnoreDiffFlag == false) AddDiff("Usage", this.m_Usage.GetType().FullName, this.m_Usage);
            }
        }
    }
}
