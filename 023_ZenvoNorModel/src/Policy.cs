/*
 * Holds a policy's name, description and integer type under a Guid identity. The name, description
 * and type setters store the value and, when IgnoreDiffFlag is false, pass it to AddDiff with the
 * property name and a type name. ElementId and Identifier share one field and record nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Policy model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Policy : ModelBase
    {
        private Guid m_Identifier;
        private string m_Name;
        private string m_Description;
        private int m_Type;

        /// <summary>
        /// ElementId forwards both reads and writes to Identifier.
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
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public int Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                // Type is an int here, not an enum, so its recorded type name is System.Int32 and
                // any integer is accepted.
                if (this.IgnoreDiffFlag == false) AddDiff("Type", this.m_Type.GetType().FullName, this.m_Type);
            }
        }
    }
}
