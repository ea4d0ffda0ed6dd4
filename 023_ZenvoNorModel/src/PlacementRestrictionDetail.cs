/*
 * Carries the same rule fields as PlacementRestriction (flag, group id, priority, source and
 * target ids, type), plus the group name and the source and target host names as text. Each of
 * these setters stores the value and then, when IgnoreDiffFlag is false, calls AddDiff with the
 * property name, a type name and the new value. The identity pair records nothing. The names sit
 * beside the ids with no link, so setting SourceId leaves SourceHostName unchanged, and the
 * reverse is also true.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// PlacementRestrictionDetail model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class PlacementRestrictionDetail : ModelBase
    {
        private RestrictionFlag m_Flag;
        private Guid m_GroupId;
        private string m_GroupName;
        /// <summary>
        /// This field backs both ElementId and Identifier, and changes to it are not passed to
        /// AddDiff.
        /// </summary>
        private Guid m_Identifier;
        private int m_Priority;
        private string m_SourceHostName;
        private Guid m_SourceId;
        private string m_TargetHostName;
        private Guid m_TargetId;
        private RestrictionType m_Type;

        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }

        [DataMember]
        public RestrictionFlag Flag
        {
            get { return m_Flag; }
            set
            {
                m_Flag = value;
                // The flag's type name is read at run time from the enum value rather than written
                // as a literal.
                if (this.IgnoreDiffFlag == false) AddDiff("Flag", this.m_Flag.GetType().FullName, this.m_Flag);
            }
        }

        [DataMember]
        public Guid GroupId
        {
            get { return m_GroupId; }
            set
            {
                m_GroupId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("GroupId", this.m_GroupId.GetType().FullName, this.m_GroupId);
            }
        }

        [DataMember]
        public string GroupName
        {
            get { return m_GroupName; }
            set
            {
                m_GroupName = value;
                // The group name is not derived from GroupId and must be set separately. A null
                // name is recorded without calling GetType on it.
                if (this.IgnoreDiffFlag == false) AddDiff("GroupName", "System.String", this.m_GroupName);
            }
        }

        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public int Priority
        {
            get { return m_Priority; }
            set
            {
                m_Priority = value;
                // A Priority change is recorded with System.Int32 and the new value; for example,
                // 3 is passed as the boxed int 3.
                if (this.IgnoreDiffFlag == false) AddDiff("Priority", this.m_Priority.GetType().FullName, this.m_Priority);
            }
        }

        [DataMember]
        public string SourceHostName
        {
            get { return m_SourceHostName; }
            set
            {
                m_SourceHostName = value;
                // The host name uses a literal System.String type name and is stored as given,
                // with no lookup from SourceId.
                if (this.IgnoreDiffFlag == false) AddDiff("SourceHostName", "System.String", this.m_SourceHostName);
            }
        }

        [DataMember]
        public Guid SourceId
        {
            get { return m_SourceId; }
            set
            {
                m_SourceId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SourceId", this.m_SourceId.GetType().FullName, this.m_SourceId);
            }
        }

        [DataMember]
        public string TargetHostName
        {
            get { return m_TargetHostName; }
            set
            {
                m_TargetHostName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TargetHostName", "System.String", this.m_TargetHostName);
            }
        }

        [DataMember]
        public Guid TargetId
        {
            get { return m_TargetId; }
            set
            {
                m_TargetId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("TargetId", this.m_TargetId.GetType().FullName, this.m_TargetId);
            }
        }

        [DataMember]
        public RestrictionType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "RestrictionType", this.m_Type);
            }
        }
    }
}
