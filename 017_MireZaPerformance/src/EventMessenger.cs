/*
 * Keeps a table of event definitions keyed by numeric id, built once at construction and
 * optionally overridden from an XML file, and turns each notify request for an id into a Windows
 * event log entry, a verbose trace block, a tab-separated debug log line and, when asked, a push
 * to console clients. The constructor starts the debug log, opens the event log, then builds the
 * table; all three must finish or construction fails. NotifyEx joins caller text and exception
 * details, the three-argument Notify looks up the entry's console default, and the four-argument
 * Notify does the writing. The table and the shared EventLog are read and written under
 * lock(this). If writing fails, the entry with id 25 is written directly through the static
 * EventLog API, so nothing leaves Notify as an exception.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Windows.Forms;

using Caltetix.NeoCenter.Service.Transport.Windows;

namespace MireZa.Performance
{
	/// <summary>
	/// Serves as a NotifyClient: built messages are pushed through
	/// ServiceRegistry.Service.NotifyClient with this instance as the sender, and the ReceiveNotice
	/// overload below unpacks them.
	/// </summary>
	[Serializable]
	public class EventMessenger : NotifyClient
	{
		/// <summary>
		/// Used as the Source of every table entry and as the source name for the direct error
		/// writes; the "_err" suffix forms a second source that is registered in the Application
		/// log when missing.
		/// </summary>
		private const string EventLogName = "SystemMonitorPerformanceService";

		/// <summary>
		/// One EventLog instance shared by all Notify calls; writes to it are taken under
		/// lock(this) so concurrent notifications do not interleave.
		/// </summary>
		private EventLog _EventLog;
		/// <summary>
		/// Holds EventMessage templates. Lookups scan it in order and take the first entry whose Id
		/// matches, so list order only matters if an id appears twice, and none do in the table
		/// built here.
		/// </summary>
		private ArrayList _EventMessages;

		/// <summary>
		/// The order of steps matters: the debug log starts first and swallows its own failures,
		/// the event log must open before any entry can be written, and the table is built last. A
		/// failure in either of the last two steps is logged as id 5 and rethrown, so no half-built
		/// messenger is returned.
		/// </summary>
		public EventMessenger()
		{
			try
			{
				this.InitEventDebugLog();
                this.InitEventLog();
				this.CreateMasterEvent();
			}
			catch(Exception e)
			{
                // The table may not exist yet at this point, so the start error is written
                // straight through the static API instead of through Notify.
                if (!EventLog.SourceExists(EventLogName + "_err"))
                {
                    EventLog.CreateEventSource(EventLogName + "_err", "Application");
                }

                // Writes under the EventLogName source with event id 5 and category 1, the same id
                // the table gives the start error entry, then rethrows the original exception to
                // the caller.
                EventLog.WriteEntry(EventLogName, RmServer.EvtServiceStartError + e.Message, EventLogEntryType.Error, 5, 1);
                throw;
			}
		}

        /// <summary>
        /// Failures here are caught and ignored, so an unavailable log path never reaches the
        /// constructor's catch; the service then runs without the debug log.
        /// </summary>
        private void InitEventDebugLog()
		{
			try
			{
                // The log path is joined to the file name with a backslash, so it is expected to
                // carry no trailing separator.
                string exeDir = CommonSettingUtility.GetLogPath();
                EventLogger.Start(exeDir + "\\rm_service_event.log", 1073741824u, 1000);
			}
			catch
			{
                //do nothing.
			}
		}

		/// <summary>
		/// Each entry is built with its id, a flag, a type number, the source, a description
		/// template, a display level and a category. The type number becomes the event log category
		/// in Notify and is passed to GetEventLogType to choose the entry type. Ids not listed (for
		/// example 59 to 61, 68 and 92) have no entry, so Notify returns without writing anything
		/// for them.
		/// </summary>
		private void CreateMasterEvent()
		{
			// A new list is created on every call, so the customizations loaded at the end always
			// apply to fresh templates.
			this._EventMessages = new ArrayList();

			// システムイベント：サービス
			this._EventMessages.Add(new EventMessage(1, false, 3, EventLogName, string.Format("{0}\nVersion: {1}", RmServer.EvtServiceStart, (string) Application.ProductVersion), RmEventDisplayLevel.Level1, RmEventCategory.System));
			// The stop entry, like the start entry above it, carries the product version after a
			// newline, read once when the table is built.
			this._EventMessages.Add(new EventMessage(2, true, 3, EventLogName, string.Format("{0}\nVersion: {1}", RmServer.EvtServiceStop, (string) Application.ProductVersion), RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(3, true, 3, EventLogName, RmServer.EvtServicePause, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(4, true, 3, EventLogName, RmServer.EvtServiceContinue, RmEventDisplayLevel.Level1, RmEventCategory.System));
			// Id 5 is the same id the constructor's catch writes directly when startup fails.
			this._EventMessages.Add(new EventMessage(5, false, 4, EventLogName, RmServer.EvtServiceStartError, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(6, true, 4, EventLogName, RmServer.EvtServiceStopError, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(7, true, 1, EventLogName, RmServer.EvtServicePauseError, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(8, true, 1, EventLogName, RmServer.EvtServiceContinueError, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(9, false, 3, EventLogName, RmServer.EvtUserLogout, RmEventDisplayLevel.Level1, RmEventCategory.Security));

			// システムイベント：性能情報格納ファイル
			this._EventMessages.Add(new EventMessage(10, true, 1, EventLogName, RmServer.EvtNotExistPfmInf, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));

			// システムイベント：性能情報収集
			this._EventMessages.Add(new EventMessage(11, true, 1, EventLogName, RmServer.EvtCanotGatherData, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
			
			// システムイベント：DB
			this._EventMessages.Add(new EventMessage(12, true, 1, EventLogName, RmServer.EvtCanotConnectDB, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));
			this._EventMessages.Add(new EventMessage(13, true, 1, EventLogName, RmServer.EvtCanotUpdateDB, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));
			this._EventMessages.Add(new EventMessage(14, true, 4, EventLogName, RmServer.EvtCanotInitDB, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));
			this._EventMessages.Add(new EventMessage(15, true, 1, EventLogName, RmServer.EvtCanotReferDB, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));

			// システムイベント：アプリケーション
			this._EventMessages.Add(new EventMessage(16, true, 2, EventLogName, RmServer.EvtCanotSaveInitFile, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(17, true, 2, EventLogName, RmServer.EvtCanotReadInitFile, RmEventDisplayLevel.Level1, RmEventCategory.System));

			// システムイベント：通信
			this._EventMessages.Add(new EventMessage(18, false, 1, EventLogName, RmServer.EvtCanotLogon, RmEventDisplayLevel.Level1, RmEventCategory.Security));
			this._EventMessages.Add(new EventMessage(19, true, 1, EventLogName, RmServer.EvtCanotAccessServer, RmEventDisplayLevel.Level2, RmEventCategory.GatheringError));

			// システムイベント(App)：デバッグログ
			this._EventMessages.Add(new EventMessage(20, false, 1, EventLogName, RmServer.EvtCannotInitDebug, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));
			this._EventMessages.Add(new EventMessage(21, false, 1, EventLogName, RmServer.EvtCannotEndDebug, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));

			// 警告イベント
			this._EventMessages.Add(new EventMessage(22, false, 3, EventLogName, RmServer.EvtLogonUser, RmEventDisplayLevel.Level1, RmEventCategory.Security));
			this._EventMessages.Add(new EventMessage(23, false, 1, EventLogName, RmServer.EvtLogonUnknownUser, RmEventDisplayLevel.Level1, RmEventCategory.Security));
			this._EventMessages.Add(new EventMessage(24, true, 1, EventLogName, RmServer.EvtErrorOnEnd, RmEventDisplayLevel.Level1, RmEventCategory.System));
			// Id 25 is the entry Notify's catch looks up to report a failure while writing another
			// event.
			this._EventMessages.Add(new EventMessage(25, true, 1, EventLogName, RmServer.EvtErrorOnError, RmEventDisplayLevel.Level1, RmEventCategory.System));
			this._EventMessages.Add(new EventMessage(26, true, 1, EventLogName, RmServer.EvtInternalError, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));
			this._EventMessages.Add(new EventMessage(27, false, 1, EventLogName, RmServer.EvtCannotFindConsole, RmEventDisplayLevel.Level1, RmEventCategory.Security));
			this._EventMessages.Add(new EventMessage(28, true, 1, EventLogName, RmServer.EvtCannotDeleteOldData, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));

			// 重大イベント
			this._EventMessages.Add(new EventMessage(29, true, 4, EventLogName, RmServer.EvtStopServiceOnSeriousError, RmEventDisplayLevel.Level1, RmEventCategory.System));
            this._EventMessages.Add(new EventMessage(30, true, 1, EventLogName, RmServer.EvtCanotUserPvm, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
            this._EventMessages.Add(new EventMessage(31, true, 1, EventLogName, RmServer.EvtErrorReflectPvm, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
            this._EventMessages.Add(new EventMessage(32, true, 5, EventLogName, RmServer.EvtThresholdServerGroupError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(33, true, 5, EventLogName, RmServer.EvtThresholdServerError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
			this._EventMessages.Add(new EventMessage(34, true, 5, EventLogName, RmServer.EvtThresholdServerGroupWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
			this._EventMessages.Add(new EventMessage(35, true, 5, EventLogName, RmServer.EvtThresholdServerWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
			this._EventMessages.Add(new EventMessage(36, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerGroupError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
			this._EventMessages.Add(new EventMessage(37, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
			this._EventMessages.Add(new EventMessage(38, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerGroupWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
			this._EventMessages.Add(new EventMessage(39, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(40, true, 1, EventLogName, RmServer.EvtNotExistPfmForOs, RmEventDisplayLevel.Level1, RmEventCategory.NotExistPfm));
            this._EventMessages.Add(new EventMessage(41, true, 1, EventLogName, RmServer.EvtCanotGatherDataForLinux, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(42, true, 1, EventLogName, RmServer.EvtCanotNotifyToPVM, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
            this._EventMessages.Add(new EventMessage(43, true, 1, EventLogName, RmServer.EvtIllegalPfmInf, RmEventDisplayLevel.Level1, RmEventCategory.NotExistPfm));
            this._EventMessages.Add(new EventMessage(44, true, 3, EventLogName, RmServer.EvtReflectPvm, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
			this._EventMessages.Add(new EventMessage(45, false, 3, EventLogName, RmServer.EvtUseExistedConnection, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));
			this._EventMessages.Add(new EventMessage(46, true, 1, EventLogName, RmServer.EvtCannotDisconnect, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));

			// 通知イベント
			this._EventMessages.Add(new EventMessage(47, true, 3, EventLogName, RmServer.EvtAddServer, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(48, true, 3, EventLogName, RmServer.EvtRemoveServer, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(49, true, 3, EventLogName, RmServer.EvtMoveServer, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(50, true, 3, EventLogName, RmServer.EvtChangeServerSetting, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(51, true, 1, EventLogName, RmServer.EvtComeToAccessError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
			this._EventMessages.Add(new EventMessage(52, true, 3, EventLogName, RmServer.EvtRecoverFromAccessError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
			this._EventMessages.Add(new EventMessage(53, true, 3, EventLogName, RmServer.EvtAddServerGroup, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(54, true, 3, EventLogName, RmServer.EvtRemoveServerGroup, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(55, true, 3, EventLogName, RmServer.EvtChangeServerGroupSetting, RmEventDisplayLevel.Level3, RmEventCategory.Configuration));
			this._EventMessages.Add(new EventMessage(56, true, 3, EventLogName, RmServer.EvtChangeGatheringSetting, RmEventDisplayLevel.Level2, RmEventCategory.Setting));
			this._EventMessages.Add(new EventMessage(57, true, 3, EventLogName, RmServer.EvtChangeThresholdSetting, RmEventDisplayLevel.Level2, RmEventCategory.Setting));
			this._EventMessages.Add(new EventMessage(58, true, 3, EventLogName, RmServer.EvtChangeConfigSetting, RmEventDisplayLevel.Level2, RmEventCategory.Setting));

            // 警告イベント
            this._EventMessages.Add(new EventMessage(62, true, 2, EventLogName, RmServer.EvtCannotCalcEnoughData, RmEventDisplayLevel.Level2, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(63, false, 2, EventLogName, RmServer.EvtCannotGatherInTime, RmEventDisplayLevel.Level2, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(64, false, 1, EventLogName, RmServer.EvtFailedOutputDegubLog, RmEventDisplayLevel.Level2, RmEventCategory.UnexpectedError));
            this._EventMessages.Add(new EventMessage(65, false, 2, EventLogName, RmServer.EvtNotPVMNodeNotice, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
            this._EventMessages.Add(new EventMessage(66, false, 1, EventLogName, RmServer.EvtSSHError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(67, true, 2, EventLogName, RmServer.EvtDBSizeWarning, RmEventDisplayLevel.Level1, RmEventCategory.UnexpectedError));

            this._EventMessages.Add(new EventMessage(69, true, 3, EventLogName, RmServer.EvtRecoverFromPerformanceInformationError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(70, true, 2, EventLogName, RmServer.EvtLinuxPerformanceInformationError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(71, true, 3, EventLogName, RmServer.EvtStopServerGathering, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(72, true, 3, EventLogName, RmServer.EvtRestartServerGathering, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(73, true, 3, EventLogName, RmServer.EvtStopServerGroupGathering, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(74, true, 3, EventLogName, RmServer.EvtRestartServerGroupGathering, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));

            this._EventMessages.Add(new EventMessage(75, true, 2, EventLogName, RmServer.EvtWindowsPerformanceInformationError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(76, true, 3, EventLogName, RmServer.EvtDataProviderAccessErrorRecover, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(77, true, 1, EventLogName, RmServer.EvtDataProviderAccessError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(78, true, 5, EventLogName, RmServer.EvtThresholdServerGroupNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(79, true, 5, EventLogName, RmServer.EvtThresholdServerNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(80, true, 5, EventLogName, RmServer.EvtThresholdServerGroupNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(81, true, 5, EventLogName, RmServer.EvtThresholdServerNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(82, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerGroupNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(83, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(84, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerGroupNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(85, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdServerNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));

            this._EventMessages.Add(new EventMessage(86, true, 2, EventLogName, RmServer.EvtCanotGatherByExecutingScript, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(87, true, 2, EventLogName, RmServer.EvtCanotGatherByExecutingScriptForDiskArray, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));

			// 固有デバイス監視のESXサーバー対応
			this._EventMessages.Add(new EventMessage(90, true, 1, EventLogName, RmServer.EvtCanotGatherESXCustomPfmInfData, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
			this._EventMessages.Add(new EventMessage(91, true, 1, EventLogName, RmServer.EvtCanotGatherESXBuiltInPfmInfData, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));

            this._EventMessages.Add(new EventMessage(93, true, 5, EventLogName, RmServer.EvtThresholdDiskArrayError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(94, true, 5, EventLogName, RmServer.EvtThresholdDiskVolumeError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(95, true, 5, EventLogName, RmServer.EvtThresholdDiskArrayWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(96, true, 5, EventLogName, RmServer.EvtThresholdDiskVolumeWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(97, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskArrayError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(98, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskVolumeError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(99, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskArrayWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(100, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskVolumeWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));

            this._EventMessages.Add(new EventMessage(101, true, 5, EventLogName, RmServer.EvtThresholdDiskArrayNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(102, true, 5, EventLogName, RmServer.EvtThresholdDiskVolumeNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(103, true, 5, EventLogName, RmServer.EvtThresholdDiskArrayNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(104, true, 5, EventLogName, RmServer.EvtThresholdDiskVolumeNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(105, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskArrayNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(106, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskVolumeNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(107, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskArrayNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(108, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdDiskVolumeNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));

            this._EventMessages.Add(new EventMessage(109, true, 3, EventLogName, RmServer.EvtDiskArrayRecoverFromPerformanceInformationError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));

            // Ids 88 and 89 are added after 109; since lookups match on Id rather than position,
            // this placement changes nothing.
            this._EventMessages.Add(new EventMessage(88, true, 1, EventLogName, RmServer.EvtErrorReflectPvmGroupInfo, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
            this._EventMessages.Add(new EventMessage(89, true, 1, EventLogName, RmServer.EvtErrorReflectPvmDiskArrayinfo, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));

            this._EventMessages.Add(new EventMessage(110, true, 1, EventLogName, RmServer.EvtLocalScriptPerformanceError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(111, true, 3, EventLogName, RmServer.EvtLocalScriptRecoverFromPerformanceError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(112, true, 1, EventLogName, RmServer.EvtRemoteScriptPerformanceError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(113, true, 3, EventLogName, RmServer.EvtRemoteScriptRecoverFromPerformanceError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));

			this._EventMessages.Add(new EventMessage(114, true, 2, EventLogName, RmServer.ReadSSHEncodeSettingWarning, RmEventDisplayLevel.Level3, RmEventCategory.GatheringError));

            // Resource pool monitor Start
            this._EventMessages.Add(new EventMessage(115, true, 1, EventLogName, RmServer.EvtErrorReflectResourcePoolGroupInfo, RmEventDisplayLevel.Level1, RmEventCategory.PVMLinkage));
            this._EventMessages.Add(new EventMessage(116, true, 1, EventLogName, RmServer.EvtResourcePoolPerformanceInformationError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(117, true, 3, EventLogName, RmServer.EvtResourcePoolRecoverFromPerformanceInformationError, RmEventDisplayLevel.Level1, RmEventCategory.GatheringError));
            this._EventMessages.Add(new EventMessage(118, true, 5, EventLogName, RmServer.EvtThresholdResourcePoolError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(119, true, 5, EventLogName, RmServer.EvtThresholdResourcePoolNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(120, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdResourcePoolError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(121, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdResourcePoolNotifyError, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(122, true, 5, EventLogName, RmServer.EvtThresholdResourcePoolWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(123, true, 5, EventLogName, RmServer.EvtThresholdResourcePoolNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(124, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdResourcePoolWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            this._EventMessages.Add(new EventMessage(125, true, 3, EventLogName, RmServer.EvtRecoverFromThresholdResourcePoolNotifyWarning, RmEventDisplayLevel.Level1, RmEventCategory.Threshold));
            // Resource pool monitor End

			this.LoadCustomizedEvent();
		}

		/// <summary>
		/// Runs last in CreateMasterEvent so every built-in entry exists before overrides are
		/// applied. It can only change entries whose Id is already in the table: for example, a
		/// file entry with Id 26 is handed to Set on the table's entry 26, while a file entry with
		/// Id 200 finds no match and is dropped. Any failure, such as a missing or unreadable file,
		/// is swallowed and the built-in values stay in effect.
		/// </summary>
		private void LoadCustomizedEvent()
		{
			try
			{
                // EventMessage is passed as an extra known type alongside the ArrayList root type
                // so the file's list elements can be loaded as EventMessage objects.
                Type[] types = { typeof(EventMessage) };

                Type type = typeof(ArrayList);
                // The relative file name is passed as is; where it is resolved is up to
                // SettingFile.
                SettingFile serializer = new SettingFile(@"rm_eventlist.xml", type, types);
                ArrayList eventMessages = (ArrayList) serializer.Load();

				// If Load returns null the foreach throws, and an element that is not an
				// EventMessage throws on the cast; both land in the empty catch, and entries
				// already applied before the failure stay changed.
				foreach (EventMessage message in eventMessages)
				{
                    foreach (EventMessage exist in this._EventMessages)
                    {
                        if (message.Id == exist.Id)
                        {
                            // The existing template object is updated in place rather than
                            // replaced, and break stops at the first match.
                            exist.Set(message);
                            break;
                        }
                    }
				}
			}
			catch
			{
                //do nothing.
			}

			return;
		}

		private void InitEventLog()
		{
            // The instance returned here is the only one Notify writes to on the normal path.
            this._EventLog = RmEventLogUtil.GetEventLog(EventLogName);
		}

		/// <summary>
		/// Puts the caller text after the exception message; note the argument order differs from
		/// the next overload, where the string comes before the exception.
		/// </summary>
		public void NotifyEx(int id, Exception e, string postMessage, params object[] values)
		{
			this.NotifyEx(id, null, postMessage, e, values);
		}

		/// <summary>
		/// Puts the caller text before the exception message.
		/// </summary>
		public void NotifyEx(int id, string preMessage, Exception e, params object[] values)
		{
			this.NotifyEx(id, preMessage, null, e, values);
		}

		/// <summary>
		/// The exception must be non-null because its Message is read first. Example: preMessage
		/// "A", e.Message "B", postMessage "C" give "A\r\nB\r\nC"; a null pre or post part is
		/// simply left out.
		/// </summary>
		public void NotifyEx(int id, string preMessage, string postMessage, Exception e, params object[] values)
		{
			string addMessage = e.Message;

			if (preMessage != null)
			{
				addMessage = preMessage + "\r\n" + addMessage;
			}

			if (postMessage != null)
			{
				addMessage = addMessage + "\r\n" + postMessage;
			}

			// The setting picks where the stack trace goes: when off, the event text carries only
			// the messages and the trace goes to the verbose trace output; when on, the trace is
			// appended to the event text itself.
			if (! ServiceRegistry.DefaultData.StackTraceOutToEventLog)
			{
				// Uses the entry's own console default, since this overload takes no console flag.
				this.Notify(id, addMessage, values);

                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "-----StackTrace");
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "##EventID:{0}\r\n##Description:\r\n{1}", id, addMessage + "\r\n" + e.StackTrace);
                ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "-----");
			}
			else
			{
				this.Notify(id, addMessage + "\r\n" + e.StackTrace, values);
			}
		}

		/// <summary>
		/// Finds the entry only to read its IsNotifyConsole default, then hands off to the
		/// four-argument overload, which looks the entry up again. An unknown id returns silently;
		/// the finally block still writes the closing trace on that early return and on exceptions.
		/// </summary>
		public void Notify(int id, string addMessage, params object[] values)
		{
			EventMessage source = null;

			try
			{
                ServiceRegistry.Service.WriteTrace("EventMessenger.Notify [ID:{0}]", true, TraceLevel.Verbose, id);

				// The list is scanned under the same lock used for event log writes.
				lock (this)
				{
					foreach (EventMessage message in this._EventMessages)
					{
						if (id == message.Id)
						{
							source = message;
							break;
						}
					}
				}

				if (source == null)
				{
					return;
				}

				this.Notify(id, addMessage, source.IsNotifyConsole, values);
			}
			finally
			{
                ServiceRegistry.Service.WriteTrace("EventMessenger.Notify", false, TraceLevel.Verbose);
			}

			return;
		}

		/// <summary>
		/// Builds a fresh message from the template so the shared table entry is never modified,
		/// then writes it to up to four places in a fixed order: console push, event log, verbose
		/// trace, debug log. An unknown id or an entry whose IsNotify is false returns before
		/// anything is written. Any exception from formatting or writing is caught and reported
		/// through entry 25, so callers never see it.
		/// </summary>
		public void Notify(int id, string addMessage, bool IsNotifyConsole, params object[] values)
		{
			try
			{
                ServiceRegistry.Service.WriteTrace("EventMessenger.Notify [ID:{0}]", true, TraceLevel.Verbose, id);

				//出力テキストを決定
				EventMessage dist = null;

				lock (this)
				{
					foreach (EventMessage message in this._EventMessages)
					{
						if (id == message.Id)
						{
							dist = message;
							break;
						}
					}
				}

				if (dist == null)
				{
					return;
				}

				if (! dist.IsNotify)
				{
					return;
				}

				// A copy is made because the description is formatted per call and the date set
				// per call; changing the template would alter later notifications.
				EventMessage msg = new EventMessage();
				msg.Id = dist.Id;
				msg.IsNotifyConsole = IsNotifyConsole;
				// The type is kept in a local because it is used both to pick the event log entry
				// type and as the event category number.
				short type = msg.Type = dist.Type;
				msg.Source = dist.Source;
				// The time is taken in UTC; the same value feeds the trace block and the debug log
				// line.
				msg.Date = DateTime.UtcNow;
				msg.Level = dist.Level;
				msg.Category = dist.Category;
				// The template is filled with the values, then any extra text follows under the
				// RmServer.Detail label. Example: template "Server {0} stopped", values ["srvA"],
				// addMessage "timeout" give "Server srvA stopped\r\n" + Detail + ":\r\ntimeout". A
				// placeholder with no matching value throws FormatException, which sends control
				// to the catch.
				if (addMessage != null)
				{
					msg.Description = string.Format(dist.Description, values) + "\r\n" + RmServer.Detail + ":" + "\r\n" + addMessage;
				}
				else
				{
					msg.Description = string.Format(dist.Description, values);
				}

				// The push follows the flag passed in, not the template's stored value, so callers
				// of this overload can override the entry's default.
				if (msg.IsNotifyConsole)
				{
					ServiceRegistry.Service.NotifyClient(this, msg);
				}

				// The mapping from type number and id to the entry type is delegated to
				// EventMessage.
				EventLogEntryType eventType = EventMessage.GetEventLogType(type, msg.Id);
				lock (this)
				{
					// Writes with the entry's id as the event ID and the type number as the
					// category.
					this._EventLog.WriteEntry(msg.Description, eventType, msg.Id, type);
				}

				// Writes the verbose trace block after the event log entry, so a failure to write
				// the event log skips the trace block as well.
				WriteData(msg.Date, EventMessage.GetTypeString(type), msg.Source, msg.Description);

                // Script performance errors are not written to the event debug log
				int[] eventIds = { 110, 111, 112, 113 };
                // The check is by id, so ids 110 to 113 still reach the event log, the trace and
                // any console push.
                if (Array.IndexOf(eventIds, id) == -1)
                {
            		// Fields are tab-separated; the type string is left-aligned in 14 characters
            		// and the category string in 30, keeping the columns readable in a plain text
            		// viewer.
            		EventLogger.WriteLine(string.Format(@"{0,-14}" + "\t" + "{1}" + "\t" + "{2}" + "\t" + "{3}" + "\t" + "{4,-30}" + "\t" + "{5}", EventMessage.GetTypeString(type), msg.Date.ToString(RmServer.LoggingTimeFormatString), msg.Source, id, EventMessage.GetCategoryString((short) msg.Category), msg.Description));
                }
			}
			catch (Exception e)
			{
				// Looks up entry 25 under the same lock to describe the failure; if it is missing,
				// only a warning trace with the exception message is written.
				EventMessage dist = null;
				lock (this)
				{
					foreach (EventMessage message in this._EventMessages)
					{
						if (message.Id == 25)
						{
							dist = message;
							break;
						}
					}
				}
				if (dist == null)
				{
                    ServiceRegistry.Service.WriteLine(TraceLevel.Warning, RmServer.LoggingWarningMessageFormatString, "EventMessenger.Notify", e.Message);
					return;
				}

				try
				{
                    // Registers the "_err" source in the Application log when it does not exist
                    // yet, matching the constructor's error path.
                    if (!EventLog.SourceExists(EventLogName + "_err"))
                    {
                        EventLog.CreateEventSource(EventLogName + "_err", "Application");
                    }

					// Each value is followed by a comma, so values [3, "x"] give "3,x,". A null
					// values array throws here and is handled by the inner catch.
					string values2 = "";
					for (int i = 0; i < values.Length; i ++)
					{
						values2 += string.Format("{0},", values[i]);
					}

					// The original id and arguments are included so the failed notification can
					// still be identified from this fallback entry.
					string addMessage2 = "";
					if (addMessage != null)
					{
						addMessage2 = string.Format("EventID:{0} Argument:{1} Message:{2}", id, values2, addMessage);
					}
					else
					{
						addMessage2 = string.Format("EventID:{0} Argument:{1}", id, values2);
					}

                    // Uses the static API rather than the shared instance, so it runs outside the
                    // lock; the entry is always of Error type and carries entry 25's description,
                    // id and type plus the original exception message.
                    EventLog.WriteEntry(EventLogName, dist.Description + "\r\n" + addMessage2 + "\r\n" + e.Message, EventLogEntryType.Error, dist.Id, dist.Type);
				}
				catch (Exception ex)
				{
                    // The last fallback: the failure goes only to the trace output with its stack
                    // trace, and nothing is rethrown.
                    ServiceRegistry.Service.WriteLine(TraceLevel.Error, RmServer.LoggingErrorMessageTraceFormatString, "EventMessenger.Notify", ex.Message, ex.StackTrace);
				}
			}
			finally
			{
                // Runs on every path, including the early returns and the catch path, so every
                // opening trace gets its closing call.
                ServiceRegistry.Service.WriteTrace("EventMessenger.Notify", false, TraceLevel.Verbose);
			}

			return;
		}

		/// <summary>
		/// 処理したいレシーバー(コンソール)へ通知をポストバック(通知)する
		/// 実際に通知を処理したい場所で実装されているメッセージ。
		/// コンソール側から呼び出される。
		/// </summary>
		/// <param name="receiveNotice">通知を受け取るクラスをNotifyClientから派生をして渡して下さい</param>
		/// <param name="fromserver">発信元のサーバーが渡されます</param>
		/// <param name="args">NotifyClientに渡したデータが渡されてます</param>
		public void Notify(ReceiveNotice receiveNotice, string fromserver, params object[] args)
		{
			// Expects args[0] to be an EventMessage, which matches what Notify passes to
			// ServiceRegistry.Service.NotifyClient; an empty args array or a different object
			// throws here.
			EventMessage eventMessage = (EventMessage) args[0];						//Core側にイベントメッセージとして渡されていますので引数をキャスト
			receiveNotice.NotifyEventOccur(fromserver, eventMessage);
		}

		/// <summary>
		/// Writes the event as a verbose trace block framed by dashed lines, with the date, type
		/// string, source and description on labeled lines.
		/// </summary>
		private void WriteData(DateTime date, string type, string source, string description)
		{
            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "-----Event");
            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "##DateTime:{0}\r\n##Type:{1}\r\n##Source:{2}\r\n##Description:\r\n{3}", date, type, source, description);
            ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "-----");
		}
		
		//イベントログ用のデバッグログを終了する
		public void End()
		{
			// Stops the debug log started in the constructor; this does not affect the event log
			// or the trace output.
			EventLogger.End();
		}
	}
}
