/*
 * TFReadyGettingData.Make produces exactly one TIReadyGettingData task. When the task executes, it
 * tells the client screen at Uri that data for Server can now be fetched. A failed notification is
 * reported through the service's Notify rather than thrown.
 */
namespace MireZa.Performance
{
	using System;

	/// <summary>
	/// 画面に対して通知を行うクラス
	/// </summary>
	public class TIReadyGettingData: TIClientNotice, TaskExecuter
	{

		/// <summary>
		/// リモート接続用URI
		/// </summary>
		public string Uri;

		/// <summary>
		/// サーバ
		/// </summary>
		public string Server;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TIReadyGettingData(string server, string uri): base()
		{
			this.Server	= server;
			// The task registers itself as its own executer, so running it calls Execute below.
			this.Executer	= this;
			this.Uri	= uri;
		}

      
		public void Execute(TaskInformation ti)
		{
			try
			{

				// Activator.GetObject only builds a proxy, so connection errors surface at the
				// NotifyReadyGettingData call.
				ReceiveNotice receiver=(ReceiveNotice)Activator.GetObject(
					typeof(ReceiveNotice), Uri + "/SystemMonitorPerformance/ReceiveNotice");
				receiver.NotifyReadyGettingData(this.Server);

			}
			catch( Exception e )
			{
				// 画面通知失敗
				ServiceRegistry.Service.Notify( (uint)NotifyEvent.CannotNotifyScreen, e.Message, new object[] {Uri} );
			}

		}

      

	}



	/// <summary>
	/// 画面通知タスクを作成するクラス
	/// </summary>
	public class TFReadyGettingData : TaskFactory
	{

		/// <summary>
		/// サーバ
		/// </summary>
		public string Server;

		/// <summary>
		/// リモート接続用URI
		/// </summary>
		public string Uri;


		public TFReadyGettingData( string server, string uri )
		{
			Server = server;
			Uri = uri;
		}

      
		public override TaskInformation [] Make()
		{
         // データ取得の準備ができたことを画面に対して通知する
         return new TaskInformation [] { new TIReadyGettingData(this.Server, this.Uri) };
		}

      

	}
}
