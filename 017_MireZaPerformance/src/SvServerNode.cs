namespace MireZa.Performance
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A monitored server as the service holds it: the providers it is reached through, the
	/// account it is reached with, its access error counts and how many gathering instances of
	/// each kind run on it.
	/// </summary>
	[Serializable]
	public class SvServerNode : ServerNode
	{
		public int AccessErrors;
		public DateTime AccessErrorTime = DateTime.MinValue;
		public int WindowsSSHAccessErrors;
		public DateTime WindowsSSHAccessErrorTime = DateTime.MinValue;
		public int WindowsWMIAccessErrors;
		public DateTime WindowsWMIAccessErrorTime = DateTime.MinValue;
		public bool IsPvmTypeError;
		public bool IsHostTypeError;
		public int PerformanceInformationErrors;
		public int ConnectionID;
		public int ThresholdWarnings;
		public int ThresholdErrors;
		public bool DeleteFlag;
		public DateTime DeleteTime = DateTime.MinValue;

		public int PhysicalTypeInstanceCount;
		public int PvmTypeInstanceCount;
		public int HostTypeInstanceCount;
		public int WMIExecuteInstanceCount;
		public int LocalScriptExecuteInstanceCount;
		public int RemoteScriptExecuteInstanceCount;

		[NonSerialized] public AccessProvider AccessProvider;
		[NonSerialized] public WinAccessProvider WinAccessProvider;
		[NonSerialized] public WMIAccessProvider WMIAccessProvider;
		[NonSerialized] public EsxAccessProvider EsxAccessProvider;
		[NonSerialized] public XenAccessProvider XenAccessProvider;

		[NonSerialized] private Dictionary<int, RegatherInfo> _RegatherInfos = new Dictionary<int, RegatherInfo>();

		/// <summary>
		/// The name or address the server is reached at.
		/// </summary>
		public string AccessName
		{
			get { return string.IsNullOrEmpty(IPAddress) ? Name : IPAddress; }
		}

		/// <summary>
		/// The name the server is known by in PVM.
		/// </summary>
		public string PvmNodeName
		{
			get { return Name; }
		}

		/// <summary>
		/// The rules under which a node holds its own accounts: the setting given to nodes made
		/// from the management server (ConnectionSetting) or the one set in the console's
		/// dialogs (AvailableExSetting).
		/// </summary>
		public const AcquireConnectionSettingRule OwnSetting = AcquireConnectionSettingRule.ConnectionSetting | AcquireConnectionSettingRule.AvailableExSetting;

		/// <summary>
		/// The connection setting in force: the server's own, else its group's, else the
		/// service's.
		/// </summary>
		public ConnectionSetting Connection
		{
			get
			{
				if ((GetConnectionRule & OwnSetting) != 0)
					return ConnectionSettingInformation;
				ServerGroupNode group = Parent as ServerGroupNode;
				if (group != null && (group.GetConnectionRule & OwnSetting) != 0)
					return group.ConnectionSettingInformation;
				if (ServiceRegistry.Service != null && ServiceRegistry.Service.Config != null)
					return ServiceRegistry.Service.Config.ConnectionSettingInformation;
				return ConnectionSettingInformation;
			}
		}

		/// <summary>
		/// The account of the server's OS: Windows for Windows servers, else the SSH account.
		/// </summary>
		public AccountSetting Account
		{
			get { return IsWindows ? Connection.WindowsAccount : Connection.LinuxAccount; }
		}

		/// <summary>
		/// The SSH account (scripts run over SSH).
		/// </summary>
		public AccountSetting WindowsSSHAccount
		{
			get { return Connection.LinuxAccount; }
		}

		private bool IsWindows
		{
			get
			{
				switch (OSType)
				{
					case OSType.Windows:
					case OSType.PhysicalHyperVServer:
					case OSType.Windows_HyperV:
					case OSType.Windows_OnVM:
					case OSType.Windows_OnPhysical:
					case OSType.VSM_WIN:
						return true;
					default:
						return false;
				}
			}
		}

		/// <summary>
		/// How many kinds of gathering instance run on the server.
		/// </summary>
		public int InstanceTypeNum
		{
			get
			{
				int num = 0;
				foreach (int count in new int[] { PhysicalTypeInstanceCount, PvmTypeInstanceCount, HostTypeInstanceCount,
					WMIExecuteInstanceCount, LocalScriptExecuteInstanceCount, RemoteScriptExecuteInstanceCount })
				{
					if (count > 0)
						num++;
				}
				return num;
			}
		}

		public bool isAccessError()
		{
			return AccessErrors >= ServiceRegistry.DefaultData.AllowGatheringErrorNum;
		}

		public bool isWindowsSSHAccessError()
		{
			return WindowsSSHAccessErrors >= ServiceRegistry.DefaultData.AllowGatheringErrorNum;
		}

		public bool isWMIAccessError()
		{
			return WindowsWMIAccessErrors >= ServiceRegistry.DefaultData.AllowGatheringErrorNum;
		}

		/// <summary>
		/// Makes the providers the server is reached through.
		/// </summary>
		public void Init()
		{
			if (WinAccessProvider == null)
				WinAccessProvider = new WinAccessProvider();
			if (WMIAccessProvider == null)
				WMIAccessProvider = new WMIAccessProvider();
			if (EsxAccessProvider == null)
				EsxAccessProvider = new EsxAccessProvider();
			if (XenAccessProvider == null)
				XenAccessProvider = new XenAccessProvider();
			if (AccessProvider == null)
			{
				try
				{
					AccessProvider = new AccessProviderFactory().Make(Account.Protocol, OSType);
					AccessProvider.Init();
				}
				catch (AccessProviderException)
				{
					AccessProvider = null;
				}
			}
		}

		/// <summary>
		/// Makes the providers again (the account setting changed).
		/// </summary>
		public void InitProvider()
		{
			End();
			Init();
		}

		/// <summary>
		/// Closes the providers.
		/// </summary>
		public void End()
		{
			if (AccessProvider != null) { AccessProvider.End(); AccessProvider = null; }
			if (WinAccessProvider != null) { WinAccessProvider.End(); WinAccessProvider = null; }
			if (WMIAccessProvider != null) { WMIAccessProvider.End(); WMIAccessProvider = null; }
			if (XenAccessProvider != null) { XenAccessProvider.End(); XenAccessProvider = null; }
			EsxAccessProvider = null;
		}

		/// <summary>
		/// Clears every access error after a recovery and tells the consoles.
		/// </summary>
		public void SetAccessErrorRecover()
		{
			ServiceRegistry.Resources.SvSetAccessRecover(this);
		}

		/// <summary>
		/// The server's gathering status follows its access and indicator errors; the consoles
		/// are told when it changes.
		/// </summary>
		public void ChangeAccessStatus()
		{
			RmGathering status = GatheringStatus;
			if (GatheringFlag != RmGathering.ON)
				status = GatheringFlag;
			else if (isAccessError() || isWindowsSSHAccessError() || isWMIAccessError() || IsPvmTypeError || IsHostTypeError)
				status = RmGathering.SuspendError;
			else if (PerformanceInformationErrors > 0)
				status = RmGathering.PARTIAL;
			else
				status = RmGathering.ON;
			if (status != GatheringStatus)
			{
				GatheringStatus = status;
				if (ServiceRegistry.TaskManager != null)
					ServiceRegistry.TaskManager.Add(new TFReflectPVMServerGroup());
			}
		}

		public void ChangePerformanceInformationStatus()
		{
			ChangeAccessStatus();
		}

		/// <summary>
		/// Keeps the indicator whose value failed, to be gathered again once the server answers.
		/// </summary>
		public void AddRegatherInfo(PerformanceInformation pfmInf, PerformanceInformationEntity entity, TimeSpan span)
		{
			lock (RegatherInfos)
			{
				if (!RegatherInfos.ContainsKey(pfmInf.ID))
					RegatherInfos[pfmInf.ID] = new RegatherInfo(pfmInf, entity, span, DateTime.UtcNow);
			}
		}

		public void RemoveRegatherInfo(int pfmInfID)
		{
			lock (RegatherInfos)
			{
				RegatherInfos.Remove(pfmInfID);
			}
		}

		public Dictionary<int, RegatherInfo> RegatherInfos
		{
			get
			{
				if (_RegatherInfos == null)
					_RegatherInfos = new Dictionary<int, RegatherInfo>();
				return _RegatherInfos;
			}
		}
	}
}
