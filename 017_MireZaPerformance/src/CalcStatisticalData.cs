/*
 * Accumulates performance measurements, either single values or pre-aggregated summary blocks,
 * into running totals and then derives average, standard deviation, the average plus and minus one
 * deviation, the midpoint time, a weighted average and a sum of per-server averages. The public
 * Add routes each ServerData to one of two private overloads and then stores a Copy of it in a
 * per-server-ID dictionary. Calculation reads both the running totals and that dictionary, so
 * every Add call must come before it. A Num of zero marks the first value, which seeds Start,
 * Minimum and Maximum instead of being compared against them.
 */
namespace MireZa.Performance
{
    using System;
    using System.Collections.Generic;

    using MireZa.Common;
    
    /// <summary>
    /// 統計計算用オブジェクト
    /// </summary>
    public class CalcStatisticalData
    {
        /// <summary>
        /// 計測範囲開始
        /// </summary>
        public DateTime Start = DateTime.MinValue;
        /// <summary>
        /// 計測範囲終了
        /// </summary>
        public DateTime End = DateTime.MinValue;
        /// <summary>
        /// 計測範囲中央
        /// </summary>
        public DateTime Central;
        /// <summary>
        /// 平均 + 標準偏差
        /// </summary>
        public float UpperRange;
        /// <summary>
        /// 平均 - 標準偏差
        /// </summary>
        public float RowerRange;
        /// <summary>
        /// 最小値
        /// </summary>
        public float Minimum;
        /// <summary>
        /// 最大値
        /// </summary>
        public float Maximum;
        /// <summary>
        /// 平均値
        /// </summary>
        public float Average;
        /// <summary>
        /// 標準偏差
        /// </summary>
        public float StandardDeviation;
        /// <summary>
        /// 重み付き平均
        /// </summary>
        public float WeightedAverage;
        /// <summary>
        /// サーバ別平均の合計
        /// </summary>
        public float Summation;
        /// <summary>
        /// 合計
        /// </summary>
        public float Total;
        /// <summary>
        /// データの二乗和
        /// </summary>
        public double SquareTotal;
        /// <summary>
        /// データ個数
        /// </summary>
        public long Num;
        /// <summary>
        /// 重み付きデータ合計
        /// </summary>
        public double WeightedDataTotal;
        /// <summary>
        /// 重み合計
        /// </summary>
        public float WeightTotal;
        /// <summary>
        /// The last value added (of a summary block, its average); values come in time order.
        /// </summary>
        public float Latest;

        /// <summary>
        /// 計測値を足し込む
        /// </summary>
        /// <param name="data">計測データ</param>
        public void Add(ServerData data)
        {
            // A ServerData carries either one value in Data or a block in SummaryData, and
            // IsSummaryData selects which overload folds it into the totals.
            if (!data.IsSummaryData)
            {
                this.Add(data.Data, data.Server);
            }
            else
            {
                this.Add(data.SummaryData, data.Server);
            }

            // Raw entries are kept per server only so that Calculation can build Summation from
            // each server's own average.
            this.SaveRawData(data);
            data = null;
        }

        /// <summary>
        /// Maps a server ID to the entries received for it, in arrival order.
        /// </summary>
        private Dictionary<int, List<ServerData>> dataDic = new Dictionary<int, List<ServerData>>();
        /// <summary>
        /// 生データを保存する
        /// </summary>
        /// <param name="data">計測データ</param>
        private void SaveRawData(ServerData data)
        {
            int key = data.ServerID;

            // Entries with ID 0 still count in every running total but are left out of Summation.
            if (key == 0)
            {
                return;
            }

            ServerData copyData = data.Copy();
            if (this.dataDic.ContainsKey(key))
            {
                this.dataDic[key].Add(copyData);
                return;
            }

            List<ServerData> list = new List<ServerData>();
            list.Add(copyData);
            this.dataDic.Add(key, list);
        }

        /// <summary>
        /// 一つの計測値を足し込む
        /// </summary>
        /// <param name="data">計測値</param>
        private void Add(Data data, ServerNode node)
        {
            // Latest is set before the first-value branch so that every call updates it.
            this.Latest = data.Value;
            // Without seeding, Minimum would compare against its default 0, so values of 5 and 7
            // would leave Minimum at 0 instead of 5.
            if (this.Num == 0)
            {
                this.Start = data.Time;
                this.End = data.Time;
                this.Minimum = data.Value;
                this.Maximum = data.Value;
                this.Total = data.Value;
                this.SquareTotal = (double)data.Value * (double)data.Value;
                this.Num = 1;

                // A null node gives weight 0, so the value counts in Total and Num but adds
                // nothing to the weighted sums.
                float weight = 0;
                if(node != null)
                {
                    weight = node.Weight;
                }
                this.WeightTotal = weight;
                this.WeightedDataTotal = data.Value * weight;

                return;
            }

            if (data.Value > this.Maximum)
            {
                this.Maximum = data.Value;
            }

            if (data.Value < this.Minimum)
            {
                this.Minimum = data.Value;
            }

            this.Total += data.Value;
            // Squares are summed in double, and Calculation combines SquareTotal with Total and
            // Num for the standard deviation.
            this.SquareTotal += (double)data.Value * (double)data.Value;
            this.Num++;
            // Only the first value sets Start, while End tracks the newest time, which relies on
            // values arriving in time order.
            this.End = data.Time;

            float weight2 = 0;
            if (node != null)
            {
                weight2 = node.Weight;
            }
            this.WeightTotal += weight2;
            this.WeightedDataTotal += data.Value * weight2;
        }
        
        /// <summary>
        /// 汇总计测值
        /// </summary>
        /// <param name="data">汇总测量器</param>
        private void Add(SummaryData data, ServerNode node)
        {
            // For a block, Latest is RmMath.Average of the block's Total and Num, not any single
            // value.
            this.Latest = RmMath.Average(data.Total, data.Num);
            if (this.Num == 0)
            {
                this.Start = data.Time;
                this.End = data.Time;
                this.Minimum = data.Minimum;
                this.Maximum = data.Maximum;
                this.Total = data.Total;
                this.SquareTotal = data.SquareTotal;
                this.Num = data.Num;

                float weight = 0;
                if (node != null)
                {
                    weight = node.Weight;
                    // The weight is scaled by the block's Num, so weight 2 with Num 5 adds 10 to
                    // WeightTotal, as five single values would. With a null node, both weighted
                    // fields are left untouched.
                    this.WeightTotal = weight * data.Num;
                    this.WeightedDataTotal = data.Total * weight;
                }

                return;
            }

            if (data.Maximum > this.Maximum)
            {
                this.Maximum = data.Maximum;
            }

            if (data.Minimum < this.Minimum)
            {
                this.Minimum = data.Minimum;
            }

            this.Total += data.Total;
            this.SquareTotal += data.SquareTotal;
            this.Num += data.Num;
            this.End = data.Time;

            float weight2 = 0;
            if (node != null)
            {
                weight2 = node.Weight;
                this.WeightTotal += weight2 * data.Num;
                this.WeightedDataTotal += data.Total * weight2;
            }
        }

        /// <summary>
        /// 平均や標準偏差を計算する
        /// </summary>
        public void Calculation()
        {
            // Average and deviation come only from the running Total, SquareTotal and Num, not
            // from the stored raw entries.
            this.Average = RmMath.Average(Total, Num);
            this.StandardDeviation = RmMath.StandardDeviation(SquareTotal, Total, Num);
            this.UpperRange = this.Average + this.StandardDeviation;
            this.RowerRange = this.Average - this.StandardDeviation;
            // Central is Start plus half the span, converted through milliseconds to ticks. A
            // ten-minute span gives Start plus five minutes.
            this.Central = Start + new TimeSpan((long)(((End - Start).TotalMilliseconds / 2.0) * TimeSpan.TicksPerMillisecond));
            // WeightTotal is 0 when every node was null or had zero weight, and WeightedAverage is
            // then set to 0 rather than dividing.
            if (this.WeightTotal != 0)
            {
                this.WeightedAverage = (float)(this.WeightedDataTotal / this.WeightTotal);
            }
            else
            {
                this.WeightedAverage = 0;
            }

            foreach (int key in dataDic.Keys)
            {
                // Summation adds each server's own average, so servers averaging 10 and 20 give
                // 30, whatever their counts.
                this.Summation += CalServerAve(dataDic[key]);
            }
        }

        /// <summary>
        /// 计算server平均
        /// </summary>
        private float CalServerAve(List<ServerData> rawServerData)
        {
            // A server's entries are pooled, and a block adds its Total and Num. A block of total
            // 40 over 4 plus a single value 10 gives 50 over 5.
            float total = 0;
            long num = 0;
            foreach (var item in rawServerData)
            {
                if (item.IsSummaryData)
                {
                    total += item.SummaryData.Total;
                    num += item.SummaryData.Num;
                }
                else
                {
                    total += item.Data.Value;
                    num++;
                }
            }
            return RmMath.Average(total, num);
        }
    }
}
