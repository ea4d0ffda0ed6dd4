/*
 * Holds OS customization settings, such as names, tenant, OS type and working file path, as a
 * serializable ModelBase model. Source, SourceName, HostName, DefaultAccount, DefaultPassword and
 * Identifier only store their value. Name through AnsFilePath store the value and then, unless
 * IgnoreDiffFlag is set, call the inherited AddDiff with the property name, a type name and the
 * new value. ElementId forwards to Identifier, so both share m_Identifier.
 */
using System;
using System.Runtime.Serialization;
using ZenvoNor.Model.Common;

namespace ZenvoNor.Model
{
    /// 
    /// OSカスタマイズ設定クラス
    /// 
    [DataContract]
    public class OsCustomSetting : ModelBase
    {
        #region member

        /// 
        /// ソース種別
        /// 
        private ProfileSource m_Source;

        /// 
        /// ソース種別名
        /// 
        private string m_SourceName;

        /// 
        /// ホスト名
        /// 
        private string m_HostName;

        /// 
        /// OS初期アカウント名
        /// 
        private string m_DefaultAccount;

        /// 
        /// OS初期パスワード
        /// 
        private string m_DefaultPassword;

        /// 
        /// 識別子
        /// 
        private Guid m_Identifier;

        /// 
        /// 名称
        /// 
        private string m_Name;

        /// 
        /// プロファイル名
        /// 
        private string m_ProfileName;

        /// 
        /// ユーザー設定名情報
        /// 
        private bool m_NamedFlag;

        /// 
        /// リソースプール種別
        /// 
        private ResourcePoolType m_ResourcePoolType;

        /// 
        /// テナントID
        /// 
        private string m_TenantId;

        /// 
        /// OS種別
        /// 
        private OperatingSystemType m_OperatingSystemType;

        /// 
        /// OS種別名コード
        /// 
        private int m_OperatingSystemNameCode;

        /// 
        /// 作業ファイルパス
        /// 
        private string m_AnsFilePath;

        #endregion

        #region プロパティ

        /// 
        /// ソース種別(非編集可能データ)
        /// 
        [DataMember]
        public ProfileSource Source
        {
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
        /// ホスト名
        /// 
        [DataMember]
        public string HostName
        {
            // HostName, DefaultAccount and DefaultPassword are serialized but never passed to
            // AddDiff, so changes to them leave no difference record.
            get { return m_HostName; }
            set { m_HostName = value; }
        }

        /// 
        /// OS初期アカウント名
        /// 
        [DataMember]
        public string DefaultAccount
        {
            get { return m_DefaultAccount; }
            set { m_DefaultAccount = value; }
        }

        /// 
        /// OS初期パスワード
        /// 
        [DataMember]
        public string DefaultPassword
        {
            get { return m_DefaultPassword; }
            set { m_DefaultPassword = value; }
        }

        #region ModelBase

        /// 
        /// 要素のID
        /// 
        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, so ElementId and Identifier are two views of m_Identifier,
            // and neither records a difference.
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
        /// 名称
        /// 
        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                // The value is stored first so AddDiff sees the new value. For Name = "web01" with
                // IgnoreDiffFlag false, the call is AddDiff("Name", "System.String", "web01").
                m_Name = value;
                if ( !IgnoreDiffFlag )
                {
                    // There is no check against the old value, so every assignment while tracking
                    // is on calls AddDiff, even one that repeats the current name.
                    AddDiff( "Name", typeof( System.String ).FullName, m_Name );
                }
            }
        }

        /// 
        /// プロファイル名
        /// 
        [DataMember]
        public string ProfileName
        {
            get { return m_ProfileName; }
            set
            {
                m_ProfileName = value;
                if ( !IgnoreDiffFlag )
                {
                    AddDiff( "ProfileName", typeof( System.String ).FullName, m_ProfileName );
                }
            }
        }

        /// 
        /// ユーザー設定名情報
        /// 
        [DataMember]
        public bool NamedFlag
        {
            get { return m_NamedFlag; }
            set
            {
                m_NamedFlag = value;
                if ( !IgnoreDiffFlag )
                {
                    // typeof(bool).FullName gives "System.Boolean", so NamedFlag = true passes
                    // ("NamedFlag", "System.Boolean", true).
                    AddDiff( "NamedFlag", typeof( bool ).FullName, m_NamedFlag );
                }
            }
        }

        /// 
        /// リソースプール種別
        /// 
        [DataMember]
        public ResourcePoolType ResourcePoolType
        {
            get { return m_ResourcePoolType; }
            set
            {
                m_ResourcePoolType = value;
                if ( !IgnoreDiffFlag )
                {
                    // Uses typeof(ResourcePoolType).Name, the enum name without its namespace,
                    // unlike the FullName used by the string, bool and int properties.
                    // OperatingSystemType below does the same.
                    AddDiff( "ResourcePoolType", typeof( ResourcePoolType ).Name, m_ResourcePoolType );
                }
            }
        }

        /// 
        /// テナントID
        /// 
        [DataMember]
        public string TenantId
        {
            get { return m_TenantId; }
            set
            {
                m_TenantId = value;
                if ( !IgnoreDiffFlag )
                {
                    AddDiff( "TenantId", typeof( System.String ).FullName, m_TenantId );
                }
            }
        }

        /// 
        /// OS種別コード
        /// 
        [DataMember]
        public OperatingSystemType OperatingSystemType
        {
            get { return m_OperatingSystemType; }
            set
            {
                m_OperatingSystemType = value;
                if ( !IgnoreDiffFlag )
                {
                    // Also passes the short enum type name. Unlike the OperatingSystemType in
                    // OsCustomDefinition, this one is tracked through AddDiff.
                    AddDiff( "OperatingSystemType", typeof( OperatingSystemType ).Name, m_OperatingSystemType );
                }
            }
        }

        /// 
        /// OS種別名コード
        /// 
        [DataMember]
        public int OperatingSystemNameCode
        {
            get { return m_OperatingSystemNameCode; }
            set
            {
                m_OperatingSystemNameCode = value;
                if ( !IgnoreDiffFlag )
                {
                    // typeof(int).FullName is "System.Int32". The code number is stored and passed
                    // on as given, with no range check here.
                    AddDiff( "OperatingSystemNameCode", typeof( int ).FullName, m_OperatingSystemNameCode );
                }
            }
        }

        /// 
        /// 作業ファイルパス
        /// 
        [DataMember]
        public string AnsFilePath
        {
            get { return m_AnsFilePath; }
            set
            {
                m_AnsFilePath = value;
                if ( !IgnoreDiffFlag )
                {
                    // The property names handed to AddDiff are literals, so renaming any tracked
                    // property here means changing its matching string too.
                    AddDiff( "AnsFilePath", typeof( System.String ).FullName, m_AnsFilePath );
                }
            }
        }

        
        #endregion
    }
}
