namespace MireZa.Performance
{
	/// <summary>
	/// What a list column shows: an indicator's value (Perf, also what a column of the dynamic
	/// definition holds until it is defined), or of a server the management server, group, node ID
	/// and name, the monitored target and type, the status icon, the OS or the IP address.
	/// </summary>
	public enum DataID
	{
		Perf = 0,
		Host = 1,
		Group = 2,
		NodeID = 3,
		NodeName = 4,
		MonTarget = 5,
		MonType = 6,
		Status = 7,
		OSType = 8,
		IPAddress = 9
	}
}
