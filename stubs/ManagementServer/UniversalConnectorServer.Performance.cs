// Part of the management-server stand-in: the performance monitoring the web console's graphs read.
// The resource pools' monitoring profile is the one set on a resource pool (TBL_MonitoringProfile
// by the pool's id in TBL_ResourcePoolCompound). The performance data are read from the resource
// monitor's database (rm_database.xml beside the program, as the monitor's tools keep it): a node
// path ("Server:", "Group:", "DiskVolume:" or "ResourcePool:", the monitor's name, then the path in
// the management server) names the monitor's servers whose group path (SysPvGroupName) and name
// make that path, or, for a group, every server under it.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using MireZa.Performance;
using ZenvoNor.Model;
using Dao = ZenvoNor.ConfigurationManagement.Dao;

namespace ManagementServer
{
    public partial class UniversalConnectorServer
    {
        /// <summary>
        /// The monitoring profile of the resource pools: of those set on pools, the first that names
        /// its resource monitor (the monitor the pools' samples are read from), else the first, or null.
        /// </summary>
        public MonitoringProfile GetResourcePoolMonitoringProfile()
        {
            List<MonitoringProfile> profiles = Read(t => t.GetDao<Dao.ResourcePoolCompound>().Enumerate().ToList()
                .Select(p => t.GetDao<Dao.MonitoringProfile>().ReadByTargetId(p.Identifier)).Where(p => p != null).ToList());
            return WithSettings(profiles.FirstOrDefault(p => { string monitor; return p.ExtendedParameters.TryGetValue("SysmonPerfManagerName", out monitor) && !string.IsNullOrEmpty(monitor); }) ?? profiles.FirstOrDefault());
        }

        private const string PerformanceDataQuery =
            "SELECT g.SysPvGroupName, s.ServerName, p.Title, d.Datetime, d.Data FROM RM_PerformanceData d " +
            "JOIN RM_Server s ON s.GroupID = d.GroupID AND s.ServerID = d.ServerID " +
            "JOIN RM_ServerGroup g ON g.GroupID = d.GroupID " +
            "JOIN RM_PerformanceInformation p ON p.CounterID = d.CounterID " +
            "WHERE d.Datetime >= @start AND d.Datetime < @end";

        private class Sample
        {
            public string Path;
            public string Title;
            public DateTime Time;
            public float Value;
        }

        /// <summary>
        /// Per query, node path, indicator and statistic, one series: the statistic of the samples of each
        /// interval of the period (an interval of none: the period in 40).
        /// </summary>
        public PerformanceDataSeries[] GetDataFromSysmonPfm(QuerySpec[] querySpec)
        {
            List<PerformanceDataSeries> result = new List<PerformanceDataSeries>();
            using (SqlConnection connection = OpenMonitorDatabase())
            {
                foreach (QuerySpec spec in querySpec ?? new QuerySpec[0])
                {
                    TimeSpan interval = spec.Interval > TimeSpan.Zero ? spec.Interval : new TimeSpan(Math.Max(spec.Period.Ticks / 40, TimeSpan.TicksPerMinute));
                    List<Sample> samples = new List<Sample>();
                    using (SqlCommand command = new SqlCommand(PerformanceDataQuery, connection))
                    {
                        command.Parameters.AddWithValue("@start", spec.StartTime);
                        command.Parameters.AddWithValue("@end", spec.StartTime + spec.Period);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                samples.Add(new Sample
                                {
                                    Path = PerformancePath((reader.IsDBNull(0) ? string.Empty : reader.GetString(0)) + "\\" + reader.GetString(1)),
                                    Title = reader.GetString(2),
                                    Time = reader.GetDateTime(3),
                                    Value = Convert.ToSingle(reader.GetValue(4)),
                                });
                            }
                        }
                    }
                    foreach (string nodePath in spec.PVMNodePaths ?? new string[0])
                    {
                        // Without its kind and the monitor's name.
                        string path = PerformancePath(nodePath.Substring(nodePath.IndexOf(':') + 1));
                        path = path.IndexOf('\\') < 0 ? string.Empty : path.Substring(path.IndexOf('\\') + 1);
                        bool server = samples.Any(s => s.Path == path);
                        foreach (string indicator in spec.Indicators ?? new string[0])
                        {
                            List<Sample> ofNode = samples.Where(s => s.Title == indicator && (server ? s.Path == path : s.Path.StartsWith(path + "\\"))).ToList();
                            foreach (StatisticalMode statistic in spec.Statistics ?? new StatisticalMode[0])
                            {
                                result.Add(new PerformanceDataSeries
                                {
                                    PVMNodePath = nodePath,
                                    Indicator = indicator,
                                    Statistic = statistic,
                                    StartTime = spec.StartTime,
                                    Period = spec.Period,
                                    Interval = interval,
                                    DataList = ofNode.GroupBy(s => (s.Time - spec.StartTime).Ticks / interval.Ticks).OrderBy(g => g.Key)
                                        .Select(g => new PerformanceData { Time = spec.StartTime + TimeSpan.FromTicks(interval.Ticks * g.Key), Value = Statistic(statistic, g.Select(s => s.Value)) })
                                        .ToArray(),
                                });
                            }
                        }
                    }
                }
            }
            return result.ToArray();
        }

        private static string PerformancePath(string path)
        {
            return (path ?? string.Empty).Replace('/', '\\').Trim('\\').ToLowerInvariant();
        }

        private static float Statistic(StatisticalMode statistic, IEnumerable<float> values)
        {
            switch (statistic)
            {
                case StatisticalMode.Maximum: return values.Max();
                case StatisticalMode.Minimum: return values.Min();
                case StatisticalMode.Summation: return values.Sum();
                default: return values.Average();
            }
        }
    }
}
