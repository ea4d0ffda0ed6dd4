/*
 * Holds an identifier and an integer manufacturer id; only ManufacturerId is passed to AddDiff,
 * unless IgnoreDiffFlag is true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// MachineSettings model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class MachineSettings : ModelBase
    {
        private Guid m_Identifier;
        private int m_ManufacturerId;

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
        public int ManufacturerId
        {
            get { return m_ManufacturerId; }
            set
            {
                m_ManufacturerId = value;
                // GetType().FullName on the int yields System.Int32; e.g. setting 7 calls AddDiff
                // with ManufacturerId, System.Int32 and a boxed 7, with no range check.
                if (this.IgnoreDiffFlag == false) AddDiff("ManufacturerId", this.m_ManufacturerId.GetType().FullName, this.m_ManufacturerId);
            }
        }
    }
}
