/*
 * Caches command output keyed by command and gathering span. Add first purges entries whose time
 * has expired and then stores the new one. Get returns the first entry with an equal command and
 * span whose time falls in the current collection window, with the window's start widened backward
 * by an omit ratio. Both methods take one static lock that every manager instance shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MireZa.Performance
{
    public class ExecuteCommandManager
    {
        private ArrayList CommandList;
        public ExecuteCommandManager ()
        {
            CommandList = new ArrayList();
        }

        public void Add(ExecuteCommandInformantion commanddata)
        {
            // The lock is static, so every instance shares it; Remove does not take it
            // itself.
            lock ( _thisLock )
            {
                // Expired entries are purged on every add, so the list holds only entries that
                // have not yet expired.
                Remove();
                CommandList.Add(commanddata);
            }
        }

        public void Remove()
        {
            List < ExecuteCommandInformantion > RemoveList = 
                                    new List<ExecuteCommandInformantion>();

            foreach (ExecuteCommandInformantion info in CommandList)
            {
              // An entry expires one span after the time that CorrectedTime returns for it,
              // compared against UtcNow.
              DateTime collectTime = 
                RmTime.CorrectedTime(System.DateTime.MinValue, info.DateTime, info.GatheringSpan) + info.GatheringSpan;
              // 廃棄時間を過ぎた情報を削除
              if (collectTime < System.DateTime.UtcNow)
                    {
                        RemoveList.Add(info);
                    }
            }

            // Removal runs in a second pass because changing the ArrayList inside its foreach
            // would throw InvalidOperationException. Each entry is disposed before it leaves the
            // list.
            for (int i=0;i<RemoveList.Count;i++)
            {
                RemoveList[i].Dispose();
                CommandList.Remove(RemoveList[i]);
                RemoveList[i] = null;
            }

        }

        /// <summary>
        /// 指定条件の実行コマンド情報を返す
        /// </summary>
        /// <returns>指定条件の実行コマンド情報（条件に合致しない場合はnullを返す）</returns>
        public ExecuteCommandInformantion Get(string command, DateTime baseTime, TimeSpan gatheringSpan)
        {
            // The lock covers the whole foreach, and returning from inside the loop releases it.
            lock ( _thisLock )
            foreach(ExecuteCommandInformantion info in this.CommandList)
            {
                if (info.Command == command && info.GatheringSpan == gatheringSpan)
                {
                    //指定時間の（秒以下の）ミリ秒までを無視しないと、間隔取得の
                    //コレクションに該当が無いと判断されるため、マイクロ秒以下を切り捨てた値で比較する
                    long ticksDiff = DateTime.UtcNow.Ticks;
                    long spanTickes = gatheringSpan.Ticks;
                    // This is the start of the current window, counted from baseTime in whole
                    // spans. Example: with baseTime 00:00:00, a 60 s span and now 00:02:30, 150 s
                    // mod 60 s is 30 s, so the window starts at 00:02:00. A zero span makes this
                    // modulo throw DivideByZeroException.
                    long basewithMSTicks = ticksDiff - (ticksDiff - baseTime.Ticks) % spanTickes;
                    long infoTicks = info.DateTime.Ticks;
                    long omitRange = (long)(spanTickes * ServiceRegistry.DefaultData.CommandOmitRatio);
                  // An entry matches when its time is after the window start minus omitRange and
                  // before the window end. Continuing the example with a ratio of 0.1, omitRange
                  // is 6 s: 00:01:57 matches, 00:01:50 does not, and 00:03:00 is already outside.
                  if (basewithMSTicks - omitRange < infoTicks 
                            && infoTicks < basewithMSTicks + spanTickes)
                    {
                        return info;
                    }
                    
                }

            }

            return null;
        }

        private static object _thisLock = new object();

    }
    /// <summary>
    /// 実行コマンドの情報を格納するクラス
    /// </summary>
    public class ExecuteCommandInformantion : IDisposable
    {
        public String Command;
        public String Output;
        public DateTime DateTime;
      /// <summary>
      /// 解析済み結果格納オブジェクト
      /// </summary>
      public Dictionary<string, List<AnalyzedValue>> AnalyzedOutput;
      /// <summary>
      /// 収集間隔値。このデータ内でキーとして使用。
      /// </summary>
      public TimeSpan GatheringSpan;

      /// <summary>
      /// ExecuteCommandInfomationのコンストラクタ
      /// </summary>
      /// <param name="command">実行コマンド</param>
      /// <param name="data">実行出力結果</param>
      /// <param name="datetime">取得時間</param>
      /// <param name="gatheringSpan">収集間隔値</param>
      public ExecuteCommandInformantion(string command, String data, DateTime datetime, TimeSpan gatheringSpan)
        {
            Command = command;
            Output = data;
            DateTime = datetime;
            AnalyzedOutput = null;
            GatheringSpan = gatheringSpan;
        }

        /// <summary>
        /// Drops the output and the parsed results, while DateTime and GatheringSpan stay set.
        /// Remove takes the entry out of the list right after this call.
        /// </summary>
        public void Dispose ()
        {
            if (AnalyzedOutput != null)
            {
                AnalyzedOutput.Clear();
            }
            AnalyzedOutput = null;
            
            Output = null;
            Command = null;
        }
    }

    /// <summary>
    /// 実行コマンドの解析済み結果を格納するクラス
    /// </summary>
    public class AnalyzedValue
    {
        /// <summary>
        /// 解析対象となったパターンスクリプト行
        /// </summary>
        public String ScriptLine;
        /// <summary>
        /// 解析済み結果格納オブジェクト
        /// </summary>
        public Dictionary<string, string> AnalyzedParameter;

        /// <summary>
        /// AnalyzedValueのコンストラクタ
        /// </summary>
        /// <param name="scriptLine">パターンマンチング対象の１スクリプト行</param>
        /// <param name="analyzedParameter">解析完了済み結果オブジェクト</param>
        public AnalyzedValue(String scriptLine, Dictionary<string, string> analyzedParameter)
        {
            ScriptLine = scriptLine;
            AnalyzedParameter = analyzedParameter;
        }
    }
}
