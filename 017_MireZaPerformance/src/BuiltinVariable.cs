namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The builtin variables a script indicator's command line may name.
	/// </summary>
	[Serializable]
	public enum BuiltinVariable
	{
		SYSMON_COLLECTION_INTERVAL = 0,
		SYSMON_PERFORMANCE_INDICATOR = 1,
		SYSMON_START_TIME = 2,
		SYSMON_FIXED_START_TIME = 3,
		SYSMON_Target = 4,
		SYSMON_USERNAME = 5,
		SYSMON_GROUP = 6,
		SYSMON_PVM_PATH = 7
	}
}
