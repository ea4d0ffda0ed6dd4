/*
 * Gathers performance samples for one graph target into time buckets and turns them into plot
 * points. The constructor resolves the target node into its servers, kept by server ID, and opens
 * a single current bucket. GraphDataFactory builds either the RealTimeGraphData or the
 * HistoricalGraphData form. The add methods are empty at this level. GetData reads every filled
 * bucket through the chosen statistic, then discards them all and starts a new bucket, so each
 * call returns only what was gathered since the previous call.
 */
using System;
using System.Collections;


namespace MireZa.Performance
{
	/// <summary>
	/// グラフ表示情報を保持するオブジェクト
	/// </summary>
	public class GraphData :MarshalByRefObject 
	{
        /// <summary>
        /// 表示対象リソース
        /// </summary>
		protected Node _Target;

        /// <summary>
        /// 分析方法
        /// </summary>
		protected StatisticalMethod _StatisticalMethod;

		/// <summary>
		/// グラフ表示のために取得しているインスタンス
		/// </summary>
		protected System.Collections.Hashtable ServerList;

		/// <summary>
		/// 現在集計中の計算用データ
		/// </summary>
		protected CalcStatisticalData _CurStatData;
 
        /// <summary>
        /// データ
        /// </summary>
		protected ArrayList _CalcStatDatas;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="target">表示対象ノードオブジェクト</param>
		/// <param name="method">統計取得方法</param>
		public GraphData(Node target, StatisticalMethod method) 
		{
			this._Target = target;
			this._StatisticalMethod = method;

			//対象表示資源群
			Node[] list = null;

			// Exact type equality is used, so a node of any other type, derived types included,
			// falls through to the empty list.
			if (this._Target.GetType() == typeof(SvServerNode))
			{
				list		= new Node[1];

				// A single server target gives a one-element list.
				list[0]		= (Node)target;
			}
			else if(this._Target.GetType() == typeof(SvServerGroupNode))
			{
				list		= new Node[((GroupNode)(ServerGroupNode)((Node)(object)target)).Count];
				// A group target uses the group's own Nodes array as its server list.
				list = ((GroupNode)(ServerGroupNode)((Node)(object)target)).Nodes;
			}
			else if(this._Target.GetType() == typeof(RootNode))
			{
				list = new Node[ServiceRegistry.Resources.Count];
				// The root target covers every server in the registry.
				list = ServiceRegistry.Resources.AllServers;		
			}
            else
            {
                 // Any other node type yields no servers, so ServerList stays empty.
                 list = new Node[0];
            }

			//生成されたサーバ情報をリストに格納する
			//サーバIDをインスタンスのキーとして参照
			this.ServerList = new System.Collections.Hashtable();
			ServerData serverData;
			foreach (Node server in list)
			{
				serverData				= new ServerData();
				serverData.Server		= (ServerNode)(object)server;
				// Hashtable.Add throws on a duplicate key, so two nodes with the same ID make the
				// constructor fail.
				this.ServerList.Add(server.ID, serverData);
			}

			this._CalcStatDatas = new ArrayList();
			//計算用データ格納
			
			this._CurStatData = new CalcStatisticalData();
			
			// The current bucket is both _CurStatData and the last list entry. GetData depends on
			// this to find the bucket that may still be empty.
			this._CalcStatDatas.Add(this._CurStatData);
		}

		/// <summary>
		/// 統計取得情報を追加する
		/// </summary>
		public virtual void AddStatisticalData(bool update){}

		/// <summary>
		///  取得情報のオブジェクトを追加する
		/// </summary>
		/// <param name="data">取得された情報</param>
		public virtual void AddData(ServerData data, bool update){}

		/// <summary>
		/// グラフ情報の追加を終了する
		/// </summary>
		public virtual void EndAdd(bool update){}

		/// <summary>
		/// 集計情報の情報データを返す
		/// </summary>
		/// <returns></returns>
		public Data[] GetData()
		{
			int cnt;
			if (this._CalcStatDatas.Count == 0)
				cnt = 0;
			else
			{
				// A trailing bucket with no samples is left out. For example, three buckets with
				// the last at Num 0 give two points.
				if (((CalcStatisticalData)this._CalcStatDatas[this._CalcStatDatas.Count - 1]).Num == 0)
					cnt = this._CalcStatDatas.Count - 1;
				else
					cnt = this._CalcStatDatas.Count;
			}
			
			Data[] ret = new Data[cnt];
			for(int count = 0; count < cnt; count++)
			{
				CalcStatisticalData statData = (CalcStatisticalData)this._CalcStatDatas[count];
				ret[count].Time = statData.Central;

				// Any other method (Anomaly, Prediction) leaves the value at its default.
				switch (this._StatisticalMethod)
				{
					case StatisticalMethod.Maximum:
						ret[count].Value = statData.Maximum;
						break;
					case StatisticalMethod.Range:
						//上限値とする
						ret[count].Value = statData.UpperRange;
						break;
					case StatisticalMethod.Average:
						ret[count].Value = statData.Average;
						break;
					case StatisticalMethod.RowerRange:
						//下限値とする
						ret[count].Value = statData.RowerRange;
						break;
					case StatisticalMethod.Minimum:
						ret[count].Value = statData.Minimum;
						break;
					case StatisticalMethod.WeightedAverage:
						ret[count].Value = statData.WeightedAverage;
						break;
					case StatisticalMethod.Sum:
						ret[count].Value = statData.Summation;
						break;
					case StatisticalMethod.Latest:
						ret[count].Value = statData.Latest;
						break;
					case StatisticalMethod.Count:
						// For Count, the value is the number of samples in the bucket.
						ret[count].Value = statData.Num;
						break;
					case StatisticalMethod.Cumulative:
						ret[count].Value = statData.Total;
						break;
				}
			}
			// Clearing and then re-adding a fresh bucket restores the invariant the constructor
			// set up, so the next call starts from nothing.
			this._CalcStatDatas.Clear();
			this._CurStatData = new CalcStatisticalData();
			this._CalcStatDatas.Add(this._CurStatData);
			return ret;
		}

		public CalcStatisticalData CurStatData
		{
			get { return this._CurStatData; }
		}

	}
}
