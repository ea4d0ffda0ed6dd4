/*
 * Links a scenario image to a target by their GUIDs, with an application point, a priority and an
 * exclusive key. ElementId is an alias that reads and writes ScenarioImageId, so both serialized
 * members carry the same value.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// イメージ・ターゲットの関連
    /// </summary>
    [DataContract]
    public class DeployImageRelation : ModelBase
    {
        private Guid m_ScenarioImageId;
        private Guid m_TargetId;

        private ScenarioPoint m_ScenarioPoint;
        private int m_Priority;
        private string m_ExclusiveKey;

        /// <summary>
        /// Chains to the two-argument constructor for the IDs, then sets the remaining three
        /// values. Priority and key are stored as given, including a null key.
        /// </summary>
        public DeployImageRelation(Guid scenarioImageId, Guid targetId, ScenarioPoint scenarioPoint, int priority, String exclusiveKey):this(scenarioImageId, targetId)
        {
            this.ScenarioPoint = scenarioPoint;
            this.Priority = priority;
            this.ExclusiveKey = exclusiveKey;
        }

        public DeployImageRelation(Guid elementId, Guid targetId)
        {
            // Goes through ElementId, which stores into ScenarioImageId. With this constructor
            // alone, ScenarioPoint, Priority and ExclusiveKey keep their default values.
            this.ElementId = elementId;
            this.TargetId = targetId;
        }

        [DataMember]
        public override Guid ElementId { 
            // Has no field of its own, so changing ScenarioImageId changes ElementId, and the
            // reverse.
            get { return this.ScenarioImageId; }
            set { this.ScenarioImageId = value; }
        }

        /// <summary>
        /// シナリオイメージID
        /// </summary>
        [DataMember]
        public Guid ScenarioImageId
        {
            get { return m_ScenarioImageId; }
            set { m_ScenarioImageId = value; }
        }

        /// <summary>
        /// ターゲット情報
        /// </summary>
        [DataMember]
        public Guid TargetId
        {
            get { return m_TargetId; }
            set { m_TargetId = value; }
        }

        /// <summary>
        /// 適用時点種別情報
        /// </summary>
        [DataMember]
        public ScenarioPoint ScenarioPoint
        {
            get { return m_ScenarioPoint; }
            set { m_ScenarioPoint = value; }
        }
        /// <summary>
        /// 優先度順序
        /// </summary>
        [DataMember]
        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        /// <summary>
        /// 排他キー
        /// </summary>
        [DataMember]
        public string ExclusiveKey
        {
            get { return m_ExclusiveKey; }
            set { m_ExclusiveKey = value; }
        }
    }
}
