namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// A server's threshold state, as the service sets it when a threshold is passed (Warning or
	/// Error, from the threshold's ErrorLevel) or no longer passed (Normal); the console's status
	/// icon key ends with it.
	/// </summary>
	[Serializable]
	public enum RmThresholdStatus
	{
		Normal = 0,
		Warning = 1,
		Error = 2
	}
}
