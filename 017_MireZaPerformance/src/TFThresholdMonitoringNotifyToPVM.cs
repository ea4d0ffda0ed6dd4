namespace MireZa.Performance
{
	/// <summary>
	/// 自レイヤからPVMサーバの通信要求を行うタスクファクトリです。
	/// </summary>
	public class TFThresholdMonitoringNotifyToPVM : TaskFactory
	{
		/// <summary>
		/// 通知先情報
		/// </summary>
		private ThresholdNotice Notice;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="notice">通知先情報</param>
		public TFThresholdMonitoringNotifyToPVM(ThresholdNotice notice)
		{
			// One factory yields exactly one notify task for the given notice.
			Notice = notice;
		}

		/// <summary>
		/// タスク情報の配列を作成します 
		/// </summary>
		public override TaskInformation[] Make()
		{
			return new TaskInformation[] { new TIThresholdMonitoringNotifyToPVM(Notice) };
		}
	}

	/// <summary>
	/// 自レイヤからPVMサーバの通信要求を行うタスクファクトリです。
	/// </summary>
	public class TFThresholdMonitoringRecoverNotifyToPVM : TaskFactory
	{
		/// <summary>
		/// 通知先情報
		/// </summary>
		private ThresholdNotice Notice;

		/// <summary>
		/// インスタンスを初期化します。
		/// </summary>
		/// <param name="notice">通知先情報</param>
		public TFThresholdMonitoringRecoverNotifyToPVM(ThresholdNotice notice)
		{
			// Same single-task shape as above, but for a recovery notice.
			Notice = notice;
		}

		/// <summary>
		/// タスク情報の配列を作成します 
		/// </summary>
		public override TaskInformation[] Make()
		{
			return new TaskInformation[] { new TIThresholdMonitoringRecoverNotifyToPVM(Notice) };
		}
	}
}
