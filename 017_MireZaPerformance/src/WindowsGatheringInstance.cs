/*
 * Reads one performance indicator from a remote Windows server. The base class uses performance
 * counters, and the subclass uses WMI disk figures. GetData drives the flow: while no counters are
 * held it runs Init to connect and create them, then GetNextValue to read a value; later calls
 * only read. Every remote call runs on a delegate thread, and the caller waits a configured
 * timeout for it, aborting that thread on expiry. Any failure closes the counters, so the next
 * GetData starts over. Error and recovery notices each fire once per episode, tracked by
 * IsPerformanceInformationError, while LocalAccessErrors counts failures that escalate the
 * server's own access error count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Text.RegularExpressions;
using rm_svif;

namespace MireZa.Performance {
	/// <summary>
	/// Holds the counters and state for one indicator on one server in one group; instances are
	/// driven through GetData and End by code outside this class.
	/// </summary>
	public class WindowsGatheringInstance : PerformanceDataGatheringInstance {
		/// <summary>
		/// Set when a delegate call outlives PerformanceCounterTimeout; PerformanceObjectClose
		/// reads it to queue a TFSharedResourceClosing task and then clears it.
		/// </summary>
		private bool IsTimedOut;
		/// <summary>
		/// Assigned only for built-in indicators; for THIRDPARTY settings it keeps its default of
		/// 0.
		/// </summary>
		protected int PerformanceIndexID;
		/// <summary>
		/// Set when Connect failed with no connection, or when the network instance set changed;
		/// the next PerformanceObjectClose then stops right after disconnecting and clears it.
		/// </summary>
		private bool HasNoNeedToExecuteCSR;
		/// <summary>
		/// Converted once in the constructor and passed to Connect and to every counter and
		/// instance lookup.
		/// </summary>
		private string AccessName;
		/// <summary>
		/// An empty list means "not initialized": GetData calls Init whenever Count is 0, and
		/// PerformanceCounterClose always clears it, so any close forces a fresh Init on the next
		/// read.
		/// </summary>
		private List<PerformanceCounter> _PerformanceCounters = new List<PerformanceCounter>();

		/// <summary>
		/// Resolves PfmEntity. Third-party settings use the entity as given. Built-in ones look up
		/// a Hyper-V or a Windows counter definition by index and measurement object.
		/// </summary>
		public WindowsGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
			: base(groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan) {
			if (pfmInf.Type == PerformanceInformationSettingType.THIRDPARTY) {
				this.PfmEntity = pfmInfEntity;
			} else {
				this.PerformanceIndexID = ((BuiltinPerformanceInformation) pfmInfEntity).PerformanceIndexID;
				if (serverNode.OSType == OSType.Windows_HyperV) {
					this.PfmEntity = ServiceRegistry.BuiltinPfmData.GetHyperVPerformanceCounter(this.PerformanceIndexID, ((BuiltinPerformanceInformation) pfmInfEntity).MeasurementObject);
				} else {
					this.PfmEntity = ServiceRegistry.BuiltinPfmData.GetWindowsPerformanceCounter(this.PerformanceIndexID, ((BuiltinPerformanceInformation) pfmInfEntity).MeasurementObject);
				}
			}
			// The cast requires PfmEntity to be a CustomPerformanceInformation, for both
			// third-party and built-in settings; the later methods cast it the same way.
			CustomPerformanceInformation entity = (CustomPerformanceInformation) this.PfmEntity;
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "##\t{0},{1}({2}),{3}({4}),{5},{6},{7}", new object[] { groupNode.Name, serverNode.Name, serverNode.IPAddress, pfmInf.Title, pfmInf.ID, entity.CategoryName, entity.InstanceName, entity.CounterName });
			this.AccessName = serverNode.WinAccessProvider.ConvertAccessName(serverNode.AccessName);
		}

		/// <summary>
		/// Releases only the counters; unlike PerformanceObjectClose it does not disconnect the
		/// provider or queue shared-resource closing.
		/// </summary>
		public override void End() {
			base.End();
			this.PerformanceCounterClose();
		}

		/// <summary>
		/// Connects and creates the counters, waiting at most PerformanceCounterTimeout. On success
		/// it clears any earlier indicator or access error state; on failure it closes everything
		/// and rethrows.
		/// </summary>
		private void Init() {
			CustomPerformanceInformation cpfm = (CustomPerformanceInformation) this.PfmEntity;
			PerformanceCounterInitMethod methodDelegate;
			IAsyncResult asynResult;
			try {
				try {
					//--共有パフォーマンスデータ取得
					Server.WinAccessProvider.Connect(this.AccessName, Server.Account.UserName, Server.Account.Password);
				} catch (Win32Exception ex) {
					// A Win32Exception with no connection aborts Init. If the provider reports it
					// is connected anyway, creation continues, and a notice is sent only when the
					// server is not already in access error.
					if (!Server.WinAccessProvider.IsConnected) {
						HasNoNeedToExecuteCSR = true;
						throw;
					} else if (!Server.isAccessError()) {
						//2013/06/03 RM BG 310 ADD
						ServiceRegistry.Service.Notify((int) RmTaskStatus.DM_DESTROY_WINDOWSSHORTCUT, null, Server.AccessName, "\\\\" + Server.AccessName + "\\IPC$");
					}
				}

				//--お願いタイムアウト対応
				Thread delegateThread = null;
				// The delegate stores the thread it runs on in the captured delegateThread, so the
				// waiting thread can abort it if the timeout passes.
				methodDelegate = delegate() {
					//--お願いタイムアウト対応
					delegateThread = Thread.CurrentThread;
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start creating PerformanceCounter object.");
					// The three NIC indices get one counter per non-virtual network instance found
					// on the server, not the single configured instance name.
					if (PerformanceIndexID == (int) BuiltinPerformanceIndexID.CMDI_TYPE_NIC_TOTAL_BYTES ||
					    PerformanceIndexID == (int) BuiltinPerformanceIndexID.CMDI_TYPE_NIC_RCVD_BYTES ||
						PerformanceIndexID == (int) BuiltinPerformanceIndexID.CMDI_TYPE_NIC_SENT_BYTES) {
						string[] networkInstances = this.GetNetworkInstances(cpfm.CategoryName);
						this._PerformanceCounters.AddRange(Server.WinAccessProvider.GetPerformanceCounter(cpfm.CategoryName, cpfm.CounterName, networkInstances, AccessName));
					} else {
						this._PerformanceCounters.AddRange(Server.WinAccessProvider.GetPerformanceCounter(cpfm.CategoryName, cpfm.CounterName, new string[] { cpfm.InstanceName }, AccessName));
					}
					//--お願いタイムアウト対応
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end creating PerformanceCounter object.");
				};
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling PerformanceCounterInitMethod of Server:{0}, PerfInfo:{1}({2})).", Server.AccessName, this.PfmInf.Title, this.PfmInf.ID);
				// BeginInvoke runs the delegate asynchronously; WaitOne returns either when it
				// finishes or when PerformanceCounterTimeout elapses, whichever comes first.
				asynResult = methodDelegate.BeginInvoke(null, null);
				asynResult.AsyncWaitHandle.WaitOne(ServiceRegistry.DefaultData.PerformanceCounterTimeout, false);
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling PerformanceCounterInitMethod of Server:{0}, PerfInfo:{1}({2})).", Server.AccessName, this.PfmInf.Title, this.PfmInf.ID);
				//--お願いタイムアウト対応
				if (!asynResult.IsCompleted) {
					// The TimeoutException thrown below is handled by the general catch further
					// down. Its PerformanceObjectClose call sees IsTimedOut and queues the
					// shared-resource closing task.
					IsTimedOut = true;
					try {
						delegateThread.Abort();
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "init delegateThreadId is {0}", delegateThread.ManagedThreadId);
					} catch(Exception e){
						ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Thread About Exception in WGI init with {0}", e.Message);
					}
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Timeout occured in PerformanceCounterInitMethod.");
					throw new TimeoutException(String.Format(RmServer.ErrTimeoutOccuredGatheringPfmData, Server.AccessName, this.PfmInf.Title));
				} else {
					// EndInvoke rethrows any exception raised inside the delegate, so creation
					// errors reach the catch blocks below.
					methodDelegate.EndInvoke(asynResult);
					delegateThread = null;
					methodDelegate = null;
					asynResult = null;
				}
			} catch (InvalidOperationException e) {
				// An InvalidOperationException from counter creation counts as an indicator
				// definition error, not an access error, and is reported once through
				// NotifyPfmCreateError.
				this.PerformanceObjectClose();
				this.NotifyPfmCreateError(e);
				throw;
			} catch (Exception ex) {
				// Every other failure is treated as a server access problem and first releases the
				// counters and the connection.
				this.PerformanceObjectClose();

				// PVMフラグがTrueの場合は、仮想基盤連携処理ステータスがGatheringStop(データ収集停止中)以外の場合、アクセス異常回復と見なす
				bool isGatheringStop = true;
				PvmResources pvmResources = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if (Server.PVMFlag) {
					isGatheringStop = !pvmResources.isGatheringStopStatus(pvmResources.GetPVMMachine(Server.Identifier));
				}
				// If the server is already in access error, or its PVM machine is not in
				// gathering-stop while PVM resources are connected, the code only stamps the error
				// time and logs it. Otherwise it counts and notifies through NotifyPfmWin32Error.
				if (Server.isAccessError() || (!isGatheringStop && pvmResources.IsConnected)) {
					Server.AccessErrorTime = DateTime.UtcNow;
					try {
						this.OutputAccessErrorToDebugLog(ex);
					} catch { }
					throw;
				}
				this.NotifyPfmWin32Error(ex, Server);
				throw;
			}

			// A success after a reported indicator error sends the recovery notice once and
			// re-arms the once-only error notices.
			if (this.IsPerformanceInformationError) {
				this.IsPerformanceInformationError = false;
				ServiceRegistry.Service.WriteLine(TraceLevel.Info, RmServer.EvtRecoverFromPerformanceInformationError, this.Server.AccessName, this.PfmInf.Title);
				ServiceRegistry.Service.Notify((int) RmTaskStatus.CF_DESTROY_APP_FOR_CPU_STATUS011, null, this.Server.AccessName, this.PfmInf.Title);
			}
			if (Server.isAccessError()) {
				ServiceRegistry.Resources.SvSetAccessRecover(Server);
			}
			// Runs on every successful Init, whether or not the server was in access error.
			ServiceRegistry.Resources.SvInitAccessErrors(Server);
		}

		/// <summary>
		/// Reads one value from the counters held in _PerformanceCounters under the same connect,
		/// timeout and error pattern as Init. It returns the value with a UTC timestamp.
		/// </summary>
		private RawData GetNextValue() {
			CustomPerformanceInformation cpfm = (CustomPerformanceInformation) this.PfmEntity;
			RawData data;
			PerformanceCounterGetNextValueMethod methodDelegate;
			IAsyncResult asynResult;
			try {
				try {
					//--共有パフォーマンスデータ取得
					Server.WinAccessProvider.Connect(this.AccessName, Server.Account.UserName, Server.Account.Password);
				} catch (Win32Exception ex) {
					if (!Server.WinAccessProvider.IsConnected) {
						HasNoNeedToExecuteCSR = true;
						throw;
					} else if (!Server.isAccessError()) {
						//2013/06/03 RM BG 310 ADD
						ServiceRegistry.Service.Notify((int) RmTaskStatus.DM_DESTROY_WINDOWSSHORTCUT, null, Server.AccessName, "\\\\" + Server.AccessName + "\\IPC$");
					}
				}
				//--お願いタイムアウト対応
				Thread delegateThread = null;
				methodDelegate = delegate() {
					//--お願いタイムアウト対応
					delegateThread = Thread.CurrentThread;
					if (PerformanceIndexID == (int) BuiltinPerformanceIndexID.CMDI_TYPE_NIC_TOTAL_BYTES ||
					    PerformanceIndexID == (int) BuiltinPerformanceIndexID.CMDI_TYPE_NIC_RCVD_BYTES ||
					    PerformanceIndexID == (int) BuiltinPerformanceIndexID.CMDI_TYPE_NIC_SENT_BYTES) {
						// If network adapters were added, removed or renamed, it drops all
						// counters and skips this sample. Because the list is then empty, the next
						// GetData rebuilds counters for the new instance set.
						if (IsInstanceModified(cpfm.CategoryName)) {
							HasNoNeedToExecuteCSR = true;
							PerformanceObjectClose();
							throw new IgnoreErrorException();
						}
					}
					float data2 = 0.0f;
					try {
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling NextValue.");
						data2 = Server.WinAccessProvider.GetNextValue(_PerformanceCounters);
						switch (PerformanceIndexID) {
							// For CPU_TOTAL the percentage becomes CPU count × clock × percent /
							// 100. For example, a count of "4" and a clock of "2400" followed by
							// unit characters at 50 percent gives 4 × 2400 × 50 / 100 = 4800. This
							// applies whatever the server's PVMFlag is.
							case (int) BuiltinPerformanceIndexID.CMDI_TYPE_CPU_TOTAL:
								if (!ServiceRegistry.Resources.PvmResource.GetPvmResources().IsReflected) {
									ServiceRegistry.Service.WriteLine(TraceLevel.Warning, "WindowsGatheringInstance.GetData IsReflected:false PerformanceIndexId:4");
									throw new IgnoreErrorException();
								}
								try {
									// TrimEnd removes any trailing characters that appear in
									// PvmCpuClockUnit before parsing. A missing key or a
									// non-numeric value becomes a warning-level
									// DataAnalyzerException.
									data2 = ((long.Parse(Server.Summary[RmServer.PvmServerCpuNum]) * long.Parse(Server.Summary[RmServer.PvmServerCpuClock].TrimEnd(RmServer.PvmCpuClockUnit.ToCharArray()))) * data2) / 100.0f;
								} catch (Exception e) {
									ServiceRegistry.Service.WriteLine(TraceLevel.Error, "WindowsGatheringInstance.GetData {0}", e.Message);
									throw new DataAnalyzerException(RmServer.ErrHaveNoInfoFromPVM, DataAnalyzerErrorType.Warning);
								}
								break;

							// Turns the counter value into a percentage of the summary memory
							// size. For example, 2048 against a size of "8192" gives 2048 × 100 /
							// 8192 = 25.
							case (int) BuiltinPerformanceIndexID.CMDI_TYPE_MEMORY_USED_PERCENT: // PVM
								if (!ServiceRegistry.Resources.PvmResource.GetPvmResources().IsReflected) {
									ServiceRegistry.Service.WriteLine(TraceLevel.Warning, "WindowsGatheringInstance.GetData IsReflected:false PerformanceIndexId:62");
									throw new IgnoreErrorException();
								}
								try {
									data2 = (data2 * 100f) / long.Parse(Server.Summary[RmServer.PvmServerMemorySize].TrimEnd(RmServer.PvmMemorySizeUnit.ToCharArray()));
								} catch (Exception e) {
									ServiceRegistry.Service.WriteLine(TraceLevel.Error, "WindowsGatheringInstance.GetData {0}", e.Message);
									throw new DataAnalyzerException(RmServer.ErrHaveNoInfoFromPVM, DataAnalyzerErrorType.Warning);
								}
								break;
						}
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling NextValue.");
					} catch (InvalidOperationException ex) {
						ServiceRegistry.Service.WriteLine(TraceLevel.Error, "InvalidOperationException occured when calling NextValue. Server: {0}, Group: {1}, Performance Indicator: {2} (category name: '{3}', instance name: '{4}', counter name: '{5}'), Message: {6}", Server.Name, Group.Name, this.PfmInf.Title, cpfm.CategoryName, cpfm.InstanceName, cpfm.CounterName, ex.Message);
						throw;
					}

					return data2;
				};
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling PerformanceCounterGetNextValueMethod of Server:{0}, PerfInfo:{1}({2})).", Server.AccessName, this.PfmInf.Title, this.PfmInf.ID);
				asynResult = methodDelegate.BeginInvoke(null, null); //--PerformanceCounter.NextValue GetData
				asynResult.AsyncWaitHandle.WaitOne(ServiceRegistry.DefaultData.PerformanceCounterTimeout, false);
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling PerformanceCounterGetNextValueMethod of Server:{0}, PerfInfo:{1}({2})).", Server.AccessName, this.PfmInf.Title, this.PfmInf.ID);
				//--お願いタイムアウト対応
				if(asynResult.IsCompleted){
					// Only a completed call yields a value; on timeout data is never returned.
					data.Data = (float)methodDelegate.EndInvoke(asynResult);
				} else{
					IsTimedOut = true;
					try {
						delegateThread.Abort();
						ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "GetNextValue delegateThreadId is {0}", delegateThread.ManagedThreadId);
					} catch(Exception e){
						ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Thread About  Exception in WGI GetNextValue with {0}", e.Message);
					}
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Server {0}->Timeout occured in PerformanceCounterGetNextValueMethod({1}) .", Server.AccessName, this.PfmInf.Title);
					throw new TimeoutException(String.Format(RmServer.ErrTimeoutOccuredGatheringPfmData, Server.AccessName, this.PfmInf.Title));
				}
				data.Time = DateTime.UtcNow;
				delegateThread = null;
				methodDelegate = null;
				asynResult = null;
			} catch (IgnoreErrorException) {
				throw;
			} catch (InvalidOperationException ex) {
				this.PerformanceObjectClose();
				throw;
			} catch (DataAnalyzerException ex) {
				//RX600S6/450 BMのAccess拒否対応
				if (Server.isAccessError()) {
					Server.AccessErrorTime = DateTime.UtcNow;
				} else {
					this.NotifyPfmError(ex);
				}
				throw;
			} catch (Exception ex) {
				this.PerformanceObjectClose();

				// PVMフラグがTrueの場合は、仮想基盤連携処理ステータスがGatheringStop(データ収集停止中)以外の場合、アクセス異常回復と見なす
				bool isGatheringStop = true;
				PvmResources pvmResources = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if (Server.PVMFlag) {
					isGatheringStop = !pvmResources.isGatheringStopStatus(pvmResources.GetPVMMachine(Server.Identifier));
				}
				if (Server.isAccessError() || (!isGatheringStop && pvmResources.IsConnected)) {
					Server.AccessErrorTime = DateTime.UtcNow;
					try {
						this.OutputAccessErrorToDebugLog(ex);
					} catch { }
					throw;
				}
				this.NotifyPfmWin32Error(ex, Server);
				throw;
			}
			// Clears the indicator error flag and sends the recovery notice. The access error
			// counts are reset by GetData after this returns, not here.
			if (this.IsPerformanceInformationError) {
				this.IsPerformanceInformationError = false;
				ServiceRegistry.Service.Notify((int) RmTaskStatus.CF_DESTROY_APP_FOR_CPU_STATUS011, null, this.Server.Name, this.PfmInf.Title);
			}
			if (Server.isAccessError()) {
				ServiceRegistry.Resources.SvSetAccessRecover(Server);
			}
			return data;
		}

		/// <summary>
		/// Appends the native error code only when the exception's type is exactly Win32Exception;
		/// derived types fall to the plain branch.
		/// </summary>
		private void OutputAccessErrorToDebugLog(Exception e) {
			string message = this.GetAccessErrorMsg(RmServer.PhysicalMachine, e);
			if (e.GetType() == typeof(Win32Exception)) {
				string nativeErrorCode = "NativeErrorCode:" + ((Win32Exception) e).NativeErrorCode;
				message = message + "\r\n" + nativeErrorCode;
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, String.Format(RmServer.EvtCanotAccessServer, GetErrorServerMsg()) + "\r\n" + RmServer.Detail + ":\r\n" + message);
			} else {
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, String.Format(RmServer.EvtCanotAccessServer, GetErrorServerMsg()) + "\r\n" + RmServer.Detail + ":\r\n" + message);
			}
		}



		/// <summary>
		/// Sends the indicator error notice only on the first failure of an episode. Later failures
		/// return early until a successful read clears IsPerformanceInformationError.
		/// </summary>
		protected void NotifyPfmError(DataAnalyzerException e) {
			//2013/07/24 ASDF〔お約束対応〕自主回復機能 ADD
			//既通知かのチェック
			if (IsPerformanceInformationError) {
				return;
			}
			// 異常通知
			this.IsPerformanceInformationError = true;
			CustomPerformanceInformation cpfm = (CustomPerformanceInformation) this.PfmEntity;
			ServiceRegistry.Service.NotifyEx((int) RmTaskStatus.CF_CREATE_EXE_FOR_ERROR011, e, null, Server.Name, this.PfmInf.Title, cpfm.CategoryName, cpfm.InstanceName, cpfm.CounterName);
		}


		/// <summary>
		/// On the first call after any close it runs Init and then reads. The first sample is
		/// discarded unless the first counter has one of the listed instantaneous types, because
		/// calculated counter types need two samples before NextValue gives a meaningful result. A
		/// skip also happens when no counters were created, for example when no non-virtual NIC
		/// exists.
		/// </summary>
		public override RawData GetData() {
			RawData data;
			//--PerformanceCounter.NextValue GetData						ここから↓
			if (this._PerformanceCounters.Count == 0) {
				//--共有パフォーマンスデータ取得
				this.Init();
				data = this.GetNextValue();
				if (this._PerformanceCounters.Count <= 0 ||
					(this._PerformanceCounters[0].CounterType != PerformanceCounterType.NumberOfItems32 &&
					this._PerformanceCounters[0].CounterType != PerformanceCounterType.NumberOfItems64 && 
					this._PerformanceCounters[0].CounterType != 0 &&
					this._PerformanceCounters[0].CounterType != PerformanceCounterType.NumberOfItemsHEX64 && 
					this._PerformanceCounters[0].CounterType != PerformanceCounterType.RawFraction &&
					this._PerformanceCounters[0].CounterType != PerformanceCounterType.ElapsedTime)) {
						throw new IgnoreErrorException();
				}
			} else {
				data = this.GetNextValue();
			}
			//--PerformanceCounter.NextValue GetData						ここまで↑
			this.LocalAccessErrors = 0;
			ServiceRegistry.Resources.SvInitAccessErrors(this.Server);
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4}", new object[] { data.Data, this.PfmInf.Title, this.PfmInf.ID, Group.Name, Server.AccessName, data.Time });
			return data;
		}

		/// <summary>
		/// The same once-per-episode rule as NotifyPfmError, but with the creation error status
		/// used by Init.
		/// </summary>
		private void NotifyPfmCreateError(Exception e) {
			//2013/07/24 ASDF〔お約束対応〕自主回復機能 ADD
			//既通知かのチェック
			if (IsPerformanceInformationError) {
				return;
			}

			// 異常通知
			this.IsPerformanceInformationError = true;
			CustomPerformanceInformation cpfm = (CustomPerformanceInformation) this.PfmEntity;
			ServiceRegistry.Service.NotifyEx((int) RmTaskStatus.CF_CREATE_EXE_FOR_ERROR001, e, null, Server.Name, this.PfmInf.Title, cpfm.CategoryName, cpfm.InstanceName, cpfm.CounterName);
		}

		/// <summary>
		/// Counts access failures and escalates them to the server. If the server's count is
		/// already 0 while this instance has local failures, it resets the local count and sends
		/// nothing.
		/// </summary>
		protected void NotifyPfmWin32Error(Exception e, SvServerNode svNode) {
			if ((svNode.AccessErrors == 0) && (this.LocalAccessErrors > 0)) {
				this.LocalAccessErrors = 0;
				return;
			}

			string serverInfo = svNode.Name;
			// The IP part is added only when the server has a non-empty address.
			if (svNode.IPAddress != "") {
				serverInfo = serverInfo + "(" + RmServer.IPAddress + ":" + svNode.IPAddress + ")";
			}
			string message = string.Format(RmServer.FailedToAccessDataProvider, this.Server.AccessName, RmServer.PhysicalMachine);

			if (e.GetType() == typeof(Win32Exception)) {
				string nativeErrorCode = "NativeErrorCode:" + ((Win32Exception) e).NativeErrorCode.ToString();
				ServiceRegistry.Service.NotifyEx((int) RmTaskStatus.CF_CREATE_EXE_FOR_ERROR019, message, nativeErrorCode, e, serverInfo);
			} else {
				ServiceRegistry.Service.NotifyEx((int) RmTaskStatus.CF_CREATE_EXE_FOR_ERROR019, message, e, serverInfo);
			}
			this.LocalAccessErrors++;
			// After more than AllowGatheringErrorNum local failures, SvSetAccessError is called
			// once for each step from the server's current AccessErrors up to that limit, plus
			// once more below. For example, with a limit of 3 and AccessErrors of 1, the loop
			// calls it twice and the final line once.
			if (this.LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum) {
				for (int i = svNode.AccessErrors; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++) {
					ServiceRegistry.Resources.SvSetAccessError(svNode);
				}
			}
			ServiceRegistry.Resources.SvSetAccessError(svNode);
		}

		/// <summary>
		/// Releases counters and the connection after a failure. An early return through
		/// HasNoNeedToExecuteCSR leaves IsTimedOut untouched, so a pending timeout is handled on a
		/// later close.
		/// </summary>
		private void PerformanceObjectClose() {
			this.PerformanceCounterClose();

			//2013/06/24 ASDF〔エージェントレスの約束〕の変更 ADD
			Server.WinAccessProvider.Disconnect();

			if (HasNoNeedToExecuteCSR) {
				HasNoNeedToExecuteCSR = false;
				return;
			}

			//--タイムアウトが発生した場合は共有を閉じる
			if (IsTimedOut) {
				// Queued only after a timeout, so a call that stalled and was aborted also gets
				// the shared resources closed by the task manager.
				TFSharedResourceClosing sharedResourceClosing = new TFSharedResourceClosing(true, true);
				ServiceRegistry.TaskManager.Add(sharedResourceClosing);
			}
			IsTimedOut = false;
		}

		/// <summary>
		/// Closes the counters on a delegate thread within PerformanceCounterTimeout and aborts
		/// that thread on expiry. The list is cleared in either case.
		/// </summary>
		private void PerformanceCounterClose() {
			//--PerformanceCounterClose対応          ↓
			Thread delegateThread = null;
			PerformanceCounterCloseMethod methodDelegate = delegate() {
				//--お願いタイムアウト対応
				delegateThread = Thread.CurrentThread;
				if (this._PerformanceCounters.Count > 0) {
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling Close.");
					Server.WinAccessProvider.ClosePerformanceCounter(this._PerformanceCounters);
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling Close.");
				}
			};

			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling BeginInvoke of PerformanceObjectClose.");
			IAsyncResult asynResult = methodDelegate.BeginInvoke(null, null);//--PerformanceCounter.Close GetData
			asynResult.AsyncWaitHandle.WaitOne(ServiceRegistry.DefaultData.PerformanceCounterTimeout, false);
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling WaitOne of PerformanceObjectClose.");
			//--お願いタイムアウト対応
			if (!asynResult.IsCompleted) {
				try {
					delegateThread.Abort();
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "PerformanceObjectClose delegateThreadId is {0}", delegateThread.ManagedThreadId);
				} catch(Exception e){
					ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Thread About in WGI PerformanceObjectClose with {0}",e.Message);
				}
			} else{
				methodDelegate.EndInvoke(asynResult);
			}
			delegateThread = null;
			methodDelegate = null;
			asynResult = null;
			//--PerformanceCounterClose対応          ↑
			this._PerformanceCounters.Clear();
		}

		/// <summary>
		/// Lists a category's instances and drops every name matching VirtualNetworkDeviceRegex,
		/// case-insensitively. A null instance list gives an empty array, and lookup errors are
		/// logged and rethrown.
		/// </summary>
		public string[] GetNetworkInstances(string category) {
			string[] instances = null;
			try {
				instances = Server.WinAccessProvider.GetInstances(category, AccessName);
			} catch (InvalidOperationException ex) {
				ServiceRegistry.Service.WriteLine(TraceLevel.Error, "InvalidOperationException occured when retrieve instance. Server : {0}, Category : {1}, Message : {2}.", Server.AccessName, category, ex.Message);
				throw;
			}
			List<string> workArray = new List<string>();

			Regex regex = new Regex( ServiceRegistry.DefaultData.VirtualNetworkDeviceRegex, RegexOptions.IgnoreCase );

			if (instances != null) {
				foreach (string instance in instances) {
					if (! regex.IsMatch(instance) ) {
						workArray.Add(instance);
					}
				}
			}

			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Network Instance:{0}", string.Join(", ", workArray.ToArray()));
			return workArray.ToArray();
		}

		/// <summary>
		/// Reports a change when the instance count differs from the counter count, or when any
		/// instance has no counter with exactly that name. For example, instances {A, B} against
		/// counters {A, C} fail on B and return true. Duplicates are not checked, so instances {A,
		/// A} against counters {A, B} return false.
		/// </summary>
		public bool IsInstanceModified(string category) {
			string[] instances = GetNetworkInstances(category);

			if (instances.Length != _PerformanceCounters.Count) {
				return true;
			}

			foreach( string instance in instances ) {
				bool find = false;
				foreach( PerformanceCounter pfmc in _PerformanceCounters ) {
					if( pfmc.InstanceName == instance ){
						find = true;
						break;
					}
				}
				if (! find ) {
					return true;
				}
			}

			return false;
		}
	}
	//ここから
		public class WMIGatheringInstance : WindowsGatheringInstance {
		public WMIGatheringInstance(ServerGroupNode groupNode, SvServerNode serverNode, PerformanceInformation pfmInf, PerformanceInformationEntity pfmInfEntity, TimeSpan gatheringSpan)
				: base(groupNode, serverNode, pfmInf, pfmInfEntity, gatheringSpan) {
		}

			/// <summary>
			/// Connects to the server's IP address and reads disk information within
			/// WMIGatherPerformanceTimeout. Free size or free percent is returned; no counters are
			/// created here.
			/// </summary>
			public override RawData GetData() {
			RawData data;
			data = new RawData();

			//--WMI対応
				//--WMI取得
					//--共有WMI取得
					WMIGatheringPerformanceMethod methodDelegate;
					IAsyncResult asynResult;
				try {
					//--共有WMI取得
					Server.WMIAccessProvider.Connect(Server.IPAddress, Server.Account.UserName, Server.Account.Password);

					//--お願いタイムアウト対応
					Thread delegateThread = null;
					methodDelegate = delegate() {
					//--お願いタイムアウト対応
					delegateThread = Thread.CurrentThread;
					//--WMI対応
					DiskInfo diskInfo = Server.WMIAccessProvider.GetDiskInfo();
					switch (this.PerformanceIndexID) {
						case (int) BuiltinPerformanceIndexID.CMDI_TYPE_DISKFREE_SIZE:
						return diskInfo.FreeSpace;

						case (int) BuiltinPerformanceIndexID.CMDI_TYPE_DISKFREE_PERCENT:
						// A total size of zero or below is reported as illegal data, which also
						// keeps the division below from dividing by zero. For example, 50 free of
						// 200 total gives 25.
						if (diskInfo.TotalSize <= 0) {
						ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Disk Total Size is " + diskInfo.TotalSize);
						throw new DataAnalyzerException(RmServer.ErrIllegadPfmData);
						}
						return (diskInfo.FreeSpace * 100) / diskInfo.TotalSize;

						// Any other index produces no value and skips the sample.
						default:
						throw new IgnoreErrorException();
					}
				};
           		ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "start calling BeginInvoke of WMIGatheringPerformance.");
				asynResult = methodDelegate.BeginInvoke(null, null);//--WMIGatheringPerformance
				asynResult.AsyncWaitHandle.WaitOne(ServiceRegistry.DefaultData.WMIGatherPerformanceTimeout, false);
				ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "end calling WaitOne of WMIGatheringPerformance.");
					//--お願いタイムアウト対応
					if (!asynResult.IsCompleted) {
						try {
							delegateThread.Abort();
							ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "WMIGatheringPerformance delegateThreadId is {0}", delegateThread.ManagedThreadId);
						} catch(Exception e){
							ServiceRegistry.Service.WriteLine(TraceLevel.Error, "Thread About in WMIGatheringPerformance with {0}",e.Message);					
						}
					ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "Server {0}->Timeout occured in WMIGatheringPerformance({1}) .", Server.AccessName, this.PfmInf.Title);
					throw new TimeoutException(String.Format(RmServer.ErrTimeoutOccuredGatheringPfmData, Server.AccessName, this.PfmInf.Title));
					}
					data.Data = (float) methodDelegate.EndInvoke(asynResult);
					data.Time = DateTime.UtcNow;
					delegateThread = null;
					methodDelegate = null;
					asynResult = null;
			} catch (DataAnalyzerException ex) {
				//RX600S5/450 BMのAccess拒否対応
				if (Server.isWMIAccessError()) {
					Server.WindowsWMIAccessErrorTime = DateTime.UtcNow;
				} else {
					this.NotifyPfmError(ex);
				}
				throw;
			} catch (Exception ex) {
				// Any other failure ends the WMI provider before the access error decision, which
				// follows the same PVM rule as the counter path but uses the WMI error state.
				Server.WMIAccessProvider.End();
				// PVMフラグがTrueの場合は、仮想基盤連携処理ステータスがGatheringStop(データ収集停止中)以外の場合、アクセス異常回復と見なす
				bool isGatheringStop = true;
				PvmResources pvmResources = ServiceRegistry.Resources.PvmResource.GetPvmResources();
				if (Server.PVMFlag) {
					isGatheringStop = !pvmResources.isGatheringStopStatus(pvmResources.GetPVMMachine(Server.Identifier));
				}
				if (Server.isWMIAccessError() || (!isGatheringStop && pvmResources.IsConnected)) {
					Server.WindowsWMIAccessErrorTime = DateTime.UtcNow;
					try {
						this.OutputAccessErrorToDebugLog(ex);
					} catch { }
					throw;
				}
				this.NotifyWMIError(ex, Server);
				throw;
			}

			// A success after a reported indicator error sends the recovery notice once, then the
			// WMI access error state and local count are reset.
			if (this.IsPerformanceInformationError) {
					this.IsPerformanceInformationError = false;
				ServiceRegistry.Service.Notify((int) RmTaskStatus.CF_DESTROY_APP_FOR_CPU_STATUS011, null, Server.AccessName, this.PfmInf.Title);
				}
			if (Server.isWMIAccessError()) {
			ServiceRegistry.Resources.SvSetWMIAccessRecover(Server);
			}
			this.LocalAccessErrors = 0;
			ServiceRegistry.Resources.SvInitWindowsWMIAccessErrors(this.Server);
			ServiceRegistry.Service.WriteLine(TraceLevel.Verbose, "**\t{5},{0:E4},{1}({2}),{3},{4}", new object[] { data.Data, this.PfmInf.Title, this.PfmInf.ID, Group.Name, Server.AccessName, data.Time});
			return data;
			}

		/// <summary>
		/// A WMI-labelled version of the base class's private logger, called from this class's
		/// GetData. It adds no native error code.
		/// </summary>
		private void OutputAccessErrorToDebugLog(Exception e) {
			string message = GetAccessErrorMsg(RmServer.PhysicalMachine + "(" + RmServer.WindowsWMIAccess + ")", e);
			ServiceRegistry.Service.WriteLine(TraceLevel.Error, String.Format(RmServer.EvtCanotAccessServer, GetErrorServerMsg()) + "\r\n" + RmServer.Detail + ":\r\n" + message);
		}

		/// <summary>
		/// Mirrors NotifyPfmWin32Error, using WindowsWMIAccessErrors and SvSetWMIAccessError. It
		/// always sends the same notice, with no native error code.
		/// </summary>
		protected void NotifyWMIError(Exception e, SvServerNode svNode) {
			if ((svNode.WindowsWMIAccessErrors == 0) && (this.LocalAccessErrors > 0)) {
					this.LocalAccessErrors = 0;
				return;
				}

			string serverInfo = svNode.Name;
				if (svNode.IPAddress != "") {
				serverInfo = serverInfo + "(" + RmServer.IPAddress + ":" + svNode.IPAddress + ")";
				}
			string message = string.Format(RmServer.FailedToAccessDataProvider, this.Server.AccessName, RmServer.PhysicalMachine + "(" + RmServer.WindowsWMIAccess + ")");
				ServiceRegistry.Service.NotifyEx((int) RmTaskStatus.CF_CREATE_EXE_FOR_ERROR019, message, e, serverInfo);
				this.LocalAccessErrors++;
			if (this.LocalAccessErrors > ServiceRegistry.DefaultData.AllowGatheringErrorNum) {
				for (int i = svNode.WindowsWMIAccessErrors; i < ServiceRegistry.DefaultData.AllowGatheringErrorNum; i++) {
				ServiceRegistry.Resources.SvSetWMIAccessError(svNode);
					}
				}
			ServiceRegistry.Resources.SvSetWMIAccessError(svNode);
			}

		/// <summary>
		/// Returns true only while the server has WMI access errors and RmTime.CheckNowTime returns
		/// false for the base time, the last WMI error time and the gathering span.
		/// </summary>
		protected override bool CheckAccessErrorTime() {
			if ((Server.WindowsWMIAccessErrors > 0) && (!RmTime.CheckNowTime(this._BaseTime, Server.WindowsWMIAccessErrorTime, this._GatheringSpan))) {
				return true;
			}
			return false;
		}
		}
	//ここまで
	
}
