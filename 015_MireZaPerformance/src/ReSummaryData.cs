/*
 * Accumulates performance values into statistics and derives the time window and deletion cutoffs
 * for a resummary run. ServerData wraps either one raw Data point or a pre-aggregated SummaryData
 * together with its ServerNode. CalcStatisticalData.Add merges these into running minimum,
 * maximum, total, sum of squares, count and weighted sums. Calculation then turns those sums into
 * average, standard deviation, range, centre time and weighted average. ReSummaryExecuterInfo
 * computes the start, interval and delete times from a DataManageSetting in Init.
 */
using System;
using System.Collections;
using System.Text;

namespace MireZa.Performance
{
	/// <summary>
	/// IsSummaryData tells which of Data or SummaryData is filled. The parameterless constructor
	/// leaves both null and IsSummaryData false.
	/// </summary>
	public class ServerData
	{
		public Data Data;
		public ServerNode Server;
		public SummaryData SummaryData;
		public int ServerID;
		public bool IsSummaryData;

		public ServerData()
		{

		}

		public ServerData(Data data, ServerNode server)
		{
			Data = data;
			Server = server;
			IsSummaryData = false;
		}
		public ServerData(SummaryData data, ServerNode server)
		{
			SummaryData = data;
			Server = server;
			IsSummaryData = true;
		}
	}
	/// <summary>
	/// Values must be added in time order: Start comes from the first item added and End from the
	/// last. Calculation must run after the last Add.
	/// </summary>
	public class CalcStatisticalData
	{
		public DateTime End = DateTime.MinValue;
		public DateTime Start;
		public DateTime Central;
		public float UpperRange;
		public float RowerRange;
		public float Minimum;
		public float Maximum;
		public float Average;
		public float StandardDeviation;
		public float WeightedAverage;

		/// <summary>
		/// 総数
		/// </summary>
		public float Total;
		/// <summary>
		/// 二乗の総数
		/// </summary>
		public double SquareTotal;
		/// <summary>
		/// 個数
		/// </summary>
		public long Num;

		/// <summary>
		/// 重みをかけたデータの総数
		/// </summary>
		public double WeightedDataTotal;
		/// <summary>
		/// 総重み数
		/// </summary>
		public float WeightTotal;

		public void Add(ServerData data)
		{
			if (!data.IsSummaryData)
				Add(data.Data, data.Server);
			else
				Add(data.SummaryData, data.Server);

			data = null;
		}

		/// <summary>
		/// Each raw point counts once. A null node gives a weight of 0, so the point enters Num and
		/// Total but not the weighted sums. For example, 10 with weight 2 and 20 with weight 1 give
		/// 40 over a weight of 3, a weighted average of 13.33.
		/// </summary>
		private void Add(Data data, ServerNode node)
		{
			//　この結果で、既に存在するデータがなかったら、Start=End:Data.Time
			if (Num == 0)
			{
				Start = data.Time;
				End = data.Time;
				Minimum = data.Value;
				Maximum = data.Value;
				Total = data.Value;
				// The value is squared in double, so SquareTotal keeps more precision than float.
				SquareTotal = (double)data.Value * (double)data.Value;
				Num = 1;
				float weight = 0;
				if (node != null)
					weight = node.Weight;
				WeightTotal = weight;
				WeightedDataTotal = data.Value * weight;
			}
			else
			{
				if (data.Value > Maximum)
					Maximum = data.Value;
				if (data.Value < Minimum)
					Minimum = data.Value;
				Total += data.Value;
				SquareTotal += (double)data.Value * (double)data.Value;
				Num++;
				End = data.Time;
				float weight = 0;
				if (node != null)
					weight = node.Weight;
				WeightTotal += weight;
				WeightedDataTotal += data.Value * weight;
			}
		}
		/// <summary>
		/// Pre-aggregated totals and counts add directly, and the weight is applied per underlying
		/// sample. For example, Num 6, Total 120 and weight 2 add 12 to WeightTotal and 240 to
		/// WeightedDataTotal, a weighted average of 20.
		/// </summary>
		private void Add(SummaryData data, ServerNode node)
		{
			//　この結果で、既に存在するデータがなかったら、Start=End:Data.Time
			if (Num == 0)
			{
				Start = data.Time;
				End = data.Time;
				Minimum = data.Minimum;
				Maximum = data.Maximum;
				Total = data.Total;
				SquareTotal = data.SquareTotal;
				Num = data.Num;
				float weight = 0;
				// With a null node the weighted sums are not assigned here, so they keep their
				// earlier values, which are zero on a new object.
				if (node != null)
				{
					weight = node.Weight;
					WeightTotal = weight * data.Num;
					WeightedDataTotal = data.Total * weight;
				}
			}
			else
			{
				if (data.Maximum > Maximum)
					Maximum = data.Maximum;
				if (data.Minimum < Minimum)
					Minimum = data.Minimum;
				Total += data.Total;
				SquareTotal += data.SquareTotal;
				Num += data.Num;
				End = data.Time;

				float weight = 0;
				if (node != null)
				{
					weight = node.Weight;
					WeightTotal += weight * data.Num;
					WeightedDataTotal += data.Total * weight;
				}
			}
		}

		/// <summary>
		/// Average and deviation come from RmMath using only Total, SquareTotal and Num, so raw and
		/// summary inputs are treated the same.
		/// </summary>
		public void Calculation()
		{
			Average = RmMath.Average(Total, (float)Num);
			StandardDeviation = RmMath.StandardDeviation(SquareTotal, Total, (float)Num);
			UpperRange = Average + StandardDeviation;
			RowerRange = Average - StandardDeviation;
			// TotalMilliseconds times 10000 gives ticks, and half of that is added to Start. For
			// example, Start 10:00 and End 11:00 give 36,000,000,000 ticks, half is 30 minutes, so
			// Central is 10:30.
			Central = Start + new TimeSpan((long)(((End - Start).TotalMilliseconds * 10000) / 2));

			//重み付き平均値の計算
			if (WeightTotal != 0)
				WeightedAverage = (float)(WeightedDataTotal / WeightTotal);
			else
				WeightedAverage = 0;
		}
	}

	/// <summary>
	/// Only DataSetting, ReSummaryEnd and DBWarningSize are set by the constructor. The other
	/// values stay at their defaults until Init runs.
	/// </summary>
	public class ReSummaryExecuterInfo
	{
		private DataManageSetting _DataSetting;
		private DateTime _ReSummaryEnd;
		private DateTime _ReSummaryStart;
		private TimeSpan _Interval;
		private DateTime _CollectDataDeleteTime;
		private IDictionary _SummaryDataDeleteTime;
		private float _DBWarningSize;

		public ReSummaryExecuterInfo(DataManageSetting set, DateTime end)
		{
			_DataSetting = set;
			_ReSummaryEnd = end;
			_DBWarningSize = set.DatabaseSizeWarningValue;
			_SummaryDataDeleteTime = new Hashtable();
		}

		/// <summary>
		/// メンバーを初期化
		/// </summary>
		public void Init()
		{
			try
			{
				ToolResource.Log.WriteTrace("ReSummaryExecuterInfo.Init", true);
				_Interval = _DataSetting.GetMaxInterval();
				TimeSpan maxSavePeriod = _DataSetting.GetMaxSavePeriod();
				_ReSummaryStart = _ReSummaryEnd - maxSavePeriod;
				TimeSpan savePeriod = _DataSetting.CollectDataSavePeriod;
				// Raw rows are kept for the longer of the two periods. For example, with the end
				// on day 30, a maximum save period of 20 days and a collect period of 7 days, the
				// cutoff is day 10.
				TimeSpan maxPeriod = (maxSavePeriod > savePeriod) ? maxSavePeriod : savePeriod;
				_CollectDataDeleteTime = this.ReSummaryEnd - maxPeriod;
				foreach (SummarySetting summarySet in _DataSetting.SummarySettingList)
				{
					DateTime deleteTime = _DataSetting.GetReSummaryDeleteTime(_ReSummaryEnd, summarySet);
					// The keys are SummaryInterval TimeSpans and the values are DateTime cutoffs,
					// which is how ToString and ReSummaryExecuter read them. Hashtable.Add throws
					// ArgumentException if two settings share an interval.
					_SummaryDataDeleteTime.Add(summarySet.SummaryInterval, deleteTime);
				}
			}
			finally
			{
				ToolResource.Log.WriteTrace("ReSummaryExecuterInfo.Init", false);
			}
		}

		/// <summary>
		/// データ管理設定クラス
		/// </summary>
		public DataManageSetting DataSetting { get { return _DataSetting; } }
		/// <summary>
		/// 再集計対象期間の開始時刻
		/// </summary>
		public DateTime ResummaryStart { get { return _ReSummaryStart; } }
		/// <summary>
		/// 再集計対象期間の終了時刻
		/// </summary>
		public DateTime ReSummaryEnd { get { return _ReSummaryEnd; } }
		/// <summary>
		/// 再集計要のインターバル
		/// </summary>
		public TimeSpan ReSummaryInterval { get { return _Interval; } }
		/// <summary>
		/// 集計元データ削除対象のデータの最古時間
		/// </summary>
		public DateTime CollectDataDeleteTime { get { return _CollectDataDeleteTime; } }
		/// <summary>
		/// 集計データ削除対象のデータの最古時間
		/// </summary>
		public IDictionary SummaryDataDeleteTime { get { return _SummaryDataDeleteTime; } }
		/// <summary>
		/// データベースサイズの警告値
		/// </summary>
		public float DBWarningSize { get { return _DBWarningSize; } }


		public override string ToString()
		{
			StringBuilder build = new StringBuilder();
			build.AppendLine("ReSummaryExcecutor Info:");
			build.Append("  ReSummaryInterval:").Append(this.ReSummaryInterval).AppendLine(";");
			build.Append("  StartTime:").Append(this.ResummaryStart).AppendLine(";");
			build.Append("  EndTime:").Append(this.ReSummaryEnd).AppendLine(";");
			build.Append("  CollectDataDeleteTime:").Append(this.CollectDataDeleteTime).AppendLine(";");
			build.AppendLine("  SummaryDataDeleteTime:");
			foreach (TimeSpan key in _SummaryDataDeleteTime.Keys)
			{
				build.Append("    SummaryInterval:").Append(key).Append(";");
				build.Append("DeleteTime:").AppendLine(((DateTime)_SummaryDataDeleteTime[key]).ToString());
			}
			// DBWarningSize is printed as stored, with the unit text appended literally.
			build.Append("  DataBaseSizeWarningValeu:").Append(DBWarningSize).AppendLine("GB;");

			return build.ToString();
		}
	}
}
