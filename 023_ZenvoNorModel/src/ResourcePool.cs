/*
 * Holds the figures of one resource pool as a serializable record: a type, unit and condition
 * strings, a set of long quantities and an exclusion switch. Every setter except Identifier and
 * ElementId stores its value and then, while IgnoreDiffFlag is false, reports the name, a type
 * name and the new value to AddDiff. The quantities are independent fields, and no setter relates
 * one to another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ResourcePool model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ResourcePool : ModelBase
    {
        /// <summary>
        /// All long quantities start at 0, the strings start null and Excluded starts false; none
        /// of these defaults appears in the diff until a setter runs.
        /// </summary>
        private Guid m_Identifier;
        private ResourceType m_Type;
        private string m_AllocationUnits;
        private string m_AllocationCondition;
        private long m_Capacity;
        private long m_Reserved;
        private long m_Used;
        private long m_CurrentlyConsumed;
        private long m_MaxConsumableResource;
        private bool m_Excluded;

        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, whose setter does not call AddDiff, so reassigning the
            // element's Guid leaves the diff unchanged.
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
        public ResourceType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // A fixed literal, ResourceType, is passed as the type name rather than one read
                // from the value.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "ResourceType", this.m_Type);
            }
        }

        [DataMember]
        public string AllocationUnits
        {
            get { return m_AllocationUnits; }
            set
            {
                m_AllocationUnits = value;
                // Null units are accepted and recorded, because the type name is a literal and
                // GetType is not called on the string.
                if (this.IgnoreDiffFlag == false) AddDiff("AllocationUnits", "System.String", this.m_AllocationUnits);
            }
        }

        [DataMember]
        public string AllocationCondition
        {
            get { return m_AllocationCondition; }
            set
            {
                m_AllocationCondition = value;
                if (this.IgnoreDiffFlag == false) AddDiff("AllocationCondition", "System.String", this.m_AllocationCondition);
            }
        }

        [DataMember]
        public long Capacity
        {
            get { return m_Capacity; }
            set
            {
                m_Capacity = value;
                // Long values are recorded as System.Int64; for example, setting Capacity to 1024
                // calls AddDiff with Capacity, System.Int64 and 1024.
                if (this.IgnoreDiffFlag == false) AddDiff("Capacity", this.m_Capacity.GetType().FullName, this.m_Capacity);
            }
        }

        [DataMember]
        public long Reserved
        {
            get { return m_Reserved; }
            set
            {
                m_Reserved = value;
                // Reserved is not checked against Capacity or Used, so Reserved set to 2048 with
                // Capacity 1024 is stored and recorded as given.
                if (this.IgnoreDiffFlag == false) AddDiff("Reserved", this.m_Reserved.GetType().FullName, this.m_Reserved);
            }
        }

        [DataMember]
        public long Used
        {
            get { return m_Used; }
            set
            {
                m_Used = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Used", this.m_Used.GetType().FullName, this.m_Used);
            }
        }

        [DataMember]
        public long CurrentlyConsumed
        {
            get { return m_CurrentlyConsumed; }
            set
            {
                m_CurrentlyConsumed = value;
                // CurrentlyConsumed and MaxConsumableResource are stored separately; setting one
                // never changes the other, so callers keep them consistent themselves.
                if (this.IgnoreDiffFlag == false) AddDiff("CurrentlyConsumed", this.m_CurrentlyConsumed.GetType().FullName, this.m_CurrentlyConsumed);
            }
        }

        [DataMember]
        public long MaxConsumableResource
        {
            get { return m_MaxConsumableResource; }
            set
            {
                m_MaxConsumableResource = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MaxConsumableResource", this.m_MaxConsumableResource.GetType().FullName, this.m_MaxConsumableResource);
            }
        }

        [DataMember]
        public bool Excluded
        {
            get { return m_Excluded; }
            set
            {
                m_Excluded = value;
                // Setting Excluded records System.Boolean with the new value, even when it equals
                // the current one.
                if (this.IgnoreDiffFlag == false) AddDiff("Excluded", this.m_Excluded.GetType().FullName, this.m_Excluded);
            }
        }
    }
}
