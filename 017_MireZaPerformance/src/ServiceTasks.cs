/*
 * Task factories each return an array of TaskInformation objects that describe work for the
 * service: client notices, rebuilds of gathering instances and bulk creation or deletion of
 * instances. The notice classes set themselves as their own Executer and hand themselves to
 * ServiceRegistry.Service.NotifyClient; Notify forwards to the matching method on a ReceiveNotice.
 * The account factories pick servers by OS type and emit delete tasks for their gathering
 * instances, then make tasks from their collect targets. ServiceRegistry holds the service-wide
 * managers in static fields that the rest of the code reads, and End clears most of them.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text.RegularExpressions;
using MireZa.Performance;
using System.Collections;

namespace MireZa.Performance
{
	public class TIChangeServiceConfigClientNotice : TIClientNotice, TaskExecuter, NotifyClient
	{
		public TIChangeServiceConfigClientNotice()
		{
			// Assigning this as Executer makes the notice run its own Execute.
			Executer = this;
		}

		public void Execute(TaskInformation ti)
		{
			ServiceRegistry.Service.NotifyClient(this);
		}

		public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
		{
			receiveNotice.NotifyServiceConfigChange(fromserver);
		}
	}

	public class TFChangeServiceConfig : TaskFactory
	{
		public TFChangeServiceConfig() {}

		public override TaskInformation[] Make()
		{
			TaskInformation[] tis = new TaskInformation[1];

			tis[0] = new TIChangeServiceConfigClientNotice();

			return tis;
		}
	}

	public class TFSetLinuxAccount : TaskFactory
	{
		private Node _node;

		public TFSetLinuxAccount(Node node)
		{
			_node = node;
		}

		public override TaskInformation[] Make()
		{
			// Only the servers that this call returns for _node are considered.
			SvServerNode[] defferentTarget = ServiceRegistry.Resources.GetServersUsingParentSetting(_node);
			List<SvServerNode> targetServerList = new List<SvServerNode>();
			foreach (SvServerNode svsrv in defferentTarget)
			{
				// Linux, SANOS_Linux and Esx servers are kept here; the two Windows types are
				// handled by TFSetWindowsAccount.
				if( 
					(svsrv.OSType == OSType.Linux) ||
					(svsrv.OSType == OSType.SANOS_Linux) ||
					(svsrv.OSType == OSType.Esx)
					)
				{
					targetServerList.Add(svsrv);
				}
			}

			List<TIPerformanceInformation> tis = new List<TIPerformanceInformation>();

			PerformanceDataGatheringInstance[] instances = ServiceRegistry.GatheringInstanceManager.AllInstance();

			foreach (SvServerNode svrNode in targetServerList)
			{
				foreach (PerformanceDataGatheringInstance instance in instances)
				{
					// An instance belongs to a server when both the group ID matches the server's
					// parent and the server ID matches; for each server its delete tasks are added
					// before its make tasks.
					if ((instance.Group.ID == svrNode.Parent.ID) &&
						(instance.Server.ID == svrNode.ID))
					{
						tis.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager, instance.PfmInf, instance.Group, instance.Server));
					}
				}

				PerformanceCollectTarget[] collectTargets = ServiceRegistry.CollectSettingManager.FindCollectTargets(svrNode).ToArray();
				foreach (PerformanceCollectTarget item in collectTargets)
				{
					// The parent must be a ServerGroupNode or the cast throws; the result of
					// PerformanceSetting.Find is passed on unchecked.
					tis.Add(new TIPerformanceInformationMaking(ServiceRegistry.GatheringInstanceManager, ServiceRegistry.PerformanceSetting.Find(item.PerformanceInformationID), (ServerGroupNode)svrNode.Parent, svrNode, item.GatheringTimeSpan));
				}
			}

			// The array's runtime type is TIPerformanceInformation[], so array covariance allows
			// only items of that type to be stored; every item in tis qualifies.
			TaskInformation[] ret = new TIPerformanceInformation[tis.Count];
			int i = 0;
			foreach (TaskInformation item in tis)
			{
				ret[i++] = item;
			}

			return ret;
		}
	}

	public class TFSetWindowsAccount : TaskFactory
	{
		private Node _node;

		public TFSetWindowsAccount(Node node)
		{
			_node = node;
		}

		public override TaskInformation[] Make()
		{
			// Same steps as TFSetLinuxAccount, but only Windows_OnVM and Windows_OnPhysical
			// servers are kept.
			SvServerNode[] defferentTarget = ServiceRegistry.Resources.GetServersUsingParentSetting(_node);
			List<SvServerNode> targetServerList = new List<SvServerNode>();
			foreach (SvServerNode svsrv in defferentTarget)
			{
				if (
					(svsrv.OSType == OSType.Windows_OnVM) ||
					(svsrv.OSType == OSType.Windows_OnPhysical)
					)
				{
					targetServerList.Add(svsrv);
				}
			}

			List<TIPerformanceInformation> tis = new List<TIPerformanceInformation>();

			PerformanceDataGatheringInstance[] instances = ServiceRegistry.GatheringInstanceManager.AllInstance();

			foreach (SvServerNode svrNode in targetServerList)
			{
				foreach (PerformanceDataGatheringInstance instance in instances)
				{
					if ((instance.Group.ID == svrNode.Parent.ID) &&
						(instance.Server.ID == svrNode.ID))
					{
						tis.Add(new TIPerformanceInformationDeleting(ServiceRegistry.GatheringInstanceManager, instance.PfmInf, instance.Group, instance.Server));
					}
				}

				PerformanceCollectTarget[] collectTargets = ServiceRegistry.CollectSettingManager.FindCollectTargets(svrNode).ToArray();
				foreach (PerformanceCollectTarget item in collectTargets)
				{
					tis.Add(new TIPerformanceInformationMaking(ServiceRegistry.GatheringInstanceManager, ServiceRegistry.PerformanceSetting.Find(item.PerformanceInformationID), (ServerGroupNode)svrNode.Parent, svrNode, item.GatheringTimeSpan));
				}
			}

			// The runtime element type is TIPerformanceInformation, as in the Linux factory.
			TaskInformation[] ret = new TIPerformanceInformation[tis.Count];
			int i = 0;
			foreach (TaskInformation item in tis)
			{
				ret[i++] = item;
			}

			return ret;
		}
	}

	public class TIServiceStatusChangeClientNotice : TIClientNotice, TaskExecuter, NotifyClient
	{
		public TIServiceStatusChangeClientNotice()
		{
			Executer = this;
		}

		public void Execute(TaskInformation ti)
		{
			ServiceRegistry.Service.NotifyClient(this);
		}

		public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
		{
			receiveNotice.NotifyServiceStatusChange(fromserver);
		}
	}

	public class TFServiceStatus : TaskFactory
	{
		public TFServiceStatus()
		{
		}

		public override TaskInformation[] Make()
		{
			TaskInformation[] tiArray = new TaskInformation[1];
			tiArray[0] = new TIServiceStatusChangeClientNotice();
			return tiArray;
		}
	}

	public class TFServiceStart : TaskFactory
	{
		public TFServiceStart() {}
		public override TaskInformation[] Make()
		{
			// An ArrayList is used because it gathers two task types: gathering instance makes and
			// threshold instance makes.
			ArrayList ret = new ArrayList();

			TFPerformanceCollectTargetMaking tf;
			foreach( PerformanceCollectTarget cultar in ServiceRegistry.CollectSettingManager.CollectTargets )
			{
				tf = new TFPerformanceCollectTargetMaking( cultar );
				foreach( TaskInformation ti in tf.Make() )
				{
					// The exact type is compared, so a subclass of TIPerformanceInformationMaking
					// and any other task from that factory are dropped.
					if(ti.GetType() == typeof(TIPerformanceInformationMaking))
					{
						ret.Add( ti );
					}
				}
			}

			ServerGroupNode sgn;
			ServerNode srv;
			foreach( ThresholdTarget thtar in ServiceRegistry.ThresholdSetting.ThresholdTargets )
			{
				// An AllDescendants target gets one instance per child node, each at
				// OTHER_THAN_MONITORING_GROUP level; a failed lookup or a failed cast to
				// ServerGroupNode skips the target, while a child that is not a ServerNode throws
				// out of Make.
				if( thtar.NodeType == TargetNodeType.AllDescendants )
				{
					sgn=null;
					try{
						sgn = (ServerGroupNode)ServiceRegistry.Resources.Find( thtar.NodeLevel, thtar.NodeID );
					}catch{
						continue;
					}

					foreach( Node nd in sgn.Nodes )
					{
						srv=(ServerNode)nd;
						ret.Add( new TIThresholdMonitoringInstanceMaking(
							ServiceRegistry.ThresholdManager,
							thtar,
							srv.ID,
							RmTargetNodeLevel.OTHER_THAN_MONITORING_GROUP ) );
					}
				}
				else
				{
					// Any other target gets a single instance on its own node and level.
					ret.Add( new TIThresholdMonitoringInstanceMaking(
						ServiceRegistry.ThresholdManager,
						thtar,
						thtar.NodeID,
						thtar.NodeLevel ) );
				}
			}

			TaskInformation[] tiArray = new TaskInformation[ret.Count];
			int i = 0;
			foreach( TaskInformation ti in ret.ToArray() )
			{
				tiArray[i++] = ti;
			}

			return tiArray;
		}
	}

	public class TFServiceStopOrWait : TaskFactory
	{
		public TFServiceStopOrWait() {}

		public override TaskInformation[] Make()
		{
			PerformanceDataGatheringInstance[] instances = ServiceRegistry.GatheringInstanceManager.AllInstance();
			ArrayList threshInstances = ServiceRegistry.ThresholdManager.ThresholdMonitoringInstances;

			// The array is sized to both counts together: every gathering instance gets a delete
			// task, followed by every threshold instance.
			TaskInformation[] ret = new TaskInformation[ instances.Length + threshInstances.Count ];
			int i = 0;

			foreach(PerformanceDataGatheringInstance instance in instances)
			{
				ret[i++] = new TIPerformanceInformationDeleting( ServiceRegistry.GatheringInstanceManager, instance.PfmInf, instance.Group, instance.Server);
			}

			foreach( ThresholdMonitoringInstance thTar in threshInstances )
			{
				ret[i++] = new TIThresholdMonitoringInstanceDeleting(ServiceRegistry.ThresholdManager, thTar.Target, thTar.TargetNodeID, thTar.TargetNodeLevel);
			}


			return ret;
		}
	}

	public class TILogonClientNotice : TIClientNotice, TaskExecuter
	{
		public string Uri;
		public string Server;

		public TILogonClientNotice(string server, string uri)
		{
			Server = server;
			Executer = this;
			Uri = uri;
		}

		public void Execute(TaskInformation ti)
		{
			try
			{
				// A remoting proxy is obtained from the client's Uri with a fixed path suffix; any
				// failure is reported through Service.Notify with the message and Uri and is not
				// rethrown.
				ReceiveNotice receiveNotice = (ReceiveNotice)Activator.GetObject(typeof(ReceiveNotice), Uri + "/SystemMonitorPerformance/ReceiveNotice");
				receiveNotice.NotifyLogonChecked(Server, Uri);
			}
			catch (System.Exception e)
			{
				ServiceRegistry.Service.Notify(27, e.Message, Uri);
			}
		}
	}

	/// <summary>
	/// Builds a single logon notice for the given server and Uri.
	/// </summary>
	public class TFLogon : TaskFactory
	{
		public string Server;
		public string Uri;

		public TFLogon(string server, string uri)
		{
			Server = server;
			Uri = uri;
		}

		public override TaskInformation[] Make() 
		{
			TaskInformation[] tis = new TaskInformation[1];
			tis[0] = new TILogonClientNotice(Server, Uri);

			return tis;
		}
	}

	/// <summary>
	/// Static holder of the service's shared managers; SSHProvider and UCConnector reach
	/// configuration through Service, DefaultData and SshEncodeData here.
	/// </summary>
	public class ServiceRegistry
	{
		public static OSInformationManager OSInformationManager;
		public static ResourceMonitorService Service = null;
		public static DataBaseForService DataBase = null;
		public static PerformanceDataGatheringInstanceManager GatheringInstanceManager = null;
		public static OnTimerSummaryManager SummaryManager = null;
		public static PerformanceDataDeleter DataDeleter = null;
		public static DataBaseSizeChecker DBSizeChecker = null;
		public static DataReaderStrategy DataReaderStrategy = null;
		public static TaskManager TaskManager = null;
		public static BuiltinPerformanceInformationDataManager BuiltinPfmData = null;
		public static LinuxPerformanceInformationDataManager LinuxPfmData = null;
		public static EsxPerformanceIndicatorDataManager EsxPfmData = null;
		public static DataBaseSetting DBSetting = null;
		public static InitializedData DefaultData = null;
		public static SvResourceManager Resources = null;
		public static SvPerformanceSetting PerformanceSetting = null;
		public static SvPerformanceCollectSettingManager CollectSettingManager = null;
		public static SvCustomVariableManager CustomVariable = null;
		public static bool IsAbortEndStart = false;
		public static ThresholdMonitoringManager ThresholdManager = null;
		public static ThresholdSetting ThresholdSetting = null;
		public static OnTimerWinSRCManager WinSRCManager = null;
		public static TestDataManager TestDataManager = null;
		public static LocalScriptDataProvider LocalScriptDataProvider = null;
		public static SshEncodeDataManager SshEncodeData = null;
		public static CustomEsxCounterDataManager CustomEsxCounterData = null;
		public static ReflectionSettingDataManager ReflectionSettingData = null;

		/// <summary>
		/// After End, code that still reads the cleared fields gets null; EsxPfmData,
		/// CustomVariable, WinSRCManager and IsAbortEndStart keep their values.
		/// </summary>
		public static void End()
		{
			Service = null;
			OSInformationManager = null;
			DataBase = null;
			GatheringInstanceManager = null;
			SummaryManager = null;
			DataDeleter = null;
			DBSizeChecker = null;
			TaskManager = null;
			BuiltinPfmData = null;
			LinuxPfmData = null;
			DBSetting = null;
			DefaultData = null;
			Resources = null;
			PerformanceSetting = null;
			CollectSettingManager = null;
			ThresholdManager = null;
			ThresholdSetting = null;
			TestDataManager = null;
			DataReaderStrategy = null;
			LocalScriptDataProvider = null;
			SshEncodeData = null;
			CustomEsxCounterData = null;
			ReflectionSettingData = null;
		}
	}
}
