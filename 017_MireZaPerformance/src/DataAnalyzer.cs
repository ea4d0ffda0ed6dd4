using System;
using System.IO;
using System.Resources;

namespace MireZa.Performance
{
    /// <summary>
    /// 監視対象サーバで実行したコマンドの結果を解析し、性能データを生成するクラスです。
    /// </summary>
    public class DataAnalyzer
    {

        /// <summary>
        /// 監視対象サーバ
        /// </summary>
        public SvServerNode Server = null;
        /// <summary>
        /// 性能情報
        /// </summary>
        public PerformanceInformation PfmInf = null;
        /// <summary>
        /// 性能情報(Linux用)
        /// </summary>
        public LinuxPerformanceInformation PfmEntity = null;
        /// <summary>
        /// 性能情報取得の基準時刻
        /// </summary>
        public DateTime BaseTime;
        /// <summary>
        /// 性能情報の属するデータが示す時間
        /// </summary>
        public TimeSpan GatheringSpan;

        /// <summary>
        /// 実行すべきコマンド
        /// </summary>
        protected string _Command = "";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="server">svServerNode</param>
        /// <param name="pfmInf">性能情報</param>
        /// <param name="pfmInfEntity">性能情報</param>
        public DataAnalyzer(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
        {
            this.Server = server;
            this.PfmInf = pfmInf;
            this.PfmEntity = pfmInfEntity;
        }

        /// <summary>
        /// 初期化ルーチン
        /// </summary>
        public virtual void Init() { }

        /// <summary>
        /// 性能情報取得の基準時刻を初期化
        /// </summary>
        /// <param name="baseTime">性能情報取得の基準時刻</param>
        /// <param name="gatheringSpan">性能情報の属するデータが示す時間</param>
        public void InitTime(DateTime baseTime, TimeSpan gatheringSpan)
        {
            BaseTime = baseTime;
            GatheringSpan = gatheringSpan;
        }

        /// <summary>
        /// 性能データを生成します。
        /// 事前にInitで初期化する必要があります。
        /// </summary>
        /// <returns>性能データ</returns>
        public virtual RawData GetData()
        {
            // This base version only returns zero at the current UTC time; derived classes supply
            // real values.
            return new RawData(0.0f, DateTime.UtcNow);
        }

        /// <summary>
        /// Commandにて指定されたコマンドを実行する
        /// </summary>
        /// <param name="Command">実行すべきコマンド</param>
        /// <returns>コマンド実行結果</returns>
        protected virtual ExecuteCommandInformantion ExecuteCommand(string Command)
        {
            // The collection time and span are passed along with the command so the result carries
            // the time it belongs to.
            return this.Server.AccessProvider.Command(this.Server.AccessName, this.Server.Account, Command, BaseTime, GatheringSpan, ((Node)this.Server).Path);
        }

    }
}
