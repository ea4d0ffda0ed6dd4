using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PolicyAction model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PolicyAction : ModelBase
    {
        private Guid m_Identifier;
        private int m_ActionIndex;
        private string m_Condition;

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
        public int ActionIndex
        {
            get { return m_ActionIndex; }
            set
            {
                m_ActionIndex = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ActionIndex", this.m_ActionIndex.GetType().FullName, this.m_ActionIndex);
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
    }
}
