using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LogicalDiskRelation model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class LogicalDiskRelation : ModelBase
    {
        private Guid m_Identifier;
        private int m_DiskIndex;
        private Guid m_DiskPartitionId;
        private string m_HbaNumber;
        private Guid m_ParentId;
        private int m_Lun;
        private bool m_BootDevice;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int DiskIndex
        {
            get { return m_DiskIndex; }
            set
            {
                m_DiskIndex = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskIndex", this.m_DiskIndex.GetType().FullName, this.m_DiskIndex);
            }
        }

        [DataMember]
        public Guid DiskPartitionId
        {
            get { return m_DiskPartitionId; }
            set
            {
                m_DiskPartitionId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskPartitionId", this.m_DiskPartitionId.GetType().FullName, this.m_DiskPartitionId);
            }
        }

        [DataMember]
        public string HbaNumber
        {
            get { return m_HbaNumber; }
            set
            {
                m_HbaNumber = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HbaNumber", "System.String", this.m_HbaNumber);
            }
        }

        [DataMember]
        public Guid ParentId
        {
            get { return m_ParentId; }
            set
            {
                m_ParentId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ParentId", this.m_ParentId.GetType().FullName, this.m_ParentId);
            }
        }

        [DataMember]
        public int Lun
        {
            get { return m_Lun; }
            set
            {
                m_Lun = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Lun", this.m_Lun.GetType().FullName, this.m_Lun);
            }
        }

        [DataMember]
        public bool BootDevice
        {
            get { return m_BootDevice; }
            set
            {
                m_BootDevice = value;
                if (this.IgnoreDiffFlag == false) AddDiff("BootDevice", this.m_BootDevice.GetType().FullName, this.m_BootDevice);
            }
        }
    }
}
