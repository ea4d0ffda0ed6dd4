/*
 * Carries a set of settings as a data contract: an identifier plus several names, a partition
 * Guid, a LunStatus and a size. Every setter except Identifier's stores the value first and then,
 * unless IgnoreDiffFlag is true, hands AddDiff the property name, a type-name string and the new
 * field value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// LunSetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class LunSetting : ModelBase
    {
        private Guid m_Identifier;
        private string m_DeviceName;
        private string m_DiskArrayName;
        private Guid m_DiskPartitionId;
        private LunStatus m_LunStatus;
        private string m_Name;
        private long m_Size;
        private string m_TagName;
        private string m_TenantName;
        private string m_UniqueId;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            // Both ElementId and Identifier read and write m_Identifier; neither setter calls
            // AddDiff, so changing the identity is not recorded.
            set { Identifier = value; }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public string DeviceName
        {
            get { return m_DeviceName; }
            set
            {
                m_DeviceName = value;
                // The field is assigned before AddDiff, so the recorded value is the new one;
                // string setters pass the literal System.String rather than calling GetType(),
                // which would throw NullReferenceException when null is assigned.
                if (this.IgnoreDiffFlag == false) AddDiff("DeviceName", "System.String", this.m_DeviceName);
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
        public Guid DiskPartitionId
        {
            get { return m_DiskPartitionId; }
            set
            {
                m_DiskPartitionId = value;
                // For value types the type string comes from GetType().FullName, which for a Guid
                // yields System.Guid and cannot meet a null, since a Guid field always holds a
                // value.
                if (this.IgnoreDiffFlag == false) AddDiff("DiskPartitionId", this.m_DiskPartitionId.GetType().FullName, this.m_DiskPartitionId);
            }
        }

        [DataMember]
        public LunStatus LunStatus
        {
            get { return m_LunStatus; }
            set
            {
                m_LunStatus = value;
                // Here the type string is the literal LunStatus, without a namespace, unlike the
                // setters that take GetType().FullName; whatever reads the diff gets exactly this
                // text.
                if (this.IgnoreDiffFlag == false) AddDiff("LunStatus", "LunStatus", this.m_LunStatus);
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
        public long Size
        {
            get { return m_Size; }
            set
            {
                m_Size = value;
                // Size is a long, so GetType().FullName gives System.Int64 and the value reaches
                // AddDiff boxed as a long.
                if (this.IgnoreDiffFlag == false) AddDiff("Size", this.m_Size.GetType().FullName, this.m_Size);
            }
        }

        [DataMember]
        public string TagName
        {
            get { return m_TagName; }
            set
            {
                m_TagName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TagName", "System.String", this.m_TagName);
            }
        }

        [DataMember]
        public string TenantName
        {
            get { return m_TenantName; }
            set
            {
                m_TenantName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TenantName", "System.String", this.m_TenantName);
            }
        }

        [DataMember]
        public string UniqueId
        {
            get { return m_UniqueId; }
            set
            {
                m_UniqueId = value;
                // No setter compares old and new values, so assigning the same UniqueId twice
                // calls AddDiff twice.
                if (this.IgnoreDiffFlag == false) AddDiff("UniqueId", "System.String", this.m_UniqueId);
            }
        }
    }
}
