using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DiskVolumeDetail model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DiskVolumeDetail : ModelBase
    {
        private Guid m_DiskArrayId;
        private string m_DiskArrayName;
        private string m_ExtendedUniqueId;
        private Guid m_Identifier;
        private int m_Limit;
        private int m_LimitReport;
        private string m_Name;
        private int m_Number;
        private int m_Reservation;
        private bool m_SharedFlag;
        private int m_Size;
        private string m_StoragePoolName;
        private string m_Tag;
        private string m_UniqueId;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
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
        public string DiskArrayName
        {
            get { return m_DiskArrayName; }
            set
            {
                m_DiskArrayName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskArrayName", "System.String", this.m_DiskArrayName);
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
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int Limit
        {
            get { return m_Limit; }
            set
            {
                m_Limit = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Limit", this.m_Limit.GetType().FullName, this.m_Limit);
            }
        }

        [DataMember]
        public int LimitReport
        {
            get { return m_LimitReport; }
            set
            {
                m_LimitReport = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LimitReport", this.m_LimitReport.GetType().FullName, this.m_LimitReport);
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
        public int Reservation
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
                if (this.IgnoreDiffFlag == false) AddDiff("Size", this.m_Size.GetType().FullName, this.m_Size);
            }
        }

        [DataMember]
        public string StoragePoolName
        {
            get { return m_StoragePoolName; }
            set
            {
                m_StoragePoolName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("StoragePoolName", "System.String", this.m_StoragePoolName);
            }
        }

        [DataMember]
        public string Tag
        {
            get { return m_Tag; }
            set
            {
                m_Tag = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Tag", "System.String", this.m_Tag);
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
    }
}
