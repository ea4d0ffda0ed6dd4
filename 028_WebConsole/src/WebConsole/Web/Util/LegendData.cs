using System;
using MireZa.Performance;

namespace WebConsole.Web.Util
{
    /// <summary>
    /// The values a graph's legend shows for one series (latest, maximum, average, minimum) and the
    /// scale its values are drawn with: the power of ten that brings the maximum within the axis' 0 to 100.
    /// </summary>
    public class LegendData
    {
        public double Latest;
        public double Maximum;
        public double Minimum;
        public double Average;
        public double Scale = 1;

        /// <summary>Computes the values from the series' data, the latest being the last by time.</summary>
        public void Calculate(PerformanceData[] dataList)
        {
            if (dataList == null || dataList.Length == 0)
            {
                return;
            }
            double sum = 0;
            DateTime latestTime = DateTime.MinValue;
            Maximum = double.MinValue;
            Minimum = double.MaxValue;
            foreach (PerformanceData data in dataList)
            {
                Maximum = Math.Max(Maximum, data.Value);
                Minimum = Math.Min(Minimum, data.Value);
                sum += data.Value;
                if (data.Time >= latestTime)
                {
                    latestTime = data.Time;
                    Latest = data.Value;
                }
            }
            Average = sum / dataList.Length;
            Scale = ScaleOf(Maximum);
        }

        /// <summary>The power of ten by which a maximum over 100, or under 10, comes within 10 to 100; 1 for none.</summary>
        public static double ScaleOf(double maximum)
        {
            if (maximum <= 0 || (maximum > 10 && maximum <= 100))
            {
                return 1;
            }
            return Math.Pow(10, Math.Floor(Math.Log10(100 / maximum)));
        }
    }
}
