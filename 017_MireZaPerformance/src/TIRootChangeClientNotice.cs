namespace MireZa.Performance
{
	/// <summary>
	/// Tells each console that the root node changed.
	/// </summary>
	public class TIRootChangeClientNotice : TIClientNotice, TaskExecuter, NotifyClient
	{
		public TIRootChangeClientNotice() { Executer = this; }
		public void Execute(TaskInformation ti)
		{
			ServiceRegistry.Service.NotifyClient(this);
		}
		public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
		{
			receiveNotice.NotifyRootChange(fromserver);
		}
	}
}
