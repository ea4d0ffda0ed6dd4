/*
 * Turns the text of /proc/vmware/sched/idle into a CPU figure taken from the change between two
 * readings. GetData runs the command through the base ExecuteCommand and sums the two captured
 * fields of every matching line into _Cur. It then compares those sums with the totals kept in
 * _Pre from the previous successful call. The first call after construction or Init only records a
 * baseline and throws, so a value comes from the second call on. The result is a percentage, or
 * for CpuUsage that percentage scaled by the server's CPU count and clock, stamped with the
 * command's own time.
 */
using System;
using System.Resources;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Diagnostics;

namespace MireZa.Performance
{
    /// <summary>
    /// /proc/vmware/sched/idleのidle時間とused時間からCPU使用率を算出するクラス
    /// </summary>
    public class EDACatProcVmwareSchedIdle : DataAnalyzer
    {
        /// <summary>
        /// idleとbusyの時間（ms単位）を抽出するための正規表現
        /// </summary>
        Regex _RegexIdle;

        /// <summary>
        /// 1つ前のコマンドの実行結果
        /// </summary>
        public CpuTimeData _Pre;

        /// <summary>
        /// 今のコマンドの実行結果
        /// </summary>
        public CpuTimeData _Cur;

        /// <summary>
        /// 実際に実行されたコマンドのインフォメーション
        /// </summary>
        ExecuteCommandInformantion _CommandData;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="server">svServerNode</param>
        /// <param name="pfmInf">性能情報</param>
        /// <param name="pfmInfEntity">性能情報</param>
        public EDACatProcVmwareSchedIdle(SvServerNode server, PerformanceInformation pfmInf, LinuxPerformanceInformation pfmInfEntity)
            : base(server, pfmInf, pfmInfEntity)
        {
            this._Command = "cat /proc/vmware/sched/idle";
            // Each match needs leading spaces, a number, then two non-space tokens. Group 1 is
            // summed as idle time and group 2 as used time. Lines that do not fit this shape, such
            // as lines without a leading number, are not matched at all.
            this._RegexIdle = new Regex(" +\\d+ +(\\S+) +(\\S+)");
            this._Pre = null;			// 初回数値変化取得時用のため
            this._Cur = null;			// 初回数値変化取得時用のため
        }

        public override void Init()
        {
            // Clearing both samples makes the next GetData a baseline-only call again.
            this._Pre = null;			// 初回数値変化取得時用のため
            this._Cur = null;			// 初回数値変化取得時用のため
        }

        public override RawData GetData()
        {
            _CommandData = this.ExecuteCommand(this._Command);
            if (_CommandData == null)
            {
                throw new DataAnalyzerException(
                    RmServer.ErrIllegadPfmData,
                    DataAnalyzerErrorType.NoInfoFromPVM);
            }

            // イテレータを取得
            MatchCollection matches = _RegexIdle.Matches(_CommandData.Output);
            if (matches.Count == 0)
            {
                throw new DataAnalyzerException(
                    RmServer.ErrIllegadPfmData + "\r\n" +_CommandData.Output,
                    DataAnalyzerErrorType.NoInfoFromPVM);
            }

            // IdleとUsedを取得
            this._Cur = new CpuTimeData();
            this._Cur.IdleTime = 0;
            this._Cur.UsedTime = 0;
            // All matched lines are summed into one total per field. If any token fails to parse,
            // the call throws with the raw output attached and _Pre is left as it was.
            foreach (Match match in matches)
            {
                try
                {
                    // ms
                    this._Cur.IdleTime += double.Parse(match.Groups[1].Value);
                    this._Cur.UsedTime += double.Parse(match.Groups[2].Value);
                }
                catch
                {
                    throw new DataAnalyzerException(
                        RmServer.ErrIllegadPfmData + "\r\n" + _CommandData.Output,
                        DataAnalyzerErrorType.NoInfoFromPVM);
                }
            }

            // With no earlier sample, this one is kept as the baseline and DataDoesNotBecomeMinus
            // is thrown, so the caller gets no value this round.
            if (this._Pre == null)
            {
                this._Pre = this._Cur;
                throw new DataAnalyzerException( DataAnalyzerErrorType.DataDoesNotBecomeMinus);
            }

            // CPU使用率を算出する。
            double usedTime = this._Cur.UsedTime - this._Pre.UsedTime;
            double preTotal = this._Pre.IdleTime + this._Pre.UsedTime;
            double curTotal = this._Cur.IdleTime + this._Cur.UsedTime;
            float Value = 0;
            // Example: _Pre has idle 900 and used 100 (total 1000), and _Cur has idle 1700 and
            // used 300 (total 2000). The used delta of 200 over the total delta of 1000 gives 20
            // percent. Any other PerformanceIndexID leaves Value at 0, and that 0 is still
            // returned.
            switch (this.PfmEntity.PerformanceIndexID)
            {
                case RmWellKnownPerformanceCounterID.CpuRatio:
                    Value = (float)(usedTime*100  / (curTotal - preTotal));
                    break;

                case RmWellKnownPerformanceCounterID.CpuUsage:
                    // Without reflected PVM resources, this case logs a warning and throws
                    // IgnoreErrorException before _Pre is moved, so the next delta still starts
                    // from the older sample.
                    if (!ServiceRegistry.Resources.PvmResource.GetPvmResources().IsReflected)
                    {
                        ServiceRegistry.Service.WriteLine(
                            TraceLevel.Warning,
                            "EDACatProcVmwareSchedIdle.GetData IsReflected:false PerformanceIndexID:4");
                        throw new IgnoreErrorException();
                    }

                    try
                    {
                        // Trailing characters found in PvmCpuClockUnit are trimmed from the clock
                        // text before parsing. Example: 4 CPUs, a clock of 2000 and 20 percent
                        // give 4 * 2000 * 20 / 100 = 1600. A missing summary entry or bad number
                        // ends in the catch below.
                        Value = (long.Parse(this.Server.Summary[RmServer.PvmServerCpuNum])
                            * long.Parse(this.Server.Summary[RmServer.PvmServerCpuClock].
                                        TrimEnd(RmServer.PvmCpuClockUnit.ToCharArray()))
                            * (float)(usedTime * 100 / (curTotal - preTotal))) / 100;
                    }
                    catch (Exception e)
                    {
                        ServiceRegistry.Service.WriteLine(
                            TraceLevel.Error,
                            "EDACatProcVmwareSchedIdle.GetData {0}",
                            e.Message);
                        throw new DataAnalyzerException(
                        RmServer.ErrHaveNoInfoFromPVM,
                        DataAnalyzerErrorType.NoInfoFromPVM);
                    }
                    break;
            }

            // This is reached only on success, so the next call measures from this sample.
            this._Pre = this._Cur;

            return new RawData(Value, _CommandData.DateTime);
        }
    }
}
