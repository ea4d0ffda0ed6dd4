using System;

namespace MireZa.Performance
{
    /// <summary>
    /// Constants of the command line.
    /// </summary>
    public class CommandConst
    {
        /// <summary>
        /// The -statistic values, in the order Utility.ConvertStatisticalMethod maps them:
        /// Latest, Average, Max, Min, Count, Sum, Cumulative.
        /// </summary>
        public static readonly string[] StatisticMethod =
            { "Latest", "Average", "Max", "Min", "Count", "Sum", "Cumulative" };

        /// <summary>
        /// The service's host when -server is not given.
        /// </summary>
        public const string DefaultServer = "localhost";

        /// <summary>
        /// The service's port when -port is not given (the service's own default).
        /// </summary>
        public const int DefaultPort = 26200;
    }
}
