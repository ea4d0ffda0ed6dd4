/*
 * Collects performance values from a XenServer host through a provider made by XenPerfDataFactory,
 * and turns failed collections into notifications and access-error counts. The constructor settles
 * which performance entity to use, builds the provider and sets its base time. GetData passes the
 * call to the provider. On success it clears the error flags and counters and sends recovery
 * messages. On failure it either writes a debug log or sends a counted notification, depending on
 * the server's access-error state and PVM status, then rethrows. InitTime resets the base time and
 * the provider's time under the same lock.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Principal;
using System.Timers;
using WMI = System.Management;

using MireZa.Common;
using MireZa.DataStore;
using MireZa.LogUtil;
using MireZa.Backup;
using System.Windows.Forms;
using CookComputing.XmlRpc;
using System.Security.Cryptography;


namespace MireZa.Performance
{
	/// <summary>
	/// XenServer用性能情報取得オブジェクト。
	/// </summary>
	public class XenGatheringInstance : PerformanceDataGatheringInstance
	{
		/// <summary>
		/// Created once in the constructor and used by GetData and InitTime.
		/// </summary>
		private XenPerfDataProvider _PerfDataProvider;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XenGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
			:
			base(groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan)
		{
			// A non-builtin entity, or one that is already a LinuxPerformanceInformation, is kept
			// as it is. Otherwise the builtin entity is swapped for its Linux counterpart, found
			// by index ID and measurement object. The cast below depends on this.
			if (pfmInf.Type != PerformanceInformationSettingType.Builtin
				|| PfmEntity.GetType() == typeof(LinuxPerformanceInformation))
			{
				PfmEntity = pfmInfEntity;
			}
			else
			{
				PfmEntity = ServiceRegistry.BuiltinPfmData.GetLinuxPerformanceInformation(((BuiltinPerformanceInformation)pfmInfEntity).PerformanceIndexID,
																			     ((BuiltinPerformanceInformation)pfmInfEntity).MeasurementObject);
			}

			//--- データプロバイダを生成 ---
			_PerfDataProvider = XenPerfDataFactory.Make(serverNode, pfmInf, (LinuxPerformanceInformation)PfmEntity);
			// The provider needs the base time and span before the first GetData. InitTime repeats
			// this whenever the base time is reset.
			_PerfDataProvider.InitTime(_BaseTime, _GatheringSpan);

			// Verbose trace giving group, server, item and the chosen provider type, so the
			// provider type can be checked.
			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "##\t{0},{1}({2}),{3}({4}),{5}"
				, groupNode.Name
				, serverNode.Name, serverNode.IPAddress
				, pfmInf.Title, pfmInf.ID
				, _PerfDataProvider.GetType().Name);
		}

		/// <summary>
		/// 性能情報の取得。
		/// </summary>
		/// <returns></returns>
		public override RawData GetData()
		{
		
			RawData rawData = new RawData();

			// Every catch branch rethrows, so the success handling after this block runs only when
			// the provider returns data.
			try
			{
				rawData = _PerfDataProvider.GetData();
			}
			catch (IgnoreErrorException)			// whether device is exist or not
			{
				// エラー回数をリセットしない。
				throw;
			}
			catch (AccessProviderException e)
			{
				// flag stays true unless the server is a PVM machine whose gathering is in the
				// stop status.
				bool flag = true;

				var pvmRes = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if (Server.PVMFlag)
				{
					flag = !pvmRes.isGatheringStopStatus(pvmRes.GetPVMMachine(Server.Identifier));
				}
				// If the server is already in access error, or its PVM is stopped while the PVM
				// resource is connected, only the error time is stamped and a debug line written.
				// Errors from the debug log are swallowed so the original exception still
				// propagates.
				if (Server.isAccessError() || (!flag && pvmRes.IsConnected))
				{
					Server.AccessErrorTime = DateTime.UtcNow;
					try
					{
						OutputXenSpecialErrorToDebugLog(e);
					}
					catch
					{
					}
				}
				else
				{
					// Otherwise the failure is counted and may raise an event.
					NotifyXenSpecialError(e);	// エラー回数が規定値内の場合はEvent Log出力なし
				}
				throw;
			}
			catch (ConnectionException ce)
			{
				bool flag = true;

				var pvmRes = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if (Server.PVMFlag)
				{
					flag = !pvmRes.isGatheringStopStatus(pvmRes.GetPVMMachine(Server.Identifier));
				}
				if (Server.isAccessError() || (!flag && pvmRes.IsConnected))
				{
					Server.AccessErrorTime = DateTime.UtcNow;
					try
					{
						OutputXenSpecialErrorToDebugLog(ce);
					}
					catch
					{
					}
				}
				else
				{
					NotifyXenSpecialError(ce);	// エラー回数が規定値内の場合はEvent Log出力なし
				}
				throw;
			}
			catch (DataAnalyzerException e)
			{
				// Data-analysis failures do not count as access errors. NotifyPfmError reports
				// only the first failure of a streak.
				if (Server.isAccessError())
				{	// Event Log出力済みだがExceptionより異常応答監視のみ発動したい場合を考慮(普通はありえない？）
					Server.AccessErrorTime = DateTime.UtcNow;
				}
				else
				{
					NotifyPfmError(e);        // Event Log出力
				}
				throw;
			}
			catch (Exception e)
			{
				// Any other exception gets the same PVM and access-error handling, but the message
				// includes the performance item details.
				bool flag = true;

				var pvmRes = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if (Server.PVMFlag)
				{
					flag = !pvmRes.isGatheringStopStatus(pvmRes.GetPVMMachine(Server.Identifier));
				}
				if (Server.isAccessError() || (!flag && pvmRes.IsConnected))
				{
					Server.AccessErrorTime = DateTime.UtcNow;
					try
					{
						OutputXenErrorToDebugLog(e);
					}
					catch
					{
					}
				}
				else
				{
					NotifyXenError(e);	// エラー回数が規定値内の場合はEvent Log出力なし
				}
				throw;
			}

			// The first successful read after a data-analysis error clears the flag and sends one
			// recovery message.
			if (IsPerformanceInformationError)
			{
				IsPerformanceInformationError = false;
				ServiceRegistry.Service.Notify(ServiceMessageID.XenGatheringRecoveryInfo, null, new object[] { Server.Name, PfmInf.Title });
			}

			//接続回復イベント出力。
			if (Server.isAccessError())
			{
				ServiceRegistry.Resources.SvSetAccessRecover(Server);
			}
			// A success resets both the local and the server-wide error counts, so the next
			// failure starts counting from zero.
			LocalAccessErrors = 0;

			//エラー回数を初期化。
			ServiceRegistry.Resources.SvInitAccessErrors(Server);

			// The format puts argument 5, the sample time, first. The value is shown in exponent
			// form with four decimals.
			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4}"
				, rawData.Data
				, PfmInf.Title, PfmInf.ID
				, Group.Name, Server.Name
				, rawData.Time);

			return rawData;
		}


		#region Exception and error process

		/// <summary>
		/// Used when the server is already in access error. It writes the item's resource, object
		/// and index names to the debug log instead of raising an event.
		/// </summary>
		private void OutputXenErrorToDebugLog(Exception e)
		{
			string message = GetAccessErrorMsg(RmServer.PhysicalMachine, e);

			//性能情報IDからリソースIDを取得。
			LinuxPerformanceInformationData linuxPfmData = ServiceRegistry.LinuxPfmData.Find(((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID);

			//通信に失敗した場合、DEBUGログ出力。
			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, string.Format(RmServer.EvtCanotGatherDataForLinux
												, Server.Name + ":" + ServiceRegistry.DefaultData.XensdkSetting.XenRPCPort
												, PfmInf.Title
												, linuxPfmData.Resource.Name
												, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject
												, linuxPfmData.PerformanceIndex.Name) + "\r\n" + RmServer.Detail + ":\r\n" + message);
		}

		/// <summary>
		/// Same as above but without item details, for connection-level failures.
		/// </summary>
		private void OutputXenSpecialErrorToDebugLog(Exception e)
		{
			string message = GetAccessErrorMsg(RmServer.PhysicalMachine, e);

			//通信に失敗した場合、DEBUGログ出力。
			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, string.Format(RmServer.EvtCanotAccessServer
												, Server.Name + ":" + ServiceRegistry.DefaultData.XensdkSetting.XenRPCPort) + "\r\n" + RmServer.Detail + ":\r\n" + message);
		}

		private void NotifyPfmError(DataAnalyzerException e)
		{
			// The flag is set below and cleared after the next successful read, so each failure
			// streak is reported once.
			if (IsPerformanceInformationError)
				return;

			//性能情報IDからリソースIDを取得。
			LinuxPerformanceInformationData linuxPfmData = ServiceRegistry.LinuxPfmData.Find(((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID);

			IsPerformanceInformationError = true;
			ServiceRegistry.Service.Notify(ServiceMessageID.XenPfmError
											, ((Exception)e).Message
											, Server.Name
											, PfmInf.Title
											, linuxPfmData.Resource.Name
											, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject
											, linuxPfmData.PerformanceIndex.Name);
		}

		public void NotifyXenError(Exception e)
		{
			// If the server-wide count was reset while this instance still had local errors, only
			// the local count is cleared and this failure is not reported.
			if (Server.AccessErrors == 0 && LocalAccessErrors > 0)
			{
				LocalAccessErrors = 0;
				return;
			}

			//性能情報IDからリソースIDを取得。
			LinuxPerformanceInformationData linuxPfmData = ServiceRegistry.LinuxPfmData.Find(((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID);

			string detailMsg = string.Format(RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine);

			ServiceRegistry.Service.NotifyEx(ServiceMessageID.XenGatheringError
											, detailMsg
											, e
											, Server.Name + ":" + ServiceRegistry.DefaultData.XensdkSetting.XenRPCPort
											, PfmInf.Title
											, linuxPfmData.Resource.Name
											, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject
											, linuxPfmData.PerformanceIndex.Name);

			// Example: with AllowGatheringErrorNum 3, a fourth local error while
			// Server.AccessErrors is 1 makes the loop call SvSetAccessError for 1 and 2, and the
			// line after the loop calls it once more.
			LocalAccessErrors++;

			// 設定値内の累積エラー回数を超える場合
			if (LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
			{
				for (int errors = Server.AccessErrors; errors < ServiceRegistry.DefaultData.AllowGatheringErrorNum; errors++)
				{
					ServiceRegistry.Resources.SvSetAccessError(Server);
				}
			}
			ServiceRegistry.Resources.SvSetAccessError(Server);
		}

		public void NotifyXenSpecialError(Exception e)
		{
			// Same reset rule as NotifyXenError, so server-wide and local counts stay in step.
			if (Server.AccessErrors == 0 && LocalAccessErrors > 0)
			{
				LocalAccessErrors = 0;
				return;
			}

			string detailMsg = string.Format(RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine);

			ServiceRegistry.Service.NotifyEx(ServiceMessageID.XenSpecialError
											, detailMsg
											, e
											, Server.Name + ":" + ServiceRegistry.DefaultData.XensdkSetting.XenRPCPort);

			LocalAccessErrors++;

			// 設定値内の累積エラー回数を超える場合
			if (LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum)
			{
				for (int errors = Server.AccessErrors; errors < ServiceRegistry.DefaultData.AllowGatheringErrorNum; errors++)
				{
					ServiceRegistry.Resources.SvSetAccessError(Server);
				}
			}
			ServiceRegistry.Resources.SvSetAccessError(Server);
		}

		/// <summary>
		/// Reports the raw resource and index IDs from the entity instead of names looked up in
		/// LinuxPfmData.
		/// </summary>
		private void NotifyXenErrorID(Exception e)
		{
			string detailMsg = string.Format(RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine);

			ServiceRegistry.Service.NotifyEx(ServiceMessageID.XenGatheringError
											, detailMsg
											, e
											, Server.Name
											, PfmInf.Title
											, ((LinuxPerformanceInformation)PfmEntity).ResourceID
											, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject
											, ((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID);
		}
		#endregion


		/// <summary>
		/// 終了処理。
		/// </summary>
		public override void End()
		{
			// Adds nothing of its own; the provider is not touched here.
			base.End();
		}

		/// <summary>
		/// 基準時刻を初期化する。
		/// </summary>
		public override void InitTime()
		{
			// Holding the lock keeps another thread from seeing the new base time before the
			// provider has been realigned.
			lock (this)
			{
				base.InitTime();
				// The provider is skipped while it is still null, i.e. before the constructor has
				// created it.
				if (_PerfDataProvider != null)
				{
					_PerfDataProvider.InitTime(_BaseTime, _GatheringSpan);
				}
			}
		}

	}

}
