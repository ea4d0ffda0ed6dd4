/*
 * Holds one scenario's identity, naming, placement and management state as a data contract, plus a
 * ScenarioAccessHistory object. The Guid in Identifier is also exposed as ElementId, while Uuid,
 * DuplicateId, MachineId, ScenarioImageId and UniversalIdentifier are separate fields. Each scalar
 * setter except Identifier stores its value and then, unless IgnoreDiffFlag is true, calls AddDiff
 * with the property name, a type-name string and the value, boxing value types. Framework types
 * are named in full, such as System.Guid, while model enums are named bare, such as ScenarioType.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ZenvoNor.Shared;

namespace ZenvoNor.Model
{
    /// <summary>
    /// シナリオ定義クラス
    /// </summary>
    [DataContract]
    public class Scenario : ModelBase
    {
        /// <summary>
        /// アクセス履歴
        /// </summary>
        [DataMember]
        public ScenarioAccessHistory AccessHistory { get { if (m_AccessHistory == null) { m_AccessHistory = new ScenarioAccessHistory(); } return m_AccessHistory; } set { m_AccessHistory = value; } }
        /// <summary>
        /// The getter replaces a null with a new ScenarioAccessHistory, so a deserialized or
        /// null-assigned scenario still returns an object. The setter keeps whatever reference it
        /// is given and never reports to AddDiff.
        /// </summary>
        private ScenarioAccessHistory m_AccessHistory = new ScenarioAccessHistory();
        
        /// <summary>
        /// 要素ID
        /// </summary>
        [DataMember]
        public override System.Guid ElementId { get { return Identifier; } set { Identifier = value; } }

        /// <summary>
        /// Whether set through Identifier or ElementId, this is the one Guid field on the class
        /// that is not reported to AddDiff.
        /// </summary>
        private Guid m_Identifier;
        /// <summary>
        /// ID
        /// </summary>
        [DataMember]
        public Guid Identifier { get { return m_Identifier; } set { m_Identifier = value; } }

        /// <summary>
        /// Uuid is independent of Identifier; setting one does not change the other.
        /// </summary>
        private Guid m_Uuid;
        /// <summary>
        /// Uuid
        /// </summary>
        [DataMember]
        public Guid Uuid { get { return m_Uuid; } set { m_Uuid = value; if (!IgnoreDiffFlag) AddDiff("Uuid", "System.Guid", (Object)m_Uuid); } }

        private string m_Name;
        /// <summary>
        /// 名前
        /// </summary>
        [DataMember]
        public string Name { get { return m_Name; } set { m_Name = value; if (!IgnoreDiffFlag) AddDiff("Name", "System.String", m_Name); } }

        private string m_Location;
        /// <summary>
        /// 場所
        /// </summary>
        [DataMember]
        public string Location { get { return m_Location; } set { m_Location = value; if (!IgnoreDiffFlag) AddDiff("Location", "System.String", m_Location); } }

        private ScenarioType m_Type;
        /// <summary>
        /// シナリオタイプ
        /// </summary>
        [DataMember]
        public ScenarioType Type { get { return m_Type; } set { m_Type = value; if (!IgnoreDiffFlag) AddDiff("Type", "ScenarioType", (Object)m_Type); } }

        /// <summary>
        /// Nothing here checks that DuplicateId names an existing scenario, and if left unset it
        /// stays Guid.Empty.
        /// </summary>
        private Guid m_DuplicateId;
        /// <summary>
        /// 複製元の要素ID
        /// </summary>
        [DataMember]
        public Guid DuplicateId { get { return m_DuplicateId; } set { m_DuplicateId = value; if (!IgnoreDiffFlag) AddDiff("DuplicateId", "System.Guid", (Object)m_DuplicateId); } }

        /// <summary>
        /// Cost is a plain int with no range check, so negative values pass through to AddDiff
        /// unchanged.
        /// </summary>
        private int m_Cost;
        /// <summary>
        /// シナリオのCost値
        /// </summary>
        [DataMember]
        public int Cost { get { return m_Cost; } set { m_Cost = value; if (!IgnoreDiffFlag) AddDiff("Cost", "System.Int32", (Object)m_Cost); } }

        private string m_ManagedName;
        /// <summary>
        /// クラウド基盤ソフトで管理される名称
        /// </summary>
        [DataMember]
        public string ManagedName { get { return m_ManagedName; } set { m_ManagedName = value; if (!IgnoreDiffFlag) AddDiff("ManagedName", "System.String", m_ManagedName); } }

        private string m_Description;
        /// <summary>
        /// 説明
        /// </summary>
        [DataMember]
        public string Description { get { return m_Description; } set { m_Description = value; if (!IgnoreDiffFlag) AddDiff("Description", "System.String", m_Description); } }

        /// <summary>
        /// ManagedStatus and ManagedSubStatus are separate fields with their own AddDiff names;
        /// setting one never updates the other.
        /// </summary>
        private ManagedStatus m_ManagedStatus;
        /// <summary>
        /// 管理状態
        /// </summary>
        [DataMember]
        public ManagedStatus ManagedStatus { get { return m_ManagedStatus; } set { m_ManagedStatus = value; if (!IgnoreDiffFlag) AddDiff("ManagedStatus", "ManagedStatus", (Object)m_ManagedStatus); } }

        private TargetScope m_TargetScope;
        /// <summary>
        /// シナリオ対象
        /// </summary>
        [DataMember]
        public TargetScope TargetScope { get { return m_TargetScope; } set { m_TargetScope = value; if (!IgnoreDiffFlag) AddDiff("TargetScope", "TargetScope", (Object)m_TargetScope); } }

        private ScenarioPolicy m_ScenarioPolicy;
        /// <summary>
        /// クラウド基盤ソフトの駆動ポリシー
        /// </summary>
        [DataMember]
        public ScenarioPolicy ScenarioPolicy { get { return m_ScenarioPolicy; } set { m_ScenarioPolicy = value; if (!IgnoreDiffFlag) AddDiff("ScenarioPolicy", "ScenarioPolicy", (Object)m_ScenarioPolicy); } }

        /// <summary>
        /// MachineId is tracked like the other Guids, and the class never derives it from Path or
        /// Location.
        /// </summary>
        private Guid m_MachineId;
        /// <summary>
        /// MachineID
        /// </summary>
        [DataMember]
        public Guid MachineId { get { return m_MachineId; } set { m_MachineId = value; if (!IgnoreDiffFlag) AddDiff("MachineId", "System.Guid", (Object)m_MachineId); } }

        private Guid m_ScenarioImageId;
        /// <summary>
        /// シナリオテンプレートID
        /// </summary>
        [DataMember]
        public Guid ScenarioImageId { get { return m_ScenarioImageId; } set { m_ScenarioImageId = value; if (!IgnoreDiffFlag) AddDiff("ScenarioImageId", "System.Guid", (Object)m_ScenarioImageId); } }

        /// <summary>
        /// Path is stored as given, with no separator or format rule applied here.
        /// </summary>
        private string m_Path;
        /// <summary>
        /// 物理サーバを単位として、シナリオの設置された場所
        /// </summary>
        [DataMember]
        public string Path { get { return m_Path; } set { m_Path = value; if (!IgnoreDiffFlag) AddDiff("Path", "System.String", m_Path); } }

        private ManagedSubStatus m_ManagedSubStatus;
        /// <summary>
        /// クラウド基盤ソフトでの管理者移動中のステータス
        /// </summary>
        [DataMember]
        public ManagedSubStatus ManagedSubStatus { get { return m_ManagedSubStatus; } set { m_ManagedSubStatus = value; if (!IgnoreDiffFlag) AddDiff("ManagedSubStatus", "ManagedSubStatus", (Object)m_ManagedSubStatus); } }

        /// <summary>
        /// This member has no doc comment but follows the same pattern, passing the bare string
        /// ResourcePoolType to AddDiff just as ResourcePoolCompound does for its own
        /// ResourcePoolType.
        /// </summary>
        private ResourcePoolType m_ResourcePoolType;
        [DataMember]
        public ResourcePoolType ResourcePoolType { get { return m_ResourcePoolType; } set { m_ResourcePoolType = value; if (!IgnoreDiffFlag) AddDiff("ResourcePoolType", "ResourcePoolType", (Object)m_ResourcePoolType); } }

        /// <summary>
        /// TenantId is a string rather than a Guid like the other IDs here, so no format is
        /// enforced on it.
        /// </summary>
        private string m_TenantId;
        /// <summary>
        /// テナントID
        /// </summary>
        [DataMember]
        public string TenantId { get { return m_TenantId; } set { m_TenantId = value; if (!IgnoreDiffFlag) AddDiff("TenantId", "System.String", m_TenantId); } }

        /// <summary>
        /// UniversalIdentifier is another Guid kept apart from Identifier and Uuid, and nothing
        /// here links their values.
        /// </summary>
        private Guid m_UniversalIdentifier;
        /// <summary>
        /// VMID
        /// </summary>
        [DataMember]
        public Guid UniversalIdentifier { get { return m_UniversalIdentifier; } set { m_UniversalIdentifier = value; if (!IgnoreDiffFlag) AddDiff("UniversalIdentifier", "System.Guid", (Object)m_UniversalIdentifier); } }
    }
}
