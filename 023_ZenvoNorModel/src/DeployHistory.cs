/*
 * Records one deployment: when it happened, the scenario image name and type, plus the scenario
 * Guid and generation number. DeployDate, ScenarioImageName and ScenarioType report to AddDiff
 * while IgnoreDiffFlag is false. ScenarioId and GenerationNumber are plain auto-properties, so
 * changing them never records anything.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// DeployHistory model: the members its callers read and write; setters record the change for GetUpdateString.
    /// </summary>
    [DataContract]
    public class DeployHistory : ModelBase
    {
        private Guid m_Identifier;
        /// <summary>
        /// DeployDate holds default(DateTime), which is DateTime.MinValue, until it is set.
        /// </summary>
        private DateTime m_DeployDate;
        private string m_ScenarioImageName;
        private ScenarioType m_ScenarioType;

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
        public DateTime DeployDate
        {
            get { return m_DeployDate; }
            set
            {
                m_DeployDate = value;
                // The DateTime is passed on as given, so its Kind (local, UTC or unspecified)
                // travels with it unchanged; the type name comes out as "System.DateTime".
                if (this.IgnoreDiffFlag == false) AddDiff("DeployDate", this.m_DeployDate.GetType().FullName, this.m_DeployDate);
            }
        }

        [DataMember]
        public string ScenarioImageName
        {
            get { return m_ScenarioImageName; }
            set
            {
                m_ScenarioImageName = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ScenarioImageName", "System.String", this.m_ScenarioImageName);
            }
        }

        /// <summary>The scenario deployed (TBL_DeployHistory.ScenarioId).</summary>
        [DataMember]
        public Guid ScenarioId { get; set; }

        /// <summary>The generation of the deployment (TBL_DeployHistory.CurrentNumber).</summary>
        [DataMember]
        public int GenerationNumber { get; set; }

        /// <summary>
        /// Unlike the two auto-properties above, this one keeps a backing field so its setter can
        /// report to AddDiff.
        /// </summary>
        [DataMember]
        public ScenarioType ScenarioType
        {
            get { return m_ScenarioType; }
            set
            {
                m_ScenarioType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ScenarioType", "ScenarioType", this.m_ScenarioType);
            }
        }
    }
}
