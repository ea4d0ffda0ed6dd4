/*
 * Holds one user account's data contract members and records changes to six of them for later
 * database updates. The setters of ParentId, Name, Password, GroupNames, RoleType and Builtin pass
 * the new value to ModelBase.AddDiff. AddDiff stores it as a SQL literal keyed by column name,
 * unless SetIgnoreDiff(true) is in effect. PasswordIsPlainText, Source, SourceName and Identifier
 * are stored without any change record, so assigning them never shows up in GetUpdateString.
 * IsAdmin is computed from RoleType and Builtin and, lacking [DataMember], is not serialized.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// User Account Information.
    /// </summary>
    [DataContract]
    public class AccountProfile : ModelBase
    {
        #region private fields
        /// <summary>
        /// Kept only in memory and in the serialized form; no setter here writes a change record
        /// for this field or the next two.
        /// </summary>
        private Boolean m_PasswordIsPlainText;
        private ProfileSource m_Source;
        private String m_SourceName;

        /// <summary>
        /// Read and written both through Identifier and through ElementId; neither path records a
        /// change.
        /// </summary>
        private Guid m_Identifier;
        private Guid m_ParentId;
        private String m_Name;
        private String m_Password;
        private String m_GroupNames;
        private AccountRoleType m_RoleType;
        private Boolean m_Builtin;
        #endregion

        #region public properties
        /// <summary>
        /// プロファイルに含まれるパスワードがプレーンテキストか判別する
        /// </summary>
        [DataMember]
        public Boolean PasswordIsPlainText
        {
            get
            {
                return this.m_PasswordIsPlainText;
            }
            set
            {
                this.m_PasswordIsPlainText = value;
            }
        }

        /// <summary>
        /// プロファイルの情報元サーバの種別
        /// </summary>
        [DataMember]
        public ProfileSource Source
        {
            get
            {
                return this.m_Source;
            }
            set
            {
                this.m_Source = value;
            }
        }

        /// <summary>
        /// プロファイルの情報元サーバの理事名
        /// </summary>
        [DataMember]
        public String SourceName
        {
            get
            {
                return this.m_SourceName;
            }
            set
            {
                this.m_SourceName = value;
            }
        }

        /// <summary>
        /// 管理者アカウントか
        /// </summary>
        public Boolean IsAdmin
        {
            // True only when RoleType carries the Administrator flag and Builtin is true; an
            // administrator role on a non-builtin account, or a builtin account without that flag,
            // gives false.
            get
            {
                // 管理者であること、ビルトインアカウントであること
                if ((this.m_RoleType & AccountRoleType.Administrator) == AccountRoleType.Administrator)
                {
                    if (!this.m_Builtin)
                    {
                        return (false);
                    }
                    return (this.m_Builtin ? true : false);
                }
                return (false);
            }
        }
        #endregion

        #region override properties
        /// <summary>
        /// 識別番号
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get
            {
                // ElementId is just another name for Identifier, so the two always return the same
                // Guid.
                return (this.Identifier);
            }
            set
            {
                this.Identifier = value;
            }
        }
        #endregion

        #region public properties
        /// <summary>
        /// ValueObject の永続化管理で使用する識別番号
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get
            {
                return this.m_Identifier;
            }
            set
            {
                this.m_Identifier = value;
            }
        }

        /// <summary>
        /// リソースプールの親ノードの ElementId
        /// </summary>
        [DataMember]
        public Guid ParentId
        {
            get
            {
                return this.m_ParentId;
            }
            set
            {
                this.m_ParentId = value;

                // While SetIgnoreDiff(true) is in effect, the value still changes but nothing is
                // queued for the update string.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("ParentId", "System.Guid", m_ParentId);
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        [DataMember]
        public String Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;

                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Name", "System.String", m_Name);
            }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        [DataMember]
        public String Password
        {
            get
            {
                return this.m_Password;
            }
            set
            {
                this.m_Password = value;

                // The change is recorded under the column name "Password", and GetUpdateString
                // leaves it out unless it is called with updatePassword set to true.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Password", "System.String", m_Password);
            }
        }

        /// <summary>
        /// 所属リソースグループ名
        /// </summary>
        /// <remarks>
        /// 複数の場合はスペース区切り
        /// </remarks>
        [DataMember]
        public String GroupNames
        {
            get
            {
                return this.m_GroupNames;
            }
            set
            {
                // Stored as one string; nothing here splits or checks it, and a quote inside it,
                // as in "ops'team", is doubled when the value becomes a SQL literal.
                this.m_GroupNames = value;

                if (!this.IgnoreDiffFlag)
                    this.AddDiff("GroupNames", "System.String", m_GroupNames);
            }
        }

        /// <summary>
        /// 権限の種別
        /// </summary>
        [DataMember]
        public AccountRoleType RoleType
        {
            get
            {
                return this.m_RoleType;
            }
            set
            {
                this.m_RoleType = value;

                // The enum's own type name falls to the default branch of GetSqlValue, which
                // unboxes it to Int32, so the column gets the numeric flag value.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("RoleType", "AccountRoleType", m_RoleType);
            }
        }

        /// <summary>
        /// ビルトインアカウントか
        /// </summary>
        [DataMember]
        public Boolean Builtin
        {
            get
            {
                return this.m_Builtin;
            }
            set
            {
                this.m_Builtin = value;

                // Recorded as 1 for true and 0 for false, without quotes.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Builtin", "System.Boolean", this.m_Builtin);
            }
        }


        #endregion
    }
}
