/*
 * Reads and writes a server group's monitoring profile, and queries performance data for a host
 * from a system-monitor manager. Setting a profile copies name, description and settings from a
 * reference profile, chosen either by name or by an interval in minutes. A performance query runs
 * through CreateQuerySpecs (parse and validate the request, one spec per statistic), then
 * GetPerformanceDataSeries, then ConvertPerformanceData; MakeSysmonNodePath builds the node path
 * used in the specs. Logon to the monitor is shared state: the first call that needs it logs on
 * and sets IsLoggedOn, and later calls on the same instance skip it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MireZa.Performance;
using ZenvoNor.ConfigurationManagement;
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Base;
using ZenvoNor.WebConnector.Base.Extensions;
using ZenvoNor.WebConnector.Base.ModelExtensions;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Base;
using ZenvoNor.WebConnector.Models.Requests.Monitoring;
using ZenvoNor.WebConnector.Models.Responses.Monitoring;

namespace ZenvoNor.WebConnector.Logics
{
    public partial class MonitoringLogic : LogicBase, IMonitoringLogic
    {
        private const string SysmonUser = "InternalSystemMonitorUser";
        private const string SysmonPassword = "<SYSMON_PASSWORD>";
        private const string DefaultMonitoringProfileName = "VM Standard Monitoring Profile ({0}min)";

        /// <summary>
        /// Set only after LogOnSysmonPfm returns without throwing, and never cleared here, so an
        /// instance logs on at most once; later calls skip logon even when given a different
        /// endpoint.
        /// </summary>
        private bool IsLoggedOn { get; set; }

        public MonitoringProfile GetMonitoringProfile(ServerGroup group)
        {
            using (var session = Cmdb.Default.GetTransaction())
            {
                return this.GetMonitoringProfile(session, group.ToCmdbModel());
            }
        }

        public string GetMonitoringIntervalString(MonitoringProfile monitoringProfile)
        {
            var interval = this.GetMonitoringInterval(monitoringProfile);
            // Zero, from a missing profile or empty settings, becomes null; otherwise TimeSpan
            // formatting applies, so 300 seconds gives 00:05:00.
            return interval == TimeSpan.Zero ? null : interval.ToString();
        }

        internal TimeSpan GetMonitoringInterval(MonitoringProfile monitoringProfile)
        {
            if (monitoringProfile == null ||
                monitoringProfile.MonitoringSettings.IsEmpty())
            {
                return TimeSpan.Zero;
            }
            // Only the first setting is read, and its Interval is taken as seconds.
            var span = TimeSpan.FromSeconds(monitoringProfile.MonitoringSettings[0].Interval);
            return span;
        }

        public bool IsMonitoringEnabled(MonitoringProfile monitoringProfile)
        {
            // Monitoring counts as enabled only when the profile exists, is not taken over, is
            // flagged Enabled, and its endpoint has a non-blank manager name.
            if (monitoringProfile == null ||
                monitoringProfile.TakeOverFlag ||
                !monitoringProfile.Enabled)
            {
                return false;
            }
            var endPoint = new SysmonEndPoint(monitoringProfile);
            return endPoint.ManagerName.IsNotBlank();
        }

        public void SetMonitoringProfile(ServerGroup group, bool enableMonitoring, string monitoringProfileName, TimeSpan? monitoringInterval, SysmonEndPoint sysmonEndPoint)
        {
            var monitoringProfile = this.GetMonitoringProfile(group);
            if (monitoringProfile == null)
            {
                monitoringProfile = new MonitoringProfile();
            }
            // Enabled is always stored as true; disabling is expressed through TakeOverFlag, which
            // IsMonitoringEnabled checks. When disabled, settings and endpoint parameters keep
            // their previous values.
            monitoringProfile.Enabled = true;
            monitoringProfile.TakeOverFlag = !enableMonitoring;
            if (enableMonitoring)
            {
                this.UpdateMotoringSettings(monitoringProfile, monitoringProfileName, monitoringInterval);
                sysmonEndPoint.UpdateExtendedParameters(monitoringProfile);
            }
            // Written under the group's identifier whether the profile was fetched or newly
            // created.
            this.Client.SetMonitoringProfile(ElementType.ServerGroup, group.Identifier, monitoringProfile);
        }

        public SysmonEndPoint GetSysmonEndPoint(bool enableMonitoring, string monitoringManager, string monitoringAccount, string monitoringPassword)
        {
            if (enableMonitoring == false)
            {
                return SysmonEndPoint.NewNullEndPoint();
            }
            // If the manager string yields no manager name, a default endpoint is used; the
            // supplied account and password are applied in both cases.
            var endPoint = monitoringManager.ToSysmonEndPoint("SystemMonitor");
            if (endPoint.ManagerName == null)
            {
                endPoint = SysmonEndPoint.NewDefaultEndPoint();
            }
            endPoint.Account = monitoringAccount;
            endPoint.Password = monitoringPassword;
            return endPoint;
        }

        internal void UpdateMotoringSettings(MonitoringProfile monitoringProfile, string monitoringProfileName, TimeSpan? monitoringInterval)
        {
            // At least one of name or interval is required. A non-blank name takes precedence, and
            // the interval then only appears in error reporting.
            if (monitoringInterval == null &&
                monitoringProfileName.IsBlank())
            {
                throw new HttpInvalidMonitoringProfileException(monitoringProfileName, monitoringInterval);
            }

            var minutes = 0;
            if (monitoringInterval != null)
            {
                // Fractional minutes are truncated: 90 seconds gives TotalMinutes 1.5, so minutes
                // is 1 and the default name becomes "VM Standard Monitoring Profile (1min)".
                minutes = (int) monitoringInterval.Value.TotalMinutes;
            }

            if (monitoringProfileName.IsBlank())
            {
                monitoringProfileName = string.Format(DefaultMonitoringProfileName, minutes);
            }
            var referenceProfiles = this.EnumerateReferenceMonitoringProfile();
            // Exact, case-sensitive name match; the first reference profile with that name is
            // used.
            var newProfile = referenceProfiles.FirstOrDefault(e => e.Name == monitoringProfileName);
            if (newProfile == null)
            {
                throw new HttpMonitoringProfileNotFoundException(monitoringProfileName, monitoringInterval);
            }
            
            // Only name, description and settings are taken over; the target profile's other
            // properties, such as its flags, keep their values.
            monitoringProfile.Name = newProfile.Name;
            monitoringProfile.Description = newProfile.Description;
            monitoringProfile.MonitoringSettings = newProfile.MonitoringSettings;
        }

        public QuerySpec[] CreateQuerySpecs(SysmonEndPoint endPoint, string sysmonNodePath, GetPerformanceData req)
        {
            var statistics =
                req.Statistics.Select(e => e.ToEnum<StatisticalMode>("Statistics"))
                               .ToArray();
            var indicators = req.Indicators.ToArray();
            var startTime = req.StartTime.ToDateTime("StartTime");
            var endTime = req.EndTime.ToDateTime("EndTime");
            var interval = req.Interval.ToTimeSpan("Interval");
            // Period comes from the parsed times before startTime is converted to UTC below.
            var period = endTime - startTime;
            ValidateDateTimeRange(startTime, endTime, interval);
            // Indicator validation enumerates indicators from the manager, so it logs on to the
            // monitor if this instance has not yet done so.
            ValidatePerformanceIndicator(endPoint, indicators);

            //LastData of SysmonPfm: Before 6.1
            // Given StartTime is not modified to (StartTime - Interval). 
            startTime = startTime.TreatUnspecifiedAsUtc().ToUniversalTime();

            var specs = new List<QuerySpec>();
            // One spec per requested statistic, each sharing the same node path, indicators,
            // start, period and interval; an empty statistics list gives an empty array.
            foreach (var stats in statistics)
            {
                var spec = new QuerySpec
                {
                    Type = MonitorType.Performance,
                    PVMNodePaths = new[] {sysmonNodePath},
                    Statistics = new[] {stats},
                    Indicators = indicators,
                    StartTime = startTime,
                    Period = period,
                    Interval = interval
                };
                specs.Add(spec);
            }
            return specs.ToArray();
        }

        internal void ValidateDateTimeRange(DateTime startTime, DateTime endTime, TimeSpan interval)
        {
            //NOTE: Even DateTime.Kind is Unspecified, dateTime is considered as Utc.

            if (interval <= TimeSpan.Zero)
            {
                throw new HttpInvalidIntervalException("Interval", interval);
            }
            // End must be at least one interval after start: with start 10:00 and a 5-minute
            // interval, end 10:04 throws and 10:05 passes.
            var minEndTime = startTime + interval;
            if (endTime < minEndTime)
            {
                throw new HttpInvalidDateTimeRangeException("EndTime", endTime, minEndTime);
            }
        }

        internal void ValidatePerformanceIndicator(SysmonEndPoint endPoint, IEnumerable<string> indicators)
        {
            var validIndicators = EnumeratePerformanceIndicator(endPoint).Select(e => e.Title).ToArray();
            // Exact string comparison against indicator titles; a repeated invalid name appears
            // repeatedly in the exception.
            var invalidIndicators = indicators.Where(indicator => validIndicators.Contains(indicator) == false).ToArray();
            if (invalidIndicators.IsEmpty())
            {
                return;
            }
            // Before throwing, every valid title is logged at debug level and each invalid one as
            // a warning.
            foreach (var validIndicator in validIndicators)
            {
                this.Logger.Debug("Valid indicator: {0}", validIndicator);
            }
            foreach (var invalidIndicator in invalidIndicators)
            {
                this.Logger.Warn("Invalid indicator: {0}", invalidIndicator);
            }
            throw new HttpInvalidIndicatorException(invalidIndicators);
        }

        public PerformanceDataSeries[] GetPerformanceDataSeries(SysmonEndPoint endPoint, QuerySpec[] specs)
        {
            this.LogOnToSysmon(endPoint);
            return this.Client.GetDataFromSysmonPfm(specs);
        }

        internal PerformanceIndicator[] EnumeratePerformanceIndicator(SysmonEndPoint endPoint)
        {
            this.LogOnToSysmon(endPoint);
            return this.Client.EnumeratePerformanceIndicator(endPoint.ManagerName);
        }

        internal void LogOnToSysmon(SysmonEndPoint endPoint)
        {
            if (this.IsLoggedOn)
            {
                return;
            }
            this.Client.LogOnSysmonPfm(endPoint.ManagerName, SysmonUser, SysmonPassword, endPoint.PortNo);
            this.IsLoggedOn = true;
        }

        public PerformanceDataList ConvertPerformanceData(string host, PerformanceDataSeries[] series)
        {
            var performances = new PerformanceDataList
            {
                Performances = new PerformanceDatum()
            };
            // One result entry per series, carrying host, indicator and statistic name; an empty
            // series array yields an empty Performances collection.
            foreach (var srs in series)
            {
                var performance = new ZenvoNor.WebConnector.Models.Responses.Monitoring.PerformanceData
                {
                    Datum = new DoubleCollection(),
                    Timestamps = new StringCollection()
                };
                performance.Host = host;
                performance.Indicator = srs.Indicator;
                performance.Statistic = srs.Statistic.ToString();
                foreach (var datum in srs.DataList)
                {
                    // Timestamps and values are appended in step, so index i of each collection
                    // belongs to the same sample; unspecified-kind times are treated as UTC before
                    // formatting.
                    performance.Timestamps.Add(datum.Time.TreatUnspecifiedAsUtc().ToRfc3339String());
                    performance.Datum.Add(datum.Value);
                }
                performances.Performances.Add(performance);
            }
            return performances;
        }

        public string MakeSysmonNodePath(SysmonEndPoint endPoint, ServerDefinition host)
        {
            var hostLogic = this.LogicFactory.Get<IHostLogic>();
            var groupLogic = this.LogicFactory.Get<IGroupLogic>();
            using (var session = Cmdb.Default.GetTransaction())
            {
                var group = groupLogic.GetServerGroup(session, host.RunningGroupId);
                Guid groupId;
                // A container group is skipped in favour of its parent, so the host path is built
                // from the parent group.
                if (group.SubType == ServerGroupSubType.Container)
                {
                    groupId = group.ParentGroupId;
                }
                else
                {
                    groupId = group.Identifier;
                }
                var fullPath = hostLogic.GetHostFullPath(session, groupId, host.HostName);
                // The node path is "Server:" followed by the manager name and the host's full path
                // after MapSlashToBackSlash is applied.
                var nodePath = "Server:" + endPoint.ManagerName + fullPath.MapSlashToBackSlash();
                return nodePath;
            }
        }
    }
}
