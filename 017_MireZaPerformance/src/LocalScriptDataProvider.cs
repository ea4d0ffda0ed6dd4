/*
 * Runs a local command through cmd.exe under a timeout, caches each result in
 * ExecuteCommandManager, and parses the output lines into values keyed by performance information
 * ID and target node ID. Command first asks the cache; on a miss it runs a delegate asynchronously
 * that calls Execute, stamps the result, parses it via AnalyzeScriptOutput,
 * AnalyzeScriptOutputLine and GetTargetNodeID, and adds it to the cache. The waiting caller and
 * the delegate share the Process and worker Thread through captured locals. On timeout the caller
 * kills the process, aborts the thread and throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;

namespace MireZa.Performance
{
	/// <summary>
	/// ローカルスクリプト実行クラス
	/// </summary>
	public class LocalScriptDataProvider
	{
		/// <summary>
		/// 外部コマンド実行クラス
		/// </summary>
		ExecuteCommandManager _CommandManager;

		/// <summary>
		/// ロック用オブジェクト
		/// </summary>
		private Object thisLock = new Object();


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LocalScriptDataProvider()
		{
			// The manager lives as long as this provider, so a result cached by one Command call
			// is returned to later calls that the manager matches by command, base time and span.
			this._CommandManager = new ExecuteCommandManager();
		}

		/// <summary>
		/// ローカルスクリプトを実行を行う
		/// </summary>
		/// <param name="Server">サーバノード</param>
		/// <param name="command">コマンド</param>
		/// <param name="baseTime">収集開始時間</param>
		/// <param name="gatheringSpan">収集間隔</param>
		/// <param name="isGetDataByExecScript">スクリプトを実行したかどうかを返す</param>
		/// <returns></returns>
		public ExecuteCommandInformantion Command(SvServerNode Server, string command, DateTime baseTime, TimeSpan gatheringSpan, ref bool isGetDataByExecScript)
		{
			//外部コマンドマネージャから取得する
			ExecuteCommandInformantion commandInformantion = this._CommandManager.Get(command, baseTime, gatheringSpan);

			//同一コマンドはスクリプトを実行せず、前回の実行結果を返す
			if (commandInformantion != null)
			{
				// A cache hit returns without touching isGetDataByExecScript, so the caller's flag
				// keeps the value it passed in.
				return commandInformantion;
			}

			//スクリプトを実行
			isGetDataByExecScript = true;
			// Timeout is in seconds and is multiplied by 1000 at the wait; storage nodes use their
			// own setting.
			int scriptTimeout = ServiceRegistry.DefaultData.LocalScriptExecuteTimeout;
			if (Server.Type == MonitorResourceType.StorageNode)
			{
				scriptTimeout = ServiceRegistry.DefaultData.LunMonitorScriptExecuteTimeout;
			}
			DateTime startTime = DateTime.UtcNow;
			DateTime endTime = startTime;
			// delegateThread and process are written inside the lambda and read here after a
			// timeout, which is how the caller can stop work running on another thread.
			Thread delegateThread = null;
			Process process = null;
			CommandMethod commandMethod = new CommandMethod(() =>
			{
				delegateThread = Thread.CurrentThread;
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling commandMethod to execute local script '{0}'.", new object[] { command });
				//スクリプト実行
				startTime = DateTime.UtcNow;
				string output = this.Execute(command, ref process);
				endTime = DateTime.UtcNow;
				// The sample time is the midpoint of the run: a start of 10:00:00 and an end of
				// 10:00:04 give 10:00:02.
				commandInformantion = new ExecuteCommandInformantion(command, output, startTime + new TimeSpan((endTime - startTime).Ticks / 2), gatheringSpan);

				//アナライズ処理
				this.AnalyzeScriptOutput(commandInformantion);

				//外部コマンドマネージャに追加
				this._CommandManager.Add(commandInformantion);

				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling commandMethod to execute local script '{0}'.", new object[] { command });
				return commandInformantion;
			});

			//非同期にメソッドの呼び出し
			IAsyncResult commandResult = commandMethod.BeginInvoke(null, null);

			//スクリプトのタイムアウト待ち
			commandResult.AsyncWaitHandle.WaitOne(scriptTimeout * 1000, false);

			//スクリプト終了時はデータを返す
			if (commandResult.IsCompleted)
			{
				// EndInvoke rethrows any exception raised inside the delegate, such as one from
				// Execute.
				ExecuteCommandInformantion retValue = commandMethod.EndInvoke(commandResult);
				commandResult = null;
				commandMethod = null;
				delegateThread = null;
				return retValue;
			}

			//プロセスが実行中の場合は終了を試みる。
			try
			{
				// process is null if the delegate has not reached Execute yet; a failed Kill is
				// only logged, and the thread abort below is still attempted.
				if (process != null)
				{
					process.Kill();
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Kill the process that to execute local scrip '{0}'", new object[] { command });
					process = null;
				}
			}
			catch (Exception exp)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Kill the process Exception with '{0}' of command '{1}'.", new object[] { exp.Message, command });
			}

			//スレッドを終了させる。（待ち状態では停められない）
			try
			{
				delegateThread.Abort();
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "commandMethod to execute local scrip abort delegateThreadId is {0}. Server:{1}", new object[] { delegateThread.ManagedThreadId, Server.AccessName });
			}
			catch (Exception exp)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Thread abort Exception in commandMethod to execute local scrip with {0}. Server:{1}", new object[] { exp.Message, Server.AccessName });
			}

			//例外
			commandResult = null;
			commandMethod = null;
			delegateThread = null;
			// Every timeout ends in this exception, after the kill and abort attempts.
			throw new DataAnalyzerException(RmServer.ErrExecuteScripTimeout, DataAnalyzerErrorType.Normal);
		}

		/// <summary>
		/// スクリプトの戻り値を解析する
		/// </summary>
		/// <param name="info">外部コマンド実行情報</param>
		private void AnalyzeScriptOutput(ExecuteCommandInformantion info)
		{
			//スクリプトの結果を取得
			MatchCollection collection = ScriptDataGatheringUtility._RegexLine.Matches(info.Output);
			// AnalyzedOutput is created only when at least one line matches; with no matches it is
			// left as it was.
			int count = collection.Count;
			if (count > 0)
			{
				//解析Dictionaryの初期化
				if (info.AnalyzedOutput == null)
				{
					info.AnalyzedOutput = new Dictionary<string, List<AnalyzedValue>>();
				}
				//スクリプトの解析
				foreach (Match line in collection)
				{
					// Each matched line is parsed on its own; lines with an unknown name or no
					// matching target are dropped.
					AnalyzeScriptOutputLine(line, info);
				}
			}
		}

		/// <summary>
		/// １行分のスクリプト出力を解析する。
		/// </summary>
		/// <param name="m">行文字列を表すマッチオブジェクト</param>
		/// <param name="info">外部コマンド実行情報</param>
		private void AnalyzeScriptOutputLine(Match m, ExecuteCommandInformantion info)
		{
			//改行を削除
			string line = ScriptDataGatheringUtility._RegexCRLF.Replace(m.Value, "");

			//"<名称>(<パラメータ>:<値>)"を分解
			Dictionary<string, string> values = ScriptDataGatheringUtility.AnalyzeParameter(line);

			//名前属性によってパフォーマンス情報を定義
			string name = string.Empty;
			// A line without a name attribute looks up the empty string.
			if (values.ContainsKey("name"))
			{
				name = values["name"];
			}
			PerformanceInformation pfminf = ServiceRegistry.PerformanceSetting.Find(name);

			//パフォーマンス情報がなければ無視
			if (pfminf == null)
			{
				return;
			}
			//ターゲット属性、ターゲットパス種別（pvm|sysmon）によってターゲットノードのIDを取得
			string target = string.Empty;
			if (values.ContainsKey("target"))
			{
				target = values["target"];
			}
			string pathType = string.Empty;
			if (values.ContainsKey("pathtype"))
			{
				pathType = values["pathtype"];
			}
			// GetTargetNodeID returns 0 when no node matches, and such lines store nothing.
			int targetNodeID = this.GetTargetNodeID(pfminf, target, pathType);

			//解析した値を外部コマンド実行情報に格納する。
			if (targetNodeID != 0)
			{
				//解析するキー名をパフォーマンス情報IDとターゲットノードのIDを組み合わせたものにする
				string key = pfminf.ID + "_" + targetNodeID.ToString();
				// The key joins the performance ID and the node ID, e.g. 12 and 5 give "12_5";
				// several lines with the same key are appended to one list in output order.
				AnalyzedValue analyzedValue = new AnalyzedValue(line, values);
				if (info.AnalyzedOutput.ContainsKey(key))
				{
					info.AnalyzedOutput[key].Add(analyzedValue);
				}
				else
				{
					List<AnalyzedValue> avList = new List<AnalyzedValue>();
					avList.Add(analyzedValue);
					info.AnalyzedOutput.Add(key, avList);
				}
			}
		}

		/// <summary>
		/// ターゲット情報よりノードIDを返す。
		/// </summary>
		/// <param name="pfminf">パフォーマンス情報</param>
		/// <param name="targetValue">ターゲット属性</param>
		/// <param name="pathTypeValue">ターゲットパス種別</param>
		/// <returns></returns>
		private int GetTargetNodeID(PerformanceInformation pfminf, string targetValue, string pathTypeValue)
		{
			//収集するサーバーと指定するターゲット情報を比較しサーバのIDを取得する
			int nodeId = 0;
			// Every collect target configured for this performance item is scanned, and every
			// server node under each target.
			List<PerformanceCollectTarget> pctList = ServiceRegistry.CollectSettingManager.FindCollectTargets(pfminf);
			foreach (PerformanceCollectTarget pct in pctList)
			{
				List<SvServerNode> nodelist = ServiceRegistry.CollectSettingManager.GetServerNodesByTarget(pct);
				//収集するサーバーと指定するターゲット情報を比較しサーバのIDを取得する
				foreach (SvServerNode node in nodelist)
				{
					// Server nodes are matched by pathtype: "pvm" compares against the parent
					// group's SysPvGroupName plus node name, and "sysmon" compares against the
					// parent's Name plus node name. Storage nodes compare the trimmed target with
					// the node name alone. All comparisons ignore case.
					if (node.Type == MonitorResourceType.ServerNode)
					{
						//pathtypeにpvmが指定されている場合
						if (string.Compare(pathTypeValue, "pvm", true) == 0)
						{
							targetValue = targetValue.Trim(ScriptDataGatheringUtility.trimPVMTargetChars);
							targetValue = targetValue.Replace('/', '\\');
							// The parent is cast to ServerGroupNode to read SysPvGroupName, and
							// '/' in the target has already been turned into '\' so both forms
							// compare equal.
							switch (string.Compare(targetValue, (((ServerGroupNode)node.Parent).SysPvGroupName.Trim(ScriptDataGatheringUtility.trimSysmonTargetChars) + '\\' + node.Name), true))
							{
								case 0:
									return node.ID;
								default:
									continue;
							}
						}
						//pathtypeにsysmonが指定されている場合
						else if (string.Compare(pathTypeValue, "sysmon", true) == 0)
						{
							targetValue = targetValue.Trim(ScriptDataGatheringUtility.trimSysmonTargetChars);
							//グループ名＋'\'+サーバ名を取得
							if (string.Compare(targetValue, (node.Parent.Name + '\\' + node.Name), true) == 0)
							{
								return node.ID;
							}
							else
							{
								continue;
							}
						}
						//ターゲット属性を調べて比較する。
						else
						{
							//sysmon種別の場合
							string sysmonTarget = targetValue.Trim(ScriptDataGatheringUtility.trimSysmonTargetChars);
							// With no pathtype, a sysmon-form match returns at once.
							if (string.Compare(sysmonTarget, (node.Parent.Name + '\\' + node.Name), true) == 0)
							{
								return node.ID;
							}

							//pvm種別の場合
							string pvmTarget = targetValue.Trim(ScriptDataGatheringUtility.trimPVMTargetChars);
							pvmTarget = pvmTarget.Replace('/', '\\');
							// A pvm-form match only records the ID and scanning goes on, so a
							// later sysmon or storage match wins; if none follows, the last pvm
							// match found is returned.
							if (string.Compare(pvmTarget, (((ServerGroupNode)node.Parent).SysPvGroupName.Trim(ScriptDataGatheringUtility.trimSysmonTargetChars) + '\\' + node.Name), true) == 0)
							{
								//この場合、ターゲット属性にpvmが設定されているがサーバが見つかっていないがリターンコードを優先して処理を続行する
								nodeId = node.ID;
							}
						}
					}
					//スクリプト収集のサーバがLUNの場合は、LUNを比較する。
					else if (node.Type == MonitorResourceType.StorageNode)
					{
						//指定されたターゲット情報を取得
						string sv = targetValue.Trim(ScriptDataGatheringUtility.trimSysmonTargetChars);

						//指定されたターゲット情報とノード名を比較
						if (string.Compare(sv, node.Name, true) == 0)
						{
							//同じノードであればノードのIDを返す
							return node.ID;
						}
					}
				}
			}
			//pathTypeがpvmでサーバが見つからなかった場合
			return nodeId;
		}

		/// <summary>
		/// 外部コマンドを実行する
		/// </summary>
		/// <param name="command">コマンド</param>
		/// <param name="process">プロセスクラス</param>
		/// <returns>結果</returns>
		private string Execute(string command, ref Process process)
		{
			// The new Process is assigned to the ref parameter before Start, so the waiting caller
			// can Kill it; using disposes it once the output is read.
			using (Process tmpProcess = process = new Process())
			{
				//スクリプトを格納しているフォルダを取得する。
				//取得できなかった場合は設定しない
				string folder = string.Empty;
				try
				{
					// The working directory is a "script" folder beside the parent of the startup
					// path, e.g. C:\App\bin gives C:\App\script; on any failure the default
					// working directory is kept.
					folder = Directory.GetParent(Application.StartupPath).FullName + "\\script";
					if (!Directory.Exists(folder))
					{
						folder = string.Empty;
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "script folder is not exist.");
					}
				}
				catch
				{
					folder = string.Empty;
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "script folder is not exist.");
				}
				if (!string.IsNullOrEmpty(folder))
				{
					tmpProcess.StartInfo.WorkingDirectory = folder;
				}
				tmpProcess.StartInfo.FileName = "cmd.exe";
				tmpProcess.StartInfo.UseShellExecute = false;
				tmpProcess.StartInfo.RedirectStandardInput = true;
				tmpProcess.StartInfo.RedirectStandardOutput = true;
				tmpProcess.StartInfo.CreateNoWindow = true;
				tmpProcess.Start();
				// The command goes to cmd.exe's standard input, followed by "exit" so the shell
				// ends; closing the input marks the end of what cmd.exe will read.
				tmpProcess.StandardInput.WriteLine(command);
				tmpProcess.StandardInput.WriteLine("exit");
				tmpProcess.StandardInput.Close();
				// ReadToEnd blocks until cmd.exe closes its output, so a script that keeps running
				// holds the worker here until the caller's timeout kills it.
				string ret = tmpProcess.StandardOutput.ReadToEnd();
				tmpProcess.StandardOutput.Close();
				return ret;
			}
		}

		/// <summary>
		/// Delegate type used only so Command can run the script through BeginInvoke and EndInvoke.
		/// </summary>
		private delegate ExecuteCommandInformantion CommandMethod();
	}
}
