/*
 * Holds OS customization settings, including domain-join details, as a serializable model derived
 * from ModelBase. Setters of ParentId and the domain properties store the value first. Unless the
 * inherited IgnoreDiffFlag is set, they then pass the property name, a type name and the new value
 * to the inherited AddDiff. Source, SourceName, Identifier and the members marked Obsolete only
 * store their value. ElementId is an alias for Identifier, so both read and write m_Identifier.
 */
using System;
using ZenvoNor.Model.Common;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// OSカスタマイズ定義クラス
    /// 
    [DataContract]
    public class OsCustomDefinition : ModelBase
    {
        #region メンバ変数

        /// 
        /// ソース種別
        /// 
        private ProfileSource m_Source;

        /// 
        /// ソース種別名
        /// 
        private string m_SourceName;

        /// 
        /// OS初期アカウント名
        /// 
        private string m_DefaultAccount;

        /// 
        /// OS初期パスワード
        /// 
        private string m_DefaultPassword;

        /// 
        /// OS種別
        /// 
        private OperatingSystemType m_OperatingSystemType;

        /// 
        /// 並列最大数
        /// 
        private int m_MaxConnection;

        /// 
        /// 作業ファイルパス
        /// 
        private string m_AnsFilePath;

        /// 
        /// 識別子
        /// 
        private Guid m_Identifier;

        /// 
        /// 親オブジェクトID
        /// 
        private Guid m_ParentId;

        /// 
        /// ドメイン参加種別
        /// 
        private DomainType m_DomainType;

        /// 
        /// WORKGROUP名
        /// 
        private string m_NetworkName;

        /// 
        /// ドメインアカウント
        /// 
        private string m_DomainAccount;

        /// 
        /// ドメインパスワード
        /// 
        private string m_DomainPassword;

        /// 
        /// サフィックス
        /// 
        private string m_DomainSuffix;
        #endregion

        #region プロパティ

        /// 
        /// ソース種別(非編集可能データ)
        /// 
        [DataMember]
        public ProfileSource Source
        {
            // This is plain storage with no AddDiff call, so a change of source is not recorded as
            // a difference.
            get { return m_Source; }
            set { m_Source = value; }
        }

        /// 
        /// ソース名出力用(変更禁止)
        /// 
        [DataMember]
        public string SourceName
        {
            get { return m_SourceName; }
            set { m_SourceName = value; }
        }

        /// 
        /// OS初期アカウント名
        /// 
        [DataMember]
        [Obsolete( "このメンバはSSC3.0で廃止します。" )]
        public string DefaultAccount
        {
            // Although marked Obsolete, this is still a DataMember and is still serialized. Like
            // the other Obsolete members here, it records no difference.
            get { return m_DefaultAccount; }
            set { m_DefaultAccount = value; }
        }

        /// 
        /// OS初期パスワード
        /// 
        [DataMember]
        [Obsolete( "このメンバはSSC3.0で廃止します。" )]
        public string DefaultPassword
        {
            get { return m_DefaultPassword; }
            set { m_DefaultPassword = value; }
        }

        /// 
        /// OS種別コード
        /// 
        [DataMember]
        [Obsolete( "このメンバはSSC3.0で廃止します。" )]
        public OperatingSystemType OperatingSystemType
        {
            get { return m_OperatingSystemType; }
            set { m_OperatingSystemType = value; }
        }
        
        /// 
        /// 並列最大数
        /// 
        [DataMember]
        [Obsolete( "このメンバはSSC3.0で廃止します。" )]
        public int MaxConnection
        {
            get { return m_MaxConnection; }
            set { m_MaxConnection = value; }
        }

        /// 
        /// 作業ファイルパス
        /// 
        [DataMember]
        [Obsolete( "このメンバはSSC3.0で廃止します。" )]
        public string AnsFilePath
        {
            get { return m_AnsFilePath; }
            set { m_AnsFilePath = value; }
        }

        #region ModelBase

        /// 
        /// 要素のID
        /// 
        [DataMember]
        public override Guid ElementId
        {
            // Overrides the ModelBase ID by forwarding to Identifier, so ElementId and Identifier
            // always hold the same Guid. A set through either one records no difference.
            get { return Identifier; }
            set { Identifier = value; }
        }

        /// 
        /// オブジェクトの識別子
        /// 
        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }
        #endregion

        /// 
        /// 親オブジェクトID
        /// 
        [DataMember]
        public Guid ParentId
        {
            get { return m_ParentId; }
            set
            {
                // The field is written before AddDiff runs, so AddDiff receives the new value.
                // With IgnoreDiffFlag true, only the field changes.
                m_ParentId = value;
                if ( !IgnoreDiffFlag )
                {
                    // AddDiff is called on each assignment while tracking is on, with no
                    // comparison to the previous value, so setting the same Guid twice calls it
                    // twice. The type argument typeof(Guid).FullName is "System.Guid".
                    AddDiff( "ParentId", typeof( Guid ).FullName, m_ParentId );
                }
            }
        }

        /// 
        /// ドメイン参加種別
        /// 
        [DataMember]
        public DomainType DomainType
        {
            get { return m_DomainType; }
            set
            {
                m_DomainType = value;
                if ( !IgnoreDiffFlag )
                {
                    // Uses typeof(DomainType).Name, which is the enum name without its namespace.
                    // The Guid and string properties pass FullName instead, so code reading these
                    // type strings meets both forms.
                    AddDiff( "DomainType", typeof( DomainType ).Name, m_DomainType );
                }
            }
        }

        /// 
        /// ワークグループ名
        /// 
        [DataMember]
        public string NetworkName
        {
            get { return m_NetworkName; }
            set
            {
                m_NetworkName = value;
                if ( !IgnoreDiffFlag )
                {
                    // For NetworkName = "WORKGROUP" with tracking on, the call is
                    // AddDiff("NetworkName", "System.String", "WORKGROUP"). A null value is passed
                    // on as null.
                    AddDiff( "NetworkName", typeof( System.String ).FullName, m_NetworkName );
                }
            }
        }

        /// 
        /// ドメインアカウント
        /// 
        [DataMember]
        public string DomainAccount
        {
            get { return m_DomainAccount; }
            set
            {
                m_DomainAccount = value;
                if ( !IgnoreDiffFlag )
                {
                    AddDiff( "DomainAccount", typeof( System.String ).FullName, m_DomainAccount );
                }
            }
        }

        /// 
        /// ドメインパスワード
        /// 
        [DataMember]
        public string DomainPassword
        {
            get { return m_DomainPassword; }
            set
            {
                m_DomainPassword = value;
                if ( !IgnoreDiffFlag )
                {
                    // Follows the same pattern as DomainAccount: the value is stored, then passed
                    // to AddDiff with "System.String" as the type name.
                    AddDiff( "DomainPassword", typeof( System.String ).FullName, m_DomainPassword );
                }
            }
        }

        /// 
        /// サフィックス
        /// 
        [DataMember]
        public string DomainSuffix
        {
            get { return m_DomainSuffix; }
            set
            {
                m_DomainSuffix = value;
                if ( !IgnoreDiffFlag )
                {
                    // The property name passed to AddDiff is a literal, so renaming the property
                    // without changing this string leaves the recorded name out of step.
                    AddDiff( "DomainSuffix", typeof( System.String ).FullName, m_DomainSuffix );
                }
            }
        }
        #endregion
    }
}
