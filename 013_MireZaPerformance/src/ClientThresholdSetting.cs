/*
 * Holds a client's threshold methods and the targets that reference them, and synchronizes them
 * with a management server. Refresh pulls a setting through ManagementServerManager.RemoteService
 * and merges it into this instance with Set, while SetSetting pushes a setting back without
 * touching local state. Targets keep a Method reference, so Set, Copy and SetMethod update methods
 * in place or relink targets to the local method with the same ID. AddTarget and AddMethod
 * validate against the current lists before inserting. Every access to the two internal lists
 * happens under lock(this), and public getters hand out snapshot lists.
 */
namespace MireZa.Performance
{
	using System;
	using System.Xml.Serialization;
	using System.Collections;
	using System.Resources;

	/// <summary>
	/// クライアントのしきい値設定を格納するクラスです
	/// </summary>
	[Serializable()]
	public class ClientThresholdSetting
	{
		/// <summary>
		/// Each element is a ThresholdTarget whose Method should point at an entry of
		/// _ClientThresholdMethods in this same instance.
		/// </summary>
		ArrayList _ClientThresholdTargets;
		ArrayList _ClientThresholdMethods;
		/// <summary>
		/// Excluded from runtime serialization, so a deserialized instance has this field null
		/// until it is assigned.
		/// </summary>
		[NonSerialized()]
		public ManagementServerManager ManagementServerManager;

		/// <summary>
		/// コンストラクタは、この型のインスタンスを初期化します
		/// </summary>
		/// <param name="manager">管理サーバ管理</param>
		public ClientThresholdSetting(ManagementServerManager manager)
		{
			_ClientThresholdTargets = new ArrayList();
			_ClientThresholdMethods = new ArrayList();
			ManagementServerManager = manager;
		}

		/// <summary>
		/// An instance built here has no manager, so Refresh and SetSetting need
		/// ManagementServerManager assigned before they are called.
		/// </summary>
		public ClientThresholdSetting()
		{
			_ClientThresholdTargets = new ArrayList();
			_ClientThresholdMethods = new ArrayList();
			ManagementServerManager = null;
		}

		/// <summary>
		/// インスタンスが保持するオブジェクト一覧が格納されたArrayListを返します
		/// </summary>
		public ArrayList ClientThresholdTargets
		{
			get
			{
				// Copies the references into a new list under the lock, so callers can iterate or
				// modify the returned list without affecting this setting, though the target
				// objects themselves are shared.
				ArrayList targets = new ArrayList();
				lock (this)
				{
					foreach (ThresholdTarget target in _ClientThresholdTargets)
					{
						targets.Add(target);
					}
				}
				return targets;
			}
		}

		/// <summary>
		/// インスタンスが保持するオブジェクト一覧が格納されたArrayListを返します
		/// </summary>
		public ArrayList ClientThresholdMethods
		{
			get
			{
				ArrayList methods = new ArrayList();
				lock (this)
				{
					foreach (ThresholdMethod method in _ClientThresholdMethods)
					{
						methods.Add(method);
					}
				}
				return methods;
			}
		}

		/// <summary>
		/// サーバからデータを Refresh する
		/// </summary>
		public void Init()
		{
			Refresh();
		}

		/// <summary>
		/// 最新のクライアントしきい値設定を取得します
		/// </summary>
		public void Refresh()
		{
			ClientThresholdSetting setting = null;
			try
			{

				ThresholdSettingInterface thredhold = ManagementServerManager.RemoteService.GetThresholdSetting();
				setting = (ClientThresholdSetting)thredhold.GetSetting();
			}
			catch (Exception e)
			{
				// Reports the failure through the manager and rethrows, so Set is skipped and the
				// local lists stay as they were.
				ManagementServerManager.ErrorConnect(e, true);
				throw;
			}

			// Merges rather than replaces, so objects already held by callers stay valid and are
			// updated in place.
			Set(setting);
		}

		/// <summary>
		/// サーバ側データクライアント設定値を更新する
		/// </summary>
		public void SetSetting(ClientThresholdSetting setting)
		{
			try
			{
				ThresholdSettingInterface thredhold = ManagementServerManager.RemoteService.GetThresholdSetting();
				// Only sends the setting to the server; this instance's lists are not changed
				// until the next Refresh or Set.
				thredhold.SetSetting(setting);
			}
			catch (Exception e)
			{
				ManagementServerManager.ErrorConnect(e, true);
				throw;
			}
		}

		/// <summary>
		/// しきい値のコピーを返します。
		/// </summary>
		public ClientThresholdSetting Copy()
		{
			ClientThresholdSetting setting = new ClientThresholdSetting(ManagementServerManager);

			lock (this)
			{
				// Methods are copied first so that each copied target can be relinked to the copy
				// of its method instead of the original.
				foreach (ThresholdMethod method in _ClientThresholdMethods)
				{
					setting._ClientThresholdMethods.Add(method.Copy());
				}
				foreach (ThresholdTarget target in _ClientThresholdTargets)
				{
					// Looks up by method ID in the new setting; a target whose method ID has no
					// copied counterpart is left out of the copy.
					ThresholdMethod method = setting.GetMethod(target.Method.ID);
					if (method != null)
					{
						ThresholdTarget newTarget = target.Copy();
						newTarget.Method = method;
						setting._ClientThresholdTargets.Add(newTarget);
					}
				}
			}
			return setting;
		}

		/// <summary>
		/// 指定されたターゲットをインスタンスが保持するターゲットの部へ追加します。
		/// </summary>
		/// <param name="target">追加するターゲット</param>
		public void AddTarget(ThresholdTarget target)
		{
			lock (this)
			{
				// Both checks run before the insert, so a throwing check leaves the list
				// unchanged.
				target.ErrorCheck();
				TargetErrorCheck(target);
				_ClientThresholdTargets.Add(target);
			}
		}
		/// <summary>
		/// 指定したメソッドをインスタンスが保持するメソッドの部へ追加します。
		/// </summary>
		/// <param name="method">追加するメソッド</param>
		public void AddMethod(ThresholdMethod method)
		{
			lock (this)
			{
				// MethodErrorCheck also re-validates every target that uses this method name
				// against the candidate method.
				method.ErrorCheck();
				MethodErrorCheck(method);
				_ClientThresholdMethods.Add(method);
			}
		}

		/// <summary>
		/// 指定したターゲットをインスタンスが保持するターゲットの部から削除します。
		/// </summary>
		/// <param name="target">削除するターゲット</param>
		public void RemoveTarget(ThresholdTarget target)
		{
			lock (this)
			{
				_ClientThresholdTargets.Remove(target);
			}
		}
		/// <summary>
		/// 指定したメソッドをインスタンスが保持するメソッドの部から削除します。
		/// </summary>
		/// <param name="method">削除するメソッド</param>
		public void RemoveMethod(ThresholdMethod method)
		{
			lock (this)
			{
				_ClientThresholdMethods.Remove(method);
				// Matching targets are collected first and removed afterwards, because removing
				// from an ArrayList while enumerating it throws InvalidOperationException.
				ArrayList targets = new ArrayList();
				foreach (ThresholdTarget target in _ClientThresholdTargets)
				{
					// Targets are matched by method name rather than by object, so any target
					// whose method has the same name is removed too.
					if (target.Method.MethodName == method.MethodName)
					{
						targets.Add(target);
					}
				}
				foreach (ThresholdTarget target in targets)
				{
					_ClientThresholdTargets.Remove(target);
				}
			}
		}
		/// <summary>
		/// メソッドの名前、対応するノードのタイプ、対応するノードのIDから一致するターゲットおブジェクトを返します。
		/// </summary>
		/// <param name="methodName">メソッド名</param>
		/// <param name="nodeID">対応するノードID</param>
		/// <param name="nodeType">対応するノードタイプ</param>
		public ThresholdTarget GetTarget(string methodName, int nodeID, TargetNodeType nodeType)
		{
			lock (this)
			{
				foreach (ThresholdTarget target in _ClientThresholdTargets)
				{
					// Only the argument is trimmed; stored names are compared as they are, and a
					// null methodName throws NullReferenceException.
					if (target.Method.MethodName == methodName.Trim()
						&& target.NodeID == nodeID
						&& target.NodeType == nodeType)
					{
						return target;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 指定したIDにより検索したターゲットオブジェクトを返します。
		/// </summary>
		/// <param name="id">検索対象のID</param>
		public ThresholdTarget GetTarget(int id)
		{
			lock (this)
			{
				foreach (ThresholdTarget target in _ClientThresholdTargets)
				{
					if (target.ID == id)
					{
						return target;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 指定した名前により検索したメソッドオブジェクトを返します。
		/// </summary>
		/// <param name="methodName">検索対象の名前</param>
		public ThresholdMethod GetMethod(string methodName)
		{
			lock (this)
			{
				foreach (ThresholdMethod method in _ClientThresholdMethods)
				{
					if (method.MethodName == methodName.Trim())
					{
						return method;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// 指定したIDにより検索したメソッドオブジェクトを返します。
		/// </summary>
		/// <param name="id">検索対象のID</param>
		public ThresholdMethod GetMethod(int id)
		{
			lock (this)
			{
				foreach (ThresholdMethod method in _ClientThresholdMethods)
				{
					if (method.ID == id)
					{
						return method;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// 指定された設定の内容でメソッド、ターゲットを更新します
		/// </summary>
		/// <param name="setting">反映するクライアントしきい値設定</param>
		public void Set(ClientThresholdSetting setting)
		{
			ArrayList addmethod;
			ArrayList delmethod;
			ArrayList addtarget;
			ArrayList deltarget;
			lock (this)
			{
				addmethod = new ArrayList();
				delmethod = new ArrayList();
				// Starts by assuming every current method is deleted and every incoming one is
				// new, then strikes pairs with equal IDs from both lists; for example current IDs
				// {1,2} and incoming {2,3} update 2 in place, remove 1 and add 3.
				foreach (ThresholdMethod method in _ClientThresholdMethods) // 削除リストに設定
				{
					delmethod.Add(method);
				}
				foreach (ThresholdMethod method in setting._ClientThresholdMethods) // 追加リストに設定
				{
					addmethod.Add(method);
				}
				foreach (ThresholdMethod newmethod in setting._ClientThresholdMethods)
				{
					foreach (ThresholdMethod oldmethod in _ClientThresholdMethods)
					{
						// Updating the existing object with Set keeps its identity, so targets
						// that reference it continue to point at a live method.
						if (newmethod.ID == oldmethod.ID) 	// 既存のIDがあれば設定を｢変更｣毎回コピーする
						{
							oldmethod.Set(newmethod);
							delmethod.Remove(oldmethod);	// 削除リストから既存のメソッドを除く
							addmethod.Remove(newmethod);	// 追加リストから既存のメソッドを除く
							break;
						}
					}
				}
				// Removal and addition are done after the matching loop so the list is not
				// modified while it is enumerated.
				foreach (ThresholdMethod method in delmethod) // 削除されたメソッドを削除
				{
					_ClientThresholdMethods.Remove(method);
				}
				foreach (ThresholdMethod method in addmethod) // 新規メソッドを追加
				{
					_ClientThresholdMethods.Add(method);
				}

				addtarget = new ArrayList();
				deltarget = new ArrayList();
				foreach (ThresholdTarget target in _ClientThresholdTargets)
				{
					deltarget.Add(target);
				}
				foreach (ThresholdTarget target in setting._ClientThresholdTargets)
				{
					addtarget.Add(target);
				}
				// Methods are merged before targets so that GetMethod below sees the final method
				// list; GetMethod takes the same lock again, which Monitor allows on the same
				// thread.
				foreach (ThresholdTarget newtarget in setting._ClientThresholdTargets)
				{
					foreach (ThresholdTarget oldtarget in _ClientThresholdTargets)
					{
						if (newtarget.ID == oldtarget.ID)
						{
							addtarget.Remove(newtarget);
							// If the incoming target's method ID no longer exists locally, the old
							// target stays in deltarget and is removed.
							ThresholdMethod newMethod = GetMethod(newtarget.Method.ID);
							if (newMethod == null)
							{
								break;
							}
							deltarget.Remove(oldtarget);
							newtarget.Method = newMethod;
							oldtarget.Set(newtarget);
							break;
						}
					}
				}
				// Incoming targets are relinked to the local method with the same ID; those whose
				// method is missing go to deltarget, where removing an object not in the list does
				// nothing.
				foreach (ThresholdTarget target in addtarget)
				{
					ThresholdMethod newMethod = GetMethod(target.Method.ID);
					if (newMethod == null)
					{
						deltarget.Add(target);
					}
					else
					{
						target.Method = newMethod;
						_ClientThresholdTargets.Add(target);
					}
				}
				foreach (ThresholdTarget target in deltarget)
				{
					_ClientThresholdTargets.Remove(target);
				}
			}
		}
		/// <summary>
		/// 指定したメソッドをインスタンスが保持するメソッドの部へ追加した際に実際に設定に矛盾がないかを調べます
		/// </summary>
		/// <param name="method">検査対象ターゲット</param>
		public void MethodErrorCheck(ThresholdMethod method)
		{
			lock (this)
			{
				// Method names must be unique; another entry with the same name that is not Equals
				// to the candidate causes a rejection.
				foreach (ThresholdMethod savedmethod in _ClientThresholdMethods)
				{
					if (!method.Equals(savedmethod) && method.MethodName == savedmethod.MethodName)
					{
						throw new ClientThresholdSettingException(String.Format(RmClient.ErrThresholdMethodAlreadyExist, method.MethodName));
					}
				}
				// Runs ErrorCheck on a copy linked to the candidate method, so existing targets
				// are validated against the new method values without being changed.
				foreach (ThresholdTarget target in _ClientThresholdTargets)
				{
					if (target.Method.MethodName == method.MethodName)
					{
						ThresholdTarget newtarget = target.Copy();
						newtarget.Method = method;
						newtarget.ErrorCheck();
					}
				}
			}
		}
		/// <summary>
		/// 指定したターゲットをインスタンスが保持するターゲットの部へ追加した際に実際に設定に矛盾がないかを調べます
		/// </summary>
		/// <param name="target">検査対象ターゲット</param>
		public void TargetErrorCheck(ThresholdTarget target)
		{
			lock (this)
			{
				foreach (ThresholdTarget savedtarget in _ClientThresholdTargets)
				{
					// Targets of different methods never conflict.
					if (target.Method.MethodName != savedtarget.Method.MethodName)
					{
						continue;
					}

					// A target on all nodes is only compared with other all-node targets, and a
					// target on a single node or group is never compared with an all-node target.
					if (target.NodeType == TargetNodeType.AllNodes
						&& savedtarget.NodeType != TargetNodeType.AllNodes)
					{
						continue;
					}

					if (target.NodeType != TargetNodeType.AllNodes
						&& savedtarget.NodeType == TargetNodeType.AllNodes)
					{
						continue;
					}

					// An identical name, node ID and node type is a duplicate.
					if (target.Method.MethodName == savedtarget.Method.MethodName
						&& target.NodeID == savedtarget.NodeID
						&& target.NodeType == savedtarget.NodeType)
					{
						throw new ClientThresholdSettingException(RmClient.ErrThresholdTargetAlreadyExist);
					}
					// Otherwise both targets are expanded to concrete nodes and any shared node ID
					// is a conflict; for example a saved group target whose group holds nodes 5
					// and 7 conflicts with a new user target that resolves to node 7.
					ArrayList savedTargetNode = GetTargetNode(savedtarget);
					ArrayList targetTargetNode = GetTargetNode(target);
					foreach (Node savedNode in savedTargetNode)
					{
						foreach (Node targetNode in targetTargetNode)
						{
							if (savedNode.ID == targetNode.ID)
							{
								throw new ClientThresholdSettingException(RmClient.ErrThresholdTargetAlreadyExist);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// 指定したターゲットの対応するノードの一覧を返します
		/// </summary>
		/// <param name="target">ターゲットオブジェクト</param>
		private ArrayList GetTargetNode(ThresholdTarget target)
		{
			ArrayList nodes = new ArrayList();
			Node node = null;
			try
			{
				// Any exception from the lookup yields an empty list, so an unresolved target
				// cannot conflict by node overlap.
				node = ManagementServerManager.Resources.Find(target.NodeLevel, target.NodeID);
			}
			catch
			{
				return nodes;
			}
			// A user or all-node target stands for the node found itself.
			if (target.NodeType == TargetNodeType.User || target.NodeType == TargetNodeType.AllNodes)
			{
				nodes.Add(node);
			}
			// A group target expands to the group's child nodes; other node types produce an empty
			// list.
			if (target.NodeType == TargetNodeType.Group)
			{
				ServerGroupNode group = (ServerGroupNode)node;
				foreach (Node sortednode in group.Nodes)
				{
					nodes.Add(sortednode);
				}
			}
			return nodes;
		}
		/// <summary>
		/// 指定したメソッドを同名の指定したメソッドに置き換え、ターゲットが矛盾していないかを調べる。矛盾した場合は戻す
		/// </summary>
		/// <param name="oldMethod">置き換えられるメソッドオブジェクト</param>
		/// <param name="newMethod">置き換えるメソッドオブジェクト</param>
		public void SetMethod(ThresholdMethod oldMethod, ThresholdMethod newMethod)
		{
			// The method is changed in place so targets see the new values; if validation fails
			// the saved copy is written back and the exception is rethrown.
			ThresholdMethod tmpMethod = oldMethod.Copy();
			oldMethod.Set(newMethod);
			try
			{
				MethodErrorCheck(oldMethod);
			}
			catch
			{
				oldMethod.Set(tmpMethod);
				throw;
			}
		}
	}
}
