/*
 * Acts as the client hub of a performance monitor. The constructor loads the OS, built-in and
 * Linux performance definitions and the node icons. Init opens a .NET Remoting TCP channel so
 * management servers can call back. The class keeps one ManagementServerManager per server name in
 * ManagementServerManagers. Incoming notifications arrive through the internal Receive methods,
 * which look up the manager by server name, pull fresh data from its RemoteService into the
 * manager, then raise the matching event, marshalled to OwnerForm's thread when one is set. Init
 * must run before connecting, End tears the channel down, and Find, Set and Remove lock this
 * instance while touching the manager list.
 */
using System;
namespace MireZa.Performance {
	public class ResourceMonitorClient {
		#region メンバ変数
		/// <summary>
		/// Created in Init and cleared in End; null while no callback channel is registered.
		/// </summary>
		System.Runtime.Remoting.Channels.Tcp.TcpChannel _TcpChannel = null;
		int _GuiPort;
		/// <summary>
		/// Callback address built in Init from Machine and the GUI port and cleared in End;
		/// ReceiveLogonChecked compares incoming URIs against it without regard to case.
		/// </summary>
		public string Uri;
		public bool IsUseRemoteConsole;
		public string Machine;
		OSInformationManager _OSInformationManager;
		BuiltinPerformanceInformationDataManager _BuiltinPfmData;
		LinuxPerformanceInformationDataManager _LinuxPfmData;
		/// <summary>
		/// When set, every event is raised with BeginInvoke on this form, so handlers run later on
		/// its thread; when null, handlers run synchronously on the thread that delivered the
		/// notification.
		/// </summary>
		public System.Windows.Forms.Form OwnerForm;
		/// <summary>
		/// Set false at the start of Init and true only after the channel and the notice service
		/// are registered, so an exception part way through leaves it false.
		/// </summary>
		public bool InitSuccess = false;
		/// <summary>
		/// Holds ManagementServerManager objects matched by their Server name without regard to
		/// case; Set adds at most one per name, and Find, Set and Remove guard it with lock(this).
		/// </summary>
		public System.Collections.ArrayList ManagementServerManagers;
		public ListManager ListManager;
		#region イベントハンドラ
		public event ServiceStatusChangedEventHandler ServiceStatusChanged;
		public event PerformanceSettingChangedEventHandler PerformanceSettingChanged;
		public event ThresholdSettingChangedEventHandler ThresholdSettingChanged;
		public event CollectSettingChangedEventHandler CollectSettingChanged;
		public event ResourcesChangedEventHandler ResourcesChanged;
		public event RootChangedEventHandler RootChanged;
		/// <summary>
		/// Raised synchronously, never through OwnerForm, after the local tree is updated but
		/// before the list data makers are rebuilt.
		/// </summary>
		public event RemovedServersChangedEventHandler BeforeRemovedServersChanged;
		public event RemovedServersChangedEventHandler RemovedServersChanged;
		public event ServerGroupRemovedEventHandler ServerGroupRemoved;
		/// <summary>
		/// Raised synchronously, never through OwnerForm, before the list data makers receive the
		/// group change.
		/// </summary>
		public event ServerGroupChangedEventHandler BeforeServerGroupChanged;
		public event ServerGroupChangedEventHandler ServerGroupChanged;
		public event ServerMovedEventHandler ServerMoved;
		public event ThresholdStatusChangedEventHandler ThresholdStatusChanged;
		public event EventOccurredEventHandler EventOccurred;
		public event LogonCheckedEventHandler EventLogonChecked;
		public event BeginConnectingHandler BeginConnecting;
		#endregion // イベントハンドラ
		#endregion // メンバ変数
		#region コンストラクタ
		public ResourceMonitorClient() {
			// Registers this instance as the global client first, before any of the loads below
			// run.
			ClientRegistry.Client = this;
			ManagementServerManagers = new System.Collections.ArrayList();
			OSInformationFactory osinffactory = new OSInformationFactory();
			try {
				_OSInformationManager = osinffactory.Load();
			} catch (Exception ex) {
				// Each load failure is rethrown as ResourceMonitorClientException with a prefix
				// naming the definition set that failed; only the original message text is carried
				// over, appended to that prefix.
				throw new ResourceMonitorClientException(RmClient.ErrCanotReadOSInf + ex.Message);
			}
			BuiltinPerformanceInformationDataManagerFactory bipdmanager = new BuiltinPerformanceInformationDataManagerFactory();
			try {
				_BuiltinPfmData = bipdmanager.Load();
			} catch (Exception ex) {
				throw new ResourceMonitorClientException(RmClient.ErrCanotReadBuiltinPfmXml + ex.Message);
			}
			LinuxPerformanceInformationDataManagerFactory lpfmdmfactory = new LinuxPerformanceInformationDataManagerFactory();
			try {
				_LinuxPfmData = lpfmdmfactory.Load();
			} catch (Exception ex) {
				throw new ResourceMonitorClientException(RmClient.ErrCanotReadLinuxPfmXml + ex.Message);
			}

			// Icon data has to be loaded before ListManager is built, because the list manager
			// receives it.
			_NodeIconData = NodeIconManager.Load();

			this.ListManager = new ListManager(_NodeIconData);
		}
		#endregion //コンストラクタ

		#region 公開メソッド
		/// <summary>
		/// 終了処理
		/// </summary>
		public void End() {
			try {
			} finally {
				// StopListening errors are swallowed so that unregistering and clearing the fields
				// below still happen.
				if (_TcpChannel != null) {
					try {
						_TcpChannel.StopListening(null);
					} catch { }
				}
				// The field is copied to a local and nulled before unregistering, so a second End
				// call finds no channel and skips both StopListening and UnregisterChannel.
				System.Runtime.Remoting.Channels.Tcp.TcpChannel tcpchannel = _TcpChannel;
				_TcpChannel = null;
				Machine = null;
				Uri = null;

				if (tcpchannel != null) {
					System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(tcpchannel);
				}

				tcpchannel = null;
			}
		}

		/// <summary>
		/// 初期化を行います
		/// </summary>
		/// <param name="guiPort">GUIのポートを指定します</param>
		public void Init(string guiServer, int guiPort, string useIPAddress) {
			// Checks guiServer through RmString.Check and the port, then registers a TCP channel
			// listening on guiPort so servers can deliver notifications to this client.
			InitSuccess = false;
			RmString.Check(guiServer, "管理コンソールホスト名", 256, true);
			
			// Zero and negative ports are rejected; no upper bound is checked here.
			if (guiPort <= 0)
				throw new ArgumentOutOfRangeException(RmClient.ErrIllegalPortNo);

			this._GuiPort = guiPort;
			Machine = guiServer;

			System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider provider = new System.Runtime.Remoting.Channels.BinaryServerFormatterSinkProvider();
			provider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
			System.Collections.IDictionary dic = new System.Collections.Hashtable();
			// The channel listens on the GUI port, and useIPAddress is passed straight through as
			// a channel property.
			dic["port"] = _GuiPort;
			dic["name"] = "";
			dic["useIpAddress"] = useIPAddress;
			_TcpChannel = null;
			_TcpChannel = new System.Runtime.Remoting.Channels.Tcp.TcpChannel(dic, null, provider);
			// The second argument false registers the channel without channel-level security.
			System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(_TcpChannel, false);

			Uri = "tcp://" + Machine + ":" + _GuiPort.ToString();

			// The application name and rmpfm.config from the startup directory are applied only
			// when the name differs, so normally once per process; a failure reading the config
			// file is ignored and Init continues.
			if (System.Runtime.Remoting.RemotingConfiguration.ApplicationName != "SystemMonitorPerformance") {
				System.Runtime.Remoting.RemotingConfiguration.ApplicationName = "SystemMonitorPerformance";
				try {
					System.Runtime.Remoting.RemotingConfiguration.Configure(System.Windows.Forms.Application.StartupPath + "\\"  + "rmpfm.config", false);
				} catch {
				}
			}
			// Makes ReceiveNotice reachable on the new channel so servers can deliver their
			// notifications.
			InitEvent();
			InitSuccess = true;
		}

		/// <summary>
		/// ファーストオブジェクト
		/// </summary>
		/// <param name="userName">マネージャに接続するユーザ名を指定します</param>
		/// <param name="passWord">マネージャに接続するパスワードを指定します</param>
		/// <param name="server">マネージャのサーバを指定します</param>
		/// <param name="port">マネージャのポート番号を指定します</param>
		/// <param name="guiServer">管理コンソールホスト名を指定します</param>
		/// <param name="guiPort">管理コンソールのポートを指定します</param>
		public void Init(string userName, string passWord, string server, int port, string guiServer, int guiPort, string useIPAddress) {
			// The callback channel is set up first, then the manager for server is created or
			// reused and connected, so the channel is listening before Connect runs.
			Init(guiServer, guiPort, useIPAddress);
			ManagementServerManager manager = Set(userName, passWord, server, port, RmConnect.Connect);
			manager.Connect();
		}

		/// <summary>
		/// ターゲットノード(ManagementServer)を返します。
		/// </summary>
		/// <param name="server">サーバ名を指定します</param>
		/// <returns>ターゲットのManagementServerを返します。</returns>
		public ManagementServerManager Find(string server) {
			// Server names match without regard to case and the first match wins; the lock covers
			// only the scan, not later use of the returned manager.
			lock (this) {
				foreach (ManagementServerManager manager in ManagementServerManagers) {
					if (String.Compare(manager.Server, server, true) == 0)
						return manager;
				}
			}
			return null;
		}
		/// <summary>
		/// パスで指定されたManagementServerを返します。
		/// </summary>
		/// <param name="path">パスを指定します</param>
		/// <returns>ターゲットのManagementServerを返します。</returns>
		public ManagementServerManager FindManagementServer(string path) {
			// Takes the management-server level name out of the path with Node.GetNodeName and
			// looks it up; returns null when no manager has that name.
			ManagementServerManager manager = Find(Node.GetNodeName(path, RmTargetNodeLevel.ManagementServer));
			return manager;
		}

		/// <summary>
		/// パスで指定されたNodeを返します。
		/// </summary>
		/// <param name="path">パスを指定します</param>
		/// <returns>ターゲットのNodeを返します。</returns>
		public Node FindNode(string path) {
			ManagementServerManager manager = Find(Node.GetNodeName(path, RmTargetNodeLevel.ManagementServer));
			if (manager == null)
				return null;
			Node node = null;
			// Any exception from the manager's resource lookup is treated as not found and yields
			// null.
			try {
				node = manager.Resources.Find(path);
			} catch {
			}
			return node;
		}

		/// <summary>
		/// 管理サーバーマネージャーの設定を行います
		/// </summary>
		/// <param name="userName">ユーザー名を指定します</param>
		/// <param name="passWord">パスワードを指定します</param>
		/// <param name="server">サーバー名を指定します</param>
		/// <param name="port">ポートを指定します</param>
		/// <param name="conneting">接続設定を指定します</param>
		public ManagementServerManager Set(string userName, string passWord, string server, int port, RmConnect conneting) {
			ManagementServerManager manager = null;

			// Reuses the manager already stored for a server name or appends a new one, then calls
			// manager.Set outside the lock; for example, Set with "SRV1" after an earlier "srv1"
			// updates that same manager instead of adding a second.
			lock (this) {
				foreach (ManagementServerManager m in ManagementServerManagers) {
					if (String.Compare(m.Server, server, true) == 0) {
						manager = m;
						break;
					}
				}
				if (manager == null) {
					manager = new ManagementServerManager();
					ManagementServerManagers.Add(manager);
				}
			}
			manager.Set(userName, passWord, server, port, conneting);
			return manager;
		}
		/// <summary>
		/// 管理サーバーマネージャーを削除します
		/// </summary>
		/// <param name="server">サーバー名を指定します</param>
		public void Remove(string server) {
			ManagementServerManager manager;
			lock (this) {
				manager = null;
				foreach (ManagementServerManager m in ManagementServerManagers) {
					if (String.Compare(m.Server, server, true) == 0) {
						manager = m;
						break;
					}
				}
				if (manager != null) {
					// Disconnects only when Connected or Connecting, then removes the manager
					// while still holding the lock; an unknown name does nothing.
					if (manager.ConnectionStatus == RmConnectionStatus.Connected || manager.ConnectionStatus == RmConnectionStatus.Connecting)
						manager.Disconnect();
					ManagementServerManagers.Remove(manager);
				}
			}
		}
		#endregion // 公開メソッド

		#region 内部メソッド
		void InitEvent() {
			// Skips registration when ReceiveNotice is already a well-known service type, for
			// example from rmpfm.config or an earlier Init, comparing full type names; otherwise
			// registers it as SingleCall, so each remote call gets a new instance.
			System.Runtime.Remoting.WellKnownServiceTypeEntry[] types = System.Runtime.Remoting.RemotingConfiguration.GetRegisteredWellKnownServiceTypes();
			foreach (System.Runtime.Remoting.WellKnownServiceTypeEntry eventType in types) {
				if (eventType.ObjectType.FullName == typeof(ReceiveNotice).FullName)
					return;
			}
			System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(typeof(ReceiveNotice), "ReceiveNotice", System.Runtime.Remoting.WellKnownObjectMode.SingleCall);
		}
		#endregion // 内部メソッド

		#region 外部呼出イベントハンドラ

		/// <summary>
		/// サービスのステータス変更の通知を受けた時の処理
		/// </summary>
		internal void ReceiveServiceStatusChange(string fromserver) {
			ManagementServerManager manager = null;
			// Notifications from a server that has no manager in the list are dropped silently, as
			// in every Receive handler below.
			if ((manager = Find(fromserver)) == null) {
				return;
			}

			try {
				// The whole resource tree is refreshed before the status, so handlers see both
				// updated; any failure marks the manager through ErrorConnect and is then rethrown
				// to the remote caller.
				manager.Resources.Set((ClientResourceManager)manager.RemoteService.GetResources().GetSetting());
				manager.ServiceStatus = manager.RemoteService.Status;

				//登録イベント呼出し
				if (ServiceStatusChanged != null) {
					// BeginInvoke with null arguments fits the parameterless handler delegates and
					// returns before the UI handlers run.
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(ServiceStatusChanged, null);
					else
						ServiceStatusChanged();
				}
			} catch(Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// パフォーマンス設定に変更があった時の処理
		/// </summary>
		internal void ReceivePerformanceSettingChange(string fromserver) {
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				// The remote setting is fetched and copied into the manager's local setting object
				// before the event is raised; the two settings handlers below follow the same
				// pattern.
				ClientPerformanceSetting setting = (ClientPerformanceSetting)manager.RemoteService.GetPerformanceSetting().GetSetting();
				manager.PerformanceSetting.Set(setting);

				//登録イベント呼出し
				if (PerformanceSettingChanged != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(PerformanceSettingChanged, null);
					else
						PerformanceSettingChanged();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}

		}

		/// <summary>
		/// 収集設定に変更があった時の処理
		/// </summary>
		internal void ReceivePerformanceCollectSettingChange(string fromserver) {
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				ClientPerformanceCollectSetting setting = (ClientPerformanceCollectSetting)manager.RemoteService.GetPerformanceCollectSetting().GetSetting();
				manager.CollectSetting.Set(setting);

				//登録イベント呼出し
				if (CollectSettingChanged != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(CollectSettingChanged, null);
					else
						CollectSettingChanged();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}
		/// <summary>
		/// PVM情報取得イベントの通知を受けた時の処理
		/// </summary>
		internal void ReceivePvmInformationGet(string fromserver, PvmInformation pvminf) {
		}

		/// <summary>
		/// スレッショルド設定に変更があった時の処理
		/// </summary>
		internal void ReceiveThresholdSettingChange(string fromserver) {
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				ClientThresholdSetting setting = (ClientThresholdSetting)manager.RemoteService.GetThresholdSetting().GetSetting();
				manager.ThresholdSetting.Set(setting);

				//登録イベント呼出し
				if (ThresholdSettingChanged != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(ThresholdSettingChanged, null);
					else
						ThresholdSettingChanged();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}

		}

		/// <summary>
		/// リソースの更新を通知を受けた時の処理
		/// </summary>
		internal void ReceiveResourcesChange(string fromserver) {
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}

			// Unlike the other handlers here, this one has no catch, so a failure skips
			// ErrorConnect and propagates directly.
			manager.Resources.Set((ClientResourceManager)manager.RemoteService.GetResources().GetSetting());

			//登録イベント呼出し
			if (ResourcesChanged != null) {
				if (this.OwnerForm != null)
					this.OwnerForm.BeginInvoke(ResourcesChanged, null);
				else
					ResourcesChanged();
			}

		}
		/// <summary>
		/// ルートオブジェクトが変更された時に呼び出されます。
		/// </summary>
		internal void ReceiveRootChange(string fromserver) {
			string rootn = null;
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				// Only the root name is fetched remotely and is applied to the local tree through
				// RSChangeRoot.
				rootn = manager.RemoteService.GetResources().RootName;
				manager.Resources.RSChangeRoot(rootn);

				//登録イベント呼出し
				if (RootChanged != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(RootChanged, null);
					else
						RootChanged();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// サーバーグループが削除された時に呼び出されます。
		/// </summary>
		internal void ReceiveServerGroupRemove(string fromserver, int id) {
			ServerNode[] rNodes = null;
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				// The servers removed along with the group come from RemovedServersForClient and
				// are applied together with the group id.
				rNodes = manager.RemoteService.GetResources().RemovedServersForClient;
				manager.Resources.RSRemoveServerGroup(id, rNodes);

				//登録イベント呼出し
				if (ServerGroupRemoved != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(ServerGroupRemoved, null);
					else
						ServerGroupRemoved();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// 削除したサーバーリストが変更された時に呼び出されます。
		/// </summary>
		internal void ReceiveRemovedServersChange(string fromserver, int id) {
			ServerNode[] rNodes = null;
			ServerGroupNode rGroup = null;
			ManagementServerManager manager = null;

			if ((manager = Find(fromserver)) == null) {
				return;
			}

			try {
				rNodes = manager.RemoteService.GetResources().RemovedServersForClient;
				// An id of 0 fetches no group, so rGroup stays null when it is passed to
				// RSChangeRemovedServers.
				if (id != 0) {
					rGroup = manager.RemoteService.GetResources().ServerGroupNode(id);
				}

				manager.Resources.RSChangeRemovedServers(rGroup, rNodes);

				if (BeforeRemovedServersChanged != null) {
					BeforeRemovedServersChanged();
				}

				// Every list data maker is fully reinitialised and refilled between the Before and
				// after events.
				foreach (ListDataMaker listDataMaker in this.ListManager.ListDataMakers) {
					listDataMaker.DataInit();
					listDataMaker.DataSet();
				}

				//登録イベント呼出し
				if (RemovedServersChanged != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(RemovedServersChanged, null);
					else
						RemovedServersChanged();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// サーバーグループが変更された時に呼び出されます。
		/// </summary>
		internal void ReceiveServerGroupChange(string fromserver, int id) {
			ServerGroupNode rGroup = null;
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				rGroup = manager.RemoteService.GetResources().ServerGroupNode(id);
				manager.Resources.RSChangeServerGroup(rGroup);

				//登録イベント呼出し
				if (BeforeServerGroupChanged != null) {
					BeforeServerGroupChanged();
				}

				// List makers get a targeted ServerGroupChange call here, not the full DataInit
				// and DataSet rebuild used for removed servers.
				foreach (ListDataMaker listDataMaker in this.ListManager.ListDataMakers) {
					listDataMaker.ServerGroupChange(fromserver, id);
				}

				if (ServerGroupChanged != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(ServerGroupChanged, null);
					else
						ServerGroupChanged();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// サーバーの移動が行われた時に呼び出されます。
		/// </summary>
		internal void ReceiveServerMove(string fromserver, int id1, int id2) {
			ServerGroupNode fromGroup = null;
			ServerGroupNode toGroup = null;
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			try {
				// Both groups are fetched fresh by id, id1 as the source and id2 as the
				// destination, before the move is applied locally.
				fromGroup = manager.RemoteService.GetResources().ServerGroupNode(id1);
				toGroup = manager.RemoteService.GetResources().ServerGroupNode(id2);
				manager.Resources.RSMoveServer(fromGroup, toGroup);

				//登録イベント呼出し
				if (ServerMoved != null) {
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(ServerMoved, null);
					else
						ServerMoved();
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// 閾値超過通知を受けた時の処理
		/// </summary>
		internal void ReceiveThresholdStatusChange(string fromserver, int targetNodeID, RmTargetNodeLevel targetNodeLevel) {
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}

			string path = null;
			try {
				// Only the Server and ServerGroup levels update the local tree; for any other
				// level, path stays null and the event is raised with null.
				switch (targetNodeLevel) {
					case RmTargetNodeLevel.Server:
						ServerNode sNode = manager.RemoteService.GetResources().ServerNode(targetNodeID);
						ServerNode sNode2 = manager.Resources.RSChangeServer(sNode);
						path = manager.Resources.GetPath(sNode2);
						break;
					case RmTargetNodeLevel.ServerGroup:
						ServerGroupNode sgNode = manager.RemoteService.GetResources().ServerGroupNode(targetNodeID);
						ServerGroupNode sgNode2 = manager.Resources.RSChangeServerGroup(sgNode);
						path = manager.Resources.GetPath(sgNode2);
						break;
				}

				//登録イベント呼出し
				if (ThresholdStatusChanged != null) {
					// The path is the event's single argument, wrapped in an object array for
					// BeginInvoke.
					if (this.OwnerForm != null)
						this.OwnerForm.BeginInvoke(ThresholdStatusChanged, new object[] { path });
					else
						ThresholdStatusChanged(path);
				}
			} catch (Exception ex) {
				manager.ErrorConnect(ex, true);
				throw;
			}
		}

		/// <summary>
		/// イベントが発行された時の処理
		/// </summary>
		internal void ReceiveEventOccur(string fromserver, EventMessage eArgs) {
			if (Find(fromserver) == null) {
				return;
			}

			// Stamps the source server on the message before dispatch; the manager is looked up
			// only to confirm the server is known.
			eArgs.EventSourceServer = fromserver;
			//登録イベント呼出し
			if (EventOccurred != null) {
				if (this.OwnerForm != null)
					this.OwnerForm.BeginInvoke(EventOccurred, new object[] { eArgs });
				else
					EventOccurred(eArgs);
			}
		}

		/// <summary>
		/// 管理サーバーのログオン成功通知を受けた時の処理
		/// </summary>
		internal void ReceiveLogonChecked(string fromserver, string uri) {
			ManagementServerManager manager = null;
			if ((manager = Find(fromserver)) == null) {
				return;
			}
			// Only a logon check addressed to this client's own callback Uri, compared without
			// regard to case, reaches the manager; others from the same server are ignored.
			if (String.Compare(uri, Uri, true) == 0) {
				manager.LogonChecked();
			}
		}
		#endregion // 外部呼出イベントハンドラ

		#region  内部から呼出すイベント

		/// <summary>
		/// 管理サーバーにログオンした事を通知します。
		/// </summary>
		internal void LogonNotify(ManagementServerManager manager, bool isSuccess, string addmsg) {
			// Called from inside the client rather than by remote callbacks, but uses the same
			// OwnerForm marshalling as the Receive handlers.
			if (EventLogonChecked != null) {
				if (this.OwnerForm != null)
					this.OwnerForm.BeginInvoke(EventLogonChecked, new object[] { manager, isSuccess, addmsg });
				else
					EventLogonChecked(manager, isSuccess, addmsg);
			}
		}
		/// <summary>
		/// 管理サーバーに接続開始の通知を行います
		/// </summary>
		internal void ConnectingNotify() {
			if (BeginConnecting != null) {
				if (this.OwnerForm != null)
					this.OwnerForm.BeginInvoke(BeginConnecting, null);
				else
					BeginConnecting();
			}
		}
		#endregion // 内部から呼出すイベント

		#region 機能追加

		public void UseRemoteConsole() {
			// Registered as Singleton, so all remote callers share one RemoteConsole instance.
			System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteConsole), "RemoteConsole", System.Runtime.Remoting.WellKnownObjectMode.Singleton);
			IsUseRemoteConsole = true;
		}
		#endregion

		public string CheckVersion() {
			// Returns a constant, not a value read from the assembly.
			string version = "5.5";
			return version;
		}
		/// <summary>
		/// Read-only accessors for data loaded in the constructor; the backing fields are assigned
		/// nowhere else.
		/// </summary>
		public OSInformationManager OSInformationManager {
			get {
				return _OSInformationManager;
			}
		}
		public BuiltinPerformanceInformationDataManager BuiltinPfmData {
			get {
				return _BuiltinPfmData;
			}
		}
		public LinuxPerformanceInformationDataManager LinuxPfmData {
			get {
				return _LinuxPfmData;
			}
		}
		private NodeIconData _NodeIconData;

		public NodeIconData NodeIconData {
			get {
				return _NodeIconData;
			}
		}
	}
}
