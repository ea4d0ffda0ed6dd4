namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The kind of a task in the service's task queue; the executing-task listing names it.
	/// </summary>
	[Serializable]
	public enum TaskType
	{
		// The task manager hands a task to the channel of its type; the names the tasks set
		// stand for the channel that runs them.
		Gathering = 0,
		Performance = Gathering,
		SendClient = 2,
		ClientNotice = SendClient,
		TYPE_CLIENT_NOTICE = SendClient,
		THRESHOLD_STATUS_CHANGE = SendClient,
		PvmResourse = 4,
		PERFORMANCE_COLLECTING = PvmResourse,
		ThresholdInstance = 5,
		THRESHOLD_MONITORING_INSTANCE = ThresholdInstance,
		ThresholdSetting = 6,
		CollectSetting = 7,
		TYPE_PERFORMANCE_COLLECT_SETTING = CollectSetting,
		PVMNotice = 8,
		NOTIFY_TO_PVM = PVMNotice,
		SendAgentStatusClient = 9,
		ODER = SendAgentStatusClient
	}
}
