using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Links a policy Guid to a managed target Guid with a priority, as a serializable ModelBase
    /// model. The three-argument constructor first runs the two-argument one and then sets
    /// Priority, so a relation built with two arguments has Priority 0. ElementId is an alias for
    /// PolicyId, so the two-argument constructor's elementId lands in m_PolicyId. No setter here
    /// calls AddDiff.
    /// </summary>
    [DataContract]
    public class PolicyRelation : ModelBase
    {
        /// 
        /// CONSTRUCTOR
        /// 
        /// ポリシーID
        /// 管理対象ID
        /// 優先度
        public PolicyRelation(Guid policyId, Guid targetId, int priority)
            : this(policyId, targetId)
        {
            Priority = priority;
        }

        /// 
        /// CONSTRUCTOR
        /// 
        /// ポリシーID
        /// 管理対象ID
        public PolicyRelation(Guid elementId, Guid targetId)
        {
            ElementId = elementId;
            TargetId = targetId;
        }

        #region メンバ変数

        /// 
        /// ポリシーID
        /// 
        private Guid m_PolicyId;

        /// 
        /// 管理対象ID
        /// 
        private Guid m_TargetId;

        /// 
        /// 優先度
        /// 
        private int m_Priority;

        #endregion

        #region プロパティ

        #region ModelBase

        /// 
        /// 要素のID
        /// 
        [DataMember]
        public override Guid ElementId
        {
            // Reads and writes m_PolicyId through PolicyId. For example, new PolicyRelation(p, t)
            // makes both ElementId and PolicyId equal p, and TargetId equal t.
            get { return PolicyId; }
            set { PolicyId = value; }
        }

        #endregion

        /// 
        /// ポリシーID
        /// 
        [DataMember]
        public Guid PolicyId
        {
            get { return m_PolicyId; }
            set { m_PolicyId = value; }
        }

        /// 
        /// 管理対象ID
        /// 
        [DataMember]
        public Guid TargetId
        {
            get { return m_TargetId; }
            set { m_TargetId = value; }
        }

        /// 
        /// 優先度
        /// 
        [DataMember]
        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        #endregion
    }
}
