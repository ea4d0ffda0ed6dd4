/*
 * Creates and runs the client notice for a changed performance setting. The factory emits that
 * notice, plus a resources-changed notice when its flag is set.
 */
namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// Acts as its own executer. Execute hands this task to NotifyClient, and Notify forwards the
	/// source server name to the receiver's NotifyPerformanceInformationSettingChange.
	/// </summary>
	public class TIPerformanceSettingChange : TIClientNotice, TaskExecuter, NotifyClient
	{
		public TIPerformanceSettingChange()
		{
			Executer = this;
		}
		
		public void Execute( TaskInformation ti )
		{
			ServiceRegistry.Service.NotifyClient( this );
		}

		public void Notify( ReceiveNotice receiveNotice, String fromserver, params Object[] args )
		{
			receiveNotice.NotifyPerformanceInformationSettingChange( fromserver );
		}
	}

	public class TFPerformanceSettingChange : TaskFactory
	{
		private Boolean ServerStatusChange;

		public TFPerformanceSettingChange( Boolean serverStatusChange )
		{
			ServerStatusChange = serverStatusChange;
		}

		public override TaskInformation[] Make()
		{
			Int32 cnt = 0;
			if( ServerStatusChange ) { cnt = 1; }

			// The array has length 1, or 2 when ServerStatusChange is true; index 0 always holds
			// the setting-change notice.
			TaskInformation[] Components = new TaskInformation[cnt + 1];

			Components[0] = new TIPerformanceSettingChange();
			if( ServerStatusChange )
			{
				Components[1] = new TIResourcesChangedClientNotice();
			}
			
			return Components;
		}
	}
}
