namespace MireZa.Performance
{
	// The calls a Windows gathering instance runs on a pool thread, so that a hung remote
	// counter or WMI call can be abandoned after its timeout.
	public delegate void PerformanceCounterInitMethod();
	public delegate float PerformanceCounterGetNextValueMethod();
	public delegate void PerformanceCounterCloseMethod();
	public delegate void PerformanceCounterCloseSharedResourcesMethod();
	public delegate float WMIGatheringPerformanceMethod();
}
