using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using MireZa.Performance;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// A message of the connector (e.g. why no performance data could be read).
    /// </summary>
    internal class SysmonMessageEventArgs : EventArgs
    {
        public string Message { get; private set; }

        public SysmonMessageEventArgs(string message)
        {
            Message = message;
        }
    }

    /// <summary>
    /// The link to the resource monitor (System Monitor Performance): reads the samples that the
    /// monitor has collected into its database (the setting rm_database.xml beside the program,
    /// as the monitor's tools keep it) for the report's targets and indicators, and hands each
    /// target one series per indicator: the average of each interval over the period. A target
    /// is a monitor node whose path (its group's path in the management server and its name)
    /// equals the target's path.
    /// </summary>
    internal class SysmonConnector
    {
        private const string Query =
            "SELECT g.SysPvGroupName, s.ServerName, p.Title, d.Datetime, d.Data FROM RM_PerformanceData d " +
            "JOIN RM_Server s ON s.GroupID = d.GroupID AND s.ServerID = d.ServerID " +
            "JOIN RM_ServerGroup g ON g.GroupID = d.GroupID " +
            "JOIN RM_PerformanceInformation p ON p.CounterID = d.CounterID " +
            "WHERE d.Datetime >= @start AND d.Datetime < @end";

        public event EventHandler<SysmonMessageEventArgs> OnMessageNotified;

        /// <summary>
        /// The monitor's database setting; null reads rm_database.xml beside the program.
        /// </summary>
        public DataBaseSetting DataBaseSetting { get; set; }

        private static string NormalizePath(string path)
        {
            return (path ?? string.Empty).Replace('/', '\\').Trim('\\').ToLowerInvariant();
        }

        /// <summary>
        /// Sets Performance of each target that the monitor holds samples of (others keep none).
        /// </summary>
        public void RetrievePerformanceData<T>(List<T> targets, HashSet<string> indicators, DateTime start, TimeSpan period, TimeSpan interval) where T : ISysmonTargetData
        {
            if (targets == null || targets.Count <= 0 || indicators == null || indicators.Count <= 0 || interval <= TimeSpan.Zero)
            {
                return;
            }
            var byPath = new Dictionary<string, List<T>>();
            foreach (T target in targets)
            {
                string path = NormalizePath(target.SysmonTargetPath);
                List<T> list;
                if (!byPath.TryGetValue(path, out list))
                {
                    byPath[path] = list = new List<T>();
                }
                list.Add(target);
            }

            // (path, indicator) -> interval number -> samples
            var samples = new Dictionary<Tuple<string, string>, SortedDictionary<long, List<float>>>();
            try
            {
                DataBaseSetting setting = DataBaseSetting ?? new DataBaseSettingFactory().Load(null);
                using (var connection = new SqlConnection(string.Format("server={0}\\{1};database={2};{3}",
                    setting.ServerName, setting.InstanceName, setting.DataBaseName, setting.ConnectOptionString)))
                using (var command = new SqlCommand(Query, connection))
                {
                    command.Parameters.AddWithValue("@start", start);
                    command.Parameters.AddWithValue("@end", start + period);
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string path = NormalizePath((reader.IsDBNull(0) ? string.Empty : reader.GetString(0)) + "\\" + reader.GetString(1));
                            string indicator = reader.GetString(2);
                            if (!byPath.ContainsKey(path) || !indicators.Contains(indicator))
                            {
                                continue;
                            }
                            var key = Tuple.Create(path, indicator);
                            SortedDictionary<long, List<float>> series;
                            if (!samples.TryGetValue(key, out series))
                            {
                                samples[key] = series = new SortedDictionary<long, List<float>>();
                            }
                            long slot = (reader.GetDateTime(3) - start).Ticks / interval.Ticks;
                            List<float> values;
                            if (!series.TryGetValue(slot, out values))
                            {
                                series[slot] = values = new List<float>();
                            }
                            values.Add(Convert.ToSingle(reader.GetValue(4)));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Notify(string.Format("The performance data could not be read from the resource monitor: {0}", e.Message));
                return;
            }

            foreach (KeyValuePair<Tuple<string, string>, SortedDictionary<long, List<float>>> pair in samples)
            {
                foreach (T target in byPath[pair.Key.Item1])
                {
                    // Each target gets its own values: the report adjusts them in place.
                    PerformanceData[] data = pair.Value.Select(p => new PerformanceData
                    {
                        Time = start + TimeSpan.FromTicks(interval.Ticks * p.Key),
                        Value = p.Value.Average()
                    }).ToArray();
                    if (target.Performance == null)
                    {
                        target.Performance = new List<PerformanceDataSeries>();
                    }
                    target.Performance.Add(new PerformanceDataSeries
                    {
                        PVMNodePath = target.SysmonTargetPath,
                        Indicator = pair.Key.Item2,
                        Statistic = StatisticalMode.Average,
                        StartTime = start,
                        Period = period,
                        Interval = interval,
                        DataList = data
                    });
                }
            }
        }

        private void Notify(string message)
        {
            EventHandler<SysmonMessageEventArgs> handler = OnMessageNotified;
            if (handler != null)
            {
                // The text goes through string.Format again in the report's message list.
                handler(this, new SysmonMessageEventArgs(message.Replace("{", "{{").Replace("}", "}}")));
            }
        }
    }
}
