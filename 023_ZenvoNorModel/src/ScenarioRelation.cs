/*
 * Holds a serializable link from a relation to a scenario, with a priority and a ScenarioPoint.
 * Setters store their value and, while IgnoreDiffFlag is false, report the name, type name and
 * value to AddDiff. Identifier and ElementId share a field and are never recorded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// ScenarioRelation model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class ScenarioRelation : ModelBase
    {
        private Guid m_Identifier;
        private int m_Priority;
        private Guid m_ScenarioId;
        private ScenarioPoint m_ScenarioPoint;

        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, so the two members cannot hold different Guids.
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
        public int Priority
        {
            get { return m_Priority; }
            set
            {
                m_Priority = value;
                // Any int is taken as a priority, with no range or uniqueness check; setting 2
                // records Priority, System.Int32 and 2.
                if (this.IgnoreDiffFlag == false) AddDiff("Priority", this.m_Priority.GetType().FullName, this.m_Priority);
            }
        }

        [DataMember]
        public Guid ScenarioId
        {
            get { return m_ScenarioId; }
            set
            {
                m_ScenarioId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ScenarioId", this.m_ScenarioId.GetType().FullName, this.m_ScenarioId);
            }
        }

        [DataMember]
        public ScenarioPoint ScenarioPoint
        {
            get { return m_ScenarioPoint; }
            set
            {
                m_ScenarioPoint = value;
                // The type name is the fixed literal ScenarioPoint, so the value is never asked
                // for its type.
                if (this.IgnoreDiffFlag == false) AddDiff("ScenarioPoint", "ScenarioPoint", this.m_ScenarioPoint);
            }
        }
    }
}
