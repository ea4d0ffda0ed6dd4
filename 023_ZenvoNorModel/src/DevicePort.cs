/*
 * Describes one port of a network device, with its name, type, bit rate, connection state,
 * addresses and status values. Most setters store the value and then call the inherited AddDiff
 * with the property name, a type name and the new value, unless IgnoreDiffFlag is set. Identifier
 * and ElementId record nothing. NetworkDeviceId writes through ParentId, so it is recorded under
 * ParentId. The constructor sets a default status through that tracked setter and then calls
 * ResetDiff.
 */
using System;
using System.Net;
using System.Runtime.Serialization;

namespace ZenvoNor.Model {
    /// <summary>
    /// デバイスポート情報
    /// </summary>
    [DataContract]
    public class DevicePort : ModelBase {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DevicePort() {
            // Assigned through the tracked setter, so AddDiff runs unless IgnoreDiffFlag is
            // already set. ResetDiff is called after this, so it acts on state that already
            // includes this assignment.
            this.HardwareStatus = HardwareStatus.Ready;
            this.ResetDiff();
        }

        /// <summary>
        /// 親機器インスタンスID
        /// </summary>
        /// <remarks>
        /// SSC3.4で廃止となった旧名称です。
        /// ParentIdプロパティを使用してください。
        /// </remarks>
        [Obsolete("このメンバはSSC3.4で廃止します。ParentIdを使用してください")]
        [DataMember]
        public Guid NetworkDeviceId {
            // Alias for ParentId. Writes run the ParentId setter, so a change is recorded under
            // ParentId, never under this name.
            get { return this.ParentId; }
            set { this.ParentId = value; }
        }

        /// <summary>デバイスのGUID</summary>
        [DataMember]
        public override Guid ElementId {
            // Stores into Identifier, whose setter records no diff.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }

        private Guid m_Identifier;
        /// <summary>Identifier</summary>
        [DataMember]
        public Guid Identifier {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        private Guid m_ParentId;
        /// <summary>ParentID</summary>
        [DataMember]
        public Guid ParentId {
            get { return m_ParentId; }
            set { m_ParentId = value;
                // The recorded value is the one just stored. Assigning the same value again still
                // calls AddDiff, since no comparison is made.
                if (!IgnoreDiffFlag) { AddDiff("ParentId", "System.Guid", m_ParentId); }
            }
        }

        private String m_Name;
        /// <summary>デバイスの名前</summary>
        [DataMember]
        public String Name {
            get { return m_Name; }
            set { m_Name = value;
                // The first argument must match the property name. Renaming the property without
                // changing this string leaves diff entries under the old name.
                if (!IgnoreDiffFlag) { AddDiff("Name", "System.String", m_Name); }
            }
        }

        private PortType m_Type;
        /// <summary>ポートのタイプ</summary>
        [DataMember]
        public PortType Type {
            get { return m_Type; }
            set { m_Type = value;
                // Enum types are passed by bare name, such as PortType, while framework types use
                // full names, such as System.String. Keep that pattern when adding properties.
                if (!IgnoreDiffFlag) { AddDiff("Type", "PortType", m_Type); }
            }
        }

        private EthernetType m_BitRate;
        /// <summary>ポートのビットレート</summary>
        [DataMember]
        public EthernetType BitRate {
            get { return m_BitRate; }
            set { m_BitRate = value;
                if (!IgnoreDiffFlag) { AddDiff("BitRate", "EthernetType", m_BitRate); }
            }
        }

        private PortConnection m_ConnectionStatus;
        /// <summary>ポートのConnection状態</summary>
        [DataMember]
        public PortConnection ConnectionStatus {
            get { return m_ConnectionStatus; }
            set { m_ConnectionStatus = value;
                if (!IgnoreDiffFlag) { AddDiff("ConnectionStatus", "PortConnection", m_ConnectionStatus); }
            }
        }

        private IPAddress m_IpAddress;
        /// <summary>IPアドレス</summary>
        [DataMember]
        public IPAddress IpAddress {
            get { return m_IpAddress; }
            set { m_IpAddress = value;
                // IPAddress is a reference type, so null can be stored, and it is passed to
                // AddDiff unchanged.
                if (!IgnoreDiffFlag) { AddDiff("IpAddress", "System.Net.IPAddress", m_IpAddress); }
            }
        }

        private String m_MacAddress;
        /// <summary>MacAddress</summary>
        [DataMember]
        public String MacAddress {
            get { return m_MacAddress; }
            set { m_MacAddress = value;
                if (!IgnoreDiffFlag) { AddDiff("MacAddress", "System.String", m_MacAddress); }
            }
        }

        private Boolean m_TagType;
        /// <summary>TagType</summary>
        [DataMember]
        public Boolean TagType {
            get { return m_TagType; }
            set { m_TagType = value;
                if (!IgnoreDiffFlag) { AddDiff("TagType", "System.Boolean", m_TagType); }
            }
        }

        private string m_Description;
        /// <summary>Description</summary>
        [DataMember]
        public string Description {
            get { return m_Description; }
            set { m_Description = value;
                if (!IgnoreDiffFlag) { AddDiff("Description", "System.String", m_Description); }
            }
        }

        private bool m_ProtectFlag;
        /// <summary>プロテクトフラグ</summary>
        [DataMember]
        public Boolean ProtectFlag {
            get { return m_ProtectFlag; }
            set { m_ProtectFlag = value;
                // The backing field is bool and the property is Boolean. They are the same type,
                // recorded as System.Boolean.
                if (!IgnoreDiffFlag) { AddDiff("ProtectFlag", "System.Boolean", m_ProtectFlag); }
            }
        }

        private ManagedStatus m_ManagedStatus;
        /// <summary>ManagedStatus</summary>
        [DataMember]
        public ManagedStatus ManagedStatus {
            get { return m_ManagedStatus; }
            set { m_ManagedStatus = value;
                if (!IgnoreDiffFlag) { AddDiff("ManagedStatus", "ManagedStatus", m_ManagedStatus); }
            }
        }

        private ManagedSubStatus m_ManagedSubStatus;
        /// <summary>ManagedSubStatus</summary>
        [DataMember]
        public ManagedSubStatus ManagedSubStatus {
            get { return m_ManagedSubStatus; }
            set { m_ManagedSubStatus = value;
                if (!IgnoreDiffFlag) { AddDiff("ManagedSubStatus", "ManagedSubStatus", m_ManagedSubStatus); }
            }
        }

        private IPAddress m_Netmask;
        /// <summary>Netmask</summary>
        [DataMember]
        public IPAddress Netmask {
            get { return m_Netmask; }
            set { m_Netmask = value;
                if (!IgnoreDiffFlag) { AddDiff("Netmask", "System.Net.IPAddress", m_Netmask); }
            }
        }

        private String m_PermanentAddress;
        /// <summary>物理（MAC）アドレス</summary>
        [DataMember]
        public String PermanentAddress {
            get { return m_PermanentAddress; }
            set { m_PermanentAddress = value;
                // Tracked separately from MacAddress, so setting one does not touch the other.
                if (!IgnoreDiffFlag) { AddDiff("PermanentAddress", "System.String", m_PermanentAddress); }
            }
        }
        /// <summary>ハードウェアステータス</summary>
        private HardwareStatus m_HardwareStatus;
        /// <summary>
        /// ハードウェアステータス
        /// </summary>
        [DataMember]
        public HardwareStatus HardwareStatus {
            get { return m_HardwareStatus; }
            set { m_HardwareStatus = value;
                // The constructor also uses this setter, so any change to this line affects what
                // every new instance records before ResetDiff.
                if (!IgnoreDiffFlag) { AddDiff("HardwareStatus", "HardwareStatus", m_HardwareStatus); }
            }
        }
    }
}
