/*
 * Describes one disk partition: its name, a DiskType, four long size figures, a LunStatus, and the
 * Guid of the owning DiskVolume. It also keeps mount point, device file path, file system and
 * default directory values. Each setter except Identifier and ElementId writes its field and then,
 * while IgnoreDiffFlag is false, calls AddDiff with the member name, a type name and the new
 * value. Because no setter compares old and new values, assigning an unchanged value still
 * produces a call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DiskPartition model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DiskPartition : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private DiskType m_Type;
        /// <summary>
        /// Capacity, Size, Usage and DesiredMax are long, so their entries carry "System.Int64"; no
        /// setter checks that Usage stays within Size or Size within Capacity, or that any of them
        /// is non-negative.
        /// </summary>
        private long m_Capacity;
        private long m_Size;
        private long m_Usage;
        private long m_DesiredMax;
        private LunStatus m_LunStatus;
        /// <summary>
        /// DiskVolumeId is a bare Guid link to a volume; an unset partition holds Guid.Empty here.
        /// </summary>
        private Guid m_DiskVolumeId;
        private string m_MountPoint;
        private string m_DeviceFilePath;
        private FileSystemType m_FileSystem;
        private string m_DefaultDirectory;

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
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // The string members pass the literal "System.String" because GetType on a null
                // string field would throw; null and empty strings are both recorded as given.
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public DiskType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Enum members pass their enum's short name as a literal, so Type records
                // "DiskType" while Capacity below records the full "System.Int64".
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "DiskType", this.m_Type);
            }
        }

        [DataMember]
        public long Capacity
        {
            get { return m_Capacity; }
            set
            {
                m_Capacity = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Capacity", this.m_Capacity.GetType().FullName, this.m_Capacity);
            }
        }

        [DataMember]
        public long Size
        {
            get { return m_Size; }
            set
            {
                m_Size = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Size", this.m_Size.GetType().FullName, this.m_Size);
            }
        }

        [DataMember]
        public long Usage
        {
            get { return m_Usage; }
            set
            {
                m_Usage = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Usage", this.m_Usage.GetType().FullName, this.m_Usage);
            }
        }

        [DataMember]
        public long DesiredMax
        {
            get { return m_DesiredMax; }
            set
            {
                m_DesiredMax = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DesiredMax", this.m_DesiredMax.GetType().FullName, this.m_DesiredMax);
            }
        }

        [DataMember]
        public LunStatus LunStatus
        {
            get { return m_LunStatus; }
            set
            {
                m_LunStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("LunStatus", "LunStatus", this.m_LunStatus);
            }
        }

        [DataMember]
        public Guid DiskVolumeId
        {
            get { return m_DiskVolumeId; }
            set
            {
                m_DiskVolumeId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskVolumeId", this.m_DiskVolumeId.GetType().FullName, this.m_DiskVolumeId);
            }
        }

        [DataMember]
        public string MountPoint
        {
            get { return m_MountPoint; }
            set
            {
                m_MountPoint = value;
                // MountPoint, DeviceFilePath and DefaultDirectory are kept as raw strings; nothing
                // here normalizes separators or checks that a path exists.
                if (this.IgnoreDiffFlag == false) AddDiff("MountPoint", "System.String", this.m_MountPoint);
            }
        }

        [DataMember]
        public string DeviceFilePath
        {
            get { return m_DeviceFilePath; }
            set
            {
                m_DeviceFilePath = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DeviceFilePath", "System.String", this.m_DeviceFilePath);
            }
        }

        [DataMember]
        public FileSystemType FileSystem
        {
            get { return m_FileSystem; }
            set
            {
                m_FileSystem = value;
                // The first argument is the member name FileSystem and the second the enum name
                // FileSystemType; the two differ here, unlike LunStatus where both strings match.
                if (this.IgnoreDiffFlag == false) AddDiff("FileSystem", "FileSystemType", this.m_FileSystem);
            }
        }

        [DataMember]
        public string DefaultDirectory
        {
            get { return m_DefaultDirectory; }
            set
            {
                m_DefaultDirectory = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DefaultDirectory", "System.String", this.m_DefaultDirectory);
            }
        }
    }
}
