/*
 * Collects one PVM performance value per call and keeps the collection and access-error state in
 * step with the PVM resource object. GetData creates its provider on first use and reuses it after
 * that. On failure it routes the exception: IgnoreErrorException passes through untouched. While
 * the PVM already reports an access error, only the error time and the global access-error state
 * are updated. Otherwise analysis errors go to NotifyPfmError and other errors go to
 * NotifyPvmError. Every failure is rethrown. On success it sends a recovery message for a flagged
 * collection error, clears the access error and resets the error counters. CheckAccessErrorTime
 * tells the base class whether a PVM access error lies in the current gathering period.
 */
using System;
using System.IO;
using System.Management;
using System.Diagnostics;
using System.Xml.Serialization;
using MireZa.ReflectSetting;
using Caltetix.ExpressWeb.Communication;
using MireZa.Performance;
using MireZa.Data.BuiltinPerformanceData;
using MireZa.Performance.Xml;
using MireZa.Common;
using ZenvoNor;
using ZenvoNor.Model;

namespace MireZa.Performance
{
	/// <summary>
	/// PVM性能情報を採取するインスタンスです 
	/// </summary>
	public class PvmGatheringInstance : PerformanceDataGatheringInstance
	{
		/// <summary>PVM性能情報プロバイダ</summary>
		private IPvmPerfDataProvider perfProvider;
		public PvmResources pvmResource;

		/// <summary>
		/// インスタンスを初期化します
		/// </summary>
		public PvmGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
			: base(groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan)
		{
			// Fetched once per instance; NotifyPvmError and CheckAccessErrorTime read and update
			// its error count and error time.
			pvmResource = ServiceRegistry.Resources.PvmResource.GetPvmResources();
		}

		/// <summary>
		/// 性能情報の採取をします
		/// </summary>
		/// <returns>性能情報生データ</returns>
		public override RawData GetData()
		{
			RawData data;

			try
			{
				// Created lazily; if Create throws, perfProvider stays null and the next call
				// tries again.
				if (perfProvider == null)
				{
					// 性能情報プロバイダ作成工場
					perfProvider = PvmPerfDataPrvoiderFactory.Create(Server.Type);
				}
				data = perfProvider.GetData(this);
			}
			catch (IgnoreErrorException)
			{
				// Rethrown before the general catch below can see it, so no error state or
				// notification is touched.
				throw;
			}
			catch (DataAnalyzerException e)
			{
				// While the PVM as a whole is in access error, no per-instance message is sent;
				// only the time of the latest failure is refreshed.
				if (pvmResource.IsAccessError())
				{
					pvmResource.PvmAccessErrorTime = DateTime.UtcNow;
					ServiceRegistry.Resources.SetPvmAccessError();
				}
				else
				{
					NotifyPfmError(e);
				}
				// Rethrow keeps the original stack trace; the caller always sees the failure.
				throw;
			}
			catch (Exception e)
			{
				if (pvmResource.IsAccessError())
				{
					pvmResource.PvmAccessErrorTime = DateTime.UtcNow;
					ServiceRegistry.Resources.SetPvmAccessError();
				}
				else
				{
					NotifyPvmError(e);
				}
				throw;
			}

			// 採取エラー回復
			if (IsPerformanceInformationError)
			{
				// Cleared before notifying, so the recovery message goes out once per error
				// episode.
				IsPerformanceInformationError = false;
				// PVMサーバの場合は固定のメッセージで通知する
				if (Server.Type == MonitorResourceType.PvmServer)
				{
					ServiceRegistry.Service.Notify(69, null, Server.Name, PfmInf.Title);
				}
				else
				{
					// メッセージ情報取得
					ReflectionSetting rs = ServiceRegistry.ReflectionSettingData.GetReflectionSetting(Server.Type.ToString());
					if (rs != null)
					{
						// イベントメッセージ指定チェック
						int eventMsgId = rs.GatherDataRecoverEventMsgId;
						// Zero means no message id is configured; the errors are logged, but
						// Notify below still runs with id 0.
						if (eventMsgId == 0)
						{
							// イベントメッセージ未設定エラー出力
							ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The collecting of the performance data (title: '{0}') is succeeded on the '{1}'.",
								PfmInf.Title, Server.Name);
							ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The setting of GatherDataRecoverEventMsgId is incorrect in rm_reflectionsetting.xml for {0}.",
								Server.Type.ToString());
						}

						// 監視メッセージ
						ServiceRegistry.Service.Notify(eventMsgId, null, Server.Name, PfmInf.Title);
					}
					else
					{
						// リフレクション定義エラー出力
						ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The setting of {0} is incorrect in rm_reflectionsetting.xml.",
							Server.Type.ToString());
					}
				}
			}
			// WebAccess不通解除
			if (pvmResource.IsAccessError())
			{
				ServiceRegistry.Resources.SvSetPvmAccessRecover();
			}
			// WebAccess不通動作回数/期間の初期化
			LocalAccessErrors = 0;
			// After a success both the instance counter and the PVM-wide error state start again
			// from zero.
			pvmResource.InitPvmAccessError();

			// Format arguments are out of order on purpose of the placeholders: the time ({5}) is
			// printed first, then the value in E4 notation, title (id), parent name, server name
			// and VM server IP.
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4},{6}",
				data.Data, PfmInf.Title, PfmInf.ID, Server.Parent.Name, Server.Name, data.Time, Server.VMManagerDetail.VMServerIp);

			return data;
		}

		/// <summary>
		/// 性能情報採取不正を通知します 
		/// </summary>
		private void NotifyPfmError(Exception e)
		{
			// Only the first failure of an episode is notified; the flag is cleared by the next
			// successful GetData.
			if (IsPerformanceInformationError)
			{
				return;
			}
			IsPerformanceInformationError = true;

			// 性能情報採取のエラー通知
			BuiltinPerformanceInformationData d = ServiceRegistry.BuiltinPfmData.Find(((BuiltinPerformanceInformation)PfmEntity).PerformanceIndexID);
			// A NullReferenceException is logged with its own message and then replaced by a plain
			// Exception carrying RmServer.ErrIllegadPfmData for the notification.
			if (e is NullReferenceException)
			{
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, e.Message);
				e = new Exception(RmServer.ErrIllegadPfmData);
			}

			// PVMサーバの場合は固定のメッセージで通知する
			if (Server.Type == MonitorResourceType.PvmServer)
			{
				// PVM servers use fixed message 70 with resource, measurement object and index
				// names, and never consult the reflection setting.
				ServiceRegistry.Service.NotifyEx(70, e, null, Server.Name, PfmInf.Title, d.Resource.Name, ((BuiltinPerformanceInformation)PfmEntity).MeasurementObject, d.PerformanceIndex.Name);
				return;
			}

			// メッセージ情報取得
			ReflectionSetting rs = ServiceRegistry.ReflectionSettingData.GetReflectionSetting(Server.Type.ToString());
			if (rs != null)
			{
				// イベントメッセージ指定チェック
				int eventMsgId = rs.GatherDataErrorEventMsgId;
				if (eventMsgId == 0)
				{
					// イベントメッセージ未設定エラー出力
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Failed to collect performance data (node: '{0}', title: '{1}'.",
						Server.Name, PfmInf.Title);
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The setting of GatherDataErrorEventMsgId is incorrect in rm_reflectionsetting.xml for {0}.",
						Server.Type.ToString());
				}

				// 監視メッセージ
				ServiceRegistry.Service.NotifyEx(eventMsgId, e, null, Server.Name, PfmInf.Title);
				return;
			}

			// リフレクション定義エラー出力
			ServiceRegistry.Service.WriteLine(TraceLevel.Error, "The setting of {0} is incorrect in rm_reflectionsetting.xml.",
				Server.Type.ToString());
		}

		/// <summary>
		/// PVMへのアクセス不正を通知します 
		/// </summary>
		private void NotifyPvmError(Exception e)
		{
			// Nothing is counted when the PVM-wide count is zero but this instance already has
			// failures; the local counter is reset instead.
			if (pvmResource.PvmAccessErrorCount == 0 && LocalAccessErrors > 0)
			{
				// PVM全体でエラーが無く、このインスタンスのみエラーがある場合は件数を0件に戻す
				LocalAccessErrors = 0;
				return;
			}

			// 性能情報採取のエラー通知
			BuiltinPerformanceInformationData d = ServiceRegistry.BuiltinPfmData.Find(((BuiltinPerformanceInformation)PfmEntity).PerformanceIndexID);

			LocalAccessErrors++;
			// The loop runs from the current PVM-wide count up to the allowed number, and the line
			// after it adds one more call; e.g. with an allowance of 3 and a PVM count of 1, this
			// fourth local failure makes 2 calls in the loop plus 1.
			if (LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
			{
				// 許容エラー数を超えた場合は、許容エラー数までPVM全体の要求失敗数を加算
				for (int i = pvmResource.PvmAccessErrorCount; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++)
				{
					pvmResource.SetPvmAccessError(Server, PfmInf.Title, PfmEntity, d, e);
				}
			}
			// PVM全体の要求失敗数を加算
			pvmResource.SetPvmAccessError(Server, PfmInf.Title, PfmEntity, d, e);
		}

		/// <summary>
		/// 前回の採取エラー時間をチェックします。 
		/// </summary>
		/// <returns>エラー時間内ならtrue、そうでなければfalseを返します</returns>
		protected override bool CheckAccessErrorTime()
		{
			// PVMアクセスエラー中で、前回のエラー時刻が現在の採取周期内の場合
			if (pvmResource.PvmAccessErrorCount > 0 && !RmTime.CheckNowTime(_BaseTime, pvmResource.PvmAccessErrorTime, _GatheringSpan))
			{
				// True while the PVM-wide error count is positive and RmTime.CheckNowTime returns
				// false for the base time, the last access-error time and the gathering span.
				return true;
			}
			return false;
		}

		/// <summary>
		/// 採取の終了準備をします 
		/// </summary>
		public override void End()
		{
			// Adds nothing of its own.
			base.End();
		}

	}
}
