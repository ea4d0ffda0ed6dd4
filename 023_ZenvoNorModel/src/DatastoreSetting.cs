/*
 * Records one named datastore entry with a target Guid, an int priority, a candidate flag and a
 * ProfileSource. Each setter other than Identifier/ElementId stores the value first and then,
 * while IgnoreDiffFlag is false, passes AddDiff the member name, a type name and the stored value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DatastoreSetting model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DatastoreSetting : ModelBase
    {
        private Guid m_Identifier;
        private Guid m_TargetId;
        private string m_Name;
        private int m_Priority;
        private bool m_CandidateFlag;
        private ProfileSource m_Source;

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
        public Guid TargetId
        {
            get { return m_TargetId; }
            set
            {
                m_TargetId = value;
                // Value-type members derive the type name from the field at run time: here
                // "System.Guid", for Priority "System.Int32" and for CandidateFlag
                // "System.Boolean".
                if (this.IgnoreDiffFlag == false) AddDiff("TargetId", this.m_TargetId.GetType().FullName, this.m_TargetId);
            }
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
        public int Priority
        {
            get { return m_Priority; }
            set
            {
                // Any int is stored as given, negatives and zero included; nothing here orders or
                // compares priorities.
                m_Priority = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Priority", this.m_Priority.GetType().FullName, this.m_Priority);
            }
        }

        [DataMember]
        public bool CandidateFlag
        {
            get { return m_CandidateFlag; }
            set
            {
                m_CandidateFlag = value;
                // Setting the same value twice still calls AddDiff each time, since no setter
                // compares the old value with the new one.
                if (this.IgnoreDiffFlag == false) AddDiff("CandidateFlag", this.m_CandidateFlag.GetType().FullName, this.m_CandidateFlag);
            }
        }

        [DataMember]
        public ProfileSource Source
        {
            get { return m_Source; }
            set
            {
                m_Source = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Source", "ProfileSource", this.m_Source);
            }
        }
    }
}
