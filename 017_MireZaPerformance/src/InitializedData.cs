namespace MireZa.Performance
{
	using System;
	using System.Xml.Serialization;

	/// <summary>
	/// The service's start-up settings, kept in rm_service_init.xml beside the service
	/// (InitializedDataFactory): the remoting port, waits and time-outs, the gathering's limits,
	/// the script and SSH settings, the debug log and the encryption algorithm the stored accounts
	/// were written with. A value the file leaves out keeps the default given here.
	/// </summary>
	[Serializable]
	public class InitializedData
	{
		public int PortNo = 26200;
		public bool UseIpAddress = false;
		public int SCMTimeout = 300;
		public int DBServiceWaitTime = 60;
		/// <summary>Minutes between the runs of the deleter of old data.</summary>
		public int DeletingTimeSpanMinutes = 60;
		public int AllowGatheringErrorNum = 3;
		public int AccessErrorSleepInterval = 1;
		public int GatheringInstanceWorkers = 10;
		public int PerfCollectFromPvmExecutingCount = 5;
		public int PerfCollectFromLocalScriptExecutingCount = 5;
		public int CloseSharedResourcesExecuteTime = 30;
		public CSRSetting CSRSetting = new CSRSetting();
		public double CommandOmitRatio = 0.5;
		public int DaysOfUseOneHourData = 7;
		public int GetSpanLimitDays = 31;
		public string ReadjustSummaryDataScope = "Off";
		public int ReadjustTime = 0;
		public int OutputExceededDataCount = 0;
		public int SSHPortNum = 22;
		/// <summary>Seconds an SSH command may take.</summary>
		public int SSHTimeout = 60;
		public string PromptString = "$ ";
		public int LocalScriptExecuteTimeout = 60;
		public int LunMonitorScriptExecuteTimeout = 120;
		public int ScriptOutputUpperLimit = 1048576;
		public string ScriptParameterMatchRegex = @"\$:(\w+)";
		public string ScriptDateTimeFormat = "yyyy/MM/dd HH:mm:ss";
		public string ScriptInputDatetimeFormat = "yyyy/MM/dd HH:mm:ss";
		public int PerformanceCounterTimeout = 30000;
		public int GetPerformanceCounterTimeout = 30000;
		public int WMIGatherPerformanceTimeout = 30000;
		public string VirtualNetworkDeviceRegex = "(virtual|vmware|hyper-v)";
		public bool EnableCsvMonitoring = false;
		public bool UseVmwareCmd = false;
		public bool CollectVMPerfInforFromVMware = true;
		public bool EnableGetDataBySSHOrTelnetForEsx25 = false;
		/// <summary>Milliseconds an ESX datastore list stays fresh.</summary>
		public int EsxRefreshDatastoreInterval = 300000;
		/// <summary>Hours after which an unseen ESX datastore summary is dropped.</summary>
		public int EsxDatastoreSummaryDeletingInterval = 24;
		public VISdkSetting VISdkSetting = new VISdkSetting();
		public XenSdkSetting XensdkSetting = new XenSdkSetting();
		public int XenApiTimeout = 30000;
		public string SysmonHostName = "";
		public bool StackTraceOutToEventLog = false;
		public bool UseDebugConsole = false;
		public string DebugLogFileName = "rm_service.log";
		public bool PerformanceDataTestMode = false;
		public string PerformanceDataTestFileName = "rm_testdata.xml";
		public string Encryption = "";

		[XmlIgnore]
		public TimeSpan DeletingTimeSpan
		{
			get { return new TimeSpan(0, DeletingTimeSpanMinutes, 0); }
			set { DeletingTimeSpanMinutes = (int)value.TotalMinutes; }
		}
	}

	/// <summary>
	/// When the IPC$ shares opened to Windows servers are closed: every Interval hours from
	/// Basetime, in the task queue or beside it (IsAsync).
	/// </summary>
	[Serializable]
	public class CSRSetting
	{
		public bool Enable = false;
		public DateTime Basetime = new DateTime(2000, 1, 1, 3, 0, 0);
		public int Interval = 24;
		public bool IsAsync = true;
	}

	/// <summary>
	/// The port of the vCenter/ESX web service.
	/// </summary>
	[Serializable]
	public class VISdkSetting
	{
		public int VIWebServicePort = 443;
	}

	/// <summary>
	/// The port of a Xen host's XML-RPC API.
	/// </summary>
	[Serializable]
	public class XenSdkSetting
	{
		public int XenRPCPort = 443;
	}
}
