namespace MireZa.Performance
{
	/// <summary>
	/// The service's threshold methods and targets as the console reads and replaces them.
	/// </summary>
	public interface ThresholdSettingInterface
	{
		object GetSetting();
		void SetSetting(object setting);
	}
}
