namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The resource monitor service as its console and the command line reach it over remoting
	/// ("tcp://host:port/SystemMonitorPerformance/Service"): logon, the four settings, the graph
	/// data, the service configuration, pause and continue, and the console's notice addresses.
	/// </summary>
	public interface RemoteServerServiceInterface
	{
		bool Logon(byte[] cryptUser, byte[] cryptPass, string machine);
		bool Logon(byte[] cryptUser, byte[] cryptPass);
		void Logout(byte[] cryptUser, string machine);
		void Logout(byte[] cryptUser);
		ResourceManagerInterface GetResources();
		PerformanceSettingInterface GetPerformanceSetting();
		PerformanceCollectSettingInterface GetPerformanceCollectSetting();
		ThresholdSettingInterface GetThresholdSetting();
		ServiceConfiguration ServiceConfiguration { get; }
		void SetServiceConfiguration(ServiceConfiguration config);
		PerformanceStateManagerInterface GetPerformanceStateManager(string hostname);
		PerformanceStateManagerInterface GetPerformanceStateManager(string hostname, string uri);
		DateTime CurrentTime { get; }
		void ServicePause();
		void ServiceContinue();
		RmServiceStatus Status { get; }
		void ConnectCheck(string server, string uri);
		void AddConsoleUri(string uri);
		void RemoveConsoleUri(string uri);
		void AddReceiveNotice(string server, string uri);
		void RemoveReceiveNotice(string server, string uri);
		string CheckVersion();
		void LogonCheck(string server, string uri);
	}
}
