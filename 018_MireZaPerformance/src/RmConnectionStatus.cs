namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// The state of the console's connection to one resource monitor service.
	/// </summary>
	[Serializable]
	public enum RmConnectionStatus
	{
		UnConnect = 0,
		Connecting = 1,
		Connected = 2,
		Connect = Connected,
		LogonError = 3,
		Destroy = 4
	}
}
