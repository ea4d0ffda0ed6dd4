namespace MireZa.Performance
{
	/// <summary>
	/// 性能収集パフォーマンス収集装置追加タスクインスタンスクラス。
	/// </summary>
	public class TIPerformanceCollectTargetAdd : TIPerformanceCollectSetting
	{
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="executer">タスク実行者。</param>
		/// <param name="target">対象パフォーマンス収集装置。</param>
		public TIPerformanceCollectTargetAdd( TaskExecuter executer, PerformanceCollectTarget target ) :
			base( executer, target ) {}
	}
}
