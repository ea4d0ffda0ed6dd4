/*
 * Holds a snapshot's id, creation time, current flag, name, description and path as data-contract
 * members. Each setter other than Identifier and ElementId stores the value. Then, when
 * IgnoreDiffFlag is false, it passes the member name, a type name and the new value to AddDiff.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Snapshot model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class Snapshot : ModelBase
    {
        private Guid m_Identifier;
        private DateTime m_CreateTime;
        private bool m_Current;
        private string m_Description;
        private string m_Name;
        private string m_Path;

        [DataMember]
        public override Guid ElementId
        {
            // ElementId and Identifier share m_Identifier and record no diff, so an id change
            // never shows up in the diff record.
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
        public DateTime CreateTime
        {
            get { return m_CreateTime; }
            set
            {
                m_CreateTime = value;
                // DateTime.GetType().FullName yields "System.DateTime". The value is stored as
                // given, with its Kind unchanged and no conversion between local time and UTC.
                if (this.IgnoreDiffFlag == false) AddDiff("CreateTime", this.m_CreateTime.GetType().FullName, this.m_CreateTime);
            }
        }

        [DataMember]
        public bool Current
        {
            get { return m_Current; }
            set
            {
                m_Current = value;
                // Current is a plain flag, and this setter touches no other Snapshot instance when
                // it is set to true.
                if (this.IgnoreDiffFlag == false) AddDiff("Current", this.m_Current.GetType().FullName, this.m_Current);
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
        public string Path
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
                // A null or empty path is stored and recorded exactly as assigned, under the
                // literal "System.String".
                if (this.IgnoreDiffFlag == false) AddDiff("Path", "System.String", this.m_Path);
            }
        }
    }
}
