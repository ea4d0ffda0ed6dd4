/*
 * Holds a serializable pair of a vCPU allocation type and an int value. Each setter stores its
 * value and, unless IgnoreDiffFlag is true, reports it to AddDiff. Identifier, and ElementId
 * through it, are stored without any record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ResourcePoolSetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ResourcePoolSetting : ModelBase
    {
        private Guid m_Identifier;
        private VcpuAllocationType m_Type;
        private int m_VcpuAllocationValue;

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
        public VcpuAllocationType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // The type name is the fixed literal VcpuAllocationType, not a name read from the
                // value.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "VcpuAllocationType", this.m_Type);
            }
        }

        [DataMember]
        public int VcpuAllocationValue
        {
            get { return m_VcpuAllocationValue; }
            set
            {
                m_VcpuAllocationValue = value;
                // Setting 4 records VcpuAllocationValue, System.Int32 and 4. No check ties the
                // value to Type, and zero or negative numbers are kept.
                if (this.IgnoreDiffFlag == false) AddDiff("VcpuAllocationValue", this.m_VcpuAllocationValue.GetType().FullName, this.m_VcpuAllocationValue);
            }
        }
    }
}
