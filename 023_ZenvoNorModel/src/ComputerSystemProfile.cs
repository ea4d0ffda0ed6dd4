/*
 * Describes one computer system configuration profile: its name, monthly cost, OS, profile name,
 * resource pool type, tenant and description. It also records where its data and cost came from
 * and the user request behind it. The setters of ten members pass new values to ModelBase.AddDiff,
 * so a later GetUpdateString can write just the changed columns. Source, SourceName, ModelName,
 * Request, CostSource and Identifier are stored without a change record. ElementId reads and
 * writes Identifier. Calling SetIgnoreDiff(true) before filling the object keeps those assignments
 * out of the update string.
 */
namespace ZenvoNor.Model
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// 構成定義プロファイル（コンピュータシステム）
    /// </summary>
    [DataContract]
    public class ComputerSystemProfile : ModelBase
    {
        #region private フィールド
        /// <summary>
        /// These five fields describe origin and request context only; assigning them never adds to
        /// the update string.
        /// </summary>
        private ProfileSource m_Source;
        private String m_SourceName;
        private String m_ModelName;
        private ProfileRequest m_Request;
        private ProfileSource m_CostSource;

        /// <summary>
        /// Reached both through Identifier and through ElementId; it is not change-tracked, so an
        /// identifier change is not written by GetUpdateString.
        /// </summary>
        private Guid m_Identifier;
        private Guid m_Uuid;
        private String m_Name;
        private Int32 m_Cost;
        private OsType m_OsType;
        private String m_OperatingSystem;
        private String m_ProfileName;
        private Boolean m_NamedFlag;
        private ResourcePoolType m_ResourcePoolType;
        private String m_TenantId;
        private String m_Description;
        #endregion

        #region public プロパティ
        /// <summary>
        /// 定義情報元の情報取得先定義種別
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
        /// 構成定義プロファイルを取得したサーバの理事名
        /// </summary>
        [DataMember]
        public string SourceName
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
        /// 装置のモデル名
        /// </summary>
        [DataMember]
        public string ModelName
        {
            get
            {
                return this.m_ModelName;
            }
            set
            {
                this.m_ModelName = value;
            }
        }

        /// <summary>
        /// ユーザからの要求（リソースプールの新規予約や仮想マシンの追加など）
        /// </summary>
        [DataMember]
        public ProfileRequest Request
        {
            get
            {
                return this.m_Request;
            }
            set
            {
                this.m_Request = value;
            }
        }

        /// <summary>
        /// 自由記入欄の見積金額を反映
        /// </summary>
        /// <remarks>
        /// 単価情報元の情報取得先定義種別
        /// </remarks>
        [DataMember]
        public ProfileSource CostSource
        {
            get
            {
                return this.m_CostSource;
            }
            set
            {
                this.m_CostSource = value;
            }
        }
        #endregion

        #region override properties
        /// <summary>
        /// モデルの識別ID
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            // Both accessors go through Identifier, so setting either property updates the same
            // field.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }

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
        /// 世代を一意で表す識別番号
        /// </summary>
        [DataMember]
        public Guid Uuid
        {
            get
            {
                return this.m_Uuid;
            }
            set
            {
                this.m_Uuid = value;

                // Recorded as the Guid's text in single quotes.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Uuid", "System.Guid", m_Uuid);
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

                // A null name is recorded as bare NULL, and a quote in the text is doubled, so
                // O'Neil becomes 'O''Neil'.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Name", "System.String", m_Name);
            }
        }

        /// <summary>
        /// 月額金額
        /// </summary>
        [DataMember]
        public Int32 Cost
        {
            get
            {
                return this.m_Cost;
            }
            set
            {
                this.m_Cost = value;

                // Recorded as a bare number, so Cost = 5000 adds Cost=5000 to the update string;
                // no range or sign check is made.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Cost", "System.Int32", m_Cost);
            }
        }

        /// <summary>
        /// OS種別
        /// </summary>
        [DataMember]
        public OsType OsType
        {
            get
            {
                return this.m_OsType;
            }
            set
            {
                this.m_OsType = value;

                // OsType passes its own name as the type, which falls to GetSqlValue's default
                // branch and is written as the enum's Int32 value.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("OsType", "OsType", m_OsType);
            }
        }

        /// <summary>
        /// 搭載OS
        /// </summary>
        [DataMember]
        public string OperatingSystem
        {
            get
            {
                return this.m_OperatingSystem;
            }
            set
            {
                this.m_OperatingSystem = value;

                // Recorded as quoted text; null gives NULL, as with Name.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("OperatingSystem", "System.String", m_OperatingSystem);
            }
        }

        /// <summary>
        /// エンティティプロファイル名
        /// </summary>
        [DataMember]
        public string ProfileName
        {
            get
            {
                return this.m_ProfileName;
            }
            set
            {
                this.m_ProfileName = value;

                // Tracked like Name, so the latest assignment replaces any earlier recorded value
                // for ProfileName.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("ProfileName", "System.String", m_ProfileName);
            }
        }

        /// <summary>
        /// 命名済フラグ
        /// </summary>
        [DataMember]
        public Boolean NamedFlag
        {
            get
            {
                return this.m_NamedFlag;
            }
            set
            {
                this.m_NamedFlag = value;

                // Recorded as 1 for true and 0 for false.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("NamedFlag", "System.Boolean", m_NamedFlag);
            }
        }
        [DataMember]
        public ResourcePoolType ResourcePoolType
        {
            get
            {
                return this.m_ResourcePoolType;
            }
            set
            {
                this.m_ResourcePoolType = value;

                // Written as a number, as OsType is, because the type name is not one of
                // GetSqlValue's listed cases.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("ResourcePoolType", "ResourcePoolType", m_ResourcePoolType);
            }
        }
        [DataMember]
        public String TenantId
        {
            get
            {
                return this.m_TenantId;
            }
            set
            {
                this.m_TenantId = value;

                // Treated as text rather than a Guid, so a tenant id T01 is recorded as 'T01'.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("TenantId", "System.String", m_TenantId);
            }
        }
        [DataMember]
        public String Description
        {
            get
            {
                return this.m_Description;
            }
            set
            {
                this.m_Description = value;

                // Null is written as NULL and quotes are doubled, as for the other string members.
                if (!this.IgnoreDiffFlag)
                    this.AddDiff("Description", "System.String", m_Description);
            }
        } 
        #endregion
    }
}
