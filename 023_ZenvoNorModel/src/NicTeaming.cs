/*
 * Links an identifier to a PartsId, both of them Guids. Only a change to PartsId is recorded
 * through AddDiff, and only while IgnoreDiffFlag is false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// NicTeaming model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class NicTeaming : ModelBase
    {
        private Guid m_Identifier;
        private Guid m_PartsId;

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
        public Guid PartsId
        {
            get { return m_PartsId; }
            set
            {
                m_PartsId = value;
                // GetType().FullName on the Guid field yields "System.Guid". The id is stored as
                // given, without validation.
                if (this.IgnoreDiffFlag == false) AddDiff("PartsId", this.m_PartsId.GetType().FullName, this.m_PartsId);
            }
        }
    }
}
