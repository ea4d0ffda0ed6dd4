namespace MireZa.Performance
{
	/// <summary>
	/// What a list column shows of a server: the management server, group, node ID and name, the
	/// monitored target and type, the status icon, the OS, the IP address, or an indicator's value
	/// (Perf).
	/// </summary>
	public enum DataID
	{
		Host = 0,
		Group = 1,
		NodeID = 2,
		NodeName = 3,
		MonTarget = 4,
		MonType = 5,
		Status = 6,
		OSType = 7,
		IPAddress = 8,
		Perf = 9
	}
}
