using System;

namespace MireZa.Performance
{
    // The performance query of the management server's contract (GetDataFromSysmonPfm,
    // EnumeratePerformanceIndicator): what the web console and web connector ask for and what
    // comes back. Plain classes, so the data-contract serializer takes their public properties.

    /// <summary>
    /// What a query reads: node paths, indicators and statistics over a period at an interval.
    /// </summary>
    public class QuerySpec
    {
        public MonitorType Type { get; set; }

        public string[] PVMNodePaths { get; set; }

        public string[] Indicators { get; set; }

        public StatisticalMode[] Statistics { get; set; }

        public DateTime StartTime { get; set; }

        public TimeSpan Period { get; set; }

        public TimeSpan Interval { get; set; }
    }

    /// <summary>
    /// The values of one node path, indicator and statistic.
    /// </summary>
    public class PerformanceDataSeries
    {
        public string PVMNodePath { get; set; }

        public string Indicator { get; set; }

        public StatisticalMode Statistic { get; set; }

        public DateTime StartTime { get; set; }

        public TimeSpan Period { get; set; }

        public TimeSpan Interval { get; set; }

        public PerformanceData[] DataList { get; set; }
    }

    /// <summary>
    /// One value of a series at its time.
    /// </summary>
    public class PerformanceData
    {
        public DateTime Time { get; set; }

        public float Value { get; set; }
    }

    /// <summary>
    /// An indicator a monitoring service collects.
    /// </summary>
    public class PerformanceIndicator
    {
        public string Title { get; set; }
    }

    /// <summary>
    /// What a query targets: performance values of nodes, or the nodes themselves.
    /// </summary>
    public enum MonitorType
    {
        Performance = 0,
        Node = 1
    }

    /// <summary>
    /// The statistic of a series.
    /// </summary>
    public enum StatisticalMode
    {
        Average = 0,
        Maximum = 1,
        Minimum = 2,
        Summation = 3
    }
}
