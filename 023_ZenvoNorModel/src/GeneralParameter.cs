/*
 * Holds a key and a value, both strings, under a Guid identity; both strings are tracked through
 * AddDiff, the identity is not.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// GeneralParameter model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class GeneralParameter : ModelBase
    {
        private Guid m_Identifier;
        private string m_ParameterKey;
        private string m_Value;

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
        public string ParameterKey
        {
            get { return m_ParameterKey; }
            set
            {
                m_ParameterKey = value;
                // The key is stored as given, with no trimming or case change, and null is
                // accepted.
                if (this.IgnoreDiffFlag == false) AddDiff("ParameterKey", "System.String", this.m_ParameterKey);
            }
        }

        [DataMember]
        public string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value;
                // Value is a plain string with no parsing; null is accepted and recorded because
                // the type name is a literal rather than m_Value.GetType().
                if (this.IgnoreDiffFlag == false) AddDiff("Value", "System.String", this.m_Value);
            }
        }
    }
}
