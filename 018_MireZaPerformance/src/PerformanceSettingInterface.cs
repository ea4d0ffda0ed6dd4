namespace MireZa.Performance
{
	using System.Collections.Generic;

	/// <summary>
	/// The service's indicators as the console reads and replaces them, and the counters of a
	/// monitored server that a custom indicator may name.
	/// </summary>
	public interface PerformanceSettingInterface
	{
		object GetSetting();
		void SetSetting(object setting);
		List<PerfCounterInformation> GetPerformanceCounter(int serverID, ProviderType providerType, string categoryName);
	}
}
