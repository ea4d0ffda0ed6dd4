/*
 * Base record for a resource allocation, holding identity, parent, name, resource type and
 * subtype, units, address, four integer quantities and a description, plus source, request and
 * target values. Each setter from ParentId to Description stores its value and then records it
 * with AddDiff, unless IgnoreDiffFlag is set. Identifier, Source, SourceName, Request, TargetGuid
 * and DeviceName are stored without recording. CustomSettingProfile derives from this class and
 * adds a property list.
 */
using System;
using System.Numerics;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ResourceAllocation情報
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ResourceAllocationBase : ModelBase {

        /// <summary>
        /// ElementId reads and writes this field through Identifier, whose setter records nothing,
        /// so ID changes never produce a diff entry.
        /// </summary>
        private Guid m_Identifier;
        /// <summary>デバイス管理情報のGUID
        /// 識別情報</summary>
        [System.Runtime.Serialization.DataMember]
        public override Guid ElementId {
            get { return Identifier; }
            set { Identifier = value; }
        }
        /// <summary>Identifier</summary>
        [System.Runtime.Serialization.DataMember]
        public Guid Identifier {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        private Guid m_ParentId;
        /// <summary>ParentID</summary>
        [System.Runtime.Serialization.DataMember]
        public Guid ParentId {
            get { return m_ParentId; }
            set { m_ParentId = value;
                // Stores first, then passes the new value to AddDiff. The string literal is the
                // property name and must change with it.
                if (!IgnoreDiffFlag) { AddDiff("ParentId", "System.Guid", m_ParentId); }
            }
        }

        private string m_Name;
        /// <summary>Name</summary>
        [System.Runtime.Serialization.DataMember]
        public string Name {
            get { return m_Name; }
            set { m_Name = value;
                // Names are stored as given, including null or empty, and are recorded without
                // checks.
                if (!IgnoreDiffFlag) { AddDiff("Name", "System.String", m_Name); }
            }
        }

        private ResourceType m_ResourceType;
        /// <summary>ResourceType</summary>
        [System.Runtime.Serialization.DataMember]
        public ResourceType ResourceType {
            get { return m_ResourceType; }
            set { m_ResourceType = value;
                // ResourceType is recorded by its bare type name, while framework types use full
                // names such as System.String.
                if (!IgnoreDiffFlag) { AddDiff("ResourceType", "ResourceType", m_ResourceType); }
            }
        }

        private string m_ResourceSubType;
        /// <summary>ResourceSubType</summary>
        [System.Runtime.Serialization.DataMember]
        public string ResourceSubType {
            get { return m_ResourceSubType; }
            set { m_ResourceSubType = value;
                if (!IgnoreDiffFlag) { AddDiff("ResourceSubType", "System.String", m_ResourceSubType); }
            }
        }

        private string m_AllocationUnits;
        /// <summary>AllocationUnits</summary>
        [System.Runtime.Serialization.DataMember]
        public string AllocationUnits {
            get { return m_AllocationUnits; }
            set { m_AllocationUnits = value;
                if (!IgnoreDiffFlag) { AddDiff("AllocationUnits", "System.String", m_AllocationUnits); }
            }
        }

        private string m_Address;
        /// <summary>Address</summary>
        [System.Runtime.Serialization.DataMember]
        public string Address {
            get { return m_Address; }
            set { m_Address = value;
                if (!IgnoreDiffFlag) { AddDiff("Address", "System.String", m_Address); }
            }
        }

        /// <summary>
        /// The four integer fields are initialized directly, bypassing the setters, so a new
        /// instance has no diff entries for them. 0 is also a value a caller can set, and setting
        /// it is recorded.
        /// </summary>
        private int m_VirtualQuantity = 0;
        /// <summary>VirtualQuantity</summary>
        [System.Runtime.Serialization.DataMember]
        public int VirtualQuantity {
            get { return m_VirtualQuantity; }
            set { m_VirtualQuantity = value;
                // Recorded as System.Int32, like Weight, Limit and Reservation.
                if (!IgnoreDiffFlag) { AddDiff("VirtualQuantity", "System.Int32", m_VirtualQuantity); }
            }
        }

        private int m_Weight = 0;
        /// <summary>Weight</summary>
        [System.Runtime.Serialization.DataMember]
        public int Weight {
            get { return m_Weight; }
            set { m_Weight = value;
                if (!IgnoreDiffFlag) { AddDiff("Weight", "System.Int32", m_Weight); }
            }
        }

        private int m_Limit = 0;
        /// <summary>Limit</summary>
        [System.Runtime.Serialization.DataMember]
        public int Limit {
            get { return m_Limit; }
            set { m_Limit = value;
                // Limit and Reservation are stored independently; no setter compares them with
                // each other or with Weight.
                if (!IgnoreDiffFlag) { AddDiff("Limit", "System.Int32", m_Limit); }
            }
        }

        private int m_Reservation = 0;
        /// <summary>Reservation</summary>
        [System.Runtime.Serialization.DataMember]
        public int Reservation {
            get { return m_Reservation; }
            set { m_Reservation = value;
                if (!IgnoreDiffFlag) { AddDiff("Reservation", "System.Int32", m_Reservation); }
            }
        }

        private string m_Description;
        /// <summary>Description</summary>
        [System.Runtime.Serialization.DataMember]
        public string Description {
            get { return m_Description; }
            set { m_Description = value;
                if (!IgnoreDiffFlag) { AddDiff("Description", "System.String", m_Description); }
            }
        }

        /// <summary>
        /// From here on the setters only store. Source, SourceName, Request, TargetGuid and
        /// DeviceName never call AddDiff, so changing them leaves no diff entry even when
        /// IgnoreDiffFlag is false.
        /// </summary>
        private ProfileSource m_Source;
        /// <summary>Source</summary>
        [System.Runtime.Serialization.DataMember]
        public ProfileSource Source {
            get { return m_Source; }
            set { m_Source = value; }
        }

        private string m_SourceName;
        /// <summary>SourceName</summary>
        [System.Runtime.Serialization.DataMember]
        public string SourceName {
            get { return m_SourceName; }
            set { m_SourceName = value; }
        }

        private ProfileRequest m_Request;
        /// <summary>Request</summary>
        [System.Runtime.Serialization.DataMember]
        public ProfileRequest Request {
            get { return m_Request; }
            set { m_Request = value; }
        }

        private Guid m_TargetGuid;
        /// <summary>TargetGuid</summary>
        [System.Runtime.Serialization.DataMember]
        public Guid TargetGuid {
            get { return m_TargetGuid; }
            // TargetGuid is separate from ParentId and Identifier, and none of the three setters
            // reads the others.
            set { m_TargetGuid = value; }
        }

        private string m_DeviceName;
        /// <summary>TargetDeviceName</summary>
        [System.Runtime.Serialization.DataMember]
        public string DeviceName {
            get { return m_DeviceName; }
            // The property is named DeviceName, so any code that looks it up by name must use that
            // name, not the summary's wording.
            set { m_DeviceName = value; }
        }

    }
}
