/*
 * Defines PVM-integration task types and the plain data holders used when PVM information is
 * reflected. TIPvmResource marks tasks as performance-collecting. The two concrete tasks set
 * themselves as their own executer, and when run they call into the PvmResources object from
 * ServiceRegistry. The remaining classes carry groups, servers, thresholds, monitoring settings
 * and add/change/remove sets. Their Identifier and Name properties choose a source field according
 * to the Type set by the constructor.
 */
using System;
using System.Collections.Generic;
using MireZa.Common;
using ZenvoNor;
using ZenvoNor.Model;
using ZenvoNor.UniversalConnector;

namespace MireZa.Performance
{
	/// <summary>PVM連携 タスク情報基底クラス</summary>
	public class TIPvmResource : TaskInformation
	{
		/// <summary>初期化します。</summary>
		public TIPvmResource()
		{
			// Set in the base constructor, so each derived task gets this type without setting it
			// again.
			Type = TaskType.PERFORMANCE_COLLECTING;
		}
	}
    /// <summary>PVM情報リフレクション処理タスク</summary>
    public class TIReflectPvmGroup : TIPvmResource, TaskExecuter
    {
		private bool Auto;
        /// <summary>
        /// 初期化します。
        /// </summary>
		public TIReflectPvmGroup(bool auto)
        {
			// Read later by Execute and handed to PvmResources.Reflect.
			Auto = auto;
            // The task is its own executer, so running it calls the Execute below.
            Executer = this;
        }

        /// <summary>
        /// PVM情報リフレクション処理を行います
        /// </summary>
        public void Execute(TaskInformation ti)
        {
            PvmResources resource = ServiceRegistry.Resources.PvmResource.GetPvmResources();
			resource.Reflect(Auto);
        }
    }

    /// <summary>PVM情報取得処理タスク</summary>
    public class TIGetPvmInformation : TIPvmResource, TaskExecuter
    {
		private string Uri;
        /// <summary>
        /// 初期化します。
        /// </summary>
		public TIGetPvmInformation(string uri)
        {
            // Base address; Execute appends a fixed path to it.
            Uri = uri;
            Executer = this;
        }

        /// <summary>
        /// PVM情報取得処理を行います
        /// </summary>
        public void Execute(TaskInformation ti)
        {
            PvmResources resource = ServiceRegistry.Resources.PvmResource.GetPvmResources();
			// Runs before the remote step, so it takes effect even when that step fails.
			resource.GetPvmInformation();
			try
			{
				// Builds a .NET Remoting proxy for ReceiveNotice at Uri plus a fixed path; an
				// exception here is reported through message 27 with the URI and does not leave
				// Execute.
				ReceiveNotice resourceService = (ReceiveNotice)Activator.GetObject(typeof(ReceiveNotice), Uri + "/SystemMonitorPerformance/ReceiveNotice");
			}
			catch (Exception e)
			{
				ServiceRegistry.Service.Notify(27, e.Message, Uri);
			}
        }
    }

    /// <summary>PVM情報サーバグループ情報</summary>
    public class PvmServerGroupInfo
    {
        /// <summary>サーバグループ情報</summary>
        public ServerGroup ServerGroup;
        /// <summary>サーバグループフルパス情報</summary>
        public string GroupFullPath;
        /// <summary>監視ポリシ</summary>
        public MonitoringProfile MonitoringProfile;
        /// <summary>サーバ情報一覧</summary>
        public List<PvmServerInfo> Servers;
        /// <summary>リソースタイプ</summary>
        public MonitorResourceType Type;
        /// <summary>ディスクアレイ情報</summary>
        public DiskArray DiskArray;

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmServerGroupInfo() { }

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmServerGroupInfo(ServerGroup group)
        {
            // Group form: Identifier reads ServerGroup; MonitoringProfile keeps its default null.
            ServerGroup = group;
            GroupFullPath = null;
            Servers = null;
            DiskArray = null;
            Type = MonitorResourceType.PvmServerGroup;
        }

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmServerGroupInfo(DiskArray diskArray)
        {
            // Disk-array form: Identifier reads DiskArray.
            ServerGroup = null;
            GroupFullPath = null;
            Servers = null;
            DiskArray = diskArray;
            Type = MonitorResourceType.DiskArray;
        }

        /// <summary>
        /// PVM情報のIDとして固有識別子
        /// </summary>
        public Guid Identifier
        {
            get
            {
                // Any Type other than the two handled here gives Guid.Empty, and so does an
                // instance made with the parameterless constructor unless Type is set.
                if (Type == MonitorResourceType.PvmServerGroup)
                {
                    return ServerGroup.Identifier;
                }
                else if (Type == MonitorResourceType.DiskArray)
                {
                    return DiskArray.Identifier;
                }
                return Guid.Empty;
            }
        }
    }

    /// <summary>PVM情報サーバ情報</summary>
    public class PvmServerInfo
    {
        /// <summary>サーバグループフルパス情報</summary>
        public string GroupName;
        /// <summary>サーバ情報</summary>
        public Machine Server;
        /// <summary>サーバ情報</summary>
        public ServerDefinition ServerInfo;
        /// <summary>管理PVM/VCDM上のIPアドレス</summary>
        public System.Net.IPAddress ManageIP;
        /// <summary>性能取得情報</summary>
        public MonitoringProfile MonitoringProfile;
        /// <summary>性能取得情報の、ある性能取得オプション項目を収集する</summary>
        public bool HasMonitoringProfile;
        /// <summary>パーツ一覧</summary>
        public Parts[] Parts;
        /// <summary>プロセッサ情報</summary>
        public MachineProcessor Processor;
        /// <summary>リソースタイプ</summary>
        public MonitorResourceType Type;
        /// <summary>論理ディスク情報</summary>
        public DiskVolume DiskVolume;

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmServerInfo(string groupName, Machine server)
        {
            // ServerInfo starts as null, but Identifier and Name read it for PvmServer, so it has
            // to be set before either is used.
            GroupName = groupName;
            Server = server;
            ServerInfo = null;
            ManageIP = null;
            Parts = null;
            Processor = null;
            HasMonitoringProfile = false;
            DiskVolume = null;
            Type = MonitorResourceType.PvmServer;
        }

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmServerInfo(string groupName, DiskVolume diskVolume)
        {
            // Disk-volume form: Identifier and Name read DiskVolume.
            GroupName = groupName;
            Server = null;
            ServerInfo = null;
            ManageIP = null;
            Parts = null;
            Processor = null;
            HasMonitoringProfile = false;
            DiskVolume = diskVolume;
            Type = MonitorResourceType.DiskVolume;
        }

        /// <summary>
        /// PVM情報のIDとして固有識別子
        /// </summary>
        public Guid Identifier
        {
            get
            {
                if (Type == MonitorResourceType.PvmServer)
                {
                    // Reads ServerInfo, not Server.
                    return ServerInfo.Identifier;
                }
                else if (Type == MonitorResourceType.DiskVolume)
                {
                    return DiskVolume.Identifier;
                }
                return Guid.Empty;
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get
            {
                if (Type == MonitorResourceType.PvmServer)
                {
                    // Host name for servers, UniqueId for disk volumes, empty for anything else.
                    return ServerInfo.HostName;
                }
                else if (Type == MonitorResourceType.DiskVolume)
                {
                    return DiskVolume.UniqueId;
                }
                return string.Empty;
            }
        }
    }

    /// <summary>PVM情報しきい値情報</summary>
    public class PvmThresholdSetting
    {
        /// <summary>リソースタイプ</summary>
        public MonitorResourceType Type;
        /// <summary>サーバグループフルパス情報</summary>
        public string PvmGroupFullPath;
        /// <summary>しきい値定義一覧</summary>
        public List<ThresholdMethod> ThresholdMethods;

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmThresholdSetting(string fullPath, MonitorResourceType type)
        {
            // ThresholdMethods starts as null, not as an empty list, so callers have to assign it
            // before adding.
            Type = type;
            PvmGroupFullPath = fullPath;
            ThresholdMethods = null;
        }
    }

    /// <summary>PVM情報しきい値情報</summary>
    public class PvmHostThresholdSetting : PvmThresholdSetting
    {
        /// <summary>PVMホスト機能の固有識別子</summary>
        public Guid PvmHostIdentifier = Guid.Empty;

        /// <summary>
        /// 初期化します
        /// </summary>
        public PvmHostThresholdSetting(string fullPath, Guid pvmHostIdentifier, MonitorResourceType type) : base(fullPath, type)
        {
            // Defaults to Guid.Empty when not supplied.
            PvmHostIdentifier = pvmHostIdentifier;
        }
    }

    /// <summary>サーバグループ監視設定情報</summary>
    public class ReflectServerGroupMonitoringSetting
    {
		/// <summary>サーバグループフルパス情報</summary>
        public string SysPvmGroupPath;
        /// <summary>下位リソース共通の監視設定</summary>
        public List<MonitoringSettingInfo> Settings;
        /// <summary>サーバ毎の監視設定情報</summary>
        public List<ReflectServerMonitoringSetting> ChildSettings;
        /// <summary>リソースタイプ</summary>
        public MonitorResourceType Type;

        /// <summary>
        /// 初期化します
        /// </summary>
        public ReflectServerGroupMonitoringSetting(string groupPath, MonitorResourceType type)
        {
            // Both lists start empty, so callers can add without a null check.
            Type = type;
            SysPvmGroupPath = groupPath;
            Settings = new List<MonitoringSettingInfo>();
            ChildSettings = new List<ReflectServerMonitoringSetting>();
        }
    }

    /// <summary>サーバ別監視設定情報</summary>
    public class ReflectServerMonitoringSetting
    {
        /// <summary>サーバ名</summary>
        public string ServerName;
        /// <summary>サーバ監視設定</summary>
        public List<MonitoringSettingInfo> Settings;
        /// <summary>成功フラグ (falseは、VC設定してない、監視対象外)</summary>
        public bool SucceedFlag;
        /// <summary>リソースタイプ</summary>
        public MonitorResourceType Type;

        /// <summary>
        /// 初期化します
        /// </summary>
        public ReflectServerMonitoringSetting(string svName, MonitorResourceType type)
        {
            Type = type;
            ServerName = svName;
            Settings = new List<MonitoringSettingInfo>();
            // Starts true; per its field comment, false marks a server that is not configured or
            // is out of scope.
            SucceedFlag = true;
        }
    }

    /// <summary>リソース毎の監視設定情報</summary>
    public class MonitoringSettingInfo
    {
        /// <summary>性能情報定義ID</summary>
        public Int32 PfminfoId;
        /// <summary>ノード名</summary>
        public string NodeName;
        /// <summary>ノード種別</summary>
        public RmTargetNodeLevel NodeType;
        /// <summary>性能情報収集周期</summary>
        public TimeSpan GatheringTimeSpan;
        /// <summary>PVM連携フラグ (falseは、VC設定してない、監視対象外)</summary>
        public bool PvmFlag;
    }

    /// <summary>PVM情報リフレクション情報ルート</summary>
    public class ReflectRootInfo
    {
        /// <summary>追加対象一覧</summary>
        public List<ServerGroupNode> AddGroups;
        /// <summary>変更対象一覧</summary>
        public List<ServerGroupNode> ChangeGroups;
        /// <summary>削除対象一覧</summary>
        public List<ServerGroupNode> RemoveGroups;
        
        /// <summary>
        /// All three lists start empty and ready for Add.
        /// </summary>
        public ReflectRootInfo()
        {
            AddGroups = new List<ServerGroupNode>();
            ChangeGroups = new List<ServerGroupNode>();
            RemoveGroups = new List<ServerGroupNode>();
        }
    }

    /// <summary>PVM情報リフレクション情報サーバグループ情報</summary>
    public class ReflectServerGroupInfo
    {
        /// <summary>対象情報</summary>
        public ServerGroupNode GroupNode;
        /// <summary>追加サーバ一覧</summary>
        public List<ServerNode> AddServers;
        /// <summary>変更サーバ一覧</summary>
        public List<ServerNode> ChangeServers;
        /// <summary>削除サーバ一覧</summary>
        public List<ServerNode> RemoveServers;
        
        public ReflectServerGroupInfo(ServerGroupNode groupNode)
        {
            // Holds the group these add, change and remove lists refer to; the lists start empty.
            this.GroupNode = groupNode;
            AddServers = new List<ServerNode>();
            ChangeServers = new List<ServerNode>();
            RemoveServers = new List<ServerNode>();
        }
    }
}
