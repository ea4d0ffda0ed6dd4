namespace MireZa.Performance
{
	/// <summary>
	/// Events of the service's own failures.
	/// </summary>
	public enum NotifyEvent : uint
	{
		CannotConnectDatabase = 12,
		CannotNotifyScreen = 27
	}
}
