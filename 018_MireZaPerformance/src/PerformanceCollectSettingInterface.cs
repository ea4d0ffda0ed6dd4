namespace MireZa.Performance
{
	/// <summary>
	/// The service's collect targets as the console reads and replaces them.
	/// </summary>
	public interface PerformanceCollectSettingInterface
	{
		object GetSetting();
		void SetSetting(object setting);
	}
}
