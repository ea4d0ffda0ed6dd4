/*
 * Links an access control entry to a target by two identifiers and an integer Bound. ElementId is
 * another name for AclId. None of the setters record changes, so GetUpdateString on this type
 * returns an empty string unless a change record is brought in through Copy with copyDiffFlag set.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// ACL(ユーザリソースプール or ユーザリソース)とリソースプールの関連
    /// </summary>
    [DataContract]
    public class AclRelation : ModelBase
    {
        #region private fields
        private Guid m_AclId;
        private Guid m_TargetId;
        private Int32 m_Bound;
        #endregion

        #region constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="aclId">アクセス権識別ID</param>
        /// <param name="targetId">リソースプール識別ID</param>
        /// <param name="bound">紐付けの境界をまたぐか</param>
        public AclRelation(Guid aclId, Guid targetId, Int32 bound)
            : this(aclId, targetId)
        {
            // Runs after the two-argument constructor, so AclId and TargetId are already set when
            // Bound is assigned.
            this.Bound = bound;
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="elementId">アクセス権識別ID</param>
        /// <param name="targetId">リソースプール識別ID</param>
        public AclRelation(Guid elementId, Guid targetId)
        {
            // Goes through ElementId, so this sets AclId; when this constructor is used on its
            // own, Bound keeps its default of 0.
            this.ElementId = elementId;
            this.TargetId = targetId;
        }
        #endregion

        #region override properties
        /// <summary>
        /// モデルの識別ID
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return this.AclId; }
            set { this.AclId = value; }
        }
        #endregion

        #region public properties
        /// <summary>
        /// ACL識別ID
        /// </summary>
        [DataMember]
        public Guid AclId
        {
            get
            {
                return this.m_AclId;
            }
            set
            {
                this.m_AclId = value;
            }
        }

        /// <summary>
        /// リソースプールの対象識別ID
        /// </summary>
        [DataMember]
        public Guid TargetId
        {
            get
            {
                return this.m_TargetId;
            }
            set
            {
                this.m_TargetId = value;
            }
        }

        /// <summary>
        /// 対象アクセス権の境界をまたぐかどうか
        /// </summary>
        [DataMember]
        public Int32 Bound
        {
            get
            {
                return this.m_Bound;
            }
            set
            {
                this.m_Bound = value;
            }
        }
        #endregion

    }
}
