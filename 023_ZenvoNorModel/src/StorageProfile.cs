/*
 * Describes one storage profile entry: device naming and addresses, bus and controller details,
 * disk and file-system kinds, pool membership, sizes, limits and weights, and Guid links to a
 * target, parent, partition and controller. Every member except Identifier and ElementId uses the
 * same setter pattern: assign the backing field, then, if IgnoreDiffFlag is false, call AddDiff
 * with the member name, a type name and the field's new value. Because the diff is taken after
 * assignment, it always carries the value just stored. Nothing is validated or cross-checked
 * between members, such as sizes against limits.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// StorageProfile model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class StorageProfile : ModelBase
    {
        private string m_Address;
        private int m_BusNumber;
        private string m_Condition;
        /// <summary>
        /// ConsumedSize and PhysicalSize are long, while Size, Usage, Limit and Reservation are
        /// int, so their ranges differ. An int tops out at 2,147,483,647, and its diff type name is
        /// "System.Int32" rather than "System.Int64".
        /// </summary>
        private long m_ConsumedSize;
        private Guid m_ControllerId;
        private ControllerType m_ControllerType;
        private string m_DeviceName;
        private string m_DevicePath;
        private Guid m_DiskPartitionId;
        private string m_DiskStandardType;
        private DiskType m_DiskType;
        private string m_ExtendedAddress;
        private FileSystemType m_FileSystemType;
        private Guid m_Identifier;
        private int m_IndexId;
        private int m_Limit;
        private string m_Location;
        private string m_MountPoint;
        private string m_Name;
        private int m_Number;
        private long m_PhysicalSize;
        private string m_PoolId;
        private StoragePoolType m_PoolType;
        private int m_Position;
        private string m_RaidType;
        private string m_RemoteHostName;
        /// <summary>
        /// Enum-typed fields such as these start at the enum's zero value until a setter runs.
        /// </summary>
        private ProfileRequest m_Request;
        private int m_Reservation;
        private ResourceType m_ResourceType;
        private int m_Size;
        private ProfileSource m_Source;
        private string m_Tag;
        private Guid m_TargetGuid;
        private StorageType m_Type;
        private string m_UniqueId;
        private int m_Usage;
        private int m_Weight;
        private Guid m_ParentId;

        [DataMember]
        public override Guid ElementId
        {
            // ElementId forwards to Identifier, and both are data members backed by m_Identifier.
            // Neither setter calls AddDiff, so id changes never appear in the diff record.
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string Address
        {
            get { return m_Address; }
            set
            {
                m_Address = value;
                // Address is recorded with the literal "System.String", so a null address passes
                // straight to AddDiff; calling GetType on null would throw NullReferenceException.
                if (this.IgnoreDiffFlag == false) AddDiff("Address", "System.String", this.m_Address);
            }
        }

        [DataMember]
        public int BusNumber
        {
            get { return m_BusNumber; }
            set
            {
                m_BusNumber = value;
                // Value-type members use GetType().FullName, which boxes the value. For BusNumber
                // = 2, AddDiff receives ("BusNumber", "System.Int32", 2).
                if (this.IgnoreDiffFlag == false) AddDiff("BusNumber", this.m_BusNumber.GetType().FullName, this.m_BusNumber);
            }
        }

        [DataMember]
        public string Condition
        {
            get { return m_Condition; }
            set
            {
                m_Condition = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Condition", "System.String", this.m_Condition);
            }
        }

        [DataMember]
        public long ConsumedSize
        {
            get { return m_ConsumedSize; }
            set
            {
                m_ConsumedSize = value;
                // For long members the type name is "System.Int64". For example, ConsumedSize =
                // 1073741824 passes ("ConsumedSize", "System.Int64", 1073741824).
                if (this.IgnoreDiffFlag == false) AddDiff("ConsumedSize", this.m_ConsumedSize.GetType().FullName, this.m_ConsumedSize);
            }
        }

        [DataMember]
        public Guid ControllerId
        {
            get { return m_ControllerId; }
            set
            {
                m_ControllerId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ControllerId", this.m_ControllerId.GetType().FullName, this.m_ControllerId);
            }
        }

        [DataMember]
        public ControllerType ControllerType
        {
            get { return m_ControllerType; }
            set
            {
                m_ControllerType = value;
                // The property ControllerType has the same name as its enum type. The short
                // literal "ControllerType", not a namespace-qualified name, is passed as the type.
                if (this.IgnoreDiffFlag == false) AddDiff("ControllerType", "ControllerType", this.m_ControllerType);
            }
        }

        [DataMember]
        public string DeviceName
        {
            get { return m_DeviceName; }
            set
            {
                m_DeviceName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DeviceName", "System.String", this.m_DeviceName);
            }
        }

        [DataMember]
        public string DevicePath
        {
            get { return m_DevicePath; }
            set
            {
                m_DevicePath = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DevicePath", "System.String", this.m_DevicePath);
            }
        }

        [DataMember]
        public Guid DiskPartitionId
        {
            get { return m_DiskPartitionId; }
            set
            {
                m_DiskPartitionId = value;
                // Guid members report "System.Guid". Guid.Empty is stored and recorded like any
                // other id, and nothing here checks that the partition exists.
                if (this.IgnoreDiffFlag == false) AddDiff("DiskPartitionId", this.m_DiskPartitionId.GetType().FullName, this.m_DiskPartitionId);
            }
        }

        [DataMember]
        public string DiskStandardType
        {
            get { return m_DiskStandardType; }
            set
            {
                m_DiskStandardType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskStandardType", "System.String", this.m_DiskStandardType);
            }
        }

        [DataMember]
        public DiskType DiskType
        {
            get { return m_DiskType; }
            set
            {
                m_DiskType = value;
                // DiskType is an enum, while DiskStandardType just above is a free string; the two
                // are set and recorded independently.
                if (this.IgnoreDiffFlag == false) AddDiff("DiskType", "DiskType", this.m_DiskType);
            }
        }

        [DataMember]
        public string ExtendedAddress
        {
            get { return m_ExtendedAddress; }
            set
            {
                m_ExtendedAddress = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ExtendedAddress", "System.String", this.m_ExtendedAddress);
            }
        }

        [DataMember]
        public FileSystemType FileSystemType
        {
            get { return m_FileSystemType; }
            set
            {
                m_FileSystemType = value;
                // FileSystemType is recorded under the short enum name "FileSystemType" and has no
                // dependency on DiskType or MountPoint.
                if (this.IgnoreDiffFlag == false) AddDiff("FileSystemType", "FileSystemType", this.m_FileSystemType);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int IndexId
        {
            get { return m_IndexId; }
            set
            {
                m_IndexId = value;
                // IndexId is an int separate from Identifier. Changing IndexId records a diff,
                // whereas changing Identifier does not.
                if (this.IgnoreDiffFlag == false) AddDiff("IndexId", this.m_IndexId.GetType().FullName, this.m_IndexId);
            }
        }

        [DataMember]
        public int Limit
        {
            get { return m_Limit; }
            set
            {
                m_Limit = value;
                // Limit, Reservation and Weight are plain ints with no range check. A Reservation
                // above Limit, or a negative value, is stored and recorded unchanged.
                if (this.IgnoreDiffFlag == false) AddDiff("Limit", this.m_Limit.GetType().FullName, this.m_Limit);
            }
        }

        [DataMember]
        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Location", "System.String", this.m_Location);
            }
        }

        [DataMember]
        public string MountPoint
        {
            get { return m_MountPoint; }
            set
            {
                m_MountPoint = value;
                // MountPoint is stored with no path normalisation. AddDiff receives exactly what
                // was assigned, whether an empty string or null.
                if (this.IgnoreDiffFlag == false) AddDiff("MountPoint", "System.String", this.m_MountPoint);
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
                // Number, Position and BusNumber are independent ints; setting one does not adjust
                // the others.
                if (this.IgnoreDiffFlag == false) AddDiff("Number", this.m_Number.GetType().FullName, this.m_Number);
            }
        }

        [DataMember]
        public long PhysicalSize
        {
            get { return m_PhysicalSize; }
            set
            {
                m_PhysicalSize = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PhysicalSize", this.m_PhysicalSize.GetType().FullName, this.m_PhysicalSize);
            }
        }

        [DataMember]
        public string PoolId
        {
            get { return m_PoolId; }
            set
            {
                m_PoolId = value;
                // PoolId is a string, unlike the Guid-typed ids in this class, so it is recorded
                // under "System.String" and may be null.
                if (this.IgnoreDiffFlag == false) AddDiff("PoolId", "System.String", this.m_PoolId);
            }
        }

        [DataMember]
        public StoragePoolType PoolType
        {
            get { return m_PoolType; }
            set
            {
                m_PoolType = value;
                // The property PoolType is typed StoragePoolType, and the diff carries that enum's
                // short name as its type.
                if (this.IgnoreDiffFlag == false) AddDiff("PoolType", "StoragePoolType", this.m_PoolType);
            }
        }

        [DataMember]
        public int Position
        {
            get { return m_Position; }
            set
            {
                m_Position = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Position", this.m_Position.GetType().FullName, this.m_Position);
            }
        }

        [DataMember]
        public string RaidType
        {
            get { return m_RaidType; }
            set
            {
                m_RaidType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("RaidType", "System.String", this.m_RaidType);
            }
        }

        [DataMember]
        public string RemoteHostName
        {
            get { return m_RemoteHostName; }
            set
            {
                m_RemoteHostName = value;
                // RemoteHostName is kept as text; no name resolution or format check happens in
                // the setter.
                if (this.IgnoreDiffFlag == false) AddDiff("RemoteHostName", "System.String", this.m_RemoteHostName);
            }
        }

        [DataMember]
        public ProfileRequest Request
        {
            get { return m_Request; }
            set
            {
                m_Request = value;
                // Request and Source hold the ProfileRequest and ProfileSource enums. Each setter
                // records its own diff, so setting both produces two AddDiff calls.
                if (this.IgnoreDiffFlag == false) AddDiff("Request", "ProfileRequest", this.m_Request);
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
        public ResourceType ResourceType
        {
            get { return m_ResourceType; }
            set
            {
                m_ResourceType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ResourceType", "ResourceType", this.m_ResourceType);
            }
        }

        [DataMember]
        public int Size
        {
            get { return m_Size; }
            set
            {
                m_Size = value;
                // Size is an int, so assigning a long from PhysicalSize or ConsumedSize needs an
                // explicit cast by the caller. For Size = 10, AddDiff receives ("Size",
                // "System.Int32", 10).
                if (this.IgnoreDiffFlag == false) AddDiff("Size", this.m_Size.GetType().FullName, this.m_Size);
            }
        }

        [DataMember]
        public ProfileSource Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Source", "ProfileSource", this.m_Source);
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
        public Guid TargetGuid
        {
            get { return m_TargetGuid; }
            set
            {
                m_TargetGuid = value;
                // TargetGuid is a Guid link recorded as "System.Guid"; it is independent of
                // ParentId and ControllerId.
                if (this.IgnoreDiffFlag == false) AddDiff("TargetGuid", this.m_TargetGuid.GetType().FullName, this.m_TargetGuid);
            }
        }

        [DataMember]
        public StorageType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Type is typed StorageType. The literal "StorageType" is passed as the type name,
                // while "Type" is the member name recorded.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "StorageType", this.m_Type);
            }
        }

        [DataMember]
        public string UniqueId
        {
            get { return m_UniqueId; }
            set
            {
                m_UniqueId = value;
                // UniqueId is a string identifier separate from the Guid Identifier. UniqueId
                // records diffs, while Identifier never does.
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
                // Usage here is an int, whereas StoragePoolTagSummary.Usage is a long, so copying
                // from the summary into this member needs a cast.
                if (this.IgnoreDiffFlag == false) AddDiff("Usage", this.m_Usage.GetType().FullName, this.m_Usage);
            }
        }

        [DataMember]
        public int Weight
        {
            get { return m_Weight; }
            set
            {
                m_Weight = value;
                // Assigning Weight the value it already holds still calls AddDiff, because no
                // comparison guards the call.
                if (this.IgnoreDiffFlag == false) AddDiff("Weight", this.m_Weight.GetType().FullName, this.m_Weight);
            }
        }

        [DataMember]
        public Guid ParentId
        {
            get { return m_ParentId; }
            set
            {
                m_ParentId = value;
                // ParentId is recorded as "System.Guid". Guid.Empty is accepted, and nothing
                // checks that the parent differs from this profile's own Identifier.
                if (this.IgnoreDiffFlag == false) AddDiff("ParentId", this.m_ParentId.GetType().FullName, this.m_ParentId);
            }
        }
    }
}
