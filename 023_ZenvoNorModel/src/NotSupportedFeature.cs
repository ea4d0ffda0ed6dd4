/*
 * Holds a machine name and its SSCSupportFeatures value as a data contract record. Each of the two
 * data setters stores the new value first and, when IgnoreDiffFlag is false, then passes AddDiff
 * the property name, a type name and that value. The Guid identity is stored without any diff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// NotSupportedFeature model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class NotSupportedFeature : ModelBase
    {
        private Guid m_Identifier;
        private string m_MachineName;
        private SSCSupportFeatures m_NotSupportValue;

        /// <summary>
        /// ElementId has no field of its own: reading or writing it goes through Identifier, so
        /// both names always hold the same Guid.
        /// </summary>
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
        public string MachineName
        {
            get { return m_MachineName; }
            set
            {
                m_MachineName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MachineName", "System.String", this.m_MachineName);
            }
        }

        [DataMember]
        public SSCSupportFeatures NotSupportValue
        {
            get { return m_NotSupportValue; }
            set
            {
                m_NotSupportValue = value;
                if (this.IgnoreDiffFlag == false) AddDiff("NotSupportValue", "SSCSupportFeatures", this.m_NotSupportValue);
            }
        }
    }
}
