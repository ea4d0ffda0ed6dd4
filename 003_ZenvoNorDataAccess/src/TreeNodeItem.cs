/*
 * A node with a name, its own GUID, a parent GUID, a description and classification data,
 * serialized through DataContract. Each of the four constructors builds one kind of node: a
 * physical group, a server group, a machine or a manager. Each one sets that kind's type field and
 * zeroes the other type fields. Group and manager nodes also store a group summary, while machine
 * nodes store a status instead. Every property is a plain get and set over a private field and is
 * marked DataMember.
 */
using System;
using System.Runtime.Serialization;
using Model = ZenvoNor.Model;

namespace ZenvoNor.DataAccess
{
    /// <summary>
    /// ツリーのノードクラスです。
    /// </summary>
    [DataContract]
    public class TreeNodeItem
    {
	/// <summary>
	/// These are the backing fields for the DataMember properties. The constructors write them
	/// directly, except the machine constructor, which sets machineSubType through its property.
	/// </summary>
	private String name;
	private Guid guid;
	private Guid parentId;
	private String description;
	private MachineType machineType;
	private MachineSubType machineSubType;
	private ManagerType managerType;
	private PhysicalGroupType physicalGroupType;
	private ServerGroupType groupType;
	/// <summary>
	/// Set only by the machine constructor; the other constructors leave it at its default.
	/// </summary>
	private SummaryStatus machineStatus;
	/// <summary>
	/// Set by the physical group, server group and manager constructors; a machine node leaves it
	/// null.
	/// </summary>
	private Model.GroupMachineSummary groupSummary;
	/// <summary>
	/// Set only by the server group constructor.
	/// </summary>
	private ServerGroupSubType groupSubType;

	/// <summary>
	/// 名前
	/// </summary>
        [DataMember()]
        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
	/// <summary>
	/// GUID
	/// </summary>
        [DataMember()]
        public Guid Guid
        {
            get { return this.guid; }
            set { this.guid = value; }
        }
	/// <summary>
	/// 親のGUID
	/// </summary>
        [DataMember()]
        public Guid ParentId
        {
            get { return this.parentId; }
            set { this.parentId = value; }
        }
	/// <summary>
	/// 説明
	/// </summary>
        [DataMember()]
        public String Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

	/// <summary>
	/// マシン種別
	/// </summary>
        [DataMember()]
        public MachineType MachineType
        {
            get { return this.machineType; }
            set { this.machineType = value; }
        }

	/// <summary>
	/// マシンサブ種別
	/// </summary>
	[DataMember()]
	public MachineSubType MachineSubType
	{
	    get { return this.machineSubType; }
	    set { this.machineSubType = value; }
	}
        /// <summary>
        /// 管理する仮想基盤のタイプ
        /// </summary>
        [DataMember()]
        public ManagerType ManagerType
        {
            get { return this.managerType; }
            set { this.managerType = value; }
        }

	/// <summary>
	/// 物理グループの種別
	/// </summary>
        [DataMember()]
        public PhysicalGroupType PhysicalGroupType
        {
            get { return this.physicalGroupType; }
            set { this.physicalGroupType = value; }
        }
	/// <summary>
	/// サーバグループの種別
	/// </summary>
        [DataMember()]
        public ServerGroupType GroupType
        {
            get { return this.groupType; }
            set { this.groupType = value; }
        }

	/// <summary>
	/// マシンステータス
	/// </summary>
        [DataMember()]
        public SummaryStatus MachineStatus
        {
            get { return this.machineStatus; }
            set { this.machineStatus = value; }
        }

	/// <summary>
	/// グループのマシン情報
	/// </summary>
        [DataMember()]
        public Model.GroupMachineSummary GroupMachineSummary
        {
            get { return this.groupSummary; }
            set { this.groupSummary = value; }
        }
	/// <summary>
	/// サーバグループのサブ種別
	/// </summary>
        [DataMember()]
        public ServerGroupSubType ServerGroupSubType
        {
            get { return this.groupSubType; }
            set { this.groupSubType = value; }
        }

        /// <summary>
        /// Physical group node. groupType, machineType and managerType are set to 0 explicitly, and
        /// machineSubType, groupSubType and machineStatus stay at their zero defaults, so only
        /// physicalGroupType carries a kind.
        /// </summary>
        public TreeNodeItem(
	    Guid parentId,
            String name,
            Guid guid,
            String description,
            PhysicalGroupType type,
	    Model.GroupMachineSummary summary
        )
        {
	    this.parentId        = parentId;
	    this.name            = name;
	    this.guid            = guid;
	    this.description     = description;
	    this.physicalGroupType = type;
	    // The literal 0 converts implicitly to any enum type, so this stores the zero value of
	    // ServerGroupType.
	    this.groupType = 0;
	    this.machineType = 0;
	    this.managerType = 0;
	    this.groupSummary = summary;
        }

        /// <summary>
        /// Server group node; this is the only constructor that sets groupSubType.
        /// </summary>
        public TreeNodeItem(
	    Guid parentId,
	    String name,
	    Guid guid,
	    String description,
	    ServerGroupType type,
	    ServerGroupSubType subType,
	    Model.GroupMachineSummary summary
        )
        {
	    this.parentId        = parentId;
	    this.name            = name;
	    this.guid            = guid;
	    this.description     = description;
	    this.physicalGroupType = 0;
	    this.groupType = type;
	    this.groupSubType = subType;
	    this.machineType = 0;
	    this.managerType = 0;
	    this.groupSummary = summary;
        }

        /// <summary>
        /// Machine node. It stores a status instead of a group summary, so GroupMachineSummary
        /// stays null.
        /// </summary>
        public TreeNodeItem(
	    Guid parentId,
	    String name,
	    Guid guid,
	    String description,
	    MachineType type,
	    MachineSubType subType,
	    SummaryStatus status
        )
        {
	    this.parentId        = parentId;
	    this.name            = name;
	    this.guid            = guid;
	    this.description     = description;
	    this.physicalGroupType = 0;
	    this.groupType = 0;
	    this.machineType = type;
	    // This goes through the property setter, which only stores the value, so the effect is the
	    // same as a direct field write.
	    this.MachineSubType = subType;
	    this.managerType = 0;
	    this.machineStatus = status;
	}
        /// <summary>
        /// TreeNodeItemクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="parentId">親のGUID</param>
        /// <param name="name">名前</param>
        /// <param name="guid">GUID</param>
        /// <param name="description">説明</param>
        /// <param name="type">仮想基盤の種別</param>
        /// <param name="summary">グループのマシン情報</param>
        public TreeNodeItem(Guid parentId, String name, Guid guid, String description, ManagerType type, Model.GroupMachineSummary summary)
        {
            this.parentId = parentId;
            this.name = name;
            this.guid = guid;
            this.description = description;
            this.physicalGroupType = 0;
            this.groupType = 0;
            this.machineType = 0;
            this.managerType = type;
            this.groupSummary = summary;
        }
    }
}
