using System.Collections.Generic;

namespace ZenvoNor.ReportDocument
{
    /// <summary>
    /// Systemモニター関連情報を取得可能とするインターフェース
    /// </summary>
    internal interface ISysmonTargetData
    {
        /// <summary>
        /// ターゲット名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// ターゲットのSysmon上でのパス
        /// </summary>
        string SysmonTargetPath { get; }

        /// <summary>
        /// ターゲットの性能値
        /// </summary>
        List<MireZa.Performance.PerformanceDataSeries> Performance { get; set; }
    }
}
