namespace MireZa.Performance
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// The service's settings that the console reads and changes (ServiceConfiguration,
	/// SetServiceConfiguration): the accounts, the management servers' names, the PVM reflection,
	/// the database size warning (GB), the debug log and the remoting port (from the init file).
	/// </summary>
	[Serializable]
	public class ServiceConfiguration
	{
		public ConnectionSetting ConnectionSettingInformation = new ConnectionSetting();
		public string SystemProvisioningServerName = "";
		public string SystemMonitorServerName = "";
		public ReflectPvmOption ReflectPvm = new ReflectPvmOption();
		public float DBSizeWarningValue = 9;
		public TraceLevel DebugLogLevel = TraceLevel.Info;
		public uint DebugLogFileSize = 10485760;
		public uint DebugLogFileCount = 5;
		public int PortNo = 26200;

		public ServiceConfiguration Copy()
		{
			ServiceConfiguration ret = (ServiceConfiguration)this.MemberwiseClone();
			ret.ConnectionSettingInformation = (ConnectionSetting)this.ConnectionSettingInformation.Clone();
			ret.ReflectPvm = this.ReflectPvm.Copy();
			return ret;
		}
	}
}
