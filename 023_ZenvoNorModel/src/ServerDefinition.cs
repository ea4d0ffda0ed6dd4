/*
 * Models a server definition as a data contract: the groups and physical machine it belongs to,
 * host and OS details, account credentials, priority, timezone, request state and placement flags.
 * Identifier backs ElementId. Every other setter stores its value and, unless IgnoreDiffFlag is
 * true, calls AddDiff with the property name, a type-name string and the value. The constructor
 * gives Priority a default of 3 and then calls ResetDiff, so the order of those two steps decides
 * what the base class holds afterward.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ZenvoNor.Shared;

namespace ZenvoNor.Model
{
    /// <summary>
    /// Data contract deserialization does not run this constructor, so a deserialized server gets
    /// Priority only from the incoming data, or 0 if the member is absent, not 3.
    /// </summary>
    [DataContract]
    public class ServerDefinition : ModelBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ServerDefinition()
        {
            // Assigning through the property rather than the field sends this default through the
            // AddDiff path like any caller's change.
            this.Priority = 3;
            // ResetDiff must stay after the Priority assignment so that it runs once the
            // constructor's own AddDiff call has happened. Swapping the lines changes what the
            // base holds when the object is handed out.
            base.ResetDiff();
        }

        /// <summary>
        /// 汎用的要素ID
        /// </summary>
        [DataMember]
        public override System.Guid ElementId { get { return Identifier; } set { Identifier = value; } }

        /// <summary>
        /// This is the only field left out of AddDiff, and Identifier and ElementId both share it.
        /// </summary>
        private Guid m_Identifier;
        /// <summary>
        /// サーバID
        /// </summary>
        [DataMember]
        public Guid Identifier { get { return m_Identifier; } set { m_Identifier = value; } }

        /// <summary>
        /// OwnerGroupId, RunningGroupId and DedicatedGroupId are three independent Guids. Nothing
        /// here keeps them equal or different, and unset ones stay Guid.Empty.
        /// </summary>
        private Guid m_OwnerGroupId;
        /// <summary>
        /// 所有グループID
        /// </summary>
        [DataMember]
        public Guid OwnerGroupId { get { return m_OwnerGroupId; } set { m_OwnerGroupId = value; if (!IgnoreDiffFlag) AddDiff("OwnerGroupId", "System.Guid", (Object)m_OwnerGroupId); } }

        private Guid m_RunningGroupId;
        /// <summary>
        /// 実行グループID
        /// </summary>
        [DataMember]
        public Guid RunningGroupId { get { return m_RunningGroupId; } set { m_RunningGroupId = value; if (!IgnoreDiffFlag) AddDiff("RunningGroupId", "System.Guid", (Object)m_RunningGroupId); } }

        private Guid m_DedicatedGroupId;
        /// <summary>
        /// 割当グループID
        /// </summary>
        [DataMember]
        public Guid DedicatedGroupId { get { return m_DedicatedGroupId; } set { m_DedicatedGroupId = value; if (!IgnoreDiffFlag) AddDiff("DedicatedGroupId", "System.Guid", (Object)m_DedicatedGroupId); } }

        /// <summary>
        /// MachineId is stored regardless of UsedFlag, and the class does not clear or check it
        /// when UsedFlag is false.
        /// </summary>
        private Guid m_MachineId;
        /// <summary>
        /// 割当物理マシンID
        /// </summary>
        [DataMember]
        public Guid MachineId { get { return m_MachineId; } set { m_MachineId = value; if (!IgnoreDiffFlag) AddDiff("MachineId", "System.Guid", (Object)m_MachineId); } }

        private string m_HostName;
        /// <summary>
        /// ホスト名
        /// </summary>
        [DataMember]
        public string HostName { get { return m_HostName; } set { m_HostName = value; if (!IgnoreDiffFlag) AddDiff("HostName", "System.String", m_HostName); } }

        /// <summary>
        /// Enum-typed members hand AddDiff their bare type name, here OperatingSystemType, while
        /// framework types use full names such as System.String.
        /// </summary>
        private OperatingSystemType m_OperatingSystem;
        /// <summary>
        /// OS
        /// </summary>
        [DataMember]
        public OperatingSystemType OperatingSystem { get { return m_OperatingSystem; } set { m_OperatingSystem = value; if (!IgnoreDiffFlag) AddDiff("OperatingSystem", "OperatingSystemType", (Object)m_OperatingSystem); } }

        private string m_ProductKey;
        /// <summary>
        /// プロダクトキー
        /// </summary>
        [DataMember]
        public string ProductKey { get { return m_ProductKey; } set { m_ProductKey = value; if (!IgnoreDiffFlag) AddDiff("ProductKey", "System.String", m_ProductKey); } }

        private bool m_UsedFlag;
        /// <summary>
        /// リソース割当別
        /// trueで物理マシンに割当療法、falseで仮想化プラットフォームの上で動作するサーバを示す。
        /// </summary>
        [DataMember]
        public bool UsedFlag { get { return m_UsedFlag; } set { m_UsedFlag = value; if (!IgnoreDiffFlag) AddDiff("UsedFlag", "System.Boolean", (Object)m_UsedFlag); } }

        /// <summary>
        /// Account and Password are plain strings, and their values go to AddDiff like any other
        /// member.
        /// </summary>
        private string m_Account;
        /// <summary>
        /// ユーザ名
        /// </summary>
        [DataMember]
        public string Account { get { return m_Account; } set { m_Account = value; if (!IgnoreDiffFlag) AddDiff("Account", "System.String", m_Account); } }

        private string m_Password;
        /// <summary>
        /// パスワード
        /// </summary>
        [DataMember]
        public string Password { get { return m_Password; } set { m_Password = value; if (!IgnoreDiffFlag) AddDiff("Password", "System.String", m_Password); } }

        /// <summary>
        /// Priority accepts any int with no range check; the value 3 comes only from the
        /// constructor.
        /// </summary>
        private int m_Priority;
        /// <summary>
        /// 優先度
        /// </summary>
        [DataMember]
        public int Priority { get { return m_Priority; } set { m_Priority = value; if (!IgnoreDiffFlag) AddDiff("Priority", "System.Int32", (Object)m_Priority); } }

        private string m_TimezoneCustomCode;
        /// <summary>
        /// End-RM独自タイムゾーン情報
        /// </summary>
        [DataMember]
        public string TimezoneCustomCode { get { return m_TimezoneCustomCode; } set { m_TimezoneCustomCode = value; if (!IgnoreDiffFlag) AddDiff("TimezoneCustomCode", "System.String", m_TimezoneCustomCode); } }

        private string m_Description;
        /// <summary>
        /// 説明
        /// </summary>
        [DataMember]
        public string Description { get { return m_Description; } set { m_Description = value; if (!IgnoreDiffFlag) AddDiff("Description", "System.String", m_Description); } }

        private RequestType m_RequestType;
        /// <summary>
        /// リクエスト種別
        /// </summary>
        [DataMember]
        public RequestType RequestType { get { return m_RequestType; } set { m_RequestType = value; if (!IgnoreDiffFlag) AddDiff("RequestType", "RequestType", (Object)m_RequestType); } }

        /// <summary>
        /// RequestType with PendingRequestType, and RequestStatus with PendingRequestStatus, each
        /// pair a current and a pending value of the same enum. Each has its own field and AddDiff
        /// name, and setting one never touches its partner.
        /// </summary>
        private RequestType m_PendingRequestType;
        /// <summary>
        /// 待機系リクエスト種別
        /// </summary>
        [DataMember]
        public RequestType PendingRequestType { get { return m_PendingRequestType; } set { m_PendingRequestType = value; if (!IgnoreDiffFlag) AddDiff("PendingRequestType", "RequestType", (Object)m_PendingRequestType); } }
        
        private RequestStatus m_RequestStatus;
        /// <summary>
        /// リクエスト状態
        /// </summary>
        [DataMember]
        public RequestStatus RequestStatus { get { return m_RequestStatus; } set { m_RequestStatus = value; if (!IgnoreDiffFlag) AddDiff("RequestStatus", "RequestStatus", (Object)m_RequestStatus); } }

        private RequestStatus m_PendingRequestStatus;
        /// <summary>
        /// 待機系リクエスト状態
        /// </summary>
        [DataMember]
        public RequestStatus PendingRequestStatus { get { return m_PendingRequestStatus; } set { m_PendingRequestStatus = value; if (!IgnoreDiffFlag) AddDiff("PendingRequestStatus", "RequestStatus", (Object)m_PendingRequestStatus); } }
        
        private bool m_AutoAssignFlag;
        /// <summary>
        /// 管理者権限付与フラグ
        /// </summary>
        [DataMember]
        public bool AutoAssignFlag { get { return m_AutoAssignFlag; } set { m_AutoAssignFlag = value; if (!IgnoreDiffFlag) AddDiff("AutoAssignFlag", "System.Boolean", (Object)m_AutoAssignFlag); } }

        /// <summary>
        /// Despite the Flag suffix, this is the OptimizedPlacementFlag enum rather than a bool like
        /// AutoAssignFlag and UsedFlag, and it is boxed before going to AddDiff.
        /// </summary>
        private OptimizedPlacementFlag m_OptimizedPlacementFlag;
        /// <summary>
        /// 最適配置フラグ
        /// </summary>
        [DataMember]
        public OptimizedPlacementFlag OptimizedPlacementFlag { get { return m_OptimizedPlacementFlag; } set { m_OptimizedPlacementFlag = value; if (!IgnoreDiffFlag) AddDiff("OptimizedPlacementFlag", "OptimizedPlacementFlag", (Object)m_OptimizedPlacementFlag); } }
    }
}
