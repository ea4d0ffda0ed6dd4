using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Shared shape of one resource allocation setting. DataContractSerializer reads data contract
    /// attributes from the concrete class, not from interface members, so each implementing type
    /// needs its own [DataContract] and [DataMember] markings for these values to be exchanged. The
    /// quantity, weight, limit, reservation and TargetGuid members are value types and cannot be
    /// null: when unset they are 0 or Guid.Empty, so callers cannot tell "not given" apart from an
    /// explicit zero.
    /// </summary>
    public interface IResourceAllocationBase
    {
        /// <summary>
        /// Resource name
        /// </summary>
        [DataMember]
        string Name { get; set; }

        /// <summary>
        /// Resource type
        /// </summary>
        [DataMember]
        ResourceType ResourceType { get; set; }

        /// <summary>
        /// Resource subtype
        /// </summary>
        [DataMember]
        string ResourceSubType { get; set; }
        
        /// <summary>
        /// Resource allocation unit
        /// </summary>
        [DataMember]
        string AllocationUnits { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        [DataMember]
        string Address { get; set; }

        /// <summary>
        /// Resource allocation virtual quantity
        /// </summary>
        [DataMember]
        int VirtualQuantity { get; set; }

        /// <summary>
        /// Resource weight
        /// </summary>
        [DataMember]
        int Weight { get; set; }

        /// <summary>
        /// Resource scheduling limit
        /// </summary>
        [DataMember]
        int Limit { get; set; }

        /// <summary>
        /// Resource scheduling reservation
        /// </summary>
        [DataMember]
        int Reservation { get; set; }

        /// <summary>
        /// Resource scheduling proile source type
        /// </summary>
        [DataMember]
        ProfileSource Source { get; set; }

        /// <summary>
        /// Resource scheduling profile source name
        /// </summary>
        [DataMember]
        string SourceName { get; set; }

        /// <summary>
        /// Profile request function
        /// </summary>
        [DataMember]
        ProfileRequest Request { get; set; }

        /// <summary>
        /// Target GUID
        /// </summary>
        [DataMember]
        Guid TargetGuid { get; set; }

        /// <summary>
        /// Device friendly name
        /// </summary>
        [DataMember]
        string DeviceName { get; set; }
    }
}
