/*
 * Monitoring support in three parts. It reads and writes a group's monitoring profile and builds
 * the SysmonEndPoint it uses. It queries performance data from System Monitor, and it builds the
 * System Monitor node path for a host. The performance methods fit together by type:
 * MakeSysmonNodePath yields the path string that CreateQuerySpecs takes, the QuerySpecs feed
 * GetPerformanceDataSeries, and the series feed ConvertPerformanceData for the web
 * PerformanceDataList.
 */
using ZenvoNor.Model;
using ZenvoNor.WebConnector.Models;
using ZenvoNor.WebConnector.Models.Requests.Monitoring;
using ZenvoNor.WebConnector.Models.Responses.Monitoring;
using ZenvoNor.WebConnector.Models.Responses.Monitoring.v20121020;
using MireZa.Performance;
using System;

namespace ZenvoNor.WebConnector.Logics
{
    public interface IMonitoringLogic : ILogic
    {
#region Monitoring Profile

        MonitoringProfile GetMonitoringProfile( ServerGroup group );

        MonitoringProfile GetMonitoringProfileByGroupId( Guid groupId );

        string GetMonitoringIntervalString( MonitoringProfile monitoringProfile );

        bool IsMonitoringEnabled( MonitoringProfile monitoringProfile );

        /// <summary>
        /// monitoringInterval is nullable, so a caller may leave it unset; the SysmonEndPoint from
        /// GetSysmonEndPoint fits the last parameter.
        /// </summary>
        void SetMonitoringProfile(
            ServerGroup group,
            bool enableMonitoring,
            string monitoringProfileName,
            TimeSpan? monitoringInterval,
            SysmonEndPoint sysmonEndPoint );

        SysmonEndPoint GetSysmonEndPoint(
            bool enableMonitoring,
            string monitoringManager,
            string monitoringAccount,
            string monitoringPassword);
#endregion

#region 性能情報参照をWeb化
        /// <summary>
        /// パフォーマンス参照に対応するQuerySpecの配列を作成します
        /// </summary>
        QuerySpec[] CreateQuerySpecs( SysmonEndPoint endPoint, string sysmonNodePath, GetPerformanceData req );
        /// <summary>
        /// System Monitorにパフォーマンス参照を行います
        /// </summary>
        PerformanceDataSeries[] GetPerformanceDataSeries( SysmonEndPoint endPoint, QuerySpec[] specs );
        /// <summary>
        /// PerformanceDataSeriesクラス(SystemMonitor側の性能管理データ)を、Web-IFのPerformanceDataListへ変換します
        /// </summary>
        PerformanceDataList ConvertPerformanceData( string host, PerformanceDataSeries[] series );
#endregion

#region System Monitorへのノードパス作成
        /// <summary>
        /// System Monitorの性能管理ノードのパスを作成します。
        /// </summary>
        string MakeSysmonNodePath(
            SysmonEndPoint endPoint ,
            ServerDefinition host );
#endregion
    }
}
