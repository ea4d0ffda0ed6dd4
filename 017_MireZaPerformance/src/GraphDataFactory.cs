namespace MireZa.Performance
{
	/// <summary>
	/// GraphDataを返す
	/// </summary>
	public class GraphDataFactory
	{
		public GraphDataFactory() {	}

		/// <summary>
		/// GraphDataを作成する
		/// </summary>
		/// <param name="targetNode">対象とするリソース</param>
		/// <param name="method">統計方法</param>
		/// <param name="IsReal">リアルタイムフラグ</param>
		/// <returns>作成したオブジェクト</returns>
		public static GraphData Create(Node targetNode, StatisticalMethod method, bool IsReal)
		{
			// Realtime gets RealTimeGraphData; anything else gets HistoricalGraphData, the only
			// type SetTimeSpanForHistorical writes window times into.
			if (IsReal == true)
				return new RealTimeGraphData(targetNode, method);
			return new HistoricalGraphData(targetNode, method);
		}
	}
}
