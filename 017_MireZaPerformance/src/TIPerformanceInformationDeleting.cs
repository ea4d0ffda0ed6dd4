using System.ServiceModel;

using ReliableMonitor.SystemDomain.DataAccesses;
using ReliableMonitor.SystemDomain.DataAccesses.Objects;
using ReliableMonitor.SystemDomain.Operates;
using ReliableMonitor.SystemDomain.Results;
using ReliableMonitor.SystemDomain.Helpers;
using ReliableMonitor.SystemDomain.Hypervisors;
using ReliableMonitor.SystemDomain.Hypervisors.VmWare.VmWareExceptions;

namespace MireZa.Performance
{
    /// <summary>
    /// パフォーマンス情報の削除を表すタスク項目です。
    /// </summary>
    public class TIPerformanceInformationDeleting : TIPerformanceInformation
    {

        /// <summary>コンストラクタです。</summary>
        /// <param name="executer">タスクを実行するエグゼキューターです。</param>
        /// <param name="pi">パフォーマンス情報です。</param>
        /// <param name="sg">サーバグループです。</param>
        /// <param name="sn">仮想マシンサーバです。</param>
        public TIPerformanceInformationDeleting(TaskExecuter executer, PerformanceInformation pi, ServerGroupNode sg, SvServerNode sn)
            : base(executer, pi, sg, sn)
        {
        }
    }
}
