using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// The relation of a disk partition to the server definition or machine that uses it (TBL_LogicalDiskRelation); setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class LogicalDiskRelation : ModelBase
    {
        private int m_DiskIndex;
        private Guid m_DiskPartitionId;
        private string m_HbaNumber;
        private Guid m_ParentId;
        private int m_Lun;
        private bool m_BootDevice;

        public LogicalDiskRelation()
        {
        }

        /// <summary>
        /// A relation of the disk partition to its parent (a server definition or machine) at
        /// a disk index, through an HBA, as boot device or not, at a LUN.
        /// </summary>
        public LogicalDiskRelation(Guid parentId, Guid diskPartitionId, int diskIndex, string hbaNumber, bool bootDevice, int lun)
        {
            this.m_ParentId = parentId;
            this.m_DiskPartitionId = diskPartitionId;
            this.m_DiskIndex = diskIndex;
            this.m_HbaNumber = hbaNumber;
            this.m_BootDevice = bootDevice;
            this.m_Lun = lun;
        }

        /// <summary>
        /// The relation is keyed by its parent: ElementId is the ParentId.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return ParentId; }
            set { ParentId = value; }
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
