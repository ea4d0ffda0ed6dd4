/*
 * Collects performance samples from an ESX host. It uses the web-service data provider by default.
 * When the ESX 2.5 SSH/Telnet option is on, it probes which route works and remembers it in
 * _EsxGatheringType. GetRawData routes each request by that remembered type and falls back to
 * GetUnknownVersionData whenever the type is unknown. GetUnknownVersionData tries the provider
 * first, then asks the host for its version, and for a 2.x host hands gathering to a lazily
 * created LinuxGatheringInstance. Every failure resets the type to UnknownVersion, so the next
 * call probes again, and feeds the server's access-error and regather bookkeeping.
 */
using System;
using System.Timers;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace MireZa.Performance
{
	public class EsxGatheringInstance : PerformanceDataGatheringInstance
	{
		/// <summary>
		/// Web-service route; it is built in the constructor and re-timed in InitTime, so it exists
		/// for the whole life of the instance.
		/// </summary>
		private EsxPerfDataProvider	_PerfDataProvider;

		// -----------------------------------------------
		// Version 2.6.0対応
		private LinuxGatheringInstance	_LinuxGatheringInstance;
		/// <summary>
		/// Null means the version was never fetched, and GetEsxVersion's result is cached here. An
		/// empty string means the version could not be read, and then every later fallback rethrows
		/// the provider error.
		/// </summary>
		private string					_EsxVersion;
		/// <summary>
		/// Chooses the route in GetRawData. Every failure path sets it back to UnknownVersion, so
		/// the next call re-probes.
		/// </summary>
		private EsxGatheringType		_EsxGatheringType;
		// -----------------------------------------------

		public EsxGatheringInstance (ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan):base (groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan)
		{
			// A custom setting is used as given; a built-in setting is turned into the matching
			// Linux performance information by index ID and measurement object, because the
			// provider and the error messages read Linux-style fields.
			if ( pfmInf.Type == PerformanceInformationSettingType.Custom )
			{
				PfmEntity = pfmInfEntity;
			}
			else
			{
				PfmEntity = ServiceRegistry.BuiltinPfmData.GetLinuxPerformanceInformation ( ((BuiltinPerformanceInformation)pfmInfEntity).PerformanceIndexID, ((BuiltinPerformanceInformation)pfmInfEntity).MeasurementObject );
			}

			_PerfDataProvider = new EsxPerfDataProvider ( serverNode, this.PfmEntity, pfmInf );
			// The provider's schedule must start from the same base time and span as this
			// instance, or its samples would fall on different slots.
			_PerfDataProvider.InitTime ( _BaseTime, _GatheringSpan );

			// -----------------------------------------------------
			// Version 2.6.0対応
			// -----------------------------------------------------
			_EsxVersion = null;
			// Starts in the probing state, so the first GetRawData with the SSH option on goes
			// through GetUnknownVersionData.
			_EsxGatheringType = EsxGatheringType.UnknownVersion;
			_LinuxGatheringInstance = null;
		}

		public override void InitTime ()
		{
			base.InitTime ();
			// The child instance has its own base time, so it must be reset alongside this one.
			if ( _LinuxGatheringInstance != null )
			{
				_LinuxGatheringInstance.InitTime ();
			}
			if ( _PerfDataProvider != null )
			{
				_PerfDataProvider.InitTime ( _BaseTime, _GatheringSpan );
			}
		}

		public override void End ()
		{
			base.End ();
			if ( _LinuxGatheringInstance != null )
			{
				_LinuxGatheringInstance.End ();
			}
		}

		public override RawData[] GetRawData ()
		{
			RawData[] data;

			try
			{
				// With the option off, the web-service provider is the only route and the
				// remembered type is ignored.
				if ( ServiceRegistry.DefaultData.EnableGetDataBySSHOrTelnetForEsx25 == false )
				{
					data = _PerfDataProvider.GetRawData();
				}
				else
				{
					switch ( _EsxGatheringType )
					{
						case EsxGatheringType.WebService:
							data = _PerfDataProvider.GetRawData();
							break;
						case EsxGatheringType.SSH:
							// An SSH failure is not reported here: it re-enables probing and
							// becomes an IgnoreErrorException, which the first catch below turns
							// into removing the regather entry before rethrowing.
							try
							{
								data = _LinuxGatheringInstance.GetRawData();
							}
							catch
							{
								_EsxGatheringType = EsxGatheringType.UnknownVersion;
								throw new IgnoreErrorException ();
							}
							break;
						default:
							data = GetUnknownVersionData ();
							break;
					}
				}
			}
			catch ( IgnoreErrorException )
			{
				// An ignored error must not leave a pending regather entry behind.
				Server.RemoveRegatherInfo ( PfmInf.ID );
				throw;
			}
			catch ( ArgumentException ex )
			{
				// Argument errors are queued for regathering and reported through the
				// ArgumentException overload of NotifyPfmError, unless the server is already in
				// access error, where only the error time is refreshed.
				Server.AddRegatherInfo ( PfmInf, PfmEntity, _GatheringSpan );
				_EsxGatheringType = EsxGatheringType.UnknownVersion;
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
				throw;
			}
			catch ( DataAnalyzerException ex )
			{
				Server.AddRegatherInfo ( PfmInf, PfmEntity, _GatheringSpan );
				_EsxGatheringType = EsxGatheringType.UnknownVersion;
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
				throw;
			}
			catch ( Exception ex )
			{
				// Any other failure is queued for regathering. It counts as an access error either
				// when the server already is in one, or when it is PVM-managed, its machine is in
				// gathering-stop status and the PVM resources report as connected; in that case it
				// only goes to the debug log, otherwise NotifyEsxError reports it and raises the
				// error count.
				Server.AddRegatherInfo ( PfmInf, PfmEntity, _GatheringSpan );
				_EsxGatheringType = EsxGatheringType.UnknownVersion;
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
						// ------------------------------------
						// デバッグログに取得出来ないエラーを出力。
						// ------------------------------------
						OutputAccessErrorToDebugLog ( ex );
					}
					catch ( Exception )
					{
					}
				}
				else
				{
					// アクセスエラー以外の場合
					NotifyEsxError ( ex );
				}
				throw;
			}

			// Reaching here means data was read, so a pending "invalid performance information"
			// state is cleared with an OK event, the server recovers from access error, both error
			// counters are reset and any regather entry is dropped.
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
			Server.RemoveRegatherInfo ( PfmInf.ID );

			// Writes one verbose trace line per returned sample, in the order time, value, title,
			// ID, group and server.
			for ( int i = 0; i < data.Length; i++ )
			{
				ServiceRegistry.Service.WriteLine ( TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4}", data[i].Data, PfmInf.Title, PfmInf.ID, Group.Name, Server.Name, data[i].Time );
			}

			return data;
		}

		/// <summary>
		/// Returns true, after queuing a regather entry, while the server has access errors and
		/// RmTime.CheckNowTime rejects the current time against the last access-error time; false
		/// lets gathering go ahead.
		/// </summary>
		protected override bool CheckAccessErrorTime ()
		{
			if ( ( Server.AccessErrors > 0 ) && ( !RmTime.CheckNowTime ( _BaseTime, Server.AccessErrorTime, _GatheringSpan ) ) )
			{
				Server.AddRegatherInfo ( PfmInf, PfmEntity, _GatheringSpan );
				return true;
			}
			return false;
		}

		// ------------------------------------------------------------
		// PVM対応
		// 取得出来ないエラーをデバッグログに出力をする。
		//		exception	Exception
		// ------------------------------------------------------------
		private void OutputAccessErrorToDebugLog ( Exception e )
		{
			// Writes the failure to the error log instead of raising an event. The category,
			// instance and counter come from a custom entity; for a Linux entity, the resource and
			// index names are looked up by index ID.
			string	msg = GetAccessErrorMsg ( RmServer.PhysicalMachine, e );

			if ( PfmEntity is CustomPerformanceInformation )
			{
				CustomPerformanceInformation pfm = (CustomPerformanceInformation)PfmEntity;
				ServiceRegistry.Service.WriteLine ( TraceLevel.Error,
					string.Format ( RmServer.EvtCanotGatherDataForLinux, GetErrorServerMsg (),
					PfmInf.Title, pfm.CategoryName, pfm.InstanceName, pfm.CounterName )
					+ "\r\n"
					+ RmServer.Detail + ":\r\n" + msg
				);
			}
			else
			{
				LinuxPerformanceInformationData	linuxPfmData = ServiceRegistry.LinuxPfmData.Find ( ( (LinuxPerformanceInformation)PfmEntity ).PerformanceIndexID );
				ServiceRegistry.Service.WriteLine ( TraceLevel.Error,
					string.Format ( RmServer.EvtCanotGatherDataForLinux, GetErrorServerMsg (),
					PfmInf.Title, linuxPfmData.Resource.Name, ( (LinuxPerformanceInformation)PfmEntity ).MeasurementObject, linuxPfmData.PerformanceIndex.Name )
					+ "\r\n"
					+ RmServer.Detail + ":\r\n" + msg
				);
			}
		}

		// -----------------------------------------------
		// Version 2.6.0対応
		// -----------------------------------------------
		private RawData[] GetUnknownVersionData ()
		{
			// Probe order is web service first, then the command-line route for 2.x hosts;
			// whichever succeeds is stored in _EsxGatheringType and used directly by later
			// GetRawData calls.
			RawData[] data;
			try
			{
				// --------------------------------------------------
				// アクセスを試みる。
				// これで問題が無ければそのアクセスした形式を優先して
				// 取得を行う。
				// --------------------------------------------------
				data = _PerfDataProvider.GetRawData();
				_EsxGatheringType = EsxGatheringType.WebService;
				ServiceRegistry.Service.WriteLine ( TraceLevel.Info, "EsxGatheringInstance.GetUnknownVersionData [ESX Server:{0}] [GatheringType:{1}]", Server.AccessName, _EsxGatheringType );
			}
			catch ( DataAnalyzerException ) // 投げた例外はそのまま送出
			{
				throw;
			}
			catch ( IgnoreErrorException ) // 投げた例外はそのまま送出
			{
				throw;
			}
			catch ( Exception ex )
			{
				// --------------------------------------------------
				// ESXのバージョンを取得
				// --------------------------------------------------
				if ( _EsxVersion == null )
				{
					try
					{
						_EsxVersion = GetEsxVersion ();
					}
					catch ( Exception ex2 )
					{
						throw new AccessProviderException ( ex.Message + "\r\n\r\n" + ex2.Message );
					}
				}

				// Any version not starting with "2.", including the empty result, rethrows the
				// provider's original exception to GetRawData's handlers; for example, "3.0.1"
				// ends here, while "2.5.3" goes on.
				if ( ( !_EsxVersion.StartsWith ( "2." ) ) || ( _EsxVersion.Equals ( "" ) ) )
				{
					// --------------------------------------------------
					// Version2系ではなく、エラーの場合を再送出
					// --------------------------------------------------
					throw;
				}

				// Created once and reused on later probes, with this instance's group, server,
				// setting and span.
				if ( _LinuxGatheringInstance == null )
				{
					// --------------------------------------------------
					// LinuxGatheringInstance のオブジェクトを作成
					// --------------------------------------------------
					_LinuxGatheringInstance = new LinuxGatheringInstance ( Group, Server, PfmInf, PfmEntity, _GatheringSpan );
				}
				try
				{
					// --------------------------------------------------
					// アクセスを試みる。
					// これで問題が無ければそのアクセスした形式を優先して
					// 取得を行う。
					// --------------------------------------------------
					data = _LinuxGatheringInstance.GetRawData();
					_EsxGatheringType = EsxGatheringType.SSH;
					ServiceRegistry.Service.WriteLine ( TraceLevel.Info, "EsxGatheringInstance.GetUnknownVersionData [ESX Server:{0}] [GatheringType:{1}]", Server.AccessName, _EsxGatheringType );
				}
				catch ( DataAnalyzerException ex4 )
				{
					// RequireDataType means the SSH route answered but with too few values, so the
					// route is still remembered; the call itself is ignored either way.
					if ( ex4.Type == DataAnalyzerErrorType.RequireDataType )
					{
						// ワイルドカードを使用しているのでここは通らないはず（通った場合は取得したのに値が足りない状態）
						_EsxGatheringType = EsxGatheringType.SSH;
						ServiceRegistry.Service.WriteLine ( TraceLevel.Info, "EsxGatheringInstance.GetUnknownVersionData [ESX Server:{0}] [GatheringType:{1}]", Server.AccessName, _EsxGatheringType );
					}
					// 取得エラーは無視
					throw new IgnoreErrorException();
				}
				catch ( Exception )
				{
					// Any SSH failure on a 2.x host is ignored rather than reported; the original
					// web-service exception is not passed on.
					throw new IgnoreErrorException ();
				}
			}
			return data;
		}

		/// <summary>
		/// Raises the invalid-data event once and sets IsPerformanceInformationError; further calls
		/// stay silent until a successful GetRawData clears the flag.
		/// </summary>
		private void NotifyPfmError ( DataAnalyzerException e )
		{
			//----------------------------------------------
			// 機能：性能情報が既に設定されていればリターンする。
			//----------------------------------------------
			if ( IsPerformanceInformationError )
			{
				return;
			}

			if ( PfmEntity is CustomPerformanceInformation )
			{
				CustomPerformanceInformation pfmEntity = (CustomPerformanceInformation)PfmEntity;
				//----------------------------------------------
				// 機能：性能情報を設定する．
				//----------------------------------------------
				IsPerformanceInformationError = true;
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.GeneralPfmDataInvalidEvt, e, null, Server.Name, PfmInf.Title, pfmEntity.CategoryName, pfmEntity.InstanceName, pfmEntity.CounterName );
			}
			else
			{
				LinuxPerformanceInformationData	linuxPfmData = ServiceRegistry.LinuxPfmData.Find ( ( (LinuxPerformanceInformation)PfmEntity ).PerformanceIndexID );
				//----------------------------------------------
				// 機能：性能情報を設定する．
				//----------------------------------------------
				IsPerformanceInformationError = true;
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.GeneralPfmDataInvalidEvt, e, null, Server.Name, PfmInf.Title, linuxPfmData.Resource.Name, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject, linuxPfmData.PerformanceIndex.Name );
			}
		}

		// ------------------------------------------------------------
		// 引き数系のエラーはイベントを発生しない
		// ------------------------------------------------------------
		public void NotifyPfmError ( ArgumentException e )
		{
			//----------------------------------------------
			// 機能：性能情報が既に設定されていればリターンする。
			//----------------------------------------------
			if ( IsPerformanceInformationError )
			{
				return;
			}

			if ( PfmEntity is CustomPerformanceInformation )
			{
				CustomPerformanceInformation pfmEntity = (CustomPerformanceInformation)PfmEntity;
				//----------------------------------------------
				// 機能：性能情報を設定する．
				//----------------------------------------------
				IsPerformanceInformationError = true;
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.ArgumentValueError, e, null, Server.Name, PfmInf.Title, pfmEntity.CategoryName, pfmEntity.InstanceName, pfmEntity.CounterName );
			}
			else
			{
				LinuxPerformanceInformationData	linuxPfmData = ServiceRegistry.LinuxPfmData.Find ( ( (LinuxPerformanceInformation)PfmEntity ).PerformanceIndexID );
				//----------------------------------------------
				// 機能：性能情報を設定する．
				//----------------------------------------------
				IsPerformanceInformationError = true;
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.LinuxPfmArgumentValueError, e, null, Server.Name, PfmInf.Title, linuxPfmData.Resource.Name, ((LinuxPerformanceInformation)PfmEntity).MeasurementObject, linuxPfmData.PerformanceIndex.Name );
			}
		}

		public void NotifyEsxError ( Exception e )
		{
			// When the server shows no access errors but this instance still has a local count,
			// the count is reset and nothing is reported, so that pass does not raise an event.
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
			string	machine = Server.Name;
			// The machine label gets the IP address in parentheses only when the server has one.
			if ( Server.IPAddress != "" )
				machine += "(" + RmServer.IPAddress + ":" + Server.IPAddress + ")";

			string	msg = string.Format ( RmServer.FailedToAccessDataProvider, Server.AccessName, RmServer.PhysicalMachine );

			if ( PfmEntity is CustomPerformanceInformation )
			{
				CustomPerformanceInformation pfmEntity = (CustomPerformanceInformation)PfmEntity;
				//----------------------------------------------
				// 機能：性能情報異常メッセージ出力を行います。
				//----------------------------------------------
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.LxPfmCanotGatherData, msg, e, machine, PfmInf.Title, pfmEntity.CategoryName, pfmEntity.InstanceName, pfmEntity.CounterName );
			}
			else
			{
				LinuxPerformanceInformationData	linuxPfmData = ServiceRegistry.LinuxPfmData.Find ( ( (LinuxPerformanceInformation)PfmEntity ).PerformanceIndexID );
				//----------------------------------------------
				// 機能：性能情報異常メッセージ出力を行います。
				//----------------------------------------------
				ServiceRegistry.Service.NotifyEx ( ResourceMessageID.LxPfmCanotGatherData, msg, e, machine, PfmInf.Title, linuxPfmData.Resource.Name, ( (LinuxPerformanceInformation)PfmEntity ).MeasurementObject, linuxPfmData.PerformanceIndex.Name );
			}

			// After the local count passes AllowGatheringErrorNum, SvSetAccessError is called once
			// per value from Server.AccessErrors up to the allowance minus one, then once more.
			// For example, with an allowance of 3 and 1 server error, that makes 2 loop calls plus
			// 1, so 3 calls in all.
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

		// -----------------------------------------------
		// Version 2.6.0対応
		// -----------------------------------------------
		private string GetEsxVersion ()
		{
			// An empty result means "unknown": it is returned when the server is not Linux, when
			// the command returns nothing, or when the output does not match.
			string version = "";
			try
			{
				if ( Server.OSType != OSType.Linux )
				{
					return version;
				}
				string cmd = @"vmware -v";
				Regex	reg = new Regex ( @"vmware *esx *server *(\d+)\.(\d+)\.(\d+)", RegexOptions.IgnoreCase | RegexOptions.Multiline );
				ExecuteCommandInformantion	ret = Server.AccessProvider.Command( Server.AccessName, Server.Account, cmd, _BaseTime, _GatheringSpan, this.Server.Path );
				if ( ret == null )
				{
					return version;
				}
				Match	match = reg.Match ( ret.Output );
				if ( !match.Success )
				{
					return version;
				}
				version = string.Format ( "{0}.{1}.{2}", match.Groups[1].Value, match.Groups[2].Value, match.Groups[3].Value );
				return version;
			}
			finally
			{
				// The finally block logs the version even when the command throws, in which case
				// the empty starting value is logged.
				ServiceRegistry.Service.WriteLine ( TraceLevel.Info, "EsxGatheringInstance.GetEsxVersion [ESX Server:{0}] [Version:{1}]", Server.AccessName, version );
			}
		}
	}
}
