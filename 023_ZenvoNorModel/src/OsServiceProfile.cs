/*
 * Holds an OS service profile, identified by a Guid and linked to a parent through ParentId, as a
 * serializable ModelBase model. Only ParentId and Name report changes: their setters store the
 * value and then, unless IgnoreDiffFlag is set, call the inherited AddDiff with the property name,
 * a type name and the new value. Source, SourceName and Identifier only store their value, and
 * ElementId forwards to Identifier.
 */
using System;
using ZenvoNor.Model.Common;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// OSサービスプロファイルクラス
    /// 
    [DataContract]
    public class OsServiceProfile : ModelBase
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
        /// 識別子
        /// 
        private Guid m_Identifier;

        /// 
        /// 親オブジェクトID
        /// 
        private Guid m_ParentId;

        /// 
        /// 名称
        /// 
        private string m_Name;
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

        #region ModelBase

        /// 
        /// 要素のID
        /// 
        [DataMember]
        public override Guid ElementId
        {
            // ElementId and Identifier share m_Identifier, so setting one changes the other, and
            // neither calls AddDiff.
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
                m_ParentId = value;
                if ( !IgnoreDiffFlag )
                {
                    // With tracking on, every assignment calls AddDiff("ParentId", "System.Guid",
                    // value), whether or not the value changed.
                    AddDiff( "ParentId", typeof( Guid ).FullName, m_ParentId );
                }
            }
        }

        /// 
        /// 名称
        /// 
        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if ( !IgnoreDiffFlag )
                {
                    // The literal "Name" has to stay in step with the property name.
                    AddDiff( "Name", typeof( System.String ).FullName, m_Name );
                }
            }
        }
        #endregion
    }
}
