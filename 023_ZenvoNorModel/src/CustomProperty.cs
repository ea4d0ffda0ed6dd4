/*
 * Describes one name/value property attached to another element, which is pointed to by TargetId
 * and TargetType, with its kind held in Type. Every setter except Identifier and ElementId stores
 * the value and then, unless IgnoreDiffFlag is set, hands AddDiff the member name, a type name and
 * the stored value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// CustomProperty model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class CustomProperty : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private string m_Value;
        private Guid m_TargetId;
        private ElementType m_TargetType;
        private CustomPropertyType m_Type;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        /// <summary>
        /// No AddDiff here: the identity itself is never recorded as a change, whichever of
        /// Identifier or ElementId sets it.
        /// </summary>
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
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Value", "System.String", this.m_Value);
            }
        }

        [DataMember]
        public Guid TargetId
        {
            get { return m_TargetId; }
            set
            {
                m_TargetId = value;
                // For a Guid, GetType().FullName gives "System.Guid"; value types cannot be null,
                // so calling GetType on the stored field always succeeds.
                if (this.IgnoreDiffFlag == false) AddDiff("TargetId", this.m_TargetId.GetType().FullName, this.m_TargetId);
            }
        }

        [DataMember]
        public ElementType TargetType
        {
            get { return m_TargetType; }
            set
            {
                m_TargetType = value;
                // Enum members pass a short literal type name ("ElementType") rather than the
                // namespace-qualified FullName that the Guid member produces.
                if (this.IgnoreDiffFlag == false) AddDiff("TargetType", "ElementType", this.m_TargetType);
            }
        }

        /// <summary>The kind of property (ssc's update vmproperty keeps a VM's virtualization properties).</summary>
        [DataMember]
        public CustomPropertyType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "CustomPropertyType", this.m_Type);
            }
        }
    }
}
