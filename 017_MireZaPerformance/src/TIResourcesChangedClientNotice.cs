namespace MireZa.Performance
{
	/// <summary>
	/// Tells each console that the resource tree changed.
	/// </summary>
	public class TIResourcesChangedClientNotice : TIClientNotice, TaskExecuter, NotifyClient
	{
		public TIResourcesChangedClientNotice() { Executer = this; }
		public void Execute(TaskInformation ti)
		{
			ServiceRegistry.Service.NotifyClient(this);
		}
		public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
		{
			receiveNotice.NotifyResourcesChange(fromserver);
		}
	}
}
