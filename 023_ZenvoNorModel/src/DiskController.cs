/*
 * Holds one disk controller: its own Guid, the Guid of the disk array it points to, a name and an
 * int number. DiskArrayId, Name and Number report to AddDiff while IgnoreDiffFlag is false;
 * Identifier and ElementId share m_Identifier and report nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DiskController model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DiskController : ModelBase
    {
        /// <summary>
        /// An unset DiskArrayId is Guid.Empty; nothing here checks that it names an existing array.
        /// </summary>
        private Guid m_DiskArrayId;
        private Guid m_Identifier;
        private string m_Name;
        private int m_Number;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public Guid DiskArrayId
        {
            get { return m_DiskArrayId; }
            set
            {
                m_DiskArrayId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DiskArrayId", this.m_DiskArrayId.GetType().FullName, this.m_DiskArrayId);
            }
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
        public int Number
        {
            get { return m_Number; }
            set
            {
                m_Number = value;
                // Number is recorded with the type name "System.Int32", taken from the stored
                // field's run-time type.
                if (this.IgnoreDiffFlag == false) AddDiff("Number", this.m_Number.GetType().FullName, this.m_Number);
            }
        }
    }
}
