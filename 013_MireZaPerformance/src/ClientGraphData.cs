/*
 * Holds one graph target's time-ordered samples and keeps their maximum, minimum, total, average
 * and a drawing scale current. AddData appends only samples newer than the last stored one.
 * RemoveData drops samples before a cutoff. Both end by recomputing the statistics through
 * Calculate, or by resetting them through Init when nothing remains. The scale is either the
 * target's fixed Scale or, when AutoScale is on, a power of ten derived from the maximum.
 */
using System;
using System.Collections;

namespace MireZa.Performance
{
	/// <summary>
	/// 描画用のデータ
	/// </summary>
	public class ClientGraphData
	{
		/// <summary>
		/// 最大値
		/// </summary>
		public float Maximum;
		/// <summary>
		/// 最小値
		/// </summary>
		public float Minimum;
		/// <summary>
		/// 平均値
		/// </summary>
		public float Average;
		/// <summary>
		/// 合計値
		/// </summary>
		public float Total;
		/// <summary>
		/// スケール
		/// </summary>
		public double Scale;
		/// <summary>
		/// データ
		/// </summary>
		public ArrayList DataArray;
		/// <summary>
		/// 対象
		/// </summary>
		public GraphTarget GraphTarget;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="target">描画対象</param>
		public ClientGraphData(GraphTarget target)
		{
			this.DataArray = new ArrayList();
			// GraphTarget must be assigned before Init, because Init reads AutoScale and Scale
			// from it.
			this.GraphTarget = target;					
			this.Init();
		}


		/// <summary>
		/// 初期化する
		/// </summary>
		private void Init()
		{
			this.Maximum = 0;
			this.Minimum = 0;
			this.Average = 0;
			this.Total = 0;

			// With AutoScale on, the scale stays 1 until Calculate sees a positive maximum.
			if ( this.GraphTarget.AutoScale )
			{
				this.Scale = 1;
			}
			else
			{
				this.Scale = this.GraphTarget.Scale;
			}
		}

		/// <summary>
		/// 比較する
		/// </summary>
		/// <param name="obj">比較オブジェクト</param>
		/// <returns>比較結果</returns>
		public int CompareTo(Object obj)
		{
			// Any other type, including null, throws rather than returning an ordering; instances
			// are ordered by their target's NodePath.
			if ( obj is ClientGraphData )
			{
				ClientGraphData work = (ClientGraphData)obj;					
				return this.GraphTarget.NodePath.CompareTo(work.GraphTarget.NodePath);
			}
			else
			{
				throw new ArgumentException("object is not a ClientGraphData");
			}
		}

		/// <summary>
		/// データを足す
		/// </summary>
		/// <param name="datas">データ</param>
		public void AddData(Data[] datas)
		{
			ArrayList newdatas = new ArrayList();
			DateTime lastdatatime;

			// Every incoming sample is compared with the time of the stored last element, read
			// once before the loop, so samples within one batch are not compared with each other.
			if ( this.DataArray.Count > 0 )
			{
				lastdatatime = ((Data)(this.DataArray[this.DataArray.Count - 1])).Time;
			}
			else
			{
				lastdatatime = DateTime.MinValue;
			}

			foreach ( Data data in datas )
			{
				if ( data.Time > lastdatatime )
				{
					newdatas.Add( data );
				}
			}

			foreach ( Data data in newdatas )
			{
				this.DataArray.Add( data );
			}

			// Calculate reads DataArray[0], so it is skipped while nothing has ever been stored.
			if ( this.DataArray.Count != 0 )
			{
				this.Calculate();
			}
		}

		/// <summary>
		/// データを削除する
		/// </summary>
		/// <param name="removeTime">削除位置</param>
		public void RemoveData(DateTime removeTime)
		{
			ArrayList removearray = new ArrayList();

			// An element is dropped when the element after it is already before the cutoff, so the
			// last sample before the cutoff survives. Example: times 10, 20, 30 with cutoff 25: at
			// index 1 the time 20 is before 25, so 10 is dropped; at index 2 the time 30 is not,
			// so 20 and 30 remain.
			if ( this.DataArray.Count > 1 )
			{
				for ( int i = 1; i < this.DataArray.Count; i++ )
				{
					if ( ((Data)this.DataArray[i]).Time < removeTime )
					{
						removearray.Add(this.DataArray[i-1]);
					}
				}
			}

			// The last element has no successor, so it goes only when it is itself before the
			// cutoff; if every sample is before it, all are removed.
			if ( this.DataArray.Count > 0 && ((Data)this.DataArray[this.DataArray.Count-1]).Time < removeTime )
			{
				removearray.Add(this.DataArray[this.DataArray.Count-1]);
			}

			// Removal happens after the scan so indices do not shift while it runs.
			foreach ( Data d in removearray )
			{
				this.DataArray.Remove(d);
			}

			// An empty array is reset through Init, since Calculate would index element 0.
			if ( this.DataArray.Count == 0 )
			{
				this.Init();
			}
			else
			{
				this.Calculate();
			}
		}

		/// <summary>
		/// 統計を算出する
		/// </summary>
		private void Calculate()
		{
			// Seeding from element 0 requires a non-empty array, which both callers check.
			this.Maximum = ((Data)this.DataArray[0]).Value;
			this.Minimum = ((Data)this.DataArray[0]).Value;
			this.Total = 0;

			foreach ( Data d in this.DataArray )
			{
				if ( this.Maximum < d.Value )
				{
					this.Maximum = d.Value;
				}

				if ( this.Minimum > d.Value )
				{
					this.Minimum = d.Value;
				}

				this.Total += d.Value;
			}

			this.Average = this.Total / this.DataArray.Count;				

			// Log10 needs a positive argument; with a zero or negative maximum the previous scale
			// is kept.
			if ( this.Maximum > 0 && this.GraphTarget.AutoScale )
			{
				// The scale brings the maximum into the range above 10 up to 100. Example: maximum
				// 350 gives log10 about 2.54, ceiling 3, scale 10^(2-3) = 0.1, scaled maximum 35;
				// maximum 0.5 gives ceiling 0, scale 100, scaled maximum 50.
				this.Scale = Math.Pow(10, 2 - Math.Ceiling(Math.Log10(double.Parse(Maximum.ToString()))));
			}
		}
	}
}
