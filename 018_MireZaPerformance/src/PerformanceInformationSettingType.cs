namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Where an indicator's definition comes from: built into the product or defined by the user.
	/// Members that differ only in spelling stand for the same value.
	/// </summary>
	[Serializable]
	public enum PerformanceInformationSettingType
	{
		Builtin = 0,
		BUILTIN = Builtin,
		Built_in = Builtin,
		Predefined = Builtin,
		Custom = 1,
		PERFORMANCE_INFORMATION_OBJECT_CUSTOM = Custom,
		// The kind ssc_perf gives the indicators it adds.
		Default = Custom,
		THIRDPARTY = 2
	}
}
