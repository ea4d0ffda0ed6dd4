/*
 * Manages one client session with a remote monitoring service reached over .NET Remoting at a TCP
 * URI built from host and port. Set validates and stores the logon target and rebuilds the four
 * per-server client objects. Connect then checks the version, logs on, waits for a logon callback,
 * loads settings and measures the clock gap. Disconnect and ErrorConnect return the session to
 * UnConnect or LogonError with fresh client objects, and most remote calls route their failures
 * through ErrorConnect before rethrowing.
 */
using System;
using System.Threading;

namespace MireZa.Performance
{
	/// <summary>
	/// Raised for client-side session failures such as a version mismatch, a rejected logon or a
	/// missing remote proxy; it carries only a message.
	/// </summary>
	public class ResourceMonitorClientException : Exception
	{
		public ResourceMonitorClientException(string message):base(message)
		{
		}
	}
	public class ManagementServerManager
	{
        public bool AddNew = false;
        public string Server;
        public int Port;
        public string ServiceUri;
        public string UserName;
        public string PassWord;
        public ClientResourceManager Resources;
        public ClientPerformanceSetting PerformanceSetting;
        public ClientThresholdSetting ThresholdSetting;
        public ClientPerformanceCollectSetting CollectSetting;
        private ServiceConfiguration _ServiceConfiguration;
        /// <summary>
        /// Set to True on every Connect and to False on every Disconnect, independently of
        /// ConnectionStatus.
        /// </summary>
        public RmConnect Connecting = RmConnect.True; 
        public RmConnectionStatus ConnectionStatus;
        public RmServiceStatus ServiceStatus = RmServiceStatus.True;
        /// <summary>
        /// Delegates bound to Connect and ConnectCheck in the constructor, so callers can run them
        /// through the ConnectHandler delegate type.
        /// </summary>
        public ConnectHandler ConnectAsync;
        public ConnectHandler ConnectCheckAsync;
        public bool ConnectChecking = false;
        /// <summary>
        /// Signalled by LogonChecked when the server confirms the logon; LogonCheck resets it and
        /// then waits on it.
        /// </summary>
        private ManualResetEvent _Wait = new ManualResetEvent(false);
        /// <summary>
        /// Stays true unless LogonChecked runs before the wait in LogonCheck ends, so a timeout
        /// counts as a failed logon.
        /// </summary>
        private bool _LogonCheckedErrFlag = true;
        /// <summary>
        /// Client UTC time minus server time, in whole minutes; zero until measured or when the
        /// server time can't be read.
        /// </summary>
        public TimeSpan TimeGap = TimeSpan.Zero;

        public ManagementServerManager()
		{
            ConnectAsync = new ConnectHandler(Connect);
            ConnectCheckAsync = new ConnectHandler(ConnectCheck);
        }

        /// <summary>
        /// Validates logon input without changing any state, so a bad value throws before Set
        /// touches the current session. Ports outside 1 to 65535 are rejected.
        /// </summary>
        public static void SetCheck(string userName, string passWord, string server, int port, RmConnect connecting)
        {
            RmString.Check(userName, RmClient.UserName, 256, true);
            RmString.Check(passWord, RmClient.Password, 256, false);
            RmString.Check(server, RmClient.HostName, 256, true);
            if (port <= 0 || port > 65535)
            {
                throw new ArgumentException(RmClient.ErrIllegalPortNo);
            }
        }

        public void Set(string userName, string passWord, string server, int port, RmConnect connecting)
        {
            // Reapplying the same host, port, user and password is a no-op, even when the
            // connecting argument differs.
            if (this.Server == server &&
                this.Port == port &&
                this.UserName == userName &&
                this.PassWord == passWord)
            {
                return;
            }

            // Validation runs before the disconnect below, so invalid input leaves the existing
            // session intact.
            SetCheck(userName, passWord, server, port, connecting);

            if (this.ConnectionStatus == RmConnectionStatus.Connected ||
                this.ConnectionStatus == RmConnectionStatus.Connecting)
            {
                Disconnect();
            }
            this.Server = server;
            this.Port = port;
            this.UserName = userName;
            this.PassWord = passWord;
            this.Connecting = connecting;
            this.ServiceUri = @"tcp://" + this.Server + ":" + this.Port.ToString() + "/SystemMonitorPerformance/Service";
            this.ConnectionStatus = RmConnectionStatus.UnConnect;

            // The client objects are rebuilt against this instance so no state from the previous
            // server carries over.
            this.PerformanceSetting = new ClientPerformanceSetting(this);
            this.Resources = new ClientResourceManager(this);
            this.ThresholdSetting = new ClientThresholdSetting(this);
            this.CollectSetting = new ClientPerformanceCollectSetting(this);
        }

        /// <summary>
        /// Returns quietly, without any logon notification, when a session is already live or
        /// starting, or when the shared client failed to initialise. Otherwise the steps run in a
        /// fixed order: version check, logon, logon callback wait, settings load, then time gap.
        /// </summary>
        public void Connect()
        {
            bool InitSuccess = false;
            string ErrMessage = null;
            if (this.ConnectionStatus == RmConnectionStatus.Connected ||
                this.ConnectionStatus == RmConnectionStatus.Connecting)
            {
                return;
            }
            if (!ClientRegistry.Client.InitSuccess)
            {
                return;
            }
            this.Connecting = RmConnect.True;

            try
            {
                lock (this)
                {
                    this.ConnectionStatus = RmConnectionStatus.Connecting;

                    ClientRegistry.Client.ConnectingNotify();

                    // Client and server versions must match exactly under ordinal comparison, or
                    // the logon is refused before credentials are sent.
                    if (String.CompareOrdinal(this.RemoteService.CheckVersion(), ClientRegistry.Client.CheckVersion()) != 0)
                    {
                        throw new ResourceMonitorClientException(RmClient.ErrVersionUnmatch);
                    }
                    byte[] CryptUser = Cryptography.EncodeCryptoString(this.UserName);
                    byte[] CryptPass = Cryptography.EncodeCryptoString(this.PassWord);
                    if (!this.RemoteService.Logon(CryptUser, CryptPass, ClientRegistry.Client.Machine))
                    {
                        throw new ResourceMonitorClientException(RmClient.ErrLogonError);
                    }
                }
                // This runs outside the lock above because it blocks for up to a minute waiting
                // for the callback.
                LogonCheck();

                InitClientSetting();

                InitTimeGap();

                InitSuccess = true;
            }
            catch (Exception ex)
            {
                // Any failure in the steps, including a timed-out logon check, leaves the session
                // in LogonError and the exception is rethrown.
                lock (this)
                {
                    this.ConnectionStatus = RmConnectionStatus.LogonError;
                    ErrMessage = ex.Message;
                }
                throw;
            }
            finally
            {
                // The shared client is notified of the outcome on both success and failure, with
                // the error message only on failure.
                ClientRegistry.Client.LogonNotify(this, InitSuccess, ErrMessage);
            }
        }

        /// <summary>
        /// A failure to read the server time is not fatal and simply leaves the gap at zero.
        /// </summary>
        private void InitTimeGap()
        {
            DateTime ServerTime;
            try
            {
                ServerTime = this.RemoteService.CurrentTime;
            }
            catch (Exception)
            {
                TimeGap = TimeSpan.Zero;
                return;
            }
            TimeSpan GapTime = DateTime.UtcNow - ServerTime;
            // Convert.ToInt32 rounds to the nearest minute: client 10:00:40 against server
            // 10:00:00 gives 0.67 minutes, stored as one minute.
            TimeGap = new TimeSpan(0, Convert.ToInt32(GapTime.TotalMinutes), 0);
        }

        /// <summary>
        /// This needs the client objects created by Set and is called by Connect only after the
        /// logon check succeeds. It registers this client for notices and, optionally, as a
        /// console, then initialises each client object.
        /// </summary>
        public void InitClientSetting()
        {
            ServiceConfiguration TempConfig = null;
            RmServiceStatus TempStatus = RmServiceStatus.False;

            lock (this)
            {
                this.RemoteService.AddReceiveNotice(this.Server, ClientRegistry.Client.Uri);

                if (ClientRegistry.Client.IsUseRemoteConsole)
                {
                    this.RemoteService.AddConsoleUri(ClientRegistry.Client.Uri);
                }

                this.Resources.Init();
                this.PerformanceSetting.Init();
                this.ThresholdSetting.Init();
                this.CollectSetting.Init();

                // The configuration and status are read inside the lock but only published after
                // the user names are decoded, so readers never see them half-filled.
                TempConfig = this.RemoteService.ServiceConfiguration;
                TempStatus = this.RemoteService.Status;
            }
            TempConfig.ConnectionSettingInformation.LinuxAccount.UserName =
                Cryptography.DecodeCryptoString(TempConfig.ConnectionSettingInformation.LinuxAccount.CryptUserName);
            TempConfig.ConnectionSettingInformation.WindowsAccount.UserName =
                Cryptography.DecodeCryptoString(TempConfig.ConnectionSettingInformation.WindowsAccount.CryptUserName);
            this._ServiceConfiguration = TempConfig;
            this.Resources.Root.Configuration = this._ServiceConfiguration;
            this.ServiceStatus = TempStatus;
        }
        /// <summary>
        /// The event is reset before the remote call, so a callback that arrives during or right
        /// after the call is not lost. If nothing signals within 60 seconds, the error flag is
        /// still set and the logon fails.
        /// </summary>
        private void LogonCheck()
        {
            this._LogonCheckedErrFlag = true;
            this._Wait.Reset();

            this.RemoteService.LogonCheck(this.Server, ClientRegistry.Client.Uri);
            
            this._Wait.WaitOne(60000, false);

            lock (this)
            {
                if (this._LogonCheckedErrFlag)
                {
                    this.ConnectionStatus = RmConnectionStatus.LogonError;
                    throw new ResourceMonitorClientException(RmClient.ErrLogonError);
                }
                this.ConnectionStatus = RmConnectionStatus.Connected;
            }
        }

        /// <summary>
        /// Called when the server confirms the logon; clearing the flag before setting the event
        /// ensures the waiting thread sees success.
        /// </summary>
        internal void LogonChecked()
        {
            this._LogonCheckedErrFlag = false;
            this._Wait.Set();
        }

        /// <summary>
        /// The remote logout and unregistration happen only from Connected. Whatever happens, the
        /// finally block leaves the session UnConnect with fresh client objects.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                this.Connecting = RmConnect.False;
                if (this.ConnectionStatus == RmConnectionStatus.Connected)
                {
                    lock (this)
                    {
                        byte[] CryptUser = Cryptography.EncodeCryptoString(this.UserName);
                        // The status is marked Destroy before the remote calls, so other code can
                        // tell the session is shutting down.
                        this.ConnectionStatus = RmConnectionStatus.Destroy;
                        this.RemoteService.Logout(CryptUser, ClientRegistry.Client.Machine);
                        this.RemoteService.RemoveReceiveNotice(this.Server, ClientRegistry.Client.Uri);
                        if (ClientRegistry.Client.IsUseRemoteConsole)
                        {
                            this.RemoteService.RemoveConsoleUri(ClientRegistry.Client.Uri);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // ErrorConnect may set LogonError and send a notification, but the finally block
                // below still overwrites the status with UnConnect.
                ErrorConnect(ex, true);
                throw;
            }
            finally
            {
                lock (this)
                {
                    this.ConnectionStatus = RmConnectionStatus.UnConnect;
                    this.PerformanceSetting = new ClientPerformanceSetting(this);
                    this.Resources = new ClientResourceManager(this);
                    this.ThresholdSetting = new ClientThresholdSetting(this);
                    this.CollectSetting = new ClientPerformanceCollectSetting(this);
                }
            }
        }

        /// <summary>
        /// When remotecheck is true, only socket, remoting and ConnectionException failures reset
        /// the session, and other errors return without changes. When it is false, any exception,
        /// or a null one, resets it.
        /// </summary>
        public void ErrorConnect(Exception ex , bool remotecheck)
        {
            if (remotecheck && 
                (!(ex is System.Net.Sockets.SocketException) &&
                 !(ex is System.Runtime.Remoting.RemotingException)) &&
                 !(ex is ConnectionException))
            {
                return;
            }
            RmConnectionStatus TempStatus = this.ConnectionStatus;
            lock (this)
            {
                this.ConnectionStatus = RmConnectionStatus.LogonError;
                this.PerformanceSetting = new ClientPerformanceSetting(this);
                this.Resources = new ClientResourceManager(this);
                this.ThresholdSetting = new ClientThresholdSetting(this);
                this.CollectSetting = new ClientPerformanceCollectSetting(this);
            }
            // A notification is sent only on the transition into LogonError, so repeated failures
            // report once.
            if (TempStatus == RmConnectionStatus.LogonError)
            {
                return ;
            }
            String ErrStr = null;
            if (ex != null)
            {
                ErrStr = ex.Message;
            }
            ClientRegistry.Client.LogonNotify(this, false, ErrStr);
        }

        public ServiceConfiguration ServiceConfiguration
        {
            get
            {
                return this._ServiceConfiguration;
            }
        }

        /// <summary>
        /// The caller's object is copied first, so validation and credential encoding never alter
        /// the argument.
        /// </summary>
        public void SetServiceConfiguration(ServiceConfiguration arg)
        {
            ServiceConfiguration ForSetting = arg.Copy();
            RmString.Check(ForSetting.ConnectionSettingInformation.LinuxAccount.UserName, 
                RmClient.UserName, 256, false);
            // A null password is allowed: an ArgumentNullException from the check is swallowed,
            // and the encoding below then leaves CryptPassword null.
            try
            {
                RmString.Check(ForSetting.ConnectionSettingInformation.LinuxAccount.Password,
                    RmClient.Password, 256, false);
            }
            catch (ArgumentNullException)
            {
            }
            RmString.Check(ForSetting.ConnectionSettingInformation.LinuxAccount.IdentityFile,
                RmClient.KeyFile, 256, false);
            RmString.Check(ForSetting.ConnectionSettingInformation.WindowsAccount.UserName,
                RmClient.UserName, 256, false);
            try
            {
                RmString.Check(ForSetting.ConnectionSettingInformation.WindowsAccount.Password,
                    RmClient.Password, 256, false);
            }
            catch (ArgumentNullException)
            {
            }
            RmString.Check(ForSetting.SystemProvisioningServerName,
                RmClient.SystemProvisioningServerName, 256, false);
            RmString.Check(ForSetting.SystemMonitorServerName,
                RmClient.SystemMonitorServerName, 256, false);

            ForSetting.ConnectionSettingInformation.LinuxAccount.CryptUserName =
                Cryptography.EncodeCryptoString(ForSetting.ConnectionSettingInformation.LinuxAccount.UserName);
            ForSetting.ConnectionSettingInformation.LinuxAccount.CryptPassword = null;
            if (ForSetting.ConnectionSettingInformation.LinuxAccount.Password != null)
            {
                ForSetting.ConnectionSettingInformation.LinuxAccount.CryptPassword =
                    Cryptography.EncodeCryptoString(ForSetting.ConnectionSettingInformation.LinuxAccount.Password);
            }
            // The plain user name and password are blanked after encoding, so only the encoded
            // fields are sent to the server.
            ForSetting.ConnectionSettingInformation.LinuxAccount.UserName = "";
            ForSetting.ConnectionSettingInformation.LinuxAccount.Password = "";

            ForSetting.ConnectionSettingInformation.WindowsAccount.CryptUserName =
                Cryptography.EncodeCryptoString(ForSetting.ConnectionSettingInformation.WindowsAccount.UserName);
            ForSetting.ConnectionSettingInformation.WindowsAccount.CryptPassword = null;
            if (ForSetting.ConnectionSettingInformation.WindowsAccount.Password != null)
            {
                ForSetting.ConnectionSettingInformation.WindowsAccount.CryptPassword =
                    Cryptography.EncodeCryptoString(ForSetting.ConnectionSettingInformation.WindowsAccount.Password);
            }
            ForSetting.ConnectionSettingInformation.WindowsAccount.UserName = "";
            ForSetting.ConnectionSettingInformation.WindowsAccount.Password = "";
            try
            {
                this.RemoteService.SetServiceConfiguration(ForSetting);
            }
            catch (Exception ex)
            {
                ErrorConnect(ex, true);
                throw ;
            }
        }

        /// <summary>
        /// Handles a configuration pushed from the server. It decodes the user names into the given
        /// object in place, then makes that object both the stored configuration and the one on the
        /// resource root.
        /// </summary>
        public void RSServiceConfigurationChange(ServiceConfiguration config)
        {
            lock (this)
            {
                config.ConnectionSettingInformation.LinuxAccount.UserName =
                    Cryptography.DecodeCryptoString(config.ConnectionSettingInformation.LinuxAccount.CryptUserName);
                config.ConnectionSettingInformation.WindowsAccount.UserName =
                    Cryptography.DecodeCryptoString(config.ConnectionSettingInformation.WindowsAccount.CryptUserName);
                this._ServiceConfiguration = config;
                this.Resources.Root.Configuration = config;
            }
        }

        public void ServicePause()
        {
            try
            {
                this.RemoteService.ServicePause();
            }
            catch (Exception ex)
            {
                ErrorConnect(ex, true);
                throw ;
            }
        }

        public void ServiceContinue()
        {
            try
            {
                this.RemoteService.ServiceContinue();
            }
            catch (Exception ex)
            {
                ErrorConnect(ex, true);
                throw ;
            }
        }

        /// <summary>
        /// Pauses and then continues the remote service. If the pause fails, the continue is never
        /// attempted.
        /// </summary>
        public void ErrorRecovery()
        {
            try
            {
                this.RemoteService.ServicePause();
                this.RemoteService.ServiceContinue();
            }
            catch (Exception ex)
            {
                ErrorConnect(ex, true);
                throw;
            }
        }

        /// <summary>
        /// Each access builds a new remoting proxy from ServiceUri; a null result is turned into a
        /// disconnected-service error.
        /// </summary>
        internal RemoteServerServiceInterface RemoteService
        {
            get
            {
                RemoteServerServiceInterface Result = (RemoteServerServiceInterface)Activator.GetObject(typeof(RemoteServerServiceInterface), this.ServiceUri);
                if (Result == null)
                {
                    throw new ResourceMonitorClientException(RmClient.ErrDisconnectService);
                }
                return Result;
            }
        }

        /// <summary>
        /// Unlike the other remote operations, this one never rethrows: a failure is only passed to
        /// ErrorConnect. ConnectChecking is true only while the call is in progress.
        /// </summary>
        public void ConnectCheck()
        {
            try
            {
                this.ConnectChecking = true;
                this.RemoteService.ConnectCheck(this.Server, ClientRegistry.Client.Uri);
            }
            catch (Exception ex)
            {
                ErrorConnect(ex, true);
            }
            finally
            {
                this.ConnectChecking = false;
            }
        }
	}
}
