/*
 * Turns one incoming resource event into the list of policy actions to run, then wraps them in a
 * Job. DoAnalysis finds what the event targets: a machine, a server group, a manager or a custom
 * object. It collects the policies that apply to that target. getActionOrderFromPolicy matches the
 * event against each policy's settings and builds ActionOrders through makeOrderParams. When a
 * compound-event policy must wait, it throws PoliclyAnalyzeWaitingException and keeps its progress
 * in fields, so a later DoAnalysis call on the same instance resumes. DoAnalysis then checks the
 * machine's statuses and AS lock, and only if all pass does MakeJob return a Job.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using SystemProvisioning;
using ZenvoNor;
using ZenvoNor.AS.BaseClass;
using ZenvoNor.ActionSequence;
using ZenvoNor.DataAccess;
using ZenvoNor.Launcher;
using ZenvoNor.InstanceCache;
using ZenvoNor.Model;
using ZenvoNor.Report;

using Machine = ZenvoNor.Model.Machine;
using ServerGroup = ZenvoNor.Model.ServerGroup;
using Manager = ZenvoNor.Model.Manager;
using Policy = ZenvoNor.Model.Policy;
using CustomObject = ZenvoNor.Model.CustomObject;
using ServerDefinition = ZenvoNor.Model.ServerDefinition;
using PolicyParametersTypeString = ZenvoNor.DataAccess.Policy.PolicyParametersTypeString;

#endregion

/// <summary>
///   Job生成クラス
/// </summary>
/// <remarks>
///   発生したResourceEventをチェックし
///   そのResourceEvent運用に対してJobの生成を行う
/// </remarks>
namespace ZenvoNor.Core
{
	//----------------------------------------------------------------------
	//    Policyと比較するResourceEventを解析するするクラス
	//----------------------------------------------------------------------
	#region ResourceEventAnalyzer

	/// <summary>
	///   ResourceEventを解析するクラス(同アクションのイベントをまとめる)
	/// </summary>
	internal class ResourceEventAnalyzer
	{
		#region メンバー変数

		/// <summary>
		/// Only the constructor adds to this list, so every method works on element 0 as the event
		/// under analysis.
		/// </summary>
		private List<ResourceEvent> resourceEvents = new List<ResourceEvent>();
		private List<EventHistory> eventHistoryList = new List<EventHistory>();
		/// <summary>
		/// Names of policies that came from a manager; this class only adds to it.
		/// </summary>
		private List<string> managerPolicyGroup = new List<string>();
		/// <summary>
		/// Filled only when DoAnalysis finds it empty. A resumed call after a waiting exception
		/// reuses these policies and skips resolving the target again.
		/// </summary>
		private List<Policy> policys = new List<Policy>();
		/// <summary>
		/// Caches DataAccess.Policy.EnumerateOrder results per policy Identifier, so repeated or
		/// resumed analyses do not read the settings again.
		/// </summary>
		private Dictionary<Guid, Dictionary<PolicySetting, PolicyActionOrder[]>> policyTableList =
			new Dictionary<Guid, Dictionary<PolicySetting, PolicyActionOrder[]>>();
		/// <summary>
		/// Set either from a group-targeted event or from the running group of a machine. Used for
		/// the Group parameter and, as a full path, for the Report ResourceGroupName parameter.
		/// </summary>
		private ServerGroup resourceGroupModel = null;
		private String resourceGroup = null;
		/// <summary>
		/// Set true only when the target is a managed machine. It is reported to callers only
		/// together with useAsLock.
		/// </summary>
		private bool useLock = false;
		/// <summary>
		/// Cleared at the start of each DoAnalysis. makeOrderParams sets it while building
		/// Escalation actions that do not declare the NotLocked constraint, or whose attribute
		/// lookup fails.
		/// </summary>
		private bool useAsLock = false;
		/// <summary>
		/// Name of the first policy that supplied a Report action. It is not reset between
		/// analyses.
		/// </summary>
		private string reportPolicyName = null;
		/// <summary>
		/// Filled only for manager-targeted events. It is taken from the host name, else the IP
		/// address, else the manager's ToString.
		/// </summary>
		private string resourceManagerName = null;
		/// <summary>イベントアクションの配列を格納するためのフィールド</summary>
		private ActionOrder[] actions = null;

		/// <summary>時間取得間隔</summary>
		private DateTime machineDataGetTime = DateTime.MinValue;

		/// <summary>
		/// When true, a machine event also picks up its manager's policy. That policy is added
		/// before the machine's own, so it is matched first.
		/// </summary>
		private bool enableManagerPolicyAtMachinEvent = false;

		/// <summary>
		/// Holds the last reason no action was taken. It is cleared at the start of each
		/// DoAnalysis.
		/// </summary>
		private string noActionMessage = null;
		private string doActionMessage = null;

		/// <summary>
		/// Re-read before the status checks, while machineWhenHappened keeps the first read. This
		/// lets suppression rules apply both to the state when the event arrived and to the current
		/// state.
		/// </summary>
		private Machine machine = null;
		private Machine machineWhenHappened = null;

		/// <summary>
		/// Start of the compound-event window. It is set from the event's Detail.Time, or from the
		/// history AcceptDate when available, and also used to work out elapsed time on resume.
		/// </summary>
		private DateTime checkTime = DateTime.UtcNow;
		private ServerGroup group = null;
		/// <summary>
		/// Seconds of waiting already counted against a policy's wait time. It is kept across
		/// resumed analyses.
		/// </summary>
		private int totalSleepTime = 0;
		/// <summary>
		/// Becomes true when a waiting exception is thrown. Afterwards it suppresses repeated logs
		/// and sleep-counter increments, and selects the resume path.
		/// </summary>
		private bool afterPoliclyAnalyzeWaitingException = false;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="item">解析する対象のResourceEvent</param>
		public ResourceEventAnalyzer(ResourceEvent item, EventHistory eh)
		{
			// The event and its history are stored at matching index 0. eh may be null;
			// getActionOrderFromPolicy checks it before using AcceptDate.
			resourceEvents.Add(item);
			eventHistoryList.Add(eh);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage(
			"Naming", "CA1702:UseCompoundWords", MessageId="UseLock")]
		public bool UseLock
		{
			// Yields true only when both useLock and useAsLock are set. Reading it while useAsLock
			// is false also clears useLock, and only the target-resolution branch of DoAnalysis
			// sets useLock again.
			get
			{
				if (!useAsLock) useLock = false;
				return useLock;
			}
		}

		public bool EnableManagerPolicyAtMachinEvent
		{
			get { return enableManagerPolicyAtMachinEvent; }
			set { enableManagerPolicyAtMachinEvent = value; }
		}

		#region Jobを生成

		/// <summary>
		/// Jobを生成する
		/// </summary>
		public Job MakeJob()
		{
			// The actions field is assigned only after every check in DoAnalysis passes. A
			// rejected or failed analysis therefore gives null here rather than an empty Job.
			if (actions == null) return null;
			if (actions.Length == 0) return null;
			return new Job(resourceEvents.ToArray(), actions);
		}
		#endregion

		#region ManagementLog登録

		/// <summary>
		/// Writes one management-log entry per event that has an event number. Errors are logged
		/// and swallowed so that logging cannot abort the analysis.
		/// </summary>
		private void PutManagementLog(EventHistoryLevel logLevel, string msg)
		{
			try
			{
				foreach (ResourceEvent item in resourceEvents)
				{
					if (!String.IsNullOrEmpty(item.EventNumber))
					{
						ManagementLog.InformationLog(item.EventNumber, logLevel, msg);
					}
				}
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
			}
		}

		#endregion // ManagementLog登録

		#region No Action Message

		public string NoActionMessage
		{
			get
			{
				return noActionMessage;
			}
		}

		public string DoActionMessage
		{
			get
			{
				return doActionMessage;
			}
		}


		/// <summary>
		/// No Actionメッセージを作成するメソッド
		/// </summary>
		private void setNoActionMessage(string msg)
		{
			// Logs the change from the previous message to the new one for each numbered event,
			// e.g. "[E1] ->Unmanaged" on the first call, and then replaces the stored message.
			try
			{
				foreach (ResourceEvent item in resourceEvents)
				{
					if (!String.IsNullOrEmpty(item.EventNumber))
					{
						ResourceEventListener.Logger(DLevel.WARN,
							String.Format(CultureInfo.CurrentCulture, "[{0}] {1}->{2}", item.EventNumber, noActionMessage, msg));
					}
				}
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
			}
			noActionMessage = msg;
		}

		/// <summary>
		/// Do Actionメッセージを作成するメソッド
		/// </summary>
		private void setDoActionMessage(string msg)
		{
			// Same pattern as setNoActionMessage, but for the message recorded when a compound
			// condition is met.
			try
			{
				foreach (ResourceEvent item in resourceEvents)
				{
					if (!String.IsNullOrEmpty(item.EventNumber))
					{
						ResourceEventListener.Logger(DLevel.WARN,
							String.Format(CultureInfo.CurrentCulture, "[{0}] {1}->{2}", item.EventNumber, doActionMessage, msg));
					}
				}
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
			}
			doActionMessage = msg;
		}

		#endregion
		/// <summary>
		/// デバイスイベントかどうかを判別するメソッド
		/// </summary>
		private bool isDeviceEvent()
		{
			// An event counts as a device event only when it carries a target device with a
			// non-null IP.
			if (resourceEvents[0].TargetDevice != null && resourceEvents[0].TargetDevice.Ip != null) return true;
			return false;
		}
		#region 解析

		/// <summary>
		/// 解析メソッド
		/// </summary>
		/// <remarks>
		///	解析要求のResourceEventが入ったとき呼ばれる
		///    
		///    自分のリストに入っているPolicyとResourceEventを比較し
		///    Policyの条件に合致したならばそのPolicyについているActionListを取得し
		///    Jobを作り実行する
		/// </remarks>
		public void DoAnalysis()
		{
			// Both messages are cleared so that a resumed call reports only reasons from this
			// pass.
			noActionMessage = null;
			doActionMessage = null;

			Policy curPolicy = null;
			List<Policy> restPolicy = null;
			// Reset so that the lock requirement reflects only the actions built by
			// makeOrderParams in this pass.
			useAsLock = false;

			// 同じイベントのみのはずなので、解析はpolicys=0
			try
			{
				// True on the first call, and also on any call where no policy was found before.
				// After a waiting exception the list is non-empty, so the stored machine and group
				// are reused.
				if (policys.Count == 0)
				{
					// The target Guid is tried as a machine first. A group lookup happens only
					// when no machine matches.
					machine = GuidToMachine(resourceEvents[0].Target.Guid);
					group = null;
					if (machine == null)
					{
						group = GuidToGroup(resourceEvents[0].Target.Guid);
					}
					machineDataGetTime = DateTime.UtcNow;
					// Keeps the state at event arrival, used for the Off, Partial and maintenance
					// checks below.
					machineWhenHappened = machine;

					if (machine != null)
					{
						ResourceEventListener.Logger(DLevel.INFO,
							String.Format(CultureInfo.CurrentCulture, "[{0}] machine({1})  Managed[{2}]  Execute[{3}]  EventPolicy[{4}]  Maintenance[{5}]  Running[{6}]",
							resourceEvents[0].EventNumber,
								machine.Name,
								machine.ManagedStatus.ToString(),
								machine.ExecuteStatus.ToString(),
								machine.EventPolicyStatus.ToString(),
								machine.MaintenanceStatus.ToString(),
								machine.RunningStatus.ToString()));

						// An unmanaged machine ends the analysis at once, leaving actions null.
						if (machine.ManagedStatus != ManagedStatus.Managed)
						{
							setNoActionMessage(Resource.TargetUnmanaged);
							return;
						}

						useLock = true;

						ResourceEventListener.Logger(DLevel.DEBUG,
							String.Format(CultureInfo.CurrentCulture, "[{0}] ResourceEvent's machine is {1} ({2})",
							resourceEvents[0].EventNumber,
								machine.Name, machine.UnitName)
							);


						// The manager policy is added first. Since matching stops at the first
						// matching setting, it takes precedence over machine policies.
						if (enableManagerPolicyAtMachinEvent)
						{
							Manager manager = GuidToManager(machine);
							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture, "[{0}] ResourceEvent's Manager Type is {1}",
								resourceEvents[0].EventNumber,
									manager == null ? "(none)" : manager.Type.ToString())
								);

							curPolicy = manager == null ? null : getPolicyFromManager(manager);
							if (curPolicy != null)
							{
								ResourceEventListener.Logger(DLevel.INFO,
									String.Format(CultureInfo.CurrentCulture, "[{0}] Policy(manager) is {1}",
									resourceEvents[0].EventNumber,
									curPolicy.Name)
							);

								policys.Add(curPolicy);
								managerPolicyGroup.Add(curPolicy.Name);
							}
						}

						// May be null, e.g. when the machine is not running and no BMC monitoring
						// policy is configured.
						restPolicy = getPolicyFromMachine(machine);
						if (restPolicy != null && restPolicy.Count != 0)
						{
							foreach (Policy policy in restPolicy)
							{
								ResourceEventListener.Logger(DLevel.INFO,
									String.Format(CultureInfo.CurrentCulture, "[{0}] Policy(machine) is {1}",
									resourceEvents[0].EventNumber,
									policy.Name)
									);

								policys.Add(policy);
							}
						}
					}
					else if (group != null)
					{
						// Group targets never request the machine lock.
						resourceGroupModel = group;
						resourceGroup = DataAccess.ServerGroup.GetFullPath(group);
						useLock = false;
						ResourceEventListener.Logger(DLevel.INFO,
							String.Format(CultureInfo.CurrentCulture, "[{0}] ResourceEvent's group is {1}",
							resourceEvents[0].EventNumber,
								resourceGroup)
							);

						restPolicy = getGroupPolicy(group);
						if (restPolicy != null && restPolicy.Count != 0)
						{
							foreach (Policy policy in restPolicy)
							{
								ResourceEventListener.Logger(DLevel.INFO,
									String.Format(CultureInfo.CurrentCulture, "[{0}] Policy(group) is {1}",
									resourceEvents[0].EventNumber,
									policy.Name)
									);

								policys.Add(policy);
							}
						}
					}
					else
					{
						// No machine or group matched, so the same Guid is tried as a manager.
						Manager mn = DataAccess.Manager.Read(resourceEvents[0].Target.Guid);
						if (mn != null)
						{
							if (!string.IsNullOrEmpty(mn.HostName))
								resourceManagerName = mn.HostName;
							else if (mn.IpAddress != null)
								resourceManagerName = mn.IpAddress.ToString();
							else
								resourceManagerName = mn.ToString();

							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture,
								"[{0}] ResourceEvent's manager is {1} : HostName({2}) Ip({3}) [{4}]",
								resourceEvents[0].EventNumber,
								mn.Type.ToString(), mn.HostName, mn.IpAddress, mn.Description)
								);
							// Adds the manager's policy if it has one. Like the machine case, it
							// is recorded in managerPolicyGroup.
							curPolicy = getPolicyFromManager(mn);
							if (curPolicy != null)
							{
								ResourceEventListener.Logger(DLevel.INFO,
									String.Format(CultureInfo.CurrentCulture, "[{0}] Policy(manager) is {1}",
									resourceEvents[0].EventNumber,
									curPolicy.Name)
									);

								policys.Add(curPolicy);
								managerPolicyGroup.Add(curPolicy.Name);
							}
						}
						else
						{
							// CustomObject
							CustomObject co = GuidToCustomObject(resourceEvents[0].Target.Guid);
							// Last fallback is a custom object. If it is not one either, policys
							// stays empty and the analysis produces no actions.
							if (co != null)
							{
								// The managed status depends on both the custom object and the
								// event's target device model.
								if (CustomObjectManagement.GetCustomObjectManagedStatus(co, resourceEvents[0].TargetDevice.TargetModel) != ManagedStatus.Managed)
								{
									setNoActionMessage(Resource.TargetUnmanaged);
									return;
								}
								foreach (Policy policy in co.Policies)
								{
									ResourceEventListener.Logger(DLevel.INFO,
										String.Format(CultureInfo.CurrentCulture, "[{0}] Policy(CustomObject) is {1}",
										resourceEvents[0].EventNumber,
										policy.Name)
									);

									policys.Add(policy);
								}

								if (resourceEvents[0].Detail != null)
								{
									// Updates the custom object's hardware status from the event
									// severity. This happens before any policy matching, so it
									// does not depend on whether actions are produced.
									CustomObjectManagement.UpdateCustomObectHardwareStatus(resourceEvents[0].Detail.Severity, co, resourceEvents[0].TargetDevice.TargetModel);
								}
							}
						}
					}
				}

				// This local shadows the actions field. The field is assigned only at the end,
				// after every status check passes.
				ActionOrder[] actions = getActionOrderFromPolicy(policys.ToArray());
				if (actions == null || actions.Length < 1)
				{
					return;
				}
				if (machine != null)
				{
					// A resumed call after a waiting exception always exceeds one second here, so
					// the machine is read again before the checks.
					if (DateTime.UtcNow.Subtract(machineDataGetTime) > new TimeSpan(0, 0, 1))
					{
						// メモリ上のマシンの状態を更新する
						// GUIからのステータス設定を即時反映するため
						machine = GuidToMachine(resourceEvents[0].Target.Guid);
						ResourceEventListener.Logger(DLevel.INFO,
							String.Format(CultureInfo.CurrentCulture, "[{0}] machine({1})  Managed[{2}]  Execute[{3}]  EventPolicy[{4}]  Maintenance[{5}]  Running[{6}]",
							resourceEvents[0].EventNumber,
								machine.Name,
								machine.ManagedStatus.ToString(),
								machine.ExecuteStatus.ToString(),
								machine.EventPolicyStatus.ToString(),
								machine.MaintenanceStatus.ToString(),
								machine.RunningStatus.ToString()));
					}

					// Checks the managed status again on the current read, since the first read
					// may be stale.
					if (machine.ManagedStatus != ManagedStatus.Managed)
					{
						ResourceEventListener.Logger(DLevel.INFO,
							String.Format(CultureInfo.CurrentCulture, "[{0}] ManagedStatus(now) is not Managed",
							resourceEvents[0].EventNumber)
							);

						setNoActionMessage(Resource.TargetUnmanaged);
						return;
					}

					// 現在のマシンのステータス
					switch (machine.EventPolicyStatus)
					{
						// Under Off, every event except power-on and power-off is suppressed.
						case EventPolicyStatus.Off:
							if (checkOff(resourceEvents[0]))
							{
								setNoActionMessage(Resource.TargetEventPolicyOff);
								return;
							}
							break;
						// Under Partial, only down-type events listed in checkPartial are
						// suppressed.
						case EventPolicyStatus.Partial:
							if (checkPartial(resourceEvents[0]))
							{
								setNoActionMessage(Resource.TargetPartial);
								return;
							}
							break;
					}

					// Applies the Off or Partial rule that was in force when the event arrived,
					// even if the status has since changed. For example, Off then and On now still
					// suppresses non-power events.
					if (machineWhenHappened != null && machineWhenHappened.EventPolicyStatus != machine.EventPolicyStatus)
					{
						// 来たResourceEventがMachineステータスを変更していないか、checkOff/checkPartialに引っかからない場合
						switch (machineWhenHappened.EventPolicyStatus)
						{
							case EventPolicyStatus.Off:
								if (checkOff(resourceEvents[0]))
								{
									ResourceEventListener.Logger(DLevel.INFO,
										String.Format(CultureInfo.CurrentCulture, "[{0}] EventPolicyStatus(at happened) is Off",
										resourceEvents[0].EventNumber)
										);

									setNoActionMessage(Resource.TargetEventPolicyOff);
									return;
								}
								break;
							case EventPolicyStatus.Partial:
								if (checkPartial(resourceEvents[0]))
								{
									ResourceEventListener.Logger(DLevel.INFO,
										String.Format(CultureInfo.CurrentCulture, "[{0}] EventPolicyStatus(at happened) is Partial : checkPartial() is true",
										resourceEvents[0].EventNumber)
										);

									setNoActionMessage(Resource.TargetPartial);
									return;
								}
								break;
						}
					}

					// Maintenance, whether current or at event arrival, always suppresses actions.
					if (machine.MaintenanceStatus == MaintenanceStatus.On)
					{
						setNoActionMessage(Resource.TargetMaintenance);
						return;
					}
					if (machineWhenHappened != null && machineWhenHappened.MaintenanceStatus == MaintenanceStatus.On)
					{
						ResourceEventListener.Logger(DLevel.INFO,
							String.Format(CultureInfo.CurrentCulture, "[{0}] MaintenanceStatus(at happened) is On",
							resourceEvents[0].EventNumber)
							);

						setNoActionMessage(Resource.TargetMaintenance);
						return;
					}

					// A machine already in process blocks the job only when the built actions need
					// the AS lock. Otherwise the job still proceeds after a warning.
					if (machine.ExecuteStatus == ExecuteStatus.InProcess)
					{
						if (useAsLock)
						{
							setNoActionMessage(Resource.TargetInProcess);
							return;
						}
						else
						{
							ResourceEventListener.Logger(DLevel.WARN,
								String.Format(CultureInfo.CurrentCulture, "[{0}] Target is InProcess. but Action does not use a lock. so does not disable.",
								resourceEvents[0].EventNumber)
								);
						}
					}

					// ASで使用中かどうか
					if (useAsLock == true && checkAsLock(machine.Identifier) == false)
					{
						// checkAsLock returns false when the target is held by an action sequence,
						// which blocks a lock-requiring job.
						setNoActionMessage(Resource.TargetASLock);
						return;
					}
				}
				else if (resourceGroupModel != null)
				{
					// ASで使用中かどうか
					if (useAsLock == true && checkAsLock(resourceGroupModel.Identifier) == false)
					{
						// Group targets get only the AS lock check, using the group's Identifier.
						setNoActionMessage(Resource.TargetASLock);
						return;
					}
				}

				// Reached only when every check passed. MakeJob now builds a Job from these
				// orders.
				this.actions = actions;
			}
			catch (PoliclyAnalyzeWaitingException)
			{
				// Rethrown so the caller can retry later. The wait state stays in this instance's
				// fields for the resumed DoAnalysis.
				throw;
			}
			catch (Exception ex)
			{
				// Other failures are logged and swallowed. actions is not assigned, so MakeJob
				// returns null.
				ResourceEventListener.LoggerOfException(DLevel.FATAL, ex);
			}
			return;
		}

		/// <summary>
		/// Returns true when the event should be suppressed under Partial. That covers TargetDown
		/// and ClusterNodeDown categories, plus the listed detail IDs from the two named providers.
		/// </summary>
		private static bool checkPartial(ResourceEvent item)
		{
			if (item.Category == EventCategory.TargetDown)
			{
				ResourceEventListener.Logger(DLevel.WARN, "checkPartial() item.Category is TargetDown");
				return true;
			}

			if (item.Category == EventCategory.ClusterNodeDown)
			{
				ResourceEventListener.Logger(DLevel.WARN, "checkPartial() item.Category is ClusterNodeDown");
				return true;
			}

			switch (item.ProviderId)
			{
				case "SystemMonitorEvent":
					switch (item.Detail.Id)
					{
						case "ESMDSVNT[0XC0000002]":
						case "ES7000 RECOVERY EVENT[0X00000003]":
						case "ES7000 RECOVERY EVENT[0X00000004]":
							ResourceEventListener.Logger(DLevel.WARN, "checkPartial() item is TargetDown");
							return true;
						default:
							break;
					}

					break;
				case "VMwareProvider":
					switch (item.Detail.Id)
					{
						case "VM on VMS in DC is powered off":
						case "Alarm Virtual Machine Heartbeat on VM changed from gray to red":
						case "Alarm Virtual Machine Heartbeat on VM changed from green to red":
						case "Alarm Host connection state on VMS changed from gray to red":
						case "Alarm Host connection state on VMS changed from green to red":
							ResourceEventListener.Logger(DLevel.WARN, "checkPartial() item is TargetDown");
							return true;
						default:
							break;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Returns true, meaning suppress, for every category except ServerPowerOn and
		/// ServerPowerOff.
		/// </summary>
		private static bool checkOff(ResourceEvent item)
		{
			if (item.Category == EventCategory.ServerPowerOn ||
				item.Category == EventCategory.ServerPowerOff) return false;
			return true;
		}

		private static bool checkAsLock(Guid id)
		{
			// Asks the AS lock manager about this id with a null first argument. Only a Successful
			// result counts as free.
			ASLockManager lockMgr = ASLockManager.GetInstance();
			ASLockManager.LockReturn re = lockMgr.LockCheck(null, id);
			if (re == ASLockManager.LockReturn.Successful) return true;

			ResourceEventListener.Logger(DLevel.INFO, "Tartget in use (AS):" + id.ToString());
			return false;
		}

		/// <summary>
		/// Returns null both when no machine exists and when the read throws. The caller cannot
		/// tell the two apart.
		/// </summary>
		private static Machine GuidToMachine(Guid id)
		{
			try
			{
				return DataAccess.Machine.Read(id);
			}
			catch (Exception ex)
			{
				ResourceEventListener.Logger(DLevel.TRACE, "Exception:" + ex.Message + " (" + ex.Source + ")");
				return null;
			}

		}

		/// <summary>
		/// Finds the manager of a machine. Any exception becomes null after a TRACE log.
		/// </summary>
		private static Manager GuidToManager(Machine machine)
		{
			try
			{
				return DataAccess.Manager.Find(machine);
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.TRACE, ex);
				return null;
			}
		}

		/// <summary>
		/// Reads a server group by Guid. Exceptions become null, so DoAnalysis then tries manager
		/// and custom object lookups.
		/// </summary>
		private static ServerGroup GuidToGroup(Guid id)
		{
			try
			{
				return DataAccess.ServerGroup.Read(id);
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.TRACE, ex);
				return null;
			}
		}

		/// <summary>
		/// Custom object lookup. Exceptions become null, which callers treat as not a custom
		/// object.
		/// </summary>
		private static CustomObject GuidToCustomObject(Guid id)
		{
			try
			{
				return DataAccess.CustomObject.Read(id);
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.TRACE, ex);
				return null;
			}
		}

		/// <summary>
		/// Fetches the single policy tied to a manager. Exceptions become null, meaning no manager
		/// policy.
		/// </summary>
		private static Policy getPolicyFromManager(Manager manager)
		{
			try
			{
				return DataAccess.Policy.GetPolicy(manager);
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.TRACE, ex);
				return null;
			}
		}


		/// <summary>
		/// Collects policies for a machine event. For a machine that is not running, it uses the
		/// BMC monitoring policy. Otherwise it uses the running group's policies, plus the parent
		/// group's when needed. It also records the running group in resourceGroupModel and
		/// resourceGroup.
		/// </summary>
		private List<Policy> getPolicyFromMachine(Machine machine)
		{

			// 動作状態がOnならば動作中の筐体グループを取得し
			if (machine.RunningStatus != RunningStatus.On)
			{
				// For a machine that is not running, the only policy is the one named by the BMC
				// monitoring general parameter.
				BmcAliveMonitoringConfiguration config = new BmcAliveMonitoringConfiguration();
				using (var txn = ConfigurationManagement.Cmdb.Default.GetTransaction())
				{
					// The parameter key is derived from the BmcMonitoringPolicy property name.
					var setting = txn.GetDao<ConfigurationManagement.Dao.GeneralParameter>().Read(BmcAliveMonitoringConfiguration.GetName(() => config.BmcMonitoringPolicy));
					//設定がなければ使わない
					config.BmcMonitoringPolicy = setting == null ? "" : setting.Value;
				}
				// A configured name whose policy cannot be found also yields null, not an empty
				// list.
				if (!string.IsNullOrEmpty(config.BmcMonitoringPolicy))
				{
					Policy policy = DataAccess.Policy.GetPolicy(config.BmcMonitoringPolicy);
					if (policy == null) return null;
					return new List<Policy>(new Policy[] { policy });
				}
				return null;
			}
			ServerGroup group = null;
			group = DataAccess.ServerGroup.GetRunning(machine);
			if (group == null)
			{
				ResourceEventListener.Logger(DLevel.ERROR, "ServerGroup's model is null");
				return null;
			}
			// Side effect: the Report ResourceGroupName and the Group parameter later refer to
			// this running group.
			resourceGroupModel = group;
			resourceGroup = DataAccess.ServerGroup.GetFullPath(resourceGroupModel);

			// 筐体グループからポリシーを取得し
			List<Policy> policylist = null;
                
			policylist = DataAccess.Policy.GetPolicyList(group);

			// ポリシーがあるか
			if (policylist.Count != 0
				&& group.UseHigherPolicy == false)
			{
				// A group with its own policies and UseHigherPolicy off uses only those policies.
				return policylist;
			}

			// Otherwise the parent's policies are appended, going up one level only. For example,
			// own [A] with UseHigherPolicy gives [A, B] when the parent has [B], and an empty own
			// list gives [B].
			ServerGroup parent = DataAccess.ServerGroup.GetParent(group);
			if (parent == null) return policylist;

			List<Policy> parentPolicylist = null;
			parentPolicylist = DataAccess.Policy.GetPolicyList(parent);
			if (parentPolicylist.Count == 0)
			{
				return policylist;
			}

			// 両方持っていたらListに格納
			foreach (Policy item in parentPolicylist)
			{
				policylist.Add(item);
			}

			return policylist;
		}

		/// <summary>
		/// Same own-then-parent merge as getPolicyFromMachine, but for group-targeted events. Any
		/// exception is logged FATAL and yields null.
		/// </summary>
		private List<Policy> getGroupPolicy(ServerGroup group)
		{
			try
			{
				// 筐体グループからポリシーを取得し
				List<Policy> policylist = null;
					
				policylist = DataAccess.Policy.GetPolicyList(group);

				// ポリシーがあるか
				if (policylist.Count != 0
					&& group.UseHigherPolicy == false)
				{
					return policylist;
				}

				ServerGroup parent = DataAccess.ServerGroup.GetParent(group);
				if (parent == null) return policylist;

				List<Policy> parentPolicylist = null;
				parentPolicylist = DataAccess.Policy.GetPolicyList(parent);
				if (parentPolicylist.Count == 0)
				{
					return policylist;
				}

				// 両方持っていたらListに格納
				foreach (Policy item in parentPolicylist)
				{
					policylist.Add(item);
				}

				return policylist;
			}
			catch (Exception ex)
			{
				ResourceEventListener.LoggerOfException(DLevel.FATAL, ex);
			}

			return null;
		}

		//個々のリソースイベントで生きたポリシーが複数あった場合
		//最初の一つでアクションを判別する

		private ActionOrder[] getActionOrderFromPolicy(Policy[] policys)
		{
			/// 待ち時間のシーケンスに備えて
			/// totalSleepTimeを、前回のwaitスレッドが始まった時刻からの経過時間で補正
			/// totalSleepTimeは、継続して処理するなら使うので、あえてリセットしない
			if ( afterPoliclyAnalyzeWaitingException )
			{
				// On resume, totalSleepTime is replaced by the whole seconds elapsed since
				// checkTime. For example, checkTime 10:00:00 and now 10:00:45 gives 45.
				DateTime time = DateTime.UtcNow;
				if ( time > checkTime )
				{
					totalSleepTime = (Int32)(time.Subtract(checkTime).TotalSeconds);
				}
			}

			List<ActionOrder> lao = new List<ActionOrder>();
			// Sequence index shared by all ActionOrders built in this call.
			int count = 0;

			// Policies are scanned in list order. The first setting that matches ends the scan
			// with its actions.
			foreach (Policy policy in policys)
			{
				try
				{
					Dictionary<PolicySetting, PolicyActionOrder[]> tableList;
					if (!policyTableList.ContainsKey(policy.Identifier))
					{
						// First use of a policy reads its settings and their action orders. Later
						// calls reuse the cached dictionary.
						tableList = DataAccess.Policy.EnumerateOrder(policy);
						policyTableList.Add(policy.Identifier, tableList);
					}
					else
					{
						tableList = policyTableList[policy.Identifier];
					}

					// 設定したポリシーから、1つづつイベントID持ってきて、そのイベントIDと来たイベントが一緒かどうかのチェック
					foreach (PolicySetting ps in tableList.Keys)
					{
						// A setting with an EventId is a simple match: provider ID and detail ID
						// must both equal the incoming event's.
						if (ps.EventId != null)
						{
							// UnificationEvent ではない
							if (ps.ProviderId != resourceEvents[0].ProviderId ||
								ps.EventId != resourceEvents[0].Detail.Id)
							{
								// ProviderIdとEventIdが同じじゃないものは次へ
								continue;
							}

							// Disabled settings are skipped even when they match.
							if (ps.InvalidFlag)
							{
								// このイベント運用は無効
								ResourceEventListener.Logger(DLevel.TRACE,
									String.Format("[{0}] Policy[{1}] Event[{2}] is invalid",
									resourceEvents[0].EventNumber, policy.Name, ps.Description));

								continue;
							}
						}
						else
						{
							//Policyの条件チェック
							DataAccess.Policy.CompoundEventsInfo cei =
								DataAccess.Policy.CheckCompositEvent(
								new PolicySetting() { ProviderId = resourceEvents[0].ProviderId, EventId = resourceEvents[0].Detail.Id },
								ps.ExtendedParameters);

							// An empty compound list means this compound setting does not involve
							// the incoming event.
							if (cei.compoundEvents.Count == 0)
							{
								// 複合条件を使用するポリシーではない
								continue;
							}
							if (ps.InvalidFlag)
							{
								// このイベント運用は無効
								ResourceEventListener.Logger(DLevel.TRACE,
									String.Format("Policy[{0}] Event[{1}] is invalid",
									policy.Name, ps.Description));

								continue;
							}

							// Remaining wait. For example, a policy wait of 120 seconds with 45
							// already counted leaves 75.
							int waitTime = cei.waitTime - totalSleepTime;

							// Policyで設定したイベント待ち時間は、既にResourceEvnet発生から過ぎた時間(totalSleepTime)を引いた値

							bool hasDummy = false;
							// A compound event whose ID is "dummy", in any letter case, is
							// flagged. A lone dummy skips the history lookup further on.
							foreach (PolicySetting item in cei.compoundEvents)
							{
								if (item.EventId.ToLower() == "dummy") hasDummy = true;
							}


							// Logged only on the first pass so that resumed passes do not repeat
							// it.
							if (!afterPoliclyAnalyzeWaitingException)
							{
							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture,
									"[{0}] type:{4}({1}, {2} : {3} )",
									resourceEvents[0].EventNumber,
									waitTime.ToString(),
									resourceEvents[0].Detail.Messages,
									resourceEvents[0].Target.LogMessage,
									cei.compositType.ToString())
							);
							}

							/// ResourceEventの発生時間
							checkTime = resourceEvents[0].Detail.Time;
							// The accept time of the stored history replaces the event's own time
							// when a numbered history record exists.
							if (eventHistoryList[0]!=null && eventHistoryList[0].EventNumber != null)
							{
								checkTime = eventHistoryList[0].AcceptDate;
							}

							// stepSleep is true only for composit type None, unless the setting
							// holds just a dummy. And, Or and lone-dummy settings take the other
							// branch.
							bool stepSleep = false;
							if (hasDummy && cei.compoundEvents.Count == 1)
							{
								stepSleep = false;
							}
							else if (cei.compositType == PolicyEventCompositType.None)
							{
								stepSleep = true;
							}

							/// 待ち時間の処理は分岐でwaitスレッド作ったり、コレクション解析をすっ飛ばしたりしている
							/// そのため、スレッドを復元して続けようとした場合所定の処理ができない
							/// 対策として別のフラグを作り再約大した場合はその解析はしないようにする
							if (!afterPoliclyAnalyzeWaitingException)
							{
							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture,
									"[{0}] checkTime = {1} ( resouceTime = {2} ) stepSleep:{3} (count={4} dummy:{5})",
									resourceEvents[0].EventNumber,
									checkTime.ToLocalTime().ToLongTimeString(),
									resourceEvents[0].Detail.Time.ToLocalTime().ToLongTimeString(),
									stepSleep.ToString(),
									cei.compoundEvents.Count.ToString(),
									hasDummy.ToString())
							);
							}

							// Positive remaining wait means the decision is deferred by throwing a
							// waiting exception.
							if (waitTime > 0)
							{
								try
								{
									if (!afterPoliclyAnalyzeWaitingException)
									{
									// Incremented only on the first pass. The finally block skips
									// the decrement once the flag is set, and the resume path
									// decrements instead.
									ResourceEventListener.EventConsumerSleepCountup();
									}

									if (!stepSleep)
									{
										// The step is at most 30 seconds, or the whole remaining
										// wait when checkTime lies in the future. For example,
										// waitTime 120 from a start of 0 gives a step of 30, a
										// totalSleepTime of 30, and a deadline of checkTime plus
										// 150 seconds.
										int sleepTime = 30;
										if (sleepTime > waitTime) sleepTime = waitTime;
										if (checkTime > DateTime.UtcNow)
										{
											sleepTime = waitTime;
											ResourceEventListener.Logger(DLevel.INFO,
											String.Format(CultureInfo.CurrentCulture,
											"[{0}] checkTime = {1}? ThreadSleep:{2}[Sec]",
											resourceEvents[0].EventNumber,
											checkTime.ToLocalTime().ToLongTimeString(),
											sleepTime.ToString())
											);
										}
										else if (!afterPoliclyAnalyzeWaitingException)
										{
										ResourceEventListener.Logger(DLevel.INFO,
											String.Format(CultureInfo.CurrentCulture,
											"[{0}] checkTime = {1}? ThreadSleep:{2}[Sec]",
											resourceEvents[0].EventNumber,
											checkTime.ToLocalTime().ToLongTimeString(),
											sleepTime.ToString())
											);
										}

										totalSleepTime += sleepTime;

										if (waitTime > 0)
										{
											// 待ち時間を全部は待たない
											// ここで解析する代わりに状態を引き継いで逃げる
											afterPoliclyAnalyzeWaitingException = true;
											throw new PoliclyAnalyzeWaitingException(checkTime.AddSeconds(totalSleepTime + waitTime), sleepTime);
										}
									}
									else
									{
										// Steps for composit None are at most 10 seconds.
										int stepSleepTime = 10;
										if (waitTime < stepSleepTime) stepSleepTime = waitTime;

										if (waitTime > 0)
										{
											if (!afterPoliclyAnalyzeWaitingException)
											{
											ResourceEventListener.Logger(DLevel.TRACE,
												String.Format(CultureInfo.CurrentCulture,
													"[{0}] checkTime = {1} waitTime = {2}[Sec] ThreadStepSleep:{3}[Sec]",
													resourceEvents[0].EventNumber,
													checkTime.ToLocalTime().ToLongTimeString(),
													waitTime.ToString(), stepSleepTime.ToString()
												)
											);
											}
											// sleep処理
											totalSleepTime += stepSleepTime;
										}

										// 配列を取ってくる
										EventHistory[] preGotEvents = this.getHappenedEvents(resourceEvents[0], checkTime, false, false);
										// Before deferring, cached history only is checked (no
										// DB). A disabling event already present cancels every
										// action at once.
										if (preGotEvents != null && preGotEvents.Length > 0)
										{
											bool ret = this.checkWithoutEvents(resourceEvents[0], cei, preGotEvents);
											if (ret == true)
											{
												// Cleared because the analysis ends here rather than
												// resuming.
												afterPoliclyAnalyzeWaitingException = false;
												return null;
											}
										}
										if (waitTime > 0)
										{
											// 受け取ったResourceEventに対して待ち時間あったので判定条件が成立したかどうかの判定は行わない
											// ここで解析する代わりに状態を引き継いで逃げる
											afterPoliclyAnalyzeWaitingException = true;
											throw new PoliclyAnalyzeWaitingException(checkTime.AddSeconds(totalSleepTime + waitTime), stepSleepTime);
										}
									}
								}
								finally
								{
									// Decrements only when no wait was deferred, pairing with the
									// first-pass increment.
									if (!afterPoliclyAnalyzeWaitingException)
									{
									ResourceEventListener.EventConsumerSleepCountdown();
									}
								}
							}

							/// 継続するならば、ここから
							if (afterPoliclyAnalyzeWaitingException)
							{
								// Balances the increment left in place when the waiting exception
								// was thrown.
								ResourceEventListener.EventConsumerSleepCountdown();
							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture,
									"[{0}] resume! checkTime = {1} ( resouceTime = {2} ) stepSleep:{3} (count={4} dummy:{5})",
									resourceEvents[0].EventNumber,
									checkTime.ToLocalTime().ToLongTimeString(),
									resourceEvents[0].Detail.Time.ToLocalTime().ToLongTimeString(),
									stepSleep.ToString(),
									cei.compoundEvents.Count.ToString(),
									hasDummy.ToString())
							);
							}


							// 前回wait状態に入っていた場合は、checkTimeからgetHappenedEventsで過去1分を取る
							EventHistory[] happenedEvents = new EventHistory[0];

							// A setting whose only compound event is dummy is judged on an empty
							// history.
							if (!hasDummy || cei.compoundEvents.Count > 1)
							{
								// 配列を取る
								happenedEvents = this.getHappenedEvents(resourceEvents[0], checkTime, true, true);
							}

							switch (cei.compositType)
							{
								case PolicyEventCompositType.None:
									// For None, any listed event in the history disables the
									// policy, and null returns no actions at all.
									bool ret = this.checkWithoutEvents(resourceEvents[0], cei, happenedEvents);
									if (ret == true)
									{
										return null;
									}
									break;
								case PolicyEventCompositType.And:
								case PolicyEventCompositType.Or:
									// Counts every history entry that matches any compound event,
									// duplicates included. For example, compound {X, Y} with X
									// logged twice counts 2.
									int sameEventCount = 0;
									// OR条件判定の場合発生したイベント(履歴)が条件を満たすならアクション有り
									foreach (PolicySetting item1 in cei.compoundEvents)
									{
										foreach (EventHistory item2 in happenedEvents)
										{
											if (item2.ProviderId == item1.ProviderId &&
												item2.DetailId == item1.EventId)
											{
												ResourceEventListener.Logger(DLevel.INFO,
													String.Format(CultureInfo.CurrentCulture,
													"[{0}] CompoundEvent found : [{1}] {2}",
													resourceEvents[0].EventNumber,
													item2.EventNumber,
													item2.TargetInformation));
												sameEventCount += 1;
											}
										}
									}

									// Too few matches: an Or setting moves on to the next setting,
									// while an And setting ends the whole analysis with no
									// actions.
									if (sameEventCount < cei.happenedCount)
									{
										setNoActionMessage(String.Format(CultureInfo.CurrentCulture,
											Resource.FewCompoundEventHappen,
											ps.Description, sameEventCount.ToString()));

										ResourceEventListener.Logger(DLevel.INFO,
											String.Format(CultureInfo.CurrentCulture,
												"Only {0} specified events were generated. so, the policy will not be executed.",
												sameEventCount.ToString()));

										if (cei.compositType == PolicyEventCompositType.Or)
										{
											continue;
										}
										return null;
									}

									setDoActionMessage(String.Format(CultureInfo.CurrentCulture,
										Resource.CompoundEventHappen,
										ps.Description, sameEventCount.ToString()));

									ResourceEventListener.Logger(DLevel.INFO,
										String.Format(CultureInfo.CurrentCulture,
											"{0} specified events were generated. so, the policy will be executed.",
											sameEventCount.ToString()));
									break;
								// An unknown composit type yields no actions.
								default:
									return null;
							}
						}

						// ProviderIdとEventIdが一致した
						// Machine戻し処理

						if (isDeviceEvent())
						{
							// Retargets the event to the related machine before orders are built.
							// The ActionOrders and later parameter lookups then use the machine's
							// Guid.
							setRelatedMachineForCustomObject();
						}

						// One ActionOrder is built per action order of the matched setting, each
						// numbered from count.
						foreach (PolicyActionOrder order in tableList[ps])
						{
							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture, "[{0}] Convert ActionOrder [{1}] : {2}",
								resourceEvents[0].EventNumber,
									order.PolicyAction.Action,
									order.PolicyAction.Description));

							// Set before makeOrderParams so that this Report action's PolicyName
							// parameter carries the policy's name.
							if (order.PolicyAction.Type == PolicyActionType.Report &&
								String.IsNullOrEmpty(reportPolicyName))
							{
								reportPolicyName = policy.Name;
							}
							List<ActionParameter> lap = makeOrderParams(order);

							ActionOrder ao = new ActionOrder(
									resourceEvents[0].Target.Guid,
									count++,
									order.PolicyAction.Action,
									order.PolicyAction.Type,
									order.PolicyAction.Description,
									order.PolicyAction.Condition,
									order.PolicyAction.ConditionLabel,
									lap.ToArray());
							lao.Add(ao);
						}
						string logmsg = String.Format(CultureInfo.CurrentCulture, Resource.PolicyInformation,
																		   policy.Name, ps.Description);
						// ManagementLog登録
						PutManagementLog(EventHistoryLevel.Information, logmsg);
						ResourceEventListener.Logger(DLevel.INFO,String.Format("[{0}] {1}",
								                                               	resourceEvents[0].EventNumber, logmsg));
						// Returns at the first matching setting. The remaining settings and
						// policies are not examined.
						return lao.ToArray();
					}
				}
				catch (PoliclyAnalyzeWaitingException)
				{
					// Must escape both the per-policy catch below and DoAnalysis's general catch
					// so the caller can resume.
					throw;
				}
				catch (Exception ex)
				{
					// A failure in one policy, such as a bad parameter conversion, is logged, and
					// the scan moves on to the next policy.
					ResourceEventListener.LoggerOfException(DLevel.FATAL, ex);
				}
			}

			// An empty array when nothing matched; DoAnalysis treats it as no action.
			return lao.ToArray();
		}
		/// <summary>
		/// Returns events recorded for the target since checkTime, first from the in-memory cache
		/// keyed by Uuid. The cache counts as lost when the current event is missing from it. The
		/// DB, keyed by Guid, is then read only if useDB is set; otherwise an empty array comes
		/// back.
		/// </summary>
		private EventHistory[] getHappenedEvents( ResourceEvent resourceEvent, DateTime checkTime, Boolean useDB, Boolean logging)
		{
			EventHistory[] happenedEvents = new EventHistory[0];

			/// メモリキャッシュから持って来る
			happenedEvents = EventCache.GetEventHistory(resourceEvent.Target.Uuid, checkTime);
			Boolean bPrevEventFoundInCache = false;
			foreach ( EventHistory happenedEvent in happenedEvents )
			{
				// Compares against the analyzer's own event, which is also the one every caller
				// passes in.
				if ( happenedEvent.EventNumber == resourceEvents[0].EventNumber )
				{
					bPrevEventFoundInCache = true;
				}
				if ( logging )
				{
					ResourceEventListener.Logger(DLevel.DEBUG, " cache Data =[" + happenedEvent.EventNumber +
								"]:[" + happenedEvent.Message
								+ "]  UTC time:"+happenedEvent.AcceptDate.ToLongTimeString() );
				}
			}
			
			/// キャッシュに当該イベントが入っていないなら、キャッシュは失われたとみなす
			if ( !bPrevEventFoundInCache )
			{
				if ( useDB )
				{
					if ( logging )
					{
					ResourceEventListener.Logger(DLevel.INFO, " cache data lost? -> search DB");
					}
					/// キャッシュを失っているなら、
					EventHistoryCollection tmpEvents = new EventHistoryCollection();
					// DB results are copied into an array so both sources return the same type.
					tmpEvents = ManagementLog.EnumerateEventHistory(resourceEvent.Target.Guid, checkTime);
					happenedEvents = new EventHistory[tmpEvents.Count];
					tmpEvents.CopyTo(happenedEvents, 0);
				}
				else
				{
					/// DB不使用ならからの配列返す
					return new EventHistory[0];
				}
			}

			return happenedEvents;
		}

		/// <summary>
		/// Applies only to composit type None. It returns true on the first history entry that
		/// matches any listed event, and records that entry's message as the no-action reason.
		/// </summary>
		private bool checkWithoutEvents(ResourceEvent resourceEvent,
										DataAccess.Policy.CompoundEventsInfo compoundEventInfo,
										EventHistory[] happenedEvents)
		{
			if (compoundEventInfo.compositType != PolicyEventCompositType.None) return false;

			// 配列に入ったイベント(履歴)が条件を満たしているか
			foreach (PolicySetting item1 in compoundEventInfo.compoundEvents)
			{
				foreach (EventHistory item2 in happenedEvents)
				{
					if (item2.ProviderId == item1.ProviderId &&
						item2.DetailId == item1.EventId)
					{
						setNoActionMessage(String.Format(CultureInfo.CurrentCulture,
							Resource.DisableEventHappen, item2.Message));

							ResourceEventListener.Logger(DLevel.INFO,
								String.Format(CultureInfo.CurrentCulture,
									"[{0}] Disable event found :[{1}] {2}",
									resourceEvent.EventNumber,
									item2.EventNumber,
									item2.TargetInformation));
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// TriggerCustomObjestを指定したPolicyに対して、IPが一致するMachineに対してActionOrderを作るためのTargetIDを再設定する
		/// </summary>
		private  void setRelatedMachineForCustomObject()
		{
			CustomObject co = null;
			Machine relatedMachine = null;

			/// resourceEvents[0].TargetはActionOrderのTargetとなっていくIDのことのようだ

			co = GuidToCustomObject(resourceEvents[0].Target.Guid);
			if (co == null)
			{
				/// このTriggerCustomObjestはCustomObjectではないので、抜ける
				return;
			}
			// A device model, when present, is used to search for the related machine in place of
			// the custom object.
			if (resourceEvents[0].TargetDevice.TargetModel != null)
			{
				/// TargetModelが空ではない  RAIDなら論理台数取得できる
				relatedMachine = CustomObjectManagement.SearchRelatedMachine(resourceEvents[0].TargetDevice.TargetModel);
			}
			else
			{
				/// TargetModelが空
				relatedMachine = CustomObjectManagement.SearchRelatedMachine(co);
			}

			if (relatedMachine == null)
			{
				/// 関連するMachineがないなら、TargetはCustomObjectのままだ
				/// つまり、Machineではないときはこのメソッドは使わない
				return;
			}
			ResourceEventListener.Logger(DLevel.INFO,
				String.Format(CultureInfo.CurrentCulture,
				"[{0}] Set Machine({1})", resourceEvents[0].EventNumber, relatedMachine.Name));
			// This mutates the shared event, so every later use of Target.Guid in this analysis
			// refers to the machine.
			resourceEvents[0].Identifier = relatedMachine.Identifier.ToString();
			resourceEvents[0].Target = new ResouceEventTarget(co.IPAddress.ToString(), relatedMachine.Identifier, relatedMachine.Uuid);
		}
		/// <summary>
		/// Builds the parameter list for one action. Report actions get three fixed context values
		/// plus their defaults and return early, so they never set useAsLock. Other actions get one
		/// parameter per distinct SubIndex, converted by PolicyParametersType.
		/// </summary>
		private List<ActionParameter> makeOrderParams(PolicyActionOrder order)
		{
			List<ActionParameter> laps = new List<ActionParameter>();

			DescriptionAttribute actionAttrib = null;

			if (order.PolicyAction.Type == PolicyActionType.Report)
			{
				// The negative indexes -1, -2 and -3 identify the fixed context values, ahead of
				// the configured parameters.
				laps.Add(new ActionParameter(-1, "PolicyName", ActionParameterType.STRING, reportPolicyName));
				ResourceEventListener.Logger(DLevel.TRACE,
					String.Format("[{0}] parameter setting Index=-1 Escalation:{1} PolicyName ({2})",
					resourceEvents[0].EventNumber,
					order.PolicyAction.Action, reportPolicyName));

				laps.Add(new ActionParameter(-2, "ResourceGroupName", ActionParameterType.STRING, resourceGroup));
				ResourceEventListener.Logger(DLevel.TRACE,
					String.Format("[{0}] parameter setting Index=-2 Escalation:{1} ResourceGroupName ({2})",
					resourceEvents[0].EventNumber,
					order.PolicyAction.Action, resourceGroup));
				laps.Add(new ActionParameter(-3, "ResourceManagerName", ActionParameterType.STRING, resourceManagerName));
				ResourceEventListener.Logger(DLevel.TRACE,
					String.Format("[{0}] parameter setting Index=-3 Escalation:{1} ResourceManagerName ({2})",
					resourceEvents[0].EventNumber,
					order.PolicyAction.Action, resourceManagerName));

				//初期値適用
				if (order.Parameters != null)
				{
					foreach (PolicyParameters pap in order.Parameters)
					{
						// Only defaults with a non-empty Description are passed on.
						if (!String.IsNullOrEmpty(pap.Description))
						{
							laps.Add(new ActionParameter(pap.ParameterIndex,pap.Description, ActionParameterType.STRING,pap.Parameter));
							ResourceEventListener.Logger(DLevel.TRACE,
								String.Format("[{0}] parameter setting Index={1} Escalation:{2} {3} ({4})",
								resourceEvents[0].EventNumber,
								pap.ParameterIndex.ToString(),
								order.PolicyAction.Action, pap.Description, pap.Parameter));
						}
					}
				}
				return laps;
			}
			if (order.PolicyAction.Type == PolicyActionType.Escalation)
			{
				try
				{
					// The action's attribute supplies both the lock requirement and the parameter
					// names indexed by SubIndex.
					actionAttrib = ActionOrder.GetMethodAttribute(order.PolicyAction.Action);

					if(actionAttrib.ActionSequenceConstraintList.Contains(DescriptionAttribute.Constraint.NotLocked))
					{
						ResourceEventListener.Logger(DLevel.WARN,
							String.Format("[{0}] this action is NoLock",
							resourceEvents[0].EventNumber));
					}
					else
					{
						useAsLock = true;
					}
					ResourceEventListener.Logger(DLevel.TRACE,
						String.Format("[{0}] ActionOrder ParameterNameList.Count = {1}",
						resourceEvents[0].EventNumber,
						actionAttrib.ParameterNameList.Count.ToString()));
					foreach (string item in actionAttrib.ParameterNameList)
					{
						ResourceEventListener.Logger(DLevel.TRACE,
							String.Format("[{0}] ActionOrder ParameterNameList : {1}",
							resourceEvents[0].EventNumber,
							item));
					}
				}
				catch (Exception ex)
				{
					// If the attribute cannot be read, the lock is assumed to be needed.
					// actionAttrib stays null, so parameter names fall back to Description.
					useAsLock = true;
					ResourceEventListener.Logger(DLevel.ERROR,
						String.Format("[{0}] ActionOrder.GetMethodAttribute Exception!:{1}",
						resourceEvents[0].EventNumber,
						ex.Source));
					ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
				}
			}

			List<int> list = new List<int>();
			foreach (PolicyParameters pap in order.Parameters)
			{
				// Duplicate SubIndex entries are logged and skipped, so the first one wins.
				if (list.Contains(pap.SubIndex))
				{
					ResourceEventListener.Logger(DLevel.ERROR,
					String.Format(CultureInfo.CurrentCulture,
							"[{0}] parameter multi setting? (DB) SubIndex={1} AS:{2} ({3})",
						resourceEvents[0].EventNumber,
						pap.SubIndex.ToString(),
						order.PolicyAction.Action, order.PolicyAction.Description));

					continue;
				}
				list.Add(pap.SubIndex);
                   
				ResourceEventListener.Logger(DLevel.TRACE,
					String.Format("[{0}] parameter setting (DB) SubIndex={1} Type={2} Parameter={3} Description={4}",
					resourceEvents[0].EventNumber,
					pap.SubIndex.ToString(),
					pap.Type.ToString(),
					pap.Parameter,
					pap.Description));

				string subEventName = null;
				try
				{
					if (actionAttrib != null)
					{
						// An out-of-range SubIndex throws here and is logged; the name then falls
						// back to "Machine".
						subEventName = actionAttrib.ParameterNameList[pap.SubIndex];
					}
					else
					{
						subEventName = pap.Description;
					}
				}
				catch (Exception ex)
				{
					ResourceEventListener.Logger(DLevel.ERROR,
						String.Format("[{0}] ActionOrder.GetMethodAttribute.ParameterNameList[{1}] Exception!:{2}",
						resourceEvents[0].EventNumber,
						pap.SubIndex.ToString(),
						ex.Source));
					ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
				}
				if (subEventName == null) subEventName = "Machine";

				//パラメータはActionParameterに持たせることにしたのでここ修正
				object param = null;
				switch (pap.Type)
				{
					case PolicyParametersType.Boolean:
						bool boolparam = false;
						// Only the exact uppercase string "TRUE" is true. Every other value,
						// including "true", gives false.
						if (pap.Parameter == "TRUE")
						{
							boolparam = true;
						}
						laps.Add(new ActionParameter(pap.ParameterIndex,subEventName, ActionParameterType.BOOLEAN, boolparam));
						break;
					case PolicyParametersType.Int32:
						// A value that does not parse as an integer throws out of this method.
						// getActionOrderFromPolicy catches it and skips the policy.
						laps.Add(new ActionParameter(pap.ParameterIndex, subEventName, ActionParameterType.INTEGER, (int)Convert.ToInt32(pap.Parameter,CultureInfo.CurrentCulture)));
						break;
					case PolicyParametersType.String:
                        //周辺デバイスのInMemoryのあるオブジェクトを持ってくる
						Machine machine;
						// The stored text names which object to pass. An unknown name throws in
						// the same way as a bad integer.
						switch ((PolicyParametersTypeString)Enum.Parse(typeof(PolicyParametersTypeString), pap.Parameter))
						{
							case PolicyParametersTypeString.Machine:
								// Lookups use Target.Guid, which setRelatedMachineForCustomObject
								// may already have switched to the related machine.
								param = DataAccess.Machine.Read(resourceEvents[0].Target.Guid);
								break;
							case PolicyParametersTypeString.TargetOfMachine:
								param = new List<Machine>(new Machine[] { DataAccess.Machine.Read(resourceEvents[0].Target.Guid) }).ToArray();
								break;
							case PolicyParametersTypeString.ServerDefinition:
								machine = DataAccess.Machine.Read(resourceEvents[0].Target.Guid);
								// No machine leaves param null, and the parameter is still added.
								if (machine == null) break;
								param = DataAccess.ServerDefinition.Read(machine);
								break;
							case PolicyParametersTypeString.GroupOfMachine:
								List<ServerDefinition> lp = new List<ServerDefinition>();
								machine = DataAccess.Machine.Read(resourceEvents[0].Target.Guid);
								if (machine == null) break;
								lp.Add(DataAccess.ServerDefinition.Read(machine));
								param = lp.ToArray();
								break;
							case PolicyParametersTypeString.Group:
								// Prefers the group resolved during analysis, i.e. the event's
								// group or the machine's running group.
								if (resourceGroupModel != null)
								{
									param = resourceGroupModel;
								}
								else
								{
									param = DataAccess.ServerGroup.Read(resourceEvents[0].Target.Guid);
								}
								break;
							case PolicyParametersTypeString.ParentGroup:
								machine = DataAccess.Machine.Read(resourceEvents[0].Target.Guid);
								if (machine == null) break;
								param = DataAccess.ServerGroup.GetRunning(machine);
								break;
							case PolicyParametersTypeString.Manager:
								machine = DataAccess.Machine.Read(resourceEvents[0].Target.Guid);
								if (machine == null) break;
								param = DataAccess.Manager.Find(machine);
								break;
							case PolicyParametersTypeString.EventInformation:
								// Only events implementing IInvestigateParameter provide extended
								// parameters; otherwise param stays null.
								IInvestigateParameter investigatableEvent = resourceEvents[0] as IInvestigateParameter;
								if (investigatableEvent == null)
								{
									ResourceEventListener.Logger(DLevel.TRACE,
									String.Format("[{0}] parameter setting (Investigate) : not IInvestigateParameter. so null",
									resourceEvents[0].EventNumber));
									break;
								}
								try
								{
									param = (object[])investigatableEvent.GetExtendedParameters();
									foreach (string item in investigatableEvent.GetParameters())
									{
										ResourceEventListener.Logger(DLevel.TRACE,
											String.Format("[{0}] parameter setting (Investigate) :{1}",
											resourceEvents[0].EventNumber, item));
									}
								}
								catch (Exception ex)
								{
									ResourceEventListener.Logger(DLevel.ERROR,
										String.Format("[{0}] parameter setting (Investigate) or logging Exception!?", resourceEvents[0].EventNumber));
									ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
								}
									break;
							case PolicyParametersTypeString.String:
							default:
								break;
						}
						// Object values are passed with type STRING as well.
						laps.Add(new ActionParameter(pap.ParameterIndex,subEventName, ActionParameterType.STRING, param));
						break;
					case PolicyParametersType.Attribute:
						laps.Add(new ActionParameter(pap.ParameterIndex, subEventName, ActionParameterType.ATTRIBUTE, pap.Parameter));
						break;
					case PolicyParametersType.Enum:
						try
						{
							// Splits at the last dot. For example, "InvestigateActionType.Value"
							// gives the type name "InvestigateActionType" and the value "Value".
							// With no dot, typeName stays null and param stays null.
							int lastIndex = pap.Parameter.LastIndexOf(".");
							string typeName = null;
							string valueString = null;
							if (lastIndex > 0)
							{
								typeName = pap.Parameter.Substring( 0, lastIndex );
								valueString = pap.Parameter.Substring(lastIndex + 1);
							}

							switch (typeName)
							{
								case "ZenvoNor.InvestigateTargetType":
								case "InvestigateTargetType":
									param = Enum.Parse(typeof(ZenvoNor.InvestigateTargetType), valueString);
									break;
								case "ZenvoNor.InvestigateActionType":
								case "InvestigateActionType":
									param = Enum.Parse(typeof(ZenvoNor.InvestigateActionType), valueString);
									break;
							}
						}
						catch (Exception ex)
						{
							ResourceEventListener.Logger(DLevel.ERROR,
							String.Format("[{0}] PolicyParametersType.Enum [{1}]({2}) Exception!",
							resourceEvents[0].EventNumber, pap.SubIndex.ToString(), pap.Parameter));
							ResourceEventListener.LoggerOfException(DLevel.ERROR, ex);
						}
						laps.Add(new ActionParameter(pap.ParameterIndex,subEventName, ActionParameterType.STRING, param));
						break;
					case PolicyParametersType.None:
					default:
						// Untyped parameters pass the stored text unchanged.
						laps.Add(new ActionParameter(pap.ParameterIndex,subEventName, ActionParameterType.STRING, pap.Parameter));
						break;
				}
			}
			return laps;
		}
		#endregion


		/// <summary>
		/// Signals that a compound-event policy needs more time. WaittingTime is the absolute time
		/// when the wait ends, and SleepTime is the step length in seconds.
		/// </summary>
		public class PoliclyAnalyzeWaitingException : Exception
		{
			private DateTime waittingTime;
			public DateTime WaittingTime {
				get { return waittingTime; }
			}
			private int sleepTime;
			public int SleepTime{
				get { return sleepTime; }
			}
			public PoliclyAnalyzeWaitingException( DateTime time, int sleepStepTime ) : base( "Time is necessary for this policy analysis." )
			{
				sleepTime = sleepStepTime;
				waittingTime = time;
			}
		}
	}
	#endregion // ResourceEventAnalyzer
}
