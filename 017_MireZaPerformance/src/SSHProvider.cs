/*
 * Runs shell commands on a remote host over SSH and caches each result in an
 * ExecuteCommandManager, so a repeated command within its gathering span is answered from the
 * cache. Command runs the work on an asynchronous delegate and waits five times _Timeout; on
 * expiry it aborts that thread and drops the connection through DisconnectWithTimeout. ConnectInit
 * resets the cache and disconnects whenever the host or credentials change. Connect and Execute
 * reset _Wait while they run and set it when they finish, and EndImpl waits on it before tearing
 * the session down. Execute leaves its output in _InData for the caller.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using MireZa._resource;
using MireZa.Performance;

namespace MireZa.Performance
{
	public class SSHProvider : AccessProvider
	{
        delegate ExecuteCommandInformantion CommandMethod();
        delegate void DisconnectMethod();

        private OSType _OSType;
		private bool _IsConnect;
		private bool _IsReady;
		private Encoding _Encoding;
		/// <summary>
		/// Null while disconnected; Disconnect and DisconnectWithTimeout dispose it and set it back
		/// to null.
		/// </summary>
		private Renci.SshNet.SshClient _SshClient;
		
		public SSHProvider(int timeout, OSType OSType)
		{
			_Timeout = timeout;
			_HostName = "";
			_User = "";
			_Password = "";
			_AuthType = AuthenticationType.Unknown;
			_KeyFile = "";
			_CommandManager = new ExecuteCommandManager();
			_IsConnect = false;
			_IsReady = false;
			_OSType = OSType;

            // The pattern matches lines that hold only the prompt, with optional newlines around
            // them, ignoring case; PromptString is inserted without escaping, so any regex
            // metacharacters in it act as pattern syntax.
            _RegexPrompt = new Regex(string.Format(@"^\n*{0}\n*$", ServiceRegistry.DefaultData.PromptString), RegexOptions.Multiline | RegexOptions.IgnoreCase);
			_SshClient = null;
			// The event starts unsignaled, so an EndImpl that runs before any Connect or Execute
			// waits the full _Timeout.
			_Wait = new ManualResetEvent(false);

			// The base End reaches EndImpl through this delegate.
			EndImplDelegate = EndImpl;
		}

		/// <summary>
		/// Only the fields that belong to the chosen authentication type are compared: the key file
		/// for PublicKey, the password otherwise. The host name is compared without regard to case,
		/// so "SRV01" and "srv01" do not cause a reconnect. On any change the cache and
		/// KernelVersion are reset and the session is dropped, so the next Command reconnects.
		/// </summary>
		private void ConnectInit(string host, AccountSetting account)
		{
			AuthenticationType authType = account.AuthType;
			string userName = account.UserName;
			if(authType == AuthenticationType.PublicKey)
			{
				string keyfile = account.IdentityFile;
				if (String.Compare(_HostName, host, true) != 0 ||
					_User != userName ||
					_KeyFile != keyfile ||
					_AuthType != authType)
				{
					_HostName = host;
					_User = userName;
					_KeyFile = keyfile;
					_AuthType = authType;
					KernelVersion = "";
					_CommandManager = new ExecuteCommandManager();
					// パラメータの変更を検知してコネクションを切断します
					Disconnect();
				}
			}
			else
			{
				string password = account.Password;
				if (String.Compare(_HostName, host, true) != 0 ||
					_User != userName ||
					_Password != password ||
					_AuthType != authType)
				{
					_HostName = host;
					_User = userName;
					_Password = password;
					_AuthType = authType;
					KernelVersion = "";
					_CommandManager = new ExecuteCommandManager();
					// パラメータの変更を検知してコネクションを切断します
					Disconnect();
				}
			}
		}

        public override ExecuteCommandInformantion Command(string host, AccountSetting account, string command, DateTime baseTime, TimeSpan gatheringSpan, string path)
        {
			// This overload discards the cache-hit flag.
			bool dummy = false;
			return Command(host, account, command, baseTime, gatheringSpan, path, ref dummy);
		}

        public override ExecuteCommandInformantion Command(string host, AccountSetting account, string command, DateTime baseTime, TimeSpan gatheringSpan, string path, ref bool isGetDataByExecScript)
        {
			// Returns null before Init or after End, and when no account is given.
			if (!_bConnect)
			{
				return null;
			}
			if (null == account)
			{
				return null;
			}

            // The worker thread writes these captured locals; they are copied back only when the
            // worker has finished in time.
            bool isGetDataByExecScriptDelegateVariable = false;
            Thread delegateThread = null; 
            CommandMethod commandDelegateMethod = new CommandMethod(
                () =>
                {
                    // The worker's thread is captured so that the timeout path can abort it.
                    delegateThread = Thread.CurrentThread; //delegateが動いているスレッドの保持!
			        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "start calling commandMethod.");

			        ConnectInit(host, account);

			        ExecuteCommandInformantion ret = null;
			        // On a cache hit the connection is not touched, and isGetDataByExecScript
			        // stays false.
			        ret = _CommandManager.Get(command, baseTime, gatheringSpan);
			        if (null != ret)
			        {
				        return ret;
			        }
                    isGetDataByExecScriptDelegateVariable = true;
			        if (!_IsConnect)
			        {
				        Connect(host, account);
			        }
			        // _IsReady makes the kernel version query run once per connection; Windows
			        // hosts skip it, so KernelVersion stays as ConnectInit left it.
			        if (!_IsReady)
			        {
				        if (_OSType != OSType.Windows_OnVM &&
					        _OSType != OSType.Windows_OnPhysical)
				        {
					        GetVersion(path);
				        }
				        _IsReady = true;
			        }

			        DateTime dtStartTime = DateTime.UtcNow;
			        Execute(command, path);
			        DateTime dtEndTime = DateTime.UtcNow;
			        // The sample time is the midpoint of the run: a start at 10:00:00.000 and an
			        // end at 10:00:00.800 give 10:00:00.400.
			        DateTime tsSampleTime = dtStartTime + new TimeSpan((dtEndTime - dtStartTime).Ticks / 2);
			        ret = new ExecuteCommandInformantion(command, _InData, tsSampleTime, gatheringSpan);

			        _CommandManager.Add(ret);

			        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "end calling commandMethod.");

			        return ret;

                }
            );

            IAsyncResult r = commandDelegateMethod.BeginInvoke(null, null);

			// The wait is five times _Timeout seconds, e.g. 30 gives 150000 ms, because the
			// connect and the command can each use up to _Timeout.
			r.AsyncWaitHandle.WaitOne(_Timeout * 1000 * 5, false);
			if (r.IsCompleted)
			{
                // EndInvoke rethrows any exception raised in the worker, so connect and command
                // failures reach the caller.
                ExecuteCommandInformantion ret = commandDelegateMethod.EndInvoke(r);
                isGetDataByExecScript = isGetDataByExecScriptDelegateVariable;
                r = null;
                commandDelegateMethod = null;
                delegateThread = null; //delegateThreadをここで消しているのは建前、GCがすべてやってくれるので・・・
                return ret;
			}
			else
			{
                //abort the commandMethod delegate.
                try
                {
                    // If the worker has not yet started, delegateThread is still null; the
                    // resulting exception is caught and logged, and the disconnect still runs.
                    delegateThread.Abort();
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "commandMethod abort delegateThreadId is {0}. Server:{1}", delegateThread.ManagedThreadId, host);
                }
                catch (Exception ex)
                {
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Thread abort Exception in commandMethod with {0}. Server:{1}", ex.Message, host);
                }

				DisconnectWithTimeout();
                r = null;
                commandDelegateMethod = null;
                delegateThread = null; //delegateThreadをここで消しているのは建前、GCがすべてやってくれるので・・・
                throw new AccessProviderException(RmServer.ErrConnectTimeout);
			}
		}

		private void Connect(string host, AccountSetting account)
		{
			// _Wait stays unsignaled while connecting, so EndImpl waits instead of disposing a
			// client that is still being set up.
			_Wait.Reset();
			try
			{
				string userName = account.UserName;
                int port = ServiceRegistry.DefaultData.SSHPortNum;
				AuthenticationType authType = account.AuthType;

				if (authType == AuthenticationType.PublicKey)
				{
					Renci.SshNet.PrivateKeyFile[] identityfiles = new Renci.SshNet.PrivateKeyFile[]{ new Renci.SshNet.PrivateKeyFile(account.IdentityFile) };
					_SshClient = new Renci.SshNet.SshClient(host, port, userName, identityfiles);
                }
				else
				{
                    string password = account.Password;
                    _SshClient = new Renci.SshNet.SshClient(host, port, userName, password);
                }

				// This timeout of _Timeout seconds applies to establishing the connection.
				_SshClient.ConnectionInfo.Timeout = new TimeSpan(0, 0, _Timeout);

                try
                {
                    _SshClient.Connect();
                    _IsConnect = true;
                }
                catch (Renci.SshNet.Common.SshOperationTimeoutException ex)
                {
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Timeout occured when connect to the machine '{0}'. \r\n exception:{1} \r\n stacktrace:{2}", host, ex.Message, ex.StackTrace);
                    // Only the SSH timeout is turned into an AccessProviderException; other errors
                    // pass unchanged to the outer catch.
                    throw new AccessProviderException(RmServer.ErrConnectTimeout);
                }
			}
			catch
			{
				// Any failure disposes the partial client and clears _IsConnect and _IsReady
				// before the rethrow.
				Disconnect();
				throw;
			}
			finally
			{
				_Wait.Set();
			}
        }

		private void GetVersion(string path)
		{
			Execute("uname -r", path);
			// The raw output of uname -r is stored, trailing newline included; ChkVersion extracts
			// the numeric part.
			KernelVersion = _InData;
        }

		private void Execute(string command, string path)
		{
			_Wait.Reset();
			// The output is cleared first, so a failed command leaves "" rather than the previous
			// output.
			_InData = "";
			try
			{
				// The encoding is resolved once per provider; Disconnect does not clear it, so the
				// same encoding serves later connections.
				if(_Encoding == null)
				{
					SetEncoding(path);
				}
				CommandExec(command);
			}
			catch
			{
				Disconnect();
				throw;
			}
			finally
			{
				_Wait.Set();
			}
        }

		private void SetEncoding(string path)
		{
			// 設定ファイルから，文字コード情報を取得し設定する
			try
			{
				// A failed lookup or an unknown encoding name drops into the catch, which falls
				// back to UTF-8 and logs a warning.
				_Encoding = Encoding.GetEncoding(ServiceRegistry.SshEncodeData.GetEncode(path, _OSType));
			}
			catch
			{
				string strEncode = "utf-8";
				if(_OSType == OSType.Windows_OnVM || _OSType == OSType.Windows_OnPhysical)
				{
					strEncode = "utf-8";
				}
				_Encoding = Encoding.GetEncoding(strEncode);

				ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Warning, "failed to get encode setting from xml file, use the default encode:{0}", strEncode);
			}
		}

        /// <summary>
        /// コマンド実行
        /// </summary>
        /// <param name="command">実行するコマンド</param>
        private void CommandExec(string command)
        {
			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "start calling CommandExec.");

            using (Renci.SshNet.SshCommand newcommand = _SshClient.CreateCommand(command, _Encoding))
            {
				// Each command may run for at most _Timeout seconds.
				newcommand.CommandTimeout = new TimeSpan(0, 0, _Timeout);
				try
				{
					_InData = newcommand.Execute();
				}
                catch (Renci.SshNet.Common.SshOperationTimeoutException)
                {
                    ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Timeout occured when CommandExec: {0} for Server:{1}", command, _HostName);
                    // _InData is still "" here because Execute cleared it and the call threw
                    // before assigning, so the message carries only the timeout text.
                    throw new DataAnalyzerException(RmServer.ErrTimeout + "\r\n" + FormatCommandOutput(_InData), DataAnalyzerErrorType.GetInformationFailed);
                }
			}

			ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "end calling CommandExec.");
        }

        /// <summary>
        /// 切断
        /// </summary>
        private void Disconnect()
		{
			try
			{
				// Exceptions from Dispose are swallowed, so the caller's original exception is the
				// one that propagates.
				if (null != _SshClient)
				{
					_SshClient.Dispose();
					_SshClient = null;
				}
				_IsConnect = false;
				_IsReady = false;
			}
			catch{}
		}

		//自前タイマーによるタイムアウト
		private void DisconnectWithTimeout()
		{
            Thread delegateThread = null;
            DisconnectMethod disconnectThread = new DisconnectMethod(
				() =>
					{
                        delegateThread = Thread.CurrentThread; 
						ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "start calling DisconnectWithTimeout.");
						try
						{
							if(null != _SshClient)
							{
								_SshClient.Dispose();
								_SshClient = null;
							}
							_IsConnect = false;
							_IsReady = false;
						}
						catch{}
						ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "end calling DisconnectWithTimeout.");
						return;
					}
			);
			IAsyncResult r = null;
			try
			{
				r = disconnectThread.BeginInvoke(null, null);

				r.AsyncWaitHandle.WaitOne(_Timeout * 1000, false);
				if (r.IsCompleted == false)
				{
					//未終了のスレッドをabortさせておく
					try
					{
						delegateThread.Abort();
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Verbose, "DisconnectWithTimeout aborted with threadid is {0}", delegateThread.ManagedThreadId);
					}
                    catch (Exception ex)
                    {
                        ServiceRegistry.Service.WriteLine(System.Diagnostics.TraceLevel.Error, "Thread abort Exception in DisconnectWithTimeout with {0}", ex.Message);
                    }
				}
				else
				{
					// EndInvoke completes the asynchronous call once it has finished in time.
					disconnectThread.EndInvoke(r);
				}
			}
			catch{}
            finally
            {
                delegateThread = null;
                disconnectThread = null;
                r = null;
            }
        }

        public void EndImpl()
        {
			// Waits up to _Timeout seconds for an in-flight Connect or Execute to set _Wait, then
			// disconnects whether or not it did.
			_Wait.WaitOne( _Timeout * 1000, false );
			DisconnectWithTimeout();
		}

		#region メソッド：FormatCommandOutput(string scriptOutput)
        /// <summary>
        /// Splits the output on the prompt string, keeps the last non-empty piece and cuts it to
        /// ScriptOutputUpperLimit characters; e.g. "a$ b$ c" split on "$ " gives "c", and "hello"
        /// with a limit of 3 gives "hel". Null input gives "".
        /// </summary>
        private string FormatCommandOutput(string scriptOutput)
        {
            string strForDatabase = String.Empty;

            if (scriptOutput != null)
            {
                //プロンプト文字列で分離する
                string[] splitArray = scriptOutput.Split(new string[] { ServiceRegistry.DefaultData.PromptString }, StringSplitOptions.RemoveEmptyEntries);
                if (1 <= splitArray.Length)
                {
                    //最後の配列だけ残す。
                    strForDatabase = splitArray[splitArray.Length - 1];
                }

                //Configから取得したScriptのアウトプットの格納可能最大値を格納する
                int scriptOutputUpperLimit = ServiceRegistry.DefaultData.ScriptOutputUpperLimit;

                if (strForDatabase.Length > scriptOutputUpperLimit)
                {
                    strForDatabase = strForDatabase.Substring(0, scriptOutputUpperLimit);
                }
            }

            return strForDatabase;
        }
		#endregion //メソッド：FormatCommandOutput(string scriptOutput)
    }
}
