/*
 * Records one scenario assignment as a data contract: the target's ID, name and path, its parent,
 * where the scenario came from, a priority and the assignment point. ElementId forwards to
 * TargetId, and no setter calls AddDiff, so changes here are not reported the way Scenario's are.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// シナリオアサインの表すクラス
    /// </summary>
    [DataContract]
    public class ScenarioAssignment : ModelBase
    {
        private Guid m_TargetId;
        /// <summary>
        /// 対象要素ID
        /// </summary>
        [DataMember]
        public Guid TargetId { get { return m_TargetId; } set { m_TargetId = value; } }

        private string m_TargetName;
        /// <summary>
        /// 対象の名前
        /// </summary>
        [DataMember]
        public string TargetName { get { return m_TargetName; } set { m_TargetName = value; } }

        private ProfileSource m_Source;
        /// <summary>
        /// シナリオ要素の出所
        /// </summary>
        [DataMember]
        public ProfileSource Source { get { return m_Source; } set { m_Source = value; } }

        /// <summary>
        /// Priority is stored as any int with no range check and defaults to 0.
        /// </summary>
        private int m_Priority;
        /// <summary>
        /// 優先度
        /// </summary>
        [DataMember]
        public int Priority { get { return m_Priority; } set { m_Priority = value; } }

        /// <summary>
        /// ScenarioPoint is the same type that ScenarioSetting uses for the element supplying
        /// assignments.
        /// </summary>
        private ScenarioPoint m_ScenarioPoint;
        /// <summary>
        /// アサインポイント
        /// </summary>
        [DataMember]
        public ScenarioPoint ScenarioPoint { get { return m_ScenarioPoint; } set { m_ScenarioPoint = value; } }

        private string m_TargetPath;
        /// <summary>
        /// 対象のパス
        /// </summary>
        [DataMember]
        public string TargetPath { get { return m_TargetPath; } set { m_TargetPath = value; } }

        /// <summary>
        /// ParentId is separate from TargetId and ElementId, so setting ElementId changes the
        /// target, not the parent.
        /// </summary>
        private Guid m_ParentId;
        /// <summary>
        /// 親ID
        /// </summary>
        [DataMember]
        public Guid ParentId { get { return m_ParentId; } set { m_ParentId = value; } }

        /// <summary>
        /// 汎用的要素ID
        /// </summary>
        [DataMember]
        public override System.Guid ElementId { get { return TargetId; } set { TargetId = value; } }
    }
}
