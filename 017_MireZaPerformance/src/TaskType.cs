namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The kind of a task in the service's task queue; the executing-task listing names it.
	/// </summary>
	[Serializable]
	public enum TaskType
	{
		Gathering = 0,
		PERFORMANCE_COLLECTING = Gathering,
		Performance = 1,
		SendClient = 2,
		ClientNotice = 3,
		TYPE_CLIENT_NOTICE = ClientNotice,
		PvmResourse = 4,
		ThresholdInstance = 5,
		THRESHOLD_MONITORING_INSTANCE = ThresholdInstance,
		ThresholdSetting = 6,
		CollectSetting = 7,
		TYPE_PERFORMANCE_COLLECT_SETTING = CollectSetting,
		PVMNotice = 8,
		NOTIFY_TO_PVM = PVMNotice,
		SendAgentStatusClient = 9,
		ODER = 10,
		THRESHOLD_STATUS_CHANGE = 11
	}
}
