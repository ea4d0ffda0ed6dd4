/*
 * Holds one machine's identity, descriptive fields and a set of status values as a data contract
 * derived from ModelBase, and every public property is a DataMember that DataContractSerializer
 * reads and writes. Most setters store the new value and then, unless the inherited IgnoreDiffFlag
 * is true, pass three things to the inherited AddDiff: the property name, a type-name string and
 * the stored field value. Getters never call AddDiff. Identifier, ElementId and AccessHistory
 * store values without calling AddDiff at all. When IgnoreDiffFlag is true, every assignment only
 * changes the backing field.
 */
using System;
using System.Runtime.Serialization;

namespace ZenvoNor.Model
{
    /// <summary>
    /// 機器情報を管理します。
    /// </summary>
    [DataContract]
    public class Machine : ModelBase
    {
        #region メンバ変数

        /// <summary>
        /// メンバ
        /// </summary>
        private Guid m_Identifier;
        /// <summary>
        /// These private fields are touched only by their matching properties. Each tracking setter
        /// writes its field before calling AddDiff, so the value passed on is always the newly
        /// assigned one.
        /// </summary>
        private Guid m_Uuid;
        private string m_ProductName;
        private bool m_ProtectFlag;
        private string m_Name;
        private string m_SerialNo;
        private int m_Capacity;
        private string m_Location;
        private int m_Number;
        private Guid m_PreviousGroupId;
        private Guid m_PreviousDefinitionId;
        private int m_Priority;
        private ExecuteStatus m_ExecuteStatus;
        private ManagedStatus m_ManagedStatus;
        private RunningStatus m_RunningStatus;
        private HardwareStatus m_HardwareStatus;
        private PowerStatus m_PowerStatus;
        private OperatingSystemStatus m_OperatingSystemStatus;
        private DedicatedStatus m_DedicatedStatus;
        private MaintenanceStatus m_MaintenanceStatus;
        private EventPolicyStatus m_EventPolicyStatus;
        private PreviousPoolStatus m_PreviousPoolStatus;
        private SummaryStatus m_SummaryStatus;
        private string m_Description;
        private bool m_SubstanceFlag;
        private MachineType m_Type;
        private MachineSubType m_MachineSubType;
        private string m_Path;
        private ManagedSubStatus m_ManagedSubStatus;
        private string m_UnitName;
        ///Model270用に追加
        private Guid m_ExtendedUuid;

        #endregion

        /// <summary>
        /// アクセス属性
        /// </summary>
        private MachineAccessHistory m_MachineHistory = new MachineAccessHistory();

        #region プロパティ

        /// <summary>
        /// プロパティ
        /// </summary>
        [DataMember]
        public MachineAccessHistory AccessHistory
        {
            // DataContractSerializer creates objects without running constructors or field
            // initializers, so after deserialization m_MachineHistory can be null if the payload
            // lacked it. This getter then creates an empty MachineAccessHistory, so reads never
            // return null.
            get
            {
                if (m_MachineHistory == null)
                {
                    m_MachineHistory = new MachineAccessHistory();
                }
                return m_MachineHistory;
            }
            // Null is accepted and stored here, and no AddDiff call is made. The next get replaces
            // the null with a fresh, empty history.
            set { m_MachineHistory = value; }
        }

        /// <summary>
        /// The override forwards both ways to Identifier, so ElementId and Identifier are two names
        /// for the single m_Identifier field. Both are DataMembers, so the same Guid appears twice
        /// when serialized.
        /// </summary>
        [DataMember]
        public override Guid ElementId
        {
            get { return Identifier; }
            set { Identifier = value; }
        }
        /// <summary>
        /// Unlike most setters, this one never calls AddDiff. Identity changes, including those
        /// made through ElementId, are therefore never passed on as diffs.
        /// </summary>
        [DataMember]
        public Guid Identifier
        {
            get { return m_Identifier; }
            set { m_Identifier = value; }
        }

        [DataMember]
        public Guid Uuid
        {
            get { return m_Uuid; }
            set
            {
                m_Uuid = value;
                // For a Guid, GetType().FullName yields "System.Guid". The same pattern in the int
                // and bool setters yields "System.Int32" and "System.Boolean". Calling GetType()
                // on the field works here because a value type is never null.
                if (this.IgnoreDiffFlag == false) AddDiff("Uuid", this.m_Uuid.GetType().FullName, this.m_Uuid);
            }
        }

        [DataMember]
        public string ProductName
        {
            get { return m_ProductName; }
            set
            {
                m_ProductName = value;
                // String setters pass the literal "System.String" instead of calling GetType() on
                // the field. Assigning null would make m_ProductName.GetType() throw a
                // NullReferenceException, whereas with the literal a null is stored and handed to
                // AddDiff unchanged.
                if (this.IgnoreDiffFlag == false) AddDiff("ProductName", "System.String", this.m_ProductName);
            }
        }

        [DataMember]
        public bool ProtectFlag
        {
            get { return m_ProtectFlag; }
            // The new value is not compared with the old one. Setting ProtectFlag to true when it
            // is already true still calls AddDiff, and the same holds for every tracking setter.
            set
            {
                m_ProtectFlag = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ProtectFlag", this.m_ProtectFlag.GetType().FullName, this.m_ProtectFlag);
            }
        }

        [DataMember]
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Name", "System.String", this.m_Name);
            }
        }

        [DataMember]
        public string SerialNo
        {
            get { return m_SerialNo; }
            set
            {
                m_SerialNo = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SerialNo", "System.String", this.m_SerialNo);
            }
        }

        /// <summary>
        /// No range check is made, so zero or negative capacities are stored and passed to AddDiff
        /// as given.
        /// </summary>
        [DataMember]
        public int Capacity
        {
            get { return m_Capacity; }
            set
            {
                m_Capacity = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Capacity", this.m_Capacity.GetType().FullName, this.m_Capacity);
            }
        }

        [DataMember]
        public string Location
        {
            get { return m_Location; }
            set
            {
                m_Location = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Location", "System.String", this.m_Location);
            }
        }

        [DataMember]
        public int Number
        {
            get { return m_Number; }
            set
            {
                m_Number = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Number", this.m_Number.GetType().FullName, this.m_Number);
            }
        }

        /// <summary>
        /// Guid.Empty is an ordinary value for this setter and is tracked like any other; nothing
        /// distinguishes "no previous group".
        /// </summary>
        [DataMember]
        public Guid PreviousGroupId
        {
            get { return m_PreviousGroupId; }
            set
            {
                m_PreviousGroupId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PreviousGroupId", this.m_PreviousGroupId.GetType().FullName, this.m_PreviousGroupId);
            }
        }

        [DataMember]
        public Guid PreviousDefinitionId
        {
            get { return m_PreviousDefinitionId; }
            set
            {
                m_PreviousDefinitionId = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PreviousDefinitionId", this.m_PreviousDefinitionId.GetType().FullName, this.m_PreviousDefinitionId);
            }
        }

        [DataMember]
        public int Priority
        {
            get { return m_Priority; }
            set
            {
                m_Priority = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Priority", this.m_Priority.GetType().FullName, this.m_Priority);
            }
        }

        [DataMember]
        public ExecuteStatus ExecuteStatus
        {
            get { return m_ExecuteStatus; }
            set
            {
                m_ExecuteStatus = value;
                // Enum setters pass the bare type name as a literal, for example "ExecuteStatus",
                // rather than the namespace-qualified text GetType().FullName would give. As a
                // result, the type strings handed to AddDiff mix qualified forms (System.*) and
                // bare forms depending on the property.
                if (this.IgnoreDiffFlag == false) AddDiff("ExecuteStatus", "ExecuteStatus", this.m_ExecuteStatus);
            }
        }

        [DataMember]
        public ManagedStatus ManagedStatus
        {
            get { return m_ManagedStatus; }
            set
            {
                m_ManagedStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedStatus", "ManagedStatus", this.m_ManagedStatus);
            }
        }

        [DataMember]
        public RunningStatus RunningStatus
        {
            get { return m_RunningStatus; }
            set
            {
                m_RunningStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("RunningStatus", "RunningStatus", this.m_RunningStatus);
            }
        }

        [DataMember]
        public HardwareStatus HardwareStatus
        {
            get { return m_HardwareStatus; }
            set
            {
                m_HardwareStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("HardwareStatus", "HardwareStatus", this.m_HardwareStatus);
            }
        }

        [DataMember]
        public PowerStatus PowerStatus
        {
            get { return m_PowerStatus; }
            set
            {
                m_PowerStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PowerStatus", "PowerStatus", this.m_PowerStatus);
            }
        }

        [DataMember]
        public OperatingSystemStatus OperatingSystemStatus
        {
            get { return m_OperatingSystemStatus; }
            set
            {
                m_OperatingSystemStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("OperatingSystemStatus", "OperatingSystemStatus", this.m_OperatingSystemStatus);
            }
        }

        [DataMember]
        public DedicatedStatus DedicatedStatus
        {
            get { return m_DedicatedStatus; }
            set
            {
                m_DedicatedStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("DedicatedStatus", "DedicatedStatus", this.m_DedicatedStatus);
            }
        }

        [DataMember]
        public MaintenanceStatus MaintenanceStatus
        {
            get { return m_MaintenanceStatus; }
            set
            {
                m_MaintenanceStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MaintenanceStatus", "MaintenanceStatus", this.m_MaintenanceStatus);
            }
        }

        [DataMember]
        public EventPolicyStatus EventPolicyStatus
        {
            get { return m_EventPolicyStatus; }
            set
            {
                m_EventPolicyStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("EventPolicyStatus", "EventPolicyStatus", this.m_EventPolicyStatus);
            }
        }

        [DataMember]
        public PreviousPoolStatus PreviousPoolStatus
        {
            get { return m_PreviousPoolStatus; }
            set
            {
                m_PreviousPoolStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("PreviousPoolStatus", "PreviousPoolStatus", this.m_PreviousPoolStatus);
            }
        }

        [DataMember]
        public SummaryStatus SummaryStatus
        {
            get { return m_SummaryStatus; }
            set
            {
                m_SummaryStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SummaryStatus", "SummaryStatus", this.m_SummaryStatus);
            }
        }

        [DataMember]
        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Description", "System.String", this.m_Description);
            }
        }

        [DataMember]
        public bool SubstanceFlag
        {
            get { return m_SubstanceFlag; }
            set
            {
                m_SubstanceFlag = value;
                if (this.IgnoreDiffFlag == false) AddDiff("SubstanceFlag", this.m_SubstanceFlag.GetType().FullName, this.m_SubstanceFlag);
            }
        }

        /// <summary>
        /// The diff name is "Type", matching the property, while the type string is "MachineType".
        /// MachineSubType below uses "MachineSubType" for both.
        /// </summary>
        [DataMember]
        public MachineType Type
        {
            get { return m_Type; }
            set
            {
                m_Type = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Type", "MachineType", this.m_Type);
            }
        }

        [DataMember]
        public MachineSubType MachineSubType
        {
            get { return m_MachineSubType; }
            set
            {
                m_MachineSubType = value;
                if (this.IgnoreDiffFlag == false) AddDiff("MachineSubType", "MachineSubType", this.m_MachineSubType);
            }
        }

        /// <summary>
        /// The path string is stored exactly as assigned, with no normalisation or validation
        /// before AddDiff receives it.
        /// </summary>
        [DataMember]
        public string Path
        {
            get { return m_Path; }
            set
            {
                m_Path = value;
                if (this.IgnoreDiffFlag == false) AddDiff("Path", "System.String", this.m_Path);
            }
        }

        [DataMember]
        public ManagedSubStatus ManagedSubStatus
        {
            get { return m_ManagedSubStatus; }
            set
            {
                m_ManagedSubStatus = value;
                if (this.IgnoreDiffFlag == false) AddDiff("ManagedSubStatus", "ManagedSubStatus", this.m_ManagedSubStatus);
            }
        }

        [DataMember]
        public string UnitName
        {
            get { return m_UnitName; }
            set
            {
                m_UnitName = value;
                // UnitName follows the string pattern, so null is stored and passed on without
                // GetType() being called.
                if (this.IgnoreDiffFlag == false) AddDiff("UnitName", "System.String", this.m_UnitName);
            }
        }
        //Model270用にExtendedUuidのプロパティを新規に追加
        [DataMember]
        public Guid ExtendedUuid
        {
            get { return m_ExtendedUuid; }
            // A payload serialized without ExtendedUuid leaves this field at Guid.Empty on
            // deserialization, because DataContractSerializer skips missing optional members.
            // Reading such a payload does not pass through this setter, so no diff is produced.
            set
            {
                m_ExtendedUuid = value;
                // The tracking mirrors Uuid: the field is written first, and then "System.Guid"
                // and the new value go to AddDiff unless IgnoreDiffFlag is true.
                if (this.IgnoreDiffFlag == false) AddDiff("ExtendedUuid", this.m_ExtendedUuid.GetType().FullName, this.m_ExtendedUuid);
            }
        }
        #endregion
    }
}
