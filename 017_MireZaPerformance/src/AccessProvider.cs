/*
 * Keeps one shared WCF client to the connector service and builds a fresh one, with a logon,
 * whenever the cached one is missing, closed, closing or faulted. The UCClient getter checks this
 * state without a lock, then Connect checks it again under lock(this). End, which takes the same
 * lock, logs off, closes or aborts the channel and clears the fields. Init compares the configured
 * server name with the one held and calls End when it changed, so the next getter call reconnects.
 * AccessProvider is the base for remote command providers; its End runs the EndImplDelegate that a
 * subclass assigns.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;

namespace MireZa.Performance
{
	public class UCConnector
	{
		private UniversalConnectorServerClient ucClient;
		private string SystemProvisioningServerName;
		/// <summary>
		/// Set true only after LogOn returns and cleared by End; the getter and Connect reuse the
		/// client only while this is true and the channel state is usable.
		/// </summary>
		public bool IsConnect;
		public int AccessErrors;
		public DateTime AccessErrorTime;

		public UCConnector()
		{
			// The name is copied here so that Init can tell when the configured value has changed.
			SystemProvisioningServerName = ServiceRegistry.Service.Config.SystemProvisioningServerName;
			AccessErrors = 0;
			AccessErrorTime = DateTime.UtcNow;
		}

		public UniversalConnectorServerClient UCClient
		{
			get
			{
				// This check runs without a lock, so two threads can both miss it; Connect repeats
				// it under the lock, which keeps a second client from being built.
				if( ucClient != null && IsConnect
					&& ucClient.State != System.ServiceModel.CommunicationState.Closed
					&& ucClient.State != System.ServiceModel.CommunicationState.Closing
					&& ucClient.State != System.ServiceModel.CommunicationState.Faulted)
				{
					return ucClient;
				}
				try
				{
					Connect();
				}
				catch (Exception ex)
				{
					// Any partly built client is released, so the next access starts again from
					// nothing; the caller gets a ConnectionException with the original message
					// appended.
					End();
					throw new ConnectionException(RmServer.ErrCanotConnectPvm + "\r\n" + ex.Message);
				}
				return ucClient;
			}
		}

		public void Init()
		{
			// With the name unchanged the live connection is kept; otherwise End drops it, and the
			// next UCClient access connects to the new server.
			if(SystemProvisioningServerName == ServiceRegistry.Service.Config.SystemProvisioningServerName)
			{
				return;
			}
			SystemProvisioningServerName = ServiceRegistry.Service.Config.SystemProvisioningServerName;
			End();
		}

		private void Connect()
		{
			lock( this )
			{
				try
				{
					ServiceRegistry.Service.WriteTrace("UCConnector.Connect", true);
					if( ucClient != null && IsConnect
						&& ucClient.State != System.ServiceModel.CommunicationState.Closed
						&& ucClient.State != System.ServiceModel.CommunicationState.Closing
						&& ucClient.State != System.ServiceModel.CommunicationState.Faulted )
					{
						return;
					}
					// End also locks on this, which is allowed because Monitor locks are reentrant
					// on the same thread; it discards a stale or faulted client before a new one
					// is created.
					End();
					string targetServerURL = string.Format("net.tcp://{0}:26102/UniversalConnectorServer", SystemProvisioningServerName);
					ucClient = new UniversalConnectorServerClient("NetTcpBinding_IUniversalConnectorServer", targetServerURL);
					ZenvoNor.UserAccountType userType = ucClient.LogOn("SystemCenterSuperUser_PrivateInternalProduct", "<app-id>", "<access-certification>");
					// If LogOn throws, IsConnect stays false, so the getter's End releases the
					// client that was created.
					IsConnect = true;
					ServiceRegistry.Service.WriteLine("succeed to logon UC and user type is {0}", userType);
				}
				catch (System.ServiceModel.FaultException<ArgumentException> ex)
				{
					// Every catch block only logs and rethrows; the UCClient getter wraps the
					// error.
					ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "UCConnector.Connect", ex.Message);
					throw;
				}
				catch (TimeoutException ex)
				{
					ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "UCConnector.Connect", ex.Message);
					throw;
				}
				catch (System.ServiceModel.CommunicationException ex)
				{
					ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "UCConnector.Connect", ex.Message);
					throw;
				}
				catch (System.Exception ex)
				{
					ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, RmServer.LoggingErrorMessageFormatString, "UCConnector.Connect", ex.Message);
					throw;
				}
				finally
				{
					ServiceRegistry.Service.WriteTrace("UCConnector.Connect", false);
				}
			}
		}

		public void End()
		{
			lock( this )
			{
				if( null != ucClient )
				{
					try
					{
						// If LogOff or Close throws, Abort tears the channel down without the
						// graceful close, and the finally block clears the fields in every case.
						ucClient.LogOff();
						ucClient.Close();
					}
					catch
					{
						ucClient.Abort();
					}
					finally
					{
						IsConnect = false;
						ucClient = null;
					}
				}
			}
		}
	}

	public class AccessProvider
    {
		protected string _HostName;
		protected string _User;
		protected string _Password;
		protected AuthenticationType _AuthType;
		protected string _KeyFile;
		protected int _Timeout;
		protected ExecuteCommandManager _CommandManager;
		protected bool _bConnect;
		protected delegate void EndImplDelegateHandler();
		protected EndImplDelegateHandler EndImplDelegate;
 		/// <summary>
 		/// _Wait, _InData and _RegexPrompt are internal so that subclasses can share them: _Wait
 		/// tracks work in progress and _InData holds the last command output.
 		/// </summary>
 		internal ManualResetEvent _Wait;
		internal string _InData;
		internal Regex _RegexPrompt;
		/// <summary>
		/// Stays empty until a subclass stores the kernel string; ChkVersion reads it.
		/// </summary>
		public string KernelVersion = "";

        public void Init()
        {
                // _bConnect starts false, and SSHProvider.Command returns null until Init has set
                // it; End sets it back to false.
                _bConnect = true;
        }

        /// <summary>
        /// 引数の情報に従ってコマンドを実行し，結果を返却します。
        /// </summary>
        /// <param name="host">対象ホスト名</param>
        /// <param name="account">リモートログオン時の認証の設定</param>
		/// <param name="path">暗黙の引数として持っている認証設定等を指定する情報の置き場所</param>
        /// <param name="command">コマンド</param>
        /// <param name="baseTime">採取続行時間の計算に用いる採取基準時刻</param>
        /// <param name="gatheringSpan">続行可能の判断に用いる採取周期</param>
        /// <returns>コマンド実行結果情報</returns>
        public virtual ExecuteCommandInformantion Command(string host, AccountSetting account, string command, DateTime baseTime, TimeSpan gatheringSpan, string path)
        {
            // The base class runs nothing and returns null; subclasses override both overloads.
            return null;
        }
        /// <summary>
        /// 引数の情報に従ってコマンドを実行し，結果を返却します。
        /// </summary>
        /// <param name="host">対象ホスト名</param>
        /// <param name="account">リモートログオン時の認証の設定</param>
		/// <param name="path">暗黙の引数として持っている認証設定等を指定する情報の置き場所</param>
        /// <param name="command">コマンド</param>
        /// <param name="baseTime">採取続行時間の計算に用いる採取基準時刻</param>
        /// <param name="gatheringSpan">続行可能の判断に用いる採取周期</param>
        /// <returns>コマンド実行結果情報</returns>
        public virtual ExecuteCommandInformantion Command(string host, AccountSetting account, string command, DateTime baseTime, TimeSpan gatheringSpan, string path, ref bool isGetDataByExecScript)
        {
            return null;
        }

        /// <summary>
        /// カーネルバージョンが引数の指定以上のバージョンかどうか調べます。
        /// </summary>
        /// <param name="major">メジャーバージョン</param>
        /// <param name="minor">マイナーバージョン</param>
        /// <param name="revision">リビジョンバージョン</param>
        /// <returns>指定より古い時：false，それ以外：true</returns>
        public bool ChkVersion(int major, int minor, int revision)
        {
			// The first x.y.z run is compared field by field, e.g. "2.6.32-431" against (2,6,18):
			// the major and minor parts are equal and 32 is not less than 18, so the result is
			// true; against (3,0,0), 2 < 3 gives false.
			Regex r = new Regex(@"\d+\.\d+\.\d+");
			Match m = r.Match(KernelVersion);
			bool ret = true;
			try 
			{
				String[] val = m.Value.Split('.');
				// With no match, m.Value is "" and splits into one element, so the check is
				// skipped and true is returned; a digit run too large for int throws, the catch
				// swallows it, and ret keeps the value it had at that point.
				if (val.Length == 3)
				{
					if (int.Parse(val[0]) < major)
					{
						ret = false;
					}
					else if(int.Parse(val[0]) == major)
					{
						if (int.Parse(val[1]) < minor)
						{
							ret = false;
						}
						if (int.Parse(val[1]) == minor &&
							int.Parse(val[2]) < revision)
						{
							ret = false;
						}
					}
				}
			}
			catch{}
			return ret;
        }

		/// <summary>
		/// セッションを閉じます。
		/// </summary>
		public void End()
		{
			// The flag is checked and cleared under the lock, so only the first End call goes on;
			// later calls return at once.
			lock( this )
			{
                if (!_bConnect)
				{
					return;
				}
				_bConnect = false;
			}
			// The delegate runs asynchronously, so End does not wait for the disconnect; a
			// subclass must assign EndImplDelegate before End is called.
			EndImplDelegate.BeginInvoke(null, null);
		}
	}
}
