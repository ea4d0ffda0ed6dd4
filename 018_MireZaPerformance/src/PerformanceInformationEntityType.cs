namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Which table an indicator's entity data comes from: builtin, Linux or custom definitions.
	/// Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum PerformanceInformationEntityType
	{
		Built_in = 0,
		PCL = Built_in,
		Linux = 1,
		ForLinux = Linux,
		RSL = Linux,
		Custom = 2,
		PERFORMANCEINFORMATIONENTITY_TYPE_CUSTOM = Custom
	}
}
