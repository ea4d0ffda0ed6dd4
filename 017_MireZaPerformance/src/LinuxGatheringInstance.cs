/*
 * Gathers one performance sample at a time from a Linux server through a DataAnalyzer. The
 * constructor picks the Linux performance entity and asks DataAnalyzerFactory for an analyzer,
 * marking the setting as failed if that is impossible. GetData reads from the analyzer. On success
 * it clears error states and counters; on failure it resets the analyzer, then either reports the
 * error or, for servers already in access error, only records the time. EsxGatheringInstance also
 * creates one of these for ESX 2.x hosts and calls it through GetRawData.
 */
using System;
using System.Timers;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace MireZa.Performance
{
	public class LinuxGatheringInstance : PerformanceDataGatheringInstance
	{
		/// <summary>
		/// Created in the constructor; construction fails if the factory cannot build it, so
		/// GetData can use it directly.
		/// </summary>
		protected DataAnalyzer	_DataAnalyzer;

		public LinuxGatheringInstance (ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan):base(groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan)
		{
			// The entity is used as is for custom settings or when it already is Linux performance
			// information; a built-in entity is converted by index ID and measurement object,
			// since the analyzer needs a LinuxPerformanceInformation.
			if ( pfmInf.Type == PerformanceInformationSettingType.Custom || PfmEntity.GetType () == typeof(LinuxPerformanceInformation) )
			{
				PfmEntity = pfmInfEntity;
			}
			else
			{
				PfmEntity = ServiceRegistry.BuiltinPfmData.GetLinuxPerformanceInformation ( ((BuiltinPerformanceInformation)pfmInfEntity).PerformanceIndexID, ((BuiltinPerformanceInformation)pfmInfEntity).MeasurementObject );
			}

			try
			{
				// PerformanceInformation情報から取得データの分析方法を決定。
				DataAnalyzerFactory	factory = new DataAnalyzerFactory ();
				_DataAnalyzer = factory.make ( serverNode, pfmInf, (LinuxPerformanceInformation)PfmEntity );
				_DataAnalyzer.InitTime ( _BaseTime, _GatheringSpan );
			}
			catch ( DataAnalyzerFactoryException ex )
			{
				// A factory failure is reported with raw resource and index IDs, the setting is
				// flagged in error, and the exception is rethrown, so no instance is produced.
				NotifyLinuxErrorID ( ex );
				ServiceRegistry.PerformanceSetting.SetError ( pfmInf.ID );

				throw;
			}
		}

		public override void InitTime ()
		{
			// Locked so that the base time and the analyzer's time are reset together.
			lock ( this )
			{
				base.InitTime ();
				if ( _DataAnalyzer != null )
				{
					_DataAnalyzer.InitTime ( _BaseTime, _GatheringSpan );
				}
			}
		}

		public override void End ()
		{
			base.End ();
		}

		public override RawData GetData ()
		{
			RawData	data;

			try
			{
				data = _DataAnalyzer.GetData ();
			}
			catch ( IgnoreErrorException )
			{
				//--------------------------------------------------
				// PVM Import対応
				//--------------------------------------------------
				throw;
			}
			catch ( DataAnalyzerException ex )
			{
				// RequireDataType means the server answered but returned too few values, so access
				// is treated as restored and the counters are reset; the exception is still
				// rethrown to the caller.
				if ( ex.Type == DataAnalyzerErrorType.RequireDataType )
				{
					if ( Server.isAccessError () )
					{
						ServiceRegistry.Resources.SvSetAccessRecover ( Server );
					}
					LocalAccessErrors = 0;
					ServiceRegistry.Resources.SvInitAccessErrors ( Server );
				}
				else
				{
					// Other analyzer errors reset the analyzer's state before the next attempt.
					_DataAnalyzer.Init ();
					// ----------------------------------------------
					// VMWare ESX対応
					// ----------------------------------------------
					if ( Server.isAccessError () )
					{
						Server.AccessErrorTime = DateTime.UtcNow;
					}
					else
					{
						NotifyPfmError ( ex );
					}
				}
				throw;
			}
			catch ( Exception ex )
			{
				// The analyzer is reset, then the failure is classed as an access error (debug log
				// only) or reported through NotifyLinuxError by the same PVM rule as in
				// EsxGatheringInstance.
				_DataAnalyzer.Init ();
				///////////////////////////////////////////////////
				//
				//  ＰＶＭ同期設定追加対応
				//
				///////////////////////////////////////////////////
				// ----------------------------------------------
				// 機能：取得先サーバの接続状況をチェックします。
				// ----------------------------------------------
				bool _IsConnected = true;
				//----------------------------------------------
				// 機能：対象サーバがＰＶＭ管理対象サーバならば処理を実行する
				//----------------------------------------------
				PvmResources _VMResources = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if(Server.PVMFlag)
				{
					//----------------------------------------------
					// 機能：PVM：ＳｉｇｍａＳｙｓｔｅｍＣｅｎｔｅｒ接続失敗ならば切断に処理を変更する
					//----------------------------------------------
					_IsConnected = !_VMResources.isGatheringStopStatus(_VMResources.GetPVMMachine(Server.Identifier));
				}
				if ( Server.isAccessError () || ((!_IsConnected)&&(_VMResources.IsConnected)) )
				{
					Server.AccessErrorTime = DateTime.UtcNow;
					try
					{
						// ----------------------------------------
						// デバッグログに取得出来ないエラーを出力。
						// ----------------------------------------
						OutputAccessErrorToDebugLog ( ex );
					}
					catch ( Exception )
					{
					}
				}
				else
				{
					// アクセスエラー以外の場合
					NotifyLinuxError ( ex );
				}
				throw;
			}

			// Success clears a pending invalid-information state with an OK event and resets the
			// server's access-error state and both counters.
			if ( IsPerformanceInformationError )
			{
				IsPerformanceInformationError = false;
				ServiceRegistry.Service.Notify ( ResourceMessageID.PfmInformationOKEvt, null, Server.Name, PfmInf.Title );
			}

			if ( Server.isAccessError () )
			{
				ServiceRegistry.Resources.SvSetAccessRecover ( Server );
			}
			LocalAccessErrors = 0;
			ServiceRegistry.Resources.SvInitAccessErrors ( Server );

			ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4}", data.Data, PfmInf.Title, PfmInf.ID, Group.Name, Server.Name, data.Time );

			return data;
		}

		// ------------------------------------------------------------
		// PVM対応
		// 取得出来ないエラーをデバッグログに出力をする。
		//		exception	Exception
		// ------------------------------------------------------------
		private void OutputAccessErrorToDebugLog ( Exception e )
		{
			string	msg = GetAccessErrorMsg ( RmServer.PhysicalMachine, e );

			LinuxPerformanceInformationData	data = ServiceRegistry.LinuxPfmData.Find ( ((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID );
			ServiceRegistry.Service.WriteLine ( TraceLevel.Error,
				string.Format ( RmServer.EvtCanotGatherDataForLinux, GetErrorServerMsg (),
				PfmInf.Title, data.Resource.Name, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject, data.PerformanceIndex.Name )
				+ "\r\n"
				+ RmServer.Detail + ":\r\n" + msg
			);
		}

		/// <summary>
		/// NoDataType is notified on every call and does not set the flag; other errors notify once
		/// until a successful GetData clears IsPerformanceInformationError.
		/// </summary>
		private void NotifyPfmError ( DataAnalyzerException e )
		{
			LinuxPerformanceInformationData	linuxPfmData = ServiceRegistry.LinuxPfmData.Find ( ((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID );

			if ( e.Type == DataAnalyzerErrorType.NoDataType )
			{
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.LxPfmCanotGatherData, e, null, Server.Name, PfmInf.Title, linuxPfmData.Resource.Name, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject, linuxPfmData.PerformanceIndex.Name );
				return;
			}

			//----------------------------------------------
			// 機能：性能情報が既に設定されていればリターンする。
			//----------------------------------------------
			if ( IsPerformanceInformationError )
			{
				return;
			}

			//----------------------------------------------
			// 機能：性能情報を設定する．
			//----------------------------------------------
			IsPerformanceInformationError = true;
			ServiceRegistry.Service.NotifyEx ( ResourceMessageID.GeneralPfmDataInvalidEvt, e, null, Server.Name, PfmInf.Title, linuxPfmData.Resource.Name, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject, linuxPfmData.PerformanceIndex.Name );
		}

		private void NotifyLinuxError ( Exception e )
		{
			// Skips one report and clears the local count when the server has no access errors
			// left but this instance still counts some.
			if ( Server.AccessErrors == 0 && LocalAccessErrors > 0 )
			{
				LocalAccessErrors = 0;
				return;
			}

			///////////////////////////////
			//
			// V3.5での変更点
			//
			///////////////////////////////
			// ------------------------------------------
			// 機能：メッセージを作成する．
			// ------------------------------------------
			LinuxPerformanceInformationData	linuxPfmData = ServiceRegistry.LinuxPfmData.Find ( ( (LinuxPerformanceInformation)PfmEntity).PerformanceIndexID );

			string	machine = Server.Name;
			if ( Server.IPAddress != "" )
				machine += "(" + RmServer.IPAddress + ":" + Server.IPAddress + ")";

			string	msg = string.Format ( RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine );
			//----------------------------------------------
			// 機能：性能情報異常メッセージ出力を行います。
			//----------------------------------------------
			ServiceRegistry.Service.NotifyEx ( ResourceMessageID.LxPfmCanotGatherData, msg, e, machine, PfmInf.Title, linuxPfmData.Resource.Name, ( (LinuxPerformanceInformation)PfmEntity).MeasurementObject, linuxPfmData.PerformanceIndex.Name );

			// When the local count exceeds AllowGatheringErrorNum, the server's count is topped up
			// to the allowance before the final SvSetAccessError; for example, with an allowance
			// of 2 and 0 server errors, that is 2 loop calls plus 1.
			LocalAccessErrors++;
			if ( LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum )
			{
				for ( int i = Server.AccessErrors; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++ )
				{
					ServiceRegistry.Resources.SvSetAccessError ( Server );
				}
			}
			ServiceRegistry.Resources.SvSetAccessError ( Server );
		}

		// ------------------------------------------------------------
		// Linux取得先初期化時通知
		// ------------------------------------------------------------
		private void NotifyLinuxErrorID ( Exception e )
		{
			string	msg = string.Format ( RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine);
			// Uses raw IDs instead of looked-up names because it runs while construction is
			// failing.
			ServiceRegistry.Service.NotifyEx ( ResourceMessageID.LxPfmCanotGatherData, msg, e, Server.Name, PfmInf.Title, ((LinuxPerformanceInformation)PfmEntity).ResourceID, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject, ((LinuxPerformanceInformation)PfmEntity).PerformanceIndexID );
		}
	}
}
