using System;
namespace MireZa.Performance {

    /// <summary>
    /// The summary of the samples of one interval: minimum, maximum, total, count and sum of
    /// squares (mean = Total / Num).
    /// </summary>
    [Serializable]
    public struct SummaryData {
        public DateTime Time;
        public Single Total;
        public Double SquareTotal;
        public Int64 Num;
        public Single Minimum;
        public Single Maximum;
    }
}
