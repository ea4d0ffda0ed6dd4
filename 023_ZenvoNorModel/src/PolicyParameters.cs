/*
 * Holds one policy parameter as a serializable record whose setters store a value and, while
 * IgnoreDiffFlag is false, report the name, type name and new value to AddDiff. Identifier, and
 * ElementId through it, are the only members that write without recording. Serializer writes go
 * through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PolicyParameters model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PolicyParameters : ModelBase
    {
        private string m_Description;
        private Guid m_Identifier;
        private string m_Parameter;
        private int m_ParameterIndex;
        private int m_SubIndex;
        private PolicyParametersType m_Type;

        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, so the base class's ElementId and this class's Identifier
            // always hold the same Guid.
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                // The literal type name lets a null description be recorded, because GetType is
                // never called on the string.
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public string Parameter
        {
            get { return m_Parameter; }
            set
            {
                m_Parameter = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Parameter", "System.String", this.m_Parameter);
            }
        }

        [DataMember]
        public int ParameterIndex
        {
            get { return m_ParameterIndex; }
            set
            {
                m_ParameterIndex = value;
                // With IgnoreDiffFlag false, setting ParameterIndex to 2 calls AddDiff with
                // ParameterIndex, System.Int32 and 2. No range check is made, so negative indexes
                // are stored and recorded as well.
                if (this.IgnoreDiffFlag == false) AddDiff("ParameterIndex", this.m_ParameterIndex.GetType().FullName, this.m_ParameterIndex);
            }
        }

        [DataMember]
        public int SubIndex
        {
            get { return m_SubIndex; }
            set
            {
                m_SubIndex = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SubIndex", this.m_SubIndex.GetType().FullName, this.m_SubIndex);
            }
        }

        [DataMember]
        public PolicyParametersType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // The type name is read from the enum value itself; an enum field can never be
                // null, so GetType always has an instance to work on.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", this.m_Type.GetType().FullName, this.m_Type);
            }
        }
    }
}
