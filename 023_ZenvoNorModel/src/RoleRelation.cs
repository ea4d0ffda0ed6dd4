using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using ZenvoNor.Shared;

namespace ZenvoNor.Model
{
    /// <summary>
    /// アカウントに割り当てられたロールを表すクラス
    /// </summary>
    [DataContract]
    public class RoleRelation : ModelBase
    {
        /// <summary>
        /// ElementId and RoleId read and write this same field, so setting either one changes both.
        /// </summary>
        private Guid m_RoleId;
        /// <summary>
        /// ロールID
        /// </summary>
        [DataMember]
        public override System.Guid ElementId { get { return RoleId; } set { RoleId = value; } }
        /// <summary>
        /// ロールID
        /// </summary>
        [DataMember]
        public Guid RoleId { get { return m_RoleId; } set { m_RoleId = value; } }

        private Guid m_UserAccountId;
        /// <summary>
        /// ユーザアカウントID
        /// </summary>
        [DataMember]
        public Guid UserAccountId { get { return m_UserAccountId; } set { m_UserAccountId = value; } }

        private Guid m_TargetResourceId;
        /// <summary>
        /// リソースID
        /// </summary>
        [DataMember]
        public Guid TargetResourceId { get { return m_TargetResourceId; } set { m_TargetResourceId = value; } }

        private string m_TargetType;
        /// <summary>
        /// リソースタイプ
        /// </summary>
        [DataMember]
        public string TargetType { get { return m_TargetType; } set { m_TargetType = value; } }

        private bool m_IsTakeOverRole;
        /// <summary>
        /// 3rdベンダーへの管理権付与の可否
        /// </summary>
        [DataMember]
        public bool IsTakeOverRole { get { return m_IsTakeOverRole; } set { m_IsTakeOverRole = value; } }

        /// <summary>A relation whose members the caller sets (the web console's role change).</summary>
        public RoleRelation()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="roleId">ロールID</param>
        /// <param name="userAccountId">アカウントID</param>
        /// <param name="targetResourceId">対象リソースID</param>
        /// <param name="targetType">対象リソースタイプ</param>
        /// <param name="isTakeOver">管理権付与の可否</param>
        public RoleRelation(Guid roleId, Guid userAccountId, Guid targetResourceId, string targetType, bool isTakeOver)
        {
            // Setters here record no diffs, so construction leaves no tracked edits.
            RoleId = roleId;
            UserAccountId = userAccountId;
            TargetResourceId = targetResourceId;
            TargetType = targetType;
            IsTakeOverRole = isTakeOver;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="elementId">ロールID</param>
        /// <param name="userAccountId">アカウントID</param>
        public RoleRelation(Guid elementId, Guid userAccountId)
        {
            // Setting ElementId writes RoleId; target resource, target type and take-over flag
            // keep their defaults of empty Guid, null and false.
            ElementId = elementId;
            UserAccountId = userAccountId;
        }
    }
}
