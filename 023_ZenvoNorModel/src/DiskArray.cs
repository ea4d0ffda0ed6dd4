/*
 * Describes a disk array: its identity, name, type, number, management and operational states,
 * address, credentials, scope, serial number, manufacturer and storage capability. As in the other
 * tracked models, each setter except Identifier stores the value and then passes the property
 * name, a type name and the new value to the inherited AddDiff, unless IgnoreDiffFlag is set.
 * ElementId reads and writes Identifier, so neither records anything. The constructor sets a
 * default HardwareStatus through its setter and then calls ResetDiff.
 */
using System;
using System.Net;
using System.Runtime.Serialization;


namespace ZenvoNor.Model {
    /// <summary>
    /// ディスクアレイ情報
    /// </summary>
    [DataContract]
    public class DiskArray : ModelBase {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DiskArray() {
            // Only HardwareStatus gets an explicit default. OperationalStatus, SummaryStatus and
            // the managed states start at their type's default value. The tracked setter runs
            // before ResetDiff, so that call sees this assignment.
            this.HardwareStatus = HardwareStatus.Ready;
            this.ResetDiff();
        }

        /// <summary>
        /// Declared ahead of ElementId, but only read and written through Identifier.
        /// </summary>
        private Guid m_Identifier;
        /// <summary>
        /// デバイス管理情報のGUID
        /// </summary>
        [DataMember]
        public override Guid ElementId {
            // Delegates to Identifier, whose setter calls no AddDiff, so a changed ID is not
            // recorded.
            get { return this.Identifier; }
            set { this.Identifier = value; }
        }

        /// <summary>
        /// 識別情報
        /// </summary>
        [DataMember]
        public Guid Identifier {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        private string m_Name;
        /// <summary>
        /// ディスクアレイ名
        /// </summary>
        [DataMember]
        public string Name {
            get { return m_Name; }
            set {
                m_Name = value;
                // Every tracked setter follows this shape: it stores first and then records the
                // stored value. AddDiff therefore always receives the new value, even when it
                // equals the old one.
                if (!IgnoreDiffFlag) { AddDiff("Name", "System.String", m_Name); }
            }
        }

        private string m_Type;
        /// <summary>
        /// Type
        /// </summary>
        [DataMember]
        public string Type {
            get { return m_Type; }
            set {
                m_Type = value;
                // Type is a string here, recorded as System.String, unlike the enum-typed Type of
                // DevicePort.
                if (!IgnoreDiffFlag) { AddDiff("Type", "System.String", m_Type); }
            }
        }

        private string m_Number;
        /// <summary>
        /// Number
        /// </summary>
        [DataMember]
        public string Number {
            get { return m_Number; }
            set {
                m_Number = value;
                // Stored as text, so no numeric range or format is checked.
                if (!IgnoreDiffFlag) { AddDiff("Number", "System.String", m_Number); }
            }
        }

        private string m_Description;
        /// <summary>
        /// Description
        /// </summary>
        [DataMember]
        public string Description {
            get { return m_Description; }
            set {
                m_Description = value;
                if (!IgnoreDiffFlag) { AddDiff("Description", "System.String", m_Description); }
            }
        }

        private ManagedStatus m_ManagedStatus;
        /// <summary>
        /// ManagedStatus
        /// </summary>
        [DataMember]
        public ManagedStatus ManagedStatus {
            get { return m_ManagedStatus; }
            set {
                m_ManagedStatus = value;
                if (!IgnoreDiffFlag) { AddDiff("ManagedStatus", "ManagedStatus", m_ManagedStatus); }
            }
        }

        private IPAddress m_IpAddress;
        /// <summary>
        /// IPアドレス
        /// </summary>
        [DataMember]
        public IPAddress IpAddress {
            get { return m_IpAddress; }
            set {
                m_IpAddress = value;
                // Null is an allowed value here and is passed to AddDiff unchanged.
                if (!IgnoreDiffFlag) { AddDiff("IpAddress", "System.Net.IPAddress", m_IpAddress); }
            }
        }

        private string m_UserId;
        /// <summary>
        /// User ID
        /// </summary>
        [DataMember]
        public string UserId {
            get { return m_UserId; }
            set {
                m_UserId = value;
                if (!IgnoreDiffFlag) { AddDiff("UserId", "System.String", m_UserId); }
            }
        }

        private string m_Password;
        /// <summary>
        /// Password
        /// </summary>
        [DataMember]
        public string Password {
            get { return m_Password; }
            set {
                m_Password = value;
                if (!IgnoreDiffFlag) { AddDiff("Password", "System.String", m_Password); }
            }
        }

        private int m_Scope;
        /// <summary>
        /// Scope
        /// </summary>
        [DataMember]
        public int Scope {
            get { return m_Scope; }
            set {
                m_Scope = value;
                // Int32 values are recorded as System.Int32. 0 is both the default and a value
                // that can be set, and setting it is recorded.
                if (!IgnoreDiffFlag) { AddDiff("Scope", "System.Int32", m_Scope); }
            }
        }

        private HardwareStatus m_HardwareStatus;
        /// <summary>
        /// ハードウェアステータス
        /// </summary>
        [DataMember]
        public HardwareStatus HardwareStatus {
            get { return m_HardwareStatus; }
            set {
                m_HardwareStatus = value;
                // The constructor's default passes through here, which is why ResetDiff must
                // follow it in the constructor.
                if (!IgnoreDiffFlag) { AddDiff("HardwareStatus", "HardwareStatus", m_HardwareStatus); }
            }
        }

        private string m_SerialNumber;
        /// <summary>
        /// シリアル番号
        /// </summary>
        [DataMember]
        public string SerialNumber {
            get { return m_SerialNumber; }
            set {
                m_SerialNumber = value;
                // SerialNumber and Manufacturer are free text tracked the same way, and null is
                // stored and recorded as given.
                if (!IgnoreDiffFlag) { AddDiff("SerialNumber", "System.String", m_SerialNumber); }
            }
        }

        private ManagedSubStatus m_ManagedSubStatus;
        /// <summary>
        /// ManagedSubStatus
        /// </summary>
        [DataMember]
        public ManagedSubStatus ManagedSubStatus {
            get { return m_ManagedSubStatus; }
            set {
                m_ManagedSubStatus = value;
                // ManagedSubStatus is independent of ManagedStatus, so setting one records nothing
                // for the other.
                if (!IgnoreDiffFlag) { AddDiff("ManagedSubStatus", "ManagedSubStatus", m_ManagedSubStatus); }
            }
        }

        private StorageCapability m_UsesCapability;
        /// <summary>
        /// 使用ストレージケーパビリティ
        /// </summary>
        [DataMember]
        public StorageCapability UsesCapability {
            get { return m_UsesCapability; }
            set {
                m_UsesCapability = value;
                // StorageCapability is recorded by its bare type name, like the other model types.
                if (!IgnoreDiffFlag) { AddDiff("UsesCapability", "StorageCapability", m_UsesCapability); }
            }
        }

        private string m_Manufacturer;
        /// <summary>Manufacturer</summary>
        [DataMember]
        public string Manufacturer {
            get { return m_Manufacturer; }
            set {
                m_Manufacturer = value;
                if (!IgnoreDiffFlag) { AddDiff("Manufacturer", "System.String", m_Manufacturer); }
            }
        }

        private SummaryStatus m_SummaryStatus;
        /// <summary>
        /// SummaryStatus
        /// </summary>
        [DataMember]
        public SummaryStatus SummaryStatus {
            get { return m_SummaryStatus; }
            set {
                m_SummaryStatus = value;
                if (!IgnoreDiffFlag) { AddDiff("SummaryStatus", "SummaryStatus", m_SummaryStatus); }
            }
        }

        private HardwareStatus m_OperationalStatus;
        /// <summary>
        /// HardwareStatus
        /// </summary>
        [DataMember]
        public HardwareStatus OperationalStatus {
            get { return m_OperationalStatus; }
            set {
                m_OperationalStatus = value;
                // Shares the HardwareStatus type but records under the key OperationalStatus, so
                // the two status properties produce separate diff entries.
                if (!IgnoreDiffFlag) { AddDiff("OperationalStatus", "HardwareStatus", m_OperationalStatus); }
            }
        }


    }
}
