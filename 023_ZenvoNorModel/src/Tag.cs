using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Tag model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Tag : ModelBase
    {
        private Guid m_Identifier;
        private string m_Keyword;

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
        public string Keyword
        {
            get { return m_Keyword; }
            set
            {
                m_Keyword = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Keyword", "System.String", this.m_Keyword);
            }
        }
    }
}
