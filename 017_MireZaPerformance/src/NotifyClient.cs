namespace MireZa.Performance
{
	/// <summary>A task that tells each console's ReceiveNotice what changed (ResourceMonitorService.NotifyClient).</summary>
	public interface NotifyClient
	{
		void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args);
	}
}
