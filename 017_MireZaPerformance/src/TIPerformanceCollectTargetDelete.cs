namespace MireZa.Performance
{
	/// <summary>
	/// 性能収集パフォーマンス収集装置削除タスクインスタンスクラス。
	/// </summary>
	public class TIPerformanceCollectTargetDelete : TIPerformanceCollectSetting
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="executer">タスク実行者。</param>
		/// <param name="target">対象パフォーマンス収集装置。</param>
		public TIPerformanceCollectTargetDelete( TaskExecuter executer, PerformanceCollectTarget target ) : base( executer, target ) {}
	}
}
