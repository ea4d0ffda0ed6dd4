/*
 * Holds an overlay VLAN definition, its port groups and, for VXLAN, an extend ID and a multicast
 * address, as a ModelBase model. TargetId, Name, Type, Description, ExtendId and MulticastAddress
 * store their value and then, unless IgnoreDiffFlag is set, call the inherited AddDiff. ExternalId
 * and PortGroupExternalIdList carry no DataMember attribute, so they are left out of the data
 * contract. Both list properties create an empty List on first read, so their getters never return
 * null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// 
    /// Vlan設定クラス
    /// 
    [DataContract]
    public class OverlayVlanSetting : ModelBase
    {
        #region メンバ変数
        /// 
        /// 外部ID
        /// 
        private string m_ExternalId;

        /// 
        /// PortGroupの外部ID
        /// 
        private IList<string> m_PortGroupExternalIdList;

        /// 
        /// PortGroupの要素情報
        /// 
        private IList<DeviceVlan> m_PortGroupList;

        /// 
        /// 識別子
        /// 
        private Guid m_Identifier;

        /// 
        /// 対象ID
        /// 
        private Guid m_TargetId;

        /// 
        /// 名称
        /// 
        private string m_Name;

        /// 
        /// オーバーレイ種別
        /// 
        private OverlayVlanType m_Type;

        /// 
        /// 説明
        /// 
        private string m_Description;

        /// 
        /// VNI Vxlanに利用
        /// 
        private long m_ExtendId;

        /// 
        /// マルチキャストアドレス Vxlanに利用
        /// 
        private IPAddress m_MulticastAddress;
        #endregion

        #region プロパティ

        /// 
        /// 外部ID
        /// 
        public string ExternalId
        {
            // This value is kept only in memory: without DataMember it is not serialized, and no
            // setter passes it to AddDiff.
            get { return m_ExternalId; }
            set { m_ExternalId = value; }
        }

        /// 
        /// PortGroupの外部ID
        /// 
        public IList<string> PortGroupExternalIdList
        {
            get
            {
                // A null field, whether never set or set to null, is replaced by a new empty List
                // on the next read. For example, after PortGroupExternalIdList = null the getter
                // returns a list with Count 0.
                if ( m_PortGroupExternalIdList == null )
                {
                    m_PortGroupExternalIdList = new List<string>();
                }
                return m_PortGroupExternalIdList;
            }
            // The assigned list reference is stored as is, so later changes made through either
            // reference are seen by both. No difference is recorded for it.
            set { m_PortGroupExternalIdList = value; }
        }

        /// 
        /// PortGroupの要素情報
        /// 
        [DataMember]
        public IList<DeviceVlan> PortGroupList
        {
            get
            {
                // DataContractSerializer does not run constructors, so this lazy creation also
                // covers an instance deserialized without PortGroupList data.
                if ( m_PortGroupList == null )
                {
                    m_PortGroupList = new List<DeviceVlan>();
                }
                return m_PortGroupList;
            }
            // The setter is private, so outside code can only change the list's contents, and
            // those changes are not passed to AddDiff. DataContractSerializer can still use a
            // private setter when it deserializes.
            private set { m_PortGroupList = value; }
        }

        #region ModelBase

        /// 
        /// 要素のID
        /// 
        [DataMember]
        public override Guid ElementId
        {
            // Forwards to Identifier, so both names read and write m_Identifier without recording
            // a difference.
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
        /// 対象ID
        /// 
        [DataMember]
        public Guid TargetId
        {
            get { return m_TargetId; }
            set
            {
                m_TargetId = value;
                if ( !IgnoreDiffFlag )
                {
                    AddDiff( "TargetId", typeof( Guid ).FullName, m_TargetId );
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
                    AddDiff( "Name", typeof( System.String ).FullName, m_Name );
                }
            }
        }

        /// 
        /// オーバーレイ種別
        /// 
        [DataMember]
        public OverlayVlanType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if ( !IgnoreDiffFlag )
                {
                    // Passes typeof(OverlayVlanType).Name, the enum name without its namespace,
                    // while TargetId, Name, Description, ExtendId and MulticastAddress pass
                    // FullName.
                    AddDiff( "Type", typeof( OverlayVlanType ).Name, m_Type );
                }
            }
        }

        /// 
        /// 説明
        /// 
        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if ( !IgnoreDiffFlag )
                {
                    AddDiff( "Description", typeof( System.String ).FullName, m_Description );
                }
            }
        }

        /// 
        /// VNI Vxlanに利用
        /// 
        [DataMember]
        public long ExtendId
        {
            get { return m_ExtendId; }
            set
            {
                m_ExtendId = value;
                if ( !IgnoreDiffFlag )
                {
                    // typeof(System.Int64).FullName is "System.Int64", and the long value is
                    // passed on without a range check.
                    AddDiff( "ExtendId", typeof( System.Int64 ).FullName, m_ExtendId );
                }
            }
        }

        /// 
        /// マルチキャストアドレス Vxlanに利用
        /// 
        [DataMember]
        public IPAddress MulticastAddress
        {
            get { return m_MulticastAddress; }
            set
            {
                m_MulticastAddress = value;
                if ( !IgnoreDiffFlag )
                {
                    // The IPAddress reference is passed to AddDiff as given, so a null address is
                    // passed as null.
                    AddDiff( "MulticastAddress", typeof( System.Net.IPAddress ).FullName, m_MulticastAddress );
                }
            }
        }
        #endregion
    }
}
